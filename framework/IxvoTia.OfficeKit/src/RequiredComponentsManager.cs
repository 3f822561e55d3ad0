/*
 * Builds and checks, in a fixed order, the core components the application needs at startup:
 * database manager, settings manager, configuration deployment, the shared object bag, print
 * manager, job services and main menu, reporting each step to the splash screen. isComplete drives
 * the sequence: each step first calls a Check method and only calls the matching Init method when
 * the check fails, so components that already exist are kept. Components are stored in private
 * fields and exposed through properties and the object bag that is handed to every remote loader
 * domain. The class also reads and writes the application's registry flags, keeps per-category
 * counters of repeated start problems, and releases the components again in ShutDown.
 */
namespace IxvoTia.OfficeKit
{
    using Microsoft.Win32;
    using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
    using IxvoTia.OfficeKit.Plugin;

    using static IxvoTia.OfficeKit.Helpers.OperationThread;

    using System;
    using System.Windows.Forms;
    using System.Security.Permissions;
    using System.Security.AccessControl;
    using System.Diagnostics;
    using IxvoTia.OfficeKit.Logon;
    using System.IO;
    using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
    using System.Linq;
    using System.Collections.Generic;
    using IxvoTia.OfficeKit.Helpers;
    using SimmoTech.Utils.Data;
    using System.Data;
    using IxvoTia.OfficeKit.LifetimeServices;
    using System.Threading.Tasks;
    using System.Runtime.Remoting;
    using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
    using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
    using IxvoTia.OfficeKit.Data;
    using IxvoTia.OfficeKit.Data.Conditions;
    using IxvoTia.OfficeKit.Data.Conditions.Logic;
    using IxvoTia.OfficeKit.Data.Conditions.Compare;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;
    using IxvoTia.OfficeKit.Shared;
    using System.Text;
    using VorgangType = IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID;
    using VorgangStatus = IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangStatus_FixedChoice.ID;

    /// <summary>
    /// Reached only through GetInstance, which keeps the single instance in
    /// Managers.RequiredComponents. Its fields stay null until the matching Init step has run, and
    /// ShutDown sets them back to null, so later Check calls report those components as missing
    /// again.
    /// </summary>
    sealed class RequiredComponentsManager : Manager
    {
        IMainMenu _MainMenu;
        IDataBaseManager _DataBaseManager;
        ISettingsManager _ConfigurationManager;
        /// <summary>
        /// Created in the constructor and filled by CreateGlobalObjectBag. After that it is passed
        /// to each remote loader and to the Initialize calls of the database and settings managers,
        /// so those plugins see the same references.
        /// </summary>
        internal FrameworksGlobalObjects ObjectBag;

        /// <summary>
        /// ONLY TO BE SET in DoConfigDeployment!!!
        /// </summary>
        private bool ConfigDeploymentDone;



        /// <summary>
        /// Set only by InitJobServices; CheckJobServices tests it for null.
        /// </summary>
        KitJobServices _JobServices;
        PrintManager _StandardPrintManager;



        /// <summary>
        /// The registry value under which new installation is set
        /// </summary>
        internal const string Registry_NewInstallationName = "FirstStart";
        /// <summary>
        /// The registry value under which a new available license is set
        /// </summary>
        internal const string Registry_NewLicenseAvailableName = "NewLicenseAvailable";

        /// <summary>
        /// Cannot be instantiated by itself. Has to use GetInstance
        /// </summary>
        RequiredComponentsManager()
        {
            // The bag must exist before isComplete runs, because CreateGlobalObjectBag writes into
            // it and never creates it.
            ObjectBag = new FrameworksGlobalObjects();
        }

        /// <summary>
        /// Adapter that turns operation feedback into splash screen text. isComplete passes it to
        /// the one-time recalculation of Vorgang sums: every message or progress change raises
        /// InitializationMessage, which the manager forwards to its own OnInitMessage. The plugin,
        /// equality and lifetime members exist only to satisfy the interfaces and do nothing.
        /// </summary>
        private class InitMessageFeedback : IOperationFeedback, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling
        {



            #region IOperationFeedback Members

            public event AbortRequestHandler AbortRequest;
            public bool IsAbortable { get; set; }


            #endregion

            #region IFeedbackControl Members
            public bool UseMainProcesseFeedback
            {
                get;
                set;
            }

            public bool UseSubProcesseFeedback
            {
                get;
                set;
            }

            public bool UseDoingMessageFeedback
            {
                get;
                set;
            }

            public bool UseDoneMessageFeedback
            {
                get;
                set;
            }

            public bool UseUserMessageFeedback
            {
                get;
                set;
            }

            public bool UseErrorMessageFeedback
            {
                get;
                set;
            }

            public bool UseMessageFeedback
            {
                get;
                set;
            }
            #endregion

            #region IFeedback Members
            private int _PromilleMainProcess = 0;

            public int PromilleMainProcess
            {
                get { return _PromilleMainProcess; }
                // The event is raised only when the value actually changes, so setting the same
                // per-mille value repeatedly does not flood the splash screen.
                set
                {
                    if (value != _PromilleMainProcess) {
                        _PromilleMainProcess = value;
                        this.Trigger();
                    }
                }
            }

            private int _PromilleSubProcess = 0;

            public int PromilleSubProcess
            {
                get { return _PromilleSubProcess; }
                set
                {
                    if (value != _PromilleSubProcess) {
                        _PromilleSubProcess = value;
                        this.Trigger();
                    }
                }
            }

            /// <summary>
            /// Repeats the last message text, so a progress change refreshes the percentage prefix
            /// while keeping the previous text.
            /// </summary>
            public void Trigger()
            {
                this.OnInitialisationMessage(this.lasttext);
            }

            private LogFeedbackCollector collector = new LogFeedbackCollector();
            private string lasttext = string.Empty;
            /// <summary>
            /// The text is also stored in lasttext, so a later progress change can show it again
            /// with an updated percentage.
            /// </summary>
            public void SendMessage(string Message, string Context, IxvoTia.OfficeKit.Helpers.KitMessageType MessageType)
            {
                // The format uses only argument 3, so lasttext holds just the message text; type
                // and context reach only the log collector.
                this.lasttext = string.Format(
                  "{3}"
                  , Environment.NewLine
                  , MessageType
                  , Context
                  , Message
                  );
                this.collector.SendMessage(Message, Context, MessageType);
                this.OnInitialisationMessage(this.lasttext);
            }

