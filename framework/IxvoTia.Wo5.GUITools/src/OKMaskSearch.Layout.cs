/*
 * Positions and sizes the panels of the OKMaskSearch control for the current ViewMode, ShowMode
 * and OrientationMode, then sets the control's own height from the bottom edge of a laid-out
 * panel. AdjustLayout hides every panel, undoes any row shift left by an earlier StammdatenEigen
 * pass, configures the search panel and its buttons, and then places only the panels the view
 * needs, recording them in ViewModeActivPanels. Colors and an enable flag chosen once from
 * ShowMode are applied to the input fields of the panels placed. MoveStammdatenEigenRows shifts a
 * fixed set of Stammdaten rows, and stammdatenEigenShift remembers the distance so the next pass
 * can move them back. Before initialization a call only sets needsLayout.
 */
#nullable disable

using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.Constants;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Windows.Forms;




namespace IxvoTia.Wo5.GUITools
{
    public sealed partial class OKMaskSearch : UserControl, ISupportInitialize, IGUIPropertyAccessProvider, IGUIEventAccessProvider, IGUIAccessorProvider, IMementoOwner
    {
        // Distance the StammdatenEigen rows are currently moved up, or 0 when they are at their
        // original positions.
        private int stammdatenEigenShift;

        /// <summary>
        /// Rebuilds the layout from scratch on each call: visibility is reset first, so the result
        /// depends on the current properties and not on what the previous call showed. Vertical
        /// positions are chained, each panel's Top being the previous panel's Top plus its Height
        /// plus cVerticalSpaceBetweenPanels, so a change in one panel's Height moves everything
        /// below it on the next call. Reads Width, Height, ViewMode, ShowMode and OrientationMode;
        /// writes Height, AutoScrollMinSize, ViewModeActivPanels and, for StammdatenEigen and
        /// Info_Konto_SEPA_Fremd, the positions of individual fields.
        /// </summary>
        private void AdjustLayout()
        {
            // A call made while a pass is still running returns at once without changing anything.
            // A nested pass therefore can't interleave its moves with the outer one, which matters
            // most for the row shift and the distance stored for it.
            if (this.InsideAdjustLayout)
            {
                return;
            }

            // The flag is cleared in the outer finally. It is therefore reset as well after the
            // early return for an uninitialized control and when the layout code throws.
            this.InsideAdjustLayout = true;

            try
            {
                // Until initialization is done the call is only recorded in needsLayout, and no
                // size or position is touched.
                if (!this.Initialized)
                {
                    this.needsLayout = true;
                    return;
                }

                // Cleared before the work starts, so needsLayout is already false while the panels
                // are being placed, even if the pass below throws.
                this.needsLayout = false;

                // SuspendLayout here and ResumeLayout(true) in the inner finally batch the many
                // size and position changes of this pass into one layout run, and layout resumes
                // even when an exception escapes.
                this.SuspendLayout();

                try
                {
                    // Background and text color of a standalone input control in its normal state,
                    // read from the palette through the dummy control; these are used when
                    // ShowMode is an input mode.
                    var input_color = OKPaletteAccess.GetBackColor1(this.dummy, PaletteBackStyle.InputControlStandalone, PaletteState.Normal);

                    var input_text_color = OKPaletteAccess.GetContentShortTextColor1(this.dummy, PaletteContentStyle.InputControlStandalone, PaletteState.Normal);

                    var height = 0;
                    // The gap between the search area and the first panel below it is two panel
                    // gaps. Mode.none sets it to 0 together with the search panel's height.
                    // Example: with Suche.Height 0 and verticalspace 0, the first panel of a
                    // stacked view starts at Top 0.
                    var verticalspace = cVerticalSpaceBetweenPanels + cVerticalSpaceBetweenPanels;

                    var is_input = true;

                    // Four modes count as not input: the three search_not_editable modes and
                    // only_Information. Every other mode, among them input, none and
                    // search_editable_with_editbutton, keeps is_input true.
                    if (this.ShowMode == Mode.search_not_editable_with_editbutton || this.ShowMode == Mode.search_not_editable_with_clearbutton || this.ShowMode == Mode.search_not_editable_without_editbutton || this.ShowMode == Mode.only_Information)
                    {
                        is_input = false;
                    }

                    System.Drawing.Color col_back;
                    System.Drawing.Color col_fore;
                    bool is_enable;

                    // col_back, col_fore and is_enable are chosen once here and passed unchanged
                    // to every SetInputControlInfoStyle call in the view branches below: input
                    // modes get the palette colors read above, the other modes
                    // Wo5Colors.InfoBackColor and Wo5Colors.InfoForeColor.
                    if (is_input == true)
                    {
                        col_back = input_color;
                        col_fore = input_text_color;
                        is_enable = false;
                    }
                    else
                    {
                        col_back = Wo5Colors.InfoBackColor;
                        col_fore = Wo5Colors.InfoForeColor;
                        is_enable = true;
                    }

                    // PanelContainer takes the control's current size first, because every panel
                    // width below is derived from PanelContainer.Width.
                    this.PanelContainer.Width = this.Width;
                    this.PanelContainer.Height = this.Height;

                    // Starts from a known state: every content panel is hidden and each view
                    // branch shows only what it lays out. The Kundennummer and UStId rows are
                    // shown here because StammdatenEigen hides them and no branch of the switch
                    // turns them back on.
                    this.Info.Visible = false;
                    this.Stammdaten.Visible = false;
                    this.LieferAnschrift.Visible = false;
                    this.Konto.Visible = false;
                    this.Kommunikation.Visible = false;
                    this.KundennummerLbl.Visible = true;
                    this._Kundennummer.Visible = true;
                    this.UStIdLbl.Visible = true;
                    this._UStId.Visible = true;

                    // Rows moved up by a previous StammdatenEigen pass go back to their original
                    // positions.
                    if (this.stammdatenEigenShift != 0)
                    {
                        // This has to happen before the switch. StammdatenEigen measures move_up
                        // from _Anrede.Top, and measuring against the already moved row would give
                        // a distance of 0 while the rows stayed moved up. Example: rows moved up
                        // by 30 in the previous pass go down by 30 here.
                        this.MoveStammdatenEigenRows(this.stammdatenEigenShift);
                        // Reset to 0 so that a later pass in another view does not move the rows
                        // down a second time.
                        this.stammdatenEigenShift = 0;
                    }

                    // The first button spec of _Kundennummer is visible only in Mode.input; the
                    // Count check skips this step when the field has no button specs at all.
                    if (this._Kundennummer.ButtonSpecs.Count > 0)
                    {
                        if (this.ShowMode == Mode.input)
                        {
                            this._Kundennummer.ButtonSpecs[0].Visible = true;
                        }
                        else
                        {
                            this._Kundennummer.ButtonSpecs[0].Visible = false;
                        }
                    }

                    // The search panel is hidden in only_Information and none. Only Mode.none also
                    // sets its Height to 0 below, so in only_Information the panels under it still
                    // start cSucheHeight plus verticalspace down.
                    if (this.ShowMode == Mode.only_Information || this.ShowMode == Mode.none)
                    {
                        this.Suche.Visible = false;
                    }
                    else
                    {
                        this.Suche.Visible = true;
                    }

                    // The Edit button appears only in the two with_editbutton modes; ClearAll
                    // below appears only in search_not_editable_with_clearbutton.
                    if (this.ShowMode == Mode.search_editable_with_editbutton || this.ShowMode == Mode.search_not_editable_with_editbutton)
                    {
                        this.Edit.Visible = true;
                    }
                    else
                    {
                        this.Edit.Visible = false;
                    }

                    if (this.ShowMode == Mode.search_not_editable_with_clearbutton)
                    {
                        this.ClearAll.Visible = true;
                    }
                    else
                    {
                        this.ClearAll.Visible = false;
                    }

                    // Mode.none collapses the search area completely: its Height and the gap below
                    // it both become 0, so stacked panels start at the top of the container.
                    if (this.ShowMode == Mode.none)
                    {
                        this.Suche.Height = 0;
                        verticalspace = 0;
                    }
                    else
                    {
                        this.Suche.Height = cSucheHeight;
                    }

                    // Vertical orientation docks the search panel across the full width at the
                    // top. Horizontal orientation gives it the left half of the container, and the
                    // branches below put their second column to the right of it.
                    if (this.OrientationMode == Orientation.vertical)
                    {
                        this.Suche.Dock = DockStyle.Top;
                    }
                    else
                    {
                        this.Suche.Top = 0;
                        this.Suche.Left = 0;
                        // Half the container width minus half the horizontal gap and one pixel.
                        // Example: PanelContainer.Width 600 and cHorizontalSpaceBetweenPanels 10
                        // give 300 - 5 - 1 = 294; a right-column panel then gets Left 294 + 10 =
                        // 304. Integer division drops remainders, so Width 601 also gives 294.
                        this.Suche.Width = (this.PanelContainer.Width / 2) - (cHorizontalSpaceBetweenPanels / 2) - 1;
                        this.Suche.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    }

                    // Each case shows its panels, sets their position, width, anchor and tab
                    // order, sets height from the bottom edge of a laid-out panel, and styles
                    // input fields of those panels. A ViewMode without a case leaves every panel
                    // hidden and height at 0.
                    switch (this.ViewMode)
                    {
                        case View.Info:

                            this.Info.Visible = true;
                            this.Info.Left = 0;
                            // The first panel of a stacked view sits below the search area plus
                            // verticalspace; the same expression places the first panel in the
                            // other stacked views, StammdatenEigen excepted.
                            this.Info.Top = this.Suche.Height + verticalspace;
                            // The width leaves PanelContainer.Padding.Right free at the right
                            // edge, and the Left, Top and Right anchor keeps the panel stretching
                            // when the container is resized later.
                            this.Info.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.Info.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.Info.TabIndex = 1;
                            this.ViewModeActivPanels = ActivPanels.Info;

                            // In this view height is the bottom edge of Info, which becomes the
                            // control's Height at the end of the pass.
                            height = this.Info.Top + this.Info.Height;

                            break;

                        case View.All:

                            // Three panels stacked in one column, each cVerticalSpaceBetweenPanels
                            // below the previous, whatever OrientationMode is. Example:
                            // Suche.Height 30, cVerticalSpaceBetweenPanels 5 and Stammdaten.Height
                            // 200 give verticalspace 10, Stammdaten.Top 40 and LieferAnschrift.Top
                            // 30 + 10 + 200 + 5 = 245.
                            this.Stammdaten.Visible = true;
                            this.Stammdaten.Left = 0;
                            this.Stammdaten.Top = this.Suche.Height + verticalspace;
                            this.Stammdaten.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.Stammdaten.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.Stammdaten.TabIndex = 1;
                            this.Stammdaten.Enabled = true;
                            // Assigned with = first so that flags from the previous view are
                            // dropped; the two panels that follow add theirs with |=.
                            this.ViewModeActivPanels = ActivPanels.Stammdaten;

                            this.LieferAnschrift.Visible = true;
                            this.LieferAnschrift.Left = 0;
                            this.LieferAnschrift.Top = this.Suche.Height + verticalspace + Stammdaten.Height + cVerticalSpaceBetweenPanels;
                            this.LieferAnschrift.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.LieferAnschrift.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.LieferAnschrift.TabIndex = 2;
                            this.LieferAnschrift.Enabled = true;
                            this.ViewModeActivPanels |= ActivPanels.Lieferanschrift;

                            this.Konto.Visible = true;
                            this.Konto.Left = 0;
                            // The same chain extended by one more panel: Konto starts one gap
                            // below the bottom of LieferAnschrift, so height below ends at Konto's
                            // bottom edge.
                            this.Konto.Top = this.Suche.Height + verticalspace + Stammdaten.Height + cVerticalSpaceBetweenPanels + LieferAnschrift.Height + cVerticalSpaceBetweenPanels;
                            this.Konto.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.Konto.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.Konto.TabIndex = 3;
                            this.Konto.Enabled = true;
                            this.ViewModeActivPanels |= ActivPanels.Konto;

                            height = this.Konto.Top + this.Konto.Height;

                            // All three panels are visible, so the Stammdaten fields, the Liefer
                            // fields and the account fields all get the colors and flag chosen
                            // above.
                            GUIHelpers.SetInputControlInfoStyle(this._Kundennummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._UStId, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Anrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Titel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Vorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Nachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Firma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Strasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Land, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._PLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Ort, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferAnrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferTitel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferVorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferNachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferFirma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferZusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferZusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferStrasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferLand, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferPLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferOrt, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Beschreibung, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Inhaber, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Bank, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Kontonummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._IBAN, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BIC, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._MandatsrefNr, col_back, col_fore, is_enable);

                            break;

                        case View.StammdatenEigen:

                            // Hides the Kundennummer and UStId row and closes the gap: move_up is
                            // the distance from that row down to the Anrede row, and the rows from
                            // Anrede down move up by it. Example: _Kundennummer.Top 10 and
                            // _Anrede.Top 40 give move_up 30, so _Anrede moves to Top 10.
                            this.KundennummerLbl.Visible = false;
                            this._Kundennummer.Visible = false;
                            this.UStIdLbl.Visible = false;
                            this._UStId.Visible = false;

                            int move_up = this._Anrede.Top - this._Kundennummer.Top;
                            // Stored so that the next pass moves exactly these rows down by the
                            // same distance before anything else is measured.
                            this.stammdatenEigenShift = move_up;
                            this.MoveStammdatenEigenRows(-move_up);

                            this.Stammdaten.Visible = true;
                            this.Stammdaten.Left = 0;
                            // This view places Stammdaten at Top 0 rather than below the search
                            // area and its gap.
                            this.Stammdaten.Top = 0;
                            this.Stammdaten.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.Stammdaten.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.Stammdaten.TabIndex = 1;
                            this.Stammdaten.Enabled = true;
                            this.ViewModeActivPanels = ActivPanels.Stammdaten_Eigen;

                            // Stammdaten keeps its full Height while its content has moved up, so
                            // move_up is subtracted. Example: Top 0, Height 250 and move_up 30
                            // make the control 220 high.
                            height = this.Stammdaten.Top + this.Stammdaten.Height - move_up;

                            // Only the rows that stay visible are styled; _Kundennummer and _UStId
                            // are hidden in this view and keep the style they had.
                            GUIHelpers.SetInputControlInfoStyle(this._Anrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Titel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Vorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Nachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Firma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Strasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Land, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._PLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Ort, col_back, col_fore, is_enable);

                            break;

                        case View.Stammdaten:

                            // Vertical orientation puts Stammdaten under the search area at full
                            // width; horizontal orientation puts it in the right column beside the
                            // search panel at Top 0.
                            if (this.OrientationMode == Orientation.vertical)
                            {
                                this.Stammdaten.Visible = true;
                                this.Stammdaten.Left = 0;
                                this.Stammdaten.Top = this.Suche.Height + verticalspace;
                                this.Stammdaten.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Stammdaten.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Stammdaten.TabIndex = 1;
                                this.Stammdaten.Enabled = true;
                                this.ViewModeActivPanels = ActivPanels.Stammdaten;

                                height = this.Stammdaten.Top + this.Stammdaten.Height;

                                // In input modes the AsNew control goes verticalspace below the
                                // bottom of Stammdaten, right-aligned with Stammdaten's right
                                // edge, and height grows by verticalspace only. Example: height
                                // 300 and verticalspace 10 give AsNew.Top 310 and height 310.
                                if (is_input == true)
                                {
                                    this.AsNew.Top = height + verticalspace;
                                    this.AsNew.Left = this.Stammdaten.Width - this.AsNew.Width;
                                    this.AsNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                                    height += verticalspace;
                                }
                            }
                            else
                            {
                                this.Stammdaten.Visible = true;
                                // Right column: Left is the search panel's width plus the
                                // horizontal gap, and Width is the same half-width formula minus
                                // Padding.Right. With Top 0, height is simply Stammdaten's Height,
                                // since the search panel sits beside it, not above.
                                this.Stammdaten.Left = this.Suche.Width + cHorizontalSpaceBetweenPanels;
                                this.Stammdaten.Top = 0;
                                this.Stammdaten.Width = (this.PanelContainer.Width / 2) - (cHorizontalSpaceBetweenPanels / 2) - 1 - this.PanelContainer.Padding.Right;
                                this.Stammdaten.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Stammdaten.TabIndex = 1;
                                this.Stammdaten.Enabled = true;

                                height = this.Stammdaten.Top + this.Stammdaten.Height;
                            }

                            // Every Stammdaten field, including _Kundennummer and _UStId, gets the
                            // colors and flag chosen above, in both orientations.
                            GUIHelpers.SetInputControlInfoStyle(this._Kundennummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._UStId, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Anrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Titel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Vorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Nachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Firma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Strasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Land, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._PLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Ort, col_back, col_fore, is_enable);

                            break;

                        case View.Info_LieferAnschrift:

                            // Stacked in one column whatever OrientationMode is: Info below the
                            // search area, LieferAnschrift one panel gap under Info, with TabIndex
                            // 1 and 2 in that order.
                            this.Info.Visible = true;
                            this.Info.Left = 0;
                            this.Info.Top = this.Suche.Height + verticalspace;
                            this.Info.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.Info.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.Info.TabIndex = 1;
                            this.ViewModeActivPanels = ActivPanels.Info;

                            this.LieferAnschrift.Visible = true;
                            this.LieferAnschrift.Left = 0;
                            this.LieferAnschrift.Top = this.Suche.Height + verticalspace + Info.Height + cVerticalSpaceBetweenPanels;
                            this.LieferAnschrift.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.LieferAnschrift.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.LieferAnschrift.TabIndex = 2;
                            this.LieferAnschrift.Enabled = true;
                            this.ViewModeActivPanels |= ActivPanels.Lieferanschrift;

                            height = this.LieferAnschrift.Top + this.LieferAnschrift.Height;

                            // Only the Liefer fields are passed to SetInputControlInfoStyle in
                            // this view.
                            GUIHelpers.SetInputControlInfoStyle(this._LieferAnrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferTitel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferVorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferNachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferFirma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferZusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferZusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferStrasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferLand, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferPLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferOrt, col_back, col_fore, is_enable);

                            break;

                        case View.LieferAnschrift:

                            // LieferAnschrift alone, under the search area in vertical orientation
                            // or in the right column at Top 0 in horizontal orientation; its
                            // TabIndex is 2 in both.
                            if (this.OrientationMode == Orientation.vertical)
                            {
                                this.LieferAnschrift.Visible = true;
                                this.LieferAnschrift.Left = 0;
                                this.LieferAnschrift.Top = this.Suche.Height + verticalspace;
                                this.LieferAnschrift.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.LieferAnschrift.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.LieferAnschrift.TabIndex = 2;
                                this.LieferAnschrift.Enabled = true;

                                height = this.LieferAnschrift.Top + this.LieferAnschrift.Height;
                            }
                            else
                            {
                                this.LieferAnschrift.Visible = true;
                                this.LieferAnschrift.Left = this.Suche.Width + cHorizontalSpaceBetweenPanels;
                                this.LieferAnschrift.Top = 0;
                                this.LieferAnschrift.Width = (this.PanelContainer.Width / 2) - (cHorizontalSpaceBetweenPanels / 2) - 1 - this.PanelContainer.Padding.Right;
                                this.LieferAnschrift.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.LieferAnschrift.TabIndex = 2;
                                this.LieferAnschrift.Enabled = true;

                                height = this.LieferAnschrift.Top + this.LieferAnschrift.Height;
                            }

                            // Set after the orientation branch, so it holds for both orientations.
                            this.ViewModeActivPanels = ActivPanels.Lieferanschrift;

                            GUIHelpers.SetInputControlInfoStyle(this._LieferAnrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferTitel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferVorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferNachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferFirma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferZusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferZusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferStrasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferLand, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferPLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._LieferOrt, col_back, col_fore, is_enable);

                            break;

                        case View.Info_Kommunikation:

                            // Vertical orientation stacks Info and Kommunikation under the search
                            // area; horizontal orientation stacks both in the right column, beside
                            // the search panel.
                            if (this.OrientationMode == Orientation.vertical)
                            {
                                this.Info.Visible = true;
                                this.Info.Left = 0;
                                this.Info.Top = this.Suche.Height + verticalspace;
                                this.Info.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Info.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Info.TabIndex = 1;

                                this.Kommunikation.Visible = true;
                                this.Kommunikation.Left = 0;
                                this.Kommunikation.Top = this.Suche.Height + verticalspace + Info.Height + cVerticalSpaceBetweenPanels;
                                this.Kommunikation.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Kommunikation.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Kommunikation.TabIndex = 2;
                                this.Kommunikation.Enabled = true;

                                height = this.Kommunikation.Top + this.Kommunikation.Height;
                            }
                            else
                            {
                                this.Info.Visible = true;
                                this.Info.Left = this.Suche.Width + cHorizontalSpaceBetweenPanels;
                                this.Info.Top = 0;
                                this.Info.Width = (this.PanelContainer.Width / 2) - (cHorizontalSpaceBetweenPanels / 2) - 1 - this.PanelContainer.Padding.Right;
                                this.Info.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Info.TabIndex = 1;

                                this.Kommunikation.Visible = true;
                                this.Kommunikation.Left = this.Info.Left;
                                // Info.Top is 0 in this branch, so Kommunikation starts one gap
                                // below Info, with Info's Left and Width. Example: Info.Height 120
                                // and a gap of 5 give Kommunikation.Top 125 and height 125 plus
                                // Kommunikation.Height.
                                this.Kommunikation.Top = this.Info.Height + cVerticalSpaceBetweenPanels;
                                this.Kommunikation.Width = this.Info.Width;
                                this.Kommunikation.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Kommunikation.TabIndex = 2;
                                this.Kommunikation.Enabled = true;

                                height = this.Kommunikation.Top + this.Kommunikation.Height;
                            }

                            this.ViewModeActivPanels = ActivPanels.Info | ActivPanels.Kommunikation;

                            // Of these two panels only _Fax and _EMail are passed to
                            // SetInputControlInfoStyle.
                            GUIHelpers.SetInputControlInfoStyle(this._Fax, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._EMail, col_back, col_fore, is_enable);

                            break;

                        // The three Info_Konto views share one layout. They differ only in
                        // vertical orientation, where Info_Konto_Fremd hides the Beschreibung row
                        // and Info_Konto_SEPA_Fremd rearranges the account fields.
                        case View.Info_Konto:
                        case View.Info_Konto_Fremd:
                        case View.Info_Konto_SEPA_Fremd:

                            if (this.OrientationMode == Orientation.vertical)
                            {
                                if (ViewMode == View.Info_Konto_Fremd)
                                {
                                    this.BeschreibungLbl.Visible = false;
                                    this._Beschreibung.Visible = false;
                                }

                                this.Info.Visible = true;
                                this.Info.Left = 0;
                                this.Info.Top = this.Suche.Height + verticalspace;
                                this.Info.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Info.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Info.TabIndex = 1;

                                this.Konto.Visible = true;
                                this.Konto.Left = 0;
                                this.Konto.Top = this.Suche.Height + verticalspace + Info.Height + cVerticalSpaceBetweenPanels;
                                this.Konto.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Konto.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Konto.TabIndex = 2;
                                this.Konto.Enabled = true;

                                // One-time rearrangement guarded by Adusted2ViewMode. Positions
                                // are copied from control to control, so a second run would read
                                // IBAN's already moved position and put MandatsrefNr 27 pixels
                                // above the BLZ slot. Once it has run, Adusted2ViewMode equals the
                                // view and later passes skip it.
                                if (this.ViewMode == View.Info_Konto_SEPA_Fremd && this.Adusted2ViewMode != this.ViewMode)

                                {
                                    this.Adusted2ViewMode = this.ViewMode;
                                    // IBAN's original position and that of its label are saved
                                    // before they move, because MandatsrefNr and its label are
                                    // placed relative to them.
                                    int iban_left = this._IBAN.Left;
                                    int iban_top = this._IBAN.Top;
                                    int lbl_iban_left = this.IBANLbl.Left;
                                    int lbl_iban_top = this.IBANLbl.Top;
                                    // IBAN and its label take the slots of BLZ and its label, and
                                    // BIC and its label take those of Bank; BLZLbl, BankLbl and
                                    // the two info button specs are hidden.
                                    this.BLZLbl.Visible = false;
                                    this.BtnSpcIBANInfo.Visible = false;
                                    this.IBANLbl.Left = this.BLZLbl.Left;
                                    this.IBANLbl.Top = this.BLZLbl.Top;
                                    this._IBAN.Left = this._BLZ.Left;
                                    this._IBAN.Top = this._BLZ.Top;
                                    this.BankLbl.Visible = false;
                                    this.BtnSpcBICInfo.Visible = false;
                                    this.BICLbl.Left = this.BankLbl.Left;
                                    this.BICLbl.Top = this.BankLbl.Top;
                                    this._BIC.Left = this._Bank.Left;
                                    this._BIC.Top = this._Bank.Top;
                                    // MandatsrefNr and its label are hidden and moved 27 pixels
                                    // above IBAN's saved position; the Kontonummer row is hidden
                                    // too. Example: IBAN at Top 120 puts _MandatsrefNr at Top 93.
                                    this.MandatsrefNrLbl.Visible = false;
                                    this._MandatsrefNr.Visible = false;
                                    this.MandatsrefNrLbl.Left = lbl_iban_left;
                                    this.MandatsrefNrLbl.Top = lbl_iban_top - 27;
                                    this._MandatsrefNr.Left = iban_left;
                                    this._MandatsrefNr.Top = iban_top - 27;
                                    this.KontonummerLbl.Visible = false;
                                    this._Kontonummer.Visible = false;
                                }

                                // height is Konto's bottom edge; the field moves above happen
                                // inside Konto and don't change its Height.
                                height = this.Konto.Top + this.Konto.Height;
                            }
                            else
                            {
                                // Horizontal orientation stacks Info and Konto in the right
                                // column, as in Info_Kommunikation; the Fremd and SEPA_Fremd
                                // adjustments above belong to the vertical branch only.
                                this.Info.Visible = true;
                                this.Info.Left = this.Suche.Width + cHorizontalSpaceBetweenPanels;
                                this.Info.Top = 0;
                                this.Info.Width = (this.PanelContainer.Width / 2) - (cHorizontalSpaceBetweenPanels / 2) - 1 - this.PanelContainer.Padding.Right;
                                this.Info.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Info.TabIndex = 1;

                                this.Konto.Visible = true;
                                this.Konto.Left = this.Info.Left;
                                this.Konto.Top = this.Info.Height + cVerticalSpaceBetweenPanels;
                                this.Konto.Width = this.Info.Width;
                                this.Konto.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Konto.TabIndex = 2;
                                this.Konto.Enabled = true;

                                height = this.Konto.Top + this.Konto.Height;
                            }

                            // Set after the orientation branch, so all three Info_Konto views in
                            // both orientations report Info and Konto.
                            this.ViewModeActivPanels = ActivPanels.Info | ActivPanels.Konto;

                            // All eight account fields are styled, hidden ones included.
                            GUIHelpers.SetInputControlInfoStyle(this._Beschreibung, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Inhaber, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Bank, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Kontonummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._IBAN, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BIC, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._MandatsrefNr, col_back, col_fore, is_enable);

                            break;

                        case View.Konto:

                            // Konto alone under the search area with TabIndex 1, in the same place
                            // whatever OrientationMode is.
                            this.Konto.Visible = true;
                            this.Konto.Left = 0;
                            this.Konto.Top = this.Suche.Height + verticalspace;
                            this.Konto.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                            this.Konto.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                            this.Konto.TabIndex = 1;
                            this.Konto.Enabled = true;
                            this.ViewModeActivPanels = ActivPanels.Konto;

                            height = this.Konto.Top + this.Konto.Height;

                            GUIHelpers.SetInputControlInfoStyle(this._Beschreibung, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Inhaber, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Bank, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Kontonummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._IBAN, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BIC, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._MandatsrefNr, col_back, col_fore, is_enable);

                            break;

                        case View.Stammdaten_Konto:

                            // Vertical orientation stacks Stammdaten and then Konto under the
                            // search area. Horizontal orientation puts Konto in the left column
                            // below the search panel and Stammdaten in the right column at Top 0,
                            // with Konto first in tab order.
                            if (this.OrientationMode == Orientation.vertical)
                            {
                                this.Stammdaten.Visible = true;
                                this.Stammdaten.Left = 0;
                                this.Stammdaten.Top = this.Suche.Height + verticalspace;
                                this.Stammdaten.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Stammdaten.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Stammdaten.TabIndex = 1;
                                this.Stammdaten.Enabled = true;

                                this.Konto.Visible = true;
                                this.Konto.Left = 0;
                                this.Konto.Top = this.Suche.Height + verticalspace + Stammdaten.Height + cVerticalSpaceBetweenPanels;
                                this.Konto.Width = this.PanelContainer.Width - this.PanelContainer.Padding.Right;
                                this.Konto.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Konto.TabIndex = 2;
                                this.Konto.Enabled = true;

                                height = this.Konto.Top + this.Konto.Height;
                            }
                            else
                            {
                                this.Konto.Visible = true;
                                this.Konto.Left = 0;
                                this.Konto.Top = this.Suche.Height + verticalspace;
                                // The same half-width formula as the right-column panels, so both
                                // columns have equal width.
                                this.Konto.Width = (this.PanelContainer.Width / 2) - (cHorizontalSpaceBetweenPanels / 2) - 1 - this.PanelContainer.Padding.Right;
                                this.Konto.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Konto.TabIndex = 1;
                                this.Konto.Enabled = true;

                                this.Stammdaten.Visible = true;
                                this.Stammdaten.Left = this.Suche.Width + cHorizontalSpaceBetweenPanels;
                                this.Stammdaten.Top = 0;
                                this.Stammdaten.Width = this.Konto.Width;
                                this.Stammdaten.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                                this.Stammdaten.TabIndex = 2;
                                this.Stammdaten.Enabled = true;

                                // In horizontal orientation height follows Konto's bottom edge
                                // only; Stammdaten in the right column is not measured. Example:
                                // Suche.Height 30, verticalspace 10 and Konto.Height 150 give 190,
                                // whatever Stammdaten.Height is.
                                height = this.Konto.Top + this.Konto.Height;
                            }

                            // Both panel flags, set after the orientation branch so they hold in
                            // both orientations.
                            this.ViewModeActivPanels = ActivPanels.Stammdaten | ActivPanels.Konto;

                            GUIHelpers.SetInputControlInfoStyle(this._Kundennummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._UStId, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Anrede, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Titel, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Vorname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Nachname, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Firma, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz1, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Zusatz2, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Strasse, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Land, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._PLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Ort, col_back, col_fore, is_enable);

                            GUIHelpers.SetInputControlInfoStyle(this._Beschreibung, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Inhaber, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BLZ, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Bank, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._Kontonummer, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._IBAN, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._BIC, col_back, col_fore, is_enable);
                            GUIHelpers.SetInputControlInfoStyle(this._MandatsrefNr, col_back, col_fore, is_enable);

                            break;
                    }

                    // The control takes the computed height; the same value is used as the scroll
                    // minimum below.
                    this.Height = height;
                    // Angedockt (Fill) behält das Steuerelement die Höhe seines Platzes; ist der kleiner, rollt der Rest.
                    this.AutoScrollMinSize = new Size(0, height);
                }
                finally
                {
                    // Passing true runs the pending layout at once, so docking and anchoring see
                    // the new sizes before the method returns.
                    this.ResumeLayout(true);
                }
            }
            finally
            {
                // Cleared last, after layout has resumed, so the guard covers the whole pass
                // including ResumeLayout.
                this.InsideAdjustLayout = false;
            }
        }

