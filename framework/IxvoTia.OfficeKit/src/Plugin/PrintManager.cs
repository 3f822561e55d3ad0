using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Plugin
{
    /// <summary>
    /// Ein Druck-Manager: ein Dienst-Plugin, das Druckvorgänge (IPrintAdapter) und weitere
    /// Dienste rund um die Ausgabe liefert.
    /// </summary>
    public interface IPrintManager : IKitService, IPrintServiceInfos
    {
    }

    /// <summary>
    /// Basis der Druck-Manager (Berichtsdruck, ZUGFeRD ...) und Zugang zu ihnen: der
    /// Standard-Manager, die Suche nach dem Anzeigenamen und neue Drucksitzungen. Die Manager
    /// werden beim Framework angefordert (im Hauptbereich über
    /// <see cref="CallToLocalComponentManager"/>, in Plugin-Bereichen über den Loader) und je
    /// Bereich einmal gehalten.
    /// </summary>
    public abstract class PrintManager : KitService, IPrintManager
    {
        /// <summary>Creation-ID des Standard-Druck-Managers (Listen- und Briefdruck).</summary>
        public const string StandardManagerCreationID = "KIT.LL12Print.ListPaper";

        /// <summary>Framework-Befehl: den Druck-Manager mit dem übergebenen Anzeigenamen liefern.</summary>
        internal const string FindCommand = "#Internal.PrintManager.Find";

        /// <summary>
        /// Im Hauptbereich (Framework) gesetzt: erzeugt Plugins über den ComponentManager.
        /// </summary>
        public static event RequestPluginHandler CallToLocalComponentManager;

        static readonly Dictionary<string, PrintManager> LoadedManagers = new Dictionary<string, PrintManager>(StringComparer.OrdinalIgnoreCase);
        static string[] RegisteredManagers = new string[0];

        protected PrintManager() : base()
        {
        }

        /// <summary>Beschreibung dieses Druck-Managers.</summary>
        public abstract KitPrintServiceInfos PrintServiceProvider { get; }

        /// <summary>Ausgaben zusätzlich zur Fehlersuche ablegen.</summary>
        public virtual bool DebugPrinting { get; set; }

        public override Type PluginType
        {
            get { return typeof(PrintManager); }
        }

        /// <summary>
        /// Die Creation-IDs aller gefundenen Druck-Manager (vom Framework nach dem Plugin-Scan
        /// gesetzt).
        /// </summary>
        internal static void RegisterManagers(IEnumerable<string> CreationIDs)
        {
            lock (LoadedManagers)
                RegisteredManagers = CreationIDs.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        public static string StandardManagerName
        {
            get { return StandardManagerCreationID; }
        }

        public static PrintManager StandardManager
        {
            get { return GetManager(StandardManagerCreationID); }
        }

        /// <summary>Die Beschreibungen aller gefundenen Druck-Manager.</summary>
        public static KitPrintServiceInfos[] PrintManagerInfos
        {
            get
            {
                List<KitPrintServiceInfos> infos = new List<KitPrintServiceInfos>();
                foreach (string id in GetRegisteredManagers())
                {
                    PrintManager pm = GetManager(id);
                    if (pm != null)
                        infos.Add(pm.PrintServiceProvider);
                }
                return infos.ToArray();
            }
        }

        /// <summary>
        /// Der Druck-Manager mit dem Anzeigenamen (PrintServiceProvider.FriendlyName); null, wenn
        /// keiner so heißt.
        /// </summary>
        public static PrintManager Find(string FriendlyName)
        {
            if (CallToLocalComponentManager == null)
            {
                // in einem Plugin-Bereich: das Framework sucht
                lock (LoadedManagers)
                {
                    if (LoadedManagers.TryGetValue("#" + FriendlyName, out PrintManager found))
                        return found;
                    PrintManager pm = Loader.GetLocalLoader().CreatePluginInstance(FindCommand, FriendlyName) as PrintManager;
                    if (pm != null)
                        LoadedManagers["#" + FriendlyName] = pm;
                    return pm;
                }
            }

            return FindCreationID(FriendlyName) is string id ? GetManager(id) : null;
        }

        /// <summary>Die Creation-ID des Druck-Managers mit dem Anzeigenamen (nur im Hauptbereich).</summary>
        internal static string FindCreationID(string FriendlyName)
        {
            foreach (string id in GetRegisteredManagers())
            {
                PrintManager pm = GetManager(id);
                if (pm != null && string.Equals(pm.PrintServiceProvider.FriendlyName, FriendlyName, StringComparison.OrdinalIgnoreCase))
                    return id;
            }
            return null;
        }

        /// <summary>Eine neue Drucksitzung des Standard-Druck-Managers für das Fenster Handle.</summary>
        public static IPrintAdapter GetPrintSession(IntPtr Handle)
        {
            PrintManager pm = StandardManager;
            if (pm == null)
                throw new InvalidOperationException("Kein Druck-Manager verfügbar!");
            return pm.GetService<IPrintAdapter>(typeof(IPrintAdapter).FullName, Handle);
        }

        static string[] GetRegisteredManagers()
        {
            lock (LoadedManagers)
                return RegisteredManagers;
        }

        static PrintManager GetManager(string CreationID)
        {
            lock (LoadedManagers)
            {
                if (LoadedManagers.TryGetValue(CreationID, out PrintManager pm))
                    return pm;

                RequestPluginHandler local = CallToLocalComponentManager;
                if (local != null)
                {
                    ObjRef objRef = local(CreationID, new ParamContainer(new object[0]));
                    pm = objRef == null ? null : RemotingServices.Unmarshal(objRef) as PrintManager;
                }
                else
                {
                    pm = Loader.GetLocalLoader().CreatePluginInstance(CreationID) as PrintManager;
                }

                if (pm != null)
                    LoadedManagers[CreationID] = pm;
                return pm;
            }
        }
    }
}
