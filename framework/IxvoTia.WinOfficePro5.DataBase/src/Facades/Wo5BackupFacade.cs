/*
 * Extracts a gzip-compressed backup file to a plain file for the length of a session and deletes
 * it again when the session ends. Wo5BackupContent checks the .gz source and picks a destination.
 * It uses the path next to the source, unless that path exists or cannot be written, in which case
 * it uses a new random folder under the temp path. ExtractFileFromBackup runs the copy through
 * ImpersonatedIOExtensions.InvokeAs<Admin, bool> and reports failures through an out parameter
 * instead of throwing. Dispose or the finalizer removes the extracted file and any folder created
 * for it.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Security.AccessControl;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
    internal static class Wo5BackupFacade
    {
        /// <summary>
        /// The caller must dispose the returned session so DestinationFile is removed; validation
        /// or extraction errors are thrown from the constructor.
        /// </summary>
        public static IDisposable GetSession(string SourceFile, out string DestinationFile)
        {
            var Backup = new Wo5BackupContent(SourceFile);
            DestinationFile = Backup.DestinationFile;
            return Backup;
        }

        /// <summary>
        /// Errors are logged via Trace and returned in Exception with a false result. The finally
        /// block sets the destination's attributes and security even when extraction failed.
        /// </summary>
        internal static bool ExtractFileFromBackup(string SourceFile, string DestinationFile, out Exception Exception)
        {
            Exception x = null;
            bool b = ImpersonatedIOExtensions.InvokeAs<Admin, bool>(() =>
            {
                try
                {
                    // The source is opened for reading only, so a read-only backup file can be
                    // extracted.
                    using (var srcfs = new FileStream(SourceFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var GZs = new GZipStream(srcfs, CompressionMode.Decompress))
                    {
                        if (File.Exists(DestinationFile))
                            File.Delete(DestinationFile);
                        using (var DatStream = new FileStream(DestinationFile, FileMode.Create, FileAccess.Write))
                        {
                            // The copy runs in 1024-byte chunks until Read returns 0 at the end of
                            // the gzip stream.
                            byte[] buffer = new byte[1024];
                            int LesePos = 0;
                            while ((LesePos = GZs.Read(buffer, 0, buffer.Length)) > 0)
                                DatStream.Write(buffer, 0, LesePos);
                        }
                    }
                    x = null;
                    return true;
                }
                catch (Exception ex)
                {
                    x = ex;
                    System.Diagnostics.Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
                    return false;
                }
                finally
                {
                    OfficeKitHelpers<Admin>.SetFileNormal(DestinationFile);
                    OfficeKitHelpers<Admin>.AddFileSecurity(DestinationFile, FileSystemRights.FullControl, AccessControlType.Allow);
                }
            });
            Exception = x;
            return b;
        }

        public class Wo5BackupContent : IDisposable
        {
            private readonly bool FileCreated;
            private bool Disposed;
            private bool FolderCreated;
            private string FolderName;

            public Wo5BackupContent(string BackupFile)
            {
                // The source must be non-null, end in ".gz" in any case, and exist.
                if (BackupFile == null || !BackupFile.ToLower().EndsWith(".gz") || !File<Admin>.Exists(BackupFile))
                    throw new ArgumentException("Keine gültige Wo5Backup-Archiv Datei.");
                else
                    SourceFile = BackupFile;

                DestinationFile = GetDestinationFileName();
                // Cleanup errors are swallowed so the extraction exception is the one the caller
                // sees.
                if (!ExtractFileFromBackup(SourceFile, DestinationFile, out Exception x))
                {
                    try
                    {
                        if (File<Admin>.Exists(DestinationFile))
                            File<Admin>.Delete(DestinationFile);
                        if (FolderCreated && Directory<Admin>.Exists(FolderName))
                            Directory<Admin>.Delete(FolderName);
                    }
                    catch { }
                    throw x;
                }
                // Dispose deletes DestinationFile only when it existed right after extraction.
                FileCreated = File<Admin>.Exists(DestinationFile);
            }

            private string GetDestinationFileName()
            {
                // Drops the last three characters, the ".gz", from the lowercased path:
                // "C:\Backups\Data.MDF.GZ" becomes "c:\backups\data.mdf".
                var Destination = SourceFile.ToLower().Substring(0, SourceFile.Length - 3);

                // When TestAccess is true, a temp folder is used: either the file already exists,
                // or writing and deleting a probe file there failed.
                var TestAccess = File<Admin>.Exists(Destination);
                if (!TestAccess)
                    try
                    {
                        File<Admin>.WriteAllText(Destination, "Test");
                        File<Admin>.Delete(Destination);
                    }
                    catch (Exception)
                    {
                        TestAccess = true;
                    }

                if (TestAccess)
                {
                    // New random names are drawn until one is not an existing directory.
                    do
                    {
                        FolderName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    }
                    while (Directory<Admin>.Exists(FolderName));
                    OfficeKitHelpers<Admin>.EnsureDirectoryExists(FolderName, true);
                    FolderCreated = true;

                    // The extracted file keeps its name, now placed inside the new temp folder.
                    Destination = Path.Combine(FolderName, Path.GetFileName(Destination));
                }

                return Destination;
            }

            public string SourceFile { get; private set; }

            public string DestinationFile { get; private set; }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// On the Dispose path exceptions propagate; on the finalizer path they are swallowed.
            /// The file is deleted only once, guarded by Disposed, while the folder check runs on
            /// every call.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (!Disposed && FileCreated && File<Admin>.Exists(DestinationFile))
                        File<Admin>.Delete(DestinationFile);
                    if (FolderCreated && Directory<Admin>.Exists(FolderName))
                        Directory<Admin>.Delete(FolderName);
                    Disposed = true;
                }
                else
                {
                    try
                    {
                        if (!Disposed && FileCreated && File<Admin>.Exists(DestinationFile))
                            File<Admin>.Delete(DestinationFile);
                        if (FolderCreated && Directory<Admin>.Exists(FolderName))
                            Directory<Admin>.Delete(FolderName);
                        Disposed = true;
                    }
                    catch { }
                }
            }

            ~Wo5BackupContent()
            {
                Dispose(false);
            }
        }
    }
}
