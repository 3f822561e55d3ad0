/*
 * Four non-generic enumerators let callers walk the Appointments, Attendees, Categories and Links
 * collections with foreach. Each one takes its collection's Count once in the constructor.
 * MoveNext steps a position counter from 1 up to that Count, and Current passes the counter to the
 * collection's Item method. So with a Count of 3, Item receives 1, 2 and 3, and the fourth
 * MoveNext returns false.
 */
using System.Collections;

namespace evrilix.cRM.COM
{
    #region Enumerators

    internal class AppointmentEnum : IEnumerator
    {
        private Appointments _appointments;
        /// <summary>
        /// Count is read once at construction, so items added or removed later do not change how
        /// many steps the enumerator makes.
        /// </summary>
        private long _count;
        /// <summary>
        /// Starts at 0, before the first item, and MoveNext must be called before Current is read.
        /// </summary>
        private int position;
        public AppointmentEnum(ref Appointments appointments)
        {
            _appointments = appointments;
            _count = _appointments.Count;
        }
        public bool MoveNext()
        {
            position++;
            // The comparison uses <= so the last step reaches position Count itself. The positions
            // run from 1 to Count and never start at 0.
            return (position <= _count);
        }
        public void Reset()
        {
            // Back to 0, so the next MoveNext yields position 1 again.
            position = 0;
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }
        private Appointment Current
        {
            get
            {
                try
                {
                    return _appointments.Item(position);
                }
                catch (System.IndexOutOfRangeException)
                {
                    // An out-of-range index becomes InvalidOperationException, which is the
                    // exception IEnumerator callers expect from Current before the first item or
                    // past the last.
                    throw new System.InvalidOperationException();
                }
            }
        }
    }

    internal class AttendeeEnum : IEnumerator
    {
        private Attendees _attendees;
        private long _count;
        private int position;
        public AttendeeEnum(ref Attendees attendees)
        {
            _attendees = attendees;
            // Same snapshot as in the appointment enumerator, so a later change to the attendee
            // list is not seen.
            _count = _attendees.Count;
        }
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }
        public void Reset()
        {
            position = 0;
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }
        private Attendee Current
        {
            get
            {
                try
                {
                    return _attendees.Item(position);
                }
                catch (System.IndexOutOfRangeException)
                {
                    // Translated in the same way as for appointments.
                    throw new System.InvalidOperationException();
                }
            }
        }
    }

    internal class CategoryEnum : IEnumerator
    {
        private Categories _categories;
        private long _count;
        private int position;
        public CategoryEnum(ref Categories categories)
        {
            _categories = categories;
            _count = _categories.Count;
        }
        public bool MoveNext()
        {
            position++;
            // With a Count of 0, the first call returns false and Current is never reached.
            return (position <= _count);
        }
        public void Reset()
        {
            position = 0;
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }
        private Category Current
        {
            get
            {
                try
                {
                    return _categories.Item(position);
                }
                catch (System.IndexOutOfRangeException)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }
    }

    internal class LinkEnum : IEnumerator
    {
        private Links _links;
        private long _count;
        private int position;
        public LinkEnum(ref Links links)
        {
            _links = links;
            _count = _links.Count;
        }
        public bool MoveNext()
        {
            position++;
            return (position <= _count);
        }
        public void Reset()
        {
            position = 0;
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }
        private Link Current
        {
            get
            {
                try
                {
                    return _links.Item(position);
                }
                catch (System.IndexOutOfRangeException)
                {
                    // Same translation as the other enumerators.
                    throw new System.InvalidOperationException();
                }
            }
        }
    }

    #endregion Enumerators
}
