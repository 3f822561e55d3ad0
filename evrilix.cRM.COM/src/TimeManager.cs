using System;
using System.Reflection;

namespace evrilix.cRM.COM
{
    ///<summary>Gets information about the current view, its ToDos and Appointments</summary>
    public class TimeManager : System.IDisposable 
    {
        /// <summary>
        /// Target of every InvokeMember call here; if it is null, IsNull returns true and any other
        /// member throws NullReferenceException at GetType.
        /// </summary>
        private object timemanager;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************
        
        internal TimeManager(object timemanager)
        {
            this.timemanager = timemanager;
            // The Finalizer gets the same reference, so the wrapped object is released through it
            // and not through this class.
            this.finalizer = new Finalizer(this.timemanager);
            // The wrapper is added to the shared ObjectRefList singleton as soon as it is built.
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating TimeManager!");
        }

        /// <summary>
        /// When the garbage collector finalizes the wrapper, it takes the same release path as an
        /// explicit Dispose call.
        /// </summary>
        ~TimeManager()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) TimeManager!");
            // This guard covers a constructor that stopped before the Finalizer was assigned,
            // because the destructor still runs on that partly built object.
            if (this.finalizer != null)
                this.finalizer.Dispose();
        }

        //*********************************************************
        // Utilities
        //*********************************************************
        /// <summary> Object is null</summary>
        /// <returns>TRUE if the object is null</returns>
        public bool IsNull()
        {
            return (timemanager == null);
        }

        //*********************************************************
        // Properties
        //*********************************************************
        /// <summary>Gets/sets the active view of the manager</summary>
        public long ActiveView
        {
            // Passing the value through ToString and long.Parse accepts any numeric result. A null
            // result throws NullReferenceException, and non-numeric text throws FormatException.
            get { return (long.Parse(this.timemanager.GetType().InvokeMember("ActiveView", BindingFlags.GetProperty, null, this.timemanager, null).ToString())); }
            set
            {
                // The value goes into a one-element argument array as a boxed long.
                object[] parameters = new object[1] { value };
                this.timemanager.GetType().InvokeMember("ActiveView", BindingFlags.SetProperty, null, this.timemanager, parameters);
            }
        }

        /// <summary>Gets the collection of appointments</summary>
        public Appointments Appointments
        {
            get
            {
                object res = this.timemanager.GetType().InvokeMember("Appointments", BindingFlags.GetProperty, null, this.timemanager, null);
                // A null result from the call gives null, not an empty wrapper, so callers must
                // check for null.
                if (res != null)
                    return (new Appointments(res));
                else
                    return null;
            }
        }

        /// <summary>Gets the active user</summary>
        public string CurrentUser
        {
            get { return (this.timemanager.GetType().InvokeMember("CurrentUser", BindingFlags.GetProperty, null, this.timemanager, null).ToString()); }
        }

        /// <summary>Gets the id of the host user</summary>
        public string HostID
        {
            get { return (this.timemanager.GetType().InvokeMember("HostID", BindingFlags.GetProperty, null, this.timemanager, null).ToString()); }
        }

        /// <summary>Gets if the view shows one reminder or not</summary>
        public bool ShowReminder
        {
            // bool.Parse accepts only "True" or "False" text, so a numeric result such as -1
            // throws FormatException.
            get { return (bool.Parse(this.timemanager.GetType().InvokeMember("ShowReminder", BindingFlags.GetProperty, null, this.timemanager, null).ToString())); }
        }

        /// <summary>Gets the collection of ToDo's</summary>
        public ToDos ToDos
        {
            get
            {
                object res = this.timemanager.GetType().InvokeMember("ToDos", BindingFlags.GetProperty, null, this.timemanager, null);
                if (res != null)
                    return (new ToDos(res));
                else
                    return null;
            }
        }

        /// <summary>Gets/sets the current displaying date</summary>
        public DateTime ViewDate
        {
            // Both ToString and DateTime.Parse use the current culture, so this read works only
            // while the two agree on the date format.
            get { return (DateTime.Parse(this.timemanager.GetType().InvokeMember("ViewDate", BindingFlags.GetProperty, null, this.timemanager, null).ToString())); }
            set
            {
                // The setter passes the DateTime boxed, not as text, so no parsing happens on the
                // way in.
                object[] parameters = new object[1] { value };
                this.timemanager.GetType().InvokeMember("ViewDate", BindingFlags.SetProperty, null, this.timemanager, parameters);

            }
        }

        /// <summary>Gets/sets the visibility of the ocx</summary>
        public bool Visible
        {
            get { return (bool.Parse(this.timemanager.GetType().InvokeMember("Visible", BindingFlags.GetProperty, null, this.timemanager, null).ToString())); }
            set
            {
                object[] parameters = new object[1] { value };
                this.timemanager.GetType().InvokeMember("Visible", BindingFlags.SetProperty, null, this.timemanager, parameters);
            }
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Updates the inherited views</summary>
        public void UpdateViews()
        {
            // Any return value from the call is discarded.
            this.timemanager.GetType().InvokeMember("UpdateViews", BindingFlags.InvokeMethod, null, this.timemanager, null);
        }
    }
}
