/*
 * Wraps the local database through IDbInterface providers built by CreateDataProvider. Each
 * operation opens its own provider, connects with SQLConnStr, does its work and frees the provider
 * before returning. A Setting table of name/info rows serves as a key-value store: GetSetting and
 * SetSetting read and upsert one row, and GetDbVer/SetDbVer keep the schema version there.
 * CreateTable builds that Setting table, so stored settings depend on it having run against the
 * database.
 */
using System;
using System.Linq;
using System.Data;
using quadaDex;
using talveVik;
using talveVik.DataProvider;

namespace MiveNix
{
    public static class Obvitec_Db
    {
        public static string SQLConnStr = @"<app>\UserDb\myDb.dat|";
        public static DataProviderType dataType = DataProviderType.SQLite;

        /// <summary>
        /// 创建DbInterface Class
        /// </summary>
        /// <returns></returns>
        public static IDbInterface CreateDataProvider()
        {
            return CreateDataProvider(Obvitec_Db.dataType);
        }
        /// <summary>
        /// 创建DbInterface Class
        /// </summary>
        /// <returns></returns>
        public static IDbInterface CreateDataProvider(DataProviderType dataProviderType)
        {
            // Only SQLite is mapped; any other type falls through and yields null.
            switch (dataProviderType)
            {
                case DataProviderType.SQLite:
                    return new SQLiteDataProvider();
            }
            return null;
        }

        #region
        private static void CreateTable(DataProviderType dataType, string ConnStr)
        {
            IDbInterface dataProvider = CreateDataProvider(dataType);//数据操作对象
            // ConnDb returning 1 counts as connected; on any other value no tables are created,
            // but the provider is still freed.
            if (dataProvider.ConnDb(ConnStr) == 1)
            {
                RyQuickSQL qsql = new RyQuickSQL("test1");
                qsql.AddField("addTime", DateTime.Now);
                qsql.AddField("editTime", DateTime.Now);
                dataProvider.CreateDb(qsql);
                // Clearing and renaming reuses the same builder, so Setting gets only the name and
                // info fields, not test1's time fields.
                qsql.Clear();
                qsql.TableName = "Setting";
                qsql.AddField("name", "");
                qsql.AddField("info", "");
                dataProvider.CreateDb(qsql);
            }
            dataProvider.Free();
        }
        #endregion

        #region
        #region private
        private static int SetSetting(string name, string info)
        {
            IDbInterface dataProvider = CreateDataProvider(Obvitec_Db.dataType);//数据操作对象
            if (dataProvider.ConnDb(SQLConnStr) == 1)
            {
                RyQuickSQL qsql = new RyQuickSQL(@"Setting");
                qsql.AddField("name", name);
                qsql.AddField("info", info);
                // Updates the row whose name matches, doubling single quotes so a name like a'b
                // becomes 'a''b' inside the literal.
                int result = dataProvider.ExecuteNonQuery(qsql.GetUpdateSQL() + @" where name='" + (name ?? "").Replace("'", "''") + @"'", qsql);
                // Zero rows updated means the key is new, so it is inserted instead; either way
                // the result is the affected row count.
                if (result == 0)
                {
                    result = dataProvider.ExecuteNonQuery(qsql.GetInsertSQL(), qsql);
                }
                dataProvider.Free();
                return result;
            }
            else
            {
                dataProvider.Free();
                // -1000 marks a failed connection, kept apart from row counts.
                return -1000;
            }
        }

        private static string GetSetting(string name, string defValue)
        {
            DataProvider myDBInfo = new DataProvider();//数据操作辅助对象
            IDbInterface dataProvider = CreateDataProvider(Obvitec_Db.dataType);//数据操作对象
            string value = defValue;
            if (dataProvider.ConnDb(SQLConnStr) == 1)
            {
                DataSet myDS = dataProvider.ReadData(@"select * from Setting where name='" + (name ?? "").Replace("'", "''") + @"'");
                // Only the first matching row is read; with no row or a failed connection,
                // defValue is returned unchanged.
                if (myDBInfo.HaveData(myDS) == true)
                {
                    DataRow myRow = myDS.Tables[0].Rows[0];
                    value = myRow["info"].ToString();
                }
            }
            dataProvider.Free();
            return value;
        }
        #endregion

        #region 数据库版本
        /// <summary>
        /// 获取数据库版本
        /// </summary>
        /// <returns></returns>
        public static int GetDbVer()
        {
            // A database with no dbVer entry reports version 1.
            string value = GetSetting("dbVer", "1");
            return value.ToInt();
        }

        /// <summary>
        /// SetDbVer
        /// </summary>
        /// <param name="DbVer"></param>
        /// <returns></returns>
        public static int SetDbVer(int DbVer)
        {
            return SetSetting("dbVer", DbVer.ToString());
        }

        #endregion

        #endregion

        /// <summary>
        /// 新建表格
        /// </summary>
        public static void CreateTable()
        {
            CreateTable(Obvitec_Db.dataType, SQLConnStr);
        }
    }
}
