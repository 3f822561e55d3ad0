/*
 * Creates a Windows shortcut file through the Shell link COM object. The write-only properties
 * forward their values straight to IShellLinkW. Save casts the same object to IPersistFile and
 * writes the shortcut to disk. Icon path and index are cached in fields because the native call
 * sets both at once, so each icon setter resends the pair. Callers set properties, call Save, then
 * Dispose to release the COM object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace IxvoTia.vbAccelerator.Components.Shell
{
    /// <summary>
    /// Eine Windows-Verknüpfung (.lnk) über die Shell-Schnittstellen IShellLink und IPersistFile.
    /// Nur unter Windows verfügbar.
    /// </summary>
    public sealed class ShellLink : IDisposable
    {
        /// <summary>Fenstergröße, mit der das Ziel geöffnet wird.</summary>
        public enum LinkDisplayMode : int
        {
            edmNormal = 1,      // SW_SHOWNORMAL
            edmMaximized = 3,   // SW_SHOWMAXIMIZED
            edmMinimized = 7,   // SW_SHOWMINNOACTIVE
        }

        /// <summary>
        /// Using new on this ComImport class asks COM to create the object registered under its
        /// Guid, so the class needs no managed members.
        /// </summary>
        [ComImport]
        [Guid("00021401-0000-0000-C000-000000000046")]
        private class CShellLink
        {
        }

        /// <summary>
        /// The methods must keep exactly this order and count, because COM calls them by vtable
        /// position after the IUnknown methods. A moved or dropped entry would invoke a different
        /// native method.
        /// </summary>
        [ComImport]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("000214F9-0000-0000-C000-000000000046")]
        private interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, uint fFlags);
            void GetIDList(out IntPtr ppidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            void GetHotkey(out short pwHotkey);
            void SetHotkey(short wHotkey);
            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
            void Resolve(IntPtr hwnd, uint fFlags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        /// <summary>
        /// Set to null by Dispose, so every setter and Save must run before Dispose.
        /// </summary>
        private IShellLinkW link;
        /// <summary>
        /// Cached because SetIconLocation takes path and index together. If IconIndex is set first,
        /// the index goes out with an empty path until IconPath is set.
        /// </summary>
        private string iconPath = string.Empty;
        private int iconIndex;

        public ShellLink()
        {
            // Creating the object and the cast to IShellLinkW both go through COM, so this only
            // works where the Windows Shell link class is available.
            link = (IShellLinkW)new CShellLink();
        }

        public string Description
        {
            set { link.SetDescription(value); }
        }

        public LinkDisplayMode DisplayMode
        {
            set { link.SetShowCmd((int)value); }
        }

        public string Target
        {
            set { link.SetPath(value); }
        }

        public string IconPath
        {
            set
            {
                // A null value is stored as empty, so the cached path passed to SetIconLocation is
                // never null.
                iconPath = value ?? string.Empty;
                link.SetIconLocation(iconPath, iconIndex);
            }
        }

        public int IconIndex
        {
            set
            {
                iconIndex = value;
                link.SetIconLocation(iconPath, iconIndex);
            }
        }

        /// <summary>Schreibt die Verknüpfung in die Datei LinkFile.</summary>
        public void Save(string LinkFile)
        {
            ((IPersistFile)link).Save(LinkFile, true);
        }

        public void Dispose()
        {
            if (link != null)
            {
                // Releases the wrapper's reference to the COM object. Nulling the field makes a
                // second Dispose do nothing.
                Marshal.ReleaseComObject(link);
                link = null;
            }
        }
    }
}
