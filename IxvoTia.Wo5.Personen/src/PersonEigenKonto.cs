/*
 * Edit dialog for one payment account row, whose type column is tied to the "EigeneKonten"
 * setting; it is registered as a plugin in four modes. HandleConfigIdPsOnInitialization maps
 * ConfigIdP to a working mode and fills WorkingDataSet through CreatedBusinessLogic.
 * GetTemplateCondition and GetNewMainRow filter on and stamp the type column, and GetDataSet
 * checks it, all against KontoTypeID, which is derived from ConfigIdF and ConfigIdP. On closing,
 * OnValidateOnExit requires a description or confirms discarding the edits tracked by IsDirty.
 * OnSaveOnExit then writes the changes through the refresh service and hands the main row's key to
 * the optional callback. CtorID is shared along the way: it starts as the key to load and, after
 * an update, holds the stored row's key.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.Personen
{
    /// <summary>
    /// The third argument pairs a mode with a scope. The part before the plus matches a ConfigIdP
    /// case in HandleConfigIdPsOnInitialization, and the part after matches the ConfigIdF value
    /// that KontoTypeID tests for.
    /// </summary>
    [GUIPluginAttribute("KIT", "PersonEigenKonto", "NeuVonTemplate+EigeneKonten", "Eigenes Konto", "Neu als Kopie", "Erstellen Sie neue Eigene Konten.", "#E24E0E")]
    [GUIPluginAttribute("KIT", "PersonEigenKonto", "NeuAlsKopie+EigeneKonten", "Eigenes Konto", "Neu als Kopie", "Erstellen Sie neue Eigene Konten als Kopie bestehender.", "#E24E0E")]
    [GUIPluginAttribute("KIT", "PersonEigenKonto", "Bearbeiten+EigeneKonten", "Eigenes Konto", "bearbeiten", "Bearbeiten Sie dieses Eigene Konto.", "#E24E0E")]
    [GUIPluginAttribute("KIT", "PersonEigenKonto", "Grundeinstellung+EigeneKonten", "Eigenes Konto", "Grundeinstellungen", "Verändern Sie die Voreinstellungen für Eigene Konten.", "#E24E0E")]
    public class PersonEigenKonto : IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow
    {
        #region constant variables

        /// <summary>
        /// Type column of the account table. GetTemplateCondition filters on it and GetNewMainRow
        /// writes it, so both read the type from the same column.
        /// </summary>
        private const string ColumnName_ZahlungsverkehrKontoTyp_FixedChoiceID = "ZahlungsverkehrKontoTyp_FixedChoiceID";
        /// <summary>
        /// These three are logical field names. MakeTemplateChildTables resolves them to real
        /// columns through DataColumnParser's mapping dictionary instead of using them as column
        /// names directly.
        /// </summary>
        private const string FieldName_PersonID_Konto = "Person(Konto)";
        private const string FieldName_PersonID = "Person";
        private const string FieldName_Waehrung_FixedChoiceID = "Waehrung";

        #endregion constant variables
        #region private member variables

        /// <summary>
        /// Key of the account to load. It stays null when the callback constructor is used, and
        /// OnSaveOnExit replaces it with the stored row's key after an update.
        /// </summary>
        private TypedTableTypedKey<TZahlungsverkehrKonto, int> CtorID;
        /// <summary>
        /// Null unless the callback constructor was used; OnSaveOnExit checks for null before
        /// sending.
        /// </summary>
        private CallbackMessages<TypedTableTypedKey<TZahlungsverkehrKonto, int>> NewZahlungsverkehrKontoID_Callback;
        /// <summary>
        /// Optional key from the caller. MakeTemplateChildTables acts on it only when its runtime
        /// type is exactly a person key.
        /// </summary>
        private TableKey RelatedID;

        #endregion private member variables
        #region designer fields

        private System.ComponentModel.IContainer components;
        private OKHeaderGroupForMask HGrpKontoZusatzdaten;
        private OKHeaderGroupForMask HGrpKonto;
        private OKMaskSearch Konto;
        private System.Windows.Forms.Label LblVScheckNr;
        private OKTextboxLight VScheckNr;
        private System.Windows.Forms.Label LblScheckeinreicherTxtSchluessel;
        private OKTextboxLight ScheckeinreicherTxtSchluessel;
        /// <summary>
        /// Passed to CreatedBusinessLogic. InitializeComponent fills it with the form's load event
        /// and the six text value providers of the account and extra fields.
        /// </summary>
        private LateBinder lateBinder1;

        #endregion designer fields
        #region constructor

        /// <summary>
        /// The other constructors chain here first. Layout is suspended around InitializeComponent
        /// and the scaling setup, and it is resumed with false, so no layout pass runs at this
        /// point.
        /// </summary>
        public PersonEigenKonto()
        {
            SuspendLayout();
            InitializeComponent( );
            // This runs after InitializeComponent, which sets AutoScaleMode.Inherit, so DPI
            // scaling from a 96 dpi base is what stays in effect.
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);

            // InitializeComponent gives both labels SystemColors.ControlText, so the shared
            // description colour has to be applied after it.
            LblVScheckNr.ForeColor = IxvoTia.Wo5.Constants.Wo5Colors.DescriptionLableForeColor;
            LblScheckeinreicherTxtSchluessel.ForeColor = IxvoTia.Wo5.Constants.Wo5Colors.DescriptionLableForeColor;

        } //ctor

        /// <summary>
        /// The key is handed to CreatedBusinessLogic to load the account to edit or copy.
        /// </summary>
        public PersonEigenKonto( TypedTableTypedKey<TZahlungsverkehrKonto, int> ExistingID ) : this( )
        {
            CtorID = ExistingID;
        } //ctor

        /// <summary>
        /// RelatedID only prefills fields when it is a person key. The callback receives the saved
        /// account's key on close.
        /// </summary>
        public PersonEigenKonto( CallbackMessages<TypedTableTypedKey<TZahlungsverkehrKonto, int>> NewZahlungsverkehrKontoID_Callback, TableKey RelatedID ) : this( )
        {
            this.NewZahlungsverkehrKontoID_Callback = NewZahlungsverkehrKontoID_Callback;
            this.RelatedID = RelatedID;
        } //ctor

        #endregion constructor
        #region methods

        /// <summary>
        /// Focus moves to the account search control only after the base load has run. The CanFocus
        /// check skips the call when the control cannot take focus at this point.
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );

            if( Konto.CanFocus ) {
                Konto.Focus( );
            }
        } //OnLoad

        /// <summary>
        /// Shown is raised once per form, so each handler below is attached once.
        /// </summary>
        protected override void OnShown( EventArgs e )
        {
            // The handlers are attached here and IsDirty is cleared after them, so only text
            // changes made after the form is shown count as unsaved edits.
            Konto._Beschreibung.TextChanged += new EventHandler( SetIsDirty );
            Konto._Bank.TextChanged += new EventHandler( SetIsDirty );
            Konto._Kontonummer.TextChanged += new EventHandler( SetIsDirty );
            Konto._BLZ.TextChanged += new EventHandler( SetIsDirty );
            VScheckNr.TextChanged += new EventHandler( SetIsDirty );
            ScheckeinreicherTxtSchluessel.TextChanged += new EventHandler( SetIsDirty );
                        
            IsDirty = false;

            base.OnShown( e );
        } //OnShown

        /// <summary>
        /// Both modes register the OK and Cancel buttons on the button bar and put OK first in the
        /// tab order.
        /// </summary>
        protected override void InitializeNavigation( )
        {
            if( ConfigIdP == "Grundeinstellung" ) {
                base.InitializeNavigation( OkPanelButtonBar, new Control[ ] { OkButtonOK, OkButtonCancel } );
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else {
                base.InitializeNavigation( OkPanelButtonBar, new Control[ ] { OkButtonOK, OkButtonCancel } );
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
        }//InitializeNavigation

        protected override void HandleConfigIdPsOnInitialization( )
        {
            // The base handling runs first. The mode chosen below, CtorID and lateBinder1 then go
            // into CreatedBusinessLogic.
            base.HandleConfigIdPsOnInitialization( );

            WorkingDataSetType EnumType = WorkingDataSetType.None;

            // "VonSichSelbst" and any unknown ConfigIdP leave the type at None.
            switch( ConfigIdP ) {
                case "NeuAlsKopie":
                    EnumType = WorkingDataSetType.AsCopy;
                    break;
                case "NeuVonTemplate":
                    EnumType = WorkingDataSetType.AsTemplate;
                    break;
                case "Bearbeiten":
                    EnumType = WorkingDataSetType.ToEdit;
                    break;
                case "Grundeinstellung":
                    EnumType = WorkingDataSetType.DefaultSetting;
                    break;
                case "VonSichSelbst":
                    break;
            }

            BLidFormat = "{0}.{1}.{5}";
            CostumBLId = "Allgemein";

            // CtorID is still null here when the dialog was opened through the callback
            // constructor.
            WorkingDataSet = CreatedBusinessLogic<TZahlungsverkehrKonto>( CtorID, EnumType, typeof( OfficeKit.Business.BusinessObjects.BusinessClassBase ), lateBinder1 );

            // The template row was selected with type 2. It is overwritten with KontoTypeID, which
            // is 1 here, so the new account is not stored with the template's type.
            if( EnumType == WorkingDataSetType.AsTemplate ) {
                //Change Kontotyp when this Kontotyp is needed by template query
                WorkingDataSet.Tables[ 0 ].Rows[ 0 ][ new TZahlungsverkehrKontoTyp_FixedChoice( ).PrimaryKey ] = KontoTypeID;
            } //if                
        } //HandleConfigIdPsOnInitialization

        /// <summary>
        /// Builds a SQL condition of the form table.ZahlungsverkehrKontoTyp_FixedChoiceID =
        /// literal. Outside "EigeneKonten", KontoTypeID is -1, so the literal becomes -1 for
        /// Grundeinstellung and 0 for the other modes.
        /// </summary>
        protected override SqlConditionObject<bool> GetTemplateCondition( AnyTable TableType )
        {
            // Under "EigeneKonten" this always compares against 2: Grundeinstellung gives 2 + 0,
            // and the other modes give 1 + 1. So templates and defaults are both read from type-2
            // rows.
            return new EQUAL<int>(
                new FULLYQUALIFIEDFIELD<int>( TableType.Name, ColumnName_ZahlungsverkehrKontoTyp_FixedChoiceID ),
                new LITERAL<int>( KontoTypeID + ( ( ConfigIdP == "Grundeinstellung" ) ? 0 : +1 ) )
            );
        }//GetTemplateCondition

        /// <summary>
        /// The base result is returned unchanged. This override only checks that the first main
        /// row's type is in the same pair as KontoTypeID, and throws otherwise.
        /// </summary>
        protected override FastSerializableDataSet GetDataSet( SqlConditionObject<bool> Condition )
        {
            FastSerializableDataSet DataSet = base.GetDataSet( Condition );

            // Only Name and PrimaryKey of this instance are used. The name finds the type table in
            // the set, and the key name is read as a column of the main table, as in
            // HandleConfigIdPsOnInitialization.
            TZahlungsverkehrKontoTyp_FixedChoice OkPerProtOkBuchungsartFC = new TZahlungsverkehrKontoTyp_FixedChoice( );

            // An empty result is returned without the type check.
            if( DataSet.Tables[ 0 ].Rows.Count == 0 ) {
                return DataSet;
            }

            bool DataToConfigIDMatch = false;

            // Only the first relation whose child is the main table is evaluated, and only row 0
            // of that table is compared.
            foreach( DataRelation Rel in DataSet.Tables[ OkPerProtOkBuchungsartFC.Name ].ChildRelations ) {
                if( Rel.ChildTable == DataSet.Tables[ 0 ] ) {
                    // Integer division pairs the type numbers: (t + 1) / 2 maps 1 and 2 to 1, and
                    // 3 and 4 to 2. With KontoTypeID 1 or 2, a loaded row of type 1 or 2 passes
                    // and anything else throws. If no relation from the type table to the main
                    // table is found, the flag stays false and this also throws.
                    DataToConfigIDMatch = ( ( int )Rel.ChildTable.Rows[ 0 ][ OkPerProtOkBuchungsartFC.PrimaryKey ] + 1 ) / 2 ==  (KontoTypeID + 1) / 2;
                    break;
                }
            } //foreach

            // Outside "EigeneKonten", KontoTypeID -1 gives (-1 + 1) / 2 = 0. A row of type 1 gives
            // (1 + 1) / 2 = 1, so the load throws.
            if( !DataToConfigIDMatch ) {
                throw new InvalidOperationException( "ConfigID und DatenSatz widersprechen sich im Kontotyp!" );
            }

            return DataSet;
        } //GetDataSet

        protected override DataRow GetNewMainRow( DataTable MainTable )
        {
            // The base creates the row. The type column is then set with the same expression as
            // GetTemplateCondition, so new accounts and templates carry one type value.
            DataRow NewRow = base.GetNewMainRow( MainTable );
            // New main rows get the same type value as the template condition, 2 under
            // "EigeneKonten".
            NewRow[ ColumnName_ZahlungsverkehrKontoTyp_FixedChoiceID ] = KontoTypeID + ( ( ConfigIdP == "Grundeinstellung" ) ? 0 : +1 );
            return NewRow;
        } //GetNewMainRow

        protected override void MakeTemplateChildTables( DataTable Table )
        {
            base.MakeTemplateChildTables( Table );

            // This is an exact type match, so a derived key type does not qualify. It writes to
            // row 0 of the account table only, putting the same person key into both person
            // columns and taking the currency from the global setting.
            if( RelatedID != null && RelatedID.GetType( ) == typeof( TypedTableTypedKey<TPerson, int> ) && Table.TableName == new TZahlungsverkehrKonto( ).Name ) {
                // The mapping turns the three field names into this table's column names, so the
                // table needs a column for each of them.
                DataColumnParser.ColumnMappingDictionary ColumnMappings = DataColumnParser.GetMappingDictionary( Table );
                Table.Rows[ 0 ][ ColumnMappings[ FieldName_PersonID ] ] = ( int )( ( TypedTableTypedKey<TPerson, int> )RelatedID ).Key;
                Table.Rows[ 0 ][ ColumnMappings[ FieldName_PersonID_Konto ] ] = ( int )( ( TypedTableTypedKey<TPerson, int> )RelatedID ).Key;
                // The setting's object value is cast to int before it is stored.
                Table.Rows[ 0 ][ ColumnMappings[ FieldName_Waehrung_FixedChoiceID ] ] = ( int )SettingsManager.GetSetting( SettingsManager.GlobalSetting.Reference_Waehrung );
            }
        }//MakeTemplateChildTables

        #endregion methods
        #region properties

        /// <summary>
        /// Under "EigeneKonten" this is (1 - 1) + 2 = 2 for "Grundeinstellung" and (0 - 1) + 2 = 1
        /// for every other ConfigIdP. Any other ConfigIdF gives -1.
        /// </summary>
        private int KontoTypeID {
            get {
                if( ConfigIdF == "EigeneKonten" )
                    return ( ( ( ConfigIdP == "Grundeinstellung" ) ? 1 : 0 ) - 1 ) + 2;
                return -1;
            }
        }//KontoTypeID

        #endregion properties
        #region GUI

        #region Overriding
        /// <summary>
        /// The base layout runs first and AdjustLayout runs after it, so the fixed size and hidden
        /// chrome take effect over anything the base sets.
        /// </summary>
        protected override void CustomLayout( )
        {
            base.CustomLayout( );

            AdjustLayout( );
        }

        private void AdjustLayout( ) 
        {
            // ResumeLayout(true) in finally performs the pending layout once, even if one of the
            // setters throws.
            SuspendLayout( );
            try {
                // The dialog runs at a fixed 635 x 423 with no menu, status bar or window buttons.
                // This overrides the larger designer sizes.
                MenuStripHeight = 0;
                StatusBarHeight = 0;

                this.Size = new Size(635, 423);
                OkHeaderGroupMain.HeaderVisiblePrimary = false;

                MenuStripMain.Visible = false;

                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ControlBox = false;
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
            }
            finally {
                ResumeLayout( true );
            }
        }//AdjustLayout

        #endregion Overriding

        #endregion GUI


        #region FormOverrides

        /// <summary>
        /// DialogResult decides which check applies. OK requires a description, while any other
        /// result asks before discarding tracked edits.
        /// </summary>
        protected override void OnValidateOnExit( FormClosingEventArgs e )
        {
            // A close that is already cancelled is left alone.
            if( !e.Cancel ) {
                StringBuilder MSG = new StringBuilder( );

                if( DialogResult == DialogResult.OK ) {
                    // Default settings may be saved without a description. Other modes keep the
                    // dialog open and focus the description field, if the translator returns a
                    // control.
                    if( ConfigIdP != "Grundeinstellung" && string.IsNullOrEmpty( Konto.Beschreibung ) ) {
                        MSG.Append( "Damit ein Konto Datensatz" );
                        MSG.Append( " gespeichert werden kann muß mindestens die Beschreibung eingegeben werden" );

                        MessageBox.Show( MSG.ToString( ), "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );

                        Control ControlToAdjust = null;
                        ControlToAdjust = Wo5.GUITools.GUIHelpers.TabControlTranslator( Konto._Beschreibung );
                        if( ControlToAdjust != null ) {
                            ControlToAdjust.Focus( );
                        }
                        e.Cancel = true;
                        return;
                    }
                }
                else {
                    // The confirmation is only shown when a tracked field changed. It defaults to
                    // "No", so pressing Enter keeps the dialog open.
                    if( IsDirty ) {
                        MSG.Append( "Es sind Änderungen in den Kontodaten gemacht worden, die noch nicht gespeichert wurden." );
                        MSG.Append( Environment.NewLine );
                        MSG.Append( Environment.NewLine );
                        MSG.Append( "Wollen Sie wirklich abbrechen?" );

                        if( MessageBox.Show( MSG.ToString( ), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) == DialogResult.No ) {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }//OnValidateOnExit

        /// <summary>
        /// The base runs first and may already cancel the close. Saving only follows for OK when
        /// the close is not cancelled, but the cleanup further down runs for every close that is
        /// not cancelled.
        /// </summary>
        protected override void OnSaveOnExit( FormClosingEventArgs e )
        {
            base.OnSaveOnExit( e );

            if( !e.Cancel && DialogResult ==  DialogResult.OK ) {
                if( WorkingDataSet != null ) {
                    // With no changes there is no update and no touch dates are applied, and
                    // CtorID keeps its value.
                    if( WorkingDataSet.HasChanges( ) ) {
                        // The flag stays set for the whole update and is reset in finally, even
                        // when UpdateDataSet throws.
                        WorkingDataSet_IsInsideUpdate = true;

                        // Both named touch dates are applied before UpdateDataSet is called,
                        // inside the same update flag.
                        ApplyTouchDate( "TouchDate" );
                        ApplyTouchDate( "PersonTouchDate" );

                        try {
                            if( WorkingDataSet_RefreshService != null ) {
                                // A failed update cancels the close, so the entered data stays in
                                // the dialog.
                                e.Cancel = !WorkingDataSet_RefreshService.UpdateDataSet( WorkingDataSet );

                                // CtorID is re-read from row 0's primary key after the update, so
                                // it holds the key the stored row ends up with.
                                if( WorkingDataSet.Tables.Count > 0 )
                                    if( WorkingDataSet.Tables[ 0 ].Rows.Count > 0 )
                                        CtorID = new TypedTableTypedKey<TZahlungsverkehrKonto, int>( ( int )WorkingDataSet.Tables[ 0 ].Rows[ 0 ][ WorkingDataSet.Tables[ 0 ].PrimaryKey[ 0 ] ] );
                            }
                        }
                        finally {
                            WorkingDataSet_IsInsideUpdate = false;
                        }
                    }
                }
            }

            // The refresh service is disposed only once the close goes ahead. The callback also
            // fires when nothing was changed, as long as a main row exists.
            if( !e.Cancel ) {

                // Setting the field to null after Dispose means any later check sees no service.
                if( WorkingDataSet_RefreshService != null ) {
                    WorkingDataSet_RefreshService.Dispose( );
                    WorkingDataSet_RefreshService = null;
                }

                //return a good id
                if( NewZahlungsverkehrKontoID_Callback != null && WorkingDataSet != null && WorkingDataSet.Tables[ 0 ].Rows.Count > 0 )
                {
                    // This runs for any close that is not cancelled, not only OK, and the key is
                    // read from the first primary key column of row 0.
                    NewZahlungsverkehrKontoID_Callback.SendMessage(
                        new TypedTableTypedKey<TZahlungsverkehrKonto, int>( ( int )WorkingDataSet.Tables[ 0 ].Rows[ 0 ][ WorkingDataSet.Tables[ 0 ].PrimaryKey[ 0 ] ] )
                    );
                }
            }
        }//OnSaveOnExit

        #endregion FormOverrides

        /// <summary>
        /// The designer container is disposed only when disposing is true. The base then releases
        /// the rest of the form in both cases.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer

        /// <summary>
        /// Builds two header groups inside OkPanelContent: the account search control on top, and
        /// the two extra text fields with their labels below. lateBinder1 gets the form's Load
        /// event as a trigger and six value-providing change events, each paired with a property
        /// accessor. The four account fields are reached through Konto by property name, and the
        /// two text boxes through their Owner. AdjustLayout later replaces the large sizes set
        /// here.
        /// </summary>
        private void InitializeComponent( )
        {
            GUIEventAccess loadEvent = new GUIEventAccess( );
            ControlText_GUIEA beschreibungChanged = new ControlText_GUIEA( );
            ControlText_GUIPA beschreibungProperty = new ControlText_GUIPA( );
            ControlText_GUIEA blzChanged = new ControlText_GUIEA( );
            ControlText_GUIPA blzProperty = new ControlText_GUIPA( );
            ControlText_GUIEA bankChanged = new ControlText_GUIEA( );
            ControlText_GUIPA bankProperty = new ControlText_GUIPA( );
            ControlText_GUIEA kontonummerChanged = new ControlText_GUIEA( );
            ControlText_GUIPA kontonummerProperty = new ControlText_GUIPA( );
            ControlText_GUIEA vScheckNrChanged = new ControlText_GUIEA( );
            ControlText_GUIPA vScheckNrProperty = new ControlText_GUIPA( );
            ControlText_GUIEA scheckeinreicherChanged = new ControlText_GUIEA( );
            ControlText_GUIPA scheckeinreicherProperty = new ControlText_GUIPA( );
            this.Konto = new OKMaskSearch( );
            this.VScheckNr = new OKTextboxLight( );
            this.ScheckeinreicherTxtSchluessel = new OKTextboxLight( );
            this.HGrpKonto = new OKHeaderGroupForMask( );
            this.HGrpKontoZusatzdaten = new OKHeaderGroupForMask( );
            this.LblScheckeinreicherTxtSchluessel = new System.Windows.Forms.Label( );
            this.LblVScheckNr = new System.Windows.Forms.Label( );
            this.lateBinder1 = new LateBinder( );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkNavigatorContent ) ).BeginInit( );
            this.OkNavigatorContent.SuspendLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkPanelContent ) ).BeginInit( );
            this.OkPanelContent.SuspendLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkHeaderGroupMain ) ).BeginInit( );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkHeaderGroupMain.Panel ) ).BeginInit( );
            this.OkHeaderGroupMain.Panel.SuspendLayout( );
            this.OkHeaderGroupMain.SuspendLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkPanelButtonBar ) ).BeginInit( );
            this.OkPanelButtonBar.SuspendLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.Konto ) ).BeginInit( );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKonto ) ).BeginInit( );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKonto.Panel ) ).BeginInit( );
            this.HGrpKonto.Panel.SuspendLayout( );
            this.HGrpKonto.SuspendLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKontoZusatzdaten ) ).BeginInit( );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKontoZusatzdaten.Panel ) ).BeginInit( );
            this.HGrpKontoZusatzdaten.Panel.SuspendLayout( );
            this.HGrpKontoZusatzdaten.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.ControlClient;
            this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
            this.OkNavigatorContent.Size = new Size( 0, 0 );
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new Point( 0, -652 );
            this.OkNavigatorControllerContent.Size = new Size( 0, 0 );
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.OkPanelContent.Controls.Add( this.HGrpKontoZusatzdaten );
            this.OkPanelContent.Controls.Add( this.HGrpKonto );
            this.OkPanelContent.Location = new Point( 0, 0 );
            this.OkPanelContent.PanelBackStyle = PaletteBackStyle.PanelClient;
            this.OkPanelContent.Size = new Size( 901, 642 );
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new Point( 0, 705 );
            this.Wo5StatusBarMain.Size = new Size( 1014, 24 );
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new Size( 1014, 681 );
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb( 237, 237, 237 );
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding( -1, 7, -1, 5 );
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font( "Microsoft Sans Serif", 15.75F );
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new Point( 904, 0 );
            this.OkPanelButtonBar.Size = new Size( 110, 642 );
            // 
            // Buttons
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // Konto
            // 
            this.Konto.AnredeInKorrespondenz = null;
            this.Konto.Bemerkung = null;
            this.Konto.Dock = DockStyle.Top;
            this.Konto.Location = new Point( 15, 15 );
            this.Konto.ManualInput = false;
            this.Konto.Name = "Konto";
            this.Konto.OrientationMode = OKMaskSearch.Orientation.horizontal;
            this.Konto.PersonBewertung_FixedChoiceID = 0;
            this.Konto.PersonID = 0;
            this.Konto.PersonPreisGruppe_FixedChoiceID = 0;
            this.Konto.SearchMode = OKMaskSearch.Search.All;
            this.Konto.ShowMode = OKMaskSearch.Mode.input;
            this.Konto.Size = new Size( 453, 202 );
            this.Konto.SuchNotiz = null;
            this.Konto.TabIndex = 0;
            this.Konto.UnsereNummerdort = null;
            this.Konto.ViewMode = OKMaskSearch.View.Konto;
            this.Konto.ZahlungsverkehrKontoID = 0;
            // 
            // VScheckNr
            // 
            this.VScheckNr.Chars_Allowed = "";
            this.VScheckNr.Location = new Point( 106, 18 );
            this.VScheckNr.MarkTextOnEnter = true;
            this.VScheckNr.Name = "VScheckNr";
            this.VScheckNr.ProvidedInfo = "";
            this.VScheckNr.Size = new Size( 146, 20 );
            this.VScheckNr.TabIndex = 0;
            this.VScheckNr.TabOnEnterKey = true;
            // 
            // ScheckeinreicherTxtSchluessel
            // 
            this.ScheckeinreicherTxtSchluessel.Chars_Allowed = "";
            this.ScheckeinreicherTxtSchluessel.Location = new Point( 106, 86 );
            this.ScheckeinreicherTxtSchluessel.MarkTextOnEnter = true;
            this.ScheckeinreicherTxtSchluessel.Name = "ScheckeinreicherTxtSchluessel";
            this.ScheckeinreicherTxtSchluessel.ProvidedInfo = "";
            this.ScheckeinreicherTxtSchluessel.Size = new Size( 146, 20 );
            this.ScheckeinreicherTxtSchluessel.TabIndex = 1;
            this.ScheckeinreicherTxtSchluessel.TabOnEnterKey = true;
            // 
            // HGrpKonto
            // 
            this.HGrpKonto.HeaderVisibleSecondary = false;
            this.HGrpKonto.Location = new Point( 15, 15 );
            this.HGrpKonto.Name = "HGrpKonto";
            this.HGrpKonto.Panel.Controls.Add( this.Konto );
            this.HGrpKonto.Panel.Padding = new Padding( 15 );
            this.HGrpKonto.Size = new Size( 487, 190 );
            this.HGrpKonto.TabIndex = 0;
            this.HGrpKonto.ValuesPrimary.Heading = "Bankverbindung";
            this.HGrpKonto.ValuesPrimary.Image = null;
            // 
            // HGrpKontoZusatzdaten
            // 
            this.HGrpKontoZusatzdaten.HeaderVisibleSecondary = false;
            this.HGrpKontoZusatzdaten.Location = new Point( 15, 220 );
            this.HGrpKontoZusatzdaten.Name = "HGrpKontoZusatzdaten";
            this.HGrpKontoZusatzdaten.Panel.Controls.Add( this.LblScheckeinreicherTxtSchluessel );
            this.HGrpKontoZusatzdaten.Panel.Controls.Add( this.ScheckeinreicherTxtSchluessel );
            this.HGrpKontoZusatzdaten.Panel.Controls.Add( this.LblVScheckNr );
            this.HGrpKontoZusatzdaten.Panel.Controls.Add( this.VScheckNr );
            this.HGrpKontoZusatzdaten.Panel.Padding = new Padding( 15 );
            this.HGrpKontoZusatzdaten.Size = new Size( 487, 155 );
            this.HGrpKontoZusatzdaten.TabIndex = 1;
            this.HGrpKontoZusatzdaten.ValuesPrimary.Heading = "Zusatzdaten";
            this.HGrpKontoZusatzdaten.ValuesPrimary.Image = null;
            // 
            // LblScheckeinreicherTxtSchluessel
            // 
            this.LblScheckeinreicherTxtSchluessel.BackColor = Color.Transparent;
            this.LblScheckeinreicherTxtSchluessel.ForeColor = SystemColors.ControlText;
            this.LblScheckeinreicherTxtSchluessel.Location = new Point( 31, 62 );
            this.LblScheckeinreicherTxtSchluessel.Name = "LblScheckeinreicherTxtSchluessel";
            this.LblScheckeinreicherTxtSchluessel.Size = new Size( 203, 19 );
            this.LblScheckeinreicherTxtSchluessel.TabIndex = 114;
            this.LblScheckeinreicherTxtSchluessel.Text = "Textschlüssel für Scheckeinreicher:";
            this.LblScheckeinreicherTxtSchluessel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LblVScheckNr
            // 
            this.LblVScheckNr.BackColor = Color.Transparent;
            this.LblVScheckNr.ForeColor = SystemColors.ControlText;
            this.LblVScheckNr.Location = new Point( 12, 19 );
            this.LblVScheckNr.Name = "LblVScheckNr";
            this.LblVScheckNr.Size = new Size( 88, 19 );
            this.LblVScheckNr.TabIndex = 112;
            this.LblVScheckNr.Text = "VScheckNr.:";
            this.LblVScheckNr.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lateBinder1
            // 
            loadEvent.Event = "Load";
            loadEvent.EventCategory = EventAccessCategory.TriggerAction;
            loadEvent.Name = "PersonEigenKonto.Load";
            loadEvent.Owner = this;
            beschreibungChanged.EventCategory = EventAccessCategory.ProvideValue;
            beschreibungChanged.Name = "Konto.Beschreibung.ValueChanged";
            beschreibungProperty.Name = "Konto.Beschreibung";
            beschreibungProperty.Property = "Beschreibung";
            beschreibungProperty.Provider = this.Konto;
            beschreibungChanged.ParentPropertyAccess = beschreibungProperty;
            blzChanged.EventCategory = EventAccessCategory.ProvideValue;
            blzChanged.Name = "Konto.BLZ.ValueChanged";
            blzProperty.Name = "Konto.BLZ";
            blzProperty.Property = "BLZ";
            blzProperty.Provider = this.Konto;
            blzChanged.ParentPropertyAccess = blzProperty;
            bankChanged.EventCategory = EventAccessCategory.ProvideValue;
            bankChanged.Name = "Konto.Bank.ValueChanged";
            bankProperty.Name = "Konto.Bank";
            bankProperty.Property = "Bank";
            bankProperty.Provider = this.Konto;
            bankChanged.ParentPropertyAccess = bankProperty;
            kontonummerChanged.EventCategory = EventAccessCategory.ProvideValue;
            kontonummerChanged.Name = "Konto.Kontonummer.ValueChanged";
            kontonummerProperty.Name = "Konto.Kontonummer";
            kontonummerProperty.Property = "Kontonummer";
            kontonummerProperty.Provider = this.Konto;
            kontonummerChanged.ParentPropertyAccess = kontonummerProperty;
            vScheckNrChanged.EventCategory = EventAccessCategory.ProvideValue;
            vScheckNrChanged.Name = "VScheckNr.Text.ValueChanged";
            vScheckNrChanged.Owner = this.VScheckNr;
            vScheckNrProperty.Name = "VScheckNr.Text";
            vScheckNrProperty.Owner = this.VScheckNr;
            vScheckNrChanged.ParentPropertyAccess = vScheckNrProperty;
            scheckeinreicherChanged.EventCategory = EventAccessCategory.ProvideValue;
            scheckeinreicherChanged.Name = "ScheckeinreicherTxtSchluessel.Text.ValueChanged";
            scheckeinreicherChanged.Owner = this.ScheckeinreicherTxtSchluessel;
            scheckeinreicherProperty.Name = "ScheckeinreicherTxtSchluessel.Text";
            scheckeinreicherProperty.Owner = this.ScheckeinreicherTxtSchluessel;
            scheckeinreicherChanged.ParentPropertyAccess = scheckeinreicherProperty;
            this.lateBinder1.BindingEvents.Add( loadEvent );
            this.lateBinder1.BindingEvents.Add( beschreibungChanged );
            this.lateBinder1.BindingEvents.Add( blzChanged );
            this.lateBinder1.BindingEvents.Add( bankChanged );
            this.lateBinder1.BindingEvents.Add( kontonummerChanged );
            this.lateBinder1.BindingEvents.Add( vScheckNrChanged );
            this.lateBinder1.BindingEvents.Add( scheckeinreicherChanged );
            this.lateBinder1.BindingProperties.Add( beschreibungProperty );
            this.lateBinder1.BindingProperties.Add( blzProperty );
            this.lateBinder1.BindingProperties.Add( bankProperty );
            this.lateBinder1.BindingProperties.Add( kontonummerProperty );
            this.lateBinder1.BindingProperties.Add( vScheckNrProperty );
            this.lateBinder1.BindingProperties.Add( scheckeinreicherProperty );
            this.lateBinder1.ConfigDialogLocation = new Point( 0, 0 );
            this.lateBinder1.ConfigDialogSize = new Size( 689, 391 );
            this.lateBinder1.EditOnSelect = false;
            // 
            // PersonEigenKonto
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size( 1014, 729 );
            this.CreateTabPagesMenu = false;
            this.Location = new Point( 0, 0 );
            this.MaskViewMode = ViewMode.Dialog;
            this.MinimumSize = new Size( 0, 0 );
            this.Name = "PersonEigenKonto";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "office freund";
            ( ( System.ComponentModel.ISupportInitialize )( this.OkNavigatorContent ) ).EndInit( );
            this.OkNavigatorContent.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkPanelContent ) ).EndInit( );
            this.OkPanelContent.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkHeaderGroupMain.Panel ) ).EndInit( );
            this.OkHeaderGroupMain.Panel.ResumeLayout( false );
            this.OkHeaderGroupMain.Panel.PerformLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkHeaderGroupMain ) ).EndInit( );
            this.OkHeaderGroupMain.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.OkPanelButtonBar ) ).EndInit( );
            this.OkPanelButtonBar.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.Konto ) ).EndInit( );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKonto.Panel ) ).EndInit( );
            this.HGrpKonto.Panel.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKonto ) ).EndInit( );
            this.HGrpKonto.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKontoZusatzdaten.Panel ) ).EndInit( );
            this.HGrpKontoZusatzdaten.Panel.ResumeLayout( false );
            this.HGrpKontoZusatzdaten.Panel.PerformLayout( );
            ( ( System.ComponentModel.ISupportInitialize )( this.HGrpKontoZusatzdaten ) ).EndInit( );
            this.HGrpKontoZusatzdaten.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        #endregion Designer
        
        private delegate KitDialogResult OpenModalDelegate( );
    }
}
