using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using IxvoTia.Wo5.Buchhaltung.Properties;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Buchhaltung
{
    // Each plugin key pairs an action with a variant, "+Normal" for the main cash book and
    // "+Zusatz" for the additional one, so a new action needs an entry for both variants. Menu
    // entries are scoped per Mandant and require both read and write rights.
    [GUIPluginAttribute("KIT", "KassenbuchDiskret", "Bearbeiten+Normal", "offenes Laden-Kassenbuch", "bearbeiten", "Bearbeiten Sie dieses offene Laden-Kassenbuch.", "#1AE20E")]
    [MenuListedPluginExt("KIT", "KassenbuchDiskret", "Bearbeiten+Aktuell", "offenes Laden-Kassenbuch", "bearbeiten", "Bearbeiten bzw. erzeugen Sie ihr aktuelles offenes Laden-Kassenbuch.", "#1AE20E", MenuCategorys.Buchhaltung, "Aktuelles offenes Laden-Kassenbuch", "KIT1.0000", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write)]
    [GUIPluginAttribute("KIT", "KassenbuchDiskret", "NeuVonTemplate+Normal", "offenes Laden-Kassenbuch", "Neu", "Erstellen Sie ein neues offenes Laden-Kassenbuch.", "#1AE20E")]
    [GUIPluginAttribute("KIT", "KassenbuchDiskret", "NeuAlsKopie+Normal", "offenes Laden-Kassenbuch", "Neu als Kopie", "Erstellen Sie ein neues offenes Laden-Kassenbuch als Kopie eines bestehenden.", "#1AE20E")]
    [MenuListedPluginExt("KIT", "KassenbuchDiskret", "Grundeinstellung+Normal", "offenes Laden-Kassenbuch", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue offene Laden-Kassenbücher.", "#270EE2", MenuCategorys.Grundeinstellungen, "offenes Laden-Kassenbuch (Voreinstellungen)", "KIT8.0000", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write)]
    [ServicePluginAttribute("KIT", "KassenbuchDiskret", "Print+Normal", typeof(IPrintRemoter))]
    [ServicePluginAttribute("KIT", "KassenbuchDiskret", "PrintAsPDF+Normal", typeof(IPrintRemoter))]
    [ServicePluginAttribute("KIT", "KassenbuchDiskret", "PrintAsEXCEL+Normal", typeof(IPrintRemoter))]
    [MenuListedPluginExt("KIT", "KassenbuchDiskret", "NeuVonTemplate+Zusatz", "offenes Laden-Zusatzkassenbuch", "Neu", "Erstellen Sie ein neues offenes Laden-Zusatzkassenbuch.", "#1AE20E", MenuCategorys.Buchhaltung, "offenes Laden-Zusatzkassenbuch (neu)", "KIT1.0001", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write)]
    [GUIPluginAttribute("KIT", "KassenbuchDiskret", "Bearbeiten+Zusatz", "offenes Laden-Zusatzkassenbuch", "bearbeiten", "Bearbeiten Sie dieses offene Laden-Zusatzkassenbucher.", "#1AE20E")]
    [GUIPluginAttribute("KIT", "KassenbuchDiskret", "NeuAlsKopie+Zusatz", "offenes Laden-Zusatzkassenbuch", "Neu als Kopie", "Erstellen Sie ein neues offenes Laden-ZusatzKassenbuch als Kopie eines bestehenden.", "#1AE20E")]
    [MenuListedPluginExt("KIT", "KassenbuchDiskret", "Grundeinstellung+Zusatz", "offenes Laden-Kassenbuch", "Grundeinstellungen", "Verändern Sie die Voreinstellungen für neue offene Laden-Zusatzkassenbücher.", "#270EE2", MenuCategorys.Grundeinstellungen, "offenes Laden-Zusatzkassenbuch (Voreinstellungen)", "KIT8.0001", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write)]
    [ServicePluginAttribute("KIT", "KassenbuchDiskret", "Print+Zusatz", typeof(IPrintRemoter))]
    [ServicePluginAttribute("KIT", "KassenbuchDiskret", "PrintAsPDF+Zusatz", typeof(IPrintRemoter))]
    [ServicePluginAttribute("KIT", "KassenbuchDiskret", "PrintAsEXCEL+Zusatz", typeof(IPrintRemoter))]

    public sealed partial class KassenbuchDiskret : Wo5MaskOnlyInputWindow
    {

        #region Konstruktoren und Initialisierungen der Objekte

        // Builds the layout and the bindings. DGVPositionen runs in VirtualMode and users cannot
        // delete rows from it. DatumStart is hidden but still bound to the late binder. Its Name
        // comes from FieldName_DatumStart, so renaming the control must keep that constant. The
        // late binder publishes value-changed events for the totals, the dates, the description
        // and the grid's DataSource. Removing an entry there stops reactions to that value. The
        // grid columns MWSt, Beschreibung and Konto are wired to their lookups by column name, so
        // renaming a column breaks its lookup. Konto uses a search-only trigger, while the other
        // two always look up. Every SetChildIndex call moves its control to index 0, so the last
        // control set ends up frontmost.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess8 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess9 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess14 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess12 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess15 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess13 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess16 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess14 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            this.DGVPositionen = new IxvoTia.Wo5.GUITools.OKGrid();
            this.SperrungPic = new System.Windows.Forms.DataGridViewImageColumn();
            this.BelegPic = new IxvoTia.Wo5.GUITools.Controls.OKGridColumns.OKImageWithContextMenuColumn();
            this.BestandVormonat = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.AktuellerBestand = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.SummeEinnahmen = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.SummeAusgaben = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.SummeMWStEinnahmen = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.SummeMWStAusgaben = new IxvoTia.Wo5.GUITools.OKFormatBox();
            this.Beschreibung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.DatumStart = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.DatumSperrung = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.PanelKopf = new IxvoTia.Wo5.GUITools.OKPanel();
            this.dummy = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.LblDatumSperrung = new System.Windows.Forms.Label();
            this.LblDatumStart = new System.Windows.Forms.Label();
            this.BorderSearchHeaderBottom = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BestandVormonatLbl = new System.Windows.Forms.Label();
            this.BeschreibungLbl = new System.Windows.Forms.Label();
            this.PanelFuss = new IxvoTia.Wo5.GUITools.OKPanel();
            this.Beschreibung_AdditionalValues = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.Beschreibung_OnlyBasic = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.BorderSearchFooterBottom = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.SummeMWStAusgabenLbl = new System.Windows.Forms.Label();
            this.SummeMWStEinnahmenLbl = new System.Windows.Forms.Label();
            this.SummeAusgabenLbl = new System.Windows.Forms.Label();
            this.SummeEinnahmenLbl = new System.Windows.Forms.Label();
            this.AktuellerBestandLbl = new System.Windows.Forms.Label();
            this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
            this.Lookup_MWSt = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.Lookup_MWSt_Definition = new IxvoTia.Wo5.GUITools.OKDataBaseSearchDefinition_Lookup();
            this.searchTrigger_MWStLookup = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_DGVColumnAlwaysLookup();
            this.Lookup_Verwendung = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.Lookup_Verwendung_Definition = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.searchTrigger_VerwendungLookup = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_DGVColumnAlwaysLookup();
            this.Lookup_Konto = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.Lookup_Konto_Definition = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.searchTrigger_KontoLookup = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly();
            this.BtnSortierung = new IxvoTia.Wo5.GUITools.OKButton();
            this.CmdResetConfig = new IxvoTia.Wo5.GUITools.OKCommand();
            this.BtnKassenbuchSperren = new IxvoTia.Wo5.GUITools.OKButton();
            this.OkSplitContainer_MasterDetail = new IxvoTia.Wo5.GUITools.OKSplitContainer();
            this.HistorieLabel = new System.Windows.Forms.Label();
            this.OKGroup_Historie = new IxvoTia.Wo5.GUITools.OKGroup();
            this.DGVHistorie = new IxvoTia.Wo5.GUITools.OKGrid();
            this.BtnHistorie = new IxvoTia.Wo5.GUITools.OKCheckButton();
            this.BtnZaehlprotokoll = new IxvoTia.Wo5.GUITools.OKButton();
            this.ownedSearchDefinitionExtender1 = new IxvoTia.Wo5.GUIBase.Helpers.OwnedSearchDefinitionExtender(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVPositionen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).BeginInit();
            this.PanelKopf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).BeginInit();
            this.PanelFuss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_MWSt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Verwendung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Konto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainer_MasterDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainer_MasterDetail.Panel1)).BeginInit();
            this.OkSplitContainer_MasterDetail.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainer_MasterDetail.Panel2)).BeginInit();
            this.OkSplitContainer_MasterDetail.Panel2.SuspendLayout();
            this.OkSplitContainer_MasterDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OKGroup_Historie)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OKGroup_Historie.Panel)).BeginInit();
            this.OKGroup_Historie.Panel.SuspendLayout();
            this.OKGroup_Historie.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVHistorie)).BeginInit();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.BarMapExtraText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.None;
            this.OkNavigatorContent.Bar.BarMapImage = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageImage.Small;
            this.OkNavigatorContent.Bar.BarMapText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.TextTitle;
            this.OkNavigatorContent.Bar.CheckButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.ItemSizing = IxvoTia.OfficeKit.Krypton.Navigator.BarItemSizing.SameHeight;
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            this.OkNavigatorContent.Button.ContextButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.ContextButtonAction.SelectPage;
            this.OkNavigatorContent.Button.ContextButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Logic;
            this.OkNavigatorContent.Button.ContextMenuMapImage = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageImage.Small;
            this.OkNavigatorContent.Button.ContextMenuMapText = IxvoTia.OfficeKit.Krypton.Navigator.MapKryptonPageText.TextTitle;
            this.OkNavigatorContent.Button.NextButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.DirectionButtonAction.ModeAppropriateAction;
            this.OkNavigatorContent.Button.NextButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Logic;
            this.OkNavigatorContent.Button.PreviousButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.DirectionButtonAction.ModeAppropriateAction;
            this.OkNavigatorContent.Button.PreviousButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Logic;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Header.HeaderStyleBar = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.OkNavigatorContent.Header.HeaderStylePrimary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Primary;
            this.OkNavigatorContent.Header.HeaderStyleSecondary = IxvoTia.OfficeKit.Krypton.Toolkit.HeaderStyle.Secondary;
            this.OkNavigatorContent.Panel.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 822);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 815);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(906, 1);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.OkSplitContainer_MasterDetail);
            this.OkPanelContent.Controls.Add(this.PanelFuss);
            this.OkPanelContent.Controls.Add(this.PanelKopf);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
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
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.BtnZaehlprotokoll);
            this.OkPanelButtonBar.Controls.Add(this.BtnHistorie);
            this.OkPanelButtonBar.Controls.Add(this.BtnKassenbuchSperren);
            this.OkPanelButtonBar.Controls.Add(this.BtnSortierung);
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            this.OkPanelButtonBar.TabIndex = 0;
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnSortierung, 0);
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
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnKassenbuchSperren, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnHistorie, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnZaehlprotokoll, 0);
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
            this.OkButtonPrintSplit.Splitter = true;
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
            // DGVPositionen
            // 
            this.DGVPositionen.AllowUserToDeleteRows = false;
            this.DGVPositionen.AllowUserToOrderColumns = true;
            this.DGVPositionen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVPositionen.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SperrungPic,
            this.BelegPic});
            this.DGVPositionen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVPositionen.DrawInfoNoData = false;
            this.DGVPositionen.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVPositionen.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVPositionen.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVPositionen.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVPositionen.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVPositionen.Location = new System.Drawing.Point(0, 0);
            this.DGVPositionen.Name = "DGVPositionen";
            this.DGVPositionen.NonSortableMode = true;
            this.DGVPositionen.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVPositionen.PluginStyle = null;
            this.DGVPositionen.RowHeadersWidth = 20;
            this.DGVPositionen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVPositionen.ShowRowErrors = false;
            this.DGVPositionen.Size = new System.Drawing.Size(893, 270);
            this.DGVPositionen.TabIndex = 1;
            this.DGVPositionen.VirtualMode = true;
            this.DGVPositionen.SortRequest += new IxvoTia.Wo5.GUITools.OKGrid.SortRequestHandler(this.DGVPositionen_SortRequest);
            // 
            // SperrungPic
            // 
            this.SperrungPic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.SperrungPic.Frozen = true;
            this.SperrungPic.HeaderText = "";
            this.SperrungPic.Image = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Unlock_16;
            this.SperrungPic.Name = "SperrungPic";
            this.SperrungPic.ReadOnly = true;
            this.SperrungPic.Width = 25;
            // 
            // BelegPic
            // 
            this.BelegPic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.BelegPic.Frozen = true;
            this.BelegPic.HeaderText = "";
            this.BelegPic.Image = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.NoBeleg_16;
            this.BelegPic.Name = "BelegPic";
            this.BelegPic.ReadOnly = true;
            this.BelegPic.Width = 25;
            // 
            // BestandVormonat
            // 
            this.BestandVormonat.Chars_Allowed = "";
            this.BestandVormonat.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.BestandVormonat.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.BestandVormonat.Location = new System.Drawing.Point(132, 65);
            this.BestandVormonat.MarkTextOnEnter = true;
            this.BestandVormonat.Name = "BestandVormonat";
            this.BestandVormonat.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BestandVormonat.PCS = null;
            this.BestandVormonat.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.BestandVormonat.ProvidedInfo = "";
            this.BestandVormonat.Size = new System.Drawing.Size(162, 20);
            this.BestandVormonat.TabIndex = 1;
            this.BestandVormonat.TabOnEnterKey = true;
            this.BestandVormonat.ValueText = 0;
            // 
            // AktuellerBestand
            // 
            this.AktuellerBestand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AktuellerBestand.Chars_Allowed = "";
            this.AktuellerBestand.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.AktuellerBestand.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.AktuellerBestand.Location = new System.Drawing.Point(713, 40);
            this.AktuellerBestand.MarkTextOnEnter = true;
            this.AktuellerBestand.Name = "AktuellerBestand";
            this.AktuellerBestand.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.AktuellerBestand.PCS = null;
            this.AktuellerBestand.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.AktuellerBestand.ProvidedInfo = "";
            this.AktuellerBestand.Size = new System.Drawing.Size(156, 20);
            this.AktuellerBestand.TabIndex = 0;
            this.AktuellerBestand.TabOnEnterKey = true;
            this.AktuellerBestand.TabStop = false;
            this.AktuellerBestand.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.AktuellerBestand.ValueText = 0;
            // 
            // SummeEinnahmen
            // 
            this.SummeEinnahmen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeEinnahmen.Chars_Allowed = "";
            this.SummeEinnahmen.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.SummeEinnahmen.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.SummeEinnahmen.Location = new System.Drawing.Point(14, 40);
            this.SummeEinnahmen.MarkTextOnEnter = true;
            this.SummeEinnahmen.Name = "SummeEinnahmen";
            this.SummeEinnahmen.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.SummeEinnahmen.PCS = null;
            this.SummeEinnahmen.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.SummeEinnahmen.ProvidedInfo = "";
            this.SummeEinnahmen.Size = new System.Drawing.Size(156, 20);
            this.SummeEinnahmen.TabIndex = 0;
            this.SummeEinnahmen.TabOnEnterKey = true;
            this.SummeEinnahmen.TabStop = false;
            this.SummeEinnahmen.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.SummeEinnahmen.ValueText = 0;
            // 
            // SummeAusgaben
            // 
            this.SummeAusgaben.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeAusgaben.Chars_Allowed = "";
            this.SummeAusgaben.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.SummeAusgaben.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.SummeAusgaben.Location = new System.Drawing.Point(176, 40);
            this.SummeAusgaben.MarkTextOnEnter = true;
            this.SummeAusgaben.Name = "SummeAusgaben";
            this.SummeAusgaben.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.SummeAusgaben.PCS = null;
            this.SummeAusgaben.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.SummeAusgaben.ProvidedInfo = "";
            this.SummeAusgaben.Size = new System.Drawing.Size(156, 20);
            this.SummeAusgaben.TabIndex = 0;
            this.SummeAusgaben.TabOnEnterKey = true;
            this.SummeAusgaben.TabStop = false;
            this.SummeAusgaben.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.SummeAusgaben.ValueText = 0;
            // 
            // SummeMWStEinnahmen
            // 
            this.SummeMWStEinnahmen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeMWStEinnahmen.Chars_Allowed = "";
            this.SummeMWStEinnahmen.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.SummeMWStEinnahmen.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.SummeMWStEinnahmen.Location = new System.Drawing.Point(364, 40);
            this.SummeMWStEinnahmen.MarkTextOnEnter = true;
            this.SummeMWStEinnahmen.Name = "SummeMWStEinnahmen";
            this.SummeMWStEinnahmen.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.SummeMWStEinnahmen.PCS = null;
            this.SummeMWStEinnahmen.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.SummeMWStEinnahmen.ProvidedInfo = "";
            this.SummeMWStEinnahmen.Size = new System.Drawing.Size(156, 20);
            this.SummeMWStEinnahmen.TabIndex = 0;
            this.SummeMWStEinnahmen.TabOnEnterKey = true;
            this.SummeMWStEinnahmen.TabStop = false;
            this.SummeMWStEinnahmen.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.SummeMWStEinnahmen.ValueText = 0;
            // 
            // SummeMWStAusgaben
            // 
            this.SummeMWStAusgaben.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeMWStAusgaben.Chars_Allowed = "";
            this.SummeMWStAusgaben.Format = IxvoTia.Wo5.GUITools.FormatTyp.Currency;
            this.SummeMWStAusgaben.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.SummeMWStAusgaben.Location = new System.Drawing.Point(526, 40);
            this.SummeMWStAusgaben.MarkTextOnEnter = true;
            this.SummeMWStAusgaben.Name = "SummeMWStAusgaben";
            this.SummeMWStAusgaben.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.SummeMWStAusgaben.PCS = null;
            this.SummeMWStAusgaben.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.SummeMWStAusgaben.ProvidedInfo = "";
            this.SummeMWStAusgaben.Size = new System.Drawing.Size(156, 20);
            this.SummeMWStAusgaben.TabIndex = 0;
            this.SummeMWStAusgaben.TabOnEnterKey = true;
            this.SummeMWStAusgaben.TabStop = false;
            this.SummeMWStAusgaben.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.SummeMWStAusgaben.ValueText = 0;
            // 
            // Beschreibung
            // 
            this.Beschreibung.Chars_Allowed = "";
            this.Beschreibung.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.Beschreibung.Location = new System.Drawing.Point(132, 14);
            this.Beschreibung.MarkTextOnEnter = true;
            this.Beschreibung.Multiline = true;
            this.Beschreibung.Name = "Beschreibung";
            this.Beschreibung.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Beschreibung.PCS = null;
            this.Beschreibung.ProvidedInfo = "";
            this.Beschreibung.Size = new System.Drawing.Size(519, 45);
            this.Beschreibung.TabIndex = 0;
            this.Beschreibung.TabOnEnterKey = true;
            // 
            // DatumStart
            // 
            this.DatumStart.Chars_Allowed = "";
            this.DatumStart.Date = null;
            this.DatumStart.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.DatumStart.Location = new System.Drawing.Point(392, 65);
            this.DatumStart.MarkTextOnEnter = true;
            this.DatumStart.Name = FieldName_DatumStart;
            this.DatumStart.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DatumStart.PCS = null;
            this.DatumStart.ProvidedInfo = "";
            this.DatumStart.Size = new System.Drawing.Size(100, 20);
            this.DatumStart.TabIndex = 0;
            this.DatumStart.TabOnEnterKey = true;
            this.DatumStart.TabStop = false;
            this.DatumStart.Visible = false;
            // 
            // DatumSperrung
            // 
            this.DatumSperrung.Chars_Allowed = "";
            this.DatumSperrung.Date = null;
            this.DatumSperrung.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.DatumSperrung.Location = new System.Drawing.Point(779, 65);
            this.DatumSperrung.MarkTextOnEnter = true;
            this.DatumSperrung.Name = "DatumSperrung";
            this.DatumSperrung.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DatumSperrung.PCS = null;
            this.DatumSperrung.ProvidedInfo = "";
            this.DatumSperrung.ReadOnly = true;
            this.DatumSperrung.Size = new System.Drawing.Size(100, 20);
            this.DatumSperrung.TabIndex = 3;
            this.DatumSperrung.TabOnEnterKey = true;
            this.DatumSperrung.TabStop = false;
            // 
            // PanelKopf
            // 
            this.PanelKopf.Controls.Add(this.dummy);
            this.PanelKopf.Controls.Add(this.DatumSperrung);
            this.PanelKopf.Controls.Add(this.LblDatumSperrung);
            this.PanelKopf.Controls.Add(this.LblDatumStart);
            this.PanelKopf.Controls.Add(this.BorderSearchHeaderBottom);
            this.PanelKopf.Controls.Add(this.DatumStart);
            this.PanelKopf.Controls.Add(this.BestandVormonatLbl);
            this.PanelKopf.Controls.Add(this.BestandVormonat);
            this.PanelKopf.Controls.Add(this.Beschreibung);
            this.PanelKopf.Controls.Add(this.BeschreibungLbl);
            this.PanelKopf.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelKopf.Location = new System.Drawing.Point(0, 0);
            this.PanelKopf.Name = "PanelKopf";
            this.PanelKopf.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.PanelKopf.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.PanelKopf.Size = new System.Drawing.Size(893, 100);
            this.PanelKopf.TabIndex = 0;
            // 
            // dummy
            // 
            this.dummy.Chars_Allowed = "";
            this.dummy.Enabled = false;
            this.dummy.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.dummy.Location = new System.Drawing.Point(564, 65);
            this.dummy.MarkTextOnEnter = true;
            this.dummy.Name = "dummy";
            this.dummy.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.dummy.PCS = null;
            this.dummy.ProvidedInfo = "";
            this.dummy.Size = new System.Drawing.Size(87, 20);
            this.dummy.TabIndex = 4;
            this.dummy.TabOnEnterKey = true;
            this.dummy.TabStop = false;
            this.dummy.Text = "dummy";
            this.dummy.Visible = false;
            // 
            // LblDatumSperrung
            // 
            this.LblDatumSperrung.BackColor = System.Drawing.Color.Transparent;
            this.LblDatumSperrung.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDatumSperrung.Location = new System.Drawing.Point(657, 66);
            this.LblDatumSperrung.Name = "LblDatumSperrung";
            this.LblDatumSperrung.Size = new System.Drawing.Size(119, 19);
            this.LblDatumSperrung.TabIndex = 2;
            this.LblDatumSperrung.Text = "Gesperrt am:";
            this.LblDatumSperrung.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LblDatumStart
            // 
            this.LblDatumStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblDatumStart.BackColor = System.Drawing.Color.Transparent;
            this.LblDatumStart.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDatumStart.Location = new System.Drawing.Point(716, 14);
            this.LblDatumStart.Name = "LblDatumStart";
            this.LblDatumStart.Size = new System.Drawing.Size(153, 34);
            this.LblDatumStart.TabIndex = 0;
            this.LblDatumStart.Text = "StartDatum";
            this.LblDatumStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LblDatumStart.UseCompatibleTextRendering = true;
            // 
            // BorderSearchHeaderBottom
            // 
            this.BorderSearchHeaderBottom.AutoSize = false;
            this.BorderSearchHeaderBottom.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
            this.BorderSearchHeaderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BorderSearchHeaderBottom.Location = new System.Drawing.Point(0, 99);
            this.BorderSearchHeaderBottom.Name = "BorderSearchHeaderBottom";
            this.BorderSearchHeaderBottom.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BorderSearchHeaderBottom.Size = new System.Drawing.Size(893, 1);
            this.BorderSearchHeaderBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchHeaderBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.BorderSearchHeaderBottom.StateCommon.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.BorderSearchHeaderBottom.TabIndex = 0;
            this.BorderSearchHeaderBottom.TabStop = false;
            this.BorderSearchHeaderBottom.Text = "okBorderEdge1";
            // 
            // BestandVormonatLbl
            // 
            this.BestandVormonatLbl.BackColor = System.Drawing.Color.Transparent;
            this.BestandVormonatLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BestandVormonatLbl.Location = new System.Drawing.Point(7, 66);
            this.BestandVormonatLbl.Name = "BestandVormonatLbl";
            this.BestandVormonatLbl.Size = new System.Drawing.Size(119, 19);
            this.BestandVormonatLbl.TabIndex = 0;
            this.BestandVormonatLbl.Text = "Bestand Vormonat:";
            this.BestandVormonatLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BeschreibungLbl
            // 
            this.BeschreibungLbl.BackColor = System.Drawing.Color.Transparent;
            this.BeschreibungLbl.Location = new System.Drawing.Point(38, 15);
            this.BeschreibungLbl.Name = "BeschreibungLbl";
            this.BeschreibungLbl.Size = new System.Drawing.Size(88, 19);
            this.BeschreibungLbl.TabIndex = 0;
            this.BeschreibungLbl.Text = "Beschreibung:";
            this.BeschreibungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PanelFuss
            // 
            this.PanelFuss.Controls.Add(this.Beschreibung_AdditionalValues);
            this.PanelFuss.Controls.Add(this.Beschreibung_OnlyBasic);
            this.PanelFuss.Controls.Add(this.BorderSearchFooterBottom);
            this.PanelFuss.Controls.Add(this.SummeMWStAusgabenLbl);
            this.PanelFuss.Controls.Add(this.SummeMWStAusgaben);
            this.PanelFuss.Controls.Add(this.SummeMWStEinnahmenLbl);
            this.PanelFuss.Controls.Add(this.SummeMWStEinnahmen);
            this.PanelFuss.Controls.Add(this.SummeAusgabenLbl);
            this.PanelFuss.Controls.Add(this.SummeAusgaben);
            this.PanelFuss.Controls.Add(this.SummeEinnahmenLbl);
            this.PanelFuss.Controls.Add(this.SummeEinnahmen);
            this.PanelFuss.Controls.Add(this.AktuellerBestandLbl);
            this.PanelFuss.Controls.Add(this.AktuellerBestand);
            this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFuss.Location = new System.Drawing.Point(0, 569);
            this.PanelFuss.Name = "PanelFuss";
            this.PanelFuss.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.PanelFuss.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.PanelFuss.Size = new System.Drawing.Size(893, 74);
            this.PanelFuss.TabIndex = 0;
            // 
            // Beschreibung_AdditionalValues
            // 
            this.Beschreibung_AdditionalValues.LabelStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.NormalControl;
            this.Beschreibung_AdditionalValues.Location = new System.Drawing.Point(62, 45);
            this.Beschreibung_AdditionalValues.Name = "Beschreibung_AdditionalValues";
            this.Beschreibung_AdditionalValues.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Beschreibung_AdditionalValues.Size = new System.Drawing.Size(521, 20);
            this.Beschreibung_AdditionalValues.TabIndex = 1;
            this.Beschreibung_AdditionalValues.Values.Text = "Listeneinträge für Beschreibungswerte zusätzlich aus bestehenden offene Laden-Kassenbücher anzeigenzeigen";
            // 
            // Beschreibung_OnlyBasic
            // 
            this.Beschreibung_OnlyBasic.LabelStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.NormalControl;
            this.Beschreibung_OnlyBasic.Location = new System.Drawing.Point(62, 17);
            this.Beschreibung_OnlyBasic.Name = "Beschreibung_OnlyBasic";
            this.Beschreibung_OnlyBasic.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Beschreibung_OnlyBasic.Size = new System.Drawing.Size(461, 20);
            this.Beschreibung_OnlyBasic.TabIndex = 0;
            this.Beschreibung_OnlyBasic.Values.Text = "Listeneinträge für Beschreibungswerte nur aus den Grundeinstellungen anzeigen";
            // 
            // BorderSearchFooterBottom
            // 
            this.BorderSearchFooterBottom.AutoSize = false;
            this.BorderSearchFooterBottom.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
            this.BorderSearchFooterBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.BorderSearchFooterBottom.Location = new System.Drawing.Point(0, 0);
            this.BorderSearchFooterBottom.Name = "BorderSearchFooterBottom";
            this.BorderSearchFooterBottom.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BorderSearchFooterBottom.Size = new System.Drawing.Size(893, 1);
            this.BorderSearchFooterBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BorderSearchFooterBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.BorderSearchFooterBottom.StateCommon.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.BorderSearchFooterBottom.TabIndex = 0;
            this.BorderSearchFooterBottom.TabStop = false;
            this.BorderSearchFooterBottom.Text = "okBorderEdge1";
            // 
            // SummeMWStAusgabenLbl
            // 
            this.SummeMWStAusgabenLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeMWStAusgabenLbl.BackColor = System.Drawing.Color.Transparent;
            this.SummeMWStAusgabenLbl.Location = new System.Drawing.Point(526, 18);
            this.SummeMWStAusgabenLbl.Name = "SummeMWStAusgabenLbl";
            this.SummeMWStAusgabenLbl.Size = new System.Drawing.Size(156, 19);
            this.SummeMWStAusgabenLbl.TabIndex = 0;
            this.SummeMWStAusgabenLbl.Text = "Summe MWSt Ausgaben:";
            this.SummeMWStAusgabenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SummeMWStEinnahmenLbl
            // 
            this.SummeMWStEinnahmenLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeMWStEinnahmenLbl.BackColor = System.Drawing.Color.Transparent;
            this.SummeMWStEinnahmenLbl.Location = new System.Drawing.Point(364, 18);
            this.SummeMWStEinnahmenLbl.Name = "SummeMWStEinnahmenLbl";
            this.SummeMWStEinnahmenLbl.Size = new System.Drawing.Size(156, 19);
            this.SummeMWStEinnahmenLbl.TabIndex = 0;
            this.SummeMWStEinnahmenLbl.Text = "Summe MWSt Einnahmen:";
            this.SummeMWStEinnahmenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SummeAusgabenLbl
            // 
            this.SummeAusgabenLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeAusgabenLbl.BackColor = System.Drawing.Color.Transparent;
            this.SummeAusgabenLbl.Location = new System.Drawing.Point(176, 18);
            this.SummeAusgabenLbl.Name = "SummeAusgabenLbl";
            this.SummeAusgabenLbl.Size = new System.Drawing.Size(156, 19);
            this.SummeAusgabenLbl.TabIndex = 0;
            this.SummeAusgabenLbl.Text = "Summe Ausgaben:";
            this.SummeAusgabenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SummeEinnahmenLbl
            // 
            this.SummeEinnahmenLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SummeEinnahmenLbl.BackColor = System.Drawing.Color.Transparent;
            this.SummeEinnahmenLbl.Location = new System.Drawing.Point(14, 18);
            this.SummeEinnahmenLbl.Name = "SummeEinnahmenLbl";
            this.SummeEinnahmenLbl.Size = new System.Drawing.Size(156, 19);
            this.SummeEinnahmenLbl.TabIndex = 0;
            this.SummeEinnahmenLbl.Text = "Summe Einnahmen:";
            this.SummeEinnahmenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AktuellerBestandLbl
            // 
            this.AktuellerBestandLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AktuellerBestandLbl.BackColor = System.Drawing.Color.Transparent;
            this.AktuellerBestandLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AktuellerBestandLbl.Location = new System.Drawing.Point(713, 18);
            this.AktuellerBestandLbl.Name = "AktuellerBestandLbl";
            this.AktuellerBestandLbl.Size = new System.Drawing.Size(156, 19);
            this.AktuellerBestandLbl.TabIndex = 0;
            this.AktuellerBestandLbl.Text = "aktueller Bestand:";
            this.AktuellerBestandLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lateBinder1
            // 
            guiEventAccess1.Event = "Load";
            guiEventAccess1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.TriggerAction;
            guiEventAccess1.Name = "KassenbuchDiskret.Load";
            guiEventAccess1.Owner = this;
            guiEventAccess2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess2.Name = "DGVPositionen.AllowUserToAddRows.ValueChanged";
            guiEventAccess2.Owner = this.DGVPositionen;
            guiPropertyAccess1.Name = "DGVPositionen.AllowUserToAddRows";
            guiPropertyAccess1.Owner = this.DGVPositionen;
            guiPropertyAccess1.Property = "AllowUserToAddRows";
            guiEventAccess2.ParentPropertyAccess = guiPropertyAccess1;
            guiEventAccess3.Event = "CellValueChanged";
            guiEventAccess3.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.TriggerAction;
            guiEventAccess3.Name = "DGVPositionen.CellValueChanged";
            guiEventAccess3.Owner = this.DGVPositionen;
            guiEventAccess4.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess4.Name = "BestandVormonat.ValueText.ValueChanged";
            guiEventAccess4.Owner = this.BestandVormonat;
            guiPropertyAccess2.Name = "BestandVormonat.ValueText";
            guiPropertyAccess2.Owner = this.BestandVormonat;
            guiPropertyAccess2.Property = "ValueText";
            guiEventAccess4.ParentPropertyAccess = guiPropertyAccess2;
            guiEventAccess5.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess5.Name = "AktuellerBestand.ValueText.ValueChanged";
            guiEventAccess5.Owner = this.AktuellerBestand;
            guiPropertyAccess3.Name = "AktuellerBestand.ValueText";
            guiPropertyAccess3.Owner = this.AktuellerBestand;
            guiPropertyAccess3.Property = "ValueText";
            guiEventAccess5.ParentPropertyAccess = guiPropertyAccess3;
            guiEventAccess6.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess6.Name = "SummeEinnahmen.ValueText.ValueChanged";
            guiEventAccess6.Owner = this.SummeEinnahmen;
            guiPropertyAccess4.Name = "SummeEinnahmen.ValueText";
            guiPropertyAccess4.Owner = this.SummeEinnahmen;
            guiPropertyAccess4.Property = "ValueText";
            guiEventAccess6.ParentPropertyAccess = guiPropertyAccess4;
            guiEventAccess7.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess7.Name = "SummeAusgaben.ValueText.ValueChanged";
            guiEventAccess7.Owner = this.SummeAusgaben;
            guiPropertyAccess5.Name = "SummeAusgaben.ValueText";
            guiPropertyAccess5.Owner = this.SummeAusgaben;
            guiPropertyAccess5.Property = "ValueText";
            guiEventAccess7.ParentPropertyAccess = guiPropertyAccess5;
            guiEventAccess8.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess8.Name = "SummeMWStEinnahmen.ValueText.ValueChanged";
            guiEventAccess8.Owner = this.SummeMWStEinnahmen;
            guiPropertyAccess6.Name = "SummeMWStEinnahmen.ValueText";
            guiPropertyAccess6.Owner = this.SummeMWStEinnahmen;
            guiPropertyAccess6.Property = "ValueText";
            guiEventAccess8.ParentPropertyAccess = guiPropertyAccess6;
            guiEventAccess9.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess9.Name = "SummeMWStAusgaben.ValueText.ValueChanged";
            guiEventAccess9.Owner = this.SummeMWStAusgaben;
            guiPropertyAccess7.Name = "SummeMWStAusgaben.ValueText";
            guiPropertyAccess7.Owner = this.SummeMWStAusgaben;
            guiPropertyAccess7.Property = "ValueText";
            guiEventAccess9.ParentPropertyAccess = guiPropertyAccess7;
            controlText_GUIEA1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA1.Name = "Beschreibung.Text.ValueChanged";
            controlText_GUIEA1.Owner = this.Beschreibung;
            controlText_GUIPA1.Name = "Beschreibung.Text";
            controlText_GUIPA1.Owner = this.Beschreibung;
            controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
            controlText_GUIEA2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA2.Name = "DatumStart.Text.ValueChanged";
            controlText_GUIEA2.Owner = this.DatumStart;
            controlText_GUIPA2.Name = "DatumStart.Text";
            controlText_GUIPA2.Owner = this.DatumStart;
            controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
            guiEventAccess14.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess14.Name = "DatumStart.Date.ValueChanged";
            guiEventAccess14.Owner = this.DatumStart;
            guiPropertyAccess12.Name = "DatumStart.Date";
            guiPropertyAccess12.Owner = this.DatumStart;
            guiPropertyAccess12.Property = "Date";
            guiEventAccess14.ParentPropertyAccess = guiPropertyAccess12;
            guiEventAccess15.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess15.Name = "DatumSperrung.Date.ValueChanged";
            guiEventAccess15.Owner = this.DatumSperrung;
            guiPropertyAccess13.Name = "DatumSperrung.Date";
            guiPropertyAccess13.Owner = this.DatumSperrung;
            guiPropertyAccess13.Property = "Date";
            guiEventAccess15.ParentPropertyAccess = guiPropertyAccess13;
            guiEventAccess16.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess16.Name = "DGVPositionen.DataSource.ValueChanged";
            guiEventAccess16.Owner = this.DGVPositionen;
            guiPropertyAccess14.Name = "DGVPositionen.DataSource";
            guiPropertyAccess14.Owner = this.DGVPositionen;
            guiPropertyAccess14.Property = "DataSource";
            guiEventAccess16.ParentPropertyAccess = guiPropertyAccess14;
            this.lateBinder1.BindingEvents.Add(guiEventAccess1);
            this.lateBinder1.BindingEvents.Add(guiEventAccess2);
            this.lateBinder1.BindingEvents.Add(guiEventAccess3);
            this.lateBinder1.BindingEvents.Add(guiEventAccess4);
            this.lateBinder1.BindingEvents.Add(guiEventAccess5);
            this.lateBinder1.BindingEvents.Add(guiEventAccess6);
            this.lateBinder1.BindingEvents.Add(guiEventAccess7);
            this.lateBinder1.BindingEvents.Add(guiEventAccess8);
            this.lateBinder1.BindingEvents.Add(guiEventAccess9);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
            this.lateBinder1.BindingEvents.Add(guiEventAccess14);
            this.lateBinder1.BindingEvents.Add(guiEventAccess15);
            this.lateBinder1.BindingEvents.Add(guiEventAccess16);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess1);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess14);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess2);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess3);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess4);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess5);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess6);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess7);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess12);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess13);
            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 395);
            this.lateBinder1.EditOnSelect = false;
            // 
            // Lookup_MWSt
            // 
            this.Lookup_MWSt.Owner = this;
            this.Lookup_MWSt.SearchDataSetConfig_Full = this.Lookup_MWSt_Definition;
            this.Lookup_MWSt.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.Lookup;
            this.Lookup_MWSt.Trigger.Add(this.searchTrigger_MWStLookup);
            // 
            // Lookup_MWSt_Definition
            // 
            this.Lookup_MWSt_Definition.DataSetKey = "MWSt";
            this.Lookup_MWSt_Definition.DisplayName = null;
            this.Lookup_MWSt_Definition.Sorting = new string[] {
        "TArtikelMWSt_FixedChoice.Wert, ASC"};
            // 
            // searchTrigger_MWStLookup
            // 
            this.searchTrigger_MWStLookup.ColumnOwner = this.DGVPositionen;
            this.searchTrigger_MWStLookup.SearchColumn = "Wert";
            this.searchTrigger_MWStLookup.TriggerColumnName = "MWSt";
            // 
            // Lookup_Verwendung
            // 
            this.Lookup_Verwendung.Owner = this;
            this.Lookup_Verwendung.SearchDataSetConfig_Full = this.Lookup_Verwendung_Definition;
            this.Lookup_Verwendung.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.Lookup;
            this.Lookup_Verwendung.Trigger.Add(this.searchTrigger_VerwendungLookup);
            // 
            // Lookup_Verwendung_Definition
            // 
            this.Lookup_Verwendung_Definition.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.Lookup_Verwendung_Definition, true);
            this.Lookup_Verwendung_Definition.Owner = this;
            this.Lookup_Verwendung_Definition.SearchSessionName = "VerwendungSearch";
            this.Lookup_Verwendung_Definition.Sorting = new string[] {
        "TKassenBuchVerwendung_LookUp.Bezeichnung, ASC"};
            // 
            // searchTrigger_VerwendungLookup
            // 
            this.searchTrigger_VerwendungLookup.ColumnOwner = this.DGVPositionen;
            this.searchTrigger_VerwendungLookup.SearchColumn = "Bezeichnung";
            this.searchTrigger_VerwendungLookup.TriggerColumnName = "Beschreibung";
            // 
            // Lookup_Konto
            // 
            this.Lookup_Konto.Owner = this;
            this.Lookup_Konto.SearchDataSetConfig_Full = this.Lookup_Konto_Definition;
            this.Lookup_Konto.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.Lookup;
            this.Lookup_Konto.Trigger.Add(this.searchTrigger_KontoLookup);
            // 
            // Lookup_Konto_Definition
            // 
            this.Lookup_Konto_Definition.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.Lookup_Konto_Definition, true);
            this.Lookup_Konto_Definition.Owner = this;
            this.Lookup_Konto_Definition.SearchSessionName = "KontoSearch";
            this.Lookup_Konto_Definition.Sorting = new string[] {
        "TKassenBuchKonto_LookUp.Bezeichnung, ASC"};
            // 
            // searchTrigger_KontoLookup
            // 
            this.searchTrigger_KontoLookup.ColumnOwner = this.DGVPositionen;
            this.searchTrigger_KontoLookup.SearchColumn = "Konto";
            this.searchTrigger_KontoLookup.TriggerColumnName = "Konto";
            // 
            // BtnSortierung
            // 
            this.BtnSortierung.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.BtnSortierung.Location = new System.Drawing.Point(13, 400);
            this.BtnSortierung.Name = "BtnSortierung";
            this.BtnSortierung.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BtnSortierung.Size = new System.Drawing.Size(85, 25);
            this.BtnSortierung.TabIndex = 15;
            this.BtnSortierung.Values.Text = "Neu sortieren";
            // 
            // CmdResetConfig
            // 
            this.CmdResetConfig.ActiveForAutomaticMenuGeneration = true;
            this.CmdResetConfig.ExtraText = "";
            this.CmdResetConfig.ImageLarge = null;
            this.CmdResetConfig.ImageSmall = null;
            this.CmdResetConfig.ShortcutKeyDisplayString = "";
            this.CmdResetConfig.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdResetConfig.Text = "Konfiguration zurücksetzen";
            this.CmdResetConfig.TextLine1 = "";
            this.CmdResetConfig.TextLine2 = "";
            // 
            // BtnKassenbuchSperren
            // 
            this.BtnKassenbuchSperren.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.BtnKassenbuchSperren.Location = new System.Drawing.Point(13, 444);
            this.BtnKassenbuchSperren.Name = "BtnKassenbuchSperren";
            this.BtnKassenbuchSperren.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BtnKassenbuchSperren.Size = new System.Drawing.Size(85, 31);
            this.BtnKassenbuchSperren.StateCommon.Content.Image.Effect = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageEffect.Inherit;
            this.BtnKassenbuchSperren.StateCommon.Content.Image.ImageH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.BtnKassenbuchSperren.TabIndex = 17;
            this.BtnKassenbuchSperren.TabStop = false;
            this.BtnKassenbuchSperren.Values.Image = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Lock_16;
            this.BtnKassenbuchSperren.Values.Text = "Sperren";
            // 
            // OkSplitContainer_MasterDetail
            // 
            this.OkSplitContainer_MasterDetail.ContainerBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkSplitContainer_MasterDetail.Cursor = System.Windows.Forms.Cursors.Default;
            this.OkSplitContainer_MasterDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OkSplitContainer_MasterDetail.IsSplitterFixed = true;
            this.OkSplitContainer_MasterDetail.Location = new System.Drawing.Point(0, 100);
            this.OkSplitContainer_MasterDetail.Name = "OkSplitContainer_MasterDetail";
            this.OkSplitContainer_MasterDetail.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.OkSplitContainer_MasterDetail.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            // 
            // OkSplitContainer_MasterDetail.Panel1
            // 
            this.OkSplitContainer_MasterDetail.Panel1.Controls.Add(this.DGVPositionen);
            this.OkSplitContainer_MasterDetail.Panel1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.OkSplitContainer_MasterDetail.Panel1.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            // 
            // OkSplitContainer_MasterDetail.Panel2
            // 
            this.OkSplitContainer_MasterDetail.Panel2.Controls.Add(this.HistorieLabel);
            this.OkSplitContainer_MasterDetail.Panel2.Controls.Add(this.OKGroup_Historie);
            this.OkSplitContainer_MasterDetail.Panel2.Padding = new System.Windows.Forms.Padding(15);
            this.OkSplitContainer_MasterDetail.Panel2.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.OkSplitContainer_MasterDetail.Panel2.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.OkSplitContainer_MasterDetail.SeparatorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.SeparatorStyle.HighProfile;
            this.OkSplitContainer_MasterDetail.Size = new System.Drawing.Size(893, 469);
            this.OkSplitContainer_MasterDetail.SplitterDistance = 270;
            this.OkSplitContainer_MasterDetail.SplitterWidth = 1;
            this.OkSplitContainer_MasterDetail.TabIndex = 2;
            // 
            // HistorieLabel
            // 
            this.HistorieLabel.BackColor = System.Drawing.Color.Transparent;
            this.HistorieLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.HistorieLabel.Location = new System.Drawing.Point(15, 15);
            this.HistorieLabel.Name = "HistorieLabel";
            this.HistorieLabel.Size = new System.Drawing.Size(863, 19);
            this.HistorieLabel.TabIndex = 1;
            this.HistorieLabel.Text = "Änderungen des ausgewählten Kassenbucheintrages";
            this.HistorieLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OKGroup_Historie
            // 
            this.OKGroup_Historie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OKGroup_Historie.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.HeaderPrimary;
            this.OKGroup_Historie.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
            this.OKGroup_Historie.Location = new System.Drawing.Point(15, 40);
            this.OKGroup_Historie.Name = "OKGroup_Historie";
            this.OKGroup_Historie.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            // 
            // OKGroup_Historie.Panel
            // 
            this.OKGroup_Historie.Panel.Controls.Add(this.DGVHistorie);
            this.OKGroup_Historie.Size = new System.Drawing.Size(863, 143);
            this.OKGroup_Historie.StateCommon.Border.Color1 = System.Drawing.Color.Silver;
            this.OKGroup_Historie.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.OKGroup_Historie.StateCommon.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.OKGroup_Historie.TabIndex = 0;
            // 
            // DGVHistorie
            // 
            this.DGVHistorie.AllowUserToAddRows = false;
            this.DGVHistorie.AllowUserToDeleteRows = false;
            this.DGVHistorie.AllowUserToOrderColumns = true;
            this.DGVHistorie.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVHistorie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVHistorie.DrawInfoNoData = false;
            this.DGVHistorie.GridStyles.Style = IxvoTia.OfficeKit.Krypton.Toolkit.DataGridViewStyle.List;
            this.DGVHistorie.GridStyles.StyleBackground = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this.DGVHistorie.GridStyles.StyleColumn = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVHistorie.GridStyles.StyleDataCells = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVHistorie.GridStyles.StyleRow = IxvoTia.OfficeKit.Krypton.Toolkit.GridStyle.List;
            this.DGVHistorie.Location = new System.Drawing.Point(0, 0);
            this.DGVHistorie.Name = "DGVHistorie";
            this.DGVHistorie.NonSortableMode = false;
            this.DGVHistorie.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.DGVHistorie.PluginStyle = null;
            this.DGVHistorie.ReadOnly = true;
            this.DGVHistorie.RowHeadersWidth = 20;
            this.DGVHistorie.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVHistorie.ShowRowErrors = false;
            this.DGVHistorie.Size = new System.Drawing.Size(861, 141);
            this.DGVHistorie.TabIndex = 0;
            // 
            // BtnHistorie
            // 
            this.BtnHistorie.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.BtnHistorie.Location = new System.Drawing.Point(13, 481);
            this.BtnHistorie.Name = "BtnHistorie";
            this.BtnHistorie.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BtnHistorie.Size = new System.Drawing.Size(85, 25);
            this.BtnHistorie.TabIndex = 18;
            this.BtnHistorie.Values.Text = "Änderungen";
            // 
            // BtnZaehlprotokoll
            // 
            this.BtnZaehlprotokoll.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Standalone;
            this.BtnZaehlprotokoll.Location = new System.Drawing.Point(13, 528);
            this.BtnZaehlprotokoll.Name = "BtnZaehlprotokoll";
            this.BtnZaehlprotokoll.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.BtnZaehlprotokoll.Size = new System.Drawing.Size(85, 25);
            this.BtnZaehlprotokoll.TabIndex = 19;
            this.BtnZaehlprotokoll.Values.Text = "T.-Abschluss";
            // 
            // ownedSearchDefinitionExtender1
            // 
            this.ownedSearchDefinitionExtender1.Owner = this;
            // 
            // KassenbuchDiskret
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.ContentAreaFixedSize = false;
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.CancelEditViewOnly;
            this.Name = "KassenbuchDiskret";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVPositionen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).EndInit();
            this.PanelKopf.ResumeLayout(false);
            this.PanelKopf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).EndInit();
            this.PanelFuss.ResumeLayout(false);
            this.PanelFuss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_MWSt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Verwendung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Konto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainer_MasterDetail.Panel1)).EndInit();
            this.OkSplitContainer_MasterDetail.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainer_MasterDetail.Panel2)).EndInit();
            this.OkSplitContainer_MasterDetail.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkSplitContainer_MasterDetail)).EndInit();
            this.OkSplitContainer_MasterDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OKGroup_Historie.Panel)).EndInit();
            this.OKGroup_Historie.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OKGroup_Historie)).EndInit();
            this.OKGroup_Historie.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVHistorie)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
