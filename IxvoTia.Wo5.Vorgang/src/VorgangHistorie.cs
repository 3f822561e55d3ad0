/*
 * A Windows Forms dialog for editing the description of one history record. All constructors end
 * in one that stores the record key and an optional key callback; HandleConfigIdPsOnInitialization
 * later passes that key to CreatedBusinessLogic to get the WorkingDataSet. The late binder links
 * the multiline description box to that data set. On closing, OnValidateOnExit asks before unsaved
 * edits are dropped. OnSaveOnExit writes an OK close through the refresh service, and on any close
 * that is not cancelled it releases the service and reports the first row's key to the callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.Security.Permissions;

using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.BusinessObjects;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;

using IxvoTia.OfficeKit.GUIBase.BaseForms;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.Plugin.DbManager;

using IxvoTia.OfficeKit.DataBase.DataTableTyping;

using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Vorgang
{
	[GUIPlugin("KIT", "VorgangHistorie", "Bearbeiten+Historie", "Historie", "bearbeiten", "Bearbeiten Sie dieses Historie.", "#E20E41")]
	public sealed class VorgangHistorie : Wo5MaskOnlyInputWindow
	{


		#region Eigenschaften

		#region Konstruktoren


		/// <summary>
		/// Layout is suspended around InitializeComponent, and scaling is set after it, so the
		/// designer's Inherit mode is replaced with DPI scaling at 96 DPI.
		/// </summary>
		public VorgangHistorie()
			: base()
		{
			this.SuspendLayout();
			InitializeComponent();
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ResumeLayout(false);

			// Set after InitializeComponent so it is not overwritten; it caps input at 255
			// characters, the limit of the description field.
			this.Beschreibung.MaxLength = 255;
		}


		/// <summary>
		/// Passes a null record key and no presets.
		/// </summary>
		public VorgangHistorie(CallbackMessages<TypedTableTypedKey<TVorgangHistorie, int>> NewVorgangHistorieID_Callback)
			: this(null, NewVorgangHistorieID_Callback)
		{

		}


		/// <summary>
		/// Opens the given record with no callback and no presets.
		/// </summary>
		public VorgangHistorie(TypedTableTypedKey<TVorgangHistorie, int> ExistingID)
			: this(ExistingID, null)
		{

		}


		/// <summary>
		/// Adds null presets to the full constructor.
		/// </summary>
		public VorgangHistorie(TypedTableTypedKey<TVorgangHistorie, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgangHistorie, int>> NewVorgangHistorieID_Callback)
			: this(TemplateID, NewVorgangHistorieID_Callback,null)
		{

		}

		/// <summary>
		/// All other constructors end here. TemplateID is the record to edit and may be null only
		/// when a callback alone is given.
		/// </summary>
		public VorgangHistorie(TypedTableTypedKey<TVorgangHistorie, int> TemplateID, CallbackMessages<TypedTableTypedKey<TVorgangHistorie, int>> NewVorgangHistorieID_Callback, Dictionary<string, string> Presets)
			: this()
		{
			// These values are only stored here; CtorID is read later when
			// HandleConfigIdPsOnInitialization builds the working data set.
			this.CtorID = TemplateID;
			this.NewVorgangHistorieID_Callback = NewVorgangHistorieID_Callback;
			this.CtorPresets = Presets;
		}


		#endregion



		#region Felder
		/// <summary>
		/// Built from PluginColor in CustomSettings, applied to the header group and text box, and
		/// disposed in Dispose.
		/// </summary>
		private PluginColorStyle PCS;

		/// <summary>
		/// Key of the record to load; after a save that succeeds it is replaced with the first
		/// row's key.
		/// </summary>
		TypedTableTypedKey<TVorgangHistorie, int> CtorID; 

		/// <summary>
		/// May be null; when set, it receives the first row's key on a close that is not cancelled.
		/// </summary>
		CallbackMessages<TypedTableTypedKey<TVorgangHistorie, int>> NewVorgangHistorieID_Callback;
		private Dictionary<string, string> CtorPresets;

		private System.ComponentModel.IContainer components = null;
		private IxvoTia.Wo5.GUITools.OKHeaderGroupForMask HGrpBeschreibung;
		private IxvoTia.Wo5.GUITools.OKTextboxLight Beschreibung;
		/// <summary>
		/// Holds the bindings set up in InitializeComponent and is handed to CreatedBusinessLogic.
		/// </summary>
		private IxvoTia.OfficeKit.Business.LateBinder lateBinder1;
		#endregion

		#endregion Region Eigenschaften


		#region Methoden


		#region Init


		/// <summary>
		/// The base settings run first; the style object is then built and applied to both
		/// controls.
		/// </summary>
		protected override void CustomSettings()
		{
			base.CustomSettings();

			this.PCS = new PluginColorStyle(PluginColor);
			StyleHelper.ActiveStyle(this.HGrpBeschreibung, PCS);
			StyleHelper.ActiveStyle(this.Beschreibung, PCS);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		protected override void InitializeNavigation()
		{
			// Both branches set the same button order: OK gets tab index 0 and Cancel 1.
			if (this.ConfigIdP == this.OkButtonEdit.Values.Text)
			{
				base.InitializeNavigation(this.OkPanelButtonBar, new Control[] { this.OkButtonOK, this.OkButtonCancel });

				this.OkButtonOK.TabIndex = 0;
				this.OkButtonCancel.TabIndex = 1;
			}
			else
			{
				base.InitializeNavigation(this.OkPanelButtonBar, new Control[] { this.OkButtonOK, this.OkButtonCancel });

				this.OkButtonOK.TabIndex = 0;
				this.OkButtonCancel.TabIndex = 1;
			}
		}

		#endregion

		#region Create / Erstellen / WorkingDataSet / Arbeitsdatensatz

		protected override void HandleConfigIdPsOnInitialization()
		{
			base.HandleConfigIdPsOnInitialization();

			// Template is only a starting value: the branch below either replaces it or throws.
			WorkingDataSetType type = WorkingDataSetType.Template;

			// Only "Bearbeiten" is accepted; any other call type throws here, so the callback-only
			// constructor, which passes no id, cannot open a new entry through this path.
			if (this.ConfigIdP == "Bearbeiten")
			{
				type = WorkingDataSetType.ExistieringDataSet;
			}
			else
			{
				throw new System.Exception("Dieser Aufruftyp wird nicht unterstützt.");
			}

			// Selects the business logic named "Allgemein"; the format picks placeholders 0, 1 and
			// 5 of the identifier parts.
			this.BLidFormat = "{0}.{1}.{5}";
			this.CostumBLId = "Allgemein";

			// The stored key, the chosen data-set type and the late binder go to
			// CreatedBusinessLogic; its result becomes the WorkingDataSet that OnSaveOnExit writes
			// back.
			this.WorkingDataSet = base.CreatedBusinessLogic<TVorgangHistorie>(this.CtorID, type, typeof(BusinessClassBase), this.lateBinder1);
		}

		#endregion


		#region Layout

		/// <summary>
		/// The base layout runs first, so the fixed sizes and hidden parts set in AdjustLayout
		/// override it.
		/// </summary>
		protected override void CustomLayout()
		{
			base.CustomLayout();
			this.AdjustLayout();
		}

		/// <summary>
		/// Sets the menu strip and status bar heights to zero, hides the primary header and window
		/// buttons, and fixes the border. The finally block resumes layout even if a setter throws.
		/// </summary>
		void AdjustLayout()
		{
			SuspendLayout();

			try
			{
				this.MenuStripHeight = 0;
				this.StatusBarHeight = 0;

				// Fixed size of 635 by 252 replaces the designer's 1016 by 734 client size, and
				// the fixed border keeps the user from resizing it.
				Size = new System.Drawing.Size(635, 252);

				#region OkHeaderGroupMain

				this.OkHeaderGroupMain.HeaderVisiblePrimary = false;

				#endregion

				#region MenuStripMain

				this.MenuStripMain.Visible = false;

				#endregion

				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.ControlBox = false;
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			}
			finally
			{
				ResumeLayout(true);
			}
		}

		#endregion

		#region Events

		protected override void OnValidateOnExit(FormClosingEventArgs e)
		{
			// When an earlier handler has already cancelled the close, no prompt is shown.
			if (!e.Cancel)
			{
				StringBuilder stbTemp = new StringBuilder();

				// Only a close that is not OK and has edits asks; No is the default button, so
				// pressing Enter keeps the form open.
				if (this.DialogResult != DialogResult.OK && this.IsDirty)
				{
					stbTemp.Append("Es sind Änderungen in der Historienbeschreibung gemacht worden, die noch nicht gespeichert wurden.");
					stbTemp.Append(Environment.NewLine);
					stbTemp.Append(Environment.NewLine);
					stbTemp.Append("Wollen Sie wirklich abbrechen?");

					if (System.Windows.Forms.MessageBox.Show(stbTemp.ToString(), "Bestätigung", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.No)
					{
						e.Cancel = true;
					}
				}
			}
		}

		protected override void OnSaveOnExit(FormClosingEventArgs e)
		{
			// Starts as true, so a save with no refresh service counts as a success: IsDirty is
			// cleared and no concurrency handling runs.
			bool result = true;

			// The base save runs first so a cancel it sets stops this write; only an OK close with
			// pending changes reaches the data service.
			base.OnSaveOnExit(e);

			if (!e.Cancel && this.DialogResult == DialogResult.OK && this.WorkingDataSet != null && this.WorkingDataSet.HasChanges())
			{
				this.WorkingDataSet_IsInsideUpdate = true;

				// Runs before the update, so whatever it applies to the data set is included in
				// the write.
				this.ApplyTouchDate("TouchDate");

				try
				{
					if (this.WorkingDataSet_RefreshService != null)
					{
						// Set to false before the call, so if UpdateDataSet throws, result is
						// still false and the finally block runs the concurrency handling.
						result = false;
						result = this.WorkingDataSet_RefreshService.UpdateDataSet(this.WorkingDataSet);
						e.Cancel = !result;

						// Guards against a data set with no tables or rows before the key is read.
						if (this.WorkingDataSet.Tables.Count > 0 && this.WorkingDataSet.Tables[0].Rows.Count > 0)
						{
							// After the update the first row's primary key is read back into
							// CtorID, so the form holds the id of the record just written.
							this.CtorID = new TypedTableTypedKey<TVorgangHistorie, int>((int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]);
						}
					}
				}
				finally
				{
					// A failed update keeps the form open through e.Cancel, hands the conflict to
					// the shared concurrency handling and leaves IsDirty set so the discard prompt
					// still fires.
					if (!result)
					{
						GUIHelpers.KonkurrenzSimpleHandling(this);
					}

					this.IsDirty = !result;
					// Reset in finally so an exception from the update cannot leave the data set
					// flagged as mid-update.
					this.WorkingDataSet_IsInsideUpdate = false;
				}
			}

			// The refresh service is released only when the close goes ahead; after a cancel the
			// form stays open and still needs it for the next save attempt.
			if (!e.Cancel)
			{
				// After the dispose the service is set to null, so a later pass through this
				// method finds no service and skips both the update and the dispose.
				if (this.WorkingDataSet_RefreshService != null)
				{
					(this.WorkingDataSet_RefreshService as IDisposable).Dispose();
					this.WorkingDataSet_RefreshService = null;
				}

				// The caller gets the first row's key on every uncancelled close, including Cancel
				// or an OK without changes, as long as a row is loaded.
				if (this.NewVorgangHistorieID_Callback != null && this.WorkingDataSet != null && this.WorkingDataSet.Tables[0].Rows.Count > 0)
				{
					// For example, a form opened on key 7 and closed with Cancel and no prompt
					// still sends key 7 taken from row 0.
					this.NewVorgangHistorieID_Callback.SendMessage(new TypedTableTypedKey<TVorgangHistorie, int>((int)this.WorkingDataSet.Tables[0].Rows[0][this.WorkingDataSet.Tables[0].PrimaryKey[0]]));
				}

			}
		}

		#endregion


		#region Dispose 

		/// <summary>
		/// Releases the designer components, then the style object, and then lets the base class
		/// clean up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// PCS is created in CustomSettings and owned by this form, so it is disposed here
				// and cleared against a second dispose.
				if (this.PCS != null)
				{
					this.PCS.Dispose();
					this.PCS = null;
				}
			}

			base.Dispose(disposing);
		}

		#endregion


		#region Windows.Forms.Designer - generierter Code

		/// <summary>
		/// Designer code. It puts the description box inside its header group and places the group
		/// in OkPanelContent. It registers with lateBinder1 a Load event, a value-changed event for
		/// Beschreibung.Text, and that Text property. Its 1016 by 734 size and Inherit scaling are
		/// replaced later by AdjustLayout and the constructor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
			IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
			this.Beschreibung = new IxvoTia.Wo5.GUITools.OKTextboxLight();
			this.HGrpBeschreibung = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
			this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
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
			((System.ComponentModel.ISupportInitialize)(this.HGrpBeschreibung)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HGrpBeschreibung.Panel)).BeginInit();
			this.HGrpBeschreibung.Panel.SuspendLayout();
			this.HGrpBeschreibung.SuspendLayout();
			this.SuspendLayout();
			// 
			// OkNavigatorContent
			// 
			this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
			this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
			this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
			this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
			this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
			this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
			this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.FormClientAlternate;
			this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormClientAlternate;
			this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
			this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
			// 
			// OkPanelContent
			// 
			this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.OkPanelContent.Controls.Add(this.HGrpBeschreibung);
			this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
			this.OkPanelContent.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
			this.OkPanelContent.Size = new System.Drawing.Size(903, 647);
			// 
			// OkHeaderGroupMain
			// 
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
			// OkButtonSortSplit
			// 
			this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
			this.OkButtonSortSplit.Values.Text = "";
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
			// Beschreibung
			// 
			this.Beschreibung.Chars_Allowed = "";
			this.Beschreibung.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Beschreibung.Location = new System.Drawing.Point(15, 15);
			this.Beschreibung.MarkTextOnEnter = true;
			this.Beschreibung.Multiline = true;
			this.Beschreibung.Name = "Beschreibung";
			this.Beschreibung.ProvidedInfo = "";
			this.Beschreibung.Size = new System.Drawing.Size(453, 132);
			this.Beschreibung.TabIndex = 0;
			this.Beschreibung.TabOnEnterKey = true;
			// 
			// HGrpBeschreibung
			// 
			this.HGrpBeschreibung.HeaderVisibleSecondary = false;
			this.HGrpBeschreibung.Location = new System.Drawing.Point(15, 15);
			this.HGrpBeschreibung.Name = "HGrpBeschreibung";
			// 
			// HGrpBeschreibung.Panel
			// 
			this.HGrpBeschreibung.Panel.Controls.Add(this.Beschreibung);
			this.HGrpBeschreibung.Panel.Padding = new System.Windows.Forms.Padding(15);
			this.HGrpBeschreibung.Size = new System.Drawing.Size(487, 190);
			this.HGrpBeschreibung.TabIndex = 0;
			this.HGrpBeschreibung.ValuesPrimary.Heading = "Beschreibung, Notizen";
			this.HGrpBeschreibung.ValuesPrimary.Image = null;
			// 
			// lateBinder1
			// 
			guiEventAccess1.Event = "Load";
			guiEventAccess1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.Initialized;
			guiEventAccess1.Name = "VorgangHistorie.Load";
			guiEventAccess1.Owner = this;
			controlText_GUIEA1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
			controlText_GUIEA1.Name = "Beschreibung.Text.ValueChanged";
			controlText_GUIEA1.Owner = this.Beschreibung;
			controlText_GUIPA1.Name = "Beschreibung.Text";
			controlText_GUIPA1.Owner = this.Beschreibung;
			controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
			this.lateBinder1.BindingEvents.Add(guiEventAccess1);
			this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
			this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
			this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
			this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(689, 391);
			this.lateBinder1.EditOnSelect = false;
			// 
			// VorgangHistorie
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(1016, 734);
			this.CreateTabPagesMenu = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.Full;
			this.MinimumSize = new System.Drawing.Size(0, 0);
			this.Name = "VorgangHistorie";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Historie";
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
			((System.ComponentModel.ISupportInitialize)(this.HGrpBeschreibung.Panel)).EndInit();
			this.HGrpBeschreibung.Panel.ResumeLayout(false);
			this.HGrpBeschreibung.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HGrpBeschreibung)).EndInit();
			this.HGrpBeschreibung.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private delegate KitDialogResult OpenModalDelegate();

		#endregion Methoden
	}

}
