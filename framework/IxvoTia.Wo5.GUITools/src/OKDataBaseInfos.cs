/*
 * Shows database diagnostics as Eigenschaft/Wert rows in a grid. Init starts a background Task
 * that enumerates the lazy GetDataBaseInfos iterator, filters items through their AllowView
 * predicates, and sends partial and final row arrays to the UI thread with BeginInvoke. Every Init
 * replaces cts and backGroundWorker under SyncLock and cancels an unfinished earlier run. Each
 * queued callback checks its own token and compares its task with backGroundWorker, so results
 * from a replaced run are dropped. GetDataBaseInfos gathers availability, schema, writability,
 * file paths and version through DbAccessHelpers and direct SQL queries, checking the token
 * between steps.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Identity = IxvoTia.OfficeKit.Logon.PrincipalAccess;

namespace IxvoTia.Wo5.GUITools
{
    public partial class OKDataBaseInfos : UserControl
    {
        /// <summary>
        /// Token source of the latest run; Init replaces it every call and cancels the previous one
        /// only while its task has not run to completion.
        /// </summary>
        volatile CancellationTokenSource cts;
        /// <summary>
        /// Latest task; callbacks compare their own task to this, and the final callback sets it to
        /// null to mark the run as applied.
        /// </summary>
        volatile Task backGroundWorker;
        /// <summary>
        /// Guards cts, backGroundWorker, the per-run Scheduled flag and srctemp, and grid
        /// assignments, which the worker and the UI thread both reach.
        /// </summary>
        object SyncLock = new object();
        /// <summary>
        /// Static placeholder shared by all instances; Init compares by reference so an
        /// already-bound placeholder is not rebound.
        /// </summary>
        static InfoEintrag[] InProgressDataSource = new InfoEintrag[] { new InfoEintrag("Bitte Geduld", "Details werden ermittelt...") };
        public OKDataBaseInfos()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets Cursor and DataSource directly, so it is called on the UI thread; the worker's
        /// BeginInvoke calls need the control's handle to exist. Rights is consulted only when no
        /// current identity is present.
        /// </summary>
        public void Init(DataBaseTypes DbType, string ConnectionString, RightFlagDictionary Rights = null, IEnumerable<InfoEintrag> importedEntries = null)
        {
            importedEntries ??= new InfoEintrag[0];
            // Materialized once so the worker and every UI callback concatenate the same fixed
            // array rather than re-running a caller's lazy sequence.
            importedEntries = importedEntries.ToArray();
            // Evaluated here and passed down; it decides whether the AllowView predicates check
            // the current user's rights or the given Rights dictionary.
            bool HasIdentity = Identity.CurrentIdentity is not null;
            // With neither source of rights no predicate could be evaluated, so a single error row
            // is shown and no task is started.
            if (!HasIdentity && Rights is null)
            {
                okGridLight1.DataSource = new InfoEintrag[] { new InfoEintrag("#Fehler", "Benutzerrechte können nicht ermittelt werden!") };
                return;
            }
            lock (SyncLock)
            {

                // Stays the wait cursor until the final callback of the current run restores it.
                Cursor = Cursors.WaitCursor;
                if (okGridLight1.DataSource != InProgressDataSource)
                {
                    okGridLight1.DataSource = InProgressDataSource;
                }
                // A completed task needs no cancel; cancelling an unfinished one makes
                // GetDataBaseInfos stop at its next token check and makes that run's pending
                // callbacks fail their token test.
                if (backGroundWorker is not null && backGroundWorker.Status != TaskStatus.RanToCompletion &&  cts != null)
                {
                    cts.Cancel();
                }

                cts = new CancellationTokenSource();
                var token = cts.Token;
                // Declared before assignment so the lambda can capture t and compare it with
                // backGroundWorker later.
                Task t = null;
                t = new Task(() =>
                {
                    // Visible items gathered so far; appended under SyncLock on the worker and
                    // copied under SyncLock by the partial-update callback.
                    var srctemp = new List<InfoEintrag>();
                    // True while a partial update is queued but not yet run; further pushResults
                    // calls return early, so at most one update is queued at a time and it shows
                    // whatever srctemp holds when it runs.
                    bool Scheduled = false;
                    // Called from inside the Select lambda while SyncLock is already held; Monitor
                    // locks are reentrant, so the nested lock on the same thread does not block.
                    void pushResults()
                    {
                        lock (SyncLock)
                        {
                            if (Scheduled)
                            {
                                return;
                            }

                            Scheduled = true;
                        }

                        // BeginInvoke queues the update without waiting, so the worker keeps
                        // enumerating while the UI thread redraws.
                        this.BeginInvoke(new Action(() =>
                        {
                            lock (SyncLock)
                            {
                                // Copied with ToArray inside the lock, with a trailing placeholder
                                // row; e.g. 2 imported entries and 3 gathered items give 6 rows.
                                var c = importedEntries.Concat(srctemp.Concat(new[] { new InfoEintrag("bitte warten", "weitere Infos werden ermittelt...") })).ToArray();
                                // Cleared before the checks so the next gathered item can queue a
                                // fresh update even if this one is discarded.
                                Scheduled = false;
                                // Fails when this run was cancelled, when a newer Init replaced
                                // backGroundWorker, or after this run's final callback set it to
                                // null.
                                if (!token.IsCancellationRequested && t == backGroundWorker)
                                {
                                    Cursor = Cursors.WaitCursor;
                                    okGridLight1.DataSource = c;
                                }
                            }
                        }));
                    }
                    // Only creates the iterator; no query runs until the enumeration below, so
                    // this check only catches cancellation that happened before enumeration
                    // starts.
                    var b =  GetDataBaseInfos(DbType, ConnectionString, Rights, HasIdentity, token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Enumeration drives all queries on the worker thread; AllowView predicates
                    // also run here, and each visible item is added to srctemp and triggers
                    // pushResults. Imported entries come first and skip the filter.
                    var source = importedEntries.Concat(b.Where(i => i.AllowView == null || i.AllowView()).Select(a => { lock (SyncLock) { srctemp.Add(a); pushResults(); } return a; })).ToArray();
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Partial callbacks were all queued before this one, so they run first; this
                    // one replaces the rows without the "bitte warten" placeholder and restores
                    // the cursor.
                    this.BeginInvoke(new Action(() =>
                    {
                        lock (SyncLock)
                        {
                            if (!token.IsCancellationRequested && t == backGroundWorker)
                            {
                                okGridLight1.DataSource = source;
                                backGroundWorker = null;
                                Cursor = Cursors.Default;
                            }
                        }
                    }));
                }, token);
                // Set under the lock before Start, so the task's callbacks always find this task
                // stored when they compare.
                backGroundWorker = t;
                t.Start();
            }
        }

        /// <summary>
        /// Lazy iterator that returns early whenever the token is cancelled. Its visibility
        /// predicates are not evaluated here but by the caller's filter, so the rights check
        /// happens on the enumerating thread.
        /// </summary>
        private static IEnumerable<InfoEintrag> GetDataBaseInfos(DataBaseTypes DbType, string ConnectionString, RightFlagDictionary Rights, bool HasIdentity, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                yield break;
            }

            Func<bool> DbAdminOnly;
            Func<bool> SoftwAdminOnly;
            if (HasIdentity)
            {
                DbAdminOnly = () => UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Database, UserAccessRights.Right.Administrator, false);
                SoftwAdminOnly = () => UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Software, UserAccessRights.Right.Administrator, false);
            }
            else
            {
                DbAdminOnly = () => UserAccessRights.HasUserRight(Rights, UserAccessRights.StandardScopes.Database, UserAccessRights.Right.Administrator);
                SoftwAdminOnly = () => UserAccessRights.HasUserRight(Rights, UserAccessRights.StandardScopes.Software, UserAccessRights.Right.Administrator);
            }

            if (token.IsCancellationRequested)
            {
                yield break;
            }

            #region ConnectionString
            // Logon details are stripped first; the row is visible only to database administrators
            // and never for MSAccess.
            yield return new InfoEintrag("ConnectionString", RemoveLogonInfo(ConnectionString), () => DbAdminOnly() && DbType != DataBaseTypes.MSAccess);
            #endregion
            if (token.IsCancellationRequested)
            {
                yield break;
            }

            #region Datenbanktyp
            yield return new InfoEintrag("Datenbanktyp", DbType.ToString(), DbAdminOnly);
            #endregion
            #region Info über Dateien etc.

            // All default to false or null; an exception in any helper is swallowed, so e.g. if
            // IsMainDbCorrect throws, correct, writable and share keep their defaults. The values
            // are gathered inside try and yielded afterwards because C# forbids yield return
            // inside a try block that has a catch clause.
            bool writable = false, correct = false, available = false;
            string share = null;
            try
            {
                #region Db Erreichbarkeit
                if (token.IsCancellationRequested)
                {
                    yield break;
                }

                available = DbAccessHelpers.IsDbAvailable(DbType, ConnectionString);
                if (available)
                {
                    #region Db korrekt
                    if (token.IsCancellationRequested)
                    {
                        yield break;
                    }

                    correct = DbAccessHelpers.IsMainDbCorrect(DbType, ConnectionString);
                    #endregion
                    if (token.IsCancellationRequested)
                    {
                        yield break;
                    }

                    #region Db schreibbar
                    writable = DbAccessHelpers.IsDbWritable(DbType, ConnectionString);
                    #endregion
                    if (token.IsCancellationRequested)
                    {
                        yield break;
                    }

                    share = DbAccessHelpers.GetDbSharedFolder(DbType, ConnectionString);
                }
                #endregion
            }
            catch { }
            if (token.IsCancellationRequested)
            {
                yield break;
            }

            #region Daten in Spalten einfügen
            // These three rows have no predicate and are visible to every user.
            yield return new InfoEintrag("Db erreichbar", available ? "JA" : "NEIN");
            yield return new InfoEintrag("Db funktional", correct ? "JA" : "NEIN");
            yield return new InfoEintrag("Db schreibbar", writable ? "JA" : "NEIN");
            if (available)
            {
                // Buffered for the same yield rule; if the file lookup throws midway, pairs
                // gathered so far are still shown, and an Oracle NotSupportedException simply
                // leaves the list empty.
                var files = new List<Tuple<string, string>>();
                try
                {
                    foreach (var f in GetDbFilesFolder(DbType, ConnectionString, token))
                    {
                        files.Add(f);
                    }
                }
                catch { }
                foreach (var item in files)
                {
                    if (token.IsCancellationRequested)
                    {
                        yield break;
                    }

                    yield return new InfoEintrag(item.Item1, item.Item2, DbAdminOnly);
                }
                if (token.IsCancellationRequested)
                {
                    yield break;
                }

                yield return new InfoEintrag("Db Version", GetDbVersion(DbType, ConnectionString, token));
                if (token.IsCancellationRequested)
                {
                    yield break;
                }

                // Visible to database administrators or software administrators.
                yield return new InfoEintrag("Verknüpfte Dateien", share, () => DbAdminOnly() || SoftwAdminOnly());
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Reads the row with VersionID=1 from TVersion; e.g. Version 5, CompanyId 12, Derivat 3
        /// give "V5 - 12.3 vom " plus the timestamp. Returns null on cancellation, one text when
        /// the row count is not exactly one, and another on any exception.
        /// </summary>
        private static string GetDbVersion(DataBaseTypes DbType, string ConnectionString, CancellationToken token)
        {
            try
            {
                using SqlConnection con = new SqlConnection(ConnectionString);
                con.Open();
                DataTable dt = new DataTable();
                using (var com = new SqlCommand("SELECT [Version], [CompanyId], [Derivat], [ZeitStempel] FROM TVersion WHERE VersionID=1", con))
                {
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    using var dr = com.ExecuteReader();
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    dt.Load(dr);
                    // Select without a filter returns every loaded row; the count then decides
                    // between the formatted version and the fallback text.
                    var rows = dt.Select();
                    if (rows.Length == 1)
                    {
                        var row = rows[0];
                        return $"V{row["Version"]} - {row["CompanyId"]}.{row["Derivat"]} vom {row["ZeitStempel"]}";
                    }
                    else
                    {
                        return "kann nicht ermittelt werden!";
                    }
                }
            }
            catch { }
            return "kann wegen Fehler nicht ermittelt werden!";
        }

        /// <summary>
        /// Key lookup in DbConnectionStringBuilder ignores case, so "PASSWORD" or "User ID" are
        /// removed too. The alias "pwd" is removed as well; other aliases such as "uid" are not matched.
        /// </summary>
        private static string RemoveLogonInfo(string ConnectionString)
        {
            var cs = new DbConnectionStringBuilder() { ConnectionString = ConnectionString };
            cs.Remove("Password");
            cs.Remove("pwd");
            cs.Remove("user id");
            return cs.ConnectionString;
        }

        /// <summary>
        /// Returns the directory of the "Daten-Datei" entry, e.g. "C:\Daten\db.mdf" gives
        /// "C:\Daten"; null for other database types, for a non-local SQL Server, or when no such
        /// entry exists.
        /// </summary>
        public static string GetDbFilesFolderPath(DataBaseTypes DbType, string ConnectionString, CancellationToken token)
        {
            string r = null;
            if (DbType == DataBaseTypes.MSAccess || DbType == DataBaseTypes.SqlServer)
            {
                r = GetDbFilesFolder(DbType, ConnectionString, token).Where(tuple => tuple.Item1.Equals("Daten-Datei")).Select(tuple => tuple.Item2).FirstOrDefault();

                if (!string.IsNullOrWhiteSpace(r))
                {
                    r = Path.GetDirectoryName(r);
                }
            }
            return r;
        }

        /// <summary>
        /// Yields label/value pairs. Physical file paths are only read when the server's host name is
        /// this machine's name or the server name starts with "(localdb)". That check queries master
        /// with integrated security.
        /// </summary>
        internal static IEnumerable<Tuple<string, string>> GetDbFilesFolder(DataBaseTypes DbType, string ConnString, CancellationToken token)
        {
            switch (DbType)
            {
                // Yields only the file path from the OLE DB connection string; nothing is opened.
                case DataBaseTypes.MSAccess:
                    var ocb = new System.Data.OleDb.OleDbConnectionStringBuilder(ConnString);
                    yield return new Tuple<string, string>("Daten-Datei", ocb.DataSource);
                    break;
                case DataBaseTypes.SqlServer:
                    var scb = new SqlConnectionStringBuilder(ConnString);

                    string server = scb.DataSource;
                    string table = scb.InitialCatalog;
                    if (token.IsCancellationRequested)
                    {
                        yield break;
                    }

                    yield return new Tuple<string, string>("Server", server);
                    yield return new Tuple<string, string>("Datenbank", table);
                    if (!string.IsNullOrEmpty(server))
                    {
                        // The host part before any instance name or port must equal the machine
                        // name (optionally with a domain suffix), so "PC1\SQLEXPRESS" counts as
                        // local on machine PC1, but a different machine named "PC10" does not.
                        string host = server.Split('\\', ',')[0].ToLower();
                        string machine = Environment.MachineName.ToLower();
                        // The "(localdb)" prefix is tested on the whole server name, since its
                        // host part is not a machine name.
                        if (host == machine || host.StartsWith(machine + ".") || server.ToLower().StartsWith("(localdb)"))
                        {
                            yield return new Tuple<string, string>("PC ist Server", "JA");
                            scb.InitialCatalog = "master";
                            scb.UserID = "sa";
                            scb.Password = string.Empty;
                            scb.IntegratedSecurity = true;

                            DataTable dt = new DataTable();
                            using (SqlConnection con = new SqlConnection(scb.ConnectionString))
                            {
                                if (token.IsCancellationRequested)
                                {
                                    yield break;
                                }

                                con.Open();
                                if (token.IsCancellationRequested)
                                {
                                    yield break;
                                }

                                using (var com = new SqlCommand(@"SELECT
    db.name AS DBName,
    (select mf.Physical_Name FROM sys.master_files mf where mf.type_desc = 'ROWS' and db.database_id = mf.database_id ) as DataFile,
    (select mf.Physical_Name FROM sys.master_files mf where mf.type_desc = 'LOG' and db.database_id = mf.database_id ) as LogFile
FROM sys.databases db
WHERE db.name=@dbName", con))
                                {
                                    // Null catalog becomes an empty string so the parameter always
                                    // carries a value; a name with no matching database yields
                                    // zero rows and no file entries.
                                    com.Parameters.AddWithValue("@dbName", table ?? string.Empty);
                                    if (token.IsCancellationRequested)
                                    {
                                        yield break;
                                    }

                                    using (var dr = com.ExecuteReader())
                                    {
                                        if (token.IsCancellationRequested)
                                        {
                                            yield break;
                                        }

                                        dt.Load(dr);
                                    }
                                }
                                con.Close();
                            }
                            if (token.IsCancellationRequested)
                            {
                                yield break;
                            }

                            // Exactly one matching database is required; with zero rows only "PC
                            // ist Server" has been reported for the local case.
                            if (dt != null && dt.Rows.Count == 1)
                            {
                                string df = dt.Rows[0]["DataFile"].ToString();
                                string lf = dt.Rows[0]["LogFile"].ToString();

                                yield return new Tuple<string, string>("Daten-Datei", df);
                                yield return new Tuple<string, string>("Log-Datei", lf);
                            }

                            // Leaves the switch so the local case never reaches the "NEIN" rows
                            // below.
                            break;
                        }
                    }
                    // Reached only for a non-local server; with an empty server name only the
                    // Server and Datenbank rows are produced.
                    if (!string.IsNullOrEmpty(server))
                    {
                        yield return new Tuple<string, string>("PC ist Server", "NEIN");
                        yield return new Tuple<string, string>("#Datenbank Datei", $"Auf Speicherort der Datenbankdateien kann nicht zugegriffen werden. Bitte Versuchen Sie es erneut, indem Sie die Mandantenverwaltung auf dem Serverrechner starten ({server}).");
                    }

                    break;
                case DataBaseTypes.Oracle:
                    // Thrown only once enumeration reaches this case, since the iterator body runs
                    // lazily.
                    throw new NotSupportedException("Oracle not supported yet!");
                default:
                    break;
            }
        }

        #region Eigenschaften
        /// <summary>
        /// Caption of the surrounding group box, which the designer sets to "Datenbank".
        /// </summary>
        [Category("KIT")]
        public string HeaderText
        {
            get => groupBox1.Text;
            set => groupBox1.Text = value;
        }
        #endregion
    }
}
