using IxvoTia.OfficeKit.Framework.Shared.GUIBase.Wo5.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MainWindow : Wo5BasisWindow
    {
        private System.Drawing.Size _OptimizedResolution = new System.Drawing.Size(1024, 768);
        private bool _ContentAreaFixedSize = true;
        private bool _ContentAreaBorders = true;
        private int _ButtonBarWidth = 110;
        private int _ChildHeight = 34;
        private int _ChildDist = 5;
        private int _ChildNullDist = 10;
        private int _MenuStripHeight = 24;
        private int _StatusBarHeight = 24;
        private string _TabPagesMainMenuText = "TabPages";
        private int _GridColumnHeadersHeight = 22;
        private bool _ButtonBarWithPluginColor = false;
        private Padding _PaddingButtonBar;
        private string _PrintOwner = string.Empty;
        private PluginColorStyle PCS;
        protected bool ModalPluginOpened = false;

        /// Required designer variable.
        private IContainer components = null;

        protected Wo5StatusBar Wo5StatusBarMain;
        protected OKHeaderGroup OkHeaderGroupMain;
        private ButtonSpecHeaderGroup ButtonSpecHelpMain;
        protected OKBorderEdge OkBorderEdgeButtonBar;
        protected OKPanel OkPanelButtonBar;
        protected OKSplitButton OkButtonSortSplit;
        protected OKSplitButton OkButtonSendSplit;
        protected OKButton OkButtonExport;
        protected OKButton OkButtonCancel;
        protected OKButton OkButtonOK;
        protected OKSplitButton OkButtonOKSplit;
        protected OKButton OkButtonSettings;
        protected OKSplitButton OkButtonFilterSplit;
        protected OKSplitButton OkButtonPrintSplit;
        protected OKSplitButton OkButtonNewSplit;
        protected OKButton OkButtonPrint;
        protected OKButton OkButtonDelete;
        protected OKButton OkButtonEdit;
        protected OKButton OkButtonNew;
        protected OKButton OkButtonClose;
        private OKPanel OkPanelMenuStrip;
        protected MenuStrip MenuStripMain;
        public OKToolStripMenuItem DateiMenu;
        protected OKToolStripMenuItem TabPagesMenu;
        protected OKToolStripMenuItem AktionenMenu;
        protected OKToolStripMenuItem HilfeMenu;
        protected OKToolStripMenuItem SonstigesMenu;
        protected OKCommand CmdClose;
        protected OKCommand CmdOk;
        protected OKCommand CmdOkSplit;
        protected OKCommand CmdCancel;
        protected OKCommand CmdNew;
        protected OKCommand CmdNewSplit;
        protected OKCommand CmdEdit;
        protected OKCommand CmdDelete;
        protected OKCommand CmdSendAsEMail;
        protected OKCommand CmdExport;
        protected OKCommand CmdSortDropDown;
        protected OKCommand CmdFilterDropDown;
        protected OKCommand CmdSettings;
        protected OKCommand CmdPrint;
        protected OKCommand CmdPrintSplit;
        private ToolStripSeparator toolStripSeparator1;
        private OKToolStripMenuItem MenuHelpCompleteScreenShot;
        private OKToolStripMenuItem MenuHelpActivAreaShot;
        protected OKCommand CmdAbout;
        private OKToolStripMenuItem MenuHelpManagement;
        private OKToolStripMenuItem MenuDateiNewMandant;
        private OKCommand CmdNewMandant;
        private OKToolStripMenuItem MenuDateiOpenMandant;
        private OKCommand CmdOpenMandant;
        private System.Windows.Forms.ToolStripSeparator Sep1;
        private OKToolStripMenuItem MenuDateiImportWo4x;
        private OKCommand CmdImportWo4x;
        private System.Windows.Forms.ToolStripSeparator Sep2;
        private OKToolStripMenuItem MenuDateiDBReorganize;
        private OKCommand CmdDBReorganize;
        private OKToolStripMenuItem MenuDateiDBStructTest;
        private OKCommand CmdDBStructTest;
        private System.Windows.Forms.ToolStripSeparator Sep3;
        private IxvoTia.Wo5.GUITools.OKToolStripMenuItem MenuCompleteShutdown;
        private IxvoTia.Wo5.GUITools.OKToolStripMenuItem MenuChangeFirstStartSetup;
        protected IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny BtnSpecEigDatInfo;
        private IxvoTia.Wo5.GUITools.OKToolStripMenuItem MenuDateiBenutzervewaltung;
        private IxvoTia.Wo5.GUITools.OKCommand CmdBenutzerverwaltung;
        private IxvoTia.Wo5.GUITools.OKCommand CmdShowHandbuch;
        private IxvoTia.Wo5.GUITools.OKToolStripMenuItem MenuHelpHandbuch;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator Sep5;
        private OKToolStripMenuItem MenuDateiLicense;
        protected OKCommand CmdNewAsCopy;
        protected OKToolStripMenuItem MenuHelpAbout;

        #region Windows Form Designer generated code

        public Wo5MainWindow()
        {
            InitializeComponent();

            CmdImportWo4x.Visible = false;
            CmdNewMandant.Visible = false;
            CmdBenutzerverwaltung.Visible = false;
            this.Sep3.Visible = false;
            this.Sep1.Visible = false;
            this.CmdOpenMandant.Visible = false;
            this.Sep2.Visible = false;
            this.BtnSpecEigDatInfo.Visible = false;

        }
        private SizeF ConstsAtDpi = new SizeF(96, 96);

        private bool AdjustConstsToDpi()
        {
            if (ConstsAtDpi.Equals(CurrentAutoScaleDimensions))
                return false;


            _OptimizedResolution.Width = (int)Math.Round(_OptimizedResolution.Width * AutoScaleFactor.Width);
            _OptimizedResolution.Height = (int)Math.Round(_OptimizedResolution.Height * AutoScaleFactor.Height);
            _ButtonBarWidth = (int)Math.Round(_ButtonBarWidth * AutoScaleFactor.Width);
            _ChildHeight = (int)Math.Round(_ChildHeight * AutoScaleFactor.Height);
            _ChildDist = (int)Math.Round(_ChildDist * AutoScaleFactor.Height);
            _ChildNullDist = (int)Math.Round(_ChildNullDist * AutoScaleFactor.Height);
            _PaddingButtonBar.Top = (int)Math.Round(_PaddingButtonBar.Top * AutoScaleFactor.Height);
            _PaddingButtonBar.Bottom = (int)Math.Round(_PaddingButtonBar.Bottom * AutoScaleFactor.Height);
            _PaddingButtonBar.Left = (int)Math.Round(_PaddingButtonBar.Left * AutoScaleFactor.Width);
            _PaddingButtonBar.Right = (int)Math.Round(_PaddingButtonBar.Right * AutoScaleFactor.Width);
            _GridColumnHeadersHeight = (int)Math.Round(_GridColumnHeadersHeight * AutoScaleFactor.Height);
            _MenuStripHeight = (int)Math.Round(_MenuStripHeight * AutoScaleFactor.Height);
            _StatusBarHeight = (int)Math.Round(_StatusBarHeight * AutoScaleFactor.Height);

            ConstsAtDpi = CurrentAutoScaleDimensions;
            return true;
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (AdjustConstsToDpi())
                base.ScaleControl(factor, specified);
        }


        protected override void Initialize()
        {
            if(PluginColor == System.Drawing.Color.Empty)
                PluginColor = System.Drawing.ColorTranslator.FromHtml("#270EE2");

            base.Initialize();

            CustomSettings();
            CustomLayout();

            //First Start License Settings
            bool HasUserRight = true;
            cmdFirstStartLicenseChange.Enabled = HasUserRight;
            cmdFirstStartLicenseChange.Visible = HasUserRight && UserAccessRights.HasUserRight( // Change First Start Setup Settings;
                                            UserAccessRights.StandardScopes.Verwaltung,
                                            UserAccessRights.Verwaltung.KonfigurationsEinstellungen,
                                            false);
            Sep5.Visible = HasUserRight;

            CmdBenutzerverwaltung.Execute += new System.EventHandler(CmdBenutzerverwaltung_Execute);
            CmdClose.Execute += new System.EventHandler(this.ClosePlugin);
            CmdAbout.Execute += new System.EventHandler(this.About);
            CmdNew.Execute += new System.EventHandler(this.CmdNewEditRemote_FromGrid);
            CmdNewSplit.Execute += new System.EventHandler(this.CmdNewEditRemote_FromGrid);
            CmdNewAsCopy.Execute += new System.EventHandler(this.CmdNewEditRemote_FromGrid);
            CmdEdit.Execute += new System.EventHandler(this.CmdNewEditRemote_FromGrid);
            CmdSendAsEMail.Execute += new System.EventHandler(this.CmdSend_Execute);
            CmdDelete.Execute += new System.EventHandler(this.CmdDelete_Execute);
            CmdPrint.Execute += new System.EventHandler(this.CmdPrint_Execute);
            CmdPrintSplit.Execute += new System.EventHandler(this.CmdPrint_Execute);
            CmdExport.Execute += new System.EventHandler(this.CmdExport_Execute);
            CmdSettings.Execute += new System.EventHandler(this.OpenSettingsPluign);

            InitializeNavigation();

            this.HandleConfigIdFsOnInitialization();
            this.HandleConfigIdPsOnInitialization();
        }

        protected override void OnNeedPaint(object sender, NeedLayoutEventArgs e)
        {
            base.OnNeedPaint(sender, e);

            if (e.NeedLayout)
                AdjustOkHeaderGroupMain();
        }

        protected virtual void CustomSettings()
        {
            PCS = new PluginColorStyle(this.PluginColor);

            ButtonBarWithPluginColor = true;

            OkPanelMenuStrip.StateNormal.Color1 = Color.LightGray;
            OkPanelMenuStrip.StateNormal.Color2 = Color.LightGray;
            OkPanelMenuStrip.StateNormal.ColorStyle = PaletteColorStyle.Rounded;
            MenuStripMain.BackColor = Wo5Colors.MenuStripBackColor;
            this.BackColor = Wo5Colors.MainFormBackColor;
            Wo5StatusBarMain.WorkInfo = string.Empty;
            Wo5StatusBarMain.UserInfo = PluginUser;
            this.Wo5StatusBarMain.ContextInfo = ContextInformation;
            UpdatePluginTitelValues();

            OkHeaderGroupMain.ButtonSpecs["9C789A49D2E8490C9C789A49D2E8490C"].Visible = ShowHelpButton;

            if (UsePluginColor)
                OkHeaderGroupMain.StateNormal.HeaderPrimary.Back.Color1 = PluginColor;

            if (ButtonBarWithPluginColor)
            {
                OkPanelButtonBar.StateNormal.ColorStyle = PaletteColorStyle.Solid;
                OkPanelButtonBar.StateNormal.Color1 = PCS.Mittel;
                OkBorderEdgeButtonBar.StateCommon.ColorStyle = PaletteColorStyle.Solid;
                OkBorderEdgeButtonBar.StateCommon.Color1 = PCS.Mittel;
                OkBorderEdgeButtonBar.StateCommon.Width = 5;
                OkHeaderGroupMain.StateCommon.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Solid;
                OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
                OkHeaderGroupMain.StateNormal.HeaderPrimary.Back.Color1 = PCS.Mittel;
            }
            else
            {
                OkPanelButtonBar.StateNormal.Color1 = Color.Gainsboro;
                OkHeaderGroupMain.StateCommon.HeaderPrimary.Back.ColorStyle = PaletteColorStyle.Rounding4;
                OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
                OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.Draw = InheritBool.False;
                OkHeaderGroupMain.StateNormal.HeaderPrimary.Back.Color2 = PCS.Mittel;
            }
        }

        protected virtual void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            if (e.ProvidedInfo.Length == 0)
                Wo5StatusBarMain.ContextInfo = this.ContextInformation;
            else
                Wo5StatusBarMain.ContextInfo = e.ProvidedInfo;
        }

        /// <summary>
        /// Hängt OnContextInformation an das ProvidInfo-Ereignis jedes Steuerelements der Maske
        /// (die Steuerelemente bringen je einen eigenen Handler-Typ mit), damit ihre Hinweise in der Statusleiste stehen.
        /// </summary>
        protected void AttachContextInfos()
        {
            AttachContextInfos(Controls);
        }

        private void AttachContextInfos(Control.ControlCollection Ctrls)
        {
            var Handler = typeof(Wo5MainWindow).GetMethod(nameof(OnContextInformation), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            foreach (Control Ctrl in Ctrls)
            {
                var ProvidInfo = Ctrl.GetType().GetEvent("ProvidInfo");
                if (ProvidInfo != null)
                    ProvidInfo.AddEventHandler(Ctrl, Delegate.CreateDelegate(ProvidInfo.EventHandlerType, this, Handler));
                AttachContextInfos(Ctrl.Controls);
            }
        }

        /// <summary>Löst OnContextInformation wieder von den Steuerelementen (Gegenstück zu AttachContextInfos).</summary>
        protected void DetachContextInfos()
        {
            DetachContextInfos(Controls);
        }

        private void DetachContextInfos(Control.ControlCollection Ctrls)
        {
            var Handler = typeof(Wo5MainWindow).GetMethod(nameof(OnContextInformation), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            foreach (Control Ctrl in Ctrls)
            {
                var ProvidInfo = Ctrl.GetType().GetEvent("ProvidInfo");
                if (ProvidInfo != null)
                    ProvidInfo.RemoveEventHandler(Ctrl, Delegate.CreateDelegate(ProvidInfo.EventHandlerType, this, Handler));
                DetachContextInfos(Ctrl.Controls);
            }
        }

        protected virtual void CustomLayout()
        {
            // Alle Anpassungen, die in _Layouts.cs nicht berücksichtigt sind

            AdjustLayout();
        }

        /// <summary>
        /// This  method should be overriden in subclass for providing other methods before the first item of the submenu Aktionen.
        /// </summary>
        protected virtual void BeforeFirstAktionenItem()
        { }
        /// <summary>
        /// This  method should be overriden in subclass for providing other methods after the last item of the submenu Aktionen.
        /// </summary>
        protected virtual void AfterLastAktionenItem()
        { }
        /// <summary>
        /// This  method should be overriden in subclass for providing other methods after an item of the submenu Aktionen.
        /// </summary>
        /// <param name="Index">Index >= 0; Item Number in the menu menu - maybe 0 greater then Index of Aktionen - Menu in Controls-Property </param>
        protected virtual void AfterAktionenItem(int Index)
        { }
        /// <summary>
        /// This  method should be overriden in subclass for providing other methods before the first item of the submenu TabPages of the main menu.
        /// </summary>
        protected virtual void BeforeFirstMainTabPagesItem()
        { }
        /// <summary>
        /// This  method should be overriden in subclass for providing other methods after the last item of the submenu TabPages of the main menu.
        /// </summary>
        protected virtual void AfterLastMainTabPagesItem()
        { }
        /// <summary>
        /// This  method should be overriden in subclass for providing other initializations.
        /// </summary>
        protected virtual void InitializeNavigation()
        { }

        /// <summary>
        /// This method must be overriden in subclass to handle all multi - calls to the plugin - method CallPluginMethod. The method  will be called on initialize the plugin userinterface. For more informations see <seealso cref="Wo5PluginCallMethod"/>
        /// </summary>
        protected virtual void HandleConfigIdPsOnInitialization()
        {
            if(this.PluginInit != null)
                PrintOwner = $"{PluginInit.CompanyId}.{PluginInit.PluginId}.{"Print+" + ConfigIdF}";

            switch (this.ConfigIdP)
            {
                case "NeuAlsKopie":
                case "NeuVonTemplate": InitNewCall?.Invoke(this, null); break;
                case "Bearbeiten": InitEditCall?.Invoke(this, null); break;
                case "Grundeinstellung":
                    InitSettingsCall?.Invoke(this, null);
                    OkHeaderGroupMain.ValuesPrimary.Image = IxvoTia.Wo5.GUIBase.Properties.Resources.Properties_16;
                    OkHeaderGroupMain.StateNormal.HeaderPrimary.Content.Padding = new Padding(7, 7, -1, 5);
                    break;
                case "VonSichSelbst": InitFromitselfCall?.Invoke(this, null); break;
                case "Print": break;
                default:
                    OkHeaderGroupMain.StateNormal.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
                    OkHeaderGroupMain.ValuesPrimary.Image = null;
                    break;
            }
        }

        /// <summary>
        /// This method must be overriden in subclass to handle all multi - calls to the plugin - method CallPluginMethod. The method  will be called on initialize the plugin userinterface. For more informations see <seealso cref="Wo5PluginCallMethod"/>
        /// </summary>
        protected virtual void HandleConfigIdFsOnInitialization()
        { }
        /// <summary>
        /// This  method should be overriden in subclass to handle the click - event for the print button of the plugin main user interface.
        /// </summary>
        /// <param name="sender">The object, which has invoked the method.</param>
        /// <param name="e"> A <see cref="EventArgs"/> object, if any event was triggered.</param>
        protected virtual void CmdPrint_Execute(object sender, EventArgs e)
        { }
        /// <summary>
        /// This  method should be overriden in subclass to handle the click - event for the export button of the plugin main user interface.
        /// </summary>
        /// <param name="sender">The object, which has invoked the method.</param>
        /// <param name="e"> A <see cref="EventArgs"/> object, if any event was triggered.</param>
        protected virtual void CmdExport_Execute(object sender, EventArgs e)
        { }
        /// <summary>
        /// This  method should be overriden in subclass to handle the click - event for the send button of the plugin main user interface.
        /// </summary>
        /// <param name="sender">The object, which has invoked the method.</param>
        /// <param name="e"> A <see cref="EventArgs"/> object, if any event was triggered.</param>
        protected virtual void CmdSend_Execute(object sender, EventArgs e)
        { }
        /// <summary>
        /// This  method should be overriden in subclass to handle the click - event for the delete button of the plugin main user interface.
        /// </summary>
        /// <param name="sender">The object, which has invoked the method.</param>
        /// <param name="e"> A <see cref="EventArgs"/> object, if any event was triggered.</param>
        protected virtual void CmdDelete_Execute(object sender, EventArgs e)
        {
            MessageBox.Show("Das Löschen muß an dieser Stelle noch implementiert werden.", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// This  method should be overriden in subclass to handle the new and edit commands of the plugin main user interface.
        /// </summary>
        /// <param name="sender">The object, which has invoked the method.</param>
        /// <param name="e"> A <see cref="EventArgs"/> object, if any event was triggered.</param>
        protected virtual void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
        { }

        /// <summary>
        /// This event is triggered if a mask - plugin was called in a new case.
        /// </summary>
        [Category("KIT.Event"), Description("This  event is triggered if a mask - plugin was called in a new case.")]
        public event InitNewIdPDelegate InitNewCall;

        /// <summary>
        /// This event is triggered if a mask - plugin was called in a edit case.
        /// </summary>
        [Category("KIT.Event"), Description("This  event is triggered if a mask - plugin was called in a edit case.")]
        public event InitEditIdPDelegate InitEditCall;

        /// <summary>
        /// This event is triggered if a mask - plugin was called in a settings case.
        /// </summary>
        [Category("KIT.Event"), Description("This  event is triggered if a mask - plugin was called in a settings case.")]
        public event InitSettingsIdPDelegate InitSettingsCall;

        /// <summary>
        /// This event is triggered if a mask - plugin was called in a from its self case.
        /// </summary>
        [Category("KIT.Event"), Description("This  event is triggered if a mask - plugin was called in a from its self case.")]
        public event InitFromItselfIdPDelegate InitFromitselfCall;

        /// <summary>
        /// This method is implemented to open a PluginWindow as modal window.
        /// </summary>
        /// <param name="PluginCreationId">The project id of the plugin project to open.</param>
        protected void OpenPluginModal(string PluginCreationId)
        {
            OpenPluginModal(PluginCreationId, new object[] { });
        }

        /// <summary>
        /// This method is implemented to open a PluginWindow as modal window.
        /// </summary>
        /// <param name="PluginCreationId">The project id of the plugin project to open.</param>
        /// <param name="CtorParams">Additional parameters for the <see cref="MarshalByRefObject"/> derived plugin class.</param>
        protected void OpenPluginModal(string PluginCreationId, params object[] CtorParams)
        {
            Cursor.Current = Cursors.WaitCursor;
            
            if (!(RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance(PluginCreationId, CtorParams) is MarshalByRefObject O)) 
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            using (var containerModal = new LifetimeServices.PluginContainer<Plugin.PluginInterfaces.IModalUIPlugin>(O))
            {
                Cursor.Current = Cursors.Default;
                containerModal.Plugin.OpenModal();
            }
        }

        protected void SetButtonStyleForButtonBar(Control child)
        {
            if (child is IOKButtonCommon)
            {
                var b = (IOKButtonCommon)child;

                b.OverrideDefault.Back.ColorStyle = PaletteColorStyle.Solid;
                b.OverrideDefault.Back.Color1 = PCS.Focus;
                b.OverrideDefault.Content.ShortText.ColorStyle = PaletteColorStyle.Solid;
                b.OverrideDefault.Content.ShortText.Color1 = Wo5Colors.ActiveForeColor;
                b.OverrideDefault.Border.ColorStyle = PaletteColorStyle.Inherit;
                b.OverrideDefault.Border.Color1 = PCS.Dunkel;
                b.OverrideDefault.Border.DrawBorders = PaletteDrawBorders.All;

                b.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
                b.StateCommon.Back.Color1 = PCS.Mittel;
                b.StateCommon.Border.ColorStyle = PaletteColorStyle.Inherit;
                b.StateCommon.Border.Color1 = PCS.Dunkel;
                b.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;

                b.StateTracking.Back.ColorStyle = PaletteColorStyle.Solid;
                b.StateTracking.Back.Color1 = PCS.Dunkel;
                b.StateTracking.Content.ShortText.ColorStyle = PaletteColorStyle.Solid;
                b.StateTracking.Content.ShortText.Color1 = Wo5Colors.MainFormBackColor;

                b.StatePressed.Back.ColorStyle = PaletteColorStyle.Solid;
                b.StatePressed.Back.Color1 = PCS.Focus;
                b.StatePressed.Content.ShortText.ColorStyle = PaletteColorStyle.Solid;
                b.StatePressed.Content.ShortText.Color1 = Wo5Colors.ActiveForeColor;

                b.OverrideFocus.Back.ColorStyle = PaletteColorStyle.Solid;
                b.OverrideFocus.Back.Color1 = PCS.Focus;
                b.OverrideFocus.Content.ShortText.ColorStyle = PaletteColorStyle.Solid;
                b.OverrideFocus.Content.ShortText.Color1 = Wo5Colors.ActiveForeColor;

                b.StateDisabled.Back.ColorStyle = PaletteColorStyle.Solid;
                b.StateDisabled.Back.Color1 = PCS.Mittel;
                b.StateDisabled.Border.ColorStyle = PaletteColorStyle.Inherit;
                b.StateDisabled.Border.Color1 = PCS.Dunkel;
                b.StateDisabled.Border.ColorStyle = PaletteColorStyle.Inherit;
                b.StateDisabled.Content.ShortText.ColorStyle = PaletteColorStyle.Solid;
                b.StateDisabled.Content.ShortText.Color1 = PCS.Dunkel;
            }
        }
#endregion
    }
}
