namespace quadaDex.sType
{
    /// <summary>
    /// 水印位置
    /// </summary>
    public enum WatermarkPosition
    {
        TopLeftCorner,
        TopCenter,
        TopRightCorner,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeftCorner,
        BottomCenter,
        BottomRightCorner,
        /// <summary>
        /// 斜向平铺满整张图片
        /// </summary>
        FullScreenTile
    }
    /// <summary>
    /// 改变尺寸时以宽或高为准
    /// </summary>
    public enum ResizeMode
    {
        WidthFirst,
        HeightFirst
    }
    /// <summary>
    /// 文件头前两个字节的十进制数字连在一起得到的值
    /// </summary>
    public enum FileExtension
    {
        /// <summary>
        /// 无法识别的文件
        /// </summary>
        VALIDFILE = 0,
        /// <summary>
        /// "RIFF....WEBP" 开头的 'R'(82)、'I'(73)
        /// </summary>
        WebP = 8273
    }
}
