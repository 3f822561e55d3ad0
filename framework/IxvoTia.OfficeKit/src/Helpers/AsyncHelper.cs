/*
 * Runs async delegates on the default thread-pool scheduler and blocks for their result, so sync
 * code can call async code. Because StartNew with TaskScheduler.Default starts the delegate off
 * the caller's thread, awaits inside it do not need the blocked caller's context to resume.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IxvoTia.OfficeKit.Helpers
{
    public static class AsyncHelper
    {
        private static readonly TaskFactory _myTaskFactory = new TaskFactory(
            CancellationToken.None
            , TaskCreationOptions.None
            , TaskContinuationOptions.None
            , TaskScheduler.Default
        );
        public static Task<TResult> UnwrappedTask<TResult>(Func<Task<TResult>> func)
        {
            return _myTaskFactory.StartNew(func).Unwrap();
        }
        public static Task<TResult> ContinueWithUnwrapped<TResult>(Task continueFrom,Func<Task<TResult>> func, Predicate<Task> ContinuationPredicate,TResult DefaultResult=default(TResult))
        {
            // The continuation runs after continueFrom ends in any state (success, fault or
            // cancel). With a null predicate func always runs. Otherwise func runs only when the
            // predicate accepts the finished task, and DefaultResult is returned when it does not.
            return continueFrom.ContinueWith(prev=> ContinuationPredicate==null || ContinuationPredicate(prev)?RunSync<TResult>(func):DefaultResult);
        }
        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            return UnwrappedTask(func).GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> func)
        {
            _myTaskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
