using System;
using System.Runtime.InteropServices;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Die Win32-Struktur, auf die LParam von WM_WINDOWPOSCHANGING zeigt: die verlangte Lage und
    /// Größe des Fensters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndInsertAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public SWP flags;
    }
}