            /// <summary>
            /// Handles error or log message
            /// </summary>
            /// <param name="Message"></param>
            public void SendMessage( KitMessage Message )
            {
                // Debug information is written to the trace only, never to the splash screen.
                this.SendMessage(Message.Message, Message.Context, Message.Type);
                if (!string.IsNullOrEmpty(Message.DebugInfo))
                    Trace.TraceInformation(Message.DebugInfo);
            }

            /// <summary>
            /// Handles message for special cases like
            /// ShowMessageBox
            /// </summary>
            /// <param name="Message"></param>
            /// <param name="MessageType"></param>
            public void SendMessage(string Message, KitMessageType MessageType)
            {
                // Passes a null context to the main overload.
                this.SendMessage(Message, null, MessageType);
            }

            public void SendMessageHandler(int ID, KitMessage Message)
            {
                this.SendMessage(Message);
            }

            public event SplashScreenBase.InitializationMessageHandler InitializationMessage;

            /// <summary>
            /// Without a subscriber nothing is formatted. The sender passed to the handler is null.
            /// </summary>
            private void OnInitialisationMessage(string message)
            {
                if (InitializationMessage != null)
                {
                    string percent = string.Empty;
                    // Progress is given in per mille and shown as a whole percent using integer
                    // division. For example, 457 per mille becomes "45% " in front of the message.
                    // Zero progress, or main-process feedback switched off, adds no prefix.
                    if (UseMainProcesseFeedback && PromilleMainProcess > 0)
                        percent = (PromilleMainProcess / 10).ToString() + "% ";
                    InitializationMessage(null, new SplashScreenBase.InitializationMessageEventArgs(percent + message));
                }
            }

            public void Finished()
            {
            }

            public void Idle()
            {
            }

            public string GetMessageLog()
            {
                return this.collector.GetMessageLog();
            }
            #endregion

            #region IPluginCompatibillityHandling Members

            public Type PluginType
            {
                get { return null; }
            }
            #endregion

            #region IPlugin Members


            public void Initialize(IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
            {
            }

            #endregion

            #region IPluginEqualityHandling Members

            /// <summary>
            /// Equality is reference identity. Both IsEqual and IsEqualInstance give the same
            /// answer.
            /// </summary>
            public bool IsEqual(IPluginEqualityHandling Testee)
            {
                return this == Testee;
            }

            public bool IsEqualInstance(IPluginEqualityHandling Testee)
            {
                return this == Testee;
            }

            /// <summary>
            /// Any object implementing IOperationFeedback counts as the same type, not only
            /// instances of this class.
            /// </summary>
            public bool IsEqualType(IPluginEqualityHandling Testee)
            {
                return Testee is IOperationFeedback;
            }
            #endregion

            #region IKitLifetimeHandling Members

            public void LiveWith(object LifetimeGuard)
            { 
            }

            public void LiveWithout(object LifetimeGuard)
            {
            }

            #endregion
        }

        /// <summary>
        /// Returns the instance of IMainMenu, if one was created
        /// </summary>
        internal IMainMenu MainMenu
        {
            get
            {
                return _MainMenu;
            }
        }

        /// <summary>
        /// Returns the instance of IDataBaseManager, if one was created
        /// </summary>
        internal IDataBaseManager DataBaseManager
        {
            get
            {
                return _DataBaseManager;
            }
        }

        /// <summary>
        /// Returns the instance of ISettingsManager, if one was created
        /// </summary>
        internal ISettingsManager ConfigurationManager
        {
            get
            {
                return _ConfigurationManager;
            }
        }

        /// <summary>
        /// Gets or sets a Splash window
        /// </summary>
        public Form Splash { get; internal set; }


        /// <summary>
        /// Checks necessary requirements to run office-freund
        /// </summary>
        /// <returns>True if all necessary components are set; false otherwise.</returns>
        internal bool isComplete()
        {
            // Full check, including the runtime parts. It is the form used for a normal program
            // start.
            return this.isComplete(true);
        }

