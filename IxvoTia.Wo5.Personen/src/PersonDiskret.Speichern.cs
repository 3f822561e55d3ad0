/*
 * Saves a person record in this window, creates its customer number, and also backs several of the
 * window's buttons and fields. SaveWorkingDataSet_EnsureUniqueNumber runs up to three passes
 * around a number-range allocation. When the window is shown, the user can confirm or edit the
 * number in a dialog. When it is hidden, the allocated number is taken as is, checked for
 * duplicates by TestUniqueNumber and written by SaveWorkingDataSetImpl. The rest of the class
 * stores window history, restores saved layout state, pauses business-layer events while the GUI
 * is refreshed, and handles buttons that copy address or phone data or open settings pickers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.HistoryService;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.NumberGroup;
using IxvoTia.Wo5.Tools;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonDiskret : Wo5MaskOnlyInputWindow,
        IModalServicePlugin, IPluginEqualityHandling, IKitLifetimeHandling,
        IPluginStateHandling, IInvokeServiceHandling
    {
        /// <summary>
        /// Tries to save the current data
        /// </summary>
        /// <returns>
        /// True if the dataset was saved successfully and the window may be closed, 
        /// false if the data save was aborted by the user
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool SaveWorkingDataSet_EnsureUniqueNumber()
        {
            // Holds the result of the pass that ends the loop. Each exit path either keeps the
            // value set by a save or sets it to false.
            bool fSave = true;
            // ID of the default number range for person customer numbers, taken from global
            // settings. It chooses the range to allocate from, and it is the key handed to the
            // settings page if the user opens it.
            int pdsPersonID = Convert.ToInt32(PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.DefaultPersonKundennummernkreis]);
            // At most three passes. Only exceptions lead to another pass; a pass that reaches the
            // save always leaves the loop.
            for (int i = 0; i < 3; i++)
            {
                // This outer try turns every AbortException thrown below, from the duplicate
                // checks or from Cancel in the range dialog, into a false result and leaves the
                // loop.
                try
                {
                    try
                    {
                        // The number group is disposed at the end of each pass. Early returns and
                        // exceptions leave UndoOnDispose at true, so undo is requested for every
                        // pass that does not reach the end.
                        using (NumberGroupBase NGB = Stammdaten.CreateKundenNummerNumberGroup(new TypedTableTypedKey<TPerson, int>(pdsPersonID)))
                        {
                            if (NGB == null)
                            {
                                // Fehler wurde bereits angezeigt - Meldung dürfte in der Funktion erfolgt sein
                                return false;
                            }

                            // Undo is requested from the start and is lifted further down only
                            // after a successful save.
                            NGB.UndoOnDispose = true;
                            // A shown window shows the editor whenever the displayed number
                            // differs from the allocated one. A form that is not shown (the
                            // SaveAndExit service) shows no dialog, so the number is assigned directly.
                            if (!string.Equals(Stammdaten.Kundennummer, NGB.Number) && Visible)
                            {
                                // Die Anzeige weicht von der vergebenen Nummer ab, daher Dialog mit Nummer anzeigen bei dem man die Nummer auch ändern kann.
                                using (NumberGroupEditor Dlg = new NumberGroupEditor(
                                    Convert.ToBoolean(PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Create_KundenNr])
                                        ? NGB.Number
                                        : Stammdaten.Kundennummer,
                                    string.Format("{0} - Nummer editieren", base.PluginInit.GuiInfo.PluginTitle),
                                    CheckNumberExists))
                                {
                                    // The editor opens with the allocated number when the
                                    // Create_KundenNr setting is true, otherwise with the number
                                    // already in the mask. CheckNumberExists is passed to the
                                    // editor as its callback. Only OK leads to a save.
                                    if (Dlg.ShowDialog(this) == DialogResult.OK)
                                    {
                                        Stammdaten.Kundennummer = Dlg.Vorgangsnummer;
                                        // This branch makes no TestUniqueNumber call of its own;
                                        // its only duplicate lookup is the callback handed to the
                                        // editor.
                                        fSave = SaveWorkingDataSetImpl();
                                    }
                                    else
                                    {
                                        // Abbruch, z.B. von Benutzer gewünscht oder Nummernduplikat mit Anfrage ob trotzdem abspeichern erhalten
                                        fSave = false;
                                    }
                                }
                            }
                            else if (!Visible && string.IsNullOrEmpty(Stammdaten.Kundennummer))
                            {
                                // Only when not shown and with an empty number is the allocated
                                // number taken over unasked.
                                Stammdaten.Kundennummer = NGB.Number;
                                // Called after the allocated number is set, so it already sees
                                // that number.
                                Stammdaten.CheckCreateKundennummerOnSave();
                                // NGB is not null here, so a duplicate makes TestUniqueNumber ask
                                // the user. Answering No throws, the outer catch sets fSave to
                                // false, and disposal keeps undo requested.
                                if (!TestUniqueNumber(NGB))
                                {
                                    throw new ErrorHandler.AbortException();
                                }

                                fSave = SaveWorkingDataSetImpl();
                            }
                            else
                            {
                                // Vorhandene Nummer nochmal auf Duplikat testen
                                if (!TestUniqueNumber(NGB))
                                {
                                    // Same as the hidden-window branch: a refused duplicate
                                    // aborts, and the save below is not reached.
                                    throw new ErrorHandler.AbortException();
                                }

                                fSave = SaveWorkingDataSetImpl();
                            }

                            // Undo on disposal is kept only if the save failed. A successful save
                            // keeps the allocated number.
                            NGB.UndoOnDispose = !fSave;
                            // Leaves the loop whether the save worked or not. Another pass happens
                            // only when an exception is caught.
                            break;
                        }
                    }
                    catch (DbAccessHelpers.DbAccessHelperException e)
                    {
                        // Range errors on the first two passes (i is 0 or 1) wait 500 ms and go on
                        // to the next pass without a dialog. On the third pass, or for any other
                        // message, the Retry/Cancel box is shown instead.
                        if (i < 2 && e.Message.StartsWith("Nummernkreis"))
                        {
                            // Wait a while and try again
                            Thread.Sleep(500);
                        }
                        else if (MessageBox.Show(string.Format("Eine Nummer konnte trotz mehrfacher Versuche nicht vergeben werden.{0}" +
                                                               "Der letzte Grund dafür war:{0}{1}{0}{0}" +
                                                               "Möchten Sie es gleich jetzt nochmal versuchen?", Environment.NewLine, e.Message),
                                            "Nummer erzeugen", MessageBoxButtons.RetryCancel,
                                            MessageBoxIcon.Question) == DialogResult.Retry)
                        {
                            // The loop's i++ turns -1 into 0, so Retry gives three fresh passes.
                            // For example, Retry on pass 3 starts the count again at pass 1.
                            i = -1;
                        }
                        else if (!Visible)
                        {
                            // Reached after Cancel. A hidden window passes the exception on to its
                            // caller. It is not an AbortException, so the outer catch does not
                            // stop it.
                            throw;
                        }
                        else
                        {
                            // Do not throw - just cancel the saving and leave the mask open
                            fSave = false;
                            // A visible window stays open with unsaved data, and the method
                            // returns false.
                            break;
                        }
                    }
                    catch (DataException e)
                    {
                        // After Yes or No the loop goes on to its next pass. On the third pass
                        // this ends the loop with fSave false, as nothing was saved.
                        if (e.Message.StartsWith("Nummernkreis"))
                        {
                            // Shows the message without its leading "Nummernkreis" and the one
                            // character after it. For "Nummernkreis:Kein Bereich" the text shown
                            // is "Kein Bereich". The title counts passes, for example "(2/3)" when
                            // i is 1.
                            DialogResult result = MessageBox.Show(
                                e.Message.Substring("Nummernkreis".Length + 1, e.Message.Length - "Nummernkreis".Length - 1)
                             + Environment.NewLine + Environment.NewLine
                             + "[Ja] Einstellungen jetzt öffnen" + Environment.NewLine
                             + "[Nein] Nochmal probieren" + Environment.NewLine
                             + "[Abbrechen] Vorgang abbrechen" + Environment.NewLine,
                                string.Format("Nummer erzeugen ({0}/3)", i + 1),
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Asterisk);
                            // Set before the switch, so Yes or No on the third pass ends the loop
                            // with a false result.
                            fSave = false;

                            switch (result)
                            {
                                case DialogResult.Cancel:
                                    // Caught by the outer handler, which ends the loop with false.
                                    throw new ErrorHandler.AbortException();
                                case DialogResult.Yes:
                                    // Show Settings page
                                    using (PluginCallSession<int> session = PluginCallSession<int>.CreateSession(
                                        "KIT.Settings.Person_Kundennummern",
                                        typeof(TPerson).FullName, pdsPersonID))
                                    {
                                        // Opens the customer-number range settings for the same
                                        // range ID that the allocation used.
                                        int IDToShow = pdsPersonID; session.Call(ref IDToShow);
                                    }
                                    // Wait a while and try again
                                    DbAccessHelpers.MainDbWaitLazyWrite(500);
                                    // After the settings page and a 500 ms wait, the loop starts
                                    // its next allocation pass.
                                    break;
                                case DialogResult.No:
                                default:
                                    // Wait a while and try again
                                    DbAccessHelpers.MainDbWaitLazyWrite(500);
                                    break;
                            }
                        }
                        else
                        {
                            // Data errors not about the number range go to the caller unchanged.
                            throw;
                        }
                    }
                }
                catch (ErrorHandler.AbortException)
                {
                    // This break ends the for loop, not just the inner try.
                    fSave = false;
                    break;
                }
            }

            // True only when the pass that ended the loop saved successfully.
            return fSave;
        }

        /// <summary>
        /// Calls TestUniqueNumber with no number group, so a duplicate is reported without a
        /// dialog. The result is false for a unique number, false for a duplicate the user accepts
        /// with Yes, and true only for a duplicate refused with No.
        /// </summary>
        private bool CheckNumberExists(String Number)
        {
            return !TestUniqueNumber(null, Number) &&
                    DialogResult.No == MessageBox.Show(
                            string.Format("Die eingegebene Nummer existiert bereits.{0}{0}" +
                                          "Soll diese Nummer trotzdem benutzt werden?", Environment.NewLine),
                            "Hinweis", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Checks the number currently in the mask.
        /// </summary>
        private bool TestUniqueNumber(NumberGroupBase NGB)
        {
            return TestUniqueNumber(NGB, Stammdaten.Kundennummer);
        }

        private bool TestUniqueNumber(NumberGroupBase NGB, string Number)
        {
            // The lookup runs only in the two creation modes, NeuVonTemplate and NeuAlsKopie.
            // Every other mode returns true with no query.
            if (ConfigIdP == "NeuVonTemplate" || ConfigIdP == "NeuAlsKopie")
            {
                // Test for existing numbers
                if (Convert.ToBoolean(PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Create_KundenNr]) || !string.IsNullOrEmpty(Stammdaten.Kundennummer))
                {
                    // Doubles single quotes so the value stays inside the SQL string literal, for
                    // example O'Neil becomes O''Neil. A null number is searched as an empty
                    // string.
                    string escapedNumber = (Number ?? string.Empty).Replace("'", "''");
                    // Finds persons that are not deleted, have the same PersonTyp as the mask, and
                    // have this number in TPersonFremdZusaetze.
                    string cmd = string.Format("SELECT TPerson.Geloescht, TPerson.PersonTyp_FixedChoiceID, TPersonFremdZusaetze.Nummer " +
                                                "FROM TPerson INNER JOIN TPersonFremdZusaetze ON TPerson.PersonID = TPersonFremdZusaetze.PersonID " +
                                                "WHERE (((TPerson.Geloescht)=False) AND ((TPersonFremdZusaetze.Nummer)='{0}') AND ((TPerson.PersonTyp_FixedChoiceID)={1}))",
                                                escapedNumber, Stammdaten.PersonTyp_FixedChoiceID);
                    DataTable dsTest = new DataTable("dtTemp");
                    using (IDbAccessHelpers DBC = DbManager.CreateMainDbAccess("PD_TstUN"))
                    {
                        DBC.FillTable(dsTest, cmd);
                    }
                    if (dsTest != null && dsTest.Rows.Count > 0)
                    {
                        // With no number group, any match returns false without asking. Otherwise
                        // the user is asked, with No as the default button, and only Yes keeps the
                        // result true. The title gets "n " appended unless ConfigIdF is
                        // "Vertreter".
                        if (NGB == null || MessageBox.Show("Es gibt bereits einen " + base.PluginTitle + (ConfigIdF != "Vertreter" ? "n " : " ") + "mit der gleichen Kundennummer." + Environment.NewLine + Environment.NewLine + "Wollen Sie trotzdem speichern?", "Doppelter Datensatz", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes WorkingDataSet through the refresh service, then reads the saved primary key back
        /// into CtorID. It sets IsDirty from the outcome.
        /// </summary>
        private bool SaveWorkingDataSetImpl()
        {
            bool bSaved = true;

            // Ensure that touch timestamps get applied
            base.WorkingDataSet_IsInsideUpdate = true;
            base.ApplyTouchDate("TouchDate");

            try
            {
                // With no refresh service, bSaved stays true and nothing is written, yet IsDirty
                // is still cleared in finally.
                if (WorkingDataSet_RefreshService != null)
                {
                    // Set to false before the call, so an exception from UpdateDataSet reaches
                    // finally with false. That triggers the conflict handling and keeps the window
                    // dirty.
                    bSaved = false;
                    bSaved = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null);
                    // Later calls use CtorID, such as the window-history entry. It takes the key
                    // of the first row of the first table, so a new person picks up the ID the
                    // save gave it.
                    if (WorkingDataSet.Tables.Count > 0)
                        if (WorkingDataSet.Tables[0].Rows.Count > 0)
                            CtorID = new TypedTableTypedKey<TPerson, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
                }
            }
            finally
            {
                // Also runs when UpdateDataSet throws, before the exception leaves the method.
                if (!bSaved)
                    GUIHelpers.KonkurrenzSimpleHandling(this);


                // Both flags are reset even on exceptions, so the window never stays marked as
                // inside an update.
                base.IsDirty = !bSaved;
                base.WorkingDataSet_IsInsideUpdate = false;
            }

            return bSaved;
        }

        private void createWindowHistory_Person()
        {
            // With ConfigIdF "Kunde", the key reads "<CompanyId>.PersonDiskret.Bearbeiten+Kunde".
            string IDString = string.Format("{0}.PersonDiskret.{2}{3}{4}", base.PluginInit.CompanyId, base.PluginInit.PluginId, "Bearbeiten", "+", base.ConfigIdF);
            // The history entry keeps CtorID as its single constructor argument, so it should be
            // pushed after a save has set the ID.
            WindowHistoryPusher.Push(base.PluginInit, IDString, new object[1]
            {
                CtorID
            }, CreateDescription());
        }

        /// <summary>
        /// Builds "number, name" text and uses the company in place of the surname when a company
        /// is set. Kundennummer "1001", Firma "" and Nachname "Meier" give "1001, Meier". An empty
        /// number gives just the name.
        /// </summary>
        private string CreateDescription()
        {
            StringBuilder Description = new StringBuilder();
            try
            {
                Description.Append(this.Stammdaten.Kundennummer);
                if (this.Stammdaten.Kundennummer.Length > 0 && (this.Stammdaten.Nachname.Length > 0 || this.Stammdaten.Firma.Length > 0))
                    Description.Append(", ");
                if (this.Stammdaten.Firma.Length > 0)
                    Description.Append(this.Stammdaten.Firma);
                else
                    Description.Append(this.Stammdaten.Nachname);
            }
            catch
            {
                // Use what has been collected so far
            }
            // If a field throws part way, for example a null value, the text collected before that
            // point is returned.
            return Description.ToString();
        }

        #region Window State Handling

        /// <summary>
        /// Does nothing when the file is missing. It also does nothing when the file does not hold
        /// a PersonDiskretState, because the as cast then yields null.
        /// </summary>
        private void GetStoredState()
        {
            PersonDiskretState State = null;

            // Check whether there is a saved state
            if (File.Exists(StaticMementoPath))
            {
                State =
                    Memento.Deserializer.FromDisk(StaticMementoPath, false) as
                    PersonDiskretState;
            }

            // Update the GUI
            if (State != null)
            {
                AttachState(State);
            }
        }

        /// <summary>
        /// Restores the mask search layout and the vehicle grid layout from one saved state.
        /// </summary>
        private void AttachState(PersonDiskretState State)
        {
            Stammdaten.SetState(State.MaskSearchState);
            DGVFahrzeuge.SetState(State.ReifenGridState);
        }

        /// <summary>
        /// The path is the installation base, then the assembly's storage folder, then
        /// _StaticMementoName. It is static, so every instance of this window reads the same file.
        /// </summary>
        private static string StaticMementoPath
        {
            get
            {
                return Path.Combine(
                    Path.Combine(OfficeKitHelpers.GetInstallationBasePath(),
                        OfficeKitHelpers.GetAssemblyStorageFolder(typeof(PersonDiskret).Assembly)),
                    _StaticMementoName);
            }
        }

        private void SaveState()
        {
        }

        #endregion

        /// <summary>
        /// Business-layer events are paused before the base class disconnects the GUI. The matching
        /// resume is in WorkingDataSet_ConnectGUIAfterRefresh, so the two overrides must run as a
        /// pair.
        /// </summary>
        protected override object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            this.BL.SuspendEvents();

            return base.WorkingDataSet_DisconnectBeforeRefreshGUI();
        }

        protected override void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
            // The base class receives null, not the RestoreInfo given to this method. Events are
            // resumed only after the GUI is reconnected.
            base.WorkingDataSet_ConnectGUIAfterRefresh(null);

            this.BL.ResumeEvents();
            this.Refresh();
        }

        private void ZahlungsverkehrKontoToControlBinder_NewRowCreated(object sender, OKDetailBusinessObjectToControlBinder.NewRowCreatedEventArgs e)
        {
            // A newly created payment-account row gets the reference currency from global settings
            // as its default.
            DB_StandardWährung.ValueObject = (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_Waehrung);
        }

        private void LieferanschriftLeeren_Click(object sender, EventArgs e)
        {
            this.Lieferanschrift.Clear();
        }

        private void DatenAusRechnungsanschrift_Click(object sender, EventArgs e)
        {
            // Overwrites every delivery-address field with the billing value, including empty
            // ones.
            this.Lieferanschrift.LieferAnrede = this.Stammdaten.Anrede;
            this.Lieferanschrift.LieferTitel = this.Stammdaten.Titel;
            this.Lieferanschrift.LieferVorname = this.Stammdaten.Vorname;
            this.Lieferanschrift.LieferNachname = this.Stammdaten.Nachname;

            this.Lieferanschrift.LieferFirma = this.Stammdaten.Firma;
            this.Lieferanschrift.LieferZusatz1 = this.Stammdaten.Zusatz1;
            this.Lieferanschrift.LieferZusatz2 = this.Stammdaten.Zusatz2;

            this.Lieferanschrift.LieferStrasse = this.Stammdaten.Strasse;
            this.Lieferanschrift.LieferLand = this.Stammdaten.Land;
            this.Lieferanschrift.LieferPLZ = this.Stammdaten.PLZ;
            this.Lieferanschrift.LieferOrt = this.Stammdaten.Ort;
        }

        private void CreateAnrede_Click(object sender, EventArgs e)
        {
            // A stored correspondence salutation takes priority. Only when it is empty is one
            // built from Anrede, Titel and Nachname.
            if (string.IsNullOrEmpty(this.Stammdaten.AnredeInKorrespondenz))
            {
                this.Briefanrede.Text = OfficeKitHelpers.CreateBriefAnrede(this.Stammdaten.Anrede, this.Stammdaten.Titel, this.Stammdaten.Nachname, true);
            }
            else
            {
                this.Briefanrede.Text = this.Stammdaten.AnredeInKorrespondenz;
            }
        }

        private void InheritFromTel1_To_Tel2_Click(object sender, EventArgs e)
        {
            // With no Telefon1 text, neither the copy nor the focus change happens.
            if (!string.IsNullOrEmpty(this.Telefon1.Text))
            {
                this.Telefon2.Text = this.Telefon1.Text;

                if (this.Telefon2.CanFocus)
                {
                    this.Telefon2.Focus();

                    // Select the Number part of Telefon1 
                    string[] parts = this.Telefon1.Text.Split(' ');
                    // Selects the last space-separated part of the copied number. For "0711
                    // 123456" the length is 6 and the start is 11 minus 6, which is 5, so "123456"
                    // is selected for editing.
                    this.Telefon2.SelectionLength = parts[parts.Length - 1].Length;
                    this.Telefon2.SelectionStart = this.Telefon2.Text.Length - this.Telefon2.SelectionLength;
                }
            }
        }

        private void InheritFromTel1_To_Fax_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.Telefon1.Text))
            {
                this.Fax.Text = this.Telefon1.Text;

                if (this.Fax.CanFocus)
                {
                    this.Fax.Focus();

                    // Select the Number part of Telefon1 
                    string[] parts = this.Telefon1.Text.Split(' ');
                    // Same selection as for Telefon2. "0711 123456" leaves "123456" selected in
                    // Fax.
                    this.Fax.SelectionLength = parts[parts.Length - 1].Length;
                    this.Fax.SelectionStart = this.Fax.Text.Length - this.Fax.SelectionLength;
                }
            }
        }

        private void Zahlungsziel_EditButtonClick(object sender, EventArgs e)
        {
            using (TypedPrimaryKeyCallback<TVorgangZahlungsZiel_Choice, Int32> cbDlg = new TypedPrimaryKeyCallback<TVorgangZahlungsZiel_Choice, int>(this, -1))
            {
                // An empty column is sent as -1, so the picker opens without a preselected entry.
                int ztID = WorkingDataSet.Tables[TableName_Person].Rows[0]["VorgangZahlungsZiel_ChoiceID"] is DBNull ? -1 : Convert.ToInt16(WorkingDataSet.Tables[TableName_Person].Rows[0]["VorgangZahlungsZiel_ChoiceID"]);

                // Show Selector with current setting
                Zahlungsziel.SuspendChanges();
                // Changes are suspended while the modal picker runs and the list is reloaded. The
                // finally ensures they resume even if the dialog throws.
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Vorgang_Zahlungsziel", new object[]
                    {TableKeyCreator.CreateTypedTableKey(typeof (TVorgangZahlungsZiel_Choice), ztID),
                    cbDlg.CallBack });
                    // Reloads the choices so entries added or renamed in the settings dialog
                    // appear in the list.
                    ReloadFixedChoice(Zahlungsziel);
                }
                finally
                {
                    Zahlungsziel.ResumeChanges();
                }
                // -1 is the callback's starting value, so a returned -1 means no usable selection
                // and the row is left unchanged.
                if (cbDlg.ResultReceived)
                {
                    if (cbDlg.Result != -1)
                    {
                        // Ergebnis in die Tabelle schreiben
                        WorkingDataSet.Tables[TableName_Person].Rows[0]["VorgangZahlungsZiel_ChoiceID"] = cbDlg.Result;
                        // Die Auswahl zeigt das übernommene Ziel (unter Mono liest die Bindung die geänderte Zeile nicht von selbst nach).
                        Zahlungsziel.DataBindings["SelectedValue"].ReadValue();
                    }
                }
            }
        }

        private void Skonto_EditButtonClick(object sender, EventArgs e)
        {
            using (TypedPrimaryKeyCallback<TVorgangSkonto_Choice, Int32> cbDlg = new TypedPrimaryKeyCallback<TVorgangSkonto_Choice, int>(this, -1))
            {
                int ztID = WorkingDataSet.Tables[TableName_Person].Rows[0]["VorgangSkonto_ChoiceID"] is DBNull ? -1 : Convert.ToInt16(WorkingDataSet.Tables[TableName_Person].Rows[0]["VorgangSkonto_ChoiceID"]);

                // Show Selector with current setting
                Skonto.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Vorgang_Skonto", new object[]
                {TableKeyCreator.CreateTypedTableKey(typeof (TVorgangSkonto_Choice), ztID),
                    cbDlg.CallBack });
                    ReloadFixedChoice(Skonto);
                }
                finally
                {
                    Skonto.ResumeChanges();
                }
                if (cbDlg.ResultReceived)
                {
                    if (cbDlg.Result != -1)
                    {
                        // Ergebnis in die Tabelle schreiben
                        WorkingDataSet.Tables[TableName_Person].Rows[0]["VorgangSkonto_ChoiceID"] = cbDlg.Result;
                        // Rereads the bound value so the list shows the discount just written to
                        // the row.
                        Skonto.DataBindings["SelectedValue"].ReadValue();
                    }
                }
            }
        }

        private void GruppenEdit_Click(object sender, EventArgs e)
        {
            using (TypedPrimaryKeyCallback<TPersonGruppe_FixedChoice, Int32> cbDlg = new TypedPrimaryKeyCallback<TPersonGruppe_FixedChoice, int>(this, -1))
            {
                // Column 0 of the selected row is taken as the group ID. -1 means nothing is
                // selected.
                Int32 ZielId = -1;
                DataRowView drv = (DataRowView)Gruppen.SelectedItem;
                if (drv != null)
                    ZielId = (Int32)drv[0];

                // Show Selector with current setting
                GUIHelpers.ShowModalPlugin("KIT.Settings.Person_Gruppen", new object[]
                {TableKeyCreator.CreateTypedTableKey(typeof (TPersonGruppe_FixedChoice), ZielId),
                cbDlg.CallBack });
                if (cbDlg.ResultReceived)
                {
                    if (cbDlg.Result != -1)
                    {
                        // Die Liste liest die Gruppen neu, auch eine eben angelegte.
                        BindGruppen();
                        // Picks the item whose ID matches the returned group and both selects and
                        // checks it. The loop changes no other item's check state.
                        for (int i = 0; i < Gruppen.Items.Count; i++)
                        {
                            if ((int)((DataRowView)Gruppen.Items[i])[0] == cbDlg.Result)
                            {
                                Gruppen.SelectedIndex = i;
                                this.Gruppen.SetItemChecked(i, true);
                            }
                        }
                    }
                }
            }
        }
      
        private void Bewertung_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The rating's index picks the image at the same index in imgList.
            this.BewertungPicture.BackgroundImage = imgList.Images[Bewertung.SelectedIndex];
        }

        private void EMail_TextChanged(object sender, EventArgs e)
        {
            // Any change to the email field marks the window as needing a save.
            IsDirty = true;

            if (!string.IsNullOrEmpty(EMail.Text))
            {
                if (EMail.Text.Length > 6)
                {
                    if (!GUIHelpers.IsEmailValid(EMail.Text))
                    {
                        ErrProvider.SetError(EMail, "Bitte prüfen Sie die EMailadresse, da diese sehr wahrscheinlich noch nicht korrekt ist!");
                    }
                    else // email is fine
                    {
                        ErrProvider.SetError(EMail, string.Empty);
                    }
                }
            }
            else
            {
                // Clearing the field also clears any email error.
                ErrProvider.SetError(EMail, string.Empty);
            }
        }
    }
}
