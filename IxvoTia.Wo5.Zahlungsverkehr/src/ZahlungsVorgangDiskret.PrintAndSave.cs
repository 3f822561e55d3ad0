/*
 * Handles printing, closing and saving for a payment-transaction entry window, and clearing its
 * linked external person. PerformPrintJob collects layout data that depends on the form type in
 * ConfigIdF and passes it through the print job's ExtraSettings before the base print runs. Only
 * after a successful print does it advance the account's cheque number and save. On closing,
 * OnValidateOnExit can veto the close, and OnSaveOnExit then writes the printed flag, saves,
 * releases the refresh service and reports the transaction key. SaveDataSetImp is the shared save
 * path and keeps WorkingDataSet_IsInsideUpdate and IsDirty consistent with its outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.Wo5.Zahlungsverkehr
{



    public sealed partial class ZahlungsVorgangDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Form types not listed in the switch add no special data, so "Dokument.Spezialdaten" is
        /// left unset for them. An exception in the cheque branch ends the job before anything is
        /// printed or saved.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            // Dictionary.Add throws on a duplicate key, so each branch adds each key at most once.
            // The dictionary reaches the print job only if it is not empty.
            var SurroundinDataList = new Dictionary<string, object>();

            // Only "Scheckeinreicher" sets this flag, which makes the job request the MultiTables
            // print control.
            bool HandelsModus = false;
            DataTable detailTable = null;
            string VZweck1String = string.Empty;
            string VZweck2String = string.Empty;
            KitPrintJobResult Result = KitPrintJobResult.UserAborted;

            switch (ConfigIdF)
            {
                case "SEPA-Überweisung":
                case "Eigenüberweisung":
                case "Überweisung":
                case "SEPA-Eigenüberweisung":
                    // The two ordinary transfers get text key "16" and the two own-account
                    // transfers get "08".
                    if ((ConfigIdF == "SEPA-Überweisung") || (ConfigIdF == "Überweisung"))
                        SurroundinDataList.Add("Textschlüssel", "16");
                    else
                        SurroundinDataList.Add("Textschlüssel", "08");
                    // Only the first two detail rows become purpose lines, and any further rows
                    // are not printed. A missing table or missing rows leave the lines as empty
                    // strings.
                    detailTable = WorkingDataSet.Tables["TZahlungsverkehrVorgangDetail"];
                    if (detailTable != null)
                    {
                        if (detailTable.Rows.Count > 0)
                            VZweck1String = detailTable.Rows[0]["VerwendungsZweck"].ToString();
                        if (detailTable.Rows.Count > 1)
                            VZweck2String = detailTable.Rows[1]["VerwendungsZweck"].ToString();
                    }
                    SurroundinDataList.Add("VZweck1", VZweck1String);
                    SurroundinDataList.Add("VZweck2", VZweck2String);
                    break;
                case "Verrechnungsscheck":
                    var vScheckNOrg = string.Empty;
                    // A locked or already printed cheque reuses the number in the field, so a
                    // reprint keeps its number. Gedruckt holds "True" because OnSaveOnExit writes
                    // true.ToString() into it. Otherwise the next number stored for the own
                    // account is read.
                    if ((LockVScheckNr == true) || Gedruckt.Text == "True")
                        vScheckNOrg = EVScheckNr.Text;
                    else
                    {

                        var temp = new DataTable("temp_KontoZusaetze");
                        using (var ExAccess = DbManager.CreateMainDbAccess("ZVD_PPJ"))
                        {
                            var zs = new System.Text.StringBuilder();
                            zs.Append(" SELECT VScheckNr ");
                            zs.Append(" FROM TZahlungsverkehrKontoZusaetze ");
                            // The cast requires a selected own account whose first column holds
                            // its int ID.
                            zs.Append(" WHERE ZahlungsverkehrKontoID = ").Append((int)(((DataRowView)EigenesKonto.SelectedItem)[0]));
                            ExAccess.FillTable(temp, zs.ToString());
                            // If the account has no supplementary row, the number already in the
                            // field is used.
                            if ((temp != null) && (temp.Rows.Count > 0))
                            {
                                vScheckNOrg = temp.Rows[0][FieldName_VScheckNr].ToString();
                            }
                            else
                            {
                                vScheckNOrg = EVScheckNr.Text;
                            }
                        }
                    }

                    // Normalisation works like this: empty becomes "1", "-42" shows as 42 in the
                    // field, and "12a" makes Convert throw so that "1" is used. vScheckNOrg itself
                    // is replaced only in the empty and failure cases, and it is the value the OCR
                    // lines receive.
                    if (String.IsNullOrEmpty(vScheckNOrg))
                        vScheckNOrg = "1";
                    try
                    {
                        EVScheckNr.Text = Convert.ToString(Math.Abs(Convert.ToInt32(vScheckNOrg)));
                    }
                    catch (Exception)
                    {
                        vScheckNOrg = "1";
                        EVScheckNr.Text = vScheckNOrg;
                    }

                    // Without a master row an exception is thrown, so neither the OCR data nor the
                    // print is produced.
                    DataTable masterTable = WorkingDataSet.Tables["TZahlungsverkehrVorgang"];
                    DataRow masterRow = null;
                    if (masterTable != null && masterTable.Rows.Count > 0)
                    {
                        masterRow = masterTable.Rows[0];
                        // Die Schecknummer ist ein verborgenes Feld: sie geht wie Inhaber und Name des eigenen Kontos unmittelbar in den Vorgang.
                        masterRow[FieldName_VScheckNr] = EVScheckNr.Text;
                    }
                    else
                    {
                        throw new Exception("Es wurden keine Daten für die Aufbereitung der OCR-Zeile und des BetragInWorten gefunden.");
                    }
                    var Betrag = masterRow["Betrag"];
                    // A DBNull amount counts as zero for both the amount in words and the OCR
                    // lines.
                    var BetragD = Betrag is DBNull ? decimal.Zero : Convert.ToDecimal(Betrag);

                    var EKto = masterRow["EKonto"].ToString();
                    var EBLZ = masterRow["EBLZ"].ToString();

                    var EIban = masterRow["EIBAN"].ToString();
                    var eBic = masterRow["EBIC"].ToString();

                    //OCR-Zeile ist für den Scheckdruck unmittelbar vor dem Drucken anzugeben
                    SurroundinDataList.Add("BetragInWorten", GetBetragInWorten(BetragD));
                    // Both OCR variants get the same amount and cheque number: one uses EKonto and
                    // EBLZ, the other uses EIBAN and EBIC.
                    SurroundinDataList.Add("OCR", GetOCR(BetragD, vScheckNOrg, EKto, EBLZ));
                    SurroundinDataList.Add("OCR_IBAN", GetOCR_IBAN(BetragD, vScheckNOrg, EIban, eBic));

                    break;
                case "Scheckeinreicher":
                    // An empty or non-numeric count makes Convert.ToInt32 throw, which aborts the
                    // print.
                    SurroundinDataList.Add("Anzahl Schecks", (Convert.ToInt32(Stueck.Text)));
                    HandelsModus = true;
                    break;
                case "Nachnahme":
                    detailTable = WorkingDataSet.Tables["TZahlungsverkehrVorgangDetail"];
                    if (detailTable != null)
                    {
                        if (detailTable.Rows.Count > 0)
                            VZweck1String = detailTable.Rows[0]["VerwendungsZweck"].ToString();
                        if (detailTable.Rows.Count > 1)
                            VZweck2String = detailTable.Rows[1]["VerwendungsZweck"].ToString();
                    }
                    SurroundinDataList.Add("VZweck1", VZweck1String);
                    SurroundinDataList.Add("VZweck2", VZweck2String);
                    var nnTable = WorkingDataSet.Tables["TZahlungsverkehrVorgangZusaetzeNN"];
                    var bemerkung = string.Empty;
                    decimal nnBetrag = 0;
                    // Only the first row of this table is read. Without it the note is empty and
                    // the amount is 0.
                    if ((nnTable != null) && (nnTable.Rows.Count > 0) && (nnTable.Rows.Count > 0))
                    {
                        var mr = nnTable.Rows[0];
                        bemerkung = mr["Bemerkung"].ToString();
                        var x3 = mr["Betrag"];
                        nnBetrag = (x3 is DBNull) ? 0 : Convert.ToDecimal(x3);
                    }
                    SurroundinDataList.Add("Bemerkung", bemerkung);
                    SurroundinDataList.Add("Nachnahmebetrag", nnBetrag);
                    break;
            }

            // Global settings are passed for every form type.
            PJ.ExtraSettings["Global.Einstellungen"] = PersistedGlobalSettings.Settings;

            if (SurroundinDataList.Count > 0)
                PJ.ExtraSettings["Dokument.Spezialdaten"] = SurroundinDataList;

            // The entry is added only if it is absent, so a value the caller already set is kept
            // and Add cannot throw on a duplicate key.
            if (HandelsModus && (!PJ.ExtraSettings.ContainsKey(PrintJob.XtraS_PrintControl.MultiTables)))
            {
                PJ.ExtraSettings.Add(PrintJob.XtraS_PrintControl.MultiTables, true);
            }

            // Everything below runs only when the result is Success. Any other result is returned
            // without saving.
            Result = base.PerformPrintJob(PA, PJ, Data);
            if (Result == KitPrintJobResult.Success)
            {
                // OnSaveOnExit reads this flag to store the printed marker with the document.
                SuccesFullPrinted = true;
                if (ConfigIdF == "Verrechnungsscheck")
                {
                    // The increment happens at most once per window. LockVScheckNr blocks further
                    // increments after the first successful print, and a document already marked
                    // as printed never increments.
                    if (!LockVScheckNr)
                    {
                        if (Gedruckt.Text != "True") //noch nie gedruckt
                        // vor dem ersten Drucken wird die Nr in der WorkingDataSetZusatzinfo erhöht
                        {
                            var temp = new DataTable("temp_KontoZusaetze1");
                            using (var ExAccess = DbManager.CreateMainDbAccess("ZVD_PPJ"))
                            {
                                var zs = new System.Text.StringBuilder();
                                zs.Append(" SELECT TZahlungsverkehrKontoZusaetze.ZahlungsverkehrKontoZusaetzeID, TZahlungsverkehrKontoZusaetze.VScheckNr, TZahlungsverkehrKontoZusaetze.ZahlungsverkehrKontoID ");
                                zs.Append(" FROM TZahlungsverkehrKontoZusaetze ");
                                zs.Append(" WHERE ZahlungsverkehrKontoID = ").Append((int)(((DataRowView)EigenesKonto.SelectedItem)[0]));

                                ExAccess.FillTable(temp, zs.ToString());
                                if ((temp != null) && (temp.Rows.Count > 0))
                                {
                                    // The increment starts from the normalised field text, not
                                    // from the value read earlier. For example, a field showing 17
                                    // stores "18" for the account.
                                    var x = Math.Abs(Convert.ToInt32((EVScheckNr.Text)));
                                    x += 1;
                                    temp.Rows[0][FieldName_VScheckNr] = x.ToString();
                                    ExAccess.UpdateDataTable(temp, zs.ToString(), null);
                                }
                                else
                                {
                                    MessageBox.Show("Die VScheckNr im ausgewählten Konto konnte nicht erhöht werden. Bitte prüfen Sie das eigene Konto.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            // The lock is set even when the account row was missing and the
                            // warning was shown.
                            LockVScheckNr = true;
                        }
                    }
                }

                // A standalone window saves directly, while a serial call hands the data to its
                // own store method.
                if (SerialCallTyp == ZahlungsverkehrTyp.Diskret)
                    SaveDataSetImp();
                else
                    SerialCallStoreZahlungsVorgangData();
            }

            return Result;
        }

        /// <summary>
        /// No check runs if the close is already cancelled or if ConfigIdP is one of the four
        /// output modes. With OK, an own account must be selected unless ConfigIdP is
        /// "Grundeinstellung". Without OK, the user must confirm discarding changes, but only when
        /// the form is dirty.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            if (!e.Cancel)
            {
                switch (ConfigIdP)
                {
                    case "Print":
                    case "PrintAsPDF":
                    case "SendAsEMail":
                    case "SendAsFax":
                        break;
                    default:
                        {

                            var Message = new StringBuilder();
                            Control c;
                            if (this.DialogResult == DialogResult.OK)
                            {
                                if ((ConfigIdP != "Grundeinstellung") && (EigenesKonto.SelectedIndex < 0))
                                {
                                    Message.Append("Damit");
                                    // The article in the message depends on the form type, with
                                    // cheque forms taking a different grammatical gender.
                                    switch (ConfigIdF)
                                    {
                                        case "Scheckeinreicher":
                                        case "Verrechnungsscheck":
                                            Message.Append(" der ");
                                            break;
                                        default:
                                            Message.Append(" die ");
                                            break;
                                    }
                                    Message.Append(PluginTitle);
                                    Message.Append(" gespeichert werden kann muß mindestens ein eigenes Konto ausgewählt werden.");
                                    MessageBox.Show(Message.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    c = null;
                                    // If TabControlTranslator returns a control, that control gets
                                    // the focus. Otherwise the first needed control is focused.
                                    c = GUIHelpers.TabControlTranslator(EigenesKonto);
                                    if (c != null)
                                        c.Focus();
                                    else
                                        FocusFirstNeededControl(string.Empty);
                                    // Cancelling keeps the window open so the user can pick an
                                    // account.
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else if (IsDirty)
                            {
                                Message.Append("Es sind Änderungen in");
                                switch (ConfigIdF)
                                {
                                    case "Scheckeinreicher":
                                    case "Verrechnungsscheck":
                                        Message.Append(" dem ");
                                        break;
                                    default:
                                        Message.Append(" der ");
                                        break;
                                }
                                Message.Append(PluginTitle);
                                Message.Append(" gemacht worden, die noch nicht gespeichert wurden.");
                                Message.Append(Environment.NewLine);
                                Message.Append(Environment.NewLine);
                                Message.Append("Wollen Sie wirklich abbrechen?");

                                // Button2 (No) is the default, so pressing Enter keeps the window
                                // and its changes.
                                if (MessageBox.Show(Message.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                {
                                    e.Cancel = true;
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The base handler runs first and may already cancel. Saving happens only with OK, but the
        /// cleanup further down runs whenever closing goes ahead, whatever the dialog result.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
            if (!e.Cancel && (this.DialogResult == DialogResult.OK))
            {
                // The printed flag is written into its field and, as the field is hidden and its
                // binding does not write, into the row before saving, so it is stored with the
                // document and locks the cheque number for later edits.
                if (SuccesFullPrinted)
                {
                    Gedruckt.Text = true.ToString();
                    WorkingDataSet.Tables[0].Rows[0][FieldName_Gedruckt] = true;
                }

                // A failed save cancels the close so unsaved edits stay in the window.
                if ((WorkingDataSet != null) && WorkingDataSet.HasChanges())
                {
                    e.Cancel = !SaveDataSetImp();
                }
            }

            if (!e.Cancel)
            {
                // The refresh service is disposed and cleared only once closing is certain.
                if (WorkingDataSet_RefreshService != null)
                {
                    WorkingDataSet_RefreshService.Dispose();
                    WorkingDataSet_RefreshService = null;
                }

                // The callback receives the primary key of the first master row, which after a
                // save is the key the database assigned.
                if ((NewZahlungsVorgangID_Callback != null) && (WorkingDataSet) != null && (WorkingDataSet.Tables[0].Rows.Count > 0))
                {
                    NewZahlungsVorgangID_Callback.SendMessage(new TypedTableTypedKey<TZahlungsverkehrVorgang, int>((int)(WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]])));
                }
            }
        }

        /// <summary>
        /// Die implementierende Variante überträgt die Daten von den Controls in die WorkingDataSet einmal, ohne daß es zu Fehlermeldungen kommt.
        /// </summary>
        private bool SaveDataSetImp()
        {
            // The flag marks an update in progress for the whole method and is reset in the
            // finally block.
            this.WorkingDataSet_IsInsideUpdate = true;
            var TransferOk = true;
            // The touch date is stamped before the transfer so that it is saved with the row.
            this.ApplyTouchDate(FieldName_TouchDate);

            try
            {

                if (WorkingDataSet_RefreshService != null)
                {
                    // With no refresh service nothing is written, yet the method still reports
                    // success.
                    // Das Raster der Scheckzeilen ruht, während die Datenbank den neuen Zeilen ihre Schlüssel gibt: unter Mono schrieb
                    // es dabei eine Zelle in eine Zeile, die seine Liste gerade verlor (NullReferenceException; der Abgleich brach ab,
                    // ein späteres Speichern legte den Vorgang noch einmal an). Danach holt es die Zeilen unter dem neuen Schlüssel der
                    // Hauptzeile neu: Monos BindingSource folgt ihr nicht von selbst.
                    var Raster = DGVVZweck.DataSource;
                    string Zeilen = Raster?.DataMember;
                    Raster?.SuspendListChangedEvents();
                    try
                    {
                        // Setting TransferOk to false first means an exception from UpdateDataSet
                        // still leads the finally block to run conflict handling and leave the
                        // form dirty while the exception propagates.
                        TransferOk = false;
                        TransferOk = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null, RefreshType.Auto);
                    }
                    finally
                    {
                        if (Raster != null)
                        {
                            // The order matters here. The member is rebound while events are
                            // suspended, and then ResumeListChangedEvents and ResetBindings(false)
                            // make bound controls reread their items without rereading the schema.
                            Raster.DataMember = null;
                            Raster.DataMember = Zeilen;
                            Raster.ResumeListChangedEvents();
                            Raster.ResetBindings(false);
                        }
                    }

                    if (WorkingDataSet.Tables.Count > 0 && (WorkingDataSet.Tables[0].Rows.Count > 0))
                    {
                        // CtorID is set to the saved key so later operations refer to the stored
                        // record.
                        CtorID = new TypedTableTypedKey<TZahlungsverkehrVorgang, int>((int)(WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
                    }
                }
            }
            finally
            {
                // On failure the form is handed to GUIHelpers.KonkurrenzSimpleHandling.
                if (!TransferOk)
                {
                    GUIHelpers.KonkurrenzSimpleHandling(this);
                }
                // IsDirty follows the outcome, so a failed save keeps the form marked as changed.
                this.IsDirty = !TransferOk;
                this.WorkingDataSet_IsInsideUpdate = false;
            }

            return TransferOk;
        }

        /// <summary>
        /// Events are suspended before the base disconnects the GUI, and the connect override below
        /// resumes them, so the two calls must stay paired.
        /// </summary>
        protected override object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            this.BL.SuspendEvents();
            return base.WorkingDataSet_DisconnectBeforeRefreshGUI();
        }

        protected override void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
            // The base receives null, not RestoreInfo, so nothing from the disconnect is restored.
            // Events resume only after the base has reconnected, and then the window repaints.
            base.WorkingDataSet_ConnectGUIAfterRefresh(null);
            this.BL.ResumeEvents();
            this.Refresh();
        }

        /// <summary>
        /// Removes the external person from the first master row. It gathers child rows of
        /// relations whose first parent column is the person column, plus the related parent row
        /// from TPersonFremdZusaetze. Those rows are removed before the column is set to DBNull.
        /// Only the first column of each relation is compared.
        /// </summary>
        private void CmdClearPerson_Execute(object sender, EventArgs e)
        {
            var dt = WorkingDataSet.Tables[0];
            var dc = DataColumnParser.FindColumn("Person(Fremd)", dt);
            var ChildRelations = new List<DataRelation>();
            foreach (DataRelation dr in dt.ChildRelations)
            {
                if (dr.ParentColumns[0] == dc)
                    ChildRelations.Add(dr);
            }
            var ParentRelations = new List<DataRelation>();
            foreach (DataRelation dr in dt.ParentRelations)
            {
                if (dr.ChildColumns[0] == dc)
                    ParentRelations.Add(dr);
            }
            // Child rows are pushed first and the parent row last, so popping removes the
            // TPersonFremdZusaetze row first and then the children in reverse order.
            var RowsToDelete = new Stack<DataRow>();
            foreach (DataRelation dr in ChildRelations)
            {
                foreach (DataRow DeletedRow in dt.Rows[0].GetChildRows(dr))
                {
                    RowsToDelete.Push(DeletedRow);
                }
            }
            foreach (DataRelation dr in ParentRelations)
            {
                if (dr.ParentTable.TableName == "TPersonFremdZusaetze")
                {
                    var parRow = dt.Rows[0].GetParentRow(dr);
                    if (parRow != null)
                    {
                        RowsToDelete.Push(parRow);
                    }
                }
            }
            // Kunde is cleared before any rows are removed.
            this.Kunde.Clear();
            while (RowsToDelete.Count > 0)
            {
                var R = RowsToDelete.Pop();
                // Rows.Remove takes the row out of its table entirely, so no pending delete
                // remains for it in the data set.
                R.Table.Rows.Remove(R);
            }

            // The person column is set to DBNull only after the dependent rows are gone.
            dt.Rows[0][dc] = DBNull.Value;
        }
    }
}
