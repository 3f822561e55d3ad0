/*
 * Sets up the mask that edits the own person or company record: master data, bank accounts, letter
 * settings, logo and e-mail server settings. During initialization the ConfigIdF handler sets
 * CtorID from a global setting. The ConfigIdP handler turns ConfigIdP into a working data set type
 * and builds WorkingDataSet from CtorID, so CtorID must be set before that. PersonTypeID derives a
 * type number from both ids: GetDataSet checks loaded data against it, and GetTemplateCondition
 * and GetNewMainRow write it. OnLoad binds the account list to the main data source, and OnShown
 * selects the start page, hooks the input controls to dirty tracking and then clears IsDirty.
 */
using oDC = IxvoTia.OfficeKit.Data.Conditions;
using OfData = IxvoTia.OfficeKit.Data;
using OfDat3 = IxvoTia.OfficeKit.DataBase;
using oDC2 = IxvoTia.OfficeKit.Data.Conditions.Objects;
using oDT = IxvoTia.OfficeKit.DataBase;
using oL = IxvoTia.OfficeKit.Logon;
using oP = IxvoTia.OfficeKit.Plugin;
using oW = IxvoTia.OfficeKit.GUIBase;
using otU2 = SimmoTech.Utils.Data;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Personen {
	/// <summary>
	/// Person oder Firma.
	/// </summary>
	public sealed partial class PersonEigen
		: oW.BaseForms.Wo5MaskOnlyInputWindow {

		#region Events

		#region Form

		/// <summary>
		/// Form shown event: selects the start page, hooks the change events and calls the parent OnShown event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnShown( EventArgs e ) {
			// The start page follows ConfigIdF, which keeps its _Konten or _EMail suffix through
			// initialization; only plain AktuelleEigeneDaten is renamed there, so it ends up in
			// the default branch.
			switch( ConfigIdF ) {
				#region Konten

				case "AktuelleEigeneDaten_Konten":
					OkNavigatorContent.SelectedPage = this.PageLogoKonten;
					// The key is used only when its runtime type is exactly the typed account key
					// with an int key; a derived or other key type skips this step, and the list
					// keeps whatever account it shows.
					if( CallingPrimaryKontoKey != null
						&& CallingPrimaryKontoKey.GetType() == typeof( oDT.DataTableTyping.TypedTableTypedKey<oDT.DataTableTyping.TZahlungsverkehrKonto, int> ) ) {
						int kontoID = ( int ) CallingPrimaryKontoKey.Key;
						// A key value of -1 asks for a new account: the New button handler runs as
						// if clicked, with a null sender.
						if( kontoID == -1 ) {
							BtnKontoNew_Click( null, EventArgs.Empty );
						}
						else {
							// Any other id is turned into a list position by
							// GetListIndexFromCallingPrimaryKey, which moves the account list to
							// that account.
							this.Konten.SelectedIndex = GetListIndexFromCallingPrimaryKey( kontoID );
						}
					}
					this.FocusFirstNeededControl( PageName_PageLogoKonten );
					break;

				#endregion Konten
				#region E-Mail

				case "AktuelleEigeneDaten_EMail":
					OkNavigatorContent.SelectedPage = this.PageEMailSettings;
					this.FocusFirstNeededControl( PageName_PageEMailSettings );
					break;

				#endregion

				default:
					this.FocusFirstNeededControl( PageName_PageAllgemein );
					break;
			}

			// Leaving the last name or company field refreshes the window title through
			// CustomPluginTitle, the same handler OnLoad calls once for the initial title.
			this.Stammdaten._Nachname.LostFocus += CustomPluginTitle;
			this.Stammdaten._Firma.LostFocus += CustomPluginTitle;

			// These dirty handlers are attached in OnShown, after OnLoad has filled the controls,
			// so loading raises none of them; from here on each edit of a hooked text field, check
			// box or the logo marks the form dirty.
			this.Stammdaten._Anrede.TextChanged += SetIsDirty;
			this.Stammdaten._Titel.TextChanged += SetIsDirty;
			this.Stammdaten._Vorname.TextChanged += SetIsDirty;
			this.Stammdaten._Nachname.TextChanged += SetIsDirty;
			this.Stammdaten._Firma.TextChanged += SetIsDirty;
			this.Stammdaten._Zusatz1.TextChanged += SetIsDirty;
			this.Stammdaten._Zusatz2.TextChanged += SetIsDirty;

			this.Stammdaten._Strasse.TextChanged += SetIsDirty;
			this.Stammdaten._Land.TextChanged += SetIsDirty;
			this.Stammdaten._PLZ.TextChanged += SetIsDirty;
			this.Stammdaten._Ort.TextChanged += SetIsDirty;

			this.UStIdNr.TextChanged += SetIsDirty;

			this.Telefon1.TextChanged += SetIsDirty;
			this.Telefon2.TextChanged += SetIsDirty;
			this.Mobil.TextChanged += SetIsDirty;
			this.Fax.TextChanged += SetIsDirty;
			this.Www.TextChanged += SetIsDirty;
			this.EMail.TextChanged += SetIsDirty;

			this.EigeneAnschriftInAdr.TextChanged += SetIsDirty;
			this.UnterschriftFloskel.TextChanged += SetIsDirty;

			this.Fusszeile1.TextChanged += SetIsDirty;
			this.Fusszeile2.TextChanged += SetIsDirty;
			this.Fusszeile3.TextChanged += SetIsDirty;
			this.Fusszeile4.TextChanged += SetIsDirty;

			this.Logo.LogoDataChanged += SetIsDirty;

			// The logo gets its second handler after SetIsDirty, and handlers run in subscription
			// order, so a logo change first marks the form dirty and then runs
			// Logo_LogoDataChanged.
			this.Logo.LogoDataChanged += Logo_LogoDataChanged;
			this.ChBxStandarddaten.CheckedChanged += SetIsDirty;
			// Same order as for the logo: SetIsDirty first, then the handler that reacts to the
			// standard data check box.
			this.ChBxStandarddaten.CheckedChanged += ChBxStandarddaten_CheckedChanged;
			this.ChBxLogo.CheckedChanged += SetIsDirty;
			this.ChBxLeerzeile.CheckedChanged += SetIsDirty;
			this.ChBxFusszeilen.CheckedChanged += SetIsDirty;

			this.EMailAnzeigeName.TextChanged += SetIsDirty;

			this.SmtpServer.TextChanged += SetIsDirty;
			this.SmtpPort.TextChanged += SetIsDirty;
			this.SmtpUser.TextChanged += SetIsDirty;
			this.SmtpPassword.TextChanged += SetIsDirty;
			this.SmtpSSL.CheckedChanged += SetIsDirty;

			this.PopServer.TextChanged += SetIsDirty;
			this.PopPort.TextChanged += SetIsDirty;
			this.PopUser.TextChanged += SetIsDirty;
			this.PopPassword.TextChanged += SetIsDirty;
			this.PopSSL.CheckedChanged += SetIsDirty;

			// The e-mail field on the mail page is given the info colours, as it only mirrors the
			// address from the first page.
			GUITools.GUIHelpers.SetInputControlInfoStyle( EMail1, Constants.Wo5Colors.InfoBackColor, Constants.Wo5Colors.InfoForeColor, true );
			// The read-only sender address of the mail settings is the e-mail address of the first page.
			this.EMail.TextChanged += ( sender, e ) => this.DB_SenderEmail.ValueObject = this.EMail.Text;

			// These three calls bring the dependent controls into line with the loaded values
			// once, since the events hooked above have not fired for them yet; both handlers are
			// called with a null sender and must accept it.
			this.UpdateGUI_ChIsStandard();
			this.Logo_LogoDataChanged( null, EventArgs.Empty );
			ChBxStandarddaten_CheckedChanged( null, EventArgs.Empty );

			// Reset after hooking and after the calls above, so that the form starts clean: the
			// fax switch they set is bound to the data set, whose change would mark the form dirty.
			IsDirty = false;

			// The base OnShown runs last, after page, focus and dirty state are settled.
			base.OnShown( e );
		}

		/// <summary>
		/// Form load event: calls the parent OnLoad event and updates title, accounts and e-mail fields.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnLoad( EventArgs e ) {
			Trace.TraceInformation( "PersonEigen-OnLoad -> in" );

			Trace.TraceInformation( "PersonEigen.Base-OnLoad -> in" );
			// The base OnLoad runs before every step below, all of which work on the form's data
			// and controls.
			base.OnLoad( e );
			Trace.TraceInformation( "PersonEigen.Base-OnLoad -> out" );

			// Called directly with a null sender to set the title once from the loaded name or
			// company.
			CustomPluginTitle( null, EventArgs.Empty );

			// Die Liste der Konten zeigt die Konten der eigenen Firma (Detailtabelle der Hauptzeile); neue Konten legt
			// BtnKontoNew_Click über diese Quelle an.
			this.Konten.DisplayMember = ColumnName_Bezeichnung;
			// The data member is a relation name built from TableName_Person, an underscore and
			// the account table name, so it must match the relation's name in the data set
			// exactly.
			this.Konten.DataSource = new GUITools.OKBindingSource( MainSource, TableName_Person + "_" + new oDT.DataTableTyping.TZahlungsverkehrKonto().Name );

			// The hidden field of the standard account is never shown and so would get no handle; without one its binding to
			// the additions stays inactive (the standard account check box would write nowhere).
			_ = this.ZahlungsverkehrKontoID.Handle;

			// Runs the selection handler once for the list's initial position, with null sender
			// and event data, so that handler must not depend on either.
			Konten_SelectedIndexChanged( null, null );

			// The address check runs only for a non-empty e-mail text.
			if( !string.IsNullOrEmpty( this.EMail.Text ) ) {
				GUITools.GUIHelpers.IsEmailValid( this.EMail.Text );
			}

			// The extra SMTP fields are filled from the database before SetInternetzugangGUI sets
			// up the internet access controls.
			UpdateExtraSmtpFieldsFromDb();

			SetInternetzugangGUI();

			Trace.TraceInformation( "PersonEigen-OnLoad -> out" );
		}

		#region InitializeNavigation

		/// <summary>
		/// Initializes the navigation with the OK and Cancel buttons.
		/// </summary>
		protected override void InitializeNavigation() {
			if( ConfigIdP == "Grundeinstellung" ) {
				this.InitializeNavigation( this.OkPanelButtonBar, this.OkButtonOK, this.OkButtonCancel );
				// In both branches OK gets tab index 0 and Cancel 1, so Tab reaches OK before
				// Cancel.
				this.OkButtonOK.TabIndex = 0;
				this.OkButtonCancel.TabIndex = 1;
			}
			else {
				this.InitializeNavigation( this.OkPanelButtonBar,
						this.OkButtonOK,
						this.OkButtonCancel);
				this.OkButtonOK.TabIndex = 0;
				this.OkButtonCancel.TabIndex = 1;
			}
		}

		#endregion InitializeNavigation

		#endregion Form

		#endregion Events

		#region Properties

		#region ZusätzlichAngezeigteProperties

		/// <summary>
		/// Diese Methode kümmert sich um alle Einstellungen, falls beim Initializeren ein ConfigIdF-Defaults gefunden wird.
		/// </summary>
		protected override void HandleConfigIdFsOnInitialization() {
			base.HandleConfigIdFsOnInitialization();
			// For the three own-data ids the record to edit is read from the global setting
			// Reference_EigeneDaten; the unboxing cast throws InvalidCastException if the setting
			// does not hold an int.
			if( ( ConfigIdF == "AktuelleEigeneDaten" )
				|| ( ConfigIdF == "AktuelleEigeneDaten_Konten" )
				|| ( ConfigIdF == "AktuelleEigeneDaten_EMail" ) )
			{
				this.CtorID = new oDT.DataTableTyping.TypedTableTypedKey<oDT.DataTableTyping.TPerson, int>(
					( int ) oP.SettingsManager.GetSetting( oP.SettingsManager.GlobalSetting.Reference_EigeneDaten ) );
				// Only AktuelleEigeneDaten is renamed to EigeneDaten, through the field configIdF;
				// the _Konten and _EMail ids keep their value because OnShown still uses them to
				// pick the start page, and PersonTypeID accepts all four values.
				if( this.configIdF == "AktuelleEigeneDaten" ) {
					this.configIdF = "EigeneDaten";
				}
			}
		}

		/// <summary>
		/// Diese Methode kümmert sich um alle Einstellungen, falls beim Initializeren ein ConfigIdP-Defaults gefunden wird.
		/// </summary>
		protected override void HandleConfigIdPsOnInitialization() {
			base.HandleConfigIdPsOnInitialization();

			// New is the default; VonSichSelbst and any ConfigIdP not listed keep it.
			oW.BaseForms.Wo5MaskOnlyInputWindow.WorkingDataSetType workingDataSetType =
				oW.BaseForms.Wo5MaskOnlyInputWindow.WorkingDataSetType.New;
			switch( ConfigIdP ) {
				case "NeuAlsKopie":
					workingDataSetType = oW.BaseForms.Wo5MaskOnlyInputWindow.WorkingDataSetType.NewByCopy;
					break;
				case "NeuVonTemplate":
					workingDataSetType = oW.BaseForms.Wo5MaskOnlyInputWindow.WorkingDataSetType.NewFromTemplate;
					break;
				case "Bearbeiten":
					workingDataSetType = oW.BaseForms.Wo5MaskOnlyInputWindow.WorkingDataSetType.EditExisting;
					break;
				case "Grundeinstellung":
					workingDataSetType = WorkingDataSetType.EditSingle;
					break;
				case "VonSichSelbst":
					//wie Standard
					break;
			}

			this.BLidFormat = "{0}.{1}.{5}";
			this.CostumBLId = "Allgemein";
			// The cast requires CtorID to hold a typed key of the person table, as
			// HandleConfigIdFsOnInitialization sets it for the own-data ids.
			this.WorkingDataSet = CreatedBusinessLogic<oDT.DataTableTyping.TPerson>(
				( oDT.DataTableTyping.TypedTableKey<oDT.DataTableTyping.TPerson> ) CtorID, workingDataSetType, typeof( PersonEigenBCB ), lateBinder1 );
			// For NeuVonTemplate the type column of the first row is overwritten with
			// PersonTypeID, which for that ConfigIdP evaluates to -1 + 8 = 7.
			if( workingDataSetType == WorkingDataSetType.NewFromTemplate ) {
				this.WorkingDataSet.Tables[0].Rows[0][new oDT.DataTableTyping.TPersonTyp_FixedChoice().PrimaryKey]
					= this.PersonTypeID;
			}
		}

		/// <summary>
		/// Gets a single where condition query for the template setting.
		/// </summary>
		/// <param name="TableType">Main table.</param>
		/// <returns>The template condition.</returns>
		protected override oDC.SqlConditionObject<Boolean> GetTemplateCondition( oDT.DataTableTyping.AnyTable TableType ) {
			// The literal works out to 8 in both cases: Grundeinstellung gives PersonTypeID 8 plus
			// 0, any other ConfigIdP gives 7 plus 1. For an unsupported ConfigIdF, PersonTypeID
			// throws, and so does this method.
			return new oDC.Compare.EQUAL<Int32>(
				new oDC2.FULLYQUALIFIEDFIELD<Int32>( TableType.Name, PersonTyp_FixedChoiceID ),
				new oDC2.LITERAL<Int32>( this.PersonTypeID + ( this.ConfigIdP == "Grundeinstellung" ? 0 : 1 ) ) );
		}

		/// <summary>
		/// Gets the dataset and checks that its person type fits the ConfigIds.
		/// </summary>
		/// <param name="Condition">The condition wether a specific data set is queried or not.</param>
		/// <returns>DataSet containing all needed data.</returns>
		protected override otU2.FastSerializableDataSet GetDataSet( oDC.SqlConditionObject<Boolean> Condition ) {
			otU2.FastSerializableDataSet dataSet = base.GetDataSet( Condition );
			oDT.DataTableTyping.TPersonTyp_FixedChoice personenTyp
				= new oDT.DataTableTyping.TPersonTyp_FixedChoice();
			// An empty main table is returned unchanged, skipping the type check and the
			// adjustments below.
			if( dataSet.Tables[0].Rows.Count == 0 ) {
				return dataSet;
			}

			Boolean typeIsOk = false;
			// Looks for the person type table's child relation whose child is the main table; if
			// none exists, typeIsOk stays false and the method throws.
			foreach( DataRelation rel in dataSet.Tables[personenTyp.Name].ChildRelations ) {
				if( rel.ChildTable == dataSet.Tables[0] ) {
					Int32 val = ( Int32 ) rel.ChildTable.Rows[0][personenTyp.PrimaryKey];
					// Integer division pairs neighbouring type numbers: (val + 1) / 2 maps 7 and 8
					// to 4 and 6 to 3, so with PersonTypeID 7 or 8 a stored type of 7 or 8 passes
					// and any other value throws. Only the first main row is checked.
					typeIsOk = ( ( val + 1 ) / 2 == ( this.PersonTypeID + 1 ) / 2 );
					break;
				}
			}

			if( !typeIsOk ) {
				throw new InvalidOperationException( "ConfigID und DatenSatz widersprechen sich im Personentyp!" );
			}

			// zahlungsverkehrKonten holds the TPersonEigenZusaetze table; its parent relation to
			// the account table is looked up by a name built from both table names.
			String secondTable = new oDT.DataTableTyping.TPersonEigenZusaetze().Name;
			DataTable zahlungsverkehrKonten = dataSet.Tables[secondTable];
			// With delete rule SetNull, deleting an account row sets the foreign key column of its
			// additions rows to null instead of deleting those rows along with it.
			zahlungsverkehrKonten
				.ParentRelations[secondTable + "_" + new oDT.DataTableTyping.TZahlungsverkehrKonto().Name]
					.ChildKeyConstraint.DeleteRule = System.Data.Rule.SetNull;

			// Additions rows that are marked deleted in the loaded set are restored by
			// RejectChanges, so the returned set holds no pending deletions in that table.
			foreach( DataRow deletedZahlungsverkehrRows in zahlungsverkehrKonten.Select( null, null, DataViewRowState.Deleted ) ) {
				deletedZahlungsverkehrRows.RejectChanges();
			}

			return dataSet;
		}

		/// <summary>
		/// A new main row gets the same type number as the template condition, 8 + 0 for
		/// Grundeinstellung and 7 + 1 otherwise, set after the base has created the row.
		/// </summary>
		protected override DataRow GetNewMainRow( DataTable MainTable ) {
			DataRow newRow = base.GetNewMainRow( MainTable );
			newRow[PersonTyp_FixedChoiceID] = this.PersonTypeID + ( this.ConfigIdP == "Grundeinstellung" ? 0 : 1 );
			return newRow;
		}

		/// <summary>
		/// Definiert den “PersonTypeID“.
		/// </summary>
		/// <value>PersonTypeID.</value>
		private Int32 PersonTypeID {
			get {
				switch( this.ConfigIdF ) {
					case "AktuelleEigeneDaten":
					case "AktuelleEigeneDaten_Konten":
					case "AktuelleEigeneDaten_EMail":
					case "EigeneDaten":
						// Within the supported ids the value depends only on ConfigIdP:
						// Grundeinstellung gives 0 + 8 = 8, any other ConfigIdP gives -1 + 8 = 7.
						return ( this.ConfigIdP == "Grundeinstellung" ? 0 : -1 ) + 8;

					default:
						// Every other ConfigIdF throws here, and so does each caller of this
						// property: GetTemplateCondition, GetDataSet, GetNewMainRow and the
						// template branch of HandleConfigIdPsOnInitialization.
						throw new InvalidOperationException( "Dieser Eigenedaten-Typ wird nicht unterstützt!" );
				}
			}
		}

		#endregion ZusätzlichAngezeigteProperties

		#endregion Properties

		#region Methods

		#region Überschreibungen

		protected override void MakeTemplateChildTables( DataTable Table ) {
			base.MakeTemplateChildTables( Table );
			DataRow[] rows;
			// After the base has built the template child tables, only the person table and the
			// table named TZahlungsverkehrKonto are adjusted; every other table is left as the
			// base made it.
			switch( Table.TableName ) {
				case TableName_Person:
					// The template's first person row is assigned the BenutzerID of the logged-on
					// user.
					Table.Rows[0][FieldName_BenutzerID] = oL.PrincipalAccess.CurrentIdentity.BenutzerID;
					break;

				case "TZahlungsverkehrKonto":
					// Only rows added to the account table are visited; for each one, its added
					// child rows in the relation TPersonEigenZusaetze_TZahlungsverkehrKonto get
					// that row's PersonID, and child rows in any other state are left as they are.
					rows = Table.Select( null, null, DataViewRowState.Added );
					if( rows != null && rows.Length > 0 ) {
						foreach( DataRow eigeneZusätze in rows ) {
							Object PersonID = eigeneZusätze["PersonID"];
							DataRow[] templates = eigeneZusätze.GetChildRows( "TPersonEigenZusaetze_TZahlungsverkehrKonto" );
							foreach( DataRow zahlungsverkehr in templates ) {
								if( zahlungsverkehr.RowState == DataRowState.Added ) {
									zahlungsverkehr["PersonID"] = PersonID;
								}
							}
						}
					}
					break;

				default:
					return;
			}
		}

		/// <summary>
		/// InitializeOkHeaderGroupForMaskNavigation.
		/// </summary>
		protected override void InitializeOkHeaderGroupForMaskNavigation() {
			// Header groups are registered in three sets with indices 0, 1 and 2: master data,
			// additions and letter settings; accounts and logo; and the SMTP, POP3 and OAuth2 mail
			// groups.
			base.InitializeOkHeaderGroupForMaskNavigation( new GUITools.OKHeaderGroupForMask[] {
				this.HGrpStammdaten, this.HGrpZusaetze, this.HGrpBriefAuftrag },
				0 );
			base.InitializeOkHeaderGroupForMaskNavigation( new GUITools.OKHeaderGroupForMask[] {
				this.HGrpKonten, this.HGrpLogo },
				1 );
			base.InitializeOkHeaderGroupForMaskNavigation( new GUITools.OKHeaderGroupForMask[] {
				this.HGrpEMailSMTP, this.HGrpEMailPOP3, this.HGrpEMailOAuth2 },
				2 );
		}

		#endregion Überschreibungen

		/// <summary>
		/// Stets Vor die GUI Default Farben ausgeben.
		/// </summary>
		private void SetLableForeColors() {
			// <Lable Forecolor>
			this.UStIdLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Telefon1Lbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Telefon2Lbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.MobilLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.FaxLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.EMailLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.WwwLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.EigeneAnschriftInAdrLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.UnterschriftFloskelLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Fusszeile1Lbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Fusszeile2Lbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Fusszeile3Lbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Fusszeile4Lbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.KontenBeschreibungLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Logo_DPILbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Logo_DruckBreiteLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.Logo_DruckHoeheLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.LblEMailAnzeigeName.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.EMailLbl1.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.SmtpServerLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.SmtpPortLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.SmtpUserLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.SmtpPasswordLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			// SmtpSSL, PopBeforeSmtp and PopSSL carry their own text, so their colour is set
			// through StateCommon.ShortText.Color1 rather than ForeColor.
			this.SmtpSSL.StateCommon.ShortText.Color1 = Constants.Wo5Colors.DescriptionLableForeColor;
			this.PopBeforeSmtp.StateCommon.ShortText.Color1 = Constants.Wo5Colors.DescriptionLableForeColor;
			this.PopServerLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.PopPortLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.PopUserLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.PopPasswordLbl.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
			this.PopSSL.StateCommon.ShortText.Color1 = Constants.Wo5Colors.DescriptionLableForeColor;
			// </Lable Forecolor>
		}

		/// <summary>
		/// Stets Vor die GUI Default Farben ausgeben.
		/// </summary>
		private void SetLableBackColors() {
			// <Lable Backcolor>
			this.UStIdLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			// Gives the description back colour to the same labels that SetLableForeColors
			// colours, but leaves out SmtpSSL, PopBeforeSmtp and PopSSL.
			this.Telefon1Lbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Telefon2Lbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.MobilLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.FaxLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.EMailLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.WwwLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.EigeneAnschriftInAdrLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.UnterschriftFloskelLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Fusszeile1Lbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Fusszeile2Lbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Fusszeile3Lbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Fusszeile4Lbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.KontenBeschreibungLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Logo_DPILbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Logo_DruckBreiteLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.Logo_DruckHoeheLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.LblEMailAnzeigeName.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.EMailLbl1.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.SmtpServerLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.SmtpPortLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.SmtpUserLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.SmtpPasswordLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.PopServerLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.PopPortLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.PopUserLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			this.PopPasswordLbl.BackColor = Constants.Wo5Colors.DescriptionLableBackColor;
			// </Lable Backcolor>
		}

		private void OkNavigatorContent_SelectedPageChanged( object sender, EventArgs e ) {
			// The cast expects the event to come from an OKNavigator and throws
			// InvalidCastException for any other sender; the selected page's Name is then matched
			// against the page name constants.
			Control page = ( ( GUITools.OKNavigator ) sender ).SelectedPage;

			String pageName = page.Name;
			this.FocusFirstNeededControl( pageName );
		}

		private void FocusFirstNeededControl( String PageName ) {
			Control control = null;
			// A page name not listed focuses nothing, and each case focuses only when CanFocus is
			// true, so nothing happens while the target control is hidden or disabled.
			switch( PageName ) {
				case PageName_PageAllgemein:
					if( this.Stammdaten.CanFocus ) {
						this.Stammdaten.Focus();
					}
					break;

				case PageName_PageLogoKonten:
					if( this.Konten.CanFocus ) {
						this.Konten.Focus();
					}
					break;

				case PageName_PageEMailSettings:
					if( this.EMailAnzeigeName.CanFocus ) {
						// On the mail page the control to focus comes from TabControlTranslator
						// for EMailAnzeigeName and is focused after the switch; on the other pages
						// control stays null.
						control = GUITools.GUIHelpers.TabControlTranslator( this.EMailAnzeigeName );
					}
					break;
			}
			if( control != null ) {
				control.Focus();
			}
		}

		#endregion
	}
}
