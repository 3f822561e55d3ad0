using System;

namespace evrilix.cRM.COM
{
    public partial class cRMApplication : IDisposable
    {
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public string SerialNumber 
        {
            get { return application.GetType().InvokeMember("SerialNumber", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString(); }
        }
        /// <summary>
        /// Gets the temp dir.
        /// </summary>
        public String TempDir
        {
            get { return application.GetType().InvokeMember("TempDir", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString(); }
        }
        /// <summary>
        /// Gets the time manager type.
        /// </summary>
        public long TimeManagerType
        {
            // Each read is a fresh late-bound call with no caching. Text that is not a whole
            // number, or one outside the long range, makes long.Parse throw.
            get { return long.Parse(application.GetType().InvokeMember("timemanagerType", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString()); }
        }
        /// <summary>
        /// Gets the trial version.
        /// </summary>
        public bool TrialVersion
        {
            // The value is turned into text and parsed back, so only "True" or "False" (in any
            // case) is accepted. Any other text throws FormatException, and a null result throws
            // NullReferenceException before parsing.
            get { return bool.Parse(application.GetType().InvokeMember("TrialVersion", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString()); }
        }
        /// <summary>
        /// Gets the UI language ID.
        /// </summary>
        public int UILanguageID
        {
            // int.Parse throws OverflowException if the reported ID is outside the int range.
            get { return int.Parse(application.GetType().InvokeMember("UILanguageID", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString()); }
        }
        /// <summary>
        /// Gets the version.
        /// </summary>
        public long Version
        {
            get { return long.Parse(application.GetType().InvokeMember("Version", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString()); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="cRMApplication"/> is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if visible; otherwise, <c>false</c>.
        /// </value>
        public bool Visible
        {
            get { return bool.Parse(application.GetType().InvokeMember("Visible", System.Reflection.BindingFlags.GetProperty, null, application, null).ToString()); }
            // The boxed bool is passed as the only argument. Reading Visible afterwards asks the
            // program again rather than returning this value.
            set { application.GetType().InvokeMember("Visible", System.Reflection.BindingFlags.SetProperty, null, application, new object[] { value }); }
        }
    }
}
