/*
 * Converts Gregorian dates to Chinese lunisolar dates and formats them. It also computes the
 * twenty-four solar terms, sexagenary year, month and day positions, zodiac signs, the 三伏 start
 * days and table-driven holidays. Lunar day and month come from GetLunarMoon, which steps through
 * mean new and full moons with periodic correction terms, and from GetLunarMonth, which counts
 * lunations since a fixed epoch and corrects them with the cumulative leap count in SCnLeapNumber
 * and the per-year leap month in SCnLeapMonth. Both tables are indexed by year plus 849, and
 * GetLunarFromDay accepts only years -849 to 2100. Solar terms come from the closed formula in
 * GetJieQiDayTimeFromYear, whose result is a fractional day of the year, and day arithmetic rests
 * on standard day numbers that switch between Julian and Gregorian rules in October 1582. The
 * three holiday tables are filled once by the static constructor and are only read afterwards.
 */
using System;
using System.Collections;
using System.Globalization;
using quadaDex;

/// <summary>
/// 中国日历
/// 农历 公历节日 公历与农历对应数据 生肖计算
/// 二十四节气
/// </summary>
public static class ChinaDate
{
    /// <summary>
    /// 中国阴阳历对象
    /// </summary>
    private static ChineseLunisolarCalendar china = new ChineseLunisolarCalendar();

    /// <summary>
    /// 月亮周期类型
    /// </summary>
    public enum TMoonPhase
    {
        /// <summary>
        /// GetLunarMoon also reports mpNone for any date that is neither the new-moon day nor the
        /// full-moon day, and then sets theTime to -1.
        /// </summary>
        mpNone = 0,		// 无
        mpShuo = 1,		// 朔，即初一
        mpWang = 2		// 望，即十五
    }

    /// <summary>
    /// 日历类型
    /// </summary>
    public enum TCalendarType
    {
        ctinvalid = 0,
        ctJulian = 1,
        ctGregorian = 2,
        /// <summary>
        /// GetCalendarType returns this for 5 to 14 October 1582, and GetEquStandardDays turns such
        /// dates into day number 0.
        /// </summary>
        ctInvalid=3	// 无效
    }

    /// <summary>
    /// 月食类型
    /// </summary>
    public enum TEclipseType
    {
        etNone = 0,		  // 非月食
        /// <summary>
        /// GetLunarMoon sets etSolar for an eclipse candidate on a new-moon step and keeps it
        /// there; on a full-moon (half) step the value is replaced by etMoonHalf or etMoonFull.
        /// </summary>
        etSolar = 1,    // 日偏食
        etMoonFull = 2, // 月全食
        etMoonHalf = 3  // 月偏食
    }

    /// <summary>
    /// 查询农历的方向
    /// </summary>
    public enum TLunarSearchDirection { lsdInvalid, lsdUp, lsdDown }


    /// <summary>
    /// 返回指定阳历日期时间的中国阴阳日期详细描述
    /// </summary>
    public static string GetChinaDate(DateTime dt)
    {
        // Year, month and day are each converted on their own, so the lunar conversion runs three
        // times for the same date; the result reads "[animal]stem-branch年 month day".
        string tmp = string.Format("{0} {1}{2}", GetYear(dt), GetMonth(dt), GetDay(dt));
        // GetSolarTerm is empty unless a term falls exactly on this date, so the bracketed suffix
        // appears only on term days.
        string d2 = GetSolarTerm(dt);
        if (d2 != "")
        {
            tmp = tmp + " (" + d2 + ")";
        }
        return tmp;
    }

    /// <summary>
    /// 返回指定阳历日期时间的中国阴阳日期详细描述
    /// </summary>
    public static string GetChinaDate(int AYear, int AMonth, int ADay)
    {
        // Same composition as the DateTime overload, but no DateTime is built, so years the
        // DateTime type cannot represent can still be passed here.
        string tmp = string.Format("{0} {1}{2}", GetYear(AYear, AMonth, ADay), GetMonth(AYear, AMonth, ADay), GetDay(AYear, AMonth, ADay));
        string d2 = GetSolarTerm(AYear, AMonth, ADay);
        if (d2 != "")
        {
            tmp = tmp + " (" + d2 + ")";
        }
        return tmp;
    }

    /// <summary>
    /// 二十四节气
    /// </summary>
    private static readonly string[] JQ = new string[] { "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至", "小寒", "大寒" };

    /// <summary>
    /// 阳历日期对应节日列表
    /// </summary>
    private static readonly Hashtable gHoliday = new Hashtable();

    /// <summary>
    /// 农历日期对应节日列表
    /// </summary>
    private static readonly Hashtable nHoliday = new Hashtable();

    /// <summary>
    /// 阳历月份第几个星期几对应节日列表
    /// </summary>
    private static readonly Hashtable wHoliday = new Hashtable();

