/*
 * A small dialog that previews a colour typed as text. Each text change is lowercased, wrapped in
 * cmyk(...) or xyz(...) when that format is selected, and parsed by AutoColor. AutoColor tries
 * HTML colour syntax first and then the notation(arguments) forms, converting through ColorHelper
 * to set LblColor's background. The caption shows 示例 after a successful parse and 错误 after a
 * failed one, and its text colour follows the inverted background. The OK button only sets
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using quadaDex;

namespace galreNo
{
    public class FrmColorConvert : Form
    {
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox CbbFormat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TxtColor;
        /// <summary>
        /// Public, so code holding the form can read the last successfully parsed colour from its
        /// BackColor.
        /// </summary>
        public System.Windows.Forms.Label LblColor;
        private System.ComponentModel.IContainer components = null;

        public FrmColorConvert()
        {
            InitializeComponent();
            // Starts the caption as the inverse of the form's background;
            // LblColor_BackColorChanged takes over once a colour is parsed.
            this.LblColor.ForeColor = Color.FromArgb(255 - this.BackColor.R, 255 - this.BackColor.G, 255 - this.BackColor.B);
            // Index 0 is the auto-detect entry, so typed text is parsed as is until another format
            // is chosen.
            this.CbbFormat.SelectedIndex = 0;
        }

        private void LblColor_BackColorChanged(object sender, EventArgs e)
        {
            // Inverts the colour only, so the caption stays opaque.
            LblColor.ForeColor = Color.FromArgb(255 - LblColor.BackColor.R, 255 - LblColor.BackColor.G, 255 - LblColor.BackColor.B);
        }

        private void TxtColor_TextChanged(object sender, EventArgs e)
        {
            // Lowercasing lets the lower-case notation names in AutoColor match input such as
            // RGB(1,2,3).
            string txt = this.TxtColor.Text.ToLower();
            // The cases must match the CbbFormat item texts; any other text does nothing.
            switch (this.CbbFormat.Text)
            {
                case "自动识别":
                    AutoColor(txt);
                    break;
                case "CMYK":
                    // Bare numbers such as 0,100,100,0 become cmyk(0,100,100,0); text that already
                    // starts with the prefix is passed unchanged.
                    if (txt.IndexOf("cmyk(") == 0) AutoColor(txt);
                    else AutoColor("cmyk(" + txt + ")");
                    break;
                case "XYZ":
                    if (txt.IndexOf("xyz(") == 0) AutoColor(txt);
                    else AutoColor("xyz(" + txt + ")");
                    break;
                default:
                    break;
            }
        }

        private void AutoColor(string color_text)
        {
            bool convert = false;
            try
            {
                // ColorTranslator.FromHtml reads forms such as #ff8000 and colour names and throws
                // on text it cannot read, which falls through to the notation parser below.
                this.LblColor.BackColor = ColorTranslator.FromHtml(color_text);
                this.LblColor.Text = "示例";
                convert = true;
            }
            catch
            {
                try
                {
                    string notation = color_text.GetStr("", "(");
                    string argsText = color_text.GetStr("(", ")");
                    // Arguments are split on commas, and each case checks the count before
                    // converting.
                    string[] strs = argsText.Split(',');
                    switch (notation)
                    {
                        case "rgb":
                            if (strs.Length == 3 && strs[0].IsInt() && strs[1].IsInt() && strs[2].IsInt())
                            {
                                this.LblColor.BackColor = Color.FromArgb(strs[0].ToInt(), strs[1].ToInt(), strs[2].ToInt());
                                convert = true;
                            }
                            break;
                        case "rgba":
                            double alpha;
                            if (strs.Length == 4 && strs[0].IsInt() && strs[1].IsInt() && strs[2].IsInt() && double.TryParse(strs[3], out alpha))
                            {
                                // Alpha is a 0..1 fraction scaled to 0..255, e.g. 0.5 gives 127.5
                                // before ToInt. Values outside 0..255 make Color.FromArgb throw,
                                // and the outer catch reports that as an error.
                                this.LblColor.BackColor = Color.FromArgb((strs[3].ToDouble() * 255).ToInt(), strs[0].ToInt(), strs[1].ToInt(), strs[2].ToInt());
                                convert = true;
                            }
                            break;
                        case "hsl":
                            if (strs.Length == 3)
                            {
                                string sText = strs[1].Trim();
                                string lText = strs[2].Trim();
                                // Saturation and lightness accept a 0..1 fraction or a percentage.
                                // 0.5 becomes (127.5).ToInt(), while 50% becomes 12750 and is then
                                // divided by 100 to 127.5.
                                double s = (sText.TrimEnd('%').ToDouble() * 255).ToInt();
                                if (sText.EndsWith("%")) s /= 100;
                                double l = (lText.TrimEnd('%').ToDouble() * 255).ToInt();
                                if (lText.EndsWith("%")) l /= 100;
                                // A trailing degree sign on the hue is dropped, so
                                // hsl(30°,100%,50%) is accepted.
                                ColorHSL hsl = new ColorHSL(strs[0].Trim().TrimEnd('°').ToInt(), s.ToInt(), l.ToInt());
                                ColorRGB rgb = ColorHelper.HslToRgb(hsl);
                                this.LblColor.BackColor = Color.FromArgb(rgb.R, rgb.G, rgb.B);
                                convert = true;
                            }
                            break;
                        case "hsv":
                            if (strs.Length == 3)
                            {
                                string sText = strs[1].Trim();
                                string vText = strs[2].Trim();
                                // S and V are parsed the same way as in the hsl case.
                                double s = (sText.TrimEnd('%').ToDouble() * 255).ToInt();
                                if (sText.EndsWith("%")) s /= 100;
                                double v = (vText.TrimEnd('%').ToDouble() * 255).ToInt();
                                if (vText.EndsWith("%")) v /= 100;
                                ColorHSV hsv = new ColorHSV(strs[0].Trim().TrimEnd('°').ToInt(), s.ToInt(), v.ToInt());
                                ColorRGB rgb = ColorHelper.HsvToRgb(hsv);
                                this.LblColor.BackColor = Color.FromArgb(rgb.R, rgb.G, rgb.B);
                                convert = true;
                            }
                            break;
                        case "xyz":
                            if (strs.Length == 3)
                            {
                                // Values use ColorHelper's 0..100 scale, so white is about
                                // xyz(95.05,100,108.9).
                                ColorRGB rgb = ColorHelper.XYZ2RGB(strs[0].Trim().ToDouble(), strs[1].Trim().ToDouble(), strs[2].Trim().ToDouble());
                                this.LblColor.BackColor = Color.FromArgb(rgb.R, rgb.G, rgb.B);
                                convert = true;
                            }
                            break;
                        case "yxy":
                            if (strs.Length == 3)
                            {
                                // Arguments are in Y, x, y order.
                                ColorRGB rgb = ColorHelper.Yxy2RGB(strs[0].Trim().ToDouble(), strs[1].Trim().ToDouble(), strs[2].Trim().ToDouble());
                                this.LblColor.BackColor = Color.FromArgb(rgb.R, rgb.G, rgb.B);
                                convert = true;
                            }
                            break;
                        case "cmyk":
                            if (strs.Length == 4)
                            {
                                // All four values are percentages, e.g. cmyk(0,100,100,0) is red.
                                ColorRGB rgb = ColorHelper.CMYK2RGB(strs[0].ToDouble(), strs[1].ToDouble(), strs[2].ToDouble(), strs[3].ToDouble());
                                this.LblColor.BackColor = Color.FromArgb(rgb.R, rgb.G, rgb.B);
                                convert = true;
                            }
                            break;
                        default:
                            break;
                    }
                    // On failure only the caption changes, so the swatch keeps the last colour
                    // that parsed.
                    if (!convert) ErrorColor();
                    else this.LblColor.Text = "示例";
                }
                catch { ErrorColor(); }
            }
        }

        private void ErrorColor()
        {
            this.LblColor.Text = "错误";
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Closes the form when it was opened with ShowDialog; no conversion happens here.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three CbbFormat item texts must match the case labels in TxtColor_TextChanged. Only
        /// TxtColor.TextChanged, LblColor.BackColorChanged and BtnOK.Click are wired, so changing
        /// the format alone does not re-parse the text.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmColorConvert));
            this.BtnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.CbbFormat = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TxtColor = new System.Windows.Forms.TextBox();
            this.LblColor = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // BtnOK
            // 
            this.BtnOK.Location = new System.Drawing.Point(75, 110);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(107, 36);
            this.BtnOK.TabIndex = 0;
            this.BtnOK.Text = "转换";
            this.BtnOK.UseVisualStyleBackColor = true;
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "格式";
            // 
            // CbbFormat
            // 
            this.CbbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CbbFormat.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CbbFormat.FormattingEnabled = true;
            this.CbbFormat.Items.AddRange(new object[] {
            "自动识别",
            "CMYK",
            "XYZ"});
            this.CbbFormat.Location = new System.Drawing.Point(49, 6);
            this.CbbFormat.Name = "CbbFormat";
            this.CbbFormat.Size = new System.Drawing.Size(196, 22);
            this.CbbFormat.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "颜色";
            // 
            // TxtColor
            // 
            this.TxtColor.Location = new System.Drawing.Point(49, 34);
            this.TxtColor.Name = "TxtColor";
            this.TxtColor.Size = new System.Drawing.Size(196, 21);
            this.TxtColor.TabIndex = 4;
            this.TxtColor.TextChanged += new System.EventHandler(this.TxtColor_TextChanged);
            // 
            // LblColor
            // 
            this.LblColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LblColor.Location = new System.Drawing.Point(90, 58);
            this.LblColor.Name = "LblColor";
            this.LblColor.Size = new System.Drawing.Size(77, 49);
            this.LblColor.TabIndex = 5;
            this.LblColor.Text = "示例";
            this.LblColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LblColor.BackColorChanged += new System.EventHandler(this.LblColor_BackColorChanged);
            // 
            // FrmColorConvert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(257, 153);
            this.Controls.Add(this.LblColor);
            this.Controls.Add(this.TxtColor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CbbFormat);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BtnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmColorConvert";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "颜色转换";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
