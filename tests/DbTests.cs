/*
 * Runs the same data operations against the SQLite and MySQL providers and checks the SQL Server
 * provider's connection failure. It also tests error returns and messages, the settings database
 * and the settings file. CommonJobs holds the shared sequence, and its steps depend on one
 * another: later reads expect the ages set by earlier updates, and the page and delete steps
 * expect exactly two rows. Tests that change a static setting save the old value and restore it in
 * a finally block, where their temporary files are deleted too.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using MiveNix;
using talveVik;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Database providers (SQLite, MySQL on the MariaDB that run.sh starts, SQL Server's
    /// failure path), the settings database, LoadSetting.
    /// </summary>
    public class DbTests
    {
        private static string TempFile(string ext)
        {
            // A Guid in "N" form, 32 hex digits without hyphens, keeps each name unique; an empty
            // ext gives a name that is used as a directory.
            return Path.Combine(Path.GetTempPath(), "dbtest_" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// The operations both providers share, on a table "people" with name and age.
        /// </summary>
        private static void CommonJobs(IDbInterface db)
        {
            RyQuickSQL q = new RyQuickSQL("people");
            q.AddField("name", "Ann");
            q.AddField("age", 30);
            // Insert returns the number of rows affected, 1 here.
            Assert.Equal(1, db.Insert(q));
            q.Clear();
            q.AddField("name", "Bob");
            q.AddField("age", 40);
            // ExecuteNonQuery with true also inserts, so Bob becomes the second row.
            Assert.Equal(1, db.ExecuteNonQuery(q, "", true));
            q.Clear();
            q.AddField("age", 31);
            // Update applies the where text as given, moving Ann from 30 to 31.
            Assert.Equal(1, db.Update(q, "name='Ann'"));
            q.Clear();
            q.AddField("age", 41);
            // With false the same call updates instead, moving Bob from 40 to 41.
            Assert.Equal(1, db.ExecuteNonQuery(q, "name='Bob'", false));

            // List_param supplies @age = 35 to the hand-written query, and only Bob at 41 is above
            // it.
            DataSet ds = db.ReadData("select * from people where age>@age order by age", new RyQuickSQL("people") { List_param = { new SQLIitem("age", 35) } });
            Assert.Equal("Bob", ds.Tables[0].Rows[0]["name"]);
            // Ann's id is read back rather than assumed. Both ReadData overloads by id, int and
            // string, must then find her row.
            int annId = Convert.ToInt32(db.ReadData("select id from people where name='Ann'").Tables[0].Rows[0][0]);
            Assert.Equal(31, Convert.ToInt32(db.ReadData("people", annId).Tables[0].Rows[0]["age"]));
            Assert.Equal("Ann", db.ReadData("people", annId.ToString()).Tables[0].Rows[0]["name"]);

            // A parameter added to the provider is used by the next GetCount. ClearParameter
            // removes it before the count of all rows, 2.
            db.AddParameter("@minAge", 35);
            Assert.Equal(1, db.GetCount("people", "age>@minAge"));
            db.ClearParameter(null, null);
            Assert.Equal(2, db.GetCount("people", ""));
            Assert.True(db.ContainsData("select * from people where name='Bob'", null));
            Assert.False(db.ContainsData("select * from people where name='Cy'", null));

            // The page SQL holds {pagesize} and {recordnum} slots. In age order (Ann 31, Bob 41),
            // page size 1 and record number 1 return only Bob, the second row.
            string page = db.GetPageSQL("people", "", "order by age").Replace("{pagesize}", "1").Replace("{recordnum}", "1");
            Assert.Equal("Bob", db.ReadData(page).Tables[0].Rows[0]["name"]);

            // After the delete inside the transaction and the Commit, one row, Bob, remains.
            db.BeginTransaction();
            Assert.Equal(1, db.DelById("people", annId.ToString()));
            db.Commit();
            Assert.Equal(1, db.GetCount("people", ""));
            db.Free();
        }

        [Fact]
        public void SqliteProviderCreatesTableAddsColumnAndRunsTheOperations()
        {
            string file = TempFile(".db");
            try
            {
                SQLiteDataProvider db = new SQLiteDataProvider();
                // The connection string is the file path followed by '|', and ConnDb returns 1 on
                // success.
                Assert.Equal(1, db.ConnDb(file + "|"));
                RyQuickSQL q = new RyQuickSQL("people");
                q.AddField("name", "");
                // The first CreateDb creates people with name and returns 1. The second finds the
                // new age field, adds it as a column and also returns 1. The third has nothing to
                // add and returns 0.
                Assert.Equal(1, db.CreateDb(q));
                q.AddField("age", 0);
                Assert.Equal(1, db.CreateDb(q));
                Assert.Equal(0, db.CreateDb(q));
                Assert.True(db.ReadData("select * from people").Tables[0].Columns.Contains("age"));
                CommonJobs(db);
            }
            finally
            {
                // The database file is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void MySqlProviderCreatesTablesKeepsEveryValueTypeAndRunsTheOperations()
        {
            // The connection string comes from the environment, and the test fails rather than
            // skips when it is missing.
            string conn = Environment.GetEnvironmentVariable("TEST_MYSQL");
            Assert.False(string.IsNullOrEmpty(conn), "TEST_MYSQL is not set (tests/run.sh starts MariaDB)");
            MySqlDataProvider db = new MySqlDataProvider();
            Assert.Equal(1, db.ConnDb(conn));
            // "@v :=" is a user variable, which needs the Allow User Variables that ConnDb adds.
            Assert.Equal("2", db.ReadData("select @v := 2 as v").Tables[0].Rows[0]["v"].ToString());
            // Dropping both tables lets each run start empty, so the read by id 2 below finds the
            // second insert.
            db.ExecuteNonQuery("drop table if exists made, people");

            DateTime dt = new DateTime(2024, 6, 10, 8, 30, 15);
            RyQuickSQL q = new RyQuickSQL("made");
            q.AddField("s", "甲辰年 五月初五");
            // This field is added through the three-argument SQLIitem constructor, beside the
            // plain AddField ones.
            q.List.Add(new SQLIitem("s20", "端午", 20));
            // 3000000000 is beyond the Int32 range, so it must come back as a long.
            q.AddField("i", 3000000000L);
            q.AddField("d", 0.1);
            q.AddField("dt", dt);
            q.AddField("b", new byte[] { 0, 1, 255 });
            // Unlike SQLite's first call, this provider returns 0 when CreateDb makes the table.
            Assert.Equal(0, db.CreateDb(q));
            Assert.Equal(1, db.Insert(q));
            Assert.Equal(1, db.Insert(q));
            DataRow row = db.ReadData("made", 2).Tables[0].Rows[0];
            // Each value must come back with its own CLR type and exact value, including the
            // Chinese text and the DateTime to the second.
            Assert.Equal(("甲辰年 五月初五", "端午", 3000000000L, 0.1, dt), ((string)row["s"], (string)row["s20"], (long)row["i"], (double)row["d"], (DateTime)row["dt"]));
            Assert.Equal(new byte[] { 0, 1, 255 }, (byte[])row["b"]);

            RyQuickSQL people = new RyQuickSQL("people");
            people.AddField("name", "");
            people.AddField("age", 0);
            Assert.Equal(0, db.CreateDb(people));
            CommonJobs(db);
        }

        [Fact]
        public void SqlServerConnectToClosedPortFailsWithReason()
        {
            // Binding to port 0 takes a free port, and stopping the listener leaves nothing
            // listening there, so the connection attempt is refused.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            SqlDataProvider db = new SqlDataProvider();
            // Connect Timeout=3 keeps the failure short, and ConnDb returns -1.
            Assert.Equal(-1, db.ConnDb("Data Source=127.0.0.1," + port + ";Initial Catalog=test;User ID=sa;Password=x;Connect Timeout=3"));
            // After the failed connect, ReadData returns a DataSet with no tables and leaves a
            // message for GetLastError.
            Assert.Empty(db.ReadData("select 1").Tables);
            Assert.NotEqual("", db.GetLastError());
            db.Free();
        }

        [Fact]
        public void ErrorPathsReturnFailureAndKeepTheMessage()
        {
            string file = TempFile(".db");
            try
            {
                SQLiteDataProvider db = new SQLiteDataProvider();
                // Here the path has no trailing '|', and the connection still succeeds.
                Assert.Equal(1, db.ConnDb(file));
                db.ExecuteNonQuery("create table t (id INTEGER PRIMARY KEY, name TEXT)");
                RyQuickSQL q = new RyQuickSQL("t");
                q.AddField("name", "x");
                Assert.Equal(1, db.Insert(q));
                // An update with an empty where condition returns -1, through Update and through
                // ExecuteNonQuery with false alike, although the insert worked.
                Assert.Equal(-1, db.Update(q, ""));
                Assert.Equal(-1, db.ExecuteNonQuery(q, "", false));

                // A bad query gives a DataSet with no tables, and the error message names the
                // missing table.
                DataSet ds = db.ReadData("select * from no_such_table");
                Assert.Empty(ds.Tables);
                Assert.Contains("no_such_table", db.GetLastError());
                db.Free();
                // A path inside a directory that does not exist makes ConnDb return -1.
                Assert.Equal(-1, new SQLiteDataProvider().ConnDb(Path.Combine(file + "_missing_dir", "x.db")));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SettingsDatabaseCreatesTablesAndKeepsOneDbVerRow()
        {
            string file = TempFile(".dat");
            // The static connection string is saved here and restored in finally, so other tests
            // keep theirs.
            string old = Obvitec_Db.SQLConnStr;
            Obvitec_Db.SQLConnStr = file + "|";
            try
            {
                Obvitec_Db.CreateTable();
                // A fresh settings database starts at version 1.
                Assert.Equal(1, Obvitec_Db.GetDbVer());
                Obvitec_Db.SetDbVer(3);
                Assert.Equal(3, Obvitec_Db.GetDbVer());
                // Setting the version twice must update the one dbVer row, not add a second one.
                Obvitec_Db.SetDbVer(4);
                Assert.Equal(4, Obvitec_Db.GetDbVer());

                SQLiteDataProvider db = new SQLiteDataProvider();
                db.ConnDb(file);
                // Both tables expected after CreateTable, Setting and test1, are listed in
                // sqlite_master.
                Assert.Equal(2, db.GetCount("sqlite_master", "type='table' and name in ('Setting','test1')"));
                Assert.Equal(1, db.GetCount("Setting", "name='dbVer'"));
                db.Free();
            }
            finally
            {
                Obvitec_Db.SQLConnStr = old;
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadSettingReadsHideByCloseBtn()
        {
            string dir = TempFile("");
            string old = Soft_ConstInfo.UserDataFolder;
            Directory.CreateDirectory(dir);
            // Setting.dat holds one list element whose HideByCloseBtn attribute is 1.
            File.WriteAllText(Path.Combine(dir, "Setting.dat"), "<root><list id=\"Setting\" HideByCloseBtn=\"1\" /></root>");
            Soft_ConstInfo.UserDataFolder = dir;
            try
            {
                // The flag is cleared first so that only LoadSetting can turn it on, and cleared
                // again in finally for the tests that follow.
                Public_Config.HideByCloseBtn = false;
                Public_Config.LoadSetting();
                Assert.True(Public_Config.HideByCloseBtn);
            }
            finally
            {
                Soft_ConstInfo.UserDataFolder = old;
                Public_Config.HideByCloseBtn = false;
                Directory.Delete(dir, true);
            }
        }
    }
}
