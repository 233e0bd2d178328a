/*
 * Label that wraps its own text to the control width, character by character, and paints each line
 * one step of font height plus LineDistance below the last. GetLines gives the line breaks both
 * for UpdateInfo, which sets Height to fit, and for OnPaint, which draws. Height changes only when
 * UpdateInfo runs: the LineDistance setter calls it, but this class does not call it when the text
 * or the width changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 多行文本标签:按控件宽度逐字换行,行与行之间留LineDistance像素,UpdateInfo按行数调整高度
    /// </summary>
    public class LabelTx : Label
    {
        private int _LineDistance = 0;

        /// <summary>
        /// 行间距(像素)
        /// </summary>
        [Category("Appearance")]
        [Description("行间距")]
        public int LineDistance
        {
            get { return _LineDistance; }
            set
            {
                _LineDistance = value;
                UpdateInfo();
            }
        }

        /// <summary>
        /// 按当前文本和宽度重新计算高度并重绘
        /// </summary>
        public void UpdateInfo()
        {
            // With a 15 px font, LineDistance 3 and 4 lines: 4 × 18 − 3 = 69, since no gap follows
            // the last line.
            this.Height = GetLines().Count * (Font.Height + _LineDistance) - _LineDistance;
            this.Invalidate();
        }

        /// <summary>
        /// 拆分成显示的各行:先按换行符分段,每段放不下时逐字折行
        /// </summary>
        private List<string> GetLines()
        {
            List<string> lines = new List<string>();
            foreach (string para in Text.Replace("\r\n", "\n").Split('\n'))
            {
                string line = "";
                foreach (char c in para)
                {
                    // The line != "" check keeps at least one character per line, so a control
                    // narrower than one character gets one character on each line rather than
                    // empty lines.
                    if (line != "" && TextRenderer.MeasureText(line + c, Font, Size.Empty, TextFormatFlags.NoPadding).Width > this.Width)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    line += c;
                }
                // An empty paragraph, such as one between two line breaks in a row, still adds one
                // empty line.
                lines.Add(line);
            }
            return lines;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            List<string> lines = GetLines();
            for (int i = 0; i < lines.Count; i++)
            {
                // Lines start at x 0. This override does not call base, so Label's own text
                // drawing and TextAlign are not used.
                TextRenderer.DrawText(e.Graphics, lines[i], Font, new Point(0, i * (Font.Height + _LineDistance)), ForeColor, TextFormatFlags.NoPadding);
            }
        }
    }
}
