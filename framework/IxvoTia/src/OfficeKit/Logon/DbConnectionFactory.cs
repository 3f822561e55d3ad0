using System.Data.Common;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Ermittelt mit dem Aufruf <see cref="CreateDbConnection(string)"/>
    /// bzw. mit <see cref="GetDbProviderFactory(ref string)"/> die für das 
    /// gewünschte <see cref="DbConnection"/> erforderlichen Angaben, legt mit 
    /// den Angaben ein <see cref="DbConnection"/> an und liefert das.<br/>
    /// Wird <see cref="GetDbProviderFactory()"/> ohne einen Parameter
    /// aufgerufen, wird das Verbindungsobjekt mit dem Namen verwendet, der in der
    /// Eigenschaft <see cref="PrincipalAccess.SelectedDataBase"/> des <see cref="PrincipalAccess"/>
    /// eingestellt ist.
    /// </summary>
    /// <seealso cref="PrincipalAccess"/>
    internal sealed class DbConnectionFactory : PrincipalAccess
    {
        private static DbConnectionFactory _Instance = null;

        private DbConnectionFactory() { }

        internal static DbConnectionFactory Instance
        {
            get
            {
                // Created on first access and shared afterwards.
                if (_Instance == null) _Instance = new DbConnectionFactory();
                return _Instance;
            }
        }

        /// <summary>
        /// Legt mit dem Verbindungsobjekt mit dem Namen, der in der Eigenschaft
        /// <see cref="PrincipalAccess.SelectedDataBase"/> des <see cref="PrincipalAccess"/>
        /// eingestellt ist, ein DbConnection an und liefert das.
        /// </summary>
        internal DbConnection CreateDbConnection() => _CreateDbConnection(SelectedDataBase);

        /// <summary>
        /// Legt mit dem Verbindungsobjekt mit dem Namen, der in der Eigenschaft
        /// <see cref="PrincipalAccess.SelectedDataBase"/> des <see cref="PrincipalAccess"/>
        /// eingestellt ist, eine <see cref="DbProviderFactory"/> an und liefert das.
        /// </summary>
        internal DbProviderFactory GetDbProviderFactory()
        {
            // Copied into a local because a property cannot be passed by ref.
            string Key = SelectedDataBase;
            return _GetDbProviderFactory(ref Key);
        }

        /// <summary>
        /// Legt mit dem Verbindungsobjekt mit dem mitgegebenen Namen
        /// eine <see cref="DbProviderFactory"/> an und liefert das.
        /// </summary>
        internal DbProviderFactory GetDbProviderFactory(ref string ConnectionKey)
        {
            // Passed by ref so that the fallback below uses the key as it stands after this call.
            var dbprov_Actual = _GetDbProviderFactory(ref ConnectionKey);
            if (dbprov_Actual != null) return dbprov_Actual;
            try
            {
                // The database type is read from the key as a connection string. Any failure in
                // the lookup yields null instead of an exception.
                return DbProviderFactories.GetFactory(DataBaseTypeProperties.GetDbProvider(_GetDbTypeFromConnectionString(ConnectionKey)));
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Erstellt mit dem mitgegebenen Namen und dem ConnectionKey
        /// ein Objekt <see cref="DbAccessHelpers"/> und liefert es.
        /// </summary>
        internal IDbAccessHelpers GetDbAccessHelpers(string Name, string ConnectionKey)
        {
            var helper = _CreateDbAccessHelper(Name, ConnectionKey);
            if (helper != null)
            {
                return helper;
            }
            try
            {
                // Falls back to an unknown database type. A failure yields null.
                return DbAccessHelpers.New(Name, ConnectionKey, DataBaseTypes.Unknown);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Legt mit dem Verbindungsobjekt mit namen, die als connectionstring
        /// mitgegeben wird, ein DbConnection an und liefert das.<br/>
        /// Ist bereits eine connection für den ConnectionKey in der PrincipalAccess
        /// abgelegt, wird diese zurückgegeben.
        /// </summary>
        /// <param name="ConnectionKey">Connection-Name mit dem abgelegt wird</param>
        internal DbConnection CreateDbConnection(string ConnectionKey)
        {
            // A connection already held for this key is returned as is.
            var cnn_Actual = _CreateDbConnection(ConnectionKey);
            if (cnn_Actual != null) return cnn_Actual;
            try
            {
                cnn_Actual = GetDbProviderFactory(ref ConnectionKey).CreateConnection();
                // The key is passed by ref to GetDbProviderFactory, so the connection string set
                // here is the value as it stands after that call. If no factory is found, the null
                // result makes this throw, and the catch turns that into a null return.
                cnn_Actual.ConnectionString = ConnectionKey;
                return cnn_Actual;
            }
            catch { }
            return null;
        }
    }
}
