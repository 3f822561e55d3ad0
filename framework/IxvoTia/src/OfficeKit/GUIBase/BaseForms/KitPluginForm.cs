/*
 * A base form for plugins. The constructor registers the global error handler. Initialize stores
 * the plugin init info and object bag and then runs a virtual Initialize hook for subclasses. The
 * configuration id is split on "+" into two lazily cached parts. Once the form is shown, a
 * required license is checked; if it is missing, the user is asked whether to request a trial
 * license, a FatalPluginErrorException is thrown, and the form closes itself. Dispose is sent back
 * to the UI thread when it is called from another thread.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Remoting.Contexts;
using System.Windows.Forms;
using LizenceState = IxvoTia.OfficeKit.Logon.PrincipalAccess.LicenseManagement.LizenceState;
using License = IxvoTia.OfficeKit.Logon.License;



namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public class KitPluginForm : KITKryptonForm, IPluginHelperHandling, IProvidePluginInitInfoDelegate
    {
        /// <summary>
        /// Matches Dispose(bool) so BeginInvoke can re-enter Dispose on the UI thread.
        /// </summary>
        delegate void DisposeInvoker(bool disposing);
        /// <summary>
        /// Assigned only while still null, so the first non-null init info passed to Initialize is
        /// kept.
        /// </summary>
        private  PluginInitInfo _PluginInit;

        /// <summary>
        /// Cache for ConfigIdP; null means not computed yet.
        /// </summary>
        protected string configIdP;
        /// <summary>
        /// Cache for ConfigIdF; null means not computed yet.
        /// </summary>
        protected string configIdF;
        private FrameworksGlobalObjects _ObjectBag;
        private String[] stringSeparators = new string[] { "+" };
        /// <summary>
        /// An explicit override for RequiredLicense; null means fall back to the menu entry.
        /// </summary>
        private string requiredLicense;

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public KitPluginForm()
        {
            // Registered before InitializeComponent, so errors raised while the designer setup
            // runs already reach the global handler.
            ApplicationErrorHandling.AddGlobalErrorHandler();
            this.InitializeComponent();
            this.Icon = IxvoTia.Wo5.GUIBase.Properties.Resources.Wo5Logo;
        }

        #region Plugin initialization
        public Type PluginType
        {
            get { return typeof(IModalUIPlugin); }
        }

        protected PluginInitInfo PluginInit
        {
          get { return _PluginInit; }

        }

        /// <summary>
        /// Precondition: PluginInit must be non-null, that is, Initialize must have been given init
        /// info.
        /// </summary>
        protected string ConfigId
        {
            get { return PluginInit.ConfigurationId; }
        }
        /// <summary>
        /// For example "Abc+Def" gives "Abc". An id without "+" gives one part, so the result is
        /// string.Empty, and because that is cached as non-null it is not split again.
        /// </summary>
        protected string ConfigIdP
        {
            get
            {
                if (configIdP == null)
                {
                    string[] parts = ConfigIdParts();
                    configIdP = parts.Length > 1 ? parts[0] : string.Empty;
                }
                return configIdP;
            }
        }
        /// <summary>
        /// For example "Abc+Def" gives "Def", and "A+B+C" also gives "B", since any part after the
        /// second is ignored.
        /// </summary>
        protected string   ConfigIdF
        {
            get
            {
                if (configIdF == null)
                {
                    string[] parts = ConfigIdParts();
                    configIdF = parts.Length > 1 ? parts[1] : string.Empty;
                }
                return configIdF;
            }
        }
        private string[] ConfigIdParts()
        {
            // StringSplitOptions.None keeps empty parts, so "+X" gives P as empty and F as "X".
            return ConfigId.Split(stringSeparators, StringSplitOptions.None);
        }

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
            //Diese variable ist NULL wenn das Plugin mittels AddPlugin Methode eines Container Plugins hinzugefügt worden ist.

                if (_PluginInit == null)
                    _PluginInit = PluginInit;
                    // Not covered by the if above: the object bag is replaced on every call.
                    _ObjectBag = ObjectBag;

                // The subclass hook runs between SuspendLayout and ResumeLayout, so the controls
                // it adds are laid out once at the end.
                this.SuspendLayout();
                this.Initialize();
                this.ResumeLayout();
        }

        protected FrameworksGlobalObjects ObjectBag
        {
            get { return _ObjectBag; }
        }

        PluginInfo IPluginHelperHandling.GetPluginInfo()
        {
            Assembly ass = this.GetType().Assembly;
            // ConfigId is read only when PluginInit exists, which avoids dereferencing null; the
            // storage folder comes from the concrete subclass's assembly, not from this base
            // assembly.
            return new PluginInfo(this.ObjectBag, (this.PluginInit==null)?null:this.ConfigId, OfficeKitHelpers.GetAssemblyStorageFolder(ass), ass.GetName());
        }
        protected virtual void Initialize()
        { 
        }

        /// <summary>
        /// The order is: an explicitly set value, then the RequiredLicense of a MenuEntryInfo, then
        /// string.Empty. Setting an empty string disables the check in OnShown, while setting null
        /// restores the fallback.
        /// </summary>
        protected string RequiredLicense
        {
            get
            {
                if (requiredLicense != null)
                    return requiredLicense;
                else if (this.PluginInit != null && this.PluginInit.GuiInfo is MenuEntryInfo)
                    return ((MenuEntryInfo)this.PluginInit.GuiInfo).RequiredLicense;
                else
                    return string.Empty;
            }
            set
            {
                this.requiredLicense = value;
            }
        }
        #endregion

        #region IPluginHelperHandling
        /// <summary>
        /// All three comparisons are handed to PluginEqualityHandling with this form as the left
        /// operand.
        /// </summary>
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }
        #endregion

        #region ICallBackHandling Members
        /// <summary>
        /// Empty by default; subclasses override to react to callback ids.
        /// </summary>
        public virtual void KitCallBack(string CallBackId)
        {

        }
        public virtual void KitCallBack(string CallBackId, params object[] Params)
        {

        }

        #endregion

        #region IProvidePluginInitInfoDelegate Members

        GetInitInfoDelegate IProvidePluginInitInfoDelegate.GetDelegate()
        {
            // The anonymous method reads PluginInit each time it is invoked, so a caller that
            // invokes it before Initialize gets null.
            return delegate { return PluginInit; };
        }

        #endregion
         #region Lizenz.
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The check runs after the form is visible, so the no-license message appears over it.
            // Ohne Lizenz schließt das Fenster wie in KitWindow.WndProc: Mono ruft Shown nicht über WndProc auf (der Fehler ging
            // sonst in die Schleife des Hauptmenüs). Geschlossen wird nach dem Anzeigen, ein gesperrtes Fenster schließt Mono nicht.
            if (!string.IsNullOrEmpty(this.RequiredLicense))
                try
                {
                    // The default NoLicenseAction always ends in FatalPluginErrorException; other
                    // exceptions, for example from InitializeWithLicense, are not caught here.
                    this.CheckPluginLicense(this.RequiredLicense);
                }
                catch (ErrorHandler.FatalPluginErrorException)
                {
                    // NoLicenseAction disabled the form; BeginInvoke delays Close until the Shown
                    // handling has returned.
                    this.Enabled = true;
                    this.BeginInvoke(new MethodInvoker(this.Close));
                }
        }
        protected void CheckPluginLicense(string LicenseUID)
        {
            // A null license and an invalid license are treated the same way.
            AddonLicense lizenab = PrincipalAccess.GetValidAddonLicense(LicenseUID);

            if (lizenab == null || !lizenab.IsValid)
                NoLicenseAction(LicenseUID);
            else
                InitializeWithLicense(lizenab);
        }     
        private static IModalUIPlugin ModalUIPluginFactory(String CreationID, params object[] Parameters)
        {
            // The as-cast yields null when the created instance is not an IModalUIPlugin.
            return Loader.GetLocalLoader().CreatePluginInstance(CreationID, Parameters) as IModalUIPlugin;
        }

        protected virtual void InitializeWithLicense(AddonLicense license)
        { 
        }
        protected virtual void NoLicenseAction(string LicenseUID)
        {
            // Abort is set first, so whoever shows the form modally sees Abort once it closes.
            this.DialogResult = DialogResult.Abort;
            this.Enabled = false;

            if (MessageBox.Show("Zur Nutzung dieser Komponente liegt keine gültige Lizenz vor.\r\n"+
                "\r\nSie können jetzt versuchen eine Testlizenz zu beantragen. \r\n"+
                "Wenn Sie berechtigt sind, wird ihnen diese zugeteilt\r\n"+
                "und sie steht nach einem Programmneustart zur Verfügung.\r\n\r\nJetzt online beantragen?", "Lizenz", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                // On Yes the test-license plugin is opened modally with the same LicenseUID before
                // the exception below is thrown.
                IModalDialogUIHandling f8 = (Loader.GetLocalLoader().CreatePluginInstance("KIT.DbAdminTools.GetPluginTestLicense", LicenseUID)) as IModalDialogUIHandling;
                f8.OpenModal();
            }
            // Thrown whatever the user chose; OnShown catches it and closes the form.
            throw new ErrorHandler.FatalPluginErrorException();
        }
        protected virtual License HandleMissingPluginLicense(string LicenseUID)
        {
            return null;
        }
        /// <summary>
        /// True only for a non-null license whose IsValid is true.
        /// </summary>
        protected virtual bool IsPluginLicenseValid(License PluginLicense)
        {
            if (PluginLicense == null)
                return false;
            else if (PluginLicense.IsValid)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Every case is a no-op; subclasses override this to react to a license state.
        /// </summary>
        protected virtual void HandleLicenseState(LizenceState LicState)
        {
            switch (LicState)
            {
                case LizenceState.Nothing:
                    break;
                case LizenceState.NoLizenceFound:
                    break;
                case LizenceState.LizenceValid:
                    break;
                case LizenceState.LizenceInvalid:
                    break;
                case LizenceState.LizenceExpired:
                    break;
                case LizenceState.VorabLizenceFound:
                    break;
                case LizenceState.OwnerMisMatch:
                    break;
                case LizenceState.ModuleMisMatch:
                    break;
                case LizenceState.ErrorOnInternalLookUp:
                    break;
            }
        }

        #endregion
        protected override void Dispose( bool disposing )
		{
            // Disposal from another thread is marshalled to the UI thread; finalizer calls with
            // disposing false run directly. Ohne Handle (geschlossen) gleich hier: Monos InvokeRequired ist dann
            // wahr (unter .NET falsch), das BeginInvoke scheiterte beim Beenden mit einem Fehlerfenster.
            if (InvokeRequired & disposing & IsHandleCreated)
            {
                // Returns at once; the components are released later, when the UI thread runs
                // Dispose(true).
                BeginInvoke(new DisposeInvoker(this.Dispose), true);
            }
            else
            {

                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                // Runs on the UI thread, or directly for finalizer calls and for forms without a
                // handle.
                base.Dispose(disposing);
            }
		}

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Text = "KitPluginForm";
        }
        #endregion
    }
}
