/*
 * Collects hardware descriptions through WMI queries and formats them as short display strings.
 * Each Get*Info method queries one WMI class and converts sizes to GB or MB. It replaces
 * manufacturer strings with localized names, partly through GetManufacturer, and joins several
 * devices with "/". Memory and CPU entries that repeat are collapsed into one entry with a count.
 * GetMainHardware calls the board, CPU, video, memory and disk methods in that order and returns
 * either CRLF-separated text or XML built in a Storage object, while GetWMI dumps every non-null
 * property of an arbitrary query.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Windows.Forms;
using quadaDex;
namespace RyHardWare
{
    public class HardWare
    {
        /// <summary>
        /// Returns one block per WMI object, with one "Name=&gt;Value" line per property; a string
        /// array property becomes one line per element, labelled with its index. Null properties
        /// are skipped. The final Trim removes the line break before the first property and the
        /// break after the last object. An empty result set gives an empty string.
        /// </summary>
        public string GetWMI(string sql)
        {
            using ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(sql);
            using ManagementObjectCollection results = searcher.Get();
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = results.GetEnumerator();
            string reStr = "";
            while (enumerator.MoveNext())
            {
                foreach (PropertyData data in enumerator.Current.Properties)
                {
                    if (data.Value != null)
                    {
                        if (data.Value is string[])
                        {
                            string[] ss = (string[])data.Value;
                            for (int i = 0; i < ss.Length; i++)
                            {
                                reStr += "\r\n" + data.Name + "=>数组" + i + "=>" + ss[i];
                            }
                        }
                        else
                        {
                            reStr += "\r\n" + data.Name + "=>" + data.Value.ToString();
                        }
                    }
                }
                // Blank line between objects.
                reStr += "\r\n";
            }
            return reStr.Trim();
        }
        /// <summary>
        /// Wraps a Storage so that AddItem can append nodes to it through a ref parameter.
        /// </summary>
        private struct StorageHolder
        {
            public Storage mStor;
        }
        /// <summary>
        /// name is placed into the WQL text as it is, so it must be a bare WMI class name such as
        /// Win32_BIOS.
        /// </summary>
        public string GetWMIByName(string name)
        {
            return GetWMI("select * from " + name);
        }
        public static string GetMemoryInfo()
        {
            string reStr = "";
            using ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_PhysicalMemory");
            using ManagementObjectCollection results = searcher.Get();
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = results.GetEnumerator();
            long capacity = 0;
            int nums = 0;
            Dictionary<string, int> dict = new Dictionary<string, int>();
            while (enumerator.MoveNext())
            {
                nums++;
                PropertyDataCollection p = enumerator.Current.Properties;
                // Capacity is in bytes; three divisions by 1024 give whole GiB with the remainder
                // dropped. For example, 8589934592 becomes 8, and a 512 MiB module becomes 0.
                long iCapacity = quadaDex.VarExtension.ToInt64(p["Capacity"].Value) / 1024 / 1024 / 1024;
                capacity += iCapacity;
                string manu = ObjToStr(p["Manufacturer"].Value);
                int iSpeed = quadaDex.VarExtension.ToInt(p["Speed"].Value);
                string DDR = ObjToStr(p["PartNumber"].Value);
                // Markers in the part number are checked first, in this order, and win over the
                // speed. The speed table below is used only when none of the four markers occurs,
                // and a speed outside the table, such as 2933, gives the unknown label.
                if (quadaDex.VarExtension.IndexOfEx(DDR, "DDR3") >= 0) DDR = "DDR3";
                else if (quadaDex.VarExtension.IndexOfEx(DDR, "DDR4") >= 0) DDR = "DDR4";
                else if (quadaDex.VarExtension.IndexOfEx(DDR, "D4") >= 0) DDR = "DDR4";
                else if (quadaDex.VarExtension.IndexOfEx(DDR, "D3") >= 0) DDR = "DDR3";
                else
                {
                    switch (iSpeed)
                    {
                        case 266:
                        case 333:
                        case 400:
                            DDR = "DDR";
                            break;
                        case 533:
                        case 667:
                        case 800:
                            DDR = "DDR2";
                            break;
                        case 1066:
                        case 1333:
                        case 1600:
                            DDR = "DDR3";
                            break;
                        case 2400:
                        case 2133:
                        case 2666:
                        case 2667:
                        case 3200:
                            DDR = "DDR4";
                            break;
                        default:
                            DDR = "未知";
                            break;
                    }
                }
                // These two exact spellings are absent from GetManufacturer's built-in table, so
                // they are mapped here; every other maker string goes through GetManufacturer.
                if (manu == "Kingston")
                {
                    manu = "金士顿";
                }
                else if (manu == "A-DATA Technology")
                {
                    manu = "威刚";
                }
                else
                {
                    manu = GetManufacturer(manu);
                }
                // Identical modules produce the same key and are counted. For example, two 8 GB
                // modules of one maker at 2666 MHz give a single key with count 2.
                var ms = iCapacity + "GB " + manu + " " + DDR + " " + iSpeed + "MHz";
                if (dict.ContainsKey(ms))
                {
                    dict[ms]++;
                }
                else
                {
                    dict[ms] = 1;
                }
            }
            foreach (var key in dict)
            {
                if (reStr.Length > 0) reStr += "/";

                // A count of 2 or more is written as "key*count", and entries are joined by "/".
                if (key.Value >= 2)
                {
                    reStr += key.Key + "*" + key.Value;
                }
                else
                {
                    reStr += key.Key;
                }
            }
            // With two or more modules, the summed capacity is prefixed, for example "16GB(8GB
            // <maker> DDR4 2666MHz*2)". A single module returns its entry alone, and no modules
            // give an empty string.
            if (nums >= 2)
            {
                reStr = capacity + "GB" + "(" + reStr + ")";
            }
            return reStr;
        }

        //显卡信息
        public static string GetVideoInfo()
        {
            string reStr = "";
            using ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_VideoController");
            using ManagementObjectCollection results = searcher.Get();
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = results.GetEnumerator();
            while (enumerator.MoveNext())
            {
                PropertyDataCollection p = enumerator.Current.Properties;

                string avail = ObjToStr(p["Availability"].Value);
                // Only controllers whose Availability reads 3 are listed; any other value, null
                // included, skips the adapter.
                if (avail != "3") continue;

                string ss = ObjToStr(p["Caption"].Value);
                string ssMem;
                // AdapterRAM bytes are converted to MiB, and from 1024 MiB upward the size is
                // shown as GB with two decimals. For example, 2147483648 bytes gives 2048 MiB and
                // "2.00GB", while 536870912 gives "512MB".
                long iMem = quadaDex.VarExtension.ToInt64(ObjToStr(p["AdapterRAM"].Value)) / 1024 / 1024;
                if (iMem >= 1024)
                {
                    ssMem = (iMem / 1024m).ToNString("0.00") + "GB";
                }
                else
                {
                    ssMem = iMem + "MB";
                }
                if (reStr.Length > 0) reStr += "/";
                reStr = reStr + ss + "(" + ssMem + ")";
            }
            return reStr;
        }

        public static string GetDiskInfo()
        {
            var list = GetDiskListInfo();
            string reStr = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (reStr.Length > 0) reStr += "/";
                reStr += list[i];
            }
            return reStr;
        }
        public static List<string> GetDiskListInfo()
        {
            List<string> reList = new List<string>();
            using ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_DiskDrive");
            using ManagementObjectCollection results = searcher.Get();
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = results.GetEnumerator();
            while (enumerator.MoveNext())
            {
                PropertyDataCollection p = enumerator.Current.Properties;
                long totalSpace = quadaDex.VarExtension.ToInt64(ObjToStr(p["Size"].Value));

                // Two sizes are computed: GB uses 1024-based units and GB2 the 1000-based units of
                // a drive label. For 1000204886016 bytes, GB2 is 1000, so the label reads 1TB, and
                // GB is 931, so the bracketed actual size reads 931GB. Integer division truncates,
                // so a 2.5 TB drive is labelled 2TB.
                long GB = totalSpace / 1024 / 1024 / 1024;
                long GB2 = totalSpace / 1000 / 1000 / 1000;
                string ss;
                if (GB2 >= 1000)
                {
                    ss = (GB2 / 1000) + "TB";
                }
                else
                {
                    ss = GB2 + "GB";
                }
                // The bracketed actual size switches to TB with two decimals once it reaches 1024
                // GiB.
                if (GB >= 1024)
                {
                    ss += "[实际" + (GB / 1024.00).ToNString("0.00") + "TB]";
                }
                else
                {
                    ss += "[实际" + GB + "GB]";
                }
                string model = ObjToStr(p["Caption"].Value);
                string mediaType = ObjToStr(p["MediaType"].Value);
                // External and removable drives are left out of the list entirely, and the size
                // string computed above is dropped for them.
                if (mediaType == "External hard disk media")
                {
                    continue;
                }
                else if (mediaType == "Removable Media")
                {
                    continue;
                }
                else if (model.StartsWith("TOSHIBA", StringComparison.OrdinalIgnoreCase))
                {
                    // Three caption prefixes, compared ignoring case, get a fixed localized maker
                    // name placed before the full caption.
                    reList.Add(ss + " 东芝 " + model);
                }
                else if (model.StartsWith("ST", StringComparison.OrdinalIgnoreCase))
                {
                    reList.Add(ss + " 希捷 " + model);
                }
                else if (model.StartsWith("WD", StringComparison.OrdinalIgnoreCase))
                {
                    reList.Add(ss + " 西数 " + model);
                }
                else
                {
                    // With no known prefix, the caption is split at the first space: the first
                    // word goes through GetManufacturer and the rest follows. When IndexOfEx
                    // returns 0 or less, the caption is kept whole.
                    int vi = model.IndexOfEx(" ");
                    if (vi <= 0)
                    {
                        reList.Add(ss + " " + model);
                    }
                    else
                    {
                        reList.Add(ss + " " + GetManufacturer(model.Substring(0, vi)) + " " + model.Substring(vi + 1));
                    }
                }
            }
            return reList;
        }
        public static string GetDiskMultiInfo()
        {
            // Labels the first disk as the main disk and numbers the rest from 2, one line per
            // disk. For example, three disks give the main-disk line, then disk 2, then disk 3.
            var list = GetDiskListInfo();
            string reStr = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (reStr.Length > 0)
                {
                    reStr += "\r\n";
                }
                reStr += i == 0 ? "主硬盘:" : "硬盘" + (i + 1) + ":";
                reStr += list[i];
            }
            return reStr;
        }

        //主板同时制造商型号
        public static string GetBaseBoardInfo()
        {
            string reStr = "";
            using ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from WIN32_BaseBoard");
            using ManagementObjectCollection results = searcher.Get();
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = results.GetEnumerator();
            while (enumerator.MoveNext())
            {
                PropertyDataCollection p = enumerator.Current.Properties;
                // Each board is written as "[maker]product", with the maker mapped through
                // GetManufacturer.
                string Manufacturer = ObjToStr(p["Manufacturer"].Value);
                string Product = ObjToStr(p["Product"].Value);
                if (reStr.Length > 0) reStr += "/";
                reStr += "[" + GetManufacturer(Manufacturer) + "]" + Product;
            }
            return reStr;
        }
        //转换制造商名称
        private static string GetManufacturer(string Manufacturer)
        {
            // Lookup order: first an INI file under UserDb beside the executable, with a section
            // equal to the raw name, key "name" and the raw name as the default; then the built-in
            // table; then the raw name itself. The built-in table is consulted only when the INI
            // step leaves an empty string, for example when the file does not exist.
            string UserDbPath = Application.StartupPath + @"\UserDb\Manufacturer.ini";
            string reStr = "";
            if (File.Exists(UserDbPath))
            {
                Ini myini = new Ini(UserDbPath);
                reStr = myini.ReadIni(Manufacturer, "name", Manufacturer);
            }

            if (reStr.Length == 0)
            {
                //未读取到信息
                switch (Manufacturer)
                {
                    // Matching is exact and case-sensitive, so the input must equal a case label
                    // character for character.
                    case "BIOSTAR":
                    case "BIOSTAR Group":
                        return "映泰";
                    case "Gigabyte Technology Co., Ltd.":
                        return "技嘉";
                    case "ASUSTeK COMPUTER INC.":
                        return "华硕";
                    case "Micro-Star International Co., Ltd.":
                        return "微星";
                    case "Shenzhen Jinge Information Co Ltd":
                        return "亿储";
                    case "SUPoX COMPUTER CO.,LTD":
                        return "磐正";
                    case "Macmemory":
                        return "王储";
                    case "KINGSTON":
                        return "金士顿";
                    case "Samsung":
                        return "三星";
                    case "INTEL":
                        return "英特尔";
                    case "Corsair":
                        return "海盗船";
                    case "Micron":
                        return "镁光";
                    case "Hitachi":
                        return "日立";
                    case "SanDisk":
                        return "闪迪";
                    case "G Skill":
                        return "芝奇";
                    case "ADATA":
                        return "威刚";
                    case "GALAX":
                        return "影驰";
                    case "ONDA":
                        return "昂达";
                    case "SOYO":
                        return "梅捷";
                }

            }
            // Names found nowhere are returned unchanged.
            if (reStr.Length == 0) reStr = Manufacturer;
            return reStr;
        }

        //获取CPU信息
        public static string GetCPU()
        {
            using System.Management.ManagementObjectSearcher search = new ManagementObjectSearcher();
            // Only the Name property is requested. Each processor object yields one name, so a
            // machine with two identical processors produces one dictionary entry with count 2.
            search.Query = new SelectQuery("Win32_Processor ", "", new string[] { "Name" });
            using System.Management.ManagementObjectCollection info = search.Get();
            ManagementObjectCollection.ManagementObjectEnumerator enumerator = info.GetEnumerator();
            string CPUName = "";
            Dictionary<string, int> dict = new Dictionary<string, int>();
            while (enumerator.MoveNext())
            {
                ManagementBaseObject cur = enumerator.Current;
                if (cur.Properties["Name"].Value != null)
                {
                    try
                    {
                        CPUName = cur.Properties["Name"].Value.ToString();
                        if (dict.ContainsKey(CPUName))
                        {
                            dict[CPUName]++;
                        }
                        else
                        {
                            dict[CPUName] = 1;
                        }
                    }
                    catch
                    {
                        // Any exception while reading a name abandons the whole result and returns
                        // an empty string.
                        return "";
                    }
                }
            }
            CPUName = "";
            foreach (var key in dict)
            {
                if (CPUName.Length > 0) CPUName += "/";

                // Repeated names are written as "(name)*count", for example "(name)*2" for two
                // identical processors. Distinct names are joined by "/".
                if (key.Value >= 2)
                {
                    CPUName += "(" + key.Key + ")*" + key.Value;
                }
                else
                {
                    CPUName += key.Key;
                }
            }
            return CPUName;
        }

        //获取关键配置信息
        public static string GetMainHardware()
        {
            return GetMainHardware(false);
        }
        //获取关键配置信息
        public static string GetMainHardware(bool getbyXML)
        {
            // Both branches query the same sources in the same order. The XML branch stores each
            // label and value in a Storage, and the text branch writes "label value" lines joined
            // by CRLF. Disks are listed one by one, the first under the main-disk label.
            if (getbyXML)
            {
                StorageHolder holder;
                holder.mStor = new Storage();
                AddItem("主板", GetBaseBoardInfo(), ref holder);
                AddItem("处理器", GetCPU(), ref holder);
                AddItem("显卡", GetVideoInfo(), ref holder);
                AddItem("内存", GetMemoryInfo(), ref holder);

                var list = GetDiskListInfo();
                for (int i = 0; i < list.Count; i++)
                {
                    AddItem(i == 0 ? "主硬盘 " : "硬盘", list[i], ref holder);
                }
                return holder.mStor.XMLText;
            }
            else
            {
                string strHard = "主板 " + GetBaseBoardInfo();
                strHard = strHard + "\r\n处理器 " + GetCPU();
                strHard = strHard + "\r\n显卡 " + GetVideoInfo();
                strHard = strHard + "\r\n内存 " + GetMemoryInfo();
                var list = GetDiskListInfo();
                for (int i = 0; i < list.Count; i++)
                {
                    strHard = strHard + "\r\n" + (i == 0 ? "主硬盘 " : "硬盘 ") + list[i];
                }
                return strHard;
            }
        }
        private static string ObjToStr(object obj)
        {
            // WMI properties are often null; this turns them into empty strings so that the
            // comparisons and concatenations above need no null checks.
            if (obj == null) return "";
            return obj.ToString();
        }
        /// <summary>
        /// For each item, AddNode2 is called with the label under "name", and SetAttrValue then
        /// sets the value on the same Storage.
        /// </summary>
        private static void AddItem(string name, string value, ref StorageHolder holder)
        {
            holder.mStor.AddNode2("name", name);
            holder.mStor.SetAttrValue("value", value);
        }
    }
}
