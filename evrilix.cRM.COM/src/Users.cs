using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Contains all users in the database. 
    /// </summary>
    public class Users : IDisposable, IEnumerable
    {
        private System.Object users;
        private Finalizer finalizer;

        internal Users(System.Object users)
        {
            // Registers the wrapper in ObjectRefList and hands the COM object to a Finalizer.
            // Dispose and the destructor both release it through that Finalizer.
            this.users      = users;
            this.finalizer  = new Finalizer(this.users);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating Users!");
        }

        ~Users()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of users.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) Users!");

            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Properties

        /// <summary>
        /// Checks if UsersObject is null.
        /// </summary>
        public bool IsNull()
        {
            return users == null ? true : false;
        }

        /// <summary>
        /// Returns the number of all Users in the database.
        /// </summary>
        public Int64 Count
        {
            // The count arrives as text and is parsed to Int64. A non-numeric value throws
            // FormatException.
            get { return Int64.Parse(users.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, this.users, null).ToString()); }
        }

        public String GroupNames
        {
            get { return users.GetType().InvokeMember("GroupNames", BindingFlags.GetProperty, null, this.users, null).ToString(); }
        }


        /// <summary>
        /// Use to get a user object for a specified user in the database.
        /// </summary>
        public User CurrentUser
        {
            get 
            { 
                // Invoked as a COM method. Each read creates a new registered User, and a null
                // from COM gives null.
                System.Object oUser = users.GetType().InvokeMember("CurrentUser", BindingFlags.InvokeMethod, null, this.users, null);
                if (oUser != null)
                {
                    return new User(oUser);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Use to get the user in the specified index position.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        public User Item(long index)
        {
            // The index is boxed as Int64, so the COM side receives a 64-bit integer argument.
            object[] methodArgs = new Object[] { index };

            System.Object oUser = users.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, this.users, methodArgs);
            // Stays null when COM returns null, so callers get null rather than an exception.
            User user = null;
            if (oUser != null)
            {
                user = new User(oUser);
            }
            return user;
        }

        /// <summary>
        /// Use to get a user object for a specified user in the database.
        /// </summary>
        /// <param name="ViewName">Alias or logon name of the user.</param>
        public User ItemByName(string ViewName)
        {
            object[] methodArgs = new Object[] { ViewName };

            System.Object oUser = users.GetType().InvokeMember("ItemByName", BindingFlags.InvokeMethod, null, this.users, methodArgs);
            if (oUser != null)
            {
                return new User(oUser);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Synchronizes user information with local Microsoft® ActiveDirectory™ service object. 
        /// Please refer to Microsoft® documentation for further information.
        /// </summary>
        public Int64 SyncWithActiveDirectory()
        {
            // The COM result is parsed as Int64. A non-numeric result throws FormatException.
            return Int64.Parse(users.GetType().InvokeMember("SyncWithActiveDirectory", BindingFlags.InvokeMethod, null, this.users, null).ToString());
        }

        #endregion

        #region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private UserEnum GetEnumerator()
		{
            // A class cannot pass this by ref, so it is copied into a local first. The enumerator
            // receives a reference to that local.
            Users users = this;
			return new UserEnum(ref users);
		}

		#endregion
    }
}
