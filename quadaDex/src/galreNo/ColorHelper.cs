/*
 * Static conversions between ColorRGB and HSV, HSL, CMYK, CIE XYZ, Yxy and Adobe RGB values; the
 * class has no fields, so calls share no state. RGB, HSV and HSL channels are integers on 0..255
 * except hue, which is in degrees. CMYK uses percentages, and XYZ is scaled so that sRGB white has
 * Y = 100. Yxy goes through XYZ in both directions, and HslToRgb relies on the private Hue_2_RGB
 * helper for each channel.
 */
using System;
using quadaDex;

namespace galreNo
{
    public static class ColorHelper
    {
        /// <summary>
        /// RGB色彩空间转HSV色彩空间
        /// </summary>
        public static ColorHSV RgbToHsv(ColorRGB rgb)
        {
            float fH, fS, fV;
            float fR = rgb.R * 1.0f / 255;
            float fG = rgb.G * 1.0f / 255;
            float fB = rgb.B * 1.0f / 255;
            // max briefly holds the smaller of R and G so that min becomes the smallest channel;
            // it is then overwritten with the larger of R and G to find fMax.
            float max = Math.Min(fR, fG);
            float min = Math.Min(max, fB);
            max = Math.Max(fR, fG);
            float fMax = Math.Max(max, fB);
            fH = 0;
            // Grey has no hue. When R is largest and G equals B (pure red, e.g. 255,0,0), none of
            // the branches below match and fH keeps the 0 set above.
            if (fMax == min)
            {
                fH = 0;
            }
            else if (fMax == fR && fG > fB)
            {
                fH = 60.0f * (fG - fB) * 1.0f / (fMax - min) + 0.0f;
            }
            else if (fMax == fR && fG < fB)
            {
                // R is largest but B exceeds G, so the term is negative and adding 360 keeps hue
                // in 0..360; e.g. 255,0,128 gives 60*(-0.502)+360 ≈ 329.9, stored as 329.
                fH = 60.0f * (fG - fB) * 1.0f / (fMax - min) + 360.0f;
            }
            else if (fMax == fG)
            {
                fH = 60.0f * (fB - fR) * 1.0f / (fMax - min) + 120.0f;
            }
            else if (fMax == fB)
            {
                fH = 60.0f * (fR - fG) * 1.0f / (fMax - min) + 240.0f;
            }
            if (fMax == 0)
            {
                fS = 0;
            }
            else
            {
                fS = (fMax - min) * 1.0f / fMax;
            }
            fV = fMax;
            // Hue is truncated to whole degrees, and S and V are scaled to 0..255 and truncated;
            // e.g. 255,128,0 gives hue 30 (60*0.502 = 30.1), S 255 and V 255.
            return new ColorHSV((int)fH, (int)(fS * 255), (int)(fV * 255));
        }

        /// <summary>
        /// HSV色彩空间转RGB色彩空间
        /// </summary>
        public static ColorRGB HsvToRgb(ColorHSV hsv)
        {
            // A hue of 360 would give sector i = 6 and fall to the default case, leaving every
            // channel at 0; 359 keeps it in sector 5. Hues above 360 still reach that default
            // case.
            if (hsv.H == 360) hsv.H = 359;
            float r = 0, g = 0, b = 0;
            // With no saturation, V is used as is for all three channels because it is already on
            // the 0..255 scale.
            if (hsv.S == 0)
            {
                return new ColorRGB(hsv.V, hsv.V, hsv.V);
            }
            float fS = hsv.S * 1.0f / 255;
            float fV = hsv.V * 1.0f / 255;
            // i is the 60-degree sector (0..5) and f the fraction into it; a, b2 and c are the
            // lowest, falling and rising channel levels. E.g. H = 90 gives i = 1 and f = 0.5.
            int i = (int)(hsv.H * 1.0f / 60);
            int h = hsv.H;
            float f = h * 1.0f / 60 - i;
            float a = fV * (1 - fS);
            float b2 = fV * (1 - f * fS);
            float c = fV * (1 - (1 - f) * fS);
            switch (i)
            {
                case 0: r = fV; g = c; b = a; break;
                case 1: r = b2; g = fV; b = a; break;
                case 2: r = a; g = fV; b = c; break;
                case 3: r = a; g = b2; b = fV; break;
                case 4: r = c; g = a; b = fV; break;
                case 5: r = fV; g = a; b = b2; break;
                default:
                    break;
            }
            // The loops below bring a channel back into 0..255 by whole steps of 255, e.g. 300
            // becomes 45.
            r = r * 255; g = g * 255; b = b * 255;
            while (r > 255) r -= 255;
            while (r < 0) r += 255;
            while (g > 255) g -= 255;
            while (g < 0) g += 255;
            while (b > 255) b -= 255;
            while (b < 0) b += 255;
            // For H 90, S 255, V 255, case 1 yields r 0.5, g 1, b 0, which come out as 127, 255, 0
            // after scaling and truncation.
            return new ColorRGB((int)r, (int)g, (int)b);
        }

