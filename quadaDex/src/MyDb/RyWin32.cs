/*
 * Exchanges strings between windows through WM_COPYDATA and docks one window inside another.
 * SendMsg packs the text and the sender's handle into a COPYDATASTRUCT and sends it synchronously,
 * and GetMsg unpacks the same two fields on the receiving side.
 */
using System;
using System.Text;
using System.Windows.Forms;
using WinAPI;
using System.Drawing;
using System.Management;

namespace MyDb
{
    public class RyWin32
    {
        public const int GWL_WNDPROC = (-4);
        public const int WM_COPYDATA = 0x4A;
        public const int Sys_chanel_id = 1000;//系统消息通道
        public const int User_chanel_id = 1001;//用戶消息通道


        /// <summary>
        /// Valid only for a WM_COPYDATA message: lParam must point to a COPYDATASTRUCT, and its
        /// dwData carries the sender handle that SendMsg stored.
        /// </summary>
        public static string GetMsg(Message m, out IntPtr handle)
        {
            Struct.COPYDATASTRUCT struc = new Struct.COPYDATASTRUCT();
            Type t = struc.GetType();
            struc = (Struct.COPYDATASTRUCT)m.GetLParam(t);
            handle = struc.dwData;
            return struc.lpData;
        }

        /// <summary>
        /// 向指定窗口发送字符友消息
        /// </summary>
        /// <param name="from_handle"></param>
        /// <param name="to_handle"></param>
        /// <param name="wParam"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int SendMsg(IntPtr from_handle, IntPtr to_handle, int wParam, string str)
        {
            byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
            int len = bytes.Length;
            Struct.COPYDATASTRUCT cds;
            cds.dwData = from_handle;
            cds.lpData = str;
            cds.cData = len + 1;
            return User32.SendMessage(to_handle, WM_COPYDATA, wParam, ref cds);
        }

        public static bool SetParentWin(IntPtr sub_form, IntPtr parent_form,Size size)
        {
            // Puts the child at the parent's client origin with the given size and no repaint;
            // returns true whatever the two calls report.
            User32.SetParent(sub_form, parent_form);
            User32.MoveWindow(sub_form, 0, 0, size.Width, size.Height, false);
            return true;
        }
    }
}
