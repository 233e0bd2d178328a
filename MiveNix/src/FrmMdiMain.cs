/*
 * Main MDI window. The constructor builds the layout, registers a Form1 child in MdiForms and adds
 * a settings button to the top panel. On Load it sends one GET request through the proxy taken
 * from Public_Config. It then opens a scan form and a Form1 as maximized MDI children and
 * activates Form1 last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RySkins;
using RyWeb;
using DotNet4.Utilities;

namespace MiveNix
{
    public partial class FrmMdiMain : SkinMdiForm
    {
        public FrmMdiMain()
        {
            InitializeComponent();
            this.MdiForms.Add(new Form1());//创建mdi界面时加载mdi子界面
            galreNo.ButtonEx btnSetting = new galreNo.ButtonEx { Text = "设置", Dock = DockStyle.Right };
            // Passing this makes the settings dialog modal to the main window.
            btnSetting.Click += (s, e) => new FrmSetting().ShowDialog(this);
            panel1.Controls.Add(btnSetting);
        }

        private void FrmMdiMain_Load(object sender, EventArgs e)
        {
            QuickWeb qw = new QuickWeb();
            qw.ProxyIp = Public_Config.ProxyIp;
            qw.ProxyUserName = "proxyuser";
            qw.ProxyPassWord = "<proxy-password>";
            HttpResult result = qw.Get("https://www.google.com");

            Form scan = new FrmScan();
            scan.Icon = this.Icon;
            scan.MdiParent = this;
            scan.WindowState = FormWindowState.Maximized;
            scan.Show();

            Form frm = new Form1();
            frm.Icon = this.Icon;
            frm.MdiParent = this;
            frm.WindowState = FormWindowState.Maximized;
            frm.Show();
            this.ActivateMdiChildForm(frm);
        }
    }
}
