/*
 * Implements IDbInterface for MySQL on top of one private ClsMySQLDb, whose SQL_cn connection
 * every command here uses. ConnDb makes sure the connection string allows user variables, then
 * opens the connection and records the result in IsOpened. ReadData and ExecuteNonQuery catch
 * exceptions into error_text, which GetLastError returns; errors from ClsMySQLDb calls such as
 * GetCount arrive in the same field through its OnError event. Parameters come either from the
 * list filled by AddParameter or from an RyQuickSQL object, and become MySqlParameter objects
 * named with a single '@'. Insert, Update and CreateDb build SQL text from RyQuickSQL and run it
 * through ExecuteNonQuery.
 */
using System;
using quadaDex;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using System.Windows.Forms;


namespace talveVik
{
    /// <summary>
    /// SQL数据库提供者
    /// </summary>
    public class MySqlDataProvider : IDbInterface
    {
        /// <summary>
        /// This holds the last error message; a later successful call leaves it unchanged.
        /// </summary>
        private string error_text = "";

        /// <summary>
        /// BeginTransaction sets this and Commit uses it, so Commit needs BeginTransaction to have
        /// run first.
        /// </summary>
        private MySqlTransaction tr;
        /// <summary>
        /// Each provider owns one ClsMySQLDb, created without a connection string; ConnDb supplies
        /// the string.
        /// </summary>
        private readonly ClsMySQLDb myDb = new ClsMySQLDb();
        /// <summary>
        /// 获取最后一次错误的详细信息        
        /// </summary>
        /// <returns>返回错误的字符串描述</returns>
        public string GetLastError()
        {
            return error_text;
        }

        /// <summary>
        /// IsOpened holds ConnDb's result: 1 when open, -1 when opening failed, and 0 before any
        /// ConnDb call or after CloseDb.
        /// </summary>
        public int IsOpened { get; private set; } = 0;



        /// <summary>
        /// 构造
        /// </summary>
        public MySqlDataProvider()
        {
            // This hook is the only way errors from direct ClsMySQLDb calls, such as the one in
            // GetCount, reach error_text.
            myDb.OnError += new ClsMySQLDb.ErrorHandler(MyDb_OnError);
        }
        private void MyDb_OnError(object sender, string errorStr, string errorId)
        {
            // The errorId is dropped; only the message is kept.
            error_text = errorStr;
        }
        /// <summary>
        /// 使用连接字符串连接数据库
        /// </summary>
        /// <param name="sql">数据库连接字符串</param>
        /// <returns>连接成功返回1 否则返回-1</returns>
        public int ConnDb(string sql)
        {
            string connStr = sql;
            // The option is appended unless IndexOfEx returns a position above zero. For example,
            // "server=h;database=d" becomes "server=h;database=d;Allow User Variables=True;". This
            // option lets SQL text use @variables of its own besides the command parameters.
            if (!(connStr.IndexOfEx("Allow User Variables") > 0))
            {
                // A ';' is added only when one is missing, so the new key stays separate from the
                // last value.
                if (!connStr.EndsWith(";"))
                {
                    connStr += ";";
                }
                connStr += "Allow User Variables=True;";
            }
            myDb.fv_ConnStr = connStr;
            IsOpened = myDb.ConnDb();
            return IsOpened;
        }
        /// <summary>
        /// 关闭连接 
        /// </summary>
        /// <returns>关闭成功返回1</returns>
        public int CloseDb()
        {
            // IsOpened is reset to 0 and 1 is returned, whatever the close did.
            myDb.CloseDb();
            IsOpened = 0;
            return 1;
        }

