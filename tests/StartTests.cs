/*
 * Opens the main window, sends a request through a proxy with QuickWeb to a local HttpListener,
 * reads the lunar text in ChinaCalendar cells by reflection, and calls Program's unhandled-error
 * handlers directly. The proxy test needs a proxy at Ui.Proxy that accepts the user name and
 * password set here and refuses others. Ui holds the helpers these tests share.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using galreNo;
using MiveNix;
using RyWeb;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start, the main window's web request, the calendar tab.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithTwoCalendarTabs()
        {
            Public_Config.ProxyIp = Ui.Proxy;
            using (FrmMdiMain frm = new FrmMdiMain())
            {
                frm.Show();
                Application.DoEvents();
                // The main window opens two Form1 calendar tabs, and a Form1 is the active child.
                Assert.Equal(2, frm.MdiChildren.Count(f => f is Form1));
                Assert.IsType<Form1>(frm.ActiveMdiChild);
            }
        }

        [Fact]
        public void QuickWebGetsThroughProxyAndReportsWrongPassword()
        {
            using (HttpListener server = Ui.StartServer("你好 from the test server", out string url))
            {
                QuickWeb qw = new QuickWeb { ProxyIp = Ui.Proxy, ProxyUserName = "proxyuser", ProxyPassWord = "<proxy-password>" };
                var result = qw.Get(url);
                Assert.Equal(HttpStatusCode.OK, result.StatusCode);
                // the reply names no charset: the page is read as UTF-8
                Assert.Equal("你好 from the test server", result.Html);

                qw.ProxyPassWord = "wrong";
                // The same request with the wrong password gets status 407 from the proxy.
                Assert.Equal(HttpStatusCode.ProxyAuthenticationRequired, qw.Get(url).StatusCode);
            }
        }

        [Fact]
        public void CalendarShowsLunarDayAndFestival()
        {
            ChinaCalendar cal = new ChinaCalendar();
            // Setting DateTime fills the calendar cells for January 2023, which contain both dates
            // below.
            cal.DateTime = new DateTime(2023, 1, 22);
            // On New Year's day the festival name takes the place of the lunar day; on other days
            // the text from ChinaDate.GetDay is shown, 初三 for 24 January.
            Assert.Equal("春节", Ui.LunarText(cal, new DateTime(2023, 1, 22)));
            Assert.Equal(ChinaDate.GetDay(new DateTime(2023, 1, 24)), Ui.LunarText(cal, new DateTime(2023, 1, 24)));
            Assert.Equal("初三", Ui.LunarText(cal, new DateTime(2023, 1, 24)));
        }
    }

    /// <summary>
    /// Unhandled errors show a message box and leave the error file beside the program.
    /// </summary>
    public class ErrorTests
    {
        [Fact]
        public void UnhandledErrorsShowMessageAndWriteErrorFile()
        {
            Type program = typeof(FrmMdiMain).Assembly.GetType("MiveNix.Program");
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            // Each case names a handler, its event arguments and the file it is expected to write.
            var cases = new (string method, object args, string file)[]
            {
                ("Application_ThreadException", new ThreadExceptionEventArgs(new Exception("ui boom")), "线程错误.txt"),
                ("CurrentDomain_UnhandledException", new UnhandledExceptionEventArgs(new Exception("worker boom"), false), "错误.txt"),
            };
            foreach (var c in cases)
            {
                string file = Path.Combine(Application.StartupPath, c.file);
                // Deleted first, so a file left by an earlier run cannot make the test pass.
                File.Delete(file);
                int boxes = 0;
                // The message box is modal: a timer inside its loop closes it.
                using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // Each tick counts and closes every form in Application.OpenForms.
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { boxes++; f.Close(); }
                    };
                    timer.Start();
                    // The handlers are private and static; they are called with a null sender.
                    program.GetMethod(c.method, flags).Invoke(null, new object[] { null, c.args });
                }
                Assert.True(boxes > 0);
                string text = File.ReadAllText(file);
                File.Delete(file);
                // The file holds 错误描述: followed by the message of the exception that was passed
                // in.
                Assert.Contains("错误描述:" + (c.file == "错误.txt" ? "worker boom" : "ui boom"), text);
            }
        }
    }

    /// <summary>
    /// Shared test helpers.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Taken from the TEST_PROXY environment variable, or a local default when it is not set.
        /// </summary>
        public static string Proxy => Environment.GetEnvironmentVariable("TEST_PROXY") ?? "127.0.0.1:18888";

        /// <summary>
        /// The text under the day number of the calendar cell showing date.
        /// </summary>
        public static string LunarText(ChinaCalendar cal, DateTime date)
        {
            // Reads the private list_lunar field as a list of cells with Date and Lunar_Day
            // properties; returns null when no cell has the date.
            var cells = (IList)typeof(ChinaCalendar).GetField("list_lunar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cal);
            foreach (object cell in cells)
            {
                if ((DateTime)cell.GetType().GetProperty("Date").GetValue(cell) == date)
                {
                    return (string)cell.GetType().GetProperty("Lunar_Day").GetValue(cell);
                }
            }
            return null;
        }

        /// <summary>
        /// A one-page HTTP server on a free local port.
        /// </summary>
        public static HttpListener StartServer(string body, out string url)
        {
            // Port 0 lets the system choose a free port, and the probe is stopped so that the
            // listener can bind to it.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Mono sends requests for loopback addresses past the proxy, so the page is asked for
            // by this machine's name.
            url = "http://" + Dns.GetHostName() + ":" + port + "/";
            HttpListener server = new HttpListener();
            // The wildcard host matches requests that name this machine as well as any other host
            // name.
            server.Prefixes.Add("http://*:" + port + "/");
            server.Start();
            new Thread(() =>
            {
                while (server.IsListening)
                {
                    try
                    {
                        // GetContext blocks until a request comes in. The empty catch keeps the
                        // loop going, and once the listener is stopped IsListening is false and
                        // the thread ends.
                        var ctx = server.GetContext();
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        ctx.Response.ContentType = "text/plain";
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                    catch { }
                }
            }) { IsBackground = true }.Start();
            // The caller owns the listener; disposing of it stops it and ends the serving thread.
            return server;
        }
    }
}
