/*
 * Tests the XML login-record store against a real file in a fresh temporary folder, which xUnit
 * sets up through a new class instance per test and removes in Dispose. Most tests start from
 * StoreWithTwo, so IDs 1 and 2 exist, then check reads by ID and account, updates, deletes and the
 * next ID.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Solredex.CC.XmlHelper;
using Xunit;

namespace Solredex.CC.XmlHelper.Tests
{
    public class LoginRecordXmlDALTests : IDisposable
    {
        /// <summary>
        /// The dashless GUID gives each test instance its own folder, so tests never see each
        /// other's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "XmlHelperTests-" + Guid.NewGuid().ToString("N"));
        private readonly string file;

        public LoginRecordXmlDALTests()
        {
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "LoginRecord.xml");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Password and image URL are derived from the account, so a field read from the wrong
        /// record fails an assert.
        /// </summary>
        private static LoginRecordXmlModel Record(string account, string name)
        {
            return new LoginRecordXmlModel { UserAccount = account, UserName = name, PassWord = "pw-" + account, LoginStatus = 1, ImageUrl = "http://localhost/" + account + ".png" };
        }

        /// <summary>
        /// Both adds are asserted here, so a failing Add stops the test at this point rather than
        /// in a later check.
        /// </summary>
        private LoginRecordXmlDAL StoreWithTwo()
        {
            var dal = new LoginRecordXmlDAL(file, true);
            Assert.True(dal.Add(Record("alice01", "Alice")));
            Assert.True(dal.Add(Record("bob02", "Bob")));
            return dal;
        }

        [Fact]
        public void OpenWithIsCreateMakesEmptyStore()
        {
            var dal = new LoginRecordXmlDAL(file, true);

            var root = XDocument.Load(file).Root;
            Assert.Equal("Items", root.Name.LocalName);
            Assert.Empty(root.Elements());
            // An empty store hands out 1 as the first ID.
            Assert.Equal(1, dal.GetNextId());
        }

        [Fact]
        public void AddGivesNextIdsAndReadsBack()
        {
            var dal = StoreWithTwo();

            var second = dal.GetModel(2);
            Assert.Equal(2, second.ID);
            Assert.Equal("bob02", second.UserAccount);
            Assert.Equal("Bob", second.UserName);
            Assert.Equal("pw-bob02", second.PassWord);
            Assert.Equal(1, second.LoginStatus);
            Assert.Equal("http://localhost/bob02.png", second.ImageUrl);
            var all = dal.GetModel();
            Assert.Equal(new[] { 1, 2 }, all.Select(m => m.ID));
            Assert.Equal(new[] { "alice01", "bob02" }, all.Select(m => m.UserAccount));
            // With IDs 1 and 2 taken, the next ID reported is 3.
            Assert.Equal(3, dal.GetNextId());
        }

        [Fact]
        public void GetModelByAccountFindsThatRecord()
        {
            var dal = StoreWithTwo();

            var found = dal.GetModel("bob02");
            Assert.Equal(2, found.ID);
            Assert.Equal("Bob", found.UserName);
            // An unknown account gives null rather than throwing.
            Assert.Null(dal.GetModel("nobody"));
        }

        [Fact]
        public void UpdateChangesOnlyThatRecord()
        {
            var dal = StoreWithTwo();
            // The account changes too, so a passing update shows the record is matched by ID, not
            // by account.
            var changed = Record("alice99", "Alice Changed");
            changed.ID = 1;
            changed.PassWord = "new";
            changed.LoginStatus = 0;
            changed.ImageUrl = "http://localhost/new.png";

            Assert.True(dal.Update(changed));

            var first = dal.GetModel(1);
            Assert.Equal("alice99", first.UserAccount);
            Assert.Equal("Alice Changed", first.UserName);
            Assert.Equal("new", first.PassWord);
            Assert.Equal(0, first.LoginStatus);
            Assert.Equal("http://localhost/new.png", first.ImageUrl);
            Assert.Equal("Bob", dal.GetModel(2).UserName);
            // A null image URL is stored and read back as an empty string.
            changed.ImageUrl = null;
            Assert.True(dal.Update(changed));
            Assert.Equal("", dal.GetModel(1).ImageUrl);
        }

        [Fact]
        public void DeleteRemovesOnlyThatId()
        {
            var dal = StoreWithTwo();

            Assert.True(dal.Delete(1));

            Assert.Null(dal.GetModel(1));
            Assert.Equal(new[] { 2 }, dal.GetModel().Select(m => m.ID));
        }

        [Fact]
        public void MissingFileAndUnknownIdGiveFalseOrNull()
        {
            // Without the creation flag no file is made, so each call below returns false or null.
            var missing = new LoginRecordXmlDAL(file);

            Assert.False(File.Exists(file));
            Assert.False(missing.Add(Record("alice01", "Alice")));
            Assert.Null(missing.GetModel(1));
            Assert.Null(missing.GetModel());
            // An ID with no record gives null even when the file exists.
            Assert.Null(StoreWithTwo().GetModel(3));
        }
    }
}
