/*
 * Runs a boolean-returning delegate under a name and a database context, and reports progress
 * through an optional feedback sink. Execute leaves the outcome on the instance: Success,
 * Exception and Executed are read back after the call rather than passed around.
 */
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    [Serializable]
    public sealed class ContextAwareJob
    {
        private readonly Func<bool> Job;
        public ContextAwareJob(string Name, IDbInfo Context, Func<bool> Job)
        {
            this.Job = Job;
            this.Name = Name;
            this.Context = Context;
        }

        public IDbInfo Context { get; private set; }

        public string Name { get; private set; }

        public Exception Exception { get; private set; }

        public bool Executed { get; private set; }

        public bool Success { get; private set; }

        private string Title
        {
            get
            {
                return $"{Name} ({Context.DbName} auf {Context.Server})";
            }
        }

        /// <summary>
        /// Returns the job's result. A thrown exception is caught rather than passed on. It is
        /// stored in Exception, and the method returns false. Executed is set to true in every
        /// case, including after a failure.
        /// </summary>
        public bool Execute(IOperationFeedback feedback = null)
        {
            try
            {
                // Title reads Context, so a null Context throws here and is caught like a failing
                // job.
                feedback?.SendMessage(Title);
                Success = Job();
                feedback?.SendMessage($"{Title}: {(Success ? "erfolgreich" : "fehlgeschlagen")}", OfficeKit.Helpers.KitMessageType.Debug);
                return Success;
            }
            catch (Exception ex)
            {
                // Attaching the job to the exception lets code that only sees the exception find
                // out which job and context raised it.
                ex.Data["Job"] = this;
                Exception = ex;
                Success = false;
                feedback?.SendMessage($"{Name}- Fehler: {ex.Message}", OfficeKit.Helpers.KitMessageType.Debug);
            }
            finally
            {
                Executed = true;
            }
            return false;
        }
    }
}
