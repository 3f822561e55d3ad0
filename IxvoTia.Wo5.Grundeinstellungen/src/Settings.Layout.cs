/*
 * Arranges the settings window for the configuration it was opened with: ConfigId picks the button
 * bar, the panel layout and which grid event handlers are attached.
 * HandleConfigIdFsOnInitialization sets CallID, calls one of three layout methods and then styles
 * DGV_Details, while InitializeNavigation separately chooses the bottom buttons and their tab
 * order. In the "Grundeinstellung+Alle" view, choosing an entry in ListKategorie sets the detail
 * heading and calls load_Details. For the two number-range configurations, moving the grid's
 * current cell reads the row's start, current and maximum values, checks their order and shows a
 * formatted sample number in NummerPreview.
 */
#pragma warning disable IDE0005
#pragma warning restore IDE0005
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Tools;




namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Index -1 means nothing is selected, so the heading and the details are left as they
        /// were.
        /// </summary>
        private void ListKategorie_SelectedValueChanged(object sender, EventArgs e)
        {
            if (ListKategorie.SelectedIndex != -1)
            {
                // The list items are DataRowView objects, so the heading text is the ColName_GUI
                // column of the selected row.
                HGpDetail.ValuesPrimary.Heading = ((DataRowView)ListKategorie.Items[ListKategorie.SelectedIndex]).Row[ColName_GUI].ToString ();
                load_Details();
            }
        }
        /// <summary>
        /// Linear search for the first item whose ColName_CallID text compares equal to CallID;
        /// when nothing matches it returns 0, so a miss looks the same as a match on the first
        /// item.
        /// </summary>
        private int GetListIndexFromCallID(string CallID)
        {
            for (int i = 0; i < ListKategorie.Items.Count; i++)
                if (((DataRowView)ListKategorie.Items[i]).Row[ColName_CallID].ToString().CompareTo(CallID) == 0)
                    return i;
            return 0;
        }
        /// <summary>
        /// The "Alle" view gets only a Close button, the currency view gets OK, Cancel and a
        /// set-as-standard button, and every other view gets OK and Cancel; tab order follows the
        /// button order, starting at 0.
        /// </summary>
        protected override void InitializeNavigation()
        {
            switch (ConfigId)
            {
                case "Grundeinstellung+Alle":
                    InitializeNavigation (
                        OkPanelButtonBar,
                        OkButtonClose);
                    OkButtonClose.TabIndex = 0;
                    BE_ButtonBar_Top.Visible = true;
                    break;

                case ConfigIdFragment.Vorgang_Waehrung:
                    DGV_Details.VirtualMode = true;
                    // The null fills the fourth button slot, so OkBtnSetEigenAsStandard is passed
                    // in the fifth.
                    InitializeNavigation (
                        OkPanelButtonBar,
                        OkButtonOK,
                        OkButtonCancel,
                        null,
                        OkBtnSetEigenAsStandard);
                    OkButtonOK.TabIndex = 0;
                    OkButtonCancel.TabIndex = 1;
                    OkBtnSetEigenAsStandard.TabIndex = 2;
                    break;

                // These six configurations take OK and Cancel with no further changes, whereas the
                // default case also relabels the commands and shows the top bar.
                case ConfigIdFragment.Person_Kundennummern:
                case ConfigIdFragment.Artikel_Preisgruppen:
                case ConfigIdFragment.Netzwerk:
                case "Sucheinstellungen":
                case ConfigIdFragment.Vorgang_Vorgangsnummern:
                case ConfigIdFragment.Vorgang_Typ:
                    InitializeNavigation (
                        OkPanelButtonBar,
                        OkButtonOK,
                        OkButtonCancel);
                    OkButtonOK.TabIndex = 0;
                    OkButtonCancel.TabIndex = 1;
                    break;

                default:
                    InitializeNavigation (
                        OkPanelButtonBar,
                        OkButtonOK,
                        OkButtonCancel);
                    OkButtonOK.TabIndex = 0;
                    OkButtonCancel.TabIndex = 1;
                    // Clearing the image leaves only the text "Übernehmen" on the OK command.
                    CmdOk.ImageSmall = null;
                    CmdOk.Text = "Übernehmen";
                    CmdCancel.Text = "Abbrechen";
                    BE_ButtonBar_Top.Visible = true;
                    break;
            }
        }
        /// <summary>
        /// The base initialization runs first, then CallID is built from three parts; for example
        /// company "A", plugin "B" and ConfigId "Netzwerk" give "A.B.Netzwerk".
        /// </summary>
        protected override void HandleConfigIdFsOnInitialization()
        {
            base.HandleConfigIdFsOnInitialization();
            this.CallID = $"{PluginInit.CompanyId}.{PluginInit.PluginId}.{ConfigId}";
            switch (ConfigId)
            {
                case "Grundeinstellung+Alle":
                    AdjustLayout_Auswahlbox();
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.RowHeaderSelect;
                    DGV_Details.MultiSelect = false;
                    DGV_Details.ShowCellToolTips = true;
                    // Only this view hooks both double-click and KeyDown; the default case hooks
                    // only double-click.
                    DGV_Details.CellDoubleClick += DGV_Details_CellDoubleClick;
                    DGV_Details.KeyDown += DGV_Details_KeyDown;
                    // Focus is requested only when the list can take it, for example when it is
                    // visible and enabled.
                    if (ListKategorie.CanFocus) ListKategorie.Focus();
                    break;

                case ConfigIdFragment.Vorgang_Typ:
                    AdjustLayout_Spezial (ConfigId);
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.MultiSelect = false;
                    DGV_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.RowHeaderSelect;
                    break;

                case ConfigIdFragment.Artikel_Preisgruppen:
                    AdjustLayout_Spezial (ConfigId);
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.MultiSelect = false;
                    DGV_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.RowHeaderSelect;
                    break;

                // Only the two number-range configurations subscribe to CurrentCellChanged, which
                // drives the sample-number preview.
                case ConfigIdFragment.Vorgang_Vorgangsnummern:
                    AdjustLayout_Spezial (ConfigId);
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.MultiSelect = false;
                    DGV_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.RowHeaderSelect;
                    DGV_Details.CurrentCellChanged += DGV_Details_CurrentCellChanged;
                    break;

                case ConfigIdFragment.Person_Kundennummern:
                    AdjustLayout_Spezial (ConfigId);
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.MultiSelect = false;
                    DGV_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.RowHeaderSelect;
                    DGV_Details.CurrentCellChanged += DGV_Details_CurrentCellChanged;
                    break;

                case ConfigIdFragment.Netzwerk:
                    AdjustLayout_Spezial (ConfigId);
                    // Netzwerk and Sucheinstellungen hide the grid and show their own extra
                    // panels, which AdjustLayout_Spezial arranges.
                    DGV_Details.Visible = false;
                    break;

                case "Sucheinstellungen":
                    AdjustLayout_Spezial (ConfigId);
                    DGV_Details.Visible = false;
                    break;

                case ConfigIdFragment.Vorgang_Waehrung:
                    AdjustLayout_Spezial (ConfigId);
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.MultiSelect = false;
                    DGV_Details.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.RowHeaderSelect;
                    break;

                default:
                    AdjustLayout_Standard();
                    this.SetGridLayout (DGV_Details, GridAppearance.SettingsEditable);
                    DGV_Details.MultiSelect = false;
                    DGV_Details.CellDoubleClick += DGV_Details_CellDoubleClick;
                    break;
            }
            // Runs for every configuration after the switch, including those where the grid was
            // hidden.
            DGV_Details.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DGV_Details.Dock = DockStyle.Fill;
        }
        private void DGV_Details_CurrentCellChanged(object sender, EventArgs e)
        {
            // A current row with no valid column leaves the preview untouched; no current row at
            // all clears it.
            if (DGV_Details.CurrentCellAddress.X < 0 && DGV_Details.CurrentCellAddress.Y >= 0)
                return;
            if (DGV_Details.CurrentCellAddress.Y < 0)
            {
                SetNumberGroupPreview(string.Empty);
                return;
            }
            // The grid row index is resolved to its DataRow through the grid's BindingSource; a
            // null result clears the preview.
            DataRow datarow = DataTableInBindingSourceTools.GetDataRow ((BindingSource)DGV_Details.DataSource, DGV_Details.CurrentCellAddress.Y);
            if (datarow == null)
            {
                SetNumberGroupPreview(string.Empty);
                return;
            }

            // Columns are looked up by logical name through the mapping dictionary; "Kodierung"
            // and "Maximum" are optional and default to fortlaufend and int.MaxValue, while a
            // missing required key throws and ends in the catch below.
            DataColumnParser.ColumnMappingDictionary MappingDictionary = DataColumnParser.GetMappingDictionary(datarow.Table);
            try
            {
                TNummerKodierungTyp_FixedChoice.ID Kodierung_ID = MappingDictionary.ContainsKey("Kodierung") ? (TNummerKodierungTyp_FixedChoice.ID)datarow[MappingDictionary["Kodierung"]] : TNummerKodierungTyp_FixedChoice.ID.fortlaufend;
                int Start = (int)datarow[MappingDictionary["Start"]];
                int Aktueller_Wert = (int)datarow[MappingDictionary["Aktuell"]];
                int Maximum = MappingDictionary.ContainsKey("Maximum") ? (int)datarow[MappingDictionary["Maximum"]] : int.MaxValue;
                // The unboxing casts need the cells to hold exactly int and byte values; a DBNull
                // or another numeric type throws and is reported by the catch.
                byte Inkrement = (byte)datarow[MappingDictionary["Inkrementwert"]];
                // The checks require Start ≤ Aktuell ≤ Maximum; for example Start 100 and Aktuell
                // 50 give the first message, and Start 1, Aktuell 500, Maximum 400 give the third.
                if (Start > Aktueller_Wert)
                    SetNumberGroupPreview("Aktueller Wert < Initialer Wert!");
                else if (Start > Maximum)
                    SetNumberGroupPreview("Maximaler Wert < Initialer Wert!");
                else if (Aktueller_Wert > Maximum)
                    SetNumberGroupPreview("Maximaler Wert < Aktueller Wert!");
                else
                    switch (ConfigId)
                    {
                        case ConfigIdFragment.Vorgang_Vorgangsnummern:
                        case ConfigIdFragment.Person_Kundennummern:
                            switch (Kodierung_ID)
                            {
                                // Date-coded and monthly numbering use the overload that takes the
                                // row's date format and today's date.
                                case TNummerKodierungTyp_FixedChoice.ID.datumskodiert:
                                case TNummerKodierungTyp_FixedChoice.ID.fortlaufendMitMonat:
                                    SetNumberGroupPreview(NumberGroupBase.FormatNumberString (datarow[MappingDictionary["Präfix"]] as string, datarow[MappingDictionary["Datumsformat"]] as string, DateTime.Today, datarow[MappingDictionary["Nummerformat"]] as string, Aktueller_Wert, datarow[MappingDictionary["Postfix"]] as string, Maximum));
                                    break;

                                case TNummerKodierungTyp_FixedChoice.ID.fortlaufend:
                                    // Sequential numbering prefers a "Nummernformat" column when
                                    // it is mapped and falls back to "Nummerformat"; "as string"
                                    // turns DBNull cells into null.
                                    SetNumberGroupPreview(NumberGroupBase.FormatNumberString (datarow[MappingDictionary["Präfix"]] as string, MappingDictionary.ContainsKey("Nummernformat") ? datarow[MappingDictionary["Nummernformat"]] as string : datarow[MappingDictionary["Nummerformat"]] as string, Aktueller_Wert, datarow[MappingDictionary["Postfix"]] as string, Maximum));
                                    break;

                                default:
                                    SetNumberGroupPreview(string.Empty);
                                    break;
                            }
                            break;
                    }
            }
            catch (Exception)
            {
                // Any failure while reading, casting or formatting the row shows this message
                // instead of a sample number.
                SetNumberGroupPreview("Fehler in Zeile!");
            }
        }
        private void SetNumberGroupPreview (string Number)
        {
            NummerPreview.Text = Number;
        }
        /// <summary>
        /// The splitter is unlocked, moved so the lower panel is exactly cMinButtonBarHeight tall,
        /// then locked again; fixing Panel2 keeps the button bar at that height when the window is
        /// resized.
        /// </summary>
        private void AdjustLayout_Auswahlbox()
        {
            SuspendLayout();
            try
            {
                Info.Visible = false;
                PanelButtonEditMode.Visible = false;
                PanelButtonDetailMode.Visible = true;
                PanelButtonDetailMode.BringToFront();

                SplitContainer1.IsSplitterFixed = false;
                SplitContainer1.SplitterDistance = SplitContainer1.Height - cMinButtonBarHeight;
                SplitContainer1.FixedPanel = FixedPanel.Panel2;
                SplitContainer1.IsSplitterFixed = true;

                // Centres the button panels in the bar; for example a bar of 50 and a panel of 30
                // gives a top of 10, and integer division rounds odd remainders down.
                int PanelButtonTop = (cMinButtonBarHeight - PanelButtonDetailMode.Height) / 2;
                PanelButtonDetailMode.Top = PanelButtonTop;
                PanelButtonEditMode.Top = PanelButtonTop;
            }
            finally
            {
                ResumeLayout (true);
            }
        }
        /// <summary>
        /// Produces a fixed-size dialog: minimum, maximum and current size are all set to the same
        /// value, and the control box and sizing border are removed.
        /// </summary>
        private void AdjustLayout_Standard()
        {
            SuspendLayout();
            try
            {
                int Reduction = 0;
                this.MenuStripHeight = 0;
                this.StatusBarHeight = 0;
                // Both heights were just set to 0, so Reduction here gets only the header overhead
                // added on the next line.
                Reduction += this.MenuStripHeight;
                Reduction += this.StatusBarHeight;
                // The header overhead is the height of the header group beyond its content panel.
                Reduction += OkHeaderGroupMain.Height - OkPanelContent.Height;
                // Panel1's width is read here, before the panel is collapsed further down, so the
                // window shrinks by exactly the width that panel took up.
                this.MinimumSize = new Size(1024 - SplitContainer0.Panel1.Width, 768 - Reduction);
                this.MaximumSize = this.MinimumSize;
                this.Size = this.MinimumSize;

                SplitContainer0.Panel1Collapsed = true;
                OkHeaderGroupMain.HeaderVisiblePrimary = true;
                Info.Visible = false;
                PanelButtonEditMode.Visible = false;
                PanelButtonDetailMode.Visible = true;
                PanelButtonDetailMode.BringToFront();

                SplitContainer1.IsSplitterFixed = false;
                SplitContainer1.SplitterDistance = SplitContainer1.Height - cMinButtonBarHeight;
                SplitContainer1.FixedPanel = FixedPanel.Panel2;
                SplitContainer1.IsSplitterFixed = true;

                int PanelButtonTop = (cMinButtonBarHeight - PanelButtonDetailMode.Height) / 2;
                PanelButtonDetailMode.Top = PanelButtonTop;
                PanelButtonEditMode.Top = PanelButtonTop;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ControlBox = false;
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
            }
            finally
            {
                ResumeLayout (true);
            }
        }
        /// <summary>
        /// Collapses the left panel, shows Info and the extra panels for the given configuration,
        /// then places the splitter at three fifths or two fifths of the container's height.
        /// </summary>
        private void AdjustLayout_Spezial(string CID)
        {
            SuspendLayout();
            try
            {
                int viewHeight = 0;
                SplitContainer0.Panel1Collapsed = true;
                switch (CID)
                {
                    case ConfigIdFragment.Netzwerk:
                        Info.Dock = DockStyle.Top;
                        Info.Visible = true;
                        Info.BringToFront();
                        // Info takes whatever height of Details the extra panel leaves free.
                        Info.Height = Details.Height - NetzwerkExtras.Height;
                        NetzwerkExtras.Dock = DockStyle.Top;
                        NetzwerkExtras.Visible = true;
                        NetzwerkExtras.BringToFront();
                        // Division happens first; for example a height of 503 gives 503 / 5 = 100
                        // and so a view height of 300.
                        viewHeight = 3 * (SplitContainer1.Height / 5);
                        break;

                    case "Sucheinstellungen":
                        Info.Dock = DockStyle.Top;
                        Info.Visible = true;
                        Info.BringToFront();
                        Info.Height = Details.Height - SucheinstellungenExtras.Height;
                        SucheinstellungenExtras.Dock = DockStyle.Top;
                        SucheinstellungenExtras.Visible = true;
                        SucheinstellungenExtras.BringToFront();
                        viewHeight = 3 * (SplitContainer1.Height / 5);
                        break;

                    case ConfigIdFragment.Person_Kundennummern:
                        lblPreview.Text = "Vorschau der Personennummer aus der ausgewählten Zeile:";
                        Info.Dock = DockStyle.Top;
                        Info.Visible = true;
                        Info.BringToFront();
                        // Both bottom-docked panels are subtracted, so Info fills the space that
                        // remains above them.
                        Info.Height = Details.Height - KundennummerExtras.Height - PanelNummerPreview.Height;
                        KundennummerExtras.Dock = DockStyle.Bottom;
                        KundennummerExtras.Visible = true;
                        KundennummerExtras.BringToFront();
                        // Because this panel is brought to front after KundennummerExtras, it is
                        // docked later and sits just above KundennummerExtras at the bottom.
                        PanelNummerPreview.Dock = DockStyle.Bottom;
                        PanelNummerPreview.Visible = true;
                        PanelNummerPreview.BringToFront();
                        viewHeight = 3 * (SplitContainer1.Height / 5);
                        break;

                    case ConfigIdFragment.Vorgang_Typ:
                        Info.Dock = DockStyle.Fill;
                        Info.Visible = true;
                        Info.BringToFront();
                        viewHeight = 3 * (SplitContainer1.Height / 5);
                        break;

                    case ConfigIdFragment.Vorgang_Vorgangsnummern:
                        lblPreview.Text = "Vorschau der Vorgangsnummer aus der ausgewählten Zeile:";
                        Info.Dock = DockStyle.Top;
                        Info.Visible = true;
                        Info.BringToFront();
                        Info.Height = Details.Height - PanelNummerPreview.Height;
                        PanelNummerPreview.Dock = DockStyle.Bottom;
                        PanelNummerPreview.Visible = true;
                        PanelNummerPreview.BringToFront();
                        viewHeight = 2 * (SplitContainer1.Height / 5);
                        break;

                    default:
                        Info.Dock = DockStyle.Fill;
                        Info.Visible = true;
                        Info.BringToFront();
                        viewHeight = 2 * (SplitContainer1.Height / 5);
                        break;
                }
                SplitContainer1.IsSplitterFixed = false;
                // Math.Min keeps at least cMinButtonBarHeight for the lower panel; for example a
                // height of 500 and a bar of 60 give min(300, 440) = 300.
                SplitContainer1.SplitterDistance = Math.Min(viewHeight, SplitContainer1.Height - cMinButtonBarHeight);
                SplitContainer1.IsSplitterFixed = true;
            }
            finally
            {
                ResumeLayout(true);
            }
        }
    }
}
