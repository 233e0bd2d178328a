/*
 * Date and time helpers built on DateTime: Monday-first week numbers, week ranges and counts,
 * month counts, Chinese-text duration strings, and conversions between DateTime and Unix-second or
 * JavaScript-millisecond timestamps. Week logic builds in one direction. GetWeek_index maps a date
 * to 1–7, GetWeekInfo turns that into a Monday-to-Sunday range, and GetWeekCount and InSameWeek
 * compare the range starts. Every timestamp method rebases the 1970 epoch into local time through
 * TimeZone.CurrentTimeZone, so they read and return local clock times. Several of them catch
 * exceptions and return a fixed fallback date instead of throwing.
 */
using quadaDex.Pram;
using System;

namespace quadaDex
{
    public static class LorvoDor
    {

        /// <summary>
        /// 获取星期序号(周一为1,周日为7)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static int GetWeek_index(this DateTime dt)
        {
            // .NET numbers Sunday as 0 and Monday to Saturday as 1 to 6, so only Sunday needs
            // remapping to 7 for a Monday-first week.
            int week = dt.DayOfWeek.ToInt();
            if (week == 0) { week = 7; }
            return week;
        }
        public static string GetWeekName(int index)
        {
            // Position 0 holds Monday's character and position 6 Sunday's, matching GetWeek_index,
            // hence the index - 1 below.
            string[] items = "一,二,三,四,五,六,日".Split(',');
            if (index.IsInRange(1, 7))
            {
                return items[index - 1];
            }
            // An index that IsInRange rejects, such as 0, yields an empty string rather than an
            // exception.
            return "";
        }

        public static string GetWeekName(DateTime dt)
        {
            return GetWeekName(GetWeek_index(dt));
        }
        public static WeekInfo GetWeekInfo(DateTime dt)
        {
            int week = GetWeek_index(dt);
            // Both ends are midnight. For a Wednesday (week 3) the start is two days back, the
            // Monday, and the end is four days on, the Sunday. The end is the start of Sunday, so
            // range checks against it should compare dates.
            return new WeekInfo(){startDate=dt.Date.AddDays(-week + 1),endDate=dt.Date.AddDays(7-week)};
        }
        /// <summary>
        /// 计算两个日期的相差周数
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static int GetWeekCount(DateTime dt1, DateTime dt2)
        {
            // Comparing Monday starts counts week boundaries crossed, not elapsed days. A Sunday
            // and the next Monday give 7 days between starts, so 1, while a Monday and the Sunday
            // after give 0. The result is negative when dt2 lies in an earlier week.
            return ((GetWeekInfo(dt2).startDate-GetWeekInfo(dt1).startDate).TotalDays.ToInt()/7);
        }
        /// <summary>
        /// 计算两个日期的相差月份数
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static int GetMonthCount(DateTime dt1, DateTime dt2)
        {
            // The day is ignored. From November of one year to February of the next gives
            // (Y+1)*12+2 - (Y*12+11) = 3, and the 31st to the 1st of the next month gives 1.
            return (dt2.Year * 12 + dt2.Month) - (dt1.Year * 12 + dt1.Month);
        }
        public static DateTime GetMonthStart(this DateTime dt)
        {
            // Subtracting Day-1 days reaches the 1st, so the 15th moves back 14 days; .Date then
            // drops the time of day.
            return dt.AddDays(-dt.Day+1).Date;
        }
        public static bool InSameWeek(DateTime dt1,DateTime dt2)
        {
            return GetWeekInfo(dt2).startDate == GetWeekInfo(dt1).startDate;
        }
        public static bool InSameMonth(DateTime dt1,DateTime dt2)
        {
            return (dt2.Year==dt1.Year && dt2.Month==dt1.Month);
        }
        public static bool InSameDay(DateTime dt1,DateTime dt2)
        {
            return dt2.Date == dt1.Date;
        }
        public static string DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            return DateDiff(DateTime1, DateTime2, true);
        }
        public static string DateDiff(DateTime DateTime1, DateTime DateTime2, bool seconds)
        {
            string dateDiff = "";
            try
            {
                // Both values become spans measured from tick zero, and Duration makes the
                // difference absolute, so argument order does not matter.
                TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
                TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
                TimeSpan ts = ts1.Subtract(ts2).Duration();
                // Zero components are left out, so 1 day, 0 hours, 5 minutes and 3 seconds renders
                // as 1天5分钟3秒. Days is unbounded, so long spans never fold into months or years.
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
                if (ts.Seconds != 0 & seconds)
                {
                    dateDiff = dateDiff + ts.Seconds.ToString() + "秒";
                }
            }
            catch
            {
            }
            // An empty result, from equal times or a difference below the smallest unit shown,
            // becomes 0秒 when seconds are shown and 0分钟 otherwise.
            if (dateDiff == "")
            {
                dateDiff = "0" + (seconds ? "秒" : "分钟");
            }
            return dateDiff;
        }
        public static string GetTimeStr(long Seconds)
        {
            // Adding the count to MinValue and diffing back formats a plain duration, so 3661
            // becomes 1小时1分钟1秒. A negative count throws from AddSeconds, since no date lies before
            // MinValue.
            DateTime dt1 = DateTime.MinValue;
            DateTime dt2 = DateTime.MinValue;
            dt2 = dt2.AddSeconds(Seconds);
            return DateDiff(dt1, dt2);
        }
        public static string DateDiff(DateTime DateTime1)
        {
            return DateDiff(DateTime1, DateTime.Now);
        }

