/*
 * Turns a plug-in class found in an assembly into one or more serializable descriptors that carry
 * what is needed to load it in another application domain: assembly name, path, public key, the
 * type used to host it, its company/plug-in/configuration IDs and optional GUI or menu data.
 * CreatePluginShortInfos picks a host type from the interfaces the class implements and builds one
 * PluginHostInfo per PluginAttribute on it. Each of the three nested classes writes itself with
 * SerializationWriter as a BitVector32 of presence flags followed by only the flagged fields, and
 * reads back in the same order. PluginInitInfo and GuiPluginInfo also wrap that stream in one byte
 * array for ISerializable. RemoteServerAvailable lazily looks the assembly up in the client/server
 * configuration and caches the answer.
 */
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.Loaders;
using IxvoTia.OfficeKit.Security;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

#pragma warning disable IDE1006 // Naming Styles

namespace IxvoTia.OfficeKit.RemoteLoader {
	/// <summary>
	/// This class contains basic information about a 
	/// plug-in in an external assembly
	/// </summary>
	[Serializable()]
    public sealed class PluginHostInfo : IOwnedDataSerializableAndRecreatable {
        /// <summary>
        /// The index of this plugin host info, i.e. the plug-in this class is based on
        /// </summary>
        int _Index;
		/// <summary>
		/// The name of the assembly this info is based on wihout directory information
		/// </summary>
        string _AssemblyName;
        /// <summary>
        /// The complete path of the assembly where the plug-in is saved
        /// </summary>
        string _AssemblyPath;
        /// <summary>
        /// Public Key of Assembly
        /// </summary>
        byte[] _AssemblyPublicKey;
        /// <summary>
        /// A flag which defines whether or not this plugin must always be marshalled into a new application domain
        /// </summary>
        bool _PutInRequiredComponents;
        /// <summary>
        /// The type of the plugin
        /// </summary>
        Type _PluginType;
        /// <summary>
        /// The ID of this plug-in if there is one defined 
        /// in the plugin attribute
        /// </summary>
        PluginInitInfo _InitInfo;
        /// <summary>
        /// Single-bit masks for the BitVector32 that SerializeOwnedData writes first; each bit says
        /// whether the matching field follows in the stream, except IsRemoteServerAllowed, which
        /// carries its value in the bit itself.
        /// </summary>
        const int HasTypeIndex = 0x01;
        const int HasAssemblyName = 0x02;
        const int HasAssemblyPath = 0x04;
        const int HasAssemblyPublicKey = 0x008;
        const int HasPluginType = 0x0010;
        const int HasPluginInitInfo = 0x0020;
        const int IsRemoteServerAllowed = 0x0040;
        const int HasPrivateBinPaths = 0x0080;
        /// <summary>
        /// Cache for RemoteServerAvailable: null until the property is first read, then the
        /// computed answer. It is not serialized, so a deserialized copy computes it again.
        /// </summary>
        bool? _RemoteServerAvailable;

