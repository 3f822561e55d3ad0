/*
 * Supplies the integer-to-enum conversions for the evrilix.Reporting generation of the generic LL
 * helpers.
 */
using evrilix.Reporting;

namespace IxvoTia.Wo5.PrintManager
{
    using IxvoTia.OfficeKit.Plugin;

    using Reports = System.Collections.Generic.Dictionary<string, LL21PrintAdapter.ReportContainer>;

    /// <summary>
    /// Helper for the evrilix.Reporting enums. Containers from the older generation are wrapped into
    /// LL21 containers.
    /// </summary>
    internal sealed class LL20VersionHelper : LLVersionHelper<LlPrintMode, LlProject>
    {
        /// <summary>
        /// A plain cast does no range check, so an integer with no named member still becomes an
        /// LlProject value.
        /// </summary>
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
            // A container that is already an LL21 container is passed through as is.
            return b is LL21PrintAdapter.ReportContainer
                ? b
                : new LL21PrintAdapter.ReportContainer(b);
        }
    }
}
