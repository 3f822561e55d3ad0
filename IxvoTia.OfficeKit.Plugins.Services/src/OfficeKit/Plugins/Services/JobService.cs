/*
 * Finds scheduled jobs in the job dataset and runs every occurrence due in a date range, earliest
 * date first. DoJobsAutomaticCall wraps DoJobs in a network file lock and records each attempt and
 * its outcome in a shared Status.ini. DoJobs filters rows by activation, deletion flag and
 * optional range bounds, expands each row's Year/Month/Day pattern into concrete dates through
 * GetDatesFor and GetValuesFor, groups rows per date, and hands each date's rows to
 * ExecuteJobsForDate. ExecuteJobForDate either runs a job-type-1 row through CallExecute, which
 * passes parameters to a loaded plugin and collects the ID it reports back, or opens any other job
 * as a modal UI plugin.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IxvoTia.OfficeKit.Plugins.Services
{
    using IxvoTia.OfficeKit.DataBase.DataTableTyping;
    using IxvoTia.OfficeKit.LifetimeServices;
    using IxvoTia.OfficeKit.Plugin;
    using IxvoTia.OfficeKit.Plugin.Communication;
    using IxvoTia.OfficeKit.Plugin.Communication.CallbackArgs;
    using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
    using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
    using IxvoTia.OfficeKit.Remoting.Data;
    using IxvoTia.OfficeKit.Shared;
    using SimmoTech.Utils.Data;

    class JobService : KITDisposableMarshalByRefObject, IJobService
    {
        /// <summary>
        /// Field references by column name, used to build the SQL conditions and sorting below.
        /// </summary>
        static Data.Conditions.Objects.DBFIELD<int> Year = new Data.Conditions.Objects.DBFIELD<int>("Year");
        static Data.Conditions.Objects.DBFIELD<int> Month = new Data.Conditions.Objects.DBFIELD<int>("Month");
        static Data.Conditions.Objects.DBFIELD<int> Day = new Data.Conditions.Objects.DBFIELD<int>("Day");
        /// <summary>
        /// The C# names differ from the columns: ValidSince maps to StartDate, ValidTill to EndDate
        /// and ActiveDate to ActivationDate.
        /// </summary>
        static Data.Conditions.Objects.DBFIELD<DateTime> ValidSince = new Data.Conditions.Objects.DBFIELD<DateTime>("StartDate");
        static Data.Conditions.Objects.DBFIELD<DateTime> ValidTill = new Data.Conditions.Objects.DBFIELD<DateTime>("EndDate");
        static Data.Conditions.Objects.DBFIELD<DateTime> ActiveDate = new Data.Conditions.Objects.DBFIELD<DateTime>("ActivationDate");

        private DbManager DbM;
        /// <summary>
        /// Each session is created only on first access of Value, so building the service opens no
        /// dataset; DoJobs reads only the scheduled-jobs session.
        /// </summary>
        private Lazy<DbManager.ISession> ScheduledJobsSession;
        private Lazy<DbManager.ISession> ActiveJobsSession;
        private Lazy<DbManager.ISession> AllJobsSession;

        public JobService(DbManager DbM)
        {
            this.DbM = DbM;
            // Ascending ActivationDate order shared by the scheduled and active sessions; the
            // all-jobs session is created with no sorting.
            var ActiveSorting = new Data.Conditions.Sorting.SORT(
                new Data.Conditions.SqlConditionObjectArray<Data.Conditions.Sorting.Sorting>(new Data.Conditions.SqlConditionObject<Data.Conditions.Sorting.Sorting>[] {
                    new Data.Conditions.Sorting.ASC<DateTime>(ActiveDate)
                })
                );
            ScheduledJobsSession = new Lazy<DbManager.ISession>(() =>
            {
                // The three sessions differ only in the dataset name combined with the shared
                // assembly storage folder and in whether ActiveSorting is applied.
                return DbManager.CreateSession(DbM, OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.OKJobs, System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.Jobs.Scheduled")), ActiveSorting);
            });
            ActiveJobsSession = new Lazy<DbManager.ISession>(() =>
            {
                return DbManager.CreateSession(DbM, OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.OKJobs, System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.Jobs.Active")), ActiveSorting);
            });
            AllJobsSession = new Lazy<DbManager.ISession>(() =>
            {
                return DbManager.CreateSession(DbM, OfficeKit.Helpers.OfficeKitHelpers.GetDataSetURI(OfficeKit.Helpers.OfficeKitHelpers.DataSetTarget.OKJobs, System.IO.Path.Combine(OfficeKit.Helpers.OfficeKitHelpers.GetSharedAssemblyStorageFolder(), "KIT.Jobs.All")), null);
            });
        }

        /// <summary>
        /// Runs all jobs due up to today under a network lock named "JobService.DoJobs", so
        /// concurrent callers are serialized, and returns false if DoJobs threw.
        /// </summary>
        public bool DoJobsAutomaticCall()
        {
            bool result = false;
            Wo5.Tools.NetworkFileLock.ExecuteWithNetworkFileLock(() =>
            {
                var StatusFile = System.IO.Path.Combine(OfficeKit.Logon.PrincipalAccess.SharedFileFolderPath, "JobService", "Status.ini");
                using (OfficeKit.Helpers.FileAccessRightsSession<OfficeKit.Helpers.AccessInfo<OfficeKit.Helpers.JobServiceIniRights>>.New<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>(StatusFile, true, true))
                {
                    // Status.ini lives under the shared file folder and records who called and
                    // when the last attempt, success, failure or error happened.
                    var Status = new OfficeKit.Helpers.IniFile_InMemory<OfficeKit.Remoting.Helpers.ImpersonatedIO.OFAdmin>(StatusFile, true, true);
                    Status["TimeStamps", "LastAttempt"] = DateTime.Now.ToString();
                    Status["Caller", "Computer"] = Environment.MachineName;
                    Status["Caller", "User"] = OfficeKit.Logon.PrincipalAccess.CurrentIdentity.Name;
                    try
                    {
                        // The attempt and caller are written before running the jobs, so they are
                        // persisted even if the run never returns.
                        Status.Write();
                        // A null From leaves the lower bound to each row's own activation, start
                        // and last-run dates; Till is today.
                        result = DoJobs(null, DateTime.Today, null);
                        if (result)
                        {
                            Status["TimeStamps", "LastSuccess"] = DateTime.Now.ToString();
                        }
                        else
                        {
                            Status["TimeStamps", "LastFail"] = DateTime.Now.ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from DoJobs lands here, including a ForceShutDownException
                        // rethrown from a plugin; result keeps its false value and the debug info
                        // goes to JobService.err.
                        Status["TimeStamps", "LastFail"] = DateTime.Now.ToString();
                        Status["TimeStamps", "LastError"] = DateTime.Now.ToString();
                        OfficeKit.ErrorHandling.ErrorHandler.WriteMessageFileToLog("JobService.err", OfficeKit.ErrorHandling.ErrorHandler.GetDebugInfo(e));
                    }
                    // Written again after the run so the success or failure stamp is persisted.
                    Status.Write();
                }
            }, "JobService.DoJobs", TimeSpan.FromSeconds(1), TimeSpan.FromHours(2));
            return result;
        }
        /// <summary>
        /// Loads matching scheduled jobs, expands each into its due dates within the range and
        /// executes them in date order; returns true unless an exception propagates.
        /// </summary>
        public bool DoJobs(DateTime? From, DateTime? Till, string Filter)
        {
            // Base filter: the job must have an activation date and its TJobDescription must not
            // have Geloescht set.
            Data.Conditions.SqlConditionObject<bool> f = new Data.Conditions.Logic.AND(
                        new Data.Conditions.Compare.NOTNULL<DateTime>(ActiveDate),
                        new Data.Conditions.Compare.NOTEQUAL<Data.Conditions.Objects.eBit>(
                            new Data.Conditions.Objects.FULLYQUALIFIEDFIELD<Data.Conditions.Objects.eBit>("TJobDescription", "Geloescht"),
                            Data.Conditions.Objects.CONST_LITERAL.TRUE_BIT)
                        );
            // Range conditions are added only when a bound is given; otherwise the base filter
            // alone is used.
            if (From.HasValue || Till.HasValue || !string.IsNullOrWhiteSpace(Filter))
            {
                var Parts = new List<Data.Conditions.SqlConditionObject<bool>>();

                if (From.HasValue)
                {
                    // From <= EndDate keeps jobs whose validity has not ended before the range
                    // starts.
                    Parts.Add(new Data.Conditions.Compare.LESSOREQUAL<DateTime>(new Data.Conditions.Objects.LITERAL<DateTime>(From.Value), ValidTill));
                }
                if (Till.HasValue)
                {
                    // With a Till bound, both the validity start and the activation must lie on or
                    // before Till.
                    Parts.Add(new Data.Conditions.Compare.MOREOREQUAL<DateTime>(new Data.Conditions.Objects.LITERAL<DateTime>(Till.Value), ValidSince));
                    Parts.Add(new Data.Conditions.Compare.MOREOREQUAL<DateTime>(new Data.Conditions.Objects.LITERAL<DateTime>(Till.Value), ActiveDate));
                }
                Parts.Add(f);
                // ALL combines the range conditions and the base filter.
                f = new Data.Conditions.Logic.ALL(new Data.Conditions.SqlConditionObjectArray<bool>(Parts.ToArray()));
            }

            using (var De = ScheduledJobsSession.Value.GetDataSet(f))
            {
                var jobtable = De.Tables[0];

                // Maps column names to the table's columns so the lookups below work by name.
                var columns = DataColumnParser.GetMappingDictionary(jobtable);

                // Groups job rows by the concrete date they are due on; one row can appear under
                // many dates.
                var dictionary = new Dictionary<DateTime, List<DataRow>>();

                foreach (DataRow Jobrow in jobtable.Select())
                {
                    var ActiveDate = Jobrow.GetNullableValue<DateTime>(columns["ActivationDate"]);
                    var JobStart = Jobrow.GetNullableValue<DateTime>(columns["StartDate"]);
                    var JobEnd = Jobrow.GetNullableValue<DateTime>(columns["EndDate"]);
                    var LastExecuted = Jobrow.GetNullableValue<DateTime>(columns["LastExecuted"]);
                    // The start date is the latest of From, ActivationDate, StartDate and the day
                    // after LastExecuted, or today if none is set; e.g. activation on the 3rd and
                    // a last run on the 10th give the 11th, so already executed days are not
                    // repeated.
                    var generateFrom = new DateTime?[] {
                    From,
                    ActiveDate,
                    JobStart,
                    LastExecuted.HasValue
                    ? LastExecuted.Value.Date.AddDays(+1)
                    : default(DateTime?)
                }.Where(a => a.HasValue).Select(a=>a.Value).OrderByDescending(a=>a).DefaultIfEmpty(DateTime.Today).First();
                    // The end date is Till if given, else today; if it is earlier than
                    // generateFrom, GetDatesFor yields no dates.
                    var generateTill = new DateTime?[] { Till }.Where(a => a.HasValue).Select(a => a.Value).OrderByDescending(a => a).DefaultIfEmpty(DateTime.Today).First();

                    // Null Year, Month or Day columns mean "every value" in GetDatesFor; set
                    // values pin that part of the date.
                    var year = Jobrow.GetNullableValue<int>(columns["Year"]);
                    var month = Jobrow.GetNullableValue<int>(columns["Month"]);
                    var day = Jobrow.GetNullableValue<int>(columns["Day"]);

                    foreach (var Date in GetDatesFor(year, month, day, generateFrom, generateTill))
                    {
                        List<DataRow> s;
                        if (!dictionary.TryGetValue(Date, out s))
                        {
                            dictionary.Add(Date, s = new List<DataRow>());
                        }
                        s.Add(Jobrow);
                    }
                }
                // Dates run in ascending order; within one date, rows are ordered by the string
                // values of JobType, DataIDTable and Data.
                foreach (var pair in dictionary.OrderBy(a => a.Key))
                {
                    var rows = pair.Value.OrderBy(a => a.GetValue<string>(columns["JobType"])).ThenBy(a => a.GetValue<string>(columns["DataIDTable"])).ThenBy(a => a.GetValue<string>(columns["Data"]));
                    var date = pair.Key;
                    ExecuteJobsForDate(rows, date, columns);
                }
                return true;
            }
        }

        /// <summary>
        /// Executes the rows one by one; an exception from a row, such as a rethrown
        /// ForceShutDownException, stops the remaining rows and dates.
        /// </summary>
        private void ExecuteJobsForDate(IOrderedEnumerable<DataRow> rows, DateTime date, DataColumnParser.ColumnMappingDictionary columns)
        {
            foreach (DataRow row in rows)
            {
                ExecuteJobForDate(row, date, columns);
            }
        }

        /// <summary>
        /// Runs one job row for one date; job type 1 goes through CallExecute, any other type is
        /// opened as a modal UI plugin.
        /// </summary>
        private bool ExecuteJobForDate(DataRow row, DateTime date, DataColumnParser.ColumnMappingDictionary columns)
        {
            var job = row.GetValue<string>(columns["DoJobCall"]);
            // DoJobArgs holds the serialized constructor or call parameters for the plugin named
            // in DoJobCall.
            var args = OfficeKit.RemoteLoader.ParamContainer.FromSerializedBytes(row.GetValue<byte[]>(columns["DoJobArgs"]));
            bool result = true;
            switch (row.GetValueOrDefault<int>(columns["JobType"]))
            {
                case 1:
                    // Type 1 passes the Data column as the template key and StartDate as the
                    // template reference date; it succeeds only when the plugin reported back an
                    // ID above zero.
                    return CallExecute(job, (object[])args
                        ,
                        new TypedTableTypedKey<TJobDescription, int>(row.GetValueOrDefault<int>(columns["JobDescription"]))
                        ,
                        new TypedTableTypedKey<TJobSchedule, int>(row.GetValueOrDefault<int>(columns["JobSchedule"]))
                        ,
                        new TypedTableTypedKey<TVorgang, int>(row.GetValueOrDefault<int>(columns["Data"]))
                        ,
                        date
                        ,
                        row.GetValueOrDefault<DateTime>(columns["StartDate"])
                        ,
                        null
                        ,
                        null
                        ,
                        false
                        ,
                        false
                        ) > 0;
            }
            IModalUIPlugin p = null;
            try
            {
                // If the created plugin is not an IModalUIPlugin, p stays null, nothing runs and
                // result stays true.
                p = OfficeKit.RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance(job, (object[])(args ?? new OfficeKit.RemoteLoader.ParamContainer())) as IModalUIPlugin;
                if (p != null)
                {
                    using (var c = new OfficeKit.LifetimeServices.PluginContainer<IModalUIPlugin>((MarshalByRefObject)p))
                    {
                        try
                        {
                            (c.Plugin as IModalDialogUIHandling).OpenModal();
                        }
                        catch (OfficeKit.ErrorHandling.ErrorHandler.FatalPluginErrorException)
                        {
                            result = false;
                        }
                        catch (OfficeKit.ErrorHandling.ErrorHandler.ForceShutDownException)
                        {
                            // On a forced shutdown the plugin is torn down via FatalErrorDispose
                            // and the exception is rethrown; result stays true, so the outer
                            // finally also disposes p.
                            result = true;
                            if (p is OfficeKit.RemoteLoader.IFatalErrorDispose)
                            {
                                (p as OfficeKit.RemoteLoader.IFatalErrorDispose).FatalErrorDispose();
                            }
                            throw;
                        }
                        catch (Exception e)
                        {
                            // For other errors the user decides; only a Continue answer marks the
                            // job as failed, any other answer leaves result true.
                            if (OfficeKit.ErrorHandling.ErrorHandler.ShowError(e, "Es ist ein noch nicht bekannter Fehler aufgetreten!") == OfficeKit.ErrorHandling.ErrorHandler.ErrorHandlingResults.Continue)
                            {
                                result = false;
                            }
                        }
                        finally
                        {
                            // A failed run tears the plugin down via FatalErrorDispose, ignoring
                            // errors during that teardown.
                            if (!result)
                            {
                                try
                                {
                                    if (p is OfficeKit.RemoteLoader.IFatalErrorDispose)
                                    {
                                        (p as OfficeKit.RemoteLoader.IFatalErrorDispose).FatalErrorDispose();
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch (OfficeKit.ErrorHandling.ErrorHandler.FatalPluginErrorException)
            {
                // FatalPluginErrorException here comes from plugin creation or an inner block; it
                // counts as success only if an instance was created, so only then is p disposed
                // below.
                result = p != null ? true : false;
                //Fehler wurde schon von Loader gemeldet, andernfalls ignorieren und weitermachen
            }
            finally
            {
                // Normal Dispose runs only after success; failures rely on FatalErrorDispose
                // above.
                if (result && p is IDisposable)
                {
                    (p as IDisposable).Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Yields every date between generateFrom and generateTill that matches the pattern; the
        /// first and last year and month are cut to the bounds, the months and years between are
        /// full.
        /// </summary>
        IEnumerable<DateTime> GetDatesFor(int? year, int? month, int? day, DateTime generateFrom, DateTime generateTill)
        {
            foreach (var y in GetValuesFor(year, generateFrom.Year, generateTill.Year))
            {
                // The first year starts at generateFrom.Month, the last year ends at
                // generateTill.Month, other years cover 1 to 12.
                foreach (var m in GetValuesFor(month, y > generateFrom.Year ? 1 : generateFrom.Month, y < generateTill.Year ? 12 : generateTill.Month))
                {
                    var MaxDays = DateTime.DaysInMonth(y, m);
                    // A fixed day beyond the month's length is clamped, so Day 31 yields the 30th
                    // in a 30-day month and the 28th or 29th in February.
                    foreach (var d in GetValuesFor(day.HasValue ? Math.Min(day.Value, MaxDays) : day, y > generateFrom.Year || m > generateFrom.Month ? 1 : generateFrom.Day, y < generateTill.Year || m < generateTill.Month ? MaxDays : generateTill.Day))
                    {
                        yield return new DateTime(y, m, d);
                    }
                }
            }
        }

        /// <summary>
        /// A fixed value is yielded only if it lies within min..max, else nothing; without one,
        /// every value from min to max is yielded, and none when min &gt; max.
        /// </summary>
        IEnumerable<int> GetValuesFor(int? fix, int min, int max)
        {
            if (fix.HasValue)
            {
                if (fix.Value >= min && fix.Value <= max)
                {
                    yield return fix.Value;
                }
                yield break;
            }
            for (int i = min; i <= max; i++)
            {
                yield return i;
            }
        }

        public JobDescription GetJobInfos(DateTime? From, DateTime? To, string Filter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates the plugin with the job keys and parameters, runs its scheduled job and returns
        /// the last key it reports through the callback, or 0 if none arrives.
        /// </summary>
        protected int CallExecute<TableType>(string CreationID, object[] CallParameters, TypedTableTypedKey<TJobDescription, int> JobDescriptionID, TypedTableTypedKey<TJobSchedule, int> JobScheduleID, TypedTableTypedKey<TableType, int> JobTemplateID, DateTime ScheduledDate, DateTime TemplateReferenceDate, TypedTableTypedKey<TVorgang, int>[] BezugAuf_ImportIDs, TypedTableTypedKey<TVorgangHistorie, int> BezugAuf_History, bool UseInfoRows, bool UseEmptyRows) where TableType : AnyTable, new()
        {
            int ID = 0;
            // The callback is passed into the plugin's constructor; each message overwrites ID
            // with its typed key.
            using (var cb = new CallbackMessages<TypedTableTypedKey<TableType, int>>(this, (sender, Message) =>
            {
                ID = Message.TypedKey;
            }))
            {
                var parameters = new Dictionary<string, string>();
                // The times are formatted with the current culture's DateTime.ToString.
                parameters.Add("AboID", JobDescriptionID.TypedKey.ToString());
                parameters.Add("ScheduledTime", ScheduledDate.ToString());
                parameters.Add("TemplateReferenceDateTime", TemplateReferenceDate.ToString());

                // A leading Dictionary<string,string> argument is merged into the named parameters
                // and removed from the positional list; a key equal to an existing one such as
                // AboID makes Add throw.
                if (CallParameters != null && CallParameters.Length != 0 && CallParameters[0] is Dictionary<string, string>)
                {
                    foreach (var dic in (Dictionary<string, string>)CallParameters[0])
                    {
                        parameters.Add(dic.Key, dic.Value);
                    }
                    CallParameters = CallParameters.Skip(1).ToArray();
                }

                // Plugin constructor order: template key, callback, schedule key, named
                // parameters, then the remaining positional arguments.
                var constructorParameters = new object[] { JobTemplateID, cb, JobScheduleID, parameters }.Concat(CallParameters == null ? new object[] { } : CallParameters);

                var loader = OfficeKit.RemoteLoader.Loader.GetLocalLoader();
                // If the instance is not IDisposable, plugin is null, nothing runs and 0 is
                // returned.
                using (var plugin = loader.CreatePluginInstance(CreationID, constructorParameters.ToArray()) as IDisposable)
                {
                    if (plugin != null)
                    {
                        using (var CallKitPlugin = new OfficeKit.LifetimeServices.PluginContainer<IJobServiceCalls>((MarshalByRefObject)plugin))
                        {
                            switch (CallKitPlugin.Plugin.ExecuteScheduledJob())
                            {
                                case KitServiceResult.Success:
                                break;
                                case KitServiceResult.HandledError:
                                break;
                                case KitServiceResult.NotHandledError:
                                break;
                            }
                        }
                    }
                }
                return ID;
            }
        }
    }
}
