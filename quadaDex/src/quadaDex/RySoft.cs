/*
 * Reads a file's version string and splits it into a major.minor number and a build number, which
 * CompareVer then orders.
 */
using System.Diagnostics;

namespace quadaDex
{
    /// <summary>
    /// 软件版本
    /// </summary>
    public static class RySoft
    {
        /// <summary>
        /// 获取文件版本号,如"14.29.30133.0",读取失败返回空
        /// </summary>
        public static string GetVersionStr(string path)
        {
            try
            {
                // FileVersion is null when the file has no version resource; that case and any
                // read error both give "".
                return FileVersionInfo.GetVersionInfo(path).FileVersion ?? "";
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 把"14.29.30133.0"拆成主版本14.29和修订号30133
        /// </summary>
        public static void GetVerByVerStr(string verStr, out double softVer, out double reVer)
        {
            // Trace: "14.29.30133.0" splits into four parts, giving softVer 14.29 and reVer 30133;
            // "7" gives 7 and 0; null gives 0 and 0.
            string[] items = (verStr ?? "").Split('.');
            softVer = (items.Length >= 2 ? items[0] + "." + items[1] : items[0]).ToDouble(0);
            reVer = items.Length >= 3 ? items[2].ToDouble(0) : 0;
        }
        /// <summary>
        /// 比较版本,第二个版本比第一个新返回1,相同返回0,旧返回-1
        /// </summary>
        public static int CompareVer(double softVer1, double reVer1, double softVer2, double reVer2)
        {
            // The first pair decides; the second is compared only when the first pair is equal,
            // e.g. (14.29, 30133) against (14.29, 30200) returns 1.
            if (softVer2 != softVer1) { return softVer2 > softVer1 ? 1 : -1; }
            if (reVer2 != reVer1) { return reVer2 > reVer1 ? 1 : -1; }
            return 0;
        }
    }
}
