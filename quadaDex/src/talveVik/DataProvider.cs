/*
 * Names the three supported database kinds and gives one check that a DataSet's first table has
 * rows.
 */
using System.Data;

namespace talveVik.DataProvider
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataProviderType
    {
        SQLite,
        MySql,
        SqlServer
    }
    /// <summary>
    /// 数据操作辅助类
    /// </summary>
    public class DataProvider
    {
        /// <summary>
        /// 数据集的第一个表是否有记录
        /// </summary>
        public bool HaveData(DataSet ds)
        {
            // The checks short-circuit, so a null set or one with no tables returns false instead
            // of throwing.
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
        }
    }
}
