/*
 * Exports the selected entries of a shop cash book to a DATEV text file for the form it is nested
 * in, optionally along with their stored attachment files. The nested exporter plugs into the
 * DatevExport base through overrides. The constructor fixes the cash account number, the settings
 * and header override the base format, and InjectEntryBeforeColumn and WriteExportRow shape each
 * row before the base writes it. WriteAttachedFiles adds one archive entry per attachment of a
 * row. The form creates one instance per export, passing the chosen Kassenkonto text, and hands it
 * a table already sorted by _Sorting.
 */
namespace IxvoTia.Wo5.Buchhaltung {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Remoting.Data;
    using IxvoTia.OfficeKit.Shared;
    using IxvoTia.Wo5.Buchhaltung.AttachedFile;
    using IxvoTia.Wo5.Datenpflege;
    using IxvoTia.Wo5.Buchhaltung.Properties;
    using IxvoTia.Wo5.GUITools;
    using SimmoTech.Utils.Data;

    partial class DatevExportKassenbuecher {
        private class DatevExport_Kassenbuchvorgaenge : DatevExport {
            /// <summary>
            /// Logical column names; the overrides resolve each one to the real DataColumn name
            /// through the Mapping the base passes in, so they do not depend on the physical column
            /// names.
            /// </summary>
            private const string ColumnName_KassenBuchDetail = "KassenBuchDetail";
            private const string ColumnName_Einnahme = "Einnahme";
            private const string ColumnName_Ausgabe = "Ausgabe";
            private const string ColumnName_SachPersonenKonto = "Konto";
            private const string ColumnName_Datum = "Datum";
            private const string ColumnName_Verwendung = "Verwendung";
            private const string ColumnName_MWSt = "MWSt";
            private const string ColumnName_KassenBuchDetailID_Initial = "KassenBuchDetail(Initial)";
            private const string ColumnName_Geloescht = "Geloescht";
            private const string ColumnName_ZeitStempel = "ZeitStempel";
            private const string ColumnName_Sorting = "Sorting";

            /// <summary>
            /// Cash account number written into every exported row in the Kassenkonto position; it
            /// is fixed for the life of the instance.
            /// </summary>
            private Int32 _Kassenkonto;

            /// <summary>
            /// Cached helper for one attachment folder; it is rebuilt only when a row belongs to a
            /// different folder, so consecutive rows of the same cash book reuse it.
            /// </summary>
            private AttachSingleFilePerDetail AttachedFilesHelper;

            /// <summary>
            /// AdditionalArgs[0] must hold the account number as text; Convert.ToInt32 throws if it
            /// is missing or not numeric, so the export fails before any file is written.
            /// </summary>
            public DatevExport_Kassenbuchvorgaenge(params String[] AdditionalArgs) : base() {
                this._Kassenkonto = Convert.ToInt32(AdditionalArgs[0]);
            }

