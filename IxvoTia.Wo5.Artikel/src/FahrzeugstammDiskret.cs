/*
 * Edits one vehicle master record in a two-page window: the first page holds the vehicle's header
 * fields, the second a tyre grid. The menu and plugin attributes register five entry points, and
 * the ConfigIdP part of each picks the mode in HandleConfigIdPsOnInitialization, which builds
 * WorkingDataSet through CreatedBusinessLogic and binds the three choice combos. The overrides
 * GetDataSetURI, GetTemplateCondition, GetDataSet and GetNewMainRow take their type key from
 * FahrzeugTypID, which is 1 for a vehicle row and 2 for the preset template. Closing runs
 * OnValidateOnExit and then OnSaveOnExit, which writes the set, reports the key through the
 * callback and stores the grid layout as a FahrzeugstammDiskretState that OnLoad restores.
 * InvokeService runs the same validate-then-save sequence without the user and opens the window
 * modally only when that does not succeed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Artikel
{
    #region UserAccess Registration

    // The text before '+' matches the ConfigIdP cases handled in HandleConfigIdPsOnInitialization.
    // The text after it matches the ConfigIdF test in FahrzeugTypID.
    [MenuListedPluginExt("KIT", "FahrzeugstammDiskret", "NeuVonTemplate+Fahrzeug", "Fahrzeug", "Neu", "Erstellen Sie ein neues Fahrzeug.", "#E2C10E", MenuCategorys.Artikel, "Fahrzeug (neu)", "KIT2.0000", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Read | OfficeKit.UserAccessRights.Right.Write, "OF.PL.Fahrzeugstamm", false)]
    [GUIPlugin("KIT", "FahrzeugstammDiskret", "Bearbeiten+Fahrzeug", "Fahrzeug", "bearbeiten", "Bearbeiten Sie dieses Fahrzeug.", "#E2C10E")]
    [GUIPlugin("KIT", "FahrzeugstammDiskret", "NeuAlsKopie+Fahrzeug", "Fahrzeug", "Neu als Kopie", "Erstellen Sie ein neues Fahrzeug als Kopie eines bestehenden.", "#E2C10E")]
    [GUIPlugin("KIT", "FahrzeugstammDiskret", "VonSichSelbst+Fahrzeug", "Fahrzeug", "Neu", "Erstellen Sie ein neues Fahrzeug.", "#E2C10E")]
    [MenuListedPluginExt("KIT", "FahrzeugstammDiskret", "Grundeinstellung+Fahrzeug", "Fahrzeug", "Voreinstellungen", "Verändern Sie die Voreinstellungen für neue Fahrzeuge.", "#270EE2", MenuCategorys.Grundeinstellungen, "Fahrzeug (Voreinstellungen)", "KIT6.0002", StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.FullAccess, "OF.PL.Fahrzeugstamm", false)]
    #endregion
    public sealed class FahrzeugstammDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// Used as the Name of each page in InitializeComponent, and compared in
        /// FocusFirstNeededControl.
        /// </summary>
        private const string PageName_PageStammdaten = "PageStammdaten";
        private const string PageName_PageReifen = "PageReifen";
        /// <summary>
        /// Column name in the main table. It is used both for the template lookup and on new rows.
        /// </summary>
        private const string FahrzeugTyp_FixedChoiceID = "FahrzeugTyp_FixedChoiceID";

        /// <summary>
        /// Created in CustomSettings from PluginColor. Every StyleHelper.ActiveStyle call there
        /// reads it, so it is null until then.
        /// </summary>
        private PluginColorStyle PCS;
        /// <summary>
        /// Null when creating a vehicle. After a successful save it holds the generated key.
        /// </summary>
        private TypedTableTypedKey<TFahrzeug, int> CtorID;
        /// <summary>
        /// Only the constructors that take a callback set it, so it stays null for the ExistingID
        /// constructor. OnSaveOnExit sends the saved key through it after a close that was not
        /// cancelled.
        /// </summary>
        private CallbackMessages<TypedTableTypedKey<TFahrzeug, int>> NewFahrzeugstammID_Callback;
        private Dictionary<string, string> CtorPresets;
        private TableKey RelatedID;
        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        #region State Memento

        /// <summary>
        /// Per-form state that holds only the tyre grid's layout. SaveState fills it on close and
        /// GetStoredState reads it back when the window loads. Both use the fixed key
        /// "{0}.{1}.State_FahrzeugstammDiskret".
        /// </summary>
        private sealed class FahrzeugstammDiskretState : NoInternalDataMemento, SimmoTech.Utils.Serialization.IOwnedDataSerializableAndRecreatable, SimmoTech.Utils.Serialization.IOwnedDataSerializable, ISerializationDataNesting
        {
            /// <summary>
            /// Null when no layout has been captured. SaveState fills it from the grid's GetState,
            /// and AttachState hands it back to the grid's SetState.
            /// </summary>
            internal Memento ReifenGridState;

            /// <summary>
            /// Leaves ReifenGridState null. DeserializeOwnedData fills it afterwards when the
            /// stored flag says a layout follows.
            /// </summary>
            public FahrzeugstammDiskretState()
            { }

            /// <summary>
            /// Reports the state class itself as the owner type, not the form.
            /// </summary>
            public override Type MementoOwnerType
            {
                get { return typeof(FahrzeugstammDiskretState); }
            }

            /// <summary>
            /// Mask for the BitVector32 indexer, which is the lowest bit. Another flag would need a
            /// bit of its own, such as 2, so the two masks do not overlap.
            /// </summary>
            private const int HasReifenGridState = 1;

            private System.Collections.Specialized.BitVector32 GetSerializationContext()
            {
                // Bit mask 1 marks whether a grid state follows in the stream. Changing the mask
                // or the write order makes already stored states unreadable.
                return new System.Collections.Specialized.BitVector32 {
                        [HasReifenGridState] = ReifenGridState != null
                    };
            }

            /// <summary>
            /// With a layout present, the stream holds the flags with bit 1 set, followed by the
            /// memento. Without one, it holds only the flags with bit 1 clear.
            /// </summary>
            public void SerializeOwnedData(SimmoTech.Utils.Serialization.SerializationWriter writer, object context)
            {
                System.Collections.Specialized.BitVector32 serContext = GetSerializationContext();
                // The flags are written first, then the optional object. DeserializeOwnedData must
                // read in the same order.
                writer.WriteOptimized(serContext);

                if (serContext[HasReifenGridState])
                {
                    writer.WriteObject(ReifenGridState);
                }
            }

            /// <summary>
            /// When the flag bit is clear, nothing more is read and ReifenGridState keeps the null
            /// it had after construction.
            /// </summary>
            public void DeserializeOwnedData(SimmoTech.Utils.Serialization.SerializationReader reader, object context)
            {
                System.Collections.Specialized.BitVector32 serContext = reader.ReadOptimizedBitVector32();

                if (serContext[HasReifenGridState])
                {
                    // A stored object that is not a Memento ends up as null rather than throwing.
                    ReifenGridState = reader.ReadObject() as Memento;
                }
            }

            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                if (ReifenGridState != null)
                {
                    // Only a present grid state is reported as nested data, matching what
                    // SerializeOwnedData writes.
                    yield return new NestedDataGetter(() => ReifenGridState);
                }
            }
        }
        #endregion

        /// <summary>
        /// Only builds, styles and wires the controls. No data exists yet: WorkingDataSet is
        /// created later in HandleConfigIdPsOnInitialization, and the fields set by the other
        /// constructors are filled in after this body returns.
        /// </summary>
        public FahrzeugstammDiskret()
        {
            /* Wegen der Gui-Designer Problematik muss er folgende Position genau hier sein.
                * Wenn man einen Konstruktor mit Parametern verwendet der dann InitializeComponents aufruft,
                * verliert dieser Konstruktor seine Signatur und kann nicht aus der Programm-Element-Position eines Menüeintrages referenziert werden.
                * Wenn man vor diesem Konstruktor einen weitere einfügt der seine Signatur (Parametertypen) behält,
                * und danach diese Konstruktor aufruft wird der Guidesigner diesen auch bearbeiten können.
                * Das heißt der erste Konstruktor bleibt der Standardkonstruktor den der Designer und der Rest der Welt gemeinsam verwenden
                */
            this.SuspendLayout();
            InitializeComponent();// hiermit wird konnte er das Control-Tree baum erfolgreich initialisieren
            // InitializeComponent sets AutoScaleMode to Inherit. These two lines replace it with
            // DPI scaling against a 96 DPI base, so they must follow that call.
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            // Passing false resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);


            AttachContextInfos();
            // The Wo5Colors label colours replace the Gainsboro back colour that
            // InitializeComponent gives each label.
            SetLableForeColors();
            SetLableBackColors();

            // Applies the editable preset first (new rows allowed; the preset mode turns them off in
            // HandleConfigIdPsOnInitialization). The lines below then set the edit mode, row deletion and row
            // headers, so they must stay after this call.
            base.SetGridLayout(DGVReifenAllgemein, GridAppearance.MasterEditable_NoAutomticLayout);

            DGVReifenAllgemein.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            DGVReifenAllgemein.AllowUserToDeleteRows = true;
            DGVReifenAllgemein.RowHeadersVisible = true;
            // Row header selection lets the user mark a whole row, which the grid needs before the
            // Delete key can remove it as AllowUserToDeleteRows permits.
            DGVReifenAllgemein.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            // Keeps row error icons hidden in the row headers.
            DGVReifenAllgemein.ShowRowErrors = false;
            // Sorting goes through DGVReifenAllgemein_SortRequest, which can refuse it while a row
            // is being edited.
            DGVReifenAllgemein.SortRequest += DGVReifenAllgemein_SortRequest;

            //jetzt die Ereignisbehandlung anfügen
            this.OkNavigatorContent.SelectedPageChanged += this.OkNavigatorContent_SelectedPageChanged;

            // Each edit button opens the matching choice editor as a modal plugin.
            // Modellbezeichnung_EditButtonClick shows the flow that all three share.
            this.Hersteller.EditButtonClick += Hersteller_EditButtonClick;
            this.Modellbezeichnung.EditButtonClick += Modellbezeichnung_EditButtonClick;
            this.LaufleistungEinheit.EditButtonClick += LaufleistungEinheit_EditButtonClick;


            // Tab from the multiline notes field continues into the tyre grid on the other page.
            this.BemerkungFahrzeug.NextTabControl = this.DGVReifenAllgemein;

            // Input limits: FIN 17, HSN 4, TSN 8, plate 12 characters.
            FIN.MaxLength = 17;
            HSN.MaxLength = 4;
            TSN.MaxLength = 8;
            KFZKennzeichen.MaxLength = 12;
            
        }


        /// <summary>
        /// Verhindert, dass die letzte editierte Zeile mit sortiert wird
        /// </summary>
        private void DGVReifenAllgemein_SortRequest(object sender, OKGrid.SortRequestEventArgs e)
        {
            // While the current row or cell still has unsaved edits, sorting is refused. Otherwise
            // the edited row would move away from the cursor.
            e.Cancel = DGVReifenAllgemein.IsCurrentRowDirty || DGVReifenAllgemein.IsCurrentCellDirty || DGVReifenAllgemein.IsCurrentCellInEditMode;
        }


        /// <summary>
        /// A null key means a new vehicle. The callback receives the key that was generated on
        /// save.
        /// </summary>
        public FahrzeugstammDiskret(CallbackMessages<TypedTableTypedKey<TFahrzeug, int>> NewFahrzeugstammID_Callback)
            : this((TypedTableTypedKey<TFahrzeug, int>)null, NewFahrzeugstammID_Callback)
        {
        }

        /// <summary>
        /// Opens an existing vehicle without a callback. The key goes into CtorID just as a
        /// template key does, and the ConfigIdP mode decides how CreatedBusinessLogic uses it.
        /// </summary>
        public FahrzeugstammDiskret(TypedTableTypedKey<TFahrzeug, int> ExistingID)
            : this(ExistingID, null)
        {
        }

        /// <summary>
        /// Chains on with no related key and no presets.
        /// </summary>
        public FahrzeugstammDiskret(TypedTableTypedKey<TFahrzeug, int> TemplateID, CallbackMessages<TypedTableTypedKey<TFahrzeug, int>> NewFahrzeugstammID_Callback)
            : this(TemplateID, NewFahrzeugstammID_Callback, null)
        {
        }

        public FahrzeugstammDiskret(TypedTableTypedKey<TFahrzeug, int> TemplateID, CallbackMessages<TypedTableTypedKey<TFahrzeug, int>> NewFahrzeugstammID_Callback, Dictionary<string, string> Presets)
            : this(TemplateID, NewFahrzeugstammID_Callback, null, Presets)
        {
        }

        public FahrzeugstammDiskret(TypedTableTypedKey<TFahrzeug, int> TemplateID, CallbackMessages<TypedTableTypedKey<TFahrzeug, int>> NewFahrzeugstammID_Callback, TableKey RelatedID, Dictionary<string, string> Presets)
            : this()
        {
            // The chained this() call has already built the controls. Only the data fields are
            // stored here, and they are read later during initialization.
            this.CtorID = TemplateID;
            this.NewFahrzeugstammID_Callback = NewFahrzeugstammID_Callback;

            this.CtorPresets = Presets;
            this.RelatedID = RelatedID;
        }
        #region Benutzerdefinierte Helper
        #region ContextView
        /// <summary>
        /// View on a Desired Context(Element)
        /// </summary>
        protected override void OnContextInformation(object sender, OKInfoEventArgs e)
        {
            // Only passes the event on to the base class.
            base.OnContextInformation(sender, e);
        }
        private void AttachContextInfos()
        {

        }
        #endregion
        #endregion

        protected override void CustomSettings()
        {
            base.CustomSettings();
            // PCS must exist before the styling calls below use it.
            PCS = new PluginColorStyle(this.PluginColor);
            
            
            //Styling der GroupBoxen und des Gridview erfolgt über den PluginColorStyle
            StyleHelper.ActiveStyle(DGVReifenAllgemein, PCS);
            StyleHelper.ActiveStyle(HGrpHauptdaten, PCS);
            StyleHelper.ActiveStyle(HGrpWartungService, PCS);
            StyleHelper.ActiveStyle(HGrpBemerkungen, PCS);
            StyleHelper.ActiveStyle(HGrpReifenAllgemein, PCS);
            StyleHelper.ActiveStyle(Laufleistung, PCS);
            StyleHelper.ActiveStyle(DateErstzulassung, PCS);
            StyleHelper.ActiveStyle(DateHUAU, PCS);
            StyleHelper.ActiveStyle(DateLetzterService, PCS);
			StyleHelper.ActiveStyle(KFZKennzeichen, PCS);
			StyleHelper.ActiveStyle(FIN, PCS);
            StyleHelper.ActiveStyle(HSN, PCS);
            StyleHelper.ActiveStyle(TSN, PCS);
			StyleHelper.ActiveStyle(BemerkungFahrzeug, PCS);
			StyleHelper.ActiveStyle(Hersteller, PCS);
			StyleHelper.ActiveStyle(Modellbezeichnung, PCS);
            StyleHelper.ActiveStyle(LaufleistungEinheit, PCS);
        }
        protected override void OnShown(EventArgs e)
        {
            //Änderungsmarker in der Leiste hinzufügen
            //State Management für die Eingabeprüfung auf die ColorProvider
            this.Hersteller.SelectedIndexChanged += new System.EventHandler(this.SetIsDirty);
            this.Modellbezeichnung.SelectedIndexChanged += new System.EventHandler(this.SetIsDirty);
            this.DateErstzulassung.TextChanged += new System.EventHandler(SetIsDirty);
            this.KFZKennzeichen.TextChanged += new System.EventHandler(SetIsDirty);
			this.FIN.TextChanged += new System.EventHandler(this.SetIsDirty);
			this.HSN.TextChanged += new System.EventHandler(this.SetIsDirty);
			this.TSN.TextChanged += new System.EventHandler(this.SetIsDirty);
            this.Laufleistung.TextChanged += new System.EventHandler(this.SetIsDirty);
            this.LaufleistungEinheit.SelectedIndexChanged += new System.EventHandler(this.SetIsDirty);
            this.DateHUAU.TextChanged += new System.EventHandler(this.SetIsDirty);
            this.DateLetzterService.TextChanged += new System.EventHandler(this.SetIsDirty);
            this.BemerkungFahrzeug.TextChanged += new System.EventHandler(this.SetIsDirty);

            // A tyre grid edit counts as a change as soon as a cell turns dirty, before its value
            // is committed.
            this.DGVReifenAllgemein.CurrentCellDirtyStateChanged += new System.EventHandler(this.SetIsDirty);
            

            // The handlers above are attached only now, after the data has been bound. Filling the
            // controls during load therefore does not count as a user change, and any flag raised
            // earlier is cleared here.
            this.IsDirty = false;// , damit der Anfangs Value initial nicht gesetzt wird
            //Ende State Management


            //Nun muse noch der Anfangsfrocus gesetzt werden! 
            //Es ist zwecklos im Konstruktor die erste Seite über KryptonNavigator.SelectedPage zu aktivieren.
            FocusFirstNeededControl(PageName_PageStammdaten);


            // Calling the base last raises the Shown event only after the dirty handlers and the
            // first focus are in place.
            base.OnShown(e);


        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Each drop-down list is set to the width its combo has once base loading has
            // finished.
            this.Hersteller.DropDownWidth = this.Hersteller.Width;
            this.Modellbezeichnung.DropDownWidth = this.Modellbezeichnung.Width;
            this.LaufleistungEinheit.DropDownWidth = this.LaufleistungEinheit.Width;
            
            // Restores the saved grid layout after the base load has set up the controls.
            this.GetStoredState();
        }

        /// <summary>
        /// Covers the same labels as SetLableBackColors. The notes field and the tyre grid have no
        /// label here.
        /// </summary>
        private void SetLableForeColors()
        {
            HerstellerLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ModellbezeichnungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            
            DateErstzulassungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
			this.KFZKennzeichenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
			FINLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            HSNLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            TSNLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LaufleistungLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DateHUAULbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DateLetzterServiceLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;

        }
        private void SetLableBackColors()
        {
            HerstellerLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            ModellbezeichnungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            
            DateErstzulassungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
			this.KFZKennzeichenLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
			FINLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            HSNLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            TSNLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            LaufleistungLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            DateHUAULbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            DateLetzterServiceLbl.BackColor = Wo5Colors.DescriptionLableBackColor;
            
        }

        /// <summary>
        /// Maps ConfigIdP to the kind of working copy: NeuAlsKopie copies an existing row,
        /// NeuVonTemplate starts from the preset, Bearbeiten edits the stored row and
        /// Grundeinstellung edits the preset itself. VonSichSelbst and any unknown value leave
        /// WType at Undefined.
        /// </summary>
        protected override void HandleConfigIdPsOnInitialization()
        {
            base.HandleConfigIdPsOnInitialization();
            WorkingDataSetType WType = WorkingDataSetType.Undefined;

            switch (this.ConfigIdP)
            {
                case "NeuAlsKopie":
                    WType = WorkingDataSetType.CreateCopy;
                    break;
                case "NeuVonTemplate":
                    WType = WorkingDataSetType.CreateFromTemplate;
                    break;
                case "Bearbeiten":
                    WType = WorkingDataSetType.EditOriginal;
                    break;
                case "Grundeinstellung":
                    WType = WorkingDataSetType.EditTemplate;
                    //Nur eine Zeile für die Voreinstellungen
                    this.DGVReifenAllgemein.AllowUserToAddRows = false;
                    this.DGVReifenAllgemein.AllowUserToDeleteRows = false;
                    break;
                case "VonSichSelbst":
                    break;
            }

            this.BLidFormat = "{0}.{1}.{5}";
            this.CostumBLId = "Allgemein";

            // CtorID is null for a new vehicle. For "VonSichSelbst", WType stays Undefined.
            this.WorkingDataSet = this.CreatedBusinessLogic<TFahrzeug>(CtorID, WType, typeof(BusinessClassBase), this.lateBinder1);
            // Hersteller, Modellbezeichnung und Einheit als Auswahl ihrer Spalte des Fahrzeugs, wie Einheit und MWSt des Artikels.
            ArtikelDiskret.BindChoice(Hersteller, WorkingDataSet.Tables["TFahrzeug"], "TFahrzeugHersteller_FixedChoice");
            ArtikelDiskret.BindChoice(Modellbezeichnung, WorkingDataSet.Tables["TFahrzeug"], "TFahrzeugModellbezeichnung_FixedChoice");
            ArtikelDiskret.BindChoice(LaufleistungEinheit, WorkingDataSet.Tables["TFahrzeug"], "TArtikelEinheit_FixedChoice");
            
            if (WType == WorkingDataSetType.CreateFromTemplate)
            {
                // The row copied from the template still carries type 2. Writing FahrzeugTypID (1)
                // here turns it into a vehicle row. This must run after CreatedBusinessLogic has
                // built WorkingDataSet.
                this.WorkingDataSet.Tables[0].Rows[0][(new TFahrzeugTyp_FixedChoice()).PrimaryKey] = FahrzeugTypID;
            }
        }

        protected override void HandleConfigIdFsOnInitialization()
        {
            base.HandleConfigIdFsOnInitialization();
        }

        #region Nechste Schicht (DateSet öffnen) für den Wechsel von Automatic-Password-Transaktion auf Wo5-Login-Transaktion
        protected override string GetDataSetURI()
        {
            // The data set name pairs the company id with this form, under "Allgemein", the same
            // name set as CostumBLId.
            return OfficeKitHelpers.GetDataSetURI(
                    OfficeKitHelpers.DataSetTarget.bo,
                    ((IPluginHelperHandling)this).GetPluginInfo(),
                    string.Format("{0}.FahrzeugstammDiskret", PluginInit.CompanyId), "Allgemein");
        }

        /// <summary>
        /// Filters the preset row. With ConfigIdF "Fahrzeug", preset mode gives 2 + 0 = 2 and every
        /// other mode gives 1 + 1 = 2, so the filter always asks for type 2. With another ConfigIdF
        /// it yields -1 + 0 = -1 or -1 + 1 = 0.
        /// </summary>
        protected override SqlConditionObject<bool> GetTemplateCondition(AnyTable TableType)
        {
            return (new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int>(
                    new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(TableType.Name, FahrzeugTyp_FixedChoiceID),
                    new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>(FahrzeugTypID + ((this.ConfigIdP == "Grundeinstellung") ? 0 : 1))));
        }

        /// <summary>
        /// Loads through the base and then checks that the loaded main row belongs to the same type
        /// pair as this form's mode.
        /// </summary>
        protected override SimmoTech.Utils.Data.FastSerializableDataSet GetDataSet(SqlConditionObject<bool> Condition)
        {
            SimmoTech.Utils.Data.FastSerializableDataSet result = base.GetDataSet(Condition);

            // Only its Name and PrimaryKey are used here: the name finds the type table in the
            // result and the key column reads the type from the main row.
            TFahrzeugTyp_FixedChoice ArtTable = new TFahrzeugTyp_FixedChoice();
            if (result.Tables[0].Rows.Count == 0) return result;
            bool IsConsequent = false;
            // Only the first row of the main table is tested, reached through the relation whose
            // child is the main table.
            foreach (DataRelation ChildRelation in result.Tables[ArtTable.Name].ChildRelations)
            {
                if (ChildRelation.ChildTable == result.Tables[0])
                {
                    // Integer division groups type keys in pairs: (1+1)/2 = 1 and (2+1)/2 = 1,
                    // while (3+1)/2 = 2. A loaded row of type 1 or 2 passes for FahrzeugTypID 1 or
                    // 2. Type 0 or 3 does not.
                    IsConsequent = ((System.Int32)ChildRelation.ChildTable.Rows[0][ArtTable.PrimaryKey] + 1) / 2 == (FahrzeugTypID + 1) / 2;
                    // The first matching relation decides, and any later ones are not looked at.
                    break;
                }
            }

            // This also throws when no child relation of the type table points at the main table,
            // because IsConsequent then stays false. An empty result never reaches this line,
            // since it returned unchecked above.
            if (!IsConsequent) throw new InvalidOperationException("ConfigID und DatenSatz widersprechen sich im Fahrzeugtyp!");

            return result;
        }

        protected override DataRow GetNewMainRow(DataTable MainTable)
        {
            DataRow newMainSchemaRow = base.GetNewMainRow(MainTable); //es muss: base.GetNewMainRow(MainTable); ausgeführt werden 

            // A new row gets the type of this form's mode: 2 in preset mode (the template), 1
            // otherwise. For a row created from the template, HandleConfigIdPsOnInitialization
            // overwrites it afterwards.
            newMainSchemaRow[FahrzeugTyp_FixedChoiceID] = FahrzeugTypID;
            return newMainSchemaRow;
        }

        protected override void MakeTemplateChildTables(DataTable Table)
        {
            base.MakeTemplateChildTables(Table);
        }

        #endregion

        #region User / Focus Callbacks

        /// <summary>
        /// Type key for this form. With ConfigIdF "Fahrzeug", preset mode gives 0 + 2 = 2 and every
        /// other mode gives -1 + 2 = 1. Any other ConfigIdF gives -1. GetDataSet,
        /// GetTemplateCondition, GetNewMainRow and the template copy in
        /// HandleConfigIdPsOnInitialization all depend on this pairing.
        /// </summary>
        int FahrzeugTypID
        {
            get
            {
                if (this.ConfigIdF == "Fahrzeug")
                {
                    return ((this.ConfigIdP == "Grundeinstellung") ? 0 : -1) + 2;
                }
                else
                {
                    return -1;
                }
            }
        }




        #endregion

        #region Initialize Sets and Gets
        //Normale Register navigation keine relation nötig
        protected override void InitializeNavigation()
        {
            if (ConfigIdP == "Grundeinstellung")
            {
                // Both modes use the same button order: OK first, then Cancel.
                InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }

        }

        protected override void InitializeOkHeaderGroupForMaskNavigation()
        {
            // Index 0 covers the groups on the first page and index 1 the group on the tyre page,
            // in page order.
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[] { this.HGrpHauptdaten, this.HGrpWartungService }, 0);
            base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[] { this.HGrpReifenAllgemein }, 1);
        }

        #endregion

        #region Memento (Last Config) und State Handling

        private void GetStoredState()
        {
            // With no stored state, or one of a different type, the grid keeps the layout from the
            // constructor.
            FahrzeugstammDiskretState state = GetStoredState(null) as FahrzeugstammDiskretState;

            if (state != null)
            {
                // Hands the stored grid layout to the grid in place of the one set up in the
                // constructor.
                this.AttachState(state);
                return;
            }

        }

        protected override IMemento GetStoredState(string NameFormat)
        {
            // The NameFormat argument is ignored. Loading and SaveState must use the same key, or
            // the grid layout is never found again. A stored state of another type yields null.
            string fallbackKey = "{0}.{1}.State_FahrzeugstammDiskret";

            return base.GetStoredState(fallbackKey) as FahrzeugstammDiskretState;
        }

        /// <summary>
        /// Captures the current tyre grid layout. It is called only from OnSaveOnExit, after a
        /// close that was not cancelled.
        /// </summary>
        private void SaveState()
        {
            FahrzeugstammDiskretState state = new FahrzeugstammDiskretState();
            state.ReifenGridState = (Memento)(this.DGVReifenAllgemein.GetState());

            // The SaveState(string, Memento) override ignores any name format and always uses its
            // fixed key.
            this.SecureSaveState(null, state);
        }

        protected override bool SaveState(string NameFormat, Memento State)
        {
            // Must match the key used in GetStoredState.
            string fallbackKey = "{0}.{1}.State_FahrzeugstammDiskret";

            return base.SaveState(fallbackKey, State);
        }

        /// <summary>
        /// Has no null check on State. GetStoredState calls it only with a non-null state.
        /// </summary>
        private void AttachState(FahrzeugstammDiskretState State)
        {
            this.DGVReifenAllgemein.SetState(State.ReifenGridState);
        }
        #endregion

        #region Focus - Setting und EventHandler
        /// <summary>
        /// The sender must be the navigator, as wired in the constructor. Its selected page name
        /// picks the focus target.
        /// </summary>
        private void OkNavigatorContent_SelectedPageChanged(object sender, EventArgs e)
        {
            string PageName = ((KryptonNavigator)sender).SelectedPage.Name;
            // Focus moves to the first input on every page change. This only works when the page
            // names match the constants used in InitializeComponent.
            FocusFirstNeededControl(PageName);
        }

        private void FocusFirstNeededControl(string PageName)
        {
            try
            {
                Control newFocusControl = null;
                // A page name that matches neither constant leaves the focus where it is.
                switch (PageName)
                {
                    case PageName_PageStammdaten:
                        // The focus target is skipped when it cannot take focus, for example while
                        // its page is hidden.
                        if (this.KFZKennzeichen.CanFocus)
                            newFocusControl = GUIHelpers.TabControlTranslator(this.KFZKennzeichen);
                        break;
                    case PageName_PageReifen:
                        if (this.DGVReifenAllgemein.CanFocus)
                            newFocusControl = GUIHelpers.TabControlTranslator(this.DGVReifenAllgemein);
                        break;
                }
                if (newFocusControl != null)
                    newFocusControl.Focus();
            }
            finally
            { }
        }
        #endregion

        #region Behandlung des SchliessenEvent auf validierung und Datensicherung
        /// <summary>
        /// With OK, a plate or a FIN is required, except in preset mode. Any other dialog result
        /// asks for confirmation only when IsDirty is set. Example: OK with FIN "" and plate ""
        /// shows the hint, switches to the first page, focuses the plate and cancels the close.
        /// </summary>
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // A close already cancelled elsewhere is left alone and gets no message.
            if (!(e.Cancel))
            {
                StringBuilder sb = new StringBuilder();
                if (this.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    //Aktuelle harte Prüfung hier für die Transaktion
                    if (!(this.ConfigIdP == "Grundeinstellung") &&
                        string.IsNullOrEmpty(this.FIN.Text) && string.IsNullOrEmpty(this.KFZKennzeichen.Text))
                    {
                        sb.Append("Damit ein ");
                        sb.Append(PluginTitle);
                        sb.Append(" gespeichert werden kann muß das KFZ-Kennzeichen, oder die FIN angegeben werden!");

                        MessageBox.Show(sb.ToString(),
                                        "Hinweis",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);

                        this.OkNavigatorContent.SelectedPage = this.PageStammdaten;
                        Control nextContr = null;
                        // Both fields are empty here, so the plate is the field to focus. The page
                        // fallback covers a null result from the translator.
                        if (string.IsNullOrEmpty(this.KFZKennzeichen.Text))
                            nextContr = GUIHelpers.TabControlTranslator(this.KFZKennzeichen);
                        if (nextContr != null)
                            nextContr.Focus();
                        else
                            FocusFirstNeededControl(this.OkNavigatorContent.SelectedPage.Name);

                        // Cancelling keeps the form open, and OnSaveOnExit then skips the write.
                        e.Cancel = true;
                        return;
                    }
                }
                else
                {
                    // A close without changes and without OK needs no confirmation.
                    if (this.IsDirty)
                    {
                        sb.Append("Es sind Änderungen im ");
                        sb.Append(PluginTitle);
                        sb.Append(" gemacht worden, die noch nicht gespeichert wurden.");
                        sb.Append(Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append("Wollen Sie wirklich abbrechen?");

                        // The default button is "No", so pressing Enter keeps the form open with
                        // its changes.
                        if (MessageBox.Show(sb.ToString(),
                                            "Bestätigung",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                        MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
                            e.Cancel = true;
                    }
                }
            }
        }
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            // Starts as true, so without a refresh service the close counts as saved and the form
            // is no longer marked dirty.
            bool dataUpdated = true;


			// Runs first, so a cancel set by the base class stops the write below.
			base.OnSaveOnExit(e);
            // Nothing is written unless the close is still allowed, the result is OK and a working
            // set exists. A set without changes skips the write as well.
            if (!(e.Cancel) && this.DialogResult == System.Windows.Forms.DialogResult.OK && this.WorkingDataSet != null)
            {
                if (this.WorkingDataSet.HasChanges())
                {
                    // The flag is raised before the write and cleared in finally, even when
                    // UpdateDataSet throws.
                    this.WorkingDataSet_IsInsideUpdate = true;
                    // Called before the try block, so the touch date is part of the set that
                    // UpdateDataSet writes.
                    this.ApplyTouchDate("TouchDate");

                    try
                    {
                        if (this.WorkingDataSet_RefreshService != null)
                        {
                            // Reset to false before the call. An exception thrown by UpdateDataSet
                            // then leaves it false, and the finally block treats the close as
                            // failed.
                            dataUpdated = false;
                            dataUpdated = this.WorkingDataSet_RefreshService.UpdateDataSet(this.WorkingDataSet);
                            // A failed update cancels the close and leaves the form open for
                            // another try.
                            e.Cancel = !dataUpdated;

                            // Guards against an empty set before the key of the first row is read.
                            if (WorkingDataSet.Tables.Count > 0 &&
                                WorkingDataSet.Tables[0].Rows.Count > 0)
                            {
                                //Die Tabelle Fahrzeug besitzt einen automatisch gesetzten Primärschlüssel, der beim Schreiben generiert wird
                                CtorID = new TypedTableTypedKey<TFahrzeug, int>((System.Int32)WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]);
                            }
                        }
                    }
                    finally
                    {
                        if (!(dataUpdated))
                            GUIHelpers.KonkurrenzSimpleHandling(this);
                        // After a failed write the form stays dirty, so a later cancel still asks
                        // for confirmation.
                        this.IsDirty = !dataUpdated;
                        this.WorkingDataSet_IsInsideUpdate = false;
                    }
                }
            }

            if (!(e.Cancel))
            {
                // The service is disposed only on a successful close. A cancelled close keeps it
                // for the next attempt.
                if (this.WorkingDataSet_RefreshService != null)
                {
                    ((IDisposable)this.WorkingDataSet_RefreshService).Dispose();
                    this.WorkingDataSet_RefreshService = null;
                }

                //Callback zum Hauptprogramm wurde von der Transaktion mittels Hauptfenster an mich durchgereicht.
                if (this.NewFahrzeugstammID_Callback != null && this.WorkingDataSet != null && this.WorkingDataSet.Tables[0].Rows.Count > 0)
                {
                    // The key is read again from the first row rather than taken from CtorID. It
                    // is therefore sent even when nothing was written, as with an unchanged set.
                    this.NewFahrzeugstammID_Callback.SendMessage(new TypedTableTypedKey<TFahrzeug, int>((System.Int32)WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]));
                }


                //State Handling Single State/no Singleton
                this.SaveState();
            }
        }


		/// <summary>
		/// Opens the model editor modally on the current model key. If the editor hands back a real
		/// choice, the combo is rebound to it. It reads row 0 of TFahrzeug, so WorkingDataSet must
		/// already exist. Hersteller_EditButtonClick and LaufleistungEinheit_EditButtonClick follow
		/// the same steps.
		/// </summary>
		private void Modellbezeichnung_EditButtonClick(object sender, EventArgs e)
		{
			// The using block disposes the callback once the editor has closed and its result has
			// been read.
			using (TypedPrimaryKeyCallback<TFahrzeugModellbezeichnung_FixedChoice, int> CallBack = new TypedPrimaryKeyCallback<TFahrzeugModellbezeichnung_FixedChoice, int>(this, -1))
			{
                // Without a model yet (new vehicle) it opens with -1, like the article's unit.
                object curIDWert = this.WorkingDataSet.Tables["TFahrzeug"].Rows[0]["FahrzeugModellbezeichnung_FixedChoiceID"];
                int curID = Convert.IsDBNull(curIDWert) ? -1 : Convert.ToInt16(curIDWert);
                // Changes from the combo are suspended while the edit dialog is open. The finally
                // block resumes them even if the dialog throws.
                this.Modellbezeichnung.SuspendChanges();
                try
                {
                    // The plugin gets a typed key for the current model, or -1 when none is set.
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Fahrzeug_Modellbezeichnung", TableKeyCreator.CreateTypedTableKey(typeof(TFahrzeugModellbezeichnung_FixedChoice), curID), CallBack.CallBack);
                }
                finally
                {
                    this.Modellbezeichnung.ResumeChanges();
                }

				// -1 is the default the callback was created with, so it means nothing was chosen.
				// The value is written to the data row, not to the combo.
				// Die Auswahl liest ihre Zeilen neu und zeigt die übernommene (auch eine eben angelegte), wie beim Artikel.
				if (CallBack.ResultReceived && CallBack.Result != -1)
					ArtikelDiskret.BindChoice(Modellbezeichnung, WorkingDataSet.Tables["TFahrzeug"], "TFahrzeugModellbezeichnung_FixedChoice", CallBack.Result);
			}
		}

		/// <summary>
		/// Follows the same steps as Modellbezeichnung_EditButtonClick, for the maker column and
		/// its choice table.
		/// </summary>
		private void Hersteller_EditButtonClick(object sender, EventArgs e)
		{
			using (TypedPrimaryKeyCallback<TFahrzeugHersteller_FixedChoice, int> CallBack = new TypedPrimaryKeyCallback<TFahrzeugHersteller_FixedChoice, int>(this, -1))
			{
                object curIDWert = this.WorkingDataSet.Tables["TFahrzeug"].Rows[0]["FahrzeugHersteller_FixedChoiceID"];
                int curID = Convert.IsDBNull(curIDWert) ? -1 : Convert.ToInt16(curIDWert);
                this.Hersteller.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Fahrzeug_Hersteller", TableKeyCreator.CreateTypedTableKey(typeof(TFahrzeugHersteller_FixedChoice), curID), CallBack.CallBack);
                }
                finally
                {
                    this.Hersteller.ResumeChanges();
                }

				// -1 means no maker was chosen. Only a real choice replaces the row value.
				if (CallBack.ResultReceived && CallBack.Result != -1)
					ArtikelDiskret.BindChoice(Hersteller, WorkingDataSet.Tables["TFahrzeug"], "TFahrzeugHersteller_FixedChoice", CallBack.Result);
			}
		}

		/// <summary>
		/// Follows the same steps for the mileage unit, which uses the article unit choice table
		/// and its settings plugin.
		/// </summary>
		private void LaufleistungEinheit_EditButtonClick(object sender, EventArgs e)
		{
			using (TypedPrimaryKeyCallback<TArtikelEinheit_FixedChoice, int> CallBack = new TypedPrimaryKeyCallback<TArtikelEinheit_FixedChoice, int>(this, -1))
			{
                object curIDWert = this.WorkingDataSet.Tables["TFahrzeug"].Rows[0]["ArtikelEinheit_FixedChoiceID"];
                int curID = Convert.IsDBNull(curIDWert) ? -1 : Convert.ToInt16(curIDWert);
                this.LaufleistungEinheit.SuspendChanges();
                try
                {
                    GUIHelpers.ShowModalPlugin("KIT.Settings.Artikel_Einheit",
                        TableKeyCreator.CreateTypedTableKey(typeof(TArtikelEinheit_FixedChoice), curID),
                        CallBack.CallBack);
                }
                finally
                {
                    this.LaufleistungEinheit.ResumeChanges();
                }

				// -1 means no unit was chosen. Only a real choice replaces the row value.
				if (CallBack.ResultReceived && CallBack.Result != -1)
					ArtikelDiskret.BindChoice(LaufleistungEinheit, WorkingDataSet.Tables["TFahrzeug"], "TArtikelEinheit_FixedChoice", CallBack.Result);
			}
		}
		#endregion
		protected override object WorkingDataSet_DisconnectBeforeRefreshGUI()
        {
            // Business logic events stay suspended while the controls are disconnected.
            // ConnectGUIAfterRefresh resumes them, so the two calls must stay paired.
            base.BL.SuspendEvents();
            return base.WorkingDataSet_DisconnectBeforeRefreshGUI();
        }

        /// <summary>
        /// The restore info returned by the disconnect is not passed on, and the base gets null.
        /// Refresh repaints the form once events run again.
        /// </summary>
        protected override void WorkingDataSet_ConnectGUIAfterRefresh(object RestoreInfo)
        {
            base.WorkingDataSet_ConnectGUIAfterRefresh(null);
            base.BL.ResumeEvents();
            this.Refresh();
        }

        #region OFCmdLib Implement

        #region IPlugin Implement

        public State PluginState
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public RemoteEventHandler AddStateChangedEventHandler()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public event PluginStateChangedHandler PluginStateChanged;

        /// <summary>
        /// Handles a remote command. With exactly one argument equal to SaveAndExit, it validates
        /// and saves as if OK had been pressed and returns Success only when neither step cancels.
        /// Otherwise it opens the window modally for correction, and Success then depends on the
        /// user ending it with OK. An exception on that path is traced and gives Failed.
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            if (Params.Length == 1)
            {
                if ((Params[0] as string) == MultiKomCodes.SaveAndExit)
                {
                    try
                    {
                        //Das Control-Tree muss angefasst weden, sonst werden die Ergebnisse nicht beachtet
                        OnLoad(null);

                        //Maske validieren
                        try
                        {
                            // Starts as a close that is not cancelled, so OnValidateOnExit
                            // performs its checks.
                            FormClosingEventArgs e = new FormClosingEventArgs(CloseReason.UserClosing, false);

                            //Das K=Muss auf okay gesetzt werden da es sonst zu Unterbrechungen in der Validierungslogik kommt
                            this.DialogResult = DialogResult.OK;
                            // A failed check shows its own hint and sets Cancel, which skips the
                            // save and leads to the modal window below.
                            this.OnValidateOnExit(e);

                            if (e.Cancel == false)
                            {
                                //Datenspeicherung durchführen:
                                this.OnSaveOnExit(e);

                                if (e.Cancel == false)
                                {
                                    //Provide Setting back to WindowManager Trigger Proc
                                    return KitServiceResult.Success;
                                }
                            }

                        }
                        catch (Exception ee)
                        {
                            // Only exceptions from validation or saving reach this message. The
                            // window still opens modally afterwards.
                            MessageBox.Show(
                                string.Concat(new string[] { "Bitte überprüfen Sie die Daten und speichern Sie mit OK:", Environment.NewLine, "Folgender Fehler wurde ausgelöst:", Environment.NewLine, ee.Message }),
                                "Fehler beim Anlegen des Fahrzeuges",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                        }

                        //Nur im Fehlerfall für nochmaliges erfassen Maske aufrufen
                        KitDialogResult dlgResult = this.OpenModal();
                        if (dlgResult == KitDialogResult.OK)
                            return KitServiceResult.Success;

                        return KitServiceResult.Failed;
                    }
                    catch (Exception ex)
                    {
                        // Writes only when the trace switch enables errors.
                        Trace.WriteLineIf(Loader.PublicTrace.TraceError, ex.Message,
                            string.Format("{0}.InvokeService.{1}", this.GetType().Name, MultiKomCodes.SaveAndExit));
                        return KitServiceResult.Failed;
                    }
                }

                // Only the SaveAndExit command is handled. Any other single argument, or any other
                // argument count, returns Failed.
                return KitServiceResult.Failed;
            }

            return KitServiceResult.Failed;
        }

        #endregion

        /// <summary>
        /// components holds the ErrorProvider created with it in InitializeComponent, so disposing
        /// components releases the ErrorProvider too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        
        #endregion

        #region Vom Windows Form-Designer generierter Code

        private System.ComponentModel.IContainer components;
        private OKHeaderGroupForMask HGrpWartungService;
        private OKHeaderGroupForMask HGrpHauptdaten;
        private OKHeaderGroupForMask HGrpReifenAllgemein;
        private System.Windows.Forms.Label LaufleistungLbl;
        /// <summary>
        /// Never blinks, and uses the form as its container.
        /// </summary>
        private System.Windows.Forms.ErrorProvider ErrProvider;
        private OKPage PageStammdaten;
        private OKPage PageReifen;
        private OKHeaderGroupForMask HGrpBemerkungen;
        private OKCombobox Modellbezeichnung;
        private System.Windows.Forms.Label ModellbezeichnungLbl;
        private OKCombobox Hersteller;
        private System.Windows.Forms.Label HerstellerLbl;
        private System.Windows.Forms.Label DateErstzulassungLbl;
        private OKDateBox DateErstzulassung;
        private System.Windows.Forms.Label DateLetzterServiceLbl;
        private OKDateBox DateLetzterService;
        private System.Windows.Forms.Label DateHUAULbl;
        private OKDateBox DateHUAU;
        private OKTextboxLight BemerkungFahrzeug;
        private System.Windows.Forms.Label TSNLbl;
        private OKTextboxLight TSN;
        private System.Windows.Forms.Label HSNLbl;
        private System.Windows.Forms.Label FINLbl;
        private OKTextboxLight FIN;
        private OKCombobox LaufleistungEinheit;
        /// <summary>
        /// Accepts natural numbers only and is right-aligned. The unit sits beside it in
        /// LaufleistungEinheit.
        /// </summary>
        private OKFormatBox Laufleistung;
        private OKGroup GroupReifenAllgemein;
        /// <summary>
        /// Runs in virtual mode, so its cell values are supplied and taken through CellValueNeeded
        /// and CellValuePushed. Both events are registered as trigger actions in lateBinder1.
        /// </summary>
        private OKGrid DGVReifenAllgemein;
        /// <summary>
        /// Passed to CreatedBusinessLogic. InitializeComponent registers in it each input control's
        /// bound property, such as Text, Date, SelectedIndex, DataSource or ValueText, with its
        /// change event, plus the form's Load and Shown events.
        /// </summary>
        private LateBinder lateBinder1;
        private OKTextboxLight HSN;
        private System.Windows.Forms.Label KFZKennzeichenLbl;
        private OKTextboxLight KFZKennzeichen;

        /// <summary>
        /// Builds the control tree. The pages get their names from the PageName constants that
        /// FocusFirstNeededControl compares. The Gainsboro label colours set here are later
        /// replaced by the constructor. On the first page the tab order runs plate 0, maker 1,
        /// model 2, first registration 3, FIN 4, HSN 5, TSN 6, mileage 7 and unit 8.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GUIEventAccess guiEventAccess1 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess1 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess2 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess2 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess3 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess3 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess4 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess4 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess5 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess5 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess6 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess6 = new GUIPropertyAccess();
            ControlText_GUIEA controlText_GUIEA1 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA1 = new ControlText_GUIPA();
            GUIEventAccess guiEventAccess7 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess7 = new GUIPropertyAccess();
            ControlText_GUIEA controlText_GUIEA2 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA2 = new ControlText_GUIPA();
            ControlText_GUIEA controlText_GUIEA3 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA3 = new ControlText_GUIPA();
            ControlText_GUIEA controlText_GUIEA4 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA4 = new ControlText_GUIPA();
            GUIEventAccess guiEventAccess8 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess8 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess9 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess9 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess10 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess10 = new GUIPropertyAccess();
            ControlText_GUIEA controlText_GUIEA5 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA5 = new ControlText_GUIPA();
            GUIEventAccess guiEventAccess11 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess11 = new GUIPropertyAccess();
            ControlText_GUIEA controlText_GUIEA6 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA6 = new ControlText_GUIPA();
            GUIEventAccess guiEventAccess12 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess12 = new GUIPropertyAccess();
            ControlText_GUIEA controlText_GUIEA7 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA7 = new ControlText_GUIPA();
            GUIEventAccess guiEventAccess13 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess13 = new GUIPropertyAccess();
            GUIEventAccess guiEventAccess14 = new GUIEventAccess();
            GUIEventAccess guiEventAccess15 = new GUIEventAccess();
            GUIEventAccess guiEventAccess16 = new GUIEventAccess();
            GUIEventAccess guiEventAccess17 = new GUIEventAccess();
            GUIEventAccess guiEventAccess18 = new GUIEventAccess();
            GUIPropertyAccess guiPropertyAccess14 = new GUIPropertyAccess();
            ControlText_GUIEA controlText_GUIEA8 = new ControlText_GUIEA();
            ControlText_GUIPA controlText_GUIPA8 = new ControlText_GUIPA();
            this.Hersteller = new OKCombobox();
            this.Modellbezeichnung = new OKCombobox();
            this.DateErstzulassung = new OKDateBox();
            this.FIN = new OKTextboxLight();
            this.TSN = new OKTextboxLight();
            this.HSN = new OKTextboxLight();
            this.LaufleistungEinheit = new OKCombobox();
            this.DateHUAU = new OKDateBox();
            this.DateLetzterService = new OKDateBox();
            this.BemerkungFahrzeug = new OKTextboxLight();
            this.Laufleistung = new OKFormatBox();
            this.DGVReifenAllgemein = new OKGrid();
            this.PageStammdaten = new OKPage();
            this.HGrpBemerkungen = new OKHeaderGroupForMask();
            this.HGrpHauptdaten = new OKHeaderGroupForMask();
            this.TSNLbl = new System.Windows.Forms.Label();
            this.HSNLbl = new System.Windows.Forms.Label();
            this.FINLbl = new System.Windows.Forms.Label();
            this.DateErstzulassungLbl = new System.Windows.Forms.Label();
            this.ModellbezeichnungLbl = new System.Windows.Forms.Label();
            this.HerstellerLbl = new System.Windows.Forms.Label();
            this.LaufleistungLbl = new System.Windows.Forms.Label();
            this.HGrpWartungService = new OKHeaderGroupForMask();
            this.DateLetzterServiceLbl = new System.Windows.Forms.Label();
            this.DateHUAULbl = new System.Windows.Forms.Label();
            this.PageReifen = new OKPage();
            this.HGrpReifenAllgemein = new OKHeaderGroupForMask();
            this.GroupReifenAllgemein = new OKGroup();
            this.ErrProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lateBinder1 = new LateBinder();
            this.KFZKennzeichenLbl = new System.Windows.Forms.Label();
            this.KFZKennzeichen = new OKTextboxLight();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGVReifenAllgemein)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageStammdaten)).BeginInit();
            this.PageStammdaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpBemerkungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpBemerkungen.Panel)).BeginInit();
            this.HGrpBemerkungen.Panel.SuspendLayout();
            this.HGrpBemerkungen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten.Panel)).BeginInit();
            this.HGrpHauptdaten.Panel.SuspendLayout();
            this.HGrpHauptdaten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpWartungService)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpWartungService.Panel)).BeginInit();
            this.HGrpWartungService.Panel.SuspendLayout();
            this.HGrpWartungService.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageReifen)).BeginInit();
            this.PageReifen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpReifenAllgemein)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpReifenAllgemein.Panel)).BeginInit();
            this.HGrpReifenAllgemein.Panel.SuspendLayout();
            this.HGrpReifenAllgemein.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GroupReifenAllgemein)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupReifenAllgemein.Panel)).BeginInit();
            this.GroupReifenAllgemein.Panel.SuspendLayout();
            this.GroupReifenAllgemein.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).BeginInit();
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
            this.OkNavigatorContent.Pages.AddRange(new KryptonPage[] {
            this.PageStammdaten,
            this.PageReifen});
            this.OkNavigatorContent.Size = new System.Drawing.Size(905, 680);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            this.OkNavigatorContent.TabIndex = 0;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 680);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(905, 30);
            this.OkNavigatorControllerContent.TabIndex = 1;
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 705);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 681);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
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
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 642);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 642);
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
            // Hersteller
            // 
            this.Hersteller.AlwaysActive = false;
            this.Hersteller.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Hersteller.DropDownWidth = 195;
            this.Hersteller.FormattingEnabled = false;
            this.Hersteller.Location = new System.Drawing.Point(186, 58);
            this.Hersteller.MarkTextOnEnter = true;
            this.Hersteller.Name = "Hersteller";
            this.Hersteller.PCS = null;
            this.Hersteller.ProvidedInfo = "";
            this.Hersteller.ShowEditButton = true;
            this.Hersteller.Size = new System.Drawing.Size(255, 21);
            this.Hersteller.TabIndex = 1;
            this.Hersteller.TabOnEnterKey = true;
            // 
            // Modellbezeichnung
            // 
            this.Modellbezeichnung.AlwaysActive = false;
            this.Modellbezeichnung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Modellbezeichnung.DropDownWidth = 195;
            this.Modellbezeichnung.FormattingEnabled = false;
            this.Modellbezeichnung.Location = new System.Drawing.Point(186, 85);
            this.Modellbezeichnung.MarkTextOnEnter = true;
            this.Modellbezeichnung.Name = "Modellbezeichnung";
            this.Modellbezeichnung.PCS = null;
            this.Modellbezeichnung.ProvidedInfo = "";
            this.Modellbezeichnung.ShowEditButton = true;
            this.Modellbezeichnung.Size = new System.Drawing.Size(255, 21);
            this.Modellbezeichnung.TabIndex = 2;
            this.Modellbezeichnung.TabOnEnterKey = true;
            // 
            // DateErstzulassung
            // 
            this.DateErstzulassung.Chars_Allowed = "";
            this.DateErstzulassung.Date = null;
            this.DateErstzulassung.Location = new System.Drawing.Point(186, 128);
            this.DateErstzulassung.MarkTextOnEnter = true;
            this.DateErstzulassung.Name = "DateErstzulassung";
            this.DateErstzulassung.PCS = null;
            this.DateErstzulassung.ProvidedInfo = "";
            this.DateErstzulassung.Size = new System.Drawing.Size(117, 23);
            this.DateErstzulassung.TabIndex = 3;
            this.DateErstzulassung.TabOnEnterKey = true;
            // 
            // FIN
            // 
            this.FIN.Chars_Allowed = "";
            this.FIN.Location = new System.Drawing.Point(186, 184);
            this.FIN.MarkTextOnEnter = true;
            this.FIN.Name = "FIN";
            this.FIN.PCS = null;
            this.FIN.ProvidedInfo = "";
            this.FIN.Size = new System.Drawing.Size(162, 23);
            this.FIN.TabIndex = 4;
            this.FIN.TabOnEnterKey = true;
            // 
            // TSN
            // 
            this.TSN.Chars_Allowed = "";
            this.TSN.Location = new System.Drawing.Point(186, 243);
            this.TSN.MarkTextOnEnter = true;
            this.TSN.Name = "TSN";
            this.TSN.PCS = null;
            this.TSN.ProvidedInfo = "";
            this.TSN.Size = new System.Drawing.Size(162, 23);
            this.TSN.TabIndex = 6;
            this.TSN.TabOnEnterKey = true;
            // 
            // HSN
            // 
            this.HSN.Chars_Allowed = "";
            this.HSN.Location = new System.Drawing.Point(186, 214);
            this.HSN.MarkTextOnEnter = true;
            this.HSN.Name = "HSN";
            this.HSN.PCS = null;
            this.HSN.ProvidedInfo = "";
            this.HSN.Size = new System.Drawing.Size(162, 23);
            this.HSN.TabIndex = 5;
            this.HSN.TabOnEnterKey = true;
            // 
            // LaufleistungEinheit
            // 
            this.LaufleistungEinheit.AlwaysActive = false;
            this.LaufleistungEinheit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LaufleistungEinheit.DropDownWidth = 195;
            this.LaufleistungEinheit.FormattingEnabled = false;
            this.LaufleistungEinheit.Location = new System.Drawing.Point(357, 295);
            this.LaufleistungEinheit.MarkTextOnEnter = true;
            this.LaufleistungEinheit.Name = "LaufleistungEinheit";
            this.LaufleistungEinheit.PCS = null;
            this.LaufleistungEinheit.ProvidedInfo = "";
            this.LaufleistungEinheit.ShowEditButton = true;
            this.LaufleistungEinheit.Size = new System.Drawing.Size(84, 21);
            this.LaufleistungEinheit.TabIndex = 8;
            this.LaufleistungEinheit.TabOnEnterKey = true;
            // 
            // DateHUAU
            // 
            this.DateHUAU.Chars_Allowed = "";
            this.DateHUAU.Date = null;
            this.DateHUAU.Location = new System.Drawing.Point(204, 36);
            this.DateHUAU.MarkTextOnEnter = true;
            this.DateHUAU.Name = "DateHUAU";
            this.DateHUAU.PCS = null;
            this.DateHUAU.ProvidedInfo = "";
            this.DateHUAU.Size = new System.Drawing.Size(134, 23);
            this.DateHUAU.TabIndex = 1;
            this.DateHUAU.TabOnEnterKey = true;
            // 
            // DateLetzterService
            // 
            this.DateLetzterService.Chars_Allowed = "";
            this.DateLetzterService.Date = null;
            this.DateLetzterService.Location = new System.Drawing.Point(204, 63);
            this.DateLetzterService.MarkTextOnEnter = true;
            this.DateLetzterService.Name = "DateLetzterService";
            this.DateLetzterService.PCS = null;
            this.DateLetzterService.ProvidedInfo = "";
            this.DateLetzterService.Size = new System.Drawing.Size(134, 23);
            this.DateLetzterService.TabIndex = 3;
            this.DateLetzterService.TabOnEnterKey = true;
            // 
            // BemerkungFahrzeug
            // 
            this.BemerkungFahrzeug.AcceptsReturn = true;
            this.BemerkungFahrzeug.Chars_Allowed = "";
            this.BemerkungFahrzeug.Location = new System.Drawing.Point(19, 15);
            this.BemerkungFahrzeug.MarkTextOnEnter = false;
            this.BemerkungFahrzeug.Multiline = true;
            this.BemerkungFahrzeug.Name = "BemerkungFahrzeug";
            this.BemerkungFahrzeug.PCS = null;
            this.BemerkungFahrzeug.ProvidedInfo = "";
            this.BemerkungFahrzeug.Size = new System.Drawing.Size(319, 127);
            this.BemerkungFahrzeug.TabIndex = 0;
            this.BemerkungFahrzeug.TabOnEnterKey = true;
            // 
            // Laufleistung
            // 
            this.Laufleistung.Chars_Allowed = "";
            this.Laufleistung.Format = FormatTyp.Naturalnumber;
            this.Laufleistung.Location = new System.Drawing.Point(186, 295);
            this.Laufleistung.MarkTextOnEnter = true;
            this.Laufleistung.Name = "Laufleistung";
            this.Laufleistung.PCS = null;
            this.Laufleistung.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.Laufleistung.ProvidedInfo = "";
            this.Laufleistung.Size = new System.Drawing.Size(162, 23);
            this.Laufleistung.TabIndex = 7;
            this.Laufleistung.TabOnEnterKey = true;
            this.Laufleistung.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Laufleistung.ValueText = 0;
            // 
            // DGVReifenAllgemein
            // 
            this.DGVReifenAllgemein.AllowUserToOrderColumns = true;
            this.DGVReifenAllgemein.AllowUserToResizeRows = false;
            this.DGVReifenAllgemein.ColumnHeadersHeight = 30;
            this.DGVReifenAllgemein.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DGVReifenAllgemein.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVReifenAllgemein.DrawInfoNoData = false;
            this.DGVReifenAllgemein.HScrollValue = 0;
            this.DGVReifenAllgemein.Location = new System.Drawing.Point(0, 0);
            this.DGVReifenAllgemein.Name = "DGVReifenAllgemein";
            this.DGVReifenAllgemein.NonSortableMode = false;
            this.DGVReifenAllgemein.PersistedGlobalSettings = this.PersistedGlobalSettings;
            this.DGVReifenAllgemein.PluginStyle = null;
            this.DGVReifenAllgemein.RowHeadersWidth = 20;
            this.DGVReifenAllgemein.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVReifenAllgemein.Size = new System.Drawing.Size(830, 192);
            this.DGVReifenAllgemein.TabIndex = 0;
            this.DGVReifenAllgemein.VirtualMode = true;
            this.DGVReifenAllgemein.VScrollValue = 0;
            // 
            // PageStammdaten
            // 
            this.PageStammdaten.Controls.Add(this.HGrpBemerkungen);
            this.PageStammdaten.Controls.Add(this.HGrpHauptdaten);
            this.PageStammdaten.Controls.Add(this.HGrpWartungService);
            this.PageStammdaten.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageStammdaten.Name = PageName_PageStammdaten;
            this.PageStammdaten.Size = new System.Drawing.Size(905, 646);
            this.PageStammdaten.Text = "Allgemein";
            this.PageStammdaten.ToolTipTitle = "Page ToolTip";
            this.PageStammdaten.UniqueName = "A010BF1927584325A010BF1927584325";
            // 
            // HGrpBemerkungen
            // 
            this.HGrpBemerkungen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HGrpBemerkungen.HeaderVisibleSecondary = false;
            this.HGrpBemerkungen.Location = new System.Drawing.Point(514, 189);
            this.HGrpBemerkungen.Name = "HGrpBemerkungen";
            // 
            // HGrpBemerkungen.Panel
            // 
            this.HGrpBemerkungen.Panel.Controls.Add(this.BemerkungFahrzeug);
            this.HGrpBemerkungen.Size = new System.Drawing.Size(365, 195);
            this.HGrpBemerkungen.TabIndex = 2;
            this.HGrpBemerkungen.ValuesPrimary.Heading = "Bemerkungen";
            this.HGrpBemerkungen.ValuesPrimary.Image = null;
            // 
            // HGrpHauptdaten
            // 
            this.HGrpHauptdaten.HeaderVisibleSecondary = false;
            this.HGrpHauptdaten.Location = new System.Drawing.Point(15, 15);
            this.HGrpHauptdaten.Name = "HGrpHauptdaten";
            // 
            // HGrpHauptdaten.Panel
            // 
            this.HGrpHauptdaten.Panel.Controls.Add(this.KFZKennzeichenLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.KFZKennzeichen);
            this.HGrpHauptdaten.Panel.Controls.Add(this.HSN);
            this.HGrpHauptdaten.Panel.Controls.Add(this.Laufleistung);
            this.HGrpHauptdaten.Panel.Controls.Add(this.LaufleistungEinheit);
            this.HGrpHauptdaten.Panel.Controls.Add(this.TSNLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.TSN);
            this.HGrpHauptdaten.Panel.Controls.Add(this.HSNLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.FINLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.FIN);
            this.HGrpHauptdaten.Panel.Controls.Add(this.DateErstzulassungLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.DateErstzulassung);
            this.HGrpHauptdaten.Panel.Controls.Add(this.Modellbezeichnung);
            this.HGrpHauptdaten.Panel.Controls.Add(this.ModellbezeichnungLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.Hersteller);
            this.HGrpHauptdaten.Panel.Controls.Add(this.HerstellerLbl);
            this.HGrpHauptdaten.Panel.Controls.Add(this.LaufleistungLbl);
            this.HGrpHauptdaten.Panel.Padding = new System.Windows.Forms.Padding(15, 15, 10, 15);
            this.HGrpHauptdaten.Size = new System.Drawing.Size(487, 369);
            this.HGrpHauptdaten.TabIndex = 0;
            this.HGrpHauptdaten.ValuesPrimary.Heading = "Hauptdaten";
            this.HGrpHauptdaten.ValuesPrimary.Image = null;
            // 
            // TSNLbl
            // 
            this.TSNLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.TSNLbl.Location = new System.Drawing.Point(32, 243);
            this.TSNLbl.Name = "TSNLbl";
            this.TSNLbl.Size = new System.Drawing.Size(148, 23);
            this.TSNLbl.TabIndex = 14;
            this.TSNLbl.Text = "Typschlüsselnummer (TSN):";
            this.TSNLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // HSNLbl
            // 
            this.HSNLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.HSNLbl.Location = new System.Drawing.Point(32, 214);
            this.HSNLbl.Name = "HSNLbl";
            this.HSNLbl.Size = new System.Drawing.Size(148, 23);
            this.HSNLbl.TabIndex = 12;
            this.HSNLbl.Text = "Herstellernummer (HSN):";
            this.HSNLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FINLbl
            // 
            this.FINLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.FINLbl.Location = new System.Drawing.Point(35, 185);
            this.FINLbl.Name = "FINLbl";
            this.FINLbl.Size = new System.Drawing.Size(145, 19);
            this.FINLbl.TabIndex = 10;
            this.FINLbl.Text = "Fahrgestellnummer (FIN):";
            this.FINLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DateErstzulassungLbl
            // 
            this.DateErstzulassungLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.DateErstzulassungLbl.Location = new System.Drawing.Point(32, 129);
            this.DateErstzulassungLbl.Name = "DateErstzulassungLbl";
            this.DateErstzulassungLbl.Size = new System.Drawing.Size(148, 22);
            this.DateErstzulassungLbl.TabIndex = 8;
            this.DateErstzulassungLbl.Text = "Erstzulassung:";
            this.DateErstzulassungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ModellbezeichnungLbl
            // 
            this.ModellbezeichnungLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.ModellbezeichnungLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ModellbezeichnungLbl.Location = new System.Drawing.Point(32, 85);
            this.ModellbezeichnungLbl.Name = "ModellbezeichnungLbl";
            this.ModellbezeichnungLbl.Size = new System.Drawing.Size(148, 21);
            this.ModellbezeichnungLbl.TabIndex = 5;
            this.ModellbezeichnungLbl.Text = "Modellbezeichnung:";
            this.ModellbezeichnungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // HerstellerLbl
            // 
            this.HerstellerLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.HerstellerLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HerstellerLbl.Location = new System.Drawing.Point(32, 59);
            this.HerstellerLbl.Name = "HerstellerLbl";
            this.HerstellerLbl.Size = new System.Drawing.Size(148, 19);
            this.HerstellerLbl.TabIndex = 3;
            this.HerstellerLbl.Text = "Hersteller:";
            this.HerstellerLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LaufleistungLbl
            // 
            this.LaufleistungLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.LaufleistungLbl.Location = new System.Drawing.Point(35, 295);
            this.LaufleistungLbl.Name = "LaufleistungLbl";
            this.LaufleistungLbl.Size = new System.Drawing.Size(147, 23);
            this.LaufleistungLbl.TabIndex = 0;
            this.LaufleistungLbl.Text = "Laufleistung:";
            this.LaufleistungLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // HGrpWartungService
            // 
            this.HGrpWartungService.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HGrpWartungService.HeaderVisibleSecondary = false;
            this.HGrpWartungService.Location = new System.Drawing.Point(514, 15);
            this.HGrpWartungService.Name = "HGrpWartungService";
            // 
            // HGrpWartungService.Panel
            // 
            this.HGrpWartungService.Panel.Controls.Add(this.DateLetzterServiceLbl);
            this.HGrpWartungService.Panel.Controls.Add(this.DateLetzterService);
            this.HGrpWartungService.Panel.Controls.Add(this.DateHUAULbl);
            this.HGrpWartungService.Panel.Controls.Add(this.DateHUAU);
            this.HGrpWartungService.Size = new System.Drawing.Size(365, 156);
            this.HGrpWartungService.TabIndex = 1;
            this.HGrpWartungService.ValuesPrimary.Heading = "Wartung / Service";
            this.HGrpWartungService.ValuesPrimary.Image = null;
            // 
            // DateLetzterServiceLbl
            // 
            this.DateLetzterServiceLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.DateLetzterServiceLbl.Location = new System.Drawing.Point(91, 64);
            this.DateLetzterServiceLbl.Name = "DateLetzterServiceLbl";
            this.DateLetzterServiceLbl.Size = new System.Drawing.Size(107, 19);
            this.DateLetzterServiceLbl.TabIndex = 2;
            this.DateLetzterServiceLbl.Text = "letzter Service:";
            this.DateLetzterServiceLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DateHUAULbl
            // 
            this.DateHUAULbl.BackColor = System.Drawing.Color.Gainsboro;
            this.DateHUAULbl.Location = new System.Drawing.Point(91, 37);
            this.DateHUAULbl.Name = "DateHUAULbl";
            this.DateHUAULbl.Size = new System.Drawing.Size(107, 19);
            this.DateHUAULbl.TabIndex = 0;
            this.DateHUAULbl.Text = "HU / AU:";
            this.DateHUAULbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PageReifen
            // 
            this.PageReifen.Controls.Add(this.HGrpReifenAllgemein);
            this.PageReifen.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageReifen.Name = PageName_PageReifen;
            this.PageReifen.Size = new System.Drawing.Size(905, 646);
            this.PageReifen.Text = "Reifen / Lagerung";
            this.PageReifen.ToolTipTitle = "Page ToolTip";
            this.PageReifen.UniqueName = "8FD0DF2670B44EE98FD0DF2670B44EE9";
            // 
            // HGrpReifenAllgemein
            // 
            this.HGrpReifenAllgemein.HeaderVisibleSecondary = false;
            this.HGrpReifenAllgemein.Location = new System.Drawing.Point(15, 15);
            this.HGrpReifenAllgemein.Name = "HGrpReifenAllgemein";
            // 
            // HGrpReifenAllgemein.Panel
            // 
            this.HGrpReifenAllgemein.Panel.Controls.Add(this.GroupReifenAllgemein);
            this.HGrpReifenAllgemein.Panel.Padding = new System.Windows.Forms.Padding(15);
            this.HGrpReifenAllgemein.Size = new System.Drawing.Size(864, 250);
            this.HGrpReifenAllgemein.TabIndex = 0;
            this.HGrpReifenAllgemein.ValuesPrimary.Heading = "Allgemein";
            this.HGrpReifenAllgemein.ValuesPrimary.Image = null;
            // 
            // GroupReifenAllgemein
            // 
            this.GroupReifenAllgemein.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupReifenAllgemein.GroupBorderStyle = PaletteBorderStyle.ControlGroupBox;
            this.GroupReifenAllgemein.Location = new System.Drawing.Point(15, 15);
            this.GroupReifenAllgemein.Name = "GroupReifenAllgemein";
            // 
            // GroupReifenAllgemein.Panel
            // 
            this.GroupReifenAllgemein.Panel.Controls.Add(this.DGVReifenAllgemein);
            this.GroupReifenAllgemein.Size = new System.Drawing.Size(832, 194);
            this.GroupReifenAllgemein.TabIndex = 182;
            // 
            // ErrProvider
            // 
            this.ErrProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.ErrProvider.ContainerControl = this;
            // 
            // lateBinder1
            // 
            guiEventAccess1.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess1.Name = "Hersteller.DisplayMember.ValueChanged";
            guiEventAccess1.Owner = this.Hersteller;
            guiPropertyAccess1.Name = "Hersteller.DisplayMember";
            guiPropertyAccess1.Owner = this.Hersteller;
            guiPropertyAccess1.Property = "DisplayMember";
            guiEventAccess1.ParentPropertyAccess = guiPropertyAccess1;
            guiEventAccess2.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess2.Name = "Hersteller.SelectedIndex.ValueChanged";
            guiEventAccess2.Owner = this.Hersteller;
            guiPropertyAccess2.Name = "Hersteller.SelectedIndex";
            guiPropertyAccess2.Owner = this.Hersteller;
            guiPropertyAccess2.Property = "SelectedIndex";
            guiEventAccess2.ParentPropertyAccess = guiPropertyAccess2;
            guiEventAccess3.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess3.Name = "Hersteller.DataSource.ValueChanged";
            guiEventAccess3.Owner = this.Hersteller;
            guiPropertyAccess3.Name = "Hersteller.DataSource";
            guiPropertyAccess3.Owner = this.Hersteller;
            guiPropertyAccess3.Property = "DataSource";
            guiEventAccess3.ParentPropertyAccess = guiPropertyAccess3;
            guiEventAccess4.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess4.Name = "Modellbezeichnung.DisplayMember.ValueChanged";
            guiEventAccess4.Owner = this.Modellbezeichnung;
            guiPropertyAccess4.Name = "Modellbezeichnung.DisplayMember";
            guiPropertyAccess4.Owner = this.Modellbezeichnung;
            guiPropertyAccess4.Property = "DisplayMember";
            guiEventAccess4.ParentPropertyAccess = guiPropertyAccess4;
            guiEventAccess5.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess5.Name = "Modellbezeichnung.SelectedIndex.ValueChanged";
            guiEventAccess5.Owner = this.Modellbezeichnung;
            guiPropertyAccess5.Name = "Modellbezeichnung.SelectedIndex";
            guiPropertyAccess5.Owner = this.Modellbezeichnung;
            guiPropertyAccess5.Property = "SelectedIndex";
            guiEventAccess5.ParentPropertyAccess = guiPropertyAccess5;
            guiEventAccess6.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess6.Name = "Modellbezeichnung.DataSource.ValueChanged";
            guiEventAccess6.Owner = this.Modellbezeichnung;
            guiPropertyAccess6.Name = "Modellbezeichnung.DataSource";
            guiPropertyAccess6.Owner = this.Modellbezeichnung;
            guiPropertyAccess6.Property = "DataSource";
            guiEventAccess6.ParentPropertyAccess = guiPropertyAccess6;
            controlText_GUIEA1.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA1.Name = "DateErstzulassung.Text.ValueChanged";
            controlText_GUIEA1.Owner = this.DateErstzulassung;
            controlText_GUIPA1.Name = "DateErstzulassung.Text";
            controlText_GUIPA1.Owner = this.DateErstzulassung;
            controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
            guiEventAccess7.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess7.Name = "DateErstzulassung.Date.ValueChanged";
            guiEventAccess7.Owner = this.DateErstzulassung;
            guiPropertyAccess7.Name = "DateErstzulassung.Date";
            guiPropertyAccess7.Owner = this.DateErstzulassung;
            guiPropertyAccess7.Property = "Date";
            guiEventAccess7.ParentPropertyAccess = guiPropertyAccess7;
            controlText_GUIEA2.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA2.Name = "FIN.Text.ValueChanged";
            controlText_GUIEA2.Owner = this.FIN;
            controlText_GUIPA2.Name = "FIN.Text";
            controlText_GUIPA2.Owner = this.FIN;
            controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
            controlText_GUIEA3.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA3.Name = "TSN.Text.ValueChanged";
            controlText_GUIEA3.Owner = this.TSN;
            controlText_GUIPA3.Name = "TSN.Text";
            controlText_GUIPA3.Owner = this.TSN;
            controlText_GUIEA3.ParentPropertyAccess = controlText_GUIPA3;
            controlText_GUIEA4.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA4.Name = "HSN.Text.ValueChanged";
            controlText_GUIEA4.Owner = this.HSN;
            controlText_GUIPA4.Name = "HSN.Text";
            controlText_GUIPA4.Owner = this.HSN;
            controlText_GUIEA4.ParentPropertyAccess = controlText_GUIPA4;
            guiEventAccess8.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess8.Name = "LaufleistungEinheit.DisplayMember.ValueChanged";
            guiEventAccess8.Owner = this.LaufleistungEinheit;
            guiPropertyAccess8.Name = "LaufleistungEinheit.DisplayMember";
            guiPropertyAccess8.Owner = this.LaufleistungEinheit;
            guiPropertyAccess8.Property = "DisplayMember";
            guiEventAccess8.ParentPropertyAccess = guiPropertyAccess8;
            guiEventAccess9.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess9.Name = "LaufleistungEinheit.SelectedIndex.ValueChanged";
            guiEventAccess9.Owner = this.LaufleistungEinheit;
            guiPropertyAccess9.Name = "LaufleistungEinheit.SelectedIndex";
            guiPropertyAccess9.Owner = this.LaufleistungEinheit;
            guiPropertyAccess9.Property = "SelectedIndex";
            guiEventAccess9.ParentPropertyAccess = guiPropertyAccess9;
            guiEventAccess10.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess10.Name = "LaufleistungEinheit.DataSource.ValueChanged";
            guiEventAccess10.Owner = this.LaufleistungEinheit;
            guiPropertyAccess10.Name = "LaufleistungEinheit.DataSource";
            guiPropertyAccess10.Owner = this.LaufleistungEinheit;
            guiPropertyAccess10.Property = "DataSource";
            guiEventAccess10.ParentPropertyAccess = guiPropertyAccess10;
            controlText_GUIEA5.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA5.Name = "DateHUAU.Text.ValueChanged";
            controlText_GUIEA5.Owner = this.DateHUAU;
            controlText_GUIPA5.Name = "DateHUAU.Text";
            controlText_GUIPA5.Owner = this.DateHUAU;
            controlText_GUIEA5.ParentPropertyAccess = controlText_GUIPA5;
            guiEventAccess11.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess11.Name = "DateHUAU.Date.ValueChanged";
            guiEventAccess11.Owner = this.DateHUAU;
            guiPropertyAccess11.Name = "DateHUAU.Date";
            guiPropertyAccess11.Owner = this.DateHUAU;
            guiPropertyAccess11.Property = "Date";
            guiEventAccess11.ParentPropertyAccess = guiPropertyAccess11;
            controlText_GUIEA6.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA6.Name = "DateLetzterService.Text.ValueChanged";
            controlText_GUIEA6.Owner = this.DateLetzterService;
            controlText_GUIPA6.Name = "DateLetzterService.Text";
            controlText_GUIPA6.Owner = this.DateLetzterService;
            controlText_GUIEA6.ParentPropertyAccess = controlText_GUIPA6;
            guiEventAccess12.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess12.Name = "DateLetzterService.Date.ValueChanged";
            guiEventAccess12.Owner = this.DateLetzterService;
            guiPropertyAccess12.Name = "DateLetzterService.Date";
            guiPropertyAccess12.Owner = this.DateLetzterService;
            guiPropertyAccess12.Property = "Date";
            guiEventAccess12.ParentPropertyAccess = guiPropertyAccess12;
            controlText_GUIEA7.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA7.Name = "BemerkungFahrzeug.Text.ValueChanged";
            controlText_GUIEA7.Owner = this.BemerkungFahrzeug;
            controlText_GUIPA7.Name = "BemerkungFahrzeug.Text";
            controlText_GUIPA7.Owner = this.BemerkungFahrzeug;
            controlText_GUIEA7.ParentPropertyAccess = controlText_GUIPA7;
            guiEventAccess13.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess13.Name = "Laufleistung.ValueText.ValueChanged";
            guiEventAccess13.Owner = this.Laufleistung;
            guiPropertyAccess13.Name = "Laufleistung.ValueText";
            guiPropertyAccess13.Owner = this.Laufleistung;
            guiPropertyAccess13.Property = "ValueText";
            guiEventAccess13.ParentPropertyAccess = guiPropertyAccess13;
            guiEventAccess14.Event = "CellValueNeeded";
            guiEventAccess14.EventCategory = EventAccessCategory.TriggerAction;
            guiEventAccess14.Name = "DGVReifenAllgemein.CellValueNeeded";
            guiEventAccess14.Owner = this.DGVReifenAllgemein;
            guiEventAccess15.Event = "CellValuePushed";
            guiEventAccess15.EventCategory = EventAccessCategory.TriggerAction;
            guiEventAccess15.Name = "DGVReifenAllgemein.CellValuePushed";
            guiEventAccess15.Owner = this.DGVReifenAllgemein;
            guiEventAccess16.Event = "Shown";
            guiEventAccess16.EventCategory = EventAccessCategory.TriggerAction;
            guiEventAccess16.Name = "FahrzeugstammDiskret.Shown";
            guiEventAccess16.Owner = this;
            guiEventAccess17.Event = "Load";
            guiEventAccess17.EventCategory = EventAccessCategory.TriggerAction;
            guiEventAccess17.Name = "FahrzeugstammDiskret.Load";
            guiEventAccess17.Owner = this;
            guiEventAccess18.EventCategory = EventAccessCategory.ProvideValue;
            guiEventAccess18.Name = "DGVReifenAllgemein.DataSource.ValueChanged";
            guiEventAccess18.Owner = this.DGVReifenAllgemein;
            guiPropertyAccess14.Name = "DGVReifenAllgemein.DataSource";
            guiPropertyAccess14.Owner = this.DGVReifenAllgemein;
            guiPropertyAccess14.Property = "DataSource";
            guiEventAccess18.ParentPropertyAccess = guiPropertyAccess14;
            controlText_GUIEA8.EventCategory = EventAccessCategory.ProvideValue;
            controlText_GUIEA8.Name = "KFZKennzeichen.Text.ValueChanged";
            controlText_GUIEA8.Owner = this.KFZKennzeichen;
            controlText_GUIPA8.Name = "KFZKennzeichen.Text";
            controlText_GUIPA8.Owner = this.KFZKennzeichen;
            controlText_GUIEA8.ParentPropertyAccess = controlText_GUIPA8;
            this.lateBinder1.BindingEvents.Add(guiEventAccess1);
            this.lateBinder1.BindingEvents.Add(guiEventAccess2);
            this.lateBinder1.BindingEvents.Add(guiEventAccess3);
            this.lateBinder1.BindingEvents.Add(guiEventAccess4);
            this.lateBinder1.BindingEvents.Add(guiEventAccess5);
            this.lateBinder1.BindingEvents.Add(guiEventAccess6);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
            this.lateBinder1.BindingEvents.Add(guiEventAccess7);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA3);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA4);
            this.lateBinder1.BindingEvents.Add(guiEventAccess8);
            this.lateBinder1.BindingEvents.Add(guiEventAccess9);
            this.lateBinder1.BindingEvents.Add(guiEventAccess10);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA5);
            this.lateBinder1.BindingEvents.Add(guiEventAccess11);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA6);
            this.lateBinder1.BindingEvents.Add(guiEventAccess12);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA7);
            this.lateBinder1.BindingEvents.Add(guiEventAccess13);
            this.lateBinder1.BindingEvents.Add(guiEventAccess14);
            this.lateBinder1.BindingEvents.Add(guiEventAccess15);
            this.lateBinder1.BindingEvents.Add(guiEventAccess16);
            this.lateBinder1.BindingEvents.Add(guiEventAccess17);
            this.lateBinder1.BindingEvents.Add(guiEventAccess18);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA8);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess1);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess2);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess3);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess4);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess5);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess6);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess7);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA8);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA3);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA4);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess8);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess9);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess10);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA5);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess11);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA6);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess12);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA7);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess14);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess13);
            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 396);
            this.lateBinder1.EditOnSelect = false;
            // 
            // KFZKennzeichenLbl
            // 
            this.KFZKennzeichenLbl.BackColor = System.Drawing.Color.Gainsboro;
            this.KFZKennzeichenLbl.Location = new System.Drawing.Point(35, 24);
            this.KFZKennzeichenLbl.Name = "KFZKennzeichenLbl";
            this.KFZKennzeichenLbl.Size = new System.Drawing.Size(145, 19);
            this.KFZKennzeichenLbl.TabIndex = 16;
            this.KFZKennzeichenLbl.Text = "KFZ-Kennzeichen:";
            this.KFZKennzeichenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // KFZKennzeichen
            // 
            this.KFZKennzeichen.Chars_Allowed = "";
            this.KFZKennzeichen.Location = new System.Drawing.Point(186, 23);
            this.KFZKennzeichen.MarkTextOnEnter = true;
            this.KFZKennzeichen.Name = "KFZKennzeichen";
            this.KFZKennzeichen.PCS = null;
            this.KFZKennzeichen.ProvidedInfo = "";
            this.KFZKennzeichen.Size = new System.Drawing.Size(162, 23);
            this.KFZKennzeichen.TabIndex = 0;
            this.KFZKennzeichen.TabOnEnterKey = true;
            // 
            // FahrzeugstammDiskret
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Name = "FahrzeugstammDiskret";
            this.OptimizedResolution = new System.Drawing.Size(1024, 1030);
            this.Text = "OfficeFreund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGVReifenAllgemein)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageStammdaten)).EndInit();
            this.PageStammdaten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpBemerkungen.Panel)).EndInit();
            this.HGrpBemerkungen.Panel.ResumeLayout(false);
            this.HGrpBemerkungen.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpBemerkungen)).EndInit();
            this.HGrpBemerkungen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten.Panel)).EndInit();
            this.HGrpHauptdaten.Panel.ResumeLayout(false);
            this.HGrpHauptdaten.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpHauptdaten)).EndInit();
            this.HGrpHauptdaten.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpWartungService.Panel)).EndInit();
            this.HGrpWartungService.Panel.ResumeLayout(false);
            this.HGrpWartungService.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpWartungService)).EndInit();
            this.HGrpWartungService.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageReifen)).EndInit();
            this.PageReifen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpReifenAllgemein.Panel)).EndInit();
            this.HGrpReifenAllgemein.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpReifenAllgemein)).EndInit();
            this.HGrpReifenAllgemein.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GroupReifenAllgemein.Panel)).EndInit();
            this.GroupReifenAllgemein.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GroupReifenAllgemein)).EndInit();
            this.GroupReifenAllgemein.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
