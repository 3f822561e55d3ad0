/*
 * Edits an article combination: a header with number and description, and a grid of component
 * articles held in the detail table TArtikelSetDetail. The four plugin attributes open the window
 * in different modes, and ConfigIdP selects among them: new from template, new as copy, edit, or
 * the presets ("Grundeinstellung") that seed new combinations. HandleConfigIdPsOnInitialization
 * maps the mode to a working data set kind and loads it with CreatedBusinessLogic. The overrides
 * GetTemplateCondition, GetDataSet, GetNewMainRow and RowsAsTemplateRows adjust the template
 * lookup, the type check, new main rows and copied detail rows, and ArtikelTypeID ties them to
 * type value 5 for combinations and 6 for the preset row. On close, OnValidateOnExit checks the
 * required input and duplicate numbers, and OnSaveOnExit writes the changes and reports the key
 * through the callback. The grid layouts are saved as a memento, and on load the stored user
 * layout is merged with an optional static file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;

using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using static IxvoTia.OfficeKit.UserAccessRights;




namespace IxvoTia.Wo5.Artikel
{
   /// <summary>
   /// Die Definition einer Artikelkombination.
   /// </summary>
   [MenuListedPluginExt("KIT",
    "ArtikelKombinationDiskret",
    "NeuVonTemplate+Artikelkombination",
    "Artikelkombination", "Neu",
    "Erstellen Sie eine neue Artikelkombination.",
    "#E2C10E",
    MenuCategorys.Artikel,
    "Artikelkombination (neu)", "KIT3.0001", StandardScopes.Artikelverwaltung,
    IxvoTia.OfficeKit.UserAccessRights.Right.Write, "", false)]
   [GUIPlugin("KIT",
    "ArtikelKombinationDiskret",
    "NeuAlsKopie+Artikelkombination",
    "Artikelkombination", "Neu als Kopie",
    "Erstellen Sie eine neue Artikelkombination als Kopie einer bestehenden.",
    "#E2C10E")]
   [GUIPlugin("KIT",
    "ArtikelKombinationDiskret",
   "Bearbeiten+Artikelkombination",
   "Artikelkombination", "bearbeiten",
    "Bearbeiten Sie diese Artikelkombination.",
    "#E2C10E")]
   [MenuListedPluginExt("KIT",
    "ArtikelKombinationDiskret",
    "Grundeinstellung+Artikelkombination",
    "Artikelkombination", "Voreinstellungen",
    "Verändern Sie die Voreinstellungen für neue Artikelkombinationen.",
    "#270EE2",
    MenuCategorys.Grundeinstellungen,
    "Artikelkombination (Voreinstellungen)", "KIT6.0003", StandardScopes.Artikelverwaltung,
    IxvoTia.OfficeKit.UserAccessRights.Right.Administrator, "", false)]
   public sealed class ArtikelKombinationDiskret : Wo5MaskOnlyInputWindow
   {
      /// <summary>
      /// Height of the one-pixel border edge under the grid. Unlike the instance values below it is
      /// not DPI-scaled, and AdjustLayout adds it when it computes the Y position of
      /// ArtikelBezeichnung.
      /// </summary>
      private const int BE_B_DGVArtikel_Height = 1;

      /// <summary>
      /// Created in CustomSettings from the plugin color. The same instance is handed to
      /// artikelGridHelper and the styled controls, and Dispose disposes it.
      /// </summary>
      private PluginColorStyle PCS;
      /// <summary>
      /// Read by HandleConfigIdPsOnInitialization to load the data set and by OnValidateOnExit to
      /// leave the record out of the edit-mode duplicate query.
      /// </summary>
      private TypedTableTypedKey<TArtikel, int> CtorID;
      /// <summary>
      /// Optional. When set, it receives the key of the first main row after a close that was not
      /// cancelled.
      /// </summary>
      private CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelKombinationID_Callback;
      private Dictionary<string, string> CtorPresets;      

      /// <summary>
      /// Only the file name of the static memento. StaticConfigPath combines it with the
      /// installation path and the assembly storage folder.
      /// </summary>
      private const string _StaticConfigName = "ArtikelKombinationDiskret.Static.mem";

      /// <summary>
      /// Layout values in pixels, given for 96 DPI. AdjustConstsToDpi rescales them in place, so
      /// after a DPI change they hold the scaled values and no longer the designer numbers.
      /// </summary>
      private int PanelKopf_Height = 157;
      private int PanelButtons_Height = 113;
      private int DGVArtikel_Height = 236;
      private int DIV_DGVArtikel_To_ArtikelBezeichnung = 17;
      /// <summary>
      /// Scaled with the horizontal factor, but AdjustLayout overwrites it with the width of the
      /// content panel each time it runs.
      /// </summary>
      private int Arbeitsbereich_Width = 905;
      /// <summary>
      /// The DPI that the layout values above currently correspond to. It starts at 96 to match the
      /// unscaled designer values.
      /// </summary>
      SizeF ConstsAtDpi = new SizeF(96, 96);

      /// <summary>
      /// Backing cache for DGVArtikel_DefaultRows. It stays null until the first query that finds a
      /// SELECT text.
      /// </summary>
      private DataRow[] _DGVArtikel_DefaultRows = null;

      /// <summary>
      /// Builds the entries of the ArtikelSearch context menu in CreateArtikelSearchMenuItems.
      /// </summary>
      private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
      private IContainer components;
      private OKPanel PanelButtons;
      private OKButton ArtikelDown;
      private OKButton ArtikelUp;
      private OKButton ArtikelLoeschen;
      private OKPanel PanelKopf;
      private Label NummerLbl;
      private OKTextboxLight Nummer;
      private Label BezeichnungLbl;
      private OKTextboxLight Bezeichnung;
      private OKGrid DGVArtikel;
      private OKTextboxLight ArtikelBezeichnung;
      private OKCommand CmdSearchArtikel;
      private OKCommand CmdDeleteArtikel;
      private OKCommand CmdArtikelUp;
      private OKCommand CmdArtikelDown;
      private LateBinder lateBinder1;
      private OKBorderEdge BE_B_DGVArtikel;
      private ArtikelGridHelper artikelGridHelper;
      private OKGridRowSorting okGridRowSorting;
      private GroupBox GrArtikelOptions;
      private OKCombobox CbxPreisgruppe;
      private OKRadioButton RbPreisAusPreisgruppe;
      private OKRadioButton RbKeinePreisvorgabe;
      private OKRichTextBox Info;
      private Label ArtikelVerschiebenLbl;
      private Label ArtikelSearchLbl;
      private OKBorderEdge BE_ButtonBar_B;
      private OKBorderEdge BE_ButtonBar_T;
      private OKCommand CmdSearchArtikelkombination;
      private OKSplitButton ArtikelSearch;
      private OKCommand CmdResetConfig;
      private OwnedSearchDefinitionExtender ownedSearchDefinitionExtender1;

      /// <summary>
      /// Passt die Werte der Konstanten an einen aktuellen Bildschirmmodus an.
      /// </summary>
      /// <returns></returns>
      bool AdjustConstsToDpi()
      {
         // Tells ScaleControl whether this call rescaled the constants.
         bool ret;

         // Scaling happens only when the DPI differs from the DPI the constants were last adapted
         // to. Repeated ScaleControl calls at the same DPI therefore do not multiply the constants
         // again. Example: at 144 DPI the factor is 1.5, so PanelKopf_Height 157 becomes
         // Math.Round(235.5) = 236.
         if(ConstsAtDpi.Equals(this.CurrentAutoScaleDimensions))
            ret = false;
         else
         {
            this.PanelKopf_Height = (int)Math.Round(this.PanelKopf_Height * this.AutoScaleFactor.Height);
            this.PanelButtons_Height = (int)Math.Round(this.PanelButtons_Height * this.AutoScaleFactor.Height);
            this.DGVArtikel_Height = (int)Math.Round(this.DGVArtikel_Height * this.AutoScaleFactor.Height);
            this.DIV_DGVArtikel_To_ArtikelBezeichnung = (int)Math.Round(this.DIV_DGVArtikel_To_ArtikelBezeichnung * this.AutoScaleFactor.Height);
            // The width uses the horizontal factor and the heights use the vertical one, so a
            // screen with different DPI per axis scales each direction on its own.
            this.Arbeitsbereich_Width = (int)Math.Round(this.Arbeitsbereich_Width * this.AutoScaleFactor.Width);
            // The current DPI is recorded so the next call compares against it rather than against
            // 96.
            ConstsAtDpi = this.CurrentAutoScaleDimensions;
            // Returning true lets ScaleControl pass the same factor on to the base class, which
            // scales the control bounds.
            ret = true;
         }

         return ret;
      }

      // Nur diese Methode muß überschrieben werden if Adaption of Consts is thinkable.
      protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
      {
         // base.ScaleControl runs only when the constants were adapted, which keeps control bounds
         // and the constants on the same scale.
         if(this.AdjustConstsToDpi())
            base.ScaleControl(factor, specified);
      }

      #region ------ Construktion ------

      /// <summary>
      /// Parameterless constructor that every other constructor reaches through this(). It builds
      /// the controls and the mode-independent setup. The key, the callback and the presets are
      /// stored afterwards by the chaining constructor.
      /// </summary>
      public ArtikelKombinationDiskret()
      {
         // Layout is suspended until the DPI settings below are applied, so the designer sizes are
         // not laid out at the wrong scale first.
         this.SuspendLayout();

         // InitializeComponent sets AutoScaleMode to Inherit. The two assignments below replace
         // that with DPI scaling against 96 DPI.
         InitializeComponent();
         // Die explizite Zuweisung ist wichtig sonst wird der designerseitig entscheidende Wert
         // ohne serialisierung gespeichert.
         AutoScaleDimensions = new SizeF(96, 96);
         AutoScaleMode = AutoScaleMode.Dpi;

         this.ResumeLayout(false);

         SetLableForeColors();

         // Editable master layout for the grid. Deleting rows is switched on right after and
         // switched off again in preset mode by HandleConfigIdPsOnInitialization.
         this.SetGridLayout(DGVArtikel, Wo5MainWindow.GridAppearance.MasterEditable_NoAutomticLayout);
         DGVArtikel.AllowUserToDeleteRows = true;

         // Preisgruppe
         CbxPreisgruppe.DataSource = EnumProperties<TArtikelPreisGruppe_FixedChoice.ID>.GetAll();
         CbxPreisgruppe.DisplayMember = "Display";
         CbxPreisgruppe.ValueMember = "Integer";
         // The drop-down takes the box width, replacing the designer value 252.
         CbxPreisgruppe.DropDownWidth = this.CbxPreisgruppe.Width;

         this.ArtikelSearch.GotFocus += new EventHandler(this.ArtikelSearch_GotFocus);

         // Fills the read-only Info box with the price explanation, built as RTF.
         CreateInfoText();

         GUIHelpers.SetInputControlInfoStyle(this.ArtikelBezeichnung, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

         // Tabbing out of the multiline description moves straight into the article grid.
         this.Bezeichnung.NextTabControl = DGVArtikel;

         // wir erstrecken uns auf 50 Zeichen, denn dort greift die Flächendefinition default length 20
         this.Nummer.MaxLength = 50;
      }


      /// <summary>
      /// Öffnet ein neues Fenster im Unkonfigurierten Status.
      /// </summary>
      /// <param name="NewArtikelKombinationID_Callback">Empfängt die ID der gespeicherten Artikelkombination.</param>
      public ArtikelKombinationDiskret(CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelKombinationID_Callback)
         : this(null, NewArtikelKombinationID_Callback)
      { }


      /// <summary>
      /// Öffnet ein neues Fenster zur Bearbeitung einer Artikelkombination.
      /// </summary>
      /// <param name="ExistingID">Die ID der bestehenden Artikelkombination.</param>
      public ArtikelKombinationDiskret(TypedTableTypedKey<TArtikel, int> ExistingID)
         : this(ExistingID, null)
      { }

      /// <summary>
      /// Öffnet ein neues Fenster zur Bearbeitung einer Artikelkombination und entscheidet
      /// solange keine ExistinID uebergegeben wird, ob zur Erstellung einer neuen.
      /// </summary>
      public ArtikelKombinationDiskret(TypedTableTypedKey<TArtikel, int> TemplateID, CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelKombinationID_Callback)
         : this(TemplateID, NewArtikelKombinationID_Callback, null)
      { }

      /// <summary>
      /// Every other constructor ends here. this() runs first, so these fields are set after
      /// InitializeComponent. TemplateID serves as template, copy source or existing key depending
      /// on ConfigIdP, and Presets is only stored.
      /// </summary>
      public ArtikelKombinationDiskret(TypedTableTypedKey<TArtikel, int> TemplateID,
                            CallbackMessages<TypedTableTypedKey<TArtikel, int>> NewArtikelKombinationID_Callback,
                            Dictionary<string, string> Presets)
         : this()
      {
         CtorID = TemplateID;
         this.NewArtikelKombinationID_Callback = NewArtikelKombinationID_Callback;
         this.CtorPresets = Presets;
      }

      #endregion ------ Construktion ------

      #region ------ Tabindex section ------

      /// <summary>
      /// Only the OK and Cancel buttons of the button bar take part in navigation, with OK first in
      /// tab order.
      /// </summary>
      protected override void InitializeNavigation()
      {
         // Both branches are identical, so navigation is the same in every mode.
         if(this.ConfigIdP == "Grundeinstellung")
         {
            this.InitializeNavigation(this.OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });

            this.OkButtonOK.TabIndex = 0;
            this.OkButtonCancel.TabIndex = 1;
         }
         else
         {
         
            this.InitializeNavigation(this.OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });

            this.OkButtonOK.TabIndex = 0;
            this.OkButtonCancel.TabIndex = 1;
         }
      }

      #endregion ------ Tabindex section ------



      #region ------ CustomSettings ------
      protected override void CustomSettings()
      {
         base.CustomSettings();

         // One PluginColorStyle is built from PluginColor and shared by the grid helper and every
         // control styled below, so they all use the same colors.
         this.PCS = new PluginColorStyle(this.PluginColor);

         this.artikelGridHelper.PCS = this.PCS;

         // The grid, the info box, the combo box and the three text boxes go through StyleHelper,
         // while the split button applies the style through its own ActiveStyle method.
         StyleHelper.ActiveStyle(this.DGVArtikel, this.PCS);
         this.ArtikelSearch.ActiveStyle(this.PCS);
         StyleHelper.ActiveStyle(this.Info, this.PCS);
         StyleHelper.ActiveStyle(this.CbxPreisgruppe, this.PCS);
         StyleHelper.ActiveStyle(this.Nummer, this.PCS);
         StyleHelper.ActiveStyle(this.Bezeichnung, this.PCS);
         StyleHelper.ActiveStyle(this.ArtikelBezeichnung, this.PCS);

         // The header and content panels get a solid detail-form background, replacing the
         // Gainsboro colors that the designer gives the content panel.
         this.PanelKopf.StateCommon.ColorStyle = PaletteColorStyle.Solid;
         this.PanelKopf.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
         this.OkPanelContent.StateCommon.ColorStyle = PaletteColorStyle.Solid;
         this.OkPanelContent.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
      }

      /// <summary>
      /// Extends the actions menu after the base class has added its items.
      /// </summary>
      protected override void AfterLastAktionenItem()
      {
         base.AfterLastAktionenItem();

         // A separator first, then the layout reset entry. The entry calls CmdResetConfig_Execute
         // directly instead of going through the CmdResetConfig command.
         this.AktionenMenu.DropDownItems.Add(base.CreateMenuSeparator("DefaultSep"));

         ToolStripMenuItem tsmi = new ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null, new EventHandler(this.CmdResetConfig_Execute));

         this.AktionenMenu.DropDownItems.Add(tsmi);
      }


      #endregion ------ CustomSettings ------

      #region ------ Layout ------
      /// <summary>
      /// The base layout runs first, then AdjustLayout places the panels and the grid from the
      /// layout values.
      /// </summary>
      protected override void CustomLayout()
      {
         base.CustomLayout();            
         this.AdjustLayout();
      }

      /// <summary>
      /// The four description labels share one foreground color from Wo5Colors.
      /// </summary>
      private void SetLableForeColors()
      {
         BezeichnungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
         NummerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
         ArtikelSearchLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
         ArtikelVerschiebenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
      }

      #endregion ------ Layout ------

      #region ------ Colors ------
      /// <summary>
      /// Gives the same four labels one background color from Wo5Colors.
      /// </summary>
      private void SetLableBackColors()
      {
         BezeichnungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
         NummerLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
         ArtikelSearchLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
         ArtikelVerschiebenLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
      }

      #endregion ------ Colors ------

      /// <summary>
      /// Abholung in OnLoad kommt zu sp#t !!
      /// </summary>
      /// <param name="e"></param>
      protected override void OnShown(EventArgs e)
      {
         // Focus goes to Nummer before the handlers below are attached, so this focus change
         // triggers none of them. Later, leaving Nummer refreshes the edit-mode subtitle through
         // CustomPluginTitle.
         this.FocusFirstNeededControl(string.Empty);

         // The handlers are attached only after the form is shown, so loading data into the fields
         // does not mark the form dirty. IsDirty is reset just below for the same reason.
         this.Nummer.LostFocus += new EventHandler(this.CustomPluginTitle);

         // From here on, editing the number, the description or a grid cell calls SetIsDirty.
         this.Nummer.TextChanged += new EventHandler(base.SetIsDirty);
         this.Bezeichnung.TextChanged += new EventHandler(base.SetIsDirty);
         // CurrentCellDirtyStateChanged fires as soon as a cell edit starts changing the value, so
         // the form is marked dirty before the edit is committed.
         this.DGVArtikel.CurrentCellDirtyStateChanged += new EventHandler(base.SetIsDirty);

         // This reset must follow the handler registration and the data loading, otherwise the
         // window would ask about unsaved changes without any edit.
         base.IsDirty = false;

         base.OnShown(e);
         // Adding rows is switched on here in every mode except the presets. This also covers
         // Mono, where HandleConfigIdPsOnInitialization switched it off before binding.
         this.DGVArtikel.AllowUserToAddRows = this.ConfigIdP != "Grundeinstellung";
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);

         // Sets the subtitle once from the loaded number. Later updates come from the LostFocus
         // handler on Nummer.
         this.CustomPluginTitle(null, EventArgs.Empty);

         // The grid must be bound to an OKBindingSource by now; with any other data source the
         // cast throws. The Typ column is then looked up in the table behind that source.
         OKBindingSource okBindingSource = (OKBindingSource)this.DGVArtikel.DataSource;
         // Looking the column up by name gives its actual name for the filter. With a column named
         // Typ the filter reads NOT([Typ] IN(8,7)).
         DataColumn typColumn = DataColumnParser.FindColumn("Typ", DataTableInBindingSourceTools.GetAttachedDataTable(okBindingSource));
         // Items of types 7 and 8 are kept out of the article search for this grid.
         this.artikelGridHelper.ExtraTypeFilter = string.Format("NOT([{0}] IN({1},{2}))",
            typColumn.ColumnName,
            8,
            7
            );
         // Die Stückliste zeigt ihre Zeilen in der Reihenfolge ihrer Sortierspalte, die „aufwärts“/„abwärts“ tauschen.
         okBindingSource.Sort = this.okGridRowSorting.SortingColumnName;

         // The stored state is applied after base.OnLoad, because the grid needs its data source
         // bound before its state can be set.
         this.GetStoredState();

         // Spaltenbreiten müssen neu verteilt werden wenn Design/Benutzer-Einstellungen
         // Spalten mit allocatable width ausblenden.
         this.artikelGridHelper.ForceColumnStyleCalculation();
      }

      protected override void HandleConfigIdPsOnInitialization()
      {
         base.HandleConfigIdPsOnInitialization();
         // Any ConfigIdP that no case below matches, such as a print mode, keeps Empty.
         Wo5MaskOnlyInputWindow.WorkingDataSetType DataSetMode = WorkingDataSetType.Empty;

         switch(this.ConfigIdP)
         {
            case "NeuAlsKopie":
               {
                  // Copy mode builds a new record from the record given by CtorID.
                  DataSetMode = WorkingDataSetType.BasedOnExisting;
                  break;
               }

            case "NeuVonTemplate":
               {
                  // Template mode starts from the preset row that GetTemplateCondition finds. Its
                  // type is overwritten at the end of this method.
                  DataSetMode = WorkingDataSetType.BasedOnTemplate;
                  break;
               }

            case "Bearbeiten":
               {
                  // Edit mode loads the record given by CtorID itself. GetDataSet then checks that
                  // its stored type fits this window.
                  DataSetMode = WorkingDataSetType.Existing;
                  break;
               }

            case "Grundeinstellung":
               {
                  // Preset mode edits the type-6 preset row. The grid is reduced to its single
                  // default detail row, so adding, deleting, the delete button and the helper's
                  // extra menus are all switched off.
                  DataSetMode = WorkingDataSetType.Default;
                  this.ArtikelLoeschen.Enabled = false;
                  this.DGVArtikel.AllowUserToAddRows = false;
                  this.DGVArtikel.AllowUserToDeleteRows = false;
                  // In the format, {0} is a line break, {1} the grid name and {2} the word im, so
                  // the text ends with "bei jeder neuen Zeile im Artikelkombinationsgrid als
                  // Voreinstellung verwendet."
                  this.DGVArtikel.InfoGrid =
                     string.Format("Voreinstellungen für neue Datenzeilen im:{0}- {1} -{0}{0}" +
                     "Die Einstellungen, die Sie in dieser Tabellenzeile vornehmen werden{0}" +
                     "bei jeder neuen Zeile {2} {1} als Voreinstellung verwendet.",
                     Environment.NewLine,
                     "Artikelkombinationsgrid",
                     "im"
                     );
                  // The helper runs in its standard call mode for the preset row.
                  this.artikelGridHelper.CallMode = ArtikelGridHelper.CallModes.Standard;
                  this.artikelGridHelper.ArtikelExtrasMenuEnabled = false;
                  this.artikelGridHelper.ArtikelPositionsnummernMenuEnabled = false;
                  break;
               }

            case "VonSichSelbst":
               {
                  // This mode always throws, so any window opened with it fails during
                  // initialization.
                  throw new InvalidOperationException("ConfigIdPraefix.VonSichSelbst ist nicht implementiert!");
               }
         }

         // The format and the custom ID "Allgemein" are set before CreatedBusinessLogic below,
         // which receives them through the base class.
         this.BLidFormat = "{0}.{1}.{5}";
         this.CostumBLId = "Allgemein";

         // CtorID is the template, the source or the existing record depending on the mode, and it
         // is null for an unconfigured new window.
         // Mono: steht die Stückliste beim Binden mit ihrer Neuzeile da, setzt das Raster die aktuelle Zelle hinein und legt
         // eine Zeile an (BindingSource.AddNew); die geladenen Positionen zeigte es dann nicht. Die Neuzeile kommt in OnShown.
         if(Type.GetType("Mono.Runtime") != null)
            this.DGVArtikel.AllowUserToAddRows = false;
         // Loads the data set for CtorID in the chosen mode and passes lateBinder1, whose designer
         // setup lists Nummer.Text, Bezeichnung.Text, DGVArtikel.DataSource and
         // DGVArtikel.AllowUserToAddRows.
         this.WorkingDataSet = this.CreatedBusinessLogic<TArtikel>(this.CtorID, DataSetMode, typeof(BusinessClassBase), this.lateBinder1);

         // Die Voreinstellungen zeigen in der Stückliste genau eine Zeile, die Vorgabe jeder neuen Zeile (das Raster legt hier
         // keine an): fehlt sie, kommt sie hier dazu.
         if(DataSetMode == WorkingDataSetType.Default && this.WorkingDataSet.Tables["TArtikelSetDetail"].Rows.Count == 0)
         {
            // The row is linked to the first main row before it is added, so it carries that row's
            // key as its parent.
            DataRow Vorgabe = this.WorkingDataSet.Tables["TArtikelSetDetail"].NewRow();
            Vorgabe.SetParentRow(this.WorkingDataSet.Tables[0].Rows[0]);
            // sichtbar und mit der Art neuer Zeilen, sonst blendet der Filter des Rasters sie aus
            Vorgabe[DataColumnParser.FindColumn("Sichtbar", Vorgabe.Table)] = true;
            Vorgabe[DataColumnParser.FindColumn("Typ", Vorgabe.Table)] = (int)this.artikelGridHelper.StandardVorgangDetailTyp;
            // As an added row it makes HasChanges true, so confirming the presets with OK writes
            // this row even when nothing else was edited.
            this.WorkingDataSet.Tables["TArtikelSetDetail"].Rows.Add(Vorgabe);
         }

         if(DataSetMode == WorkingDataSetType.BasedOnTemplate)
         {
            // A template row carries the preset type. It is overwritten with the working type (5
            // outside preset mode) right after loading, so the template does not stay marked as a
            // preset.
            this.WorkingDataSet.Tables[0].Rows[0][new TArtikelTyp_FixedChoice().PrimaryKey] = this.ArtikelTypeID;
         }
      }

      // Die Zeile der Stückliste in den Voreinstellungen ist die Vorgabe neuer Zeilen (DGVArtikel_DefaultRows), keine Position:
      // eine neue Artikelkombination übernimmt sie nicht (eine Kopie dagegen ihre Positionen).
      protected override bool RowsAsTemplateRows(DataTable ChildTable, DataRelation ParentRelation)
      {
         // Example: in NeuVonTemplate the table TArtikelSetDetail gives false, so the new
         // combination starts with an empty list. In NeuAlsKopie, and for any other child table,
         // the base class decides.
         return !(this.ConfigIdP == "NeuVonTemplate" && ChildTable.TableName == "TArtikelSetDetail") && base.RowsAsTemplateRows(ChildTable, ParentRelation);
      }

      protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
      {
         SqlConditionObject<bool> ret;

         // Builds TableType.Name.ArtikelTyp_FixedChoiceID = literal. In preset mode the literal is
         // 6 + 0, in any other mode 5 + 1, so both look for the type-6 preset row.
         ret = new EQUAL<int>(
            new FULLYQUALIFIEDFIELD<int>(TableType.Name,
            Col_ArtikelTyp_FixedChoiceID_ColumnName),
            new LITERAL<int>(this.ArtikelTypeID + (this.ConfigIdP == "Grundeinstellung" ? 0 : +1)));

         return ret;
      }

      protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
      {
         // Durch die statischen Tabellen bzw. ConfigIDs ohne primärkey kann es vorkommen
         // das die jetzt gesetzte ConfigId nicht dem geladenen Datensatz entspricht,
         // was auf jeden Fall vermieden werden sollte.  

         FastSerializableDataSet ret = base.GetDataSet(Condition);

         // Used only for its table name and its primary key column name.
         TArtikelTyp_FixedChoice ArtikelTyp = new TArtikelTyp_FixedChoice();

         // An empty result skips the type check, so a new record with no loaded row never throws
         // here.
         if( ret.Tables[0].Rows.Count == 0)
            return ret;

         // ErrorOccurred ends up true only when the types match, so the exception below fires on a
         // mismatch and also when no child relation of the type table points to the main table.
         bool ErrorOccurred = false;
         // The type table is looked up by ArtikelTyp.Name, so the loaded data set must contain it.
         // Only the relation whose child is the main table is checked, against the type of the
         // first main row.
         foreach(DataRelation relation in ret.Tables[ArtikelTyp.Name].ChildRelations)
         {
            if(relation.ChildTable == ret.Tables[0])
            {
               // The stored type is compared after (x + 1) / 2, so the base type and its value
               // minus one fall into the same pair. With ArtikelTypeID 5 in edit mode, stored
               // values 5 and 6 both give 3. A definition window (type 6) therefore accepts rows
               // of type 5 or 6, and a row of type 4 gives 2 and throws.
               ErrorOccurred = ((int)relation.ChildTable.Rows[0][ArtikelTyp.PrimaryKey] + 1)/2 ==
                                       (this.ArtikelTypeID + 1)/2;
               break;
            }
         }
         if(ErrorOccurred == false)
         {
            throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im Artikeltyp!");
         }

         return ret;
      }

      protected override DataRow GetNewMainRow(DataTable MainTable)
      {
         // The base class creates the row; only the type column is set here.
         DataRow row = base.GetNewMainRow(MainTable);
         // The type of this form's mode: 6 in preset mode (the template), 5 otherwise.
         row[Col_ArtikelTyp_FixedChoiceID_ColumnName] = this.ArtikelTypeID;

         return row;
      }

      /// <summary>
      /// Dieser statische Text enthält den Namen der Spalte mit dem Artikeltyp1.
      /// </summary>
      private static readonly string Col_ArtikelTyp_FixedChoiceID_ColumnName = "ArtikelTyp_FixedChoiceID";

      /// <summary>
      /// Bestimmt den Wert den das Feld Artikeltyp haben muß für den richtigen 
      /// Typ bzgl. dieser Definitionsmaske.
      /// Falls der spätere ArtikelTyp nicht dadurch bestimmt ist wird eine InvalidOperationException
      /// geworfen.
      /// </summary>

      private int ArtikelTypeID
      {
         get
         {
            // Only the Artikelkombination ConfigIdF is supported. Any other value throws, and so
            // do GetTemplateCondition, GetNewMainRow and GetDataSet, because they read this
            // property.
            if(this.ConfigIdF == "Artikelkombination")
            {
               // Preset mode ("Grundeinstellung") gives 6, every other mode gives 5.
               // GetTemplateCondition adds 1 outside preset mode, so the preset row is searched
               // with 6 in every mode; GetNewMainRow writes a new combination with 5 and the preset
               // row with 6.
               return 6 + (this.ConfigIdP == "Grundeinstellung" ? 0 : -1);
            }
            else
               throw new InvalidOperationException("Dieser Artikelset-Typ wird nicht unterstützt!");
         }
      }

      private void GetStoredState()
      {
         switch(this.ConfigIdP)
         {
            case "Print":
            case "PrintAsPDF":
            case "SendAsEMail":
               {
                  return;
               }
         }
         // Print, PDF and e-mail modes neither load nor save grid layouts.
         ArtikelKombinationDiskretState state = this.GetStoredState(null) as ArtikelKombinationDiskretState;
         // Null when neither a user state nor a static state exists, or when the stored object has
         // another type. The designer layout then stays in place.
         if(state != null)
         {
            this.AttachState(state);
         }
      }

      private void AttachState(ArtikelKombinationDiskretState State)
      {
         // Either part may be null when it was missing from the stored data. It is passed on to
         // the grid or to the helper as it is.
         this.DGVArtikel.SetState(State.PositionenGridState);
         this.artikelGridHelper.SetState(State.ArtikelHelperState);

         // Spaltenbreiten müssen neu verteilt werden wenn user Einstellungen
         // Spalten mit allocatable width ausblenden.
         this.artikelGridHelper.ForceColumnStyleCalculation();
      }

      #region Current/GridState management


      /// <summary>
      /// Layout memento of this window: the grid state and the article grid helper state, each
      /// optional. It is written behind a bit mask, so missing members take no space in the stream.
      /// </summary>
      private sealed class ArtikelKombinationDiskretState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable
      {

         // Kopie der Detailwerte

         internal Memento PositionenGridState;
         /// <summary>
         /// Holds the static and the user parts of the helper layout. MergeStaticWithUserState
         /// combines the two on load.
         /// </summary>
         internal Memento ArtikelHelperState;


         // Flags zur Optimierten Serialisierung


         private const int HasPositionenGridState = 1 << 0;
         /// <summary>
         /// Bit values 1 and 2 of the flag word. The BitVector32 indexer with such a mask reads or
         /// sets that single bit.
         /// </summary>
         private const int HasArtikelHelperState = 1 << 1;

         // Konstruktoren

         public ArtikelKombinationDiskretState() : base()
         {
            // Hier ist nichts zu tun
         }

         #region Base overrides

         /// <summary>
         /// Ties the memento to this window type.
         /// </summary>
         public override Type MementoOwnerType
         {
            get
            {
               return typeof(ArtikelKombinationDiskret);
            }
         }

         #endregion Base overrides

         #region Serialization / Deserialization

         private BitVector32 GetSerializationContext()
         {
            // Each bit marks a non-null member. Deserialization reads members only for set bits,
            // so the order of writes must match the order of reads.
            return new BitVector32()
            {
               [HasPositionenGridState] = this.PositionenGridState != null,
               [HasArtikelHelperState] = this.ArtikelHelperState != null
            };
         }

         /// <summary>
         /// Example: with only the grid state present, the flag word is 1 and one object follows.
         /// With both present it is 3 and two objects follow, grid state first.
         /// </summary>
         public void SerializeOwnedData(SimmoTech.Utils.Serialization.SerializationWriter writer, object context)
         {
            BitVector32 sc = this.GetSerializationContext();
            writer.WriteOptimized(sc);
            if(sc[HasPositionenGridState])
               writer.WriteObject(this.PositionenGridState);
            if(sc[HasArtikelHelperState])
               writer.WriteObject(this.ArtikelHelperState);
         }

         public void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
         {
            // The bits must be read in the same order SerializeOwnedData wrote them.
            BitVector32 sc = reader.ReadOptimizedBitVector32();
            // A member whose bit is clear stays null, as the constructor leaves it.
            if(sc[HasPositionenGridState])
               this.PositionenGridState = reader.ReadObject() as Memento;
            if(sc[HasArtikelHelperState])
               this.ArtikelHelperState = reader.ReadObject() as Memento;
         }


         #endregion Serialization / Deserialization

         #region ISerializationData implementation

         /// <summary>
         /// Yields only the members that are not null, the same ones SerializeOwnedData writes.
         /// </summary>
         public override IEnumerable<NestedDataGetter> GetNestedData()
         {
            if(this.PositionenGridState != null)
               yield return new NestedDataGetter(() => PositionenGridState);
            if(this.ArtikelHelperState != null)
               yield return new NestedDataGetter(() => ArtikelHelperState);
         }

         #endregion ISerializationData implementation

      }

      #endregion Current/GridState management

      protected override IMemento GetStoredState(string NameFormat)
      {
         // Stays null in print, PDF and e-mail modes, so in those modes only the static file can
         // supply a state.
         ArtikelKombinationDiskretState ret = null;
         switch(this.ConfigIdP)
         {
            case "Print":
            case "PrintAsPDF":
            case "SendAsEMail":
               {
                  break;
               }

            default:
               {
                  // The user state is stored under a fixed name format, so every non-print mode
                  // shares the same layout.
                  ret = base.GetStoredState("{0}.{1}.State_Default") as ArtikelKombinationDiskretState;
                  break;
               }
         }

         // The static file next to the assembly supplies the static part of the helper state. The
         // user state takes priority for everything else.
         if(File.Exists(StaticConfigPath))
         {
            // Für das statische Memento wird bewußt auf eine Versionsprüfung verzichtet
            ArtikelKombinationDiskretState StaticData = 
               IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromDisk(StaticConfigPath, false) as ArtikelKombinationDiskretState;
            // When only one of the two states exists, it is returned as is.
            ret = MergeStaticWithUserState(StaticData, ret);
         }

         return ret;
      }

      private void SaveState()
      {
         switch(this.ConfigIdP)
         {
            case "Print":
            case "PrintAsPDF":
            case "SendAsEMail":
            {
               return;
            }
         }

         // A fresh state is built from the current layouts each time OnSaveOnExit finishes without
         // cancelling the close.
         ArtikelKombinationDiskretState State = new ArtikelKombinationDiskretState();
         // The results of both GetState calls are cast to Memento, so any other type throws here.
         State.PositionenGridState = (Memento)this.DGVArtikel.GetState();
         State.ArtikelHelperState = (Memento)this.artikelGridHelper.GetState();

         base.SecureSaveState(null, State);
      }

      protected override bool SaveState(string NameFormat, Memento State)
      {
         // In print, PDF and e-mail modes nothing is written, and true reports success.
         switch(this.ConfigIdP)
         {
            case "Print":
            case "PrintAsPDF":
            case "SendAsEMail":
               {
                  return true;
               }
         }

         // State must be an ArtikelKombinationDiskretState, otherwise the cast throws.
         ArtikelKombinationDiskretState DialogState = (ArtikelKombinationDiskretState)State;
         // The return value is discarded, so the full state is saved unchanged under the user
         // name.
         this.SeperateStaticFromUserState(DialogState);

         // Written under the same fixed name format that GetStoredState reads, so all modes that
         // store a layout share one.
         return base.SaveState("{0}.{1}.State_Default", State);
      }

      private ArtikelKombinationDiskretState SeperateStaticFromUserState(ArtikelKombinationDiskretState FullState)
      {
         // The result gets only the static part of the helper state. Its grid state stays null.
         ArtikelKombinationDiskretState ret = new ArtikelKombinationDiskretState();

         bool StaticInfoAvailable = false;

         if(FullState.ArtikelHelperState != null)
         {
            ret.ArtikelHelperState = ArtikelGridHelper.SeperateStaticFromUserState(FullState.ArtikelHelperState);
            StaticInfoAvailable = true;
         }

         // Null means no helper state was present to split.
         if(!StaticInfoAvailable)
            return null;

         return ret;
      }

      private ArtikelKombinationDiskretState MergeStaticWithUserState(ArtikelKombinationDiskretState Static,
                                                                ArtikelKombinationDiskretState User)
      {
         // Example: with both present, the User object is returned with its helper state merged in
         // place. With only Static present, Static is returned. Otherwise User is returned, which
         // may itself be null.
         if(Static != null)
         {
            if(User != null)
            {
               // Only the helper state is merged. The grid state always comes from the user.
               User.ArtikelHelperState = ArtikelGridHelper.MergeStaticWithUserState(Static.ArtikelHelperState, User.ArtikelHelperState);
               return User;
            }
            else
               return Static;
         }
         else
            return User;

      }

      private static string StaticConfigPath
      {
         get
         {
            // Path built from the installation base path, the assembly storage folder and the
            // static file name.
            return Path.Combine(
                    Path.Combine(
                       OfficeKitHelpers.GetInstallationBasePath(),
                       OfficeKitHelpers.GetAssemblyStorageFolder(typeof(ArtikelKombinationDiskret).Assembly)),
                    _StaticConfigName);
         }
      }

      private void FocusFirstNeededControl(string PageName)
      {
         try
         {

            // TabControlTranslator maps Nummer to the control that should get the focus. A null
            // result leaves the focus where it is.
            Control itemTab = null;

            // A control that cannot take focus is skipped, and focus stays where it is.
            if(this.Nummer.CanFocus)
               itemTab = GUIHelpers.TabControlTranslator(this.Nummer);

            if(itemTab != null)
               itemTab.Focus();
         }
         finally
         {
         }
      }

      protected override void OnValidateOnExit(FormClosingEventArgs e)
      {
         // Runs only when no earlier step has cancelled the close.
         if(!e.Cancel)
         {
            // Collects the message text for whichever dialog is shown below.
            StringBuilder a = new StringBuilder();

            // Prüfung nur vornehmen wenn es eine echte Änderung ist.
            if(this.DialogResult == DialogResult.OK)
            {
               if(this.ConfigIdP != "Grundeinstellung")
               {
                  // In preset mode the number and the articles are optional. In every other mode
                  // both are required before saving.
                  if(String.IsNullOrEmpty(Nummer.Text) || !ExistArtikelEntries())
                  {
                     // An empty number and a missing real detail row block saving with the same
                     // message.
                     a.Append("Damit eine Artikelkombination gespeichert werden kann muß mindestens eine Nummer eingegeben werden und mindestens ein Detaildatensatz vorhanden sein.");
                     MessageBox.Show(a.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                     // Focus goes to whatever is missing: Nummer when it is empty, otherwise the
                     // grid.
                     if(string.IsNullOrEmpty(Nummer.Text))
                        FocusFirstNeededControl(string.Empty);
                     else
                        this.DGVArtikel.Focus();

                     e.Cancel = true;
                     return;
                  }

                  // The duplicate check runs only in the three modes that save a combination.
                  if(this.ConfigIdP == "NeuVonTemplate" || this.ConfigIdP == "NeuAlsKopie" || this.ConfigIdP == "Bearbeiten")
                  {
                     // Example: the number 12'A becomes '12''A' inside the literal.
                     string Sql = string.Empty;
                     // Single quotes are doubled because the number is embedded as an SQL string
                     // literal.
                     string NummerSql = this.Nummer.Text.Replace("'", "''");

                     // Example in edit mode: number A-1 with CtorID key 42 gives ... WHERE
                     // (TArtikel.Nummer = 'A-1') AND (TArtikel.ArtikelTyp_FixedChoiceID = 5) AND
                     // (TArtikel.ArtikelID <> 42). Both queries look only at rows of type 5.
                     if(this.configIdP == "Bearbeiten")
                     {
                        if(this.CtorID != null)
                        {
                           // In edit mode the record's own ArtikelID is excluded, so saving an
                           // unchanged number does not count as a duplicate. If CtorID is null,
                           // Sql stays empty and the duplicate check is skipped.
                           Sql = string.Format("SELECT TArtikel.ArtikelTyp_FixedChoiceID, TArtikel.Nummer FROM TArtikel WHERE (TArtikel.Nummer = '{0}') AND (TArtikel.ArtikelTyp_FixedChoiceID = {1}) AND (TArtikel.ArtikelID <> {2})",
                              NummerSql, 5, this.CtorID.TypedKey);
                        }
                     }
                     else
                     {
                        // New records are compared against every type-5 row that has the same
                        // number.
                        Sql = string.Format("SELECT TArtikel.ArtikelTyp_FixedChoiceID, TArtikel.Nummer FROM TArtikel WHERE TArtikel.Nummer = '{0}' AND TArtikel.ArtikelTyp_FixedChoiceID = {1}",
                           NummerSql, 5);
                     }

                     if(Sql != string.Empty)
                     {
                        // The temporary table takes whatever columns the query returns. Only its
                        // row count matters.
                        DataTable Doppelte = new DataTable("dtTemp");

                        // The database access is disposed right after the fill, before any dialog
                        // opens.
                        using(IDbAccessHelpers DbAccess = DbManager.CreateMainDbAccess("ArtKmbD_exit"))
                        {
                           DbAccess.FillTable(Doppelte, Sql);
                        }

                        // A duplicate only warns. "Yes" saves anyway, and the default button is
                        // "No".
                        if(Doppelte != null && Doppelte.Rows.Count > 0)
                        {
                           a.Append("Es gibt bereits eine Artikelkombination mit der gleichen Nummer.");
                           a.Append(Environment.NewLine);
                           a.Append(Environment.NewLine);
                           a.Append("Wollen Sie trotzdem speichern?");

                           // Choosing No cancels the close, so the user can enter another number.
                           if(MessageBox.Show(a.ToString(), "Doppelter Datensatz", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.No)
                           {
                              e.Cancel = true;
                              return;
                           }
                        }
                     }
                  }
               }
            }
            else if(this.IsDirty)
            {
               // Closing without OK on a dirty form asks first. No keeps the window open.
               a.Append("Es sind Änderungen in der Artikelkombination die noch nicht gespeichert wurden.");
               a.Append(Environment.NewLine);
               a.Append(Environment.NewLine);
               a.Append("Wollen Sie wirklich abbrechen?");

               if(MessageBox.Show(a.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
               {
                  e.Cancel = true;
               }
            }
         }
      }

      private bool ExistArtikelEntries()
      {
         bool ret = false;
         

         // DataTable.Rows also keeps rows marked as deleted until the changes are accepted, so
         // such rows count here too.
         DataTable tbl = this.WorkingDataSet.Tables["TArtikelSetDetail"];

         // Wenn es keine Zeile gibt sind die Eingabe ungültig.
         if(tbl == null || tbl.Rows.Count == 0)
            return ret;

         // Überprüft, ob min. eine falsche Zeile eingegeben wurde.
         DataRow DgvRow = tbl.Rows[0];

         if(DgvRow == null)
            return false;
         else
         {
            // More than one detail row always counts as content. A single row counts only when it
            // differs from the default row the helper inserts.
            if(tbl.Rows.Count > 1)
            {
               ret = true;      // reale Datensätze vorhanden
            }
            else
            {
               // Example: a single row that equals the default row gives false, so saving is
               // refused. One edited row, or any two rows, give true.
               if(artikelGridHelper.DGVArtikel_IsDefaultRow(DgvRow) == false)
                  ret = true;      // Zeile ist echte Artikelzeile
            }
         }

         return ret;
      }

      protected override void OnSaveOnExit(FormClosingEventArgs e)
      {
         // Stays true when the update is skipped because no refresh service exists.
         bool Success = true;

         // The base handling runs first and may already cancel the close.
         base.OnSaveOnExit(e);

         // Writes only on OK, with a loaded data set that has pending changes.
         if(!e.Cancel && this.DialogResult == DialogResult.OK && this.WorkingDataSet != null)
         {
            if(this.WorkingDataSet.HasChanges())
            {
               // The flag stays set during the update and is always cleared in finally, even if
               // UpdateDataSet throws.
               base.WorkingDataSet_IsInsideUpdate = true;

               base.ApplyTouchDate("TouchDate");

               try
               {
                  if(this.WorkingDataSet_RefreshService != null)
                  {
                     // Success is set to false first, so an exception from UpdateDataSet still
                     // counts as a failure in the finally block.
                     Success = false;
                     Success = this.WorkingDataSet_RefreshService.UpdateDataSet(this.WorkingDataSet, null,
                        default(RefreshType));
                     // A failed save cancels closing, so the user can retry.
                     e.Cancel = !Success;

                     // Auch im FehlerFall müssen wir das versuchen, entweder wird Messagebox-retry
                     // angeboten, oder es ist einfach ein Reload, welches für die Datensatztaumeligkeit nach dem Speicherfehlschlag sorgt
                     if (this.WorkingDataSet.Tables.Count > 0 && this.WorkingDataSet.Tables[0].Rows.Count > 0)
                     {
                        // CtorID is updated to the saved key so the next edit-mode duplicate check
                        // excludes this record.
                        this.CtorID = new TypedTableTypedKey<TArtikel, int>(
                           (int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]);
                     }



                  }
               }
               finally
               {
                  // On a failed or throwing update, KonkurrenzSimpleHandling runs for this window
                  // before the dirty flag is set.
                  if(!Success)
                  {
                     GUIHelpers.KonkurrenzSimpleHandling(this); 
                  }


                  // After a failed save the form stays dirty, so the unsaved-changes prompt still
                  // applies.
                  this.IsDirty = !Success;
                  base.WorkingDataSet_IsInsideUpdate = false;
               }
            }
         }

         // When closing is cancelled, the refresh service, the callback and the layout saving are
         // all skipped.
         if(!e.Cancel)
         {
            if(this.WorkingDataSet_RefreshService != null)
            {
               this.WorkingDataSet_RefreshService.Dispose();
               this.WorkingDataSet_RefreshService = null;
            }

            // The callback receives the key of the first main row, also in edit mode.
            if(this.NewArtikelKombinationID_Callback != null && this.WorkingDataSet != null && this.WorkingDataSet.Tables[0].Rows.Count>0)
            {
               this.NewArtikelKombinationID_Callback.SendMessage(new TypedTableTypedKey<TArtikel, int>(
                  (int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]));
            }

            // This block depends only on e.Cancel, so the layouts are also saved after a close
            // without OK.
            this.SaveState();
         }
      }

      #region Artikellogicevents

      private void artikelGridHelper_CalculationResultsAvailable(object sender, ArtikelCalculationManager.CalculationResultsAvailableEventArgs e)
      {
      }

      private DataRow[] DGVArtikel_DefaultRows
      {
         get
         {
            // The default rows are loaded once per window and cached. If the template has no
            // "SELECT" property, the cache stays null and the load is retried on every access.
            if(this._DGVArtikel_DefaultRows == null)
            {
               // The wait cursor is reset in finally, also when the query throws.
               Cursor.Current = Cursors.WaitCursor;
               try
               {
                  // The table bound to the grid serves as the template. Its SELECT extended
                  // property gives the query text, and Clone below gives an empty result table
                  // with the same columns.
                  DataTable Vorlage = DataTableInBindingSourceTools.GetAttachedDataTable(this.DGVArtikel.DataSource);
                  string Sql = Vorlage.ExtendedProperties["SELECT"] as string;
                  if(Sql != null)
                  {
                     // The resulting query selects the detail rows of the first article that
                     // matches the template condition.
                     StringBuilder sb = new StringBuilder(Sql)
                        .Append(" ")
                        .Append("WHERE [")
                        .Append("ArtikelID_Kopf")
                        .Append("] IN(")
                        .Append("SELECT TOP 1 [")
                        .Append("ArtikelID")
                        .Append("] FROM [TArtikel] WHERE ");

                     SqlConditionObject<bool> Condition;

                     // Built for TArtikel, so it selects type 6 in every mode, as traced in
                     // GetTemplateCondition. The final text reads <SELECT> WHERE [ArtikelID_Kopf]
                     // IN(SELECT TOP 1 [ArtikelID] FROM [TArtikel] WHERE <condition>).
                     Condition = this.GetTemplateCondition(new TArtikel());


                     // Sql Statement soll nur die nötige Arbeit tun!
                     DataTable Ergebnis = Vorlage.Clone();

                     // RenderSqlCondition receives the type of the opened database, so the
                     // condition is rendered for that database.
                     using(IDbAccessHelpers DbAccess = DbManager.CreateMainDbAccess("ArtKbD_dflts"))
                     {
                        // RenderSqlCondition appends the condition, and the closing parenthesis
                        // ends the IN subquery.
                        DbAccessHelpers.RenderSqlCondition(DbAccess.GetDbType(), sb, Condition, (List<object>)null).Append(")");
                        DbAccess.FillTable(
                           Ergebnis,
                           sb.ToString());
                     }

                     // Select() without a filter returns all fetched rows. An empty result is
                     // cached as an empty array, which is not null, so it is not queried again.
                     this._DGVArtikel_DefaultRows = Ergebnis.Select();
                  }
               }
               finally
               {
                  Cursor.Current = Cursors.Default;
               }
            }
            return this._DGVArtikel_DefaultRows;
         }
      }


      /// <summary>
      /// Callback through which the grid helper gets the default rows for new lines. They are the
      /// detail rows of the preset record.
      /// </summary>
      private DataRow[] artikelGridHelper_NeedArtikelDefaultRows()
      {
         return this.DGVArtikel_DefaultRows;
      }

      private int artikelGridHelper_NeedActualPreisgruppeID()
      {
         // Zero means no price group. Otherwise the combo box value is used, which requires a
         // selection.
         if(this.RbKeinePreisvorgabe.Checked)
            return 0;

         // The cast assumes SelectedValue holds an int, the "Integer" member set in the
         // constructor.
         return (int)this.CbxPreisgruppe.SelectedValue;
      }


      #endregion Artikellogicevents

      #region ContextMenues

      private void ArtikelSearch_GotFocus(object sender, EventArgs e)
      {
         // The menu is rebuilt on every focus, so it always reflects the current mode.
         CreateArtikelSearchMenuItems();
      }


      /// <summary>
      /// Clears the split button menu and rebuilds its two entries.
      /// </summary>
      private void CreateArtikelSearchMenuItems()
      {
         // Artikelsuche Context + Menue
         this.ArtikelSearch.KitContextMenuItems.Items.Clear();

         // The first entry always triggers the single-article search command.
         this.ArtikelSearch.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Artikel und Freitext (Voreinstellung)", null, cmdArtikelsuche_Execute));

         if(this.ConfigIdP == "Grundeinstellung")
         {
            // In preset mode combinations cannot be inserted, so the entry is shown disabled with
            // no handler.
            KryptonContextMenuItem Ausgegraut = CMCHelper.CreateItem("Artikelkombination (kann nicht in die Voreinstellung eingefügt werden.)", null, null);
            Ausgegraut.Enabled = false;
            this.ArtikelSearch.KitContextMenuItems.Items.Add(Ausgegraut);
         }
         else
            this.ArtikelSearch.KitContextMenuItems.Items.Add(CMCHelper.CreateItem("Artikelkombination", null, cmdArtikelkombisuche_Execute));
      }

      /// <summary>
      /// Triggers CmdSearchArtikel, the command the grid helper also holds as
      /// TriggerCommand_FullArtikelSearch_Single.
      /// </summary>
      private void cmdArtikelsuche_Execute(object sender, EventArgs e)
      {
         this.CmdSearchArtikel.PerformExecute();
      }

      /// <summary>
      /// Triggers CmdSearchArtikelkombination, the helper's TriggerCommand_FullArtikelSearch_Combi.
      /// </summary>
      private void cmdArtikelkombisuche_Execute(object sender, EventArgs e)
      {
         this.CmdSearchArtikelkombination.PerformExecute();
      }


      #endregion ContextMenues

      #region sonstige Events

      private void RbPreisAusPreisgruppe_CheckedChanged(object sender, EventArgs e)
      {
         // The price group is only shown and editable while prices come from a price group.
         this.CbxPreisgruppe.Enabled = this.RbPreisAusPreisgruppe.Checked;
         // RbKeinePreisvorgabe starts checked in the designer, so the combo box starts hidden,
         // which matches its designer Visible = false.
         this.CbxPreisgruppe.Visible = this.RbPreisAusPreisgruppe.Checked;
      }

      #endregion sonstige Events


      #region ------ Detailed info section ------
      private void CreateInfoText()
      {
         StringBuilder s = new StringBuilder();

         // IDH writes the RTF text step by step into s, starting in the font of the Info box.
         // Info.Rtf receives the finished string at the end.
         IDH.StartDoc(s, _Size.Default, Info.Font.Name.ToString());

         IDH.AddSingleText(s, "Bei der Übernahme der Preise werden die Preise für", FontStyle.Regular, _Color.Black);
         IDH.AddSingleText(s, "Netto", FontStyle.Bold, _Color.Black);
         IDH.AddSingleText(s, "bzw.", FontStyle.Regular, _Color.Black);
         IDH.AddSingleText(s, "Brutto", FontStyle.Bold, _Color.Black);
         IDH.AddParagraph(s, "so eingetragen, wie sie im Artikelfenster eingegeben wurden.", FontStyle.Regular, _Color.Black);
         IDH.AddParagraph(s, EmptyRendering.Yes);
         IDH.AddSingleText(s, "Falls die Preise", FontStyle.Regular, _Color.Black);
         IDH.AddSingleText(s, "leer", FontStyle.Bold, _Color.Black);
         IDH.AddSingleText(s, "bleiben werden für den Typ", FontStyle.Regular, _Color.Black);
         IDH.AddSingleText(s, "A Artikel", FontStyle.Bold, _Color.Black);
         IDH.AddSingleText(s, "die aktuellen Preise bei dem Einfügen in den Vorgang in Abhängigkeit der für den Kunden eingestellten", FontStyle.Regular, _Color.Black);
         IDH.AddSingleText(s, "Preisgruppe", FontStyle.Bold, _Color.Black);
         IDH.AddParagraph(s, "bestimmt.", FontStyle.Regular, _Color.Black);

         this.Info.Rtf = s.ToString();
      }

      #endregion ------ Detailed info section ------


      #region ------ Titel ------

      private void CustomPluginTitle(object sender, EventArgs e)
      {
         StringBuilder sb = new StringBuilder();

         // Only edit mode shows the number in the subtitle. Other modes keep the base title.
         if(this.ConfigIdP == "Bearbeiten")
         {
            // Example: number 4711 gives an empty main title, the subtitle 4711 and an empty
            // sub-subtitle. An empty number gives an empty subtitle.
            base.PluginTitle = string.Empty;

            if(this.Nummer.Text.Length > 0)
               sb.Append(this.Nummer.Text);

            this.PluginSubTitle = sb.ToString();
            this.PluginSubSubTitle = string.Empty;
            base.UpdatePluginTitelValues();
         }
      }

      #endregion ------ Titel ------


      /// <summary>
      /// Passt das Layout an.
      /// </summary>
      private void AdjustLayout()
      {
         #region Disable Designer Layout -

         // Layout is suspended while the positions are set, so the controls are not laid out
         // between the single assignments.
         this.SuspendLayout();
         try
         {

         #endregion Disable Designer Layout -


            // The working width always follows the content panel, so the scaled
            // Arbeitsbereich_Width is overwritten here.
            Arbeitsbereich_Width = this.OkPanelContent.Width;

            #region PanelKopf

            // The header panel sits at the origin and spans the full working width.
            this.PanelKopf.Location = new System.Drawing.Point(0, 0);
            this.PanelKopf.Height = this.PanelKopf_Height;
            this.PanelKopf.Width = this.Arbeitsbereich_Width;

            #endregion PanelKopf

            #region PanelButtons

            // Example at 96 DPI: the button panel starts at Y 157, right below the header.
            this.PanelButtons.Location = new System.Drawing.Point(0, this.PanelKopf_Height);
            this.PanelButtons.Height = this.PanelButtons_Height;
            this.PanelButtons.Width = this.Arbeitsbereich_Width;

            #endregion PanelButtons

            #region DGVArtikel

            // Example at 96 DPI: the grid starts at 157 + 113 = 270.
            this.DGVArtikel.Location = new System.Drawing.Point(0, this.PanelKopf_Height + PanelButtons_Height);
            this.DGVArtikel.Height = this.DGVArtikel_Height;
            this.DGVArtikel.Width = this.Arbeitsbereich_Width;

            #endregion DGVArtikel

            #region BE_B_DGVArtikel

            // Example at 96 DPI: the edge starts at 270 + 236 = 506. It keeps its designer height
            // of 1, the value of BE_B_DGVArtikel_Height.
            this.BE_B_DGVArtikel.Location = new System.Drawing.Point(0, this.PanelKopf_Height + PanelButtons_Height + this.DGVArtikel_Height);
            this.BE_B_DGVArtikel.Width = this.Arbeitsbereich_Width;

            #endregion BE_B_DGVArtikel

            #region ArtikelBezeichnung

            // The controls are stacked top to bottom. Y is the sum of the heights above plus the
            // gap, so 157 + 113 + 236 + 1 + 17 = 524 at 96 DPI.
            this.ArtikelBezeichnung.Location = new System.Drawing.Point(15, this.PanelKopf_Height + PanelButtons_Height + this.DGVArtikel_Height + BE_B_DGVArtikel_Height + this.DIV_DGVArtikel_To_ArtikelBezeichnung);
            // Bottom-left anchoring keeps the box at the same distance from the bottom edge when
            // the window grows.
            this.ArtikelBezeichnung.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            #endregion ArtikelBezeichnung

         #region Finish Layout (enable designer)
         }
         finally
         {
            // Resumed in finally, even if a step throws. false skips an immediate layout pass.
            this.ResumeLayout(false);
         }

         #endregion Finish Layout (enable designer)
      }

      #region ------ Konfigurationen ------

      private void CmdResetConfig_Execute(object sender, EventArgs e)
      {
         StringBuilder s = new StringBuilder();

         s.Append("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
         s.Append(Environment.NewLine);
         s.Append("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstelungen zurückgesetzt.)");

         // The dialog is owned by this window. Only Yes sets the flag.
         if(MessageBox.Show(this, s.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
         {
            // Only a flag is set. The base class applies the reset the next time the window is
            // opened.
            this.ResetConfigToDefault = true;
         }
      }

      #endregion ------ Konfigurationen ------

      #region Designercode

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if(disposing)
         {
            if(components != null)
               components.Dispose();

            // PCS is created in CustomSettings and owned by the form, so it is disposed of here.
            if(this.PCS != null)
               this.PCS.Dispose();

            // PCS is cleared, so a second Dispose call does not dispose it again.
            this.PCS = null;
         }
         // The base class is disposed both when disposing and when called from the finalizer path.
         base.Dispose(disposing);
      }

      #region Vom Komponenten-Designer generierter Code

      /// <summary>
      // Required method for Designer support - do not modify
      // the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         GUIEventAccess loadEventAccess = new GUIEventAccess();
         GUIEventAccess allowAddRowsEventAccess = new GUIEventAccess();
         GUIPropertyAccess allowAddRowsPropertyAccess = new GUIPropertyAccess();
         ControlText_GUIEA controlText_GUIEA1 = new ControlText_GUIEA();
         ControlText_GUIPA controlText_GUIPA1 = new ControlText_GUIPA();
         ControlText_GUIEA controlText_GUIEA2 = new ControlText_GUIEA();
         ControlText_GUIPA controlText_GUIPA2 = new ControlText_GUIPA();
         GUIEventAccess dataSourceEventAccess = new GUIEventAccess();
         GUIPropertyAccess dataSourcePropertyAccess = new GUIPropertyAccess();
         DataGridViewCellStyle SchlussrechnungCellStyle = new DataGridViewCellStyle();
         DataGridViewCellStyle SeitenwechselCellStyle = new DataGridViewCellStyle();
         DataGridViewCellStyle ZWGCellStyle = new DataGridViewCellStyle();
         DataGridViewCellStyle ZWKCellStyle = new DataGridViewCellStyle();
         this.DGVArtikel = new IxvoTia.Wo5.GUITools.OKGrid();
         this.Nummer = new IxvoTia.Wo5.GUITools.OKTextboxLight();
         this.Bezeichnung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
         this.PanelButtons = new IxvoTia.Wo5.GUITools.OKPanel();
         this.ArtikelSearch = new IxvoTia.Wo5.GUITools.OKSplitButton();
         this.CmdSearchArtikel = new IxvoTia.Wo5.GUITools.OKCommand();
         this.GrArtikelOptions = new System.Windows.Forms.GroupBox();
         this.CbxPreisgruppe = new IxvoTia.Wo5.GUITools.OKCombobox();
         this.RbPreisAusPreisgruppe = new IxvoTia.Wo5.GUITools.OKRadioButton();
         this.RbKeinePreisvorgabe = new IxvoTia.Wo5.GUITools.OKRadioButton();
         this.BE_ButtonBar_T = new IxvoTia.Wo5.GUITools.OKBorderEdge();
         this.BE_ButtonBar_B = new IxvoTia.Wo5.GUITools.OKBorderEdge();
         this.ArtikelVerschiebenLbl = new System.Windows.Forms.Label();
         this.ArtikelSearchLbl = new System.Windows.Forms.Label();
         this.ArtikelDown = new IxvoTia.Wo5.GUITools.OKButton();
         this.CmdArtikelDown = new IxvoTia.Wo5.GUITools.OKCommand();
         this.ArtikelUp = new IxvoTia.Wo5.GUITools.OKButton();
         this.CmdArtikelUp = new IxvoTia.Wo5.GUITools.OKCommand();
         this.ArtikelLoeschen = new IxvoTia.Wo5.GUITools.OKButton();
         this.CmdDeleteArtikel = new IxvoTia.Wo5.GUITools.OKCommand();
         this.PanelKopf = new IxvoTia.Wo5.GUITools.OKPanel();
         this.Info = new IxvoTia.Wo5.GUITools.OKRichTextBox();
         this.BezeichnungLbl = new System.Windows.Forms.Label();
         this.NummerLbl = new System.Windows.Forms.Label();
         this.ArtikelBezeichnung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
         this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
         this.BE_B_DGVArtikel = new IxvoTia.Wo5.GUITools.OKBorderEdge();
         this.artikelGridHelper = new IxvoTia.Wo5.GUITools.ArtikelGridHelpers.ArtikelGridHelper(this.components);
         this.okGridRowSorting = new IxvoTia.Wo5.GUITools.OKGridRowSorting();
         this.CmdSearchArtikelkombination = new IxvoTia.Wo5.GUITools.OKCommand();
         this.CmdResetConfig = new IxvoTia.Wo5.GUITools.OKCommand();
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
         ((System.ComponentModel.ISupportInitialize)(this.DGVArtikel)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.PanelButtons)).BeginInit();
         this.PanelButtons.SuspendLayout();
         this.GrArtikelOptions.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).BeginInit();
         this.PanelKopf.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.artikelGridHelper)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.okGridRowSorting)).BeginInit();
         this.SuspendLayout();
         // 
         // OkNavigatorContent
         // 
         this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
         this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
         this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.RoundedOutsizeMenuLookAndFeel;
         this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.VisualStudio;
         this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
         this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
         this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
         this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ControlClient;
         this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.HeaderSecondary;
         this.OkNavigatorContent.Size = new System.Drawing.Size(903, 731);
         this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
         this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
         // 
         // OkNavigatorControllerContent
         // 
         this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 731);
         this.OkNavigatorControllerContent.Size = new System.Drawing.Size(906, 1);
         // 
         // OkPanelContent
         // 
         this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.OkPanelContent.Controls.Add(this.BE_B_DGVArtikel);
         this.OkPanelContent.Controls.Add(this.ArtikelBezeichnung);
         this.OkPanelContent.Controls.Add(this.DGVArtikel);
         this.OkPanelContent.Controls.Add(this.PanelKopf);
         this.OkPanelContent.Controls.Add(this.PanelButtons);
         this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
         this.OkPanelContent.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
         this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
         this.OkPanelContent.StateCommon.Color1 = System.Drawing.Color.Gainsboro;
         this.OkPanelContent.StateCommon.Color2 = System.Drawing.Color.Gainsboro;
         // 
         // OkHeaderGroupMain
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
         this.OkPanelButtonBar.TabIndex = 0;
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
         // DGVArtikel
         // 
         this.DGVArtikel.AllowUserToDeleteRows = false;
         this.DGVArtikel.AllowUserToOrderColumns = true;
         this.DGVArtikel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
         this.DGVArtikel.ColumnHeadersHeight = 30;
         this.DGVArtikel.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
         this.DGVArtikel.DrawInfoNoData = false;
         this.DGVArtikel.Location = new System.Drawing.Point(0, 260);
         this.DGVArtikel.Name = "DGVArtikel";
         this.DGVArtikel.NonSortableMode = true;
         this.DGVArtikel.PluginStyle = null;
         this.DGVArtikel.RowHeadersWidth = 20;
         this.DGVArtikel.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
         this.DGVArtikel.Size = new System.Drawing.Size(905, 257);
         this.DGVArtikel.TabIndex = 2;
         // 
         // Nummer
         // 
         this.Nummer.Chars_Allowed = "";
         this.Nummer.Location = new System.Drawing.Point(93, 16);
         this.Nummer.MarkTextOnEnter = true;
         this.Nummer.Name = "Nummer";
         this.Nummer.PCS = null;
         this.Nummer.ProvidedInfo = "";
         this.Nummer.Size = new System.Drawing.Size(308, 20);
         this.Nummer.TabIndex = 0;
         this.Nummer.TabOnEnterKey = true;
         // 
         // Bezeichnung
         // 
         this.Bezeichnung.Chars_Allowed = "";
         this.Bezeichnung.Location = new System.Drawing.Point(93, 42);
         this.Bezeichnung.MarkTextOnEnter = true;
         this.Bezeichnung.Multiline = true;
         this.Bezeichnung.Name = "Bezeichnung";
         this.Bezeichnung.PCS = null;
         this.Bezeichnung.ProvidedInfo = "";
         this.Bezeichnung.Size = new System.Drawing.Size(308, 100);
         this.Bezeichnung.TabIndex = 1;
         this.Bezeichnung.TabOnEnterKey = true;
         // 
         // PanelButtons
         // 
         this.PanelButtons.Controls.Add(this.ArtikelSearch);
         this.PanelButtons.Controls.Add(this.GrArtikelOptions);
         this.PanelButtons.Controls.Add(this.BE_ButtonBar_T);
         this.PanelButtons.Controls.Add(this.BE_ButtonBar_B);
         this.PanelButtons.Controls.Add(this.ArtikelVerschiebenLbl);
         this.PanelButtons.Controls.Add(this.ArtikelSearchLbl);
         this.PanelButtons.Controls.Add(this.ArtikelDown);
         this.PanelButtons.Controls.Add(this.ArtikelUp);
         this.PanelButtons.Controls.Add(this.ArtikelLoeschen);
         this.PanelButtons.Location = new System.Drawing.Point(0, 157);
         this.PanelButtons.Name = "PanelButtons";
         this.PanelButtons.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
         this.PanelButtons.Size = new System.Drawing.Size(905, 113);
         this.PanelButtons.TabIndex = 0;
         // 
         // ArtikelSearch
         // 
         this.ArtikelSearch.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
         this.ArtikelSearch.KryptonCommand = this.CmdSearchArtikel;
         this.ArtikelSearch.Location = new System.Drawing.Point(269, 14);
         this.ArtikelSearch.Name = "ArtikelSearch";
         this.ArtikelSearch.PluginStyle = null;
         this.ArtikelSearch.Size = new System.Drawing.Size(111, 28);
         this.ArtikelSearch.Splitter = false;
         this.ArtikelSearch.TabIndex = 0;
         this.ArtikelSearch.TabStop = false;
         this.ArtikelSearch.Values.Text = "okSplitButton1";
         // 
         // CmdSearchArtikel
         // 
         this.CmdSearchArtikel.ActiveForAutomaticMenuGeneration = true;
         this.CmdSearchArtikel.ExtraText = "";
         this.CmdSearchArtikel.ImageLarge = null;
         this.CmdSearchArtikel.ImageSmall = global::IxvoTia.Wo5.Artikel.Properties.Resources.Search_16;
         this.CmdSearchArtikel.ShortcutKeyDisplayString = "";
         this.CmdSearchArtikel.ShortcutKeys = System.Windows.Forms.Keys.None;
         this.CmdSearchArtikel.Text = "suchen...";
         this.CmdSearchArtikel.TextLine1 = "";
         this.CmdSearchArtikel.TextLine2 = "";
         // 
         // GrArtikelOptions
         // 
         this.GrArtikelOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.GrArtikelOptions.BackColor = System.Drawing.Color.Transparent;
         this.GrArtikelOptions.Controls.Add(this.CbxPreisgruppe);
         this.GrArtikelOptions.Controls.Add(this.RbPreisAusPreisgruppe);
         this.GrArtikelOptions.Controls.Add(this.RbKeinePreisvorgabe);
         this.GrArtikelOptions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.GrArtikelOptions.Location = new System.Drawing.Point(269, 49);
         this.GrArtikelOptions.Name = "GrArtikelOptions";
         this.GrArtikelOptions.Size = new System.Drawing.Size(621, 49);
         this.GrArtikelOptions.TabIndex = 0;
         this.GrArtikelOptions.TabStop = false;
         this.GrArtikelOptions.Text = "Preisübernahme bei aus der Suche eingefügten Artikeln";
         // 
         // CbxPreisgruppe
         // 
         this.CbxPreisgruppe.AlwaysActive = false;
         this.CbxPreisgruppe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.CbxPreisgruppe.DropDownWidth = 252;
         this.CbxPreisgruppe.FormattingEnabled = false;
         this.CbxPreisgruppe.Location = new System.Drawing.Point(379, 19);
         this.CbxPreisgruppe.MarkTextOnEnter = true;
         this.CbxPreisgruppe.Name = "CbxPreisgruppe";
         this.CbxPreisgruppe.PCS = null;
         this.CbxPreisgruppe.ProvidedInfo = "";
         this.CbxPreisgruppe.ShowEditButton = false;
         this.CbxPreisgruppe.Size = new System.Drawing.Size(169, 21);
         this.CbxPreisgruppe.TabIndex = 0;
         this.CbxPreisgruppe.TabOnEnterKey = true;
         this.CbxPreisgruppe.Visible = false;
         // 
         // RbPreisAusPreisgruppe
         // 
         this.RbPreisAusPreisgruppe.Location = new System.Drawing.Point(199, 21);
         this.RbPreisAusPreisgruppe.Name = "RbPreisAusPreisgruppe";
         this.RbPreisAusPreisgruppe.Size = new System.Drawing.Size(184, 20);
         this.RbPreisAusPreisgruppe.TabIndex = 2;
         this.RbPreisAusPreisgruppe.Values.Text = "Preisvorgabe aus Preisgruppe";
         this.RbPreisAusPreisgruppe.CheckedChanged += new System.EventHandler(this.RbPreisAusPreisgruppe_CheckedChanged);
         // 
         // RbKeinePreisvorgabe
         // 
         this.RbKeinePreisvorgabe.Checked = true;
         this.RbKeinePreisvorgabe.Location = new System.Drawing.Point(16, 21);
         this.RbKeinePreisvorgabe.Name = "RbKeinePreisvorgabe";
         this.RbKeinePreisvorgabe.Size = new System.Drawing.Size(192, 20);
         this.RbKeinePreisvorgabe.TabIndex = 1;
         this.RbKeinePreisvorgabe.Values.Text = "Preis erst im Vorgang ermitteln";
         // 
         // BE_ButtonBar_T
         // 
         this.BE_ButtonBar_T.Dock = System.Windows.Forms.DockStyle.Top;
         this.BE_ButtonBar_T.Location = new System.Drawing.Point(0, 0);
         this.BE_ButtonBar_T.Name = "BE_ButtonBar_T";
         this.BE_ButtonBar_T.Size = new System.Drawing.Size(905, 1);
         this.BE_ButtonBar_T.StateCommon.Color1 = System.Drawing.Color.Silver;
         this.BE_ButtonBar_T.TabIndex = 0;
         this.BE_ButtonBar_T.TabStop = false;
         this.BE_ButtonBar_T.Text = "okBorderEdge1";
         // 
         // BE_ButtonBar_B
         // 
         this.BE_ButtonBar_B.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.BE_ButtonBar_B.Location = new System.Drawing.Point(0, 112);
         this.BE_ButtonBar_B.Name = "BE_ButtonBar_B";
         this.BE_ButtonBar_B.Size = new System.Drawing.Size(905, 1);
         this.BE_ButtonBar_B.StateCommon.Color1 = System.Drawing.Color.Silver;
         this.BE_ButtonBar_B.TabIndex = 0;
         this.BE_ButtonBar_B.TabStop = false;
         this.BE_ButtonBar_B.Text = "okBorderEdge1";
         // 
         // ArtikelVerschiebenLbl
         // 
         this.ArtikelVerschiebenLbl.BackColor = System.Drawing.Color.Transparent;
         this.ArtikelVerschiebenLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.ArtikelVerschiebenLbl.Location = new System.Drawing.Point(673, 18);
         this.ArtikelVerschiebenLbl.Name = "ArtikelVerschiebenLbl";
         this.ArtikelVerschiebenLbl.Size = new System.Drawing.Size(102, 19);
         this.ArtikelVerschiebenLbl.TabIndex = 0;
         this.ArtikelVerschiebenLbl.Text = "verschieben";
         this.ArtikelVerschiebenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // ArtikelSearchLbl
         // 
         this.ArtikelSearchLbl.BackColor = System.Drawing.Color.Transparent;
         this.ArtikelSearchLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.ArtikelSearchLbl.Location = new System.Drawing.Point(15, 18);
         this.ArtikelSearchLbl.Name = "ArtikelSearchLbl";
         this.ArtikelSearchLbl.Size = new System.Drawing.Size(248, 19);
         this.ArtikelSearchLbl.TabIndex = 0;
         this.ArtikelSearchLbl.Text = "Artikel bzw. Artikelkombinationen";
         this.ArtikelSearchLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // ArtikelDown
         // 
         this.ArtikelDown.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
         this.ArtikelDown.KryptonCommand = this.CmdArtikelDown;
         this.ArtikelDown.Location = new System.Drawing.Point(585, 14);
         this.ArtikelDown.Name = "ArtikelDown";
         this.ArtikelDown.Size = new System.Drawing.Size(82, 28);
         this.ArtikelDown.TabIndex = 0;
         this.ArtikelDown.TabStop = false;
         this.ArtikelDown.Values.Text = "okButton3";
         // 
         // CmdArtikelDown
         // 
         this.CmdArtikelDown.ActiveForAutomaticMenuGeneration = true;
         this.CmdArtikelDown.ExtraText = "";
         this.CmdArtikelDown.ImageLarge = null;
         this.CmdArtikelDown.ImageSmall = global::IxvoTia.Wo5.Artikel.Properties.Resources.DownBlue_16;
         this.CmdArtikelDown.ShortcutKeyDisplayString = "";
         this.CmdArtikelDown.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Down)));
         this.CmdArtikelDown.Text = "abwärts";
         this.CmdArtikelDown.TextLine1 = "";
         this.CmdArtikelDown.TextLine2 = "";
         // 
         // ArtikelUp
         // 
         this.ArtikelUp.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
         this.ArtikelUp.KryptonCommand = this.CmdArtikelUp;
         this.ArtikelUp.Location = new System.Drawing.Point(497, 14);
         this.ArtikelUp.Name = "ArtikelUp";
         this.ArtikelUp.Size = new System.Drawing.Size(82, 28);
         this.ArtikelUp.TabIndex = 0;
         this.ArtikelUp.TabStop = false;
         this.ArtikelUp.Values.Text = "okButton3";
         // 
         // CmdArtikelUp
         // 
         this.CmdArtikelUp.ActiveForAutomaticMenuGeneration = true;
         this.CmdArtikelUp.ExtraText = "";
         this.CmdArtikelUp.ImageLarge = null;
         this.CmdArtikelUp.ImageSmall = global::IxvoTia.Wo5.Artikel.Properties.Resources.UpBlue_16;
         this.CmdArtikelUp.ShortcutKeyDisplayString = "";
         this.CmdArtikelUp.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Up)));
         this.CmdArtikelUp.Text = "aufwärts";
         this.CmdArtikelUp.TextLine1 = "";
         this.CmdArtikelUp.TextLine2 = "";
         // 
         // ArtikelLoeschen
         // 
         this.ArtikelLoeschen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
         this.ArtikelLoeschen.KryptonCommand = this.CmdDeleteArtikel;
         this.ArtikelLoeschen.Location = new System.Drawing.Point(386, 14);
         this.ArtikelLoeschen.Name = "ArtikelLoeschen";
         this.ArtikelLoeschen.Size = new System.Drawing.Size(82, 28);
         this.ArtikelLoeschen.TabIndex = 0;
         this.ArtikelLoeschen.TabStop = false;
         this.ArtikelLoeschen.Values.Text = "suchen...";
         // 
         // CmdDeleteArtikel
         // 
         this.CmdDeleteArtikel.ActiveForAutomaticMenuGeneration = true;
         this.CmdDeleteArtikel.ExtraText = "";
         this.CmdDeleteArtikel.ImageLarge = null;
         this.CmdDeleteArtikel.ImageSmall = global::IxvoTia.Wo5.Artikel.Properties.Resources.Delete_16;
         this.CmdDeleteArtikel.ShortcutKeyDisplayString = "";
         this.CmdDeleteArtikel.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
         this.CmdDeleteArtikel.Text = "löschen";
         this.CmdDeleteArtikel.TextLine1 = "";
         this.CmdDeleteArtikel.TextLine2 = "";
         // 
         // PanelKopf
         // 
         this.PanelKopf.Controls.Add(this.Info);
         this.PanelKopf.Controls.Add(this.BezeichnungLbl);
         this.PanelKopf.Controls.Add(this.Bezeichnung);
         this.PanelKopf.Controls.Add(this.NummerLbl);
         this.PanelKopf.Controls.Add(this.Nummer);
         this.PanelKopf.Location = new System.Drawing.Point(0, 0);
         this.PanelKopf.Name = "PanelKopf";
         this.PanelKopf.Size = new System.Drawing.Size(905, 157);
         this.PanelKopf.TabIndex = 1;
         // 
         // Info
         // 
         this.Info.AlwaysActive = false;
         this.Info.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.Info.Font = new System.Drawing.Font("Segoe UI", 9F);
         this.Info.ForeColor = System.Drawing.Color.Black;
         this.Info.Location = new System.Drawing.Point(407, 16);
         this.Info.Name = "Info";
         this.Info.ReadOnly = true;
         this.Info.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
         this.Info.Size = new System.Drawing.Size(483, 126);
         this.Info.StateActive.Back.Color1 = System.Drawing.Color.Gainsboro;
         this.Info.StateActive.Content.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
         this.Info.StateCommon.Content.Color1 = System.Drawing.Color.Black;
         this.Info.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
         this.Info.StateNormal.Back.Color1 = System.Drawing.Color.Gainsboro;
         this.Info.StateNormal.Content.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
         this.Info.TabIndex = 0;
         this.Info.TabStop = false;
         this.Info.Text = "";
         // 
         // BezeichnungLbl
         // 
         this.BezeichnungLbl.BackColor = System.Drawing.Color.Transparent;
         this.BezeichnungLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.BezeichnungLbl.Location = new System.Drawing.Point(3, 42);
         this.BezeichnungLbl.Name = "BezeichnungLbl";
         this.BezeichnungLbl.Size = new System.Drawing.Size(84, 19);
         this.BezeichnungLbl.TabIndex = 0;
         this.BezeichnungLbl.Text = "Beschreibung:";
         this.BezeichnungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // NummerLbl
         // 
         this.NummerLbl.BackColor = System.Drawing.Color.Transparent;
         this.NummerLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.NummerLbl.Location = new System.Drawing.Point(3, 17);
         this.NummerLbl.Name = "NummerLbl";
         this.NummerLbl.Size = new System.Drawing.Size(84, 19);
         this.NummerLbl.TabIndex = 0;
         this.NummerLbl.Text = "Nummer:";
         this.NummerLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         // 
         // ArtikelBezeichnung
         // 
         this.ArtikelBezeichnung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.ArtikelBezeichnung.Chars_Allowed = "";
         this.ArtikelBezeichnung.Location = new System.Drawing.Point(15, 527);
         this.ArtikelBezeichnung.MarkTextOnEnter = false;
         this.ArtikelBezeichnung.Multiline = true;
         this.ArtikelBezeichnung.Name = "ArtikelBezeichnung";
         this.ArtikelBezeichnung.PCS = null;
         this.ArtikelBezeichnung.ProvidedInfo = "";
         this.ArtikelBezeichnung.ReadOnly = true;
         this.ArtikelBezeichnung.Size = new System.Drawing.Size(564, 104);
         this.ArtikelBezeichnung.StateActive.Content.Padding = new System.Windows.Forms.Padding(10);
         this.ArtikelBezeichnung.StateNormal.Content.Padding = new System.Windows.Forms.Padding(10);
         this.ArtikelBezeichnung.TabIndex = 0;
         this.ArtikelBezeichnung.TabOnEnterKey = false;
         this.ArtikelBezeichnung.TabStop = false;
         // 
         // lateBinder1
         // 
         loadEventAccess.Event = "Load";
         loadEventAccess.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.TriggerAction;
         loadEventAccess.Name = "ArtikelKombinationDiskret.Load";
         loadEventAccess.Owner = this;
         allowAddRowsEventAccess.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
         allowAddRowsEventAccess.Name = "DGVArtikel.AllowUserToAddRows.ValueChanged";
         allowAddRowsEventAccess.Owner = this.DGVArtikel;
         allowAddRowsPropertyAccess.Name = "DGVArtikel.AllowUserToAddRows";
         allowAddRowsPropertyAccess.Owner = this.DGVArtikel;
         allowAddRowsPropertyAccess.Property = "AllowUserToAddRows";
         allowAddRowsEventAccess.ParentPropertyAccess = allowAddRowsPropertyAccess;
         controlText_GUIEA1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
         controlText_GUIEA1.Name = "Nummer.Text.ValueChanged";
         controlText_GUIEA1.Owner = this.Nummer;
         controlText_GUIPA1.Name = "Nummer.Text";
         controlText_GUIPA1.Owner = this.Nummer;
         controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
         controlText_GUIEA2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
         controlText_GUIEA2.Name = "Bezeichnung.Text.ValueChanged";
         controlText_GUIEA2.Owner = this.Bezeichnung;
         controlText_GUIPA2.Name = "Bezeichnung.Text";
         controlText_GUIPA2.Owner = this.Bezeichnung;
         controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
         dataSourceEventAccess.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
         dataSourceEventAccess.Name = "DGVArtikel.DataSource.ValueChanged";
         dataSourceEventAccess.Owner = this.DGVArtikel;
         dataSourcePropertyAccess.Name = "DGVArtikel.DataSource";
         dataSourcePropertyAccess.Owner = this.DGVArtikel;
         dataSourcePropertyAccess.Property = "DataSource";
         dataSourceEventAccess.ParentPropertyAccess = dataSourcePropertyAccess;
         this.lateBinder1.BindingEvents.Add(loadEventAccess);
         this.lateBinder1.BindingEvents.Add(allowAddRowsEventAccess);
         this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
         this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
         this.lateBinder1.BindingEvents.Add(dataSourceEventAccess);
         this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
         this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
         this.lateBinder1.BindingProperties.Add(allowAddRowsPropertyAccess);
         this.lateBinder1.BindingProperties.Add(dataSourcePropertyAccess);
         this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
         this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 395);
         this.lateBinder1.EditOnSelect = false;
         // 
         // BE_B_DGVArtikel
         // 
         this.BE_B_DGVArtikel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.BE_B_DGVArtikel.BorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ListItem;
         this.BE_B_DGVArtikel.Location = new System.Drawing.Point(0, 517);
         this.BE_B_DGVArtikel.Name = "BE_B_DGVArtikel";
         this.BE_B_DGVArtikel.Size = new System.Drawing.Size(905, 1);
         this.BE_B_DGVArtikel.TabIndex = 0;
         this.BE_B_DGVArtikel.TabStop = false;
         this.BE_B_DGVArtikel.Text = "okBorderEdge1";
         // 
         // artikelGridHelper
         // 
         this.artikelGridHelper.ArtikelGrid = this.DGVArtikel;
         this.artikelGridHelper.BezeichnungDisplayControl = this.ArtikelBezeichnung;
         this.artikelGridHelper.ExtraTypeFilter = "";
         this.ownedSearchDefinitionExtender1.SetIsConnected(this.artikelGridHelper, true);
         this.artikelGridHelper.Owner = this;
         this.artikelGridHelper.PersistedGlobalSettings = this.PersistedGlobalSettings;
         this.artikelGridHelper.RowSortingHelper = this.okGridRowSorting;
         SchlussrechnungCellStyle.BackColor = System.Drawing.Color.DarkBlue;
         SchlussrechnungCellStyle.ForeColor = System.Drawing.Color.White;
         this.artikelGridHelper.SchlussrechnungCellStyle = SchlussrechnungCellStyle;
         SeitenwechselCellStyle.BackColor = System.Drawing.Color.Gainsboro;
         this.artikelGridHelper.SeitenwechselCellStyle = SeitenwechselCellStyle;
         this.artikelGridHelper.TriggerCommand_FullArtikelSearch_Combi = this.CmdSearchArtikelkombination;
         this.artikelGridHelper.TriggerCommand_FullArtikelSearch_Single = this.CmdSearchArtikel;
         ZWGCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(227)))), ((int)(((byte)(151)))));
         this.artikelGridHelper.ZWGCellStyle = ZWGCellStyle;
         ZWKCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(227)))), ((int)(((byte)(188)))));
         this.artikelGridHelper.ZWKCellStyle = ZWKCellStyle;
         this.artikelGridHelper.NeedActualPreisgruppeID += new IxvoTia.Wo5.GUITools.ArtikelGridHelpers.ArtikelGridHelper.GetIDCallback(this.artikelGridHelper_NeedActualPreisgruppeID);
         this.artikelGridHelper.NeedArtikelDefaultRows += new IxvoTia.Wo5.GUITools.ArtikelGridHelpers.ArtikelGridHelper.GetDataRowsCallback(this.artikelGridHelper_NeedArtikelDefaultRows);
         this.artikelGridHelper.CalculationResultsAvailable += new IxvoTia.Wo5.GUITools.ArtikelGridHelpers.ArtikelCalculationManager.CalculationResultsAvailableHandler(this.artikelGridHelper_CalculationResultsAvailable);
         // 
         // okGridRowSorting
         // 
         this.okGridRowSorting.Activated = true;
         this.okGridRowSorting.CmdRowDelete = this.CmdDeleteArtikel;
         this.okGridRowSorting.CmdRowDown = this.CmdArtikelDown;
         this.okGridRowSorting.CmdRowUp = this.CmdArtikelUp;
         this.okGridRowSorting.Owner = this.DGVArtikel;
         // 
         // CmdSearchArtikelkombination
         // 
         this.CmdSearchArtikelkombination.ActiveForAutomaticMenuGeneration = true;
         this.CmdSearchArtikelkombination.ExtraText = "";
         this.CmdSearchArtikelkombination.ImageLarge = null;
         this.CmdSearchArtikelkombination.ImageSmall = null;
         this.CmdSearchArtikelkombination.ShortcutKeyDisplayString = "";
         this.CmdSearchArtikelkombination.ShortcutKeys = System.Windows.Forms.Keys.None;
         this.CmdSearchArtikelkombination.Text = "Artikelkombination";
         this.CmdSearchArtikelkombination.TextLine1 = "";
         this.CmdSearchArtikelkombination.TextLine2 = "";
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
         // ownedSearchDefinitionExtender1
         // 
         this.ownedSearchDefinitionExtender1.Owner = this;
         // 
         // ArtikelKombinationDiskret
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.ClientSize = new System.Drawing.Size(1008, 730);
         this.CreateTabPagesMenu = false;
         this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.MaskAndNavigation;
         this.Name = "ArtikelKombinationDiskret";
         this.OptimizedResolution = new System.Drawing.Size(1024, 1030);
         this.Text = "OfficeFreund  -  Mandant: ";
         ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
         this.OkNavigatorContent.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
         this.OkPanelContent.ResumeLayout(false);
         this.OkPanelContent.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
         this.OkHeaderGroupMain.Panel.ResumeLayout(false);
         this.OkHeaderGroupMain.Panel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
         this.OkHeaderGroupMain.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
         this.OkPanelButtonBar.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.DGVArtikel)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.PanelButtons)).EndInit();
         this.PanelButtons.ResumeLayout(false);
         this.PanelButtons.PerformLayout();
         this.GrArtikelOptions.ResumeLayout(false);
         this.GrArtikelOptions.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.PanelKopf)).EndInit();
         this.PanelKopf.ResumeLayout(false);
         this.PanelKopf.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.artikelGridHelper)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.okGridRowSorting)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      #endregion Designercode
   }
}
