#region Using directives

using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
    /// <summary>
    /// Represents the file window of ListLabel report viewer.
    /// </summary>
    public sealed class ViewerWindow : IWin32Window
    {
        #region Attributes

        /// <summary>
        /// The initializer runs on construction, so the handle is the window active for the
        /// constructing thread at that moment. It is zero if there is none.
        /// </summary>
        private IntPtr _Handle = (System.IntPtr)GetActiveWindow();

        #endregion

        #region Constructor

        internal ViewerWindow()
        {
        }

        #endregion

        #region Win32 functions

        [DllImport("user32", ExactSpelling = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern int GetActiveWindow();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the handle to the file window of the ListLabel viewer.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return _Handle;
            }
        }

        #endregion
    }
}
