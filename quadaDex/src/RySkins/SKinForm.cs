// Stand-in for the skin renderer's skinned form: it keeps the theme's settings and the form's
// background colour, but draws no caption, border or shadow.
using System.Drawing;
using System.Windows.Forms;

namespace RySkins
{
    /// <summary>
    /// 皮肤窗体,保存主题和标题栏的设置
    /// </summary>
    public class SKinForm : Form
    {
        public SKinForm()
        {
            XTheme = new ThemeForm();
        }

        private ThemeForm _xTheme;
        /// <summary>
        /// 窗体主题,设置后窗体背景色取主题的FormBackColor
        /// </summary>
        public ThemeForm XTheme
        {
            get { return _xTheme; }
            set
            {
                _xTheme = value ?? new ThemeForm();
                if (!_xTheme.FormBackColor.IsEmpty) { BackColor = _xTheme.FormBackColor; }
            }
        }
        /// <summary>
        /// 控制按钮(最小化、最大化、关闭)的偏移
        /// </summary>
        public Point ControlBoxOffset { get; set; }
        /// <summary>
        /// 标题栏图标大小
        /// </summary>
        public Size IconSize { get; set; } = new Size(16, 16);
        /// <summary>
        /// 边缘可拖动改变大小的宽度
        /// </summary>
        public int SideResizeWidth { get; set; } = 4;
    }
}