        /// <summary>
        /// 取记录数量
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="wheresql"></param>
        /// <returns></returns>
        public int GetCount(string tableName, string wheresql)
        {
            string wheres = "";
            if (wheresql != "")
            {
                wheres = " where " + wheresql;
            }
            // For example, ("t","a=@a") gives "select count(1) from t where a=@a"; any parameter
            // named in wheresql must first be added with AddParameter.
            string readsql = "select count(1) from " + tableName + wheres;

            // Because "0" is the default, an error or empty result yields a count of 0 and leaves
            // the message in error_text through OnError.
            return Convert.ToInt32(myDb.ExecuteSQL(readsql, (MySqlParameter[])GetParameter(), "0")[0]);
        }
        /// <summary>
        /// 修改用户密码
        /// </summary>
        /// <param name="newPwd">密码</param>
        /// <returns></returns>
        public int ChangePwd(string newPwd)
        {            
           return -1000;
        }
        /// <summary>
        /// AddParameter fills this list in call order, and ClearParameter or Free empties it.
        /// </summary>
        private readonly List<SQLIitem> list_param = new List<SQLIitem>();
        /// <summary>
        /// 增加参数化数据库字段和值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddParameter(string name,object value)
        {
            list_param.Add(new SQLIitem(name, value));
        }
        /// <summary>
        /// 清空参数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void ClearParameter(object name, object value)
        {
            list_param.Clear();
        }
        /// <summary>
        /// 取参数对象数组
        /// </summary>
        /// <returns></returns>
        public object[] GetParameter()
        {
            MySqlParameter[] param = new MySqlParameter[list_param.Count];
            for (int i = 0; i < list_param.Count; i++)
            {
                SQLIitem item = list_param[i];
                // Leading '@' and '[' characters and trailing ']' characters are trimmed before
                // one '@' is prefixed, so "[Qty]" and "@Qty" both become "@Qty".
                param[i]= new MySqlParameter("@"+item.Field.TrimStart('@').TrimStart('[').TrimEnd(']'), item.value);
            }
            // A new array of new parameter objects is built on each call.
            return param;
        }
        /// <summary>
        /// 取参数化对象数组
        /// </summary>
        /// <param name="mySQL">RyQuickSQL对象</param>
        /// <returns></returns>
        public object[] GetParameter(RyQuickSQL mySQL)
        {
            // All items of List come first, then those of List_param; for example, 2 items in List
            // and 1 in List_param fill slots 0 and 1, then slot 2.
            MySqlParameter[] param = new MySqlParameter[mySQL.List.Count+mySQL.List_param.Count];
            for (int i = 0; i < mySQL.List.Count; i++)
            {
                SQLIitem item = mySQL.List[i];
                param[i] = new MySqlParameter("@" + item.Field.TrimStart('@').TrimStart('[').TrimEnd(']'), item.value);
            }
            for (int i = mySQL.List.Count; i < mySQL.List.Count + mySQL.List_param.Count; i++)
            {
                // i continues from List.Count, so each List_param item is read at index i minus
                // List.Count.
                SQLIitem item = mySQL.List_param[i - mySQL.List.Count];
                param[i] = new MySqlParameter("@" + item.Field.TrimStart('@').TrimStart('[').TrimEnd(']'), item.value);
            }
            return param;
        }
        /// <summary>
        /// 取分页参数SQL
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="wheresql"></param>
        /// <param name="orderSQL"></param>
        /// <returns></returns>
        public string GetPageSQL(string tableName, string wheresql, string orderSQL)
        {
            return GetPageSQL("*",tableName, wheresql,  orderSQL);
        }
        /// <summary>
        /// 取分页参数SQL
        /// </summary>
        /// <param name="field"></param>
        /// <param name="tableName"></param>
        /// <param name="wheresql"></param>
        /// <param name="orderSQL"></param>
        /// <returns></returns>
        public string GetPageSQL(string field,string tableName, string wheresql, string orderSQL)
        {
            string wheres = "";
            if (wheresql != "")
            {
                wheres = " where " + wheresql;
            }
            string orderby = "";
            if (orderSQL != "")
            {
                orderby = " " + orderSQL;
            }
           // orderSQL must carry its own "order by", since only a space is put before it.
           // {recordnum} and {pagesize} are left for the caller to replace, and LIMIT takes the
           // offset first, then the row count. For example, ("id","t","a=1","order by id") gives
           // "select id from t where a=1 order by id limit {recordnum},{pagesize}".
           return "select "+ field + " from " + tableName + wheres + orderby + " limit {recordnum},{pagesize}";
        }
        public string GetPageSQL2(string tableName, string wheresql, string orderSQL)
        {
            return "";
        }
        public string GetPageSQL2(string field, string tableName, string wheresql, string orderSQL)
        {
            return "";
        }
       /// <summary>
       /// 是否有记录
       /// </summary>
       /// <param name="sql"></param>
       /// <param name="Parameter"></param>
       /// <returns></returns>
        public bool ContainsData(string sql, object[] Parameter)
        {
            DataSet ds = ReadData(sql, Parameter);
            // A failed read returns a DataSet with no tables, so an error also counts as no data.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="Parameter"></param>
        /// <returns></returns>
        public DataSet ReadData(string sql, object[] Parameter)
        {
            try
            {
                using MySqlCommand myCommand = myDb.SQL_cn.CreateCommand();

                myCommand.Parameters.Clear();
                // The timeout is in seconds, so each query here may run for up to five minutes.
                myCommand.CommandTimeout = 300;

                // The elements must be MySqlParameter objects, such as those GetParameter returns;
                // null means no parameters.
                if (Parameter != null)
                {
                    for (int i = 0; i < Parameter.Length; i++)
                    {
                        myCommand.Parameters.Add(Parameter[i]);
                    }
                }
                myCommand.CommandText = sql;
                                
                // The adapter and the command are disposed also when Fill throws.
                using MySqlDataAdapter _adapter = new MySqlDataAdapter(myCommand);
                DataSet ds = new DataSet();
                _adapter.Fill(ds);
                // Clearing after Fill detaches the caller's parameter objects from this command.
                myCommand.Parameters.Clear();

                return ds;
            }
            catch (Exception exec)
            {
                error_text = exec.Message;
                // An error returns an empty DataSet rather than null, with the message in
                // error_text.
                return new DataSet();
            }

        }
        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="mySQL">QuickSQL对象</param>
        /// <returns></returns>
        public DataSet ReadData(string sql, RyQuickSQL mySQL)
        {            
            // Both lists of mySQL become the parameters, through GetParameter(mySQL).
            return ReadData(sql, GetParameter(mySQL));
        }
        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>返回查询结果</returns>
        public DataSet ReadData(String sql)
        {
            object[] Parameter = null;
            return ReadData(sql, Parameter);
        }
        /// <summary>
        /// 通过ID读数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataSet ReadData(string tableName, string id)
        {           
            object[] Parameter = new object[] { new MySqlParameter("@id", id) };
            // The id string travels as the @id parameter, while tableName is placed into the text.
            return ReadData("select * from " + tableName + " where id=@id", Parameter);
        }
        /// <summary>
        /// 通过ID读数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataSet ReadData(string tableName, int id)
        {
            object[] Parameter = null;
            // The int id is written into the SQL text rather than passed as a parameter.
            return ReadData("select * from " + tableName + " where id=" + id.ToString(), Parameter);
        }
        /// <summary>
        /// 非查询
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <param name="Parameter">参数</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql, object[] Parameter)
        {
            try
            {
                using MySqlCommand myCommand = myDb.SQL_cn.CreateCommand();

                myCommand.Parameters.Clear();
                myCommand.CommandTimeout = 300;
                // AddRange adds the whole array; null leaves the command with no parameters.
                if (Parameter != null) myCommand.Parameters.AddRange(Parameter);
                myCommand.CommandText = sql;
                int rec = myCommand.ExecuteNonQuery();
                myCommand.Parameters.Clear();
                return rec;
            }
            catch (Exception exec)
            {
                error_text = exec.Message;
                // Any error returns -1, with the message in error_text.
                return -1;
            }            
        }
        /// <summary>
        /// 插入或更新数据(使用QuickSQL)
        /// </summary>
        /// <param name="mySQL">QuickSQL对象</param>
        /// <param name="wheresql">更新条件</param>
        /// <param name="IsAdd">是否增加</param>
        /// <returns></returns>
        public int ExecuteNonQuery(RyQuickSQL mySQL, string wheresql, bool IsAdd)
        {
            // IsAdd picks an insert. An update needs a non-empty wheresql, so an empty condition
            // returns -1 without touching the database. wheresql must not be null, because its
            // Length is read outside any try.
            if (IsAdd)
            {
                return ExecuteNonQuery(mySQL.GetInsertSQL(), mySQL);
            }
            else
            {
                if (wheresql.Length == 0)
                {
                    return -1;
                }
                else
                    return ExecuteNonQuery(mySQL.GetUpdateSQL() + " where " + wheresql, mySQL);
            }
        }
        
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="mySQL">RyQuickSQL类的实例</param>
        /// <returns></returns>
        public int Insert(RyQuickSQL mySQL)
        {
            // The insert text and its parameters both come from mySQL.
            return ExecuteNonQuery(mySQL.GetInsertSQL(), mySQL);
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="mySQL">RyQuickSQL类的实例</param>
        /// <param name="wheresql">条件</param>
        /// <returns></returns>
        public int Update(RyQuickSQL mySQL, string wheresql)
        {
            // The same guard as in the three-argument ExecuteNonQuery applies: an empty condition
            // returns -1 and runs nothing.
            if (wheresql.Length == 0)
            {
                return -1;
            }
            else
                return ExecuteNonQuery(mySQL.GetUpdateSQL() + " where " + wheresql, mySQL);
        }

        /// <summary>
        /// 非查询
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="mySQL">Quicksql对象</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql, RyQuickSQL mySQL)
        {
            // The statement runs with parameters from both lists of mySQL.
            return ExecuteNonQuery(sql, GetParameter(mySQL));
        }
        /// <summary>
        /// 非查询
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql)
        {
            object[] Parameter = null;
            return ExecuteNonQuery(sql,Parameter);
        }
        /// <summary>
        /// 使用ID删除记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DelById(string tableName, string id)
        {
            // The string is converted by ToInt with -1 as its argument, and the delete goes
            // through the int overload.
            return DelById(tableName, id.ToInt(-1));
        }
        /// <summary>
        /// 使用ID删除记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DelById(string tableName, int id)
        {
            object[] parameter = null;
            // This returns the number of deleted rows, or -1 on error.
            return ExecuteNonQuery("delete from "+tableName+" where id="+id.ToString(), parameter);           
        }
        /// <summary>
        /// 使用QuickSQL参数创建数据表
        /// </summary>
        /// <param name="mySQL"></param>
        /// <returns></returns>
        public int CreateDb(RyQuickSQL mySQL)
        {
            // MySQL column syntax: names in backticks, and an ID that counts up by itself.
            string strSQL = "CREATE TABLE " + mySQL.TableName + " (`ID` INTEGER PRIMARY KEY AUTO_INCREMENT,";
            // Each List item's runtime value type picks its column: a string gives LONGTEXT when
            // len is 0 and VARCHAR(len) otherwise, Int32 or Int64 gives BIGINT, Single or Double
            // gives DOUBLE, DateTime gives DATETIME and byte[] gives LONGBLOB; any other type, or
            // a null value, adds no column.
            for (int i = 0; i < mySQL.List.Count; i++)
            {
                SQLIitem item = mySQL.List[i];
                if (item.value is string)
                {
                    if (item.len == 0)
                    {
                        strSQL += "`" + item.Field + "` LONGTEXT,";
                    }
                    else
                    {
                        strSQL += "`" + item.Field + "` VARCHAR(" + item.len.ToString() + "),";
                    }
                }
                else if (item.value is Int64 || item.value is Int32)
                {
                    strSQL += "`" + item.Field + "` BIGINT DEFAULT 0,";
                }
                else if (item.value is Single || item.value is Double)
                {
                    strSQL += "`" + item.Field + "` DOUBLE DEFAULT 0,";
                }
                else if (item.value is DateTime)
                {
                    strSQL += "`" + item.Field + "` DATETIME,";
                }
                else if (item.value is byte[])
                {
                    strSQL += "`" + item.Field + "` LONGBLOB,";
                }


            }
            object[] parameter = null;
            // Every piece ends with a comma, so the last character is cut before ")" is added; for
            // example, table T with a string item Name of len 50 gives "CREATE TABLE T (`ID`
            // INTEGER PRIMARY KEY AUTO_INCREMENT,`Name` VARCHAR(50))".
            return ExecuteNonQuery(strSQL.Substring(0, strSQL.Length - 1) + ")", parameter);
        }
        /// <summary>
        /// 开启事务
        /// </summary>
        public void BeginTransaction()
        {
            // This needs the connection open by ConnDb; the transaction is kept in tr for Commit.
            tr = myDb.SQL_cn.BeginTransaction();

        }
        /// <summary>
        /// 提交
        /// </summary>
        public void Commit()
        {
            tr.Commit();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Free()
        {
            // Free empties the AddParameter list and closes the connection.
            list_param.Clear();
            myDb.CloseDb();
        }
    }
}
