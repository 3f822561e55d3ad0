/*
 * Sets up the working data of a cash book window and binds it to the form. It decides from the
 * configuration fragments whether an existing book is edited, a new book is created from the
 * settings template, or the settings row itself is edited. HandleConfigIdFsOnInitialization may
 * change Local_ConfigIdP, CtorID, the start date and the opening balance.
 * HandleConfigIdPsOnInitialization turns Local_ConfigIdP into a working data set type, builds the
 * set, binds it and stores a newly created current book at once. The overridden hooks
 * GetTemplateCondition, GetDataSet, GetNewMainRow, MakeTemplateChildTables and
 * PostAdjustWorkingDataSet adjust that set, and book types come in pairs: odd for a book, the next
 * even number for its settings.
 */
#region using...
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Helpers;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Plugin;

using System.IO;
using System.IO.Compression;
#endregion using...

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {
        #region Kassenbuch Auswahl

        /// <summary>
        /// Returns User with its search states merged with the static ones when both are present,
        /// otherwise whichever of the two is not null, or null when both are null.
        /// </summary>
        private KassenbuchDiskretState MergeStaticWithUserState(KassenbuchDiskretState Static, KassenbuchDiskretState User)
        {
            if (Static != null)
            {
                if (User != null)
                {
                    // The merged search states replace User's own, so the returned object is the
                    // User instance changed in place, not a new state.
                    User.KassenbuchDiskretSearchStates = KassenbuchDiskretSearchStates.MergeStaticWithUserState(Static.KassenbuchDiskretSearchStates as KassenbuchDiskretSearchStates, User.KassenbuchDiskretSearchStates as KassenbuchDiskretSearchStates);
                    return User;
                }
                else
                    return Static;
            }
            else
                return User;
        }
        /// <summary>
        /// Path of the static configuration file: the installation base path, then this assembly's
        /// storage folder, then _StaticConfigName, joined in that order.
        /// </summary>
        static string StaticConfigPath
        {
            get
            {
                return Path.Combine(
                                 Path.Combine(
                                 OfficeKitHelpers.GetInstallationBasePath(),
                                 OfficeKitHelpers.GetAssemblyStorageFolder(typeof(KassenbuchDiskret).Assembly)
                                 ), _StaticConfigName);
            }
        }
        /// <summary>
        /// Centralized color setting for label controls
        /// </summary>
        void SetLableForeColors()
        {
            // All eight description labels take the same Wo5Colors value, so changing that one
            // value restyles them together.
            BeschreibungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            BestandVormonatLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            AktuellerBestandLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SummeEinnahmenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SummeAusgabenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SummeMWStEinnahmenLbl.ForeColor =Wo5Colors.DescriptionLableForeColor;
            SummeMWStAusgabenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblDatumStart.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }
        /// <summary>
        /// Centralized background color setting for GUI string label controls
        /// in case we want to emphasize a background
        /// </summary>
        void SetLableBackColors()
        {
        }
        #endregion Kassenbuch Auswahl
        /// <exclude/>
        protected override void InitializeNavigation()
        {
            // In settings mode only OK and Cancel are passed to the base bar, and the four
            // book-specific buttons are hidden.
            if (Local_ConfigIdP == CONFIGIDP_GRUNDEINSTELLUNG)
            {
                base.InitializeNavigation(
                    OkPanelButtonBar,
                                OkButtonOK,
                                OkButtonCancel);

                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
                BtnSortierung.Visible = false;
                BtnKassenbuchSperren.Visible = false;
                BtnHistorie.Visible = false;
                BtnZaehlprotokoll.Visible = false;

            }
            else
            {
                // Every other mode passes the full bar; the nulls fill positional slots for
                // buttons this window does not use, so the argument order decides which slot each
                // button takes.
                base.InitializeNavigation(OkPanelButtonBar,
                 OkButtonOK,
                 OkButtonCancel,
                 null,
                 null,
                 null,
                 OkButtonDelete,
                 null,
                 OkButtonPrintSplit,
                 null,
                 null,
                 BtnSortierung,
                 null,
                 null,
                 BtnKassenbuchSperren,
                 BtnHistorie,
                 null,
                 null,
                 BtnZaehlprotokoll);

                // Tab order follows the bar from OK (0) to the counting-protocol button (7).
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
                OkButtonDelete.TabIndex = 2;
                OkButtonPrintSplit.TabIndex = 3;
                BtnSortierung.TabIndex = 4;
                BtnKassenbuchSperren.TabIndex = 5;
                BtnHistorie.TabIndex = 6;
                BtnZaehlprotokoll.TabIndex = 7;
            }
        }
        /// <exclude/>
        protected override void HandleConfigIdFsOnInitialization()
        {
            base.HandleConfigIdFsOnInitialization();

            // Start of the current month, used as the default start date whenever none was
            // requested.
            DateOffset DO = new DateOffset(TimeSpan.Zero, DateOffset.OffsetStartPoint.Month);
            // For the current book (Aktuell), or whenever a start date was requested, the book of
            // that month is looked up; if it exists it is edited, otherwise a new one is created
            // from the template.
            if (ConfigIdF == ConfigIdFragment.Aktuell || dNewStartDate != DateTime.MinValue)
            {
                KassenBuchHelpers helper = new KassenBuchHelpers();
                if (dNewStartDate == DateTime.MinValue)
                {
                    // No date was requested, so the start of the current month from DO is used.
                    dNewStartDate = DO.GetResultDateTime();
                }
                System.Data.DataRow newKBuchDataRow;

                // localxmonth is the year difference and xmonth the signed month offset of the
                // start date from today; e.g. start in month 11 of last year and today in month 3
                // gives localxmonth 1 and xmonth (11 - 3) - 12 = -4.
                Int32 localxmonth = DateTime.Now.Year - dNewStartDate.Year; 
                int xmonth = (dNewStartDate.Month - DateTime.Today.Month) - (12 * localxmonth);

                // GetKassenbuchInfo is asked for the normal-type book at offset xmonth, for the
                // given own person when CtorPersonEigenID is set; only a true result together with
                // a row counts as an existing book.
                if (helper.GetKassenbuchInfo(out newKBuchDataRow, 
                    (int)TKassenBuchTyp_FixedChoice.ID.Normal, ((OfficeKit.Plugin.DbManager)(this.ObjectBag.DataBaseManager)), 
                    xmonth, CtorPersonEigenID != null ? (int?)CtorPersonEigenID.TypedKey : null)
                    && newKBuchDataRow != null)
                {

                    // The found book's key becomes CtorID and the mode switches to editing that
                    // book.
                    int kassenbuchId = (int)newKBuchDataRow[FieldName_KassenBuchID];
                    CtorID = TableKeyCreator.CreateTypedTableKey(typeof(TKassenBuch), kassenbuchId) as TypedTableTypedKey<TKassenBuch, int>;
                    Local_ConfigIdP = CONFIGIDP_BEARBEITEN;

                }
                else
                {
                    // No book for that month: a returned row still supplies its BestandEnde as the
                    // opening balance of the new book (written to BestandAnfang in
                    // MakeTemplateChildTables); without a row the new book starts at 0.
                    if (newKBuchDataRow != null)
                        lastBestandEnde = GUITools.IDH.GetDecimal(FieldName_BestandEnde, newKBuchDataRow);
                    else
                        lastBestandEnde = 0;

                    // newRequestedKassenbuch makes MakeTemplateChildTables fill the new main row
                    // and keeps FocusFirstNeededControl from moving the current cell.
                    newRequestedKassenbuch = true;
                    Local_ConfigIdP = CONFIGIDP_NEU_VONTEMPLATE;
                }
                // From here on the window runs as a normal book (KassenBuchTypeID is the same for
                // Aktuell and Normal), while CallFromAktuell keeps the focus on the positions
                // grid.
                configIdF = ConfigIdFragment.Normal;
                CallFromAktuell = true;
            }
            else if (ConfigIdF == ConfigIdFragment.Zusatz)
            {
                // Additional books show no start-date label and no counting-protocol button.
                LblDatumStart.Visible = false;
                BtnZaehlprotokoll.Visible = false;

                switch (Local_ConfigIdP)
                {
                    // Only new additional books get a default start date and the opening balance
                    // 0; editing keeps the stored values.
                    case CONFIGIDP_NEU_ALSKOPIE:
                    case CONFIGIDP_NEU_VONTEMPLATE:
                        if (dNewStartDate == DateTime.MinValue)
                        {
                            dNewStartDate = DO.GetResultDateTime();
                        }
                        // Ein neues Zusatzkassenbuch beginnt mit dem Bestand 0 (sonst bekam es den Anfangswert decimal.MinValue).
                        lastBestandEnde = 0;
                        newRequestedKassenbuch = true;
                        break;
                }
            }
        }

        /// <exclude/>
        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();
            
            // default(WorkingDataSetType) remains when Local_ConfigIdP matches none of the cases
            // below.
            WorkingDataSetType wdsType = default(WorkingDataSetType);
            switch (Local_ConfigIdP)
            {
                case CONFIGIDP_NEU_ALSKOPIE:
                    {
                        wdsType = WorkingDataSetType.DataSetCopy;
                    }
                    break;
                case CONFIGIDP_NEU_VONTEMPLATE:
                    {
                        wdsType = WorkingDataSetType.DataSetFromTemplate;
                    }
                    break;
                case CONFIGIDP_BEARBEITEN:
                    {
                        wdsType = WorkingDataSetType.DataSetEditExisting;
                        break;
                    }
                // The print modes open the existing book the same way as editing.
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                    {
                        wdsType = WorkingDataSetType.DataSetEditExisting;
                        break;
                    }
                // Settings mode edits only the one template row, so no rows can be added, and the
                // info text explains that its values preset every new row.
                case CONFIGIDP_GRUNDEINSTELLUNG:
                    {
                        wdsType = WorkingDataSetType.GrundeinstellungenSetting;
                        DGVPositionen.AllowUserToAddRows = false;
                        IsGrundeinstellungen = true;
                        DGVPositionen.InfoGrid = string.Format("Voreinstellungen für neue Datenzeilen im:{0}- {1} -{0}{0}Die Einstellungen, die Sie in dieser Tabellenzeile vornehmen werden{0}bei jeder neuen Zeile {2} {1} als Voreinstellung verwendet.", Environment.NewLine, "Kassenbuch", "im");
                        break;
                    }
            }

            // Business-logic id format and custom id are set before the business logic is created
            // below.
            BLidFormat = "{0}.{1}.{5}";
            CostumBLId = "Allgemein";

            // The working set is built from CtorID with the chosen type, and the overridden hooks
            // in this class adjust it.
            WorkingDataSet = CreatedBusinessLogic<TKassenBuch>(CtorID, wdsType, typeof(BusinessClassBase), lateBinder1);
            // Die Positionen an der Kindansicht des Buchs, die seinem Schlüssel folgt (auch dem, den es beim ersten Speichern
            // erhält); unter Mono behält die Liste einer BindingSource auf der Beziehung den vorläufigen Schlüssel.
            if (((DataSet)WorkingDataSet).Tables[0].Rows.Count > 0)
                DGVPositionen.DataSource = new OKBindingSource(((DataSet)WorkingDataSet).Tables[0].DefaultView[0].CreateChildView(((DataSet)WorkingDataSet).Relations["TKassenBuch_TKassenBuchDetail"], true));
            // Adds the history relation and computed columns to the detail table before the values
            // are bound and before the direct save below.
            AttachDetailHistory();
            if (wdsType == WorkingDataSetType.DataSetFromTemplate)
            {
                // For a set from the template the main row's type becomes KassenBuchTypeID, e.g. 1
                // for a normal book built from the type-2 settings row that GetTemplateCondition
                // selects; PostAdjustWorkingDataSet sets the same value.
                WorkingDataSet.Tables[0].Rows[0][new TKassenBuchTyp_FixedChoice().PrimaryKey] = KassenBuchTypeID;
            }
            BindKassenbuchValues();
            // Runs last, once the set is bound, so a new current book is stored with its defaults
            // in place.
            DirectlyStoreNewlyCreatedKassenbuch();
        }

        /// <summary>
        /// Die Bindungen, die die Geschäftslogik-Konfiguration der Maske herstellte (sie liegt nicht vor): Bestand des Vormonats,
        /// aktueller Bestand und Beschreibung an ihre Spalten des Kassenbuchs (BestandAnfang, BestandEnde, Beschriftung); die
        /// übrigen Felder heißen wie ihre Spalten und bindet die Maske selbst.
        /// </summary>
        private void BindKassenbuchValues()
        {
            // Nothing is bound without a main row.
            if (WorkingDataSet == null || ((DataSet)WorkingDataSet).Tables[0].Rows.Count == 0)
                return;
            // One BindingSource on the main table serves all three controls, so they show the same
            // row.
            BindingSource Main = new BindingSource(WorkingDataSet, ((DataSet)WorkingDataSet).Tables[0].TableName);
            foreach (var Bound in new Dictionary<Control, string> { { BestandVormonat, FieldName_BestandAnfang }, { AktuellerBestand, FieldName_BestandEnde }, { Beschreibung, FieldName_Bemerkung } })
            {
                // Existing bindings are cleared first, since WinForms rejects a second binding to
                // the same property of a control.
                Bound.Key.DataBindings.Clear();
                // OKFormatBox controls bind through ValueText, others through Text; formatting is
                // on and the column updates as soon as the property changes, not only on
                // validation.
                Bound.Key.DataBindings.Add(Bound.Key is OKFormatBox ? "ValueText" : "Text", Main, Bound.Value, true, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        /// <summary>
        /// Builds the history filter and the edit-count framework on the detail table and fills
        /// their computed columns; both framework calls write Rel_DetailHistorie, so the relation
        /// from the second call is the one kept.
        /// </summary>
        void AttachDetailHistory()
        {
            var childTable = WorkingDataSet.Tables["TKassenBuchDetail"];
            KassenbuchDetailHelper.CreateHistoryFilterFramework(childTable, out Rel_DetailHistorie, out KBDID_calcInit, out KBD_iscurr);
            KassenbuchDetailHelper.CreateEditCountingFramework(childTable, out Rel_DetailHistorie, out KBD_numEditsAll);
            KassenbuchDetailHelper.CalculateHistoryColumns(childTable, KBDID_calcInit, KBD_iscurr,KBD_numEditsAll);
        }
        /// <exclude/>
        protected override SqlConditionObject<bool> GetTemplateCondition(IxvoTia.OfficeKit.DataBase.DataTableTyping.AnyTable TableType)
        {
            // Selects template rows by type: KassenBuchTypeID plus 1 outside settings mode, so a
            // normal book (1) and the normal settings (2) both read the type-2 row, and an
            // additional book (3) reads type 4.
            return new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(TableType.Name, FieldName_KassenBuchTyp_FixedChoiceID), new LITERAL<int>(KassenBuchTypeID + ((Local_ConfigIdP == CONFIGIDP_GRUNDEINSTELLUNG) ? 0 : 1)));
        }
        /// <summary>
        /// Returns a new array with the names of the computed columns GetDataSet added to the
        /// detail table.
        /// </summary>
        internal string[] GetAddedColumnNames()
        {
            return AddedColumnNames.ToArray();
        }
        /// <exclude/>
        protected override SimmoTech.Utils.Data.FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            SimmoTech.Utils.Data.FastSerializableDataSet dataSet = base.GetDataSet(Condition);
            var ParentTable = new IxvoTia.OfficeKit.DataBase.DataTableTyping.TKassenBuchTyp_FixedChoice();

            // An empty result is returned as it is, without the type check, the extra columns, the
            // VAT table or the CellLeave handler.
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                return dataSet;
            }
            bool typeMatches = false;
            // Looks for the relation from the type table to the main table; without one
            // typeMatches stays false and the call throws.
            foreach (DataRelation relation_KassenBuchTyp_Bearbeiten in dataSet.Tables[ParentTable.Name].ChildRelations)
            {
                if (relation_KassenBuchTyp_Bearbeiten.ChildTable == dataSet.Tables[0])
                {
                    // Integer halving pairs each book type with its settings type: (1+1)/2 =
                    // (2+1)/2 = 1 and (3+1)/2 = (4+1)/2 = 2, so a type-3 row under a normal
                    // configuration (1) gives 2 against 1 and is rejected.
                    typeMatches = ((int)relation_KassenBuchTyp_Bearbeiten.ChildTable.Rows[0][ParentTable.PrimaryKey] + 1) / 2 == ((this.KassenBuchTypeID + 1) / 2);
                    break;
                }
            }
            if (!typeMatches)
            {
                throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im KassenBuchtyp!");
            }
            var childTable = dataSet.Tables["TKassenBuchDetail"];
            // Die inneren Spalten der Positionen (Schlüssel, Historie, Sperre, Typ) und die Schlüssel der Zeilen des Zählprotokolls
            // („T.-Abschluss“) liest der Code mit ihrem Namen; die Raster zeigen sie nicht.
            foreach (DataColumn Innen in new[] { "KassenBuchDetailID", "KassenBuchID", "VorgangID", "KassenBuchDetailID_Initial", "ZeitStempel", "Geloescht", "BenutzerID", "DatumSperrung", "Typ_FixedChoiceID", "KassenberichtID" }.Select(Name => childTable.Columns[Name])
                .Concat(new[] { "ZaehlprotokollID", "KassenberichtID" }.Select(Name => dataSet.Tables["TZaehlprotokoll"].Columns[Name])))
                Innen.ColumnMapping = MappingType.Hidden;
            // The mapping dictionary resolves the detail columns by their property names, and the
            // Col fields keep the columns found.
            var childPropertyMapping = DataColumnParser.GetMappingDictionary(childTable);
            ColEin = childPropertyMapping["Einnahme"];
            ColAus = childPropertyMapping["Ausgabe"];
            ColMWSt = childPropertyMapping["MWSt"];
            ColBezeichnung = childPropertyMapping["Beschreibung"];
            ColLfdNummer = childPropertyMapping[FieldName_LaufendeNummer];
            ColKonto = childPropertyMapping["Konto"];
            Col_Datum = childPropertyMapping[FieldName_Datum];

            // Spalte zur Summation der potenziellen MwSt-Einnahmen
            ColMWStEin = childTable.Columns.Add(ColName_MWStEinnahme, typeof(decimal));

            // Spalte zur Summation der potenziellen MwSt-Ausgaben
            ColMWStAus = childTable.Columns.Add(ColName_MWStAusgabe, typeof(decimal) );

            // Spalte zur Summation der Zeilen des Kassenbuches
            childTable.Columns.Add(ColName_Bestandsänderung, typeof(decimal));
            
            // Spalte zur Summation der Zeilen des Kassenbuches
            childTable.Columns.Add(ColName_AktuellerBestand, typeof(decimal));
            
            // The names are recorded so GetAddedColumnNames can return them; they are the only
            // detail columns this method adds.
            AddedColumnNames.AddRange(new[] { ColName_MWStEinnahme, ColName_MWStAusgabe, ColName_AktuellerBestand, ColName_Bestandsänderung });

            // The main table gets columns for the overall balance and for the income, expense and
            // VAT sums of the whole book.
            var parentTable = dataSet.Tables[TableName_Kassenbuch];

            // Spalte zur Anzeige des aktuellen Gesamtbestandes
            parentTable.Columns.Add("Aktueller Gesamtbestand", typeof(decimal));
            // Summenspalten des gesamten Kassenbuchs
            parentTable.Columns.Add("Sum Einnahme", typeof(decimal));
            
            parentTable.Columns.Add("Sum Ausgabe", typeof(decimal));
            
            parentTable.Columns.Add("Sum MWSt Einnahme", typeof(decimal));
            
            parentTable.Columns.Add("Sum MWSt Ausgabe", typeof(decimal));

            // A separate table is built for VAT subtotals, with a column for the rate and for the
            // partial sums of income, expense and their VAT.
            TMWStGroups = new System.Data.DataTable("MWST Summen");

            TMWSt_Col_MWStGroupsID = new DataColumn("MWStGroupsID", typeof(int));
            TMWSt_Col_KassenBuchID = new DataColumn(FieldName_KassenBuchID, typeof(int));
            TMWSt_Col_MWSt = new DataColumn("MWSt", typeof(decimal));
            TMWSt_Col_TeilSumEinnahme = new DataColumn("TeilSum Einnahme", typeof(decimal));
            TMWSt_Col_TeilSumMWStEinnahme = new DataColumn("TeilSum MWSt Einnahme", typeof(decimal));
            TMWSt_Col_TeilSumAusgabe = new DataColumn("TeilSum Ausgabe", typeof(decimal));
            TMWSt_Col_TeilSumMWStAusgabe = new DataColumn("TeilSum MWSt Ausgabe", typeof(decimal));

            // The auto-increment ID serves as primary key, so group rows need no key supplied by
            // the caller.
            TMWSt_Col_MWStGroupsID.AutoIncrement = true;

            // Primary key auf MWSt-Gruppen_ID
            TMWStGroups.Columns.AddRange(new[] { TMWSt_Col_MWStGroupsID, TMWSt_Col_KassenBuchID, TMWSt_Col_MWSt, TMWSt_Col_TeilSumEinnahme, TMWSt_Col_TeilSumMWStEinnahme, TMWSt_Col_TeilSumAusgabe, TMWSt_Col_TeilSumMWStAusgabe });
            TMWStGroups.PrimaryKey = new[] { TMWSt_Col_MWStGroupsID };

            // The table is added to the same data set so it can be related to the main table.
            parentTable.DataSet.Tables.Add(TMWStGroups);

            // Relates each group row to a book through KassenBuchID and the first key column of
            // the main table.
            var parentChildRelation = new System.Data.DataRelation("TKassenBuch_TMWStGroups", parentTable.PrimaryKey[0], TMWSt_Col_KassenBuchID);

            parentTable.ChildRelations.Add(parentChildRelation);
            //Further innitialization
            PersonEigenFremd = new PrintJobPersonEigenFremdHandling(dataSet);

            // The date handler for CellLeave is attached only when a date column was mapped.
            if (Col_Datum != null)
                DGVPositionen.CellLeave += DGVPositionen_CellLeave;

            return dataSet;
        }
        /// <exclude/>
        protected sealed override DataRow GetNewMainRow(DataTable MainTable)
        {
            var row = base.GetNewMainRow(MainTable);
            // A new main row gets the settings type of its pair: KassenBuchTypeID plus 1 outside
            // settings mode, e.g. 1 + 1 = 2; in settings mode KassenBuchTypeID already is 2 or 4.
            row[FieldName_KassenBuchTyp_FixedChoiceID] = KassenBuchTypeID + ((Local_ConfigIdP == CONFIGIDP_GRUNDEINSTELLUNG) ? 0 : 1);
            return row;
        }
        /// <exclude/>
        protected sealed override void MakeTemplateChildTables(DataTable Table)
        {
            base.MakeTemplateChildTables(Table);
            // Only the main row of a requested new book is filled; other tables and existing books
            // keep their values.
            if (this.newRequestedKassenbuch && Table.TableName == TableName_Kassenbuch)
            {
                var sdc = SettingsManager.GetSettings(false);
                Table.Rows[0][FieldName_BenutzerID] = IxvoTia.OfficeKit.Logon.PrincipalAccess.CurrentIdentity.BenutzerID;
                // The owner is the person passed to the window, otherwise the own-data reference
                // from the global settings; the person history link is cleared.
                Table.Rows[0][FieldName_PersonID] = (CtorPersonEigenID == null) ? (int)sdc[SettingsManager.GlobalSetting.Reference_EigeneDaten] : CtorPersonEigenID.TypedKey;
                Table.Rows[0]["PersonEigenHistorieID"] = DBNull.Value;
                Table.Rows[0][FieldName_Waehrung_FixedChoiceID] = (int)sdc[SettingsManager.GlobalSetting.Reference_Waehrung];
                // Start date and opening balance come from HandleConfigIdFsOnInitialization.
                Table.Rows[0][FieldName_DatumStart] = dNewStartDate;
                Table.Rows[0][FieldName_BestandAnfang] = lastBestandEnde;
            }
        }
        /// <exclude/>
        protected sealed override SimmoTech.Utils.Data.FastSerializableDataSet PostAdjustWorkingDataSet(WorkingDataSetType DSType, SimmoTech.Utils.Data.FastSerializableDataSet WorkingSet, SqlConditionObject<bool> Condition)
        {
            if (DSType == WorkingDataSetType.DataSetFromTemplate)
            {
                // Same type correction as in HandleConfigIdPsOnInitialization for a set built from
                // the template.
                WorkingSet.Tables[0].Rows[0][new TKassenBuchTyp_FixedChoice().PrimaryKey] = KassenBuchTypeID;
            }

            // The lock helper is created for every set; write access is requested only locally,
            // for a book that is not read-only, and when the user has write rights on bookkeeping.
            KBSH = new KassenBuchSperrHelper(WorkingSet);
            if (!IsRemote)
            {
                if (!KBSH.IsKassenbuchReadOnly)
                {
                    if (IxvoTia.OfficeKit.UserAccessRights.HasUserRight(IxvoTia.OfficeKit.UserAccessRights.StandardScopes.Buchhaltung, IxvoTia.OfficeKit.UserAccessRights.Right.Write, false))
                        KBSH.RequestWriteAccess();
                }
            }
            return WorkingSet;

        }
        
        /// <summary>
        /// Handle directly the storage of a newly created 'Aktuelle KassenbuchEintrag' without any postprocessing (e.g. filtering rows) 
        /// since this would interfere with the counting for the next row in case of an automatic creation for the new "AktuellesKassenbuch"
        /// </summary>
        protected void DirectlyStoreNewlyCreatedKassenbuch()
        {
            // Additional books are never stored by this method.
            if (ConfigIdF == ConfigIdFragment.Zusatz)
                return;

            // Only a main row still in Added state is stored here; the set needs at least one main
            // row at this point.
            if (((DataSet)WorkingDataSet).Tables[0].Rows[0].RowState == DataRowState.Added)
            {
                //DirectlyCreateNewKassenbuch
                IsNewlyCreatedKassenbuch = true;
                //remove and add deleted row once again, since the details are directly stored in the DB
                // and the check for a needed storage of 'Bemerkung' does not satisfy otherwise
                if (((DataSet) WorkingDataSet).Tables[0].Rows[0][FieldName_Bemerkung].ToString() == string.Empty)
                    ((DataSet)WorkingDataSet).Tables[0].Rows[0][FieldName_Bemerkung] = $"Erzeugt am {DateTime.Today.ToShortDateString()}.";
                // RemoveDetailHistorie4Save returns a disposable scope held around the update, and
                // WorkingDataSet_IsInsideUpdate is reset in finally even when the update throws.
                using (RemoveDetailHistorie4Save())
                {
                    WorkingDataSet_IsInsideUpdate = true;
                    try
                    {
                        // On failure the set is dropped, a warning is shown and the window closes
                        // with Abort.
                        if (!WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet))
                        {
                            WorkingDataSet = null;
                            MessageBox.Show("Das Erstellen eines neuen offene Laden-Kassenbuches ist fehlgeschlagen. Bitte versuchen Sie es erneut!", "Kassenbuch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            DialogResult = DialogResult.Abort;
                            Close();
                        }
                        else
                        {
                            // AcceptChanges marks the stored rows unchanged, so they no longer
                            // count as added.
                            WorkingDataSet.AcceptChanges();
                        }
                    }
                    finally
                    {
                        WorkingDataSet_IsInsideUpdate = false;
                    }
                }
            }
        }
        #region ConfigIdP - controlled
        // Die ConfigIdP der Plugin-Ids dieses Fensters (siehe die Plugin-Attribute).
        private const string CONFIGIDP_BEARBEITEN = "Bearbeiten";
        private const string CONFIGIDP_NEU_VONTEMPLATE = "NeuVonTemplate";
        private const string CONFIGIDP_NEU_ALSKOPIE = "NeuAlsKopie";
        /// <summary>
        /// The print ConfigIdPs have no constants and appear as literals in
        /// HandleConfigIdPsOnInitialization and InvokeRemotePrinting.
        /// </summary>
        private const string CONFIGIDP_GRUNDEINSTELLUNG = "Grundeinstellung";
        /// <summary>
        /// Get the numeric Kassenbuchtyp Default + Offset by config = MainAndCh (Default)  \ Child 
        /// </summary>
        int KassenBuchTypeID
        {
            get
            {
                // Each fragment maps to a type pair: the even value (2 or 4) in settings mode,
                // otherwise the odd value below it (1 or 3); Aktuell shares the normal pair.
                switch (ConfigIdF)
                {
                    case ConfigIdFragment.Aktuell:
                    case ConfigIdFragment.Normal:
                        {
                            return 2 + (((Local_ConfigIdP == CONFIGIDP_GRUNDEINSTELLUNG) ? 0 : -1));
                        }
                    case ConfigIdFragment.Zusatz:
                        {
                            return 4 + (((Local_ConfigIdP == CONFIGIDP_GRUNDEINSTELLUNG) ? 0 : -1));
                        }
                    default:
                        // Any other fragment throws, so every member that reads KassenBuchTypeID
                        // fails for it.
                        throw new InvalidOperationException("Dieser Kassenbuch-Typ wird nicht unterstützt!");
                }
            }
        }
        
        /// <summary>
        /// Setzt den Focus auf das Beschreibungsfeld
        ///       bzw. das DGV (Aufruf Aktuell)
        /// </summary>
        void FocusFirstNeededControl(string PageName)
        {
            Control key1stControl = null;
            // A call from Aktuell focuses the positions grid, any other call the description
            // field.
            if (CallFromAktuell)
            {
                if (DGVPositionen.CanFocus)
                {
                    key1stControl = DGVPositionen;
                }

                if (key1stControl != null)
                {
                    key1stControl.Focus();
                    // NewRowIndex is the index of the empty new row, and -1 when rows cannot be
                    // added.
                    Int32 intRowIndex = DGVPositionen.NewRowIndex; //remembers the row position
                    // Mono: eine aktuelle Zelle in der neuen Zeile legt sofort eine Position an (.NET erst bei der Eingabe), die
                    // Maske speicherte sie mit; dort die letzte vorhandene Position.
                    if (Type.GetType("Mono.Runtime") != null)
                        intRowIndex--;
                    // Mono: GetFirstColumn gibt immer null; dann die sichtbare Spalte mit dem kleinsten DisplayIndex
                    DataGridViewColumn firstColumn = DGVPositionen.Columns.GetFirstColumn(DataGridViewElementStates.Visible)
                        ?? DGVPositionen.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                    // The index is -1 when no column is visible, which skips setting the cell.
                    Int32 intColumnIndex = firstColumn == null ? -1 : firstColumn.Index; //remembers the column position

                    // For an existing current book the cell moves to the new row, e.g. with 5
                    // stored positions NewRowIndex is 5, and the row index becomes 4 on Mono.
                    if (!newRequestedKassenbuch) // keine neue Zeile angefordert (Aufruf Aktuell)
                    {
                        //Return the current cell to where it was when you left the KBTable
                        if (intRowIndex >= 0 && intColumnIndex >= 0)
                        {
                            DGVPositionen.CurrentCell = DGVPositionen[intColumnIndex, intRowIndex];
                        }
                    }
                }
            }
            else
            {
                if (Beschreibung.CanFocus)
                {
                    // TabControlTranslator supplies the control that receives the focus for
                    // Beschreibung.
                    key1stControl = GUIHelpers.TabControlTranslator(Beschreibung);
                }

                if (key1stControl != null)
                {
                    key1stControl.Focus();
                }

            }
        }
        #endregion ConfigIdP - controlled
        #region Remote handling
        /// <exclude/>
        protected override KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
        {
            PrintJob.Targets printTarget;
            // The PDF and Excel ConfigIdPs choose their target; any other value goes to the
            // printer, and the job is always printed as a list.
            switch (Local_ConfigIdP)
            {
                case "PrintAsPDF":
                    printTarget = PrintJob.Targets.PDF;
                    break;
                case "PrintAsEXCEL":
                    printTarget = PrintJob.Targets.Excel;
                    break;
                default:
                    printTarget = PrintJob.Targets.Printer;
                    break;
            }

            return Print(PrintOwner, ConfigIdF,
                printTarget, PrintJob.Types.List, performPrint);
        }
        #endregion

        /// <summary>
        /// Builds the print context menu items each time the split print button gets the focus.
        /// </summary>
        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            this.CreatePrintContextMenuItems();
        }
    }
}
