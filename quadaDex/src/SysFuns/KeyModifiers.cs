/*
 * Hotkey modifier flags: Alt, Ctrl, Shift and Win each take one bit, and all sixteen values from 0
 * to 15 have a named member. So Enum.IsDefined accepts any mix of these four bits and rejects any
 * other bit, such as 16.
 */
using System;

namespace SysFuns
{
    /// <summary>
    /// 热键的修饰键,值与RegisterHotKey的fsModifiers相同,名称与HotkeyValue显示的名称相同;
    /// 组合值也列出,WinHotReg用Enum.IsDefined检查修饰值
    /// </summary>
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        Win = 8,
        CtrlAlt = Ctrl | Alt,
        ShiftAlt = Shift | Alt,
        CtrlShift = Ctrl | Shift,
        CtrlShiftAlt = Ctrl | Shift | Alt,
        AltWin = Alt | Win,
        CtrlWin = Ctrl | Win,
        CtrlAltWin = Ctrl | Alt | Win,
        ShiftWin = Shift | Win,
        ShiftAltWin = Shift | Alt | Win,
        CtrlShiftWin = Ctrl | Shift | Win,
        CtrlShiftAltWin = Ctrl | Shift | Alt | Win
    }
}
