using System;
using System.Diagnostics;
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Wraps the e-mail tool automation object. Its factory methods hand back new wrappers, each
    /// registered in ObjectRefList and given its own Finalizer.
    /// </summary>
    public class EmailTool : System.IDisposable
    {
        private object emailTool;
        private Finalizer finalizer;

        //*********************************************************
        // Constructor
        //*********************************************************

        internal EmailTool(object emailTool)
        {
            this.emailTool = emailTool;
            this.finalizer = new Finalizer(this.emailTool);
            ObjectRefList.Instance.Add(this);
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating EmailTool!");
        }

        ~EmailTool()
        {
            this.Dispose();
        }

        //*********************************************************
        // Methods, Done by Finalizer
        //*********************************************************
        /// <summary>Releases the current instance</summary>
        public void Dispose()
        {
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) EmailTool!");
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
            // True only when the wrapped reference itself is null. It makes no call to the
            // automation object.
            return (emailTool == null);
        }

        //*********************************************************
        // Properties
        //*********************************************************
        /// <summary>An <see cref="OLEError"/>  which contains information about the last error which occured.</summary>
        public OLEError LastError
        {
            get
            {
                // A null result is passed through as null rather than wrapped, so callers must
                // check it before reading any member.
                object res = this.emailTool.GetType().InvokeMember("LastError", BindingFlags.GetProperty, null, this.emailTool, null);
                if (res != null)
                    return (new OLEError(res));
                else
                    return null;
            }
        }

        /// <summary>Connection name</summary>
        public string Name
        {
            // A null result makes ToString throw NullReferenceException here. It is not mapped to
            // a default value.
            get { return (this.emailTool.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, this.emailTool, null).ToString()); }
        }

        //*********************************************************
        // Methods
        //*********************************************************
        /// <summary>Creates a recipient list with the given properties</summary>
        /// <remarks>Method may return NULL if the creation fails, use <see cref="LastError">LastError</see> to get more information about the error.</remarks>
        /// <param name="sName">The name of the new recipient list</param>
        /// <param name="sDescription">A description for the new recipient list</param>
        /// <param name="sAttributesStructureFileName">Attribute file for additional fields</param>
        /// <param name="oRecordForAttributesStructure">Sample record with the attributes ready filled</param>
        /// <returns>A <see cref="EmailToolRecipientList"/> object or NULL if the operation failed</returns>
        public EmailToolRecipientList CreateRecipientList(string sName, string sDescription, string sAttributesStructureFileName, Record oRecordForAttributesStructure)
        {
            // The array order must match the automation method's parameter order, because
            // InvokeMember passes these positionally, without names.
            object[] parameters = new object[4] { sName, sDescription, sAttributesStructureFileName, oRecordForAttributesStructure };
            object res = this.emailTool.GetType().InvokeMember("CreateRecipientList", BindingFlags.InvokeMethod, null, this.emailTool, parameters);
            // Each successful call produces a new wrapper, even if the same list was handed out
            // before.
            if (res != null)
                return (new EmailToolRecipientList(res));
            else
                return null;
        }

        /// <summary> Get a record list from an existing recipent list ID</summary>
        /// <param name="sMailingListID">GUID of the Email recipient list.</param>
        /// <param name="sAttributesStructureFileName">Path of the attribute file</param>
        /// <returns>A <see cref="EmailToolRecipientList"/> Object is returns. If fails, NULL object is returned</returns>
        public EmailToolRecipientList GetRecipientList(string sMailingListID, string sAttributesStructureFileName)
        {
            object[] parameters = new object[2] { sMailingListID, sAttributesStructureFileName };
            object res = this.emailTool.GetType().InvokeMember("GetRecipientList", BindingFlags.InvokeMethod, null, this.emailTool, parameters);
            if (res != null)
                return (new EmailToolRecipientList(res));
            else
                return null;
        }

        /// <summary> Creates a new email mailing</summary>
        /// <param name="sMailingName">Mailing name</param>
        /// <param name="sMailingDescription">User description</param>
        /// <returns>A <see cref="EmailToolMailing"/> object is returned. If fails, NULL object is returned</returns>
        public EmailToolMailing CreateMailing(string sMailingName, string sMailingDescription)
        {
            object[] parameters = new object[2] { sMailingName, sMailingDescription };
            object res = this.emailTool.GetType().InvokeMember("CreateMailing", BindingFlags.InvokeMethod, null, this.emailTool, parameters);
            if (res != null)
                return (new EmailToolMailing(res));
            else
                return null;
        }

        /// <summary> Gets an email mailing from an given identifier</summary>
        /// <param name="sMailingID">GUID of the Email mailing.</param>
        /// <returns>A <see cref="EmailToolMailing"/> object is returned. If fails, NULL object is returned</returns>
        public EmailToolMailing GetMailing(string sMailingID)
        {
            object[] parameters = new object[1] { sMailingID };
            object res = this.emailTool.GetType().InvokeMember("GetMailing", BindingFlags.InvokeMethod, null, this.emailTool, parameters);
            if (res != null)
                return (new EmailToolMailing(res));
            else
                return null;
        }

        /// <summary> Extend a mailing to another recipient list</summary>
        /// <param name="sMailingID">GUID of the Email mailing.</param>
        /// <param name="sMailingListID">GUID of the Email recipient list.</param>
        /// <returns>A <see cref="EmailToolMailing"/> object is returned. If fails, NULL object is returned</returns>
        public EmailToolMailing ExtentMailing(string sMailingID, string sMailingListID)
        {
            object[] parameters = new object[2] { sMailingID, sMailingListID };
            // Binding uses this string, not the C# method name. It must keep its exact spelling
            // for the call to resolve.
            object res = this.emailTool.GetType().InvokeMember("ExtentMailing", BindingFlags.InvokeMethod, null, this.emailTool, parameters);
            if (res != null)
                return (new EmailToolMailing(res));
            else
                return null;
        }

        /// <summary> Returns a list of mailing lists for the user</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetMailingLists()
        {
            // A null argument array invokes the member with no arguments.
            object res = this.emailTool.GetType().InvokeMember("GetMailingLists", BindingFlags.InvokeMethod, null, this.emailTool, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary> Returns a list of recipient lists for the user</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetRecipientLists()
        {
            object res = this.emailTool.GetType().InvokeMember("GetRecipientLists", BindingFlags.InvokeMethod, null, this.emailTool, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

        /// <summary> Returns a list of recipient folders for the user</summary>
        /// <returns>A <see cref="DataCollection"/> object is returned. If fails, NULL object is returned</returns>
        public DataCollection GetRecipientFolders()
        {
            object res = this.emailTool.GetType().InvokeMember("GetRecipientFolders", BindingFlags.InvokeMethod, null, this.emailTool, null);
            if (res != null)
                return (new DataCollection(res));
            else
                return null;
        }

    }
}
