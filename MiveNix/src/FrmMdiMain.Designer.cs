namespace MiveNix
{
    partial class FrmMdiMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            RySkins.ThemeForm themeForm1 = new RySkins.ThemeForm();
            MGdu.WinFormUI.ButtonColorTable closeBoxColor = new MGdu.WinFormUI.ButtonColorTable();
            MGdu.WinFormUI.ButtonColorTable boxColor = new MGdu.WinFormUI.ButtonColorTable();
            MGdu.WinFormUI.ButtonColorTable tabBtnColor = new MGdu.WinFormUI.ButtonColorTable();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(1, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1043, 30);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(1, 57);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(209, 665);
            this.panel2.TabIndex = 2;
            // 
            // FrmMdiMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1045, 723);
            this.ControlBoxOffset = new System.Drawing.Point(4, 1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.IconSize = new System.Drawing.Size(22, 22);
            this.LeftPanel = this.panel2;
            this.MinimumSize = new System.Drawing.Size(160, 60);
            this.Name = "FrmMdiMain";
            this.SideResizeWidth = 4;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "测试";
            this.TopPanel = this.panel1;
            themeForm1.BorderWidth = 1;
            themeForm1.CaptionBackColorBottom = System.Drawing.Color.SeaGreen;
            themeForm1.CaptionBackColorTop = System.Drawing.Color.DarkGreen;
            themeForm1.CaptionHeight = 26;
            themeForm1.CaptionTextCenter = false;
            themeForm1.CaptionTextColor = System.Drawing.Color.White;
            themeForm1.CloseBoxBackImageHover = null;
            themeForm1.CloseBoxBackImageNormal = null;
            themeForm1.CloseBoxBackImagePressed = null;
            closeBoxColor.BackColorDisabled = System.Drawing.Color.Empty;
            closeBoxColor.BackColorHover = System.Drawing.Color.FromArgb(217, 71, 71);
            closeBoxColor.BackColorNormal = System.Drawing.Color.Empty;
            closeBoxColor.BackColorPressed = System.Drawing.Color.FromArgb(188, 52, 52);
            closeBoxColor.BorderColorDisabled = System.Drawing.Color.Empty;
            closeBoxColor.BorderColorHover = System.Drawing.Color.Empty;
            closeBoxColor.BorderColorNormal = System.Drawing.Color.Empty;
            closeBoxColor.BorderColorPressed = System.Drawing.Color.Empty;
            closeBoxColor.ForeColorDisabled = System.Drawing.Color.Empty;
            closeBoxColor.ForeColorHover = System.Drawing.Color.FromArgb(249, 240, 223);
            closeBoxColor.ForeColorNormal = System.Drawing.Color.FromArgb(249, 240, 223);
            closeBoxColor.ForeColorPressed = System.Drawing.Color.FromArgb(249, 240, 223);
            themeForm1.CloseBoxColor = closeBoxColor;
            themeForm1.CloseBoxSize = new System.Drawing.Size(30, 23);
            themeForm1.ControlBoxOffset = new System.Drawing.Point(4, 1);
            themeForm1.ControlBoxSpace = 2;
            themeForm1.DrawCaptionIcon = true;
            themeForm1.DrawCaptionText = true;
            themeForm1.FormBackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            themeForm1.FormBorderInmostColor = System.Drawing.Color.FromArgb(248, 248, 248);
            themeForm1.FormBorderInnerColor = System.Drawing.Color.White;
            themeForm1.FormBorderOutterColor = System.Drawing.Color.Gray;
            themeForm1.IconLeftMargin = 2;
            themeForm1.IconSize = new System.Drawing.Size(22, 22);
            themeForm1.MaxBoxBackImageHover = null;
            themeForm1.MaxBoxBackImageNormal = null;
            themeForm1.MaxBoxBackImagePressed = null;
            boxColor.BackColorDisabled = System.Drawing.Color.Empty;
            boxColor.BackColorHover = System.Drawing.Color.FromArgb(67, 139, 221);
            boxColor.BackColorNormal = System.Drawing.Color.Empty;
            boxColor.BackColorPressed = System.Drawing.Color.FromArgb(50, 125, 210);
            boxColor.BorderColorDisabled = System.Drawing.Color.Empty;
            boxColor.BorderColorHover = System.Drawing.Color.Empty;
            boxColor.BorderColorNormal = System.Drawing.Color.Empty;
            boxColor.BorderColorPressed = System.Drawing.Color.Empty;
            boxColor.ForeColorDisabled = System.Drawing.Color.Empty;
            boxColor.ForeColorHover = System.Drawing.Color.FromArgb(249, 240, 223);
            boxColor.ForeColorNormal = System.Drawing.Color.FromArgb(249, 240, 223);
            boxColor.ForeColorPressed = System.Drawing.Color.FromArgb(249, 240, 223);
            themeForm1.MaxBoxColor = boxColor;
            themeForm1.MaxBoxSize = new System.Drawing.Size(30, 23);
            themeForm1.Mdi_AlwaysShowListAllBtn = false;
            themeForm1.Mdi_BarBackColor = System.Drawing.Color.LightSkyBlue;
            themeForm1.Mdi_BarBorderColor = System.Drawing.Color.Red;
            themeForm1.Mdi_BarBottomRegionBackColor = System.Drawing.Color.White;
            themeForm1.Mdi_BarBottomRegionHeight = 0;
            themeForm1.Mdi_BarLeftPadding = 3;
            themeForm1.Mdi_BarMargin = new System.Windows.Forms.Padding(1, 27, 1, 0);
            themeForm1.Mdi_BarRightPadding = 100;
            themeForm1.Mdi_DrawBarBackground = false;
            themeForm1.Mdi_DrawBarBorder = false;
            themeForm1.Mdi_ListAllBtnAlign = MGdu.WinFormUI.BarButtonAlignmentType.Left;
            themeForm1.Mdi_ListAllBtnBottomSpace = 7;
            tabBtnColor.BackColorDisabled = System.Drawing.Color.Empty;
            tabBtnColor.BackColorHover = System.Drawing.Color.White;
            tabBtnColor.BackColorNormal = System.Drawing.Color.Empty;
            tabBtnColor.BackColorPressed = System.Drawing.Color.WhiteSmoke;
            tabBtnColor.BorderColorDisabled = System.Drawing.Color.Empty;
            tabBtnColor.BorderColorHover = System.Drawing.Color.Empty;
            tabBtnColor.BorderColorNormal = System.Drawing.Color.Empty;
            tabBtnColor.BorderColorPressed = System.Drawing.Color.Empty;
            tabBtnColor.ForeColorDisabled = System.Drawing.Color.Empty;
            tabBtnColor.ForeColorHover = System.Drawing.Color.Gray;
            tabBtnColor.ForeColorNormal = System.Drawing.Color.Gray;
            tabBtnColor.ForeColorPressed = System.Drawing.Color.Gray;
            themeForm1.Mdi_ListAllBtnColor = tabBtnColor;
            themeForm1.Mdi_ListAllBtnLeftSpace = 4;
            themeForm1.Mdi_ListAllBtnSize = new System.Drawing.Size(36, 18);
            themeForm1.Mdi_NewTabBtnBottomSpace = 1;
            themeForm1.Mdi_NewTabBtnColor = tabBtnColor;
            themeForm1.Mdi_NewTabBtnLeftSpace = 4;
            themeForm1.Mdi_NewTabBtnSize = new System.Drawing.Size(24, 24);
            themeForm1.Mdi_ShowNewTabBtn = false;
            themeForm1.Mdi_ShowTabCloseIcon = false;
            themeForm1.Mdi_ShowTabIcon = true;
            themeForm1.Mdi_TabActiveBackColorBottom = System.Drawing.Color.FromArgb(248, 248, 248);
            themeForm1.Mdi_TabActiveBackColorTop = System.Drawing.Color.White;
            themeForm1.Mdi_TabActiveForeColor = System.Drawing.Color.Black;
            themeForm1.Mdi_TabAndTabSpace = -8;
            themeForm1.Mdi_TabDeactiveBackColorBottom = System.Drawing.Color.FromArgb(230, 230, 230);
            themeForm1.Mdi_TabDeactiveBackColorTop = System.Drawing.Color.FromArgb(230, 230, 230);
            themeForm1.Mdi_TabDeactiveForeColor = System.Drawing.Color.Black;
            themeForm1.Mdi_TabHeight = 26;
            themeForm1.Mdi_TabHeightActive = 26;
            themeForm1.Mdi_TabInnerBorderColor = System.Drawing.Color.FromArgb(180, 255, 255, 255);
            themeForm1.Mdi_TabMaxWidth = 145;
            themeForm1.Mdi_TabMinWidth = 70;
            themeForm1.Mdi_TabNormalWidth = 100;
            themeForm1.Mdi_TabOutterBorderColor = System.Drawing.Color.Gray;
            themeForm1.Mdi_TabShowBorder = false;
            themeForm1.Mdi_TabSlopeWidth = 8;
            themeForm1.Mdi_TabTopSpace = 2;
            themeForm1.Mdi_UseMsgToActivateChild = true;
            themeForm1.MinBoxBackImageHover = null;
            themeForm1.MinBoxBackImageNormal = null;
            themeForm1.MinBoxBackImagePressed = null;
            themeForm1.MinBoxColor = boxColor;
            themeForm1.MinBoxSize = new System.Drawing.Size(30, 23);
            themeForm1.Radius = 8;
            themeForm1.ResBoxBackImageHover = null;
            themeForm1.ResBoxBackImageNormal = null;
            themeForm1.ResBoxBackImagePressed = null;
            themeForm1.RoundedStyle = MGdu.WinFormUI.MyGraphics.RoundStyle.None;
            themeForm1.SetClientInset = false;
            themeForm1.ShadowAValueDark = 80;
            themeForm1.ShadowAValueLight = 0;
            themeForm1.ShadowColor = System.Drawing.Color.Black;
            themeForm1.ShadowWidth = 1;
            themeForm1.ShowShadow = false;
            themeForm1.SideResizeWidth = 4;
            themeForm1.TextLeftMargin = 2;
            themeForm1.UseDefaultTopRoundingFormRegion = false;
            themeForm1.UseShadowToResize = false;
            this.XTheme = themeForm1;
            this.Load += new System.EventHandler(this.FrmMdiMain_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.panel2, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
