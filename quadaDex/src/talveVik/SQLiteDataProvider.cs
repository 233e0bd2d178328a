/*
 * Provides SQLite database access through a ClsDb wrapper. It opens the file from a
 * path-and-password string, runs parameterized reads and writes on the wrapper's connection,
 * builds count and paging queries, and creates or extends tables from a field list. Reads and
 * writes catch exceptions, store the message for GetLastError and return an empty DataSet or -1
 * instead of throwing. Parameters come either from the internal list filled by AddParameter, which
 * GetCount uses, or from a RyQuickSQL's field and parameter lists; both become SQLiteParameter
 * objects named with a single leading @. CreateDb picks column types from the runtime type of each
 * sample value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace talveVik
{
    /// <summary>
    /// SQLite数据库操作类
    /// </summary>
    public class SQLiteDataProvider : IDbInterface
    {
        /// <summary>
        /// Set by BeginTransaction and used by Commit, so BeginTransaction must be called first.
        /// </summary>
        private SQLiteTransaction tr;
        /// <summary>
        /// Holds the message of the last caught exception; success does not clear it, so it may
        /// describe an earlier call.
        /// </summary>
        private string error_text = "";


        public string GetLastError()
        {
            return error_text;
        }


        private readonly ClsDb myDb = new ClsDb();
        /// <summary>
        /// Result of the last ConnDb call; CloseDb sets it back to 0.
        /// </summary>
        public int IsOpened { get; private set; } = 0;
        /// <summary>
        /// Named values added by AddParameter and read by GetCount and GetParameter(); they stay
        /// until ClearParameter or Free clears them.
        /// </summary>
        private readonly List<SQLIitem> list_param=new List<SQLIitem>();
        /// <summary>
        /// 连接数据
        /// </summary>
        /// <param name="sql">连接字符窜| 后面是 密码</param>
        /// <returns>成功返回1 否则返回小于0</returns>
        public int ConnDb(string sql)
        {
            // Only the first '|' separates the path from the password, so the password may itself
            // contain '|'.
            string[] ar = sql.Split(new char[] { '|' }, 2);

            // With no '|', the whole string is the path and the password is empty;
            // "<app>\data.db|abc" becomes data.db under the startup folder with password abc.
            if (ar.Length==1)
            {
                IsOpened = myDb.ConnDb(sql.Replace("<app>", Application.StartupPath), "");
                return IsOpened;
            }
            else
            {
                IsOpened=myDb.ConnDb(ar[0].Replace("<app>", Application.StartupPath), ar[1]);
                return IsOpened;
            }

        }

        public int CloseDb() {
            myDb.CloseDb();
            // Always reports 1; exceptions from the wrapper are not caught here.
            IsOpened = 0;
            return 1;
        }

        // 在数据库中获取数据量
        public int GetCount(string tableName, string wheresql) {
            string wheres = "";
            if (wheresql != "") {
                wheres = " where " + wheresql;
            }
            string readsql = "select count(*) from " + tableName + wheres;
            // Uses the AddParameter list, so any @name in wheresql must have been added
            // beforehand.
            SQLiteParameter[] myp = (SQLiteParameter[]) GetParameter();
            string[] ss = this.myDb.ExecuteSQL(readsql,myp, "0");
            // The first string returned is converted to the count.
            return Convert.ToInt32(ss[0]);
        }

        public int ChangePwd(string newPwd) {
            myDb.ChangePwd(newPwd);
            return 1;
        }
        public void AddParameter(string name, object value) {
            list_param.Add(new SQLIitem(name, value));
        }

        /// <summary>
        /// Both arguments are ignored, and the whole list is cleared.
        /// </summary>
        public void ClearParameter(object name, object value) {
            this.list_param.Clear();
        }

        public object[] GetParameter() {
            SQLiteParameter[] sparr = new SQLiteParameter[this.list_param.Count];
            for (int i = 0; i < this.list_param.Count; i++) {
                SQLIitem item = this.list_param[i];
                // A leading '@' and '[' and a trailing ']' are stripped before one '@' is added,
                // so "[name]", "@name" and "@[name]" all become "@name".
                sparr[i] = new SQLiteParameter("@" + item.Field.TrimStart(new char[1] {
                    '@'
                }).TrimStart(new char[1] {
                    '['
                }).TrimEnd(new char[1] {
                    ']'
                }), item.value);
            }
            return sparr;
        }

        public object[] GetParameter(RyQuickSQL mySQL) {
            // Field values fill the front of the array and extra parameters follow: 3 fields and 2
            // parameters give 5 entries, at indexes 0-2 and 3-4.
            SQLiteParameter[] sparr = new SQLiteParameter[mySQL.List.Count + mySQL.List_param.Count];
            for (int i = 0; i < mySQL.List.Count; i++) {
                SQLIitem item = mySQL.List[i];
                sparr[i] = new SQLiteParameter("@" + item.Field.TrimStart(new char[1] {
                    '@'
                }).TrimStart(new char[1] {
                    '['
                }).TrimEnd(new char[1] {
                    ']'
                }), item.value);
            }
            for (int i = mySQL.List.Count; i < mySQL.List.Count + mySQL.List_param.Count; i++) {
                // Subtracting the field count maps i back to an index in List_param.
                SQLIitem item = mySQL.List_param[i - mySQL.List.Count];
                sparr[i] = new SQLiteParameter("@" + item.Field.TrimStart(new char[1] {
                    '@'
                }).TrimStart(new char[1] {
                    '['
                }).TrimEnd(new char[1] {
                    ']'
                }), item.value);
            }
            return sparr;
        }

        public string GetPageSQL(string tableName, string wheresql, string orderSQL) {
            return GetPageSQL("*", tableName, wheresql, orderSQL);
        }

        public string GetPageSQL2(string tableName, string wheresql, string orderSQL) {
            return "";
        }


        public string GetPageSQL(string field, string tableName, string wheresql, string orderSQL) {

            string wheres = "";
            if (wheresql != "") {
                wheres = " where " + wheresql;
            }
            string orderby = "";
            if (orderSQL != "") {
                orderby = " " + orderSQL;
            }
            // {pagesize} and {recordnum} stay as placeholders for the caller to fill, and orderSQL
            // must include its own "order by"; table t, where a=1 and "order by id" give "select *
            // from t where a=1 order by id limit {pagesize} offset {recordnum}".
            return "select " + field + " from " + tableName + wheres + orderby + " limit {pagesize} offset {recordnum}";
        }

        public string GetPageSQL2(string field, string tableName, string wheresql, string orderSQL) {
            return "";
        }

        public bool ContainsData(string sql, object[] Parameter) {
            DataSet ds = ReadData(sql, Parameter);
            // A failed read returns an empty DataSet, so an error and an empty result both give
            // false.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
                return true;
            }
            return false;
        }

        public DataSet ReadData(string sql, object[] Parameter) {
            try {
                using SQLiteCommand m_cmd = myDb.SQLite_cn.CreateCommand();
                //加入参数，实现参数化查询。
                m_cmd.Parameters.Clear();
                // The array is expected to hold SQLiteParameter objects, such as those
                // GetParameter builds.
                if (Parameter != null) m_cmd.Parameters.AddRange(Parameter);
                m_cmd.CommandText = sql;
                // The adapter and the command are disposed also when Fill throws.
                using SQLiteDataAdapter Da = new SQLiteDataAdapter(m_cmd);
                DataSet Ds = new DataSet();
                Da.Fill(Ds);
                return Ds;
            }
            catch(Exception ex) {
                this.error_text=ex.Message;
                // Errors give a DataSet with no tables rather than null, so callers must check
                // Tables.Count before indexing.
                return new DataSet();
            }
        }

        public DataSet ReadData(string sql, RyQuickSQL mySQL) {
            return ReadData(sql, GetParameter(mySQL));
        }

        public DataSet ReadData(string sql) {
            object[] Parameter = null;
            return ReadData(sql, Parameter);
        }

        public DataSet ReadData(string tableName, string id) {
            // This overload binds the id as a parameter; the int overload writes the number into
            // the SQL text.
            object[] Parameter = new object[] { new SQLiteParameter("@id", id) };
            return ReadData("select * from " + tableName + " where id=@id", Parameter);
        }
        public DataSet ReadData(string tableName,int id )
        {
            object[] Parameter = null;
            return ReadData("select * from " + tableName + " where id=" + id.ToString(), Parameter);
        }
        /// <summary>
        /// 执行CRUD操作 返回大于等于 0,成功，小于0失败
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="Parameter"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql, object[] Parameter)
        {
            try
            {
                using SQLiteCommand m_cmd = myDb.SQLite_cn.CreateCommand();
                //加入参数，实现参数化查询。

                m_cmd.Parameters.Clear();
                if (Parameter != null) m_cmd.Parameters.AddRange(Parameter);
                m_cmd.CommandText = sql;
                // Returns the affected row count, so 0 means the statement ran but changed
                // nothing.
                return m_cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                error_text = ex.Message;
                return -1;
            }
        }


        /// <summary>
        /// 插入记录
        /// 更新记录
        /// </summary>
        /// <param name="mySQL">要操作的 fields和数据值</param>
        /// <param name="wheresql">修改记录时,where 后面的条件</param>
        /// <param name="IsAdd">真，插入新记录。true 新增，false修改记录</param>
        /// <returns>成功>=0  失败小于0值</returns>
        public int ExecuteNonQuery(RyQuickSQL mySQL,string wheresql,bool IsAdd)
        {
            if (IsAdd){
                // The insert and its parameter values both come from mySQL, so GetInsertSQL must
                // name the same @fields that GetParameter(mySQL) produces.
                return ExecuteNonQuery(mySQL.GetInsertSQL(),mySQL);
            }
            else{
                // An update without a condition is refused with -1 before any SQL runs.
                if (wheresql.Length == 0) {
                    return -1;
                }
                return ExecuteNonQuery( mySQL.GetUpdateSQL()+" where "+wheresql,mySQL);
            }
        }

        public int Insert(RyQuickSQL mySQL) {
            return ExecuteNonQuery(mySQL.GetInsertSQL(), mySQL);
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="mySQL"></param>
        /// <param name="wheresql"></param>
        /// <returns></returns>
        public int Update(RyQuickSQL mySQL, string wheresql) {
            // Same guard as the IsAdd=false path of ExecuteNonQuery: an empty condition gives -1.
            if (wheresql.Length == 0) {
                return -1;
            }
            return ExecuteNonQuery(mySQL.GetUpdateSQL() + " where " + wheresql, mySQL);
        }

        public int ExecuteNonQuery(string sql, RyQuickSQL mySQL) {
            return ExecuteNonQuery(sql, GetParameter(mySQL));
        }

        public int ExecuteNonQuery(string sql) {
            object[] Parameter = null;
            return ExecuteNonQuery(sql, Parameter);
        }
        public void BeginTransaction()
        {
            // Started on the shared connection, so commands created on it afterwards run inside it
            // until Commit.
            tr = this.myDb.SQLite_cn.BeginTransaction();
        }
        public void Commit()
        {
            tr.Commit();
        }

        public int DelById(string tableName, string id)
        {
            // The string id is converted with -1 as the fallback argument to ToInt, then deleted
            // like an int id.
            return DelById(tableName,quadaDex.VarExtension.ToInt( id,-1));
        }
        public int DelById(string tableName, int id)
        {
            object[] Parameter = null;
            return ExecuteNonQuery("delete from " + tableName +" where id="+id.ToString(), Parameter);
        }

        /// <summary>
        /// 创建数据表
        /// </summary>
        /// <param name="mySQL">表名及字段，字段类型由值的类型决定</param>
        /// <returns>创建了表或补充了字段时返回1，失败时返回-1，否则返回0</returns>
        public int CreateDb(RyQuickSQL mySQL)
        {
            //判断是否存在数据表。
            bool exist;
            // This query runs outside any try; on a closed connection or other failure the
            // exception reaches the caller, and the using disposes the command.
            using SQLiteCommand m_cmd = myDb.SQLite_cn.CreateCommand();
            m_cmd.Parameters.Clear();
            m_cmd.Parameters.AddWithValue("@name", mySQL.TableName);
            // Counts entries named like the table in SQLite's schema table; 0 means the table must
            // be created.
            m_cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master where type='table' and name=@name";
            if (Convert.ToInt32(m_cmd.ExecuteScalar()) == 0)
            {
                exist = false;
            }
            else
            {
                exist = true;
            }
            if (exist)
            {
                //如果存在，判断字段是否完全
                DataSet ds = ReadData("select * from " + mySQL.TableName + " limit 1");

                bool isRe = false;
                bool isFailed = false;
                for (int i = 0; i < mySQL.List.Count; i++) {
                    SQLIitem item = mySQL.List[i];
                    // The lookup drops the brackets, so a name written as "[x]" matches column "x".
                    if (ds.Tables[0].Columns.Contains(item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }))) {
                        continue;
                    }
                    // Set for every missing field, even one whose value type yields no column
                    // definition.
                    isRe = true;
                    string fieldsql = "";
                    // The SQL type depends on the runtime type of the sample value (bool is stored as
                    // an integer, decimal as a float); any other type leaves fieldsql empty.
                    if (item.value is string) {
                        fieldsql = "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] TEXT COLLATE NOCASE";
                    }
                    else if (item.value is Int32 || item.value is Int64 || item.value is bool) {
                        fieldsql = "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] INTEGER DEFAULT 0";
                    }
                    else if (item.value is Double || item.value is float || item.value is decimal) {
                        fieldsql = "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] FLOAT DEFAULT 0";
                    }
                    else if (item.value is DateTime) {
                        fieldsql = "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] DATETIME";
                    }
                    else if (item.value is byte[]) {
                        fieldsql = "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] BLOB";
                    }

                    try {
                        object[] Parameter = null;
                        // ExecuteNonQuery catches its own errors and returns -1, so this catch
                        // never runs; a failed ALTER makes the call return -1.
                        if (ExecuteNonQuery("ALTER TABLE " + mySQL.TableName + " ADD COLUMN " + fieldsql, Parameter) < 0) { isFailed = true; }
                    }
                    catch (Exception) { 
                    }
                }
                    // A failed ALTER gives -1; otherwise the result is 1 if any column was
                    // missing, else 0.
                    return isFailed ? -1 : isRe ? 1 : 0;
            }
            else
            {
                //创建数据表,INTEGER PRIMARY KEY 代表一个长整形autoincrement ，注意: AutoIncrement时记得把 @ID 条件去掉，
                string sql = @"CREATE TABLE " + mySQL.TableName + " (" +
                        "[ID] INTEGER PRIMARY KEY,";  //INTEGER PRIMARY KEY 代表自动为1的整形ID
                // [ID] is always the first column, and each field of a supported type appends a
                // bracketed column ending in a comma.
                for (int i = 0; i < mySQL.List.Count; i++)
                {
                    SQLIitem item = mySQL.List[i];
                    if (item.value is string) { 
                        sql += "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] TEXT COLLATE NOCASE,";
                    }
                    else if (item.value is Int32 || item.value is Int64 || item.value is bool) { 
                        sql += "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] INTEGER DEFAULT 0,";
                    }
                    else if (item.value is Double || item.value is float || item.value is decimal) { 
                        sql += "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] FLOAT DEFAULT 0,";
                    }
                    else if (item.value is DateTime) {
                        sql += "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] DATETIME,";
                    }
                    else if (item.value is byte[]) { 
                        sql += "[" + item.Field.TrimStart(new char[] { '[' }).TrimEnd(new char[] { ']' }) + "] BLOB,";
                    }
                }

                // Removes the final comma; if no field had a supported type, only the ID column is
                // created. A failed CREATE returns -1.
                if (ExecuteNonQuery(sql.Substring(0, sql.Length - 1) + ")") < 0) { return -1; }

                // Reports 1 for a created table, matching the return value CreateDb gives for an
                // extended one.
                return 1;
            }
        }

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Free()
        {
            // Clears pending parameters before closing, so a later GetCount does not reuse old
            // values.
            list_param.Clear();
            myDb.CloseDb();
        }
    }
}
