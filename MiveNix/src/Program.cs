/*
 * The entry point hooks assembly resolution and both unhandled-exception events, then passes the
 * command-line arguments on to Config.Init.Show. Each crash handler shows a message box and also
 * writes a text report into the startup folder.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;


namespace MiveNix
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Registered first, so that libraries loaded later by Main can already be found in the
            // extra folders.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (quadaDex.RedistCheck.IsInstall_VC2019())
            {

            }

            Config.Init.Show(args);
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            MessageBox.Show(string.Format("捕获到未处理异常：{0}\r\n异常信息：{1}\r\n异常堆栈：{2}\r\nCLR即将退出：{3}",
                ex.GetType(), ex.Message, ex.StackTrace, e.IsTerminating));

            // WriteAllText replaces the file, so only the most recent crash is kept. The report
            // holds a timestamp, the message, the stack trace and the failing method.
            System.IO.File.WriteAllText(Application.StartupPath + "\\" + "错误.txt", DateTime.Now.ToString() + "\r\n\r\n" +
        $"错误描述:{ex.Message}\r\n\r\n异常堆栈：{ex.StackTrace}\r\n\r\n异常方法：{ex.TargetSite}", Encoding.UTF8);
        }

        /// <summary>
        /// Receives exceptions thrown on the UI thread. The report goes to a separate file from the
        /// one used by the AppDomain handler.
        /// </summary>
        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            var ex = e.Exception;
            MessageBox.Show(String.Format("捕获到未处理异常：{0}\r\n异常信息：{1}\r\n异常堆栈：{2}",
                                     ex.GetType(), ex.Message, ex.StackTrace));

            System.IO.File.WriteAllText(Application.StartupPath + "\\" + "线程错误.txt", DateTime.Now.ToString() + "\r\n\r\n" + $"错误描述:{ex.Message}\r\n\r\n异常堆栈：{ex.StackTrace}\r\n\r\n异常方法：{ex.TargetSite}", Encoding.UTF8);
        }

        /// <summary>
        /// Looks for the requested assembly by simple name only, ignoring version and culture. The
        /// startup folder is searched before Bin\dlls, so a copy there takes precedence.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AssemblyName myAssemblyName = new AssemblyName(args.Name);
            if (System.IO.File.Exists(Application.StartupPath + "\\" + myAssemblyName.Name + ".dll"))
            {
                return Assembly.LoadFrom(Application.StartupPath + "\\" + myAssemblyName.Name + ".dll");
            }
            else if (System.IO.File.Exists(Application.StartupPath + "\\Bin\\dlls\\" + myAssemblyName.Name + ".dll"))
            {
                return Assembly.LoadFrom(Application.StartupPath + "\\Bin\\dlls\\" + myAssemblyName.Name + ".dll");
            }
            else
            {
                // Not found in either folder: the runtime goes on with its own search.
                return null;
            }
        }
    }
}
