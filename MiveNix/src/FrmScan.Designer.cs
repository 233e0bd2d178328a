namespace MiveNix
{
    partial class FrmScan
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chromeTabControl1 = new galreNo.ChromeTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.BtnScan = new galreNo.ButtonEx();
            this.LvCbResult = new BrightIdeasSoftware.FastObjectListView();
            this.OlvGameName = new BrightIdeasSoftware.OLVColumn();
            this.OlvAddTime = new BrightIdeasSoftware.OLVColumn();
            this.TabLogs = new System.Windows.Forms.TabPage();
            this.LvLogs = new BrightIdeasSoftware.FastObjectListView();
            this.OlvLogText = new BrightIdeasSoftware.OLVColumn();
            this.OlvLogTime = new BrightIdeasSoftware.OLVColumn();
            this.MenuLogs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.复制日志信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.TsState = new System.Windows.Forms.ToolStripStatusLabel();
            this.导出日志ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chromeTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LvCbResult)).BeginInit();
            this.TabLogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LvLogs)).BeginInit();
            this.MenuLogs.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chromeTabControl1
            // 
            this.chromeTabControl1.AllowDragTab = false;
            this.chromeTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chromeTabControl1.BackTabPageImage = null;
            this.chromeTabControl1.Controls.Add(this.tabPage1);
            this.chromeTabControl1.Controls.Add(this.TabLogs);
            this.chromeTabControl1.Cursor = System.Windows.Forms.Cursors.Default;
            this.chromeTabControl1.ItemSize = new System.Drawing.Size(100, 25);
            this.chromeTabControl1.Location = new System.Drawing.Point(1, 30);
            this.chromeTabControl1.Name = "chromeTabControl1";
            this.chromeTabControl1.SelectedIndex = 0;
            this.chromeTabControl1.ShowAddButton = false;
            this.chromeTabControl1.ShowCloseButton = false;
            this.chromeTabControl1.Size = new System.Drawing.Size(802, 538);
            this.chromeTabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.chromeTabControl1.TabContextMenuStrip = null;
            this.chromeTabControl1.TabIndex = 0;
            this.chromeTabControl1.TabMaxWidth = 100;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.BtnScan);
            this.tabPage1.Controls.Add(this.LvCbResult);
            this.tabPage1.Location = new System.Drawing.Point(1, 29);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(800, 508);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "首页";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // BtnScan
            // 
            this.BtnScan.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(76)))), ((int)(((byte)(95)))));
            this.BtnScan.Location = new System.Drawing.Point(3, 6);
            this.BtnScan.Name = "BtnScan";
            this.BtnScan.Size = new System.Drawing.Size(80, 35);
            this.BtnScan.TabIndex = 85;
            this.BtnScan.Text = "扫描";
            this.BtnScan.UseVisualStyleBackColor = true;
            this.BtnScan.Click += new System.EventHandler(this.BtnScan_Click);
            // 
            // LvCbResult
            // 
            this.LvCbResult.AllColumns.Add(this.OlvGameName);
            this.LvCbResult.AllColumns.Add(this.OlvAddTime);
            this.LvCbResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LvCbResult.CellEditUseWholeCell = false;
            this.LvCbResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.OlvGameName,
            this.OlvAddTime});
            this.LvCbResult.Cursor = System.Windows.Forms.Cursors.Default;
            this.LvCbResult.EmptyListMsg = "当前列表没有任何项";
            this.LvCbResult.FullRowSelect = true;
            this.LvCbResult.HideSelection = false;
            this.LvCbResult.Location = new System.Drawing.Point(3, 47);
            this.LvCbResult.Name = "LvCbResult";
            this.LvCbResult.RowHeight = 25;
            this.LvCbResult.ShowGroups = false;
            this.LvCbResult.ShowItemToolTips = true;
            this.LvCbResult.Size = new System.Drawing.Size(794, 458);
            this.LvCbResult.TabIndex = 84;
            this.LvCbResult.UseCompatibleStateImageBehavior = false;
            this.LvCbResult.UseFiltering = true;
            this.LvCbResult.View = System.Windows.Forms.View.Details;
            this.LvCbResult.VirtualMode = true;
            // 
            // OlvGameName
            // 
            this.OlvGameName.Text = "游戏名";
            this.OlvGameName.Width = 200;
            // 
            // OlvAddTime
            // 
            this.OlvAddTime.Text = "提交时间";
            this.OlvAddTime.Width = 200;
            // 
            // TabLogs
            // 
            this.TabLogs.Controls.Add(this.LvLogs);
            this.TabLogs.Location = new System.Drawing.Point(1, 29);
            this.TabLogs.Name = "TabLogs";
            this.TabLogs.Padding = new System.Windows.Forms.Padding(3);
            this.TabLogs.Size = new System.Drawing.Size(800, 508);
            this.TabLogs.TabIndex = 1;
            this.TabLogs.Text = "日志";
            this.TabLogs.UseVisualStyleBackColor = true;
            // 
            // LvLogs
            // 
            this.LvLogs.AllColumns.Add(this.OlvLogTime);
            this.LvLogs.AllColumns.Add(this.OlvLogText);
            this.LvLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LvLogs.CellEditUseWholeCell = false;
            this.LvLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.OlvLogTime,
            this.OlvLogText});
            this.LvLogs.ContextMenuStrip = this.MenuLogs;
            this.LvLogs.Cursor = System.Windows.Forms.Cursors.Default;
            this.LvLogs.EmptyListMsg = "当前列表没有任何项";
            this.LvLogs.FullRowSelect = true;
            this.LvLogs.HideSelection = false;
            this.LvLogs.Location = new System.Drawing.Point(3, 3);
            this.LvLogs.Name = "LvLogs";
            this.LvLogs.RowHeight = 25;
            this.LvLogs.ShowGroups = false;
            this.LvLogs.ShowItemToolTips = true;
            this.LvLogs.Size = new System.Drawing.Size(794, 483);
            this.LvLogs.TabIndex = 85;
            this.LvLogs.UseCompatibleStateImageBehavior = false;
            this.LvLogs.UseFiltering = true;
            this.LvLogs.View = System.Windows.Forms.View.Details;
            this.LvLogs.VirtualMode = true;
            // 
            // OlvLogText
            // 
            this.OlvLogText.DisplayIndex = 0;
            this.OlvLogText.Text = "日志";
            this.OlvLogText.Width = 400;
            // 
            // OlvLogTime
            // 
            this.OlvLogTime.Text = "日志时间";
            this.OlvLogTime.Width = 180;
            // 
            // MenuLogs
            // 
            this.MenuLogs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.复制日志信息ToolStripMenuItem,
            this.导出日志ToolStripMenuItem});
            this.MenuLogs.Name = "MenuLogs";
            this.MenuLogs.Size = new System.Drawing.Size(149, 48);
            // 
            // 复制日志信息ToolStripMenuItem
            // 
            this.复制日志信息ToolStripMenuItem.Name = "复制日志信息ToolStripMenuItem";
            this.复制日志信息ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.复制日志信息ToolStripMenuItem.Text = "复制日志信息";
            this.复制日志信息ToolStripMenuItem.Click += new System.EventHandler(this.复制日志信息ToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsState});
            this.statusStrip1.Location = new System.Drawing.Point(1, 573);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(802, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // TsState
            // 
            this.TsState.Name = "TsState";
            this.TsState.Size = new System.Drawing.Size(83, 17);
            this.TsState.Text = "状态:准备就绪";
            // 
            // 导出日志ToolStripMenuItem
            // 
            this.导出日志ToolStripMenuItem.Name = "导出日志ToolStripMenuItem";
            this.导出日志ToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.导出日志ToolStripMenuItem.Text = "导出日志";
            this.导出日志ToolStripMenuItem.Click += new System.EventHandler(this.导出日志ToolStripMenuItem_Click);
            // 
            // FrmScan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(804, 596);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.chromeTabControl1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmScan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "扫描";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmScan_FormClosing);
            this.Load += new System.EventHandler(this.FrmScan_Load);
            this.Shown += new System.EventHandler(this.FrmScan_Shown);
            this.chromeTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LvCbResult)).EndInit();
            this.TabLogs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LvLogs)).EndInit();
            this.MenuLogs.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private galreNo.ChromeTabControl chromeTabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private BrightIdeasSoftware.FastObjectListView LvCbResult;
        private BrightIdeasSoftware.OLVColumn OlvGameName;
        private BrightIdeasSoftware.OLVColumn OlvAddTime;
        private galreNo.ButtonEx BtnScan;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel TsState;
        private System.Windows.Forms.TabPage TabLogs;
        private BrightIdeasSoftware.FastObjectListView LvLogs;
        private BrightIdeasSoftware.OLVColumn OlvLogText;
        private BrightIdeasSoftware.OLVColumn OlvLogTime;
        private System.Windows.Forms.ContextMenuStrip MenuLogs;
        private System.Windows.Forms.ToolStripMenuItem 复制日志信息ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 导出日志ToolStripMenuItem;
    }
}
