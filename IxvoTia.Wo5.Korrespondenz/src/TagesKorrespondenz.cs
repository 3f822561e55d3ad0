/*
 * Shows the day's address print list from TTagesDruckliste in a grid and prints the rows the user
 * ticks as address or shipping labels. The constructor first deletes outdated list entries, then
 * fills the shipping-method combo from TVorgangVersandArt_FixedChoice and wires the tick and print
 * commands. The base form then calls Initialize, the loader hooks and the pre- and post-binding
 * hooks to load and bind the data set. Two runtime columns, a check flag and a print count, are
 * added before binding. Printing picks a label category from the format radio buttons, keeps only
 * ticked rows, repeats each row by its print count and passes the shipping method and border flag
 * to the document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Krypton.Navigator;
using static IxvoTia.OfficeKit.UserAccessRights;
using SimmoTech.Utils.Data;
using FilterableObjectInfo = IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.FilterableObjectInfo;

namespace IxvoTia.Wo5.Korrespondenz
{
	[MenuListedPluginExt("KIT", "TagesKorrespondenz", "Allgemein", "Tages - Adressdruckliste", "", "Drucken Sie Adress-, bzw. Versandetiketten", "#8EE20E", MenuCategorys.Korrespondenz, "Tages - Adressdruckliste (verwalten)", "KIT2.0000", StandardScopes.Dokument, OfficeKit.UserAccessRights.Right.Read, "", false)]
	public sealed partial class TagesKorrespondenz : Wo5MasterDetailFiltered
	{
		/// <summary>
		/// Backing table for CbbVersandart; FillCbbVersandart creates it once and clears and
		/// refills the same instance on later calls.
		/// </summary>
		private DataTable dtVersandarten;
		/// <summary>
		/// The {0} slot takes the rendered VersandArtNotDeleted condition, so only shipping methods
		/// not marked as deleted are listed, sorted by name.
		/// </summary>
		private const string sqlSelect = "SELECT TVorgangVersandArt_FixedChoice.VorgangVersandArt_FixedChoiceID, TVorgangVersandArt_FixedChoice.Bezeichnung " +
											"FROM TVorgangVersandArt_FixedChoice WHERE {0}ORDER BY TVorgangVersandArt_FixedChoice.Bezeichnung";

			// Global ProzedurIDs
		const string PrintCategory_Eti70x50_8 			= "Eti70x50_8";
		/// <summary>
		/// Each category is prefixed with company and plugin id in Prepare_PrintJob to form the
		/// print category passed to PrintList.
		/// </summary>
		const string PrintCategory_Eti70x42_2 			= "Eti70x42_2";
		const string PrintCategory_Eti148x105 			= "Eti148x105";
		/// <summary>
		/// The _mLD variants are chosen when the print call asks for delivery data
		/// (Print_MitLieferdaten) instead of master data.
		/// </summary>
		const string PrintCategory_Eti70x50_8_MitLieferdaten = "Eti70x50_8_mLD";
		const string PrintCategory_Eti70x42_2_MitLieferdaten = "Eti70x42_2_mLD";
		const string PrintCategory_Eti148x105_MitLieferdaten = "Eti148x105_mLD";

		/// <summary>
		/// Display texts pair one-to-one with the categories above and are passed to PrintList
		/// together with them.
		/// </summary>
		const string PrintDisplay_Eti70x50_8 			= "Adress-Etiketten (70,0 x 50,8)";
		const string PrintDisplay_Eti70x42_2 			= "Adress-Etiketten (70,0 x 42,2)";
		const string PrintDisplay_Eti148x105 			= "Versand-Etiketten (148,0 x 105,0)";
		const string PrintDisplay_Eti70x50_8_MitLieferdaten 	= "Adress-Etiketten (70,0 x 50,8) mit Lieferdaten";
		const string PrintDisplay_Eti70x42_2_MitLieferdaten 	= "Adress-Etiketten (70,0 x 42,2) mit Lieferdaten";
		const string PrintDisplay_Eti148x105_MitLieferdaten 	= "Versand-Etiketten (148,0 x 105,0) mit Lieferdaten";

			// Global KeyNames
		const string TagesDrucklisteID 		= "TagesDrucklisteID";

			// Global TableKeyNames
		const string DataSetKey_TagesDruckliste 	= "TagesDruckliste";
		/// <summary>
		/// Table name bound under the data-set key TagesDruckliste in Initialize.
		/// </summary>
		const string DataSet_TagesDruckliste = "TTagesDruckliste";
		const string PrimaryKey_TagesDruckliste = "TagesDrucklisteID";

			// Global PageNames
		const string PageName_TagesDruckliste 	= "TagesDruckliste";

			// Interne Variable
		private PluginColorStyle PCS;
		/// <summary>
		/// Builds the placeholder heading shown in the print split button's menu while it is being
		/// rebuilt.
		/// </summary>
		ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();
		/// <summary>
		/// Serializes PrintList calls made from Prepare_PrintJob.
		/// </summary>
		private Object PrintLock = new Object();

		/// <summary>
		/// Runtime column added in FinishInitDefault_PreBinding; HandlePrintJob prints a row this
		/// many times, and a null value counts as one copy.
		/// </summary>
		const string DruckAnzahlColumnName = "_vewint_Druckanzahl";

		/// <summary>
		/// Runtime boolean column holding the print tick; HandlePrintJob keeps only rows where it
		/// is true, and SetDeleteCheck rebuilds it to tick or untick every row.
		/// </summary>
		const string CheckColumnName = "_vw_f_X";

		/// <summary>
		/// Condition Geloescht = false on the shipping-method table, rendered into sqlSelect for
		/// the current database type.
		/// </summary>
		static private EQUAL<eBit> VersandArtNotDeleted = new EQUAL<eBit>(
			new FULLYQUALIFIEDFIELD<eBit>("TVorgangVersandArt_FixedChoice", "Geloescht"),
			CONST_LITERAL.FALSE_BIT);

		private static string TableTagesDruckliste = (new TTagesDruckliste()).Name;
		
		#region constructor/destructor

		/// <summary>
		/// Builds the form, scales by DPI after the designer setup, purges old list entries, wires
		/// handlers and loads the shipping methods; FillCbbVersandart throws when none exist, so
		/// construction then fails.
		/// </summary>
		public TagesKorrespondenz()
		{
			SuspendLayout();

			InitializeComponent();

			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

			ResumeLayout(false);

			// Runs before any data set is loaded, so the grid never shows the rows this removes.
			DeleteOutOfDateEntriesFrom_TTagesDruckliste();	// erst Tabelle bereinigen
			AttachContextInfos();

			// Grid "Datensätze" Layout
			SetGridLayout(DGVMainPersonen, GridAppearance.MasterEditable);

			DGVMainPersonen.AllowUserToAddRows = false;
			// Replaces the designer's FullRowSelect so single cells, such as the check and count
			// columns, can be edited.
			DGVMainPersonen.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

			// Keeps the sort provider's header text in step with the selected navigator page.
			OkNavigatorContent.Selecting += new EventHandler<KryptonPageCancelEventArgs>(OkNavigatorContent_Selecting);

			// Grid "Datensätze" CMs
      this.CmdHaeckchenSetzen.Execute += CmdHaeckchenSetzen_Execute;
      this.CmdHaeckchenEntfernen.Execute += CmdHaeckchenEntfernen_Execute;


			// The print menu is emptied to a placeholder on focus and rebuilt on each drop-down.
			OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;

			OkButtonPrintSplit.DropDown += OkButtonPrintSplit_DropDown;

			LblVersandart.ForeColor = Wo5Colors.DescriptionLableForeColor;
			LblVersandartInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;

			CbbVersandart.EditButtonClick += VersandartSettings_Click;

			// Set before the CheckedChanged handler is attached, so the border checkbox is hidden
			// explicitly on the next line.
			Op_AdrEti_70x422.Checked = true;
			ChDruckeUmrandung.Visible = false;
			Op_VersEti.CheckedChanged += Op_VersEti_CheckedChanged;
			// Must run after the handlers are wired; an empty result throws and aborts
			// construction.
			FillCbbVersandart();

			// Border printing defaults to on; it only matters when shipping labels are selected.
			ChDruckeUmrandung.Checked = true;

			OkSearchBarMaster.TextBoxSearch.NextTabControl = DGVMainPersonen;
		}

		#endregion constructor/destructor

		#region Kontextinformation

		protected override void OnContextInformation(object sender, OKInfoEventArgs e)
		{
			base.OnContextInformation(sender, e);
		} // OnContextInformation

		#endregion Kontextinformation

		#region control overrides

		/// <summary>
		/// Casts the first sort provider to a context-menu setup and labels it with the name of the
		/// page being selected; the grid must have at least one sort provider, which the designer
		/// adds.
		/// </summary>
		private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
		{
			KitContextMenuProviderBase.ContextMenuProviderSetup setup = (KitContextMenuProviderBase.ContextMenuProviderSetup)((OKGridBase)DGVMainPersonen).SortInfoProviders[0];
			setup.HeaderText = e.Item.Name;			
		} // OkNavigatorContent_Selecting 

		#endregion control overrides

		#region private overrides
		/// <summary>
		/// Applies the plugin colour to the grid and combo; the PluginColorStyle created here is
		/// released in Dispose.
		/// </summary>
		protected override void CustomSettings()
		{
			base.CustomSettings();

			PCS = new PluginColorStyle(PluginColor);
			StyleHelper.ActiveStyle(DGVMainPersonen, PCS);

			Panel_Detail.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

			StyleHelper.ActiveStyle(CbbVersandart, PCS);
		} // CustomSettings

		/// <summary>
		///  wird vom Base bei Initialize und wenn CloseMainWindow aufgerufen wird aufgerufen
		/// </summary>
		protected override void InitializeNavigation()
		{
			// The basic-settings configuration only offers OK and Cancel; every other
			// configuration gets Close, Print, Sort and Filter and no Edit button.
			if (ConfigIdP == "Grundeinstellung")
			{
				base.InitializeNavigation(
					OkPanelButtonBar,
					OkButtonOK, 
					OkButtonCancel);

				OkButtonOK.TabIndex = 0;
				OkButtonCancel.TabIndex = 1;
			}
			else
			{
				base.InitializeNavigation(
					OkPanelButtonBar,
					OkButtonClose,	// Standard	
					OkButtonPrintSplit, // Druck Button
					null, // kein Edit Button
					OkButtonSortSplit, // optionaler SplitButton SortierungNavigation
					OkButtonFilterSplit // optionaler SplitButton FilterNavigation
					);

				OkButtonPrintSplit.TabIndex = 0;
				OkButtonClose.TabIndex = 1;
				OkButtonSortSplit.TabIndex = 2;
				OkButtonFilterSplit.TabIndex = 3;
			}
		}

		/// <summary>
		/// Registers the single data set and its page before base.Initialize loads and binds it, so
		/// both calls must come first.
		/// </summary>
		protected override void Initialize()
		{
			// DataSet und DataGrids verknüpfen
			Add_DataSetBinding(DataSetKey_TagesDruckliste, DataSet_TagesDruckliste, this.DGVMainPersonen);

			IComponent[] ObjectsForFilterNavigation = new IComponent[] 
			{ 
				DGVMainPersonen 
			};

			Add_PageDefinition(PageName_TagesDruckliste, 
				new PageSource[] 
				{ 
					new PageSource(DataSetKey_TagesDruckliste) 
				}, ObjectsForFilterNavigation);

			base.Initialize();  // bindet die Daten
		} // Initialize

		/// <summary>
		/// Post-Binding Initialisierung - letzte Aktion nach der Datenzuweisung
		/// </summary>
		protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
		{
			base.FinishInitDefault_PostBinding(DataSetKey, Mappings);

			// Focuses the search box when rows are loaded and the Close button when the list is
			// empty.
			if( DGVMainPersonen.DataSource.DataAvailable())
			{ // Searchbar vorhanden? 
				if (OkSearchBarMaster.TextBoxSearch.CanFocus)
					OkSearchBarMaster.TextBoxSearch.Focus();
			}
			else
			{ // es sind keine Daten vorhanden
				if (OkButtonClose.CanFocus)
					OkButtonClose.Focus();
			}
		}

		/// <summary>
		/// Rearranges the grid after the base layout has run.
		/// </summary>
		protected override void CustomLayout()
		{
			base.CustomLayout();
			AdjustLayout();
		}

		private void AdjustLayout()
		{
			SuspendLayout();
			try
			{
				// Der Anker zuerst: er löst ein Andocken des Rasters, sonst behielte es unter Mono die ganze Fläche (die Größe
				// unten setzt es unter ein angedocktes Raster nicht) und läge unter den Einstellungen.
				DGVMainPersonen.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
				DGVMainPersonen.Location = new Point(0, 0);
				// Leaves room for the detail panel at the bottom: with the designer sizes, 587 −
				// 127 = 460, which matches the panel's top at y 460.
				DGVMainPersonen.Height = OkSplitContainerMasterDetail.Height - Panel_Detail.Height;
				DGVMainPersonen.Width = OkSplitContainerMasterDetail.Width;
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		/// <summary>
		/// Only TagesDruckliste is known here; any other key throws. The row filter comes from the
		/// preselect bar for that key.
		/// </summary>
		protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
		{
			DataSetLoaderInfos DLInfos = base.GetDataSetLoaderInfos(DataSetKey);
			switch (DataSetKey)
			{

				case DataSetKey_TagesDruckliste:
					DLInfos.AttachServices = new DataSetLoaderInfos.AttachServicesDelegate(DataSet_AttachServices);
					DLInfos.Mode = DataSetLoaderMode.Standard;
					break;
				default:
					throw new Exception(string.Format("Keine Definitionen für DataSetKey: {1}",
																						 Environment.NewLine,
																						 DataSetKey));
			}
			DLInfos.WhereCondition = OkPreselectBarMaster[DataSetKey];
			return DLInfos;
		}

		/// <summary>
		/// FilterConfigName becomes CompanyId.PluginId_DataSetKey, e.g. ending in _TagesDruckliste,
		/// and the grid URI is built from it.
		/// </summary>
		protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
		{
			FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);

			DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid,
														((IPluginHelperHandling)this).GetPluginInfo(),
														FilterConfigName,
														"Allgemein");
		}

		/// <summary>
		/// Binds each loaded table to its grid and reports which tables the change service watches
		/// and which offer a filter drop-down; tables without a binding are left out of both
		/// results.
		/// </summary>
		private void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilterableObjectInfo[] ObjectsWithFilterDropDown)
		{
			List<DataTable> Tables = new List<DataTable>();
			List<FilterableObjectInfo> FilterableObjects = new List<FilterableObjectInfo>();

			for (int i = 0; i < Data.Tables.Count; i++)
			{
				DataTable Table = Data.Tables[i];

				// Ist der Tabelle schon eine Binding Source
				// zugewiesen? Dann hole das Binding der betreffenden
				// Tabelle und binde auf die gefüllte Table.
				BindingSourceToDataGridMapping Binding = base.GetBinding(DataSetKey, Table.TableName);
				// Empty-bodied loop: while no binding is found, the increment step tries parent
				// relation names in order (relation 0, then 1, …) as binding keys.
				for (int j = 0; ((j < Table.ParentRelations.Count) && (Binding == null)); Binding = base.GetBinding(DataSetKey, Table.ParentRelations[j].RelationName), j++) ; // evtl. Bind über Relation

				if (Binding != null)
				{
					Sources[i] = Binding.BindToData(Data);
					// Only the master table at index 0 gets a search session and a filter entry
					// combining the grid's and the filter button's first menu access.
					if (i == 0)
					{ // hole Searchbar für erste Tabelle (master sollte immer i = 0 sein)
						Searches[i] = this.OkSearchBarMaster.CreateSession(null);
						KitContextMenuProviderBase.MenuAccess[] MenuAccesses = 
							new KitContextMenuProviderBase.MenuAccess[] 
						{
							((IKitContextMenuProvider)Binding.Grid).KitContextMenu.AvailableMenuAccesses[0], 
							((IKitContextMenuProvider)this.OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0]
						};
						string FilterText = null;

						if (DataSetKey == DataSetKey_TagesDruckliste)
						{
							FilterText = "Tagesdruckliste filtern";
						}

						FilterableObjects.Add(
							new FilterableObjectInfo(DataSetKey, FilterText, MenuAccesses, Table));
					}

					Tables.Add(Table);
				}
			}

			TablesForChangeService = Tables.ToArray();
			ObjectsWithFilterDropDown = FilterableObjects.ToArray();
		}

		/// <summary>
		/// Adds the check and count columns to the first table before base binding, so the grid
		/// gets columns for them; SetDeleteCheck expects the check column to exist.
		/// </summary>
		protected override void FinishInitDefault_PreBinding(string DataSetKey,
			Dictionary<string, BindingSourceToDataGridMapping> Mappings)
		{
			// vor dem Binding - ganz am Anfang...

			DataSet MDB = (DataSet)GetDataSet(DataSetKey);

					// Drucken relevante Spalten
			MDB.Tables[0].Columns.Add(CheckColumnName, typeof(Boolean));
			MDB.Tables[0].Columns.Add(DruckAnzahlColumnName, typeof(System.Int32));
			// Schlüssel, Art und Personen des Eintrags zeigt das Raster nicht; die Anschrift steht daneben.
			foreach (string Innen in new[] { "TagesDrucklisteID", "TagesDrucklisteTyp_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd" })
				MDB.Tables[0].Columns[Innen].ColumnMapping = MappingType.Hidden;

			base.FinishInitDefault_PreBinding(DataSetKey, Mappings);
		}

		/// <summary>
		/// Sets or clears the tick on all rows at once by replacing the check column with a new one
		/// whose DefaultValue is the wanted state; adding it fills every existing row with that
		/// value.
		/// </summary>
		private void SetDeleteCheck(bool checkBoxChecked)
		{
			Cursor.Current = Cursors.WaitCursor;
			DataTable Table = DGVMainPersonen.DataSource.GetAttachedDataTable();
			if (Table == null)
				return;

			Table.Select();
			// Load mode suspends notifications and constraints while the column is swapped; the
			// finally block ends it and rebinds even if the swap throws.
			Table.BeginLoadData();

			try
			{
				DataColumn TreeNodeColumn = new DataColumn(CheckColumnName, typeof(Boolean));
				// Die neue Spalte kommt an die Stelle der alten (vor Druckanzahl): Monos Raster liest die Zellen über die Stelle
				// der Spalte, am Ende stand das Häkchen in „Druckanzahl“ („True“) und „X“ zeigte die Druckanzahl.
				int Stelle = Table.Columns[CheckColumnName].Ordinal;
				
				Table.Columns.Remove(CheckColumnName);
				TreeNodeColumn.DefaultValue = checkBoxChecked;
				Table.Columns.Add(TreeNodeColumn);
				TreeNodeColumn.SetOrdinal(Stelle);
			}
			finally
			{
				Table.EndLoadData();
				DGVMainPersonen.DataSource.ResetBindings(false);
			}

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Ticks every row, only when the grid has data.
		/// </summary>
		private void CmdHaeckchenSetzen_Execute(object sender, EventArgs e)
		{
			if (DGVMainPersonen.DataSource.DataAvailable())
			{
				SetDeleteCheck(true);
			}
		}

		/// <summary>
		/// Clears every row's tick, only when the grid has data.
		/// </summary>
		private void CmdHaeckchenEntfernen_Execute(object sender, EventArgs e)
		{
			if (DGVMainPersonen.DataSource.DataAvailable())
			{
				SetDeleteCheck(false);
			}
		}

		/// <summary>
		/// Returns true without saving, so ticks and print counts stay in the loaded table only.
		/// </summary>
		protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
		{
			return true;
		} // UpdateDataSet
		
		#endregion private overrides

		#region Button-/Bar-Eventhandler
		/// <summary>
		/// Opens the shipping-method settings as a modal plugin, starting at the selected entry or
		/// at -1 when nothing is selected, and reselects the entry the callback returns.
		/// </summary>
		private void VersandartSettings_Click(object sender, EventArgs e)
		{
			using (TypedPrimaryKeyCallback<TVorgangVersandArt_FixedChoice, int> Callback = new TypedPrimaryKeyCallback<TVorgangVersandArt_FixedChoice, int>(this, -1))
			{
				int CurrentValue = -1;
				if (CbbVersandart.SelectedIndex > -1)
					CurrentValue = (int)CbbVersandart.SelectedValue;

				// Combo change events are held back while the modal plugin runs and released in
				// finally.
				CbbVersandart.SuspendChanges();
				try
				{
					GUIHelpers.ShowModalPlugin("KIT.Settings.Vorgang_Versandart", new object[]
						{
							TableKeyCreator.CreateTypedTableKey(typeof(TVorgangVersandArt_FixedChoice), CurrentValue),
							Callback.CallBack
						});
				}
				finally
				{
					CbbVersandart.ResumeChanges();
				}

				if (Callback.ResultReceived)
				{ // mit Callback.Result neuen Eintrag verbinden
					// Reloads the list so a newly created method is present, then selects the row
					// whose first column (the ID) equals the callback result.
					FillCbbVersandart();
					for (int i = 0; i < CbbVersandart.Items.Count; i++)
						if ((int)((DataRowView)CbbVersandart.Items[i])[0] == Callback.Result)
							CbbVersandart.SelectedIndex = i;

				} // result
			} // using
		} // VersandartSettings_Click

		private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
		{
			OkButtonPrintSplit.KitContextMenuItems.Items.Clear();
			OkButtonPrintSplit.KitContextMenuItems.Items.Add(CMCHelper.CreateMenuHeading("creating..."));
		} // OkButtonPrintSplit_GotFocus

		private void OkButtonPrintSplit_DropDown(object sender, ContextPositionMenuArgs e)
		{
			CreateCMI_MainPrint();

		} // OkButtonPrintSplit_DropDown

		protected override void CmdPrint_Execute(object sender, EventArgs e)
		{
			Prepare_PrintJob(sender, e);
		} // CmdPrint_Execute

		/// <summary>
		/// Values travel in a menu item's Tag, which Prepare_PrintJob reads back to choose the
		/// category variant.
		/// </summary>
		private enum Local_CallType_PrintSend
		{
			Print_MitStammdaten = 1,
			Print_MitLieferdaten = 2
		}

		/// <summary>
		/// Chooses the label category from the call type and the format radio buttons and starts a
		/// printer job for labels; returns false only when the grid has no data and does nothing
		/// while a modal plugin is open.
		/// </summary>
		private bool Prepare_PrintJob(object sender, EventArgs e)
		{
			if (!ModalPluginOpened)
			{
				if (!DGVMainPersonen.DataSource.DataAvailable())
				{
					return false;
				}

				Local_CallType_PrintSend callPrintSend = Local_CallType_PrintSend.Print_MitStammdaten;

				// Any other sender, such as the print button itself, keeps the master-data
				// variant.
				if (sender is KryptonContextMenuItem)
				{ // Sprungmarken ins Plugin muessen uebergeben werden
					callPrintSend = (Local_CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
				}

				string PrintCategory = string.Empty;
				string PrintDisplay = string.Empty;

				switch (callPrintSend)
				{
					case Local_CallType_PrintSend.Print_MitStammdaten:
						// Radio buttons are checked in order 70x42.2, 70x50.8; the last branch
						// covers shipping labels.
						if (Op_AdrEti_70x422.Checked)
						{
							PrintCategory = PrintCategory_Eti70x42_2;
							PrintDisplay = PrintDisplay_Eti70x42_2;
						}
						else if (Op_AdrEti_70x508.Checked)
						{
							PrintCategory = PrintCategory_Eti70x50_8;
							PrintDisplay = PrintDisplay_Eti70x50_8;
						}
						else
						{
							PrintCategory = PrintCategory_Eti148x105;
							PrintDisplay = PrintDisplay_Eti148x105;
						}
						break;
					case Local_CallType_PrintSend.Print_MitLieferdaten:
						if (Op_AdrEti_70x422.Checked)
						{
							PrintCategory = PrintCategory_Eti70x42_2_MitLieferdaten;
							PrintDisplay = PrintDisplay_Eti70x42_2_MitLieferdaten;
						}
						else if (Op_AdrEti_70x508.Checked)
						{
							PrintCategory = PrintCategory_Eti70x50_8_MitLieferdaten;
							PrintDisplay = PrintDisplay_Eti70x50_8_MitLieferdaten;
						}
						else
						{
							PrintCategory = PrintCategory_Eti148x105_MitLieferdaten;
							PrintDisplay = PrintDisplay_Eti148x105_MitLieferdaten;
						}
						break;
					default:
						throw new System.NotImplementedException("Dieser Vorgangstyp wird nicht unterstützt.");
				}

				// Example: category Eti70x42_2 becomes CompanyId.PluginId.Eti70x42_2.
				string fullyQualifiedCategory = String.Format("{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, PrintCategory);

				PrintJob.Targets Targets = PrintJob.Targets.Printer;

				lock (PrintLock)
				{
					this.PrintList(
						fullyQualifiedCategory, PrintDisplay, Targets, PrintJob.Types.Label,null);
				}
			}
			return true;
		} // Prepare_PrintJob

		/// <summary>
		/// Restricts the job to ticked rows, expands each row by its print count and then hands the
		/// job to the base; with no ticked row it shows a message and returns None.
		/// </summary>
		protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ
												 , bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
		{
			PJ.AllowSelectAllOrSelected = false;
			// Ein eben gesetztes Häkchen steht noch in der bearbeiteten Zelle (unter Mono beendet das Verlassen des Rasters
			// sie nicht): es geht erst in die Zeile.
			DGVMainPersonen.EndEdit();
			// Filter expression on the check column alone, which selects rows whose tick is true.
			string sFilter = string.Format("[{0}]", CheckColumnName);
			DataRow[] Rows = GetDataRowsToProceed(DGVMainPersonen, sFilter);

			if (Rows.Length == 0)
			{ // alle abgearbeitet?
				MessageBox.Show("Sie können nur Datensätze drucken für die ein Häckchen gesetzt wurde!", "office freund",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return KitPrintJobResult.None;
			}

			// Builds the print data set from only the selected rows; its first table is expanded
			// below.
			PJ.Data = GetSortedFilteredDataSet(GetDataSet(DataSetKey_TagesDruckliste), Rows, false);
			DataTable DataDrucklistePrint = PJ.Data.Tables[0];

			// Iterating a copy keeps indices stable while rows are inserted into the print table.
			DataTable dtnurZumDrucken = DataDrucklistePrint.Copy();

			int _DruckAnzahl = 0;
			int _InsertedRows = 0;

			if (dtnurZumDrucken != null && dtnurZumDrucken.Rows.Count > 0)
			{
				for (int i = 0; i < dtnurZumDrucken.Rows.Count; i++)
				{
					_DruckAnzahl = 0;
					if (dtnurZumDrucken.Rows[i][DruckAnzahlColumnName] != DBNull.Value)
					{
						_DruckAnzahl = (int)dtnurZumDrucken.Rows[i][DruckAnzahlColumnName];
						if (_DruckAnzahl > 1)
						{
							// Adds count − 1 copies directly after their source row: row i of the
							// copy sits at i + rows inserted so far. Example: A with count 3 gives
							// A,A,A at 0–2; B (i=1) with count 2 then inserts at 1 + 3 = 4, right
							// after B at 3.
							for (int j = 0; j < _DruckAnzahl - 1; j++)
							{
								DataRow newRow = DataDrucklistePrint.NewRow();
								// Copies every column from index 1 on; column 0 keeps the new
								// row's default.
								for (int col = 1; col < dtnurZumDrucken.Columns.Count; col++)
								{
									newRow[col] = dtnurZumDrucken.Rows[i][col];
								}
								_InsertedRows++;
								DataDrucklistePrint.Rows.InsertAt(newRow, i + _InsertedRows);
							}
						}
					}
				}
			}
        Rows = GetDataRowsToProceed(DGVMainPersonen, sFilter);

			return base.HandlePrintJob(PA, PJ, performPrint, PrintJob.Targets.None);
		} // HandlePrintJob

		/// <summary>
		/// Passes the shown shipping-method text to the document under Dokument.Spezialdaten, plus
		/// the border flag only for shipping labels. The info label states the method is used when
		/// the record has none.
		/// </summary>
		protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
		{
			Dictionary<string, Object> DokumentenSpezifischeDaten = new Dictionary<string, object>();
			DokumentenSpezifischeDaten.Add("Versandart", CbbVersandart.Text);
			
			if (Op_VersEti.Checked)
			{
				DokumentenSpezifischeDaten.Add("DruckeUmrandung", ChDruckeUmrandung.Checked);
			}
			PJ.ExtraSettings["Dokument.Spezialdaten"] = DokumentenSpezifischeDaten;
			return base.PerformPrintJob(PA, PJ, Data);
		} // PerformPrintJob

		#endregion Button-/Bar-Eventhandler

		#region Private Helper

		/// <summary>
		/// Removes list entries of type 1 whose date is more than one day before the database
		/// server's current time.
		/// </summary>
		private void DeleteOutOfDateEntriesFrom_TTagesDruckliste()
		{
			using (IDbAccessHelpers CurrentDbAccess = DbManager.CreateMainDbAccess("TKrr_DlOoDt"))
			{
				CurrentDbAccess.ExecuteQueryExt("DELETE FROM TTagesDruckliste WHERE (((TTagesDruckliste.TagesDrucklisteTyp_FixedChoiceID)=1) AND ((TTagesDruckliste.Datum)<GetDate()-1));");
			}
		}		

		/// <summary>
		/// The border option only applies to shipping labels, so it is shown only while that format
		/// is chosen.
		/// </summary>
		private void Op_VersEti_CheckedChanged(object sender, EventArgs e)
		{
			ChDruckeUmrandung.Visible = Op_VersEti.Checked;
		}

		/// <summary>
		/// Reloads the undeleted shipping methods into the reused table and binds them, showing
		/// Bezeichnung and using the ID as value; throws when none are found.
		/// </summary>
		private void FillCbbVersandart()
		{
			if (dtVersandarten == null)
				dtVersandarten = new DataTable("CbbVersandart");

			dtVersandarten.Clear();

			string readSql;

			using (IDbAccessHelpers CurrentDbAccess = DbManager.CreateMainDbAccess("TKrr_FlVsArt"))
			{
				readSql = string.Format(sqlSelect,
					DbAccessHelpers.RenderSqlCondition(CurrentDbAccess.GetDbType(), new StringBuilder(), VersandArtNotDeleted, null).ToString());

				CurrentDbAccess.FillTable(dtVersandarten, readSql);
			}

			if (dtVersandarten != null && dtVersandarten.Rows.Count > 0)
			{
				CbbVersandart.DataSource = dtVersandarten;
				CbbVersandart.DisplayMember = "Bezeichnung";
				CbbVersandart.ValueMember = "VorgangVersandArt_FixedChoiceID";
			}
			else
				throw new Exception("Es konnte keine Versandart-Information gefunden werden!");
		}

		#endregion Private Helper

		#region IDisposable Member
		/// <summary>
		/// Releases designer components and the colour style created in CustomSettings before the
		/// base disposes the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
		#endregion
	}
}
