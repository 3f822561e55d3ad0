using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Die Zeilen, auf die sich ein Befehl bezieht, und die Rückfragen beim Löschen.
    /// </summary>
    public partial class Wo5MainWindow
    {
        /// <summary>
        /// Die Datenzeilen hinter dem Grid: mit All alle angezeigten Zeilen (gefiltert, in der
        /// angezeigten Reihenfolge), sonst die markierten Zeilen in Anzeigereihenfolge, und ohne
        /// Markierung die aktuelle Zeile. Die Eingabezeile für neue Datensätze zählt nicht mit.
        /// </summary>
        protected DataRow[] GetDataRowsToProceed(DataGridView Grid, bool All)
        {
            var Rows = new List<DataRow>();
            if (Grid == null)
                return Rows.ToArray();

            if (All)
            {
                foreach (DataGridViewRow GridRow in Grid.Rows)
                    AddBoundRow(Rows, GridRow);
            }
            else
            {
                // SelectedRows steht in der Reihenfolge des Markierens; gezählt wird nach Index.
                var Selected = new SortedDictionary<int, DataGridViewRow>();
                foreach (DataGridViewRow GridRow in Grid.SelectedRows)
                    Selected[GridRow.Index] = GridRow;
                // Bei Zellenmarkierung gelten die Zeilen der markierten Zellen.
                if (Selected.Count == 0)
                    foreach (DataGridViewCell Cell in Grid.SelectedCells)
                        Selected[Cell.RowIndex] = Cell.OwningRow;
                if (Selected.Count == 0 && Grid.CurrentRow != null)
                    Selected[Grid.CurrentRow.Index] = Grid.CurrentRow;
                foreach (DataGridViewRow GridRow in Selected.Values)
                    AddBoundRow(Rows, GridRow);
            }
            return Rows.ToArray();
        }

        /// <summary>
        /// Die angezeigten Datenzeilen des Grids (in Anzeigereihenfolge), die der Filter auswählt
        /// (ein DataTable-Ausdruck, etwa "[Spalte]" für die angehakten Zeilen).
        /// </summary>
        protected DataRow[] GetDataRowsToProceed(DataGridView Grid, string Filter)
        {
            DataRow[] Shown = GetDataRowsToProceed(Grid, true);
            if (Shown.Length == 0)
                return Shown;
            var Passend = new HashSet<DataRow>(Shown[0].Table.Select(Filter));
            var Rows = new List<DataRow>();
            foreach (DataRow Row in Shown)
                if (Passend.Contains(Row))
                    Rows.Add(Row);
            return Rows.ToArray();
        }

        private static void AddBoundRow(List<DataRow> Rows, DataGridViewRow GridRow)
        {
            if (GridRow == null || GridRow.IsNewRow)
                return;
            if (GridRow.DataBoundItem is DataRowView View && View.Row.RowState != DataRowState.Detached && !Rows.Contains(View.Row))
                Rows.Add(View.Row);
        }

        /// <summary>
        /// Fragt, ob die markierten Datensätze des Grids gelöscht werden sollen; false ohne
        /// markierte Datensätze. deleteFiles: die zugehörigen Dateien werden mit gelöscht, die
        /// Frage sagt es dazu.
        /// </summary>
        protected bool ConfirmDeletion(DataGridView Grid, bool deleteFiles)
        {
            int Count = GetDataRowsToProceed(Grid, false).Length;
            if (Count == 0)
                return false;

            string Text = Count == 1
                ? "Soll der markierte Datensatz gelöscht werden?"
                : $"Sollen die {Count} markierten Datensätze gelöscht werden?";
            if (deleteFiles)
                Text += "\r\n\r\nDie zugehörigen Dateien werden ebenfalls gelöscht.";
            return MessageBox.Show(this, Text, "Löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Meldet ein fehlgeschlagenes Löschen; ein gelungenes zeigt die Liste selbst.
        /// </summary>
        protected void InformDeletionResult(bool Succeeded)
        {
            if (!Succeeded)
                MessageBox.Show(this, "Die Datensätze konnten nicht (vollständig) gelöscht werden. Möglicherweise werden sie noch verwendet.", "Löschen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
