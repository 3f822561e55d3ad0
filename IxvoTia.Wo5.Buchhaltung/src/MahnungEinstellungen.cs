/*
 * Provides the edit form for one dunning text record in TVorgangMahnungDetail_FixedChoice: the
 * reminder or the first, second or third dunning letter, each with an upper and a lower text
 * block, a deadline, a deadline type and a surcharge. The menu attributes pair "Bearbeiten" with
 * the four names that HandleConfigIdFsOnInitialization maps to record keys 1 to 4.
 * HandleConfigIdPsOnInitialization then loads that record into WorkingDataSet. OnShown binds the
 * deadline-type combo and starts change tracking. On closing, OnValidateOnExit asks before unsaved
 * changes are dropped, and OnSaveOnExit stores the data and reports the saved key through the
 * optional callback.
 */
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace IxvoTia.Wo5.Buchhaltung
{
	#region MenuDefinitions

	// <-- MenuStart -->
	[MenuListedPluginExt("KIT", "MahnungEinstellungen", "Bearbeiten+MahnungErste", "Erste Mahnung", "bearbeiten", "Bearbeiten Sie ihre die Texte der Ersten Mahnung.", "#1AE20E", MenuCategorys.Buchhaltung, "Erste Mahnung (Text)", "KIT5.0001", StandardScopes.Mahnwesen, OfficeKit.UserAccessRights.Right.Edit, "", false)]
	[MenuListedPluginExt("KIT", "MahnungEinstellungen", "Bearbeiten+Erinnerung", "Erinnerung", "bearbeiten", "Bearbeiten Sie ihre Erinnerungsdaten.", "#1AE20E", MenuCategorys.Buchhaltung, "Erinnerung (Text)", "KIT5.0000", StandardScopes.Mahnwesen, OfficeKit.UserAccessRights.Right.Edit, "", false)]
	[MenuListedPluginExt("KIT", "MahnungEinstellungen", "Bearbeiten+MahnungZweite", "Zweite Mahnung", "bearbeiten", "Bearbeiten Sie ihre die Texte der Zweiten Mahnung.", "#1AE20E", MenuCategorys.Buchhaltung, "Zweite Mahnung (Text)", "KIT5.0002", StandardScopes.Mahnwesen, OfficeKit.UserAccessRights.Right.Edit, "", false)]
	[MenuListedPluginExt("KIT", "MahnungEinstellungen", "Bearbeiten+MahnungDritte", "Dritte Mahnung", "bearbeiten", "Bearbeiten Sie ihre die Texte der Dritten Mahnung.", "#1AE20E", MenuCategorys.Buchhaltung, "Dritte Mahnung (Text)", "KIT5.0003", StandardScopes.Mahnwesen, OfficeKit.UserAccessRights.Right.Edit, "", false)]
	// <-- MenuEnd -->

	#endregion MenuDefinitions
	
	/// <summary>
	/// Input-Maske für die Einstellungen
	/// </summary>
	public sealed partial class MahnungEinstellungen : Wo5MaskOnlyInputWindow
	{
		#region AttributesAndMembers
		const string CreationIdFormat = "{0}.{1}{2}{3}";

		private const string CompanyID_PluginID_MahnungEinstellungen = "KIT.MahnungEinstellungen";

		/// <summary>
		/// Created in CustomSettings from PluginColor and disposed in Dispose.
		/// </summary>
		PluginColorStyle PCS;
		/// <summary>
		/// Key of the record to edit: given by a constructor, replaced by a fixed key from
		/// ConfigIdF during initialization, and after a save set to the stored row's primary key.
		/// </summary>
		private TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int> CtorID = null;       
		/// <summary>
		/// Optional receiver of the saved record's key, sent at the end of OnSaveOnExit when the
		/// close goes ahead.
		/// </summary>
		private CallbackMessages<TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>> NewVorgangMahnungDetail_FixedChoiceID_Callback = null;

		private Dictionary<string, string> CtorPresets = null;

		/// <summary>
		/// Helpers die die verwendung der ButtonMenüs, sowie der lokalen "T"ooltip-Menüs vereinfacht.
		/// </summary>
		private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();


		#endregion AttributesAndMembers

		#region Constructors

		/// <summary>
		/// Standard-Konstruktor.
		/// </summary>
		public MahnungEinstellungen()
			: base()
		{
			// Layout is suspended while the designer controls are built and DPI scaling at 96 dpi
			// is set, then resumed once without forcing an immediate layout pass.
			SuspendLayout();
			InitializeComponent();
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			ResumeLayout(false);
			this.WorkingDataSetUsesGeloeschtFlag = true;
			AttachContextInfos();
			SetLableForeColors();
			SetLableBackColors();
			// Tabbing out of the surcharge field moves focus into the rich text box of the lower
			// text editor.
			Aufschlag.NextTabControl = EditorTextblockUnten.RtfBox.TabControlTranslator();
		}


		/// <summary>
		/// Konstruktor mit Callback.
		/// </summary>
		/// <param name="NewVorgangMahnungDetail_FixedChoiceID_Callback">Callback, der nach erfolgreicher Speicherung aufgerufen wird. Die ID wird dabei als Nachricht übergeben.</param>
		public MahnungEinstellungen(CallbackMessages<TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>> NewVorgangMahnungDetail_FixedChoiceID_Callback)
			: this((TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>)null, NewVorgangMahnungDetail_FixedChoiceID_Callback)
		{ }

		/// <summary>
		/// Konstruktor, wo ein bestehender Datensatz bearbeitet wird. 
		/// </summary>
		public MahnungEinstellungen(TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int> ExistingID)
			: this(ExistingID, null)
		{ }

		/// <summary>
		/// Konstruktor, wo ein bestehender Datensatz bearbeitet wird. 
		/// </summary>
		/// <param name="TemplateID">die ID des Datensatzes.</param>
		/// <param name="NewVorgangMahnungDetail_FixedChoiceID_Callback">Callback, der nach erfolgreicher Speicherung aufgerufen wird. Die ID wird dabei als Nachricht übergeben.</param>
		public MahnungEinstellungen(TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>> NewVorgangMahnungDetail_FixedChoiceID_Callback)
			: this(TemplateID, NewVorgangMahnungDetail_FixedChoiceID_Callback, null)
		{ }

		/// <summary>
		/// Konstruktor, wo ein bestehender Datensatz bearbeitet wird. 
		/// </summary>
		/// <param name="TemplateID">die ID des Datensatzes.</param>
		/// <param name="NewVorgangMahnungDetail_FixedChoiceID_Callback">Callback, der nach erfolgreicher Speicherung aufgerufen wird. Die ID wird dabei als Nachricht übergeben.</param>
		/// <param name="Presets">Vorbelegungen im Fall NewRecord</param>
		public MahnungEinstellungen(TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>> NewVorgangMahnungDetail_FixedChoiceID_Callback, Dictionary<string, string> Presets)
			: this()
		{
			// Every other constructor chains to this one, which first runs the default
			// constructor, so the controls exist before these values are stored.
			CtorID = TemplateID;
			this.NewVorgangMahnungDetail_FixedChoiceID_Callback = NewVorgangMahnungDetail_FixedChoiceID_Callback;
			CtorPresets = Presets;
		}

		protected override void OnContextInformation(object sender, OKInfoEventArgs e)
		{
			base.OnContextInformation(sender, e);
		}

		#endregion Constructors

		#region Methods

		#region CustomSettings


		private void AttachContextInfos()
		{
			
		}

		protected override void CustomSettings()
		{
			// The base settings run first, so PluginColor is available to build the shared style
			// that is applied to the header groups and inputs below.
			base.CustomSettings();
			PCS = new PluginColorStyle(PluginColor);
			HGrpTextblockMitte.ActiveStyle(PCS);
			HGrpTextblockOben.ActiveStyle(PCS);
			HGrpTextblockUnten.ActiveStyle(PCS);
			Frist.ActiveStyle(PCS);
			CbxApplyFristType.ActiveStyle(PCS);
			Aufschlag.ActiveStyle(PCS);

			// Both text editors get the detail form background on their button bar, splitter and
			// spell-check area so they blend into the mask.
			EditorTextblockOben.BackColor_ButtonBar = Wo5Colors.DetailFormBackColor;
			EditorTextblockOben.BackColor_Splitter = Wo5Colors.DetailFormBackColor;
			EditorTextblockOben.BackColor_TLSpellCheck = Wo5Colors.DetailFormBackColor;

			EditorTextblockUnten.BackColor_ButtonBar = Wo5Colors.DetailFormBackColor;
			EditorTextblockUnten.BackColor_Splitter = Wo5Colors.DetailFormBackColor;
			EditorTextblockUnten.BackColor_TLSpellCheck = Wo5Colors.DetailFormBackColor;
		}
		#endregion


		protected override void OnShown(EventArgs e)
		{
			FocusFirstNeededControl(String.Empty);
			// Die Auswahl des Fristbeginns: die Arten aus TVorgangMahnungVorgehen_FixedChoice, gebunden an die Spalte der Einstellung
			// (MahnHelper liest sie dort).
			CbxApplyFristType.DisplayMember = "Value";
			CbxApplyFristType.ValueMember = "Key";
			// Each member of the Vorgehen enum becomes a pair of its int value and its name; for
			// example, a member with value 2 shows its name and writes 2 into the bound column.
			CbxApplyFristType.DataSource = Enum.GetValues(typeof(TVorgangMahnungVorgehen_FixedChoice.ID)).Cast<TVorgangMahnungVorgehen_FixedChoice.ID>()
				.Select(ID => new KeyValuePair<int, string>((int)ID, ID.ToString())).ToList();
			// The column binding is added only when MainSource exists, and OnPropertyChanged
			// writes a new selection into the row at once rather than on validation.
			if (MainSource != null)
				CbxApplyFristType.DataBindings.Add("SelectedValue", MainSource, "VorgangMahnungVorgehen_FixedChoiceID", true, DataSourceUpdateMode.OnPropertyChanged);
			// The dirty handlers are attached only after the combo has been filled and bound, and
			// the flag is then cleared, so the form opens as unchanged.
			EditorTextblockOben.TextChanged += SetIsDirty;
			Frist.ValueChanged += SetIsDirty;
			Aufschlag.TextChanged += SetIsDirty;
			EditorTextblockUnten.TextChanged += SetIsDirty;
			CbxApplyFristType.SelectedValueChanged += SetIsDirty;
			IsDirty = false;
			base.OnShown(e);
		}
		
		protected override void InitializeNavigation()
		{
			// Only OK and Cancel take part in the button-bar navigation, with OK first in tab
			// order.
			base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
			OkButtonOK.TabIndex = 0;
			OkButtonCancel.TabIndex = 1;
		}

		protected override void HandleConfigIdFsOnInitialization()
		{
			base.HandleConfigIdFsOnInitialization();

			// Maps the menu name to a fixed record key, for example "MahnungZweite" to 3; any
			// other name throws, so the form cannot open for an unknown type.
			switch (ConfigIdF)
			{
				case "Erinnerung":
					CtorID = new TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>(1);
					break;
				case "MahnungErste":
					CtorID = new TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>(2);
					break;
				case "MahnungZweite":
					CtorID = new TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>(3);
					break;
				case "MahnungDritte":
					CtorID = new TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>(4);
					break;
				default:
					throw new Exception("Dieser Mahnungstyp wird nicht unterstützt.");
			}
		}

		protected override void HandleConfigIdPsOnInitialization()
		{
			base.HandleConfigIdPsOnInitialization();

			// The Confirmation default never survives, because "Bearbeiten" is the only accepted
			// value and anything else throws.
			WorkingDataSetType wdType = WorkingDataSetType.Confirmation;

			switch (ConfigIdP)
			{
				case "Bearbeiten":
					wdType = WorkingDataSetType.Own;
					break;
				default:
					throw new Exception("Dieser Aufruftyp wird nicht unterstützt.");
			}

			BLidFormat = "{0}.{1}.{5}";
			CostumBLId = "Allgemein";

			// Loads the record for CtorID, as set by a constructor or by the ConfigIdF mapping, as
			// the form's own working data set.
			WorkingDataSet = CreatedBusinessLogic<TVorgangMahnungDetail_FixedChoice>(CtorID, wdType, typeof(BusinessClassBase), lateBinder1);
		}

		protected override void InitializeOkHeaderGroupForMaskNavigation()
		{
			// The three text header groups take part in mask navigation, starting with the first
			// one.
			base.InitializeOkHeaderGroupForMaskNavigation(new OKHeaderGroupForMask[] { HGrpTextblockOben, HGrpTextblockMitte, HGrpTextblockUnten }, 0);
		}

		#region Set Colors

		private void SetLableForeColors()
		{
			this.lblFrist.ForeColor = Wo5Colors.DescriptionLableForeColor;
			this.lblAufschlag.ForeColor = Wo5Colors.DescriptionLableForeColor;
		}

		private void SetLableBackColors()
		{
			this.lblFrist.BackColor = Wo5Colors.DescriptionLableBackColor;
			this.lblAufschlag.BackColor = Wo5Colors.DescriptionLableBackColor;
		}
		#endregion


		private void FocusFirstNeededControl(string PageName)
		{
			Control TestControl = null;
			// Focus goes into the upper editor's inner rich text control, and only when the editor
			// can take focus at all.
			if (EditorTextblockOben.CanFocus)
				TestControl = EditorTextblockOben.RtfBox.TabControlTranslator();

			if (TestControl != null)
				TestControl.Focus();

		}
		protected override void OnValidateOnExit(FormClosingEventArgs e)
		{
			// The question is asked only when the close is not already cancelled, not confirmed
			// with OK and there are unsaved edits; No is the default button, and answering No
			// keeps the form open.
			if (!e.Cancel)
			{
				StringBuilder MsgText = new StringBuilder();
				if (DialogResult != DialogResult.OK)
					if (IsDirty)
					{
						MsgText.Append("Es sind Änderungen in der ");
						MsgText.Append(PluginTitle);
						MsgText.Append(" die noch nicht gespeichert wurden.");
						MsgText.Append(Environment.NewLine);
						MsgText.Append(Environment.NewLine);
						MsgText.Append("Wollen Sie wirklich abbrechen?");
						if (MessageBox.Show(MsgText.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
							e.Cancel = true;
					}
			}
		}

		protected override void OnSaveOnExit(FormClosingEventArgs e)
		{
			// Starts as true so that, when there is nothing to save or no refresh service, the
			// finally block neither runs conflict handling nor marks the form dirty.
			bool UpdateResult = true;
			base.OnSaveOnExit(e);

			if (!e.Cancel && DialogResult == DialogResult.OK && WorkingDataSet != null && WorkingDataSet.HasChanges())
			{
				WorkingDataSet_IsInsideUpdate = true;

				try
				{
					//Speichern
					if (WorkingDataSet_RefreshService != null)
					{
						// Set to false before the call, so that if UpdateDataSet throws, the
						// finally block still sees a failure, runs the conflict handling and keeps
						// IsDirty set.
						UpdateResult = false;
						UpdateResult = WorkingDataSet_RefreshService.UpdateDataSet(WorkingDataSet, null);

						// A failed update cancels the close, so the user stays in the form with
						// the edits intact.
						e.Cancel = !UpdateResult;

						// Takes the key from the first primary-key column of the first row, so a
						// newly created record's stored key replaces the previous CtorID.
						if ((WorkingDataSet.Tables.Count > 0) && (WorkingDataSet.Tables[0].Rows.Count > 0))
							CtorID = new TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]);
					}
				}
				finally
				{
					if (!UpdateResult)
						GUIHelpers.KonkurrenzSimpleHandling(this);
					IsDirty = !UpdateResult;
					WorkingDataSet_IsInsideUpdate = false;
				}
			}

			// Runs only when the close proceeds: the refresh service is released and the caller
			// learns the key of the row that was edited.
			if (!e.Cancel)
			{
				if (WorkingDataSet_RefreshService != null)
				{
					WorkingDataSet_RefreshService.Dispose();

					WorkingDataSet_RefreshService = null;
				}

				if (NewVorgangMahnungDetail_FixedChoiceID_Callback != null && WorkingDataSet != null && WorkingDataSet.Tables[0].Rows.Count > 0)
				{
					// Sends the same first-row primary key that the save step reads, wrapped as a
					// typed key.
					NewVorgangMahnungDetail_FixedChoiceID_Callback.SendMessage(new TypedTableTypedKey<TVorgangMahnungDetail_FixedChoice, int>((int)WorkingDataSet.Tables[0].Rows[0][WorkingDataSet.Tables[0].PrimaryKey[0]]));
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The two text editors are disposed explicitly along with the designer components
				// and the color style, which is then cleared.
				this.EditorTextblockOben.Dispose();
				this.EditorTextblockUnten.Dispose();

				if (components != null)
				{
					components.Dispose();
				}
				if (PCS != null)
					PCS.Dispose();
				PCS = null;
				
			}
			base.Dispose(disposing);
		}
		#endregion Methods
	}
}