        /// <summary>
        /// RGB色彩空间转HSL色彩空间
        /// </summary>
        public static ColorHSL RgbToHsl(ColorRGB rgb)
        {
            float h, l, s;
            float fR = rgb.R * 1.0f / 255;
            float fG = rgb.G * 1.0f / 255;
            float fB = rgb.B * 1.0f / 255;
            float max = Math.Min(fR, fG);
            float min = Math.Min(max, fB);
            max = Math.Max(fR, fG);
            float fMax = Math.Max(max, fB);
            h = 0; l = 0; s = 0;
            // Hue is found exactly as in RgbToHsv.
            if (fMax == min)
            {
                h = 0;
            }
            else if (fMax == fR && fG > fB)
            {
                h = 60.0f * (fG - fB) * 1.0f / (fMax - min) + 0.0f;
            }
            else if (fMax == fR && fG < fB)
            {
                h = 60.0f * (fG - fB) * 1.0f / (fMax - min) + 360.0f;
            }
            else if (fMax == fG)
            {
                h = 60.0f * (fB - fR) * 1.0f / (fMax - min) + 120.0f;
            }
            else if (fMax == fB)
            {
                h = 60.0f * (fR - fG) * 1.0f / (fMax - min) + 240.0f;
            }
            // Lightness is the midpoint of the largest and smallest channel, e.g. 0.5 for
            // 255,128,0.
            l = 0.5f * (fMax + min);
            s = 0;
            // Black, grey and white end with saturation 0.
            if (l == 0 || fMax == min)
            {
                s = 0;
            }
            else if (0 < l && l <= 0.5)
            {
                // The spread is divided by 2l up to l = 0.5 and by 2 - 2l above it, so any colour
                // with one channel at 0 and one at 255 gets S = 1; e.g. 255,128,0 gives 1/(2*0.5)
                // = 1.
                s = (fMax - min) / (l * 2);
            }
            else if (l > 0.5)
            {
                s = (fMax - min) / (2 - 2 * l);
            }
            // Results truncate as in RgbToHsv: 255,128,0 becomes H 30, S 255, L 127.
            return new ColorHSL((int)h, (int)(s * 255), (int)(l * 255));
        }

        /// <summary>
        /// HSL色彩空间转RGB色彩空间
        /// </summary>
        public static ColorRGB HslToRgb(ColorHSL hsl)
        {
            double r = 0, g = 0, b = 0, t1 = 0, t2 = 0;
            double H = hsl.H / 360.0;
            double L = hsl.L / 255.0;
            double S = hsl.S / 255.0;
            if (hsl.S == 0)
            {
                // For grey, hsl.L is copied straight in because it is already on 0..255.
                r = hsl.L; g = hsl.L; b = hsl.L;
            }
            else
            {
                // t2 is the upper and t1 the lower channel level, and the three channels sample
                // Hue_2_RGB a third of the hue circle apart. E.g. H 0, S 255, L 127 gives L ≈
                // 0.498, t2 ≈ 0.996 and t1 = 0, so red ≈ 254 and green and blue 0.
                if (L < 0.5)
                    t2 = L * (1.0 + S);
                else
                    t2 = (L + S) - (S * L);
                t1 = 2 * L - t2;
                r = 255 * Hue_2_RGB(t1, t2, H + (1.0 / 3));
                g = 255 * Hue_2_RGB(t1, t2, H);
                b = 255 * Hue_2_RGB(t1, t2, H - (1.0 / 3));
            }
            return new ColorRGB(r.ToInt(), g.ToInt(), b.ToInt());
        }
        /// <summary>
        /// vH is wrapped into 0..1 only once, which suffices because callers pass H in 0..1 shifted
        /// by at most a third. The channel then rises from v1 to v2 over the first sixth, stays at
        /// v2 up to one half, falls back by two thirds and is v1 after that.
        /// </summary>
        private static double Hue_2_RGB(double v1, double v2, double vH)
        {
            if (vH < 0) { vH += 1; }
            if (vH > 1) { vH -= 1; }
            if ((6 * vH) < 1) { return (v1 + (v2 - v1) * 6 * vH); }
            if ((2 * vH) < 1) return v2;
            if ((3 * vH) < 2) { return (v1 + (v2 - v1) * ((2.0 / 3) - vH) * 6); }
            return v1;
        }

