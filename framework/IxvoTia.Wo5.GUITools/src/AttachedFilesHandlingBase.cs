/*
 * Manages files attached to a record, kept in a folder made of the shared file folder root plus
 * DirName. Each public operation first asks the user-right callback, then talks to the user
 * through dialogs, works on disk through the impersonation-typed file helpers, and calls the
 * refresh callback after a change. EnsurePathRoot resolves that folder and records in
 * pathRootExists once it exists, creating it with added directory rights when asked. Opening a
 * file copies it into a per-assembly temp folder, starts it through the shell and tracks the
 * process so the copy can be removed when it exits. SyncRoot guards the process table and the
 * one-time folder creation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools {
    public class AttachedFilesHandlingBase {
        #region Klassenkonstanten

        /// <summary>
        /// Parent window for every dialog; EnsurePathRoot also uses it to marshal its error message
        /// onto the UI thread.
        /// </summary>
        protected Control Owner;
        /// <summary>
        /// Shown in the file dialog title and in the error message about the folder.
        /// </summary>
        protected string Kennung;

        /// <summary>
        /// Defaults to a no-op so every change can call it unconditionally; the constructor
        /// replaces it only with a non-null handler.
        /// </summary>
        protected Action RefreshGUI = () => { };
        /// <summary>
        /// Defaults to allowing every action until the constructor receives a non-null handler.
        /// </summary>
        protected Func<SecuredActions, bool> CheckUserRight = (SecuredActions a) => true;

        /// <summary>
        /// Maps each started viewer process to its temp copy path; entries are added after a
        /// successful Start and removed by that process's Exited handler, both under SyncRoot.
        /// </summary>
        private Dictionary<Process, string> OpenAttachementProcesses = new Dictionary<Process, string>();
        /// <summary>
        /// Once true, EnsurePathRoot skips the root check and folder creation;
        /// ensure_path_VerknuepfteDateien_Detail_exists also sets it.
        /// </summary>
        protected bool pathRootExists = false;
        /// <summary>
        /// Composite format template with one placeholder; the constructor replaces it only when
        /// given a non-null value.
        /// </summary>
        protected string SearchPattern = "*_{0}";
        private Object SyncRoot = new Object();

        #endregion Klassenkonstanten

        #region Konstruktoren

        /// <summary>
        /// Passing null for the pattern or either callback keeps the corresponding default.
        /// </summary>
        public AttachedFilesHandlingBase(Control Owner, string DirName, string Kennung, string SearchPattern, Action RefreshGuiHandler, Func<SecuredActions, bool> UserRightHandler) {
            this.Owner = Owner;
            this.DirName = DirName;
            this.Kennung = Kennung;

            if (SearchPattern != null) this.SearchPattern = SearchPattern;
            if (RefreshGuiHandler != null) RefreshGUI = RefreshGuiHandler;
            if (UserRightHandler != null) CheckUserRight = UserRightHandler;
        }

        #endregion Konstruktoren

        #region Klassenmethoden und Events

        public string DirName { get; protected set; }

        /// <summary>
        /// Uses CopyFile as the attach step and returns the full path of the stored file, or null
        /// when nothing was stored.
        /// </summary>
        public string NewVerknuepfteDatei(string path) {
            return NewVerknuepfteDatei(path, CopyFile);
        }

        /// <summary>
        /// The target keeps only the source file name, e.g. path "R\D\A1" and fileName
        /// "C:\x\doc.pdf" give "R\D\A1\doc.pdf"; if that exists and the user answers No (the
        /// default button), nothing is copied and false is returned with the target.
        /// </summary>
        protected Tuple<bool, string> CopyFile(string path, string fileName) {
            string targetFileName = Path.Combine(path, Path.GetFileName(fileName));

            if (File<OFUser>.Exists(targetFileName)
                && MessageBox.Show("Die Datei: '" + fileName + "' wurde bereits dem ausgewählten Datensatz hinzugefügt!"
                                    + System.Environment.NewLine + System.Environment.NewLine
                                    + "Soll die bestehende Datei überschrieben werden?",
                                        "Verknüpfte Dateien", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                                        == DialogResult.No) {
                return new Tuple<bool, string>(false, targetFileName);
            }

            // Overwrite is requested because the target is either absent or the user agreed to
            // replace it.
            File<OFAdmin>.Copy<NoImpersonation>(fileName, targetFileName, true);
            RefreshGUI();

            return new Tuple<bool, string>(true, targetFileName);
        }

        /// <summary>
        /// Passes false, so folders are never created here; if the root is unresolved
        /// EnsurePathRoot returns an empty string and Path.Combine then yields relativePath
        /// unchanged.
        /// </summary>
        public string GetFullPath(string relativePath) => Path.Combine(EnsurePathRoot(false), relativePath);

        /// <summary>
        /// Lets subclasses supply their own attach step; returns null when the right is denied,
        /// path is empty, the dialog is cancelled, the root is unresolved or the attach step
        /// reports false.
        /// </summary>
        protected string NewVerknuepfteDatei(string path, Func<string, string, Tuple<bool, string>> AttachFileAction) {
            if (CheckUserRight(SecuredActions.AddFile) && !string.IsNullOrEmpty(path)) {
                using (OpenFileDialog OpenFileDialog = new OpenFileDialog()) {
                    OpenFileDialog.Title = Kennung + ": Datei für Ablage in 'Verknüpfte Dateien' auswählen.";
                    OpenFileDialog.CheckFileExists = true;
                    OpenFileDialog.DereferenceLinks = true;
                    OpenFileDialog.CheckPathExists = true;
                    OpenFileDialog.CheckFileExists = true;
                    OpenFileDialog.Multiselect = false;

                    // Only OK or Yes proceed; any other dialog result falls through to the final
                    // null.
                    switch (OpenFileDialog.ShowDialog(Owner)) {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                            // No folders are created here; an empty result means the root could
                            // not be found and the error was already shown.
                            string pfRoot = EnsurePathRoot(false);
                            if (string.IsNullOrEmpty(pfRoot)) {
                                return null;
                            }
                            string pfPathFull = Path.Combine(pfRoot, path);

                            // The attach step receives the full target folder and the selected
                            // source path.
                            Tuple<bool, string> response = AttachFileAction(pfPathFull, OpenFileDialog.FileName);

                            return response.Item1 ? response.Item2 : null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the base name changes; the directory and extension of changePath are kept.
        /// </summary>
        public void ChangeNameVerknuepfteDatei(string changePath) {
            if (CheckUserRight(SecuredActions.RenameFile)) {
                string FileExt;
                string fullPath;
                string fileNameNew;
                string fileNameNewPathFull;
                bool Continue = false;

                if (changePath != null) {
                    using (VerknuepfteDateienUmbenennen frmRename = new VerknuepfteDateienUmbenennen()) {
                        FileExt = Path.GetExtension(changePath);

                        frmRename.lblAlterNameInfo.Text = Path.GetFileNameWithoutExtension(changePath);
                        frmRename.NeuerName.Text = frmRename.lblAlterNameInfo.Text;

                        if (frmRename.ShowDialog(Owner) == DialogResult.OK) {
                            fileNameNew = frmRename.NeuerName.Text;
                            // A case-insensitive mismatch with the cleaned name means invalid
                            // characters; the rename then proceeds only if the user accepts the
                            // cleaned name.
                            fileNameNewPathFull = OfficeKitHelpers.CleanFileName(fileNameNew);

                            if (string.Compare(fileNameNew, fileNameNewPathFull, true) != 0) {
                                if (MessageBox.Show("Der von Ihnen gewählte Dateinamen enthält Zeichen, die nicht verwendet werden dürfen!"
                                                    + System.Environment.NewLine + System.Environment.NewLine
                                                    + "Soll der Dateinamen gesäubert und dann verwendet werden?",
                                                        "Verknüpfte Dateien", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                                                        == DialogResult.Yes) {
                                    fileNameNew = fileNameNewPathFull;
                                    Continue = true;
                                }
                            } else {
                                Continue = true;
                            }

                            // An empty new name passes the check above but is rejected here.
                            if (Continue && fileNameNew.Length >= 1) {
                                // For example "R\D\old.pdf" renamed to "new" becomes
                                // "R\D\new.pdf".
                                fullPath = Path.Combine(Path.GetDirectoryName(changePath), fileNameNew + FileExt);

                                // An existing file with the new name blocks the rename and only a
                                // message is shown.
                                if (File<OFUser>.Exists(fullPath)) {
                                    MessageBox.Show("Es existiert schon eine Datei mit dem gewünschten Namen. Der ursprüngliche Dateiname kann daher nicht verändert werden.",
                                                            "Verknüpfte Dateien", MessageBoxButtons.OK);
                                } else {
                                    OfficeKitHelpers<OFAdmin>.Rename(changePath, fullPath, true);
                                    RefreshGUI();
                                }
                            }
                        }
                    }
                }
            }
        }

        public void ShowVerknuepfteDatei(string showPath) {
            if (!string.IsNullOrWhiteSpace(showPath) && CheckUserRight(SecuredActions.OpenFile)) {
                // Temp root is the application data path plus a folder per assembly; directory
                // rights are added only when EnsureDirectoryExists returns true.
                string tempDir = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly));
                if (OfficeKitHelpers<NoImpersonation>.EnsureDirectoryExists(tempDir)) {
                    OfficeKitHelpers<NoImpersonation>.AddDirectorySecurity<OpenAttachmentTempDirRights>(tempDir);
                }
                // Copies for viewing go into a "Temp" subfolder.
                tempDir = Path.Combine(tempDir, "Temp");
                var tempFileName = Path.GetFileName(showPath);
                var copyTempFilePath = Path.Combine(tempDir, tempFileName);
                string showFilePath = null;

                // The copy happens inside this session, and the session's File path is used only
                // if a file exists there afterwards.
                using (var afh = FileAccessRightsSession<AccessInfo<OpenAttachmentTempDirRights>>.New<NoImpersonation>(copyTempFilePath, true, true, null)) {
                    File<NoImpersonation>.Copy<OFUser>(showPath, copyTempFilePath, true);
                    if (File<NoImpersonation>.Exists(afh.File)) {
                        showFilePath = afh.File;
                    }
                }

                // Without a readable copy no process is started.
                if (!(showFilePath is null)) {
                    try {
                        ProcessStartInfo startInfo = new ProcessStartInfo(showFilePath);
                        startInfo.UseShellExecute = true;
                        Process p = new Process();
                        p.EnableRaisingEvents = true;
                        p.StartInfo = startInfo;
                        var timeStamp = DateTime.Now;
                        // The copy is deleted only if more than one second has passed since the
                        // timestamp taken before Start; a quicker exit leaves it on disk. The
                        // handler then drops the process from the table and disposes it.
                        p.Exited += (object Sender, EventArgs args) => {
                            if (DateTime.Now.Subtract(timeStamp) > TimeSpan.FromSeconds(1) && File<NoImpersonation>.Exists(showFilePath)) {
                                File<NoImpersonation>.Delete(showFilePath);
                            }
                            lock (SyncRoot) {
                                if (this.OpenAttachementProcesses != null) {
                                    OpenAttachementProcesses.Remove(p);
                                }
                            }
                            p.Dispose();
                        };
                        // Start and Add share the lock with the Exited handler's Remove, so a
                        // process that exits at once cannot be removed before it is added. If
                        // Start returns false because no new process was started, it is disposed
                        // and not tracked.
                        lock (SyncRoot) {
                            if (p.Start()) {
                                OpenAttachementProcesses.Add(p, copyTempFilePath);
                            } else {
                                p.Dispose();
                            }
                        }

                    } catch (Exception ex) {
                        // Any failure while creating or starting the process is reported in a
                        // message box.
                        MessageBox.Show(string.Format("Anhang konnte nicht geöffnet werden:{0}{1}", System.Environment.NewLine, ex.Message), string.Format("Anhang: {1}", System.Environment.NewLine, tempFileName));
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes only when a file was actually deleted; a missing file is silently ignored.
        /// </summary>
        public void DeleteVerknuepfteDatei(string path) {
            if (CheckUserRight(SecuredActions.DeleteFile) && path != null) {
                if (File<OFAdmin>.Exists(path)) {
                    File<OFAdmin>.Delete(path);
                    RefreshGUI();
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the shared root is unset or missing (checked only while
        /// pathRootExists is false), otherwise root plus DirName. The error is posted with
        /// BeginInvoke from a worker thread so the caller does not block. With createMissingFolders
        /// false a missing folder is still returned, but the flag stays false.
        /// </summary>
        protected string EnsurePathRoot(bool createMissingFolders = true) {
            string pfPath = string.Empty;
            var Path_VerknuepfteDateien_Root = PrincipalAccess.SharedFileFolderPath;

            if (!pathRootExists) {
                if (string.IsNullOrEmpty(Path_VerknuepfteDateien_Root) || !Directory<OFUser>.Exists(Path_VerknuepfteDateien_Root)) {
                    Action a = new Action(() => {
                        MessageBox.Show("Es ist ein Fehler bei der Bestimmung des Verknüpfte-Dateien Detailordners für " + Kennung + " aufgetreten.",
                                                            "Verknüpfte Dateien", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                    if (Owner.InvokeRequired) {
                        Owner.BeginInvoke(a);
                    } else {
                        a();
                    }
                    return pfPath;
                }
            }

            pfPath = Path.Combine(PrincipalAccess.SharedFileFolderPath, DirName);

            // Double-checked under SyncRoot so concurrent callers create the folder and add its
            // rights only once.
            if (!pathRootExists) {
                if (!Directory<OFUser>.Exists(pfPath)) {
                    if (createMissingFolders) {
                        lock (SyncRoot) {
                            if (!pathRootExists) {
                                ensure_Path_VerknuepfteDateien_Root_exists(pfPath);
                                if (Directory<OFUser>.Exists(pfPath)) {
                                    pathRootExists = true;
                                }
                            }
                        }
                    }
                } else {
                    pathRootExists = true;
                }
            }

            return pfPath;
        }

        /// <summary>
        /// Directory rights are applied only when EnsureDirectoryExists returns true.
        /// </summary>
        private void ensure_Path_VerknuepfteDateien_Root_exists(string Path_VerknuepfteDateien_Root) {
            if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(Path_VerknuepfteDateien_Root, true, null)) {
                OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<AttachedFilesRights>(Path_VerknuepfteDateien_Root);
            }
        }

        /// <summary>
        /// Creates every missing level of path and applies directory rights to each newly created
        /// folder it reports. Returns true and sets pathRootExists even if EnsureDirectoryExists
        /// returns false; returns false only for an empty string or a cancelled token.
        /// </summary>
        protected bool ensure_path_VerknuepfteDateien_Detail_exists(string path, CancellationToken token) {
            if (path != string.Empty && !token.IsCancellationRequested) {
                var NewFolders = new List<string>();
                if (OfficeKitHelpers<OFAdmin>.EnsureDirectoryExists(path, true, NewFolders)) {
                    foreach (var newPath in NewFolders) {
                        OfficeKitHelpers<OFAdmin>.AddDirectorySecurity<AttachedFilesRights>(newPath);
                    }
                }
                pathRootExists = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tri-state result: false for a null or empty path or when Exists throws, null when
        /// cancelled, otherwise the result of Exists. The empty-path check comes before the
        /// cancellation check.
        /// </summary>
        protected bool? test_path_exists(string path, CancellationToken token) {
            bool? pathExists;
            if (!string.IsNullOrEmpty(path)) {
                if (token.IsCancellationRequested) {
                    pathExists = null;
                    return pathExists;
                }
                try {
                    pathExists = Directory<OFAdmin>.Exists(path);
                } catch (Exception) {
                    pathExists = false;
                }

            } else {
                return false;
            }

            return pathExists;
        }

        #endregion Klassenmethoden und Events

        /// <summary>
        /// One value per guarded operation, passed to CheckUserRight.
        /// </summary>
        public enum SecuredActions {
            RenameFile, OpenFile, AddFile, DeleteFile
        }
    }
}
