using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.RemoteLoader;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading;
using HandlingInterfaces = IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using Properties = IxvoTia.Wo5.SettingsManager.Properties;

namespace IxvoTia.Wo5.ConfigurationManager
{
    /// <summary>
    ///  Ein serverweites Singleton.
    /// Dieses Plugin verwaltet die Einstellungen, die für alle Clients gelten (die <c>GlobalSettings</c>), und stellt die gemeinsame Palette der Programmoberfläche bereit.
    /// </summary>
    [ServicePlugin("KIT", "SettingsManager", "Default")]
    [KitSingletonService]
    public sealed class SettingsManager : SettingsManagerBase
    {

        #region Private Felder

        internal const string GlobalSettingsConfigName = "KIT.ConfigurationManager.GlobalSettings";

        private HandlingInterfaces.State _PluginState = HandlingInterfaces.State.ShutDown;
        private bool ShutDown = false;
        private FrameworksGlobalObjects ObjectBag;
        private Timer SettingsCheckTimer;
        private DateTime RefreshRequestTime = DateTime.MinValue;
        private DateTime SettingsRefreshTime = DateTime.MinValue;
        private uint _SettingsGeneration = 1;
        /// <summary>
        /// Wird nach erfolgter Netzwerk Kommunikations-Register initialisierung auf True gesetzt.
        /// </summary>
        private bool IsNetworkRefreshInitialized = false;

        /// <summary>
        /// Die zwischengespeicherten Einstellungen.
        /// null bedeutet hier, dass die Einstellungen beim nächsten Zugriff neu geladen werden.
        /// </summary>
        private Dictionary<GlobalSetting, object> _Settings;
        /// <summary>
        /// Die Einstellungen, die noch gespeichert werden sollen (wenn die Datenbank zugriff wieder besteht)
        /// </summary>
        private KeyValuePair<GlobalSetting, object>[] SettingsForSaving;

        /// <summary>
        /// Persists the settings dictionary behind a flag bit. An empty dictionary is not written
        /// and reads back as null, so callers treat it like missing settings.
        /// </summary>
        private sealed class GlobalSettingsMemento : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            internal Dictionary<GlobalSetting, object> Dictionary;


            public override Type MementoOwnerType => typeof(ISettingsManager);

            private const int HasDictionary = 0x01;

            private System.Collections.Specialized.BitVector32 GetSerializationContext()
            {
                var result = new System.Collections.Specialized.BitVector32();

                result[HasDictionary] = Dictionary != null && Dictionary.Count > 0;

                return result;
            }


            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                var writeContext = GetSerializationContext();

                writer.WriteOptimized(writeContext);


                if (writeContext[HasDictionary])
                    writer.Write(Dictionary);

            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                var readContext = reader.ReadOptimizedBitVector32();

                if (readContext[HasDictionary])
                    Dictionary = reader.ReadDictionary<GlobalSetting, object>();
            }

            /// <summary>
            /// Yields only non-null values as nested data.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (Dictionary != null)
                    foreach (var item in Dictionary.Values)
                        if (item != null) yield return () => { return item; };

            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Erstellt eine neue Instanz des <see cref = "SettingsManager"/> Plugins.
        /// </summary>
        public SettingsManager() : base()
        { }
        #endregion


