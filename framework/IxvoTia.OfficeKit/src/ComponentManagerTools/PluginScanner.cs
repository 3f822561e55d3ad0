/*
 * Finds plugin assemblies by loading every top-level DLL of a folder through a remote loader that
 * runs in a separate AppDomain. It skips files listed in that folder's PluginScan.ignore file and,
 * with the user's consent, adds files that fail to load to that list. The framework-wide scan
 * covers every subfolder of the installation's Plugins folder, and its result is stored in a
 * compressed cache that is only reused for the same installation base path. AddPluginsToFramework
 * then registers each plugin host by its creation id in a locked dictionary, and that dictionary
 * serves FindPluginHostInfo, GetPluginCreationIds and GetMenuEntriesImpl. Those lookups only find
 * plugins that were registered before they run.
 */
namespace IxvoTia.OfficeKit.ComponentManagerTools
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    internal class PluginScanner : IPluginScannerAccess
    {
        private readonly IComponentManagerToolAccess ME;
        /// <summary>
        /// Maps each plugin creation id to its host info. Every read and write locks on this
        /// dictionary, because registration and the lookups can happen from different callers.
        /// </summary>
        private readonly Dictionary<string, IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo> PluginCreationIdToPluginHostInfo = new Dictionary<string, IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo>();
        /// <summary>
        /// This marker is stored as the value for entries added during a scan. Only dictionary keys
        /// are written back to the file, so the marker itself never reaches disk.
        /// </summary>
        private const string cNewIgnoreEntry = "#neu";

        public PluginScanner(IComponentManagerToolAccess ME)
        {
            this.ME = ME;
        }

        /// <summary>
        /// Creates a temporary domain for one folder and unloads it in the finally block even if
        /// the scan throws. The final message then reports 0 found.
        /// </summary>
        internal List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> CheckFolderForPlugins(string PluginFolderPath)
        {
            AppDomain domain = ME.ADC.CreatePluginDomain("IndividualPluginSearch");
            domain.DoCallBack(ErrorHandling.ApplicationErrorHandling.AddThreadErrorHandler);

            IxvoTia.OfficeKit.RemoteLoader.IRemoteLoader RemoteLoader = IxvoTia.OfficeKit.RemoteLoader.Loader.GetRemoteLoader(domain, Data.ServerDbHelpers.SetDbServerAccess);

            List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> FoundAssemblies = null;
            ME.OnInitMessage("Plugins suchen: " + Path.GetFileName(PluginFolderPath));
            try
            {
                FoundAssemblies = CheckFolderForPlugins(PluginFolderPath, RemoteLoader);
            }
            finally
            {
                IxvoTia.OfficeKit.RemoteLoader.Loader.UnregisterRemoteLoader(domain);
                AppDomain.Unload(domain);
                ME.OnInitMessage("Plugins gefunden: " + (FoundAssemblies == null ? 0 : FoundAssemblies.Count));
            }

            return FoundAssemblies;
        }

        /// <summary>
        /// Uses the loader of an existing session and leaves its domain loaded, so the caller
        /// decides when the domain is unloaded.
        /// </summary>
        internal List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> CheckFolderForPlugins(ScanDomainSession session, string PluginFolderPath)
        {
            var RemoteLoader = session.RemoteLoader;
            List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> FoundAssemblies = null;
            ME.OnInitMessage("Plugins suchen: " + Path.GetFileName(PluginFolderPath));
            try
            {
                FoundAssemblies = CheckFolderForPlugins(PluginFolderPath, RemoteLoader);
            }
            finally
            {
                ME.OnInitMessage("Plugins gefunden: " + (FoundAssemblies == null ? 0 : FoundAssemblies.Count));
            }

            return FoundAssemblies;
        }

        /// <summary>
        /// Core scan shared by both overloads. It returns every assembly that loaded, and for each
        /// failure it either stops the whole scan or ignores that file from then on, depending on
        /// the user's answer.
        /// </summary>
        private static List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> CheckFolderForPlugins(string PluginFolderPath, IxvoTia.OfficeKit.RemoteLoader.IRemoteLoader RemoteLoader)
        {
            if (RemoteLoader == null)
            {
                throw new ArgumentNullException(nameof(RemoteLoader));
            }
            // Only DLLs directly inside the folder are considered, never those in its subfolders.
            string[] Assemblies = Directory.GetFiles(PluginFolderPath,
                            "*.dll",
                            SearchOption.TopDirectoryOnly
                );
            string IgnoreFilePath = Path.Combine(PluginFolderPath, "PluginScan.ignore");
            Dictionary<string, string> IgnoreEntries = null;
            if (File.Exists(IgnoreFilePath))
            {
                // An ignore entry is any line whose first character is a letter or digit, so lines
                // starting with '#' or with whitespace are skipped. Entries are trimmed and
                // lower-cased so that they match the lower-cased file names checked below.
                IgnoreEntries = File.ReadAllLines(IgnoreFilePath).Where(line => !string.IsNullOrWhiteSpace(line) && char.IsLetterOrDigit(line[0])).Select(file => file.Trim().ToLower()).ToDictionary(file => file, file => file);
            } else
            {
                IgnoreEntries = new Dictionary<string, string>();
            }

            List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> AssembliesFound = new List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo>();
            bool ignoreEntriesAdded = false;
            // Files starting with "Wo5.", "OF." or "OfficeKit." are always loaded, even if they
            // are listed in the ignore file. PLINQ runs the loads in parallel and does not keep
            // file order. Each exception is caught per file, so one bad DLL does not stop the
            // others.
            var tfFoundAssemblies = Assemblies.AsParallel().Where(ap => !IgnoreEntries.ContainsKey(Path.GetFileName(ap).ToLower()) || Regex.IsMatch( Path.GetFileName(ap), "^(Wo5|OF|OfficeKit)\\." )).Select(ap => {
                Exception loadException = null;
                IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo AI = null;
                try
                {
                    AI = RemoteLoader.Load(ap);
                }
                catch (Exception ex)
                {
                    loadException = ex;
                }
                return new { ap, AI, ex = loadException };
            }).ToArray();
            AssembliesFound.AddRange(tfFoundAssemblies.Where(a => a.AI != null).Select(a => a.AI));
            // A dialog is shown for each failed file. Cancel throws a fatal exception, which ends
            // the scan and skips writing the ignore file. Any other answer marks the file to be
            // ignored.
            foreach (var tfErrorAssembly in tfFoundAssemblies.Where(a => a.AI == null || a.ex != null ) )
            {
                Trace.TraceError(ErrorHandling.ErrorHandler.GetDebugInfo(tfErrorAssembly.ex));
                var result = ErrorHandling.ErrorHandler.ShowError($"Plugins in{Environment.NewLine}{tfErrorAssembly.ap}{Environment.NewLine}sind Aufgrund des folgenden Fehlers nicht verfügbar:{Environment.NewLine}{tfErrorAssembly.ex.Message}{Environment.NewLine}Es wird versucht mit den verbleibenden Komponenten zu starten.", "WO5 PluginScanner Fehler");
                if (result == ErrorHandling.ErrorHandler.ErrorHandlingResults.Cancel)
                {
                    throw new ErrorHandling.ErrorHandler.FatalPluginErrorException(tfErrorAssembly.ex);
                } else
                {
                    ignoreEntriesAdded = true;
                    // The key is lower-cased, matching the keys read from the file.
                    IgnoreEntries[Path.GetFileName(tfErrorAssembly.ap).ToLower()] = cNewIgnoreEntry;
                }
            }
            // weiter geht's nur, wenn wir Administratorrechte haben
            if (ignoreEntriesAdded && Security.FrameworkSecurityHelper.IsWindowsAdministrator()) {
                // The file is rewritten from the dictionary keys only. For example, an original
                // file with "# comment" and "a.dll", plus a failing "B.dll", becomes the two lines
                // "a.dll" and "b.dll". Write errors are swallowed.
                try {
                    File.WriteAllLines(IgnoreFilePath, IgnoreEntries.Select(kv => kv.Key));
                    // A copy is logged under the relative path, with each run of slashes or
                    // backslashes turned into a dot, so "Plugins\X\PluginScan.ignore" becomes
                    // "Plugins.X.PluginScan.ignore".
                    ErrorHandling.ErrorHandler.WriteMessageFileToLog(Regex.Replace(Helpers.OfficeKitHelpers.TryGetRelativePath(Path.Combine(PluginFolderPath, "PluginScan.ignore")), "[\\\\/]+", "."), File.ReadAllText(IgnoreFilePath));
                } catch {
                }
            }

            return AssembliesFound;
        }

        /// <summary>
        /// Registers every plugin host of one assembly. If TryAsRequiredComponent is set, or the
        /// assembly sits in the required-components folder, each host must be signed. The first
        /// unsigned host stops the method, so that host and every later one are not registered,
        /// while earlier hosts stay registered.
        /// </summary>
        internal void AddPluginsToFramework(IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo AI, bool TryAsRequiredComponent )
        {
            if (AI.PluginInfo != null && AI.PluginInfo.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                string path = null;
                foreach (IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo phi in AI.PluginInfo)
                {
                    if (path == null) {
                        // The folder is taken from the first host only and then used for every
                        // host of this assembly.
                        path = Path.GetDirectoryName(phi.AssemblyPath);
                    }
                    if (TryAsRequiredComponent || IsRequiredComponentsFolder(path))
                    {
                        if (phi.IsSignedWithSaveKey)
                        {
                            phi.PutInRequiredComponents = true;
                        }
                        else
                        {
                            ME.OnInitMessage(string.Format("Plugins ausgeschlossen: {1}", Environment.NewLine, phi.AssemblyPath));
                            // Pauses for one second after the exclusion message before returning.
                            System.Threading.Thread.Sleep(1000);
                            return;
                        }
                    }
                    string PluginCreationId = phi.InitInfo.PluginCreationId;
                    sb.AppendFormat("Plugin: {2}.", Environment.NewLine, phi.AssemblyPath, PluginCreationId);
                    ME.OnInitMessage(sb.ToString());
                    sb.Length = 0;
                    lock (PluginCreationIdToPluginHostInfo)
                    {
                        // The same creation id registered again with equal host info is ignored,
                        // while different host info under an existing id throws.
                        if (PluginCreationIdToPluginHostInfo.TryGetValue(PluginCreationId, out IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo phExists))
                        {
                            if (!phExists.Equals(phi))
                            {
                                throw new InvalidProgramException("Unterschiedliche Assemblies registrieren sich als Plugin " + PluginCreationId + ": " + Environment.NewLine + phi.ToString() + Environment.NewLine + phExists?.ToString());
                            }
                        }
                        else
                        {
                            PluginCreationIdToPluginHostInfo.Add(PluginCreationId, phi);
                        }
                    }
                }
            }
            else
            {
                ME.OnInitMessage(string.Format("Keine Plugins in {0}.", AI.AssemblyName));
            }
        }

        private static bool IsRequiredComponentsFolder(string path)
        {
            // Strips a "file:\" prefix from URI-style locations. DirectoryInfo.Equals compares
            // references, so the full paths are compared instead, ignoring case.
            if (path.StartsWith("file"))
            {
                // file:\\....
                path = path.Substring("file:\\".Length);
            }
            DirectoryInfo di = new DirectoryInfo(path);

            DirectoryInfo diReq = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins\\KIT_Required"));
            // Trailing separators are trimmed from both sides, so "...\Plugins\KIT_Required\" and
            // "...\plugins\kit_required" count as the same folder.
            return string.Equals(diReq.FullName.TrimEnd('\\', '/'), di.FullName.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses the cache if it is valid. Otherwise it scans each immediate subfolder of the
        /// Plugins folder in one shared domain and stores the result.
        /// </summary>
        internal List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> CheckAllFrameworkFoldersForPlugins()
        {
            List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> AssemblyInfos = new List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo>();

            if (!HasCachedAssemblyInfos(AssemblyInfos))
            {
                AppDomain domain = ME.ADC.CreatePluginDomain("FrameworkPluginSearch");
                domain.DoCallBack(ErrorHandling.ApplicationErrorHandling.AddThreadErrorHandler);
                IxvoTia.OfficeKit.RemoteLoader.IRemoteLoader RemoteLoader = IxvoTia.OfficeKit.RemoteLoader.Loader.GetRemoteLoader(domain, Data.ServerDbHelpers.SetDbServerAccess);

                try
                {
                    string FolderPath = Path.Combine(Helpers.OfficeKitHelpers.GetInstallationBasePath(), "Plugins");
                    if (!Directory.Exists(FolderPath))
                    {
                        // The finally block below still unloads the domain when this throws.
                        throw new DirectoryNotFoundException(String.Format("Ungültige Dateistruktur.{0}Verzeichnis nicht vorhanden:{0}{1}", Environment.NewLine, FolderPath));
                    }

                    // DLLs placed directly in Plugins are not scanned, only those in its
                    // subfolders.
                    foreach (string sp in Directory.GetDirectories(FolderPath))
                    {
                        // Alle Plug-Ins sammeln
                        List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> SubFolderAssemblies = CheckFolderForPlugins(sp, RemoteLoader);
                        AssemblyInfos.AddRange(SubFolderAssemblies);
                    }
                }
                finally
                {
                    IxvoTia.OfficeKit.RemoteLoader.Loader.UnregisterRemoteLoader(domain);
                    AppDomain.Unload(domain);
                }

                // in Cache speichern
                StoreAssemblyInfosToCache(AssemblyInfos);
            }

            return AssemblyInfos;
        }

        /// <summary>
        /// The cache file sits in the application data folder of the program section.
        /// </summary>
        private static string PluginsCachePath { get { return Path.Combine(Helpers.OfficeKitHelpers.GetApplicationDataPath(IxvoTia.Wo5.Constants.Wo5Consts.PrgSectionBase), "Plugins.cache"); } }
        /// <summary>
        /// Ermittelt, ob ein Cache mit Plugin-Info hinterlegt ist, der für die aktuell
        /// verwendete Konfiguration gültig ist.
        /// </summary>
        /// <param name="AssemblyInfos">Die im Cache befindlichen Plugin-Informationen</param>
        /// <returns>true, falls der Cache die AssemblyInfos enthält, ansonsten false.</returns>
        private static bool HasCachedAssemblyInfos(List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> AssemblyInfos)
        {
            // + [1.0.25.3]During Drag And Drop the ControlKey is pressed
            if (Control.ModifierKeys == Keys.None)
            {
                // Holding any modifier key bypasses the cache, which forces a full rescan that
                // then overwrites the cache file.
                string PluginsCachePath = PluginScanner.PluginsCachePath;
                if (Remoting.Helpers.ImpersonatedIO.File<Remoting.Helpers.ImpersonatedIO.OFAdmin>.Exists(PluginsCachePath))
                {
                    try
                    {
                        // The cache is a compressed stream holding the installation base path
                        // followed by the assembly list. This order must match
                        // StoreAssemblyInfosToCache.
                        using (SimmoTech.Utils.Serialization.SerializationReader sd = new SimmoTech.Utils.Serialization.SerializationReader(Helpers.OfficeKitHelpers.TempDecompress(Remoting.Helpers.ImpersonatedIO.File<Remoting.Helpers.ImpersonatedIO.OFAdmin>.ReadAllBytes(PluginsCachePath))))
                        {
                            string InstallationBasePath = sd.ReadOptimizedString();
                            // String.Equals für korrekte Ermittlung bei InstallationBasePath = string.Empty
                            if (String.Equals(Helpers.OfficeKitHelpers.GetInstallationBasePath(), InstallationBasePath))
                            {
                                AssemblyInfos.AddRange(sd.ReadList<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo>());
                                if (AssemblyInfos.Count > 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any read or decompression error removes partially read entries, so the
                        // caller starts its scan with an empty list.
                        AssemblyInfos.Clear();
                    }
                }
            }
            return false;
        }

        private static void StoreAssemblyInfosToCache(List<IxvoTia.OfficeKit.RemoteLoader.AssemblyInfo> AssemblyInfos)
        {
            // The write runs under the administrative identity into the file given by the access
            // session, which is disposed afterwards.
            using(var S = Helpers.FileAccessRightsSession<Helpers.AccessInfo<Helpers.PrgDataBaseRights>>.New<Remoting.Helpers.ImpersonatedIO.OFAdmin>(PluginsCachePath, true, true, null)) {
                try {
                    Remoting.Helpers.ImpersonatedIO.ImpersonatedIOExtensions.InvokeAs<Remoting.Helpers.ImpersonatedIO.OFAdmin>(() => 
                    {
                        using (SimmoTech.Utils.Serialization.SerializationWriter sd = new SimmoTech.Utils.Serialization.SerializationWriter())
                        {
                            // The path is written before the list, matching the read order in
                            // HasCachedAssemblyInfos.
                            sd.WriteOptimized(Helpers.OfficeKitHelpers.GetInstallationBasePath());
                            sd.Write(AssemblyInfos);

                            File.WriteAllBytes(S.File, Helpers.OfficeKitHelpers.TempCompress(sd.ToArray()));
                        }
                    });
                }

                catch (Exception )
                {
                    throw;
                }
            }
        }

        #region Interface IPluginScannerAccess Members

        IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo IPluginScannerAccess.FindPluginHostInfo(string PluginCreationId)
        {
            IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo phi; 
            lock (PluginCreationIdToPluginHostInfo)
            {
                // A creation id that was never registered is traced as an error, and null is
                // returned instead of throwing.
                if (!PluginCreationIdToPluginHostInfo.TryGetValue(PluginCreationId, out phi))
                {
                    Trace.TraceError("##Creating Plugin " + PluginCreationId + " failed: Plugin not registered!");
                    return null;
                }
            }
            return phi;
        }

        #endregion

        /// <summary>
        /// The creation ids of all known plugins hosted as one of the given types.
        /// </summary>
        internal List<string> GetPluginCreationIds(params Type[] HostTypes)
        {
            lock (this.PluginCreationIdToPluginHostInfo)
            {
                // Host types must match exactly, because Contains uses Type equality, so
                // subclasses of a given type are not included.
                return this.PluginCreationIdToPluginHostInfo
                    .Where(kv => HostTypes.Contains(kv.Value.PluginType))
                    .Select(kv => kv.Key)
                    .ToList();
            }
        }

        internal List<IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo> GetMenuEntriesImpl()
        {
            var rv = new List<IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo>();
            lock (this.PluginCreationIdToPluginHostInfo)
            {
                foreach (var pih in this.PluginCreationIdToPluginHostInfo.Values)
                {
                    // Only hosts whose GUI info is a menu entry become menu entries. A host
                    // needing no rights is always included, and any other host only if the current
                    // user holds the minimal right in that scope.
                    var menuEI = pih.InitInfo.GuiInfo as IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.MenuEntryInfo;
                    if (menuEI != null)
                    {
                        if (menuEI.MinimalRight == IxvoTia.OfficeKit.UserAccessRights.Right.NoRights)
                        {
                            rv.Add(pih);
                            continue;
                        }
                        else if (IxvoTia.OfficeKit.UserAccessRights.HasUserRight(menuEI.Scope, menuEI.MinimalRight, menuEI.NoMandantData))
                        {
                            rv.Add(pih);
                            continue;
                        }
                    }
                }
            }
            return rv;
        }
    }

}