        /// <summary>
        /// 将RGB转为CMYK
        /// </summary>
        public static void RGB2CMYK(ColorRGB rgb, out double c, out double m, out double y, out double k)
        {
            RGB2CMYK(rgb.R, rgb.G, rgb.B, out c, out m, out y, out k);
        }

        /// <summary>
        /// 将RGB转为CMYK
        /// </summary>
        public static void RGB2CMYK(int red, int green, int blue, out double c, out double m, out double y, out double k)
        {
            c = (255 - red) / 255.0;
            m = (255 - green) / 255.0;
            y = (255 - blue) / 255.0;
            // k is the smallest of c, m and y. Pure black gives k = 1, which would make the
            // divisions below divide by zero, so it is reported as 0,0,0,100.
            k = Math.Min(c, Math.Min(m, y));
            if (k == 1)
            {
                y = m = c = k = 0;
                k = 100;
            }
            else
            {
                // Other colours scale c, m and y by the non-black share and return all four as
                // percentages; e.g. 255,0,0 gives 0,100,100,0, and 128,128,128 gives 0,0,0 with k
                // ≈ 49.8.
                c = (c - k) * 100 / (1 - k);
                m = (m - k) * 100 / (1 - k);
                y = (y - k) * 100 / (1 - k);
                k = k * 100;
            }
        }

        /// <summary>
        /// 将CMYK转为RGB
        /// </summary>
        public static ColorRGB CMYK2RGB(double c, double m, double y, double k)
        {
            // Inputs are percentages 0..100, and Convert.ToInt32 rounds halves to even; e.g.
            // 0,100,100,0 gives 255,0,0, and k 50 on white gives 127.5, which becomes 128.
            int r = Convert.ToInt32((1 - c / 100) * (1 - k / 100) * 255);
            int g = Convert.ToInt32((1 - m / 100) * (1 - k / 100) * 255);
            int b = Convert.ToInt32((1 - y / 100) * (1 - k / 100) * 255);
            return new ColorRGB(r, g, b);
        }

        /// <summary>
        /// 将RGB转为XYZ
        /// </summary>
        public static void RGB2XYZ(ColorRGB rgb, out double x, out double y, out double z)
        {
            double newR = rgb.R / 255.0;
            double newG = rgb.G / 255.0;
            double newB = rgb.B / 255.0;

            // sRGB decoding linearises values above 0.04045 with the 2.4 power curve and smaller
            // ones with the straight 1/12.92 segment.
            if (newR > 0.04045)
            {
                newR = Math.Pow((newR + 0.055) / 1.055, 2.4);
            }
            else { newR = newR / 12.92; }
            if (newG > 0.04045)
            {
                newG = Math.Pow((newG + 0.055) / 1.055, 2.4);
            }
            else
            {
                newG = newG / 12.92;
            }
            if (newB > 0.04045)
            {
                newB = Math.Pow((newB + 0.055) / 1.055, 2.4);
            }
            else
            {
                newB = newB / 12.92;
            }

            // Scaling by 100 before the matrix puts white at X 95.05, Y 100 and Z 108.9.
            newR *= 100;
            newG *= 100;
            newB *= 100;
            x = newR * 0.4124 + newG * 0.3576 + newB * 0.1805;
            y = newR * 0.2126 + newG * 0.7152 + newB * 0.0722;
            z = newR * 0.0193 + newG * 0.1192 + newB * 0.9505;
        }

