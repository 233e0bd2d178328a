/*
 * Helpers for converting, validating and slicing strings, many of which catch any exception and
 * fall back to a caller-supplied default, an empty string or false instead of throwing. Base64
 * encoding and decoding pair up through the process's default text encoding, the number and date
 * parsers use System.Convert and so follow the current culture, and the wildcard methods turn '*'
 * and '?' patterns into regular expressions after escaping other metacharacters. The class holds
 * no fields; the pattern and character-class checks are static, the rest are instance methods.
 */
using System;
using System.Text.RegularExpressions;
namespace quadaDex
{
    public class Strings
    {
        /// <summary>
        /// 将字符串转成Base64字符，用于access或mysql存储特殊字符串
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string StrToBase64(string input)
        {
            // Base64ToStr decodes with the same Encoding.Default, so text round-trips only when
            // both run under the same default encoding.
            System.Text.Encoding Encode = System.Text.Encoding.Default; // 防止中文


            byte[] bytedata = Encode.GetBytes(input);
            return System.Convert.ToBase64String(bytedata, 0, bytedata.Length);
        }

        /// <summary>
        /// base64字符转成字符串
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string Base64ToStr(string input)
        {
            try
            {
                byte[] Input = System.Convert.FromBase64String(input);

                return System.Text.Encoding.Default.GetString(Input);
            }
            catch
            {
                // Malformed Base64 ends up here, so an empty result cannot tell bad input from an
                // encoded empty string.
                return "";
            }
        }

        /// <summary>
        /// 获取是否日文，不能识别日文汉字
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool IsJapanese(string text)
        {
            var regex = new System.Text.RegularExpressions.Regex(@"[\p{IsHiragana}\p{IsKatakana}]");
            // The middle dot '・' sits in the Katakana block, so it is removed first; otherwise a
            // name containing only Latin letters and that separator would count as Japanese.
            return regex.IsMatch(text.Replace("・", ""));
        }

        public bool StrToBool(string Str, bool defValue)
        {
            try
            {
                // Only "1" and a case-insensitive "true" give true; any other text such as "yes"
                // gives false, not defValue. A null Str makes ToLower throw, which is caught and
                // returns defValue.
                if (Str=="1"||Str.ToLower()=="true")
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return defValue;
            }
        }

        //double
        public double StrToDouble(string Str, double defValue)
        {
            try
            {
                // A null Str converts to 0 instead of throwing; unparsable or out-of-range text
                // falls through to defValue.
                return System.Convert.ToDouble(Str);
            }
            catch
            {
                return defValue;
            }
        }
        //时间差
        public string DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            string dateDiff = "";
            try
            {
                TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
                TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
                // Duration makes the result independent of argument order, so DateDiff(a, b) and
                // DateDiff(b, a) give the same text.
                TimeSpan ts = ts1.Subtract(ts2).Duration();
                // Zero components are skipped and milliseconds are dropped: 1 day, 0 hours, 5
                // minutes, 3 seconds gives "1天5分钟3秒".
                if (ts.Days != 0)
                {
                    dateDiff = ts.Days.ToString() + "天";
                }
                if (ts.Hours != 0)
                {
                    dateDiff = dateDiff + ts.Hours.ToString() + "小时";
                }
                if (ts.Minutes != 0)
                {
                    dateDiff = dateDiff + ts.Minutes.ToString() + "分钟";
                }
                if (ts.Seconds != 0)
                {
                    dateDiff = dateDiff + ts.Seconds.ToString() + "秒";
                }
            }
            catch { }
            // Any gap under one second produces no parts at all and is reported as "0秒".
            if (dateDiff == "")
            {
                dateDiff = "0秒";
            }
            return dateDiff;
        }

        public string DateDiff(DateTime DateTime1)
        {
            // Compares against local DateTime.Now.
            return DateDiff(DateTime1, DateTime.Now);
        }