        /// <summary>
        /// Creates plug-in host infos for a given type and assembly
        /// </summary>
        /// <param name="PluginType">the plug-in type</param>
        /// <param name="PluginAssembly">the assembly containing the plug-in</param>
        /// <param name="Index">the index of this plug-in which will be used to identify the
        /// plug-in later</param>
        /// <returns>a list of plug-in host infos which will mostly be a list of one item, but which
        /// might be more, if there are more than one plug-in attribute decorating the plug-in class</returns>
        internal static List<PluginHostInfo> CreatePluginShortInfos(Type PluginType, Assembly PluginAssembly, int Index, bool allowsRemoteServer) {
            var list = new List<PluginHostInfo>();
            // Only attributes declared directly on the class count (inherit is false), so a
            // subclass does not reuse its base class's PluginAttribute.
            var attributes = PluginType.GetCustomAttributes(typeof(PluginAttribute), false);
            Type hostType = null;
            // Interfaces are looked up by their simple name through nameof. The manager interfaces
            // are tested first, and when the class also implements IKitService the concrete
            // framework type hosts it instead of the bare interface.
            if (PluginType.GetInterface(nameof(ISettingsManager)) != null) {
                if (PluginType.GetInterface(nameof(IKitService)) != null) {
                    hostType = typeof(SettingsManager);
                } else {
                    hostType = typeof(ISettingsManager);
                }
            } else if (PluginType.GetInterface(nameof(IDataBaseManager)) != null) {
                if (PluginType.GetInterface(nameof(IKitService)) != null) {
                    hostType = typeof(DbManager);
                } else {
                    hostType = typeof(IDataBaseManager);
                }
            } else if (PluginType.GetInterface(nameof(IMainMenu)) != null) {
                hostType = typeof(IMainMenu);
            } else if (PluginType.GetInterface(nameof(IPrintManager)) != null) {
                if (PluginType.GetInterface(nameof(IKitService)) != null) {
                    hostType = typeof(PrintManager);
                } else {
                    hostType = typeof(IPrintManager);
                }
            } else if (PluginType.GetInterface(nameof(IKitService)) != null) {
                hostType = typeof(KitService);
            } else {
                // The chain stops at the first match, so the more specific plug-in interfaces must
                // stay ahead of the general ones: a class implementing both IModalServicePlugin
                // and IServicePlugin is hosted as IModalServicePlugin.
                if (PluginType.GetInterface(nameof(IModalUIPlugin)) != null) {
                    hostType = typeof(IModalUIPlugin);
                } else if (PluginType.GetInterface(nameof(IModelessUIPlugin)) != null) {
                    hostType = typeof(IModelessUIPlugin);
                } else if (PluginType.GetInterface(nameof(IControlableServicePlugin)) != null) {
                    hostType = typeof(IControlableServicePlugin);
                } else if (PluginType.GetInterface(nameof(IDisposableModalServicePlugin)) != null) {
                    hostType = typeof(IDisposableModalServicePlugin);
                } else if (PluginType.GetInterface(nameof(IModalServicePlugin)) != null) {
                    hostType = typeof(IModalServicePlugin);
                } else if (PluginType.GetInterface(nameof(IServicePlugin)) != null) {
                    hostType = typeof(IServicePlugin);
                } else if (PluginType.GetInterface(nameof(IPlugin)) != null) {
                    hostType = typeof(IPlugin);
                } else {
                    // A class with none of the plug-in interfaces gives an empty list, even if it
                    // carries PluginAttribute.
                    return list;
                }
                // Only the plug-in interfaces of this else branch get an event variant.
                // Type.GetType looks up a type whose full name is the chosen one plus the suffix
                // "WithEvents", and gives null when no such type is found.
                if (PluginType.GetInterface(nameof(IRemoteEventHandling)) != null) {
                    hostType = Type.GetType(hostType.FullName + "WithEvents");
                }
            }

            // Several attributes on one class give several infos that share the same Index but
            // differ in their IDs and menu data.
            foreach (var att in attributes) {
                if (att is PluginAttribute pA) {
					// An explicit MarshalType on the attribute overrides the host type derived
					// from the interfaces.
					var info = new PluginHostInfo(pA.MarshalType ?? hostType, pA, PluginAssembly, Index, allowsRemoteServer);
					list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// creates an empty PluginHostInfo. Not intendent for lib-user to call
        /// </summary>
        public PluginHostInfo() {
        }

		/// <summary>
		/// Creates an instance of the PlginHostInfo given the type of the plugin marked with the PluginAttribute,
		/// the pluginAttribute itself, the assembly of the plugin and the plugin index it represents
		/// </summary>
		/// <param name="PluginType">the type used to host the plugin</param>
		/// <param name="PlugAttribute">the plugin attribute</param>
		/// <param name="PluginAssembly">the assembly of the plugin</param>
		/// <param name="Index">the index of the plugin</param>
        private PluginHostInfo(Type PluginType, PluginAttribute PlugAttribute, Assembly PluginAssembly, int Index, bool allowsRemoteServer) {
            AllowsRemoteServer = allowsRemoteServer;
            _Index = Index;
            _PluginType = PluginType;
            // CodeBase is the assembly location as a URI string, and FullName is the display name
            // with version, culture and key token; both take part in Equals and GetHashCode.
            _AssemblyPath = PluginAssembly.CodeBase;
            _AssemblyName = PluginAssembly.FullName;
            AssemblyName sName;
            // The extracted public key is also handed to MenuEntryInfo below, so menu entries
            // carry the key of the assembly that declared them.
            _AssemblyPublicKey = PluginAssembly.GetStrongName(out sName).PublicKeyToByteArray();
            // Extra probing paths declared on the assembly through
            // AppDomainExtraSourcePathAttribute; an assembly without them gives an empty array,
            // not null.
            PrivateBinPaths = PluginAssembly.GetCustomAttributes<AppDomainExtraSourcePathAttribute>().Select(att => att.Path).ToArray();
            GuiPluginInfo agi;
            // The menu attribute is tested first, so when both casts succeed the richer
            // MenuEntryInfo is built; a plain PluginAttribute gives no GUI info at all.
            var mAtt = PlugAttribute as MenuListedPluginAttribute;
            var gAtt = PlugAttribute as GUIPluginAttribute;
            // The creation ID joins the three IDs with dots, e.g. company "A", plug-in "B",
            // configuration "C" give "A.B.C". Its SHA hash becomes the menu entry's GUID.
            var creationID = PluginInitInfo.GetCreationID(PlugAttribute.CompanyId, PlugAttribute.PluginId, PlugAttribute.ConfigurationId);
            if (mAtt != null) {
                agi = new MenuEntryInfo(mAtt.PluginTitle, mAtt.PluginSubtitle, mAtt.Description, mAtt.HtmlColor, 
                    mAtt.SortIndex, mAtt.DisplayText, mAtt.Category, mAtt.CategoryIndex,
                    creationID.CreateSHAHash(), _AssemblyPublicKey, mAtt.Scope, mAtt.MinimalRight, mAtt.RequiredLicense, mAtt.DoesNotAffectOnReadOnly);
            } else if (gAtt != null) {
                agi = new GuiPluginInfo(gAtt.PluginTitle, gAtt.PluginSubtitle, gAtt.Description, gAtt.HtmlColor);
            } else {
                agi = null;
            }
            // The IDs are copied from the attribute, so PluginCreationId of the stored info
            // recomputes the same string used for the GUID above.
            _InitInfo = new PluginInitInfo(PlugAttribute.CompanyId, PlugAttribute.PluginId, PlugAttribute.ConfigurationId, agi);
        }

		/// <summary>
		/// The type index of this plug-in within the domain
		/// </summary>
        public int TypeIndex {
            get {
                // Index handed to CreatePluginShortInfos; it identifies the plug-in type within
                // the loading domain.
                return _Index;
            }
        }

		/// <summary>
		/// The assembly name
		/// </summary>
        public string AssemblyName {
            get {
                return _AssemblyName;
            }
        }

		/// <summary>
		/// The assemblypath
		/// </summary>
        public string AssemblyPath {
            get {
                return _AssemblyPath;
            }
        }

        public byte[] AssemblyPublicKey {
            get {
                return _AssemblyPublicKey;
            }
        }

        /// <summary>
        /// Both signature checks delegate to extension methods on the stored public key bytes.
        /// </summary>
        public bool IsSignedWithSaveKey {
            get {
                return _AssemblyPublicKey.IsSaveKey();
            }
        }

        public bool IsSignedWithKnownKey {
            get {
                return _AssemblyPublicKey.IsKnownKey();
            }
        }
		/// <summary>
		/// A flag whether or not this plug-in should be put into
		/// a new domain
		/// </summary>
        public bool PutInRequiredComponents {
            get {
                // This flag is not part of the serialized data, so a copy read back through
                // DeserializeOwnedData always has it false.
                return _PutInRequiredComponents;
            }
            set {
                _PutInRequiredComponents = value;
            }
        }

		/// <summary>
		/// The type of the plugin
		/// </summary>
        public Type PluginType {
            get {
                return _PluginType;
            }
        }

		/// <summary>
		/// Exports the Menu information, if this plugin is marked with
		/// the menu listed plugin attribute
		/// </summary>
		public PluginInitInfo InitInfo {
            get {
                return _InitInfo;
            }
        }

        /// <summary>
        /// Builds the presence flags from the current field values. Zero, null and empty values get
        /// no bit, so they are left out of the stream and come back as defaults.
        /// </summary>
        BitVector32 GetSerializationContext() {
            return new BitVector32(0) {
                [HasTypeIndex] = _Index != 0,
                [HasAssemblyName] = !string.IsNullOrEmpty(_AssemblyName),
                [HasAssemblyPath] = !string.IsNullOrEmpty(_AssemblyPath),
                [HasAssemblyPublicKey] = _AssemblyPublicKey != null && _AssemblyPublicKey.Length != 0,
                [HasPluginType] = _PluginType != null,
                [HasPluginInitInfo] = _InitInfo != null,
                [IsRemoteServerAllowed] = AllowsRemoteServer,
                [HasPrivateBinPaths] = PrivateBinPaths != null && PrivateBinPaths.Length > 0,
            };
        }

        public void SerializeOwnedData(SerializationWriter writer, object context) {
            BitVector32 serialized = GetSerializationContext();
            // The flag vector must be written before any field, because DeserializeOwnedData reads
            // it first to know which fields follow.
            writer.WriteOptimized(serialized);
            if (serialized[HasTypeIndex]) {
                writer.WriteOptimized(_Index);
            }
            if (serialized[HasAssemblyName]) {
                writer.WriteOptimized(_AssemblyName);
            }
            if (serialized[HasAssemblyPath]) {
                writer.WriteOptimized(_AssemblyPath);
            }
            // The key length goes in front of the raw bytes, because WriteBytesDirect does not
            // record a length and the reader needs it to know how many bytes to take.
            if (serialized[HasAssemblyPublicKey]) {
                writer.WriteOptimized(_AssemblyPublicKey.Length);
                writer.WriteBytesDirect(_AssemblyPublicKey);
            }
            if (serialized[HasPluginType]) {
                // The host type is written as a type reference, so the reading side must be able
                // to resolve that type.
                writer.WriteOptimized(_PluginType);
            }
            if (serialized[HasPluginInitInfo]) {
                writer.WriteObject(_InitInfo);
            }
            // Written as a count followed by each path, mirrored by the loop in
            // DeserializeOwnedData.
            if (serialized[HasPrivateBinPaths]) {
                var lenth = PrivateBinPaths.Length;
                writer.WriteOptimized(lenth);
                foreach (var item in PrivateBinPaths) {
                    writer.WriteOptimized(item);
                }
            }
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeOwnedData wrote them; changing the order in
        /// one method without the other shifts every later field. Fields without a bit keep their
        /// current values, so an empty name written out comes back as null.
        /// </summary>
        public void DeserializeOwnedData(SerializationReader reader, object context) {
            BitVector32 serialized = reader.ReadOptimizedBitVector32();
            // AllowsRemoteServer has no payload; the bit alone restores it.
            AllowsRemoteServer = serialized[IsRemoteServerAllowed];
            if (serialized[HasTypeIndex]) { 
                _Index = reader.ReadOptimizedInt32();
            }
            if (serialized[HasAssemblyName]) {
                _AssemblyName = reader.ReadOptimizedString();
            }
            if (serialized[HasAssemblyPath]) {
                _AssemblyPath = reader.ReadOptimizedString();
            }
            if (serialized[HasAssemblyPublicKey]) {
                // The inner call reads the length prefix first, then that many raw bytes are
                // taken.
                _AssemblyPublicKey = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
            }
            if (serialized[HasPluginType]) {
                _PluginType = reader.ReadOptimizedType();
            }
            if (serialized[HasPluginInitInfo]) {
                _InitInfo = (PluginInitInfo)reader.ReadObject();
            }
            if (serialized[HasPrivateBinPaths]) {
                var length = reader.ReadOptimizedInt32();
                var paths = new string[length];
                for (int i = 0; i < length; i++) {
                    paths[i] = reader.ReadOptimizedString();
                }
                PrivateBinPaths = paths;
            } else {
                // A missing bit gives an empty array rather than null, matching what the
                // constructor produces for an assembly without extra paths.
                PrivateBinPaths = new string[0];
            }
        }

        /// <summary>
        /// Set only by the constructor and by deserialization. The three properties after it and
        /// key are filled only as side effects of reading RemoteServerAvailable.
        /// </summary>
        public bool AllowsRemoteServer { get; private set; }
        public string RemoteServerUri { get; private set; } 
        public string ServerUriInfo { get; private set; }
        public bool ShouldBeServer { get; private set; }

        public bool RemoteServerAvailable {
            get {
                // Computed once per instance; later reads return the cached value even if the
                // client/server configuration changes.
                if (!_RemoteServerAvailable.HasValue) {
                    bool srvrAvailable = false;
                    if (AllowsRemoteServer) {
                        // The configuration is loaded before the two lookups, which depend on it.
                        ServerPluginAccess.ReadClientServerConfiguration();
                        key = AssemblyName.Substring(0, AssemblyName.IndexOf(','));
                        string uri;
                        // A configured remote URL takes precedence: the plug-in is reported as
                        // available on a remote server at that URI.
                        if (ServerPluginAccess.ConfiguredRemoteUrls.TryGetValue(key, out uri)) {
                            srvrAvailable = true;
                            RemoteServerUri = uri;
                        } else if (ServerPluginAccess.AllowedAccess.TryGetValue(key, out uri)) {
                            srvrAvailable = false;
                            ShouldBeServer = true;
                            ServerUriInfo = uri;
                        }
                    }
                    // With remote serving disallowed, or the assembly found in neither table, the
                    // result is false and RemoteServerUri, ServerUriInfo and ShouldBeServer keep
                    // their defaults.
                    _RemoteServerAvailable = srvrAvailable;
                }
                return _RemoteServerAvailable.Value;
            }
        }

        public string key { get; private set; }
        /// <summary>
        /// Has a public setter, unlike the other properties, and is filled from the assembly
        /// attributes in the constructor or from the stream.
        /// </summary>
        public string[] PrivateBinPaths { get; set; }

        /// <summary>
        /// Two infos are equal when they come from the same assembly (name, path and public key
        /// bytes) and carry the same creation ID; host type, index and remote flags are ignored.
        /// </summary>
        public override bool Equals(object obj) {
            var other = obj as PluginHostInfo;
            return other != null && this.AssemblyName == other.AssemblyName && this.AssemblyPath == other.AssemblyPath
                && AssemblyPublicKey.ByteArraysEqual(other.AssemblyPublicKey) && this.InitInfo.PluginCreationId == other.InitInfo.PluginCreationId;
        }

        /// <summary>
        /// Combines the same four parts that Equals compares. The key bytes are folded as h*31+b
        /// starting at 17, e.g. bytes {1, 2} give 17*31+1 = 528 and then 528*31+2 = 16370.
        /// </summary>
        public override int GetHashCode() {
            return AssemblyName.GetHashCode() ^ AssemblyPath.GetHashCode() ^ AssemblyPublicKey.Aggregate(17, (h, b) => unchecked(h * 31 + b)) ^ InitInfo.PluginCreationId.GetHashCode();
        }

        public override string ToString() {
            // Text form used for display and diagnostics, built from the name, the path and the
            // creation ID.
            return $"PHI({AssemblyName} / {AssemblyPath} / {InitInfo.PluginCreationId})";
        }
        /// <summary>
        /// Holds the company, plug-in and configuration IDs of one plug-in and its optional GUI
        /// data. It can be written both as owned data and through ISerializable, which stores the
        /// same owned-data bytes under the single entry name "_".
        /// </summary>
        [Serializable()]
        public sealed class PluginInitInfo : IOwnedDataSerializableAndRecreatable, ISerializable {
            string _PluginId;
            string _CompanyId;
            string _ConfigurationId;
            GuiPluginInfo _GuiInfo;

            /// <summary>
            /// Presence bits for this class's own flag vector; they are independent of the outer
            /// class's masks.
            /// </summary>
            const int HasPluginId = 0x01;
            const int HasCompanyId = 0x02;
            const int HasConfigId = 0x04;
            const int HasGuiInfo = 0x08;

            public PluginInitInfo() {

            }

            internal PluginInitInfo(string CompanyId, string PluginId, string ConfigurationId, GuiPluginInfo GuiInfo) {
                _CompanyId = CompanyId;
                _PluginId = PluginId;
                _ConfigurationId = ConfigurationId;
                _GuiInfo = GuiInfo;
            }

            public string PluginId {
                get {
                    return _PluginId;
                }
            }
            public string CompanyId {
                get {
                    return _CompanyId;
                }
            }
            public string ConfigurationId {
                get {
                    return _ConfigurationId;
                }
            }
            /// <summary>
            /// Recomputed on each read instead of being stored, so it always matches the current
            /// IDs. A null ID formats as an empty part, e.g. null configuration gives "A.B.".
            /// </summary>
            public string PluginCreationId {
                get {
                    return GetCreationID(CompanyId, PluginId, ConfigurationId);
                }
            }

            /// <summary>
            /// Because null and empty strings both format as empty parts, an ID that was empty
            /// before serialization and null after it still gives the same creation ID.
            /// </summary>
            public static string GetCreationID(string CompanyId, string PluginId, string ConfigurationId) {
                return $"{CompanyId}.{PluginId}.{ConfigurationId}";
            }

            public GuiPluginInfo GuiInfo {
                get {
                    return _GuiInfo;
                }
            }

            /// <summary>
            /// Formatter constructor: unpacks the byte array stored under "_" by GetObjectData and
            /// reads it with the owned-data reader, so both serialization paths share one format.
            /// </summary>
            private PluginInitInfo(SerializationInfo info, StreamingContext context) {
                using (var reader = new SerializationReader((byte[])info.GetValue("_", typeof(byte[])))){
                    DeserializeOwnedData(reader, context);
                }
            }

            /// <summary>
            /// Writes the owned-data stream into a byte array and stores it as one value named "_",
            /// which the private constructor above reads back.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context) {
                using (var writer = new SerializationWriter()) {
                    SerializeOwnedData(writer, context);
                    info.AddValue("_", writer.ToArray());
                }
            }

            /// <summary>
            /// Empty IDs get no bit and are omitted from the stream; after reading they remain
            /// null.
            /// </summary>
            BitVector32 GetSerializationContext() {
                return new BitVector32(0) {
                    [HasPluginId] = !string.IsNullOrEmpty(_PluginId),
                    [HasCompanyId] = !string.IsNullOrEmpty(_CompanyId),
                    [HasConfigId] = !string.IsNullOrEmpty(_ConfigurationId),
                    [HasGuiInfo] = _GuiInfo != null
                };
            }
            /// <summary>
            /// Writes the flag vector first and then only the flagged values. The GUI info goes
            /// through WriteObject, so its own type, possibly MenuEntryInfo, is recorded and
            /// restored.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context) {
                BitVector32 serialized = GetSerializationContext();
                writer.WriteOptimized(serialized);
                if (serialized[HasPluginId]) {
                    writer.WriteOptimized(_PluginId);
                }
                if (serialized[HasCompanyId]) {
                    writer.WriteOptimized(_CompanyId);
                }
                if (serialized[HasConfigId]) {
                    writer.WriteOptimized(_ConfigurationId);
                }
                if (serialized[HasGuiInfo]) {
                    writer.WriteObject(_GuiInfo);
                }
            }

            /// <summary>
            /// Must read in the same order SerializeOwnedData writes. ReadObject restores the GUI
            /// info as whatever subtype was written, and the cast only fixes the static type.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context) {
                BitVector32 serialized = reader.ReadOptimizedBitVector32();
                if (serialized[HasPluginId]) {
                    _PluginId = reader.ReadOptimizedString();
                }
                if (serialized[HasCompanyId]) {
                    _CompanyId = reader.ReadOptimizedString();
                }
                if (serialized[HasConfigId]) {
                    _ConfigurationId = reader.ReadOptimizedString();
                }
                if (serialized[HasGuiInfo]) {
                    _GuiInfo = (GuiPluginInfo)reader.ReadObject();
                }
            }

            public override string ToString() {
                // Without GUI info only the company ID is shown.
                if (GuiInfo != null) {
                    return $"{CompanyId}: {GuiInfo.PluginTitle}";
                }
                return CompanyId;
            }
		}

        /// <summary>
        /// Title, subtitle, description and color shown for a GUI plug-in. It serves as the base of
        /// MenuEntryInfo, whose serialization extends this class's virtual methods.
        /// </summary>
        [Serializable()]
        public class GuiPluginInfo : IOwnedDataSerializableAndRecreatable, ISerializable {
            /// <summary>
            /// The gui value of the plug-in
            /// </summary>
            string _PluginTitle;
            /// <summary>
            /// The assembly description of the plug-in
            /// </summary>
            string _PluginSubTitle;
            /// <summary>
            /// the plugin description
            /// </summary>
            string _Description;
            /// <summary>
            /// Color defined in Plugin Attribute
            /// </summary>
            Color _Color;

            /// <summary>
            /// Presence bits for this class's flag vector. MenuEntryInfo writes a separate vector
            /// after this one, so its masks may reuse the same values.
            /// </summary>
            const int HasPluginTitle = 0x01;
            const int HasSubTitle = 0x02;
            const int HasDescription = 0x04;
            const int HasColor = 0x08;

            public GuiPluginInfo() {

            }

            /// <summary>
            /// The color comes as an HTML color string, e.g. "#FF0000" or a color name.
            /// </summary>
            internal GuiPluginInfo(string PluginTitle, string PluginSubTitle, string Description, string Color) {
                _PluginTitle = PluginTitle;
                _PluginSubTitle = PluginSubTitle;
                _Description = Description;
                // A string ColorTranslator cannot parse throws and falls back to red. A null or
                // empty string gives Color.Empty, which the HasColor bit then leaves out of the
                // stream.
                try {
                    _Color = ColorTranslator.FromHtml(Color);
                }
                catch {
                    _Color = System.Drawing.Color.Red;
                }
            }

            /// <summary>
            /// Title  of the plug-in
            /// </summary>
            public string PluginTitle {
                get {
                    return _PluginTitle;
                }
            }

            /// <summary>
            /// Subtitle of the plug-in
            /// </summary>
            public string PluginSubTitle {
                get {
                    return _PluginSubTitle;
                }
            }

            /// <summary>
            /// Description  of the plug-in
            /// </summary>
            public string Description {
                get {
                    return _Description;
                }
            }

            /// <summary>
            /// Color of the plug-in defined in the Plug-In Attribute. If it cannot be parsed, color will be red
            /// </summary>
            public Color Color {
                get {
                    return _Color;
                }
            }

            /// <summary>
            /// Protected so MenuEntryInfo can chain to it. The virtual DeserializeOwnedData call
            /// here runs the most derived override, so a MenuEntryInfo reads its own fields too.
            /// </summary>
            protected GuiPluginInfo(SerializationInfo info, StreamingContext context) {
                using (var reader = new SerializationReader((byte[])info.GetValue("_", typeof(byte[])))) {
                    DeserializeOwnedData(reader, context);
                }
            }

            /// <summary>
            /// Calls the virtual SerializeOwnedData, so a MenuEntryInfo writes its own extra fields
            /// after the base ones inside the same "_" byte array.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context) {
                using (var writer = new SerializationWriter()) {
                    SerializeOwnedData(writer, context);
                    info.AddValue("_", writer.ToArray());
                }
            }

            /// <summary>
            /// An unparsed or empty color has IsEmpty set and is not written; a default-constructed
            /// instance also starts with an empty color, so the round trip keeps it.
            /// </summary>
            BitVector32 GetSerializationContext() {
                return new BitVector32(0) {
                    [HasPluginTitle] = !string.IsNullOrEmpty(_PluginTitle),
                    [HasSubTitle] = !string.IsNullOrEmpty(_PluginSubTitle),
                    [HasDescription] = !string.IsNullOrEmpty(_Description),
                    [HasColor] = !_Color.IsEmpty
                };
            }

            /// <summary>
            /// Virtual so subclasses can append their fields after the base block; overrides must
            /// call this first so the reader finds the base block at the start.
            /// </summary>
            public virtual void SerializeOwnedData(SerializationWriter writer, object context) {
                BitVector32 serialized = GetSerializationContext();
                writer.WriteOptimized(serialized);
                if (serialized[HasPluginTitle]) {
                    writer.WriteOptimized(_PluginTitle);
                }
                if (serialized[HasSubTitle]) {
                    writer.WriteOptimized(_PluginSubTitle);
                }
                if (serialized[HasDescription]) {
                    writer.WriteOptimized(_Description);
                }
                if (serialized[HasColor]) {
                    // Stored as a 32-bit ARGB value; a named color comes back as an unnamed color
                    // with the same channel values.
                    writer.Write(_Color.ToArgb());
                }
            }

            /// <summary>
            /// Reads the base block in the same order it was written; overrides must call this
            /// before reading their own fields.
            /// </summary>
            public virtual void DeserializeOwnedData(SerializationReader reader, object context) {
                BitVector32 serialized = reader.ReadOptimizedBitVector32();
                if (serialized[HasPluginTitle]) {
                    _PluginTitle = reader.ReadOptimizedString();
                }
                if (serialized[HasSubTitle]) {
                    _PluginSubTitle = reader.ReadOptimizedString();
                }
                if (serialized[HasDescription]) {
                    _Description = reader.ReadOptimizedString();
                }
                if (serialized[HasColor]) {
                    // Restores the color from the ARGB integer written by SerializeOwnedData.
                    _Color = Color.FromArgb(reader.ReadInt32());
                }
            }
		}

