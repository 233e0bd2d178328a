using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using galreNo;
using quadaDex;
using talveVik;

namespace Example
{
    /// <summary>
    /// A short example of the quadaDex library, used as a caller would use it: a lunar date, a
    /// round trip through the XML store, a colour conversion, a row written to and read from a
    /// SQLite database, and the colour dialog.
    /// Usage: Example.exe [date, e.g. 2023-01-22] [colour as r,g,b] [--no-dialog]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string[] input = args.Where(a => !a.StartsWith("--")).ToArray();
            DateTime date = input.Length > 0 ? DateTime.Parse(input[0]) : DateTime.Today;
            string[] rgbText = (input.Length > 1 ? input[1] : "51,76,95").Split(',');
            string folder = Path.Combine(Path.GetTempPath(), "quadaDex-example");
            Directory.CreateDirectory(folder);

            // lunar calendar
            Console.WriteLine("Date:      " + date.ToString("yyyy-MM-dd") + " 星期" + LorvoDor.GetWeekName(date));
            Console.WriteLine("Lunar:     " + ChinaDate.GetChinaDate(date) + " " + ChinaDate.GetChinaHoliday(date) + " " + ChinaDate.GetSolarTerm(date));

            // XML store: saved to a file and read back
            string xmlFile = Path.Combine(folder, "Setting.xml");
            Storage st = new Storage();
            st.SelectNodeBySet();
            st.SetAttrValue("LastDate", date);
            st.SaveToFile(xmlFile);
            Storage st2 = new Storage();
            st2.LoadFromFile(xmlFile);
            st2.SelectNodeBySet();
            Console.WriteLine("Storage:   LastDate=" + st2.GetAttrValue("LastDate", "") + " (" + xmlFile + ")");

            // colour conversion
            ColorRGB rgb = new ColorRGB(rgbText[0].ToInt(), rgbText[1].ToInt(), rgbText[2].ToInt());
            ColorHSV hsv = ColorHelper.RgbToHsv(rgb);
            ColorHSL hsl = ColorHelper.RgbToHsl(rgb);
            Console.WriteLine("Colour:    rgb(" + rgb.R + "," + rgb.G + "," + rgb.B + ") = hsv(" + hsv.H + "," + hsv.S + "," + hsv.V + ") = hsl(" + hsl.H + "," + hsl.S + "," + hsl.L + ")");

            // SQLite: the table is made from the fields, a row is added and the rows are read back
            string dbFile = Path.Combine(folder, "example.dat");
            IDbInterface db = new SQLiteDataProvider();
            if (db.ConnDb(dbFile + "|") == 1)
            {
                RyQuickSQL qsql = new RyQuickSQL("notes");
                qsql.AddField("lunar", ChinaDate.GetChinaDate(date));
                qsql.AddField("addTime", DateTime.Now);
                db.CreateDb(qsql);
                db.Insert(qsql);
                DataSet ds = db.ReadData("select * from notes order by id desc");
                DataRow row = ds.Tables[0].Rows[0];
                Console.WriteLine("SQLite:    " + ds.Tables[0].Rows.Count + " row(s) in " + dbFile + ", newest: id " + row["id"] + ", " + row["lunar"]);
            }
            else
            {
                Console.WriteLine("SQLite:    " + db.GetLastError());
            }
            db.Free();

            // the colour dialog: type a colour (#rrggbb, a name, rgb(), hsl(), ...), then close it
            if (!args.Contains("--no-dialog"))
            {
                using (FrmColorConvert frm = new FrmColorConvert())
                {
                    frm.ShowDialog();
                    Console.WriteLine("Dialog:    " + frm.LblColor.BackColor);
                }
            }
        }
    }
}