    /// <summary>
    /// 每月的天数列表
    /// </summary>
    private static readonly int[] MonthDays = new int[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    /// <summary>
    /// 每月的天数列表2
    /// </summary>
    private static readonly int[] MonthDays2 = new int[] { 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so a month-day key may appear only once per table.
    /// Values take the forms read by GetHolidayStr: a bare name, "name:year" or "name:year1-year2".
    /// </summary>
    static ChinaDate()
    {
        //公历节假日数据
        gHoliday.Add("0101", "元旦");
        // The year after the colon is a first year; GetHolidayStr returns an empty string for
        // earlier years.
        gHoliday.Add("0210", "气象节:1991");
        gHoliday.Add("0214", "情人节");
        gHoliday.Add("0303", "全国爱耳日:1999");
        gHoliday.Add("0305", "雷锋日:1963");
        gHoliday.Add("0308", "妇女节:1975");
        gHoliday.Add("0312", "植树节:1979");
        gHoliday.Add("0315", "消权日:1983");
        gHoliday.Add("0322", "世界水日:1993");
        gHoliday.Add("0401", "愚人节:1564");
        gHoliday.Add("0422", "地球日:1970");
        gHoliday.Add("0501", "劳动节:1890");
        gHoliday.Add("0504", "青年节:1949");
        gHoliday.Add("0512", "护士节:1912");
        gHoliday.Add("0515", "家庭日:1989");
        gHoliday.Add("0517", "世界电信日:1932");
        gHoliday.Add("0531", "无烟日:1988");
        gHoliday.Add("0601", "儿童节:1950");
        gHoliday.Add("0605", "环境日:1972");
        gHoliday.Add("0606", "全国爱眼日:1996");
        gHoliday.Add("0608", "海洋日:2009");
        gHoliday.Add("0614", "世界献血日:2005");
        gHoliday.Add("0626", "禁毒日:1987");
        gHoliday.Add("0701", "建党节:1921");
        gHoliday.Add("0706", "国际接吻日:1991");
        gHoliday.Add("0707", "七七事变:1937");
        gHoliday.Add("0711", "人口日:1989");
        gHoliday.Add("0801", "建军节:1933");
        gHoliday.Add("0910", "教师节:1985");
        gHoliday.Add("0920", "爱牙日:1989");
        gHoliday.Add("0921", "和平日:2002");
        gHoliday.Add("0922", "世界无车日:1998");
        gHoliday.Add("0927", "世界旅游日:1979");
        gHoliday.Add("0929", "心脏日:2011");
        gHoliday.Add("1001", "国庆节:1949");
        gHoliday.Add("1009", "世界邮政日:1969");
        gHoliday.Add("1013", "保健日:1950");
        gHoliday.Add("1016", "粮食日:1981");
        gHoliday.Add("1028", "男性健康日:2000");
        gHoliday.Add("1031", "万圣节:600");
        gHoliday.Add("1111", "光棍节");
        gHoliday.Add("1116", "宽容日:1996");
        gHoliday.Add("1201", "艾滋病日:1988");
        gHoliday.Add("1224", "平安夜");
        gHoliday.Add("1225", "圣诞节");

        //农历节假日数据
        nHoliday.Add("0101", "春节");
        // Keys here are a two-digit lunar month and a two-digit lunar day, and GetChinaHoliday
        // looks them up only for non-leap months.
        nHoliday.Add("0115", "元宵节");
        nHoliday.Add("0202", "龙抬头");
        nHoliday.Add("0505", "端午节");
        nHoliday.Add("0624", "火把节");
        nHoliday.Add("0707", "七夕");
        nHoliday.Add("0715", "中元节");
        nHoliday.Add("0722", "财神节");
        nHoliday.Add("0815", "中秋节");
        nHoliday.Add("0909", "重阳节");
        nHoliday.Add("1001", "祭祖节");
        nHoliday.Add("1208", "腊八节");
        nHoliday.Add("1223", "小年(北方)");
        nHoliday.Add("1224", "小年(南方)");

        //阳历月份第几个星期几设置节日
        wHoliday.Add("0527", "国际母亲节:1908");
        wHoliday.Add("0637", "父亲节:1972");
        // Week ordinal 0 is looked up only for the last such weekday of the month, and "2000-2010"
        // limits the name to those years inclusive.
        wHoliday.Add("0907", "心脏日:2000-2010");
        wHoliday.Add("1011", "住房日:1986");
        wHoliday.Add("1144", "感恩节:1941");
    }

    /// <summary>
    /// 闰月数据
    /// </summary>
    private static readonly int[] SCnLeapNumber =
 	{
0, 1, 1, 1, 2, 2, 2, 3, 3, 3,
4, 4, 5, 5, 5, 6, 6, 6, 7, 7,
8, 8, 8, 9, 9, 9, 10, 10, 10, 11,
11, 12, 12, 12, 13, 13, 13, 14, 14, 15,
15, 15, 16, 16, 16, 17, 17, 17, 18, 18,
19, 19, 19, 20, 20, 20, 21, 21, 22, 22,
22, 23, 23, 23, 24, 24, 24, 25, 25, 26,
26, 26, 27, 27, 27, 28, 28, 29, 29, 29,
30, 30, 30, 31, 31, 31, 32, 32, 33, 33,
33, 34, 34, 34, 35, 35, 36, 36, 36, 37,
37, 37, 38, 38, 38, 39, 39, 40, 40, 40,
41, 41, 41, 42, 42, 43, 43, 43, 44, 44,
44, 45, 45, 46, 46, 46, 47, 47, 47, 48,
48, 48, 49, 49, 50, 50, 50, 51, 51, 52,
52, 52, 53, 53, 53, 54, 54, 54, 55, 55,
56, 56, 56, 56, 57, 57, 57, 58, 58, 59,
59, 59, 59, 60, 60, 61, 61, 62, 62, 63,
63, 64, 64, 64, 64, 65, 65, 65, 65, 66,
66, 66, 67, 67, 68, 68, 69, 69, 69, 69,
70, 71, 71, 71, 71, 71, 71, 72, 72, 73,
73, 74, 74, 74, 75, 75, 75, 75, 76, 76,
77, 77, 77, 77, 78, 79, 79, 79, 79, 79,
80, 80, 80, 81, 82, 82, 82, 83, 83, 84,
84, 84, 85, 85, 85, 86, 86, 86, 86, 87,
87, 87, 87, 88, 88, 89, 89, 90, 90, 91,
91, 91, 92, 92, 93, 93, 94, 94, 94, 94,
95, 95, 96, 96, 96, 96, 97, 97, 98, 98,
98, 99, 99, 100, 100, 100, 101, 101, 101, 102,
102, 102, 103, 103, 104, 104, 104, 105, 105, 105,
106, 106, 106, 107, 107, 107, 108, 108, 109, 109,
109, 110, 110, 111, 111, 111, 112, 112, 112, 113,
113, 114, 114, 114, 115, 115, 116, 116, 116, 117,
117, 117, 117, 118, 118, 119, 119, 119, 120, 120,
121, 121, 121, 122, 122, 122, 123, 123, 124, 124,
124, 124, 125, 125, 126, 126, 126, 126, 127, 127,
128, 128, 129, 129, 130, 130, 130, 130, 131, 131,
132, 132, 132, 133, 133, 133, 134, 134, 135, 135,
135, 136, 136, 136, 137, 137, 137, 138, 138, 139,
139, 139, 140, 140, 141, 141, 141, 142, 142, 142,
143, 143, 143, 144, 144, 144, 145, 145, 146, 146,
146, 147, 147, 147, 148, 148, 149, 149, 149, 150,
150, 150, 151, 151, 151, 152, 152, 153, 153, 153,
154, 154, 154, 155, 155, 156, 156, 156, 157, 157,
157, 158, 158, 158, 159, 159, 160, 160, 160, 161,
161, 161, 162, 162, 163, 163, 163, 164, 164, 164,
165, 165, 165, 166, 166, 167, 167, 167, 168, 168,
168, 169, 169, 170, 170, 170, 171, 171, 171, 172,
172, 172, 173, 173, 174, 174, 174, 175, 175, 175,
176, 176, 177, 177, 177, 178, 178, 178, 179, 179,
179, 180, 180, 181, 181, 181, 182, 182, 182, 183,
183, 184, 184, 184, 185, 185, 185, 186, 186, 186,
187, 187, 188, 188, 188, 189, 189, 189, 190, 190,
191, 191, 191, 192, 192, 192, 193, 193, 193, 194,
194, 195, 195, 195, 196, 196, 196, 197, 197, 198,
198, 198, 199, 199, 199, 200, 200, 200, 201, 201,
202, 202, 202, 203, 203, 203, 204, 204, 205, 205,
205, 206, 206, 206, 207, 207, 207, 208, 208, 209,
209, 209, 210, 210, 210, 211, 211, 212, 212, 212,
213, 213, 213, 214, 214, 214, 214, 214, 215, 215,
215, 216, 216, 216, 217, 217, 218, 218, 218, 219,
219, 219, 220, 220, 221, 221, 221, 222, 222, 222,
223, 223, 223, 224, 224, 225, 225, 225, 226, 226,
226, 227, 227, 228, 228, 228, 229, 229, 229, 230,
230, 230, 231, 231, 232, 232, 232, 233, 233, 233,
234, 234, 235, 235, 235, 236, 236, 236, 237, 237,
237, 238, 238, 239, 239, 239, 240, 240, 240, 241,
241, 242, 242, 242, 243, 243, 243, 244, 244, 244,
245, 245, 246, 246, 246, 247, 247, 247, 248, 248,
249, 249, 249, 250, 250, 250, 251, 251, 252, 252,
252, 253, 253, 253, 254, 254, 254, 255, 255, 256,
256, 256, 257, 257, 257, 258, 258, 259, 259, 259,
260, 260, 260, 261, 261, 261, 262, 262, 263, 263,
263, 264, 264, 264, 265, 265, 266, 266, 266, 267,
267, 267, 268, 268, 268, 269, 269, 270, 270, 270,
271, 271, 271, 272, 272, 273, 273, 273, 274, 274,
274, 275, 275, 276, 276, 276, 277, 277, 277, 278,
278, 278, 279, 279, 280, 280, 280, 281, 281, 281,
282, 282, 283, 283, 283, 284, 284, 284, 285, 285,
285, 286, 286, 287, 287, 287, 288, 288, 288, 289,
289, 290, 290, 290, 291, 291, 291, 292, 292, 292,
293, 293, 294, 294, 294, 295, 295, 295, 296, 296,
297, 297, 297, 298, 298, 298, 299, 299, 299, 300,
300, 301, 301, 301, 302, 302, 302, 303, 303, 304,
304, 304, 305, 305, 305, 306, 306, 306, 307, 307,
308, 308, 308, 309, 309, 309, 310, 310, 311, 311,
312, 312, 312, 313, 313, 313, 314, 314, 315, 315,
315, 316, 316, 316, 317, 317, 317, 318, 318, 319,
319, 319, 320, 320, 320, 321, 321, 322, 322, 322,
323, 323, 323, 324, 324, 325, 325, 325, 326, 326,
326, 327, 327, 327, 328, 328, 329, 329, 329, 330,
330, 330, 331, 331, 332, 332, 332, 333, 333, 333,
334, 334, 334, 335, 335, 336, 336, 336, 337, 337,
337, 338, 338, 339, 339, 339, 340, 340, 340, 341,
341, 341, 342, 342, 343, 343, 343, 344, 344, 344,
345, 345, 346, 346, 346, 347, 347, 347, 348, 348,
348, 349, 349, 350, 350, 350, 351, 351, 351, 352,
352, 353, 353, 353, 354, 354, 354, 355, 355, 355,
356, 356, 357, 357, 357, 358, 358, 358, 359, 359,
360, 360, 360, 361, 361, 361, 362, 362, 362, 363,
363, 364, 364, 364, 365, 365, 365, 366, 366, 367,
367, 367, 368, 368, 368, 369, 369, 369, 370, 370,
371, 371, 371, 372, 372, 372, 373, 373, 374, 374,
374, 375, 375, 375, 376, 376, 376, 377, 377, 378,
378, 378, 379, 379, 379, 380, 380, 381, 381, 381,
382, 382, 382, 383, 383, 383, 384, 384, 385, 385,
385, 386, 386, 386, 387, 387, 388, 388, 388, 389,
389, 389, 390, 390, 390, 391, 391, 392, 392, 392,
393, 393, 393, 394, 394, 395, 395, 395, 396, 396,
396, 397, 397, 397, 398, 398, 399, 399, 399, 400,
400, 400, 401, 401, 402, 402, 402, 403, 403, 403,
404, 404, 404, 405, 405, 406, 406, 406, 407, 407,
407, 408, 408, 409, 409, 409, 410, 410, 410, 411,
411, 411, 412, 412, 413, 413, 413, 414, 414, 414,
415, 415, 416, 416, 416, 417, 417, 417, 418, 418,
418, 419, 419, 420, 420, 420, 421, 421, 421, 422,
422, 423, 423, 423, 424, 424, 424, 425, 425, 425,
426, 426, 427, 427, 427, 428, 428, 428, 429, 429,
430, 430, 430, 431, 431, 431, 432, 432, 432, 433,
433, 434, 434, 434, 435, 435, 435, 436, 436, 437,
437, 437, 438, 438, 438, 439, 439, 439, 440, 440,
441, 441, 441, 442, 442, 442, 443, 443, 444, 444,
444, 445, 445, 445, 446, 446, 446, 447, 447, 448,
448, 448, 449, 449, 449, 450, 450, 451, 451, 451,
452, 452, 452, 453, 453, 453, 454, 454, 455, 455,
455, 456, 456, 456, 457, 457, 458, 458, 458, 459,
459, 459, 460, 460, 460, 461, 461, 462, 462, 462,
463, 463, 463, 464, 464, 465, 465, 465, 466, 466,
466, 467, 467, 467, 468, 468, 469, 469, 469, 470,
470, 470, 471, 471, 472, 472, 472, 473, 473, 473,
474, 474, 474, 475, 475, 475, 476, 476, 477, 477,
477, 478, 478, 478, 479, 479, 480, 480, 480, 481,
481, 481, 482, 482, 482, 483, 483, 484, 484, 484,
485, 485, 485, 486, 486, 487, 487, 487, 488, 488,
488, 489, 489, 489, 490, 490, 491, 491, 491, 492,
492, 492, 493, 493, 494, 494, 494, 495, 495, 495,
496, 496, 496, 497, 497, 498, 498, 498, 499, 499,
499, 500, 500, 501, 501, 501, 502, 502, 502, 503,
503, 503, 504, 504, 505, 505, 505, 506, 506, 506,
507, 507, 508, 508, 508, 509, 509, 509, 510, 510,
510, 511, 511, 512, 512, 512, 513, 513, 513, 514,
514, 515, 515, 515, 516, 516, 516, 517, 517, 517,
518, 518, 519, 519, 519, 520, 520, 520, 521, 521,
522, 522, 522, 523, 523, 523, 524, 524, 524, 525,
525, 526, 526, 526, 527, 527, 527, 528, 528, 529,
529, 529, 530, 530, 530, 531, 531, 531, 532, 532,
533, 533, 533, 534, 534, 534, 535, 535, 536, 536,
536, 537, 537, 537, 538, 538, 538, 539, 539, 540,
540, 540, 541, 541, 541, 542, 542, 543, 543, 543,
544, 544, 544, 545, 545, 545, 546, 546, 547, 547,
547, 548, 548, 548, 549, 549, 550, 550, 550, 551,
551, 551, 552, 552, 552, 553, 553, 554, 554, 554,
555, 555, 555, 556, 556, 557, 557, 557, 558, 558,
558, 559, 559, 559, 560, 560, 561, 561, 561, 562,
562, 562, 563, 563, 563, 564, 564, 565, 565, 565,
566, 566, 566, 567, 567, 568, 568, 568, 569, 569,
569, 570, 570, 570, 571, 571, 572, 572, 572, 573,
573, 573, 574, 574, 575, 575, 575, 576, 576, 576,
577, 577, 578, 578, 578, 579, 579, 579, 580, 580,
580, 581, 581, 582, 582, 582, 583, 583, 583, 584,
584, 584, 585, 585, 586, 586, 586, 587, 587, 587,
588, 588, 589, 589, 589, 590, 590, 590, 591, 591,
591, 592, 592, 593, 593, 593, 594, 594, 594, 595,
595, 596, 596, 596, 597, 597, 597, 598, 598, 598,
599, 599, 600, 600, 600, 601, 601, 601, 602, 602,
603, 603, 603, 604, 604, 604, 605, 605, 605, 606,
606, 607, 607, 607, 608, 608, 608, 609, 609, 610,
610, 610, 611, 611, 611, 612, 612, 612, 613, 613,
614, 614, 614, 615, 615, 615, 616, 616, 617, 617,
617, 618, 618, 618, 619, 619, 619, 620, 620, 621,
621, 621, 622, 622, 622, 623, 623, 624, 624, 624,
625, 625, 625, 626, 626, 626, 627, 627, 628, 628,
628, 629, 629, 629, 630, 630, 631, 631, 631, 632,
632, 632, 633, 633, 633, 634, 634, 635, 635, 635,
636, 636, 636, 637, 637, 638, 638, 638, 639, 639,
639, 640, 640, 640, 641, 641, 642, 642, 642, 643,
643, 643, 644, 644, 645, 645, 645, 646, 646, 646,
647, 647, 647, 648, 648, 649, 649, 649, 650, 650,
650, 651, 651, 652, 652, 652, 653, 653, 653, 654,
654, 654, 655, 655, 656, 656, 656, 657, 657, 657,
658, 658, 659, 659, 659, 660, 660, 660, 661, 661,
661, 662, 662, 663, 663, 663, 664, 664, 664, 665,
665, 666, 666, 666, 667, 667, 667, 668, 668, 668,
669, 669, 670, 670, 670, 671, 671, 671, 672, 672,
673, 673, 673, 674, 674, 674, 675, 675, 675, 676,
676, 677, 677, 677, 678, 678, 678, 679, 679, 680,
680, 680, 681, 681, 681, 682, 682, 682, 683, 683,
684, 684, 684, 685, 685, 685, 686, 686, 687, 687,
687, 688, 688, 688, 689, 689, 689, 690, 690, 691,
691, 691, 692, 692, 692, 693, 693, 694, 694, 694,
695, 695, 695, 696, 696, 696, 697, 697, 698, 698,
698, 699, 699, 699, 700, 700, 701, 701, 701, 702,
702, 702, 703, 703, 703, 704, 704, 705, 705, 705,
706, 706, 706, 707, 707, 707, 708, 708, 709, 709,
709, 710, 710, 710, 711, 711, 712, 712, 712, 713,
713, 713, 714, 714, 714, 715, 715, 716, 716, 716,
717, 717, 717, 718, 718, 719, 719, 719, 720, 720,
720, 721, 721, 721, 722, 722, 723, 723, 723, 724,
724, 724, 725, 725, 726, 726, 726, 727, 727, 727,
728, 728, 728, 729, 729, 730, 730, 730, 731, 731,
731, 732, 732, 733, 733, 733, 734, 734, 734, 735,
735, 736, 736, 736, 737, 737, 737, 738, 738, 738,
739, 739, 740, 740, 740, 741, 741, 741, 742, 742,
742, 743, 743, 744, 744, 744, 745, 745, 745, 746,
746, 747, 747, 747, 748, 748, 748, 749, 749, 749,
750, 750, 751, 751, 751, 752, 752, 752, 754, 754,
755, 755, 755, 756, 756, 756, 757, 757, 757, 758,
758, 759, 759, 759, 760, 760, 760, 761, 761, 762,
762, 762, 763, 763, 763, 764, 764, 764, 765, 765,
766, 766, 766, 767, 767, 767, 768, 768, 769, 769,
769, 770, 770, 770, 771, 771, 771, 772, 772, 773,
773, 773, 774, 774, 774, 775, 775, 776, 776, 776,
777, 777, 777, 778, 778, 778, 779, 779, 780, 780,
780, 781, 781, 781, 782, 782, 783, 783, 783, 784,
784, 784, 785, 785, 785, 786, 786, 787, 787, 787,
788, 788, 788, 789, 789, 790, 790, 790, 791, 791,
791, 792, 792, 792, 793, 793, 794, 794, 794, 795,
795, 795, 796, 796, 796, 797, 797, 798, 798, 798,
799, 799, 799, 800, 800, 801, 801, 801, 802, 802,
802, 803, 803, 804, 804, 804, 805, 805, 805, 806,
806, 806, 807, 807, 808, 808, 808, 809, 809, 809,
810, 810, 810, 811, 811, 812, 812, 812, 813, 813,
813, 814, 814, 815, 815, 815, 816, 816, 816, 817,
817, 818, 818, 818, 819, 819, 819, 820, 820, 820,
821, 821, 822, 822, 822, 823, 823, 823, 824, 824,
825, 825, 825, 826, 826, 826, 827, 827, 827, 828,
828, 829, 829, 829, 830, 830, 830, 831, 831, 832,
832, 832, 833, 833, 833, 834, 834, 834, 835, 835,
836, 836, 836, 837, 837, 837, 838, 838, 839, 839,
839, 840, 840, 840, 841, 841, 841, 842, 842, 843,
843, 843, 844, 844, 844, 845, 845, 845, 846, 846,
847, 847, 847, 848, 848, 848, 849, 849, 850, 850,
850, 851, 851, 851, 852, 852, 852, 853, 853, 854,
854, 854, 855, 855, 855, 856, 856, 857, 857, 857,
858, 858, 858, 859, 859, 859, 860, 860, 861, 861,
861, 862, 862, 862, 863, 863, 864, 864, 863, 864,
864, 864, 865, 865, 865, 866, 866, 867, 867, 867,
868, 868, 868, 869, 869, 870, 870, 870, 871, 871,
871, 872, 872, 873, 873, 873, 874, 874, 874, 875,
875, 875, 876, 876, 877, 877, 877, 878, 878, 878,
879, 879, 879, 880, 880, 881, 881, 881, 882, 882,
882, 883, 883, 884, 884, 884, 885, 885, 885, 886,
886, 886, 887, 887, 888, 888, 888, 889, 889, 889,
890, 890, 891, 891, 891, 892, 892, 892, 893, 893,
893, 894, 894, 895, 895, 895, 896, 896, 896, 897,
897, 898, 898, 898, 899, 899, 899, 900, 900, 900,
901, 901, 902, 902, 902, 903, 903, 903, 904, 904,
905, 905, 905, 906, 906, 906, 907, 907, 907, 908,
908, 909, 909, 909, 910, 910, 910, 911, 911, 912,
912, 912, 913, 913, 913, 914, 914, 914, 915, 915,
916, 916, 916, 917, 917, 917, 918, 918, 919, 919,
919, 920, 920, 920, 921, 921, 921, 922, 922, 923,
923, 923, 924, 924, 924, 925, 925, 925, 926, 926,
927, 927, 927, 928, 928, 928, 929, 929, 930, 930,
930, 931, 931, 931, 932, 932, 932, 933, 933, 934,
934, 934, 935, 935, 935, 936, 936, 937, 937, 937,
938, 938, 938, 939, 939, 939, 940, 940, 941, 941,
941, 942, 942, 942, 943, 943, 944, 944, 944, 945,
945, 945, 946, 946, 946, 947, 947, 948, 948, 948,
949, 949, 949, 950, 950, 951, 951, 951, 952, 952,
952, 953, 953, 953, 954, 954, 955, 955, 955, 956,
956, 956, 957, 957, 958, 958, 958, 959, 959, 959,
960, 960, 960, 961, 961, 962, 962, 962, 963, 963,
963, 964, 964, 965, 965, 965, 966, 966, 966, 967,
967, 967, 968, 968, 969, 969, 969, 970, 970, 970,
971, 971, 971, 972, 972, 973, 973, 973, 974, 974,
974, 975, 975, 976, 976, 976, 977, 977, 977, 978,
978, 978, 979, 979, 980, 980, 980, 981, 981, 981,
982, 982, 983, 983, 983, 984, 984, 984, 985, 985,
986, 986, 986, 987, 987, 987, 988, 988, 988, 989,
989, 990, 990, 990, 991, 991, 991, 992, 992, 993,
993, 993, 994, 994, 994, 995, 995, 995, 996, 996,
997, 997, 997, 998, 998, 998, 999, 999, 1000, 1000,
1000, 1001, 1001, 1001, 1002, 1002, 1002, 1003,
1003, 1004, 1004, 1004, 1005, 1005, 1005, 1006, 1006,
1006, 1007, 1007, 1008, 1008, 1008, 1009, 1009, 1009,
1010, 1010, 1011, 1011, 1011, 1012, 1012, 1012, 1013,
1013, 1013, 1014, 1014, 1015, 1015, 1015, 1016, 1016,
1016, 1017, 1017, 1018, 1018, 1018, 1019, 1019, 1019,
1020, 1020, 1020, 1021, 1021, 1022, 1022, 1022, 1023,
1023, 1023, 1024, 1024, 1025, 1025, 1025, 1026, 1026,
1026, 1027, 1027, 1027, 1028, 1028, 1029, 1029, 1029,
1030, 1030, 1030, 1031, 1031, 1032, 1032, 1032, 1033,
1033, 1033, 1034, 1034, 1034, 1035, 1035, 1036, 1036,
1036, 1037, 1037, 1037, 1038, 1038, 1039, 1039, 1039,
1040, 1040, 1040, 1041, 1041, 1042, 1042, 1042, 1043,
1043, 1043, 1044, 1044, 1044, 1045, 1045, 1046, 1046,
1046, 1047, 1047, 1047, 1048, 1048, 1048, 1049, 1049,
1050, 1050, 1050, 1051, 1051, 1051, 1052, 1052, 1053,
1053, 1053, 1054, 1054, 1054, 1055, 1055, 1055, 1056,
1056, 1057, 1057, 1057, 1058, 1058, 1058, 1059, 1059,
1060, 1060, 1060, 1061, 1061, 1061, 1062, 1062, 1062,
1063, 1063, 1064, 1064, 1064, 1065, 1065, 1065, 1066,
1066, 1067, 1067, 1067, 1068, 1068, 1068, 1069, 1069,
1069, 1070, 1070, 1071, 1071, 1071, 1072, 1072, 1072,
1073, 1073, 1074, 1074, 1074, 1075, 1075, 1075, 1076,
1076, 1076, 1077, 1077, 1078, 1078, 1078, 1079, 1079,
1079, 1080, 1080, 1081, 1081, 1081, 1082, 1082, 1082,
1083, 1083, 1083, 1084, 1084,
};

    /// <summary>
    /// 每年的闰月月份
    /// </summary>
    private static readonly string SCnLeapMonth =
        "0c0080050010a0070030c0080050010a0070030c0080050020a0070030c0080050020a0070030c0090050020a0070030c0090050020a0060030c0060030c00900600c0c0060c00c00c00c0c000600c0c0006090303030006000c00c060c0006c00000c0c0c0060003030006c00009009c0090c00c009000300030906030030c0c00060c00090c0060600c0030060c00c003006009060030c0060060c0090900c00090c0090c00c006030006060003030c0c00030c0060030c0090060030c0090300c0080050020a0060030c0080050020b0070030c0090050010a0070030b0090060020a0070040c0080050020a0060030c0080050020b0070030c0090050010a0070030b0090060020a0070040c0080050020a0060030c0080050020b0070030c0090050000c00900909009009090090090090900900909009009009090090090900900900909009009090090090090900900909009009090090090090900900909009009009090090090900900900909009009090060030c0090050010a0070030b008005001090070040c0080050020a0060030c0090040010a0060030c0090050010a0070030b0080050010a008005001090050020a0060030c0080040010a0060030c0090050010a0070030b0080050010a0070030b008005001090070040c0080050020a0060030c0080040010a0060030c0090050010a0070030b008005001090070040c0080050020a0060030c0080040010a0060030c0090050010a0060030c0090050010a0070030b008005001090070040c0080050020a0060030c0080040010a0070030b0080050010a0070040c0080050020a0060030c0080040010a0070030c0090050010a0070030b0080050020a0060030c0080040010a0060030c0090050050020a0060030c0090050010b0070030c0090050010a0070040c0080040020a0060030c0080050020a0060030c0090050010a0070030b0080040020a0060040c0090050020b0070030c00a0050010a0070030b0090050020a0070030c0080040020a0060030c0090050010a0070030c0090050030b007005001090050020a007004001090060020c0070050c0090060030b0080040020a0060030b0080040010a0060030b0080050010a0050040c0080050010a0060030c0080050010b0070030c007005001090070030b0070040020a0060030c0080040020a0070030b0090050010a0060040c0080050020a0060040c0080050010b0070030c007005001090070030c0080050020a0070030c0090050020a0070030c0090050020a0060040c0090050020a0060040c0090050010b0070030c0080050030b007004001090060020c008004002090060020a008004001090050030b0080040020a0060040b0080040c00a0060020b007005001090060030b0070050020a0060020c008004002090070030c008005002090070040c0080040020a0060040b0090050010a0060030b0080050020a0060040c0080050010b00700300108005001090070030c0080050020a007003001090050030a0070030b0090050020a0060040c0090050030b0070040c0090050010c0070040c0080060020b00700400a090060020b007003002090060020a005004001090050030b007004001090050040c0080040c00a0060020c007005001090060030b0070050020a0060020c008004002090060030b008004002090060030b0080040020a0060040b0080040010b0060030b0070050010a00600400207005003080060040030700500307006004003070050030800600400307005004090060040030700500409006005002070050030a0060050030700500400206004002060050030020600400307005004090060040030700500408007005003080050040a00600500307005004002060050030800500400206005002070050040020600500307006004002070050030800600400307005004080060040a006005003080050040020700500409006004002060050030b0060050020700500308006004003070050040800600400307005004080060040020700500409006004003070050040b006005002070050040b006005003070060040a006005003070060040020600500307006004090060040030700500409007005003080050040b006005003070060050010700500308006004002060050030700600400206005003070060040a0070050030800600400307005004080060050010700500408006005002070050040a0060040020600500308006005002070050030800600400307005004080070050030800500408006005003070050040a006005003070050040a0060050020700500400106005003070060040010700500307006004080070050040700600409006004003070050040a007005003080060040b00600500308006005001070050030800600400207005003070060040030700500307006004003070050030800600400307005004090060050b007005004090060050020700600408006005003070060030800600500307006003080060";

    /// <summary>
    /// 返回农历年的闰月月份，无效返回-1
    /// </summary>
    private static int GetLeapMonth(int AYear)
    {
        // One character per year, with index 0 for year -849, so years beyond either end of the
        // string throw IndexOutOfRangeException.
        char flag = SCnLeapMonth[AYear + 849];
        // A digit is the leap month itself, with '0' for none; letters continue the count, so 'a'
        // is 10, 'b' 11 and 'c' 12.
        if (flag >= '0' && flag <= '9')
        {
            return flag - '0';
        }
        else if (flag >= 'a' && flag <= 'z')
        {
            return 10 + flag - 'a';
        }
        else
        {
            // Any other character gives -1, which GetLunarLeapMonth turns into 0.
            return -1;
        }
    }

    /// <summary>
    /// 返回截至指定年份的闰月累计数
    /// </summary>
    private static int GetLeapNum(int AYear)
    {
        // Negative years read index AYear + 849 and non-negative years read AYear - 1 + 849, so
        // years -1 and 0 share entry 848 and year 1 reads entry 849.
        if (AYear < 0)
        {
            return SCnLeapNumber[AYear + 849];
        }
        else
        {
            return SCnLeapNumber[AYear - 1 + 849];
        }
    }

    /// <summary>
    /// 指定日期时间的年份生肖表示
    /// </summary>
    public static string GetYear(DateTime dt)
    {
        return GetYear(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 指定日期时间的年份生肖表示
    /// </summary>
    public static string GetYear(int AYear, int AMonth, int ADay)
    {
        int LunarYear, LunarMonth, LunarDay; bool IsLeapMonth;
        // Only LunarYear is used; the lunar month, day and leap flag are discarded.
        GetLunarFromDay(AYear, AMonth, ADay, out LunarYear, out LunarMonth, out LunarDay, out IsLeapMonth);

        // 十天干
        const string cgan = "甲乙丙丁戊己庚辛壬癸";
        // 十二地支
        const string czhi = "子丑寅卯辰巳午未申酉戌亥";
        // 十二生肖
        const string cShengXiao = "鼠牛虎兔龙蛇马羊猴鸡狗猪";

        // The stem comes from the lunar year, not the Gregorian one, so January dates before the
        // lunar new year take the previous year's stem. For 2024, 2021 % 10 = 1 gives 甲.
        int gan = (LunarYear - 3) % 10;
        // A remainder of 0 is the tenth stem 癸, so it is moved to 10 before indexing with gan - 1.
        if (gan == 0) { gan = 10; }

        int sx;
        // Animal and branch index from the lunar year as well, in 1..12. 2024 gives 2021 % 12 = 5,
        // 龙 and 辰. The remainder stays non-negative only from year 3 on.
        sx = (LunarYear - 3) % 12;
        // As with the stem, remainder 0 is the twelfth animal and branch, 猪 and 亥.
        if (sx == 0) { sx = 12; }

        // Lunar year 2024 yields "[龙]甲辰年".
        return string.Format("[{0}]{1}{2}年", cShengXiao[sx - 1], cgan[gan - 1], czhi[sx - 1]);
    }

    /// <summary>
    /// 指定日期时间的阴历月份的中文表示
    /// </summary>
    public static string GetMonth(DateTime dt)
    {
        return GetMonth(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 指定日期时间的阴历月份的中文表示
    /// </summary>
    public static string GetMonth(int AYear, int AMonth, int ADay)
    {
        int LunarMonth, LunarDay; bool IsLeapMonth;
        GetLunarMonthDayFromDay(AYear, AMonth, ADay, out LunarMonth, out LunarDay, out IsLeapMonth);
        // A leap month gets the 闰 prefix before the ordinary month name.
        string tmp = IsLeapMonth ? "闰" : "";
        return tmp + GetMonth(LunarMonth);
    }

    /// <summary>
    /// 返回月份的阴历表示
    /// </summary>
    public static string GetMonth(int iMonth)
    {
        const string cCnMonth = "正二三四五六七八九十";
        string tmp = "";
        // Months 1 to 10 take one character from cCnMonth by position, values below 1 make
        // Substring throw, and every value above 11 gives 腊.
        if (iMonth <= 10)
        { tmp += cCnMonth.Substring(iMonth - 1, 1); }
        else if (iMonth == 11)
        { tmp += "冬"; }
        else
        { tmp += "腊"; }
        return tmp + "月";
    }

    /// <summary>
    /// 指定日期时间的阴历日子中文表示
    /// </summary>
    public static string GetDay(DateTime dt)
    {
        return GetDay(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 指定日期时间的阴历日子中文表示
    /// </summary>
    public static string GetDay(int AYear, int AMonth, int ADay)
    {
        int LunarYear, LunarMonth, LunarDay; bool IsLeapMonth;
        GetLunarFromDay(AYear, AMonth, ADay, out LunarYear, out LunarMonth, out LunarDay, out IsLeapMonth);
        return GetDay(LunarDay);
    }

    /// <summary>
    /// “日”的阴历表示
    /// </summary>
    public static string GetDay(int iDay)
    {
        // The tens prefix is chosen by (day - 1) / 10: 0 初, 1 十, 2 廿, 3 三. Days 20 and 30 are
        // caught first so they read 二十 and 三十 rather than 十十 and 廿十.
        string tmp1 = "初十廿三";
        const string cCnNumbers = "一二三四五六七八九十";
        string tmp = "";

        if (iDay == 20)
        { tmp = "二十"; }
        else if (iDay == 30)
        { tmp = "三十"; }
        else if (iDay > 0)
        {
            // For day 15, 14 / 10 = 1 gives 十 and 14 % 10 = 4 gives 五, so the result is 十五; day 10
            // gives 初十. Day 0 or below returns an empty string.
            tmp = tmp1.Substring((iDay - 1) / 10, 1);
            tmp += cCnNumbers.Substring((iDay - 1) % 10, 1);
        }
        return tmp;
    }

    /// <summary>
    /// 返回节气名称
    /// </summary>
    public static string GetSolarTerm(DateTime dt)
    {
        int tmp = GetJieQiFromDay(dt.Year, dt.Month, dt.Day);
        // GetJieQiFromDay gives -1 when no term falls on the date; any other value is a JQ index
        // that starts at 立春.
        return tmp == -1 ? "" : JQ[tmp];
    }

    /// <summary>
    /// 返回节气名称
    /// </summary>
    public static string GetSolarTerm(int AYear, int AMonth, int ADay)
    {
        int tmp = GetJieQiFromDay(AYear, AMonth, ADay);
        return tmp == -1 ? "" : JQ[tmp];
    }

    /// <summary>
    /// 返回某公元年的第N个节气距年初的天数(注意:N从0开始计算)
    //************************************************************
    //* pd是否加入修正项计算，传回值单位为日。
    //*************************************************************/
    public static double GetJieQiDayTimeFromYear(int AYear, int N, bool pd)
    {
        // Years at or below zero are moved up by one before the formula, so year 0 is computed as
        // 1 and year -1 as 0.
        if (AYear <= 0) AYear++;

        //*****儒略历*****
        double tmp, tmp1, tmp2;
        // The formula numbers terms from 1 at 小寒: N = 3 is 立春, N = 12 夏至 and N = 15 立秋, the same
        // numbering as ac2[N - 1] in GetSolarTerm(year, month). tmp advances linearly by 15.218427
        // days per term.
        tmp = (365.2423112 - 0.000000000000064 * (AYear - 100) * (AYear - 100) - 0.00000003047 * (AYear - 100)) * AYear + 15.218427 * N + 1721050.71301;
        tmp1 = (0.0003 * AYear - 0.3727813840) - (0.26179133250) * N;
        tmp2 = (1.945 * Math.Sin(tmp1) - 0.012060 * Math.Sin(2 * tmp1)) * (1.048994 - 0.0000258300 * AYear);
        double tmp3 = -0.0018 * Math.Sin((2.313908653) * AYear - 0.439822951 - 3.0443 * N);
        double tmp0 = 0;
        // With pd false the two periodic corrections tmp2 and tmp3 are left out and only the mean
        // value is returned; every caller shown passes true.
        if (pd)
        {
            // Subtracting the standard day number of "January 0" (day argument 0) and the constant
            // turns the count into a fractional day of the year in which 1.x is 1 January. Get3Fu
            // relies on this by adding T - 1 days to 1 January.
            tmp0 = tmp + tmp2 + tmp3 - GetEquStandardDays(AYear, 1, 0) - 1721425;
        }
        else
        {
            tmp0 = tmp - GetEquStandardDays(AYear, 1, 0) - 1721425;
        }
        return tmp0;
    }


    /// <summary>
    /// 返回指定日期的日历类型
    /// </summary>
    /// <param name="AYear">公元年</param>
    /// <param name="AMonth">公元月</param>
    /// <param name="ADay">日</param>
    /// <returns></returns>
    private static TCalendarType GetCalendarType(int AYear, int AMonth, int ADay)
    {
        // Up to 4 October 1582 is Julian, 5 to 14 October is invalid, and from 15 October on is
        // Gregorian.
        if (AYear > 1582) { return TCalendarType.ctGregorian; }
        if (AYear < 1582) { return TCalendarType.ctJulian; }
        if (AMonth < 10) { return TCalendarType.ctJulian; }
        if ((AMonth == 10) && (ADay <= 4)) { return TCalendarType.ctJulian; }
        if ((AMonth == 10) && (ADay >= 5) && (ADay <= 14)) { return TCalendarType.ctInvalid; }
        return TCalendarType.ctGregorian;
    }

    /// <summary>
    /// 返回指定阳历日期的标准化天数
    /// </summary>
    /// <param name="AYear"></param>
    /// <param name="AMonth"></param>
    /// <param name="ADay"></param>
    /// <returns></returns>
    public static int GetEquStandardDays(int AYear, int AMonth, int ADay)
    {
        TCalendarType ct = GetCalendarType(AYear, AMonth, ADay);
        if (ct == TCalendarType.ctGregorian)
        {
            // Days in all earlier years under the Gregorian leap rule plus the day of the year, so
            // 1 January of year 1 is day 1. For 2000-01-01: 1999·365 + 499 - 19 + 4 + 1 = 730120.
            return (AYear - 1) * 365 + (AYear - 1) / 4 - (AYear - 1) / 100 + (AYear - 1) / 400 + GetDayFromYearBegin(AYear, AMonth, ADay);
        }
        else if (ct == TCalendarType.ctJulian)
        {
            // Every fourth year is a leap year, and the -2 makes the count run on across the
            // reform. 4 October 1582 gives 577065 + 395 + 277 - 2 = 577735, and 15 October 1582 on
            // the Gregorian branch gives 577065 + 395 - 15 + 3 + 288 = 577736.
            return (AYear - 1) * 365 + (AYear - 1) / 4 + GetDayFromYearBegin(AYear, AMonth, ADay) - 2;
        }
        // Dates in the October 1582 gap give 0.
        return 0;
    }



    /// <summary>
    /// 获取指定日期是当年的第几天
    /// </summary>
    private static int GetDayFromYearBegin(int AYear, int AMonth, int ADay)
    {
        // 各月之前的累计天数
        int[] MonthDays = new int[] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334 };
        // 各月之前的累计天数（闰年）
        int[] MonthDays2 = new int[] { 0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335 };

        // These locals hide the static MonthDays and MonthDays2 of the same name and hold the days
        // before each month, not month lengths. AMonth outside 1 to 12 throws on the index.
        if (GetIsLeapYear(AYear))
        {
            return MonthDays2[AMonth - 1] + ADay;
        }
        else
        {
            return MonthDays[AMonth - 1] + ADay;
        }
    }


    /// <summary>
    /// 获取指定年月的天数
    /// </summary>
    private static int GetMonthDays(int AYear, int AMonth)
    {
        // February follows GetIsLeapYear, so Julian-era years divisible by 4 have 29 days; months
        // outside 1 to 12 give 0.
        switch (AMonth)
        {
            case 1:
            case 3:
            case 5:
            case 7:
            case 8:
            case 10:
            case 12:
                return 31;
            case 4:
            case 6:
            case 9:
            case 11:
                return 30;
            case 2:
                if (GetIsLeapYear(AYear))
                {
                    return 29;
                }
                return 28;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 取小数部分
    /// </summary>
    private static double GetTail(double X)
    {
        // For positive X this is the fractional part, so 3.75 gives 0.75.
        if (X > 0)
        {
            return X - Math.Truncate(X);
        }
        else
        {
            return X + Math.Truncate(X);
        }
    }

    /// <summary>
    /// 角度计算
    /// </summary>
    private static double GetAng(double X, double T, double C1, double T0, double T2, double T3)
    {
        // The fraction of C1·X is taken before scaling by 2π, so whole turns of the large product
        // drop out; T0 is then added and the T² and T³ terms subtracted. With C1 = 0, as for the
        // mean new moon, only T0 and the T terms remain.
        return GetTail(C1 * X) * 2 * Math.PI + T0 - T2 * T * T - T3 * T * T * T;
    }

    /// <summary>
    /// 求余数
    /// </summary>
    private static double GetRemain(double X, double W)
    {
        // X modulo W through the fraction of X / W: GetRemain(14, 12) is 2. Callers round the
        // result because the division can leave floating-point residue.
        return GetTail(X / W) * W;
    }

    /// <summary>
    /// 从阳历日期得到阴历日期的年、月、日
    //********************************************************
    //* Ayear,Amonth,ADay:公元年、月、日
    //* LunarYear,LunarMonth,LunarDay:阴历年、月、日
    //* 返回值:false失败，true成功；
    //********************************************************
    /// </summary>
    /// <param name="AYear"></param>
    /// <param name="AMonth"></param>
    /// <param name="ADay"></param>
    /// <param name="LunarYear"></param>
    /// <param name="LunarMonth"></param>
    /// <param name="LunarDay"></param>
    /// <param name="IsLeapMonth"></param>
    /// <returns></returns>
    public static bool GetLunarFromDay(int AYear, int AMonth, int ADay, out int LunarYear, out int LunarMonth, out int LunarDay, out bool IsLeapMonth)
    {
        bool tmp = false;
        LunarYear = 0;
        LunarMonth = 0;
        LunarDay = 0;
        IsLeapMonth = false;
        // For years outside -849 to 2100 all outputs stay at zero or false and false is returned.
        if ((AYear >= -849) && (AYear <= 2100))
        {
            // The lunar day is the whole part of GetLunarMoon's result; the eclipse, phase and
            // time outputs are discarded here.
            LunarDay = (int)Math.Floor(GetLunarMoon(AYear, AMonth, ADay, out TEclipseType EclipseType, out TMoonPhase MoonPhase, out double theTime));
            LunarMonth = (int)Math.Floor(GetLunarMonth(AYear, AMonth, ADay));
            // GetLunarMonth marks a leap month with a negative number. The sign is moved into
            // IsLeapMonth so that LunarMonth comes out positive.
            IsLeapMonth = LunarMonth < 0;
            if (IsLeapMonth) { LunarMonth = -LunarMonth; }
            LunarYear = AYear;
            // The lunar year starts as the Gregorian year and goes back one when a late lunar
            // month (7 to 12) falls before June. A January 2024 date in lunar month 12 gets lunar
            // year 2023.
            if (LunarMonth > 6 && AMonth < 6) { LunarYear -= 1; }
            tmp = true;
        }
        return tmp;
    }

    /// <summary>
    /// 返回农历年闰月月份1-12 , 没闰返回0
    /// </summary>
    public static int GetLunarLeapMonth(int AYear)
    {
        // The -1 from GetLeapMonth becomes 0, but years outside the table still throw inside
        // GetLeapMonth.
        int tmp = GetLeapMonth(AYear);
        if (tmp < 0) { tmp = 0; }
        return tmp;
    }

    /// <summary>
    /// 比较两个农历日期记录, 返回比较结果
    /// 如果第一个日期大于第二个日期，返回 1，如果第一个日期等于第二个日期，返回 0，如果第一个日期小于第二个日期，返回 -1。
    /// </summary>
    public static int Compare2LunarDay(int Year1, int Month1, int Day1, bool IsLeap1, int Year2, int Month2, int Day2, bool IsLeap2)
    {
        // Dates are ordered by year, then month number, then leap flag, then day. A leap month
        // sorts after the ordinary month with the same number, and days are compared only when
        // both flags match, so (2023, 2, leap, 1) against (2023, 2, ordinary, 29) returns 1.
        if (Year1 > Year2)
        { return 1; }
        else if (Year1 == Year2)
        {
            if (Month1 > Month2)
            {
                return 1;
            }
            else if (Month1 == Month2)
            {
                if (IsLeap1 == IsLeap2)
                {
                    if (Day1 > Day2)
                    {
                        return 1;
                    }
                    else if (Day1 == Day2)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else if (IsLeap1 && !IsLeap2)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        else
        {
            return -1;
        }
    }


    /// <summary>
    /// 从阴历日期得到阳历日期的年、月、日，返回值:false失败，true成功；
    //********************************************************
    //* ALunarYear,LunarMonth,ALunarDay:阴历年、月、日
    //* IsLeapMonth:该农历月是否闰月
    //* Ayear,Amonth,ADay:公元年、月、日
    //********************************************************
    /// </summary>
    public static bool GetDayFromLunar(int ALunarYear, int ALunarMonth, int ALunarDay, bool IsLeapMonth, out int AYear, out int AMonth, out int ADay)
    {
        // The outputs keep these defaults whenever false is returned.
        AYear = -1; AMonth = -1; ADay = 1;
        // A leap month is accepted only when it is the year's leap month from GetLunarLeapMonth;
        // otherwise false is returned before any search.
        bool tmp = false;
        // 闰月判断
        if (IsLeapMonth && (GetLunarLeapMonth(ALunarYear) != ALunarMonth))
        { return tmp; }

        // 开始的日期 - 公历
        int sYear = ALunarYear;
        int sMonth = 1;
        int sDay = 1;
        // The search window runs from 1 January of the lunar year's number to 31 December of the
        // following year, in standard day numbers.
        int LunarDays = GetEquStandardDays(sYear, sMonth, sDay);

        // 结束的日期 - 公历
        int eYear = ALunarYear + 1;
        int eMonth = 12;
        int eDay = 31;
        int EquDays = GetEquStandardDays(eYear, eMonth, eDay);

        // FindEnd is set once the window is one day wide, so the next probe tests the upper bound
        // instead of the lower one.
        bool FindEnd = false;
        // Direction records whether the last probe was below (lsdUp) or above (lsdDown) the
        // target. It starts invalid so the first probe never changes CurrentYear.
        TLunarSearchDirection Direction = TLunarSearchDirection.lsdInvalid;

        int iLunarYear = sYear;
        int CurrentYear = sYear;
        int PrevLunarMonth = 0;
        int iLoop = 0;

        while (LunarDays < EquDays)
        {
            // The window halves on each probe, so the cap of 100 probes stops the loop; reaching
            // it returns false.
            if (++iLoop > 100)
            {
                break;
            }

            // Integer division rounds the midpoint down; with FindEnd it is pushed up one day.
            int MidDays = (LunarDays + EquDays) / 2;
            if (FindEnd)
            {
                MidDays = MidDays + 1;
            }

            if (EquDays - LunarDays == 1)
            {
                FindEnd = true;
            }

            // The probe day becomes a Gregorian date and then a lunar month and day. The Gregorian
            // year is what gets passed on, and the lunar year is tracked separately in
            // CurrentYear.
            GetDayFromEquStandardDays(MidDays, out iLunarYear, out int tmpm, out int tmpd);
            GetLunarMonthDayFromDay(iLunarYear, tmpm, tmpd, out int iLunarMonth, out int iLunarDay, out bool iLeapMonth);

            // The probe's lunar year is inferred from the month order. Moving up, a month number
            // smaller than the previous probe's means a lunar new year was crossed; moving down, a
            // larger one means the previous lunar year.
            switch (Direction)
            {
                case TLunarSearchDirection.lsdUp:
                    if (iLunarMonth < PrevLunarMonth)
                    {
                        CurrentYear = CurrentYear + 1;
                    }
                    break;

                case TLunarSearchDirection.lsdDown:
                    if (iLunarMonth > PrevLunarMonth)
                    {
                        CurrentYear = CurrentYear - 1;
                    }
                    break;
            }

            // Below the target the lower bound rises, above it the upper bound falls, and an exact
            // match returns the probe's Gregorian date at once.
            switch (Compare2LunarDay(CurrentYear, iLunarMonth, iLunarDay, iLeapMonth,
                ALunarYear, ALunarMonth, ALunarDay, IsLeapMonth))
            {
                case -1:
                    LunarDays = MidDays;
                    Direction = TLunarSearchDirection.lsdUp;
                    break;
                case 0:
                    AYear = iLunarYear;
                    AMonth = tmpm;
                    ADay = tmpd;
                    return true;
                case 1:
                    EquDays = MidDays;
                    Direction = TLunarSearchDirection.lsdDown;
                    break;
            }
            // Each probe's month is kept so that the next probe can detect a year boundary.
            PrevLunarMonth = iLunarMonth;
        } // end of while
        // Reached when the window closes or the probe cap is hit without an exact match.
        return false;
    }

    /// <summary>
    /// 计算指定月份的天数
    /// </summary>
    public static int GetLunarMonthDays(int ALunarYear, int ALunarMonth, bool IsLeapMonth = false)
    {
        // The length is the day difference between the first day of this month and the first day
        // of the month after it. -1 is returned when either first day cannot be found.
        if (IsLeapMonth && (GetLunarLeapMonth(ALunarYear) != ALunarMonth))
        {
            return -1;
        }
        else
        {
            if (!GetDayFromLunar(ALunarYear, ALunarMonth, 1, IsLeapMonth, out int aYear, out int aMonth, out int aDay))
            {
                return -1;
            }
            int sDays = GetEquStandardDays(aYear, aMonth, aDay);
            bool iLeapMonth = false;

            // If this month number has a leap twin, the ordinary month is followed by the leap
            // month of the same number. The leap month itself, like any other month, is followed
            // by the next number, with 12 rolling over to month 1 of the next year. With leap
            // month 4, ordinary 4 is followed by leap 4, and leap 4 by ordinary 5.
            if (GetLunarLeapMonth(ALunarYear) == ALunarMonth)
            {
                if (IsLeapMonth)
                {
                    ALunarMonth = ALunarMonth + 1;
                    if (ALunarMonth > 12)
                    {
                        ALunarMonth = ALunarMonth - 12;
                        ALunarYear = ALunarYear + 1;
                    }
                }
                else
                {
                    iLeapMonth = true;
                }
            }
            else
            { // 不是闰月
                ALunarMonth = ALunarMonth + 1;
                if (ALunarMonth > 12)
                {
                    ALunarMonth = ALunarMonth - 12;
                    ALunarYear = ALunarYear + 1;
                }
            }

            if (!GetDayFromLunar(ALunarYear, ALunarMonth, 1, iLeapMonth, out aYear, out aMonth, out aDay))
            {
                return -1;
            }
            int eDays = GetEquStandardDays(aYear, aMonth, aDay);
            // Both ends are standard day numbers, so their difference is the month's day count.
            return eDays - sDays;
        } // end of if
    }


    /// <summary>
    /// 指定公元年月日, 得到所对应的农历月日
    //********************************************************
    //*  Ayear,Amonth,ADay:指定的公元年月日
    //*返回值：false失败，true成功：
    //********************************************************
    /// </summary>
    public static bool GetLunarMonthDayFromDay(int AYear, int AMonth, int ADay, out int LunarMonth, out int LunarDay, out bool IsLeapMonth)
    {
        LunarMonth = 0;
        LunarDay = 0;
        IsLeapMonth = false;
        // Same year range and return value as GetLunarFromDay, with the lunar year discarded.
        return GetLunarFromDay(AYear, AMonth, ADay, out _, out LunarMonth, out LunarDay, out IsLeapMonth);
    }


    /// <summary>
    /// 根据从公历元年开始的标准化天数计算公历年月日
    /// </summary>
    private static bool GetDayFromEquStandardDays(int EquDays, out int AYear, out int AMonth, out int ADay)
    {
        bool tmp = false;
        AYear = 0;
        AMonth = 0;
        ADay = 0;
        // A negative count returns false with every output 0.
        if (EquDays < 0)
        { return tmp; }

        // Counts up to 577735 are shifted by 2 - j before the Gregorian breakdown below, where j
        // comes from the 36500 and 146000 divisions of the count.
        if (EquDays <= 577735)
        {
            int j = EquDays / 36500 - EquDays / 146000;
            EquDays = EquDays - 10;
            EquDays = EquDays + 12 - j;
        }

        int a = EquDays;
        int z = 1;
        // Whole 400-year cycles of 146097 days are removed first, each adding 400 to the year,
        // which starts at 1.
        while (a >= 146097)
        {       // 以400年为周期
            a = a - 146097;
            z = z + 400;
        };

        int c = a / 36524;
        int d = a % 36524;
        // Four whole centuries can only be left on the last day of a 400-year cycle, so that day
        // is kept inside the cycle's final century. The same clamp is applied below for four-year
        // blocks.
        if (c == 4)
        {    // 整百年
            c = c - 1;
            d = d + 36524;
        };
        z = z + (c * 100);

        // Four-year blocks of 1461 days and then 365-day years narrow the year, and d ends as the
        // zero-based day within year z.
        c = d / 1461;
        d = d % 1461;
        z = z + (c * 4);
        c = d / 365;
        d = d % 365;
        if (c == 4)
        {    // 整四年
            c = c - 1;
            d = d + 365;
        };
        z = z + c;                 // 到此为止，求得公元z年已过的天数为d

        // 开始求月日 
        int[] xDays = null;
        // The static month-length tables are chosen by GetIsLeapYear, and whole months are
        // subtracted until d falls inside one.
        if (GetIsLeapYear(z))
        {
            xDays = MonthDays2;
        }
        else
        {
            xDays = MonthDays;
        }

        int xi = 0;
        while (true)
        {
            c = xDays[xi];
            if (d < c)
            { break; }
            d = d - c;
            xi = xi + 1;
        } // end of while

        // For 800000, five cycles leave 69515 (year 2001). One century (2101), 22 four-year blocks
        // (2189) and two years (2191) then leave d = 119. 2191 is not a leap year, so January to
        // March take 90 days and the result is 30 April 2191.
        AYear = z;
        AMonth = xi + 1;
        ADay = d + 1;
        tmp = true;
        return tmp;
    }


    /// <summary>
    /// 计算指定日期的农历日数及月相（朔、望）和月食类型
    //********************************************************
    //* AYear,AMonth,ADay:公元年、月、日
    //* EclipseType:月食类型，etNone,etSolar,etMoonFull,etMoonHalf
    //* MoonPhase:月相，mpShuo(农历朔，即初一),mpWang(农历望)
    //* theTime:月相出现的时间，即望、朔的时间
    //* 返回值:农历日数
    //********************************************************
    /// </summary>
    public static double GetLunarMoon(int AYear, int AMonth, int ADay, out TEclipseType EclipseType, out TMoonPhase MoonPhase, out double theTime)
    {
        //* T 为儒略世纪数  
        double T = (AYear - 1899.5) / 100;
        // T counts centuries from 1899.5. K counts mean lunations from 1900 at 12.3685 per year,
        // floored, so the stepping below starts near the beginning of the year.
        int K = Convert.ToInt32(Math.Floor((AYear - 1900) * 12.3685));
        // 弧度化常数（57.29577951308232）
        double AngleIntegralCoefficient = 180 / Math.PI;
        // 时区校正（小时）
        var CorrectionValue = 8.0;
        // Mo adds 8/24 of a day (CorrectionValue) and another half day (tdv) to the mean phase
        // time, which moves the phase onto days counted eight hours ahead plus half a day.
        var tdv = 0.5;
        //* 计算本次朔的平儒略日
        double Mo = GetAng(K, T, 0, 0.7593300, 0.00021720, 0.000001550) + 0.53058868 * K - 0.00083700 * T + CorrectionValue / 24.0 + tdv;
        double tmpX1 = 0.1734 - 0.0003930 * T;
        // beiday + 28·lastshou + TrueMo is the standard day number of each phase, so it can be
        // compared with days from GetEquStandardDays.
        double beiday = 693595 + 29 * K;
        // 本次朔的太阳的平近点角
        double M = GetAng(K, T, 0.08084821133, 359.2242 / AngleIntegralCoefficient, 0.0000333300 / AngleIntegralCoefficient, 0.0000034700 / AngleIntegralCoefficient);
        //  本次朔的月亮的平近点角
        double Mp = GetAng(K, T, 0.07171366128, 306.0253 / AngleIntegralCoefficient, -0.0107306 / AngleIntegralCoefficient, -0.0000123600 / AngleIntegralCoefficient);
        //   本次朔的月亮的纬度参数
        double F = GetAng(K, T, 0.08519585128, 21.2964 / AngleIntegralCoefficient, 0.0016528 / AngleIntegralCoefficient, 0.0000023900 / AngleIntegralCoefficient);

        EclipseType = TEclipseType.etNone;
        // DayX1 stays -1 if no new moon lies 0 to 29 days before the date.
        int DayX1 = -1;
        double time_1 = 0;
        // This holds the lunar day on which the following full moon falls, not a month number.
        long month = 0;
        double time_2 = 0;
        // lastshou steps from -1 to 13 in halves: whole steps are new moons and half steps the
        // full moons between them. lastwang keeps the step of the chosen new moon.
        double lastwang = -1;
        double lastshou = -1;
        int days = GetEquStandardDays(AYear, AMonth, ADay);
        double tmp;

        while (lastshou <= 13)
        {
            // Each argument advances by its change per lunation times the step, so half steps give
            // the values at full moon.
            double WM = M + 0.507984293 * lastshou;
            double WMp = Mp + 6.73377553 * lastshou;
            double WF = F + 6.818486628 * lastshou;

            // 本次朔望时刻加上改正量
            double TrueMo = Mo + 1.53058868 * lastshou + tmpX1 * Math.Sin(WM) - 0.4068 * Math.Sin(WMp) + 0.0021 * Math.Sin(2 * WM) + 0.0161 * Math.Sin(2 * WMp) + 0.0104 * Math.Sin(2 * WF) - 0.0074 * Math.Sin(WM - WMp) - 0.0051 * Math.Sin(WM + WMp);
            // A whole step advances by 28 + 1.53058868 = 29.53058868 days, and a half step by half
            // of that.
            tmp = beiday + 28 * lastshou + TrueMo;
            // days1 is how many days the date lies after the phase's day; a negative value means
            // the phase comes later.
            int days1 = days - Convert.ToInt32(Math.Floor(tmp));

            // On a whole step where the date is 0 to 29 days after the new moon, that new moon
            // becomes the current one. Steps go upward, so the last match wins, which is the
            // latest new moon not after the date. DayX1 = days1 + 1 makes the new-moon day lunar
            // day 1.
            if (lastshou == Math.Floor(lastshou) && days1 >= 0 && days1 <= 29)
            {
                lastwang = lastshou;
                time_1 = GetTail(tmp);
                DayX1 = days1 + 1;
            }
            // On the half step right after the chosen new moon, days - DayX1 + 1 equals the new
            // moon's day number, so month = full-moon day - new-moon day + 1. A full moon 14 days
            // after the new moon gives 15.
            if (lastshou == lastwang + 0.5)
            {
                time_2 = GetTail(tmp);
                month = (int)Math.Floor(tmp) - (days - DayX1 + 1) + 1;
            }

            // && binds tighter than ||, so this fires on the new-moon step when the date is the
            // new-moon day, or on the full-moon step when the date is the full-moon day.
            if (DayX1 == 1 && lastshou == lastwang || DayX1 == month && lastshou == lastwang + 0.5)
            {
                // Eclipse terms are computed only when |sin F| is at most 0.36.
                if (Math.Abs(Math.Sin(WF)) <= 0.36)
                {
                    // 计算系数
                    double W = 5.19595 - 0.0048 * Math.Cos(WM) + 0.0020 * Math.Cos(2 * WM) - 0.3283 * Math.Cos(WMp) - 0.0060 * Math.Cos(WM + WMp) + 0.0041 * Math.Cos(WM - WMp);
                    double L = 0.2070 * Math.Sin(WM) + 0.0024 * Math.Sin(2 * WM) - 0.0390 * Math.Sin(WMp) + 0.0115 * Math.Sin(2 * WMp) - 0.0073 * Math.Sin(WM + WMp) - 0.0067 * Math.Sin(WM - WMp) + 0.0117 * Math.Sin(2 * WF);

                    double B = Math.Abs(W * Math.Sin(WF) + L * Math.Cos(WF));
                    double Ym = 0.0059 + 0.0046 * Math.Cos(WF) - 0.0182 * Math.Cos(WMp) + 0.0004 * Math.Cos(2 * WMp) - 0.0005 * Math.Cos(WM + WMp);
                    // B - Ym within 1.5572 marks an eclipse. On half steps the type is then
                    // refined by B + Ym: 1.0129 or more gives a partial lunar eclipse, anything
                    // less a total one.
                    if (B - Ym <= 1.5572)
                    {
                        EclipseType = TEclipseType.etSolar;
                        if (lastshou != Math.Floor(lastshou))
                        {
                            if ((B + Ym) >= 1.0129)
                            {
                                EclipseType = TEclipseType.etMoonHalf;
                            }
                            else
                            {
                                EclipseType = TEclipseType.etMoonFull;
                            }
                        }
                    }
                }
            }
            lastshou = lastshou + 0.5;
        }

        // 个别年份的日期修正
        if (AYear == 1924 && ((AMonth == 3 && ADay >= 5) || (AMonth == 4 && ADay <= 3)))
        {
            // Within these fixed date ranges of 1924 and 2018 the lunar day is moved by one,
            // wrapping within 1 to 30.
            DayX1++;
            if (DayX1 > 30) { DayX1 -= 30; }
        }
        if (AYear == 2018 && ((AMonth == 11 && ADay >= 7) || (AMonth == 12 && ADay <= 6)))
        {
            DayX1--;
            if (DayX1 < 1) { DayX1 += 30; }
        }

        tmp = DayX1;
        // The phase output follows the final lunar day. Day 1 is 朔 with the new moon's day
        // fraction, the full-moon day is 望 with its fraction, and any other day gives mpNone with
        // theTime -1.
        if (DayX1 == 1)
        {
            MoonPhase = TMoonPhase.mpShuo;
            theTime = time_1;
        }
        else if (DayX1 == month)
        {
            MoonPhase = TMoonPhase.mpWang;
            theTime = time_2;
        }
        else
        {
            MoonPhase = TMoonPhase.mpNone;
            theTime = -1;
        }
        // A whole lunar day returned as a double; callers floor it.
        return tmp;
    }



    /// <summary>
    /// 指定公元年月日, 得到所对应的农历月数
    //********************************************************
    //* AYear,AMonth,ADay:指定的公元年月日
    //* 返回值:农历月份1,2,3,...12，闰月为负数
    //********************************************************
    /// </summary>
    public static double GetLunarMonth(int AYear, int AMonth, int ADay)
    {
        double tmp;
        // On new- and full-moon days the phase's day fraction is added to the lunar day.
        tmp = GetLunarMoon(AYear, AMonth, ADay, out _, out _, out double theTime);
        if (theTime != -1)
        { tmp = tmp + theTime; }
        // Keeps the value below 100 and floors it, leaving the whole lunar day, so 15.3 becomes
        // 15.
        tmp = Math.Floor(tmp - Math.Floor(tmp / 100) * 100);
        int LeapMonth = GetLeapNum(AYear);
        double tmp1 = GetEquStandardDays(AYear, AMonth, ADay);
        double tmp2 = GetEquStandardDays(-849, 1, 21);
        // Lunations elapsed from the standard day of 21 January -849 to this date's new moon (the
        // date minus its lunar day), at 29.530588 days each.
        double tmp3 = (tmp1 - tmp2 - tmp) / 29.530588;
        // Subtracting the cumulative leap months from GetLeapNum turns the lunation count into a
        // count of ordinary months. The fixed year thresholds below then add or remove months for
        // particular year ranges.
        int Leap = (int)Math.Round(tmp3) - LeapMonth;
        if (AYear <= 240) { Leap += 1; }
        if (AYear <= 237) { Leap -= 1; }
        if (AYear < 24) { Leap += 1; }
        if (AYear < 9) { Leap -= 1; }
        if (AYear <= -255) { Leap += 1; }
        if (AYear <= -256) { Leap += 2; }
        if (AYear <= -722) { Leap += 1; }
        // Maps the count into 1 to 12 with an offset of three months; Leap = 14 gives
        // GetRemain(11, 12) + 1 = 12.
        double Month = Math.Round(GetRemain(Leap - 3, 12) + 1);

        // In January, while ADay is below the lunar day tmp, a month equal to the previous year's
        // leap month is reported as that leap month, with a negative sign.
        if (Month == GetLeapMonth(AYear - 1) && AMonth == 1 && ADay < tmp)
        { Month = -Month; }
        else
        {
            int k = GetLeapMonth(AYear);
            // If the month equals this year's leap month k, it moves on by one when AMonth
            // satisfies IsInRange(1, 2) and k is not 12. Otherwise it is the leap month and is
            // returned negative.
            if (Month == k)
            {
                if (AMonth.IsInRange(1, 2) && k != 12) { Month += 1; } else { Month = -Month; }
            }
            else
            {
                // Other months move on by one when they lie before k, or when k > 0 and AMonth <
                // Month. The result is then wrapped back into 1 to 12, so 13 becomes 1.
                if ((Month < k) || ((AMonth < Month) && (k > 0))) { Month += 1; }
                Month = Math.Round(GetRemain(Month - 1, 12) + 1);
            }
        }
        // Ordinary months come back as 1 to 12 and a leap month as a negative number;
        // GetLunarFromDay splits off the sign.
        return Month;
    }

    /// <summary>
    /// 返回日期所在阳历日期中的节气，0立春....
    /// </summary>
    public static int GetJieQiFromDay(DateTime dt)
    {
        return GetJieQiFromDay(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 返回日期所在阳历日期中的节气，0立春....
    /// </summary>
    public static int GetJieQiFromDay(int AYear, int AMonth, int ADay)
    {
        int N;
        int Result = -1;
        // Two terms per Gregorian month: days 1 to 14 test the month's first term and days 15
        // onward its second. N counts from 0 at 小寒, so N = 2 is 立春.
        N = (AMonth - 1) * 2;
        if (ADay >= 15)
        { N = N + 1; }

        if (GetJieQiInAYear(AYear, N, out int X1, out int X2, out int X3, out int X4))
        {
            // Only an exact month and day match counts; the computed hour and minute play no part.
            if ((AMonth == X1) && (ADay == X2))
            {
                // Subtracting 2 with wrap-around moves from 小寒 order into JQ order, which starts
                // at 立春: N = 2 gives 0 and N = 0 gives 22 (小寒). A 4 February date whose computed
                // 立春 is 4 February returns 0.
                Result = N - 2;
                if (Result < 0) Result += 24;
                return Result;
            }
        }
        return Result;
    }


    //*****************************************************************
    //* N为0到23的节气序号
    //* 返回值：true表示成功，false表示参数非法，时间等数据设置为0。
    //*****************************************************************/
    /// <summary>
    /// 查询对应节气的年月日
    /// </summary>
    public static bool GetJieQiInAYear(int AYear, int N, out int AMonth, out int ADay, out int AHour, out int AMinitue)
    {
        double tmp;
        int flagMonth;
        // N outside 0 to 23 returns false with all outputs 0.
        bool Result = (N >= 0) && (N <= 23);
        AMonth = 1;
        if (Result)
        {
            // The formula is asked for N + 1 because its numbering starts at 1 for 小寒.
            tmp = GetJieQiDayTimeFromYear(AYear, N + 1, true);
            // The fractional day of year is reduced month by month using this year's month
            // lengths. A value exactly equal to a month's length stays in that month.
            for (int i = 1; i <= 12; i++)
            {
                flagMonth = GetMonthDays(AYear, i);
                if (tmp > flagMonth)
                {
                    tmp = tmp - flagMonth;
                }
                else
                {
                    AMonth = i;
                    break;
                }
            }
            // The day is the whole part, the hour the whole part of the remaining fraction times
            // 24, and the minute the rounded rest times 60.
            ADay = Convert.ToInt32(Math.Floor(tmp));
            tmp = tmp - ADay;
            AHour = Convert.ToInt32(Math.Floor(tmp * 24));
            tmp = tmp * 24 - AHour;
            AMinitue = Convert.ToInt32(Math.Round(tmp * 60));
            // Rounding can give 60 minutes, which carries into the hour, and 24 hours carries into
            // the day.
            if (AMinitue >= 60)
            {
                AMinitue = AMinitue - 60;
                AHour = AHour + 1;
                if (AHour >= 24)
                {
                    AHour = AHour - 24;
                    ADay = ADay + 1;
                }
            }
        }
        else
        {
            AMonth = 0;
            ADay = 0;
            AHour = 0;
            AMinitue = 0;
        }
        return Result;
    }


    /// <summary>
    /// 检查是否闰年
    //* 说明：1582年10月4日前是儒略历，以后是格里高利历。
    /// </summary>
    private static bool GetIsLeapYear(int AYear)
    {
        // The calendar type at 1 January decides the rule: the Gregorian rule from 1583 on, the
        // Julian rule through 1582.
        if (GetCalendarType(AYear, 1, 1) == TCalendarType.ctGregorian)
        {
            return (AYear % 4 == 0) && ((AYear % 100 != 0) || (AYear % 400 == 0));
        }
        else if (AYear >= 0)
        {
            return AYear % 4 == 0;
        }
        else
        {
            // For negative Julian years the test is shifted by 3, so -1, -5 and -9 are leap years.
            return (AYear - 3) % 4 == 0;
        }
    }


    /// <summary>
    /// 指定日期的公历节日
    /// </summary>
    public static string GetHoliday(DateTime dt)
    {
        return GetHoliday(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 指定日期的公历节日
    /// </summary>
    public static string GetHoliday(int AYear, int AMonth, int ADay)
    {
        string tmp = "";
        // The key is a two-digit month and day, so 12 March gives "0312", which maps to "植树节:1979"
        // and is shown only from 1979 on.
        object key = gHoliday[AMonth.ToString("00") + ADay.ToString("00")];
        if (key != null)
        {
            // The DateTime only carries the year into GetHolidayStr; dates it cannot represent
            // throw ArgumentOutOfRangeException.
            tmp = GetHolidayStr(key.ToString(), new DateTime(AYear, AMonth, ADay));
        }
        return tmp;
    }


    /// <summary>
    /// 转换节日的说明
    /// </summary>
    private static string GetHolidayStr(string str, DateTime dt)
    {
        //key1:value;
        //key2:value-year1[-year2] 含年的分析
        if (str.IndexOf(":") > 0)
        {
            // IndexOf > 0 requires the colon not to be the first character; a string with no
            // colon, or one starting with it, is returned whole.
            string[] tmp = str.Split(':');
            string[] tmp2 = tmp[1].Split('-');
            // One year after the colon is a first year, and two years split on '-' are an
            // inclusive range, both parsed with ToInt. Any other count falls through and returns
            // the raw string.
            if (tmp2.Length == 1)
            {
                if (dt.Year >= tmp2[0].ToInt())
                {
                    return tmp[0];
                }
                return "";
            }
            else if (tmp2.Length == 2)
            {
                if (dt.Year >= tmp2[0].ToInt() && dt.Year <= tmp2[1].ToInt())
                {
                    return tmp[0];
                }
                return "";
            }
        }
        return str;
    }


    /// <summary>
    /// 获取指定日期的周节日
    /// </summary>
    public static string GetWeekHoliday(DateTime dt)
    {
        string tmp = "";
        int Week = dt.GetWeek_index();
        // The week ordinal is 1 for days 1 to 7, 2 for days 8 to 14, and so on. Day 14 gives 14 /
        // 7 + 1 = 3, which drops to 2 because 14 % 7 == 0.
        int TheWeek = dt.Day / 7 + 1;
        if (dt.Day % 7 == 0) { TheWeek--; }
        // The key is a two-digit month, the ordinal and the weekday value, matching the wHoliday
        // entries.
        object key = wHoliday[dt.Month.ToString("00") + TheWeek.ToString() + Week.ToString()];
        if (key != null)
        {
            tmp = GetHolidayStr(key.ToString(), dt);
        }
        // When the same weekday one week later is in another month, this date is the month's last
        // such weekday, so the ordinal-0 key is also tried and appended after a space. Trim
        // removes the leading space when only that key matched.
        if (dt.AddDays(7).Month != dt.Month)
        {
            key = wHoliday[dt.Month.ToString("00") + "0" + Week.ToString()];
            if (key != null)
            {
                tmp += " " + GetHolidayStr(key.ToString(), dt);
            }
        }
        return tmp.Trim();
    }

    /// <summary>
    /// 判断传入日期是哪个星座
    /// </summary>
    public static string GetXingzuo(DateTime solarDateTime)
    {
        return GetXingzuo(solarDateTime.Month, solarDateTime.Day);
    }

    /// <summary>
    /// 判断传入日期是哪个星座
    /// </summary>
    public static string GetXingzuo(int AMonth, int ADay)
    {
        //计算星座
        int xingzuoIdx = -1;
        // Month and day are packed as month·100 + day, so 25 December is 1225, which falls in the
        // 1222-and-above branch, index 9, 摩羯座.
        int number = AMonth * 100 + ADay;

        if (number >= 321 && number <= 419)
        {
            xingzuoIdx = 0;
        }
        else if (number >= 420 && number <= 520)
        {
            xingzuoIdx = 1;
        }
        else if (number >= 521 && number <= 620)
        {
            xingzuoIdx = 2;
        }
        else if (number >= 621 && number <= 722)
        {
            xingzuoIdx = 3;
        }
        else if (number >= 723 && number <= 822)
        {
            xingzuoIdx = 4;
        }
        else if (number >= 823 && number <= 922)
        {
            xingzuoIdx = 5;
        }
        else if (number >= 923 && number <= 1022)
        {
            xingzuoIdx = 6;
        }
        else if (number >= 1023 && number <= 1121)
        {
            xingzuoIdx = 7;
        }
        else if (number >= 1122 && number <= 1221)
        {
            xingzuoIdx = 8;
        }
        else if (number >= 1222 || number <= 119)
        {
            // This branch wraps across the new year: 1222 and above, or 119 and below.
            xingzuoIdx = 9;
        }
        else if (number >= 120 && number <= 218)
        {
            xingzuoIdx = 10;
        }
        else if (number >= 219 && number <= 320)
        {
            xingzuoIdx = 11;
        }

        // Twelve two-character names, sliced at 2·index. The ranges above cover every month·100 +
        // day value, so an index is always set.
        string retn = "白羊金牛双子巨蟹狮子处女天秤天蝎射手摩羯水瓶双鱼";
        return retn.Substring(2 * xingzuoIdx, 2) + "座";
    }


    /// <summary>
    /// 指定阳历日期的中国的传统节日
    /// </summary>
    public static string GetChinaHoliday(int AYear, int AMonth, int ADay)
    {
        int LunarYear;
        // 除夕 is the last day of lunar month 12, found by comparing the lunar day with
        // GetLunarMonthDays, which runs two binary searches in GetDayFromLunar. When it matches,
        // no other festival is looked up.
        string tmp = "";
        // The lunar year is needed only for the month length; the festival key uses the month and
        // day alone.
        GetLunarFromDay(AYear, AMonth, ADay, out LunarYear, out int LunarMonth, out int LunarDay, out bool IsLeapMonth);

        // 农历节假日：除夕
        if (LunarMonth == 12 && GetLunarMonthDays(LunarYear, LunarMonth, IsLeapMonth) == LunarDay)
            tmp = "除夕";
        else
        {
            // 农历节假日：非闰月
            if (!IsLeapMonth)
            {
                // Leap months never match a festival key. Keys are a two-digit lunar month and
                // day, so month 8 day 15 gives "0815", 中秋节.
                object key = nHoliday[LunarMonth.ToString("00") + LunarDay.ToString("00")];
                if (key != null)
                {
                    if (tmp == "")
                    {
                        tmp = GetHolidayStr(key.ToString(), new DateTime(AYear, AMonth, ADay));
                    }
                    else
                    {
                        tmp += " " + GetHolidayStr(key.ToString(), new DateTime(AYear, AMonth, ADay));
                    }
                }
            }
        }
        return tmp;
    }


    /// <summary>
    /// 指定阳历日期的中国的传统节日
    /// </summary>
    public static string GetChinaHoliday(DateTime dt)
    {
        return GetChinaHoliday(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 在指定年、月、日时，判断是否为格里高利历
    //* 注意：1582年10月4日前为儒略历，之后为格里高利历。
    /// </summary>
    private static int IfGregorian(int y, int m, int d, int opt)
    {// 在指定年、月、日,opt=1自动判断,2一定是新历,3一定是旧历
        // opt 1 decides from the date: 1 for Gregorian from 15 October 1582, -1 for the 5 to 14
        // October gap, and 0 for Julian. opt 2 and 3 force 1 and 0, and any other opt gives -1.
        if (opt == 1)
        {
            if ((y > 1582) || ((y == 1582) && (m > 10)) || ((y == 1582) && (m == 10) && (d > 14)))
            { return 1; }
            else if ((y == 1582) && (m == 10) && (d >= 5) && (d <= 14))
            { return -1; }
            else { return 0; }
        }
        else if (opt == 2) { return 1; }
        else if (opt == 3) { return 0; }
        else { return -1; }
    }

    /// <summary>
    /// 从本年元旦开始积日
    /// </summary>
    private static int DayDifference(int y, int m, int d)
    {
        int tmp = IfGregorian(y, m, d, 1);
        // 每月天数
        int[] day = { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        // February gains a day by the Gregorian rule on Gregorian dates and by the
        // every-fourth-year rule on Julian dates; gap dates get neither.
        if (tmp == 1)
        {
            if ((y % 4 == 0) && ((y % 100 != 0) || (y % 400 == 0))) day[2] = day[2] + 1;
        }
        else if ((tmp == 0) && (y % 4 == 0)) day[2] = day[2] + 1;   // 儒略历每四年一闰
        int x = 0;
        // day[0] is 0, so the loop sums the lengths of months 1 to m - 1; 1 March 2024 is 0 + 31 +
        // 29 + 1 = 61.
        for (int i = 0; i <= m - 1; i++)
        { x = x + day[i]; }
        x = x + d;

        // In 1582 the ten skipped days are removed for Gregorian dates, and dates in the gap
        // return 0.
        if (y == 1582)
        {    // 公历1582年10月15日起扣除跳过的10天
            if (tmp == 1) x = x - 10;
            if (tmp == -1) { x = 0; }
        }
        return x;
    }

    /// <summary>
    /// 从年初积日反算月日，返回 100 * 月 + 日
    /// </summary>
    private static double AntiDayDifference(int y, double x)
    {
        // x:从年初积日，y:公元年份
        int m = 1;
        double dm;
        // Month lengths are taken as differences of DayDifference between month starts, and whole
        // months are subtracted while x exceeds the current one; December takes any remainder. For
        // 2024 with x = 61: 61 - 31 = 30, then 30 - 29 = 1, giving 301 (1 March).
        for (int i = 1; i <= 12; i++)
        {
            dm = DayDifference(y, i + 1, 1) - DayDifference(y, i, 1);
            if (x <= dm || i == 12)
            {
                m = i;
                break;
            }
            x = x - dm;
        } // end of for
        // The month is packed into the hundreds, with the remaining day, including any fraction,
        // below it.
        return 100 * m + x;
    }

    /// <summary>
    /// 返回公元某年某月的两个节气
    /// </summary>
    public static SolarTerm[] GetSolarTerm(int year, int month)
    {
        string[] ac2 = { "小寒", "大寒", "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至" };
        var rs = new SolarTerm[2];
        // i covers the month's two terms, 2·month - 1 and 2·month, which is also the formula's
        // numbering, so ac2[i - 1] names them and rs[0], rs[1] hold them in order. For month 2, i
        // is 3 and 4: 立春 and 雨水.
        for (int i = (month * 2) - 1; i <= month * 2; i++)
        {
            SolarTerm solarTerm = new SolarTerm();

            double tmp = GetJieQiDayTimeFromYear(year, i, true);
            // The month and day split uses the month lengths of the year asked for.
            double tmpb = AntiDayDifference(year, Math.Floor(tmp));                   // 获得月日
            int TheHour = (int)Math.Floor(GetTail(tmp) * 24);                         // 求得时
            // Minutes are floored here, whereas GetJieQiInAYear rounds them.
            int TheMinute = (int)Math.Floor((GetTail(tmp) * 24 - TheHour) * 60);      // 求得分  
            // The month is always the month asked for; only the day is taken from the packed
            // AntiDayDifference value.
            int TheMonth = (int)Math.Ceiling(i / 2.0);                        // 公元月份
            int TheDay = (int)tmpb % 100;                                       // 公元日期

            // The DateTime constructor throws if the day is not valid for that month.
            solarTerm.SolarTermDateTime = new DateTime(year, TheMonth, TheDay, TheHour, TheMinute, 0);
            solarTerm.Name = ac2[i - 1];
            rs[i - month * 2 + 1] = solarTerm;
        }
        return rs;
    }


    /// <summary>
    /// 返回公元某年某月某日的干支年序号
    /// </summary>
    public static int GetEraYear(DateTime solarDateTime)
    {
        // 1900 sits at zero-based position 36 in the 60-year cycle. A day of year below the 立春 day
        // value (formula index 3) minus one counts as the previous year, and + 1 makes the
        // position 1-based. In 2024 after 立春: (124 + 36) % 60 = 40, returned as 41, which
        // ToStringWithSexagenary shows as 甲辰.
        int tmp = (solarDateTime.Year - 1900 + 36) % 60;
        if (DayDifference(solarDateTime.Year, solarDateTime.Month, solarDateTime.Day) + solarDateTime.Hour / 24 < GetJieQiDayTimeFromYear(solarDateTime.Year, 3, true) - 1)
        {
            tmp = tmp - 1;
        }
        tmp = tmp + 1;
        return tmp;
    }

    /// <summary>
    /// 返回公元某年某月某日的干支月序号
    /// </summary>
    /// <param name="solarDateTime"></param>
    public static int GetEraMonth(DateTime solarDateTime)
    {
        // Twelve months per year from 1900, plus the month, plus an offset of 12, all taken modulo
        // 60.
        int tmp = (((solarDateTime.Year - 1900) * 12) + solarDateTime.Month + 12) % 60;
        // Days on or before the day of the month's first solar term belong to the previous month.
        // For February 2024, (124·12 + 2 + 12) % 60 = 2, so a date after 立春 returns 3, shown as
        // 丙寅.
        if (solarDateTime.Day <= GetSolarTerm(solarDateTime.Year, solarDateTime.Month)[0].SolarTermDateTime.Day) tmp -= 1;
        return tmp + 1;
    }


    /// <summary>
    /// 返回公元某年某月某日的干支日序号
    /// </summary>
    public static int GetEraDay(DateTime solarDateTime)
    {
        // From 23:00 on, the next day's number is used, so the day cycle turns an hour before
        // midnight.
        double tmp = solarDateTime.Hour < 23 ? GetEquStandardDays(solarDateTime.Year, solarDateTime.Month, solarDateTime.Day) : GetEquStandardDays(solarDateTime.Year, solarDateTime.Month, solarDateTime.Day) + 1;
        // The standard day number plus 15, modulo 60, is the 1-based cycle position, with 0 for
        // the sixtieth. For 1 January 2000: 730120 + 15 = 730135, remainder 55, shown as 戊午.
        return (int)Math.Round(GetRemain((int)tmp + 15, 60));
    }

    /// <summary>
    /// 天干求值函数
    /// </summary>
    private static int Gan(int x)
    {
        // 0 stands for the tenth stem; GetDayTGDZ turns it into 10 before indexing.
        return x % 10;
    }

    /// <summary>
    /// 地支求值函数
    /// </summary>
    private static int Zhi(int x)
    {
        return x % 12;
    }

    /// <summary>
    /// 求对应的阳历日期的日天干地支
    /// </summary>
    public static string GetDayTGDZ(DateTime solarDateTime)
    {
        string tmp = "甲乙丙丁戊己庚辛壬癸";
        string tmp2 = "子丑寅卯辰巳午未申酉戌亥";
        // Same mapping as ToStringWithSexagenary, but 0 becomes 10 and 12 so the 甲-first strings
        // can be indexed from 1. GetEraDay is evaluated twice for this.
        int tmp1 = Gan(GetEraDay(solarDateTime));
        int tmp3 = Zhi(GetEraDay(solarDateTime));
        if (tmp1 == 0) { tmp1 = 10; }
        if (tmp3 == 0) { tmp3 = 12; }
        return tmp.Substring(tmp1 - 1, 1) + tmp2.Substring(tmp3 - 1, 1);
    }

    /// <summary>
    /// 返回干
    /// </summary>
    public static string ToStringWithCelestialStem(int x)
    {
        // The string starts with 癸, so x % 10 == 0 (the tenth and sixtieth positions) needs no
        // special case, and x = 1 gives 甲. A negative x makes Substring throw.
        return "癸甲乙丙丁戊己庚辛壬".Substring(x % 10, 1);
    }

    /// <summary>
    /// 返回支
    /// </summary>
    public static string ToStringWithTerrestrialBranch(int x)
    {
        // Branches work the same way: index 0 is 亥 and x = 1 gives 子.
        return "亥子丑寅卯辰巳午未申酉戌".Substring(x % 12, 1);
    }

    /// <summary>
    /// 返回60甲子
    /// </summary>
    public static string ToStringWithSexagenary(int x)
    {
        // Stem and branch use the same 1-based position, so 41 gives 甲辰 and 55 gives 戊午.
        return ToStringWithCelestialStem(x) + ToStringWithTerrestrialBranch(x);
    }


    /// <summary>
    /// Index 0 and 1 count from the first 庚 day after 夏至 (formula index 12) and add 20 and 30 days;
    /// since stems repeat every 10 days, these are the third and fourth 庚 days. Index 2 is the
    /// first 庚 day after 立秋 (formula index 15).
    /// </summary>
    public static DateTime Get3Fu(int Year, int index)
    {
        if (index <= 1)
        {
            double T = GetJieQiDayTimeFromYear(Year, 12, true);
            DateTime dt = new DateTime(Year, 1, 1);
            // T is a 1-based fractional day of year, so adding T - 1 days to 1 January lands on
            // the term's date and time.
            dt = dt.AddDays(T - 1);

            var dt1 = dt.Date;
            // The search starts the day after the term and checks up to 20 days; 庚 recurs every 10
            // days, so one is always found.
            var dt2 = dt1.AddDays(1);
            for (var i = 0; i < 20; i++)
            {
                if (ToStringWithCelestialStem(GetEraDay(dt2.AddDays(i))) == "庚")
                {
                    dt2 = dt2.AddDays(i);
                    break;
                }
            }

            if (index == 0) { return dt2.AddDays(20); }
            if (index == 1) { return dt2.AddDays(30); }
        }
        else if (index == 2)
        {
            double T = GetJieQiDayTimeFromYear(Year, 15, true);
            DateTime dt = new DateTime(Year, 1, 1);
            dt = dt.AddDays(T - 1);

            var dt1 = dt.Date;
            var dt2 = dt1.AddDays(1);
            for (var i = 0; i < 20; i++)
            {
                if (ToStringWithCelestialStem(GetEraDay(dt2.AddDays(i))) == "庚")
                {
                    dt2 = dt2.AddDays(i);
                    break;
                }
            }

            return dt2;
        }

        // Returned for index values other than 0, 1 and 2, including negative ones, which enter
        // the first branch but match neither inner return.
        return new DateTime(2000, 1, 1);
    }
}
