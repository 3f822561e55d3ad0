/*
 * Central palette of System.Drawing colors for the Wo5 user interface, exposed as static read-only
 * properties on a struct that has no instance state. Every getter returns a Color value on each
 * read, so there is nothing to initialize and no order of calls to keep. The TypeConverter and
 * Editor attributes tie the type to the standard color converter and color editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace IxvoTia.Wo5.Constants
{
    /// <summary>
    /// Common Color Values for Wo5
    /// </summary>
    [Serializable, TypeConverter(typeof(System.Drawing.ColorConverter)),
    Editor("System.Drawing.Design.ColorEditor, System.Drawing.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
    [System.Diagnostics.DebuggerDisplay("{NameAndARGBValue}")]
    public struct Wo5Colors
    {
        #region Controls
        public static System.Drawing.Color InputControlActiveBack { get { return Color.Lavender; } }
        /// <summary>
        /// This is a named color, and Color.Equals also compares the name state, so Color.White
        /// does not equal Color.FromArgb(255, 255, 255) even though their ToArgb() values are
        /// equal.
        /// </summary>
        public static System.Drawing.Color InputControlInActiveBack { get { return Color.White; } }
        #endregion
        #region Windows
        /// <summary>
        /// RGB 121, 32, 103 is the same color as the "#792067" fallback returned by
        /// MenuCategoryProperties.GetHtmlColor; the two literals are separate, so changing one
        /// leaves the other unchanged.
        /// </summary>
        public static System.Drawing.Color Logo { get { return Color.FromArgb(121, 32, 103); } }
        public static System.Drawing.Color BorderColorAdminWindows { get { return Color.Silver; } }
        public static System.Drawing.Color DividerColorActive { get { return Color.Gray; } }
        public static System.Drawing.Color DividerColorInActive { get { return Color.LightGray; } }
        /// <summary>
        /// FromArgb with three arguments gives an opaque color (alpha 255). Seven properties here
        /// repeat 247, 253, 250 as their own literal, so each must be changed individually.
        /// </summary>
        public static System.Drawing.Color HeaderGroupForMaskColorActive { get { return Color.FromArgb(247, 253, 250); } }
        public static System.Drawing.Color HeaderGroupForMaskColorInActive { get { return Color.FromArgb(237, 237, 237); } }
        public static System.Drawing.Color DescriptionLableForeColor { get { return Color.FromArgb(64, 64, 64); } }
        public static System.Drawing.Color DescriptionLableBackColor { get { return Color.FromArgb(247, 253, 250); } }
        public static System.Drawing.Color MainMenuForeColor { get { return Color.Black; } }
        public static System.Drawing.Color MainMenuBackColor { get { return Color.LightSteelBlue; } }
        public static System.Drawing.Color SeparatorColor { get { return Color.Silver; } }
        public static System.Drawing.Color DetailAreaMarginColor { get { return Color.Red; } }
        public static System.Drawing.Color HeaderFooterAdminColor { get { return Color.Yellow; } }
        public static System.Drawing.Color CurrencyColumnColor { get { return Color.Blue; } }
        public static System.Drawing.Color MenuStripBackColor { get { return Color.FromArgb(247, 253, 250); } }
        /// <summary>
        /// Differs from the 247, 253, 250 panel color in the red and blue components.
        /// </summary>
        public static System.Drawing.Color MainFormBackColor { get { return Color.FromArgb(237, 253, 245); } }
        public static System.Drawing.Color DetailFormBackColor { get { return Color.FromArgb(247, 253, 250); } }
        public static System.Drawing.Color DGVBackColorInfo { get { return Color.FromArgb(247, 253, 250); } }
        public static System.Drawing.Color StatusBarBackColor { get { return Color.FromArgb(247, 253, 250); } }
        public static System.Drawing.Color SearchBarMasterBackColor { get { return Color.FromArgb(247, 253, 250); } }
        public static System.Drawing.Color PreselectBarMasterBackColor { get { return Color.Cyan; } }
        public static System.Drawing.Color FrozenColumnBackColor { get { return Color.Blue; } }
        #endregion
        #region Text, Statusbar
        public static System.Drawing.Color InfoForeColor { get { return Color.Black; } }
        public static System.Drawing.Color InfoBackColor { get { return Color.FromArgb(253, 253, 209); } }
        public static System.Drawing.Color ActiveForeColor { get { return Color.Black; } }
        public static System.Drawing.Color ActiveBackColor { get { return Color.WhiteSmoke; } }
        /// <summary>
        /// The Selected pair uses white on black, the inverse of the black-on-WhiteSmoke Active
        /// pair above.
        /// </summary>
        public static System.Drawing.Color SelectedForeColor { get { return Color.White; } }
        public static System.Drawing.Color SelectedBackColor { get { return Color.Black; } }
        public static System.Drawing.Color FilterInfoColor { get { return Color.DarkGreen; } }
        #endregion
    }
}