        /// <summary>
        /// Führt Serviceanfragen aus
        /// Diese Methode nimmt Anforderungen auf und verarbeitet sie.
        /// Ein <see cref="ICallbackMessages"/> im ersten Element initialisiert die Palette.
        /// Ein alleinstehender String im ersten Element hat folgende Bedeutung:
        /// START	startet die Erkennung von Änderungen. STOP	hält die Erkennung von Änderungen an. SHUTDOWN	beendet die Erkennung von Änderungen; die Stringservices sind daraufhin nicht mehr funktionsfähig. CLEAN	die eigenen Einträge der Änderungsanfragen werden entfernt.
        /// </summary>
        /// <param name="Params">Parameter</param>
        /// <returns>Abarbeitungsergebnis</returns>
        public override KitServiceResult InvokeService(params object[] Params)
        {
            // After SHUTDOWN every request, START included, returns ISUnknown.
            if (ShutDown) return KitServiceResult.ISUnknown;

            if (1 == Params.Length)
            {
                if (Params[0] is ICallbackMessages)
                {
                    return InitPalette((ICallbackMessages)Params[0]);
                }
                if (Params[0] is string)
                {
                    var Command = ((string)Params[0]).ToUpper();
                    switch (Command)
                    {
                        case "SHUTDOWN":
                        case "STOP":
                            {
                                // STOP and SHUTDOWN share the timer teardown. With no timer
                                // running, the break leads to ISUnknown, but ShutDown has already
                                // been set.
                                if (Command == "SHUTDOWN") ShutDown = true;

                                if (SettingsCheckTimer == null) break;
                                // The timer is stopped before Dispose so that no further tick is
                                // scheduled. Errors from Change are ignored so Dispose still runs.
                                try { SettingsCheckTimer.Change(Timeout.Infinite, Timeout.Infinite); } catch { }//make sure Time stops (Change with flags is thread-safe, does not need lock() object).
                                SettingsCheckTimer.Dispose();

                                SettingsCheckTimer = null;

                                return KitServiceResult.ISOKAndFinished;
                            }

                        case "START":
                            {
                                // Replaces any existing timer with a fresh one-shot timer.
                                SetRefreshModeTimer();

                                return KitServiceResult.ISOKAndFinished;
                            }
                        case "CLEAN":
                            {
                                using (var Db = DbManager.CreateMainDbAccess("SM_InvSvcCln"))
                                    TTableUpdateRequest.CleanOwnDetailEntries(Db);

                                return KitServiceResult.ISOKAndFinished;
                            }

                    }
                }
            }

            return KitServiceResult.ISUnknown;
        }
        /// <summary>
        ///  Methoden für die Initialisierung des ConfigurationManagers
        /// </summary>
        /// <returns></returns>
        /// <param name="InitMessages"></param>
        private KitServiceResult InitPalette(ICallbackMessages InitMessages)
        {
            //Falls die Palette in den Systemeinstellungen angegeben ist, versucht die Standardpalette zu ersetzen
            InitMessages.SendMessage("{0}Palette suchen...");

            string PaletteName;

            try
            {
                // If reading the configured name fails, the default value from the settings
                // attribute is used, and a fixed file name only if that attribute is missing.
                PaletteName = DotNetConfigHelpers.Encapsule<string>(() => Properties.Settings.Default.PaletteName, false);
            }
            catch
            {
                if (Attribute.GetCustomAttribute(typeof(Properties.Settings).GetProperty(nameof(Properties.Settings.Default.PaletteName)), typeof(DefaultSettingValueAttribute)) is DefaultSettingValueAttribute DefaultData)
                    PaletteName = DefaultData.Value;
                else
                    PaletteName = "WinOfficeDefault.xml";
            }



            var PalettePath = Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), Path.Combine(OfficeKitHelpers.GetCallerAssemblyFolder(), PaletteName));

            try
            {
                // An empty name loads via LoadPalette(null). An existing file is imported. Any
                // other name is taken as a PaletteMode name.
                if (string.IsNullOrEmpty(PaletteName))
                    GlobalGUISetup = LoadPalette(null);
                else if (File.Exists(PalettePath))
                    GlobalGUISetup = LoadPalette(PalettePath);
                else
                {
                    GlobalGUISetup = StandardPalette(PaletteName);
                }
            }
            catch (Exception Expt)
            {
                // Abort rethrows the exception. Any other answer falls back to the standard
                // palette with an empty name.
                if (ErrorHandler.ErrorHandlingResults.Abort == ErrorHandler.ShowError(Expt, "Configuration Manager Ctor"))
                    throw Expt;
                else
                {
                    InitMessages.SendMessage("{0}Fallback Palette benutzt.");
                    GlobalGUISetup = StandardPalette(string.Empty);
                }
            }

            return KitServiceResult.ISOKAndFinished;
        }

        private byte[] StandardPalette(string PaletteName)
        {
            var BasePalette = FindPalette(PaletteName);

            var Base = new KryptonPalette { BasePalette = BasePalette };
            Base.PopulateFromBase(true);
            return Base.Export(true);
        }

        private IPalette FindPalette(string PaletteName)
        {
            try
            {
                // An unknown or empty mode name falls back to ProfessionalSystem.
                return KryptonManager.GetPaletteForMode((PaletteMode)Enum.Parse(typeof(PaletteMode), PaletteName));
            }
            catch { }

            return KryptonManager.GetPaletteForMode(PaletteMode.ProfessionalSystem);
        }

        private byte[] LoadPalette(string PalettePath)
        {
            using (var Neu = new KryptonPalette())
            {
                if (string.IsNullOrEmpty(PalettePath))
                    Neu.Import();
                else
                    Neu.Import(PalettePath);
                return Neu.Export(true);
            }
        }

        protected override bool GlobalGUISetup_IsValid(byte[] GlobalGUISetup)
        {
            // A null setup counts as valid. Otherwise it is valid only if a palette can import it.
            if (GlobalGUISetup == null) return true;

            var Base = new KryptonPalette();

            try
            {
                Base.Import(GlobalGUISetup);
                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Retrieves the type of the Plugin.
        /// </summary>
        /// <value>ISettingsManager</value>
        public Type PluginType => typeof(ISettingsManager);

        /// <summary>
        /// Initializes the settings manager.
        /// </summary>
        /// <param name="PlugInit">The Plugin initialisation informations.</param>
        public override void Initialize(PluginHostInfo.PluginInitInfo PlugInit, FrameworksGlobalObjects ObjectBag)
        {
            // The first call adopts the configuration. A later call for another configuration id
            // is ignored.
            if (ConfigId == null)
                base.Initialize(PlugInit, null);
            else if (ConfigId != PluginInit.ConfigurationId)
                return;

            // A second initialisation with a working database manager is ignored, so the first
            // object bag stays in use.
            if (this.ObjectBag != null && this.ObjectBag.DataBaseManager != null) return;//Manager seems to be initialized already (maybe replaced object)

            this.ObjectBag = ObjectBag;
            if (this.ObjectBag == null) return;

            //Einstellungen holen
            if (this.ObjectBag.DataBaseManager != null)
            {
                //Initialisierungsdatei laden, falls vorhanden
                string InitFile;
                using (var Db = DbManager.CreateMainDbAccess("mdtShare"))
                    InitFile = Path.Combine(Db.GetDbSharedFolder(), @"DbInit/" + nameof(Settings) + ".init");

                if (ImpersonatedIO.File<OFAdmin>.Exists(InitFile))
                {
                    var attr = ImpersonatedIO.File<OFAdmin>.GetAttributes(InitFile);
                    // The archive flag marks an init file that has not yet been applied. It is
                    // cleared only after success, so the file is applied once until the flag is
                    // set again.
                    if (attr.HasFlag(FileAttributes.Archive))
                        if (CreateInitialSettings(InitFile))
                        {
                            ImpersonatedIO.File<OFAdmin>.SetAttributes(InitFile, attr & ~FileAttributes.Archive);
                            // After an init file was applied, pending changes are discarded rather
                            // than saved in the next step.
                            RemoveUnsavedChanges();
                        }
                }
                //wurde vorher noch nicht abgespeichert, weil es keine Datenbank gab?
                if (SettingsForSaving != null && SetSettings(SettingsForSaving))
                    RemoveUnsavedChanges();//Wenn erfolgreich gespeichert, können man die Änderungen zurücksetzen.

                // The first check also arms the timer, which then keeps itself going.
                CheckForUpdateRequests();
            }
        }
        #region Properties

        #region Plugin.PluginInterfaces.ISettingsManager Members


        /// <summary>
        /// Get the current state of the Plugin.
        /// </summary>
        /// <value>Current PluginState.</value>
        public override HandlingInterfaces.State PluginState
        {
            get { return _PluginState; }
            protected set
            {
                if (value != _PluginState)
                {
                    var oldState = _PluginState;
                    _PluginState = value;
                    OnPluginStateChanged(oldState, value);
                }
            }
        }
        #endregion

        #endregion

        #region Implemented Events

        private void OnPluginStateChanged(HandlingInterfaces.State oldState, HandlingInterfaces.State newState)
        {
            if (PluginStateChanged != null)
                PluginStateChanged(this, new PluginStateChangedEventArgs(oldState, newState));
        }


        #region Added by changes in 2.1.0

        public override RemoteEventHandler AddStateChangedEventHandler()
        {
            return RemoteEventHandler.AddHandler(this, nameof(PluginStateChanged));
        }

        public override bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return RemoteEventHandler.RemoveHandler(this, nameof(PluginStateChanged), Handler);
        }

        public override event PluginStateChangedHandler PluginStateChanged;
        #endregion
        #endregion

        #region IPluginEqualityHandling Members

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }

        #endregion


        #region overrides
        protected override void Dispose(bool disposing)
        {
            // Disposing stops the timer through SHUTDOWN unless that was already done.
            if (disposing && !ShutDown)
                InvokeService("SHUTDOWN");
            base.Dispose(disposing);
        }

        #endregion

        #region ISLocalInstanceFactory-Member

        public override System.Runtime.Remoting.ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Change Methods
        private void TimerCall(object state)
        {
            // An error of the check (an unreachable database, say) ends here: escaping the timer
            // callback on a pool thread it would end the whole process. The finally of the check
            // has already re-armed the timer, so the check runs again later.
            try
            {
                CheckForUpdateRequests();
            }
            catch { }
        }

        private void CheckForUpdateRequests()
        {
            try
            {
                using (var Db = DbManager.CreateMainDbAccess("SM_ChkUptRq"))
                {
                    var WasOpen = Db.Open();

                    if (!IsNetworkRefreshInitialized)
                    {
                        TTableUpdateRequest.InitNetworkRefresh(Db);
                        IsNetworkRefreshInitialized = true;
                    }


                    CheckForNewGlobalSettings(Db);

                    CheckForTableUpdateRequests(Db);

                    Db.Close(WasOpen);
                }
            }
            finally
            {
                // The timer is one-shot, so it is re-armed after every check, even when the check
                // throws. Without this the periodic check would stop after the first error.
                SetRefreshModeTimer();
            }
        }

        private void SetRefreshModeTimer()
        {
            if (SettingsCheckTimer != null) SettingsCheckTimer.Dispose();

            // The timeout is read in seconds and converted to milliseconds, for example 30 gives
            // 30000 ms. The period is Infinite, so each tick fires once. Mode Never leaves no
            // timer.
            if ((SettingsRefreshMode)Settings[GlobalSetting.SettingsRefreshMode] != SettingsRefreshMode.Never)
                SettingsCheckTimer = new Timer(new TimerCallback(TimerCall), null, (int)Settings[GlobalSetting.SettingsRefreshRateInSeconds] * 1000, Timeout.Infinite);
            else
                SettingsCheckTimer = null;
        }

        private void CheckForTableUpdateRequests(IDbAccessHelpers Db)
        {
            var DataSet = TTableUpdateRequest.GetDataSetWithNeededRefreshes(Db);
            if (DataSet != null && DataSet.Tables.Count > 0)
            {
                try
                {
                    ObjectBag.DataBaseManager.PerformRefreshFrom(DataSet);
                }
                catch (Exception)
                {
                    ErrorHandler.ShowError(@"Datenänderungen aus dem Netzwerk konnten nicht automatisch übernommen werden!
Bitte laden Sie die Daten in offenen Verwaltungsfenstern erneut. Unter umständen werden dort nicht mehr die aktuellsten Daten angezeigt.", "Netzwerkantrag zur Datenauffrischung");
                }
            }
        }

        private void CheckForNewGlobalSettings(IDbAccessHelpers Db)
        {
            var LastUpdate = TSettingUpdateRequest.GetTimeStamp(Db, GlobalSettingsConfigName);
            // Only a database timestamp strictly newer than the last load triggers a reload.
            if (DateTime.Compare(LastUpdate, SettingsRefreshTime) > 0) SignalGlobalSettingsRefreshNeeded(LastUpdate);
        }

        private void SignalGlobalSettingsRefreshNeeded(DateTime RefreshRequestTime)
        {
            // The cache is dropped, so the next Settings access reloads. The raised generation
            // lets clients see that values may have changed.
            _Settings = null;
            ++_SettingsGeneration;
            this.RefreshRequestTime = RefreshRequestTime;
        }

        #endregion
        #region SettingsManagerBase - Members
        /// <summary>
        /// Retrieves the list of Settings.
        /// </summary>
        /// <value>ConfigurationDictionary.</value>
        public override SettingsManager.SettingsDictionaryContainer Settings
        {
            [DebuggerStepThrough]
            get
            {
                if (ObjectBag.DataBaseManager == null) throw new InvalidOperationException("Settingszugriff vor Initialisierung des Datenbank Managers nicht möglich!");
                // Reloads from the database when the cache was dropped, and also on every access
                // while the stored refresh mode is OpenerNotice. If no memento with a dictionary
                // is found, the previous cache is kept unchanged. So is a cache that another
                // thread set meanwhile (a save, which reloads first): this read may be older.
                if (  _Settings == null ||(SettingsRefreshMode)new SettingsDictionaryContainer(_Settings)[GlobalSetting.SettingsRefreshMode] == SettingsRefreshMode.OpenerNotice)
                {
                    var Before = _Settings;
                    var Memento = GlobalSettingsMemento.Deserializer.FromDbConfigs(null, GlobalSettingsConfigName, DbConfigLevel.Management, GetType().Assembly.GetName()) as GlobalSettingsMemento;
                    if (Memento != null && Memento.Dictionary != null)
                    {
                        Interlocked.CompareExchange(ref _Settings, Memento.Dictionary, Before);
                        // Takes the time of the last signalled request, not the current time, so
                        // CheckForNewGlobalSettings does not signal the same database timestamp
                        // again.
                        SettingsRefreshTime = RefreshRequestTime;
                    }
                }

                return new SettingsDictionaryContainer(_Settings);
            }
        }


        /// <summary>
        /// Get the generation of the settings. Es ist der Zähler, der incrementiert wird, wenn Settings neu eingelesen werden.
        /// </summary>
        public override uint SettingsGeneration => _SettingsGeneration;



        /// <summary>
        /// Sets the Settings.
        /// </summary>
        /// <param name="Setting"></param>
        /// <param name="value"></param>
        /// <returns>true if setting is stored otherwise false.</returns>
        public override bool SetSetting(GlobalSetting Setting, object value)
        {

            return SetSettings(new[] { new KeyValuePair<GlobalSetting, object>(Setting, value) });

        }

        private bool StoreConfig(Dictionary<GlobalSetting, object> dictionary, DateTime TimeStamp)
        {
            var Wrapper = new GlobalSettingsMemento();
            Wrapper.Dictionary = dictionary;
            try
            {
                // A failed serialisation returns false before the timestamp is set, so other
                // workstations are not told to reload.
                Wrapper.SerializeToDbConfig(GlobalSettingsConfigName, DbConfigLevel.Management, GetType().Assembly.GetName(), false, true);
            }
            catch
            {
                return false;
            }
            //Fahne in der Datenbank untersetzen:

            using (var Db = DbManager.CreateMainDbAccess("SM_StCnfTS"))
                return TSettingUpdateRequest.SetTimeStamp(Db, GlobalSettingsConfigName, TimeStamp);
        }


        /// <summary>
        /// Speichert die aktuellen, noch nicht gespeicherten Einstellungen in eine Datei.
        /// </summary>
        /// <param name="Path">Name der Datei, in der die Einstellungen gespeichert werden</param>
        /// <param name="RemoveChangeInformationAfterwards">Wenn <c>true</c> wird die Änderungsinformation nach erfolgreicher Sicherung gelöscht.</param>
        public override bool StoreUnsavedChanges2File(string Path, bool RemoveChangeInformationAfterwards = false)
        {
            var Result = StoreSettings2File<OFAdmin>(SettingsForSaving, Path);

            if (Result && RemoveChangeInformationAfterwards) RemoveUnsavedChanges();

            return Result;
        }

        /// <summary>
        /// Entfernt die Liste mit nicht gespeicherten Veränderungen. Sollte man auch aufrufen, wenn zB die Programmierung sowieso die abgespeicherte Datei ändert.
        /// </summary>
        public override void RemoveUnsavedChanges()
        {
            SettingsForSaving = null;
        }


        /// <summary>
        /// Erstellt für einen Server der verwendet wird die initiale Einstellungen aus einer Datei.
        /// </summary>
        /// <param name="Path">Name der Datei mit den Einstellungen</param>
        /// <returns><c>true</c> wenn die Einstellungen erfolgreich gesetzt werden konnten.</returns>
        public override bool CreateInitialSettings(string Path)
        {
            // If pending values exist, they are swapped with the file values. The file values
            // become the pending list and the earlier pending values are applied on top, so they
            // take precedence over the file.
            if (TryGetSettingsFromFile(Path, out KeyValuePair<GlobalSetting, object>[] Settings))
            {
                if (SettingsForSaving != null)
                {
                    var Temp = SettingsForSaving;
                    SettingsForSaving = Settings;
                    Settings = Temp;
                }

                UnsaveSetSettings(Settings);

                return true;
            }

            return false;
        }



        /// <summary>
        /// Stellt eine Variable auf einen neuen Wert. Ohne Datenbank wird die Änderung zur späteren Speicherung vorgemerkt.
        /// </summary>
        /// <param name="Setting">Das zu setzende Setting</param>
        /// <param name="value">Der Wert des Settings</param>
        /// <returns>true wenn das Setzen geklappt hat. Sonst false.</returns>
        public override bool UnsaveSetSetting(GlobalSetting Setting, object value)
        {
            return UnsaveSetSettings(new[] { new KeyValuePair<GlobalSetting, object>(Setting, value) });
        }

        /// <summary>
        /// Setzt die Einstellungen.
        /// </summary>
        /// <param name="values">Die zu setzenden Werte</param>
        /// <returns>true wenn die Settings gesetzt wurden sonst false.</returns>
        public override bool SetSettings(KeyValuePair<GlobalSetting, object>[] values)
        {
            return SetSettingsImp(values, true);
        }

        /// <summary>
        /// Setzt die Einstellungen.
        /// </summary>
        /// <param name="values">Die zu setzenden Werte</param>
        /// <returns>true wenn die Settings gesetzt wurden sonst false.</returns>
        /// <param name="save">Wenn true, schlägt das Setzen fehl, falls die bisherigen Einstellungen aktuell nicht geladen werden können.</param>
        private bool SetSettingsImp(KeyValuePair<GlobalSetting, object>[] values, bool save)
        {
            //Einstellungsdictionary muss auf jedenfall null gesetzt sein, damit ein neues Dictionary angelegt wird.
            var OldSettings = _Settings;

            // Dropping the cache makes the Settings getter below reload the stored state, so new
            // values are compared with what is persisted and not with a stale copy.
            _Settings = null;

            var CompareSettings = Settings;



            if (ObjectBag.DataBaseManager == null)
            {
                if (Loader.PublicTrace.TraceError)
                    Trace.WriteLine("SetSettingsImp: #Error# Setting kann nicht geändert werden.Kein DatenBankManager", "SettingsManager");
                return false;
            }
            else if (_Settings == null && OldSettings != null && save)
            {
                if (Loader.PublicTrace.TraceError)
                    Trace.WriteLine("SetSettingsImp: #Error# Setting kann nicht geändert werden. Aktuell kein Zugriff möglich", "SettingsManager");

                _Settings = OldSettings;
                return false;
            }
            else if (_Settings == null)
            {
                _Settings = new Dictionary<GlobalSetting, object>();
                CompareSettings = Settings;// in var in Änderung (unten) ist noch der alte Wert.
            }

            bool NeedSetRefreshModeTimer;
            var ResultTrue = SetSettings2Dictionary(_Settings, values, out NeedSetRefreshModeTimer, CompareSettings);

            // True means no given value differed from the current one. Nothing is written to the
            // database, but the generation is still raised.
            if (ResultTrue)
            {
                ++_SettingsGeneration;
                return true;
            }
            else
            {
                var TimeStamp = DateTime.Now;

                // Writes the whole dictionary and its timestamp. On failure the cache goes back to
                // the old dictionary so it matches the database again.
                if (StoreConfig(_Settings, TimeStamp))
                {
                    ++_SettingsGeneration;
                    // The own write time becomes the refresh time. The equal timestamp then does
                    // not count as newer in CheckForNewGlobalSettings, so the own change is not
                    // reloaded. It also becomes the request time, which a reload (the next save
                    // starts with one) takes as refresh time: an older one let the timer signal
                    // the own change during that save and reload the values it replaces.
                    SettingsRefreshTime = RefreshRequestTime = TimeStamp;
                    // A changed refresh mode or timeout starts, re-times or ends the check timer.
                    // After SHUTDOWN, which refuses START, no timer is started any more.
                    if (NeedSetRefreshModeTimer && !ShutDown) SetRefreshModeTimer();
                    return true;
                }
                else _Settings = OldSettings;
            }

            return false;
        }

        /// <summary>
        /// Applies values to the target and returns true only if every value already equalled the
        /// compare container. A value equal to the default (a container over null) is removed
        /// rather than stored, so the dictionary only holds values that differ from the defaults.
        /// </summary>
        private static bool SetSettings2Dictionary(Dictionary<GlobalSetting, object> TargetSettingsDic, KeyValuePair<GlobalSetting, object>[] values, out bool NeedSetRefreshModeTimer, SettingsDictionaryContainer compare = null)
        {
            if (compare == null) compare = new SettingsDictionaryContainer(TargetSettingsDic);

            NeedSetRefreshModeTimer = false;
            var IsEqual = true;
            var deflt = new SettingsDictionaryContainer(null);

            foreach (var kvp in values)
            {
                var key = kvp.Key;
                var value = kvp.Value;
                // Compares with object.Equals, so a boxed value of another type (for example int
                // 30 against long 30) counts as changed.
                if (!Equals(value, compare[key]))//Wert hat sich gegenüber bisher gültigem Wert geändert
                {
                    IsEqual = false;
                    if (Equals(value, deflt[key]))
                        TargetSettingsDic.Remove(key);
                    else
                        TargetSettingsDic[key] = value;


                    // Only these two keys affect the check timer.
                    if (kvp.Key == GlobalSetting.SettingsRefreshMode ||
                        kvp.Key == GlobalSetting.SettingsRefreshRateInSeconds)
                        NeedSetRefreshModeTimer = true;
                }
            }

            return IsEqual;
        }

        /// <summary>
        /// Sets the general application settings. Without a database they are remembered for later storage.
        /// </summary>
        /// <param name="values">Collection of application settings values.</param>
        /// <returns>true if settings are stored otherwise false.</returns>
        public override bool UnsaveSetSettings(KeyValuePair<GlobalSetting, object>[] values)
        {

            // Values are kept for later storage when there is no database. They are also kept when
            // a pending list already exists, so earlier pending values are not lost.
            if (ObjectBag.DataBaseManager == null || (SettingsForSaving != null && SettingsForSaving.Length != 0))
                RememberForStorage(values);

            if (ObjectBag.DataBaseManager == null) return false;

            // Saves with save false, so a failed reload of the stored state still allows writing
            // onto an empty dictionary. Success clears the pending list.
            var Result = SetSettingsImp(values, false);

            if (Result) RemoveUnsavedChanges();


            return Result;
        }

        /// <summary>
        /// Merges pending changes, with the newer batch winning. For pending [A=1, B=2] and values
        /// [B=5, C=3], the result is [B=5, C=3, A=1]. If one batch holds a key more than once, the
        /// first entry in that batch wins.
        /// </summary>
        private void RememberForStorage(KeyValuePair<GlobalSetting, object>[] values)
        {
            if (SettingsForSaving == null)
            {
                SettingsForSaving = values;
                return;
            }

            var NewSettings = new List<KeyValuePair<GlobalSetting, object>>(values);
            var OldSettings = new List<KeyValuePair<GlobalSetting, object>>(SettingsForSaving);

            Dictionary<GlobalSetting, object> Helper = new Dictionary<GlobalSetting, object>();

            List<KeyValuePair<GlobalSetting, object>> ResultSetting = new List<KeyValuePair<GlobalSetting, object>>();


            foreach (var O in NewSettings)
            {
                if (!Helper.ContainsKey(O.Key))
                {
                    ResultSetting.Add(O);
                    Helper[O.Key] = O.Value;
                }

            }

            foreach (var O in OldSettings)
            {
                if (!Helper.ContainsKey(O.Key))
                {
                    ResultSetting.Add(O);
                    Helper[O.Key] = O.Value;
                }
            }

            SettingsForSaving = ResultSetting.ToArray();
        }

        #region Added by changes in 1.2.0

        protected override List<object> GetManagementInfo()
        {
            var BaseResult = base.GetManagementInfo();

            // Lists each setting as "Name: value" for the management view. This goes through the
            // Settings getter, which throws without a database manager.
            foreach (var GS in EnumProperties<GlobalSetting>.GetAll())
                BaseResult.Add($"{GS.EnumText}: {Settings[GS.Enum]}");

            return BaseResult;
        }

        protected override bool DoManagementCommand(ParamContainer Params)
        {
            object[] ParamArr = (object[])Params;

            // EDIT expects a text starting with "SettingName:". The result is true even when no
            // setting matched or editing was not allowed.
            if (ParamArr.Length == 2 && ParamArr[0] as string == "EDIT" && ParamArr[1] is string)
            {
                var C = (string)ParamArr[1];

                foreach (var GS in EnumProperties<GlobalSetting>.GetAll())
                    if (C.StartsWith(GS.EnumText + ":"))
                    {
                        var Loader = OfficeKit.RemoteLoader.Loader.GetLocalLoader();
                        if (Loader == null) break;

                        var Allgemein = Loader.CreatePluginInstance(@"KIT.ExtraAdmin.Allgemein");
                        if (!(Allgemein is KitService)) break;

                        using (var Service = (KitService)Allgemein)
                        {

                            // An edit window opens only when the feature set explicitly allows
                            // editing this setting.
                            if (KitService.GetService<IFeatureSetService>(Service) is IFeatureSetService FeatureSet &&
                                FeatureSet.TryGetValue("GlobalSettings." + GS.EnumText + ".Edit", out bool AllowEdit) &&
                                AllowEdit)
                            {
                                using (var EditWindowService = KitService.GetService<IDisposableModalService>(Service))
                                ((IInvokeServiceHandling)EditWindowService).InvokeService(this, GS.Enum, Settings[GS.Enum]);
                            }
                        }
                        break;

                    }
                return true;

            }

            return base.DoManagementCommand(Params);
        }

        #endregion
        #endregion


    }
}
