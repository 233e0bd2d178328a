/*
 * Sets screen gamma and brightness through the GDI gamma ramp, and also reports idle time since
 * the last user input and a readable Windows version name. SetGamma and SetBrightness each store
 * their part in shared static state (_gammas and _brightness) and then rebuild the full 256-entry
 * ramp from both. So a call to one keeps the last value set by the other. The ramp is written to
 * the screen device context, which Graphics.FromHwnd gives for a zero handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

using System.Net.NetworkInformation;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;

namespace quadaDex
{
    public class RySystem
    {
        /// <summary>
        /// Red, green and blue exponents, in that order; 1.0 leaves a channel's curve linear.
        /// </summary>
        private static readonly double[] _gammas = new double[] { 1.0, 1.0, 1.0 };
        /// <summary>
        /// Percentage that scales every ramp entry; SetBrightness keeps it between 0 and 100.
        /// </summary>
        private static short _brightness = 100;

        /// <summary>
        ///  获取设备伽玛斜率
        /// </summary>
        /// <param name="hDC"></param>
        /// <param name="lpRamp"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool GetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);
        /// <summary>
        /// 设置设备伽玛斜率
        /// </summary>
        /// <param name="hDC"></param>
        /// <param name="lpRamp"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool SetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);

        /// <summary>
        /// Each channel is marshalled inline as a fixed block of 256 16-bit entries, so every array
        /// must be allocated with 256 elements before the call, as UpdateRamps does.
        /// </summary>
        public struct RAMP
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Red;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Green;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public UInt16[] Blue;
        }
        /// <summary>
        /// 获取最后一次输入后的系统时间
        /// </summary>
        /// <param name="plii"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
        /// <summary>
        /// 最后一次输入信息结构
        /// </summary>
        private struct LASTINPUTINFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public Int32 cbSize;
            [MarshalAs(UnmanagedType.U4)]
            public uint dwTime;
        }

        /// <summary>
        /// 获取最后一次输入时间
        /// </summary>
        /// <returns></returns>
        public static long GetLastInputTime()
        {
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();
            // cbSize must hold the struct size before the call. dwTime comes back as a tick count
            // in milliseconds.
            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);
            // The result is milliseconds since the last input. A failed call returns 0, which
            // looks the same as input happening just now.
            if (!GetLastInputInfo(ref vLastInputInfo)) return 0;
            // Both counts wrap after about 49.7 days; taken as unsigned, their difference stays right.
            else return unchecked((uint)Environment.TickCount - vLastInputInfo.dwTime);
        }


        public static bool SetGamma(double gammaRed, double gammaGreen, double gammaBlue)
        {
            _gammas[0] = gammaRed;
            _gammas[1] = gammaGreen;
            _gammas[2] = gammaBlue;

            return UpdateRamps();
        }

        public static bool SetBrightness(short brightness)
        {
            if (brightness > 100) brightness = 100;
            if (brightness < 0) brightness = 0;
            _brightness = brightness;

            return UpdateRamps();
        }

        private static bool UpdateRamps()
        {
            var bright = _brightness / 100.0;
            RAMP ramp = new RAMP();
            ramp.Red = new ushort[256];
            ramp.Green = new ushort[256];
            ramp.Blue = new ushort[256];
            bool result;
            // Trace with gamma 1.0 and brightness 100: i = 128 gives 0.5 × 65535 + 0.5 = 32768. i
            // = 255 gives 65279.5, which the cast truncates to 65279, so the top entry stays just
            // below 65535. At brightness 50, entry 128 becomes 16384.
            for (int i = 0; i < 256; ++i)
            {
                ramp.Red[i] = (ushort)GetValue(_gammas[0], bright, i);
                ramp.Green[i] = (ushort)GetValue(_gammas[1], bright, i);
                ramp.Blue[i] = (ushort)GetValue(_gammas[2], bright, i);
            }
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // GetHdc locks the Graphics, so ReleaseHdc must come before the using block
                // disposes it. The returned value is whatever SetDeviceGammaRamp reported.
                IntPtr hdc = g.GetHdc();
                result = SetDeviceGammaRamp(hdc, ref ramp);
                g.ReleaseHdc(hdc);
            }

            return result;
        }

        private static double GetValue(double gamma, double bright, int i)
        {
            // A gamma above 1 raises the midtones. With gamma 2.0, i = 64 gives sqrt(0.25) = 0.5,
            // which becomes 32768 before brightness is applied.
            double val = (Math.Pow(i / 256.0, 1.0 / gamma)) * 65535.0 + 0.5;
            //combined.  Values are limited to a range of 0 – 65535
            val *= bright;
            if (val > 65535) val = 65535.0;
            if (val < 0) val = 0;
            return val;
        }

        /// <summary>
        /// 获取OS具体版本
        /// </summary>
        /// <returns></returns>
        public static string GetOSystemVer()
        {
            // Switches on the "major.minor" text. "10.0" covers both Windows 10 and 11, split at
            // build 22000, and any pair not listed returns 未知.
            switch (Environment.OSVersion.Version.Major.ToString() + "." + Environment.OSVersion.Version.Minor.ToString())
            {
                case "5.0":
                    return "Windows2000";
                case "5.1":
                    return "WindowsXP";
                case "5.2":
                    return "Windows2003";
                case "6.0":
                    return "Windows2008";
                case "6.1":
                    return "Windows7";
                case "6.2":
                    return "Windows8 Or Windows8.1";
                case "6.3":
                    return "Windows8.1";
                case "10.0":
                    if (Environment.OSVersion.Version.Build < 22000)
                    {
                        return "Windows10";
                    }
                    else
                    {
                        return "Windows11";
                    }
                default:
                    return "未知";
            }

        }
    }
}
