/*
 * Manages Windows file shares, finds hosts on the local network and resolves their names, using
 * Netapi32, mpr and .NET networking calls. Shares are added, deleted and enumerated through
 * P/Invoke, and an enumeration failure comes back as a single pseudo entry whose name starts with
 * "ERROR=" rather than as an exception. SearchForShare ties the parts together: it gathers
 * candidate hosts from the shell network browse list, the local machine, a given IP, or a subnet
 * ping sweep whose replies are reverse-resolved, then keeps the hosts whose share list holds the
 * wanted name. The sweep runs GetPreferredLocalIPAddress, GetSubnetMask, PingAll,
 * ReachableIPsAsync, ResolveIPsAsync and ReachableResolvedIPs in that order. DNS suffixes and DNS
 * server addresses are cached in static fields filled on first use from all adapters, and
 * normalizeHostName checks that server list to decide whether to shorten a host name.
 */
using GongSolutions.Shell;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;

namespace IxvoTia.OfficeKit.Helpers
{
    public static class NetworkHelpers
    {
        /// <summary>
        /// Passed as prefmaxlen to NetShareEnum so the API allocates one buffer big enough for
        /// every entry, which lets the enumeration methods make a single call and walk the result.
        /// </summary>
        const uint MAX_PREFERRED_LENGTH = 0xFFFFFFFF;
        /// <summary>
        /// Success code for the Net* calls; both share enumeration methods compare their return
        /// value against it.
        /// </summary>
        const int NERR_Success = 0;

        [DllImport("Netapi32.dll")]
        private static extern uint NetShareAdd([MarshalAs(UnmanagedType.LPWStr)] string strServer, int dwLevel, ref SHARE_INFO_502 buf, out uint parm_err);
        /// <summary>
        /// Frees the buffers that NetShareEnum and NetServerEnum allocate, so it may run only after
        /// the entries have been copied out with PtrToStructure.
        /// </summary>
        [DllImport("Netapi32.dll", EntryPoint = "NetApiBufferFree", SetLastError = true)]
        private static extern int NetApiBufferFree(IntPtr Buffer);
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetShareEnum(StringBuilder ServerName, int level, ref IntPtr bufPtr, uint prefmaxlen, ref int entriesread, ref int totalentries, ref int resume_handle);
        /// <summary>
        /// lpBufferSize is in/out: it carries the buffer size in bytes that GetUniversalName
        /// allocated.
        /// </summary>
        [DllImport("mpr.dll")]
        [return: MarshalAs(UnmanagedType.U4)]
        static extern int WNetGetUniversalName(string lpLocalPath, uint dwInfoLevel, IntPtr lpBuffer, ref uint lpBufferSize);
        /// <summary>
        /// Cached per-adapter DNS suffixes; stays null until DNSSuffixs or DNSServers first calls
        /// GetAllAdaptersIpInterfaceproperties, and every later call to that method overwrites it.
        /// </summary>
        private static string[] dnsSuffixs;
        /// <summary>
        /// Cached DNS server addresses from all adapters, filled together with dnsSuffixs;
        /// normalizeHostName reads them through DNSServers.
        /// </summary>
        private static IPAddress[] dnsServers;

        /// <summary>
        /// Creates a disk share for a local folder and returns true only when NetShareAdd reports
        /// 0.
        /// </summary>
        public static bool AddNetShare(string path, string shareName, string shareDesc)
        {
            SHARE_INFO_502 share = new SHARE_INFO_502();
            share.shi502_netname = shareName;
            share.shi502_type = SHARE_TYPE.STYPE_DISKTREE;
            share.shi502_remark = shareDesc;
            share.shi502_permissions = SharePermissions.ACCESS_NONE;
            // -1 leaves the number of concurrent connections unlimited.
            share.shi502_max_uses = -1;
            share.shi502_current_uses = 0;
            share.shi502_path = path;
            share.shi502_passwd = null;
            share.shi502_reserved = 0;
            share.shi502_security_descriptor = IntPtr.Zero;
            uint parm_error = 0;
            // Level 502 tells the API that buf holds a SHARE_INFO_502, and the null server name
            // targets the local computer. The status code and parm_error are discarded, so the
            // caller sees only true or false.
            return NetShareAdd(null, 502, ref share, out parm_error) == 0;
        }

        public enum PLATFORM_ID : int
        {
            PLATFORM_ID_DOS = 300,
            PLATFORM_ID_OS2 = 400,
            PLATFORM_ID_NT = 500,
            PLATFORM_ID_OSF = 600,
            PLATFORM_ID_VMS = 700
        }