		/// <summary>
		/// A class decribing the menu information of a plugin
		/// </summary>
        [Serializable()]
        public sealed class MenuEntryInfo : GuiPluginInfo {

            /// <summary>
            /// The public key of the plugin
            /// </summary>
            byte[] _PublicKey;

            /// <summary>
            /// The hash of the public key of the plugin - for security purposes
            /// </summary>
            byte[] _PublicKeyHash;

            /// <summary>
            /// The display text of the plugin in the interface
            /// </summary>
            string _DisplayText;

            /// <summary>
            /// The category of the plugin
            /// </summary>
            string _Category;

            /// <summary>
            /// The index of the category for sorting purposes
            /// </summary>
            int _CategoryIndex;

            /// <summary>
            /// The sort index of the menu
            /// </summary>
            string _MenuSortIndex;

            /// <summary>
            /// The guid
            /// </summary>
            byte[] _GUID;

            /// <summary>
            /// Bits of the second flag vector, which follows the base class's block in the stream.
            /// HasNoMandantData carries its value in the bit itself and has no payload.
            /// </summary>
            const int HasPublicKey = 0x01;
            const int HasPublicKeyHash = 0x02;
            const int HasDisplayText = 0x04;
            const int HasCategory = 0x08;
            const int HasCategoryIndex = 0x10;
            const int HasMenuSortIndex = 0x20;
            const int HasGUID = 0x40;
            const int HasAccessInfo = 0x80;
            const int HasLizenzInfo = 0x100;
            const int HasNoMandantData = 0x200;

