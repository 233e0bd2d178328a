/*
 * Tests helper classes one by one: Storage's XML nodes and attributes, Authority's permission
 * text, and the JSON, HTML and string helpers. It also covers character counting, text-file
 * encoding detection, LorvoDor's weeks and timestamps, RyRegedit's registry access, HotkeyValue's
 * text forms, Network's MAC handling and RedistCheck. File tests each make their own folder
 * through TempDir, and registry tests work under CurrentUser keys and clean up in finally. In
 * several helpers the type of the default picks the typed getter, and in most cases checked here a
 * missing, malformed or out-of-range value falls back to that default.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Keys = System.Windows.Forms.Keys;
using HtmlAgilityPack;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using quadaDex;
using RyHardWare;
using SysFuns;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Storage, Authority, JsonExt, HTML helpers, text, dates, registry,
    /// hotkey text, MAC and runtime checks.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Makes a unique folder under the temp path and returns it; callers delete it themselves.
        /// </summary>
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "libtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void StorageSavesAndReloadsNodesAndAttributes()
        {
            string dir = TempDir();
            // The sub folder does not exist yet, so SaveToFile has to create it; it returns 1 on
            // success.
            string file = Path.Combine(dir, "sub", "Setting.xml");
            Storage st = new Storage();
            // SelectNodeBySet makes the settings node current. The attribute names read back later
            // show that this node carries an id attribute, listed first.
            st.SelectNodeBySet();
            st.SetAttrValue("ProxyIp", "127.0.0.1:8080");
            st.SetAttrValue("HideByCloseBtn", true);
            st.SetAttrValue("Count", 42);
            st.SetAttrValue("When", new DateTime(2024, 5, 6, 7, 8, 9));
            // AddNode2 adds a second node with id b and selects it, so v goes on that node, not on
            // the settings node.
            st.AddNode2("id", "b");
            st.SetAttrValue("v", "it's \"quoted\"");
            Assert.Equal(1, st.SaveToFile(file));

            Storage st2 = new Storage();
            Assert.Equal(1, st2.LoadFromFile(file));
            // Two nodes come back, and the typed reads return the string, bool, int and DateTime
            // that were written, with the quotes in v intact.
            Assert.Equal(2, st2.GetNodeCount());
            Assert.Equal(1, st2.SelectNodeBySet());
            Assert.Equal(new[] { "id", "ProxyIp", "HideByCloseBtn", "Count", "When" }, st2.GetAttrNames());
            Assert.Equal("127.0.0.1:8080", st2.GetAttrValue("ProxyIp", "x"));
            Assert.True(st2.GetAttrValue("HideByCloseBtn", false));
            Assert.Equal(42, st2.GetAttrValue("Count", 0));
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), st2.GetAttrValue("When", DateTime.MinValue));
            Assert.Equal(1, st2.HaveNode("v", "it's \"quoted\""));
            Assert.Equal(1, st2.SelectNode("id", "b"));
            // Deleting the selected b node leaves only the settings node.
            Assert.Equal(1, st2.DeleteNode());
            Assert.Equal(1, st2.GetNodeCount());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StorageMissingNodeOrBadInputGivesDefaults()
        {
            // Three list nodes share id a: the first has n 7 and f yes, the second has n 12, and
            // the third has no n.
            Storage st = new Storage("<root><list id=\"a\" n=\"7\" f=\"yes\"/><list id=\"a\" n=\"12\"/><list id=\"a\"/></root>");
            // With nothing selected, reads give their defaults and SetAttrValue returns 0.
            Assert.Equal(0, st.SelectNode("id", "none"));
            Assert.Equal(5, st.GetAttrValue("n", 5));
            Assert.Equal("d", st.GetAttrValue("n", "d"));
            Assert.Equal(0, st.SetAttrValue("n", "1"));
            // SelectNode picks the first match, so from here on n is 7 and f is yes.
            Assert.Equal(1, st.SelectNode("id", "a"));
            Assert.Equal(9, st.GetAttrValue("missing", 9));
            Assert.False(st.GetAttrValue("f", true));      // only "1" is true
            Assert.True(st.GetAttrValue("g", true));       // absent: the default
            Assert.Equal(3, st.GetAttrValue("n", 1, 5, 3)); // 7 is out of range
            // GetSelectNodeCount counts every match. With a condition it counts only nodes whose n
            // compares true: 12 is the only n above 10, and with <> 12 only the 7 is left.
            Assert.Equal(3, st.GetSelectNodeCount("id", "a"));
            Assert.Equal(1, st.GetSelectNodeCount("id", "a", "n", ">", 10));
            Assert.Equal(1, st.GetSelectNodeCount("id", "a", "n", "<>", 12)); // the list without n is skipped

            // Broken XML returns 0 and leaves an empty root, not the earlier content.
            Assert.Equal(0, st.LoadFromXMLText("<root><list"));
            Assert.Equal("<root></root>", st.XMLText);
            // GetText joins the text of the nodes: a and b give ab.
            Assert.Equal("ab", new Storage("<root><list>a</list><list>b</list></root>").GetText());
            // A missing file returns 0 and leaves no nodes.
            Assert.Equal(0, st.LoadFromFile(Path.Combine(TempDir(), "none.xml")));
            Assert.Equal(0, st.GetNodeCount());
        }

        [Fact]
        public void StorageSavesToABareFileName()
        {
            // The current directory is process-wide, so finally restores it for whatever code runs
            // after this test.
            string old = Environment.CurrentDirectory;
            string dir = TempDir();
            try
            {
                Environment.CurrentDirectory = dir;
                Storage st = new Storage();
                st.AddNodeBySet();
                // A name with no folder part is saved into the current directory.
                Assert.Equal(1, st.SaveToFile("bare.xml"));
                Assert.True(File.Exists(Path.Combine(dir, "bare.xml")));
            }
            finally
            {
                Environment.CurrentDirectory = old;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AuthorityKeepsPermissionsAndPassesThemAsText()
        {
            Authority au = new Authority();
            // SetAuthority returns 1, and setting edit a second time replaces 1 with 3.
            Assert.Equal(1, au.SetAuthority("edit", "1"));
            au.SetAuthority("view", "2");
            au.SetAuthority("edit", "3");
            Assert.Equal("3", au.GetAuthority("edit"));
            Assert.Equal("no", au.GetAuthority("delete", "no"));
            // Without a default, a missing permission reads as the empty string.
            Assert.Equal("", au.GetAuthority("delete"));

            Authority au2 = new Authority();
            // The text from GetAuthorityText loads every permission into a new instance;
            // ClearAuthority then empties it.
            Assert.Equal(1, au2.PutAuthorityText(au.GetAuthorityText()));
            Assert.Equal("2", au2.GetAuthority("view", ""));
            Assert.Equal(1, au2.ClearAuthority());
            Assert.Equal("x", au2.GetAuthority("view", "x"));
            // Text that is not XML is refused with 0.
            Assert.Equal(0, au2.PutAuthorityText("not xml"));
        }

        [Fact]
        public void JsonExtReadsValuesWithDefaults()
        {
            JObject js = JObject.Parse("{\"s\":\"abc\",\"b\":true,\"b1\":\"1\",\"i\":\"12\",\"n\":11,\"l\":5000000000,\"m\":1.25,\"a\":[1,2],\"o\":{\"k\":1},\"bad\":\"xyz\"}");
            // The default's type picks the overload, and a missing key gives the default.
            Assert.Equal("abc", js.GetValue("s", "d"));
            Assert.Equal("d", js.GetValue("none", "d"));
            Assert.True(js.GetValue("b", false));
            // A string that is no bool reads as false here, not as the default true.
            Assert.False(js.GetValue("s", true));
            // Numbers stored as strings are parsed, so "12" gives 12. "xyz" gives the default -1,
            // and 11 lies outside 1 to 10, so the default 7 comes back.
            Assert.Equal(12, js.GetValue("i", -1));
            Assert.Equal(-1, js.GetValue("bad", -1));
            Assert.Equal(7, js.GetValue("n", 1, 10, 7));
            // 5000000000 does not fit in an int, so the long overload is needed to read it.
            Assert.Equal(5000000000L, js.GetValue("l", -1L));
            Assert.Equal(1.25m, js.GetValue("m", -1m));
            // Arrays and objects come back only when the token is of that kind; o is no array, so
            // the result is null.
            Assert.Equal(2, js.GetValue("a", (JArray)null).Count);
            Assert.Null(js.GetValue("o", (JArray)null));
            Assert.Equal(1, js.GetValue("o", (JObject)null).GetValue("k", 5));
            Assert.Equal(3, js.GetValue("a", 3)); // an array is not a number
        }

        [Fact]
        public void HtmlHelpersReadAPage()
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml("<html><body><div id=\"a\"><a href=\"/one\">One &amp; <b>1</b></a></div><div id=\"b\"><a href=\"/two\">Two</a></div></body></html>");
            // The second argument picks what is returned. Empty gives the decoded inner text, -1
            // the inner HTML, -2 the outer HTML, and anything else the named attribute. A missing
            // node or attribute gives the default.
            Assert.Equal("One & 1", doc.GetAttr("//a", "", "d"));
            Assert.Equal("One &amp; <b>1</b>", doc.GetAttr("//a", "-1", "d"));
            Assert.Equal("<a href=\"/two\">Two</a>", doc.GetAttr("//div[@id='b']/a", "-2", "d"));
            Assert.Equal("/one", doc.GetAttr("//a", "href", "d"));
            Assert.Equal("d", doc.GetAttr("//a", "title", "d"));
            Assert.Equal("d", doc.GetAttr("//table", "", "d"));

            HtmlNode b = doc.GetHtmlNode("//div[@id='b']");
            Assert.Equal("/two", b.GetAttr("//a", "href", "d")); // searched only inside the node
            Assert.Equal("Two", b.GetHtmlNode("//a").InnerText);
            Assert.Single(b.GetHtmlNodes("//a"));
            // GetHtmlNodes gives null, not an empty collection, when nothing matches.
            Assert.Null(b.GetHtmlNodes("//b"));
            Assert.Null(doc.GetHtmlNode("//table"));
            // GetHtmlDocument wraps the node in a new document whose text is only that node's.
            Assert.Equal("Two", b.GetHtmlDocument().DocumentNode.InnerText);
        }

        [Fact]
        public void StringsConvertAndCut()
        {
            Strings s = new Strings();
            // Base64 round-trips Chinese text, and input that is not Base64 gives an empty string.
            Assert.Equal("中文 abc", s.Base64ToStr(s.StrToBase64("中文 abc")));
            Assert.Equal("", s.Base64ToStr("%%"));
            Assert.Equal(5, s.StrToInt("5", 1, 10, 3));
            // StrToInt returns the parsed value when it lies in 1 to 10, otherwise the default 3.
            Assert.Equal(3, s.StrToInt("15", 1, 10, 3));
            // IsInt accepts 3000000000 even though it exceeds the int range, so the value need not
            // fit in an int; a decimal point fails.
            Assert.True(s.IsInt("3000000000"));
            Assert.False(s.IsInt("1.5"));
            // AppendStr puts CRLF between the two parts, but not when the first part is empty.
            Assert.Equal("a\r\nb", s.AppendStr("a", "b"));
            Assert.Equal("b", s.AppendStr("", "b"));
            // The later time comes first. One day and five seconds shows as 1天5秒, with the zero
            // hours and minutes left out.
            Assert.Equal("1天5秒", s.DateDiff(new DateTime(2020, 1, 2, 0, 0, 5), new DateTime(2020, 1, 1)));

            string html = "<i>a</i><i>b</i>";
            // GetStr finds the text between the markers from the start index and puts the index
            // after the match into end, so each call continues past the last one. When there is no
            // further match, or the end marker is missing, it gives the default.
            Assert.Equal("a", s.GetStr(html, "<i>", "</i>", 0, out int end, "d"));
            Assert.Equal("b", s.GetStr(html, "<i>", "</i>", end, out end, "d"));
            Assert.Equal("d", s.GetStr(html, "<i>", "</i>", end, out end, "d"));
            Assert.Equal("d", s.GetStr(html, "<i>", "</u>", 0, out end, "d"));

            // The pattern must match the whole name: * stands for any run of characters, ? for
            // exactly one, and the dot is literal.
            Assert.True(Strings.IsMatchStr("run.bat", "*.bat"));
            Assert.False(Strings.IsMatchStr("runxbat", "*.bat"));
            Assert.False(Strings.IsMatchStr("run.bat.txt", "*.bat"));
            Assert.False(Strings.IsMatchStr("ab.bat", "?.bat"));
            Assert.False(Strings.IsMatchStr(".bat", "?.bat"));
            // ReplaceByMatch swaps the part matching a? for x, and GetMatchStr returns the matched
            // part; parentheses in the pattern are literal.
            Assert.Equal("x.txt", Strings.ReplaceByMatch("a1.txt", "a?", "x"));
            Assert.Equal("(1)", Strings.GetMatchStr("f(1).bat", "(?)", false));
            // With true the search ignores case, so both AB and ab become x.
            Assert.Equal("x-x-c", Strings.Replace("AB-ab-c", "ab", "x", true));
            Assert.True(Strings.IsJapanese("カタカナ"));
            // Katakana counts as Japanese, but Han characters followed by the middle dot do not.
            Assert.False(Strings.IsJapanese("汉字・"));
        }

        [Fact]
        public void StrCountCountsWordsAndBytes()
        {
            // The ten characters are two Han characters, the letters a b c d, the digits 1 2, a
            // space and the ideographic full stop.
            CountInfo c = StrCount.GetLength("中文ab12 cd。");
            Assert.Equal(2, c.HanziCount);
            Assert.Equal(4, c.EngLetterCount);
            Assert.Equal(2, c.EngWordCount);
            Assert.Equal(2, c.NumCount);
            Assert.Equal(1, c.NumWordCount);
            // Each of the three wide characters counts two bytes and each of the six letters and
            // digits counts one, with the space left out: 6 + 6 = 12.
            Assert.Equal(12, c.TotalByteCount);
            Assert.Equal(6, c.TotalCount);
            // The visible count is the ten characters less the space, 9.
            Assert.Equal(9, c.VisibleTotalCount);
            Assert.Equal(0, StrCount.GetLength("").TotalByteCount);
        }

        [Fact]
        public void TxtFileEncoderFindsTheEncoding()
        {
            string dir = TempDir();
            // GB2312 is both the fallback passed in and one of the encodings to detect; its code
            // page is 936.
            Encoding gb = Encoding.GetEncoding("GB2312");
            // check writes the bytes to a fresh file and asks TxtFileEncoder for its encoding,
            // with def as the fallback.
            Func<byte[], Encoding, Encoding> check = (bytes, def) =>
            {
                string f = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".txt");
                File.WriteAllBytes(f, bytes);
                return TxtFileEncoder.GetEncoding(f, def);
            };
            string text = "中文测试 abc";
            Encoding e = check(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(text)).ToArray(), gb);
            // With a BOM, UTF-8 (65001) comes back with a preamble. Without one, UTF-8 is still
            // found but with an empty preamble, so writing with it adds no BOM.
            Assert.Equal(65001, e.CodePage);
            Assert.NotEmpty(e.GetPreamble());
            e = check(Encoding.UTF8.GetBytes(text), gb);
            Assert.Equal(65001, e.CodePage);
            Assert.Empty(e.GetPreamble());
            // Little- and big-endian UTF-16 BOMs give code pages 1200 and 1201.
            Assert.Equal(1200, check(Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(text)).ToArray(), gb).CodePage);
            Assert.Equal(1201, check(Encoding.BigEndianUnicode.GetPreamble().Concat(Encoding.BigEndianUnicode.GetBytes(text)).ToArray(), gb).CodePage);
            byte[] gbBytes = gb.GetBytes(text);
            e = check(gbBytes, gb);
            // Plain GB2312 bytes are told apart from UTF-8 and decode back to the same text.
            Assert.Equal(936, e.CodePage);
            Assert.Equal(text, e.GetString(gbBytes));

            // too short to inspect, or no file: the default
            Assert.Same(gb, check(new byte[0], gb));
            Assert.Same(gb, check(new byte[] { 0xEF }, gb));
            Assert.Same(gb, TxtFileEncoder.GetEncoding(Path.Combine(dir, "none.txt"), gb));
            // The GB2312 bytes of this text are not valid UTF-8.
            Assert.False(TxtFileEncoder.IsUTF8Bytes(gbBytes));

            // from a stream: the BOM alone tells UTF-16, a short stream is no error, and UTF-8
            // whose first character runs past the fourth byte is still UTF-8
            Func<byte[], Encoding> fromStream = bytes => TxtFileEncoder.GetEncoding(new MemoryStream(bytes));
            Assert.Equal(1200, fromStream(Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("中文")).ToArray()).CodePage);
            Assert.Equal(1201, fromStream(Encoding.BigEndianUnicode.GetPreamble().Concat(Encoding.BigEndianUnicode.GetBytes("中文")).ToArray()).CodePage);
            // From a stream, a single byte gives Encoding.Default.
            Assert.Same(Encoding.Default, fromStream(new byte[] { 0xEF }));
            Assert.Equal(65001, fromStream(Encoding.UTF8.GetBytes("ab中文")).CodePage);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LorvoDorWeeksTimestampsAndDiffs()
        {
            // Weeks run Monday to Sunday, so a Wednesday's week starts two days earlier and ends
            // four days later.
            WeekInfo wi = LorvoDor.GetWeekInfo(new DateTime(2024, 5, 15, 13, 0, 0)); // a Wednesday
            Assert.Equal(new DateTime(2024, 5, 13), wi.startDate);
            Assert.Equal(new DateTime(2024, 5, 19), wi.endDate);
            // A Sunday is day 7 of its week. Going from it to the next Monday crosses into a new
            // week, counted 1, or -1 when going backwards.
            Assert.Equal(7, new DateTime(2024, 5, 19).GetWeek_index());
            Assert.Equal(1, LorvoDor.GetWeekCount(new DateTime(2024, 5, 19), new DateTime(2024, 5, 20)));
            Assert.Equal(-1, LorvoDor.GetWeekCount(new DateTime(2024, 5, 20), new DateTime(2024, 5, 19)));

            // The UTC instant is turned into local time, so the conversions, which treat their
            // DateTime as local, give the same results in any time zone.
            DateTime local = new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
            // 1609459200 is that instant in seconds since the Unix epoch; the JS form is in
            // milliseconds and includes the extra 123.
            Assert.Equal(1609459200L, LorvoDor.DateTimeToUnixTime(local));
            Assert.Equal(1609459200123L, LorvoDor.DateTimeToJSTime(local.AddMilliseconds(123)));
            Assert.Equal(local, LorvoDor.UnixTimeToDateTime(1609459200L));
            Assert.Equal(local.AddMilliseconds(123), LorvoDor.JSTimeToDateTime("1609459200123"));
            // Text that is no number gives the same time as Unix 0.
            Assert.Equal(LorvoDor.UnixTimeToDateTime(0), LorvoDor.JSTimeToDateTime("bad"));

            DateTime t = new DateTime(2024, 1, 1);
            // Argument order does not matter: 90 seconds gives 1分钟30秒, and 26 hours passed the
            // other way round gives 1天2小时.
            Assert.Equal("1分钟30秒", LorvoDor.DateDiff(t, t.AddSeconds(90)));
            Assert.Equal("1天2小时", LorvoDor.DateDiff(t.AddHours(26), t));
            // With false, seconds are dropped, so 30 seconds shows as 0分钟.
            Assert.Equal("0分钟", LorvoDor.DateDiff(t, t.AddSeconds(30), false));
            // 3661 seconds is 3600 + 60 + 1: one hour, one minute and one second.
            Assert.Equal("1小时1分钟1秒", LorvoDor.GetTimeStr(3661));
        }

        [Fact]
        public void RyRegeditSetsReadsAndDeletesValuesUnderCurrentUser()
        {
            const string path = @"Software\quadaDexLibraryTest";
            RegistryHive hive = RegistryHive.CurrentUser;
            RegistryView view = RegistryView.Default;
            // The key is created first because SetValue does not create missing keys, as the
            // asserts further down show.
            Registry.CurrentUser.CreateSubKey(path).Close();
            try
            {
                Assert.True(RyRegedit.ExistKey(hive, view, path));
                Assert.True(RyRegedit.SetValue(hive, view, path, "Name", "值 1"));
                Assert.Equal("值 1", RyRegedit.GetValue(hive, view, path, "Name", "d"));
                // A uint value reads back as its decimal text.
                Assert.True(RyRegedit.SetValue(hive, view, path, "Mode", 11001u));
                Assert.Equal("11001", RyRegedit.GetValue(hive, view, path, "Mode", "d"));
                Assert.True(RyRegedit.DelValue(hive, view, path, "Name"));
                // Deleting the same value a second time returns false.
                Assert.False(RyRegedit.DelValue(hive, view, path, "Name"));
                Assert.Equal("d", RyRegedit.GetValue(hive, view, path, "Name", "d"));
                // a key that is not there is never created
                Assert.False(RyRegedit.SetValue(hive, view, path + @"\none", "Name", "x"));
                Assert.Equal("d", RyRegedit.GetValue(hive, view, path + @"\none", "Name", "d"));
                Assert.False(RyRegedit.ExistKey(hive, view, path + @"\none"));
                // DelKey takes the parent path and the name of the subkey to remove.
                Assert.True(RyRegedit.DelKey(hive, view, @"Software", "quadaDexLibraryTest"));
                Assert.False(RyRegedit.ExistKey(hive, view, path));
            }
            finally
            {
                // With false, DeleteSubKeyTree does not throw when DelKey has already removed the
                // key.
                Registry.CurrentUser.DeleteSubKeyTree(path, false);
            }
        }

        [Fact]
        public void RyRegeditSetsAndChecksAutoRun()
        {
            // the Run key exists on every Windows; Mono's registry starts empty
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
            // RegRoot is static, so its old value is kept here and put back in finally.
            RegistryHive old = RyRegedit.RegRoot;
            RyRegedit.RegRoot = RegistryHive.CurrentUser;
            const string name = "quadaDexLibraryTest_Run";
            try
            {
                Assert.True(RyRegedit.SetAutoRunByPath(true, name, @"C:\a b\t.exe"));
                Assert.True(RyRegedit.IsAutoRunByPath(name, @"C:\a b\t.exe"));
                // Given a command, IsAutoRun compares it with the stored value, and a quoted path
                // in another case with an argument does not match. Given only a name, IsAutoRun
                // checks that the entry exists.
                Assert.False(RyRegedit.IsAutoRun(name, "\"C:\\a b\\T.exe\" q"));
                Assert.True(RyRegedit.IsAutoRun(name));
                Assert.True(RyRegedit.SetAutoRun(false, name, ""));
                Assert.False(RyRegedit.IsAutoRun(name));
                Assert.True(RyRegedit.SetAutoRun(false, name, "")); // removing twice is fine
            }
            finally
            {
                // Cleanup removes the entry even if an assert failed partway through.
                RyRegedit.SetAutoRun(false, name, "");
                RyRegedit.RegRoot = old;
            }
        }

        [Fact]
        public void HotkeyValueTurnsKeysIntoTextAndBack()
        {
            HotkeyValue hk = new HotkeyValue(Keys.Control | Keys.Shift, Keys.F5);
            // ToString spells the keys out. HotKey joins the modifier number and the key code with
            // a plus, Keys.F5 being 116.
            Assert.Equal("Ctrl+Shift+F5", hk.ToString());
            Assert.Equal("6+116", hk.HotKey);
            Assert.Equal(6, hk.Modifiers_Int);

            // Both the numeric form and the spelled-out form load back to the same keys.
            HotkeyValue back = new HotkeyValue(hk.HotKey);
            Assert.Equal(Keys.Control | Keys.Shift, back.Modifiers);
            Assert.Equal(Keys.F5, back.KeyCode);
            back = new HotkeyValue();
            back.LoadHotKeyStr(hk.ToString());
            Assert.Equal(6, back.Modifiers_Int);
            Assert.Equal(Keys.F5, back.KeyCode);

            hk = new HotkeyValue(Keys.Control | Keys.Alt | Keys.LWin, Keys.D1);
            Assert.Equal("Ctrl+Alt+Win+D1", hk.ToString());
            Assert.Equal(11, hk.Modifiers_Int);
            Assert.Equal(12, new HotkeyValue(Keys.Control | Keys.Alt, Keys.A).Chrome_Modifiers);
        }

        [Fact]
        public void HotkeyValueRejectsBadText()
        {
            HotkeyValue hk = new HotkeyValue();
            // A fresh instance has no key: it spells 无热键, HotKey is 0 and IsHotKey is false.
            Assert.Equal("无热键", hk.ToString());
            Assert.Equal("0", hk.HotKey);
            Assert.False(hk.IsHotKey);
            // Each bad text is loaded into the same instance and must leave neither a key code nor
            // modifiers.
            foreach (string bad in new[] { "A", "Ctrl+Ctrl+F5", "Ctrl+Shift+Ctrl+F5", "Foo+F5", "Ctrl+Nokey", "1+2+3+4+5+F5" })
            {
                hk.LoadHotKeyStr(bad);
                Assert.Equal(Keys.None, hk.KeyCode);
                Assert.Equal(0, hk.Modifiers_Int);
            }
            // Short names are understood: Esc means Escape, and PgDn means Keys.Next, the
            // page-down key.
            hk.LoadHotKeyStr("Alt+Esc");
            Assert.Equal(Keys.Escape, hk.KeyCode);
            Assert.Equal(Keys.Alt, hk.Modifiers);
            hk.LoadHotKeyStr("PgDn");
            Assert.Equal(Keys.Next, hk.KeyCode);
            // LoadHotKey reads the numeric form: a non-numeric modifier fails, and a lone code
            // means a key with no modifiers.
            hk.LoadHotKey("x+116");
            Assert.Equal(Keys.None, hk.KeyCode);
            hk.LoadHotKey("116");
            Assert.Equal(Keys.F5, hk.KeyCode);
            Assert.Equal(Keys.None, hk.Modifiers);
        }

        [Fact]
        public void NetworkReadsTheMacsOfThisMachine()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            // There is one entry, and one | separator, for each network interface of the machine.
            Assert.Equal(nics.Length, Network.GetMacByNetworkInterface().Count);
            Assert.Equal(nics.Length, Network.GetMacs().Count(ch => ch == '|'));
            // Only 6-byte addresses are checked, since some interfaces report an address of
            // another length.
            byte[][] macs = nics.Select(n => n.GetPhysicalAddress().GetAddressBytes()).Where(b => b.Length == 6).ToArray();
            foreach (byte[] mac in macs)
            {
                // GetMac parses both the bare 12-digit hex form and the dash-separated form into
                // the same six bytes; ten digits or a non-hex letter gives null.
                Assert.Equal(mac, Network.GetMac(new PhysicalAddress(mac).ToString()));
                Assert.Equal(mac, Network.GetMac(BitConverter.ToString(mac)));
            }
            Assert.Null(Network.GetMac("0011223344"));
            Assert.Null(Network.GetMac("00112233445G"));
            // a wake-up goes to the subnet's broadcast address: here the loopback one, 127.255.255.255
            Assert.Equal(1, Network.WakeUp("127.255.255.1", "001122334455"));
        }

        [Fact]
        public void RedistCheckFindsNoWindowsRuntimes()
        {
            // On a machine without these runtimes every check gives false, whatever architecture
            // choice is passed.
            Assert.False(RedistCheck.IsInstall_VC2019());
            Assert.False(RedistCheck.IsInstall_VC2015(RedistCheck.InstallBit.All));
            Assert.False(RedistCheck.IsInstall_VC2012(RedistCheck.InstallBit.X86));
            Assert.False(RedistCheck.IsInstall_VC2022(RedistCheck.InstallBit.X64));
            Assert.False(RedistCheck.IsInstall_WebView2());
        }
    }
}
