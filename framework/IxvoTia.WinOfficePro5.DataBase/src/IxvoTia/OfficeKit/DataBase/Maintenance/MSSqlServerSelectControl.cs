/*
 * Fills an OKCombobox in the background with found SQL Server instances or with servers that hold
 * BenutzerDbs. Which lists are loaded or loading is kept as SourceCreationState flags in the
 * combobox's Tag. Each public method returns true at once when its flag is already set. Otherwise
 * it sets the flag, disables the control with a wait cursor, calls InitCallback and starts the
 * search off the UI thread. The search posts back through the control's BeginInvoke: on success to
 * a binding callback that fills DataSource, re-enables the control and calls ExitCallback; on
 * failure it clears the flag and posts FailCallback, so a later call tries again.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    /// <summary>
    /// Toolkit er for simplified handling of methods using the class OF.DBTyping.MSSqlServer
    /// </summary>
    public static class MSSqlServerSelectControl
    {
        #region Private Helper Members

        /// <summary>
        /// Any Tag that is not a SourceCreationState, including null, reads as None. The Tag is the
        /// only storage these methods use, so any other use of this combobox's Tag clashes with
        /// them.
        /// </summary>
        public static SourceCreationState GetSourceState(this OKCombobox owner)
        {
            return owner.Tag is SourceCreationState ? (SourceCreationState)owner.Tag : SourceCreationState.None;
        }

        private static SourceCreationState SetSourceState(this OKCombobox owner, SourceCreationState value)
        {
            owner.Tag = value;
            return GetSourceState(owner);
        }

        private static SourceCreationState SetSourceStateFlags(this OKCombobox owner, SourceCreationState flags)
        {
            var storedFlags = GetSourceState(owner);
            storedFlags |= flags;
            return SetSourceState(owner, storedFlags);
        }

        /// <summary>
        /// OR then XOR clears exactly the given bits, whether or not they were set. Stored
        /// Client|Server (3) minus Server (2) gives 3|2=3, then 3^2=1, which is Client. Stored
        /// Client (1) minus Server gives 1|2=3, then 3^2=1, so nothing changes.
        /// </summary>
        private static SourceCreationState ClearSourceStateFlags(this OKCombobox owner, SourceCreationState flags)
        {
            var storedFlags = GetSourceState(owner);
            storedFlags |= flags;
            storedFlags ^= flags;
            return SetSourceState(owner, storedFlags);
        }

        /// <summary>
        /// All requested bits must be set.
        /// </summary>
        private static bool HasSourceStateFlags(this OKCombobox owner, SourceCreationState flags)
        {
            return (GetSourceState(owner) & flags) == flags;
        }

        #endregion

        #region Public API

        /// <summary>
        /// IsClient selects the Client list, which is enumerated with SMO_all; otherwise the Server
        /// list is used, enumerated with SMO_local.
        /// </summary>
        public static bool EnsureServerSelectionSource(this OKCombobox owner, 
            Action InitCallback,
            Action ExitCallback,
            Action FailCallback,
            bool IsClient = false
            )            
        {
            return EnsureServerSelectionSource(
                owner,
                InitCallback,
                ExitCallback,
                FailCallback,
                IsClient ? SourceCreationState.Client : SourceCreationState.Server
                );
        }

        public static bool EnsureServerSelectionSource(this OKCombobox owner, 
            Action InitCallback,
            Action ExitCallback,
            Action FailCallback,
            SourceCreationState InitType,
            Func<DataRow, bool> Filter = null
            )
        {
            Trace.TraceInformation("EnsureServerSelectionSource()");

            // Control.BeginInvoke called from the worker thread needs a window handle, so the
            // handle is created here before any background work starts.
            if (!owner.IsHandleCreated)
            {
                owner.CreateControl();
            }

            // The flag is set before loading starts, so true means the list is loaded or still
            // loading, and no callback runs. InitType None always counts as set and returns true
            // at once.
            if (owner.HasSourceStateFlags(InitType))
            {
                Trace.TraceInformation("Exit: EnsureServerSelectionSource() -> true");
                return true;
            }

            // Setting the flag before the worker runs stops a second call from starting a parallel
            // load.
            _ = owner.SetSourceStateFlags(InitType);

            owner.Visible = true;
            owner.Enabled = false;
            owner.UseWaitCursor = true;

            InitCallback();

            // The delegate's BeginInvoke runs the enumeration off the UI thread. Returning false
            // tells the caller that the list arrives later through ExitCallback or FailCallback.
            new Action(() =>
            {
                EnsureServerSelectionSourceAsync(owner,
                    a => EnsureServerSelectionSourceCallback(owner, ExitCallback, a, Filter),
                    FailCallback,
                    InitType
                    );
            }).BeginInvoke(null, null);

            Trace.TraceInformation("Exit: EnsureServerSelectionSource() -> false");
            return false;
        }

        /// <summary>
        /// Same flow as EnsureServerSelectionSource, but for the BenutzerDbClient list. Filter is
        /// applied to each found MSSqlServer.DbInfo instead of to a DataRow.
        /// </summary>
        public static bool EnsureExistingBenutzerDbServerSelectionSource(this OKCombobox owner, 
            Action InitCallback,
            Action ExitCallback,
            Action FailCallback,
            bool LocalServersOnly,
            Func<MSSqlServer.DbInfo, bool> Filter = null
            )
        {
            Trace.TraceInformation("EnsureExistingBenutzerDbServerSelectionSource()");

            if (!owner.IsHandleCreated)
            {
                owner.CreateControl();
            }

            if (owner.HasSourceStateFlags(SourceCreationState.BenutzerDbClient))
            {
                Trace.TraceInformation("Exit: EnsureExistingBenutzerDbServerSelectionSource() -> true");
                return true;
            }

            _ = owner.SetSourceStateFlags(SourceCreationState.BenutzerDbClient);

            owner.Visible = true;
            owner.Enabled = false;
            owner.UseWaitCursor = true;

            InitCallback();

            new Action(() =>
            {
                EnsureExistingBenutzerDbServerSelectionSourceAsync(owner,
                    a => EnsureExistingBenutzerDbServerSelectionSourceCallback(owner, ExitCallback, a, Filter),
                    FailCallback,
                    LocalServersOnly
                    );
            }).BeginInvoke(null, null);

            Trace.TraceInformation("Exit: EnsureExistingBenutzerDbServerSelectionSource() -> false");
            return false;
        }


        #endregion

        #region Async Helper

        private static void EnsureServerSelectionSourceAsync(this OKCombobox owner, 
            Action<DataTable> Callback, 
            Action FailCallback,
            SourceCreationState InitType
            )
        {
            Trace.TraceInformation("EnsureServerSelectionSourceAsync()");

            var sqlServerInstanceEnumMethod = MSSqlServer.SqlInstanceEnumMethod.None;

            // Only a single Client, Server or LocalDb value picks a method. Any other value, such
            // as BenutzerDbClient or Client|Server, keeps None and ends in FailCallback.
            switch (InitType)
            {
                case SourceCreationState.Client:
                    sqlServerInstanceEnumMethod = MSSqlServer.SqlInstanceEnumMethod.SMO_all;
                    break;
                case SourceCreationState.Server:
                    sqlServerInstanceEnumMethod = MSSqlServer.SqlInstanceEnumMethod.SMO_local;
                    break;
                    case SourceCreationState.LocalDb:
                    sqlServerInstanceEnumMethod = MSSqlServer.SqlInstanceEnumMethod.LocalDbInstances;
                    break;
            }

            DataTable source = null;
            try
            {
                source = sqlServerInstanceEnumMethod == MSSqlServer.SqlInstanceEnumMethod.None ? null :
                    MSSqlServer._EnumerateSqlServerInstance(sqlServerInstanceEnumMethod);
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Fehler beim Ermitteln verfügbarer Server mit der Methode {sqlServerInstanceEnumMethod}{Environment.NewLine}{ex.GetDebugInfo()}");
                source = null;
            }

            // An empty table is treated like an error, so FailCallback runs instead of an empty
            // list being bound.
            if (source != null && source.Rows.Count > 0)
            {
                // Both callbacks are posted through the control so that they run on the UI thread
                // that owns it.
                owner.BeginInvoke(Callback, new object[] { source });
            }
            else
            {
                _ = owner.ClearSourceStateFlags(InitType);
                owner.BeginInvoke(FailCallback);
            }

            Trace.TraceInformation("Exit: EnsureServerSelectionSourceAsync()");
        }

        private static void EnsureExistingBenutzerDbServerSelectionSourceAsync(this OKCombobox owner, 
            Action<ReadOnlyCollection<MSSqlServer.DbInfo>> Callback, 
            Action FailCallback,
            bool LocalServersOnly)
        {
            Trace.TraceInformation("EnsureExistingBenutzerDbServerSelectionSourceAsync()");
            try
            {
                // Loop so lange die Treffermenge noch Änderungen aufweist
                int foundCount = 0;
                int oldcount = 0;
                // Each pass posts its result, so the list can be rebound and ExitCallback can run
                // several times. Finding 2, then 3, then 3 posts three callbacks and stops,
                // because 3 < 3 is false. A first pass that finds 0 posts FailCallback and stops,
                // and a drop from 2 to 0 posts FailCallback after an earlier success. Every pass,
                // the last included, waits one second.
                do
                {
                    var source = MSSqlServer.FindBenutzerDbsInNetwork(LocalServersOnly);
                    oldcount = foundCount;
                    foundCount = source == null ? 0 : source.Count;

                    if (foundCount > 0)
                    {
                        Trace.TraceInformation("EnsureExistingBenutzerDbServerSelectionSourceAsync()->Callback");
                        owner.BeginInvoke(Callback, new object[] { source });
                    }
                    else
                    {
                        _ = owner.ClearSourceStateFlags(SourceCreationState.BenutzerDbClient);
                        Trace.TraceInformation("EnsureExistingBenutzerDbServerSelectionSourceAsync()->FailCallback");
                        owner.BeginInvoke(FailCallback);
                    }

                    // Pause für 1 Sekunde
                    Thread.Sleep(1000);
                } while (oldcount < foundCount);
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Fehler beim Bereitstellen verfügbarer BenutzerDbs {(LocalServersOnly ? "auf diesem Rechner" : "im Netzwerk")}{Environment.NewLine}{ex.GetDebugInfo()}");
                _ = owner.ClearSourceStateFlags(SourceCreationState.BenutzerDbClient);
                owner.BeginInvoke(FailCallback);
            }

            Trace.TraceInformation("Exit: EnsureExistingBenutzerDbServerSelectionSourceAsync()");
        }

        private static void EnsureServerSelectionSourceCallback(this OKCombobox owner, Action ExitCallback, DataTable Source, Func<DataRow, bool> Filter = null)
        {
            Trace.TraceInformation("EnsureServerSelectionSourceCallback()");

            owner.Visible = true;
            owner.Enabled = true;
            owner.DataSource = GetWrappedSource(Source, Filter);
            // These member names match the ServerInfo properties Display and Value.
            owner.DisplayMember = "Display";
            owner.ValueMember = "Value";
            owner.UseWaitCursor = false;
            ExitCallback.Invoke();

            Trace.TraceInformation("Exit: EnsureServerSelectionSourceCallback()");
        }

        /// <summary>
        /// Filter sees the raw rows before they are wrapped. If it rejects every row, an empty list
        /// is bound and ExitCallback still runs rather than FailCallback.
        /// </summary>
        private static ReadOnlyCollection<ServerInfo> GetWrappedSource(DataTable Source, Func<DataRow, bool> Filter = null)
        {
            return new ReadOnlyCollection<ServerInfo>(
                Filter == null ? Source.Rows.Cast<DataRow>().Select(row => new ServerInfo(row)).ToArray() :
                Source.Rows.Cast<DataRow>().Where(Filter).Select(row => new ServerInfo(row)).ToArray()
                );
        }


        private static void EnsureExistingBenutzerDbServerSelectionSourceCallback(this OKCombobox owner, Action ExitCallback, ReadOnlyCollection<MSSqlServer.DbInfo> Source, Func<MSSqlServer.DbInfo, bool> Filter = null)
        {
            Trace.TraceInformation("EnsureExistingBenutzerDbServerSelectionSourceCallback()");
            owner.Visible = true;
            owner.Enabled = true;
            // Without a filter the collection is bound as it is; with one, a filtered array copy
            // is bound. For binding to work, ServerDisplay and Value must be properties of
            // MSSqlServer.DbInfo.
            IEnumerable<MSSqlServer.DbInfo> sn = Filter == null ? (IEnumerable<MSSqlServer.DbInfo>)Source : Source.Where(Filter).ToArray();
            owner.DataSource = sn;
            owner.DisplayMember = "ServerDisplay";
            owner.ValueMember = "Value";
            owner.UseWaitCursor = false;
            ExitCallback.Invoke();

            Trace.TraceInformation("Exit: EnsureExistingBenutzerDbServerSelectionSourceCallback()");
        }

        #endregion

        #region Server Info

        /// <summary>
        /// Each list has its own bit, so checking and clearing one leaves the others unchanged.
        /// </summary>
        [Flags]
        public enum SourceCreationState
        {
            /// <summary>
            /// The values are bit masks, not bit positions, so a new member needs an unused power
            /// of two such as 16.
            /// </summary>
            None = 0,
            Client = 1,
            Server = 2,
            LocalDb = 8,
            BenutzerDbClient = 4,
        }

        /// <summary>
        /// Wraps one enumerated row for binding, and the row's Display column becomes Value.
        /// IsServerValid's bool result is discarded; only the server type it reports is kept, and
        /// GetDisplayText uses that type for the shown text.
        /// </summary>
        internal sealed class ServerInfo
        {
            private DataRow row;

            public ServerInfo(DataRow row)
            {
                this.row = row;
                Value = row["Display"].ToString();
                MSSqlServer.ServerType isValid;
                _ = MSSqlServer.IsServerValid(Value, out isValid);
                ServerType = isValid;
                Display = MSSqlServer.GetDisplayText(Value, isValid);
            }

            public string Value { get; private set; }
            public string Display { get; private set; }

            public MSSqlServer.ServerType ServerType { get; private set; }

            /// <summary>
            /// Returns the wrapped row for callers that need columns other than Display.
            /// </summary>
            public DataRow GetData()
            {
                return row;
            }
        }

        #endregion
    }
}
