/*
 * Stores single values in named Windows shared-memory mappings so another process can read them by
 * name. A writer creates a mapping backed by the paging file at the requested size and copies the
 * value in with Marshal.StructureToPtr. It keeps both the mapping handle and the view pointer in a
 * static dictionary, because a named mapping lives only while some handle to it is open; the value
 * therefore stays readable until DelMemory releases those entries. Readers open the mapping by
 * name, copy the bytes out and close their own handles at once. A writer can also post a window
 * message to tell a named window that a value was written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace QuickMsg
{
    /// <summary>
    /// 用共享内存的方法(SharedMemory)保存/加载对应的变量值
    /// </summary>
    public class RyMemoryShare
    {
        /// <summary>
        /// Win32 error code checked after CreateFileMapping to tell an existing mapping from a
        /// newly created one.
        /// </summary>
        private const int ERROR_ALREADY_EXISTS = 183;
        private const int FILE_MAP_COPY = 1;
        private const int FILE_MAP_WRITE = 2;
        private const int FILE_MAP_READ = 4;
        private const int FILE_MAP_ALL_ACCESS = 6;
        private const int PAGE_READONLY = 2;
        private const int PAGE_READWRITE = 4;
        private const int PAGE_WRITECOPY = 8;
        private const int PAGE_EXECUTE = 16;
        private const int PAGE_EXECUTE_READ = 32;
        private const int PAGE_EXECUTE_READWRITE = 64;
        private const int SEC_COMMIT = 134217728;
        private const int SEC_IMAGE = 16777216;
        private const int SEC_NOCACHE = 268435456;
        private const int SEC_RESERVE = 67108864;
        /// <summary>
        /// Passed as the file handle so that CreateFileMapping backs the mapping with the system
        /// paging file rather than a disk file.
        /// </summary>
        private const int INVALID_HANDLE_VALUE = -1;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CreateFileMapping(int hFile, IntPtr lpAttributes, uint flProtect, uint dwMaxSizeHi, uint dwMaxSizeLow, string lpName);
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr OpenFileMapping(uint dwDesiredAccess, [MarshalAs(UnmanagedType.Bool)]
         bool bInheritHandle, string lpName);
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr MapViewOfFile(IntPtr hFileMapping, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap);
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool UnmapViewOfFile(IntPtr pvBaseAddress);
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);
        [DllImport("kernel32")]
        private static extern int GetLastError();
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="structSize">值大小</param>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">定义的文件名</param>
        /// <returns>0成功写入 -1参数无效 -2创建失败 -3已经存在 -4映射失败</returns>
        public static int WriteToMemory(uint structSize, object obj, string fileName)
        {
            // No notification is sent: the window name is null and the message is 0.
            return WriteToMemory(structSize, obj, fileName, null, 0);
        }
        /// <summary>
        /// Keys are the mapping name plus a suffix: "_1" holds the mapping handle and "_2" the
        /// mapped view address. Entries stored here keep the mapping alive, and DelMemory is the
        /// only place they are released. The field is static, so the entries are shared by every
        /// caller in the process.
        /// </summary>
        private static Dictionary<string, IntPtr> dict = new Dictionary<string, IntPtr>();

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int WriteToMemory(int obj, string fileName)
        {
            // Each typed overload reserves 1024 bytes, more than the value needs. The typed
            // readers map the same 1024 bytes, so their view matches the mapping.
            return WriteToMemory(1024, obj, fileName, null, 0);
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int WriteToMemory(long obj, string fileName)
        {
            return WriteToMemory(1024, obj, fileName, null, 0);
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int WriteToMemory(DateTime obj, string fileName)
        {
            return WriteToMemory(1024, obj, fileName, null, 0);
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int WriteToMemory(bool obj, string fileName)
        {
            return WriteToMemory(1024, obj, fileName, null, 0);
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int WriteToMemory(decimal obj, string fileName)
        {
            return WriteToMemory(1024, obj, fileName, null, 0);
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int WriteToMemory(double obj, string fileName)
        {
            return WriteToMemory(1024, obj, fileName, null, 0);
        }


        /// <summary>
        /// 删除指定的内存数据
        /// </summary>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static int DelMemory(string fileName)
        {
            // The view is unmapped before the handle is closed, the reverse of the order in which
            // they were created. Once both are gone and no other process holds a handle, the named
            // mapping and its value disappear. Unknown names are ignored, and the result is 1 in
            // every case.
            if (dict.ContainsKey(fileName + "_2"))
            {
                UnmapViewOfFile(dict[fileName + "_2"]);
                dict.Remove(fileName + "_2");
            }
            if (dict.ContainsKey(fileName + "_1"))
            {
                CloseHandle(dict[fileName + "_1"]);
                dict.Remove(fileName + "_1");
            }
            return 1;
        }
        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="structSize">值大小</param>
        /// <param name="obj">写入的数据值</param>
        /// <param name="fileName">定义的文件名</param>
        /// <param name="windowName">回发窗口标题，为空时表示不回发</param>
        /// <param name="Msg">回发消息类型</param>
        /// <returns>0成功写入 -1参数无效 -2创建失败 -3已经存在 -4映射失败 -5没有找到回发窗口</returns>
        public static int WriteToMemory(uint structSize, object obj, string fileName, string windowName, uint Msg)
        {
            // Validation happens before any system call: a zero size or an empty name gives -1.
            // fileName must not be null, because its Length is read here.
            if (structSize > 0 && fileName.Length > 0)
            {
                // The size is passed only in the low 32 bits, so the mapping holds exactly
                // structSize bytes, for example 1024 for the typed overloads.
                IntPtr ptr = CreateFileMapping(INVALID_HANDLE_VALUE, IntPtr.Zero, PAGE_READWRITE, 0, structSize, fileName);
                if (ptr == IntPtr.Zero)
                {
                    return -2;
                }
                else
                {
                    // When the name is already taken, CreateFileMapping still returns a handle, to
                    // the existing object, and sets the last error to ERROR_ALREADY_EXISTS.
                    // Marshal.GetLastWin32Error can read that code because the import sets
                    // SetLastError = true. Closing the handle and returning -3 means a name can be
                    // written only once until it is deleted.
                    if (ERROR_ALREADY_EXISTS == Marshal.GetLastWin32Error())
                    {
                        CloseHandle(ptr);
                        return -3;
                    }
                    // The view covers the whole mapping from offset zero. On failure the newly
                    // created handle is closed, so nothing is left behind and nothing enters the
                    // dictionary.
                    IntPtr lpBase = MapViewOfFile(ptr, FILE_MAP_WRITE, 0, 0, structSize);
                    if (lpBase == IntPtr.Zero)
                    {
                        CloseHandle(ptr);
                        return -4;
                    }
                    // Handles are recorded before the copy, so DelMemory can release them even
                    // when a later step returns early, as in the -5 case below.
                    dict[fileName + "_1"] = ptr;
                    dict[fileName + "_2"] = lpBase;
                    // Copies the boxed value's bytes into the view; fDeleteOld is false because
                    // the memory is fresh. The reader must pass the same type to PtrToStructure,
                    // for example a long written here is read back with the long overload.
                    System.Runtime.InteropServices.Marshal.StructureToPtr(obj, lpBase, false);
                    // The value is already stored before the window is looked up, so a -5 result
                    // still leaves the data in shared memory. PostMessage queues the message
                    // without waiting and sends both parameters as zero, so the receiver must read
                    // the value itself by name.
                    if (windowName != null)
                    {
                        IntPtr myPtr = FindWindow(null, windowName.Trim());
                        if (myPtr == IntPtr.Zero)
                        {
                            return -5;
                        }
                        else
                        {
                            PostMessage(myPtr, Msg, 0, 0);
                        }
                    }
                }
            }
            else
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="fileName">保存数据的名字</param>
        /// <param name="defValue">读取失败时返回的默认值</param>
        /// <returns></returns>
        public static long ReadFromMemory(string fileName, long defValue)
        {
            // Maps a 1024-byte view and reads it as a long. A missing mapping or a failed view
            // yields null, so the default is returned.
            object obj = ReadFromMemory(1024, typeof(long), fileName);
            if (obj == null) return defValue;
            return (long)obj;
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="fileName">保存数据的名字</param>
        /// <param name="defValue">读取失败时返回的默认值</param>
        /// <returns></returns>
        public static int ReadFromMemory(string fileName, int defValue)
        {
            object obj = ReadFromMemory(1024, typeof(int), fileName);
            if (obj == null) return defValue;
            return (int)obj;
        }
        /// <summary>
        /// 读取数据(字符串类型)
        /// </summary>
        /// <param name="structSize">数据内存空间大小</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static string ReadFromMemory(string fileName, uint structSize, string defValue)
        {
            // The caller supplies the view size here because a string's length is not fixed. A
            // view larger than the writer's mapping fails, and the default is returned.
            object obj = ReadFromMemory(structSize, typeof(string), fileName);
            if (obj == null) return defValue;
            return (string)obj;
        }
        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="structSize">数据内存空间大小</param>
        /// <param name="type">读取的类型</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static object ReadFromMemory(uint structSize, Type type, string fileName)
        {
            // Opens the mapping read-only by name. The result is null when no process holds the
            // mapping open, for example after the writer has called DelMemory.
            IntPtr ptr = OpenFileMapping(FILE_MAP_READ, false, fileName);
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            else
            {
                IntPtr lpBase = MapViewOfFile(ptr, FILE_MAP_READ, 0, 0, structSize);
                if (lpBase == IntPtr.Zero)
                {
                    CloseHandle(ptr);
                    return null;
                }
                // The value is copied into a managed object before the view is unmapped, so the
                // returned object no longer depends on the shared memory.
                object obj = System.Runtime.InteropServices.Marshal.PtrToStructure(lpBase, type);
                if (lpBase != IntPtr.Zero)
                {
                    UnmapViewOfFile(lpBase);
                    lpBase = IntPtr.Zero;
                }
                // Only this reader's own handle is closed. The writer's handle in the dictionary
                // keeps the mapping alive for later reads.
                if (ptr != IntPtr.Zero)
                {
                    CloseHandle(ptr);
                    ptr = IntPtr.Zero;
                }
                return obj;
            }
        }


        /// <summary>
        /// 读取数据
        /// </summary>
        /// <param name="structSize">数据内存空间大小</param>
        /// <param name="type">读取的类型</param>
        /// <param name="fileName">保存数据的名字</param>
        /// <returns></returns>
        public static byte[] ReadFromMemory2(uint structSize, Type type, string fileName)
        {
            IntPtr ptr = IntPtr.Zero;
            IntPtr lpBase = IntPtr.Zero;
            ptr = OpenFileMapping(FILE_MAP_READ, false, fileName);
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            else
            {
                lpBase = MapViewOfFile(ptr, FILE_MAP_READ, 0, 0, structSize);
                if (lpBase == IntPtr.Zero)
                {
                    CloseHandle(ptr);
                    return null;
                }
                // Copies the whole view, structSize bytes long, as raw bytes without interpreting
                // them.
                byte[] obj = new byte[structSize];
                System.Runtime.InteropServices.Marshal.Copy(lpBase, obj, 0, obj.Length);
                if (lpBase != IntPtr.Zero)
                {
                    UnmapViewOfFile(lpBase);
                    lpBase = IntPtr.Zero;
                }
                if (ptr != IntPtr.Zero)
                {
                    CloseHandle(ptr);
                    ptr = IntPtr.Zero;
                }
                return obj;
            }
        }
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, String lpWindowName);


        [DllImport("User32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint uMsg, int wParam, int lParam);
    }
}
