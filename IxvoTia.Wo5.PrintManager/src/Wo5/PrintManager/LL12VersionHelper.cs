/*
 * Maps integer codes onto the ListLabel12 print mode and project enums for the generic LL helpers,
 * and converts report containers into the ListLabel12 container type.
 */
using evrilix.ListLabel12;
using IxvoTia.Wo5.PrintManager;

namespace IxvoTia.Wo5.PrintManager
{
    using IxvoTia.OfficeKit.Plugin;

    using Reports = System.Collections.Generic.Dictionary<string, LL12PrintAdapter.ReportContainer>;

    internal sealed class LL12VersionHelper : LLVersionHelper<LlPrintMode, LlProject>
    {
        public override LlProject ToProject(int value)
        {
            return (LlProject)value;
        }

        public override LlPrintMode ToPrintMode(int value)
        {
            return (LlPrintMode)value;
        }

        internal override LLReportContainerBase ToReportContainer(LLReportContainerBase b)
        {
            // A container that already has the ListLabel12 type is returned unchanged; any other
            // is wrapped.
            return b is LL12PrintAdapter.ReportContainer
                ? b
                : new LL12PrintAdapter.ReportContainer(b);
        }
    }
}
