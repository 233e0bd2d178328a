// Stand-in for the MGdu.WinFormUI skin renderer (outside code, not served as a package):
// only the types that the form designers set on a RySkins theme. It draws nothing.
using System.Drawing;

namespace MGdu.WinFormUI
{
    /// <summary>
    /// Colours of a caption or tab-bar button in each of its states.
    /// </summary>
    public class ButtonColorTable
    {
        public Color BackColorNormal { get; set; }
        public Color BackColorHover { get; set; }
        public Color BackColorPressed { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BorderColorNormal { get; set; }
        public Color BorderColorHover { get; set; }
        public Color BorderColorPressed { get; set; }
        public Color BorderColorDisabled { get; set; }
        public Color ForeColorNormal { get; set; }
        public Color ForeColorHover { get; set; }
        public Color ForeColorPressed { get; set; }
        public Color ForeColorDisabled { get; set; }
    }

    /// <summary>
    /// Which end of the MDI tab bar a bar button sits at.
    /// </summary>
    public enum BarButtonAlignmentType
    {
        Left,
        Right
    }

    public static class MyGraphics
    {
        /// <summary>
        /// Which corners of a skinned form are rounded.
        /// </summary>
        public enum RoundStyle
        {
            None,
            All,
            Top,
            Bottom,
            Left,
            Right
        }
    }
}
