/*
 * Drives a generic editor for the simple lookup and choice tables of the settings form: the
 * current table's logical columns are resolved to Col_ fields, the editor panel shows and fills
 * only the fields whose columns exist, and the inputs are written back into work_Row.
 * Init_StandardEditor, SetWork_RowData, RowAlreadyExist, RepositionGrid and the delete handler all
 * depend on the Col_ fields that MappColumns assigns from work_Table, so it has to have run for
 * the current table first. State is shared through form fields such as work_Row, work_Table,
 * work_Mode, TableName and DataSetKey. Deleting goes through a confirmation, then either flags the
 * row and redirects references in other tables with SQL, or removes the row, before update_Data is
 * called. Grid double-clicks and the Delete key lead into the OK command and the delete handler.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Framework.Shared.Helpers;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        #region Init_StandardEditor

        /// <summary>
        /// Switches the form from the list view to the single-record editor and sets it up for the
        /// current table: each input field is shown only when its Col_ field is mapped, labels take
        /// the grid's header texts, and values are loaded from work_Row according to work_Mode.
        /// </summary>
        private void Init_StandardEditor()
        {
            // Hides the list, category and button-bar controls and disables the category list and
            // dialog buttons, so that only the edit-mode button panel can be used while the editor
            // is open.
            Details.Visible = false;
            HGpKategorie.Visible = false;
            OkBorderEdgeButtonBar.Visible = false;
            OkPanelButtonBar.Visible = false;
            ListKategorie.Enabled = false;
            CmdClose.Enabled = false;
            CmdOk.Enabled = false;
            CmdCancel.Enabled = false;
            PanelButtonDetailMode.Visible = false;
            PanelButtonEditMode.Visible = true;
            PanelButtonEditMode.BringToFront();
            Details.Visible = false;
            ExtrasPanel.Visible = false;
            InfoTxt.Visible = false;
            Ueberschrift.Visible = true;
            TextTxt.Text = String.Empty;
            TextTxt.Visible = false;
            // The Bezeichnung and the Text column both feed the same TextTxt box; when a table has
            // both, the Text check runs second, so in Edit mode the box ends up showing the Text
            // value.
            if (Col_Bezeichnung != null)
            {
                TextTxt.Visible = true;
                if (work_Mode == WorkMode.Edit)
                {
                    TextTxt.Text = work_Row[Col_Bezeichnung].ToString();
                }
            }
            if (Col_Text != null)
            {
                TextTxt.Visible = true;
                if (work_Mode == WorkMode.Edit)
                {
                    TextTxt.Text = work_Row[Col_Text].ToString();
                }
            }
            // Each optional field is first cleared and hidden, then shown again only if its column
            // is mapped, so no label or value from a previously edited table stays on screen.
            FristLbl.Text = String.Empty;
            FristTxt.Text = String.Empty;
            FristLbl.Visible = false;
            FristTxt.Visible = false;
            if (Col_Frist != null)
            {
                FristLbl.Visible = true;
                FristTxt.Visible = true;
                // The label reuses the grid column's header text, which requires DGV_Details to
                // have a column with the mapped column's name.
                FristLbl.Text = DGV_Details.Columns[Col_Frist.ColumnName].HeaderText;
                if (work_Mode == WorkMode.Edit)
                {
                    Decimal val;
                    val = decimal.Zero;
                    // A stored value that does not parse as a decimal, such as DBNull whose text
                    // is empty, puts zero into FristTxt instead of failing.
                    if (decimal.TryParse(work_Row[Col_Frist].ToString(), out val))
                    {
                        FristTxt.Value = val;
                    }
                    else
                    {
                        FristTxt.Value = decimal.Zero;
                    }
                }
            }
            WertLbl.Text = String.Empty;
            WertTxt.Text = String.Empty;
            WertLbl.Visible = false;
            WertTxt.Visible = false;
            if (Col_Wert != null)
            {
                WertLbl.Visible = true;
                WertTxt.Visible = true;
                WertLbl.Text = DGV_Details.Columns[Col_Wert.ColumnName].HeaderText;
                // Unlike most fields, Wert is loaded in New mode as well as in Edit mode, so
                // work_Row must already exist when a new record is created; only Delete skips
                // this.
                if (work_Mode != WorkMode.Delete)
                {
                    // The display format is chosen by whether the column's ToString text contains
                    // one of the type identifiers, tested in the order percent, currency, weight;
                    // text that matches none of them falls back to plain text.
                    if (Col_Wert.ToString().IndexOf(TypIdentifier_Percent) != -1)
                    {
                        WertTxt.Format = FormatTyp.Percent;
                    }
                    else if (Col_Wert.ToString().IndexOf(TypIdentifier_Currency) != -1)
                    {
                        WertTxt.Format = FormatTyp.Currency;
                    }
                    else if (Col_Wert.ToString().IndexOf(TypIdentifier_Weight_Kg) != -1)
                    {
                        WertTxt.Format = FormatTyp.Weight_Kg;
                    }
                    else
                    {
                        WertTxt.Format = FormatTyp.Text;
                    }
                    WertTxt.ValueText = work_Row[Col_Wert].ToString();
                }
            }
            KuerzelLbl.Text = String.Empty;
            KuerzelTxt.Text = String.Empty;
            KuerzelLbl.Visible = false;
            KuerzelTxt.Visible = false;
            if (Col_Kuerzel != null)
            {
                KuerzelLbl.Visible = true;
                KuerzelTxt.Visible = true;
                KuerzelLbl.Text = DGV_Details.Columns[Col_Kuerzel.ColumnName].HeaderText;
                if (work_Mode == WorkMode.Edit)
                {
                    KuerzelTxt.Text = work_Row[Col_Kuerzel].ToString();
                }
            }
            MWStLbl.Visible = false;
            MWStTxt.Visible = false;
            if (Col_MWSt != null)
            {
                // A mapped MWSt or Konto column also shows ExtrasPanel, which otherwise stays
                // hidden after the reset at the top.
                ExtrasPanel.Visible = true;
                MWStLbl.Visible = true;
                MWStTxt.Visible = true;
                MWStLbl.Text = DGV_Details.Columns[Col_MWSt.ColumnName].HeaderText;
                // MWSt is also loaded in New mode, and only the percent identifier is checked
                // here; anything else is shown as text.
                if (work_Mode != WorkMode.Delete)
                {
                    if (Col_MWSt.ToString().IndexOf(TypIdentifier_Percent) != -1)
                    {
                        MWStTxt.Format = FormatTyp.Percent;
                    }
                    else
                    {
                        MWStTxt.Format = FormatTyp.Text;
                    }
                    MWStTxt.ValueText = work_Row[Col_MWSt].ToString();
                }
            }
            KontoLbl.Visible = false;
            KontoTxt.Visible = false;
            if (Col_Konto != null)
            {
                ExtrasPanel.Visible = true;
                KontoLbl.Visible = true;
                KontoTxt.Visible = true;
                KontoLbl.Text = DGV_Details.Columns[Col_Konto.ColumnName].HeaderText;
                if (work_Mode == WorkMode.Edit)
                {
                    KontoTxt.Text = work_Row[Col_Konto].ToString();
                }
            }

            //für Anzeige auf MAX Länge einstellen
            switch (TableName)
            {
                case TableName_TVorgangZahlungsZiel_Choice:
                case TableName_TVorgangBestellArt_FixedChoice:
                case TableName_TVorgangVersandArt_FixedChoice:
                case TableName_TVorgangZahlungsArt_FixedChoice:
                case TableName_TKassenBuchVerwendung_LookUp:
                case TableName_TKassenBuchKonto_LookUp:
                    TextTxt.MaxLength = 255;
                    break;

                // The Land table is the only one that also limits the Kürzel box, to two
                // characters.
                case TableName_TPersonLand_LookUp:
                    KuerzelTxt.MaxLength = 2;
                    TextTxt.MaxLength = 30;
                    break;

                case TableName_TPersonAnrede_LookUp:
                case TableName_TPersonTitel_LookUp:
                case TableName_TVorgangEingangKonto_FixedChoice:
                    TextTxt.MaxLength = 30;
                    break;

                case TableName_TArtikelMWSt_FixedChoice:
                case TReifenHersteller_FixedChoice:
                case TReifenTyp_FixedChoice:
                case TFahrzeugHersteller_FixedChoice:
                case TableName_TLagerOrt_FixedChoice:
                case TableName_TArtikelGruppe_FixedChoice:
                case TableName_TPersonGruppe_FixedChoice:
                case TableName_TVorgangEingangGegenstand_LookUp:
                    TextTxt.MaxLength = 50;
                    break;

                case TableName_TArtikelEinheit_FixedChoice:
                    TextTxt.MaxLength = 15;
                    break;

                case TFahrzeugModellbezeichnung_FixedChoice:
                case TableName_TVorgangZuschlagAbzugArt_LookUp:
                    TextTxt.MaxLength = 100;
                    break;

                // Tables not listed above get a limit of 50000 characters.
                default:
                    TextTxt.MaxLength = 50000;
                    break;
            }
            // In Delete mode neither branch runs, so the heading keeps whatever text it had
            // before.
            if (work_Mode == WorkMode.New)
            {
                Ueberschrift.Text = "neuen Datensatz anlegen:";
            }
            if (work_Mode == WorkMode.Edit)
            {
                Ueberschrift.Text = "Datensatz bearbeiten:";
            }

            StandardEditor.Visible = true;
            StandardEditor.BringToFront();
            // Focus is requested only when the box can take it, because TextTxt stays hidden for
            // tables that map neither Bezeichnung nor Text.
            if (TextTxt.CanFocus)
            {
                TextTxt.Focus();
            }
        }

        #endregion Init_StandardEditor

        #region Methoden

        /// <summary>
        /// Resolves the logical column names the editor uses to the columns of work_Table through
        /// the parser's mapping dictionary; later code treats a null Col_ field as a column the
        /// table lacks and hides or skips the matching field.
        /// </summary>
        private void MappColumns()
        {
            ColumnMappingDictionary mappingDictionary = null;

            mappingDictionary = DataColumnParser.GetMappingDictionary(work_Table);
            // Col_ID is a new DataColumn that is not added to any table; it only carries the ID
            // column's name, which the delete handler reads through Col_ID.ColumnName.
            Col_ID = new DataColumn(GetIDColumnName());
            Col_Geloescht = DataColumnParser.DoMapping(cGeloescht, mappingDictionary);
            Col_Visible = DataColumnParser.DoMapping("Visible", mappingDictionary);
            Col_TextSort = DataColumnParser.DoMapping("TextSort", mappingDictionary);
            Col_Text = DataColumnParser.DoMapping("Text", mappingDictionary);
            Col_Bezeichnung = DataColumnParser.DoMapping("Bezeichnung", mappingDictionary);
            Col_Frist = DataColumnParser.DoMapping("Frist", mappingDictionary);
            Col_Wert = DataColumnParser.DoMapping("Wert", mappingDictionary);
            Col_Kuerzel = DataColumnParser.DoMapping("Kürzel", mappingDictionary);
            Col_MWSt = DataColumnParser.DoMapping("MWSt", mappingDictionary);
            Col_Konto = DataColumnParser.DoMapping("Konto", mappingDictionary);
        }

        /// <summary>
        /// Moves the grid's current cell to the row whose first cell matches work_Row's
        /// Bezeichnung; tables without that column are left as they are.
        /// </summary>
        private void RepositionGrid()
        {
            if (Col_Bezeichnung != null)
            {
                try
                {
                    int gridPos = -1;
                    int rowPos = 0;
                    // The scan runs over all rows without stopping, so with duplicates the last
                    // match wins: for first-cell values "A", "B", "A" and Bezeichnung "A", rowPos
                    // ends at 2. With no match rowPos stays 0 and the first row is selected.
                    foreach (DataGridViewRow row in DGV_Details.Rows)
                    {
                        gridPos++;
                        if (row.Cells[0].Value.ToString() == work_Row[Col_Bezeichnung].ToString())
                        {
                            rowPos = gridPos;
                        }
                    }
                    // Any exception in the scan or here, for example a null first cell or an empty
                    // grid where cell [0, 0] does not exist, is swallowed and the selection is
                    // left unchanged.
                    DGV_Details.CurrentCell = DGV_Details[0, rowPos];
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Looks in work_Table for another row with the same name as work_Row and returns the first
        /// one found, or null. The name column is Bezeichnung when it is mapped, otherwise Text.
        /// </summary>
        private DataRow RowAlreadyExist()
        {
            var stb = new StringBuilder();
            String strColumnName = null;
            String IDColumnName = GetIDColumnName();
            String BezeichnungColumnName = null;

            if (Col_Bezeichnung != null)
            {
                BezeichnungColumnName = Col_Bezeichnung.ColumnName;
            }
            else
            {
                BezeichnungColumnName = Col_Text.ColumnName;
            }
            // Columns are walked by index, which requires work_Row to have the same column layout
            // as work_Table. Values whose text is empty, including DBNull, add no condition.
            for (int i = 0; i < work_Row.ItemArray.Length; i++)
            {
                strColumnName = work_Table.Columns[i].ColumnName;
                if (!String.IsNullOrEmpty(work_Row[i].ToString()))
                {
                    // The ID condition excludes work_Row itself, so an edited record is not
                    // reported as its own duplicate; the ID value must be boxed as Int32 for the
                    // cast. Example: ID 7 and name "Kiste" give "<ID column> <> 7 AND
                    // Bezeichnung='Kiste'", with the parts in table column order.
                    if (strColumnName == IDColumnName)
                    {
                        if (stb.Length > 0)
                        {
                            stb.Append(" AND ");
                        }
                        stb.Append(strColumnName);
                        stb.Append(" <> ");
                        stb.Append((int)work_Row[i]);
                    }
                    else if (strColumnName == BezeichnungColumnName)
                    {
                        if (stb.Length > 0)
                        {
                            stb.Append(" AND ");
                        }
                        // The name is passed through
                        // DataTableExpressionHelpers.ExpressionStringLiteralEscaping before it is
                        // placed between single quotes in the filter expression.
                        stb.Append(strColumnName + "='" + DataTableExpressionHelpers.ExpressionStringLiteralEscaping(work_Row[i].ToString()) + "'");
                    }
                }
            }
            // If both values are empty the filter string is empty and DataTable.Select returns
            // every row, so the table's first row comes back whenever the table is not empty.
            var existingRows = work_Table.Select(stb.ToString());
            if (existingRows.Length > 0)
            {
                return existingRows[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fills a column that has no editor field; only the TVorgangZuschlagAbzugArt lookup table
        /// is handled, where the Zeitpunkt column gets 1 for the VRB data set key and 2 for any
        /// other key.
        /// </summary>
        private void SetSpecialWork_RowData()
        {
            ColumnMappingDictionary dummyMappingDictionary = null;
            DataColumn Col_VorgangZuschlagAbzugZeitpunkt = null;

            if (TableName == TableName_TVorgangZuschlagAbzugArt_LookUp)
            {
                // The mapping is built here because this column has no Col_ field of its own; if
                // the table lacks the column, nothing is written.
                dummyMappingDictionary = DataColumnParser.GetMappingDictionary(work_Table);
                Col_VorgangZuschlagAbzugZeitpunkt = DataColumnParser.DoMapping("VorgangZuschlagAbzugZeitpunkt", dummyMappingDictionary);
                if (Col_VorgangZuschlagAbzugZeitpunkt != null)
                {
                    if (DataSetKey == DataSetKey_Vorgang_ZuschlagAbzugArtVRB)
                    {
                        work_Row[Col_VorgangZuschlagAbzugZeitpunkt] = 1;
                    }
                    else
                    {
                        work_Row[Col_VorgangZuschlagAbzugZeitpunkt] = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the editor's inputs back into work_Row and touches only columns that MappColumns
        /// found, so unmapped columns keep their existing values.
        /// </summary>
        private void SetWork_RowData()
        {
            if (Col_Bezeichnung != null)
            {
                // With both Bezeichnung and Text mapped, both receive the same TextTxt text.
                work_Row[Col_Bezeichnung] = TextTxt.Text;
            }
            if (Col_Text != null)
            {
                work_Row[Col_Text] = TextTxt.Text;
                // TextSort holds at most the first 50 characters of the text: an 80-character text
                // stores characters 0 to 49, while a 12-character text is stored whole. This step
                // needs Col_TextSort to be mapped whenever Col_Text is.
                if (TextTxt.Text.Length == 0)
                {
                    work_Row[Col_TextSort] = String.Empty;
                }
                else
                {
                    work_Row[Col_TextSort] = TextTxt.Text.Substring(0, Math.Min(50, TextTxt.Text.Length));
                }
            }
            if (Col_Frist != null)
            {
                // The explicit decimal-to-int cast drops the fraction toward zero, so 14.9 is
                // stored as 14.
                work_Row[Col_Frist] = (int)FristTxt.Value;
            }
            if (Col_Wert != null)
            {
                // Wert and MWSt are stored as the controls' ValueText strings, not as numbers.
                work_Row[Col_Wert] = WertTxt.ValueText;
            }
            if (Col_Kuerzel != null)
            {
                work_Row[Col_Kuerzel] = KuerzelTxt.Text;
            }
            if (Col_MWSt != null)
            {
                work_Row[Col_MWSt] = MWStTxt.ValueText;
            }
            if (Col_Konto != null)
            {
                work_Row[Col_Konto] = KontoTxt.Text;
            }
        }

        #endregion Methoden

        #region EventHandler

        /// <summary>
        /// Pressing Delete in the grid runs the same confirmation and delete path as the delete
        /// button.
        /// </summary>
        private void DGV_Details_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete) ButtonDelete_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Deletes the current grid record after a Yes/No confirmation. Tables with a Geloescht
        /// column have the row flagged as deleted and references in other tables redirected by SQL;
        /// tables without it have some references cleared and the row removed. update_Data runs in
        /// both cases.
        /// </summary>
        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            // The guard requires the grid's DataSource to be a BindingSource and does nothing when
            // the grid is unbound, empty or has no current position.
            if ((DGV_Details.DataSource != null) && ((BindingSource)DGV_Details.DataSource).Count > 0 && ((BindingSource)DGV_Details.DataSource).Position >= 0)
            {
                if (MessageBox.Show("Soll dieser Eintrag wirklich gelöscht werden?", "OfficeFreund", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // work_Row and the ID below are read only after Prepare_Data has run with
                    // WorkMode.Delete.
                    Prepare_Data(WorkMode.Delete);
                    StringBuilder strSql = new StringBuilder();
                    DataTable dt = new DataTable();
                    // iUsedValue is the record's ID, read by name through Col_ID, and is spliced
                    // into every SQL statement below.
                    int iUsedValue = (Int32)work_Row[Col_ID.ColumnName];
                    int ArtikelMWStStandardChoiceID;
                    if (Col_Geloescht != null)
                    {
                        // The row is kept with its deleted flag set, and records elsewhere that
                        // point at this ID are moved to choice ID 1 so they no longer refer to it.
                        work_Row[Col_Geloescht.ColumnName] = true;
                        using (IDbAccessHelpers dbAH2 = DbManager.CreateMainDbAccess("Stgs_dlt"))
                        {
                            ArtikelMWStStandardChoiceID = -1;
                            // A DataSetKey with no case below only gets the deleted flag; no other
                            // table is changed.
                            switch (DataSetKey)
                            {
                                case "Vorgang_VersandArt":
                                    // For the three Vorgang keys, TVorgang rows whose status ID is
                                    // 5 are left out of the update and keep their old reference.
                                    strSql.Append("UPDATE TVorgang SET TVorgang.VorgangVersandArt_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TVorgang.VorgangStatus_FixedChoiceID)<>5) AND ((TVorgang.VorgangVersandArt_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Vorgang_BestellArt":
                                    strSql.Append("UPDATE TVorgang SET TVorgang.VorgangBestellArt_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TVorgang.VorgangStatus_FixedChoiceID)<>5) AND ((TVorgang.VorgangBestellArt_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Vorgang_ZahlungsArt":
                                    strSql.Append("UPDATE TVorgang SET TVorgang.VorgangZahlungsArt_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TVorgang.VorgangStatus_FixedChoiceID)<>5) AND ((TVorgang.VorgangZahlungsArt_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Artikel_MWSt":
                                    // The replacement tax choice is the row named "- ohne -"; if
                                    // none is found, ID 1 is used. The lookup runs on dbAH, while
                                    // the update that follows runs on dbAH2.
                                    strSql.Append("SELECT TArtikelMWSt_FixedChoice.ArtikelMWSt_FixedChoiceID ");
                                    strSql.Append("FROM TArtikelMWSt_FixedChoice ");
                                    strSql.Append("WHERE (((TArtikelMWSt_FixedChoice.Bezeichnung)='- ohne -'));");
                                    dt.Clear();
                                    dbAH.FillTable(dt, strSql.ToString());
                                    if (dt != null && dt.Rows.Count > 0)
                                    {
                                        ArtikelMWStStandardChoiceID = (Int32)dt.Rows[0]["ArtikelMWSt_FixedChoiceID"];
                                    }
                                    else
                                    {
                                        ArtikelMWStStandardChoiceID = 1;
                                    }
                                    if (ArtikelMWStStandardChoiceID > 0)
                                    {
                                        // The builder is emptied before reuse so that the SELECT
                                        // text does not end up in front of the UPDATE; the Einheit
                                        // case does the same between its two updates.
                                        strSql.Remove(0, strSql.Length);
                                        strSql.Append("UPDATE TArtikel SET TArtikel.ArtikelMWSt_FixedChoiceID = " + ArtikelMWStStandardChoiceID + " ");
                                        strSql.Append("WHERE (((TArtikel.ArtikelMWSt_FixedChoiceID)=" + iUsedValue + "));");
                                        dbAH2.ExecuteQueryExt(strSql.ToString());
                                    }
                                    break;

                                case "Artikel_Einheit":
                                    strSql.Append("UPDATE TArtikel SET TArtikel.ArtikelEinheit_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TArtikel.ArtikelEinheit_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    strSql.Remove(0, strSql.Length);
                                    strSql.Append("UPDATE TFahrzeug SET TFahrzeug.ArtikelEinheit_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TFahrzeug.ArtikelEinheit_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Artikel_LagerOrt":
                                    strSql.Append("UPDATE TArtikelBestand SET TArtikelBestand.LagerOrt_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TArtikelBestand.LagerOrt_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Artikel_Gruppe":
                                    // For the two group keys the assignment rows are deleted
                                    // outright, and work_Row is also marked deleted after its flag
                                    // was set, unlike the other keys, which keep the row.
                                    strSql.Append("DELETE FROM TArtikelGruppenZuordnung ");
                                    strSql.Append("WHERE (((TArtikelGruppenZuordnung.ArtikelGruppe_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    work_Row.Delete();
                                    break;

                                case "Fahrzeug_Hersteller":
                                    strSql.Append("UPDATE TFahrzeug SET TFahrzeug.FahrzeugHersteller_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TFahrzeug.FahrzeugHersteller_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Fahrzeug_Modellbezeichnung":
                                    strSql.Append("UPDATE TFahrzeug SET TFahrzeug.FahrzeugModellbezeichnung_FixedChoiceID = 1 ");
                                    strSql.Append("WHERE (((TFahrzeug.FahrzeugModellbezeichnung_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Person_Gruppe":
                                    strSql.Append("DELETE FROM TPersonGruppenZuordnung ");
                                    strSql.Append("WHERE (((TPersonGruppenZuordnung.PersonGruppe_FixedChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    work_Row.Delete();
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // For the Zahlungsziel and Skonto keys, TPerson references to this ID are
                        // set to NULL first; for every key the row is then removed after the
                        // database helper has been disposed.
                        using (IDbAccessHelpers dbAH2 = DbManager.CreateMainDbAccess("ZKo_dlt"))
                        {
                            switch (DataSetKey)
                            {
                                case "Vorgang_Zahlungsziel":
                                    strSql.Append("UPDATE TPerson SET TPerson.VorgangZahlungsZiel_ChoiceID = NULL ");
                                    strSql.Append("WHERE (((TPerson.VorgangZahlungsZiel_ChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;

                                case "Vorgang_Skonto":
                                    strSql.Append("UPDATE TPerson SET TPerson.VorgangSkonto_ChoiceID = NULL ");
                                    strSql.Append("WHERE (((TPerson.VorgangSkonto_ChoiceID)=" + iUsedValue + "));");
                                    dbAH2.ExecuteQueryExt(strSql.ToString());
                                    break;
                            }
                        }
                        work_Row.Delete();
                    }
                    update_Data();
                }
            }
        }

        /// <summary>
        /// Double-clicking a grid cell confirms through CmdOk, except when ConfigIdF is "Alle" or
        /// ConfigId is one of the seven listed ids, in which case the double-click does nothing.
        /// </summary>
        private void DGV_Details_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ConfigIdF != "Alle"
                && ConfigId != "Vorgang_Vorgangsnummern"
                && ConfigId != "Vorgang_Typ"
                && ConfigId != "Artikel_Preisgruppen"
                && ConfigId != "Person_Kundennummern"
                && ConfigId != "Netzwerk"
                && ConfigId != "Sucheinstellungen"
                && ConfigId != "Vorgang_Waehrung"
                )
            {
                CmdOk.PerformExecute();
            }
        }

        #endregion EventHandler
    }
}
