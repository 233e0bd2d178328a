/*
 * Bit flags naming which corners of a rectangle are rounded. The side members combine two corners
 * and All is 15, so CreatePath tests each corner bit on its own.
 */
using System;

namespace galreNo
{
    /// <summary>
    /// 圆角的位置
    /// </summary>
    [Flags]
    public enum RoundStyle
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        Top = TopLeft | TopRight,
        Bottom = BottomLeft | BottomRight,
        Left = TopLeft | BottomLeft,
        Right = TopRight | BottomRight,
        All = Top | Bottom
    }
}
