/*
 * Image-over-caption button built from a picture box, a label and a ZhLoading overlay that is
 * stretched over the whole control to show hover and selection. The same click, mouse-down, move,
 * enter and leave handlers are attached to the control and to each child. Events from any part
 * therefore reach one set of methods, and child clicks and presses are raised again on the control
 * itself. The Mouse_Enter flag and Selected together decide when the overlay is shown or hidden.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 图片按钮控件
    /// </summary>
    [DefaultEvent("Click")]
    [System.ComponentModel.Description("图片按钮控件(上面图片,下面文字显示)")]
    public class PicButton : UserControl
    {
        public PicButton()
        {
            InitializeComponent();
            // The control itself must be hooked as well, because its own Click is where Selected
            // is toggled.
            AttachHandlers(this);
            AttachHandlers(pictureBox1);
            AttachHandlers(label1);
            AttachHandlers(zhLoading1);
        }

        private void AttachHandlers(Control ct)
        {
            ct.Click += new System.EventHandler(Button_Click);
            ct.MouseDown += new System.Windows.Forms.MouseEventHandler(Ct_MouseDown);
            ct.MouseEnter += new System.EventHandler(Button_MouseEnter);
            ct.MouseLeave += new System.EventHandler(Button_MouseLeave);
            ct.MouseMove += new System.Windows.Forms.MouseEventHandler(Button_MouseMove);
        }

        private void Ct_MouseDown(object sender, MouseEventArgs e)
        {
            // A child's press is raised again through the control's OnMouseDown with the child's
            // event args unchanged, so X and Y are relative to the child that was pressed.
            if (!(sender is UserControl))
            {
                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// True from the first mouse move over any part until the pointer leaves the overlay. It
        /// keeps the move handler from showing the overlay again on every move.
        /// </summary>
        bool Mouse_Enter = false;

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse_Enter == false)
            {
                Mouse_Enter = true;
                zhLoading1.Location = new Point(0, 0);
                zhLoading1.Size = new Size(this.Width, this.Height);
                // The overlay is sized from the control's current Width and Height each time, so
                // it matches after a resize.
                zhLoading1.ShowLoad();
            }
        }

        private void Button_MouseEnter(object sender, System.EventArgs e)
        {
            // Shows the overlay on every enter without touching Mouse_Enter; the first move
            // afterwards sets the flag.
            zhLoading1.Location = new Point(0, 0);
            zhLoading1.Size = new Size(this.Width, this.Height);
            zhLoading1.ShowLoad();
        }

        private void Button_MouseLeave(object sender, System.EventArgs e)
        {
            // Once the overlay is shown it covers the whole button, so only leaving the overlay
            // counts as leaving the button. A selected button keeps its overlay.
            ZhLoading zhLoad = sender as ZhLoading;
            if (zhLoad == null)
                return;
            if (Mouse_Enter)
            {
                Mouse_Enter = false;
                if (!Selected) zhLoading1.HideLoad();
            }
        }

        private void Button_Click(object sender, System.EventArgs e)
        {
            // Forwarding raises Click on the button, which runs this handler again with the button
            // as sender; that run toggles Selected, so every click toggles it once, whichever part
            // was clicked.
            if (!(sender is UserControl))
            {
                base.OnClick(e);
                return;
            }
            Selected = !Selected;
        }

        /// <summary>
        /// 图片
        /// </summary>
        public Image Image
        {
            get { return this.pictureBox1.Image; }
            set { this.pictureBox1.Image = value; }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return this.label1.Text; }
            set { this.label1.Text = value; }
        }
        string _ToolTip = "";
        /// <summary>
        /// 提示文本
        /// </summary>
        public string ToolTip
        {
            get
            {
                return _ToolTip;
            }
            set
            {
                _ToolTip = value;
                // The tip is set on all four parts, since the overlay or a child may be under the
                // pointer instead of the control.
                toolTip1.SetToolTip(this.pictureBox1, value);
                toolTip1.SetToolTip(this, value);
                toolTip1.SetToolTip(this.label1, value);
                toolTip1.SetToolTip(this.zhLoading1, value);
            }
        }

        /// <summary>
        /// 标题颜色
        /// </summary>
        public Color TitleColor
        {
            get { return this.label1.ForeColor; }
            set { this.label1.ForeColor = value; }
        }

        public void SetButton(string title, System.Drawing.Image img)
        {
            this.Title = title;
            this.Image = img;
        }

        bool _selected = false;
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Assigning the current value does nothing, so the overlay is shown or hidden only
                // on an actual change.
                if (_selected != value)
                {
                    _selected = value;

                    if (_selected)
                    {
                        zhLoading1.Location = new Point(0, 0);
                        zhLoading1.Size = new Size(this.Width, this.Height);
                        zhLoading1.ShowLoad();
                    }
                    else
                    {
                        // Hides the overlay even if the pointer is still over the button.
                        zhLoading1.HideLoad();
                    }
                }
            }
        }

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private Label label1;
        private ZhLoading zhLoading1;
        private System.Windows.Forms.ToolTip toolTip1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PicButton));
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.zhLoading1 = new ZhLoading();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.ForeColor = Color.Gray;
            this.label1.Location = new Point(3, 63);
            this.label1.Name = "label1";
            this.label1.Size = new Size(77, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "未知";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox1.Location = new Point(12, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(60, 60);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // zhLoading1
            // 
            this.zhLoading1.Alpha = 80;
            this.zhLoading1.BackColor = Color.White;
            this.zhLoading1.BackgroundImage = ((Image)(resources.GetObject("zhLoading1.BackgroundImage")));
            this.zhLoading1.ByControl = null;
            this.zhLoading1.IsTransparent = true;
            this.zhLoading1.LoadingImage = null;
            this.zhLoading1.Location = new Point(0, 0);
            this.zhLoading1.Name = "zhLoading1";
            this.zhLoading1.Size = new Size(80, 80);
            this.zhLoading1.TabIndex = 2;
            this.zhLoading1.Visible = false;
            // 
            // PicButton
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.zhLoading1);
            this.Controls.Add(this.pictureBox1);
            this.Name = "PicButton";
            this.Size = new Size(80, 80);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
