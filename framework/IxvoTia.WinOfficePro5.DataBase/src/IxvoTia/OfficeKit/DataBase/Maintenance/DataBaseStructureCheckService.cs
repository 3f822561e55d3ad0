/*
 * Checks and repairs database structure as a modal service plugin. InvokeService turns its
 * parameters into a scope and a version-check switch. It then runs the main (data) database check
 * followed by the logon (user) database check, or checks a single user database reached through a
 * connection string. Each check opens an access helper and throws if the database version does not
 * fit the software. Otherwise it checks, reorganizes and repairs the structure. Error texts from a
 * helper land in the shared error field, which decides the result of the data check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using System.Windows.Forms;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using IxvoTia.WinOfficePro5.DataBase;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    [ServicePlugin("KIT", "DbAdminTools", "CheckStructure")]
    public class DataBaseStructureCheckService : KITDisposableMarshalByRefObject, IDisposableModalServicePlugin
    {
        /// <summary>
        /// Both is Benutzer | Daten (1 | 2 = 3). BenutzerFromConnectionString has its own bit and
        /// is only tested by equality, so it never reaches the HasFlag branches.
        /// </summary>
        [Flags]
        private enum Db4Check
        {
            None = 0,
            Benutzer = 0x0001,
            Daten = 0x0002,
            Both = 0x0003,
            BenutzerFromConnectionString = 0x0004,
        }


        private State _PluginState;


        /// <summary>
        /// Holds the last error text reported through dbAH_ErrorMessage. A later message overwrites
        /// an earlier one, and the data check clears the field before it starts.
        /// </summary>
        private string error;


        public DataBaseStructureCheckService()
        {

        }

        #region Service INIT, Handling and Dispose

        #region IPlugin Members

        public Type PluginType
        {
            get { return typeof(IModalServicePlugin); }
        }

        public void Initialize(PluginInitInfo PluginInit, IxvoTia.OfficeKit.Plugin.FrameworksGlobalObjects ObjectBag)
        {
        }
        #endregion



        #region IPluginEqualityHandling Members

        /// <summary>
        /// The equality and state-handler members pass this instance to the shared
        /// PluginEqualityHandling and PluginStateHandling helpers.
        /// </summary>
        public bool IsEqual(IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual((IPluginEqualityHandling)this, Testee);
        }

        public bool IsEqualInstance(IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance((IPluginEqualityHandling)this, Testee);
        }

        public bool IsEqualType(IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType((IPluginEqualityHandling)this, Testee);
        }
        #endregion



        #region IPluginStateHandling Members

        public State PluginState
        {
            get { return this._PluginState; }
        }

        public IxvoTia.OfficeKit.RemoteLoader.RemoteEventHandler AddStateChangedEventHandler()
        {
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }

        public bool RemoveStateChangedEventHandler(IxvoTia.OfficeKit.RemoteLoader.RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }

        public event PluginStateChangedHandler PluginStateChanged;
        #endregion


        #endregion


        #region IInvokeServiceHandling Members

        /// <summary>
        /// Params[0] must be an IOperationFeedback. Params[1], if it is a Boolean, switches the
        /// version gate (default on). For example, (feedback, false, " B ") trims and lowercases to
        /// "b" and checks only the user database, without the version gate.
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            if (Params.Length == 0 || !(Params[0] is IOperationFeedback))
            {
                throw new ArgumentException("Erster Parameter muss Feedback Object enthalten");
            }

            IOperationFeedback Feedback = (IOperationFeedback)Params[0];

            Boolean WithVersionCheck = true;

            KitServiceResult operationResult = KitServiceResult.OK;

            if (Params.Length >= 2 && Params[1] is Boolean)
            {
                WithVersionCheck = (Boolean)Params[1];
            }

            Db4Check checkScope = Db4Check.Both;
            String connectionString = null;

            // With four or more parameters this test fails, so the scope stays Both and Params[2]
            // is ignored.
            if (Params.Length == 3 && Params[2] is String)
            {
                switch (((String)Params[2]).Trim().ToLower())
                {
                    case "daten":
                    case "d":
                        checkScope = Db4Check.Daten;
                        break;

                    case "benutzer":
                    case "b":
                        checkScope = Db4Check.Benutzer;
                        break;

                    // Any other text becomes a connection string for a single user-database check.
                    // The untrimmed original text is the one used.
                    default:
                        connectionString = (String)Params[2];
                        checkScope = Db4Check.BenutzerFromConnectionString;
                        break;
                }                                
            }



            if (checkScope == Db4Check.BenutzerFromConnectionString)
            {
                if (operationResult == KitServiceResult.OK)
                {
                    operationResult = this.CheckStructure_DBUser(connectionString, Feedback, WithVersionCheck);
                }
            }
            else
            {
                if (checkScope.HasFlag(Db4Check.Daten))
                {
                    List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection = new List<KeyValuePair<GlobalSetting, object>>();

                    if (operationResult == KitServiceResult.OK)
                    {
                        operationResult = this.CheckStructure_DBDaten(Feedback, WithVersionCheck, GlobalSettingsCollection);
                    }
                }

                // This test is also true for Daten, so "daten" runs the data check and then the
                // user check, just as Both does. Only "benutzer" skips the data check. The user
                // check runs only if the data check returned OK.
                if (checkScope.HasFlag(Db4Check.Daten) || checkScope.HasFlag(Db4Check.Benutzer))
                {
                    if (operationResult == KitServiceResult.OK)
                    {
                        operationResult = this.CheckStructure_DBUser(Feedback, WithVersionCheck);
                    }
                }
            }

            return operationResult;
        }


        /// <summary>
        /// Unless WithVersionCheck is true and MustCheckStructure says no check is due, this checks
        /// the structure and then reorganizes and repairs it. Repairs are only shown as a warning.
        /// The result is Error only when an error text arrived through dbAH_ErrorMessage.
        /// </summary>
        private KitServiceResult CheckStructure_DBDaten(IOperationFeedback Feedback, Boolean WithVersionCheck, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection)
        {           
            using (IDbAccessHelpers dbAH = DbManager.CreateMainDbAccess("DbStrckChk_Daten"))
            {
                // A null helper ends the check with Error before any handler is attached or any
                // connection is opened.
                if (dbAH == null)
                {
                    return KitServiceResult.Error;
                }

                dbAH.ErrorMessage += new DbAccessHelpers.DbAccessMessageHandler(dbAH_ErrorMessage);
                // Helper messages go to the caller's feedback. When info tracing is on at this
                // point, they also go to the trace output.
                dbAH.Message += new DbAccessHelpers.DbAccessMessageHandler(Feedback.SendMessageHandler);
                if (Loader.PublicTrace.TraceInfo)
                {
                    dbAH.Message += new DbAccessHelpers.DbAccessMessageHandler(dbAH_Message);
                }

                // The value Open returns is handed back to Close in the finally block. Close
                // therefore also runs when a version exception is thrown.
                bool connectionState = dbAH.Open();

                try
                {
                    // The three incompatible outcomes throw VersionDerivatCompatibilityException
                    // out to the caller of InvokeService. Any other outcome continues into the
                    // check.
                    switch (dbAH.WorksWithCurrentSoftware("OF"))
                    {
                        case VersionDerivatCompatibility.MustUpdateDB:
                            throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel!");                            

                        case VersionDerivatCompatibility.DBAbove:
                            throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel!");

                        case VersionDerivatCompatibility.MustUpdateSoftware:
                            throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel!");
                            
                        default:
                            // Cleared here so that an error from an earlier run does not turn this
                            // run into Error.
                            error = String.Empty;
                            IDataBaseUtil structureUtil = DbStructureUpdateUtil.Create();

                            // Struktur der Datenbank überprüfen
                            if (!WithVersionCheck || DataBaseWinOffice5.MustCheckStructure(dbAH))
                            {
                                StringBuilder collectedErrorMessages = new StringBuilder();
                                // CheckStructure runs before ReorganizeCheckRepairInsert, which
                                // collects texts about repaired spots into collectedErrorMessages.
                                DataBaseWinOffice5.CheckStructure(dbAH, structureUtil, GlobalSettingsCollection);
                                DataBaseWinOffice5.ReorganizeCheckRepairInsert(dbAH, structureUtil, GlobalSettingsCollection, collectedErrorMessages);
                                if (collectedErrorMessages.Length > 0)
                                {
                                    MessageBox.Show("An den folgenden Stellen wurden Fehler behoben. " + Environment.NewLine + Environment.NewLine + collectedErrorMessages.ToString(), "office freund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }


                            }
                            // Only the error field decides the result. Texts in
                            // collectedErrorMessages do not.
                            if (String.IsNullOrEmpty(this.error))
                            {
                                return KitServiceResult.OK;
                            }
                            else
                            {
                                return KitServiceResult.Error;
                            }
                    }                    
                }
                finally
                {
                    dbAH.Close(connectionState);
                    // Removing a newly created delegate works because delegates with the same
                    // target and method compare equal.
                    dbAH.ErrorMessage -= new DbAccessHelpers.DbAccessMessageHandler(dbAH_ErrorMessage);
                    dbAH.Message -= new DbAccessHelpers.DbAccessMessageHandler(Feedback.SendMessageHandler);
                }
            }
        }


        /// <summary>
        /// Writes the message and its debug info on two lines under a category built from type and
        /// context. For type T and context C, the category reads "DbStructureCheck(T) - C".
        /// </summary>
        private void dbAH_Message(int ID, DbAccessHelpers.DbMessage Message)
        {
            System.Diagnostics.Trace.WriteLine(String.Format("{1}{0}{2}", Environment.NewLine, Message.Message, Message.DebugInfo), String.Format("DbStructureCheck({2}) - {1}", Environment.NewLine, Message.Context, Message.Type.ToString()));
        }



        /// <summary>
        /// Checks the logon database. The helper is disposed when the shared check returns or
        /// throws.
        /// </summary>
        private KitServiceResult CheckStructure_DBUser(IOperationFeedback Feedback, Boolean WithVersionCheck)
        {
            using (IDbAccessHelpers dbAH = DbManager.CreateLogonDbAccess("DbStrckChk_User"))
            {
                return this.CheckStructure_DBUser(dbAH, Feedback, WithVersionCheck);
            }
        }



        /// <summary>
        /// Checks a user database given by a connection string, always as SQL Server.
        /// </summary>
        internal KitServiceResult CheckStructure_DBUser(String connectionString, IOperationFeedback Feedback, Boolean WithVersionCheck)
        {
            using (IDbAccessHelpers dbAH = DbAccessHelpers.New("DbStrckChk_CS", connectionString, DataBaseTypes.SqlServer))
            {
                return this.CheckStructure_DBUser(dbAH, Feedback, WithVersionCheck);
            }
        }


        /// <summary>
        /// Unlike the data check, this does not clear or read the error field. The result comes
        /// only from collectedErrorMessages, so any collected text counts as failure and is shown
        /// in an error box. A skipped check returns OK. WithVersionCheck is also passed into
        /// CheckStructure itself.
        /// </summary>
        private KitServiceResult CheckStructure_DBUser(IDbAccessHelpers dbAH, IOperationFeedback Feedback, Boolean WithVersionCheck)
        {
            dbAH.ErrorMessage += new DbAccessHelpers.DbAccessMessageHandler(dbAH_ErrorMessage);
            // The value Open returns goes back to Close in the finally block. That block also
            // unhooks the error handler, whether the method returns or throws.
            bool connectionState = dbAH.Open();

            try
            {
                // Same version gate as the data check: the three incompatible outcomes throw.
                switch (dbAH.WorksWithCurrentSoftware("OF"))
                {
                    case VersionDerivatCompatibility.MustUpdateDB:
                        throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel.");

                    case VersionDerivatCompatibility.MustUpdateSoftware:
                        throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel.");

                    case VersionDerivatCompatibility.DBAbove:
                        throw new VersionDerivatCompatibilityException("Die angebundene Datenbank ist nicht mit der Software kompatibel.");

                    default:
                        if (!WithVersionCheck || DataBaseWinOffice5Benutzer.MustCheckStructure(dbAH))
                        {
                            StringBuilder collectedErrorMessages = new StringBuilder();
                            IDataBaseUtil structureUtil = DbStructureUpdateUtil.Create();
                            DataBaseWinOffice5Benutzer.CheckStructure(dbAH, structureUtil, WithVersionCheck);
                            DataBaseWinOffice5Benutzer.ReorganizeCheckRepairInsert(dbAH, structureUtil, collectedErrorMessages);
                            if (collectedErrorMessages.Length == 0)
                            {
                                return KitServiceResult.OK;
                            }
                            else
                            {
                                MessageBox.Show(collectedErrorMessages.ToString(), "Datenbank Strukturtest", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                                return KitServiceResult.Error;
                            }
                        }
                        else
                        {
                            return KitServiceResult.OK;
                        }
                }
            }
            finally
            {
                dbAH.Close(connectionState);
                dbAH.ErrorMessage -= new DbAccessHelpers.DbAccessMessageHandler(dbAH_ErrorMessage);
            }
        }


        /// <summary>
        /// Keeps only the latest error text. The data check reads it after its work is done.
        /// </summary>
        private void dbAH_ErrorMessage(int ID, DbAccessHelpers.DbMessage Message)
        {
            error = Message.Message;
        }
        #endregion
    }
}
