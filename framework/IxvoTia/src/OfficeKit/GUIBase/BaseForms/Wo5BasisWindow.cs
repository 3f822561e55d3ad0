/*
 * Base window for plugin forms: it keeps a dirty flag for derived classes and builds a fixed set
 * of menu commands. Those commands take screenshots, open the management window, start first-start
 * setup, refresh licence data and force a shutdown. Title, subtitle, context text and color come
 * from values set on the window, or from PluginInit.GuiInfo at runtime when none is set. The
 * constructor first builds the commands in InitializeComponent and then shows or hides some of
 * them by the user's rights. Dispose later detaches every command handler before releasing the
 * designer components.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using System.Drawing.Imaging;
using System.Threading;
using System.Drawing;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
	/// <summary>
	/// Summary description for Wo5BasisWindow.
	/// </summary>
	public class Wo5BasisWindow : KitMainWindow, IDirtyHandling
	{
		private bool _ShowHelpButton = false;
		private bool _IsDirty = false;
		private bool _UsePluginColor = true;
		/// <summary>
		/// An empty string here means "not set", so the matching property getters fall back to the
		/// plugin's GuiInfo.
		/// </summary>
		private string _PluginTitle = string.Empty;
		private string _PluginSubTitle = string.Empty;
		private string _PluginSubSubTitle = string.Empty;
		private string _PluginUser = string.Empty;
		private string _PluginDate = string.Empty;
		/// <summary>
		/// Color.Empty plays the same "not set" role for PluginColor; assigning Color.Empty again
		/// restores the fallback.
		/// </summary>
		private System.Drawing.Color _PluginColor = System.Drawing.Color.Empty;
		private string _ContextInformation = string.Empty;

		public Wo5BasisWindow()
		{
			InitializeComponent();

			// Developers get the management command made visible and usable, and only here is its
			// Execute handler attached. The designer creates it disabled, hidden and without a
			// handler.
			if(UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Allgemein, UserAccessRights.Right.Developer))
			{
				cmdOfficeKitManagement.Enabled = true;
				cmdOfficeKitManagement.Visible = true;
				cmdOfficeKitManagement.Execute += new System.EventHandler(cmdOfficeKitManagement_Execute);

				cmdForceShutDown.Enabled = false;
				cmdForceShutDown.Visible = false;
			}
			// Administrators have both first-start setup commands hidden; all other users keep the
			// designer state, which leaves them visible.
			if(UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Allgemein, UserAccessRights.Right.Administrator))
			{
				cmdFirstStartSetup.Enabled = false;
				cmdFirstStartSetup.Visible = false;
				cmdFirstStartSetupChange.Enabled = false;
				cmdFirstStartSetupChange.Visible = false;
			}
			// _IsDirty already starts false, so this assignment does not call OnIsDirtyChanged.
			IsDirty = false;
		}

		/// <summary>
		/// The setter notifies OnIsDirtyChanged only on a real change: setting true twice notifies
		/// once, and setting false afterwards notifies again.
		/// </summary>
		protected bool IsDirty
		{
			get
			{
				return _IsDirty;
			}
			set
			{
				if(value != _IsDirty)
				{
					_IsDirty = value;
					OnIsDirtyChanged();
				}
			}
		}
		
		#region Implementing IDirtyHandling
		/// <summary>
		/// The interface exposes the flag read-only, so outside callers can only mark the window
		/// dirty through SetIsDirty, never clear it.
		/// </summary>
		bool IDirtyHandling.IsDirty
		{
			get
			{
				return _IsDirty;
			}
		}
		void IDirtyHandling.SetIsDirty(object sender, System.EventArgs e)
		{
			SetIsDirty(sender, e);
		}
		#endregion
		
		/// <summary>
		/// Wird aufgerufen um die abgeleitete Klasse Ã¼ber eine Ã„nderung am Objekt zu informieren.
		/// </summary>
		protected virtual void OnIsDirtyChanged(bool force = false)
		{
		}

		/// <summary>
		/// Its EventHandler signature lets it be subscribed directly to control change events; it
		/// only ever sets the flag to true.
		/// </summary>
		protected void SetIsDirty(object sender, System.EventArgs e)
		{
			IsDirty = true;
		}

		[Category("KIT.Appearance"), Description("Plugin Title. Used in the Title Bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string PluginTitle
		{
			// An explicit value wins. When empty, design mode returns the stored empty value,
			// while at runtime GuiInfo.PluginTitle is used. An explicitly assigned null is not
			// equal to string.Empty and is returned as null.
			get
			{
				if(_PluginTitle == string.Empty)
				{
					if(DesignMode)
					{
						return _PluginTitle;
					}
					if(PluginInit == null || PluginInit.GuiInfo == null)
					{
						return string.Empty;
					}
					return PluginInit.GuiInfo.PluginTitle;
				}
				return _PluginTitle;
			}
			set
			{
				_PluginTitle = value;
			}
		}

		[Category("KIT.Appearance"), Description("Plugin Sub Title.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string PluginSubTitle
		{
			get
			{
				if(_PluginSubTitle == string.Empty)
				{
					if(DesignMode)
					{
						return _PluginSubTitle;
					}
					// Unlike PluginTitle, a null GuiInfo.PluginSubTitle is also turned into an
					// empty string.
					if((PluginInit == null) || (PluginInit.GuiInfo == null) || (PluginInit.GuiInfo.PluginSubTitle == null))
					{
						return string.Empty;
					}
					return PluginInit.GuiInfo.PluginSubTitle;
				}
				return _PluginSubTitle;
			}
			set
			{
				_PluginSubTitle = value;
			}
		}

		[Category("KIT.Appearance"), Description("Plugin SubSub Title.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string PluginSubSubTitle
		{
			// Has no GuiInfo fallback; only the stored value is returned.
			get
			{
				return _PluginSubSubTitle;
			}
			set
			{
				_PluginSubSubTitle = value;
			}
		}

		[Category("KIT.Appearance"), Description("Plugin User. Logged on User.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected string PluginUser
		{
			// At runtime the current identity's name takes precedence; the stored value is used
			// only in design mode or when there is no identity.
			get
			{
				if(DesignMode)
				{
					return _PluginUser;
				}
				if(PrincipalAccess.CurrentIdentity != null)
				{
					return PrincipalAccess.CurrentIdentity.Name;
				}
				return _PluginUser;
			}
			private set
			{
				_PluginUser = value;
			}
		}
		[Category("KIT.Appearance"), Description("Plugin Date. Actual Date.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected string PluginDate
		{
			get
			{
				// Computed on every read from DateTime.Now, formatted by the current culture's
				// short date pattern.
				return DateTime.Now.ToShortDateString();
			}
			private set
			{
				_PluginDate = value;
			}
		}
		[Category("KIT.Appearance"), Description("Context Information for the actual Plugin.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ContextInformation
		{
			// Falls back to GuiInfo.Description at runtime when no explicit text is set.
			get
			{
				if(_ContextInformation == string.Empty)
				{
					if(DesignMode)
					{
						return _ContextInformation;
					}
					if(PluginInit == null || PluginInit.GuiInfo == null)
					{
						return string.Empty;
					}
					return PluginInit.GuiInfo.Description;
				}
				return _ContextInformation;
			}
			set
			{
				_ContextInformation = value;
			}
		}

		[Category("KIT.Appearance"), Description("Decide if PluginColor should be used in the title bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool UsePluginColor
		{
			get
			{
				return _UsePluginColor;
			}
			set
			{
				_UsePluginColor = value;
			}
		}
		[Category("KIT.Appearance"), Description("If there is Help available. Show Help Button in Title Bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool ShowHelpButton
		{
			get
			{
				return _ShowHelpButton;
			}
			set
			{
				_ShowHelpButton = value;
			}
		}

		[Category("KIT.Appearance"), Description("Plugin Color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color PluginColor
		{
			get
			{
				if(_PluginColor == System.Drawing.Color.Empty)
				{
					if(DesignMode)
					{
						return _PluginColor;
					}
					if(PluginInit == null || PluginInit.GuiInfo == null)
					{
						return System.Drawing.Color.Empty;
					}
					return PluginInit.GuiInfo.Color;
				}
				return _PluginColor;
			}
			set
			{
				_PluginColor = value;
			}
		}

		/// <summary>
		/// Both screenshot commands share this handler, and the sender decides the capture. The
		/// active-window command shoots this form, and the all-screen command shoots the screen
		/// that contains the form. Any other sender leaves image null, so nothing happens.
		/// </summary>
		private void cmdScreenShot_Execute(object sender, System.EventArgs e)
		{
			string strHeader = string.Empty;
			string strFilename = string.Empty;
			string strExtension = "png";
			string strFilter = "Bild Dateien (*.png)|*.png";

			Bitmap image = null;
			if(sender == cmdScreenShotActive)
			{
				image = ApplicationErrorHandling.ScreenShot(this);
				strHeader = "Speichere das Fenster-Foto";
				strFilename = "Fenster-Foto";
			}
			else if(sender == cmdScreenShotAll)
			{
				image = ApplicationErrorHandling.ScreenShot(Screen.FromControl(this));
				strHeader = "Speichere das Bildschirm-Foto";
				strFilename = "Bildschirm-Foto";
			}
			if(image != null)
			{
				//Fenster mit Speichern Dialog aufbauen.
				using(image)
				using(SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.DefaultExt = strExtension;
					dlg.Title = strHeader;
					dlg.AddExtension = true;
					dlg.FileName = strFilename;
					dlg.Filter = strFilter;
					dlg.OverwritePrompt = true;
					dlg.ValidateNames = true;

					// Fenster anzeigen und auswerten
					switch(dlg.ShowDialog())
					{
						// OK and Yes both save as PNG; any other dialog result skips saving. A
						// save failure is caught and reported in an error box instead of
						// propagating.
						case DialogResult.OK:
						case DialogResult.Yes:
							//Jetzt wird abgespeichert
							try
							{
								image.Save(dlg.FileName, ImageFormat.Png);
								MessageBox.Show(dlg.FileName + " wurde abgespeichert.", "Bild gespeichert");
							}
							catch(Exception)
							{
								MessageBox.Show(dlg.FileName + " konnte nicht korrekt abgespeichert werden.", "Fehler beim speichern", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							break;
					}
				}
			}
		}

		private void cmdOfficeKitManagement_Execute(object sender, System.EventArgs e)
		{
			// The management command's Checked state is passed along as an argument when the
			// internal plugin is created.
			Loader.GetLocalLoader().CreatePluginInstance("#Internal.ShowFrameworkManagement", cmdOfficeKitManagement.Checked);
		}

		private void cmdFirstStartSetup_Execute(object sender, System.EventArgs e)
		{
			Loader.GetLocalLoader().CreatePluginInstance("#Internal.CallFirstStartHandling");
		}
		private void cmdFirstStartSetupChange_Execute(object sender, System.EventArgs e)
		{
			Loader.GetLocalLoader().CreatePluginInstance("#Internal.CallChangeInfoHandling");
		}
		/// <summary>
		/// Creates the licence refresh plugin and opens it as a modal dialog through
		/// IModalDialogUIHandling.
		/// </summary>
		private void cmdFirstStartLicenseChange_Execute(object sender, System.EventArgs e)
		{
			(Loader.GetLocalLoader().CreatePluginInstance("KIT.DbAdminTools.RefreshLicense") as IModalDialogUIHandling).OpenModal();
		}

		private void cmdForceShutDown_Execute(object sender, EventArgs e)
		{
			// BeginInvoke posts the shutdown to the form's message loop. The exception is
			// therefore thrown from a later message dispatch, after this command handler has
			// returned.
			this.BeginInvoke(new ThreadStart(ForceShutDownImp));
        }

        private void ForceShutDownImp()
        {
            throw new OfficeKit.ErrorHandling.ErrorHandler.ForceShutDownException("ForceShutDown Command");
        }

        #region Overrides
        /// <summary>
        /// The wait cursor is reset here only if closing was cancelled; otherwise OnClosed resets
        /// it after the window has closed.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				base.OnClosing(e);
			}
			finally
			{
				if(e.Cancel)
				{
					Cursor.Current = Cursors.Default;
				} 
			}

		}

		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Handlers are removed for all seven commands, including the management handler that the
		/// constructor attaches only for developers; removing a delegate that was never added
		/// leaves the event unchanged.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				cmdFirstStartLicenseChange.Execute -= new System.EventHandler(cmdFirstStartLicenseChange_Execute);
				cmdFirstStartSetupChange.Execute -= new System.EventHandler(cmdFirstStartSetupChange_Execute);
				cmdFirstStartSetup.Execute -= new System.EventHandler(cmdFirstStartSetup_Execute);
				cmdForceShutDown.Execute -= new System.EventHandler(cmdForceShutDown_Execute);
				cmdOfficeKitManagement.Execute -= new System.EventHandler(cmdOfficeKitManagement_Execute);
				cmdScreenShotActive.Execute -= new System.EventHandler(cmdScreenShot_Execute);
				cmdScreenShotAll.Execute -= new System.EventHandler(cmdScreenShot_Execute);
			}

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		/// <summary>
		/// A helper for derived classes that disposes each item in order and skips null entries.
		/// </summary>
		protected static void DisposeAll(params IDisposable[] items)
		{
			foreach(IDisposable d in items)
			{
				if(d != null)
				{
					d.Dispose();
				}
			}
		}

		#region Vom Designer bearbeitet
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdScreenShotActive;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdScreenShotAll;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdOfficeKitManagement;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdForceShutDown;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdFirstStartSetup;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdFirstStartSetupChange;
		protected IxvoTia.Wo5.GUITools.OKCommand cmdFirstStartLicenseChange;

		/// <summary>
		/// Shortcuts set here: Ctrl+Alt+F captures the active window, Ctrl+Alt+B captures the
		/// screen, and Ctrl+Shift+Alt+M opens management. Force shutdown starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
            this.cmdScreenShotActive = new IxvoTia.Wo5.GUITools.OKCommand();
            this.cmdScreenShotAll = new IxvoTia.Wo5.GUITools.OKCommand();
            this.cmdOfficeKitManagement = new IxvoTia.Wo5.GUITools.OKCommand();
            this.cmdForceShutDown = new IxvoTia.Wo5.GUITools.OKCommand();
            this.cmdFirstStartSetup = new IxvoTia.Wo5.GUITools.OKCommand();
            this.cmdFirstStartSetupChange = new IxvoTia.Wo5.GUITools.OKCommand();
            this.cmdFirstStartLicenseChange = new IxvoTia.Wo5.GUITools.OKCommand();
            this.SuspendLayout();
            // 
            // cmdScreenShotActive
            // 
            this.cmdScreenShotActive.ActiveForAutomaticMenuGeneration = true;
            this.cmdScreenShotActive.ExtraText = "";
            this.cmdScreenShotActive.ImageLarge = null;
            this.cmdScreenShotActive.ImageSmall = null;
            this.cmdScreenShotActive.ShortcutKeyDisplayString = "Strg+Alt+F";
            this.cmdScreenShotActive.ShortcutKeys = System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt;
            this.cmdScreenShotActive.Text = "Aktives Fenster fotografieren";
            this.cmdScreenShotActive.TextLine1 = "";
            this.cmdScreenShotActive.TextLine2 = "";
            this.cmdScreenShotActive.Execute += new System.EventHandler(this.cmdScreenShot_Execute);
            // 
            // cmdScreenShotAll
            // 
            this.cmdScreenShotAll.ActiveForAutomaticMenuGeneration = true;
            this.cmdScreenShotAll.ExtraText = "";
            this.cmdScreenShotAll.ImageLarge = null;
            this.cmdScreenShotAll.ImageSmall = null;
            this.cmdScreenShotAll.ShortcutKeyDisplayString = "Strg+Alt+B";
            this.cmdScreenShotAll.ShortcutKeys = System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt;
            this.cmdScreenShotAll.Text = "Bildschirm fotografieren";
            this.cmdScreenShotAll.TextLine1 = "";
            this.cmdScreenShotAll.TextLine2 = "";
            this.cmdScreenShotAll.Execute += new System.EventHandler(this.cmdScreenShot_Execute);
            // 
            // cmdOfficeKitManagement
            // 
            this.cmdOfficeKitManagement.ActiveForAutomaticMenuGeneration = true;
            this.cmdOfficeKitManagement.Enabled = false;
            this.cmdOfficeKitManagement.ExtraText = "";
            this.cmdOfficeKitManagement.ImageLarge = null;
            this.cmdOfficeKitManagement.ImageSmall = null;
            this.cmdOfficeKitManagement.ShortcutKeyDisplayString = "";
            this.cmdOfficeKitManagement.ShortcutKeys = System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt;
            this.cmdOfficeKitManagement.Text = "Management Fenster";
            this.cmdOfficeKitManagement.TextLine1 = "";
            this.cmdOfficeKitManagement.TextLine2 = "";
            this.cmdOfficeKitManagement.Visible = false;
            // 
            // cmdForceShutDown
            // 
            this.cmdForceShutDown.ActiveForAutomaticMenuGeneration = true;
            this.cmdForceShutDown.ExtraText = "";
            this.cmdForceShutDown.ImageLarge = null;
            this.cmdForceShutDown.ImageSmall = null;
            this.cmdForceShutDown.ShortcutKeyDisplayString = "";
            this.cmdForceShutDown.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.cmdForceShutDown.Text = "office freund komplett beenden";
            this.cmdForceShutDown.TextLine1 = "";
            this.cmdForceShutDown.TextLine2 = "";
            this.cmdForceShutDown.Execute += new System.EventHandler(this.cmdForceShutDown_Execute);
            this.cmdForceShutDown.Visible = false;
            // 
            // cmdFirstStartSetup
            // 
            this.cmdFirstStartSetup.ActiveForAutomaticMenuGeneration = true;
            this.cmdFirstStartSetup.ExtraText = "";
            this.cmdFirstStartSetup.ImageLarge = null;
            this.cmdFirstStartSetup.ImageSmall = null;
            this.cmdFirstStartSetup.ShortcutKeyDisplayString = "";
            this.cmdFirstStartSetup.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.cmdFirstStartSetup.Text = "Erster Start";
            this.cmdFirstStartSetup.TextLine1 = "";
            this.cmdFirstStartSetup.TextLine2 = "";
            this.cmdFirstStartSetup.Execute += new System.EventHandler(this.cmdFirstStartSetup_Execute);
            // 
            // cmdFirstStartSetupChange
            // 
            this.cmdFirstStartSetupChange.ActiveForAutomaticMenuGeneration = true;
            this.cmdFirstStartSetupChange.ExtraText = "";
            this.cmdFirstStartSetupChange.ImageLarge = null;
            this.cmdFirstStartSetupChange.ImageSmall = null;
            this.cmdFirstStartSetupChange.ShortcutKeyDisplayString = "";
            this.cmdFirstStartSetupChange.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.cmdFirstStartSetupChange.Text = "Erster Start Einstellungen ändern";
            this.cmdFirstStartSetupChange.TextLine1 = "";
            this.cmdFirstStartSetupChange.TextLine2 = "";
            this.cmdFirstStartSetupChange.Execute += new System.EventHandler(this.cmdFirstStartSetupChange_Execute);
            // 
            // cmdFirstStartLicenseChange
            // 
            this.cmdFirstStartLicenseChange.ActiveForAutomaticMenuGeneration = true;
            this.cmdFirstStartLicenseChange.ExtraText = "";
            this.cmdFirstStartLicenseChange.ImageLarge = null;
            this.cmdFirstStartLicenseChange.ImageSmall = null;
            this.cmdFirstStartLicenseChange.ShortcutKeyDisplayString = "";
            this.cmdFirstStartLicenseChange.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.cmdFirstStartLicenseChange.Text = "Aktuelle Lizenzdaten holen…";
            this.cmdFirstStartLicenseChange.TextLine1 = "";
            this.cmdFirstStartLicenseChange.TextLine2 = "";
            this.cmdFirstStartLicenseChange.Execute += new System.EventHandler(this.cmdFirstStartLicenseChange_Execute);
            // 
            // Wo5BasisWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "Wo5BasisWindow";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
