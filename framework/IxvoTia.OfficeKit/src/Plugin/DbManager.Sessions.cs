using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Plugin.Communication;
using SimmoTech.Utils.Data;

namespace IxvoTia.OfficeKit.Plugin
{
    // Teil von DbManager: eingespeiste Verbindungen und RefreshService-Sitzungen.
    public abstract partial class DbManager
    {
        /// <summary>
        /// Solange die Instanz lebt, lädt die Sitzung über die eingespeiste Verbindung (statt über
        /// eine eigene je Aufruf). Ohne übergebene Verbindung wird eine zur Hauptdatenbank mit dem
        /// Namen Name geöffnet und am Ende freigegeben.
        /// </summary>
        public sealed class InjectDbAccessHelpersSession<SessionType> : IDisposable
            where SessionType : class, ISession
        {
            private readonly Session Target;
            private readonly IDbAccessHelpers OwnDb;
            private bool disposed;

            public InjectDbAccessHelpersSession(string Name, SessionType Session, IDbAccessHelpers Db, TimeSpan Timeout)
            {
                if (!(Session is DbManager.Session target))
                    throw new ArgumentException("Keine Sitzung des Datenbank-Managers.", nameof(Session));
                this.Session = Session;
                // Die Sitzung einer anderen Domäne (die Suche im Auswahlfenster aus KIT_Required): eine Verbindung reist nicht über
                // die Domänengrenze, die Sitzung lädt dort über ihre eigene.
                if (Db == null && System.Runtime.Remoting.RemotingServices.IsTransparentProxy(Session))
                    return;
                Target = target;
                if (Db == null)
                    Db = OwnDb = CreateMainDbAccess(Name);
                try
                {
                    Target.Inject(Db, Timeout);
                }
                catch
                {
                    OwnDb?.Dispose();
                    throw;
                }
            }

            public SessionType Session { get; private set; }

            public void Dispose()
            {
                if (disposed)
                    return;
                disposed = true;
                Target?.Release();
                OwnDb?.Dispose();
            }
        }

        /// <summary>
        /// Speist eine eigene Verbindung zur Hauptdatenbank in eine (Such-)Sitzung ein.
        /// </summary>
        public static InjectDbAccessHelpersSession<SessionType> CreateSearchSessionMainDbInjection<SessionType>(string Name, SessionType Session, TimeSpan Timeout)
            where SessionType : class, ISession
        {
            return new InjectDbAccessHelpersSession<SessionType>(Name, Session, null, Timeout);
        }

        /// <summary>
        /// Ein RefreshService des Datenbank-Managers für ein DataSet: er schreibt zurück und meldet
        /// Änderungen (auch anderer) als Refresh-DataSets über DoRefresh.
        /// RememberDataSetCallback sammelt sie in ReceivedRefreshSets.
        /// </summary>
        public sealed class RefreshServiceSession : IDisposable
        {
            private readonly CallbackMessages<FastSerializableDataSet> Callback;
            private readonly List<FastSerializableDataSet> receivedRefreshSets = new List<FastSerializableDataSet>();

            public RefreshServiceSession(string URI, SqlConditionObject<bool> Condition, SqlConditionObject ExtraRefreshCondition, DbManager Manager)
            {
                if (Manager == null)
                    throw new ArgumentNullException(nameof(Manager));
                Callback = new CallbackMessages<FastSerializableDataSet>(this, OnRefresh);
                RefreshService = GetService<IRefreshService>(Manager, URI,
                    new WrappedSqlConditionObject(Condition ?? Data.Conditions.Objects.CONST_LITERAL.TRUE_BOOL), Callback.Marshalled);
                if (RefreshService != null && ExtraRefreshCondition != null)
                    RefreshService.ExtraRefreshCondition = ExtraRefreshCondition;
            }

            public IRefreshService RefreshService { get; private set; }

            public event CallbackMessageHandler<FastSerializableDataSet> DoRefresh;

            public IEnumerable<FastSerializableDataSet> ReceivedRefreshSets
            {
                get
                {
                    lock (receivedRefreshSets)
                        return receivedRefreshSets.ToArray();
                }
            }

            public void RememberDataSetCallback(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet)
            {
                if (RefreshSet == null)
                    return;
                lock (receivedRefreshSets)
                    receivedRefreshSets.Add(RefreshSet);
            }

            private void OnRefresh(CallbackMessages<FastSerializableDataSet> sender, FastSerializableDataSet RefreshSet)
            {
                DoRefresh?.Invoke(sender, RefreshSet);
            }

            public void Dispose()
            {
                RefreshService?.Dispose();
                RefreshService = null;
                Callback.Dispose();
            }
        }
    }
}
