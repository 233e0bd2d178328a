using System.Collections.Generic;

namespace talveVik
{
    /// <summary>
    /// 快速生成参数化的插入、更新SQL语句
    /// </summary>
    public class RyQuickSQL
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// 字段及值,按添加顺序
        /// </summary>
        public List<SQLIitem> List { get; } = new List<SQLIitem>();
        /// <summary>
        /// 额外参数,排在字段参数之后
        /// </summary>
        public List<SQLIitem> List_param { get; } = new List<SQLIitem>();

        public RyQuickSQL(string tableName)
        {
            TableName = tableName;
        }
        /// <summary>
        /// 添加字段及值
        /// </summary>
        public void AddField(string field, object value)
        {
            List.Add(new SQLIitem(field, value));
        }
        /// <summary>
        /// 清空字段和参数,表名不变
        /// </summary>
        public void Clear()
        {
            List.Clear();
            List_param.Clear();
        }
        /// <summary>
        /// The parameter name the providers' GetParameter gives a field: "@" with brackets and a
        /// leading "@" removed.
        /// </summary>
        private static string ParamName(string field)
        {
            return "@" + field.TrimStart('@').TrimStart('[').TrimEnd(']');
        }
        /// <summary>
        /// 获取插入SQL,值为 @字段 参数
        /// </summary>
        public string GetInsertSQL()
        {
            string fields = "";
            string values = "";
            for (int i = 0; i < List.Count; i++)
            {
                fields += (i == 0 ? "" : ",") + List[i].Field;
                values += (i == 0 ? "" : ",") + ParamName(List[i].Field);
            }
            return "insert into " + TableName + " (" + fields + ") values (" + values + ")";
        }
        /// <summary>
        /// 获取更新SQL(不含where),值为 @字段 参数
        /// </summary>
        public string GetUpdateSQL()
        {
            string sets = "";
            for (int i = 0; i < List.Count; i++)
            {
                sets += (i == 0 ? "" : ",") + List[i].Field + "=" + ParamName(List[i].Field);
            }
            return "update " + TableName + " set " + sets;
        }
    }
}