        /// <summary>
        /// Opens the application's key under HKEY_LOCAL_MACHINE\SOFTWARE. Returns null when the key
        /// is missing; the caller owns the returned key and disposes it, as the registry properties
        /// do with using. Permission or access failures are traced and then rethrown to the caller.
        /// </summary>
        internal static Microsoft.Win32.RegistryKey Registry_Wo5Key(RegistryPermissionAccess Access)
        {
            try
            {
                string keypath = String.Format("SOFTWARE\\{0}\\{1}", "Example Vendor", "OfficeFreund");
                // Ohne AccessControlActions: Mono nimmt deren Kombination (View | Change) nicht an.
                RegistryPermission p = new RegistryPermission(Access, @"HKEY_LOCAL_MACHINE\" + keypath);
                // Demand throws a security exception when the requested registry access is not
                // granted. The catch below traces it and rethrows it.
                p.Demand();

                // The key is opened writable only when the Write flag is part of Access. For
                // example, Read gives a read-only key, while Write or Read|Write gives a writable
                // one.
                RegistryKey result = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keypath, (Access & RegistryPermissionAccess.Write) == RegistryPermissionAccess.Write);

                if (result == null)
                {
                    if (RemoteLoader.Loader.PublicTrace.TraceInfo)
                        Trace.WriteLine("Registry Key nicht gefunden!", "RequiredComponentsManager");
                }
                return result;
            }
            catch (Exception ex)
            {
                if (RemoteLoader.Loader.PublicTrace.TraceError)
                    Trace.WriteLine("Registry Key Zugriff fehlgeschlagen: " + ex.Message, "RequiredComponentsManager");

                throw;
            }

        }
        /// <summary>
        /// Returns  \New Installation> key. If key does not exists, return 0.
        /// </summary>
        internal int Registry_NewInstallation
        {
            get
            {
                // A missing key or a missing value both give 0. A value stored with another kind
                // than DWord makes the int cast throw.
                using (RegistryKey D = RequiredComponentsManager.Registry_Wo5Key(RegistryPermissionAccess.Read))
                {
                    if (D != null)
                        return (int)D.GetValue(Registry_NewInstallationName, 0);
                }
                return 0;
            }
            set
            {
                // Writes the value as a DWord. If the key does not exist, nothing is written; a
                // German error box asks the user to repair or reinstall.
                using (RegistryKey D = RequiredComponentsManager.Registry_Wo5Key(RegistryPermissionAccess.Write))
                {
                    if (D != null)
                    {
                        D.SetValue(Registry_NewInstallationName, value, RegistryValueKind.DWord);
                    }
                    else
                    {
                        MessageBox.Show(String.Format(@"{1}-Registry Key konnte nicht gefunden werden!{0}{0}Bitte reparieren Sie die Installation oder installieren Sie erneut!{0}{0}Sollte dieses Problem weiterhin auftreten, melden Sie das Registry Problem dem Support."
                            , Environment.NewLine, "office freund")
                            , "Installations-Fehler"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Returns  \NewLicenseAvailabel> key. If key does not exists, return 0.
        /// </summary>
        internal int Registry_NewLicenseAvailable
        {
            get
            {
                // Same read rules as Registry_NewInstallation: a missing key or value gives 0.
                using (RegistryKey D = RequiredComponentsManager.Registry_Wo5Key(RegistryPermissionAccess.Read))
                {
                    if (D != null)
                        return (int)D.GetValue(Registry_NewLicenseAvailableName, 0);
                }
                return 0;
            }
            set
            {
                using (RegistryKey D = RequiredComponentsManager.Registry_Wo5Key(RegistryPermissionAccess.Write))
                {
                    if (D != null)
                    {
                        D.SetValue(Registry_NewLicenseAvailableName, value, RegistryValueKind.DWord);
                    }
                    else
                    {
                        MessageBox.Show(String.Format(@"{1}-Registry Key konnte nicht gefunden werden!{0}{0}Bitte reparieren Sie die Installation oder installieren Sie erneut!{0}{0}Sollte dieses Problem weiterhin auftreten, melden Sie das Registry Problem dem Support."
                            , Environment.NewLine, "office freund")
                            , "Installations-Fehler"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Checks necessary requirements to run office-freund
        /// </summary>
        /// <param name="IncludingRuntimeParts">Set to false if dependencies are to be be needed at setting time only.</param>
        /// <returns>True if all necessary components are set; false otherwise.</returns>
        internal bool isComplete(bool IncludingRuntimeParts)
        {

            // Fills the cache of the two group SIDs first, before any impersonated file access
            // later in the startup sequence.
            if (IncludingRuntimeParts)
            {
                // init caching of known active directory group SIDs 
                IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.IIO<OFAdmin>.GetGroupSID();
                IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.IIO<OFUser>.GetGroupSID();

            }

            // The database manager is needed only at runtime. A settings-only check
            // (IncludingRuntimeParts false) skips it and later places a null database manager in
            // the object bag.
            if (IncludingRuntimeParts)  // Pre DataBaseManager
            {
                OnInitMessage("Datenbank-Manager");
                // This check-then-init pattern repeats for every component: the Init method runs
                // only when Check reports the component missing, and a failed Init stops the whole
                // startup with false.
                if (
                       (!CheckDataBaseManager() && !InitDataBaseManager())
                    )
                    return false;
            }

            // The settings manager is required in both modes. It is the only component created
            // when runtime parts are excluded.
            OnInitMessage("Einstellungs-Manager");
            if (
                   (!CheckConfigurationManager() && !InitConfigurationManager())
                )
                return false;

            if (IncludingRuntimeParts)
            {
                OnInitMessage("Konfigurationen laden...");
                // Deployment runs at most until it succeeds once. After that, ConfigDeploymentDone
                // makes later isComplete calls skip it.
                if (
                   !ConfigDeploymentDone
                   && !DoConfigDeployment()
                   )
                    return false;
            }

            OnInitMessage("Laufzeitinformationen initialisieren...");
            // Must come after the settings and database managers exist, because their current
            // references are copied into the bag here.
            CreateGlobalObjectBag();

            OnInitMessage("Laufzeitinformationen initialisiert...");
            // The Initialize calls hand the freshly filled bag to the two managers. They run only
            // in runtime mode, where both managers exist.
            if (IncludingRuntimeParts)
            {
                OnInitMessage("Laufzeitinformationen verteilen...");
                SendInitializeToRequiredComponents();
            }

            if (IncludingRuntimeParts)  // Post DataBaseManager
            {
                OnInitMessage("Standards prüfen...");
                // CheckSettings may fix missing own-data and currency settings and show message
                // boxes. Its return value is ignored here.
                this.CheckSettings();

                OnInitMessage("Druck-Manager initialisieren...");
                if (
                       (!CheckPrintManager() && !InitPrintManager())
                    )
                    return false;
            }

            if (IncludingRuntimeParts)
            {
                // The recalculation runs when the migration flag is set, or when the database
                // still holds deposit-type Vorgang sums without a calculated percentage. The
                // setting is cast to bool, so a value of another type throws here.
                if ((bool)SettingsManager.GetSetting(SettingsManager.GlobalSetting.NeedsMigrateVorgangSummen)
                    || TestVorgangSummenNeedRefresh())
                {
                    OnInitMessage("Vorgangssummen berechnen (einmalig)...");
                    // A separate feedback object relays the recalculation's progress and messages
                    // to the splash screen. It is unsubscribed again afterwards.
                    var splashFeedback = new InitMessageFeedback();
                    splashFeedback.InitializationMessage += Feedback_InitializationMessage;
                    bool success = ArtikelCalculationManager.NettoErloesUndVorgangSummenNeuBerechnen((DbManager)this._DataBaseManager, splashFeedback, SettingsManager.GetSettings(false));
                    // On failure the flag is set to true, so the recalculation is tried again on
                    // the next start.
                    if (success)
                    {
                        this._ConfigurationManager.SetSetting(SettingsManager.GlobalSetting.NeedsMigrateVorgangSummen, false);
                        OnInitMessage("Erfolg: Vorgangssummen berechnen");
                    }
                    else
                    {
                        this._ConfigurationManager.SetSetting(SettingsManager.GlobalSetting.NeedsMigrateVorgangSummen, true);
                        OnInitMessage("Fehlgeschlagen: Vorgangssummen berechnen");
                    }
                    splashFeedback.Finished();
                    splashFeedback.InitializationMessage -= Feedback_InitializationMessage;
                }
            }

            // Must run before the job services are created, as the comment below notes.
            if (IncludingRuntimeParts)
            {
                // ensure MaintenanceJobs know their settings before go on!
                MaintenanceJobs.Initialize();
            }

            // Job services are created only in runtime mode; a failed creation aborts startup.
            if (IncludingRuntimeParts && 
                (   (!CheckJobServices() && !InitJobServices()   )       )   )
                return false;

            // Even if the menu already exists, a menu plugin in the Failed state makes
            // CheckMainMenu fail and InitMainMenu create a new one.
            if (IncludingRuntimeParts)
            {
                OnInitMessage("Menü");
                if (
                   (!CheckMainMenu() && !InitMainMenu())
                    )
                    return false;

                OnInitMessage("...fertig!");

                // Reached only after every step succeeded. The first-start flag is cleared and all
                // start-problem counters are deleted, so CheckProblemRepeating counts from zero
                // again.
                UserManagementTools.RemoveInsideFirstStartFlag();
                RequiredComponentsManager.CleanProblemRepeating();
            }
            // In settings-only mode the result depends only on the settings manager.
            return true;
        }

        /// <summary>
        /// Counts Vorgang sum rows that belong to deposit-type Vorgang kinds, are not deleted, have
        /// a date, and whose PercentOfTotalCalculated bit is not true. Any such row means the
        /// stored sums still need the one-time recalculation.
        /// </summary>
        private bool TestVorgangSummenNeedRefresh()
        {
            using (var dbacc = DbManager.CreateMainDbAccess("TestVorgangSummen"))
            {

                // ALL combines the four conditions with AND. The IN list names the six deposit
                // kinds by their fixed-choice ids.
                var sql =
                    new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[] {
                        new IN<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang", "VorgangTyp_FixedChoiceID"), new SqlConditionObjectArray<int>(new SqlConditionObject<int>[] {
                            new LITERAL<int>((int)VorgangType.Angebot_ManAbschlag)
                            , new LITERAL<int>((int)VorgangType.Abnahme_Abschlag)
                            , new LITERAL<int>((int)VorgangType.EndAbrechnung_Abschlag)
                            , new LITERAL<int>((int)VorgangType.Leistungsverzeichnis_Abschlag)
                            , new LITERAL<int>((int)VorgangType.Rechnung_Abschlag)
                            , new LITERAL<int>((int)VorgangType.VerkaufsVorgang_Abschlag) }))
                        , new NOTEQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang", "VorgangStatus_FixedChoiceID"), new LITERAL<int>((int)VorgangStatus.Gelöscht))
                        , new NOTNULL<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>("TVorgang", "Datum"))
                        , new NOTEQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>("TVorgangSummen", "PercentOfTotalCalculated"), new BIT(eBit.True))
                    }));
                // The condition tree is rendered into SQL for the main database's type and placed
                // after WHERE on the join of sums and Vorgang rows.
                var sqlCommand = string.Format(@"SELECT COUNT(*) FROM (TVorgangSummen INNER JOIN TVorgang ON TVorgangSummen.VorgangID = TVorgang.VorgangID) WHERE {0}", DbAccessHelpers.RenderSqlConditionObject(dbacc.GetDbType(), new StringBuilder(), sql));


                object scresult = dbacc.ExecuteScalarExt(sqlCommand);
                // Only a boxed int greater than zero gives true. A null or another numeric type
                // gives false.
                return (scresult is int && (int)scresult > 0);
            }
        }

        /// <summary>
        /// Forwards recalculation messages to the manager's own splash output.
        /// </summary>
        private void Feedback_InitializationMessage(Manager sender, SplashScreenBase.InitializationMessageEventArgs e)
        {
            OnInitMessage(e.Message);
        }

        /// <summary>
        /// Runs the configuration deployment plugin once and records in ConfigDeploymentDone
        /// whether it counts as done. Messages starting with "#Error#" are collected rather than
        /// shown. A collected error for the letter-paper print plugin leads to a warning about the
        /// backups of the previous letter-paper settings.
        /// </summary>
        private bool DoConfigDeployment()
        {

            // Reset first, so an exception from the plugin leaves the deployment marked as not
            // done and it is tried again on the next isComplete.
            ConfigDeploymentDone = false;

            // Filled from the callback while the service runs; it is read only after the plugin
            // has been disposed.
            List<string> PossibleConfigErrors = new List<string> { };

            // The plugin, its lifetime container and the callback object are all disposed by the
            // nested usings once InvokeService returns.
            using (IDisposableModalServicePlugin Deployer = ComponentManager.GetInstance().CreatePlugin<IDisposableModalServicePlugin>("KIT.ConfigDeployment.Default"))
            {
                using (var DeployerContainer = new LifetimeServices.PluginContainer<IDisposableModalServicePlugin>((MarshalByRefObject)Deployer))
                {
                    KITDisposableMarshalByRefObject CbMessages;
                    // Callback messages are format strings whose {0} receives the prefix
                    // "Konfigurationen: ".
                    using (CbMessages = new Plugin.Communication.CallbackMessages(this,
                   delegate(Plugin.Communication.CallbackMessages sender, string Message)
                  {
                      // Error messages are stored without the "#Error#" marker and are not shown
                      // on the splash screen.
                      if (Message.StartsWith("#Error#"))
                      {
                          PossibleConfigErrors.Add(Message.Substring("#Error#".Length));
                          return;
                      }
                      OnInitMessage(String.Format(Message, "Konfigurationen: "));
                  }))
                    {
                        // Only Failed leaves the deployment marked as not done. Successful,
                        // Aborted and any other result mark it as done, so it is not repeated.
                        switch (DeployerContainer.Plugin.InvokeService(CbMessages))
                        {
                            case Plugin.HandlingInterfaces.KitServiceResult.Successful:
                                ConfigDeploymentDone = true;
                                break;
                            case Plugin.HandlingInterfaces.KitServiceResult.Failed:
                                ConfigDeploymentDone = false;
                                break;
                            case Plugin.HandlingInterfaces.KitServiceResult.Aborted:
                                ConfigDeploymentDone = true;
                                break;
                            default:
                                ConfigDeploymentDone = true;
                                break;
                        }
                    }
                }
            }

            // Errors alone never change the return value; they only decide whether the
            // letter-paper warning is shown.
            if (PossibleConfigErrors.Count > 0)
            {
                // check for first step... printing....
                var abort = false;
                // An error belongs to this plugin when the text before its first '|' equals this
                // id. For example, "KIT.LL12Print.ListPaper|details" matches, while an error text
                // without '|' is compared as a whole.
                var PLLL = "KIT.LL12Print.ListPaper";
                foreach (var errorMsg in PossibleConfigErrors)
                    if (errorMsg.Split('|')[0].Equals(PLLL))
                        abort = true;

                if (abort)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine();
                    sb.AppendLine("Sehr geehrter Nutzer,");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("Bei der Übernahme von Einstellungen im Briefpapier, ist es möglicherweise zu Unregelmäßigkeiten gekommen.");
                    sb.AppendLine();
                    sb.AppendLine("Wir haben daher für Sie Sicherungskopien der alten Briefpapier Einstellungen angelegt.");
                    sb.AppendLine();
                    sb.AppendLine("Bitte prüfen Sie direkt nach dem Start, ob Ihre Briefpapier Einstellungen korrekt sind.");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("Falls die Einstellungen nicht korrekt sind können Sie im ");
                    sb.AppendLine("===========================================");
                    sb.AppendLine("-->> 'Briefpapier Fenster' mit Hilfe der");
                    sb.AppendLine();
                    sb.AppendLine("-->> 'Sicherung laden...' Schaltfläche");
                    sb.AppendLine("===========================================");
                    sb.AppendLine(" die von uns erstellten Sicherungen Ihres vorherigen Briefpapiers laden.");
                    sb.AppendLine("");

                    MessageBox.Show(sb.ToString(),
                        "Briefpapier Übernahme",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                        );
                }
            }

            // A failed deployment returns false here and makes isComplete stop startup.
            return ConfigDeploymentDone;
        }

        /// <summary>
        /// Creates a global object bag and calls remote loaders to provide object bags for their domains.
        /// </summary>
        private void CreateGlobalObjectBag()
        {
            // Copies the current manager references, so this must run after the managers were
            // created; a null manager is copied as null.
            this.ObjectBag.ConfiguratonManager = this.ConfigurationManager;
            this.ObjectBag.DataBaseManager = this.DataBaseManager;

            // The same server database access is stored in the bag and also registered with the
            // server plugin access. The `as` cast passes null when it has another type.
            this.ObjectBag.DbServerAccess = ServerDbHelpers.Access;
            IxvoTia.OfficeKit.RemoteLoader.ServerPluginAccess.SetDbServerAccess((object)ServerDbHelpers.Access as IxvoTia.OfficeKit.RemoteLoader.ServerObjectAccess);

            //global provider for "lifetime" of GUI Plugin Instances 
            IxvoTia.OfficeKit.RemoteLoader.Helpers.GUISetupProvider._FrameworkInternalAttachNotify(this.ConfigurationManager);

            // start each domains remote loader with a new object bag
            OnInitMessage("Laufzeitinformationen an Domains...");
            // Every remote loader domain receives the same filled bag.
            ComponentManager.GetInstance().ProvideRemoteLoadersWithNewObjectBag(this.ObjectBag);
        }


        private void SendInitializeToRequiredComponents()
        { 
            // Both Initialize calls run concurrently, and Parallel.Invoke returns only after both
            // have finished. An exception in either is rethrown wrapped in an AggregateException.
            // Both managers must implement IPlugin, or the cast throws.
            Parallel.Invoke(() =>
                {
                    ((Plugin.PluginInterfaces.IPlugin)DataBaseManager).Initialize(null, this.ObjectBag);
                },
                () =>
                {
                    ((Plugin.PluginInterfaces.IPlugin)ConfigurationManager).Initialize(null, this.ObjectBag);
                }
            );
        }

        /// <summary>
        /// Creates the settings manager plugin and runs its service with a callback. The callback
        /// shows each message on the splash screen with the prefix "Einstellungs-Manager: " put
        /// into its {0} placeholder.
        /// </summary>
        private bool InitConfigurationManager()
        {
            OnInitMessage("Einstellungs-Manager: initialisieren");

            using (KITDisposableMarshalByRefObject CbMessages =
                new Plugin.Communication.CallbackMessages(this, delegate(Plugin.Communication.CallbackMessages sender, string Message)
                {
                    OnInitMessage(String.Format(Message, "Einstellungs-Manager: "));
                }))
            {
                // Creation may give null; then no service is invoked and the check below reports
                // failure.
                _ConfigurationManager = ComponentManager.GetInstance().CreatePlugin<ISettingsManager>("KIT.SettingsManager.Default");

                if (_ConfigurationManager != null)
                    _ConfigurationManager.InvokeService(CbMessages);
            }
            // The result depends only on whether a plugin instance exists, not on the result of
            // its service.
            return CheckConfigurationManager();
        }

        /// <summary>
        /// Reports the state on the splash screen and returns whether the settings manager exists.
        /// </summary>
        private bool CheckConfigurationManager()
        {
            if (_ConfigurationManager == null)
            {
                OnInitMessage("Einstellungs-Manager?");
                return false;
            }
            OnInitMessage("Einstellungs-Manager: initialisiert");
            return true;
        }

        /// <summary>
        /// Repairs two settings that startup depends on: the reference to the own-data person and
        /// the standard currency. Each repair is stored through the settings manager and explained
        /// in a message box. In forced update mode for the selected database, the box is skipped
        /// and the repair counts as accepted. Every path returns true; result only decides whether
        /// the forced update flag is cleared.
        /// </summary>
        private bool CheckSettings()
        {
            OnInitMessage("Einstellungen: Standards überprüfen");
            // The static SettingsManager accessors read through this instance, so it must be
            // registered before the GetSetting calls below.
            SettingsManager.SetInstance(_ConfigurationManager);

            #region check _and_configure_ settins options for eigen addresse
            bool result = true;

            // Kept as valid only when it is a positive int and a matching own-data person dataset
            // exists in the database.
            object raw = SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten);
            if ( raw is int
                  && 0 < (int)raw
                  &&
                IxvoTia.OfficeKit.Shared.PrintJobPersonEigenFremdHandling.ExistsPersonEigenDataSet((DbManager)DataBaseManager, (int)raw)
                )
            {
                // setting is valid.. nothing to do
            }
            else
            {
                // From here the setting is invalid. result stays false unless the forced update
                // mode silently accepts the repair.
                result = false;
                bool eigenFound = false;

                // Try first active Person-Eigen dataset
                using (FastSerializableDataSet AllEigen = PrintJobPersonEigenFremdHandling.GetFirstPersonEigenOnDemand((DbManager)DataBaseManager))
                {
                    // Only the first row is used. The query returns the first active own-data
                    // person.
                    var theTable = AllEigen.Tables[0];

                    // select the first PersonEigenID
                    if (AllEigen.Tables[0].Rows.Count > 0)
                    {
                        var row = theTable.Rows[0];
                        var columnPersonenID = DataColumnParser.FindColumn("Person", theTable);
                        if (columnPersonenID != null)
                        {
                            var id = row[columnPersonenID];
                            if (id is int)
                            {
                                var iid = (int)id;
                                // Ids of 0 or more are accepted here, even though the existing
                                // setting is valid only when greater than 0.
                                if (0 <= iid)
                                {
                                    var Anrede = row[DataColumnParser.FindColumn("Anrede", theTable)].ToString();
                                    var Vorname = row[DataColumnParser.FindColumn("Vorname", theTable)].ToString();
                                    var Nachname = row[DataColumnParser.FindColumn("Nachname", theTable)].ToString();
                                    var Firma = row[DataColumnParser.FindColumn("Firma", theTable)].ToString();
                                    var Zusatz = row[DataColumnParser.FindColumn("Zusatz1", theTable)].ToString();
                                    // Empty parts drop out together with their separator. For
                                    // example, with only Nachname and Firma filled, the text is
                                    // Nachname, a line break, Firma and another line break.
                                    var displayPersonData = string.Format("{0}{1}{2}{3}{4}"
                                        , string.IsNullOrEmpty(Anrede) ? string.Empty : Anrede + Environment.NewLine
                                        , string.IsNullOrEmpty(Vorname) ? string.Empty : Vorname + " "
                                        , string.IsNullOrEmpty(Nachname) ? string.Empty : Nachname + Environment.NewLine
                                        , string.IsNullOrEmpty(Firma) ? string.Empty : Firma + Environment.NewLine
                                        , string.IsNullOrEmpty(Zusatz) ? string.Empty : Zusatz
                                        );

                                    // The repair is stored before the user is told about it.
                                    this._ConfigurationManager.SetSetting(SettingsManager.GlobalSetting.Reference_EigeneDaten, iid);

                                    // In forced update mode for the selected database, no dialog
                                    // is shown and the repair counts as successful.
                                    if (!ForcePluginScanAndDeployUpdate.MustForce(PrincipalAccess.SelectedDataBase))
                                        MessageBox.Show(String.Format("Aktuell war kein Eigen-Datensatz ausgewählt!{0}{0}Um das Problem zu lösen wurde der erste verfügbare Eigen-Datensatz gesetzt:{0}{1}{0}{0}Bitte öffnen Sie die Personenverwaltung. Prüfen Sie unbeding, ob auf dem Tabreiter 'Eigene Daten' der korrekte Datensatz als Standard gesetzt wurde.{0}{0}Falls das nicht der Fall war wählen Sie bitte den korrekten eigenen Datensatz aus und setzen diesen als 'Standard'."
                                            , Environment.NewLine, displayPersonData)
                                            , "Einstellungen fehlerhaft", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    else
                                        result = true;

                                    eigenFound = true;
                                }
                            }
                        }
                    }

                    // otherwise report the missing dataset
                    if (!eigenFound)
                        MessageBox.Show(String.Format(@"Es existiert kein gültiger Eigen-Datensatz! Ohne diesen kann das Programm nicht fehlerfrei arbeiten!{0}{0}Bitte öffnen Sie die Personenverwaltung. Legen Sie unter dem Tabreiter 'Eigene Daten'{0}einen neuen Eigen-Datensatz an."
                            , Environment.NewLine)
                            , "Einstellungen fehlerhaft"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region check _and_configure_ setting for standard Waehrung
            // -1 marks an unset currency. The cast throws if the setting is not an int.
            if (-1 == (int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Reference_Waehrung))
            {
                result = false;
                // Sets the standard currency to id 1, then tells the user unless the forced update
                // mode is active.
                SettingsManagerHelpers.SetStandardWaehrung(this._ConfigurationManager, 1);

                if (!ForcePluginScanAndDeployUpdate.MustForce(PrincipalAccess.SelectedDataBase))
                    MessageBox.Show(String.Format(@"Aktuell war keine Standard-Währung ausgewählt!{0}Um das Problem zu lösen wurde die Standard-Währung auf Euro gesetzt."
                        , Environment.NewLine)
                        , "Einstellungen fehlerhaft");
                else
                    result = true;
            }
            #endregion

            // Cleared only when every repair was silent or unnecessary, so a shown warning keeps
            // the forced update state.
            if (result)
                ForcePluginScanAndDeployUpdate.Clean(PrincipalAccess.SelectedDataBase);

            return true;
        }


        /// <summary>
        /// Runs the automatic settings service of the ZUGFeRD print plugin. It returns true only
        /// when the service reports no message. Missing plugin or service pieces throw
        /// InvalidProgramException. A reported message is shown in a Yes/No dialog unless the same
        /// message was suppressed before; answering No stores the message's hash so identical text
        /// is not shown again.
        /// </summary>
        private bool AutoSetZUGFeRDSettings()
        {
            Trace.TraceInformation("ZUGFeRD Einstellungen prüfen.");

            OnInitMessage("ZUGFeRD Einstellungen prüfen.");

            // PrintManager must already be initialized, so this is called only from
            // CheckPrintManager.
            var zugferdPlugin = PrintManager.Find("ZUGFeRD XML");
            if (zugferdPlugin == null)
                throw new InvalidProgramException("ZUGFeRD-PrintManager Plugin wird nicht gefunden!");

            // The service comes back as a remoting reference and is turned into a proxy by
            // Unmarshal.
            ObjRef autoSettingsRef = ((KitService)zugferdPlugin).GetService("AutoSettings", new object[0]);
            if (autoSettingsRef == null)
                throw new InvalidProgramException("ZUGFeRD: automatische Konfiguration kann nicht gefunden werden!");

            var rcZuPlugin = RemotingServices.Unmarshal(autoSettingsRef) as IModalServicePlugin;
            if (rcZuPlugin == null)
                throw new InvalidProgramException("ZUGFeRD: automatische Konfiguration hat falschen Typ!");

            Trace.TraceInformation("ZUGFeRD Einstellungen: init Service.");
            // The service gets the shared object bag, so CreateGlobalObjectBag must already have
            // run.
            rcZuPlugin.Initialize(null, ObjectBag);

            // Each callback overwrites it, so only the last message the service sends is kept.
            string resultMessage = null;

            using (Plugin.Communication.CallbackMessages<string> MeassageCatch =
                new Plugin.Communication.CallbackMessages<string>(this, (s, m) =>
                {
                    resultMessage = m;
                }))
            {
                Trace.TraceInformation("ZUGFeRD Einstellungen: invoke Service.");
                var result = rcZuPlugin.InvokeService(MeassageCatch.Marshalled);
                Trace.TraceInformation("ZUGFeRD Einstellungen: result = {0}", result);

                // Successful, Aborted, or no message at all goes into this branch. Any other
                // result with a non-empty message goes to the else-if below.
                if (result == KitServiceResult.Successful || result == KitServiceResult.Aborted || resultMessage == null)
                {
                    // Null, empty and whitespace-only messages count as no message.
                    if (string.IsNullOrWhiteSpace(resultMessage))
                    {
                        return true;    // no message.. all params seem to be valid
                    }

                    // The hash of the message text is compared with the stored one. A non-int
                    // stored value, such as one never set, never matches.
                    int messageHash = resultMessage.GetHashCode();
                    // An unset suppression setting (no int stored yet) suppresses nothing.
                    object suppressedHash = SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingWarning);
                    if (!(suppressedHash is int) || messageHash != (int)suppressedHash)
                    {
                        // Splash is cleared before the dialog, and the local copy serves as the
                        // dialog owner.
                        var splash = Splash;
                        Splash = null;

                        if (ObjectBag == null)
                            throw new InvalidProgramException("ObjectBag should be available, but is not!");

                        var configManager = ObjectBag.ConfiguratonManager;
                        // The settings manager is taken from the bag now, so the dialog's answer
                        // can still be stored if it runs later on the splash thread.
                        Action act = new Action(() =>
                        {
                            if (DialogResult.No == MessageBox.Show(splash,
                                String.Format("Ihre ZUGFeRD Einstellungen benötigen Ihre Aufmerksamkeit:{0}{0}{1}{0}{0}Diese Nachricht erneut anzeigen?", Environment.NewLine, resultMessage)
                                , "XRechnung/ZUGFeRD-Vorprüfung: Hinweise"
                                , MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                            {
                                if (configManager == null)
                                    throw new InvalidProgramException("ConfigManager should be available, but is not!");
                                configManager.SetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingWarning, messageHash);
                            }
                        });

                        // When the splash belongs to another thread, the dialog is posted there
                        // with BeginInvoke and this method returns before the user answers.
                        // Otherwise it is shown synchronously, here without an owner when the
                        // splash is missing or disposed.
                        if (splash != null && !splash.IsDisposed && splash.IsHandleCreated && splash.InvokeRequired)
                            splash.BeginInvoke(act);
                        else
                            act();
                    }
                }
                else if (!string.IsNullOrEmpty(resultMessage))
                {
                    // Same suppression check as above, used when the service failed but still sent
                    // a message. The dialog here is shown without an owner window.
                    int messageHash = resultMessage.GetHashCode();
                    object suppressedHash = SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingWarning);
                    if (!(suppressedHash is int) || messageHash != (int)suppressedHash)
                    {
                        var splash = Splash;
                        Splash = null;

                        if (ObjectBag == null)
                            throw new InvalidProgramException("ObjectBag should be available, but is not!");

                        var configManager = ObjectBag.ConfiguratonManager;
                        Action act = new Action(() =>
                        {
                            if (DialogResult.No == MessageBox.Show(
                                String.Format("Ihre ZUGFeRD Einstellungen benötigen Ihre Aufmerksamkeit:{0}{0}{1}{0}{0}Diese Nachricht erneut anzeigen?", Environment.NewLine, resultMessage)
                                , "XRechnung/ZUGFeRD-Vorprüfung: Hinweise"
                                , MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                            {
                                if (configManager == null)
                                    throw new InvalidProgramException("ConfigManager should be available, but is not!");
                                configManager.SetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingWarning, messageHash);
                            }
                        });

                        if (splash != null && !splash.IsDisposed && splash.IsHandleCreated && splash.InvokeRequired)
                            splash.BeginInvoke(act);
                        else
                            act();
                    }
                }
            }
            // Reached whenever a message existed, even if it was suppressed or the dialog is still
            // pending.
            return false;
        }


        /// <summary>
        /// HIlft nach dem 1-ten Mal nicht verzweifeln und sofort aufzugeben!
        /// </summary>
        /// <param name="category"></param>
        /// <param name="isGlobal"></param>
        /// <returns></returns>
        static string PathProblemRepeating = Path.Combine(IxvoTia.OfficeKit.Helpers.OfficeKitHelpers.GetApplicationDataPath("OfficeFreund"), "StartProblems");
        /// <summary>
        /// Counts how often a start problem of the given category has been seen, using one file per
        /// category in the start-problems folder. The counter is on the first line, and the
        /// optional message goes on the second. The return value is the count before this call: the
        /// first call gives 0, then 1, 2, and so on. Any failure gives int.MaxValue.
        /// </summary>
        internal static int CheckProblemRepeating(string category, bool isGlobal, string Message = null)
        {
            try
            {
                string path = PathProblemRepeating;
                string exapath = Path.Combine(path, category + ".err");

                // All file work runs impersonated through InvokeAs with OFAdmin, and the counter
                // comes back from the lambda.
                return IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.ImpersonatedIOExtensions.InvokeAs<OFAdmin, int>(() =>
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // First occurrence: the counter starts at 1 and 0 is returned.
                    if (!File.Exists(exapath))
                    {
                        File.WriteAllText(exapath, "1" + Environment.NewLine + (!string.IsNullOrEmpty(Message) ? Message : ""));
                    }
                    else
                    {
                        // The file is read, deleted and written again. For example, a first line
                        // "2" is rewritten as "3" and 2 is returned.
                        var tst = File.ReadLines(exapath).FirstOrDefault();
                        File.Delete(exapath);
                        if (!string.IsNullOrEmpty(tst))
                        {
                            int current = 1;
                            // Surrounding whitespace is ignored when parsing.
                            if (Int32.TryParse(tst.Trim(), out current))
                            {
                                File.WriteAllText(exapath, (current + 1).ToString() + Environment.NewLine + (!string.IsNullOrEmpty(Message) ? Message : ""));
                                return current;
                            }
                        }
                        // An empty or non-numeric first line is treated as one earlier occurrence:
                        // the counter becomes 2 and 1 is returned.
                        File.WriteAllText(exapath, 2.ToString() + Environment.NewLine + (!string.IsNullOrEmpty(Message) ? Message : ""));
                        return 1;
                    }
                    return 0; 
                });
            }
            catch
            {
                //I do not care at all
            }
            // Only reached after an exception, so callers see the highest possible repeat count.
            return int.MaxValue;
        }

        /// <summary>
        /// Deletes every file in the start-problems folder, resetting all categories at once. It is
        /// impersonated like the counter, and unlike CheckProblemRepeating it passes any failure on
        /// to the caller.
        /// </summary>
        internal static void CleanProblemRepeating()
        {
            try
            {
                string path = PathProblemRepeating;

                IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.ImpersonatedIOExtensions.InvokeAs<OFAdmin>(() =>
                {

                    if (Directory.Exists(path))
                    {
                        var fil = Directory.GetFiles(path);
                        foreach (var f in fil)
                            File.Delete(f);
                    }
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates the job services plugin. The result depends only on whether creation returned an
        /// instance.
        /// </summary>
        private bool InitJobServices()
        {
            OnInitMessage("Job-Services: initialisieren");

            using (KITDisposableMarshalByRefObject MessageTarget =
                new Plugin.Communication.CallbackMessages(this, delegate(Plugin.Communication.CallbackMessages sender, string Message)
                {
                    OnInitMessage(String.Format(Message, "Job-Services: "));
                }))
            {
                _JobServices = ComponentManager.GetInstance().CreatePlugin<KitJobServices>("KIT.JobServices.Default");
            }

            return CheckJobServices();
        }


        /// <summary>
        /// Reports the state on the splash screen and returns whether the job services exist.
        /// </summary>
        private bool CheckJobServices()
        {
            if (_JobServices == null)
            {
                OnInitMessage("Job-Services?");
                return false;
            }
            OnInitMessage("Job-Services: initialisiert");
            return true;
        }

        /// <summary>
        /// Creates the database manager for the main database type and the selected database. A
        /// version or derivative compatibility problem is shown as a warning and leaves the manager
        /// null, so startup fails.
        /// </summary>
        private bool InitDataBaseManager()
        {
            OnInitMessage("Datenbank-Manager: initialisieren");


            // Created empty and handed to the plugin. It is registered as the server access only
            // when the manager turns out to run on a server.
            var dbManageAccess = new IxvoTia.OfficeKit.RemoteLoader.ServerObjectAccess((IxvoTia.OfficeKit.RemoteLoader.IServerObjectAccess)null);

            try
            {
                // The object array is passed as constructor arguments to the plugin.
                _DataBaseManager = ComponentManager.GetInstance().CreatePlugin<IDataBaseManager>(
                    "KIT.DataBaseManager.Default"
                    , new object[] { PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase }
                    , dbManageAccess);
            }
            catch (IxvoTia.OfficeKit.Data.VersionDerivatCompatibilityException vdce)
            {
                MessageBox.Show(vdce.Message, "Kompatibilitätsproblem", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }

            // The cast requires the plugin to be a DbManager.
            if (_DataBaseManager != null && ((DbManager)_DataBaseManager).IsRunningOnServer)
                ServerDbHelpers.SetDbServerAccess(dbManageAccess);

            return CheckDataBaseManager();
        }

        /// <summary>
        /// Only tests for an instance and shows nothing on the splash screen.
        /// </summary>
        private bool CheckDataBaseManager()
        {
            if (_DataBaseManager == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Registers every plugin creation id that yields a PrintManager or IPrintManager, then
        /// takes the standard manager. The print manager counts as ready when the standard manager
        /// is not null.
        /// </summary>
        private bool InitPrintManager()
        {
            OnInitMessage("Druck-Manager: initialisieren");

            // Lets the print manager create plugins through the local component manager. It must
            // be set before StandardManager is read; it is removed first, so a repeated call
            // keeps one handler.
            PrintManager.CallToLocalComponentManager -= Managers.Components.CreatePlugin;
            PrintManager.CallToLocalComponentManager += Managers.Components.CreatePlugin;
            // Registration must come before StandardManager is read.
            PrintManager.RegisterManagers(Managers.Components.GetPluginCreationIds(typeof(PrintManager), typeof(IPrintManager)));
            _StandardPrintManager = PrintManager.StandardManager;

            return CheckPrintManager();
        }

        /// <summary>
        /// Besides testing for the standard manager, this also runs the ZUGFeRD checks when a valid
        /// add-on license exists. Those checks therefore run on every successful check. Exceptions
        /// from them leave this method and isComplete, while their boolean result is ignored.
        /// </summary>
        private bool CheckPrintManager()
        {
            if (_StandardPrintManager == null)
                return false;

            // Addon Lizenzen überprüfen
            var zugferdLicence = (PrincipalAccess.GetValidAddonLicense("OF.PL.ZUGFeRD"));
            Trace.TraceInformation("START ZUGFeRD Überprüfungen");
            if (zugferdLicence != null && zugferdLicence.IsValid)
            {
                // An unset hybrid setting (None) is set to YesNoFallbackAsk before the automatic
                // settings run. Other values stay as they are.
                if ((int)SettingsManager.GetSetting(SettingsManager.GlobalSetting.FZUGFeRDPDF_Hybrid) == (int)YesOrNoAsk.None)
                    this._ConfigurationManager.SetSetting(SettingsManager.GlobalSetting.FZUGFeRDPDF_Hybrid, (int)YesOrNoAsk.YesNoFallbackAsk);
                AutoSetZUGFeRDSettings();
                Trace.TraceInformation("END ZUGFeRD Überprüfungen");
            }
            return true;
        }

        /// <summary>
        /// Builds the main menu from the component manager's menu entries. The plugin id comes from
        /// the application settings.
        /// </summary>
        private bool InitMainMenu()
        {
            OnInitMessage("Menü: erstellen");

            var mnuList = Managers.Components.GetMenuEntries();

            _MainMenu = ComponentManager.GetInstance().CreatePlugin<IMainMenu>(Properties.Settings.Default.MainMenu_PluginID, new object[] { mnuList });
            return CheckMainMenu();
        }

        /// <summary>
        /// A created menu whose plugin is in the Failed state also counts as missing, so isComplete
        /// tries InitMainMenu.
        /// </summary>
        private bool CheckMainMenu()
        {
            if (_MainMenu == null)
            {
                return false;
            }
            if (_MainMenu.PluginState == Plugin.HandlingInterfaces.State.Failed)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Gets an instance of Management
        /// </summary>
        /// <returns></returns>
        internal static RequiredComponentsManager GetInstance()
        {
            // Created on first use and reused afterwards.
            if (Managers.RequiredComponents == null)
                Managers.RequiredComponents = new RequiredComponentsManager();

            return Managers.RequiredComponents;
        }

        /// <summary>
        /// Releases the components in a fixed order: print manager, then settings manager, then
        /// database manager, then menu, and finally the maintenance jobs. Each field is set back to
        /// null, so a later isComplete would create the components again.
        /// </summary>
        internal void ShutDown()
        {
            if (_StandardPrintManager != null)
            {
                _StandardPrintManager.Dispose();
                _StandardPrintManager = null;
            }

            if (_ConfigurationManager != null)
            {
                // The settings manager is not disposed here; it receives the "SHUTDOWN" service
                // request instead.
                _ConfigurationManager.InvokeService("SHUTDOWN");
                _ConfigurationManager = null;
            }
            if (_DataBaseManager != null)
                _DataBaseManager = null;

            if (_MainMenu != null)
            {
                _MainMenu.Dispose();
                _MainMenu = null;
            }

            // Called even when no component was created.
            MaintenanceJobs.Exit();
        }
    }
}
