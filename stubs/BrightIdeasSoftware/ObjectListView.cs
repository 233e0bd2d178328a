// Stand-in for BrightIdeasSoftware's ObjectListView list control (outside code, not served as a
// package): only the members FrmScan and its designer use. FastObjectListView holds model objects
// and shows each column's text through OLVColumn.AspectGetter, in virtual mode or (VirtualMode off)
// with plain ListViewItems built from the models. It has no cell editing and no filters, so
// CellEditUseWholeCell and UseFiltering are only kept for the designer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);

    /// <summary>
    /// A column whose cell text is AspectGetter's value for the row's model.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        public AspectGetterDelegate AspectGetter { get; set; }

        public string GetStringValue(object model)
        {
            return AspectGetter == null ? "" : Convert.ToString(AspectGetter(model));
        }
    }

    public class FormatRowEventArgs : EventArgs
    {
        public object Model { get; internal set; }
        public ListViewItem Item { get; internal set; }
    }

    public class FastObjectListView : ListView, ISupportInitialize
    {
        private readonly List<object> models = new List<object>();
        private readonly Label emptyLabel = new Label { AutoSize = true, Location = new Point(6, 32), ForeColor = Color.Gray, BackColor = SystemColors.Window };
        private int rowHeight = -1;

        public FastObjectListView()
        {
            Controls.Add(emptyLabel);
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public bool CellEditUseWholeCell { get; set; }
        public bool UseFiltering { get; set; }

        /// <summary>
        /// Text shown in the list while it holds no objects.
        /// </summary>
        public string EmptyListMsg
        {
            get { return emptyLabel.Text; }
            set { emptyLabel.Text = value; }
        }

        /// <summary>
        /// Row height in pixels, set through a small image list of that height.
        /// </summary>
        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = value;
                SmallImageList = value > 0 ? new ImageList { ImageSize = new Size(1, value) } : null;
            }
        }

        /// <summary>
        /// Raised for each row as it is built, so its look can follow its model.
        /// </summary>
        public event EventHandler<FormatRowEventArgs> FormatRow;

        public int GetItemCount()
        {
            return models.Count;
        }

        public object GetModelObject(int index)
        {
            return index >= 0 && index < models.Count ? models[index] : null;
        }

        public object SelectedObject
        {
            get { return SelectedIndices.Count > 0 ? GetModelObject(SelectedIndices[0]) : null; }
        }

        public void InsertObjects(int index, ICollection modelObjects)
        {
            models.InsertRange(Math.Min(Math.Max(index, 0), models.Count), modelObjects.Cast<object>());
            Rebuild();
        }

        public void RemoveObject(object modelObject)
        {
            if (models.Remove(modelObject)) { Rebuild(); }
        }

        public void ClearObjects()
        {
            models.Clear();
            Rebuild();
        }

        /// <summary>
        /// Puts every row on the clipboard as text: one line per object, its columns in display
        /// order separated by tabs.
        /// </summary>
        public void CopyObjectsToClipboard()
        {
            if (models.Count == 0) { return; }
            List<OLVColumn> cols = Columns.Cast<ColumnHeader>().OrderBy(c => c.DisplayIndex).OfType<OLVColumn>().ToList();
            StringBuilder sb = new StringBuilder();
            foreach (object model in models)
            {
                sb.Append(string.Join("\t", cols.Select(c => c.GetStringValue(model)))).Append("\r\n");
            }
            Clipboard.SetText(sb.ToString());
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
            Rebuild();
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            e.Item = MakeItem(models[e.ItemIndex]);
            base.OnRetrieveVirtualItem(e);
        }

        private ListViewItem MakeItem(object model)
        {
            string[] texts = Columns.Cast<ColumnHeader>().Select(c => (c as OLVColumn)?.GetStringValue(model) ?? "").ToArray();
            ListViewItem item = new ListViewItem(texts.Length > 0 ? texts : new[] { "" });
            FormatRow?.Invoke(this, new FormatRowEventArgs { Model = model, Item = item });
            return item;
        }

        private void Rebuild()
        {
            if (VirtualMode)
            {
                VirtualListSize = models.Count;
                Invalidate();
            }
            else
            {
                BeginUpdate();
                Items.Clear();
                Items.AddRange(models.Select(MakeItem).ToArray());
                EndUpdate();
            }
            emptyLabel.Visible = models.Count == 0;
        }
    }
}
