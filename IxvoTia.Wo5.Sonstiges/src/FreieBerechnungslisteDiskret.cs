/*
 * Implements an editing window for a calculation list that has one main row and a grid of detail
 * lines. The main row holds the column captions and two operator IDs. Each line's sum is computed
 * as Anzahl op1 (Einzelpreis op2 Faktor), and the grand total is shown in the footer. ConfigIdP
 * picks the mode. HandleConfigIdPsOnInitialization builds WorkingDataSet and resolves the column
 * references. OnLoad applies the captions and calculates everything. OnShown sorts the lines and
 * only then starts dirty tracking. The grid's validation events recalculate a single edited row.
 * On closing, OnValidateOnExit checks the input and OnSaveOnExit writes the data set, reports the
 * new key and stores the grid layout in a nested memento.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using EventArgs = System.EventArgs;


namespace IxvoTia.Wo5.Sonstiges
{
  // Registers the window's menu and plugin entries. The third argument of each attribute starts
  // with one of the mode names this class compares ConfigIdP against, such as NeuVonTemplate,
  // Bearbeiten, NeuAlsKopie or Grundeinstellung.
  [MenuListedPluginExtAttribute(
       "KIT",
       "FreieBerechnungslisteDiskret",      /** Global unique Core Module identifier 							     **/
       "NeuVonTemplate+Standard",
       "freie Berechnungsliste",
       "Neu",
       "Erstellen Sie eine neue freie Berechnungsliste.",
       "#0EDBE2",
       MenuCategorys.Sonstiges,
       "freie Berechnungsliste (neu)",
       "KIT0.0001",
       OfficeKit.UserAccessRights.StandardScopes.Allgemein,
       OfficeKit.UserAccessRights.Right.Create, "", false)]

