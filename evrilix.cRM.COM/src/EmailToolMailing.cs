using System;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Wraps one mailing. The constructor is internal, so scripts obtain mailings through EmailTool
    /// rather than creating them.
    /// </summary>
    public class EmailToolMailing : System.IDisposable 
    {
        private object emailToolMailing;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************
        
        internal EmailToolMailing(object emailToolMailing)
        {
            this.emailToolMailing = emailToolMailing;
            this.finalizer = new Finalizer(this.emailToolMailing);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating EmailToolMailing!");
        }

        ~EmailToolMailing()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) EmailToolMailing!");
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
            return (emailToolMailing == null);
        }

        //*********************************************************
        // Properties
        //*********************************************************
        /// <summary>An <see cref="OLEError"/>  which contains information about the last error which occured.</summary>
        public OLEError LastError
        {
            get
            {
                object res = this.emailToolMailing.GetType().InvokeMember("LastError", BindingFlags.GetProperty, null, this.emailToolMailing, null);
                if (res != null)
                    return (new OLEError(res));
                else
                    return null;
            }
        }

        /// <summary>ID of the mailing</summary>
        public string ID
        {
            get { return (this.emailToolMailing.GetType().InvokeMember("ID", BindingFlags.GetProperty, null, this.emailToolMailing, null).ToString()); }
        }

        /// <summary>Gets the current status of the mailing</summary>
        public long Status
        {
            // Status is read as text and parsed. A non-integer result throws FormatException, and
            // the numeric codes are those of the automation object.
            get { return (long.Parse(this.emailToolMailing.GetType().InvokeMember("Status", BindingFlags.GetProperty, null, this.emailToolMailing, null).ToString())); }
        }

        /// <summary>True in the mailing already exists in the database</summary>
        public bool Exists
        {
            // Only "True" or "False" text parses; anything else throws FormatException.
            get { return (bool.Parse(this.emailToolMailing.GetType().InvokeMember("Exists", BindingFlags.GetProperty, null, this.emailToolMailing, null).ToString())); }
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Sets a property value of the mailing</summary>
        /// <param name="sName">Name of the property</param>
        /// <param name="oValue">Value to set</param>
        /// <returns>TRUE if the operation succeeds</returns>
        public bool SetProperty(string sName, object oValue)
        {
            // oValue is boxed as given and passed without conversion, so its type must be one the
            // automation property accepts.
            object[] parameters = new object[2] { sName, oValue };
            return (bool.Parse(this.emailToolMailing.GetType().InvokeMember("SetProperty", BindingFlags.InvokeMethod, null, this.emailToolMailing, parameters).ToString()));
        }

        /// <summary>Gets the value of mailing property</summary>
        /// <param name="sName">Name of the property</param>
        /// <returns>Value of the property as an object or NULL if this fails</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetProperty(string sName)
        {
            object[] parameters = new object[1] { sName };
            // Returns the raw result without wrapping or conversion, so a COM object comes back as
            // is and null passes through.
            return (this.emailToolMailing.GetType().InvokeMember("GetProperty", BindingFlags.InvokeMethod, null, this.emailToolMailing, parameters));
        }

        /// <summary>Attaches a recipient list to the mailing</summary>
        /// <param name="sRecipientListID">ID of Recipient List</param>
        /// <returns>TRUE if this operation succeeds</returns>
        public bool AddRecipientList(string sRecipientListID)
        {
            object[] parameters = new object[1] { sRecipientListID };
            return (bool.Parse(this.emailToolMailing.GetType().InvokeMember("AddRecipientList", BindingFlags.InvokeMethod, null, this.emailToolMailing, parameters).ToString()));
        }

        /// <summary>Saves the mailing in the database</summary>
        /// <returns>ID of the mailing.</returns>
        public string Save()
        {
            // A null result throws NullReferenceException here instead of returning null.
            return (this.emailToolMailing.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, this.emailToolMailing, null).ToString());
        }

        /// <summary>Displays the mailing dialog</summary>
        /// <returns>TRUE if the user clicked OK instead of Cancel.</returns>
        public bool Display()
        {
            // Parsed from text like the other boolean results, so any form other than "True" or
            // "False" throws FormatException.
            return (bool.Parse(this.emailToolMailing.GetType().InvokeMember("Display", BindingFlags.InvokeMethod, null, this.emailToolMailing, null).ToString()));
        }

        /// <summary>Gets an <see cref="EmailToolMailingResults"/> object</summary>
        /// <remarks>Method may return NULL if the creation fails, use <see cref="LastError">LastError</see> to get more information about the error.</remarks>
        /// <returns>A new <see cref="EmailToolMailingResults"/> instance or NULL if it fails</returns>
        public EmailToolMailingResults GetResults()
        {
            // Null is passed through as null, matching the LastError contract in the remarks.
            object res = this.emailToolMailing.GetType().InvokeMember("GetResults", BindingFlags.InvokeMethod, null, this.emailToolMailing, null);
            if (res != null)
                return (new EmailToolMailingResults(res));
            else
                return null;
        }

    }
}