        /// <summary>
        /// Moves the Stammdaten labels and fields from the Anrede row downward by delta pixels; a
        /// negative delta moves them up. AdjustLayout calls it in pairs: -move_up in
        /// StammdatenEigen and +stammdatenEigenShift at the start of the next pass, returning the
        /// rows to their original Top. Controls outside the list, such as _Kundennummer and _UStId,
        /// keep their place, which is what move_up is measured against. Example: delta -30 moves a
        /// row from Top 130 to 100.
        /// </summary>
        private void MoveStammdatenEigenRows(int delta)
        {
            // A row added to the Stammdaten panel below the Kundennummer row has to be listed here
            // with its label and its fields, or it will not follow the shift and the rows moved up
            // can land on top of it.
            foreach (Control c in new Control[] { this.AnredeTitelLbl, this._Anrede, this._Titel, this.VornameLbl, this._Vorname, this.NachnameLbl, this._Nachname, this.FirmaLbl, this._Firma, this.Zusatz1Lbl, this._Zusatz1, this.Zusatz2Lbl, this._Zusatz2, this.StrasseLbl, this._Strasse, this.LandPLZOrtLbl, this._Land, this._PLZ, this._Ort })
            {
                // Integer pixel offsets, so adding a delta and later subtracting the same delta
                // restores each Top exactly.
                c.Top += delta;
            }
        }
    }
}
