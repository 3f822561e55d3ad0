using System;
using System.Reflection;


namespace evrilix.cRM.COM
{
	/// <summary>
	/// Represents a instance of the cRM application.
	/// </summary>
	public partial class cRMApplication : IDisposable
	{
		/// <summary>
		/// Presents a dialog to input or edit single or multi-line texts.
		/// </summary>
		/// <param name="prompt">Prompt text in the text box.</param>
		/// <param name="title">Window title.</param>
		/// <param name="defaultValue">Default text in the editor.</param>
		/// <param name="sSyntaxColoring">Definition of the syntax coloring file (parameters)</param>
		/// <param name="maxInputLength">Maximum text length in characters.</param>
		/// <returns>Edited text (the result of the dialog).</returns>
		public string DialogInputBoxMultiline(string prompt, string title, string defaultValue, string sSyntaxColoring, int maxInputLength)
		{
			// The call is dispatched at run time on the host object, so overload choice and the
			// conversion of the result to string happen only when this line runs and fail with a
			// runtime binder exception rather than at compile time.
			return application.DialogInputBoxMultiline(prompt, title, defaultValue, sSyntaxColoring, maxInputLength);
		}

		/// <summary>
		/// Presents a dialog to input or edit single or multi-line texts.
		/// </summary>
		/// <param name="prompt">Prompt text in the text box.</param>
		/// <param name="title">Window title.</param>
		/// <param name="defaultValue">Default text in the editor.</param>
		/// <param name="sSyntaxColoring">Definition of the syntax coloring file (parameters)</param>
		/// <param name="maxInputLength">Maximum text length in characters.</param>
		/// <param name="parentHandle">Windows handle to the parent window.</param>
		/// <returns>Edited text (the result of the dialog).</returns>
		public string DialogInputBoxMultiline(string prompt, string title, string defaultValue, string sSyntaxColoring, int maxInputLength, IntPtr parentHandle)
		{
			// The parent handle lets the host own the dialog window so it stays in front of that
			// window; it is passed through unchanged.
			return application.DialogInputBoxMultiline(prompt, title, defaultValue, sSyntaxColoring, maxInputLength, parentHandle);
		}

		/// <summary>
		/// Presents a dialog to select a color.
		/// </summary>
		/// <returns>Selected color (RGB format).</returns>
		public long DialogSelectColor()
		{
			// The dynamic result is converted to long on return; a host result that cannot convert
			// to long throws at run time.
			return application.DialogSelectColor();
		}

		/// <summary>
		/// Requests FontColor (RGB format)
		/// </summary>
		/// <param name="currentColor">Current color being displayed.</param>
		/// <returns>FontColor (RGB format)</returns>
		public long DialogSelectColor(long currentColor)
		{
			return application.DialogSelectColor(currentColor);
		}


		/// <summary>
		/// Requests FontColor (RGB format)
		/// </summary>
		/// <param name="currentColor">Current color being displayed.</param>
		/// <param name="newDefaultColor">Default color displayed in the dialog box (RGB format).</param>
		/// <returns>FontColor (RGB format)</returns>
		public long DialogSelectColor(long currentColor, long newDefaultColor)
		{
			// Both colours are RGB values passed as long; no range check is done here, so
			// out-of-range values reach the host unchanged.
			return application.DialogSelectColor(currentColor, newDefaultColor);
		}
		/// <summary>
		/// Presents a dialog to select a color.
		/// </summary>
		/// <param name="currentColor">Current color being displayed.</param>
		/// <param name="newDefaultColor">Default color displayed in the dialog box (RGB format).</param>
		/// <param name="parentHandle">Windows handle to the parent window.</param>
		/// <returns>Selected color (RGB format).</returns>
		public long DialogSelectColor(long currentColor, long newDefaultColor, IntPtr parentHandle)
		{
			return application.DialogSelectColor(currentColor, newDefaultColor, parentHandle);
		}

