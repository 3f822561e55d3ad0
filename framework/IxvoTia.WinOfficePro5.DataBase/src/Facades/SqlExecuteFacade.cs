/*
 * Runs SQL work on a SqlConnection while routing progress and server messages to an
 * IOperationFeedback. SqlExecuteWorker opens the connection and wraps it in a Session together
 * with the feedback and a context label. It forwards the connection's InfoMessage events through
 * CreateFeedback and turns exceptions from the worker into an error message and false. Workers are
 * built from SqlExecute and its scalar/non-query variants, and the combinators run a list of
 * workers either stopping at the first failure or running all of them. Session.Context can be
 * swapped temporarily so that server messages are labelled with the step currently running.
 */
using System.Data.SqlClient;
using System;
using System.Linq;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using System.Text.RegularExpressions;
using IxvoTia.OfficeKit.ErrorHandling;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    static class SqlExecuteFacade
    {
        /// <summary>
        /// One instance is shared by all workers of a SqlExecuteWorker call, and the InfoMessage
        /// handler reads Context at the moment each message arrives.
        /// </summary>
        public sealed class Session
        {
            public Session(IOperationFeedback feedback, SqlConnection Db, string Context)
            {
                this.feedback = feedback;
                this.Db = Db;
                this.Context = Context;
            }
            public IOperationFeedback feedback { get; private set; }
            public SqlConnection Db { get; private set; }
            public string Context { get; private set; }
            /// <summary>
            /// Returns an object whose Dispose puts back the context captured here. With nested
            /// using blocks, disposing in reverse order restores each outer context in turn.
            /// </summary>
            public IDisposable UseDifferentContext(string Context)
            {
                var ContextAlt = this.Context;
                var d = new ContextRestorer(() =>
                {
                    this.Context = ContextAlt;
                });
                this.Context = Context;
                return d;
            }
            sealed class ContextRestorer : IDisposable
            {
                Action restoreAction;
                public ContextRestorer(Action restoreAction) { this.restoreAction = restoreAction; }
                public void Dispose() { restoreAction(); }
            }
        }
        /// <summary>
        /// Runs ExecuteCommand on a command bound to the session connection with the given timeout,
        /// and disposes the command before validating. The messages use the Context argument, not
        /// s.Context. If ExecuteCommand throws, no success message is sent and the exception
        /// reaches the caller, for example the catch in SqlExecuteWorker. A null validator accepts
        /// any result.
        /// </summary>
        public static bool SqlExecute<resultType>(this Session s, string SqlCommand, string Context, Func<resultType, bool> ResultValidator, Func<SqlCommand, resultType> ExecuteCommand, int CommandTimeout)
        {
            s.feedback.SendMessage("Sql ausführen...", Context, KitMessageType.Information);
            resultType result;
            using (SqlCommand cmd = new SqlCommand(SqlCommand, s.Db))
            {
                cmd.CommandTimeout = CommandTimeout;
                result = ExecuteCommand(cmd);                
            }
            s.feedback.SendMessage("Sql ausgeführt.", Context, KitMessageType.Success);
            return ResultValidator == null ? true : ResultValidator(result);
        }        
        public static bool SqlExecuteScalar<resultType>(this Session s, string SqlCommand, string Context,  Func<resultType, bool> ResultValidator, int CommandTimeout)
        {
            // The object from ExecuteScalar is cast directly to resultType, so resultType must
            // match the returned type exactly.
            return SqlExecute<resultType>(s, SqlCommand, Context, ResultValidator, cmd => (resultType)cmd.ExecuteScalar(), CommandTimeout);
        }
        public static bool SqlExecuteNonQuery(this Session s, string SqlCommand, string Context, Func<int, bool> ResultValidator, int CommandTimeout)
        {
            // The validator receives the count returned by ExecuteNonQuery.
            return SqlExecute<int>(s, SqlCommand, Context, ResultValidator, cmd => cmd.ExecuteNonQuery(), CommandTimeout);
        }

        public static bool DependendSqlExecute(Session s, params Func<Session, bool>[] SqlWorkerListe)
        {
            return DependendSqlExecuteLINQ(s, SqlWorkerListe);
        }

        /// <summary>
        /// All stops at the first worker that returns false, so the workers after it are not run.
        /// </summary>
        public static bool DependendSqlExecuteLINQ(Session s, System.Collections.Generic.IEnumerable<Func<Session, bool>> SqlWorkerListe)
        {
            return SqlWorkerListe.All(worker => worker(s));
        }
        /// <summary>
        /// ToArray runs every worker before the results are combined, so one failure does not stop
        /// the rest; the result is true only if all of them succeeded.
        /// </summary>
        public static bool AllSqlExecute(Session s, params Func<Session, bool>[] SqlWorkerListe)
        {
            return SqlWorkerListe.Select(worker => worker(s)).ToArray().All(a => a);
        }
        /// <summary>
        /// Likewise runs every worker, even after one has succeeded; the result is true if at least
        /// one returned true.
        /// </summary>
        public static bool AnySqlExecute(Session s, params Func<Session, bool>[] SqlWorkerListe)
        {
            return SqlWorkerListe.Select(worker => worker(s)).ToArray().Any(a => a);
        }

        /// <summary>
        /// Returns the worker's result, or false when the worker throws. In that case the exception
        /// goes to the feedback and the trace, labelled with the context active at that moment. The
        /// handler is attached after Open and removed before Close in finally.
        /// </summary>
        public static bool SqlExecuteWorker(IOperationFeedback feedback, Func<SqlConnection> connectionProvider, string Action, Func<Session, bool> Call)
        {
            Func<SqlConnection> CreateConnection = connectionProvider;
            string Context = Action;
            Func<Session, bool> SqlWorker = Call;
            bool WorkResult = false;
            using (var db = CreateConnection())
            {
                Session sq = new Session(feedback, db, Context);
                // Reads sq.Context when each message arrives, so a context set with
                // UseDifferentContext applies to the messages that follow.
                SqlInfoMessageEventHandler d = (s, a) => CreateFeedback(feedback, sq.Context, a);
                db.Open();
                db.InfoMessage += d;
                try
                {
                    WorkResult = SqlWorker(sq);
                }
                catch (Exception ex)
                {
                    feedback.SendMessage("Fehler: " + ex.Message, sq.Context, KitMessageType.Error);
                    System.Diagnostics.Trace.TraceError(sq.Context + Environment.NewLine + ErrorHandler.GetDebugInfo(ex));

                    WorkResult = false;
                }
                finally
                {
                    db.InfoMessage -= d;
                    db.Close();
                }
                return WorkResult;
            }
        }  

        public static void CreateFeedback(IOperationFeedback feedback, string context, SqlInfoMessageEventArgs args)
        {
            if (args.Errors != null && args.Errors.Count > 0)
            {
                // A null context selects the feedback overload without a context.
                Action<string, KitMessageType> feedbackF = context == null ? new Action<string, KitMessageType>((msg, type) => feedback.SendMessage(msg, type)) : (msg, type) => feedback.SendMessage(msg, context, type);
                foreach (SqlError e in args.Errors)
                {
                    switch (e.Number)
                    {
                        case 3211: // restore ## of ## (##%)
                            {
                                // Progress messages carry a percentage that is turned into per
                                // mille; for example, a message starting "45 " yields 450. No text
                                // message is sent for them.
                                var m = progress.Match(e.Message);
                                feedback.PromilleSubProcess = int.Parse(m.Groups["percent"].Value) * 10;
                                break;
                            }
                        case 3014: // Backup-Restore-CheckDB OK
                        case 3262: // Restore OK
                        case 4035: // Change Collation / Upgrade DB OK
                        case 5701: // USE database
                            {
                                // These numbers send only the message text.
                                feedbackF(string.Format(@"{3}", e.Number, e.LineNumber, e.Procedure, e.Message), KitMessageType.Success);
                                break;
                            }
                        default:
                            feedbackF(string.Format(@"[{0}] Line {1} {2}: {3}", e.Number, e.LineNumber, e.Procedure, e.Message), KitMessageType.Error);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Captures the leading digits up to the first whitespace; ExplicitCapture keeps only the
        /// named group.
        /// </summary>
        static Regex progress = new Regex(@"^(?<percent>\d*)\s", RegexOptions.ExplicitCapture);
    }
}
