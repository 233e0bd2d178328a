/*
 * Panel that paints its own border. With Radius above zero, it fills a rounded outline from
 * Drawing.CreatePath with TileBackColor and strokes it in BorderColor; otherwise it draws a plain
 * rectangle in BorderColor. Setting BorderColor, Radius or RoundeStyle invalidates the panel, and
 * every resize forces an immediate full repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace galreNo
{
    [ToolboxBitmap(typeof(Panel))]
    [System.ComponentModel.Description("面板容器控件,UI改进,边框UI优化")]
    public class PanelEx : Panel
    {
        private System.ComponentModel.IContainer components = null;

        public PanelEx()
        {
            InitializeComponent();
            BorderStyle = BorderStyle.None;
        }        
        private Color _borderColor = SkinHelp.DefalutBorderColor;        

        [DefaultValue(typeof(Color), "23, 169, 254")]
        [System.ComponentModel.Description("控件边框颜色")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                this.Invalidate();
            }
        }
        private int _radius = 10;
        [DefaultValue(typeof(int), "10")]
        [System.ComponentModel.Description("圆角弧度大小")]
        public int Radius
        {
            get { return _radius; }
            set
            {
                _radius = value;
                this.Invalidate();
            }
        }
        [DefaultValue(typeof(Color), "23, 169, 254")]
        [System.ComponentModel.Description("控件背景颜色")]
        public Color TileBackColor{ get; set; } = Color.White;
        private RoundStyle _roundeStyle;

        public RoundStyle RoundeStyle
        {
            get { return _roundeStyle; }
            set
            {
                _roundeStyle = value;
                this.Invalidate();
            }
        }

        private void PanelEx_Paint(object sender, PaintEventArgs e)
        {
            // A zero or negative radius falls to the plain rectangle branch.
            if (Radius > 0)
            {
                // This branch draws on a Graphics made from the window handle rather than on
                // e.Graphics, and disposes it afterwards.
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    Rectangle rect = new Rectangle();
                    rect.Width = this.Width;
                    rect.Height = this.Height;
                    DrawBorder(g, rect, RoundeStyle, Radius);
                }
            }
            else
                using (Pen pen = new Pen(BorderColor))
                    e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
        }

        private void DrawBorder(Graphics g, Rectangle rect, RoundStyle roundStyle, int radius)
        {
            // This is the same one-pixel shrink as the plain branch, so the right and bottom edges
            // of the path stay inside the client area.
            rect.Width -= 1;
            rect.Height -= 1;
            using (GraphicsPath path = Drawing.CreatePath(rect, radius, roundStyle, false))
            {
                using (SolidBrush b = new SolidBrush(TileBackColor))
                using (Pen pen = new Pen(BorderColor))
                {
                    g.FillPath(b, path);
                    g.DrawPath(pen, path);
                }
            }
        }

        private void PanelEx_Resize(object sender, EventArgs e)
        {
            // Refresh repaints at once rather than queueing, so the border follows size changes as
            // they happen.
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Paint += new PaintEventHandler(this.PanelEx_Paint);
            this.Resize += new EventHandler(this.PanelEx_Resize);
            this.ResumeLayout(false);
        }
    }
}
