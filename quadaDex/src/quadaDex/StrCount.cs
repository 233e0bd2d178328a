/*
 * Counts the characters of a string in a single pass, sorting each into CJK ideograph (U+4E00 to
 * U+9FA5), ASCII letter, ASCII digit or other. Runs of letters and runs of digits are tracked with
 * two flags, so each run adds one to its word count and one to TotalCount when it ends. Ideographs
 * add 2 to the byte-style length and every other char adds 1. All results are returned in a new
 * CountInfo.
 */
namespace quadaDex
{
    /// <summary>
    /// 文本统计类
    /// </summary>
    public static class StrCount
    {

        /// <summary>
        /// 统计文本
        /// </summary>
        /// <param name="s">要统计的文本</param>
        /// <returns>返回统计类</returns>
        public static CountInfo GetLength(string s)
        {
            // Byte-style length: 2 per ideograph, 1 per any other char, copied to TotalByteCount
            // at the end.
            int tmplen = 0;

            // A null string throws here; an empty string returns a CountInfo with every count 0.
            char[] tmp = s.ToCharArray();

            // True while the previous char was inside a letter run (pEngLetter) or a digit run
            // (pNum).
            bool pEngLetter = false;
            bool pNum = false;
            // ----- Count是统计类，自已编写
            CountInfo Count = new CountInfo();

            for (int i = 0; i < tmp.Length; i++)
            {//<32的是控制码
                int ascCode = (int)tmp[i];

                bool isEngLetter = false;
                bool isNum = false;

                // Space, 160 (no-break space) and 127 (DEL) are left out; together with the > 32
                // test, control codes are left out too.
                switch (ascCode)
                {//不可见字符32是标空格字符，160是A0
                    case 32:
                    case 160:
                    case 127:
                        break;
                    default:
                        // Ideographs, letters, digits and punctuation all count here, each once.
                        if (ascCode > 32) //结合上面判断是可见字符
                            Count.VisibleTotalCount++;
                        break;
                }


                // -----统计汉字:
                if (ascCode >= 0x4e00 && ascCode <= 0x9fa5)
                {
                    // ----- 总长度=总长度＋2
                    tmplen += 2;
                    // ----- 汉字数＋1
                    Count.TotalCount++;
                    Count.HanziCount++;
                }

                else
                {
                    // -----统计英文字母:
                    if ((ascCode >= 0x61 && ascCode <= 0x7A) || (ascCode >= 0x41 && ascCode <= 0x5A)) //大于小于小写字母 或 大于小于大写字母
                    {
                        // ----- 总长度=总长度＋1
                        tmplen++;
                        // ----- 英文字母数＋1
                        Count.EngLetterCount++;
                        isEngLetter = true;

                        if (!pEngLetter)
                        {
                            pEngLetter = true;

                        }

                    }

                    else
                    {
                        // -----统计数字:
                        if (ascCode >= 0x30 && ascCode <= 0x39)
                        {
                            // ----- 总长度=总长度＋1
                            tmplen++;
                            // ----- 数字数＋1
                            Count.NumCount++;
                            isNum = true;

                            if (!pNum)
                            {

                                pNum = true;

                            }

                        }
                        else
                        {//No Space Or Enter
                            // Spaces, newlines and control codes still add 1 to the length.
                            tmplen++;
                            // -----统计其它字符:
                            if (tmp[i] != ' ' && ascCode != 160 && ascCode != 127 && ascCode > 31)
                            {
                                Count.TotalCount++;
                            }

                        }

                    }//end if  英文小写字母 大写字母


                }//end if else convet hanzi

                // A char that is not a letter ends any open letter run. For example, "ab12 c": '1'
                // closes "ab" (EngWordCount 1), ' ' closes "12" (NumWordCount 1), and "c" is
                // closed after the loop, so TotalCount is 3, TotalByteCount is 6 and
                // VisibleTotalCount is 5.
                if (!isEngLetter)
                {
                    //常量检测
                    if (pEngLetter)
                    {
                        pEngLetter = false;

                        Count.EngWordCount++;
                        Count.TotalCount++;
                    }

                }

                if (!isNum)
                {

                    if (pNum)
                    {
                        pNum = false;

                        Count.NumWordCount++;
                        Count.TotalCount++;
                    }

                }



            }//for end

            // A run still open at the end of the string is closed here; without this, text ending
            // in a letter or a digit would undercount.
            if (pEngLetter)
            {
                Count.EngWordCount++;
                Count.TotalCount++;

            }
            if (pNum)
            {
                Count.NumWordCount++;
                Count.TotalCount++;

            }


            // For example, "中a" gives 2 + 1 = 3.
            Count.TotalByteCount = tmplen;
            // -----统计文本的总长度:

            return Count;
        }

    }

    /// <summary>
    /// 文本统计数据类
    /// </summary>
    public class CountInfo
    {
        /// <summary>
        /// 汉字数
        /// </summary>
        public int HanziCount { get; set; } = 0;

        /// <summary>
        /// 英文字母数
        /// </summary>
        public int EngLetterCount { get; set; } = 0;

        /// <summary>
        /// 英文词数
        /// </summary>
        public int EngWordCount { get; set; } = 0;



        /// <summary>
        /// 数字数
        /// </summary>
        public int NumCount { get; set; } = 0;
        
        /// <summary>
        /// 数字段
        /// </summary>
        public int NumWordCount { get; set; } = 0;

        /// <summary>
        /// 总字节数(汉字计2个，其余均计为1个)
        /// </summary>
        public int TotalByteCount { get; set; } = 0;

        /// <summary>
        /// 总字数(汉字计1个，连续的英文字母及连续数字均计为1个)
        /// </summary>
        public int TotalCount { get; set; } = 0;

        /// <summary>
        /// 可见总字数
        /// </summary>
        public int VisibleTotalCount { get; set; } = 0;
    }
}