        /// <summary>
        /// 将XYZ转为RGB
        /// </summary>
        public static ColorRGB XYZ2RGB(double x, double y, double z)
        {
            double newR = x / 100.0;
            double newG = y / 100.0;
            double newB = z / 100.0;
            double r = (newR * 3.2406) + (newG * -1.5372) + (newB * -0.4986);
            double g = (newR * -0.9689) + (newG * 1.8758) + (newB * 0.0415);
            double b = (newR * 0.0557) + (newG * -0.2040) + (newB * 1.0570);

            // Re-applies sRGB encoding; 0.41666… is 1/2.4, and values at or below 0.0031308 use
            // the linear 12.92 segment.
            if (r > 0.0031308)
            {
                r = (1.055 * Math.Pow(r, 0.4166666666666667)) - 0.055;
            }
            else
            {
                r = 12.92 * r;
            }
            if (g > 0.0031308)
            {
                g = (1.055 * Math.Pow(g, 0.4166666666666667)) - 0.055;
            }
            else
            {
                g = 12.92 * g;
            }
            if (b > 0.0031308)
            {
                b = (1.055 * Math.Pow(b, 0.4166666666666667)) - 0.055;
            }
            else
            {
                b = 12.92 * b;
            }

            // White at 95.05, 100, 108.9 maps back to about 1, 1, 1, which is 255, 255, 255.
            return new ColorRGB((r * 255).ToInt(), (g * 255).ToInt(), (b * 255).ToInt());
        }

        /// <summary>
        /// 将XYZ转换为AdobeRGB
        /// </summary>
        public static ColorRGB XYZ2AdobeRGB(double x, double y, double z)
        {
            double newR = x / 100.0;
            double newG = y / 100.0;
            double newB = z / 100.0;

            double r = (newR * 2.04137) + (newG * -0.56495) + (newB * -0.34469);
            double g = (newR * -0.96927) + (newG * 1.87601) + (newB * 0.04156);
            double b = (newR * 0.01345) + (newG * -0.11839) + (newB * 1.01541);

            // Adobe RGB uses a pure power curve with no linear segment; 0.45470… is 1/2.19921875,
            // the exponent AdobeRGB2XYZ uses.
            r = Math.Pow(r, 0.4547069271758437);
            g = Math.Pow(g, 0.4547069271758437);
            b = Math.Pow(b, 0.4547069271758437);

            return new ColorRGB((r * 255).ToInt(), (g * 255).ToInt(), (b * 255).ToInt());
        }

        /// <summary>
        /// 将AdobeRGB转为XYZ
        /// </summary>
        public static void AdobeRGB2XYZ(ColorRGB rgb, out double x, out double y, out double z)
        {
            double newR = rgb.R / 255.0;
            double newG = rgb.G / 255.0;
            double newB = rgb.B / 255.0;

            newR = Math.Pow(newR, 2.19921875);
            newG = Math.Pow(newG, 2.19921875);
            newB = Math.Pow(newB, 2.19921875);

            newR *= 100;
            newG *= 100;
            newB *= 100;

            // These results are on the same 0..100 scale as RGB2XYZ, so white gives about 95.04,
            // 100, 108.88.
            x = newR * 0.57667 + newG * 0.18555 + newB * 0.18819;
            y = newR * 0.29738 + newG * 0.62735 + newB * 0.07527;
            z = newR * 0.02703 + newG * 0.07069 + newB * 0.9911;
        }

        /// <summary>
        /// 将Yxy转为RGB
        /// </summary>
        public static ColorRGB Yxy2RGB(double Y, double x, double y)
        {
            // Rebuilds X and Z from luminance Y and chromaticity x, y as X = xY/y and Z =
            // (1-x-y)Y/y; e.g. Y 100, x 0.3127, y 0.329 gives X ≈ 95.05 and Z ≈ 108.9.
            double x2 = x * (Y / y);
            double z = (1 - x - y) * (Y / y);
            return XYZ2RGB(x2, Y, z);
        }

        /// <summary>
        /// 将RGB转为Yxy
        /// </summary>
        public static void RGB2Yxy(ColorRGB rgb, out double Y, out double x, out double y)
        {
            double X, z;
            RGB2XYZ(rgb, out X, out Y, out z);
            // Y is kept from XYZ, and x and y are shares of the sum, so white gives about 0.3127
            // and 0.329; for black the sum is 0 and both come out NaN.
            x = X / (X + Y + z);
            y = Y / (X + Y + z);
        }
    }
}
