/*
 * Sets up, once per type, the table names, qualified fields, sort orders and preselect conditions
 * that the instance code builds on. It also creates the database sessions for three detail lists
 * on first use. Each detail refresh turns the master row's ID into an equality condition, fetches
 * a data set through the matching session and binds it to a detail grid, sometimes hiding key
 * columns first. Navigator and preselect events drive on-demand detail loading, filter handling
 * and button visibility. The print split button's menu is rebuilt on each call. Linked files go
 * through an AttachedFilesHandling object created on first use, whose FilesProvided event fills
 * the file grid on the UI thread.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;

namespace IxvoTia.Wo5.Personen
{
    /// <summary>
    /// Die Glieder der Adressverwaltung, die die Teile aufrufen: Detail-Sitzungen für Umsätze,
    /// offene Posten und die Kunden eines Vertreters, die Ereignisse der Navigatoren und der
    /// Vorauswahl, die verknüpften Dateien.
    /// </summary>
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        // Tabellen- und Spaltennamen, Felder, Sortierungen und Bedingungen aller Fenster dieser Art.
        static PersonVerwaltung()
        {
            // The alternation tries "\r\n" first, so a Windows line break counts as one break and
            // not as "\r" followed by "\n".
            rgxLines = new Regex("\r\n|\r|\n");
            // Key column names come from new typed-table instances, so they follow the typed table
            // definitions; only PersonID_Related (below) is a fixed string.
            Col_ColumnName_PersonID = new TPerson().PrimaryKey;
            Col_ColumnName_VorgangID = new TVorgang().PrimaryKey;
            Col_ColumnName_KorrespondenzID = new TKorrespondenz().PrimaryKey;
            Col_ColumnName_PersonGruppe_FixedChoiceID = new TPersonGruppe_FixedChoice().PrimaryKey;
            Col_ColumnName_PersonID_Related = "PersonID_Related";
            TableName_Vorgang = new TVorgang().Name;
            TableName_Person = new TPerson().Name;
            TableName_Artikel = new TArtikel().Name;
            TableName_Korrespondenz = new TKorrespondenz().Name;
            TableName_ZahlungsverkehrKonto = new TZahlungsverkehrKonto().Name;
            TableName_PersonGruppenZuordnung = new TPersonGruppenZuordnung().Name;
            TableName_PersonRelationZuPerson = new TPersonRelationZuPerson().Name;
            // The person-to-vehicle relation table name is taken from TPersonFahrzeug.
            TableName_PersonRelationZuFahrzeug = new TPersonFahrzeug().Name;
            TableName_TFahrzeug = new TFahrzeug().Name;

            // Vorgänge einer Person: die neuesten zuerst.
            VorgangNummer = new FULLYQUALIFIEDFIELD<int>(TableName_Vorgang, "VorgangNummer");
            // Foreign key from a Vorgang row to its person; the Umsätze and offene Posten
            // refreshes both filter on this field.
            PersonID_FremdDetailVorgang = new FULLYQUALIFIEDFIELD<int>(TableName_Vorgang, "PersonID_Fremd");
            Datum = new FULLYQUALIFIEDFIELD<DateTime>(TableName_Vorgang, "Datum");
            VorgaengeEinesKundenSorting = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<DateTime>(Datum)));
            UmsaetzeEinesKundenSorting = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<DateTime>(Datum)));
            // Open items sort ascending by date, so the oldest item comes first, unlike the
            // descending Vorgang and Umsatz orders.
            OffenePostenEinesKundenSorting = new SORT(new SqlConditionObjectArray<Sorting>(new ASC<DateTime>(Datum)));

            // Korrespondenz einer Person: die neueste zuerst.
            PersonID_FremdDetailKorrespondenz = new FULLYQUALIFIEDFIELD<int>(TableName_Korrespondenz, "PersonID_Fremd");
            Betreff = new FULLYQUALIFIEDFIELD<string>(TableName_Korrespondenz, "Betreff");
            // The Korrespondenz date field is built inline here and is not kept in a static of its
            // own.
            KorrespondenzEinesKundenSorting = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>(TableName_Korrespondenz, "Datum"))));

            // Fahrzeuge einer Person, nach Beginn der Zuordnung.
            PersonID_FremdDetailAuto = new FULLYQUALIFIEDFIELD<int>(TableName_PersonRelationZuFahrzeug, Col_ColumnName_PersonID);
            Von = new FULLYQUALIFIEDFIELD<DateTime>(TableName_PersonRelationZuFahrzeug, "Von");
            // Descending by Von puts the most recently begun vehicle assignment first.
            AutosEinesKundenSorting = new SORT(new SqlConditionObjectArray<Sorting>(new DESC<DateTime>(Von)));

            // Beziehungen zwischen Personen (Kunden eines Vertreters) und Gruppen.
            PersonID_Related = new FULLYQUALIFIEDFIELD<int>(TableName_PersonRelationZuPerson, Col_ColumnName_PersonID_Related);
            NachName = new FULLYQUALIFIEDFIELD<int>(TableName_Person, "NachName");
            Gruppe = new FULLYQUALIFIEDFIELD<int>(TableName_PersonGruppenZuordnung, Col_ColumnName_PersonGruppe_FixedChoiceID);

            // Die Vorauswahlen "Alle" und "Keine": alle nicht gelöschten Personen bzw. keine.
            AllePersonen = new EQUAL<bool>(new FULLYQUALIFIEDFIELD<bool>(TableName_Person, "Geloescht"), new LITERAL<bool>(false));
            // A constant false condition needs no field, so it matches no row in whatever table it
            // is applied to.
            NoPersonen = CONST_LITERAL.FALSE_BOOL;
        }

        #region Detail-Sitzungen

        /// <summary>
        /// The session is created on first access and stored in the field, and later reads reuse
        /// it. It is bound to the table resolved for DataSetKey_Umsaetze and sorts newest first.
        /// </summary>
        public ISession SessionUmsaetzeEinesKunden
        {
            get
            {
                if (this._SessionUmsaetzeEinesKunden == null)
                {
                    GetDataSetAccessStrings(DataSetKey_Umsaetze, out string tableName, out string dataSetName);
                    this._SessionUmsaetzeEinesKunden = DbManager.CreateSession(this.ObjectBag.DataBaseManager, tableName, UmsaetzeEinesKundenSorting);
                }
                return this._SessionUmsaetzeEinesKunden;
            }
        }

        /// <summary>
        /// Same lazy pattern as the Umsätze session, but bound to the DataSetKey_OffenePosten table
        /// with the ascending sort.
        /// </summary>
        public ISession SessionOffenePostenEinesKunden
        {
            get
            {
                if (this._SessionOffenePostenEinesKunden == null)
                {
                    GetDataSetAccessStrings(DataSetKey_OffenePosten, out string tableName, out string dataSetName);
                    this._SessionOffenePostenEinesKunden = DbManager.CreateSession(this.ObjectBag.DataBaseManager, tableName, OffenePostenEinesKundenSorting);
                }
                return this._SessionOffenePostenEinesKunden;
            }
        }

        public ISession SessionKundenEinesVertreters
        {
            get
            {
                if (this._SessionKundenEinesVertreters == null)
                {
                    GetDataSetAccessStrings(DataSetKey_KundenVonV, out string tableName, out string dataSetName);
                    // This session is created with a null sorting argument, so no sort condition
                    // is passed in.
                    this._SessionKundenEinesVertreters = DbManager.CreateSession(this.ObjectBag.DataBaseManager, tableName, null);
                }
                return this._SessionKundenEinesVertreters;
            }
        }

        // Die Umsätze sind die Vorgänge der Person.
        private void RefreshDetailUmsaetzeAndAttach(DataRowView drv, int ID)
        {
            // PersonIDMaster and the condition are instance fields that every refresh overwrites.
            // The query uses the condition just built: ID 42 gives Vorgang.PersonID_Fremd = 42.
            PersonIDMaster = new LITERAL<int>(ID);
            PersonID_FremdDetailGleichMaster = new EQUAL<int>(PersonID_FremdDetailVorgang, PersonIDMaster);
            FastSerializableDataSet result = this.SessionUmsaetzeEinesKunden.GetDataSet(PersonID_FremdDetailGleichMaster);
            AttachDataToDetailGrid(result, TableName_Vorgang, DGVDetailUmsaetze, DataSetKey_Umsaetze);
        }

        private void RefreshDetailOffenePostenAndAttach(DataRowView drv, int ID)
        {
            // The condition is the same as in the Umsätze refresh; only the session, and so the
            // table and the ascending sort, differs.
            PersonIDMaster = new LITERAL<int>(ID);
            PersonID_FremdDetailGleichMaster = new EQUAL<int>(PersonID_FremdDetailVorgang, PersonIDMaster);
            FastSerializableDataSet result = this.SessionOffenePostenEinesKunden.GetDataSet(PersonID_FremdDetailGleichMaster);
            // Die Schlüssel liest Bearbeiten mit ihrem Namen; die Raster zeigen sie nicht.
            result.Tables[TableName_Vorgang].Columns["VorgangID"].ColumnMapping = result.Tables[TableName_Vorgang].Columns["PersonID_Fremd"].ColumnMapping = MappingType.Hidden;
            // The same data set feeds both grids; only this binding passes the data set key.
            AttachDataToDetailGrid(result, TableName_Vorgang, DGVDetailOffenePosten, DataSetKey_OffenePosten);
            // Die Stammdaten zeigen sie unter „Offene Rechnungen“.
            AttachDataToDetailGrid(result, TableName_Vorgang, DGVDetailOffenePostenSimple);
        }

        // Die Kunden eines Vertreters: Personen, deren Beziehung auf den Vertreter zeigt.
        private void RefreshDetailKundeVonVAndAttach(DataRowView drv, int ID)
        {
            PersonIDMaster = new LITERAL<int>(ID);
            // The condition compares the relation table's PersonID_Related with the master ID:
            // representative 7 yields the relation rows whose PersonID_Related is 7.
            PersonID_RelatedGleichMaster = new EQUAL<int>(PersonID_Related, PersonIDMaster);
            FastSerializableDataSet result = this.SessionKundenEinesVertreters.GetDataSet(PersonID_RelatedGleichMaster);
            // Ebenso die Schlüssel der Kunden und ihres Vertreters.
            result.Tables[TableName_Person].Columns["PersonID"].ColumnMapping = result.Tables[TableName_Person].Columns["PersonID_Related"].ColumnMapping = MappingType.Hidden;
            AttachDataToDetailGrid(result, TableName_Person, DGVDetailKundenVonV, DataSetKey_KundenVonV);
        }

        // Die Umsatzliste filtert nach dem Datum des Vorgangs, wie die Artikellisten nach "Von".
        private void AdjustDetailUmsaetzeDataSet(FastSerializableDataSet Data)
        {
            // Only the first table of the data set is examined.
            var tb = Data.Tables[0];
            // Both checks make the step repeatable: tables without Datum are skipped, and a second
            // call does not add the column twice.
            if (tb.Columns.Contains("Datum") && !tb.Columns.Contains(ColumnName_ArtikelDatumsFilter))
            {
                // The expression "Datum" makes the new column a computed copy of Datum under the
                // filter column name, so it follows any change to Datum.
                tb.Columns.Add(new DataColumn(ColumnName_ArtikelDatumsFilter, typeof(DateTime), "Datum"));
            }
        }

        // Die gewählte Korrespondenz erscheint in den Textfeldern der Seite (ihr Text ist Rtf: als Text gesetzt stand der Rtf-Quelltext da).
        private void DataSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Current is null when the grid's DataSource is not a BindingSource or has no current
            // row; then both text boxes are cleared, as they are when Col_Text is null.
            DataRowView current = (DGVDetailKorrespondenz.DataSource as BindingSource)?.Current as DataRowView;
            if (current == null || Col_Text == null)
            {
                RtfDetailKorrespondenz.Text = string.Empty;
                RtfDetailKurzBrief.Text = string.Empty;
                return;
            }
            RtfDetailKorrespondenz.RtfExt = IDH.GetStr(Col_Text.ColumnName, current.Row);
            // The Bitte and Anlage values are joined with line breaks, so values "A" and "B" show
            // as "A" and "B" on two lines.
            RtfDetailKurzBrief.Text = string.Join(Environment.NewLine, IDH.GetVal(new[] { Col_Bitte.ColumnName, Col_Anlage.ColumnName }, current.Row));
        }

        #endregion

        #region Navigatoren und Vorauswahl

        // Eine neue Vorauswahl lädt die Hauptlisten mit ihren Bedingungen neu.
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            InitFilteredDataSetManager();
        }

        private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            // The cancelable Selecting event carries the target page in e.Item, so the buttons are
            // set for the page being switched to.
            SetAdditionalMainButtons(e.Item.Name);
        }

        private void OkNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
        {
            // Set again for the page actually selected; a null page leaves the buttons as they
            // are.
            if (OkNavigatorContent.SelectedPage != null)
            {
                SetAdditionalMainButtons(OkNavigatorContent.SelectedPage.Name);
            }
        }

        // Die Detaildaten werden erst geladen, wenn ihre Seite gewählt wird; die Knöpfe der Detailleiste richten sich nach ihr.
        private void OkNavigatorDetail_Selected(object sender, KryptonPageEventArgs e)
        {
            // RefreshData.IfNeeded loads the named page's detail data only when the handler
            // decides it is required.
            UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, e.Item.Name);
            SetAdditionalDetailButtons(e.Item.Name);
        }

        private void OkNavigatorDetail_SelectedPageChanged(object sender, EventArgs e)
        {
            if (OkNavigatorDetail.SelectedPage != null)
            {
                // Any change to a non-null detail page re-runs filter handling with null
                // arguments.
                HandleFilterChanges(null, false, null);
            }
        }

        // "Als Standard setzen" gibt es nur für die eigenen Daten.
        private void SetAdditionalMainButtons(string PageName)
        {
            // Visibility and command enabling use the same flag, so hiding the button also
            // disables the command behind it.
            bool eigen = PageName == PageName_Eigen;
            OkBtnSetEigenAsStandard.Visible = eigen;
            CmdSetEigenAsStandard.Enabled = eigen;
        }

        #endregion

        #region Druckmenü der Hauptliste

        // Das Menü des Druckknopfs: je Druckart ein Eintrag, dessen Tag die Druckart trägt;
        // CmdPrint_Execute liest sie daraus.
        private void CreateCMI_MainPrint()
        {
            var items = this.OkButtonPrintSplit.KitContextMenuItems.Items;
            // Clearing first makes repeated calls rebuild the menu instead of adding duplicate
            // entries.
            items.Clear();
            items.Add(CMCHelper.CreateMenuHeading(PrintDisplay_Adressen));
            items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Main_List, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem("als PDF abspeichern", Properties.Resources.Pdf_16, Local_CallType_PrintSend.Print_Main_ListAsPDF, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Properties.Resources.ExcelExport_16, Local_CallType_PrintSend.Print_Main_ListAsEXCEL, CmdPrint_Execute));
            items.Add(CMCHelper.CreateMenuHeading(PrintDisplay_Stammdaten));
            items.Add(CMCHelper.CreateItem("drucken", Local_CallType_PrintSend.Print_Main_Stammdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem("als PDF abspeichern", Properties.Resources.Pdf_16, Local_CallType_PrintSend.Print_Main_StammdatenAsPDF, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Stammdaten_JedesAufSeite, Local_CallType_PrintSend.Print_Main_Stammdaten_JedesAufSeite, CmdPrint_Execute));
            items.Add(CMCHelper.CreateMenuHeading("Etiketten"));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Eti70x50_8_MitStammdaten, Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitStammdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Eti70x42_2_MitStammdaten, Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitStammdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Eti148x105_MitStammdaten, Local_CallType_PrintSend.Print_Main_Eti148x105_MitStammdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Eti70x50_8_MitLieferdaten, Local_CallType_PrintSend.Print_Main_Eti70x50_8_MitLieferdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Eti70x42_2_MitLieferdaten, Local_CallType_PrintSend.Print_Main_Eti70x42_2_MitLieferdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_Eti148x105_MitLieferdaten, Local_CallType_PrintSend.Print_Main_Eti148x105_MitLieferdaten, CmdPrint_Execute));
            items.Add(CMCHelper.CreateItem(PrintDisplay_VKarten, Local_CallType_PrintSend.Print_Main_Visitenkarten, CmdPrint_Execute));
        }

        #endregion

        #region Verknüpfte Dateien

        // Die Dateien einer Person liegen im Ordner "Personen\ID_<PersonID>"; die Arbeit tut
        // AttachedFilesHandling, die Liste füllt diese Seite selbst.
        private AttachedFilesHandling<DataRowView> _VerknuepfteDateien;

        private AttachedFilesHandling<DataRowView> VerknuepfteDateien
        {
            get
            {
                if (_VerknuepfteDateien == null)
                {
                    // Built only on the first read; the field then stays non-null, so
                    // FilesProvided is subscribed only once. The passed predicate returns true for
                    // every argument.
                    _VerknuepfteDateien = new AttachedFilesHandling<DataRowView>(this, null, "Personen", "Person", "*_{0}",
                        () => { }, Action => true, null);
                    _VerknuepfteDateien.FilesProvided += VerknuepfteDateien_FilesProvided;
                }
                return _VerknuepfteDateien;
            }
        }

        private void VerknuepfteDateien_FilesProvided(object sender, AttachedFilesHandling<DataRowView>.ProvideFilesArgs e)
        {
            // A cancelled request leaves the grid as it is.
            if (e.CancellationToken.IsCancellationRequested)
                return;
            // Each file tuple fills one row. For Item1 "Brief.pdf" the first two columns get
            // "Brief" and ".pdf", the third gets Item2, and the last keeps the full Item1, which
            // ShowVerknuepfteDatei reads back through colDateiPath.
            Action fill = () =>
            {
                DGVDetailVerknuepfteDateien.Rows.Clear();
                foreach (var file in e.files)
                {
                    DGVDetailVerknuepfteDateien.Rows.Add(System.IO.Path.GetFileNameWithoutExtension(file.Item1),
                        System.IO.Path.GetExtension(file.Item1), file.Item2, file.Item1);
                }
            };
            // When the event arrives off the UI thread, BeginInvoke queues the fill on it without
            // blocking the caller; otherwise the grid is filled at once.
            if (InvokeRequired)
                BeginInvoke(fill);
            else
                fill();
        }

        /// <summary>
        /// Passing an empty name yields the full path of the root folder itself; reading the
        /// property creates the handler if needed.
        /// </summary>
        private string EnsurePathRoot() => VerknuepfteDateien.GetFullPath(string.Empty);

        private void RefreshDetailVerknuepfteDateien(DataRowView drv, int ID)
        {
            VerknuepfteDateien.RefreshDetailVerknuepfteDateien(drv, ID);
        }

        private void NewVerknuepfteDatei()
        {
            VerknuepfteDateien.NewVerknuepfteDatei();
        }

        private void ChangeNameVerknuepfteDatei(object sender, EventArgs e)
        {
            VerknuepfteDateien.ChangeNameVerknuepfteDatei(sender, e);
        }

        private void ShowVerknuepfteDatei(object sender, EventArgs e)
        {
            var row = DGVDetailVerknuepfteDateien.CurrentRow;
            // CurrentRow is null when no row is current, and then nothing is opened. A path cell
            // holding no string passes null.
            if (row != null)
                VerknuepfteDateien.ShowVerknuepfteDatei(row.Cells[colDateiPath.Index].Value as string);
        }

        private void DGVDetailVerknuepfteDateien_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the column header row, so double clicks there are ignored.
            if (e.RowIndex >= 0)
                ShowVerknuepfteDatei(sender, e);
        }

        #endregion
    }
}
