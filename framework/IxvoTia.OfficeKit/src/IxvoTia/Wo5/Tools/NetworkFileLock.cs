/*
 * Guards a path across processes with a companion file named after it plus ".lock": the
 * constructor waits while such a file exists, removes a leftover or stale one, then creates its
 * own and records its creation time. Dispose deletes the lock file only if its creation time still
 * matches, so a file created by someone else is left alone. Within one process, GetLock shares one
 * instance per path through the static FileLocks dictionary with a reference count, and
 * ExecuteWithNetworkFileLock runs an action while holding a lock in the shared Locks folder.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace IxvoTia.Wo5.Tools
{

    public class NetworkFileLock :IDisposable
    {
        /// <summary>
        /// Registry of lock instances per path; GetLock and Dispose touch it and RefCount only
        /// inside lock(FileLocks).
        /// </summary>
        public static Dictionary<string, NetworkFileLock> FileLocks = new Dictionary<string, NetworkFileLock>();
        /// <summary>
        /// Holders beyond the first: 0 after construction, raised by each repeated GetLock for the
        /// same path.
        /// </summary>
        int RefCount;

        string LockFilePath;
        DateTime CreationTime;
        string Key;

        /// <summary>
        /// Poll interval in milliseconds; the wait budget is TimeOut divided by it, so the default
        /// 8000 ms gives 20 polls.
        /// </summary>
        const int FileCheckIntervall = 400;
        const int IntervallsBeforeTimeout = 20;

        public static NetworkFileLock GetLock(string FilePath)
        {
            lock (FileLocks)
            {
                NetworkFileLock fl;
                // The first request constructs the lock while FileLocks is held, so other callers
                // of GetLock wait meanwhile.
                if (!FileLocks.TryGetValue(FilePath, out fl))
                {
                    FileLocks[FilePath] = fl = new NetworkFileLock(FilePath);
                }
                else
                {
                    fl.RefCount++;
                }
                return fl;
            }
        }

        public NetworkFileLock(string FilePath) : this(FilePath, TimeSpan.FromMilliseconds(8000)) { }

        public NetworkFileLock(string FilePath, TimeSpan TimeOut, bool overwrite = true ,Action<double> waitCallback = null, TimeSpan? invalidAge= null)
        {
            double intervalls = TimeOut.TotalMilliseconds / FileCheckIntervall;
            if (waitCallback == null)
            {
                waitCallback = (x) => { };
            }

            LockFilePath = FilePath + ".lock";
            Key = FilePath;
            DateTime lastCreationTime = DateTime.MinValue;
            DateTime creationTime = DateTime.MinValue;
            // Each pass waits for one particular lock file, identified by its creation time. If
            // the same file is still there after a full wait, or it is older than invalidAge, the
            // loop stops and the checks below decide whether to overwrite.
            while (File<OFAdmin>.Exists(LockFilePath))
            {
                creationTime = File<OFAdmin>.GetCreationTime(LockFilePath);
                if (!creationTime.Equals(lastCreationTime) && (!invalidAge.HasValue || DateTime.Now.Subtract(creationTime) < invalidAge.Value))
                {
                    lastCreationTime = creationTime;
                    for (int k = 0; k < intervalls && File<OFAdmin>.Exists(LockFilePath); k++)
                    {
                        // Progress goes out as a fraction from 0 towards 1, then exactly 1 when
                        // the wait ends.
                        waitCallback(k / intervalls);
                        Thread.Sleep(FileCheckIntervall);
                    }
                    waitCallback(1);
                }
                else
                    break;

            }

            // With no lock file found, creationTime stays DateTime.MinValue and this also sets
            // overwrite, which does nothing because there is nothing to delete.
            if (invalidAge.HasValue && DateTime.Now.Subtract(creationTime) >= invalidAge.Value)
                overwrite = true;
            if(!overwrite && File<OFAdmin>.Exists(LockFilePath))
                    throw new TimeoutException(LockFilePath + " verhindert die gewünschte Aktion.");
            // Up to five delete attempts 400 ms apart; the fifth failure is rethrown.
            for (int i = 0; File<OFAdmin>.Exists(LockFilePath) && i < 5; i++)
            {
                try
                {
                    File<OFAdmin>.Delete(LockFilePath);
                }
                catch (Exception)
                {
                    if (i == 4)
                        throw;
                    Thread.Sleep(FileCheckIntervall);
                }
            }


            using (var rights = FileAccessRightsSession<AccessInfo<HistoryRights>>.New<OFAdmin>(LockFilePath, true, true, null))
            {
                // CreateNew: a lock file that another process created after the checks above
                // makes the lock count as taken instead of being overwritten.
                try
                {
                    File<OFAdmin>.Open(LockFilePath, FileMode.CreateNew).DoOn(stream => stream.Close());
                }
                catch (IOException) when (File<OFAdmin>.Exists(LockFilePath))
                {
                    throw new TimeoutException(LockFilePath + " verhindert die gewünschte Aktion.");
                }
            }

            // Stored so Dispose can tell whether the lock file is still the one this instance
            // created.
            CreationTime = File<OFAdmin>.GetCreationTime(LockFilePath);
        }

        public void Dispose()
        {
            if (Dispose(true))
                GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns true only when the lock is released now or already was. Example: two GetLock
        /// calls leave RefCount at 1; the first Dispose drops it to 0 and returns false, the second
        /// removes the registry entry and the file.
        /// </summary>
        public bool Dispose(bool disposing)
        {
            if (disposing)
            {

                if (LockFilePath == null)
                    return true;

                lock (FileLocks)
                {
                    if (RefCount-- == 0)
                    {

                        FileLocks.Remove(Key);
                        if (File<OFAdmin>.Exists(LockFilePath) && (CreationTime.Equals(File<OFAdmin>.GetCreationTime(LockFilePath))))
                        {
                            File<OFAdmin>.Delete(LockFilePath);
                        }
                        LockFilePath = null;
                        return true;
                    }
                }

                return false;

            }
            return false;
        }

        ~NetworkFileLock()
        {
            Dispose(false);
        }

        /// <summary>
        /// Holds the FileLocks monitor for the whole call, so in-process callers run one at a time.
        /// Overwrite is false, so only a lock file older than InvalidAfter is replaced; otherwise
        /// it returns false without running the action. The instance starts with RefCount 0, so
        /// disposing it releases the file at once, even when the action throws.
        /// </summary>
        public static bool ExecuteWithNetworkFileLock(System.Action action, string fileName, TimeSpan TimeOut, TimeSpan InvalidAfter)
        {
            var fileLocationPath = Path.Combine(PrincipalAccess.SharedFileFolderPath, "Locks", fileName);
            lock (NetworkFileLock.FileLocks)
            {
                NetworkFileLock feedbackReadlock;
                try
                {
                    feedbackReadlock = new NetworkFileLock(fileLocationPath, TimeOut, false, null, InvalidAfter);
                }
                catch (TimeoutException)
                {
                    return false;
                }

                using (feedbackReadlock)
                {
                    action();
                }

                return true;
            }
        }
    }
}
