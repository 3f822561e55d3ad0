/*
 * Lets the Vorgang form act as a hidden print service and adds the pickers for its Zusätze and
 * payment method. InvokeRemotePrinting loads the form without showing it, turns ConfigIdP into a
 * print target and prints the document as a list project. PerformPrintJob adds the own-company and
 * customer data to each job and marks issued invoices finished. After a real, successful print,
 * daily list rows are written, and for net or gross invoices an e-invoice is produced through the
 * "ZUGFeRD XML" print manager, validated and stored in TVorgang. Most steps read the header from
 * the first row of WorkingDataSet's first table; the pickers write back into WorkingDataSet and
 * set IsDirty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// Der Vorgang als Druckdienst: die VorgangVerwaltung druckt einen Vorgang, speichert ihn als PDF oder sendet ihn über
    /// "KIT.VorgangDiskret.&lt;Ausgabe&gt;+&lt;Vorgangsart&gt;" (Print_Distinct, CallMode.Remoting_NoResult: die Maske lädt den
    /// Vorgang und druckt ihn über ihre Drucksitzung, ohne sich zu zeigen). Nach gelungenem Druck schreibt sie die Einträge der
    /// Tageslisten, die ihre Zusätze verlangen (TTagesDruckliste); eine ausgegebene Rechnung wird „fertig“ (AlsFertigSpeichern).
    /// </summary>
    [ServicePlugin("KIT", "VorgangDiskret", "Print+RechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+RechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+RechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+RechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+RechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+RechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+RechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+RechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+RechnungNetto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+RechnungNetto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+RechnungNetto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+RechnungNetto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+RechnungBrutto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+RechnungBrutto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+RechnungBrutto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+RechnungBrutto_ABO", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+AngebotNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+AngebotNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+AngebotNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+AngebotNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+AngebotBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+AngebotBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+AngebotBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+AngebotBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+AuftragsbestätigungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+AuftragsbestätigungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+AuftragsbestätigungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+AuftragsbestätigungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+AuftragsbestätigungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+AuftragsbestätigungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+AuftragsbestätigungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+AuftragsbestätigungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+Lieferschein", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+Lieferschein", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+Lieferschein", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+Lieferschein", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+GutschriftNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+GutschriftNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+GutschriftNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+GutschriftNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+GutschriftBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+GutschriftBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+GutschriftBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+GutschriftBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+BestellungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+BestellungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+BestellungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+BestellungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+BestellungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+BestellungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+BestellungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+BestellungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+KostenschaetzungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+KostenschaetzungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+KostenschaetzungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+KostenschaetzungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+KostenschaetzungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+KostenschaetzungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+KostenschaetzungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+KostenschaetzungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+SchlussrechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+SchlussrechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+SchlussrechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+SchlussrechnungNetto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "Print+SchlussrechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsPDF+SchlussrechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "PrintAsEXCEL+SchlussrechnungBrutto", typeof(IPrintRemoter))]
    [ServicePlugin("KIT", "VorgangDiskret", "SendAsEMail+SchlussrechnungBrutto", typeof(IPrintRemoter))]
    public sealed partial class VorgangDiskret
    {
        /// <summary>
        /// Follow-up work runs only when performPrint is true and the print returns Success, so a
        /// dry run (performPrint false) writes nothing to the database. Daily list rows are written
        /// before the e-invoice is attempted, so an e-invoice that fails, shown only in a message
        /// box, does not stop them.
        /// </summary>
        protected override KitPrintJobResult InvokeRemotePrinting(bool performPrint = true, Dictionary<string, object> extraParams = null)
        {
            // Die Maske wird nie gezeigt: sie lädt sich wie beim Zeigen (Summen der Berechnung).
            OnLoad(EventArgs.Empty);
            PrintJob.Targets Ziel;
            // ConfigIdP picks the output, for example "PrintAsPDF" gives PdfExport; any other
            // value falls to Targets.None.
            switch (ConfigIdP)
            {
                case "Print": Ziel = PrintJob.Targets.Printer; break;
                case "PrintAsPDF": Ziel = PrintJob.Targets.PdfExport; break;
                case "PrintAsEXCEL": Ziel = PrintJob.Targets.Excel; break;
                case "SendAsEMail": Ziel = PrintJob.Targets.Email; break;
                default: Ziel = PrintJob.Targets.None; break;
            }
            // Ein Beleg mit Positionen: Kopf und Positionen als Tabelle (Listenprojekt), nicht als Karteikarte.
            KitPrintJobResult Ergebnis = Print(PrintOwner, PluginTitle, Ziel, PrintJob.Types.List, performPrint);
            if (performPrint && Ergebnis == KitPrintJobResult.Success)
            {
                InTageslistenEintragen();
                // Eine E-Rechnung gibt es nur zu einer Rechnung (nicht zu Angebot, Auftragsbestätigung oder Lieferschein).
                if (VorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto || VorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto)
                    ERechnungErzeugen();
            }
            // The print result is returned unchanged whatever happens with the daily lists or the
            // e-invoice.
            return Ergebnis;
        }

        /// <summary>
        /// Die E-Rechnung einer gedruckten Rechnung: der Druckdienst "ZUGFeRD XML" erzeugt sie aus dem Vorgang (virtueller Druck mit
        /// Eigen-, Fremd- und Spezialdaten); XML, Prüfergebnisse, Vorschau und Info kommen in den Vorgang (TVorgang.ZUGFeRD). Meldet
        /// die Prüfung Fehler (z.B. fehlendes Land des Käufers), zeigt die Maske sie und speichert nichts.
        /// </summary>
        private void ERechnungErzeugen()
        {
            // Without a print manager of this name the method returns at once, with no message and
            // nothing stored.
            PrintManager ZF = PrintManager.Find("ZUGFeRD XML");
            if (ZF == null)
                return;
            // The adapter is requested with the form's Handle; it later receives the job and runs
            // the virtual print.
            IPrintAdapter PA = ZF.GetService<IPrintAdapter>(typeof(IPrintAdapter).FullName, Handle);
            // The job works on ERechnungDaten's copy, which has extra header columns and
            // relations, not on WorkingDataSet itself.
            var PJ = new PrintJob(PrintOwner, PluginTitle, ERechnungDaten(), PrintJob.Types.List);
            // This must come before the validation below, which reads Dokument.Eigendaten and
            // Dokument.Fremddaten back from PJ.ExtraSettings.
            new PrintJobPersonEigenFremdHandling(WorkingDataSet).AddToPrintJob(PJ, PersistedGlobalSettings.Settings);
            // Only the totals dictionary of Rechnen is used; its first out value is discarded.
            Rechnen(out _, out Dictionary<string, object> Summen);
            PJ.ExtraSettings["Dokument.Spezialdaten"] = Summen;
            // Die Vorprüfung des Dienstes (Käufer, Verkäufer, Zahlungsart, Positionen): ihre Fehler zeigt die Maske.
            string Meldung = null;
            // The callback keeps the latest message from the service in Meldung; disposing it at
            // the end of the using block ends the callback once validation is done.
            using (var Rueckruf = new CallbackMessages<string>(null, (s, m) => Meldung = m))
            {
                // The party data is passed as one-row tables built by Tabelle, holding only text
                // and value-type entries.
                if (ZF.GetService<IModalServicePlugin>("PrevalidateData").InvokeService(WorkingDataSet, Tabelle("TPersonEigen", PJ.ExtraSettings["Dokument.Eigendaten"]),
                    Tabelle("TPersonFremd", PJ.ExtraSettings["Dokument.Fremddaten"]), Rueckruf.Marshalled) != KitServiceResult.Success)
                {
                    MessageBox.Show(this, Meldung, "E-Rechnung (ZUGFeRD)", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The job is handed to the adapter only after validation has passed.
            PA.PrintJobInfos = PJ;
            KitPrintJobResult Ergebnis;
            try
            {
                // Wie beim Einlesen (VorgangEingang) außerhalb des Oberflächen-Threads: der Druckdienst wartet auf den E-Rechnungsdienst
                // (async), dessen Fortsetzung auf diesem Thread hinter dem Warten stünde.
                Ergebnis = Wo5StatusBarMain.Await(() => PA.PerformVirtualPrintJob(out _));
            }
            catch (Exception ex)
            {
                // An exception from the job is shown, preferring its inner exception's message,
                // and the method returns without storing anything.
                MessageBox.Show(this, (ex.InnerException ?? ex).Message, "E-Rechnung (ZUGFeRD)", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The results are read from the adapter's PrintJobInfos after the run, not from PJ.
            var X = PA.PrintJobInfos.ExtraSettings;
            // Joins the XSD and Schematron validation texts one per line, skipping keys that are
            // missing, not strings or blank. For example, only a Schematron text "S" gives Fehler
            // "S"; with neither present Fehler is "".
            string Fehler = string.Join(Environment.NewLine, new[] { PrintJob.XtraS_ZUGFeRD.XSD_Validation, PrintJob.XtraS_ZUGFeRD.SCHEMATRON_Validation }
                .Select(k => X.TryGetValue(k, out object v) ? v as string : null).Where(v => !string.IsNullOrWhiteSpace(v)));
            // Here the job must return FinishedSuccessfully, not the Success checked elsewhere,
            // and any validation text aborts even a successful run. The message shows the
            // validation text if there is one, otherwise a generic notice.
            if (Ergebnis != KitPrintJobResult.FinishedSuccessfully || Fehler != "")
            {
                MessageBox.Show(this, Fehler != "" ? Fehler : "Die E-Rechnung wurde nicht erzeugt.", "E-Rechnung (ZUGFeRD)", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The XML is read with the indexer and must be present; info, preview and token are
            // optional and become null when missing or not strings.
            var ERechnung = new PersitedZUGFeRD
            {
                xml = X[PrintJob.XtraS_ZUGFeRD.XML] as string,
                info = X.TryGetValue(PrintJob.XtraS_ZUGFeRD.INFO, out object Info) ? Info as string : null,
                preview = X.TryGetValue(PrintJob.XtraS_ZUGFeRD.PREVIEW, out object Vorschau) ? Vorschau as string : null,
                Token = X.TryGetValue(PrintJob.XtraS_ZUGFeRD.TOKEN, out object Token) ? Token as string : null,
            };
            // Writes straight to the database by the header's VorgangID and overwrites any earlier
            // e-invoice; the in-memory header row is not updated.
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_ZUGFeRD"))
                Db.ExecuteQueryExt("UPDATE [TVorgang] SET [ZUGFeRD]=@param0 WHERE [VorgangID]=@param1", ERechnung.SerializeToBuffer(), WorkingDataSet.Tables[0].Rows[0]["VorgangID"]);
        }

        /// <summary>
        /// Der Vorgang, wie die Zuordnung der E-Rechnung ihn liest: Bestell- und Lieferdatum (TVorgangDatum nach ihrer Art) und das
        /// Zahlungsziel und Skonto als Eltern des Kopfes über eine Spalte mit ihrem Schlüssel (Beziehung "&lt;Tabelle&gt;_TVorgang:&lt;Spalte&gt;").
        /// </summary>
        private FastSerializableDataSet ERechnungDaten()
        {
            // A copy is used so the columns and relations added below do not change
            // WorkingDataSet.
            var Daten = (FastSerializableDataSet)WorkingDataSet.Copy();
            DataTable Kopf = Daten.Tables["TVorgang"];
            // Each tuple gives the parent table, the new header column and an optional date type;
            // null means take the first row of the table. Both date entries use TVorgangDatum and
            // differ only by type.
            foreach (var (Tabelle, Spalte, Art) in new[] { ("TVorgangDatum", "BestellDatumID", (int?)TVorgangDatumTyp_FixedChoice.ID.Bestell_Datum),
                ("TVorgangDatum", "LieferDatumID", (int?)TVorgangDatumTyp_FixedChoice.ID.Liefer_Datum), ("TVorgangZahlungsZiel", "ZahlungszielID", null), ("TVorgangSkonto", "SkontoID", null) })
            {
                DataTable Eltern = Daten.Tables[Tabelle];
                // The key column name is the table name without its leading "T" plus "ID", for
                // example "TVorgangSkonto" becomes "VorgangSkontoID".
                DataColumn Schluessel = Eltern.Columns[Tabelle.Substring(1) + "ID"];
                // The first matching row is taken; if none matches, Zeile is null.
                DataRow Zeile = Eltern.Select().FirstOrDefault(r => Art == null || Convert.ToInt32(r["VorgangDatumTyp_FixedChoiceID"]) == Art);
                Kopf.Columns.Add(Spalte, Schluessel.DataType);
                // With no matching parent row, the new header column holds DBNull.
                Kopf.Rows[0][Spalte] = Zeile?[Schluessel] ?? DBNull.Value;
                // The relation is named, for example, "TVorgangSkonto_TVorgang:SkontoID". Passing
                // false creates no constraints, so a DBNull or unmatched header value does not
                // break it.
                Daten.Relations.Add(Tabelle + "_TVorgang:" + Spalte, Schluessel, Kopf.Columns[Spalte], false);
            }
            return Daten;
        }

        /// <summary>
        /// Der Kopf der Rechnung: Absender (eigene Firma) und Kunde mit ihrer Anschrift (Tabellen TPersonEigenZusaetze und
        /// TPersonFremdZusaetze des Vorgangs) als Dokument.Eigendaten und Dokument.Fremddaten in den Auftrag. Nach gelungener
        /// Ausgabe ist eine Rechnung ausgestellt (AlsFertigSpeichern).
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            // The party data is taken from Data, the data set passed into the job, and added
            // before the base print runs.
            new PrintJobPersonEigenFremdHandling(Data).AddToPrintJob(PJ, PersistedGlobalSettings.Settings);
            KitPrintJobResult Ergebnis = base.PerformPrintJob(PA, PJ, Data);
            // Only Success marks the invoice finished, and the job's OutputTarget decides whether
            // the output counts as issued.
            if (Ergebnis == KitPrintJobResult.Success)
                AlsFertigSpeichern(PJ.OutputTarget);
            return Ergebnis;
        }

        /// <summary>
        /// Eine Rechnung (die Arten, die offene Posten und Umsatzlisten in 022 und die Artikelauswertung in 027 als Rechnung lesen),
        /// die an Drucker, PDF, E-Mail oder Fax ausgegeben wurde (nicht in die Vorschau), ist ausgestellt: steht sie noch auf
        /// „keinStatus“, wird sie „fertig“ (Status 4; erst so steht sie in den offenen Posten und Umsätzen).
        /// </summary>
        private void AlsFertigSpeichern(PrintJob.Targets Ziel)
        {
            // These six types count as invoices here: net and gross for Rechnung,
            // Korrekturrechnung and Schlussrechnung.
            var Rechnungen = new[] { TVorgangTyp_FixedChoice.ID.Rechnung_netto, TVorgangTyp_FixedChoice.ID.Rechnung_brutto, TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto,
                TVorgangTyp_FixedChoice.ID.Korrekturrechnung_brutto, TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto, TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto };
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            // Preview, Excel or None as target, or a type outside the list, leave the status
            // untouched.
            if (!new[] { PrintJob.Targets.Printer, PrintJob.Targets.PdfExport, PrintJob.Targets.Email, PrintJob.Targets.Fax }.Contains(Ziel)
                || !Rechnungen.Contains((TVorgangTyp_FixedChoice.ID)Convert.ToInt32(Kopf["VorgangTyp_FixedChoiceID"])))
                return;
            // The update also requires the current status keinStatus. A Vorgang already in another
            // status is not changed, and a repeated print updates no rows. Only the database is
            // written, not the WorkingDataSet row.
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_Status"))
                Db.ExecuteQueryExt("UPDATE [TVorgang] SET [VorgangStatus_FixedChoiceID]=@param0 WHERE [VorgangID]=@param1 AND [VorgangStatus_FixedChoiceID]=@param2",
                    (int)TVorgangStatus_FixedChoice.ID.fertig, Kopf["VorgangID"], (int)TVorgangStatus_FixedChoice.ID.keinStatus);
        }

        /// <summary>Die Druckvariablen einer Person (Dokument.Eigendaten/Fremddaten) als Zeile, wie die Vorprüfung sie liest.</summary>
        private static DataTable Tabelle(string Name, object Variablen)
        {
            // Builds a one-row table whose columns are the dictionary keys. For example
            // {"Name":"A","Logo":image,"Nr":5} gives columns Name (string) and Nr (int) and one
            // row "A", 5.
            var T = new DataTable(Name);
            // Texte und Werte; Bilder (Logo) gehen nicht über die Grenze der Domäne.
            var Werte = ((Variablen as Dictionary<string, object>) ?? new Dictionary<string, object>()).Where(w => w.Value == null || w.Value is string || w.Value is ValueType).ToArray();
            foreach (var W in Werte)
                T.Columns.Add(W.Key, W.Value?.GetType() ?? typeof(string));
            T.Rows.Add(Werte.Select(w => w.Value ?? DBNull.Value).ToArray());
            return T;
        }

        /// <summary>Die Zusätze des Vorgangs zur Wahl (TVorgangZusaetzeTyp_FixedChoice), angehakt die des Vorgangs (TVorgangZusaetze).</summary>
        private void ZusaetzeBinden()
        {
            DataTable Typen;
            // Only types that are not deleted are offered, in ID order.
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_Zusaetze"))
                Typen = Db.DbQueryTable("SELECT [VorgangZusaetzeTyp_FixedChoiceID],[Bezeichnung] FROM [TVorgangZusaetzeTyp_FixedChoice] WHERE [Geloescht]=0 ORDER BY [VorgangZusaetzeTyp_FixedChoiceID]");
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            // The check state comes from the in-memory child rows, so Zusätze added but not yet
            // saved show as checked.
            var Gesetzt = Kopf.GetChildRows("TVorgang_TVorgangZusaetze").Select(r => r["VorgangZusaetzeTyp"]).ToList();
            Zusaetze.DisplayMember = "Bezeichnung";
            foreach (DataRow Typ in Typen.Rows)
                Zusaetze.Items.Add(new Eintrag(Typ), Gesetzt.Any(g => Convert.ToInt32(g) == Convert.ToInt32(Typ[0])));
            // The handler is attached after the list is filled, so the initial check states do not
            // go through it. e.NewValue is the state after the click.
            Zusaetze.ItemCheck += (s, e) =>
            {
                int ID = ((Eintrag)Zusaetze.Items[e.Index]).ID;
                DataRow[] Vorhanden = Kopf.GetChildRows("TVorgang_TVorgangZusaetze").Where(r => Convert.ToInt32(r["VorgangZusaetzeTyp"]) == ID).ToArray();
                // A row is added only if none exists for this type, so re-checking does not
                // duplicate it.
                if (e.NewValue == CheckState.Checked && Vorhanden.Length == 0)
                {
                    DataRow Zusatz = WorkingDataSet.Tables["TVorgangZusaetze"].NewRow();
                    Zusatz["VorgangID"] = Kopf["VorgangID"];
                    Zusatz["VorgangZusaetzeTyp"] = ID;
                    WorkingDataSet.Tables["TVorgangZusaetze"].Rows.Add(Zusatz);
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    // Unchecking removes every row of this type; Delete marks saved rows for
                    // deletion and drops rows that were never saved.
                    foreach (DataRow Zusatz in Vorhanden)
                        Zusatz.Delete();
                }
                // IsDirty is set on every check change, even when no row was added or removed.
                IsDirty = true;
            };
        }

        /// <summary>
        /// Die Zahlungsart des Vorgangs zur Wahl: die der Auswahlliste (TVorgangZahlungsArt_FixedChoice, Grundeinstellungen) ohne
        /// „keine Angabe“ (ID 1); gewählt steht sie im Vorgang (VorgangZahlungsArt_FixedChoiceID), dessen E-Rechnung ihren Code trägt.
        /// </summary>
        private void ZahlungsartBinden()
        {
            DataTable Arten;
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_Zahlungsart"))
                Arten = Db.DbQueryTable("SELECT [VorgangZahlungsArt_FixedChoiceID],[Bezeichnung] FROM [TVorgangZahlungsArt_FixedChoice] WHERE [Geloescht]=0 AND [VorgangZahlungsArt_FixedChoiceID]>1 ORDER BY [Bezeichnung]");
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            foreach (DataRow Art in Arten.Rows)
            {
                int Index = Zahlungsart.Items.Add(new Eintrag(Art));
                // A DBNull header value, or an ID not in the list, leaves nothing selected.
                if (!(Kopf["VorgangZahlungsArt_FixedChoiceID"] is DBNull) && Convert.ToInt32(Kopf["VorgangZahlungsArt_FixedChoiceID"]) == Convert.ToInt32(Art[0]))
                    Zahlungsart.SelectedIndex = Index;
            }
            // Attached after the initial selection, so loading the list does not write to the
            // header or set IsDirty.
            Zahlungsart.SelectedIndexChanged += (s, e) =>
            {
                Uebernehmen(Kopf, "VorgangZahlungsArt_FixedChoiceID", ((Eintrag)Zahlungsart.SelectedItem).ID);
                IsDirty = true;
            };
        }

        /// <summary>Ein Eintrag einer Auswahl (Zusätze, Zahlungsart): Bezeichnung und ID.</summary>
        private sealed class Eintrag
        {
            /// <summary>
            /// The ID comes from column 0 and the text from column 1 of the row; both queries
            /// select them in that order.
            /// </summary>
            public readonly int ID;
            /// <summary>
            /// This is null when the label column is not a string; ToString returns it as the shown
            /// text.
            /// </summary>
            public string Bezeichnung { get; }
            public Eintrag(DataRow Typ) { ID = Convert.ToInt32(Typ[0]); Bezeichnung = Typ[1] as string; }
            public override string ToString() => Bezeichnung;
        }

        /// <summary>
        /// Ein gedruckter Vorgang mit dem Zusatz "In Tageseigenüberweisungsliste" kommt in die Tagesliste der Eigenüberweisungen
        /// (Art 2, mit dem Vorgang), einer mit "In Tagesadressliste" in die der Adressen (Art 1, mit dem Kunden); Datum heute.
        /// </summary>
        private void InTageslistenEintragen()
        {
            // Reads the in-memory child rows, so Zusätze checked but not yet saved already count.
            // Other Zusatz types are ignored, and all inserts share one database connection.
            DataRow Kopf = WorkingDataSet.Tables[0].Rows[0];
            using (IDbAccessHelpers Db = DbManager.CreateMainDbAccess("VgD_Tagesliste"))
            {
                foreach (DataRow Zusatz in Kopf.GetChildRows("TVorgang_TVorgangZusaetze"))
                {
                    switch ((TVorgangZusaetzeTyp_FixedChoice.ID)Convert.ToInt32(Zusatz["VorgangZusaetzeTyp"]))
                    {
                        case TVorgangZusaetzeTyp_FixedChoice.ID.InTagesEigenueberweisungsliste:
                            // An Eigenüberweisung entry stores the Vorgang and the own company;
                            // nothing checks for an existing entry, so each successful print adds
                            // a new row.
                            Db.InsertData("TTagesDruckliste", new[] { "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "VorgangID", "Datum" },
                                new object[] { (int)TTagesDrucklisteTyp_FixedChoiceID.ID.Eigenüberweisung, Kopf["PersonID_Eigen"], Kopf["VorgangID"], DateTime.Today });
                            break;
                        case TVorgangZusaetzeTyp_FixedChoice.ID.InTagesAdressliste:
                            // An Adresse entry stores the own company and the customer
                            // (PersonID_Fremd) instead of the Vorgang.
                            Db.InsertData("TTagesDruckliste", new[] { "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd", "Datum" },
                                new object[] { (int)TTagesDrucklisteTyp_FixedChoiceID.ID.Adresse, Kopf["PersonID_Eigen"], Kopf["PersonID_Fremd"], DateTime.Today });
                            break;
                    }
                }
            }
        }
    }
}
