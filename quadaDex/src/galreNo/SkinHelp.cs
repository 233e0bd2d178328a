/*
 * Paints a solid frame of one colour and width over a window, sized to a control. The default grey
 * is kept in a public static field that callers may read or replace.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 控件边框绘制
    /// </summary>
    public static class SkinHelp
    {
        /// <summary>
        /// 默认边框颜色
        /// </summary>
        public static Color DefalutBorderColor = Color.FromArgb(213, 216, 223);

        /// <summary>
        /// 在消息所属窗口上重绘控件边框,borderWidth为边框宽度
        /// </summary>
        public static void ResetBorderColor(Message m, Control control, int borderWidth, Color borderColor)
        {
            // The Graphics comes from the window the message was sent to, not from control, and is
            // disposed when the block ends; control only supplies the size.
            using (Graphics g = Graphics.FromHwnd(m.HWnd))
            {
                // All four sides get the same colour, width and solid style, drawn inward, so
                // width 2 on a 100×30 control covers the two outermost pixel rows and columns.
                ControlPaint.DrawBorder(g, new Rectangle(0, 0, control.Width, control.Height),
                    borderColor, borderWidth, ButtonBorderStyle.Solid,
                    borderColor, borderWidth, ButtonBorderStyle.Solid,
                    borderColor, borderWidth, ButtonBorderStyle.Solid,
                    borderColor, borderWidth, ButtonBorderStyle.Solid);
            }
        }
    }
}
