/*
 * Wraps one MySqlConnection and runs SQL text on it, reporting failures through the OnError event
 * instead of throwing. A caller sets the connection string, either through a constructor or the
 * public fv_ConnStr field, and then calls ConnDb, which opens SQL_cn. Every query method builds
 * its command from that shared SQL_cn, so ConnDb must have succeeded first. Each method signals
 * failure in its own way: -1, null, false, or a one-item default array, and the exception message
 * goes to OnError with the id "errorconn". CloseDb is called from ConnDb, the finalizer and
 * Dispose, and it closes the connection only when it is not already closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace talveVik
{
    /// <summary>
    /// 通用MySQL数据库
    /// </summary>
    public class ClsMySQLDb : IDisposable
    {
        /// <summary>
        /// 声明数据库
        /// </summary>
        public MySqlConnection SQL_cn;
        /// <summary>
        /// 数据库连接字符
        /// </summary>
        public string fv_ConnStr = "";
        /// <summary>
        /// Set by Dispose, so a second Dispose call does nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// 错误回调委托
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="errorStr"></param>
        /// <param name="errorId"></param>
        public delegate void ErrorHandler(object sender, string errorStr, string errorId);
        /// <summary>
        /// 发生错误时发生
        /// </summary>
        [Description("发生错误时发生")]
        public event ErrorHandler OnError;

        /// <summary>
        /// 缺省构造函数
        /// </summary>
        public ClsMySQLDb()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ConnStr">数据库连接</param>
        public ClsMySQLDb(string ConnStr)
        {
            // This only stores the string; nothing connects until ConnDb is called.
            fv_ConnStr = ConnStr;
        }
        /// <summary>
        /// 构造函数创建连接字符
        /// </summary>
        /// <param name="DataSource">服务器名称</param>
        /// <param name="DbName">数据库名称</param>
        /// <param name="uId">用户名称</param>
        /// <param name="pwd">用户密码</param>
        public ClsMySQLDb(string DataSource, string DbName, string uId, string pwd)
        {
            // An empty user name picks the integrated-security form with pooling off, and any
            // other value, including null, puts uid and pwd into the string; for example
            // ("srv","db","","x") gives "Data Source=srv;database=db;Integrated
            // Security=True;Pooling=False".
            if (uId == "")
            {
                fv_ConnStr = "Data Source=" + DataSource + ";database=" + DbName + ";Integrated Security=True;Pooling=False";
            }
            else
            {
                // The values are concatenated as given, so ("srv","db","u","p") gives "Data
                // Source=srv;database=db;uid=u;pwd=p".
                fv_ConnStr = "Data Source=" + DataSource + ";database=" + DbName + ";uid=" + uId + ";pwd=" + pwd;
            }
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        ~ClsMySQLDb()
        {
            // This runs only when Dispose was not called, because Dispose suppresses finalization.
            CloseDb();
        }
        /// <summary>
        /// 连接数据库
        /// </summary>
        /// <returns></returns>
        public int ConnDb()
        {
            try
            {
                // A new connection object is made on every call; any earlier one is closed first.
                CloseDb();
                SQL_cn = new MySqlConnection();
                // The connection string is read here, so a later change to fv_ConnStr takes effect
                // only on the next ConnDb call.
                SQL_cn.ConnectionString = fv_ConnStr;
                SQL_cn.Open();
                // 1 means the connection is open; MySqlDataProvider stores this value in its
                // IsOpened property.
                return 1;
            }
            catch (Exception exe)
            {
                // A failure either in assigning the string or in opening the connection lands
                // here; the message goes to OnError and -1 is returned.
                OnError?.Invoke(this, exe.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void CloseDb()
        {
            try
            {
                // A null SQL_cn means ConnDb never ran, and a connection that is already Closed is
                // left alone, so CloseDb can be called any number of times.
                if (SQL_cn != null)
                {
                    if (SQL_cn.State != ConnectionState.Closed)
                    {
                        SQL_cn.Close();
                    }
                }
            }
            catch
            {
                // Errors from Close reach the caller only through this event, and it carries a
                // fixed text with the id "errorclose", not the exception message.
                OnError?.Invoke(this, "关闭数据库出错", "errorclose");
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <param name="commandParameters">参数</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string SQLText, MySqlParameter[] commandParameters)
        {
            try
            {
                // SQL_cn must be open; if ConnDb never ran, SQL_cn is null, so this line throws
                // and the catch returns -1.
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                // commandParameters must not be null, because reading Length on null throws into
                // the catch; an empty array simply runs the text with no parameters.
                if (commandParameters.Length > 0)
                {
                    foreach (MySqlParameter parameter in commandParameters)
                    {
                        // The parameters are added one at a time, in array order.
                        cmd.Parameters.Add(parameter);
                    }
                }
                cmd.Connection = SQL_cn;
                // val is the affected-row count from the driver, for example 3 for an UPDATE that
                // changes three rows.
                int val = cmd.ExecuteNonQuery();
                cmd.Dispose();
                return val;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string SQLText)
        {
            try
            {
                // This is the same as the overload above but with no parameters attached.
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;

                cmd.Connection = SQL_cn;
                int val = cmd.ExecuteNonQuery();
                cmd.Dispose();
                return val;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return -1;
            }
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <param name="commandParameters">参数</param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, MySqlParameter[] commandParameters)
        {
            try
            {
                // This returns only the first row, one string per column; later rows are never
                // read.
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                if (commandParameters.Length > 0)
                {
                    // Unlike ExecuteNonQuery, this adds the whole array at once; an empty array is
                    // skipped.
                    cmd.Parameters.AddRange(commandParameters);
                }

                using MySqlDataReader dr = cmd.ExecuteReader();
                // arrVal stays null when the query returns no rows, and that null is then
                // returned.
                string[] arrVal = null;
                while (dr.Read())
                {
                    // The array length follows the column count, so "select a,b" gives two
                    // strings, and a DBNull value becomes an empty string through ToString.
                    arrVal = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        arrVal[i] = dr[i].ToString();
                    }
                    // The break ends the loop after the first row.
                    break;
                }
                // The reader is closed here and again by its using declaration; a second Close on
                // the reader is allowed.
                dr.Close();
                cmd.Dispose();
                return arrVal;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                // null here means an error, but null is also the result for "no rows"; OnError
                // fires only for the error.
                return null;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="DefFristValue">无结果时返回的默认值</param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, MySqlParameter[] commandParameters, string DefFristValue)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                if (commandParameters.Length > 0)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }

                using MySqlDataReader dr = cmd.ExecuteReader();
                string[] arrVal = null;
                while (dr.Read())
                {
                    arrVal = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        arrVal[i] = dr[i].ToString();
                    }
                    break;
                }
                // With no rows the result is a one-item array holding DefFristValue, so reading
                // [0] on the result never fails; GetCount in MySqlDataProvider relies on this by
                // passing "0".
                if (arrVal == null)
                {
                    arrVal = new string[1];
                    arrVal[0] = DefFristValue;
                }
                // This detaches the caller's parameter objects from the command before it is
                // disposed.
                cmd.Parameters.Clear();
                dr.Close();
                cmd.Dispose();
                return arrVal;
            }
            catch (Exception e)
            {
                // A failure also returns the one-item default array, so callers that index [0] get
                // DefFristValue instead of null.
                string[] arrVal = new string[1];
                arrVal[0] = DefFristValue;
                OnError?.Invoke(this, e.Message, "errorconn");
                return arrVal;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;

                using MySqlDataReader dr = cmd.ExecuteReader();
                // As in the other overloads, only the first row is copied, and null means no rows.
                string[] arrVal = null;
                while (dr.Read())
                {
                    arrVal = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        arrVal[i] = dr[i].ToString();
                    }
                    break;
                }
                dr.Close();
                cmd.Dispose();
                return arrVal;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return null;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <param name="DefFristValue">无结果时返回的默认值</param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, string DefFristValue)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                using MySqlDataReader dr = cmd.ExecuteReader();
                string[] arrVal = null;
                while (dr.Read())
                {
                    arrVal = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        arrVal[i] = dr[i].ToString();
                    }
                    break;
                }
                dr.Close();
                cmd.Dispose();
                // The default is applied after the reader is closed, so the result is the same as
                // in the parameter overload above.
                if (arrVal == null)
                {
                    arrVal = new string[1];
                    arrVal[0] = DefFristValue;
                }
                return arrVal;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                // The default array is built after OnError runs, so a handler sees the error
                // before the caller gets DefFristValue.
                string[] arrVal = new string[1];
                arrVal[0] = DefFristValue;
                return arrVal;
            }
        }

        /// <summary>
        /// 清空表中数据
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <returns></returns>
        public int ClearTableData(string TableName)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                // TableName goes into the text unquoted, so it must be a plain table name; with no
                // WHERE clause every row is deleted and the number deleted is returned.
                cmd.CommandText = "delete from " + TableName;
                cmd.Connection = SQL_cn;
                int val = cmd.ExecuteNonQuery();
                cmd.Dispose();
                return val;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 检验某个数据是否已经存在表中
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="valueField"></param>
        /// <param name="value"></param>
        /// <param name="curId"></param>
        /// <returns></returns>
        public bool IsExistValue(string TableName, string valueField, string value, int curId)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                // TableName and valueField are placed into the text as given; only the compared
                // value travels as the @tvalue parameter.
                cmd.CommandText = "select * from " + TableName + " where " + valueField + "=@tvalue";
                cmd.Parameters.AddWithValue("@tvalue", DbType.String);
                // This replaces the value given to AddWithValue on the line above, so the
                // parameter sent holds value.
                cmd.Parameters["@tvalue"].Value = value;
                using MySqlDataReader dr = cmd.ExecuteReader();
                bool val = false;
                while (dr.Read())
                {
                    // A curId below zero means there is no current record, so any match counts;
                    // otherwise a row whose id equals curId is skipped. For example, with curId 5
                    // and matching rows with id 5 then 8, the first row gives false, the second
                    // gives true and breaks, and the result is true.
                    if (curId < 0)
                    {
                        val = true;
                    }
                    else
                    {
                        // The table must have a column named id; if it is missing, this line
                        // throws and the catch returns false.
                        if (dr["id"].ToString() == curId.ToString())
                        {
                            val = false;
                        }
                        else
                        {
                            val = true;
                        }
                    }
                    // The first row found with another id is a duplicate, and ends the search.
                    if (val) break;
                }
                dr.Close();
                cmd.Dispose();
                return val;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                // An error returns false, the same value as "no duplicate".
                return false;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <param name="commandParameters">参数</param>
        /// <returns></returns>
        public int ExecuteReadResult(string SQLText, MySqlParameter[] commandParameters)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                if (commandParameters.Length > 0)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }
                using MySqlDataReader dr = cmd.ExecuteReader();
                // The result is 1 if at least one row comes back, 0 if none and -1 on error; no
                // column values are read.
                int val = 0;
                while (dr.Read())
                {
                    val = 1;
                    break;
                }
                dr.Close();
                // This detaches the caller's parameter objects before the command is disposed.
                cmd.Parameters.Clear();
                cmd.Dispose();
                return val;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <returns></returns>
        public int ExecuteReadResult(string SQLText)
        {
            try
            {
                MySqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;

                using MySqlDataReader dr = cmd.ExecuteReader();
                // This is the same test as the overload above, without parameters.
                int val = 0;
                while (dr.Read())
                {
                    val = 1;
                    break;
                }
                dr.Close();
                cmd.Dispose();
                return val;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public virtual void Dispose()
        {
            // Only the connection is closed; SQL_cn is kept, and ConnDb creates a new one if
            // called later.
            if (!this.disposed)
            {

                try
                {
                    CloseDb();
                }
                finally
                {
                    // These two steps sit in finally, so disposed is set and finalization is
                    // stopped even if an OnError handler throws out of CloseDb.
                    disposed = true;
                    GC.SuppressFinalize(this);
                }

            }
        }
    }
}
