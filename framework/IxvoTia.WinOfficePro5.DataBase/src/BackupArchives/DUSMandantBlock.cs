/*
 * Archive block holding one Mandant's backup. Created blocks are named after the Mandant unless a
 * block name is given. Blocks read back from an archive are rebuilt from their zip entry.
 * MandantName always comes from the stored info, not from the block name. Persist writes the block
 * with the Mandant info document into its Folder.
 */
using System;
using System.IO.Compression;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// Block eines Mandanten: mandant.xml, backup.xml und die Dateien des Mandanten.
    /// </summary>
    public class DUSMandantBlock : DUSArchiveBlockContainer<MandantInfo>
    {
        /// <summary>
        /// Ohne Blocknamen heißt der Block wie der Mandant.
        /// </summary>
        public static DUSMandantBlock Create(MandantInfo Info, DUSArchiveBlock BackupInfoBlock, string BlockName = null)
        {
            // An empty or null BlockName falls back to the Mandant name; for example,
            // MandantenName "AData" gives block "AData".
            return new DUSMandantBlock(Info, BackupInfoBlock, string.IsNullOrEmpty(BlockName) ? Info.MandantenName : BlockName);
        }

        private DUSMandantBlock(MandantInfo Info, DUSArchiveBlock BackupInfoBlock, string BlockName)
            : base(Info, BackupInfoBlock, BlockName) { }

        /// <summary>
        /// Rebuilds a block from an existing archive entry when an archive is read.
        /// </summary>
        public DUSMandantBlock(DUSArchiveBlock BackupInfoBlock, ZipArchiveEntry entry)
            : base(BackupInfoBlock, entry) { }

        public override string MandantName
        {
            // Taken from Info, so it stays the Mandant name even when the block has another name.
            // Entry restore compares against this value when renaming paths for a different
            // Mandant.
            get { return Info.MandantenName; }
        }

        public bool Persist(ZipArchive Archive, Action JobItemDone)
        {
            return Persist(DUSArchive.MandantInfo, Folder, Archive, JobItemDone);
        }
    }
}
