/*
 * Ends a process by ID through the kernel32 OpenProcess, TerminateProcess and CloseHandle calls.
 * The int overload asks only for terminate access and returns the native result. It closes the
 * handle in finally, so the handle is released whether the call succeeds or throws.
 */
using System;
using System.Runtime.InteropServices;

namespace WinAPI
{
    /// <summary>
    /// kernel32的进程调用
    /// </summary>
    public class Kernel32
    {
        private const int PROCESS_TERMINATE = 0x0001;

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr OpenProcess(int dwDesiredAccess, bool bInheritHandle, int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int TerminateProcess(IntPtr hProcess, int uExitCode);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// 按进程ID结束进程,不等待结束,成功返回非0(一般为1),打不开进程时返回0
        /// </summary>
        public static int TerminateProcess(int pid, int exitCode)
        {
            IntPtr hProcess = OpenProcess(PROCESS_TERMINATE, false, pid);
            // A zero handle means OpenProcess failed; because SetLastError is true,
            // Marshal.GetLastWin32Error gives the reason.
            if (hProcess == IntPtr.Zero) return 0;
            try
            {
                return TerminateProcess(hProcess, exitCode);
            }
            finally
            {
                CloseHandle(hProcess);
            }
        }
    }
}
