/*
 * Prints the selected Vorgang rows, or saves them as PDF, with one print plugin per row; the
 * per-row workers are chained so that settings and output follow row order. Print_Distincts builds
 * a shared PrintDistincs_ParallelExecutionState and one BatchPrintJob per row, each running
 * PrintDistincs_HandlePrintItem. It then waits for the jobs in index order on the UI thread and
 * folds their results into one outcome. Each worker waits for its predecessor's first signal
 * before preparing and for its second signal before printing. The first row's plugin runs the full
 * init, and its serialized settings are applied to every later row. The remaining members build
 * the print menus of the main and detail lists and dispose sessions when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;

using IxvoTia.OfficeKit;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.RemoteLoader;

using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.Vorgang.Properties;

using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;

using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;


using IxvoTia.OfficeKit.Krypton.Toolkit;

using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        /// <summary>
        /// Returns the combined result for all rows. BatchTargetPath goes in as the suggested
        /// output folder and comes back as whatever folder the first row's plugin reported.
        /// </summary>
        private OfficeKit.Printing.KitPrintJobResult Print_Distincts(DataRow[] RowsToProceed
            , string creationId, string DataSetKey
            , bool isPDF, ref string BatchTargetPath)
        {
            // With nothing selected the user gets a notice, and DataMismatchError is returned
            // before any dataset, job or wait form is created.
            if (RowsToProceed.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("Sie können nur Datensätze verarbeiten, die in der Liste ausgewählt wurden!"
                    , "office freund", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
                return KitPrintJobResult.DataMismatchError;
            }
            // The rows are copied into a sorted, filtered dataset that the workers read from. The
            // outer finally cleans it up.
            SimmoTech.Utils.Data.FastSerializableDataSet ds = GetSortedFilteredDataSet(GetDataSet(DataSetKey), RowsToProceed, false);

            // Keyboard and mouse input stay blocked for the whole batch. The outer finally allows
            // them again, even when printing throws.
            SupressKeys();
            SupressClicks();
            try
            {
                DataTable Table = ds.Tables[0];
                // One job per row; this count is also passed to the shared state and used as the
                // divisor for progress.
                int Groupcount = Table.Rows.Count;

                using (OfficeKit.Helpers.OperationFeedbackForm WaitForm = new OfficeKit.Helpers.OperationFeedbackForm(isPDF ? "PDF-Ausgabe" : "Drucker-Ausgabe", MainPageName, TimeSpan.Zero))
                using (var AbortSupport = new AbortSupport(WaitForm))
                {
                    var Localfeedback = ((OfficeKit.Helpers.OperationThread.IOperationFeedback)WaitForm);

                    Localfeedback.Idle();

                    Localfeedback.UseMainProcesseFeedback = true;

                    Localfeedback.SendMessage(string.Format("{0} {1} {2}."
                                , Groupcount, MainPageName, isPDF ? "speichern" : "drucken")
                            , isPDF ? "PDF-Ausgabe" : "Drucker-Ausgabe", OfficeKit.Helpers.KitMessageType.Culture);

                    // Progress is counted in per mille of the main process and starts at zero
                    // before any job finishes.
                    Localfeedback.PromilleMainProcess = 0;

                    // For PDF output the plugins are asked to print quietly; printer output passes
                    // false.
                    bool tryQuiet = isPDF;

                    // The state carries the job array, the running overall result, the printed and
                    // prepared indexes, the first row's settings and the batch folder. It also
                    // holds this form's handle, which each plugin receives as its print owner.
                    PrintDistincs_ParallelExecutionState state = new PrintDistincs_ParallelExecutionState(
                        Groupcount, this.Handle, BatchTargetPath);

                    GetPluginDelegate printUtility = PrintDistincs_HandlePrintItem;

                    try
                    {
                        // Each job gets its row, its index and the shared state. It is also handed
                        // the job three positions earlier, or null for the first three rows.
                        int Z = 0;
                        foreach (DataRow row in Table.Rows)
                        {
                            state.Jobs[Z] 
                                = new BatchPrintJob(printUtility
                                    , (Z >= 3)
                                        ? state.Jobs[Z - 3]
                                        : null, creationId, row, state, Z, tryQuiet, Localfeedback, AbortSupport);
                            Z++;
                        }
                    }
                    finally
                    {
                        // JobCreationFinished runs in a finally so that workers blocked in
                        // WaitForAllJobsCreated are released even if building a job throws.
                        state.JobCreationFinished();
                    }
                    try
                    {

                        // Results are collected strictly in row order, whatever order the jobs
                        // complete in.
                        for (int i = 0; i < Groupcount; i++)
                        {
                            // An abort request ends collection before waiting on the next job and
                            // records UserAborted as the overall result.
                            if (AbortSupport.AbortRequested)
                            {
                                state.CurrentPrintState = KitPrintJobResult.UserAborted;
                                break;
                            }
                            BatchPrintJob bJob = state.Jobs[i];
                            // Polls in 200 ms slices until WaitOne reports the job finished or
                            // aborted, calling Idle on the feedback between slices.
                            while (!WaitOne(bJob, TimeSpan.FromMilliseconds(200)))
                            {
                                Localfeedback.Idle();
                            }
            
                            // Checked again because the abort may have arrived while waiting; the
                            // finished job's result is then not read.
                            if (AbortSupport.AbortRequested)
                            {
                                state.CurrentPrintState = KitPrintJobResult.UserAborted;
                                break;
                            }
                            var ri = bJob.GetResult();
                            bJob.Dispose();

                            // Only a None or Success overall state is overwritten, so the first
                            // non-success result stays the outcome. Example: results Success then
                            // DataMismatchError leave DataMismatchError, and the loop stops at the
                            // check below.
                            if (state.CurrentPrintState == KitPrintJobResult.None)
                            {
                                state.CurrentPrintState = ri;
                            }
                            else if (state.CurrentPrintState == KitPrintJobResult.Success)
                            {
                                state.CurrentPrintState = ri;
                            }

                            // Example with 3 rows: after row 0 it is round(1000/3) = 333, after
                            // row 1 round(2000/3) = 667, after row 2 1000.
                            Localfeedback.PromilleMainProcess = (int)(Math.Round((decimal)((i + 1) * 1000) / Groupcount));
                            // The first failing row stops collection, and Printed is not advanced
                            // for it.
                            if (state.CurrentPrintState != KitPrintJobResult.Success)
                                break;
                            // Printed holds the index of the last row whose result was Success.
                            // The finally passes it to every job.
                            state.Printed = i;
                            Localfeedback.SendMessage(string.Format("{3} von {0} {1} {2}."
                                    , Groupcount, MainPageName, isPDF ? "gespeichert" : "gedruckt", i + 1)
                                , isPDF ? "PDF-Ausgabe" : "Drucker-Ausgabe", OfficeKit.Helpers.KitMessageType.Info);
                        }

                    }
                    finally
                    {
                        // Every job, including those never waited on after a break, is validated
                        // against the last printed index and disposed.
                        foreach(var job in state.Jobs)
                        {
                            job.Validate(state.Printed);
                            job.Dispose();
                        }

                    }

                    // Hands back the folder that the first row's init may have changed through the
                    // state.
                    BatchTargetPath = state.BatchTargetPath;
                    return state.CurrentPrintState;
                }
            }
            finally
            {
                IxvoTia.OfficeKit.Remoting.Data.DataSetHelpers.CleanDS(ds);
                AllowClicks();
                AllowKeys();    
            }
        }

        /// <summary>
        /// Worker body for one row. It resolves the row's print plugin and either runs the full
        /// init (row 0) or copies row 0's settings, then prints. Set1 and Set2 on its own job
        /// release the next row's worker at each stage.
        /// </summary>
        private static OfficeKit.Printing.KitPrintJobResult PrintDistincs_HandlePrintItem(string creationID
            , System.Data.DataRow row, PrintDistincs_ParallelExecutionState State, int ItemIndex, bool TryQuiet
            , OfficeKit.Helpers.OperationThread.IOperationFeedback feedback, AbortSupport abort)
        {
            // Names the thread like "PrintDistincts 2/5" for row index 1 of five.
            System.Threading.Thread.CurrentThread.Name = string.Format("PrintDistincts {0}/{1}"
                , ItemIndex + 1, State.PrintItems.Length);
            // showName reads "2 von 5" for index 1 of five jobs; strRowInfo adds the multi-line
            // row description used in messages and the error log.
            string showName = ((ItemIndex + 1).ToString() + " von " + State.JobCount.ToString())
                , strRowInfo = showName + " :  " + GetRowInfo(row);
            BatchPrintJob bJob;
            KitPrintJobResult result;
            try
            {
                // Blocks until the UI thread has filled the whole job array, so the lookups of
                // this and the previous job find their entries.
                State.WaitForAllJobsCreated();

                bJob = State.Jobs[ItemIndex];
                if (bJob.IsAborted)
                {
                    result = KitPrintJobResult.UserAborted;
                }
                else
                {
                    // Waits until the previous row has prepared its plugin, so a later row never
                    // copies State.Settings before row 0 has stored them.
                    if (ItemIndex > 0)
                        State.Jobs[ItemIndex - 1].WaitSignal1();

                    // While the overall state is still None, row 0 sets it to Success. Any other
                    // row treats None as a PrintingError if a row is marked printing or none has
                    // been marked prepared.
                    KitPrintJobResult currentState = State.CurrentPrintState;
                    if (currentState == KitPrintJobResult.None)
                    {
                        if (ItemIndex != 0 && (State.CurrentlyPrinting != -1 || State.CurrentlyPrepared < 0))
                            currentState = KitPrintJobResult.PrintingError;
                        else
                            State.CurrentPrintState = currentState = KitPrintJobResult.Success;
                    }

                    // UserAborted passes through unchanged; any other non-success state makes this
                    // row a PrintingError without creating a plugin.
                    switch (currentState)
                    {
                        case KitPrintJobResult.UserAborted:
                            result = KitPrintJobResult.UserAborted;
                            break;

                        case KitPrintJobResult.Success:
                            {
                                if (bJob.IsAborted)
                                {
                                    result = KitPrintJobResult.UserAborted;
                                    break;
                                }


                                // Keep Print object alive because of out-of-proc communication in async call.
                                using (OfficeKit.LifetimeServices.PluginContainer<IPrintRemoter> printitem = PrintDistincs_GetPrintItem(creationID, row))
                                {
                                    // A null container means the created plugin was not an
                                    // IPrintRemoter, which is reported as DataMismatchError; a
                                    // container without a plugin is a PrintingError.
                                    if (printitem == null)
                                    {
                                        result = KitPrintJobResult.DataMismatchError;
                                        break;
                                    }

                                    if (printitem.Plugin == null)
                                    {
                                        result = KitPrintJobResult.PrintingError;
                                        break;
                                    }

                                    // The plugin itself is disposed when this row is done, in
                                    // addition to its container.
                                    using (printitem.Plugin)
                                    {
                                        if (bJob.IsAborted)
                                        {
                                            result = KitPrintJobResult.UserAborted;
                                            break;
                                        }

                                        feedback.SendMessage(string.Format("Druckobjekt geholt:{0}{1}", Environment.NewLine, strRowInfo), showName, OfficeKit.Helpers.KitMessageType.Info);

                                        // trick the the print object into thinking it is sourced by vorgang so it returns to vorgang.
                                        printitem.Plugin.PrintOwnerHandle = State.Handle;

                                        // The lock is held from marking the row prepared until
                                        // printing returns. Preparing, applying settings and
                                        // printing therefore do not interleave with other code
                                        // that locks the same adapter.
                                        lock (printitem.Plugin.WrappedPA)
                                        {
                                            State.CurrentlyPrepared = ItemIndex;
                                            KitPrintJobResult preparedState = State.CurrentPrintState;
                                            // A None state is tolerated only for row 0, or while a
                                            // row is marked printing and Printed is still -1.
                                            // Otherwise this row stops as a PrintingError.
                                            if (preparedState == KitPrintJobResult.None
                                                && (ItemIndex == 0 || (State.CurrentlyPrinting >= 0 && State.Printed == -1)))
                                                preparedState = KitPrintJobResult.Success;

                                            if (preparedState != KitPrintJobResult.Success)
                                            {
                                                result = KitPrintJobResult.PrintingError;
                                                break;
                                            }

                                            // call init before print
                                            // to get same printer setting, preview, and printouts
                                            if (ItemIndex == 0)
                                            {
                                                // Aborting is switched off while the first row's
                                                // settings and preview run, and switched back on
                                                // only when settings were returned.
                                                feedback.IsAbortable = false;
                                                feedback.SendMessage("Einstellungen und Vorschau"
                                                    , "Allgemeine Einstellungen", OfficeKit.Helpers.KitMessageType.Culture);

                                                // FirstInit may replace State.BatchTargetPath
                                                // through the ref parameter with the folder the
                                                // plugin ended up using.
                                                var Settings = PrintDistincs_FirstInit(printitem, ref State.BatchTargetPath);
                                                // A returned KitPrintJobResult means the first init
                                                // did not succeed; it becomes this row's result, and
                                                // no settings are stored for later rows.
                                                if (Settings is KitPrintJobResult)
                                                {
                                                    result = (KitPrintJobResult)Settings;
                                                    break;
                                                }
                                                else if (Settings == null)
                                                {
                                                    result = KitPrintJobResult.DataMismatchError;
                                                    break;
                                                }
                                                else
                                                {
                                                    feedback.IsAbortable = true;
                                                    State.Settings = Settings;
                                                }
                                            }
                                            else
                                            {
                                                // Later rows load row 0's serialized print job and
                                                // setup parts instead of running the full init.
                                                PrintDistincs_FollowUpInit(printitem, State.Settings);
                                            }

                                            if (bJob.IsAborted)
                                            {
                                                result = KitPrintJobResult.UserAborted;
                                                break;
                                            }

                                            feedback.SendMessage("Einstellungen übernommen ...", showName, OfficeKit.Helpers.KitMessageType.Info);

                                            //prepare print to stack in prioritized list
                                            if (bJob.IsAborted)
                                            {
                                                result = KitPrintJobResult.UserAborted;
                                                break;
                                            }

                                            // Set1 releases the next row's preparation. This row
                                            // then waits for the previous row's second signal, so
                                            // actual printing stays in row order.
                                            State.Jobs[ItemIndex].Set1();
                                            if (ItemIndex > 0)
                                                State.Jobs[ItemIndex - 1].WaitSignal2();

                                            // Same rule as before preparing: None is accepted only
                                            // for row 0 or while Printed is still -1.
                                            KitPrintJobResult printState = State.CurrentPrintState;
                                            if (printState == KitPrintJobResult.None
                                                && (ItemIndex == 0 || State.Printed == -1))
                                                printState = KitPrintJobResult.Success;

                                            if (printState != KitPrintJobResult.Success)
                                            {
                                                result = KitPrintJobResult.PrintingError;
                                                break;
                                            }

                                            // Marks this row as the one printing; later rows read
                                            // this in their state checks.
                                            State.CurrentlyPrinting = ItemIndex;
                                            if (bJob.IsAborted)
                                            {
                                                result = KitPrintJobResult.UserAborted;
                                                break;
                                            }

                                            feedback.SendMessage("drucken ...", strRowInfo, OfficeKit.Helpers.KitMessageType.Culture);

                                            // Performs the actual output, quiet for PDF; its
                                            // result becomes this row's result unless an abort is
                                            // noticed right after.
                                            var ret = PrintDistincs_PerformPrint(printitem, TryQuiet);
                                            if (bJob.IsAborted)
                                            {
                                                result = KitPrintJobResult.UserAborted;
                                                break;
                                            }

                                            if (ret == KitPrintJobResult.Success)
                                                feedback.SendMessage("gedruckt.", showName, OfficeKit.Helpers.KitMessageType.Info);
                                            else
                                                feedback.SendMessage("drucken fehlgeschlagen: " + ret, showName, OfficeKit.Helpers.KitMessageType.Error);
                                            // Set2 releases the next row's print step; it is
                                            // reached only after this row's print returned,
                                            // whether or not that print succeeded.
                                            State.Jobs[ItemIndex].Set2();
                                            result = ret;
                                        }
                                    }
                                }
                                break;
                            }
                        // Any other overall state, such as an earlier error, makes this row a
                        // PrintingError.
                        default:
                            result = KitPrintJobResult.PrintingError;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is traced, written to the error log file together with the row
                // description and the feedback message log, and shown in the feedback. It is then
                // recorded in the state for this index, and the row's result becomes
                // PrintingError.
                string strError = OfficeKit.ErrorHandling.ErrorHandler.GetDebugInfo(ex);
                System.Diagnostics.Trace.TraceError(strError);
                OfficeKit.ErrorHandling.ErrorHandler.WriteMessageFileToLog("BatchPrint-Vorgang.err"
                    , "Druckfehler bei " + showName + "." + Environment.NewLine + Environment.NewLine
                    + "Datensatz:" + Environment.NewLine + strRowInfo + Environment.NewLine + Environment.NewLine
                    + strError + Environment.NewLine + Environment.NewLine
                    + "=========" + Environment.NewLine + Environment.NewLine
                    + feedback.GetMessageLog(), 3);
                feedback.SendMessage(string.Format(
                    "Druckfehler: {1}{0}{0}Datensatz: {2}", Environment.NewLine, ex.Message, strRowInfo), showName, OfficeKit.Helpers.KitMessageType.Error);
                State.SetException(ItemIndex, ex);
                result = KitPrintJobResult.PrintingError;
            }
            return result;
        }

        /// <summary>
        /// Builds the row description, e.g. "&lt;Vorgang&gt; - Type Number vom date", then "Kunde
        /// number:", company, first and last name, postcode and town on separate lines. The type
        /// name comes from the parent row of the fixed-choice relation; the other fields are looked
        /// up through the table's column mapping.
        /// </summary>
        private static string GetRowInfo(DataRow row)
        {
            var mapping = row.Table.GetMappingDictionary();
            return string.Format("<{1}> - {6} {7} vom {8:d}{0}Kunde {2}:{0}{5}{0}{3} {4}{0}{9} {10}",
                Environment.NewLine,
                row[mapping["Vorgang"].ColumnName], row[mapping["Kundennummer"].ColumnName], 
                row[mapping["Vorname"].ColumnName], row[mapping["Nachname"].ColumnName], row[mapping["Firma"].ColumnName],
                row.GetParentRow("TVorgang_TVorgangTyp_FixedChoice")["Bezeichnung"], row[mapping["Vorgangsnummer"].ColumnName], 
                row[mapping["Vorgangsdatum"].ColumnName],
                row[mapping["PLZ"].ColumnName], row[mapping["Ort"].ColumnName]);
        }

        /// <summary>
        /// Returns true as soon as the job is missing, aborted, has no async result or that result
        /// has completed; it returns false only when ts runs out first.
        /// </summary>
        private static bool WaitOne(BatchPrintJob BJob, TimeSpan ts)
        {
            var end = DateTime.Now.Add(ts);
            while (end > DateTime.Now)
            {
                if (BJob == null)
                    return true;
                if (BJob.IsAborted)
                    return true;
                var ar = BJob.aresult;
                if (ar == null)
                    return true;

                // The result object is locked and re-read, so a job that cleared its async result
                // meanwhile also counts as finished.
                lock (ar)
                {

                    if (BJob.aresult == null)
                        return true;

                    if (ar.IsCompleted)
                    {
                        return true;
                    }

                    // Each check waits at most 10 ms on the handle, then the loop re-checks the
                    // deadline and the abort flag.
                    if (ar.AsyncWaitHandle.WaitOne(10, true))
                        return true;
                }
            }
            return false;
        }

        private static  OfficeKit.LifetimeServices.PluginContainer<IPrintRemoter> PrintDistincs_GetPrintItem(string CreationID
            , System.Data.DataRow row)
        {
            // Creates the plugin registered under CreationID, passing a typed TVorgang key built
            // from the row's first primary-key column cast to int.
            ILocalLoader Loader = OfficeKit.RemoteLoader.Loader.GetLocalLoader();
            
            // in case of Vorgang
            // Id_Vorgang is Primarykey of Table TVorgang, so every Version Vorgang of that group is accounted for.
            var plugin = Loader.CreatePluginInstance(CreationID, new object[]
            {
                new TypedTableTypedKey<TVorgang, int>((int)row[IxvoTia.OfficeKit.Plugin.DbManager.EnsurePrimaryKey(row.Table, false)[0]])
            });

            // Only an IPrintRemoter is wrapped in a container; any other plugin yields null, which
            // the worker reports as DataMismatchError.
            if (plugin is IPrintRemoter)
                return new PluginContainer<IPrintRemoter>((MarshalByRefObject)plugin);
            return null;
        }

        /// <summary>
        /// Runs the full remote print init on the first row's plugin. On success it returns a
        /// two-element byte[][]: the serialized print job infos and the provider-specific setup
        /// parts. Otherwise it returns the boxed init result.
        /// </summary>
        private static object PrintDistincs_FirstInit(OfficeKit.LifetimeServices.PluginContainer<OfficeKit.Printing.IPrintRemoter> printitem
            , ref string BatchStoragePath)
        {
            Dictionary<string, object> settings = new Dictionary<string,object>();
            // The batch folder is passed only when one is already known, letting the plugin start
            // from it.
            if (!string.IsNullOrEmpty(BatchStoragePath))
                settings.Add("Print.BatchTargetFolder", BatchStoragePath);
            // InvokeRemotePrinting is called with false and the settings dictionary; its result
            // decides whether any settings are captured.
            var initResult = printitem.Plugin.InvokeRemotePrinting(false, settings);
            if (initResult == OfficeKit.Printing.KitPrintJobResult.Success)
            {
                SerializationWriter writer = new SerializationWriter();
                var pji = ((OfficeKit.Printing.IPrintAdapter)printitem.Plugin).PrintJobInfos;
                object batchfolder;
                // If the plugin reports a batch folder, the ref path takes it over; a non-string
                // value sets it to null.
                if (pji.ExtraSettings.TryGetValue("Print.BatchTargetFolder", out batchfolder))
                    BatchStoragePath = batchfolder as string;
                pji.SerializeOwnedData(writer, null);
                var printInfo = writer.ToArray();

                // Requests the output target, output design and preview parts, the same three
                // parts FollowUpInit later applies.
                var partialSettings = ((OfficeKit.Printing.IPrintAdapter)printitem.Plugin).GetProviderSpecificPrintSetupParts(
                    OfficeKit.Printing.PrintSetupParts.TargetOfOutput | OfficeKit.Printing.PrintSetupParts.DesignOfOutput | OfficeKit.Printing.PrintSetupParts.PrintPreview);
                return new byte[][] { printInfo, partialSettings };
            }
            else
                return initResult;
        }

        /// <summary>
        /// Applies the settings captured by FirstInit to a later row's plugin, then runs its init.
        /// It returns false, applying nothing, when Settings is not a two-element byte[][].
        /// </summary>
        private static bool PrintDistincs_FollowUpInit(OfficeKit.LifetimeServices.PluginContainer<OfficeKit.Printing.IPrintRemoter> printitem, object Settings)
        {
            if (Settings is byte[][] && ((byte[][])Settings).Length == 2)
            {
                var pji = new OfficeKit.Printing.PrintJob();
                
                // Element 0 is the serialized print job, read into a fresh PrintJob that then
                // replaces the plugin's print job infos.
                pji.DeserializeOwnedData(new SerializationReader(((byte[][])Settings)[0]), null);

                ((OfficeKit.Printing.IPrintAdapter)printitem.Plugin).PrintJobInfos = pji;
                ((OfficeKit.Printing.IPrintAdapter)printitem.Plugin).SetProviderSpecificPrintSetupParts(
                    OfficeKit.Printing.PrintSetupParts.TargetOfOutput | OfficeKit.Printing.PrintSetupParts.DesignOfOutput | OfficeKit.Printing.PrintSetupParts.PrintPreview,
                    ((byte[][])Settings)[1]);

                // Init runs only after the print job and setup parts are set, so this row prints
                // with row 0's printer, design and preview choices.
                printitem.Plugin.InvokeRemotePrinting_init();

                return true;
            }
            return false;
        }


        private static OfficeKit.Printing.KitPrintJobResult PrintDistincs_PerformPrint(OfficeKit.LifetimeServices.PluginContainer<OfficeKit.Printing.IPrintRemoter> printitem
            , bool tryQuiet)
        {
            return printitem.Plugin.InvokeRemotePrinting_performPrinting(tryQuiet);
        }

        /// <summary>
        /// Main-list print: MainCall is set before the list print job is prepared.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            MainCall = true;
            Prepare_PrintJob(sender, e);
        }
        /// <summary>
        /// Clears the split button's menu down to a placeholder heading; the dropdown handler
        /// rebuilds the real entries.
        /// </summary>
        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            OkButtonPrintSplit.KitContextMenuItems.Items.Clear();
            OkButtonPrintSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
        }

        /// <summary>
        /// Without the Execute right on the Auftrag scope the menu is not rebuilt.
        /// </summary>
        private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
        {
            if (HasUserRight(StandardScopes.Auftrag, UserAccessRights.Right.Execute, false))
                CreateCMI_MasterPrint();
        }

        /// <summary>
        /// Das Druckmenü der Hauptliste: die Liste (Prepare_PrintJob: Drucker, Datei, E-Mail) und der gewählte Vorgang
        /// (PrintMasterDistinct: über seine Maske als Druckdienst), wie das Menü der Detailliste.
        /// </summary>
        private new void CreateCMI_MasterPrint()
        {
            // The "Liste" entries pass their call type to CmdPrint_Execute; the "Vorgang" entries
            // pass theirs to PrintMasterDistinct.
            var Items = OkButtonPrintSplit.KitContextMenuItems.Items;
            Items.Clear();
            Items.Add(CMCHelper.CreateMenuHeading("Liste"));
            Items.Add(CMCHelper.CreateItem("drucken", Wo5MainWindow.CallType_PrintSend.ToFragment, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Wo5MainWindow.CallType_PrintSend.ToFile, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateItem("als EMail senden", Resources.SendMail_16, Wo5MainWindow.CallType_PrintSend.ToEMail, CmdPrint_Execute));
            Items.Add(CMCHelper.CreateMenuHeading("Vorgang"));
            Items.Add(CMCHelper.CreateItem("drucken", Wo5MainWindow.CallType_PrintSend.Print, PrintMasterDistinct));
            Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Wo5MainWindow.CallType_PrintSend.PrintAsPDF, PrintMasterDistinct));
            Items.Add(CMCHelper.CreateItem("als EMail senden", Resources.SendMail_16, Wo5MainWindow.CallType_PrintSend.SendAsEMail, PrintMasterDistinct));
        }

        /// <summary>
        /// Prints the selected main-list Vorgang, with MainCall set to true.
        /// </summary>
        private void PrintMasterDistinct(object sender, EventArgs e)
        {
            MainCall = true;
            Print_Distinct(sender, e);
        }

        /// <summary>
        /// Rebuilds and shows the detail context menu on each call. The Excel export entry is added
        /// only with the Execute right on the Auftrag scope.
        /// </summary>
        private void CreateCMI_DetailPrint()
        {
            ContextMenuDetail.Items.Clear();

            KryptonContextMenuItems Items = new KryptonContextMenuItems();
            ContextMenuDetail.PluginStyle = PCS;

            Items.Items.Add(CMCHelper.CreateMenuHeading("Liste"));
            Items.Items.Add(CMCHelper.CreateItem("drucken", Wo5MainWindow.CallType_PrintSend.ToFragment, PrintDetailList));
            Items.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Wo5MainWindow.CallType_PrintSend.ToFile, PrintDetailList));
            Items.Items.Add(CMCHelper.CreateMenuHeading("Vorgang"));

            Items.Items.Add(CMCHelper.CreateItem("drucken", Wo5MainWindow.CallType_PrintSend.Print, PrintDetailDistinct));

            Items.Items.Add(CMCHelper.CreateItem("als PDF abspeichern", Resources.Pdf_16, Wo5MainWindow.CallType_PrintSend.PrintAsPDF, PrintDetailDistinct));

            if (HasUserRight(StandardScopes.Auftrag, UserAccessRights.Right.Execute, false))
                Items.Items.Add(CMCHelper.CreateItem("in EXCEL Datei abspeichern", Resources.ExcelExport_16, Wo5MainWindow.CallType_PrintSend.PrintAsEXCEL, PrintDetailDistinct));

            Items.Items.Add(CMCHelper.CreateSeparator());
            Items.Items.Add(CMCHelper.CreateItem("als EMail senden", Resources.SendMail_16, Wo5MainWindow.CallType_PrintSend.SendAsEMail, PrintDetailDistinct));
            ContextMenuDetail.Items.Add(Items);
            ContextMenuDetail.Show();

        }

        /// <summary>
        /// The detail print menu opens only for users with the Execute right on the Auftrag scope.
        /// </summary>
        private void CmdPrintDetail_Execute(object sender, EventArgs e)
        {
            if (HasUserRight(StandardScopes.Auftrag, UserAccessRights.Right.Execute, false))
                CreateCMI_DetailPrint();
        }

        /// <summary>
        /// Detail-list print: MainCall is false so the list print job is prepared for the detail
        /// list.
        /// </summary>
        private void PrintDetailList(object sender, EventArgs e)
        {
            MainCall = false;
            Prepare_PrintJob(sender, e);
        }

        /// <summary>
        /// Prints the selected detail Vorgang, with MainCall set to false.
        /// </summary>
        private void PrintDetailDistinct(object sender, EventArgs e)
        {
            MainCall = false;
            Print_Distinct(sender, e);
        }

        /// <summary>
        /// After the base close handling, each of the three sessions is disposed if present and set
        /// to null, so a second pass skips them.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (_SessionMahnungEinerRechnung != null)
            {
                _SessionMahnungEinerRechnung.Dispose();
                _SessionMahnungEinerRechnung = null;
            }

            if (_SessionAbZuBetragsmaessigVorRBEinerRechnung != null)
            {
                _SessionAbZuBetragsmaessigVorRBEinerRechnung.Dispose();
                _SessionAbZuBetragsmaessigVorRBEinerRechnung = null;
            }

            if (_SessionAutosEinerRechnung != null)
            {
                _SessionAutosEinerRechnung.Dispose();
                _SessionAutosEinerRechnung = null;
            }
        }
    }
}
