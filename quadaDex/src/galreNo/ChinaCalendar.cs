/*
 * Shows one month as a grid of 42 LunarDay cells in six rows of seven. Each cell holds the
 * Gregorian day number, a lunar day or festival and solar-term text from ChinaDate, and a
 * rest/work badge. Setting DateTime is the central path: it calls ChangeDate, which syncs the year
 * box and month list under the ProcUse guard and then refills every cell. Per-day rest overrides
 * come from one INI file per year under HolidayFolder, and these files are not read in the
 * designer. Cell clicks, arrow keys, the buttons and the year and month inputs all lead to the
 * DateTime setter and/or OnClickItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

using quadaDex;

namespace galreNo
{
	/// <summary>
	/// 农历日历控件
	/// </summary>
	[DefaultEvent("OnClickItem")]
	[Description("农历日历控件")]
	[ToolboxBitmap(typeof(System.Windows.Forms.MonthCalendar))]
	public class ChinaCalendar : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised with the chosen date when a cell is clicked, and after every year, month,
		/// previous, next or today action, even if the setter rejected the new date.
		/// </summary>
		public delegate void ClickItemHandler(object sender, DateTime dt);

		public event ClickItemHandler OnClickItem;
		
		/// <summary>
		/// Holds the 42 cells in grid order, so index i maps to column i % 7 and row i / 7.
		/// ChangeDate reuses these cells and never recreates them.
		/// </summary>
		private List<LunarDay> list_lunar = new List<LunarDay>();
		/// <summary>
		/// The one cell drawn with the selection border, or null. ChangeDate resets it to null
		/// before scanning for the cell that matches the new date.
		/// </summary>
		private LunarDay last_selected_item = null;
		
		private Panel PnlWeek;
		private Panel PnlDay;
		private Panel PnlDate;
		private FenraRel CbbMonth;
		private Label label6;
		private NumericUpDown NumYear;
		private Button BtnMonthPrev;
		private Button BtnMonthNext;
		private Button BtnToday;
		
		private DateTime _DateTime = DateTime.Now;
		
		public ChinaCalendar()
		{
			this.InitializeComponent();
			
			// ListX lays the cells out seven per row with one pixel between them.
			ListX list = new ListX(this.PnlDay);
			list.MaxColCount = 7;
			list.spaceX = list.spaceY = 1;
			
			int size = 0;
			for (int i = 0; i < 42; i++)
			{
				LunarDay item = new LunarDay();
				item.Day= i + 1;
				item.Lunar_Day = (i + 1).ToString();

				item.Click += new EventHandler(this.Lunarday_Click);
				item.OnProcessCmdKey += new LunarDay.ProcessCmdKeyHandler(this.Lunarday_OnProcessCmdKey);

				// The first cell's width also sets the width and spacing of the weekday header
				// labels below.
				if (size == 0) { size = item.Width; }
				
				list_lunar.Add(item);
				list.Add(item);
			}
			list.ReDraw();
			
			for (int i = 0; i < 7; i++)
			{
				Label l = new Label();
				l.AutoSize = false;
				l.TextAlign = ContentAlignment.MiddleCenter;
				l.Text = "星期" + LorvoDor.GetWeekName(i + 1);
				l.Left = i  * size;
				l.Width = size;
				l.Parent = this.PnlWeek;
			}

			// The field already holds an earlier DateTime.Now reading, so this assignment goes
			// through the setter's change check to build the first grid.
			this.DateTime = DateTime.Now;
		}

		private void Lunarday_OnProcessCmdKey(object sender, ref Message msg, Keys keyData)
		{
			// Arrow keys move from the highlighted cell's date, if there is one, rather than from
			// the stored value. For example, Up from a cell showing the 3rd gives the 3rd minus 7
			// days, which is in the previous month and rebuilds the grid for that month.
			DateTime dt = this.DateTime;
			if (this.last_selected_item != null) { dt = this.last_selected_item.Date; }
			
			switch (keyData)
			{
				case Keys.Right: dt = dt.AddDays(1); break;
				case Keys.Left: dt = dt.AddDays(-1); break;
				case Keys.Up: dt = dt.AddDays(-7); break;
				case Keys.Down: dt = dt.AddDays(7); break;
			}
			
			// Other keys assign the unchanged date. The grid is rebuilt only if that date differs
			// from the stored value.
			this.DateTime = dt;
		}
		
		/// <summary>
		/// A click moves the highlight and raises OnClickItem with the cell's date. It does not
		/// change DateTime or rebuild the grid.
		/// </summary>
		private void Lunarday_Click(object sender, EventArgs e)
		{
			LunarDay sday = (LunarDay)sender;

			if (this.last_selected_item != sday)
			{
				if (this.last_selected_item != null) { this.last_selected_item.Selected = false; }

				this.last_selected_item = sday;
					
				sday.Selected = true;
			}
			
			sday.Focus();

			if (this.OnClickItem != null) { this.OnClickItem(this, sday.Date); }
		}
		
		public DateTime DateTime
		{
			get { return _DateTime; }
			set
			{
				// The grid is rebuilt only when the value changes. Assigning the current date
				// again does not refresh holidays or the highlight of today. A date outside the
				// years NumYear can show is not taken.
				if (_DateTime != value && value.Year >= this.NumYear.Minimum && value.Year <= this.NumYear.Maximum)
				{
					_DateTime = value;
					
					this.ChangeDate(value, true);
				}
			}
		}
		
		private void ChangeDate(DateTime dt)
		{
			this.ChangeDate(dt, false);
		}
		
		private string holiday_folder = ".\\SysDb\\Holidays";
		/// <summary>
		/// A value starting with ".\" is resolved against the executable's folder. Any other value
		/// is returned as given.
		/// </summary>
		public string HolidayFolder
		{
			get
			{
				if (holiday_folder.StartsWith(".\\"))
					return Application.StartupPath + @"\" + holiday_folder.Substring(2);
				else
					return holiday_folder;
			}
			set { holiday_folder = value; }
		}

		/// <summary>
		/// Returns true if any one of three checks says the control is being designed: DesignMode,
		/// the LicenseManager usage mode, or the host process name.
		/// </summary>
		public bool IsDesignMode()
		{
			bool returnValue = this.DesignMode;

			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				returnValue = true;
			}
			else if (Process.GetCurrentProcess().ProcessName == "devenv")
			{
				returnValue = true;
			}

			return returnValue;
		}

		private bool ProcUse = false;
		private void ChangeDate(DateTime dt, bool selected)
		{
			// Setting NumYear and CbbMonth raises their change handlers. ProcUse makes those
			// handlers return at once, so they do not call back into the DateTime setter.
			this.ProcUse = true;

			this.NumYear.Value = dt.Year;
			this.CbbMonth.SelectedIndex = dt.Month - 1;

			this.ProcUse = false;

			// For dates up to October 1582, the weekday lookup is taken 11 days earlier.
			int up_int = 0;
			if (dt.Year < 1582 || (dt.Year == 1582 && dt.Month <= 10))
			{
				up_int = 11;
			}

			DateTime month_start = dt.GetMonthStart();
			// The cell at index week - 1 shows the first of the month, because it gets offset i +
			// 1 - week = 0.
			int week = month_start.AddDays(-up_int).GetWeek_index();
			
			DateTime now_dt = DateTime.Now;

			Ini ini = null;
			// In the designer no INI file is opened, so no rest overrides are read for any cell.
			if (!IsDesignMode()) { ini = new Ini(HolidayFolder + @"\" + dt.Year.ToString() + ".ini"); }

			this.last_selected_item = null;
			
			// 初伏、中伏、末伏
			DateTime? m3_1_fu = new DateTime(), m3_2_fu = new DateTime(), m3_3_fu = new DateTime();
			// The three dates stay null outside July and August, so no 伏 text can appear in other
			// months.
			m3_1_fu = m3_2_fu = m3_3_fu = null;

			if (dt.Month == 7 || dt.Month == 8)
			{
				//计算出相应年份的三伏
				DateTime fuDate = ChinaDate.Get3Fu(dt.Year, 0);
				m3_1_fu = fuDate;
				// The second date is the first one plus 10 days. The third comes from its own
				// Get3Fu call.
				m3_2_fu = fuDate.AddDays(10);
				m3_3_fu = ChinaDate.Get3Fu(dt.Year, 2);
			}

			for (int i = 0; i < 42; i++)
			{
				DateTime show_dt = month_start.AddDays(i + 1 - week);
				// In October 1582, cells from index 4 onward shift forward by 10 days.
				if (month_start.Year == 1582 && month_start.Month == 10)
				{
					// 1582年10月历法改革，跳过10天
					if (i >= 4)
						show_dt = show_dt.AddDays(10);
				}

				LunarDay day_item = this.list_lunar[i];
				
				day_item.Day = show_dt.Day;
				day_item.Selected = false;

				// The sixth row is shown only if its first cell, at offset 36 - week, is still in
				// the current month. A hidden cell skips the rest of the loop and keeps its old
				// content.
				if (i >= 35)
				{
					day_item.Visible = month_start.AddDays(36 - week).Month == dt.Month;
					if (!day_item.Visible) { continue; }
				}

				// 休假标志
				if ((i + 1) % 7 == 0)
					day_item.SetRestState(1);
				else
					day_item.SetRestState(0);
				
				if (show_dt.Date == dt.Date)
				{
					if (this.last_selected_item != day_item)
					{
						if (this.last_selected_item != null) { this.last_selected_item.Selected = false; }

						this.last_selected_item = day_item;
						
						day_item.Selected = true;
					}
				}
			
				// 本年的日期查本年的ini文件
				if (show_dt.Year == dt.Year)
				{
					if (ini != null)
					{
						// The key is the month and day, for example "0915", under section "date".
						// The default -2 means the key is absent, and in that case the column
						// default stays.
						int day_state = ini.ReadIni("date", show_dt.ToString("MMdd"), -2);
						if (day_state != -2) { day_item.SetRestState(day_state); }
					}
				}
				else
				{
					// 其他年份的日期查对应年份的ini文件
					if (ini != null)
					{
						// Leading or trailing days from another year open that year's file, once
						// for each such cell.
						Ini other_ini = new Ini(HolidayFolder + @"\" + show_dt.Year.ToString() + ".ini");
						int day_state = other_ini.ReadIni("date", show_dt.ToString("MMdd"), -2);
						if (day_state != -2) { day_item.SetRestState(day_state); }
					}
				}
				
				// 节日与节气
				string qq_holiday = ChinaDate.GetChinaHoliday(show_dt);
				string yy_holiday = ChinaDate.GetHoliday(show_dt);
				string wy_holiday = ChinaDate.GetWeekHoliday(show_dt);
				string sx_set = ChinaDate.GetSolarTerm(show_dt);
				bool qq = false;

				string content = "";
				if (qq_holiday != "") { content = qq_holiday; }
				if (m3_1_fu != null && m3_1_fu.Value == show_dt) { content += " 初伏"; }
				if (m3_2_fu != null && m3_2_fu.Value == show_dt) { content += " 中伏"; }
				if (m3_3_fu != null && m3_3_fu.Value == show_dt) { content += " 末伏"; }
				if (yy_holiday != "") { content = content + " " + yy_holiday; }
				if (wy_holiday != "") { content = content + " " + wy_holiday; }
				if (sx_set != "") { content = content + " " + sx_set; }

				// When there is festival text, the cell shows it in orange. qq keeps the colour
				// code below from overwriting that orange.
				if (content != "")
				{
					day_item.Lunar_Day = content.Trim();
					day_item.Lunar_Day_ForeColor = Color.Orange;

					qq = true;
				}
				else
				{
					string day_now = ChinaDate.GetDay(show_dt);
				
					// On the first day of a lunar month, the cell shows the month name instead of
					// the day name.
					if (day_now == "初一")
					{
						day_item.Lunar_Day = ChinaDate.GetMonth(show_dt);
					}
					else
					{
						day_item.Lunar_Day = day_now;
					}
				}
			
				day_item.Date = show_dt;

				if (show_dt.Month != dt.Month)
				{
					// Days from neighbouring months are greyed, and festival text keeps its
					// orange.
					day_item.Day_ForeColor = Color.FromArgb(190, 190, 190);
					
					if (!qq) { day_item.Lunar_Day_ForeColor = Color.FromArgb(190, 190, 190); }

					day_item.BackColor = Color.White;
				}
				else
				{
					if (show_dt.Date == now_dt.Date)
					{
						// Today's cell gets a blue background, but only when it falls in the shown
						// month.
						day_item.BackColor = Color.FromArgb(47, 152, 222);
						day_item.Day_ForeColor = Color.White;

						if (!qq) { day_item.Lunar_Day_ForeColor = Color.White; }
					}
					else
					{
						day_item.Day_ForeColor = Color.Black;
						

						if (!qq) { day_item.Lunar_Day_ForeColor = Color.Black; }

						day_item.BackColor = Color.White;
					}
				}
			}
		}

		/// <summary>
		/// 年
		/// </summary>
		private void NumYear_ValueChanged(object sender, EventArgs e)
		{
			if (this.ProcUse) { return; }

			// Builds the first day of the chosen month from the year box and the month list. The
			// change handlers return early while ChangeDate itself is updating these controls.
			this.DateTime = new DateTime(this.NumYear.Value.ToInt(), this.CbbMonth.SelectedIndex + 1, 1);

			if (this.OnClickItem != null) { this.OnClickItem(this, this.DateTime.Date); }
		}

		/// <summary>
		/// 月
		/// </summary>
		private void CbbMonth_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.ProcUse) { return; }

			this.DateTime = new DateTime(this.NumYear.Value.ToInt(), this.CbbMonth.SelectedIndex + 1, 1);

			if (this.OnClickItem != null) { this.OnClickItem(this, this.DateTime.Date); }
		}

		private void BtnMonthPrev_Click(object sender, EventArgs e)
		{
			// AddMonths clamps the day to the target month's length, so 31 March becomes 28 or 29
			// February. If the result's year is outside the year box range, the setter ignores it
			// and the event still reports the old date.
			this.DateTime = this.DateTime.AddMonths(-1);

			if (this.OnClickItem != null) { this.OnClickItem(this, this.DateTime.Date); }
		}

		private void BtnMonthNext_Click(object sender, EventArgs e)
		{
			this.DateTime = this.DateTime.AddMonths(1);

			if (this.OnClickItem != null) { this.OnClickItem(this, this.DateTime.Date); }
		}

		private void BtnToday_Click(object sender, EventArgs e)
		{
			this.DateTime = DateTime.Now;

			if (this.OnClickItem != null) { this.OnClickItem(this, this.DateTime.Date); }
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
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
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.PnlWeek = new System.Windows.Forms.Panel();
			this.PnlDate = new System.Windows.Forms.Panel();
			this.BtnToday = new System.Windows.Forms.Button();
			this.BtnMonthPrev = new System.Windows.Forms.Button();
			this.BtnMonthNext = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.NumYear = new System.Windows.Forms.NumericUpDown();
			this.PnlDay = new System.Windows.Forms.Panel();
			this.CbbMonth = new FenraRel();
			this.PnlDate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumYear)).BeginInit();
			this.SuspendLayout();
			// 
			// PnlWeek
			// 
			this.PnlWeek.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlWeek.Location = new System.Drawing.Point(0, 25);
			this.PnlWeek.Name = "PnlWeek";
			this.PnlWeek.Size = new System.Drawing.Size(607, 25);
			this.PnlWeek.TabIndex = 0;
			// 
			// PnlDate
			// 
			this.PnlDate.Controls.Add(this.BtnToday);
			this.PnlDate.Controls.Add(this.BtnMonthPrev);
			this.PnlDate.Controls.Add(this.BtnMonthNext);
			this.PnlDate.Controls.Add(this.CbbMonth);
			this.PnlDate.Controls.Add(this.label6);
			this.PnlDate.Controls.Add(this.NumYear);
			this.PnlDate.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlDate.Location = new System.Drawing.Point(0, 0);
			this.PnlDate.Name = "PnlDate";
			this.PnlDate.Size = new System.Drawing.Size(607, 25);
			this.PnlDate.TabIndex = 1;
			// 
			// BtnToday
			// 
			this.BtnToday.Location = new System.Drawing.Point(248, 1);
			this.BtnToday.Name = "BtnToday";
			this.BtnToday.Size = new System.Drawing.Size(60, 23);
			this.BtnToday.TabIndex = 10;
			this.BtnToday.Text = "今天";
			this.BtnToday.UseVisualStyleBackColor = true;
			this.BtnToday.Click += new System.EventHandler(this.BtnToday_Click);
			// 
			// BtnMonthPrev
			// 
			this.BtnMonthPrev.Location = new System.Drawing.Point(105, 1);
			this.BtnMonthPrev.Name = "BtnMonthPrev";
			this.BtnMonthPrev.Size = new System.Drawing.Size(21, 23);
			this.BtnMonthPrev.TabIndex = 9;
			this.BtnMonthPrev.Text = "◀";
			this.BtnMonthPrev.UseVisualStyleBackColor = true;
			this.BtnMonthPrev.Click += new System.EventHandler(this.BtnMonthPrev_Click);
			// 
			// BtnMonthNext
			// 
			this.BtnMonthNext.Location = new System.Drawing.Point(221, 1);
			this.BtnMonthNext.Name = "BtnMonthNext";
			this.BtnMonthNext.Size = new System.Drawing.Size(21, 23);
			this.BtnMonthNext.TabIndex = 8;
			this.BtnMonthNext.Text = "▶";
			this.BtnMonthNext.UseVisualStyleBackColor = true;
			this.BtnMonthNext.Click += new System.EventHandler(this.BtnMonthNext_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(85, 7);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(17, 12);
			this.label6.TabIndex = 6;
			this.label6.Text = "年";
			// 
			// NumYear
			// 
			this.NumYear.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.NumYear.Location = new System.Drawing.Point(3, 1);
			this.NumYear.Maximum = new decimal(new int[] {
			2800,
			0,
			0,
			0});
			this.NumYear.Minimum = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.NumYear.Name = "NumYear";
			this.NumYear.Size = new System.Drawing.Size(76, 23);
			this.NumYear.TabIndex = 5;
			this.NumYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.NumYear.Value = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.NumYear.ValueChanged += new System.EventHandler(this.NumYear_ValueChanged);
			// 
			// PnlDay
			// 
			this.PnlDay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PnlDay.Location = new System.Drawing.Point(0, 50);
			this.PnlDay.Name = "PnlDay";
			this.PnlDay.Size = new System.Drawing.Size(607, 369);
			this.PnlDay.TabIndex = 1;
			// 
			// CbbMonth
			// 
			this.CbbMonth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.CbbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CbbMonth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CbbMonth.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.CbbMonth.FormattingEnabled = true;
			this.CbbMonth.Items.AddRange(new object[] {
			"一月",
			"二月",
			"三月",
			"四月",
			"五月",
			"六月",
			"七月",
			"八月",
			"九月",
			"十月",
			"十一月",
			"十二月"});
			this.CbbMonth.Location = new System.Drawing.Point(128, 1);
			this.CbbMonth.Name = "CbbMonth";
			this.CbbMonth.Size = new System.Drawing.Size(91, 24);
			this.CbbMonth.TabIndex = 7;
			this.CbbMonth.SelectedIndexChanged += new System.EventHandler(this.CbbMonth_SelectedIndexChanged);
			// 
			// ChinaCalendar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.PnlDay);
			this.Controls.Add(this.PnlWeek);
			this.Controls.Add(this.PnlDate);
			this.Name = "ChinaCalendar";
			this.Size = new System.Drawing.Size(607, 419);
			this.PnlDate.ResumeLayout(false);
			this.PnlDate.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumYear)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
	
	/// <summary>
	/// A single day cell with three parts: a large Gregorian day label, a small lunar or festival
	/// label with a tooltip, and a corner badge for rest or work. When selected it paints a
	/// DeepSkyBlue border. Clicks on its labels and key presses are passed on to the calendar.
	/// </summary>
	internal class LunarDay : UserControl
	{
		public DateTime Date { get; set; } = DateTime.Now;
		private Label LblDay;
		private Label LblLunarDay;
		private Label LblState;
		private int _day = 1;
		private bool _Selected = false;

		private ToolTip toolTip1;
		private System.ComponentModel.IContainer components = null;
		
		public LunarDay()
		{
			this.InitializeComponent();
			
			// The labels are inset by border_width on both sides, so an 80-pixel cell gives labels
			// 72 pixels wide starting at 4. This keeps them clear of the selection border.
			this.LblDay.Left = this.border_width;
			this.LblDay.Width = this.Width - this.border_width - this.border_width;
			this.LblLunarDay.Left = this.border_width;
			this.LblLunarDay.Width = this.Width - this.border_width - this.border_width;
			
			// Clicks on a label are re-raised as the cell's own Click, so ChinaCalendar sees one
			// event whatever part of the cell is clicked.
			this.LblDay.Click += this.LblDay_Click;
			this.LblLunarDay.Click += this.LblDay_Click;

			this.LblState.Location = new Point(this.border_width, this.border_width);
			this.LblState.Visible = false;
		}

		private void LblDay_Click(object sender, EventArgs e)
		{
			this.OnClick(e);
		}

		[Description("在发生页码变化前激发")]
		public event ProcessCmdKeyHandler OnProcessCmdKey;
		
		public delegate void ProcessCmdKeyHandler(object sender, ref Message msg, Keys keyData);
		/// <summary>
		/// The event is raised before base processing, so the calendar moves the date first. The
		/// base result is still returned, so the key keeps its normal handling.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (this.OnProcessCmdKey != null)
			{
				this.OnProcessCmdKey(this, ref msg, keyData);
			}
			
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		/// <summary>
		/// -1 shows a red 班 badge and 1 shows a green 休 badge. Any other value, including 0, hides
		/// the badge.
		/// </summary>
		public void SetRestState(int i)
		{
			if (i == -1)
			{
				this.LblState.Text = "班";
				this.LblState.BackColor = Color.FromArgb(234, 131, 117);
				this.LblState.Visible = true;
			}
			else if (i == 1)
			{
				this.LblState.Text = "休";
				this.LblState.BackColor = Color.FromArgb(0, 192, 0);
				this.LblState.Visible = true;
			}
			else
				this.LblState.Visible = false;
		}
		
		public int Day
		{
			get { return this._day; }
			set
			{
				this._day = value;
				this.LblDay.Text = this._day.ToString();
			}
		}
		
		public string Lunar_Day
		{
			get { return this.LblLunarDay.Text; }
			set
			{
				this.LblLunarDay.Text = value;
				// The tooltip repeats the text, so festival strings longer than the label can
				// still be read.
				toolTip1.SetToolTip(this.LblLunarDay, value);
			}
		}
		
		public Color Day_ForeColor
		{
			get { return this.LblDay.ForeColor; }
			set { this.LblDay.ForeColor = value; }
		}
		public Font Day_Font
		{
			get { return this.LblDay.Font; }
			set { this.LblDay.Font = value; }
		}
		
		public Font Lunar_Day_Font
		{
			get { return this.LblLunarDay.Font; }
			set { this.LblLunarDay.Font = value; }
		}
		public Color Lunar_Day_ForeColor
		{
			get { return this.LblLunarDay.ForeColor; }
			set { this.LblLunarDay.ForeColor = value; }
		}
		
		public bool Selected
		{
			get { return this._Selected; }
			set
			{
				// The cell repaints only when the value actually changes, and the repaint draws or
				// removes the border.
				if (this._Selected != value)
				{
					this._Selected = value;

					this.Refresh();
				}
			}
		}
		
		private int border_width = 4;

		private void LunarDay_Paint(object sender, PaintEventArgs e)
		{
			// The 4-pixel pen is centred on the rectangle's edges, so about 2 pixels show inside
			// each side.
			if (this.Selected)
				using (Pen pen = new Pen(Color.DeepSkyBlue, this.border_width))
					e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, this.Width, this.Height));
		}

		private void DrawBorder(Graphics g, Rectangle rect, RoundStyle roundStyle, int radius)
		{
			// Shrinking the rectangle by one pixel keeps the right and bottom edges of the path
			// inside the area passed in.
			rect.Width -= 1;
			rect.Height -= 1;
			using (GraphicsPath path = Drawing.CreatePath(rect, radius, roundStyle, false))
			{
				System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(System.Drawing.Color.White);
				using (Pen pen = new Pen(Color.Black))
				{
					g.FillPath(b, path);
					g.DrawPath(pen, path);
				}
			}
		}
		
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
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
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.LblDay = new System.Windows.Forms.Label();
			this.LblLunarDay = new System.Windows.Forms.Label();
			this.LblState = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// LblDay
			// 
			this.LblDay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.LblDay.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.LblDay.Location = new System.Drawing.Point(0, 17);
			this.LblDay.Name = "LblDay";
			this.LblDay.Size = new System.Drawing.Size(80, 28);
			this.LblDay.TabIndex = 0;
			this.LblDay.Text = "1";
			this.LblDay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LblLunarDay
			// 
			this.LblLunarDay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.LblLunarDay.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.LblLunarDay.Location = new System.Drawing.Point(0, 47);
			this.LblLunarDay.Name = "LblLunarDay";
			this.LblLunarDay.Size = new System.Drawing.Size(80, 14);
			this.LblLunarDay.TabIndex = 1;
			this.LblLunarDay.Text = "初一";
			this.LblLunarDay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LblState
			// 
			this.LblState.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
			this.LblState.ForeColor = System.Drawing.Color.White;
			this.LblState.Location = new System.Drawing.Point(0, 0);
			this.LblState.Name = "LblState";
			this.LblState.Size = new System.Drawing.Size(17, 17);
			this.LblState.TabIndex = 2;
			this.LblState.Text = "休";
			this.LblState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.LblState.Visible = false;
			// 
			// LunarDay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.LblState);
			this.Controls.Add(this.LblLunarDay);
			this.Controls.Add(this.LblDay);
			this.Name = "LunarDay";
			this.Size = new System.Drawing.Size(80, 80);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LunarDay_Paint);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
