/*
 * Wraps the time manager's appointment collection and its single appointments, both held as
 * late-bound automation objects. Count, Item and the appointment's properties reach the held
 * object through InvokeMember, and each non-null result is wrapped in a new class of this library
 * with its own Finalizer and an entry in ObjectRefList. Dispose or, failing that, the destructor
 * releases the reference, and the Finalizer lets only the first of the two release it.
 */
using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// The appointments of the time manager. Positions run from one to Count, as AppointmentEnum walks them.
    /// </summary>
    public class Appointments : IDisposable, System.Collections.IEnumerable
    {
        /// <summary>
        /// Stays set after Dispose, since only the Finalizer's copy is cleared, so IsNull does not
        /// report disposal.
        /// </summary>
        internal object appointments = null;
        private Finalizer finalizer;

        internal Appointments(object appointments)
        {
            this.appointments = appointments;
            this.finalizer = new Finalizer(this.appointments);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Appointments!");
        }

        /// <summary>
        /// Also runs after an explicit Dispose; the Finalizer then finds nothing left to release.
        /// </summary>
        ~Appointments()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Appointments!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.appointments == null;
        }

        public Int64 Count
        {
            get
            {
                // The value comes back boxed in whatever numeric type the automation object uses,
                // and turning it to text and parsing it yields an Int64 either way. For example, a
                // boxed Int32 5 gives "5" and then 5. Text that is not an integer makes
                // Int64.Parse throw FormatException.
                object result = this.appointments.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, this.appointments, null);
                return Int64.Parse(result.ToString());
            }
        }

        public Appointment Item(Int64 index)
        {
            object[] args = { index };

            object result = this.appointments.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, this.appointments, args);
            // A null answer stays null rather than becoming a wrapper around null, and each call
            // builds a separate wrapper with its own Finalizer.
            return result != null ? new Appointment(result) : null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private AppointmentEnum GetEnumerator()
        {
            // this cannot be passed by ref inside a class, so a local copy is passed instead.
            Appointments appointments = this;
            return new AppointmentEnum(ref appointments);
        }
    }

    /// <summary>
    /// One appointment of the time manager, with its attendees, categories and links.
    /// </summary>
    public class Appointment : IDisposable
    {
        internal object appointment = null;
        private Finalizer finalizer;

        internal Appointment(object appointment)
        {
            this.appointment = appointment;
            this.finalizer = new Finalizer(this.appointment);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Appointment!");
        }

        ~Appointment()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Appointment!");

            if (finalizer != null)
            {
                finalizer.Dispose();
            }
        }

        public Boolean IsNull()
        {
            return this.appointment == null;
        }

        public Attendees Attendees
        {
            get
            {
                // Each read asks the appointment again, so two reads give two Attendees wrappers
                // that are released separately.
                object result = this.appointment.GetType().InvokeMember("Attendees", System.Reflection.BindingFlags.GetProperty, null, this.appointment, null);
                return result != null ? new Attendees(result) : null;
            }
        }

        public Categories Categories
        {
            get
            {
                object result = this.appointment.GetType().InvokeMember("Categories", System.Reflection.BindingFlags.GetProperty, null, this.appointment, null);
                return result != null ? new Categories(result) : null;
            }
        }

        public Links Links
        {
            get
            {
                object result = this.appointment.GetType().InvokeMember("Links", System.Reflection.BindingFlags.GetProperty, null, this.appointment, null);
                return result != null ? new Links(result) : null;
            }
        }
    }
}
