/*
 * Checks RyImage's resize, crop, rotate, watermark, save and load helpers against bitmaps drawn in
 * code, and checks ThreadManager's concurrency limit. Each test instance makes its own temporary
 * folder in the constructor and deletes it, with everything in it, in Dispose. AssertColor
 * compares a few chosen pixels with a tolerance, and the expected positions follow from the red
 * and blue split that RedBlue draws. A real WebP file to load is produced through libwebp by
 * P/Invoke.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using quadaDex;
using quadaDex.sType;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RyImage on images drawn here, ThreadManager's limit.
    /// </summary>
    public class ImageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test method, so this GUID gives each test its own
        /// folder, and the constructor and Dispose run around each test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "imgtest_" + Guid.NewGuid().ToString("N"));

        public ImageTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        // 400x300: left half red, right half blue
        static Bitmap RedBlue()
        {
            // Clear paints the whole bitmap blue first, then the red rectangle covers columns 0 to
            // 199. So any x below 200 is red and any x from 200 up is blue, at every height.
            var b = new Bitmap(400, 300);
            using (var g = Graphics.FromImage(b))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 0, 0, 200, 300);
            }
            return b;
        }

        /// <summary>
        /// Each channel, alpha included, must differ by less than 40 from the expected colour,
        /// which absorbs the blending that scaling and rotation can leave. The cast throws if img
        /// is not a Bitmap.
        /// </summary>
        static void AssertColor(Color expected, Image img, int x, int y)
        {
            Color c = ((Bitmap)img).GetPixel(x, y);
            Assert.True(Math.Abs(c.R - expected.R) < 40 && Math.Abs(c.G - expected.G) < 40 && Math.Abs(c.B - expected.B) < 40 && Math.Abs(c.A - expected.A) < 40,
                $"({x},{y}) is {c}, expected {expected}");
        }

        [Fact]
        public void ResizeCropAndRotate()
        {
            using (var src = RedBlue())
            {
                // Width-only and height-only resizes keep the 4:3 ratio: 300*200/400 gives 150,
                // and 400*100/300 is 133.3, which lands on 133.
                using (var w = src.ReSizeW(200)) Assert.Equal(new Size(200, 150), w.Size);
                using (var h = src.ReSizeH(100)) Assert.Equal(new Size(133, 100), h.Size);
                // a square from 4:3 keeping the width: background bands above and below
                using (var fill = src.ReSize(100, 100, Color.White, ResizeMode.WidthFirst))
                {
                    // Width 100 gives a picture 75 high, centred with about 12.5 rows of band
                    // above and below. So row 3 is band and row 50 is picture, and x 10 and x 90
                    // fall in the red and blue halves.
                    AssertColor(Color.White, fill, 10, 3);
                    AssertColor(Color.Red, fill, 10, 50);
                    AssertColor(Color.Blue, fill, 90, 50);
                }
                // crop cuts the sides instead: no band, the middle stays centred
                using (var crop = src.Crop(100, 100, InterpolationMode.HighQualityBilinear))
                {
                    // Crop scales to height 100, about 133 wide, and cuts roughly 16 columns off
                    // each side. Column 10 still falls in the red half and column 90 in the blue
                    // one, at any row.
                    Assert.Equal(new Size(100, 100), crop.Size);
                    AssertColor(Color.Red, crop, 10, 3);
                    AssertColor(Color.Blue, crop, 90, 96);
                }
                // 90 degrees counter-clockwise: the red left half ends at the bottom
                using (var rot = src.Rotate(90))
                {
                    // A 90 degree turn swaps width and height, so 400 by 300 becomes 300 by 400.
                    Assert.Equal(new Size(300, 400), rot.Size);
                    AssertColor(Color.Red, rot, 150, 390);
                    AssertColor(Color.Blue, rot, 150, 10);
                }
                // The top-left pixel of the source is still red, so none of the calls above turned
                // it in place; a rotation in place would have put blue here.
                AssertColor(Color.Red, src, 10, 10);
            }
        }

        [Fact]
        public void WatermarkInCornerAndOutsideIsSkipped()
        {
            // A white 200 by 100 image and a black 20 by 10 mark make any covered pixel easy to
            // spot.
            using (var img = new Bitmap(200, 100))
            using (var wm = new Bitmap(20, 10))
            {
                using (var g = Graphics.FromImage(img)) g.Clear(Color.White);
                using (var g = Graphics.FromImage(wm)) g.Clear(Color.Black);
                using (var marked = img.DrawWatermark(wm, WatermarkPosition.BottomRightCorner, 1f))
                {
                    // Flush with the bottom-right corner, the mark spans columns 180 to 199 and
                    // rows 90 to 99. So 195,95 is inside it and 175,95 lies just left of it.
                    AssertColor(Color.Black, marked, 195, 95);
                    AssertColor(Color.White, marked, 175, 95);
                    AssertColor(Color.White, marked, 5, 5);
                }
                // an offset that pushes it past the edge drops it; the source is never drawn on
                using (var moved = img.DrawWatermark(wm, WatermarkPosition.BottomRightCorner, 5, 0, 1f))
                    AssertColor(Color.White, moved, 195, 95);
                // Offsets of 3 and 2 move the mark in from the top-left corner, and 4,3 still lies
                // within the 20 by 10 mark.
                using (var top = img.DrawWatermark(wm, WatermarkPosition.TopLeftCorner, 3, 2, 1f))
                    AssertColor(Color.Black, top, 4, 3);
                AssertColor(Color.White, img, 195, 95);
            }
        }

        [Fact]
        public void SaveWithQualityAndByExtension()
        {
            using (var img = new Bitmap(200, 200))
            {
                // A seeded Random makes the noise the same on every run. Noise compresses badly,
                // so the quality setting shows strongly in the file size.
                var rnd = new Random(1);
                for (int x = 0; x < 200; x++)
                    for (int y = 0; y < 200; y++)
                        img.SetPixel(x, y, Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256)));
                string low = Path.Combine(dir, "low.jpg"), high = Path.Combine(dir, "high.jpg");
                img.SaveHighQualityImage(low, quadaDex.Pram.ImageType.Jpeg, 10);
                img.SaveHighQualityImage(high, quadaDex.Pram.ImageType.Jpeg, 95);
                // For the same noisy picture, quality 10 must give less than half the bytes of
                // quality 95.
                Assert.True(new FileInfo(low).Length < new FileInfo(high).Length / 2);
                // Head(2) takes the first two bytes, which must be the marker a JPEG file starts
                // with.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(low).Head(2));

                // by extension, into a folder made on the way; unknown extensions write nothing
                string png = Path.Combine(dir, "sub", "a.png");
                Assert.True(img.SaveHighQualityImage(png));
                // The leading bytes match the start of the PNG signature, so the extension really
                // chose PNG.
                Assert.Equal(new byte[] { 0x89, 0x50 }, File.ReadAllBytes(png).Head(2));
                string jpeg = Path.Combine(dir, "a.jpeg");
                // The .jpeg spelling is not among the extensions recognised here: false comes back
                // and no file appears.
                Assert.False(img.SaveHighQualityImage(jpeg));
                Assert.False(File.Exists(jpeg));
            }
        }

        /// <summary>
        /// The lossless encoder takes BGRA pixels and their stride. It allocates the output buffer
        /// itself, stores its address in output and returns the byte count; that buffer has to be
        /// released through WebPFree.
        /// </summary>
        [DllImport("libwebp.so.7")]
        static extern UIntPtr WebPEncodeLosslessBGRA(IntPtr bgra, int width, int height, int stride, out IntPtr output);
        [DllImport("libwebp.so.7")]
        static extern void WebPFree(IntPtr ptr);

        /// <summary>
        /// Encodes a bitmap as lossless WebP so that LoadPic can be tested on a real WebP file.
        /// UnlockBits sits in finally, so the lock is released even when the native call throws.
        /// </summary>
        static byte[] EncodeWebP(Bitmap b)
        {
            // Format32bppArgb lays each pixel out in memory as blue, green, red, alpha bytes, the
            // BGRA order the encoder expects. The lock is read-only because nothing is written
            // back.
            var data = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int size = (int)WebPEncodeLosslessBGRA(data.Scan0, b.Width, b.Height, data.Stride, out IntPtr output);
                var bytes = new byte[size];
                // The native bytes are copied into a managed array before WebPFree releases them;
                // after the free, output must not be read again.
                Marshal.Copy(output, bytes, 0, size);
                WebPFree(output);
                return bytes;
            }
            finally { b.UnlockBits(data); }
        }

        [Fact]
        public void LoadPicReadsWebPAndOtherFiles()
        {
            string webp = Path.Combine(dir, "a.webp"), png = Path.Combine(dir, "b.png");
            using (var src = RedBlue())
            {
                // The same picture is written as WebP and as PNG. The using block ends before any
                // loading, so only the files remain.
                File.WriteAllBytes(webp, EncodeWebP(src));
                src.Save(png, ImageFormat.Png);
            }
            Assert.Equal(FileExtension.WebP, RyImage.CheckImgFile(webp));
            using (var img = RyImage.LoadPic(webp))
            {
                // Lossless encoding keeps the exact colours, so opposite corners still match the
                // red and blue halves.
                Assert.Equal(new Size(400, 300), img.Size);
                AssertColor(Color.Red, img, 10, 10);
                AssertColor(Color.Blue, img, 390, 290);
            }
            using (var img = RyImage.LoadPic(png))
            {
                AssertColor(Color.Blue, img, 390, 290);
                File.Delete(png);   // the image does not keep its file open
            }
        }

        [Fact]
        public void CheckImgFileAndLoadPicOnWhatIsNoImage()
        {
            string txt = Path.Combine(dir, "a.txt"), one = Path.Combine(dir, "one.bin"), riff = Path.Combine(dir, "fake.webp");
            File.WriteAllText(txt, "hello");
            File.WriteAllBytes(one, new byte[] { 82 });
            File.WriteAllText(riff, "RIFF but no image");
            // A plain text file is not taken for WebP, yet a one-byte file counts as VALIDFILE and
            // a text file beginning with RIFF counts as WebP. The check looks only at leading
            // bytes, not at whether an image follows them.
            Assert.NotEqual(FileExtension.WebP, RyImage.CheckImgFile(txt));
            Assert.Equal(FileExtension.VALIDFILE, RyImage.CheckImgFile(one));
            Assert.Equal(FileExtension.WebP, RyImage.CheckImgFile(riff));
            // in memory, two bytes are not enough to be checked
            Assert.Equal(FileExtension.VALIDFILE, RyImage.CheckImgFile(new byte[] { 82, 73 }));
            // In memory, three bytes already decide WebP.
            Assert.Equal(FileExtension.WebP, RyImage.CheckImgFile(new byte[] { 82, 73, 70 }));
            // LoadPic gives null rather than throwing for text, for a file that only starts like
            // WebP, and for a path that does not exist.
            Assert.Null(RyImage.LoadPic(txt));
            Assert.Null(RyImage.LoadPic(riff));
            Assert.Null(RyImage.LoadPic(Path.Combine(dir, "missing.png")));
        }

        [Fact]
        public void ThreadManagerRunsNoMoreThanItsLimit()
        {
            // With a limit of 2 and eight tasks of 50 ms each, the tasks must queue; most records
            // the highest number running at once.
            var tm = new ThreadManager(2);
            int running = 0, most = 0;
            using (var done = new CountdownEvent(8))
            {
                for (int i = 0; i < 8; i++)
                    tm.Add(x =>
                    {
                        // running changes only through Interlocked, so concurrent tasks count
                        // correctly. most is updated under a lock because reading it and then
                        // setting it takes two steps.
                        int now = Interlocked.Increment(ref running);
                        lock (tm) most = Math.Max(most, now);
                        Thread.Sleep(50);
                        Interlocked.Decrement(ref running);
                        // Each task signals once, so eight signals release done.Wait; the
                        // ten-second timeout bounds the wait if tasks never run.
                        done.Signal();
                    });
                Assert.True(done.Wait(10000));
            }
            // Exactly 2 proves both that the limit was reached and that it was never passed.
            Assert.Equal(2, most);
        }
    }

    static class BytesExt
    {
        /// <summary>
        /// Copies the first n bytes into a new array; Array.Copy throws if b is shorter than n.
        /// </summary>
        public static byte[] Head(this byte[] b, int n) { var r = new byte[n]; Array.Copy(b, r, n); return r; }
    }
}
