/*
 * Handles what the settings window does when it closes and supports its currency grid. When the
 * window is closed with OK, the base save runs first. Then the primary key of the selected grid
 * row goes back through an optional callback, and certain configurations write their bound data
 * set to the database. Three of them also write global settings. A separate command makes the
 * selected row's currency the standard one. The grid then shows an icon next to the row whose key
 * equals the reference currency setting. Closing the form disposes the database helper and the
 * refresh service it holds.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Runs in order: base save, key callback, table write, then settings write. A failed table
        /// write cancels the close and returns, so the later steps for that configuration are
        /// skipped.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // The guard tests ConfigIdP, while every switch below tests ConfigId. When ConfigIdP
            // is "Grundeinstellung", nothing in this method runs, not even the base save.
            if (ConfigIdP != "Grundeinstellung")
            {
                base.OnSaveOnExit(e);
                // Continues only when the base save left the close uncancelled and the user chose
                // OK. A Cancel result or a cancelled base save skips the callback and all writes.
                if ((e.Cancel == false) && (this.DialogResult == DialogResult.OK))
                {
                    // The callback is optional. Without it no key is sent, but the database and
                    // settings writes below still run.
                    if (this.PrimaryKeyCallback != null)
                    {
                        // DataAvailable is checked on the grid's binding source. With no data the
                        // else branch sends -1 in place of a key.
                        if(DataTableInBindingSourceTools.DataAvailable((BindingSource)DGV_Details.DataSource))
                        {
                            // Each case reads the current row's primary key, typed by the table
                            // class that matches the configuration. A ConfigId with no case here
                            // sends nothing, even when rows exist.
                            switch (ConfigId)
                            {
                                case "Vorgang_Versandart":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangVersandArt_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_Bestellart":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangBestellArt_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_Zahlungsart":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangZahlungsArt_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_Kopftext":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangKopfText_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_Fusstext":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangFussText_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_Zahlungsziel":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangZahlungsZiel_Choice>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_Skonto":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangSkonto_Choice>(this.DGV_Details).Key);
                                    break;
                                // Both surcharge/deduction configurations read their key through
                                // the same table type.
                                case "Vorgang_ZuschlagAbzugVRB":
                                case "Vorgang_ZuschlagAbzugNRB":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangZuschlagAbzugArt_LookUp>(this.DGV_Details).Key);
                                break;
                                case "Vorgang_EingangKonto":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangEingangKonto_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Vorgang_EingangRG":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TVorgangEingangGegenstand_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Artikel_MWSt":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TArtikelMWSt_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Artikel_Einheit":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TArtikelEinheit_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Artikel_Gruppen":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TArtikelGruppe_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Artikel_Lagerort":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TLagerOrt_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Fahrzeug_Hersteller":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TFahrzeugHersteller_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Fahrzeug_Modellbezeichnung":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TFahrzeugModellbezeichnung_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Reifen_Hersteller":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TReifenHersteller_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Reifen_Typ":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TReifenTyp_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Person_Gruppen":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TPersonGruppe_FixedChoice>(this.DGV_Details).Key);
                                    break;
                                case "Person_Anrede":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TPersonAnrede_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Person_Titel":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TPersonTitel_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Person_Land":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TPersonLand_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Kassenbuch_Verwendungszweck":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TKassenBuchVerwendung_LookUp>(this.DGV_Details).Key);
                                    break;
                                case "Kassenbuch_Konto":
                                    this.PrimaryKeyCallback.SendMessage(Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TKassenBuchKonto_LookUp>(this.DGV_Details).Key);
                                break;
                            }
                        }
                        else
                        {
                            // -1 tells the receiver that no row was available to pick.
                            this.PrimaryKeyCallback.SendMessage(-1);
                        }
                    }

                    // This runs after the key has been sent. If the write below fails, the close
                    // is cancelled even though the callback already has the key.
                    switch (ConfigId)
                    {
                        case "Vorgang_Waehrung":
                        {

                            // Assumes the binding source's DataSource is a
                            // FastSerializableDataSet; the cast throws otherwise. UpdateDataSet
                            // returning false is the only failure signal handled here.
                            if (this.ObjectBag.DataBaseManager.UpdateDataSet(
                                (FastSerializableDataSet)((BindingSource)DGV_Details.DataSource).DataSource) == false)
                            {
                                MessageBox.Show(
                                    "Es ist ein Fehler beim schreiben der Daten in die Datenbank aufgetreten!",
                                    "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                // Cancelling keeps the window open with its edits. The return
                                // skips the settings write below.
                                e.Cancel = true;
                                return;
                            }

                            // Calls the wait on pending writes with 500 before the stored
                            // reference currency is read. That value is cast straight to int, so
                            // the setting must hold a boxed int or the cast throws.
                            DbAccessHelpers.MainDbWaitLazyWrite(500);
                            SettingsManagerHelpers.SetStandardWaehrung(this.ObjectBag.ConfiguratonManager,
                                (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_Waehrung));
                        }
                            break;
                        case "Artikel_Preisgruppen":
                        {
                            if (this.ObjectBag.DataBaseManager.UpdateDataSet(
                                    (FastSerializableDataSet)((BindingSource)DGV_Details.DataSource).DataSource) == false)
                            {
                                MessageBox.Show(
                                    "Es ist ein Fehler beim schreiben der Daten in die Datenbank aufgetreten!",
                                    "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                e.Cancel = true;
                                return;
                            }

                            // After the price groups are saved, the person price group names are
                            // overwritten with the article price group names. Rows are joined on
                            // equal IDs, for example person group 2 takes the name of article
                            // group 2. Person groups with no matching article ID keep their names.
                            using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("OnSaOnExit"))
                            {
                                db.ExecuteQueryExt("UPDATE TPersonPreisGruppe_FixedChoice INNER JOIN TArtikelPreisGruppe_FixedChoice ON TPersonPreisGruppe_FixedChoice.PersonPreisGruppe_FixedChoiceID = TArtikelPreisGruppe_FixedChoice.ArtikelPreisGruppe_FixedChoiceID SET TPersonPreisGruppe_FixedChoice.Bezeichnung = [TArtikelPreisGruppe_FixedChoice].[Bezeichnung];");
                            }
                            break;
                        }
                        // These three configurations only save their table. The customer number
                        // configuration additionally writes options in the next switch.
                        case "Vorgang_Vorgangsnummern":
                        case "Vorgang_Typ":
                        case "Person_Kundennummern":
                        {
                            // Here too a failed write cancels the close and returns at once, so for
                            // the customer number scheme the option settings further down are not
                            // written when the table save failed.
                            if (this.ObjectBag.DataBaseManager.UpdateDataSet(
                                    (FastSerializableDataSet)((BindingSource)DGV_Details.DataSource).DataSource) == false)
                            {
                                MessageBox.Show(
                                    "Es ist ein Fehler beim schreiben der Daten in die Datenbank aufgetreten!",
                                    "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                e.Cancel = true;
                                return;
                            }
                            break;
                        }
                    }

                    // Both stay unset unless one of the three cases below fills them. Every other
                    // configuration writes no global settings.
                    KeyValuePair<SettingsManager.GlobalSetting, object>[] newSettings = null;
                    bool writeSettings = false;

                    switch (ConfigId)
                    {
                     
                        // Stores the two checkbox states: whether customer numbers are generated
                        // automatically and whether addresses use the customer number. This is
                        // reached only if the table save above succeeded.
                        case "Person_Kundennummern":
                            {
                                    newSettings =
                                    new[]
                                 {
                                        new KeyValuePair<SettingsManager.GlobalSetting, object>(SettingsManager.GlobalSetting.Create_KundenNr,OpAutomatic.Checked),
                                        new KeyValuePair<SettingsManager.GlobalSetting,object>(SettingsManager.GlobalSetting.Anschrift_UseKundennummer, OpMitKNr.Checked)
                                    };
                                    writeSettings = true;
                            }
                                break;
                        case "Netzwerk":
                            {
                                // The lazy publish mode is the default. Ticking the
                                // no-automatic-refresh option is the only way to switch to the
                                // no-publish mode.
                                SettingsManager.SettingsRefreshMode refreshMode = SettingsManager.SettingsRefreshMode.LazyNetworkPublish;

                                if (this.OpNoAutomaticRefresh.Checked)
                                {
                                    refreshMode = SettingsManager.SettingsRefreshMode.NoNetworkPublish;
                                }

                                // The refresh interval is stored in seconds as an int, cast from
                                // the control's Value.
                                newSettings =
                                    new[]
                                 {
                                        new KeyValuePair<SettingsManager.GlobalSetting, object>(SettingsManager.GlobalSetting.SettingsRefreshMode,refreshMode),
                                        new KeyValuePair<SettingsManager.GlobalSetting,object>(SettingsManager.GlobalSetting.SettingsRefreshRateInSeconds, (int)AktualisierungsIntervall.Value)
                                    };
                                writeSettings = true;
                            }
                            break;
                        case "Sucheinstellungen":
          
                            // Writes the search auto-open flag, the search row limit, the window
                            // row limit and whether that window limit is applied.
                            newSettings =
                                 new[]
                                 {
                                        new KeyValuePair<SettingsManager.GlobalSetting, object>(SettingsManager.GlobalSetting.Search_AutoOpen,this.OpStandard.Checked),
                                        new KeyValuePair<SettingsManager.GlobalSetting,object>(SettingsManager.GlobalSetting.Search_MaxDataCount, (int)MaxDataSuche.Value),
                                        new KeyValuePair<SettingsManager.GlobalSetting,object>(SettingsManager.GlobalSetting.DbMananger_MaxDataCount, (int)MaxDataFenster.Value),
                                        new KeyValuePair<SettingsManager.GlobalSetting,object>(SettingsManager.GlobalSetting.DbMananger_UseMaxDataCount, this.chUseMaxCount.Checked)
                                    };
                            writeSettings = true;

                            break;

                    }

                    // Writes only when a case set the flag, a configuration manager exists and an
                    // array was built. A failed write only shows a message; the close is not
                    // cancelled, so the window still closes.
                    if (writeSettings && this.ObjectBag.ConfiguratonManager != null && newSettings != null
                        && !this.ObjectBag.ConfiguratonManager.SetSettings(newSettings))
                    {
                        MessageBox.Show(this, "Das Setzen der Einstellungen ist fehlgeschlagen!", "Einstellungen",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }

            }
        }

        /// <summary>
        /// Makes the selected row's currency the standard. The row's ID, symbol and abbreviation
        /// are passed to the settings helper.
        /// </summary>
        private void CmdSetEigenAsStandard_Execute(object sender, EventArgs e)
        {
            // Y of the current cell address is -1 when no cell is current; in that case only the
            // refresh below runs.
            int currentRow = this.DGV_Details.CurrentCellAddress.Y;

            if (currentRow != -1)
            {
                // Maps the grid row index to a DataRow through the binding source. A null result
                // is treated as an error and throws.
                DataRow workingDS = DataTableInBindingSourceTools.GetDataRow((BindingSource)this.DGV_Details.DataSource, currentRow);

                if (workingDS != null)
                {
                    // Columns are looked up by name. A table lacking "Symbol", "Kürzel" or
                    // "Waehrung" makes the indexer throw KeyNotFoundException.
                    Dictionary<string, DataColumn> mapping =
                        (Dictionary<string, DataColumn>)DataColumnParser.GetMappingDictionary(
                            DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)this.DGV_Details.DataSource));
                    DataColumn symb = mapping["Symbol"];
                    DataColumn curr = mapping["Kürzel"];
                    DataColumn id = mapping["Waehrung"];

                    // The ID cell must hold an int for the unboxing cast. Symbol and abbreviation
                    // are passed as their string forms.
                    SettingsManagerHelpers.SetStandardWaehrung(this.ObjectBag.ConfiguratonManager, (int)workingDS[id], workingDS[symb].ToString(), workingDS[curr].ToString());
                }
                else
                {
                    throw new Exception("Fehler beim einlesen der aktuellen Datenzeile");
                }
            }

            // Repaints the grid, so the icon column is requested again through CellValueNeeded and
            // can reflect the new standard.
            DGV_Details.Refresh();
        }

        /// <summary>
        /// Supplies values on demand for the IsStandard column only. Header cells, which have index
        /// -1, and all other columns are ignored.
        /// </summary>
        private void DGV_Details_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex != -1 && (e.RowIndex != -1))
            {
                if (this.DGV_Details.Columns[e.ColumnIndex] == this.IsStandard)
                {
                    DataRow workingDS = DataTableInBindingSourceTools.GetDataRow((BindingSource)this.DGV_Details.DataSource, e.RowIndex);

                    DataTable workingDT = workingDS.Table;
                    // Only the first primary key column is compared, so with a composite key the
                    // other columns play no part.
                    DataColumn primKey = DbManager.EnsurePrimaryKey(workingDT, false)[0];

                    // Equals on boxed values also compares types. A key of int 3 matches a setting
                    // of int 3, but would not match a long 3.
                    if (workingDS[primKey].Equals(SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_Waehrung)))
                    {
                        e.Value = Properties.Resources.Currencies_16;
                    }
                    else
                    {
                        // Null leaves every other row's icon cell empty, so at most the matching
                        // row shows the icon.
                        e.Value = null;
                    }
                }
            }

        }

        /// <summary>
        /// The base close runs first. Each resource is then disposed and set to null, so a second
        /// call finds null and disposes nothing twice.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (this.dbAH != null)
            {
                this.dbAH.Dispose();
                this.dbAH = null;
            }


            if (this.WorkingDataSet_RefreshService != null)
            {
                this.WorkingDataSet_RefreshService.Dispose();
                this.WorkingDataSet_RefreshService = null;
            }
        }


    }



}
