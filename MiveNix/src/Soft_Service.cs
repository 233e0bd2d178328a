/*
 * Static application-wide settings. Soft_Id and Soft_Pram form the auto-run entry that FrmSetting
 * reads and writes.
 */
using System.Windows.Forms;

namespace MiveNix
{
    public static class Soft_MemInfo
    {
        /// <summary>
        /// Mutable process-wide flag, true unless changed at runtime.
        /// </summary>
        public static bool IsCanCloseForm { get; set; } = true;
    }

    public static class Soft_ConstInfo
    {
        /// <summary>
        /// Constants are compiled into the code that uses them, so changing one means rebuilding
        /// that code.
        /// </summary>
        public const string Update_Url = "http://www.soft-vendor.example/update/ryWebMon4.xml";
        public const string Soft_Title = "示例管理系统";
        public const string Soft_Id = "Money_Op";
        public const string Soft_Pram = "q";
        public const string Soft_Url = "http://www.soft-vendor.example";
        public const string QQ_Qun = "100000000";
        public const string AboutText = @"#softname# #ver#";
        public const bool ShowTray = false;



        /// <summary>
        /// A static field and not const, so the path can be reassigned at runtime. FrmSetting
        /// appends \Setting.xml to it.
        /// </summary>
        public static string UserDataFolder = "<app>\\UserDb" ;
        public static string SysDataFolder = "<app>\\SysDb";
        public static bool DonateVisabled = true;
    }
}
