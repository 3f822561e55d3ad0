/*
 * Acts as a hidden management window that starts the framework's main session when first shown and
 * decides how the application shuts down. The Shown handler queues the session run on the
 * framework thread and then hides the form. ShutDown moves Close onto the UI thread. The closing
 * handler does the full teardown only when FrameworkDisposing is set; otherwise a user close just
 * hides the form. Mouse selections in the tree swap the page shown in the right panel.
 */
namespace IxvoTia.OfficeKit
{
    using ErrorHandling;
    using ManagementPages;
    using System;
    using System.Collections.Concurrent;
    using System.Threading;
    using System.Windows.Forms;
    internal partial class OfficeKitManagement : Form
    {
        private delegate void ShutDownInvoker();
        internal OfficeKitManagement(ParameterizedThreadStart SplashCallback)
        {
            this.SplashCallback = SplashCallback;
            this.InitializeComponent();
        }
        internal ParameterizedThreadStart SplashCallback;
        /// <summary>
        /// Must be assigned before the form is shown, because the Shown handler dereferences it.
        /// </summary>
        internal Startup.FrameworkThread FrameworkThread;
        /// <summary>
        /// Decides whether closing really tears down the framework or only hides the form.
        /// </summary>
        internal bool FrameworkDisposing;
        private void OfficeKitManagement_RunApplication(object sender, EventArgs e)
        {
            Thread thread = this.FrameworkThread.GetThread();
            OfficeKitSession session = new OfficeKitSession(ExecutionContext.Capture(), this, thread);
            // OfficeKitRun receives the session as its state, and session.Finished is the callback
            // run when the task ends.
            this.FrameworkThread.AddMainTask(new ParameterizedThreadStart(OfficeKitSession.OfficeKitRun), new Startup.FrameworkThread.ThreadFinished(session.Finished), session);
            // Only users with development read access get this form set as owner of the components
            // manager.
            if (UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Development, UserAccessRights.Right.ReadAccess, false))
            {
                Managers.Components.Owner = this;
            }
            this.Hide();
        }
		private void OfficeKitManagement_Click(object sender, EventArgs e)
		{
			// Clicking the form sends it back to the minimized state it starts in.
			this.WindowState = FormWindowState.Minimized;
		}

		internal void ShutDown()
        {
            // BeginInvoke posts the call to the UI thread without blocking the calling thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ShutDownInvoker(this.ShutDown));
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Set at the start of every close attempt, even one that is later cancelled and only hides
        /// the form.
        /// </summary>
        internal static bool Closing
        {
            get
            {
                return _Closing;
            }
            set
            {
                _Closing = value;
            }
        }
        private static bool _Closing = false;
        /// <summary>
        /// Starts unsignalled; a framework-disposing close blocks until it is set. It is then
        /// nulled and disposed, so a later close skips the wait.
        /// </summary>
        internal static ManualResetEvent SessionCleanupDone = new ManualResetEvent(false);
        private void OfficeKitManagement_Closing(object sender, FormClosingEventArgs e)
        {
            Closing = true;
            if (this.FrameworkDisposing)
            {
                // The local copy makes the null check and the wait act on the same instance even
                // after the field is set to null.
                ManualResetEvent cleanup = SessionCleanupDone;
                if (cleanup != null)
                {
                    cleanup.WaitOne();
                    SessionCleanupDone = null;
                    cleanup.Dispose();
                }
                Managers.RequiredComponents.ShutDown();
                // Tries the unload up to 15 times and swallows every exception; after 15 failures
                // shutdown goes on anyway.
                for (int i = 0; i < 15; i++)
                {
                    try
                    {
                        Managers.Components.TryUnloadAllDomains();
                        break;
                    }
                    catch
                    {
                        continue;
                    }
                }
                e.Cancel = false;
                // This switch only logs system-initiated reasons; the close goes ahead for every
                // reason.
                switch (e.CloseReason)
                {
                    default: break;

                    case CloseReason.None:
                    case CloseReason.UserClosing:
                        break;

                    case CloseReason.WindowsShutDown:
                    case CloseReason.MdiFormClosing:
                    case CloseReason.TaskManagerClosing:
                    case CloseReason.FormOwnerClosing:
                    case CloseReason.ApplicationExitCall:
                        ErrorHandler.WriteMessageFileToLog("OfficeKitManagementClose.log",
                                                           string.Format("Framework-Disposed, and CloseReason {0}", e.CloseReason), 3);
                        break;
                }
            }
            else
            {
                // System-initiated closes are logged and allowed; any other close, such as a user
                // close, is cancelled and the form is hidden.
                switch (e.CloseReason)
                {
                    case CloseReason.WindowsShutDown:
                    case CloseReason.MdiFormClosing:
                    case CloseReason.TaskManagerClosing:
                    case CloseReason.FormOwnerClosing:
                    case CloseReason.ApplicationExitCall:
                        ErrorHandler.WriteMessageFileToLog("OfficeKitManagementClose.log",
                                                           string.Format("Not Framework-Disposing, but CloseReason {0}", e.CloseReason), 3);
                        break;

                    default:
                        this.Hide();
                        e.Cancel = true;
                        break;
                }
            }
        }
        /// <summary>
        /// The page now in the right panel; it is null until the first mouse selection.
        /// </summary>
        private ManagementPageBase actualPage;
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
            // Only mouse selections swap pages; keyboard or code-driven selection leaves the panel
            // as it is.
            if (e.Action == TreeViewAction.ByMouse)
            {
				// The old page is removed first but disposed only after the new one has been
				// added.
				ManagementPageBase page = this.actualPage;
				this.splitContainer1.Panel2.Controls.Remove(this.actualPage);
                switch (e.Node.Name)
				{ 
                    // Any node without a case, for example RequiredComponentsEntry or
                    // AssemblyManagerEntry, gets a plain page titled with the node text.
                    default:
                        this.actualPage = new ManagementPageBase();
                        this.actualPage.groupBox1.Text = e.Node.Text;
                        break;

                    case "DomainManagerEntry":
						this.actualPage = new DomainInfoPage();
						break;

                    case "PrintManagerEntry":
						this.actualPage = new PrintManagerInfoPage();
						break;

                    case "ZUGFeRDManagerEntry":
						this.actualPage = new ZUGFeRDManagerInfoPage();
						break;

                    case "DataBaseManagerEntry":
						this.actualPage = new DataBaseManagerInfoPage();
						break;
					
                    case "SystemEntry":
						this.actualPage = new SystemInfoPage();
						break;
					
                    case "ConfigurationManagerEntry":
						this.actualPage = new ConfigManagerInfoPage();
						break;

                    case "CleanupManagerEntry":
						this.actualPage = new CleanupManagerInfoPage();
						break;

                    // These entries have no page of their own and show the plain page.
                    case "PluginManagerEntry":
                    case "MainMenuEntry":
                        this.actualPage = new ManagementPageBase();
                        this.actualPage.groupBox1.Text = e.Node.Text;
                        break;
                }
				this.splitContainer1.Panel2.Controls.Add(this.actualPage);
				page?.Dispose();
            }
		}
    }
}
