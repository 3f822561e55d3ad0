using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Hält die Reihenfolge der Zeilen eines OKGrid in einer Sortierspalte ("Sorting") fest.
    /// Ein Sortierwert besteht aus Abschnitten fester Breite, getrennt durch '.', z.B. "000010"
    /// für eine Zeile und "000010.000001" für ihre erste Unterzeile (Set-/Kombi-Details); der
    /// ordinale Textvergleich ergibt so die Anzeige-Reihenfolge. Zeilen der obersten Ebene haben
    /// Abstände (Step), damit neue Zeilen meist ohne Umnummerieren dazwischen passen.
    /// Mit Activated bedienen CmdRowUp/CmdRowDown/CmdRowDelete die aktuelle Zeile des Grids.
    /// </summary>
    public sealed class OKGridRowSorting : Component, ISupportInitialize
    {
        private const int SegmentWidth = 6;
        private const int Step = 10;
        private const char Separator = '.';
        private const string SortingParsedName = "Sorting";

        private OKGrid _Owner;
        private OKCommand _CmdRowUp, _CmdRowDown, _CmdRowDelete;
        private bool _Activated;
        private bool Initializing;

        public OKGridRowSorting()
        {
        }

        public OKGridRowSorting(IContainer container)
        {
            container.Add(this);
        }

        #region Properties
        [Category("KIT.Behavior"), DefaultValue(null)]
        public OKGrid Owner
        {
            get { return _Owner; }
            set { _Owner = value; }
        }

        [Category("KIT.Behavior"), DefaultValue(false)]
        public bool Activated
        {
            get { return _Activated; }
            set
            {
                if (_Activated == value) return;
                _Activated = value;
                if (!Initializing) AttachCommands(value);
            }
        }

        [Category("KIT.Behavior"), DefaultValue(null)]
        public OKCommand CmdRowUp
        {
            get { return _CmdRowUp; }
            set { SwapCommand(ref _CmdRowUp, value, CmdRowUp_Execute); }
        }

        [Category("KIT.Behavior"), DefaultValue(null)]
        public OKCommand CmdRowDown
        {
            get { return _CmdRowDown; }
            set { SwapCommand(ref _CmdRowDown, value, CmdRowDown_Execute); }
        }

        [Category("KIT.Behavior"), DefaultValue(null)]
        public OKCommand CmdRowDelete
        {
            get { return _CmdRowDelete; }
            set { SwapCommand(ref _CmdRowDelete, value, CmdRowDelete_Execute); }
        }

        /// <summary>
        /// Name der Sortierspalte in der Tabelle des Grids (die Spalte mit dem Namen "Sorting").
        /// </summary>
        [Browsable(false)]
        public string SortingColumnName
        {
            get
            {
                DataTable table = GetTable();
                DataColumn column = table == null ? null : DataColumnParser.FindColumn(SortingParsedName, table);
                return column == null ? SortingParsedName : column.ColumnName;
            }
        }
        #endregion

        #region Sorting operations
        /// <summary>
        /// Prüft, ob die Sortierwerte der Zeilen in ihrer Array-Reihenfolge aufsteigend sind
        /// (Changed = nein) und ob ihre Ebenen zusammenpassen: die erste Zeile steht auf der
        /// obersten Ebene, jede weitere höchstens eine Ebene tiefer als ihre Vorgängerin
        /// (LvChanged = nein). Fehlende Werte gelten als Änderung.
        /// </summary>
        public void CheckSorting(DataRow[] Rows, out bool Changed, out bool LvChanged)
        {
            Changed = false;
            LvChanged = false;
            string previous = null;
            int previousLevel = -1;
            foreach (DataRow row in Rows)
            {
                string value = GetSortValue(row);
                if (value == null) { Changed = true; previousLevel = 0; continue; }
                int level = GetLevel(value);
                if (level > previousLevel + 1) LvChanged = true;
                if (previous != null && string.CompareOrdinal(previous, value) >= 0) Changed = true;
                previous = value;
                previousLevel = level;
            }
            if (LvChanged) Changed = true;
        }

        /// <summary>
        /// Nummeriert die Zeilen in Array-Reihenfolge neu (relativ, beginnend bei Step) und behält
        /// dabei die Ebene jeder Zeile; eine Zeile ohne Wert steht auf der obersten Ebene, eine zu
        /// tiefe Ebene wird auf die nächste zulässige angehoben.
        /// </summary>
        public void ApplySorting(DataRow[] Rows)
        {
            string column = SortingColumnName;
            List<int> counters = new List<int>();
            foreach (DataRow row in Rows)
            {
                string value = GetSortValue(row, column);
                int level = value == null ? 0 : Math.Min(GetLevel(value), counters.Count);
                while (counters.Count > level + 1) counters.RemoveAt(counters.Count - 1);
                if (counters.Count == level) counters.Add(0);
                counters[level] += level == 0 ? Step : 1;
                row[column] = string.Join(Separator.ToString(), counters.Select(c => FormatSegment(c, row, column)));
            }
        }

        /// <summary>
        /// Gibt den Zeilen (noch nicht in der Tabelle) ihren Platz vor der Anzeigezeile Index
        /// (Index außerhalb: am Ende). Mit ApplyBlockSorting wird der Block vorher relativ
        /// nummeriert (ApplySorting). Reicht der Abstand zwischen den Nachbarn nicht, werden die
        /// folgenden Zeilen verschoben, wenn AllowRenumbering gilt, sonst alle Zeilen neu
        /// durchnummeriert.
        /// </summary>
        public void InsertAt(int Index, DataRow[] Rows, bool ApplyBlockSorting, bool AllowRenumbering)
        {
            if (Rows == null || Rows.Length == 0) return;
            string column = SortingColumnName;
            if (ApplyBlockSorting || Rows.Any(r => GetSortValue(r, column) == null))
                ApplySorting(Rows);
            // Ohne ApplyBlockSorting gilt die Reihenfolge der eigenen Sortierwerte des Blocks (etwa die Stückliste einer
            // Artikelkombination, die in der Reihenfolge ihrer Datensätze geladen ist), nicht die des Arrays.
            Array.Copy(Rows.OrderBy(r => GetSortValue(r, column), StringComparer.Ordinal).ToArray(), Rows, Rows.Length);

            List<DataRow> existing = GetRowsInOrder(column);
            List<DataRow> heads = existing.Where(r => GetLevel(GetSortValue(r, column)) == 0).ToList();
            int blockHeads = Rows.Count(r => GetLevel(GetSortValue(r, column)) == 0);

            // The block goes in front of the block (head row with its children) that holds the
            // row now shown at Index; outside the rows it is appended.
            DataRow atIndex = Index >= 0 && Index < existing.Count ? existing[Index] : null;
            DataRow nextHead = atIndex == null ? null : GetHead(atIndex, heads, column);
            int nextIndex = nextHead == null ? heads.Count : heads.IndexOf(nextHead);
            if (nextIndex < 0) { nextIndex = heads.Count; nextHead = null; }
            int nextPos = nextHead == null ? int.MaxValue : GetTopPosition(GetSortValue(nextHead, column));
            int prevPos = nextIndex == 0 ? 0 : GetTopPosition(GetSortValue(heads[nextIndex - 1], column));

            int gap = nextPos == int.MaxValue ? (blockHeads + 1) * Step : (nextPos - prevPos) / (blockHeads + 1);
            if (gap < 1)
            {
                // No room: renumber the existing rows with the block placed in between.
                RenumberTopLevel(existing, heads, Rows, nextIndex, AllowRenumbering ? nextIndex : 0, column);
                return;
            }
            AssignTopLevel(Rows, prevPos, Math.Min(gap, Step), column);
        }

        /// <summary>
        /// Löscht die Zeilen an den Anzeigepositionen samt ihren Unterzeilen.
        /// </summary>
        public void DeleteRows(int[] ViewIndices)
        {
            if (_Owner == null || _Owner.DataSource == null || ViewIndices == null) return;
            string column = SortingColumnName;
            List<DataRow> toDelete = new List<DataRow>();
            foreach (int index in ViewIndices.Distinct().OrderByDescending(i => i))
            {
                DataRow row = DataTableInBindingSourceTools.GetDataRow(_Owner.DataSource, index);
                if (row == null) continue;
                toDelete.Add(row);
                toDelete.AddRange(GetChildRows(row, column));
            }
            foreach (DataRow row in toDelete.Distinct())
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    row.Delete();
        }
        #endregion

        #region Commands
        private void SwapCommand(ref OKCommand field, OKCommand value, EventHandler handler)
        {
            if (field != null) field.Execute -= handler;
            field = value;
            if (field != null && _Activated && !Initializing) field.Execute += handler;
        }

        private void AttachCommands(bool attach)
        {
            foreach (var pair in new[] {
                Tuple.Create(_CmdRowUp, (EventHandler)CmdRowUp_Execute),
                Tuple.Create(_CmdRowDown, (EventHandler)CmdRowDown_Execute),
                Tuple.Create(_CmdRowDelete, (EventHandler)CmdRowDelete_Execute) })
            {
                if (pair.Item1 == null) continue;
                pair.Item1.Execute -= pair.Item2;
                if (attach) pair.Item1.Execute += pair.Item2;
            }
        }

        private void CmdRowUp_Execute(object sender, EventArgs e)
        {
            MoveCurrentRow(-1);
        }

        private void CmdRowDown_Execute(object sender, EventArgs e)
        {
            MoveCurrentRow(1);
        }

        private void CmdRowDelete_Execute(object sender, EventArgs e)
        {
            if (_Owner == null || _Owner.ReadOnly) return;
            List<int> indices = new List<int>();
            foreach (DataGridViewRow row in _Owner.SelectedRows)
                if (!row.IsNewRow) indices.Add(row.Index);
            if (indices.Count == 0 && _Owner.CurrentCellAddress.Y >= 0 && _Owner.CurrentCellAddress.Y != _Owner.NewRowIndex)
                indices.Add(_Owner.CurrentCellAddress.Y);
            DeleteRows(indices.ToArray());
        }

        /// <summary>
        /// Tauscht den Block der aktuellen Zeile (Zeile der obersten Ebene samt Unterzeilen) mit
        /// dem vorigen bzw. nächsten Block.
        /// </summary>
        private void MoveCurrentRow(int direction)
        {
            if (_Owner == null || _Owner.ReadOnly || _Owner.DataSource == null) return;
            string column = SortingColumnName;
            DataRow current = DataTableInBindingSourceTools.GetDataRow(_Owner.DataSource, _Owner.CurrentCellAddress.Y);
            if (current == null || GetSortValue(current, column) == null) return;
            List<DataRow> heads = GetRowsInOrder(column).Where(r => GetLevel(GetSortValue(r, column)) == 0).ToList();
            DataRow head = GetHead(current, heads, column);
            int i = heads.IndexOf(head);
            int j = i + direction;
            if (i < 0 || j < 0 || j >= heads.Count) return;

            DataRow other = heads[j];
            List<DataRow> blockA = new List<DataRow> { head }; blockA.AddRange(GetChildRows(head, column));
            List<DataRow> blockB = new List<DataRow> { other }; blockB.AddRange(GetChildRows(other, column));
            string posA = GetTopSegment(GetSortValue(head, column));
            string posB = GetTopSegment(GetSortValue(other, column));
            int spalte = _Owner.CurrentCellAddress.X;
            foreach (DataRow r in blockA) r[column] = posB + GetSortValue(r, column).Substring(posA.Length);
            foreach (DataRow r in blockB) r[column] = posA + GetSortValue(r, column).Substring(posB.Length);
            // Der Cursor folgt der verschobenen Zeile (die Liste zeigt ihre Zeilen nach der Sortierspalte).
            foreach (DataGridViewRow r in _Owner.Rows)
                if (!r.IsNewRow && r.DataBoundItem is DataRowView v && v.Row == current && spalte >= 0) { _Owner.CurrentCell = r.Cells[spalte]; break; }
        }
        #endregion

        #region Helpers
        private DataTable GetTable()
        {
            return _Owner == null || _Owner.DataSource == null ? null : DataTableInBindingSourceTools.GetAttachedDataTable(_Owner.DataSource);
        }

        private List<DataRow> GetRowsInOrder(string column)
        {
            DataTable table = GetTable();
            if (table == null || !table.Columns.Contains(column)) return new List<DataRow>();
            return table.Select(string.Format("[{0}] IS NOT NULL", column), null, DataViewRowState.CurrentRows)
                .OrderBy(r => GetSortValue(r, column), StringComparer.Ordinal).ToList();
        }

        private IEnumerable<DataRow> GetChildRows(DataRow head, string column)
        {
            string value = GetSortValue(head, column);
            if (value == null) return Enumerable.Empty<DataRow>();
            string prefix = value + Separator;
            return GetRowsInOrder(column).Where(r => GetSortValue(r, column).StartsWith(prefix, StringComparison.Ordinal));
        }

        private static DataRow GetHead(DataRow row, List<DataRow> heads, string column)
        {
            string top = GetTopSegment(GetSortValue(row, column));
            return heads.FirstOrDefault(h => GetSortValue(h, column) == top) ?? row;
        }

        /// <summary>
        /// Vergibt den Zeilen der obersten Ebene des Blocks die Positionen prevPos+gap,
        /// prevPos+2*gap ...; Unterzeilen folgen ihrer Kopfzeile.
        /// </summary>
        private static void AssignTopLevel(DataRow[] Rows, int prevPos, int gap, string column)
        {
            int pos = prevPos;
            string currentTop = null;
            foreach (DataRow row in Rows)
            {
                string value = GetSortValue(row, column);
                string rest = value == null ? string.Empty : value.Substring(GetTopSegment(value).Length);
                if (GetLevel(value) == 0 || currentTop == null)
                {
                    pos += gap;
                    currentTop = FormatSegment(pos, row, column);
                    rest = string.Empty;
                }
                row[column] = currentTop + rest;
            }
        }

        /// <summary>
        /// Nummeriert ab der Kopfzeile firstToRenumber alle Blöcke mit Step neu und setzt den neuen
        /// Block an die Stelle insertAt.
        /// </summary>
        private static void RenumberTopLevel(List<DataRow> existing, List<DataRow> heads, DataRow[] block, int insertAt, int firstToRenumber, string column)
        {
            var blocks = new List<List<DataRow>>();
            foreach (DataRow head in heads)
            {
                string prefix = GetSortValue(head, column) + Separator;
                var b = new List<DataRow> { head };
                b.AddRange(existing.Where(r => GetSortValue(r, column).StartsWith(prefix, StringComparison.Ordinal)));
                blocks.Add(b);
            }
            int pos = firstToRenumber == 0 ? 0 : GetTopPosition(GetSortValue(heads[firstToRenumber - 1], column));
            for (int i = firstToRenumber; i <= blocks.Count; i++)
            {
                if (i == insertAt)
                {
                    AssignTopLevel(block, pos, Step, column);
                    pos += Step * Math.Max(1, block.Count(r => GetLevel(GetSortValue(r, column)) == 0));
                }
                if (i == blocks.Count) break;
                pos += Step;
                string oldTop = GetTopSegment(GetSortValue(blocks[i][0], column));
                string newTop = FormatSegment(pos, blocks[i][0], column);
                foreach (DataRow r in blocks[i])
                    r[column] = newTop + GetSortValue(r, column).Substring(oldTop.Length);
            }
        }

        private string GetSortValue(DataRow row)
        {
            return GetSortValue(row, SortingColumnName);
        }

        private static string GetSortValue(DataRow row, string column)
        {
            if (row.RowState == DataRowState.Deleted || !row.Table.Columns.Contains(column)) return null;
            object value = row[column];
            return value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString()) ? null : value.ToString();
        }

        private static int GetLevel(string value)
        {
            return value == null ? 0 : value.Count(c => c == Separator);
        }

        private static string GetTopSegment(string value)
        {
            int i = value.IndexOf(Separator);
            return i < 0 ? value : value.Substring(0, i);
        }

        private static int GetTopPosition(string value)
        {
            int pos;
            return int.TryParse(GetTopSegment(value), out pos) ? pos : 0;
        }

        /// <summary>Ein Abschnitt in fester Breite; ist die Sortierspalte schmaler (TArtikelSetDetail.PositionIntern: 4), in ihrer Breite.</summary>
        private static string FormatSegment(int value, DataRow row, string column)
        {
            int width = row.Table.Columns[column].MaxLength;
            return value.ToString(new string('0', width > 0 && width < SegmentWidth ? width : SegmentWidth));
        }
        #endregion

        #region ISupportInitialize
        public void BeginInit()
        {
            Initializing = true;
        }

        public void EndInit()
        {
            Initializing = false;
            AttachCommands(_Activated);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing) AttachCommands(false);
            base.Dispose(disposing);
        }
    }
}
