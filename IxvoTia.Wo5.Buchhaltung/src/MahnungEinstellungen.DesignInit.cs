/*
 * Lays out the dunning settings form as three stacked header groups: the upper rich text editor, a
 * middle row with the Frist field, the Frist type combo box and the Aufschlag field, and the lower
 * rich text editor. The late binder registers the form's Load event as a trigger, and the
 * value-changed events of these controls as value providers.
 */
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Buchhaltung
{
	public partial class MahnungEinstellungen
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Binds the editors' RtfExt, Frist.Value, Aufschlag.ValueText and the combo box properties
		/// to the data by property name, so renaming any of these properties breaks the binding.
		/// </summary>
		private LateBinder lateBinder1;
		private OKHeaderGroupForMask HGrpTextblockUnten;
		private OKHeaderGroupForMask HGrpTextblockMitte;
		private OKRichTextEditorLight EditorTextblockUnten;
		private OKHeaderGroupForMask HGrpTextblockOben;
		private OKRichTextEditorLight EditorTextblockOben;
		private OKNumericUpDown Frist;
		private System.Windows.Forms.Label lblAufschlag;
		private System.Windows.Forms.Label lblFrist;
		private OKFormatBox Aufschlag;
		/// <summary>
		/// Its item list and its SelectedValue binding are set in OnShown, not here.
		/// </summary>
		private OKCombobox CbxApplyFristType;

		/// <summary>
		/// Aufschlag uses the euro currency format, and its tab order continues from Frist and the
		/// combo box.
		/// </summary>
		private void InitializeComponent()
		{
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess8 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
			this.EditorTextblockOben = new IxvoTia.Wo5.GUITools.OKRichTextEditorLight();
			this.EditorTextblockUnten = new IxvoTia.Wo5.GUITools.OKRichTextEditorLight();
			this.Frist = new IxvoTia.Wo5.GUITools.OKNumericUpDown();
			this.Aufschlag = new IxvoTia.Wo5.GUITools.OKFormatBox();
			this.CbxApplyFristType = new IxvoTia.Wo5.GUITools.OKCombobox();
			this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
			this.HGrpTextblockUnten = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
			this.HGrpTextblockMitte = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
			this.lblAufschlag = new System.Windows.Forms.Label();
			this.lblFrist = new System.Windows.Forms.Label();
			this.HGrpTextblockOben = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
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
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockUnten)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockUnten.Panel)).BeginInit();
			this.HGrpTextblockUnten.Panel.SuspendLayout();
			this.HGrpTextblockUnten.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockMitte)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockMitte.Panel)).BeginInit();
			this.HGrpTextblockMitte.Panel.SuspendLayout();
			this.HGrpTextblockMitte.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockOben)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockOben.Panel)).BeginInit();
			this.HGrpTextblockOben.Panel.SuspendLayout();
			this.HGrpTextblockOben.SuspendLayout();
			this.SuspendLayout();
			// 
			// OkNavigatorContent
			// 
			// 
			// OkNavigatorContent.Panel
			// 
			this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
			this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
			this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
			this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
			this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
			this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
			this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Logic;
			this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.TabNavigatorStack;
			this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.TabNavigatorStack;
			this.OkNavigatorContent.Size = new System.Drawing.Size(893, 643);
			this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
			this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
			// 
			// OkNavigatorControllerContent
			// 
			this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 643);
			this.OkNavigatorControllerContent.Size = new System.Drawing.Size(893, 0);
			// 
			// OkPanelContent
			// 
			this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.OkPanelContent.Controls.Add(this.HGrpTextblockOben);
			this.OkPanelContent.Controls.Add(this.HGrpTextblockMitte);
			this.OkPanelContent.Controls.Add(this.HGrpTextblockUnten);
			this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
			this.OkPanelContent.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelCustom1;
			this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
			// 
			// OkHeaderGroupMain
			// 
			// 
			// OkHeaderGroupMain.Panel
			// 
			this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
			this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
			this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
			this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
			this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
			this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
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
			this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
			this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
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
			// EditorTextblockOben
			// 
			this.EditorTextblockOben.BackColor = System.Drawing.Color.DarkGray;
			this.EditorTextblockOben.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EditorTextblockOben.Location = new System.Drawing.Point(15, 10);
			this.EditorTextblockOben.Name = "EditorTextblockOben";
			this.EditorTextblockOben.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans" +
    " Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
			this.EditorTextblockOben.RtfExt = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans" +
    " Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
			this.EditorTextblockOben.Size = new System.Drawing.Size(826, 209);
			this.EditorTextblockOben.TabIndex = 0;
			// 
			// EditorTextblockUnten
			// 
			this.EditorTextblockUnten.Dock = System.Windows.Forms.DockStyle.Fill;
			this.EditorTextblockUnten.Location = new System.Drawing.Point(15, 10);
			this.EditorTextblockUnten.Name = "EditorTextblockUnten";
			this.EditorTextblockUnten.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans" +
    " Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
			this.EditorTextblockUnten.RtfExt = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft Sans" +
    " Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
			this.EditorTextblockUnten.Size = new System.Drawing.Size(826, 205);
			this.EditorTextblockUnten.TabIndex = 0;
			// 
			// Frist
			// 
			this.Frist.AlwaysActive = false;
			this.Frist.Location = new System.Drawing.Point(120, 15);
			this.Frist.MarkTextOnEnter = true;
			this.Frist.MinimumSize = new System.Drawing.Size(20, 20);
			this.Frist.Name = "Frist";
			this.Frist.ProvidedInfo = "";
			this.Frist.Size = new System.Drawing.Size(94, 22);
			this.Frist.TabIndex = 0;
			this.Frist.TabOnEnterKey = true;
			this.Frist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// Aufschlag
			// 
			this.Aufschlag.Chars_Allowed = "";
			this.Aufschlag.Format = FormatTyp.Currency;
			this.Aufschlag.Location = new System.Drawing.Point(755, 15);
			this.Aufschlag.MarkTextOnEnter = true;
			this.Aufschlag.Name = "Aufschlag";
			this.Aufschlag.PersistedGlobalSettings = this.PersistedGlobalSettings;
			this.Aufschlag.ProvidedInfo = "";
			this.Aufschlag.Size = new System.Drawing.Size(94, 20);
			this.Aufschlag.TabIndex = 2;
			this.Aufschlag.TabOnEnterKey = true;
			this.Aufschlag.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Aufschlag.ValueText = 0;
			// 
			// CbxApplyFristType
			// 
			this.CbxApplyFristType.AlwaysActive = false;
			this.CbxApplyFristType.DropDownWidth = 228;
			this.CbxApplyFristType.FormattingEnabled = false;
			this.CbxApplyFristType.Location = new System.Drawing.Point(408, 15);
			this.CbxApplyFristType.MarkTextOnEnter = true;
			this.CbxApplyFristType.Name = "CbxApplyFristType";
			this.CbxApplyFristType.ProvidedInfo = "";
			this.CbxApplyFristType.ShowEditButton = false;
			this.CbxApplyFristType.Size = new System.Drawing.Size(245, 21);
			this.CbxApplyFristType.TabIndex = 1;
			this.CbxApplyFristType.TabOnEnterKey = true;
			this.CbxApplyFristType.Text = "okCombobox1";
			// 
			// lateBinder1
			// 
			guiEventAccess1.Event = "Load";
			guiEventAccess1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.TriggerAction;
			guiEventAccess1.Name = "MahnungEinstellungen.Load";
			guiEventAccess1.Owner = this;
			guiEventAccess2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess2.Name = "EditorTextblockOben.RtfExt.ValueChanged";
			guiEventAccess2.Owner = this.EditorTextblockOben;
			guiPropertyAccess1.Name = "EditorTextblockOben.RtfExt";
			guiPropertyAccess1.Owner = this.EditorTextblockOben;
			guiPropertyAccess1.Property = "RtfExt";
			guiEventAccess2.ParentPropertyAccess = guiPropertyAccess1;
			guiEventAccess3.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess3.Name = "EditorTextblockUnten.RtfExt.ValueChanged";
			guiEventAccess3.Owner = this.EditorTextblockUnten;
			guiPropertyAccess2.Name = "EditorTextblockUnten.RtfExt";
			guiPropertyAccess2.Owner = this.EditorTextblockUnten;
			guiPropertyAccess2.Property = "RtfExt";
			guiEventAccess3.ParentPropertyAccess = guiPropertyAccess2;
			guiEventAccess4.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess4.Name = "Frist.Value.ValueChanged";
			guiEventAccess4.Owner = this.Frist;
			guiPropertyAccess3.Name = "Frist.Value";
			guiPropertyAccess3.Owner = this.Frist;
			guiPropertyAccess3.Property = "Value";
			guiEventAccess4.ParentPropertyAccess = guiPropertyAccess3;
			guiEventAccess5.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess5.Name = "Aufschlag.ValueText.ValueChanged";
			guiEventAccess5.Owner = this.Aufschlag;
			guiPropertyAccess4.Name = "Aufschlag.ValueText";
			guiPropertyAccess4.Owner = this.Aufschlag;
			guiPropertyAccess4.Property = "ValueText";
			guiEventAccess5.ParentPropertyAccess = guiPropertyAccess4;
			guiEventAccess6.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess6.Name = "CbxApplyFristType.DisplayMember.ValueChanged";
			guiEventAccess6.Owner = this.CbxApplyFristType;
			guiPropertyAccess5.Name = "CbxApplyFristType.DisplayMember";
			guiPropertyAccess5.Owner = this.CbxApplyFristType;
			guiPropertyAccess5.Property = "DisplayMember";
			guiEventAccess6.ParentPropertyAccess = guiPropertyAccess5;
			guiEventAccess7.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess7.Name = "CbxApplyFristType.SelectedIndex.ValueChanged";
			guiEventAccess7.Owner = this.CbxApplyFristType;
			guiPropertyAccess6.Name = "CbxApplyFristType.SelectedIndex";
			guiPropertyAccess6.Owner = this.CbxApplyFristType;
			guiPropertyAccess6.Property = "SelectedIndex";
			guiEventAccess7.ParentPropertyAccess = guiPropertyAccess6;
			guiEventAccess8.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			guiEventAccess8.Name = "CbxApplyFristType.DataSource.ValueChanged";
			guiEventAccess8.Owner = this.CbxApplyFristType;
			guiPropertyAccess7.Name = "CbxApplyFristType.DataSource";
			guiPropertyAccess7.Owner = this.CbxApplyFristType;
			guiPropertyAccess7.Property = "DataSource";
			guiEventAccess8.ParentPropertyAccess = guiPropertyAccess7;
			this.lateBinder1.BindingEvents.Add(guiEventAccess1);
			this.lateBinder1.BindingEvents.Add(guiEventAccess2);
			this.lateBinder1.BindingEvents.Add(guiEventAccess3);
			this.lateBinder1.BindingEvents.Add(guiEventAccess4);
			this.lateBinder1.BindingEvents.Add(guiEventAccess5);
			this.lateBinder1.BindingEvents.Add(guiEventAccess6);
			this.lateBinder1.BindingEvents.Add(guiEventAccess7);
			this.lateBinder1.BindingEvents.Add(guiEventAccess8);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess1);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess2);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess3);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess4);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess5);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess6);
			this.lateBinder1.BindingProperties.Add(guiPropertyAccess7);
            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 395);
            this.lateBinder1.EditOnSelect = false;
            // 
            // HGrpTextblockUnten
            // 
            this.HGrpTextblockUnten.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.HGrpTextblockUnten.HeaderVisibleSecondary = false;
			this.HGrpTextblockUnten.Location = new System.Drawing.Point(15, 379);
			this.HGrpTextblockUnten.Name = "HGrpTextblockUnten";
			// 
			// HGrpTextblockUnten.Panel
			// 
			this.HGrpTextblockUnten.Panel.Controls.Add(this.EditorTextblockUnten);
			this.HGrpTextblockUnten.Panel.Padding = new System.Windows.Forms.Padding(15, 10, 20, 10);
			this.HGrpTextblockUnten.Size = new System.Drawing.Size(863, 251);
			this.HGrpTextblockUnten.TabIndex = 2;
			this.HGrpTextblockUnten.ValuesPrimary.Heading = "Textblock - unten";
			this.HGrpTextblockUnten.ValuesPrimary.Image = null;
			// 
			// HGrpTextblockMitte
			// 
			this.HGrpTextblockMitte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.HGrpTextblockMitte.HeaderVisibleSecondary = false;
			this.HGrpTextblockMitte.Location = new System.Drawing.Point(15, 284);
			this.HGrpTextblockMitte.Name = "HGrpTextblockMitte";
			// 
			// HGrpTextblockMitte.Panel
			// 
			this.HGrpTextblockMitte.Panel.Controls.Add(this.CbxApplyFristType);
			this.HGrpTextblockMitte.Panel.Controls.Add(this.Aufschlag);
			this.HGrpTextblockMitte.Panel.Controls.Add(this.Frist);
			this.HGrpTextblockMitte.Panel.Controls.Add(this.lblAufschlag);
			this.HGrpTextblockMitte.Panel.Controls.Add(this.lblFrist);
			this.HGrpTextblockMitte.Panel.Padding = new System.Windows.Forms.Padding(15, 15, 20, 15);
			this.HGrpTextblockMitte.Size = new System.Drawing.Size(863, 81);
			this.HGrpTextblockMitte.TabIndex = 1;
			this.HGrpTextblockMitte.ValuesPrimary.Heading = "Einstellungen für Mittelteil";
			this.HGrpTextblockMitte.ValuesPrimary.Image = null;
			// 
			// lblAufschlag
			// 
			this.lblAufschlag.BackColor = System.Drawing.Color.Transparent;
			this.lblAufschlag.Location = new System.Drawing.Point(649, 15);
			this.lblAufschlag.Name = "lblAufschlag";
			this.lblAufschlag.Size = new System.Drawing.Size(100, 20);
			this.lblAufschlag.TabIndex = 0;
			this.lblAufschlag.Text = "Aufschlag:";
			this.lblAufschlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFrist
			// 
			this.lblFrist.BackColor = System.Drawing.Color.Transparent;
			this.lblFrist.Location = new System.Drawing.Point(11, 15);
			this.lblFrist.Name = "lblFrist";
			this.lblFrist.Size = new System.Drawing.Size(103, 19);
			this.lblFrist.TabIndex = 0;
			this.lblFrist.Text = "Frist in Tagen:";
			this.lblFrist.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// HGrpTextblockOben
			// 
			this.HGrpTextblockOben.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.HGrpTextblockOben.HeaderVisibleSecondary = false;
			this.HGrpTextblockOben.Location = new System.Drawing.Point(15, 15);
			this.HGrpTextblockOben.Name = "HGrpTextblockOben";
			// 
			// HGrpTextblockOben.Panel
			// 
			this.HGrpTextblockOben.Panel.Controls.Add(this.EditorTextblockOben);
			this.HGrpTextblockOben.Panel.Padding = new System.Windows.Forms.Padding(15, 10, 20, 10);
			this.HGrpTextblockOben.Size = new System.Drawing.Size(863, 255);
			this.HGrpTextblockOben.TabIndex = 0;
			this.HGrpTextblockOben.ValuesPrimary.Heading = "Textblock - oben";
			this.HGrpTextblockOben.ValuesPrimary.Image = null;
			// 
			// MahnungEinstellungen
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.CreateTabPagesMenu = false;
			this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.Mix;
			this.Name = "MahnungEinstellungen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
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
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockUnten.Panel)).EndInit();
			this.HGrpTextblockUnten.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockUnten)).EndInit();
			this.HGrpTextblockUnten.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockMitte.Panel)).EndInit();
			this.HGrpTextblockMitte.Panel.ResumeLayout(false);
			this.HGrpTextblockMitte.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockMitte)).EndInit();
			this.HGrpTextblockMitte.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockOben.Panel)).EndInit();
			this.HGrpTextblockOben.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.HGrpTextblockOben)).EndInit();
			this.HGrpTextblockOben.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
