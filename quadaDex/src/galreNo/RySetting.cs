/*
 * Binds controls to named attributes in a Storage settings file. Read loads the file and sets each
 * registered control. Save loads the file again, overwrites the registered attributes and writes
 * it back. Only CheckBox controls are handled in either direction; items with other controls are
 * kept but skipped. FilePath goes through RyFiles.GetRealPath on every call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using quadaDex;

namespace galreNo
{
    /// <summary>
    /// 把控件的值保存在XML文件(Storage格式的设置节点)里,FilePath中的&lt;app&gt;等会换成实际路径
    /// </summary>
    public class RySetting
    {
        private class SettingItem
        {
            public string Name;
            public Control Control;
            public object DefValue;
        }
        private readonly List<SettingItem> items = new List<SettingItem>();
        /// <summary>
        /// 设置文件路径
        /// </summary>
        public string FilePath { get; set; } = "";
        /// <summary>
        /// 添加要保存的控件,defValue是文件里没有这一项时控件取的值
        /// </summary>
        public void Add(string name, Control control, object defValue)
        {
            items.Add(new SettingItem { Name = name, Control = control, DefValue = defValue });
        }
        /// <summary>
        /// 从文件读出各控件的值,文件不存在时都取默认值
        /// </summary>
        public void Read()
        {
            Storage st = new Storage();
            st.LoadFromFile(RyFiles.GetRealPath(FilePath));
            st.SelectNodeBySet();
            foreach (SettingItem item in items)
            {
                // Convert.ToBoolean turns the default into a bool, so "true" or 1 works, null
                // gives false, and a string such as "yes" throws.
                if (item.Control is CheckBox chk) { chk.Checked = st.GetAttrValue(item.Name, Convert.ToBoolean(item.DefValue)); }
            }
        }
        /// <summary>
        /// 把各控件的值写入文件,文件里的其它设置保留,成功返回true
        /// </summary>
        public bool Save()
        {
            string path = RyFiles.GetRealPath(FilePath);
            Storage st = new Storage();
            st.LoadFromFile(path);
            st.SelectNodeBySet();
            foreach (SettingItem item in items)
            {
                if (item.Control is CheckBox chk) { st.SetAttrValue(item.Name, chk.Checked); }
            }
            return st.SaveToFile(path) == 1;
        }
    }
}
