namespace IxvoTia.Wo5.PrintManager
{
    using global::evrilix.ListLabel12;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Printing;
    using System;



    /// <summary>
    /// Routes the static page report calls to the engine generation picked by ProjectType. Each
    /// closed generic type runs its own static constructor once.
    /// </summary>
    internal static class LlPrintAdapterStatic<PrintModeType, ProjectType>
            where PrintModeType : struct, IComparable, IConvertible, IFormattable
            where ProjectType : struct, IComparable, IConvertible, IFormattable
    {
        internal delegate Boolean GetReportExtHandler(ILlPrintAdapter<PrintModeType, ProjectType> sender, out LLReportContainerBase Report);

        internal delegate Boolean StoreTempFilesEventHandler(ILlPrintAdapter<PrintModeType, ProjectType> sender, LLReportContainerBase Report);

        private static Action _ReportFindReplace;
        private static Action<ProjectType, LLReportContainerBase> _SetPageReport;
        private static Action<ProjectType> _ResetPageReport;
        private static Func<ProjectType, LLReportContainerBase> _GetPageReport;

        static LlPrintAdapterStatic()
        {
            // Any ProjectType other than the ListLabel12 project goes to the LL21 adapter. The
            // enum value is converted through ToInt32, so both project enums must share the same
            // numbering.
            if (typeof(ProjectType) == typeof(LlProject))
            {
                _ReportFindReplace = LL12PrintAdapter.ReportFindReplace;
                _GetPageReport = (a) => LL12PrintAdapter.GetPageReport((LlProject)a.ToInt32(null));
                _ResetPageReport = (a) => LL12PrintAdapter.ResetPageReport((LlProject)a.ToInt32(null));
                // A container from the other generation is converted by the version helper before
                // the cast, so the cast does not fail on it.
                _SetPageReport = (a, b) => LL12PrintAdapter.SetPageReport((LlProject)a.ToInt32(null), (LL12PrintAdapter.ReportContainer)LLHelpers<PrintModeType, ProjectType>.Helper.ToReportContainer(b));
            }
#if LL21
            else
            {
                _ReportFindReplace = LL21PrintAdapter.ReportFindReplace;
                _GetPageReport = (a) => LL21PrintAdapter.GetPageReport((global::evrilix.Reporting.LlProject)a.ToInt32(null));
                _ResetPageReport = (a) => LL21PrintAdapter.ResetPageReport((global::evrilix.Reporting.LlProject)a.ToInt32(null));
                _SetPageReport = (a, b) => LL21PrintAdapter.SetPageReport((global::evrilix.Reporting.LlProject)a.ToInt32(null), (LL21PrintAdapter.ReportContainer)LLHelpers<PrintModeType, ProjectType>.Helper.ToReportContainer(b));
            }
#endif
        }

        internal static void SetPageReport(ProjectType a, LLReportContainerBase Report)
        {
            _SetPageReport(a, Report);
        }

        internal static void ResetPageReport(ProjectType p)
        {
            _ResetPageReport(p);
        }

        internal static LLReportContainerBase GetPageReport(ProjectType p)
        {
            return _GetPageReport(p);
        }

        internal static void ReportFindReplace()
        {
            _ReportFindReplace();
        }

        internal static PrintJob.Types GetPrintJobType(ProjectType Type)
        {
            // Matched by enum member name, so the names Card and Label in both engine enums decide
            // the job type. Every other name becomes a report job.
            switch (Type.ToString())
            {
                case "Card":
                    return PrintJob.Types.LabelCard;

                case "Label":
                    return PrintJob.Types.DiscreteLabel;

                default:
                    return PrintJob.Types.ReportJob;
            }
        }

        internal static ILlPrintAdapter<PrintModeType, ProjectType> CreatePrintAdapter(PrintManager Owner, IntPtr Handle)
        {
            // Decides only by PrintModeType. If the two type arguments come from different
            // generations, the as-cast yields null.
            return typeof(PrintModeType) == typeof(LlPrintMode)
                ? new LL12PrintAdapter(Owner, Handle) as ILlPrintAdapter<PrintModeType, ProjectType>
#if LL21
                : new LL21PrintAdapter(Owner, Handle) as ILlPrintAdapter<PrintModeType, ProjectType>;
#else
                : null;
#endif
        }
    }
}
