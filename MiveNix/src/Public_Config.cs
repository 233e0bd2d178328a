/*
 * Holds app-wide settings and fills them from Setting.dat in the user data folder when LoadSetting
 * runs.
 */
using System.Configuration;
using DotNet4.Utilities;
using quadaDex;

namespace MiveNix
{
    public static class Public_Config
    {
        #region Variable
        /// <summary>
        /// 关闭按钮时是否最小化
        /// </summary>
        static public bool HideByCloseBtn;
        /// <summary>
        /// 主界面加载时使用的代理地址
        /// </summary>
        static public string ProxyIp = "192.168.1.253:8883";
        #endregion

        public static void LoadSetting()
        {
            Storage st = new Storage();
            st.LoadFromFile(Soft_ConstInfo.UserDataFolder + @"\Setting.dat");
            st.SelectNodeBySet();
            HideByCloseBtn = st.GetAttrValue("HideByCloseBtn", false);
            // The current ProxyIp is the fallback, so the built-in address stays when the file has
            // no entry.
            ProxyIp = st.GetAttrValue("ProxyIp", ProxyIp);
        }
    }
}
