using evrilix.ListLabel12;
using evrilix.Reporting;
using System;
using System.Linq;

namespace IxvoTia.Wo5.PrintManager
{
    /// <summary>
    /// Finds the version helper by reflection: the first listed type whose direct base is the
    /// closed helper type. Type arguments with no match throw NotImplementedException on first use.
    /// </summary>
    internal static class LLHelpers<PrintModeType, ProjectTypeParam>
        where PrintModeType : struct, IComparable, IConvertible, IFormattable
        where ProjectTypeParam : struct, IComparable, IConvertible, IFormattable
    {
        private static Type[] Implementations = new Type[]
        {
            typeof(LL12VersionHelper),
#if LL21
            typeof(LL20VersionHelper)
#endif
        };

        private static LLVersionHelper<PrintModeType, ProjectTypeParam> _helper;

        public static LLVersionHelper<PrintModeType, ProjectTypeParam> Helper
        {
            get
            {
                // The lazy initialisation takes no lock, so concurrent first calls may each create
                // a helper. The last one stored wins, which is harmless because helpers hold no
                // state.
                if (_helper == null)
                {
                    var TargetType = typeof(LLVersionHelper<PrintModeType, ProjectTypeParam>);
                    var froodle = Implementations.FirstOrDefault(t => t.BaseType == TargetType);

                    if (froodle != null)
                        _helper = (LLVersionHelper<PrintModeType, ProjectTypeParam>)Activator.CreateInstance(froodle);
                    else
                        throw new NotImplementedException(String.Concat(TargetType, "-Implementation missing!"));
                }

                return _helper;
            }
        }
    }

    public abstract class LLVersionHelper<PrintModeType, ProjectTypeParam>
        where PrintModeType : struct, IComparable, IConvertible, IFormattable
        where ProjectTypeParam : struct, IComparable, IConvertible, IFormattable
    {
        public virtual PrintModeType ToPrintMode(global::evrilix.Reporting.LlPrintMode printMode)
        {
            return ToPrintMode((int)printMode);
        }

        /// <summary>
        /// Despite its name this converts a ListLabel12 print mode, through the same integer value.
        /// </summary>
        public virtual PrintModeType ToProjectType(global::evrilix.ListLabel12.LlPrintMode printMode)
        {
            return ToPrintMode((int)printMode);
        }

        public abstract PrintModeType ToPrintMode(int value);

        public virtual ProjectTypeParam ToProject(global::evrilix.Reporting.LlProject printMode)
        {
            return ToProject((int)printMode);
        }

        public virtual ProjectTypeParam ToProject(global::evrilix.ListLabel12.LlProject printMode)
        {
            return ToProject((int)printMode);
        }

        public abstract ProjectTypeParam ToProject(int value);

        internal abstract LLReportContainerBase ToReportContainer(LLReportContainerBase b);
    }
}
