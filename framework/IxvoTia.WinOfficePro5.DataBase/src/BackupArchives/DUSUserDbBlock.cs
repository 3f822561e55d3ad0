/*
 * Archive block for the user database. Created blocks always use the fixed UserBlockKey as their
 * name, and read blocks are rebuilt from their zip entry. Persist writes the block with the user
 * info document.
 */
using System;
using System.IO.Compression;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Block der Benutzerdatenbank: benutzer.xml, backup.xml und die gemeinsamen Dateien.
    /// </summary>
    public class DUSUserDbBlock : DUSArchiveBlockContainer<UserDbInfo>
    {
        public static DUSUserDbBlock Create(UserDbInfo Info, DUSArchiveBlock BackupInfoBlock)
        {
            return new DUSUserDbBlock(Info, BackupInfoBlock);
        }

        /// <summary>
        /// The block name is always UserBlockKey, never taken from Info.
        /// </summary>
        private DUSUserDbBlock(UserDbInfo Info, DUSArchiveBlock BackupInfoBlock)
            : base(Info, BackupInfoBlock, UserBlockKey) { }

        public DUSUserDbBlock(DUSArchiveBlock BackupInfoBlock, ZipArchiveEntry entry)
            : base(BackupInfoBlock, entry) { }

        public bool Persist(ZipArchive Archive, Action JobItemDone)
        {
            // Same persistence path as the Mandant block, but with the user info document name.
            return Persist(DUSArchive.BenutzerInfo, Folder, Archive, JobItemDone);
        }
    }
}
