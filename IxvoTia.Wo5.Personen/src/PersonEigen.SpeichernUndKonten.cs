/*
 * Backs the own-company person form when it closes, and handles editing of its bank accounts.
 * OnValidateOnExit can cancel closing: on OK it checks the name or company, the e-mail address and
 * the test print after a logo insert; otherwise it asks whether unsaved changes should be dropped.
 * OnSaveOnExit saves through SaveDataImp. For new copies or template records it then creates
 * number ranges. It clears references to deleted accounts, reports the chosen account and person
 * key to the callbacks, and releases the refresh service. Account rows and their single child row
 * from the KontoZusaetze relation are copied into and out of the PersonEigenKontoIntern dialog.
 * The KontoDeleted flag carries an account deletion over to the save step.
 */
#region Using
using System;
using System.Data;
using System.Text;
using System.Data.Common;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Shared;

#endregion

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonEigen : Wo5MaskOnlyInputWindow
    {
        #region event release
        /// <summary>
        /// Does nothing if closing is already cancelled. With OK, the configuration
        /// "Grundeinstellung" skips every check. Otherwise a missing name and company, or an SMTP
        /// server without an e-mail address, shows a message, focuses the field and cancels
        /// closing. With any other dialog result, the user is only asked when the form is dirty.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }

            // One builder serves every message here, so it has to be emptied before it is reused
            // for a second text.
            StringBuilder sbKITMsgBoxText = new StringBuilder();

            if (this.DialogResult == DialogResult.OK)
            {
                if (this.ConfigIdP == ("Grundeinstellung"))
                {
                    return;
                }

                // Both values must be missing to fail. A record with only a company or only a last
                // name passes.
                if (string.IsNullOrEmpty(this.Stammdaten.Nachname) && string.IsNullOrEmpty(this.Stammdaten.Firma))
                {
                    sbKITMsgBoxText.Append("Damit ein eigener Datensatz");
                    sbKITMsgBoxText.Append(" gespeichert werden kann muß mindestens der Nachname oder die Firmenbezeichnung eingegeben werden");

                    MessageBox.Show(sbKITMsgBoxText.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    OkNavigatorContent.SelectedPage = PageAllgemein;
                    Control ctrl = null;

                    // TabControlTranslator maps the bound field to the control to focus. When it
                    // returns null, the first needed control on the general page gets the focus
                    // instead.
                    ctrl = GUIHelpers.TabControlTranslator(Stammdaten._Nachname);

                    if (ctrl != null)
                    {
                        ctrl.Focus();
                    }
                    else
                    {
                        this.FocusFirstNeededControl(OkNavigatorContent.SelectedPage.Name);
                    }

                    e.Cancel = true;
                    return;
                }

                // Answering Yes cancels closing and prints, and the method then goes on to the
                // SMTP check. The form stays open after the print. Answering No lets closing
                // continue.
                if (TestdruckAfterLogoInsertNeeded)
                {
                    sbKITMsgBoxText.Append("Nach dem Einfügen eines neuen Logos sollten Sie einen Testausdruck ausführen.");
                    sbKITMsgBoxText.Append(Environment.NewLine);
                    sbKITMsgBoxText.Append(Environment.NewLine);
                    sbKITMsgBoxText.Append("Soll der Testdruck jetzt ausgeführt werden?");

                    if (MessageBox.Show(sbKITMsgBoxText.ToString(), "Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        e.Cancel = true;
                        CmdPrint_Execute(null, EventArgs.Empty); //Schon vor dem Speichern drucken, weil Speicherung auch abbrechen kann
                    }
                }

                if (!string.IsNullOrEmpty(this.SmtpServer.Text) && string.IsNullOrEmpty(this.EMail.Text))
                {
                    // Clears the logo question that may still be in the builder from the step
                    // above. Without this, the two texts would be joined.
                    sbKITMsgBoxText.Length = 0;
                    sbKITMsgBoxText.Append("Für die Interneteinrichtung muß eine gültige EMailadresse angegeben werden.");

                    MessageBox.Show(sbKITMsgBoxText.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    OkNavigatorContent.SelectedPage = PageAllgemein;
                    Control ctrl = null;

                    ctrl = GUIHelpers.TabControlTranslator(this.EMail);

                    if (ctrl != null)
                    {
                        ctrl.Focus();
                    }
                    else
                    {
                        this.FocusFirstNeededControl(OkNavigatorContent.SelectedPage.Name);
                    }

                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // The default button is Button2 (No), so pressing Enter keeps the form open. Only
                // an explicit Yes discards the changes.
                if (this.IsDirty)
                {
                    sbKITMsgBoxText.Append("Es sind Änderungen in den eigenen Daten gemacht worden, die noch nicht gespeichert wurden.");
                    sbKITMsgBoxText.Append(Environment.NewLine);
                    sbKITMsgBoxText.Append(Environment.NewLine);
                    sbKITMsgBoxText.Append("Wollen Sie wirklich abbrechen?");

                    if (MessageBox.Show(sbKITMsgBoxText.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Saves only when closing is not cancelled, the result is OK and a data set exists. The
        /// later block, which releases the service and reports the person key, runs whenever
        /// closing goes ahead, including on Cancel.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);

            if (!e.Cancel && this.DialogResult == DialogResult.OK && this.WorkingDataSet != null)
            {
                // Copies the extra SMTP fields into the data set first, so that edits made only
                // there count for HasChanges below.
                UpdateDbFromExtraSmtpFields();

                //test auf Änderung
                if (WorkingDataSet.HasChanges())
                {
                    // A failed save cancels closing, so the form stays open with its data still
                    // dirty.
                    e.Cancel = !SaveDataImp();

                    // After an account was deleted, payment transactions whose own-account ID no
                    // longer exists in TZahlungsverkehrKonto are set to Null. This uses a separate
                    // main database access.
                    if (KontoDeleted)
                    {
                        using (var dbAccess = DbManager.CreateMainDbAccess("PEig_exit"))
                        {
                            StringBuilder sb = new StringBuilder();

                            sb.Append("UPDATE TZahlungsverkehrVorgang SET TZahlungsverkehrVorgang.ZahlungsverkehrKontoID_Eigen = Null ");
                            sb.Append("WHERE (((TZahlungsverkehrVorgang.ZahlungsverkehrKontoID_Eigen) Not In (Select ZahlungsverkehrKontoID From TZahlungsverkehrKonto)));");

                            dbAccess.ExecuteQueryExt(sb.ToString());
                        }
                    }
                }

                // Reports the ZahlungsverkehrKontoID of the selected list entry. With no selection
                // (index -1), nothing is sent.
                if ((PrimaryKontoKeyCallback != null) && (this.Konten.SelectedIndex > -1))
                {
                    PrimaryKontoKeyCallback.SendMessage((int)((DataRowView)(this.Konten).Items[(this.Konten).SelectedIndex]).Row[FieldName_ZahlungsverkehrKontoID]);
                }
            }

            //Wenn das Formular geschlossen werden soll dann die Referenz auf das Servoce löschen
            if (!e.Cancel)
            {
                // The service is disposed and set to null only when the form really closes. A
                // cancelled close keeps it for the next save attempt.
                if (WorkingDataSet_RefreshService != null)
                {
                    WorkingDataSet_RefreshService.Dispose();
                    WorkingDataSet_RefreshService = null;
                }

                // The person key is read from the first primary key column of the first row in the
                // first table.
                if (this.NewPersonID_Callback != null && WorkingDataSet != null
                    && WorkingDataSet.Tables[0].Rows.Count > 0)
                {
                    this.NewPersonID_Callback.SendMessage(
                        new TypedTableTypedKey<TPerson, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0].ColumnName]));
                }
            }
        }

        /// <summary>
        /// Returns true only if UpdateDataSet succeeds. Without a refresh service, the result stays
        /// false. WorkingDataSet_IsInsideUpdate is true for the whole update and is reset in
        /// finally, even when an exception is thrown.
        /// </summary>
        private bool SaveDataImp()
        {
            bool ret = false;
            base.WorkingDataSet_IsInsideUpdate = true;

            try
            {
                if (WorkingDataSet_RefreshService != null)
                {
                    // The time returned by this call is passed again below, so changed account
                    // rows get the same touch date as the person.
                    DateTime SaveTimeTouchdate = ApplyTouchDate("TouchDate");

                    DataTable dt = WorkingDataSet.Tables["TZahlungsverkehrKonto"];

                    if (dt.Columns.Contains("TouchDate"))
                    {
                        // With no filter and no sort, this returns only added rows and current
                        // versions of modified rows. Deleted and unchanged rows get no touch date.
                        DataRow[] NewOrModifiedEmployees = dt.Select(null, null, DataViewRowState.Added | DataViewRowState.ModifiedCurrent);

                        ApplyTouchDate("TouchDate", SaveTimeTouchdate, NewOrModifiedEmployees);
                    }

                    DataRow dr = WorkingDataSet.Tables[0].Rows[0];
                    object o = dr["PersonEigenHistorieID"];

                    // A DBNull value stays as it is. Only an integer history ID is cleared.
                    if (o is int) //Neue Datensätze erst Beim nächsten Personenstatuswechsel speichern.
                    {
                        dr["PersonEigenHistorieID"] = DBNull.Value;
                    }

                    ret = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet);

                    if ((WorkingDataSet.Tables.Count > 0) && (WorkingDataSet.Tables[0].Rows.Count > 0))
                    {
                        // Reloads CtorID from the saved row, so a newly inserted person has its
                        // database key before the number ranges use it.
                        this.CtorID = new TypedTableTypedKey<TPerson, int>((int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0].ColumnName]);
                    }
                }

                if (ret)
                {
                    // Number ranges are created only after a successful save, and only for the
                    // configurations "NeuAlsKopie" and "NeuVonTemplate".
                    if (ConfigIdP == ("NeuAlsKopie") || ConfigIdP == ("NeuVonTemplate"))
                    {
                        CreateKorrespondingVorgangNummernKreis((int)this.CtorID.Key);
                        CreateKorrespondingPersonNummernKreis((int)this.CtorID.Key);
                    }
                }
            }
            finally
            {
                // Any failure, including an exception, leaves ret false. KonkurrenzSimpleHandling
                // is then called and the form stays dirty. Success clears IsDirty.
                if (!ret)
                {
                    GUIHelpers.KonkurrenzSimpleHandling(this);
                }

                base.IsDirty = !ret;
                base.WorkingDataSet_IsInsideUpdate = false;
            }

            return ret;
        }
        #endregion

        #region Nummernkreise automatisch anlegen
        /// <summary>
        /// Adds seven document number ranges for the given person. Each row follows the select's
        /// column order, for example for Lieferschein: PersonID, type 1, coding type 2, Start 0,
        /// Aktuell 0, Maximum 100000, increment 1, prefix "L_", date format "yy/MM", number format
        /// "00", not editable. The type IDs go 1, 3, 7, 11, 15, 19, 23.
        /// </summary>
        private void CreateKorrespondingVorgangNummernKreis(int NewPersonID_Eigen)
        {
            using (IDbAccessHelpers dbAccess = DbManager.CreateMainDbAccess("PEig_cVgNumKr"))
            {
                DataTable dtInsert = new DataTable("tempTable");

                // The WHERE VorgangNummerID=-1 select fills dtInsert with the column layout of
                // TVorgangNummer. The rows loaded below follow that column order.
                dbAccess.FillTable(dtInsert, "SELECT PersonID, VorgangTyp_FixedChoiceID, NummerKodierungTyp_FixedChoiceID, Start, Aktuell, Maximum, IncrementValue, PraeFix, DateFormat, NummerFormat, Editierbar FROM TVorgangNummer WHERE VorgangNummerID=-1");

                // LoadDataRow with false does not accept the changes, so each loaded row stays in
                // the Added state for the update below.
                dtInsert.BeginLoadData();

                //Lieferschein
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 1, 2, 0, 0, 100000, 1, "L_", "yy/MM", "00", false }, false);

                //Angebot
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 3, 2, 0, 0, 100000, 1, "An_", "yy/MM", "00", false }, false);

                //Auftragsbestätigung
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 7, 2, 0, 0, 100000, 1, "Au_", "yy/MM", "00", false }, false);

                //Rechnung
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 11, 2, 0, 0, 100000, 1, "R_", "yy/MM", "00", false }, false);

                //Gutschrift
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 15, 2, 0, 0, 100000, 1, "G_", "yy/MM", "00", false }, false);

                //Bestellung
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 19, 2, 0, 0, 100000, 1, "B_", "yy/MM", "00", false }, false);

                //Kassenbuch
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 23, 2, 0, 0, 100000, 1, "K_", "yy/MM", "00", false }, false);

                dtInsert.EndLoadData();

                // Passes the table, whose loaded rows are all Added, to UpdateDataTable with a
                // select over the same columns, without the -1 filter.
                dbAccess.UpdateDataTable(dtInsert, "SELECT PersonID, VorgangTyp_FixedChoiceID, NummerKodierungTyp_FixedChoiceID, Start, Aktuell, Maximum, IncrementValue, PraeFix, DateFormat, NummerFormat, Editierbar FROM TVorgangNummer");
            }
        }

        /// <summary>
        /// Adds three person number ranges for the given person: customer "K_" with type 1,
        /// supplier "L_" with type 3 and "V_" with type 5. Each starts at 0, has a maximum of
        /// 100000 and the number format "0000".
        /// </summary>
        private void CreateKorrespondingPersonNummernKreis(int NewPersonID_Eigen)
        {
            using (IDbAccessHelpers dbAccess = DbManager.CreateMainDbAccess("PEig_cPNumKr"))
            {
                DataTable dtInsert = new DataTable("tempTable");

                // As above, the -1 select gives dtInsert the columns of TPersonNummer in the order
                // used by the rows below.
                dbAccess.FillTable(dtInsert, "SELECT PersonID, Start, Aktuell, Maximum, IncrementValue, PraeFix, NummerFormat, PersonTyp_FixedChoiceID FROM TPersonNummer WHERE PersonNummerID=-1");

                dtInsert.BeginLoadData();

                //Kunde Precode
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 0, 0, 100000, 1, "K_", "0000", 1 }, false);

                //Lieferant Precode
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 0, 0, 100000, 1, "L_", "0000", 3 }, false);

                //Vermittler Precode
                dtInsert.LoadDataRow(new object[] { NewPersonID_Eigen, 0, 0, 100000, 1, "V_", "0000", 5 }, false);

                dtInsert.EndLoadData();

                dbAccess.UpdateDataTable(dtInsert, "SELECT PersonID, Start, Aktuell, Maximum, IncrementValue, PraeFix, NummerFormat, PersonTyp_FixedChoiceID FROM TPersonNummer");
            }
        }
        #endregion

        #region DatenverbindungsAllgemeines
        /// <summary>
        /// Searches the account list linearly for the given ZahlungsverkehrKontoID. No match, or an
        /// empty list, returns 0 rather than -1. Example: IDs [12, 40, 7] and key 40 give 1; key 99
        /// gives 0.
        /// </summary>
        private int GetListIndexFromCallingPrimaryKey(int CallingPrimaryKey)
        {
            for (int i = 0; i < (this.Konten).Items.Count; i++)
            {
                if ((int)((DataRowView)this.Konten.Items[i]).Row[FieldName_ZahlungsverkehrKontoID] == CallingPrimaryKey)
                {
                    return i;
                }
            }
            return 0;
        }
        #endregion

        #region Konto
        #region Events
        /// <summary>
        /// Needs a selection and an explicit Yes, with No as the default button. The standard flag
        /// is read before deleting, because the deletion changes the selected row.
        /// </summary>
        private void BtnKontoDelete_Click(object sender, EventArgs e)
        {
            if ((this.Konten).SelectedIndex < 0)
            {
                return;
            }

            if (MessageBox.Show("Soll das ausgewählte Konto wirklich gelöscht werden?",
                "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            //Falls Standard dann später Standardkennung von andrem übernehmen

            bool _ChIsStandard = (this.ChIsStandard).Checked;

            DataRow dr = ((DataRowView)(this.Konten).SelectedItem).Row;

            // Child rows of the KontoZusaetze relation are deleted before their parent account
            // row.
            DataRow[] drArr = dr.GetChildRows(DataRelation_KontoZusaetze);

            if (drArr.Length > 0)
            {
                foreach (DataRow drSub in drArr)
                {
                    drSub.Delete();
                }
            }

            dr.Delete();
            base.IsDirty = true;
            // KontoDeleted makes OnSaveOnExit clear references to the removed account in
            // TZahlungsverkehrVorgang.
            KontoDeleted = true;

            UpdateGUI_ChIsStandard();

            // If the deleted account was the standard one and other accounts remain, the standard
            // box is set and its click handler runs. The standard flag then moves to the entry
            // that is now selected.
            if (_ChIsStandard)
            {
                if ((this.Konten).Items.Count > 0)
                {
                    (this.ChIsStandard).Checked = true;
                    ChIsStandard_Click(null, null);
                }
            }

            Konten_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// A left double-click acts like the edit button.
        /// </summary>
        private void Konten_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                BtnKontoEdit_Click(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Loads the selected row into the dialog. Only Yes or OK write the values back and mark
        /// the form dirty. Any other result leaves the row untouched.
        /// </summary>
        private void BtnKontoEdit_Click(object sender, EventArgs e)
        {
            if (this.Konten.SelectedIndex < 0) return;

            DataRow dr = ((DataRowView)this.Konten.SelectedItem).Row;

            using (PersonEigenKontoIntern frm = new PersonEigenKontoIntern())
            {
                frm.Initialize(this.PluginInit, this.ObjectBag);

                EigenKonto_FillFromRow(frm, dr);
                switch (frm.ShowDialog(this))
                {
                    case DialogResult.Yes: //neues Konto einfügen
                    case DialogResult.OK:

                        EigenKonto_PushIntoRow(frm, dr);

                        Konten_SelectedIndexChanged(null, null);

                        IsDirty = true;

                        UpdateGUI_ChIsStandard();
                        break;
                }
            }
        }

        /// <summary>
        /// The new row is written only if the dialog returns Yes or OK. EigenKonto_PushIntoRow adds
        /// it to the table only while it is still Detached. The text key "70" is preset for new
        /// accounts.
        /// </summary>
        private void BtnKontoNew_Click(object sender, EventArgs e)
        {
            DataRow dr = DataTableInBindingSourceTools.CreateNewShownDataRow((BindingSource)this.Konten.DataSource);

            using (PersonEigenKontoIntern frm = new PersonEigenKontoIntern())
            {
                frm.Initialize(this.PluginInit, this.ObjectBag);

                frm.ScheckeinreicherTextSchluessel = "70";

                switch (frm.ShowDialog(this))
                {
                    case DialogResult.Yes: //neues Konto einfügen
                    case DialogResult.OK:

                        // Counted before the push, because afterwards the list already holds the
                        // new row. The first account of a person becomes the standard account.
                        bool IsInitStandard = (this.Konten).Items.Count == 0;

                        string NewAccData =  EigenKonto_PushIntoRow(frm, dr);

                        if (IsInitStandard)
                        {
                            (this.ChIsStandard).Checked = true;
                            ChIsStandard_Click(null, null);
                        }

                        Konten_SelectedIndexChanged(null, null);

                        // Selects the entry whose description equals the one just entered. If
                        // several match, the last one wins. With no match, the selection is
                        // unchanged.
                        for (int i = 0; i < (this.Konten).Items.Count; i++)
                        {
                            if ((string)((DataRowView)(this.Konten).Items[i])[ColumnName_Bezeichnung] == NewAccData)
                            {
                                (this.Konten).SelectedIndex = i;
                            }
                        }

                        IsDirty = true;

                        UpdateGUI_ChIsStandard();
                        break;
                }
            }
        }
        #endregion

        #region Konto - allgemein

        #region Pappe und "Buch-/ Programinterne Daten holen
        // Minische "Hilfbits"
        private string EigenKonto_PushIntoRow(PersonEigenKontoIntern EKI, DataRow Row)
        {
            // Writes the dialog values into the account row and returns the description, which the
            // caller uses to find the row again. A row that is not Detached already belongs to the
            // table and may have a child row. A detached new row gets account type 1 and the
            // reference currency. HasSubValue is true when either cheque field is non-empty.
            DataColumnParser.ColumnMappingDictionary d = DataColumnParser.GetMappingDictionary(Row.Table);

            bool UseSubTable = Row.RowState != DataRowState.Detached;

            bool HasSubValue = (!string.IsNullOrEmpty(EKI.ScheckeinreicherTextSchluessel)) ||
                (!string.IsNullOrEmpty(EKI.VSchecknummer));

            Row[d[ColumnName_Inhaber]] = EKI.Inhaber;
            Row[d[ColumnName_Bank]] = EKI.Bank;
            Row[d[ColumnName_Bezeichnung]] = EKI.Beschreibung;
            Row[d[ColumnName_BLZ]] = EKI.BLZ;
            Row[d[ColumnName_Konto]] = EKI.Kontonummer;
            Row[d[ColumnName_IBAN]] = EKI.IBAN;
            Row[d[ColumnName_BIC]] = EKI.BIC;
            if (!UseSubTable)
            {
                Row[d["ZahlungsverkehrKontoTyp"]] = 1;
                Row[d[ColumnName_Waehrung]] = SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_Waehrung);
            }

            // An existing child row is reused. A new one is created only when there are cheque
            // values, and it is linked through the relation's first parent and child column.
            if (UseSubTable || HasSubValue)
            {
                DataRow SubRow = null;

                if (UseSubTable)
                {
                    DataRow[] SubRows = Row.GetChildRows(DataRelation_KontoZusaetze);

                    if (SubRows.Length > 0)
                    {
                        SubRow = SubRows[0];
                    }
                }


                if ((SubRow == null) && HasSubValue)
                {
                    DataRelation rel = Row.Table.ChildRelations[DataRelation_KontoZusaetze];

                    SubRow = rel.ChildTable.NewRow();
                    SubRow[rel.ChildColumns[0]] = Row[rel.ParentColumns[0]];
                }

                // The parent is added to its table before the child row, so the child's relation
                // finds its parent.
                if (Row.RowState == DataRowState.Detached)
                {
                    Row.Table.Rows.Add(Row);
                }

                if (SubRow != null)
                {
                    DataColumnParser.ColumnMappingDictionary e = DataColumnParser.GetMappingDictionary(SubRow.Table);

                    // A child row created since the last save, and now without values, is removed
                    // by Delete. An older child row with empty values is kept and overwritten with
                    // empty strings.
                    if (!HasSubValue && SubRow.RowState == DataRowState.Added)
                    {
                        //Falls zuvor was angelegt zurückholen
                        SubRow.Delete();
                    }
                    else
                    {
                        if (SubRow != null)
                        {
                            SubRow[e[ColumnName_VScheckNr]] = EKI.VSchecknummer;
                            SubRow[e[ColumnName_TxtSchluessel]] = EKI.ScheckeinreicherTextSchluessel;

                            // A new child row is added to its table only after its fields are set.
                            if (SubRow.RowState == DataRowState.Detached)
                            {
                                SubRow.Table.Rows.Add(SubRow);
                            }
                        }
                    }
                }
            }
            else
            {
                // Without any child handling, only a new parent row still has to be added to the
                // table.
                if (Row.RowState == DataRowState.Detached)
                {
                    Row.Table.Rows.Add(Row);
                }
            }

            return EKI.Beschreibung;
        }

        /// <summary>
        /// Copies the row into the dialog using ToString, so DBNull values become empty strings.
        /// The cheque fields are set only when a child row exists; otherwise the dialog keeps its
        /// own values.
        /// </summary>
        private void EigenKonto_FillFromRow(PersonEigenKontoIntern EKI, DataRow Row)
        {
            DataColumnParser.ColumnMappingDictionary d = DataColumnParser.GetMappingDictionary(Row.Table);

            EKI.Inhaber = Row[d[ColumnName_Inhaber]].ToString();
            EKI.Bank = Row[d[ColumnName_Bank]].ToString();
            EKI.Beschreibung = Row[d[ColumnName_Bezeichnung]].ToString();
            EKI.BLZ = Row[d[ColumnName_BLZ]].ToString();
            EKI.Kontonummer = Row[d[ColumnName_Konto]].ToString();
            EKI.IBAN = Row[d[ColumnName_IBAN]].ToString();
            EKI.BIC = Row[d[ColumnName_BIC]].ToString();

            DataRow[] SubRows = Row.GetChildRows(DataRelation_KontoZusaetze);

            if (SubRows.Length > 0)
            {
                DataColumnParser.ColumnMappingDictionary f = DataColumnParser.GetMappingDictionary(SubRows[0].Table);

                EKI.VSchecknummer = SubRows[0][f[ColumnName_VScheckNr]].ToString();
                EKI.ScheckeinreicherTextSchluessel = SubRows[0][f[ColumnName_TxtSchluessel]].ToString();
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
