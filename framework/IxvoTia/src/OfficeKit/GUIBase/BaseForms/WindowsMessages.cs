/*
 * Named Win32 window message codes; the values are the standard Win32 numbers, so a cast makes
 * them comparable with a message's Msg field.
 */
namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Die Win32-Fensternachrichten, die KitWindow auswertet oder filtert.
    /// </summary>
    public enum WindowsMessages
    {
        WM_ACTIVATE = 0x0006,
        WM_MOUSEACTIVATE = 0x0021,
        /// <summary>WM_WINDOWPOSCHANGING</summary>
        WM_POSCHANGING = 0x0046,
        WM_NCACTIVATE = 0x0086,

        /// <summary>
        /// Each non-client mouse message is 0x160 below its client-area twin, e.g. WM_NCLBUTTONDOWN
        /// 0x00A1 + 0x160 = WM_LBUTTONDOWN 0x0201.
        /// </summary>
        WM_NCMOUSEMOVE = 0x00A0,
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCLBUTTONUP = 0x00A2,
        WM_NCLBUTTONDBLCLK = 0x00A3,
        WM_NCRBUTTONDOWN = 0x00A4,
        WM_NCRBUTTONUP = 0x00A5,
        WM_NCRBUTTONDBLCLK = 0x00A6,
        WM_NCMBUTTONDOWN = 0x00A7,
        WM_NCMBUTTONUP = 0x00A8,
        WM_NCMBUTTONDBLCLK = 0x00A9,

        WM_KEYDOWN = 0x0100,
        WM_KEYUP = 0x0101,
        /// <summary>
        /// Upper end of the keyboard message range that begins at WM_KEYDOWN: a key message has
        /// 0x0100 &lt;= Msg &lt;= 0x0109.
        /// </summary>
        WM_KEYLAST = 0x0109,

        /// <summary>Gleich WM_MOUSEMOVE.</summary>
        WM_MOUSEFIRST = 0x0200,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_RBUTTONDOWN = 0x0204,
        WM_RBUTTONUP = 0x0205,
        WM_RBUTTONDBLCLK = 0x0206,
        WM_MBUTTONDOWN = 0x0207,
        WM_MBUTTONUP = 0x0208,
        WM_MBUTTONDBLCLK = 0x0209,
        WM_XBUTTONDOWN = 0x020B,
        WM_XBUTTONUP = 0x020C,
        WM_XBUTTONDBLCLK = 0x020D,
        /// <summary>Gleich WM_MOUSEHWHEEL.</summary>
        WM_MOUSELAST = 0x020E,

        /// <summary>
        /// Windows sends these hover and leave messages only after tracking has been requested
        /// through TrackMouseEvent.
        /// </summary>
        WM_NCMOUSEHOVER = 0x02A0,
        WM_MOUSEHOVER = 0x02A1,
        WM_NCMOUSELEAVE = 0x02A2,
        WM_MOUSELEAVE = 0x02A3,
    }
}
