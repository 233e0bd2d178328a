/*
 * Drives the galreNo controls, the colour helpers and the colour dialog on real forms under an X
 * server, then checks their text, properties and screen pixels. Input goes through the nested X
 * class. X opens a display connection for each batch of XTest events and then pumps the WinForms
 * message loop, so each assertion after X.Key or X.Click sees those events already handled. Pixel
 * checks copy the screen with X.Shot, so the control must be shown and uncovered. Colours are
 * compared exactly, or through Near (three steps per channel) and Ink (a count of pixels that
 * differ in brightness).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using galreNo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Colours and the colour dialog, the hotkey box, the galreNo controls, each shown on
    /// a form under Xvfb; mouse and keys are real X input (XTest).
    /// </summary>
    public class ControlTests
    {
        [Fact]
        public void ColorHelperConvertsRgbToHsvAndHslAndBack()
        {
            // Hue comes out in degrees, and saturation and value on a 0 to 255 scale: magenta
            // (255,0,255) has hue 300 and full S and V.
            ColorHSV hsv = ColorHelper.RgbToHsv(new ColorRGB(255, 0, 255));
            Assert.Equal((300, 255, 255), (hsv.H, hsv.S, hsv.V));
            hsv = ColorHelper.RgbToHsv(new ColorRGB(0, 255, 0));
            Assert.Equal((120, 255, 255), (hsv.H, hsv.S, hsv.V));
            // A grey has no hue or saturation, so H and S are 0 and lightness is the channel value
            // 128.
            ColorHSL hsl = ColorHelper.RgbToHsl(new ColorRGB(128, 128, 128));
            Assert.Equal((0, 0, 128), (hsl.H, hsl.S, hsl.L));
            // every channel back within rounding, through both spaces; saturated colours have L = 0.5
            foreach (var c in new[] { (255, 0, 0), (0, 255, 0), (0, 0, 255), (128, 128, 128), (0, 128, 255), (200, 120, 40) })
            {
                // Each colour goes RGB to HSV and back, then RGB to HSL and back, and must land
                // within Near's tolerance of three per channel.
                Near(c, ColorHelper.HsvToRgb(ColorHelper.RgbToHsv(new ColorRGB(c.Item1, c.Item2, c.Item3))));
                Near(c, ColorHelper.HslToRgb(ColorHelper.RgbToHsl(new ColorRGB(c.Item1, c.Item2, c.Item3))));
            }
        }

        [Fact]
        public void ColorDialogShowsTheColourOfEachTextForm()
        {
            using (FrmColorConvert frm = new FrmColorConvert())
            {
                frm.Show();
                // The form's icon is expected at the 16-pixel size.
                Assert.Equal(16, frm.Icon.Width);
                // Each case sets the format box to an index, types the text and expects these
                // label background channels. Index 0 takes prefixed forms such as hex, colour
                // names, rgba, hsl and cmyk, and indexes 1 and 2 also read a bare comma list. The
                // rgba alpha 0.5 gives 0.5 × 255 = 127.5, which comes out as 128.
                var cases = new (int format, string text, int a, int r, int g, int b)[]
                {
                    (0, "#FF8000", 255, 255, 128, 0), (0, "Red", 255, 255, 0, 0), (0, "rgb(0, 128, 255)", 255, 0, 128, 255),
                    (0, "rgba(0,128,255,0.5)", 128, 0, 128, 255), (0, "hsl(120,100%,50%)", 255, 0, 255, 0),
                    (0, "hsv(240°,100%,100%)", 255, 0, 0, 255), (0, "xyz(41.24,21.26,1.93)", 255, 255, 0, 0),
                    (0, "yxy(21.26,0.64,0.33)", 255, 255, 0, 0), (0, "cmyk(0,100,100,0)", 255, 255, 0, 0),
                    (1, "0,0,0,100", 255, 0, 0, 0), (2, "xyz(41.24,21.26,1.93)", 255, 255, 0, 0), (2, "41.24,21.26,1.93", 255, 255, 0, 0),
                };
                foreach (var c in cases)
                {
                    // No pump follows the text change, so the label must update synchronously when
                    // the text is set.
                    frm.Controls.OfType<ComboBox>().Single().SelectedIndex = c.format;
                    frm.Controls.OfType<TextBox>().Single().Text = c.text;
                    Assert.Equal("示例", frm.LblColor.Text);
                    Color back = frm.LblColor.BackColor;
                    Assert.Equal(c.a, back.A);
                    // The RGB channels only need to be within three of the expectation, because
                    // conversions through other colour spaces round.
                    Near((c.r, c.g, c.b), new ColorRGB(back.R, back.G, back.B));
                }
            }
        }

        [Fact]
        public void ColorDialogMarksTextThatDoesNotParseAndKeepsTheLastColour()
        {
            using (FrmColorConvert frm = new FrmColorConvert())
            {
                TextBox txt = frm.Controls.OfType<TextBox>().Single();
                // A valid colour comes first, so each bad text after it can be checked against
                // this last good colour.
                txt.Text = "#102030";
                foreach (string bad in new[] { "rgb(1,2)", "rgb(300,0,0)", "rgb(1,2,x)", "lab(1,2,3)", "nocolour" })
                {
                    txt.Text = bad;
                    // Every bad text switches the caption to the error text: too few numbers, a
                    // channel over 255, a non-number, an unknown prefix or no format at all.
                    Assert.Equal("错误", frm.LblColor.Text);
                    // The background keeps #102030, and the caption takes 255 minus each channel:
                    // 0x10, 0x20 and 0x30 become 0xEF, 0xDF and 0xCF.
                    Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), frm.LblColor.BackColor.ToArgb());
                    // the caption is the inverse colour, opaque
                    Assert.Equal(Color.FromArgb(0xEF, 0xDF, 0xCF).ToArgb(), frm.LblColor.ForeColor.ToArgb());
                }
                // A valid text after the failures brings the sample caption back.
                txt.Text = "rgb(1,2,3)";
                Assert.Equal("示例", frm.LblColor.Text);
            }
        }

        [Fact]
        public void HotkeyBoxShowsThePressedCombination()
        {
            using (Form f = new Form())
            {
                RyHotkey hk = new RyHotkey();
                f.Controls.Add(hk);
                f.Show();
                // Clicking the box gives it the focus, so the keys that follow go to it.
                X.Click(hk, new Point(5, 5));
                // X keysym 0xffe3 is Left Control. While only a modifier is held, the box shows it
                // followed by a plus sign.
                X.Key(0xffe3, true);
                Pump();
                Assert.Equal("Ctrl+", hk.Text);
                // 0xffe1 is Left Shift. Then the letter a is pressed and released, and both
                // modifiers are released in reverse order. The box keeps the combination after
                // release and shows the letter in upper case.
                X.Key(0xffe1, true);
                X.Key('a', true);
                X.Key('a', false);
                X.Key(0xffe1, false);
                X.Key(0xffe3, false);
                Pump();
                Assert.Equal("Ctrl+Shift+A", hk.Text);
                // 6 is the modifier code the box stores for the Ctrl with Shift combination
                // pressed above.
                Assert.Equal((6, Keys.A), (hk.T_Modifiers, hk.T_Key));
                // Win alone and with Alt: Win is kept as LWin, which is no Shift
                hk.T_Modifiers = 9;
                // Reading back 9 and then 8 unchanged shows that the setter keeps the Win
                // modifier, both with Alt and alone.
                Assert.Equal(9, hk.T_Modifiers);
                hk.T_Modifiers = 8;
                Assert.Equal(8, hk.T_Modifiers);
            }
        }

        [Fact]
        public void TextBoxEx2ShowsWatermarkWhileEmptyAndDrawsItsBorder()
        {
            using (Form f = new Form())
            {
                TextBoxEx2 box = new TextBoxEx2 { EmptyText = "请输入" };
                Button other = new Button { Top = 50 };
                // the button takes the focus, so the box shows its hint
                f.Controls.Add(other);
                f.Controls.Add(box);
                f.Show();
                Pump();
                // The hint is put into the inner TextBox as grey text, while the control's own
                // Text stays empty.
                TextBox inner = box.Controls.OfType<TextBox>().Single();
                Assert.Equal(("", "请输入", Color.FromArgb(175, 185, 200)), (box.Text, inner.Text, inner.ForeColor));
                using (Bitmap shot = X.Shot(box))
                {
                    // The leftmost pixel halfway down must be the default skin border colour.
                    Assert.Equal(SkinHelp.DefalutBorderColor.ToArgb(), shot.GetPixel(0, box.Height / 2).ToArgb());
                }
                // Setting Text replaces the hint and turns the inner colour black. Clearing it
                // while the box is unfocused puts the hint back.
                box.Text = "abc";
                Assert.Equal(("abc", Color.Black), (inner.Text, inner.ForeColor));
                box.Text = "";
                Assert.Equal("请输入", inner.Text);
            }
        }

        [Fact]
        public void PanelExDrawsARoundedOrASquareBorder()
        {
            using (Form f = new Form())
            {
                // The back colour, border and tile get three distinct colours, so each sampled
                // pixel tells which layer painted it.
                PanelEx pnl = new PanelEx { Size = new Size(100, 50), BackColor = Color.Blue, BorderColor = Color.Red, TileBackColor = Color.Yellow, RoundeStyle = RoundStyle.All };
                f.Controls.Add(pnl);
                f.Show();
                Pump();
                using (Bitmap shot = X.Shot(pnl))
                {
                    // With all corners rounded, pixel (0,0) lies outside the curve and shows the
                    // blue back colour. The top edge midpoint (50,0) is the red border, and the
                    // centre (50,25) is the yellow tile.
                    Assert.Equal(new[] { Color.Blue, Color.Red, Color.Yellow }.Select(c => c.ToArgb()), new[] { shot.GetPixel(0, 0), shot.GetPixel(50, 0), shot.GetPixel(50, 25) }.Select(c => c.ToArgb()));
                }
                // With radius 0 the outline is square, so the border now covers the corner pixel.
                pnl.Radius = 0;
                Pump();
                using (Bitmap shot = X.Shot(pnl))
                {
                    Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(0, 0).ToArgb());
                }
            }
        }

        [Fact]
        public void PicButtonShowsItsLoadingLayerOnClickAndHidesIt()
        {
            using (Form f = new Form())
            using (Bitmap red = new Bitmap(60, 60))
            {
                // A plain red picture makes the overlay's tint measurable.
                using (Graphics g = Graphics.FromImage(red)) { g.Clear(Color.Red); }
                PicButton btn = new PicButton { Image = red, Title = "按钮" };
                int clicks = 0;
                btn.Click += (s, e) => clicks++;
                f.Controls.Add(btn);
                f.Show();
                Pump();
                // The loading layer is a child control of the button and stays hidden until the
                // button is selected.
                ZhLoading layer = btn.Controls.OfType<ZhLoading>().Single();
                Assert.False(layer.Visible);
                // the pointer leaves again: Mono shows and hides the hover layer without end while
                // the pointer rests on the button (the layer gets Enter and Leave at once)
                X.Click(btn, new Point(40, 30), true);
                // One click raises Click once and leaves the button selected.
                Assert.Equal((1, true), (clicks, btn.Selected));
                // Selected is turned off and on again and then pumped, so the layer's state
                // follows the setter rather than the hover events of the click.
                btn.Selected = false;
                btn.Selected = true;
                Pump();
                Assert.Equal((true, btn.Size), (layer.Visible, layer.Size));
                // the layer is white at Alpha 80 over the picture
                using (Bitmap shot = X.Shot(btn))
                {
                    // White at alpha 80 over red keeps red at 255 and raises green and blue from 0
                    // to 255 × 80 / 255 = 80.
                    Color c = shot.GetPixel(40, 30);
                    Near((255, 80, 80), new ColorRGB(c.R, c.G, c.B));
                }
                // Clearing Selected hides the layer at once, with no pump.
                btn.Selected = false;
                Assert.False(layer.Visible);
            }
        }

        [Fact]
        public void MsgUIShowsTitleWithElapsedTimeAndGrowsWithItsText()
        {
            using (Form f = new Form())
            {
                // An AddTime 90 seconds back gives one minute and thirty-some seconds. The prefix
                // check lets the seconds move on while the test runs.
                MsgUI msg = new MsgUI { AddTime = DateTime.Now.AddSeconds(-90), ShowDateTime = true, Title = "新消息" };
                f.Controls.Add(msg);
                f.Show();
                Label title = msg.Controls.OfType<Label>().Single();
                Assert.StartsWith("新消息(1分钟3", title.Text);
                LabelTx text = msg.Controls.OfType<Panel>().Single().Controls.OfType<LabelTx>().Single();
                // The label's height with its first content serves as the one-line unit below.
                int oneLine = text.Height;
                // The long text must make the label at least four one-line heights plus 15 pixels
                // tall, and the control must grow taller than the label.
                msg.Text = string.Concat(Enumerable.Repeat("很长的消息内容", 10)) + "\n末行";
                Assert.True(text.Height >= oneLine * 4 + 5 * 3);
                Assert.True(msg.Height > text.Height);
                msg.ShowDateTime = false;
                // The title is checked only after more than a second and a pump, so turning off
                // ShowDateTime need not change it at once.
                Thread.Sleep(1100);
                Pump();
                Assert.Equal("新消息", title.Text);
            }
        }

        [Fact]
        public void MenusRenderTheirItems()
        {
            using (Form f = new Form())
            {
                MenuStripEx menu = new MenuStripEx();
                menu.Items.Add("文件");
                ToolStripEx tool = new ToolStripEx();
                tool.Items.Add("工具");
                f.Controls.Add(tool);
                f.Controls.Add(menu);
                f.Show();
                Pump();
                foreach (ToolStrip strip in new ToolStrip[] { menu, tool })
                {
                    using (Bitmap shot = X.Shot(strip))
                    {
                        // Each strip's first item must hold more than five pixels of drawn text
                        // inside its bounds.
                        Assert.True(Ink(shot, strip.Items[0].Bounds) > 5);
                    }
                }
            }
            // Show() calls the Windows-only window region and class style APIs, so the context menu
            // is drawn to a bitmap unshown: its own painting (left strip, white area, rounded outline)
            RyContextMenuStrip ctx = new RyContextMenuStrip();
            ctx.Items.Add("复制");
            // The preferred size is applied by hand, because the menu is never shown and so never
            // lays itself out.
            ctx.Size = ctx.GetPreferredSize(Size.Empty);
            using (Bitmap bmp = new Bitmap(ctx.Width, ctx.Height))
            {
                // Pixels are read at x 10 in the middle row, five pixels from the right edge in
                // the middle row, and one pixel below the top in the middle column.
                ctx.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                Assert.IsType<galreNo.ToolStripRenderer>(ctx.Renderer);
                Assert.Equal(new[] { Color.FromArgb(51, 166, 239), Color.White, Color.FromArgb(51, 132, 223) }.Select(c => c.ToArgb()),
                    new[] { bmp.GetPixel(10, ctx.Height / 2), bmp.GetPixel(ctx.Width - 5, ctx.Height / 2), bmp.GetPixel(ctx.Width / 2, 1) }.Select(c => c.ToArgb()));
            }
        }

        [Fact]
        public void FenraRelListsAndSelectsByKey()
        {
            using (Form f = new Form())
            {
                // DropDownList limits the box to its items, so the keys move the selection.
                FenraRel box = new FenraRel { DropDownStyle = ComboBoxStyle.DropDownList };
                box.Items.AddRange(new object[] { "一月", "二月", "三月" });
                box.SelectedIndex = 0;
                f.Controls.Add(box);
                f.Show();
                Pump();
                // open the list, one down, Enter
                X.Click(box, new Point(box.Width - 8, box.Height / 2));
                // 0xff54 and 0xff0d are the X keysyms Down and Return, each pressed and released.
                foreach (int key in new[] { 0xff54, 0xff0d })
                {
                    X.Key(key, true);
                    X.Key(key, false);
                }
                // One step down from the first item selects the second.
                Assert.Equal((1, "二月"), (box.SelectedIndex, box.Text));
                using (Bitmap shot = X.Shot(box))
                {
                    // The top left pixel must be the drawn border colour. The text area, which
                    // leaves out the last 20 pixels where the click above opened the list, must
                    // hold drawn text.
                    Assert.Equal(Color.FromArgb(213, 216, 223).ToArgb(), shot.GetPixel(0, 0).ToArgb());
                    Assert.True(Ink(shot, new Rectangle(2, 2, box.Width - 20, box.Height - 4)) > 5);
                }
            }
        }

        [Fact]
        public void ChinaCalendarMovesMonthAndRaisesClickOnADay()
        {
            using (Form f = new Form { Size = new Size(700, 500) })
            {
                // 10 February also exists in March, so the month step can keep the day number.
                ChinaCalendar cal = new ChinaCalendar { DateTime = new DateTime(2024, 2, 10) };
                List<DateTime> clicked = new List<DateTime>();
                cal.OnClickItem += (s, dt) => clicked.Add(dt);
                f.Controls.Add(cal);
                f.Show();
                Pump();
                // The month buttons sit one level down inside a child container and are found by
                // their arrow text.
                Button next = cal.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<Button>()).Single(b => b.Text == "▶");
                next.PerformClick();
                // One month forward keeps the day of the month.
                Assert.Equal(new DateTime(2024, 3, 10), cal.DateTime);
                // March 2024 begins on a Friday; the grid starts on Monday 26 February
                Control day = cal.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).Where(c => c.GetType().Name == "LunarDay").ElementAt(14);
                // Cells count from Monday 26 February: 26 to 29 February are cells 0 to 3 and 1
                // March is cell 4, so cell 14 is 11 March.
                X.Click(day, new Point(day.Width / 2, day.Height / 2));
                // The month step itself raised OnClickItem with 10 March before the day click
                // added 11 March.
                Assert.Equal(new[] { new DateTime(2024, 3, 10), new DateTime(2024, 3, 11) }, clicked);
            }
        }

        /// <summary>
        /// Ten rounds of message handling with 20 ms sleeps, about 200 ms in all, give X events and
        /// repaints time to arrive and be processed.
        /// </summary>
        static void Pump()
        {
            for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(20); }
        }

        /// <summary>
        /// Passes when every channel differs by at most 3; the failure message shows both triples.
        /// </summary>
        static void Near((int r, int g, int b) want, ColorRGB got)
        {
            Assert.True(Math.Abs(want.r - got.R) <= 3 && Math.Abs(want.g - got.G) <= 3 && Math.Abs(want.b - got.B) <= 3, want + " != " + (got.R, got.G, got.B));
        }

        /// <summary>
        /// Pixels in rect that stand out from its top left pixel: drawn text.
        /// </summary>
        static int Ink(Bitmap bmp, Rectangle rect)
        {
            // The top left pixel stands for the background, and a brightness difference over 0.3
            // from it counts as ink.
            float back = bmp.GetPixel(rect.Left, rect.Top).GetBrightness();
            int n = 0;
            // The right and bottom bounds are clamped to the bitmap, so a rectangle larger than
            // the shot never reads outside it.
            for (int x = rect.Left; x < Math.Min(rect.Right, bmp.Width); x++)
                for (int y = rect.Top; y < Math.Min(rect.Bottom, bmp.Height); y++)
                    if (Math.Abs(bmp.GetPixel(x, y).GetBrightness() - back) > 0.3f) n++;
            return n;
        }

        /// <summary>
        /// Real X input through the XTest extension of the X server, and screen shots.
        /// </summary>
        static class X
        {
            [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
            [DllImport("libX11.so.6")] static extern uint XKeysymToKeycode(IntPtr display, IntPtr keysym);
            [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, ulong delay);
            [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
            [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);

            static void Send(Action<IntPtr> events)
            {
                // A new connection is opened for each batch. Closing it flushes the queued fake
                // events to the server, and the pump afterwards lets the form handle them.
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                events(display);
                XCloseDisplay(display);
                Pump();
            }

            public static void Key(int keysym, bool press)
            {
                // The keysym is first mapped to the server's keycode, because XTest sends
                // keycodes. A delay of 0 sends the event at once.
                Send(d => XTestFakeKeyEvent(d, XKeysymToKeycode(d, (IntPtr)keysym), press, 0));
            }

            /// <summary>
            /// With thenAway set, the pointer moves to a fixed far point after the click, so it no
            /// longer rests on the control.
            /// </summary>
            public static void Click(Control c, Point at, bool thenAway = false)
            {
                Point p = c.PointToScreen(at);
                Send(d =>
                {
                    // Screen -1 means the current screen. Button 1 is the left button, pressed and
                    // then released.
                    XTestFakeMotionEvent(d, -1, p.X, p.Y, 0);
                    XTestFakeButtonEvent(d, 1, true, 0);
                    XTestFakeButtonEvent(d, 1, false, 0);
                    if (thenAway) { XTestFakeMotionEvent(d, -1, 1270, 1010, 0); }
                });
            }

            public static Bitmap Shot(Control c)
            {
                // The bitmap is a copy of the screen, so the control must be shown, pumped and not
                // covered. The caller disposes it.
                Bitmap bmp = new Bitmap(c.Width, c.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(c.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                }
                return bmp;
            }
        }
    }
}
