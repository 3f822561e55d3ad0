/*
 * Shows inventory lists in a read-only master grid and their entries in a detail grid, loaded
 * through the base form's filtered data-set machinery under the single key "Inventurlisten".
 * Initialize builds the preselection choices, registers the grid bindings and the page, and
 * enables commands by user right before handing over to the base. GetDataSetLoaderInfos,
 * GetDataSet and DataSet_AttachServices then supply the where condition, the column mapping and
 * the grid bindings for that key. New, copy and edit requests turn into a creation ID built from
 * CreationIdFormat and go to NewEdit. Printing stores the chosen output in the PrintContext field
 * under PrintLock, and HandlePrintJob reads it back. A virtual image column shows a lock icon and
 * a tooltip taken from each row's Sperrdatum value.
 */
#region Using

using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Drawing;

using DS=SimmoTech.Utils.Data;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using static IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MasterDetailFiltered;
using IxvoTia.Wo5.Buchhaltung.Properties;
using static IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MainWindow;
#endregion

namespace IxvoTia.Wo5.Buchhaltung
{
	#region InventurlistenVerwaltung
	/// <summary>
	/// The attribute's arguments list the menu entry: company key "KIT", this plugin's ID, the
	/// Buchhaltung menu category, the Buchhaltung scope and Right.Read.
	/// </summary>
	[MenuListedPluginExt("KIT", "InventurlistenVerwaltung", "Allgemein", "Inventurlisten", "", "Verwalten Sie Ihre Inventurlisten."
		, "#1AE20E", MenuCategorys.Buchhaltung, "Inventurlisten (verwalten)", "KIT3.0000", StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Read, "", false)]
	public sealed class InventurlistenVerwaltung : Wo5MasterDetailFiltered
	{
        #region Constants
        // 0 => CompanyID   - 3 Zeichen
        // 1 => PluginID    - Name des Plugins
        // 2 => Optional    - Mode die an das PlugIn übergeben wird (z.B. für den Print Modus: Print,PrintAsPDF, PrintAsEXCEL
        // 3 => Optional    - Drucktypen in InventurlistenVerwaltung die an das PlugIn übergeben wird
        private const string CreationIdFormat = "{0}.{1}{2}{3}";
        #endregion

        #region Properties

        /// <summary>
        /// Wraps _MainCall; PrintMasterDistinct sets it to true before it starts a distributor
        /// print.
        /// </summary>
        private bool MainCall 
        {
            get { return _MainCall; }
            set { _MainCall = value; }
        }

	    #endregion

        #region Attributes "ColorStufe"
	    private Color ColorLuminanceMod4;
	    #endregion

        #region Attributes "SuperSkin"
	    /// <summary>
	    /// Created in CustomSettings from PluginColor, applied to the navigators, the split
	    /// container and both grids, and disposed in Dispose.
	    /// </summary>
	    private PluginColorStyle PCS;
	    #endregion
        #region Attributes =========================================================================

        private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

        /// <summary>
        /// Synchorisierungsobject für die Ausführung des Druck-Events.
        /// </summary>
        private object PrintLock = new object();
        /// <summary>
        /// Set by GetDataSet from the column mapping of the loaded TInventur table and read by both
        /// lock-icon handlers; it stays null until a data set has been returned.
        /// </summary>
        private DataColumn Col_Sperrdatum;
        private bool _MainCall;
        /// <summary>
        /// Written by Prepare_PrintJob inside PrintLock and read back by HandlePrintJob to decide
        /// which outputs are accepted.
        /// </summary>
        private CallType_PrintSend PrintContext;
        #endregion

        #region Constructor  =======================================================================
        /// <summary>
        /// Initializes a new instance of the <see cref="InventurlistenVerwaltung"/> class.
        /// </summary>
        public InventurlistenVerwaltung()
		{
			// Layout stays suspended across InitializeComponent and the DPI scaling settings, so
			// the form is laid out once with the final settings.
			this.SuspendLayout();

			InitializeComponent();

			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

			this.ResumeLayout(false);

            // Anhängen der ContextMenu-Texte im Statusbar
            AttachContextInfos();

			// Both grids get the read-only look; edits go through the separate editor opened by
			// NewEdit.
			SetGridLayout(DGVMainInventurliste, GridAppearance.MasterReadOnly);
			SetGridLayout(DGVDetailInventurlisteneintraege, GridAppearance.DetailReadOnly);

			// Handlers that InitializeComponent does not wire are attached here: page selection,
			// double-click to edit, the Delete key and print-menu building.
			OkNavigatorContent.Selecting += OkNavigatorContent_Selecting;
			DGVMainInventurliste.CellDoubleClick += DGVMainInventurliste_CellDoubleClick;
			DGVMainInventurliste.KeyDown += DGVMainInventurliste_KeyDown;

			// The print context menu is rebuilt each time the print split button gains focus,
			// through CreateCMI_MasterPrint.
			OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;
		}
		#endregion
		#region Overridden virtual methods =========================================================
		protected override void OnContextInformation(object sender, OKInfoEventArgs e)
		{
			base.OnContextInformation(sender, e);
		}
		#endregion

		#region Event Handler ======================================================================

		#region "Custom"
		/// <summary>
		/// InitializeComponent wires both PreselectChanged and ApplyPreselect to this handler, so
		/// either event rebuilds the filtered data-set manager. The rebuild then picks up the new
		/// where condition that GetDataSetLoaderInfos reads from OkPreselectBarMaster.
		/// </summary>
		private void OkPreselectBarMaster_ApplyPreselect(object sender, EventArgs e)
		{
			InitFilteredDataSetManager();
		}

