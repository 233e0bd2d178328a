/*
 * Numeric up-down box whose built-in border is removed in InitializeComponent. In its place, a
 * one-pixel border in SkinHelp.DefalutBorderColor is drawn over the whole window after the base
 * handles messages 0xf and 0x133.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    [ToolboxBitmap(typeof(NumericUpDown))]
    [System.ComponentModel.Description("数字显示框增强版,UI改进,边框UI优化")]
    public class NumericUpDownEx : NumericUpDown
    {
        private System.ComponentModel.IContainer components = null;

        public NumericUpDownEx()
        {
            InitializeComponent();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0xf || m.Msg == 0x133)
            {
                // The window DC also covers the non-client area, so the border lands on the outer
                // edge. A zero handle skips drawing.
                IntPtr hDC = WinAPI.User32.GetWindowDC(m.HWnd);
                if (hDC.ToInt32() == 0)
                {
                    return;
                }
                Graphics g = Graphics.FromHdc(hDC);
                ControlPaint.DrawBorder(g, new Rectangle(0, 0, Width, Height), SkinHelp.DefalutBorderColor, ButtonBorderStyle.Solid);
                g.Dispose();
                // Every DC obtained above is released here after drawing.
                WinAPI.User32.ReleaseDC(m.HWnd, hDC);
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

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.BorderStyle = BorderStyle.None;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
