/*
 * Holds a user's identity fields and hands permission entries to a private Storage object that
 * holds them as XML. Each getter or setter first selects an entry by its "name" attribute and then
 * reads or writes that entry's "value" attribute, so each pair of calls must run in that order.
 * Whole sets of permissions are loaded, exported or cleared as XML text through the same Storage
 * instance.
 */
using System.Windows.Forms;

namespace quadaDex
{
    /// <summary>
    /// 权限管理类
    /// </summary>
    public class Authority
    {
        /// <summary>
        /// One Storage per Authority, shared by every method; the attribute calls take no name, so
        /// they act on whatever entry the preceding select call chose inside mStor.
        /// </summary>
        private Storage mStor = new Storage();

        /// <summary>
        /// Identity fields start as empty strings and the integer flags start at 0, so reading them
        /// before assignment never yields null.
        /// </summary>
        private string m_username = "";
        /// <summary>
        /// 用户
        /// </summary>
        public string UserName
        {
            get { return m_username; }
            set { m_username = value; }
        }

        private string m_userid = "";
        /// <summary>
        /// 用户
        /// </summary>
        public string UserId
        {
            get { return m_userid; }
            set { m_userid = value; }
        }

        /// <summary>
        /// 口令
        /// </summary>
        private string m_password = "";
        public string PassWord
        {
            get { return m_password; }
            set { m_password = value; }
        }

        private string m_AuthId = "";
        public string AuthId
        {
            get { return m_AuthId; }
            set { m_AuthId = value; }
        }

        private string m_UserDes = "";
        public string UserDes
        {
            get { return m_UserDes; }
            set { m_UserDes = value; }
        }

        private int m_AdminAuth = 0;
        public int AdminAuth
        {
            get { return m_AdminAuth; }
            set { m_AdminAuth = value; }
        }

        private int m_SuperAdmin = 0;
        public int SuperAdmin
        {
            get { return m_SuperAdmin; }
            set { m_SuperAdmin = value; }
        }

        /// <summary>
        /// 设置权限
        /// </summary>
        /// <param name="name">权限名称</param>
        /// <param name="value">权限值</param>
        /// <returns>没有此权限返回 -1，有返回0</returns>
        public int SetAuthority(string name, string value)
        {
            // The result of the select call is ignored; the return value comes only from
            // SetAttrValue. This uses SelectNode2, while both getters use SelectNode.
            mStor.SelectNode2("name", name);

            return mStor.SetAttrValue("value", value);
        }

        /// <summary>
        /// 取得某一权限的设置
        /// </summary>
        /// <param name="name">权限名称或号码</param>
        /// <param name="defValue">没有的返回值</param>
        /// <returns>返回权限设置值</returns>
        public string GetAuthority(string name, string defValue)
        {
           // Selection must come before the read, because GetAttrValue reads from the currently
           // selected entry.
           mStor.SelectNode("name", name);

            return mStor.GetAttrValue("value", defValue);
        }

        /// <summary>
        /// 取得某一权限的设置 没有的返回""
        /// </summary>
        /// <param name="name">权限名称或号码</param>
        /// <returns>返回权限设置值</returns>
        public string GetAuthority(string name)
        {
            // Same order as the overload above; what GetAttrValue returns when no entry matches
            // depends on Storage.
            mStor.SelectNode("name", name);            

            return mStor.GetAttrValue("value");
        }

        /// <summary>
        /// 以 文本形式 读权限
        /// </summary>
        /// <param name="XMLText">已XML形式的文本</param>
        /// <returns>0正常，-1表 错误 ，-4表(HLPath) 格式错误</returns>
        public int PutAuthorityText(string XMLText)
        {
            // The loaded XML becomes the set that later GetAuthority and SetAuthority calls select
            // from.
            return mStor.LoadFromXMLText(XMLText);
        }

        /// <summary>
        /// 以 xml表达形式 取得 权限设置
        /// </summary>
        /// <returns>一个XML文本</returns>
        public string GetAuthorityText()
        {
            // Changes made through SetAuthority end up in this text because it comes from the same
            // mStor.
            return mStor.GetXMLText();
        }

        /// <summary>
        /// 清除已载入的权限数据
        /// </summary>
        public int ClearAuthority()
        {
            // Returns Storage's status code unchanged.
            return mStor.LoadEmptyXMLText();
        }

    }
}
