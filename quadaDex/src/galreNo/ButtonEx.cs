/*
 * Flat, borderless button whose hover and pressed colours come from one base colour. Setting
 * BaseColor writes BackColor and both FlatAppearance shades together; setting BackColor alone
 * leaves the shades computed from the old base.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 平面按钮:底色取BaseColor,鼠标移上时变亮,按下时变暗,文字为白色
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class ButtonEx : Button
    {
        public ButtonEx()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            ForeColor = Color.White;
            // Assigned through the property rather than the field, so the hover and pressed shades
            // are set as well.
            BaseColor = Color.FromArgb(51, 76, 95);
        }
        private Color _baseColor;
        [System.ComponentModel.Description("按钮底色")]
        public Color BaseColor
        {
            get { return _baseColor; }
            set
            {
                _baseColor = value;
                BackColor = value;
                FlatAppearance.MouseOverBackColor = ControlPaint.Light(value);
                FlatAppearance.MouseDownBackColor = ControlPaint.Dark(value);
            }
        }
    }
}
