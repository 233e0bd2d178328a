// Stand-in for the skin renderer's MDI form: its children show as tabs on a plain tool strip;
// it keeps the theme's settings but draws no caption, border or shadow.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RySkins
{
    /// <summary>
    /// MDI皮肤窗体:子窗体以标签页的形式显示在标签栏上,点击标签切换当前子窗体
    /// </summary>
    public class SkinMdiForm : SKinForm
    {
        private readonly ToolStrip tabBar = new ToolStrip();

        public SkinMdiForm()
        {
            IsMdiContainer = true;
            tabBar.Dock = DockStyle.Top;
            tabBar.GripStyle = ToolStripGripStyle.Hidden;
            tabBar.ItemClicked += (sender, e) => ActivateMdiChildForm((Form)e.ClickedItem.Tag);
            Controls.Add(tabBar);
            MdiChildActivate += (sender, e) => UpdateTabs();
        }

        /// <summary>
        /// 窗体加载时作为子窗体打开的窗体
        /// </summary>
        public List<Form> MdiForms { get; } = new List<Form>();
        /// <summary>
        /// 顶部面板
        /// </summary>
        public Panel TopPanel { get; set; }
        /// <summary>
        /// 左侧面板
        /// </summary>
        public Panel LeftPanel { get; set; }

        /// <summary>
        /// 先打开MdiForms中的窗体,再触发Load事件
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            foreach (Form frm in MdiForms)
            {
                frm.MdiParent = this;
                frm.WindowState = FormWindowState.Maximized;
                frm.Show();
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// 把子窗体设为当前标签
        /// </summary>
        public void ActivateMdiChildForm(Form form)
        {
            if (form == null || form.MdiParent != this) { return; }
            form.Activate();
            UpdateTabs();
        }

        /// <summary>
        /// 按子窗体重建标签,当前子窗体的标签为选中状态
        /// </summary>
        private void UpdateTabs()
        {
            tabBar.Items.Clear();
            foreach (Form frm in MdiChildren)
            {
                if (frm.IsDisposed) { continue; }
                ToolStripButton tab = new ToolStripButton(frm.Text) { Tag = frm, Image = frm.Icon?.ToBitmap() };
                tab.Checked = frm == ActiveMdiChild;
                tabBar.Items.Add(tab);
                frm.FormClosed -= Child_FormClosed;
                frm.FormClosed += Child_FormClosed;
            }
        }

        private void Child_FormClosed(object sender, FormClosedEventArgs e)
        {
            BeginInvoke(new Action(UpdateTabs));
        }
    }
}
