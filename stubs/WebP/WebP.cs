// Stand-in for the WebP decoder wrapper that RyImage uses (outside code, not served as a package):
// only Decode, done by Debian's libwebp (package libwebp7) through P/Invoke.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace quadaDex
{
    /// <summary>
    /// Decodes WebP bytes into a 32-bit ARGB bitmap.
    /// </summary>
    public class WebP : IDisposable
    {
        [DllImport("libwebp.so.7")]
        static extern int WebPGetInfo(byte[] data, UIntPtr dataSize, out int width, out int height);

        [DllImport("libwebp.so.7")]
        static extern IntPtr WebPDecodeBGRAInto(byte[] data, UIntPtr dataSize, IntPtr output, UIntPtr outputSize, int outputStride);

        /// <summary>
        /// Throws when the bytes are not a WebP image libwebp can read.
        /// </summary>
        public Bitmap Decode(byte[] rawWebP)
        {
            int width, height;
            if (WebPGetInfo(rawWebP, (UIntPtr)rawWebP.Length, out width, out height) == 0)
                throw new FormatException("not a WebP image");
            var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            // Format32bppArgb lies in memory as B, G, R, A, the order libwebp writes for BGRA.
            var data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            try
            {
                if (WebPDecodeBGRAInto(rawWebP, (UIntPtr)rawWebP.Length, data.Scan0, (UIntPtr)(data.Stride * height), data.Stride) == IntPtr.Zero)
                {
                    bmp.UnlockBits(data);
                    data = null;
                    bmp.Dispose();
                    throw new FormatException("WebP decoding failed");
                }
            }
            finally
            {
                if (data != null) bmp.UnlockBits(data);
            }
            return bmp;
        }

        /// <summary>
        /// libwebp decodes straight into the bitmap, so no native memory is held between calls.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
