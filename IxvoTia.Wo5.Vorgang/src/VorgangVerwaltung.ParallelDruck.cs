/*
 * Extends the management form with static setup of table and key names, sort orders and date-range
 * filter conditions for the Vorgang and history tables, and with two nested helpers for parallel
 * batch printing. PrintDistincs_ParallelExecutionState is shared by all jobs of one batch: it
 * holds item and job arrays indexed alike, progress counters, and a one-shot gate that holds
 * callers of WaitForAllJobsCreated until JobCreationFinished runs. BatchPrintJob wraps an
 * StaAsyncResult built from a plugin delegate. It can chain behind a predecessor job, so that its
 * own work is only created once the predecessor's completion callback has run.
 */
using System;
using System.Collections.Generic;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Data.Conditions.Logic;

namespace IxvoTia.Wo5.Vorgang
{
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
    {
        #region Constant Pre-Declarations and Factory-Constructors
        /// <summary>
        /// Table names and primary keys are assigned first because every field, sort and condition
        /// built further down is composed from them; moving those lines below their first use would
        /// build objects from unassigned (null) names.
        /// </summary>
        static VorgangVerwaltung()
        {
            Col_ColumnName_VorgangID = new TVorgang().PrimaryKey;
            Col_ColumnName_VorgangHistorieID = new TVorgangHistorie().PrimaryKey;
            TableName_Vorgang = new TVorgang().Name;
            TableName_VorgangDetail = new TVorgangDetail().Name;
            TableName_VorgangHistorie = new TVorgangHistorie().Name;
            TableName_VorgangMahnung = new TVorgangMahnung().Name;
            TableName_VorgangMahnungDetail_FixedChoice = new TVorgangMahnungDetail_FixedChoice().Name;
            TableName_VorgangZuschlagAbzug = new TVorgangZuschlagAbzug().Name;
            TableName_TJobSchedule = new TJobSchedule().Name;
            TableName_TVorgangFahrzeug = new TVorgangFahrzeug().Name;
            //Above this line, because VorgangID is referenced by following variables:
            Col_VorgangID_ColumnName = new TVorgang().PrimaryKey;
            Col_VorgangHistorieID_ColumnName = PrimaryKey_History;
            /*Mahnverlauf einer Rechnung*/
            //Eintege MahnungsDatum mit ensprechender Stufe
            Datum = new FULLYQUALIFIEDFIELD<DateTime>(TableName_VorgangMahnung, FieldName_MahnungsDatum);
            VorgangMahnungStufe_FixedChoiceID = new FULLYQUALIFIEDFIELD<int>(TableName_VorgangMahnung, "VorgangMahnungStufe_FixedChoiceID");
            // Reminders of an invoice are ordered by reminder date, and entries on the same date
            // by ascending stage id.
            MahnungEinerRechnungSorting = new SORT(new SqlConditionObjectArray<Sorting>(
                 new ASC<DateTime>(Datum),
                 new ASC<int>(VorgangMahnungStufe_FixedChoiceID)

                ));
            //Detailgruppe Mahnungsablauf
            VorgangIDDetail = new FULLYQUALIFIEDFIELD<int>(TableName_VorgangMahnung, Col_VorgangID_ColumnName);
            
            /*RB einer Auftrag*/
            //Betragsmaessigevordachung
            VorgangDetail_PositionIntern = new FULLYQUALIFIEDFIELD<string>(TableName_VorgangDetail, FieldName_PositionIntern);
            // Sorting is on a string column, so ordering is character by character: "10" sorts
            // before "9" unless the positions are stored with equal width.
            AbZuBetragsmaessigVorRBEinerRechnungSorting = new SORT(new SqlConditionObjectArray<Sorting>(
                 new ASC<string>(VorgangDetail_PositionIntern)
               ));

            VorgangIDDetail1 = new FULLYQUALIFIEDFIELD<int>(TableName_VorgangDetail, Col_VorgangID_ColumnName);
            VorgangDetailTyp_FixedChoiceID = new FULLYQUALIFIEDFIELD<int>(TableName_VorgangDetail, Col_VorgangDetailTyp_FixedChoiceIDColumnName);

            /*Fahrzeug */
            Erstzulassung = new FULLYQUALIFIEDFIELD<DateTime>(TableName_TVorgangFahrzeug, FieldName_AutoErstzulassung);
            AutosEinerRechnungSorting = new SORT(new SqlConditionObjectArray<Sorting>(
                     new ASC<DateTime>(Erstzulassung)
                    ));
            VorgangIDDetail2 = new FULLYQUALIFIEDFIELD<int>(TableName_TVorgangFahrzeug, Col_VorgangID_ColumnName);

            /*Tageseinstimmung*/
            //VorgangUebersicht
            TouchDateVorgaenge = new FULLYQUALIFIEDFIELD<DateTime>(TableName_Vorgang, "[Datum]");
            // Each of these filters is only a lower bound (>=) on the Datum column with no upper
            // limit, so rows dated after the present also match.
            LastSevenDaysVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.LastSevenDays);
            Last12MonthVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.Last12Month);
            Last24MonthVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.Last24Month);
            Last36MonthVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.Last36Month);
            ThisMonthVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.ThisMonth);
            // The previous month is a half-open range: at or after DTI.LastMonth and strictly
            // before DTI.ThisMonth, joined through ALL, so rows of the current month are excluded.
            LastMonthVorgaenge = new ALL(new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.LastMonth),
                                        new LESS<DateTime>(TouchDateVorgaenge, DTI.ThisMonth)
                                       );
            ThisQuarterYearVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.ThisQuarterYear);
            ThisHalfYearVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.ThisHalfYear);
            ThisYearVorgaenge = new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.ThisYear);
            LastYearVorgaenge = new ALL(new MOREOREQUAL<DateTime>(TouchDateVorgaenge, DTI.LastYear),
                                        new LESS<DateTime>(TouchDateVorgaenge, DTI.ThisYear));
            // Strictly before DTI.LastYear, so together with LastYearVorgaenge and
            // ThisYearVorgaenge every date falls into exactly one of the three.
            BeforeLastYearVorgaenge = new LESS<DateTime>(TouchDateVorgaenge, DTI.LastYear);
            ZaehlerVorgaenge = new FULLYQUALIFIEDFIELD<int>(TableName_Vorgang, Col_VorgangID_ColumnName);
            // Uses the same key field as ZaehlerVorgaenge, so changing the key column affects
            // both.
            NoVorgaenge = new EQUAL<int>(ZaehlerVorgaenge, new LITERAL<int>(-1));
            //VorgangUebersicht
            TouchDateHistorie = new FULLYQUALIFIEDFIELD<DateTime>(TableName_VorgangHistorie, "[Datum]");
            LastSevenDaysHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.LastSevenDays);
            Last12MonthHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.Last12Month);
            Last24MonthHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.Last24Month);
            Last36MonthHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.Last36Month);
            ThisMonthHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.ThisMonth);
            // Same half-open month range as for Vorgang, applied to the history table's Datum
            // column.
            LastMonthHistorie = new ALL(new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.LastMonth),
                                        new LESS<DateTime>(TouchDateHistorie, DTI.ThisMonth)
                                       );
            ThisQuarterYearHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.ThisQuarterYear);
            ThisHalfYearHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.ThisHalfYear);
            ThisYearHistorie = new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.ThisYear);
            LastYearHistorie = new ALL(new MOREOREQUAL<DateTime>(TouchDateHistorie, DTI.LastYear),
                                        new LESS<DateTime>(TouchDateHistorie, DTI.ThisYear));
            BeforeLastYearHistorie = new LESS<DateTime>(TouchDateHistorie, DTI.LastYear);
            // The key column is given here as a bracketed literal rather than taken from
            // TVorgangHistorie, so renaming that key would not reach this field.
            ZaehlerHistorie = new FULLYQUALIFIEDFIELD<int>(TableName_VorgangHistorie, "[VorgangHistorieID]");
            NoHistorie = new EQUAL<int>(ZaehlerHistorie, new LITERAL<int>(-1));

        }
        #endregion
        #region Delete Verarbeitung
        /// <summary>
        /// Master and detail deletions are handled identically: both pass the deleted rows, grouped
        /// by string key, to RemoveWindowHistoryEntries.
        /// </summary>
        void OnRowsDeleted(Dictionary<string, List<DataRow>> DeletedRows) => RemoveWindowHistoryEntries(DeletedRows);
        void OnDetailRowsDeleted(Dictionary<string, List<DataRow>> DeletedRows) => RemoveWindowHistoryEntries(DeletedRows);
        #region InternalPrintClass


        /// <summary>
        /// Shared bookkeeping for one parallel print batch; one instance is passed to every job and
        /// to the plugin creator delegate.
        /// </summary>
        private class PrintDistincs_ParallelExecutionState
        {
            /// <summary>
            /// PrintItems and Jobs are parallel arrays of length Count; a job's Index is its slot
            /// in both.
            /// </summary>
            public VorgangDiskret[] PrintItems;
            public BatchPrintJob[] Jobs;
            /// <summary>
            /// The three counters start at -1, before the first valid index 0; volatile makes
            /// writes from worker threads visible to readers on other threads.
            /// </summary>
            public volatile int CurrentlyPrinting;
            public volatile int CurrentlyPrepared;
            public volatile int Printed;
            public volatile OfficeKit.Printing.KitPrintJobResult CurrentPrintState;
            public object Settings;
            public string BatchTargetPath;
            public PrintDistincs_ParallelExecutionState(int Count, IntPtr Handle, string BatchTargetPath = null)
            {
                PrintItems = new VorgangDiskret[Count];
                Jobs = new BatchPrintJob[Count];
                CurrentlyPrepared = -1;
                CurrentlyPrinting = -1;
                Printed = -1;
                // The batch starts in the OK state and keeps it until a job reports otherwise.
                CurrentPrintState = OfficeKit.Printing.KitPrintJobResult.OK;
                Settings = null;
                this.Handle = Handle;
                this.BatchTargetPath = BatchTargetPath;
            }
            /// <summary>
            /// Created unsignaled, so WaitForAllJobsCreated blocks until JobCreationFinished sets
            /// it.
            /// </summary>
            volatile System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);

            /// <summary>
            /// Reports 0 instead of throwing when the job array is absent.
            /// </summary>
            public int JobCount => Jobs == null ? 0 : Jobs.Length;
            public IntPtr Handle { get; private set; }

            /// <summary>
            /// A slot that is past the array end or not yet filled is silently skipped, so an
            /// exception is recorded only on a job that already exists.
            /// </summary>
            internal void SetException(int itemIndex, Exception ex)
            {
                if (Jobs != null)
                {
                    if (Jobs.Length > itemIndex)
                    {
                        if (Jobs[itemIndex] != null)
                        {
                            Jobs[itemIndex].ex = ex;
                        }
                    }
                }
            }
            /// <summary>
            /// Set must come before taking the lock: a waiter holds that same lock while blocked in
            /// WaitOne, so locking first would never return. After the waiter leaves, the field is
            /// cleared and the event disposed, and later callers skip waiting.
            /// </summary>
            internal void JobCreationFinished()
            {
                this.mre.Set();
                var mre = this.mre;
                lock (mre)
                {
                    this.mre = null;
                    mre.Dispose();
                }
            }
            /// <summary>
            /// The field is read once into a local and checked again under the lock; once
            /// JobCreationFinished has cleared it, the method returns at once.
            /// </summary>
            internal void WaitForAllJobsCreated()
            {
                var mre = this.mre;
                if (mre != null)
                {
                    lock (mre)
                    {
                        if (this.mre != null)
                        {
                            this.mre.WaitOne();
                        }
                    }
                }
            }
        }

        private partial class BatchPrintJob : IDisposable
        {
            /// <summary>
            /// Volatile backing field; the setter assigns under lock(this), the same lock used by
            /// GetResult and Init.
            /// </summary>
            volatile StaAsyncResult<OfficeKit.Printing.KitPrintJobResult> _aresult;
            public StaAsyncResult<OfficeKit.Printing.KitPrintJobResult> aresult
            {
                get
                {
                    return _aresult;
                }
                private set
                {
                    lock (this)
                    {
                        _aresult = value;
                    }
                }
            }

            /// <summary>
            /// Both events stay null until Init creates them, so before Init (or when Init bails
            /// out on abort) the Wait methods return true without blocking.
            /// </summary>
            volatile System.Threading.ManualResetEvent signal1, signal2;

            public int Index { get; private set; }
            public Exception ex { get; set; }


            /// <summary>
            /// A job without an AbortSupport counts as aborted, as does one whose abort support is
            /// disposed or has an abort requested; Init checks this before doing any work.
            /// </summary>
            public bool IsAborted
            {
                get
                {
                    if (IsDisposed)
                    {
                        return true;
                    }

                    var abort = this.abort;
                    if (abort == null)
                    {
                        return true;
                    }
                    if (abort.IsDisposed || abort.AbortRequested)
                    {
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Waits while holding the event's own lock, not lock(this), so Set1 can still acquire
            /// lock(this) and release the waiter.
            /// </summary>
            public bool WaitSignal1()
            {
                var signal1 = this.signal1;
                if (signal1 != null)
                {
                    lock (signal1) { if (this.signal1 != null) { return signal1.WaitOne(); } }
                }
                return true;
            }
            public bool WaitSignal2()
            {
                var signal2 = this.signal2;
                if (signal2 != null)
                {
                    lock (signal2) { if (this.signal2 != null) { return signal2.WaitOne(); } }
                }
                return true;
            }
            /// <summary>
            /// No-op before Init has created the event.
            /// </summary>
            public void Set1()
            {
                lock (this)
                {
                    if (signal1 != null) { signal1.Set(); }
                }
            }
            public void Set2()
            {
                lock (this)
                {
                    if (signal2 != null) { signal2.Set(); }
                }
            }


            /// <summary>
            /// Index of the job whose completion started this one, -1 when it was started directly
            /// or through the immediate path in the FollowUp setter.
            /// </summary>
            volatile int isFollowupOf = -1;
            public BatchPrintJob(GetPluginDelegate Creator, BatchPrintJob doFollowUpOnThis, string creationId, DataRow PrintRow, PrintDistincs_ParallelExecutionState State, int JobIndex, bool TryQuiet, IOperationFeedback feedback, AbortSupport abort)
            {
                lock (this)
                {
                    this.Index = JobIndex;
                    // Yields OK when no async result was ever created (for example after an abort
                    // in Init), otherwise the value from aresult.EndInvoke().
                    GetResult = () => { lock (this) { return aresult == null ? OfficeKit.Printing.KitPrintJobResult.OK : aresult.EndInvoke(); } };

                    // Deferred factory: the creator call with all captured arguments runs inside
                    // the StaAsyncResult, and its completion callback ignores its argument and
                    // runs the action passed in, which Init supplies as Callback.
                    Func<Action, StaAsyncResult<OfficeKit.Printing.KitPrintJobResult>> CreateIAsync = (Action action) =>
                    {
                        lock (this)
                        {
                            return new StaAsyncResult<OfficeKit.Printing.KitPrintJobResult>(State, () =>
                            {
                                return Creator(creationId, PrintRow, State, JobIndex, TryQuiet, feedback, abort);
                            }, (@async) => action());
                        }
                    };
                    this.abort = abort;

                    // Without a predecessor the job starts at once.
                    if (doFollowUpOnThis == null)
                    {
                        Init(CreateIAsync);
                    }
                    else
                    {
                        lock (doFollowUpOnThis)
                        {
                            // Deferred when the predecessor is initialized but neither completed
                            // nor called back, or not initialized at all. Example: job 3 follows
                            // job 2 while job 2 is still running, so job 3's Init later runs from
                            // job 2's Callback with index 2.
                            if ((doFollowUpOnThis.IsInitialized && !doFollowUpOnThis.aresult.IsCompleted && !doFollowUpOnThis.CallbackDone) || (!doFollowUpOnThis.isInitialized))
                            {
                                // Assigning FollowUp goes through the setter; if the predecessor's
                                // callback has already finished, the setter runs Callback(true) at
                                // once, so the follow-up still fires, with index -1.
                                doFollowUpOnThis.FollowUp = (int index) =>
                                {
                                    Init(CreateIAsync, index);
                                };
                            }
                            else
                            {
                                // The predecessor is completed or already called back, so nothing
                                // would start this job later; it starts now.
                                Init(CreateIAsync);
                            }
                        }
                    }


                }
            }
            volatile bool isInitialized = false;
            public bool IsInitialized { get { lock (this) { return isInitialized; } } }
            volatile bool settingFollowUp = false;
            volatile bool followupInitCalled = false;
            volatile bool hasFollowUp = false;
            volatile bool doingInit = false;
            volatile bool doingCallback = false;
            volatile bool directCallback = false;
            volatile bool CallbackDone = false;
            /// <summary>
            /// On abort it returns before creating the events or the result, leaving IsInitialized
            /// false and doingInit true.
            /// </summary>
            private void Init(Func<Action, StaAsyncResult<OfficeKit.Printing.KitPrintJobResult>> aresult, int followUpOf = -1)
            {
                doingInit = true;
                this.isFollowupOf = followUpOf;
                lock (this)
                {
                    if (IsAborted)
                    {
                        return;
                    }
                    this.signal1 = new System.Threading.ManualResetEvent(false);
                    this.signal2 = new System.Threading.ManualResetEvent(false);
                    // The async work is created last, after both events exist, so a fast
                    // completion callback finds them in place.
                    this.aresult = aresult(Callback);
                    isInitialized = true;
                    doingInit = false;
                }
            }

            void Callback()
            {
                Callback(false);
            }
            /// <summary>
            /// Passes its own Index to the follow-up for a normal completion, -1 for a direct call
            /// from the FollowUp setter. It then marks the callback as done and clears the backing
            /// field directly, so each follow-up fires at most once and the setter's logic is not
            /// run again.
            /// </summary>
            void Callback(bool direct)
            {
                doingCallback = true;
                directCallback = direct;
                lock (this)
                {
                    // Reading the property takes lock(this) again, which works because the monitor
                    // is re-entrant for the thread already holding it.
                    if (this.FollowUp != null)
                    {
                        FollowUp.Invoke(direct ? -1 : Index);
                        followupInitCalled = true;
                    }
                    CallbackDone = true;
                    doingCallback = false;
                    _FollowUp = null;
                }
            }



            volatile Action<int> _FollowUp;
            Action<int> FollowUp
            {
                get
                {
                    lock (this)
                    {
                        return _FollowUp;
                    }
                }
                set
                {
                    settingFollowUp = true;
                    lock (this)
                    {
                        _FollowUp = value;
                        hasFollowUp = true;
                        settingFollowUp = false;
                        // Covers a follow-up attached after this job's callback already ran;
                        // clearing it with null does not trigger a call.
                        if (CallbackDone && value != null)
                        {
                            Callback(true);
                        }
                    }
                }
            }


            /// <summary>
            /// Captured from the constructor and read by IsAborted to decide whether Init may
            /// proceed.
            /// </summary>
            volatile AbortSupport abort;

            volatile bool _IsDisposed;
            /// <summary>
            /// Read under lock(this), like the other state that Init and the callbacks guard with
            /// that lock.
            /// </summary>
            public bool IsDisposed { get { lock (this) { return _IsDisposed; } } }
        }

        #endregion
        #endregion
    }
}
