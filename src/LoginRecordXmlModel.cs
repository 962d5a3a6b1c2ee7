/*
 * Holds one login record as read from or written to an Item element by LoginRecordXmlDAL, with
 * each property simply storing and returning its backing field.
 */
namespace Solredex.CC.XmlHelper
{
    public class LoginRecordXmlModel
    {
        /// <summary>
        /// ID and LoginStatus default to 0 and the strings to null; Update writes null strings as
        /// empty text, while Add leaves those elements empty.
        /// </summary>
        private int _ID;
        private string _UserAccount;
        private string _UserName;
        private string _PassWord;
        private int _LoginStatus;
        private string _ImageUrl;

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string UserAccount
        {
            get { return _UserAccount; }
            set { _UserAccount = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string PassWord
        {
            get { return _PassWord; }
            set { _PassWord = value; }
        }
        public int LoginStatus
        {
            get { return _LoginStatus; }
            set { _LoginStatus = value; }
        }

        public string ImageUrl
        {
            get { return _ImageUrl; }
            set { _ImageUrl = value; }
        }
    }
}
