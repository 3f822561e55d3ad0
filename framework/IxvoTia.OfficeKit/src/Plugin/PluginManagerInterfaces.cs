/*
 * Holds a process-wide settings cache and a base class for settings services. The static members
 * keep a cached SettingsDictionaryContainer and the generation it came from; GetSetting and
 * GetSettings call CheckSettingsGeneration first, which reloads the cache from the registered
 * ISettingsManager only when that instance reports a higher generation. GlobalSetting keys carry
 * their expected type and default through attributes. SettingsDictionaryContainer answers lookups
 * from its dictionary or from that default, and serializes itself into one byte array. Instances
 * also keep a GUI setup blob and a list of callbacks that hear about changes to it. Static helpers
 * write settings to a file and read them back in the same layout.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using System;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Serializable bundle of the three framework-wide service references, so they can be passed
    /// around as one object.
    /// </summary>
    [Serializable]
    public sealed class FrameworksGlobalObjects
    {
        public IDataBaseManager DataBaseManager;
        public ISettingsManager ConfiguratonManager;
        public IServerObjectAccess DbServerAccess;
    }

    /// <summary>
    /// Base for settings services. Instance members hold the GUI setup and its listeners. Static
    /// members hold the shared settings cache that any caller reads through GetSetting or
    /// GetSettings.
    /// </summary>
    public abstract class SettingsManager : KitService, ISettingsManager 
    {
        /// <summary>
        /// Marks a GlobalSetting member with the CLR type its value must have. Customize uses it to
        /// accept or convert incoming values.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
        sealed class SettingsTypeAttribute : Attribute
        {
            private Type _SettingsType;
            public SettingsTypeAttribute(Type SettingsType) { _SettingsType = SettingsType; }
            public Type SettingsType { get { return _SettingsType; } }
        }
        private byte[] _GlobalGUISetup;
        /// <summary>
        /// Setter order: skip unchanged data, let the subclass validate it, store it, then notify.
        /// A value that fails validation is dropped without error and the old setup stays.
        /// </summary>
        public virtual byte[] GlobalGUISetup
        {
            get
            {
                return _GlobalGUISetup;
            }
            set
            {
                // Returns early when the stored and new arrays compare equal, so listeners are not
                // notified for a repeated assignment.
                if (Security.CryptingHelpers.ByteArraysEqual(_GlobalGUISetup, value))
                    return;
                if (GlobalGUISetup_IsValid(value))
                {
                    _GlobalGUISetup = value;
                    // Stores the value before notifying. GlobalGUISetup_DoCallbacks only sends
                    // when _GlobalGUISetup is the same reference as the value it gets.
                    GlobalGUISetup_DoCallbacks(value);
                }
            }
        }
        /// <summary>
        /// Sends null to every listener, bypassing the equality and validation checks of the
        /// setter, without changing the stored setup.
        /// </summary>
        public virtual void ForceSkinReset()
        {
            GlobalGUISetup_DoCallbacks(null);
        }
        /// <summary>
        /// Sends only when value is null or is the reference currently stored. A call with any
        /// other array walks the list but sends nothing.
        /// </summary>
        protected virtual void GlobalGUISetup_DoCallbacks(byte[] value)
        {
            // i advances only after a successful step. When a callback throws, it is removed at i
            // and the next one slides into that slot, so it is not skipped. Example: with
            // callbacks A, B, C where B throws, B is removed and C is sent next at index 1.
            int i = 0; while (i < GUISetupCallbacks.Count) try
                {
                    if (_GlobalGUISetup == value || value == null)
                        GUISetupCallbacks[i].SendMessage(value);
                    i++;
                }
                catch { GUISetupCallbacks.RemoveAt(i); }
        }
        /// <summary>
        /// Registered GUI setup listeners. Entries are pruned whenever a send or comparison on them
        /// throws.
        /// </summary>
        protected List<ICallbackMessages<byte[]>> GUISetupCallbacks = new List<ICallbackMessages<byte[]>>();
        /// <summary>
        /// Registers a listener at most once. The scan also prunes entries that throw during the
        /// comparison, and the new callback is appended only if no entry is the same reference.
        /// </summary>
        public virtual void AttachGUISetupChangedCallback(
            ICallbackMessages<byte[]> GUISetupChangedCallback)
        {
            int i = 0; while (i < GUISetupCallbacks.Count) try
                {
                    // Interface references compare by reference here, so a different object with
                    // equal content is added as a second listener.
                    if (GUISetupCallbacks[i] == GUISetupChangedCallback) return;
                    i++;
                }
                catch { GUISetupCallbacks.RemoveAt(i); }
            GUISetupCallbacks.Add(GUISetupChangedCallback);
        }

        /// <summary>
        /// Each value is an index in the low six bits ORed with a group shifted left by six.
        /// Example: SettingsRefreshMode = 1 | (4 &lt;&lt; 6) = 1 | 256 = 257. Members without an
        /// initializer continue from the previous value plus one.
        /// </summary>
        public enum GlobalSetting
        {
            [SettingsTypeAttribute(typeof(SettingsRefreshMode))]
            [System.ComponentModel.DefaultValue(SettingsManager.SettingsRefreshMode.LazyNetworkPublish)]
            SettingsRefreshMode = 1 | (4 << 6),
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(true)]
            TableUpdateRequest_Publish = 2 | (4 << 6),
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(60)]
            SettingsRefreshRateInSeconds = 3 | (4 << 6),
            /// <summary>Abstand der Prüfung, ob der Mandant offline geschaltet wurde, in Minuten.</summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(60)]
            OfflineCheckIntervalMinutes = 4 | (4 << 6),
            /// <summary>Ob diese Prüfung läuft (nur im Mehrplatzbetrieb nötig).</summary>
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(true)]
            OfflineCheckEnabled = 5 | (4 << 6),
            /// <summary>
            /// Reference group: 8 &lt;&lt; 6 = 512, so Reference_Waehrung is 513 and
            /// Reference_EigeneDaten is 514.
            /// </summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(1)]
            Reference_Waehrung = 1 | (8 << 6),
            /// <summary>
            /// ID_Person is given the same value, 514, so both names address one dictionary entry.
            /// </summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(-1)]
            Reference_EigeneDaten = 2 | (8 << 6),
            /// <summary>Die eigenen Daten (TPerson) unter dem Namen des Druck-Managers (008).</summary>
            ID_Person = Reference_EigeneDaten,
            /// <summary>Die eigenen Daten (TPerson), deren Nummernkreis neue Kundennummern vergibt.</summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(-1)]
            DefaultPersonKundennummernkreis = 3 | (8 << 6),
            /// <summary>Die zuletzt bearbeitete Person (Vorgabe für neue Datensätze, die eine Person nennen).</summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(-1)]
            LastPersonID = 4 | (8 << 6),
            /// <summary>
            /// Format group: 16 &lt;&lt; 6 = 1024, so Format_WaehrungSymbol is 1025. The following
            /// members count up: Format_WaehrungKuerzel 1026 through Format_CurrencyShort 1032.
            /// </summary>
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("€")]
            Format_WaehrungSymbol = 1 | (16 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("EUR")]
            Format_WaehrungKuerzel,
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("d")]
            Format_DateShort,
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("D")]
            Format_DateLong,
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("F")]
            Format_DateTime,
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("0")]
            Format_Integer,
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("0.#####")]
            Format_Float,
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("#,##0.00 €")]
            [Helpers.EnumDisplayText("#,##0.00 {0}")]
            Format_CurrencyShort,
            /// <summary>
            /// ORing in 1 &lt;&lt; 8 moves a format key into the report group: 1032 | 256 = 1288,
            /// the same as (20 &lt;&lt; 6) | 8.
            /// </summary>
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("-#,###,##&.## €")]
            [Helpers.EnumDisplayText("-#,###,##&.##  {0}")]
            FormatReport_CurrencyShort = Format_CurrencyShort | (1 << 8),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("#,##0.00 EUR")]
            [Helpers.EnumDisplayText("#,##0.00 {0}")]
            Format_CurrencyLong = 9 | (16 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("-#,###,##&.## EUR")]
            [Helpers.EnumDisplayText("-#,###,##&.##  {0}")]
            FormatReport_CurrencyLong = Format_CurrencyLong | (1 << 8),
            /// <summary>
            /// 1288 + 4 = 1292, index 12 in the report group, which no other member here uses.
            /// </summary>
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("-#,###,##&.##")]
            [Helpers.EnumDisplayText("-#,###,##&.##")]
            FormatReport_CurrencyShort_WithoutSymbol = FormatReport_CurrencyShort + 4,
            /// <summary>
            /// Format_Percent is 1034 and its report counterpart is 1034 | 256 = 1290.
            /// Format_Weight_Kg follows the same pattern with 1035 and 1291.
            /// </summary>
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("0.00%")]
            Format_Percent = 10 | (16 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("#&.##%")]
            FormatReport_Percent = Format_Percent | (1 << 8),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("#,##0.000000 kg")]
            [Helpers.EnumDisplayText("#,##0.000000 {0}")]
            Format_Weight_Kg = 11 | (16 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("-#,###,##&.###### kg")]
            [Helpers.EnumDisplayText("-#,###,##&.###### {0}")]
            FormatReport_Weight_Kg = Format_Weight_Kg | (1 << 8),
            /// <summary>Format verdeckter (blinder) Zahlenspalten: zeigt statt der ID nur Sterne.</summary>
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue("'*****'")]
            IDBlindEncrypted = 12 | (16 << 6),
            /// <summary>
            /// Calculation group: 24 &lt;&lt; 6 = 1536, giving 1537, 1538 and 1539 for the three
            /// rounding keys.
            /// </summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(2)]
            Calculation_RoundingDecimalPlaceSum = 1 | (24 << 6),
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(2)]
            Calculation_RoundingDecimalPlacePartsOfSum,
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(2)]
            Calculation_RoundingDecimalPlaceBasicItem,
            /// <summary>
            /// Option group: 12 &lt;&lt; 6 = 768, running from 769 up to 790 for
            /// ArtikelViewAnsicht_Use_Einkaufspreise.
            /// </summary>
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(false)]
            Anschrift_UseKundennummer = 1 | (12 << 6),
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(true)]
            Create_KundenNr = 2 | (12 << 6),
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(true)]
            Search_AutoOpen = 3 | (12 << 6),
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(5000)]
            Search_MaxDataCount = 4 | (12 << 6),
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(50000)]
            DbMananger_MaxDataCount = 5 | (12 << 6),
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(false)]
            DbMananger_UseMaxDataCount = 6 | (12 << 6),
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(true)]
            WindowHistoryModeGlobal = 7 | (12 << 6),
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(true)]
            NeedsMigrateVorgangSummen = 8 | (12 << 6),
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(1)]
            ZUGFeRD_MenuesZeigen = 9 | (12 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_VATEX_E = 10 | (12 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_VATEX_AE = 11 | (12 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_VATEX_K = 12 | (12 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_VATEX_G = 13 | (12 << 6),
            [SettingsTypeAttribute(typeof(string))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_VATEX_O = 14 | (12 << 6),
            /// <summary>
            /// Type.IsAssignableFrom reports true for Nullable&lt;T&gt; against T. A boxed DateTime
            /// is therefore stored directly by Customize, without conversion.
            /// </summary>
            [SettingsTypeAttribute(typeof(Nullable<DateTime>))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_LastEdited = 15 | (12 << 6),
            /// <summary>
            /// These two keys have no SettingsTypeAttribute, so Customize stores any value for them
            /// unchecked.
            /// </summary>
            ZUGFeRD_AutoSettingWarning = 16 | (12 << 6),
            ZUGFeRD_AutoSettingsVersion = 17 | (12 << 6),
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(0)]
            BAR_DisabledDialogs = 18 | (12 << 6),
            /// <summary>
            /// Hybrid-PDF (ZUGFeRD-XML in der Rechnungs-PDF): ein YesOrNoAsk-Wert.
            /// </summary>
            [SettingsTypeAttribute(typeof(int))]
            [System.ComponentModel.DefaultValue(0)]
            FZUGFeRDPDF_Hybrid = 19 | (12 << 6),
            /// <summary>
            /// Nach einem abgebrochenen Neuberechnen fragen, ob es beim nächsten Start wiederholt wird.
            /// </summary>
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(false)]
            General_Saubere_Exception_Behandlung = 20 | (12 << 6),
            /// <summary>
            /// Letzter vollständiger Lauf der automatischen ZUGFeRD-Einstellungen.
            /// </summary>
            [SettingsTypeAttribute(typeof(Nullable<DateTime>))]
            [System.ComponentModel.DefaultValue(null)]
            ZUGFeRD_AutoSettingsLastRun = 21 | (12 << 6),
            /// <summary>
            /// Artikelauswertung: mit Einkaufspreisen rechnen.
            /// </summary>
            [SettingsTypeAttribute(typeof(bool))]
            [System.ComponentModel.DefaultValue(false)]
            ArtikelViewAnsicht_Use_Einkaufspreise = 22 | (12 << 6),
        }
        /// <summary>
        /// The later names are aliases that share the first three values: None and Never are 0,
        /// OnceIntervalMinutes is 1, OpenerNotice is 2.
        /// </summary>
        public enum SettingsRefreshMode
        {
            NoNetworkPublish,// = 0
            LazyNetworkPublish,// = 1 
            FastNetworkPublish,// = 2
            /// <summary>Einzelplatz: nichts wird im Netz veröffentlicht.</summary>
            None = NoNetworkPublish,
            /// <summary>Mehrplatz: Änderungen werden im Abstand einiger Minuten abgeglichen.</summary>
            OnceIntervalMinutes = LazyNetworkPublish,
            /// <summary>Keine Prüfung auf Änderungen anderer Arbeitsplätze (kein Zeitgeber).</summary>
            Never = NoNetworkPublish,
            /// <summary>Die Einstellungen werden bei jedem Zugriff neu gelesen.</summary>
            OpenerNotice = FastNetworkPublish,
        }
        /// <summary>
        /// The service that the static cache reloads from. While it is null, only defaults or the
        /// last loaded settings are served.
        /// </summary>
        private static ISettingsManager Instance;
        /// <summary>
        /// Refreshes the cache if needed, then reads through the container indexer, which falls
        /// back to the key's default when no entry exists.
        /// </summary>
        public static object GetSetting(GlobalSetting Setting)
        {
            CheckSettingsGeneration();
            return _Settings[Setting];
        } 
        /// <summary>
        /// Resetting the generation to 0 makes the next check reload as soon as the new instance
        /// reports a generation above 0. An instance reporting 0 leaves the old cache in place.
        /// </summary>
        public static void SetInstance(ISettingsManager iConfigurationManager) 
        {
            Instance = iConfigurationManager;
            _SettingsGeneration = 0;
        }
        //===============================================================
        // USER-SETTINGS
        //===============================================================
        public abstract SettingsDictionaryContainer Settings { get; }
        /// <summary>
        /// Compared by CheckSettingsGeneration against the cached generation. Only a strictly
        /// larger value causes Settings to be fetched again.
        /// </summary>
        public abstract uint SettingsGeneration { get; }
        public abstract bool SetSetting(GlobalSetting Setting, object value);
        public abstract bool UnsaveSetSetting(GlobalSetting Setting, object value);
        public abstract bool SetSettings(KeyValuePair<GlobalSetting, object>[] values);
        public abstract bool UnsaveSetSettings(KeyValuePair<GlobalSetting, object>[] values);
        public abstract bool StoreUnsavedChanges2File(string Path, bool RemoveAfterwards = false);
        public abstract bool CreateInitialSettings(string Path);
        public abstract void RemoveUnsavedChanges();
        /// <summary>
        /// With ignoreExceptions, any failure of the refresh, including the forced shutdown
        /// exception, is swallowed. An empty container is then ensured so the result is never null.
        /// Without it, failures propagate.
        /// </summary>
        public static SettingsDictionaryContainer GetSettings(bool ignoreExceptions = false)
        {
            if (ignoreExceptions) try { CheckSettingsGeneration(); }
                catch { if (_Settings == null) _Settings = new SettingsDictionaryContainer(null); }
            else CheckSettingsGeneration();
            return _Settings;
        } 
        /// <summary>
        /// Layout: the pair count, then for each pair the key as an int followed by the value as an
        /// object. TryGetSettingsFromFile reads this same order. Any exception, including a null
        /// array, yields false.
        /// </summary>
        public static bool StoreSettings2File<Impersonator>(KeyValuePair<GlobalSetting, object>[] Settings, string Path)
            where Impersonator : Remoting.Helpers.ImpersonatedIO.ImpersonatorBase, new()
        {
            try
            {
                byte[] data = null;
                using (var writer = new SimmoTech.Utils.Serialization.SerializationWriter())
                {
                    var l = Settings.Length;
                    writer.WriteOptimized(l);
                    for (int i = 0; i < l; i++)
                    {
                        var pair = Settings[i];
                        writer.WriteOptimized((int)pair.Key);
                        writer.WriteObject(pair.Value);
                    }
                    data = writer.ToArray();
                }
                // The file is written inside an access session created for the given impersonator
                // type, with the target directory created if needed.
                using (var session = Helpers.FileAccessRightsSession<Helpers.AccessInfo<Helpers.StoreSetting2FileRights>>.New<Impersonator>(Path, EnsureDirectory: true))
                    Remoting.Helpers.ImpersonatedIO.File<Remoting.Helpers.ImpersonatedIO.OFAdmin>.WriteAllBytes(session.File, data);
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Reads the file directly and rebuilds the pairs in written order. On failure it returns
        /// false, and settings may hold a partly filled array if reading stopped inside the loop.
        /// </summary>
        public static bool TryGetSettingsFromFile(string Path, out KeyValuePair<GlobalSetting, object>[] settings)
        {
            settings = null;
            try
            {
                using (var reader = new SimmoTech.Utils.Serialization.SerializationReader(
                    Remoting.Helpers.ImpersonatedIO.File<Remoting.Helpers.ImpersonatedIO.OFAdmin>.ReadAllBytes(Path)))
                {
                    int l = reader.ReadOptimizedInt32();
                    settings = new KeyValuePair<GlobalSetting, object>[l];
                    for (int i = 0; i < l; i++)
                    {
                        // The int is cast without checking that it names a defined GlobalSetting,
                        // so unknown numbers become keys as they are.
                        var key = (GlobalSetting)reader.ReadOptimizedInt32();
                        var value = reader.ReadObject();
                        settings[i] = new KeyValuePair<GlobalSetting, object>(key, value);
                    }
                }
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Shared cache returned by GetSettings and read by GetSetting. It is replaced wholesale on
        /// refresh, not merged.
        /// </summary>
        private static SettingsDictionaryContainer _Settings;
        /// <summary>
        /// Generation of the Instance settings that _Settings was last taken from.
        /// </summary>
        private static uint _SettingsGeneration;
        /// <summary>
        /// These equal the group shifts used in GlobalSetting: 1 &lt;&lt; 8 = 4 &lt;&lt; 6 = 256, 2
        /// &lt;&lt; 8 = 8 &lt;&lt; 6, 3 &lt;&lt; 8 = 12 &lt;&lt; 6, 4 &lt;&lt; 8 = 16 &lt;&lt; 6, 5
        /// &lt;&lt; 8 = 20 &lt;&lt; 6, 6 &lt;&lt; 8 = 24 &lt;&lt; 6.
        /// </summary>
        private const int SettingCategory_NetworkRefresh = 1 << 8;
        private const int SettingCategory_Reference = 2 << 8;
        private const int SettingCategory_Option = 3 << 8;
        private const int SettingCategory_Format = 4 << 8;
        private const int SettingCategory_FormatReport = 5 << 8;
        private const int SettingCategory_Calculation = 6 << 8;
        /// <summary>
        /// Wraps the settings dictionary and implements both serialization contracts through one
        /// byte layout written by SerializeOwnedData.
        /// </summary>
        [Serializable]
        public sealed class SettingsDictionaryContainer : 
            System.Runtime.Serialization.ISerializable, 
            SimmoTech.Utils.Serialization.IOwnedDataSerializableAndRecreatable
        {
            /// <summary>
            /// May be null. Lookups then fall back to defaults, but Customize needs a non-null
            /// dictionary to store into.
            /// </summary>
            internal Dictionary<GlobalSetting, object> Dictionary;
            public SettingsDictionaryContainer(Dictionary<GlobalSetting, object> Dictionary)
            {
                this.Dictionary = Dictionary;
            }
            //==============================  SERIALIZATION  ====================================
            private SettingsDictionaryContainer(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            {
                // Binary and remoting deserialization unpack the single byte array stored under
                // "_" and hand it to DeserializeOwnedData.
                using (var reader = new SimmoTech.Utils.Serialization.SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
                    DeserializeOwnedData(reader, context);
            }
            void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
            {
                using (var writer = new SimmoTech.Utils.Serialization.SerializationWriter())
                {
                    SerializeOwnedData(writer, context);
                    info.AddValue("_", writer.ToArray());
                }
            }
            private const int HasDictionary = 1 << 0;
            private System.Collections.Specialized.BitVector32 GetSerializationContext()
            {
                var vec = new System.Collections.Specialized.BitVector32();
                // The flag is set only for a non-null, non-empty dictionary. An empty dictionary
                // therefore comes back after a round trip as a null Dictionary.
                vec[HasDictionary] = Dictionary != null && Dictionary.Count > 0;
                return vec;
            }
            public void SerializeOwnedData(SimmoTech.Utils.Serialization.SerializationWriter writer, object context)
            {
                var attributes = GetSerializationContext();
                writer.WriteOptimized(attributes);
                // The dictionary is written only when the flag says so, matching the read in
                // DeserializeOwnedData.
                if (attributes[HasDictionary])
                    writer.Write(Dictionary);
            }
            public void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
            {
                var attributes = reader.ReadOptimizedBitVector32();
                if (attributes[HasDictionary])
                    Dictionary = reader.ReadDictionary<GlobalSetting, object>();
            }
            //==================================================================================
            public object this[GlobalSetting Key]
            {
                // Stored entries win. Otherwise the value comes from EnumProperties for the key,
                // so a container with a null Dictionary answers every key that way.
                get 
                {
                    object value; 
                    if (Dictionary != null && Dictionary.TryGetValue(Key, out value))
                        return value;
                    return Helpers.EnumProperties<GlobalSetting>.GetDefaultValue(Key);
                }
            }
            /// <summary>
            /// Stores value when the key has no type attribute or the value's type fits. Otherwise
            /// it tries Convert.ChangeType. Example: "100" for Search_MaxDataCount becomes int 100,
            /// while "abc" fails conversion and the entry stays unchanged. A null value for a typed
            /// key throws at value.GetType(), outside the try.
            /// </summary>
            public void Customize(GlobalSetting Key, object value)
            {
                var attribute = Helpers.EnumProperties<GlobalSetting>.GetAttribute<SettingsTypeAttribute>(Key);
                if (attribute == null || attribute.SettingsType.IsAssignableFrom(value.GetType()))
                    Dictionary[Key] = value;
                else try { Dictionary[Key] = Convert.ChangeType(value, attribute.SettingsType); }
                    catch(Exception) 
                    { 
                        // Conversion failures are only traced as a warning. The caller is not told
                        // that the value was not stored.
                        System.Diagnostics.Trace.TraceWarning($"Setting {Key} sollte mit Wert <{value}> belegt werden und erwartet aber den Typ {attribute.SettingsType}."); 
                    }
            }
            /// <summary>
            /// Copies by serializing and deserializing, so the copy gets its own dictionary instead
            /// of sharing the reference. An empty source yields a copy with a null Dictionary.
            /// </summary>
            public SettingsDictionaryContainer GetIndependenCopy()
            {
                using (var writer = new SimmoTech.Utils.Serialization.SerializationWriter())
                {
                    SerializeOwnedData(writer, null);
                    using (var reader = new SimmoTech.Utils.Serialization.SerializationReader(writer.ToArray()))
                    {
                        var copy = new SettingsDictionaryContainer(null);
                        copy.DeserializeOwnedData(reader, null);
                        return copy;
                    }
                }
            }
        }
        /// <summary>
        /// Keeps _Settings in step with Instance. Without an instance it creates empty defaults
        /// once and keeps whatever was cached before.
        /// </summary>
        private static void CheckSettingsGeneration()
        {
            try {
                if (Instance == null)
                { //Default Settings
                    if (_Settings == null)
                        _Settings = new SettingsDictionaryContainer(null);
                    return;
                } //Actual Settings
                uint generation = Instance.SettingsGeneration;
                // Example: cached generation 3 and instance reporting 5 fetches Settings and
                // stores 5. A report of 3 or lower keeps the cache untouched.
                if (generation > _SettingsGeneration)
                {
                    _Settings = Instance.Settings;
                    _SettingsGeneration = generation;
                }
            }
            catch (AppDomainUnloadedException e)
            {
                // AppDomainUnloadedException means the instance's AppDomain has been unloaded. The
                // error is shown, then a ForceShutDownException is thrown. Other exceptions pass
                // through unchanged.
                ErrorHandler.ShowError(e, "Settingsanfrage",
                  "SettingsManager entladen");
                throw new ErrorHandler.ForceShutDownException("Fataler Fehler!");
            }
        }

        /// <summary>
        /// Plugin state and its change notification are left to subclasses.
        /// </summary>
        public abstract HandlingInterfaces.State PluginState { get; protected set; }
        public abstract RemoteEventHandler AddStateChangedEventHandler();
        public abstract bool RemoveStateChangedEventHandler(RemoteEventHandler Handler);
        public abstract event PluginStateChangedHandler PluginStateChanged;

        /// <summary>
        /// General entry point for service calls. Parameters and result depend on the subclass.
        /// </summary>
        public abstract HandlingInterfaces.KitServiceResult InvokeService(params object[] Params);

        /// <summary>
        /// Validation hook the GlobalGUISetup setter calls before storing. Returning false discards
        /// the new value without notifying listeners.
        /// </summary>
        protected abstract bool GlobalGUISetup_IsValid(byte[] GlobalGUISetup);
    }
}
