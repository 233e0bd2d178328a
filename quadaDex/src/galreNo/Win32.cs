using System;
using System.Runtime.InteropServices;

namespace galreNo
{
    /// <summary>
    /// 控件用到的窗口区域与窗口类API(GetWindowDC、ReleaseDC在WinAPI.User32中)
    /// </summary>
    public class Win32
    {
        /// <summary>
        /// 创建圆角矩形区域,右下坐标不含在内,返回区域句柄
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy);

        /// <summary>
        /// 设置窗口区域,成功后区域句柄归系统所有
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, int hRgn, bool bRedraw);

        /// <summary>
        /// 设置窗口类的值(nIndex为-26时是GCL_STYLE),返回原值
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SetClassLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
