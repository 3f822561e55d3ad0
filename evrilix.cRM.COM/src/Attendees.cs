/*
 * Wraps the attendee list of an appointment and its single attendees, held as late-bound
 * automation objects reached through InvokeMember. Item and enumeration hand out new Attendee
 * wrappers, each with its own Finalizer and ObjectRefList entry, released by Dispose or else by
 * the destructor.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The attendees of an appointment.
    /// </summary>
    public class Attendees : IDisposable, System.Collections.IEnumerable
    {
        internal object attendees = null;
        private Finalizer finalizer;

        internal Attendees(object attendees)
        {
            this.attendees = attendees;
            this.finalizer = new Finalizer(this.attendees);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Attendees!");
        }

        ~Attendees()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            // The same text is logged when this is reached from the destructor, since that path
            // calls this method too.
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Attendees!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.attendees == null;
        }

        public Int64 Count
        {
            get
            {
                // Whatever numeric type the list returns, ToString and Int64.Parse turn it into an
                // Int64. A null result fails at ToString with NullReferenceException.
                object result = this.attendees.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.attendees, null);
                return Int64.Parse(result.ToString());
            }
        }

        public Attendee Item(Int64 index)
        {
            // The index goes over boxed as an Int64, so the automation object receives a 64-bit
            // integer argument.
            object[] args = { index };

            object result = this.attendees.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.attendees, args);
            return result != null ? new Attendee(result) : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private AttendeeEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            Attendees attendees = this;
            // The enumerator is handed this very wrapper through the local, not a new one.
            return new AttendeeEnum(ref attendees);
        }
    }

    /// <summary>
    /// One attendee of an appointment.
    /// </summary>
    public class Attendee : IDisposable
    {
        internal object attendee = null;
        private Finalizer finalizer;

        internal Attendee(object attendee)
        {
            // Kept as given; Attendees.Item only builds one of these for a non-null answer.
            this.attendee = attendee;
            this.finalizer = new Finalizer(this.attendee);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Attendee!");
        }

        ~Attendee()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Attendee!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.attendee == null;
        }
    }
}
