using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace SysFuns
{
    /// <summary>
    /// 封装后的热键注册类
    /// </summary>
    public class WinHotReg : IMessageFilter
    {
        /// <summary>
        /// 是否响应热键
        /// </summary>
        public bool Enabled { get; set; } = true;
        /// <summary>
        /// Window that receives WM_HOTKEY. Every register and unregister call uses it, so ids are
        /// scoped to this window.
        /// </summary>
        private readonly IntPtr handle;

        public delegate void HotkeyEventHandler(int HotKeyID);

        public event WinHotReg.HotkeyEventHandler OnHotkey;


        /// <summary>
        /// Holds only registrations Windows accepted. PreFilterMessage raises OnHotkey only for ids
        /// listed here.
        /// </summary>
        private readonly List<HotKeyType> list_hotkey = new List<HotKeyType>();

        /// <summary>
        /// 封装后的热键注册
        /// </summary>
        /// <param name="_handle">所属窗体句柄 not null</param>
        public WinHotReg(IntPtr _handle)
        {
            handle = _handle;
            // The filter is added to the calling thread's message loop, so create this on the
            // thread that runs the window's loop. The filter list keeps this instance referenced
            // until Free removes it.
            Application.AddMessageFilter(this);
        }
        ~WinHotReg()
        {
            UnHotKey();
            Application.RemoveMessageFilter(this);
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Free()
        {
            UnHotKey();
            Application.RemoveMessageFilter(this);
        }
        #region 得到值
        /// <summary>
        /// 得到热键标识
        /// </summary>
        /// <param name="HotId"></param>
        /// <returns></returns>
        public string GetTag(int HotId)
        {
            // Returns "" when the id is unknown, and null for entries registered without a tag.
            int index = list_hotkey.FindIndex(a => a.id == HotId);
            return index >= 0 ? list_hotkey[index].Tag : "";
        }


        /// <summary>
        /// 根据标识得到
        /// </summary>
        /// <param name="Tag"></param>
        /// <returns></returns>
        public int GetHotId(string Tag)
        {
            // The first match wins if tags repeat, and -1 is returned when absent.
            int index = list_hotkey.FindIndex(a => a.Tag == Tag);
            return index >= 0 ? list_hotkey[index].id : -1;
        }

        public int GetHotId(KeyModifiers fsModifiers, Keys vk)
        {
            int index = list_hotkey.FindIndex(a => a.fsModifiers == fsModifiers && a.vk == vk);
            return index >= 0 ? list_hotkey[index].id : -1;
        }
        /// <summary>
        /// 已被注册
        /// </summary>
        /// <param name="hotId"></param>
        /// <returns></returns>
        public bool IsExist(int hotId)
        {
            int index = list_hotkey.FindIndex(a => a.id == hotId);
            return index >= 0;
        }

        /// <summary>
        /// 已被注册
        /// </summary>
        /// <param name="Tag"></param>
        /// <returns></returns>
        public bool IsExist(string Tag)
        {
            int index = list_hotkey.FindIndex(a => a.Tag == Tag);
            return index >= 0;
        }
        public bool IsExist(KeyModifiers fsModifiers, Keys vk)
        {
            int index = list_hotkey.FindIndex(a => a.fsModifiers == fsModifiers && a.vk == vk);
            return index >= 0;
        }
        #endregion

        #region 注册相关
        /// <summary>
        /// 指定热键值
        /// </summary>
        /// <param name="id">热键ID</param>
        /// <param name="fsModifiers">热键修饰值</param>
        /// <param name="vk">热键值</param>
        /// <returns>成功则返回true，反之。</returns>
        public bool RegHotKey(int id, KeyModifiers fsModifiers, Keys vk)
        {
            bool result = RegisterHotKey(handle, id, fsModifiers, vk);
            if (result)
            {
                list_hotkey.Add(new HotKeyType(id, fsModifiers, vk));
            }
            return result;
        }


        /// <summary>
        /// 指定热键值
        /// </summary>
        /// <param name="id">热键ID</param>
        /// <param name="fsModifiers">热键修饰值</param>
        /// <param name="vk">热键值</param>
        /// <returns>成功则返回true，反之。</returns>
        public bool RegHotKey(int id, int fsModifiers,Keys vk)
        {
            // Registers with an empty Tag, unlike the KeyModifiers overload, which leaves it null.
            return RegHotKey(id, "", fsModifiers, vk);
        }


        /// <summary>
        /// 指定热键值
        /// </summary>
        /// <param name="id">热键ID</param>
        /// <param name="fsModifiers">热键修饰值</param>
        /// <param name="vk">热键值</param>
        /// <returns>成功则返回true，反之。</returns>
        public bool RegHotKey(int id, string Tag,int fsModifiers, Keys vk)
        {
            // Enum.IsDefined needs an exact member value, so a combined mask passes only if
            // KeyModifiers declares that sum. Otherwise false is returned without calling Windows.
            if (!Enum.IsDefined(typeof(KeyModifiers), fsModifiers))
            {
                return false;
            }
            else {
                bool result = RegisterHotKey(handle, id, (KeyModifiers)fsModifiers, vk);
                if (result)
                {
                    list_hotkey.Add(new HotKeyType(id, Tag, (KeyModifiers)fsModifiers, vk));
                }
                return result;
            }
          
        }
        #endregion
        #region 取消热键
        /// <summary>
        /// 
        /// 热键数量
        /// </summary>
        /// <returns></returns>
        public int Count
        {
            get
            {
                return list_hotkey.Count;
            }
        }

        /// <summary>
        /// 指定取消热键
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool UnHotKey(int id)
        {
            // The entry stays in the list when Windows refuses, so Count still includes it.
            bool UnReg = UnregisterHotKey(handle, id);
            if (UnReg)
            {
                int index = list_hotkey.FindIndex(a => a.id == id);
                if (index >= 0)
                {
                    list_hotkey.RemoveAt(index);
                }
            }
            return UnReg;
        }

        /// <summary>
        ///  全部取消
        /// </summary>
        public void UnHotKey()
        {
            // Walks backwards so RemoveAt does not shift entries not yet visited. Ids Windows will
            // not release stay listed.
            for (int i = list_hotkey.Count - 1; i >= 0; i--)
            {
                HotKeyType us_key = list_hotkey[i];
                bool UnReg = UnregisterHotKey(handle, us_key.id);
                if (UnReg)
                {
                    list_hotkey.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            UnHotKey();
        }
        #endregion


        #region 消息相关
        /// <summary>
        /// API windows.h
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public bool PreFilterMessage(ref Message m)
        {
            // 0x0312 is WM_HOTKEY, and WParam holds the registered id. Returning true keeps the
            // message from being dispatched further.
            if (m.Msg == 0x0312)
            {
                // With no subscriber, the message is passed on untouched.
                if (this.OnHotkey != null)
                {
                    // While disabled, every WM_HOTKEY is consumed and no event is raised, even for
                    // ids not in the list.
                    if (!this.Enabled)
                    {
                        return true;
                    }
                    for (int i = list_hotkey.Count - 1; i >= 0; i--)
                    {
                        HotKeyType us_key = list_hotkey[i];
                        if (m.WParam.ToInt32() == us_key.id)
                        {
                            // The handler runs synchronously inside the message loop, so a slow
                            // handler holds up the window's other messages.
                            OnHotkey((int)m.WParam);
                            return true;
                        }
                    }
                }
            }
            // Ids not in the list fall through to normal dispatch.
            return false;
        }
        #endregion

        #region DLL
        ///********************************************************************   

        ///* 

        ///* 功能：RegisterHotKey()

        ///* 参数： 

        ///*       hwnd：Handle to the window that will receive WM_HOTKEY messages generated by the hot key.

        ///*       This parameter can be NULL. 

        ///*       id：hotkey identifier,if other hotkey has the same fsModifiers and vk, function fails.

        ///*       fsModifiers：key-modifier flags, this parameter can be one or more values below. 

        ///*                    MOD_ALT = 0x0001,      

        ///*                    MOD_CONTROL = 0x0002,      

        ///*                    MOD_SHIFT = 0x0004,      

        ///*                    MOD_WIN = 0x0008

        ///*       

        ///*       vk：virtual-key code of the hot key .

        ///* 返回：

        ///*       if no error occurs, retval is nonzero.

        ///*       if the function fails, retval is zero.

        ///* 说明：

        ///*       至少则有一个功能键参加

        ///*       vk不能是下列之一：VK_CLEAR, VK_MENU, VK_CONTROL, VK_SHIFT, or VK_RETURN,

        ///*       两次指定同样的热键

        ///*

        ///********************************************************************
        [DllImport("user32.dll", SetLastError = true)]
        static extern private bool RegisterHotKey(
        IntPtr hWnd,                //handle to window
        int id,                        //hotkey identifier
        KeyModifiers fsModifiers,    //key-Modifier options
        Keys vk                        //virtual-key code
        );

        /// <summary>
        /// Must be given the same window and id used at registration.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(
            IntPtr hWnd,                                //handle to window
            int id
        );
        #endregion
    }
}
