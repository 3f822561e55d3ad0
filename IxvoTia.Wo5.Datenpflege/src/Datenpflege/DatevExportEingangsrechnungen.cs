/*
 * Lists incoming invoices in a read-only master grid and exports the chosen rows to a delimited
 * text file, with their attached documents added to a zip archive. Initialize registers year-based
 * preselections and the grid binding before the base class loads data. GetDataSetLoaderInfos takes
 * the where condition from the preselect bar, and DataSet_AttachServices binds the loaded tables
 * to the grid and to the search and filter UI. On the export command, CmdExport_Execute gathers
 * the selected or all rows into a separate dataset and hands its first table to the nested
 * DatevExport_Eingangsrechnung. That exporter reshapes each row, injects extra fields and collects
 * attachments, with one retry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Data;
using System.Linq.Expressions;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Remoting.Data;
using SimmoTech.Utils.Data;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Vorgang.AttachedFile;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.Wo5.Vorgang.ZUGFeRD;

namespace IxvoTia.Wo5.Datenpflege
{
    [MenuListedPluginExt("KIT", "DatevExportEingangsrechnungen", "Allgemein", "Eingangsrechnungen nach DATEV exportieren", "", "Exportieren Sie Ihre Eingangsrechnungen nach DATEV.", "#0E67E2", MenuCategorys.Schnittstellen, "Eingangsrechnungen nach DATEV exportieren", "KIT2.0001", OfficeKit.UserAccessRights.StandardScopes.Eigene, OfficeKit.UserAccessRights.Right.Execute, "OF.PL.DATEV", false)]
    public sealed partial class DatevExportEingangsrechnungen : Wo5MasterDetailFiltered
    {
        #region Variablen

        const string PageName_EingangsRechnung = "Eingangsrechnungen";

        /// <summary>
        /// Key that ties together the grid binding, the page definition, the preselection
        /// conditions and the loader infos; GetDataSetLoaderInfos throws for any other key.
        /// </summary>
        const string DataSetKey_VorgangEingang = "Eingangsrechnungen";
        /// <summary>
        /// Table name inside the loaded dataset; DataSet_AttachServices hides the ID column only in
        /// the table with this name.
        /// </summary>
        const string DataSet_VorgangEingangMain = "TVorgangEingang";
        const string PageName_VorgangEingang = "VorgangEingang";

        /// <summary>
        /// Key for the separate dataset that Get_SpecialDS builds at export time, apart from the
        /// grid's own dataset.
        /// </summary>
        const string DataSetKey_VorgangEingangDATEV = "Eingangsrechnung_DATEV";
        const string cOwnSchemaIni_DatevExportEingangsrechnungen = "DatevExportEingangsrechnungen.OwnSchema.ini";

        /// <summary>
        /// Table names are read once, when the type is initialised, from instances of the typed
        /// table classes.
        /// </summary>
        static string TableName_Vorgang = new TVorgang().Name;
        static string TableName_VorgangEingang = new TVorgangEingang().Name;

        /// <summary>
        /// Used by NoVorgangEingang and by DataSet_AttachServices when it hides the key column from
        /// the grid.
        /// </summary>
        static string Col_VorgangEingangID_ColumnName = "VorgangEingangID";

        /// <summary>
        /// Booking date of the incoming invoice, the field all three year preselections compare
        /// against.
        /// </summary>
        static FULLYQUALIFIEDFIELD<DateTime> DateBuchung = new FULLYQUALIFIEDFIELD<DateTime>(TableName_VorgangEingang, "[BuchungsDatum]");
        /// <summary>
        /// Booking dates at or after DTI.ThisYear; LastYearVorgangEingang below covers the range
        /// from DTI.LastYear up to but excluding DTI.ThisYear.
        /// </summary>
        static SqlConditionObject<bool> ThisYearVorgangEingang = new MOREOREQUAL<DateTime>(DateBuchung, DTI.ThisYear);
        static SqlConditionObject<bool> LastYearVorgangEingang = new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[] { new MOREOREQUAL<DateTime>(DateBuchung, DTI.LastYear), new LESS<DateTime>(DateBuchung, DTI.ThisYear) }));
        /// <summary>
        /// Booking dates before DTI.LastYear, so the three year conditions use adjacent half-open
        /// ranges that meet at the two DTI boundaries.
        /// </summary>
        static SqlConditionObject<bool> BeforeLastYearVorgangEingang = new LESS<DateTime>(DateBuchung, DTI.LastYear);

        static FULLYQUALIFIEDFIELD<int> ZaehlerVorgangEingang = new FULLYQUALIFIEDFIELD<int>(TableName_VorgangEingang, Col_VorgangEingangID_ColumnName);
        /// <summary>
        /// Compares the invoice ID with the literal -1; only the "Keine eingegangene Rechnungen"
        /// preselection uses this condition.
        /// </summary>
        static SqlConditionObject<bool> NoVorgangEingang = new EQUAL<int>(ZaehlerVorgangEingang, new LITERAL<int>(-1));

        /// <summary>
        /// Created from PluginColor in CustomSettings, shared by the split container and the grid,
        /// and disposed in Dispose.
        /// </summary>
        PluginColorStyle PCS = null; //nicht static, falls MdiChildStrings verwendet werden

        #endregion
        #region DatevExport_Eingangsrechnung Class
        /// <summary>
        /// Exporter used by CmdExport_Execute; it overrides the DatevExport hooks that name the
        /// file, set options, inject fields, write the header and rows, and collect attachments.
        /// </summary>
        class DatevExport_Eingangsrechnung : DatevExport
        {
            #region Class Variablen

            /// <summary>
            /// Logical names used as keys into the ColumnMappingDictionary; each lookup's
            /// ColumnName gives the real column in the export table.
            /// </summary>
            const string ColumnName_VorgangEingang = "VorgangEingang";
            const string ColumnName_VorgangEingangDetail = "VorgangEingangDetail";
            const string ColumnName_Firma = "Firma";
            const string ColumnName_NachName = "NachName";
            const string ColumnName_VorName = "VorName";
            const string ColumnName_Lieferantenkonto = "Lieferantenkonto";
            const string ColumnName_RechnungsNummer = "RechnungsNummer";
            const string ColumnName_RechnungsDatum = "RechnungsDatum";
            const string ColumnName_Rechnungsgegenstand = "RechnungsGegenstand";
            const string ColumnName_Sachkonto = "Sachkonto";
            const string ColumnName_Sorting = "Sorting";
            const string ColumnName_Detail_Brutto = "Detail_Brutto";
            const string ColumnName_Detail_VSt = "Detail_VSt";

            #endregion

            #region Construktor



            #endregion
            #region Generische Methoden

            /// <summary>
            /// Ignores both arguments and always passes the Desktop folder and the fixed base name
            /// "Eingangsrechnungen" to the base.
            /// </summary>
            protected override string GetExportFileName(string InitDir, string FileName)
            {
                return base.GetExportFileName(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "Eingangsrechnungen");
            }

            protected override void ExportSettings()
            {
                // Base settings come first, so the two assignments below override whatever the
                // base sets for them.
                base.ExportSettings();
                UseFirstLineAsHeading = false;
                UseDoubleStringBraketSign = false;

            }

            /// <summary>
            /// Each branch matches one mapped column by its real name and appends extra fields to
            /// sbHelper. The invoice number, the supplier account and the general ledger account
            /// are written here in cleaned and shortened form. For RechnungsDatum and Detail_VSt
            /// only an empty field, a lone delimiter, is added. The same three columns are marked
            /// ReadOnly in ExcludeColumnsFromExport.
            /// </summary>
            protected override void InjectEntryBeforeColumn(string ColumnName, System.Data.DataRow ExportRow, ref StringBuilder sbHelper, DataColumnParser.ColumnMappingDictionary Mapping)
            {
                if (ColumnName == Mapping[ColumnName_RechnungsNummer].ColumnName)
                {
                    string Rechnungsnummer = IDH.GetStr(Mapping[ColumnName_RechnungsNummer].ColumnName, ExportRow);
                    // Sonderzeichen im Namen entfernen, wenn erforderlich
                    Rechnungsnummer = DatevExportHelpers.Clean_Belegfeld(Rechnungsnummer);
                    // Cut to 36 characters after cleaning, then wrapped on both sides with
                    // _StringBraketSign by the "{1}{0}{1}" format, e.g. RE-100 becomes sign,
                    // RE-100, sign, followed by one delimiter.
                    Rechnungsnummer = Rechnungsnummer.LeftString(36);
                    Rechnungsnummer = string.Format("{1}{0}{1}", Rechnungsnummer, _StringBraketSign);
                    sbHelper.Append(Rechnungsnummer);
                    sbHelper.Append(DelimiterField);
               }
                else if (ColumnName == Mapping[ColumnName_RechnungsDatum].ColumnName)
                {
                    sbHelper.Append(DelimiterField);
                }
                else if (ColumnName == Mapping[ColumnName_Detail_VSt].ColumnName)
                {
                    sbHelper.Append(DelimiterField);
                }
                else if (ColumnName == Mapping[ColumnName_Lieferantenkonto].ColumnName)
                {
                    // Produces an empty field, then the cleaned supplier account cut to 9
                    // characters, then a closing delimiter, so this branch adds two fields.
                    sbHelper.Append(DelimiterField);
                    //2021.08.06 - Lieferantenkonto
                     string SachkontoString = IDH.GetStr(Mapping[ColumnName_Lieferantenkonto].ColumnName, ExportRow);
                     // Ziffern im Sachkontonamen entfernen, wenn erforderlich
                     SachkontoString = DatevExportHelpers.Clean_Kontofeld(SachkontoString);

                     sbHelper.Append(SachkontoString.LeftString(9));
                     sbHelper.Append(DelimiterField);
                }
                else if (ColumnName == Mapping[ColumnName_Sachkonto].ColumnName)
                {
                    string SachkontoString = IDH.GetStr(Mapping[ColumnName_Sachkonto].ColumnName, ExportRow);
                    // Ziffern im Sachkontonamen entfernen, wenn erforderlich
                    SachkontoString = DatevExportHelpers.Clean_Kontofeld(SachkontoString);

                    // The general ledger account is cut to 8 characters, one fewer than the
                    // supplier account above.
                    sbHelper.Append(SachkontoString.LeftString(8));
                    sbHelper.Append(DelimiterField);
                }
            }

            protected override void WriteExportHeader(System.Data.DataRow ExportRow, ref StringBuilder sbExportFile, DataColumnParser.ColumnMappingDictionary Mapping)
            {
                // Fixed heading of 11 semicolon-separated names; neither ExportRow nor Mapping is
                // used, and no line break is appended here.
                sbExportFile.Append("Umsatz;Name;BU-Schlüssel;Lieferantenkonto;Rechnungsnummer;Belegfeld 2;Belegdatum;Ware/Leistung;Sachkonto;Belegtext;VorSt. in %");
            }

            protected override void ExcludeColumnsFromExport(System.Data.DataRow ExportRow, DataColumnParser.ColumnMappingDictionary Mapping)
            {
                // Marks eight mapped columns ReadOnly on the export table before the base applies
                // its own exclusions; WriteExportRow writes only to columns outside this list.
                ExportRow.Table.Columns[Mapping[ColumnName_VorgangEingang].ColumnName].ReadOnly = true;
                ExportRow.Table.Columns[Mapping[ColumnName_VorgangEingangDetail].ColumnName].ReadOnly = true;
                ExportRow.Table.Columns[Mapping[ColumnName_NachName].ColumnName].ReadOnly = true ;
                ExportRow.Table.Columns[Mapping[ColumnName_VorName].ColumnName].ReadOnly = true;
                ExportRow.Table.Columns[Mapping[ColumnName_Sorting].ColumnName].ReadOnly = true;
                ExportRow.Table.Columns[Mapping[ColumnName_Lieferantenkonto].ColumnName].ReadOnly = true;
                ExportRow.Table.Columns[Mapping[ColumnName_RechnungsNummer].ColumnName].ReadOnly = true;
                ExportRow.Table.Columns[Mapping[ColumnName_Sachkonto].ColumnName].ReadOnly = true;
           
                base.ExcludeColumnsFromExport(ExportRow, Mapping);
            }

            /// <summary>
            /// stellt interne Daten-Migration ihrer DataRow-Felder vor Export bereit
            /// </summary>
            /// <param name="ExportRow"></param>
            protected override void WriteExportRow(System.Data.DataRow ExportRow, ref StringBuilder sbExportFile, DataColumnParser.ColumnMappingDictionary Mapping)
            {
                double Detail_Brutto;
                double Detail_VSt;

                // Writes the gross amount back as a double, so the base writes the value read
                // through IDH.GetDouble rather than the raw cell.
                Detail_Brutto = IDH.GetDouble(Mapping[ColumnName_Detail_Brutto].ColumnName, ExportRow);
                ExportRow[Mapping[ColumnName_Detail_Brutto].ColumnName] = Detail_Brutto;

                //Lieferantenname formatieren
                string strLieferantenname = OfficeKitHelpers.ConcatStrings(new string[] {
                            IDH.GetStr(Mapping[ColumnName_Firma].ColumnName, ExportRow),
                            IDH.GetStr(Mapping[ColumnName_NachName].ColumnName, ExportRow),
                            IDH.GetStr(Mapping[ColumnName_VorName].ColumnName, ExportRow)
                            }, " ");
                // Company, last name and first name are joined with single spaces through
                // ConcatStrings and cut to 40 characters; the result replaces the Firma cell,
                // which then carries the whole supplier name.
                ExportRow[Mapping[ColumnName_Firma].ColumnName] = strLieferantenname.LeftString(40);

                //Rechnungsgegenstand formatieren
                ExportRow[Mapping[ColumnName_Rechnungsgegenstand].ColumnName] = IDH.GetStr(Mapping[ColumnName_Rechnungsgegenstand].ColumnName, ExportRow).LeftString(70); //Rechnungsgegenstand/Leistung

                // The stored input tax rate is scaled to percent, e.g. 0.19 becomes 19, to suit
                // the "VorSt. in %" heading.
                Detail_VSt = IDH.GetDouble(Mapping[ColumnName_Detail_VSt].ColumnName, ExportRow) * 100;
                ExportRow[Mapping[ColumnName_Detail_VSt].ColumnName] = Detail_VSt;

                // The base writes the row only after all the cells above have been changed, so the
                // file gets the reshaped values.
                base.WriteExportRow(ExportRow, ref sbExportFile, Mapping);
            }
            #endregion

            #region Datenbereinigung
            #endregion
            /// <summary>
            /// Switches on the attachment export, which calls WriteAttachedFiles with the zip
            /// archive.
            /// </summary>
            protected override bool CanExportAttachedFiles { get => true; }



            /// <summary>
            /// Collects the files attached to one invoice row and adds them to the zip archive. An
            /// e-invoice yields two entries, an HTML preview taken from its "display.html" part and
            /// the file itself. Any other file is added with the marker "[keine-ERechnung]-" in its
            /// name. The three flags are local constants, so both e-invoice entries are always
            /// written and other files are never dropped.
            /// </summary>
            protected override void WriteAttachedFiles(DataRow dr, ZipArchive files)
            {
                bool bTryReadErrohrRecht = true;
                bool bTryWriteErrohradWrite = true;

                bool bOnlyEInvoices = false;

                // The first primary key column holds the invoice ID, which is cast to int below
                // for the file lookup.
                DataColumn cID = DbManager.EnsurePrimaryKey(dr.Table, false)[0];
                DataColumn cLaufendeNummer = DataColumnParser.FindColumn("LaufendeNummer", dr.Table);
                DataColumn cRechnungsDatum = DataColumnParser.FindColumn(ColumnName_RechnungsDatum, dr.Table);
                DataColumn cBuchungsDatum = DataColumnParser.FindColumn("BuchungsDatum", dr.Table);
                DataColumn cFaelligkeitsDatum = DataColumnParser.FindColumn("FaelligkeitsDatum", dr.Table);

                DateTime? RechnungsDatum = dr.GetNullableValue<DateTime>(cRechnungsDatum);
                DateTime? FaelligkeitDatum = dr.GetNullableValue<DateTime>(cFaelligkeitsDatum);
                DateTime? BuchungsDatum = dr.GetNullableValue<DateTime>(cBuchungsDatum);
                // One folder date is chosen from the three nullable dates; it sets the storage
                // subfolder and the date part of the entry names.
                DateTime? DatumFolder = VorgangEingangAttachedFileHelper.GetVorgangEingangFolderDate(RechnungsDatum, FaelligkeitDatum, BuchungsDatum);

                string SubDir = VorgangEingangAttachedFileHelper.GetFolderPath(DatumFolder);
                var aFile = new AttachSingleFilePerDetail(null, SubDir, "Eingangsrechnung", () => { /* Kein Handlings* Klasse vorhanden*/ }, (s) => { return /* kein Handling, darf somit erfolgen */ true; });
                // The part of the subfolder path before the first '/' becomes the static root
                // directory name of the file handler.
                var arr = SubDir.Split('/');
                aFile.SetStaticDirNameRoot(arr[0]);

                int _VorgangEingangID = (int)dr[cID];
                string _LaufendeNummer = dr[cLaufendeNummer].ToString();
                // For LaufendeNummer 17 this gives "[17]-" then the date as dd.MM.yyyy then "-"; a
                // null DatumFolder gives an empty date part, "[17]--".
                string fileBase = $"[{_LaufendeNummer}]-{DatumFolder:dd.MM.yyyy}-";

                // Entry names added to the archive so far, kept across both passes so a retry does
                // not add the same names again.
                var written = new HashSet<string>();
                //zwecks Esceladlock-retry
                for (int retrycounter = 0; retrycounter < 2; retrycounter++)
                {
                    // At most two passes. If any listed file is missing on the first pass, that
                    // pass is skipped without writing. The second pass reads the files regardless.
                    try
                    {
                        // GetFiles may return null; the null-conditional chain then leaves tInfo
                        // null and the pass adds no entries.
                        var tInfo = aFile.GetFiles(_VorgangEingangID, _LaufendeNummer)
                            ?.Select(f => new { file = f, fileInfos = VorgangEingangAttachedFileHelper.AttachedFile_GetSubfolderFiles(f) })
                            .ToArray();

                        //zwecks Escelad-lock-retry
                        if (retrycounter == 0 && tInfo != null && tInfo.Any(f => !File.Exists(f.file)))
                            continue;

                        // Pairs of archive entry name and file content, filled completely before
                        // any entry is created.
                        var pending = new List<KeyValuePair<string, byte[]>>();
                        //ausgeben
                        if (tInfo != null)
                        {
                            foreach (var t in tInfo)
                            {
                                if (t.fileInfos.IsEInvoice())
                                {
                                    if (bTryReadErrohrRecht)
                                    {
                                        // Entry names for an e-invoice file "x.xml" are fileBase +
                                        // "x.xml.vorschau.html" for the preview and fileBase +
                                        // "x.xml" for the original.
                                        pending.Add(new KeyValuePair<string, byte[]>(fileBase + Path.GetFileName(t.file) + ".vorschau.html", t.fileInfos.GetBytes("display.html")));
                                    }

                                    if (bTryWriteErrohradWrite)
                                    {
                                        pending.Add(new KeyValuePair<string, byte[]>(fileBase + Path.GetFileName(t.file), File.ReadAllBytes(t.file)));
                                    }
                                }
                                else if (bTryWriteErrohradWrite && !bOnlyEInvoices)
                                {
                                    // E.g. "scan.pdf" becomes fileBase +
                                    // "[keine-ERechnung]-scan.pdf".
                                    pending.Add(new KeyValuePair<string, byte[]>(fileBase + "[keine-ERechnung]-" + Path.GetFileName(t.file), File.ReadAllBytes(t.file)));
                                }
                            }
                        }
                        // All files are read before any entry is created; entries written by an
                        // earlier pass are not added again.
                        var writtenBefore = new HashSet<string>(written);
                        foreach (var p in pending)
                        {
                            if (writtenBefore.Contains(p.Key))
                                continue;
                            // Each entry is created, written in one block from the buffered bytes
                            // and closed by the using block, and only then is its name recorded.
                            ZipArchiveEntry demo = files.CreateEntry(p.Key);
                            using (Stream entry = demo.Open())
                            {
                                entry.Write(p.Value, 0, p.Value.Length);
                            }
                            written.Add(p.Key);
                        }
                        // Logs the listed file paths, one per line, tagged with the pass number;
                        // null tInfo logs an empty list.
                        ErrorHandler.WriteMessageFileToLog(
                            $"WriteAttachedFiles-try({retrycounter + 1}).success",
                            string.Join(Environment.NewLine, tInfo?.Select(f => (f.file)?.ToString()) ?? Enumerable.Empty<string>())
                        );
                    }
                    catch (Exception ex)
                    {
                        // A first-pass failure is logged and followed by a second pass; a failure
                        // on the second pass is logged and rethrown to the caller.
                        ErrorHandler.WriteMessageFileToLog($"WriteAttachedFiles-try({retrycounter + 1}).err", ErrorHandler.GetDebugInfo(ex));

                        //zwecks Escelad-lock-retry
                        if (retrycounter == 1) throw;
                        else continue;
                    }

                    // Reached only after a pass ran without exception, so a second pass happens
                    // only when the first was skipped or failed.
                    break;
                }
            //_WriteAttachedFiles
            }
            /// <summary>
            /// Ausgabe von Abschlussmeldungen
            /// </summary>
            protected override void FinishExport(string msg, string ExportFilePath)
            {
                // Discards the incoming msg and passes a fixed completion text together with the
                // file path.
                base.FinishExport($"Es wurde eine DATEV Datei für die ausgewählten Eingangsrechnungen erzeugt.", ExportFilePath);
            }
        //_DatevExport_Eingangsrechnung
        }
        #endregion

        /// <summary>
        /// Inhalt des Plugin-Formulars erzeugen
        /// </summary>
        public DatevExportEingangsrechnungen()
        {
            // Layout is suspended around InitializeComponent; switching to Dpi scaling at 96 DPI
            // replaces the Inherit mode the designer sets.
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ResumeLayout(false);

            //Attach ContextInfos
            AttachContextInfos();

            //Grids: Setzen des Grid-Layout
            SetGridLayout(DGVVorgaenge, GridAppearance.MasterReadOnly);

            // Collapses the detail panel, so only the invoice grid stays visible.
            AdjustLayout();
        }

        /// <summary>
        /// Adds nothing to the base handling.
        /// </summary>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            base.OnContextInformation(sender, e);
        }


        #region events
        /// <summary>
        /// Both ApplyPreselect and PreselectChanged of the preselect bar are wired to this handler;
        /// GetDataSetLoaderInfos reads the current where condition from the bar.
        /// </summary>
        private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
        {
            InitFilteredDataSetManager();
        }

        #endregion

        #region Init Requests

        /// <summary>
        /// Initialisiert Kundenspezifische Eigenschaften maßgeblich für die PluginColor
        /// </summary>
        protected override void CustomSettings()
        {
            // The base runs first, so PluginColor is available when the style is built and applied
            // to the split container and the grid.
            base.CustomSettings();
            PCS = new PluginColorStyle(PluginColor);
            OkSplitContainerMasterDetail.ActiveStyle(PCS);
            DGVVorgaenge.ActiveStyle(PCS);
        }


        /// <summary>
        /// Required für die Navigation mit den Vor- und Zurueck-Buttons sowie bei der Navigation via Bildlaufleiste.
        /// </summary>
        protected override void InitializeNavigation()
        {
            // Null entries in the control list leave gaps in the button bar; only the four real
            // buttons get tab indexes 0 to 3.
            base.InitializeNavigation(
                OkPanelButtonBar,
                new Control[] { OkButtonClose, null, OkButtonSortSplit, OkButtonFilterSplit, null, null, OkButtonExport }
                );
            OkButtonClose.TabIndex = 0;
            OkButtonSortSplit.TabIndex = 1;
            OkButtonFilterSplit.TabIndex = 2;
            OkButtonExport.TabIndex = 3;
        }

        /// <summary>
        /// Initialisiert die eigentliche Stuff
        /// </summary>
        protected override void Initialize()
        {
            // Ausblenden des "Löschen"-Eintrags beim OkPreselectBarMaster
            OkPreselectBarMaster.OkComboBoxPreselect.ButtonSpecs[0].Visible = false;

            //Das Preselect vor dem Laden der Condition ausführen!
            OKPreselectBar.Preselection ThisYear = new OKPreselectBar.Preselection(@"eing. Rechnungen aus diesem Jahr");
            // Each preselection attaches one of the static conditions under the grid's dataset
            // key; the "Alle" preselection carries no condition.
            ThisYear.WhereConditions.Add(DataSetKey_VorgangEingang, ThisYearVorgangEingang);
            
            OKPreselectBar.Preselection LastYear = new OKPreselectBar.Preselection(@"eing. Rechnungen aus dem letzten Jahr");
            LastYear.WhereConditions.Add(DataSetKey_VorgangEingang, LastYearVorgangEingang);
            
            OKPreselectBar.Preselection BeforeLastYear = new OKPreselectBar.Preselection(@"eing. Rechnungen vor dem letzten Jahr");
            BeforeLastYear.WhereConditions.Add(DataSetKey_VorgangEingang, BeforeLastYearVorgangEingang);


            OKPreselectBar.Preselection NoVorgangEi = new OKPreselectBar.Preselection(@"Keine eingegangene Rechnungen");
            NoVorgangEi.WhereConditions.Add(DataSetKey_VorgangEingang, NoVorgangEingang);


            // The session lists the unconditioned "Alle" preselection first, followed by the four
            // preselections that carry conditions.
            OKPreselectBar.SessionInfo SessionState = new OKPreselectBar.SessionInfo(0, new OKPreselectBar.Preselection(@"Alle eingegangene Rechnungen"), NoVorgangEi, ThisYear, LastYear, BeforeLastYear);

            this.OkPreselectBarMaster.SessionState = SessionState;
            // Binding and page definition are registered before base.Initialize, which comes last
            // in this method.
            Add_DataSetBinding(DataSetKey_VorgangEingang, DataSet_VorgangEingangMain, DGVVorgaenge);
            Add_PageDefinition(DataSetKey_VorgangEingang, new PageSource[] { new PageSource(DataSetKey_VorgangEingang) }, DGVVorgaenge);

            base.Initialize();
        }

        /// <summary>
        /// Passt die Größe, Position, Sichtbarkeit und Anker an die äußeren Umstände
        /// an.
        /// </summary>
        private void AdjustLayout()
        {
            // The finally block resumes layout even if a property setter throws.
            SuspendLayout();
            try
            {
                // A zero-width splitter together with the collapsed Panel2 leaves Panel1, which
                // holds the grid, filling the split container.
                OkSplitContainerMasterDetail.SplitterWidth = 0;
                OkSplitContainerMasterDetail.Panel2Collapsed = true;
            }
            finally
            {
                ResumeLayout(false);
            }
        }


        /// <summary>
        /// Informationen zu den Datacontainern, welche nachzuladen sind.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            // Only the invoice key is supported; it gets DataSet_AttachServices and standard
            // loading. Any other key throws, and its message shows the key through placeholder
            // {1}.
            var SelectBinding = base.GetDataSetLoaderInfos(DataSetKey);

            switch (DataSetKey)
            {
                case DataSetKey_VorgangEingang:
                    SelectBinding.AttachServices = DataSet_AttachServices;
                    SelectBinding.Mode = DataSetLoaderMode.Standard;
                    break;
                default:
                    throw new Exception(string.Format(@"Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
            }

            // The where condition is the currently active preselection of the bar for this key,
            // looked up by the bar's indexer.
            SelectBinding.WhereCondition = this.OkPreselectBarMaster[DataSetKey];

            return SelectBinding;
        }

        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            // The format has only two placeholders, so the third argument, DataSetKey, does not
            // appear in FilterConfigName.
            string FilterIdentifier = @"{0}.{1}"; // z.B. 1596.WO5.PL.DATEV
            string ConfigDefaultName;
            switch (DataSetKey)
            {

                case DataSetKey_VorgangEingang:
                    // The invoice key gets the default configuration name "Export"; any other key
                    // falls back to "DATEV".
                    ConfigDefaultName = $@"Export";
                    break;
                default:
                    ConfigDefaultName = $@"DATEV";
                    break;
            }
            FilterConfigName = string.Format(FilterIdentifier, PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, ConfigDefaultName);
        }



        /// <summary>
        /// Attach Services to sources + binds to the datagrids
        /// </summary>
        /// <param name="DataSetKey"></param>
        /// <param name="Data"></param>
        /// <param name="Sources"></param>
        /// <param name="Searches"></param>
        /// <param name="HandleFormChangedTables"></param>
        /// <param name="ObjectsWithFilterDropDown"></param>
        void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            // Binds each loaded table to the grid through the matching binding. A table's own name
            // is tried first, then the names of its parent relations. Sources is filled at the
            // same index as the table in Data.Tables, and slots of unbound tables stay as they
            // are. Only the table at index 0 gets a search session and a filter drop-down entry,
            // and every bound table is returned for the change service.
            var retTables = new List<DataTable>();
            var filterableObjects = new List<FilteredDataSetManager.FilterableObjectInfo>();

            for (Int32 DataTableIndex = 0; DataTableIndex < Data.Tables.Count; DataTableIndex++)
            {
                //  Verbindet die Liste OKBindingSources mit den im Datenset vorhandenen Datatables.
                //  Danach werden die ersten (nicht Kind-)Tabellen für das Commitment benötigt

                //hole mir die Tables aus dem DS
                DataTable Table = Data.Tables[DataTableIndex];

                //hole mir das Binding
                var acctBinding = GetBinding(DataSetKey, Table.TableName);

                //flach nach oben
                for (Int32 pri = 0; pri < Table.ParentRelations.Count && acctBinding == null; pri++)
                {
                    // Stops at the first parent relation whose name has a binding, because the
                    // loop condition checks acctBinding == null.
                    acctBinding = GetBinding(DataSetKey, Table.ParentRelations[pri].RelationName);
                }

                if (acctBinding != null)
                {
                    // Den Schlüssel der Rechnungen liest der Code mit seinem Namen (Auswahl nach Refresh, Export über den Primärschlüssel);
                    // das Raster zeigt ihn nicht.
                    if (Table.TableName == DataSet_VorgangEingangMain)
                        Table.Columns[Col_VorgangEingangID_ColumnName].ColumnMapping = MappingType.Hidden;
                    // The binding source is created and filled here, so the column mapping above
                    // must already be set when this line runs.
                    Sources[DataTableIndex] = acctBinding.BindToData(Data); //Hier wir die BindingSource fertig erzeugt und auch befüllt ;-)
                    //Nach der Sicherung darf der Filter nicht mehr aktiviert sein
                    if (DataTableIndex == 0)
                    {
                        Searches[DataTableIndex] = OkSearchBarMaster.CreateSession(null);

                        // The filter drop-down is reachable through the first menu access of the
                        // grid's context menu and of the filter split button.
                        var accessors = new KitContextMenuProviderBase.MenuAccess[] {
                                    ((IKitContextMenuProvider)acctBinding.Grid).KitContextMenu.AvailableMenuAccesses[0],
                                    ((IKitContextMenuProvider)OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0]
                                };

                        string wordingFilterDropdownString = null;
                        switch (DataSetKey)
                        {
                            case DataSetKey_VorgangEingang:
                                // The doubled braces in the interpolated string leave the literal
                                // text "{0} filtern" as a placeholder for the filterable object.
                                wordingFilterDropdownString = $@"{{0}} filtern"; //2021.08.06-DatevExportEingangsrechnung
                                break;
                        }

                        //Nun den zu filternden Objecten hinzufügen
                        filterableObjects.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey, wordingFilterDropdownString, accessors, Table));
                    }

                    // Only tables that found a binding reach the change service; unbound ones are
                    // left out.
                    retTables.Add(Table);
                }
            }

            TablesForChangeService = retTables.ToArray();
            ObjectsWithFilterDropDown = filterableObjects.ToArray();
        }
        #endregion

        #region KontextMenü Commandos
        #region Exports
        /// <summary>
        /// Exportiert die ausgewählten Einträge aus der DGVVorgaenge in eine DATEV csv Datei.
        /// </summary>
        protected override void CmdExport_Execute(object sender, EventArgs e)
        {
            // Export von selektierten Buchungssätzen in Csv-Format des aktuellen Bildschirm-Blattes "eing. Rechnungen aus diesem Jahr" etc.

            if (ModalPluginOpened || ((BindingSource)DGVVorgaenge.DataSource).DataAvailable() == false) { return; }

            // ChooseData decides the scope; cancelling ends the command, All exports every grid
            // row, and any other result exports only the selected rows.
            DatevExport.ChooseDataResult result = DatevExport.ChooseDataResult.Abbort_ChooseDataResult;
            bool boolAll = false;

            DatevExport_Eingangsrechnung formCustom = new DatevExport_Eingangsrechnung();
            result = formCustom.ChooseData(DGVVorgaenge);
            if (result == DatevExport.ChooseDataResult.Abbort_ChooseDataResult)
            {
                return;
            }
            else if (result == DatevExport.ChooseDataResult.All)
            {
                boolAll = true;
            }



            // Builds a separate dataset under the export key from the chosen rows; only its first
            // table is passed to the exporter.
            FastSerializableDataSet DataEingangsrechnungen = Get_SpecialDS
                                                                (
                                                                        DataSetKey_VorgangEingangDATEV
                                                                        , GetDataRowsToProceed(DGVVorgaenge, boolAll)
                                                                        , true
                                                                );

            formCustom.RunExport(DataEingangsrechnungen.Tables[0]);
        }
        #endregion
        #endregion

        #region 'Normale' Methoden

        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
        {
            // For the local constant key the method returns true without calling the base; every
            // other key is handed to base.UpdateDataSet.
            bool retCanCommit = true;

            //Beispiel:
            const string DsmWishKeyDbUpadte = @"DataSet braucht Db-Update";
            

            if (DataSetKey == DsmWishKeyDbUpadte)
            {
            }
            else
            {
                retCanCommit = base.UpdateDataSet(DataSetKey, RefreshType);
            }


            return retCanCommit;
        }



        

        /// <summary>
        /// Größen & Ressourcen des Plugins freigeben
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources, the designer components and the color style, are released only
            // when disposing is true; the base is disposed last.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (PCS != null)
                {
                    PCS.Dispose();
                }

                // Set to null after disposal so the style is no longer referenced once disposed.
                PCS = null;
            }
            base.Dispose(disposing);
        }
        #endregion
    //_DatevExportEingangsrechnungen
    }
}
