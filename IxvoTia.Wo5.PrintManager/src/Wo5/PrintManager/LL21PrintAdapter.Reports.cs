/*
 * Manages a print adapter's stored report definitions and reports print progress while a report is
 * being printed. Report packs are read as a pair, the user pack first and the factory pack second,
 * from database configs named after the print job owner. Add, rename, change and delete operations
 * only rewrite the user pack, then poll until the lazy database write reads back equal. Progress
 * handlers keep shared row and table counters and a percentage across calls, and show that
 * percentage in the print box text. Field names and sort orders are converted through two caches
 * that persist for the adapter's lifetime, and Dispose detaches the event handlers before it
 * releases the print engine and the print data.
 */
using evrilix.Reporting;
using evrilix.Reporting.DataProviders;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using IxvoTia.Wo5.PrintManager;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL21PrintAdapter : IDisposable, IPrintAdapter, IKitServiceService, IPrintServiceInfos, OfficeKit.Plugin.PluginInterfaces.IPlugin, OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling, IKitLifetimeHandling, IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>
    {
        #region Events

        #region GetDialogTitle,GetProjectType,GetPrintJobType

        /// <summary>
        /// Builds the title as "{target}-{Liste|Einzeldokument}: {owner} {file}". The file part is
        /// the report name reduced to its file name after invalid path characters are replaced, and
        /// it is empty when no report name is set.
        /// </summary>
        private string GetDialogTitle(PrintJob printJob)
        {
            string fileName = String.IsNullOrEmpty(Setup.ReportName) ? String.Empty : System.IO.Path.GetFileName(
                                                                                          OfficeKitHelpers.ReplaceInvalidPathCharacters(
                                                                                              Setup.ReportName, false));

            return String.Format("{2}-{1}: {3} {4}", Environment.NewLine,
                                printJob.PrintAsList ? "Liste" : "Einzeldokument",
                                EnumProperties<PrintJob.Targets>.GetDisplay(printJob.OutputTarget), printJob.PrintJobOwnerDisplay, fileName);
        }

        /// <summary>
        /// Maps a print job output type to an engine project type. Document maps to Label, Label
        /// maps to Card, and every other type maps to List. GetPrintJobType below maps in the
        /// reverse direction.
        /// </summary>
        internal static LlProject GetProjectType(PrintJob printJob)
        {
            switch (printJob.OutputType)
            {
                case PrintJob.Types.Document:
                    return LlProject.Label;

                case PrintJob.Types.Label:
                    return LlProject.Card;

                default:
                    return LlProject.List;
            }
        }

        /// <summary>
        /// Reverses GetProjectType for Label and Card. Any other project type, List included,
        /// becomes Letter. So a job that started with an output type other than Document, Label or
        /// Letter does not come back with the same type.
        /// </summary>
        internal static PrintJob.Types GetPrintJobType(LlProject Type)
        {
            switch (Type)
            {
                case LlProject.Label:
                    return PrintJob.Types.Document;

                case LlProject.Card:
                    return PrintJob.Types.Label;

                default:
                    return PrintJob.Types.Letter;
            }
        }

        #endregion

        #region FormView Handling

        /// <summary>
        /// Per-page handler for every output type except Letter. In design mode it takes RowCount
        /// from the data member's table and resets RowIndex. Otherwise it advances RowIndex and
        /// reports Percent; with RowCount 4, the first page gives 25 and the title is set only on
        /// that first page. Both paths then fall through to define the page variables.
        /// </summary>
        private void LL_AutoDefineNewPage(object sender, AutoDefineNewPageEventArgs e)
        {
            if (PrintJobInfos.OutputType != PrintJob.Types.Letter)
            {
                if (!e.IsDesignMode)
                {
                    Percent = 100f * ++RowIndex / RowCount;
                    if (RowIndex == 1)
                    {
                        LL.Core.LlPrintSetBoxText(LL.AutoDialogTitle, (int)Percent);
                    }
                    else
                    {
                        LL.Core.LlPrintSetBoxText(null, (int)Percent);
                    }
                }
                else
                {
                    RowCount = PrintJobInfos.Data.Tables[LL.DataMember].Rows.Count;
                    RowIndex = 0;
                }
            }
            LL_DefineVariables(sender, new DefineElementsEventArgs(e, e.IsDesignMode));
        }

        /// <summary>
        /// Tracks progress for single-document letters across the root tables. Percent is split
        /// evenly per table and then per row. With 4 tables, entering the second one sets Percent
        /// to 25 and TableIndex to 2. With 10 rows, row 3 then gives 25 + 3 * 2.5 = 32.5.
        /// </summary>
        private void LL_AutoDefineNewLine(object sender, AutoDefineNewLineEventArgs e)
        {
            if (!PrintJobInfos.PrintAsList && PrintJobInfos.OutputType == PrintJob.Types.Letter)
            {
                // Design-time calls, from either the event args or a designing OKListLabel21
                // sender, go to the else branch. That branch resets the counters so the next real
                // print starts at zero.
                if (!e.IsDesignMode && !(sender is OKListLabel21 && ((OKListLabel21)sender).IsDesigning))
                {
                    string newTable = LL.Core.LlPrintDbGetCurrentTable(true);
                    // An empty current-table name leaves every counter unchanged.
                    if (String.IsNullOrEmpty(newTable))
                    {
                    }
                    else if (String.Equals(ActualTable, newTable))
                    {
                        // When the last row of the table is reached, ActualTable is cleared so
                        // that the next call for any table name counts as entering a new table.
                        if (++RowIndex == RowCount)
                        {
                            ActualTable = null;
                            return;
                        }

                        // TableIndex was already incremented on entry, so TableIndex - 1 gives the
                        // number of tables that are already finished.
                        float lastPercent = Percent;

                        float perTable = 100f / TableCount;
                        float perRow = perTable / RowCount;

                        Percent = (TableIndex - 1) * perTable + RowIndex * perRow;

                        // The box text is refreshed only when progress has grown by more than 5
                        // points since the last computed value, so it is not updated on every row.
                        if (Percent - lastPercent > 5)
                        {
                            LL.Core.LlPrintSetBoxText(null, (int)Percent);
                        }
                    }
                    else if (ActualTable == null || !newTable.StartsWith(ActualTable))
                    {
                        // The root table count is fetched lazily the first time it is needed when
                        // the reset branch has not already set it.
                        if (TableCount == 0)
                        {
                            TableCount = LL.Core.LlPrintDbGetRootTableCount();
                        }

                        float perTable = 100f / TableCount;

                        Percent = TableIndex * perTable;
                        ++TableIndex;
                        ActualTable = newTable;
                        RowCount = ((IDataProvider)LL.DataSource).GetTable(newTable).Count;
                        RowIndex = 0;

                        if (TableIndex == 1)
                        {
                            LL.Core.LlPrintSetBoxText(LL.AutoDialogTitle, (int)Percent);
                        }
                        else
                        {
                            LL.Core.LlPrintSetBoxText(null, (int)Percent);
                        }
                    }
                }
                else
                {
                    ActualTable = null;
                    TableIndex = 0;
                    RowIndex = 0;
                    TableCount = LL.Core.LlPrintDbGetRootTableCount();
                    Percent = 0;
                }
            }
        }

        /// <summary>
        /// Translates a sort-order name of the form "column ASC" or "column DESC" into the engine's
        /// "column [+]" or "column [-]" form, and registers it under the original name. Names that
        /// are already registered are skipped.
        /// </summary>
        private void LL_AutoDefineTableSortOrder(object sender, AutoDefineDataItemEventArgs e)
        {
            if (LL.Dictionary.SortOrders.Contains(e.Name))
            {
                return;
            }

            string tempName = e.Name.Replace(" ASC", string.Empty).Replace(" DESC", string.Empty);

            // tempName.Length + 1 indexes the first letter after the separating space. With "Name
            // DESC", tempName is "Name" and index 5 holds 'D', so Ascent is false.
            bool Ascent = (e.Name[tempName.Length + 1] == 'A');

            DataColumnParseResult myResult;
            // Parse results are cached by column name and shared with CreateFieldName, so later
            // lookups reuse the same instance.
            if (!ParserCache.TryGetValue(tempName, out myResult))
            {
                myResult = new DataColumnParseResult(tempName);
                ParserCache.Add(tempName, myResult);
            }

            string newName = null;
            // Names the parser cannot resolve are used as written unless they start with an
            // underscore. Those sort orders are suppressed completely.
            if (myResult.IDType == IDTypes.Invalid)
            {
                if (!myResult.DataColumnName.StartsWith("_"))
                {
                    newName = myResult.DataColumnName;
                }
                else
                {
                    e.Suppress = true;
                    return;
                }
            }
            else
            {
                // This clears HasPrefix on the cached parse result itself, so the change is seen
                // by every later user of that cache entry.
                myResult.HasPrefix = false;
                newName = myResult.DataColumn;
            }

            // When the translated name equals the stripped name, no mapping is added and the
            // engine keeps the original entry.
            if (String.Equals(tempName, newName))
            {
                return;
            }

            LL.Dictionary.SortOrders.Add(e.Name, newName + (Ascent ? " [+]" : " [-]"));
        }

        /// <summary>
        /// Returns a two-element array with a path prefix and a field name, and caches it by Name.
        /// Names that match the relation pattern get the prefix "parent@child:" built once for each
        /// relation capture. Other names are split by FieldTest2. A null result returns early and
        /// is not cached, so a failing name is parsed again on each call.
        /// </summary>
        private string[] FieldTest(string Name)
        {
            string[] result;
            if (FieldTestCache.TryGetValue(Name, out result))
            {
                return result;
            }

            Match m = RelationFieldParser.Match(Name);
            if (m.Success)
            {
                object[] FormatValues;
                string[] PostFixes;

                StringBuilder b = new StringBuilder();

                Group Relation = m.Groups["Relation"];

                Group Child = m.Groups["Child"];
                Group Parent = m.Groups["Parent"];

                for (int i = 0; i < Relation.Captures.Count; i++)
                {
                    // Parent and child captures are paired by index, so the pattern is expected to
                    // give the same number of Relation, Parent and Child captures.
                    string[] parentParts = FieldTest2(Parent.Captures[i].Value);
                    b = CreateFieldName(b, parentParts, DBNull.Value, out FormatValues, out PostFixes);

                    if (b == null)
                    {
                        return null;
                    }

                    string[] childParts = FieldTest2(Child.Captures[i].Value);
                    b = CreateFieldName(b.Append('@'), childParts, DBNull.Value, out FormatValues, out PostFixes);

                    if (b == null)
                    {
                        return null;
                    }

                    b.Append(':');
                }

                // The second element is the Field group of the whole match, not the field of the
                // last child.
                result = new[] { b.ToString(), m.Groups["Field"].Value };
            }
            else
            {
                result = FieldTest2(Name);
            }

            FieldTestCache.Add(Name, result);

            return result;
        }

        /// <summary>
        /// Appends the path part and then the converted field name to sb. It returns null when the
        /// converter yields no name, or when it yields empty or differently sized value and postfix
        /// arrays. An empty parts array returns sb unchanged, and more than two parts return null.
        /// </summary>
        private StringBuilder CreateFieldName(StringBuilder sb, string[] parts, object value, out object[] Values, out string[] PostFixes)
        {
            Values = null;
            PostFixes = null;

            if (parts.Length == 0)
            {
                return sb;
            }

            if (parts.Length > 2)
            {
                return null;
            }

            if (parts.Length > 1)
            {
                sb.Append(parts[0]);
            }

            DataColumnParseResult myResult;
            // Uses the same parse cache as LL_AutoDefineTableSortOrder, keyed by the field part.
            if (!ParserCache.TryGetValue(parts[1], out myResult))
            {
                myResult = new DataColumnParseResult(parts[1]);
                ParserCache.Add(parts[1], myResult);
            }

            // The converter gets the value and the global settings, and returns the field name
            // together with the postfixes and values through its out parameters.
            string result = PrintJobHelpers.ObjectConverter(myResult, value, GlobalSettings, out PostFixes, out Values);

            if (result == null || Values.Length == 0 || PostFixes.Length == 0 || PostFixes.Length != Values.Length)
            {
                return null;
            }

            return sb.Append(result);
        }

        /// <summary>
        /// Splits a name into its Path and Field groups. A name that does not match the pattern
        /// throws instead of returning null.
        /// </summary>
        private string[] FieldTest2(string Name)
        {
            Match m = FieldPathParser.Match(Name);

            if (m.Success)
            {
                return new[] { m.Groups["Path"].Value, m.Groups["Field"].Value };
            }

            throw new Exception("Parser cannot parse Name!");
        }

        #endregion

        #endregion

        #region IPrintServiceInfos Members

        /// <summary>
        /// Forwards to the owner's print service provider.
        /// </summary>
        public KitPrintServiceInfos PrintServiceProvider
        {
            get
            {
                return Owner.PrintServiceProvider;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern. The finalizer calls the same worker with false.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~LL21PrintAdapter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Serialized on DisposeSync. The adapter is first removed from CurrentlyActiveAdapters,
        /// even when it is already disposed, and any failure there is ignored. The Disposed and
        /// Disposing flags then make every later call a no-op.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (DisposeSync)
            {
                try
                {
                    lock (CurrentlyActiveAdapters)
                    {
                        CurrentlyActiveAdapters.RemoveAll(a => a == this);
                    }
                }
                catch
                {
                }

                if (Disposed || Disposing)
                {
                    return;
                }

                // DataCleanup only runs while this flag is set.
                Disposing = true;

                try
                {
                    // On an explicit Dispose, the engine is released here without catching
                    // exceptions on each step, and _LL is set to null, so the block below is
                    // skipped.
                    if (disposing)
                    {
                        if (_LL != null)
                        {
                            UnregisterEvents();

                            DataCleanup();

                            _LL.Dispose();
                            _LL = null;

                            if (EnsureLogFileRights != null)
                            {
                                EnsureLogFileRights.SetNeededRights((string[])null);
                            }
                        }
                    }

                    // This is reached from the finalizer, or when the managed block threw before
                    // _LL was set to null. Each step is wrapped separately so that one failure is
                    // traced and does not stop the remaining steps.
                    if (_LL != null)
                    {
                        try
                        {
                            UnregisterEvents();
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
                        }
                        try
                        {
                            DataCleanup();
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
                        }
                        try
                        {
                            _LL.Dispose();
                            _LL = null;

                            if (EnsureLogFileRights != null)
                            {
                                EnsureLogFileRights.SetNeededRights((string[])null);
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
                }
                finally
                {
                    // Disposed is set even when cleanup failed, so cleanup is never tried a second
                    // time.
                    Disposed = true;
                    Disposing = false;
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Releases the engine's data source, cleans up the print job, and disposes the print data.
        /// Outside Dispose it returns at once, so calling it early cannot tear down a running job.
        /// </summary>
        private void DataCleanup()
        {
            if (!Disposing)
            {
                return;
            }

            if (_LL != null)
            {
                OKListLabel21 myLL = _LL;
                if (myLL.DataSource is IDisposable)
                {
                    ((IDisposable)myLL.DataSource).Dispose();
                    myLL.DataSource = null;
                }
            }

            if (PrintJobInfos != null)
            {
                PrintJobInfos.CleanUp();

                if (PrintData != null)
                {
                    // The field is cleared before Dispose, so a reentrant call sees null and does
                    // not dispose the same object twice.
                    var myPD = PrintData;
                    PrintData = null;

                    myPD.Dispose();
                }
            }
        }

        #endregion IDisposable Members

        #region IKitService Members

        /// <summary>
        /// Detaches the data source before disposing it, so the engine no longer points at a
        /// disposed provider. It then removes the four handlers that RegisterEvents adds.
        /// </summary>
        private void UnregisterEvents()
        {
            if (_LL == null)
            {
                return;
            }

            IDisposable myDataSource = _LL.DataSource as IDisposable;

            _LL.DataSource = null;

            if (myDataSource != null)
            {
                myDataSource.Dispose();
            }

            _LL.AutoDefineNewLine -= LL_AutoDefineNewLine;
            _LL.AutoDefineNewPage -= LL_AutoDefineNewPage;
            _LL.DefinePrintOptions -= LL_DefinePrintOptions;
            _LL.ExpressionError -= LL_ExpressionError;
        }

        /// <summary>
        /// Attaches the handlers through the LL property. UnregisterEvents works on the _LL field
        /// and returns when that field is null.
        /// </summary>
        private void RegisterEvents()
        {
            OKListLabel21 myLL = LL;

            myLL.AutoDefineNewLine += LL_AutoDefineNewLine;
            myLL.AutoDefineNewPage += LL_AutoDefineNewPage;
            myLL.DefinePrintOptions += LL_DefinePrintOptions;
            myLL.ExpressionError += LL_ExpressionError;
        }

        #endregion

        #region IWin32Window Members

        /// <summary>
        /// Exposes the stored handle, so the adapter can be passed as the owner window of the
        /// message boxes below.
        /// </summary>
        IntPtr IWin32Window.Handle
        {
            get
            {
                return Handle;
            }
        }

        internal void SetHandle(IntPtr Handle)
        {
            this.Handle = Handle;
        }

        #endregion

        #region Overrides of ILlPrintAdapter

        public string GetSetupDialogTitle()
        {
            return GetDialogTitle(PrintJobInfos);
        }

        #region GetReports, GetReport

        /// <summary>
        /// Loads the report packs for the current print job's config name, using the path from
        /// GetConfigPath.
        /// </summary>
        public LLReportContainerPackBase[] GetReports()
        {
            return GetReports(GetConfigPath(PrintJobInfos), GetConfigName(PrintJobInfos));
        }

        /// <summary>
        /// Returns a two-element array, with the user pack at index 0 and the factory pack at index
        /// 1. Either entry is null when its config is missing or is not a report pack. For a config
        /// name N, the names read are "UserN" and "N".
        /// </summary>
        public static LLReportContainerPackBase[] GetReports(string ConfigPath, string ConfigName)
        {
            LLReportContainerPackBase stdReports = null;
            LLReportContainerPackBase userReports = null;
            stdReports = Memento.Deserializer.FromDbConfigs(ConfigPath, ConfigName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName()) as LLReportContainerPackBase;
            userReports = Memento.Deserializer.FromDbConfigs(ConfigPath, "User" + ConfigName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName()) as LLReportContainerPackBase;

            return new LLReportContainerPackBase[] { userReports, stdReports };
        }

        #region StoreReports

        /// <summary>
        /// Writes RCP to "User" plus the config name, or to the plain config name when factory
        /// settings are overridden. The wait cursor is restored even if the write or the wait
        /// throws.
        /// </summary>
        private void StoreReports(LLReportContainerPackBase RCP, bool overrideFactorySettings = false)
        {
            LLReportContainerPackBase storedRCp;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string ConfigName = (overrideFactorySettings ? string.Empty : "User") + GetConfigName(PrintJobInfos);

                RCP.SerializeToDbConfig(ConfigName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName(), false);

                storedRCp = null;

                // The write is lazy, so this polls until reading back the written pack gives a result
                // equal to the pack just written. The arguments are 10 and 500, as the helper
                // expects them. With the factory override, the read-back compares against
                // the factory pack.
                DbAccessHelpers.MainDbWaitLazyWrite(10, () =>
                {
                    storedRCp = GetReports()[overrideFactorySettings ? 1 : 0];
                    return RCP.Equals(storedRCp);
                }, 500);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        /// <summary>
        /// Searches the user pack first and then the factory pack, so a user report hides a factory
        /// report with the same display name.
        /// </summary>
        private LLReportContainerBase GetReport(string ReportName)
        {
            LLReportContainerPackBase[] RCPs = GetReports();

            LLReportContainerBase result = null;

            for (int i = 0; result == null && i < RCPs.Length; i++)
            {
                result = GetReport(RCPs[i], ReportName);
            }

            return result;
        }

        /// <summary>
        /// Compares display names exactly, with case counted. It returns null for a missing pack or
        /// a pack with no reports.
        /// </summary>
        private LLReportContainerBase GetReport(LLReportContainerPackBase RCP, string ReportName)
        {
            if (RCP == null || RCP.Reports == null)
            {
                return null;
            }

            foreach (LLReportContainerBase Report in RCP.Reports)
            {
                if (String.Equals(Report.DisplayName, ReportName))
                {
                    return Report;
                }
            }

            return null;
        }

        /// <summary>
        /// Appends the report to the user pack and stores it. When no user pack exists yet, a new
        /// ReportContainerPack is created and stamped with the print job owner's display name, the
        /// owner, and the setup's project type.
        /// </summary>
        private void AddReport(LLReportContainerBase Report)
        {
            LLReportContainerPackBase RCP = GetReports()[0];

            if (RCP == null)
            {
                RCP = new ReportContainerPack();
                RCP.Reports = new LLReportContainerBase[] { Report };

                ((ReportContainerPack)RCP).PrintPluginFriendlyName = PrintJobInfos.PrintJobOwnerDisplay;
                ((ReportContainerPack)RCP).PrintPluginCreationID = PrintJobInfos.PrintJobOwner;
                ((ReportContainerPack)RCP).ProjectType = _Setup.ProjectType;
            }
            else
            {
                if (RCP.Reports != null)
                {
                    // The array is copied into one that is longer by one, with the new report at
                    // the last index.
                    int nextIndex = RCP.Reports.Length;

                    LLReportContainerBase[] reports = new LLReportContainerBase[1 + nextIndex];

                    RCP.Reports.CopyTo(reports, 0);
                    reports[nextIndex] = Report;
                    RCP.Reports = reports;
                }
                else
                {
                    RCP.Reports = new LLReportContainerBase[1] { Report };
                }
            }

            StoreReports(RCP, false);
        }

        /// <summary>
        /// Adds a copy under its existing display name without asking for a new name. It also skips
        /// the version step that AddReportAs performs. An empty name returns null and nothing is
        /// stored.
        /// </summary>
        public string AddReportAsFromEinstellungen(LLReportContainerBase Report)
        {
            // The copy is marked editable and deletable, so the user can change it later, and it
            // is what gets stored and whose name is returned.
            LLReportContainerBase newReport = Report.Copy();
            string newName = Report.DisplayName;
            if (string.IsNullOrEmpty(newName))
            {
                return null;
            }

            newReport.DisplayName = newName;
            newReport.DeletingAllowed = true;
            newReport.EditingAllowed = true;
            AddReport(newReport);

            return newReport.DisplayName;
        }

        /// <summary>
        /// Adds a version-checked copy under a name the user enters. Because MustChange is true,
        /// all existing names across both packs are passed to the name dialog. Cancelling or
        /// entering an empty name returns null and stores nothing.
        /// </summary>
        public string AddReportAs(LLReportContainerBase Report)
        {
            LLReportContainerBase newReport = EnsureCorrectVersion(Report.Copy());
            string newName = GetNewReportName(Report.DisplayName, true);

            if (string.IsNullOrEmpty(newName))
            {
                return null;
            }

            newReport.DisplayName = newName;
            newReport.DeletingAllowed = true;
            newReport.EditingAllowed = true;
            AddReport(newReport);

            return newReport.DisplayName;
        }

        /// <summary>
        /// Writes the changes of a version-checked report into the stored report of the same
        /// display name. It only proceeds when exactly one pack contains that name and that pack is
        /// the user pack. Every other case shows a message and returns null.
        /// </summary>
        public string StoreReportChanges(LLReportContainerBase Report, bool overrideFactorySettings = false)
        {
            var Report2 = (ReportContainer)EnsureCorrectVersion(Report);
            if (Report2 == null)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht {1} kann nicht gespeichert werden!", Environment.NewLine, Report.DisplayName),
                                "Bericht speichern");
                return null;
            }
            // Each pack keeps its index, so 0 means the user pack and 1 means the factory pack. It
            // is paired with its first report whose display name matches, and packs with no match
            // are dropped.
            var targets =
                GetReports().Select((items, index) => new { index, items })
                            .Where(a => a != null && a.items != null && a.items.Reports != null)
                            .Select(
                                a =>
                                new
                                {
                                    a.index,
                                    container = a.items,
                                    item = a.items.Reports.Where(b => b != null && b.DisplayName.Equals(Report2.DisplayName)).FirstOrDefault()
                                })
                            .Where(a => a.item != null)
                            .OrderBy(a => a.index)
                            .ToArray();
            if (targets == null || targets.Length == 0)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht {1} kann nicht gespeichert werden! Kein Ziel gefunden.", Environment.NewLine, Report.DisplayName),
                                "Bericht speichern");
                return null;
            }
            if (targets.Length > 1)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht {1} kann nicht gespeichert werden! Ziel nicht eindeutig.", Environment.NewLine, Report.DisplayName),
                                "Bericht speichern");
                return null;
            }
            if (targets[0].index == 1)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht {1} kann nicht gespeichert werden, da dies die Systemberichte ändern würde!", Environment.NewLine, Report.DisplayName),
                                "Bericht speichern");
                return null;
            }
            LLReportContainerBase myReport = targets[0].item;
            LLReportContainerPackBase myRCP = targets[0].container;
            if (myReport == null)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht {1} kann nicht gespeichert werden!", Environment.NewLine, Report.DisplayName),
                                "Bericht speichern");
                return null;
            }

            // Owned data is copied through a serialization round trip into the stored instance
            // rather than by replacing the instance, so the pack that is written keeps its own
            // report objects.
            using (SerializationWriter sw = new SerializationWriter())
            {
                Report2.SerializeOwnedData(sw, null);

                using (SerializationReader sr = new SerializationReader(sw.ToArray()))
                {
                    myReport.DeserializeOwnedData(sr, null);

                    StoreReports(myRCP, overrideFactorySettings);

                    return myReport.DisplayName;
                }
            }
        }

        /// <summary>
        /// Renames a report in the user pack only, looked up by display name. MustChange is false,
        /// so the current name is left out of the list given to the dialog. Cancelling or entering
        /// an empty name returns null without storing.
        /// </summary>
        public string RenameReport(LLReportContainerBase Report)
        {
            LLReportContainerPackBase RCP = GetReports()[0];
            // Without a user pack, or with one that has no reports, no report is found.
            List<LLReportContainerBase> Reports = new List<LLReportContainerBase>(RCP?.Reports ?? new LLReportContainerBase[0]);

            LLReportContainerBase Dingens = Reports.Find(delegate(LLReportContainerBase Testee)
            {
                return Testee.DisplayName.Equals(Report.DisplayName);
            });

            if (Dingens == null)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht {1} kann nicht umbenannt werden!", Environment.NewLine, Report.DisplayName),
                                "Bericht umbenennen");
                return null;
            }

            string newName = GetNewReportName(Dingens.DisplayName, false);

            if (string.IsNullOrEmpty(newName))
            {
                return null;
            }

            Dingens.DisplayName = newName;

            StoreReports(RCP, false);

            return Dingens.DisplayName;
        }

        /// <summary>
        /// Removes the first user report with a matching display name and stores the pack. When no
        /// user report matches, the list stays the same but the pack is still written back. Reports
        /// that exist only in the factory pack cannot be reached.
        /// </summary>
        public void DeleteReport(LLReportContainerBase Report)
        {
            LLReportContainerPackBase RCP = GetReports()[0];

            // Without a user pack (or with one that has no reports), only factory reports exist,
            // and those cannot be deleted.
            if (RCP == null || RCP.Reports == null)
            {
                MessageBox.Show(this,
                                string.Format("Der Bericht \"{1}\" kann nicht gelöscht werden, da er mit zum System gehört!",
                                              Environment.NewLine, Report.DisplayName));
                return;
            }

            List<LLReportContainerBase> Reports = new List<LLReportContainerBase>(RCP.Reports);

            LLReportContainerBase Dingens = Reports.Find(delegate(LLReportContainerBase Testee)
            {
                return Testee.DisplayName.Equals(Report.DisplayName);
            });

            Reports.Remove(Dingens);

            RCP.Reports = Reports.ToArray();
            StoreReports(RCP, false);
        }

        #endregion

        #region Page Report

        /// <summary>
        /// Loads the page (letterhead) report that is stored under the default value of the
        /// matching BerichtsTypen member. When nothing is stored there, it falls back to the older
        /// adapter's page report for the converted project type. A result that is not already a
        /// ReportContainer is wrapped in a new one.
        /// </summary>
        internal static ReportContainer GetPageReport(LlProject llProject)
        {
            string BerichtsName = EnumProperties<BerichtsTypen>.GetDefaultValue((BerichtsTypen)llProject) as string;

            if (string.IsNullOrEmpty(BerichtsName))
            {
                return null;
            }

            LLReportContainerBase Report = Memento.Deserializer.FromDbConfigs(null, BerichtsName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName()) as LLReportContainerBase;
            if (Report == null)
            {
                Report = LL12PrintAdapter.GetPageReport(LLHelpers<global::evrilix.ListLabel12.LlPrintMode, global::evrilix.ListLabel12.LlProject>.Helper.ToProject(llProject));
            }

            if (Report is ReportContainer)
            {
                return Report as ReportContainer;
            }

            return new ReportContainer(Report);
        }

        /// <summary>
        /// Stores the page report under the same config name that GetPageReport reads. It then
        /// waits until a read-back equals the report, and restores the cursor even on failure.
        /// </summary>
        internal static void SetPageReport(LlProject llProject, ReportContainer Report)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string BerichtsName = EnumProperties<BerichtsTypen>.GetDefaultValue((BerichtsTypen)llProject) as string;

                if (string.IsNullOrEmpty(BerichtsName))
                {
                    return;
                }

                Report.SerializeToDbConfig(BerichtsName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName(), false);

                DbAccessHelpers.MainDbWaitLazyWrite(() => object.Equals(Memento.Deserializer.FromDbConfigs(null, BerichtsName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName()), Report), 500);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Asks first, with No as the default button. Only an explicit Yes resets the stored page
        /// report to its delivered state.
        /// </summary>
        internal static void ResetPageReport(LlProject llProject)
        {
            if (DialogResult.No == MessageBox.Show("Wollen Sie das Briefpapier auf den Auslieferungszustand zurücksetzen? " + Environment.NewLine +
                                     Environment.NewLine + "Alle eigenen Einstellungen gehen dabei verloren!", "Briefpapier zurücksetzen",
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                return;
            }

            ResetPageReportImp(llProject);
        }

        /// <summary>
        /// Resets the page report config without asking. An enum member with no default name does
        /// nothing.
        /// </summary>
        internal static void ResetPageReportImp(LlProject llProject)
        {
            string BerichtsName = EnumProperties<BerichtsTypen>.GetDefaultValue((BerichtsTypen)llProject) as string;

            if (string.IsNullOrEmpty(BerichtsName))
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            ConfigAccess.ResetConfig(null, BerichtsName, DbConfigLevel.Factory, typeof(LL21PrintAdapter).Assembly.GetName());
            Cursor.Current = Cursors.Default;
        }

        #endregion

        private string GetNewReportName()
        {
            return GetNewReportName(null, true);
        }

        /// <summary>
        /// Asks for a report name, offering Standard as the starting value. The names of all
        /// reports in both packs are passed to the dialog, trimmed. When renaming (MustChange
        /// false), the current name is left out. A missing Standard falls back to the print job
        /// owner's display name. Cancel returns null, and otherwise the trimmed input is returned.
        /// </summary>
        private string GetNewReportName(string Standard, bool MustChange)
        {
            List<string> names = new List<string>();

            foreach (LLReportContainerPackBase a in GetReports())
            {
                if (a != null && a.Reports != null)
                {
                    foreach (var s in a.Reports)
                    {
                        if (MustChange || !String.Equals(Standard, s.DisplayName))
                        {
                            names.Add(s.DisplayName.Trim());
                        }
                    }
                }
            }

            string description = null;
            if (string.IsNullOrEmpty(Standard))
            {
                Standard = PrintJobInfos.PrintJobOwnerDisplay;
            }
            else if (!MustChange)
            {
                description = "Druckbericht-Name einstellen";
            }

            using (GetNewNameDialog Dialog = new GetNewNameDialog(description, names))
            {
                Dialog.NewName = Standard;

                if (Dialog.ShowDialog() == DialogResult.Cancel)
                {
                    return null;
                }

                Standard = Dialog.NewName.Trim();
            }

            return Standard;
        }

        /// <summary>
        /// For an owner value O, the factory config is "LL12Print.O" and the user config is
        /// "UserLL12Print.O".
        /// </summary>
        private string GetConfigName(PrintJob printJob)
        {
            return string.Format("LL12Print.{0}", printJob.PrintJobOwner);
        }

        /// <summary>
        /// A null path is passed to the config reads, as the page report methods also do directly.
        /// </summary>
        private string GetConfigPath(PrintJob printJob)
        {
            return null;
        }

        #endregion

        #region Implementation of IPlugin

        /// <summary>
        /// The plugin type is the print adapter interface, which IsEqualType compares.
        /// </summary>
        public Type PluginType
        {
            get
            {
                return typeof(IPrintAdapter);
            }
        }

        /// <summary>
        /// Always throws, so this adapter cannot be initialized through the plugin host.
        /// </summary>
        public void Initialize(OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region Implementation of IPluginEqualityHandling

        /// <summary>
        /// IsEqual uses Equals and IsEqualInstance uses reference identity. IsEqualType compares
        /// only plugin types.
        /// </summary>
        public bool IsEqual(OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
        {
            return this.Equals(Testee);
        }

        public bool IsEqualInstance(OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
        {
            return this == Testee;
        }

        public bool IsEqualType(OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
        {
            var tt = Testee as OfficeKit.Plugin.PluginInterfaces.IPlugin;
            if (tt == null)
            {
                return false;
            }
            return object.Equals(PluginType, tt.PluginType);
        }

        #endregion
    }
}
