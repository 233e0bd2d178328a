/*
 * Image formats available for saving; Bmp, the first member, is the default value.
 */
namespace quadaDex.Pram
{
    /// <summary>
    /// 图片保存格式
    /// </summary>
    public enum ImageType
    {
        Bmp,
        Jpeg,
        Gif,
        Tiff,
        Png
    }
}
