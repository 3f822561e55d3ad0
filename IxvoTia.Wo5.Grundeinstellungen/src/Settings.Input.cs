/*
 * Handles the edit, new, cancel and save buttons of the settings detail editor, plus the checks
 * that run on save and on closing. New and Edit call Prepare_Data with a WorkMode and then
 * Init_StandardEditor. OK first runs IsInputValid, then PrepareDataForUpdate fills work_Row and
 * adds it to work_Table when needed, and only then does update_Data run. On exit, number-range
 * configurations are refused if rows were deleted or if an integer column holds a non-integer
 * value.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Grundeinstellungen
{
    public sealed partial class Settings : Wo5MaskOnlyInputWindow
    {
        #region _________ event handler _________
        #region *** edit button ***
        /// <summary>
        /// Does nothing unless the grid is bound to a BindingSource that has at least one row and a
        /// current position, so Edit never starts without a row to edit.
        /// </summary>
        private void ButtonEdit_Click(object sender, System.EventArgs e)
        {
            BindingSource bs = (BindingSource)this.DGV_Details.DataSource;

            if (bs != null)
            {
                if (bs.Count > 0 && bs.Position >= 0)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    Prepare_Data(WorkMode.Edit);

                    Init_StandardEditor();

                    Cursor.Current = Cursors.Default;
                }
            }
        }
        #endregion

        #region *** create work row ***
        /// <summary>
        /// The editor values are written by the two Set calls before the existing-row lookup, so
        /// they go into the original work_Row. If a match is then swapped in, only the deleted and
        /// visible flags below are written to that existing row.
        /// </summary>
        void PrepareDataForUpdate()
        {
            SetWork_RowData();

            SetSpecialWork_RowData();

            DataRow alreadyExistingRow = this.RowAlreadyExist();

            //
            //If Row already exist the updated row becomes the already existing row.
            //
            if (alreadyExistingRow != null)
            {
                // A matching row is reused, so the work row filled above is neither added nor
                // otherwise used here.
                work_Row = alreadyExistingRow;
            }

            // Both flag columns are optional; the flags are set only when the column exists, so a
            // saved row always comes out not deleted and visible.
            if (this.Col_Geloescht != null)
            {
                this.work_Row[this.Col_Geloescht.ColumnName] = (object)false;
            }
            if (this.Col_Visible != null)
            {
                this.work_Row[this.Col_Visible.ColumnName] = true;
            }

            // Rows are appended only in New mode and only when no match was found; in Edit mode
            // nothing is added here.
            if (alreadyExistingRow == null)
            {
                if (this.work_Mode == WorkMode.New)
                {
                    work_Table.Rows.Add(this.work_Row);
                }
            }
        }
        #endregion
        #region *** new data ***
        private void ButtonNew_Click(object sender, EventArgs e)
        {
            Prepare_Data(WorkMode.New);
            Init_StandardEditor();
        }
        #endregion

        #region *** cancel ***
        /// <summary>
        /// Goes back to the detail display without calling PrepareDataForUpdate, so nothing from
        /// the editor is written into a row.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            show_DetailData();
        }
        #endregion

        #region *** save data ***
        /// <summary>
        /// Invalid input skips both steps. The row must be prepared before update_Data runs.
        /// </summary>
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            if (IsInputValid())
            {
                PrepareDataForUpdate();
                update_Data();
            }
        }
        #endregion
        #endregion _______ event handler _________

        #region _________ properties _________
        private string CallID
        {
            get
            {
                return this._CallID;
            }
            set
            {
                this._CallID = value;
            }
        }
        private string SQL
        {
            get
            {
                return this._SQL;
            }
            set
            {
                this._SQL = value;
            }
        }
        #endregion _______ properties _________

        #region _________ private methods _________

        /// <summary>
        /// Only the two group configurations are checked. String.Compare with ignoreCase false is
        /// case-sensitive, so "Alle" is rejected while "alle" passes. Every other configuration is
        /// always valid.
        /// </summary>
        private bool IsInputValid()
        {
            bool valid = true;

            string configId = DataSetKey;

            if ("Artikel_Gruppe".Equals(configId) || "Person_Gruppe".Equals(configId))
            {
                if (String.Compare(this.TextTxt.Text, "Alle", false) == 0)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("Es kann keine Gruppe 'Alle' angelegt werden, da diese Gruppe zu internen Zwecken verwendet wird!"), "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    valid = false;
                }
            }

            return valid;
        }

        private bool IsValid()
        {
            // Only EditorTyp 1 requires non-empty text; every other editor type returns true.
            switch (EditorTyp)
            {
                case 1:
                    if (string.IsNullOrEmpty(TextTxt.Text) == true) return false;
                    break;
            }

            return true;
        }

        WorkMode work_Mode
        {
            get { return this._work_Mode;   }
            set { this._work_Mode = value;  }
        }
        #endregion _______ private methods _________

        #region _________ INPUT VALIDATION _________
        /// <summary>
        /// Prüft bei Kunden- und Auftragsnummerneinstellungen, dass keine Zeilen entfernt wurden und alle Ganzzahlspalten gültige Werte enthalten.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // The base check runs first. The checks below are skipped if it already cancelled or
            // if the window is closing with DialogResult.Cancel.
            base.OnValidateOnExit(e);

            if (e.Cancel == false && this.DialogResult != DialogResult.Cancel)
            {
                string configId = base.ConfigId;
                if (configId == "Person_Kundennummern" || configId == "Vorgang_Vorgangsnummern")
                {
                    System.Data.DataTable boundDataTable = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)this.DGV_Details.DataSource);
                    // Select() with no filter leaves out rows in the Deleted state, but Rows.Count
                    // still includes them. For example, 5 rows with one deleted gives 4 against 5,
                    // which counts as a removal.
                    DataRow[] rowsOfDt = boundDataTable.Select();

                    // The assignment stores the comparison in e.Cancel, so a mismatch both blocks
                    // closing and shows the message.
                    if (e.Cancel = !(rowsOfDt.Length == boundDataTable.Rows.Count))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format("Es wurden Zeilen entfernt! Dies ist nicht zulässig!{0}Bitte brechen Sie den Vorgang ab und beginnen Sie erneut!",Environment.NewLine), "Validierung: Nummernkreise",MessageBoxButtons.OK,MessageBoxIcon.Error);
                    }
                    else
                    {
                        foreach (var row in rowsOfDt)
                        {
                            foreach (DataGridViewColumn column in this.DGV_Details.Columns)
                            {
                                // Each grid column is matched to its data column through
                                // DataPropertyName.
                                DataColumn dataColumn = boundDataTable.Columns[column.DataPropertyName];

                                // && binds tighter than ||, so each type is checked on its own. A
                                // DBNull cell also fails the is-int or is-byte test and blocks
                                // closing. The first bad cell shows one message and returns.
                                if( dataColumn.DataType == typeof(int) && !(row[dataColumn] is int) || 
                                    dataColumn.DataType == typeof(byte) && !(row[dataColumn] is byte ))
                                {
                                    e.Cancel = true;
                                    System.Windows.Forms.MessageBox.Show(string.Format("Ein in Spalte '{1}' eingetragener Wert kann nicht in eine Ganzzahl umgewandelt werden!{0}Bitte beheben Sie dies oder verlassen Sie das Fenster mit 'Abbrechen'.", Environment.NewLine, column.HeaderText), "Überprüfung: Nummernkreise", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion _________ INPUT VALIDATION _________
    }
}
