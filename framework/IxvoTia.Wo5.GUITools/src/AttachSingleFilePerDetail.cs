/*
 * Finds, creates, renames and relocates one attachment folder per detail record. The folder is
 * named "LfNr {n} ID {key}" for a stored record and "Temp_{guid}" for one not yet saved. GetFiles
 * looks the folder up, deletes empty ones it meets, and caches each key's outcome in FolderNames.
 * NewVerknuepfteDatei reads that cache to decide whether the folder must be created before a file
 * is copied in. RenameDetailFolder turns a temp folder into the permanent one. When a folder turns
 * up under another subfolder of StaticDirNameRoot, RootDirectoryChangedTo moves it into the
 * current DirName and clears the cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;


namespace IxvoTia.Wo5.GUITools
{
    public class AttachSingleFilePerDetail : AttachedFilesHandlingBase
    {
        public AttachSingleFilePerDetail(Control Owner, string DirName, string Kennung,
            Action RefreshGuiHandler,
            Func<SecuredActions, bool> UserRightHandler
            )
            : base(Owner, DirName, Kennung, null, RefreshGuiHandler, UserRightHandler)
        {
            // The static root starts out equal to DirName, so until SetStaticDirNameRoot changes
            // it, GetFiles searches only the top level of the current root.
            StaticDirNameRoot = DirName;
        }

        /// <summary>
        /// Ancestor of DirName from which detail folders are searched when DirName itself is a
        /// subfolder; DirName may change later through RootDirectoryChangedTo, while this value
        /// only changes through SetStaticDirNameRoot.
        /// </summary>
        private string StaticDirNameRoot;

        /// <summary>
        /// Accepts Root only when DirName starts with it and reports whether it did: with DirName
        /// "Docs/Sub" the root "Docs" is taken and true returned, while "Other" keeps the old value
        /// and returns false.
        /// </summary>
        public bool SetStaticDirNameRoot(string Root)
        {
            if (DirName.StartsWith(Root))
            {
                StaticDirNameRoot = Root;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cuts the extra part of DirName off the end of the full path: with DirName "Docs/Sub" (8
        /// characters) and static root "Docs" (4), the last 4 characters of GetFullPath("") are
        /// removed, which yields the static folder when the full path ends with DirName.
        /// </summary>
        public string GetStaticFolderPath()
        {
            string fullPath = GetFullPath("");
            int lengthDifference = DirName.Length - StaticDirNameRoot.Length;
            return fullPath.Substring(0, fullPath.Length - lengthDifference);
        }

        string patternTempDirectory = "Temp_{0}";
        string patternFilesDirectory = "LfNr {0} ID {1}";
        string patternFileNames = "*.*";
        /// <summary>
        /// Cache per formatted key: Item1 true means Item2 is the full path of a folder known to
        /// hold files; false means Item2 is only a folder name, resolved with GetFullPath, whose
        /// folder may not exist yet.
        /// </summary>
        Dictionary<string, Tuple<bool, string>> FolderNames = new Dictionary<string, Tuple<bool, string>>();


        /// <summary>
        /// For example LfdNr "3" and key "0007" give "LfNr 3 ID 0007"; passing "*" as LfdNr gives a
        /// search pattern that matches the key under any LfdNr.
        /// </summary>
        public string GetFolderName(string LfdNr, string Key)
        {
            return String.Format(patternFilesDirectory, LfdNr, Key);
        }

        public string GetTempFolderName(string Key)
        {
            return String.Format(patternTempDirectory, Key);
        }

        public string[] GetFiles(int PrimaryKey, string LfdNr)
        {
            string formatted_Key = GetFormattedKey(PrimaryKey);

            // The wildcard pattern lets the search find this record's folder even when it was
            // created under a different LfdNr; GetFiles then renames it to dirName.
            string pattern = GetFolderName("*", formatted_Key);
            string dirName = GetFolderName(LfdNr, formatted_Key);

            return GetFiles(formatted_Key, pattern, dirName);
        }

        public string[] GetFiles(Guid TempKey)
        {
            // For temp keys the pattern has no wildcard and equals the wanted folder name, so the
            // search can only match that exact folder.
            string pattern = String.Format(patternTempDirectory, TempKey);
            string formatted_Key = GetFormattedKey(TempKey);

            return GetFiles(formatted_Key, pattern, pattern);
        }

        /// <summary>
        /// Returns the file list of Key's folder, using the cache first and searching the disk only
        /// for keys not yet cached; afterwards Key is cached either as a folder holding files or as
        /// the name a new folder should get.
        /// </summary>
        private string[] GetFiles(string Key, string pattern, string dirName)
        {
            Tuple<bool, string> folderInfo;

            if (FolderNames.TryGetValue(Key, out folderInfo))
            {
                // Folder not yet known to exist: resolve the cached name against the current root
                // and check the disk, since a file may have been added since the entry was cached.
                if (!folderInfo.Item1)
                {
                    if (!pathRootExists)
                        return new string[0];

                    string folderName = GetFullPath(folderInfo.Item2);

                    if (ImpersonatedIO.Directory<OFUser>.Exists(folderName))
                    {
                        var files = ImpersonatedIO.Directory<OFUser>.GetFiles(folderName, patternFileNames);
                        // An existing but empty folder is removed with admin rights and the entry
                        // stays false; a failing delete is ignored and the folder is simply
                        // reported as empty.
                        if (files == null || files.Length == 0)
                        {
                            try
                            {
                                ImpersonatedIO.Directory<OFAdmin>.Delete(folderName);
                            }
                            catch { }
                        }
                        else
                        {
                            // Once files are found the entry is upgraded to the full path, so
                            // later calls list it directly without the existence check.
                            FolderNames[Key] = new Tuple<bool, string>(true, folderName);
                        }

                        return files;
                    }

                    return new string[0];
                }

                // Folder known to hold files: list it by its full path; if it has become empty it
                // is deleted and the entry falls back to the bare folder name, so the next new
                // file recreates it.
                var filesEx = ImpersonatedIO.Directory<OFUser>.GetFiles(folderInfo.Item2, patternFileNames);
                if (filesEx == null || filesEx.Length == 0)
                {
                    try
                    {
                        ImpersonatedIO.Directory<OFAdmin>.Delete(folderInfo.Item2);
                        FolderNames[Key] = new Tuple<bool, string>(false, Path.GetFileName(folderInfo.Item2));
                    }
                    catch { }
                }
                return filesEx;
            }

            string Root = EnsurePathRoot(false);
            SearchOption searchOption = SearchOption.TopDirectoryOnly;
            // When DirName is a subfolder of the static root, the search starts at the static root
            // and covers all subdirectories, so a folder filed under a sibling subfolder is found
            // too.
            bool changeRootDirNameNecessary = !StaticDirNameRoot.Equals(DirName);
            if (changeRootDirNameNecessary)
            {
                Root = Root.Replace(DirName, StaticDirNameRoot);
                searchOption = SearchOption.AllDirectories;
            }

            if (ImpersonatedIO.Directory<OFUser>.Exists(Root))
            {
                var directories = ImpersonatedIO.Directory<OFUser>.GetDirectories(Root, pattern, searchOption);
                if (directories.Length > 0)
                {
                    // Each match keeps its path, its parent folder and its file list; the list is
                    // taken once here and reused below.
                    var Result = directories.Select(path => new
                    {
                        path = path,
                        root = Path.GetDirectoryName(path),
                        files = ImpersonatedIO.Directory<OFUser>.GetFiles(path, patternFileNames)
                    }).ToArray();

                    // Empty matching folders are deleted; delete failures are ignored and such
                    // folders are left out of the result either way.
                    foreach (var result in Result.Where(a => a.files == null || a.files.Length == 0))
                    {
                        try
                        {
                            ImpersonatedIO.Directory<OFAdmin>.Delete(result.path);
                        }
                        catch { }
                    }

                    var Result2 = Result.Where(a => a.files != null && a.files.Length > 0);


                    // Prefer the folder whose name equals dirName, ignoring case; otherwise take
                    // the first non-empty match, e.g. "LfNr 2 ID 0007" when "LfNr 3 ID 0007" is
                    // wanted.
                    var matchingFileset = Result2.FirstOrDefault(a => Path.GetFileName(a.path).Equals(dirName,
                                                                                   StringComparison.InvariantCultureIgnoreCase));
                    var fileset = matchingFileset;

                    if (fileset == null)
                    {
                        fileset = Result2.FirstOrDefault();
                    }

                    if (fileset != null)
                    {
                        string[] files = fileset.files;
                        // Does nothing unless the search ran from the static root.
                        Action<string> ChangeRootDirName = (path) => { };

                        if (changeRootDirNameNecessary)
                        {
                            // If the match's parent differs from the current full path, DirName is
                            // pointed at that parent and RootDirectoryChangedTo is called with the
                            // previous DirName. That moves the content under the new DirName's
                            // full path into the previous location, restores DirName and clears
                            // FolderNames.
                            ChangeRootDirName = (path) =>
                            {
                                string FullPath = GetFullPath("").Replace('/', '\\');

                                if (!FullPath.Equals(path.Replace('/', '\\')))
                                {
                                    var removeRoot = FullPath.Replace(DirName.Replace('/', '\\'), "");
                                    var oldDirName = DirName;
                                    // removeRoot is the full path with DirName's text taken out;
                                    // stripping it from the parent path leaves the parent relative
                                    // to the same base, with separators turned back into the
                                    // platform's own.
                                    DirName = path.Replace('/', '\\').Replace(removeRoot, "").Replace('\\', Path.DirectorySeparatorChar);
                                    pathRootExists = true;
                                    RootDirectoryChangedTo(oldDirName);
                                }
                            };
                        }

                        // No exact match: the chosen folder is renamed to dirName within its own
                        // parent so later lookups find it by name.
                        if (matchingFileset == null)
                        {
                            // renameDir
                            try
                            {
                                var newDirName = Path.Combine(Path.GetDirectoryName(fileset.path), dirName);
                                ImpersonatedIO.Directory<OFAdmin>.Move(fileset.path, newDirName);
                                // The rename succeeds and the renamed folder's listing is
                                // taken. ChangeRootDirName still runs in the finally block.
                                FolderNames[Key] = new Tuple<bool, string>(true, newDirName);

                                files = ImpersonatedIO.Directory<OFUser>.GetFiles(newDirName, patternFileNames);
                            }
                            catch
                            {
                                // If the rename fails, the folder is still used under its old
                                // name.
                                FolderNames[Key] = new Tuple<bool, string>(true, fileset.path);
                            }
                            finally
                            {
                                // A root relocation triggered here clears FolderNames, including
                                // the entry just written, and the check below detects that.
                                ChangeRootDirName(fileset.root);
                            }
                        }
                        else
                        {
                            FolderNames[Key] = new Tuple<bool, string>(true, fileset.path);
                            ChangeRootDirName(fileset.root);
                        }

                        // The contents were moved to another root, so the listing is taken again.
                        if (!FolderNames.ContainsKey(Key))
                            return GetFiles(Key, pattern, dirName);

                        // Otherwise the listing taken during the search, or after the rename, is
                        // current.
                        return files;
                    }
                }
            }

            // Nothing with files was found: the wanted name is cached as not existing, so
            // _NewVerknuepfteDatei creates a folder of exactly that name.
            FolderNames[Key] = new Tuple<bool, string>(false, dirName);
            return new string[0];
        }

        /// <summary>
        /// LfdNr only matters for a key that is not cached yet; a cached folder is reused under
        /// whatever name it has.
        /// </summary>
        public string NewVerknuepfteDatei(int PrimaryKey, string LfdNr)
        {
            string formatted_Key = GetFormattedKey(PrimaryKey);

            return _NewVerknuepfteDatei(formatted_Key, () => GetFolderName(LfdNr, formatted_Key));
        }

        public string NewVerknuepfteDatei(Guid TempKey)
        {
            string formatted_Key = GetFormattedKey(TempKey);

            return _NewVerknuepfteDatei(formatted_Key, () => GetTempFolderName(formatted_Key));
        }

        /// <summary>
        /// On first use the key is cached as not existing under the name from createFolderName; a
        /// folder known to exist gets the file copied straight in, otherwise EnsureFolderCopyFile
        /// creates the folder first.
        /// </summary>
        private string _NewVerknuepfteDatei(string Key, Func<string> createFolderName)
        {
            Tuple<bool, string> folderInfo;

            if (!FolderNames.TryGetValue(Key, out folderInfo))
            {
                string folderName = createFolderName();
                folderInfo = new Tuple<bool, string>(false, folderName);
                FolderNames[Key] = folderInfo;
            }

            return NewVerknuepfteDatei(folderInfo.Item2,
                folderInfo.Item1 ? (Func<string, string, Tuple<bool, string>>)CopyFile :
                            EnsureFolderCopyFile);
        }

        /// <summary>
        /// Creates the folder without cancellation before copying, for keys whose folder the cache
        /// does not mark as existing.
        /// </summary>
        private Tuple<bool, string> EnsureFolderCopyFile(string path, string filename)
        {
            ensure_path_VerknuepfteDateien_Detail_exists(path, System.Threading.CancellationToken.None);
            return CopyFile(path, filename);
        }


        public string GetFormattedKey(int PrimaryKey)
        {
            // Pads to at least four digits: 7 gives "0007", while 12345 stays "12345".
            return PrimaryKey.ToString().PadLeft(4, '0');
        }

        public string GetFormattedKey(Guid TempKey)
        {
            return TempKey.ToString();
        }

        /// <summary>
        /// Moves the temp folder to the permanent name when both keys are given, or, with only a
        /// new key, renames the permanent folder to match a changed LfdNr. Returns false only when
        /// isTemp is set; missing keys or missing files leave the disk unchanged and still return
        /// true.
        /// </summary>
        public bool RenameDetailFolder(Guid? oldkey, int? newkey, string LfdNr, bool isTemp)
        {
            if (isTemp)
                return false;

            if (oldkey.HasValue && newkey.HasValue)
            {
                string oldformatted = GetFormattedKey(oldkey.Value);
                string newformatted = GetFormattedKey(newkey.Value);

                // Both listings also refresh the cache entries for the two keys.
                string[] newfiles = GetFiles(newkey.Value, LfdNr);

                bool newexists = (newfiles != null && newfiles.Length != 0);

                string[] oldfiles = GetFiles(oldkey.Value);

                bool oldexists = (oldfiles != null && oldfiles.Length != 0);

                // An empty temp folder's cache entry is dropped so the key leaves no stale name
                // behind.
                if (!oldexists)
                    FolderNames.Remove(oldformatted);

                // Files under both keys cannot be merged, so this throws.
                if ((oldexists && newexists))
                    throw new Exception("Inconsistend File Structure");


                if (oldexists)
                {
                    // With admin rights, an existing target folder, which holds no files at this
                    // point since newexists is false, is removed. The folder of the first old file
                    // is moved to the target name, and the cache switches from the old key to the
                    // new full path.
                    ImpersonatedIOExtensions.InvokeAs<OFAdmin>(() =>
                    {
                        string newFolderName = GetFolderName(LfdNr, newformatted);
                        string newDirectoryPath = GetFullPath(newFolderName);

                        if (Directory.Exists(newDirectoryPath))
                            Directory.Delete(newDirectoryPath);

                        var oldDirectoryPath = Path.GetDirectoryName(oldfiles[0]);
                        Directory.Move(oldDirectoryPath, newDirectoryPath);

                        FolderNames.Remove(oldformatted);
                        FolderNames[newformatted] = new Tuple<bool, string>(true, newDirectoryPath);
                    });

                    return true;
                }
            }
            else if (newkey.HasValue)
            {
                Tuple<bool, string> newfolderinfo;

                string newformatted = GetFormattedKey(newkey.Value);

                // Only a cached folder known to hold files is renamed, e.g. "LfNr 2 ID 0007"
                // becomes "LfNr 3 ID 0007" after the LfdNr changes. The rename is skipped when the
                // name already matches, ignoring case, and it throws when another folder already
                // has the new name.
                if (FolderNames.TryGetValue(newformatted, out newfolderinfo))
                {
                    if (newfolderinfo.Item1)
                    {
                        ImpersonatedIOExtensions.InvokeAs<OFAdmin>(() =>
                        {
                            if (Directory.Exists(newfolderinfo.Item2))
                            {
                                var Root = Path.GetDirectoryName(newfolderinfo.Item2);
                                var fn = Path.GetFileName(newfolderinfo.Item2);

                                var newFolderName = GetFolderName(LfdNr, newformatted);
                                var newDirectoryPath = Path.Combine(Root, newFolderName);


                                if (!fn.Equals(newFolderName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (Directory.Exists(newDirectoryPath))
                                        throw new Exception("Inconsistend File Structure");
                                    Directory.Move(newfolderinfo.Item2, newDirectoryPath);
                                }
                            }
                        });
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Moves everything under the current DirName's full path to the same path with DirName's
        /// text replaced by folderName. It then adopts folderName as DirName, clears the cache and
        /// refreshes the GUI; when the source does not exist, only these last steps run.
        /// </summary>
        public void RootDirectoryChangedTo(string folderName)
        {
            string fullPath = GetFullPath("");
            string changedFullPath = fullPath.Replace(DirName, folderName);

            if (ImpersonatedIO.Directory<OFAdmin>.Exists(fullPath))
            {
                Action<string, string> recursiveCopyCall = (oldpath, newpath) => { };

                // Target exists: merge recursively with admin rights. A subfolder missing in the
                // target is moved whole, one present in both is merged the same way, and files
                // replace equally named ones in the target.
                if (ImpersonatedIO.Directory<OFAdmin>.Exists(changedFullPath))
                {
                    recursiveCopyCall = (oldpath, newp) =>
                    {
                        foreach (var directorypath in Directory.GetDirectories(oldpath))
                        {
                            var newDir = Path.Combine(newp, Path.GetFileName(directorypath));
                            if (!Directory.Exists(newDir))
                            {
                                Directory.Move(directorypath, newDir);
                            }
                            else
                            {
                                recursiveCopyCall(directorypath, newDir);
                            }
                        }

                        foreach (string filepath in Directory.GetFiles(oldpath))
                        {
                            string newfile = Path.Combine(newp, Path.GetFileName(filepath));
                            if (File.Exists(newfile))
                                File.Delete(newfile);
                            File.Move(filepath, newfile);
                        }
                    };
                    ImpersonatedIOExtensions.InvokeAs<OFAdmin>(() =>
                    {
                        recursiveCopyCall(fullPath, changedFullPath);
                    });
                }
                else
                {
                    // Target missing: create its parent chain, give each newly created folder the
                    // attachment security settings, move the whole folder, and delete the old
                    // parent if it is left empty.
                    string changedPathRoot = Path.GetDirectoryName(changedFullPath);

                    List<string> createFolderPath = new List<string>();

                    if (OfficeKitHelpers<OFUser>.EnsureDirectoryExists(changedPathRoot, true, createFolderPath))
                    {
                        foreach (string path in createFolderPath)
                        {
                            OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<AttachedFilesRights>(path);
                        }
                    }
                    ImpersonatedIO.Directory<OFAdmin>.Move(fullPath, changedFullPath);

                    var parent = Path.GetDirectoryName(fullPath);
                    // FirstOrDefault is null only when the parent has no files or folders left.
                    if (ImpersonatedIO.Directory<OFAdmin>.EnumerateFileSystemEntries(parent).FirstOrDefault() == null)
                    {
                        ImpersonatedIO.Directory<OFAdmin>.Delete(parent);
                    }

                }
            }
            DirName = folderName;
            FolderNames.Clear();
            RefreshGUI();
        }
    }
}
