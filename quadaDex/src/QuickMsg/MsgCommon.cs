/*
 * Subclasses a form's window procedure so that WM_COPYDATA text messages sent between processes
 * raise an event, and sends such messages to other windows. CustomMsg installs its own procedure
 * when constructed. Its base WndProc passes each message to the previous procedure, then decodes
 * copy-data messages and raises OnMsg on a new thread, sending back any reply text the handler
 * set. MsgClient finds the main window's handle in a named shared-memory entry and sends an xml
 * connect request on the system channel. It turns system-channel replies such as connected, close
 * and resize into its own events, while all traffic also passes through its OnMsg.
 */
using System;
using System.Security.Policy;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace QuickMsg
{
    /// <summary>
    /// 进程间通讯
    /// </summary>
    public class CustomMsg {
        /// <summary>
        /// Handler signature for received messages; a handler may set Reply_Text on the args to
        /// answer the sender.
        /// </summary>
        public delegate void MsgEventHandler(object sender, MsgArgs e);
        /// <summary>
        /// cancel is passed by reference so a subscriber can veto the step that follows the event.
        /// </summary>
        public delegate void ClosingEventHandler(object sender, ref Boolean cancel);
        public delegate void SizeEventHandler(object sender, int Width, int Height);
        #region 变量和事件声明

        /// <summary>
        /// 收到消息的事件
        /// </summary>
         public event MsgEventHandler OnMsg = null;

        /// <summary>
        /// Managed signature matching a native window procedure; the private WndProc(IntPtr, ...)
        /// overload is wrapped in it.
        /// </summary>
        private delegate IntPtr WndProcDelegate(IntPtr hwnd, Int32 Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Chosen in the constructor when IntPtr.Size is not 8, where the procedure slot is reached
        /// through SetWindowLong.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        static extern IntPtr SetWindowLong(IntPtr hWnd,
            int nIndex, WndProcDelegate wndProcDelegate);
        /// <summary>
        /// The same slot under the SetWindowLongPtr entry point, chosen when IntPtr.Size is 8.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Winapi)]
        static extern IntPtr SetWindowLongPtr(IntPtr hWnd,
            int nIndex, WndProcDelegate wndProcDelegate);

        /// <summary>
        /// Handle of the subclassed form; every outgoing message also carries it as the sender
        /// handle.
        /// </summary>
        private readonly IntPtr handle;
        private readonly WndProcDelegate wndProcDelegate;
        /// <summary>
        /// Procedure that was installed before this one; messages are chained to it, and the
        /// finalizer puts it back.
        /// </summary>
        private readonly IntPtr oldWndFunc;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomMsg(Form _form) {
            // Reading Handle creates the window if it does not exist yet, so there is always a
            // handle to subclass.
            handle = _form.Handle;
            wndProcDelegate = new WndProcDelegate(WndProc);
            // -4 is GWL_WNDPROC: the form's window procedure is replaced and the old one kept for
            // chaining. The delegate field keeps the thunk alive; if it were collected, native
            // calls would go to freed code. A 64-bit process needs the Ptr form.
            oldWndFunc = IntPtr.Size == 8 ? SetWindowLongPtr(handle, MyDb.RyWin32.GWL_WNDPROC, wndProcDelegate) : SetWindowLong(handle, MyDb.RyWin32.GWL_WNDPROC, wndProcDelegate);
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~CustomMsg() {
            // Restores the saved procedure so the window stops calling into this object's
            // delegate, using the same pointer-width choice as the constructor.
            if (IntPtr.Size == 8) WinAPI.User32.SetWindowLongPtr(handle, MyDb.RyWin32.GWL_WNDPROC, oldWndFunc);
            else WinAPI.User32.SetWindowLong(handle, MyDb.RyWin32.GWL_WNDPROC, oldWndFunc);
        }

        /// <summary>
        /// 处理Windows消息
        /// 如父窗口 改变大时，本类窗口收到消息，参数 msg 含消息内容。
        /// </summary>
        /// <param name="msg"></param>
        protected virtual void WndProc(ref Message msg)
        {
            // The base behaviour is the chained call plus copy-data decoding; an override that
            // skips this call loses both.
            DefWndProc(ref msg);
        }

        /// <summary>
        /// 默认的Windows消息处理函数 
        /// </summary>
        public void DefWndProc(ref Message m) {
            // The previous procedure handles the message first, and its return value becomes the
            // result passed back to Windows.
            m.Result = WinAPI.User32.CallWindowProc(oldWndFunc, m.HWnd, m.Msg, m.WParam, m.LParam);
            //要到达WndProc()函数中,窗体对象的HandleCreated属性值必须为真。
            //在递归跳用的最上层(Application.Run())窗口已激活，松开鼠标才为真。
            //WM_COPYDATA = 74
            if (m.Msg == MyDb.RyWin32.WM_COPYDATA) //消息事件
            {
                IntPtr from_handle;
                // GetMsg extracts both the text and the sender's window handle from the copy-data
                // message.
                string msg = MyDb.RyWin32.GetMsg(m, out from_handle);
                MsgArgs msg_args = new MsgArgs { From_handle = from_handle, WParam = m.WParam.ToInt32(), Msg_text = msg };
                // The handler runs on its own thread, so the window procedure returns without
                // waiting and handlers run off the UI thread; the reply is sent only after the
                // handler returns.
                Thread thread = new Thread(() => {
                    OnMsg?.Invoke(this, msg_args);
                    // An empty Reply_Text, the default, means no reply; the reply goes out on
                    // msg_args.WParam, which is the incoming value unless the handler changed it.
                    if (msg_args.Reply_Text != "") {
                        Send(from_handle, msg_args.WParam, msg_args.Reply_Text);
                    }
                });
                thread.Start();
            }
        }

        /// <summary>
        /// Native entry point installed as the window procedure: it wraps the raw arguments in a
        /// Message, runs the overridable WndProc and returns the Result that WndProc set.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Message m = Message.Create(hWnd, msg, wParam, lParam);
            WndProc(ref m);
            return m.Result;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="to_handle">目标句柄</param>
        /// <param name="wParam">本消息ID</param>
        /// <param name="msg">消息内容</param>
        /// <returns></returns>
        public int Send2(IntPtr to_handle, int wParam, string msg) {
            // Synchronous send on the caller's thread; its return value comes straight from
            // SendMsg.
            return MyDb.RyWin32.SendMsg(handle, to_handle, wParam, msg);
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="to_handle">目标句柄</param>
        /// <param name="wParam">本消息ID</param>
        /// <param name="msg">消息内容</param>
        public void Send(IntPtr to_handle, int wParam, string msg) {
            // Sends on a new thread so the caller does not block; the result of the send is not
            // reported.
            Thread  thr = new Thread(delegate () {
                MyDb.RyWin32.SendMsg(handle, to_handle, wParam, msg);
            });
            thr.Start();
        }
    }
    /// <summary>
    /// Event data shared by the decoding step and the handlers; the same instance is read again
    /// after the handlers run to pick up Reply_Text.
    /// </summary>
    public class MsgArgs {
        //用来设置是否得取消操作
        public bool Cancel { get; internal set; } = false;
        public IntPtr From_handle { get; internal set; } = IntPtr.Zero;  //消息源句柄
        public int WParam { get; set; } = 0;  //消息编号
        public string Msg_text { get; internal set; } = ""; //消息文本
        public string Reply_Text { get; set; } = "";  //设置要回复的消息
    }
/// <summary>
/// 消息客户端
/// </summary>
public class MsgClient
{
        /// <summary>
        /// Starts ten days in the past so a client that has heard nothing looks stale; every
        /// received message updates it.
        /// </summary>
        public DateTime Last_RecvTime { get; set; } = DateTime.Now.AddDays(-10);  //上次收到主窗口消息的时间。
        public event CustomMsg.MsgEventHandler OnMsg = null;
        public event EventHandler OnConnected = null;
        public event EventHandler OnClose = null;
        public event CustomMsg.ClosingEventHandler OnClosing = null;
        public event CustomMsg.SizeEventHandler OnResize = null;

        /// <summary>
        /// Stays null when the main window's handle is not found in shared memory.
        /// </summary>
        private readonly CustomMsg MSG; //通讯组件对象
        /// <summary>
        /// Becomes true only when the main window answers connected, not when the request is sent;
        /// close or DisConnect clears it.
        /// </summary>
        public bool IsOk { get; private set; } //是否已连接
        public IntPtr main_handle = IntPtr.Zero; //目标主窗口句柄
        /// <summary>
        /// 消息客户端
        /// </summary>
        public MsgClient(string main_id ,string client_id, Form _form) {
            // The main window's handle is read from the shared-memory entry named by main_id,
            // which MsgMain writes when it starts.
            object v = RyMemoryShare.ReadFromMemory(  1024 , typeof(Int64), main_id);
            if (v == null) {
                IsOk = false;
                // MSG stays null here, so Send and SendHeart then send nothing.
                return;
            }
            main_handle = new IntPtr((Int64)v);
            // Subclassing starts only after the main handle is known, so replies to the connect
            // request reach MSG_OnMsg.
            MSG = new CustomMsg(_form);
            MSG.OnMsg += MSG_OnMsg; //收到消息
            //连接主程序
            var dom = new quadaDex.Storage();
            dom.SelectNodeBySet();
            dom.SetAttrValue("op", "connect");   //操作
            dom.SetAttrValue("clientid", client_id);
            // The connect request is an xml document holding op=connect and the client id,
            // prefixed with "xml" so the receiver parses it; it is sent asynchronously.
            MSG.Send(main_handle, MyDb.RyWin32.Sys_chanel_id, "xml" + dom.XMLText);
        }
        ~MsgClient() {
            DisConnect();
        }

        public void DisConnect() {
            // The disconnect notice goes out only if a connected reply had arrived.
            if (IsOk) MSG.Send(main_handle, MyDb.RyWin32.Sys_chanel_id, "disconnect");
            IsOk = false;
        }

        public void Send(int wParam, string msg) {
            MSG?.Send(main_handle, wParam, msg);
        }
        /// <summary>
        /// 发送心跳包
        /// </summary>
        public void SendHeart() {
            // The heartbeat uses the synchronous send, unlike Send.
            MSG?.Send2(main_handle, MyDb.RyWin32.Sys_chanel_id, "heart");
        }

        /// <summary>
        /// 判断主窗口是否存在
        /// </summary>
        /// <returns></returns>
        public bool MainExist() {
            // Tells whether the stored handle still names an existing window.
            return WinAPI.User32.IsWindow(main_handle);
        }

        //响应主窗口发送的消息
        private void MSG_OnMsg(object sender, MsgArgs e) {
            // Any received message refreshes this time, not only heartbeats.
            Last_RecvTime = DateTime.Now;
             // Subscribers see every message first, including the system-channel ones handled
             // below.
             OnMsg?.Invoke( this,e);
            if (e.WParam == MyDb.RyWin32.Sys_chanel_id)//消息1000为内置消息
            {
                switch (e.Msg_text) {
                    case "connected":
                        IsOk = true;
                        OnConnected?.Invoke(this, new EventArgs());
                        break;
                    case "close":
                        // The link is marked closed before OnClosing runs, whether or not a
                        // handler then cancels.
                        IsOk = false;
                        bool cancel = false;
                        // A handler sets cancel to keep OnClose from being raised.
                        OnClosing?.Invoke(this, ref cancel);
                        if (!cancel) {
                            OnClose?.Invoke(this, new EventArgs());
                        }
                        break;
                    default:
                        //支持xml 解析
                        if (e.Msg_text.StartsWith("xml")) {
                            // Substring(3) drops the "xml" prefix, and the rest is parsed as the
                            // document.
                            quadaDex.Storage xml = new quadaDex.Storage(e.Msg_text.Substring(3));
                            xml.SelectNodeBySet();
                            switch (xml.GetAttrValue("op")) {
                                case "resize":
                                    OnResize?.Invoke(this, xml.GetAttrValue("width", 0), xml.GetAttrValue("height", 0));
                                    break;
                            }
                        }
                        break;
                }
            }
        }

    }
}
