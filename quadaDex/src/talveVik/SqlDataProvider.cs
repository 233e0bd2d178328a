/*
 * Implements IDbInterface over SqlClient through a private MSSQLDb, whose SQL_cn connection every
 * command here uses. ConnDb passes the connection string through unchanged and records the result
 * in IsOpened. ReadData and ExecuteNonQuery catch exceptions into error_text, which GetLastError
 * returns. Parameter lists become SqlParameter objects named with a single '@'. Each command made
 * here is given the transaction held in tr. Counting and paging number the rows with ROW_NUMBER
 * over an ordering.
 */
using System;
using quadaDex;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace talveVik
{
    /// <summary>
    /// SQL数据库提供者
    /// </summary>
    public class SqlDataProvider : IDbInterface
    {
        /// <summary>
        /// Only the catch blocks in ReadData and ExecuteNonQuery set this; a later successful call
        /// leaves it unchanged.
        /// </summary>
        private string error_text = "";
        /// <summary>
        /// This is null until BeginTransaction runs. SqlClient rejects a command on a connection
        /// with a pending transaction unless the command carries that transaction, so ReadData and
        /// ExecuteNonQuery attach tr to every command.
        /// </summary>
        private SqlTransaction tr;

        /// <summary>
        /// MSSQLDb is created without a connection string; ConnDb supplies it.
        /// </summary>
        private MSSQLDb myDb = new MSSQLDb();
        /// <summary>
        /// 获取最后一次错误的详细信息        
        /// </summary>
        /// <returns>返回错误的字符串描述</returns>
        public string GetLastError()
        {
            return error_text;
        }

        /// <summary>
        /// IsOpened holds MSSQLDb.ConnDb's result, and CloseDb resets it to 0.
        /// </summary>
        public int IsOpened { get; private set; } = 0;


        /// <summary>
        /// 使用连接字符串连接数据库
        /// </summary>
        /// <param name="sql">数据库连接字符串</param>
        /// <returns>返回连接结果</returns>
        public int ConnDb(string sql)
        {
            // The string is used exactly as given; no options are added.
            myDb.fv_ConnStr = sql;
            IsOpened= myDb.ConnDb();
            return IsOpened;
        }

        /// <summary>
        /// 关闭连接 
        /// </summary>
        /// <returns>关闭成功返回1</returns>
        public int CloseDb()
        {
            myDb.CloseDb();
            IsOpened = 0;
            // 1 is returned whatever the close did.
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
            string orderby = "(order by id)";
            // The filtered rows are numbered by id inside a subquery and then counted, so the
            // table needs an id column; for example, ("t","a=@a") gives "select count(*) from
            // (select *,(ROW_NUMBER() OVER(order by id)) as myrow from t where a=@a) as t".
            string readsql = "select count(*) from (select *,(ROW_NUMBER() OVER" + orderby + ") as myrow from " + tableName + wheres + ") as t";
           
            // The parameters come from the AddParameter list, and the first string of the result
            // is converted with Convert.ToInt32.
            return Convert.ToInt32(myDb.ExecuteSQL(readsql, (SqlParameter[])GetParameter(), "0")[0]);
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
        private List<SQLIitem> list_param = new List<SQLIitem>();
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
            SqlParameter[] param = new SqlParameter[list_param.Count];
            for (int i = 0; i < list_param.Count; i++)
            {
                SQLIitem item = list_param[i];
                // The same name rule applies as in the MySQL provider: "[Qty]" and "@Qty" both
                // become "@Qty".
                param[i]= new SqlParameter("@"+item.Field.TrimStart('@').TrimStart('[').TrimEnd(']'), item.value);
            }
            return param;
        }
        /// <summary>
        /// 取参数化对象数组
        /// </summary>
        /// <param name="mySQL">RyQuickSQL对象</param>
        /// <returns></returns>
        public object[] GetParameter(RyQuickSQL mySQL)
        {
            // All items of List come first, then those of List_param, in one array.
            SqlParameter[] param = new SqlParameter[mySQL.List.Count + mySQL.List_param.Count];
            for (int i = 0; i < mySQL.List.Count; i++)
            {
                SQLIitem item=mySQL.List[i];
                param[i] = new SqlParameter("@" + item.Field.TrimStart('@').TrimStart('[').TrimEnd(']'), item.value);
            }
            for (int i = mySQL.List.Count; i < mySQL.List.Count+mySQL.List_param.Count; i++)
            {
                // i continues from List.Count, so each List_param item is read at index i minus
                // List.Count.
                SQLIitem item = mySQL.List_param[i - mySQL.List.Count];
                param[i] = new SqlParameter("@" + item.Field.TrimStart('@').TrimStart('[').TrimEnd(']'), item.value);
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
            return GetPageSQL("*", tableName, wheresql, orderSQL);
        }
        /// <summary>
        /// 取分页参数SQL
        /// </summary>
        /// <param name="field"></param>
        /// <param name="tableName"></param>
        /// <param name="wheresql"></param>
        /// <param name="orderSQL"></param>
        /// <returns></returns>
        public string GetPageSQL(string field, string tableName, string wheresql, string orderSQL)
        {
            string wheres = "";
            if (wheresql != "")
            {
                wheres = " where " + wheresql;
            }
            // With no orderSQL the rows are numbered by id. A given orderSQL must hold the whole
            // "order by ..." clause, because it goes inside OVER( ).
            string orderby = "(order by id)";
            if (orderSQL != "")
            {
                orderby = "(" + orderSQL + ")";
            }
            // The caller replaces {recordnum1} and {pageendnum1}; ROW_NUMBER starts at 1 and
            // BETWEEN includes both ends, so 1 and 10 give the first ten rows. For example,
            // ("*","t","","") gives "select * from (select *,(ROW_NUMBER() OVER(order by id))as
            // myrow from t) as t where t.myrow between {recordnum1} and {pageendnum1}".
            return "select "+ field + " from (select *,(ROW_NUMBER() OVER" + orderby + ")as myrow from " + tableName + wheres + ") as t where t.myrow between {recordnum1} and {pageendnum1}";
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
            DataSet ds=ReadData(sql, Parameter);
            // A failed read returns a DataSet with no tables, so an error also gives false.
            if(ds!=null&&ds.Tables.Count>0&&ds.Tables[0].Rows.Count>0)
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
                using SqlCommand myCommand = myDb.SQL_cn.CreateCommand();
                myCommand.Transaction = tr;

                myCommand.Parameters.Clear();
                // The elements must be SqlParameter objects, such as those GetParameter returns.
                // No CommandTimeout is set here, so SqlCommand's default of 30 seconds applies.
                if (Parameter != null) myCommand.Parameters.AddRange(Parameter);
                myCommand.CommandText = sql;
                                
                // The adapter and the command are disposed also when Fill throws.
                using SqlDataAdapter _adapter = new SqlDataAdapter(myCommand);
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
            object[] Parameter = new object[] { new SqlParameter("@id", id) };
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
                using SqlCommand myCommand = myDb.SQL_cn.CreateCommand();
                myCommand.Transaction = tr;

                myCommand.Parameters.Clear();
                if (Parameter != null) myCommand.Parameters.AddRange(Parameter);
                myCommand.CommandText = sql;
                // The write joins tr when a transaction has been begun.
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
            // IsAdd picks an insert. An update with an empty wheresql returns -1 and runs nothing,
            // and wheresql must not be null.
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
            // An empty condition returns -1 without running an update.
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
            // In T-SQL, names go in brackets, and IDENTITY(1,1) numbers ID from 1 in steps of 1.
            string strSQL = "CREATE TABLE " + mySQL.TableName + " ([ID] INTEGER IDENTITY(1,1) PRIMARY KEY,";
            // Each List item's runtime value type picks its column: a string gives nvarchar(max)
            // when len is 0 and nvarchar(len) otherwise, Int32 or Int64 gives int, Single or
            // Double gives float, DateTime gives DATETIME and byte[] gives varbinary(max); any
            // other type, or a null value, adds no column.
            for (int i = 0; i < mySQL.List.Count; i++)
            {
                SQLIitem item = mySQL.List[i];
                if (item.value is string)
                {
                    if (item.len == 0)
                    {
                        strSQL += "[" + item.Field + "] [nvarchar](max),";
                    }
                    else
                    {
                        strSQL += "[" + item.Field + "] [nvarchar](" + item.len.ToString() + "),";
                    }
                }
                else if (item.value is Int64 || item.value is Int32)
                {
                    strSQL += "[" + item.Field + "] [int] DEFAULT 0,";
                }
                else if (item.value is Single || item.value is Double)
                {
                    strSQL += "[" + item.Field + "] [float] DEFAULT 0,";
                }
                else if (item.value is DateTime)
                {
                    strSQL += "[" + item.Field + "] [DATETIME],";
                }
                else if (item.value is byte[])
                {
                    strSQL += "[" + item.Field + "] [varbinary](max),";
                }
                

            }
            object[] parameter = null;
            // The trailing comma is cut before ")" is added; for example, table T with an Int32
            // item Qty gives "CREATE TABLE T ([ID] INTEGER IDENTITY(1,1) PRIMARY KEY,[Qty] [int]
            // DEFAULT 0)".
            return ExecuteNonQuery(strSQL.Substring(0, strSQL.Length - 1) + ")", parameter);
        }
        /// <summary>
        /// 开启事务
        /// </summary>
        public void BeginTransaction()
        {
            // The transaction is started on the connection, and the commands this class creates
            // run inside it.
            tr = myDb.SQL_cn.BeginTransaction();
        }
        /// <summary>
        /// 提交
        /// </summary>
        public void Commit()
        {
            // tr is null until BeginTransaction runs, so Commit needs BeginTransaction to have run
            // first.
            tr.Commit();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Free()
        {
            // Free empties the AddParameter list and closes the connection through MSSQLDb.
            list_param.Clear();
            myDb.CloseDb();
        }
    }
}
