using System;

namespace evrilix.cRM.COM
{
    /// <summary>
    /// slim .net wrapper for INetcRMApplication
    /// </summary>
    public partial class cRMApplication : IDisposable 
    {
        /// <summary>
        /// The dialog choice message box.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="choices">
        /// The choices separated by |
        /// </param>
        /// <param name="icon">
        /// The icon.
        /// </param>
        /// <param name="enableCancel">
        /// Set true to enable cancel. 
        /// </param>
        /// <returns>
        /// The result index, base 0.
        /// </returns>
        public int DialogChoiceMessageBox(string message, string title, string choices, UInt32 icon, bool enableCancel)
        {
            // The choice dialog is invoked by reflection on the runtime type rather than through a
            // typed call, so a misspelled member name or a changed argument count only fails at
            // run time, as a TargetInvocationException or MissingMethodException. The argument
            // order must match the host method exactly: message, title, choices, icon,
            // enableCancel.
            var method = application.GetType().InvokeMember("DialogChoiceMessageBox", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { message, title, choices, icon, enableCancel });
            // The host result is converted through its string form, so any boxed numeric type
            // works, but a null result throws a NullReferenceException and a non-integer text
            // throws a FormatException. The index is zero-based in the order of the pipe-separated
            // choices, so "Yes|No|Later" yields 0, 1 or 2.
            return int.Parse(method.ToString());
        }

        /// <summary>
        ///  The dialog choice message box.
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="choices">
        /// The choices separated by |
        /// </param>
        /// <param name="icon">
        /// The icon.
        /// </param>
        /// <param name="enableCancel">
        /// Set true to enable cancel.
        /// </param>
        /// <param name="parentHandle">
        /// The parent handle.
        /// </param>
        /// <returns>
        /// The result index.
        /// </returns>
        public int DialogChoiceMessageBox(string message, string title, string choices, UInt32 icon, bool enableCancel, IntPtr parentHandle)
        {
            // Same reflective call as the overload without a handle, with the parent window handle
            // appended as the sixth argument so the dialog can be owned by that window.
            var method = application.GetType().InvokeMember("DialogChoiceMessageBox", System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { message, title, choices, icon, enableCancel, parentHandle });
            // Parsed the same way as the overload without a handle; a null or non-numeric result
            // throws here rather than returning a default index.
            return int.Parse(method.ToString());
        }

        /// <summary>
        /// The dialog input box.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBox(string prompt)
        {
            // The application member is used through late binding here, so the overload is chosen
            // at run time from the argument count and types, and the result is converted to string
            // on return; a non-string result throws a RuntimeBinderException.
            return application.DialogInputBox(prompt);
        }

        /// <summary>
        /// The dialog input box.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBox(string prompt, string title)
        {
            return application.DialogInputBox(prompt, title);
        }

        /// <summary>
        /// The dialog input box.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBox(string prompt, string title, string defaultValue)
        {
            return application.DialogInputBox(prompt, title, defaultValue);
        }

        /// <summary>
        /// The dialog input box.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="inputType">
        /// Type of the input.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBox(string prompt, string title, string defaultValue, int inputType)
        {
            // The inputType value is forwarded untouched; this wrapper does not validate its
            // range.
            return application.DialogInputBox(prompt, title, defaultValue, inputType);
        }

        /// <summary>
        /// The dialog input box.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="inputType">
        /// Type of the input.
        /// </param>
        /// <param name="maxInputLength">
        /// Length of the maximum input.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBox(string prompt, string title, string defaultValue, int inputType, int maxInputLength)
        {
            // maxInputLength is forwarded untouched, so zero or negative values behave however the
            // host treats them.
            return application.DialogInputBox(prompt, title, defaultValue, inputType, maxInputLength);
        }

        /// <summary>
        /// The dialog input box.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="inputType">
        /// Type of the input.
        /// </param>
        /// <param name="maxInputLength">
        /// Length of the maximum input.
        /// </param>
        /// <param name="parentHandle">
        /// The parent handle.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBox(string prompt, string title, string defaultValue, int inputType, int maxInputLength, IntPtr parentHandle)
        {
            // The parent handle is passed as an IntPtr and must be converted by the binder and COM
            // marshaller; it travels last, after the length limit.
            return application.DialogInputBox(prompt, title, defaultValue, inputType, maxInputLength, parentHandle);
        }

        /// <summary>
        /// The dialog input box multiline.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBoxMultiline(string prompt)
        {
            // Multiline prompts go to a separate host member from DialogInputBox; the two are not
            // interchangeable.
            return application.DialogInputBoxMultiline(prompt);
        }

        /// <summary>
        /// The dialog input box multiline.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBoxMultiline(string prompt, string title)
        {
            return application.DialogInputBoxMultiline(prompt, title);
        }

        /// <summary>
        /// The dialog input box multiline.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBoxMultiline(string prompt, string title, string defaultValue)
        {
            return application.DialogInputBoxMultiline(prompt, title, defaultValue);
        }

        /// <summary>
        /// The dialog input box multiline.
        /// </summary>
        /// <param name="prompt">
        /// The prompt.
        /// </param>
        /// <param name="title">
        /// The title.
        /// </param>
        /// <param name="defaultValue">
        /// The default value.
        /// </param>
        /// <param name="sSyntaxColoring">
        /// The s syntax coloring.
        /// </param>
        /// <returns>
        /// The entered text.
        /// </returns>
        public string DialogInputBoxMultiline(string prompt, string title, string defaultValue, string sSyntaxColoring)
        {
            // The syntax coloring argument is passed through as text and is not checked here.
            return application.DialogInputBoxMultiline(prompt, title, defaultValue, sSyntaxColoring);
        }        
    }
}
