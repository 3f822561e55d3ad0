using System;
using System.Runtime.InteropServices;

namespace IxvoTia.Wo5.GUITools.Helpers
{
    /// <summary>
    /// Windows-Aufrufe (user32) der GUITools: Fenstermeldungen senden.
    /// </summary>
    public static class PI
    {
        /// <summary>
        /// Die verwendeten Fenstermeldungen.
        /// </summary>
        public enum WM : int
        {
            KEYFIRST = 0x0100,
            PRINT = 0x0317,
        }

        /// <summary>
        /// Zeichenumfang für WM_PRINT.
        /// </summary>
        [Flags]
        public enum PRF : int
        {
            CHECKVISIBLE = 0x0001,
            NONCLIENT = 0x0002,
            CLIENT = 0x0004,
            ERASEBKGND = 0x0008,
            CHILDREN = 0x0010,
            OWNED = 0x0020,
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, WM Msg, IntPtr wParam, IntPtr lParam);
    }
}
