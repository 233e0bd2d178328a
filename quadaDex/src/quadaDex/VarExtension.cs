/*
 * Extension methods that turn strings and other values into int, long, double, decimal or bool
 * without throwing. String overloads use TryParse; the others use Convert inside a catch, and in
 * both cases a failure returns the caller's default. Helpers for searching, slicing and formatting
 * strings, and an inclusive range test, sit alongside.
 */
using System;

namespace quadaDex
{
    /// <summary>
    /// 类型转换扩展方法,转换失败时返回默认值
    /// </summary>
    public static class VarExtension
    {
        #region int
        public static int ToInt(this string str, int defValue = 0)
        {
            int value;
            // Only whole numbers parse, so "12.5", "" and null all give defValue.
            return int.TryParse(str, out value) ? value : defValue;
        }
        public static int ToInt(this long value, int defValue = 0)
        {
            // The numeric overloads share ToObjInt, where overflow such as 3000000000L or a NaN
            // double reaches the catch and returns defValue.
            return value.ToObjInt(defValue);
        }
        public static int ToInt(this double value, int defValue = 0)
        {
            return value.ToObjInt(defValue);
        }
        public static int ToInt(this float value, int defValue = 0)
        {
            return value.ToObjInt(defValue);
        }
        public static int ToInt(this decimal value, int defValue = 0)
        {
            return value.ToObjInt(defValue);
        }
        /// <summary>
        /// 枚举、JToken等可转换对象转为int,小数四舍六入
        /// </summary>
        public static int ToInt(this object value, int defValue = 0)
        {
            return value.ToObjInt(defValue);
        }
        private static int ToObjInt(this object value, int defValue)
        {
            try
            {
                // Convert rounds halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4; a
                // null object gives 0 rather than defValue, because Convert returns 0 for null
                // instead of throwing.
                return Convert.ToInt32(value);
            }
            catch
            {
                return defValue;
            }
        }
        #endregion

        #region int64,double,decimal,bool
        public static long ToInt64(this string str, long defValue = 0)
        {
            long value;
            return long.TryParse(str, out value) ? value : defValue;
        }
        public static long ToInt64(this object value, long defValue = 0)
        {
            try
            {
                // Same rules as ToObjInt: halves round to even, null gives 0, and any failure
                // gives defValue.
                return Convert.ToInt64(value);
            }
            catch
            {
                return defValue;
            }
        }
        public static double ToDouble(this string str, double defValue = 0)
        {
            double value;
            // Parses with the current culture's number format.
            return double.TryParse(str, out value) ? value : defValue;
        }
        public static double ToDouble(this object value, double defValue = 0)
        {
            try
            {
                return Convert.ToDouble(value);
            }
            catch
            {
                return defValue;
            }
        }
        public static decimal ToDecimal(this object value, decimal defValue = 0)
        {
            try
            {
                return Convert.ToDecimal(value);
            }
            catch
            {
                return defValue;
            }
        }
        /// <summary>
        /// 只有"1"和"true"(不分大小写)为true
        /// </summary>
        public static bool ToBool(this object value)
        {
            if (value == null) { return false; }
            // The value is trimmed and lowered first, so " TRUE " is true, while "yes", "2" and
            // null are false.
            string str = value.ToString().Trim().ToLower();
            return str == "1" || str == "true";
        }
        #endregion

        #region string
        /// <summary>
        /// 是否是整数(不含小数点)
        /// </summary>
        public static bool IsInt(this string str)
        {
            long value;
            // "-5" passes, while "1.0" and null are rejected.
            return str != null && str.IndexOf(".") < 0 && long.TryParse(str, out value);
        }
        /// <summary>
        /// 不区分大小写查找,找不到返回-1
        /// </summary>
        public static int IndexOfEx(this string str, string value)
        {
            if (str == null || value == null) { return -1; }
            // The comparison is ordinal and ignores case, so the result does not depend on
            // culture.
            return str.IndexOf(value, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 截取str1和str2之间的字符串,str1为空时从开头截取,str2为空时截取到末尾,找不到返回空
        /// </summary>
        public static string GetStr(this string str, string str1, string str2)
        {
            if (str == null) { return ""; }
            // Trace: "a[b]c" with "[" and "]": start = 1 + 1 = 2, end = 3, result "b".
            int start = str1 == "" ? 0 : str.IndexOf(str1);
            if (start < 0) { return ""; }
            start += str1.Length;
            // The end marker is searched only after the start marker, so "x]a[b]" with "[" and "]"
            // still returns "b".
            int end = str2 == "" ? str.Length : str.IndexOf(str2, start);
            if (end < 0) { return ""; }
            return str.Substring(start, end - start);
        }
        public static string ToNString(this decimal value, string format)
        {
            // Takes a .NET numeric format string such as "0.00" and uses the current culture.
            return value.ToString(format);
        }
        public static string ToNString(this double value, string format)
        {
            return value.ToString(format);
        }
        public static string ToDateTimeStr(this DateTime dt)
        {
            // Uses a 24-hour clock with every field zero-padded.
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        /// <summary>
        /// 是否在min和max之间(包含两端)
        /// </summary>
        public static bool IsInRange(this int value, int min, int max)
        {
            // When min is greater than max, no value is in range.
            return value >= min && value <= max;
        }
    }
}
