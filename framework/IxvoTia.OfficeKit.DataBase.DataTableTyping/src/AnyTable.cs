using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    /// <summary>
    /// Basis aller typisierten Tabellen (T...): der Klassenname ist der Tabellenname, der
    /// Primärschlüssel heißt wie die Tabelle ohne das führende "T" mit "ID" (TVorgang: VorgangID).
    /// Eine DataTable trägt ihren Typ als Namespace (IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgang).
    /// Jede Tabellenart legt fest, wie ihre Zeilen gelöscht werden (GetDeleteDataSet).
    /// </summary>
    [Serializable]
    public abstract class AnyTable
    {
        #region Name und Schlüssel

        public string Name => GetType().Name;

        public string PrimaryKey => Name.Substring(1) + "ID";

        /// <summary>"[Tabelle].[Schlüssel]"</summary>
        public string FullyQualifiedPrimaryKey => "[" + Name + "].[" + PrimaryKey + "]";

        /// <summary>Der Namespace, den DataTables dieser Tabelle tragen.</summary>
        public string Namespace => GetType().FullName;

        /// <summary>
        /// Der Tabellen-Typ zum Namespace einer DataTable (der volle Name des Typs).
        /// </summary>
        public static Type CreateTypedTable(string TableNamespace)
        {
            return CreateTypedTable(TableNamespace, null);
        }

        /// <summary>
        /// Wie <see cref="CreateTypedTable(string)"/>, sucht aber zuerst in der genannten Assembly.
        /// </summary>
        public static Type CreateTypedTable(string TableNamespace, string TableTypeAssemblyName)
        {
            if (string.IsNullOrEmpty(TableNamespace))
                throw new ArgumentException("Die Tabelle trägt keinen Tabellen-Typ (Namespace).", nameof(TableNamespace));
            Type type = null;
            if (!string.IsNullOrEmpty(TableTypeAssemblyName))
            {
                var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == TableTypeAssemblyName)
                               ?? Assembly.Load(TableTypeAssemblyName);
                type = assembly.GetType(TableNamespace, false);
            }
            if (type == null)
                type = typeof(AnyTable).Assembly.GetType(TableNamespace, false);
            if (type == null)
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(TableNamespace, false);
                    if (type != null)
                        break;
                }
            if (type == null || !type.IsSubclassOf(typeof(AnyTable)) || type.IsAbstract)
                throw new ArgumentException("Unbekannter Tabellen-Typ: " + TableNamespace, nameof(TableNamespace));
            return type;
        }

        #endregion

        #region Datenzugriff

        /// <summary>Der Datenbank-Manager, über den gerade gelöscht wird.</summary>
        [NonSerialized]
        private IDataBaseManager UsedDataBaseManager;

        /// <summary>Ein Datenzugriff für das Laden der Lösch-Daten; Standard: die Mandanten-Datenbank.</summary>
        protected virtual IDbAccessHelpers CreateDbAccess(string Name)
        {
            return DbManager.CreateMainDbAccess(Name);
        }

        protected virtual DbManager.ISession CreateSession(IDbAccessHelpers Db, DbManager DbManager, string URI, SORT Sort)
        {
            return DbManager.CreateSession(Db, DbManager, URI, Sort);
        }

        private static IDataBaseManager DefaultDataBaseManager()
        {
            return Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase) as IDataBaseManager;
        }

        #endregion

        #region Löschen

        /// <summary>
        /// Das DataSet, dessen Zurückschreiben die Zeilen mit den Schlüsseln löscht (oder als
        /// gelöscht markiert). Die abgeleiteten Tabellenarten legen die Art fest.
        /// </summary>
        protected abstract FastSerializableDataSet GetDeleteDataSet(TableKey[] KeysForDelete);

        private DataTable NewDeleteTable<PrimaryKeyType>(FastSerializableDataSet DataSet, bool WithMark)
        {
            DataTable table = DataSet.Tables.Add(Name);
            table.Namespace = Namespace;
            DataColumn key = table.Columns.Add(PrimaryKey, typeof(PrimaryKeyType));
            table.PrimaryKey = new[] { key };
            if (WithMark)
            {
                table.Columns.Add("Geloescht", typeof(bool));
                table.ExtendedProperties["SELECT"] = string.Format("SELECT [{2}].[{0}],[{2}].[{1}] FROM [{2}]", PrimaryKey, "Geloescht", Name);
            }
            else
                table.ExtendedProperties["SELECT"] = string.Format("SELECT [{1}].[{0}] FROM [{1}]", PrimaryKey, Name);
            return table;
        }

        /// <summary>Löscht die Zeilen aus der Datenbank.</summary>
        protected FastSerializableDataSet GetDeleteDataSet_HardDeleting<PrimaryKeyType>(TableKey[] KeysForDelete) where PrimaryKeyType : struct
        {
            var result = new FastSerializableDataSet();
            DataTable table = NewDeleteTable<PrimaryKeyType>(result, false);
            foreach (TableKey key in KeysForDelete)
                table.Rows.Add(key.Key);
            table.AcceptChanges();
            foreach (DataRow row in table.Select())
                row.Delete();
            return result;
        }

        /// <summary>Setzt die Spalte Geloescht der Zeilen (die Zeilen bleiben in der Datenbank).</summary>
        protected FastSerializableDataSet GetDeleteDataSet_DeletingByMarking<PrimaryKeyType>(TableKey[] KeysForDelete) where PrimaryKeyType : struct
        {
            var result = new FastSerializableDataSet();
            DataTable table = NewDeleteTable<PrimaryKeyType>(result, true);
            foreach (TableKey key in KeysForDelete)
                table.Rows.Add(key.Key, false);
            table.AcceptChanges();
            foreach (DataRow row in table.Rows)
                row["Geloescht"] = true;
            return result;
        }

        /// <summary>
        /// Die DataSet-Struktur, die festlegt, was mit einer Zeile dieser Tabelle gelöscht wird
        /// (wie "KIT.ConfigurationAccessDelete.Memento" für die Konfigurationsdaten).
        /// </summary>
        protected virtual string DeleteDataSetURI =>
            OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, "Plugins/KIT." + Name + "Delete.Memento");

        /// <summary>
        /// Lädt die konfigurierte Lösch-Struktur für die Schlüssel: die Zeilen der Haupttabelle
        /// werden als gelöscht markiert (hat sie keine Spalte Geloescht, gelöscht), die Zeilen der
        /// übrigen Tabellen gelöscht.
        /// </summary>
        protected FastSerializableDataSet GetDeleteDataSet_Configured<PrimaryKeyType>(TableKey[] KeysForDelete) where PrimaryKeyType : struct
        {
            var manager = UsedDataBaseManager as DbManager ?? DefaultDataBaseManager() as DbManager;
            if (manager == null)
                throw new InvalidOperationException("Zum Löschen aus " + Name + " fehlt der Datenbank-Manager.");
            PrimaryKeyType[] keys = KeysForDelete.Select(k => (PrimaryKeyType)k.Key).ToArray();
            var condition = new IN<PrimaryKeyType>(new FULLYQUALIFIEDFIELD<PrimaryKeyType>(Name, PrimaryKey),
                new SqlConditionObjectArray<PrimaryKeyType>(keys.Select(k => new LITERAL<PrimaryKeyType>(k)).ToArray()));

            FastSerializableDataSet result;
            using (IDbAccessHelpers db = CreateDbAccess("AT_Del:" + Name))
            using (DbManager.ISession session = CreateSession(db, manager, DeleteDataSetURI, null))
                result = session.GetDataSet(condition);

            for (int t = result.Tables.Count - 1; t >= 0; t--)
            {
                DataTable table = result.Tables[t];
                bool isMain = t == 0;
                foreach (DataRow row in table.Select())
                {
                    if (isMain && table.Columns.Contains("Geloescht"))
                        row["Geloescht"] = true;
                    else
                        row.Delete();
                }
            }
            return result;
        }

        public delegate void CleanUpUsedDataSetHandler();

        public delegate bool DeleteHandler(IDataBaseManager DataBaseManager, DataRow[] Rows, bool KeepRows,
            Dictionary<string, List<DataRow>> DeletedRows, out CleanUpUsedDataSetHandler CleanUp);

        public static bool DeleteRows(IDataBaseManager DataBaseManager, DataRow[] Rows, bool KeepRows)
        {
            return DeleteRows(DataBaseManager, Rows, KeepRows, (string)null);
        }

        public static bool DeleteRows(IDataBaseManager DataBaseManager, DataRow[] Rows, bool KeepRows, string TableTypeAssemblyName)
        {
            bool result = DeleteRows(DataBaseManager, Rows, KeepRows, TableTypeAssemblyName, new Dictionary<string, List<DataRow>>(), out CleanUpUsedDataSetHandler CleanUp);
            CleanUp();
            return result;
        }

        public static bool DeleteRows(IDataBaseManager DataBaseManager, DataRow[] Rows, bool KeepRows,
            Dictionary<string, List<DataRow>> DeletedRows, out CleanUpUsedDataSetHandler CleanUp)
        {
            return DeleteRows(DataBaseManager, Rows, KeepRows, null, DeletedRows, out CleanUp);
        }

        /// <summary>
        /// Löscht die Zeilen (je nach ihrer Tabellenart) in der Datenbank. Die Schlüssel der gelöschten Zeilen (als Zeilen mit
        /// dem Primärschlüssel) stehen danach je vollem Typnamen der Tabelle (typeof(TPerson).FullName) in DeletedRows; CleanUp nimmt die Zeilen aus ihren Tabellen
        /// (außer bei KeepRows) und gibt die benutzten DataSets frei. false, wenn eine Tabelle nicht
        /// zurückgeschrieben werden konnte.
        /// </summary>
        public static bool DeleteRows(IDataBaseManager DataBaseManager, DataRow[] Rows, bool KeepRows, string TableTypeAssemblyName,
            Dictionary<string, List<DataRow>> DeletedRows, out CleanUpUsedDataSetHandler CleanUp)
        {
            var used = new List<FastSerializableDataSet>();
            var deleted = new List<DataRow>();
            CleanUp = () =>
            {
                if (!KeepRows)
                    foreach (DataRow row in deleted)
                        if (row.RowState != DataRowState.Detached)
                        {
                            row.Delete();
                            row.AcceptChanges();
                        }
                foreach (var ds in used)
                    ds.Dispose();
            };
            if (Rows == null || Rows.Length == 0)
                return false;

            var manager = DataBaseManager ?? DefaultDataBaseManager();
            bool success = true;
            foreach (var group in Rows.Where(r => r != null && r.RowState != DataRowState.Detached).GroupBy(r => r.Table))
            {
                DataTable sourceTable = group.Key;
                var table = (AnyTable)Activator.CreateInstance(CreateTypedTable(sourceTable.Namespace, TableTypeAssemblyName));
                DataColumn keyColumn = sourceTable.Columns.Contains(table.PrimaryKey)
                    ? sourceTable.Columns[table.PrimaryKey]
                    : DbManager.EnsurePrimaryKey(sourceTable, false)[0];

                var rows = group.ToList();
                object[] values = rows.Select(r => r.RowState == DataRowState.Deleted ? r[keyColumn, DataRowVersion.Original] : r[keyColumn]).ToArray();
                TableKey[] keys = values.Select(v => TableKey.CreateTypedTableKey(table.GetType(), v)).ToArray();

                table.UsedDataBaseManager = manager;
                FastSerializableDataSet deleteSet = table.GetDeleteDataSet(keys);
                used.Add(deleteSet);
                // Der Refresh der eigenen Liste nimmt die Zeilen schon beim Zurückschreiben aus ihrer Tabelle (danach ohne
                // Werte); die Aufrufer lesen danach die Schlüssel: DeletedRows bekommt Zeilen einer Tabelle nur mit dem Schlüssel.
                var keyRows = new DataTable(sourceTable.TableName);
                keyRows.PrimaryKey = new[] { keyRows.Columns.Add(keyColumn.ColumnName, keyColumn.DataType) };
                foreach (object value in values)
                    keyRows.Rows.Add(value);
                if (!manager.UpdateDataSet(deleteSet, null))
                {
                    success = false;
                    continue;
                }
                if (!DeletedRows.TryGetValue(table.GetType().FullName, out List<DataRow> list))
                    DeletedRows.Add(table.GetType().FullName, list = new List<DataRow>());
                list.AddRange(keyRows.Rows.Cast<DataRow>());
                deleted.AddRange(rows);
            }
            return success;
        }

        #endregion
    }
}
