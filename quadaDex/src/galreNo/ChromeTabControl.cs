/*
 * Owner-drawn TabControl that adds a close mark on each tab, a trailing "+" page that inserts a
 * new page when clicked, drag-to-reorder, and a right-click menu on tab headers. The "+" page is
 * one private TabPage: OnControlAdded keeps it last, and OnSelecting keeps it from being selected.
 * The close mark, the menu and drag targets all skip it. The tab under the cursor is found by
 * scanning GetTabRect; OnMouseDown records dragPage, OnMouseMove moves that page while the left
 * button is held, and OnMouseUp clears it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 仿Chrome的标签控件:自绘标签头(后台标签可用图片),可拖动标签排序,标签上的关闭按钮,
    /// 末尾的新建标签按钮,标签头的右键菜单
    /// </summary>
    [ToolboxBitmap(typeof(TabControl))]
    public class ChromeTabControl : TabControl
    {
        /// <summary>
        /// Side of the square close mark. CloseRect places it 4 px from the tab's right edge, and
        /// OnDrawItem narrows the text area by the same 16 px so the text does not run under it.
        /// </summary>
        private const int CloseSize = 12;
        private readonly TabPage addPage = new TabPage("+");
        private TabPage dragPage;

        public ChromeTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        [System.ComponentModel.Description("是否可以拖动标签改变顺序")]
        public bool AllowDragTab { get; set; } = true;

        private Image _backTabPageImage;
        [System.ComponentModel.Description("后台(未选中)标签的背景图片,为空时用灰色")]
        public Image BackTabPageImage
        {
            get { return _backTabPageImage; }
            set { _backTabPageImage = value; Invalidate(); }
        }

        private bool _showCloseButton = true;
        [System.ComponentModel.Description("标签上是否显示关闭按钮")]
        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set { _showCloseButton = value; Invalidate(); }
        }

        [System.ComponentModel.Description("是否在最后显示新建标签按钮")]
        public bool ShowAddButton
        {
            get { return TabPages.Contains(addPage); }
            set
            {
                // The re-add step in OnControlAdded is skipped here, because that method ignores
                // the case where e.Control is addPage.
                if (value && !TabPages.Contains(addPage)) { TabPages.Add(addPage); }
                else if (!value) { TabPages.Remove(addPage); }
            }
        }

        [System.ComponentModel.Description("在标签头上点右键时显示的菜单")]
        public ContextMenuStrip TabContextMenuStrip { get; set; }

        private int _tabMaxWidth = 200;
        [System.ComponentModel.Description("标签的最大宽度")]
        public int TabMaxWidth
        {
            get { return _tabMaxWidth; }
            set
            {
                _tabMaxWidth = value;
                // This only shrinks. With an ItemSize 250 wide and TabMaxWidth set to 200, the
                // width becomes 200, while a narrower ItemSize is left as it is; later direct
                // ItemSize changes are not limited by this value.
                if (ItemSize.Width > value) { ItemSize = new Size(value, ItemSize.Height); }
            }
        }

        /// <summary>
        /// 鼠标所在的标签序号,不在标签头上返回-1
        /// </summary>
        private int TabIndexAt(Point pt)
        {
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(pt)) { return i; }
            }
            return -1;
        }

        private Rectangle CloseRect(int index)
        {
            Rectangle rect = GetTabRect(index);
            // For a tab whose rectangle has Right 120, Top 0 and Height 20: X = 120 - 12 - 4 = 104
            // and Y = 0 + (20 - 12) / 2 = 4, which gives a 12 by 12 box.
            return new Rectangle(rect.Right - CloseSize - 4, rect.Top + (rect.Height - CloseSize) / 2, CloseSize, CloseSize);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // 新建按钮始终在最后
            if (e.Control != addPage && TabPages.Contains(addPage))
            {
                // Re-adding raises OnControlAdded again with e.Control equal to addPage, which
                // fails the check, so the recursion stops after one round.
                TabPages.Remove(addPage);
                TabPages.Add(addPage);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Rectangle rect = GetTabRect(e.Index);
            TabPage page = TabPages[e.Index];
            // The selected tab is filled white. Background tabs get BackTabPageImage stretched to
            // the tab rectangle, or the system control colour when no image is set.
            if (e.Index == SelectedIndex) { e.Graphics.FillRectangle(Brushes.White, rect); }
            else if (_backTabPageImage != null) { e.Graphics.DrawImage(_backTabPageImage, rect); }
            else { e.Graphics.FillRectangle(SystemBrushes.Control, rect); }
            bool close = _showCloseButton && page != addPage;
            // rect is a copy, so narrowing it here does not move the close mark; CloseRect works
            // from GetTabRect again.
            if (close) { rect.Width -= CloseSize + 4; }
            TextRenderer.DrawText(e.Graphics, page.Text, Font, rect, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (close) { TextRenderer.DrawText(e.Graphics, "×", Font, CloseRect(e.Index), Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter); }
            base.OnDrawItem(e);
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            // 新建按钮不会成为当前标签
            if (e.TabPage == addPage) { e.Cancel = true; }
            base.OnSelecting(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int index = TabIndexAt(e.Location);
            if (index >= 0 && e.Button == MouseButtons.Left)
            {
                // Inserting at the plus page's index puts the new page before it. For example,
                // with pages A, B, + a click at index 2 gives A, B, new page, +.
                if (TabPages[index] == addPage)
                {
                    TabPage page = new TabPage("新标签页");
                    TabPages.Insert(index, page);
                    SelectedTab = page;
                }
                else if (_showCloseButton && CloseRect(index).Contains(e.Location))
                {
                    TabPages.RemoveAt(index);
                }
                else if (AllowDragTab)
                {
                    dragPage = TabPages[index];
                }
            }
            else if (index >= 0 && e.Button == MouseButtons.Right && TabContextMenuStrip != null && TabPages[index] != addPage)
            {
                SelectedIndex = index;
                TabContextMenuStrip.Show(this, e.Location);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // 拖到别的标签上时和它交换位置
            int index = TabIndexAt(e.Location);
            // This moves the dragged page rather than swapping two slots. Dragging A onto C in A,
            // B, C removes A and inserts it at index 2, giving B, C, A. After the move the cursor
            // is over dragPage itself, so the check stops repeated moves.
            if (dragPage != null && e.Button == MouseButtons.Left && index >= 0 && TabPages[index] != dragPage && TabPages[index] != addPage)
            {
                TabPages.Remove(dragPage);
                TabPages.Insert(index, dragPage);
                SelectedTab = dragPage;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Cleared on any button release, which ends the drag.
            dragPage = null;
            base.OnMouseUp(e);
        }
    }
}
