using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.OKGridBase;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {

        /// <summary>
        /// Builds the master grids and detail tabs; every control stays suspended until the closing
        /// EndInit/ResumeLayout calls. Tab order follows Pages.AddRange, and all detail pages start
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
            this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
            this.OkSplitContainerMasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            this.PageDetailStammdatenFremd = new OKPage();
            this.LPDetailStammdatenFremd = new System.Windows.Forms.TableLayoutPanel();
            this.GFremdUmsaetze = new GUITools.OKGroup();
            this.DetailOffenePostenSimpleLbl = new GUITools.OKLabel();
            this.DGVDetailOffenePostenSimple = new GUITools.OKGrid();
            this.HDetailFremdOffenePosten = new GUITools.OKHeader();
            this.RtfDetailFremdHauptdaten = new GUITools.OKRichTextBox();
            this.HDetailFremdZusaetze = new GUITools.OKHeader();
            this.HDetailFremdLieferdaten = new GUITools.OKHeader();
            this.HDetailFremdHauptdaten = new GUITools.OKHeader();
            this.HDetailFremdBemerkungen = new GUITools.OKHeader();
            this.RtfDetailFremdLieferdaten = new GUITools.OKRichTextBox();
            this.RtfDetailFremdZusaetze = new GUITools.OKRichTextBox();
            this.RtfDetailFremdBemerkungen = new GUITools.OKRichTextBox();
            this.HDetailFremdKonto = new GUITools.OKHeader();
            this.RtfDetailFremdKonto = new GUITools.OKRichTextBox();
            this.OkNavigatorDetail = new GUITools.OKNavigator();
            this.PageDetailVorgaenge = new OKPage();
            this.DetailVorgaengeLbl = new GUITools.OKLabel();
            this.DGVDetailVorgaenge = new GUITools.OKGrid();
            this.PageDetailKorrespondenz = new OKPage();
            this.LPDetailKorrespondenz = new System.Windows.Forms.TableLayoutPanel();
            this.RtfDetailKorrespondenz = new GUITools.OKRichTextBox();
            this.DGVDetailKorrespondenz = new GUITools.OKGrid();
            this.HDetailKorrespondenz = new GUITools.OKHeader();
            this.RtfDetailKurzBrief = new GUITools.OKRichTextBox();
            this.PageDetailUmsaetze = new OKPage();
            this.DetailUmsaetzeLbl = new GUITools.OKLabel();
            this.PanelFuss = new GUITools.OKPanel();
            this.SumZahlungsbetraegeLbl = new System.Windows.Forms.Label();
            this.SumZahlungsbetraege = new GUITools.OKTextboxLight();
            this.SumNettoerloeseLbl = new System.Windows.Forms.Label();
            this.SumNettoerloese = new GUITools.OKTextboxLight();
            this.DGVDetailUmsaetze = new GUITools.OKGrid();
            this.PageDetailArtikel0 = new OKPage();
            this.DetailArtikel0Lbl = new GUITools.OKLabel();
            this.DGVDetailArtikel0 = new GUITools.OKGrid();
            this.PageDetailArtikel = new OKPage();
            this.DGVDetailArtikel1 = new GUITools.OKGrid();
            this.DetailArtikelLbl = new GUITools.OKLabel();
            this.DGVDetailArtikel = new GUITools.OKGrid();
            this.PageDetailKundenVonV = new OKPage();
            this.DetailKundenVonVLbl = new GUITools.OKLabel();
            this.DGVDetailKundenVonV = new GUITools.OKGrid();
            this.PageDetailOffenePosten = new OKPage();
            this.DetailOffenePostenLbl = new GUITools.OKLabel();
            this.DGVDetailOffenePosten = new GUITools.OKGrid();
            this.PageDetailStammdatenEigen = new OKPage();
            this.LPDetailStammdatenEigen = new System.Windows.Forms.TableLayoutPanel();
            this.RtfDetailEigenHauptdaten = new GUITools.OKRichTextBox();
            this.HDetailEigenZusaetze = new GUITools.OKHeader();
            this.HDetailEigenLogo = new GUITools.OKHeader();
            this.HDetailEigenHauptdaten = new GUITools.OKHeader();
            this.RtfDetailEigenZusaetze = new GUITools.OKRichTextBox();
            this.HDetailEigenKonten = new GUITools.OKHeader();
            this.RtfDetailEigenKonto = new GUITools.OKRichTextBox();
            this.GEigenLogo = new GUITools.OKGroup();
            this.PBEigenLogo = new GUITools.OKLogoBox();
            this.PageDetailVerknuepfteDateien = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.DGVDetailVerknuepfteDateien = new GUITools.OKGridLight();
            this.colDateiName = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colDateiTyp = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colDateiVerknuepfungsDatum = new GUITools.OKDateColumn();
            this.colDateiPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DetailVerknuepfteDateienLbl = new GUITools.OKLabel();
            this.PageDetailAutos = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            this.DGVDetailAutos = new GUITools.OKGrid();
            this.CmdNewDetail = new GUITools.OKCommand();
            this.ContextMenuDetail = new GUITools.OKContextMenu();
            this.CmdEditDetail = new GUITools.OKCommand();
            this.CmdDeleteDetail = new GUITools.OKCommand();
            this.CmdPrintDetail = new GUITools.OKCommand();

            ((System.ComponentModel.ISupportInitialize)(this.PageDetailStammdatenFremd)).BeginInit();
            this.PageDetailStammdatenFremd.SuspendLayout();
            this.LPDetailStammdatenFremd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GFremdUmsaetze.Panel)).BeginInit();
            this.GFremdUmsaetze.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GFremdUmsaetze)).BeginInit();
            this.GFremdUmsaetze.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailOffenePostenSimple)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
            this.OkNavigatorDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailVorgaenge)).BeginInit();
            this.PageDetailVorgaenge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailVorgaenge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailKorrespondenz)).BeginInit();
            this.PageDetailKorrespondenz.SuspendLayout();
            this.LPDetailKorrespondenz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailKorrespondenz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailUmsaetze)).BeginInit();
            this.PageDetailUmsaetze.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).BeginInit();
            this.PanelFuss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailUmsaetze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailArtikel0)).BeginInit();
            this.PageDetailArtikel0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikel0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailArtikel)).BeginInit();
            this.PageDetailArtikel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailKundenVonV)).BeginInit();
            this.PageDetailKundenVonV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailKundenVonV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailOffenePosten)).BeginInit();
            this.PageDetailOffenePosten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailOffenePosten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailStammdatenEigen)).BeginInit();
            this.PageDetailStammdatenEigen.SuspendLayout();
            this.LPDetailStammdatenEigen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GEigenLogo.Panel)).BeginInit();
            this.GEigenLogo.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GEigenLogo)).BeginInit();
            this.GEigenLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PBEigenLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailVerknuepfteDateien)).BeginInit();
            this.PageDetailVerknuepfteDateien.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailVerknuepfteDateien)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAutos)).BeginInit();
            this.PageDetailAutos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAutos)).BeginInit();

            this.DGVMainPersonenFremd = new GUITools.OKGrid();
            this.BewertungPic = new System.Windows.Forms.DataGridViewImageColumn();
            this.DGVMainPersonenEigen = new GUITools.OKGrid();
            this.IsStandard = new System.Windows.Forms.DataGridViewImageColumn();
            this.CmdSetEigenAsStandard = new GUITools.OKCommand();
            this.OkDetailButtonBar = new GUITools.OKGroup();
            this.LblFilterDetailInfo = new System.Windows.Forms.Label();
            this.BtnFilterDetail = new GUITools.OKSplitButton();
            this.CmdFilterDetail = new GUITools.OKCommand();
            this.BtnDetailsInfo = new System.Windows.Forms.Label();
            this.BtnPrintDetail = new GUITools.OKButton();
            this.BtnDeleteDetail = new GUITools.OKButton();
            this.BtnEditDetail = new GUITools.OKButton();
            this.BtnNewDetail = new GUITools.OKButton();
            this.OkBtnSetEigenAsStandard = new GUITools.OKButton();
            this.DetailAutosLbl = new GUITools.OKLabel();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonenFremd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonenEigen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).BeginInit();
            this.OkDetailButtonBar.Panel.SuspendLayout();
            this.OkDetailButtonBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkSplitContainerMasterDetail
            // 
            // 
            // OkSplitContainerMasterDetail.Panel1
            // 
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainPersonenEigen);
            this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainPersonenFremd);
            // 
            // OkSplitContainerMasterDetail.Panel2
            // 
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkDetailButtonBar);
            this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);

            this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(903, 530);
            this.OkSplitContainerMasterDetail.SplitterDistance = 120;
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;

            this.OkNavigatorContent.Size = new System.Drawing.Size(901, 33);
            // 
            // OkSearchBarMaster
            // 
            this.OkSearchBarMaster.CombinationColumns = new string[] {
        "Nachname,PLZ",
        "PLZ,Nachname",
        "Firma,Nachname",
        "Nachname,Firma",
        "Vorname,Nachname,PLZ",
        "PLZ,Nachname,Vorname",
        "Suchnotiz,Suchnotiz,Suchnotiz"};
            this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
            this.OkPreselectBarMaster.ApplyPreselect += new GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);

            //
            // BorderSearchPreselectBottom
            // 
            this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 88);
            this.BorderSearchPreselectBottom.Size = new System.Drawing.Size(895, 1);
            this.BorderSearchPreselectBottom.StateCommon.Color1 = Color.Silver;
            this.BorderSearchPreselectBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;


            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb(0xED, 0xED, 0xED);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;

            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);

            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;

            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";

            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.OkBtnSetEigenAsStandard);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkBtnSetEigenAsStandard, 0);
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
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSortSplit, 0);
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
            this.OkButtonNewSplit.Splitter = false;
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
            // CmdPrint
            // 
            this.CmdPrint.Text = "Visiten K.";



            // 
            // PageDetailStammdatenFremd
            // 
            this.PageDetailStammdatenFremd.Controls.Add(this.LPDetailStammdatenFremd);
            this.PageDetailStammdatenFremd.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailStammdatenFremd.Name = PageName_PageDetailStammdatenFremd;
            this.PageDetailStammdatenFremd.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailStammdatenFremd.Text = PrintCategory_Stammdaten;
            this.PageDetailStammdatenFremd.Visible = false;
            this.PageDetailStammdatenFremd.Size = new System.Drawing.Size(881, 322);
            this.PageDetailStammdatenFremd.TextTitle = "";
            this.PageDetailStammdatenFremd.TextDescription = "";
            this.PageDetailStammdatenFremd.ToolTipTitle = "Page ToolTip";
            this.PageDetailStammdatenFremd.UniqueName = "42EEE3C54292461542EEE3C542924615";
            // 
            // LPDetailStammdatenFremd
            // 
            this.LPDetailStammdatenFremd.BackColor = Color.FromArgb(0xED, 0XFD, 0xF5);
            this.LPDetailStammdatenFremd.ColumnCount = 5;
            this.LPDetailStammdatenFremd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.LPDetailStammdatenFremd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.LPDetailStammdatenFremd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.LPDetailStammdatenFremd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.LPDetailStammdatenFremd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 2F));
            this.LPDetailStammdatenFremd.Controls.Add(this.GFremdUmsaetze, 1, 3);
            this.LPDetailStammdatenFremd.Controls.Add(this.HDetailFremdOffenePosten, 1, 2);
            this.LPDetailStammdatenFremd.Controls.Add(this.RtfDetailFremdHauptdaten, 1, 1);
            this.LPDetailStammdatenFremd.Controls.Add(this.HDetailFremdZusaetze, 3, 0);
            this.LPDetailStammdatenFremd.Controls.Add(this.HDetailFremdLieferdaten, 2, 0);
            this.LPDetailStammdatenFremd.Controls.Add(this.HDetailFremdHauptdaten, 1, 0);
            this.LPDetailStammdatenFremd.Controls.Add(this.HDetailFremdBemerkungen, 2, 2);
            this.LPDetailStammdatenFremd.Controls.Add(this.RtfDetailFremdLieferdaten, 2, 1);
            this.LPDetailStammdatenFremd.Controls.Add(this.RtfDetailFremdZusaetze, 3, 1);
            this.LPDetailStammdatenFremd.Controls.Add(this.RtfDetailFremdBemerkungen, 2, 3);
            this.LPDetailStammdatenFremd.Controls.Add(this.HDetailFremdKonto, 3, 2);
            this.LPDetailStammdatenFremd.Controls.Add(this.RtfDetailFremdKonto, 3, 3);
            this.LPDetailStammdatenFremd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailStammdatenFremd.Location = new System.Drawing.Point(0, 15);
            this.LPDetailStammdatenFremd.Name = "LPDetailStammdatenFremd";
            this.LPDetailStammdatenFremd.RowCount = 4;
            this.LPDetailStammdatenFremd.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailStammdatenFremd.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailStammdatenFremd.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailStammdatenFremd.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailStammdatenFremd.Size = new System.Drawing.Size(881, 307);
            this.LPDetailStammdatenFremd.TabIndex = 0;
            // 
            // GFremdUmsaetze
            // 
            this.GFremdUmsaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GFremdUmsaetze.GroupBackStyle = PaletteBackStyle.PanelClient;
            this.GFremdUmsaetze.GroupBorderStyle = PaletteBorderStyle.ButtonLowProfile;
            this.GFremdUmsaetze.Location = new System.Drawing.Point(15, 184);
            this.GFremdUmsaetze.Margin = new System.Windows.Forms.Padding(15, 0, 10, 15);
            this.GFremdUmsaetze.Name = "GFremdUmsaetze";
            // 
            // GFremdUmsaetze.Panel
            // 
            this.GFremdUmsaetze.Panel.Controls.Add(this.DetailOffenePostenSimpleLbl);
            this.GFremdUmsaetze.Panel.Controls.Add(this.DGVDetailOffenePostenSimple);
            this.GFremdUmsaetze.Panel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.GFremdUmsaetze.Size = new System.Drawing.Size(268, 108);
            this.GFremdUmsaetze.TabIndex = 14;
            // 
            // DetailOffenePostenSimpleLbl
            // 
            this.DetailOffenePostenSimpleLbl.AutoSize = false;
            this.DetailOffenePostenSimpleLbl.Location = new System.Drawing.Point(88, 42);
            this.DetailOffenePostenSimpleLbl.Name = "DetailOffenePostenSimpleLbl";
            this.DetailOffenePostenSimpleLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailOffenePostenSimpleLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailOffenePostenSimpleLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailOffenePostenSimpleLbl.TabIndex = 9;
            this.DetailOffenePostenSimpleLbl.TabStop = false;
            this.DetailOffenePostenSimpleLbl.Values.Text = "Infotext";
            // 
            // DGVDetailOffenePostenSimple
            // 
            this.DGVDetailOffenePostenSimple.AllowUserToAddRows = false;
            this.DGVDetailOffenePostenSimple.AllowUserToOrderColumns = true;
            this.DGVDetailOffenePostenSimple.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailOffenePostenSimple.DrawInfoNoData = true;
            this.DGVDetailOffenePostenSimple.HScrollValue = 0;
            this.DGVDetailOffenePostenSimple.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailOffenePostenSimple.Name = "DGVDetailOffenePostenSimple";
            this.DGVDetailOffenePostenSimple.NonSortableMode = false;
            this.DGVDetailOffenePostenSimple.PluginStyle = null;
            this.DGVDetailOffenePostenSimple.RowHeadersWidth = 20;
            this.DGVDetailOffenePostenSimple.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailOffenePostenSimple.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailOffenePostenSimple.Size = new System.Drawing.Size(68, 41);
            this.DGVDetailOffenePostenSimple.StateCommon.Background.Color1 = System.Drawing.Color.White;
            this.DGVDetailOffenePostenSimple.StateCommon.BackStyle = PaletteBackStyle.GridBackgroundList;
            this.DGVDetailOffenePostenSimple.TabIndex = 6;
            this.DGVDetailOffenePostenSimple.VScrollValue = 0;
            // 
            // HDetailFremdOffenePosten
            // 
            this.HDetailFremdOffenePosten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailFremdOffenePosten.HeaderStyle = HeaderStyle.Form;
            this.HDetailFremdOffenePosten.Location = new System.Drawing.Point(15, 153);
            this.HDetailFremdOffenePosten.Margin = new System.Windows.Forms.Padding(15, 0, 10, 0);
            this.HDetailFremdOffenePosten.Name = "HDetailFremdOffenePosten";
            this.HDetailFremdOffenePosten.Size = new System.Drawing.Size(268, 31);
            this.HDetailFremdOffenePosten.TabIndex = 13;
            this.HDetailFremdOffenePosten.Values.Description = "";
            this.HDetailFremdOffenePosten.Values.Heading = "Offene Rechnungen";
            this.HDetailFremdOffenePosten.Values.Image = null;
            // 
            // RtfDetailFremdHauptdaten
            // 
            this.RtfDetailFremdHauptdaten.AcceptsTab = true;
            this.RtfDetailFremdHauptdaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailFremdHauptdaten.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdHauptdaten.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailFremdHauptdaten.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailFremdHauptdaten.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailFremdHauptdaten.Margin = new System.Windows.Forms.Padding(15, 0, 10, 10);
            this.RtfDetailFremdHauptdaten.Name = "RtfDetailFremdHauptdaten";
            this.RtfDetailFremdHauptdaten.ReadOnly = true;
            this.RtfDetailFremdHauptdaten.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailFremdHauptdaten.Size = new System.Drawing.Size(268, 112);

            this.RtfDetailFremdHauptdaten.StateCommon.Border.DrawBorders = PaletteDrawBorders.Left | PaletteDrawBorders.Right | PaletteDrawBorders.Top | PaletteDrawBorders.Bottom;;
            this.RtfDetailFremdHauptdaten.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailFremdHauptdaten.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdHauptdaten.TabIndex = 7;
            this.RtfDetailFremdHauptdaten.TabStop = false;
            this.RtfDetailFremdHauptdaten.Text = "";
            // 
            // HDetailFremdZusaetze
            // 
            this.HDetailFremdZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailFremdZusaetze.HeaderStyle = HeaderStyle.Form;
            this.HDetailFremdZusaetze.Location = new System.Drawing.Point(596, 0);
            this.HDetailFremdZusaetze.Margin = new System.Windows.Forms.Padding(10, 0, 15, 0);
            this.HDetailFremdZusaetze.Name = "HDetailFremdZusaetze";
            this.HDetailFremdZusaetze.Size = new System.Drawing.Size(268, 31);
            this.HDetailFremdZusaetze.TabIndex = 2;
            this.HDetailFremdZusaetze.Values.Description = "";
            this.HDetailFremdZusaetze.Values.Heading = "Zusatzdaten";
            this.HDetailFremdZusaetze.Values.Image = null;
            // 
            // HDetailFremdLieferdaten
            // 
            this.HDetailFremdLieferdaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailFremdLieferdaten.HeaderStyle = HeaderStyle.Form;
            this.HDetailFremdLieferdaten.Location = new System.Drawing.Point(293, 0);
            this.HDetailFremdLieferdaten.Margin = new System.Windows.Forms.Padding(0);
            this.HDetailFremdLieferdaten.Name = "HDetailFremdLieferdaten";
            this.HDetailFremdLieferdaten.Size = new System.Drawing.Size(293, 31);
            this.HDetailFremdLieferdaten.TabIndex = 1;
            this.HDetailFremdLieferdaten.Values.Description = "";
            this.HDetailFremdLieferdaten.Values.Heading = "Lieferadresse";
            this.HDetailFremdLieferdaten.Values.Image = null;
            // 
            // HDetailFremdHauptdaten
            // 
            this.HDetailFremdHauptdaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailFremdHauptdaten.HeaderStyle = HeaderStyle.Form;
            this.HDetailFremdHauptdaten.Location = new System.Drawing.Point(15, 0);
            this.HDetailFremdHauptdaten.Margin = new System.Windows.Forms.Padding(15, 0, 10, 0);
            this.HDetailFremdHauptdaten.Name = "HDetailFremdHauptdaten";
            this.HDetailFremdHauptdaten.Size = new System.Drawing.Size(268, 31);
            this.HDetailFremdHauptdaten.TabIndex = 0;
            this.HDetailFremdHauptdaten.Values.Description = "";
            this.HDetailFremdHauptdaten.Values.Heading = "Hauptdaten";
            this.HDetailFremdHauptdaten.Values.Image = null;
            // 
            // HDetailFremdBemerkungen
            // 
            this.HDetailFremdBemerkungen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailFremdBemerkungen.HeaderStyle = HeaderStyle.Form;
            this.HDetailFremdBemerkungen.Location = new System.Drawing.Point(293, 153);
            this.HDetailFremdBemerkungen.Margin = new System.Windows.Forms.Padding(0);
            this.HDetailFremdBemerkungen.Name = "HDetailFremdBemerkungen";
            this.HDetailFremdBemerkungen.Size = new System.Drawing.Size(293, 31);
            this.HDetailFremdBemerkungen.TabIndex = 3;
            this.HDetailFremdBemerkungen.Values.Description = "";
            this.HDetailFremdBemerkungen.Values.Heading = "Bemerkungen und Suchnotiz";
            this.HDetailFremdBemerkungen.Values.Image = null;
            // 
            // RtfDetailFremdLieferdaten
            // 
            this.RtfDetailFremdLieferdaten.AcceptsTab = true;
            this.RtfDetailFremdLieferdaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailFremdLieferdaten.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdLieferdaten.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailFremdLieferdaten.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailFremdLieferdaten.Location = new System.Drawing.Point(293, 31);
            this.RtfDetailFremdLieferdaten.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.RtfDetailFremdLieferdaten.Name = "RtfDetailFremdLieferdaten";
            this.RtfDetailFremdLieferdaten.ReadOnly = true;
            this.RtfDetailFremdLieferdaten.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailFremdLieferdaten.Size = new System.Drawing.Size(293, 112);
            this.RtfDetailFremdLieferdaten.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailFremdLieferdaten.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdLieferdaten.TabIndex = 8;
            this.RtfDetailFremdLieferdaten.TabStop = false;
            this.RtfDetailFremdLieferdaten.Text = "";
            // 
            // RtfDetailFremdZusaetze
            // 
            this.RtfDetailFremdZusaetze.AcceptsTab = true;
            this.RtfDetailFremdZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailFremdZusaetze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdZusaetze.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailFremdZusaetze.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailFremdZusaetze.Location = new System.Drawing.Point(596, 31);
            this.RtfDetailFremdZusaetze.Margin = new System.Windows.Forms.Padding(10, 0, 15, 10);
            this.RtfDetailFremdZusaetze.Name = "RtfDetailFremdZusaetze";
            this.RtfDetailFremdZusaetze.ReadOnly = true;
            this.RtfDetailFremdZusaetze.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailFremdZusaetze.Size = new System.Drawing.Size(268, 112);
            this.RtfDetailFremdZusaetze.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailFremdZusaetze.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdZusaetze.TabIndex = 9;
            this.RtfDetailFremdZusaetze.TabStop = false;
            this.RtfDetailFremdZusaetze.Text = "";
            // 
            // RtfDetailFremdBemerkungen
            // 
            this.RtfDetailFremdBemerkungen.AcceptsTab = true;
            this.RtfDetailFremdBemerkungen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailFremdBemerkungen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdBemerkungen.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailFremdBemerkungen.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailFremdBemerkungen.Location = new System.Drawing.Point(293, 184);
            this.RtfDetailFremdBemerkungen.Margin = new System.Windows.Forms.Padding(0, 0, 0, 15);
            this.RtfDetailFremdBemerkungen.Name = "RtfDetailFremdBemerkungen";
            this.RtfDetailFremdBemerkungen.ReadOnly = true;
            this.RtfDetailFremdBemerkungen.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailFremdBemerkungen.Size = new System.Drawing.Size(293, 108);
            this.RtfDetailFremdBemerkungen.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailFremdBemerkungen.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdBemerkungen.TabIndex = 10;
            this.RtfDetailFremdBemerkungen.TabStop = false;
            this.RtfDetailFremdBemerkungen.Text = "";
            // 
            // HDetailFremdKonto
            // 
            this.HDetailFremdKonto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailFremdKonto.HeaderStyle = HeaderStyle.Form;
            this.HDetailFremdKonto.Location = new System.Drawing.Point(596, 153);
            this.HDetailFremdKonto.Margin = new System.Windows.Forms.Padding(10, 0, 15, 0);
            this.HDetailFremdKonto.Name = "HDetailFremdKonto";
            this.HDetailFremdKonto.Size = new System.Drawing.Size(268, 31);
            this.HDetailFremdKonto.TabIndex = 11;
            this.HDetailFremdKonto.Values.Description = "";
            this.HDetailFremdKonto.Values.Heading = "Konto";
            this.HDetailFremdKonto.Values.Image = null;
            // 
            // RtfDetailFremdKonto
            // 
            this.RtfDetailFremdKonto.AcceptsTab = true;
            this.RtfDetailFremdKonto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailFremdKonto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdKonto.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailFremdKonto.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailFremdKonto.Location = new System.Drawing.Point(596, 184);
            this.RtfDetailFremdKonto.Margin = new System.Windows.Forms.Padding(10, 0, 15, 15);
            this.RtfDetailFremdKonto.Name = "RtfDetailFremdKonto";
            this.RtfDetailFremdKonto.ReadOnly = true;
            this.RtfDetailFremdKonto.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailFremdKonto.Size = new System.Drawing.Size(268, 108);
            this.RtfDetailFremdKonto.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailFremdKonto.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailFremdKonto.TabIndex = 12;
            this.RtfDetailFremdKonto.TabStop = false;
            this.RtfDetailFremdKonto.Text = "";
            // 
            // OkNavigatorDetail

            this.OkNavigatorDetail.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorDetail.Bar.TabStyle = TabStyle.DockAutoHidden;
            this.OkNavigatorDetail.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorDetail.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorDetail.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorDetail.Group.GroupBackStyle = PaletteBackStyle.PanelAlternate;
            this.OkNavigatorDetail.Group.GroupBorderStyle = PaletteBorderStyle.ControlAlternate;

            this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 0);
            this.OkNavigatorDetail.Name = "OkNavigatorDetail";
            this.OkNavigatorDetail.PageBackStyle = PaletteBackStyle.PanelAlternate;
            this.OkNavigatorDetail.Pages.AddRange(new KryptonPage[] {
                // Stammdaten
                PageDetailStammdatenFremd,
                // Vorgänge
                PageDetailVorgaenge,
                // Korrespondenz
                PageDetailKorrespondenz,
                // Umsätze
                PageDetailUmsaetze,
                // Artikel von Kunde
                PageDetailArtikel0,
                // Artikel von Lieferant
                PageDetailArtikel,
                // Kunden von Vertreter
                PageDetailKundenVonV,
                // Offene Posten
                PageDetailOffenePosten,
                // Eigene Daten
                PageDetailStammdatenEigen,
                // Verknüpfte Dateien
                PageDetailVerknuepfteDateien,
                // Autos
                PageDetailAutos});
            this.OkNavigatorDetail.PCS = null;
            this.OkNavigatorDetail.Size = new System.Drawing.Size(883, 348);
            this.OkNavigatorDetail.TabIndex = 1;
            this.OkNavigatorDetail.Text = "okNavigator1";
            // 
            // PageDetailVorgaenge
            // 
            this.PageDetailVorgaenge.Controls.Add(this.DetailVorgaengeLbl);
            this.PageDetailVorgaenge.Controls.Add(this.DGVDetailVorgaenge);
            this.PageDetailVorgaenge.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailVorgaenge.Name = PageName_PageDetailVorgaenge;
            this.PageDetailVorgaenge.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailVorgaenge.Text = PrintDisplay_Vorgaenge;
            this.PageDetailVorgaenge.Visible = false;
            this.PageDetailVorgaenge.Size = new System.Drawing.Size(881, 322);
            this.PageDetailVorgaenge.TextTitle = "";
            this.PageDetailVorgaenge.TextDescription = "";
            this.PageDetailVorgaenge.ToolTipTitle = "Page ToolTip";
            this.PageDetailVorgaenge.UniqueName = "D8F05AF8FA5E4003D8F05AF8FA5E4003";
            // 
            // DetailVorgaengeLbl
            // 
            this.DetailVorgaengeLbl.AutoSize = false;
            this.DetailVorgaengeLbl.Location = new System.Drawing.Point(395, 150);
            this.DetailVorgaengeLbl.Name = "DetailVorgaengeLbl";
            this.DetailVorgaengeLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailVorgaengeLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailVorgaengeLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailVorgaengeLbl.TabIndex = 9;
            this.DetailVorgaengeLbl.TabStop = false;
            this.DetailVorgaengeLbl.Values.Text = "Infotext";
            // 
            // DGVDetailVorgaenge
            // 
            this.DGVDetailVorgaenge.AllowUserToAddRows = false;
            this.DGVDetailVorgaenge.AllowUserToOrderColumns = true;
            this.DGVDetailVorgaenge.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailVorgaenge.DrawInfoNoData = false;
            this.DGVDetailVorgaenge.HScrollValue = 0;
            this.DGVDetailVorgaenge.Location = new System.Drawing.Point(59, 42);
            this.DGVDetailVorgaenge.Name = "DGVDetailVorgaenge";
            this.DGVDetailVorgaenge.NonSortableMode = false;
            this.DGVDetailVorgaenge.PluginStyle = null;
            this.DGVDetailVorgaenge.RowHeadersWidth = 20;
            this.DGVDetailVorgaenge.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailVorgaenge.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailVorgaenge.Size = new System.Drawing.Size(331, 126);
            this.DGVDetailVorgaenge.TabIndex = 7;
            this.DGVDetailVorgaenge.VScrollValue = 0;
            // 
            // PageDetailKorrespondenz
            // 
            this.PageDetailKorrespondenz.Controls.Add(this.LPDetailKorrespondenz);
            this.PageDetailKorrespondenz.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailKorrespondenz.Name = PageName_PageDetailKorrespondenz;
            this.PageDetailKorrespondenz.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailKorrespondenz.Text = "Schriftverkehr";
            this.PageDetailKorrespondenz.Visible = false;
            this.PageDetailKorrespondenz.Size = new System.Drawing.Size(881, 322);
            this.PageDetailKorrespondenz.TextTitle = "";
            this.PageDetailKorrespondenz.TextDescription = "";
            this.PageDetailKorrespondenz.ToolTipTitle = "Page ToolTip";
            this.PageDetailKorrespondenz.UniqueName = "69EDC08D66154D6369EDC08D66154D63";
            // 
            // LPDetailKorrespondenz
            // 
            this.LPDetailKorrespondenz.BackColor = Color.FromArgb(0xF7, 0xFD, 0xFA);
            this.LPDetailKorrespondenz.ColumnCount = 2;
            this.LPDetailKorrespondenz.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.LPDetailKorrespondenz.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.LPDetailKorrespondenz.Controls.Add(this.RtfDetailKorrespondenz, 0, 2);
            this.LPDetailKorrespondenz.Controls.Add(this.DGVDetailKorrespondenz, 0, 0);
            this.LPDetailKorrespondenz.Controls.Add(this.HDetailKorrespondenz, 1, 0);
            this.LPDetailKorrespondenz.Controls.Add(this.RtfDetailKurzBrief, 1, 1);
            this.LPDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailKorrespondenz.Location = new System.Drawing.Point(0, 15);
            this.LPDetailKorrespondenz.Name = "LPDetailKorrespondenz";
            this.LPDetailKorrespondenz.RowCount = 3;
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailKorrespondenz.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LPDetailKorrespondenz.Size = new System.Drawing.Size(881, 307);
            this.LPDetailKorrespondenz.TabIndex = 0;
            // 
            // RtfDetailKorrespondenz
            // 
            this.RtfDetailKorrespondenz.AcceptsTab = true;
            this.RtfDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailKorrespondenz.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKorrespondenz.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailKorrespondenz.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailKorrespondenz.Location = new System.Drawing.Point(543, 169);
            this.RtfDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailKorrespondenz.Name = "RtfDetailKorrespondenz";
            this.RtfDetailKorrespondenz.ReadOnly = true;
            this.RtfDetailKorrespondenz.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailKorrespondenz.Size = new System.Drawing.Size(323, 123);
            this.RtfDetailKorrespondenz.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailKorrespondenz.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKorrespondenz.TabIndex = 10;
            this.RtfDetailKorrespondenz.TabStop = false;
            this.RtfDetailKorrespondenz.Text = "";
            // 
            // DGVDetailKorrespondenz
            // 
            this.DGVDetailKorrespondenz.AllowUserToAddRows = false;
            this.DGVDetailKorrespondenz.AllowUserToOrderColumns = true;
            this.DGVDetailKorrespondenz.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDetailKorrespondenz.DrawInfoNoData = false;
            this.DGVDetailKorrespondenz.HScrollValue = 0;
            this.DGVDetailKorrespondenz.Location = new System.Drawing.Point(0, 0);
            this.DGVDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(0);
            this.DGVDetailKorrespondenz.Name = "DGVDetailKorrespondenz";
            this.DGVDetailKorrespondenz.NonSortableMode = false;
            this.DGVDetailKorrespondenz.PluginStyle = null;
            this.DGVDetailKorrespondenz.RowHeadersWidth = 20;
            this.DGVDetailKorrespondenz.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.LPDetailKorrespondenz.SetRowSpan(this.DGVDetailKorrespondenz, 3);
            this.DGVDetailKorrespondenz.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailKorrespondenz.Size = new System.Drawing.Size(528, 307);
            this.DGVDetailKorrespondenz.TabIndex = 5;
            this.DGVDetailKorrespondenz.VScrollValue = 0;
            // 
            // HDetailKorrespondenz
            // 
            this.HDetailKorrespondenz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailKorrespondenz.HeaderStyle = HeaderStyle.Form;
            this.HDetailKorrespondenz.Location = new System.Drawing.Point(543, 0);
            this.HDetailKorrespondenz.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.HDetailKorrespondenz.Name = "HDetailKorrespondenz";
            this.HDetailKorrespondenz.Size = new System.Drawing.Size(323, 31);
            this.HDetailKorrespondenz.TabIndex = 9;
            this.HDetailKorrespondenz.Values.Description = "";
            this.HDetailKorrespondenz.Values.Heading = "Text";
            this.HDetailKorrespondenz.Values.Image = null;
            // 
            // RtfDetailKurzBrief
            // 
            this.RtfDetailKurzBrief.AcceptsTab = true;
            this.RtfDetailKurzBrief.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailKurzBrief.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKurzBrief.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailKurzBrief.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailKurzBrief.Location = new System.Drawing.Point(543, 31);
            this.RtfDetailKurzBrief.Margin = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.RtfDetailKurzBrief.Name = "RtfDetailKurzBrief";
            this.RtfDetailKurzBrief.ReadOnly = true;
            this.RtfDetailKurzBrief.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailKurzBrief.Size = new System.Drawing.Size(323, 123);
            this.RtfDetailKurzBrief.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailKurzBrief.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailKurzBrief.TabIndex = 8;
            this.RtfDetailKurzBrief.TabStop = false;
            this.RtfDetailKurzBrief.Text = "";
            // 
            // PageDetailUmsaetze
            // 
            this.PageDetailUmsaetze.Controls.Add(this.DetailUmsaetzeLbl);
            this.PageDetailUmsaetze.Controls.Add(this.PanelFuss);
            this.PageDetailUmsaetze.Controls.Add(this.DGVDetailUmsaetze);
            this.PageDetailUmsaetze.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailUmsaetze.Name = PageName_PageDetailUmsaetze;
            this.PageDetailUmsaetze.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailUmsaetze.Text = "Umsätze";
            this.PageDetailUmsaetze.Visible = false;
            this.PageDetailUmsaetze.Size = new System.Drawing.Size(881, 322);
            this.PageDetailUmsaetze.TextTitle = "";
            this.PageDetailUmsaetze.TextDescription = "";
            this.PageDetailUmsaetze.ToolTipTitle = "Page ToolTip";
            this.PageDetailUmsaetze.UniqueName = "E8715B0689CC46D6E8715B0689CC46D6";
            // 
            // DetailUmsaetzeLbl
            // 
            this.DetailUmsaetzeLbl.AutoSize = false;
            this.DetailUmsaetzeLbl.Location = new System.Drawing.Point(562, 98);
            this.DetailUmsaetzeLbl.Name = "DetailUmsaetzeLbl";
            this.DetailUmsaetzeLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailUmsaetzeLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailUmsaetzeLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailUmsaetzeLbl.TabIndex = 8;
            this.DetailUmsaetzeLbl.TabStop = false;
            this.DetailUmsaetzeLbl.Values.Text = "Infotext";
            // 
            // PanelFuss
            // 
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraegeLbl);
            this.PanelFuss.Controls.Add(this.SumZahlungsbetraege);
            this.PanelFuss.Controls.Add(this.SumNettoerloeseLbl);
            this.PanelFuss.Controls.Add(this.SumNettoerloese);
            this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFuss.Location = new System.Drawing.Point(0, 281);
            this.PanelFuss.Name = "PanelFuss";
            this.PanelFuss.Size = new System.Drawing.Size(881, 41);
            this.PanelFuss.StateNormal.Color1 = Color.FromArgb(0xF7, 0xFD, 0xFA);
            this.PanelFuss.StateNormal.ColorStyle = PaletteColorStyle.Solid;
            this.PanelFuss.TabIndex = 7;
            // 
            // SumZahlungsbetraegeLbl
            // 
            this.SumZahlungsbetraegeLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumZahlungsbetraegeLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumZahlungsbetraegeLbl.Location = new System.Drawing.Point(17, 11);
            this.SumZahlungsbetraegeLbl.Name = "SumZahlungsbetraegeLbl";
            this.SumZahlungsbetraegeLbl.Size = new System.Drawing.Size(324, 20);
            this.SumZahlungsbetraegeLbl.TabIndex = 135;
            this.SumZahlungsbetraegeLbl.Text = "Summe Zahlungsbeträge:";
            this.SumZahlungsbetraegeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumZahlungsbetraege
            // 
            this.SumZahlungsbetraege.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumZahlungsbetraege.Chars_Allowed = "";
            this.SumZahlungsbetraege.Enabled = false;
            this.SumZahlungsbetraege.Location = new System.Drawing.Point(347, 11);
            this.SumZahlungsbetraege.MarkTextOnEnter = true;
            this.SumZahlungsbetraege.Name = "SumZahlungsbetraege";
            this.SumZahlungsbetraege.PCS = null;
            this.SumZahlungsbetraege.ProvidedInfo = "";
            this.SumZahlungsbetraege.Size = new System.Drawing.Size(156, 23);
            this.SumZahlungsbetraege.TabIndex = 134;
            this.SumZahlungsbetraege.TabOnEnterKey = true;
            this.SumZahlungsbetraege.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

            // 
            // SumNettoerloeseLbl
            // 
            this.SumNettoerloeseLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumNettoerloeseLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumNettoerloeseLbl.Location = new System.Drawing.Point(509, 11);
            this.SumNettoerloeseLbl.Name = "SumNettoerloeseLbl";
            this.SumNettoerloeseLbl.Size = new System.Drawing.Size(200, 20);
            this.SumNettoerloeseLbl.TabIndex = 133;
            this.SumNettoerloeseLbl.Text = "Summe Nettoerloese / Nettoabgaben:";
            this.SumNettoerloeseLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumNettoerloese
            // 
            this.SumNettoerloese.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumNettoerloese.Chars_Allowed = "";
            this.SumNettoerloese.Enabled = false;
            this.SumNettoerloese.Location = new System.Drawing.Point(715, 11);
            this.SumNettoerloese.MarkTextOnEnter = true;
            this.SumNettoerloese.Name = "SumNettoerloese";
            this.SumNettoerloese.PCS = null;
            this.SumNettoerloese.ProvidedInfo = "";
            this.SumNettoerloese.Size = new System.Drawing.Size(156, 23);
            this.SumNettoerloese.TabIndex = 132;
            this.SumNettoerloese.TabOnEnterKey = true;
            this.SumNettoerloese.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

            // 
            // DGVDetailUmsaetze
            // 
            this.DGVDetailUmsaetze.AllowUserToAddRows = false;
            this.DGVDetailUmsaetze.AllowUserToOrderColumns = true;
            this.DGVDetailUmsaetze.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailUmsaetze.DrawInfoNoData = false;
            this.DGVDetailUmsaetze.HScrollValue = 0;
            this.DGVDetailUmsaetze.Location = new System.Drawing.Point(48, 18);
            this.DGVDetailUmsaetze.Name = "DGVDetailUmsaetze";
            this.DGVDetailUmsaetze.NonSortableMode = false;
            this.DGVDetailUmsaetze.PluginStyle = null;
            this.DGVDetailUmsaetze.RowHeadersWidth = 20;
            this.DGVDetailUmsaetze.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailUmsaetze.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailUmsaetze.Size = new System.Drawing.Size(329, 204);
            this.DGVDetailUmsaetze.TabIndex = 6;
            this.DGVDetailUmsaetze.VScrollValue = 0;
            // 
            // PageDetailArtikel0
            // 
            this.PageDetailArtikel0.Controls.Add(this.DetailArtikel0Lbl);
            this.PageDetailArtikel0.Controls.Add(this.DGVDetailArtikel0);
            this.PageDetailArtikel0.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailArtikel0.Name = PageName_PageDetailArtikel0;
            this.PageDetailArtikel0.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailArtikel0.Text = PrintDisplay_ArtikelAngeboten_Kunde;
            this.PageDetailArtikel0.Visible = false;
            this.PageDetailArtikel0.Size = new System.Drawing.Size(881, 322);
            this.PageDetailArtikel0.TextTitle = "";
            this.PageDetailArtikel0.TextDescription = "";
            this.PageDetailArtikel0.ToolTipTitle = "Page ToolTip";
            this.PageDetailArtikel0.UniqueName = "54B75A9DEC8040B054B75A9DEC8040B0";
            // 
            // DetailArtikel0Lbl
            // 
            this.DetailArtikel0Lbl.AutoSize = false;
            this.DetailArtikel0Lbl.Location = new System.Drawing.Point(395, 150);
            this.DetailArtikel0Lbl.Name = "DetailArtikel0Lbl";
            this.DetailArtikel0Lbl.Size = new System.Drawing.Size(90, 25);
            this.DetailArtikel0Lbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailArtikel0Lbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailArtikel0Lbl.TabIndex = 9;
            this.DetailArtikel0Lbl.TabStop = false;
            this.DetailArtikel0Lbl.Values.Text = "Infotext";
            // 
            // DGVDetailArtikel0
            // 
            this.DGVDetailArtikel0.AllowUserToAddRows = false;
            this.DGVDetailArtikel0.AllowUserToOrderColumns = true;
            this.DGVDetailArtikel0.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailArtikel0.DrawInfoNoData = false;
            this.DGVDetailArtikel0.HScrollValue = 0;
            this.DGVDetailArtikel0.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailArtikel0.Name = "DGVDetailArtikel0";
            this.DGVDetailArtikel0.NonSortableMode = false;
            this.DGVDetailArtikel0.PluginStyle = null;
            this.DGVDetailArtikel0.RowHeadersWidth = 20;
            this.DGVDetailArtikel0.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailArtikel0.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailArtikel0.Size = new System.Drawing.Size(182, 141);
            this.DGVDetailArtikel0.TabIndex = 5;
            this.DGVDetailArtikel0.VScrollValue = 0;
            // 
            // PageDetailArtikel
            // 
            this.PageDetailArtikel.Controls.Add(this.DGVDetailArtikel1);
            this.PageDetailArtikel.Controls.Add(this.DetailArtikelLbl);
            this.PageDetailArtikel.Controls.Add(this.DGVDetailArtikel);
            this.PageDetailArtikel.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailArtikel.Name = PageName_PageDetailArtikel;
            this.PageDetailArtikel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailArtikel.Text = "Artikel";
            this.PageDetailArtikel.Visible = false;
            this.PageDetailArtikel.Size = new System.Drawing.Size(881, 322);
            this.PageDetailArtikel.TextTitle = "";
            this.PageDetailArtikel.TextDescription = "";
            this.PageDetailArtikel.ToolTipTitle = "Page ToolTip";
            this.PageDetailArtikel.UniqueName = "9A35C842807D4C659A35C842807D4C65";
            // 
            // DGVDetailArtikel1
            // 
            this.DGVDetailArtikel1.AllowUserToAddRows = false;
            this.DGVDetailArtikel1.AllowUserToOrderColumns = true;
            this.DGVDetailArtikel1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailArtikel1.DrawInfoNoData = false;
            this.DGVDetailArtikel1.HScrollValue = 0;
            this.DGVDetailArtikel1.Location = new System.Drawing.Point(320, 18);
            this.DGVDetailArtikel1.Name = "DGVDetailArtikel1";
            this.DGVDetailArtikel1.NonSortableMode = false;
            this.DGVDetailArtikel1.PluginStyle = null;
            this.DGVDetailArtikel1.RowHeadersWidth = 20;
            this.DGVDetailArtikel1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailArtikel1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailArtikel1.Size = new System.Drawing.Size(233, 110);
            this.DGVDetailArtikel1.TabIndex = 10;
            this.DGVDetailArtikel1.VScrollValue = 0;
            // 
            // DetailArtikelLbl
            // 
            this.DetailArtikelLbl.AutoSize = false;
            this.DetailArtikelLbl.Location = new System.Drawing.Point(395, 150);
            this.DetailArtikelLbl.Name = "DetailArtikelLbl";
            this.DetailArtikelLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailArtikelLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailArtikelLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailArtikelLbl.TabIndex = 9;
            this.DetailArtikelLbl.TabStop = false;
            this.DetailArtikelLbl.Values.Text = "Infotext";
            // 
            // DGVDetailArtikel
            // 
            this.DGVDetailArtikel.AllowUserToAddRows = false;
            this.DGVDetailArtikel.AllowUserToOrderColumns = true;
            this.DGVDetailArtikel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailArtikel.DrawInfoNoData = false;
            this.DGVDetailArtikel.HScrollValue = 0;
            this.DGVDetailArtikel.Location = new System.Drawing.Point(28, 18);
            this.DGVDetailArtikel.Name = "DGVDetailArtikel";
            this.DGVDetailArtikel.NonSortableMode = false;
            this.DGVDetailArtikel.PluginStyle = null;
            this.DGVDetailArtikel.RowHeadersWidth = 20;
            this.DGVDetailArtikel.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailArtikel.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailArtikel.Size = new System.Drawing.Size(233, 110);
            this.DGVDetailArtikel.TabIndex = 4;
            this.DGVDetailArtikel.VScrollValue = 0;
            // 
            // PageDetailKundenVonV
            // 
            this.PageDetailKundenVonV.Controls.Add(this.DetailKundenVonVLbl);
            this.PageDetailKundenVonV.Controls.Add(this.DGVDetailKundenVonV);
            this.PageDetailKundenVonV.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailKundenVonV.Name = PageName_PageDetailKundenVonV;
            this.PageDetailKundenVonV.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailKundenVonV.Text = "Kunden";
            this.PageDetailKundenVonV.Visible = false;
            this.PageDetailKundenVonV.Size = new System.Drawing.Size(881, 322);
            this.PageDetailKundenVonV.TextTitle = "";
            this.PageDetailKundenVonV.TextDescription = "";
            this.PageDetailKundenVonV.ToolTipTitle = "Page ToolTip";
            this.PageDetailKundenVonV.UniqueName = "7C0114327DC040BC7C0114327DC040BC";
            // 
            // DetailKundenVonVLbl
            // 
            this.DetailKundenVonVLbl.AutoSize = false;
            this.DetailKundenVonVLbl.Location = new System.Drawing.Point(395, 150);
            this.DetailKundenVonVLbl.Name = "DetailKundenVonVLbl";
            this.DetailKundenVonVLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailKundenVonVLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailKundenVonVLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailKundenVonVLbl.TabIndex = 9;
            this.DetailKundenVonVLbl.TabStop = false;
            this.DetailKundenVonVLbl.Values.Text = "Infotext";
            // 
            // DGVDetailKundenVonV
            // 
            this.DGVDetailKundenVonV.AllowUserToAddRows = false;
            this.DGVDetailKundenVonV.AllowUserToOrderColumns = true;
            this.DGVDetailKundenVonV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailKundenVonV.DrawInfoNoData = false;
            this.DGVDetailKundenVonV.HScrollValue = 0;
            this.DGVDetailKundenVonV.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailKundenVonV.Name = "DGVDetailKundenVonV";
            this.DGVDetailKundenVonV.NonSortableMode = false;
            this.DGVDetailKundenVonV.PluginStyle = null;
            this.DGVDetailKundenVonV.RowHeadersWidth = 20;
            this.DGVDetailKundenVonV.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailKundenVonV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailKundenVonV.Size = new System.Drawing.Size(246, 115);
            this.DGVDetailKundenVonV.TabIndex = 5;
            this.DGVDetailKundenVonV.VScrollValue = 0;
            // 
            // PageDetailOffenePosten
            // 
            this.PageDetailOffenePosten.Controls.Add(this.DetailOffenePostenLbl);
            this.PageDetailOffenePosten.Controls.Add(this.DGVDetailOffenePosten);
            this.PageDetailOffenePosten.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailOffenePosten.Name = PageName_PageDetailOffenePosten;
            this.PageDetailOffenePosten.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailOffenePosten.Text = PrintDisplay_OffenePosten;
            this.PageDetailOffenePosten.Visible = false;
            this.PageDetailOffenePosten.Size = new System.Drawing.Size(881, 322);
            this.PageDetailOffenePosten.TextTitle = "";
            this.PageDetailOffenePosten.TextDescription = "";
            this.PageDetailOffenePosten.ToolTipTitle = "Page ToolTip";
            this.PageDetailOffenePosten.UniqueName = "CBBA858981694E98CBBA858981694E98";
            // 
            // DetailOffenePostenLbl
            // 
            this.DetailOffenePostenLbl.AutoSize = false;
            this.DetailOffenePostenLbl.Location = new System.Drawing.Point(395, 151);
            this.DetailOffenePostenLbl.Name = "DetailOffenePostenLbl";
            this.DetailOffenePostenLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailOffenePostenLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailOffenePostenLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailOffenePostenLbl.TabIndex = 10;
            this.DetailOffenePostenLbl.TabStop = false;
            this.DetailOffenePostenLbl.Values.Text = "Infotext";
            // 
            // DGVDetailOffenePosten
            // 
            this.DGVDetailOffenePosten.AllowUserToAddRows = false;
            this.DGVDetailOffenePosten.AllowUserToOrderColumns = true;
            this.DGVDetailOffenePosten.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailOffenePosten.DrawInfoNoData = false;
            this.DGVDetailOffenePosten.HScrollValue = 0;
            this.DGVDetailOffenePosten.Location = new System.Drawing.Point(0, 15);
            this.DGVDetailOffenePosten.Name = "DGVDetailOffenePosten";
            this.DGVDetailOffenePosten.NonSortableMode = false;
            this.DGVDetailOffenePosten.PluginStyle = null;
            this.DGVDetailOffenePosten.RowHeadersWidth = 20;
            this.DGVDetailOffenePosten.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailOffenePosten.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailOffenePosten.Size = new System.Drawing.Size(202, 176);
            this.DGVDetailOffenePosten.TabIndex = 5;
            this.DGVDetailOffenePosten.VScrollValue = 0;
            // 
            // PageDetailStammdatenEigen
            // 
            this.PageDetailStammdatenEigen.Controls.Add(this.LPDetailStammdatenEigen);
            this.PageDetailStammdatenEigen.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailStammdatenEigen.Name = PageName_PageDetailStammdatenEigen;
            this.PageDetailStammdatenEigen.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailStammdatenEigen.Text = PrintCategory_Stammdaten;
            this.PageDetailStammdatenEigen.Visible = false;
            this.PageDetailStammdatenEigen.Size = new System.Drawing.Size(881, 322);
            this.PageDetailStammdatenEigen.TextTitle = "";
            this.PageDetailStammdatenEigen.TextDescription = "";
            this.PageDetailStammdatenEigen.ToolTipTitle = "Page ToolTip";
            this.PageDetailStammdatenEigen.UniqueName = "AC8378F5A9134ACEAC8378F5A9134ACE";
            // 
            // LPDetailStammdatenEigen
            // 
            this.LPDetailStammdatenEigen.BackColor = Color.FromArgb(0xF7, 0xFD, 0xFA);
            this.LPDetailStammdatenEigen.ColumnCount = 5;
            this.LPDetailStammdatenEigen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.LPDetailStammdatenEigen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.LPDetailStammdatenEigen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.LPDetailStammdatenEigen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.LPDetailStammdatenEigen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.LPDetailStammdatenEigen.Controls.Add(this.RtfDetailEigenHauptdaten, 1, 1);
            this.LPDetailStammdatenEigen.Controls.Add(this.HDetailEigenZusaetze, 3, 0);
            this.LPDetailStammdatenEigen.Controls.Add(this.HDetailEigenLogo, 1, 2);
            this.LPDetailStammdatenEigen.Controls.Add(this.HDetailEigenHauptdaten, 1, 0);
            this.LPDetailStammdatenEigen.Controls.Add(this.RtfDetailEigenZusaetze, 3, 1);
            this.LPDetailStammdatenEigen.Controls.Add(this.HDetailEigenKonten, 3, 2);
            this.LPDetailStammdatenEigen.Controls.Add(this.RtfDetailEigenKonto, 3, 3);
            this.LPDetailStammdatenEigen.Controls.Add(this.GEigenLogo, 1, 3);
            this.LPDetailStammdatenEigen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LPDetailStammdatenEigen.Location = new System.Drawing.Point(0, 15);
            this.LPDetailStammdatenEigen.Name = "LPDetailStammdatenEigen";
            this.LPDetailStammdatenEigen.RowCount = 4;
            this.LPDetailStammdatenEigen.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailStammdatenEigen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailStammdatenEigen.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LPDetailStammdatenEigen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LPDetailStammdatenEigen.Size = new System.Drawing.Size(881, 307);
            this.LPDetailStammdatenEigen.TabIndex = 1;
            // 
            // RtfDetailEigenHauptdaten
            // 
            this.RtfDetailEigenHauptdaten.AcceptsTab = true;
            this.RtfDetailEigenHauptdaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailEigenHauptdaten.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEigenHauptdaten.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailEigenHauptdaten.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailEigenHauptdaten.Location = new System.Drawing.Point(15, 31);
            this.RtfDetailEigenHauptdaten.Margin = new System.Windows.Forms.Padding(15, 0, 10, 15);
            this.RtfDetailEigenHauptdaten.Name = "RtfDetailEigenHauptdaten";
            this.RtfDetailEigenHauptdaten.ReadOnly = true;
            this.RtfDetailEigenHauptdaten.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailEigenHauptdaten.Size = new System.Drawing.Size(284, 107);
            this.RtfDetailEigenHauptdaten.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailEigenHauptdaten.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEigenHauptdaten.TabIndex = 7;
            this.RtfDetailEigenHauptdaten.TabStop = false;
            this.RtfDetailEigenHauptdaten.Text = "";
            // 
            // HDetailEigenZusaetze
            // 
            this.LPDetailStammdatenEigen.SetColumnSpan(this.HDetailEigenZusaetze, 2);
            this.HDetailEigenZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailEigenZusaetze.HeaderStyle = HeaderStyle.Form;
            this.HDetailEigenZusaetze.Location = new System.Drawing.Point(319, 0);
            this.HDetailEigenZusaetze.Margin = new System.Windows.Forms.Padding(10, 0, 15, 0);
            this.HDetailEigenZusaetze.Name = "HDetailEigenZusaetze";
            this.HDetailEigenZusaetze.Size = new System.Drawing.Size(550, 31);
            this.HDetailEigenZusaetze.TabIndex = 2;
            this.HDetailEigenZusaetze.Values.Description = "";
            this.HDetailEigenZusaetze.Values.Heading = "Zusatzdaten";
            this.HDetailEigenZusaetze.Values.Image = null;
            // 
            // HDetailEigenLogo
            // 
            this.HDetailEigenLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailEigenLogo.HeaderStyle = HeaderStyle.Form;
            this.HDetailEigenLogo.Location = new System.Drawing.Point(15, 153);
            this.HDetailEigenLogo.Margin = new System.Windows.Forms.Padding(15, 0, 10, 0);
            this.HDetailEigenLogo.Name = "HDetailEigenLogo";
            this.HDetailEigenLogo.Size = new System.Drawing.Size(284, 31);
            this.HDetailEigenLogo.TabIndex = 1;
            this.HDetailEigenLogo.Values.Description = "";
            this.HDetailEigenLogo.Values.Heading = "Logo";
            this.HDetailEigenLogo.Values.Image = null;
            // 
            // HDetailEigenHauptdaten
            // 
            this.HDetailEigenHauptdaten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailEigenHauptdaten.HeaderStyle = HeaderStyle.Form;
            this.HDetailEigenHauptdaten.Location = new System.Drawing.Point(15, 0);
            this.HDetailEigenHauptdaten.Margin = new System.Windows.Forms.Padding(15, 0, 10, 0);
            this.HDetailEigenHauptdaten.Name = "HDetailEigenHauptdaten";
            this.HDetailEigenHauptdaten.Size = new System.Drawing.Size(284, 31);
            this.HDetailEigenHauptdaten.TabIndex = 0;
            this.HDetailEigenHauptdaten.Values.Description = "";
            this.HDetailEigenHauptdaten.Values.Heading = "Hauptdaten";
            this.HDetailEigenHauptdaten.Values.Image = null;
            // 
            // RtfDetailEigenZusaetze
            // 
            this.RtfDetailEigenZusaetze.AcceptsTab = true;
            this.LPDetailStammdatenEigen.SetColumnSpan(this.RtfDetailEigenZusaetze, 2);
            this.RtfDetailEigenZusaetze.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailEigenZusaetze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEigenZusaetze.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailEigenZusaetze.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailEigenZusaetze.Location = new System.Drawing.Point(319, 31);
            this.RtfDetailEigenZusaetze.Margin = new System.Windows.Forms.Padding(10, 0, 15, 15);
            this.RtfDetailEigenZusaetze.Name = "RtfDetailEigenZusaetze";
            this.RtfDetailEigenZusaetze.ReadOnly = true;
            this.RtfDetailEigenZusaetze.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailEigenZusaetze.Size = new System.Drawing.Size(550, 107);
            this.RtfDetailEigenZusaetze.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailEigenZusaetze.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEigenZusaetze.TabIndex = 9;
            this.RtfDetailEigenZusaetze.TabStop = false;
            this.RtfDetailEigenZusaetze.Text = "";
            // 
            // HDetailEigenKonten
            // 
            this.LPDetailStammdatenEigen.SetColumnSpan(this.HDetailEigenKonten, 2);
            this.HDetailEigenKonten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HDetailEigenKonten.HeaderStyle = HeaderStyle.Form;
            this.HDetailEigenKonten.Location = new System.Drawing.Point(319, 153);
            this.HDetailEigenKonten.Margin = new System.Windows.Forms.Padding(10, 0, 15, 0);
            this.HDetailEigenKonten.Name = "HDetailEigenKonten";
            this.HDetailEigenKonten.Size = new System.Drawing.Size(550, 31);
            this.HDetailEigenKonten.TabIndex = 10;
            this.HDetailEigenKonten.Values.Description = "";
            this.HDetailEigenKonten.Values.Heading = "Konten";
            this.HDetailEigenKonten.Values.Image = null;
            // 
            // RtfDetailEigenKonto
            // 
            this.RtfDetailEigenKonto.AcceptsTab = true;
            this.LPDetailStammdatenEigen.SetColumnSpan(this.RtfDetailEigenKonto, 2);
            this.RtfDetailEigenKonto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RtfDetailEigenKonto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEigenKonto.ForeColor = System.Drawing.Color.Black;
            this.RtfDetailEigenKonto.InputControlStyle = InputControlStyle.Custom1;
            this.RtfDetailEigenKonto.Location = new System.Drawing.Point(319, 184);
            this.RtfDetailEigenKonto.Margin = new System.Windows.Forms.Padding(10, 0, 15, 15);
            this.RtfDetailEigenKonto.Name = "RtfDetailEigenKonto";
            this.RtfDetailEigenKonto.ReadOnly = true;
            this.RtfDetailEigenKonto.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.RtfDetailEigenKonto.Size = new System.Drawing.Size(550, 108);
            this.RtfDetailEigenKonto.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.RtfDetailEigenKonto.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.RtfDetailEigenKonto.TabIndex = 11;
            this.RtfDetailEigenKonto.TabStop = false;
            this.RtfDetailEigenKonto.Text = "";
            // 
            // GEigenLogo
            // 
            this.GEigenLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GEigenLogo.GroupBackStyle = PaletteBackStyle.PanelClient;
            this.GEigenLogo.GroupBorderStyle = PaletteBorderStyle.ButtonLowProfile;
            this.GEigenLogo.Location = new System.Drawing.Point(15, 184);
            this.GEigenLogo.Margin = new System.Windows.Forms.Padding(15, 0, 10, 15);
            this.GEigenLogo.Name = "GEigenLogo";

            // this.GEigenLogo.Panel
            // 
            this.GEigenLogo.Panel.Controls.Add(this.PBEigenLogo);
            this.GEigenLogo.Panel.Padding = new System.Windows.Forms.Padding(10);
            this.GEigenLogo.Size = new System.Drawing.Size(284, 108);
            this.GEigenLogo.TabIndex = 12;

            this.PBEigenLogo.BackColor = Color.WhiteSmoke;
            this.PBEigenLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PBEigenLogo.Location = new System.Drawing.Point(10, 10);
            this.PBEigenLogo.Name = "PBEigenLogo";
            this.PBEigenLogo.Size = new System.Drawing.Size(262, 86);
            this.PBEigenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PBEigenLogo.TabIndex = 0;
            this.PBEigenLogo.TabStop = false;
            // 
            // PageDetailVerknuepfteDateien
            // 
            this.PageDetailVerknuepfteDateien.Controls.Add(this.DGVDetailVerknuepfteDateien);
            this.PageDetailVerknuepfteDateien.Controls.Add(this.DetailVerknuepfteDateienLbl);
            this.PageDetailVerknuepfteDateien.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailVerknuepfteDateien.Name = PageName_PageDetailVerknuepfteDateien;
            this.PageDetailVerknuepfteDateien.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailVerknuepfteDateien.Text = "Verknüpfte Dateien";
            this.PageDetailVerknuepfteDateien.Visible = false;
            this.PageDetailVerknuepfteDateien.Size = new System.Drawing.Size(881, 322);
            this.PageDetailVerknuepfteDateien.TextTitle = "";
            this.PageDetailVerknuepfteDateien.TextDescription = "";
            this.PageDetailVerknuepfteDateien.ToolTipTitle = "Page ToolTip";
            this.PageDetailVerknuepfteDateien.UniqueName = "327DE42FA2564275327DE42FA2564275";
            // 
            // DGVDetailVerknuepfteDateien
            // 
            this.DGVDetailVerknuepfteDateien.AllowUserToAddRows = false;
            this.DGVDetailVerknuepfteDateien.AllowUserToOrderColumns = true;
            this.DGVDetailVerknuepfteDateien.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailVerknuepfteDateien.Columns.AddRange(new DataGridViewColumn[] {
                this.colDateiName,
                this.colDateiTyp,
                this.colDateiVerknuepfungsDatum,
                this.colDateiPath});
            this.DGVDetailVerknuepfteDateien.DrawInfoNoData = true;
            this.DGVDetailVerknuepfteDateien.HScrollValue = 0;
            this.DGVDetailVerknuepfteDateien.Location = new System.Drawing.Point(433, 139);
            this.DGVDetailVerknuepfteDateien.Name = "DGVDetailVerknuepfteDateien";
            this.DGVDetailVerknuepfteDateien.PluginStyle = null;
            this.DGVDetailVerknuepfteDateien.RowHeadersWidth = 20;
            this.DGVDetailVerknuepfteDateien.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailVerknuepfteDateien.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailVerknuepfteDateien.Size = new System.Drawing.Size(134, 86);
            this.DGVDetailVerknuepfteDateien.StateCommon.Background.Color1 = System.Drawing.Color.White;
            this.DGVDetailVerknuepfteDateien.StateCommon.BackStyle = PaletteBackStyle.GridBackgroundList;
            this.DGVDetailVerknuepfteDateien.TabIndex = 13;
            this.DGVDetailVerknuepfteDateien.VScrollValue = 0;
            // 
            // colDateiName
            // 
            this.colDateiName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDateiName.HeaderText = "Name";
            this.colDateiName.IsDropDownSearch = false;
            this.colDateiName.Name = "colDateiName";
            this.colDateiName.ReadOnly = true;
            this.colDateiName.SearchTrigger = null;
            // 
            // colDateiTyp
            // 
            this.colDateiTyp.FillWeight = 50F;
            this.colDateiTyp.HeaderText = "Typ";
            this.colDateiTyp.IsDropDownSearch = false;
            this.colDateiTyp.Name = "colDateiTyp";
            this.colDateiTyp.ReadOnly = true;
            this.colDateiTyp.SearchTrigger = null;
            // 
            // colDateiVerknuepfungsDatum
            // 
            this.colDateiVerknuepfungsDatum.FillWeight = 150F;
            this.colDateiVerknuepfungsDatum.HeaderText = "Verknüpft am";
            this.colDateiVerknuepfungsDatum.Name = "colDateiVerknuepfungsDatum";
            this.colDateiVerknuepfungsDatum.ReadOnly = true;
            this.colDateiVerknuepfungsDatum.ReferenceDate = new DateTime(0L);
            // 
            // colDateiPath
            // 
            this.colDateiPath.HeaderText = "Pfad";
            this.colDateiPath.Name = "colDateiPath";
            this.colDateiPath.ReadOnly = true;
            this.colDateiPath.Visible = false;
            // 
            // DetailVerknuepfteDateienLbl
            // 
            this.DetailVerknuepfteDateienLbl.AutoSize = false;
            this.DetailVerknuepfteDateienLbl.Location = new System.Drawing.Point(313, 102);
            this.DetailVerknuepfteDateienLbl.Name = "DetailVerknuepfteDateienLbl";
            this.DetailVerknuepfteDateienLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailVerknuepfteDateienLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailVerknuepfteDateienLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailVerknuepfteDateienLbl.TabIndex = 12;
            this.DetailVerknuepfteDateienLbl.TabStop = false;
            this.DetailVerknuepfteDateienLbl.Values.Text = "Infotext";
            // 
            // PageDetailAutos
            // 
            this.PageDetailAutos.Controls.Add(this.DetailAutosLbl);
            this.PageDetailAutos.Controls.Add(this.DGVDetailAutos);
            this.PageDetailAutos.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailAutos.Name = PageName_PageDetailAutos;
            this.PageDetailAutos.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.PageDetailAutos.Text = DataSetKey_Autos;
            this.PageDetailAutos.Visible = false;
            this.PageDetailAutos.Size = new System.Drawing.Size(881, 322);
            this.PageDetailAutos.TextTitle = "";
            this.PageDetailAutos.TextDescription = "";
            this.PageDetailAutos.ToolTipTitle = "Page ToolTip";
            this.PageDetailAutos.UniqueName = "2414B1699A3A4A7B2414B1699A3A4A7B";
            //
            // DGVDetailAutos
            //
            this.DGVDetailAutos.AllowUserToAddRows = false;
            this.DGVDetailAutos.AllowUserToOrderColumns = true;
            this.DGVDetailAutos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVDetailAutos.DrawInfoNoData = false;
            this.DGVDetailAutos.HScrollValue = 0;
            this.DGVDetailAutos.Location = new System.Drawing.Point(275, 98);
            this.DGVDetailAutos.Name = "DGVDetailAutos";
            this.DGVDetailAutos.NonSortableMode = false;
            this.DGVDetailAutos.PluginStyle = null;
            this.DGVDetailAutos.RowHeadersWidth = 20;
            this.DGVDetailAutos.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVDetailAutos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVDetailAutos.Size = new System.Drawing.Size(331, 126);
            this.DGVDetailAutos.TabIndex = 8;
            this.DGVDetailAutos.VScrollValue = 0;
            // 
            // CmdNewDetail
            // 
            this.CmdNewDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdNewDetail.Enabled = false;
            this.CmdNewDetail.ExtraText = "";
            this.CmdNewDetail.ImageLarge = null;
            this.CmdNewDetail.ImageSmall = global::IxvoTia.Wo5.Personen.Properties.Resources.Add_16;
            this.CmdNewDetail.ShortcutKeyDisplayString = "";
            this.CmdNewDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdNewDetail.Text = "";
            this.CmdNewDetail.TextLine1 = "";
            this.CmdNewDetail.TextLine2 = "";
            // 
            // ContextMenuDetail
            // 

            this.ContextMenuDetail.PluginStyle = null;
            this.ContextMenuDetail.Tag = null;
            // 
            // CmdEditDetail
            // 
            this.CmdEditDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdEditDetail.Enabled = false;
            this.CmdEditDetail.ExtraText = "";
            this.CmdEditDetail.ImageLarge = null;
            this.CmdEditDetail.ImageSmall = global::IxvoTia.Wo5.Personen.Properties.Resources.Edit_16;
            this.CmdEditDetail.ShortcutKeyDisplayString = "";
            this.CmdEditDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdEditDetail.Text = "";
            this.CmdEditDetail.TextLine1 = "";
            this.CmdEditDetail.TextLine2 = "";
            // 
            // CmdDeleteDetail
            // 
            this.CmdDeleteDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdDeleteDetail.Enabled = false;
            this.CmdDeleteDetail.ExtraText = "";
            this.CmdDeleteDetail.ImageLarge = null;
            this.CmdDeleteDetail.ImageSmall = global::IxvoTia.Wo5.Personen.Properties.Resources.Delete_16;
            this.CmdDeleteDetail.ShortcutKeyDisplayString = "";
            this.CmdDeleteDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdDeleteDetail.Text = "";
            this.CmdDeleteDetail.TextLine1 = "";
            this.CmdDeleteDetail.TextLine2 = "";
            // 
            // CmdPrintDetail
            // 
            this.CmdPrintDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdPrintDetail.Enabled = false;
            this.CmdPrintDetail.ExtraText = "";
            this.CmdPrintDetail.ImageLarge = null;
            this.CmdPrintDetail.ImageSmall = global::IxvoTia.Wo5.Personen.Properties.Resources.Print_16;
            this.CmdPrintDetail.ShortcutKeyDisplayString = "";
            this.CmdPrintDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdPrintDetail.Text = "";
            this.CmdPrintDetail.TextLine1 = "";
            this.CmdPrintDetail.TextLine2 = "";
            // 
            // DGVMainPersonenFremd
            // 
            this.DGVMainPersonenFremd.AllowUserToAddRows = false;
            this.DGVMainPersonenFremd.AllowUserToOrderColumns = true;
            this.DGVMainPersonenFremd.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainPersonenFremd.Columns.AddRange(new DataGridViewColumn[] {
            this.BewertungPic
             });
            this.DGVMainPersonenFremd.DrawInfoNoData = false;
            this.DGVMainPersonenFremd.HScrollValue = 0;
            this.DGVMainPersonenFremd.Location = new System.Drawing.Point(12, 8);
            this.DGVMainPersonenFremd.Name = "DGVMainPersonenFremd";
            this.DGVMainPersonenFremd.NonSortableMode = false;
            this.DGVMainPersonenFremd.PluginStyle = null;
            this.DGVMainPersonenFremd.RowHeadersWidth = 20;
            this.DGVMainPersonenFremd.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainPersonenFremd.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainPersonenFremd.SortInfoProviders.Add(new OKGridBase.SortByColumnInfoProviderSetup() { Provider = OkButtonSortSplit });
            this.DGVMainPersonenFremd.Size = new System.Drawing.Size(269, 72);
            this.DGVMainPersonenFremd.TabIndex = 4;
            this.DGVMainPersonenFremd.VirtualMode = true;
            this.DGVMainPersonenFremd.VScrollValue = 0;
            this.DGVMainPersonenFremd.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainPersonenFremd_CellValueNeeded);
            // 
            // BewertungPic
            // 
            this.BewertungPic.HeaderText = "BewPic";
            this.BewertungPic.Image = global::IxvoTia.Wo5.Personen.Properties.Resources._1x1;
            this.BewertungPic.Name = "BewertungPic";
            this.BewertungPic.ReadOnly = true;
            this.BewertungPic.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // DGVMainPersonenEigen
            // 
            this.DGVMainPersonenEigen.AllowUserToAddRows = false;
            this.DGVMainPersonenEigen.AllowUserToOrderColumns = true;
            this.DGVMainPersonenEigen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMainPersonenEigen.Columns.AddRange(new DataGridViewColumn[] {
                this.IsStandard});
            this.DGVMainPersonenEigen.DrawInfoNoData = true;
            this.DGVMainPersonenEigen.HScrollValue = 0;
            this.DGVMainPersonenEigen.Location = new System.Drawing.Point(331, 8);
            this.DGVMainPersonenEigen.Name = "DGVMainPersonenEigen";
            this.DGVMainPersonenEigen.NonSortableMode = false;
            this.DGVMainPersonenEigen.PluginStyle = null;
            this.DGVMainPersonenEigen.RowHeadersWidth = 20;
            this.DGVMainPersonenEigen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMainPersonenEigen.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGVMainPersonenEigen.SortInfoProviders.Add(new OKGridBase.SortByColumnInfoProviderSetup() { Provider = OkButtonSortSplit });
            this.DGVMainPersonenEigen.Size = new System.Drawing.Size(269, 69);
            this.DGVMainPersonenEigen.TabIndex = 5;
            this.DGVMainPersonenEigen.VirtualMode = true;
            this.DGVMainPersonenEigen.VScrollValue = 0;
            this.DGVMainPersonenEigen.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGVMainPersonenEigen_CellClick);
            this.DGVMainPersonenEigen.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainPersonenEigen_CellValueNeeded);
            // 
            // IsStandard
            //
            DataGridViewCellStyle IsStandard_DefaultCellStyle= new DataGridViewCellStyle();
            IsStandard_DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            IsStandard.DefaultCellStyle = IsStandard_DefaultCellStyle;
            this.IsStandard.HeaderText = "Standard";
            this.IsStandard.Image = global::IxvoTia.Wo5.Personen.Properties.Resources._1x1;
            this.IsStandard.Name = "IsStandard";
            this.IsStandard.ReadOnly = true;
            this.IsStandard.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // CmdSetEigenAsStandard
            // 
            this.CmdSetEigenAsStandard.ActiveForAutomaticMenuGeneration = true;
            this.CmdSetEigenAsStandard.ExtraText = "";
            this.CmdSetEigenAsStandard.ImageLarge = null;
            this.CmdSetEigenAsStandard.ImageSmall = global::IxvoTia.Wo5.Personen.Properties.Resources.User_Check_16;
            this.CmdSetEigenAsStandard.ShortcutKeyDisplayString = "";
            this.CmdSetEigenAsStandard.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdSetEigenAsStandard.Text = "Standard";
            this.CmdSetEigenAsStandard.TextLine1 = "";
            this.CmdSetEigenAsStandard.TextLine2 = "";
            this.CmdSetEigenAsStandard.Execute += new System.EventHandler(this.CmdSetEigenAsStandard_Execute);
            // 
            // OkDetailButtonBar
            // 

            this.OkDetailButtonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkDetailButtonBar.GroupBorderStyle = PaletteBorderStyle.ControlAlternate;
            this.OkDetailButtonBar.Location = new System.Drawing.Point(10, 360);
            this.OkDetailButtonBar.Name = "OkDetailButtonBar";
            // 
            // OkDetailButtonBar.Panel
            // 
            this.OkDetailButtonBar.Panel.Controls.Add(this.LblFilterDetailInfo);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnFilterDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDetailsInfo);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnPrintDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnDeleteDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnEditDetail);
            this.OkDetailButtonBar.Panel.Controls.Add(this.BtnNewDetail);
            this.OkDetailButtonBar.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkDetailButtonBar.Size = new System.Drawing.Size(883, 33);
            this.OkDetailButtonBar.TabIndex = 2;
            // 
            // LblFilterDetailInfo
            // 
            this.LblFilterDetailInfo.BackColor = Color.FromArgb(0xF7, 0xFD, 0xFA);
            this.LblFilterDetailInfo.Location = new System.Drawing.Point(17, 4);
            this.LblFilterDetailInfo.Name = "LblFilterDetailInfo";
            this.LblFilterDetailInfo.Size = new System.Drawing.Size(554, 24);
            this.LblFilterDetailInfo.TabIndex = 5;
            this.LblFilterDetailInfo.Text = "DetailFilterInfos";
            this.LblFilterDetailInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LblFilterDetailInfo.Visible = false;
            // 
            // BtnFilterDetail
            // 
            this.BtnFilterDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnFilterDetail.ButtonStyle = ButtonStyle.Custom1;
            this.BtnFilterDetail.Enabled = false;
            this.BtnFilterDetail.KryptonCommand = this.CmdFilterDetail;
            this.BtnFilterDetail.Location = new System.Drawing.Point(647, 4);
            this.BtnFilterDetail.Name = "BtnFilterDetail";
            this.BtnFilterDetail.PluginStyle = null;
            this.BtnFilterDetail.Size = new System.Drawing.Size(97, 24);
            this.BtnFilterDetail.Splitter = false;
            this.BtnFilterDetail.TabIndex = 0;
            this.BtnFilterDetail.TabStop = false;
            this.BtnFilterDetail.Values.Text = "Filter Details";
            // 
            // CmdFilterDetail
            // 
            this.CmdFilterDetail.ActiveForAutomaticMenuGeneration = true;
            this.CmdFilterDetail.Enabled = false;
            this.CmdFilterDetail.ExtraText = "";
            this.CmdFilterDetail.ImageLarge = null;
            this.CmdFilterDetail.ImageSmall = global::IxvoTia.Wo5.Personen.Properties.Resources.Filter_16;
            this.CmdFilterDetail.ShortcutKeyDisplayString = "";
            this.CmdFilterDetail.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdFilterDetail.Text = "Filter";
            this.CmdFilterDetail.TextLine1 = "";
            this.CmdFilterDetail.TextLine2 = "";
            // 
            // BtnDetailsInfo
            // 
            this.BtnDetailsInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDetailsInfo.AutoSize = true;
            this.BtnDetailsInfo.BackColor = Color.FromArgb(0xF7, 0xFD, 0xFA);
            this.BtnDetailsInfo.Location = new System.Drawing.Point(577, 9);
            this.BtnDetailsInfo.Name = "BtnDetailsInfo";
            this.BtnDetailsInfo.Size = new System.Drawing.Size(64, 13);
            this.BtnDetailsInfo.TabIndex = 4;
            this.BtnDetailsInfo.Text = "Detaildaten:";
            this.BtnDetailsInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnPrintDetail
            // 
            this.BtnPrintDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrintDetail.ButtonStyle = ButtonStyle.Custom1;
            this.BtnPrintDetail.Enabled = false;
            this.BtnPrintDetail.KryptonCommand = this.CmdPrintDetail;
            this.BtnPrintDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnPrintDetail.Location = new System.Drawing.Point(840, 4);
            this.BtnPrintDetail.Name = "BtnPrintDetail";
            this.BtnPrintDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnPrintDetail.TabIndex = 3;
            this.BtnPrintDetail.TabStop = false;
            this.BtnPrintDetail.Values.Text = "okButton1";
            // 
            // BtnDeleteDetail
            // 
            this.BtnDeleteDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDeleteDetail.ButtonStyle = ButtonStyle.Custom1;
            this.BtnDeleteDetail.Enabled = false;
            this.BtnDeleteDetail.KryptonCommand = this.CmdDeleteDetail;
            this.BtnDeleteDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnDeleteDetail.Location = new System.Drawing.Point(810, 4);
            this.BtnDeleteDetail.Name = "BtnDeleteDetail";
            this.BtnDeleteDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnDeleteDetail.TabIndex = 2;
            this.BtnDeleteDetail.TabStop = false;
            this.BtnDeleteDetail.Values.Text = "okButton1";
            // 
            // BtnEditDetail
            // 
            this.BtnEditDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEditDetail.ButtonStyle = ButtonStyle.Custom1;
            this.BtnEditDetail.Enabled = false;
            this.BtnEditDetail.KryptonCommand = this.CmdEditDetail;
            this.BtnEditDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnEditDetail.Location = new System.Drawing.Point(780, 4);
            this.BtnEditDetail.Name = "BtnEditDetail";
            this.BtnEditDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnEditDetail.TabIndex = 1;
            this.BtnEditDetail.TabStop = false;
            this.BtnEditDetail.Values.Text = "okButton1";
            // 
            // BtnNewDetail
            // 
            this.BtnNewDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnNewDetail.ButtonStyle = ButtonStyle.Custom1;
            this.BtnNewDetail.Enabled = false;
            this.BtnNewDetail.KryptonCommand = this.CmdNewDetail;
            this.BtnNewDetail.KryptonContextMenu = this.ContextMenuDetail;
            this.BtnNewDetail.Location = new System.Drawing.Point(750, 4);
            this.BtnNewDetail.Name = "BtnNewDetail";
            this.BtnNewDetail.Size = new System.Drawing.Size(24, 24);
            this.BtnNewDetail.TabIndex = 0;
            this.BtnNewDetail.TabStop = false;
            this.BtnNewDetail.Values.Text = "okButton1";
            // 
            // OkBtnSetEigenAsStandard
            // 
            this.OkBtnSetEigenAsStandard.KryptonCommand = this.CmdSetEigenAsStandard;
            this.OkBtnSetEigenAsStandard.Location = new System.Drawing.Point(13, 393);
            this.OkBtnSetEigenAsStandard.Name = "OkBtnSetEigenAsStandard";
            this.OkBtnSetEigenAsStandard.Size = new System.Drawing.Size(85, 25);
            this.OkBtnSetEigenAsStandard.TabIndex = 48;
            this.OkBtnSetEigenAsStandard.Values.Text = "okButton1";
            // 
            // DetailAutosLbl
            // 
            this.DetailAutosLbl.AutoSize = false;
            this.DetailAutosLbl.Location = new System.Drawing.Point(395, 149);
            this.DetailAutosLbl.Name = "DetailAutosLbl";
            this.DetailAutosLbl.Size = new System.Drawing.Size(90, 25);
            this.DetailAutosLbl.StateCommon.ShortText.TextH = PaletteRelativeAlign.Center;
            this.DetailAutosLbl.StateCommon.ShortText.TextV = PaletteRelativeAlign.Center;
            this.DetailAutosLbl.TabIndex = 10;
            this.DetailAutosLbl.TabStop = false;
            this.DetailAutosLbl.Values.Text = "Infotext";
            // 
            // PersonVerwaltung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "PersonVerwaltung";
            this.Text = "office freund  -  Mandant: ";

            ((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonenFremd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMainPersonenEigen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
            this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
            this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
            this.OkSplitContainerMasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(this.PageDetailStammdatenFremd)).EndInit();
            this.PageDetailStammdatenFremd.ResumeLayout(false);
            this.LPDetailStammdatenFremd.ResumeLayout(false);
            this.LPDetailStammdatenFremd.PerformLayout();
            this.GFremdUmsaetze.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GFremdUmsaetze.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GFremdUmsaetze)).EndInit();
            this.GFremdUmsaetze.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailOffenePostenSimple)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
            this.OkNavigatorDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailVorgaenge)).EndInit();
            this.PageDetailVorgaenge.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailVorgaenge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailKorrespondenz)).EndInit();
            this.PageDetailKorrespondenz.ResumeLayout(false);
            this.LPDetailKorrespondenz.ResumeLayout(false);
            this.LPDetailKorrespondenz.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailKorrespondenz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailUmsaetze)).EndInit();
            this.PageDetailUmsaetze.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).EndInit();
            this.PanelFuss.ResumeLayout(false);
            this.PanelFuss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailUmsaetze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailArtikel0)).EndInit();
            this.PageDetailArtikel0.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikel0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailArtikel)).EndInit();
            this.PageDetailArtikel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailArtikel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailKundenVonV)).EndInit();
            this.PageDetailKundenVonV.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailKundenVonV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailOffenePosten)).EndInit();
            this.PageDetailOffenePosten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailOffenePosten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailStammdatenEigen)).EndInit();
            this.PageDetailStammdatenEigen.ResumeLayout(false);
            this.LPDetailStammdatenEigen.ResumeLayout(false);
            this.LPDetailStammdatenEigen.PerformLayout();
            this.GEigenLogo.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GEigenLogo.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GEigenLogo)).EndInit();
            this.GEigenLogo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PBEigenLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailVerknuepfteDateien)).EndInit();
            this.PageDetailVerknuepfteDateien.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailVerknuepfteDateien)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailAutos)).EndInit();
            this.PageDetailAutos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVDetailAutos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkDetailButtonBar)).EndInit();
            this.OkDetailButtonBar.Panel.ResumeLayout(false);
            this.OkDetailButtonBar.Panel.PerformLayout();
            this.OkDetailButtonBar.ResumeLayout(false);

            this.ResumeLayout(false);
        }
    }
}
