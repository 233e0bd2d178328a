/*
 * Checks whether Visual C++ runtimes, WebView2 and .NET Framework 4.8 are present on Windows. The
 * 2005 to 2010 SP1 runtimes are found by asking Windows Installer, through MsiQueryProductState,
 * for the state of fixed product codes. The 2012 and later runtimes are found by a runtime DLL in
 * the system folders, with the 2017, 2019 and 2022 checks also requiring a minimum version read
 * from that file. InstallBit chooses which architecture must be present, and on a 32-bit OS both
 * strategies narrow to x86 or to the single system folder. WebView2 and .NET 4.8 are detected only
 * by registry keys existing.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;

namespace quadaDex
{
    /// <summary>
    /// 该类主要是检测用户的电脑是否安装了DX和VC运行库
    /// </summary>
    public static class RedistCheck
    {
        /// <summary>
        /// This selects which architecture a check must find; on a 64-bit OS, All requires both.
        /// </summary>
        public enum InstallBit
        {
            All,
            X86,
            X64
        }

        /// <summary>
        /// The values mirror the return codes of MsiQueryProductState, and the int base lets the
        /// P/Invoke result map straight onto them. ADVERTISED and REMOVED share 1, so they cannot
        /// be told apart.
        /// </summary>
        private enum INSTALLSTATE : int
        {
            INSTALLSTATE_NOTUSED = -7,  // component disabled
            INSTALLSTATE_BADCONFIG = -6,  // configuration data corrupt
            INSTALLSTATE_INCOMPLETE = -5,  // installation suspended or in progress
            INSTALLSTATE_SOURCEABSENT = -4, //sourceabsent
            INSTALLSTATE_MOREDATA = -3,  // //more data is required
            INSTALLSTATE_INVALIDARG = -2,  // //invalid argument was passed  如果不是本机程序,返回此结果
            INSTALLSTATE_UNKNOWN = -1,  // product is not advertised or not installed
            INSTALLSTATE_BROKEN = 0,  // product is advertised but not installed
            INSTALLSTATE_ADVERTISED = 1, // product is installed for a different user
            INSTALLSTATE_REMOVED = 1,  // product is installed for another user.
            INSTALLSTATE_ABSENT = 2,  // product is not installed for the current user
            INSTALLSTATE_LOCAL = 3,  // product is installed locally
            INSTALLSTATE_SOURCE = 4,  // product is installed from the source
            INSTALLSTATE_DEFAULT = 5, // product is installed,
            
        }
        /// <summary>
        /// With no CharSet given, the product string is marshaled as ANSI and the runtime binds the
        /// A-suffixed entry point.
        /// </summary>
        [DllImport("msi.dll", SetLastError = false)]
        private static extern INSTALLSTATE MsiQueryProductState(string product);
        private static INSTALLSTATE GetProcuct(string product)
        {
            return MsiQueryProductState(product);
        }
        /// <summary>
        /// 亲测执行效率不高,大约3秒到5秒的样子。
        /// </summary>
        /// <param name="GUID"> 产品GUID</param>
        /// <returns>如果已经安装返回True,否则返回False</returns>
        private static bool HaveInstallVc(string GUID)
        {
            // Only INSTALLSTATE_DEFAULT counts as installed; LOCAL, SOURCE, ABSENT and every
            // negative code give false.
            if (MsiQueryProductState(GUID) == INSTALLSTATE.INSTALLSTATE_DEFAULT)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Single-GUID overload: with All both architectures must be installed on a 64-bit OS, and
        /// the x86 check runs first, so a missing x86 product skips the x64 query. A 32-bit OS has
        /// only the x86 product, so there All checks just that.
        /// </summary>
        private static bool HaveInstallVc(InstallBit installBit, string GUID_x86, string GUID_X64)
        {
            // Narrowing All to X86 on a 32-bit OS stops the absent x64 product from failing the
            // check there.
            if (installBit == InstallBit.All && !Environment.Is64BitOperatingSystem) installBit = InstallBit.X86;
            if (installBit == InstallBit.All)
            {
                // Because of &&, the x64 query runs only when the x86 product is found.
                return HaveInstallVc(GUID_x86) && HaveInstallVc(GUID_X64);
            }
            else if (installBit == InstallBit.X86)
            {
                return HaveInstallVc(GUID_x86);
            }
            else if (installBit == InstallBit.X64)
            {
                return HaveInstallVc(GUID_X64);
            }
            else return false;
        }
        //install_bit=0:全部
        //install_bit=1:32位
        //install_bit=2:64位
        private static bool HaveInstallVc(InstallBit installBit, string[] GUID_x86, string[] GUID_X64)
        {
            // Array overload: any one GUID in a list is enough for that architecture; an empty
            // list means that architecture counts as not installed. On a 32-bit OS All checks
            // only the x86 list.
            if (installBit == InstallBit.All && !Environment.Is64BitOperatingSystem) installBit = InstallBit.X86;
            // Unlike the single-GUID overload, both lists are scanned before combining, so the x64
            // list is still queried after the x86 list fails. Each loop stops at the first
            // installed code.
            if (installBit == InstallBit.All)
            {
                bool x86Installed = false;
                for (int i = 0; i < GUID_x86.Length; i++)
                {
                    if (HaveInstallVc(GUID_x86[i]))
                    {
                        x86Installed = true;
                        break;
                    }
                }
                bool x64Installed = false;
                for (int i = 0; i < GUID_X64.Length; i++)
                {
                    if (HaveInstallVc(GUID_X64[i]))
                    {
                        x64Installed = true;
                        break;
                    }
                }
                return x86Installed & x64Installed;
            }
            else if (installBit == InstallBit.X86)
            {
                bool installed = false;
                for (int i = 0; i < GUID_x86.Length; i++)
                {
                    if (HaveInstallVc(GUID_x86[i]))
                    {
                        installed = true;
                        break;
                    }
                }
                return installed;
            }
            else if (installBit == InstallBit.X64)
            {
                bool installed = false;
                for (int i = 0; i < GUID_X64.Length; i++)
                {
                    if (HaveInstallVc(GUID_X64[i]))
                    {
                        installed = true;
                        break;
                    }
                }
                return installed;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 通过系统目录下的dll版本检测VC运行库
        /// </summary>
        /// <param name="vcdll"></param>
        /// <param name="min_softver">最低的soft</param>
        ///  <param name="min_rever">最低的rever</param>
        /// <returns></returns>
        private static bool IsInstall_VC(InstallBit installBit,string vcdll,double min_softver,double min_rever)
        {
            // On a 64-bit OS the <sys> token locates the x64 copy and <sys_x86> the x86 copy;
            // which folders they resolve to is decided by RyFiles.GetRealPath.
            if (Environment.Is64BitOperatingSystem)
            {
                //获取操作系统的位数
                if (installBit == InstallBit.All)
                {
                    string x64_path = RyFiles.GetRealPath("<sys>\\" + vcdll);
                    string x86_path = RyFiles.GetRealPath("<sys_x86>\\" + vcdll);
                    // Both files must exist and both versions must pass; a missing file or a
                    // failed comparison on either side falls through to false.
                    if (File.Exists(x64_path) && File.Exists(x86_path))
                    {
                        string verstr_x64 = RySoft.GetVersionStr(x64_path);
                        double vers_x64;
                        double verr_x64;
                        // GetVerByVerStr splits the file's version text into the two numbers that
                        // CompareVer weighs against the required pair.
                        RySoft.GetVerByVerStr(verstr_x64, out vers_x64, out verr_x64);

                        string verstr_x86 = RySoft.GetVersionStr(x86_path);
                        double vers_x86;
                        double verr_x86;
                        RySoft.GetVerByVerStr(verstr_x86, out vers_x86, out verr_x86);

                        // A side passes when CompareVer returns zero or more, with the minimum
                        // pair given first and the file's pair second.
                        if (RySoft.CompareVer(min_softver,min_rever, vers_x64,verr_x64) >= 0)
                        {
                            if (RySoft.CompareVer(min_softver, min_rever, vers_x86, verr_x86) >= 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                else if (installBit == InstallBit.X86)
                {
                    string x86_path = RyFiles.GetRealPath("<sys_x86>\\" + vcdll);
                    if (File.Exists(x86_path))
                    {
                        string verstr_x86 = RySoft.GetVersionStr(x86_path);
                        double vers_x86;
                        double verr_x86;
                        RySoft.GetVerByVerStr(verstr_x86, out vers_x86, out verr_x86);

                        if (RySoft.CompareVer(min_softver, min_rever, vers_x86, verr_x86) >= 0)
                        {
                            return true;
                        }
                    }
                }
                else if (installBit == InstallBit.X64)
                {
                    string x64_path = RyFiles.GetRealPath("<sys>\\" + vcdll);
                    if (File.Exists(x64_path))
                    {
                        string verstr_x64 = RySoft.GetVersionStr(x64_path);
                        double vers_x64;
                        double verr_x64;
                        RySoft.GetVerByVerStr(verstr_x64, out vers_x64, out verr_x64);

                        if (RySoft.CompareVer(min_softver, min_rever, vers_x64, verr_x64) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                //32位
                string path = RyFiles.GetRealPath("<sys>\\" + vcdll);
                // On a 32-bit OS installBit is ignored and only the <sys> copy is tested, so even
                // X64 can return true here.
                if (File.Exists(path))
                {
                    string verstr_x86 = RySoft.GetVersionStr(path);
                    double vers_x86;
                    double verr_x86;
                    RySoft.GetVerByVerStr(verstr_x86, out vers_x86, out verr_x86);
                    if (RySoft.CompareVer(min_softver ,min_rever, vers_x86, verr_x86) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool IsInstall_VC(InstallBit installBit, string vcdll)
        {
            // The folder choice matches the versioned overload, but existence alone is enough and
            // the file's version is never read.
            if (Environment.Is64BitOperatingSystem)
            {
                //获取操作系统的位数
                if (installBit == InstallBit.All)
                {
                    string x64_path = RyFiles.GetRealPath("<sys>\\" + vcdll);
                    string x86_path = RyFiles.GetRealPath("<sys_x86>\\" + vcdll);
                    if (File.Exists(x64_path) && File.Exists(x86_path))
                    {
                        return true;
                    }
                }
                else if (installBit == InstallBit.X86)
                {
                    string x86_path = RyFiles.GetRealPath("<sys_x86>\\" + vcdll);
                    if (File.Exists(x86_path))
                    {
                        return true;
                    }
                }
                else if (installBit == InstallBit.X64)
                {
                    string x64_path = RyFiles.GetRealPath("<sys>\\" + vcdll);
                    if (File.Exists(x64_path))
                    {
                        return true;
                    }
                }
            }
            else
            {
                //32位
                string path = RyFiles.GetRealPath("<sys>\\" + vcdll);
                if (File.Exists(path))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检测是否安装了VC2005运行库,方法是获取GUID后查询安装记录,返回True是安装了,返回False是没有安装.执行效率不高
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2005(InstallBit installBit)
        {
            // Either of the two x64 codes satisfies the x64 side, while the x86 side has one code.
            return HaveInstallVc(installBit, new string[] { "{A49F249F-0C91-497F-86DF-B2585E8E76B7}" }, new string[] { "{6E8E85E8-CE4B-4FF5-91F7-04999C9FAE6A}", "{ad8a2fa1-06e7-4b0d-927d-6e54b3d31028}" });
        }

        /// <summary>
        /// 检测是否安装了VC2005 SP1运行库,方法是获取GUID后查询安装记录,返回True是安装了,返回False是没有安装.执行效率不高
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2005SP1(InstallBit installBit)
        {
            
            // With one code per architecture, the short-circuiting overload is used.
            return HaveInstallVc(installBit, "{7299052B-02A4-4627-81F2-1818DA5D550D}", "{071C9B48-7C32-4621-A0AC-3F809523288F}");
        }
        /// <summary>
        /// 检测是否安装了VC2008运行库,方法是获取GUID后查询安装记录,返回True是安装了,返回False是没有安装.执行效率不高
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2008(InstallBit installBit)
        {
            return HaveInstallVc(installBit, new string[] { "{FF66E9F6-83E7-3A3E-AF14-8DE9A809A6A4}" }, new string[] { "{350AA351-21FA-3270-8B7A-835434E766AD}", "{5FCE6D76-F5DC-37AB-B2B8-22AB8CEDB1D4}" });
        }

        /// <summary>
        /// 检测是否安装了VC2008 SP1运行库,方法是获取GUID后查询安装记录,返回True是安装了,返回False是没有安装.执行效率不高
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2008SP1(InstallBit installBit)
        {
            // Here the x86 side has two alternative codes and the x64 side one.
            return HaveInstallVc(installBit, new string[] { "{9A25302D-30C0-39D9-BD6F-21E6EC160475}", "{9BE518E6-ECC6-35A9-88E4-87755C07200F}" }, new string[] { "{8220EEFE-38CD-377E-8595-13398D740ACE}" });

        }
        /// <summary>
        /// 检测是否安装了VC2010运行库,方法是获取GUID后查询安装记录,返回True是安装了,返回False是没有安装.执行效率不高
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2010(InstallBit installBit)
        {
            return HaveInstallVc(installBit, "{196BB40D-1578-3D01-B289-BEFC77A11A1E}", "{DA5E371C-6333-3D8A-93A4-6FD5B20BCC6E}");
        }
        /// <summary>
        /// 检测是否安装了VC2010 SP1运行库,方法是获取GUID后查询安装记录,返回True是安装了,返回False是没有安装.执行效率不高
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2010SP1(InstallBit installBit)
        {
             return HaveInstallVc(installBit, "{F0C3E5D1-1ADE-321E-8167-68EF0DE699A5}", "{1D8E6291-B0D5-35EC-8441-6616F567A0F7}");

        }

        /// <summary>
        /// 检测是否安装了VC2012版
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2012(InstallBit installBit)
        {
            // The DLL only has to exist; no version minimum applies.
            return IsInstall_VC(installBit, "mfc110.dll");
        }
        /// <summary>
        /// 检测是否安装了VC2013版
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2013(InstallBit installBit)
        {
            return IsInstall_VC(installBit, "mfc120.dll");
        }
        /// <summary>
        /// 检测是否安装了VC2015版
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2015(InstallBit installBit)
        {
            // Any vcruntime140.dll passes whatever its version, so this succeeds wherever the
            // 2017, 2019 or 2022 checks succeed.
            return IsInstall_VC(installBit, "vcruntime140.dll");
        }
        /// <summary>
        /// 检测是否安装了VC2017版
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2017(InstallBit installBit)
        {
            // The 2017, 2019 and 2022 checks use the same file and differ only in the minimum pair
            // passed to CompareVer.
            return IsInstall_VC(installBit, "vcruntime140.dll",14.16, 27024);
        }
        /// <summary>
        /// 检测是否安装了VC2019
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2019(InstallBit installBit = InstallBit.All)
        {
            // Only this check has a default argument; called bare, it requires both architectures
            // on a 64-bit OS.
            return IsInstall_VC(installBit, "vcruntime140.dll", 14.22,27821);
        }

        /// <summary>
        /// 检测是否安装了VC2022
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_VC2022(InstallBit installBit)
        {
            return IsInstall_VC(installBit, "vcruntime140.dll", 14.30, 30708);
        }
        /// <summary>
        /// 检查Win10自带的webview2
        /// </summary>
        /// <returns></returns>
        public static bool IsInstall_WebView2()
        {
            // The machine-wide key is read through the 64-bit view with an explicit WOW6432Node
            // path, where 32-bit registrations live, and a per-user key is also accepted. Either
            // key existing counts as installed, and no version value is read.
            if (Environment.Is64BitOperatingSystem)
            {
                //程序探测
                bool value1 = RyRegedit.ExistKey(RegistryHive.LocalMachine, RegistryView.Registry64, @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}");
                bool value2 = RyRegedit.ExistKey(RegistryHive.CurrentUser, RegistryView.Registry64, @"Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}");
                return value1 || value2;
            }
            else
            {
                //程序探测
                bool value1 = RyRegedit.ExistKey(RegistryHive.LocalMachine, RegistryView.Registry32, @"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}");
                // The machine path above has no WOW6432Node because a 32-bit OS has no redirected
                // hive; the per-user path matches the 64-bit branch.
                bool value2 = RyRegedit.ExistKey(RegistryHive.CurrentUser, RegistryView.Registry32, @"Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}");
                return value1 || value2;
            }
        }

        public static bool IsInstall_NET48()
        {
            // Only the v4.8 SKU key's presence is tested, through the 64-bit view on a 64-bit OS
            // and the default view otherwise.
            if (Environment.Is64BitOperatingSystem)
            {
                //程序探测
                return RyRegedit.ExistKey(RegistryHive.LocalMachine, RegistryView.Registry64, @"SOFTWARE\Microsoft\.NETFramework\v4.0.30319\SKUs\.NETFramework,Version=v4.8");
            }
            else
            {
                //程序探测
                return RyRegedit.ExistKey(RegistryHive.LocalMachine, RegistryView.Default, @"SOFTWARE\Microsoft\.NETFramework\v4.0.30319\SKUs\.NETFramework,Version=v4.8");
            }
        }
    }
}
