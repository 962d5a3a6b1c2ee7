/*
 * Keeps login records in an XML file whose root is Items and whose Item children each hold ID,
 * UserAccount, UserName, PassWord, LoginStatus and ImageUrl elements. Each public method reloads
 * the file through LoadDocument and works on the in-memory XDocument. Writes save the whole
 * document back over strXmlFile, so no state is kept between calls beyond the path. Add takes its
 * ID from GetNextId before loading. The public methods other than the constructor catch all
 * exceptions and report them only as false, null or 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Solredex.CC.XmlHelper
{
    public class LoginRecordXmlDAL
    {
        //操作的xml文件路径
        protected string strXmlFile;

        /// <summary>
        /// A missing file is created as an empty Items document only when IsCreate is true;
        /// otherwise the path is still stored, and later calls fail inside their catch blocks,
        /// giving false, null or 1.
        /// </summary>
        public LoginRecordXmlDAL(string XmlFile, bool IsCreate = false)
        {
            if (!System.IO.File.Exists(XmlFile))
            {
                if (IsCreate)
                {
                    CreatXmlFile(XmlFile);
                }
            }
            strXmlFile = XmlFile;
        }

        /// <summary>
        ///  创建一个空白的xml文件
        /// </summary>
        /// <param name="file">路径</param>
        protected void CreatXmlFile(string file)
        {
            // A failure while writing, such as a missing folder, is swallowed, so the constructor
            // still succeeds without a file.
            try
            {
                //为新建的空白XML文件指定完整路径
                XmlTextWriter writer = new XmlTextWriter(file, Encoding.UTF8);

                //XML声明，该操作将为Xml编写一个有效的XML声明。 即使文件中没有声明内容，编写程序也会认为文件包含有效的XML。
                writer.WriteStartDocument();

                //写入根节点
                writer.WriteStartElement("Items");

                //写入结束标记
                writer.WriteEndElement();

                //结束文档
                writer.WriteEndDocument();

                writer.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 加载XML文件（不解析DTD和外部实体）
        /// </summary>
        /// <returns>XML文档</returns>
        private XDocument LoadDocument()
        {
            // A DOCTYPE in the file makes the read throw instead of being processed, and with no
            // resolver nothing outside the file is fetched; callers turn that exception into their
            // failure result.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(strXmlFile, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// 向XML文件中添加记录
        /// </summary>
        /// <param name="model">登录记录类</param>
        /// <returns>返回 true成功 false失败</returns>
        public bool Add(LoginRecordXmlModel model)
        {
            try
            {
                // Taken from a separate load of the file before the document below is read: with
                // IDs 1, 2 and 5 present it is 6, and with no Item yet it is 1.
                int id = GetNextId();//防止重复
                // If the root is not named Items, Element returns null and the Add call throws, so
                // nothing is saved and false is returned.
                var xDoc = LoadDocument();
                //创建元素
                xDoc.Element("Items").Add(
               new XElement("Item",
               new XElement("ID", id),
               new XElement("UserAccount", model.UserAccount),
               new XElement("UserName", model.UserName),
               new XElement("PassWord", model.PassWord),
               new XElement("LoginStatus", model.LoginStatus),
               new XElement("ImageUrl", model.ImageUrl)));
                xDoc.Save(strXmlFile);//保存修改
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取一条数据从XML文件
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>返回登录记录信息</returns>
        public LoginRecordXmlModel GetModel(int Id)
        {
            try
            {
                var xDoc = LoadDocument();
                // Matching compares the stored text with Id.ToString(), so an ID stored as 007
                // does not match 7; Item elements are found at any depth.
                var records = from item in xDoc.Descendants("Item")
                                       where item.Element("ID").Value == Id.ToString()
                                       select new LoginRecordXmlModel()
                                       {
                                           // An Item missing any of the six elements, or with a
                                           // non-numeric ID or LoginStatus, throws here and the
                                           // method returns null.
                                           ID = Convert.ToInt32(item.Element("ID").Value),
                                           UserAccount = item.Element("UserAccount").Value,
                                           UserName = item.Element("UserName").Value,
                                           PassWord = item.Element("PassWord").Value,
                                           LoginStatus = Convert.ToInt32( item.Element("LoginStatus").Value ),
                                           ImageUrl = item.Element("ImageUrl").Value
                                       };
                // Only the first match is returned; when none matches, indexing the empty list
                // throws and the catch turns that into null, so null means both not found and
                // failed.
                return records.ToList()[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 读取一条数据从XML文件
        /// </summary>
        /// <param name="Key">Key</param>
        /// <returns>返回登录记录信息</returns>
        public LoginRecordXmlModel GetModel(string Key)
        {
            try
            {
                var xDoc = LoadDocument();
                // The account must match exactly, with case counted; a matching record whose ID or
                // LoginStatus is not a number throws during conversion and yields null, the same
                // as a missing account.
                var records = from item in xDoc.Descendants("Item")
                                       where item.Element("UserAccount").Value == Key
                                       select new LoginRecordXmlModel()
                                       {
                                           ID = Convert.ToInt32(item.Element("ID").Value),
                                           UserAccount = item.Element("UserAccount").Value,
                                           UserName = item.Element("UserName").Value,
                                           PassWord = item.Element("PassWord").Value,
                                           LoginStatus = Convert.ToInt32(item.Element("LoginStatus").Value),
                                           ImageUrl = item.Element("ImageUrl").Value
                                       };
                return records.ToList()[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 读取所以的数据从XML文件
        /// </summary>
        /// <returns>返回登录记录的列表</returns>
        public List<LoginRecordXmlModel> GetModel()
        {
            try
            {
                var xDoc = LoadDocument();
                var records = from item in xDoc.Descendants("Item")
                                       select new LoginRecordXmlModel()
                                       {
                                           ID = Convert.ToInt32(item.Element("ID").Value),
                                           UserAccount = item.Element("UserAccount").Value,
                                           UserName = item.Element("UserName").Value,
                                           PassWord = item.Element("PassWord").Value,
                                           LoginStatus = Convert.ToInt32(item.Element("LoginStatus").Value),
                                           ImageUrl = item.Element("ImageUrl").Value
                                       };
                // An Items root with no Item gives an empty list, while one malformed Item makes
                // the whole call return null.
                return records.ToList();
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 删除XML中的记录
        /// </summary>
        /// <param name="Id">Id</param>
        /// <returns>返回true成功 false失败</returns>
        public bool Delete(int Id)
        {
            try
            {
                var xDoc = LoadDocument();
                // Removes every Item with that ID, not just the first; an Item without an ID
                // element throws before Save, leaving the file as it was.
                xDoc.Descendants("Item").Where(item => item.Element("ID").Value == Id.ToString()).Remove();
                xDoc.Save(strXmlFile);
                // True is returned even when no Item matched, since the file is saved whether or
                // not anything was removed.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 更新XML中的记录
        /// </summary>
        /// <param name="model">登录记录类</param>
        /// <returns>返回true成功 false失败</returns>
        public bool Update(LoginRecordXmlModel model)
        {
            try
            {
                var xDoc = LoadDocument();
                // All Items with the given ID are updated, ID itself is never rewritten, and no
                // Item is added when none matches, yet the method still returns true.
                var records = from item in xDoc.Descendants("Item")
                                       where item.Element("ID").Value == model.ID.ToString()
                                       select item;
                foreach (var ele in records)
                {
                    // SetElementValue removes a child when given null, so null strings are written
                    // as empty text; this keeps each element present for the readers, whose Value
                    // calls would otherwise throw.
                    ele.SetElementValue("UserAccount", model.UserAccount ?? "");
                    ele.SetElementValue("UserName", model.UserName ?? "");
                    ele.SetElementValue("PassWord", model.PassWord ?? "");
                    ele.SetElementValue("LoginStatus", model.LoginStatus);
                    ele.SetElementValue("ImageUrl", model.ImageUrl ?? "");
                }
                xDoc.Save(strXmlFile);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取下一个要生成的ID
        /// </summary>
        /// <returns></returns>
        public int GetNextId()
        {
            try
            {
                var xDoc = LoadDocument();
                // Max over an empty sequence throws, so an Items root with no Item falls to the
                // catch and yields 1; a missing file or a non-numeric ID does the same.
                int id = xDoc.Descendants("Item").Select(item => Convert.ToInt32(item.Element("ID").Value)).Max();// 此处就是获得了该标签的最大ID值
                return (id + 1);
            }
            catch
            {
                return 1;
            }
        }

    }
}