        //int
        public int StrToInt(string Str, int defValue)
        {
            try
            {
                return System.Convert.ToInt32(Str);
            }
            catch
            {
                return defValue;
            }
        }
        //限制在一定范围
        public int StrToInt(string Str, int minValue, int maxValue, int defValue)
        {
            try
            {
                int i = System.Convert.ToInt32(Str);
                // Both bounds are inclusive; "3.5" fails conversion and "11" with a maximum of 10
                // is out of range, and both return defValue.
                if (i >= minValue && i <= maxValue)
                {
                    return i;
                }
                return defValue;
            }
            catch
            {
                return defValue;
            }
        }
        //bool
        public int BoolToInt(bool sValue)
        {
            try
            {
                if (sValue)
                {
                    return 1;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }
        //是否是有效的bool类型
        public bool IsBool(string sValue)
        {
            try
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, so "1" is rejected
                // here although StrToBool treats it as true. A null string converts to false
                // without an exception and so counts as valid.
                System.Convert.ToBoolean(sValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
        //是否是有效的数字
        public bool IsDouble(string sValue)
        {
            try
            {
                System.Convert.ToDouble(sValue);
                return true;
            }
            catch
            {
                return false;
            }
        }
        //是否是数字（整）
        public bool IsInt(string sValue)
        {
            try
            {
                // The range is Int64, so "3000000000" passes even though StrToInt cannot hold it.
                // A null sValue converts to 0 but then fails at IndexOf and is caught, giving
                // false.
                System.Convert.ToInt64(sValue);
                if (sValue.IndexOf(".") >= 0)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        //转换成日期，无效时返回2000-1-1
        public DateTime ToDate(int year, int month, int day)
        {
            try
            {
                // The date is built as text and parsed under the current culture, so impossible
                // values such as month 13 or day 31 in a 30-day month reach the catch.
                return System.Convert.ToDateTime(year.ToString() + "-" + month.ToString() + "-" + day.ToString());
            }
            catch
            {
                return System.Convert.ToDateTime("2000-1-1");
            }
        }


        //留言添加换行符
        public string AppendStr(string str, string addstr)
        {
            // The CRLF separator is only added when both parts are non-empty, so appending to an
            // empty note leaves no leading blank line.
            if (str == "")
            {
                return addstr;
            }
            if (addstr == "")
            {
                return str;
            }
            return str + "\r\n" + addstr;
        }

        //ASP中截取字符串
        //point1 可以为nullstr
        //point2 可以为nullstr
        //iPos1 开始位置
        //返回endPos 结束位置
        public string GetStr(string str, string point1, string point2, int iPos1, out int endPos, string defValue)
        {
            int iPos2 = 0;
            endPos = 0;

            // Example: str "a[b]c", point1 "[", point2 "]", iPos1 0 finds "[" at 1 and "]" at 3,
            // returns "b" and sets endPos to 4, which a caller can pass back as iPos1 to read the
            // next bracketed value.
            if (iPos1 >= str.Length)
            {
                return defValue;
            }
            if (point1 != "")
            {
                iPos1 = str.IndexOf(point1, iPos1);
            }

            // Empty point1 keeps iPos1 as the start; a nonempty point1 that is not found gives -1
            // and defValue, leaving endPos at 0.
            if (iPos1 == -1)
            {
                return defValue;
            }
            if (point2 == "")
            {
                iPos2 = str.Length;
            }
            else
            {
                // The search for point2 starts after point1, so a missing point2 yields -1 and
                // defValue below; an empty point2 takes the rest of the string and endPos becomes
                // str.Length.
                iPos2 = str.IndexOf(point2, iPos1 + point1.Length);
            }
            if (iPos1 < iPos2 && iPos1 >= 0)
            {
                string tmpstr = str.Substring(iPos1 + point1.Length, iPos2 - iPos1 - point1.Length);
                endPos = iPos2 + point2.Length;
                return tmpstr;
            }
            return defValue;
        }

        /// <summary>
        /// 判断字符串中是否只包含英文和数字。
        /// </summary>
        public static bool IsEngOrNum(string str)
        {
            // An empty string has no disallowed character and passes; only ASCII letters count, so
            // accented letters fail. The same holds for IsEng and IsNum.
            return !Regex.IsMatch(str, @"[^0-9a-zA-Z]");
        }

        /// <summary>
        /// 判断字符串中是否只包含英文。
        /// </summary>
        public static bool IsEng(string str)
        {
            return !Regex.IsMatch(str, @"[^a-zA-Z]");
        }

        /// <summary>
        /// 判断字符串中是否只包含数字。
        /// </summary>
        public static bool IsNum(string str)
        {
            return !Regex.IsMatch(str, @"[^0-9]");
        }

        /// <summary>
        /// 检查是否匹配类似 直接输入 *.bat 或者输入 1*.bat 或者输入 ?.bat 或者 1:1.bat 等规则
        /// </summary>
        /// <param name="str"></param>
        /// <param name="likestr"></param>
        public static bool IsMatchStr(string str, string likestr)
        {
            // Every regex metacharacter in the pattern is escaped except '?' and '*', which become
            // wildcards, so "1*.bat" turns into "^1.*\.bat$".
            Regex regex = new Regex(@"[.$^{\[(|)*+?\\]");
            var likestr2 = regex.Replace(likestr, m =>
            {

                switch (m.Value)
                {
                    case "?":
                        // "?" stands for exactly one character; "?.bat" does not match ".bat".
                        return ".";
                    case "*":
                        return ".*";
                    default:
                        return @"\" + m.Value;
                }
            });
            // Anchored, so the whole of str has to match; "*.bat" does not match "a.bat.txt".
            Regex reg = new Regex("^" + likestr2 + "$");
            return reg.IsMatch(str);
        }

        /// <summary>
        /// 替换类似 直接输入 *.bat 或者输入 1*.bat 或者输入 ?.bat 或者 1:1.bat 等规则
        /// </summary>
        /// <param name="str"></param>
        /// <param name="likestr"></param>
        public static string ReplaceByMatch(string str, string likestr, string replacement)
        {
            Regex regex = new Regex(@"[.$^{\[(|)*+?\\]");
            var likestr2 = regex.Replace(likestr, m =>
            {

                switch (m.Value)
                {
                    case "?":
                        // Unlike IsMatchStr, '?' means zero or one character and the pattern is
                        // not anchored, so every occurrence inside str is replaced. The greedy
                        // ".*" spans as far as it can: "*.bat" on "a.bat b.bat" matches the whole
                        // string once.
                        return ".?";
                    case "*":
                        return ".*";
                    default:
                        return @"\" + m.Value;
                }
            });
            Regex reg = new Regex(likestr2);
            return reg.Replace(str, replacement);
        }
        public static string Replace(string str,string oldValue,string newValue, bool IgnoreCase)
        {
            if (IgnoreCase)
            {
                string newStr = "";
                string oldStr = str;
                // Each pass copies the text before the hit plus newValue and resumes after the
                // matched length, so inserted text is never searched again.
                int i = oldStr.IndexOfEx(oldValue);
                while (i >= 0)
                {
                    newStr += oldStr.Substring(0, i) + newValue;
                    oldStr = oldStr.Substring(i + oldValue.Length);

                    i = oldStr.IndexOfEx(oldValue);
                }
                newStr += oldStr;
                return newStr;
            }
            else
            {
                return str.Replace(oldValue, newValue);
            }
        }

        /// <summary>
        /// 获取匹配的字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="likestr"></param>
        /// <param name="isRegex">like语法</param>
        public static string GetMatchStr(string str, string likestr, bool isRegex)
        {
            // When isRegex is true, likestr is used as a raw regular expression; otherwise it gets
            // the same wildcard translation as ReplaceByMatch.
            string likestr2 = likestr;
            if (!isRegex)
            {
                Regex regex = new Regex(@"[.$^{\[(|)*+?\\]");
                likestr2 = regex.Replace(likestr, m =>
                {
                    switch (m.Value)
                    {
                        case "?":
                            return ".?";
                        case "*":
                            return ".*";
                        default:
                            return @"\" + m.Value;
                    }
                });
            }
            //正则匹配
            Match match = Regex.Match(str, likestr2);
            // Only the first match is returned; with no match, Match.Value is an empty string.
            return match.Value;
        }

    }
}
