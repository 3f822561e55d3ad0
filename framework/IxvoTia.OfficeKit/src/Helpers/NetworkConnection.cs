/*
 * Opens and closes connections to a remote name through the Win32 networking API in mpr.dll;
 * results are Win32 error codes compared with the constants below.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Meldet eine Netzwerkressource (\\Server oder \\Server\Freigabe) mit eigenen Anmeldedaten an
    /// (WNetAddConnection2, ohne Laufwerksbuchstaben), so wie "net use \\Server /user:...".
    /// </summary>
    internal static class NetworkConnection
    {
        /// <summary>True, wenn die Verbindung besteht (neu oder schon vorhanden).</summary>
        public static bool Register(string RemoteName, NetworkCredential Credential)
        {
            var Resource = new NETRESOURCE
            {
                dwType = RESOURCETYPE_ANY,
                lpRemoteName = RemoteName,
            };
            // Domain "corp" with user "jo" becomes "corp\jo"; without a domain the bare user name
            // is passed.
            string User = string.IsNullOrEmpty(Credential.Domain) ? Credential.UserName : Credential.Domain + "\\" + Credential.UserName;
            int Result = WNetAddConnection2(ref Resource, Credential.Password, User, 0);
            // 1219 means a session to that server already exists under other credentials; it is
            // still reported as connected.
            return Result == NO_ERROR || Result == ERROR_SESSION_CREDENTIAL_CONFLICT;
        }

        /// <summary>Trennt die Verbindung wieder.</summary>
        public static bool Unregister(string RemoteName)
        {
            // fForce true closes the connection even if files are open on it.
            return WNetCancelConnection2(RemoteName, 0, true) == NO_ERROR;
        }

        private const int RESOURCETYPE_ANY = 0;
        private const int NO_ERROR = 0;
        private const int ERROR_SESSION_CREDENTIAL_CONFLICT = 1219;

        /// <summary>
        /// Sequential Unicode layout mirrors the Win32 NETRESOURCEW structure; fields not set stay
        /// zero or null, and a null lpLocalName maps no drive letter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource, string lpPassword, string lpUsername, int dwFlags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string lpName, int dwFlags, bool fForce);
    }
}
