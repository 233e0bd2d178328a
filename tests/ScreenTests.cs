/*
 * Drives the scan screen and the settings dialog through their controls on the test thread.
 * Private controls are read by reflection through F, clicks are simulated with PerformClick, and
 * WaitFor pumps the message loop so that work done by the form or by other threads is finished
 * before any assert. ShownScan feeds log lines to a shown FrmScan from a second thread, so AddLog
 * is tested off the UI thread. InDialog starts a WinForms timer before a modal ShowDialog; the
 * timer ticks inside the dialog's own loop, so the test acts while ShowDialog is still blocking.
 * Settings tests point Soft_ConstInfo.UserDataFolder at a fresh temp folder and read the Run key
 * to check autorun.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using galreNo;
using Microsoft.Win32;
using MiveNix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The scan screen and the settings dialog, both opened from the main window.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// The per-user Run key under HKCU, where the autorun value "Money_Op" is written and
        /// removed.
        /// </summary>
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Reads a private instance field by name: a misspelt name gives a null FieldInfo and a
        /// NullReferenceException, and a wrong T gives an InvalidCastException.
        /// </summary>
        private static T F<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Pumps the message loop until cond holds (at most ten seconds).
        /// </summary>
        private static void WaitFor(Func<bool> cond)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!cond() && DateTime.Now < end)
            {
                // DoEvents runs queued messages, such as timer ticks or calls posted from other
                // threads; the short sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checked again after the deadline, so a condition that never comes true fails the
            // test instead of passing silently.
            Assert.True(cond());
        }

        private static FrmScan ShownScan(params string[] logs)
        {
            FrmScan frm = new FrmScan();
            // Shown before the thread starts, so the form has its window handle when AddLog is
            // called from the other thread.
            frm.Show();
            // Only the text "red" is logged in Color.Red and every other line in Black, so
            // ("plain", "red") gives a black row, then a red one.
            Thread th = new Thread(() => { foreach (string log in logs) { frm.AddLog(log, log == "red" ? Color.Red : Color.Black); } });
            th.Start();
            // Pumping here instead of calling Join lets any work the thread posts to the UI thread
            // run before the thread ends.
            WaitFor(() => !th.IsAlive);
            return frm;
        }

        private static string LogText(FastObjectListView lv, int row)
        {
            // Sub-item 1 holds the log text; row 0 is the newest line.
            return lv.Items[row].SubItems[1].Text;
        }

        /// <summary>
        /// Runs open, which shows the settings dialog modally, and act on the dialog once it is up.
        /// </summary>
        private static void InDialog(Action open, Action<FrmSetting> act)
        {
            Exception error = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Ticks that come before the dialog is visible return and try again 50 ms later.
                FrmSetting dlg = Application.OpenForms.OfType<FrmSetting>().FirstOrDefault(f => f.Visible);
                if (dlg == null) { return; }
                // Stopped before act runs, so act runs only once even if it pumps messages itself.
                timer.Stop();
                try { act(dlg); }
                catch (Exception ex) { error = ex; dlg.Close(); }
            };
            timer.Start();
            open();
            timer.Dispose();
            if (error != null) { throw error; }
        }

        private static string UseTempUserFolder()
        {
            // A new folder for each call, so a Setting.xml left by an earlier test can never be
            // found.
            Soft_ConstInfo.UserDataFolder = Path.Combine(Path.GetTempPath(), "ScreenTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Soft_ConstInfo.UserDataFolder);
            // Windows always has the Run key; Mono's registry starts empty.
            Registry.CurrentUser.CreateSubKey(RunKey).Close();
            return Soft_ConstInfo.UserDataFolder;
        }

        private static object AutoRunValue()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                // GetValue returns null when the value is missing, which the tests expect after
                // autorun is unticked or cancelled.
                return key.GetValue("Money_Op");
            }
        }

        [Fact]
        public void ScanClickClearsListsRunsWorkerLogsAndReportsDone()
        {
            using (FrmScan frm = ShownScan("old"))
            {
                ButtonEx btn = F<ButtonEx>(frm, "BtnScan");
                // The click clears both lists and changes the button to 停止 right away; the button
                // shows 扫描 again once the scan is done.
                btn.PerformClick();
                Assert.Equal("停止", btn.Text);
                Assert.Equal(0, F<FastObjectListView>(frm, "LvLogs").GetItemCount());
                Assert.Equal(0, F<FastObjectListView>(frm, "LvCbResult").GetItemCount());
                WaitFor(() => btn.Text == "扫描");
                Assert.Equal("状态:扫描完毕,共发现0个.", F<ToolStripStatusLabel>(frm, "TsState").Text);
                // The column header carries the number of items found, here [0].
                Assert.Equal("游戏名[0]", F<OLVColumn>(frm, "OlvGameName").Text);

                FastObjectListView lv = F<FastObjectListView>(frm, "LvLogs");
                // The line "old" was cleared by the click, and the finish message sits above the
                // start message because the newest line comes first.
                Assert.Equal(new[] { "扫描完毕,共发现0个.", "开始扫描..." }, new[] { LogText(lv, 0), LogText(lv, 1) });
                F<ToolStripMenuItem>(frm, "导出日志ToolStripMenuItem").PerformClick();
                Assert.Contains("扫描完毕,共发现0个.", Clipboard.GetText());
            }
        }

        [Fact]
        public void AddLogFromWorkerPutsNewestFirstInItsColour()
        {
            using (FrmScan frm = ShownScan("plain", "red"))
            {
                FastObjectListView lv = F<FastObjectListView>(frm, "LvLogs");
                Assert.Equal(2, lv.GetItemCount());
                Assert.Equal("red", LogText(lv, 0));
                Assert.Equal(Color.Red, lv.Items[0].ForeColor);
                Assert.Equal(lv.ForeColor, lv.Items[1].ForeColor);
                // The time column header shows the number of log rows.
                Assert.Equal("时间(2)", F<OLVColumn>(frm, "OlvLogTime").Text);
            }
        }

        [Fact]
        public void LogsPastTheCapDropTheOldest()
        {
            using (FrmScan frm = ShownScan())
            {
                typeof(FrmScan).GetProperty("MaxLogsCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(frm, 3);
                foreach (string log in new[] { "1", "2", "3", "4", "5", "6" }) { frm.AddLog(log); }
                FastObjectListView lv = F<FastObjectListView>(frm, "LvLogs");
                // One row is dropped each time the count is past the cap before an insert.
                Assert.Equal(4, lv.GetItemCount());
                Assert.Equal("6", LogText(lv, 0));
                Assert.Equal("3", LogText(lv, 3));
                Assert.Equal("时间(4)", F<OLVColumn>(frm, "OlvLogTime").Text);
            }
        }

        [Fact]
        public void CopyLogLineAndExportAllToClipboard()
        {
            using (FrmScan frm = ShownScan("first", "second"))
            {
                FastObjectListView lv = F<FastObjectListView>(frm, "LvLogs");
                // the log list is on the second page; its rows can be selected once it is shown
                F<ChromeTabControl>(frm, "chromeTabControl1").SelectedIndex = 1;
                Application.DoEvents();
                // Row 1 is "first", since the newest line, "second", is row 0.
                lv.Items[1].Selected = true;
                F<ToolStripMenuItem>(frm, "复制日志信息ToolStripMenuItem").PerformClick();
                Assert.Equal("first", Clipboard.GetText());

                F<ToolStripMenuItem>(frm, "导出日志ToolStripMenuItem").PerformClick();
                string[] lines = Clipboard.GetText().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // The log column is shown first (DisplayIndex 0), then its time.
                Assert.Equal(new[] { "second", "first" }, lines.Select(l => l.Split('\t')[0]));
                // Each line's second field is the time, which starts with today's date as
                // yyyy-MM-dd.
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), lines[0].Split('\t')[1].Substring(0, 10));
            }
        }

        [Fact]
        public void SettingsFromMainWindowSaveAndReopenTicked()
        {
            string folder = UseTempUserFolder();
            // The expected Run value is the program path in quotes, with the argument q after it;
            // the Replace turns Mono's forward slashes into backslashes.
            string command = "\"" + Application.ExecutablePath.Replace("/", "\\") + "\" q";
            Public_Config.ProxyIp = Ui.Proxy;
            using (FrmMdiMain main = new FrmMdiMain())
            {
                main.Show();
                Application.DoEvents();
                // The main window opens the scan screen as an MDI child.
                Assert.Contains(main.MdiChildren, f => f is FrmScan);
                // Single throws unless exactly one button on panel1 reads 设置.
                Button btnSetting = F<Panel>(main, "panel1").Controls.OfType<ButtonEx>().Single(b => b.Text == "设置");

                InDialog(btnSetting.PerformClick, dlg =>
                {
                    F<CheckBox>(dlg, "chkAutoLogin").Checked = true;
                    F<CheckBox>(dlg, "ChkAutoRun").Checked = true;
                    F<ButtonEx>(dlg, "btnOK").PerformClick();
                });
                // OK writes the settings to Setting.xml in the user data folder and sets the Run
                // value.
                Assert.Contains("AutoLogin=\"1\"", File.ReadAllText(Path.Combine(folder, "Setting.xml")));
                Assert.Equal(command, AutoRunValue());

                bool login = false, autoRun = false;
                // Opening the dialog again shows the saved ticks; unticking autorun and pressing
                // OK removes the Run value.
                InDialog(btnSetting.PerformClick, dlg =>
                {
                    login = F<CheckBox>(dlg, "chkAutoLogin").Checked;
                    autoRun = F<CheckBox>(dlg, "ChkAutoRun").Checked;
                    F<CheckBox>(dlg, "ChkAutoRun").Checked = false;
                    F<ButtonEx>(dlg, "btnOK").PerformClick();
                });
                Assert.True(login);
                Assert.True(autoRun);
                Assert.Null(AutoRunValue());
            }
        }

        [Fact]
        public void SettingsCancelKeepsNothing()
        {
            string folder = UseTempUserFolder();
            DialogResult result = DialogResult.None;
            // ShowDialog returns after the Cancel click, and the lambda keeps its result for the
            // assert.
            InDialog(() => result = new FrmSetting().ShowDialog(), dlg =>
            {
                F<CheckBox>(dlg, "chkAutoLogin").Checked = true;
                F<CheckBox>(dlg, "ChkAutoRun").Checked = true;
                F<ButtonEx>(dlg, "btnCancel").PerformClick();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(File.Exists(Path.Combine(folder, "Setting.xml")));
            Assert.Null(AutoRunValue());
        }
    }
}
