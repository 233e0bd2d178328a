using System;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Lunar dates, leap months, solar terms and the dog days from ChinaDate.
    /// </summary>
    public class LunarTests
    {
        [Fact]
        public void LunarDatesBothWaysAndLeapMonth()
        {
            Assert.True(ChinaDate.GetLunarFromDay(2024, 2, 10, out int y, out int m, out int d, out bool leap));
            Assert.Equal((2024, 1, 1, false), (y, m, d, leap));
            Assert.Equal("[龙]甲辰年 正月初一", ChinaDate.GetChinaDate(new DateTime(2024, 2, 10)));
            Assert.Equal("春节", ChinaDate.GetChinaHoliday(new DateTime(2024, 2, 10)));

            // 2023 has a leap second month, starting on 22 March
            Assert.Equal(2, ChinaDate.GetLunarLeapMonth(2023));
            Assert.True(ChinaDate.GetDayFromLunar(2023, 2, 1, true, out int ay, out int am, out int ad));
            Assert.Equal(new DateTime(2023, 3, 22), new DateTime(ay, am, ad));
        }

        [Fact]
        public void SolarTermsAndDogDays()
        {
            Assert.Equal("清明", ChinaDate.GetSolarTerm(new DateTime(2024, 4, 4)));
            Assert.Equal("", ChinaDate.GetSolarTerm(new DateTime(2024, 4, 5)));
            SolarTerm[] terms = ChinaDate.GetSolarTerm(2024, 12);
            Assert.Equal("大雪", terms[0].Name);
            Assert.Equal(("冬至", 21), (terms[1].Name, terms[1].SolarTermDateTime.Day));

            Assert.Equal(new DateTime(2024, 7, 15), ChinaDate.Get3Fu(2024, 0).Date);
            Assert.Equal(new DateTime(2024, 8, 14), ChinaDate.Get3Fu(2024, 2).Date);
        }

        [Fact]
        public void YearNamesLunarMonthsAndCenturyYears()
        {
            // the name follows the lunar year, whatever side of 立春 or New Year's day the date is
            Assert.Equal("[兔]癸卯年 正月初一", ChinaDate.GetChinaDate(new DateTime(2023, 1, 22)));
            Assert.Equal("[兔]癸卯年", ChinaDate.GetYear(new DateTime(2023, 1, 25)));
            Assert.Equal("[猴]戊申年", ChinaDate.GetYear(new DateTime(2028, 1, 30)));
            Assert.Equal("[蛇]乙巳年", ChinaDate.GetYear(new DateTime(2026, 2, 10)));

            // 三月 of 2025 has 30 days: 初十 on 7 April, 四月初一 on 28 April
            Assert.Equal("三月初十", ChinaDate.GetMonth(2025, 4, 7) + ChinaDate.GetDay(2025, 4, 7));
            Assert.Equal(30, ChinaDate.GetLunarMonthDays(2025, 3));
            Assert.True(ChinaDate.GetDayFromLunar(2025, 4, 1, false, out int y, out int m, out int d));
            Assert.Equal(new DateTime(2025, 4, 28), new DateTime(y, m, d));

            // 2100 is no leap year: GetSolarTerm agrees with GetJieQiInAYear (惊蛰 4, 春分 5)
            SolarTerm[] terms = ChinaDate.GetSolarTerm(2100, 3);
            ChinaDate.GetJieQiInAYear(2100, 4, out _, out int jingZhe, out _, out _);
            ChinaDate.GetJieQiInAYear(2100, 5, out _, out int chunFen, out _, out _);
            Assert.Equal((jingZhe, chunFen), (terms[0].SolarTermDateTime.Day, terms[1].SolarTermDateTime.Day));
        }
    }
}
