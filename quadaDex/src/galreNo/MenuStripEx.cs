/*
 * A MenuStrip whose window procedure can drop mouse-move messages while its form lacks focus. It
 * can also turn an activate-and-discard mouse activation into plain activation, so the first click
 * on an inactive form both activates it and reaches the menu.
 */
using System;
using System.Windows.Forms;

namespace galreNo
{
    public class MenuStripEx : MenuStrip
    {
        private bool clickThrough = false;
        // if set, ignore WM_MOUSEMOVE completely when not in focus.
        private bool suppressHighlighting = true;

        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }
        public bool SuppressHighlighting
        {
            get { return this.suppressHighlighting; }
            set { this.suppressHighlighting = value; }
        }

        //---------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            // The move is discarded before the base sees it, so items do not hover-highlight while
            // the top-level form is inactive.
            if (m.Msg == WinConst.WM_MOUSEMOVE && this.suppressHighlighting &&
                    !this.TopLevelControl.ContainsFocus)
                return;

            base.WndProc(ref m);

            // The result is rewritten only after the base has set it, and only when the base asked
            // for the click to be eaten.
            if (m.Msg == WinConst.WM_MOUSEACTIVATE && this.clickThrough &&
                    m.Result == (IntPtr)WinConst.MA_ACTIVATEANDEAT)
                m.Result = (IntPtr)WinConst.MA_ACTIVATE;
        }
    }
}
