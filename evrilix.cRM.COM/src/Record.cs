/*
 * Wraps one record's automation object and forwards field reads, field writes and saving to it by
 * member name through reflection. Construction registers the wrapper and gives the raw object to a
 * Finalizer, which Dispose and the destructor both call.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// One record of a record set. Fields are read and written by name; Save stores the record.
    /// </summary>
    public class Record : IDisposable
    {
        internal object record = null;
        private Finalizer finalizer;

        internal Record(object record)
        {
            this.record = record;
            this.finalizer = new Finalizer(this.record);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Record!");
        }

        ~Record()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Record!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.record == null;
        }

        public string GetContentsByName(string name)
        {
            object[] args = { name };

            object result = this.record.GetType().InvokeMember("GetContentsByName", System.Reflection.BindingFlags.InvokeMethod, null, this.record, args);
            // A null field value from the host throws NullReferenceException here instead of
            // returning null.
            return result.ToString();
        }

        public Boolean SetContentsByName(string name, string contents)
        {
            object[] args = { name, contents };

            object result = this.record.GetType().InvokeMember("SetContentsByName", System.Reflection.BindingFlags.InvokeMethod, null, this.record, args);
            // Success comes back as text and goes through Boolean.Parse. A host bool true gives
            // "True" and so true, while a numeric 1 or -1 throws FormatException.
            return Boolean.Parse(result.ToString());
        }

        public Boolean Save()
        {
            // This is parsed like SetContentsByName, and a null result throws
            // NullReferenceException.
            object result = this.record.GetType().InvokeMember("Save", System.Reflection.BindingFlags.InvokeMethod, null, this.record, null);
            return Boolean.Parse(result.ToString());
        }
    }
}
