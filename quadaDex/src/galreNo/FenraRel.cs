/*
 * Combo box that paints its own list items with the text vertically centred in each row. After the
 * base handles messages 0xf and 0x133, it calls SkinHelp.ResetBorderColor with a fixed grey
 * colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
	[ToolboxBitmap(typeof(ComboBox))]
	public class FenraRel : ComboBox
	{
		public FenraRel()
		{
			DoubleBuffered = true;
			//自绘
			FlatStyle = FlatStyle.Flat;
			DrawMode = DrawMode.OwnerDrawFixed;
			//文字垂直居中
			DrawItem += (sender, e) =>
			{
				//下拉文本垂直居中
				// 当没有项时 e.Index为-1   && 防止打印 System.ArgumentOutOfRangeException
				if (e.Index < 0)
					return;

				using StringFormat stringFormat = new StringFormat { LineAlignment = StringAlignment.Center };
				// 绘制背景
				e.DrawBackground();
				// 绘制焦点框
				e.DrawFocusRectangle();
				// 计算位置
				SizeF sizeF = e.Graphics.MeasureString(Items[e.Index].ToString(), e.Font);
				// This is integer arithmetic. For a 20-pixel row at Y=40 and a measured height of
				// 14.6, the cast gives 14 and (20-14)/2 = 3, so the text starts at y=43.
				float y = e.Bounds.Y + ((e.Bounds.Height - (int)sizeF.Height) / 2);
				// 绘制文本
				using (SolidBrush brush = new SolidBrush(e.ForeColor))
					e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, e.Bounds.X, y);
			};
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == 0xf || m.Msg == 0x133)
			{
				SkinHelp.ResetBorderColor(m, this,1, Color.FromArgb(213, 216, 223));
			}
		}
	}
}
