namespace evrilix.cRM.COM {

    public partial class cRMApplication {

        /// <summary>
        /// Provides information on the servername of the database (load)/on which the cRM is logged in (websession).
        /// </summary>
        /// <returns>Servername of the SqlServer you are logged in.</returns>
        public string DBServerName
        {
            get
            {
                // ToString on a null result throws, so a host returning no server name surfaces as
                // an exception, not an empty string.
                return (application.GetType().InvokeMember("DBServerName", System.Reflection.BindingFlags.GetProperty, null, application, null)).ToString();
            }
        }

        /// <summary>
        /// DialogForm is a CoreObject available on most editing forms.
        /// With it you can read/update fields, check the status e.g. wheter there are some changes for saving...
        /// </summary>
        public DialogForm DialogForm
        {
            get
            {
                object comObject = application.GetType().InvokeMember("DialogForm", System.Reflection.BindingFlags.GetProperty, null, application, null);
                // Forms without a dialog object return null here, and the wrapper is only built
                // for a real COM object.
                if (comObject == null)
                    return null;

                return new DialogForm(comObject);
            }
        }

        /// <summary>
        /// Provides information about the edition of your cRM system.
        /// </summary>
        /// <returns>Edition of cRM</returns>
        public long Edition
        {
            get
            {
                // The COM value is round-tripped through ToString and long.Parse, so any numeric
                // COM type (int, short, double without fraction) is accepted; a null result throws
                // NullReferenceException and a non-integer string throws FormatException rather
                // than yielding zero.
                return long.Parse((application.GetType().InvokeMember("Edition", System.Reflection.BindingFlags.GetProperty, null, application, null)).ToString());
            }
        }

        /// <summary>
        /// Provides information about your product file version.
        /// </summary>
        /// <returns>File version of cRM</returns>
        public long FileVersion
        {
            get
            {
                return long.Parse((application.GetType().InvokeMember("FileVersion", System.Reflection.BindingFlags.GetProperty, null, application, null)).ToString());
            }
        }

        /// <summary>
        /// Returns the Windows Main window handle.
        /// </summary>
        /// <returns>184170</returns>
        public long MainWindowHandle
        {
            get
            {
                return long.Parse((application.GetType().InvokeMember("MainWindowHandle", System.Reflection.BindingFlags.GetProperty, null, application, null)).ToString());
            }
        }

        /// <summary>
        /// Provides access to the PhoneManager of the cRM.
        /// </summary>
        /// <returns>The PhoneManager, or null if it is not available.</returns>
        public PhoneManager PhoneManager
        {
            get
            {
                // The member is requested in lower case; IDispatch name lookup is
                // case-insensitive, so this reaches the same property as PhoneManager.
                object comObject = application.GetType().InvokeMember("phonemanager", System.Reflection.BindingFlags.GetProperty, null, application, null);
                
                // A null COM result means no phone manager is available; wrapping it would give a
                // PhoneManager around nothing, so null is passed on to the script instead.
                if(comObject != null)
                     return new PhoneManager(comObject);

                return null;
            }
        }

        /// <summary>
        /// Returns the Windows processID.
        /// </summary>
        /// <returns>218400</returns>
        public uint ProcessID
        {
            get
            {
                // uint.Parse rejects negative or above 4294967295 values with OverflowException,
                // so the host must report the process ID as a non-negative number.
                return uint.Parse((application.GetType().InvokeMember("ProcessID", System.Reflection.BindingFlags.GetProperty, null, application, null)).ToString());
            }
        }

        /// <summary>
        /// Provides the version number of the used cRM API version. e.g. 10001
        /// </summary>
        /// <returns>10001</returns>
        public long ProductVersion
        {
            get
            {
                return long.Parse((application.GetType().InvokeMember("ProductVersion", System.Reflection.BindingFlags.GetProperty, null, application, null)).ToString());
            }
        }

    }
}
