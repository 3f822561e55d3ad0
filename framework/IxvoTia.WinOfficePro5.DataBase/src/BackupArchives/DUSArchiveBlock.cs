/*
 * DUSArchiveBlock is the block that carries a BackupInfo; it is either built in memory through
 * Create or deserialized from a backup.xml entry.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System.IO.Compression;
using System.Xml.Serialization;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    public class DUSArchiveBlock : DUSArchiveBlockBase<BackupInfo>
    {
        public static DUSArchiveBlock Create(BackupInfo info)
        {
            return new DUSArchiveBlock(info);
        }

        private DUSArchiveBlock(BackupInfo info) : base(info) { }

        public DUSArchiveBlock(ZipArchiveEntry entry) : base(entry) { }

        /// <summary>
        /// Returning null replaces the base UserBlockKey, which Persist passes to WriteFile2Zip as
        /// the block's MandantName.
        /// </summary>
        public override string MandantName
        {
            get { return null; ; }
        }
    }

    /// <summary>
    /// XmlSerializer writes this as backup.xml, so it needs public settable properties.
    /// </summary>
    public class BackupInfo
    {
        public System.DateTime Creation { get; set; }
        public string CreatorName { get; set; }
        public int CreatorID { get; set; }
        public string SourceInfo { get; set; }
        public DataType DataInfoTyp { get; set; }
        public string Remarks { get; set; }
    }
}
