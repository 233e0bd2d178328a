/*
 * Draws tool strips and menus with the professional renderer's look and a caller's colour table,
 * changing only how borders are painted.
 */
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// RyContextMenuStrip的渲染器:按给定颜色表绘制各项,下拉菜单的圆角边框由菜单自己画出
    /// </summary>
    public class ToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// The table goes to the base renderer, which takes every colour it paints from it.
        /// </summary>
        public ToolStripRenderer(ProfessionalColorTable table) : base(table)
        {
        }

        /// <summary>
        /// Runs each time a strip's border is painted; drop-down menus, context menus included, get
        /// no border from here.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // 方形边框会盖住菜单OnPaint画的圆角边框,下拉菜单不画
            if (!(e.ToolStrip is ToolStripDropDown))
            {
                base.OnRenderToolStripBorder(e);
            }
        }
    }
}
