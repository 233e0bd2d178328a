/*
 * Wraps Microsoft.Win32 registry calls for four jobs: reading and writing values under a chosen
 * hive and view, turning startup entries under the Run key on or off, setting the browser
 * emulation DWORD for an executable, and creating or removing shell file associations under
 * HKEY_CLASSES_ROOT. The general value methods each open the base key for the given hive and view,
 * open the subkey, act on it and close both. None of them creates a missing path, and each
 * exception becomes a false or default result. The startup and emulation helpers go through the
 * same open-act-close pattern, using the shared static RegRoot and UseSystemBit fields. The
 * association methods build their keys directly under the classes root.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;

namespace quadaDex
{
    public class RyRegedit
    {

        /// <summary>
        /// View used by the startup and emulation helpers. With Default, the view follows the
        /// process bitness, so a 32-bit process on 64-bit Windows works in the 32-bit registry
        /// view.
        /// </summary>
        public static RegistryView UseSystemBit = RegistryView.Default;

        /// <summary>
        /// Hive used by the same helpers, read at each call, so changing it moves every later
        /// startup and emulation read or write. With LocalMachine, writes usually need elevated
        /// rights, and a denied write ends in a false return.
        /// </summary>
        public static RegistryHive RegRoot = RegistryHive.LocalMachine;


        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool ExistKey(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path)
        {
            // Returns true only when Path opens for reading under the given hive and view. A
            // missing key, or any exception such as a denied open, gives false.
            bool Reval = false;
            try
            {
                RegistryKey RegRoot = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);

                if (RegRoot == null) { return false; }
                RegistryKey KeyLocal = RegRoot.OpenSubKey(Path, false);

                if (KeyLocal != null) { Reval = true; KeyLocal.Close(); }

                RegRoot.Close();
                return Reval;
            }
            catch { return Reval; }
        }

        /// <summary>
        /// 删除某项
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="KeyName"></param>
        /// <returns></returns>
        public static bool DelKey(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string KeyName)
        {
            // Deletes the whole subtree KeyName beneath Path. DeleteSubKeyTree is called with
            // throwOnMissingSubKey false, so the result is true whenever Path opens for writing,
            // even if KeyName was already absent. False means Path could not be opened or the
            // delete threw.
            bool Reval = false;
            try
            {
                RegistryKey RegRoot = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                RegistryKey KeyLocal = RegRoot.OpenSubKey(Path, true);

                if (KeyLocal != null)
                {
                    KeyLocal.DeleteSubKeyTree(KeyName, false);
                    Reval = true;
                }
                KeyLocal.Close();
                RegRoot.Close();
                return Reval;
            }
            catch { return Reval; }
        }

        /// <summary>
        /// 删除一个值
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="ValueName"></param>
        /// <returns></returns>
        public static bool DelValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName)
        {
            // Returns true only when ValueName was present and was removed. A missing value, a
            // missing Path or any exception gives false.
            bool Reval = false;

            try
            {
                RegistryKey RegRoot = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                RegistryKey KeyLocal = RegRoot.OpenSubKey(Path, true);

                if (KeyLocal != null)
                {
                    // DeleteValue with false stays silent on a missing name, so this presence
                    // check is what separates the true and false outcomes.
                    if (KeyLocal.GetValue(ValueName) != null)
                    {
                        KeyLocal.DeleteValue(ValueName, false);
                        Reval = true;
                    }
                    else { Reval = false; }
                }
                KeyLocal.Close();
                RegRoot.Close();
                return Reval;
            }
            catch { return Reval; }
        }

        /// <summary>
        /// 获取键值
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="ValueName"></param>
        /// <param name="defValue"></param>
        /// <returns></returns>
        public static string GetValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName, string defValue)
        {
            // Reads ValueName as text and falls back to defValue when Path or the value is missing
            // or any call throws. Non-string data goes through ToString, so a stored DWORD of 5
            // comes back as "5".
            string Reval = defValue;
            try
            {
                RegistryKey RegRoot = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                RegistryKey KeyLocal = RegRoot.OpenSubKey(Path, false);

                if (KeyLocal != null)
                {
                    object regValue = KeyLocal.GetValue(ValueName);
                    if (regValue == null) { Reval = defValue; }
                    else { Reval = regValue.ToString(); }
                }
                else { Reval = defValue; }
                KeyLocal.Close();
                RegRoot.Close();
                return Reval;
            }
            catch { return Reval; }

        }


        /// <summary>
        /// 设置一个值
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="ValueName"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool SetValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName, string Value)
        {
            // Writes Value as text under a Path that must already exist. The key is only opened,
            // not created, so a missing Path or a lack of write access returns false.
            bool Reval = false;
            try
            {
                RegistryKey RegistryKeyLocal = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                RegistryKey KeyLocal = RegistryKeyLocal.OpenSubKey(Path, true);
                if (KeyLocal != null)
                {
                    KeyLocal.SetValue(ValueName, Value);
                    Reval = true;
                }
                else { Reval = false; }
                KeyLocal.Close();
                RegistryKeyLocal.Close();
                return Reval;
            }
            catch { return Reval; }

        }

        /// <summary>
        /// 设置一个值, 值是dword类型
        /// </summary>
        /// <param name="Path"></param>
        /// <param name="ValueName"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool SetValue(RegistryHive _RegRoot, RegistryView _UseSystemBit, string Path, string ValueName, uint Value)
        {
            // Same as the string overload, but stores the number explicitly as a 32-bit DWORD.
            // SetIE_EMULATION relies on that value kind.
            bool Reval = false;
            try
            {
                RegistryKey RegistryKeyLocal = RegistryKey.OpenBaseKey(_RegRoot, _UseSystemBit);
                RegistryKey KeyLocal = RegistryKeyLocal.OpenSubKey(Path, true);
                if (KeyLocal != null)
                {
                    KeyLocal.SetValue(ValueName, Value, RegistryValueKind.DWord);
                    Reval = true;
                }
                else { Reval = false; }
                KeyLocal.Close();
                RegistryKeyLocal.Close();
                return Reval;
            }
            catch { return Reval; }

        }

        /// <summary>
        /// 设置开机启动项
        /// </summary>
        /// <param name="AutoRun"></param>
        /// <param name="StartName">启动名称</param>
        /// <param name="StartCommand"></param>
        /// <returns></returns>
        public static bool SetAutoRun(bool AutoRun, string StartName, string StartCommand)
        {

            try
            {
                // The entry goes into whichever hive and view RegRoot and UseSystemBit name at
                // call time. With AutoRun true, the value StartName is created or overwritten with
                // StartCommand; with false, it is deleted if present. True only means nothing
                // threw. A missing Run key or a denied write returns false.
                RegistryKey RegistryKeyLocal = RegistryKey.OpenBaseKey(RegRoot, UseSystemBit);
                RegistryKey KeyLocal = RegistryKeyLocal.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

                if (AutoRun)
                {
                    KeyLocal.SetValue(StartName, StartCommand, RegistryValueKind.String);
                }
                else
                {
                    // DeleteValue(name) throws for a missing value, and this check avoids that, so
                    // turning off an absent entry still returns true.
                    if (KeyLocal.GetValue(StartName) != null)
                    {
                        KeyLocal.DeleteValue(StartName);
                    }
                }
                KeyLocal.Close();
                RegistryKeyLocal.Close();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        ///  设置开机用当前运行程序
        /// </summary>
        /// <param name="AutoRun"></param>
        /// <param name="StartName">启动名称</param>
        /// <returns></returns>
        public static bool SetAutoRun(bool AutoRun, String StartName)
        {
            // Registers this executable with a trailing q argument. For an executable at
            // C:\Tools\app.exe the stored command is "C:\Tools\app.exe" q, exactly the text
            // IsAutoRunByMe(StartName) compares against.
            return SetAutoRun(AutoRun, StartName, "\"" + Application.ExecutablePath + "\" q");
        }
        /// <summary>
        /// 设置开机启动 指定路径程序
        /// </summary>
        /// <param name="AutoRun"></param>
        /// <param name="StartName">启动名称</param>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool SetAutoRunByPath(bool AutoRun, String StartName, String Path)
        {
            // Uses the same quoted-path-plus-q format for another program, so IsAutoRunByPath with
            // the same Path matches what this writes.
            return SetAutoRun(AutoRun, StartName, "\"" + Path + "\" q");
        }

        /// <summary>
        /// 判断指定程序是否开机自启动
        /// </summary>
        /// <param name="StartName"></param>
        /// <param name="StartCommand"></param>
        /// <returns></returns>
        public static bool IsAutoRun(string StartName, string StartCommand)
        {
            try
            {
                // Compares the stored command to StartCommand with exact, case-sensitive string
                // equality. A missing entry reads as empty text through GetValue's default, so it
                // matches only an empty StartCommand.
                bool Reval = false;
                string value = GetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", StartName, "");

                if (value == StartCommand)
                {
                    Reval = true;
                }
                else { Reval = false; }
                return Reval;
            }
            catch { return false; }
        }


        public static bool IsAutoRun(string StartName)
        {
            try
            {
                // True for any non-empty stored command, whatever program it points at. An
                // existing value with empty data counts as not registered.
                bool Reval = false;
                string value = GetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", StartName, "");

                if (value != "")
                {
                    Reval = true;
                }
                else { Reval = false; }
                return Reval;
            }
            catch { return false; }
        }
        /// <summary>
        /// 判断指定路径程序是否开机自启动
        /// </summary>
        /// <param name="StartName"></param>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool IsAutoRunByPath(string StartName, string Path)
        {
            // Rebuilds the command exactly as SetAutoRunByPath writes it. Entries written with
            // other arguments or other quoting don't match.
            return IsAutoRun(StartName, "\"" + Path + "\" q");

        }

        /// <summary>
        /// 判断当前应用程序是否开机自启动
        /// </summary>
        /// <param name="StartName"></param>
        /// <returns></returns>
        public static bool IsAutoRunByMe(string StartName)
        {
            // Expects the command that SetAutoRun(AutoRun, StartName) writes for the running
            // executable.
            return IsAutoRun(StartName, "\"" + Application.ExecutablePath + "\" q");

        }

        /// <summary>
        /// 判断当前应用程序是否以指定参数开机自启动
        /// </summary>
        /// <param name="StartName"></param>
        /// <param name="Cmd"></param>
        /// <returns></returns>
        public static bool IsAutoRunByMe(string StartName, string Cmd)
        {
            // Cmd takes the place of the fixed q argument, so IsAutoRunByMe(name, "q") gives the
            // same answer as IsAutoRunByMe(name).
            return IsAutoRun(StartName, "\"" + Application.ExecutablePath + "\" " + Cmd);

        }

        /// <summary>
        /// 设置某个程序 的 IE 模拟内核版本 , 如果想从代码中分离掉, 可以手动删除本代码
        /// </summary>
        /// <param name="filename">程序文件名</param>
        /// <param name="IEMode">"1100:11001"for IE11 , "9999":9999 for IE9 or "8888":8888 "8000" "7000"</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(string filename, uint IEMode)
        {
            try
            {
                // Stores IEMode as a DWORD named after filename in the emulation key of the shared
                // hive and view. SetValue opens but never creates that key, so a missing key
                // returns false.
                return SetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", filename, IEMode);
            }
            catch { return false; }
        }

        public static void SetFileAssociation(string Ext, string ExtName, string sName, string AssDes, string filePath)
        {
            // First step of the association: the extension key Ext gets ExtName as its default
            // value, pointing the extension at the ExtName key. The overload below then fills in
            // that key's verbs and icon. A failure here is ignored, and the second step still
            // runs.
            RegistryKey sLRoot = Registry.ClassesRoot;
            try
            {
                RegistryKey user = sLRoot.CreateSubKey(Ext);
                user.SetValue("", ExtName);
                user.Close();
            }
            catch { }
            sLRoot.Close();
            SetFileAssociation(ExtName, sName, AssDes, filePath);
        }

        /// <summary>
        /// Creates the verbs sName and open under ExtName\shell, both showing AssDes and running
        /// filePath on the chosen file. It then sets DefaultIcon to filePath,0, the first icon in
        /// that file. These steps run in order inside one try, so a throw in one skips the rest
        /// without any report.
        /// </summary>
        public static void SetFileAssociation(string ExtName, string sName, string AssDes, string filePath)
        {

            RegistryKey LRoot = Registry.ClassesRoot;

            try
            {
                RIcon(sName, AssDes, ExtName, LRoot, filePath);
                RIcon("open", AssDes, ExtName, LRoot, filePath);
                RegistryKey keyicon = LRoot.CreateSubKey(ExtName + "\\DefaultIcon");
                keyicon.SetValue("", filePath + ",0");
                keyicon.Close();


            }
            catch { }
            LRoot.Close();

        }
        /// <summary>
        /// Writes one shell verb. The verb key's default value is its menu text AssDes. Its command
        /// subkey holds the quoted program path followed by a quoted %1, which the shell replaces
        /// with the selected file's path. CreateSubKey opens keys that already exist, so repeated
        /// calls overwrite instead of adding copies.
        /// </summary>
        private static void RIcon(string key, string AssDes, string ExtName, RegistryKey LRoot, string filePath)
        {
            RegistryKey keyopen = LRoot.CreateSubKey(ExtName + "\\shell\\" + key);
            keyopen.SetValue("", AssDes);
            keyopen.Close();
            RegistryKey keycommand_open = LRoot.CreateSubKey(ExtName + "\\shell\\" + key + "\\command");
            keycommand_open.SetValue("", "\"" + filePath + "\" \"%1\"");  //“%1”文件名，没有就传NULL进去
            keycommand_open.Close();
        }
        /// <summary>
        /// 扩展名应该不存在
        /// </summary>
        /// <param name="Ext"></param>
        /// <param name="sName"></param>
        /// <param name="AssDes"></param>
        /// <param name="filePath"></param>
        public static void SetFileAssociationOpenAs(string Ext, string sName, string AssDes, string filePath)
        {

            // Unlike SetFileAssociation, the verb goes straight under the extension key Ext
            // itself, with no separate key named by the extension's default value.
            RegistryKey LRoot = Registry.ClassesRoot;
            try
            {

                RIconOpenAs(sName, AssDes, Ext, LRoot, filePath);

            }
            catch { }
            LRoot.Close();

        }


        /// <summary>
        /// Makes the same two writes as RIcon, rooted at the extension key instead of at the
        /// ExtName key.
        /// </summary>
        private static void RIconOpenAs(string key, string AssDes, string Ext, RegistryKey LRoot, string filePath)
        {
            RegistryKey keyopen = LRoot.CreateSubKey(Ext + "\\shell\\" + key);
            keyopen.SetValue("", AssDes);
            keyopen.Close();
            RegistryKey keycommand_open = LRoot.CreateSubKey(Ext + "\\shell\\" + key + "\\command");
            keycommand_open.SetValue("", "\"" + filePath + "\" \"%1\"");  //“%1”文件名，没有就传NULL进去
            keycommand_open.Close();
        }
        /// <summary>
        /// 实际上我们一般不会去删除扩展名，因为可能有其他程序也正要使用这个扩展名。当然你可以撤消对这个扩展名的关联，
        /// 也就是让这个扩展名失去关联
        /// </summary>
        /// <param name="ExtName"></param>
        /// <param name="sName"></param>
        public static void DelFileAssociation(string ExtName, string sName)
        {
            // Removes only the verb subtree ExtName\shell\sName; the extension key, the other
            // verbs and DefaultIcon stay. A missing shell key is skipped, and a missing verb
            // throws into the empty catch, so the caller gets no signal either way.
            RegistryKey sLRoot = Registry.ClassesRoot;

            try
            {
                using RegistryKey shellKey = sLRoot.OpenSubKey(ExtName + "\\shell", true);
                if (shellKey != null)
                {
                    // Throws when sName is missing; the using still closes shellKey.
                    shellKey.DeleteSubKeyTree(sName);
                    shellKey.Close();
                }
            }
            catch
            {
            }

            sLRoot.Close();


        }
        public static bool GetFileAssociation(string ExtName, string sName)
        {
            // Reports only whether the verb key ExtName\shell\sName exists. Its command is never
            // read, so a verb that points at another program still gives true.
            bool Reval = false;

            RegistryKey sLRoot = Registry.ClassesRoot;
            try
            {
                var verbKey = sLRoot.OpenSubKey(ExtName + "\\shell\\" + sName);
                if (verbKey != null)
                {
                    verbKey.Close();
                    Reval = true;
                }
            }
            catch
            {
            }

            sLRoot.Close();
            return Reval;
        }

        /// <summary>
        /// Each member's number is the DWORD that SetIE_EMULATION(string, IeMode) writes, through a
        /// plain cast to uint.
        /// </summary>
        public enum IeMode
        {
            /// <summary>
            /// IE7兼容视图
            /// </summary>
            IE7CompatibleView = 7000,

            /// <summary>
            /// IE8标准模式
            /// </summary>
            IE8StandardMode = 8000,

            /// <summary>
            /// IE8强制模式
            /// </summary>
            IE8Forced = 8888,

            /// <summary>
            /// IE9标准模式
            /// </summary>
            IE9StandardMode = 9000,

            /// <summary>
            /// IE9强制模式
            /// </summary>
            IE9Forced = 9999,

            /// <summary>
            /// IE10标准模式
            /// </summary>
            IE10StandardMode = 10000,

            /// <summary>
            /// IE10强制模式
            /// </summary>
            IE10Forced = 10001,


        }


        public static bool SetIE_EMULATION(uint IEMode)
        {
            // The value name is the executable's bare file name, so C:\Tools\app.exe is recorded
            // as app.exe.
            return SetIE_EMULATION(Path.GetFileName(Application.ExecutablePath), IEMode);
        }

        /// <summary>
        /// 设置某个程序 的 IE 模拟内核版本 , 如果想从代码中分离掉, 可以手动删除本代码
        /// </summary>
        /// <param name="filename">程序文件名</param>
        /// <param name="IEMode">"1100:11001"for IE11 , "9999":9999 for IE9 or "8888":8888 "8000" "7000"</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(string filename, IeMode IEMode)
        {
            try
            {
                return SetValue(RegRoot, UseSystemBit, @"SOFTWARE\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION", filename, (uint)IEMode);
            }
            catch { return false; }
        }

        /// <summary>
        /// 设置某个程序 的 IE 模拟内核版本 , 如果想从代码中分离掉, 可以手动删除本代码
        /// </summary>
        /// <param name="IEMode">"1100:11001"for IE11 , "9999":9999 for IE9 or "8888":8888 "8000" "7000"</param>
        /// <returns></returns>
        public static bool SetIE_EMULATION(IeMode IEMode)
        {
            // Enum form of the call above for the running executable, using the same bare file
            // name as the value name.
            return SetIE_EMULATION(Path.GetFileName(Application.ExecutablePath), IEMode);
        }

    }

}
