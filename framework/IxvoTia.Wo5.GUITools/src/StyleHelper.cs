/*
 * Extension methods that style WinForms and palette-based toolkit controls from a
 * PluginColorStyle, by writing colors, color styles, border flags and padding into each control's
 * per-state palette objects (StateCommon, StateNormal, StateTracking, StateSelected, StateDisabled
 * and the checked states). The class holds no fields, so calls share no state; each method only
 * assigns properties on the control it receives, and anything it leaves out keeps its earlier
 * value. Several overloads also hand the style object to the control through PCS or PluginStyle.
 * Some methods build on others and then overwrite the same properties, so call order decides which
 * value remains.
 */
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools
{
    public static class StyleHelper
    {

        /// <summary>
        /// The back color is the fixed Wo5Colors.DetailFormBackColor, the same value the
        /// TableLayoutPanel, OKRichTextBox, light grid background and rich text editor overloads
        /// use, so these controls share one back color whatever style is passed.
        /// </summary>
        public static void ActiveStyle(this Label label, PluginColorStyle pcs)
        {
            label.BackColor = Wo5Colors.DetailFormBackColor;
        }

        public static void ActiveStyle(this TableLayoutPanel tableLayoutPanel, PluginColorStyle pcs)
        {
            tableLayoutPanel.BackColor = Wo5Colors.DetailFormBackColor;
        }

        /// <summary>
        /// Solid draws the border as one flat Color1, so pcs.Dunkel becomes the whole border color
        /// with no gradient toward Color2.
        /// </summary>
        public static void ActiveStyle(this OKGroup okGroup, PluginColorStyle pcs)
        {
            okGroup.StateCommon.Border.ColorStyle = PaletteColorStyle.Solid;
            okGroup.StateCommon.Border.Color1 = pcs.Dunkel;
        }

        /// <summary>
        /// Colors the normal-state background with pcs.Dunkel and stores pcs on the control;
        /// ActiveStyleArtikelAuswertung runs this before ActiveStyleContent.
        /// </summary>
        public static void ActiveStyle(this OKNavigator okNavigator, PluginColorStyle pcs)
        {
            okNavigator.StateNormal.Back.Color1 = pcs.Dunkel;
            okNavigator.PCS = pcs;
        }

        /// <summary>
        /// Runs ActiveStyleContentBase first, then colors the panel behind the pages with
        /// pcs.Dunkel and stores pcs on the control last.
        /// </summary>
        public static void ActiveStyleContent(this OKNavigator OkNavigatorContent, PluginColorStyle pcs)
        {
            OkNavigatorContent.ActiveStyleContentBase(pcs);

            OkNavigatorContent.StateCommon.Panel.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateCommon.Panel.Color1 = pcs.Dunkel;

            // This overrides the PCS.refColor tab border set by ActiveStyleContentBase; if the
            // base call came after this line, the refColor border would show again.
            OkNavigatorContent.StateCommon.Tab.Border.Color1 = Color.Transparent;
            OkNavigatorContent.PCS = pcs;
        }

        /// <summary>
        /// Sets the tab layout and per-state tab colors but neither colors the panel nor stores the
        /// style, so callers add those themselves, as ActiveStyleContent does. Inside this method
        /// PCS is the parameter, not the control's PCS property, which ActiveStyleContent only sets
        /// after this returns.
        /// </summary>
        public static void ActiveStyleContentBase(this OKNavigator OkNavigatorContent, PluginColorStyle PCS)
        {
            OkNavigatorContent.Bar.TabStyle = TabStyle.FormTabMenus;
            OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.NextPrevious;
            // This padding differs from ActiveStyleContentBase2 only in its top value: 0 here, -1
            // there. Tabs also draw borders on all four sides here, but only on top, left and
            // right there.
            OkNavigatorContent.StateCommon.Bar.BarPaddingTabs = new Padding(-1, 0, -1, -1);
            OkNavigatorContent.StateCommon.Tab.Border.DrawBorders = PaletteDrawBorders.All;
            OkNavigatorContent.StateCommon.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateCommon.Tab.Border.Color1 = PCS.refColor;
            // Selected tabs use a fixed Wo5Colors value for back and border, so they look the same
            // under any style; only the tracking (mouse-over) tab follows pcs.Mittel.
            OkNavigatorContent.StateSelected.Tab.Back.Color1 = Wo5Colors.SearchBarMasterBackColor;
            OkNavigatorContent.StateSelected.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateSelected.Tab.Border.Color1 = Wo5Colors.SearchBarMasterBackColor;
            OkNavigatorContent.StateTracking.Tab.Back.Color1 = PCS.Mittel;
            OkNavigatorContent.StateTracking.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateTracking.Tab.Border.Color1 = PCS.Mittel;
        }

        /// <summary>
        /// Variant of ActiveStyleContentBase that also colors the normal back and the header group
        /// border with pcs.Dunkel. It draws the common tab border in pcs.Dunkel instead of
        /// PCS.refColor and does not store the style on the control.
        /// </summary>
        public static void ActiveStyleContentBase2(this OKNavigator OkNavigatorContent, PluginColorStyle PCS)
        {
            OkNavigatorContent.StateNormal.Back.Color1 = PCS.Dunkel;
            OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.NextPrevious;
            OkNavigatorContent.StateCommon.HeaderGroup.Border.Color1 = PCS.Dunkel;
            OkNavigatorContent.Bar.TabStyle = TabStyle.FormTabMenus;
            OkNavigatorContent.StateCommon.Tab.Border.DrawBorders = PaletteDrawBorders.TopLeftRight;
            OkNavigatorContent.StateCommon.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateCommon.Tab.Border.Color1 = PCS.Dunkel;
            OkNavigatorContent.StateCommon.Bar.BarPaddingTabs = new Padding(-1, -1, -1, -1);
            OkNavigatorContent.StateSelected.Tab.Back.Color1 = Wo5Colors.SearchBarMasterBackColor;
            OkNavigatorContent.StateSelected.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateSelected.Tab.Border.Color1 = Wo5Colors.SearchBarMasterBackColor;
            OkNavigatorContent.StateTracking.Tab.Back.Color1 = PCS.Mittel;
            OkNavigatorContent.StateTracking.Tab.Border.ColorStyle = PaletteColorStyle.Solid;
            OkNavigatorContent.StateTracking.Tab.Border.Color1 = PCS.Mittel;
        }

        /// <summary>
        /// Composes the two navigator overloads, then overwrites tab colors they set.
        /// ActiveStyleContentBase left selected tabs in SearchBarMasterBackColor and tracking tabs
        /// in pcs.Mittel; the lines below switch these to DetailFormBackColor and pcs.Hell. Calling
        /// ActiveStyle or ActiveStyleContent again afterwards would bring the earlier values back.
        /// </summary>
        public static void ActiveStyleArtikelAuswertung(this OKNavigator Navigator, PluginColorStyle PCS)
        {
            Navigator.ActiveStyle(PCS);
            Navigator.ActiveStyleContent(PCS);

            Navigator.StateSelected.Tab.Back.Color1 = Wo5Colors.DetailFormBackColor;
            Navigator.StateSelected.Tab.Border.Color1 = Wo5Colors.DetailFormBackColor;
            Navigator.StateSelected.Tab.Border.DrawBorders = PaletteDrawBorders.All;
            // Rounding 0 gives square corners, here and for tracking tabs below.
            Navigator.StateSelected.Tab.Border.Rounding = 0;
            Navigator.StateTracking.Tab.Back.Color1 = PCS.Hell;
            Navigator.StateTracking.Tab.Border.Color1 = PCS.Hell;
            Navigator.StateTracking.Tab.Border.DrawBorders = PaletteDrawBorders.All;
            Navigator.StateTracking.Tab.Border.Rounding = 0;
        }

        /// <summary>
        /// Only the normal-state border is colored; the header group overload below styles much
        /// more.
        /// </summary>
        public static void ActiveStyle(this OKHeaderGroupForMask okHeaderGroupForMask, PluginColorStyle pcs)
        {
            okHeaderGroupForMask.StateNormal.Border.Color1 = pcs.Dunkel;
        }

        /// <summary>
        /// Three zones get separate colors: the primary header and its border take pcs.Dunkel with
        /// pcs.White text, the body takes pcs.Heller, and the secondary header takes pcs.Hell with
        /// a pcs.Dunkel border and pcs.Black text. Only StateNormal is written, so other states
        /// keep their own palette values.
        /// </summary>
        public static void ActiveStyle(this OKHeaderGroup okHeaderGroup, PluginColorStyle pcs)
        {
            okHeaderGroup.StateNormal.Border.Color1 = pcs.Dunkel;

            okHeaderGroup.StateNormal.HeaderPrimary.Back.Color1 = pcs.Dunkel;
            okHeaderGroup.StateNormal.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Solid;

            okHeaderGroup.StateNormal.HeaderPrimary.Border.Color1 = pcs.Dunkel;
            okHeaderGroup.StateNormal.HeaderPrimary.Border.ColorStyle = PaletteColorStyle.Solid;

            // The palette colors ShortText and LongText separately, so both are set to keep all
            // header text in one color.
            okHeaderGroup.StateNormal.HeaderPrimary.Content.LongText.Color1 = pcs.White;
            okHeaderGroup.StateNormal.HeaderPrimary.Content.ShortText.Color1 = pcs.White;

            // Clearing the primary image removes any header icon, leaving only text.
            okHeaderGroup.ValuesPrimary.Image = null;

            okHeaderGroup.StateNormal.Back.Color1 = pcs.Heller;

            okHeaderGroup.StateNormal.HeaderSecondary.Back.Color1 = pcs.Hell;
            okHeaderGroup.StateNormal.HeaderSecondary.Back.ColorStyle = PaletteColorStyle.Solid;

            okHeaderGroup.StateNormal.HeaderSecondary.Border.Color1 = pcs.Dunkel;
            okHeaderGroup.StateNormal.HeaderSecondary.Border.ColorStyle = PaletteColorStyle.Solid;

            okHeaderGroup.StateNormal.HeaderSecondary.Content.LongText.Color1 = pcs.Black;
            okHeaderGroup.StateNormal.HeaderSecondary.Content.ShortText.Color1 = pcs.Black;
        }

        /// <summary>
        /// Only the separator and Panel2 are colored; Panel1 keeps whatever back it had.
        /// </summary>
        public static void ActiveStyle(this OKSplitContainer okSplitContainer, PluginColorStyle pcs)
        {
            okSplitContainer.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
            okSplitContainer.StateCommon.Separator.Back.Color1 = pcs.Mittel;

            okSplitContainer.Panel2.StateNormal.ColorStyle = PaletteColorStyle.Solid;
            okSplitContainer.Panel2.StateNormal.Color1 = pcs.Dunkel;

        }

        /// <summary>
        /// Values in StateCommon apply to every state that does not set its own, so the panel shows
        /// pcs.Mittel throughout.
        /// </summary>
        public static void ActiveStyle(this OKPanel okPanel, PluginColorStyle pcs)
        {
            okPanel.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            okPanel.StateCommon.Color1 = pcs.Mittel;
        }

        public static void ActiveStyle(this OKRadioButton oKRadioButton, PluginColorStyle pcs)
        {

        }

        /// <summary>
        /// Normal and active backs share DetailFormBackColor, so the box does not change color when
        /// it gains focus; only the border follows the style.
        /// </summary>
        public static void ActiveStyle(this OKRichTextBox okRichTextBox, PluginColorStyle pcs)
        {
            okRichTextBox.StateNormal.Back.Color1 = Wo5Colors.DetailFormBackColor;
            okRichTextBox.StateActive.Back.Color1 = Wo5Colors.DetailFormBackColor;
            okRichTextBox.StateCommon.Border.ColorStyle = PaletteColorStyle.Solid;
            okRichTextBox.StateCommon.Border.Color1 = pcs.Mittel;
        }

        /// <summary>
        /// Turns the box into a read-only info display with a pcs.Heller back and a pcs.Dunkel
        /// border that is drawn only when withBorder is true. Padding is set only in the bordered
        /// case: with withBorder false, earlier padding stays, so a box first styled with a border
        /// and later without one keeps its 6-pixel padding.
        /// </summary>
        public static void WizardInfoTextStyle(this OKRichTextBox okRichTextBox, PluginColorStyle pcs, bool withBorder = false)
        {
            okRichTextBox.StateCommon.Back.Color1 = pcs.Heller;

            okRichTextBox.ReadOnly = true;

            okRichTextBox.StateCommon.Border.ColorStyle = PaletteColorStyle.Solid;
            okRichTextBox.StateCommon.Border.Color1 = pcs.Dunkel;
            // An explicit InheritBool replaces the inherited Draw value, so the default call with
            // withBorder false hides the border even though its color was just set.
            okRichTextBox.StateCommon.Border.Draw = withBorder ? InheritBool.True : InheritBool.False;

            if (withBorder)
                okRichTextBox.Padding = new Padding(6);
        }

        /// <summary>
        /// Enabled, ReadOnly false and TabStop true undo what WizardInfoTextStyle sets, so
        /// whichever of the two runs last decides whether the user can type into the box.
        /// </summary>
        public static void ActiveStyle(this OKTextbox okTextbox, PluginColorStyle pcs)
        {
            okTextbox.Enabled = true;
            okTextbox.ReadOnly = false;
            okTextbox.TabStop = true;
            okTextbox.PCS = pcs;
        }

        /// <summary>
        /// Same steps as the OKRichTextBox overload: read-only, pcs.Heller back, pcs.Dunkel border
        /// drawn only with withBorder, and 6 pixels of padding added only in that case.
        /// </summary>
        public static void WizardInfoTextStyle(this OKTextbox okTextBox, PluginColorStyle pcs, bool withBorder = false)
        {
            okTextBox.StateCommon.Back.Color1 = pcs.Heller;

            okTextBox.ReadOnly = true;

            okTextBox.StateCommon.Border.ColorStyle = PaletteColorStyle.Solid;
            okTextBox.StateCommon.Border.Color1 = pcs.Dunkel;
            okTextBox.StateCommon.Border.Draw = withBorder ? InheritBool.True : InheritBool.False;

            if (withBorder)
                okTextBox.Padding = new Padding(6);
        }

        /// <summary>
        /// Same assignments as WizardInfoTextStyle for OKTextbox, applied to a KryptonTextBox.
        /// </summary>
        public static void FeedbackInfoStyle(this KryptonTextBox KryptonTextBox, PluginColorStyle pcs, bool withBorder = false)
        {
            KryptonTextBox.StateCommon.Back.Color1 = pcs.Heller;

            KryptonTextBox.ReadOnly = true;

            KryptonTextBox.StateCommon.Border.ColorStyle = PaletteColorStyle.Solid;
            KryptonTextBox.StateCommon.Border.Color1 = pcs.Dunkel;
            KryptonTextBox.StateCommon.Border.Draw = withBorder ? InheritBool.True : InheritBool.False;

            if (withBorder)
                KryptonTextBox.Padding = new Padding(6);
        }

        /// <summary>
        /// A plain WinForms TextBox has no palette states, so only BackColor is set, and unlike the
        /// palette overloads the box is not made read-only.
        /// </summary>
        public static void WizardInfoTextStyle(this TextBox textBox, PluginColorStyle pcs)
        {
            textBox.BackColor = pcs.Heller;
        }

        /// <summary>
        /// Like WizardButtonStyle, plus a transparent common back: with Solid style and both colors
        /// transparent, the button draws no fill of its own until tracking fills it with pcs.Dunkel
        /// and turns the text white.
        /// </summary>
        public static void WizardMainButtonStyle(this OKButton oKButton, PluginColorStyle pcs)
        {
            oKButton.StateCommon.Border.Color1 = pcs.Dunkel;
            oKButton.StateCommon.Content.LongText.Color1 = Color.Black;
            oKButton.StateCommon.Content.ShortText.Color1 = Color.Black;

            oKButton.StateCommon.Back.Color1 = Color.Transparent;
            oKButton.StateCommon.Back.Color2 = Color.Transparent;
            oKButton.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;

            oKButton.StateDisabled.Border.Color1 = pcs.Mittel;
            oKButton.StateDisabled.Content.LongText.Color1 = pcs.Dunkel;
            oKButton.StateDisabled.Content.ShortText.Color1 = pcs.Dunkel;

            oKButton.StateTracking.Back.Color1 = pcs.Dunkel;
            oKButton.StateTracking.Back.ColorStyle = PaletteColorStyle.Solid;
            // Only the tracking border's style is set here, not its color, so that color comes
            // from the StateCommon border value pcs.Dunkel above; the other button overloads do
            // the same.
            oKButton.StateTracking.Border.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Content.LongText.Color1 = Color.White;
            oKButton.StateTracking.Content.ShortText.Color1 = Color.White;
        }

        /// <summary>
        /// Sets text and border for the common, disabled and tracking states but leaves the common
        /// back alone, so the button keeps its palette background until tracked.
        /// </summary>
        public static void WizardButtonStyle(this OKButton oKButton, PluginColorStyle pcs)
        {
            oKButton.StateCommon.Border.Color1 = pcs.Dunkel;
            oKButton.StateCommon.Content.LongText.Color1 = Color.Black;
            oKButton.StateCommon.Content.ShortText.Color1 = Color.Black;

            oKButton.StateDisabled.Border.Color1 = pcs.Mittel;
            oKButton.StateDisabled.Content.LongText.Color1 = pcs.Dunkel;
            oKButton.StateDisabled.Content.ShortText.Color1 = pcs.Dunkel;

            oKButton.StateTracking.Back.Color1 = pcs.Dunkel;
            oKButton.StateTracking.Back.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Border.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Content.LongText.Color1 = Color.White;
            oKButton.StateTracking.Content.ShortText.Color1 = Color.White;
        }

        /// <summary>
        /// Adds a checked state to the wizard button colors: a checked button sits on pcs.Mittel
        /// with white text and a pcs.White border, tracking shows pcs.Dunkel with white text, and a
        /// disabled button shows pcs.Dunkel text with a pcs.Mittel border.
        /// </summary>
        public static void WizardButtonStyle(this OKCheckButton oKButton, PluginColorStyle pcs)
        {
            oKButton.StateCommon.Border.Color1 = pcs.Dunkel;
            oKButton.StateCommon.Content.LongText.Color1 = Color.Black;
            oKButton.StateCommon.Content.ShortText.Color1 = Color.Black;

            oKButton.StateCheckedNormal.Back.Color1 = pcs.Mittel;
            oKButton.StateCheckedNormal.Back.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateCheckedNormal.Border.Color1 = pcs.White;
            oKButton.StateCheckedNormal.Content.LongText.Color1 = Color.White;
            oKButton.StateCheckedNormal.Content.ShortText.Color1 = Color.White;

            oKButton.StateDisabled.Border.Color1 = pcs.Mittel;
            oKButton.StateDisabled.Content.LongText.Color1 = pcs.Dunkel;
            oKButton.StateDisabled.Content.ShortText.Color1 = pcs.Dunkel;

            oKButton.StateTracking.Back.Color1 = pcs.Dunkel;
            oKButton.StateTracking.Back.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Border.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Content.LongText.Color1 = Color.White;
            oKButton.StateTracking.Content.ShortText.Color1 = Color.White;
        }

        /// <summary>
        /// Same colors as the OKButton WizardButtonStyle; the style object is also stored in
        /// PluginStyle.
        /// </summary>
        public static void WizardButtonStyle(this OKSplitButton oKButton, PluginColorStyle pcs)
        {
            oKButton.StateCommon.Border.Color1 = pcs.Dunkel;
            oKButton.StateCommon.Content.LongText.Color1 = Color.Black;
            oKButton.StateCommon.Content.ShortText.Color1 = Color.Black;

            oKButton.StateDisabled.Border.Color1 = pcs.Mittel;
            oKButton.StateDisabled.Content.LongText.Color1 = pcs.Dunkel;
            oKButton.StateDisabled.Content.ShortText.Color1 = pcs.Dunkel;

            oKButton.StateTracking.Back.Color1 = pcs.Dunkel;
            oKButton.StateTracking.Back.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Border.ColorStyle = PaletteColorStyle.Solid;
            oKButton.StateTracking.Content.LongText.Color1 = Color.White;
            oKButton.StateTracking.Content.ShortText.Color1 = Color.White;

            oKButton.PluginStyle = pcs;
        }

        /// <summary>
        /// Same as WizardMainButtonStyle, but it also sets the common border to Solid, so the
        /// normal border draws flat in pcs.Dunkel.
        /// </summary>
        public static void FeedbackStyle(this KryptonButton KryptonButton, PluginColorStyle pcs)
        {
            KryptonButton.StateCommon.Border.Color1 = pcs.Dunkel;
            KryptonButton.StateCommon.Content.LongText.Color1 = Color.Black;
            KryptonButton.StateCommon.Content.ShortText.Color1 = Color.Black;

            KryptonButton.StateCommon.Back.Color1 = Color.Transparent;
            KryptonButton.StateCommon.Back.Color2 = Color.Transparent;
            KryptonButton.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            KryptonButton.StateCommon.Border.ColorStyle = PaletteColorStyle.Solid;

            KryptonButton.StateDisabled.Border.Color1 = pcs.Mittel;
            KryptonButton.StateDisabled.Content.LongText.Color1 = pcs.Dunkel;
            KryptonButton.StateDisabled.Content.ShortText.Color1 = pcs.Dunkel;

            KryptonButton.StateTracking.Back.Color1 = pcs.Dunkel;
            KryptonButton.StateTracking.Back.ColorStyle = PaletteColorStyle.Solid;
            KryptonButton.StateTracking.Border.ColorStyle = PaletteColorStyle.Solid;
            KryptonButton.StateTracking.Content.LongText.Color1 = Color.White;
            KryptonButton.StateTracking.Content.ShortText.Color1 = Color.White;
        }

        /// <summary>
        /// Same enable steps as the OKTextbox overload, then the style is stored.
        /// </summary>
        public static void ActiveStyle(this OKSearchBox okSearchBox, PluginColorStyle pcs)
        {
            okSearchBox.Enabled = true;
            okSearchBox.ReadOnly = false;
            okSearchBox.TabStop = true;

            okSearchBox.PCS = pcs;
        }

        public static void ActiveStyle(this OKTextboxLight okTextboxLight, PluginColorStyle pcs)
        {
            okTextboxLight.Enabled = true;
            okTextboxLight.ReadOnly = false;
            okTextboxLight.TabStop = true;
            okTextboxLight.PCS = pcs;
        }

        /// <summary>
        /// Unlike the other info-text overloads, this writes back and content colors into
        /// StateNormal and StateActive as well as StateCommon. Values set earlier on those states
        /// therefore cannot keep the box from showing pcs.Heller and pcs.Black, whether focused or
        /// not. The border is always hidden; there is no withBorder option.
        /// </summary>
        public static void WizardInfoTextStyle(this OKTextboxLight textBox, PluginColorStyle pcs)
        {
            textBox.StateCommon.Back.Color1 = pcs.Heller;
            textBox.StateCommon.Content.Color1 = pcs.Black;
            textBox.StateCommon.Border.Draw = InheritBool.False;

            textBox.StateNormal.Back.Color1 = pcs.Heller;
            textBox.StateNormal.Content.Color1 = pcs.Black;

            textBox.StateActive.Back.Color1 = pcs.Heller;
            textBox.StateActive.Content.Color1 = pcs.Black;

            textBox.ReadOnly = true;
        }

        /// <summary>
        /// Only stores the style; unlike the text-input overloads, Enabled, ReadOnly and TabStop
        /// are left as they are.
        /// </summary>
        public static void ActiveStyle(this OKNumericUpDown okNumericUpDown, PluginColorStyle pcs)
        {
            okNumericUpDown.PCS = pcs;
        }

        /// <summary>
        /// Same enable steps as the text boxes, so this also reverses an earlier read-only or
        /// disabled setting.
        /// </summary>
        public static void ActiveStyle(this OKFormatBox okFormatBox, PluginColorStyle pcs)
        {
            okFormatBox.Enabled = true;
            okFormatBox.ReadOnly = false;
            okFormatBox.TabStop = true;
            okFormatBox.PCS = pcs;
        }

        public static void ActiveStyle(this OKDateBox okDateBox, PluginColorStyle pcs)
        {
            okDateBox.Enabled = true;
            okDateBox.ReadOnly = false;
            okDateBox.TabStop = true;
            okDateBox.PCS = pcs;
        }

        /// <summary>
        /// Column and row headers sit on pcs.Mittel with pcs.Hell borders, the reverse of the
        /// OKGrid overload, which uses pcs.Hell backs with pcs.Mittel borders. The area behind the
        /// rows gets DetailFormBackColor, and the style is stored in both PluginStyle and PCS.
        /// </summary>
        public static void ActiveStyle(this OKGridLight okGridLight, PluginColorStyle pcs)
        {
            okGridLight.StateCommon.HeaderColumn.Back.Color1 = pcs.Mittel;
            okGridLight.StateCommon.HeaderColumn.Border.Color1 = pcs.Hell;
            // Column header cells draw bottom, left and right borders, with no top line.
            okGridLight.StateCommon.HeaderColumn.Border.DrawBorders = PaletteDrawBorders.BottomLeftRight;

            okGridLight.StateCommon.Background.ColorStyle = PaletteColorStyle.Solid;
            okGridLight.StateCommon.Background.Color1 = Wo5Colors.DetailFormBackColor;

            okGridLight.StateCommon.HeaderRow.Back.ColorStyle = PaletteColorStyle.Solid;
            okGridLight.StateCommon.HeaderRow.Back.Color1 = pcs.Mittel;
            okGridLight.StateCommon.HeaderRow.Border.Color1 = pcs.Hell;

            okGridLight.PluginStyle = pcs;
            okGridLight.PCS = pcs;
        }

        /// <summary>
        /// Unlike the light grid, this leaves the background behind the rows untouched.
        /// </summary>
        public static void ActiveStyle(this OKGrid okGrid, PluginColorStyle pcs)
        {
            okGrid.StateCommon.HeaderColumn.Back.Color1 = pcs.Hell;
            okGrid.StateCommon.HeaderColumn.Border.Color1 = pcs.Mittel;
            okGrid.StateCommon.HeaderColumn.Border.DrawBorders = PaletteDrawBorders.BottomLeftRight;

            okGrid.StateCommon.HeaderRow.Back.ColorStyle = PaletteColorStyle.Solid;
            okGrid.StateCommon.HeaderRow.Back.Color1 = pcs.Hell;
            okGrid.StateCommon.HeaderRow.Border.Color1 = pcs.Mittel;

            okGrid.PluginStyle = pcs;
            okGrid.PCS = pcs;
        }
        /// <summary>
        /// Uses the WinForms DefaultCellStyle, which covers cells without a style of their own:
        /// text in pcs.ForeColor, and selected cells in pcs.Focus on pcs.FocusBack. It neither
        /// touches headers nor stores the style, so a grid styled only by this keeps its earlier
        /// header colors.
        /// </summary>
        public static void SearchStyle(this OKGrid okGrid, PluginColorStyle pcs)
        {
            okGrid.DefaultCellStyle.ForeColor = pcs.ForeColor;
            okGrid.DefaultCellStyle.SelectionForeColor = pcs.Focus;
            okGrid.DefaultCellStyle.SelectionBackColor = pcs.FocusBack;
            okGrid.StateSelected.DataCell.Back.ColorStyle = PaletteColorStyle.Solid;
        }

        /// <summary>
        /// Normal items are filled with pcs.Focus. An item under the mouse switches to a
        /// pcs.FocusBack fill with pcs.Focus text and a pcs.Dunkel border, so tracked text takes
        /// the color the untracked item's back had.
        /// </summary>
        public static void ActiveStyle(this OKCombobox okCombobox, PluginColorStyle pcs)
        {
            okCombobox.StateTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCombobox.StateTracking.Item.Back.Color1 = pcs.FocusBack;
            okCombobox.StateTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCombobox.StateTracking.Item.Border.Color1 = pcs.Dunkel;
            okCombobox.StateTracking.Item.Content.ShortText.Color1 = pcs.Focus;

            okCombobox.StateNormal.Item.Back.Color1 = pcs.Focus;
            okCombobox.StateNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;

            okCombobox.PCS = pcs;
        }

        /// <summary>
        /// Hovered and checked items both use a pcs.Dunkel fill and border with white short text; a
        /// checked item under the mouse lightens to pcs.Mittel with black text. Unchecked,
        /// untracked items keep their palette defaults.
        /// </summary>
        public static void ActiveStyle(this OKCheckListBox okCheckListBox, PluginColorStyle pcs)
        {
            okCheckListBox.StateTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateTracking.Item.Back.Color1 = pcs.Dunkel;
            okCheckListBox.StateTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateTracking.Item.Border.Color1 = pcs.Dunkel;
            okCheckListBox.StateTracking.Item.Content.ShortText.Color1 = Color.White;

            okCheckListBox.StateCheckedNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedNormal.Item.Back.Color1 = pcs.Dunkel;
            okCheckListBox.StateCheckedNormal.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedNormal.Item.Border.Color1 = pcs.Dunkel;
            okCheckListBox.StateCheckedNormal.Item.Content.ShortText.Color1 = Color.White;

            okCheckListBox.StateCheckedTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedTracking.Item.Back.Color1 = pcs.Mittel;
            okCheckListBox.StateCheckedTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedTracking.Item.Border.Color1 = pcs.Mittel;
            okCheckListBox.StateCheckedTracking.Item.Content.ShortText.Color1 = Color.Black;

            okCheckListBox.PCS = pcs;
        }

        /// <summary>
        /// Fuller variant of the OKCheckListBox ActiveStyle that sets every item state and writes
        /// ShortText and LongText in both Color1 and Color2. Items without a state of their own are
        /// transparent with black short text and pcs.FocusBack long text; checked items take
        /// pcs.Dunkel, tracked ones pcs.FocusBack, and checked-tracked and pressed ones pcs.Hell.
        /// </summary>
        public static void BenutzerVerwaltungActiveStyle(this OKCheckListBox okCheckListBox, PluginColorStyle pcs)
        {
            // OverrideFocus is laid over the focused item's state; focus cues are drawn only here,
            // since every state below sets DrawFocus to False, and the focused item gets a
            // pcs.Mittel fill.
            okCheckListBox.OverrideFocus.Item.Content.DrawFocus = InheritBool.True;
            okCheckListBox.OverrideFocus.Item.Back.Color1 = pcs.Mittel;
            okCheckListBox.OverrideFocus.Item.Back.Color2 = pcs.Mittel;
            okCheckListBox.OverrideFocus.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.OverrideFocus.Item.Content.LongText.Color1 = Color.White;
            okCheckListBox.OverrideFocus.Item.Content.ShortText.Color1 = Color.Black;
            okCheckListBox.OverrideFocus.Item.Content.LongText.Color2 = Color.White;
            okCheckListBox.OverrideFocus.Item.Content.ShortText.Color2 = Color.Black;
            okCheckListBox.StateTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateTracking.Item.Back.Color1 = pcs.FocusBack;
            okCheckListBox.StateTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateTracking.Item.Border.Color1 = pcs.FocusBack;
            okCheckListBox.StateTracking.Item.Content.ShortText.Color1 = Color.White;
            okCheckListBox.StateTracking.Item.Content.LongText.Color1 = pcs.Focus;
            okCheckListBox.StateTracking.Item.Content.ShortText.Color2 = Color.White;
            okCheckListBox.StateTracking.Item.Content.LongText.Color2 = pcs.Focus;
            okCheckListBox.StateTracking.Item.Content.DrawFocus = InheritBool.False;
            okCheckListBox.StateCommon.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCommon.Item.Back.Color1 = Color.Transparent;
            okCheckListBox.StateCommon.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCommon.Item.Border.Color1 = Color.Transparent;
            okCheckListBox.StateCommon.Item.Content.DrawFocus = InheritBool.False;
            okCheckListBox.StateCommon.Item.Content.ShortText.Color1 = Color.Black;
            okCheckListBox.StateCommon.Item.Content.LongText.Color1 = pcs.FocusBack;
            okCheckListBox.StateCommon.Item.Content.ShortText.Color2 = Color.Black;
            okCheckListBox.StateCommon.Item.Content.LongText.Color2 = pcs.FocusBack;
            okCheckListBox.StateNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateNormal.Item.Back.Color1 = Color.Transparent;
            okCheckListBox.StateNormal.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateNormal.Item.Border.Color1 = Color.Transparent;
            okCheckListBox.StateNormal.Item.Content.ShortText.Color1 = Color.Black;
            okCheckListBox.StateNormal.Item.Content.LongText.Color1 = pcs.FocusBack;
            okCheckListBox.StateNormal.Item.Content.ShortText.Color2 = Color.Black;
            okCheckListBox.StateNormal.Item.Content.LongText.Color2 = pcs.FocusBack;
            okCheckListBox.StateNormal.Item.Content.DrawFocus = InheritBool.False;
            okCheckListBox.StateCheckedNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedNormal.Item.Back.Color1 = pcs.Dunkel;
            okCheckListBox.StateCheckedNormal.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedNormal.Item.Border.Color1 = pcs.Dunkel;
            okCheckListBox.StateCheckedNormal.Item.Content.ShortText.Color1 = Color.White;
            okCheckListBox.StateCheckedNormal.Item.Content.LongText.Color1 = pcs.Focus;
            okCheckListBox.StateCheckedNormal.Item.Content.ShortText.Color2 = Color.White;
            okCheckListBox.StateCheckedNormal.Item.Content.LongText.Color2 = pcs.Focus;
            okCheckListBox.StateCheckedNormal.Item.Content.DrawFocus = InheritBool.False;
            okCheckListBox.StateCheckedTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedTracking.Item.Back.Color1 = pcs.Hell;
            okCheckListBox.StateCheckedTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StateCheckedTracking.Item.Border.Color1 = pcs.Hell;
            okCheckListBox.StateCheckedTracking.Item.Content.ShortText.Color1 = Color.Black;
            okCheckListBox.StateCheckedTracking.Item.Content.LongText.Color1 = pcs.FocusBack;
            okCheckListBox.StateCheckedTracking.Item.Content.ShortText.Color2 = Color.Black;
            okCheckListBox.StateCheckedTracking.Item.Content.LongText.Color2 = pcs.FocusBack;
            okCheckListBox.StateCheckedTracking.Item.Content.DrawFocus = InheritBool.False;
            // Disabled items change only their text colors; back and border come from the
            // transparent StateCommon values above.
            okCheckListBox.StateDisabled.Item.Content.DrawFocus = InheritBool.False;
            okCheckListBox.StateDisabled.Item.Content.ShortText.Color1 = pcs.FocusBack;
            okCheckListBox.StateDisabled.Item.Content.LongText.Color1 = pcs.Dunkel;
            okCheckListBox.StateDisabled.Item.Content.ShortText.Color2 = pcs.FocusBack;
            okCheckListBox.StateDisabled.Item.Content.LongText.Color2 = pcs.Dunkel;
            okCheckListBox.StatePressed.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StatePressed.Item.Back.Color1 = pcs.Hell;
            okCheckListBox.StatePressed.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okCheckListBox.StatePressed.Item.Border.Color1 = pcs.Hell;
            okCheckListBox.StatePressed.Item.Content.ShortText.Color1 = pcs.FocusBack;
            okCheckListBox.StatePressed.Item.Content.LongText.Color1 = pcs.Dunkel;
            okCheckListBox.StatePressed.Item.Content.ShortText.Color2 = pcs.FocusBack;
            okCheckListBox.StatePressed.Item.Content.LongText.Color2 = pcs.Dunkel;
            okCheckListBox.StatePressed.Item.Content.DrawFocus = InheritBool.False;

            okCheckListBox.PCS = pcs;
        }

        /// <summary>
        /// Same item colors as the OKCheckListBox ActiveStyle overload, assignment for assignment.
        /// </summary>
        public static void ActiveStyle(this OKListBox okListBox, PluginColorStyle pcs)
        {
            okListBox.StateTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okListBox.StateTracking.Item.Back.Color1 = pcs.Dunkel;
            okListBox.StateTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okListBox.StateTracking.Item.Border.Color1 = pcs.Dunkel;
            okListBox.StateTracking.Item.Content.ShortText.Color1 = Color.White;

            okListBox.StateCheckedNormal.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okListBox.StateCheckedNormal.Item.Back.Color1 = pcs.Dunkel;
            okListBox.StateCheckedNormal.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okListBox.StateCheckedNormal.Item.Border.Color1 = pcs.Dunkel;
            okListBox.StateCheckedNormal.Item.Content.ShortText.Color1 = Color.White;

            okListBox.StateCheckedTracking.Item.Back.ColorStyle = PaletteColorStyle.Solid;
            okListBox.StateCheckedTracking.Item.Back.Color1 = pcs.Mittel;
            okListBox.StateCheckedTracking.Item.Border.ColorStyle = PaletteColorStyle.Solid;
            okListBox.StateCheckedTracking.Item.Border.Color1 = pcs.Mittel;
            okListBox.StateCheckedTracking.Item.Content.ShortText.Color1 = Color.Black;

            okListBox.PCS = pcs;
        }

        /// <summary>
        /// The button bar, splitter and spell-check area all get the fixed DetailFormBackColor; the
        /// style reaches the editor only through PluginStyle.
        /// </summary>
        public static void ActiveStyle(this OKRichTextEditorLight rtfedit, PluginColorStyle PCS)
        {
            rtfedit.BackColor_ButtonBar = Wo5Colors.DetailFormBackColor;
            rtfedit.BackColor_Splitter = Wo5Colors.DetailFormBackColor;
            rtfedit.BackColor_TLSpellCheck = Wo5Colors.DetailFormBackColor;

            rtfedit.PluginStyle = PCS;
        }
    }
}
