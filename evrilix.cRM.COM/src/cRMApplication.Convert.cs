/*
 * Forwards conversion and utility calls to the object held in application by late-bound
 * reflection, invoking the method of the same name with any arguments boxed in an object array.
 * Every method except DebugOutput turns the returned value into a string with ToString, and the
 * bool and DateTime methods parse that string back, so a null result throws
 * NullReferenceException.
 */
using evrilix.cRM.COM;
using System;

namespace evrilix.cRM.COM
{
    public partial class cRMApplication :IDisposable
    {
		public bool CheckAbortedWaitDlg() { return bool.Parse(application.GetType().InvokeMember("CheckAbortedWaitDlg", System.Reflection.BindingFlags.InvokeMethod, null, this.application, null).ToString()); } 
		public string ConvertHTML2PlainText( string input ) { return (application.GetType().InvokeMember("ConvertHTML2PlainText", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { input })).ToString(); } 
		/// <summary>
		/// If the call returns a DateTime, the round trip through ToString and DateTime.Parse uses
		/// the current culture and drops fractions of a second, so 13:05:07.250 comes back as
		/// 13:05:07.
		/// </summary>
		public DateTime ConvertLocalToUTCDateTime( DateTime localDateTime ) { return DateTime.Parse((application.GetType().InvokeMember("ConvertLocalToUTCDateTime", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { localDateTime })).ToString()); } 
		public string ConvertPlainText2HTML( string input ) { return (application.GetType().InvokeMember("ConvertPlainText2HTML", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { input })).ToString(); } 
		public DateTime ConvertUTCToLocalDateTime( DateTime UTCDateTime ) { return DateTime.Parse((application.GetType().InvokeMember("ConvertUTCToLocalDateTime", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { UTCDateTime })).ToString()); } 
		public string CreateTempFile( string sPrefix, string sFileExtension, bool bAutoRemove ) { return (application.GetType().InvokeMember("CreateTempFile", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { sPrefix, sFileExtension, bAutoRemove })).ToString(); } 
		/// <summary>
		/// The result of InvokeMember is discarded here, so a null return does not throw.
		/// </summary>
		public void DebugOutput( string output ) { application.GetType().InvokeMember("DebugOutput", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { output }); } 
		public string Decrypt( string input, string key ) { return (application.GetType().InvokeMember("Decrypt", System.Reflection.BindingFlags.InvokeMethod, null, this.application, new object[] { input, key })).ToString(); } 
    }
}