		#endregion

		#region "Page Handling: Navigation"
		/* ---------------------------------------------------------------------------------------- */
		private void OkNavigatorContent_Selecting(object sender, KryptonPageCancelEventArgs e)
		{
			// SortInfoProviders[0] is the OkButtonSortSplit provider added in InitializeComponent;
			// its header text follows the name of the page being selected.
			DGVMainInventurliste.SortInfoProviders[0].HeaderText = e.Item.Name;
		}
		#endregion
		#endregion

		#region "InitProgram in Base"
		protected override void InitializeNavigation()
		{
			// The "Grundeinstellung" configuration shows only OK and Cancel. Every other
			// configuration gets the full bar, with the null entries passed through as positions
			// that hold no control.
			if (ConfigIdP == "Grundeinstellung")
			{
				base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });

				OkButtonOK.TabIndex = 0;
				OkButtonCancel.TabIndex = 1;
			}
			else
			{
				base.InitializeNavigation(OkPanelButtonBar,
					 new Control[] { OkButtonClose, null, //First Panel
										  null, null, OkButtonNew, OkButtonEdit, OkButtonDelete, null, OkButtonPrintSplit, null, OkButtonSortSplit, OkButtonFilterSplit });

				// The tab order runs left to right over the buttons placed in the bar.
				OkButtonClose.TabIndex = 0;
				OkButtonNew.TabIndex = 1;
				OkButtonEdit.TabIndex = 2;
				OkButtonDelete.TabIndex = 3;
				OkButtonPrintSplit.TabIndex = 4;
				OkButtonSortSplit.TabIndex = 5;
				OkButtonFilterSplit.TabIndex = 6;
			}
		}
		#endregion
		protected override void CustomSettings()
		{
			base.CustomSettings();

			// The style object is built here rather than in the constructor, because it needs
			// PluginColor.
			PCS = new PluginColorStyle(PluginColor);
			StyleHelper.ActiveStyle(OkNavigatorDetail, PCS);
			StyleHelper.ActiveStyle(OkSplitContainerMasterDetail, PCS);
			StyleHelper.ActiveStyle(DGVMainInventurliste, PCS);
			StyleHelper.ActiveStyle(DGVDetailInventurlisteneintraege, PCS);
			StyleHelper.ActiveStyleContent(OkNavigatorContent, PCS);
		}

		protected override void Initialize()
		{
			OKPreselectBar.Preselection p;

			// Each preselection adds one where condition for the "Inventurlisten" key. The date
			// conditions come from the static fields on TouchDate, and "Keine Inventurlisten" uses
			// NoInventur.
			p = new OKPreselectBar.Preselection("Inventurlisten aus diesem Jahr");
			p.WhereConditions.Add("Inventurlisten", ThisYearInventur);
			OKPreselectBar.Preselection p1 = new OKPreselectBar.Preselection("Inventurlisten aus dem letzten Jahr");
			p1.WhereConditions.Add("Inventurlisten", LastYearKorrespondenz);
			OKPreselectBar.Preselection p2 = new OKPreselectBar.Preselection("Inventurlisten vor dem letzten Jahr");
			p2.WhereConditions.Add("Inventurlisten", BeforeLastYearInventur);
			OKPreselectBar.Preselection p3 = new OKPreselectBar.Preselection("Keine Inventurlisten");
			p3.WhereConditions.Add("Inventurlisten", NoInventur);

			OKPreselectBar.SessionInfo sessionState;
			// The array is passed in display order: "Alle Inventurlisten", which has no where
			// condition, then none, this year, last year and before last year.
			sessionState = new OKPreselectBar.SessionInfo(0,
				new OKPreselectBar.Preselection[] { new OKPreselectBar.Preselection("Alle Inventurlisten"), p3, p, p1, p2 });
			OkPreselectBarMaster.SessionState = sessionState;

			// to enable detail data propagation
			var DG_BS_MAP = Add_DataSetBinding(DataSetKey_Inventur, DataSet_InventurMain, DGVMainInventurliste);
			Add_DataSetBinding(DataSetKey_Inventur, DataSet_InventurDetails, DG_BS_MAP, DGVDetailInventurlisteneintraege);

			// to enable correct display and to force loading of referenced datasets
			System.ComponentModel.IComponent[] PageComponents = new System.ComponentModel.IComponent[]
				{ DGVMainInventurliste,	DGVDetailInventurlisteneintraege, PageDetailInventurlisteneinträge };
			// The page definition ties both grids and the detail page to the one data source, the
			// key "Inventurlisten".
			Add_PageDefinition(DataSetKey_Inventur, new PageSource[] { new PageSource(DataSetKey_Inventur)}, PageComponents);

			// Anpassung der Einstellungen ********************************

			// Klick auf NEU --> Neue Inventurliste
			if (UserAccessRights.HasUserRight(StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create, false))
			{
				CmdNew.Enabled = true;
				CmdNewAsCopy.Enabled = true;
				CmdNewSplit.Enabled = true;
				CmdDelete.Enabled = true;
			}
			else
			{
				CmdNew.Enabled = false;
				CmdNewAsCopy.Enabled = false;
				CmdNewSplit.Enabled = false;
				CmdDelete.Enabled = false;
			}

			// Klick auf EDIT -> Bearbeiten
			if (UserAccessRights.HasUserRight(StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Edit, false))
			{
				CmdEdit.Enabled = true;
				CmdPrintSplit.Enabled = true;
			}
			else
			{
				CmdEdit.Enabled = false;
				CmdPrintSplit.Enabled = false;
			}

			// The base initialization runs only after the preselections, bindings, page definition
			// and command states are in place.
			base.Initialize();
		}

		protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
		{
			base.FinishInitDefault_PostBinding(DataSetKey, Mappings);

			// With rows loaded, focus moves to the grid so the user leaves the preselect combobox.
			// With no rows, focus goes to the New button instead.
			if (DGVMainInventurliste.DataSource.DataAvailable() == true)
			{
                // DataGrid 'DGVMainInventurliste' erhält den Focus,
                // um evtl aus dem Preselect-Combobox heraus zu kommen.
                if (DGVMainInventurliste.CanFocus)
                    DGVMainInventurliste.Focus();
            }
			else
			{
                if (OkButtonNew.CanFocus)
                    OkButtonNew.Focus();
            }
		}

		protected override void SplitContainerMasterDetail_SplitterMoved(object sender, SplitterEventArgs e)
		{
			base.SplitContainerMasterDetail_SplitterMoved(sender, e);
		}

        /// <summary>
        /// Each call rebuilds Mapping from the TInventur table of the returned set and takes
        /// Col_Sperrdatum from it, so the lock handlers read the column of the latest set. When the
        /// base returns null, the previous mapping and column stay in place.
        /// </summary>
        protected override DS.FastSerializableDataSet GetDataSet(string DataSetKey)
        {
            DS.FastSerializableDataSet fds = base.GetDataSet(DataSetKey);

            if (fds != null)
            {
                var MSTable = ((DataSet)fds).Tables[new TInventur().Name];
                Mapping = DataColumnParser.GetMappingDictionary(MSTable);
                Col_Sperrdatum = Mapping["Sperrdatum"];
                // Schlüssel und Löschvermerk liest der Code mit ihrem Namen (Auswahl nach Refresh und Bearbeiten, Refresh); das Raster
                // zeigt sie nicht.
                MSTable.Columns["InventurID"].ColumnMapping = MSTable.Columns["Geloescht"].ColumnMapping = MappingType.Hidden;
            }

            return fds;
        }

        /// <summary>
        /// Only "Inventurlisten" is supported, and any other key throws. For that key, loading runs
        /// in RefreshService mode with DataSet_AttachServices as the binding callback, and the
        /// current preselection's condition becomes the where condition.
        /// </summary>
        protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
        {
            DataSetLoaderInfos Attributes = base.GetDataSetLoaderInfos(DataSetKey);

            // Die Abfrage, welche Inventurlisten geladen werden, steht im PlugIn.
            // Dadurch kann zu jeder Zeit ein anderes PlugIn mit einer anderen Selektion arbeiten.
            if (DataSetKey == DataSetKey_Inventur)
            {
                Attributes.AttachServices = DataSet_AttachServices;
                Attributes.Mode = DataSetLoaderMode.RefreshService;
            }
            else
            {
                throw new Exception(string.Format("Keine Definitionen für DataSetKey: {1}",
                     Environment.NewLine, DataSetKey));
            }

            Attributes.WhereCondition = OkPreselectBarMaster[DataSetKey];

            return Attributes;
        }

        /// <summary>
        /// Example: if CompanyId is "KIT" and PluginId is "InventurlistenVerwaltung",
        /// FilterConfigName becomes "KIT.InventurlistenVerwaltung_Inventurlisten". That name is
        /// then part of the grid data-set URI, together with the plugin info and "Allgemein".
        /// </summary>
        protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
        {
            FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);

            DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid,
                ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName,
                "Allgemein");
        }

        /// <summary>
        /// For each table, a binding is looked up first by the table's name and then by its parent
        /// relation names, stopping at the first hit. This lets the detail table bind through the
        /// relation "TInventur_TInventurDetail" registered in Initialize. Sources and Searches are
        /// filled by table position, and tables without a binding leave their slots untouched and
        /// are not passed to the change service.
        /// </summary>
        private void DataSet_AttachServices(string DataSetKey, DS.FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilteredDataSetManager.FilterableObjectInfo[] ObjectsWithFilterDropDown)
        {
            List<DataTable> TablesForChangeServiceX = new List<DataTable>();
            List<FilteredDataSetManager.FilterableObjectInfo> ObjectsWithFilterDropDownX = new List<FilteredDataSetManager.FilterableObjectInfo>();

            for (int i = 0; i < Data.Tables.Count; i++)
            {
                DataTable StructTable = Data.Tables[i];
                BindingSourceToDataGridMapping BS_Map = GetBinding(DataSetKey, StructTable.TableName);

                // can be a relation also. if so, related table returned
                for (int j = 0; j < StructTable.ParentRelations.Count
                    && BS_Map == null; j++)
                    BS_Map = GetBinding(DataSetKey, StructTable.ParentRelations[j].RelationName);

                if (BS_Map != null)
                {
                    Sources[i] = BS_Map.BindToData(Data);

                    // Only the table at index 0 gets a search session and a filter-dropdown entry.
                    // That entry carries the first menu access of its grid's context menu and the
                    // first of the filter button's menu.
                    if (i == 0)
                    {
                        Searches[i] = OkSearchBarMaster.CreateSession(null);

                        KitContextMenuProviderBase.MenuAccess[] MA = new KitContextMenuProviderBase.MenuAccess[]
                         {
                            ((IKitContextMenuProvider)(object)BS_Map.Grid).KitContextMenu.AvailableMenuAccesses[0],
                            ((IKitContextMenuProvider)OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0]
                         };

                        string KeyColAddText = null;

                        if (DataSetKey == DataSetKey_Inventur)
                        {
                            // For any other key, KeyColAddText stays null.
                            KeyColAddText = "{0} filtern";
                        }

                        ObjectsWithFilterDropDownX.Add(new FilteredDataSetManager.FilterableObjectInfo(DataSetKey,
                            KeyColAddText, MA, StructTable));
                    }

                    TablesForChangeServiceX.Add(StructTable);
                }
            }

            TablesForChangeService = TablesForChangeServiceX.ToArray();
            ObjectsWithFilterDropDown = ObjectsWithFilterDropDownX.ToArray();
        }

         protected override bool UpdateDataSet(string DataSetKey, RefreshType RefreshType)
        {
            if ("DataSet braucht Db-Update" != DataSetKey)
                return true;
            
            return base.UpdateDataSet(DataSetKey, RefreshType);
        }
		#region OkDGV
		/// <summary>
		/// Needs the Edit right, and clicks on the header row (RowIndex -1) are ignored; otherwise
		/// the edit command runs as the Edit button would.
		/// </summary>
		private void DGVMainInventurliste_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (OfficeKit.UserAccessRights.HasUserRight(StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Edit) == true)
			{
				if (e.RowIndex == -1)
					return;

				CmdEdit.PerformExecute();
			}
		}
		#endregion
		/// <summary>
		/// Does nothing while a modal plugin is open. A context-menu item supplies the CallType in
		/// its Tag, CmdNew means NewWithSettings, any other OKCommand means Edit, and other senders
		/// keep NewWithSettings. Example for Edit: the creation ID is
		/// "KIT.InventurlisteDiskret.Bearbeiten+Normal". Any CallType other than the three handled
		/// returns without opening anything, and the work runs through CallWithoutConcurrentCalls.
		/// </summary>
		protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
		{
			if (ModalPluginOpened == false)
			{
				Action DoWork = delegate ()
				{
					string uID = string.Empty;
					CallMode OpenMode = CallMode.Edit_NoResult;
					CallType CallType = CallType.NewWithSettings;
					string DruckartOderBezeichnung = PrintCategory_Normal;

					if (sender is KryptonContextMenuItem)
						CallType = (CallType)((KryptonContextMenuItem)sender).Tag;
					else if (sender is OKCommand)
					{
						if (sender == CmdNew)
							CallType = CallType.NewWithSettings;
						else
							CallType = CallType.Edit;
					}

					switch (CallType)
					{
						case CallType.NewWithSettings:
							uID = string.Format(CreationIdFormat, CompanyID_PluginID_Inventurliste, "NeuVonTemplate", "+", DruckartOderBezeichnung);
							OpenMode = CallMode.TemplateNew_NoResult;
							break;

						case CallType.NewAsCopy:
							uID = string.Format(CreationIdFormat, CompanyID_PluginID_Inventurliste, "NeuAlsKopie", "+", DruckartOderBezeichnung);
							OpenMode = CallMode.FromExistingNew_NoResult;
							break;

						case CallType.Edit:
							uID = string.Format(CreationIdFormat, CompanyID_PluginID_Inventurliste, "Bearbeiten", "+", DruckartOderBezeichnung);
							OpenMode = CallMode.Edit_NoResult;
							break;

						default:
							return;
					}

					NewEdit<TInventur>(DGVMainInventurliste, FieldName_InventurID, uID, OpenMode, true);
				};

				CallWithoutConcurrentCalls(DoWork);
			}
		}
		#region MAIN
		/// <summary>
		/// Pressing Delete in the grid runs the same delete path with a null sender and null args.
		/// </summary>
		private void DGVMainInventurliste_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				CmdDelete_Execute(null, null);
			}
		}
		/// <summary>
		/// Runs only when the grid has rows, the user holds the Create right and ConfirmDeletion
		/// returns true. InsideDbUpdate names the key while the rows are deleted under
		/// InsideDbUpdateLock. The finally block resumes painting and clears that marker even if
		/// DeleteRows throws, and resets the bindings when no rows remain. The selection is cleared
		/// only when the deletion succeeded.
		/// </summary>
		protected override void CmdDelete_Execute(Object sender, EventArgs e)
		{
			if ((DGVMainInventurliste.DataSource.DataAvailable() == true) && (OfficeKit.UserAccessRights.HasUserRight(StandardScopes.Buchhaltung, OfficeKit.UserAccessRights.Right.Create) == true))
			{
                if (ConfirmDeletion(DGVMainInventurliste, false) == true)
                {
                    lock (InsideDbUpdateLock)
                    {
                        InsideDbUpdate = DataSetKey_Inventur;
                        DGVMainInventurliste.SuspendPaint();

                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;
                            bool result = TInventur.DeleteRows(DataSetKeyToLoaderHelper[DataSetKey_Inventur] as IDataBaseManager, GetDataRowsToProceed(DGVMainInventurliste, false), false);

                            if (result)
                                DGVMainInventurliste.ClearSelection();

                            Cursor.Current = Cursors.Default;

                            InformDeletionResult(result);
                        }
                        finally
                        {
                            DGVMainInventurliste.ResumePaint(true);
                            InsideDbUpdate = null;

                            if (DGVMainInventurliste.DataSource.DataAvailable() == false)
                            {
                                DGVMainInventurliste.DataSource.ResetBindings(true);
                            }
                        }
                    }
                }
			}
		}
		#endregion

		#region Print Aufträge
		#region PrintRegion

		/// <summary>
		/// Returns false only when the grid is empty, and true otherwise, including when a modal
		/// plugin blocks printing. A menu item's Tag picks the output, which defaults to the
		/// printer list; PDF and Excel map to their targets, and any other context throws. Example:
		/// with CompanyId "KIT" and PluginId "InventurlistenVerwaltung", the module name is
		/// "KIT.InventurlistenVerwaltung.Normal".
		/// </summary>
		private bool Prepare_PrintJob(Object sender, EventArgs e)
		{
			if (ModalPluginOpened == false)
			{
				if (DGVMainInventurliste.DataSource.DataAvailable() == false)
					return false;     // Sonst gibt es einen Fehler 

				var PrintContext = CallType_PrintSend.Print_Main_List;

				if (sender is KryptonContextMenuItem)
					PrintContext = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

				string PluginName = PrintCategory_Normal;
				string PrivateFolder = PrintDisplay_Normal;

				string GlobalPrintPluginModulName = string.Format("{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, PluginName);
				PrintJob.Targets Target = PrintJob.Targets.None;

				switch (PrintContext)
				{
					case CallType_PrintSend.Print_Main_List:
						Target = PrintJob.Targets.Printer;
						break;
					case CallType_PrintSend.Print_Main_ListAsPDF:
						Target = PrintJob.Targets.PDF;
						break;
					case CallType_PrintSend.Print_Main_ListAsEXCEL:
						Target = PrintJob.Targets.Excel;
						break;
					default:
						throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
				}

				if (Target != PrintJob.Targets.None)
				{
					// The field is written in the same locked block as the PrintList call, so the
					// value that HandlePrintJob reads belongs to this request.
					lock (PrintLock)
					{
						this.PrintContext = PrintContext;
						PrintList(GlobalPrintPluginModulName, PrivateFolder, Target,
							 PrintJob.Types.List, null);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The field is copied to a local once. Only the three list outputs are accepted and any
		/// other value throws; the selected-only preset is taken from the main grid's current
		/// state.
		/// </summary>
		protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
		{
			var MyPrintContext = PrintContext;

			#region Welche Zeilen wurden aus dem Grid vom User angeklickt.
			if (MyPrintContext == CallType_PrintSend.Print_Main_List ||
				 MyPrintContext == CallType_PrintSend.Print_Main_ListAsEXCEL ||
				 MyPrintContext == CallType_PrintSend.Print_Main_ListAsPDF)
			{
				PJ.AllowSelectAllOrSelected = true;
			}
			else
			{
				throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
			}

			PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMainInventurliste);
			#endregion

			return base.HandlePrintJob(PA, PJ, performPrint);
		}

		/// <summary>
		/// The data printed is built from GetDataSet for "Inventurlisten", sorted and filtered to
		/// the rows that GetDataRowsToProceed returns. That call receives true when the job prints
		/// all rows rather than the selected ones.
		/// </summary>
		protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, DS.FastSerializableDataSet Data)
		{
			return base.PerformPrintJob(PA, PJ, GetSortedFilteredDataSet(GetDataSet(DataSetKey_Inventur), GetDataRowsToProceed(DGVMainInventurliste, !PJ.PrintSelectedOnly), false));
		}

		/// <summary>
		/// Context values outside the three distinct outputs keep the suffix "Print". Example for
		/// PDF: the creation ID is "KIT.InventurlisteDiskret.PrintAsPDF+Normal". When the remote
		/// call returns a key above 0, the detail data is refreshed and the row with that
		/// InventurID is selected again.
		/// </summary>
		private bool Print_Distinct(Object sender, EventArgs e)
		{
			if (ModalPluginOpened == false)
			{
				if (DGVMainInventurliste.DataSource.DataAvailable() == false)
					return false;     // Sonst gibt es einen Fehler beim Remoting

				// Verteiler-Drucken-Variante.
				// Unterschied zum parametriesiertem Ausdruck ist, daß die Daten wie im Grid angezeigt BEREITS vom Multi-Print-Script für das Plugin
				// aufbereitet wurden. Da gibt es kein vielfltiges Aufbereiten mehr.
				var PrintContext = CallType_PrintSend.Print_Main_Distinct;

				if (sender is KryptonContextMenuItem)
					PrintContext = (CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

				string Suffix = "Print";

				switch (PrintContext)
				{
					case CallType_PrintSend.Print_Main_Distinct:
						Suffix = "Print";
						break;
					case CallType_PrintSend.Print_Main_DistinctAsPDF:
						Suffix = "PrintAsPDF";
						break;
					case CallType_PrintSend.Print_Main_DistinctAsEXCEL:
						Suffix = "PrintAsEXCEL";
						break;
				}

                DataTableInBindingSourceTools.CurrentRowSelector SR = null;
				string cid = string.Empty;
				int uidAuftrag = -1;

				SR = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMainInventurliste, Col_ColumnName_InventurID);
				cid = string.Format(CreationIdFormat, CompanyID_PluginID_Inventurliste, Suffix, "+", PrintCategory_Normal);

				uidAuftrag = CmdNewEditRemote_FromGrid<TInventur>(DGVMainInventurliste, cid, CallMode.Remoting_NoResult, SR);

				if (uidAuftrag > 0)
				{
					UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.Always, string.Empty);

					SR.SelectCurrentRowByKey(uidAuftrag);
				}
			}
			return true;
		}

		private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
		{
			CreateCMI_MasterPrint();
		}

		#endregion PrintRegion

		#region "Print-Button"
		/// <summary>
		/// The result of Prepare_PrintJob is not used here; an empty grid simply prints nothing.
		/// </summary>
		protected override void CmdPrint_Execute(object sender, EventArgs e)
		{
			Prepare_PrintJob(sender, e);

		}
		#endregion "Print-Button"

		/// <summary>
		/// Sets MainCall before the distributor print, so the flag is true while Print_Distinct
		/// runs.
		/// </summary>
		private void PrintMasterDistinct(object sender, EventArgs e)
		{
			MainCall = true;
			Print_Distinct(sender, e);
		}

		#endregion

        #region IsLocked
		/// <summary>
		/// The grid runs in VirtualMode, so the SperrungPic image is supplied here per row. A
		/// DateTime in Sperrdatum shows Lock_16, and DBNull or any other value shows Unlock_16. If
		/// reading the cell throws, e.Value is left unchanged.
		/// </summary>
		private void DGVMainInventurliste_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
				return;

			if (DGVMainInventurliste.Columns[e.ColumnIndex] == SperrungPic)
			{
				DataRow DR = DGVMainInventurliste.DataSource.GetDataRow(e.RowIndex);
				DataTable DT = DR.Table;
	            
				try
				{
					object r = DR[Col_Sperrdatum];

					if (r is DateTime)
                        e.Value = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Lock_16;
                    else
                        e.Value = global::IxvoTia.Wo5.Buchhaltung.Properties.Resources.Unlock_16;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Example: a Sperrdatum on 3 March of some year shows "Das Kassenbuch wurde am 03.03.…
		/// gesperrt." in a German culture; a value that is not a DateTime sets the tooltip to null.
		/// </summary>
		private void DGVMainInventurliste_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (e.ColumnIndex == -1 || e.RowIndex == -1)
				return;

			if (DGVMainInventurliste.Columns[e.ColumnIndex] == SperrungPic)
			{
                DataRow DR = DGVMainInventurliste.DataSource.GetDataRow(e.RowIndex);
				object result = null;
				DataTable DT = DR.Table;

				try
				{
					result = DR[Col_Sperrdatum];

					if (result is DateTime)
						e.ToolTipText = "Das Kassenbuch wurde am " + ((DateTime)result).ToShortDateString() + " gesperrt.";
					else
						e.ToolTipText = null;
				}
				catch
				{
				}
			}
		}
		#endregion IsLocked
		
		#region "OnClose"
		/// <summary>
		/// PCS is disposed and set to null before the base dispose, and only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (PCS != null)
				{
					PCS.Dispose();
				}
				PCS = null;
			}

			base.Dispose(disposing);
		}
		#endregion "OnClose"

		#region "InitializeComponent()"
		/// <summary>
		/// Puts the main grid in Panel1 and the detail navigator, holding the single detail page
		/// and its grid, in Panel2. The main grid runs in VirtualMode with the cell-value and
		/// tooltip handlers for SperrungPic. OkButtonSortSplit is added as sort provider 0, and
		/// both preselect events are routed to one handler.
		/// </summary>
		private void InitializeComponent()
		{
			OKGrid.SortByColumnInfoProviderSetup SortByColumnInfoProviderSetup1 = new OKGrid.SortByColumnInfoProviderSetup();

			this.OkNavigatorDetail = new OKNavigator();
			this.PageDetailInventurlisteneinträge = new OKPage();
			this.DGVDetailInventurlisteneintraege = new OKGrid();
			this.DGVMainInventurliste = new OKGrid();
			this.SperrungPic = new System.Windows.Forms.DataGridViewImageColumn();
			((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).BeginInit();
			this.OkSplitContainerMasterDetail.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).BeginInit();
			this.OkSplitContainerMasterDetail.Panel2.SuspendLayout();
			this.OkSplitContainerMasterDetail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
			this.OkNavigatorContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
			this.OkHeaderGroupMain.Panel.SuspendLayout();
			this.OkHeaderGroupMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
			this.OkPanelButtonBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).BeginInit();
			this.OkNavigatorDetail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PageDetailInventurlisteneinträge)).BeginInit();
			this.PageDetailInventurlisteneinträge.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DGVDetailInventurlisteneintraege)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DGVMainInventurliste)).BeginInit();
			this.SuspendLayout();
			// 
			// OkSplitContainerMasterDetail
			// 
			this.OkSplitContainerMasterDetail.Location = new System.Drawing.Point(0, 56);
			// 
			// OkSplitContainerMasterDetail.Panel1
			// 
			this.OkSplitContainerMasterDetail.Panel1.Controls.Add(this.DGVMainInventurliste);
			// 
			// OkSplitContainerMasterDetail.Panel2
			// 
			this.OkSplitContainerMasterDetail.Panel2.Controls.Add(this.OkNavigatorDetail);
			this.OkSplitContainerMasterDetail.Size = new System.Drawing.Size(895, 587);
			this.OkSplitContainerMasterDetail.SplitterDistance = 201;
			// 
			// OkNavigatorContent
			// 
			this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
			this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
			this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
			this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
			this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
			this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
			this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
			// 
			// OkSearchBarMaster
			// 
			this.OkSearchBarMaster.CombinationColumns = new string[0];
			this.OkSearchBarMaster.Location = new System.Drawing.Point(0, 0);
			// 
			// OkPreselectBarMaster
			// 
			this.OkPreselectBarMaster.Location = new System.Drawing.Point(546, 0);
			this.OkPreselectBarMaster.PreselectChanged += new System.EventHandler(this.OkPreselectBarMaster_ApplyPreselect);
			this.OkPreselectBarMaster.ApplyPreselect += new IxvoTia.Wo5.GUITools.OKCombobox.EditButtonClickHandler(this.OkPreselectBarMaster_ApplyPreselect);
			// 
			// BorderSearchPreselectBottom
			// 
			this.BorderSearchPreselectBottom.Location = new System.Drawing.Point(0, 55);
			this.BorderSearchPreselectBottom.StateCommon.Color1 = System.Drawing.Color.Silver;
			this.BorderSearchPreselectBottom.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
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
			// OkNavigatorDetail
			// 
			this.OkNavigatorDetail.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
			this.OkNavigatorDetail.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.DockAutoHidden;
			this.OkNavigatorDetail.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
			this.OkNavigatorDetail.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
			this.OkNavigatorDetail.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Hide;
			this.OkNavigatorDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OkNavigatorDetail.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
			this.OkNavigatorDetail.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.ControlClient;
			this.OkNavigatorDetail.Location = new System.Drawing.Point(10, 0);
			this.OkNavigatorDetail.Name = "OkNavigatorDetail";
			this.OkNavigatorDetail.Pages.AddRange(new IxvoTia.OfficeKit.Krypton.Navigator.KryptonPage[] {
            this.PageDetailInventurlisteneinträge});
			this.OkNavigatorDetail.PageBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
			this.OkNavigatorDetail.Size = new System.Drawing.Size(875, 369);
			this.OkNavigatorDetail.TabIndex = 3;
			this.OkNavigatorDetail.Text = "okNavigator1";
			// 
			// PageDetailInventurlisteneinträge
			// 
			this.PageDetailInventurlisteneinträge.Controls.Add(this.DGVDetailInventurlisteneintraege);
			this.PageDetailInventurlisteneinträge.MinimumSize = new System.Drawing.Size(50, 50);
			this.PageDetailInventurlisteneinträge.Name = "PageDetailInventurlisteneinträge";
			this.PageDetailInventurlisteneinträge.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
			this.PageDetailInventurlisteneinträge.Size = new System.Drawing.Size(873, 343);
			this.PageDetailInventurlisteneinträge.Text = "Inventurlisteneinträge";
			this.PageDetailInventurlisteneinträge.TextDescription = "";
			this.PageDetailInventurlisteneinträge.TextTitle = "";
			this.PageDetailInventurlisteneinträge.ToolTipTitle = "Page ToolTip";
			this.PageDetailInventurlisteneinträge.UniqueName = "42EEE3C54292461542EEE3C542924615";
			this.PageDetailInventurlisteneinträge.Visible = false;
			// 
			// DGVDetailInventurlisteneintraege
			// 
			this.DGVDetailInventurlisteneintraege.AllowUserToAddRows = false;
			this.DGVDetailInventurlisteneintraege.AllowUserToOrderColumns = true;
			this.DGVDetailInventurlisteneintraege.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGVDetailInventurlisteneintraege.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DGVDetailInventurlisteneintraege.DrawInfoNoData = false;
			this.DGVDetailInventurlisteneintraege.Location = new System.Drawing.Point(0, 15);
			this.DGVDetailInventurlisteneintraege.Name = "DGVDetailInventurlisteneintraege";
			this.DGVDetailInventurlisteneintraege.NonSortableMode = false;
			this.DGVDetailInventurlisteneintraege.RowHeadersWidth = 20;
			this.DGVDetailInventurlisteneintraege.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.DGVDetailInventurlisteneintraege.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGVDetailInventurlisteneintraege.Size = new System.Drawing.Size(873, 328);
			this.DGVDetailInventurlisteneintraege.TabIndex = 7;
			// 
			// DGVMainInventurliste
			// 
			this.DGVMainInventurliste.AllowUserToAddRows = false;
			this.DGVMainInventurliste.AllowUserToOrderColumns = true;
			this.DGVMainInventurliste.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGVMainInventurliste.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SperrungPic});
			this.DGVMainInventurliste.DrawInfoNoData = false;
			this.DGVMainInventurliste.Location = new System.Drawing.Point(35, 23);
			this.DGVMainInventurliste.Name = "DGVMainInventurliste";
			this.DGVMainInventurliste.NonSortableMode = false;
			this.DGVMainInventurliste.RowHeadersWidth = 20;
			this.DGVMainInventurliste.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.DGVMainInventurliste.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGVMainInventurliste.Size = new System.Drawing.Size(269, 72);
			SortByColumnInfoProviderSetup1.Provider = this.OkButtonSortSplit;
			this.DGVMainInventurliste.SortInfoProviders.Add(SortByColumnInfoProviderSetup1);
			this.DGVMainInventurliste.TabIndex = 6;
			this.DGVMainInventurliste.VirtualMode = true;
			this.DGVMainInventurliste.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.DGVMainInventurliste_CellValueNeeded);
			this.DGVMainInventurliste.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.DGVMainInventurliste_CellToolTipTextNeeded);
			// 
			// SperrungPic
			// 
			this.SperrungPic.HeaderText = "SperrPic";
			this.SperrungPic.Image = Properties.Resources._1x1;
			this.SperrungPic.Name = "SperrungPic";
			this.SperrungPic.ReadOnly = true;
			this.SperrungPic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// InventurlistenVerwaltung
			// 
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "InventurlistenVerwaltung";
			this.ShowOkNavigatorContent = false;
			this.ShowOkSearchBarMaster = false;
			this.Text = "office freund  -  Mandant: ";
			((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel1)).EndInit();
			this.OkSplitContainerMasterDetail.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail.Panel2)).EndInit();
			this.OkSplitContainerMasterDetail.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OkSplitContainerMasterDetail)).EndInit();
			this.OkSplitContainerMasterDetail.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
			this.OkNavigatorContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
			this.OkHeaderGroupMain.Panel.ResumeLayout(false);
			this.OkHeaderGroupMain.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
			this.OkHeaderGroupMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
			this.OkPanelButtonBar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.OkNavigatorDetail)).EndInit();
			this.OkNavigatorDetail.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PageDetailInventurlisteneinträge)).EndInit();
			this.PageDetailInventurlisteneinträge.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DGVDetailInventurlisteneintraege)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DGVMainInventurliste)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region VarBinder
		// From DataBase
		static readonly string TableName_Inventur = new TInventur().Name;
		/// <summary>
		/// Primary-key column name of TInventur, used by the row selector in Print_Distinct to find
		/// a row again by its key.
		/// </summary>
		static readonly string Col_ColumnName_InventurID = new TInventur().PrimaryKey;

		// Preselections
		static readonly FULLYQUALIFIEDFIELD<DateTime> DateInventur = new FULLYQUALIFIEDFIELD<DateTime>(TableName_Inventur, string.Format("[{0}]", FieldName_TouchDate));
		/// <summary>
		/// The three date conditions on TouchDate cover this year (&gt;= ThisYear), last year
		/// (&gt;= LastYear and &lt; ThisYear) and earlier (&lt; LastYear). As long as LastYear lies
		/// before ThisYear, no row matches two of them.
		/// </summary>
		static readonly SqlConditionObject<bool> ThisYearInventur = new MOREOREQUAL<DateTime>(DateInventur, DTI.ThisYear);
		static readonly SqlConditionObject<bool> LastYearKorrespondenz = new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[]
		{
			new MOREOREQUAL<DateTime>(DateInventur, DTI.LastYear),
			new LESS<DateTime>(DateInventur, DTI.ThisYear)
		}));
		static readonly SqlConditionObject<bool> BeforeLastYearInventur = new LESS<DateTime>(DateInventur, DTI.LastYear);
		static readonly FULLYQUALIFIEDFIELD<int> ZaehlerInventur = new FULLYQUALIFIEDFIELD<int>(TableName_Inventur, FieldName_InventurID);
		/// <summary>
		/// Compares InventurID with the literal -1 and backs the "Keine Inventurlisten"
		/// preselection.
		/// </summary>
		static readonly SqlConditionObject<bool> NoInventur = new EQUAL<int>(ZaehlerInventur, new LITERAL<int>(-1));

		#endregion

		#region DataSet_Attributes
		// Global Config und Dbupdates
		private const string FieldName_InventurID = "InventurID";
		/// <summary>
		/// Column for the date preselections, inserted in brackets as "[TouchDate]".
		/// </summary>
		private const string FieldName_TouchDate = "TouchDate";

		/// <summary>
		/// The one data-set key this form handles; GetDataSetLoaderInfos throws for any other.
		/// </summary>
		private const string DataSetKey_Inventur = "Inventurlisten";
		private const string DataSet_InventurMain  = "TInventur";
		private const string PrimaryKey_Inventur = "InventurID";

		/// <summary>
		/// A relation name rather than a table name; DataSet_AttachServices finds the detail
		/// binding through it.
		/// </summary>
		private const string DataSet_InventurDetails = "TInventur_TInventurDetail";
		#endregion

		#region "Druckersteuerung"
		// ***********************************
		// Druckersteuerung
		private const string PageName_Inventurliste = "Inventurlisten";

		// 0 => CompanyID   - 3 Zeichen
		// 1 => PluginID    - Name des Plugins
		// 2 => Optional    - Mode die an das PlugIn übergeben wird (z.B. für den Print Modus: Print,PrintAsPDF, PrintAsEXCEL
		// 3 => Optional    - Druckerkonfiguration die an das PlugIn übergeben wird
		private const string CompanyID_PluginID_Inventurliste = "KIT.InventurlisteDiskret";

		/// <summary>
		/// Print category used both as the creation-ID suffix and as the last part of the print
		/// module name.
		/// </summary>
		private const string PrintCategory_Normal = "Normal";
		private const string PrintDisplay_Normal = "Inventurlisten";

		/// <summary>
		/// Rebuilt in GetDataSet on every load that returns data.
		/// </summary>
		OfficeKit.Shared.DataColumnParser.ColumnMappingDictionary Mapping;
		#endregion "Druckersteuerung"

		private System.ComponentModel.IContainer components;
		private IxvoTia.Wo5.GUITools.OKNavigator OkNavigatorDetail;
		private IxvoTia.Wo5.GUITools.OKPage PageDetailInventurlisteneinträge;
		private IxvoTia.Wo5.GUITools.OKGrid DGVDetailInventurlisteneintraege;
		private IxvoTia.Wo5.GUITools.OKGrid DGVMainInventurliste;
		private System.Windows.Forms.DataGridViewImageColumn SperrungPic;
	}
	#endregion InventurlistenVerwaltung
}
