/*
 * Wraps a late-bound user object and exposes its login, contact and organisation fields as
 * read-only properties that query the wrapped object by name on every access. Users hands out
 * these wrappers from Item, ItemByName and CurrentUser. CompareTo orders users by LoginName, which
 * lets collections of them be sorted. Several properties are hidden from designers and
 * IntelliSense by attributes but stay callable from code. As in the other wrappers, Dispose and
 * the destructor both forward to a Finalizer built from the wrapped object.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;    // Attribute EditorBrowsable & Browsable
using System.Reflection;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// Contains information about a user.
    /// </summary>
    public class User : IDisposable, System.IComparable
    {
        /// <summary>
        /// When this field is null, IsNull returns true, and every property getter as well as
        /// CompareTo throws NullReferenceException when it calls GetType.
        /// </summary>
        private System.Object user;
        private Finalizer finalizer;

        internal User(System.Object user)
        {
            this.user       = user;
            this.finalizer  = new Finalizer(this.user);
            ObjectRefList.Instance.Add(this);

            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Creating User!");
        }

        /// <summary>
        /// Runs on the finalizer thread and calls the same Dispose. Because Dispose does not
        /// suppress finalization, an explicit Dispose is followed later by a second
        /// finalizer.Dispose from here.
        /// </summary>
        ~User()
        {
            this.Dispose();
        }

        /// <summary>
        /// Dispose an instance of user.
        /// </summary>
        public void Dispose()
        {
            // Debug Ausgabe
            System.Diagnostics.Trace.WriteLine(">>>>>>>>>>> Disposing (by Dispose) User!");

            // This guard covers an instance whose Finalizer constructor threw, which leaves the
            // field null when the runtime still finalizes the object.
            if (this.finalizer != null)
            {
                this.finalizer.Dispose();
            }
        }

        #region Methods

        public bool IsNull()
        {
            return (user == null) ? true : false;
        }

        /// <summary>
        /// Compares this user to the specified user.
        /// </summary>
        /// <param name="obj">A <see cref="System.Object"/> containing a user to compare.</param>
        /// <returns> A 32-bit signed integer that indicates the lexical relationship between the two comparands.</returns>
        /// <exception cref="System.ArgumentException">obj is not a User.</exception>
        public int CompareTo(object obj)
        {
            // Null sorts before any user, as IComparable expects, so a.CompareTo(null) returns 1.
            if (obj == null)
                return 1;

            User otherUser = obj as User;
            // Two users are compared with String.CompareTo on LoginName, which is
            // culture-sensitive, so "anna" against "bert" gives a negative result. Each comparison
            // makes two late-bound reads, one per user. An argument of any other type, including a
            // raw wrapped object, throws ArgumentException.
            if (otherUser != null)
                return this.LoginName.CompareTo(otherUser.LoginName);
            else
                throw new ArgumentException("Object is not a User");        
        }

        #endregion

        #region Properties

        /// <summary>
        /// Browsable(false) hides the property from property grids and EditorBrowsable(Never) hides
        /// it from IntelliSense. The getter stays public and callable, and the same holds for the
        /// other properties marked this way below.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]  
        public int AbsenceState
        {
            // Parsed through text, so 2 becomes "2" and then 2. A value beyond Int32 range throws
            // OverflowException, and non-numeric text throws FormatException.
            get { return Int32.Parse(this.user.GetType().InvokeMember("AbsenceState", BindingFlags.GetProperty, null, this.user, null).ToString()); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String Assistant
        {
            get { return this.user.GetType().InvokeMember("Assistant", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Department
        {
            get { return this.user.GetType().InvokeMember("Department", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Email
        {
            get { return this.user.GetType().InvokeMember("Email", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Email2
        {
            get { return this.user.GetType().InvokeMember("Email2", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Fax
        {
            get { return this.user.GetType().InvokeMember("Fax", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String FirstName
        {
            get { return this.user.GetType().InvokeMember("FirstName", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        /// <summary>
        /// Returned as one string exactly as the wrapped object formats it; nothing here splits it
        /// into separate groups.
        /// </summary>
        public String GroupNames
        {
            get { return this.user.GetType().InvokeMember("GroupNames", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public bool IsLoggedIn
        {
            // Boolean.Parse needs "True" or "False" in any letter case, so a numeric result such
            // as -1 would throw FormatException.
            get { return Boolean.Parse(this.user.GetType().InvokeMember("IsLoggedIn", BindingFlags.GetProperty, null, this.user, null).ToString()); }
        }

        public String LastName
        {
            get { return this.user.GetType().InvokeMember("LastName", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String LoginName
        {
            // This is also the sort key for CompareTo. A null login name makes ToString throw
            // here, so comparisons involving that user fail as well.
            get { return this.user.GetType().InvokeMember("LoginName", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Mobile
        {
            get { return this.user.GetType().InvokeMember("Mobile", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Phone
        {
            get { return this.user.GetType().InvokeMember("Phone", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Phone2
        {
            get { return this.user.GetType().InvokeMember("Phone2", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Position
        {
            get { return this.user.GetType().InvokeMember("Position", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Signature
        {
            get { return this.user.GetType().InvokeMember("Signature", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String ShortName
        {
            get { return this.user.GetType().InvokeMember("ShortName", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String TimeZone
        {
            get { return this.user.GetType().InvokeMember("TimeZone", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        public String Title
        {
            get { return this.user.GetType().InvokeMember("Title", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String UserDefined1
        {
            get { return this.user.GetType().InvokeMember("UserDefined1", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String UserDefined2
        {
            get { return this.user.GetType().InvokeMember("UserDefined2", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String UserDefined3
        {
            get { return this.user.GetType().InvokeMember("UserDefined3", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String UserDefined4
        {
            get { return this.user.GetType().InvokeMember("UserDefined4", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] 
        public String UserDefined5
        {
            get { return this.user.GetType().InvokeMember("UserDefined5", BindingFlags.GetProperty, null, this.user, null).ToString(); }
        }

        #endregion
    }
}
