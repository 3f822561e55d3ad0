/*
 * Builds a new zip backup archive or reads an existing one, holding at most one UserDb block and
 * any number of Mandant blocks keyed by their MandantenName. An instance from CreateOverwrite
 * starts unpersisted, so blocks can be added or removed until Persist writes them all into a newly
 * created zip file. After that, every mutator returns false. The public constructor instead opens
 * an existing zip read-only and rebuilds the blocks: it finds each backup.xml entry and pairs it
 * with the benutzer.xml or mandant.xml in the same folder. Dispose releases the zip and its stream
 * and drops all collections and queries.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    public class DUSArchive : IDisposable
    {
        #region Definitions
        /// <summary>
        /// Entry names are lowercased before they are compared with this constant in
        /// ValidateExisting, so "Backup.XML" in a read archive also marks a block.
        /// </summary>
        public const string BlockInfo = "backup.xml";
        public const string MandantInfo = "mandant.xml";
        public const string BenutzerInfo = "benutzer.xml";

        /// <summary>
        /// Set only by Persist, which creates the output file here; on the read path ZipFile.Open
        /// owns its own stream and this stays null.
        /// </summary>
        private Stream Stream { get; set; }
        #endregion

        #region Creation
        /// <summary>
        /// A non-null archive is what makes IsPersisted true, both after a successful Persist and
        /// after opening an existing file.
        /// </summary>
        protected ZipArchive archive { get; private set; }

        /// <summary>
        /// Any existing file is deleted at once, before anything is written; the private
        /// constructor sets up the empty Mandant dictionaries.
        /// </summary>
        public static DUSArchive CreateOverwrite(string ArchiveFile)
        {
            if (File.Exists(ArchiveFile))
                File.Delete(ArchiveFile);
            return new DUSArchive() { FileName = ArchiveFile, archive = null};
        }

        public bool IsPersisted { get { return archive != null; } }

        public DUSUserDbBlock UserDb { get; private set; }

        public ReadOnlyDictionary<string, DUSMandantBlock> Mandanten { get; private set; }
        private Dictionary<string, DUSMandantBlock> MandantenIntern { get; set; }

        /// <summary>
        /// Returns false when the archive is already persisted or a block with the same
        /// MandantenName exists; the first block under a name is kept.
        /// </summary>
        public bool AddMandant(DUSMandantBlock Mandant)
        {
            if (IsPersisted)
                return false;

            if (MandantenIntern.TryGetValue(Mandant.Info.MandantenName, out _))
                return false;

            MandantenIntern.Add(Mandant.Info.MandantenName, Mandant);
            return true;
        }

        public bool RemoveMandant(DUSMandantBlock Mandant)
        {
            return RemoveMandant(Mandant.Info.MandantenName);
        }

        /// <summary>
        /// Returns false if the archive is persisted or no block has that name.
        /// </summary>
        public bool RemoveMandant(string MandantName)
        {
            if (IsPersisted)
                return false;
            return MandantenIntern.Remove(MandantName);
        }

        public bool SetUserDb(DUSUserDbBlock UserDb)
        {
            if (IsPersisted)
                return false;

            this.UserDb = UserDb;
            return true;
        }

        /// <summary>
        /// Progress is reported in per mille: with 12 counted items, the third finished entry
        /// reports 3 * 1000 / 12 = 250. The delegate is declared as null first so the lambda can
        /// lock on itself, which serializes the counter if blocks call it from several threads.
        /// </summary>
        public bool Persist(Action<int> progressFeedback = null)
        {
            if (IsPersisted)
                return false;
            int JobItemCount = GetContainedItemsCount();
            int JobItemsFinished = 0;
            Action JobItemDone = null;
            JobItemDone = () =>
                {
                    lock (JobItemDone)
                    {
                        JobItemsFinished++;
                        if (progressFeedback != null)
                            progressFeedback(JobItemsFinished * 1000 / JobItemCount);
                    }
                };
            Stream = File.Create(FileName);
            var Archive = new ZipArchive(Stream, ZipArchiveMode.Create);
            bool Success = true;
            if (UserDb != null)
                Success &= UserDb.Persist(Archive, JobItemDone);
            // The UserDb block is written first, then the Mandant blocks in dictionary order;
            // after the first failure no further block is written.
            foreach (var m in Mandanten)
                if (Success)
                    Success &= m.Value.Persist(Archive, JobItemDone);
            // On success the ZipArchive and its file stream stay open. A ZipArchive in Create mode
            // writes its central directory only when it is disposed, so the file is complete only
            // after Dispose.
            if (Success)
                archive = Archive;
            else
            {
                // On failure the partial zip is disposed, the stream closed and the file deleted,
                // and archive stays null, so the instance remains editable and Persist can be
                // called again.
                Archive.Dispose();
                archive = null;
                Stream.Close();
                Stream.Dispose();
                Stream = null;
                if (File.Exists(FileName))
                    File.Delete(FileName);
            }
            return Success;
        }

        /// <summary>
        /// Each block adds its entries plus 2 for its info files: a UserDb with 5 entries and two
        /// Mandanten with 3 each give 7 + 5 + 5 = 17.
        /// </summary>
        private int GetContainedItemsCount()
        {
            int k = 0;

            if (UserDb != null && UserDb.BlockEntries != null)
                k += UserDb.BlockEntries.Length + 2;    // +2 wegen backup.xml und benutzer.xml

            foreach (var v in Mandanten)
                if (v.Value != null && v.Value.BlockEntries != null)
                    k += v.Value.BlockEntries.Length + 2;   // +2 wegen backup.xml und mandant.xml

            return k;
        }

        /// <summary>
        /// Wraps BackupInfo in a new DUSArchiveBlock that the UserDb block writes as backup.xml;
        /// returns false if the archive is already persisted.
        /// </summary>
        public bool CreateAndSetUserDb(UserDbInfo UserDbInfo, BackupInfo BackupInfo)
        {
            var ar = DUSArchiveBlock.Create(BackupInfo);
            var userdb = DUSUserDbBlock.Create(UserDbInfo, ar);
            return SetUserDb(userdb);
        }

        /// <summary>
        /// Each Mandant gets its own BackupInfo block; the result is false if the archive is
        /// persisted or the name already exists.
        /// </summary>
        public bool CreateAndAddMandant(MandantInfo MandantInfo, BackupInfo BackupInfo)
        {
            var ar = DUSArchiveBlock.Create(BackupInfo);
            var mandant = DUSMandantBlock.Create(MandantInfo, ar, null);
            return AddMandant(mandant);
        }

        #endregion

        #region Reading
        /// <summary>
        /// Mandanten is a read-only view over MandantenIntern, so blocks added through AddMandant
        /// show up in it without copying.
        /// </summary>
        private DUSArchive()
        {
            ZipExtensionsLongPath.OptionalActivateLongPath();
            MandantenIntern = new Dictionary<string, DUSMandantBlock>();
            Mandanten = new ReadOnlyDictionary<string, DUSMandantBlock>(MandantenIntern);
        }

        /// <summary>
        /// Enumerating the queries built by ValidateExisting is what deserializes the blocks here.
        /// A second UserDb block throws InvalidDataException, and a duplicate Mandant name makes
        /// Dictionary.Add throw; both are caught below. Because archive stays set on success, a
        /// read archive is persisted and cannot be changed.
        /// </summary>
        public DUSArchive(string ArchiveFile) : this()
        {
            FileName = ArchiveFile;
            archive = ZipFile.Open(ArchiveFile, ZipArchiveMode.Read);
            // Any read failure closes the archive and the exception is rethrown.
            try
            {
                ValidateExisting();
                foreach (var UserDbBlock in userDbInfoQuery)
                {
                    if (UserDb != null)
                        throw new InvalidDataException("Es ist nur ein UserDb Block pro Archiv erlaubt!");
                    UserDb = UserDbBlock;
                }
                foreach (var MandantInfo in mandantInfoQuery)
                    MandantenIntern.Add(MandantInfo.Info.MandantenName, MandantInfo);
            }
            catch (Exception)
            {
                archive.Dispose();
                archive = null;
                throw;
            }
        }

        /// <summary>
        /// These are deferred LINQ queries over archive.Entries; each enumeration runs them again
        /// and deserializes new block objects.
        /// </summary>
        protected IEnumerable<ZipArchiveEntry>  backupXMLEntriesQuery { get; private set; }
        protected IEnumerable<DUSArchiveBlock>  blocksQuery { get; private set; }
        protected IEnumerable<DUSArchiveBlock>  mandantBlocksQuery { get; private set; }
        protected IEnumerable<DUSArchiveBlock>  userDbBlocksQuery { get; private set; }
        protected IEnumerable<DUSMandantBlock>  mandantInfoQuery { get; private set; }
        protected IEnumerable<DUSUserDbBlock>   userDbInfoQuery { get; private set; }
        public string FileName { get; set; }

        /// <summary>
        /// A block's type comes from the DataInfoTyp in its backup.xml, and its info file is looked
        /// up in the block folder. For example, "m1/backup.xml" of type MandantenDb is paired with
        /// the entry matching Path.Combine("m1", "mandant.xml"). Blocks whose info file is not
        /// found are dropped silently by the null filter.
        /// </summary>
        protected virtual void ValidateExisting()
        {
            backupXMLEntriesQuery = archive.Entries.Where(
                        a => a.Name.ToLower() == BlockInfo
                        );
            blocksQuery = backupXMLEntriesQuery.Select(
                        entry => new DUSArchiveBlock(entry)
                        );
            mandantBlocksQuery = blocksQuery.Where(
                        a => a.Info.DataInfoTyp == DataType.MandantenDb
                        );
            userDbBlocksQuery = blocksQuery.Where(
                        a => a.Info.DataInfoTyp == DataType.UserDb
                        );
            mandantInfoQuery = mandantBlocksQuery.Select(
                        bi => new
                        {
                            bi,
                            entry = archive.Entries.Where(
                                    a => MSSqlServer.AreFilePathsEqual(a.FullName, Path.Combine(bi.Folder, MandantInfo))
                                ).FirstOrDefault()
                        }
                    ).Where(a => a.entry != null)
                    .Select(a => new DUSMandantBlock(a.bi, a.entry));
            userDbInfoQuery = userDbBlocksQuery.Select(
                    bi => new
                    {
                        bi,
                        entry = archive.Entries.Where(
                                a => MSSqlServer.AreFilePathsEqual(a.FullName, Path.Combine(bi.Folder, BenutzerInfo))
                            ).FirstOrDefault()
                    }
                ).Where(a => a.entry != null)
                .Select(a => new DUSUserDbBlock(a.bi, a.entry));

        }


        #endregion

        #region IDisposable Member

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path only sets Disposed and touches no managed objects. The zip is
        /// disposed before its stream is closed, so a Create-mode archive can still write its
        /// central directory into the open stream.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (Disposed)
                return;

            if (disposing && !Disposing)
            {
                // Disposing guards against a nested Dispose call while this cleanup runs.
                Disposing = true;
                if (archive != null)
                {
                    archive.Dispose();
                    archive = null;
                }
                if (Stream != null)
                {
                    Stream.Close();
                    Stream = null;
                }
                backupXMLEntriesQuery = null;
                blocksQuery = null;
                FileName = null;
                mandantBlocksQuery = null;
                Mandanten = null;
                if (MandantenIntern != null)
                    MandantenIntern.Clear();
                MandantenIntern = null;
                mandantInfoQuery = null;
                UserDb = null;
                userDbBlocksQuery = null;
                userDbInfoQuery = null;
                Disposed = true;
                Disposing = false;
            }
            else
            {
                Disposed = true;
            }
        }

        ~DUSArchive()
        {
            Dispose(false);
        }

        public bool Disposed { get; private set; }
        public bool Disposing { get; private set; }

        #endregion
    }
}
