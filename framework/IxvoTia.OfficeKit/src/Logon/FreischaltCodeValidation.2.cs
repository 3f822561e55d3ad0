/*
 * Adapts the base validation flow to an owner object that is supplied after construction. The
 * constructor wraps the owner-taking delegates in parameterless ones that read the Owner field at
 * call time. Start runs the loop action on a worker task, which waits on a ManualResetEvent.
 * Meanwhile the start delegate runs on the calling thread. RegisterOwner or Unregister must signal
 * the event, usually from inside start, before Start can return. Afterwards the owner and all
 * delegates are cleared.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Logon
{
    public class FreischaltCodeValidation<tOwner> : FreischaltCodeValidation
        where tOwner : class
    {
        private tOwner Owner;
        private Func<string> getCode;
        private ManualResetEvent MRE = new ManualResetEvent(false);
        public FreischaltCodeValidation(Func<FreischaltCodeValidation, KitDialogResult> Start, Func<tOwner, string> getCode,
                                        Action<tOwner, bool?, string> ValidationResultCallback, Func<tOwner, bool> Wait)
        {
            start = Start;
            // These closures read the Owner field when they are called, not when they are created.
            // They see whatever RegisterOwner stored last, or null before that.
            this.getCode = () => { return getCode(Owner); };
            NotifyValidationResult = (bool? success, string message) => { ValidationResultCallback(Owner, success, message); };
            WaitForUserAction = () => { return Wait(Owner); };
        }
        public void RegisterOwner(tOwner Owner)
        {
            this.Owner = Owner;
            // Setting the event releases the worker in Start, so loop runs with this owner already
            // in place.
            MRE.Set();
        }
        public void Unregister()
        {
            MRE.Set();
            // The event is set before the field is nulled, so a worker already waiting is
            // released. A worker that reads the field afterwards finds null and skips loop.
            MRE = null;
        }
        private void Unregister2()
        {
            Owner = null;
            getCode = null;
            NotifyValidationResult = null;
            WaitForUserAction = null;
        }

        public override string Code => getCode();
        public override KitDialogResult Start(Action loop)
        {
            Task t = Task.Run(() =>
            {
                // The local copy keeps the wait on one event object even if Unregister nulls the
                // field concurrently.
                ManualResetEvent mre = MRE;
                if (MRE != null)
                {
                    mre.WaitOne();
                    loop();
                }
            });
            KitDialogResult res = start(this);
            // This blocks until loop has run or been skipped. If nothing ever sets the event, it
            // does not return.
            t.Wait();
            // After this the delegates are null, so Code and the callbacks cannot be used once
            // Start has returned.
            Unregister2();
            return res;
        }
    }
}
