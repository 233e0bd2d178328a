/*
 * Context menu that draws itself: a blue strip down the left, a white area to the right and a
 * rounded blue outline, with the base then painting the items on top. On creation, the window is
 * clipped to a rounded-rectangle region so its corners match the outline. Both constructors apply
 * the same styles, renderer, hidden grip and 10-point font, so a change to one must be copied to
 * the other.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace galreNo
{
    [System.Drawing.ToolboxBitmap(typeof(ContextMenuStrip))]
    [System.ComponentModel.Description("美化版的右键菜单控件")]
    public class RyContextMenuStrip : ContextMenuStrip
    {
        #region Instance Variables
        private readonly int borderWidth = SystemInformation.BorderSize.Width; //border width
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the RyContextMenuStrip class.
        /// </summary>
        public RyContextMenuStrip()
        {
            // UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint. DoubleBuffer
            // draws off-screen first, and ResizeRedraw repaints the whole menu when its size
            // changes.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            ProfessionalColorTable table = new ProfessionalColorTable();
            table.UseSystemColors = true;
            // The designer gets ToolStripProfessionalRenderer, and running code gets the
            // ToolStripRenderer type; both are fed the same system-colour table.
            if (!DesignMode)
            {
                Renderer = new ToolStripRenderer(table);
            }
            else
            {
                Renderer = new ToolStripProfessionalRenderer(table);
            }
            GripStyle = ToolStripGripStyle.Hidden;
            // Keeps the current font family and only sets the size to 10 points.
            Font = new Font(Font.FontFamily, 10.0f);
        }

        /// <summary>
        /// 主要设计者构造函数. 仅设计时使用。
        /// </summary>
        /// <param name="container">容器</param>
        public RyContextMenuStrip(System.ComponentModel.IContainer container)
            : base(container)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            ProfessionalColorTable table = new ProfessionalColorTable();
            table.UseSystemColors = true;
            if (!DesignMode)
            {
                Renderer = new ToolStripRenderer(table);
            }
            else
            {
                Renderer = new ToolStripProfessionalRenderer(table);
            }
            GripStyle = ToolStripGripStyle.Hidden;
            Font = new Font(Font.FontFamily, 10.0f);
        }
        #endregion


        #region Base Class Overrides

        /// <summary>
        /// 创建控件时执行
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!DesignMode)
            {
                // The region runs from (1,1) to the client width and full height with 7×7 corner
                // ellipses. This cuts off the top row and left column of pixels along with the
                // corners. Windows takes ownership of the region once SetWindowRgn succeeds.
                int hRgn = Win32.CreateRoundRectRgn(1, 1, ClientSize.Width, Height, 7, 7);
                Win32.SetWindowRgn(Handle, hRgn, true);
            }
            Win32.SetClassLong(Handle, (-26), 0);

        }

        /// <summary>
        /// 重绘菜单
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!DesignMode)
            {
                Graphics g = e.Graphics;
                //左边区域
                SolidBrush b = new SolidBrush(Color.FromArgb(51, 166, 239));
                // Columns 0 to 24 are blue and the white fill starts at x=27, so columns 25 and 26
                // are not painted here.
                g.FillRectangle(b, 0, 0, 25, Height);
                b.Dispose();
                //右边区域
                b = new SolidBrush(Color.White);
                g.FillRectangle(b, 27, 0, Width - 27, Height);
                b.Dispose();

                // The outline rectangle starts at (1,1) and is 3 pixels narrower and shorter than
                // the menu, so its right and bottom edges fall inside the clipping region.
                using (Pen pen = new Pen(Color.FromArgb(51, 132, 223), 1f))
                using (GraphicsPath path = CreateRoundedRectanglePath(new Rectangle(1, 1, ClientSize.Width - 3, Height - 3), 5))
                    e.Graphics.DrawPath(pen, path);
            }
            // Called last so the items are drawn over the custom background rather than under it.
            base.OnPaint(e);
        }
        #endregion

        /// <summary>
        /// 创建路径
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="cornerRadius"></param>
        /// <returns></returns>
        internal static GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int cornerRadius)
        {
            // Each corner is a 90-degree arc in a square of side 2r, added clockwise from the
            // top-left starting at 180 degrees. An open GraphicsPath joins each new segment to the
            // end of the previous one, so the arcs and lines form one continuous outline. With
            // rect (1,1,100,50) and r=5, the corner squares are 10 pixels and the top-right one
            // starts at x=91.
            GraphicsPath roundedRect = new GraphicsPath();
            roundedRect.AddArc(rect.X, rect.Y, cornerRadius * 2, cornerRadius * 2, 180, 90);
            roundedRect.AddLine(rect.X + cornerRadius, rect.Y, rect.Right - cornerRadius * 2, rect.Y);
            roundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y, cornerRadius * 2, cornerRadius * 2, 270, 90);
            roundedRect.AddLine(rect.Right, rect.Y + cornerRadius * 2, rect.Right, rect.Y + rect.Height - cornerRadius * 2);
            roundedRect.AddArc(rect.X + rect.Width - cornerRadius * 2, rect.Y + rect.Height - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            roundedRect.AddLine(rect.Right - cornerRadius * 2, rect.Bottom, rect.X + cornerRadius * 2, rect.Bottom);
            roundedRect.AddArc(rect.X, rect.Bottom - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            roundedRect.AddLine(rect.X, rect.Bottom - cornerRadius * 2, rect.X, rect.Y + cornerRadius * 2);
            roundedRect.CloseFigure();
            return roundedRect;
        }
    }

}
