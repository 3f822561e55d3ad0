/*
 * Holds the report name, target formats, print mode, project type and printer settings of one
 * print setup, generic over the engine's print mode and project enums. Each of the two printer
 * settings can be given directly or as a task. The task setters start a task that has not yet run.
 * The getters wait for a pending task, copy its result into the plain field and clear the task.
 * Derived classes supply the export and preview modes and the serialisation.
 */
using IxvoTia.OfficeKit.Memento;
using SimmoTech.Utils.Serialization;
using System;

namespace IxvoTia.Wo5.PrintManager
{
    using System.Threading.Tasks;

    internal abstract class LlPrintSetupBase<PrintModeType, ProjectTypeParam> : NeitherNestedNorInternalDataMemento, IOwnedDataSerializableAndRecreatable
        where PrintModeType : struct, IComparable, IConvertible, IFormattable
        where ProjectTypeParam : struct, IComparable, IConvertible, IFormattable
    {
        private object _PrinterSettings;
        private object _PrinterSettingsFirst;
        private Task<object> _PrinterSettingsLazy;
        private Task<object> _PrinterSettingsFirstLazy;

        public string ReportName
        {
            get; set;
        }

        public string TargetFormatFirst
        {
            get; set;
        }

        public string TargetFormat
        {
            get; set;
        }

        public PrintModeType PrintMode
        {
            get; set;
        }

        public ProjectTypeParam ProjectType
        {
            get; set;
        }

        public string ExportPlugin
        {
            get; set;
        }

        public abstract PrintModeType GetExportPrintMode();

        public abstract PrintModeType GetPreviewPrintMode();

        /// <summary>
        /// Computed once per closed generic type through LLHelpers. If no version helper matches
        /// the type arguments, the NotImplementedException surfaces as a
        /// TypeInitializationException on first use of this class.
        /// </summary>
        private static readonly PrintModeType _designerType = LLHelpers<PrintModeType, ProjectTypeParam>.Helper.ToPrintMode(-1);

        public PrintModeType GetDesignerPrintMode()
        {
            return _designerType;
        }

        public object PrinterSettingsFirst
        {
            get
            {
                if (PrinterSettingsFirstLazy != null)
                {
                    // Wait blocks the caller until the task finishes. A faulted task makes it
                    // throw an AggregateException here.
                    PrinterSettingsFirstLazy.Wait();
                    // The property setter stores the result and clears the task, so later reads
                    // return the field without waiting.
                    PrinterSettingsFirst = PrinterSettingsFirstLazy.Result;
                }
                return _PrinterSettingsFirst;
            }
            set
            {
                // A direct assignment discards any pending task, so that task's result can no
                // longer overwrite this value.
                _PrinterSettingsFirst = value;
                _PrinterSettingsFirstLazy = null;
            }
        }

        public object PrinterSettings
        {
            get
            {
                if (PrinterSettingsLazy != null)
                {
                    PrinterSettingsLazy.Wait();
                    PrinterSettings = PrinterSettingsLazy.Result;
                }
                return _PrinterSettings;
            }
            set
            {
                _PrinterSettings = value;
                _PrinterSettingsLazy = null;
            }
        }

        internal Task<object> PrinterSettingsLazy
        {
            get { return _PrinterSettingsLazy; }
            set
            {
                // Assigning the task that is already stored does nothing, so a running task is
                // never started twice.
                if (!ReferenceEquals(value, _PrinterSettingsLazy))
                {
                    if (value != null)
                    {
                        switch (value.Status)
                        {
                            case TaskStatus.Created:
                                // A task that was created but never started is started here;
                                // waiting on it in the getter would otherwise never return.
                                value.Start();
                                break;

                            case TaskStatus.Canceled:
                                // A canceled task is dropped and any earlier pending task is
                                // cleared, so reading does not throw.
                                _PrinterSettingsLazy = null;
                                return;
                        }
                    }

                    // Running, finished and faulted tasks are stored as given. A faulted one
                    // throws when the getter waits on it.
                    _PrinterSettingsLazy = value;
                }
            }
        }

        internal Task<object> PrinterSettingsFirstLazy
        {
            get { return _PrinterSettingsFirstLazy; }
            set
            {
                // Task does not overload ==, so this is the same reference check as in
                // PrinterSettingsLazy.
                if (_PrinterSettingsFirstLazy != value)
                {
                    if (value != null)
                    {
                        switch (value.Status)
                        {
                            case TaskStatus.Created:
                                value.Start();
                                break;

                            // As in PrinterSettingsLazy, a canceled task is dropped here and any
                            // earlier pending task is cleared.
                            case TaskStatus.Canceled: _PrinterSettingsFirstLazy = null; return;
                        }
                    }

                    _PrinterSettingsFirstLazy = value;
                }
            }
        }

        public int NumOfOriginalCopies
        {
            get; set;
        }

        public abstract void SerializeOwnedData(SerializationWriter writer, object context);

        public abstract void DeserializeOwnedData(SerializationReader reader, object context);
    }
}
