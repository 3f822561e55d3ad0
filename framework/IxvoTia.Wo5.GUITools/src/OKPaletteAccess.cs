using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Stellt statische Methoden bereit, die den Zugriff auf den Palette-Anbieter erleichtert
    /// </summary>
    public static class OKPaletteAccess
    {
        /// <summary>
        /// Liefert die resolvede Farbe von der Uebergebenen Krypton-Kontrolle.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="style">Der Stil</param>
        /// <param name="state">Der Zustand</param>
        /// <returns></returns>
        public static Color GetBackColor1(Control c, PaletteBackStyle style, PaletteState state)
        {
            // Only Krypton visual controls expose a resolved palette; any other control, including
            // null, yields Color.Empty.
            if (c is VisualControlBase)
            {
                return (c as VisualControlBase).GetResolvedPalette().GetBackColor1(style, state);
            }

            return Color.Empty;
        }

        /// <summary>
        /// Liefert die resolvede Farbe von der Uebergebenen Krypton-Kontrolle.
        /// </summary>
        /// <param name="style"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static Color GetContentShortTextColor1(Control c, PaletteContentStyle style, PaletteState state)
        {
            // Same rule as for the back colour: Color.Empty unless the control is a
            // VisualControlBase, so callers should test for Color.Empty before using the result.
            if (c is VisualControlBase)
            {
                return (c as VisualControlBase).GetResolvedPalette().GetContentShortTextColor1(style, state);
            }

            return Color.Empty;
        }
    }
}
