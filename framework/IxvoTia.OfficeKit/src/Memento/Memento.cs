/*
 * Mementos are saved as compressed binary and loaded back, either from files or from version-keyed
 * rows in configuration tables. On save, a BinaryFormatter gzips a WrappedMemento, which packs the
 * memento into one byte array with a fast serialization writer. MementoDeserializer reverses this
 * and keeps loads from disk in static caches keyed by path. When the type binder or the reader
 * reports a remapped type, the loaded data is written back in the current format. A static
 * needs_rewrite flag, set while deserializing and read by each loader under OptimizeLock, carries
 * that signal. Database saves that hit a blocked database can retry up to ten times, either inside
 * a background operation or on the calling thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Security;

namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Abstrakte Basis Klasse aller Memento-Klassen.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class Memento : IMemento, ISerializationDataNesting
    {                
        /// <summary>
        /// Holds deserialized instances keyed by backslash-normalized path. FromDisk fills it only
        /// when useInstanceCache is true, and from then on returns the same object for that path.
        /// CleanCache removes the entry for one path.
        /// </summary>
        protected static Dictionary<string, IMemento> InstanceMementoCache = new Dictionary<string, IMemento>();

        /// <summary>
        /// Holds gzipped serialized bytes keyed by normalized path. FromDisk checks it before
        /// opening the file, and SerializeToDisk refreshes it after writing. The stored bytes are a
        /// fresh re-serialization of the memento, not the raw file contents.
        /// </summary>
        protected static Dictionary<string, byte[]> DiskMementoCache = new Dictionary<string, byte[]>();

        /// <summary>
        /// Der Typ des Besitzers dieses Memento.
        /// </summary>
        public abstract Type MementoOwnerType { get; }

        /// <summary>
        /// Does not touch the dictionaries directly. It passes the path to a plugin instance
        /// created by the local loader under an internal name, which does the clearing.
        /// </summary>
        protected static void CleanCaches(string Path)
        {            
            Loader.GetLocalLoader().CreatePluginInstance("#Internal.CleanMementoCache", Path);
        }        
        /// <summary>
        /// The path must already be in the backslash form that FromDisk and SerializeToDisk use as
        /// a key, otherwise nothing matches. Removing a key that is absent does nothing and does
        /// not throw.
        /// </summary>
        public static void CleanCache(string Path)
        {
            DiskMementoCache.Remove(Path);
            InstanceMementoCache.Remove(Path);
        }

        /// <summary>
        /// Leert die Caches für einen Pfad über Domänengrenzen hinweg.
        /// </summary>
        [Serializable]
        public sealed class CleanCachesCrossDomainCall
        {
            /// <summary>
            /// Captured at construction. The class is [Serializable] and not marshal-by-reference,
            /// so an instance is marshaled by value and CleanCache runs against the static caches
            /// of whichever domain invokes it.
            /// </summary>
            private string Path;

            public CleanCachesCrossDomainCall(string Path)
            {
                this.Path = Path;
            }

            public void CleanCache()
            {
                Memento.CleanCache(Path);
            }
        }

        /// <summary>
        /// Nutzt Memento als OfficeKit-Konfigurationsdatei ( Speicherung in einer Datenbank).
        /// </summary>
        /// <param name="ConfigName">Der absolute Name bzw. der Name der Konfigurationsdatei</param>
        /// <param name="Level">Die Konfigurationsebene</param>
        /// <param name="AssemblyName">Die Assembly, von deren Version die Konfiguration abhängt.</param>
        /// <param name="isBackgroundThread">Bei <c>true</c> werden die Wiederholungsversuche im aufrufenden Thread ausgeführt, ansonsten in einem eigenen Vorgang.</param>
        /// <param name="useBackgroundRetry">Bei <c>true</c> wird bei blockierter Datenbank bis zu zehnmal erneut versucht zu speichern.</param> 
        public void SerializeToDbConfig(string ConfigName, DbConfigLevel Level, AssemblyName AssemblyName, bool isBackgroundThread = false, bool useBackgroundRetry = true)
        {
            // Only the Version of the assembly name is used. New rows store just its major and
            // minor parts and always set the revision to 0.
            SerializeToDbConfig(ConfigName, Level, AssemblyName.Version, isBackgroundThread, useBackgroundRetry);
        }
        /// <summary>
        /// Nutzt Memento als OfficeKit-Konfigurationsdatei ( Speicherung in einer Datenbank).
        /// </summary>
        /// <param name="ConfigName">Der absolute Name bzw. der Name der Konfigurationsdatei</param>
        /// <param name="Level">Die Konfigurationsebene</param>
        /// <param name="Version">Die Version, von der die Konfiguration abhängt.</param>
        /// <param name="isBackgroundThread">Bei <c>true</c> werden die Wiederholungsversuche im aufrufenden Thread ausgeführt, ansonsten in einem eigenen Vorgang.</param>
        /// <param name="useBackgroundRetry">Bei <c>true</c> wird bei blockierter Datenbank bis zu zehnmal erneut versucht zu speichern.</param>
        internal void SerializeToDbConfig(string ConfigName, DbConfigLevel Level, Version Version, bool isBackgroundThread = false, bool useBackgroundRetry = true)
        {
            // Keeps the exception from the first, synchronous attempt. Failures during the retries
            // are swallowed, so if every retry also fails, this first exception is the one
            // rethrown.
            System.Data.Common.DbException lastException = null;
            bool retry = false;
            try
            {
                SerializeToDbConfigImp(ConfigName, Level, Version);
            }
            catch (System.Data.Common.DbException exc)
            {
                lastException = exc;
                // Retrying happens only when the caller allows it and DbAccessHelpers classifies
                // the exception as retryable. Any other DbException is rethrown at once, and
                // exceptions that are not DbException are not caught here at all.
                if (useBackgroundRetry && DbAccessHelpers.UseRetryForDbException(exc)) retry = true;
                else throw;
            }

            // The first attempt succeeded, or was rethrown above; either way no retry is needed.
            if (!retry) return;

            if (!isBackgroundThread)
            {
                // The handler is declared before it is assigned so the anonymous method can
                // unsubscribe itself. When the operation's Result is false it throws lastException
                // from inside the event handler, so the exception reaches whoever raises
                // OperationFinished.
                EventHandler FinishedHandler = null;
                FinishedHandler = delegate(object sender, EventArgs args)
                {
                    ((OperationThread)sender).OperationFinished -= FinishedHandler;
                    if (!(bool)((OperationThread)sender).Result) throw lastException;
                };
                // Starts SerializeToDbConfigBackGround as an OperationThread operation through the
                // private delegate, passing name, level and version as arguments. The finish
                // handler is attached to the returned operation.
                OperationThread.PerformOperationNoWait("Konfiguration schreiben", "Konfiguration schreiben: " + ConfigName, TimeSpan.FromSeconds(-10), new SerializeToDbConfigBackgroundInvoker(SerializeToDbConfigBackGround), ConfigName, Level, Version).OperationFinished += FinishedHandler;
            }
            else
            {
                // Bleibt die Datenbank bei allen Versuchen blockiert, erfährt der Aufrufer es wie ohne Hintergrund-Thread.
                if (!SerializeToDbConfigBackGround(new OperationThread.FeedbackProxy("Konfiguration schreiben", "Konfiguration schreiben: " + ConfigName, TimeSpan.FromSeconds(-10)), ConfigName, Level, Version)) throw lastException;
            }
        }
        /// <summary>
        /// Its signature matches SerializeToDbConfigBackGround, so OperationThread can invoke it
        /// with a feedback object as the first argument followed by the configuration arguments.
        /// </summary>
        private delegate bool SerializeToDbConfigBackgroundInvoker(OperationThread.IOperationFeedback F, String N, DbConfigLevel L, Version V);
        /// <summary>
        /// Makes at most ten attempts, each preceded by a 250 ms pause, so waiting alone adds up to
        /// 2.5 s. It returns true on the first success and false after the tenth failure.
        /// Feedback.Finished is called on both paths.
        /// </summary>
        internal bool SerializeToDbConfigBackGround(OperationThread.IOperationFeedback Feedback, string ConfigName, DbConfigLevel Level, Version Version)
        {
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(250);
                Feedback.SendMessage(string.Format("Versuch {1}/10: Konfiguration speichern...", Environment.NewLine, i + 1), "Datenbank blockiert", KitMessageType.Doing);
                // Progress is in per-mille: attempt 1 reports 0 and attempt 10 reports 900, so the
                // loop itself never reports 1000.
                Feedback.PromilleMainProcess = 100 * i;
                try
                {
                    // Any exception from this attempt, of any type, counts as a failure and the
                    // loop moves on to the next attempt.
                    SerializeToDbConfigImp(ConfigName, Level, Version);
                    Feedback.Finished();
                    return true;
                }
                catch { }
            }            
            Feedback.Finished();
            return false;
        }
        /// <summary>
        /// With the ComputerID level it writes a file. Otherwise, inside a config access session,
        /// it loads the writable dataset for name, level and version, where table 0 holds the
        /// configuration rows. It then updates the matching version row, adds a row for a new
        /// version, or creates the key, access string and data rows for a first save, and finally
        /// persists the dataset.
        /// </summary>
        internal void SerializeToDbConfigImp(string ConfigName, DbConfigLevel Level, Version Version)
        {
            // Only the exact ComputerID value takes the file path, and then the database is not
            // touched.
            if (Level == DbConfigLevel.ComputerID)
            {
                // The file goes to the storage folder of the assembly that defines the concrete
                // memento type. SerializeToDisk also refreshes the disk cache for that path.
                SerializeToDisk(Path.Combine(Helpers.OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly), ConfigName));
                return;
            }
            using (new ConfigAccess.ConfigAccessSession())
            {
                // Serializes once up front, so every branch below stores the same bytes.
                byte[] buffer = SerializeToBuffer();
                using (SimmoTech.Utils.Data.FastSerializableDataSet config = ConfigAccess.GetWriteConfigDataSet(ConfigName, Level, Version))
                {
                    DataTable config_config = config.Tables[0];

                    // Existing rows mean this name at this level is already stored, for this
                    // version or another one.
                    if (config_config.Rows.Count > 0)//Config-Konfiguration für Version besteht
                    {
                        StringBuilder conditionString = new StringBuilder();
                        // Renders "version matches AND Backup is null" into DataTable.Select
                        // expression syntax, so the selected rows are the non-backup rows of this
                        // version.
                        new AND(ConfigAccess.GetVersionCondition(Version), new ISNULL<int>(ConfigAccess.Backup)).Render<EXPRESSION_RenderingAttribute>(conditionString, null, null);
                        DataRow[] rows = config_config.Select(conditionString.ToString());

                        if (rows.Length > 0)//Zugehörige Zeile wird gesucht und geupdatet, das gleiche für Versionsrevisionen
                        {
                            // The first match takes the new data, becomes revision 0 and has its
                            // backup marker cleared.
                            rows[0]["Data"] = buffer;
                            rows[0]["VersionRevision"] = 0;
                            rows[0]["Backup"] = DBNull.Value;
                            for (int i = 1; i < rows.Length; i++)
                            {
                                // Pushes every other match off revision 0 to a value of -1 or
                                // lower. For example, 0 becomes -1, 2 becomes -3, and -3 becomes
                                // -4.
                                rows[i]["VersionRevision"] = -1 - Math.Abs((int)rows[i]["VersionRevision"]);
                                rows[i]["Backup"] = DBNull.Value;
                            }
                        }
                        else//Versionsrelevante Zeile wird einfach als Datensatz hinzugefügt
                        {
                            // No row exists for this version, so the new row copies the key and
                            // access-string IDs from the first existing row of any version. This
                            // keeps it under the same name and level.
                            DataRow older = config_config.Rows[0];
                            DataRow newer = config_config.NewRow();

                            newer["ConfigAccessLevelKeysID"] = older["ConfigAccessLevelKeysID"];
                            newer["ConfigAccessStringID"] = older["ConfigAccessStringID"];
                            newer["ConfigAccessLevelKeysID"] = older["ConfigAccessLevelKeysID"];
                            newer["ConfigAccessLevelKeysID"] = older["ConfigAccessLevelKeysID"];

                            newer["Data"] = buffer;
                            newer["VersionMajor"] = Version.Major;
                            newer["VersionMinor"] = Version.Minor;
                            newer["VersionRevision"] = 0;
                            newer["Backup"] = DBNull.Value;
                            config_config.Rows.Add(newer);
                        }
                        // Hands the whole modified dataset to ConfigAccess to be stored.
                        ConfigAccess.SetConfigDataSet(config);
                    }
                    else//Erster Datensatz
                    {
                        // First save for this name at this level: a level-key row and an
                        // access-string row are needed before the data row can reference them.
                        DataTable keys = ConfigAccess.GetWriteAccessKeys(Level);
                        bool keysExisted;
                        object[] keyValues;

                        if (keys.Rows.Count > 0)
                        {
                            keysExisted = true;
                            keyValues = keys.Rows[0].ItemArray;
                        }
                        else
                        {
                            keyValues = ConfigAccess.GetWriteKeyObjects(Level);
                            keysExisted = false;
                        }
                        DataRow keyConfig = config.Tables["TConfigAccessLevelKeys"].Rows.Add(keyValues);
                        // A reused key row is marked Unchanged instead of Added after being copied
                        // into the dataset. Only key values newly produced by GetWriteKeyObjects
                        // stay in the Added state.
                        if (keysExisted) keyConfig.AcceptChanges();

                        // The first item of the key values must be an int holding the key ID;
                        // anything else makes this cast throw.
                        int key = (int)keyValues[0];

                        DataTable accessStrings = config.Tables["TConfigAccessString"];
                        // Looks up the access string by name. Single quotes are doubled for
                        // DataTable expression syntax, so O'Neil is matched as 'O''Neil', and a
                        // null name is looked up as the empty string.
                        DataRow[] configStrings = accessStrings.Select(string.Format("[{0}]='{1}'", "AccessString", (ConfigName ?? string.Empty).Replace("'", "''")));
                        DataRow configString;
                        if (configStrings.Length > 0) configString = configStrings[0];
                        else
                        {
                            // Eine leere Tabelle gibt kein Maximum (DBNull): die erste Zeichenkette bekommt die ID 1.
                            int maxId = accessStrings.Compute(string.Format("max({0})", "ConfigAccessStringID"), null) is int Max ? Max : 0;
                            // The new ID is one above the current maximum, so a maximum of 7 gives
                            // 8. The item order assumes the ID column comes before the string
                            // column.
                            object[] ConfigStringItems = new object[] { maxId + 1, ConfigName };
                            configString = accessStrings.Rows.Add(ConfigStringItems);
                        }
                        // Reads the ID through the first primary-key column that
                        // DbManager.EnsurePrimaryKey reports, rather than a fixed column name.
                        int ConfigString = (int)configString[DbManager.EnsurePrimaryKey(accessStrings, false)[0]];


                        // The data row links the access string and the level key, and starts this
                        // version at revision 0 with no backup.
                        DataRow newConfig = config_config.NewRow();

                        newConfig["Data"] = buffer;
                        newConfig["ConfigAccessStringID"] = ConfigString;
                        newConfig["ConfigAccessLevelKeysID"] = key;
                        newConfig["VersionMajor"] = Version.Major;
                        newConfig["VersionMinor"] = Version.Minor;
                        newConfig["VersionRevision"] = 0;
                        newConfig["Backup"] = DBNull.Value;

                        config_config.Rows.Add(newConfig);

                        ConfigAccess.SetConfigDataSet(config);
                    }
                }                
            }
        }        
        // throws SecurityException
        public void SerializeToDisk(string Path)
        {
            // Normalizes separators so the cache keys written below match the keys FromDisk looks
            // up.
            Path = Path.Replace('/', '\\');
            FileIOPermission permission = new FileIOPermission(FileIOPermissionAccess.AllAccess, Path);
            try
            {
                // Throws SecurityException when code-access security denies full file access to
                // the path. The catch only rethrows.
                permission.Demand();
            }
            catch { throw; }

            // FileMode.Create creates the file or truncates an existing one. The stream is closed
            // in finally even when serialization fails.
            FileStream Serialization = new FileStream(Path, FileMode.Create);
            try
            {
                SerializeToStream(Serialization);
                // Clears both caches for the path first, so a stale shared instance is dropped. It
                // then stores a freshly serialized buffer; this is a second serialization pass,
                // not the file bytes.
                CleanCaches(Path);
                DiskMementoCache[Path] = SerializeToBuffer();
            }
            catch (SerializationException e) { Console.WriteLine("Failed to serialize. Reason: " + e.Message); throw; }
            finally { Serialization.Close(); }
        }               

        /// <summary>
        /// Die Serialisierungs-Routine für dieses Memento.
        /// </summary>        
        public byte[] SerializeToBuffer()
        {
            // GZipStream closes this MemoryStream when it is disposed in SerializeToStream.
            // ToArray still works on a closed MemoryStream, so the bytes can be taken afterwards.
            MemoryStream Serialization = new MemoryStream();
            SerializeToStream(Serialization);

            return Serialization.ToArray();
        }

        /// <summary>
        /// Serialisiert das Memento in einem Stream (komprimiert).
        /// </summary>
        /// <param name="Serialization">Der Zielstream.</param>
        public void SerializeToStream(Stream Serialization)
        {
            // The GZipStream is created without leaveOpen, so disposing it also closes the
            // caller's target stream. The caller cannot keep writing to that stream afterwards.
            using (Stream GZipedMemento = new GZipStream(Serialization, CompressionMode.Compress))
            {
                this.FastSerializeToStream<BinaryFormatter>(GZipedMemento);
                // Closing flushes the remaining compressed data and the gzip trailer before the
                // method returns.
                GZipedMemento.Close();
            }
        }

        /// <summary>
        /// Serialisiert das Memento in einem Stream (unkomprimiert).
        /// </summary>
        /// <param name="Serialization">Der Zielstream.</param>
        protected virtual void FastSerializeToStream<Formatter>(Stream Serialization)
            where Formatter : IFormatter, new()
        {
            // The formatter sees a WrappedMemento, whose GetObjectData packs the whole memento
            // with the fast writer. Overriding this method changes what goes inside the
            // compression.
            new Formatter().Serialize(Serialization, new WrappedMemento(this));
        }

                
        /// <summary>
        /// Der Memento-Deserializer.
        /// </summary>
        [KitSingletonService]
        public sealed class MementoDeserializer : KITMarshalByRefObject
        {
            #region LocalConfigs
            private const string LocalConfigDirectory = "Plugins/LocalConfigs";
            #endregion            

            /// <summary>
            /// The constructor is internal; instances are obtained through Memento.Deserializer. As
            /// a KITMarshalByRefObject it is used by reference across domain boundaries.
            /// </summary>
            internal MementoDeserializer() { }

            /// <summary>
            /// Written by FromStreamImp. Each loader resets it to false before deserializing and
            /// reads it afterwards while holding OptimizeLock, so the value it reads belongs to its
            /// own load.
            /// </summary>
            static bool needs_rewrite = false;
            private object OptimizeLock = new object();

            /// <summary>
            /// Tries the instance cache first, and only when it is requested. Next it tries the
            /// byte cache, and last the file. After a file read, the result is re-serialized into
            /// the byte cache, so later calls deserialize a new object from memory. For example,
            /// the first call reads the disk and a second call without useInstanceCache gets a
            /// separate copy.
            /// </summary>
            public IMemento FromDisk(string Path, bool useInstanceCache = false)
            {
                Path = Path.Replace('/', '\\');
                IMemento res;
                if (!useInstanceCache || !InstanceMementoCache.TryGetValue(Path, out res))
                {
                    byte[] Data;
                    if (!DiskMementoCache.TryGetValue(Path, out Data))//Caching verhindert zuverlässig wiederholtes Lesen von Medium
                    {
                        // Passing a null crypter selects the overload that reads the file and can
                        // rewrite it in the current format.
                        res = FromDisk(Path, null);
                        DiskMementoCache[Path] = res.SerializeToBuffer();//deserialized sachen werden gecached
                    }
                    else res = FromBuffer(Data);//reserialized sachen werden genutzt

                    if (useInstanceCache) InstanceMementoCache[Path] = res;
                }

                return res;
            }

            // throws SecurityException
            public IMemento FromDisk(string Path, ICryptoTransform Crypter)
            {
                // Demands read and path-discovery permission and throws SecurityException when it
                // is denied. Deserialization errors are logged with the path and rethrown. A
                // rewrite needed by an outdated format is attempted; if it fails, that failure is
                // only logged and the loaded memento is still returned.
                FileIOPermission permission = new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.PathDiscovery, Path);
                try
                {
                    permission.Demand();
                }
                catch { throw; }

                IMemento SerMemento = null;
                lock (OptimizeLock)
                {
                    needs_rewrite = false;
                    FileStream Deserialization = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    try
                    {
                        SerMemento = FromStream(Deserialization, Crypter);
                    }
                    catch (SerializationException err)
                    {
                        ErrorHandler.WriteMessageFileToLog("MementoReadFromDisk.err", string.Format("Fehler in diesem Memento: {1}{0}{2}", Environment.NewLine, Path, ErrorHandler.GetDebugInfo(err)), 3);
                        throw;
                    }
                    finally
                    {
                        Deserialization.Close();
                    }
                    // Skipped for encrypted reads because SerializeToDisk writes only gzip without
                    // encryption, so rewriting would change the file's format.
                    if (needs_rewrite && Crypter == null)
                    {
                        try
                        {
                            using (new ResolveAllAssemblies(System.AppDomain.CurrentDomain.BaseDirectory))
                            {
                                // Upgrades nested serialized data first, so the rewritten file
                                // also carries nested mementos in the current format.
                                UpdateInternalData(SerMemento);
                            }
                            SerMemento.SerializeToDisk(Path);
                        }
                        catch (Exception e)
                        {
                            ErrorHandler.WriteMessageFileToLog("MementoOptimize.err", string.Format("Fehler in diesem Memento: {1}{0}{2}", Environment.NewLine, Path, ErrorHandler.GetDebugInfo(e)), 3);
                        }
                    }
                }
                return SerMemento;
            }
            /// <summary>
            /// Returns true when the data was written in an outdated form. The lock keeps the flag
            /// it reads tied to this particular deserialization.
            /// </summary>
            public bool FromBuffer(byte[] Buffer, out IMemento Memento)
            {
                lock (OptimizeLock)
                {
                    needs_rewrite = false;
                    Memento = this.FromBuffer(Buffer);
                    return needs_rewrite;
                }
            }
            public IMemento FromBuffer(byte[] Buffer)
            {
                return FromBuffer(Buffer, null);
            }
            public IMemento FromBuffer(byte[] Buffer, ICryptoTransform Crypter)
            {
                // A null buffer yields null rather than an exception. The stream is read-only and
                // covers the whole array.
                if (Buffer == null) return null;
                using (MemoryStream Deserialization = new MemoryStream(Buffer, 0, Buffer.Length, false, false))
                {
                    return FromStream(Deserialization, Crypter);
                }
            }

            /// <summary>
            /// Lädt das Memento aus einem Stream (komprimiert).<br/>
            /// Achtung, dabei werden die Streams nicht am Anfang positioniert.
            /// </summary>
            /// <param name="Deserialization">Der Quellstream.</param>
            public IMemento FromStream(Stream Deserialization)
            {
                // Decompresses and deserializes; disposing the GZipStream also closes the source
                // stream.
                using (Stream GZipedMemento = new GZipStream(Deserialization, CompressionMode.Decompress))
                {
                    return FromStreamImp(GZipedMemento);
                }
            }

            /// <summary>
            /// Lädt das Memento aus einem Stream (komprimiert).<br/>
            /// Achtung, dabei werden die Streams nicht am Anfang positioniert.
            /// </summary>
            /// <param name="Deserialization">Der Quellstream.</param>
            public IMemento FromStream(Stream Deserialization, ICryptoTransform Crypter)
            {
                // The bytes are gunzipped first and decrypted second, which matches data that was
                // encrypted before being compressed.
                if (Crypter == null) return FromStream(Deserialization);
                using (GZipStream dezipper = new GZipStream(Deserialization, CompressionMode.Decompress))
                {
                    using (CryptoStream dezipAndDecrypter = new CryptoStream(dezipper, Crypter, CryptoStreamMode.Read))
                    {
                        return FromStreamImp(dezipAndDecrypter);
                    }
                }
            }

            /// <summary>
            /// Nutzt Memento als OfficeKit-Konfigurationsdatei ( Laden aus einer Datenbank).
            /// </summary>
            /// <param name="ConfigPath">Der Ordner für Konfigurationen auf Computerebene.</param>
            /// <param name="ConfigName">Der absolute Name bzw. der Name der Konfigurationsdatei</param>
            public IMemento FromDbConfigs(string ConfigPath, string ConfigName, DbConfigLevel Level, AssemblyName AssemblyName)
            {
                return FromDbConfigs(ConfigPath, ConfigName, Level, AssemblyName.Version);
            }
            internal IMemento FromDbConfigs(string ConfigPath, string ConfigName, DbConfigLevel Level, Version Version)
            {
                //DBConfig or computerID configs?
                SimmoTech.Utils.Data.FastSerializableDataSet dataset;
                // Tests the ComputerID flag bitwise, so any level that contains it reads the file
                // ConfigPath plus ConfigName, with the instance cache off.
                if ((Level & DbConfigLevel.ComputerID) == DbConfigLevel.ComputerID)//Client-Konfigurationspfad, Datenbank wird ignoriert
                {
                    string Path = System.IO.Path.Combine(ConfigPath, ConfigName);
                    return FromDisk(Path);
                }
                else//Datenbankkonfiguration
                {
                    try
                    {
                        // On a read failure only the User level recovers: it loads the Global
                        // dataset and resets the user configuration. Other levels rethrow, and a
                        // failure of the Global read propagates as well.
                        dataset = ConfigAccess.GetReadConfigDataSet(ConfigName, Level, Version);
                    }
                    catch (Exception exc)
                    {
                        Trace.WriteLineIf(Loader.PublicTrace.TraceError, string.Format("#Error#{0}{1}", Environment.NewLine, IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.GetErrorDescription(exc)), "Memento.FromDbConfigs");
                        if (Level == DbConfigLevel.User)
                        {
                            //Versuche den Fehler selber zu lösen
                            dataset = ConfigAccess.GetReadConfigDataSet(ConfigName, DbConfigLevel.Global, Version);
                            ConfigAccess.ResetConfig(ConfigPath, ConfigName, Level, Version);

                            Trace.WriteLineIf(Loader.PublicTrace.TraceError, "#Error# Solved loading global version{0}{1}", "Memento.FromDbConfigs");
                        }
                        else throw;
                    }
                }
                // The dataset is disposed once a row has been chosen and deserialized.
                using (dataset)
                {
                    return this.FromDbConfigs(ConfigName, dataset, Level == DbConfigLevel.CompanyKey);
                }

            }
            /// <summary>
            /// Nutzt Memento als OfficeKit-Konfigurationsdatei ( Laden aus einer Datenbank).
            /// </summary>
            /// <param name="ConfigName">Der absolute Name bzw. der Name der Konfigurationsdatei</param>
            /// <param name="ConfigDataSet">Das für ConfigName zu benutzende Datenset (Speicherung in einer Datenbank).</param>
            public IMemento FromDbConfigs(string ConfigName, SimmoTech.Utils.Data.FastSerializableDataSet ConfigDataSet, bool isCompanyKeyLevel = false)
            {
                // Adds two computed columns through parent relations: Sorting takes the level
                // key's SecurityLevel and BatchFilter takes the AccessString. If a column with one
                // of these names already exists, Add throws before the try block is entered.
                DataTable Version_Config = ConfigDataSet.Tables[0];
                DataColumn sorting = Version_Config.Columns.Add("Sorting", typeof(int), string.Format("Parent({0}).{1}", "TConfigData_TConfigAccessLevelKeys", "SecurityLevel"));
                DataColumn batchFilter = Version_Config.Columns.Add("BatchFilter", typeof(string), string.Format("Parent({0}).{1}", "TConfigData_TConfigAccessString", "AccessString"));

                try
                {
                    IEnumerable<DataRow> rows;
                    if (!isCompanyKeyLevel)
                    {
                        // Orders rows by newest major, then newest minor, then highest security
                        // level. For rows (2.1, level 1), (2.1, level 3) and (1.9, level 5), the
                        // row 2.1 with level 3 is tried first.
                        string sort = string.Format("[{0}] DESC, [{1}] DESC, [Sorting] DESC", "VersionMajor", "VersionMinor");
                        rows = Version_Config.Select(null, sort);
                    }
                    else
                    {
                        // Groups rows by major.minor, newest group first. Within a group, OrderBy
                        // on the bool puts rows whose company key hash differs from the empty hash
                        // (false) ahead of empty-key rows (true), then orders by Sorting
                        // descending.
                        DataColumn colMaj = Version_Config.Columns["VersionMajor"];
                        DataColumn colMin = Version_Config.Columns["VersionMinor"];
                        DataColumn companyKey = Version_Config.Columns.Add("CompKey", typeof(byte[]), string.Format("Parent({0}).{1}", "TConfigData_TConfigAccessLevelKeys", "CompanyKeyHash"));
                        byte[] hash = ConfigAccess.EmptyCompanyKeyHash;
                        rows = Version_Config.Rows.Cast<DataRow>()
                            .GroupBy(row => new System.Version((int)row[colMaj], (int)row[colMin], 0))
                            .OrderByDescending(group => group.Key)
                            .SelectMany(group => group
                                .OrderBy(row => CryptingHelpers.ByteArraysEqual(hash, row[companyKey] as byte[]))
                                .ThenByDescending(row => row[sorting]));
                    }

                    // Rows that fail to deserialize are logged and skipped, and the first row that
                    // deserializes is returned. When its data is outdated, the row is
                    // re-serialized and the whole dataset is saved, and a failed save is only
                    // logged. If no row works, the result is null.
                    foreach (DataRow row in rows)
                    {
                        IMemento ret;
                        lock (OptimizeLock)
                        {
                            needs_rewrite = false;
                            try
                            {
                                ret = this.FromBuffer((byte[])row["Data"]);
                            }
                            catch (Exception e)
                            {
                                ErrorHandler.WriteMessageFileToLog("MementoFromDbConfig.err", string.Format("Fehler in diesem Memento: {1}{0}{2}", Environment.NewLine, ConfigName, ErrorHandler.GetDebugInfo(e)), 3);
                                // Only a forced shutdown stops the search; the outer catch
                                // rethrows it too, while it turns any other escaping exception
                                // into null.
                                if (e is ErrorHandler.ForceShutDownException) throw;
                                continue;
                            }
                            if (needs_rewrite)
                            {
                                try
                                {
                                    row["Data"] = ret.SerializeToBuffer();
                                    ConfigAccess.SetConfigDataSet(ConfigDataSet);
                                }
                                catch (Exception e)
                                {
                                    ErrorHandler.WriteMessageFileToLog("MementoOptimize.err", string.Format("Fehler in diesem Memento: {1}{0}{2}", Environment.NewLine, ConfigName, ErrorHandler.GetDebugInfo(e)), 3);
                                    if (e is ErrorHandler.ForceShutDownException) throw;
                                }
                            }
                        }
                        return ret;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    if (e is ErrorHandler.ForceShutDownException) throw;
                    return null;
                }
                finally
                {
                    // Removes the helper columns whether the search returns, fails or throws, so
                    // the dataset is left with its original columns.
                    Version_Config.Columns.Remove(sorting);
                    Version_Config.Columns.Remove(batchFilter);
                }
            }

           /// <summary>
           /// Each call uses a new binder, so its remapped flag covers only this stream. A wrapped
           /// memento needs a rewrite when the reader or the binder reports one; a bare IMemento
           /// depends on the binder alone. Any other object type fails the cast.
           /// </summary>
           private IMemento FromStreamImp(Stream Deserialization)
           {
               IFormatter f = new BinaryFormatter();
               var binder = new Wo5DeserializationBinder();               
               f.Binder = binder;
               try
               {
                   object o = f.Deserialize(Deserialization);
                   if (o is WrappedMemento)
                   {
                       // Monitor locks are reentrant, so callers that already hold OptimizeLock
                       // can reach this without deadlocking.
                       lock (OptimizeLock)
                       {
                           needs_rewrite = ((WrappedMemento)o).needs_rewrite | binder.remapped;
                       }
                       return ((WrappedMemento)o).Memento;
                   }
                   else
                   {
                       lock (OptimizeLock)
                       {
                           needs_rewrite = binder.remapped;
                       }
                       return (IMemento)o;
                   }
               }
               catch (Exception exc)
               {
                   if(Debugger.IsAttached) Debugger.Break();
                   // Unwraps a forced shutdown thrown inside a deserialization constructor, so
                   // callers' "is ForceShutDownException" checks match it.
                   if (exc is System.Reflection.TargetInvocationException && exc.InnerException is ErrorHandler.ForceShutDownException) throw exc.InnerException;
                   throw;
               }
           }
        
        }       
        
        #region Convenience
        /// <summary>
        /// Liefert alle Accessoren dieses Memento.
        /// </summary>
        /// <returns>Die Accessoren.</returns>
        public abstract IEnumerable<Accessor> GetInternalData();

        /// <summary>
        /// Liefert alle Accessoren geschachtelter Mementos dieses Memento.
        /// </summary>
        /// <returns>Die Accessoren.</returns>
        public abstract IEnumerable<NestedDataGetter> GetNestedData();
        #endregion

        /// <summary>
        /// Gibt den Deserializer.
        /// </summary>
        static MementoDeserializer _Deserializer = null;
        /// <summary>
        /// Created on first access and then reused for every later call.
        /// </summary>
        public static MementoDeserializer Deserializer { get { return _Deserializer != null ? _Deserializer : (_Deserializer = new MementoDeserializer()); } }
        
        /// <summary>
        /// Zugriffsklasse auf einen untereinander austauschbaren Datensatz für Mementos.
        /// </summary>
        public sealed class Accessor
        {
            /// <summary>
            /// Getter-Delegate
            /// </summary>
            public delegate byte[] gdel();
            /// <summary>
            /// Setter-Delegate
            /// </summary>
            public delegate void sdel(byte[] data);

            /// <summary>
            /// Konstruktor.
            /// </summary>
            /// <param name="getter">Getter - Methode</param>
            /// <param name="setter">Setter - Methode</param>
            public Accessor(gdel getter, sdel setter)
            {
                // Pairs a getter and a setter over a byte array holding a nested serialized
                // memento, which UpdateInternalData reads, upgrades and writes back.
                this.get = getter;
                this.set = setter;
            }

            internal gdel get { get; private set; }
            internal sdel set { get; private set; }
        }        
        /// <summary>
        /// Rekursiv wird der Tiefe nach durch alle Internen Datensätze iteriert.
        /// </summary>
        /// <param name="nestedDataOwner">Das Element</param>
        public static void UpdateInternalData(ISerializationDataNesting nestedDataOwner)
        {
            // Goes depth first. Each non-empty internal blob is deserialized, upgraded
            // recursively, re-serialized and stored back through its setter. A failing blob is
            // traced and left unchanged, and null or empty blobs are skipped.
            foreach (Accessor Internal_Memento in nestedDataOwner.GetInternalData())
            {
                byte[] Data = Internal_Memento.get();
                if (Data != null && Data.Length > 0)
                {
                    try
                    {
                        IMemento SerMemento = Deserializer.FromBuffer(Data);
                        UpdateInternalData(SerMemento);
                        Data = SerMemento.SerializeToBuffer();
                        Internal_Memento.set(Data);
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError(ErrorHandler.GetDebugInfo(e));
                    }
                }
            }

            // Recurses only into nested objects that implement ISerializationDataNesting; other
            // returned values are ignored.
            foreach (NestedDataGetter Accessor in nestedDataOwner.GetNestedData())
            {
                object o = Accessor();
                if (o is ISerializationDataNesting)
                {
                    UpdateInternalData((ISerializationDataNesting)o);
                }
            }
        }
    }

    /// <summary>
    /// Delegates each type lookup to the serialization reader's name binding.
    /// </summary>
    internal sealed class Wo5DeserializationBinder : SerializationBinder
    {
        public bool remapped { get; private set; }
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type ret;
            // OR-accumulates the result, so once any type has been remapped the flag stays true
            // for the rest of this binder's lifetime.
            remapped |= SimmoTech.Utils.Serialization.SerializationReader.BindSerializedTypeFromName(true, string.Format("{0}, {1}", typeName, assemblyName), out ret);
            return ret;
        }
    }        

    /// <summary>
    /// Ein Memento ohne interne Daten.
    /// </summary>
    [Serializable]
    public abstract class NoInternalDataMemento : Memento
    {
        /// <summary>
        /// Liefert alle Accessoren dieses Memento.
        /// </summary>
        /// <returns>Die Accessoren.</returns>
        public sealed override IEnumerable<Accessor> GetInternalData()
        {
            // An empty sequence, so UpdateInternalData's first loop does nothing for these
            // mementos.
            yield break;
        }
    }

    /// <summary>
    /// Ein Memento ohne interne Daten und ohne geschachtelte Mementos.
    /// </summary>
    [Serializable]
    public abstract class NeitherNestedNorInternalDataMemento : NoInternalDataMemento
    {
        /// <summary>
        /// Liefert alle Accessoren geschachtelter Mementos dieses Memento.
        /// </summary>
        /// <returns>Die Accessoren.</returns>
        public override IEnumerable<NestedDataGetter> GetNestedData()
        {
            // Not sealed, unlike GetInternalData in the base class, so derived classes may still
            // return nested data.
            yield break;
        }
    }        

    /// <summary>
    /// Ein Memento-Wrapper, zur erfolgreichen Serialisierung von Mementos direkt als ISerializable.
    /// </summary>
    [Serializable]
    public sealed class WrappedMemento : ISerializable
    {
        /// <summary>
        /// Never null after the public constructor; the deserialization constructor fills it from
        /// the reader.
        /// </summary>
        private Memento memento;
        /// <summary>
        /// Set only when the wrapper is deserialized, copied from the reader's flag; FromStreamImp
        /// combines it with the binder's result.
        /// </summary>
        internal bool needs_rewrite;

        #region Conversion

        /// <summary>
        /// A null wrapper throws NullReferenceException here, because the property is read on it.
        /// </summary>
        public static implicit operator Memento(WrappedMemento wrappedMemento)
        {
            return wrappedMemento.Memento;
        }
        /// <summary>
        /// A null memento throws ArgumentNullException, coming from the constructor.
        /// </summary>
        public static implicit operator WrappedMemento(Memento memento)
        {
            return new WrappedMemento(memento);
        }

        #endregion

        /// <summary>
        /// Erzeugt einen neuen Wrapper.
        /// </summary>
        /// <param name="memento">Das zu wrappende Memento.</param>
        public WrappedMemento(Memento memento)
        {
            if (memento == null) throw new ArgumentNullException("memento");
            this.memento = memento;
        }

        /// <summary>
        /// Dem gegebene Memento.
        /// </summary>
        public Memento Memento
        {
            get
            {
                return memento;
            }
        }

        /// <summary>
        /// Reads the single byte array stored under "_" and rebuilds the memento from it. A payload
        /// that is not a Memento fails the cast with InvalidCastException.
        /// </summary>
        private WrappedMemento(SerializationInfo info, StreamingContext context)
        {
            using (SimmoTech.Utils.Serialization.SerializationReader reader = new SimmoTech.Utils.Serialization.SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
            {
                memento = (Memento)reader.ReadObject();
                needs_rewrite = reader.needs_rewrite;
            }
        }

        /// <summary>
        /// Serialisierungsroutine.
        /// </summary>
        /// <param name="info">Serialisierungsinformationen.</param>
        /// <param name="context">Serialisierungskontext.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the whole memento as one byte array under "_". This key must match the one
            // the deserialization constructor reads.
            using (SimmoTech.Utils.Serialization.SerializationWriter writer = new SimmoTech.Utils.Serialization.SerializationWriter())
            {
                writer.WriteObject(memento);
                info.AddValue("_", writer.ToArray());
            }
        }
    }
}