		/// <summary>
		/// Prompt for a message
		/// </summary>
		/// <param name="message">Message that to show in the dialog.</param>
		/// <param name="title">Title of the dialog</param>
		/// <param name="style">To specify the properties of the dialog like buttons, default focus and icon.
		/// The method has the same parameters as 
		/// http://msdn.microsoft.com/en-us/library/system.windows.forms.messagebox.show.aspx
		/// </param>
		/// <returns>The menu item that was chosen</returns>
		public int DialogMessageBox(string message, string title, uint style)
		{
			// The host's return value goes through ToString and int.Parse, so any result that
			// prints as an integer in the current culture is accepted; a null result throws
			// NullReferenceException and a non-integer text throws FormatException. Errors raised
			// inside the host arrive wrapped in TargetInvocationException from InvokeMember.
			return int.Parse(application.GetType().InvokeMember("DialogMessageBox", BindingFlags.InvokeMethod, null, application, new object[] { message, title, style }).ToString());
		}

		/// <summary>
		/// Prompt for a message
		/// </summary>
		/// <param name="message">Message that to show in the dialog.</param>
		/// <param name="title">Title of the dialog</param>
		/// <param name="style">To specify the properties of the dialog like buttons, default focus and icon.
		/// The method has the same parameters as 
		/// http://msdn.microsoft.com/en-us/library/system.windows.forms.messagebox.show.aspx
		/// </param>
		/// <param name="parentHandle">Windows handle to the parent window.</param>
		/// <returns>The menu item that was chosen</returns>
		public int DialogMessageBox(string message, string title, uint style, IntPtr parentHandle)
		{
			// Same reflection call as the three-argument overload with the parent handle appended;
			// the argument array order must match the host method's parameter order, since
			// InvokeMember binds by position.
			return int.Parse(application.GetType().InvokeMember("DialogMessageBox", BindingFlags.InvokeMethod, null, application, new object[] { message, title, style, parentHandle }).ToString());
		}

		/// <summary>
		/// Prompt for a message using the messaging service
		/// </summary>
		/// <param name="message">Message that to show in the dialog if there is no message in the messaging service available.</param>
		/// <param name="title">Title of the dialog.</param>
		/// <param name="style">To specify the properties of the dialog like buttons, default focus and icon.
		/// The method has the same parameters as 
		/// http://msdn.microsoft.com/en-us/library/system.windows.forms.messagebox.show.aspx
		/// </param>
		/// <param name="autoMessageId">AutoMessage id.</param>
		/// <returns>The menu item that was chosen</returns>
		public int DialogMessageBoxAuto(string message, string title, uint style, string autoMessageId)
		{
			// The member name is looked up by string at run time, so renaming it here or in the
			// host is only caught when the call runs, as a MissingMethodException. The message
			// argument is shown only when the messaging service has no text for autoMessageId.
			return int.Parse(application.GetType().InvokeMember("DialogMessageBoxAuto", BindingFlags.InvokeMethod, null, application, new object[] { message, title, style, autoMessageId }).ToString());
		}

		/// <summary>
		/// Prompt for a message using the messaging service 
		/// </summary>
		/// <param name="message">Message that to show in the dialog if there is no message in the messaging service available.</param>
		/// <param name="title">Title of the dialog.</param>
		/// <param name="style">To specify the properties of the dialog like buttons, default focus and icon.
		/// The method has the same parameters as 
		/// http://msdn.microsoft.com/en-us/library/system.windows.forms.messagebox.show.aspx
		/// </param>
		/// <param name="autoMessageId">AutoMessage id.</param>
		/// <param name="parentHandle">Windows handle to the parent window.</param>
		/// <returns>The menu item that was chosen</returns>
		public int DialogMessageBoxAuto(string message, string title, uint style, string autoMessageId, IntPtr parentHandle)
		{
			// The parent handle goes last, after autoMessageId; swapping them would bind to a
			// different or missing host overload.
			return int.Parse(application.GetType().InvokeMember("DialogMessageBoxAuto", BindingFlags.InvokeMethod, null, application, new object[] { message, title, style, autoMessageId, parentHandle }).ToString());
		}

	}
}
