using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Basis des Datenbank-Managers (Plug-in "KIT.DataBaseManager.Default"). Er beschreibt DataSets
    /// über ihre URI (Struktur-Konfiguration), lädt und schreibt sie. Sitzungen (ISession,
    /// ITopSession, IPagedSession) holen sich vom Manager die Ladeinformationen eines DataSets
    /// (Abfragen je Tabelle, Beziehungen) einmal und laden die Daten dann selbst über eine eigene
    /// Verbindung.
    /// </summary>
    public abstract partial class DbManager : KitService, IDataBaseManager
    {
        #region Plug-in

        /// <summary>
        /// true, wenn der Manager als Server-Plug-in für andere Rechner läuft (vom RemoteLoader
        /// gesetzt, wenn die AppDomain einen Server-Zugang hat).
        /// </summary>
        public bool IsRunningOnServer { get; internal set; }

        public abstract HandlingInterfaces.State PluginState { get; protected set; }
        public abstract RemoteEventHandler AddStateChangedEventHandler();
        public abstract bool RemoveStateChangedEventHandler(RemoteEventHandler Handler);
        public abstract event HandlingInterfaces.PluginStateChangedHandler PluginStateChanged;

        #endregion

        #region IDataBaseManager

        public FastSerializableDataSet GetDataSet(string URI, DbCallbackMessage[] CallbackHandler)
        {
            return GetDataSet(URI, null, null, CallbackHandler);
        }

        public FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, DbCallbackMessage[] CallbackHandler)
        {
            return GetDataSet(URI, Condition, null, CallbackHandler);
        }

        public FastSerializableDataSet GetDataSet(string URI, SORT Sorting, DbCallbackMessage[] CallbackHandler)
        {
            return GetDataSet(URI, null, Sorting, CallbackHandler);
        }

        public abstract FastSerializableDataSet GetDataSet(string URI, SqlConditionObject Condition, SORT Sorting, DbCallbackMessage[] CallbackHandler);

        /// <summary>
        /// Lädt den DataSet URI über den RefreshService (ohne ihn über den Manager) mit dessen Bedingung, sortiert.
        /// Feedback und OperationHasEnded gehören dem Aufrufer (Anzeige während des Ladens).
        /// </summary>
        public static FastSerializableDataSet GetDataSet(string URI, DbManager Manager, IRefreshService RefreshService, SORT Sorting,
            DbCallbackMessage[] CallbackHandler, Helpers.OperationThread.IOperationFeedback Feedback, System.Threading.WaitHandle OperationHasEnded)
        {
            if (RefreshService != null)
                return RefreshService.GetDataSet(null, null, Sorting, CallbackHandler);
            if (Manager == null)
                throw new InvalidOperationException("Kein Datenbank-Manager für " + URI);
            return Manager.GetDataSet(URI, null, Sorting, CallbackHandler);
        }
        public abstract bool UpdateDataSet(string FilePath, DbCallbackMessage[] CallbackHandler);
        public abstract bool UpdateDataSet(FastSerializableDataSet theDataSet, DbCallbackMessage[] CallbackHandler);

        /// <summary>Schreibt die Änderungen des DataSets zurück, ohne Meldungsempfänger.</summary>
        public bool UpdateDataSet(FastSerializableDataSet theDataSet)
        {
            return UpdateDataSet(theDataSet, null);
        }
        public abstract int ExecuteQuery(string sqlCmd, string message, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        public abstract DataTable LookUp(string DataField, string DataSource, string WhereClause, string OrderByClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        public abstract string[] LookUpString(string DataField, string DataSource, string WhereClause, string OrderByClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        public abstract object[] LookUpValue(string DataField, string DataSource, string WhereClause, DbCallbackMessage[] CallbackHandler, params object[] Parameters);
        public abstract int UpdateDataBase(DbCallbackMessage[] CallbackHandler);
        public abstract void PerformRefreshFrom(FastSerializableDataSet DataSetForRefresh);

        #endregion

        #region Ladeinformationen

        /// <summary>
        /// Die Ladeinformationen des DataSets der URI in der gewünschten Art (alle, erste N, Seite).
        /// </summary>
        protected abstract DataSetInfos GetDataSetInfos(string URI, SORT Sorting, GetDataSetMode Mode, DbCallbackMessage[] CallbackHandler);

        /// <summary>
        /// Wie oben; IncludeColumnAnalysisRegex lässt den Manager zusätzlich beschreiben, wie sich
        /// die Felder einer Abfrage zerlegen lassen.
        /// </summary>
        protected virtual DataSetInfos GetDataSetInfos(string URI, SORT Sorting, GetDataSetMode Mode, DbCallbackMessage[] CallbackHandler, bool IncludeColumnAnalysisRegex)
        {
            return GetDataSetInfos(URI, Sorting, Mode, CallbackHandler);
        }

        /// <summary>Die Ladeinformationen des DataSets, das ein RefreshService hält.</summary>
        protected abstract DataSetInfos GetDataSetInfos(IRefreshService Service, SORT Sorting, GetDataSetMode Mode);

        /// <summary>Übergibt ein selbst geladenes DataSet an einen RefreshService.</summary>
        protected abstract void ProvideDataSetForRefresh(FastSerializableDataSet DataSetForRefresh, IRefreshService Service);

        /// <summary>
        /// Zugang für die Sitzungen (auch über AppDomain-Grenzen) zu den Ladeinformationen.
        /// </summary>
        public DataSetInfos RequestDataSetInfos(string URI, SORT Sorting, GetDataSetMode Mode, bool IncludeColumnAnalysisRegex)
        {
            return GetDataSetInfos(URI, Sorting, Mode, null, IncludeColumnAnalysisRegex);
        }

        public DataSetInfos RequestDataSetInfos(IRefreshService Service, SORT Sorting, GetDataSetMode Mode)
        {
            return GetDataSetInfos(Service, Sorting, Mode);
        }

        public void RequestProvideDataSetForRefresh(FastSerializableDataSet DataSetForRefresh, IRefreshService Service)
        {
            ProvideDataSetForRefresh(DataSetForRefresh, Service);
        }

        /// <summary>
        /// Höchstzahl der Zeilen, die eine Sitzung ohne eigene Angabe (MaxRowCount 0) lädt, Suchsitzungen die der Suchen;
        /// 0: alle. Der DataBaseManager nimmt sie aus den Sucheinstellungen.
        /// </summary>
        public virtual int GetSessionMaxRowCount(bool IsSearch) => 0;

        #endregion

        #region statische Hilfen

        /// <summary>
        /// Eine eigene Verbindung zur Datenbank des angemeldeten Mandanten; der Aufrufer gibt sie frei.
        /// </summary>
        public static IDbAccessHelpers CreateMainDbAccess(string Name)
        {
            return PrincipalAccess.CreateDbAccessHelper(Name);
        }

        /// <summary>
        /// Eine eigene Verbindung zur Benutzerdatenbank (Anmeldung, Rechte, Lizenzen) der
        /// angemeldeten Sitzung; der Aufrufer gibt sie frei.
        /// </summary>
        public static IDbAccessHelpers CreateLogonDbAccess(string Name)
        {
            var principal = PrincipalAccess.CheckPrincipal();
            if (principal == null || string.IsNullOrEmpty(principal.UserConnection))
                throw new InvalidOperationException("Zugriff auf die Benutzerdatenbank erst nach der Anmeldung möglich.");
            return DbAccessHelpers.New(Name, principal.UserConnection, principal.UserDBType);
        }

        /// <summary>
        /// Setzt die Schlüsselzähler der Tabellen (ganzzahliger Primärschlüssel aus einer Spalte)
        /// hinter den höchsten Schlüssel ihrer Tabelle in der Datenbank des Mandanten, damit neue
        /// Zeilen keinen vorhandenen Schlüssel tragen.
        /// </summary>
        public static void SetMaxDbIDsForTables(FastSerializableDataSet DataSet)
        {
            using (IDbAccessHelpers Db = CreateMainDbAccess("SetMaxDbIDsForTables"))
                foreach (DataTable Table in DataSet.Tables)
                {
                    DataColumn[] Key = EnsurePrimaryKey(Table, false);
                    if (Key.Length != 1 || (Key[0].DataType != typeof(int) && Key[0].DataType != typeof(long)))
                        continue;
                    // Der Namensraum endet mit dem Namen der Tabelle in der Datenbank (der Tabellenname kann ein Alias sein).
                    string DbTable = string.IsNullOrEmpty(Table.Namespace) ? Table.TableName : Table.Namespace.Substring(Table.Namespace.LastIndexOf('.') + 1);
                    object Max = Db.ExecuteScalarExt($"SELECT MAX([{Key[0].ColumnName}]) FROM [{DbTable}]");
                    Key[0].AutoIncrement = true;
                    Key[0].AutoIncrementStep = 1;
                    Key[0].AutoIncrementSeed = (Max == null || Max is DBNull ? 0 : Convert.ToInt64(Max)) + 1;
                }
        }

        /// <summary>
        /// Gibt den Primärschlüssel einer Tabelle. Fehlt er, wird er aus der ersten Spalte gebildet
        /// (so auch für die Zuordnungstabellen des Imports, die ohne forceCreate fragen); nur eine
        /// Tabelle ohne Spalten ist ein Fehler.
        /// </summary>
        public static DataColumn[] EnsurePrimaryKey(DataTable Table, bool forceCreate = true)
        {
            if (Table == null)
                throw new ArgumentNullException(nameof(Table));
            DataColumn[] Key = Table.PrimaryKey;
            if (Key != null && Key.Length > 0)
                return Key;
            if (Table.Columns.Count == 0)
                throw new MissingPrimaryKeyException($"Die Tabelle {Table.TableName} hat keinen Primärschlüssel.");
            Key = new DataColumn[] { Table.Columns[0] };
            Table.PrimaryKey = Key;
            return Key;
        }

        /// <summary>
        /// Legt im DataSet der Tabellen die Beziehung RelationName zwischen den Spalten mit den
        /// Ordinalzahlen an, mit Fremdschlüssel-Einschränkung (nach ihr richtet das Zurückschreiben die
        /// Schlüssel neuer Elternzeilen in den Kindzeilen); fehlen Elternzeilen, folgt eine OKConstraintException.
        /// Gibt die vorhandene Beziehung zurück, wenn es sie schon gibt.
        /// </summary>
        public static DataRelation CreateRelations(string RelationName, DataTable ParentTable, DataTable ChildTable, int ParentKeyOrdinal, int ChildKeyOrdinal)
        {
            DataSet Set = ParentTable.DataSet ?? ChildTable.DataSet;
            if (Set == null)
                throw new InvalidOperationException($"Die Beziehung {RelationName} braucht Tabellen in einem DataSet.");
            if (Set.Relations.Contains(RelationName))
                return Set.Relations[RelationName];
            DataColumn Parent = ParentTable.Columns[ParentKeyOrdinal], Child = ChildTable.Columns[ChildKeyOrdinal];
            try
            {
                DataRelation Relation = Set.Relations.Add(RelationName, Parent, Child, true);
                // Neue Schlüssel setzt das Zurückschreiben selbst in die Kindzeilen (UpdateJob).
                Relation.ChildKeyConstraint.UpdateRule = Rule.None;
                return Relation;
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidConstraintException)
            {
                throw new OKConstraintException(RelationName, Parent, Child, e);
            }
        }

        /// <summary>
        /// Reicht eine Datenbankverbindung über AppDomain-Grenzen (Cast.Box/Unbox).
        /// </summary>
        public sealed class DbAccessContainer : LifetimeServices.KITDisposableMarshalByRefObject
        {
            public DbAccessContainer(IDbAccessHelpers Db)
            {
                this.Db = Db ?? throw new ArgumentNullException(nameof(Db));
            }

            public IDbAccessHelpers Db { get; private set; }
        }

        /// <summary>
        /// Eine Pause während eines längeren Abgleichs: ein verborgenes Fenster (eine Liste hinter ihrer modalen Maske) holt
        /// dort Nachrichten ab (true: es hat pausiert); der Abgleich läuft danach weiter.
        /// </summary>
        public delegate bool JobBreak();

        /// <summary>
        /// Übernimmt ein Refresh-DataSet (vom RefreshService) in ein geladenes DataSet: gelöschte
        /// Zeilen werden entfernt, die übrigen nach dem Primärschlüssel eingefügt oder
        /// aktualisiert. InsideDbUpdate: das Refresh-DataSet ist die Antwort auf das eigene
        /// Zurückschreiben; dann gelten seine Werte und Fehler, seine Zeilenzustände nur, wenn das
        /// Zurückschreiben fehlschlug (UpdSuccess), sonst sind die Zeilen gespeichert. Sonst (Änderungen
        /// anderer) bleiben eigene, noch nicht geschriebene Änderungen erhalten.
        /// true, wenn sich dabei etwas geändert hat.
        /// </summary>
        public static bool RefreshDataSet(FastSerializableDataSet Target, FastSerializableDataSet RefreshSet, bool InsideDbUpdate, JobBreak Break = null)
        {
            if (Target == null || RefreshSet == null)
                return false;
            bool Changed = false;
            bool Constraints = Target.EnforceConstraints;
            Target.EnforceConstraints = false;
            try
            {
                foreach (DataTable Refresh in RefreshSet.Tables)
                {
                    DataTable Table = Target.Tables[Refresh.TableName];
                    if (Table == null || Refresh.Rows.Count == 0)
                        continue;
                    Break?.Invoke();
                    if (Table.PrimaryKey.Length == 0 && Refresh.PrimaryKey.Length > 0)
                        Table.PrimaryKey = Refresh.PrimaryKey.Select(c => Table.Columns[c.ColumnName]).ToArray();
                    DataColumn[] Key = EnsurePrimaryKey(Table, false);
                    if (InsideDbUpdate)
                        TakeInsertedKeys(Table, Refresh, Key);

                    Table.BeginLoadData();
                    try
                    {
                        foreach (DataRow Row in Refresh.Rows)
                        {
                            if (Row.RowState == DataRowState.Deleted)
                            {
                                object[] KeyValues = Key.Select(c => Row[c.ColumnName, DataRowVersion.Original]).ToArray();
                                DataRow Existing = Table.Rows.Find(KeyValues);
                                if (Existing != null && Existing.RowState != DataRowState.Deleted)
                                {
                                    Existing.Delete();
                                    Existing.AcceptChanges();
                                    Changed = true;
                                }
                                continue;
                            }
                            // Spalten, die der Refresh nicht trägt (z.B. nur in der Maske berechnete), behalten ihren Wert.
                            DataRow Own = Table.Rows.Find(Key.Select(c => Row[c.ColumnName]).ToArray());
                            if (Own != null && Own.RowState == DataRowState.Deleted)
                                Own = null;
                            object[] Values = Table.Columns.Cast<DataColumn>()
                                .Select(c => Refresh.Columns.Contains(c.ColumnName) ? Row[c.ColumnName] : Own?[c]).ToArray();
                            if (InsideDbUpdate)
                            {
                                DataRow Loaded = Table.LoadDataRow(Values, LoadOption.OverwriteChanges);
                                switch (RefreshSet.ExtendedProperties["UpdSuccess"] is false ? Row.RowState : DataRowState.Unchanged)
                                {
                                    case DataRowState.Added:
                                        Loaded.SetAdded();
                                        break;
                                    case DataRowState.Modified:
                                        Loaded.SetModified();
                                        break;
                                }
                                Loaded.RowError = Row.RowError;
                            }
                            else
                                Table.LoadDataRow(Values, LoadOption.PreserveChanges);
                            Changed = true;
                        }
                    }
                    finally
                    {
                        Table.EndLoadData();
                    }
                }
            }
            finally
            {
                try
                {
                    Target.EnforceConstraints = Constraints;
                }
                catch (ConstraintException ex)
                {
                    System.Diagnostics.Trace.TraceWarning("RefreshDataSet: Einschränkungen nach dem Abgleich verletzt: {0}", ex.Message);
                }
            }
            return Changed;
        }

        /// <summary>
        /// Antwort auf das eigene Zurückschreiben: die neuen Zeilen (Added) kommen mit den Schlüsseln der Datenbank.
        /// Der Aufrufer (auch in einer anderen AppDomain) hält sie noch unter vorläufigen Schlüsseln; die Datenbank
        /// vergab die Schlüssel aufsteigend in der Reihenfolge seiner Zeilen. So erhalten seine neuen Zeilen und deren
        /// Kindzeilen die vergebenen Schlüssel, bevor der Abgleich sie nach dem Schlüssel lädt.
        /// </summary>
        private static void TakeInsertedKeys(DataTable Table, DataTable Refresh, DataColumn[] Key)
        {
            if (Key.Length != 1 || Key[0].DataType != typeof(int) || !Refresh.Columns.Contains(Key[0].ColumnName))
                return;
            DataRow[] Rows = Table.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added).ToArray();
            // Neu sind die Zeilen der Antwort, deren Schlüssel keine schon gespeicherte Zeile des Aufrufers trägt.
            var Saved = new HashSet<object>(Table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Added && r.RowState != DataRowState.Deleted).Select(r => r[Key[0]]));
            int[] NewKeys = Refresh.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && !Saved.Contains(r[Key[0].ColumnName]))
                .Select(r => (int)r[Key[0].ColumnName]).OrderBy(k => k).ToArray();
            if (NewKeys.Length == 0 || NewKeys.Length != Rows.Length || Rows.Select(r => r[Key[0]]).SequenceEqual(NewKeys.Cast<object>()))
                return;
            var Writes = new List<KeyValuePair<DataRow, DataColumn>>();
            var Values = new List<int>();
            for (int i = 0; i < Rows.Length; i++)
            {
                object Old = Rows[i][Key[0]];
                Writes.Add(new KeyValuePair<DataRow, DataColumn>(Rows[i], Key[0]));
                Values.Add(NewKeys[i]);
                foreach (DataRelation Relation in Table.ChildRelations)
                    foreach (DataRow Child in Relation.ChildTable.Rows)
                        if (Child.RowState != DataRowState.Deleted && Relation.ChildColumns.Length == 1 && Old.Equals(Child[Relation.ChildColumns[0]]))
                        {
                            Writes.Add(new KeyValuePair<DataRow, DataColumn>(Child, Relation.ChildColumns[0]));
                            Values.Add(NewKeys[i]);
                        }
            }
            // Erst alle Zeilen suchen, dann schreiben: ein neuer Schlüssel kann der vorläufige einer anderen Zeile sein;
            // daher zuerst unter Schlüsseln unterhalb aller vorhandenen.
            int Free = Math.Min(NewKeys[0], Table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).Select(r => r[Key[0]]).OfType<int>().DefaultIfEmpty(0).Min()) - 1;
            Key[0].ReadOnly = false;
            for (int i = 0; i < Rows.Length; i++)
                Rows[i][Key[0]] = Free - i;
            for (int i = 0; i < Writes.Count; i++)
            {
                Writes[i].Value.ReadOnly = false;
                Writes[i].Key[Writes[i].Value] = Values[i];
            }
        }

        #endregion

        #region Sitzungen

        /// <summary>
        /// Eine Sitzung auf ein DataSet: lädt das ganze DataSet zu einer Bedingung der Haupttabelle.
        /// </summary>
        public interface ISession : IDisposable
        {
            /// <summary>
            /// Höchstzahl der Zeilen der Haupttabelle, die GetDataSet lädt (die ersten nach der
            /// Sortierung). 0: die des Datenbank-Managers (GetSessionMaxRowCount); weniger (etwa
            /// int.MinValue): alle Zeilen.
            /// </summary>
            int MaxRowCount { get; set; }

            FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition, SORT Sorting = null, bool AllChoices = true);
        }

        /// <summary>Eine Sitzung, die nur die ersten N Zeilen der Haupttabelle lädt.</summary>
        public interface ITopSession : ISession
        {
            FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition, int RowCount, SORT Sorting = null);
        }

        /// <summary>Eine Sitzung, die die Haupttabelle seitenweise lädt.</summary>
        public interface IPagedSession : ISession
        {
            int GetMainTableCount(SqlConditionObject<bool> Condition);

            /// <summary>Die Seite Page (ab 0) mit RowsPerPage Zeilen (0 oder weniger: alle); null hinter der letzten Seite.</summary>
            FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition, int RowsPerPage, int Page);

            void ProvideDataSetForRefresh(FastSerializableDataSet DataSetForRefresh, DbManager Manager, IRefreshService Service);
        }

        public static ISession CreateSession(IDataBaseManager Manager, string URI, SORT Sorting = null) => CreateSession((DbManager)Manager, URI, Sorting);

        public static ISession CreateSession(DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(null, Manager, URI, Sorting, GetDataSetMode.All);
        }

        public static ISession CreateSession(IDbAccessHelpers Db, DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(Db, Manager, URI, Sorting, GetDataSetMode.All);
        }

        public static ITopSession CreateTopSession(DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(null, Manager, URI, Sorting, GetDataSetMode.TopN);
        }

        public static ITopSession CreateTopSession(IDbAccessHelpers Db, DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(Db, Manager, URI, Sorting, GetDataSetMode.TopN);
        }

        public static IPagedSession CreatePagedSession(DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(null, Manager, URI, Sorting, GetDataSetMode.Paging);
        }

        public static IPagedSession CreatePagedSession(IDbAccessHelpers Db, DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(Db, Manager, URI, Sorting, GetDataSetMode.Paging);
        }

        /// <summary>
        /// Suchsitzungen laden wie die übrigen, lassen aber die Abfrage der Haupttabelle ersetzen
        /// (SearchSessionSetMainSelect) und die Felder ihrer Abfragen auflösen
        /// (GetAliasToDbFieldDictionary).
        /// </summary>
        public static ISession CreateSearchSession(DbManager Manager, string URI, SORT Sorting = null)
        {
            return new Session(null, Manager, URI, Sorting, GetDataSetMode.All) { IsSearch = true };
        }

        public static ITopSession CreateSearchTopSession(DbManager Manager, string URI, SORT Sorting, int RowCount)
        {
            return new Session(null, Manager, URI, Sorting, GetDataSetMode.TopN) { IsSearch = true, MaxRowCount = RowCount };
        }

        /// <summary>RowsPerPage und Page sind die Vorgaben für GetDataSet ohne eigene Seitenangabe.</summary>
        public static IPagedSession CreateSearchPagedSession(DbManager Manager, string URI, SORT Sorting, int RowsPerPage, int Page)
        {
            return new Session(null, Manager, URI, Sorting, GetDataSetMode.Paging) { IsSearch = true, MaxRowCount = RowsPerPage, DefaultPage = Page };
        }

        /// <summary>
        /// Ersetzt die Abfrage der Haupttabelle einer Suchsitzung; "{1}" darin steht für die
        /// Bedingung der Suche.
        /// </summary>
        public static void SearchSessionSetMainSelect(ISession SearchSession, string MainSelect)
        {
            if (!(SearchSession is Session session) || !session.IsSearch)
                throw new ArgumentException("Keine Suchsitzung des Datenbank-Managers.", nameof(SearchSession));
            session.MainSelect = MainSelect;
        }

        /// <summary>
        /// Die Felder der Abfrage, aus der Table geladen wurde: Spaltenname (Alias) -&gt;
        /// [Tabelle].[Feld] in der Datenbank.
        /// </summary>
        public static Dictionary<string, string> GetAliasToDbFieldDictionary(ISession SearchSession, DataTable Table)
        {
            if (!(SearchSession is Session session))
                throw new ArgumentException("Keine Sitzung des Datenbank-Managers.", nameof(SearchSession));
            return session.GetAliasToDbFieldDictionary(Table);
        }

        /// <summary>
        /// Lädt nach den Ladeinformationen des Managers. In den Abfragen steht {0} für die
        /// Einschränkung der Tabelle, {1} für die Bedingung der Haupttabelle, {2} für die Zahl der
        /// Zeilen und {3} für den Versatz einer Seite.
        /// </summary>
        private sealed class Session : MarshalByRefObject, ITopSession, IPagedSession
        {
            private readonly DbManager Manager;
            private readonly string URI;
            private readonly SORT Sorting;
            private readonly GetDataSetMode Mode;
            private readonly IDbAccessHelpers GivenDb;
            private readonly Dictionary<string, DataSetInfos> InfoCache = new Dictionary<string, DataSetInfos>();

            public Session(IDbAccessHelpers Db, DbManager Manager, string URI, SORT Sorting, GetDataSetMode Mode)
            {
                this.Manager = Manager ?? throw new ArgumentNullException(nameof(Manager), "Kein Datenbank-Manager für die Sitzung.");
                this.URI = URI ?? throw new ArgumentNullException(nameof(URI));
                this.Sorting = Sorting;
                this.Mode = Mode;
                GivenDb = Db;
            }

            public int MaxRowCount { get; set; }

            /// <summary>Suchsitzung: die Ladeinformationen enthalten die Feldanalyse.</summary>
            internal bool IsSearch { get; set; }

            /// <summary>Ersatz für die Abfrage der Haupttabelle (nur Suchsitzungen).</summary>
            internal string MainSelect { get; set; }

            /// <summary>Seite für GetDataSet ohne Seitenangabe einer seitenweisen Sitzung.</summary>
            internal int DefaultPage { get; set; }

            private DataSetInfos GetInfos(SORT sorting, GetDataSetMode mode)
            {
                string Key = mode + "|" + (sorting == null ? string.Empty : sorting.ToString());
                lock (InfoCache)
                {
                    if (!InfoCache.TryGetValue(Key, out DataSetInfos Infos))
                    {
                        Infos = Manager.RequestDataSetInfos(URI, sorting, mode, IsSearch);
                        if (Infos == null)
                            throw new InvalidOperationException($"Für {URI} gibt es keine Ladeinformationen.");
                        InfoCache.Add(Key, Infos);
                    }
                    return Infos;
                }
            }

            private readonly object InjectionLock = new object();
            private IDbAccessHelpers InjectedDb;

            /// <summary>
            /// Lässt die Sitzung bis Release über Db laden; wartet höchstens Timeout, bis eine andere
            /// Einspeisung zurückgegeben ist.
            /// </summary>
            internal void Inject(IDbAccessHelpers Db, TimeSpan Timeout)
            {
                if (!System.Threading.Monitor.TryEnter(InjectionLock, Timeout))
                    throw new TimeoutException($"Die Sitzung für {URI} ist belegt.");
                InjectedDb = Db;
            }

            internal void Release()
            {
                InjectedDb = null;
                System.Threading.Monitor.Exit(InjectionLock);
            }

            /// <summary>
            /// Führt Work mit der eingespeisten, der übergebenen oder einer eigenen, danach
            /// freigegebenen Verbindung aus.
            /// </summary>
            private T WithDb<T>(Func<IDbAccessHelpers, T> Work)
            {
                var Injected = InjectedDb;
                if (Injected != null)
                    lock (Injected)
                        return Work(Injected);
                if (GivenDb != null)
                    lock (GivenDb)
                        return Work(GivenDb);
                using (IDbAccessHelpers Db = CreateMainDbAccess("Session:" + URI))
                    return Work(Db);
            }

            private static SqlConditionObject<bool> Combine(SqlConditionObject<bool> Condition, SqlConditionObject<bool> MainCondition)
            {
                if (SqlConditionObject<bool>.IsNullOrTRUE(MainCondition))
                    return Condition;
                if (SqlConditionObject<bool>.IsNullOrTRUE(Condition))
                    return MainCondition;
                return new AND(Condition, MainCondition);
            }

            private static string Render(IDbAccessHelpers Db, SqlConditionObject<bool> Condition, List<object> Parameters)
            {
                if (SqlConditionObject<bool>.IsNullOrTRUE(Condition))
                    Condition = Data.Conditions.Objects.CONST_LITERAL.TRUE_BOOL;
                return DbAccessHelpers.RenderSqlCondition(Db.GetDbType(), new StringBuilder(), Condition, Parameters).ToString();
            }

            private FastSerializableDataSet Load(IDbAccessHelpers Db, DataSetInfos Infos, SqlConditionObject<bool> Condition, int RowCount, int Offset)
            {
                var Parameters = new List<object>();
                string MainConditionString = Render(Db, Combine(Condition, Infos.MainCondition), Parameters);
                object[] Params = Parameters.ToArray();

                var Set = new FastSerializableDataSet();
                bool first = true;
                foreach (DataSetTableInfo TableInfo in Infos.Tables)
                {
                    DataTable Table = TableInfo.Table.Clone();
                    string Restriction = "(1=1)";
                    object[] TableParams = Params;
                    if (!SqlConditionObject<bool>.IsNullOrTRUE(TableInfo.Restriction))
                    {
                        var RestrictionParameters = new List<object>(Parameters);
                        Restriction = Render(Db, TableInfo.Restriction, RestrictionParameters);
                        TableParams = RestrictionParameters.ToArray();
                    }
                    string Select = first && !string.IsNullOrEmpty(MainSelect) ? MainSelect : TableInfo.Select;
                    string Sql = string.Format(CultureInfo.InvariantCulture, Select, Restriction, MainConditionString, RowCount, Offset);
                    Db.FillTable(Table, Sql, MissingSchemaAction.AddWithKey, TableParams);
                    Set.Tables.Add(Table);

                    first = false;
                }
                foreach (DataSetRelationInfo Relation in Infos.Relations)
                    CreateRelations(Relation.RelationName, Set.Tables[Relation.ParentTableName], Set.Tables[Relation.ChildTableName], Relation.ParentKeyOrdinal, Relation.ChildKeyOrdinal);
                Set.AcceptChanges();
                return Set;
            }

            public FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition, SORT Sorting = null, bool AllChoices = true)
            {
                int Max = MaxRowCount == 0 ? Manager.GetSessionMaxRowCount(IsSearch) : MaxRowCount;
                if (Mode == GetDataSetMode.Paging && Max > 0)
                    return GetDataSet(Condition, Max, DefaultPage);
                if (Max > 0)
                    return GetDataSet(Condition, Max, Sorting);
                DataSetInfos Infos = GetInfos(Sorting ?? this.Sorting, GetDataSetMode.All);
                return WithDb(Db => Load(Db, Infos, Condition, 0, 0));
            }

            internal Dictionary<string, string> GetAliasToDbFieldDictionary(DataTable Table)
            {
                if (Table == null)
                    throw new ArgumentNullException(nameof(Table));
                DataSetInfos Infos = GetInfos(Sorting, MaxRowCount > 0 ? (Mode == GetDataSetMode.Paging ? GetDataSetMode.Paging : GetDataSetMode.TopN) : GetDataSetMode.All);
                if (string.IsNullOrEmpty(Infos.ColumnAnalysisRegex))
                    throw new InvalidOperationException($"Für {URI} gibt es keine Feldanalyse (nur Suchsitzungen).");
                string Select = (Infos.EP_Select == null ? null : Table.ExtendedProperties[Infos.EP_Select] as string)
                    ?? Infos.Tables.Where(t => t.Table.TableName == Table.TableName).Select(t => t.Select).FirstOrDefault();
                if (Select == null)
                    throw new ArgumentException($"Die Tabelle {Table.TableName} gehört nicht zu {URI}.", nameof(Table));
                var Result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (System.Text.RegularExpressions.Match m in new System.Text.RegularExpressions.Regex(Infos.ColumnAnalysisRegex).Matches(Select))
                {
                    // Eine Abfrage ist ein Treffer; ihre Felder sind die Captures der Gruppen (je Feld eine, wie
                    // DataBaseManager.CreateTableFieldToFieldInfo sie liest).
                    var Alias = m.Groups[Infos.GN_FieldAlias].Captures;
                    var FieldTable = m.Groups[Infos.GN_FieldTable].Captures;
                    var FieldName = m.Groups[Infos.GN_FieldName].Captures;
                    for (int i = 0; i < FieldName.Count; i++)
                    {
                        string Name = i < Alias.Count && Alias[i].Value.Length > 0 ? Alias[i].Value : FieldName[i].Value;
                        string Field = "[" + FieldName[i].Value.Trim('[', ']') + "]";
                        if (i < FieldTable.Count && FieldTable[i].Value.Length > 0)
                            Field = "[" + FieldTable[i].Value.Trim('[', ']') + "]." + Field;
                        Result[Name.Trim('[', ']')] = Field;
                    }
                }
                return Result;
            }

            public FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition, int RowCount, SORT Sorting = null)
            {
                if (RowCount <= 0)
                    throw new ArgumentOutOfRangeException(nameof(RowCount));
                DataSetInfos Infos = GetInfos(Sorting ?? this.Sorting, GetDataSetMode.TopN);
                return WithDb(Db => Load(Db, Infos, Condition, RowCount, 0));
            }

            public int GetMainTableCount(SqlConditionObject<bool> Condition)
            {
                DataSetInfos Infos = GetInfos(Sorting, GetDataSetMode.Paging);
                return WithDb(Db =>
                {
                    var Parameters = new List<object>();
                    string Sql = string.Format(CultureInfo.InvariantCulture, Infos.GetCountCommand, Render(Db, Combine(Condition, Infos.MainCondition), Parameters));
                    return System.Convert.ToInt32(Db.ExecuteScalarExt(Sql, Parameters.ToArray()), CultureInfo.InvariantCulture);
                });
            }

            /// <summary>
            /// Die Abfrage einer Seite nimmt die Zeilen, die nach der Seite übrig bleiben, als
            /// Versatz ({3}); so lädt sie die Seite von hinten her ab.
            /// </summary>
            public FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition, int RowsPerPage, int Page)
            {
                // Ohne Seitengröße (DataSetLoaderInfos.Count -1): alle Zeilen, wie GetDataSet ohne Höchstzahl.
                if (RowsPerPage <= 0)
                    return GetDataSet(Condition);
                if (Page < 0)
                    throw new ArgumentOutOfRangeException(nameof(Page));
                int Count = GetMainTableCount(Condition);
                int Offset = Count - RowsPerPage * Page;
                if (Offset <= 0)
                    return null;
                DataSetInfos Infos = GetInfos(Sorting, GetDataSetMode.Paging);
                return WithDb(Db => Load(Db, Infos, Condition, Math.Min(RowsPerPage, Offset), Offset));
            }

            public void ProvideDataSetForRefresh(FastSerializableDataSet DataSetForRefresh, DbManager Manager, IRefreshService Service)
            {
                (Manager ?? this.Manager).RequestProvideDataSetForRefresh(DataSetForRefresh, Service);
            }

            public void Dispose()
            {
                lock (InfoCache)
                    InfoCache.Clear();
            }
        }

        #endregion
    }
}
