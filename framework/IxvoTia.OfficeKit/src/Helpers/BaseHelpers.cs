/*
 * Runs work off the calling thread and turns a faulted task into its inner exception instead of an
 * AggregateException. It also reports progress as Doing, Done and Error messages to a feedback
 * callback, and keeps a stack of undo delegates that are run in reverse order. The blocking
 * helpers share one private wrapper, which logs each AggregateException before rethrowing it.
 * Await starts the work on the thread pool and keeps the feedback alive while the caller waits. A
 * successful undo delegate returns true, and undoing the whole stack reports the combined result.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Plugin.Communication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace IxvoTia.OfficeKit.Helpers
{
    [Serializable]
    public sealed class OperationThreadException : Exception
    {
        public OperationThreadException() { }
        public OperationThreadException(string message) : base(message) { }
        public OperationThreadException(string message, Exception inner) : base(message, inner) { }
        protected OperationThreadException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }

    public static class ThreadingExtensions
    {
        /// <summary>
        /// Blocks until the task finishes. A faulted task then surfaces its inner exception, so
        /// callers can catch the real exception type.
        /// </summary>
        public static type GetResult<type>(this Task<type> task)
        {
            return ((Func<type>)(() => { return task.Result; })).ExceptionHandlingWrapper();
        }
        /// <summary>
        /// The calling thread stays busy in the polling loop until func ends. Any exception from
        /// func leaves here already unwrapped.
        /// </summary>
        public static type Await<type>(this OperationThread.IOperationFeedback feedback, Func<type> func, bool keepMainProcessFeedback = true)
        {
            Task<type> task = Task.Run(func);
            task.ConfigureAwait(false);
            return ((Func<type>)(() =>
             {
                 // Polls every 2 ms so the feedback keeps getting Idle calls while func runs.
                 while (!task.Wait(2))
                 {
                     feedback.Idle();
                     // Switched on at most once; later passes leave it alone.
                     if (keepMainProcessFeedback && !feedback.UseMainProcesseFeedback) feedback.UseMainProcesseFeedback = true;
                 }
                 // The task has completed at this point, so this call only fetches the result or
                 // rethrows the fault.
                 return task.GetResult();
             })).ExceptionHandlingWrapper();
        }
        /// <summary>
        /// Unwraps the AggregateException from Task.Result. A NoAccessException anywhere inside
        /// wins, a single inner exception is rethrown on its own, and several keep the aggregate.
        /// Every aggregate is logged first; other exceptions pass through untouched.
        /// </summary>
        private static type ExceptionHandlingWrapper<type>(this Func<type> call)
        {
            try { return call(); }
            catch (AggregateException e)
            {
                ErrorHandler.WriteMessageFileToLog("ExceptionHandlingWrapper.err", ErrorHandler.GetDebugInfo(e));
                // If several NoAccessExceptions are present, the first one in InnerExceptions
                // order is thrown.
                var noAccessEx = e.InnerExceptions.Where(ex => ex is NoAccessException).FirstOrDefault();

                if (noAccessEx != null) throw noAccessEx;
                else if (e.InnerExceptions.Count == 1) throw e.InnerExceptions[0];
                else throw e;
            }
        }
    }

    public static class FeedbackExtensions
    {
        public static CallbackMessages<KitMessage> GetFeedbackCallback(this OperationThread.IOperationFeedback feedback)
        {
            // The sender argument is ignored, and each message goes straight to
            // feedback.SendMessage.
            return new CallbackMessages<KitMessage>(feedback, (s, m) => feedback.SendMessage(m));
        }
        public static void Doing(this ICallbackMessages<KitMessage> feedback, string message, string context = null)
        {
            // A null feedback makes these calls no-ops.
            if (feedback == null) return;
            else feedback.SendMessage(new KitMessage(message, context, KitMessageType.Doing));
        }
        public static void Done(this ICallbackMessages<KitMessage> feedback, string message, string context = null)
        {
            if (feedback == null) return;
            else feedback.SendMessage(new KitMessage(message, context, KitMessageType.Done));
        }
        public static void Error(this ICallbackMessages<KitMessage> feedback, string message, Exception exception = null, string context = null)
        {
            if (feedback == null) return;
            else if (exception != null)
            {
                // When an exception is given, its debug info travels with the message as an extra
                // argument.
                string debugInfo = ErrorHandler.GetDebugInfo(exception);
                feedback.SendMessage(new KitMessage(message, context, debugInfo, KitMessageType.Error));
            }
            else feedback.SendMessage(new KitMessage(message, context, KitMessageType.Error));
        }
    }

    /// <summary>
    /// The stack is last-in, first-out, so the most recently registered change is undone first.
    /// </summary>
    public class UndoActions : Stack<Func<bool>>
    {
        /// <summary>
        /// A plain action always counts as success. A null action still pushes an entry that
        /// reports success.
        /// </summary>
        public void Push(Action UndoAction)
        {
            if (UndoAction == null) base.Push(() => true);
            else Push(() => { UndoAction(); return true; });
        }
        public void PushUndoBlock(UndoActions UndoActions)
        {
            // The nested block is undone as one step, and its overall result counts toward this
            // one. A null block adds nothing.
            if (UndoActions != null) base.Push(() => UndoActions.UndoAll());
        }
        public bool UndoAll()
        {
            bool successfull = true;
            while (Count > 0) successfull &= Pop()();
            return successfull;
        }
    }
}
