/*
 * Same pattern for SQL Server: set fv_ConnStr, call ConnDb to open SQL_cn, run single-row queries
 * with ExecuteSQL, then call CloseDb. Each method catches its own errors, reports them through
 * OnError with an error ID, and returns -1 or the caller's default value.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace talveVik
{
    /// <summary>
    /// 通用SQL Server数据库
    /// </summary>
    public class MSSQLDb
    {
        /// <summary>
        /// 声明数据库
        /// </summary>
        public SqlConnection SQL_cn;
        /// <summary>
        /// 数据库连接字符
        /// </summary>
        public string fv_ConnStr = "";
        /// <summary>
        /// 错误回调委托
        /// </summary>
        public delegate void ErrorHandler(object sender, string errorStr, string errorId);
        /// <summary>
        /// 发生错误时发生
        /// </summary>
        [Description("发生错误时发生")]
        public event ErrorHandler OnError;

        /// <summary>
        /// 连接数据库
        /// </summary>
        /// <returns>成功返回1,失败返回-1</returns>
        public int ConnDb()
        {
            try
            {
                // A new connection is built from fv_ConnStr on every call; an empty or malformed
                // string fails here and returns -1.
                SQL_cn = new SqlConnection(fv_ConnStr);
                SQL_cn.Open();
                return 1;
            }
            catch (Exception exe)
            {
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
                // Closing is skipped when never connected or already closed.
                if (SQL_cn != null && SQL_cn.State != ConnectionState.Closed)
                {
                    SQL_cn.Close();
                }
            }
            catch
            {
                OnError?.Invoke(this, "关闭数据库出错", "errorclose");
            }
        }
        /// <summary>
        /// 执行SQL语句,返回第一行各列的值
        /// </summary>
        /// <param name="SQLText">SQL文字</param>
        /// <param name="commandParameters">参数</param>
        /// <param name="DefFristValue">无结果或出错时返回的默认值</param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, SqlParameter[] commandParameters, string DefFristValue)
        {
            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.CommandText = SQLText;
                // Parameters must be a non-null array; an empty one adds nothing.
                if (commandParameters.Length > 0)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }
                SqlDataReader dr = cmd.ExecuteReader();
                string[] arrVal = null;
                // Only the first row's columns are returned, and DBNull values become "".
                if (dr.Read())
                {
                    arrVal = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        arrVal[i] = dr[i].ToString();
                    }
                }
                if (arrVal == null)
                {
                    // No row gives a one-element array holding DefFristValue, the same shape as
                    // the error result.
                    arrVal = new string[] { DefFristValue };
                }
                // A SqlParameter can belong to only one collection at a time, so clearing lets the
                // caller reuse the same parameter objects in a later call.
                cmd.Parameters.Clear();
                dr.Close();
                cmd.Dispose();
                return arrVal;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorconn");
                return new string[] { DefFristValue };
            }
        }
    }
}
