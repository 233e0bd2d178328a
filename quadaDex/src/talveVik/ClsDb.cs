/*
 * Wraps one SQLite connection: ConnDb opens it into the public SQLite_cn, ExecuteSQL and ChangePwd
 * use it, and CloseDb closes it. No method throws; failures come back as -1 or the caller's
 * default value and are reported through OnError with the ID "errorconn", "errorclose" or
 * "errorpwd". ConnDb must succeed first, because the other calls use SQLite_cn directly and a
 * missing connection ends in their catch blocks.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;

namespace talveVik
{
    /// <summary>
    /// 通用SQLite数据库
    /// </summary>
    public class ClsDb
    {
        /// <summary>
        /// 声明数据库
        /// </summary>
        public SQLiteConnection SQLite_cn;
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
        /// 连接数据库,文件不存在时新建
        /// </summary>
        /// <param name="DbPath">数据库文件路径</param>
        /// <param name="pwd">密码,为空时不加密</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public int ConnDb(string DbPath, string pwd)
        {
            try
            {
                SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
                sb.DataSource = DbPath;
                // A password is set only when pwd is non-empty, so "" opens the file without one.
                if (pwd != "")
                {
                    sb.Password = pwd;
                }
                SQLite_cn = new SQLiteConnection(sb.ToString());
                SQLite_cn.Open();
                return 1;
            }
            catch (Exception exe)
            {
                // The handler receives the exception message; with no subscriber, the -1 is the
                // only sign of failure.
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
                // Closing is skipped when never connected or already closed, so calling CloseDb
                // twice does nothing extra.
                if (SQLite_cn != null && SQLite_cn.State != ConnectionState.Closed)
                {
                    SQLite_cn.Close();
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
        public string[] ExecuteSQL(string SQLText, SQLiteParameter[] commandParameters, string DefFristValue)
        {
            try
            {
                SQLiteCommand cmd = SQLite_cn.CreateCommand();
                cmd.CommandText = SQLText;
                // commandParameters must be an array, which may be empty; null fails inside the
                // try and returns the default.
                if (commandParameters.Length > 0)
                {
                    cmd.Parameters.AddRange(commandParameters);
                }
                SQLiteDataReader dr = cmd.ExecuteReader();
                string[] arrVal = null;
                if (dr.Read())
                {
                    arrVal = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        // Only the first row is read; ToString turns DBNull into "", so a NULL
                        // column and an empty string look the same.
                        arrVal[i] = dr[i].ToString();
                    }
                }
                if (arrVal == null)
                {
                    // With no row the result is a one-element array, e.g. {"0"} when "0" is
                    // passed, the same shape as the error result.
                    arrVal = new string[] { DefFristValue };
                }
                // Detaches the caller's parameter objects from this command before it is disposed.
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
        /// <summary>
        /// 修改数据库密码
        /// </summary>
        /// <param name="newPwd">新密码,为空时去掉密码</param>
        /// <returns>成功返回1,失败返回-1</returns>
        public int ChangePwd(string newPwd)
        {
            try
            {
                // Needs the open connection from ConnDb.
                SQLite_cn.ChangePassword(newPwd);
                return 1;
            }
            catch (Exception e)
            {
                OnError?.Invoke(this, e.Message, "errorpwd");
                return -1;
            }
        }
    }
}
