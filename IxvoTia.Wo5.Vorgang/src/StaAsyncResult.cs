using System;
using System.Threading;

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// Führt eine Arbeit auf einem eigenen STA-Thread aus (Druck und Windows Forms brauchen STA) und
    /// meldet ihr Ende über den Rückruf. EndInvoke wartet auf das Ergebnis und gibt einen Fehler der
    /// Arbeit weiter.
    /// </summary>
    internal sealed class StaAsyncResult<T> : IAsyncResult
    {
        readonly ManualResetEvent done = new ManualResetEvent(false);
        volatile bool completed;
        T result;
        Exception error;

        public StaAsyncResult(object state, Func<T> work, AsyncCallback callback)
        {
            AsyncState = state;
            var thread = new Thread(() =>
            {
                try { result = work(); }
                catch (Exception e) { error = e; }
                completed = true;
                done.Set();
                if (callback != null)
                    callback(this);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return done; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get { return completed; } }

        public T EndInvoke()
        {
            done.WaitOne();
            if (error != null)
                throw new System.Reflection.TargetInvocationException(error);
            return result;
        }

    }
}
