/*
 * Exposes methods of the wrapped application object by late binding. Each method finds the
 * same-named member on the object's runtime type with InvokeMember, passes its parameters in
 * declared order as an object array, and returns the result as a string, or in one case as a new
 * wrapper. No argument is checked locally, so names, counts and types must match what the wrapped
 * object accepts at run time.
 */
using System;

namespace evrilix.cRM.COM
{
    public partial class cRMApplication : IDisposable
    {
		public string DialogSelectDir(string sTitle, bool bOpenFileDlg, string sInitialPath, long dwFlags)
		{
			return application.GetType().InvokeMember("DialogSelectDir", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { sTitle, bOpenFileDlg, sInitialPath, dwFlags}).ToString();
			
		}

		public string DialogSelectFile(string sTitle, bool bOpenFileDlg, string sInitialPath, string sFileFilter, long dwFlags)
		{
			return application.GetType().InvokeMember("DialogSelectFile", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { sTitle, bOpenFileDlg, sInitialPath, sFileFilter, dwFlags}).ToString();
		}

		public string DialogSelectString(string message, string choices, int sortChoices, bool allowMultiSelect, bool allowFilter, string profileKey)
		{
			return application.GetType().InvokeMember("DialogSelectString", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { message, choices, sortChoices, allowMultiSelect, allowFilter, profileKey }).ToString();

		}

		/// <summary>
		/// Same call as the six-argument overload, with the window handle appended as a boxed
		/// seventh argument.
		/// </summary>
		public string DialogSelectString(string message, string choices, int sortChoices, bool allowMultiSelect, bool allowFilter, string profileKey, IntPtr parentHandle)
		{
			return application.GetType().InvokeMember("DialogSelectString", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { message, choices, sortChoices, allowMultiSelect, allowFilter, profileKey, parentHandle }).ToString();
		}

		public string Encrypt(string input, string key)
		{
			return application.GetType().InvokeMember("Encrypt", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { input, key }).ToString();
		}

		public void EndWaitDlg()
		{
			// A null argument array invokes the member with no arguments.
			application.GetType().InvokeMember("EndWaitDlg", System.Reflection.BindingFlags.InvokeMethod, null, application, null);
		}
		public cRMApplication GetcRMByProcessID(uint processID)
		{
			// The result is wrapped rather than converted with ToString, so the caller gets
			// another cRMApplication bound to the returned object.
			object processApplication = this.application.GetType().InvokeMember("GetcRMByProcessID", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { processID });
			if (processApplication != null)
				return new cRMApplication(processApplication);
			// A null result is passed on as null rather than wrapped.
			return null;
		}

		public string GetIniProfileString(string section, string property, string defaultValue, string iniFile)
		{
            return application.GetType().InvokeMember("GetIniProfileString", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { section, property, defaultValue, iniFile }).ToString();
        }
	}
}
