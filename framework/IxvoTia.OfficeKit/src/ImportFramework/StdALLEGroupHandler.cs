/*
 * Maintains the group assignments of imported rows in a connector table. For each copied row,
 * HandleGroups adds connector rows linking the row's primary key to group 1, to every selected
 * group and to an import group, creating that import group row in the group table on first use and
 * reusing it afterwards through ImportGruppenRows. ValidateGroupsForUpdate sorts all connector
 * rows by main ID and group ID, walks each run of equal pairs through HandleDoublicates to settle
 * duplicates by row state, and, when a main ID's group 1 row is absent or deleted, asks
 * HandleMissingAlleGroup whether to fail. Failures show a message box and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using System.Data;

namespace IxvoTia.OfficeKit.ImportFramework
{
    /// <summary>
    /// Ordnet neuen Zeilen die ALLE Gruppe (ID 1), die ausgewählten Gruppen und die Importgruppe zu.
    /// </summary>
    public class StdALLEGroupHandler : ImportWorker.GroupHandler
    {
        #region inner classes
        class GroupValidationDic : Dictionary<int, GroupDic> { }
        class GroupDic : Dictionary<int, DataRow> { }
        #endregion

        #region properties
        /// <summary>
        /// Connector table that receives one row per (main row, group) pair; both key columns below
        /// belong to it.
        /// </summary>
        public DataTable TargetTableGruppenZuordung { get; private set; }
        /// <summary>
        /// hier wird die MainTableID gespeichert
        /// </summary>
        public DataColumn GruppenZuordnungChildKey { get; private set; }
        /// <summary>
        /// Column holding the group ID of each connector row; SortCompareZuordnungDataRows and
        /// ValidateGroupsForUpdate cast its values to int.
        /// </summary>
        public DataColumn GruppenZuordnung_GruppenID { get; private set; }
        public int[] SelectedGroupIDs { get; private set; }
        #endregion

        #region ctors
        public StdALLEGroupHandler(
            FastSerializableDataSet FillDataSet,
            int[] SelectedGroupIDs,
            string GroupConnector_TableName,
            string MainTableID_in_GroupConnector_ColumnName,
            string GroupFixedChoiceID_in_GroupConnector_ColumnName,
            string GroupFixedChoice_TableName,
            string GroupName_ColumnName) : base(FillDataSet, GroupFixedChoice_TableName, GroupName_ColumnName)
        {
            // Looked up by name in the filled data set; these indexers return null for an unknown
            // name, so a wrong table name fails on the next line and a wrong column name only when
            // the column is used.
            TargetTableGruppenZuordung = FillDataSet.Tables[GroupConnector_TableName];

            GruppenZuordnungChildKey = TargetTableGruppenZuordung.Columns[MainTableID_in_GroupConnector_ColumnName];
            GruppenZuordnung_GruppenID = TargetTableGruppenZuordung.Columns[GroupFixedChoiceID_in_GroupConnector_ColumnName];

            this.SelectedGroupIDs = SelectedGroupIDs;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Appends one Added connector row linking MainRowID to GroupID; it does not check for an
        /// existing pair, so repeated calls create duplicates that ValidateGroupsForUpdate later
        /// has to resolve.
        /// </summary>
        private void AddGroup(
            object MainRowID,
            object GroupID)
        {
            DataRow NewRow = TargetTableGruppenZuordung.NewRow();
            NewRow[GruppenZuordnungChildKey] = MainRowID;
            NewRow[GruppenZuordnung_GruppenID] = GroupID;
            TargetTableGruppenZuordung.Rows.Add(NewRow);
        }


        /// <summary>
        /// Orders connector rows by main ID, then by group ID, so rows of one main row are adjacent
        /// and equal pairs follow each other; e.g. (5,3), (5,1), (2,7) sorts to (2,7), (5,1),
        /// (5,3). Both columns must hold int values, since the casts throw on DBNull.
        /// </summary>
        private int SortCompareZuordnungDataRows(DataRow first, DataRow second)
        {
            int firstChild = (int)first[GruppenZuordnungChildKey];
            int secondChild = (int)second[GruppenZuordnungChildKey];
            int retVal = Comparer<int>.Default.Compare(firstChild, secondChild);
            if (retVal == 0)
            {
                int firstGroup = (int)first[GruppenZuordnung_GruppenID];
                int secondGroup = (int)second[GruppenZuordnung_GruppenID];
                retVal = Comparer<int>.Default.Compare(firstGroup, secondGroup);
            }
            return retVal;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Fügt die Grupe "ALLE" mit der ID 1 (per Def.!) für die neuen Zeilen hinzu.
        /// </summary>
        public override bool HandleGroups(ImportWorker.RowCopyJob RCJ)
        {
            // The child ID is the primary key of the first new row in the first target table, so
            // that row must already have its key value when groups are handled.
            object ChildID = RCJ.NewTargetRows[0][RCJ.TargetTables[0].PrimaryKey[0]];
            // Group 1 is added unconditionally; if SelectedGroupIDs also contains 1, a second
            // connector row for group 1 results.
            AddGroup(ChildID, 1);
            foreach (int GroupID in SelectedGroupIDs)
                AddGroup(ChildID, GroupID);
            // A new import group row is created only while ImportGruppenRows is empty; afterwards
            // every call links to its first row.
            if (ImportGruppenRows.Length == 0)
            {
                DataRow[] NewRows = ImportGruppenRows = new DataRow[] { TargetTableGruppen.NewRow() };
                DataRow NewRow = NewRows[0];
                NewRow["Bezeichnung"] = this.Name_ImportGruppe;
                NewRow["Visible"] = true;
                NewRow["Geloescht"] = false;
                TargetTableGruppen.Rows.Add(NewRow);
            }
            // Links to the import group through the first column returned by
            // DbManager.EnsurePrimaryKey for the group table, read after the row has been added.
            AddGroup(ChildID, ImportGruppenRows[0][DbManager.EnsurePrimaryKey(TargetTableGruppen, false)[0]]);
            return base.HandleGroups(RCJ);
        }


        /// <summary>
        /// Durchläuft die TargetTableZuordnung sortiert und prüft die Zuordnung auf Duplikate. Die ALLE Gruppe muss immer exiestieren.
        /// </summary>
        public override bool ValidateGroupsForUpdate(ImportWorker.RowCopyJob RCJ)
        {
            // Select returns an array separate from the table's row collection, so
            // HandleDoublicates can remove rows from the table while this loop keeps walking the
            // sorted array.
            DataRow[] Zuordnung = TargetTableGruppenZuordung.Select();
            Array.Sort(Zuordnung, SortCompareZuordnungDataRows);
            int NextIndex = 0;
            DataRow Row = null;
            int? LastMainID = null;
            int? LastGroupID = null;
            DataRow LastRow = null;
            DataRow ValidGroupRow = null;
            DataRow ValidAlleGroupRow = null;
            int MainID  = -1;
            int GroupID = -1;

            // Advances through the sorted array; Row becomes null after the last element, which
            // ends the loop.
            Action NextRow = () =>
            {
                LastRow = Row;
                Row = NextIndex >= Zuordnung.Length ? null : Zuordnung[NextIndex++];
            };
            Action RefreshMainGroupID = () =>
            {
                MainID = (int)Row[GruppenZuordnungChildKey];
                GroupID = (int)Row[GruppenZuordnung_GruppenID];
            };

            bool needsAlleGroup = true;
            int groupIDCount = 0;
            // Clears all per-main-ID state; runs whenever the main ID changes, after the previous
            // main ID has been checked.
            Action Reset = () =>
            {
                needsAlleGroup = true;
                groupIDCount = 0;
                LastGroupID = null;
                ValidGroupRow = null;
                ValidAlleGroupRow = null;
            };

            // Called when a new group starts within the current main ID: if the finished group was
            // group 1, its surviving row is kept as ValidAlleGroupRow for the later check.
            Action ProcessNextGroup = () =>
            {
                if (LastGroupID == 1)
                    ValidAlleGroupRow = ValidGroupRow;
                groupIDCount = 0;
                ValidGroupRow = null;
            };

            NextRow();
            while (Row != null)
            {
                RefreshMainGroupID();
                // A new main ID closes the previous one: if that one still needs a group 1 row,
                // HandleMissingAlleGroup decides whether validation fails.
                if (!LastMainID.HasValue || LastMainID.Value != MainID)
                {
                    if (LastMainID.HasValue && needsAlleGroup && !HandleMissingAlleGroup(LastMainID.Value, ValidAlleGroupRow))
                        return false;
                    Reset();
                }

                // The first row of a (main, group) pair becomes the surviving row; each further
                // row with the same pair is a duplicate handed to HandleDoublicates, which may
                // replace or clear the surviving row.
                if (!LastGroupID.HasValue || LastGroupID.Value != GroupID)
                {
                    ProcessNextGroup();
                    ValidGroupRow = Row;
                }
                else
                {
                    if (!HandleDoublicates(Row, ref ValidGroupRow))
                        return false;
                }
                if (GroupID == 1)
                    needsAlleGroup = (ValidGroupRow.RowState & (DataRowState.Unchanged | DataRowState.Added | DataRowState.Modified)) == 0;
                groupIDCount++;
                LastGroupID = GroupID;
                LastMainID = MainID;
                NextRow();
            }

            // The last main ID has no following row to trigger its check, so it is checked here
            // after the loop.
            if (LastMainID.HasValue && needsAlleGroup && !HandleMissingAlleGroup(LastMainID.Value, ValidAlleGroupRow))
                return false;
            Reset();
            ProcessNextGroup();
            return true;
        }

        /// <summary>
        /// Fails with one message when the recorded group 1 row is null and with another when it is
        /// Deleted or Detached; any other state passes. MainID plays no part in the decision.
        /// </summary>
        bool HandleMissingAlleGroup(int MainID, DataRow Row){
            if (Row == null)
            {
                MessageBox.Show("ALLE Gruppe fehlt im Import!");
                return false;
            }
            if (Row.RowState == DataRowState.Deleted || Row.RowState == DataRowState.Detached)
            {
                MessageBox.Show("ALLE Gruppe darf durch Import nicht gelöscht werden!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Löscht den Zuordnung-Row, der gerade gefunden wurden und der validator-ZuordnungRow 
        /// behält Informationen des gelöschten Rows. 
        /// Invalid ist, wenn reale Zuortnungen gelöscht wurden.
        /// </summary>
        bool HandleDoublicates(DataRow Row, ref DataRow Doublicate)
        {
            // Row is the newly found duplicate and Doublicate the surviving row of the same pair;
            // the combination of their row states decides which row stays, whether rows leave the
            // table, or whether synchronisation fails.
            DataRowState rs = Row.RowState;
            switch(rs){
                case DataRowState.Added:
                    switch (Doublicate.RowState)
                    {
                        case (DataRowState.Detached | DataRowState.Unchanged): break;
                        // An Added duplicate of an Unchanged row is discarded; Delete on an Added
                        // row takes it out of the table.
                        case DataRowState.Unchanged: Row.Delete(); break;
                        case DataRowState.Added: MessageBox.Show("Fehler beim Synchronisieren der Gruppen." ); return false; //-- unvorstellbar
                        case DataRowState.Modified: MessageBox.Show("Fehler beim Synchronisieren der Gruppen.");  return false; //-- unvorstellbar
                        // Added and Deleted for the same pair cancel out: both rows leave the
                        // table, so neither an insert nor a delete remains, and there is no
                        // surviving row.
                        case DataRowState.Deleted:  Doublicate.Table.Rows.Remove(Doublicate);
                                                    Row.Table.Rows.Remove(Row);
                                                    Doublicate = null;
                                                    break;
                        // A Detached surviving row is replaced by the current one.
                        case DataRowState.Detached: Doublicate = Row; break;
                    }
                    break;
                case DataRowState.Modified:
                    MessageBox.Show("Fehler beim Synchronisieren der Gruppen.");  
                    return false; //-- unvorstellbar
                case DataRowState.Deleted:
                    switch (Doublicate.RowState)
                    {
                        case (DataRowState.Detached | DataRowState.Unchanged): break;
                        // Unchanged and Deleted for the same pair: the Unchanged copy is removed
                        // from the table and the Deleted row becomes the surviving one, so the
                        // deletion stays pending.
                        case DataRowState.Unchanged: Doublicate.Table.Rows.Remove(Doublicate);
                                                     Doublicate = Row;
                                                     break;
                        case DataRowState.Added: Doublicate.Table.Rows.Remove(Doublicate);
                                                 Row.Table.Rows.Remove(Row);
                                                 Doublicate = null;
                                                 break;
                        case DataRowState.Modified: MessageBox.Show("Fehler beim Synchronisieren der Gruppen.");  
                                                    return false; //-- unvorstellbar
                        // Two Deleted rows for one pair: both are removed from the table and no
                        // surviving row remains.
                        case DataRowState.Deleted:  Doublicate.Table.Rows.Remove(Doublicate);
                                                    Row.Table.Rows.Remove(Row);
                                                    Doublicate = null;
                                                    break;
                        case DataRowState.Detached: Doublicate = Row; break;
                    }
                    break;
                // A Detached duplicate is ignored and the surviving row kept.
                case DataRowState.Detached:
                    return true;
                case DataRowState.Unchanged:
                    switch (Doublicate.RowState)
                    {
                        case (DataRowState.Detached | DataRowState.Unchanged): break;
                        // An Unchanged row wins over an Added duplicate: the Added row is deleted
                        // and the Unchanged one survives.
                        case DataRowState.Added: Doublicate.Delete(); Doublicate = Row; break;
                        // Against a Deleted surviving row, the Unchanged duplicate is removed from
                        // the table and the deletion stays pending.
                        case DataRowState.Deleted: Row.Table.Rows.Remove(Row); break;
                        case DataRowState.Detached: Doublicate = Row; break;
                        case DataRowState.Unchanged:
                        case DataRowState.Modified: MessageBox.Show("Fehler beim Synchronisieren der Gruppen.");  
                                                    return false;//-- unvorstellbar
                    }
                    break;
            }
            return true;
        }
        #endregion

    }
}
