using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase
{
    public sealed partial class BenutzerVerwaltung : Wo5MasterDetailFiltered
    {
        private void InitializeComponent()
        {
            OkNavigatorDetail = new OKNavigator();
            PageDetailBenutzerRollen = new OKPage();
            benutzerDetails1 = new BenutzerDetails();
            DGVDetailBenutzerRollen = new OKGrid();
            PageDetailBenutzerMandanten = new KryptonPage();
            DGVDetailBenutzerMandanten = new OKGrid();
            PageDetailMandanten = new KryptonPage();
            okDataBaseInfos1 = new OKDataBaseInfos();
            DGVDetailMandanten = new OKGrid();
            DGVBenutzer = new OKGrid();
            DGVMandanten = new OKGrid();
            dgvcStatusPic = new DataGridViewImageColumn();
            BE_Navigator_BT = new OKBorderEdge();
            cmdLocalAbout = new OKCommand();
            OkButtonBackupSplit = new OKSplitButton();
            OKButtonMigrateToCloud = new OKButton();
            CmdBackupDropDown = new OKCommand();
            CmdMigrateToCloud = new OKCommand();
            dgvcLizenz = new KryptonDataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(OkSplitContainerMasterDetail.Panel1)).BeginInit();
            OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkSplitContainerMasterDetail.Panel2)).BeginInit();
            OkSplitContainerMasterDetail.Panel2.SuspendLayout();
            OkSplitContainerMasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkNavigatorContent)).BeginInit();
            OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain.Panel)).BeginInit();
            OkHeaderGroupMain.Panel.SuspendLayout();
            OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkPanelButtonBar)).BeginInit();
            OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(OkNavigatorDetail)).BeginInit();
            OkNavigatorDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(PageDetailBenutzerRollen)).BeginInit();
            PageDetailBenutzerRollen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(DGVDetailBenutzerRollen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(PageDetailBenutzerMandanten)).BeginInit();
            PageDetailBenutzerMandanten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(DGVDetailBenutzerMandanten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(PageDetailMandanten)).BeginInit();
            PageDetailMandanten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(DGVDetailMandanten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DGVBenutzer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(DGVMandanten)).BeginInit();
            SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            this.OkSplitContainerMasterDetail.IsSplitterFixed = true;
            this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 34);
            this.OkSplitContainerMasterDetail.Orientation = System.Windows.Forms.Orientation.Vertical;
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.BE_Navigator_BT);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMandanten);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVBenutzer);
            this.OkSplitContainerMasterDetail.Panel1.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            // 
            // OkSplitContainerMasterDetail.Panel2
            // 
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(893, 608);
            this.OkSplitContainerMasterDetail.SplitterDistance = 394;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.CheckButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 34);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Header.HeaderStyleBar = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.OkNavigatorContent.Header.HeaderStylePrimary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Primary;
            this.OkNavigatorContent.Header.HeaderStyleSecondary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.OkNavigatorContent.Panel.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(893, 34);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[0];
            this.OkSearchBarMaster.Size = new System.Drawing.Size(544, 55);
            // 
            // OkPreselectBarMaster
            // 
            this.OkPreselectBarMaster.Location = new System.Drawing.Point(544, 34);
            // 
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 89);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.BorderSearchPreselectBottom.StateCommon.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Back.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.OkButtonBackupSplit);
            this.OkPanelButtonBar.Controls.Add(this.OKButtonMigrateToCloud);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonClose, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNew, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonEdit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonDelete, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrint, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNewSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrintSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonFilterSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSettings, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOKSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOK, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonCancel, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSortSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OKButtonMigrateToCloud, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonBackupSplit, 0);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // OkNavigatorDetail
            // 
            this.OkNavigatorDetail.Bar.CheckButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.OkNavigatorDetail.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorDetail.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
            this.OkNavigatorDetail.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorDetail.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorDetail.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OkNavigatorDetail.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelCustom3;
            this.OkNavigatorDetail.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupCustom3;
            this.OkNavigatorDetail.Header.HeaderStyleBar = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.OkNavigatorDetail.Header.HeaderStylePrimary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Primary;
            this.OkNavigatorDetail.Header.HeaderStyleSecondary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 10);
            this.OkNavigatorDetail.Name = "OkNavigatorDetail";
            this.OkNavigatorDetail.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelCustom3;
            this.OkNavigatorDetail.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            this.PageDetailBenutzerRollen,
            this.PageDetailBenutzerMandanten,
            this.PageDetailMandanten});
            this.OkNavigatorDetail.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.OkNavigatorDetail.Panel.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorDetail.PCS = null;
            this.OkNavigatorDetail.Size = new System.Drawing.Size(472, 588);
            this.OkNavigatorDetail.TabIndex = 4;
            this.OkNavigatorDetail.Text = "okNavigator1";
            // 
            // PageDetailBenutzerRollen
            // 
            this.PageDetailBenutzerRollen.Controls.Add(this.benutzerDetails1);
            this.PageDetailBenutzerRollen.Controls.Add(this.DGVDetailBenutzerRollen);
            this.PageDetailBenutzerRollen.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailBenutzerRollen.Name = PageName_DetailBenutzerRollen;
            this.PageDetailBenutzerRollen.Padding = new System.Windows.Forms.Padding(10, 15, 10, 10);
            this.PageDetailBenutzerRollen.Size = new System.Drawing.Size(470, 562);
            this.PageDetailBenutzerRollen.Text = "Berechtigungen";
            this.PageDetailBenutzerRollen.TextDescription = "";
            this.PageDetailBenutzerRollen.TextTitle = "";
            this.PageDetailBenutzerRollen.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.RibbonGalleryItem;
            this.PageDetailBenutzerRollen.ToolTipTitle = "Page ToolTip";
            this.PageDetailBenutzerRollen.UniqueName = "42EEE3C54292461542EEE3C542924615";
            this.PageDetailBenutzerRollen.Visible = false;
            // 
            // benutzerDetails1
            // 
            this.benutzerDetails1.BackColor = Color.Gainsboro;
            this.benutzerDetails1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.benutzerDetails1.Location = new System.Drawing.Point(10, 64);
            this.benutzerDetails1.Name = "benutzerDetails1";
            this.benutzerDetails1.OwnerForm = this;
            this.benutzerDetails1.Size = new System.Drawing.Size(450, 488);
            this.benutzerDetails1.TabIndex = 8;
            // 
            // DGVDetailBenutzerRollen
            // 
            this.DGVDetailBenutzerRollen.AllowUserToAddRows = false;
            this.DGVDetailBenutzerRollen.AllowUserToOrderColumns = true;
            this.DGVDetailBenutzerRollen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailBenutzerRollen.Dock = System.Windows.Forms.DockStyle.Top;
            this.DGVDetailBenutzerRollen.DrawInfoNoData = false;
            this.DGVDetailBenutzerRollen.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVDetailBenutzerRollen.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVDetailBenutzerRollen.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailBenutzerRollen.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailBenutzerRollen.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailBenutzerRollen.Location = new System.Drawing.Point(10, 15);
            this.DGVDetailBenutzerRollen.Name = "DGVDetailBenutzerRollen";
            this.DGVDetailBenutzerRollen.NonSortableMode = false;
            this.DGVDetailBenutzerRollen.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVDetailBenutzerRollen.PluginStyle = null;
            this.DGVDetailBenutzerRollen.RowHeadersWidth = 20;
            this.DGVDetailBenutzerRollen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailBenutzerRollen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailBenutzerRollen.Size = new System.Drawing.Size(450, 49);
            this.DGVDetailBenutzerRollen.TabIndex = 7;
            // 
            // PageDetailBenutzerMandanten
            // 
            this.PageDetailBenutzerMandanten.Controls.Add(this.DGVDetailBenutzerMandanten);
            this.PageDetailBenutzerMandanten.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailBenutzerMandanten.Name = PageName_DetailBenutzerMandanten;
            this.PageDetailBenutzerMandanten.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailBenutzerMandanten.Size = new System.Drawing.Size(470, 563);
            this.PageDetailBenutzerMandanten.Text = "Mandanten";
            this.PageDetailBenutzerMandanten.TextDescription = "";
            this.PageDetailBenutzerMandanten.TextTitle = "";
            this.PageDetailBenutzerMandanten.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.RibbonGalleryItem;
            this.PageDetailBenutzerMandanten.ToolTipTitle = "Page ToolTip";
            this.PageDetailBenutzerMandanten.UniqueName = "3ED7A19247404E963ED7A19247404E96";
            this.PageDetailBenutzerMandanten.Visible = false;
            // 
            // DGVDetailBenutzerMandanten
            // 
            this.DGVDetailBenutzerMandanten.AllowUserToAddRows = false;
            this.DGVDetailBenutzerMandanten.AllowUserToOrderColumns = true;
            this.DGVDetailBenutzerMandanten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailBenutzerMandanten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailBenutzerMandanten.DrawInfoNoData = false;
            this.DGVDetailBenutzerMandanten.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVDetailBenutzerMandanten.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVDetailBenutzerMandanten.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailBenutzerMandanten.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailBenutzerMandanten.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailBenutzerMandanten.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailBenutzerMandanten.Name = "DGVDetailBenutzerMandanten";
            this.DGVDetailBenutzerMandanten.NonSortableMode = false;
            this.DGVDetailBenutzerMandanten.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVDetailBenutzerMandanten.PluginStyle = null;
            this.DGVDetailBenutzerMandanten.RowHeadersWidth = 20;
            this.DGVDetailBenutzerMandanten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailBenutzerMandanten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailBenutzerMandanten.Size = new System.Drawing.Size(470, 548);
            this.DGVDetailBenutzerMandanten.TabIndex = 8;
            // 
            // PageDetailMandanten
            // 
            this.PageDetailMandanten.Controls.Add(this.okDataBaseInfos1);
            this.PageDetailMandanten.Controls.Add(this.DGVDetailMandanten);
            this.PageDetailMandanten.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailMandanten.Name = PageName_DetailMandanten;
            this.PageDetailMandanten.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailMandanten.Size = new System.Drawing.Size(470, 563);
            this.PageDetailMandanten.Text = "Details";
            this.PageDetailMandanten.TextDescription = "";
            this.PageDetailMandanten.TextTitle = "";
            this.PageDetailMandanten.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.RibbonGalleryItem;
            this.PageDetailMandanten.ToolTipTitle = "Page ToolTip";
            this.PageDetailMandanten.UniqueName = "D2ABC4BF8CDF48F2D2ABC4BF8CDF48F2";
            this.PageDetailMandanten.Visible = false;
            // 
            // okDataBaseInfos1
            // 
            this.okDataBaseInfos1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.okDataBaseInfos1.BackColor = Color.Transparent;
            this.okDataBaseInfos1.HeaderText = "Datenbank";
            this.okDataBaseInfos1.Location = new System.Drawing.Point(15, 12);
            this.okDataBaseInfos1.Name = "okDataBaseInfos1";
            this.okDataBaseInfos1.Size = new System.Drawing.Size(441, 537);
            this.okDataBaseInfos1.TabIndex = 22;
            // 
            // DGVDetailMandanten
            // 
            this.DGVDetailMandanten.AllowUserToAddRows = false;
            this.DGVDetailMandanten.AllowUserToOrderColumns = true;
            this.DGVDetailMandanten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailMandanten.DrawInfoNoData = false;
            this.DGVDetailMandanten.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVDetailMandanten.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVDetailMandanten.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailMandanten.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailMandanten.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVDetailMandanten.Location = new System.Drawing.Point(15, 73);
            this.DGVDetailMandanten.Name = "DGVDetailMandanten";
            this.DGVDetailMandanten.NonSortableMode = false;
            this.DGVDetailMandanten.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVDetailMandanten.PluginStyle = null;
            this.DGVDetailMandanten.RowHeadersWidth = 20;
            this.DGVDetailMandanten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailMandanten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailMandanten.Size = new System.Drawing.Size(82, 62);
            this.DGVDetailMandanten.TabIndex = 9;
            // 
            // DGVBenutzer
            // 
            this.DGVBenutzer.AllowUserToAddRows = false;
            this.DGVBenutzer.AllowUserToOrderColumns = true;
            this.DGVBenutzer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVBenutzer.DrawInfoNoData = false;
            this.DGVBenutzer.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVBenutzer.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVBenutzer.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVBenutzer.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVBenutzer.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVBenutzer.Location = new System.Drawing.Point(41, 37);
            this.DGVBenutzer.Name = "DGVBenutzer";
            this.DGVBenutzer.NonSortableMode = false;
            this.DGVBenutzer.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVBenutzer.PluginStyle = null;
            this.DGVBenutzer.RowHeadersWidth = 20;
            this.DGVBenutzer.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVBenutzer.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVBenutzer.Size = new System.Drawing.Size(269, 72);
            this.DGVBenutzer.SortInfoProviders.Add(new OKGrid.SortByColumnInfoProviderSetup
            {
                Provider = OkButtonSortSplit
            });
            this.DGVBenutzer.TabIndex = 7;
            // 
            // DGVMandanten
            // 
            this.DGVMandanten.AllowUserToAddRows = false;
            this.DGVMandanten.AllowUserToOrderColumns = true;
            this.DGVMandanten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMandanten.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dgvcStatusPic,
            dgvcLizenz});
            this.DGVMandanten.DrawInfoNoData = false;
            this.DGVMandanten.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVMandanten.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVMandanten.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVMandanten.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVMandanten.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVMandanten.Location = new System.Drawing.Point(41, 172);
            this.DGVMandanten.Name = "DGVMandanten";
            this.DGVMandanten.NonSortableMode = false;
            this.DGVMandanten.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVMandanten.PluginStyle = null;
            this.DGVMandanten.RowHeadersWidth = 20;
            this.DGVMandanten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMandanten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMandanten.Size = new System.Drawing.Size(269, 72);
            this.DGVMandanten.SortInfoProviders.Add(new OKGrid.SortByColumnInfoProviderSetup
            {
                Provider = OkButtonSortSplit
            });
            this.DGVMandanten.TabIndex = 8;
            this.DGVMandanten.VirtualMode = true;
            this.DGVMandanten.CellValueNeeded += new DataGridViewCellValueEventHandler(DGVMandanten_CellValueNeeded);
            // 
            // dgvcStatusPic
            // 
            this.dgvcStatusPic.HeaderText = "Status";
            this.dgvcStatusPic.Name = "dgvcStatusPic";
            this.dgvcStatusPic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // BE_Navigator_BT
            // 
            this.BE_Navigator_BT.AutoSize = false;
            this.BE_Navigator_BT.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ButtonListItemPressedTracking;
            this.BE_Navigator_BT.Dock = System.Windows.Forms.DockStyle.Top;
            this.BE_Navigator_BT.Location = new System.Drawing.Point(0, 15);
            this.BE_Navigator_BT.Name = "BE_Navigator_BT";
            this.BE_Navigator_BT.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BE_Navigator_BT.Size = new System.Drawing.Size(394, 1);
            this.BE_Navigator_BT.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BE_Navigator_BT.StateCommon.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.BE_Navigator_BT.TabIndex = 172;
            this.BE_Navigator_BT.TabStop = false;
            this.BE_Navigator_BT.Text = "okBorderEdge4";
            // 
            // cmdLocalAbout
            // 
            this.cmdLocalAbout.ActiveForAutomaticMenuGeneration = true;
            this.cmdLocalAbout.ExtraText = "";
            this.cmdLocalAbout.ImageLarge = null;
            this.cmdLocalAbout.ImageSmall = null;
            this.cmdLocalAbout.ShortcutKeyDisplayString = "";
            this.cmdLocalAbout.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.cmdLocalAbout.Text = "Über...";
            this.cmdLocalAbout.TextLine1 = "";
            this.cmdLocalAbout.TextLine2 = "";
            // 
            // OkButtonBackupSplit
            // 
            this.OkButtonBackupSplit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.OkButtonBackupSplit.KryptonCommand = this.CmdBackupDropDown;
            this.OkButtonBackupSplit.Location = new System.Drawing.Point(13, 382);
            this.OkButtonBackupSplit.Name = "OkButtonBackupSplit";
            this.OkButtonBackupSplit.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.OkButtonBackupSplit.PluginStyle = null;
            this.OkButtonBackupSplit.Size = new System.Drawing.Size(85, 25);
            this.OkButtonBackupSplit.Splitter = false;
            this.OkButtonBackupSplit.TabIndex = 48;
            this.OkButtonBackupSplit.Values.Text = "okSplitButton1";
            // 
            // OKButtonMigrateToCloud
            // 
            this.OKButtonMigrateToCloud.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.OKButtonMigrateToCloud.KryptonCommand = this.CmdMigrateToCloud;
            this.OKButtonMigrateToCloud.Location = new System.Drawing.Point(13, 382);
            this.OKButtonMigrateToCloud.Name = "OKButtonMigrateToCloud";
            this.OKButtonMigrateToCloud.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.OKButtonMigrateToCloud.Size = new System.Drawing.Size(85, 25);
            this.OKButtonMigrateToCloud.TabIndex = 48;
            this.OKButtonMigrateToCloud.Values.Text = "okButton1";
            // 
            // CmdBackupDropDown
            // 
            this.CmdBackupDropDown.ActiveForAutomaticMenuGeneration = false;
            this.CmdBackupDropDown.ExtraText = "";
            this.CmdBackupDropDown.ImageLarge = null;
            this.CmdBackupDropDown.ImageSmall = null;
            this.CmdBackupDropDown.ShortcutKeyDisplayString = "";
            this.CmdBackupDropDown.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdBackupDropDown.Text = "Backup";
            this.CmdBackupDropDown.TextLine1 = "";
            this.CmdBackupDropDown.TextLine2 = "";
            // 
            // CmdMigrateToCloud
            // 
            this.CmdMigrateToCloud.ActiveForAutomaticMenuGeneration = false;
            this.CmdMigrateToCloud.ExtraText = "";
            this.CmdMigrateToCloud.ImageLarge = null;
            this.CmdMigrateToCloud.ImageSmall = null;
            this.CmdMigrateToCloud.ShortcutKeyDisplayString = "";
            this.CmdMigrateToCloud.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdMigrateToCloud.Text = "Export für Cloud";
            this.CmdMigrateToCloud.TextLine1 = "";
            this.CmdMigrateToCloud.TextLine2 = "";
            // 
            // dgvcLizenz
            // 
            this.dgvcLizenz.HeaderText = "Lizenz";
            this.dgvcLizenz.IsDropDownSearch = false;
            this.dgvcLizenz.Name = "dgvcLizenz";
            this.dgvcLizenz.SearchTrigger = null;
            // 
            // BenutzerVerwaltung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.Name = "BenutzerVerwaltung";
            this.ShowOkPreselectBarMaster = false;
            this.ShowOkSearchBarMaster = false;
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(OkSplitContainerMasterDetail.Panel1)).EndInit();
            OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkSplitContainerMasterDetail.Panel2)).EndInit();
            OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkSplitContainerMasterDetail)).EndInit();
            OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkNavigatorContent)).EndInit();
            OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain.Panel)).EndInit();
            OkHeaderGroupMain.Panel.ResumeLayout(false);
            OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(OkHeaderGroupMain)).EndInit();
            OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkPanelButtonBar)).EndInit();
            OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(OkNavigatorDetail)).EndInit();
            OkNavigatorDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(PageDetailBenutzerRollen)).EndInit();
            PageDetailBenutzerRollen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(DGVDetailBenutzerRollen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(PageDetailBenutzerMandanten)).EndInit();
            PageDetailBenutzerMandanten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(DGVDetailBenutzerMandanten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(PageDetailMandanten)).EndInit();
            PageDetailMandanten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(DGVDetailMandanten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DGVBenutzer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(DGVMandanten)).EndInit();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private OKNavigator OkNavigatorDetail;
        private OKPage PageDetailBenutzerRollen;
        private BenutzerDetails benutzerDetails1;
        private OKGrid DGVDetailBenutzerRollen;
        private KryptonPage PageDetailBenutzerMandanten;
        private OKGrid DGVDetailBenutzerMandanten;
        private KryptonPage PageDetailMandanten;
        private OKDataBaseInfos okDataBaseInfos1;
        private OKGrid DGVDetailMandanten;
        private OKGrid DGVBenutzer;
        private OKGrid DGVMandanten;
        private DataGridViewImageColumn dgvcStatusPic;
        private KryptonDataGridViewTextBoxColumn dgvcLizenz;
        private OKBorderEdge BE_Navigator_BT;
        private OKCommand cmdLocalAbout;
        private OKSplitButton OkButtonBackupSplit;
        private OKButton OKButtonMigrateToCloud;
        private OKCommand CmdBackupDropDown;
        private OKCommand CmdMigrateToCloud;

    }
}
