/*
 * Holds the settings for one restore: the target server name and type, the parts to restore as
 * flags, and whether it is a single-seat install. Further names and paths are set after
 * construction through internal setters.
 */
using System;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using System.Data.SqlClient;
using static IxvoTia.OfficeKit.DataBase.Maintenance.MSSqlServer;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using System.IO;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.ErrorHandling;


namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    public sealed class RestoreOptions
    {
        /// <summary>
        /// Database bits sit in the low positions and file bits from bit 5 up. The masks are
        /// DbOptions = 1 | 2 = 3 and FileOptions = 32 + 64 + 128 = 224, so (Options &amp;
        /// FileOptions) != 0 tests for any file option.
        /// </summary>
        [Flags]
        public enum Opts
        {
            None = 0,
            RestoreDataBase = 0b0001,
                FailAllIfFailedDataBase = 0b0010,
            RestoreFiles = 0b100000,
                FailAllIfFailedFiles = 0b1000000,
                DeleteFilesInTargetFirst = 0b10000000,
            FileOptions = 0b11100000,

            DbOptions = RestoreDataBase | FailAllIfFailedDataBase,
        }

        /// <summary>
        /// Sets only these four values. DbName, BaseDirectory, MandantName, MandantShare and
        /// DisplayName stay null until they are assigned.
        /// </summary>
        public RestoreOptions(string ServerName, ServerType ServerType, RestoreOptions.Opts Options, bool UseEinzelplatzInstallation)
        {
            this.Options = Options;
            this.ServerName = ServerName;
            this.ServerType = ServerType;
            this.UseEinzelplatzInstallation = UseEinzelplatzInstallation;
        }

        public Opts Options { get; private set; }
        public string ServerName { get; private set; }
        public ServerType ServerType { get; private set; }
        public string DbName { get; internal set;}
        public string BaseDirectory { get; internal set; }

        public string MandantName { get; internal set; }
        public string MandantShare { get; internal set; }

        public string DisplayName { get; internal set; }

        public bool UseEinzelplatzInstallation { get; internal set; }
    }
}
