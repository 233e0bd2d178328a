/*
 * Contract that lets callers reach SQLite, MySQL or SQL Server through one set of members:
 * connect, read into DataSets, execute statements, build insert, update and table-creation work
 * from a RyQuickSQL, and group work in transactions. Most members report through int results, and
 * error detail is read afterwards through GetLastError.
 */
using System.Data;

namespace talveVik
{
    /// <summary>
    /// 数据库操作接口,SQLite、MySQL、SQL Server 三个提供者共用
    /// </summary>
    public interface IDbInterface
    {
        /// <summary>
        /// 获取最后一次错误的详细信息
        /// </summary>
        string GetLastError();
        /// <summary>
        /// 1 表示已连接
        /// </summary>
        int IsOpened { get; }
        /// <summary>
        /// 连接数据库,成功返回1
        /// </summary>
        int ConnDb(string sql);
        int CloseDb();
        int GetCount(string tableName, string wheresql);
        int ChangePwd(string newPwd);
        /// <summary>
        /// Parameters go in and out as object, so one signature covers each provider's own
        /// parameter type.
        /// </summary>
        void AddParameter(string name, object value);
        void ClearParameter(object name, object value);
        object[] GetParameter();
        object[] GetParameter(RyQuickSQL mySQL);
        /// <summary>
        /// The GetPageSQL members return SQL text rather than running it; the overloads that take
        /// field set the selected columns.
        /// </summary>
        string GetPageSQL(string tableName, string wheresql, string orderSQL);
        string GetPageSQL(string field, string tableName, string wheresql, string orderSQL);
        string GetPageSQL2(string tableName, string wheresql, string orderSQL);
        string GetPageSQL2(string field, string tableName, string wheresql, string orderSQL);
        bool ContainsData(string sql, object[] Parameter);
        DataSet ReadData(string sql, object[] Parameter);
        DataSet ReadData(string sql, RyQuickSQL mySQL);
        DataSet ReadData(string sql);
        /// <summary>
        /// ReadData and DelById accept the record id as either string or int.
        /// </summary>
        DataSet ReadData(string tableName, string id);
        DataSet ReadData(string tableName, int id);
        int ExecuteNonQuery(string sql, object[] Parameter);
        int ExecuteNonQuery(RyQuickSQL mySQL, string wheresql, bool IsAdd);
        int ExecuteNonQuery(string sql, RyQuickSQL mySQL);
        int ExecuteNonQuery(string sql);
        int Insert(RyQuickSQL mySQL);
        int Update(RyQuickSQL mySQL, string wheresql);
        int DelById(string tableName, string id);
        int DelById(string tableName, int id);
        int CreateDb(RyQuickSQL mySQL);
        void BeginTransaction();
        void Commit();
        /// <summary>
        /// 释放资源并关闭连接
        /// </summary>
        void Free();
    }
}
