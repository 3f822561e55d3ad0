/*
 * Wraps the host's error object. The constructor stores it, gives it to a Finalizer and registers
 * the wrapper in ObjectRefList.Instance. Dispose and the destructor both forward to that
 * Finalizer, and IsNull reports whether a reference is held. No member reads the error's contents.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The last error or warning that the automation object reports.
    /// </summary>
    public class OLEError : IDisposable
    {
        internal object oleError = null;
        private Finalizer finalizer;

        internal OLEError(object oleError)
        {
            this.oleError = oleError;
            this.finalizer = new Finalizer(this.oleError);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating OLEError!");
        }

        ~OLEError()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) OLEError!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.oleError == null;
        }
    }
}
