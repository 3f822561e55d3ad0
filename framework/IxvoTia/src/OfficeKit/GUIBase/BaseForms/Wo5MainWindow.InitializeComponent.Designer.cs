using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Properties;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    public partial class Wo5MainWindow : Wo5BasisWindow
    {
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Wo5MainWindow));
            this.Wo5StatusBarMain = new OfficeKit.Framework.Shared.GUIBase.Wo5.BaseForms.Wo5StatusBar();
            this.OkHeaderGroupMain = new IxvoTia.Wo5.GUITools.OKHeaderGroup();
            this.ButtonSpecHelpMain = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this.OkBorderEdgeButtonBar = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.OkPanelButtonBar = new IxvoTia.Wo5.GUITools.OKPanel();
            this.OkButtonSortSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.CmdSortDropDown = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonSendSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.CmdSendAsEMail = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonExport = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdExport = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdCancel = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonOK = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdOk = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonOKSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.CmdOkSplit = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonSettings = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdSettings = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonFilterSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.CmdFilterDropDown = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonPrintSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.CmdPrintSplit = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonNewSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.CmdNewSplit = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonPrint = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdPrint = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonDelete = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdDelete = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonEdit = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdEdit = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonNew = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdNew = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkButtonClose = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdClose = new IxvoTia.Wo5.GUITools.OKCommand();
            this.OkPanelMenuStrip = new IxvoTia.Wo5.GUITools.OKPanel();
            this.MenuStripMain = new MenuStrip();
            this.DateiMenu = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.MenuDateiNewMandant = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdNewMandant = new IxvoTia.Wo5.GUITools.OKCommand();
            this.MenuDateiOpenMandant = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdOpenMandant = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Sep1 = new ToolStripSeparator();
            this.MenuDateiImportWo4x = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdImportWo4x = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Sep2 = new ToolStripSeparator();
            this.MenuDateiDBReorganize = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdDBReorganize = new IxvoTia.Wo5.GUITools.OKCommand();
            this.MenuDateiDBStructTest = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdDBStructTest = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Sep3 = new ToolStripSeparator();
            this.MenuDateiBenutzervewaltung = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdBenutzerverwaltung = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Sep5 = new ToolStripSeparator();
            this.MenuDateiLicense = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.TabPagesMenu = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.AktionenMenu = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.SonstigesMenu = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.HilfeMenu = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.MenuHelpCompleteScreenShot = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.MenuHelpActivAreaShot = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.MenuHelpManagement = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.MenuCompleteShutdown = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.MenuChangeFirstStartSetup = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.MenuHelpHandbuch = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdShowHandbuch = new IxvoTia.Wo5.GUITools.OKCommand();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.MenuHelpAbout = new IxvoTia.Wo5.GUITools.OKToolStripMenuItem();
            this.CmdAbout = new IxvoTia.Wo5.GUITools.OKCommand();
            this.BtnSpecEigDatInfo = new ButtonSpecAny();
            this.CmdNewAsCopy = new IxvoTia.Wo5.GUITools.OKCommand();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)((global::IxvoTia.OfficeKit.Krypton.Toolkit.KryptonHeaderGroup)(this.OkHeaderGroupMain)).Panel).BeginInit();
            ((global::System.Windows.Forms.Control)((global::IxvoTia.OfficeKit.Krypton.Toolkit.KryptonHeaderGroup)(this.OkHeaderGroupMain)).Panel).SuspendLayout();
            ((global::System.Windows.Forms.Control)(this.OkHeaderGroupMain)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            ((global::System.Windows.Forms.Control)(this.OkPanelButtonBar)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelMenuStrip)).BeginInit();
            ((global::System.Windows.Forms.Control)(this.OkPanelMenuStrip)).SuspendLayout();
            this.MenuStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOfficeKitManagement
            // 
            this.cmdOfficeKitManagement.Enabled = true;
            this.cmdOfficeKitManagement.Visible = true;
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.ButtonBarWidth = 110;
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(12, 692);
            this.Wo5StatusBarMain.Name = "Wo5StatusBarMain";
            this.Wo5StatusBarMain.Size = new System.Drawing.Size(885, 30);
            this.Wo5StatusBarMain.TabIndex = 2;
            this.Wo5StatusBarMain.TabStop = false;
            this.Wo5StatusBarMain.UserInfo = "Admin";
            this.Wo5StatusBarMain.WorkInfo = null;
            this.Wo5StatusBarMain.WorkInfoColor = System.Drawing.Color.Empty;
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.ButtonSpecs.AddRange(new global::IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this.ButtonSpecHelpMain});
            this.OkHeaderGroupMain.GroupBackStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.TabNavigatorStack;
            this.OkHeaderGroupMain.GroupBorderStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ButtonListItem;
            this.OkHeaderGroupMain.HeaderStylePrimary = global::IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.DockActive;
            this.OkHeaderGroupMain.HeaderVisibleSecondary = false;
            this.OkHeaderGroupMain.Location = new System.Drawing.Point(12, 88);
            this.OkHeaderGroupMain.Name = "OkHeaderGroupMain";
            // 
            // OkHeaderGroupMain.Panel
            // 
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkBorderEdgeButtonBar);
            this.OkHeaderGroupMain.Panel.Controls.Add(this.OkPanelButtonBar);
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(885, 585);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.TabIndex = 1;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // ButtonSpecHelpMain
            // 
            this.ButtonSpecHelpMain.Image = ((System.Drawing.Image)(resources.GetObject("ButtonSpecHelpMain.Image")));
            this.ButtonSpecHelpMain.Style = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.LowProfile;
            this.ButtonSpecHelpMain.UniqueName = "9C789A49D2E8490C9C789A49D2E8490C";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(774, 0);
            this.OkBorderEdgeButtonBar.Name = "OkBorderEdgeButtonBar";
            this.OkBorderEdgeButtonBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 546);
            this.OkBorderEdgeButtonBar.TabIndex = 0;
            this.OkBorderEdgeButtonBar.TabStop = false;
            this.OkBorderEdgeButtonBar.Text = "okBorderEdge1";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.OkButtonSortSplit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonSendSplit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonExport);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonCancel);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonOK);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonOKSplit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonSettings);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonFilterSplit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonPrintSplit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonNewSplit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonPrint);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonDelete);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonEdit);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonNew);
            this.OkPanelButtonBar.Controls.Add(this.OkButtonClose);
            this.OkPanelButtonBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.OkPanelButtonBar.Location = new System.Drawing.Point(775, 0);
            this.OkPanelButtonBar.Name = "OkPanelButtonBar";
            this.OkPanelButtonBar.PanelBackStyle = global::IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonStandalone;
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 546);
            this.OkPanelButtonBar.TabIndex = 1;
            this.OkPanelButtonBar.TabStop = true;
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.KryptonCommand = this.CmdSortDropDown;
            this.OkButtonSortSplit.Location = new System.Drawing.Point(13, 300);
            this.OkButtonSortSplit.Name = "OkButtonSortSplit";
            this.OkButtonSortSplit.PluginStyle = null;
            this.OkButtonSortSplit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonSortSplit.Splitter = false;
            this.OkButtonSortSplit.TabIndex = 47;
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // CmdSortDropDown
            // 
            this.CmdSortDropDown.ActiveForAutomaticMenuGeneration = false;
            this.CmdSortDropDown.ExtraText = "";
            this.CmdSortDropDown.ImageLarge = null;
            this.CmdSortDropDown.ImageSmall = null;
            this.CmdSortDropDown.ShortcutKeyDisplayString = "";
            this.CmdSortDropDown.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdSortDropDown.Text = "Sortieren";
            this.CmdSortDropDown.TextLine1 = "";
            this.CmdSortDropDown.TextLine2 = "";
            this.CmdSortDropDown.Visible = false;
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.KryptonCommand = this.CmdSendAsEMail;
            this.OkButtonSendSplit.Location = new System.Drawing.Point(13, 253);
            this.OkButtonSendSplit.Name = "OkButtonSendSplit";
            this.OkButtonSendSplit.PluginStyle = null;
            this.OkButtonSendSplit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonSendSplit.TabIndex = 46;
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // CmdSendAsEMail
            // 
            this.CmdSendAsEMail.ActiveForAutomaticMenuGeneration = true;
            this.CmdSendAsEMail.ExtraText = "";
            this.CmdSendAsEMail.ImageLarge = null;
            this.CmdSendAsEMail.ImageSmall = Resources.SendMail_16;
            this.CmdSendAsEMail.ShortcutKeyDisplayString = "Strg+Umschalt+S";
            this.CmdSendAsEMail.ShortcutKeys = ((System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.Shift | global::System.Windows.Forms.Keys.Control) 
            | global::System.Windows.Forms.Keys.S)));
            this.CmdSendAsEMail.Text = "Senden";
            this.CmdSendAsEMail.TextLine1 = "";
            this.CmdSendAsEMail.TextLine2 = "";
            this.CmdSendAsEMail.Visible = false;
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.KryptonCommand = this.CmdExport;
            this.OkButtonExport.Location = new System.Drawing.Point(13, 276);
            this.OkButtonExport.Name = "OkButtonExport";
            this.OkButtonExport.Size = new System.Drawing.Size(85, 23);
            this.OkButtonExport.TabIndex = 45;
            this.OkButtonExport.Values.Text = "";
            // 
            // CmdExport
            // 
            this.CmdExport.ActiveForAutomaticMenuGeneration = true;
            this.CmdExport.ExtraText = "";
            this.CmdExport.ImageLarge = null;
            this.CmdExport.ImageSmall = Resources.Export_16;
            this.CmdExport.ShortcutKeyDisplayString = "Strg+E";
            this.CmdExport.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.E)));
            this.CmdExport.Text = "Export";
            this.CmdExport.TextLine1 = "";
            this.CmdExport.TextLine2 = "";
            this.CmdExport.Visible = false;
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.KryptonCommand = this.CmdCancel;
            this.OkButtonCancel.Location = new System.Drawing.Point(13, 86);
            this.OkButtonCancel.Name = "OkButtonCancel";
            this.OkButtonCancel.Size = new System.Drawing.Size(85, 23);
            this.OkButtonCancel.TabIndex = 44;
            this.OkButtonCancel.Values.Text = "";
            // 
            // CmdCancel
            // 
            this.CmdCancel.ActiveForAutomaticMenuGeneration = true;
            this.CmdCancel.ExtraText = "";
            this.CmdCancel.ImageLarge = null;
            this.CmdCancel.ImageSmall = null;
            this.CmdCancel.ShortcutKeyDisplayString = "";
            this.CmdCancel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdCancel.Text = "Abbrechen";
            this.CmdCancel.TextLine1 = "";
            this.CmdCancel.TextLine2 = "";
            this.CmdCancel.Visible = false;
            this.CmdCancel.Execute += new System.EventHandler(this.CmdCancel_Execute);
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.KryptonCommand = this.CmdOk;
            this.OkButtonOK.Location = new System.Drawing.Point(13, 38);
            this.OkButtonOK.Name = "OkButtonOK";
            this.OkButtonOK.Size = new System.Drawing.Size(85, 23);
            this.OkButtonOK.TabIndex = 43;
            this.OkButtonOK.Values.Text = "";
            // 
            // CmdOk
            // 
            this.CmdOk.ActiveForAutomaticMenuGeneration = true;
            this.CmdOk.ExtraText = "";
            this.CmdOk.ImageLarge = null;
            this.CmdOk.ImageSmall = Resources.Check_16;
            this.CmdOk.ShortcutKeyDisplayString = "Strg+O";
            this.CmdOk.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.O)));
            this.CmdOk.Text = "Schließen";
            this.CmdOk.TextLine1 = "";
            this.CmdOk.TextLine2 = "";
            this.CmdOk.Visible = false;
            this.CmdOk.Execute += new System.EventHandler(this.CmdOK_Execute);
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.KryptonCommand = this.CmdOkSplit;
            this.OkButtonOKSplit.Location = new System.Drawing.Point(13, 62);
            this.OkButtonOKSplit.Name = "OkButtonOKSplit";
            this.OkButtonOKSplit.PluginStyle = null;
            this.OkButtonOKSplit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonOKSplit.TabIndex = 42;
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // CmdOkSplit
            // 
            this.CmdOkSplit.ActiveForAutomaticMenuGeneration = true;
            this.CmdOkSplit.ExtraText = "";
            this.CmdOkSplit.ImageLarge = null;
            this.CmdOkSplit.ImageSmall = Resources.Check_16;
            this.CmdOkSplit.ShortcutKeyDisplayString = "Strg+Umschalt+O";
            this.CmdOkSplit.ShortcutKeys = ((System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.Shift | global::System.Windows.Forms.Keys.Control) 
            | global::System.Windows.Forms.Keys.O)));
            this.CmdOkSplit.Text = "OK";
            this.CmdOkSplit.TextLine1 = "";
            this.CmdOkSplit.TextLine2 = "";
            this.CmdOkSplit.Visible = false;
            this.CmdOkSplit.Execute += new System.EventHandler(this.CmdOK_Execute);
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.KryptonCommand = this.CmdSettings;
            this.OkButtonSettings.Location = new System.Drawing.Point(13, 348);
            this.OkButtonSettings.Name = "OkButtonSettings";
            this.OkButtonSettings.Size = new System.Drawing.Size(85, 27);
            this.OkButtonSettings.TabIndex = 41;
            this.OkButtonSettings.Values.Text = "";
            // 
            // CmdSettings
            // 
            this.CmdSettings.ActiveForAutomaticMenuGeneration = true;
            this.CmdSettings.ExtraText = "";
            this.CmdSettings.ImageLarge = null;
            this.CmdSettings.ImageSmall = null;
            this.CmdSettings.ShortcutKeyDisplayString = "Strg+G";
            this.CmdSettings.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.G)));
            this.CmdSettings.Text = "Einstellungen";
            this.CmdSettings.TextLine1 = "";
            this.CmdSettings.TextLine2 = "";
            this.CmdSettings.Visible = false;
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.KryptonCommand = this.CmdFilterDropDown;
            this.OkButtonFilterSplit.Location = new System.Drawing.Point(13, 324);
            this.OkButtonFilterSplit.Name = "OkButtonFilterSplit";
            this.OkButtonFilterSplit.PluginStyle = null;
            this.OkButtonFilterSplit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonFilterSplit.Splitter = false;
            this.OkButtonFilterSplit.TabIndex = 40;
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // CmdFilterDropDown
            // 
            this.CmdFilterDropDown.ActiveForAutomaticMenuGeneration = false;
            this.CmdFilterDropDown.ExtraText = "";
            this.CmdFilterDropDown.ImageLarge = null;
            this.CmdFilterDropDown.ImageSmall = null;
            this.CmdFilterDropDown.ShortcutKeyDisplayString = "Strg+Umschalt+F";
            this.CmdFilterDropDown.ShortcutKeys = ((System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.Shift | global::System.Windows.Forms.Keys.Control) 
            | global::System.Windows.Forms.Keys.F)));
            this.CmdFilterDropDown.Text = "Filtern";
            this.CmdFilterDropDown.TextLine1 = "";
            this.CmdFilterDropDown.TextLine2 = "";
            this.CmdFilterDropDown.Visible = false;
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.KryptonCommand = this.CmdPrintSplit;
            this.OkButtonPrintSplit.Location = new System.Drawing.Point(13, 229);
            this.OkButtonPrintSplit.Name = "OkButtonPrintSplit";
            this.OkButtonPrintSplit.PluginStyle = null;
            this.OkButtonPrintSplit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonPrintSplit.TabIndex = 39;
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // CmdPrintSplit
            // 
            this.CmdPrintSplit.ActiveForAutomaticMenuGeneration = true;
            this.CmdPrintSplit.ExtraText = "";
            this.CmdPrintSplit.ImageLarge = null;
            this.CmdPrintSplit.ImageSmall = Resources.Print_16;
            this.CmdPrintSplit.ShortcutKeyDisplayString = "Strg+Umschalt+P";
            this.CmdPrintSplit.ShortcutKeys = ((System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.Shift | global::System.Windows.Forms.Keys.Control) 
            | global::System.Windows.Forms.Keys.P)));
            this.CmdPrintSplit.Text = "Drucken";
            this.CmdPrintSplit.TextLine1 = "";
            this.CmdPrintSplit.TextLine2 = "";
            this.CmdPrintSplit.Visible = false;
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.KryptonCommand = this.CmdNewSplit;
            this.OkButtonNewSplit.Location = new System.Drawing.Point(13, 134);
            this.OkButtonNewSplit.Name = "OkButtonNewSplit";
            this.OkButtonNewSplit.PluginStyle = null;
            this.OkButtonNewSplit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonNewSplit.TabIndex = 38;
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // CmdNewSplit
            // 
            this.CmdNewSplit.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewSplit.ExtraText = "";
            this.CmdNewSplit.ImageLarge = null;
            this.CmdNewSplit.ImageSmall = Resources.FileNew_16;
            this.CmdNewSplit.ShortcutKeyDisplayString = "Strg+N";
            this.CmdNewSplit.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.N)));
            this.CmdNewSplit.Text = "Neu";
            this.CmdNewSplit.TextLine1 = "";
            this.CmdNewSplit.TextLine2 = "";
            this.CmdNewSplit.Visible = false;
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.KryptonCommand = this.CmdPrint;
            this.OkButtonPrint.Location = new System.Drawing.Point(13, 206);
            this.OkButtonPrint.Name = "OkButtonPrint";
            this.OkButtonPrint.Size = new System.Drawing.Size(85, 23);
            this.OkButtonPrint.TabIndex = 37;
            this.OkButtonPrint.Values.Text = "";
            // 
            // CmdPrint
            // 
            this.CmdPrint.ActiveForAutomaticMenuGeneration = true;
            this.CmdPrint.ExtraText = "";
            this.CmdPrint.ImageLarge = null;
            this.CmdPrint.ImageSmall = Resources.Print_16;
            this.CmdPrint.ShortcutKeyDisplayString = "Strg+Umschalt+P";
            this.CmdPrint.ShortcutKeys = ((System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.Shift | global::System.Windows.Forms.Keys.Control) 
            | global::System.Windows.Forms.Keys.P)));
            this.CmdPrint.Text = "Drucken";
            this.CmdPrint.TextLine1 = "";
            this.CmdPrint.TextLine2 = "";
            this.CmdPrint.Visible = false;
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.KryptonCommand = this.CmdDelete;
            this.OkButtonDelete.Location = new System.Drawing.Point(13, 182);
            this.OkButtonDelete.Name = "OkButtonDelete";
            this.OkButtonDelete.Size = new System.Drawing.Size(85, 23);
            this.OkButtonDelete.TabIndex = 36;
            this.OkButtonDelete.Values.Text = "";
            // 
            // CmdDelete
            // 
            this.CmdDelete.ActiveForAutomaticMenuGeneration = true;
            this.CmdDelete.ExtraText = "";
            this.CmdDelete.ImageLarge = null;
            this.CmdDelete.ImageSmall = Resources.FileDelete_16;
            this.CmdDelete.ShortcutKeyDisplayString = "Strg+Entf";
            this.CmdDelete.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.Delete)));
            this.CmdDelete.Text = "Löschen";
            this.CmdDelete.TextLine1 = "";
            this.CmdDelete.TextLine2 = "";
            this.CmdDelete.Visible = false;
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.KryptonCommand = this.CmdEdit;
            this.OkButtonEdit.Location = new System.Drawing.Point(13, 158);
            this.OkButtonEdit.Name = "OkButtonEdit";
            this.OkButtonEdit.Size = new System.Drawing.Size(85, 23);
            this.OkButtonEdit.TabIndex = 35;
            this.OkButtonEdit.Values.Text = "";
            // 
            // CmdEdit
            // 
            this.CmdEdit.ActiveForAutomaticMenuGeneration = true;
            this.CmdEdit.ExtraText = "";
            this.CmdEdit.ImageLarge = null;
            this.CmdEdit.ImageSmall = Resources.FileEdit_16;
            this.CmdEdit.ShortcutKeyDisplayString = "Strg+B";
            this.CmdEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.B)));
            this.CmdEdit.Text = "Bearbeiten";
            this.CmdEdit.TextLine1 = "";
            this.CmdEdit.TextLine2 = "";
            this.CmdEdit.Visible = false;
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.KryptonCommand = this.CmdNew;
            this.OkButtonNew.Location = new System.Drawing.Point(13, 110);
            this.OkButtonNew.Name = "OkButtonNew";
            this.OkButtonNew.Size = new System.Drawing.Size(85, 23);
            this.OkButtonNew.TabIndex = 34;
            this.OkButtonNew.Values.Text = "";
            // 
            // CmdNew
            // 
            this.CmdNew.ActiveForAutomaticMenuGeneration = true;
            this.CmdNew.ExtraText = "";
            this.CmdNew.ImageLarge = null;
            this.CmdNew.ImageSmall = Resources.FileNew_16;
            this.CmdNew.ShortcutKeyDisplayString = "Strg+N";
            this.CmdNew.ShortcutKeys = ((System.Windows.Forms.Keys)((global::System.Windows.Forms.Keys.Control | global::System.Windows.Forms.Keys.N)));
            this.CmdNew.Text = "Neu";
            this.CmdNew.TextLine1 = "";
            this.CmdNew.TextLine2 = "";
            this.CmdNew.Visible = false;
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.KryptonCommand = this.CmdClose;
            this.OkButtonClose.Location = new System.Drawing.Point(13, 14);
            this.OkButtonClose.Name = "OkButtonClose";
            this.OkButtonClose.Size = new System.Drawing.Size(85, 23);
            this.OkButtonClose.TabIndex = 33;
            this.OkButtonClose.Values.Text = "";
            // 
            // CmdClose
            // 
            this.CmdClose.ActiveForAutomaticMenuGeneration = true;
            this.CmdClose.ExtraText = "";
            this.CmdClose.ImageLarge = null;
            this.CmdClose.ImageSmall = null;
            this.CmdClose.ShortcutKeyDisplayString = "";
            this.CmdClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdClose.Text = "Schließen";
            this.CmdClose.TextLine1 = "";
            this.CmdClose.TextLine2 = "";
            this.CmdClose.Visible = false;
            // 
            // OkPanelMenuStrip
            // 
            this.OkPanelMenuStrip.Controls.Add(this.MenuStripMain);
            this.OkPanelMenuStrip.Location = new System.Drawing.Point(12, 41);
            this.OkPanelMenuStrip.Name = "OkPanelMenuStrip";
            this.OkPanelMenuStrip.Size = new System.Drawing.Size(535, 24);
            this.OkPanelMenuStrip.TabIndex = 0;
            // 
            // MenuStripMain
            // 
            this.MenuStripMain.Dock = DockStyle.None;
            this.MenuStripMain.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DateiMenu,
                        this.TabPagesMenu,
            this.AktionenMenu,
            this.SonstigesMenu,
            this.HilfeMenu});
            this.MenuStripMain.Location = new System.Drawing.Point(96, 0);
            this.MenuStripMain.Name = "MenuStripMain";
            this.MenuStripMain.Size = new System.Drawing.Size(119, 24);
            this.MenuStripMain.TabIndex = 0;
            this.MenuStripMain.Text = "menuStrip1";
            // 
            // DateiMenu
            // 
            this.DateiMenu.CategoryId = 0;
            this.DateiMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuDateiNewMandant,
            this.MenuDateiOpenMandant,
            this.Sep1,
            this.MenuDateiImportWo4x,
            this.Sep2,
            this.MenuDateiDBReorganize,
            this.MenuDateiDBStructTest,
            this.Sep3,
            this.MenuDateiBenutzervewaltung,
            this.Sep5,
            this.MenuDateiLicense});
            this.DateiMenu.Name = "DateiMenu";
            this.DateiMenu.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
            this.DateiMenu.Size = new System.Drawing.Size(46, 20);
            this.DateiMenu.Text = "&Datei";
            this.DateiMenu.Visible = false;
            // 
            // MenuDateiNewMandant
            // 
            this.MenuDateiNewMandant.CategoryId = 0;
            this.MenuDateiNewMandant.Name = "MenuDateiNewMandant";
            this.MenuDateiNewMandant.OKCommand = this.CmdNewMandant;
            this.MenuDateiNewMandant.ShortcutKeyDisplayString = "";
            this.MenuDateiNewMandant.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiNewMandant.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiNewMandant.Text = "Neuen Mandanten anlegen...";
            // 
            // CmdNewMandant
            // 
            this.CmdNewMandant.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewMandant.ExtraText = "";
            this.CmdNewMandant.ImageLarge = null;
            this.CmdNewMandant.ImageSmall = null;
            this.CmdNewMandant.ShortcutKeyDisplayString = "";
            this.CmdNewMandant.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdNewMandant.Text = "Neuen Mandanten anlegen...";
            this.CmdNewMandant.TextLine1 = "";
            this.CmdNewMandant.TextLine2 = "";
            this.CmdNewMandant.Execute += new System.EventHandler(this.NewMandant);
            // 
            // MenuDateiOpenMandant
            // 
            this.MenuDateiOpenMandant.CategoryId = 0;
            this.MenuDateiOpenMandant.Name = "MenuDateiOpenMandant";
            this.MenuDateiOpenMandant.OKCommand = this.CmdOpenMandant;
            this.MenuDateiOpenMandant.ShortcutKeyDisplayString = "";
            this.MenuDateiOpenMandant.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiOpenMandant.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiOpenMandant.Text = "Mandant öffnen...";
            // 
            // CmdOpenMandant
            // 
            this.CmdOpenMandant.ActiveForAutomaticMenuGeneration = true;
            this.CmdOpenMandant.ExtraText = "";
            this.CmdOpenMandant.ImageLarge = null;
            this.CmdOpenMandant.ImageSmall = null;
            this.CmdOpenMandant.ShortcutKeyDisplayString = "";
            this.CmdOpenMandant.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdOpenMandant.Text = "Mandant öffnen...";
            this.CmdOpenMandant.TextLine1 = "";
            this.CmdOpenMandant.TextLine2 = "";
            this.CmdOpenMandant.Execute += new System.EventHandler(this.OpenMandant);
            // 
            // Sep1
            // 
            this.Sep1.Name = "Sep1";
            this.Sep1.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuDateiImportWo4x
            // 
            this.MenuDateiImportWo4x.CategoryId = 0;
            this.MenuDateiImportWo4x.Image = IxvoTia.Wo5.GUIBase.Properties.Resources.Import_16;
            this.MenuDateiImportWo4x.Name = "MenuDateiImportWo4x";
            this.MenuDateiImportWo4x.OKCommand = this.CmdImportWo4x;
            this.MenuDateiImportWo4x.ShortcutKeyDisplayString = "";
            this.MenuDateiImportWo4x.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiImportWo4x.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiImportWo4x.Text = "WinOffice 4.x Daten importieren...";
            // 
            // CmdImportWo4x
            // 
            this.CmdImportWo4x.ActiveForAutomaticMenuGeneration = true;
            this.CmdImportWo4x.ExtraText = "";
            this.CmdImportWo4x.ImageLarge = null;
            this.CmdImportWo4x.ImageSmall = Resources.Import_16;
            this.CmdImportWo4x.ShortcutKeyDisplayString = "";
            this.CmdImportWo4x.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdImportWo4x.Text = "WinOffice 4.x Daten importieren...";
            this.CmdImportWo4x.TextLine1 = "";
            this.CmdImportWo4x.TextLine2 = "";
            this.CmdImportWo4x.Execute += new System.EventHandler(this.ImportWo4xData);
            //
            // Sep2
            // 
            this.Sep2.Name = "Sep2";
            this.Sep2.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuDateiDBReorganize
            // 
            this.MenuDateiDBReorganize.CategoryId = 0;
            this.MenuDateiDBReorganize.Image = ((System.Drawing.Image)IxvoTia.Wo5.GUIBase.Properties.Resources.DBReorganize_16);
            this.MenuDateiDBReorganize.Name = "MenuDateiDBReorganize";
            this.MenuDateiDBReorganize.OKCommand = this.CmdDBReorganize;
            this.MenuDateiDBReorganize.ShortcutKeyDisplayString = "";
            this.MenuDateiDBReorganize.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiDBReorganize.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiDBReorganize.Text = "Datenbank reorganisieren und reparieren...";
            // 
            // CmdDBReorganize
            // 
            this.CmdDBReorganize.ActiveForAutomaticMenuGeneration = true;
            this.CmdDBReorganize.ExtraText = "";
            this.CmdDBReorganize.ImageLarge = null;
            this.CmdDBReorganize.ImageSmall = ((System.Drawing.Image)IxvoTia.Wo5.GUIBase.Properties.Resources.DBReorganize_16);
            this.CmdDBReorganize.ShortcutKeyDisplayString = "";
            this.CmdDBReorganize.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdDBReorganize.Text = "Datenbank reorganisieren und reparieren...";
            this.CmdDBReorganize.TextLine1 = "";
            this.CmdDBReorganize.TextLine2 = "";
            this.CmdDBReorganize.Visible = false;
            this.CmdDBReorganize.Execute += new System.EventHandler(this.DBReorganize);
            // 
            // MenuDateiDBStructTest
            // 
            this.MenuDateiDBStructTest.CategoryId = 0;
            this.MenuDateiDBStructTest.Image = ((System.Drawing.Image)IxvoTia.Wo5.GUIBase.Properties.Resources.DBStructTest_16);
            this.MenuDateiDBStructTest.Name = "MenuDateiDBStructTest";
            this.MenuDateiDBStructTest.OKCommand = this.CmdDBStructTest;
            this.MenuDateiDBStructTest.ShortcutKeyDisplayString = "";
            this.MenuDateiDBStructTest.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiDBStructTest.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiDBStructTest.Text = "Datenbank Struktur testen...";
            // 
            // CmdDBStructTest
            // 
            this.CmdDBStructTest.ActiveForAutomaticMenuGeneration = true;
            this.CmdDBStructTest.ExtraText = "";
            this.CmdDBStructTest.ImageLarge = null;
            this.CmdDBStructTest.ImageSmall = ((System.Drawing.Image)IxvoTia.Wo5.GUIBase.Properties.Resources.DBStructTest_16);
            this.CmdDBStructTest.ShortcutKeyDisplayString = "";
            this.CmdDBStructTest.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdDBStructTest.Text = "Datenbank Struktur testen...";
            this.CmdDBStructTest.TextLine1 = "";
            this.CmdDBStructTest.TextLine2 = "";
            this.CmdDBStructTest.Execute += new System.EventHandler(this.DBStructTest);
            // 
            // Sep3
            // 
            this.Sep3.Name = "Sep3";
            this.Sep3.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuDateiBenutzervewaltung
            // 
            this.MenuDateiBenutzervewaltung.CategoryId = 0;
            this.MenuDateiBenutzervewaltung.Name = "MenuDateiBenutzervewaltung";
            this.MenuDateiBenutzervewaltung.OKCommand = this.CmdBenutzerverwaltung;
            this.MenuDateiBenutzervewaltung.ShortcutKeyDisplayString = "";
            this.MenuDateiBenutzervewaltung.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiBenutzervewaltung.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiBenutzervewaltung.Text = "Benutzerverwaltung...";
            // 
            // CmdBenutzerverwaltung
            // 
            this.CmdBenutzerverwaltung.ActiveForAutomaticMenuGeneration = true;
            this.CmdBenutzerverwaltung.ExtraText = "";
            this.CmdBenutzerverwaltung.ImageLarge = null;
            this.CmdBenutzerverwaltung.ImageSmall = null;
            this.CmdBenutzerverwaltung.ShortcutKeyDisplayString = "";
            this.CmdBenutzerverwaltung.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdBenutzerverwaltung.Text = "Benutzerverwaltung...";
            this.CmdBenutzerverwaltung.TextLine1 = "";
            this.CmdBenutzerverwaltung.TextLine2 = "";
            // 
            // Sep5
            // 
            this.Sep5.Name = "Sep5";
            this.Sep5.Size = new System.Drawing.Size(295, 6);
            // 
            // MenuDateiLicense
            // 
            this.MenuDateiLicense.CategoryId = 0;
            this.MenuDateiLicense.Name = "MenuDateiLicense";
            this.MenuDateiLicense.OKCommand = this.cmdFirstStartLicenseChange;
            this.MenuDateiLicense.ShortcutKeyDisplayString = "";
            this.MenuDateiLicense.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuDateiLicense.Size = new System.Drawing.Size(298, 22);
            this.MenuDateiLicense.Text = "Aktuelle Lizenzdaten holen…";
            // 
            // TabPagesMenu
            // 
            this.TabPagesMenu.CategoryId = 0;
            this.TabPagesMenu.Name = "TabPagesMenu";
            this.TabPagesMenu.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
            this.TabPagesMenu.Size = new System.Drawing.Size(70, 20);
            this.TabPagesMenu.Text = "TabPages";
            this.TabPagesMenu.Visible = false;
            // 
            // AktionenMenu
            // 
            this.AktionenMenu.CategoryId = 0;
            this.AktionenMenu.Name = "AktionenMenu";
            this.AktionenMenu.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
            this.AktionenMenu.Size = new System.Drawing.Size(67, 20);
            this.AktionenMenu.Text = "A&ktionen";
            this.AktionenMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SonstigesMenu
            // 
            this.SonstigesMenu.CategoryId = 0;
            this.SonstigesMenu.Name = "SonstigesMenu";
            this.SonstigesMenu.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
            this.SonstigesMenu.Size = new System.Drawing.Size(69, 20);
            this.SonstigesMenu.Text = "&Sonstiges";
            this.SonstigesMenu.Visible = false;
            // 
            // HilfeMenu
            // 
            this.HilfeMenu.CategoryId = 0;
            this.HilfeMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.MenuHelpCompleteScreenShot,
                this.MenuHelpActivAreaShot,
                this.toolStripSeparator1,
                this.MenuHelpManagement,
                this.MenuCompleteShutdown,
                this.MenuChangeFirstStartSetup,
                this.MenuHelpHandbuch,
                this.toolStripSeparator3,
                this.MenuHelpAbout});
            this.HilfeMenu.Name = "HilfeMenu";
            this.HilfeMenu.ShortcutKeysStorage = System.Windows.Forms.Keys.None;
            this.HilfeMenu.Size = new System.Drawing.Size(44, 20);
            this.HilfeMenu.Text = "&Hilfe";
            // 
            // MenuHelpCompleteScreenShot
            // 
            this.MenuHelpCompleteScreenShot.CategoryId = 0;
            this.MenuHelpCompleteScreenShot.Name = "MenuHelpCompleteScreenShot";
            this.MenuHelpCompleteScreenShot.OKCommand = this.cmdScreenShotAll;
            this.MenuHelpCompleteScreenShot.ShortcutKeyDisplayString = "Strg+Alt+B";
            this.MenuHelpCompleteScreenShot.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.B)));
            this.MenuHelpCompleteScreenShot.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuHelpCompleteScreenShot.Size = new System.Drawing.Size(339, 22);
            this.MenuHelpCompleteScreenShot.Text = "Bildschirm fotografieren";
            // 
            // MenuHelpActivAreaShot
            // 
            this.MenuHelpActivAreaShot.CategoryId = 0;
            this.MenuHelpActivAreaShot.Name = "MenuHelpActivAreaShot";
            this.MenuHelpActivAreaShot.OKCommand = this.cmdScreenShotActive;
            this.MenuHelpActivAreaShot.ShortcutKeyDisplayString = "Strg+Alt+F";
            this.MenuHelpActivAreaShot.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.F)));
            this.MenuHelpActivAreaShot.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuHelpActivAreaShot.Size = new System.Drawing.Size(339, 22);
            this.MenuHelpActivAreaShot.Text = "Aktives Fenster fotografieren";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(336, 6);
            // 
            // MenuHelpManagement
            // 
            this.MenuHelpManagement.CategoryId = 0;
            this.MenuHelpManagement.CheckOnClick = true;
            this.MenuHelpManagement.Name = "MenuHelpManagement";
            this.MenuHelpManagement.OKCommand = this.cmdOfficeKitManagement;
            this.MenuHelpManagement.ShortcutKeyDisplayString = "";
            this.MenuHelpManagement.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.Alt) | System.Windows.Forms.Keys.M)));
            this.MenuHelpManagement.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuHelpManagement.Size = new System.Drawing.Size(339, 22);
            this.MenuHelpManagement.Text = "Management Fenster";
            // 
            // MenuCompleteShutdown
            // 
            this.MenuCompleteShutdown.CategoryId = 0;
            this.MenuCompleteShutdown.Name = "MenuCompleteShutdown";
            this.MenuCompleteShutdown.OKCommand = this.cmdFirstStartSetupChange;
            this.MenuCompleteShutdown.ShortcutKeyDisplayString = "";
            this.MenuCompleteShutdown.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuCompleteShutdown.Size = new System.Drawing.Size(339, 22);
            this.MenuCompleteShutdown.Text = "Erster Start Einstellungen ändern";
            // 
            // MenuChangeFirstStartSetup
            // 
            this.MenuChangeFirstStartSetup.CategoryId = 0;
            this.MenuChangeFirstStartSetup.Name = "MenuChangeFirstStartSetup";
            this.MenuChangeFirstStartSetup.OKCommand = this.cmdForceShutDown;
            this.MenuChangeFirstStartSetup.ShortcutKeyDisplayString = "";
            this.MenuChangeFirstStartSetup.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuChangeFirstStartSetup.Size = new System.Drawing.Size(339, 22);
            this.MenuChangeFirstStartSetup.Text = "office freund komplett beenden";
            // 
            // MenuHelpHandbuch
            // 
            this.MenuHelpHandbuch.CategoryId = 0;
            this.MenuHelpHandbuch.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.Help_16;
            this.MenuHelpHandbuch.Name = "MenuHelpHandbuch";
            this.MenuHelpHandbuch.OKCommand = this.CmdShowHandbuch;
            this.MenuHelpHandbuch.ShortcutKeyDisplayString = "F1";
            this.MenuHelpHandbuch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1)));
            this.MenuHelpHandbuch.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuHelpHandbuch.Size = new System.Drawing.Size(339, 22);
            this.MenuHelpHandbuch.Text = "Hilfe und Anleitung im Netz";
            // 
            // CmdShowHandbuch
            // 
            this.CmdShowHandbuch.ActiveForAutomaticMenuGeneration = true;
            this.CmdShowHandbuch.ExtraText = "";
            this.CmdShowHandbuch.ImageLarge = null;
            this.CmdShowHandbuch.ImageSmall = global::IxvoTia.Wo5.GUIBase.Properties.Resources.Help_16;
            this.CmdShowHandbuch.ShortcutKeyDisplayString = "F1";
            this.CmdShowHandbuch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1)));
            this.CmdShowHandbuch.Text = "Anleitung und Hilfe im Netz";
            this.CmdShowHandbuch.TextLine1 = "";
            this.CmdShowHandbuch.TextLine2 = "";
            this.CmdShowHandbuch.Visible = true;
            this.CmdShowHandbuch.Execute += new System.EventHandler(this.ShowHandbuch);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(336, 6);
            // 
            // MenuHelpAbout
            // 
            this.MenuHelpAbout.CategoryId = 0;
            this.MenuHelpAbout.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.About_16;
            this.MenuHelpAbout.Name = "MenuHelpAbout";
            this.MenuHelpAbout.OKCommand = this.CmdAbout;
            this.MenuHelpAbout.ShortcutKeyDisplayString = "";
            this.MenuHelpAbout.ShortcutKeysStorage = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.MenuHelpAbout.Size = new System.Drawing.Size(339, 22);
            this.MenuHelpAbout.Text = "Über...";
            // 
            // CmdAbout
            // 
            this.CmdAbout.ActiveForAutomaticMenuGeneration = true;
            this.CmdAbout.ExtraText = "";
            this.CmdAbout.ImageLarge = null;
            this.CmdAbout.ImageSmall = global::IxvoTia.Wo5.GUIBase.Properties.Resources.About_16;
            this.CmdAbout.ShortcutKeyDisplayString = "";
            this.CmdAbout.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.None)));
            this.CmdAbout.Text = "Über...";
            this.CmdAbout.TextLine1 = "";
            this.CmdAbout.TextLine2 = "";
            // 
            // BtnSpecEigDatInfo
            // 
            this.BtnSpecEigDatInfo.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.User_Check_16;
            this.BtnSpecEigDatInfo.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Form;
            this.BtnSpecEigDatInfo.ToolTipBody = "Hier werden die momentan ausgewählten \r\n\"Eigenen Daten\" angezeigt.\r\n\r\nSie können un" +
    "ter: \r\nAdressen ->\r\nAddressen (verwalten) ->\r\n\"Eigene Daten\" \r\neinen anderen D" +
    "atensatz auswählen oder anlegen.";
            this.BtnSpecEigDatInfo.ToolTipImage = global::IxvoTia.Wo5.GUIBase.Properties.Resources.InfoVista_16;
            this.BtnSpecEigDatInfo.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.BoldPanel;
            this.BtnSpecEigDatInfo.ToolTipTitle = "Eigene Daten";
            this.BtnSpecEigDatInfo.UniqueName = "038460F94D894C71038460F94D894C71";
            // 
            //  CmdNewAsCopy
            // 
            this.CmdNewAsCopy.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewAsCopy.ExtraText = "";
            this.CmdNewAsCopy.ImageLarge = null;
            this.CmdNewAsCopy.ImageSmall = null;
            this.CmdNewAsCopy.ShortcutKeyDisplayString = "Strg+K";
            this.CmdNewAsCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this.CmdNewAsCopy.Text = "Neu als Kopie...";
            this.CmdNewAsCopy.TextLine1 = "";
            this.CmdNewAsCopy.TextLine2 = "";
            // 
            // Wo5MainWindow
            // 
            this.AllowButtonSpecToolTips = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.ButtonSpecs.AddRange(new global::IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpecEigDatInfo});
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.OkPanelMenuStrip);
            this.Controls.Add(this.OkHeaderGroupMain);
            this.Controls.Add(this.Wo5StatusBarMain);
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "Wo5MainWindow";
            this.Text = "Wo5MainWindow";
            this.TextExtra = "";
            this.Layout += new LayoutEventHandler(Wo5MainWindow_Layout);
            ((global::System.ComponentModel.ISupportInitialize)((global::IxvoTia.OfficeKit.Krypton.Toolkit.KryptonHeaderGroup)(this.OkHeaderGroupMain)).Panel).EndInit();
            ((global::System.Windows.Forms.Control)((global::IxvoTia.OfficeKit.Krypton.Toolkit.KryptonHeaderGroup)(this.OkHeaderGroupMain)).Panel).ResumeLayout(false);
            ((global::System.Windows.Forms.Control)((global::IxvoTia.OfficeKit.Krypton.Toolkit.KryptonHeaderGroup)(this.OkHeaderGroupMain)).Panel).PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            ((global::System.Windows.Forms.Control)(this.OkHeaderGroupMain)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            ((global::System.Windows.Forms.Control)(this.OkPanelButtonBar)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelMenuStrip)).EndInit();
            ((global::System.Windows.Forms.Control)(this.OkPanelMenuStrip)).ResumeLayout(false);
            ((global::System.Windows.Forms.Control)(this.OkPanelMenuStrip)).PerformLayout();
            this.MenuStripMain.ResumeLayout(false);
            this.MenuStripMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
