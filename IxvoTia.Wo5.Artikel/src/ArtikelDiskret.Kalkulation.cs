/*
 * Runs the calculation grid of an article mask in virtual mode. Grid row index plus one is the
 * price-group key throughout. Values for the percent-of-purchase-price column come from
 * PercentOfEKBuffer, which is filled lazily from the price-group table and overwritten by user
 * edits. The same handlers mirror that value into the percent cell, but only while the row has a
 * net or gross price. The rest of the file flags dataset reloads, sets the plugin title in edit
 * mode, steers Tab focus and releases owned components.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Artikel
{
    public sealed partial class ArtikelDiskret
        : IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Clearing the buffer and blanking the cells makes CellValueNeeded fall back to the table
        /// lookup for every visible row on its next request.
        /// </summary>
        private void BtnStandardPreisStufenEinlesen_Click(object sender, EventArgs e)
        {
            // Alle vom Nutzer Vordefinierten Prozentsätze entfernen sollen
            PercentOfEKBuffer.Clear();

            // Each visible row is taken unshared so that its cell can be reset; only
            // visible rows are reset.
            int rowIndex = DGVKalkulation.Rows.GetFirstRow(DataGridViewElementStates.Visible);
            // GetNextRow returns -1 after the last visible row, which ends the loop.
            while (rowIndex != -1)
            {
                DGVKalkulation.Rows[rowIndex].Cells[ProzentVonEKColumn.Index].Value = DBNull.Value;
                rowIndex = DGVKalkulation.Rows.GetNextRow(rowIndex, DataGridViewElementStates.Visible);
            }
            MessageBox.Show("Die Standard %-Stufen wurden eingelesen.", "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void DGVKalkulation_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // While the grid's data source suspends events, no value is supplied and no cell is
            // written.
            if (DGVKalkulation.DataSource.IsEventSuspended == true)
                return;

            if (e.RowIndex == -1)
            {
                // Wir sind im Header
                return;
            }

            if (ProzentVonEKColumn.Index == e.ColumnIndex)
            {
                DataGridViewRow row = DGVKalkulation.Rows[e.RowIndex];
                object value;
                // Row 0 maps to price group 1, row 1 to group 2, and so on.
                int PGID = e.RowIndex + 1;
                // A price counts as undefined only when both net and gross are DBNull; one of them
                // set is enough to count as defined.
                bool undefinedPrice = row.Cells[NettoPreisColIndex].Value is DBNull && row.Cells[BruttoPreisColIndex].Value is DBNull;
                if (undefinedPrice || row.Cells[ProzentColIndex].Value is DBNull)
                {
                    #region Werte in den Puffer einlesen (Vorkalk als Datentabelle geht en bissl schwer)

                    // A DBNull in the buffer is treated like a missing entry, so the table is
                    // queried again on each request until a value is found.
                    if (!PercentOfEKBuffer.TryGetValue(PGID, out value) || value is DBNull)
                    {

                        TArtikelPreisGruppe_FixedChoice t1 = new TArtikelPreisGruppe_FixedChoice();
                        DataTable table = WorkingDataSet.Tables[t1.Name];
                        // The filter is built from the primary key name, e.g. "[key]=3" for the
                        // third row.
                        DataRow[] Rows = table.Select(string.Format("[{0}]={1}", t1.PrimaryKey, PGID));

                        if (Rows.Length > 0)
                        {
                            value = Rows[0][DataColumnParser.FindColumn("Prozent", table)];
                        }
                        else
                            value = DBNull.Value;

                        // The result is cached even when it is DBNull.
                        PercentOfEKBuffer[PGID] = value;
                    }
                    #endregion

                    // With no stored percentage the grid shows 1. For example, group 4 with no
                    // table row displays 1, while the percent cell gets DBNull.
                    e.Value = value is DBNull ? (object)1d : value;
                    // Geschrieben wird nur ein anderer Wert: jedes Schreiben meldet die Zeile als geändert, das Raster
                    // zeichnet sie neu und fragt hier wieder an (ohne Ende, die Maske reagierte nicht mehr).
                    object Prozent = undefinedPrice ? DBNull.Value : value;
                    // Die Vorgabe schreibt die Maske, nicht der Benutzer (wie die Werte beim Laden, siehe OnShown): sie macht die
                    // Maske nicht geändert (sonst fragte Abbrechen eines unveränderten Artikels nach ungespeicherten Änderungen).
                    bool Dirty = IsDirty;
                    // Writing only on change stops the redraw loop described in the comment on the
                    // next line.
                    if (!Equals(row.Cells[ProzentColIndex].Value, Prozent))
                        row.Cells[ProzentColIndex].Value = Prozent;
                    IsDirty = Dirty;
                }
                else
                {
                    // Prozent-Wert
                    e.Value = row.Cells[prozentColIndex].Value;
                    // When the row has a price and a percentage, that cell value is taken as the
                    // group's percentage and replaces any buffered default.
                    PercentOfEKBuffer[PGID] = e.Value;
                }
            }
            else if (PreisgruppeColumn.Index == e.ColumnIndex)
            {
                DataGridViewRow row = DGVKalkulation.Rows[e.RowIndex];

                TArtikelPreisGruppe_FixedChoice t1 = new TArtikelPreisGruppe_FixedChoice();
                DataTable table = WorkingDataSet.Tables[t1.Name];
                // If the group has no table row, e.Value is left as the grid passed it.
                DataRow[] Rows = table.Select(string.Format("[{0}]={1}", t1.PrimaryKey, e.RowIndex + 1));
                if (Rows.Length > 0)
                {
                    e.Value = Rows[0][DataColumnParser.FindColumn("Bezeichnung", table)];
                }
            }
        }

        /// <summary>
        /// Stores a user edit of the percent-of-purchase-price column.
        /// </summary>
        private void DGVKalkulation_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                // Wir sind im Header
                return;
            }
            if (ProzentVonEKColumn.Index == e.ColumnIndex)
            {
                DataGridViewRow row = DGVKalkulation.Rows[e.RowIndex];
                // The edit reaches the percent cell only if net or gross price is set; otherwise
                // that cell is cleared.
                if (!(row.Cells[NettoPreisColIndex].Value is DBNull) || !(row.Cells[BruttoPreisColIndex].Value is DBNull))
                {
                    row.Cells[ProzentColIndex].Value = e.Value;
                }
                else
                    row.Cells[ProzentColIndex].Value = DBNull.Value;
                // The buffer keeps the edit either way, so CellValueNeeded shows it again later.
                PercentOfEKBuffer[e.RowIndex + 1] = e.Value;
            }
        }


        #region Locks die den Neu-Befüllungsprozess anzeigen

        /// <summary>
        /// RefreshingDataSet stays true from before the disconnect until after reconnection and the
        /// CBXRefresh call.
        /// </summary>
        protected override object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            RefreshingDataSet = true;
            return base.WorkingDataSet_DisconnectBeforeRefreshGUI();
        }
        protected override void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
            base.WorkingDataSet_ConnectGUIAfterRefresh(RestoreInfo);
            // Retrigger, becase new pk is present
            if (CBXRefresh != null)
                CBXRefresh();
            // The flag is reset only after the callback, so CBXRefresh still sees the reload as
            // running.
            RefreshingDataSet = false;
        }

        #endregion

        /// <summary>
        /// Only in the "Bearbeiten" configuration is the title changed: the main title is emptied
        /// and the subtitle becomes the article number, or empty if none is entered.
        /// </summary>
        private void CustomPluginTitle(object sender, EventArgs e)
        {
            StringBuilder Supertitle = new StringBuilder();
            if (ConfigIdP == "Bearbeiten")
            {
                //Title setzen
                PluginTitle = string.Empty;
                if (Artikelnummer.Text.Length > 0)
                {
                    Supertitle.Append(Artikelnummer.Text);
                }
                PluginSubTitle = Supertitle.ToString();
                PluginSubSubTitle = string.Empty;
                base.UpdatePluginTitelValues();
            }
        }

        private void Gruppen_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                // Only for "Einzelartikel" does Tab go to the navigator, and only if it can take
                // focus; every other configuration focuses the OK button.
                if (ConfigIdF == "Einzelartikel")
                {
                    if (OkNavigatorControllerContent.CanFocus)
                        OkNavigatorControllerContent.Focus();
                }
                else
                    OkButtonOK.Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // PCS is set to null after disposal, so a second Dispose call skips it.
                if (PCS != null)
                    PCS.Dispose();
                PCS = null;
            }
            base.Dispose(disposing);
        }
    }
}
