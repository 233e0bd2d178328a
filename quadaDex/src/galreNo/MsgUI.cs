/*
 * Message card with a coloured title strip above a scrolling panel that holds the body text. A
 * one-second timer, started by the constructor, rebuilds the title from the stored raw title. When
 * ShowDateTime is on, it appends the time elapsed since AddTime, so the suffix stays current and
 * is never added twice. A non-empty Url underlines the title and gives it a hand cursor, and
 * clicking the title passes the Url to RyFiles.RunFile.
 */
using quadaDex;
using System;
using System.Windows.Forms;

namespace galreNo
{
    public class MsgUI : UserControl
    {
        public bool ShowDateTime { get; set; } = false;

        public DateTime AddTime { get; set; } = DateTime.Now;

        private int _MaxItemHeight = 0;

        /// <summary>
        /// 控件最大高度
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("最大高度")]
        public int MaxItemHeight
        {
            get
            {
                return _MaxItemHeight;
            }
            set
            {
                _MaxItemHeight = value;
                // This value limits only the panel's height; the width limit is fixed at 10000.
                panel1.MaximumSize = new System.Drawing.Size(10000, _MaxItemHeight);
            }
        }
        
        private string _title = "";

        /// <summary>
        /// 标题
        /// </summary>
        [System.ComponentModel.Category("内容")]
        [System.ComponentModel.Description("标题")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (ShowDateTime)
                {
                    lblTitle.Text = value + "(" + LorvoDor.DateDiff(AddTime, DateTime.Now) + ")";
                }
                else
                {
                    lblTitle.Text = value;
                }
                // The raw value is kept apart from the label text so the timer can rebuild the
                // label without stacking a second time suffix.
                _title = value;
            }
        }        

        /// <summary>
        /// 文本
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("内容")]
        [System.ComponentModel.Description("内容")]
        public override string Text
        {
            get
            {
                return this.lblText.Text;
            }
            set
            {
                lblText.Text = value;
                // lblText is told to update after every text change. The constructor and the
                // Resize handler make the same call, so it follows both content and size changes.
                lblText.UpdateInfo();
            }
        }

        private string _url = "";

        /// <summary>
        /// 点击链接
        /// </summary>
        [System.ComponentModel.Category("内容")]
        [System.ComponentModel.Description("网址")]
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
                // Any value other than the empty string takes the underlined, clickable branch,
                // and that includes null.
                if (_url!="")
                {
                    lblTitle.Font = new System.Drawing.Font(lblTitle.Font,System.Drawing.FontStyle.Underline);
                    lblTitle.Cursor = Cursors.Hand;
                }
                else
                {
                    lblTitle.Font = new System.Drawing.Font(lblTitle.Font, System.Drawing.FontStyle.Regular);
                    lblTitle.Cursor = Cursors.Default;
                }
            }
        }

        public MsgUI()
        {
            InitializeComponent();
            lblText.UpdateInfo();
            timer1.Enabled = true;
        }

        private void MsgUI_Resize(object sender, EventArgs e)
        {
            lblText.UpdateInfo();
        }

        private void LblTitle_Click(object sender, EventArgs e)
        {
            // This is the same empty-string test as the Url setter, so only an underlined title
            // launches anything.
            if (_url!="")
            {
                RyFiles.RunFile(_url,"");
            }
        }

        private void MsgUI_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Runs every 1000 ms. If ShowDateTime is switched after Title was set, the change shows up
        /// here within a second, because the Title setter is not run again.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (ShowDateTime)
            {
                lblTitle.Text = _title + "(" + LorvoDor.DateDiff(AddTime, DateTime.Now) + ")";
            }
            else
            {
                lblTitle.Text = _title;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        private Panel panel1;
        private LabelTx lblText;
        private Timer timer1;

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
            this.lblTitle = new Label();
            this.panel1 = new Panel();
            this.lblText = new LabelTx();
            this.timer1 = new Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(218, 27);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "消息标题";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTitle.Click += new System.EventHandler(this.LblTitle_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.lblText);
            this.panel1.Location = new System.Drawing.Point(2, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(213, 48);
            this.panel1.TabIndex = 2;
            // 
            // lblText
            // 
            this.lblText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblText.AutoEllipsis = true;
            this.lblText.LineDistance = 5;
            this.lblText.Location = new System.Drawing.Point(5, 6);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(205, 19);
            this.lblText.TabIndex = 2;
            this.lblText.Text = "消息内容";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // MsgUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTitle);
            this.Name = "MsgUI";
            this.Size = new System.Drawing.Size(218, 81);
            this.Load += new System.EventHandler(this.MsgUI_Load);
            this.Resize += new System.EventHandler(this.MsgUI_Resize);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
