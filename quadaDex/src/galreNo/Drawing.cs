/*
 * Builds a closed GraphicsPath for a rectangle whose chosen corners are rounded with quarter arcs
 * of the given radius. The returned path is new on each call, and the caller disposes it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace galreNo
{
    /// <summary>
    /// 绘图辅助
    /// </summary>
    public static class Drawing
    {
        /// <summary>
        /// 创建圆角矩形路径,roundStyle指定哪些角是圆角,correction为true时右下边缩进1像素
        /// </summary>
        public static GraphicsPath CreatePath(Rectangle rect, int radius, RoundStyle roundStyle, bool correction)
        {
            GraphicsPath path = new GraphicsPath();
            // Rectangle.Right and Bottom lie one pixel past the last column and row. The
            // correction pulls both in by 1 so that a 1-pixel outline drawn on the path stays
            // inside rect.
            int fix = correction ? 1 : 0;
            int d = radius * 2;
            int right = rect.Right - fix;
            int bottom = rect.Bottom - fix;
            if (radius <= 0 || roundStyle == RoundStyle.None)
            {
                path.AddRectangle(new Rectangle(rect.X, rect.Y, rect.Width - fix, rect.Height - fix));
                return path;
            }
            // Corners are added clockwise from the top-left, each arc inside a d by d box with d =
            // 2 × radius. With radius 5 on (0,0,100,40), the top-right box starts at x 90 and the
            // bottom-right box at (90,30). A square corner is a zero-length line at the corner
            // point, so the next segment connects there.
            if ((roundStyle & RoundStyle.TopLeft) != 0) { path.AddArc(rect.X, rect.Y, d, d, 180, 90); }
            else { path.AddLine(rect.X, rect.Y, rect.X, rect.Y); }
            if ((roundStyle & RoundStyle.TopRight) != 0) { path.AddArc(right - d, rect.Y, d, d, 270, 90); }
            else { path.AddLine(right, rect.Y, right, rect.Y); }
            if ((roundStyle & RoundStyle.BottomRight) != 0) { path.AddArc(right - d, bottom - d, d, d, 0, 90); }
            else { path.AddLine(right, bottom, right, bottom); }
            if ((roundStyle & RoundStyle.BottomLeft) != 0) { path.AddArc(rect.X, bottom - d, d, d, 90, 90); }
            else { path.AddLine(rect.X, bottom, rect.X, bottom); }
            path.CloseFigure();
            return path;
        }
    }
}
