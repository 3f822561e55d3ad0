/*
 * Lists the computers of the network neighbourhood by asking NetServerEnum for workstations and
 * servers and wrapping each returned name in a ShellItem. When the call reports more data, only
 * the entries already read are kept. A failed call or a missing netapi32 library gives an empty
 * list, and any returned buffer is freed in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GongSolutions.Shell
{
    /// <summary>
    /// Stand-in für den Teil der Shell-Bibliothek GongShell (GongSolutions.Shell), den
    /// NetworkHelpers nutzt: die Rechner der Netzwerkumgebung. Sie werden über NetServerEnum
    /// (netapi32) ermittelt; wo es die Netzwerkumgebung nicht gibt (kein Windows), ist die Liste leer.
    /// </summary>
    public sealed class ShellItem
    {
        private ShellItem(string DisplayName)
        {
            this.DisplayName = DisplayName;
        }

        public string DisplayName { get; private set; }

        public override string ToString() => DisplayName;

        public static IEnumerable<ShellItem> GetNetworkComputers()
        {
            var Result = new List<ShellItem>();
            IntPtr Buffer = IntPtr.Zero;
            try
            {
                int Status = NetServerEnum(null, 100, out Buffer, MAX_PREFERRED_LENGTH, out int Read, out int Total,
                    SV_TYPE_WORKSTATION | SV_TYPE_SERVER, null, IntPtr.Zero);
                if (Status != NERR_Success && Status != ERROR_MORE_DATA)
                    return Result;
                int Size = Marshal.SizeOf(typeof(SERVER_INFO_100));
                for (int i = 0; i < Read; i++)
                {
                    var Info = (SERVER_INFO_100)Marshal.PtrToStructure(new IntPtr(Buffer.ToInt64() + i * Size), typeof(SERVER_INFO_100));
                    Result.Add(new ShellItem(Info.sv100_name));
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            finally
            {
                if (Buffer != IntPtr.Zero)
                    NetApiBufferFree(Buffer);
            }
            return Result;
        }

        private const int MAX_PREFERRED_LENGTH = -1;
        private const int SV_TYPE_WORKSTATION = 0x00000001;
        private const int SV_TYPE_SERVER = 0x00000002;
        private const int NERR_Success = 0;
        private const int ERROR_MORE_DATA = 234;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SERVER_INFO_100
        {
            public int sv100_platform_id;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string sv100_name;
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetServerEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, int servertype, string domain, IntPtr resume_handle);

        [DllImport("netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr Buffer);
    }
}