        #region 时间戳

        /// <summary>
        /// DateTime时间格式转换为Unix时间戳格式
        /// </summary>
        /// <param name="time"> DateTime时间格式</param>
        /// <returns>Unix时间戳格式</returns>
        public static long DateTimeToUnixTime(DateTime time)
        {
            // The epoch has Unspecified kind, which ToLocalTime treats as UTC, so the epoch
            // becomes local clock time and time is taken as local. The cast truncates fractional
            // seconds toward zero.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
            return (long)(time - startTime).TotalSeconds;
        }

        /// <summary>
        /// 时间戳转为C#格式时间
        /// </summary>
        /// <param name="timeStamp">Unix时间戳格式</param>
        /// <returns>C#格式时间</returns>
        public static DateTime UnixTimeToDateTime(string timeStamp)
        {
            try
            {
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                // Any exception, from parsing or from AddSeconds leaving DateTime's range, returns
                // the plain 1970 date, which unlike a normal result is not shifted to local time.
                return dtStart.AddSeconds(timeStamp.ToDouble());
            }
            catch
            {
                return new DateTime(1970,1,1);
            }
        }

        /// <summary>
        /// 时间戳转为C#格式时间
        /// </summary>
        /// <param name="timeStamp">Unix时间戳格式</param>
        /// <returns>C#格式时间</returns>
        public static DateTime UnixTimeToDateTime(long timeStamp)
        {
            try
            {
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                return dtStart.AddSeconds(timeStamp);
            }
            catch
            {
                return new DateTime(1970, 1, 1);
            }
        }

        /// <summary>
        /// DateTime时间格式转换为JS毫秒时间戳格式
        /// </summary>
        /// <param name="time"> DateTime时间格式</param>
        /// <returns>JS毫秒时间戳格式</returns>
        public static long DateTimeToJSTime(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
            // This uses the same local epoch as DateTimeToUnixTime, but the value is 1000 times
            // larger for the same instant and is truncated to whole milliseconds.
            return (long)(time - startTime).TotalMilliseconds;
        }

        /// <summary>
        /// 时间戳转为C#格式时间
        /// </summary>
        /// <param name="timeStamp">JS毫秒时间戳格式</param>
        /// <returns>C#格式时间</returns>
        public static DateTime JSTimeToDateTime(string timeStamp)
        {
            try
            {
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                return dtStart.AddMilliseconds(timeStamp.ToInt64(0L));
            }
            catch
            {
                return new DateTime(1970, 1, 1);
            }
        }

        /// <summary>
        /// 时间戳转为C#格式时间
        /// </summary>
        /// <param name="timeStamp">JS毫秒时间戳格式</param>
        /// <returns>C#格式时间</returns>
        public static DateTime JSTimeToDateTime(long timeStamp)
        {
            try
            {
                DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                return dtStart.AddMilliseconds(timeStamp);
            }
            catch
            {
                return new DateTime(1970, 1, 1);
            }
        }

        /// <summary>
        /// 年月日
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        public static DateTime ToDate(int year, int month, int day)
        {
            try
            {
                // An impossible combination such as month 13 or February 30 makes the constructor
                // throw, and a fixed fallback date comes back instead.
                return new DateTime(year, month, day);
            }catch
            {
                return new DateTime(2000, 1, 1);
            }
        }
        #endregion

        /// <summary>
        /// 组合日期时间
        /// </summary>
        /// <param name="date"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(DateTime date, DateTime time)
        {
            // Year, month and day come from date, and hour through millisecond from time. Finer
            // ticks and both Kinds are dropped, so the result is Unspecified.
            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
        }
        /// <summary>
        /// 分钟起始
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime StartMinute(DateTime dt)
        {
            // This truncates to the minute, so 10:15:42.350 becomes 10:15:00; ticks finer than a
            // millisecond are kept.
            return dt.AddMilliseconds(-dt.Millisecond).AddSeconds(-dt.Second);
        }
        /// <summary>
        /// 秒起始
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime StartSecond(DateTime dt)
        {
            return dt.AddMilliseconds(-dt.Millisecond);
        }
        /// <summary>
        /// 转换为当天的秒
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static long DaySecond(DateTime dt)
        {
            // The result runs from 0 to 86399, and 01:02:03 gives 3600 + 120 + 3 = 3723;
            // milliseconds are ignored.
            return dt.Hour*3600+dt.Minute*60+dt.Second;
        }
    }
}
