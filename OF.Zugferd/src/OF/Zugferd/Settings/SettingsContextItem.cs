/*
 * Base for one page of ZUGFeRD settings, holding a title, the query that both loads and saves the
 * rows, the editable column names and three per-row delegates supplied by subclasses. The table
 * loads on first access to Table. AutosetAll runs the AutoSet delegate over its rows. Store writes
 * back only the changed rows through the same query. Row descriptions for error logs come from
 * GetInfoValueFor, which subclasses may override.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Wo5.GUITools;

namespace OF.Zugferd.Settings
{
    internal class SettingsContextItem
    {
        private string[] _EditCol;

        protected SettingsContextItem(string Titel, string SQL, string EditCol, Func<DataRow, bool> AutoSet, Func<DataRow, bool> Validate, Func<DataRow, DataColumn, string> Select)
        {
            this.Titel = Titel;
            this.SQL = SQL;
            this.AutoSet = AutoSet;
            this.Validate = Validate;
            this.Select = Select;
            // Edit column names in priority order, matched exactly against the grid's
            // DataPropertyName values.
            this._EditCol = EditCol.Split('|');
        }
        public string Titel { get; private set; }
        public string SQL { get; private set; }
        public Func<DataRow, bool> AutoSet { get; protected set; }
        public Func<DataRow, bool> Validate { get; private set; }
        public Func<DataRow, DataColumn, string> Select { get; private set; }

        protected DataTable t { get; private set; }
        public DataTable Table
        {
            get
            {
                // FillData runs only on the first access; later reads return the same table,
                // including unsaved edits.
                if (t == null)
                {
                    t = new DataTable();
                    FillData(t);
                }
                return t;
            }
        }
        protected virtual void FillData(DataTable t)
        {
            using (var db = DbManager.CreateMainDbAccess("ZFSetup"))
                db.FillTable(t, SQL);
            // Den Schlüssel der Zeile (erste Spalte der Abfrage) braucht das Speichern unter seinem Namen; das Raster zeigt ihn nicht.
            t.Columns[0].ColumnMapping = MappingType.Hidden;
        }

        public Exception Exception { get; private set; }
        internal virtual bool Store(IDbAccessHelpers db)
        {
            if (t == null)
            {
                // If there Is no Table, we did Not change anything
                return true;
            }
            var chTable = t.GetChanges();
            if (chTable == null || chTable.Rows.Count == 0)
            {
                // No changes found. We're Done.
                return true;
            }
            bool success = true;
            Exception e = null;
            // The callback runs once per updated row; success turns false at the first row that
            // reports Errors and stays false.
            db.UpdateDataTable(chTable, SQL, (object s, DbAccessHelpers.KITRowUpdatedEventArgs a) =>
            {
                success &= a.EventArgs.Errors == null;
                // e is overwritten on every callback, so Exception ends up holding the Errors of
                // the last reported row.
                e = a.EventArgs.Errors;
                return;
            });
            Exception = e;
            return success;
        }
        /// <summary>
        /// Example: with edit columns Kategorie|Typ and a grid holding Typ at index 3 and Kategorie
        /// at index 4, the result is [4, 3]. Grid columns bound to other names are left out.
        /// </summary>
        internal int[] GetEditColumnIndex(OKGrid Grid)
        {
            // Returns grid column indexes whose DataPropertyName is an edit column, in the order of
            // the edit columns (ties in grid order), so the first one is the column to pick.
            return ((DataGridView)Grid).Columns
                                .Cast<DataGridViewColumn>()
                                .Select(col => new
                                {
                                    col,
                                    info = _EditCol
                                            .Select((string a, int index) => new
                                            {
                                                index,
                                                a,
                                                ok = string.Equals(col.DataPropertyName, a)
                                            })
                                            .Where(b => b.ok)
                                            .FirstOrDefault()
                                }
                                )
                                .Where(a => a.info != null)
                                .OrderBy(a => a.info.index)
                                .ThenBy(a => a.col.Index)
                                .Select(a => a.col.Index)
                                .ToArray();
        }

        internal bool AutosetAll(System.Text.StringBuilder sb = null)
        {
            // This local bool hides the property t within this method.
            var t = true;
            // Reading Table loads the rows if they are not loaded yet.
            foreach (var d in Table.Select())
            {
                try
                {
                    // The result stays true only if every row returns true; a row that throws does
                    // not stop the loop.
                    t &= AutoSet(d);
                }
                catch (Exception e)
                {
                    var infos = GetAutoSetInfosFor(d);
                    // The exception is tagged with the row description under Quelle, logged, and
                    // reported to sb if one is given.
                    e.Data["Quelle"] = infos;
                    ErrorHandler.WriteMessageFileToLog("ZUGFeRD-AutoSettings.err", ErrorHandler.GetDebugInfo(e));
                    t = false;
                    if (sb != null)
                    {
                        sb.AppendFormat("Fehler bei {0}", infos).AppendLine();
                    }
                }
            }
            return t;
        }
        protected virtual string GetInfoValueFor(DataRow row)
        {
            return row["Bezeichnung"].ToString();
        }

        internal string GetAutoSetInfosFor(DataRow row)
        {
            // Example: a row named Normal on a page titled MWSt, using the base description, gives
            // 'Normal' bei MWSt. If building the description throws, only the title is returned.
            if (row == null) return "NULL bei " + Titel;
            try
            {
                return string.Format("'{0}' bei {1}", GetInfoValueFor(row), Titel);
            }
            catch (Exception)
            {
                return Titel;
            }
        }


    }
}
