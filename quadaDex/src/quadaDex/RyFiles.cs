/*
 * File and clipboard helpers that report failure through return values rather than exceptions,
 * plus expansion of path placeholders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace quadaDex
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public static class RyFiles
    {
        /// <summary>
        /// 把路径中的&lt;app&gt;、&lt;sys&gt;、&lt;sys_x86&gt;换成程序目录、系统目录和32位系统目录
        /// </summary>
        public static string GetRealPath(string path)
        {
            // The trailing separator is trimmed so that, with a base of "C:\App\", "<app>\data"
            // becomes "C:\App\data". A null path throws.
            return path.Replace("<app>", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'))
                .Replace("<sys_x86>", Environment.GetFolderPath(Environment.SpecialFolder.SystemX86))
                .Replace("<sys>", Environment.SystemDirectory);
        }
        /// <summary>
        /// 创建文件夹,成功或已存在返回true
        /// </summary>
        public static bool CreateDirectory(string path)
        {
            try
            {
                // An existing folder and missing parent folders both succeed; any exception, such
                // as an invalid path or denied access, gives false.
                Directory.CreateDirectory(path);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 运行文件或打开网址,成功返回1,失败返回-1
        /// </summary>
        public static int RunFile(string path, string arguments)
        {
            try
            {
                // Any exception from Process.Start, such as a missing file, becomes -1; success
                // does not wait for the process.
                Process.Start(path, arguments);
                return 1;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 复制文本到剪贴板,空文本时清空剪贴板
        /// </summary>
        public static void CopyToClip(string text)
        {
            // Clipboard calls need a single-threaded apartment thread, such as a Windows Forms UI
            // thread.
            if (string.IsNullOrEmpty(text)) { Clipboard.Clear(); }
            else { Clipboard.SetText(text); }
        }
    }
}
