/*
 * Handles the open items form's bank statement matching, saving, closing, deleting dunning actions
 * and printing. Open items rows are colored by the match state of the selected bank statement row.
 * The form asks before discarding unsaved changes and stamps a modification date on changed rows
 * before saving. A fully matched statement row can be booked onto its open item automatically.
 * Moving between statement rows recolors the linked open items and scrolls to them, and print jobs
 * are set up per call type, with email variants sent as PDF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Buchhaltung {
    /// <summary>
    /// Verwaltung der offenen Posten und Mahnungsvorgänge
    /// </summary>
    public sealed partial class OffenePostenVerwaltung : Wo5MasterDetailFiltered, IBankauszugGridAccess {

        #region Properties

        /// <summary>
        /// Gibt an, ob einfache Treffer automatisch gebucht werden sollen
        /// </summary>
        private bool bookLikelyMatches { get { return false; } }

        #endregion

        #region Eigener Gitter Stil

        /// <summary>
        /// Vollständiger Treffer in der Bankauszug Zuordnung
        /// </summary>
        public DataGridViewCellStyle MatchStyle_FullMatch {
            // Each MatchStyle property builds its style lazily on first read, then returns that
            // one cached instance, which all rows in that match state share.
            get {
                if (_MatchStyle_FullMatch == null) {
                    // Cloning the grid's default style keeps its font and foreground, and the
                    // color changes below leave the default style itself untouched.
                    _MatchStyle_FullMatch = DGVMainOffenePosten.DefaultCellStyle.Clone();
                    _MatchStyle_FullMatch.BackColor = Color.Green;
                    // Selected rows get a variant of the match color from the color helpers
                    // instead of the grid's normal selection color, so a selected matched row
                    // keeps a similar hue.
                    _MatchStyle_FullMatch.SelectionBackColor = Color.Green.ModifyLuminance(5).ModifySaturation(0.9);
                }
                return _MatchStyle_FullMatch;
            }
        }

        /// <summary>
        /// Ähnlicher Treffer in der Bankauszug Zuordnung
        /// </summary>
        public DataGridViewCellStyle MatchStyle_LikelyMatch {
            get {
                if (_MatchStyle_LikelyMatch == null) {
                    // Same lazy pattern as the full-match style, with yellow for likely matches.
                    _MatchStyle_LikelyMatch = DGVMainOffenePosten.DefaultCellStyle.Clone();
                    _MatchStyle_LikelyMatch.BackColor = Color.Yellow;
                    _MatchStyle_LikelyMatch.SelectionBackColor = Color.Yellow.ModifyLuminance(5).ModifySaturation(0.9);
                }
                return _MatchStyle_LikelyMatch;
            }
        }

        /// <summary>
        /// Mehrere mögliche Treffer in der Bankauszug Zuordnung
        /// </summary>
        public DataGridViewCellStyle MatchStyle_MultiMatch {
            get {
                if (_MatchStyle_MultiMatch == null) {
                    // Same lazy pattern, with orange where several open items qualify.
                    _MatchStyle_MultiMatch = DGVMainOffenePosten.DefaultCellStyle.Clone();
                    _MatchStyle_MultiMatch.BackColor = Color.Orange;
                    _MatchStyle_MultiMatch.SelectionBackColor = Color.Orange.ModifyLuminance(5).ModifySaturation(0.9);
                }
                return _MatchStyle_MultiMatch;
            }
        }

        /// <summary>
        /// Mehrdeutige eindeutige Treffer in der Bankauszug Zuordnung
        /// </summary>
        public DataGridViewCellStyle MatchStyle_AmbigiousMatch {
            get {
                if (_MatchStyle_AmbigiousMatch == null) {
                    // Same lazy pattern, with orange-red for ambiguous matches.
                    _MatchStyle_AmbigiousMatch = DGVMainOffenePosten.DefaultCellStyle.Clone();
                    _MatchStyle_AmbigiousMatch.BackColor = Color.OrangeRed;
                    _MatchStyle_AmbigiousMatch.SelectionBackColor = Color.OrangeRed.ModifyLuminance(5).ModifySaturation(0.9);
                }
                return _MatchStyle_AmbigiousMatch;
            }
        }

        /// <summary>
        /// Fehlerhafter Treffer in der Bankauszug Zuordnung
        /// </summary>
        public DataGridViewCellStyle MatchStyle_ErrorMatch {
            get {
                if (_MatchStyle_ErrorMatch == null) {
                    // Same lazy pattern, with red; Bankauszug_GetCellStyle4State uses it for every
                    // state it does not list.
                    _MatchStyle_ErrorMatch = DGVMainOffenePosten.DefaultCellStyle.Clone();
                    _MatchStyle_ErrorMatch.BackColor = Color.Red;
                    _MatchStyle_ErrorMatch.SelectionBackColor = Color.Red.ModifyLuminance(5).ModifySaturation(0.9);
                }
                return _MatchStyle_ErrorMatch;
            }
        }

        #endregion

        #region Closing

        /// <summary>
        /// Verarbeitet das Schliessen des Fensters (Abbrechen überprüfen)
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e) {
            // The prompt only appears when the form closes without OK; an OK close goes straight
            // to saving in OnSaveOnExit.
            if (this.DialogResult != DialogResult.OK) {
                // The prompt is skipped if another handler has already cancelled the close or if
                // there are no unsaved changes.
                if (!e.Cancel && this.IsDirty) {
                    //Dialog zum Abbrechen anzeigen
                    //------------
                    StringBuilder msgText = new StringBuilder();
                    msgText.Append("Es sind Änderungen in der offenen Postenverwaltung");
                    msgText.Append(" die noch nicht gespeichert wurden.");
                    msgText.Append(Environment.NewLine);
                    msgText.Append(Environment.NewLine);
                    msgText.Append("Wollen Sie wirklich abbrechen?");

                    // No is the default button, so pressing Enter keeps the form open. Answering
                    // No sets e.Cancel, which stops the close.
                    if (MessageBox.Show(msgText.ToString(), "Bestätigung",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                        == DialogResult.No) {
                        //Not handled -> cancel -> do not quit!
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Daten speichern
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e) {
            // The base save runs only on an OK close; for any other result, OnValidateOnExit has
            // already had the user confirm discarding changes.
            if (this.DialogResult == DialogResult.OK) {
                base.OnSaveOnExit(e);
            }
        }

        /// <summary>
        /// Änderungen ausgehend von den Set-Daten übernehmen
        /// </summary>
        /// <param name="DataSetKey">Datensatz-Key</param>
        /// <param name="RefreshType">Mit Optimismus?</param>
        protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType) {
            //Spezialbehandlung der "Änderungsdatums"-Spalte
            //Bei Änderungen wird das passende Datum eingetragen (bzw. _IMMER_)
            if (DataSetKey == DataSetKey_OffenePosten) {
                // Only the first table of the open items dataset is stamped; the timestamp is read
                // once, so every row in one save gets the same value.
                var ds = this.GetDataSet(DataSetKey);
                var dt_op = ds.Tables[0];
                var dc_aenderungsdatum = DataColumnParser.FindColumn("Änderungsdatum", dt_op);
                // A Select with no filter and the ModifiedCurrent state returns exactly the edited
                // rows. New rows are fetched separately below, so both get the date.
                var modified = dt_op.Select(null, null, DataViewRowState.ModifiedCurrent);
                var now = DateTime.Now;
                foreach (var row in modified) {
                    row[dc_aenderungsdatum] = now;
                }
                var added = dt_op.Select(null, null, DataViewRowState.Added);
                foreach (var row in added) {
                    row[dc_aenderungsdatum] = now;
                }

                //Temporär die Relation zwischen offener Posten und Mahnverlauf auf der Serverseite entfernen
                //Also lokal nur speichern
                var rel_OP_Mahn = ds.Relations["TempRel"];
                // The relation named "TempRel" is detached so the base update does not carry it to
                // the server. The finally block re-adds it even if the base update throws, so the
                // local dataset keeps it.
                ds.Relations.Remove(rel_OP_Mahn);
                bool result = false;
                try {
                    //basis ausführen
                    if (!(result = base.UpdateDataSet(DataSetKey, RefreshType))) {
                        // When the base update returns false, the shared handler in GUIHelpers is
                        // called and the false result is passed on to the caller.
                        GUIHelpers.KonkurrenzSimpleHandling(this);
                    }
                } finally {
                    //wieder einfügen
                    ds.Relations.Add(rel_OP_Mahn);
                }
                return result;
            }
            // For any other dataset key this override returns true without calling the base
            // update.
            return true;
        }

        #endregion

        #region Nur externe Views, veränderte Besonderheiten

        /// <summary>
        /// Mahnungsaktion löschen
        /// </summary>
        private void DeleteMahnungsAktion(int RowIndex) {
            // No is the default button. Deletion runs only after an explicit Yes.
            if (MessageBox.Show("Soll die ausgewählte Mahnungsaktion wirklich gelöscht werden?",
                "Löschfrage", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                // DataRow.Delete marks the dunning action row for deletion in its table; it is
                // removed from the database at the next dataset update.
                this.DGVDetailMahnungsverlauf.DataSource.GetDataRow(RowIndex).Delete();
            }
        }

        /// <summary>
        /// User versucht in der Gridansicht der verknüpften Mahnungsaktionen eine Zeile zu löschen
        /// </summary>
        private void DGVDetailMahnungsverlauf_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e) {
            // The grid's own row removal is always cancelled, so both the Delete key and the
            // command go through the confirmation in DeleteMahnungsAktion.
            e.Cancel = true;
            //Soll einfache die angezeigte Mahnungsaktion zum gewählten Offenen Posten löschen und nicht die Zeile aus dem Gitter löschen
            if (e.Row.Index == -1) return;
            // The grid row index is used as the row index in the grid's data source.
            DeleteMahnungsAktion(e.Row.Index);
        }

        private void CmdDeleteDetail_Execute(object sender, EventArgs e) {
            //Mahnungsaktion löschen (entweder über das Gitter selber oder über den Command mit dem gewählten Eintrag im Gitter)
            int RowIndex = DGVDetailMahnungsverlauf.CurrentCellAddress.Y;
            // CurrentCellAddress.Y is -1 when the grid has no current cell, so nothing is deleted.
            if (RowIndex == -1) return;
            DeleteMahnungsAktion(RowIndex);
        }

        #endregion

        #region Tab2 Autmatisch buchen

        /// <summary>
        /// Versucht die Zeile im Bankauszug automatisch auf den zugeordneten Offenen Posten zu buchen
        /// </summary>
        /// <param name="rowBankauszug">Zeile im Bankauszug</param>
        /// <param name="matchInfo">Info Objekt aus der Suche nach Treffern</param>
        private bool Bankauszug_TryAutomatischBuchen(DataRow rowBankauszug, Bankauszug_MatchInfo matchInfo) {
            // Returns true only after SetBuchung has booked an amount. Every other state, and
            // every early exit, returns false with nothing changed.
            switch (matchInfo.MatchState) {
                case Bankauszug_MatchInfo.State.LikelyMatch: {
                    // bookLikelyMatches always returns false, so a likely match returns false here
                    // and is never booked. The goto would send it through the full-match branch.
                    if (this.bookLikelyMatches) goto case Bankauszug_MatchInfo.State.FullMatch;
                    else return false;
                }
                case Bankauszug_MatchInfo.State.FullMatch: {
                    //Zohlbetrag und evtl. Gebührenbetrag (=Zahlbetrag) eintragen
                    int keyOP = matchInfo.KeysOfMatchedRows[0];
                    var dtOffenePosten = this.DGVMainOffenePosten.DataSource.GetAttachedDataTable();
                    // The filter is built from the first primary key column and the key, for
                    // example "<key column>=42". FirstOrDefault gives null when no row has that
                    // key.
                    DataRow rowOP = dtOffenePosten.Select(string.Format("{0}={1}", DbManager.EnsurePrimaryKey(dtOffenePosten)[0].ColumnName, keyOP)).FirstOrDefault();
                    if (rowOP == null) return false;
                    int indexOP = this.DGVMainOffenePosten.DataSource.GetRowsIndexInBindingSource(rowOP);
                    var dc_Gezahlt = DataColumnParser.FindColumn("Betrag gezahlt", dtOffenePosten);
                    // Missing columns throw instead of returning false, because the grid cannot be
                    // booked without them.
                    if (dc_Gezahlt == null) throw new DataException("Spalte 'Betrag gezahlt' nicht gefunden");
                    var dc_Status = DataColumnParser.FindColumn("VorgangStatus", dtOffenePosten);
                    if (dc_Status == null) throw new DataException("Spalte 'VorgangStatus' nicht gefunden");

                    //Nochmalige Prüfung ob der der Offene Posten überhaupt zahlbar ist
                    if (rowOP[dc_Status].Equals(TVorgangStatus_FixedChoice.ID.ZahlungskulanzGewährt)) {
                        return false; //der Dialog für Bankauszugszuordnung sollte diesen Match nicht erneut bestätigen lassen
                    }

                    // The ?. with == true treats a null key list as not containing the key, so
                    // absent lists simply give false.
                    bool isFullMatch_Amount = matchInfo.Betrag_PrimaryKeys?.Contains(keyOP) == true;
                    bool isFullMatch_RestAmount = matchInfo.RestBetrag_PrimaryKeys?.Contains(keyOP) == true;
                    bool isFullMatch_RestAmountSkonto = matchInfo.RestBetragSkonto_PrimaryKeys?.Contains(keyOP) == true;
                    bool isPartialMatch_PartialAmount = matchInfo.GezahltBetrag_PrimaryKeys?.Contains(keyOP) == true;
                    var gezahlt = rowOP.GetNullableValue<decimal>(dc_Gezahlt);
                    if (isPartialMatch_PartialAmount) {
                        var currentBuchungsdatum = this.GetBuchungsDatum(indexOP);
                        // Inside this case MatchState differs from FullMatch only when control
                        // arrived through the LikelyMatch goto. A key in both the paid-amount and
                        // amount lists then returns false without booking.
                        if (isFullMatch_Amount && matchInfo.MatchState != Bankauszug_MatchInfo.State.FullMatch) {
                            return false;
                        }
                    }
                    // Example: with 100 already paid, a statement amount of 50, and the key in a
                    // rest-amount list, 150 is booked. If nothing was paid yet (null counts as 0),
                    // 50 is booked. In every other case the statement amount alone is written.
                    decimal amount = matchInfo.Betrag;
                    if (isFullMatch_RestAmount || isFullMatch_RestAmountSkonto) {
                        amount = (gezahlt.HasValue ? gezahlt.Value : 0) + matchInfo.Betrag;
                    }
                    // The booking date comes from the match info, not from the open item's current
                    // date.
                    this.SetBuchung(indexOP, rowOP, amount, matchInfo.Buchungsdatum, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Already prepared Rechnungsnummer
        /// 
        /// Basically make sure Rechnungsnummer in Offen-Posten "1000/14 A" can be found in:
        /// 
        /// "1000/14A"
        /// "1000/14 A"
        /// "1000/14 RE1A"
        /// "1000/14RE1A"
        /// 
        /// Also make sure, that groups may break:
        /// 
        /// "1000 /14A"
        /// 
        /// But make sure, where for example 1111/2014 A and 1111/2014 B are individual RechnungsNrs, that this is not matched:
        /// 
        /// 1111/2014 A
        /// -> 1111/2014 B
        /// 
        /// </summary>
        private string BankauszugZuordnen_AllowNumberVariations(string Rechnungsnummer) {
            // Regex.Replace copies unmatched text unchanged and replaces each match of
            // rgxVariationChecker with a regex fragment, so the result is a pattern string, not a
            // plain invoice number.
            return rgxVariationChecker.Replace(Rechnungsnummer, m => {
                // Only the "sonder" group decides between the two replacement forms below.
                var sonder = m.Groups["sonder"].Value;
                var buchst4zahl = m.Groups["buchst4zahl"].Value;
                var zahl4buchst = m.Groups["zahl4buchst"].Value;
                // Example: a match whose sonder group is "/" becomes \s?(/\s?)?, so "1000/14",
                // "1000 /14", "1000 / 14" and "100014" all fit. Any other match is kept, with one
                // optional whitespace allowed before it.
                if (!String.IsNullOrEmpty(sonder)) {
                    //Sonderzeichen in der RechnungsNr müssen nicht vorhanden sein, können aber auch ziwschen whitespaces stehen
                    return @"\s?(" + Regex.Escape(sonder) + @"\s?)?";
                }
                //Ansonsten: Das Respace darf optional auch alleine stehen
                return @"\s?" + m.Value; //Das [AZ] am Ende der RechnungsNr darf auch alleine Stehen, auch mit Whitespace
            });
        }

        #endregion

        #region Eigene Events

        /// <summary>
        /// _lastOnAutomatischBuchenPage is set while the automatic booking page is selected and
        /// cleared on the first switch to another page.
        /// </summary>
        private void OkNavigatorDetail_SelectedPageChanged(object sender, EventArgs e) {
            if (OkNavigatorDetail.SelectedPage == this.PageDetailAutomatischBuchen) {
                _lastOnAutomatischBuchenPage = true;
            } else {
                if (_lastOnAutomatischBuchenPage) {
                    _lastOnAutomatischBuchenPage = false;
                }
            }
        }

        /// <summary>
        /// Weist die Tooltips zu die für die Zuordnung erzeugt wurden
        /// </summary>
        private void DGVDetailAutomatischBuchen_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e) {
            // GetDataRow can give null, for example for the grid's new-row placeholder, and then
            // no tooltip is shown.
            DataRow row = DGVDetailAutomatischBuchen.DataSource.GetDataRow(e.RowIndex);
            if (row == null)
                return;
            var dc_Zuordnung = DataColumnParser.FindColumn("Zuordnung", row.Table);
            if (dc_Zuordnung == null) return;
            // Rows without match info get no tooltip, as in the row change handler.
            Bankauszug_MatchInfo matchInfo = row[dc_Zuordnung] as Bankauszug_MatchInfo;
            if (matchInfo == null) return;

            string infoTxt = string.Empty;
            switch (matchInfo.MatchState) {
                case Bankauszug_MatchInfo.State.FullMatch: infoTxt = "Eindeutiger Treffer"; break;
                case Bankauszug_MatchInfo.State.LikelyMatch: infoTxt = "Ähnlicher Treffer"; break;
                case Bankauszug_MatchInfo.State.MultiMatch: infoTxt = "Mehrere Treffer"; break;
                case Bankauszug_MatchInfo.State.AmbigiousMatch: infoTxt = "Mehrdeutige Treffer"; break;
                case Bankauszug_MatchInfo.State.NoMatch: infoTxt = "Kein Treffer"; break;
                case Bankauszug_MatchInfo.State.HasMatchError: infoTxt = "Fehler"; break;
            }
            // {0} is the newline, so the state text is followed by a blank line and then one line
            // for each of invoice number, customer number, name and company.
            e.ToolTipText = string.Format(infoTxt + ":{0}{0} RechnungsNr: "
                + "{1}{0} KundenNr: {2}{0} Name: {3}{0} Firma: {4}{0}",
                Environment.NewLine,
                matchInfo.Rechnungsnummer, matchInfo.Kundennummer, matchInfo.Name, matchInfo.Firma,
                string.Join(", ", matchInfo.KeysOfMatchedRows), matchInfo.MatchState,
                matchInfo.Betrag);
        }

        /// <summary>
        /// Merkt sich die aktuelle Zelle und passt bei Zeilenwechsel die Färbung der zugeordneten Offenen Posten an
        /// </summary>
        private void DGVDetailAutomatischBuchen_CurrentCellChanged(object sender, EventArgs e) {
            // The field keeps the previous address across events, because the grid only reports
            // the new current cell.
            var oldCellAddress = _DGVDetailAutomatischBuchen_lastCurrentCellAddress;
            var newCellAddress = _DGVDetailAutomatischBuchen_lastCurrentCellAddress = ((DataGridView)DGVDetailAutomatischBuchen).CurrentCellAddress;
            // Example: moving from column 2 to column 3 in row 5 leaves the colors alone; moving
            // from row 5 to row 6 resets row 5's matched open items and colors row 6's.
            if (oldCellAddress.Y != newCellAddress.Y) { //ändert sich nicht die Zeile, ist die Färbung noch gut
                DGVDetailAutomatischBuchen_CurrentRow(
                    oldCellAddress.Y, newCellAddress.Y);
            }
        }

        /// <summary>
        /// Aktuelle Zelle bei Zuordnung (subtle) ändert sich
        /// </summary>
        private void DGVDetailAutomatischBuchen_CurrentRow(int oldRowIndex, int newRowIndex) {
            var source = DGVDetailAutomatischBuchen.DataSource;
            DataTable dtAutomatischBuchen = null;
            DataColumn dc_Zuordnung = null;
            // The chained assignments stop at the first null, so recoloring is skipped when the
            // grid has no source, no attached table or no Zuordnung column.
            if (source != null
                && (dtAutomatischBuchen = source.GetAttachedDataTable()) != null
                && (dc_Zuordnung = DataColumnParser.FindColumn("Zuordnung", dtAutomatischBuchen)) != null)
            {
                // An old index of -1 means no row was current before, for example on the first
                // selection, so there is nothing to reset.
                if (oldRowIndex > -1)
                {
                    DataRow oldRowInSource = DGVDetailAutomatischBuchen.DataSource.GetDataRow(oldRowIndex);
                    if (oldRowInSource != null)
                    {
                        Bankauszug_MatchInfo matchInfoOld = oldRowInSource[dc_Zuordnung] as Bankauszug_MatchInfo;
                        if (matchInfoOld != null) {
                            // Resetting before coloring matters: when old and new statement rows
                            // share an open item, the new row's style ends up on it.
                            ResetBackgroundColors(matchInfoOld);
                        }
                    }
                }
                if (newRowIndex > -1)
                {
                    DataRow newRowInSource = DGVDetailAutomatischBuchen.DataSource.GetDataRow(newRowIndex);
                    if (newRowInSource != null)
                    {
                        Bankauszug_MatchInfo matchInfoNew = newRowInSource[dc_Zuordnung] as Bankauszug_MatchInfo;
                        if (matchInfoNew != null)
                        {
                            SetBackgroundColors(matchInfoNew);
                            // DefaultIfEmpty(-1) yields -1 when none of the matched keys resolves
                            // to exactly one open item row, and then the open items grid does not
                            // move.
                            int scrollToIndex = Kontoauszug_GetGridRowIndexes(matchInfoNew.KeysOfMatchedRows).DefaultIfEmpty(-1).First();
                            if (scrollToIndex > -1) {
                                var Pos = DGVMainOffenePosten;
                                // Setting CurrentCell on the first visible column scrolls the open
                                // items grid to the row; a hidden first column could not be made
                                // current.
                                // Mono: GetFirstColumn gibt immer null; dann die sichtbare Spalte mit dem kleinsten DisplayIndex
                                var firstColumn = Pos.Columns.GetFirstColumn(DataGridViewElementStates.Visible)
                                    ?? Pos.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                                // Setting CurrentCell scrolls the open items grid to the first
                                // matched row and makes it the current row there.
                                Pos.CurrentCell = Pos[firstColumn.Index, scrollToIndex];
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region My Methods

        /// <summary>
        /// NoMatch keeps the grid's default style, so such rows show no color. Any state not
        /// listed, such as HasMatchError, falls to the error style.
        /// </summary>
        private DataGridViewCellStyle Bankauszug_GetCellStyle4State(Bankauszug_MatchInfo.State MatchState) {
            DataGridViewCellStyle backColor = DGVMainOffenePosten.DefaultCellStyle;
            switch (MatchState) {
                case Bankauszug_MatchInfo.State.FullMatch: {
                    backColor = this.MatchStyle_FullMatch;
                    break;
                }
                case Bankauszug_MatchInfo.State.LikelyMatch: {
                    backColor = this.MatchStyle_LikelyMatch;
                    break;
                }
                case Bankauszug_MatchInfo.State.MultiMatch: {
                    backColor = this.MatchStyle_MultiMatch;
                    break;
                }
                case Bankauszug_MatchInfo.State.AmbigiousMatch: {
                    backColor = this.MatchStyle_AmbigiousMatch;
                    break;
                }
                case Bankauszug_MatchInfo.State.NoMatch: break;
                default: {
                    backColor = this.MatchStyle_ErrorMatch;
                    break;
                }
            }
            return backColor;
        }

        /// <summary>
        /// Ermittelt den Index in der Anzeigetabelle (aktuelle Position im Bindingsource) anhand seiner 
        /// Primary-Keys in der Datentabelle
        /// </summary>
        private IEnumerable<int> Kontoauszug_GetGridRowIndexes(IEnumerable<int> PrimaryKeysOffenePosten) {
            // The result is lazy: each key is looked up only when enumerated, and the
            // binding-source index is read at that moment.
            var source = DGVMainOffenePosten.DataSource;
            DataTable dtOffenePosten = source.GetAttachedDataTable();
            // Keys that match zero rows or more than one are dropped. Example: for keys {7, 9}
            // where 9 is not in the table, only the index of row 7 comes back. Order follows the
            // key sequence.
            return PrimaryKeysOffenePosten.Select(key => {
                // The brackets around the column name let the filter work with key column names
                // that contain spaces.
                return dtOffenePosten.Select(string.Format("[{0}]={1}", DbManager.EnsurePrimaryKey(dtOffenePosten)[0].ColumnName, key));
            }).Where(rows => rows != null && rows.Length == 1).Select(rows => rows.First()).Select(row => source.GetRowsIndexInBindingSource(row));
        }

        private IEnumerable<DataGridViewRow> Kontoauszug_GetGridRows(IEnumerable<int> PrimaryKeysOffenePosten) {
            DataTable dtOffenePosten = DGVMainOffenePosten.DataSource.GetAttachedDataTable();
            // Binding-source positions are used directly as grid row indexes.
            return Kontoauszug_GetGridRowIndexes(PrimaryKeysOffenePosten).Select(gridRowIndex => {
                return DGVMainOffenePosten.Rows[gridRowIndex];
            });
        }

        private void SetBackgroundColors(Bankauszug_MatchInfo MatchInfo) {
            if (MatchInfo == null) return;
            // The state's style is looked up once and shared by all matched rows.
            SetBackgroundCellStyle(MatchInfo, Bankauszug_GetCellStyle4State(MatchInfo.MatchState));
        }

        /// <summary>
        /// The same style instance is assigned to each row. Because the match styles are cached,
        /// every row in one state refers to one object.
        /// </summary>
        private void SetBackgroundCellStyle(Bankauszug_MatchInfo MatchInfo, DataGridViewCellStyle CellStyle) {
            if (MatchInfo == null) return;
            // Rows whose keys cannot be resolved are skipped silently by Kontoauszug_GetGridRows.
            foreach (var row in Kontoauszug_GetGridRows(MatchInfo.KeysOfMatchedRows)) {
                row.DefaultCellStyle = CellStyle;
            }
        }

        /// <summary>
        /// MatchInfo must not be null; the one caller checks it first. Open items of full matches
        /// keep their green highlight after the user moves to another statement row.
        /// </summary>
        private void ResetBackgroundColors(Bankauszug_MatchInfo MatchInfo) {
            //Leave some highlighted colors alone
            if (MatchInfo.MatchState == Bankauszug_MatchInfo.State.FullMatch) return;
            //------------
            var backColor = DGVMainOffenePosten.DefaultCellStyle;
            SetBackgroundCellStyle(MatchInfo, backColor);
        }

        #endregion

        #region Print Offene-Posten

        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, Boolean performPrint = true, PrintJob.Targets extra = PrintJob.Targets.Preview) {
            // PrintContext selects the set-up: list prints let the user choose all or selected
            // rows, and email variants export quietly to PDF for sending by mail.
            switch (PrintContext) {
                case Local_CallType_OffenePostenMahnen.Print_Main_List:
                case Local_CallType_OffenePostenMahnen.Print_Main_ListAsPDF:
                case Local_CallType_OffenePostenMahnen.Print_Main_ListAsEXCEL: {
                    PJ.AllowSelectAllOrSelected = true;
                    break;
                }
                case Local_CallType_OffenePostenMahnen.Zahlungserinnerung_AsEMail:
                case Local_CallType_OffenePostenMahnen.ErsteMahnung_AsEMail:
                case Local_CallType_OffenePostenMahnen.ZweiteMahnung_AsEMail:
                case Local_CallType_OffenePostenMahnen.DritteMahnung_AsEMail:
                case Local_CallType_OffenePostenMahnen.BestehendenMahnvorgang_AsEMail: {
                    // The email variants export to PDF and set the export settings under the keys
                    // shown, so the result is sent as mail instead of shown as a preview.
                    PJ.OutputTarget = PrintJob.Targets.PDF;
                    PJ.ExtraSettings["Export.SendAsMail"] = "1";
                    PJ.ExtraSettings["Export.Quiet"] = "1";
                    PJ.ExtraSettings["Export.File"] = "temp.pdf";
                    PJ.ExtraSettings["Export.Path"] = "*";
                    PJ.AllowSelectAllOrSelected = false;
                    break;
                }
                default: {
                    PJ.AllowSelectAllOrSelected = false;
                    break;
                }
            }

            // The print-selected-only preset is taken from the open items grid before the base
            // print runs, for every call type.
            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainOffenePosten);
            var result = base.HandlePrintJob(PA, PJ, performPrint, PrintJob.Targets.Preview);
            if (result == KitPrintJobResult.Success) {
                // A successful print marks the form dirty, so the dunning level changes it causes
                // are saved on an OK close or trigger the prompt on cancel.
                this.IsDirty = true; //Datenänderung aufgrund geänderter Mahnstufe auf dem Offenen Posten
            }
            return result;
        }
        #endregion
    }
  }
