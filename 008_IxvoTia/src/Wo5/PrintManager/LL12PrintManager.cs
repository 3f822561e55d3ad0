using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting;
using evrilix.ListLabel12;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Printing;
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
}
