/*
 * P/Invoke declarations for user32 functions: input simulation, window lookup, placement,
 * parenting, messaging, device contexts and layered drawing. Each method calls straight into the
 * native function. Several names have overloads that differ only in how handles, flags or lParam
 * are typed, and the compiler picks one by argument type. RyWin32 uses SetParent, MoveWindow and
 * the COPYDATASTRUCT overload of SendMessage.
 */
using System;
using System.Text;
using WinAPI;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
namespace WinAPI
{
    public class User32
    {
        // win32
        [DllImport("User32", EntryPoint = "mouse_event")]
        public static extern int mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        /// <summary>
        /// dwFlags 0 presses the key and KEYEVENTF_KEYUP (2) releases it, so each press is normally
        /// followed by a release call.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern void keybd_event(Keys bVk, byte bScan, uint dwFlags, uint dwExtraInfo);

        /// <summary>
        /// Unlike GetDC, the returned context covers the whole window, including its non-client
        /// area.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("User32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("User32.dll")]
        public static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The IntPtr overload can replace a window procedure pointer under GWL_WNDPROC. It returns
        /// the previous value, which CallWindowProc can forward to, or zero on failure.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        public extern static IntPtr SetWindowLong(IntPtr hwnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// SetWindowLong for a 64-bit process, where a pointer such as a window procedure does not
        /// fit in a LONG; 32-bit user32 has no such entry point.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetWindowLongPtr")]
        public extern static IntPtr SetWindowLongPtr(IntPtr hwnd, int nIndex, IntPtr dwNewLong);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern uint SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr SetParent(IntPtr hwndChild, IntPtr hwndParent);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr GetParent(IntPtr hwnd);

        /// <summary>
        /// Both overloads return the menu handle as an int so it can go straight to RemoveMenu.
        /// With bRevert false, the call returns the window's own copy of the menu for editing.
        /// </summary>
        [DllImport("USER32.DLL")]
        public static extern int GetSystemMenu(IntPtr hwnd, int bRevert);

        [DllImport("USER32.DLL")]
        public static extern int GetSystemMenu(IntPtr hwnd, bool bRevert);

        [DllImport("USER32.DLL")]
        public static extern int RemoveMenu(int hMenu, int nPosition, int wFlags);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hwnd);

        /// <summary>
        /// Copies at most nMaxCount characters, including the terminating null, so the builder's
        /// capacity should be at least that. It returns the number of characters copied, or 0 on
        /// failure.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetClassName(int hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        // 测试窗体句柄是否有效
        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("User32", SetLastError = true)]
        public static extern int GetWindowText(int hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// The struct is marshaled only for the duration of the call. SendMessage blocks until the
        /// receiver has handled the message, so the data need not outlive it.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int msg, int wParam, ref Struct.COPYDATASTRUCT IParam);

        /// <summary>
        /// Returns before the message is handled, so lParam must point to memory that stays valid
        /// until the receiver is done with it; the caller frees it then.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, IntPtr IParam);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr LoadCursorFromFile(string filename);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern bool IsWindowVisible(IntPtr hwnd);

        /// <summary>
        /// A null class or title matches any window; the call returns zero when no top-level window
        /// matches.
        /// </summary>
        [DllImport("User32.dll")]
        public extern static IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Passing the previous result as hwndChildAfter continues the search after that child,
        /// which lets all matching children be listed. Zero starts at the first child.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter,
                                                 [MarshalAs(UnmanagedType.LPTStr)] string lpszClass,
                                                 [MarshalAs(UnmanagedType.LPTStr)] string lpszWindow);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern bool InvalidateRect(IntPtr hwnd, ref Struct.RECT rect, [MarshalAs(UnmanagedType.Bool)] bool bErase);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern bool ValidateRect(IntPtr hwnd, ref Struct.RECT rect);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int dwStyle);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern IntPtr GetDC(IntPtr hwnd);

        /// <summary>
        /// Must be called once for each context from GetDC or GetWindowDC, with the same window
        /// handle; it returns 1 when the context is released.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("User32")]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Native RECT is left, top, right, bottom, so Rectangle's Width and Height receive right
        /// and bottom. These equal the size because the client rectangle's origin is always 0,0.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int GetClientRect(IntPtr hwnd, out Rectangle rect);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern bool GetWindowRect(IntPtr hWnd, out Struct.RECT rect);

        /// <summary>
        /// Works only on a window with the WS_EX_LAYERED extended style. ExactSpelling fits because
        /// this function has no A or W variants.
        /// </summary>
        [DllImport("User32", ExactSpelling = true, SetLastError = true)]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize, IntPtr hdcSrc,
                                                      ref Point pprSrc, int crKey, ref Struct.BLENDFUNCTION pblend, int dwFlags);

        /// <summary>
        /// The int hWndAfter overload lets constants such as HWND_TOPMOST (-1) and HWND_NOTOPMOST
        /// (-2) be passed directly. The three overloads differ only in the types of the
        /// insert-after and flags arguments.
        /// </summary>
        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int SetWindowPos(IntPtr hWnd, int hWndAfter, int X, int Y, int Width, int Height, int flags);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndAfter, int X, int Y, int Width, int Height, Struct.FlagsSetWindowPos flags);

        [DllImport("User32", CharSet = CharSet.Auto)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        // 鼠标操作	
        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int x, int y);

    }
}
