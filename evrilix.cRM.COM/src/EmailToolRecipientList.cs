using System;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Wraps one recipient list. Counts and IDs come back as long and use -1 for failure, per the
    /// remarks, so callers compare against -1 before using them.
    /// </summary>
    public class EmailToolRecipientList : System.IDisposable 
    {
        private object emailToolRecipientList;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************
        
        internal EmailToolRecipientList(object emailToolRecipientList)
        {
            this.emailToolRecipientList = emailToolRecipientList;
            this.finalizer = new Finalizer(this.emailToolRecipientList);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating EmailToolRecipientList!");
        }

        ~EmailToolRecipientList()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) EmailToolRecipientList!");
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
            return (emailToolRecipientList == null);
        }

        //*********************************************************
        // Properties
        //*********************************************************
        /// <summary>An <see cref="OLEError"/>  which contains information about the last error which occured.</summary>
        public OLEError LastError
        {
            get
            {
                object res = this.emailToolRecipientList.GetType().InvokeMember("LastError", BindingFlags.GetProperty, null, this.emailToolRecipientList, null);
                if (res != null)
                    return (new OLEError(res));
                else
                    return null;
            }
        }

        /// <summary>Last method operation status</summary>
        public DataCollection OperationStatus
        {
            get
            {
                // Each read makes another late-bound call and wraps the result in a new registered
                // DataCollection. Hold the returned object instead of re-reading it inside a loop.
                object res = this.emailToolRecipientList.GetType().InvokeMember("OperationStatus", BindingFlags.GetProperty, null, this.emailToolRecipientList, null);
                if (res != null)
                    return (new DataCollection(res));
                else
                    return null;
            }
        }

        /// <summary>Email recipient list ID</summary>
        public string ID
        {
            get { return (this.emailToolRecipientList.GetType().InvokeMember("ID", BindingFlags.GetProperty, null, this.emailToolRecipientList, null).ToString()); }
        }

        /// <summary>Determines if the recipient list already exists in the database</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool Exists
        {
            // Also hidden from the debugger, so inspecting the wrapper does not trigger this
            // late-bound call.
            get { return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("Exists", BindingFlags.GetProperty, null, this.emailToolRecipientList, null).ToString())); }
        }
        //*********************************************************
        // Methods
        //*********************************************************

        /// <summary>Sets a property value of the Email recipient list</summary>
        /// <param name="sName">Name of the property</param>
        /// <param name="oValue">Value to set</param>
        /// <returns>TRUE if the operation succeeds</returns>
        public bool SetProperty(string sName, object oValue)
        {
            object[] parameters = new object[2] { sName, oValue };
            // Parsed from text, so only "True" or "False" results succeed. Other text throws
            // FormatException.
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("SetProperty", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Gets the data value of an relevant attribute</summary>
        /// <param name="sName">The attribute name</param>
        /// <returns>The attribute value in the form of an object, or NULL if the operation fails</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetProperty(string sName)
        {
            object[] parameters = new object[1] { sName };
            // Raw pass-through: no wrapping and no conversion, and null is returned as null.
            return (this.emailToolRecipientList.GetType().InvokeMember("GetProperty", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters));
        }

        /// <summary>Adds a record to the object list</summary>
        /// <remarks>Method may return -1 if the creation fails, use <see cref="LastError">LastError</see> to get more information about the error.</remarks>
        /// <param name="oRecord">Record to add</param>
        /// <returns>The ID of the added Record</returns>
        public long AddRecord(Record oRecord)
        {
            object[] parameters = new object[1] { oRecord };
            // Failure is reported as -1 rather than by an exception. A null result still throws,
            // because it is converted to text before parsing.
            return (long.Parse(this.emailToolRecipientList.GetType().InvokeMember("AddRecord", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Adds a record set to the object list.</summary>
        /// <remarks><para>Method may return -1 if the creation fails, use <see cref="LastError">LastError</see> to get more information about the error.</para><para>It is faster to add a set of records in one operation, than to add one Record at a time.</para></remarks>
        /// <param name="oRecordSet">RecordSet</param>
        /// <returns>Returns the number of records where the email address was successfully added. -1 if the operation failed.</returns>
        public long AddRecordSet(RecordSet oRecordSet)
        {
            object[] parameters = new object[1] { oRecordSet };
            // The result is a count, not an ID. For 10 records, a result of 7 means three
            // addresses were not added, and -1 means the whole call failed.
            return (long.Parse(this.emailToolRecipientList.GetType().InvokeMember("AddRecordSet", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Removes a required record from the object list</summary>
        /// <param name="oRecord">Record to remove</param>
        /// <param name="sMailFieldName">Mail field name</param>
        /// <returns>TRUE if the operation was successful</returns>
        public bool RemoveRecord(Record oRecord, string sMailFieldName)
        {
            object[] parameters = new object[2] { oRecord, sMailFieldName };
            // Binds to the same member name as the three-argument overload below. The two-element
            // array selects this form on the automation side.
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("RemoveRecord", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Removes the resulting records of Record set from the object list</summary>
        /// <param name="oRecord">Recordset</param>
        /// <param name="sMailFieldName">Mail field name</param>
        /// <param name="nRemoveType">Remove mode</param>
        /// <returns>TRUE if the operation was successful</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveRecord(RecordSet oRecord, string sMailFieldName, int nRemoveType)
        {
            object[] parameters = new object[3] { oRecord, sMailFieldName, nRemoveType };
            // The three-element array selects the variant with a remove mode. nRemoveType is
            // passed boxed as Int32.
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("RemoveRecord", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Removes the resulting records of Record set from the object list</summary>
        /// <remarks>It is faster to remove a set of records in one operation, than to remove one Record at a time.</remarks>
        /// <param name="oRecordSet">Recordset</param>
        /// <param name="sMailFieldName">Mail field name</param>
        /// <returns>TRUE if the operation was successful</returns>
        public bool RemoveRecordSet(RecordSet oRecordSet, string sMailFieldName)
        {
            object[] parameters = new object[2] { oRecordSet, sMailFieldName };
            // Two-argument form of RemoveRecordSet. The array length alone distinguishes it from
            // the overload with a remove mode.
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("RemoveRecordSet", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Removes the resulting records of Record set from the object list</summary>
        /// <remarks>It is faster to remove a set of records in one operation, than to remove one Record at a time.</remarks>
        /// <param name="oRecordSet">Recordset</param>
        /// <param name="sMailFieldName">Mail field name</param>
        /// <param name="nRemoveType">Remove mode</param>
        /// <returns>TRUE if the operation was successful</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveRecordSet(RecordSet oRecordSet, string sMailFieldName, int nRemoveType)
        {
            object[] parameters = new object[3] { oRecordSet, sMailFieldName, nRemoveType };
            // Same member as above, with nRemoveType added as a boxed Int32 third argument.
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("RemoveRecordSet", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Save the recipient list in the database</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection Save()
        {
            // Save reports through a DataCollection rather than a flag. A null result signals
            // failure.
            object res = this.emailToolRecipientList.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Get all recipients in this list</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetAllRecipients()
        {
            // Called with no arguments. The overload below calls the same member with the
            // attribute field list.
            object res = this.emailToolRecipientList.GetType().InvokeMember("GetAllRecipients", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Get all recipients with additional attributes in this list</summary>
        /// <param name="sAttributeFields">Attribute field</param>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetAllRecipients(string sAttributeFields)
        {
            object[] parameters = new object[1] { sAttributeFields };
            // sAttributeFields is passed through unchanged as the single positional argument.
            object res = this.emailToolRecipientList.GetType().InvokeMember("GetAllRecipients", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Get all Unsubscription event records in this list</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetUnsubscribers()
        {
            object res = this.emailToolRecipientList.GetType().InvokeMember("GetUnsubscribers", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, null);
            // A null result passes through as null rather than as an empty wrapper.
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Get all Subscribed records in this list</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetSubscribers()
        {
            object res = this.emailToolRecipientList.GetType().InvokeMember("GetSubscribers", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Get all Subscribed records in this list with additional attributes</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetSubscribers(string sAttributeFields)
        {
            object[] parameters = new object[1] { sAttributeFields };
            // Same member as GetSubscribers(). The one-element array selects the form with
            // attributes.
            object res = this.emailToolRecipientList.GetType().InvokeMember("GetSubscribers", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary>Apply Unsubscription for the given record and the given field</summary>
        /// <param name="oRecord">Record to remove</param>
        /// <param name="sMailFieldName">Mail field name</param>
        /// <returns>TRUE if the operation was successful</returns>
        public bool UnsubscribeRecord(Record oRecord, string sMailFieldName)
        {
            object[] parameters = new object[2] { oRecord, sMailFieldName };
            // Parsed from text, so a result other than "True" or "False" throws FormatException.
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("UnsubscribeRecord", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Removes Unsubscription for the given record and the given field</summary>
        /// <param name="oRecord">Record to remove</param>
        /// <param name="sMailFieldName">Mail field name</param>
        /// <returns>TRUE if the operation was successful</returns>
        public bool SubscribeRecord(Record oRecord, string sMailFieldName)
        {
            object[] parameters = new object[2] { oRecord, sMailFieldName };
            return (bool.Parse(this.emailToolRecipientList.GetType().InvokeMember("SubscribeRecord", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        }

        /// <summary>Updates the attributes of a record</summary>
        /// <remarks>Method may return -1 if the creation fails, use <see cref="LastError">LastError</see> to get more information about the error.</remarks>
        /// <param name="oRecord">Record to update</param>
        /// <returns>The ID of the added Record</returns>
        public long UpdateRecord(Record oRecord)
        {
            object[] parameters = new object[1] { oRecord };
            // Returns -1 on failure instead of throwing. A null result still throws when converted
            // to text.
            return (long.Parse(this.emailToolRecipientList.GetType().InvokeMember("UpdateRecord", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        } 

        /// <summary>Updates the attributes of a set of records</summary>
        /// <remarks>Method may return -1 if the creation fails, use <see cref="LastError">LastError</see> to get more information about the error.</remarks>
        /// <param name="oRecordSet">RecordSet</param>
        /// <returns>Returns the number of records which were updated successfully. -1 if the operation failed.</returns>
        public long UpdateRecordSet(RecordSet oRecordSet)
        {
            object[] parameters = new object[1] { oRecordSet };
            // The result is a count. For 8 records, 5 means five were updated, and -1 means the
            // call failed.
            return (long.Parse(this.emailToolRecipientList.GetType().InvokeMember("UpdateRecordSet", BindingFlags.InvokeMethod, null, this.emailToolRecipientList, parameters).ToString()));
        } 
    }
}
