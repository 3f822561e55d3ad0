/*
 * Tracks whether a file and its directory were absent when a session started, and gives access
 * rights to whatever appears during it. New can create the directory chain, register an undo step
 * that deletes those directories, and grant them rights at once. Disposing calls SetNeededRights,
 * which grants rights to a flagged directory or file that now exists. All rights work and
 * existence checks go to an AccessInfo instance fetched through StaticCache.
 */
using IxvoTia.OfficeKit.Remoting.Caching;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IxvoTia.OfficeKit.Helpers
{

    public class FileAccessRightsSession<AccessInfo> : IFileAccessRightsSession, IDisposable
                where AccessInfo : AccessInfoBase, new()
    {
        private string DirectoryPath;
        private string FilePath;
        /// <summary>
        /// Each flag is set while its path is known to be missing and has not yet been given
        /// rights; it is cleared once rights are applied.
        /// </summary>
        private bool needsFileRights;
        private bool needsDirectoryRights;

        public string Directory => this.DirectoryPath;
        public string File => this.FilePath;

        /// <summary>
        /// Null unless New was asked to ensure the directory; then it holds the directories that
        /// call created.
        /// </summary>
        public List<string> CreatedPaths { get; private set; }

        public FileAccessRightsSession(string FilePath)
        {
            this.FilePath = FilePath;
            this.DirectoryPath = Path.GetDirectoryName(this.FilePath);
            this.CheckNeededRights();
        }

        public static FileAccessRightsSession<AccessInfo> New<Impersonator>(string FilePath, bool EnsureDirectory, bool allowOutOfApplicationScopePathes = false, UndoActions UndoActions = null)
                where Impersonator : OfficeKit.Remoting.Helpers.ImpersonatedIO.ImpersonatorBase, new()
        {
            var me = new FileAccessRightsSession<AccessInfo>(FilePath);
            if (EnsureDirectory)
            {
                me.CreatedPaths = new List<string>();
                // The undo step and the rights grant happen only when EnsureDirectoryExists
                // reports success; otherwise the session keeps the flags from construction.
                if (OfficeKitHelpers<Impersonator>.EnsureDirectoryExists(me.DirectoryPath, allowOutOfApplicationScopePathes, me.CreatedPaths))
                {
                    if (UndoActions != null && me.CreatedPaths != null && me.CreatedPaths.Count > 0)
                    {
                        UndoActions.Push(() =>
                        {
                            // Runs at undo time over the captured list; the Exists check skips
                            // entries already gone, such as a child removed together with its
                            // parent by the recursive delete.
                            foreach (var Path in me.CreatedPaths)
                            {
                                if (Directory<Impersonator>.Exists(Path))
                                {
                                    Directory<Impersonator>.Delete(Path, true);
                                }
                            }
                        });
                    }

                    // An empty list still calls SetNeededRights, which then only rechecks the
                    // directory and the file.
                    me.SetNeededRights(me.CreatedPaths.ToArray());
                }
            }
            return me;
        }

        /// <summary>
        /// Flags are only raised here (|=), so a missing path stays flagged until a setter clears
        /// it.
        /// </summary>
        private void CheckNeededRights()
        {
            this.needsDirectoryRights |= this.MissingDirectory();
            this.needsFileRights |= this.MissingFile();
        }

        /// <summary>
        /// These return true when the path does not exist, as the AccessInfo checks report it.
        /// </summary>
        private bool MissingDirectory() => StaticCache<AccessInfoBase, AccessInfo>.GetValue(() => new AccessInfo()).CheckDirectory(this.DirectoryPath);
        private bool MissingFile() => MissingFile(this.FilePath);
        private static bool MissingFile(string FilePath) => StaticCache<AccessInfoBase, AccessInfo>.GetValue(() => new AccessInfo()).CheckFile(FilePath);

        public void SetFileRigths()
        {
            StaticCache<AccessInfoBase, AccessInfo>.GetValue(() => new AccessInfo()).SetFileRights(this.FilePath);
            this.needsFileRights = false;
        }

        public void SetNeededRights(string[] CreatedDirectories = null)
        {
            if (CreatedDirectories != null)
            {
                var RightsChecker = StaticCache<AccessInfoBase, AccessInfo>.GetValue(() => new AccessInfo());

                foreach (var Directory in CreatedDirectories)
                    RightsChecker.SetDirectoryRights(Directory);

                // Rights were just set on every created directory, so the session directory needs
                // no second pass if it is among them; the match is an exact string comparison.
                this.needsDirectoryRights &= !CreatedDirectories.Contains(this.DirectoryPath);
            }
            // A directory flagged as missing that exists now gets its rights once, and then its
            // flag is dropped.
            if (this.needsDirectoryRights && !this.MissingDirectory())
            {
                StaticCache<AccessInfoBase, AccessInfo>.GetValue(() => new AccessInfo()).SetDirectoryRights(this.DirectoryPath);
                this.needsDirectoryRights = false;
            }
            if (this.needsFileRights && !this.MissingFile())
            {
                this.SetFileRigths();
            }
            // Re-evaluates, so anything still absent stays flagged for a later call, such as the
            // one made on dispose.
            this.CheckNeededRights();
        }

        public void SetFromBackupFileRights(string file)
        {
            if (file != null && !MissingFile(file))
            {
                StaticCache<AccessInfoBase, AccessInfo>.GetValue(() => new AccessInfo()).SetFileRights(this.FilePath);
            }
        }

        void IDisposable.Dispose()
        {
            SetNeededRights(null);
        }

    }

    public abstract class AccessInfoBase
    {
        internal abstract void SetFileRights(string path);
        internal abstract void SetDirectoryRights(string path);
        internal abstract bool EnsureDirectoryExists(string path, bool allowOutOfScopePaths = false);
        internal abstract bool CheckDirectory(string path);
        internal abstract bool CheckFile(string path);

        /// <summary>
        /// The internal constructor limits derivation to code that can see internal members.
        /// </summary>
        internal AccessInfoBase() { }
    }

    public class AccessInfo<FileRights, DirectoryRights> : AccessInfoBase
                where FileRights : RightsCollectionBase, new()
                where DirectoryRights : RightsCollectionBase, new()
    {
        private FileRights FileRightsCollection;
        private DirectoryRights DirectoryRightsCollection;

        public AccessInfo()
        {
            this.FileRightsCollection = StaticCache<RightsCollectionBase, FileRights>.GetValue(() => new FileRights());
            this.DirectoryRightsCollection = StaticCache<RightsCollectionBase, DirectoryRights>.GetValue(() => new DirectoryRights());
        }

        internal override void SetFileRights(string path) => this.FileRightsCollection.AddFileSecurity(path);
        internal override void SetDirectoryRights(string path) => this.DirectoryRightsCollection.AddDirectorySecurity(path);

        /// <summary>
        /// Returns true when the directory is absent; when the collection's i is set, the check
        /// runs through its Impersonate call.
        /// </summary>
        internal override bool CheckDirectory(string path)
        {
            if (this.DirectoryRightsCollection.i != null)
                return this.DirectoryRightsCollection.i.Impersonate(() => !System.IO.Directory.Exists(path));

            return !System.IO.Directory.Exists(path);
        }
        internal override bool CheckFile(string path)
        {
            if (this.FileRightsCollection.i != null)
                return this.FileRightsCollection.i.Impersonate(() => !System.IO.File.Exists(path));

            return !System.IO.File.Exists(path);
        }

        internal override bool EnsureDirectoryExists(string path, bool allowOutOfScopePaths = false) => this.DirectoryRightsCollection.EnsureDirectoryExists(path, allowOutOfScopePaths);
    }

    /// <summary>
    /// One rights type serves for both files and directories.
    /// </summary>
    public sealed class AccessInfo<AccessRights> : AccessInfo<AccessRights, AccessRights>
                where AccessRights : RightsCollectionBase, new()
    {
        public AccessInfo() : base() { }
    }
}
