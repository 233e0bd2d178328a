/*
 * Plain value types that each hold one colour as whole numbers: RGB channels, or a hue with two
 * more components for HSV and HSL. Nothing clamps a value, so out-of-range numbers are stored as
 * given.
 */
namespace galreNo
{
    /// <summary>
    /// RGB颜色,R、G、B为0-255
    /// </summary>
    public struct ColorRGB
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public ColorRGB(int r, int g, int b)
        {
            R = r; G = g; B = b;
        }
    }

    /// <summary>
    /// HSV颜色,H为角度(0-360),S、V为0-255
    /// </summary>
    public struct ColorHSV
    {
        public int H { get; set; }
        public int S { get; set; }
        public int V { get; set; }

        public ColorHSV(int h, int s, int v)
        {
            H = h; S = s; V = v;
        }
    }

    /// <summary>
    /// HSL颜色,H为角度(0-360),S、L为0-255
    /// </summary>
    public struct ColorHSL
    {
        public int H { get; set; }
        public int S { get; set; }
        public int L { get; set; }

        public ColorHSL(int h, int s, int l)
        {
            H = h; S = s; L = l;
        }
    }
}
