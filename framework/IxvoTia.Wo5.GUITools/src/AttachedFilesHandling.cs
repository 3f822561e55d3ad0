/*
 * Keeps the attachment folder of the currently selected master record and shows its files in an
 * optional grid. RefreshDetailVerknuepfteDateien cancels the previous refresh, sets up a lazily
 * resolved folder path for the new master ID, and lists the folder's non-hidden files on a
 * background task. The result goes back to the Owner's UI thread, fills the grid and is announced
 * through FilesProvided. The lazy path finds an existing folder by SearchPattern or creates one
 * named by the folder path provider, recreating the root once if it vanished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;


namespace IxvoTia.Wo5.GUITools
{
    public class AttachedFilesHandling<NamingInfoType> : AttachedFilesHandlingBase
    {
        public AttachedFilesHandling(Control Owner, OKGrid DGV, string DirName, string Kennung, string SearchPattern,
            Action RefreshGuiHandler,
            Func<SecuredActions, bool> UserRightHandler,
            Func<string, NamingInfoType, string> FolderPathProvider
            )
            : base(Owner, DirName, Kennung, SearchPattern, RefreshGuiHandler, UserRightHandler)
        {
            this.DGV = DGV;

            // Without a provider the folder is named "ID_" plus the formatted master ID, e.g.
            // "ID_00000042".
            if (FolderPathProvider != null)
                this.GetFolderPath = FolderPathProvider;

            // Without a grid, file lists are not displayed and FilesProvided is not raised,
            // because the event is raised from the grid builder.
            if (DGV != null)
                ProvideFilesHandler = BuildFilesDataGrid;
        }

        private OKGrid DGV;
        /// <summary>
        /// Null when the root did not exist at the last refresh; otherwise resolved on the first
        /// read of Value. A Lazy built from a factory alone caches either the path or the exception
        /// thrown while resolving it.
        /// </summary>
        private Lazy<string> _path_VerknuepfteDateien_Detail;
        /// <summary>
        /// Set when the root vanished during resolution and cleared on success; a second failure
        /// while it is set is rethrown instead of retried.
        /// </summary>
        private Exception exPath_VerknuepfteDateien_Detail;

        private Func<string, NamingInfoType, string> GetFolderPath =
            (formattedMasterId, NamingInfo) => "ID_" + formattedMasterId;
        private Action<int, Tuple<string, DateTime>[], CancellationToken> ProvideFilesHandler =
            (a, b, c) => { };

        private CancellationTokenSource CancelationSourceVerknuepfteDateien = new CancellationTokenSource();
        private Dictionary<Process, string> OpenAttachementProcesses = new Dictionary<Process, string>();



        public string PathVerknüpfteDateien { get { return _path_VerknuepfteDateien_Detail.Value; } }

        private void Path_VerknuepfteDateien_Detail(NamingInfoType NamingInfo, int masterID)
        {
            // Eight-digit, zero-padded form of the ID, e.g. 42 gives "00000042".
            string masterID_formatted = Convert.ToString(masterID).PadLeft(8, '0');
            Path_VerknuepfteDateien_Detail(NamingInfo, masterID_formatted);
        }

        public void Path_VerknuepfteDateien_Detail(NamingInfoType NamingInfo, string masterID_formatted)
        {
            string Path_VerknuepfteDateien_Root = EnsurePathRoot(true);

            // Cleared first so that, when the root is missing, callers see no path instead of the
            // previous record's one.
            _path_VerknuepfteDateien_Detail = null;

            // The token of the current source is captured, so a later refresh also cancels this
            // lookup.
            CancellationToken token = CancelationSourceVerknuepfteDateien.Token;

            if (pathRootExists)
            {
                _path_VerknuepfteDateien_Detail = new Lazy<string>(() =>
                {
                    // At most two attempts; the second only follows when the root itself
                    // disappeared during the first.
                    for (int z = 0; z < 2; z++)
                    {
                        try
                        {
                            if (token.IsCancellationRequested)
                                return String.Empty;

                            string Path_VerknuepfteDateien_Detail = string.Empty;

                            // SearchPattern is a format string that receives the padded ID; the
                            // first matching folder is taken.
                            string[] directories = ImpersonatedIO.Directory<OFUser>.GetDirectories(
                                                             Path_VerknuepfteDateien_Root, String.Format(SearchPattern, masterID_formatted));
                            if (token.IsCancellationRequested)
                                return String.Empty;

                            if (directories.Length > 0)
                                Path_VerknuepfteDateien_Detail = directories[0];
                            else
                            {
                                String dirname = GetFolderPath(masterID_formatted, NamingInfo);

                                if (!String.IsNullOrWhiteSpace(dirname))
                                {
                                    // The provider's name is cleaned of characters not allowed in
                                    // paths and its spaces become underscores before the folder is
                                    // created under the root.
                                    Path_VerknuepfteDateien_Detail = System.IO.Path.Combine(Path_VerknuepfteDateien_Root,
                                                                                OfficeKitHelpers.CleanPathName(dirname, ' ').Replace(" ", "_"));
                                    if (token.IsCancellationRequested)
                                        return String.Empty;

                                    ensure_path_VerknuepfteDateien_Detail_exists(Path_VerknuepfteDateien_Detail, token);
                                }
                            }

                            exPath_VerknuepfteDateien_Detail = null;
                            return Path_VerknuepfteDateien_Detail;
                        }
                        catch (Exception ex)
                        {
                            // A failure is logged and rethrown when the root still exists or when
                            // this is already the second failure; only a missing root leads to the
                            // retry below.
                            if (exPath_VerknuepfteDateien_Detail != null ||
                                ImpersonatedIO.Directory<OFUser>.Exists(Path_VerknuepfteDateien_Root))
                            {
                                exPath_VerknuepfteDateien_Detail = null;
                                ErrorHandler.WriteMessageFileToLog(Kennung + "AttachedFiles.err", ErrorHandler.GetDebugInfo(ex));

                                throw;
                            }

                            // Marks the root as missing, tells the user, records the exception so
                            // a repeated failure is not retried, and recreates the root before the
                            // second attempt.
                            pathRootExists = false;

                            MessageBox.Show(
                                $"Zwischenzeitlich wurde das Verzeichnis{System.Environment.NewLine}{Path_VerknuepfteDateien_Root}{System.Environment.NewLine}{System.Environment.NewLine}"+
                                $"außerhalb von office freund gelöscht!{System.Environment.NewLine}{System.Environment.NewLine}"+
                                $"Die zuvor angehängten Dateien sind daher nicht mehr verfügbar.{System.Environment.NewLine}{System.Environment.NewLine}"+
                                $"Das Verzeichnis wird jetzt neu angelegt."
                                );

                            exPath_VerknuepfteDateien_Detail = ex;
                            EnsurePathRoot(true);
                        }
                    }

                    return String.Empty;
                });
            }
        }

        public Exception ExPath_VerknuepfteDateien_Detail { get { return exPath_VerknuepfteDateien_Detail; } }

        private bool ensure_path_VerknuepfteDateien_Detail_exists()
        {
            if (_path_VerknuepfteDateien_Detail != null)
            {
                // Reading Value runs the lookup or rethrows its cached exception; the folder is
                // then ensured to exist. Returns false when no path was set up.
                string path_verknuepfteDateien_detail = _path_VerknuepfteDateien_Detail.Value;
                return ensure_path_VerknuepfteDateien_Detail_exists(path_verknuepfteDateien_detail, CancellationToken.None);
            }
            return false;
        }

        /// <summary>
        /// Cancels every task, continuation and lazy lookup tied to the previous refresh before
        /// handing out a token for the new one.
        /// </summary>
        private CancellationToken InitNewRefreshCancellationToken()
        {
            CancelationSourceVerknuepfteDateien.Cancel();
            CancelationSourceVerknuepfteDateien.Dispose();
            CancelationSourceVerknuepfteDateien = new CancellationTokenSource();

            return CancelationSourceVerknuepfteDateien.Token;
        }

        public void RefreshDetailVerknuepfteDateien(NamingInfoType dataRowView, int masterID)
        {
            CancellationToken token = InitNewRefreshCancellationToken();

            Path_VerknuepfteDateien_Detail(dataRowView, masterID);

            if (DGV != null)
            {
                // The grid is emptied and shows a placeholder text until the background listing
                // reports back.
                DGV.Rows.Clear();
                DGV.InfoGridNoData = "... verknüpfte Dateien werden ermittelt ...";
            }

            if (_path_VerknuepfteDateien_Detail != null)
            {
                if (token.IsCancellationRequested)
                    return;

                // The listing runs off the UI thread as OFUser; null means cancelled or no folder
                // path, and an empty array means the folder does not exist.
                Task.Run(() =>
                        {
                            if (token.IsCancellationRequested || _path_VerknuepfteDateien_Detail == null)
                                return null;

                            string path = _path_VerknuepfteDateien_Detail.Value;

                            if (path == string.Empty)
                                return null;

                            if (token.IsCancellationRequested)
                                return null;

                            return ImpersonatedIOExtensions.InvokeAs<OFUser, Tuple<string, DateTime>[]>(() =>
                            {
                                if (Directory.Exists(path) == false)
                                    return new Tuple<string, DateTime>[0];

                                string[] files = Directory.GetFiles(path);

                                // Hidden files are skipped, and once cancellation is requested
                                // each remaining file is dropped, so the listing ends early.
                                Func<string, bool> validFiles = (@file) => !token.IsCancellationRequested && ((File.GetAttributes(@file) & FileAttributes.Hidden) != FileAttributes.Hidden);
                                Func<string, Tuple<string, DateTime>> resultSelector = (@file) => new Tuple<string, DateTime>(@file, File.GetCreationTime(@file));

                                return files.Where(validFiles).Select(resultSelector).ToArray();
                            });
                        }, token)
                    .ContinueWith(t =>
                            {
                                // A faulted task is logged and reported on the UI thread instead
                                // of leaving the grid with its "being determined" text.
                                if (t.IsCanceled || token.IsCancellationRequested)
                                    return;

                                if (t.IsFaulted)
                                {
                                    Exception ex = t.Exception.GetBaseException();
                                    ErrorHandler.WriteMessageFileToLog(Kennung + "AttachedFiles.err", ErrorHandler.GetDebugInfo(ex));
                                    string text = "Verknüpfte Dateien konnten nicht ermittelt werden: " + ex.Message;
                                    Owner.BeginInvoke(new Action(() =>
                                    {
                                        // Checked again on the UI thread, as a newer refresh may
                                        // have started in the meantime.
                                        if (token.IsCancellationRequested)
                                            return;
                                        if (DGV != null)
                                            DGV.InfoGridNoData = text;
                                        else
                                            MessageBox.Show(text);
                                    }));
                                    return;
                                }

                                Tuple <string, DateTime>[] detailFiles = t.Result;

                                if (detailFiles == null)
                                    return;

                                // Results are applied through BeginInvoke because the continuation
                                // runs on a pool thread, while the grid belongs to Owner's UI
                                // thread.
                                Owner.BeginInvoke(new Action(() =>
                                {
                                    ProvideFilesHandler(masterID, detailFiles, token);
                                }));
                            }, token);

            }

        }

        /// <summary>
        /// Adds one row per file: name without extension, upper-case extension without its dot,
        /// creation time text and full path, e.g. "Report.pdf" gives "Report" and "PDF". An
        /// extension that is empty or only a dot stays unchanged. The placeholder text is cleared
        /// once rows were added, even when cancellation cut the loop short.
        /// </summary>
        private void BuildFilesDataGrid(int masterID, Tuple<string, DateTime>[] detailFiles, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return;

            bool filesExist = false;
            if (detailFiles.Length > 0)
            {
                DGV.SuspendLayout();
                try
                {
                    for (int i = 0; i < detailFiles.Length; i++)
                    {
                        if (token.IsCancellationRequested)
                            break;

                        string ext = Path.GetExtension(detailFiles[i].Item1);
                        if (ext.Length > 1)
                        {
                            ext = ext.Substring(1, ext.Length - 1);
                            ext = ext.ToUpper();
                        }

                        string[] File = new string[] {
                                            Path.GetFileNameWithoutExtension(detailFiles[i].Item1),
                                            ext,
                                            Convert.ToString(detailFiles[i].Item2),
                                            detailFiles[i].Item1
                            };
                        DGV.Rows.Add(File);
                    }
                    filesExist = true;
                }
                finally
                {
                    // Layout is resumed even if adding a row throws, without forcing an immediate
                    // layout pass.
                    DGV.ResumeLayout(false);
                }
                // FilesProvided is raised only after the rows are in place and layout has resumed.
                ProvideFilesByEvent(masterID, detailFiles, token);
            }

            if (filesExist)
                DGV.InfoGridNoData = "";
            else
                DGV.InfoGridNoData = "Keine verknüpfte Dateien";
        }

        /// <summary>
        /// Event data for FilesProvided: the master ID, a read-only view of the file list, and the
        /// token of the refresh that produced it.
        /// </summary>
        public class ProvideFilesArgs : EventArgs
        {
            public int id { get; private set; }
            public ReadOnlyCollection<Tuple<string, DateTime>> files { get; private set; }
            public CancellationToken CancellationToken { get; private set; }

            public ProvideFilesArgs(int id, Tuple<string, DateTime>[] files, CancellationToken token)
            {
                this.id = id;
                this.files = Array.AsReadOnly(files);
                this.CancellationToken = token;
            }
        }

        private void ProvideFilesByEvent(int masterID, Tuple<string, DateTime>[] detailFiles, CancellationToken token)
        {
            var handler = this.FilesProvided;
            // The delegate is copied first so a handler removed between the null check and the
            // call cannot cause a null call; nothing is raised for a cancelled refresh.
            if (handler != null && !token.IsCancellationRequested)
                handler(this, new ProvideFilesArgs(masterID, detailFiles, token));
        }

        public event EventHandler<ProvideFilesArgs> FilesProvided;


        /// <summary>
        /// Returns null when no detail path is set up or the folder could not be ensured; otherwise
        /// the base overload is called with the detail folder path.
        /// </summary>
        public string NewVerknuepfteDatei()
        {
            if (ensure_path_VerknuepfteDateien_Detail_exists())
            {
                string path_VerknuepfteDateien_Detail = _path_VerknuepfteDateien_Detail.Value;

                return NewVerknuepfteDatei(path_VerknuepfteDateien_Detail);
            }

            return null;
        }

        public void ChangeNameVerknuepfteDatei(object sender, EventArgs e)
        {
            // Acts on the current row's "colDateiPath" cell; with an empty grid or no current row
            // nothing happens.
            if (DGV.Rows.Count > 0 && DGV.CurrentRow != null)
            {
                string fileName = DGV.CurrentRow.Cells["colDateiPath"].Value.ToString();

                ChangeNameVerknuepfteDatei(fileName);
            }
        }

        public void DGV_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, so double-clicks on the header are ignored.
            if (e.RowIndex != -1)
            {
                ShowVerknuepfteDatei(null, EventArgs.Empty);
            }
        }

        private void ShowVerknuepfteDatei(object sender, EventArgs e)
        {
            // Same guard as ChangeNameVerknuepfteDatei: an empty grid or no current row opens
            // nothing.
            if (DGV.Rows.Count > 0 && DGV.CurrentRow != null)
            {
                string fileName = DGV.CurrentRow.Cells["colDateiPath"].Value.ToString();

                ShowVerknuepfteDatei(fileName);
            }
        }
    }
}