[GUIPluginAttribute(
   "KIT",
   "FreieBerechnungslisteDiskret",      /** Global unique Core Module identifier 							     **/
   "Bearbeiten+Standard",
   "freie Berechnungsliste",
   "bearbeiten",
   "Bearbeiten Sie diese freie Berechnungsliste.",
   "#0EDBE2")]
  [GUIPluginAttribute(
   "KIT",
   "FreieBerechnungslisteDiskret",      /** Global unique Core Module identifier 							     **/
   "NeuAlsKopie+Standard",
   "freie Berechnungsliste",
   "Neu als Kopie",
   "Erstellen Sie eine neue freie Berechnungsliste als Kopie einer bestehenden.",
   "#0EDBE2")]

  [MenuListedPluginExtAttribute(
       "KIT",
       "FreieBerechnungslisteDiskret",      /** Global unique Core Module identifier 							     **/
       "Grundeinstellung+Standard",
       "freie Berechnungsliste",
       "Voreinstellungen",
       "Verändern Sie die Voreinstellungen für neue freie Berechnungsliste.",
       "#270EE2",
       MenuCategorys.Grundeinstellungen,
       "freie Berechnungsliste (Voreinstellungen)",
       "KITA.0000",
       OfficeKit.UserAccessRights.StandardScopes.Allgemein,
       OfficeKit.UserAccessRights.Right.Edit, "", false)]

  public sealed class FreieBerechnungslisteDiskret : Wo5MaskOnlyInputWindow
  {
    #region Private Member

    //ConfigID Extensions
    private const string FreieBerechnungsListeTyp_FixedChoiceID = "FreieBerechnungsListeTyp_FixedChoiceID";

    //Feldnamen der Grundtabelle
    private const string FieldName_PersonID = "Person";

    //Feldnamen der Positionstabelle
    private const string FieldName_Beschreibung = "Beschreibung";
    // Beschreibung and Datum are looked up with DataColumnParser.FindColumn in the bound detail
    // table, and together they form the default two-key sort.
    private const string FieldName_Datum = "Datum";

    #endregion Private Member

    #region Constructor, Destructor and Initialization Functionality
    // Created in CustomSettings from PluginColor, handed to the VariableEinstellungen dialog and
    // disposed in Dispose. Until CustomSettings runs it is null.
    private PluginColorStyle PCS = null;
    private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();


    //GridColumn-Referenzen (Rückversicherung)
    private DataColumn Col_Rechenoperator1ID = null;
    // Both operator columns are read from the main row with a hard (int) cast in CalculateRow and
    // SetBerechnungInfotext. The main row must therefore hold an integer in each one, because a
    // DBNull there makes the cast throw.
    private DataColumn Col_Rechenoperator2ID = null;
    // The caption columns store the header texts of the grid on the main row. OnLoad copies them
    // to the grid headers, and VariableEinstellungen_Click writes them back.
    private DataColumn Col_Datumseingaben = null;
    private DataColumn Col_Beschreibungstext = null;
    private DataColumn Col_Anzahl = null;
    private DataColumn Col_Einzelpreis = null;
    private DataColumn Col_Berechnungswert = null;
    private DataColumn Col_Gesamtsumme = null;
    // Resolved from the detail table under the logical name "Summe". CalculateGesamt adds up this
    // column for the footer total.
    private DataColumn Col_GesamtBetrag = null;
    private DataColumn Col_Operator1 = null;
    private DataColumn Col_Operator2 = null;

    //Spaltennamen im Grid
    const string DGVCol_Datumseingaben = "_vewdt_Datum";
    const string DGVCol_Beschreibungstext = "_vew_Beschreibung";
    // CalculateRow indexes the detail DataRow with these same strings, so each one must also be a
    // column name in the bound detail table, not only the name of a grid column.
    const string DGVCol_Anzahl = "_vewflt2_Anzahl";
    const string DGVCol_Einzelpreis = "_vewflt2_Einzelpreis";
    const string DGVCol_Berechnungswert = "_vewflt2_Faktor";
    const string DGVCol_Gesamtsumme = "_veflt2_Summe";

    //weitet ConfigId auf eine bestimmte FreieBerechnungsListe ein.
    private TypedTableTypedKey<TFreieBerechnungsListe, int> CtorID = null;
    // Receives the primary key of the main row once the window closes without being cancelled.
    // When this is null, OnSaveOnExit skips the notification.
    private CallbackMessages<TypedTableTypedKey<TFreieBerechnungsListe, int>> NewFreieBerechnungslisteID_Callback = null;
    // Created lazily by CalculateSorting on first use and bound to the grid's DataSource. Every
    // later sort reuses it.
    private FreieBerechnungsListeDetailSorting SortHelper = null;
    private System.Collections.Generic.Dictionary<string, string> CtorPresets = null;

    //Schutz vor rekursiver Berechnung
    private bool IsCalculating = false;

    //Nach Veränderung in einem Datenfeld den verantwortlichen Datensatz merken um eine
    //anknüpfende Berechnung durchführen zu können.
    private int RowForCalculationRefresh = -1;		//-1 = alle Zeilen

    //Konstruktor für mehrere mögliche Konstruktorargumente
    public FreieBerechnungslisteDiskret()
    {
      //required to support theme
      SuspendLayout();
      // The designer sets AutoScaleMode to Inherit. The two lines after this call override that
      // with DPI scaling while layout is still suspended.
      InitializeComponent();
      AutoScaleDimensions = new SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      ResumeLayout(false);

      //Konzentration auf diskreten BusinessLayer
      WorkingDataSetUsesGeloeschtFlag = true;

      AttachContextInfos();
      SetGridLayout(DGVPositionen, GridAppearance.Dots);

      // Editing starts on a keystroke or F2, and clicking a row header selects whole rows.
      // DGVPositionen_KeyDown maps the Delete key to the same deletion path as the button.
      DGVPositionen.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
      DGVPositionen.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
      DGVPositionen.KeyDown += DGVPositionen_KeyDown;
      // Gesamt and Berechnung are disabled, display-only fields, so they get the info colours
      // instead of the input style.
      GUIHelpers.SetInputControlInfoStyle(Gesamt, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
      GUIHelpers.SetInputControlInfoStyle(Berechnung, Wo5Colors.InfoBackColor,
                                          Wo5Colors.InfoForeColor);

      BorderSearchHeaderBottom.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
      BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;

      BorderSearchFooterBottom.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
      BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;

      PanelKopf.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
      PanelKopf.StateNormal.ColorStyle = PaletteColorStyle.Solid;

      PanelFuss.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
      PanelFuss.StateNormal.ColorStyle = PaletteColorStyle.Solid;


      SetLableForeColors();
      SetLableBackColors();
      // The print split button rebuilds its context menu each time it receives focus, through
      // CreatePrintContextMenuItems.
      OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
      BtnSortierung.Click += BtnSortierung_Click;
      BtnVariableEinstellungen.Click += VariableEinstellungen_Click;
      // Caps the description at 100 characters and the label text at 50 characters.
      Beschreibung.MaxLength = 100;
      Beschriftung.MaxLength = 50;
    }

    // Used when a new list is created: no template key is given, so CtorID stays null, and the
    // callback later receives the saved key.
    public FreieBerechnungslisteDiskret(CallbackMessages<TypedTableTypedKey<TFreieBerechnungsListe, int>> NewFreieBerechnungslisteID_Callback)
      : this(null, NewFreieBerechnungslisteID_Callback)
    {
    }
    // An existing key is stored in the same CtorID field as a template key.
    // HandleConfigIdPsOnInitialization decides how it is used from ConfigIdP.
    public FreieBerechnungslisteDiskret(TypedTableTypedKey<TFreieBerechnungsListe, int> ExistingID)
      : this(ExistingID, null)
    {
    }

    public FreieBerechnungslisteDiskret(TypedTableTypedKey<TFreieBerechnungsListe, int> TemplateID, CallbackMessages<TypedTableTypedKey<TFreieBerechnungsListe, int>> NewFreieBerechnungslisteID_Callback)
      : this(TemplateID, NewFreieBerechnungslisteID_Callback, null)
    {
    }

    // Chains to the parameterless constructor first, so every control exists and every handler is
    // attached before the key, callback and presets are stored.
    public FreieBerechnungslisteDiskret(
      TypedTableTypedKey<TFreieBerechnungsListe, int> TemplateID,
      CallbackMessages<TypedTableTypedKey<TFreieBerechnungsListe, int>> NewFreieBerechnungslisteID_Callback,
      System.Collections.Generic.Dictionary<string, string> Presets)
      : this()
    {
      CtorID = TemplateID;
      this.NewFreieBerechnungslisteID_Callback = NewFreieBerechnungslisteID_Callback;
      CtorPresets = Presets;
    }
    #endregion Constructor, Destructor and Initialization Functionality

    #region Overwriteable

    protected override void OnContextInformation(object sender, OKInfoEventArgs e)
    {
      base.OnContextInformation(sender, e);
    }

    private void AttachContextInfos()
    {
    }


    protected override void CustomSettings()
    {
      base.CustomSettings();

      // The style object is built only here, after base.CustomSettings, and is then applied to the
      // grid, both panels and both text boxes.
      PCS = new PluginColorStyle(PluginColor);
      StyleHelper.ActiveStyle(DGVPositionen, PCS);
      StyleHelper.ActiveStyle(PanelKopf, PCS);
      StyleHelper.ActiveStyle(PanelFuss, PCS);
      StyleHelper.ActiveStyle(Beschriftung, PCS);
      StyleHelper.ActiveStyle(Beschreibung, PCS);
    }

    protected override void AfterLastAktionenItem()
    {
      base.AfterLastAktionenItem();
      // Adds a separator and a menu entry that only asks before setting ResetConfigToDefault
      // through CmdResetConfig_Execute.
      AktionenMenu.DropDownItems.Add(base.CreateMenuSeparator("DefaultSep"));
      var _CmdResetConfig2 = new System.Windows.Forms.ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null, CmdResetConfig_Execute);
      AktionenMenu.DropDownItems.Add(_CmdResetConfig2);
    }

    protected override void OnShown(EventArgs e)
    {
      // Sort by Datum, then Beschreibung, and recalculate before the first paint. The dirty
      // handlers are attached only after this, and IsDirty is reset, so neither the initial sort
      // nor the focus change counts as a user change.
      BtnSortierung_Click(null, EventArgs.Empty);
      //Ersten Control-Focus setzen
      FocusFirstNeededControl(string.Empty);
      // Attaching these handlers only after the sort and the focus change keeps programmatic
      // changes from marking the form dirty. Resetting IsDirty then clears anything set earlier.
      Beschreibung.TextChanged += SetIsDirty;
      Beschriftung.TextChanged += SetIsDirty;
      DGVPositionen.CurrentCellDirtyStateChanged += SetIsDirty;
      IsDirty = false;
      base.OnShown(e);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Both validation handlers are attached only after base.OnLoad, so the base's loading of the
      // data does not trigger a recalculation through them.
      DGVPositionen.CellValidated += DGVPositionen_CellValidated;
      DGVPositionen.CellValidating += DGVPositionen_CellValidating;
      ((BindingSource)DGVPositionen.DataSource).ResetBindings(false);

      //Alten Anzeigestatus setzen, falls im Speicher vorhanden
      var q_State = GetStoredState(null) as FreieBerechnungslisteDiskretState;
      //Tabellenansicht
      if (q_State != null)
      {
        // Reapplies the grid layout saved by OnSaveOnExit. In the print and send modes
        // GetStoredState returns null, so the designer layout stays.
        DGVPositionen.SetState(q_State.PositionenGridState);
      }
      //Ermittle die Columnreferenzen für die Berechnung
      if (Col_Rechenoperator1ID != null)
      {
        // Operator IDs and column header captions live only on the single main row (Rows[0]). All
        // calculations and captions read from there, so the main table must contain a row before
        // OnLoad runs.
        var q_dr = WorkingDataSet.Tables[0].Rows[0];

        //GridHeaders aus TFreieBerechnungsListe in das Datagridview übertragen
        DGVPositionen.Columns[DGVCol_Datumseingaben].HeaderText = q_dr[Col_Datumseingaben].ToString();
        // The captions come from the main row. Because they are copied only when the column
        // references were resolved, the grid shows the designer texts if Col_Rechenoperator1ID is
        // still null.
        DGVPositionen.Columns[DGVCol_Beschreibungstext].HeaderText = q_dr[Col_Beschreibungstext].ToString();
        DGVPositionen.Columns[DGVCol_Anzahl].HeaderText = q_dr[Col_Anzahl].ToString();
        DGVPositionen.Columns[DGVCol_Einzelpreis].HeaderText = q_dr[Col_Einzelpreis].ToString();
        DGVPositionen.Columns[DGVCol_Berechnungswert].HeaderText = q_dr[Col_Berechnungswert].ToString();
        DGVPositionen.Columns[DGVCol_Gesamtsumme].HeaderText = q_dr[Col_Gesamtsumme].ToString();
      }
      // Computes every line sum and the total before the info text is built. SetBerechnungInfotext
      // uses only the captions and operators of the main row, not line values.
      Calculate(-1);
      SetBerechnungInfotext();
      // The new-row handler is attached last. Rows that already exist at this point, such as the
      // defaults line added during initialization, are therefore not filled from DefaultRows.
      DataTableInBindingSourceTools.GetAttachedDataTable(((BindingSource)DGVPositionen.DataSource)).TableNewRow += FreieBerechnungsliste_TableNewRow;
    }

    private void DGVPositionen_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (!e.Cancel && DGVPositionen.IsCurrentCellDirty)
      {
        // Remember which row was edited, but only when a dirty cell passes validation.
        // CellValidated then recalculates just that row. -1 makes Calculate process all rows.
        RowForCalculationRefresh = DGVPositionen.CurrentCellAddress.Y;
      }
      else
      {
        // A cancelled validation or a clean cell falls back to -1, so leaving a cell that was not
        // edited still recomputes every row and the total.
        RowForCalculationRefresh = -1;
      }
    }

    // Runs after the cell has passed validation. It uses the row index that CellValidating
    // remembered to choose between a single-row recalculation and a full one.
    private void DGVPositionen_CellValidated(object sender, DataGridViewCellEventArgs e)
    {
      // EndEdit and the recalculation can raise CellValidated again. This flag stops that from
      // re-entering and looping.
      if (IsCalculating)
      {
        return;
      }
      IsCalculating = true;
      #region Try to Calculate
      try
      {
        // Commit the pending edit to the DataRow before calculating. Otherwise CalculateRow would
        // still read the old value.
        if ((RowForCalculationRefresh == DGVPositionen.CurrentCellAddress.Y)
            && (DGVPositionen.IsCurrentRowDirty)
            )
        {
          // After EndEdit the row's own values are current, and the finally block always clears
          // the guard, even if the calculation throws.
          DGVPositionen.EndEdit();
        }
        // A stale index from an earlier cell still works, because Calculate does a full
        // recalculation for any value outside 0..RowCount-1.
        Calculate(RowForCalculationRefresh);
      }
      finally
      {
        IsCalculating = false;
      }
      #endregion Try to Calculate
    }


    // NameFormat is ignored. The fixed format "{0}.{1}.State_Default" is passed on, so every
    // editing mode reads the same saved layout.
    protected override IMemento GetStoredState(string NameFormat)
    {
      FreieBerechnungslisteDiskretState q = null;
      switch (ConfigIdP)
      {
        case "Print":
        case "PrintAsPDF":
        case "PrintAsEXCEL":
        case "SendAsEMail":
          break;
        default:
          // Print, PDF, Excel and e-mail modes neither load nor store grid layout. All other modes
          // share one "State_Default" key.
          q = base.GetStoredState("{0}.{1}.State_Default") as FreieBerechnungslisteDiskretState;
          break;
      }

      //Basisimplementierung wird als Default beigezogen.
      return q;
    }

    // Like GetStoredState, this ignores NameFormat and writes under the shared "State_Default"
    // key.
    protected override bool SaveState(string NameFormat, Memento State)
    {
      switch (ConfigIdP)
      {
        case "Print":
        case "PrintAsPDF":
        case "PrintAsEXCEL":
        case "SendAsEMail":
          // Reporting success without writing keeps output modes from overwriting the layout saved
          // by the editing modes.
          return true;
      }
      return base.SaveState("{0}.{1}.State_Default", State);
    }

    // A memento with no data of its own. Its only content is the nested grid layout. It serializes
    // itself as a flag vector followed by an optional nested object.
    private sealed class FreieBerechnungslisteDiskretState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
    {
      /// <summary>
      /// Filled from DGVPositionen.GetState on close and restored with DGVPositionen.SetState in
      /// OnLoad. It stays null when no layout was saved.
      /// </summary>
      internal Memento PositionenGridState = null; //nested

      /// <summary>
      /// A bit flag in the serialized BitVector32. It tells deserialization whether a nested grid
      /// state follows, so the write and read order must stay in step.
      /// </summary>
      private const int HasPositionenGridState = 0x0001;

      public FreieBerechnungslisteDiskretState()
        : base()
      {
      }

      #region NoInternalDataMemento Overrides

      public override Type MementoOwnerType
      {
        get
        {
          return typeof(FreieBerechnungslisteDiskret);
        }
      }

      /// <summary>
      /// Sets the HasPositionenGridState bit only when a nested state exists. An absent state is
      /// then written as a vector with no object after it.
      /// </summary>
      private System.Collections.Specialized.BitVector32 GetSerializationContext()
      {
        return new System.Collections.Specialized.BitVector32
        {
          [HasPositionenGridState] = PositionenGridState != null
        };
      }

      public void SerializeOwnedData(SerializationWriter writer, object context)
      {
        var q_ctx = GetSerializationContext();
        // The flags are written first so that DeserializeOwnedData can decide whether to read an
        // object before it reaches one.
        writer.WriteOptimized(q_ctx);
        if (q_ctx[HasPositionenGridState])
        {
          writer.WriteObject(PositionenGridState);
        }
      }

      public void DeserializeOwnedData(SerializationReader reader, object context)
      {
        // Mirrors SerializeOwnedData: read the flags first, then the object only if its bit is
        // set.
        var q_ctx = reader.ReadOptimizedBitVector32();
        if (q_ctx[HasPositionenGridState])
        {
          // An object that is not a Memento leaves PositionenGridState as null, and OnLoad then
          // skips restoring the grid.
          PositionenGridState = reader.ReadObject() as Memento;
        }
      }

      /// <summary>
      /// Reports the nested grid memento as nested data only when it exists. It yields either one
      /// getter or none.
      /// </summary>
      public override System.Collections.Generic.IEnumerable<NestedDataGetter> GetNestedData()
      {
        if (PositionenGridState != null)
        {
          yield return new NestedDataGetter(() => PositionenGridState);
        }
        yield break;
      }
      #endregion NoInternalDataMemento Overrides
    }

    // All four description labels get the same foreground colour. SetLableBackColors does the same
    // for the background.
    private void SetLableForeColors()
    {
      LblBeschreibung.ForeColor = Wo5Colors.DescriptionLableForeColor;
      LblBeschriftung.ForeColor = Wo5Colors.DescriptionLableForeColor;
      LblBerechnung.ForeColor = Wo5Colors.DescriptionLableForeColor;
      LblGesamt.ForeColor = Wo5Colors.DescriptionLableForeColor;
    }
    private void SetLableBackColors()
    {
      LblBeschreibung.BackColor = Wo5Colors.DescriptionLableBackColor;
      LblBeschriftung.BackColor = Wo5Colors.DescriptionLableBackColor;
      LblBerechnung.BackColor = Wo5Colors.DescriptionLableBackColor;
      LblGesamt.BackColor = Wo5Colors.DescriptionLableBackColor;
    }

    // In "Grundeinstellung" only OK and Cancel go to the button bar and the sort button is hidden.
    // Every other mode passes the longer array, null slots included, unchanged to the base.
    protected override void InitializeNavigation()
    {
      if (ConfigIdP == "Grundeinstellung")
      {
        base.InitializeNavigation(OkPanelButtonBar,
                                            new Control[]{ 	OkButtonOK,
                                                            OkButtonCancel
                      });
        // The tab order starts at OK, followed by Cancel. In the longer layout, Delete and Print
        // come next.
        OkButtonOK.TabIndex = 0;
        OkButtonCancel.TabIndex = 1;
        BtnSortierung.Visible = false;
      }
      else
      {
        base.InitializeNavigation(OkPanelButtonBar,
                                            new Control[]{ 	OkButtonOK,
                                                            OkButtonCancel,
                                                            null,
                                                            null,
                                                            null,
                                                            OkButtonDelete,
                                                            null,
                                                            OkButtonPrintSplit,
                                                            null,
                                                            null,
                                                            BtnSortierung
                      });
        OkButtonOK.TabIndex = 0;
        OkButtonCancel.TabIndex = 1;
        OkButtonDelete.TabIndex = 2;
        OkButtonPrintSplit.TabIndex = 3;
      }
    }

    // Maps ConfigIdP to a WorkingDataSetType, loads the data set, makes mode-specific changes to
    // its rows and resolves the column references. OnLoad depends on every one of these steps.
    protected override void HandleConfigIdPsOnInitialization()
    {
      base.HandleConfigIdPsOnInitialization();

      // "VonSichSelbst" and any mode that is not listed keep Create.
      var WorkingDataSetType_ = WorkingDataSetType.Create;
      switch (ConfigIdP)
      {
        case "NeuAlsKopie":
          WorkingDataSetType_ = WorkingDataSetType.CreateFromExistingID;
          break;
        case "NeuVonTemplate":
          WorkingDataSetType_ = WorkingDataSetType.CreateFromTemplateID;
          break;
        case "Bearbeiten":
          WorkingDataSetType_ = WorkingDataSetType.Edit;
          break;
        case "Grundeinstellung":
          // The defaults mode hides the variable settings, forbids adding rows in the grid and
          // edits the template record. The InfoGrid text tells the user that this one row serves
          // as the preset for new lines.
          BtnVariableEinstellungen.Visible = false;
          DGVPositionen.AllowUserToAddRows = false;
          WorkingDataSetType_ = WorkingDataSetType.EditTemplate;
          ((OKGridBase)DGVPositionen).InfoGrid = string.Format("Voreinstellungen für neue Datenzeilen im:{0}- {1} -{0}{0}Die Einstellungen, die Sie in dieser Tabellenzeile vornehmen werden{0}bei jeder neuen Zeile {2} {1} als Voreinstellung verwendet.", Environment.NewLine, "freien Berechnungsliste", "in der");
          break;
        case "VonSichSelbst":
          break;
      }

      BLidFormat = "{0}.{1}.{5}";
      CostumBLId = "Allgemein";

      //Der Basistabelle wird die direktiv die gewünschte Kondition für
      //die Datensätze der Basistabelle gesetzt.
      WorkingDataSet = CreatedBusinessLogic<TFreieBerechnungsListe>(CtorID, WorkingDataSetType_, typeof(OfficeKit.Business.BusinessObjects.BusinessClassBase), lateBinder1);
      // In this mode FreieBerechnungsListeTypeID is 1, so the copied template main row is switched
      // to type 1 before it is edited as a new list.
      if (WorkingDataSetType_ == WorkingDataSetType.CreateFromTemplateID)
      {
        //siehe Templatefindung: der Datensatz besteht vorübergehend aus den letzten angelegten Datensatz.
        //dieser muss einen anderen Typ bekommen !!!
        WorkingDataSet.Tables[0].Rows[0][(new TFreieBerechnungsListeTyp_FixedChoice()).PrimaryKey] = FreieBerechnungsListeTypeID;
      }
      //Die Voreinstellungen zeigen genau eine Zeile, die Vorgabe jeder neuen Zeile (das Raster legt hier keine an): fehlt sie, kommt sie hier dazu.
      if (WorkingDataSetType_ == WorkingDataSetType.EditTemplate && WorkingDataSet.Tables[new TFreieBerechnungsListeDetail().Name].Rows.Count == 0)
      {
        // The parent row is set before Add, so the defaults line is linked to the single main row
        // when it joins the detail table.
        DataRow Vorgabe = WorkingDataSet.Tables[new TFreieBerechnungsListeDetail().Name].NewRow();
        Vorgabe.SetParentRow(WorkingDataSet.Tables[0].Rows[0]);
        Vorgabe.Table.Rows.Add(Vorgabe);
      }

      //Zusätzliche Voreinstellungen
      if (WorkingDataSet != null)
      {
        // The mapping dictionary is filled once for the main table and then reused for the detail
        // table's "Summe" column.
        DataColumnParser.ColumnMappingDictionary q_cmd = null;
        // Column references are resolved only once, by their logical names, from the mapping of
        // the main and detail tables. The later code assumes these keys exist.
        if (Col_Rechenoperator1ID == null)
        {
          // Every reference in this block comes from the same main-table mapping, looked up under
          // its logical name rather than its physical column name.
          q_cmd = DataColumnParser.GetMappingDictionary(WorkingDataSet.Tables[new TFreieBerechnungsListe().Name]);
          Col_Rechenoperator1ID = q_cmd["FreieBerechnungsListeOperator_FixedChoice(1)"];
          Col_Rechenoperator2ID = q_cmd["FreieBerechnungsListeOperator_FixedChoice(2)"];
          Col_Datumseingaben = q_cmd["HeaderDatum"];
          Col_Beschreibungstext = q_cmd["HeaderBeschreibung"];
          Col_Anzahl = q_cmd["HeaderAnzahl"];
          Col_Einzelpreis = q_cmd["HeaderEinzelpreis"];
          Col_Berechnungswert = q_cmd["HeaderFaktor"];
          Col_Gesamtsumme = q_cmd["HeaderSumme"];
          Col_Operator1 = q_cmd["Operator1"];
          Col_Operator2 = q_cmd["Operator2"];
          q_cmd = DataColumnParser.GetMappingDictionary(WorkingDataSet.Tables[new TFreieBerechnungsListeDetail().Name]);
          // The only reference taken from the detail table. It is the column that CalculateGesamt
          // adds up.
          Col_GesamtBetrag = q_cmd["Summe"];
        }
      }
    }


    //Die Zeile der Voreinstellungen ist die Vorgabe neuer Zeilen (DefaultRows), keine Zeile der Liste: eine neue Liste übernimmt sie nicht.
    protected override bool RowsAsTemplateRows(DataTable ChildTable, DataRelation ParentRelation)
    {
      // Returns false for the detail table when a list is created from a template, so the defaults
      // line does not become a line of the new list. In every other case the base decides.
      return !(ConfigIdP == "NeuVonTemplate" && ChildTable.TableName == new TFreieBerechnungsListeDetail().Name) && base.RowsAsTemplateRows(ChildTable, ParentRelation);
    }

    // Filters on type 2 in both modes: 2 + 0 in "Grundeinstellung" and 1 + 1 otherwise. The
    // template lookup and DefaultRows therefore always reach the defaults record.
    protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
    {
      return new EQUAL<int>(
        new FULLYQUALIFIEDFIELD<int>(TableType.Name, FreieBerechnungsListeTyp_FixedChoiceID),
        new LITERAL<int>(FreieBerechnungsListeTypeID + (ConfigIdP == "Grundeinstellung" ? 0 : 1)));
    }


    // An empty result is returned without any check. Otherwise the type column of the first main
    // row must fall into the same pair as the current mode, or loading fails with an exception.
    protected override FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
    {
      FastSerializableDataSet q = base.GetDataSet(Condition);
      var filltype = new TFreieBerechnungsListeTyp_FixedChoice();
      if (q.Tables[0].Rows.Count == 0)
      {
        return q;
      }

      bool DatensatzisOK = false;
      // Looks for the relation from the type table to the main table. If no such relation exists,
      // DatensatzisOK stays false and the method throws.
      foreach (DataRelation dr_ in q.Tables[filltype.Name].ChildRelations)
      {
        if (dr_.ChildTable == q.Tables[0])
        {
          // The type ID is compared in pairs: (id + 1) / 2 maps 1 and 2 to 1, so a template row
          // (2) and a list row (1) are accepted for either mode. For example, a loaded row with
          // type 1 in "Grundeinstellung" (type 2) gives (1+1)/2 = 1 and (2+1)/2 = 1, which match.
          // A mismatch throws below.
          DatensatzisOK = ((int)dr_.ChildTable.Rows[0][filltype.PrimaryKey] + 1) / 2 == (FreieBerechnungsListeTypeID + 1) / 2;
          break;
        }
      }
      if (!DatensatzisOK)
      {
        throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im FreieBerechnungsListetyp!");
      }
      return q;
    }

    protected override DataRow GetNewMainRow(DataTable MainTable)
    {
      DataRow q = base.GetNewMainRow(MainTable);
      // New main rows get type 2 in both modes (2 + 0, or 1 + 1), the same value
      // GetTemplateCondition filters on.
      q[FreieBerechnungsListeTyp_FixedChoiceID] = FreieBerechnungsListeTypeID + (ConfigIdP == "Grundeinstellung" ? 0 : 1);
      return q;
    }

    // When the main table is prepared as a template, its first row receives the last person ID
    // from the global settings. The table must already contain a row, and the setting must hold an
    // int for the cast.
    protected override void MakeTemplateChildTables(DataTable Table)
    {
      base.MakeTemplateChildTables(Table);
      if (Table.TableName == "TFreieBerechnungsListe")
      {
        DataColumnParser.ColumnMappingDictionary cmd_ = DataColumnParser.GetMappingDictionary(Table);
        //Transportiere Personid in die Vorschau
        SettingsDictionaryContainer SDC = PersistedGlobalSettings.Settings;
        //Tabelle TFreieBerechnungsListe
        Table.Rows[0][cmd_[FieldName_PersonID]] = (int)SDC[GlobalSetting.LastPersonID];
      }
    }

    private int FreieBerechnungsListeTypeID
    {
      get
      {
        // Yields 2 in "Grundeinstellung" (the defaults row) and 1 in every other mode.
        // GetTemplateCondition and GetNewMainRow add 1 outside "Grundeinstellung", so they look
        // for and write type 2 in both modes.
        return (ConfigIdP == "Grundeinstellung" ? 0 : -1) + 2;
      }
    }


    //Ersten Focus ermitteln und setzen.
    private void FocusFirstNeededControl(string PageName)
    {
      //Version ohne GridView-Einträge
      var c_toFocus = Beschreibung.CanFocus ? GUIHelpers.TabControlTranslator(Beschreibung) : null;

      // The focus moves only if the description box can take focus and the translator returns a
      // control. Otherwise nothing happens.
      if (c_toFocus != null)
      {
        c_toFocus.Focus();
      }
    }

    protected override void CmdExport_Execute(object sender, EventArgs e)
    {
      MessageBox.Show("Export nach Excel -> muß noch implememntiert werden");
    }
    //Drucken für WeitereFunktionen Button
    private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
    {
      // The print menu entries are built again each time the button gets focus. This is why
      // CmdPrint_Execute can read the print type from the Tag of a menu item.
      CreatePrintContextMenuItems();
    }


    // Chooses an output target from the print type, sorts and recalculates first, then prints with
    // the Pdf24 job type to the printer, to a PDF or as an e-mail PDF.
    protected override void CmdPrint_Execute(object sender, EventArgs e)
    {
      CallType_PrintSend PrintType = CallType_PrintSend.FreieBerechnungslisteDiskret_PrintInit;

      if (sender is KryptonContextMenuItem)
      {
        // The context menu item's Tag carries the print type. A direct click uses PrintInit.
        PrintType = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
      }
      // Re-sort and recalculate so the output shows the standard order and current sums.
      BtnSortierung_Click(null, EventArgs.Empty);

      switch (PrintType)
      {
        case CallType_PrintSend.FreieBerechnungslisteDiskret_PrintInit:
          // Only the target differs between the three cases. The title, job type and last argument
          // are the same for each.
          Print(PrintOwner, "freie Berechnungsliste", PrintJob.Targets.Printer, PrintJob.Types.Pdf24, true);
          break;
        case CallType_PrintSend.FreieBerechnungslisteDiskret_ExportToPDF:
          Print(PrintOwner, "freie Berechnungsliste", PrintJob.Targets.PDF, PrintJob.Types.Pdf24, true);
          break;
        case CallType_PrintSend.FreieBerechnungslisteDiskret_SendAsEMail:
          Print(PrintOwner, "freie Berechnungsliste", PrintJob.Targets.EMail_PDF, PrintJob.Types.Pdf24, true);
          break;
        default:
          MessageBox.Show("Dieser Drucktyp wird nicht unterstützt.");
          break;
      }
    }

    // Does nothing if closing is already cancelled. When OK was pressed it checks the description
    // and, for new lists, looks for duplicates. Any other close asks for confirmation only when
    // there are unsaved changes.
    protected override void OnValidateOnExit(FormClosingEventArgs e)
    {
      if (!e.Cancel)
      {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (DialogResult == DialogResult.OK)
        {
          // In "Grundeinstellung" the defaults row can be saved without a description or a
          // duplicate check.
          if (ConfigIdP != "Grundeinstellung")
          {
            //Mindestens in der Beschreibung muß etwas eingetragen werden
            if (string.IsNullOrEmpty(Beschreibung.Text))
            {
              sb.Append("Damit die freie Berechnungsliste gespeichert werden kann muß mindestens in der Beschreibung etwas eingegeben werden.");
              MessageBox.Show(sb.ToString(), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              FocusFirstNeededControl(string.Empty);
              e.Cancel = true;
              return;
            }

            //Prüfe ob es schon eine freie Berechnungsliste mit der gleichen Beschreibung gibt
            //Prüfung nur bei neuen freien Berechnungslisten
            if (ConfigIdP == "NeuVonTemplate" ||
                ConfigIdP == "NeuAlsKopie")
            {
              // The duplicate check looks only at type 1 (normal lists). Single quotes are doubled
              // so the typed text can be embedded in the SQL literal.
              string Select = string.Format("SELECT TFreieBerechnungsListe.Bezeichnung, TFreieBerechnungsListe.FreieBerechnungsListeTyp_FixedChoiceID " +
                                            "FROM TFreieBerechnungsListe " +
                                            "WHERE TFreieBerechnungsListe.Bezeichnung = '{0}' " +
                                            "AND TFreieBerechnungsListe.FreieBerechnungsListeTyp_FixedChoiceID = {1}", Beschreibung.Text.Replace("'", "''"), 1);
              // Receives the matching rows. Any row at all counts as a duplicate, whatever its
              // key.
              var tempTable = new System.Data.DataTable("dtTemp");
              using (var dba = DbManager.CreateMainDbAccess("FBLD_exit"))
              {
                // The connection is disposed straight after the query, before the user is asked.
                dba.FillTable(tempTable, Select);
              }
              if ((tempTable != null) && (tempTable.Rows.Count > 0))
              {
                sb.Append("Es gibt bereits eine freie Berechnungsliste mit der gleichen Beschreibung.");
                sb.Append(Environment.NewLine);
                sb.Append(Environment.NewLine);
                sb.Append("Wollen Sie trotzdem speichern?");

                //Nachfragen ob gespeichert werden soll
                if (MessageBox.Show(sb.ToString(), "Doppelter Datensatz", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                  // Answering No cancels closing, so OnSaveOnExit sees e.Cancel and neither saves
                  // nor releases anything.
                  e.Cancel = true;
                  return;
                }
              }
            }
          }
        }
        else
        {
          // Without changes, Cancel closes at once. With changes, the default button is No, so
          // pressing Enter keeps the window open.
          if (IsDirty)
          {
            sb.Append("Es sind Änderungen in der freien Berechnungsliste die noch nicht gespeichert wurden.");
            sb.Append(Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("Wollen Sie wirklich abbrechen?");

            if (MessageBox.Show(sb.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
              e.Cancel = true;
              return;
            }
          }
        }
      }
    }

    // Saves only when closing with OK and the data set has changes. It then releases the refresh
    // service, reports the key and stores the grid layout, but only when closing was not
    // cancelled.
    protected override void OnSaveOnExit(FormClosingEventArgs e)
    {
      // Starts as true, so when there is no refresh service nothing is written and the close is
      // handled as a success.
      var UpdatedGood = true;
      base.OnSaveOnExit(e);
      if ((!e.Cancel) && (DialogResult == DialogResult.OK) && (WorkingDataSet != null))
      {
        if (WorkingDataSet.HasChanges())
        {
          // This flag is set for the whole update and cleared again in the finally block, whatever
          // the result.
          WorkingDataSet_IsInsideUpdate = true;
          ApplyTouchDate("TouchDate");
          #region Remote und local-DataSet updaten
          try
          {
            if (WorkingDataSet_RefreshService != null)
            {
              // Setting false before the call means an exception inside UpdateDataSet also counts
              // as a failure. The finally block then calls KonkurrenzSimpleHandling and leaves
              // IsDirty true.
              UpdatedGood = false;
              UpdatedGood = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null, RefreshType.EnsureRefresh);
              // A failed update cancels closing and keeps the form dirty. KonkurrenzSimpleHandling
              // is called in the finally block when the update did not succeed.
              e.Cancel = !UpdatedGood;
              if ((WorkingDataSet.Tables.Count > 0) && (WorkingDataSet.Tables[0].Rows.Count > 0))
              {
                // After a successful write the main row holds its stored primary key, and CtorID
                // is switched to that key.
                CtorID = new TypedTableTypedKey<TFreieBerechnungsListe, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
              }
            }
          }
          finally
          {
            if (!UpdatedGood)
            {
              GUIHelpers.KonkurrenzSimpleHandling(this);
            }
            // A successful update clears the dirty flag. A failed one keeps it, so the next close
            // attempt asks again.
            IsDirty = !UpdatedGood;
            WorkingDataSet_IsInsideUpdate = false;
          }
          #endregion Remote und local-DataSet updaten
        }
      }
      //Ggf. WorkingDataSet releasen
      if (!e.Cancel)
      {
        // The refresh service is disposed only when the window really closes. A failed update
        // keeps it for another try.
        if (WorkingDataSet_RefreshService != null)
        {
          WorkingDataSet_RefreshService.Dispose();
          WorkingDataSet_RefreshService = null;
        }

        //Callback im Zuge des Neu-anlegens
        if ((NewFreieBerechnungslisteID_Callback != null) && (WorkingDataSet != null) && (WorkingDataSet.Tables[0].Rows.Count > 0))
        {
          // Sends the key of the first main row. After a save this is the stored key, and without
          // changes it is the key already loaded.
          NewFreieBerechnungslisteID_Callback.SendMessage(new TypedTableTypedKey<TFreieBerechnungsListe, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
        }

        // A new state holding only the grid layout is saved. In the print and send modes SaveState
        // turns this into a no-op.
        FreieBerechnungslisteDiskretState q_State = new FreieBerechnungslisteDiskretState();
        q_State.PositionenGridState = (Memento)DGVPositionen.GetState();
        SecureSaveState(null, q_State);
      }
    }

    // Opens the settings dialog filled with the current captions and operators. On OK it copies
    // the values to both the grid headers and the main row, then recalculates.
    private void VariableEinstellungen_Click(object sender, EventArgs e)
    {
      using (VariableEinstellungen VE = new VariableEinstellungen(PCS))
      {
        VE.Datumseingaben.Text = DGVPositionen.Columns[DGVCol_Datumseingaben].HeaderText;
        VE.Beschreibungstext.Text = DGVPositionen.Columns[DGVCol_Beschreibungstext].HeaderText;
        VE.Anzahl.Text = DGVPositionen.Columns[DGVCol_Anzahl].HeaderText;
        VE.Einzelpreis.Text = DGVPositionen.Columns[DGVCol_Einzelpreis].HeaderText;
        VE.Berechnungswert.Text = DGVPositionen.Columns[DGVCol_Berechnungswert].HeaderText;
        VE.Gesamtsumme.Text = DGVPositionen.Columns[DGVCol_Gesamtsumme].HeaderText;
        VE.FillRechenoperatorenBoxen();
        // SelectedValue gets the raw values from the main row. FillRechenoperatorenBoxen must run
        // first so that the values match an item.
        VE.Rechenoperator1.SelectedValue = WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator1ID];
        VE.Rechenoperator2.SelectedValue = WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator2ID];

        if (VE.ShowDialog(this) == DialogResult.OK)
        {
          DGVPositionen.Columns[DGVCol_Datumseingaben].HeaderText = VE.Datumseingaben.Text;
          DGVPositionen.Columns[DGVCol_Beschreibungstext].HeaderText = VE.Beschreibungstext.Text;
          DGVPositionen.Columns[DGVCol_Anzahl].HeaderText = VE.Anzahl.Text;
          DGVPositionen.Columns[DGVCol_Einzelpreis].HeaderText = VE.Einzelpreis.Text;
          DGVPositionen.Columns[DGVCol_Berechnungswert].HeaderText = VE.Berechnungswert.Text;
          DGVPositionen.Columns[DGVCol_Gesamtsumme].HeaderText = VE.Gesamtsumme.Text;
          // Writing the captions to the main row is what makes them persist, because OnLoad reads
          // the headers from these columns the next time the window opens.
          WorkingDataSet.Tables[0].Rows[0][Col_Datumseingaben] = VE.Datumseingaben.Text;
          WorkingDataSet.Tables[0].Rows[0][Col_Beschreibungstext] = VE.Beschreibungstext.Text;
          WorkingDataSet.Tables[0].Rows[0][Col_Anzahl] = VE.Anzahl.Text;
          WorkingDataSet.Tables[0].Rows[0][Col_Einzelpreis] = VE.Einzelpreis.Text;
          WorkingDataSet.Tables[0].Rows[0][Col_Berechnungswert] = VE.Berechnungswert.Text;
          WorkingDataSet.Tables[0].Rows[0][Col_Gesamtsumme] = VE.Gesamtsumme.Text;
          WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator1ID] = VE.Rechenoperator1.SelectedValue;
          WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator2ID] = VE.Rechenoperator2.SelectedValue;
          // Operators and captions are written to the main row, and everything is recalculated so
          // the sums match the new operators.
          Calculate(-1);
          SetBerechnungInfotext();
          IsDirty = true;
        }
      }
    }

    //Liefert den Operatortext anhand der ID
    private string GetOperatorText(int OperatorID)
    {
      // IDs 1..4 match the cases in CalculateRow. Any other ID is shown as "+".
      switch (OperatorID)
      {
        case 2:
          return "/";
        case 1:
          return "*";
        case 3:
          return "-";
        case 4:
          return "+";
        default:
          return "+";
      }
    }

    //Setzt den Infotext in Berechnungsfeldbox
    private void SetBerechnungInfotext()
    {
      // Builds a formula from the captions and operators on the main row, not from line values.
      // For example, captions Anzahl, Einzelpreis, Faktor and Summe with operators 1 and 3 give
      // "Anzahl * (Einzelpreis - Faktor) = Summe".
      System.Text.StringBuilder asb_ = new System.Text.StringBuilder();
      asb_.Append(this.WorkingDataSet.Tables[0].Rows[0][Col_Anzahl]);
      asb_.Append(" ");
      // Both operator cells are cast to int directly, so SetBerechnungInfotext needs the same
      // non-null operator values as CalculateRow.
      asb_.Append(GetOperatorText((int)this.WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator1ID]));
      asb_.Append(" (");
      asb_.Append(this.WorkingDataSet.Tables[0].Rows[0][Col_Einzelpreis]);
      asb_.Append(" ");
      asb_.Append(GetOperatorText((int)this.WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator2ID]));
      asb_.Append(" ");
      asb_.Append(this.WorkingDataSet.Tables[0].Rows[0][Col_Berechnungswert]);
      asb_.Append(")");
      asb_.Append(" = ");
      asb_.Append(this.WorkingDataSet.Tables[0].Rows[0][Col_Gesamtsumme]);
      this.Berechnung.Text = asb_.ToString();
    }

    //Berechnung anhand des Datensatzes (einer Zeile) durchführen
    private void CalculateRow(DataRow DR)
    {
      // A null row is ignored. Otherwise the line sum is written back to the row, either as a
      // double or as DBNull after a division by zero.
      if (DR != null)
      {
        // Only values that are already doubles are used. DBNull or any other type counts as 0, so
        // an empty Faktor with operator 2 leads to a DBNull sum.
        var ValAnzahl = DR[DGVCol_Anzahl];
        var ValPreis = DR[DGVCol_Einzelpreis];
        var ValValue = DR[DGVCol_Berechnungswert];
        double Anzahl = 0;
        double Einzelpreis = 0;
        double Berechnungswert = 0;
        if (ValAnzahl is double)
        {
          Anzahl = (double)ValAnzahl;
        }
        if (ValPreis is double)
        {
          Einzelpreis = (double)ValPreis;
        }
        if (ValValue is double)
        {
          Berechnungswert = (double)ValValue;
        }

        // The inner operator is applied first. For example, Anzahl 3, Einzelpreis 10 and Faktor 2
        // with OP2 = 1 (*) give 20, and OP1 = 3 (-) then gives 3 - 20 = -17.
        int OP1 = (int)this.WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator1ID];
        int OP2 = (int)this.WorkingDataSet.Tables[0].Rows[0][Col_Rechenoperator2ID];

        double Temporaer1 = 0;
        double Temporaer2 = 0;
        bool Error = false;

        //1. Operator auf Berechnungswert und Einzelpreis anwenden
        switch (OP2)
        {
          case 2:     //Dividieren
            // Division by zero leaves the line sum as DBNull instead of Infinity or NaN.
            // CalculateGesamt then has to cope with null cells.
            if (Berechnungswert == 0)
            {
              Error = true;
            }
            else
            {
              Temporaer2 = Einzelpreis / Berechnungswert;
            }
            break;
          case 1:     //Multiplikation
            Temporaer2 = Einzelpreis * Berechnungswert;
            break;
          case 3:     //Subtraktion
            Temporaer2 = Einzelpreis - Berechnungswert;
            break;
          case 4:     //Addieren
            Temporaer2 = Einzelpreis + Berechnungswert;
            break;
          default:
            break;
        }
        if (Error)
        {
          DR[DGVCol_Gesamtsumme] = DBNull.Value;
          return;
        }

        //2. Operator auf anzahl und Ergebnis aus 1. Operator anwenden
        switch (OP1)
        {
          case 2:     //Dividieren
            // Here the divisor is the inner result. Anzahl 6 with Einzelpreis 4 - Faktor 4 = 0 and
            // OP1 = 2 therefore also leaves the sum as DBNull.
            if (Temporaer2 == 0)
            {
              Error = true;
            }
            else
            {
              Temporaer1 = Anzahl / Temporaer2;
            }
            break;
          case 1:     //Multiplikation
            Temporaer1 = Anzahl * Temporaer2;
            break;
          case 3:     //Subtraktion
            Temporaer1 = Anzahl - Temporaer2;
            break;
          case 4:     //Addieren
            Temporaer1 = Anzahl + Temporaer2;
            break;
          // An operator ID outside 1..4 leaves the result at 0 in both steps, while
          // GetOperatorText shows "+" for it, so the info text and the value can disagree.
          default:
            break;
        }
        if (Error)
        {
          DR[DGVCol_Gesamtsumme] = DBNull.Value;
          return;
        }

        //Übertrage aus Temporaer1 in den Datensatz
        DR[DGVCol_Gesamtsumme] = Temporaer1;
      }
    }

    //Berechnung des Gesamtbetrages Spalte: Vogang
    private void CalculateGesamt()
    {
      // Sums the detail "Summe" column across the grid and rounds it to 2 decimals for display
      // only. The line values themselves stay unrounded.
      this.Gesamt.ValueText = Convert.ToString(Math.Round(GUITools.GUIHelpers.CalculateColumnSum<double>(DGVPositionen, Col_GesamtBetrag, true), 2));
    }


    /// <summary>
    /// Berechnung in der Tabelle
    /// </summary>
    /// <param name="RowIndex">-1 -> alle Zeilen</param>
    private void Calculate(int RowIndex)
    {
      // Without an attached DataView, neither the lines nor the footer total are recalculated.
      DataView DV = DataTableInBindingSourceTools.GetAttachedDataView(((BindingSource)DGVPositionen.DataSource));
      if (DV == null)
      {
        return;
      }
      // RowIndex is a grid index used directly on the DataView, so grid and view order must match.
      // Out of range, or -1, recalculates every row. The grand total is refreshed in both cases.
      if ((RowIndex > -1) && (RowIndex < DGVPositionen.RowCount))
      {
        //Berechnung gesamter Datensatz ohne SortingAfterEvents
        CalculateRow(DV[RowIndex].Row);
      }
      else
      {
        //Berechnung aller Datensätze
        foreach (DataRowView dr in DV)
        {
          // Each row is visited in view order, so the lines are recalculated in the order the grid
          // shows them.
          CalculateRow(dr.Row);
        }
      }
      //Berechnung der Gesamtsumme
      CalculateGesamt();
    }

    //Sortieren - BtnSortieren
    private void BtnSortierung_Click(object sender, EventArgs e)
    {
      // The wait cursor stays only for the sort. The full recalculation after it runs with the
      // normal cursor.
      Cursor.Current = Cursors.WaitCursor;
      var DT = DataTableInBindingSourceTools.GetAttachedDataTable(((BindingSource)DGVPositionen.DataSource));
      var DCBeschreibung = DataColumnParser.FindColumn(FieldName_Beschreibung, DT);
      var DCDatum = DataColumnParser.FindColumn(FieldName_Datum, DT);
      // If either column is missing from the detail table, the sort is skipped, but the
      // recalculation below still runs.
      if ((DCBeschreibung != null) && (DCDatum != null))
      {
        //Standard-Sortierreihenfolge ist: Datum, Beschreibung
        CalculateSorting(System.ComponentModel.ListSortDirection.Ascending, DCDatum, DCBeschreibung);
      }
      Cursor.Current = Cursors.Default;
      //Berechnung durchführen
      Calculate(-1);
    }

    //Sortiervorgang - Helper
    private void CalculateSorting(System.ComponentModel.ListSortDirection Direction, params DataColumn[] Columns)
    {
      // The first call binds the helper to the grid's source. Later calls only replace the columns
      // and the direction.
      if (SortHelper == null)
      {
        SortHelper = new FreieBerechnungsListeDetailSorting();
        SortHelper.BindingSourceToSort = DGVPositionen.DataSource;
      }
      SortHelper.SortColumns = Columns;
      // The direction is passed to the helper as the string "ASC" or "DESC".
      SortHelper.CalculateSorting((Direction == System.ComponentModel.ListSortDirection.Ascending) ? "ASC" : "DESC");
    }
    //Anwenderunterstützte Sortierung
    private void DGVPositionen_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
    {
      // The parsed column name tells Beschreibung and Datum apart from all other columns, even
      // though the grid's data property names carry prefixes.
      var ColNameParse = new DataColumnParser.DataColumnParseResult(e.ColumnToSort.DataPropertyName);

      var DT = DataTableInBindingSourceTools.GetAttachedDataTable(((BindingSource)DGVPositionen.DataSource));
      // The direction is taken from the header's current glyph, and after sorting the glyph is set
      // to the same direction.
      var Direction = (e.ColumnToSort.HeaderCell.SortGlyphDirection == SortOrder.Descending) ?
        System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending;
      DataColumn[] Columns = null;

      switch (ColNameParse.ExtDataColumnName)
      {
        case FieldName_Beschreibung:
          Columns = new DataColumn[] { DataColumnParser.FindColumn(FieldName_Beschreibung, DT), DataColumnParser.FindColumn(FieldName_Datum, DT) };
          break;
        case FieldName_Datum:
          Columns = new DataColumn[] { DataColumnParser.FindColumn(FieldName_Datum, DT), DataColumnParser.FindColumn(FieldName_Beschreibung, DT) };
          break;
        default:
          // Other columns sort only by themselves. Datum and Beschreibung each use the other as a
          // secondary key.
          Columns = new DataColumn[] { DataColumnParser.FindColumn(e.ColumnToSort.DataPropertyName, DT) };
          break;
      }
      CalculateSorting(Direction, Columns);
      e.ColumnToSort.HeaderCell.SortGlyphDirection =
        (Direction == System.ComponentModel.ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
      // The grid's own sorting is cancelled. The order comes only from SortHelper on the bound
      // source.
      e.Cancel = true;
    }

    // Reapplies the helper's current sort without new columns. Before the first sort SortHelper is
    // null and nothing happens.
    private void CalculateSorting()
    {
      if (SortHelper != null)
      {
        SortHelper.CalculateSorting();
      }
    }

    // Recomputes every line and the total after a sort event from the helper.
    private void SortHelper_Sorted(object sender, EventArgs e)
    {
      Calculate(-1);
    }

    private string SortString = string.Empty;

    // Backing field for DefaultRows. It stays null until a query succeeds.
    private DataRow[] _DefaultRows = null;
    private DataRow[] DefaultRows
    {
      get
      {
        // Loaded lazily once per window and cached, including an empty result. A null result (no
        // SELECT property on the table) is not cached and is retried on the next access.
        if (_DefaultRows == null)
        {
          Cursor.Current = Cursors.WaitCursor;
          try
          {
            var DT = DataTableInBindingSourceTools.GetAttachedDataTable(((BindingSource)DGVPositionen.DataSource));
            // The detail table's own SELECT statement, without any condition, is taken from its
            // extended properties. If the key is missing, nothing is loaded.
            string SelectString = DT.ExtendedProperties["SELECT"] as string;
            if (SelectString != null)
            {   //Select vorhanden
              // A typed instance of the main table is created from the data set's namespace, so
              // that its primary key and name can be used in the subquery.
              var TypeT = (AnyTable)Activator.CreateInstance(AnyTable.CreateTypedTable(WorkingDataSet.Tables[0].Namespace));
              string PKOfTypeTable = TypeT.PrimaryKey;
              var InSelectString = new System.Text.StringBuilder(SelectString);
              // Reuses the table's own SELECT and restricts it to the main row chosen by the
              // template condition (TOP 1), giving the detail rows of the defaults list.
              InSelectString.Append(" WHERE [").Append(PKOfTypeTable).Append("] IN(SELECT TOP 1 [").Append(PKOfTypeTable).Append("] FROM [").Append(TypeT.Name).Append("] WHERE ");

              // The same type-2 condition as the template lookup, so the rows come from the
              // defaults record in both modes.
              SqlConditionObject<bool> CondThis = GetTemplateCondition(TypeT);
              var DbAccess = DbManager.CreateMainDbAccess("BL_dflts");
              using (DbAccess)
              {
                // The rendered condition and a closing parenthesis complete the query to the shape
                // "<SELECT> WHERE [pk] IN(SELECT TOP 1 [pk] FROM [table] WHERE <condition>)".
                DbAccessHelpers.RenderSqlCondition(DbAccess.GetDbType(), InSelectString, CondThis, null).Append(")");
                var DataTable_ = new DataTable(DT.TableName, DT.Namespace);
                DbAccess.FillTable(DataTable_, InSelectString.ToString());
                // Select() without a filter returns every row that was loaded, and an empty array
                // is cached as well.
                _DefaultRows = DataTable_.Select();
                return _DefaultRows;
              }
            }
          }
          finally
          {
            // The cursor is reset even when there was no SELECT or the query threw.
            Cursor.Current = Cursors.Default;
          }
        }
        return _DefaultRows;
      }
    }

    //Bei jeder neuen Zeile werden die Voreinstellungswerte aus der Voreinstellungszeile übernommen.
    private void FreieBerechnungsliste_TableNewRow(object sender, DataTableNewRowEventArgs e)
    {
      //Ermitteln des PKs und dessen Ersetzung in die letzte Row der DefaultRows
      var UsedPK = DbManager.EnsurePrimaryKey(e.Row.Table, false)[0];
      // An empty or missing result leaves the new row with only its table defaults.
      var DefaultRows_ = DefaultRows;
      if ((DefaultRows_ == null) || (DefaultRows_.Length == 0))
      {
        return;
      }
      // Only the first default row is copied. Every column except the primary key is taken over,
      // so the new row keeps its own key.
      var LastFilledRow = DefaultRows_[0];

      // Copies by column name, so every column of the loaded defaults table must also exist under
      // the same name in the table of the new row.
      foreach (DataColumn DC in LastFilledRow.Table.Columns)
      {
        if (!string.Equals(DC.ColumnName, UsedPK.ColumnName))
        {
          e.Row[DC.ColumnName] = LastFilledRow[DC];
        }
      }
    }

    //Löschen mit Funktionstaste Del
    private void DGVPositionen_KeyDown(object sender, KeyEventArgs e)
    {
      // Only the Delete key is handled here. Other keys reach the grid unchanged.
      if (e.KeyCode == Keys.Delete)
      {
        // The Delete key goes through the same confirmation as the delete button.
        CmdDelete_Execute(null, null);
      }
    }

    //Löschen frei berechnungsliste
    protected override void CmdDelete_Execute(object sender, EventArgs e)
    {
      // The defaults row in "Grundeinstellung" has no deletable lines.
      if (ConfigIdP != "Grundeinstellung")
      {
        // Deletion needs bound data, a positive confirmation and then marks the form dirty.
        // Without data nothing is asked.
        if (DataTableInBindingSourceTools.DataAvailable(((BindingSource)DGVPositionen.DataSource)))
        {
          if (ConfirmDeletion(DGVPositionen, true))
          {
            GUIHelpers.DeleteRows(DGVPositionen, null);
            IsDirty = true;
          }
        }
      }
    }

    // Asks with a Yes/No question before setting the reset flag.
    private void CmdResetConfig_Execute(object sender, EventArgs e)
    {
      var q_Hinweis = new System.Text.StringBuilder();
      q_Hinweis.Append("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
      q_Hinweis.Append(Environment.NewLine);
      q_Hinweis.Append("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstellungen zurückgesetzt.)");
      if (MessageBox.Show(this, q_Hinweis.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        // Only sets a flag. The reset takes effect the next time the window opens.
        ResetConfigToDefault = true;
      }
    }


    #endregion Overwriteable


    #region Ressources and disposing

    //Ressourcencleanup
    /// <summary>
    /// Eine laufende Verwendung von Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      // Only managed cleanup runs here. The style object is released and set to null so that it is
      // not disposed twice.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        if (PCS != null)
        {
          PCS.Dispose();
          PCS = null;
        }
      }
      base.Dispose(disposing);
    }
    #endregion Ressources and disposing

    #region Vom Windows Form-Designer generierter Code

    private System.ComponentModel.IContainer components = null;
    private OKPanel PanelKopf;
    private System.Windows.Forms.Label LblBeschriftung;
    private OKTextboxLight Beschriftung;
    private OKTextboxLight Beschreibung;
    private System.Windows.Forms.Label LblBeschreibung;
    private OKPanel PanelFuss;
    private OKFormatBox Gesamt;
    private System.Windows.Forms.Label LblGesamt;
    private OKButton BtnVariableEinstellungen;
    private System.Windows.Forms.Label LblBerechnung;
    private OKTextboxLight Berechnung;
    // The grid of detail lines. It is bound through a BindingSource, which every calculation, sort
    // and new-row handler reaches through DataSource.
    private OKGrid DGVPositionen;
    // Passed to CreatedBusinessLogic when the working data set is created.
    private LateBinder lateBinder1;
    protected OKBorderEdge BorderSearchHeaderBottom;
    protected OKBorderEdge BorderSearchFooterBottom;
    private OKCommand CmdResetConfig;
    private OKButton BtnSortierung;

    // Creates the controls and lays them out: a header panel docked at the top with description,
    // label text, formula box and settings button, a footer docked at the bottom with the total,
    // and the grid filling the space between. lateBinder1 receives access descriptors for the text
    // boxes, the grid and the total.
    private void InitializeComponent()
    {
      ControlText_GUIEA controlText_GUIEA1 = new ControlText_GUIEA();
      ControlText_GUIPA controlText_GUIPA1 = new ControlText_GUIPA();
      ControlText_GUIEA controlText_GUIEA2 = new ControlText_GUIEA();
      ControlText_GUIPA controlText_GUIPA2 = new ControlText_GUIPA();
      ControlText_GUIEA controlText_GUIEA3 = new ControlText_GUIEA();
      ControlText_GUIPA controlText_GUIPA3 = new ControlText_GUIPA();
      GUIEventAccess guiEventAccess1 = new GUIEventAccess();
      GUIPropertyAccess guiPropertyAccess1 = new GUIPropertyAccess();
      GUIEventAccess guiEventAccess2 = new GUIEventAccess();
      GUIEventAccess guiEventAccess3 = new GUIEventAccess();
      GUIPropertyAccess guiPropertyAccess2 = new GUIPropertyAccess();
      GUIEventAccess guiEventAccess4 = new GUIEventAccess();
      GUIPropertyAccess guiPropertyAccess3 = new GUIPropertyAccess();
      this.Beschriftung = new OKTextboxLight();
      this.Beschreibung = new OKTextboxLight();
      this.Berechnung = new OKTextboxLight();
      this.DGVPositionen = new OKGrid();
      this.Gesamt = new OKFormatBox();
      this.PanelKopf = new OKPanel();
      this.BorderSearchHeaderBottom = new OKBorderEdge();
      this.LblBerechnung = new System.Windows.Forms.Label();
      this.BtnVariableEinstellungen = new OKButton();
      this.LblBeschriftung = new System.Windows.Forms.Label();
      this.LblBeschreibung = new System.Windows.Forms.Label();
      this.PanelFuss = new OKPanel();
      this.BorderSearchFooterBottom = new OKBorderEdge();
      this.LblGesamt = new System.Windows.Forms.Label();
      this.lateBinder1 = new LateBinder();
      this.CmdResetConfig = new OKCommand();
      this.BtnSortierung = new OKButton();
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
      this.SuspendLayout();
      // 
      // OkNavigatorContent
      // 
      this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
      this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
      this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
      this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
      this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
      this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
      this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
      this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.ControlClient;
      this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
      this.OkNavigatorContent.Size = new System.Drawing.Size(906, 647);
      this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
      this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
      // 
      // OkNavigatorControllerContent
      // 
      this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 647);
      this.OkNavigatorControllerContent.Size = new System.Drawing.Size(906, 1);
      // 
      // OkPanelContent
      // 
      this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.OkPanelContent.Controls.Add(this.DGVPositionen);
      this.OkPanelContent.Controls.Add(this.PanelFuss);
      this.OkPanelContent.Controls.Add(this.PanelKopf);
      this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
      this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
      // 
      // OkHeaderGroupMain
      // 
      this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
      this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
      this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
      this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
      this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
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
      this.OkPanelButtonBar.Controls.Add(this.BtnSortierung);
      this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
      this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
      this.OkPanelButtonBar.TabIndex = 0;
      this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
      this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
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
      this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnSortierung, 0);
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
      // Beschriftung
      // 
      this.Beschriftung.Chars_Allowed = "";
      this.Beschriftung.Location = new System.Drawing.Point(108, 64);
      this.Beschriftung.MarkTextOnEnter = true;
      this.Beschriftung.Name = "Beschriftung";
      this.Beschriftung.ProvidedInfo = "";
      this.Beschriftung.Size = new System.Drawing.Size(585, 20);
      this.Beschriftung.TabIndex = 1;
      this.Beschriftung.TabOnEnterKey = true;
      // 
      // Beschreibung
      // 
      this.Beschreibung.Chars_Allowed = "";
      this.Beschreibung.Location = new System.Drawing.Point(108, 14);
      this.Beschreibung.MarkTextOnEnter = true;
      this.Beschreibung.Multiline = true;
      this.Beschreibung.Name = "Beschreibung";
      this.Beschreibung.ProvidedInfo = "";
      this.Beschreibung.Size = new System.Drawing.Size(585, 44);
      this.Beschreibung.TabIndex = 0;
      this.Beschreibung.TabOnEnterKey = true;
      // 
      // Berechnung
      // 
      this.Berechnung.Chars_Allowed = "";
      this.Berechnung.Enabled = false;
      this.Berechnung.Location = new System.Drawing.Point(108, 100);
      this.Berechnung.MarkTextOnEnter = true;
      this.Berechnung.Name = "Berechnung";
      this.Berechnung.ProvidedInfo = "";
      this.Berechnung.Size = new System.Drawing.Size(776, 20);
      this.Berechnung.TabIndex = 3;
      this.Berechnung.TabOnEnterKey = true;
      // 
      // DGVPositionen
      // 
      this.DGVPositionen.AllowUserToOrderColumns = true;
      this.DGVPositionen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DGVPositionen.Dock = System.Windows.Forms.DockStyle.Fill;
      this.DGVPositionen.DrawInfoNoData = false;
      this.DGVPositionen.Location = new System.Drawing.Point(0, 135);
      this.DGVPositionen.Name = "DGVPositionen";
      this.DGVPositionen.NonSortableMode = true;
      this.DGVPositionen.RowHeadersWidth = 20;
      this.DGVPositionen.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.DGVPositionen.Size = new System.Drawing.Size(893, 458);
      this.DGVPositionen.TabIndex = 2;
      this.DGVPositionen.SortRequest += new OKGrid.SortRequestHandler(this.DGVPositionen_SortRequest);
      // 
      // Gesamt
      // 
      this.Gesamt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.Gesamt.Chars_Allowed = "";
      this.Gesamt.Enabled = false;
      this.Gesamt.Location = new System.Drawing.Point(687, 15);
      this.Gesamt.MarkTextOnEnter = true;
      this.Gesamt.Name = "Gesamt";
      this.Gesamt.PersistedGlobalSettings = this.PersistedGlobalSettings;
      this.Gesamt.ProvidedInfo = "";
      this.Gesamt.Size = new System.Drawing.Size(185, 20);
      this.Gesamt.TabIndex = 0;
      this.Gesamt.TabOnEnterKey = true;
      this.Gesamt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // PanelKopf
      // 
      this.PanelKopf.Controls.Add(this.BorderSearchHeaderBottom);
      this.PanelKopf.Controls.Add(this.LblBerechnung);
      this.PanelKopf.Controls.Add(this.Berechnung);
      this.PanelKopf.Controls.Add(this.BtnVariableEinstellungen);
      this.PanelKopf.Controls.Add(this.LblBeschriftung);
      this.PanelKopf.Controls.Add(this.Beschriftung);
      this.PanelKopf.Controls.Add(this.Beschreibung);
      this.PanelKopf.Controls.Add(this.LblBeschreibung);
      this.PanelKopf.Dock = System.Windows.Forms.DockStyle.Top;
      this.PanelKopf.Location = new System.Drawing.Point(0, 0);
      this.PanelKopf.Name = "PanelKopf";
      this.PanelKopf.Size = new System.Drawing.Size(893, 135);
      this.PanelKopf.TabIndex = 1;
      // 
      // BorderSearchHeaderBottom
      // 
      this.BorderSearchHeaderBottom.AutoSize = false;
      this.BorderSearchHeaderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.BorderSearchHeaderBottom.Location = new System.Drawing.Point(0, 134);
      this.BorderSearchHeaderBottom.Name = "BorderSearchHeaderBottom";
      this.BorderSearchHeaderBottom.Size = new System.Drawing.Size(893, 1);
      this.BorderSearchHeaderBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
      this.BorderSearchHeaderBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
      this.BorderSearchHeaderBottom.TabIndex = 0;
      this.BorderSearchHeaderBottom.TabStop = false;
      this.BorderSearchHeaderBottom.Text = "okBorderEdge1";
      // 
      // LblBerechnung
      // 
      this.LblBerechnung.BackColor = System.Drawing.Color.Transparent;
      this.LblBerechnung.Location = new System.Drawing.Point(14, 101);
      this.LblBerechnung.Name = "LblBerechnung";
      this.LblBerechnung.Size = new System.Drawing.Size(88, 19);
      this.LblBerechnung.TabIndex = 0;
      this.LblBerechnung.Text = "Berechnung:";
      this.LblBerechnung.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // BtnVariableEinstellungen
      // 
      this.BtnVariableEinstellungen.ButtonStyle = ButtonStyle.Custom1;
      this.BtnVariableEinstellungen.Location = new System.Drawing.Point(699, 61);
      this.BtnVariableEinstellungen.Name = "BtnVariableEinstellungen";
      this.BtnVariableEinstellungen.Size = new System.Drawing.Size(185, 28);
      this.BtnVariableEinstellungen.TabIndex = 2;
      this.BtnVariableEinstellungen.TabStop = false;
      this.BtnVariableEinstellungen.Values.Text = "&Variable Einstellungen...";
      // 
      // LblBeschriftung
      // 
      this.LblBeschriftung.BackColor = System.Drawing.Color.Transparent;
      this.LblBeschriftung.Location = new System.Drawing.Point(14, 65);
      this.LblBeschriftung.Name = "LblBeschriftung";
      this.LblBeschriftung.Size = new System.Drawing.Size(88, 19);
      this.LblBeschriftung.TabIndex = 0;
      this.LblBeschriftung.Text = "Beschriftung:";
      this.LblBeschriftung.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // LblBeschreibung
      // 
      this.LblBeschreibung.BackColor = System.Drawing.Color.Transparent;
      this.LblBeschreibung.Location = new System.Drawing.Point(14, 15);
      this.LblBeschreibung.Name = "LblBeschreibung";
      this.LblBeschreibung.Size = new System.Drawing.Size(88, 19);
      this.LblBeschreibung.TabIndex = 0;
      this.LblBeschreibung.Text = "Beschreibung:";
      this.LblBeschreibung.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // PanelFuss
      // 
      this.PanelFuss.Controls.Add(this.BorderSearchFooterBottom);
      this.PanelFuss.Controls.Add(this.Gesamt);
      this.PanelFuss.Controls.Add(this.LblGesamt);
      this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.PanelFuss.Location = new System.Drawing.Point(0, 593);
      this.PanelFuss.Name = "PanelFuss";
      this.PanelFuss.Size = new System.Drawing.Size(893, 50);
      this.PanelFuss.TabIndex = 0;
      // 
      // BorderSearchFooterBottom
      // 
      this.BorderSearchFooterBottom.AutoSize = false;
      this.BorderSearchFooterBottom.Dock = System.Windows.Forms.DockStyle.Top;
      this.BorderSearchFooterBottom.Location = new System.Drawing.Point(0, 0);
      this.BorderSearchFooterBottom.Name = "BorderSearchFooterBottom";
      this.BorderSearchFooterBottom.Size = new System.Drawing.Size(893, 1);
      this.BorderSearchFooterBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
      this.BorderSearchFooterBottom.StateCommon.ColorStyle = PaletteColorStyle.Solid;
      this.BorderSearchFooterBottom.TabIndex = 0;
      this.BorderSearchFooterBottom.TabStop = false;
      this.BorderSearchFooterBottom.Text = "okBorderEdge1";
      // 
      // LblGesamt
      // 
      this.LblGesamt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.LblGesamt.BackColor = System.Drawing.Color.Transparent;
      this.LblGesamt.Location = new System.Drawing.Point(525, 16);
      this.LblGesamt.Name = "LblGesamt";
      this.LblGesamt.Size = new System.Drawing.Size(156, 19);
      this.LblGesamt.TabIndex = 0;
      this.LblGesamt.Text = "Gesamt:";
      this.LblGesamt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lateBinder1
      // 
      controlText_GUIEA1.EventCategory = EventAccessCategory.PropertyValueChanged;
      controlText_GUIEA1.Name = "Beschriftung.Text.ValueChanged";
      controlText_GUIEA1.Owner = this.Beschriftung;
      controlText_GUIPA1.Name = "Beschriftung.Text";
      controlText_GUIPA1.Owner = this.Beschriftung;
      controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
      controlText_GUIEA2.EventCategory = EventAccessCategory.PropertyValueChanged;
      controlText_GUIEA2.Name = "Beschreibung.Text.ValueChanged";
      controlText_GUIEA2.Owner = this.Beschreibung;
      controlText_GUIPA2.Name = "Beschreibung.Text";
      controlText_GUIPA2.Owner = this.Beschreibung;
      controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
      controlText_GUIEA3.EventCategory = EventAccessCategory.PropertyValueChanged;
      controlText_GUIEA3.Name = "Berechnung.Text.ValueChanged";
      controlText_GUIEA3.Owner = this.Berechnung;
      controlText_GUIPA3.Name = "Berechnung.Text";
      controlText_GUIPA3.Owner = this.Berechnung;
      controlText_GUIEA3.ParentPropertyAccess = controlText_GUIPA3;
      guiEventAccess1.EventCategory = EventAccessCategory.PropertyValueChanged;
      guiEventAccess1.Name = "DGVPositionen.AllowUserToAddRows.ValueChanged";
      guiEventAccess1.Owner = this.DGVPositionen;
      guiPropertyAccess1.Name = "DGVPositionen.AllowUserToAddRows";
      guiPropertyAccess1.Owner = this.DGVPositionen;
      guiPropertyAccess1.Property = "AllowUserToAddRows";
      guiEventAccess1.ParentPropertyAccess = guiPropertyAccess1;
      guiEventAccess2.Event = "Load";
      guiEventAccess2.EventCategory = EventAccessCategory.Event;
      guiEventAccess2.Name = "FreieBerechnungslisteDiskret.Load";
      guiEventAccess2.Owner = this;
      guiEventAccess3.EventCategory = EventAccessCategory.PropertyValueChanged;
      guiEventAccess3.Name = "Gesamt.ValueText.ValueChanged";
      guiEventAccess3.Owner = this.Gesamt;
      guiPropertyAccess2.Name = "Gesamt.ValueText";
      guiPropertyAccess2.Owner = this.Gesamt;
      guiPropertyAccess2.Property = "ValueText";
      guiEventAccess3.ParentPropertyAccess = guiPropertyAccess2;
      guiEventAccess4.EventCategory = EventAccessCategory.PropertyValueChanged;
      guiEventAccess4.Name = "DGVPositionen.DataSource.ValueChanged";
      guiEventAccess4.Owner = this.DGVPositionen;
      guiPropertyAccess3.Name = "DGVPositionen.DataSource";
      guiPropertyAccess3.Owner = this.DGVPositionen;
      guiPropertyAccess3.Property = "DataSource";
      guiEventAccess4.ParentPropertyAccess = guiPropertyAccess3;
      this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
      this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
      this.lateBinder1.BindingEvents.Add(controlText_GUIEA3);
      this.lateBinder1.BindingEvents.Add(guiEventAccess1);
      this.lateBinder1.BindingEvents.Add(guiEventAccess2);
      this.lateBinder1.BindingEvents.Add(guiEventAccess3);
      this.lateBinder1.BindingEvents.Add(guiEventAccess4);
      this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
      this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
      this.lateBinder1.BindingProperties.Add(controlText_GUIPA3);
      this.lateBinder1.BindingProperties.Add(guiPropertyAccess3);
      this.lateBinder1.BindingProperties.Add(guiPropertyAccess1);
      this.lateBinder1.BindingProperties.Add(guiPropertyAccess2);
      this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
      this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 395);
      this.lateBinder1.EditOnSelect = false;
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
      // BtnSortierung
      // 
      this.BtnSortierung.Location = new System.Drawing.Point(13, 394);
      this.BtnSortierung.Name = "BtnSortierung";
      this.BtnSortierung.Size = new System.Drawing.Size(85, 25);
      this.BtnSortierung.TabIndex = 16;
      this.BtnSortierung.Values.Text = "Neu sortieren";
      // 
      // FreieBerechnungslisteDiskret
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(1008, 730);
      this.ContentAreaFixedSize = false;
      this.CreateTabPagesMenu = false;
      this.MaskViewMode = ViewMode.Panel;
      this.Name = "FreieBerechnungslisteDiskret";
      this.Text = "OfficeFreund  -  Mandant: ";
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
      this.ResumeLayout(false);
    }

    #endregion Vom Windows Form-Designer generierter Code
  }
}
