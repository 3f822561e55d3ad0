using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ComponentModel;
using System.Runtime.Remoting;
using evrilix.ListLabel12;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using static IxvoTia.OfficeKit.Helpers.OperationThread;

namespace IxvoTia.Wo5.PrintManager
{
    /// <summary>
    /// Berichtstypen des Druck-Managers: die Projektarten der Engine (gleiche Zahlen) mit dem
    /// Konfigurationsnamen ihres Briefpapiers als DefaultValue.
    /// </summary>
    internal enum BerichtsTypen
    {
        [DefaultValue("LL12Print.Briefpapier.Etikett")]
        [EnumDisplayText("Etikett")]
        [Description("Etiketten")]
        Label = 1,
        [DefaultValue("LL12Print.Briefpapier.Liste")]
        [EnumDisplayText("Liste")]
        [Description("Listen und Belege")]
        List = 2,
        [DefaultValue("LL12Print.Briefpapier.Karteikarte")]
        [EnumDisplayText("Karteikarte")]
        [Description("Karteikarten")]
        Card = 3
    }

    /// <summary>
    /// Was der Druck-Manager und die Berichtseinstellungen an einem Druckadapter der einen oder der
    /// anderen Engine-Generation brauchen.
    /// </summary>
    internal interface ILlPrintAdapter<PrintModeType, ProjectType> : IDisposable
        where PrintModeType : struct, IComparable, IConvertible, IFormattable
        where ProjectType : struct, IComparable, IConvertible, IFormattable
    {
        LlPrintSetupBase<PrintModeType, ProjectType> Setup { get; }
        PrintJob PrintJobInfos { get; set; }
        event LlPrintAdapterStatic<PrintModeType, ProjectType>.StoreTempFilesEventHandler StoreTempFilesExt;
        event LlPrintAdapterStatic<PrintModeType, ProjectType>.GetReportExtHandler GetReportExt;
        KitPrintJobResult PerformPrintJobImp(IOperationFeedback Feedback, bool RaiseFileEvents, bool StoreOutput);
        LLReportContainerPackBase[] GetReports();
        void SaveSettingsAsDefault();
    }

    /// <summary>Druckarten über die der Engine hinaus: Berichts-Designer und Druck über den Dialog.</summary>
    internal enum ELlPrintMode
    {
        PrintModeDesign = -1,
        PrintModeDialog = -2
    }

    /// <summary>Menü-IDs des LL12-Designers, die der Druck-Manager sperrt.</summary>
    internal enum Ll12DesignerMenuIDs
    {
        File_New = 101,
        File_Open = 102,
        File_SaveAs = 104,
        File_LRUList = 110
    }

    /// <summary>
    /// Gespeicherte Druckeinstellungen, Drucker und Briefpapier-Sicherungen: Administratoren dürfen
    /// alles, angemeldete Benutzer ändern. Angelegt unter dem Konto OFAdmin.
    /// </summary>
    public sealed class PrintManagerRights : RightsCollectionBase<OFAdmin>
    {
        public PrintManagerRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    /// <summary>
    /// Temporäre Dateien einer Drucksitzung (Bericht, Vorschau, Druckerdatei, Ausgabe): jeder
    /// angemeldete Benutzer legt sie an, ändert und löscht sie.
    /// </summary>
    public sealed class PrintManagerSessionRights : RightsCollectionBase
    {
        public PrintManagerSessionRights()
        {
            Add(WellKnownSidType.BuiltinAdministratorsSid, FileSystemRights.FullControl);
            Add(WellKnownSidType.AuthenticatedUserSid, FileSystemRights.Modify);
        }
    }

    public sealed class PrintManagerSessionAccessInfo : AccessInfo<PrintManagerSessionRights, PrintManagerSessionRights>
    {
    }

    /// <summary>Schwacher Verweis mit dem Ziel in seinem Typ.</summary>
    internal sealed class WeakRef<T> : WeakReference where T : class
    {
        public WeakRef(T target) : base(target) { }
        public T TypedTarget { get { return Target as T; } }
    }

