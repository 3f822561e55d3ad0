using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung {
    public partial class Zaehlprotokoll {       
        private void InitializeComponent() {
            PersistedGlobalSettings = new GUITools.Controls.OKPersistedGlobalSettings();
            GroupContent = new GUITools.OKGroup();
            SplitContainerContent = new GUITools.OKSplitContainer();
            OKNavigatorContent = new GUITools.OKNavigator();
            PageKassenbuchInformationen = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            PageZaehlprotokoll = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            RtfZaehlprotokoll = new GUITools.OKRichTextBox();
            GroupZaehlprotokoll = new GUITools.OKGroup();
            DGVZaehlprotokoll = new GUITools.OKGrid();
            OkButtonPrintZaehlprotokollSplit = new GUITools.OKSplitButton();
            fbSumme = new GUITools.OKFormatBox();
            fbKassendifferenz = new GUITools.OKFormatBox();
            fbKassenbuchSoll = new GUITools.OKFormatBox();
            PageTagesabschluss = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            RtfTagesabschlussUnten = new GUITools.OKRichTextBox();
            RtfTagesabschlussOben = new GUITools.OKRichTextBox();
            GroupAusgaben = new GUITools.OKGroup();
            DGVAusgabenBetrieblich = new GUITools.OKGrid();
            OkButtonPrintTagesberichtSplit = new GUITools.OKSplitButton();
            fbBar2Kasse = new GUITools.OKFormatBox();
            fbPrivat2Kasse = new GUITools.OKFormatBox();
            fbKasse2Bar = new GUITools.OKFormatBox();
            fbBank2Kasse = new GUITools.OKFormatBox();
            fbKasse2Privat = new GUITools.OKFormatBox();
            fbKasse2Bank = new GUITools.OKFormatBox();
            fbSumBetrieblAusgaben = new GUITools.OKFormatBox();
            fbBarEinnahmen = new GUITools.OKFormatBox();
            fbTagesdifferenz = new GUITools.OKFormatBox();
            fbKassenanfangsbestand = new GUITools.OKFormatBox();
            fbKassenbestandKassenbuch = new GUITools.OKFormatBox();
            fbKassenendbestand = new GUITools.OKFormatBox();
            dtInit = new GUITools.OKDateBox();
            cmdPrint = new GUITools.OKCommand();
            txtAbschlussNummer = new GUITools.OKFormatBox();
            dtVom = new GUITools.OKDateBox();
            dtGesperrt = new GUITools.OKDateBox();
            lblGesperrt = new GUITools.OKLabel();
            lblVom = new GUITools.OKLabel();
            lblAbschlussNummer = new GUITools.OKLabel();
            GroupHeader = new GUITools.OKGroup();
            BtnLockPrevious = new GUITools.OKButton();
            RtfInfo = new GUITools.OKRichTextBox();
            OKNavigatorInfos = new GUITools.OKNavigator();
            PageKassenbuchInfos = new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage();
            RtfKassenbuchInformationen = new GUITools.OKRichTextBox();
            BtnForewardOK = new GUITools.OKButton();
            btClose = new GUITools.OKButton();
            ((System.ComponentModel.ISupportInitialize)OKNavigatorContent).BeginInit();
            OKNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PageKassenbuchInformationen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PageZaehlprotokoll).BeginInit();
            PageZaehlprotokoll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GroupZaehlprotokoll).BeginInit();
            GroupZaehlprotokoll.Panel.BeginInit();
            GroupZaehlprotokoll.Panel.SuspendLayout();
            GroupZaehlprotokoll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGVZaehlprotokoll).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PageTagesabschluss).BeginInit();
            PageTagesabschluss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GroupAusgaben).BeginInit();
            GroupAusgaben.Panel.BeginInit();
            GroupAusgaben.Panel.SuspendLayout();
            GroupAusgaben.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGVAusgabenBetrieblich).BeginInit();
            ((System.ComponentModel.ISupportInitialize)GroupHeader).BeginInit();
            GroupHeader.Panel.BeginInit();
            GroupHeader.Panel.SuspendLayout();
            GroupHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)GroupContent).BeginInit();
            GroupContent.Panel.BeginInit();
            GroupContent.Panel.SuspendLayout();
            GroupContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)SplitContainerContent).BeginInit();
            SplitContainerContent.Panel1.BeginInit();
            SplitContainerContent.Panel1.SuspendLayout();
            SplitContainerContent.Panel2.BeginInit();
            SplitContainerContent.Panel2.SuspendLayout();
            SplitContainerContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)OKNavigatorInfos).BeginInit();
            OKNavigatorInfos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PageKassenbuchInfos).BeginInit();
            PageKassenbuchInfos.SuspendLayout();
            SuspendLayout();
            // 
            // fbSumme
            // 
            fbSumme.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbSumme.CausesValidation = false;
            fbSumme.Chars_Allowed = "";
            fbSumme.Format = GUITools.FormatTyp.Currency;
            fbSumme.Location = new System.Drawing.Point(137, 416);
            fbSumme.MarkTextOnEnter = true;
            fbSumme.Name = "fbSumme";
            fbSumme.PCS = null;
            fbSumme.PersistedGlobalSettings = PersistedGlobalSettings;
            fbSumme.ProvidedInfo = "";
            fbSumme.ReadOnly = true;
            fbSumme.Size = new System.Drawing.Size(56, 20);
            fbSumme.TabIndex = 3;
            fbSumme.TabOnEnterKey = true;
            fbSumme.Text = "0,00 €";
            fbSumme.TextAlign = HorizontalAlignment.Right;
            fbSumme.ValueText = 0M;
            fbSumme.Visible = false;
            // 
            // btClose
            // 
            btClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btClose.DialogResult = DialogResult.OK;
            btClose.Location = new System.Drawing.Point(903, 15);
            btClose.Name = "btClose";
            btClose.Size = new System.Drawing.Size(97, 30);
            btClose.TabIndex = 6;
            btClose.Values.Text = "Schließen";
            btClose.Click += btClose_Click;
            // 
            // OKNavigatorContent
            // 
            OKNavigatorContent.Bar.BarFirstItemInset = 5;
            OKNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            OKNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
            OKNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            OKNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            OKNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            OKNavigatorContent.Dock = DockStyle.Right;
            OKNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            OKNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupPanel;
            OKNavigatorContent.Location = new System.Drawing.Point(322, 10);
            OKNavigatorContent.Name = "OKNavigatorContent";
            OKNavigatorContent.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            OKNavigatorContent.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] { PageKassenbuchInformationen, PageZaehlprotokoll, PageTagesabschluss });
            OKNavigatorContent.PCS = null;
            OKNavigatorContent.Size = new System.Drawing.Size(535, 470);
            OKNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right;
            OKNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            OKNavigatorContent.TabIndex = 0;
            OKNavigatorContent.Text = "OKNavigatorContent";
            // 
            // PageKassenbuchInformationen
            // 
            PageKassenbuchInformationen.MinimumSize = new System.Drawing.Size(50, 50);
            PageKassenbuchInformationen.Name = "PageKassenbuchInformationen";
            PageKassenbuchInformationen.Size = new System.Drawing.Size(533, 444);
            PageKassenbuchInformationen.Text = "offene Laden-Kassenbuch Tages-Infos";
            PageKassenbuchInformationen.ToolTipTitle = "Page ToolTip";
            PageKassenbuchInformationen.UniqueName = "0F02CE053E1647EA0F02CE053E1647EA";
            // 
            // PageZaehlprotokoll
            // 
            PageZaehlprotokoll.Controls.Add(RtfZaehlprotokoll);
            PageZaehlprotokoll.Controls.Add(GroupZaehlprotokoll);
            PageZaehlprotokoll.Controls.Add(OkButtonPrintZaehlprotokollSplit);
            PageZaehlprotokoll.Controls.Add(fbSumme);
            PageZaehlprotokoll.Controls.Add(fbKassendifferenz);
            PageZaehlprotokoll.Controls.Add(fbKassenbuchSoll);
            PageZaehlprotokoll.MinimumSize = new System.Drawing.Size(50, 50);
            PageZaehlprotokoll.Name = "PageZaehlprotokoll";
            PageZaehlprotokoll.Padding = new Padding(10);
            PageZaehlprotokoll.Size = new System.Drawing.Size(533, 449);
            PageZaehlprotokoll.Text = "Zählprotokoll";
            PageZaehlprotokoll.ToolTipTitle = "Page ToolTip";
            PageZaehlprotokoll.UniqueName = "04976EAA688B443F04976EAA688B443F";
            // 
            // RtfZaehlprotokoll
            // 
            RtfZaehlprotokoll.Dock = DockStyle.Left;
            RtfZaehlprotokoll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfZaehlprotokoll.ForeColor = System.Drawing.Color.Black;
            RtfZaehlprotokoll.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Ribbon;
            RtfZaehlprotokoll.Location = new System.Drawing.Point(10, 10);
            RtfZaehlprotokoll.Name = "RtfZaehlprotokoll";
            RtfZaehlprotokoll.ReadOnly = true;
            RtfZaehlprotokoll.ScrollBars = RichTextBoxScrollBars.Both;
            RtfZaehlprotokoll.Size = new System.Drawing.Size(226, 429);
            RtfZaehlprotokoll.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            RtfZaehlprotokoll.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            RtfZaehlprotokoll.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            RtfZaehlprotokoll.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfZaehlprotokoll.TabIndex = 14;
            RtfZaehlprotokoll.TabStop = false;
            RtfZaehlprotokoll.Text = "";
            // 
            // GroupZaehlprotokoll
            // 
            GroupZaehlprotokoll.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            GroupZaehlprotokoll.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            GroupZaehlprotokoll.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupPanel;
            GroupZaehlprotokoll.Location = new System.Drawing.Point(249, 13);
            GroupZaehlprotokoll.Name = "GroupZaehlprotokoll";
            // 
            // GroupZaehlprotokoll.Panel
            // 
            GroupZaehlprotokoll.Panel.Controls.Add(DGVZaehlprotokoll);
            GroupZaehlprotokoll.Size = new System.Drawing.Size(269, 385);
            GroupZaehlprotokoll.TabIndex = 10;
            // 
            // DGVZaehlprotokoll
            // 
            DGVZaehlprotokoll.AllowUserToAddRows = false;
            DGVZaehlprotokoll.AllowUserToDeleteRows = false;
            DGVZaehlprotokoll.AllowUserToOrderColumns = true;
            DGVZaehlprotokoll.AllowUserToResizeRows = false;
            DGVZaehlprotokoll.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DGVZaehlprotokoll.Dock = DockStyle.Fill;
            DGVZaehlprotokoll.DrawInfoNoData = false;
            DGVZaehlprotokoll.Location = new System.Drawing.Point(0, 0);
            DGVZaehlprotokoll.Name = "DGVZaehlprotokoll";
            DGVZaehlprotokoll.NonSortableMode = false;
            DGVZaehlprotokoll.PluginStyle = null;
            DGVZaehlprotokoll.RowHeadersWidth = 20;
            DGVZaehlprotokoll.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGVZaehlprotokoll.Size = new System.Drawing.Size(267, 383);
            DGVZaehlprotokoll.TabIndex = 5;
            // 
            // OkButtonPrintZaehlprotokollSplit
            // 
            OkButtonPrintZaehlprotokollSplit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            OkButtonPrintZaehlprotokollSplit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            OkButtonPrintZaehlprotokollSplit.Location = new System.Drawing.Point(408, 408);
            OkButtonPrintZaehlprotokollSplit.Name = "OkButtonPrintZaehlprotokollSplit";
            OkButtonPrintZaehlprotokollSplit.PluginStyle = null;
            OkButtonPrintZaehlprotokollSplit.Size = new System.Drawing.Size(110, 30);
            OkButtonPrintZaehlprotokollSplit.Splitter = false;
            OkButtonPrintZaehlprotokollSplit.TabIndex = 8;
            OkButtonPrintZaehlprotokollSplit.Values.Text = "Drucken";
            // 
            // fbKassendifferenz
            // 
            fbKassendifferenz.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbKassendifferenz.Chars_Allowed = "";
            fbKassendifferenz.Format = GUITools.FormatTyp.Currency;
            fbKassendifferenz.Location = new System.Drawing.Point(75, 416);
            fbKassendifferenz.MarkTextOnEnter = true;
            fbKassendifferenz.Name = "fbKassendifferenz";
            fbKassendifferenz.PCS = null;
            fbKassendifferenz.ProvidedInfo = "";
            fbKassendifferenz.ReadOnly = true;
            fbKassendifferenz.Size = new System.Drawing.Size(56, 20);
            fbKassendifferenz.TabIndex = 5;
            fbKassendifferenz.TabOnEnterKey = true;
            fbKassendifferenz.Text = "0,00 €";
            fbKassendifferenz.ValueText = 0D;
            fbKassendifferenz.Visible = false;
            // 
            // fbKassenbuchSoll
            // 
            fbKassenbuchSoll.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbKassenbuchSoll.Chars_Allowed = "";
            fbKassenbuchSoll.Format = GUITools.FormatTyp.Currency;
            fbKassenbuchSoll.Location = new System.Drawing.Point(13, 416);
            fbKassenbuchSoll.MarkTextOnEnter = true;
            fbKassenbuchSoll.Name = "fbKassenbuchSoll";
            fbKassenbuchSoll.PCS = null;
            fbKassenbuchSoll.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKassenbuchSoll.ProvidedInfo = "";
            fbKassenbuchSoll.ReadOnly = true;
            fbKassenbuchSoll.Size = new System.Drawing.Size(56, 20);
            fbKassenbuchSoll.TabIndex = 5;
            fbKassenbuchSoll.TabOnEnterKey = true;
            fbKassenbuchSoll.Text = "0,00 €";
            fbKassenbuchSoll.ValueText = 0D;
            fbKassenbuchSoll.Visible = false;
            // 
            // PageTagesabschluss
            // 
            PageTagesabschluss.Controls.Add(RtfTagesabschlussUnten);
            PageTagesabschluss.Controls.Add(RtfTagesabschlussOben);
            PageTagesabschluss.Controls.Add(GroupAusgaben);
            PageTagesabschluss.Controls.Add(OkButtonPrintTagesberichtSplit);
            PageTagesabschluss.Controls.Add(fbBar2Kasse);
            PageTagesabschluss.Controls.Add(fbPrivat2Kasse);
            PageTagesabschluss.Controls.Add(fbKasse2Bar);
            PageTagesabschluss.Controls.Add(fbBank2Kasse);
            PageTagesabschluss.Controls.Add(fbKasse2Privat);
            PageTagesabschluss.Controls.Add(fbKasse2Bank);
            PageTagesabschluss.Controls.Add(fbSumBetrieblAusgaben);
            PageTagesabschluss.Controls.Add(fbBarEinnahmen);
            PageTagesabschluss.Controls.Add(fbTagesdifferenz);
            PageTagesabschluss.Controls.Add(fbKassenanfangsbestand);
            PageTagesabschluss.Controls.Add(fbKassenbestandKassenbuch);
            PageTagesabschluss.Controls.Add(fbKassenendbestand);
            PageTagesabschluss.MinimumSize = new System.Drawing.Size(50, 50);
            PageTagesabschluss.Name = "PageTagesabschluss";
            PageTagesabschluss.Padding = new Padding(10);
            PageTagesabschluss.Size = new System.Drawing.Size(533, 449);
            PageTagesabschluss.Text = "Tagesabschluss";
            PageTagesabschluss.ToolTipTitle = "Page ToolTip";
            PageTagesabschluss.UniqueName = "B2BDE29072D14DB3B2BDE29072D14DB3";
            // 
            // RtfTagesabschlussUnten
            // 
            RtfTagesabschlussUnten.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfTagesabschlussUnten.ForeColor = System.Drawing.Color.Black;
            RtfTagesabschlussUnten.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Ribbon;
            RtfTagesabschlussUnten.Location = new System.Drawing.Point(10, 333);
            RtfTagesabschlussUnten.Name = "RtfTagesabschlussUnten";
            RtfTagesabschlussUnten.ReadOnly = true;
            RtfTagesabschlussUnten.ScrollBars = RichTextBoxScrollBars.Both;
            RtfTagesabschlussUnten.Size = new System.Drawing.Size(283, 90);
            RtfTagesabschlussUnten.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            RtfTagesabschlussUnten.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            RtfTagesabschlussUnten.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            RtfTagesabschlussUnten.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            RtfTagesabschlussUnten.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfTagesabschlussUnten.TabIndex = 16;
            RtfTagesabschlussUnten.TabStop = false;
            RtfTagesabschlussUnten.Text = "";
            // 
            // RtfTagesabschlussOben
            // 
            RtfTagesabschlussOben.Dock = DockStyle.Top;
            RtfTagesabschlussOben.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfTagesabschlussOben.ForeColor = System.Drawing.Color.Black;
            RtfTagesabschlussOben.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Ribbon;
            RtfTagesabschlussOben.Location = new System.Drawing.Point(10, 10);
            RtfTagesabschlussOben.Name = "RtfTagesabschlussOben";
            RtfTagesabschlussOben.ReadOnly = true;
            RtfTagesabschlussOben.ScrollBars = RichTextBoxScrollBars.Both;
            RtfTagesabschlussOben.Size = new System.Drawing.Size(513, 110);
            RtfTagesabschlussOben.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            RtfTagesabschlussOben.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            RtfTagesabschlussOben.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            RtfTagesabschlussOben.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            RtfTagesabschlussOben.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfTagesabschlussOben.TabIndex = 15;
            RtfTagesabschlussOben.TabStop = false;
            RtfTagesabschlussOben.Text = "";
            // 
            // GroupAusgaben
            // 
            GroupAusgaben.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            GroupAusgaben.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupPanel;
            GroupAusgaben.Location = new System.Drawing.Point(10, 126);
            GroupAusgaben.Name = "GroupAusgaben";
            // 
            // GroupAusgaben.Panel
            // 
            GroupAusgaben.Panel.Controls.Add(DGVAusgabenBetrieblich);
            GroupAusgaben.Size = new System.Drawing.Size(513, 203);
            GroupAusgaben.TabIndex = 12;
            // 
            // DGVAusgabenBetrieblich
            // 
            DGVAusgabenBetrieblich.AllowUserToAddRows = false;
            DGVAusgabenBetrieblich.AllowUserToDeleteRows = false;
            DGVAusgabenBetrieblich.AllowUserToOrderColumns = true;
            DGVAusgabenBetrieblich.AllowUserToResizeRows = false;
            DGVAusgabenBetrieblich.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DGVAusgabenBetrieblich.Dock = DockStyle.Fill;
            DGVAusgabenBetrieblich.DrawInfoNoData = false;
            DGVAusgabenBetrieblich.Location = new System.Drawing.Point(0, 0);
            DGVAusgabenBetrieblich.Name = "DGVAusgabenBetrieblich";
            DGVAusgabenBetrieblich.NonSortableMode = false;
            DGVAusgabenBetrieblich.PluginStyle = null;
            DGVAusgabenBetrieblich.ReadOnly = true;
            DGVAusgabenBetrieblich.RowHeadersWidth = 20;
            DGVAusgabenBetrieblich.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            DGVAusgabenBetrieblich.Size = new System.Drawing.Size(511, 201);
            DGVAusgabenBetrieblich.TabIndex = 10;
            // 
            // OkButtonPrintTagesberichtSplit
            // 
            OkButtonPrintTagesberichtSplit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            OkButtonPrintTagesberichtSplit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Alternate;
            OkButtonPrintTagesberichtSplit.Location = new System.Drawing.Point(408, 408);
            OkButtonPrintTagesberichtSplit.Name = "OkButtonPrintTagesberichtSplit";
            OkButtonPrintTagesberichtSplit.PluginStyle = null;
            OkButtonPrintTagesberichtSplit.Size = new System.Drawing.Size(110, 30);
            OkButtonPrintTagesberichtSplit.Splitter = false;
            OkButtonPrintTagesberichtSplit.TabIndex = 11;
            OkButtonPrintTagesberichtSplit.Values.Text = "Drucken";
            // 
            // fbBar2Kasse
            // 
            fbBar2Kasse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbBar2Kasse.Chars_Allowed = "";
            fbBar2Kasse.Format = GUITools.FormatTyp.Currency;
            fbBar2Kasse.Location = new System.Drawing.Point(137, 380);
            fbBar2Kasse.MarkTextOnEnter = true;
            fbBar2Kasse.Name = "fbBar2Kasse";
            fbBar2Kasse.PCS = null;
            fbBar2Kasse.PersistedGlobalSettings = PersistedGlobalSettings;
            fbBar2Kasse.ProvidedInfo = "";
            fbBar2Kasse.Size = new System.Drawing.Size(55, 20);
            fbBar2Kasse.TabIndex = 7;
            fbBar2Kasse.TabOnEnterKey = true;
            fbBar2Kasse.Text = "0,00 €";
            fbBar2Kasse.ValueText = 0D;
            fbBar2Kasse.Visible = false;
            // 
            // fbPrivat2Kasse
            // 
            fbPrivat2Kasse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbPrivat2Kasse.Chars_Allowed = "";
            fbPrivat2Kasse.Format = GUITools.FormatTyp.Currency;
            fbPrivat2Kasse.Location = new System.Drawing.Point(137, 328);
            fbPrivat2Kasse.MarkTextOnEnter = true;
            fbPrivat2Kasse.Name = "fbPrivat2Kasse";
            fbPrivat2Kasse.PCS = null;
            fbPrivat2Kasse.PersistedGlobalSettings = PersistedGlobalSettings;
            fbPrivat2Kasse.ProvidedInfo = "";
            fbPrivat2Kasse.Size = new System.Drawing.Size(55, 20);
            fbPrivat2Kasse.TabIndex = 7;
            fbPrivat2Kasse.TabOnEnterKey = true;
            fbPrivat2Kasse.Text = "0,00 €";
            fbPrivat2Kasse.ValueText = 0D;
            fbPrivat2Kasse.Visible = false;
            // 
            // fbKasse2Bar
            // 
            fbKasse2Bar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbKasse2Bar.Chars_Allowed = "";
            fbKasse2Bar.Format = GUITools.FormatTyp.Currency;
            fbKasse2Bar.Location = new System.Drawing.Point(137, 354);
            fbKasse2Bar.MarkTextOnEnter = true;
            fbKasse2Bar.Name = "fbKasse2Bar";
            fbKasse2Bar.PCS = null;
            fbKasse2Bar.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKasse2Bar.ProvidedInfo = "";
            fbKasse2Bar.Size = new System.Drawing.Size(55, 20);
            fbKasse2Bar.TabIndex = 7;
            fbKasse2Bar.TabOnEnterKey = true;
            fbKasse2Bar.Text = "0,00 €";
            fbKasse2Bar.ValueText = 0D;
            fbKasse2Bar.Visible = false;
            // 
            // fbBank2Kasse
            // 
            fbBank2Kasse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbBank2Kasse.Chars_Allowed = "";
            fbBank2Kasse.Format = GUITools.FormatTyp.Currency;
            fbBank2Kasse.Location = new System.Drawing.Point(137, 276);
            fbBank2Kasse.MarkTextOnEnter = true;
            fbBank2Kasse.Name = "fbBank2Kasse";
            fbBank2Kasse.PCS = null;
            fbBank2Kasse.PersistedGlobalSettings = PersistedGlobalSettings;
            fbBank2Kasse.ProvidedInfo = "";
            fbBank2Kasse.Size = new System.Drawing.Size(55, 20);
            fbBank2Kasse.TabIndex = 7;
            fbBank2Kasse.TabOnEnterKey = true;
            fbBank2Kasse.Text = "0,00 €";
            fbBank2Kasse.ValueText = 0D;
            fbBank2Kasse.Visible = false;
            // 
            // fbKasse2Privat
            // 
            fbKasse2Privat.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbKasse2Privat.Chars_Allowed = "";
            fbKasse2Privat.Format = GUITools.FormatTyp.Currency;
            fbKasse2Privat.Location = new System.Drawing.Point(137, 302);
            fbKasse2Privat.MarkTextOnEnter = true;
            fbKasse2Privat.Name = "fbKasse2Privat";
            fbKasse2Privat.PCS = null;
            fbKasse2Privat.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKasse2Privat.ProvidedInfo = "";
            fbKasse2Privat.Size = new System.Drawing.Size(55, 20);
            fbKasse2Privat.TabIndex = 7;
            fbKasse2Privat.TabOnEnterKey = true;
            fbKasse2Privat.Text = "0,00 €";
            fbKasse2Privat.ValueText = 0D;
            fbKasse2Privat.Visible = false;
            // 
            // fbKasse2Bank
            // 
            fbKasse2Bank.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbKasse2Bank.Chars_Allowed = "";
            fbKasse2Bank.Format = GUITools.FormatTyp.Currency;
            fbKasse2Bank.Location = new System.Drawing.Point(137, 250);
            fbKasse2Bank.MarkTextOnEnter = true;
            fbKasse2Bank.Name = "fbKasse2Bank";
            fbKasse2Bank.PCS = null;
            fbKasse2Bank.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKasse2Bank.ProvidedInfo = "";
            fbKasse2Bank.Size = new System.Drawing.Size(55, 20);
            fbKasse2Bank.TabIndex = 7;
            fbKasse2Bank.TabOnEnterKey = true;
            fbKasse2Bank.Text = "0,00 €";
            fbKasse2Bank.ValueText = 0D;
            fbKasse2Bank.Visible = false;
            // 
            // fbSumBetrieblAusgaben
            // 
            fbSumBetrieblAusgaben.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbSumBetrieblAusgaben.Chars_Allowed = "";
            fbSumBetrieblAusgaben.Format = GUITools.FormatTyp.Currency;
            fbSumBetrieblAusgaben.Location = new System.Drawing.Point(137, 224);
            fbSumBetrieblAusgaben.MarkTextOnEnter = true;
            fbSumBetrieblAusgaben.Name = "fbSumBetrieblAusgaben";
            fbSumBetrieblAusgaben.PCS = null;
            fbSumBetrieblAusgaben.PersistedGlobalSettings = PersistedGlobalSettings;
            fbSumBetrieblAusgaben.ProvidedInfo = "";
            fbSumBetrieblAusgaben.Size = new System.Drawing.Size(55, 20);
            fbSumBetrieblAusgaben.TabIndex = 7;
            fbSumBetrieblAusgaben.TabOnEnterKey = true;
            fbSumBetrieblAusgaben.Text = "0,00 €";
            fbSumBetrieblAusgaben.ValueText = 0D;
            fbSumBetrieblAusgaben.Visible = false;
            // 
            // fbBarEinnahmen
            // 
            fbBarEinnahmen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            fbBarEinnahmen.Chars_Allowed = "";
            fbBarEinnahmen.Format = GUITools.FormatTyp.Currency;
            fbBarEinnahmen.Location = new System.Drawing.Point(137, 411);
            fbBarEinnahmen.MarkTextOnEnter = true;
            fbBarEinnahmen.Name = "fbBarEinnahmen";
            fbBarEinnahmen.PCS = null;
            fbBarEinnahmen.PersistedGlobalSettings = PersistedGlobalSettings;
            fbBarEinnahmen.ProvidedInfo = "";
            fbBarEinnahmen.Size = new System.Drawing.Size(55, 20);
            fbBarEinnahmen.TabIndex = 7;
            fbBarEinnahmen.TabOnEnterKey = true;
            fbBarEinnahmen.Text = "0,00 €";
            fbBarEinnahmen.ValueText = 0D;
            fbBarEinnahmen.Visible = false;
            // 
            // fbTagesdifferenz
            // 
            fbTagesdifferenz.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fbTagesdifferenz.Chars_Allowed = "";
            fbTagesdifferenz.Format = GUITools.FormatTyp.Currency;
            fbTagesdifferenz.Location = new System.Drawing.Point(137, 78);
            fbTagesdifferenz.MarkTextOnEnter = true;
            fbTagesdifferenz.Name = "fbTagesdifferenz";
            fbTagesdifferenz.PCS = null;
            fbTagesdifferenz.PersistedGlobalSettings = PersistedGlobalSettings;
            fbTagesdifferenz.ProvidedInfo = "";
            fbTagesdifferenz.Size = new System.Drawing.Size(55, 20);
            fbTagesdifferenz.TabIndex = 7;
            fbTagesdifferenz.TabOnEnterKey = true;
            fbTagesdifferenz.Text = "0,00 €";
            fbTagesdifferenz.ValueText = 0D;
            fbTagesdifferenz.Visible = false;
            // 
            // fbKassenanfangsbestand
            // 
            fbKassenanfangsbestand.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fbKassenanfangsbestand.Chars_Allowed = "";
            fbKassenanfangsbestand.Format = GUITools.FormatTyp.Currency;
            fbKassenanfangsbestand.Location = new System.Drawing.Point(137, 52);
            fbKassenanfangsbestand.MarkTextOnEnter = true;
            fbKassenanfangsbestand.Name = "fbKassenanfangsbestand";
            fbKassenanfangsbestand.PCS = null;
            fbKassenanfangsbestand.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKassenanfangsbestand.ProvidedInfo = "";
            fbKassenanfangsbestand.Size = new System.Drawing.Size(55, 20);
            fbKassenanfangsbestand.TabIndex = 7;
            fbKassenanfangsbestand.TabOnEnterKey = true;
            fbKassenanfangsbestand.Text = "0,00 €";
            fbKassenanfangsbestand.ValueText = 0D;
            fbKassenanfangsbestand.Visible = false;
            // 
            // fbKassenbestandKassenbuch
            // 
            fbKassenbestandKassenbuch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fbKassenbestandKassenbuch.Chars_Allowed = "";
            fbKassenbestandKassenbuch.Format = GUITools.FormatTyp.Currency;
            fbKassenbestandKassenbuch.Location = new System.Drawing.Point(198, 26);
            fbKassenbestandKassenbuch.MarkTextOnEnter = true;
            fbKassenbestandKassenbuch.Name = "fbKassenbestandKassenbuch";
            fbKassenbestandKassenbuch.PCS = null;
            fbKassenbestandKassenbuch.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKassenbestandKassenbuch.ProvidedInfo = "";
            fbKassenbestandKassenbuch.Size = new System.Drawing.Size(55, 20);
            fbKassenbestandKassenbuch.TabIndex = 7;
            fbKassenbestandKassenbuch.TabOnEnterKey = true;
            fbKassenbestandKassenbuch.Text = "0,00 €";
            fbKassenbestandKassenbuch.ValueText = 0D;
            fbKassenbestandKassenbuch.Visible = false;
            // 
            // fbKassenendbestand
            // 
            fbKassenendbestand.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            fbKassenendbestand.Chars_Allowed = "";
            fbKassenendbestand.Format = GUITools.FormatTyp.Currency;
            fbKassenendbestand.Location = new System.Drawing.Point(137, 26);
            fbKassenendbestand.MarkTextOnEnter = true;
            fbKassenendbestand.Name = "fbKassenendbestand";
            fbKassenendbestand.PCS = null;
            fbKassenendbestand.PersistedGlobalSettings = PersistedGlobalSettings;
            fbKassenendbestand.ProvidedInfo = "";
            fbKassenendbestand.Size = new System.Drawing.Size(55, 20);
            fbKassenendbestand.TabIndex = 7;
            fbKassenendbestand.TabOnEnterKey = true;
            fbKassenendbestand.Text = "0,00 €";
            fbKassenendbestand.ValueText = 0D;
            fbKassenendbestand.Visible = false;
            // 
            // dtInit
            // 
            dtInit.Chars_Allowed = "";
            dtInit.Date = null;
            dtInit.Location = new System.Drawing.Point(903, 565);
            dtInit.MarkTextOnEnter = true;
            dtInit.Name = "dtInit";
            dtInit.PCS = null;
            dtInit.ProvidedInfo = "";
            dtInit.ReadOnly = true;
            dtInit.Size = new System.Drawing.Size(100, 20);
            dtInit.TabIndex = 11;
            dtInit.TabOnEnterKey = true;
            dtInit.Visible = false;
            // 
            // cmdPrint
            // 
            cmdPrint.ActiveForAutomaticMenuGeneration = true;
            cmdPrint.ExtraText = "";
            cmdPrint.ImageLarge = null;
            cmdPrint.ImageSmall = null;
            cmdPrint.ShortcutKeyDisplayString = "";
            cmdPrint.ShortcutKeys = Keys.None;
            cmdPrint.Text = "Drucken";
            cmdPrint.TextLine1 = "";
            cmdPrint.TextLine2 = "";
            cmdPrint.Execute += cmdPrint_Execute;
            // 
            // txtAbschlussNummer
            // 
            txtAbschlussNummer.Chars_Allowed = "";
            txtAbschlussNummer.Location = new System.Drawing.Point(86, 17);
            txtAbschlussNummer.MarkTextOnEnter = true;
            txtAbschlussNummer.Name = "txtAbschlussNummer";
            txtAbschlussNummer.PCS = null;
            txtAbschlussNummer.ProvidedInfo = "";
            txtAbschlussNummer.ReadOnly = true;
            txtAbschlussNummer.Size = new System.Drawing.Size(100, 20);
            txtAbschlussNummer.TabIndex = 9;
            txtAbschlussNummer.TabOnEnterKey = true;
            // 
            // dtVom
            // 
            dtVom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtVom.Chars_Allowed = "";
            dtVom.Date = null;
            dtVom.Location = new System.Drawing.Point(531, 17);
            dtVom.MarkTextOnEnter = true;
            dtVom.Name = "dtVom";
            dtVom.PCS = null;
            dtVom.ProvidedInfo = "";
            dtVom.ReadOnly = true;
            dtVom.Size = new System.Drawing.Size(100, 20);
            dtVom.TabIndex = 10;
            dtVom.TabOnEnterKey = true;
            // 
            // dtGesperrt
            // 
            dtGesperrt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtGesperrt.Chars_Allowed = "";
            dtGesperrt.Date = null;
            dtGesperrt.Location = new System.Drawing.Point(749, 17);
            dtGesperrt.MarkTextOnEnter = true;
            dtGesperrt.Name = "dtGesperrt";
            dtGesperrt.PCS = null;
            dtGesperrt.ProvidedInfo = "";
            dtGesperrt.ReadOnly = true;
            dtGesperrt.Size = new System.Drawing.Size(100, 20);
            dtGesperrt.TabIndex = 11;
            dtGesperrt.TabOnEnterKey = true;
            // 
            // lblGesperrt
            // 
            lblGesperrt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblGesperrt.AutoSize = false;
            lblGesperrt.Location = new System.Drawing.Point(653, 17);
            lblGesperrt.Name = "lblGesperrt";
            lblGesperrt.Size = new System.Drawing.Size(90, 20);
            lblGesperrt.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            lblGesperrt.TabIndex = 12;
            lblGesperrt.TabStop = false;
            lblGesperrt.Values.Text = "gesperrt am:";
            // 
            // lblVom
            // 
            lblVom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblVom.AutoSize = false;
            lblVom.Location = new System.Drawing.Point(479, 17);
            lblVom.Name = "lblVom";
            lblVom.Size = new System.Drawing.Size(46, 20);
            lblVom.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            lblVom.TabIndex = 12;
            lblVom.TabStop = false;
            lblVom.Values.Text = "vom:";
            // 
            // lblAbschlussNummer
            // 
            lblAbschlussNummer.AutoSize = false;
            lblAbschlussNummer.Location = new System.Drawing.Point(10, 17);
            lblAbschlussNummer.Name = "lblAbschlussNummer";
            lblAbschlussNummer.Size = new System.Drawing.Size(70, 20);
            lblAbschlussNummer.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblAbschlussNummer.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Near;
            lblAbschlussNummer.TabIndex = 12;
            lblAbschlussNummer.TabStop = false;
            lblAbschlussNummer.Values.Text = "Bericht:";
            // 
            // GroupHeader
            // 
            GroupHeader.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            GroupHeader.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupPanel;
            GroupHeader.Location = new System.Drawing.Point(22, 15);
            GroupHeader.Name = "GroupHeader";
            // 
            // GroupHeader.Panel
            // 
            GroupHeader.Panel.Controls.Add(BtnLockPrevious);
            GroupHeader.Panel.Controls.Add(RtfInfo);
            GroupHeader.Panel.Controls.Add(dtGesperrt);
            GroupHeader.Panel.Controls.Add(txtAbschlussNummer);
            GroupHeader.Panel.Controls.Add(lblGesperrt);
            GroupHeader.Panel.Controls.Add(lblAbschlussNummer);
            GroupHeader.Panel.Controls.Add(lblVom);
            GroupHeader.Panel.Controls.Add(dtVom);
            GroupHeader.Panel.Padding = new Padding(15, 0, 15, 5);
            GroupHeader.Size = new System.Drawing.Size(869, 101);
            GroupHeader.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            GroupHeader.TabIndex = 15;
            // 
            // BtnLockPrevious
            // 
            BtnLockPrevious.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnLockPrevious.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.LowProfile;
            BtnLockPrevious.Location = new System.Drawing.Point(681, 59);
            BtnLockPrevious.Name = "BtnLockPrevious";
            BtnLockPrevious.Size = new System.Drawing.Size(168, 30);
            BtnLockPrevious.TabIndex = 14;
            BtnLockPrevious.TabStop = false;
            BtnLockPrevious.Values.Text = "jetzt sperren...";
            // 
            // RtfInfo
            // 
            RtfInfo.Dock = DockStyle.Bottom;
            RtfInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfInfo.ForeColor = System.Drawing.Color.Black;
            RtfInfo.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Ribbon;
            RtfInfo.Location = new System.Drawing.Point(15, 43);
            RtfInfo.Name = "RtfInfo";
            RtfInfo.ReadOnly = true;
            RtfInfo.ScrollBars = RichTextBoxScrollBars.Vertical;
            RtfInfo.Size = new System.Drawing.Size(837, 51);
            RtfInfo.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            RtfInfo.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            RtfInfo.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            RtfInfo.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            RtfInfo.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfInfo.TabIndex = 13;
            RtfInfo.TabStop = false;
            RtfInfo.Text = "";
            // 
            // SplitContainerContent
            // 
            SplitContainerContent.Cursor = Cursors.Default;
            SplitContainerContent.Dock = DockStyle.Fill;
            SplitContainerContent.IsSplitterFixed = true;
            SplitContainerContent.Location = new System.Drawing.Point(0, 0);
            SplitContainerContent.Name = "SplitContainerContent";
            SplitContainerContent.Orientation = Orientation.Horizontal;
            // 
            // SplitContainerContent.Panel1
            // 
            SplitContainerContent.Panel1.Controls.Add(OKNavigatorInfos);
            SplitContainerContent.Panel1.Controls.Add(OKNavigatorContent);
            SplitContainerContent.Panel1.Padding = new Padding(10);
            // 
            // SplitContainerContent.Panel2
            // 
            SplitContainerContent.Panel2.Controls.Add(BtnForewardOK);
            SplitContainerContent.Size = new System.Drawing.Size(867, 522);
            SplitContainerContent.SplitterDistance = 490;
            SplitContainerContent.SplitterWidth = 1;
            SplitContainerContent.TabIndex = 16;
            // 
            // OKNavigatorInfos
            // 
            OKNavigatorInfos.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            OKNavigatorInfos.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
            OKNavigatorInfos.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            OKNavigatorInfos.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            OKNavigatorInfos.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
            OKNavigatorInfos.Dock = DockStyle.Left;
            OKNavigatorInfos.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            OKNavigatorInfos.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupPanel;
            OKNavigatorInfos.Location = new System.Drawing.Point(10, 10);
            OKNavigatorInfos.Name = "OKNavigatorInfos";
            OKNavigatorInfos.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            OKNavigatorInfos.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] { PageKassenbuchInfos });
            OKNavigatorInfos.PCS = null;
            OKNavigatorInfos.Size = new System.Drawing.Size(296, 470);
            OKNavigatorInfos.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right;
            OKNavigatorInfos.StateCommon.HeaderGroup.Border.Width = 1;
            OKNavigatorInfos.TabIndex = 2;
            OKNavigatorInfos.Text = "OKNavigatorInfos";
            // 
            // PageKassenbuchInfos
            // 
            PageKassenbuchInfos.Controls.Add(RtfKassenbuchInformationen);
            PageKassenbuchInfos.MinimumSize = new System.Drawing.Size(50, 50);
            PageKassenbuchInfos.Name = "PageKassenbuchInfos";
            PageKassenbuchInfos.Padding = new Padding(5, 10, 5, 5);
            PageKassenbuchInfos.Size = new System.Drawing.Size(294, 444);
            PageKassenbuchInfos.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right;
            PageKassenbuchInfos.Text = "Kassenbuch - Tagesinfos";
            PageKassenbuchInfos.ToolTipTitle = "Page ToolTip";
            PageKassenbuchInfos.UniqueName = "5E3EEDA799FE43D75E3EEDA799FE43D7";
            // 
            // RtfKassenbuchInformationen
            // 
            RtfKassenbuchInformationen.AcceptsTab = true;
            RtfKassenbuchInformationen.Dock = DockStyle.Fill;
            RtfKassenbuchInformationen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfKassenbuchInformationen.ForeColor = System.Drawing.Color.Black;
            RtfKassenbuchInformationen.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Ribbon;
            RtfKassenbuchInformationen.Location = new System.Drawing.Point(5, 10);
            RtfKassenbuchInformationen.Name = "RtfKassenbuchInformationen";
            RtfKassenbuchInformationen.ReadOnly = true;
            RtfKassenbuchInformationen.ScrollBars = RichTextBoxScrollBars.Both;
            RtfKassenbuchInformationen.Size = new System.Drawing.Size(284, 429);
            RtfKassenbuchInformationen.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            RtfKassenbuchInformationen.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            RtfKassenbuchInformationen.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            RtfKassenbuchInformationen.StateCommon.Content.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            RtfKassenbuchInformationen.TabIndex = 4;
            RtfKassenbuchInformationen.TabStop = false;
            RtfKassenbuchInformationen.Text = "";
            // 
            // BtnForewardOK
            // 
            BtnForewardOK.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.LowProfile;
            BtnForewardOK.Dock = DockStyle.Right;
            BtnForewardOK.Location = new System.Drawing.Point(752, 0);
            BtnForewardOK.Name = "BtnForewardOK";
            BtnForewardOK.Size = new System.Drawing.Size(115, 31);
            BtnForewardOK.TabIndex = 3;
            BtnForewardOK.Values.Text = "Weiter >";
            // 
            // GroupContent
            // 
            GroupContent.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.GroupPanel;
            GroupContent.Location = new System.Drawing.Point(22, 114);
            GroupContent.Name = "GroupContent";
            // 
            // GroupContent.Panel
            // 
            GroupContent.Panel.Controls.Add(SplitContainerContent);
            GroupContent.Size = new System.Drawing.Size(869, 524);
            GroupContent.TabIndex = 17;
            // 
            // Zaehlprotokoll
            // 
            AcceptButton = btClose;
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = System.Drawing.SystemColors.ControlLight;
            ClientSize = new System.Drawing.Size(1008, 656);
            ControlBox = false;
            Controls.Add(dtInit);
            Controls.Add(GroupContent);
            Controls.Add(GroupHeader);
            Controls.Add(btClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(1024, 690);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(1024, 690);
            Name = "Zaehlprotokoll";
            StartPosition = FormStartPosition.CenterParent;
            StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right;
            Text = "Zählprotokoll / Tagesabschluss";
            ((System.ComponentModel.ISupportInitialize)OKNavigatorContent).EndInit();
            OKNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PageKassenbuchInformationen).EndInit();
            ((System.ComponentModel.ISupportInitialize)PageZaehlprotokoll).EndInit();
            PageZaehlprotokoll.ResumeLayout(false);
            PageZaehlprotokoll.PerformLayout();
            GroupZaehlprotokoll.Panel.EndInit();
            GroupZaehlprotokoll.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)GroupZaehlprotokoll).EndInit();
            GroupZaehlprotokoll.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGVZaehlprotokoll).EndInit();
            ((System.ComponentModel.ISupportInitialize)PageTagesabschluss).EndInit();
            PageTagesabschluss.ResumeLayout(false);
            PageTagesabschluss.PerformLayout();
            GroupAusgaben.Panel.EndInit();
            GroupAusgaben.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)GroupAusgaben).EndInit();
            GroupAusgaben.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGVAusgabenBetrieblich).EndInit();
            GroupHeader.Panel.EndInit();
            GroupHeader.Panel.ResumeLayout(false);
            GroupHeader.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)GroupHeader).EndInit();
            GroupHeader.ResumeLayout(false);
            SplitContainerContent.Panel1.EndInit();
            SplitContainerContent.Panel1.ResumeLayout(false);
            SplitContainerContent.Panel2.EndInit();
            SplitContainerContent.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)SplitContainerContent).EndInit();
            SplitContainerContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)OKNavigatorInfos).EndInit();
            OKNavigatorInfos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PageKassenbuchInfos).EndInit();
            PageKassenbuchInfos.ResumeLayout(false);
            GroupContent.Panel.EndInit();
            GroupContent.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)GroupContent).EndInit();
            GroupContent.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