            /// <summary>
            /// Ignores the suggested directory and name and always proposes "Kassenbucheinträge" on
            /// the user's desktop.
            /// </summary>
            protected override String GetExportFileName(String InitDir, String FileName) {
                return base.GetExportFileName(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Kassenbucheinträge");
            }

            /// <summary>
            /// Runs the base defaults first so that the two flags set afterwards override them for
            /// this export.
            /// </summary>
            protected override void ExportSettings() {
                base.ExportSettings();
                this.UseFirstLineAsHeading = false;
                this.UseDoubleStringBraketSign = false;
            }

            /// <summary>
            /// Sets ReadOnly on internal columns (IDs, history, deletion flag, timestamp, sorting,
            /// Ausgabe) and on Konto before the base runs, which works with that flag. Konto is
            /// still exported, but its value is written by InjectEntryBeforeColumn, cleaned and
            /// shortened.
            /// </summary>
            protected override void ExcludeColumnsFromExport(DataRow ExportRow, OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping) {
                ExportRow.Table.Columns[Mapping[ColumnName_KassenBuchDetail].ColumnName].ReadOnly = true; // alte fachl IDC
                ExportRow.Table.Columns[Mapping[ColumnName_Ausgabe].ColumnName].ReadOnly = true; // _Ausgabe
                ExportRow.Table.Columns[Mapping[ColumnName_Sorting].ColumnName].ReadOnly = true; // _Sorting
                ExportRow.Table.Columns[Mapping[ColumnName_KassenBuchDetailID_Initial].ColumnName].ReadOnly = true; // _KassenBuchDetailID_Initial
                ExportRow.Table.Columns[Mapping[ColumnName_Geloescht].ColumnName].ReadOnly = true; // Geloescht
                ExportRow.Table.Columns[Mapping[ColumnName_ZeitStempel].ColumnName].ReadOnly = true; // ZeitStempel
                ExportRow.Table.Columns[Mapping[ColumnName_SachPersonenKonto].ColumnName].ReadOnly = true; // Konto
                base.ExcludeColumnsFromExport(ExportRow, Mapping);
            }

            /// <summary>
            /// Writes a fixed eight-field header instead of one built from the column names. The
            /// order must match the field sequence that InjectEntryBeforeColumn and the remaining
            /// exported columns produce.
            /// </summary>
            protected override void WriteExportHeader(DataRow ExportRow, ref StringBuilder sbExportFile, OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping) {
                #region Umsatz  ;Soll/Haben-Kennzeichen;WKZ Umsatz;Kurs;Basis-Umsatz;WKZ Basis-Umsatz   ;Konto  ;Gegenkonto   ;BU-Schlüssel;Belegdatum  ;Belegfeld 1;Belegfeld 2;Skonto;Buchungstext ;Postensperre  ;Diverse Adressnummer;Geschäftspartnerbank     ;Sachverhalt    ;Zinssperre     ;USt in %      ;KOST 1  ;KOST 2  ;KOST-Menge   ;EU-Land   UStID    ;EU-Steuersatz  ;Abweichende USt-Berechnung    ;Sachverhalt L+L;Funktionsergänzung L+L   ;BU 49 Hauptfunktionstyp  ;BU 49 Hauptfunktionsnummer;BU 49 Funktionsergänzung;Zusatzinformation- Art 1  ;Zusatzinformation-Inhalt 1;Zusatzinformation- Art 2;Zusatzinformation-Inhalt 2  ;Zusatzinformation- Art 3;Zusatzinformation-Inhalt 3  ;Zusatzinformation- Art 4;Zusatzinformation-Inhalt 4  ;Zusatzinformation- Art 5;Zusatzinformation-Inhalt 5  ;Zusatzinformation- Art 6;Zusatzinformation-Inhalt 6  ;Zusatzinformation- Art 7;Zusatzinformation-Inhalt 7  ;Zusatzinformation- Art 8;Zusatzinformation-Inhalt 8  ;Zusatzinformation- Art 9;Zusatzinformation-Inhalt 9  ;Zusatzinformation- Art 10;Zusatzinformation-Inhalt 10;Zusatzinformation- Art 11;Zusatzinformation-Inhalt 11;Zusatzinformation- Art 12;Zusatzinformation-Inhalt 12;Zusatzinformation- Art 13;Zusatzinformation-Inhalt 13;Zusatzinformation- Art 14;Zusatzinformation-Inhalt 14;Zusatzinformation- Art 15;Zusatzinformation-Inhalt 15;Zusatzinformation- Art 16;Zusatzinformation-Inhalt 16;Zusatzinformation- Art 17;Zusatzinformation-Inhalt 17;Zusatzinformation- Art 18;Zusatzinformation-Inhalt 18;Zusatzinformation- Art 19;Zusatzinformation-Inhalt 19;Zusatzinformation- Art 20;Zusatzinformation-Inhalt 20;Stück;Gewicht;Zahlweise;Forderungsart;Veranlagungsjahr;Zugeordnete Fälligkeit;Skontotyp;Auftragsnummer ;Buchungstyp;USt-Schlüssel (Anzahlungen);EU-Land (Anzahlungen) ;Sachverhalt L+L (Anzahlungen);EU-Steuersatz (Anzahlungen) ;Erlöskonto (Anzahlungen);Herkunft-Kz;Buchungs GUID;KOST-Datum;SEPA-Mandatsreferenz;Skontosperre;Gesellschaftername;Beteiligtennummer;Identifikationsnummer;Zeichnernummer;Postensperre bis;Bezeichnung SoBil-Sachverhalt;Kennzeichen SoBil-Buchung;Festschreibung;Leistungsdatum;Datum Zuord.Steuerperiode;Fälligkeit;Generalumkehr (0/1);Steuersatz;Land
                #endregion

                sbExportFile.Append("Umsatz;BU-Schlüssel;Kassenkonto;Rechnungsnummer;Belegdatum;Sach-/Personenkonto;Buchungstext;USt in %");
            }

            /// <summary>
            /// Called by the base before each column is written, and adds fields that have no
            /// column of their own.
            /// </summary>
            protected override void InjectEntryBeforeColumn(string ColumnName, DataRow ExportRow, ref StringBuilder sbHelper, OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping) {
                var dateColumnName = Mapping[ColumnName_Datum].ColumnName;
                var KontoFieldName = Mapping[ColumnName_SachPersonenKonto].ColumnName;
                // Before the date this writes a delimiter, the cash account and two more
                // delimiters. This fills the header's BU-Schlüssel, Kassenkonto and
                // Rechnungsnummer positions so the date lands under Belegdatum.
                if (ColumnName == dateColumnName) {
                    sbHelper.Append(this.DelimiterField); // _Einnahme
                    sbHelper.Append(this._Kassenkonto); // Kassenkonto
                    sbHelper.Append(this.DelimiterField); // Rechnungsnummer
                    sbHelper.Append(this.DelimiterField); // Belegdatum
                } else if (ColumnName == KontoFieldName) {
                    var wert = IDH.GetStr(KontoFieldName, ExportRow);
                    wert = DatevExportHelpers.Clean_Kontofeld(wert);

                    var wertOfSize = OfficeKitHelpers.LeftString(wert, 9);
                    sbHelper.Append(wertOfSize);// Sach-/Personenkonto
                    sbHelper.Append(this.DelimiterField);
                }
            }

            /// <summary>
            /// Rewrites the row in place before the base formats it, so the Einnahme column carries
            /// the signed amount for the Umsatz field.
            /// </summary>
            protected override void WriteExportRow(DataRow ExportRow, ref StringBuilder sbExportFile, OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping) {
                var einnahme = IDH.GetDouble(Mapping[ColumnName_Einnahme].ColumnName, ExportRow);
                var ausgabe = IDH.GetDouble(Mapping[ColumnName_Ausgabe].ColumnName, ExportRow);
                // A positive Einnahme is kept; otherwise the negated Ausgabe is used. For example,
                // Einnahme 0 and Ausgabe 25.5 give -25.5. Both values at 0 give 0.
                if (einnahme > 0) {
                    ExportRow[Mapping[ColumnName_Einnahme].ColumnName] = einnahme;
                } else {
                    ExportRow[Mapping[ColumnName_Einnahme].ColumnName] = ((Double)(-1)) * ausgabe;
                }
                // Buchungstext is cut to its first 60 characters.
                ExportRow[Mapping[ColumnName_Verwendung].ColumnName] = OfficeKitHelpers.LeftString(IDH.GetStr(Mapping[ColumnName_Verwendung].ColumnName, ExportRow), 60); // Verwendung

                // The stored rate is a fraction and is turned into a percentage, so 0.19 becomes
                // 19 for the "USt in %" field.
                var prozMwsSt = IDH.GetDouble(Mapping[ColumnName_MWSt].ColumnName, ExportRow) * (Double)100; // MwSt * 100
                ExportRow[Mapping[ColumnName_MWSt].ColumnName] = prozMwsSt;

                base.WriteExportRow(ExportRow, ref sbExportFile, Mapping);
            }

            /// <summary>
            /// Returning true lets the base export call WriteAttachedFiles for each exported row.
            /// </summary>
            protected override bool CanExportAttachedFiles => true;

            /// <summary>
            /// Looks up the files stored for the entry and copies each into the zip archive under a
            /// name that identifies book, entry and date. This keeps files from different entries
            /// apart even when they share a name.
            /// </summary>
            protected override void WriteAttachedFiles(DataRow dr, ZipArchive files) {
                var addRadianInfo = true;

                // The first primary-key column of the row's table is the entry's own key, used
                // when no initial history ID is present.
                var idc = DbManager.EnsurePrimaryKey(dr.Table, false)[0];
                var colNumber = OfficeKit.Shared.DataColumnParser.FindColumn("LaufendeNummer", dr.Table);
                var colStart = OfficeKit.Shared.DataColumnParser.FindColumn("KassenbuchDatumStart", dr.Table);
                var colDate = OfficeKit.Shared.DataColumnParser.FindColumn("Datum", dr.Table);
                var colHistIDC_Ausgewaehlt = OfficeKit.Shared.DataColumnParser.FindColumn("KassenBuch", dr.Table);
                var colHistIDC_Init = OfficeKit.Shared.DataColumnParser.FindColumn(ColumnName_KassenBuchDetailID_Initial, dr.Table);

                var start = DataSetHelpers.GetNullableValue<DateTime>(dr, colStart);
                var val = DataSetHelpers.GetNullableValue<DateTime>(dr, colDate);
                // KassenBuchID identifies the parent cash book; together with its start date it
                // selects the attachment folder of the "Normal" page.
                var parentId = (Int32)dr[DatevExportKassenbuecher.KassenBuchID];

                var dirName = KassenbuchAttachedFileHelper.GetFolderPath(start, parentId, PageName_KassenbuchNormal);
                if (this.AttachedFilesHelper == null || this.AttachedFilesHelper.DirName != dirName) {
                    this.AttachedFilesHelper = new AttachSingleFilePerDetail(null, dirName, DataSetKey_Kassenbuch, () => { }, (AttachedFilesHandlingBase.SecuredActions s) => true);
                }
                var originalIdc = (Int32)dr[idc];
                // Files are stored under the first version of an edited entry, so the initial
                // history ID takes precedence over the row's own key.
                var idcNumber = DataSetHelpers.GetNullableValue<Int32>(dr, colHistIDC_Init);
                var number = dr[colNumber].ToString();
                // The prefix has the form "[<start yyyy-MM>-#<KassenBuchID>]-#<running
                // number>-<date dd.MM.yyyy>-". With KassenBuchID 12 and running number 7 it starts
                // "[…-#12]-#7-".
                var uniquePrefix = $"[{start:yyyy-MM}-#{parentId}]-#{number}-{val:dd.MM.yyyy}-";
                var attachedFiles = this.AttachedFilesHelper.GetFiles((idcNumber.HasValue ? idcNumber.Value : originalIdc), number);
                if (attachedFiles != null) {
                    foreach (var file in attachedFiles) {
                        if (addRadianInfo == true) {
                            var entry = files.CreateEntry($"{uniquePrefix}{Path.GetFileName($"{uniquePrefix}{file}")}");
                            // The whole file is read into memory and then copied into the entry
                            // stream; both streams are disposed before the next file.
                            using (var orgFile = new MemoryStream(File.ReadAllBytes(file))) {
                                using (var entryStream = entry.Open()) {
                                    orgFile.CopyTo(entryStream);
                                }
                            }
                            continue;
                        }
                    }
                }
            }

            /// <summary>
            /// Replaces the base message with a fixed text for this export.
            /// </summary>
            protected override void FinishExport(string msg, string ExportFilePath) {
                base.FinishExport("Es wurde eine DATEV Datei für die ausgewählten offene Laden-Kassenbucheinträge erzeugt.", ExportFilePath);
            }
        }
    }
}
