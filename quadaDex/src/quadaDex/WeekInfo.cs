/*
 * Plain holder for one week's first and last dates, as public fields.
 */
using System;

namespace quadaDex
{
    /// <summary>
    /// 一周的起止日期(周一到周日)
    /// </summary>
    public class WeekInfo
    {
        public DateTime startDate;
        public DateTime endDate;
    }
}
