/*
 * Interop layouts for P/Invoke: the WM_COPYDATA payload, RECT, the BLENDFUNCTION used with layered
 * windows, and the SetWindowPos flags. Sequential layout keeps the fields in their declared order,
 * so native code reads them at the offsets it expects.
 */
using System;
using System.Runtime.InteropServices;

namespace WinAPI
{
    /// <summary>
    /// Windows API结构
    /// </summary>
    public class Struct
    {
        /// <summary>
        /// WM_COPYDATA消息的数据
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            /// <summary>
            /// lpData is marshalled as a null-terminated ANSI string, so its byte length can differ
            /// from the managed string's Length when the text is not ASCII.
            /// </summary>
            public int cData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// Windows的RECT:左上角和右下角的坐标,宽为Right - Left,高为Bottom - Top
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// UpdateLayeredWindow的混合方式
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            /// <summary>
            /// Pack = 1 keeps the four bytes contiguous, so the struct is exactly 4 bytes, as the
            /// native BLENDFUNCTION is.
            /// </summary>
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        /// <summary>
        /// SetWindowPos的标志
        /// </summary>
        [Flags]
        public enum FlagsSetWindowPos : uint
        {
            SWP_NOSIZE = 0x0001,
            SWP_NOMOVE = 0x0002,
            SWP_NOZORDER = 0x0004,
            SWP_NOREDRAW = 0x0008,
            SWP_NOACTIVATE = 0x0010,
            SWP_FRAMECHANGED = 0x0020,
            SWP_SHOWWINDOW = 0x0040,
            SWP_HIDEWINDOW = 0x0080,
            SWP_NOCOPYBITS = 0x0100,
            SWP_NOOWNERZORDER = 0x0200,
            SWP_NOSENDCHANGING = 0x0400,
            /// <summary>
            /// The values skip 0x0800 and 0x1000, and the members combine with |. For example,
            /// SWP_NOSIZE | SWP_NOMOVE is 0x0003 and keeps both the size and the position.
            /// </summary>
            SWP_DEFERERASE = 0x2000,
            SWP_ASYNCWINDOWPOS = 0x4000
        }
    }
}
