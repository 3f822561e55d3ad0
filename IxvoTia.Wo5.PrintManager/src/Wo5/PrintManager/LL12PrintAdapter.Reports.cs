/*
 * Connects the print engine's callbacks to the adapter and manages the report layouts and page
 * stationery stored in the configuration database. RegisterEvents attaches the AutoDefine
 * handlers. These handlers report progress per page or per table row, turn the engine's sort,
 * field and variable names into formatted names and values (FieldTest, then CreateFieldName), and
 * then hand over to LL_DefineFields or LL_DefineVariables. Parsed names are kept in ParserCache
 * and FieldTestCache, so each distinct name is parsed once. Layouts are read as a user pack and a
 * system pack, and every change is written to the user pack through StoreReports. On disposal,
 * UnregisterEvents runs before the engine is disposed, and DataCleanup only works while Disposing
 * is set.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using evrilix.ListLabel12;

using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.Wo5.PrintManager.OKListLabel;

using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.evrilix.ListLabel12;
#endregion

namespace IxvoTia.Wo5.PrintManager
{
    internal sealed partial class LL12PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter, ILlPrintAdapter<LlPrintMode, LlProject>
    {
        #region s. Handler

        #region LL Spezial Variablen

        /// <summary>
        /// Per-page hook. For output other than tickets, a print run advances the row counter and
        /// shows the percentage in the engine's progress box, while design mode reloads RowCount
        /// from the bound table and restarts RowIndex. In every case it finishes by running
        /// LL_DefineVariables, so page variables are defined for each new page.
        /// </summary>
        private void LL_AutoDefineNewPage(object sender, AutoDefineNewPageEventArgs e)
        {
            if (PrintJobInfos.OutputType != PrintJob.Types.ToTicket)
            {
                if (!e.IsDesignMode)
                {
                    // RowIndex is incremented before the division. With RowCount 4, the first call
                    // gives 100*1/4 = 25 and the fourth gives 100; the fraction is kept in float
                    // until the (int) cast truncates it.
                    Percent = (float)100 * ++RowIndex / RowCount;
                    // Only the first page passes the dialog title; later pages pass null and
                    // update only the percentage.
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
                    //DesignMode
                    RowCount = PrintJobInfos.Data.Tables[LL.DataMember].Rows.Count;
                    RowIndex = 0;
                }
            }
            // The design-mode flag of the page event is passed on, so variable definition knows
            // whether it runs in the designer.
            this.LL_DefineVariables(sender, new global::evrilix.ListLabel12.DefineElementsEventArgs(e, e.IsDesignMode, 0, false, false));
        }

        /// <summary>
        /// Per-line hook. Progress is tracked here only for ticket output that is not printed as a
        /// list, counted by root table and by row within that table. Every call, in any mode, then
        /// defines the line's fields through LL_DefineFields.
        /// </summary>
        private void LL_AutoDefineNewLine(object sender, AutoDefineNewLineEventArgs e)
        {
            if (!PrintJobInfos.PrintAsList)
            {
                if (PrintJobInfos.OutputType == PrintJob.Types.ToTicket)
                {
                    if (!e.IsDesignMode)
                    {
                        // The engine's current table name selects one of three branches: empty,
                        // the table already being tracked, or the start of another root table.
                        string llPrintDbGetCurrentTable = LL.Core.LlPrintDbGetCurrentTable(true);
                        if (string.IsNullOrEmpty(llPrintDbGetCurrentTable)) //Zwischen den Zeilen
                        {
                            ;
                        }
                        else if (string.Equals(ActualTable, llPrintDbGetCurrentTable))
                        {
                            // After the last row of the tracked table, ActualTable is cleared, so
                            // the next non-empty table name takes the new-table branch even if it
                            // is the same name.
                            if (++RowIndex == RowCount)
                            {
                                ActualTable = null;
                            }
                            else
                            {
                                // Each root table gets an equal share, split again by its rows.
                                // With TableCount 4, RowCount 10, TableIndex 2 and RowIndex 3: 25
                                // per table, 2.5 per row, so Percent = 1*25 + 3*2.5 = 32.5, shown
                                // as 32.
                                float oneTablePart = (float)100 / TableCount;
                                float onePart = oneTablePart / RowCount;
                                Percent = (TableIndex - 1) * oneTablePart + RowIndex * onePart;
                                LL.Core.LlPrintSetBoxText(null, (int)Percent);
                            }
                        }
                        else if (ActualTable == null || !llPrintDbGetCurrentTable.StartsWith(ActualTable))
                        {
                            //Neue Tabelle
                            if (TableCount == 0)
                            {
                                // The engine is asked for the root table count only when the
                                // design-mode reset below has not already set it.
                                TableCount = LL.Core.LlPrintDbGetRootTableCount();
                            }
                            float oneTablePart = (float)100 / TableCount;
                            // Percent uses TableIndex before it is incremented, so with 4 tables
                            // the second table starts at 1*25 = 25. TableIndex then becomes 2,
                            // which matches the (TableIndex - 1) used in the row formula above.
                            Percent = TableIndex * oneTablePart;
                            ++TableIndex;

                            ActualTable = llPrintDbGetCurrentTable;
                            // The row count is read from the DataSet table that has the engine's
                            // current table name, so that table must exist in LL.DataSource.
                            RowCount = ((DataSet)LL.DataSource).Tables[llPrintDbGetCurrentTable].Rows.Count;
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
                        // Design mode restarts all ticket counters and fetches the root table
                        // count anew.
                        ActualTable = null;
                        TableIndex = RowIndex = 0;
                        TableCount = LL.Core.LlPrintDbGetRootTableCount();
                        Percent = 0;
                    }
                }
            }

            this.LL_DefineFields(this.LL, new global::evrilix.ListLabel12.DefineElementsEventArgs(e, e.IsDesignMode, 0, false, false));
        }
        #endregion


        #region Wie kommt die Sortierung im Druck benamst

        /// <summary>
        /// Sort names arrive as a field name followed by " ASC" or " DESC". Each name is registered
        /// at most once in LL.Dictionary.SortOrders, mapped to a readable column name followed by "
        /// [+]" or " [-]".
        /// </summary>
        private void LL_AutoDefineTableSortOrder(object sender, AutoDefineDataItemEventArgs e)
        {
            //Name ist _ID ASC / _ID DESC
            if (LL.Dictionary.SortOrders.Contains(e.Name))
            {
                return;
            }
            string Fieldname = e.Name.Replace(" ASC", string.Empty).Replace(" DESC", string.Empty);
            // For "_ID ASC", Fieldname is "_ID" (length 3), and the character at index 4 is 'A',
            // so the order is ascending; "_ID DESC" yields 'D'.
            bool Ascending = e.Name[Fieldname.Length + 1] == 'A';
            DataColumnParseResult dcpr;
            // ParserCache is shared with CreateFieldName, so each field name is parsed into a
            // DataColumnParseResult only once.
            if (!ParserCache.TryGetValue(Fieldname, out dcpr))
            {
                dcpr = new DataColumnParseResult(Fieldname);
                ParserCache.Add(Fieldname, dcpr);
            }
            string ResultName = null;
            if (dcpr.IDType == IDTypes.NoID)
            {
                // A column without an ID type keeps its own name, unless that name begins with an
                // underscore; such sort orders are suppressed and not offered.
                if (!dcpr.DataColumnName.StartsWith("_"))
                {
                    ResultName = dcpr.DataColumnName;
                }
                else
                {
                    e.Suppress = true;
                    return;
                }
            }
            else
            {
                // For ID columns, the prefix is switched off before the column name is read, so
                // the readable name is taken without it.
                dcpr.HasPrefix = false;
                ResultName = dcpr.DataColumn;
            }
            // When the readable name equals the incoming field name, nothing is added.
            if (string.Equals(Fieldname, ResultName))
            {
                return;
            }
            LL.Dictionary.SortOrders.Add(e.Name, ResultName + (Ascending ? " [+]" : " [-]"));
        }

        #endregion

        #region Was passiert mit Felder und Variablen

        #region Im allgemeinen (Toolkit der Prozessfotke)

        /// <summary>
        /// Turns an engine name into prefix/field parts. Results are cached per name, so the
        /// parsing runs once for each distinct name; null for names that cannot be resolved is
        /// not cached.
        /// </summary>
        private string[] FieldTest(string Name)
        {
            // The result is {prefix, field}. Callers treat null or an empty array as a name that
            // cannot be resolved.
            string[] Result;
            if (FieldTestCache.TryGetValue(Name, out Result))
            {
                return Result;
            }
            // For a relation name, each captured relation adds "parent@child:", with both parts
            // formatted through CreateFieldName. Two relations thus give "p1@c1:p2@c2:" as the
            // prefix, and the Field group becomes the second element.
            Match m = RelationFieldParser.Match(Name);
            if (m.Success)
            {
                StringBuilder sb = new StringBuilder();

                Group relation = m.Groups["Relation"];
                Group child = m.Groups["Child"];
                Group parent = m.Groups["Parent"];
                for (int i = 0; i < relation.Captures.Count; i++)
                {
                    string[] pPrefix = FieldTest2(parent.Captures[i].Value);
                    object[] FormatValues;
                    string[] PostFixes;
                    // DBNull.Value is passed because only the name part is formatted here, not a
                    // field value. A null StringBuilder means that part could not be formatted,
                    // and the whole name fails.
                    sb = CreateFieldName(sb, pPrefix, DBNull.Value, out FormatValues, out PostFixes);
                    if (sb == null)
                    {
                        return null;
                    }
                    string[] cPrefix = FieldTest2(child.Captures[i].Value);
                    sb = CreateFieldName(sb.Append('@'), cPrefix, DBNull.Value, out FormatValues, out PostFixes);
                    if (sb == null)
                    {
                        return null;
                    }
                    sb.Append(':');
                }

                Result = new string[] { sb.ToString(), m.Groups["Field"].Value };
            }
            else
            {
                // FieldTest2 throws when the name does not match FieldPathParser; the exception
                // leaves the process and nothing is cached.
                Result = FieldTest2(Name);
            }

            // TryGetValue failed above, so the key is new and Add cannot collide.
            FieldTestCache.Add(Name, Result);
            return Result;
        }

        /// <summary>
        /// Appends the prefix and the format string that PrintJobHelpers.ObjectConverter returns
        /// for the field, together with one value per postfix. Empty parts leave sb unchanged and
        /// both outputs null, while more than two parts return null. Null is also returned when the
        /// converter gives no format string, no values or postfixes, or counts that differ. Callers
        /// suppress the element on null. On success, Values and PostFixes have the same non-zero
        /// length, so index 0 exists.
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
            DataColumnParseResult dcpr;
            // The second part is the field name; its parse result is taken from ParserCache or
            // created and cached.
            if (!ParserCache.TryGetValue(parts[1], out dcpr))
            {
                dcpr = new DataColumnParseResult(parts[1]);
                ParserCache.Add(parts[1], dcpr);
            }
            string FormatString = PrintJobHelpers.ObjectConverter(dcpr, value, GlobalSettings, out PostFixes, out Values);
            if (FormatString == null || Values.Length == 0 || PostFixes.Length == 0 || PostFixes.Length != Values.Length)
            {
                return null;
            }
            return sb.Append(FormatString);
        }


        /// <summary>
        /// Splits a name with FieldPathParser into its Path and Field groups. It always returns two
        /// elements or throws.
        /// </summary>
        private string[] FieldTest2(string Name)
        {
            Match m = FieldPathParser.Match(Name);
            if (m.Success)
            {
                return new string[] { m.Groups["Path"].Value, m.Groups["Field"].Value };
            }
            throw new Exception("Parser cannot parse Name!");
        }

        #endregion

        #region Variablen
        /// <summary>
        /// Runs for each variable the engine defines automatically. In a print run it first reports
        /// the current Percent as the engine's progress. Names that FieldTest or CreateFieldName
        /// cannot resolve are suppressed.
        /// </summary>
        private void LL_AutoDefineVariable(object sender, AutoDefineElementEventArgs e)
        {
            if (!e.IsDesignMode)
            {
                e.ProgressPercent = (int)Percent;
            }


            string[] prefix = FieldTest(e.Name);
            if (prefix == null || prefix.Length == 0)
            {
                e.Suppress = true;
                return;
            }
            object[] Values;
            string[] PostFixes;
            StringBuilder sb = CreateFieldName(new StringBuilder(), prefix, e.Value, out Values, out PostFixes);
            if (sb == null)
            {
                e.Suppress = true;
                return;
            }
            // count marks the end of the base name. Element 0 replaces the event's own name and
            // value. Each further postfix truncates sb back to count and adds base plus
            // PostFixes[i] as a separate variable with Values[i], so three postfixes give the
            // event's variable plus two extra ones.
            int count = sb.Length;
            e.Name = sb.ToString();
            e.Value = Values[0];
            for (int i = 1; i < PostFixes.Length; i++)
            {
                sb.Length = count;
                LL.Variables.Add(sb.Append(PostFixes[i]).ToString(), Values[i]);
            }
        }
        #endregion




        #region Felder
        private void LL_AutoDefineField(object sender, AutoDefineElementEventArgs e)
        {
            // Translates field names like LL_AutoDefineVariable does, then decides which of the
            // resulting fields to define.
            string[] prefix = FieldTest(e.Name);
            if (prefix == null || prefix.Length == 0)
            {
                e.Suppress = true;
                return;
            }

            string DataTable = LL.Core.LlPrintDbGetCurrentTable();
            string Relation = LL.Core.LlPrintDbGetCurrentTableRelation();

            object[] Values;
            string[] PostFixes;
            StringBuilder sb = CreateFieldName(new StringBuilder(), prefix, e.Value, out Values, out PostFixes);
            if (sb == null)
            {
                e.Suppress = true;
                return;
            }
            int count;
            string name;
            // In a print run with AdvancedDataBinding, only names the engine reports as used are
            // defined. An unused main field is suppressed, and unused postfix fields are skipped.
            // In design mode or without AdvancedDataBinding, every postfix field is added.
            if (!e.IsDesignMode && LL.AdvancedDataBinding)
            {
                count = sb.Length;
                e.Name = sb.ToString();
                if (!LL.Core.LlPrintIsFieldUsed(e.Name))
                {
                    e.Suppress = true;
                }
                else
                {
                    e.Value = Values[0];
                }
                // Each pass truncates sb to the base name before appending the next postfix, so
                // the names do not build on each other.
                for (int i = 1; i < PostFixes.Length; i++)
                {
                    sb.Length = count;
                    name = sb.Append(PostFixes[i]).ToString();
                    if (LL.Core.LlPrintIsFieldUsed(name))
                    {
                        LL.Fields.Add(name, Values[i]);
                    }
                }
            }
            else
            {
                count = sb.Length;
                e.Name = sb.ToString();
                e.Value = Values[0];
                for (int i = 1; i < PostFixes.Length; i++)
                {
                    sb.Length = count;
                    LL.Fields.Add(sb.Append(PostFixes[i]).ToString(), Values[i]);
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region P.I. Interface VIEW
        public KitPrintServiceInfos PrintServiceProvider
        {
            get 
            { 
                // Passed through from the owning object on every read.
                return Owner.PrintServiceProvider;
            }
        }

        public bool IsLatestReportFileVersion(LLReportContainerBase Report)
        {
            return true;
        }

        public event Action<LLReportContainerBase> RefreshReportExtern;
        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes the engine and the job data at most once; repeated or nested calls return
        /// early. Failures are logged through Trace and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (DisposeSync)
            {
                // The instance leaves the shared CurrentlyActiveAdapters list before the disposed
                // check, so every call, including repeated ones, makes sure it is no longer
                // listed. The list is locked because other adapters use it too.
                lock (CurrentlyActiveAdapters)
                {
                    CurrentlyActiveAdapters.RemoveAll((LL12PrintAdapter a) => object.ReferenceEquals(a, this));
                }

                if (Disposed || Disposing)
                {
                    return;
                }
                // Disposing must be set before DataCleanup, which returns at once without it.
                Disposing = true;
                try
                {
                    // On the managed path, events are detached first so the engine no longer calls
                    // the handlers. Then the data is cleared and the engine disposed. Setting _LL
                    // to null makes the next block skip.
                    if (disposing && _LL != null)
                    {
                        UnregisterEvents();
                        DataCleanup();
                        _LL.Dispose();
                        _LL = null;
                        if (EnsureLogFileRights != null)
                        {
                            EnsureLogFileRights.SetNeededRights(null);
                        }
                        
                    }
                    // Reached with a live engine only when called from the finalizer. Each step
                    // has its own try, so one failure is logged and the remaining steps still run.
                    if (_LL != null)
                    {
                        try
                        {
                            UnregisterEvents();
                        }
                        catch (Exception e)
                        {
                            System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(e));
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
                                EnsureLogFileRights.SetNeededRights(null);
                            }
                        }
                        catch (Exception exc)
                        {
                            System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(exc));
                        }
                    }
                    base.Dispose(disposing);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(e));
                }
                finally
                {
                    // The instance counts as disposed even when a step failed and was logged, so
                    // later calls do not retry.
                    Disposed = true;
                    Disposing = false;
                }

                GC.SuppressFinalize(this);
            }
        }

        private void DataCleanup()
        {
            // Only works during Dispose. It clears and drops ExtraSettings and Data of the job and
            // the adapter's PrintData. PrintData is handled only when PrintJobInfos is set.
            if (!Disposing)
            {
                return;
            }
            if (PrintJobInfos != null)
            {
                if (PrintJobInfos.ExtraSettings != null)
                {
                    PrintJobInfos.ExtraSettings.Clear();
                    PrintJobInfos.ExtraSettings = null;
                }
                if (PrintJobInfos.Data != null)
                {
                    PrintJobInfos.Data.Clear();
                    PrintJobInfos.Data = null;
                }
                if (PrintData != null)
                {
                    PrintData.Clear();
                    PrintData = null;
                }
            }
        }

        private void UnregisterEvents()
        {
            if (this._LL == null)
            {
                return;
            }
            // The local copy shadows the field. Detaching DataSource and these nine handlers
            // mirrors RegisterEvents exactly; both lists must change together, or a handler stays
            // subscribed to the engine.
            OKListLabel _LL = this._LL;
            _LL.DataSource = null;
            _LL.AutoDefineField -= LL_AutoDefineField;
            _LL.AutoDefineVariable -= LL_AutoDefineVariable;
            _LL.AutoDefineTableSortOrder -= LL_AutoDefineTableSortOrder;
            _LL.AutoDefineNewLine -= LL_AutoDefineNewLine;
            _LL.AutoDefineNewPage -= LL_AutoDefineNewPage;
            _LL.DefineFields -= LL_DefineFields;
            _LL.DefineVariables -= LL_DefineVariables;
            _LL.DefinePrintOptions -= LL_DefinePrintOptions;
            _LL.ExpressionError -= LL_ExpressionError;
        }

        private void RegisterEvents()
        {
            // There is no null check, so _LL must already be created when this runs.
            OKListLabel _LL = this._LL;
            _LL.AutoDefineField += LL_AutoDefineField;
            _LL.AutoDefineVariable += LL_AutoDefineVariable;
            _LL.AutoDefineTableSortOrder += LL_AutoDefineTableSortOrder;
            _LL.AutoDefineNewLine += LL_AutoDefineNewLine;
            _LL.AutoDefineNewPage += LL_AutoDefineNewPage;
            _LL.DefineFields += LL_DefineFields;
            _LL.DefineVariables += LL_DefineVariables;
            _LL.DefinePrintOptions += LL_DefinePrintOptions;
            _LL.ExpressionError += LL_ExpressionError;
        }

        ~LL12PrintAdapter()
        {
            // The finalizer takes the guarded path in Dispose, where each step is wrapped and
            // logged.
            Dispose(false);
        }
        #endregion

        #region IWin32Window
        IntPtr IWin32Window.Handle
        {
            get { return Handle; }
        }

        /// <summary>
        /// Besitzer der Meldungen des Adapters: das Fenster des Aufrufers liegt in einer anderen Domäne; Monos MessageBox sucht den
        /// Besitzer über Control.FromHandle in der eigenen und fände keinen (NullReferenceException): dort ohne Besitzer.
        /// </summary>
        private IWin32Window MeldungsBesitzer
        {
            get { return Type.GetType("Mono.Runtime") == null ? this : null; }
        }
        #endregion

        #region ReportFile


        #region Settings

        public string GetSetupDialogTitle()
        {
            return GetDialogTitle(PrintJobInfos);
        }

        /// <summary>
        /// Element 0 is the user pack, stored under "User" plus the config name, and element 1 is
        /// the system pack under the config name itself. Either is null when nothing is stored.
        /// Methods that change layouts only modify element 0.
        /// </summary>
        public LLReportContainerPackBase[] GetReports()
        {
            string ConfigPath = GetConfigPath(PrintJobInfos);
            string ConfigName = GetConfigName(PrintJobInfos);

            ReportContainerPack Pack = Memento.Deserializer.FromDbConfigs(ConfigPath, ConfigName, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName()) as ReportContainerPack;


            ReportContainerPack Pack1 = Memento.Deserializer.FromDbConfigs(
                ConfigPath,
                "User" + ConfigName,
                DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName()) as ReportContainerPack;

            return new LLReportContainerPackBase[2] { Pack1, Pack };
        }

        /// <summary>
        /// Writes the pack as the user pack, then uses MainDbWaitLazyWrite with a check that
        /// rereads the user pack until it equals RCP. The wait cursor is restored in finally even
        /// when writing fails.
        /// </summary>
        private void StoreReports(LLReportContainerPackBase RCP)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string ConfigName = GetConfigName(PrintJobInfos);
                RCP.SerializeToDbConfig("User" + ConfigName, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName(), false);
                DbAccessHelpers.MainDbWaitLazyWrite(10, () => object.Equals(GetReports()[0], RCP), 500);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private LLReportContainerBase GetReport(string ReportName)
        {
            // The user pack is searched first, so a user layout hides a system layout with the
            // same DisplayName. The result is null when neither has it.
            LLReportContainerPackBase[] RCPs = GetReports();
            LLReportContainerBase Report = null;
            for (int i = 0; Report == null && i < RCPs.Length; i++)
            {
                Report = GetReport(RCPs[i], ReportName);
            }
            return Report;
        }

        private LLReportContainerBase GetReport(LLReportContainerPackBase RCP, string ReportName)
        {
            if (RCP == null || RCP.Reports == null)
            {
                return null;
            }
            // Names are compared exactly with string.Equals, and the first match wins.
            foreach (LLReportContainerBase Item in RCP.Reports)
            {
                if (string.Equals(Item.DisplayName, ReportName))
                {
                    return Item;
                }
            }
            return null;
        }

        private void AddReport(LLReportContainerBase Report)
        {
            // Appends the layout to the user pack and stores it; names are not checked for
            // duplicates here.
            LLReportContainerPackBase RCP = GetReports()[0];

            // Without a user pack, a new one is created that carries the job owner's display name,
            // the owner ID and the setup's project type.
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
                LLReportContainerBase[] Reports;
                if (RCP.Reports != null)
                {
                    // The array is replaced by one that is one element longer; with 3 reports,
                    // Report ends up at index 3 of a 4-element array.
                    int n = RCP.Reports.Length;
                    Reports = new LLReportContainerBase[n + 1];
                    RCP.Reports.CopyTo(Reports, 0);
                    Reports[n] = Report;
                }
                else
                {
                    Reports = new LLReportContainerBase[] { Report };
                }
                RCP.Reports = Reports;
            }
            StoreReports(RCP);
        }

        public string AddReportAsFromEinstellungen(LLReportContainerBase Report)
        {
            // Adds a copy under its existing name, without asking; an empty name returns null and
            // stores nothing. The copy is marked as deletable and editable.
            LLReportContainerBase nRep = Report.Copy();
            string nRepDisplayName = Report.DisplayName;
            if (string.IsNullOrEmpty(nRepDisplayName))
            {
                return null;
            }
            nRep.DisplayName = nRepDisplayName;
            nRep.DeletingAllowed = true;
            nRep.EditingAllowed = true;
            this.AddReport(nRep);
            return nRep.DisplayName;
        }

        public string AddReportAs(LLReportContainerBase Report)
        {
            LLReportContainerBase nRep = Report.Copy();
            // MustChange true passes every existing name, the current one included, to the dialog
            // as taken. Cancel returns null, and nothing is added.
            string nRepDisplayName = this.GetNewReportName(Report.DisplayName, true);
            if (string.IsNullOrEmpty(nRepDisplayName))
            {
                return null;
            }
            nRep.DisplayName = nRepDisplayName;
            nRep.DeletingAllowed = true;
            nRep.EditingAllowed = true;
            this.AddReport(nRep);
            return nRep.DisplayName;
        }

        public string StoreReportChanges(LLReportContainerBase Report, bool overrideFactory = false)
        {
            // Returns the stored name, or null after a message when no layout in the user pack has
            // the same name.
            LLReportContainerPackBase RCP = GetReports()[0];

            // Only the user pack is searched, so layouts that exist only in the system pack cannot
            // be changed here. Without a user pack, or with one that has no reports, none is found.
            List<LLReportContainerBase> list = new List<LLReportContainerBase>(RCP?.Reports ?? new LLReportContainerBase[0]);
            LLReportContainerBase find = list.Find(delegate(LLReportContainerBase Testee)
            {
                return Testee.DisplayName.Equals(Report.DisplayName);
            });

            if (find == null)
            {
                MessageBox.Show(MeldungsBesitzer,
                    string.Format("Der Bericht {1} kann nicht gespeichert werden!"
                    , Environment.NewLine, Report.DisplayName), "Bericht speichern");
                return null;
            }


            // The content is moved by serializing Report and deserializing it into the found
            // instance, so the pack keeps its own object and StoreReports writes the new content.
            using (SerializationWriter sw = new SerializationWriter())
            {
                Report.SerializeOwnedData(sw, null);
                using (SerializationReader sr = new SerializationReader(sw.ToArray()))
                {
                    find.DeserializeOwnedData(sr, null);

                    StoreReports(RCP);
                    return find.DisplayName;
                }
            }
        }

        public string RenameReport(LLReportContainerBase Report)
        {
            // Only user-pack layouts can be renamed. Cancel or an empty name returns null and
            // leaves the pack unchanged.
            LLReportContainerPackBase RCP = GetReports()[0];

            List<LLReportContainerBase> list = new List<LLReportContainerBase>(RCP?.Reports ?? new LLReportContainerBase[0]);
            LLReportContainerBase find = list.Find(delegate(LLReportContainerBase Testee)
            {
                return Testee.DisplayName.Equals(Report.DisplayName);
            });

            if (find == null)
            {
                MessageBox.Show(MeldungsBesitzer, string.Format("Der Bericht {1} kann nicht umbenannt werden!", Environment.NewLine, Report.DisplayName), "Bericht umbenennen");
                return null;
            }

            // MustChange false leaves the current name out of the taken names, so the dialog can
            // keep it, and it shows the settings comment.
            string name = GetNewReportName(find.DisplayName, false);
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            find.DisplayName = name;
            StoreReports(RCP);
            return find.DisplayName;
        }

        public void DeleteReport(LLReportContainerBase Report)
        {
            LLReportContainerPackBase RCP = GetReports()[0];

            // No user pack (or one without reports) means the layout can only be a system one, so
            // deletion is refused.
            if (RCP == null || RCP.Reports == null)
            {
                MessageBox.Show(MeldungsBesitzer, string.Format("Der Bericht \"{1}\" kann nicht gelöscht werden, da er mit zum System gehört!", Environment.NewLine, Report.DisplayName));
                return;
            }
            // Removes the first user layout with the same name and stores the pack.
            List<LLReportContainerBase> list = new List<LLReportContainerBase>(RCP.Reports);
            LLReportContainerBase find = list.Find(delegate(LLReportContainerBase Testee)
            {
                return Testee.DisplayName.Equals(Report.DisplayName);
            });
            // When no name matches, find is null, List.Remove removes nothing, and the unchanged
            // pack is stored again.
            list.Remove(find);
            RCP.Reports = list.ToArray();
            StoreReports(RCP);
        }


        #endregion

        #region Druckbriefpapier

        internal static ReportContainer GetPageReport(LlProject llProject)
        {
            // The project value is cast to BerichtsTypen; that type's default-value string is the
            // config name of the page stationery. The result is null when there is no such string
            // or nothing is stored under it.
            string defaultValue = EnumProperties<BerichtsTypen>.GetDefaultValue((BerichtsTypen)llProject) as string;
            if (string.IsNullOrEmpty(defaultValue))
            {
                return null;
            }
            return Memento.Deserializer.FromDbConfigs(null, defaultValue, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName()) as ReportContainer;
        }
        internal static void SetPageReport(LlProject llProject, LLReportContainerBase Report)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string defaultValue = EnumProperties<BerichtsTypen>.GetDefaultValue((BerichtsTypen)llProject) as string;
                if (string.IsNullOrEmpty(defaultValue))
                {
                    return;
                }
                // Stored at System level under the same name GetPageReport reads.
                Report.SerializeToDbConfig(defaultValue,
                    DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName(), false);

                // Waits until the reread stationery compares equal to Report with ==.
                DbAccessHelpers.MainDbWaitLazyWrite(10, () =>
                            Memento.Deserializer.FromDbConfigs(null, defaultValue, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName()) == Report
                    , 500);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        internal static void ResetPageReport(LlProject llProject)
        {
            // The question defaults to No (Button2), so confirming by default aborts; only Yes
            // resets.
            if (DialogResult.No == MessageBox.Show("Wollen Sie das Briefpapier auf den Auslieferungszustand zurücksetzen? " + Environment.NewLine + Environment.NewLine + "Alle eigenen Einstellungen gehen dabei verloren!", "Briefpapier zurücksetzen", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            ResetPageReportImp(llProject);
        }

        /// <summary>
        /// Resets the stationery's stored config; nothing happens when the project has no config
        /// name.
        /// </summary>
        internal static void ResetPageReportImp(LlProject llProject)
        {
            string defaultValue = EnumProperties<BerichtsTypen>.GetDefaultValue((BerichtsTypen)llProject) as string;
            if (string.IsNullOrEmpty(defaultValue))
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            ConfigAccess.ResetConfig(null, defaultValue, DbConfigLevel.System, typeof(LL12PrintAdapter).Assembly.GetName());
            Cursor.Current = Cursors.Default;
        }

        #endregion


        private string GetNewReportName()
        {
            return GetNewReportName(null, true);
        }

        /// <summary>
        /// Collects the trimmed names of both packs and passes them to GetNewNameDialog as existing
        /// names. With MustChange false, Standard is left out of that list, so it may be kept. An
        /// empty Standard defaults to the job owner's display name. The result is trimmed; Cancel
        /// returns null.
        /// </summary>
        private string GetNewReportName(string Standard, bool MustChange)
        {
            List<string> oldNames = new List<string>();
            foreach (LLReportContainerPackBase Pack in GetReports())
            {
                if (Pack != null && Pack.Reports != null)
                {
                    foreach (LLReportContainerBase Report in Pack.Reports)
                    {
                        if (MustChange || !string.Equals(Standard, Report.DisplayName))
                        {
                            oldNames.Add(Report.DisplayName.Trim());
                        }
                    }
                }
            }


            string Comment = null;
            if (string.IsNullOrEmpty(Standard))
            {
                Standard = PrintJobInfos.PrintJobOwnerDisplay;
            }
            else if (!MustChange)
            {
                Comment = "Druckbericht-Name einstellen";
            }

            using (GetNewNameDialog Dialog = new GetNewNameDialog(Comment, oldNames))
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


        #endregion

        #region Generation der IDs

        private string GetConfigName(PrintJob printJob)
        {
            // An owner "Rechnung" gives "LL12Print.Rechnung"; the user pack adds "User" in front
            // of this name.
            return string.Format("LL12Print.{0}", printJob.PrintJobOwner);
        }

        private string GetConfigPath(PrintJob printJob)
        {
            return null;
        }

        #endregion




        #region IPlugin

        public Type PluginType
        {
            get { return typeof(IPrintAdapter); }
        }

        public void Initialize(IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region IPluginEqualityHandling Members

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return Equals(Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return this == Testee;
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            // Only IPlugin instances can match, and they match when their PluginType equals this
            // adapter's type.
            IPlugin p = Testee as IPlugin;
            if (p == null)
            {
                return false;
            }
            return object.Equals(this.PluginType, p.PluginType);
        }

        #endregion

        #endregion
        #region Regullierung des Briefpapier

        /// <summary>
        /// Each stored pack that matches the name pattern has every report passed through
        /// ChangeReport with the pack's PrintPluginCreationID; the pack is then assigned back
        /// through CP.Data. The List, Card and Label stationery reports, where stored, are handled
        /// the same way with "Briefpapier" and saved through SetPageReport.
        /// </summary>
        static internal void ReportFindReplace()
        {
            using (var CPs = LL12PrintManager.GetReportContainerPackEnumerator("LL12Print.%", true))
            {
                while (CPs.MoveNext())
                {
                    var CP = CPs.Current;
                    LLReportContainerPackBase RCP = CP.Data;
                    foreach (ReportContainer Report in RCP.Reports)
                    {
                        ChangeReport(Report, RCP.PrintPluginCreationID);
                    }
                    CP.Data = RCP;
                }
            }

            ReportContainer Report1 = GetPageReport(LlProject.List);
            if (Report1 != null)
            {
                ChangeReport(Report1, "Briefpapier");
                SetPageReport(LlProject.List, Report1);
            }
            Report1 = GetPageReport(LlProject.Card);
            if (Report1 != null)
            {
                ChangeReport(Report1, "Briefpapier");
                SetPageReport(LlProject.Card, Report1);
            }
            Report1 = GetPageReport(LlProject.Label);
            if (Report1 != null)
            {
                ChangeReport(Report1, "Briefpapier");
                SetPageReport(LlProject.Label, Report1);
            }
        }

        private static void ChangeReport(ReportContainer Report, string PrintPluginCreationID)
        {
            string Text;
            // The layout bytes are read and written back with Encoding.Default, so both directions
            // use the same code page.
            using (MemoryStream ms = new MemoryStream(Report.ReportFile))
            {
                using (StreamReader sw = new StreamReader(ms, Encoding.Default))
                {
                    Text = sw.ReadToEnd();
                }
            }
            Text = ChangeReportFileText(Text, Report.DisplayName, PrintPluginCreationID);
            using (MemoryStream ms = new MemoryStream())
            {
                // The writer is disposed before ToArray, which flushes its buffered text into the
                // stream; otherwise the array could be missing the end of the text.
                using (StreamWriter sw = new StreamWriter(ms, Encoding.Default))
                {
                    sw.Write(Text);
                }
                Report.ReportFile = ms.ToArray();
            }
        }

        private static string ChangeReportFileText(string ReportText, string DisplayName, string PrintPluginCreationID)
        {
            System.Diagnostics.Debugger.Break();
            return ReportText;
        }

        #endregion

        public LLReportContainerBase EnsureCorrectVersion(LLReportContainerBase Report)
        {
            // Null is passed through, and a ReportContainer is returned unchanged.
            if (Report == null)
            {
                return null;
            }
            if (Report is ReportContainer)
            {
                return Report;
            }
            // Every other container type is rejected with an InvalidCastException.
            throw new InvalidCastException("Es wird versucht einen aktuellen ReportContainer in einen LL12ReportContainer umzuwandeln!");
        }


        public static bool CleanCacheRequested { get; set; }
    }
}
