/*
 * Runs the main side of the window-message link. MsgMain claims a named shared-memory entry by
 * writing its form's handle there, which is how clients find it; if the entry can already be read,
 * it stays inactive. Incoming system-channel messages maintain Client_list. An xml connect request
 * adds or refreshes a ClientItem and is answered with connected, heartbeats are echoed and stamp
 * HeartTime, and disconnect removes the entry. Messages on other channels go to OnCustomMsg.
 * CloseLoseClient drops clients whose last heartbeat is too old, and Resize and CloseClient send
 * system messages to the listed clients.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Policy;

namespace QuickMsg
{
    /// <summary>
    /// 进程间通讯
    /// </summary>
    public class MsgMain {
        /// <summary>
        /// Raised for every received message, before the system-channel handling in MSG_OnMsg.
        /// </summary>
        public event CustomMsg.MsgEventHandler OnMsg = null; //收到消息之前
        public event CustomMsg.MsgEventHandler OnCustomMsg = null; //收到自定义消息
        /// <summary>
        /// Setting Cancel on the args refuses the connection: the client is then not listed and
        /// gets no connected reply.
        /// </summary>
        public event CustomMsg.MsgEventHandler OnConnect = null; //客户端连接到你接入前
        public event CustomMsg.MsgEventHandler OnConnected = null; //客户端连接到你接入后 
        public event CustomMsg.MsgEventHandler OnDisConnect = null; //客户端断开连接

        /// <summary>
        /// Null when the id was already taken at construction.
        /// </summary>
        private readonly CustomMsg MSG;  //通讯组件对象
        public bool IsOk { get; private set; } = false;  //是否创建好
        /// <summary>
        /// Kept when construction succeeds; Free reads it.
        /// </summary>
        private readonly Form form = null;
        /// <summary>
        /// 已连接的客户列表
        /// </summary>
        public List<ClientItem> Client_list { get; private set; } = new List<ClientItem>();

        /// <summary>
        /// 消息中心 类
        /// 如果ID已存在会创建失败。
        /// </summary>
        public MsgMain(string id, System.Windows.Forms.Form _form) {
            // The id is claimed only if nothing can be read under it; the form's handle is then
            // written so clients can find this window.
            object v = RyMemoryShare.ReadFromMemory( 1024 ,  typeof(Int64), id);
            if (v == null) {
                RyMemoryShare.WriteToMemory(  1024 , _form.Handle.ToInt64(), id);
                this.form = _form;
                MSG = new CustomMsg(_form);
                MSG.OnMsg += MSG_OnMsg;
                IsOk = true;
            }
            else { 
                IsOk = false;
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Free() {
            if (form != null) {
            }
        }

        /// <summary>
        /// 判断客户是否存在
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public bool HaveClient(IntPtr handle) {
            // Linear scan by handle; an empty list gives false.
            bool result = false;
            for (int i = 0; i < Client_list.Count; i++) {
                if (Client_list[i].Handle == handle) {
                    result = true;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// 改变客户大小
        /// 用前，先了解客户状态。
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void Resize(int width, int height) {
            // Builds the same xml format that MsgClient parses, with op, width and height, and
            // sends it with the "xml" prefix.
            var dom = new quadaDex.Storage();
            dom.SelectNodeBySet();
            dom.SetAttrValue("op", "resize");   //操作
            dom.SetAttrValue("width", width);
            dom.SetAttrValue("height", height);
            SendAll(MyDb.RyWin32.Sys_chanel_id, "xml" + dom.XMLText);
        }

        /// <summary>
        /// 获取Client_List 中的 客户
        /// </summary>
        /// <param name="ClientId"></param>
        public ClientItem GetClientItem(string ClientId) {
            // Searches from the end, so if several items share an id, the most recently added one
            // is returned; gives null when none matches.
            for (int i = Client_list.Count - 1; i >= 0; i--) {
                if (Client_list[i].ClientId == ClientId) {
                    return Client_list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取客户详情
        /// </summary>
        public ClientItem GetClientItem(IntPtr Handle) {
            // Same backward search keyed by handle; gives null when the handle is not listed.
            for (int i = Client_list.Count - 1; i >= 0; i--) {
                if (Client_list[i].Handle == Handle) {
                    return Client_list[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 关闭客户程序
        /// </summary>
        public void CloseClient() {
            // Only clients in the list receive close, and the list is emptied right after the
            // sends.
            SendAll(MyDb.RyWin32.Sys_chanel_id, "close");
            Client_list.Clear();
        }

        /// <summary>
        /// 关闭客户程序
        /// </summary>
        /// <param name="handle"></param>
        public void CloseClient(IntPtr handle) {
            // Sends close without changing Client_list.
            MSG.Send(handle, MyDb.RyWin32.Sys_chanel_id, "close");
        }

        /// <summary>
        /// 关闭客户程序
        /// </summary>
        /// <param name="item"></param>
        public void CloseClient(ClientItem item) {
            MSG.Send(item.Handle, MyDb.RyWin32.Sys_chanel_id, "close");
            // Removes every entry with that handle, not only the first.
            for (int i = Client_list.Count - 1; i >= 0; i--) {
                if (Client_list[i].Handle == item.Handle) {
                    Client_list.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 向已知句柄发送消息
        /// </summary>
        public void SendAll(int wParam, string msg) {
            for (int i = 0; i < Client_list.Count; i++) {
                // Sends synchronously, one client after another, so a slow receiver delays the
                // rest.
                MSG.Send2(Client_list[i].Handle, wParam, msg);
            }
        }

        /// <summary>
        /// 向已知句柄发送消息
        /// </summary>
        public void Send(IntPtr handle, int wParam, string msg) {
            MSG.Send(handle, wParam, msg);
        }

        /// <summary>
        /// 从客户列表中移除在指定时间之后未发来心跳的客户
        /// </summary>
        public void CloseLoseClient(DateTime dt) {
            // Walks backwards so RemoveAt does not shift entries still to be checked. A heartbeat
            // exactly at dt counts as lost: with dt set to now minus 30 seconds, a client last
            // heard 31 seconds ago is removed.
            for (int i = Client_list.Count - 1; i >= 0; i--) {
                //发现已经失踪的窗口
                if (Client_list[i].HeartTime <= dt) {
                    Client_list.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 收到消息
        /// </summary>
        private void MSG_OnMsg(object sender,MsgArgs e) {
            // Raised before any list changes, so subscribers see Client_list as it was before this
            // message.
            OnMsg?.Invoke(this, e);
            if (e.WParam == MyDb.RyWin32.Sys_chanel_id) {
                switch (e.Msg_text) {
                    case "disconnect":
                        //移除客户断开
                        for (int i = Client_list.Count - 1; i >= 0; i--) {
                            if (Client_list[i].Handle == e.From_handle) {
                                Client_list.RemoveAt(i);
                                break;
                            }
                        }
                        OnDisConnect?.Invoke(this, e);
                        break;
                    case "heart":
                        // The heartbeat is echoed before its time is stamped; an unlisted sender
                        // still gets the echo, but no entry is added.
                        MSG.Send(e.From_handle, MyDb.RyWin32.Sys_chanel_id, "heart");
                        for (int i = Client_list.Count - 1; i >= 0; i--) {
                            if (Client_list[i].Handle == e.From_handle) {
                                Client_list[i].HeartTime = DateTime.Now;
                                break;
                            }
                        }
                        break;
                    default:
                        //支持xml 解析
                        if (e.Msg_text.StartsWith("xml")) {
                            quadaDex.Storage xml = new quadaDex.Storage(e.Msg_text.Substring(3));
                            xml.SelectNodeBySet();
                            switch (xml.GetAttrValue("op")) {
                                case "connect":  //消息客户端接入消息
                                    OnConnect?.Invoke(this, e);
                                    if (!e.Cancel) {
                                        bool IsChecked = false;
                                        for (int i = 0; i < Client_list.Count; i++) {
                                            // A client that connects again with a listed handle
                                            // only refreshes ConnectTime; its stored ClientId
                                            // stays as it was.
                                            if (Client_list[i].Handle == e.From_handle) {
                                                Client_list[i].ConnectTime = DateTime.Now;
                                                IsChecked = true;
                                                break;
                                            }
                                        }
                                        if (!IsChecked) {
                                            Client_list.Add(new ClientItem {
                                                Handle = e.From_handle,
                                                ClientId = xml.GetAttrValue("clientid"),
                                            });
                                        }
                                        // The reply uses the incoming wParam, the system channel
                                        // here, and carries the text MsgClient waits for before
                                        // setting IsOk.
                                        MSG.Send(e.From_handle, e.WParam, "connected");  //我已连接你！
                                        OnConnected?.Invoke(this, e);
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
            //自定义消息。
            else { 
                // Every message not on the system channel ends here, after OnMsg.
                OnCustomMsg?.Invoke(this,e);
            }

        }

    }

    /// <summary>
    /// One connected client. HeartTime starts at creation, so a new entry survives CloseLoseClient
    /// until the given time passes its creation time.
    /// </summary>
    public class ClientItem {
        public IntPtr Handle { get; set; } = IntPtr.Zero; //客户句柄
        public string ClientId { get; set; } = "";  //客户端ID
        public DateTime ConnectTime { get; set; } = DateTime.Now;  //客户建立连接时间
        public DateTime HeartTime { get; set; } = DateTime.Now;  //发送心跳的时间，超过一定时间不发送心跳则认为是无效客户。
    }
}
