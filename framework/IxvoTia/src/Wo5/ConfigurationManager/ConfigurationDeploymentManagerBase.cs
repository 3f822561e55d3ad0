/*
 * Builds configuration deployment packs from plugin assemblies and applies them to the
 * configuration database. GetDeploymentPackFromAssembly reads each DLL's UsedConfigAttribute
 * access strings, fetches the current data and versions from the database, and turns them into
 * ConfigDefaultDeploymentPack objects. RefreshDefaultConfig searches the installation tree for
 * pack files not yet marked for the selected database and compares each access string's version
 * with the stored rows. It upgrades, copies or adds rows in one dataset, writes the dataset back,
 * and then appends the database name to each pack's done file. ConfigMementoRefreshNeeded is set
 * during the pack search and read at the end to decide whether every stored config blob is
 * re-serialized.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

using IxvoTia.OfficeKit.Config;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Security;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.RegularExpression;
using IxvoTia.Wo5.Constants;


namespace IxvoTia.Wo5.ConfigurationManager
{
    /// <summary>
    /// Abstract base for a configuration deployment manager. Database access helpers such as
    /// GetConfigsFromDb, GetGlobalConfigsFromDb, CompareConfigVersion, UpdateToNewVersion and
    /// WriteUpdatesToDb come from ConfigDeploymentManager. This class supplies the pack format,
    /// building packs from assemblies, and applying packs at startup.
    /// </summary>
    public abstract class ConfigurationDeploymentManagerBase : ConfigDeploymentManager
    {
        /// <summary>
        /// Level passed to GetConfigsFromDb when a pack is built from an assembly, so pack data is
        /// read from this level only.
        /// </summary>
        private const DbConfigLevel ConfigDeployLevel = DbConfigLevel.Default;
        /// <summary>
        /// Depth limit for the recursive pack search. At Int32.MaxValue the recursion is bounded in
        /// practice only by the depth of the directory tree.
        /// </summary>
        private const Int32 MaxSearchDepth = Int32.MaxValue;

        /// <summary>
        /// Decides which UsedConfigAttribute access strings are treated as patterns. A match sends
        /// the string through the LIKE translation in GetDeploymentPackFromAssembly instead of
        /// using it as a literal.
        /// </summary>
        private static Regex HasWildCards = new HasWildcardsParser_Standard();

        /// <summary>
        /// Set by IsConfigDeploymentPackTreated when a pack file has no done entry for the selected
        /// database. If set, RefreshDefaultConfig re-serializes all stored config mementos after
        /// deployment.
        /// </summary>
        private bool ConfigMementoRefreshNeeded;

        /// <summary>
        /// One deployable unit per assembly and version. ConfigAccessStrings[i] pairs with
        /// DataArrays[i]. OptionalConfigAccessStrings carry no data and only have their existing
        /// rows versioned. It is written with a compact, flag-driven layout through the owned-data
        /// serialization interfaces.
        /// </summary>
        [Serializable]
        protected class ConfigDefaultDeploymentPack : Memento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
        {
            /// <summary>
            /// Matched against full pack file paths in GetConfigDeploymentPacks. Its "major",
            /// "minor" and "revision" groups are checked against the version stored inside the
            /// file.
            /// </summary>
            internal static Regex DeploymentPackFileVersion = new ConfigPackParser_Version();

            /// <summary>
            /// Path of the assembly the pack belongs to. It may be rooted, or relative to the
            /// installation base path. GetPath and the pack search both depend on it.
            /// </summary>
            private String _AssotiatedAssembly;

            /// <summary>
            /// Version parts default to 0. Only parts greater than zero are serialized, so 0 is the
            /// value read back when a part is absent.
            /// </summary>
            internal Int32 VersionMajor;
            internal Int32 VersionMinor;
            internal Int32 VersionBuild;

            /// <summary>
            /// Access strings whose data this pack deploys. Each index matches the same index in
            /// DataArrays, and RefreshDefaultConfig relies on that pairing.
            /// </summary>
            internal String[] ConfigAccessStrings;

            /// <summary>
            /// Access strings that are versioned but get no data. Entries wrapped in '&lt;' and
            /// '&gt;' are SQL LIKE patterns that RefreshDefaultConfig expands against the target
            /// database.
            /// </summary>
            internal String[] OptionalConfigAccessStrings;

            /// <summary>
            /// One serialized config blob per ConfigAccessStrings entry. Entries may be null, which
            /// CheckHasDataImp reports. The array itself must be non-null when serializing.
            /// </summary>
            internal Byte[][] DataArrays;

            /// <summary>
            /// Masks for the BitVector32 header written first. Each is a distinct single bit, so
            /// the indexer tests or sets exactly one flag.
            /// </summary>
            private const Int32 HasVersionMajor = 1;
            private const Int32 HasVersionMinor = 2;
            private const Int32 HasVersionBuild = 4;

            private const Int32 HasAssotiatedAssembly = 16;
            private const Int32 HasOptionalAccessStrings = 32;

            /// <summary>
            /// Matches names produced by GetPath, e.g. "Foo.2_1_5.ConfigPack". The search then also
            /// requires DeploymentPackFileVersion to match.
            /// </summary>
            internal const String FileSearchPattern = "*.*_*_*.ConfigPack";

            /// <summary>
            /// Suffix of the marker files that record which databases a pack was applied to. It is
            /// the same text GetDoneFilePath appends.
            /// </summary>
            internal const String DoneMark = ".done";

            /// <summary>
            /// Shallow copy: the arrays are shared with the source pack, not cloned. The Convert...
            /// methods use it so the file is written as exactly this type, even when called on a
            /// derived pack.
            /// </summary>
            protected ConfigDefaultDeploymentPack(ConfigDefaultDeploymentPack Pack)
            {
                _AssotiatedAssembly = Pack._AssotiatedAssembly;
                ConfigAccessStrings = Pack.ConfigAccessStrings;
                OptionalConfigAccessStrings = Pack.OptionalConfigAccessStrings;
                DataArrays = Pack.DataArrays;
                VersionMajor = Pack.VersionMajor;
                VersionMinor = Pack.VersionMinor;
                VersionBuild = Pack.VersionBuild;
            }

            /// <summary>
            /// Same as the four-argument constructor with an empty optional list, so
            /// OptionalConfigAccessStrings is never null on this path.
            /// </summary>
            internal ConfigDefaultDeploymentPack(System.Version Version, string[] ConfigAccessStrings, byte[][] DataArrays)
                : this(Version, ConfigAccessStrings, new string[0], DataArrays)
            {
            }

            /// <summary>
            /// The fields start at 0.0.0 and the ConfigPackVersion setter only raises them, so any
            /// version above 0.0.0 is stored. Example: 2.1.5 sets major 2, minor 1, build 5. A null
            /// Version compares greater than nothing, so it sets nothing and the pack stays at
            /// 0.0.0.
            /// </summary>
            internal ConfigDefaultDeploymentPack(System.Version Version, string[] ConfigAccessStrings, string[] OptionalConfigAccessStrings, byte[][] DataArrays)
            {
                ConfigPackVersion = Version;
                this.ConfigAccessStrings = ConfigAccessStrings;
                this.OptionalConfigAccessStrings = OptionalConfigAccessStrings;
                this.DataArrays = DataArrays;
            }

            /// <summary>
            /// An empty stored path is reported as null, which GetPath and the sorting comparer
            /// then see.
            /// </summary>
            public string AssotiatedAssembly
            {
                get
                {
                    return string.IsNullOrEmpty(_AssotiatedAssembly) ? null : _AssotiatedAssembly;
                }
                internal set
                {
                    _AssotiatedAssembly = value;
                }
            }

            /// <summary>
            /// Names the outer manager class as the memento's owner type.
            /// </summary>
            public override Type MementoOwnerType
            {
                get { return typeof(ConfigurationDeploymentManagerBase); }
            }

            /// <summary>
            /// The getter rebuilds a three-part Version from the fields. The setter only moves
            /// upward: setting 1.0.0 on a pack at 2.0.0 leaves 2.0.0.
            /// </summary>
            protected System.Version ConfigPackVersion
            {
                get
                {
                    return new System.Version(VersionMajor, VersionMinor, VersionBuild);
                }

                set
                {
                    if (ConfigPackVersion.CompareTo(value) < 0)
                    {
                        VersionMajor = value.Major;
                        VersionMinor = value.Minor;
                        VersionBuild = value.Build;
                    }
                }
            }

            /// <summary>
            /// Returns an editable copy, so changes to the list do not affect the pack. It requires
            /// ConfigAccessStrings to be non-null, because Clone is called on it directly.
            /// </summary>
            protected List<String> AccessStrings
            {
                get
                {
                    return new List<String>((String[])ConfigAccessStrings.Clone());
                }
            }

            /// <summary>
            /// A null optional array gives an empty list instead of null.
            /// </summary>
            protected List<String> OptionalAccessStrings
            {
                get
                {
                    if (OptionalConfigAccessStrings != null)
                        return new List<String>((String[])OptionalConfigAccessStrings.Clone());
                    else
                        return new List<String>();
                }
            }

            /// <summary>
            /// Leaves the version at 0.0.0 and the arrays null. DeserializeOwnedData fills them in
            /// afterwards.
            /// </summary>
            public ConfigDefaultDeploymentPack()
            {
            }

            private System.Collections.Specialized.BitVector32 GetSerializationState()
            {
                System.Collections.Specialized.BitVector32 state = new System.Collections.Specialized.BitVector32();
                // Zero or negative parts are not flagged. Example: 3.0.7 writes major and build
                // only, and reading it back leaves minor at 0.
                state[HasVersionMajor] = VersionMajor > 0;
                state[HasVersionMinor] = VersionMinor > 0;
                state[HasVersionBuild] = VersionBuild > 0;

                state[HasAssotiatedAssembly] = !string.IsNullOrEmpty(_AssotiatedAssembly);
                // Null and empty optional arrays both write nothing. After reading, the field
                // keeps its current value, which is null on a fresh instance.
                state[HasOptionalAccessStrings] = OptionalConfigAccessStrings != null && OptionalConfigAccessStrings.Length != 0;
                return state;
            }


            /// <summary>
            /// Layout, in order: flag header, access strings, data array count, each data array,
            /// flagged version parts, assembly path, optional strings. DeserializeOwnedData must
            /// read exactly this order. Reordering either side breaks every existing pack file.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                System.Collections.Specialized.BitVector32 state = GetSerializationState();
                writer.WriteOptimized(state);


                writer.WriteTypedArray(ConfigAccessStrings);

                writer.WriteOptimized(DataArrays.Length);

                for (int i = 0; i < DataArrays.Length; i++)
                {
                    Byte[] data = DataArrays[i];
                    writer.Write(data);
                }

                if (state[HasVersionMajor])
                    writer.WriteOptimized(VersionMajor);
                if (state[HasVersionMinor])
                    writer.WriteOptimized(VersionMinor);
                if (state[HasVersionBuild])
                    writer.WriteOptimized(VersionBuild);

                if (state[HasAssotiatedAssembly])
                    writer.WriteOptimized(_AssotiatedAssembly);

                if (state[HasOptionalAccessStrings])
                    writer.WriteTypedArray(OptionalConfigAccessStrings);
            }

            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                // Reads the fields in the same order SerializeOwnedData writes them, using the
                // header flags to skip absent values.
                System.Collections.Specialized.BitVector32 state = reader.ReadOptimizedBitVector32();

                ConfigAccessStrings = (string[])reader.ReadTypedArray();

                int DataArrayLen = reader.ReadOptimizedInt32();
                DataArrays = new byte[DataArrayLen][];
                for (int i = 0; i < DataArrayLen; i++)
                    DataArrays[i] = reader.ReadByteArray();

                if (state[HasVersionMajor])
                    VersionMajor = reader.ReadOptimizedInt32();
                if (state[HasVersionMinor])
                    VersionMinor = reader.ReadOptimizedInt32();
                if (state[HasVersionBuild])
                    VersionBuild = reader.ReadOptimizedInt32();
                if (state[HasAssotiatedAssembly])
                    _AssotiatedAssembly = reader.ReadOptimizedString();
                // Rewrites the file name when it starts with one of two prefixes, keeping the dot
                // after the prefix. "OfficeKit.Foo.dll" becomes "OF.Foo.dll", and "Wo5.Foo.dll"
                // also becomes "OF.Foo.dll". The reader's needs_rewrite flag is set whenever the
                // name changes.
                if (_AssotiatedAssembly != null)
                {
                    bool hasToRename = false;
                    string fileName = Path.GetFileName(_AssotiatedAssembly);
                    if (fileName.StartsWith("OfficeKit."))
                    {
                        fileName = "OF" + fileName.Substring(9);
                        hasToRename = true;
                    }
                    else if (fileName.StartsWith("Wo5."))
                    {
                        fileName = "OF" + fileName.Substring(3);
                        hasToRename = true;
                    }
                    if(hasToRename)
                    {
                        // For a bare file name Path.GetDirectoryName returns an empty string, so
                        // the combined result is just the new file name.
                        _AssotiatedAssembly = Path.Combine(Path.GetDirectoryName(_AssotiatedAssembly), fileName);
                        reader.needs_rewrite = true;
                    }
                }

                // Read last because SerializeOwnedData writes it last.
                if (state[HasOptionalAccessStrings])
                    OptionalConfigAccessStrings = (string[])reader.ReadTypedArray();
            }

            /// <summary>
            /// Writes the pack to its standard location from GetPath, using the inherited
            /// SerializeToDisk(string).
            /// </summary>
            private void SerializeToDisk()
            {
                string path = GetPath();
                SerializeToDisk(path);
            }

            /// <summary>
            /// Writes a copy of this pack as the exact base pack type to its standard path and
            /// returns that path.
            /// </summary>
            protected string ConvertToConfigDefaultDeploymentPackAndWrite()
            {
                ConfigDefaultDeploymentPack temp = new ConfigDefaultDeploymentPack(this);
                temp.SerializeToDisk();
                return temp.GetPath();
            }

            /// <summary>
            /// Same as ConvertToConfigDefaultDeploymentPackAndWrite, but writes to a path the
            /// caller chooses.
            /// </summary>
            protected void ConvertToConfigDefaultDeploymentPackAndSaveAs(string path)
            {
                ConfigDefaultDeploymentPack temp = new ConfigDefaultDeploymentPack(this);
                temp.SerializeToDisk(path);
            }

            /// <summary>
            /// Example: assembly "Plugins\Foo.dll" at version 2.1.5 gives "&lt;installation
            /// base&gt;\Plugins\Foo.2_1_5.ConfigPack". A rooted assembly path replaces the base in
            /// Path.Combine. A null AssotiatedAssembly makes Path.Combine throw.
            /// </summary>
            internal string GetPath()
            {
                return Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), Path.Combine(Path.GetDirectoryName(AssotiatedAssembly), string.Format("{0}.{1}_{2}_{3}.ConfigPack", Path.GetFileNameWithoutExtension(_AssotiatedAssembly), VersionMajor, VersionMinor, VersionBuild)));
            }

            /// <summary>
            /// True when the blob at index is present. The index must be within DataArrays,
            /// otherwise the array access throws.
            /// </summary>
            protected bool CheckHasDataImp(Int32 index)
            {
                return DataArrays[index] != null;
            }

            #region IMemento-Members

            /// <summary>
            /// Yields one getter/setter pair per data slot. Copying i into index gives each lambda
            /// its own slot instead of the final loop value. The setters write into this pack's
            /// array in place.
            /// </summary>
            public override IEnumerable<Accessor> GetInternalData()
            {
                if (DataArrays != null)
                {
                    for (int i = 0; i < DataArrays.Length; i++)
                    {
                        int index = i;
                        yield return new Accessor(() => DataArrays[index], (data) => DataArrays[index] = data);
                    }
                }
            }

            /// <summary>
            /// Packs carry no nested mementos.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                yield break;
            }

            #endregion
        }

        protected ConfigurationDeploymentManagerBase()
        {
        }

        /// <summary>
        /// Scans only the given folder (not subfolders) for DLLs and builds at most one pack per
        /// assembly that declares config attributes. It appends to DeploymentPacks and returns the
        /// number added. A version conflict or a refused prompt throws and stops the whole scan.
        /// </summary>
        protected Int32 GetDeploymentPackFromAssembly(String path, List<ConfigDefaultDeploymentPack> DeploymentPacks)
        {
            Int32 result = 0;
            String[] files = Directory.GetFiles(path, "*.dll");

            for (int i = 0; i < files.Length; i++)
            {
                String file = files[i];
                List<String> configAccessStrings = new List<string>();
                List<String> optionalConfigAccessStrings = new List<string>();
                List<LITERAL<String>> accessStringsLiterals = new List<LITERAL<String>>();
                Assembly assembly = null;
                System.Version ConfigVersion = null;
                // A load or attribute failure is swallowed only if no strings were collected yet,
                // so non-.NET DLLs are skipped. A failure after collecting strings is rethrown.
                try
                {
                    assembly = AssemblyInfo.LoadAssembly(file);
                    ConfigVersion = assembly.GetName().Version;

                    object[] attribs = assembly.GetCustomAttributes(typeof(UsedConfigAttribute), true);

                    for (int j = 0; j < attribs.Length; j++)
                    {
                        UsedConfigAttribute attrib = (UsedConfigAttribute)attribs[j];
                        String AccessString = attrib.AccessString;

                        // Escapes SQL LIKE characters before translating wildcards, so the '%' and
                        // '_' introduced here are not escaped themselves. Example: "Foo.*.Bar_?"
                        // becomes "Foo.%.Bar[_]_".
                        if (HasWildCards.IsMatch(AccessString))
                        {
                            AccessString = AccessString.Replace("%", "[%]").Replace("_", "[_]").Replace('*', '%').Replace('?', '_');
                            // Optional patterns are stored wrapped in '<' and '>' and expanded
                            // later against the target database. Required patterns are expanded
                            // now against the current database, and each match becomes its own
                            // literal.
                            if (attrib is OptionalConfigAttribute)
                                optionalConfigAccessStrings.Add("<" + AccessString + ">");
                            else
                            {
                                String[] accessStrings = GetPresentStringsForPattern(AccessString);
                                for (int k = 0; k < accessStrings.Length; k++)
                                {
                                    configAccessStrings.Add(accessStrings[k]);
                                    accessStringsLiterals.Add(new LITERAL<string>(accessStrings[k]));
                                }
                            }
                        }
                        else
                        {
                            if (attrib is OptionalConfigAttribute)
                                optionalConfigAccessStrings.Add(AccessString);
                            else
                            {
                                configAccessStrings.Add(AccessString);
                                accessStringsLiterals.Add(new LITERAL<string>(AccessString));
                            }
                        }
                    }
                }
                catch
                {
                    //falsches Assembly..
                    if (configAccessStrings.Count > 0 || optionalConfigAccessStrings.Count > 0)
                        throw;
                }
                // Skips assemblies that gave no required literal and no optional string, including
                // those that failed to load before yielding any.
                if (accessStringsLiterals.Count == 0 && optionalConfigAccessStrings.Count == 0)
                    continue;
                // Tracks the highest database version among the required strings and which string
                // had it, for the version check and error messages.
                System.Version newestConfigVersion = new System.Version(0, 0, 0);
                string newestConfigAccessString = string.Empty;
                using (FastSerializableDataSet knownConfigs = GetConfigsFromDb(accessStringsLiterals.ToArray(), ConfigDeployLevel, null))
                {
                    List<Byte[]> configDataArray = new List<byte[]>();

                    for (int j = 0; j < configAccessStrings.Count; j++)
                    {
                        Byte[] configData = null;
                        System.Version actualDbConfigVersion;

                        // GetInfos returns the stored blob and version for one access string. The
                        // blob goes into configDataArray even if null, keeping it aligned with
                        // configAccessStrings.
                        GetInfos(knownConfigs, configAccessStrings[j], out configData, out actualDbConfigVersion);
                        if (actualDbConfigVersion > newestConfigVersion)
                        {
                            newestConfigVersion = actualDbConfigVersion;
                            newestConfigAccessString = configAccessStrings[j];
                        }

                        configDataArray.Add(configData);
                    }

                    VersionCompareResult CompareResult;

                    // The database's newest version is compared with the assembly version. The
                    // downgrade cases abort, as the message says the data comes from a newer
                    // assembly. Build-level differences pass. Minor or major upgrades ask the
                    // user, and reset the build to 0 if accepted.
                    CompareResult = CompareConfigVersion(newestConfigVersion, ConfigVersion);
                    switch (CompareResult)
                    {
                        case VersionCompareResult.MajorVersionDowngrade:
                        case VersionCompareResult.MinorVersionDowngrade:
                            throw new Exception("Es können keine neuen Packs erzeugt werden. Daten stammen von neuerer Assembly als der benutzen: " + assembly.FullName + " (" + newestConfigAccessString + ", Version: " + newestConfigVersion + ")");

                        case VersionCompareResult.BuildVersionDowngrade:
                        case VersionCompareResult.VersionsIdentical:
                        case VersionCompareResult.BuildVersionUpgrade:
                            break;

                        case VersionCompareResult.MinorVersionUpgrade:
                            // Any answer other than OK throws and aborts the scan. Packs already
                            // added to DeploymentPacks stay in the list.
                            if (MessageBox.Show(string.Format("Die Assembly {1} hat eine höhere Minor-Versionsnummer als die neueste zu verpackende Konfiguration.{0}Soll trotzdem verpackt werden?", Environment.NewLine, assembly.FullName), "Minor Version Upgrade!", MessageBoxButtons.OKCancel) != DialogResult.OK)
                                throw new Exception("Unwanted Version Minor Upgrade! " + newestConfigAccessString + " (Version " + newestConfigVersion + ")");
                            newestConfigVersion = new System.Version(newestConfigVersion.Major, newestConfigVersion.Minor, 0);
                            break;

                        case VersionCompareResult.MajorVersionUpgrade:
                            if (MessageBox.Show(string.Format("Die Assembly {1} hat eine höhere Major-Versionsnummer als die neueste zu verpackende Konfiguration.{0}Soll trotzdem verpackt werden?", Environment.NewLine, assembly.FullName), "Major Version Upgrade!", MessageBoxButtons.OKCancel) != DialogResult.OK)
                                throw new Exception("Unwanted Version Major Upgrade!" + newestConfigAccessString + " (Version " + newestConfigVersion + ")");
                            newestConfigVersion = new System.Version(newestConfigVersion.Major, newestConfigVersion.Minor, 0);
                            break;

                        // Any other result, NoVersionAvailable included, throws.
                        default:
                            throw new Exception("Unbekannter Fehler beim Vergleichen von ConfigVersionen");
                    }
                    // The pack takes major and minor from the assembly but build from the
                    // database. Example: assembly 3.2 with newest data 3.2.7 gives 3.2.7. Assembly
                    // 3.3 with data 3.2.7, accepted, gives 3.3.0.
                    newestConfigVersion = new System.Version(ConfigVersion.Major, ConfigVersion.Minor, newestConfigVersion.Build);
                    ConfigDefaultDeploymentPack ConfigDeploymentPack = new ConfigDefaultDeploymentPack(newestConfigVersion, configAccessStrings.ToArray(), optionalConfigAccessStrings.ToArray(), configDataArray.ToArray());
                    string StoragePath = OfficeKitHelpers.GetAssemblyStorageFolder(assembly);
                    string FileName = Path.GetFileName(file);

                    // The pack records the assembly's storage folder plus its file name.
                    // GetConfigDeploymentPacks later resolves this either as rooted or relative to
                    // the installation base.
                    ConfigDeploymentPack.AssotiatedAssembly = Path.Combine(StoragePath, FileName);
                    DeploymentPacks.Add(ConfigDeploymentPack);
                    result++;
                }
            }

            return result;
        }


        /// <summary>
        /// Creates a database manager plugin for the main database type and selected database. It
        /// returns every AccessString in TConfigAccessString that matches the LIKE pattern, passed
        /// as a query parameter.
        /// </summary>
        private string[] GetPresentStringsForPattern(string AccessString)
        {
            IPlugin dm = (IPlugin)Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", new object[] { PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase });
            IDataBaseManager bm = dm as IDataBaseManager;
            return bm.LookUpString("AccessString", "TConfigAccessString", "[AccessString] LIKE @param0", null, null, new object[] { AccessString });
        }

        /// <summary>
        /// Appends one literal per string. A null array adds nothing.
        /// </summary>
        private void GetAccessStringLiterals(string[] AccessStrings, List<LITERAL<string>> AccessStringLiterals)
        {
            if (AccessStrings == null)
                return;
            foreach (string Access in AccessStrings)
            {
                AccessStringLiterals.Add(new LITERAL<string>(Access));
            }
        }

        /// <summary>
        /// Applies all pending pack files to the selected database. The order is: find packs,
        /// expand optional patterns, sort, load the known rows, plan and apply changes in the
        /// dataset, write to the database, mark the packs done, and optionally refresh mementos. It
        /// returns true on every path that does not throw.
        /// </summary>
        protected bool RefreshDefaultConfig(ICallbackMessages InitMessages)
        {
            string basePath = OfficeKitHelpers.GetInstallationBasePath();

            // The assert stays in effect for the rest of this method's frame, covering the file
            // and database work below.
            FileIOPermission p = new FileIOPermission(FileIOPermissionAccess.AllAccess, basePath);

            try
            {
                if (Loader.PublicTrace.TraceVerbose) Trace.WriteLine("RefreshDefaultConfig: -> check file access rights", "ConfigManager");

                //permissions erlauben nur lesezugriff auf embedded ConfigFiles
                //zwecks Datenbankmanipulation jedoch mehr recht erforderlich
                p.Assert();
            }
            catch (Exception e)
            {
                if (Loader.PublicTrace.TraceError) Trace.WriteLine("RefreshDefaultConfig: #Error# checking file access rights: " + e.Message, "ConfigManager");
                throw;
            }

            if (Loader.PublicTrace.TraceVerbose)
                Trace.WriteLine("RefreshDefaultConfig: -> Checking Folders for ConfigDeployments:", "ConfigManager");
            List<ConfigDefaultDeploymentPack> ConfigDeploymentPacks = new List<ConfigDefaultDeploymentPack>();
            // checkDoneFlag is true, so packs already marked for this database are skipped. This
            // call is also where ConfigMementoRefreshNeeded gets set.
            GetConfigDeploymentPacks(basePath, ConfigDeploymentPacks, 0, true);

            // Returns before any database work, and also without the memento refresh.
            if (ConfigDeploymentPacks.Count == 0)
            {
                if (Loader.PublicTrace.TraceVerbose)
                    Trace.WriteLine("RefreshDefaultConfig: -> No ConfigDeployment Jobs found -> exit", "ConfigManager");
                return true;
            }
            if (Loader.PublicTrace.TraceVerbose)
                Trace.WriteLine("RefreshDefaultConfig: -> " + ConfigDeploymentPacks.Count + " ConfigDeployments found", "ConfigManager");


            // All required and optional access strings of all packs are gathered into one list, so
            // a single query loads every row needed.
            List<LITERAL<String>> AccessStringLiterals = new List<LITERAL<string>>();

            foreach (ConfigDefaultDeploymentPack Pack in ConfigDeploymentPacks)
            {
                GetAccessStringLiterals(Pack.ConfigAccessStrings, AccessStringLiterals);
                if (Pack.OptionalConfigAccessStrings != null)
                {
                    List<string> OptionalConfigAccessStrings = new List<string>();
                    foreach (string Access in Pack.OptionalConfigAccessStrings)
                    {
                        // Wrapped entries are expanded against the current database. Replacing the
                        // pack's optional array means the deployment loop below only sees concrete
                        // strings.
                        if (Access[0] == '<' && Access[Access.Length - 1] == '>')
                            OptionalConfigAccessStrings.AddRange(GetPresentStringsForPattern(Access.Substring(1, Access.Length - 2)));
                        else
                            OptionalConfigAccessStrings.Add(Access);
                    }
                    GetAccessStringLiterals(OptionalConfigAccessStrings.ToArray(), AccessStringLiterals);
                    Pack.OptionalConfigAccessStrings = OptionalConfigAccessStrings.ToArray();
                }
            }
            // Ascending order by assembly path, then major, minor and build, so older packs of the
            // same assembly are applied before newer ones.
            ConfigDeploymentPacks.Sort(SortConfigDeploymentPacks);

            FastSerializableDataSet KnownConfigs;
            // Loads every stored row for the gathered access strings once. All planned changes are
            // made in this dataset, which is disposed in the outer finally.
            KnownConfigs = GetGlobalConfigsFromDb(AccessStringLiterals.ToArray(), null);
            try
            {

            //Masse-Operation vorbereiten..
            foreach (DataTable table in KnownConfigs.Tables)
                table.BeginLoadData();
            // BeginLoadData suspends notifications, index upkeep and constraints during the bulk
            // changes. The finally calls EndLoadData even when planning throws.
            try
            {
                //Aktionen in diesen Sets sammeln..
                BatchCopyToNewMajorVersionInfo copyToNewMajorVersionInfo = new BatchCopyToNewMajorVersionInfo();
                BatchAddNewGlobalConfigInfo addNewGlobalConfigInfo = new BatchAddNewGlobalConfigInfo();

                foreach (ConfigDefaultDeploymentPack Pack in ConfigDeploymentPacks)
                {
                    for (int i = 0; i < Pack.ConfigAccessStrings.Length; i++)
                    {
                        string ConfigAccessString = Pack.ConfigAccessStrings[i];

                        Version ConfigVersion = new Version(Pack.VersionMajor, Pack.VersionMinor, Pack.VersionBuild);

                        DataRow[] ConfigVersions;

                        // Returns how the pack version relates to the stored rows and hands back
                        // the matching rows in ConfigVersions.
                        switch (CompareConfigVersion(KnownConfigs, ConfigAccessString, ConfigVersion, out ConfigVersions))
                        {
                            // Stored data at a higher version is left as is; downgrades only
                            // trace.
                            case VersionCompareResult.MajorVersionDowngrade:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> ignore: MajorVersionDownGrade for {0}", ConfigAccessString), "ConfigManager");
                                break;

                            case VersionCompareResult.MinorVersionDowngrade:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> ignore: MinorVersionDownGrade for {0}", ConfigAccessString), "ConfigManager");
                                break;

                            case VersionCompareResult.BuildVersionDowngrade:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> ignore: BuildVersionDownGrade for {0}", ConfigAccessString), "ConfigManager");
                                break;

                            // Before a build upgrade, inconsistent rows are backed up. Only rows
                            // that IsDeployedVersion accepts get the new blob; other rows are not
                            // touched here.
                            case VersionCompareResult.BuildVersionUpgrade:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> BuildVersionUpGrade for {0}", ConfigAccessString), "ConfigManager");
                                InitMessages.SendMessage(String.Format("Build Upgrade: {0}", ConfigAccessString));
                                if (!IsConfigDataConsistent(ConfigAccessString, ConfigVersions))
                                    BackupConfigVersions(ConfigAccessString, Pack, ConfigVersions, InitMessages);
                                foreach (DataRow val in ConfigVersions)
                                {
                                    if (IsDeployedVersion(val))
                                        UpdateToNewVersion(val, Pack.DataArrays[i], ConfigVersion.Minor, ConfigVersion.Build);
                                }
                                break;

                            // Deployed rows get the new blob. Other rows keep their data and only
                            // move to the new minor and build.
                            case VersionCompareResult.MinorVersionUpgrade:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> MinorVersionUpGrade for {0}", ConfigAccessString), "ConfigManager");
                                InitMessages.SendMessage(String.Format("Minor Upgrade: {0}", ConfigAccessString));
                                foreach (DataRow val in ConfigVersions)
                                {
                                    if (IsDeployedVersion(val))//ist Standard
                                        UpdateToNewVersion(val, Pack.DataArrays[i], ConfigVersion.Minor, ConfigVersion.Build);
                                    else
                                        UpdateToNewVersion(new DataRow[] { val }, ConfigVersion.Minor, ConfigVersion.Build);
                                }
                                break;

                            // Registers the string for the batch major copy and copies the first
                            // matching row with the new blob, so at least one row must exist.
                            case VersionCompareResult.MajorVersionUpgrade:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> MajorVersionUpGrade for {0}", ConfigAccessString), "ConfigManager");
                                InitMessages.SendMessage(String.Format("Major Upgrade: {0}", ConfigAccessString));
                                copyToNewMajorVersionInfo.Add(ConfigAccessString, ConfigVersion);
                                CopyToNewVersion(ConfigVersions[0], Pack.DataArrays[i], ConfigVersion);
                                break;

                            // No stored row: the blob is queued for BatchAddNewGlobalConfig.
                            case VersionCompareResult.NoVersionAvailable:
                                if (Loader.PublicTrace.TraceVerbose)
                                    Trace.WriteLine(string.Format("RefreshDefaultConfig: -> ADD for {0}", ConfigAccessString), "ConfigManager");
                                InitMessages.SendMessage(String.Format("Registrieren für Hinzufügen: {0}", ConfigAccessString));
                                addNewGlobalConfigInfo.Add(ConfigAccessString, Pack.DataArrays[i], ConfigVersion);
                                break;
                        }
                    }

                    // Optional strings have no blob, so their rows only get new version numbers or
                    // copies. Every path through this switch, the ignored downgrades included,
                    // registers the string exactly once in copyToNewMajorVersionInfo.
                    if (Pack.OptionalConfigAccessStrings != null)
                    {
                        for (int i = 0; i < Pack.OptionalConfigAccessStrings.Length; i++)
                        {
                            string ConfigAccessString = Pack.OptionalConfigAccessStrings[i];

                            Version ConfigVersion = new Version(Pack.VersionMajor, Pack.VersionMinor, Pack.VersionBuild);

                            DataRow[] ConfigVersions;

                            switch (CompareConfigVersion(KnownConfigs, ConfigAccessString, ConfigVersion, out ConfigVersions))
                            {
                                case VersionCompareResult.MajorVersionDowngrade:
                                    if (Loader.PublicTrace.TraceVerbose)
                                        Trace.WriteLine(string.Format("RefreshOptionalConfig: -> ignore: MajorVersionDownGrade for {0}", ConfigAccessString), "ConfigManager");
                                    break;

                                case VersionCompareResult.MinorVersionDowngrade:
                                    if (Loader.PublicTrace.TraceVerbose)
                                        Trace.WriteLine(string.Format("RefreshOptionalConfig: -> ignore: MinorVersionDownGrade for {0}", ConfigAccessString), "ConfigManager");
                                    break;

                                case VersionCompareResult.BuildVersionDowngrade:
                                    if (Loader.PublicTrace.TraceVerbose)
                                        Trace.WriteLine(string.Format("RefreshOptionalConfig: -> ignore: BuildVersionDownGrade for {0}", ConfigAccessString), "ConfigManager");
                                    break;

                                case VersionCompareResult.BuildVersionUpgrade:
                                    if (Loader.PublicTrace.TraceVerbose)
                                        Trace.WriteLine(string.Format("RefreshOptionalConfig: -> BuildVersionUpGrade for {0}", ConfigAccessString), "ConfigManager");
                                    InitMessages.SendMessage(String.Format("Build Upgrage: {0}", ConfigAccessString));
                                    UpdateToNewVersion(ConfigVersions, ConfigVersion.Minor, ConfigVersion.Build);
                                    break;

                                case VersionCompareResult.MinorVersionUpgrade:
                                    if (Loader.PublicTrace.TraceVerbose)
                                        Trace.WriteLine(string.Format("RefreshOptionalConfig: -> MinorVersionUpGrade for {0}", ConfigAccessString), "ConfigManager");
                                    InitMessages.SendMessage(String.Format("Minor Upgrage: {0}", ConfigAccessString));
                                    UpdateToNewVersion(ConfigVersions, ConfigVersion.Minor, ConfigVersion.Build);
                                    break;

                                case VersionCompareResult.MajorVersionUpgrade:
                                    if (Loader.PublicTrace.TraceVerbose)
                                        Trace.WriteLine(string.Format("RefreshOptionalConfig: -> MajorVersionUpGrade for {0}", ConfigAccessString), "ConfigManager");
                                    InitMessages.SendMessage(String.Format("Major Upgrage: {0}", ConfigAccessString));
                                    copyToNewMajorVersionInfo.Add(ConfigAccessString, ConfigVersion);
                                    CopyToNewVersion(ConfigVersions, ConfigVersion);
                                    continue;

                                case VersionCompareResult.NoVersionAvailable:
                                    copyToNewMajorVersionInfo.Add(ConfigAccessString, ConfigVersion);
                                    continue;
                            }
                            copyToNewMajorVersionInfo.Add(ConfigAccessString, ConfigVersion);
                        }
                    }
                }

                if (Loader.PublicTrace.TraceVerbose)
                    Trace.WriteLine("RefreshDefaultConfig: -> Konfigurations-Prüfung fertigstellen...", "ConfigManager");
                InitMessages.SendMessage("{0} Konfigurations-Prüfung fertigstellen...");
                // The batch steps only run when something was queued. The major copy works on the
                // first table of the dataset.
                if (copyToNewMajorVersionInfo.Count > 0)
                    BatchCopyToNewMajorVersion(KnownConfigs.Tables[0], copyToNewMajorVersionInfo);
                if (addNewGlobalConfigInfo.Count > 0)
                    BatchAddNewGlobalConfig(KnownConfigs, addNewGlobalConfigInfo);
            }
            finally
            {
                //Masse-Operation beenden
                foreach (DataTable table in KnownConfigs.Tables)
                    table.EndLoadData();
            }

            if (Loader.PublicTrace.TraceVerbose)
                Trace.WriteLine("RefreshDefaultConfig: -> Neue und geänderte Konfigurations-Daten schreiben...", "ConfigManager");
            // Runs after EndLoadData and before the dataset is disposed, so all planned changes
            // reach the database in one write.
            WriteUpdatesToDb(KnownConfigs);
            }
            finally
            {
                KnownConfigs.Dispose();
            }

            if (Loader.PublicTrace.TraceVerbose)
                Trace.WriteLine("RefreshDefaultConfig: -> Aufräumen... (Aufgaben als erledigt kennzeichnen)", "ConfigManager");
            InitMessages.SendMessage("{0} Aufräumen...");
            // Packs are marked only after the write succeeded. If anything earlier throws, they
            // stay unmarked and are found again on the next run. The done path is rebuilt from
            // each pack's assembly and version through GetPath.
            foreach (ConfigDefaultDeploymentPack Pack in ConfigDeploymentPacks)
                MarkConfigDeploymentPacksAsTreated(Pack);

            // Waits up to 10000 for pending lazy writes, so the refresh reads the data just
            // written.
            if(ConfigMementoRefreshNeeded)
            {
                DbAccessHelpers.MainDbWaitLazyWrite(10000);
                RefreshConfigMementos();
            }

            return true;
        }

        /// <summary>
        /// Re-serializes every stored config blob after UpdateInternalData, and writes back only
        /// blobs whose bytes changed, rewriting the version columns with their current values. Each
        /// row's failure is logged to RefreshConfig.err and traced, and the loop continues. An
        /// outer failure is traced and not rethrown.
        /// </summary>
        private void RefreshConfigMementos()
        {
            try
            {
                using (IDbAccessHelpers DbHelpers = DbManager.CreateMainDbAccess("DbConfigMemento Refresh"))
                {
                    bool WasOpen = DbHelpers.Open();

                    // The join adds AccessString to each row, only for the error log. The table
                    // name is set so the primary key and update target refer to TConfigData.
                    DataTable dataTable = DbHelpers.DbQueryTable("SELECT a.*, b.AccessString FROM [TConfigData] AS a JOIN [TConfigAccessString] as b ON a.ConfigAccessStringID = b.ConfigAccessStringID");
                    dataTable.TableName = "TConfigData";
                    DataColumn VersionMajor = dataTable.Columns["VersionMajor"];
                    DataColumn VersionMinor = dataTable.Columns["VersionMinor"];
                    DataColumn VersionRevision = dataTable.Columns["VersionRevision"];
                    DataColumn CAS = dataTable.Columns["AccessString"];
                    DataColumn Data = dataTable.Columns["Data"];
                    // A primary key is needed to build the WHERE clause of each row's update.
                    DataColumn ConfigDataPrimaryKey = DbManager.EnsurePrimaryKey(dataTable, false)[0];

                    // The resolver scope covers the whole deserialization loop and ends with it.
                    using (new ResolveAllAssemblies(AppDomain.CurrentDomain.BaseDirectory))
                    {
                        foreach (DataRow row in dataTable.Select())
                        {
                            Byte[] data = row[Data] as Byte[];
                            Object vm = row[VersionMajor];
                            Object vi = row[VersionMinor];
                            Object vr = row[VersionRevision];
                            if (data != null)
                            {
                                try
                                {
                                    IMemento mem = Memento.Deserializer.FromBuffer(data);
                                    if (mem != null)
                                    {
                                        Memento.UpdateInternalData((ISerializationDataNesting)mem);
                                        Byte[] newData = mem.SerializeToBuffer();

                                        // Skips the update when re-serializing gave identical
                                        // bytes, so unchanged configs cause no database write.
                                        if(!CryptingHelpers.ByteArraysEqual(data, newData))
                                            DbHelpers.UpdateData("TConfigData", "WHERE [" + dataTable.PrimaryKey[0].ColumnName + "]=" + row[ConfigDataPrimaryKey].ToString(), new String[] { Data.ColumnName, VersionMajor.ColumnName, VersionMinor.ColumnName, VersionRevision.ColumnName }, new Object[] { newData, vm, vi, vr });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ErrorHandler.WriteMessageFileToLog("RefreshConfig.err", string.Format("Fehler in dieser Config: {1} {2}.{3}.{4}{0}{5}", Environment.NewLine, row[CAS], vm, vi, vr, ErrorHandler.GetDebugInfo(ex)));
                                    Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
                                }
                            }
                        }
                    }

                    DbHelpers.Close(WasOpen);
                }
            }
            catch(Exception ex)
            {
                Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
            }
        }

        /// <summary>
        /// Writes the pack's rows for one access string to a backup file next to the pack's done
        /// file. It first sends an "#Error#" message with the access string and backup path
        /// separated by '|'. Failures are only traced, so the build upgrade continues.
        /// </summary>
        private void BackupConfigVersions(String ConfigAccessString, ConfigDefaultDeploymentPack Pack, DataRow[] ConfigVersions, ICallbackMessages InitMessages)
        {
            try
            {
                string deployFile = GetDoneFilePath(Pack.GetPath()) + ".backup";
                InitMessages.SendMessage("#Error#" + string.Format("{1}{0}{2}", '|', ConfigAccessString, deployFile));
                foreach (DataRow value in ConfigVersions)
                    SaveBackup(ConfigAccessString, deployFile, value);
            }
            catch (Exception newEx)
            {
                Trace.TraceError(ErrorHandler.GetErrorDescription(newEx));
            }
        }

        /// <summary>
        /// Consistent when every row IsDeployedVersion rejects has build 0, and the highest version
        /// over all rows equals the highest among deployed rows. Example: deployed 2.1.3 with
        /// another row at 2.1.0 is consistent, but that row at 2.1.4 is not. No rows at all gives
        /// true.
        /// </summary>
        private bool IsConfigDataConsistent(string AccessString, DataRow[] ConfigVersions)
        {
            bool result = true;

            Version deployedVersion = new Version(0, 0, 0);
            Version newestVersion = new Version(0, 0, 0);

            foreach (DataRow val in ConfigVersions)
            {
                Version ConfigDataVersion = GetVersion(val);
                if (ConfigDataVersion > deployedVersion)
                    deployedVersion = ConfigDataVersion;

                if (!IsDeployedVersion(val))
                {
                    result &= ConfigDataVersion.Build == 0;
                    continue;
                }

                if (ConfigDataVersion > newestVersion)
                    newestVersion = ConfigDataVersion;
            }
            result &= newestVersion == deployedVersion;

            return result;
        }


        /// <summary>
        /// Comparer used by RefreshDefaultConfig. String.CompareOrdinal puts a null assembly path
        /// before any other.
        /// </summary>
        private static int SortConfigDeploymentPacks(ConfigDefaultDeploymentPack left, ConfigDefaultDeploymentPack right)
        {
            int result = String.CompareOrdinal(left.AssotiatedAssembly, right.AssotiatedAssembly);
            if (result != 0)
                return result;
            result = Comparer<Int32>.Default.Compare(left.VersionMajor, right.VersionMajor);
            if (result != 0)
                return result;
            result = Comparer<Int32>.Default.Compare(left.VersionMinor, right.VersionMinor);
            if (result != 0) 
                return result;
            return Comparer<Int32>.Default.Compare(left.VersionBuild, right.VersionBuild);
        }

        /// <summary>
        /// Recursively collects valid pack files below SearchPath. A file that is not a pack, whose
        /// file-name version differs from its stored version, whose assembly is missing, or whose
        /// name does not start with the assembly's name is marked treated, so it is not read again.
        /// </summary>
        protected void GetConfigDeploymentPacks(string SearchPath, List<ConfigDefaultDeploymentPack> ConfigDeploymentPacks, int ActualSearchDepth, bool checkDoneFlag = true)
        {
            if (Loader.PublicTrace.TraceVerbose)
                Trace.WriteLine("GetConfigDeploymentPacks: -> " + SearchPath, "ConfigManager");

            string[] files = Directory.GetFiles(SearchPath, ConfigDefaultDeploymentPack.FileSearchPattern);
            foreach (string filePath in files)
            {
                // Files matching the search pattern but not this regex are ignored without being
                // marked.
                Match vMatch = ConfigDefaultDeploymentPack.DeploymentPackFileVersion.Match(filePath);
                if (vMatch.Success)
                {
                    // With checkDoneFlag false, every valid pack is returned whether or not it was
                    // applied already.
                    if (!checkDoneFlag || !IsConfigDeploymentPackTreated(filePath))
                    {
                        // The as cast yields null for a file that deserializes to another memento
                        // type, which is then marked and skipped.
                        ConfigDefaultDeploymentPack pack = Memento.Deserializer.FromDisk(filePath, false) as ConfigDefaultDeploymentPack;
                        if (pack == null)
                        {
                            MarkConfigDeploymentPacksAsTreated(filePath);
                            continue;
                        }

                        if (pack.VersionMajor != Int32.Parse(vMatch.Groups["major"].Value))
                        {
                            MarkConfigDeploymentPacksAsTreated(filePath);
                            continue;
                        }

                        if (pack.VersionMinor != Int32.Parse(vMatch.Groups["minor"].Value))
                        {
                            MarkConfigDeploymentPacksAsTreated(filePath);
                            continue;
                        }

                        if (pack.VersionBuild != Int32.Parse(vMatch.Groups["revision"].Value))
                        {
                            MarkConfigDeploymentPacksAsTreated(filePath);
                            continue;
                        }

                        // A rooted path must exist as given. Both other branches check the path
                        // relative to the installation base in the same way.
                        if (Path.IsPathRooted(pack.AssotiatedAssembly))
                        {
                            if (!File.Exists(pack.AssotiatedAssembly))
                            {
                                MarkConfigDeploymentPacksAsTreated(filePath);
                                continue;
                            }
                        }
                        else if (String.Equals(Path.GetDirectoryName(pack.AssotiatedAssembly), OfficeKitHelpers.GetSharedAssemblyStorageFolder()))
                        {
                            if (!File.Exists(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), pack.AssotiatedAssembly)))
                            {
                                MarkConfigDeploymentPacksAsTreated(filePath);
                                continue;
                            }
                        }
                        else
                        {
                            if (!File.Exists(Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), pack.AssotiatedAssembly)))
                            {
                                MarkConfigDeploymentPacksAsTreated(filePath);
                                continue;
                            }
                        }
                        // Example: assembly "Foo.dll" accepts "Foo.2_1_5.ConfigPack" but rejects
                        // "Bar.2_1_5.ConfigPack".
                        if(!Path.GetFileName(filePath).StartsWith(Path.GetFileNameWithoutExtension(pack.AssotiatedAssembly)))
                        {
                            MarkConfigDeploymentPacksAsTreated(filePath);
                            continue;
                        }
                        if (Loader.PublicTrace.TraceVerbose)
                            Trace.WriteLine(string.Format("GetConfigDeploymentPacks: -> + {0}", Path.GetFileName(filePath)), "ConfigManager");
                        ConfigDeploymentPacks.Add(pack);
                    }
                }

            }

            // Every subfolder is searched with the same done-flag setting, one level deeper.
            if (ActualSearchDepth < MaxSearchDepth)
            {
                Int32 newActualSearchDepth = ActualSearchDepth + 1;
                string[] subDirs = Directory.GetDirectories(SearchPath);
                foreach (String subDir in subDirs)
                    GetConfigDeploymentPacks(subDir, ConfigDeploymentPacks, newActualSearchDepth, checkDoneFlag);
            }
        }

        #region DoneFlag-Datei

        /// <summary>
        /// Packs under the installation base get their marker under the application data path, with
        /// the same relative layout. Example: "&lt;base&gt;\Plugins\Foo.2_1_5.ConfigPack" gives
        /// "&lt;appdata&gt;\Plugins\Foo.2_1_5.ConfigPack.done". Any other pack gets ".done" beside
        /// the file.
        /// </summary>
        private string GetDoneFilePath(string DeploymentPack)
        {
            string installationBasePath = OfficeKitHelpers.GetInstallationBasePath();
            if (DeploymentPack.StartsWith(installationBasePath))
                return DeploymentPack.Replace(installationBasePath, OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase)) + ".done";
            return DeploymentPack + ".done";
        }

        /// <summary>
        /// The bracketed name of the selected database, built on first use and kept for the rest of
        /// the process.
        /// </summary>
        private static string _DbName;
        private static string DbName
        {
            get
            {
                if(_DbName==null)
                {
                    _DbName = "[" + PrincipalAccess.SelectedDataBase+"]";
                }
                return _DbName;
            }
        }

        /// <summary>
        /// One done file can record several databases. A pack counts as treated only if its file
        /// contains this database's bracketed name as a substring. Any untreated pack sets
        /// ConfigMementoRefreshNeeded.
        /// </summary>
        private bool IsConfigDeploymentPackTreated(String DeploymentPack)
        {
            string DoneFile = GetDoneFilePath(DeploymentPack);
            if (!File.Exists(DoneFile))
            {
                ConfigMementoRefreshNeeded = true;
                return false;
            }
            bool result = File.ReadAllText(DoneFile).Contains(DbName);
            ConfigMementoRefreshNeeded |= !result;
            return result;
        }

        /// <summary>
        /// Appends this database's bracketed name to the done file, creating it if needed. The
        /// write runs through InvokeAs&lt;OFAdmin&gt; inside a FileAccessRightsSession for the
        /// file. Marking the same pack again appends the name again.
        /// </summary>
        private void MarkConfigDeploymentPacksAsTreated(String DeploymentPack)
        {
            string DoneFile = GetDoneFilePath(DeploymentPack);
            using (FileAccessRightsSession<AccessInfo<PrgDataBaseRights>>.New<OFAdmin>(DoneFile, true, false))
            {
                ImpersonatedIOExtensions.InvokeAs<OFAdmin>(delegate()
                {
                    using (StreamWriter sw = File.AppendText(DoneFile))
                    {
                        sw.Write(DbName);
                    }
                });
            }
        }
        /// <summary>
        /// Marks a pack found in memory, locating its done file through the pack's computed GetPath
        /// instead of the path it was read from.
        /// </summary>
        private void MarkConfigDeploymentPacksAsTreated(ConfigDefaultDeploymentPack DeploymentPack)
        {
            string path = DeploymentPack.GetPath();
            MarkConfigDeploymentPacksAsTreated(path);
        }

        #endregion
    }
}
