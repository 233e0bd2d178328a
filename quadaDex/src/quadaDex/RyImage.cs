/*
 * Static GDI+ image helpers for loading, inspecting, rotating, resizing, watermarking, saving and
 * icon conversion. Loading reads the first two bytes of the data to choose between the WebP
 * decoder and GDI+. Saving looks up an encoder by MIME type and passes a single quality parameter.
 * The resize overloads all end in one ReSize, which builds a canvas with the target aspect ratio
 * through CropOrFill and then scales it with Zoom. The watermark overloads end in an image worker
 * and a text worker that share the same sizing and placement helpers, and the transforming methods
 * return new images that the caller must dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using quadaDex;
using quadaDex.sType;
using Image = System.Drawing.Image;
using Path = System.IO.Path;

namespace quadaDex
{

    public static class RyImage
    {
        /// <summary>
        /// Builds the one-entry parameter set that every save in this class passes. The default of
        /// 100 is the value used when a caller gives no quality.
        /// </summary>
        private static EncoderParameters GetEncoderParameters(long quality = 100)
        {
            var encoder = Encoder.Quality;
            EncoderParameter encoderParameter;
            var myEncoderParameters = new EncoderParameters(1);
            encoderParameter = new EncoderParameter(encoder, quality);
            myEncoderParameters.Param[0] = encoderParameter;
            return myEncoderParameters;
        }

        /// <summary>
        /// Searches the installed GDI+ encoders one by one for an exact MIME string match and
        /// returns the first match.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            var encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }

            // Null here means no installed encoder has that MIME type, and the value is passed
            // straight on to Image.Save.
            return null;
        }
        private static ImageCodecInfo GetEncoderInfo(Pram.ImageType type)
        {
            // Starts as JPEG, so any ImageType value the switch does not list falls back to the
            // JPEG encoder.
            string MIME = "image/jpeg";
            switch (type)
            {
                case Pram.ImageType.Bmp:
                    MIME = "image/bmp";
                    break;
                case Pram.ImageType.Jpeg:
                    MIME = "image/jpeg";
                    break;
                case Pram.ImageType.Gif:
                    MIME = "image/gif";
                    break;
                case Pram.ImageType.Tiff:
                    MIME = "image/tiff";
                    break;
                case Pram.ImageType.Png:
                    MIME = "image/png";
                    break;
            }
            return GetEncoderInfo(MIME);
        }
     
        /// <summary>
        /// Identifies a file by its first two bytes. Each byte is written as decimal text and the
        /// two texts are joined, then the result is matched against FileExtension, with VALIDFILE
        /// as the fallback for every failure.
        /// </summary>
        public static FileExtension CheckImgFile(string fileName)
        {
            // The stream is opened outside the try, so a missing or locked file throws to the
            // caller instead of giving VALIDFILE.
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            string signature = "";
            FileExtension fileExtension;
            try
            {
                Byte buffer;
                buffer = br.ReadByte();
                // Each byte becomes its decimal text with no separator; for example, bytes 1 and
                // 23 give the signature "123".
                signature = signature + buffer.ToString();
                buffer = br.ReadByte();
                signature = signature + buffer.ToString();
                try
                {
                    // Enum.Parse reads a digit string as the enum's numeric value, so the
                    // concatenated digits select the member with that value.
                    fileExtension = (FileExtension)Enum.Parse(typeof(FileExtension), signature);
                }
                catch
                {
                    // A signature that Enum.Parse rejects is reported as VALIDFILE rather than
                    // thrown.
                    fileExtension = FileExtension.VALIDFILE;
                }                
            }
            catch { fileExtension = FileExtension.VALIDFILE; }
            finally
            {
                // Closes the file and the reader whether or not the two reads succeeded. A file
                // shorter than two bytes makes ReadByte throw, and the outer catch turns that into
                // VALIDFILE.
                if (fs != null)
                {
                    fs.Close();
                    br.Close();
                }
            }
            return fileExtension;
        }

        /// <summary>
        /// Does the same signature check as the file overload on bytes already in memory, for
        /// example a downloaded body.
        /// </summary>
        public static FileExtension CheckImgFile(byte[] bytes)
        {
            string signature = "";
            FileExtension fileExtension;

            try
            {
               
                    // Arrays of two bytes or fewer are reported as VALIDFILE without being
                    // examined, so exactly two bytes also take this path.
                    if (bytes.Length <= 2)
                        return FileExtension.VALIDFILE;
                    else
                    {
                        Byte buffer;
                        buffer = bytes[0];
                        signature = signature + buffer.ToString();
                        buffer = bytes[1];
                        signature = signature + buffer.ToString();
                        try
                        {
                            fileExtension = (FileExtension)Enum.Parse(typeof(FileExtension), signature);
                        }
                        catch
                        {
                            fileExtension = FileExtension.VALIDFILE;
                        }
                    }                
                    
            }
            catch { fileExtension = FileExtension.VALIDFILE; }
            finally
            {             
            }
            return fileExtension;
        }
        /// <summary>
        /// Loads an image from a URL or a local path and decodes WebP through the WebP class. For
        /// any failure it returns null instead of throwing.
        /// </summary>
        public static Image LoadPic(string url)
        {
            // Any input for which IndexOfEx finds "http" at position 0 takes the download branch;
            // everything else is treated as a file path.
            if (url.IndexOfEx("http") == 0)
            {
                Image img = null;
                try
                {
                    System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                    using System.Net.WebResponse response = request.GetResponse();
                    byte[] bytes = null;
                    using (var ms = new MemoryStream())
                    {
                        // The whole response body is buffered first, because the signature check
                        // needs the leading bytes and the decoders need the full array.
                        response.GetResponseStream().CopyTo(ms, 1024);
                        bytes = ms.ToArray();
                        // The signature decides the decoder: WebP data goes to the WebP class, and
                        // all other data goes to GDI+.
                        FileExtension fileEx = CheckImgFile(bytes);
                        if (fileEx == FileExtension.WebP)
                        {
                            using (var webP = new WebP())
                            {
                                img = webP.Decode(bytes);
                            }
                        }
                        else
                        {
                            // GDI+ reads from the stream for as long as the image lives, so the
                            // image gets a stream of its own that is not disposed here.
                            img = Image.FromStream(new MemoryStream(bytes));
                        }
                    }
                }
                catch { }
                // Stays null if the request, the download or the decoding threw, because the empty
                // catch swallows the error.
                return img;
            }
            else
            {
                // A missing file returns null before anything is opened.
                if (!File.Exists(url)) return null;
                try
                {

                    // This opens the file a second time just to read its two signature bytes; the
                    // full contents are then read separately below.
                    var type = CheckImgFile(url);

                    FileStream fs = new FileStream(url, FileMode.Open, FileAccess.Read);
       
                    byte[] bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    fs.Close();

                    // The memory stream is not disposed, for the same reason given for the
                    // downloaded image: GDI+ keeps reading from it while the image is alive.
                    MemoryStream ms = new MemoryStream(bytes);
                    if (type == FileExtension.WebP)
                    {
                        using (var webP = new WebP())
                        {
                            return webP.Decode(bytes);
                        }
                    }
                    else
                    {
                        return Image.FromStream(ms);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }



        }
        /// <summary>
        /// Saves at the maximum quality of 100 by forwarding to the Bitmap overload that takes an
        /// explicit quality.
        /// </summary>
        public static void SaveHighQualityImage(this System.Drawing.Bitmap m, string path, Pram.ImageType type)
        {
            SaveHighQualityImage(m, path, type, 100);
        }
        /// <summary>
        /// Unlike the Image overload, this one does not create the target directory, so the folder
        /// must already exist.
        /// </summary>
        public static void SaveHighQualityImage(this System.Drawing.Bitmap m, string path, Pram.ImageType type, int quality)
        {
            m.Save(path, GetEncoderInfo(type), GetEncoderParameters(quality));
        }
        /// <summary>
        /// Writes into a caller-owned memory stream at quality 100. The stream is not rewound
        /// afterwards.
        /// </summary>
        public static void SaveHighQualityImage(this System.Drawing.Bitmap m, System.IO.MemoryStream ms, Pram.ImageType type)
        {
            SaveHighQualityImage(m, ms, type, 100);
        }
        public static void SaveHighQualityImage(this System.Drawing.Bitmap m, System.IO.MemoryStream ms, Pram.ImageType type, int quality)
        {
            m.Save(ms, GetEncoderInfo(type), GetEncoderParameters(quality));
        }

        public static void SaveHighQualityImage(this System.Drawing.Image m, string path, Pram.ImageType type)
        {
            SaveHighQualityImage(m, path, type, 100);
        }
        /// <summary>
        /// Creates the target folder first if it is missing, then saves with the encoder for the
        /// given type.
        /// </summary>
        public static void SaveHighQualityImage(this System.Drawing.Image m, string path, Pram.ImageType type, int quality)
        {
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(path)))
            {
                RyFiles.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            }
            m.Save(path, GetEncoderInfo(type), GetEncoderParameters(quality));
        }
        public static bool SaveHighQualityImage(this System.Drawing.Bitmap m, string path)
        {
            // The cast makes the call bind to the Image overload below; without it, the call would
            // resolve back to this Bitmap method and recurse.
            return SaveHighQualityImage((System.Drawing.Image)m, path);
        }
        /// <summary>
        /// Picks the encoder from the file extension and always uses quality 100. It returns true
        /// only when one of the five listed extensions matched.
        /// </summary>
        public static bool SaveHighQualityImage(this System.Drawing.Image m, string path)
        {
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(path)))
            {
                RyFiles.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            }
            Pram.ImageType type = Pram.ImageType.Png;
            // Lower-casing lets ".PNG" and ".png" match the same case.
            string ex = System.IO.Path.GetExtension(path).ToLower();
            switch (ex)
            {
                case ".png":
                    m.Save(path, GetEncoderInfo(type), GetEncoderParameters());
                    break;
                case ".jpg":
                    type = Pram.ImageType.Jpeg;
                    m.Save(path, GetEncoderInfo(type), GetEncoderParameters());
                    break;
                case ".bmp":
                    type = Pram.ImageType.Bmp;
                    m.Save(path, GetEncoderInfo(type), GetEncoderParameters());
                    break;
                case ".gif":
                    type = Pram.ImageType.Gif;
                    m.Save(path, GetEncoderInfo(type), GetEncoderParameters());
                    break;
                case ".tif":
                    type = Pram.ImageType.Tiff;
                    m.Save(path, GetEncoderInfo(type), GetEncoderParameters());
                    break;
                // Other extensions, such as ".jpeg" or ".tiff", return false without saving,
                // although the directory has already been created.
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rotates by a whole number of degrees onto a new bitmap that is sized to the rotated
        /// bounding box, with the source centred on it. Pixels outside the drawn image stay
        /// transparent.
        /// </summary>
        public static Bitmap Rotate(this Bitmap b, int angle)

        {

            // The C# remainder keeps the sign, so -90 stays -90 and 450 becomes 90.
            angle = angle % 360;

            //弧度转换

            double radian = angle * Math.PI / 180.0;

            double cos = Math.Cos(radian);

            double sin = Math.Sin(radian);

            //原图的宽和高

            int w = b.Width;

            int h = b.Height;

            // Bounding box of the rotated rectangle, truncated to whole pixels. Example: 100x50 at
            // 90 degrees has a cos of about 0 and a sin of 1, so W = 50 and H = 100.
            int W = (int)(Math.Max(Math.Abs(w * cos - h * sin), Math.Abs(w * cos + h * sin)));

            int H = (int)(Math.Max(Math.Abs(w * sin - h * cos), Math.Abs(w * sin + h * cos)));

            //目标位图

            Bitmap dsImage = new Bitmap(W, H);

            using (Graphics g = Graphics.FromImage(dsImage))
            {

                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                //计算偏移量

                Point Offset = new Point((W - w) / 2, (H - h) / 2);

                //构造图像显示区域：让图像的中心与窗口的中心点一致

                Rectangle rect = new Rectangle(Offset.X, Offset.Y, w, h);

                // In that 100x50 example, the offset is (-25, 25), so rect is (-25, 25, 100, 50)
                // and its centre is (25, 50), which is also the centre of the 50x100 target.
                Point center = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

                g.TranslateTransform(center.X, center.Y);

                // GDI+ turns positive angles clockwise with y pointing down, so 360 - angle turns
                // the drawing counter-clockwise by angle.
                g.RotateTransform(360 - angle);

                //恢复图像在水平和垂直方向的平移

                g.TranslateTransform(-center.X, -center.Y);

                // Because the transform pivots about the rectangle centre, the rotated picture
                // lands centred in the enlarged bitmap.
                g.DrawImage(b, rect);

                //重至绘图的所有变换

                g.ResetTransform();

                g.Save();

            }

            return dsImage;

        }

        /// <summary>
        /// Reports whether any pixel has alpha below 255. It scans column by column and stops at
        /// the first such pixel; an image with no pixels returns false.
        /// </summary>
        public static bool HasTransparentPixel(this Image i)
        {
            // Works on a Bitmap copy so that GetPixel is available for any Image type. The copy is
            // disposed on every return path.
            using (Bitmap b = new Bitmap(i))
            {
                for (var x = 0; x < b.Width; x++)
                {
                    for (var y = 0; y < b.Height; y++)
                    {
                        if (b.GetPixel(x, y).A < 255)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shrinks rect to fit within bounds while keeping its aspect ratio; it never enlarges.
        /// </summary>
        private static Size ScaleRectangleToFitBounds(Size bounds, Size rect)
        {
            // Only a rect strictly smaller in both dimensions is returned unchanged. An equal side
            // goes through the ratio path with a ratio of 1.
            if (rect.Width < bounds.Width && rect.Height < bounds.Height)
            {
                return rect;
            }

            // Zero-sized bounds give (0, 0), which callers treat as nothing to draw. This check
            // also avoids dividing by zero below.
            if (bounds.Width == 0 || bounds.Height == 0)
            {
                return new Size(0, 0);
            }

            var ratioWidth = (double)rect.Width / bounds.Width;
            var ratioHeight = (double)rect.Height / bounds.Height;
            // Dividing by the larger ratio makes the tighter dimension fit exactly. Example:
            // bounds 800x600 and rect 1000x300 give ratios 1.25 and 0.5, so the result is 800x240.
            var maxRatio = Math.Max(ratioWidth, ratioHeight);

            return new Size
            {
                Width = (int)(rect.Width / maxRatio),
                Height = (int)(rect.Height / maxRatio)
            };
        }

        /// <summary>
        /// Maps one of the nine anchor positions to the top-left point of the watermark, using
        /// integer arithmetic.
        /// </summary>
        private static Point CalculateWatermarkPosition(WatermarkPosition watermarkPosition, Size imageSize, Size watermarkSize)
        {
            // Positions the switch does not list, including FullScreenTile, leave the point at (0,
            // 0).
            var point = new Point();

            switch (watermarkPosition)
            {
                case WatermarkPosition.TopLeftCorner:
                    point.X = 0;
                    point.Y = 0;
                    break;
                case WatermarkPosition.TopCenter:
                    // Integer halves are used. For example, an image 801 wide and a mark 100 wide
                    // give 400 - 50 = 350.
                    point.X = (imageSize.Width / 2) - (watermarkSize.Width / 2);
                    point.Y = 0;
                    break;
                case WatermarkPosition.TopRightCorner:
                    // This becomes negative when the watermark is wider than the image. The image
                    // watermark worker skips such points.
                    point.X = imageSize.Width - watermarkSize.Width;
                    point.Y = 0;
                    break;
                case WatermarkPosition.CenterLeft:
                    point.X = 0;
                    point.Y = (imageSize.Height / 2) - (watermarkSize.Height / 2);
                    break;
                case WatermarkPosition.Center:
                    point.X = (imageSize.Width / 2) - (watermarkSize.Width / 2);
                    point.Y = (imageSize.Height / 2) - (watermarkSize.Height / 2);
                    break;
                case WatermarkPosition.CenterRight:
                    point.X = imageSize.Width - watermarkSize.Width;
                    point.Y = (imageSize.Height / 2) - (watermarkSize.Height / 2);
                    break;
                case WatermarkPosition.BottomLeftCorner:
                    point.X = 0;
                    point.Y = imageSize.Height - watermarkSize.Height;
                    break;
                case WatermarkPosition.BottomCenter:
                    point.X = (imageSize.Width / 2) - (watermarkSize.Width / 2);
                    point.Y = imageSize.Height - watermarkSize.Height;
                    break;
                case WatermarkPosition.BottomRightCorner:
                    point.X = imageSize.Width - watermarkSize.Width;
                    point.Y = imageSize.Height - watermarkSize.Height;
                    break;
            }

            return point;
        }

        /// <summary>
        /// Places one watermark with no offset by wrapping the position in a one-item list.
        /// </summary>
        public static Bitmap DrawWatermark(this Image image, Bitmap wmImg, WatermarkPosition Position, float opacity)
        {
            return DrawWatermark(image, wmImg, new List<WatermarkPosition>() { Position }, 0, 0, opacity);
        }
        public static Bitmap DrawWatermark(this Image image, Bitmap wmImg, WatermarkPosition Position, int offset_x, int offset_y, float opacity)
        {
            return DrawWatermark(image, wmImg, new List<WatermarkPosition>() { Position }, offset_x, offset_y, opacity);
        }
        /// <summary>
        /// Draws an image watermark onto a copy of the image at every listed position. The source
        /// image and wmImg are left unchanged.
        /// </summary>
        public static Bitmap DrawWatermark(this Image image, Bitmap wmImg, List<WatermarkPosition> PositionList, int offset_x, int offset_y, float opacity)
        {
            // All drawing goes to this copy, which is returned even when nothing is drawn.
            var copy = new Bitmap(image);

            using (var graphics = Graphics.FromImage(copy))
            {
                // The watermark is shrunk to fit within the image if needed, and is never
                // enlarged.
                var finalSize = ScaleRectangleToFitBounds(copy.Size, wmImg.Size);

                // A zero-sized fit returns the plain copy. This early return also leaves the
                // Graphics through its using block.
                if (finalSize.Width == 0 || finalSize.Height == 0)
                {
                    return copy;
                }

                var watermark = new Bitmap(finalSize.Width, finalSize.Height);
                using (var watermarkGraphics = Graphics.FromImage(watermark))
                {
                    // A ColorMatrix starts as the identity, and Matrix33 scales alpha, so an
                    // opacity of 0.5 halves each pixel's alpha and 1 keeps it.
                    var colorMatrix = new ColorMatrix { Matrix33 = opacity };
                    var imgAttributes = new ImageAttributes();

                    imgAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    watermarkGraphics.DrawImage(wmImg, new Rectangle(0, 0, watermark.Width, watermark.Height), 0, 0, wmImg.Width, wmImg.Height, GraphicsUnit.Pixel, imgAttributes);

                    imgAttributes.Dispose();
                }

                // Each position is drawn independently on the same copy, so a repeated entry
                // paints the same mark twice.
                foreach (var watermarkPosition in PositionList)
                {
                    // Tiling covers the image with copies of the mark turned 45 degrees upward to
                    // the right, spaced by hSpace pixels.
                    if (watermarkPosition == WatermarkPosition.FullScreenTile)
                    {
                        var hSpace = 100;
                        // 计算剩余空间 
                        double total_blank = (double)(watermark.Width - watermark.Height) / Math.Sqrt(2)
                           + Math.Sqrt(2) * watermark.Height - watermark.Size.Height;


                        // The first row starts below the top by the computed blank space minus 50
                        // plus offset_y. Rows run to twice the image height so that the rising
                        // diagonal tiles can still reach the top. For a 200x50 mark, the blank
                        // space is 150/√2 + 50·√2 - 50, which is about 126.8.
                        for (int height_offset = total_blank.ToInt() - 50 + offset_y; height_offset < image.Size.Height * 2;
                            height_offset += watermark.Height + hSpace)
                        {
                            // Columns start at offset_x and advance by the mark's width plus the
                            // gap.
                            for (int j = offset_x; j < image.Size.Width; j = j + watermark.Width + hSpace)
                            {
                                int x = j;
                                // The tile is anchored at its bottom-left corner, one mark-height
                                // below the row line.
                                int y = height_offset + watermark.Size.Height;

                                // A rotated width w spans w/√2 both to the right and upward, which
                                // gives the right and top extent of the turned tile.
                                double box_x_right = j + watermark.Size.Width / Math.Sqrt(2);
                                double box_y_top = y - watermark.Size.Width / Math.Sqrt(2);

                                // Tiles that would cross the right edge, rise above the top, or
                                // start below the bottom are skipped, so only whole diagonal tiles
                                // are drawn.
                                if (box_x_right > image.Size.Width) continue;

                                if (box_y_top < 0) continue;

                                if (box_y_top > image.Size.Height) continue;
                                if (y > image.Size.Height) continue;

                                // Moves the origin to the anchor and turns -45 degrees, so the
                                // mark is drawn rising from that point.
                                graphics.TranslateTransform(x, y);//参数为平移的坐标点
                                graphics.RotateTransform(-45);
                                graphics.DrawImage(watermark, new Rectangle(new Point(0, 0), watermark.Size), 0, 0, watermark.Width, watermark.Height, GraphicsUnit.Pixel);
                                graphics.TranslateTransform(-x, -y);//移动后做相反的移动(使用TranslateTransform方法坐标点不会改变)
                                graphics.RotateTransform(45);
                                // Clears the transform so that the next tile starts from
                                // untransformed coordinates.
                                graphics.ResetTransform();
                            }
                        }
                    }
                    else
                    {
                        // The fixed positions use the scaled size, and the caller's offset is
                        // added afterwards.
                        var watermarkPoint = CalculateWatermarkPosition(watermarkPosition, image.Size, finalSize);
                        watermarkPoint.Offset(offset_x, offset_y);
                        // A mark pushed past any edge by the offset is skipped instead of clipped,
                        // so only fully visible marks are drawn.
                        if (watermarkPoint.X < 0 || watermarkPoint.Y < 0)
                        {
                            continue;
                        }
                        if (watermarkPoint.X > copy.Width - finalSize.Width || watermarkPoint.Y > copy.Height - finalSize.Height)
                        {
                            continue;
                        }
                        graphics.DrawImage(watermark,
                     new Rectangle(watermarkPoint, finalSize),
                     0, 0, finalSize.Width, finalSize.Height, GraphicsUnit.Pixel);
                    }
                }


                // The scaled and faded watermark is a temporary bitmap; only the copy leaves this
                // method.
                watermark.Dispose();
            }

            return copy;
        }
        /// <summary>
        /// 计算字体适合填充区域的最大大小
        /// </summary>
        /// <param name="text"> 目标文字</param>
        /// <param name="angle"> 旋转角度</param>
        /// <param name="fontName">字体名称</param>
        /// <param name="maxTextSize">填充区域大小</param>
        /// <param name="g"></param>
        /// <returns></returns>
        static int ComputeMaxFontSize(string text, int angle, string fontName, Size maxTextSize, Graphics g)
        {
            // Tries bold font sizes upward from 2 in steps of 1, with no upper limit, until the
            // rotated text box no longer fits.
            int initFontSize = 2;
            while (true)
            {
                using (Font font = new Font(fontName, initFontSize, FontStyle.Bold))
                {
                    var size = g.MeasureString(text, font);

                    var rotatedSize = CalculateRotatedRectSize(size, angle);

                    // The measured box is rotated first, so an angled string must fit by its
                    // bounding box, not by its unrotated size.
                    if ((int)rotatedSize.Width > maxTextSize.Width || (int)rotatedSize.Height > maxTextSize.Height)
                    {
                        // Returns the last size that fit. If even size 2 is too large, for example
                        // with a zero-sized area, the result is 1.
                        return initFontSize - 1;
                    }
                }
                initFontSize++;

            }
        }
        /// <summary>
        ///  根据旋转角度计算外接矩形大小
        /// </summary>
        /// <param name="rectSize"></param>
        /// <param name="angleDeg"></param>
        /// <returns></returns>
        static SizeF CalculateRotatedRectSize(SizeF rectSize, double angleDeg)
        {
            double angle = angleDeg * Math.PI / 180;
            // Axis-aligned box of a rotated rectangle. For example, 100x20 at 45 degrees gives
            // about 84.9 by 84.9, and at 90 degrees it gives 20 by 100.
            double width = rectSize.Height * Math.Abs(Math.Sin(angle)) + rectSize.Width * Math.Abs(Math.Cos(angle));
            double height = rectSize.Height * Math.Abs(Math.Cos(angle)) + rectSize.Width * Math.Abs(Math.Sin(angle));
            return new SizeF((float)width, (float)height);
        }
        /// <summary>
        /// Renders text onto a transparent bitmap at the largest bold font size that fits, with
        /// rotation and opacity applied, then stamps that bitmap at each listed position on a copy
        /// of the image.
        /// </summary>
        public static Bitmap DrawWatermark(this Image image,
          string wmText, string WatermarkFont, System.Drawing.Color TextColor, int TextSize, int TextRotatedDegree, List<WatermarkPosition> PositionList, int x, int y, float opacity)
        {
            var copy = new Bitmap(image);
            using (var graphics = Graphics.FromImage(copy))
            {

                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;//使绘图质量最高，即消除锯齿
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                var text = wmText;
                var angle = TextRotatedDegree;
                // TextSize is a percentage of the image. For example, 20 on a 1000x500 image
                // limits the rotated text to 200x100.
                double factor = TextSize / 100.0;
                Size MaxTextSize = new Size((int)(copy.Width * factor), (int)(copy.Height * factor));
                //计算适合填充区域的最大字体大小
                var initFontSize = ComputeMaxFontSize(text, angle, WatermarkFont, MaxTextSize, graphics);

                // The font size comes from the fitting search, so TextSize controls the area the
                // text fills, not a point size.
                using (Font font = new Font(WatermarkFont, initFontSize, FontStyle.Bold))
                {
                    var textSizeF = graphics.MeasureString(text, font);
                    var rotatedSize = CalculateRotatedRectSize(textSizeF, angle);
                    //生成背景透明文本框
                    Bitmap textBmp = new Bitmap((int)rotatedSize.Width, (int)rotatedSize.Height, PixelFormat.Format32bppArgb);
                    using (Graphics bmpGraphics = Graphics.FromImage(textBmp))
                    {
                        // Opacity becomes the brush alpha, truncated, so 0.1 gives 25.
                        // Color.FromArgb throws for alpha values outside 0 to 255, so opacity must
                        // stay between 0 and 1.
                        Color c = Color.FromArgb((int)(opacity * 255), TextColor);
                        SolidBrush brush = new SolidBrush(c);
                        //translate to the center of image
                        bmpGraphics.TranslateTransform(rotatedSize.Width / 2f, rotatedSize.Height / 2f);
                        //rotate
                        bmpGraphics.RotateTransform(angle);
                        // After the rotation about the bitmap centre, the text is drawn centred
                        // there. x and y shift it in the rotated coordinates and can push it
                        // partly off the bitmap.
                        bmpGraphics.DrawString(text, font, brush, x - textSizeF.Width / 2f, y - textSizeF.Height / 2f);
                        bmpGraphics.ResetTransform();
                        brush.Dispose();
                    }
                    foreach (var watermarkPosition in PositionList)
                    {
                        // Text positions get no bounds check, so a text bitmap larger than the
                        // image is clipped by GDI+ rather than skipped.
                        var watermarkPoint = CalculateWatermarkPosition(watermarkPosition, copy.Size, rotatedSize.ToSize());
                        graphics.DrawImage(textBmp, watermarkPoint);
                    }

                    textBmp.Dispose();
                }

            }

            return copy;
        }

        public static Bitmap DrawWatermark(this Image image,
         string wmText, string WatermarkFont, System.Drawing.Color TextColor, int TextSize, int TextRotatedDegree, WatermarkPosition Position, int x, int y, float opacity)
        {
            return DrawWatermark(image, wmText, WatermarkFont, TextColor, TextSize, TextRotatedDegree, new List<WatermarkPosition>() { Position }, x, y, opacity);
        }
        public static Bitmap DrawWatermark(this Image image,
         string wmText, string WatermarkFont, System.Drawing.Color TextColor, int TextSize, int TextRotatedDegree, WatermarkPosition Position,float opacity)
        {
            return DrawWatermark(image, wmText, WatermarkFont, TextColor, TextSize, TextRotatedDegree, new List<WatermarkPosition>() { Position },  0, 0, opacity);
        }
        /// <summary>
        /// Uses defaults of no rotation, the bottom-right corner and no offset.
        /// </summary>
        public static Bitmap DrawWatermark(this Image image,
         string wmText, string WatermarkFont, System.Drawing.Color TextColor, int TextSize,  float opacity)
        {
            return DrawWatermark(image, wmText, WatermarkFont, TextColor, TextSize,0, new List<WatermarkPosition>() { WatermarkPosition.BottomRightCorner }, 0, 0, opacity);
        }
        public static Bitmap DrawWatermark(this Image image,
         string wmText, string WatermarkFont, System.Drawing.Color TextColor, int TextSize)
        {
            // Same defaults as above, with a fixed opacity of 0.1.
            return DrawWatermark(image,wmText, WatermarkFont, TextColor, TextSize, 0, new List<WatermarkPosition>() { WatermarkPosition.BottomRightCorner }, 0, 0, 0.1f);
        }
        /// <summary>
        /// Stretches the whole image to exactly width by height, without keeping its aspect ratio,
        /// using the given interpolation.
        /// </summary>
        public static Image Zoom(this System.Drawing.Image i, int width, int height, InterpolationMode mode)
        {

            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {

                g.InterpolationMode = mode;
                // Color.Empty has ARGB 0, so areas not covered by the drawn image stay fully
                // transparent.
                g.Clear(Color.Empty);
                g.DrawImage(i, new Rectangle(0, 0, width, height), new Rectangle(0, 0, i.Width, i.Height), GraphicsUnit.Pixel);

            };
            return bmp;
        }
        /// <summary>
        /// Same as the overload above but always uses HighQualityBicubic. ReSize uses this overload
        /// when the aspect ratio already matches.
        /// </summary>
        public static Image Zoom(this System.Drawing.Image i, int width, int height)
        {

            Bitmap bmp = new Bitmap(width, height);

                using (Graphics g = Graphics.FromImage(bmp))
                {

                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.Clear(Color.Empty);
                    g.DrawImage(i, new Rectangle(0, 0, width, height), new Rectangle(0, 0, i.Width, i.Height), GraphicsUnit.Pixel);
       
                };
            return bmp;
        }
        /// <summary>
        /// Source start that centres the new length on the old one. For example, old 400 and new
        /// 200 give 100, and old 200 and new 400 give -100.
        /// </summary>
        static int GetSrc(int oldLength, int newLength)
        {
            return ((oldLength - newLength) / 2f).ToInt();
        }
        /// <summary>
        /// Chooses which source side ReSize keeps whole. Crop keeps the shorter relative side so
        /// the excess is cut off; fill keeps the longer side so the gap is padded.
        /// </summary>
        static ResizeMode GetMode(int oldWidth, int oldHeight, int newWidth, int newHeight, bool crop)
        {
            float v1 = (float)oldWidth / (float)oldHeight;
            float v2 = (float)newWidth / (float)newHeight;

            if (crop)
            {
                // Example: a 400x200 source (ratio 2) and a 100x100 target (ratio 1). Crop gives
                // HeightFirst, and fill gives WidthFirst.
                return v1 < v2 ? ResizeMode.WidthFirst : ResizeMode.HeightFirst;
            }
            return v1 > v2 ? ResizeMode.WidthFirst : ResizeMode.HeightFirst;
        }
        /// <summary>
        /// Copies a centred width-by-height window of the image at 1:1 onto a canvas cleared to the
        /// background colour, cropping a larger source or padding a smaller one.
        /// </summary>
        static Image CropOrFill(this System.Drawing.Image image, int width, int height, System.Drawing.Color background, InterpolationMode mode)
        {

            Bitmap bmp = new Bitmap(width, height);


                using (Graphics g = Graphics.FromImage(bmp))
                {

                    g.InterpolationMode = mode;
                    int src_x = GetSrc(image.Width, width);
                    int src_y = GetSrc(image.Height, height);
                    g.Clear(background);
                    // A negative source offset shifts the image inward, so the cleared background
                    // stays visible in the uncovered bands.
                    g.DrawImage(image, new Rectangle(0, 0, width, height), src_x, src_y, width, height, GraphicsUnit.Pixel);



                };
 
            return bmp;
        }


        /// <summary>
        /// Fills the full target size and cuts off whatever overflows, leaving transparent edges
        /// only where rounding leaves a gap.
        /// </summary>
        public static Image Crop(this System.Drawing.Image i, int width, int height, InterpolationMode interpolationMode)
        {
            return i.ReSize(width, height, System.Drawing.Color.Transparent, GetMode(i.Width, i.Height, width, height, true), interpolationMode);
        }

        /// <summary>
        /// Scales to the given width, with the height derived from the aspect ratio; for example,
        /// 400x300 at width 200 gives 200x150.
        /// </summary>
        public static Image ReSizeW(this System.Drawing.Image i, int width)
        {
            return i.ReSize(width,((float)width / (float)i.Width * i.Height).ToInt(), ResizeMode.WidthFirst);
        }
        /// <summary>
        /// Only scales down. An image already within the limit comes back as a clone, so the caller
        /// always owns a new object.
        /// </summary>
        public static Image ResizeMaxW(this System.Drawing.Image i, int maxWidth)
        {
            if (i.Width > maxWidth)
                return i.ReSizeW(maxWidth);
            else return (Image)i.Clone();
        }
        public static Image ResizeMaxH(this System.Drawing.Image i, int maxHeight)
        {
            if (i.Height >maxHeight)
                return i.ReSizeH(maxHeight);
            else return (Image)i.Clone();
        }
        /// <summary>
        /// Limits the longer side. When width equals height, neither branch applies and a clone is
        /// returned whatever maxValue is.
        /// </summary>
        public static Image ResizeMax(this System.Drawing.Image i, int maxValue)
        {
            if (i.Height > i.Width && i.Height > maxValue)
                return i.ReSizeH(maxValue);
            else if (i.Width > i.Height && i.Width > maxValue)
                return i.ReSizeW(maxValue);
            else return (Image)i.Clone();
        }
        /// <summary>
        /// Scales to the given height, with the width derived from the aspect ratio. The mode
        /// matters only when rounding changes the ratio, because an equal ratio goes straight to
        /// Zoom.
        /// </summary>
        public static Image ReSizeH(this System.Drawing.Image i, int height)
        {
            return i.ReSize(((float)height / (float)i.Height * i.Width).ToInt(), height, ResizeMode.WidthFirst);
        }
        /// <summary>
        /// Uses a transparent background and HighQualityBilinear interpolation through the
        /// overloads below.
        /// </summary>
        public static Image ReSize(this System.Drawing.Image i, int width, int height, ResizeMode resizeMode)
        {
            return i.ReSize(width, height, System.Drawing.Color.Transparent, resizeMode);
        }
        public static Image ReSize(this System.Drawing.Image i, int width, int height, System.Drawing.Color background, ResizeMode resizeMode)
        {
            return i.ReSize(width, height, background, resizeMode, InterpolationMode.HighQualityBilinear);
        }
        /// <summary>
        /// 改变图片尺寸
        /// </summary>
        /// <param name="width">新的图片尺寸的宽，不能小于 0</param>
        /// <param name="height">新的图片尺寸的高，不能小于 0</param>
        /// <param name="background">背景色，当改变后的尺寸不等比例时，用背景色填充</param>
        /// <param name="interpolationMode">调整图片尺寸时用的模式</param>
        /// <returns></returns>
        public static Image ReSize(this System.Drawing.Image i, int width, int height, System.Drawing.Color background, ResizeMode resizeMode, InterpolationMode interpolationMode)
        {
            // A width or height of zero or less throws before any work is done.
            if (width <= 0 || height <= 0)
                throw new ArgumentOutOfRangeException("新的图片尺寸的宽和高必须大于零");
            // An identical size returns a clone, so the result can always be disposed separately
            // from the input.
            if (i.Width == width && i.Height == height)
                return (Image)i.Clone();
            // An exact float match of the aspect ratios skips cropping and stretches with Zoom's
            // bicubic mode, ignoring interpolationMode.
            if ((float)i.Width / (float)i.Height == (float)width / (float)height)
                return i.Zoom(width, height);
            System.Drawing.Size size = new System.Drawing.Size();
            float v2 = (float)width / (float)height;
            // Builds an intermediate size with the target ratio that keeps one source side. For
            // 400x200 to 100x100: WidthFirst gives 400x400 (padded), and HeightFirst gives 200x200
            // (cropped).
            if (resizeMode == ResizeMode.WidthFirst)
            {
                size.Width = i.Width;
                size.Height = (i.Width / v2).ToInt();
            }
            else
            {
                size.Height = i.Height;
                size.Width = (i.Height * v2).ToInt();
            }

            // The intermediate image is disposed once Zoom has drawn it into the new result
            // bitmap.
            using (Image middle = i.CropOrFill(size.Width, size.Height, background, interpolationMode))
            {
                return middle.Zoom(width, height, interpolationMode);
            }

        }



        /// <summary>
        /// Wraps a PNG encoding of the image in a one-entry ICO container and loads that as an
        /// Icon. A null image either returns null or throws, depending on nullTonull.
        /// </summary>
        public static Icon ConvertToIcon(Image image, bool nullTonull = false)
        {
            if (image == null) { if (nullTonull) return null; else throw new ArgumentNullException("image"); }
            using (var msImage = new MemoryStream())
            using (var msIcon = new MemoryStream())
            {
                // 保存为 PNG 以支持透明
                image.Save(msImage, ImageFormat.Png);

                // ICO 文件头
                using (var bw = new BinaryWriter(msIcon))
                {
                    bw.Write((short)0);           // 保留
                    bw.Write((short)1);           // ICO 类型
                    bw.Write((short)1);           // 图像数量

                    // 图标信息
                    bw.Write((byte)image.Width);  // 宽度（最大256）
                    // The ICO format reads a value of 0 here as 256, so an image exactly 256 wide
                    // or high is stored as 0.
                    bw.Write((byte)image.Height); // 高度
                    bw.Write((byte)0);            // 颜色计数
                    bw.Write((byte)0);            // 保留
                    bw.Write((short)0);           // 颜色平面数
                    bw.Write((short)32);          // 位深度
                    bw.Write((int)msImage.Length);// PNG 数据大小
                    // 22 is the 6-byte file header plus one 16-byte directory entry
                    // (1+1+1+1+2+2+4+4), so the PNG data starts right after them.
                    bw.Write(22);                 // 偏移量（固定为22字节的头部）

                    // 写入 PNG 数据
                    bw.Write(msImage.ToArray());

                    // 重置流位置以便读取
                    bw.Flush();
                    // The Icon constructor reads from the current position, so the stream has to
                    // be rewound to the header first.
                    bw.Seek(0, SeekOrigin.Begin);

                    // 从流创建图标
                    return new Icon(msIcon);
                }
            }
        }
    }


}