        /// <summary>
        /// Maps Net API and Win32 return codes to names and display texts; the share enumeration
        /// methods cast raw codes to this type to build their error pseudo entry, and a code with
        /// no member here prints as its number.
        /// </summary>
        public enum NET_API_STATUS : uint
        {
            [EnumDisplayText("Erfolg!")] NERR_Success = 0,
            [EnumDisplayText("Der Computername ist ungültig.")] NERR_InvalidComputer = 2351,
            [EnumDisplayText("Diese Operation ist nur auf dem primären Domaincontroller der Domain erlaubt.")] NERR_NotPrimary = 2226,
            [EnumDisplayText("Die Operation ist in dieser Gruppe nicht erlaubt")] NERR_SpeGroupOp = 2234,
            [EnumDisplayText("This operation is not allowed on the last administrative account.")] NERR_LastAdmin = 2452,
            [EnumDisplayText("Der Passwort Parameter ist ungültig.")] NERR_BadPassword = 2203,
            [EnumDisplayText("Das Passwort entspricht nicht den vorgegebenen Passwortregeln (Länge, Komplexität, ...)")] NERR_PasswordTooShort = 2245,
            [EnumDisplayText("Der Benutzername konnte nicht gefunden werden.")] NERR_UserNotFound = 2221,
            [EnumDisplayText("Zugriff verweigert.")] ERROR_ACCESS_DENIED = 5,
            [EnumDisplayText("Nicht genügend Speicherplatz.")] ERROR_NOT_ENOUGH_MEMORY = 8,
            [EnumDisplayText("Ungültiger Parameter.")] ERROR_INVALID_PARAMETER = 87,
            [EnumDisplayText("Ungültiger Name")] ERROR_INVALID_NAME = 0x7b,
            [EnumDisplayText("Ungültige Ebene.")] ERROR_INVALID_LEVEL = 124,
            [EnumDisplayText("Es sind noch mehr Daten verfügbar.")] ERROR_MORE_DATA = 234,
            [EnumDisplayText("Widersprüchliche Anmeldedaten für die Netzwerk-Sitzung.")] ERROR_SESSION_CREDENTIAL_CONFLICT = 1219,
            [EnumDisplayText("Diese Netzwerkverbindung existiert nicht.")] ERROR_NOT_CONNECTED = 2250,
            [EnumDisplayText("Der angegebene Gerätename ist ungültig.")] ERROR_BAD_DEVICE = 1200,
        }

        /// <summary>
        /// Bit flags used as the servertype filter of NetServerEnum and in sv101_type; values can
        /// be ORed, SV_TYPE_ALL sets every bit, and SV_TYPE_SERVER_UNIX shares the value of
        /// SV_TYPE_XENIX_SERVER.
        /// </summary>
        public enum SV_101_TYPES : uint
        {
            SV_TYPE_WORKSTATION = 0x00000001,
            SV_TYPE_SERVER = 0x00000002,
            SV_TYPE_SQLSERVER = 0x00000004,
            SV_TYPE_DOMAIN_CTRL = 0x00000008,
            SV_TYPE_DOMAIN_BAKCTRL = 0x00000010,
            SV_TYPE_TIME_SOURCE = 0x00000020,
            SV_TYPE_AFP = 0x00000040,
            SV_TYPE_NOVELL = 0x00000080,
            SV_TYPE_DOMAIN_MEMBER = 0x00000100,
            SV_TYPE_PRINTQ_SERVER = 0x00000200,
            SV_TYPE_DIALIN_SERVER = 0x00000400,
            SV_TYPE_XENIX_SERVER = 0x00000800,
            SV_TYPE_SERVER_UNIX = SV_TYPE_XENIX_SERVER,
            SV_TYPE_NT = 0x00001000,
            SV_TYPE_WFW = 0x00002000,
            SV_TYPE_SERVER_MFPN = 0x00004000,
            SV_TYPE_SERVER_NT = 0x00008000,
            SV_TYPE_POTENTIAL_BROWSER = 0x00010000,
            SV_TYPE_BACKUP_BROWSER = 0x00020000,
            SV_TYPE_MASTER_BROWSER = 0x00040000,
            SV_TYPE_DOMAIN_MASTER = 0x00080000,
            SV_TYPE_SERVER_OSF = 0x00100000,
            SV_TYPE_SERVER_VMS = 0x00200000,
            SV_TYPE_WINDOWS = 0x00400000,
            SV_TYPE_DFS = 0x00800000,
            SV_TYPE_CLUSTER_NT = 0x01000000,
            SV_TYPE_TERMINALSERVER = 0x02000000,
            SV_TYPE_CLUSTER_VS_NT = 0x04000000,
            SV_TYPE_DCE = 0x10000000,
            SV_TYPE_ALTERNATE_XPORT = 0x20000000,
            SV_TYPE_LOCAL_LIST_ONLY = 0x40000000,
            SV_TYPE_DOMAIN_ENUM = 0x80000000,
            SV_TYPE_ALL = 0xFFFFFFFF,
        }

        /// <summary>
        /// The first four members take the implicit values 0 to 3; STYPE_SPECIAL is a single high
        /// bit that sits on top of one of them.
        /// </summary>
        public enum SHARE_TYPE:uint
        {
            STYPE_DISKTREE,
            STYPE_PRINTQ,
            STYPE_DEVICE,
            STYPE_IPC,
            STYPE_SPECIAL = 0x80000000,
        }

