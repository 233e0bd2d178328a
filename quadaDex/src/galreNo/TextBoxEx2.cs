/*
 * A UserControl that wraps a borderless inner TextBox, draws its own frame and shows EmptyText as
 * a hint while it is empty and unfocused. The real text lives in _text, while the inner box may
 * hold the hint instead. Writes that only change the display set isProcUse, so TxtInfo_TextChanged
 * ignores them. User edits flow from the inner box into Text and then out through TextChanged2,
 * the hiding TextChanged and the inherited one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using quadaDex;

namespace galreNo
{
    [DefaultEvent("TextChanged2")]
    [ToolboxBitmap(typeof(TextBox))]
    [Description("美化版的文本框控件")]
    public class TextBoxEx2: UserControl 
    {
        /// <summary>
        /// Example at 237 by 40 with a single-line inner height of 14: Left 4, Width 229, Top (40 -
        /// 14) / 2 = 13. If the inner box is at least as tall as the control, a single-line control
        /// grows to inner height + 2; that resize runs this again, e.g. with 14 in 10: Height 16,
        /// then Top 1.
        /// </summary>
        private void ChangeSize()
        {
            txtInfo.Left = 4;
            txtInfo.Width = this.Width - 8;

            if (Multiline) txtInfo.Height = this.Height - 8;

            if (txtInfo.Height < this.Height)
            {
                txtInfo.Top = (this.Height - txtInfo.Height) / 2;
            }
            else
            {
                txtInfo.Top = 1;

                if (!Multiline)
                {
                    //子控件过多时,this.Refresh()有时会出错。
                    this.Height = txtInfo.Height + 2;
                }
            }

            this.Refresh();
        }

        public TextBoxEx2()
        {
            InitializeComponent();
            ChangeSize();
            txtInfo.Font = Font;
        }

        private void TextBoxEx2_Paint(object sender, PaintEventArgs e)
        {
            // The -1 keeps the frame's right and bottom edges on the last pixel; the inner box is
            // inset 4 pixels at the sides so it does not hide the frame.
            using (Pen pen = new Pen(SkinHelp.DefalutBorderColor))
                e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
        }
        private void TextBoxEx2_Resize(object sender, EventArgs e)
        {
            ChangeSize();
        }

        /// <summary>
        /// 文本变化时激发
        /// </summary>
        [Description("文本变化时激发")]
        public new event EventHandler TextChanged2;
        /// <summary>
        /// 文本变化时激发
        /// </summary>
        [Description("文本变化时激发")]
        public new event EventHandler TextChanged;

        /// <summary>
        /// 双击时激发
        /// </summary>
        [Description("双击时激发")]
        public new event EventHandler DoubleClick;

        #region 属性

        private bool _OnlyNumeric = false;
        public bool OnlyNumeric
        {
            get { return _OnlyNumeric; }
            set
            {
                _OnlyNumeric = value;
                if (value) txtInfo.Text = txtInfo.Text.ToDouble().ToString();
            }
        }


        public bool Multiline
        {
            get { return txtInfo.Multiline; }
            set
            {
                txtInfo.Multiline = value;
                txtInfo.ScrollBars = ScrollBars.Vertical;
            }
        }

        public bool WordWrap
        {
            get { return txtInfo.WordWrap; }
            set { txtInfo.WordWrap = value; }
        }

        public int MaxLength
        {
            get { return txtInfo.MaxLength; }
            set { txtInfo.MaxLength = value;}
        }


        public HorizontalAlignment TextAlign
        {
            get { return txtInfo.TextAlign; }
            set { txtInfo.TextAlign = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override Color BackColor
        {
            get { return txtInfo.BackColor; }
            // The setter writes both the inner box and the outer control, so the area around the
            // inner box matches; the getter reads the inner box.
            set { txtInfo.BackColor = value; base.BackColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return txtInfo.ContextMenuStrip; }
            set { txtInfo.ContextMenuStrip = value; base.ContextMenuStrip = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override Color ForeColor
        {
            get { return txtInfo.ForeColor; }
            set { txtInfo.ForeColor = value; base.ForeColor = value; }
        }


        [Browsable(false)]
        public int SelectionStart
        {
            get { return txtInfo.SelectionStart; }
            set { txtInfo.SelectionStart = value; }
        }

        [Browsable(false)]
        public int SelectionLength
        {
            get { return txtInfo.SelectionLength; }
            set { txtInfo.SelectionLength = value; }
        }

        /// <summary>
        /// True while this class writes the inner box for display only. TxtInfo_TextChanged returns
        /// at once while it is set, so those writes neither update Text nor raise events.
        /// </summary>
        private bool isProcUse = false;

        [Browsable(false)]
        public string SelectedText
        {
            get { return txtInfo.SelectedText; }
            set {
                isProcUse = true;
                // When the real text is empty the inner box may be holding the hint, so the value
                // replaces the whole inner text. For example, with hint "Search", setting "ab"
                // leaves inner text and _text both "ab".
                if (_text == "")
                {
                    txtInfo.Text=value;
                }
                else { 
                    txtInfo.SelectedText = value;
                }
                _text = txtInfo.Text;
                if (_text=="")
                {
                    EmptyShow();

                }else
                {
                    HaveTextShow();
                    txtInfo.Text=_text;
                }
                isProcUse = false;

            }
        }

        private string _ToolTip = "";
        /// <summary>
        /// 提示设置栏
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string ToolTip
        {
            get { return _ToolTip; }
            set
            {
                _ToolTip = value;
                // The tip is set on both the outer control and the inner box, so hovering over
                // either one shows it.
                this.toolTip1.SetToolTip(this, _ToolTip);
                this.toolTip1.SetToolTip(this.txtInfo, _ToolTip);
            }
        }



        #endregion
        #region 方法
        [Browsable(false)]
        public void SelectAll()
        {
            txtInfo.SelectAll();
        }

        public char PasswordChar
        {
            get { return txtInfo.PasswordChar; }
            set { txtInfo.PasswordChar = value; }
        }

        public bool ReadOnly
        {
            get { return txtInfo.ReadOnly; }
            set { txtInfo.ReadOnly = value; }
        }

        private void TextBoxEx2_FontChanged(object sender, EventArgs e)
        {
            txtInfo.Font = Font;
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }


        /// <summary>
        /// 显示空文本状态
        /// </summary>
        public void EmptyShow()
        {
            // Acts only when the real text is empty. When the box is unfocused, the hint is shown
            // under isProcUse, so it never becomes Text. When it is focused, the inner box is
            // cleared in normal style.
            if (_text == "")
            {
                if (!txtInfo.Focused)
                {
                    txtInfo.Font = Font;
                    txtInfo.ForeColor = Color.FromArgb(175, 185, 200);
                    isProcUse = true;
                    txtInfo.Text = EmptyText;
                    isProcUse = false;
                }
                else
                {
                    HaveTextShow();
                    txtInfo.Text = "";
                }
            }
        }

        /// <summary>
        /// Backed by _font rather than the inherited font, and each new value is pushed straight to
        /// the inner box.
        /// </summary>
        public override Font Font
        {
            get { return _font; }
            set
            {
                _font = value;
                txtInfo.Font = value;
            }
        }
        private void HaveTextShow()
        {
            txtInfo.Font = Font;
            txtInfo.ForeColor = Color.Black;
        }



        #endregion

        private Font _font = new Font("宋体", 9);
        [Description("当文本框为空时,显示的内容。")]
        public string EmptyText
        {
            //自定义属性
            get { return _EmptyText; }
            set
            {
                _EmptyText = value;
                EmptyShow();
            }
        }
        private string _EmptyText = "";

        private string _text = "";
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _text; }
            set
            {
                // Empty text shows the hint; any other value is copied into the inner box. This
                // write is not under isProcUse, so a changed value goes through
                // TxtInfo_TextChanged and raises the events.
                _text = value;
                if (_text == "")
                {
                    EmptyShow();
                }
                else { HaveTextShow(); txtInfo.Text = _text; }
            }
        }


        private void TxtInfo_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects all of the inner text, and every key is then passed to the outer
            // control's KeyDown handlers.
            if (e.Control && e.KeyCode == Keys.A)
            {
                txtInfo.SelectAll();
            }
            base.OnKeyDown(e);
        }

        public void Select(int start, int length)
        {
            txtInfo.Select(start, length);
        }

        private void TxtInfo_DoubleClick(object sender, EventArgs e)
        {
            DoubleClick?.Invoke(this, new EventArgs());
        }

        private void TxtInfo_TextChanged(object sender, EventArgs e)
        {

            // Display-only writes stop here. Otherwise Text is updated and TextChanged2, the
            // hiding TextChanged and then the inherited TextChanged are raised, in that order.
            if (isProcUse) return;
            Text = txtInfo.Text;
            TextChanged2?.Invoke(this, new EventArgs());
            TextChanged?.Invoke(this, new EventArgs());

            base.OnTextChanged(e);
        }

        private void TxtInfo_Click(object sender, EventArgs e)
        {
            // In numeric mode a click selects the whole number for retyping and is not forwarded
            // as a Click.
            if (this.OnlyNumeric) 
                txtInfo.SelectAll();
            else base.OnClick(e);
        }

        private void TxtInfo_MouseClick(object sender, MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }


        private void TxtInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (OnlyNumeric)
            {
                // Digits, backspace (char 8), Enter and '.' are allowed; any other key is
                // swallowed.
                if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)8 && e.KeyChar != '\r' &&e.KeyChar!='.')
                {
                    e.Handled = true;
                    return;
                }

                // Only one point is allowed: in "3.5" a further '.' is rejected, while in "35" it
                // is accepted.
                if (e.KeyChar == '.'&& (txtInfo.Text.IndexOf(".") >= 0))
                {
                    e.Handled = true;
                    return;
                }

            }
            base.OnKeyPress(e);
        }

        private void TxtInfo_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }



        private void TxtInfo_Enter(object sender, EventArgs e)
        {
            // Numeric mode only selects all on entry, skipping both the style reset and the outer
            // Enter event.
            if (OnlyNumeric)
            {
                txtInfo.SelectAll();
            }
            else
            {
                HaveTextShow();
                if (Text == "")
                {
                    // Clearing the hint is not a change of Text, so no TextChanged is raised.
                    isProcUse = true;
                    txtInfo.Text = "";
                    isProcUse = false;
                }
                base.OnEnter(e);
            }
        }

        private void TextBoxEx2_Enter(object sender, EventArgs e)
        {
            // The inner box has TabStop off, so focus arriving at the outer control is handed on
            // to it here.
            txtInfo.Focus();
        }

        private void TxtInfo_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        private void TextBoxEx2_Load(object sender, EventArgs e)
        {
            EmptyShow();
        }

        private void TxtInfo_Leave(object sender, EventArgs e)
        {
            // On leaving, an empty box shows the hint again; otherwise only the stored font is
            // reapplied.
            if (Text == "")
            {
                EmptyShow();
            }
            else
            {
                txtInfo.Font = Font;
            }
        }

        private System.ComponentModel.IContainer components = null;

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
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.White;
            this.txtInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInfo.Location = new System.Drawing.Point(3, 13);
            this.txtInfo.MaxLength = 999999999;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.Size = new System.Drawing.Size(60, 14);
            this.txtInfo.TabIndex = 0;
            this.txtInfo.TabStop = false;
            this.txtInfo.Click += new System.EventHandler(this.TxtInfo_Click);
            this.txtInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TxtInfo_MouseClick);
            this.txtInfo.TextChanged += new System.EventHandler(this.TxtInfo_TextChanged);
            this.txtInfo.DoubleClick += new System.EventHandler(this.TxtInfo_DoubleClick);
            this.txtInfo.Enter += new System.EventHandler(this.TxtInfo_Enter);
            this.txtInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtInfo_KeyDown);
            this.txtInfo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtInfo_KeyPress);
            this.txtInfo.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtInfo_KeyUp);
            this.txtInfo.Leave += new System.EventHandler(this.TxtInfo_Leave);
            this.txtInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TxtInfo_MouseDown);
            // 
            // TextBoxEx2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtInfo);
            this.Name = "TextBoxEx2";
            this.Size = new System.Drawing.Size(237, 40);
            this.Load += new System.EventHandler(this.TextBoxEx2_Load);
            this.FontChanged += new System.EventHandler(this.TextBoxEx2_FontChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TextBoxEx2_Paint);
            this.Enter += new System.EventHandler(this.TextBoxEx2_Enter);
            this.Resize += new System.EventHandler(this.TextBoxEx2_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
