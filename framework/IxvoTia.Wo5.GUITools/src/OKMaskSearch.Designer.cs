namespace IxvoTia.Wo5.GUITools
{
    partial class OKMaskSearch
    {
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ErrProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.PanelContainer = new IxvoTia.Wo5.GUITools.OKPanel();
            this.dummy = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.AsNew = new IxvoTia.Wo5.GUITools.OKButton();
            this.Edit = new IxvoTia.Wo5.GUITools.OKButton();
            this.Kommunikation = new IxvoTia.Wo5.GUITools.OKPanel();
            this.EMailLbl = new System.Windows.Forms.Label();
            this._EMail = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.FaxLbl = new System.Windows.Forms.Label();
            this._Fax = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.LieferAnschrift = new IxvoTia.Wo5.GUITools.OKPanel();
            this._LieferLand = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._LieferTitel = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._LieferAnrede = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._LieferNachname = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.LieferLandPLZOrtLbl = new System.Windows.Forms.Label();
            this.LieferStrasseLbl = new System.Windows.Forms.Label();
            this.LieferZusatz2Lbl = new System.Windows.Forms.Label();
            this.LieferZusatzLbl = new System.Windows.Forms.Label();
            this.LieferFirmaLbl = new System.Windows.Forms.Label();
            this.LieferNachnameLbl = new System.Windows.Forms.Label();
            this.LieferVornameLbl = new System.Windows.Forms.Label();
            this.LieferAnredeTitelLbl = new System.Windows.Forms.Label();
            this._LieferPLZ = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._LieferFirma = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._LieferOrt = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._LieferStrasse = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._LieferZusatz2 = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._LieferZusatz1 = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._LieferVorname = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Suche = new IxvoTia.Wo5.GUITools.OKPanel();
            this.SucheInFeldInfo = new System.Windows.Forms.Label();
            this.SucheInfo = new System.Windows.Forms.Label();
            this.Suchfeld = new IxvoTia.Wo5.GUITools.OKSearchBox();
            this.SucheInFeld = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.Stammdaten = new IxvoTia.Wo5.GUITools.OKPanel();
            this._Land = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._Titel = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._Anrede = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._Kundennummer = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.BtnSpecCreateKundeNr = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this._Nachname = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.UStIdLbl = new System.Windows.Forms.Label();
            this.LandPLZOrtLbl = new System.Windows.Forms.Label();
            this.StrasseLbl = new System.Windows.Forms.Label();
            this.Zusatz2Lbl = new System.Windows.Forms.Label();
            this.Zusatz1Lbl = new System.Windows.Forms.Label();
            this.FirmaLbl = new System.Windows.Forms.Label();
            this.NachnameLbl = new System.Windows.Forms.Label();
            this.VornameLbl = new System.Windows.Forms.Label();
            this.AnredeTitelLbl = new System.Windows.Forms.Label();
            this.KundennummerLbl = new System.Windows.Forms.Label();
            this._UStId = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._PLZ = new IxvoTia.Wo5.GUITools.OKAutoCompleteBox();
            this._Firma = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._Ort = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._Strasse = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._Zusatz2 = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._Zusatz1 = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._Vorname = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Info = new IxvoTia.Wo5.GUITools.OKPanel();
            this.InfoInfo = new System.Windows.Forms.Label();
            this.ClearAll = new IxvoTia.Wo5.GUITools.OKButton();
            this._InfoAnschrift = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Konto = new IxvoTia.Wo5.GUITools.OKPanel();
            this.MandatsrefNrLbl = new System.Windows.Forms.Label();
            this._MandatsrefNr = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.InhaberInfoLbl = new System.Windows.Forms.Label();
            this._Inhaber = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.InhaberLbl = new System.Windows.Forms.Label();
            this.BICLbl = new System.Windows.Forms.Label();
            this._BIC = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.BtnSpcBICInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.IBANLbl = new System.Windows.Forms.Label();
            this._IBAN = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.BtnSpcIBANInfo = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this._Beschreibung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.BeschreibungLbl = new System.Windows.Forms.Label();
            this._Bank = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.KontonummerLbl = new System.Windows.Forms.Label();
            this.BankLbl = new System.Windows.Forms.Label();
            this.BLZLbl = new System.Windows.Forms.Label();
            this._Kontonummer = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this._BLZ = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.CmdFullSearch = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdFastSearch = new IxvoTia.Wo5.GUITools.OKCommand();
            this.CmdLookupDataForPrimaryKey = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_Anrede = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.Lookup_Anrede_Definition = new IxvoTia.Wo5.GUITools.OKDataBaseSearchDefinition_Lookup();
            this.Lookup_Anrede_SearchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Cmd_Lookup_Anrede = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_LieferAnrede_SearchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Cmd_Lookup_LieferAnrede = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_Titel = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.Lookup_Titel_Definition = new IxvoTia.Wo5.GUITools.OKDataBaseSearchDefinition_Lookup();
            this.Lookup_Titel_SearchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Cmd_Lookup_Titel = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_LieferTitel_SearchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Cmd_Lookup_LieferTitel = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_Land = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.Lookup_Land_Definition = new IxvoTia.Wo5.GUITools.OKDataBaseSearchDefinition_Lookup();
            this.Lookup_Land_SearchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Cmd_Lookup_Land = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_LieferLand_SearchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Cmd_Lookup_LieferLand = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Cmd_Lookup_PLZ = new IxvoTia.Wo5.GUITools.OKCommand();
            this.Lookup_PLZ_Definition = new IxvoTia.Wo5.GUITools.OKDataBaseSearchDefinition_Lookup();
            this.Lookup_PLZ_searchTrigger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Command();
            this.Lookup_PLZ = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelContainer)).BeginInit();
            this.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Kommunikation)).BeginInit();
            this.Kommunikation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LieferAnschrift)).BeginInit();
            this.LieferAnschrift.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Suche)).BeginInit();
            this.Suche.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Stammdaten)).BeginInit();
            this.Stammdaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Info)).BeginInit();
            this.Info.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Konto)).BeginInit();
            this.Konto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Anrede)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Titel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Land)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_PLZ)).BeginInit();
            this.SuspendLayout();
            // 
            // ErrProvider
            // 
            this.ErrProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.ErrProvider.ContainerControl = this;
            // 
            // PanelContainer
            // 
            this.PanelContainer.Controls.Add(this.dummy);
            this.PanelContainer.Controls.Add(this.AsNew);
            this.PanelContainer.Controls.Add(this.Edit);
            this.PanelContainer.Controls.Add(this.Kommunikation);
            this.PanelContainer.Controls.Add(this.LieferAnschrift);
            this.PanelContainer.Controls.Add(this.Suche);
            this.PanelContainer.Controls.Add(this.Stammdaten);
            this.PanelContainer.Controls.Add(this.Info);
            this.PanelContainer.Controls.Add(this.Konto);
            this.PanelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.PanelContainer.Name = "PanelContainer";
            this.PanelContainer.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.PanelContainer.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.PanelContainer.Size = new System.Drawing.Size(495, 910);
            this.PanelContainer.TabIndex = 4;
            this.PanelContainer.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // dummy
            // 
            this.dummy.Chars_Allowed = "";
            this.dummy.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.dummy.Location = new System.Drawing.Point(250, 73);
            this.dummy.MarkTextOnEnter = true;
            this.dummy.Name = "dummy";
            this.dummy.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.dummy.ProvidedInfo = "";
            this.dummy.Size = new System.Drawing.Size(43, 20);
            this.dummy.TabIndex = 0;
            this.dummy.Text = "dummy";
            this.dummy.TabOnEnterKey = true;
            this.dummy.TabStop = false;
            this.dummy.Visible = false;
            // 
            // AsNew
            // 
            this.AsNew.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonForm;
            this.AsNew.Location = new System.Drawing.Point(299, 69);
            this.AsNew.Name = "AsNew";
            this.AsNew.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.AsNew.Size = new System.Drawing.Size(81, 24);
            this.AsNew.TabIndex = 2;
            this.AsNew.TabStop = false;
            this.AsNew.Values.Text = "neu anlegen...";
            this.AsNew.Visible = false;
            // 
            // Edit
            // 
            this.Edit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonForm;
            this.Edit.Location = new System.Drawing.Point(381, 69);
            this.Edit.Name = "Edit";
            this.Edit.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Edit.Size = new System.Drawing.Size(79, 24);
            this.Edit.TabIndex = 2;
            this.Edit.TabStop = false;
            this.Edit.Values.Text = "bearbeiten...";
            this.Edit.Visible = false;
            // 
            // Kommunikation
            // 
            this.Kommunikation.Controls.Add(this.EMailLbl);
            this.Kommunikation.Controls.Add(this._EMail);
            this.Kommunikation.Controls.Add(this.FaxLbl);
            this.Kommunikation.Controls.Add(this._Fax);
            this.Kommunikation.Enabled = false;
            this.Kommunikation.Location = new System.Drawing.Point(9, 859);
            this.Kommunikation.Name = "Kommunikation";
            this.Kommunikation.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Kommunikation.Size = new System.Drawing.Size(453, 48);
            this.Kommunikation.TabIndex = 8;
            this.Kommunikation.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // EMailLbl
            // 
            this.EMailLbl.Location = new System.Drawing.Point(0, 24);
            this.EMailLbl.Name = "EMailLbl";
            this.EMailLbl.Size = new System.Drawing.Size(88, 19);
            this.EMailLbl.TabIndex = 0;
            this.EMailLbl.Text = "EMail:";
            this.EMailLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _EMail
            // 
            this._EMail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._EMail.Chars_Allowed = "";
            this._EMail.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._EMail.Location = new System.Drawing.Point(94, 23);
            this._EMail.MarkTextOnEnter = true;
            this._EMail.Name = "_EMail";
            this._EMail.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._EMail.PCS = null;
            this._EMail.ProvidedInfo = "";
            this._EMail.Size = new System.Drawing.Size(357, 20);
            this._EMail.TabIndex = 1;
            this._EMail.TabOnEnterKey = true;
            // 
            // FaxLbl
            // 
            this.FaxLbl.Location = new System.Drawing.Point(3, 1);
            this.FaxLbl.Name = "FaxLbl";
            this.FaxLbl.Size = new System.Drawing.Size(88, 19);
            this.FaxLbl.TabIndex = 0;
            this.FaxLbl.Text = "Faxnummer:";
            this.FaxLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _Fax
            // 
            this._Fax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Fax.Chars_Allowed = "";
            this._Fax.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Fax.Location = new System.Drawing.Point(94, 0);
            this._Fax.MarkTextOnEnter = true;
            this._Fax.Name = "_Fax";
            this._Fax.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Fax.PCS = null;
            this._Fax.ProvidedInfo = "";
            this._Fax.Size = new System.Drawing.Size(141, 20);
            this._Fax.TabIndex = 0;
            this._Fax.TabOnEnterKey = true;
            // 
            // LieferAnschrift
            // 
            this.LieferAnschrift.Controls.Add(this._LieferLand);
            this.LieferAnschrift.Controls.Add(this._LieferTitel);
            this.LieferAnschrift.Controls.Add(this._LieferAnrede);
            this.LieferAnschrift.Controls.Add(this._LieferNachname);
            this.LieferAnschrift.Controls.Add(this.LieferLandPLZOrtLbl);
            this.LieferAnschrift.Controls.Add(this.LieferStrasseLbl);
            this.LieferAnschrift.Controls.Add(this.LieferZusatz2Lbl);
            this.LieferAnschrift.Controls.Add(this.LieferZusatzLbl);
            this.LieferAnschrift.Controls.Add(this.LieferFirmaLbl);
            this.LieferAnschrift.Controls.Add(this.LieferNachnameLbl);
            this.LieferAnschrift.Controls.Add(this.LieferVornameLbl);
            this.LieferAnschrift.Controls.Add(this.LieferAnredeTitelLbl);
            this.LieferAnschrift.Controls.Add(this._LieferPLZ);
            this.LieferAnschrift.Controls.Add(this._LieferFirma);
            this.LieferAnschrift.Controls.Add(this._LieferOrt);
            this.LieferAnschrift.Controls.Add(this._LieferStrasse);
            this.LieferAnschrift.Controls.Add(this._LieferZusatz2);
            this.LieferAnschrift.Controls.Add(this._LieferZusatz1);
            this.LieferAnschrift.Controls.Add(this._LieferVorname);
            this.LieferAnschrift.Location = new System.Drawing.Point(9, 408);
            this.LieferAnschrift.Name = "LieferAnschrift";
            this.LieferAnschrift.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.LieferAnschrift.Size = new System.Drawing.Size(453, 196);
            this.LieferAnschrift.TabIndex = 7;
            this.LieferAnschrift.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // _LieferLand
            // 
            this._LieferLand.Chars_Allowed = "";
            this._LieferLand.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferLand.Location = new System.Drawing.Point(94, 173);
            this._LieferLand.MarkTextOnEnter = true;
            this._LieferLand.Name = "_LieferLand";
            this._LieferLand.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferLand.PCS = null;
            this._LieferLand.ProvidedInfo = "";
            this._LieferLand.Size = new System.Drawing.Size(44, 20);
            this._LieferLand.TabIndex = 8;
            this._LieferLand.TabOnEnterKey = true;
            // 
            // _LieferTitel
            // 
            this._LieferTitel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferTitel.Chars_Allowed = "";
            this._LieferTitel.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferTitel.Location = new System.Drawing.Point(241, 0);
            this._LieferTitel.MarkTextOnEnter = true;
            this._LieferTitel.Name = "_LieferTitel";
            this._LieferTitel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferTitel.PCS = null;
            this._LieferTitel.ProvidedInfo = "";
            this._LieferTitel.Size = new System.Drawing.Size(210, 20);
            this._LieferTitel.TabIndex = 1;
            this._LieferTitel.TabOnEnterKey = true;
            // 
            // _LieferAnrede
            // 
            this._LieferAnrede.Chars_Allowed = "";
            this._LieferAnrede.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferAnrede.Location = new System.Drawing.Point(94, 0);
            this._LieferAnrede.MarkTextOnEnter = true;
            this._LieferAnrede.Name = "_LieferAnrede";
            this._LieferAnrede.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferAnrede.PCS = null;
            this._LieferAnrede.ProvidedInfo = "";
            this._LieferAnrede.Size = new System.Drawing.Size(141, 20);
            this._LieferAnrede.TabIndex = 0;
            this._LieferAnrede.TabOnEnterKey = true;
            // 
            // _LieferNachname
            // 
            this._LieferNachname.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferNachname.AcceptsReturn = true;
            this._LieferNachname.Chars_Allowed = "";
            this._LieferNachname.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferNachname.Location = new System.Drawing.Point(94, 46);
            this._LieferNachname.MarkTextOnEnter = true;
            this._LieferNachname.Name = "_LieferNachname";
            this._LieferNachname.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferNachname.PCS = null;
            this._LieferNachname.ProvidedInfo = "";
            this._LieferNachname.Size = new System.Drawing.Size(357, 20);
            this._LieferNachname.TabIndex = 3;
            this._LieferNachname.TabOnEnterKey = true;
            // 
            // LieferLandPLZOrtLbl
            // 
            this.LieferLandPLZOrtLbl.Location = new System.Drawing.Point(0, 174);
            this.LieferLandPLZOrtLbl.Name = "LieferLandPLZOrtLbl";
            this.LieferLandPLZOrtLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferLandPLZOrtLbl.TabIndex = 0;
            this.LieferLandPLZOrtLbl.Text = "Land, PLZ, Ort:";
            this.LieferLandPLZOrtLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferStrasseLbl
            // 
            this.LieferStrasseLbl.Location = new System.Drawing.Point(0, 149);
            this.LieferStrasseLbl.Name = "LieferStrasseLbl";
            this.LieferStrasseLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferStrasseLbl.TabIndex = 0;
            this.LieferStrasseLbl.Text = "Strasse:";
            this.LieferStrasseLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferZusatz2Lbl
            // 
            this.LieferZusatz2Lbl.Location = new System.Drawing.Point(0, 116);
            this.LieferZusatz2Lbl.Name = "LieferZusatz2Lbl";
            this.LieferZusatz2Lbl.Size = new System.Drawing.Size(88, 19);
            this.LieferZusatz2Lbl.TabIndex = 0;
            this.LieferZusatz2Lbl.Text = "Zusatz2:";
            this.LieferZusatz2Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferZusatzLbl
            // 
            this.LieferZusatzLbl.Location = new System.Drawing.Point(0, 93);
            this.LieferZusatzLbl.Name = "LieferZusatzLbl";
            this.LieferZusatzLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferZusatzLbl.TabIndex = 0;
            this.LieferZusatzLbl.Text = "Zusatz1:";
            this.LieferZusatzLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferFirmaLbl
            // 
            this.LieferFirmaLbl.Location = new System.Drawing.Point(0, 70);
            this.LieferFirmaLbl.Name = "LieferFirmaLbl";
            this.LieferFirmaLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferFirmaLbl.TabIndex = 0;
            this.LieferFirmaLbl.Text = "Firma:";
            this.LieferFirmaLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferNachnameLbl
            // 
            this.LieferNachnameLbl.Location = new System.Drawing.Point(0, 47);
            this.LieferNachnameLbl.Name = "LieferNachnameLbl";
            this.LieferNachnameLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferNachnameLbl.TabIndex = 0;
            this.LieferNachnameLbl.Text = "Nachname:";
            this.LieferNachnameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferVornameLbl
            // 
            this.LieferVornameLbl.Location = new System.Drawing.Point(0, 24);
            this.LieferVornameLbl.Name = "LieferVornameLbl";
            this.LieferVornameLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferVornameLbl.TabIndex = 0;
            this.LieferVornameLbl.Text = "Vorname:";
            this.LieferVornameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LieferAnredeTitelLbl
            // 
            this.LieferAnredeTitelLbl.Location = new System.Drawing.Point(0, 1);
            this.LieferAnredeTitelLbl.Name = "LieferAnredeTitelLbl";
            this.LieferAnredeTitelLbl.Size = new System.Drawing.Size(88, 19);
            this.LieferAnredeTitelLbl.TabIndex = 0;
            this.LieferAnredeTitelLbl.Text = "Anrede, Titel:";
            this.LieferAnredeTitelLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _LieferPLZ
            // 
            this._LieferPLZ.Chars_Allowed = "";
            this._LieferPLZ.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferPLZ.Location = new System.Drawing.Point(143, 173);
            this._LieferPLZ.MarkTextOnEnter = true;
            this._LieferPLZ.Name = "_LieferPLZ";
            this._LieferPLZ.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferPLZ.PCS = null;
            this._LieferPLZ.ProvidedInfo = "";
            this._LieferPLZ.Size = new System.Drawing.Size(44, 20);
            this._LieferPLZ.TabIndex = 9;
            this._LieferPLZ.TabOnEnterKey = true;
            // 
            // _LieferFirma
            // 
            this._LieferFirma.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferFirma.Chars_Allowed = "";
            this._LieferFirma.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferFirma.Location = new System.Drawing.Point(94, 69);
            this._LieferFirma.MarkTextOnEnter = true;
            this._LieferFirma.Name = "_LieferFirma";
            this._LieferFirma.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferFirma.PCS = null;
            this._LieferFirma.ProvidedInfo = "";
            this._LieferFirma.Size = new System.Drawing.Size(357, 20);
            this._LieferFirma.TabIndex = 4;
            this._LieferFirma.TabOnEnterKey = true;
            // 
            // _LieferOrt
            // 
            this._LieferOrt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferOrt.Chars_Allowed = "";
            this._LieferOrt.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferOrt.Location = new System.Drawing.Point(193, 173);
            this._LieferOrt.MarkTextOnEnter = true;
            this._LieferOrt.Name = "_LieferOrt";
            this._LieferOrt.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferOrt.PCS = null;
            this._LieferOrt.ProvidedInfo = "";
            this._LieferOrt.Size = new System.Drawing.Size(258, 20);
            this._LieferOrt.TabIndex = 10;
            this._LieferOrt.TabOnEnterKey = true;
            // 
            // _LieferStrasse
            // 
            this._LieferStrasse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferStrasse.Chars_Allowed = "";
            this._LieferStrasse.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferStrasse.Location = new System.Drawing.Point(94, 148);
            this._LieferStrasse.MarkTextOnEnter = true;
            this._LieferStrasse.Name = "_LieferStrasse";
            this._LieferStrasse.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferStrasse.PCS = null;
            this._LieferStrasse.ProvidedInfo = "";
            this._LieferStrasse.Size = new System.Drawing.Size(357, 20);
            this._LieferStrasse.TabIndex = 7;
            this._LieferStrasse.TabOnEnterKey = true;
            // 
            // _LieferZusatz2
            // 
            this._LieferZusatz2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferZusatz2.Chars_Allowed = "";
            this._LieferZusatz2.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferZusatz2.Location = new System.Drawing.Point(94, 115);
            this._LieferZusatz2.MarkTextOnEnter = true;
            this._LieferZusatz2.Name = "_LieferZusatz2";
            this._LieferZusatz2.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferZusatz2.PCS = null;
            this._LieferZusatz2.ProvidedInfo = "";
            this._LieferZusatz2.Size = new System.Drawing.Size(357, 20);
            this._LieferZusatz2.TabIndex = 6;
            this._LieferZusatz2.TabOnEnterKey = true;
            // 
            // _LieferZusatz1
            // 
            this._LieferZusatz1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferZusatz1.Chars_Allowed = "";
            this._LieferZusatz1.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferZusatz1.Location = new System.Drawing.Point(94, 92);
            this._LieferZusatz1.MarkTextOnEnter = true;
            this._LieferZusatz1.Name = "_LieferZusatz1";
            this._LieferZusatz1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferZusatz1.PCS = null;
            this._LieferZusatz1.ProvidedInfo = "";
            this._LieferZusatz1.Size = new System.Drawing.Size(357, 20);
            this._LieferZusatz1.TabIndex = 5;
            this._LieferZusatz1.TabOnEnterKey = true;
            // 
            // _LieferVorname
            // 
            this._LieferVorname.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._LieferVorname.AcceptsReturn = true;
            this._LieferVorname.Chars_Allowed = "";
            this._LieferVorname.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._LieferVorname.Location = new System.Drawing.Point(94, 23);
            this._LieferVorname.MarkTextOnEnter = true;
            this._LieferVorname.Name = "_LieferVorname";
            this._LieferVorname.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._LieferVorname.PCS = null;
            this._LieferVorname.ProvidedInfo = "";
            this._LieferVorname.Size = new System.Drawing.Size(357, 20);
            this._LieferVorname.TabIndex = 2;
            this._LieferVorname.TabOnEnterKey = true;
            // 
            // Suche
            // 
            this.Suche.Controls.Add(this.SucheInFeldInfo);
            this.Suche.Controls.Add(this.SucheInfo);
            this.Suche.Controls.Add(this.Suchfeld);
            this.Suche.Controls.Add(this.SucheInFeld);
            this.Suche.Location = new System.Drawing.Point(9, 0);
            this.Suche.Name = "Suche";
            this.Suche.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Suche.Size = new System.Drawing.Size(453, 23);
            this.Suche.TabIndex = 0;
            this.Suche.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // SucheInFeldInfo
            // 
            this.SucheInFeldInfo.Location = new System.Drawing.Point(243, 1);
            this.SucheInFeldInfo.Name = "SucheInFeldInfo";
            this.SucheInFeldInfo.Size = new System.Drawing.Size(41, 19);
            this.SucheInFeldInfo.TabIndex = 0;
            this.SucheInFeldInfo.Text = "in Feld";
            this.SucheInFeldInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SucheInfo
            // 
            this.SucheInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SucheInfo.Location = new System.Drawing.Point(24, 1);
            this.SucheInfo.Name = "SucheInfo";
            this.SucheInfo.Size = new System.Drawing.Size(64, 19);
            this.SucheInfo.TabIndex = 0;
            this.SucheInfo.Text = "Suche:";
            this.SucheInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Suchfeld
            // 
            this.Suchfeld.Chars_Allowed = "";
            this.Suchfeld.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.Suchfeld.Location = new System.Drawing.Point(94, 0);
            this.Suchfeld.MarkTextOnEnter = true;
            this.Suchfeld.Name = "Suchfeld";
            this.Suchfeld.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Suchfeld.ProvidedInfo = "";
            this.Suchfeld.Size = new System.Drawing.Size(141, 20);
            this.Suchfeld.TabIndex = 0;
            this.Suchfeld.TabOnEnterKey = true;
            // 
            // SucheInFeld
            // 
            this.SucheInFeld.AlwaysActive = false;
            this.SucheInFeld.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.SucheInFeld.DropBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.InputControlRibbon;
            this.SucheInFeld.DropButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.InputControl;
            this.SucheInFeld.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SucheInFeld.DropDownWidth = 195;
            this.SucheInFeld.FormattingEnabled = false;
            this.SucheInFeld.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.SucheInFeld.ItemStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ListItem;
            this.SucheInFeld.Location = new System.Drawing.Point(290, 0);
            this.SucheInFeld.MarkTextOnEnter = false;
            this.SucheInFeld.Name = "SucheInFeld";
            this.SucheInFeld.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.SucheInFeld.ProvidedInfo = "";
            this.SucheInFeld.ShowEditButton = false;
            this.SucheInFeld.Size = new System.Drawing.Size(161, 21);
            this.SucheInFeld.TabIndex = 1;
            this.SucheInFeld.TabOnEnterKey = true;
            this.SucheInFeld.TabStop = false;
            // 
            // Stammdaten
            // 
            this.Stammdaten.Controls.Add(this._Land);
            this.Stammdaten.Controls.Add(this._Titel);
            this.Stammdaten.Controls.Add(this._Anrede);
            this.Stammdaten.Controls.Add(this._Kundennummer);
            this.Stammdaten.Controls.Add(this._Nachname);
            this.Stammdaten.Controls.Add(this.UStIdLbl);
            this.Stammdaten.Controls.Add(this.LandPLZOrtLbl);
            this.Stammdaten.Controls.Add(this.StrasseLbl);
            this.Stammdaten.Controls.Add(this.Zusatz2Lbl);
            this.Stammdaten.Controls.Add(this.Zusatz1Lbl);
            this.Stammdaten.Controls.Add(this.FirmaLbl);
            this.Stammdaten.Controls.Add(this.NachnameLbl);
            this.Stammdaten.Controls.Add(this.VornameLbl);
            this.Stammdaten.Controls.Add(this.AnredeTitelLbl);
            this.Stammdaten.Controls.Add(this.KundennummerLbl);
            this.Stammdaten.Controls.Add(this._UStId);
            this.Stammdaten.Controls.Add(this._PLZ);
            this.Stammdaten.Controls.Add(this._Firma);
            this.Stammdaten.Controls.Add(this._Ort);
            this.Stammdaten.Controls.Add(this._Strasse);
            this.Stammdaten.Controls.Add(this._Zusatz2);
            this.Stammdaten.Controls.Add(this._Zusatz1);
            this.Stammdaten.Controls.Add(this._Vorname);
            this.Stammdaten.Location = new System.Drawing.Point(9, 165);
            this.Stammdaten.Name = "Stammdaten";
            this.Stammdaten.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Stammdaten.Size = new System.Drawing.Size(453, 229);
            this.Stammdaten.TabIndex = 5;
            this.Stammdaten.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // _Land
            // 
            this._Land.Chars_Allowed = "";
            this._Land.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Land.Location = new System.Drawing.Point(94, 206);
            this._Land.MarkTextOnEnter = true;
            this._Land.Name = "_Land";
            this._Land.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Land.PCS = null;
            this._Land.ProvidedInfo = "";
            this._Land.Size = new System.Drawing.Size(44, 20);
            this._Land.TabIndex = 10;
            this._Land.TabOnEnterKey = true;
            // 
            // _Titel
            // 
            this._Titel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Titel.Chars_Allowed = "";
            this._Titel.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Titel.Location = new System.Drawing.Point(241, 33);
            this._Titel.MarkTextOnEnter = true;
            this._Titel.Name = "_Titel";
            this._Titel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Titel.PCS = null;
            this._Titel.ProvidedInfo = "";
            this._Titel.Size = new System.Drawing.Size(210, 20);
            this._Titel.TabIndex = 3;
            this._Titel.TabOnEnterKey = true;
            // 
            // _Anrede
            // 
            this._Anrede.Chars_Allowed = "";
            this._Anrede.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Anrede.Location = new System.Drawing.Point(94, 33);
            this._Anrede.MarkTextOnEnter = true;
            this._Anrede.Name = "_Anrede";
            this._Anrede.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Anrede.PCS = null;
            this._Anrede.ProvidedInfo = "";
            this._Anrede.Size = new System.Drawing.Size(141, 20);
            this._Anrede.TabIndex = 2;
            this._Anrede.TabOnEnterKey = true;
            // 
            // _Kundennummer
            // 
            this._Kundennummer.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpecCreateKundeNr});
            this._Kundennummer.Chars_Allowed = "";
            this._Kundennummer.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Kundennummer.Location = new System.Drawing.Point(94, 0);
            this._Kundennummer.MarkTextOnEnter = true;
            this._Kundennummer.Name = "_Kundennummer";
            this._Kundennummer.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Kundennummer.PCS = null;
            this._Kundennummer.ProvidedInfo = "";
            this._Kundennummer.Size = new System.Drawing.Size(141, 20);
            this._Kundennummer.TabIndex = 0;
            this._Kundennummer.TabOnEnterKey = true;
            this._Kundennummer.TextChanged += new System.EventHandler(this._Kundennummer_TextChanged);
            // 
            // BtnSpecCreateKundeNr
            // 
            this.BtnSpecCreateKundeNr.Orientation = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.BtnSpecCreateKundeNr.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.ButtonStandalone;
            this.BtnSpecCreateKundeNr.ToolTipBody = "Erzeugen Sie sich eine neue Kundennummer.\r\n\r\nBei dem speichern wird überprüft, ob d" +
    "iese\r\nNummer schon existiert. Falls ja können Sie sich nochmal \r\neine neue Numme" +
    "r erzeugen.\r\n";
            this.BtnSpecCreateKundeNr.ToolTipImage = global::IxvoTia.Wo5.GUITools.Properties.Resources.InfoVista_16;
            this.BtnSpecCreateKundeNr.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.ToolTip;
            this.BtnSpecCreateKundeNr.ToolTipTitle = "Information";
            this.BtnSpecCreateKundeNr.Type = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonSpecStyle.FormCheckForErrors;
            this.BtnSpecCreateKundeNr.UniqueName = "D9165BFC57974B23D9165BFC57974B23";
            this.BtnSpecCreateKundeNr.Click += new System.EventHandler(this.BtnSpecCreateKundeNr_Click);
            // 
            // _Nachname
            // 
            this._Nachname.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Nachname.AcceptsReturn = true;
            this._Nachname.Chars_Allowed = "";
            this._Nachname.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Nachname.Location = new System.Drawing.Point(94, 79);
            this._Nachname.MarkTextOnEnter = true;
            this._Nachname.Name = "_Nachname";
            this._Nachname.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Nachname.PCS = null;
            this._Nachname.ProvidedInfo = "";
            this._Nachname.Size = new System.Drawing.Size(357, 20);
            this._Nachname.TabIndex = 5;
            this._Nachname.TabOnEnterKey = true;
            // 
            // UStIdLbl
            // 
            this.UStIdLbl.Location = new System.Drawing.Point(241, 1);
            this.UStIdLbl.Name = "UStIdLbl";
            this.UStIdLbl.Size = new System.Drawing.Size(43, 19);
            this.UStIdLbl.TabIndex = 0;
            this.UStIdLbl.Text = "UStId:";
            this.UStIdLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LandPLZOrtLbl
            // 
            this.LandPLZOrtLbl.Location = new System.Drawing.Point(0, 207);
            this.LandPLZOrtLbl.Name = "LandPLZOrtLbl";
            this.LandPLZOrtLbl.Size = new System.Drawing.Size(88, 19);
            this.LandPLZOrtLbl.TabIndex = 0;
            this.LandPLZOrtLbl.Text = "Land, PLZ, Ort:";
            this.LandPLZOrtLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // StrasseLbl
            // 
            this.StrasseLbl.Location = new System.Drawing.Point(0, 182);
            this.StrasseLbl.Name = "StrasseLbl";
            this.StrasseLbl.Size = new System.Drawing.Size(88, 19);
            this.StrasseLbl.TabIndex = 0;
            this.StrasseLbl.Text = "Strasse:";
            this.StrasseLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Zusatz2Lbl
            // 
            this.Zusatz2Lbl.Location = new System.Drawing.Point(0, 149);
            this.Zusatz2Lbl.Name = "Zusatz2Lbl";
            this.Zusatz2Lbl.Size = new System.Drawing.Size(88, 19);
            this.Zusatz2Lbl.TabIndex = 0;
            this.Zusatz2Lbl.Text = "Zusatz2:";
            this.Zusatz2Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Zusatz1Lbl
            // 
            this.Zusatz1Lbl.Location = new System.Drawing.Point(0, 126);
            this.Zusatz1Lbl.Name = "Zusatz1Lbl";
            this.Zusatz1Lbl.Size = new System.Drawing.Size(88, 19);
            this.Zusatz1Lbl.TabIndex = 0;
            this.Zusatz1Lbl.Text = "Zusatz1:";
            this.Zusatz1Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FirmaLbl
            // 
            this.FirmaLbl.Location = new System.Drawing.Point(0, 103);
            this.FirmaLbl.Name = "FirmaLbl";
            this.FirmaLbl.Size = new System.Drawing.Size(88, 19);
            this.FirmaLbl.TabIndex = 0;
            this.FirmaLbl.Text = "Firma:";
            this.FirmaLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NachnameLbl
            // 
            this.NachnameLbl.Location = new System.Drawing.Point(0, 80);
            this.NachnameLbl.Name = "NachnameLbl";
            this.NachnameLbl.Size = new System.Drawing.Size(88, 19);
            this.NachnameLbl.TabIndex = 0;
            this.NachnameLbl.Text = "Nachname:";
            this.NachnameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VornameLbl
            // 
            this.VornameLbl.Location = new System.Drawing.Point(0, 57);
            this.VornameLbl.Name = "VornameLbl";
            this.VornameLbl.Size = new System.Drawing.Size(88, 19);
            this.VornameLbl.TabIndex = 0;
            this.VornameLbl.Text = "Vorname:";
            this.VornameLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AnredeTitelLbl
            // 
            this.AnredeTitelLbl.Location = new System.Drawing.Point(0, 34);
            this.AnredeTitelLbl.Name = "AnredeTitelLbl";
            this.AnredeTitelLbl.Size = new System.Drawing.Size(88, 19);
            this.AnredeTitelLbl.TabIndex = 0;
            this.AnredeTitelLbl.Text = "Anrede, Titel:";
            this.AnredeTitelLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // KundennummerLbl
            // 
            this.KundennummerLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KundennummerLbl.Location = new System.Drawing.Point(0, 1);
            this.KundennummerLbl.Name = "KundennummerLbl";
            this.KundennummerLbl.Size = new System.Drawing.Size(88, 19);
            this.KundennummerLbl.TabIndex = 0;
            this.KundennummerLbl.Text = "Kundennummer:";
            this.KundennummerLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _UStId
            // 
            this._UStId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._UStId.Chars_Allowed = "";
            this._UStId.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._UStId.Location = new System.Drawing.Point(290, 0);
            this._UStId.MarkTextOnEnter = true;
            this._UStId.Name = "_UStId";
            this._UStId.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._UStId.PCS = null;
            this._UStId.ProvidedInfo = "";
            this._UStId.Size = new System.Drawing.Size(161, 20);
            this._UStId.TabIndex = 1;
            this._UStId.TabOnEnterKey = true;
            // 
            // _PLZ
            // 
            this._PLZ.Chars_Allowed = "";
            this._PLZ.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._PLZ.Location = new System.Drawing.Point(143, 206);
            this._PLZ.MarkTextOnEnter = true;
            this._PLZ.Name = "_PLZ";
            this._PLZ.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._PLZ.PCS = null;
            this._PLZ.ProvidedInfo = "";
            this._PLZ.Size = new System.Drawing.Size(44, 20);
            this._PLZ.TabIndex = 11;
            this._PLZ.TabOnEnterKey = true;
            // 
            // _Firma
            // 
            this._Firma.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Firma.Chars_Allowed = "";
            this._Firma.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Firma.Location = new System.Drawing.Point(94, 102);
            this._Firma.MarkTextOnEnter = true;
            this._Firma.Name = "_Firma";
            this._Firma.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Firma.PCS = null;
            this._Firma.ProvidedInfo = "";
            this._Firma.Size = new System.Drawing.Size(357, 20);
            this._Firma.TabIndex = 6;
            this._Firma.TabOnEnterKey = true;
            // 
            // _Ort
            // 
            this._Ort.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Ort.Chars_Allowed = "";
            this._Ort.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Ort.Location = new System.Drawing.Point(193, 206);
            this._Ort.MarkTextOnEnter = true;
            this._Ort.Name = "_Ort";
            this._Ort.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Ort.PCS = null;
            this._Ort.ProvidedInfo = "";
            this._Ort.Size = new System.Drawing.Size(258, 20);
            this._Ort.TabIndex = 12;
            this._Ort.TabOnEnterKey = true;
            // 
            // _Strasse
            // 
            this._Strasse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Strasse.Chars_Allowed = "";
            this._Strasse.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Strasse.Location = new System.Drawing.Point(94, 181);
            this._Strasse.MarkTextOnEnter = true;
            this._Strasse.Name = "_Strasse";
            this._Strasse.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Strasse.PCS = null;
            this._Strasse.ProvidedInfo = "";
            this._Strasse.Size = new System.Drawing.Size(357, 20);
            this._Strasse.TabIndex = 9;
            this._Strasse.TabOnEnterKey = true;
            // 
            // _Zusatz2
            // 
            this._Zusatz2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Zusatz2.Chars_Allowed = "";
            this._Zusatz2.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Zusatz2.Location = new System.Drawing.Point(94, 148);
            this._Zusatz2.MarkTextOnEnter = true;
            this._Zusatz2.Name = "_Zusatz2";
            this._Zusatz2.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Zusatz2.PCS = null;
            this._Zusatz2.ProvidedInfo = "";
            this._Zusatz2.Size = new System.Drawing.Size(357, 20);
            this._Zusatz2.TabIndex = 8;
            this._Zusatz2.TabOnEnterKey = true;
            // 
            // _Zusatz1
            // 
            this._Zusatz1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Zusatz1.Chars_Allowed = "";
            this._Zusatz1.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Zusatz1.Location = new System.Drawing.Point(94, 125);
            this._Zusatz1.MarkTextOnEnter = true;
            this._Zusatz1.Name = "_Zusatz1";
            this._Zusatz1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Zusatz1.PCS = null;
            this._Zusatz1.ProvidedInfo = "";
            this._Zusatz1.Size = new System.Drawing.Size(357, 20);
            this._Zusatz1.TabIndex = 7;
            this._Zusatz1.TabOnEnterKey = true;
            // 
            // _Vorname
            // 
            this._Vorname.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Vorname.AcceptsReturn = true;
            this._Vorname.Chars_Allowed = "";
            this._Vorname.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Vorname.Location = new System.Drawing.Point(94, 56);
            this._Vorname.MarkTextOnEnter = true;
            this._Vorname.Name = "_Vorname";
            this._Vorname.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Vorname.PCS = null;
            this._Vorname.ProvidedInfo = "";
            this._Vorname.Size = new System.Drawing.Size(357, 20);
            this._Vorname.TabIndex = 4;
            this._Vorname.TabOnEnterKey = true;
            // 
            // Info
            // 
            this.Info.Controls.Add(this.InfoInfo);
            this.Info.Controls.Add(this.ClearAll);
            this.Info.Controls.Add(this._InfoAnschrift);
            this.Info.Location = new System.Drawing.Point(9, 100);
            this.Info.Name = "Info";
            this.Info.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Info.Size = new System.Drawing.Size(453, 57);
            this.Info.TabIndex = 4;
            this.Info.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // InfoInfo
            // 
            this.InfoInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InfoInfo.Location = new System.Drawing.Point(0, 34);
            this.InfoInfo.Name = "InfoInfo";
            this.InfoInfo.Size = new System.Drawing.Size(88, 19);
            this.InfoInfo.TabIndex = 154;
            this.InfoInfo.Text = "Information:";
            this.InfoInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ClearAll
            // 
            this.ClearAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ClearAll.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonForm;
            this.ClearAll.Location = new System.Drawing.Point(372, 0);
            this.ClearAll.Name = "ClearAll";
            this.ClearAll.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.ClearAll.Size = new System.Drawing.Size(79, 28);
            this.ClearAll.TabIndex = 3;
            this.ClearAll.TabStop = false;
            this.ClearAll.Values.Text = "leeren...";
            // 
            // _InfoAnschrift
            // 
            this._InfoAnschrift.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._InfoAnschrift.Chars_Allowed = "";
            this._InfoAnschrift.Enabled = false;
            this._InfoAnschrift.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._InfoAnschrift.Location = new System.Drawing.Point(94, 34);
            this._InfoAnschrift.MarkTextOnEnter = true;
            this._InfoAnschrift.Name = "_InfoAnschrift";
            this._InfoAnschrift.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._InfoAnschrift.PCS = null;
            this._InfoAnschrift.ProvidedInfo = "";
            this._InfoAnschrift.Size = new System.Drawing.Size(357, 20);
            this._InfoAnschrift.TabIndex = 0;
            this._InfoAnschrift.TabOnEnterKey = true;
            this._InfoAnschrift.TabStop = false;
            // 
            // Konto
            // 
            this.Konto.Controls.Add(this.MandatsrefNrLbl);
            this.Konto.Controls.Add(this._MandatsrefNr);
            this.Konto.Controls.Add(this.InhaberInfoLbl);
            this.Konto.Controls.Add(this._Inhaber);
            this.Konto.Controls.Add(this.InhaberLbl);
            this.Konto.Controls.Add(this.BICLbl);
            this.Konto.Controls.Add(this._BIC);
            this.Konto.Controls.Add(this.IBANLbl);
            this.Konto.Controls.Add(this._IBAN);
            this.Konto.Controls.Add(this._Beschreibung);
            this.Konto.Controls.Add(this.BeschreibungLbl);
            this.Konto.Controls.Add(this._Bank);
            this.Konto.Controls.Add(this.KontonummerLbl);
            this.Konto.Controls.Add(this.BankLbl);
            this.Konto.Controls.Add(this.BLZLbl);
            this.Konto.Controls.Add(this._Kontonummer);
            this.Konto.Controls.Add(this._BLZ);
            this.Konto.Location = new System.Drawing.Point(9, 617);
            this.Konto.Name = "Konto";
            this.Konto.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.Konto.Size = new System.Drawing.Size(453, 230);
            this.Konto.TabIndex = 3;
            this.Konto.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.SeparatorLowProfile;
            // 
            // MandatsrefNrLbl
            // 
            this.MandatsrefNrLbl.Location = new System.Drawing.Point(1, 204);
            this.MandatsrefNrLbl.Name = "MandatsrefNrLbl";
            this.MandatsrefNrLbl.Size = new System.Drawing.Size(88, 19);
            this.MandatsrefNrLbl.TabIndex = 11;
            this.MandatsrefNrLbl.Text = "Mandatsref-Nr.:";
            this.MandatsrefNrLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _MandatsrefNr
            // 
            this._MandatsrefNr.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._MandatsrefNr.Chars_Allowed = "";
            this._MandatsrefNr.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._MandatsrefNr.Location = new System.Drawing.Point(94, 203);
            this._MandatsrefNr.MarkTextOnEnter = true;
            this._MandatsrefNr.Name = "_MandatsrefNr";
            this._MandatsrefNr.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._MandatsrefNr.PCS = null;
            this._MandatsrefNr.ProvidedInfo = "";
            this._MandatsrefNr.Size = new System.Drawing.Size(358, 20);
            this._MandatsrefNr.TabIndex = 7;
            this._MandatsrefNr.TabOnEnterKey = true;
            // 
            // InhaberInfoLbl
            // 
            this.InhaberInfoLbl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.InhaberInfoLbl.Location = new System.Drawing.Point(94, 29);
            this.InhaberInfoLbl.Name = "InhaberInfoLbl";
            this.InhaberInfoLbl.Size = new System.Drawing.Size(357, 19);
            this.InhaberInfoLbl.TabIndex = 10;
            this.InhaberInfoLbl.Text = "Falls der Inhaber leer bleibt wird der Nachname verwendet.";
            this.InhaberInfoLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _Inhaber
            // 
            this._Inhaber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Inhaber.AcceptsReturn = true;
            this._Inhaber.Chars_Allowed = "";
            this._Inhaber.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Inhaber.Location = new System.Drawing.Point(94, 51);
            this._Inhaber.MarkTextOnEnter = true;
            this._Inhaber.Name = "_Inhaber";
            this._Inhaber.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Inhaber.PCS = null;
            this._Inhaber.ProvidedInfo = "";
            this._Inhaber.Size = new System.Drawing.Size(357, 20);
            this._Inhaber.TabIndex = 1;
            this._Inhaber.TabOnEnterKey = true;
            // 
            // InhaberLbl
            // 
            this.InhaberLbl.Location = new System.Drawing.Point(0, 52);
            this.InhaberLbl.Name = "InhaberLbl";
            this.InhaberLbl.Size = new System.Drawing.Size(88, 19);
            this.InhaberLbl.TabIndex = 8;
            this.InhaberLbl.Text = "Kontoinhaber:";
            this.InhaberLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BICLbl
            // 
            this.BICLbl.Location = new System.Drawing.Point(0, 180);
            this.BICLbl.Name = "BICLbl";
            this.BICLbl.Size = new System.Drawing.Size(88, 19);
            this.BICLbl.TabIndex = 6;
            this.BICLbl.Text = "BIC:";
            this.BICLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _BIC
            // 
            this._BIC.AllowButtonSpecToolTips = true;
            this._BIC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._BIC.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpcBICInfo});
            this._BIC.Chars_Allowed = "";
            this._BIC.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._BIC.Location = new System.Drawing.Point(94, 179);
            this._BIC.MarkTextOnEnter = true;
            this._BIC.Name = "_BIC";
            this._BIC.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._BIC.PCS = null;
            this._BIC.ProvidedInfo = "";
            this._BIC.Size = new System.Drawing.Size(190, 20);
            this._BIC.TabIndex = 6;
            this._BIC.TabOnEnterKey = true;
            // 
            // BtnSpcBICInfo
            // 
            this.BtnSpcBICInfo.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.InfoVista_16;
            this.BtnSpcBICInfo.Orientation = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.BtnSpcBICInfo.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.ButtonContextMenuItem;
            this.BtnSpcBICInfo.ToolTipBody = "Der Inhalt dieses Feldes wird im Moment\r\nnicht weiterverarbeitet.\r\n\r\nSie können a" +
    "ber die Daten für eine \r\nkommende Version schon eingeben.";
            this.BtnSpcBICInfo.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.ToolTip;
            this.BtnSpcBICInfo.ToolTipTitle = "Keine Weiterverarbeitung";
            this.BtnSpcBICInfo.Type = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonSpecStyle.Generic;
            this.BtnSpcBICInfo.UniqueName = "5962610ACDE542545962610ACDE54254";
            // 
            // IBANLbl
            // 
            this.IBANLbl.Location = new System.Drawing.Point(0, 157);
            this.IBANLbl.Name = "IBANLbl";
            this.IBANLbl.Size = new System.Drawing.Size(88, 19);
            this.IBANLbl.TabIndex = 4;
            this.IBANLbl.Text = "IBAN:";
            this.IBANLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _IBAN
            // 
            this._IBAN.AllowButtonSpecToolTips = true;
            this._IBAN.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._IBAN.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.BtnSpcIBANInfo});
            this._IBAN.Chars_Allowed = "";
            this._IBAN.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._IBAN.Location = new System.Drawing.Point(94, 156);
            this._IBAN.MarkTextOnEnter = true;
            this._IBAN.Name = "_IBAN";
            this._IBAN.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._IBAN.PCS = null;
            this._IBAN.ProvidedInfo = "";
            this._IBAN.Size = new System.Drawing.Size(357, 20);
            this._IBAN.TabIndex = 5;
            this._IBAN.TabOnEnterKey = true;
            // 
            // BtnSpcIBANInfo
            // 
            this.BtnSpcIBANInfo.Image = global::IxvoTia.Wo5.GUITools.Properties.Resources.InfoVista_16;
            this.BtnSpcIBANInfo.Orientation = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonOrientation.Inherit;
            this.BtnSpcIBANInfo.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.ButtonContextMenuItem;
            this.BtnSpcIBANInfo.ToolTipBody = "Der Inhalt dieses Feldes wird im Moment\r\nnicht weiterverarbeitet.\r\n\r\nSie können a" +
    "ber die Daten für eine \r\nkommende Version schon eingeben.";
            this.BtnSpcIBANInfo.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.ToolTip;
            this.BtnSpcIBANInfo.ToolTipTitle = "Keine Weiterverarbeitung";
            this.BtnSpcIBANInfo.Type = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonSpecStyle.Generic;
            this.BtnSpcIBANInfo.UniqueName = "1E859B932FB946681E859B932FB94668";
            // 
            // _Beschreibung
            // 
            this._Beschreibung.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Beschreibung.AcceptsReturn = true;
            this._Beschreibung.Chars_Allowed = "";
            this._Beschreibung.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Beschreibung.Location = new System.Drawing.Point(94, 0);
            this._Beschreibung.MarkTextOnEnter = true;
            this._Beschreibung.Name = "_Beschreibung";
            this._Beschreibung.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Beschreibung.PCS = null;
            this._Beschreibung.ProvidedInfo = "";
            this._Beschreibung.Size = new System.Drawing.Size(357, 20);
            this._Beschreibung.TabIndex = 0;
            this._Beschreibung.TabOnEnterKey = true;
            // 
            // BeschreibungLbl
            // 
            this.BeschreibungLbl.Location = new System.Drawing.Point(0, 1);
            this.BeschreibungLbl.Name = "BeschreibungLbl";
            this.BeschreibungLbl.Size = new System.Drawing.Size(88, 19);
            this.BeschreibungLbl.TabIndex = 0;
            this.BeschreibungLbl.Text = "Beschreibung:";
            this.BeschreibungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _Bank
            // 
            this._Bank.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Bank.AcceptsReturn = true;
            this._Bank.Chars_Allowed = "";
            this._Bank.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Bank.Location = new System.Drawing.Point(94, 102);
            this._Bank.MarkTextOnEnter = true;
            this._Bank.Name = "_Bank";
            this._Bank.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Bank.PCS = null;
            this._Bank.ProvidedInfo = "";
            this._Bank.Size = new System.Drawing.Size(357, 20);
            this._Bank.TabIndex = 3;
            this._Bank.TabOnEnterKey = true;
            // 
            // KontonummerLbl
            // 
            this.KontonummerLbl.Location = new System.Drawing.Point(0, 126);
            this.KontonummerLbl.Name = "KontonummerLbl";
            this.KontonummerLbl.Size = new System.Drawing.Size(88, 19);
            this.KontonummerLbl.TabIndex = 0;
            this.KontonummerLbl.Text = "Kontonummer:";
            this.KontonummerLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BankLbl
            // 
            this.BankLbl.Location = new System.Drawing.Point(0, 103);
            this.BankLbl.Name = "BankLbl";
            this.BankLbl.Size = new System.Drawing.Size(88, 19);
            this.BankLbl.TabIndex = 0;
            this.BankLbl.Text = "Bank:";
            this.BankLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BLZLbl
            // 
            this.BLZLbl.Location = new System.Drawing.Point(0, 80);
            this.BLZLbl.Name = "BLZLbl";
            this.BLZLbl.Size = new System.Drawing.Size(88, 19);
            this.BLZLbl.TabIndex = 0;
            this.BLZLbl.Text = "BLZ:";
            this.BLZLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _Kontonummer
            // 
            this._Kontonummer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Kontonummer.Chars_Allowed = "";
            this._Kontonummer.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._Kontonummer.Location = new System.Drawing.Point(94, 125);
            this._Kontonummer.MarkTextOnEnter = true;
            this._Kontonummer.Name = "_Kontonummer";
            this._Kontonummer.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._Kontonummer.PCS = null;
            this._Kontonummer.ProvidedInfo = "";
            this._Kontonummer.Size = new System.Drawing.Size(190, 20);
            this._Kontonummer.TabIndex = 4;
            this._Kontonummer.TabOnEnterKey = true;
            // 
            // _BLZ
            // 
            this._BLZ.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._BLZ.AcceptsReturn = true;
            this._BLZ.Chars_Allowed = "";
            this._BLZ.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this._BLZ.Location = new System.Drawing.Point(94, 79);
            this._BLZ.MarkTextOnEnter = true;
            this._BLZ.Name = "_BLZ";
            this._BLZ.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this._BLZ.PCS = null;
            this._BLZ.ProvidedInfo = "";
            this._BLZ.Size = new System.Drawing.Size(190, 20);
            this._BLZ.TabIndex = 2;
            this._BLZ.TabOnEnterKey = true;
            // 
            // CmdFullSearch
            // 
            this.CmdFullSearch.ActiveForAutomaticMenuGeneration = true;
            this.CmdFullSearch.ExtraText = "";
            this.CmdFullSearch.ImageLarge = null;
            this.CmdFullSearch.ImageSmall = null;
            this.CmdFullSearch.ShortcutKeyDisplayString = "";
            this.CmdFullSearch.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdFullSearch.Text = "erweitert...";
            this.CmdFullSearch.TextLine1 = "";
            this.CmdFullSearch.TextLine2 = "";
            // 
            // CmdFastSearch
            // 
            this.CmdFastSearch.ActiveForAutomaticMenuGeneration = true;
            this.CmdFastSearch.ExtraText = "";
            this.CmdFastSearch.ImageLarge = null;
            this.CmdFastSearch.ImageSmall = null;
            this.CmdFastSearch.ShortcutKeyDisplayString = "Strg+F";
            this.CmdFastSearch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
            this.CmdFastSearch.Text = "Schnellsuche";
            this.CmdFastSearch.TextLine1 = "";
            this.CmdFastSearch.TextLine2 = "";
            // 
            // CmdLookupDataForPrimaryKey
            // 
            this.CmdLookupDataForPrimaryKey.ActiveForAutomaticMenuGeneration = true;
            this.CmdLookupDataForPrimaryKey.ExtraText = "";
            this.CmdLookupDataForPrimaryKey.ImageLarge = null;
            this.CmdLookupDataForPrimaryKey.ImageSmall = null;
            this.CmdLookupDataForPrimaryKey.ShortcutKeyDisplayString = "";
            this.CmdLookupDataForPrimaryKey.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdLookupDataForPrimaryKey.Text = "Auffrischen";
            this.CmdLookupDataForPrimaryKey.TextLine1 = "";
            this.CmdLookupDataForPrimaryKey.TextLine2 = "";
            // 
            // Lookup_Anrede
            // 
            this.Lookup_Anrede.NewPluginID = "";
            this.Lookup_Anrede.OwnerControl = this;
            this.Lookup_Anrede.SearchDataSetConfig_Full = this.Lookup_Anrede_Definition;
            this.Lookup_Anrede.Settings.DropDown_NewButtonText = "";
            this.Lookup_Anrede.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.DropDownList;
            this.Lookup_Anrede.Trigger.Add(this.Lookup_Anrede_SearchTrigger);
            this.Lookup_Anrede.Trigger.Add(this.Lookup_LieferAnrede_SearchTrigger);
            // 
            // Lookup_Anrede_Definition
            // 
            this.Lookup_Anrede_Definition.DataSetKey = "Anrede";
            this.Lookup_Anrede_Definition.DisplayName = null;
            this.Lookup_Anrede_Definition.Sorting = new string[] {
        "TPersonAnrede_LookUp.Bezeichnung,asc"};
            // 
            // Lookup_Anrede_SearchTrigger
            // 
            this.Lookup_Anrede_SearchTrigger.DropDownControl = this._Anrede;
            this.Lookup_Anrede_SearchTrigger.DropDownKryptonTextBox = this._Anrede;
            this.Lookup_Anrede_SearchTrigger.SearchColumn = "Anrede";
            this.Lookup_Anrede_SearchTrigger.TriggerCommand = this.Cmd_Lookup_Anrede;
            // 
            // Cmd_Lookup_Anrede
            // 
            this.Cmd_Lookup_Anrede.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_Anrede.ExtraText = "";
            this.Cmd_Lookup_Anrede.ImageLarge = null;
            this.Cmd_Lookup_Anrede.ImageSmall = null;
            this.Cmd_Lookup_Anrede.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_Anrede.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_Anrede.Text = "";
            this.Cmd_Lookup_Anrede.TextLine1 = "";
            this.Cmd_Lookup_Anrede.TextLine2 = "";
            // 
            // Lookup_LieferAnrede_SearchTrigger
            // 
            this.Lookup_LieferAnrede_SearchTrigger.DropDownControl = this._LieferAnrede;
            this.Lookup_LieferAnrede_SearchTrigger.DropDownKryptonTextBox = this._LieferAnrede;
            this.Lookup_LieferAnrede_SearchTrigger.SearchColumn = "Anrede";
            this.Lookup_LieferAnrede_SearchTrigger.TriggerCommand = this.Cmd_Lookup_LieferAnrede;
            // 
            // Cmd_Lookup_LieferAnrede
            // 
            this.Cmd_Lookup_LieferAnrede.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_LieferAnrede.ExtraText = "";
            this.Cmd_Lookup_LieferAnrede.ImageLarge = null;
            this.Cmd_Lookup_LieferAnrede.ImageSmall = null;
            this.Cmd_Lookup_LieferAnrede.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_LieferAnrede.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_LieferAnrede.Text = "";
            this.Cmd_Lookup_LieferAnrede.TextLine1 = "";
            this.Cmd_Lookup_LieferAnrede.TextLine2 = "";
            // 
            // Lookup_Titel
            // 
            this.Lookup_Titel.NewPluginID = "";
            this.Lookup_Titel.OwnerControl = this;
            this.Lookup_Titel.SearchDataSetConfig_Full = this.Lookup_Titel_Definition;
            this.Lookup_Titel.Settings.DropDown_NewButtonText = "";
            this.Lookup_Titel.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.DropDownList;
            this.Lookup_Titel.Trigger.Add(this.Lookup_Titel_SearchTrigger);
            this.Lookup_Titel.Trigger.Add(this.Lookup_LieferTitel_SearchTrigger);
            // 
            // Lookup_Titel_Definition
            // 
            this.Lookup_Titel_Definition.DataSetKey = "Titel";
            this.Lookup_Titel_Definition.DisplayName = null;
            this.Lookup_Titel_Definition.Sorting = new string[] {
        "TPersonTitel_LookUp.Bezeichnung,asc"};
            // 
            // Lookup_Titel_SearchTrigger
            // 
            this.Lookup_Titel_SearchTrigger.DropDownControl = this._Titel;
            this.Lookup_Titel_SearchTrigger.DropDownKryptonTextBox = this._Titel;
            this.Lookup_Titel_SearchTrigger.SearchColumn = "Titel";
            this.Lookup_Titel_SearchTrigger.TriggerCommand = this.Cmd_Lookup_Titel;
            // 
            // Cmd_Lookup_Titel
            // 
            this.Cmd_Lookup_Titel.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_Titel.ExtraText = "";
            this.Cmd_Lookup_Titel.ImageLarge = null;
            this.Cmd_Lookup_Titel.ImageSmall = null;
            this.Cmd_Lookup_Titel.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_Titel.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_Titel.Text = "";
            this.Cmd_Lookup_Titel.TextLine1 = "";
            this.Cmd_Lookup_Titel.TextLine2 = "";
            // 
            // Lookup_LieferTitel_SearchTrigger
            // 
            this.Lookup_LieferTitel_SearchTrigger.DropDownControl = this._LieferTitel;
            this.Lookup_LieferTitel_SearchTrigger.DropDownKryptonTextBox = this._LieferTitel;
            this.Lookup_LieferTitel_SearchTrigger.SearchColumn = "Titel";
            this.Lookup_LieferTitel_SearchTrigger.TriggerCommand = this.Cmd_Lookup_LieferTitel;
            // 
            // Cmd_Lookup_LieferTitel
            // 
            this.Cmd_Lookup_LieferTitel.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_LieferTitel.ExtraText = "";
            this.Cmd_Lookup_LieferTitel.ImageLarge = null;
            this.Cmd_Lookup_LieferTitel.ImageSmall = null;
            this.Cmd_Lookup_LieferTitel.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_LieferTitel.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_LieferTitel.Text = "";
            this.Cmd_Lookup_LieferTitel.TextLine1 = "";
            this.Cmd_Lookup_LieferTitel.TextLine2 = "";
            // 
            // Lookup_Land
            // 
            this.Lookup_Land.NewPluginID = "";
            this.Lookup_Land.OwnerControl = this;
            this.Lookup_Land.SearchDataSetConfig_Full = this.Lookup_Land_Definition;
            this.Lookup_Land.Settings.DropDown_NewButtonText = "";
            this.Lookup_Land.Settings.SearchType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.DropDownList;
            this.Lookup_Land.Trigger.Add(this.Lookup_Land_SearchTrigger);
            this.Lookup_Land.Trigger.Add(this.Lookup_LieferLand_SearchTrigger);
            // 
            // Lookup_Land_Definition
            // 
            this.Lookup_Land_Definition.DataSetKey = "Land";
            this.Lookup_Land_Definition.DisplayName = null;
            this.Lookup_Land_Definition.Sorting = new string[] {
        "TPersonLand_LookUp.Kuerzel,asc"};
            // 
            // Lookup_Land_SearchTrigger
            // 
            this.Lookup_Land_SearchTrigger.DropDownControl = this._Land;
            this.Lookup_Land_SearchTrigger.DropDownKryptonTextBox = this._Land;
            this.Lookup_Land_SearchTrigger.SearchColumn = "Land";
            this.Lookup_Land_SearchTrigger.TriggerCommand = this.Cmd_Lookup_Land;
            // 
            // Cmd_Lookup_Land
            // 
            this.Cmd_Lookup_Land.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_Land.ExtraText = "";
            this.Cmd_Lookup_Land.ImageLarge = null;
            this.Cmd_Lookup_Land.ImageSmall = null;
            this.Cmd_Lookup_Land.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_Land.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_Land.Text = "";
            this.Cmd_Lookup_Land.TextLine1 = "";
            this.Cmd_Lookup_Land.TextLine2 = "";
            // 
            // Lookup_LieferLand_SearchTrigger
            // 
            this.Lookup_LieferLand_SearchTrigger.DropDownControl = this._LieferLand;
            this.Lookup_LieferLand_SearchTrigger.DropDownKryptonTextBox = this._LieferLand;
            this.Lookup_LieferLand_SearchTrigger.SearchColumn = "Land";
            this.Lookup_LieferLand_SearchTrigger.TriggerCommand = this.Cmd_Lookup_LieferLand;
            // 
            // Cmd_Lookup_LieferLand
            // 
            this.Cmd_Lookup_LieferLand.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_LieferLand.ExtraText = "";
            this.Cmd_Lookup_LieferLand.ImageLarge = null;
            this.Cmd_Lookup_LieferLand.ImageSmall = null;
            this.Cmd_Lookup_LieferLand.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_LieferLand.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_LieferLand.Text = "";
            this.Cmd_Lookup_LieferLand.TextLine1 = "";
            this.Cmd_Lookup_LieferLand.TextLine2 = "";
            // 
            // Cmd_Lookup_PLZ
            // 
            this.Cmd_Lookup_PLZ.ActiveForAutomaticMenuGeneration = false;
            this.Cmd_Lookup_PLZ.ExtraText = "";
            this.Cmd_Lookup_PLZ.ImageLarge = null;
            this.Cmd_Lookup_PLZ.ImageSmall = null;
            this.Cmd_Lookup_PLZ.ShortcutKeyDisplayString = "";
            this.Cmd_Lookup_PLZ.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.Cmd_Lookup_PLZ.Text = "";
            this.Cmd_Lookup_PLZ.TextLine1 = "";
            this.Cmd_Lookup_PLZ.TextLine2 = "";
            // 
            // Lookup_PLZ_Definition
            // 
            this.Lookup_PLZ_Definition.DataSetKey = "PLZ";
            this.Lookup_PLZ_Definition.DisplayName = null;
            this.Lookup_PLZ_Definition.Sorting = new string[] {
        "TPerson.PLZ,asc"};
            // 
            // Lookup_PLZ_searchTrigger
            // 
            this.Lookup_PLZ_searchTrigger.DropDownControl = this._PLZ;
            this.Lookup_PLZ_searchTrigger.DropDownKryptonTextBox = this._PLZ;
            this.Lookup_PLZ_searchTrigger.SearchColumn = "PLZ";
            this.Lookup_PLZ_searchTrigger.TriggerCommand = this.Cmd_Lookup_PLZ;
            // 
            // Lookup_PLZ
            // 
            this.Lookup_PLZ.NewPluginID = "";
            this.Lookup_PLZ.OwnerControl = this;
            this.Lookup_PLZ.SearchDataSetConfig_Full = this.Lookup_PLZ_Definition;
            this.Lookup_PLZ.Settings.DropDown_NewButtonText = "";
            this.Lookup_PLZ.Trigger.Add(this.Lookup_PLZ_searchTrigger);
            // 
            // OKMaskSearch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.PanelContainer);
            this.Name = "OKMaskSearch";
            this.Size = new System.Drawing.Size(495, 910);
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelContainer)).EndInit();
            this.PanelContainer.ResumeLayout(false);
            this.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Kommunikation)).EndInit();
            this.Kommunikation.ResumeLayout(false);
            this.Kommunikation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LieferAnschrift)).EndInit();
            this.LieferAnschrift.ResumeLayout(false);
            this.LieferAnschrift.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Suche)).EndInit();
            this.Suche.ResumeLayout(false);
            this.Suche.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Stammdaten)).EndInit();
            this.Stammdaten.ResumeLayout(false);
            this.Stammdaten.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Info)).EndInit();
            this.Info.ResumeLayout(false);
            this.Info.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Konto)).EndInit();
            this.Konto.ResumeLayout(false);
            this.Konto.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Anrede)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Titel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_Land)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Lookup_PLZ)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
