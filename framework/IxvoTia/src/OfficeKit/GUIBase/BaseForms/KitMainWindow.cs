/*
 * A base main window that hands itself to windowing and help services, which are plugins created
 * through the local loader, and exposes its own geometry to them through IMainWindowParameters.
 * Subclasses call MainWindowHandling with Start to register the window and with Stop to release
 * that registration. OpenModal runs the modal loop inside a service helper and disposes the window
 * when a fatal plugin error or forced shutdown escapes. Every IWindowParameters member forwards
 * directly to the matching Form property or method, so a service that gets a MainWindowParameters
 * wrapper moves and shows this very form.
 */
using IxvoTia.OfficeKit.Plugin;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.GUIBase.RemotingWrappers;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;


namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public class KitMainWindow : KitWindow, IMainWindowParameters, IFatalErrorDispose, Plugin.PluginInterfaces.IModalUIPlugin
    {
        /// <summary>Fenster welches beim schliessen zu öffnen ist.</summary>
        private IWindowParameters _PreviousWindow;
        /// <summary>
        /// Selects the action taken by MainWindowHandling.
        /// </summary>
        protected enum MainWindowHandlingCommand { Start, Stop };

        #region Constructor/Destructor

        /// <summary>
        /// Protected and empty, so instances come only from subclasses.
        /// </summary>
        protected KitMainWindow()
		{
		}
		#endregion

        #region main Window handling
        /// <summary>
        /// Each call asks the loader for a new "KIT.WindowingServices.Default" instance; if the
        /// loader yields no KitService, nothing happens for either command.
        /// </summary>
        protected void MainWindowHandling(MainWindowHandlingCommand Command)
        {
            IMainWindowHandlingInit init = null;
            KitService windowingHandlser = (KitService)Loader.GetLocalLoader().CreatePluginInstance("KIT.WindowingServices.Default");
            if (windowingHandlser != null)
            {
                init = KitService.GetService<IMainWindowHandlingInit>(windowingHandlser);
                switch (Command)
                {
                    case (MainWindowHandlingCommand.Start):
                        // Start passes a MainWindowParameters wrapper around this form, so the
                        // service works on the live window rather than on a copy of its values.
                        IMainWindowParameters ref0 = new MainWindowParameters(this);
                        init.Init(ref0);
                        break;
                    case (MainWindowHandlingCommand.Stop):
                        // Stop disposes whatever Exit returns, so the caller keeps no reference to
                        // it.
                        init.Exit().Dispose();
                        break;
                }
            }
        }
        /// <summary>
        /// Creates a new windowing service instance on every call and returns its
        /// IMainWindowHandling view.
        /// </summary>
        protected IMainWindowHandling GetWindowHelper()
        {
            var windowingHandlser = (KitService)Loader.GetLocalLoader().CreatePluginInstance("KIT.WindowingServices.Default");
            return KitService.GetService<IMainWindowHandling>(windowingHandlser);
        }
        #endregion

        #region modal windowing
        [System.Diagnostics.DebuggerStepThrough]
        public virtual KitDialogResult OpenModal()
        {
            // The handler comes from a new service instance; the parameters wrapper is disposed
            // when the using block ends, on both the normal and the exception path.
            IMainWindowHandling handler = this.GetWindowHelper();
            // Abort is only the starting value; any path that reaches the return has already taken
            // the handler's result, because both catch blocks rethrow.
            KitDialogResult result = KitDialogResult.Abort;
            using (IMainWindowParameters paremeters = new MainWindowParameters(this))
            {
                try
                { // modes Fenster, hier wird designbedingt die Messagloop aktiviert
                    result = handler.OpenModal(paremeters);
                }
                catch (ErrorHandler.FatalPluginErrorException)
                {
                    // A handler may already have disposed the form; the IsDisposed check stops a
                    // second dispose before the exception is rethrown to the caller.
                    if (!this.IsDisposed)
                        FatalPluginErrorDispose();
                    throw;
                }
                catch (ErrorHandler.ForceShutDownException)
                {
                    if (!this.IsDisposed)
                        FatalPluginErrorDispose();
                    throw;
                }
            }
            return result;
        }

        #endregion
        /// <summary>Methode welche bei einem fatalen Fehler im Plugin aufgerufen wird. HIER sollte auf KEINEN FALL ein MessageBox.Show aufgerufen werden.</summary>
        protected virtual void FatalPluginErrorDispose()
        {
            // Passes true unless the control is already disposing, in which case it passes false.
            this.Dispose(!this.Disposing);
        }
        #region IMainWindowParameters Members

        /// <summary>
        /// Explicit implementation, so the previous window is visible only to callers that hold the
        /// interface.
        /// </summary>
        IWindowParameters IMainWindowParameters.PreviousWindow
        {
            get
            {
                return _PreviousWindow;
            }
            set
            {
                _PreviousWindow = value;
            }
        }

        #endregion
        #region Using the parameters

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "KitMainWindow";
            this.ResumeLayout(false);
        }
        #endregion
        #region FormSpezial
        /// <summary>
        /// "KIT.ContextHelpShowing" docks the context-help client onto this window when both the
        /// service and its IRemoteDockableClient exist; any other id goes to the base handler.
        /// </summary>
        public override void KitCallBack(string CallBackId)
        {
            if (CallBackId == "KIT.ContextHelpShowing")
            {
                KitService dwSrv = (KitService)Loader.GetLocalLoader().CreatePluginInstance("KIT.ContextHelpServices.Default");
                if (dwSrv != null)
                {
                    IRemoteDockableClient dwc = KitService.GetService<IRemoteDockableClient>(dwSrv);
                    if (dwc != null)
                        dwc.DockToHost(new MainWindowParameters(this));
                }
            }
            else
                base.KitCallBack(CallBackId);
        }
        #endregion

        #region IFatalErrorDispose Members

        /// <summary>
        /// Routes the interface call into the virtual FatalPluginErrorDispose, so subclasses
        /// override one method for both paths.
        /// </summary>
        void IFatalErrorDispose.FatalErrorDispose()
        {
            this.FatalPluginErrorDispose();
        }

        #endregion
        #region IWindowParameters Members

        /// <summary>
        /// Each property below reads and writes the form's own property, so a change made through
        /// the interface takes effect on the window at once.
        /// </summary>
        bool IWindowParameters.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        int IWindowParameters.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = value;
            }
        }

        int IWindowParameters.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                this.Left = value;
            }
        }

        int IWindowParameters.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        int IWindowParameters.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        System.Drawing.Point IWindowParameters.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }

        System.Drawing.Size IWindowParameters.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        System.Drawing.Rectangle IWindowParameters.Bounds
        {
            get { return this.Bounds; }
            set { this.Bounds = value; }
        }


        System.Windows.Forms.FormWindowState IWindowParameters.WindowState
        {
            get
            {
                return this.WindowState;
            }
            set
            {
                this.WindowState = value;
            }
        }

        System.Windows.Forms.FormStartPosition IWindowParameters.StartPosition
        {
            get
            {
                return this.StartPosition;
            }
            set
            {
                this.StartPosition = value;
            }
        }

        double IWindowParameters.Opacity
        {
            get
            {
                return this.Opacity;
            }
            set
            {
                this.Opacity = value;
            }
        }

        void IWindowParameters.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void IWindowParameters.ResumeLayout()
        {
            this.ResumeLayout();
        }

        void IWindowParameters.BringToFront()
        {
            this.BringToFront();
        }
        void IWindowParameters.SendToBack()
        {
            this.SendToBack();
        }

        #endregion
    }
}
