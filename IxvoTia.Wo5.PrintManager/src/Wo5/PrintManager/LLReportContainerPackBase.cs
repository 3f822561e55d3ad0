using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;

namespace IxvoTia.Wo5.PrintManager
{
    using global::evrilix.Reporting;

#if LL21
    using Reports = System.Collections.Generic.Dictionary<string, LL21PrintAdapter.ReportContainer>;
#endif

    /// <summary>
    /// A set of report containers tied to the creation ID of the print plugin that owns them.
    /// </summary>
    internal abstract class LLReportContainerPackBase : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable
    {
        public LLReportContainerBase[] Reports
        {
            get; set;
        }

        public string PrintPluginCreationID
        {
            get; set;
        }

        public abstract void SerializeOwnedData(SerializationWriter writer, Object context);

        public abstract void DeserializeOwnedData(SerializationReader reader, Object context);
    }
}
