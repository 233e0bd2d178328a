/*
 * Carries one named value for building SQL: Field is the column or parameter name, value is its
 * data, and len is a length that CreateDb uses for string columns, where 0 means no fixed length.
 */
using System.Data.SqlTypes;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Windows.Forms;

namespace talveVik
{
    /// <summary>
    /// 该值用来记录QuickSQL对象中列字段的名称和值，并保持添加字段顺序，以免启动PreparedStatement时出错
    /// </summary>
    public class SQLIitem
    {
        public object value;
        public string Field = "";// <ColList Field="BH" value="12345" />
        public int len = 0;        
        public bool isNoValue = false;
        public SQLIitem(string _field, object _value)
        {
            Field = _field;
            value = _value;
            len = 0;
        }
        public SQLIitem(string _field, object _value, int _len)
        {
            Field = _field;
            value = _value;
            len = _len;

        }
    }
   
}