            /// <summary>
            /// Shows the display text, category and required license joined in one line.
            /// </summary>
            public override string ToString() {
                return $"{DisplayText}.{Category} {RequiredLicense}";
            }

            public MenuEntryInfo() {

            }

            /// <summary>
            /// The constructor call in PluginHostInfo passes the SHA hash of the creation ID as
            /// GUID and the assembly's public key as PublicKey. Title, subtitle, description and
            /// color are handled by the base constructor.
            /// </summary>
            internal MenuEntryInfo(string PluginTitle, string PluginSubTitle, string Description, string Color, string MenuSortIndex,
                string DisplayText, string Category, int CategoryIndex, byte[] GUID, byte[] PublicKey, UserAccessRights.StandardScopes Scope, UserAccessRights.Right MinimalRight, string RequiredLicense, bool NoMandantData)
                : base(PluginTitle, PluginSubTitle, Description, Color) {
                _MenuSortIndex = MenuSortIndex;
                _Category = Category;
                _CategoryIndex = CategoryIndex;
                _DisplayText = DisplayText;
                _GUID = GUID;
                _PublicKey = PublicKey;
                this.Scope = Scope;
                this.MinimalRight = MinimalRight;
                this.RequiredLicense = RequiredLicense;
                this.NoMandantData = NoMandantData;
            }