        /// <summary>
        /// Bit flags; ACCESS_ALL is 1+2+4+8+16+32+64 = 127, the OR of every flag from ACCESS_READ
        /// to ACCESS_PERM, and ACCESS_GROUP lies outside that mask.
        /// </summary>
        public enum SharePermissions : int
        {
            ACCESS_NONE = 0,
            ACCESS_READ = 1,
            ACCESS_WRITE = 2,
            ACCESS_CREATE = 4,
            ACCESS_EXEC = 8,
            ACCESS_DELETE = 16,
            ACCESS_ATRIB = 32,
            ACCESS_PERM = 64,
            ACCESS_ALL = 127,
            ACCESS_GROUP = 32768,
        }

        /// <summary>
        /// Field order and Unicode string marshaling must match the native level-1 entry, because
        /// EnumNetShares uses Marshal.SizeOf of this struct as the stride when it walks the
        /// returned buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHARE_INFO_1
        {
            public string shi1_netname;
            public uint shi1_type;
            public string shi1_remark;
            public SHARE_INFO_1(string sharename, uint sharetype, string remark)
            {
                this.shi1_netname = sharename;
                this.shi1_type = sharetype;
                this.shi1_remark = remark;
            }
            /// <summary>
            /// Returns only the share name, so lists of entries display as share names.
            /// </summary>
            public override string ToString()
            {
                return shi1_netname;
            }
        }

        /// <summary>
        /// Passed by ref to NetShareAdd, so the sequential field order must match the native
        /// level-502 structure exactly; every string field is marshaled as a wide-character
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct SHARE_INFO_502
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_netname;
            public SHARE_TYPE shi502_type;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_remark;
            [MarshalAs(UnmanagedType.U4)]
            public SharePermissions shi502_permissions;
            public int shi502_max_uses;
            public int shi502_current_uses;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_path;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_passwd;
            public int shi502_reserved;
            public IntPtr shi502_security_descriptor;
        }

        /// <summary>
        /// Level-2 entry, which adds the local path that IsNetShare compares against;
        /// Marshal.SizeOf of this struct is the stride AdminEnumNetShares uses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHARE_INFO_2
        {
            public string shi2_netname;
            [MarshalAs(UnmanagedType.U4)]
            public uint shi2_type;
            public string shi2_remark;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_permissions;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_max_uses;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_current_uses;
            public string shi2_path;
            public string shi2_passwd;
            /// <summary>
            /// Assigns every field, as a struct constructor must; only name, type and remark carry
            /// data, and the null path lets IsNetShare skip error pseudo entries.
            /// </summary>
            public SHARE_INFO_2(string sharename, uint sharetype, string remark)
            {
                this.shi2_netname = sharename;
                this.shi2_type = sharetype;
                this.shi2_remark = remark;
                this.shi2_current_uses = 0;
                this.shi2_max_uses = 0;
                this.shi2_passwd = null;
                this.shi2_path = null;
                this.shi2_permissions = 0;
            }
        }

        private struct SECURITY_DESCRIPTOR
        {

            public byte revision;
            public byte size;
            public short control;
            public IntPtr owner;
            public IntPtr group;
            public IntPtr sacl;
            public IntPtr dacl;
        }

