/*
 * Subclasses a form's window procedure so the form can be dragged and resized from inside its
 * client area. The constructor installs WndProcDelegate and keeps the previous procedure in
 * oldWndFunc. Every message goes to that procedure first and is then adjusted: hit tests near the
 * edges report resize borders when Resizable is set, and left presses in the top strip are
 * rewritten as presses on the caption. SetFormMove adds a second way to drag, moving the form from
 * any given control's mouse events. The finalizer puts the previous procedure back.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using WinAPI;
namespace quadaDex
{
    /// <summary>
    /// 窗体处理类
    /// 1.使窗体可以对指定区域拖动
    /// 2.可缩放需求
    /// </summary>
    public class SuperForm
    {
        #region 信息
        Form form;//操作的窗体
        /// <summary>
        /// These two hold the form location and the screen mouse position taken at the left press;
        /// a drag moves the form by how far the mouse has travelled since then.
        /// </summary>
        private Point FormLocation;     //form窗口起始位置，用于拖动
        private Point mouseOffset;      //记录鼠标指针的坐标
        /// <summary>
        /// Width in client pixels of the band along each edge where WM_NCHITTEST reports a resize
        /// border.
        /// </summary>
        public int ResizeBorderWidth { get; set; } = 5;
        #endregion

        #region 窗体接管
        /// <summary>
        /// Hit-test codes returned for WM_NCHITTEST to tell Windows which edge or corner is under
        /// the cursor.
        /// </summary>
        const int
        HTLEFT = 10,
        HTRIGHT = 11,
        HTTOP = 12,
        HTTOPLEFT = 13,
        HTTOPRIGHT = 14,
        HTBOTTOM = 15,
        HTBOTTOMLEFT = 16,
        HTBOTTOMRIGHT = 17;
        [DllImport("User32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, WndProcDelegate wndProcDelegate);
        [DllImport("User32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, WndProcDelegate wndProcDelegate);
        private IntPtr handle = IntPtr.Zero;//窗体句柄

        private readonly IntPtr oldWndFunc;//老的回调函数地址
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable while the window
        /// calls it.
        /// </summary>
        private readonly WndProcDelegate wndProcDelegate;


        /// <summary>
        /// Shared by the three handlers that SetFormMove attaches.
        /// </summary>
        private bool isMouseDown = false; //窗体移动时使用
        public SuperForm(System.Windows.Forms.Form _form)
        {
            form = _form;
            handle = form.Handle;

            //拦截修改窗体消息到 wndProcDelegate函数
            wndProcDelegate = new WndProcDelegate(WndProc);
            // Index -4 is GWL_WNDPROC. The previous procedure returned here is needed to forward
            // every message and to put it back later; a 64-bit process needs the Ptr form.
            oldWndFunc = IntPtr.Size == 8 ? SetWindowLongPtr(handle, MyDb.RyWin32.GWL_WNDPROC, wndProcDelegate) : SetWindowLong(handle, MyDb.RyWin32.GWL_WNDPROC, wndProcDelegate);
        }
        ~SuperForm()
        {
            //窗体销毁
            if (IntPtr.Size == 8) User32.SetWindowLongPtr(handle, MyDb.RyWin32.GWL_WNDPROC, oldWndFunc);
            else User32.SetWindowLong(handle, MyDb.RyWin32.GWL_WNDPROC, oldWndFunc);
        }

        /// <summary>
        /// Makes ctl a drag handle. With the form at (100,100), pressing at screen (500,300) and
        /// moving to (520,310) gives x -20 and y -10, so the form moves to (120,110).
        /// </summary>
        public void SetFormMove(Control ctl)
        {
            ctl.MouseMove += (o, e) =>
            {
                try
                {
                    int x = 0;
                    int y = 0;
                    if (isMouseDown)
                    { //若是鼠标左键按下
                        //计算形体新位置
                        Point pt = Control.MousePosition;
                        x = this.mouseOffset.X - pt.X;
                        y = this.mouseOffset.Y - pt.Y;
                        //设置窗体Form新位置
                        form.Location = new Point(this.FormLocation.X - x, this.FormLocation.Y - y);
                    }
                }
                catch (Exception)
                {

                }
            };
            ctl.MouseDown += (o, e) =>
            {
                try
                {//设置鼠标指针移动窗体所需参数
                    if (e.Button == MouseButtons.Left)
                    {
                        isMouseDown = true;//是否按下了鼠标左键
                        this.FormLocation = form.Location;
                        this.mouseOffset = Control.MousePosition;
                    }
                }
                catch (Exception)
                {

                }
            };
            ctl.MouseUp += (o, e) =>
            {
                // Any button release ends the drag.
                isMouseDown = false;
            };
        }
        #endregion
        private delegate IntPtr WndProcDelegate(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam);
        #region 是否允许调整窗体大小
        /// <summary>
        /// Defaults to false, so edge hit tests keep the original procedure's answer until it is
        /// set.
        /// </summary>
        public bool Resizable { get; set; }
        #endregion

        #region 接管窗体重绘

        /// <summary>
        /// Runs after the original procedure has handled the message, so any result set here
        /// replaces the original result.
        /// </summary>
        protected virtual void WndProc(ref Message m)
        {
            //调用一次原始的WndProc函数否则窗体会无响应
            m.Result = User32.CallWindowProc(oldWndFunc, m.HWnd, m.Msg, m.WParam, m.LParam);
            switch (m.Msg)
            {
                case 0x0084://拦截WM_NCHITTEST消息响应，实现调整窗体大小和拖动
                    if (!Resizable) 
                    { 
                        //禁用窗体调整大小需求
                        return; 
                    }
                    // LParam holds screen coordinates, x in the low 16 bits and y in the high 16
                    // bits, each signed. 0x00C80064 gives (100,200), 0x00C8FF9C gives (-100,200).
                    Point vPoint = new Point((short)(m.LParam.ToInt64() & 0xFFFF), (short)(m.LParam.ToInt64() >> 16 & 0xFFFF));
                    // The point is converted to client coordinates because the edge checks compare
                    // against ClientSize. With ResizeBorderWidth 5 and a 400x300 client, (2,298)
                    // gives HTBOTTOMLEFT and (200,2) gives HTTOP, while inner points keep the
                    // original result.
                    vPoint = form.PointToClient(vPoint);
                    if (vPoint.X <= ResizeBorderWidth) //窗体左侧调整大小
                        if (vPoint.Y <= ResizeBorderWidth)//窗体左上
                            m.Result = (IntPtr)HTTOPLEFT;
                        else if (vPoint.Y >= form.ClientSize.Height - ResizeBorderWidth)//窗体左下
                            m.Result = (IntPtr)HTBOTTOMLEFT;
                        else
                            m.Result = (IntPtr)HTLEFT;//窗体左侧
                    else if (vPoint.X >= form.ClientSize.Width - ResizeBorderWidth)//窗体右侧调节大小
                        if (vPoint.Y <= ResizeBorderWidth)//右上
                            m.Result = (IntPtr)HTTOPRIGHT;
                        else if (vPoint.Y >= form.ClientSize.Height - ResizeBorderWidth)//右下
                            m.Result = (IntPtr)HTBOTTOMRIGHT;
                        else
                            m.Result = (IntPtr)HTRIGHT;//右
                    else if (vPoint.Y <= ResizeBorderWidth)//窗体上侧调节大小
                        m.Result = (IntPtr)HTTOP;
                    else if (vPoint.Y >= form.ClientSize.Height - ResizeBorderWidth)//窗体下测调节大小
                        m.Result = (IntPtr)HTBOTTOM;
                    break;

                case 0x0201://鼠标左键按下消息  
                    Point point = Control.MousePosition;
                    point = form.PointToClient(point);
                    // The press counts only in the top 30 pixels and outside the rightmost 100
                    // pixels of the form's width; 0x00A1 is WM_NCLBUTTONDOWN and wParam 2 is
                    // HTCAPTION.
                    if (point.X < form.Width - 100 && point.Y<30)
                    {
                        m.Msg = 0x00A1;//鼠标点中标题拦使其认为是点中非用户区，这样就可以执行“拖动”操作了。
                        m.LParam = IntPtr.Zero;
                        m.WParam = new IntPtr(2);
                        // The click itself was handled above and took the mouse capture: the capture
                        // is let go and the rewritten message goes to the original procedure, which
                        // starts the drag.
                        User32.ReleaseCapture();
                        m.Result = User32.CallWindowProc(oldWndFunc, m.HWnd, m.Msg, m.WParam, m.LParam);
                    }
                    break;
            }
        }
        /// <summary>
        /// Native entry point: wraps the raw arguments in a Message, runs the handler above and
        /// returns the result it set.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {             
            var m = Message.Create(hWnd, msg, wParam, lParam);            
            WndProc(ref m);
            return m.Result;
        }
        #endregion
    }
}
