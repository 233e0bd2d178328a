/*
 * Read-only text box that records a hotkey from key presses. OnKeyDown stores the modifiers and
 * key and shows their HotkeyValue text, while T_Modifiers and T_Key set them from code.
 * T_Modifiers converts between WinForms Keys flags and KeyModifiers bits. Each setter rebuilds the
 * display from both stored fields, so the two can be assigned in either order. Text, Multiline and
 * ReadOnly are hidden, and assigning Text does nothing.
 */
using SysFuns;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    [ToolboxBitmap(typeof(System.Windows.Forms.TextBox))]
    [System.ComponentModel.Description("热键文本框,支持设置热键")]
	public class RyHotkey : TextBox
	{
		private Keys m_Modifiers = Keys.None;
		private Keys m_Key = Keys.None;
		private System.ComponentModel.IContainer components = null;

		public RyHotkey()
		{
			InitializeComponent();
			// Read-only so key presses never insert characters. The white background is set
			// because a read-only text box otherwise uses the control colour.
			base.ReadOnly = true;
			base.BackColor = Color.White;
		}

        [System.ComponentModel.Description("此属性无效")]
        public new bool Multiline
		{
			get { return false; }
		}

        [System.ComponentModel.Description("此属性无效")]
        public new bool ReadOnly
		{
			get { return false; }
		}

        [System.ComponentModel.Description("此属性无效")]
        public new string Text
		{
			get { return base.Text; }
			set { }
		}

        [System.ComponentModel.Description("功能键")]
        public int T_Modifiers
		{
			get
			{
				int nMod = 0;
				if ((m_Modifiers & Keys.Alt) != 0)
					nMod = nMod | (int)KeyModifiers.Alt;
				if ((m_Modifiers & Keys.Control) != 0)
					nMod = nMod | (int)KeyModifiers.Ctrl;
				if ((m_Modifiers & Keys.Shift) != 0)
					nMod = nMod | (int)KeyModifiers.Shift;
				// Either Windows key reads back as Win, but the setter below restores it as LWin
				// only.
				if ((m_Modifiers & Keys.LWin) != 0 || (m_Modifiers & Keys.RWin) != 0)
					nMod = nMod | (int)KeyModifiers.Win;
				return nMod;
			}
			set
			{
				this.m_Modifiers = Keys.None;
				if ((value & (int)KeyModifiers.Alt) != 0)
					m_Modifiers |= Keys.Alt;
				if ((value & (int)KeyModifiers.Ctrl) != 0)
					m_Modifiers |= Keys.Control;
				if ((value & (int)KeyModifiers.Shift) != 0)
					m_Modifiers |= Keys.Shift;
				if ((value & (int)KeyModifiers.Win) != 0)
					m_Modifiers |= Keys.LWin;
				HotkeyValue thk;
				thk = new HotkeyValue(m_Modifiers, m_Key);
				base.Text = thk.ToStr();
			}
		}

		/// <summary>
		/// 热键
		/// </summary>
        [System.ComponentModel.Description("热键按键")]
        public Keys T_Key
		{
			get { return m_Key; }
			set
			{
				m_Key = value;
				HotkeyValue thk = null;
				thk = new HotkeyValue(m_Modifiers, m_Key);
				base.Text = thk.ToStr();
			}
		}

		/// <summary>
		/// 按下
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			HotkeyValue thk = null;
			// A bare Shift, Ctrl or Alt press is stored with no key, so the box shows just the
			// held modifiers until a real key arrives.
			if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu || e.KeyCode == Keys.None)
			{
				thk = new HotkeyValue(e.Modifiers, Keys.None);
			}
			else
			{
				thk = new HotkeyValue(e.Modifiers, e.KeyCode);
			}
			this.m_Modifiers = thk.Modifiers;
			this.m_Key = thk.KeyCode;
			base.Text = thk.ToStr();
            // Marked handled so the text box does not process the key itself.
            e.Handled = true;
			base.OnKeyDown(e);
		}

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
			components = new System.ComponentModel.Container();
		}
    }
}