            /// <summary>
            /// Formatter constructor; the base constructor's virtual DeserializeOwnedData call
            /// already reads this class's fields, so the body has nothing left to do.
            /// </summary>
            MenuEntryInfo(SerializationInfo info, StreamingContext context)
                : base(info, context) {
            }

            /// <summary>
            /// The public key (not the hash - hash generation takes some time - so it is skipped for the first public
            /// key) of the plug-in. Use for generation of proper menu information which may be checked against the GUID
            /// </summary>
            public byte[] PublicKey {
                // Never returns null: a missing key gives a new empty array on each read.
                get {
                    if (_PublicKey != null) {
                        return _PublicKey;
                    }
                    return new byte[0];
                }
            }

            /// <summary>
            /// The SHA hash from the key in PublicKey
            /// </summary>
            public byte[] PublicKeyHash {
                // Computed on first use and cached. An empty key yields the empty array itself,
                // otherwise its SHA hash. Only a hash computed before serialization is written to
                // the stream.
                get {
                    if (_PublicKeyHash == null) {
                        _PublicKeyHash = PublicKey.Length == 0 ? PublicKey : PublicKey.CreateSHAHash();
                    }
                    return _PublicKeyHash;
                }
            }

            /// <summary>
            /// Display text of plug-in, i.e. the label of the menu item
            /// </summary>
            public string DisplayText {
                get {
                    return _DisplayText;
                }
            }

