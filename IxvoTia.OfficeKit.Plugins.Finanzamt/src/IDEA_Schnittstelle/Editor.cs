/*
 * Builds a three-column grid from the export description: for each table across all media, one row
 * with an empty column cell, followed by one row per column of its VariableLength layout. The form
 * keeps the description it was given and edits it in place. The click handler walks the same
 * tables again and finds each row's target by table name and column name, so both passes depend on
 * those names.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using v20020801 = OF.Finanzamt.v20020801;

namespace IxvoTia.Wo5.Finanzamt.IDEA_Schnittstelle
{
    /// <summary>
    /// Zeigt die Beschreibungen einer Exportbeschreibung (je Tabelle und je Spalte) zum Bearbeiten.
    /// Mit "Übernehmen" (DialogResult.OK) stehen die geänderten Texte in der Exportbeschreibung;
    /// eine leere Beschreibung wird zu null.
    /// </summary>
    public sealed class Editor : KryptonForm
    {
        private const string cTabelle = "Tabelle";
        private const string cSpalte = "Spalte";
        private const string cBeschreibung = "Beschreibung";

        private readonly v20020801.DataSet descr;
        private readonly KryptonDataGridView grid = new KryptonDataGridView();
        private readonly OKButton btnOk = new OKButton();
        private readonly OKButton btnAbbruch = new OKButton();

        public Editor(v20020801.DataSet descr)
        {
            this.descr = descr;
            Text = "Beschreibungen des Exports";
            ClientSize = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.Columns.Add(cTabelle, cTabelle);
            grid.Columns.Add(cSpalte, cSpalte);
            grid.Columns.Add(cBeschreibung, cBeschreibung);
            grid.Columns[cTabelle].ReadOnly = true;
            grid.Columns[cSpalte].ReadOnly = true;
            grid.Columns[cBeschreibung].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // Je Tabelle eine Zeile ohne Spalte, dann ihre Spalten.
            foreach (v20020801.Table table in descr.Media.SelectMany(m => m.Table))
            {
                // The null column cell marks the table's own row; btnOk_Click uses it to tell
                // table descriptions from column descriptions.
                grid.Rows.Add(table.Name, null, table.Description);
                // The cast expects Item1 to hold a VariableLength; any other layout object throws
                // InvalidCastException here.
                foreach (ColumnType column in ((v20020801.VariableLength)table.Item1).Items)
                    grid.Rows.Add(table.Name, column.Name, column.Description);
            }

            btnOk.Values.Text = "Übernehmen";
            btnOk.Dock = DockStyle.Bottom;
            btnOk.Click += btnOk_Click;
            btnAbbruch.Values.Text = "Abbrechen";
            btnAbbruch.Dock = DockStyle.Bottom;
            // Cancel closes the form through its DialogResult alone and leaves the description
            // untouched.
            btnAbbruch.DialogResult = DialogResult.Cancel;
            Controls.Add(grid);
            Controls.Add(btnOk);
            Controls.Add(btnAbbruch);
            AcceptButton = btnOk;
            CancelButton = btnAbbruch;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // EndEdit commits a cell still in edit mode; without it, the text typed last would be
            // missing from the values read below.
            grid.EndEdit();
            foreach (v20020801.Table table in descr.Media.SelectMany(m => m.Table))
            {
                var columns = ((v20020801.VariableLength)table.Item1).Items;
                // A row belongs to a table by its Tabelle cell; a column row then goes to the
                // first column of that table with the same name, and First throws if none matches.
                foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => table.Name.Equals(r.Cells[cTabelle].Value)))
                {
                    string text = row.Cells[cBeschreibung].Value as string;
                    // Whitespace-only text also counts as empty here.
                    if (string.IsNullOrWhiteSpace(text))
                        text = null;
                    string columnName = row.Cells[cSpalte].Value as string;
                    if (columnName == null)
                        table.Description = text;
                    else
                        columns.First(c => c.Name == columnName).Description = text;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
