/*
 * Forwards calls for mail, INI and option settings, a wait dialog, database connection details and
 * restart to the wrapped application object by late binding. Each method looks up a member with
 * the same name on the object's runtime type through InvokeMember and passes its parameters in
 * order as an object array, so the names and argument order must match the target.
 */
namespace evrilix.cRM.COM
{
    using System;
    public partial class cRMApplication : IDisposable
    {
        public bool SendMail(string address, string subject, string content, string files, long showDialog)
        {
            // The result is turned into text with ToString and then read by bool.Parse, so it must
            // be True or False in any casing; other text throws FormatException.
            return bool.Parse(application.GetType().InvokeMember("SendMail", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{address, subject, content, files, showDialog}).ToString());
        }
        
        public void SetIniProfileString(string section, string property, string value, string iniFile)
        {
            application.GetType().InvokeMember("SetIniProfileString", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{section, property, value, iniFile});
        }
        
        public void SetOptionString(string flag, string optionVal)
        {
            application.GetType().InvokeMember("SetOptionString", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{flag, optionVal});
        }
        
        public void SetWaitDlgText(string text)
        {
            application.GetType().InvokeMember("SetWaitDlgText", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{text});
        }
        
        public void StartWaitDlg(string text, bool cancel)
        {
            application.GetType().InvokeMember("StartWaitDlg", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{text, cancel});
        }
        
        /// <summary>
        /// This calls the same member name as the two-argument form; the default binder picks the
        /// target by argument count and types, with the long passed boxed as Int64.
        /// </summary>
        public void StartWaitDlg(string text, bool cancel, long initialDelay)
        {
            application.GetType().InvokeMember("StartWaitDlg", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{text, cancel, initialDelay});
        }
        
        public void SetDBConnectInfo(string dbServer, string dbUser, string dbPwd, bool windowsAuth, int dbSystem)
        {
            application.GetType().InvokeMember("SetDBConnectInfo", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{dbServer, dbUser, dbPwd, windowsAuth, dbSystem});
        }
        
        public void SetDoRestart(string projectToLoadNextTime)
        {
            application.GetType().InvokeMember("SetDoRestart", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[]{projectToLoadNextTime});
        }
    }
}
