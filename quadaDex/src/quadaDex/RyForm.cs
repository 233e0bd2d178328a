/*
 * Helpers for WinForms forms and raw window handles, mostly thin wrappers over user32 calls
 * reached through WinAPI.User32. They cover owner-drawn combo boxes, Z-order and activation, and
 * reading a window's text, class and process id. They also re-show or reuse forms and embed a form
 * inside another control. ResizeWin repeats SetParentWin's move with repainting, so it suits later
 * size changes of the host.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace quadaDex
{
    public class RyForm
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool ShowWindow(HandleRef hWnd, int nCmdShow);

        private const int HWND_TOPMOST = -1;//窗口置顶参数
        private const int HWND_NOTOPMOST = -2;//取消窗口置顶的参数
        private const int SWP_NOACTIVATE = 0x0010;//不激活窗口的参数
        private const int SWP_NOMOVE = 0x0002; //置顶时窗口不移动
        private const int SWP_NOSIZE = 0x0001; //置顶时窗口不改变大小

        public static void CmbBind(ComboBox list, int itemHeight)
        {
            // Owner drawing takes effect only in OwnerDrawFixed, where ItemHeight applies. Each
            // call adds another DrawItem handler, so binding the same box twice draws every item
            // twice.
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            list.ItemHeight = itemHeight;
            list.DrawMode = DrawMode.OwnerDrawFixed;
            list.DrawItem += (sender, e) =>
            {
                // Index is -1 when there is no item to paint, such as an empty selection box.
                if (e.Index < 0) return;
                e.DrawBackground();
                e.DrawFocusRectangle();
                // The text is offset 3 pixels down.
                using (SolidBrush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(list.Items[e.Index].ToString(), e.Font, brush, e.Bounds.X, e.Bounds.Y + 3);

            };
        }
        public static int RemoveXButton(IntPtr iHWND)
        {
            int hMenu = WinAPI.User32.GetSystemMenu(iHWND, 0);
            // 0x0400 (MF_BYPOSITION) makes 6 a menu position rather than a command id, and passing
            // 0 to GetSystemMenu returns the window's own menu for editing.
            return WinAPI.User32.RemoveMenu(hMenu, 6, 0x0400); //去除按钮
        }
        public static void BringToTop(IntPtr iHWND)
        {
            WinAPI.User32.SetForegroundWindow(iHWND);
        }
        public static void SetTopMost(IntPtr iHWND, bool TopMost)
        {
            // These flags keep position, size and activation unchanged, so the four zero arguments
            // are ignored and only the top-most band changes.
            WinAPI.User32.SetWindowPos(iHWND, TopMost ? HWND_TOPMOST : HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOACTIVATE | SWP_NOMOVE | SWP_NOSIZE);
        }

        public static void ShowNoActiveWindow(Form frm)
        {
            // 4 is SW_SHOWNOACTIVATE, which shows the window without giving it focus. Reading
            // frm.Handle creates the handle if needed, and HandleRef keeps frm alive for the call.
            ShowWindow(new HandleRef(frm, frm.Handle), 4); 
        }
        public static string GetWinText(System.IntPtr Handle)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(200);
            // Text longer than the 200-character buffer is truncated.
            WinAPI.User32.GetWindowText(Handle.ToInt32(), sb, 200);
            return sb.ToString();
        }

        public static string GetWinClass(System.IntPtr Handle)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(200);
            WinAPI.User32.GetClassName(Handle.ToInt32(), sb, 200);
            return sb.ToString();
        }

        public static IntPtr GetActiveWindow()
        {
            return WinAPI.User32.GetActiveWindow();
        }
        public static IntPtr GetForegroundWindow()
        {
            return WinAPI.User32.GetForegroundWindow();
        }
        public static IntPtr SetActiveWindow(IntPtr hwnd)
        {
            return WinAPI.User32.SetActiveWindow(hwnd);
        }
        /// <summary>
        /// 获取窗体的进程ID
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public static int GetProcessId(IntPtr hwnd)
        {
            int wpid;
            // Only the process id from the out parameter is kept; the call's own return value is
            // discarded.
            WinAPI.User32.GetWindowThreadProcessId(hwnd, out wpid);
            return wpid;
        }
        /// <summary>
        /// 显示窗体 并放置最前
        /// </summary>
        /// <param name="frm"></param>
        public static void Show(Form frm)
        {
            bool top = frm.TopMost;
            if (frm.WindowState != FormWindowState.Normal)
                frm.WindowState = FormWindowState.Normal;

            // The form is moved when its top-left, or the point 100 pixels below or right of it,
            // lies outside the primary working area. The new point uses the area's size only, so a
            // 1920×1040 area and an 800×600 form give (560, 220).
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;//得到屏幕的工作区域，默认不包括任务栏的区域  
            //判断窗体位置 
            if (rect.Contains(frm.Location) == false)
                frm.Location = new System.Drawing.Point((rect.Width - frm.Width) / 2, (rect.Height - frm.Height) / 2);
            //判断窗体是上下超出屏幕
            else if (rect.Contains(new Point(frm.Left, frm.Top + 100)) == false)
                frm.Location = new System.Drawing.Point((rect.Width - frm.Width) / 2, (rect.Height - frm.Height) / 2);
            //判断窗体左右超出屏幕
            else if (rect.Contains(new Point(frm.Left + 100, frm.Top)) == false)
                frm.Location = new System.Drawing.Point((rect.Width - frm.Width) / 2, (rect.Height - frm.Height) / 2);

            frm.BringToFront();
            // Setting TopMost true and then restoring the saved value raises the form above other
            // windows without leaving it top-most.
            frm.TopMost = true;
            frm.TopMost = top;
            frm.Show();
        }
        public static void SetDesktopForm(IntPtr handle)
        {
            IntPtr hWndDesktop;
            hWndDesktop = WinAPI.User32.FindWindow("Progman", null);
            //将窗体设置为桌面的子窗体
            WinAPI.User32.SetParent(handle, hWndDesktop);
        }

        /// <summary>
        /// 不等待结束结束进程,返回1为成功,其它为错误
        /// </summary>
        /// <param name="pid"></param>
        /// <returns></returns>
        public static long KillPorc(int pid)
        {//结束进程
            return WinAPI.Kernel32.TerminateProcess(pid, 1);//使用给定的退出代码终止进程，并且终止进程中所有线程的操作。 
        }
        /// <summary>
        /// 如打开显示界面，否则创建
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Form ShowOne(Form type)
        {
            try
            {
                foreach (Form frm in Application.OpenForms)
                {                   
                    // The match is on exact runtime type. When a form of that type is already
                    // open, the passed instance is not shown and the open one is returned, so
                    // callers should use the return value.
                    if (frm.GetType() == type.GetType())
                    {
                        frm.WindowState = FormWindowState.Normal;
                        frm.BringToFront();
                        return frm;
                    }
                }
                type.StartPosition = FormStartPosition.CenterScreen;
                type.Show();
                return type;
            }
            catch
            {
            }
            // Any exception during lookup or showing is swallowed, and null comes back.
            return null;
        }

        public static bool SetParentWin(Form frm, Control panrent_ctl)
        {
            if (frm == null) return false;
            if (panrent_ctl == null) return false;

            // The border is removed before reparenting so the form fills the host without a
            // caption, and MoveWindow then sizes it to the host at 0,0 without repainting.
            frm.FormBorderStyle = FormBorderStyle.None;
            WinAPI.User32.SetParent(frm.Handle, panrent_ctl.Handle);//嵌入窗口
            WinAPI.User32.MoveWindow(frm.Handle, 0, 0, panrent_ctl.Width, panrent_ctl.Height, false);
            return true;
        }

        public static bool ResizeWin(Form frm, Control panrent_ctl)
        {
            if (frm == null) return false;
            if (panrent_ctl == null) return false;
            WinAPI.User32.MoveWindow(frm.Handle, 0, 0, panrent_ctl.Width, panrent_ctl.Height, true);
            return true;
        }
    }
}
