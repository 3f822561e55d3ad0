/*
 * Reads and changes the start type of a Windows service through advapi32 calls on the handle of a
 * ServiceController. GetServiceInfo calls QueryServiceConfig twice: first without a buffer to
 * learn the size, then into unmanaged memory that is copied into a QUERY_SERVICE_CONFIG and freed.
 * ChangeStartMode passes only a new start type. Both throw a Win32Exception with the last error
 * when the call fails.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace IxvoTia.WinOfficePro5.DataBase
{
    /// <summary>
    /// Liest und ändert die Startart eines Windows-Dienstes über die Dienststeuerung
    /// (QueryServiceConfig/ChangeServiceConfig), was ServiceController selbst nicht ändern kann.
    /// </summary>
    internal static class ServiceHelper
    {
        /// <summary>
        /// When passed for a numeric setting, ChangeServiceConfig keeps that setting's current
        /// value.
        /// </summary>
        private const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;

        /// <summary>
        /// The field order must match the native structure, because PtrToStructure copies the
        /// fields in sequence.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal sealed class QUERY_SERVICE_CONFIG
        {
            public uint serviceType;
            public uint startType;
            public uint errorControl;
            public string binaryPathName;
            public string loadOrderGroup;
            public uint tagId;
            public string dependencies;
            public string serviceStartName;
            public string displayName;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool QueryServiceConfig(SafeHandle hService, IntPtr lpServiceConfig, uint cbBufSize, out uint pcbBytesNeeded);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ChangeServiceConfig(SafeHandle hService, uint nServiceType, uint nStartType, uint nErrorControl,
            string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies, string lpServiceStartName,
            string lpPassword, string lpDisplayName);

        /// <summary>
        /// Die Konfiguration des Dienstes; startType entspricht ServiceStartMode.
        /// </summary>
        internal static QUERY_SERVICE_CONFIG GetServiceInfo(ServiceController sc)
        {
            // This call only fills in needed; its failure for the missing buffer is expected and
            // is not checked.
            QueryServiceConfig(sc.ServiceHandle, IntPtr.Zero, 0, out uint needed);
            IntPtr buffer = Marshal.AllocHGlobal((int)needed);
            try
            {
                if (!QueryServiceConfig(sc.ServiceHandle, buffer, needed, out needed))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                var config = new QUERY_SERVICE_CONFIG();
                // The strings are copied into managed objects here, so the buffer can be freed in
                // finally.
                Marshal.PtrToStructure(buffer, config);
                return config;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        internal static void ChangeStartMode(ServiceController sc, ServiceStartMode Mode)
        {
            // SERVICE_NO_CHANGE and the null strings keep every other setting, so only the start
            // type changes.
            if (!ChangeServiceConfig(sc.ServiceHandle, SERVICE_NO_CHANGE, (uint)Mode, SERVICE_NO_CHANGE, null, null, IntPtr.Zero, null, null, null, null))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
