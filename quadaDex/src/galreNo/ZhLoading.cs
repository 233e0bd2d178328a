/*
 * Lays a loading overlay over another control: ShowLoad moves it onto the target's parent with the
 * same bounds and raises it to the top, and HideLoad hides it. In transparent mode the background
 * is built by painting the parent and every sibling beneath the overlay into its own surface, then
 * adding a BackColor wash at Alpha opacity. The loading image is drawn centred, and ImageAnimator
 * frame callbacks from another thread become repaints on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galreNo
{
    /// <summary>
    /// 加载遮罩:盖在控件上的一层,IsTransparent时按Alpha半透明显示下层内容,中间显示加载图片(可为动画GIF)
    /// </summary>
    [ToolboxBitmap(typeof(Control))]
    [Description("加载遮罩控件")]
    public class ZhLoading : Control
    {
        public ZhLoading()
        {
            // UserPaint with AllPaintingInWmPaint routes all drawing through the two paint
            // overrides, double buffering hides the multi-step compositing, and ResizeRedraw
            // repaints on each size change.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        private int _Alpha = 125;
        /// <summary>
        /// 遮罩底色的不透明度(0-255),IsTransparent为true时有效
        /// </summary>
        [Description("遮罩不透明度(0-255)")]
        public int Alpha
        {
            get { return _Alpha; }
            // Used as the alpha of the wash brush; 125 of 255 gives a wash of about 49% opacity.
            set { _Alpha = value; Invalidate(); }
        }

        private bool _IsTransparent = true;
        /// <summary>
        /// 是否透出下层内容
        /// </summary>
        [Description("是否半透明")]
        public bool IsTransparent
        {
            get { return _IsTransparent; }
            set { _IsTransparent = value; Invalidate(); }
        }

        /// <summary>
        /// 要遮住的控件,为null时按自身位置和大小显示
        /// </summary>
        [Description("要遮住的控件")]
        public Control ByControl { get; set; }

        private Image _LoadingImage = null;
        /// <summary>
        /// 中间显示的加载图片
        /// </summary>
        [Description("加载图片")]
        public Image LoadingImage
        {
            get { return _LoadingImage; }
            set
            {
                // The old image's frame callback is removed before the field changes, otherwise it
                // would keep firing for an image no longer drawn.
                StopAnimate();
                _LoadingImage = value;
                if (Visible) { StartAnimate(); }
                Invalidate();
            }
        }

        /// <summary>
        /// 显示遮罩
        /// </summary>
        public void ShowLoad()
        {
            if (ByControl != null)
            {
                // 放到被遮控件的父控件上,与其位置大小相同
                Parent = ByControl.Parent;
                Bounds = ByControl.Bounds;
            }
            StartAnimate();
            Visible = true;
            // BringToFront gives the overlay child index 0, which OnPaintBackground uses to decide
            // which siblings lie beneath it.
            BringToFront();
        }

        /// <summary>
        /// 隐藏遮罩
        /// </summary>
        public void HideLoad()
        {
            StopAnimate();
            Visible = false;
        }

        private void StartAnimate()
        {
            // CanAnimate is true only for images with several timed frames; a still image is just
            // drawn.
            if (_LoadingImage != null && ImageAnimator.CanAnimate(_LoadingImage)) { ImageAnimator.Animate(_LoadingImage, Image_FrameChanged); }
        }

        private void StopAnimate()
        {
            if (_LoadingImage != null) { ImageAnimator.StopAnimate(_LoadingImage, Image_FrameChanged); }
        }

        private void Image_FrameChanged(object sender, EventArgs e)
        {
            // 动画在其他线程通知换帧
            if (IsHandleCreated) { BeginInvoke(new MethodInvoker(Invalidate)); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!_IsTransparent || Parent == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            // 先画父控件和Z序在下面的兄弟控件,再盖上按Alpha透明的底色和背景图
            var state = e.Graphics.Save();
            // Shifting by the overlay's position maps parent coordinates onto this surface: with
            // the overlay at (30, 30), the parent's point (30, 30) lands at (0, 0).
            e.Graphics.TranslateTransform(-Left, -Top);
            PaintEventArgs pe = new PaintEventArgs(e.Graphics, Bounds);
            InvokePaintBackground(Parent, pe);
            InvokePaint(Parent, pe);
            e.Graphics.Restore(state);
            // Lower indexes are nearer the front, so siblings with a higher index are beneath the
            // overlay; looping from the back-most one lets nearer siblings paint over farther
            // ones.
            for (int i = Parent.Controls.Count - 1; i > Parent.Controls.GetChildIndex(this); i--)
            {
                Control c = Parent.Controls[i];
                if (!c.Visible || !c.Bounds.IntersectsWith(Bounds)) { continue; }
                using (Bitmap bmp = new Bitmap(c.Width, c.Height))
                {
                    c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
                    // A sibling at (50, 40) under an overlay at (30, 30) is drawn at (20, 10).
                    e.Graphics.DrawImage(bmp, c.Left - Left, c.Top - Top);
                }
            }
            using (SolidBrush b = new SolidBrush(Color.FromArgb(_Alpha, BackColor)))
            {
                e.Graphics.FillRectangle(b, ClientRectangle);
            }
            if (BackgroundImage != null) { e.Graphics.DrawImage(BackgroundImage, ClientRectangle); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_LoadingImage != null)
            {
                // Advances the image to the frame due now, so each callback-driven repaint shows
                // the next frame.
                ImageAnimator.UpdateFrames(_LoadingImage);
                // Integer centring: a 32-pixel image in a 200-pixel overlay starts at x = 84; a
                // larger image gets a negative offset and is cut on both sides.
                e.Graphics.DrawImage(_LoadingImage, (Width - _LoadingImage.Width) / 2, (Height - _LoadingImage.Height) / 2, _LoadingImage.Width, _LoadingImage.Height);
            }
        }
    }
}
