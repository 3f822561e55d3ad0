/*
 * Provides the shared machinery for archive blocks: each block has an XML info object of type
 * XmlInfoType, a folder inside the zip, and a list of file entries. A block is either built in
 * memory, with Info supplied and files added through AddEntry, or read from a zip entry, where
 * Info is deserialized and the entries are all zip entries under that entry's folder. Persist
 * writes the info file under BlockName, then each entry, then records the block name and sets
 * Archiv, which freezes the block. DUSArchiveBlockContainer writes a BackupInfo block as
 * backup.xml into the same folder after its own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace IxvoTia.WinOfficePro5.DataBase.BackupArchives
{
    /// <summary>
    /// The static Persist exists because C# allows a derived generic class to call the protected
    /// Persist only on instances of its own type; routing through this base lets a container
    /// persist its DUSArchiveBlock.
    /// </summary>
    public class DUSArchiveBlockBase
    {
        public string Folder { get; protected set; }
        public string DateiName { get; protected set; }
        public ZipArchive Archiv { get; protected set; }

        protected virtual bool Persist(string InfoFileName, string BlockName, ZipArchive Archive, Action JobItemDoneCallback)
        {
            return false;
        }

        protected static bool Persist(DUSArchiveBlockBase Block, string InfoFileName, string BlockName, ZipArchive Archive, Action JobItemDoneCallback)
        {
            return Block.Persist(InfoFileName, BlockName, Archive, JobItemDoneCallback);
        }
    }

    public class DUSArchiveBlockBase<XmlInfoType> : DUSArchiveBlockBase, IDUSArchiveBlockContainer where XmlInfoType : class
    {

        #region Block Data Information

        protected DUSArchiveBlockBase(XmlInfoType Info)
        {
            this.Info = Info;
        }

        /// <summary>
        /// Setting Archiv here makes a read block count as persisted at once. The info entry itself
        /// also matches BlockentriesQuery and is filtered out by name in BlockEntries.
        /// </summary>
        protected DUSArchiveBlockBase(ZipArchiveEntry entry)
        {
            {
                Archiv = entry.Archive;
                using (Stream s = entry.Open())
                {
                    XmlSerializer ser = new XmlSerializer(typeof(XmlInfoType));
                    Info = ser.Deserialize(s) as XmlInfoType;
                }
                // Folder is the lowercased directory of the info entry. It is used both for the
                // prefix match below and, in DUSArchive, to locate the matching benutzer.xml or
                // mandant.xml.
                Folder = Path.GetDirectoryName(entry.FullName).ToLower();
                string EntryStart = Folder + "\\";
                BlockentriesQuery = Archiv.Entries.Where(
                        e => GetDirectoryFromFullName(e.FullName).StartsWith(EntryStart)
                    );
            }
        }

        /// <summary>
        /// The trailing backslash makes the prefix test stop at folder boundaries: for Folder "m1",
        /// "m1\data\" matches but "m10\" does not.
        /// </summary>
        private static string GetDirectoryFromFullName(string FullName)
        {
            return Path.GetDirectoryName(FullName).ToLower() +"\\";
        }

        protected IEnumerable<ZipArchiveEntry> BlockentriesQuery { get; private set; }
        #endregion

        public XmlInfoType Info { get; private set; }

        public bool IsPersisted { get { return Archiv != null;  } }

        /// <summary>
        /// An already persisted block refuses the write if it came from reading, where the list of
        /// written block names is empty, or if it was already written under this BlockName. A block
        /// written under another name is written again, so one BackupInfo block shared by several
        /// containers lands in each folder. The callback fires once per file entry, not for the
        /// info file.
        /// </summary>
        protected override bool Persist(string InfoFileName, string BlockName, ZipArchive Archive, Action JobItemDone)
        {
            if (IsPersisted)
                if (PersistedToBlocks.Count == 0 ||
                    PersistedToBlocks.Contains(BlockName)) // Block bereits gepersisted
                    return false;

            using (var s = Archive.CreateEntry(Path.Combine(BlockName, InfoFileName)).Open())
            {
                var ser = new XmlSerializer(typeof(XmlInfoType));
                ser.Serialize(s, Info);
            }

            foreach (var item in BlockEntries)
            {
                item.WriteFile2Zip(Folder, MandantName, Archive, (name, MandantName) => TestAllowWrite2Archive(name, MandantName, item));
                JobItemDone();
            }
            if (!PersistedToBlocks.Contains(BlockName))
                PersistedToBlocks.Add(BlockName);
            Archiv = Archive;
            return true;
        }

        private bool TestAllowWrite2Archive(string name, string MandantName, DUSArchiveEntry item)
        {
            return true;
        }

        /// <summary>
        /// A read block builds its entry list once from the query, skipping the three info files by
        /// exact name. An in-memory block starts with an empty list, and since Persist reads this
        /// before setting Archiv, its list is always set and the null query is never used. A new
        /// array is returned each time, so callers cannot change the list.
        /// </summary>
        public DUSArchiveEntry[] BlockEntries
        {
            get
            {
                if (IsPersisted)
                {
                    if (entries == null)
                        entries = BlockentriesQuery.Where(e => 
                            {
                                string name = e.Name;
                                switch (name)
                                {
                                    case "benutzer.xml":
                                    case "backup.xml":
                                    case "mandant.xml":
                                        return false;
                                    default:
                                        return true;
                                }
                            })
                                .Select(e => new DUSArchiveEntry(e, this))
                                .ToList();
                }
                else
                    if (entries == null)
                    entries = new List<DUSArchiveEntry>();

                return entries.ToArray();
            }
        }

        /// <summary>
        /// Duplicates are not checked, and the entry object is created even when the call then
        /// returns false.
        /// </summary>
        public bool AddEntry(string FileName, GetFileStreamCallback GetStream = null)
        {
            var de = new DUSArchiveEntry(FileName, GetStream, this);
            if (IsPersisted)
                return false;
            if (entries == null)
                entries = new List<DUSArchiveEntry>();
            entries.Add(de);
            return true;
        }

        /// <summary>
        /// Only the first entry whose FilePath equals FileName is removed; false if the block is
        /// persisted, has no list yet, or has no match.
        /// </summary>
        public bool RemoveEntry(string FileName)
        {
            if (IsPersisted)
                return false;
            if (entries == null)
                return false;
            var entry = entries.Where(e => e.FilePath == FileName).FirstOrDefault();
            if (entry == null)
                return false;
            return entries.Remove(entry);
        }

        private List<DUSArchiveEntry> entries;
        public const string UserBlockKey = "__DUS_USERDB__";

        public virtual string MandantName
        {
            get { return UserBlockKey; }
        }

        /// <summary>
        /// Names of the blocks this object has been written into; it is empty for a block read from
        /// a zip.
        /// </summary>
        private List<string> PersistedToBlocks = new List<string>();

        private Regex _StartsWithBlockFolder;
        /// <summary>
        /// Built once on first use from the current Folder and then cached; for Folder "m1" the
        /// pattern is "^m1(\\|/)", case-insensitive.
        /// </summary>
        public Regex StartsWithBlockFolder
        {
            get
            {
                if (_StartsWithBlockFolder == null)
                    this._StartsWithBlockFolder = new Regex("^" + Regex.Escape(Folder) + @"(\\|/)", RegexOptions.IgnoreCase);
                return _StartsWithBlockFolder;
            }
        }
    }

    public class DUSArchiveBlockContainer<XmlInfoType> : DUSArchiveBlockBase<XmlInfoType> where XmlInfoType : class
    {
        #region Creation

        /// <summary>
        /// For an in-memory block, the folder is the lowercased BlockName.
        /// </summary>
        protected DUSArchiveBlockContainer(XmlInfoType Info, DUSArchiveBlock mb, string BlockName) : base(Info)
        {
            BackupInfoBlock = mb;
            Folder = BlockName.ToLower();
        }
        #endregion

        #region Reading

        protected DUSArchiveBlockContainer(DUSArchiveBlock mb, ZipArchiveEntry entry) : base(entry)
        {
            BackupInfoBlock = mb;
        }

        #endregion

        #region internal housekeeping data
        private DUSArchiveBlock BackupInfoBlock { get; set; }

        public BackupInfo BackupInfo { get { return this.BackupInfoBlock.Info; } }
        #endregion

        /// <summary>
        /// The BackupInfo block is written as backup.xml into the same BlockName, and only if this
        /// block's own write succeeded.
        /// </summary>
        protected override bool Persist(string InfoFileName, string BlockName, ZipArchive Archive, Action JobItemDoneCallback)
        {
            bool persisted = base.Persist(InfoFileName, BlockName, Archive, JobItemDoneCallback);
            if (persisted)
                persisted &= DUSArchiveBlockBase.Persist(BackupInfoBlock, "backup.xml", BlockName, Archive, JobItemDoneCallback);
            return persisted;
        }
    }
}
