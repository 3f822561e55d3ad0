/*
 * Handles the save path of the incoming-invoice form: a lookup that formats a VAT rate into a grid
 * editor, close-time validation, and the save itself. On an OK close, OnValidateOnExit checks for
 * a supplier and a running number. OnSaveOnExit then books stock through CalculateBestandChanges,
 * assigns the running number, writes WorkingDataSet through the refresh service, reports the key
 * and stores UI state. Stock booking reads BestandUpdateInfos, which CreateBestandUpdateInfos
 * builds and the booking dialog may adjust. UI state is read from a per-user file plus a common
 * file at StaticConfigPath; before it is saved, the user memento's search-state part is reduced.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangEingang : Wo5MaskOnlyInputWindow, IPluginColorStyleOwner
    {
        /// <summary>
        /// On Ok, the Wert of the first result row is turned into the text the current grid cell
        /// would display, and that text goes into the open editor. Every other action is passed on
        /// to the column trigger as its finishing action.
        /// </summary>
        private void searchTrigger_MWSt_Lookup_SearchResultDataAvailable(object sender, SearchTrigger.SearchResultDataAvailableEventArgs e)
        {
            switch (e.Action)
            {
                case IxvoTia.OfficeKit.Shared.DataBaseSearch.RequestedAction.Ok:
                    // A break inside this block leaves the whole switch, and the using statement
                    // still disposes the result set on that path.
                    using (FastSerializableDataSet result = e.GetFullDataSet())
                    {
                        if (result == null)
                        {
                            break;
                        }
                        DataTable recTable = result.Tables[0];          // Should only have one table from a grid lookup!
                        // Only Rows[0] is used below; any further rows are ignored, and an empty
                        // table leaves the editor untouched.
                        if (recTable == null || recTable.Rows.Count == 0)
                        {
                            break;                                  // no data found
                        }
                        DataColumn Wert = DataColumnParser.FindColumn("Wert", recTable);

                        // The cast requires the trigger to be a grid-column trigger. When no cell
                        // is being edited, the editing control is null and nothing is written.
                        IDataGridViewEditingControl dgvEditCtl = ((SearchTrigger_DGVColumn)searchTrigger_MWSt_Lookup).EditingControl;
                        if (dgvEditCtl == null)
                        {
                            break;
                        }
                        DataGridView dgv = dgvEditCtl.EditingControlDataGridView;
                        // This is the cell the editor belongs to: the current column on the row
                        // the editing control reports.
                        DataGridViewCell ArtikelCell = dgv[dgv.CurrentCellAddress.X, dgvEditCtl.EditingControlRowIndex];
                        object ExistingValue = ArtikelCell.Value;
                        string FormattedValue;
                        // Both writes reach the bound row. Under Mono each one is committed on its
                        // own, so the restore looked like a rate change (0.19 -> empty) and
                        // tDetail_ColumnChanged cleared Brutto, Netto and enth. MWSt. The guard keeps
                        // the row calculations out of them; they run when the editor commits the rate.
                        IsInsideColumnChanged = true;
                        try
                        {
                            //Hier der Trick - man will eigentlich nur einen Cell-Format Wert zurückbekommen, kann aber am Cell-Typ FormattedValue auch den ersten ValueType bereitstellen
                            ArtikelCell.Value = recTable.Rows[0][Wert];
                            // FormattedValue applies the cell's own format and type conversion to
                            // the lookup value, so the editor gets the same text the grid would
                            // show for it.
                            FormattedValue = ((DataGridViewCell)ArtikelCell).FormattedValue as string;
                            // The old value is put back, so the row itself keeps the previous rate
                            // until the editor commits the text set below.
                            ArtikelCell.Value = ExistingValue;
                        }
                        finally
                        {
                            // Resetting in finally keeps the guard from staying set if the
                            // assignment or the formatting throws, which would otherwise suppress
                            // all later row calculations.
                            IsInsideColumnChanged = false;
                        }

                        ((TextBoxBase)dgvEditCtl).Text = FormattedValue;
                        ((SearchTrigger)sender).Owner.Searching = false;
                        // With None, the trigger performs no standard cell navigation after the
                        // pick, so the editor stays on the cell holding the new text.
                        if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                        {
                            ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation=
                                OKGridBase.CellNav_StandardAction.None;
                        }
                    }
                    break;
                default:
                    // Cancel and every other non-Ok action are handed to the column trigger as
                    // TriggerFinishing; no cell or editor value is changed here.
                    if (e is SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
                    {
                        ((SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs before OnSaveOnExit. It only ever sets e.Cancel to true, which stops the close
        /// before anything is saved.
        /// </summary>
        protected override void OnValidateOnExit(System.Windows.Forms.FormClosingEventArgs e)   // here we can say cancel to abort closing OK
        {
            // A cancel set earlier in the chain is kept, and none of the checks or prompts below
            // run.
            if (e.Cancel)
            {
                return;
            }
            switch (ConfigIdP)
            {
                // These output configurations close without any supplier, number or
                // unsaved-changes check.
                case "Print":
                case "PrintAsPDF":
                case "SendAsEMail":
                case "SendAsFax":
                    break;
                default:
                    if (DialogResult == DialogResult.OK)
                    {
                        // Under ConfigIdP "Grundeinstellung", an OK close skips both the supplier
                        // and the running-number check.
                        if (ConfigIdP != "Grundeinstellung")
                        {
                            // Any PersonID of zero or below counts as no supplier selected.
                            if (Lieferant.PersonID <= 0)
                            {
                                MessageBox.Show("Damit eine Eingangsrechnung gespeichert werden kann muß mindestens ein Lieferant ausgewählt werden!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                FocusFirstNeededControl(String.Empty);
                                e.Cancel = true;
                            }

                            // Testing !e.Cancel keeps the user from getting a second message after
                            // the supplier warning; the number check runs only once a supplier is
                            // set.
                            if (!e.Cancel && MustCreateLaufendeNrManuell() == true)
                            {
                                MessageBox.Show($"Die nächste Laufende Nr. konnte nicht bestimmt werden.{Environment.NewLine}{Environment.NewLine}Bitte geben Sie einmalig die Laufende Nr. händisch ein.{Environment.NewLine}Ab der nächsten Eingangsrechnung wird die Laufende Nr. dann automatisch vergeben!", "Nummer Erzeugung fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                e.Cancel = true;
                                if (LaufendeNr.CanFocus)
                                    LaufendeNr.Focus();
                                return;
                            }
                        }
                    }
                    else if (IsDirty)
                    {
                        // The default button is No, so pressing Enter answers No, which cancels
                        // the close and keeps the edits.
                        if (System.Windows.Forms.MessageBox.Show($"Es sind Änderungen in der Eingangsrechnung die noch nicht gespeichert wurden.{Environment.NewLine}{Environment.NewLine}Wollen Sie wirklich abbrechen?", "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Order matters here: base save, stock booking, running number, binding commit, then the
        /// data-set update, so that every value reaches the rows before UpdateDataSet writes them.
        /// </summary>
        protected override void OnSaveOnExit(System.Windows.Forms.FormClosingEventArgs e)   // here we can say cancel to abort closing NOK
        {
            // It starts true, so the finally below only treats the save as failed when
            // UpdateDataSet returned false or threw; with no refresh service, nothing is written
            // and the form counts as saved.
            bool SuccessfullySaved = true;
            base.OnSaveOnExit(e);                           // Call parent Save Mechanism
            // Saving only happens for an OK close that nothing has cancelled and that has a data
            // set; otherwise only the cleanup at the end runs.
            if (!e.Cancel && this.DialogResult == DialogResult.OK && WorkingDataSet != null)
            {
                // vorher Datenbestand korrigieren...
                if (CalculateBestandChanges())
                {
                    // The flag is set only when CalculateBestandChanges reports added or modified
                    // stock rows. IsBestandGebucht reads it later, and it then keeps the booking
                    // button disabled.
                    DataColumn Flag = DataColumnParser.FindColumn("BestandGebucht", WorkingDataSet.Tables[0]);
                    WorkingDataSet.Tables[0].Rows[0][Flag] = true; // after success we set the flag that we do not need to modify something a second time
                }
                // Fills LaufendeNr only while it is 0. It must run before EndCurrentEdit so the
                // new number is pushed into the row by that call.
                createLaufendeNrIfNeeded();
                // Die Nummer geht über ihre Bindung in die Zeile (die Bearbeitung wird vor dem Speichern abgeschlossen); ihr Datum steht in
                // einem verborgenen Feld, dessen Bindung nicht schreibt, solange es nie angezeigt wurde: es wird eigens übernommen.
                BindingContext[WorkingDataSet, "TVorgangEingang"].EndCurrentEdit();
                WorkingDataSet.Tables[0].Rows[0]["LfdNrErzeugungsDatum"] = DateLfdNrErzeugung.GetDateForDataField();

                // HasChanges covers the header, detail and stock tables. When none of them
                // changed, no update, touch date or dirty reset happens.
                if (WorkingDataSet.HasChanges())
                {
                    // The flag is raised only around the update and is always lowered in the
                    // finally, even when the update throws.
                    WorkingDataSet_IsInsideUpdate = true;
                    this.ApplyTouchDate("TouchDate");
                    try
                    {
                        if (WorkingDataSet_RefreshService != null)
                        {
                            // Resetting to false before the call means an exception from
                            // UpdateDataSet also leaves it false, so the finally handles that case
                            // like a refused update.
                            SuccessfullySaved = false;
                            SuccessfullySaved = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null); //Savecheck über ID 
                            // A failed update cancels the close, so the user stays in the form
                            // with the data still editable.
                            e.Cancel = !SuccessfullySaved;
                            if (WorkingDataSet.Tables.Count > 0 && WorkingDataSet.Tables[0].Rows.Count > 0)
                            {
                                // CtorID is read back from the primary key after the update, so it
                                // holds the row's key as the data set now has it.
                                CtorID = new TypedTableTypedKey<TVorgangEingang, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
                            }
                        }
                    }
                    finally
                    {
                        if (!SuccessfullySaved)
                        {
                            GUIHelpers.KonkurrenzSimpleHandling(this);
                        }

                        // After a failed save the form stays dirty, so a later non-OK close still
                        // asks before discarding the changes.
                        this.IsDirty = !SuccessfullySaved;
                        WorkingDataSet_IsInsideUpdate = false;
                    }
                }
            }
            // Teardown runs only when the form really closes: the refresh service is released, the
            // key is reported and the UI state is stored.
            if (!e.Cancel)
            {
                if (WorkingDataSet_RefreshService != null)
                {
                    WorkingDataSet_RefreshService.Dispose();
                    WorkingDataSet_RefreshService = null;
                }
                // The callback receives the header row's primary key only when a row exists.
                if (NewVorgangEingangID_Callback != null)
                {
                    if (WorkingDataSet != null && WorkingDataSet.Tables[0].Rows.Count > 0)
                    {
                        NewVorgangEingangID_Callback.SendMessage(new TypedTableTypedKey<TVorgangEingang, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
                    }
                }
                SaveState();
            }
            // This runs on every path, with flags telling it whether the form closes and whether
            // the close was OK.
            AttachedFiles_Cleanup(!e.Cancel, this.DialogResult == DialogResult.OK);  //Delete JPG-Cache-Files of AustauschPDFs
        }

        /// <summary>
        /// Returns true only when LaufendeNr is 0, the generation date lies strictly before today,
        /// and no current-year maximum can be read. For example, if the date is from yesterday and
        /// no undeleted invoice has a generation date this year, Max yields one row holding DBNull,
        /// which is not int, so the user must type the number.
        /// </summary>
        private bool MustCreateLaufendeNrManuell()
        {
            bool retval = false;
            if (LaufendeNr.Value == 0)
            {
                // A null date, or a generation date of today or later, returns false at once
                // without any query.
                if (DateLfdNrErzeugung.Date is DateTime && DateTime.Compare(DateTime.Today, (DateTime)DateLfdNrErzeugung.Date) > 0)
                {
                    DataTable tmpDT = new DataTable("temp_MaxLaufendeNr");
                    using (IDbAccessHelpers DB = DbManager.CreateMainDbAccess("VgEin_cLfdNr"))
                    {
                        StringBuilder strMaxLaufendeNrAbfrage = new StringBuilder();
                        strMaxLaufendeNrAbfrage.Append("SELECT Max([LaufendeNummer]) AS [MaxvonLaufendeNummer] ")
                                               .Append("FROM TVorgangEingang ")
                                               .Append("WHERE ([Geloescht] = false) AND ((Year(getDate())=Year([LfdNrErzeugungsDatum])))");
                        DB.FillTable(tmpDT, strMaxLaufendeNrAbfrage.ToString());
                        // An empty table or a non-int maximum both mean no usable current-year
                        // number; a found maximum leaves the result false so automatic numbering
                        // can proceed.
                        if (tmpDT != null && tmpDT.Rows.Count > 0)
                        {
                            if (!(tmpDT.Rows[0]["MaxvonLaufendeNummer"] is int))
                            {
                                retval = true;
                            }
                        }
                        else
                        {
                            retval = true;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Assigns the next running number when LaufendeNr is 0: the query maximum plus one, or 1
        /// when no maximum exists. Returns false only when the number would exceed MaxLaufendeNr,
        /// and LaufendeNr then stays 0. For example, a maximum of 41 gives 42, unless 42 is above
        /// MaxLaufendeNr.
        /// </summary>
        private bool createLaufendeNrIfNeeded()
        {
            bool retval = true;
            if (LaufendeNr.Value == 0)
            {
                DataTable tmpDT = new DataTable("temp_MaxLaufendeNr");
                using (IDbAccessHelpers DB = DbManager.CreateMainDbAccess("VgEin_cLfdNr"))
                {
                    StringBuilder strMaxLaufendeNrAbfrage = new StringBuilder();
                    // An invoice date strictly before today counts numbers within that invoice's
                    // year. A date of today, a later date or none at all counts numbers whose
                    // generation date falls in the current year.
                    if (DateRechnung.Date is DateTime && DateTime.Compare(DateTime.Today, (DateTime)DateRechnung.Date) > 0)
                    {
                        // The year filter uses the four-digit year of DateRechnung formatted with
                        // "yyyy", so the maximum is taken within that invoice year only.
                        strMaxLaufendeNrAbfrage.Append("SELECT Max(TVorgangEingang.LaufendeNummer) AS MaxvonLaufendeNummer, YEAR(RechnungsDatum) AS RDate ")
                                               .Append("FROM TVorgangEingang ")
                                               .Append("WHERE (Geloescht = 0)")
                                               .Append("GROUP BY YEAR(RechnungsDatum)")
                                               .Append("HAVING(Year([TVorgangEingang].[RechnungsDatum])= '" + ((DateTime)DateRechnung.Date).ToString("yyyy") + "')");
                    }
                    else
                    {
                        strMaxLaufendeNrAbfrage.Append("SELECT Max(TVorgangEingang.LaufendeNummer) AS MaxvonLaufendeNummer ")
                                               .Append("FROM TVorgangEingang ")
                                               .Append("WHERE(Geloescht = false) AND ((Year(GetDate()) = Year([TVorgangEingang].[LfdNrErzeugungsDatum])))");
                    }
                    DB.FillTable(tmpDT, strMaxLaufendeNrAbfrage.ToString());
                    if (tmpDT != null && tmpDT.Rows.Count > 0)
                    {
                        // When Max finds no rows, it comes back as DBNull rather than int, so the
                        // numbering starts again at 1.
                        if (tmpDT.Rows[0]["MaxvonLaufendeNummer"] is int)
                        {
                            int LaufendeNrValue = ((int)tmpDT.Rows[0]["MaxvonLaufendeNummer"]) + 1;
                            if (LaufendeNrValue > MaxLaufendeNr)
                            {
                                retval = false;
                                MessageBox.Show($"Die Laufende Nr. konnte nicht erzeugt werden, da Sie über dem Wert {MaxLaufendeNr.ToString()} liegen würde.{Environment.NewLine}Bitte wenden Sie sich an den Support", "Nummer Erzeugung fehlgeschlagen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // Leaving early skips every assignment, so the caller sees false
                                // and LaufendeNr still at 0.
                                return retval;
                            }
                            else
                            {
                                LaufendeNr.Value = (decimal)LaufendeNrValue;
                            }
                        }
                        else
                        {
                            LaufendeNr.Value = 1;
                        }

                    }
                    else
                    {
                        LaufendeNr.Value = 1;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Gives a running number that has no generation date today's date;
        /// MustCreateLaufendeNrManuell and the save both read that date.
        /// </summary>
        private void LaufendeNr_ValueChanged(object sender, EventArgs e)
        {
            if (DateLfdNrErzeugung.Date == null)
            {
                DateLfdNrErzeugung.Date = DateTime.Today;
            }
        }

        /// <summary>
        /// Opens the account settings plugin modally with the row's current account key and a
        /// callback. It writes the chosen account back into the header row only when a result other
        /// than -1 arrives.
        /// </summary>
        private void Konto_EditButtonClick(object sender, EventArgs e)
        {
            {
                using (TypedPrimaryKeyCallback<TVorgangEingangKonto_FixedChoice, int> KontoCallback = new TypedPrimaryKeyCallback<TVorgangEingangKonto_FixedChoice, int>(this, -1))
                {
                    // An empty account field is passed as -1, the same value the callback uses for no account.
                    object tmpKontoValue = this.WorkingDataSet.Tables["TVorgangEingang"].Rows[0]["VorgangEingangKonto_FixedChoiceID"];
                    int tmpVorgangEinggangKontoFixedChoiceID = tmpKontoValue is DBNull ? -1 : Convert.ToInt32(tmpKontoValue);
                    // Changes on Konto are suspended while the modal plugin runs, and the finally
                    // resumes them even if showing the plugin throws.
                    Konto.SuspendChanges();
                    try
                    {
                        GUIHelpers.ShowModalPlugin("KIT.Settings.Vorgang_EingangKonto", new object[] { TableKeyCreator.CreateTypedTableKey(typeof(TVorgangEingangKonto_FixedChoice), (object)tmpVorgangEinggangKontoFixedChoiceID), KontoCallback.CallBack });

                    }
                    finally
                    {
                        Konto.ResumeChanges();
                    }
                    // Without a received result, for example when the plugin closes without a
                    // choice, the field keeps its value.
                    if (KontoCallback.ResultReceived)
                    {
                        // A result of -1 is not written, so this dialog cannot clear an account
                        // that is already set.
                        if (KontoCallback.Result != -1)
                        {
                            this.WorkingDataSet.Tables["TVorgangEingang"].Rows[0]["VorgangEingangKonto_FixedChoiceID"] = KontoCallback.Result;
                        }
                    }
                }
            }
        }

        #region Best and Stock Related

        /// <summary>
        /// DBNull or any non-bool value counts as not booked.
        /// </summary>
        private bool IsBestandGebucht()
        {
            DataColumn BestandGebucht = DataColumnParser.FindColumn("BestandGebucht", WorkingDataSet.Tables[0]);
            return ((WorkingDataSet.Tables[0].Rows[0][BestandGebucht] is bool)
                && (bool)WorkingDataSet.Tables[0].Rows[0][BestandGebucht]);
        }

        /// <summary>
        /// An order counts as attached only for a non-null VorgangID above 0.
        /// </summary>
        private bool IsBestellungAttached()
        {
            if (WorkingDataSet.Tables[0].Rows[0]["VorgangID"] != DBNull.Value && (int)WorkingDataSet.Tables[0].Rows[0]["VorgangID"] > 0)
                return true;
            return false;
        }

        /// <summary>
        /// True when any checked entry in Zusaetze has type value 1. It is false without a data
        /// source or when no checked entry matches.
        /// </summary>
        public bool BestandAutomatischBuchen
        {
            get
            {
                if (Zusaetze.DataSource == null)
                {
                    return false;
                }
                DataTable VorgangEingangZusaetzeTable = ((BindingSource)Zusaetze.DataSource).GetAttachedDataTable();
                DataColumn VorgangEingangZusaetzeTyp = DataColumnParser.FindColumn("VorgangEingangZusaetzeTyp", VorgangEingangZusaetzeTable);
                foreach (object checkedItem in Zusaetze.CheckedItems)
                {
                    if (checkedItem is DataRowView Row)
                    {
                        object Value = Row.Row[VorgangEingangZusaetzeTyp];
                        if ((Value is int)&&((int)Value == 1)) //Führt die Buchung der Bestellung zu einer Bestandsbuchung ja/nein
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The button is enabled only when stock is not yet booked, an order is attached and
        /// automatic booking is checked. The text is only ever set to the booked message here,
        /// never set back.
        /// </summary>
        private void EnableDisable_BtnBestandBuchen()
        {
            // The check stops the method from touching controls once the form is disposing or
            // disposed.
            if (this.Disposing || this.IsDisposed)
            {
                return;
            }
            if (!IsBestandGebucht() && IsBestellungAttached() && BestandAutomatischBuchen)
                BtnBestandBuchen.Enabled = true;
            else
                BtnBestandBuchen.Enabled = false;
            if (IsBestandGebucht())
            {
                BtnBestandBuchen.Text = "Artikelbestand wurde bereits gebucht!";
            }
        }

        private void Zusaetze_SelectedValueChanged(object sender, EventArgs e)
        {
            EnableDisable_BtnBestandBuchen();
        }

        /// <summary>
        /// OK or Yes keeps the quantities as the dialog left them. Any other result zeroes them
        /// all, so CalculateBestandChanges skips every article and books nothing.
        /// </summary>
        private void BtnBestandBuchen_Click(object sender, EventArgs e)
        {
            if (BestandUpdateInfos == null)
            {
                // This only writes a trace; the dialog is still created with the null list.
                Trace.TraceError("#ERROR#: BestandBuchen soll angezeigt werden, es sind aber keine Infos geladen!");
            }
            using (VorgangEingangBestandBuchung Dlg = new VorgangEingangBestandBuchung(BestandUpdateInfos))
            {
                DialogResult Result = Dlg.ShowDialog();
                switch (Result)
                {
                    case DialogResult.OK:
                    case DialogResult.Yes:  //Bestandsbuchung soll durchgeführt werden
                        break;

                    default:                //Bestandsbuchung wurde abgebrochen
                        ArtikelBestandUpdateInfo.SetZeroAll(BestandUpdateInfos);
                        break;
                }
            }
        }

        /// <summary>
        /// With an order, the detail and stock rows are replaced by copies of the order's rows;
        /// with null, the rows already in WorkingDataSet are used. The booking infos are then built
        /// from the detail table either way.
        /// </summary>
        private void CreateBestandUpdateInfos(FastSerializableDataSet Bestellung)
        {
            DataTable BestellungDetails = WorkingDataSet.Tables["TVorgangDetail"];
            if (Bestellung != null)
            {
                DataTable SourceDetails = Bestellung.Tables["TVorgangDetail"];
                // Rows.Clear removes the rows outright instead of marking them deleted, so the
                // update does not see them as deletions. Merge with preserveChanges false and
                // MissingSchemaAction.Ignore copies only columns this schema knows.
                BestellungDetails.Rows.Clear();
                BestellungDetails.Merge(SourceDetails, false, MissingSchemaAction.Ignore);
                DataTable TargetBestands = WorkingDataSet.Tables["TArtikelBestand"];
                DataTable SourceBestands = Bestellung.Tables["TArtikelBestand"];
                TargetBestands.Rows.Clear();
                TargetBestands.Merge(SourceBestands, false, MissingSchemaAction.Ignore);
            }

            BestandUpdateInfos = ArtikelBestandUpdateInfo.CreateFromBestellung(BestellungDetails);
        }

        /// <summary>
        /// Sums MengeBuchen per article and adds each total to that article's BestandFrei row,
        /// finding the row in memory, loading it from the database or creating it. Returns true
        /// when any added or modified stock row remains to be written.
        /// </summary>
        private bool CalculateBestandChanges()
        {
            // this is the data we can match the bestandsInfos to
            DataTable TargetBestandsTable = WorkingDataSet.Tables["TArtikelBestand"];
            // Discarding earlier edits first means a repeated save, for example after a failed
            // update, starts again from the loaded values instead of adding the quantities twice.
            TargetBestandsTable.RejectChanges();
            // Without automatic booking, nothing is booked and the flag in OnSaveOnExit stays
            // unset.
            if (!BestandAutomatischBuchen)
            {
                return false;
            }

            DataTable SourceRangesTable = WorkingDataSet.Tables[new TVorgangDetail().Name];
            DataColumnParser.ColumnMappingDictionary BestandsColumnMapper = DataColumnParser.GetMappingDictionary(TargetBestandsTable);

            Dictionary<string, DataColumn> SourceRangesColumnMapper = (Dictionary<string, DataColumn>)DataColumnParser.GetMappingDictionary(SourceRangesTable);
            DataColumn SourceBestellungsMenge = SourceRangesColumnMapper["Anzahl"];
            DataColumn SourceArtikelFK = SourceRangesColumnMapper["Artikel"];
            DataColumn TargetArtikelPK = BestandsColumnMapper["Artikel"];
            DataColumn TargetBestandsMenge = BestandsColumnMapper["BestandFrei"];

            // preprocessing
            Dictionary<int, decimal> ArtikelIDRanges = new Dictionary<int, decimal>();

            Dictionary<int, DataRow> ArtikelIDBestandsRows = new Dictionary<int, DataRow>();
            using (IDbAccessHelpers DB = DbManager.CreateMainDbAccess("VgEgBstUpd"))
            {
                // Close receives what the last Open returned; it stays false when no article
                // needed a database lookup.
                bool XAct = false;
                try
                {
                    foreach (ArtikelBestandUpdateInfo Info in BestandUpdateInfos)
                    {
                        bool NewRow = false;
                        int ArtikelID = Info.ArtikelID;
                        // For ArtikelID 17, the filter reads ([column]=17), with the column name
                        // taken from the mapper's Artikel entry.
                        string Filter = string.Format("([{0}]={1})", TargetArtikelPK.ColumnName, ArtikelID);
                        DataRow TargetBestandsRow;
                        // Each article's row is resolved once; later infos for the same ArtikelID
                        // reuse the cached row.
                        if (!ArtikelIDBestandsRows.TryGetValue(ArtikelID, out TargetBestandsRow))
                        {
                            TargetBestandsRow = null;
                            DataRow[] ResultRows = TargetBestandsTable.Select(Filter, null, DataViewRowState.CurrentRows);
                            switch (ResultRows.Length)
                            {
                                // No row in memory: a stored row is merged in with preserveChanges
                                // true and used. Without one, a new row with stock 0 is added.
                                case 0:
                                    XAct = DB.Open();
                                    if (DB.TestExistance("TArtikelBestand", new string[] { "ArtikelID" }, new object[] { ArtikelID }))
                                    {
                                        DataTable DBData = DB.DbQueryTable("SELECT ArtikelBestandID, ArtikelID, BestandFrei FROM TArtikelBestand WHERE ArtikelID=" + ArtikelID.ToString());
                                        if (DBData.Rows.Count > 0)
                                        {
                                            TargetBestandsTable.Merge(DBData, true);
                                            ResultRows = TargetBestandsTable.Select(Filter, null, DataViewRowState.CurrentRows);
                                            if (ResultRows.Length == 1)
                                            {
                                                TargetBestandsRow = ResultRows[0];
                                                // This break leaves the switch, so no new row is
                                                // created for an article loaded from the database.
                                                break;
                                            }
                                            else if (ResultRows.Length > 1)
                                            {
                                                throw new Exception("Doppelte Bestands Zeile in TArtikelBestand für ArtikelID=" + ArtikelID.ToString() + ". Bitte setzen Sie sich mit dem Support in Verbindung.");
                                            }
                                        }
                                    }
                                    // Reached when the database has no row for the article, or
                                    // when the merge produced no matching row.
                                    TargetBestandsRow = TargetBestandsTable.NewRow();
                                    TargetBestandsRow[TargetArtikelPK] = ArtikelID;
                                    TargetBestandsRow[TargetBestandsMenge] = 0;
                                    TargetBestandsTable.Rows.Add(TargetBestandsRow);
                                    break;
                                case 1:
                                    TargetBestandsRow = ResultRows[0];
                                    break;
                                default:
                                    throw new Exception("Doppelte Bestands Zeile in TArtikelBestand für ArtikelID=" + ArtikelID.ToString() + ". Bitte setzen Sie sich mit dem Support in Verbindung.");

                            }
                            NewRow = true;
                        }
                        decimal Range;
                        if (!ArtikelIDRanges.TryGetValue(ArtikelID, out Range))
                        {
                            Range = 0;
                        }
                        // Totals add up across infos: quantities 5 and 3 for one article give 8.
                        ArtikelIDRanges[ArtikelID] = Range + Info.MengeBuchen.Value;

                        if (NewRow)
                        {
                            ArtikelIDBestandsRows[ArtikelID] = TargetBestandsRow;
                        }
                    }
                    foreach (KeyValuePair<int, decimal> Range in ArtikelIDRanges)
                    {
                        // A zero total leaves the stock row untouched; this is how zeroed
                        // quantities book nothing.
                        if (Range.Value == 0)
                        {
                            continue;
                        }
                        DataRow TargetBestandRow = ArtikelIDBestandsRows[Range.Key];

                        // now edit it
                        object CurrentOnlyResult = null;
                        // A modified row uses its Original value, so the total is added to the
                        // stock as loaded rather than to an already changed figure. Deleted and
                        // detached rows are skipped.
                        switch (TargetBestandRow.RowState)
                        {
                            case DataRowState.Deleted:
                                continue;
                            case DataRowState.Unchanged:
                            case DataRowState.Added:
                                CurrentOnlyResult = TargetBestandRow[TargetBestandsMenge];
                                break;
                            case DataRowState.Modified:
                                CurrentOnlyResult = TargetBestandRow[TargetBestandsMenge, DataRowVersion.Original];
                                break;
                            default:
                                continue;
                        }
                        decimal DblBestand = 0;
                        // BestandFrei may arrive as decimal, double or int; DBNull or any other
                        // type counts as 0. For example, an original 10 plus a total of 8 gives
                        // 18.
                        if (CurrentOnlyResult is decimal)
                        {
                            DblBestand = (decimal)CurrentOnlyResult;
                        }
                        else if (CurrentOnlyResult is double)
                        {
                            DblBestand = (decimal)(double)CurrentOnlyResult;
                        }
                        else if (CurrentOnlyResult is int)
                        {
                            DblBestand = (decimal)(int)CurrentOnlyResult;
                        }
                        TargetBestandRow[TargetBestandsMenge] = DblBestand + Range.Value;
                    }
                    // A row added with a stock of null or 0 would only store an empty record, so
                    // it is removed. Delete on an added row drops it entirely instead of marking
                    // it for deletion.
                    string NullFilter = string.Format("[{0}] is NULL OR [{0}]=0", TargetBestandsMenge.ColumnName);
                    foreach (DataRow ResultRow in TargetBestandsTable.Select(NullFilter, null, DataViewRowState.Added))
                    {
                        ResultRow.Delete();
                    }
                    return TargetBestandsTable.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent).Length > 0;
                }
                finally
                {
                    // Closing in finally also releases the connection when a duplicate stock row
                    // throws.
                    DB.Close(XAct);
                }
            }
        }

        /// <summary>
        /// Checking resets all quantities and opens the booking dialog. Unchecking zeroes them only
        /// when an update is pending, so nothing gets booked.
        /// </summary>
        private void chbBestandBuchen_CheckedChanged(object sender, EventArgs e)
        {
            if (chbBestandBuchen.Checked)
            {
                // The button follows the checkbox's enabled state, so a disabled checkbox cannot
                // enable it.
                BtnBestandBuchen.Enabled = chbBestandBuchen.Enabled;
                ArtikelBestandUpdateInfo.ResetAll(BestandUpdateInfos);

                BtnBestandBuchen_Click(null, null);
            }
            else
            {
                if (ArtikelBestandUpdateInfo.NeedBestandUpdate(BestandUpdateInfos))
                {
                    ArtikelBestandUpdateInfo.SetZeroAll(BestandUpdateInfos);
                }
            }
        }
        #endregion

        #region Saving & Getting State
        private void GetStoredState()
        {
            switch (ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return;
            }

            // Nothing is attached when no stored state exists or it is of another type.
            if (GetStoredState(null) is VorgangEingangState State)
            {
                AttachState(State);
            }
        }

        private void AttachState(VorgangEingangState State)
        {
            DGVMWStDetails.SetState(State.DetailGridState);
            Lieferant.SetState(State.MaskSearchState);
            // The search configuration is replaced only when the stored value has the expected
            // type; otherwise the current one stays.
            if (State.VorgangEingangSearchStates is VorgangEingangSearchStates)
                SearchConfig = (VorgangEingangSearchStates)State.VorgangEingangSearchStates;
            BezugAufState = State.BezugAufState;
        }

        /// <summary>
        /// Output configurations return null, so they neither load nor merge any state.
        /// </summary>
        protected override IMemento GetStoredState(string NameFormat)
        {
            VorgangEingangState State = null;
            switch (ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return null;

                default:
                    {
                        string Format = "{0}.{1}.State_{4}";
                        State = base.GetStoredState(Format) as VorgangEingangState;

                        // whats going on here?
                        // we load also from a central static gui state file under 
                        // the directory where our design plugin config is located 
                        // in a file GuiState.State_unified.
                        // This seperate global point seperates a global common part from 
                        // the user state loaded from above.
                        // At the end only the user specific Grid immanent Search (userstate) is loaded + the common globally loaded state
                        // that is also what is done at saving at the end of this plugin run
                        if (File.Exists(StaticConfigPath))
                        {
                            // Because of the cast with as, a static file holding another state
                            // type yields null before the two states are merged.
                            State = MergeStaticWithUserState(Memento.Deserializer.FromDisk(StaticConfigPath, false) as VorgangEingangState, State);
                        }
                    }
                    break;
            }
            return State;
        }

        /// <summary>
        /// Collects the grid, supplier search, search configuration and BezugAufState into one
        /// memento; output configurations skip this entirely.
        /// </summary>
        private void SaveState()
        {
            switch (ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return;
            }

            VorgangEingangState State = new VorgangEingangState();
            State.DetailGridState = (Memento)DGVMWStDetails.GetState();
            State.MaskSearchState = (Memento)Lieferant.GetState();
            State.VorgangEingangSearchStates = SearchConfig;
            State.BezugAufState = BezugAufState;
            SecureSaveState(null, State);
        }

        /// <summary>
        /// Output configurations report success without writing. Otherwise the memento is reduced
        /// to its user part first, then stored under the user-specific name format.
        /// </summary>
        protected override bool SaveState(string NameFormat, Memento State)
        {
            switch (ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "PrintAsEXCEL":
                case "SendAsEMail":
                    return true;
            }
            string Format = "{0}.{1}.State_{4}";
            // whats going on here?
            // We are saving the user state of this plugin
            // and separate the common global state part from it beforehand

            SeperateStaticFromUserState((VorgangEingangState)State);
            return base.SaveState(Format, State);
        }

        /// <summary>
        /// Works on FullState in place: its search states are replaced by their user-only part,
        /// while the original search states and the static mask-search part go into retVal. Returns
        /// null when the last checked part yielded nothing to store.
        /// </summary>
        private static VorgangEingangState SeperateStaticFromUserState(VorgangEingangState FullState)
        {
            VorgangEingangState retVal = new VorgangEingangState();
            bool HasStore = false;
            if (FullState.VorgangEingangSearchStates != null)
            {
                retVal.VorgangEingangSearchStates = FullState.VorgangEingangSearchStates;
                FullState.VorgangEingangSearchStates = VorgangEingangSearchStates.SeperateUserFromStaticState(retVal.VorgangEingangSearchStates as VorgangEingangSearchStates);
                HasStore = FullState.VorgangEingangSearchStates != null;
            }

            if (FullState.MaskSearchState != null)
            {
                retVal.MaskSearchState = OKMaskSearch.SeperateStaticFromUserState(FullState.MaskSearchState);
                // This overwrites the result of the search-states check, so when MaskSearchState
                // is set, only the mask-search part decides whether retVal is returned.
                HasStore = retVal.MaskSearchState != null;
            }
            if (!HasStore)
            {
                return null;
            }
            return retVal;
        }
        #endregion
    }
}
