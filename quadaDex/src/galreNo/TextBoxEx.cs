/*
 * A TextBox that paints its own one-pixel border over the window frame. HotTrack chooses between a
 * normal color and a hot color, which is used while the box is focused or under the mouse. The
 * property setters and the mouse and focus overrides only record state and invalidate. The drawing
 * happens in WndProc after the base has handled a repaint, through a device context covering the
 * whole window, so the frame itself is overdrawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace galreNo
{
    public class TextBoxEx : TextBox
    {
        //--------------------------------
        //非客户区工作代码
        [DllImport("user32")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// 获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化
        /// </summary>
        [Category("行为"),
        Description("获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle为FixedSingle时有效"),
        DefaultValue(true)]
        public bool HotTrack
        {
            get { return _HotTrack; }
            set
            {
                _HotTrack = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 获得或设置边框颜色
        /// </summary>
        [Category("外观"),
        Description("获得或设置控件的边框颜色"),
        DefaultValue(typeof(Color), "#A7A6AA")]
        public Color BorderColor
        {
            get { return _BorderColor; }
            set
            {
                _BorderColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 获得或设置鼠标经过时边框颜色
        /// </summary>
        [Category("外观"),
        Description("获得或设置当鼠标经过控件时控件的边框颜色。只在控件的BorderStyle为FixedSingle时有效"),
        DefaultValue(typeof(Color), "#335EA8")]
        public Color HotColor
        {
            get { return _HotColor; }
            set
            {
                _HotColor = value;
                this.Invalidate();
            }
        }

        private bool _HotTrack = true;
        private Color _BorderColor = SkinHelp.DefalutBorderColor;
        private Color _HotColor = Color.FromArgb(0x33, 0x5E, 0xA8);

        /// <summary>
        /// Set by OnMouseMove and cleared by OnMouseLeave; it is read only when the border color is
        /// chosen.
        /// </summary>
        private bool _IsMouseOver = false;

        private System.ComponentModel.IContainer components = null;


        public TextBoxEx()
        {
            // A single fixed border provides the one-pixel frame that WndProc paints over.
            this.BorderStyle = BorderStyle.FixedSingle;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            _IsMouseOver = true;
            if (_HotTrack) this.Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _IsMouseOver = false;
            if (_HotTrack) this.Invalidate();
            base.OnMouseLeave(e);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            if (_HotTrack) this.Invalidate();
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            if (_HotTrack) this.Invalidate();
            base.OnLostFocus(e);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The base handles the message first and the border is drawn afterwards, for either of
            // the two message IDs tested here, so the base's painting cannot cover it.
            if (m.Msg == 0xF || m.Msg == 0x133)
            {
                IntPtr hdc = GetWindowDC(m.HWnd);
                if (hdc.ToInt32() == 0)
                {
                    return;
                }
                Pen BorderPen = new Pen(_BorderColor, 1);
                // With HotTrack off the pen keeps BorderColor. With it on, focus or hover selects
                // HotColor, and otherwise BorderColor.
                if (_HotTrack)
                {
                    if (this.Focused)
                        BorderPen.Color = _HotColor;
                    else
                    {
                        if (_IsMouseOver)
                            BorderPen.Color = _HotColor;
                        else
                            BorderPen.Color = _BorderColor;
                    }
                }
                Graphics g = Graphics.FromHdc(hdc);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Width - 1 and Height - 1 place the right and bottom edges on the last pixel,
                // because DrawRectangle covers width + 1 pixels; a 100 by 20 box draws x 0..99 and
                // y 0..19.
                g.DrawRectangle(BorderPen, 0, 0, this.Width - 1, this.Height - 1);
                BorderPen.Dispose();
                g.Dispose();
                m.Result = IntPtr.Zero;
                ReleaseDC(m.HWnd, hdc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
