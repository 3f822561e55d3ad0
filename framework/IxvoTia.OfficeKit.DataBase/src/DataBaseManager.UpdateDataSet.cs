/*
 * Writes the pending changes of a DataSet back to the database inside one registered transaction,
 * then refreshes the affected rows. UpdateDataSetImpl picks the changed tables that carry a
 * "SELECT" property. A table built from several joined database tables is split by CreatePartTable
 * into one slice per table alias; a plain table is taken whole. Each slice or table is registered
 * as a TableUpdateInfo, rows of the same record are merged by OptimizeTablesForUpdate, and the
 * result is sorted and run by an UpdateJob. The steps pass data between them through the tables'
 * ExtendedProperties entries "SELECT", ExProp_DbToAlias, ExProp_Constraints and cTouchDate.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.LifetimeServices;
using System;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using System.Collections.Generic;
using System.Data;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Plugin.Communication;
using SimmoTech.Utils.Data;
using System.Diagnostics;
using System.Text;

namespace IxvoTia.OfficeKit.DataBase
{
    public sealed partial class DataBaseManager : DataBaseManagerBase, IDataBaseManager
    {
        #region privat
        /// <summary>
        /// Builds one per-alias slice of a joined source table: a new UpdateDataTable with only the
        /// selected fields of TableDescription, a SELECT text for them, and one row per distinct
        /// primary key value found in the source rows. It returns null when no selected field is
        /// the ID field, which the caller reports as a missing join key. UpdateActions collects
        /// Insert/Update flags from the rows that reach the slice, and IsJoinsMainTable decides
        /// whether an added source row becomes an insert or an update.
        /// </summary>
        DataTable CreatePartTable(string DbTableName, KeyValuePair<string, FieldToFieldInfoDictionary> TableDescription, Dictionary<DataColumn, ForeignKeyConstraint> ConstraintDictionary, DataTable Table, bool IsJoinsMainTable, out TableUpdateInfo.RequiredUpdateTypes UpdateActions)
        {
            UpdateActions = TableUpdateInfo.RequiredUpdateTypes.None;
            bool IsJoinDefinitionTable = IsJoinsMainTable;
            string TableDescriptionKey=TableDescription.Key;
            UpdateDataTable PartTable = new UpdateDataTable(TableDescriptionKey);

            // BeginLoadData is paired with EndLoadData in the finally block, so load mode ends
            // even when a key conflict below throws.
            PartTable.BeginLoadData();
            try
            {
                AddTableTypeInfo(TableDescription.Key, PartTable);

                #region welche Felder des Source-Tables müssen für diesen Table extrahiert werden?
                TableAliasFieldToFieldInfoDictionary DbTableAlias = new TableAliasFieldToFieldInfoDictionary() { { TableDescriptionKey, TableDescription.Value } };
                // The database-table-to-alias-to-fields mapping is stored under the same
                // ExProp_DbToAlias key the caller puts on the unsplit source table, but it holds
                // only this slice's alias.
                TableFieldToFieldInfoDictionary ToAlias= new TableFieldToFieldInfoDictionary() { { DbTableName, DbTableAlias }/*NOTE: immer mit 2 Techniken machbar: ist eigentlich DBTABELLENNAME., hier aber direkt auf den Alias umwandeln...*/ };
                PartTable.ExtendedProperties.Add(ExProp_DbToAlias,ToAlias);

                List<string> FieldList = new List<string>();
                Dictionary<string, string> ChildTableFieldNames = new Dictionary<string, string>();
                FieldToFieldInfoDictionary Fields = TableDescription.Value;
                // The ID column is recognised by name: the database table name without its first
                // character plus "ID", e.g. "tOrder" gives "OrderID". Only an exact,
                // case-sensitive match counts.
                string sID = DbTableName.Substring(1) + "ID";
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, KitField> item in Fields)
                {
                    if (item.Value.IsSelected)
                    {
                        bool IsIDField = string.Equals(item.Key, sID);

                        DataColumn dc,sc;
                        // Without an alias the column keeps the field name. With an alias, both
                        // the slice column and the looked-up source column use the alias, and the
                        // SELECT item renames, e.g. key "Name" with alias "CustName" becomes
                        // "[Name] AS [CustName]".
                        if (string.IsNullOrEmpty(item.Value.Alias))
                        {
                            // Every selected field must exist as a column of the source table
                            // under this name, because its DataType is copied below.
                            sc = Table.Columns[item.Key];
                            dc = PartTable.Columns.Add(item.Key);
                            // sb is reused for every string built in this method; setting Length
                            // to 0 clears the previous text.
                            sb.Length = 0;
                            FieldList.Add(sb.Append('[').Append(item.Key).Append(']').ToString());
                        }
                        else
                        {
                            sc = Table.Columns[item.Value.Alias];
                            dc = PartTable.Columns.Add(item.Value.Alias);
                            sb.Length = 0;
                            FieldList.Add(sb.Append('[').Append(item.Key).Append(']').Append(" AS [").Append(item.Value.Alias).Append(']').ToString());
                        }
                        ForeignKeyConstraint fkc;
                        // A source column that is the first child column of a foreign key records
                        // the parent table's Namespace against the slice column name.
                        // Dictionary.Add throws if two such columns point at parents with the same
                        // Namespace.
                        if(ConstraintDictionary!= null && ConstraintDictionary.TryGetValue(sc, out fkc))
                        {
                            ChildTableFieldNames.Add(fkc.RelatedTable.Namespace, dc.ColumnName);
                        }
                        dc.DataType = sc.DataType;
                        // The KitField in TableDescription gets the column's index in the slice as
                        // its Ordinal, not its index in the source table.
                        item.Value.Ordinal= dc.Ordinal;
                        // Both branches set the primary key when this is the ID field. The first
                        // branch also clears IsJoinDefinitionTable, so after the first selected
                        // field only fields with their own JoinCondition take it.
                        if (!string.IsNullOrEmpty(item.Value.JoinCondition)| IsJoinDefinitionTable)
                        {
                            if (IsIDField) PartTable.PrimaryKey = new DataColumn[] { dc };
                            IsJoinDefinitionTable = false;
                        }
                        else
                        {
                            if (IsIDField) PartTable.PrimaryKey = new DataColumn[] { dc };
                        }
                    }
                }
                #endregion
                PartTable.ExtendedProperties.Add(ExProp_Constraints, ChildTableFieldNames);
                // Only a slice with a primary key is filled, because the Contains and Find lookups
                // below work on that key.
                if (null != PartTable.PrimaryKey && 0 < PartTable.PrimaryKey.Length)
                {
                    #region erzeuge SELECT-Sql für diesen Table
                    // The SELECT text reads the slice's fields from the table alias
                    // (TableDescription.Key), not from DbTableName. It is stored under "SELECT"
                    // for the caller.
                    sqlSELECT SELECT = new sqlSELECT(FieldList);
                    sqlFROM FROM = new sqlFROM(TableDescription.Key);
                    SQLClause sqlSELECT = new SQLClause(SELECT, FROM, null, null);
                    sb.Length = 0;
                    PartTable.ExtendedProperties.Add("SELECT", sqlSELECT.CreateSQLClause(sb).ToString());
                    #endregion
                    #region Hilfsmethoden. um DataSet-Inhalte in verschiedene Tabellen zu verteilen (oder auch um zu Anpassen)
                    // colmap pairs each slice column with the source column of the same name: [0]
                    // is the slice column and [1] the source column. For an aliased field, that
                    // shared name is the alias.
                    DataColumn[][] colmap = new DataColumn[PartTable.Columns.Count][];
                    for (int j = 0; j < colmap.Length; ++j)
                    {
                        DataColumn dc= PartTable.Columns[j];
                        colmap[j] =new DataColumn[] { dc, Table.Columns[dc.ColumnName] };
                    }
                    DataRow _dr = null;
                    SetCurrentValuesHelper helper = null;
                    // helper copies the current values of _dr into a destination row and writes
                    // only the cells whose value differs. _dr is captured by the closure and
                    // reassigned for each source row, so the helper reads whatever row _dr holds
                    // when it is called.
                    helper = (DestinationRow)=>
                    {
                        foreach (var map in colmap)
                        {
                            object theValue = _dr[map[1]];

                            if (!DestinationRow[map[0]].Equals(theValue))
                            {
                                DestinationRow[map[0]] = theValue;
                            }
                        }
                    };
                    #endregion
                    #region Fülle PartTable mit DataRow aus Ursprungs-Table (und prüfe ggf. auf mehrdefinierte DataRows!)
                    foreach (DataRow dr in Table.Rows)
                    {
                        _dr = dr;
                        // The key is read from the source row through the slice's primary key
                        // column name. Rows with a DBNull key add nothing to the slice.
                        object oldKey = dr.GetValueRegardlessRowState(PartTable.PrimaryKey[0].ColumnName);
                        if (oldKey is DBNull) continue;
                        DataRow newRow;
                        DataRowState newState;
                        // A key already in the slice means several source rows carry the same
                        // record of this table, as a join can repeat it. The switch below decides,
                        // by the two row states, whether to throw, skip this row, or replace the
                        // existing one.
                        if (PartTable.Rows.Contains(oldKey))
                        {
                            DataRow oldRow = PartTable.Rows.Find(oldKey);
                            switch (dr.RowState)
                            {
                                // An Added source row conflicts with any existing row of the same
                                // key. Only states outside the listed ones, such as Detached, are
                                // skipped.
                                case DataRowState.Added:
                                    switch (oldRow.RowState)
                                    {
                                        case DataRowState.Added:
                                            throw new Exception("Join Table update hat einen Konflikt in den PrimaryKeys festgestellt. Kontext(Add+Add für identischen Key)");
                                        case DataRowState.Deleted:
                                            throw new Exception("Join Table update hat einen Konflikt in den PrimaryKeys festgestellt. Kontext(Delete+Add für identischen Key)");
                                        case DataRowState.Unchanged:
                                        case DataRowState.Modified:
                                            throw new Exception("Join Table update hat einen Konflikt in den PrimaryKeys festgestellt. Kontext(Modified/Unchanged+Add für identischen Key)");
                                        default:
                                            continue;
                                    }
                                // For a Deleted source row, an existing Unchanged or Modified row
                                // wins and this row is skipped. An existing Deleted row is removed
                                // and rebuilt from this row, and an existing Added row throws.
                                case DataRowState.Deleted:
                                    switch (oldRow.RowState)
                                    {
                                        case DataRowState.Added:
                                            throw new Exception("Join Table update hat einen Konflikt in den PrimaryKeys festgestellt. Kontext(Add+Delete für identischen Key)");
                                        case DataRowState.Unchanged:
                                            continue;
                                        case DataRowState.Modified:
                                            continue;
                                        case DataRowState.Deleted:
                                            PartTable.Rows.Remove(oldRow);//Effekt: kommt nicht zur Geltung
                                            break;
                                        default:
                                            continue;
                                    }
                                    break;
                                // For an Unchanged or Modified source row, an existing Deleted row
                                // is replaced by this one and an existing Added row throws. An
                                // existing Unchanged or Modified row is kept only if every mapped
                                // value is equal; two rows showing the same record with different
                                // names throw.
                                case DataRowState.Unchanged:
                                case DataRowState.Modified:
                                    switch (oldRow.RowState)
                                    {
                                        case DataRowState.Added:
                                            throw new Exception("Join Table update hat einen Konflikt in den PrimaryKeys festgestellt. Kontext(Add+Modified/Unchanged für identischen Key)");
                                        case DataRowState.Deleted:
                                            PartTable.Rows.Remove(oldRow);
                                            break;
                                        case DataRowState.Unchanged:
                                        case DataRowState.Modified:
                                            foreach (var map in colmap)
                                            {
                                                // object.Equals treats two DBNull values as equal,
                                                // so a column that is null in both rows causes no
                                                // conflict.
                                                if (!object.Equals(oldRow[map[0]], dr[map[1]]))
                                                {
                                                    throw new Exception("Ein Datensatz liegt als gejointer Table in unterschiedlichen Versionen vor. Der gültige kann nicht ermittelt werden!");
                                                }
                                            }
                                            continue; // Ignorieren, kann mehrere Teile einer Tabelle enthalten
                                        default:
                                            continue;
                                    }
                                    break;
                                default:
                                    continue;
                            }
                        }
                        newRow = PartTable.NewRow();
                        newState = dr.RowState;
                        // Rows that are not Added get the source's Original values. Their current
                        // values are handed over separately through helper.
                        if (dr.RowState != DataRowState.Added)
                        {
                            // Only Modified rows raise the Update flag; Unchanged and Deleted rows
                            // add no flag here.
                            if (dr.RowState == DataRowState.Modified) UpdateActions |= TableUpdateInfo.RequiredUpdateTypes.Update;
                            foreach (var map in colmap)
                            {
                                newRow[map[0]] = dr[map[1],DataRowVersion.Original];
                            }
                        }
                        else
                        {
                            // An Added row in the main slice is an insert. In any other slice it
                            // becomes a Modified row marked FromJoinedTable with source state
                            // Added, so a row added in the joined view updates the sub-table's
                            // record instead of inserting one.
                            if (IsJoinsMainTable) UpdateActions|=TableUpdateInfo.RequiredUpdateTypes.Insert;
                            else
                            {
                                UpdateActions |= TableUpdateInfo.RequiredUpdateTypes.Update;
                                newState =DataRowState.Modified;
                            }
                            if (newState != DataRowState.Modified)
                            {
                                foreach (var map in colmap)
                                {
                                    newRow[map[0]] = dr[map[1]];
                                }
                            }
                            else
                            {
                                // Only the key column is filled here, e.g. key 42 with every other
                                // column at its default; the remaining values are left to helper.
                                DataColumn dc = newRow.Table.PrimaryKey[0];
                                newRow[dc] = dr[dc.ColumnName];
                                ((UpdateDataRow)newRow).FromJoinedTable = true;
                                ((UpdateDataRow)newRow).JoinMainTable_DataRowState = dr.RowState;
                            }
                        }
                        // Deleted source rows get no helper, because reading current values of a
                        // deleted DataRow throws DeletedRowInaccessibleException. They keep only
                        // the Original values copied above.
                        CreateRowWithDesiredState(newRow, newState, PartTable, (dr.RowState == DataRowState.Deleted) ? null : helper);
                    }
                    #endregion
                    return PartTable;
                }
                // A slice without a primary key comes back as null, with UpdateActions still None.
                return null;
            }
            finally
            {
                PartTable.EndLoadData();
            }
        }
        #endregion
        #region public
        public override void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            base.Initialize(PluginInit, ObjectBag);
            // The ObjectBag's configuration manager is adopted only when no SettingsManager is set
            // yet, so one assigned earlier is kept.
            if (ObjectBag.ConfiguratonManager != null && SettingsManager == null)
            {
                this.SettingsManager = ObjectBag.ConfiguratonManager;
            }
        }
        /// <summary>
        /// Sucheinstellungen: mit „Maximalzahl begrenzen“ laden Suchsitzungen höchstens Search_MaxDataCount, die übrigen
        /// DbMananger_MaxDataCount Zeilen; sonst alle.
        /// </summary>
        public override int GetSessionMaxRowCount(bool IsSearch)
        {
            // 0 comes back both when no settings are available and when the limit is switched off.
            // The casts require the settings to hold a bool for the switch and an int for the
            // counts.
            var Settings = SettingsManager?.Settings;
            if (Settings == null || !(bool)Settings[OfficeKit.Plugin.SettingsManager.GlobalSetting.DbMananger_UseMaxDataCount])
                return 0;
            return (int)Settings[IsSearch ? OfficeKit.Plugin.SettingsManager.GlobalSetting.Search_MaxDataCount : OfficeKit.Plugin.SettingsManager.GlobalSetting.DbMananger_MaxDataCount];
        }
        /// <summary>
        /// A null or unchanged DataSet returns true without touching Db. Otherwise a transaction is
        /// opened, the changed tables are collected and run by an UpdateJob, the transaction is
        /// committed when the job had no errors and rolled back otherwise, and the changed rows are
        /// refreshed afterwards. Success or failure is reported both to ResultNotify and through
        /// the return value.
        /// </summary>
        protected override bool UpdateDataSetImpl(FastSerializableDataSet theDataSet, IDbAccessHelpers Db, ICallbackMessages<Object> ResultNotify)
        {
            #region Vorbereitung Datensätze ermitteln, die geändert werden müssen
            if (theDataSet == null)
            {
                if (Loader.PublicTrace.TraceWarning)
                {
                    Trace.WriteLine("UpdateDataSetImpl: #Warning# DataSet == null!", sTraceUpdate);
                }
                return true;
            }
            if (theDataSet.HasChanges())
            {
                Db.OpenRegisterTransaction();
                bool ok = true;
                // bIgnoreRefreshWaiter is set once the transaction has been closed, so neither the
                // catch nor the finally block closes it a second time.
                bool bIgnoreRefreshWaiter = false;
                try
                {
                    // rows is handed to the job. After the commit, if it is not empty, RefreshFrom
                    // reads the database again for it.
                    RowsForRefreshDictionary rows = new RowsForRefreshDictionary();
                    // limit the number of exception catch levels:
                    UpdateJob job = new UpdateJob(rows, Db, this);
                    // TotalRowCount adds up the row counts of every table or slice registered
                    // below.
                    job.TotalRowCount = 0;

                    // Constraints on the caller's DataSet are switched off before the change
                    // subset is taken, and this method does not switch them back on.
                    theDataSet.EnforceConstraints = false;
                    FastSerializableDataSet changes = theDataSet.GetChanges();
                    Dictionary<string, TableUpdateInfo.TableUpdateInfoCollection> TablesForUpdate = new Dictionary<string, TableUpdateInfo.TableUpdateInfoCollection>();
                    LinkedList<TableUpdateInfo.TableUpdateInfoCollection> TablesForUpdateLinks = new LinkedList<TableUpdateInfo.TableUpdateInfoCollection>();

                    // Tables are walked by index in theDataSet, and the same index ix picks the
                    // matching table from changes.
                    for (int ix = 0; ix < theDataSet.Tables.Count; ++ix)
                    {
                        DataTable theSourceTable = theDataSet.Tables[ix];
                        bool HasChangedRows = false;
                        #region Setze den Source (entspricht AbgleichsTable)
                        // Tables without a "SELECT" property are never written.
                        if (theSourceTable.ExtendedProperties.ContainsKey("SELECT"))
                        {
                            int eppp;
                            // A missing or non-numeric ExProp_Concurrency value means mode 1. The
                            // property must be a string or null, otherwise the cast throws.
                            if (!int.TryParse((string)theSourceTable.ExtendedProperties[ExProp_Concurrency], out eppp))
                            {
                                eppp = 1;
                            }
                            TableDefinition.ConcurrencyType ConcurrencyHandling = (TableDefinition.ConcurrencyType)eppp;
                            // In every mode except AbortSynchronisationAndThrowException, only the
                            // changed rows from GetChanges are processed. In that mode the full
                            // table, unchanged rows included, stays the source.
                            if (TableDefinition.ConcurrencyType.AbortSynchronisationAndThrowException != ConcurrencyHandling)
                            {
                                theSourceTable = changes.Tables[ix];
                            }
                            foreach (DataRow dr in theSourceTable.Rows)
                            {
                                // The scan stops at the first Added, Deleted or Modified row. A
                                // table holding only Unchanged rows is skipped.
                                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Modified)
                                {
                                    HasChangedRows = true;
                                    break;
                                }
                            }
                        }
                        #endregion
                        if (HasChangedRows)
                        {
                            #region JOINs ermitteln
                            TableFieldToFieldInfoDictionary JoinFields = CreateTableFieldToFieldInfo(theSourceTable);
                            theSourceTable.ExtendedProperties.Add(ExProp_DbToAlias, JoinFields);
                            // More than one database table in JoinFields means a joined view,
                            // which is written table by table and alias by alias.
                            if (1 < JoinFields.Count)
                            {
                                // Joins_Master is true only for the first alias of the first
                                // database table. That slice becomes the main slice, where added
                                // rows are inserted.
                                bool Joins_Master = true;
                                foreach (var joinTable in JoinFields)
                                {
                                    foreach (var tableDef in joinTable.Value)
                                    {
                                        TableUpdateInfo.RequiredUpdateTypes requiredUpdateType = TableUpdateInfo.RequiredUpdateTypes.None;
                                        // The column-to-constraint map is rebuilt from
                                        // theSourceTable for every alias.
                                        Dictionary<DataColumn, ForeignKeyConstraint> constraintDictionary = CreateChildColumn2ForeignKeyConstraint(theSourceTable);
                                        #region Erzeuge Source für diesen Join-Table
                                        DataTable JoinSourceTable = CreatePartTable(joinTable.Key, tableDef, constraintDictionary, theSourceTable, Joins_Master, out requiredUpdateType);
                                        #endregion
                                        #region prüfe, ob neue Table erzeugt wurde
                                        if (null != JoinSourceTable)
                                        {
                                            // When the alias includes the touch-date field, the
                                            // slice records the name of the column holding it: the
                                            // alias if one is set, otherwise cTouchDate itself.
                                            if (tableDef.Value.ContainsKey(cTouchDate))
                                            {
                                                var kf = tableDef.Value[cTouchDate];
                                                JoinSourceTable.ExtendedProperties[cTouchDate] = string.IsNullOrEmpty(kf.Alias) ? cTouchDate : kf.Alias;
                                            }
                                            // The slice is registered with its own SELECT text and
                                            // update flags, together with the source table it came
                                            // from.
                                            TableUpdateInfo.AddToTablesForUpdate(TablesForUpdate, TablesForUpdateLinks, theSourceTable, JoinSourceTable,(string)JoinSourceTable.ExtendedProperties["SELECT"],requiredUpdateType);
                                            job.TotalRowCount += JoinSourceTable.Rows.Count;
                                        }
                                        else
                                        {
                                            // A slice without a key column is not written. The
                                            // warning goes to Db and to the trace, and the loop
                                            // goes on with the next alias.
                                            string sMsg = $"Join-{(Joins_Master ? "Main" : "Sub")}Table {joinTable.Key}/{tableDef.Key}: No Update! JoinKey missing!";
                                            Db.SendMessage(sMsg, "DataBaseManager.UpdateDataSet", Helpers.KitMessageType.Warning);
                                            if (Loader.PublicTrace.TraceWarning)
                                            {
                                                Trace.WriteLine($"UpdateDataSetImpl: -> {sMsg}", sTraceUpdate);
                                            }
                                        }
                                        #endregion
                                        Joins_Master = false;
                                    }
                                }
                            }
                            else
                            #endregion
                            {
                                TableUpdateInfo.RequiredUpdateTypes urt = TableUpdateInfo.RequiredUpdateTypes.None;
                                // For a single table, at least one Added row sets Insert and at
                                // least one Modified row sets Update; deleted rows set neither
                                // flag.
                                if (0 < theSourceTable.Select(null, null, DataViewRowState.Added).Length) urt |= TableUpdateInfo.RequiredUpdateTypes.Insert;
                                if (0 < theSourceTable.Select(null, null, DataViewRowState.ModifiedCurrent).Length) urt |= TableUpdateInfo.RequiredUpdateTypes.Update;
                                // Maps each parent table's Namespace to the first child column of
                                // its foreign key. Add throws if two keys point at parents with
                                // the same Namespace.
                                Dictionary<string, string> dct = new Dictionary<string, string>();
                                foreach (var x1 in theSourceTable.Constraints)
                                {
                                    ForeignKeyConstraint x2;
                                    if (null != (x2 = x1 as ForeignKeyConstraint))
                                    {
                                        dct.Add(x2.RelatedTable.Namespace, x2.Columns[0].ColumnName);
                                    }
                                }
                                theSourceTable.ExtendedProperties.Add(ExProp_Constraints, dct);
                                #region TouchDate-Feld ermitteln
                                // Only the first alias of the first database table is checked,
                                // since both loops stop after one pass. A missing touch-date field
                                // leaves the property unset.
                                foreach (var tableDef in JoinFields)
                                {
                                    foreach (var def in tableDef.Value)
                                    {
                                        if (!def.Value.ContainsKey(cTouchDate)) break;
                                        var kf = def.Value[cTouchDate];
                                        theSourceTable.ExtendedProperties[cTouchDate] = string.IsNullOrEmpty(kf.Alias) ? cTouchDate : kf.Alias;
                                        break;
                                    }
                                    break;
                                }
                                #endregion

                                TableUpdateInfo.AddToTablesForUpdate(TablesForUpdate, TablesForUpdateLinks, theSourceTable, theSourceTable.ExtendedProperties["SELECT"].ToString(),urt);
                                job.TotalRowCount += theSourceTable.Rows.Count;
                            }
                        }
                    }
                    // Rows of the same database record spread over several registered tables are
                    // combined before the tables are ordered and run.
                    OptimizeTablesForUpdate(Db, TablesForUpdate);
                    TableUpdateInfo.Sort(TablesForUpdate, TablesForUpdateLinks);


                    // job.Update receives only TablesForUpdateLinks, after Sort has processed both
                    // collections.
                    job.Update(TablesForUpdateLinks);
                    // ok becomes the inverse of UpdateHadErrors. Generated keys are written back
                    // into theDataSet only on success.
                    if ((ok = !job.UpdateHadErrors) == false)
                    {
                        if (Loader.PublicTrace.TraceWarning)
                        {
                            Trace.WriteLine("UpdateDataSetImpl: -> Update failed...", sTraceUpdate);
                        }
                    }
                    else
                        job.WriteInsertedKeysTo(theDataSet);
                    // ResultNotify gets the result before the transaction is closed.
                    if (ResultNotify != null)
                        ResultNotify.SendMessage(ok);
                    // Erst festschreiben, dann auffrischen: ein Hintergrund-Refresh trug die Transaktion sonst mit, und wer nach dem
                    // Speichern neu lud (die Zahlungsmaske nach „bearbeiten“ am eigenen Konto), sah das gespeicherte Konto oft nicht.
                    Db.CloseUnregisterTransaction(commit: ok);
                    bIgnoreRefreshWaiter = true;

                    #region Führe die Refreshs durch
                    // UpdateTables für Refresh anschliessend selektieren:
                    // alle beteiligten Datenbanktabellen merken (für FK-Eliminieren)
                    // alle Datenbankfelder/-werte pro datBANKtablenNAME merken
                    // pro vorhandenem ID der jeweiligen Tabelle die entspr. Felder zurückliefern
                    // NUR im Erfolgsfall!
                    if ((null == job.UpdateBreakingException) && rows.Count > 0)
                    {
                        // RegisterJob and JobDestroy bracket RefreshFrom through try/finally. The
                        // refresh runs after the commit whenever the job recorded no breaking
                        // exception and rows is not empty, and ok is passed on to it.
                        rows.RegisterJob();
                        try
                        {
                            RefreshFrom(Db, rows, ok);
                        }
                        finally
                        {
                            rows.JobDestroy();
                        }
                    }
                    #endregion
                    // Destroy releases the collected update infos before the result is returned.
                    TableUpdateInfo.Destroy(TablesForUpdate, TablesForUpdateLinks);

                    return ok;
                }
                catch (Exception ex)
                {
                    if (Loader.PublicTrace.TraceError)
                    {
                        Trace.WriteLine(string.Format("UpdateDataSetImpl: -> Update Exception: {0}", ex.Message), sTraceUpdate);
                    }
                    ok = false;
                    // On an exception the transaction is rolled back and the connection disposed
                    // here. The flag then stops the finally block from closing the transaction a
                    // second time (nach dem Festschreiben vor den Refreshs ist sie schon geschlossen).
                    if (!bIgnoreRefreshWaiter)
                        Db.CloseUnregisterTransaction(commit: false);
                    // Db is disposed on every exception, including one raised after the commit
                    // while refreshing, and the exception is then rethrown to the caller.
                    Db.Dispose();
                    if (Loader.PublicTrace.TraceError)
                    {
                        Trace.WriteLine("UpdateDataSetImpl: -> Requested Transaction-Rolleback and Conncetion-Closing. Both may still be in use.", sTraceUpdate);
                    }
                    bIgnoreRefreshWaiter = true;
                    throw;
                }
                finally
                {
                    if (!bIgnoreRefreshWaiter)
                        Db.CloseUnregisterTransaction(commit: ok);
                }
            }
            #endregion
            // Reached when theDataSet has no changes; nothing was written and true is returned.
            return true;
        }

        /// <summary>
        /// Maps the first child column of every ForeignKeyConstraint in t to that constraint and
        /// ignores other constraint types. Multi-column keys are found by their first column only,
        /// and two keys starting on the same column make Add throw ArgumentException.
        /// </summary>
        static Dictionary<DataColumn, ForeignKeyConstraint> CreateChildColumn2ForeignKeyConstraint(DataTable t)
        {
            Dictionary<DataColumn, ForeignKeyConstraint> fkcs = new Dictionary<DataColumn, ForeignKeyConstraint>();
            foreach (var cn in t.Constraints)
            {
                ForeignKeyConstraint fkc;
                if (null != (fkc = cn as ForeignKeyConstraint))
                {
                    fkcs.Add(fkc.Columns[0], fkc);
                }
            }
            return fkcs;
        }

        /// <summary>
        /// For each key of TablesForUpdate with more than one TableUpdateInfo, rows are grouped by
        /// primary key. Keys found in more than one update info are grouped again by
        /// TableCombinationKey, and each group goes to MergeTablesForUpdate. Keys with a single
        /// entry are left as they are.
        /// </summary>
        private void OptimizeTablesForUpdate(IDbAccessHelpers Db, Dictionary<string, TableUpdateInfo.TableUpdateInfoCollection> TablesForUpdate)
        {
            foreach (var pair in TablesForUpdate)
            {
                if (pair.Value.Count > 1)
                {
                    Dictionary<PrimaryKey, List<RowUpdateInfo>> RowsForUpdate = new Dictionary<PrimaryKey, List<RowUpdateInfo>>();
                    foreach (TableUpdateInfo updateInformation in pair.Value)
                    {
                        foreach (DataRow dr in updateInformation.Table.Rows)
                        {
                            RowUpdateInfo.AddToRowsForUpdate(RowsForUpdate, dr, updateInformation);
                        }
                    }
                    if (RowsForUpdate.Count > 0)
                    {
                        Dictionary<TableCombinationKey, List<List<RowUpdateInfo>>> mergedTablesList = new Dictionary<TableCombinationKey, List<List<RowUpdateInfo>>>();

                        foreach (KeyValuePair<PrimaryKey, List<RowUpdateInfo>> keyValuePair in RowsForUpdate)
                        {
                            // A primary key seen in only one row update info needs no merge.
                            if (keyValuePair.Value.Count > 1)
                            {
                                // The combination key is built from the key's list of row infos.
                                // Keys with equal combination keys share one list and are merged
                                // in the same MergeTablesForUpdate call.
                                var tableCombinationKey = new TableCombinationKey(keyValuePair.Value);
                                List<List<RowUpdateInfo>> mergeTheseList;
                                if (!mergedTablesList.TryGetValue(tableCombinationKey, out mergeTheseList))
                                {
                                    mergeTheseList = new List<List<RowUpdateInfo>>();
                                    mergedTablesList.Add(tableCombinationKey, mergeTheseList);
                                }
                                mergeTheseList.Add(keyValuePair.Value);
                            }
                        }
                        if (mergedTablesList.Count > 0)
                        {
                            List<TableUpdateInfo> mergedTableUpdateInformationList = new List<TableUpdateInfo>();
                            foreach (KeyValuePair<TableCombinationKey, List<List<RowUpdateInfo>>> pair2 in mergedTablesList)
                            {
                                MergeTablesForUpdate(Db, pair.Key, mergedTableUpdateInformationList, pair2.Value);
                            }
                            // The merged entries are appended only after the enumeration of
                            // pair.Value has finished, so the collection is not changed while it
                            // is enumerated. The original entries stay in it.
                            pair.Value.AddRange(mergedTableUpdateInformationList);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
