/*
 * Holds an input mask for one incoming invoice record with a grid of VAT detail rows, plus fields
 * for supplier, dates, discount, down payment and totals. Every constructor runs the parameterless
 * one, which builds and wires the controls; the others only store the key, callback and presets
 * for later use. When the working data set is loaded, PostAdjustWorkingDataSet makes sure the main
 * row has a LaufendeNummer. OnLoad then hooks the detail table's column events, recalculates each
 * VAT row from its stored amounts and the totals, and clears IsDirty. Before a Brutto, Netto, MWSt
 * or enth. MWSt cell changes, tDetail_ColumnChanging may ask the user to confirm and can cancel or
 * clear the new value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Business;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using static IxvoTia.OfficeKit.UserAccessRights;
using System.Data;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow, IPluginColorStyleOwner
    {

        const string VorgangEingangTyp_FixedChoiceID = "VorgangEingangTyp_FixedChoiceID";
        const string FieldName_PersonID_Eigen = "Person(Eigen)";
        /// <summary>
        /// Holds whatever key the constructor chain passes in: null from the callback-only
        /// constructor, the existing key from the ExistingID constructor.
        /// </summary>
        TypedTableTypedKey<TVorgangEingang, int> CtorID;
        /// <summary>
        /// Stays null when the mask is built through the ExistingID constructor.
        /// </summary>
        CallbackMessages<TypedTableTypedKey<TVorgangEingang, int>> NewVorgangEingangID_Callback;
        /// <summary>
        /// Null unless the three-argument constructor is given a dictionary.
        /// </summary>
        Dictionary<string, string> CtorPresets = null;
        /// <summary>
        /// Re-entry guard for tDetail_ColumnChanging; while it is set, further calls return at
        /// once, so a column change raised during the check is not checked again.
        /// </summary>
        bool IsInsideColumnChanged = false;
        PrintJobPersonEigenFremdHandling PersonEigenFremd;
        bool RefreshCalc_RecursionLock = false;
        const string _StaticConfigName = "VorgangEingang.Static.mem";
        IxvoTia.OfficeKit.Memento.Memento BezugAufState;
        DataRow[] _DGVMWStDetails_DefaultRows;
        AttachSingleFilePerDetail AttachedFiles;
        Guid? AttachedFiles_Guid;
        internal const string eRechnung = "E-Rechnung";
        CalculationDirection bCalculationDirection = CalculationDirection.FromPercentToValue;
        VorgangEingangSearchStates SearchConfig = new VorgangEingangSearchStates();
        ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        private IContainer components;
        private OKSplitButton AttachedFile_Split;
        private OKCommand CmdAttachedFile;
        private OKHeaderGroupForMask HGrpLieferant;
        private OKMaskSearch Lieferant;
        private OKHeaderGroupForMask HGrpEingangsRechnung;
        private Label RechnungsNummerLbl;
        private Label DateFaelligkeitLbl;
        private Label GesamtbetragVorRabattLbl;
        private Label DateBuchungLbl;
        private OKTextboxLight RechnungsNummer;
        private OKDateBox DateFaelligkeit;
        private OKDateBox DateBuchung;
        private OKButton AufVorgangBeziehen;
        private Label LaufendeNrLbl;
        private OKHeaderGroupForMask HGrpBemerkungen;
        private OKHeaderGroupForMask HGrpZahlung;
        private Label EigeneBestellung_VorgangNummerLbl;
        private OKTextboxLight EigeneBestellung_VorgangNummer;
        private Label RechnungsgegenstandLbl;
        private Label enthalteneMWStLbl;
        private Label RabattLbl;
        private Label RabattbetragLbl;
        private Label BemerkungenLbl;
        private OKTextboxLight Bemerkungen;
        private Label AnzahlungLbl;
        private Label ZahlbetragLbl;
        private LateBinder lateBinder1;
        private OKFormatBox GesamtbetragVorRabatt;
        private OKFormatBox Zahlbetrag;
        private OKFormatBox Anzahlung;
        private OKFormatBox Rabattbetrag;
        private OKFormatBox Rabatt;
        private OKFormatBox enthalteneMWSt;
        private OKAutoCompleteBox Rechnungsgegenstand;
        private OKDataBaseSearch Lookup_RechGegenstand;
        private OKDataBaseSearchDefinition_Lookup Lookup_RechGegenstand_Definition;
        private OKDataBaseSearch.SearchTrigger_Command searchTrigger_RechGegenstandLookUp;
        private ButtonSpecHeaderGroup BtnSpcBewertung;
        private OKCombobox Konto;
        private Label RechnungsKontoLbl;
        private OKCommand CmdLookup_RechGegenstand;
        private OKDataBaseSearch DataBaseSearch_BezugAuf;
        private OKDataBaseSearch.SearchTrigger_Click searchTrigger_BezugAuf;
        private OKSearchDataSetDefinition_PluginOwned SearchDataSetDefinition_BezugAuf;
        private Label LaufendeNrInfoLbl;
        private OKNumericUpDown LaufendeNr;
        private OKFormatBox Netto;
        private Label NettoLbl;
        private OwnedSearchDefinitionExtender ownedSearchDefinitionExtender1;
        private OKDateBox DateRechnung;
        private OKButton BtnBestandBuchen;
        private OKButton BtnERechnung;
        private OKCheckBox chbBestandBuchen;
        private OKHeaderGroupForMask HGrpZusaetze;
        private OKCheckListBox Zusaetze;
        private OKGroup GroupMWStDetails;
        private OKGrid DGVMWStDetails;
        private OKDataBaseSearch DataBaseSearch_MWSt;
        private OKDataBaseSearchDefinition_Lookup Lookup_MWSt_Definition;
        private OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly searchTrigger_MWSt_Lookup;
        private Label TeilbetragVorRabattLbl;
        private OKDateBox DateLfdNrErzeugung;

        public PluginColorStyle PCS { get; private set; }

        /// <summary>
        /// Every other constructor chains here, so controls, layout and event wiring exist before
        /// any key, callback or preset is stored.
        /// </summary>
        public VorgangEingang()
        {
            // Layout is suspended around InitializeComponent and the DPI scaling settings so it is
            // worked out once; ResumeLayout(false) does not force an immediate layout pass.
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            this.WorkingDataSetUsesGeloeschtFlag = true;
            this.Konto.PersistedValueHandling = true;

            this.AttachContextInfos();
            this.SetLableForeColors();
            this.SetLableBackColors();

            Konto.EditButtonClick += new OKCombobox.EditButtonClickHandler(this.Konto_EditButtonClick);

            // The four total boxes get the info colours, unlike Rabatt, Rabattbetrag and
            // Anzahlung, which OnLoad hooks to RefreshCalculatedValues as editable inputs.
            GUIHelpers.SetInputControlInfoStyle(enthalteneMWSt, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(GesamtbetragVorRabatt, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(Netto, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(Zahlbetrag, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            SetGridLayout(DGVMWStDetails, GridAppearance.MasterEditable);
            DGVMWStDetails.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            DGVMWStDetails.AllowUserToDeleteRows = true;
            DGVMWStDetails.RowHeadersVisible = true;
            DGVMWStDetails.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            DGVMWStDetails.ShowRowErrors = false;
            DGVMWStDetails.DataSourceChanged += new EventHandler(DGVMWStDetails_DataSourceChanged);
            DGVMWStDetails.SortRequest += DGVMWStDetails_SortRequest;
            searchTrigger_RechGegenstandLookUp.BeforeSearchCall += searchTrigger_RechGegenstandLookUp_BeforeSearchCall;
            searchTrigger_RechGegenstandLookUp.SearchResultDataAvailable += searchTrigger_RechGegenstandLookUp_SearchResultDataAvailable;
            Lookup_RechGegenstand.NewPluginID = "KIT.Settings.Vorgang_EingangRG";
            Lookup_RechGegenstand.Settings.DropDown_NewButtonText = "Neuer Rechnungsgegenstand...";


            Rechnungsgegenstand.SearchRequest += new OKAutoCompleteBox.SearchRequestHandler(Rechnungsgegenstand_SearchRequest);

            searchTrigger_BezugAuf.BeforeSearchCall += searchTrigger_BezugAuf_BeforeSearchCall;
            searchTrigger_BezugAuf.SearchResultDataAvailable += searchTrigger_BezugAuf_SearchResultDataAvailable;
            Lieferant.InfoInfo.Text = "Kurzadresse:";
            Lieferant.PersonBewertung_FixedChoiceIDChanged += new EventHandler(Lieferant_PersonBewertung_FixedChoiceIDChanged);
            BtnERechnung.Click += new EventHandler(BtnERechnung_Click);
            // Caps the spinner at MaxLaufendeNr (1000000).
            LaufendeNr.Maximum = MaxLaufendeNr;

            this.SetBemerkungInfo();

            // Keyboard order: Tab from Konto goes into the VAT grid, and Shift+Tab from Rabatt
            // goes back into it, so the grid sits between those two fields.
            this.Konto.NextTabControl = DGVMWStDetails;
            this.Konto.Leave += new EventHandler(Konto_Leave);
            this.DateFaelligkeit.NextTabControl = GUIHelpers.TabControlTranslator(DateBuchung);
            this.Rabatt.PreviousTabControl = DGVMWStDetails;

            // The three free-text inputs accept at most 50 characters each.
            this.EigeneBestellung_VorgangNummer.MaxLength = 50;
            this.RechnungsNummer.MaxLength = 50;
            this.Rechnungsgegenstand.MaxLength = 50;
        }

        /// <summary>
        /// Refuses to sort while the current row or cell holds uncommitted changes or a cell is in
        /// edit mode, so the user must finish or cancel the edit first.
        /// </summary>
        private void DGVMWStDetails_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
        {
            e.Cancel = this.DGVMWStDetails.IsCurrentRowDirty || this.DGVMWStDetails.IsCurrentCellDirty || this.DGVMWStDetails.IsCurrentCellInEditMode;
        }

        /// <summary>
        /// New record that reports its key through the callback; no template, so CtorID stays null.
        /// </summary>
        public VorgangEingang(CallbackMessages<TypedTableTypedKey<TVorgangEingang, int>> NewVorgangEingangID_Callback) : this(null, NewVorgangEingangID_Callback) { }
        /// <summary>
        /// Opens an existing record; no callback is stored.
        /// </summary>
        public VorgangEingang(TypedTableTypedKey<TVorgangEingang, int> ExistingID) : this(ExistingID, null) { }

        public VorgangEingang(TypedTableTypedKey<TVorgangEingang, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgangEingang, int>> NewVorgangEingangID_Callback) : this(TemplateID, NewVorgangEingangID_Callback, null) { }
        public VorgangEingang(TypedTableTypedKey<TVorgangEingang, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgangEingang, int>> NewVorgangEingangID_Callback, Dictionary<string, string> Presets) : this()
        {
            CtorID = TemplateID;
            this.NewVorgangEingangID_Callback = NewVorgangEingangID_Callback;
            this.CtorPresets = Presets;
        }

        /// <summary>
        /// Runs the base adjustment first and then checks that the result has a table, a first row
        /// and a LaufendeNummer column, throwing InvalidProgramException for each one that is
        /// missing.
        /// </summary>
        protected override FastSerializableDataSet PostAdjustWorkingDataSet(WorkingDataSetType DSType, FastSerializableDataSet WorkingSet, SqlConditionObject<bool> Condition)
        {
            WorkingSet = base.PostAdjustWorkingDataSet(DSType, WorkingSet, Condition);

            if (WorkingSet == null || WorkingSet.Tables.Count == 0)
            {
                throw new InvalidProgramException("WorkingDataSet nicht verfügbar!");
            }

            DataTable workingTable = WorkingSet.Tables[0];

            // Only the first row of the first table is treated as the main record.
            DataRow MainDataRow = workingTable.Rows.Cast<DataRow>().FirstOrDefault();
            if (MainDataRow == null)
            {
                throw new InvalidProgramException("MainDataRow nicht verfügbar!");
            }

            DataColumn LaufendeNummerColumn = DataColumnParser.FindColumn("LaufendeNummer", workingTable);
            if (LaufendeNummerColumn == null)
            {
                throw new InvalidProgramException("LaufendeNummer-Column nicht verfügbar!");
            }

            // A new or unnumbered record arrives with DBNull here and leaves with 0, so later code
            // can read the column as a number.
            if (MainDataRow[LaufendeNummerColumn] is System.DBNull)
            {
                MainDataRow[LaufendeNummerColumn] = 0;
            }


            return WorkingSet;
        }

        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }


        void AttachContextInfos()
        {
        }

        /// <summary>
        /// Upper bound for the LaufendeNr spinner, applied in the constructor.
        /// </summary>
        const int MaxLaufendeNr = 1000000;
        ArtikelBestandUpdateInfo[] BestandUpdateInfos = null;
        protected override void OnLoad(EventArgs e)
        {
            // The extra decimal column and both table handlers are added before base.OnLoad, so
            // the column exists and the handlers see any changes the base load makes.
            DataTable tDetail = this.WorkingDataSet.Tables["TVorgangEingangDetail"];
            tDetail.Columns.Add("_vwcy2_enth. MWSt", typeof(decimal));

            tDetail.ColumnChanging += new DataColumnChangeEventHandler(tDetail_ColumnChanging);
            tDetail.ColumnChanged += new DataColumnChangeEventHandler(tDetail_ColumnChanged);
            DGVMWStDetails.UserDeletedRow += new DataGridViewRowEventHandler(DGVMWStDetails_UserDeletedRow);

            base.OnLoad(e);

            this.Konto.DropDownWidth = this.Konto.Width;

            // Changes to discount percent, discount amount or down payment re-run
            // RefreshCalculatedValues.
            Rabatt.ValueTextChanged += new EventHandler(RefreshCalculatedValues);
            Rabattbetrag.ValueTextChanged += new EventHandler(RefreshCalculatedValues);
            Anzahlung.ValueTextChanged += new EventHandler(RefreshCalculatedValues);


            // For "Bearbeiten" and "NeuAlsKopie" the supplier control imports extra fields from
            // the table of the stored foreign-person row. For "Grundeinstellung" the grid cannot
            // add or delete rows and the LaufendeNr controls are hidden. Any other value changes
            // nothing here.
            switch (this.configIdP)
            {
                case "Bearbeiten":
                case "NeuAlsKopie":
                    Lieferant.ImportFremdZusaetze(this.PersonEigenFremd.GetPersonFremdRow().Table);
                    break;
                case "Grundeinstellung":
                    this.DGVMWStDetails.AllowUserToDeleteRows = false;
                    this.DGVMWStDetails.AllowUserToAddRows = false;

                    LaufendeNrInfoLbl.Visible = false;
                    LaufendeNrLbl.Visible = false;
                    LaufendeNr.Visible = false;

                    break;
                default:
                    break;
            }


            GetStoredState();

            // Replays ColumnChanged for each row that has a double MWSt: on Netto if it holds a
            // decimal, otherwise on Brutto. For example, MWSt 19 with Netto 100 replays Netto;
            // Netto empty and Brutto 119 replays Brutto. Rows without a rate or without either
            // amount stay as loaded. Select() returns a snapshot array, so changes made during the
            // loop do not disturb the enumeration.
            DataTable tDetails = WorkingDataSet.Tables["TVorgangEingangDetail"];
            DataColumn Column_MWSt = DataColumnParser.FindColumn("MWSt", tDetails);
            DataColumn Column_Brutto = DataColumnParser.FindColumn("Brutto", tDetails);
            DataColumn Column_Netto = DataColumnParser.FindColumn("Netto", tDetails);
            foreach (DataRow DetailRow in tDetails.Select())
            {
                if (DetailRow[Column_MWSt] is double && DetailRow[Column_Netto] is decimal)
                {
                    this.tDetail_ColumnChanged(null, new DataColumnChangeEventArgs(DetailRow, Column_Netto, DetailRow[Column_Netto]));
                }
                else if (DetailRow[Column_MWSt] is double && DetailRow[Column_Brutto] is decimal)
                {
                    this.tDetail_ColumnChanged(null, new DataColumnChangeEventArgs(DetailRow, Column_Brutto, DetailRow[Column_Brutto]));
                }
            }

            // Lfd Nr-Aenderung erst abonnieren, nach Setzen der Eingangs-Zeilenbetraege
            this.LaufendeNr.ValueChanged += new EventHandler(LaufendeNr_ValueChanged);

            // A number created in a calendar year other than the current one can no longer be
            // edited; with no creation date the spinner stays enabled.
            if (DateLfdNrErzeugung.Date is DateTime)
            {
                if (((DateTime)DateLfdNrErzeugung.Date).Year != DateTime.Today.Year)
                {
                    this.LaufendeNr.Enabled = false;
                }
            }

            // The grid total is computed before RefreshCalculatedValues, which is called directly
            // with a null sender.
            CalculateGridSumme();
            RefreshCalculatedValues(null, EventArgs.Empty);
            // Once a supplier is chosen (PersonID above 0), the E-Rechnung button is disabled and
            // the attachment split button is shown.
            if (this.Lieferant.PersonID > 0)
            {
                this.BtnERechnung.Enabled = false;
                this.AttachedFile_Split.Visible = true;
            }

            AttachedFile_Initialize();
            // Was das Laden nachrechnet (Beträge der MWSt-Zeilen, Summen), ist keine Änderung des Benutzers.
            IsDirty = false;
        }

        /// <summary>
        /// Keeps the grid total in step after the user removes a row.
        /// </summary>
        void DGVMWStDetails_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            CalculateGridSumme();
        }


        /// <summary>
        /// Only acts on the four amount columns. It counts the other amount columns that already
        /// hold a decimal, leaving out the column being changed. A changed MWSt needs confirmation
        /// when more than one other amount is filled. A changed amount needs confirmation when
        /// another amount is filled and the row has no rate.
        /// </summary>
        void tDetail_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            if (IsInsideColumnChanged) return;
            IsInsideColumnChanged = true;
            try
            {
                DataColumnParser.DataColumnParseResult CR = new DataColumnParser.DataColumnParseResult(e.Column.ColumnName);

                // Column names are compared after DataColumnParser parsing, so the check uses the
                // parsed name and not the raw ColumnName.
                if (CR.DataColumnName != "Brutto" &&
                    CR.DataColumnName != "Netto" &&
                    CR.DataColumnName != "MWSt" &&
                    CR.DataColumnName != "enth. MWSt")
                {
                    return;
                }

                DataColumn MWStColumn = DataColumnParser.FindColumn("MWSt", e.Row.Table);
                DataRow Orginal = e.Row;

                DataColumn BruttoColumn = DataColumnParser.FindColumn("Brutto", e.Row.Table);
                DataColumn NettoColumn = DataColumnParser.FindColumn("Netto", e.Row.Table);
                DataColumn MWStKomponentenColumn = DataColumnParser.FindColumn("enth. MWSt", e.Row.Table);

                int EditegColNewVal = 0;
                System.Collections.Generic.List<DataColumn> OthersEdited = new System.Collections.Generic.List<DataColumn>();

                // The order of these checks (enth. MWSt, Brutto, Netto) sets the order of
                // OthersEdited, which decides which column the second message names.
                if (Orginal[MWStKomponentenColumn] is decimal)
                {
                    if ((Object)e.Column != (Object)MWStKomponentenColumn)
                    {
                        EditegColNewVal += 1;
                        OthersEdited.Add(MWStKomponentenColumn);
                    }
                }

                if (Orginal[BruttoColumn] is decimal)
                {
                    if ((Object)e.Column != (Object)BruttoColumn)
                    {
                        EditegColNewVal += 1;
                        OthersEdited.Add(BruttoColumn);
                    }
                }
                if (Orginal[NettoColumn] is decimal)
                {
                    if ((Object)e.Column != (Object)NettoColumn)
                    {
                        EditegColNewVal += 1;
                        OthersEdited.Add(NettoColumn);
                    }
                }

                if (CR.DataColumnName == "MWSt")
                {
                    // Setting the same rate again, or a value that is not a double, shows no
                    // prompt. Example: a row with Brutto 119 and enth. MWSt 19 whose rate changes
                    // from 19 to 7 gives a count of 2, so the prompt appears; with only Netto
                    // filled the count is 1 and no prompt appears.
                    if (e.ProposedValue is double && !(e.ProposedValue.Equals(Orginal[MWStColumn])))
                    {
                        if (EditegColNewVal > 1)
                        {
                            DialogResult Result = MessageBox.Show("Das Ändern des MWSt-Prozentsatzes löscht die in der Zeile eingetragenen Beträge! Weiter?", "Eingangsrechnung: Beträge", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            switch (Result)
                            {
                                case DialogResult.Yes:
                                case DialogResult.OK:
                                    break;
                                default:
                                    // On No the rate stays at the row's current value and the
                                    // change has no effect.
                                    e.ProposedValue = Orginal[e.Column];
                                    return;
                            }
                        }
                    }
                }
                else
                {
                    // Example: a row with no rate and Netto 100 where the user enters Brutto 119.
                    // The count is 1, so the prompt names Netto, the first entry in OthersEdited.
                    if (e.ProposedValue is decimal && !(e.ProposedValue.Equals(Orginal[e.Column])) && EditegColNewVal > 0 && !(Orginal[MWStColumn] is double))
                    {
                        DataColumnParser.DataColumnParseResult SuggestetColumn = new DataColumnParser.DataColumnParseResult(OthersEdited[0].ColumnName);
                        DialogResult Result = MessageBox.Show("Es wurde noch kein MWSt Prozentsatz ausgewählt, jedoch bereits auch der " + SuggestetColumn.DataColumnName + " Betrag angegeben!" + Environment.NewLine + "Soll mit dem gerade eingegebenen Wert und der MWSt berechnet werden?" + Environment.NewLine + "(Der " + SuggestetColumn.DataColumnName + " Wert wird dann vorerst entfernt)", "Eingangsrechnung: Beträge", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        switch (Result)
                        {
                            case DialogResult.Yes:
                            case DialogResult.OK:
                                break;
                            default:
                                // On No the amount just entered is replaced by DBNull rather than
                                // kept.
                                e.ProposedValue = DBNull.Value;
                                return;
                        }
                    }
                }
            }
            finally
            {
                // The guard is cleared on every exit path, including the early returns and a
                // throwing MessageBox.
                IsInsideColumnChanged = false;
            }
        }


    }
}
