/*
 * Exercises Ini's writing, typed reading, listing and deleting of INI keys, and the rest and work
 * marks that ChinaCalendar shows from a holiday INI file. Each test instance gets its own
 * temporary folder, made in the constructor and removed with its contents in Dispose. Calendar
 * marks are read through Mark, which reaches ChinaCalendar's private cell list by reflection.
 * Renaming those private members therefore breaks these tests at run time, not at compile time.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using galreNo;
using quadaDex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// INI files (Ini, through the kernel32 stand-in) and the holiday marks of the calendar tab.
    /// </summary>
    public class IniTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"));

        public IniTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void IniWritesReadsListsAndDeletes()
        {
            // The conf folder does not exist yet, and the writes that follow still succeed, so Ini
            // creates the path as it writes.
            Ini ini = new Ini(Path.Combine(dir, "conf", "app.ini"));
            ini.WriteIni("Main", "Name", "张三");
            ini.WriteIni("Main", "Count", 42);
            ini.WriteIni("Main", "Big", 1234567890123L);
            ini.WriteIni("Main", "Price", 9.5m);
            ini.WriteIni("Main", "Rate", 0.25);
            ini.WriteIni("Main", "On", true);
            ini.WriteIni("Other", "Key", "v");

            Assert.Equal("张三", ini.ReadIni("Main", "Name"));
            // The default's type picks the typed overload. The two extra numbers add a range, 1 to
            // 100, and 42 lies inside it.
            Assert.Equal(42, ini.ReadIni("Main", "Count", 0));
            Assert.Equal(42, ini.ReadIni("Main", "Count", 1, 100, 0));
            Assert.Equal("1234567890123", ini.ReadIni("Main", "Big", "x"));
            // Decimals and doubles read back as text in the current culture's format, so the
            // expected strings come from ToString as well.
            Assert.Equal(9.5m.ToString(), ini.ReadIni("Main", "Price"));
            Assert.Equal(0.25.ToString(), ini.ReadIni("Main", "Rate"));
            Assert.True(ini.ReadIni("Main", "On", false));

            // Keys are listed in the order they were first written; GetAllKeysAndValue gives
            // key=value strings in the same order.
            Assert.Equal(new[] { "Name", "Count", "Big", "Price", "Rate", "On" }, ini.GetKey("Main"));
            Assert.Equal(new[] { "Key=v" }, ini.GetAllKeysAndValue("Other"));
            Assert.Equal("Name=张三", ini.GetAllKeysAndValue("Main")[0]);
            Assert.Equal(new[] { "Main", "Other" }, ini.GetAllSectionNames());

            ini.DelKey("Main", "Count");
            ini.DelSection("Other");
            // Deleting one key leaves the rest in their order, and deleting a section removes it
            // from the section list.
            Assert.Equal(new[] { "Name", "Big", "Price", "Rate", "On" }, ini.GetKey("Main"));
            Assert.Equal(new[] { "Main" }, ini.GetAllSectionNames());
        }

        [Fact]
        public void CalendarMarksRestAndWorkDaysOfItsFolder()
        {
            // The file is named for the year being shown, with month-day keys under [date]. 1001=1
            // gives the rest mark 休, 1010=-1 the work mark 班, and a day with no key shows no mark.
            File.WriteAllText(Path.Combine(dir, "2026.ini"), "[date]\n1001=1\n1010=-1\n");
            ChinaCalendar cal = new ChinaCalendar();
            cal.HolidayFolder = dir;
            cal.DateTime = new DateTime(2026, 10, 1);
            Assert.Equal("休", Mark(cal, new DateTime(2026, 10, 1)));
            Assert.Equal("班", Mark(cal, new DateTime(2026, 10, 10)));
            Assert.Null(Mark(cal, new DateTime(2026, 10, 8)));

            // the program's calendar tab reads the file shipped in its own SysDb folder
            using (MiveNix.Form1 tab = new MiveNix.Form1())
            {
                // Show creates the form's controls so the calendar can be found. Single fails
                // unless exactly one ChinaCalendar sits directly on the form.
                tab.Show();
                ChinaCalendar own = tab.Controls.OfType<ChinaCalendar>().Single();
                own.DateTime = new DateTime(2026, 1, 4);
                // This mark comes from the holiday file in the program's own folder, not from dir.
                Assert.Equal("班", Mark(own, new DateTime(2026, 1, 4)));
            }
        }

        [Fact]
        public void MissingOrNonNumberGivesDefault()
        {
            Ini none = new Ini(Path.Combine(dir, "none.ini"));
            // Reading from a file that was never written gives the defaults, and the last assert
            // shows it does not create the file.
            Assert.Equal("d", none.ReadIni("s", "k", "d"));
            Assert.Equal(5, none.ReadIni("s", "k", 5));
            Assert.Empty(none.GetAllSectionNames());
            Assert.False(File.Exists(Path.Combine(dir, "none.ini")));

            Ini ini = new Ini(Path.Combine(dir, "a.ini"));
            ini.WriteIni("s", "text", "abc");
            ini.WriteIni("s", "n", 99);
            // Text that is no number, a missing key, and 99 outside 1 to 10 all give the default
            // 5. Reading abc as a bool returns true, the default that was passed.
            Assert.Equal(5, ini.ReadIni("s", "text", 5));
            Assert.Equal(5, ini.ReadIni("s", "missing", 5));
            Assert.Equal(5, ini.ReadIni("s", "n", 1, 10, 5));
            Assert.True(ini.ReadIni("s", "text", true));
        }

        /// <summary>
        /// The 休/班 mark shown on the calendar cell of date, or null when it has none.
        /// </summary>
        private static string Mark(ChinaCalendar cal, DateTime date)
        {
            // list_lunar is a private field holding the calendar's day cells. Each cell has a
            // public Date property and a private LblState label.
            var cells = (IList)typeof(ChinaCalendar).GetField("list_lunar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cal);
            foreach (object cell in cells)
            {
                if ((DateTime)cell.GetType().GetProperty("Date").GetValue(cell) == date)
                {
                    Label state = (Label)cell.GetType().GetField("LblState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cell);
                    // A hidden label counts as no mark, so a day can have a cell and still give
                    // null.
                    return state.Visible ? state.Text : null;
                }
            }
            return null;
        }
    }
}