        /// <summary>
        /// Level-101 entry read from NetServerEnum buffers; without a StructLayout attribute a C#
        /// struct still defaults to sequential layout.
        /// </summary>
        public struct SERVER_INFO_101
        {
            [MarshalAs(UnmanagedType.U4)] public UInt32 sv101_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)] public string sv101_name;
            [MarshalAs(UnmanagedType.U4)] public UInt32 sv101_version_major;
            [MarshalAs(UnmanagedType.U4)] public UInt32 sv101_version_minor;
            [MarshalAs(UnmanagedType.U4)] public UInt32 sv101_type;
            [MarshalAs(UnmanagedType.LPWStr)] public string sv101_comment;
        }

        [DllImport("netapi32.dll")]
        static extern int NetServerEnum([MarshalAs(UnmanagedType.LPWStr)] string servername,
                                                 int level,
                                                 out IntPtr bufptr,
                                                 int prefmaxlen,
                                                 ref int entriesread,
                                                 ref int totalentries,
                                                 SV_101_TYPES servertype,
                                                 [MarshalAs(UnmanagedType.LPWStr)] string domain,
                                                 IntPtr resume_handle);
        /// <summary>
        /// buflen is a byte count, which is why NetMessageSend doubles its character count.
        /// </summary>
        [DllImport("Netapi32", CharSet = CharSet.Unicode)]
        static extern int NetMessageBufferSend(
        string servername,
        string msgname,
        string fromname,
        string buf,
        int buflen
        );
        [DllImport("netapi32.dll", SetLastError = true)]
        private static extern uint NetShareDel(
            [MarshalAs(UnmanagedType.LPWStr)] string strServer,
            [MarshalAs(UnmanagedType.LPWStr)] string strNetName, int reserved);

        /// <summary>
        /// Lists the shares on Server at level 1 and returns them as an array; on any nonzero
        /// status the array holds one pseudo entry whose name starts with "ERROR=", which
        /// NetShareIsAvailable and SearchForShare both rely on.
        /// </summary>
        public static SHARE_INFO_1[] EnumNetShares<Impersonator>(string Server) where Impersonator : ImpersonatorBase, new()
        {
            // The enumeration runs in the delegate handed to InvokeAs with the Impersonator type
            // argument, and whatever InvokeAs returns is the method result.
            return ImpersonatedIOExtensions.InvokeAs<Impersonator, SHARE_INFO_1[]>(() =>
            {
                List<SHARE_INFO_1> lstShares = new List<SHARE_INFO_1>();
                int EntriesRead = 0;
                int TotalEntries = 0;
                int resHandle = 0;
                int ShareInfoSize = Marshal.SizeOf(typeof(SHARE_INFO_1));
                IntPtr bufPtr = IntPtr.Zero;
                StringBuilder server = new StringBuilder(Server);
                // Level 1 fills the buffer with SHARE_INFO_1 entries; EntriesRead tells how many
                // to read from it.
                int ret = NetShareEnum(server, 1, ref bufPtr, MAX_PREFERRED_LENGTH, ref EntriesRead, ref TotalEntries, ref resHandle);
                if (ret == NERR_Success)
                {
                    IntPtr currentPtr = bufPtr;
                    for (int i = 0; i < EntriesRead; i++)
                    {
                        // PtrToStructure copies the native strings into managed strings, so the
                        // entries stay valid after the buffer is freed below.
                        SHARE_INFO_1 shi1 = (SHARE_INFO_1)Marshal.PtrToStructure(currentPtr, typeof(SHARE_INFO_1));
                        lstShares.Add(shi1);
                        currentPtr += ShareInfoSize;
                    }
                    NetApiBufferFree(bufPtr);
                    return lstShares.ToArray();
                }
                else
                {
                    // Example: status 5 gives the name "ERROR=ERROR_ACCESS_DENIED" with the
                    // display text of that member as remark; the buffer is not freed on this path.
                    lstShares.Add(new SHARE_INFO_1("ERROR=" + ((NET_API_STATUS)ret).ToString(), 0x0A, EnumProperties<NET_API_STATUS>.GetDisplay((NET_API_STATUS)ret)));
                    return lstShares.ToArray();
                }
            });
        }
        /// <summary>
        /// Same as EnumNetShares but at level 2, which adds each share's local path, and it runs
        /// without impersonation; level 2 needs administrative rights on the target, otherwise the
        /// error pseudo entry comes back.
        /// </summary>
        public static SHARE_INFO_2[] AdminEnumNetShares(string Server)
        {
            List<SHARE_INFO_2> lstShares = new List<SHARE_INFO_2>();
            int EntriesRead = 0;
            int TotalEntries = 0;
            int resHandle = 0;
            int ShareInfoSize = Marshal.SizeOf(typeof(SHARE_INFO_2));
            IntPtr bufPtr = IntPtr.Zero;
            StringBuilder server = new StringBuilder(Server);
            int ret = NetShareEnum(server, 2, ref bufPtr, MAX_PREFERRED_LENGTH, ref EntriesRead, ref TotalEntries, ref resHandle);
            if (ret == NERR_Success)
            {
                IntPtr currentPtr = bufPtr;
                for (int i = 0; i < EntriesRead; i++)
                {
                    SHARE_INFO_2 shi1 = (SHARE_INFO_2)Marshal.PtrToStructure(currentPtr, typeof(SHARE_INFO_2));
                    lstShares.Add(shi1);
                    currentPtr += ShareInfoSize;
                }
                NetApiBufferFree(bufPtr);
                return lstShares.ToArray();
            }
            else
            {
                // The pseudo entry has a null shi2_path, so IsNetShare's loop passes over it.
                lstShares.Add(new SHARE_INFO_2("ERROR=" + ((NET_API_STATUS)ret).ToString(), 0x0A, EnumProperties<NET_API_STATUS>.GetDisplay((NET_API_STATUS)ret)));
                return lstShares.ToArray();
            }
        }

        /// <summary>
        /// A server that does not appear in network browsing counts as unavailable even if it is
        /// reachable. The share match is exact and case-sensitive against the share name taken from
        /// the argument.
        /// </summary>
        public static bool NetShareIsAvailable<Impersonator>(string shareName) where Impersonator:ImpersonatorBase, new()
        {
            var serverName = OfficeKitHelpers.GetServerName(shareName);
            // Checked first so an unlisted server costs no enumeration call.
            if (!NetServerIsAvailable(serverName))
                return false;
            var entries = EnumNetShares<Impersonator>(serverName);
            // Takes the second backslash-separated segment as share name: "\\srv01\data\sub"
            // splits to srv01, data, sub and yields "data"; an argument without backslashes has
            // one segment, Skip(1) yields null and the whole argument is used.
            var netName = shareName.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).FirstOrDefault() ?? shareName;
            // A single entry with the "ERROR=" prefix is the failure marker from EnumNetShares,
            // not a real share.
            if (entries.Length == 1 && entries[0].shi1_netname.StartsWith("ERROR="))
                return false;
            foreach (var entry in entries)
            {
                if (String.Equals(entry.shi1_netname, netName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when the shell's network browse list holds a computer whose display name equals
        /// Server, ignoring case.
        /// </summary>
        public static bool NetServerIsAvailable(string Server)
        {
            return ShellItem.GetNetworkComputers().Any(a => String.Equals(a.DisplayName, Server, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Returns UNC paths to ShareName on each host that has it, or null when ShareName is
        /// blank. The result is lazy: hosts are translated and their shares enumerated only when
        /// the caller iterates, and again on each new iteration.
        /// </summary>
        public static IEnumerable<String> SearchForShare<Impersonator>(OperationThread.IOperationFeedback Logging, String ShareName, bool onlyLocal = false, Func<string, string> ServerNameTranslate = null, bool usePing=false, IPAddress serverIP=null) where Impersonator : ImpersonatorBase, new()
        {
            if (String.IsNullOrWhiteSpace(ShareName))
                return null;
            // An identity mapping lets the later Select call the translator without a null check.
            if (ServerNameTranslate == null)
                ServerNameTranslate = a => a;
            // Upper-cased once so the comparison against each upper-cased share name ignores case.
            ShareName = ShareName.Trim().ToUpper();
            IEnumerable<String> HostNames;
            if (onlyLocal)
            {
                HostNames = new String[] { Environment.MachineName };
            }
            else
            {
                // The browse list is skipped when pinging is requested or a server IP is given,
                // leaving HostNames null so the branch below chooses the hosts.
                HostNames = (usePing || serverIP!=null)?null:ShellItem.GetNetworkComputers().AsParallel().Select(a => a.DisplayName);
            }
            if (!onlyLocal)
            {
                // The ping sweep or the given IP also replaces an empty browse list.
                if (usePing || HostNames == null || HostNames.Count() == 0)
                {
                    if (serverIP == null)
                    {
                        var ips = NetworkHelpers.ReachableResolvedIPs();
                        // Null means PingAll found no preferred local IPv4 address, which is
                        // reported as a connection failure.
                        if (ips == null)
                            throw new WebException("Keine Netzwerkverbindung", WebExceptionStatus.ConnectFailure);
                        // For each resolved host a DNS line is logged: the first alias when no
                        // host name was found, because ResolveIP stores the exception message
                        // there, otherwise the host name. The host string is the normalized name,
                        // or the IP text when the name is empty.
                        HostNames = ips.Select(a => Logging.SelectMsg(a, (a.Item2 == null && a.Item3.Aliases != null && a.Item3.Aliases.Length > 0) ? String.Format("DNS für {0}: {1}", a.Item1, a.Item3.Aliases[0]) : a.Item2 == null ? String.Format("DNS für {0}: Unbekanntes Problem", a.Item1):String.Format("DNS für {0}: {1}", a.Item1, a.Item2)))
                        .Select(a => String.IsNullOrEmpty(a.Item2) ? a.Item1.ToString() : a.Item2);
                    }
                    else
                    {
                        var rip = NetworkHelpers.ResolveIP(serverIP);
                        // A null host name with aliases means ResolveIP caught an exception, and
                        // the first alias holds its message.
                        if (rip.HostName == null && rip.Aliases!=null && rip.Aliases.Length>0)
                        {
                            Logging.SendMessage(String.Format("DNS für {0}: {1}", serverIP, rip.Aliases[0]), "Manuelle IP-Eingabe", KitMessageType.Error);
                        }
                        // With a name both the name and the IP are tried, e.g. "srv01" and the IP
                        // text; without one only the IP text is used.
                        var normHostName = normalizeHostName(serverIP, rip.HostName);
                        if (String.IsNullOrWhiteSpace(normHostName))
                            HostNames = new String[] { serverIP.ToString() };
                        else
                            HostNames = new String[] { normHostName, serverIP.ToString() };
                    }
                }
            }
            var computers = HostNames.Select(server => ServerNameTranslate(server));
            // A host is kept when any share name, upper-cased, equals ShareName; each share seen
            // is logged as a UNC path through SelectMsg, and an error pseudo entry simply fails to
            // match.
            var computerWithShare = computers.Where(srv => EnumNetShares<Impersonator>(srv).Select(shInf => shInf.shi1_netname)
                .Select(a => Logging.SelectMsg(a, String.Format(@"\\{0}\{1}", srv, a))).FirstOrDefault(name => name.ToUpper().Equals(ShareName)) != null);
            // The path uses the upper-cased ShareName, not the server's spelling of the share.
            return computerWithShare.Select(srv => String.Format(@"\\{0}\{1}", srv, ShareName));
        }

        /// <summary>
        /// Passes value through unchanged after logging message, so it can sit inside a LINQ
        /// Select; with null feedback nothing is logged.
        /// </summary>
        private static TReType SelectMsg<TReType>(this OperationThread.IOperationFeedback feedback, TReType value, string message, string Context = null, KitMessageType mType = KitMessageType.User)
        {
            if (feedback != null)
                feedback.SendMessage(message, Context, mType);
            return value;
        }

        /// <summary>
        /// Reports whether dirName is reachable as a network share; when a local share's path
        /// matches the directory, dirName is replaced by its UNC path on this machine.
        /// </summary>
        public static bool IsNetShare(ref string dirName)
        {
            var di = new DirectoryInfo(dirName);
            if (di.Root == null)
                return false;
            // Drive roots here are compared with di.Root.FullName to tell local drive paths from
            // other roots such as UNC paths.
            var drives = new List<string>(Directory<NoImpersonation>.GetLogicalDrives());
            // A null server enumerates the shares on the local computer.
            var shares = AdminEnumNetShares(null);
            if (drives.Contains(di.Root.FullName))
            {
                bool isShare = false;
                foreach (var shr in shares)
                {
                    if (!String.IsNullOrEmpty(shr.shi2_path))
                    {
                        var shrdi = new DirectoryInfo(shr.shi2_path);
                        // Plain string equality of the two DirectoryInfo texts, so a difference in
                        // case or a trailing separator means no match.
                        if (di.ToString().Equals(shrdi.ToString()))
                        {
                            isShare = true;
                            // Example: a local folder shared as "data" becomes "\\<machine
                            // name>\data".
                            dirName = String.Format(@"\\{0}\{1}", Environment.MachineName, shr.shi2_netname);
                            break;
                        }
                    }
                }
                return isShare;
            }
            else
            {
                // A root that is no local drive is treated as already being on the network, and
                // dirName stays as given.
                return true;
            }
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        class MyUNC
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string UniversalName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string ConnectionName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string RemainingPath;
        }

        /// <summary>
        /// Asks mpr for the network form of path in a 2000-byte buffer and returns null whenever
        /// the call reports an error.
        /// </summary>
        public static string GetUniversalName(string path)
        {
            uint bufferSize = 2000;
            IntPtr pBuf = Marshal.AllocHGlobal((int)bufferSize);
            try
            {
                int err = WNetGetUniversalName(path, 0x00000002, pBuf, ref bufferSize);
                if (err != 0) return null;

                MyUNC retobj = new MyUNC();
                Marshal.PtrToStructure(pBuf, retobj);

                return retobj.UniversalName;
            }
            finally
            {
                // Freed in finally so the unmanaged buffer is released on the error return and on
                // exceptions as well.
                Marshal.FreeHGlobal(pBuf);
            }
        }

        /// <summary>
        /// A null ExternalServer deletes the share on the local computer; true only for a zero
        /// status.
        /// </summary>
        public static bool DeleteNetworkShare(string ShareName, string ExternalServer = null)
        {
            return NetShareDel(ExternalServer, ShareName, 0) == 0;
        }

        /// <summary>
        /// iMsgBufferLen counts characters; the Unicode string takes two bytes per character, hence
        /// the doubling.
        /// </summary>
        static int NetMessageSend(string serverName, string messageName, string fromName, string strMsgBuffer, int iMsgBufferLen)
        {
            return NetMessageBufferSend(serverName, messageName, fromName, strMsgBuffer, iMsgBufferLen * 2);
        }

        internal static bool AddUserCredential(string target, string userName, string password)
        {
            // The target gets two leading backslashes to form a UNC server path before it goes to
            // NetworkConnection.Register, whose result is returned.
            return NetworkConnection.Register(@"\\" + target, new NetworkCredential(userName, password));
        }

        enum CRED_PERSIST : uint
        {
            CRED_PERSIST_SESSION = 1,
            CRED_PERSIST_LOCAL_MACHINE = 2,
            CRED_PERSIST_ENTERPRISE = 3
        }

        enum CRED_TYPE : uint
        {
            CRED_TYPE_GENERIC = 1,
            CRED_TYPE_DOMAIN_PASSWORD = 2,
            CRED_TYPE_DOMAIN_CERTIFICATE = 3,
            CRED_TYPE_DOMAIN_VISIBLE_PASSWORD = 4
        }

        [DllImport("Advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, CRED_TYPE type, int reservedFlag, out IntPtr CredentialPtr);

        [DllImport("Advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool CredWrite([In] ref Credential userCredential, [In] UInt32 flags);

        [DllImport("Advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        private static extern bool CredFree([In] IntPtr cred);

        /// <summary>
        /// Sequential Unicode layout that must follow the field order of the native credential
        /// structure used by CredRead and CredWrite.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct Credential
        {
            public uint flags;
            public uint type;
            public string targetName;
            public string comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME lastWritten;
            public uint credentialBlobSize;
            public IntPtr credentialBlob;
            public uint persist;
            public uint attributeCount;
            public IntPtr credAttribute;
            public string targetAlias;
            public string userName;
        }

        /// <summary>
        /// Searches every adapter for an IPv4 unicast address equal to address and returns its
        /// mask; with no match it throws ArgumentException.
        /// </summary>
        public static System.Net.IPAddress GetSubnetMask(IPAddress address)
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastIPAddressInformation.Address))
                        {
                            return unicastIPAddressInformation.IPv4Mask;
                        }
                    }
                }
            }
            throw new ArgumentException(String.Format("Can't find subnetmask for IP address '{0}'", address));
        }

        /// <summary>
        /// Finds the local IPv4 address the OS would route outward with, or null when that fails,
        /// e.g. with no network.
        /// </summary>
        public static System.Net.IPAddress GetPreferredLocalIPAddress()
        {
            try
            {
                using (Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0))
                {
                    // Connect on a UDP socket sends nothing; it only makes the OS pick a route and
                    // bind a local endpoint, which LocalEndPoint then reports.
                    sock.Connect("8.8.8.8", 65530);
                    IPEndPoint endPoint = sock.LocalEndPoint as IPEndPoint;
                    return endPoint.Address;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Starts a ping to every address in the local subnet, capped by maxCount, and returns the
        /// running tasks; null when there is no preferred local address.
        /// </summary>
        public static IEnumerable<Task<PingReply>> PingAll(int maxCount = 255)
        {
            var ip = GetPreferredLocalIPAddress();

            if (ip == null)
                return null;


            var mask = GetSubnetMask(ip);

            byte[] address = ip.GetAddressBytes();
            byte[] maskBytes = mask.GetAddressBytes();

            int count = Math.Min(maxCount, GetAddressCountForMask(mask));

            List<Task<PingReply>> lsttasks = new List<Task<PingReply>>();
            int bytesCount = address.Length;
            // The bound is inclusive, so count 255 pings 256 addresses, host parts 0 to 255.
            for (int i = 0; i <= count; i++)
            {
                // Network bits come from the local address (b & m) and host bits from byte idx of
                // i (ipart & im); example: local a.b.c.37 with mask /24 and i = 5 gives a.b.c.5.
                var ipAddress = new IPAddress(((IEnumerable<byte>)address).Select((b, idx) => new
                {
                    m = maskBytes[idx],
                    im = (byte)maskBytes[idx] ^ 0xFF,
                    b,
                    ipart = (byte)((i >> (bytesCount - 1 - idx) * 8) & 0xFF)
                }).Select(a => (byte)((a.b & a.m) | (a.ipart & a.im))).ToArray());

                var ping = new Ping();
                // Each ping is sent at once with a 3000 ms timeout; the continuation disposes the
                // Ping when it finishes, and Unwrap turns the nested task back into
                // Task<PingReply>.
                lsttasks.Add(ping.SendPingAsync(ipAddress, 3000).ContinueWith(t => { ping.Dispose(); return t; }).Unwrap());
            }
            return lsttasks;
        }

        /// <summary>
        /// Filled on first read by GetAllAdaptersIpInterfaceproperties and cached after that.
        /// </summary>
        public static string[] DNSSuffixs
        {
            get
            {
                if (dnsSuffixs == null)
                    GetAllAdaptersIpInterfaceproperties();
                return dnsSuffixs;
            }
        }
        public static IPAddress[] DNSServers
        { 
            get
            {
                if (dnsServers == null)
                    GetAllAdaptersIpInterfaceproperties();
                return dnsServers;
            }
        }

        /// <summary>
        /// Pairs each adapter with its IP properties, refreshes both DNS caches as a side effect,
        /// and returns the pairs.
        /// </summary>
        public static Tuple<NetworkInterface, IPInterfaceProperties>[] GetAllAdaptersIpInterfaceproperties()
        {

            var adaptersProperties = (from a in NetworkInterface.GetAllNetworkInterfaces()
                                      where a!=null
                                                   select new Tuple<NetworkInterface, IPInterfaceProperties>(a, a.GetIPProperties())).Where(p => p.Item2 != null).ToArray();
            // One suffix per adapter, in adapter order, so adapters without a suffix add empty
            // entries.
            dnsSuffixs = adaptersProperties.Select(a => a.Item2.DnsSuffix).ToArray();
            // Concatenates the DNS server lists of all adapters into one array; an address listed
            // by two adapters appears twice.
            dnsServers = (from x in adaptersProperties
                                  select x.Item2.DnsAddresses).Aggregate(new IPAddress[0], (a, b) => a.Concat(b).ToArray()).ToArray();
            return adaptersProperties;
        }

        /// <summary>
        /// Pings the subnet, waits for every reply and returns the addresses that answered with
        /// Success; null when PingAll returns null.
        /// </summary>
        public static IEnumerable<IPAddress> ReachableIPs()
        {
            var tasksReceivers = PingAll();
            if (tasksReceivers == null)
                return null;
            var receivers = tasksReceivers.ToArray();
            Task.WaitAll(receivers);
            return receivers.Select(a => a.IsCompleted && !a.IsFaulted ? a.Result : null).Where(pr => pr != null && pr.Status == IPStatus.Success).Select(pr => pr.Address).ToArray();
        }

        /// <summary>
        /// Same sweep without waiting: each task yields the replying address, or null for a failed,
        /// faulted or unsuccessful ping.
        /// </summary>
        public static IEnumerable<Task<IPAddress>> ReachableIPsAsync()
        {
            var tasksReceivers = PingAll();
            if (tasksReceivers == null)
                return null;
            return tasksReceivers.Select(t => t.ContinueWith(a => (a.IsCompleted && !a.IsFaulted && a.Result!=null && a.Result.Status == IPStatus.Success) ? a.Result.Address : null));
        }

        /// <summary>
        /// Reverse-resolves each address with async DNS and pairs it with its normalized host name
        /// and the host entry; a failed lookup faults the task, because reading Result rethrows.
        /// </summary>
        public static IEnumerable<Task<Tuple<IPAddress, String, IPHostEntry>>> ResolveIPsAsync(IEnumerable<IPAddress> addresses)
        {
            return addresses.Select(a =>
            {
                var tresolve = ResolveIPAsync(a);
                return tresolve.ContinueWith(t =>
                {
                    var res = tresolve.Result;
                    string HostName = normalizeHostName(a, res.HostName);
                    return new Tuple<IPAddress, String, IPHostEntry>(a, HostName, res);
                });
            });
        }

        /// <summary>
        /// Keeps the full name for a host that is one of the cached DNS servers, otherwise cuts it
        /// to the first label: "srv01.corp.local" becomes "srv01". Null or blank names come back
        /// unchanged.
        /// </summary>
        public static String normalizeHostName(IPAddress ip, String hostname)
        {
            if (DNSServers.Contains(ip))
                return hostname;
            if (!String.IsNullOrWhiteSpace(hostname))
                return hostname.Split('.')[0];
            return hostname;
        }

        /// <summary>
        /// Continues each ping-result task with a synchronous lookup; a null or failed address
        /// yields a null tuple, and lookup errors never fault the task because ResolveIP catches
        /// them.
        /// </summary>
        public static IEnumerable<Task<Tuple<IPAddress, String, IPHostEntry>>> ResolveIPsAsync(IEnumerable<Task<IPAddress>> addresses)
        {
            return addresses.Select(t => t.ContinueWith(a =>
            {
                if (a.IsCompleted && !a.IsFaulted && a.Result != null)
                {
                    var res = ResolveIP(a.Result);
                    string HostName = normalizeHostName(a.Result, res.HostName);
                    return new Tuple<IPAddress, String, IPHostEntry>(a.Result, HostName, res);
                }
                else
                {
                    return null;
                }
            }));
        }

        /// <summary>
        /// Forward lookup that never throws: on failure it returns an entry with no addresses, the
        /// queried name as HostName, and the exception's message, type name and debug info as
        /// Aliases.
        /// </summary>
        public static IPHostEntry ResolveName(string NetworkName)
        {
            try
            {
                return Dns.GetHostEntry(NetworkName);
            }
            catch(Exception ex)
            {
                return new IPHostEntry() { AddressList = new IPAddress[0], HostName = NetworkName, Aliases = new String[]{ ex.Message, ex.GetType().Name, ErrorHandler.GetDebugInfo(ex) } };
            }
        }

        /// <summary>
        /// Reverse lookup that never throws: on failure HostName is null, the address list holds
        /// the queried address, and Aliases carry the exception's message, type name and debug
        /// info, which SearchForShare logs.
        /// </summary>
        public static IPHostEntry ResolveIP(IPAddress a)
        {
            try
            {
                return Dns.GetHostEntry(a);
            }
            catch (Exception ex)
            {
                return new IPHostEntry() { AddressList = new IPAddress[]{ a }, HostName = null, Aliases = new String[] { ex.Message, ex.GetType().Name, ErrorHandler.GetDebugInfo(ex) } };
            }
        }

        /// <summary>
        /// Unlike ResolveIP this does not catch; lookup errors surface as a faulted task.
        /// </summary>
        public static Task<IPHostEntry> ResolveIPAsync(IPAddress a)
        {
            return Dns.GetHostEntryAsync(a);
        }


        /// <summary>
        /// Runs the whole sweep, ping then reverse lookup, blocks until every lookup has finished,
        /// and drops the null tuples left by addresses that did not answer.
        /// </summary>
        public static IEnumerable<Tuple<IPAddress, String, IPHostEntry>> ReachableResolvedIPs()
        {
            var tasksReceivers = ReachableIPsAsync();
            if (tasksReceivers == null)
                return null;
            var resolvedTasks = ResolveIPsAsync(tasksReceivers).ToArray();
            Task.WaitAll(resolvedTasks);
            return resolvedTasks.Where(a => a != null && a.IsCompleted && !a.IsFaulted && a.Result != null).Select(a => a.Result);
        }

        public static int GetAddressCountForMask(IPAddress address)
        {
            var maskBytes = address.GetAddressBytes();
            int result = 0;
            for (int i = maskBytes.Length - 1, j = 0; i >= 0; i--, j++)
            {
                int mask = (int)(maskBytes[i] ^ 0xFF) << (j * 8);
                result |= mask;
            }
            return result;
        }

        public static List<SERVER_INFO_101> GetServerList(SV_101_TYPES ServerType)
        {
            int entriesread = 0;
            int totalentries = 0;

            List<SERVER_INFO_101> lstServers = new List<NetworkHelpers.SERVER_INFO_101>();
            var lret = NetServerEnum(null, 101, out IntPtr bufptr, -1, ref entriesread, ref totalentries, ServerType, null, IntPtr.Zero);
            if (bufptr != IntPtr.Zero)
                NetApiBufferFree(bufptr);
            throw new Win32Exception((int)lret);
        }
    }
}
