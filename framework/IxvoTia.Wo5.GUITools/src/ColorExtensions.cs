/*
 * Converts a System.Drawing.Color to HSL, scales saturation or lightness, or rotates the hue, and
 * converts the result back to RGB. Hue is stored as a fraction of a full turn. ToRGB clamps every
 * channel and keeps the original alpha.
 */
using System;
using System.Drawing;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Farbverschiebungen für abgeleitete Zellfarben: Sättigung und Helligkeit skalieren, und
    /// im HSL-Farbraum den Farbton drehen.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// Farbe im HSL-Raum: Hue 0..1 (ein voller Umlauf), Saturation und Lightness 0..1.
        /// </summary>
        public struct HSL
        {
            public double Hue;
            public double Saturation;
            public double Lightness;
            public int Alpha;

            /// <summary>
            /// Dreht den Farbton um Amount Umläufe (0.5 = Gegenfarbe).
            /// </summary>
            public HSL RotateHue(double Amount)
            {
                HSL result = this;
                // In C#, % keeps the sign of the dividend, so a negative result is wrapped on the
                // next line. For example, 0.2 - 0.5 gives -0.3, which becomes 0.7.
                result.Hue = (Hue + Amount) % 1.0;
                if (result.Hue < 0) result.Hue += 1.0;
                return result;
            }

            public Color ToRGB()
            {
                double r, g, b;
                // With no saturation, the colour is a grey, with every channel equal to the
                // lightness.
                if (Saturation <= 0)
                    r = g = b = Lightness;
                else
                {
                    // q is the highest channel value and p the lowest. For example, L = 0.25 and S
                    // = 0.5 give q = 0.375 and p = 0.125.
                    double q = Lightness < 0.5 ? Lightness * (1 + Saturation) : Lightness + Saturation - Lightness * Saturation;
                    double p = 2 * Lightness - q;
                    // Red is sampled a third of a turn ahead of the hue and blue a third behind
                    // it. HueToChannel wraps these offsets back into 0..1.
                    r = HueToChannel(p, q, Hue + 1.0 / 3);
                    g = HueToChannel(p, q, Hue);
                    b = HueToChannel(p, q, Hue - 1.0 / 3);
                }
                return Color.FromArgb(Alpha, ToByte(r), ToByte(g), ToByte(b));
            }

            private static double HueToChannel(double p, double q, double t)
            {
                if (t < 0) t += 1;
                if (t > 1) t -= 1;
                // The channel rises from p to q over the first sixth, stays at q up to one half,
                // and falls back to p by two thirds.
                if (t < 1.0 / 6) return p + (q - p) * 6 * t;
                if (t < 0.5) return q;
                if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
                return p;
            }
        }

        public static HSL ToHSL(this Color Color)
        {
            // GetHue returns degrees from 0 to 360, so dividing by 360 gives a fraction of a turn.
            return new HSL
            {
                Hue = Color.GetHue() / 360.0,
                Saturation = Color.GetSaturation(),
                Lightness = Color.GetBrightness(),
                Alpha = Color.A
            };
        }

        /// <summary>
        /// Multipliziert die Sättigung mit Factor (auf 0..1 begrenzt).
        /// </summary>
        public static Color ModifySaturation(this Color Color, double Factor)
        {
            HSL hsl = Color.ToHSL();
            // A factor above 1 can push saturation past 1, and a negative factor below 0, so the
            // result is clamped.
            hsl.Saturation = Clamp(hsl.Saturation * Factor);
            return hsl.ToRGB();
        }

        /// <summary>
        /// Multipliziert die Helligkeit mit Factor (auf 0..1 begrenzt).
        /// </summary>
        public static Color ModifyBrightness(this Color Color, double Factor)
        {
            HSL hsl = Color.ToHSL();
            hsl.Lightness = Clamp(hsl.Lightness * Factor);
            return hsl.ToRGB();
        }

        private static double Clamp(double value)
        {
            return Math.Max(0, Math.Min(1, value));
        }

        private static int ToByte(double value)
        {
            // Math.Round rounds halves to even by default. For example, 0.5 × 255 = 127.5 becomes
            // 128.
            return (int)Math.Round(Clamp(value) * 255);
        }
    }
}
