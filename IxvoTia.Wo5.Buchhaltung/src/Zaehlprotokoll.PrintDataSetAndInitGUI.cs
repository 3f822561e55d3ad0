/*
 * Builds a print dataset for the cash report selected in BS and sets up the window for the date in
 * dtInit. InitGUI loads the day's figures with GetData and finds the report's row with DV.Find. It
 * turns both into a KassenberichtState, shows or hides the navigator and buttons, and may create a
 * new report row. It then fills the header fields, caches CurrentSelectedDay and CurrentData, and
 * renders the RTF info boxes. On an unlocked count-list page it adds one row for each active
 * payment means that is still missing. CreatePrintDataSet first refreshes sums, links and page 3.
 * It then copies the report, its count list, its current positions and the lookup tables into a
 * new dataset and links them with CreateRelation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BaseGUI = IxvoTia.OfficeKit.GUIBase;
using DataBaseKit = IxvoTia.OfficeKit.Remoting.Data;
using GuiKit = IxvoTia.Wo5.GUITools;
using IO = IxvoTia.OfficeKit.Shared.DataColumnParser;
using KryptonKit = IxvoTia.OfficeKit.Krypton;
using PluginKit = IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.Wo5.Buchhaltung
{
    public partial class Zaehlprotokoll : BaseGUI.BaseForms.KitModelessWindow
    {

        #region  Basics  #######################################################

        /// <summary>
        /// Runs CalculateSum, ConnectKorrespondingKassenbuchDetails and BindPage3 before any row is
        /// copied, so the copies reflect the updated sums and links. BS.Current must hold a
        /// DataRowView; with no current item the cast below throws.
        /// </summary>
        private SimmoTech.Utils.Data.FastSerializableDataSet CreatePrintDataSet()
        {
            // Umsatz berechnen
            CalculateSum();

            // KorrespondierendeKassenbuchPosition-Verknüpfungen setzen
            ConnectKorrespondingKassenbuchDetails();

            // Datenseite 3 anzeigen
            BindPage3();


            // TKassenBuchDetail holen
            DataTable TKassenBuchDetail = DS.Tables["TKassenBuchDetail"];

            // aktuell angezeigten Kassenbericht inklusive der zugeordneten Zählprotokolle holen
            DataRow rKBericht = ((DataRowView)BS.Current).Row;
            // The count lists and positions are taken through the form's relations from the
            // selected report row only, so rows of other reports never reach the print dataset.
            DataRow[] rowsZaehlprotokolle = rKBericht.GetChildRows("TKassenbericht_TZaehlprotokoll");

            // Kassenberichtspositionen holen
            DataRow[] rowsKBPositionen = rKBericht.GetChildRows(relKBericht2KBPositionen);

            // Kassenbuch-Parent holen
            DataRow rKassenBuch = rKBericht.GetParentRow("TKassenBuch_TKassenbericht");


            // Ergebnisdataset erstellen
            SimmoTech.Utils.Data.FastSerializableDataSet ds = new SimmoTech.Utils.Data.FastSerializableDataSet();


            #region Tabelle: ausgewählter Kassenbericht

            // A DataTable can belong to only one DataSet, so every table handed to ds is a clone,
            // copy or new table rather than one of the form's own tables. Clone copies only the
            // schema and the table name.
            DataTable tKBericht = TKassenbericht.Clone();
            // ImportRow copies the single selected report row together with its values and row
            // state, so an unsaved new report prints as well.
            tKBericht.ImportRow(rKBericht);

            #endregion


            #region Tabelle: Kassenbericht-Zählprotokoll

            // The count list table is built from the schema of the table behind the grid, so it
            // keeps any columns the grid's table has, but only the rows that are children of the
            // selected report are imported. Die Rechenspalten des Rasters (Wert, Text des Zahlungsmittels) lesen über Beziehungen
            // des DataSets der Maske, die die Kopie nicht hat (Clone brach ab): die leere Sicht gibt die Spalten ohne Ausdruck,
            // ImportRow ihre Werte.
            DataTable tZaehlprotokoll = new DataView(GuiKit.DataTableInBindingSourceTools.GetAttachedDataTable(DGVZaehlprotokoll.DataSource), "false", null, DataViewRowState.CurrentRows).ToTable();
            // Die Sortierhilfe der Auswahlspalte („… (Text)“) kann der Druck-Manager nicht als Feld benennen; den Text gibt die Beziehung zu den Zahlungsmitteln.
            foreach (DataGridViewColumn col in DGVZaehlprotokoll.Columns)
                if (col is GuiKit.OKChoiceDropDownColumn dd && dd.HasSortHelperColumn)
                    tZaehlprotokoll.Columns.Remove(dd.SortHelperColumn.ColumnName);
            // Each imported row keeps its row state. Because the view above used the filter
            // "false", the table starts empty and holds only these children.
            foreach (DataRow rZaehlprotokoll in rowsZaehlprotokolle)
                tZaehlprotokoll.ImportRow(rZaehlprotokoll);

            #endregion


            #region Tabelle: Zählprotokoll-Zahlungsmittel

            // Copy takes schema and all rows of the payment-means lookup table, so the relation at
            // the end finds a parent for every means referenced in the count list.
            DataTable tZaehlprotokoll_Zahlungsmittel = TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice.Copy();
            // --> Relation wird unten gesetzt

            #endregion


            #region Tabelle: KassenBuchDetail

            DataColumn colTyp;
            // The target table gets a fixed schema. Its column names are resolved with
            // IO.FindColumn against the form's TKassenBuchDetail, so the by-name copy loop below
            // reads the matching source columns. KassenBuchDetailID is used literally and must
            // exist under that name in the source.
            DataTable tKBPos = new DataTable("TKassenBuchDetail");
            // CreateRelation(tKBericht, tKBPos) looks up its child column by the name of the
            // report table's key column. The column found for "Kassenbericht" must therefore carry
            // that same name.
            tKBPos.Columns.AddRange(
                new DataColumn[]{
                        new DataColumn("KassenBuchDetailID",   typeof(Int32)   ),
                        new DataColumn(IO.FindColumn("Kassenbericht",          TKassenBuchDetail).ColumnName, typeof(Int32)),
                        colTyp = new DataColumn(IO.FindColumn("Typ",           TKassenBuchDetail).ColumnName, typeof(Int32)),   // Wird für die Relation benötigt
                        new DataColumn(IO.FindColumn("Datum",                  TKassenBuchDetail).ColumnName, typeof(DateTime)),
                        new DataColumn(IO.FindColumn("Einnahme",               TKassenBuchDetail).ColumnName, typeof(Decimal)),
                        new DataColumn(IO.FindColumn("Ausgabe",                TKassenBuchDetail).ColumnName, typeof(Decimal)),
                        new DataColumn(IO.FindColumn("MWSt Einnahme",          TKassenBuchDetail).ColumnName, typeof(Decimal)),
                        new DataColumn(IO.FindColumn("MWSt Ausgabe",           TKassenBuchDetail).ColumnName, typeof(Decimal)),
                        new DataColumn(IO.FindColumn("Beschreibung",           TKassenBuchDetail).ColumnName, typeof(String)),
                        new DataColumn(IO.FindColumn("lfd Nummer",             TKassenBuchDetail).ColumnName, typeof(String)),
                        new DataColumn(IO.FindColumn("MWSt",                   TKassenBuchDetail).ColumnName, typeof(Decimal)),
                        new DataColumn(IO.FindColumn("Konto",                  TKassenBuchDetail).ColumnName, typeof(String)),
                        new DataColumn(IO.FindColumn("Geloescht",              TKassenBuchDetail).ColumnName, typeof(Boolean))                        
                });
            // Relation wird weiter unten gesetzt

            // Alle ausgewählten und korrespondierenden Positionen zum nicht zugeordneten Kassenbuch kopieren
            DataColumn colIsCurrent = IO.FindColumn("IsCurrent", TKassenBuchDetail);
            // Only positions whose IsCurrent flag is a boolean true are copied. Rows with false or
            // DBNull in that column are left out of the printout.
            foreach (DataRow _rowKBPos in rowsKBPositionen)
            {
                // The type test comes first because a DBNull value would make the unboxing cast
                // throw.
                if (_rowKBPos[colIsCurrent] is bool && ((bool)_rowKBPos[colIsCurrent]) == true)
                {
                    DataRow destRow = tKBPos.NewRow();
                    // Each destination column is filled from the source column of the same name. A
                    // name missing in the source makes the indexer throw and aborts the whole
                    // print dataset.
                    foreach (DataColumn _col in tKBPos.Columns)
                        destRow[_col] = _rowKBPos[_col.ColumnName];
                    // A fresh row is added rather than imported, so it arrives as Added with only
                    // the listed columns and none of the source's other columns or states.
                    tKBPos.Rows.Add(destRow);
                }
            }

            #endregion


            #region Tabelle: KassenBuchDetailTyp_FixedChoice

            // The lookup tables are read from the DataSet of TKassenbericht and copied whole, so
            // relations can resolve type texts for any position.
            DataTable tKBPosTyp_Fixed = TKassenbericht.DataSet.Tables["TKassenBuchDetailTyp_FixedChoice"].Copy();
            // Relation wird weiter unten gesetzt

            #endregion


            #region Tabelle: Kassenbuch - allgemein für den Kassenbericht

            DataTable tKBuch = TKassenbericht.DataSet.Tables["TKassenBuch"].Copy();
            // Select() without arguments returns all rows in current state, so every non-deleted
            // cash book row of the copy is passed to CloneAndCopy.
            DataTable tKBuchAPIClone = DataBaseKit.DataSetHelpers.CloneAndCopy(tKBuch, tKBuch.Select());
            // Relation wird weiter unten gesetzt

            #endregion
            

            #region Tabelle: Kassenbuch - KassenbuchTyp_Fixed

            DataTable tKBuchTyp_Fixed = TKassenbericht.DataSet.Tables["TKassenBuchTyp_FixedChoice"].Copy();
            // Relation wird weiter unten gesetzt

            #endregion


            // Tabellen hinzufügen
            ds.Tables.AddRange(new DataTable[] { tKBericht, tZaehlprotokoll, tZaehlprotokoll_Zahlungsmittel, tKBPos, tKBPosTyp_Fixed, tKBuchAPIClone, tKBuchTyp_Fixed });

            // Relationen erstellen
            ds.Relations.AddRange(new DataRelation[]{
                    CreateRelation(tKBericht, tZaehlprotokoll),
                    CreateRelation(tKBericht, tKBPos),
                    CreateRelation(tKBuchAPIClone, tKBericht),
                    CreateRelation(tKBuchTyp_Fixed, tKBuchAPIClone),
                    CreateRelation(tKBPosTyp_Fixed, tKBPos, colChild:colTyp),
                    CreateRelation(tZaehlprotokoll_Zahlungsmittel, tZaehlprotokoll, colChild:tZaehlprotokoll.Columns["Zahlungsmittel_FixedChoiceID"])
            });

            // The returned dataset holds only copies. The relations added just above create unique
            // and foreign-key constraints by default, so AddRange throws if a child value has no
            // parent row. For example, a position Typ that is missing from the copied fixed-choice
            // table would cause this.
            return ds;
        }

        /// <summary>
        /// Erzeugt eine DataRelation zwischen den beiden Tabellen und benennt diese automatisch:
        /// tParent.TabName_tChild.TabName
        /// </summary>
        /// <param name="tParent">ParentTabelle</param>
        /// <param name="tChild">ChildTabelle</param>
        /// <param name="colChild">Spalte der ChildTabelle (optional)</param>
        /// <returns>neue Relation</returns>
        private DataRelation CreateRelation(DataTable tParent, DataTable tChild, DataColumn colChild = null)
        {
            // For parent "TKassenbericht" and child "TKassenBuchDetail" the name becomes
            // "TKassenbericht_TKassenBuchDetail". Table names must therefore differ per pair so
            // that relation names stay unique in the dataset.
            string RelName = String.Format("{0}_{1}", tParent.TableName, tChild.TableName);
            // Only the first key column is used, so a composite primary key would be related
            // through its first column alone.
            DataColumn colPK = PluginKit.DbManager.EnsurePrimaryKey(tParent, false)[0];
            // Without colChild the child column is looked up by the parent key's name. If the
            // child has no such column, the lookup yields null and the relation cannot be built.
            return new DataRelation(RelName, parentColumn: colPK, childColumn: colChild == null ? tChild.Columns[colPK.ColumnName] : colChild);
        }

        /// <summary>
        /// Formats an amount with the short currency format string from the global settings. The
        /// stored setting must be a string, or the cast throws.
        /// </summary>
        private string GetAsCurrency(decimal value)
        {
            return value.ToString((string)PersistedGlobalSettings.Settings[PluginKit.SettingsManager.GlobalSetting.Format_CurrencyShort]);
        }

        /// <summary>
        /// bRefreshFromKassenbuch only adds a warning line to the info box. All other behaviour
        /// depends on dtInit, the day data and the report found for that date.
        /// </summary>
        private void InitGUI(object sender, bool bRefreshFromKassenbuch)
        {
            // The header fields are cleared first so that a date without a report does not keep
            // the values of the previously shown report.
            dtVom.Date = null;
            dtGesperrt.Date = null;
            txtAbschlussNummer.Text = null;
            fbSumme.ValueText = null;
            fbKassenendbestand.ValueText = null;

            TagesabschlussData TData;
            KassenberichtState _State;
            int index = -1;
            
            // Letztes Statement initialisieren
            OKNavigatorContent.Visible = true;
            BtnForewardOK.Visible = true;

            // GetData fills TData for the date in dtInit, which must hold a DateTime for the cast
            // to succeed. If it returns false, the else branch shows a red message and then
            // throws.
            if (GetData((DateTime)dtInit.Date, out TData))
            {
                // Überprüfen ob der Datensatz in der Datenbank vorhanden ist
                index = GetKassenberichtIndex();

                // Nun kann der Berichtsstatus ermittelt werden
                _State = GetKassenberichtState(TData, index);

                // Buttons Initialisieren
                BtnLockPrevious.Visible = false;

                // Buttonsichtbarkeit abhängig vom State vergeben
                switch (_State)
                {
                    // An existing report, locked or not, keeps the content navigator visible and
                    // allows moving forward.
                    case KassenberichtState.Exist_Locked:
                    case KassenberichtState.Exist_Editable:
                        BtnForewardOK.Visible = true;
                        break;
                    // Without a report on a locked day, or on a past day, there is nothing to show
                    // or edit, so content and the forward button are hidden.
                    case KassenberichtState.NotExist_Locked:
                    case KassenberichtState.NotExist_CannotCreate:
                        OKNavigatorContent.Visible = false;
                        BtnForewardOK.Visible = false;
                        break;
                    // A report for today is created immediately and the day-closing page is
                    // removed. The state switches to Exist_Editable, so the header fields below
                    // are filled from the new row.
                    case KassenberichtState.NotExist_CanCreate:
                        OKNavigatorContent.Pages.Remove(PageTagesabschluss);
                        index = CreateNewKassenbericht();
                        _State = KassenberichtState.Exist_Editable;
                        BtnForewardOK.Visible = true;
                        break;
                    // A new report is possible only after the previous one is locked, so only the
                    // lock button is offered.
                    case KassenberichtState.NotExist_MustLockExisting:
                        OKNavigatorContent.Visible = false;
                        BtnForewardOK.Visible = false;
                        BtnLockPrevious.Visible = true;
                        break;
                    // GetKassenberichtState never returns Vague, so this case leaves the defaults
                    // set above.
                    case KassenberichtState.Vague:
                        break;
                }

                // Position innerhalb der BindingSource setzen
                BS.Position = index;

                // Kenndaten des Berichts anzeigen
                if (_State == KassenberichtState.Exist_Locked ||
                    _State == KassenberichtState.Exist_Editable ||
                    _State == KassenberichtState.NotExist_CanCreate)
                {
                    // BS.Current may be null after setting the position, for example when no
                    // report row is listed, so the header fields stay empty then.
                    if (BS.Current != null)
                    {
                        DataRow KBRow = ((DataRowView)BS.Current).Row;
                        // dtGesperrt receives the lock date of the row. A DBNull there is not a
                        // DateTime, which the lock test further down depends on.
                        txtAbschlussNummer.Text = KBRow[colLaufendeNummer].ToString();
                        dtVom.Date = KBRow[colDatum];
                        dtGesperrt.Date = KBRow[colDatumSperrung];
                    }
                }

                // Cachefelder entsprechend befüllen
                CurrentSelectedDay = new DateTime?((DateTime)dtInit.Date);
                // CurrentData must be set here because the lock test after the if/else reads
                // CurrentData.gesperrt.
                CurrentData = TData;

                // Informationen für das Kassenbuch generieren
                Render_KassenbuchTagesInfos(TData, index, bRefreshFromKassenbuch);
            }
            else
            {
                // Keine Daten für das gewählte Datum vorhanden
                OKNavigatorInfos.Visible = false;
                // The day has no data, so all content is hidden and moving forward is disabled
                // before the message is written to RtfInfo.
                OKNavigatorContent.Visible = false;
                BtnForewardOK.Enabled = false;
                sBInfo.Length = 0;
                GuiKit.IDH.StartDoc(sBInfo, GuiKit._Size.pt10, RtfInfo.Font.Name.ToString());
                GuiKit.IDH.AddSingleText(sBInfo, "Achtung: Das gewählte Datum ist nicht gültig!", FontStyle.Regular, GuiKit._Color.Red);
                GuiKit.IDH.AddParagraph(sBInfo);
                GuiKit.IDH.EndDoc(sBInfo);
                RtfInfo.Rtf = sBInfo.ToString();

                // The message is shown in the window first, then the exception stops the rest of
                // the initialisation.
                throw new InvalidProgramException("Ein ungültiges Datum, sollte eigentlich nicht möglich sein." + Environment.NewLine +
                    "Bitte schließen Sie das Fenster und öffnen Sie es erneut, und" + Environment.NewLine +
                    "kontaktieren Sie den Support, wenn das Problem erneut auftritt.");
            }


            // The count-list setup below runs only when the content navigator is visible and the
            // count-list page is the selected page.
            KryptonKit.Navigator.KryptonPage _activepage = OKNavigatorContent.SelectedPage;
            // The list counts as locked if the report row has a lock date or the day's data is
            // flagged as locked.
            bool _bIsManuallyLocked = (dtGesperrt.Date is DateTime) || CurrentData.gesperrt;
            if (OKNavigatorContent.Visible && _activepage == PageZaehlprotokoll)
            {
                // Zählliste ausgewählt
                if (_bIsManuallyLocked)
                {
                    // Zwangsgesperrt
                    DGVZaehlprotokoll.ReadOnly = true;
                    // The column-changed handler is called directly with null arguments after the
                    // grid has been made read-only.
                    ZaehlProtTable_ColumnChanged(null, null);
                }
                else
                {
                    // Nicht gesperrt
                    DGVZaehlprotokoll.ReadOnly = false;

                    // Zusatz-Zeilen erzeugen
                    {
                        // The count list should contain one row per active payment means. The rest
                        // list holds the IDs that still need a row.
                        List<int> zahlungsmittelIDRest;

                        // The active IDs are cached in the field and built only when the cache is
                        // null or empty. If no active payment means exists, the build repeats on
                        // every call.
                        if (_cacheCurrentZahlungsmittelIDs == null ||
                            _cacheCurrentZahlungsmittelIDs.Length == 0)
                        {
                            DataColumn colWert = IO.FindColumn("Wert_EURO", TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice);
                            // Rows marked deleted are excluded. The rest are sorted ascending by
                            // their Wert_EURO column, whose name is bracketed so names with spaces
                            // or special characters still parse.
                            DataRow[] rows = TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice.Select("Geloescht<>true", "[" + colWert.ColumnName + "]", DataViewRowState.CurrentRows);
                            _cacheCurrentZahlungsmittelIDs = new int[rows.Length];
                            DataColumn cPK = PluginKit.DbManager.EnsurePrimaryKey(TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice, false)[0];
                            for (int i = 0; i < rows.Length; i++)
                            {
                                // The primary key must be an Int32, or this cast throws.
                                _cacheCurrentZahlungsmittelIDs[i] = (int)rows[i][cPK];
                            }
                        }

                        // Erstelle die Zahlungsmittel-Restliste
                        zahlungsmittelIDRest = new List<int>(_cacheCurrentZahlungsmittelIDs);


                        // Zu druckende Tabelle holen
                        GuiKit.OKBindingSource _BSZListe = DGVZaehlprotokoll.DataSource;
                        // Rows are added to the table behind the grid's binding source, so the
                        // grid shows them at once.
                        DataTable _TZaehlListe = GuiKit.DataTableInBindingSourceTools.GetAttachedDataTable(_BSZListe);
                        DataColumn _colList_Zahlungsmittel = IO.FindColumn("Zahlungsmittel", _TZaehlListe);

                        // Zeilen zählen und Restliste aufarbeiten
                        for (int i = 0; i < _BSZListe.Count; i++)
                        {
                            // Only items visible through the binding source are counted. Rows
                            // hidden by a filter do not remove their ID from the rest list.
                            DataRowView _rowView = _BSZListe[i] as DataRowView;
                            if (_rowView != null)
                            {
                                // A row with DBNull in the payment-means column makes this
                                // unboxing cast throw.
                                int ZahlMittelID = (int)_rowView.Row[_colList_Zahlungsmittel];
                                // IDs that are not in the active cache are ignored. For a cache of
                                // {1, 2, 3} and grid rows with means 2, the rest list becomes {1,
                                // 3}, so two rows are added.
                                if (Array.FindIndex(_cacheCurrentZahlungsmittelIDs, testee => testee == ZahlMittelID) >= 0)
                                    zahlungsmittelIDRest.Remove(ZahlMittelID);
                            }
                        }

                        // Restzahlungsmittel in die Tabelle aufnehmen
                        foreach (int _ZahlMittelID in zahlungsmittelIDRest)
                        {
                            // Each new row is assigned to the current report through its
                            // KassenberichtID, so BS.Current must hold a report here.
                            DataRow r = GuiKit.DataTableInBindingSourceTools.CreateNewShownDataRow(_BSZListe);
                            r[_colList_Zahlungsmittel] = _ZahlMittelID;
                            r["KassenberichtID"] = ((DataRowView)BS.Current).Row["KassenberichtID"];
                            _TZaehlListe.Rows.Add(r);
                        }
                    }

                    // The column-changed handler is called again after the missing rows have been
                    // added.
                    ZaehlProtTable_ColumnChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Derives the state from the day's lock flag, whether a report exists (index ≥ 0) and
        /// whether dtInit is today. Every branch assigns a concrete state, so Vague is only the
        /// initial value. For example, yesterday, unlocked and without a report gives
        /// NotExist_CannotCreate.
        /// </summary>
        private KassenberichtState GetKassenberichtState(TagesabschlussData TData, int index)
        {
            KassenberichtState ret = KassenberichtState.Vague;
            if (TData.gesperrt)
            {
                // Buchungen für den Tag sind gesperrt, ansehen erlaubt, ändern verboten
                if (index >= 0)
                    ret = KassenberichtState.Exist_Locked;
                else
                    ret = KassenberichtState.NotExist_Locked;
            }
            else
            {
                // Buchungen können ggf. erstellt werden.
                if ((DateTime)dtInit.Date != DateTime.Today && index < 0)
                {
                    // Kassenbericht existiert noch nicht fuer vergangene Tage
                    ret = KassenberichtState.NotExist_CannotCreate;
                }
                else if (index < 0)
                {
                    // Kassenbericht existiert noch nicht, kann erstellt werden
                    if (MustLockVorbericht((DateTime)dtInit.Date))
                        ret = KassenberichtState.NotExist_MustLockExisting;
                    else
                        ret = KassenberichtState.NotExist_CanCreate;
                }
                else
                {
                    // Kassenbericht existiert ist nicht gesperrt
                    ret = KassenberichtState.Exist_Editable;
                }
            }
            // On an unlocked day, a report exists only for an index ≥ 0. Any missing report for a
            // day other than today can never be created here.
            return ret;
        }

        /// <summary>
        /// DataView.Find searches the view's sort key and returns -1 when no row has this date.
        /// InitGUI uses the result directly as BS.Position.
        /// </summary>
        private int GetKassenberichtIndex()
        {
            return DV.Find((DateTime)dtInit.Date);
        }

        /// <summary>
        /// Rebuilds both RTF boxes from the StringBuilders sBInfo and sB. Setting Length to 0
        /// discards the previous content before each new document is started.
        /// </summary>
        private void Render_KassenbuchTagesInfos(TagesabschlussData TData, int index, bool bRefreshFromKassenbuch)
        {
            // Informationen Drucken
            sBInfo.Length = 0;
            GuiKit.IDH.StartDoc(sBInfo, GuiKit._Size.pt10, RtfInfo.Font.Name.ToString());

            // The warning line is shown only when the refresh was triggered from the cash book.
            if (bRefreshFromKassenbuch)
            {
                GuiKit.IDH.AddSingleText(sBInfo, "Achtung: Änderung im offene Laden-Kassenbuch betrifft gewähltes Datum!", FontStyle.Regular, GuiKit._Color.Red);
                GuiKit.IDH.AddParagraph(sBInfo);
            }

            // The state is derived again from the index passed in. After InitGUI has created a
            // report, the index is ≥ 0, which gives Exist_Editable, and that state has no case
            // here.
            switch (GetKassenberichtState(TData, index))
            {
                case KassenberichtState.Exist_Locked:
                    GuiKit.IDH.AddSingleText(sBInfo, "Die Einträge zum gewählten Datum sind bereits gesperrt!", FontStyle.Regular, GuiKit._Color.Red);
                    break;
                case KassenberichtState.NotExist_Locked:
                    GuiKit.IDH.AddSingleText(sBInfo, "Die Einträge zum gewählten Datum sind bereits gesperrt!", FontStyle.Regular, GuiKit._Color.Red);
                    GuiKit.IDH.AddParagraph(sBInfo);
                    GuiKit.IDH.AddSingleText(sBInfo, "Für diese Einträge wurde noch kein Kassenbericht erzeugt!", FontStyle.Regular, GuiKit._Color.Black);
                    break;
                case KassenberichtState.NotExist_CannotCreate:
                    GuiKit.IDH.AddSingleText(sBInfo, "Für die Einträge zum gewählten Datum wurde kein Kassenbericht erzeugt!", FontStyle.Regular, GuiKit._Color.Black);
                    GuiKit.IDH.AddParagraph(sBInfo);
                    GuiKit.IDH.AddSingleText(sBInfo, "Kassenberichte können nur für den heutigen Tag erzeugt werden!", FontStyle.Regular, GuiKit._Color.Red);
                    break;
                case KassenberichtState.NotExist_CanCreate:
                    GuiKit.IDH.AddSingleText(sBInfo, "Für die Einträge zum heutigen Datum kann ein Kassenbericht erzeugt werden. (Weiter >>)", FontStyle.Regular, GuiKit._Color.Green);
                    break;
                case KassenberichtState.NotExist_MustLockExisting:
                    GuiKit.IDH.AddSingleText(sBInfo, "Für die Einträge zum heutigen Datum kann ein Kassenbericht erzeugt werden.", FontStyle.Regular, GuiKit._Color.Black);
                    GuiKit.IDH.AddParagraph(sBInfo);
                    GuiKit.IDH.AddSingleText(sBInfo, "Der vorhergehende Kassenbericht muss dafür jedoch zuerst gedruckt oder gesperrt werden!", FontStyle.Regular, GuiKit._Color.Red);
                    break;
            }
            GuiKit.IDH.EndDoc(sBInfo);
            RtfInfo.Rtf = sBInfo.ToString();


            // Kassenbuchinformationen Drucken
            sB.Length = 0;
            // The second box lists start and end balance, the turnover and the private, bank and
            // cash in- and outflows, each formatted with GetAsCurrency.
            GuiKit.IDH.StartDoc(sB, GuiKit._Size.pt10, RtfKassenbuchInformationen.Font.Name.ToString());
            GuiKit.IDH.AddParagraph(sB, "Tagesstände", FontStyle.Regular, GuiKit._Color.Blue);
            GuiKit.IDH.AddSingleText(sB, "Ende:");
            // "Ende:" gets three tabs and the longer labels get two.
            GuiKit.IDH.Tab(sB, 3);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.Endstand), FontStyle.Regular, GuiKit._Color.Green);
            GuiKit.IDH.AddSingleText(sB, "Anfang:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.Anfangsstand), FontStyle.Regular, GuiKit._Color.Red);
            GuiKit.IDH.AddSingleText(sB, "Änderung (");
            GuiKit.IDH.AddSingleText(sB, GetAsCurrency(TData.UmsatzBerechnet));
            GuiKit.IDH.AddSingleText(sB, ")");
            GuiKit.IDH.AddParagraph(sB);
            GuiKit.IDH.AddParagraph(sB);

            GuiKit.IDH.AddParagraph(sB, "------------------------------------------------------------");
            GuiKit.IDH.AddParagraph(sB);

            GuiKit.IDH.AddParagraph(sB, "Privat", FontStyle.Regular, GuiKit._Color.Blue);
            GuiKit.IDH.AddSingleText(sB, "Entnahmen:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.PRIVAT_Aus), FontStyle.Regular, GuiKit._Color.Green);
            GuiKit.IDH.AddSingleText(sB, "Einlagen:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.PRIVAT_Ein), FontStyle.Regular, GuiKit._Color.Red);
            GuiKit.IDH.AddParagraph(sB);
            GuiKit.IDH.AddParagraph(sB, "Kasse", FontStyle.Regular, GuiKit._Color.Blue);
            GuiKit.IDH.AddSingleText(sB, "zu Bank:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.BANK_Aus), FontStyle.Regular, GuiKit._Color.Green);
            GuiKit.IDH.AddSingleText(sB, "von Bank:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.BANK_Ein), FontStyle.Regular, GuiKit._Color.Red);
            GuiKit.IDH.AddParagraph(sB);
            GuiKit.IDH.AddParagraph(sB, "Bar", FontStyle.Regular, GuiKit._Color.Blue);
            GuiKit.IDH.AddSingleText(sB, "Entnahmen:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.BAR_Aus), FontStyle.Regular, GuiKit._Color.Green);
            GuiKit.IDH.AddSingleText(sB, "Einlagen:");
            GuiKit.IDH.Tab(sB, 2);
            GuiKit.IDH.AddParagraph(sB, GetAsCurrency(TData.BAR_Ein), FontStyle.Regular, GuiKit._Color.Red);
            GuiKit.IDH.AddParagraph(sB);

            GuiKit.IDH.AddParagraph(sB, "------------------------------------------------------------");

            GuiKit.IDH.EndDoc(sB);
            // Setting the Rtf property replaces the box content with the document just built.
            RtfKassenbuchInformationen.Rtf = sB.ToString();


            // Sollbestand eintragen
            fbKassenbuchSoll.ValueText = TData.Endstand;
        }

        /// <summary>
        /// Creates the report row for dtInit through BS so it becomes the shown row. The running
        /// number is the highest number for that date plus one; for a maximum of 41 the new report
        /// gets 42.
        /// </summary>
        private int CreateNewKassenbericht()
        {
            DataRow newRowKassenbericht = GuiKit.DataTableInBindingSourceTools.CreateNewShownDataRow(BS);
            newRowKassenbericht[colDatum] = (DateTime)dtInit.Date;
            newRowKassenbericht[colLaufendeNummer] = GetMaxLNum((DateTime)dtInit.Date) + 1;
            // The cash book ID comes from the first row of DS.Tables[0], which must therefore
            // contain at least one row.
            newRowKassenbericht["KassenBuchID"] = DS.Tables[0].Rows[0]["KassenBuchID"];
            TKassenbericht.Rows.Add(newRowKassenbericht);
            // The new row is found again by its date, so the returned index refers to the same
            // view that GetKassenberichtIndex searches.
            return GetKassenberichtIndex();
        }

        /// <summary>
        /// Returns true only when the user answers Yes. The date of the previous report is shown as
        /// dd.MM.yyyy.
        /// </summary>
        private bool FrageVorberichtSperren(DateTime Datum)
        {
            return MessageBox.Show(
                "Bevor ein neuer Kassenbericht erzeugt werden kann," + Environment.NewLine +
                "muss der Kassenbericht vom " + Datum.ToString("dd.MM.yyyy") + Environment.NewLine +
                "und die zugehörigen und vorhergehenden offene Laden-Kassenbuch-Positionen gesperrt werden." + Environment.NewLine + 
                Environment.NewLine +
                "Wollen Sie diesen Kassenbericht jetzt sperren?",
                "Kassenbericht: Sperrung",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Caches whether the cash book type of the first row of DS.Tables[0] equals 3. It is read
        /// once on first access and reused afterwards.
        /// </summary>
        private bool IsZusatzkassenbuch
        {
            get
            {
                if (_isZusatzkassenbuch == null)
                {
                    DataColumn _col = IO.FindColumn("KassenBuchTyp", DS.Tables[0]);
                    // The cast requires a non-null Int32 in the type column. An empty first table
                    // makes the row access throw.
                    _isZusatzkassenbuch = (int)DS.Tables[0].Rows[0][_col] == 3;
                }

                if (_isZusatzkassenbuch == null)
                    return false;

                return _isZusatzkassenbuch.Value;
            }
        }
        #endregion
    }
}