    /// <summary>
    /// Der Standard-Druck-Manager (KIT.LL12Print.ListPaper): liefert Drucksitzungen (IPrintAdapter)
    /// des LL12-Druckadapters.
    /// </summary>
    [ServicePlugin("KIT", "LL12Print", "ListPaper")]
    [KitSingletonService]
    public sealed class LL12PrintManager : IxvoTia.OfficeKit.Plugin.PrintManager
    {
        /// <summary>Gebaut wird die Engine-Generation 12 (ihre Komponente liegt im Teil); sonst die ab 20.</summary>
        internal const bool UseLL12 = true;

        public LL12PrintManager() : base()
        {
            PagesValid = true;
        }

        /// <summary>False, solange das Briefpapier migriert werden muss (dann druckt kein Adapter).</summary>
        public bool PagesValid { get; set; }

        public override KitPrintServiceInfos PrintServiceProvider
        {
            get
            {
                return new KitPrintServiceInfos
                {
                    FriendlyName = "List & Label 12",
                    CreationID = StandardManagerCreationID,
                    PluginLocation = GetType().Assembly.Location,
                    Description = "Berichte, Listen und Belege drucken, als Vorschau zeigen, exportieren und versenden"
                };
            }
        }

        /// <summary>
        /// Die gespeicherten Berichtspakete, deren Konfigurationsname auf Pattern passt (SQL-LIKE, %
        /// für beliebig viele Zeichen); mit UserPacks auch die der Benutzer ("User" davor). Data liest
        /// ein Paket und schreibt es beim Setzen zurück.
        /// </summary>
        internal static IEnumerator<ReportContainerPackConfig> GetReportContainerPackEnumerator(string Pattern, bool UserPacks)
        {
            var like = new System.Text.RegularExpressions.Regex("^" + (UserPacks ? "(User)?" : "") + System.Text.RegularExpressions.Regex.Escape(Pattern).Replace("%", ".*").Replace("_", ".") + "$");
            var names = new List<string>();
            var manager = (DbManager)Loader.GetLocalLoader().CreatePluginInstance("KIT.DataBaseManager.Default", PrincipalAccess.GetMainDbType(), PrincipalAccess.SelectedDataBase);
            using (var session = DbManager.CreateSession(manager, OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, "Plugins/KIT.ConfigurationAccess.Memento")))
            using (var dataSet = session.GetDataSet(null))
            {
                var table = dataSet.Tables["TConfigAccessString"];
                if (table != null)
                    foreach (System.Data.DataRow row in table.Rows)
                        if (row["AccessString"] is string name && like.IsMatch(name) && !names.Contains(name))
                            names.Add(name);
            }
            foreach (var name in names)
                yield return new ReportContainerPackConfig(name);
        }

        /// <summary>Ein gespeichertes Berichtspaket unter seinem Konfigurationsnamen.</summary>
        internal sealed class ReportContainerPackConfig
        {
            internal ReportContainerPackConfig(string ConfigName)
            {
                this.ConfigName = ConfigName;
            }

            public string ConfigName { get; private set; }

            public LLReportContainerPackBase Data
            {
                get { return Memento.Deserializer.FromDbConfigs(null, ConfigName, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName()) as LLReportContainerPackBase; }
                set { value.SerializeToDbConfig(ConfigName, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName(), false); }
            }
        }

        /// <summary>Eine neue Drucksitzung; Parameter 0 ist das Fensterhandle des Aufrufers.</summary>
        public override ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            if (ServiceTypeFullName != typeof(IPrintAdapter).FullName)
                return null;
            IntPtr handle = Parameters != null && Parameters.Length > 0 && Parameters[0] is IntPtr ? (IntPtr)Parameters[0] : IntPtr.Zero;
            var adapter = (MarshalByRefObject)LlPrintAdapterStatic<LlPrintMode, LlProject>.CreatePrintAdapter(this, handle);
            return ServiceToObjRef(typeof(IPrintAdapter), new LLWrapper(adapter));
        }
    }

    internal sealed partial class LL12PrintAdapter : IKitLifetimeClient
    {
        #region IKitLifetimeHandling
        public void LiveWith(object LifetimeGuard)
        {
            KITLifetimeService.LiveWith(this, LifetimeGuard);
        }

        public void LiveWithout(object LifetimeGuard)
        {
            KITLifetimeService.LiveWithout(this, LifetimeGuard);
        }

        private readonly List<IKitSponsor> _LifetimeGuards = new List<IKitSponsor>();
        public List<IKitSponsor> LifetimeGuards
        {
            get { return _LifetimeGuards; }
        }
        #endregion
    }
}
