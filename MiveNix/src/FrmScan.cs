/*
 * A scan window with two virtual lists: found items on the first tab and a log on the second.
 * Clicking the scan button clears both lists and starts a background thread, and clicking it again
 * while a scan runs sets the stop flag. The worker reaches the controls only through Invoke, via
 * AddLog and direct Invoke blocks. Because new log rows are inserted at the top, the newest entry
 * always shows first. The window keeps the log to a fixed size.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using quadaDex;

namespace MiveNix
{
    public partial class FrmScan : RySkins.SKinForm
    {
        /// <summary>
        /// One log row; the FormatRow handler reads Color, and LogTag is stored but never shown.
        /// </summary>
        private class LogInfo
        {
            public string LogText { get; set; }
            public string LogTag { get; set; }
            public DateTime LogTime { get; set; } = DateTime.Now;
            public Color Color { get; set; } = Color.Black;
        }

        private class ItemInfo
        {
            public string Name { get; set; } = "";
            public DateTime AddTime { get; set; }
        }

        public FrmScan()
        {
            InitializeComponent();

            // The column getters cast the row object directly, so each list must only ever hold
            // ItemInfo or LogInfo objects of the matching type.
            OlvGameName.AspectGetter = delegate (object x)
            {
                return ((ItemInfo)x).Name;
            };

            OlvAddTime.AspectGetter = delegate (object x)
            {
                return ((ItemInfo)x).AddTime.ToDateTimeStr();
            };

            OlvLogTime.AspectGetter = delegate (object x)
            {
                return ((LogInfo)x).LogTime.ToDateTimeStr();
            };

            OlvLogText.AspectGetter = delegate (object x)
            {
                return ((LogInfo)x).LogText;
            };

            LvLogs.FormatRow += delegate (object x, BrightIdeasSoftware.FormatRowEventArgs e)
            {
                LogInfo item = (LogInfo)e.Model;
                // Black is the default, so those rows keep the list's normal text colour, and only
                // other colours are applied.
                if (item.Color != Color.Black)
                {
                    e.Item.ForeColor = item.Color;
                }
            };
        }

        private void FrmScan_Shown(object sender, EventArgs e)
        {
        }

        private void FrmScan_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void FrmScan_Load(object sender, EventArgs e)
        {
        }
        private int MaxLogsCount { get; set; } = 1000;

        public void AddLog(string log)
        {
            AddLog(log, "", Color.Black);
        }
        public void AddLog(string log, Color color)
        {
            AddLog(log, "", color);
        }
        /// <summary>
        /// Runs on the UI thread through Invoke, so any thread can call it, and the catch discards
        /// every exception, including the one Invoke throws before the window has a handle.
        /// </summary>
        public void AddLog(string log, string tag, Color color)
        {
            try
            {
                Invoke(new Action(() => {
                    int count = LvLogs.GetItemCount();
                    // The oldest entry is the bottom row, so that is the one removed. With 1001
                    // rows the count exceeds 1000, one row is dropped, and the insert brings it
                    // back to 1001, so the log levels off at 1001 rows.
                    if (count > MaxLogsCount)
                    {
                        LvLogs.RemoveObject(LvLogs.GetModelObject(count - 1));
                    }

                    LvLogs.InsertObjects(0, new[] { new LogInfo { LogTime = DateTime.Now, LogText = log, LogTag = tag, Color = color } });
                    // The header of the time column shows the current row count, for example
                    // 时间(37).
                    OlvLogTime.Text = "时间(" + LvLogs.GetItemCount().ToString() + ")";
                }));
            }
            catch { }
        }

        private void ShowState(string state)
        {
            Invoke(new Action(() => {
                TsState.Text = "状态:" + state;
            }));
        }
        bool IsRunning = false;
        /// <summary>
        /// IsRunning is checked and set only on the UI thread, and the worker clears it when it
        /// finishes.
        /// </summary>
        private void BtnScan_Click(object sender, EventArgs e)
        {
            if (IsRunning)
            {
                //如果是正在运行,则强制关闭线程
                IsExit = true;
            }
            else
            {
                IsRunning = true;
                BtnScan.Text = "停止";
                LvCbResult.ClearObjects();
                LvLogs.ClearObjects();
                // The lists have just been cleared, so these labels show zero counts.
                TabLogs.Text = "日志(" + LvLogs.GetItemCount().ToString() + ")";
                TsState.Text = "状态:正在加载数据...";
                OlvGameName.Text = "游戏名[" + LvCbResult.GetItemCount().ToString() + "]";

                Thread th = new Thread(() => {
                    AddLog("开始扫描...");

                    // The flags are reset before the UI update, so the button works again as soon
                    // as the finishing block is queued.
                    IsExit = false;
                    IsRunning = false;
                    Invoke(new Action(() => {
                        string state = "扫描完毕,共发现" + LvCbResult.GetItemCount().ToString() + "个.";
                        OlvGameName.Text = "游戏名[" + LvCbResult.GetItemCount().ToString() + "]";
                        TsState.Text = "状态:" + state;
                        // This block already runs on the UI thread, where AddLog's own Invoke runs
                        // its delegate directly instead of deadlocking.
                        AddLog(state);
                        BtnScan.Text = "扫描";
                    }));
                });
                th.Start();
            }

        }

        private void 复制日志信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Returns when no row is selected, so the cast below never receives null.
            if (LvLogs.SelectedObject == null) return;
            LogInfo info = (LogInfo)LvLogs.SelectedObject;
            quadaDex.RyFiles.CopyToClip(info.LogText);
        }

        private void 导出日志ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is written to disk; the list view's own method puts its rows on the
            // clipboard.
            LvLogs.CopyObjectsToClipboard();
        }
        private bool IsExit = false;
    }
}
