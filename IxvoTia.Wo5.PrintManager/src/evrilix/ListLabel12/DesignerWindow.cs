#region Using directives

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
    /// <summary>
    /// Represents the file window of ListLabel report designer.
    /// </summary>
    public sealed class DesignerWindow : IWin32Window
    {
        #region Attributes

        private IntPtr _Handle;

        #endregion

        #region Constructor

        internal DesignerWindow()
        {
            // Takes the window active for the calling thread at construction time. It is not
            // updated later, and it is zero if that thread has no active window.
            _Handle = (System.IntPtr)GetActiveWindow();
        }

        internal DesignerWindow(IntPtr handle)
        {
            // An explicit handle is stored as given, without checks.
            _Handle = handle;
        }

        #endregion

        #region Win32 functions

        [DllImport( "user32", ExactSpelling = true )]
        [SuppressUnmanagedCodeSecurity]
        private static extern int GetActiveWindow();
        #endregion

        #region Properties

        /// <summary>
        /// Gets the handle to the file window of the ListLabel designer.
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