            /// <summary>
            /// Category in plug-in menu
            /// </summary>
            public string Category {
                get {
                    return _Category;
                }
            }

            /// <summary>
            /// Category Index in plugin menu - where the category will be displayed
            /// (which comes first)
            /// </summary>
            public int CategoryIndex {
                get {
                    return _CategoryIndex;
                }
            }

            /// <summary>
            /// Sort index of plug-in menu
            /// </summary>
            public string MenuSortIndex {
                get {
                    return _MenuSortIndex;
                }
            }

            /// <summary>
            /// GUID of plug-in
            /// </summary>
            public byte[] GUID {
                get {
                    return _GUID;
                }
            }

			/// <summary>
			/// Scope of plug-in
			/// </summary>
			public UserAccessRights.StandardScopes Scope { get; private set; }

			/// <summary>
			/// The neccassary access right
			/// </summary>
			public UserAccessRights.Right MinimalRight { get; private set; }

			/// <summary>
			/// an optional lizenz
			/// </summary>
			public string RequiredLicense { get; private set; }

			/// <summary>
			/// If this is a mandant dependand plugin
			/// </summary>
			public bool NoMandantData { get; private set; }
            /// <summary>
            /// Flags for this class's own fields, written after the base flags. Access info counts
            /// as present only when MinimalRight is not NoRight.
            /// </summary>
            BitVector32 GetSerializationContext() {
                return new BitVector32(0) {
                    [HasPublicKey] = _PublicKey != null && _PublicKey.Length != 0,
                    [HasPublicKeyHash] = _PublicKeyHash != null && _PublicKeyHash.Length != 0,
                    [HasGUID] = _GUID != null && _GUID.Length != 0,
                    [HasDisplayText] = !string.IsNullOrEmpty(_DisplayText),
                    [HasCategory] = !string.IsNullOrEmpty(_Category),
                    [HasMenuSortIndex] = !string.IsNullOrEmpty(_MenuSortIndex),
                    [HasCategoryIndex] = _CategoryIndex != 0,
                    [HasAccessInfo] = MinimalRight != UserAccessRights.Right.NoRight,
                    [HasLizenzInfo] = !string.IsNullOrEmpty(RequiredLicense),
                    [HasNoMandantData] = NoMandantData,
                };
            }
            public override void SerializeOwnedData(SerializationWriter writer, object context) {
                // The base block must come first: DeserializeOwnedData reads the base fields
                // before this class's flag vector.
                base.SerializeOwnedData(writer, context);
                BitVector32 serialized = GetSerializationContext();
                writer.WriteOptimized(serialized);
                // Byte arrays are written as a length followed by the raw bytes, so the reader
                // knows how many bytes to take.
                if (serialized[HasPublicKey]) {
                    writer.WriteOptimized(_PublicKey.Length);
                    writer.WriteBytesDirect(_PublicKey);
                }
                if (serialized[HasPublicKeyHash]) {
                    writer.WriteOptimized(_PublicKeyHash.Length);
                    writer.WriteBytesDirect(_PublicKeyHash);
                }
                if (serialized[HasGUID]) {
                    writer.WriteOptimized(_GUID.Length);
                    writer.WriteBytesDirect(_GUID);
                }
                if (serialized[HasDisplayText]) {
                    writer.WriteOptimized(_DisplayText);
                }
                if (serialized[HasCategory]) {
                    writer.WriteOptimized(_Category);
                }
                if (serialized[HasMenuSortIndex]) {
                    writer.WriteOptimized(_MenuSortIndex);
                }
                if (serialized[HasCategoryIndex]) {
                    writer.WriteOptimized(_CategoryIndex);
                }
                // Scope and MinimalRight travel together under one bit, so a Scope set with
                // MinimalRight at NoRight is not written and comes back as the default scope.
                if (serialized[HasAccessInfo]) {
                    writer.WriteOptimized((int)Scope);
                    writer.WriteOptimized((int)MinimalRight);
                }
                if (serialized[HasLizenzInfo]) {
                    writer.WriteOptimized(RequiredLicense);
                }
            }
            public override void DeserializeOwnedData(SerializationReader reader, object context) {
                // Reads the base fields first, matching the order in SerializeOwnedData.
                base.DeserializeOwnedData(reader, context);
                BitVector32 serialized = reader.ReadOptimizedBitVector32();
                if (serialized[HasPublicKey]) {
                    _PublicKey = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                }
                if (serialized[HasPublicKeyHash]) {
                    _PublicKeyHash = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                }
                if (serialized[HasGUID]) {
                    _GUID = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                }
                if (serialized[HasDisplayText]) {
                    _DisplayText = reader.ReadOptimizedString();
                }
                if (serialized[HasCategory]) {
                    _Category = reader.ReadOptimizedString();
                }
                if (serialized[HasMenuSortIndex]) {
                    _MenuSortIndex = reader.ReadOptimizedString();
                }
                if (serialized[HasCategoryIndex]) {
                    _CategoryIndex = reader.ReadOptimizedInt32();
                }
                // Both enums are read as integers in the same order they were written: scope
                // first, then right.
                if (serialized[HasAccessInfo]) {
                    Scope = (UserAccessRights.StandardScopes)reader.ReadOptimizedInt32();
                    MinimalRight = (UserAccessRights.Right)reader.ReadOptimizedInt32();
                }
                if (serialized[HasLizenzInfo]) {
                    RequiredLicense = reader.ReadOptimizedString();
                } else {
                    // Reset explicitly, so a missing license bit always leaves RequiredLicense
                    // null even if the instance was reused.
                    RequiredLicense = null;
                }
                // This flag has no payload, so its value is taken directly from the bit.
                NoMandantData = serialized[HasNoMandantData];
            }
        }
	}
}
