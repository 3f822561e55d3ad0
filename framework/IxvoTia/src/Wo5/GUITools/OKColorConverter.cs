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
            ColorExtensions.HSL hsl = color.ToHSL();
            hsl.Lightness = Factor >= 0 ? hsl.Lightness + (1 - hsl.Lightness) * Factor : hsl.Lightness * (1 + Factor);
            return hsl.ToRGB();
        }
    }
}
