using System;
using System.Drawing;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Farbumrechnungen für die Oberfläche.
    /// </summary>
    public static class OKColorConverter
    {
        /// <summary>
        /// Hellt die Farbe um Steps Zehntel des Abstands zu Weiß auf (negative Steps: dunkelt um
        /// Zehntel zu Schwarz ab); Farbton und Sättigung bleiben. Beispiel: Steps 4 macht aus
        /// einer Helligkeit von 0,5 die Helligkeit 0,7.
        /// </summary>
        public static Color ModifyLuminance(this Color color, int Steps)
        {
            double Factor = Math.Max(-10, Math.Min(10, Steps)) / 10.0;
            double Luminance = color.GetBrightness();
            Luminance = Factor >= 0 ? Luminance + (1 - Luminance) * Factor : Luminance * (1 + Factor);
            return FromHsl(color.A, color.GetHue(), color.GetSaturation(), Luminance);
        }

        private static Color FromHsl(int Alpha, double Hue, double Saturation, double Luminance)
        {
            if (Saturation <= 0)
            {
                int Gray = (int)Math.Round(Luminance * 255);
                return Color.FromArgb(Alpha, Gray, Gray, Gray);
            }
            double Q = Luminance < 0.5 ? Luminance * (1 + Saturation) : Luminance + Saturation - Luminance * Saturation;
            double P = 2 * Luminance - Q;
            double H = Hue / 360.0;
            return Color.FromArgb(Alpha, Channel(P, Q, H + 1.0 / 3), Channel(P, Q, H), Channel(P, Q, H - 1.0 / 3));
        }

        private static int Channel(double P, double Q, double T)
        {
            if (T < 0) T += 1;
            if (T > 1) T -= 1;
            double Value;
            if (T < 1.0 / 6) Value = P + (Q - P) * 6 * T;
            else if (T < 0.5) Value = Q;
            else if (T < 2.0 / 3) Value = P + (Q - P) * (2.0 / 3 - T) * 6;
            else Value = P;
            return (int)Math.Round(Math.Max(0, Math.Min(1, Value)) * 255);
        }
    }
}
