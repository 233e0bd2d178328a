using System;

namespace SysFuns
{
    /// <summary>
    /// 热键的修饰键,值与RegisterHotKey的fsModifiers相同,名称与HotkeyValue显示的名称相同
    /// </summary>
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        Win = 8
    }
}
