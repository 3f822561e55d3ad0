/*
 * A Windows Forms base window that shows master grids with detail pages whose data loads on
 * demand, tied to a filtered data set manager and to memento state. Initialize runs its setup in a
 * fixed order inside a config access session: detail handler setup, pages, data set manager, base
 * initialization, hiding pages, choosing the start page and applying the default page memento.
 * Detail data is reloaded only when the key read from the current master row differs from the one
 * stored for that detail page, or when a refresh is forced. Data set bindings are kept per data
 * set key and per binding name. Delete stores its data set key in InsideDbUpdate while it runs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUIBase;
using SimmoTech.Utils.Data;


namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
	/// <summary>
	/// Dieses Formular wird verwendet um zwei im Master-Detail Verhältnis stehende Tabellen darzustellen
	/// </summary>
	/// <remarks>
	/// Vererbte Einstellungsdinge gehen vollständig verloren, da dieses Formular nicht von der standard Office-Kit
	/// FormBasis abgeleitet ist.
	/// 
	/// Felder innerhalb des Formularcodes können nicht reguläre Memento-Objekte enthalten -> d.h. sie kommen NICHT
	/// in der GetState und SetState Routine vor, sondern müssen extra geholt bzw. gesetzt werden.
	/// </remarks>
	public partial class Wo5MasterDetailFiltered : Wo5MasterDetailWindow, IMementoOwner
	{
		/// <summary>
		/// Built in CustomSettings from PluginColor and handed to the search bar, the preselect bar
		/// and filteredDataSetManager, so all of them share one palette.
		/// </summary>
		protected PluginColorStyle PCS;
		private OKNavigator DetailNavigator;
		private String mainPageName;
		private String lastDetailPageName;
		/// <summary>
		/// Refresh type used by the one-argument UpdateDataSet overload.
		/// </summary>
		private RefreshType ActualRefreshType;
		/// <summary>
		/// Data set key of the running delete, or null; Delete sets and clears it through
		/// callbacks, and IsInsideDbUpdate compares against it.
		/// </summary>
		protected String InsideDbUpdate;
		private Boolean IsHandlingPageChange;
		protected KryptonPage ActualPage;
		protected String ActualPageName;
		protected Boolean ResetConfigToDefault;
		private ManualResetEvent DataInitSync;
		private Boolean InitAbortRequestPending;
		private volatile ManualResetEvent _InsideRefreshDataSetMRE;
		// Refreshs, die während eines laufenden eintreffen, in der Reihenfolge ihres Eintreffens (RefreshDataSetImp).
		private readonly Queue<Action> _WartendeRefreshs = new Queue<Action>();
		private bool _WartenderRefreshAngestossen;
		private volatile Boolean IsFininshingInit;
		/// <summary>
		/// Static, so one dictionary is shared by every instance; it is created in the static
		/// constructor.
		/// </summary>
		private static Dictionary<String, Object> _PageMementoSyncLocks;
		private String _SettingsConfigPath;
		private Dictionary<String, ISession> DbSession4DataSetURL;

		/// <summary>
		/// Set, closed and nulled in Initialize's finally block, so once Initialize has ended this
		/// field is null.
		/// </summary>
		protected ManualResetEvent Wo5MasterDetailFiltered_Created = new ManualResetEvent(false);
		/// <summary>
		/// The three-argument InitOnDemandDetailDataHandler replaces this dictionary and
		/// DetailPages as whole objects, so these empty defaults remain only when that overload is
		/// not called.
		/// </summary>
		protected Dictionary<String, OKGrid> MasterPages = new Dictionary<String, OKGrid>();
		protected Dictionary<String, DetailPage> DetailPages = new Dictionary<String, DetailPage>();
		protected Object InsideDbUpdateLock = new Object();
		private List<PageInfo> _Pages = new List<PageInfo>();
		protected Boolean _BackgroundInit = true;
		private Dictionary<String, DataSetLoaderInfoDelegates> DataSetKey2DataSetLoaderInfoDelegate = new Dictionary<String, DataSetLoaderInfoDelegates>();
		private Dictionary<String, Object> DataSetKey2LoaderHelpers = new Dictionary<String, Object>();
		/// <summary>
		/// Nested by data set key, then by binding name; Add_DataSetBinding fills it and rejects a
		/// name that already exists under the same key.
		/// </summary>
		private Dictionary<String, Dictionary<String, BindingSourceToDataGridMapping>> DataSetKey2BindingSourceToDataGridMappings = new Dictionary<String, Dictionary<String, BindingSourceToDataGridMapping>>();
		private Dictionary<String, IComponent[]> PageToControls = new Dictionary<String, IComponent[]>();

		private IContainer components;
		private OKBindingSource SubBindingSource;
		private OKBindingSource MainBindingSource;
		private KryptonContextMenu FilterContextMenu;
		protected FilteredDataSetManager filteredDataSetManager;
		private OKBindingSource HistoryMainBindingSource;
		private OKBindingSource HistorySubBindingSource;
		protected OKCommand CmdSearch;
		private OKCommand CmdPageConfig;
		private OKCommand CmdResetConfig;
		private OKPage kryptonPage1;

		/// <summary>
		/// Runs once per type before first use, not once per window.
		/// </summary>
		static Wo5MasterDetailFiltered()
		{
			_PageMementoSyncLocks = new Dictionary<String, Object>();
			RegisterWithAssemblyInfo.Register();
		}

		public Wo5MasterDetailFiltered()
		{
			InitializeComponent();

			//Sicherstellen, dass der Handle erstellt ist
			if (!IsHandleCreated)
			{
				// Reading Handle forces the native window handle to be created; the value itself
				// is discarded.
				IntPtr dummyHandle = Handle;
			}
		}

		#region Overrides
		protected override void AfterLastAktionenItem()
		{
			base.AfterLastAktionenItem();

			// The search entry is always added; the refresh entry with F5 follows only when the
			// preselect bar's edit button is visible.
			AktionenMenu.DropDownItems.Add(CreateMenuItem(CmdSearch, "Aktionen"));
			if (OkPreselectBarMaster.OkComboBoxPreselect.EditButton.Visible)
			{
				AktionenMenu.DropDownItems.Add(CreateMenuSeparator("RefreshSep"));
				// F5 and this item both go to tsItem_Click, which reinitializes the filtered data
				// set manager as a whole.
				System.Windows.Forms.ToolStripMenuItem tsItem = new System.Windows.Forms.ToolStripMenuItem("Daten sofort aktualisieren", OkPreselectBarMaster.imgList.Images[0], new System.EventHandler(tsItem_Click));
                tsItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
                AktionenMenu.DropDownItems.Add(tsItem);
			}

			AktionenMenu.DropDownItems.Add(CreateMenuSeparator("DefaultSep"));
			// The reset entry is added in every case and runs CmdResetConfig_Execute.
			var tsIt = new System.Windows.Forms.ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null,
			                                                                         new System.EventHandler(
			                                                                         	CmdResetConfig_Execute));
			AktionenMenu.DropDownItems.Add(tsIt);
		}

		private void tsItem_Click(object sender, EventArgs e)
		{
			InitFilteredDataSetManager();
		}

		protected override void CustomSettings()
		{
			base.CustomSettings();

			//Wir initialisieren die Palette Entsprechend der Plugin Vorgabe
			PCS = new PluginColorStyle(PluginColor);
			BorderSearchPreselectBottom.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
			BorderSearchPreselectBottom.StateCommon.Back.Color1 = PCS.Mittel;

			IxvoTia.Wo5.GUITools.StyleHelper.ActiveStyleContentBase(OkNavigatorContent, PCS);

			OkSearchBarMaster.PCS = PCS;
			OkPreselectBarMaster.PCS = PCS;
			filteredDataSetManager.PCS = PCS;
		}

		protected override void Initialize()
		{
			try
			{
				using (new IxvoTia.OfficeKit.Memento.ConfigAccess.ConfigAccessSession())
				{
					//Daten ActualDetailPage Handler Routine vorbereiten (muss vor PM Init stattfinden)
					//Sonst kommt das Datenget NACH dem Masterdata
					InitOnDemandDetailDataHandler();

					//DetailPages vorbereiten
					InitPages();

					//Bevor wir die Default-Page laden initialisieren wir den DatasetManager
					InitFilteredDataSetManager();

					// base.Initialize comes after the handler, page and manager setup and before
					// HideAllPages, so the base sees a prepared manager.
					base.Initialize();

					//Zuerst verstecken wir alle Seiten
					HideAllPages();

					//Defaultpage initialisieren
					bool IsSearchNeeded = false;
					OkNavigatorContent.SelectedPage = GetFinishInitPage(ref IsSearchNeeded);
					// ActualPage comes from its own GetFinishInitPage call, separate from the one
					// that set SelectedPage, and IsSearchNeeded is passed by ref to both calls.
					ActualPage = GetFinishInitPage(ref IsSearchNeeded);
					// The name goes with the page: the loader infos of the first data ask for it (for example
					// PersonVerwaltung opened on EigeneDaten), and the selection above doesn't change it while
					// the pages are hidden.
					ActualPageName = ActualPage?.Name;
					//Dann fahren wir die RefreshData Prozedur
					if (!SetState(GetPageMemento(DbConfigLevel.DefaulValues)))
					{
						OkNavigatorContent.SelectedPage = GetFinishInitPage(ref IsSearchNeeded);
					}

					// Focus goes to the search bar; if Select or Focus throws, the navigator
					// content gets focus instead.
					if (IsSearchNeeded)
					{
						try
						{
							OkSearchBarMaster.Select();
							OkSearchBarMaster.Focus();
						}
						catch
						{
							OkNavigatorContent.Focus();
						}
					}
				}
			}
			finally
			{
				// If any error occurs we should signal it. Otherwise we are waiting for nothing.
				Wo5MasterDetailFiltered_Created.Set();
				// Close comes right after Set; any thread that wants to wait must already hold its
				// own reference to the event.
				Wo5MasterDetailFiltered_Created.Close();
				Wo5MasterDetailFiltered_Created = null;
			}
		}

		/// <summary>
		/// Wird aufgerufen wenn das Fenster aktiviert wird (Focus)
		/// </summary>
		/// <param name="e">Event Parameter</param>
		protected override void OnActivated(EventArgs e)
		{
			// Activation fills Text only when it is empty, while OnVisibleChanged overwrites it
			// every time the form becomes visible.
			if (String.IsNullOrEmpty(Text)) Text = MainTitle;

			base.OnActivated(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (!Visible) return;
			Text = MainTitle;
		}
		#endregion

		private void CmdSearch_Execute(object sender, EventArgs e)
		{
			OkSearchBarMaster.Select();
			// Select is always called; Focus only when the bar can take focus.
			if (OkSearchBarMaster.CanFocus) OkSearchBarMaster.Focus();
		}

		/// <summary>
		/// These factories are virtual so a subclass can hand out derived memento types to the
		/// state code.
		/// </summary>
		protected virtual MasterDetailMemento GetNewMasterDetailMemento()
		{
			return new MasterDetailMemento();
		}

		protected virtual PageMemento GetNewPageMemento()
		{
			return new PageMemento();
		}

		protected virtual FilteredTableOnPageMemento GetNewFilteredTableOnPageMemento()
		{
			return new FilteredTableOnPageMemento();
		}

		/// <summary>
		/// A new binding source is made on each call; binding, change events and painting are
		/// suspended while the data source is swapped and resumed in the finally block even if an
		/// assignment throws. ResetBindings with true then signals a metadata change, and
		/// SetLastState puts back the grid's last stored layout.
		/// </summary>
		protected void AttachDataToDetailGrid(DataTable dataTable, OKGrid okDetailGrid)
		{
			OKBindingSource detailBindingSource = new OKBindingSource();

			try
			{
				okDetailGrid.SuspendPaint();

				detailBindingSource.SuspendBinding();
				detailBindingSource.SuspendListChangedEvents();

				try
				{
					detailBindingSource.DataSource = dataTable;
					okDetailGrid.DataSource = detailBindingSource;
				}
				finally
				{
					detailBindingSource.ResumeListChangedEvents();
					detailBindingSource.ResumeBinding();

					okDetailGrid.ResumePaint();
				}

				detailBindingSource.ResetBindings(true);
				okDetailGrid.SetLastState();
			}
			finally
			{
			}
		}

		protected void AttachDataToDetailGrid(SimmoTech.Utils.Data.FastSerializableDataSet dataSet, string dataMember, OKGrid okDetailGrid)
		{
			OKBindingSource detailBindingSource = new OKBindingSource();

			// The grid's state is taken before rebinding, and only when the grid is already bound
			// to data; otherwise the last stored state is applied afterwards.
			IMemento state = okDetailGrid.DataSource.DataSource != null ? okDetailGrid.GetState() : null;

			try
			{
				okDetailGrid.SuspendPaint();

				detailBindingSource.SuspendBinding();
				detailBindingSource.SuspendListChangedEvents();

				try
				{
					// DataMember is set before DataSource, so the member is in place when the
					// source is assigned.
					detailBindingSource.DataMember = dataMember;
					detailBindingSource.DataSource = dataSet;
					okDetailGrid.DataSource = detailBindingSource;
				}
				finally
				{
					detailBindingSource.ResumeListChangedEvents();
					detailBindingSource.ResumeBinding();

					okDetailGrid.ResumePaint();
				}

				detailBindingSource.ResetBindings(true);
				if (state != null)
					okDetailGrid.SetState(state);
				else
					okDetailGrid.SetLastState();
			}
			finally
			{
			}
		}

		/// <summary>
		/// Reached through the callback handed to GetDataSetOnDemand; it unbinds only a mapping
		/// that is attached to the GUI.
		/// </summary>
		private void UnbindFromGUI(String DataSetKey, String TableName)
		{
			BindingSourceToDataGridMapping binding = GetBinding(DataSetKey, TableName);
			if (binding.IsAttachedToGUI)
				 binding.UndindFromGUI();
		}

		/// <summary>
		/// Unlike the other overloads this one keeps the grid's existing binding source and a local
		/// data set per key from GetDataSetOnDemand. Incoming rows are copied into that local set
		/// by ReplaceDataInDataSet, so a binding that already points at it sees the new data
		/// without being rebound.
		/// </summary>
		protected void AttachDataToDetailGrid(SimmoTech.Utils.Data.FastSerializableDataSet dataSet, string dataMember, OKGrid okDetailGrid, String DataSetKey)
		{
			SimmoTech.Utils.Data.FastSerializableDataSet localDataSet = GetDataSetOnDemand(DataSetKey, () => UnbindFromGUI(DataSetKey, dataMember));

			OKBindingSource detailBindingSource = okDetailGrid.DataSource;

			DataSetHelpers.ReplaceDataInDataSet(localDataSet, dataSet);

			//Neu-Binden nur machen wenn das aktuelle DataSet sich geändert hat
			if (localDataSet != detailBindingSource.DataSource)
			{
				okDetailGrid.SuspendPaint();

				detailBindingSource.SuspendBinding();
				detailBindingSource.SuspendListChangedEvents();

				try
				{
					detailBindingSource.DataMember = dataMember;
					detailBindingSource.DataSource = localDataSet;
					okDetailGrid.DataSource = detailBindingSource;
				}
				finally
				{
					detailBindingSource.ResumeListChangedEvents();
					detailBindingSource.ResumeBinding();

					okDetailGrid.ResumePaint();
				}

				detailBindingSource.ResetBindings(true);
			}
		}

		/// <summary>
		/// Only records the master page name; no detail data is loaded here.
		/// </summary>
		protected void UpdateOnDemandDetailDataHandler(String masterPageName)
		{
			MainPageName = masterPageName;
		}

		/// <summary>
		/// The trigger picks the detail page: ActualMasterPage switches MainPageName to pageName
		/// and takes the detail navigator's selected page, CurrentItemChanged keeps the master page
		/// and also takes the navigator's page, and ActualDetailPage uses pageName as given.
		/// Example: stored ID 17 and current master row ID 17 with IfNeeded gives no reload, Always
		/// reloads, and after ForceNextDetailPageRefresh the stored -2 differs, so it reloads.
		/// </summary>
		protected void UpdateOnDemandDetailDataHandler(TriggerTyp triggerTyp, RefreshData refreshData, String pageName)
		{
			String newActualDetailPage = pageName;
			switch (triggerTyp)
			{
				case TriggerTyp.ActualMasterPage:
					 MainPageName = pageName;
					 newActualDetailPage = GetDetailPageName(DetailNavigator);
					 break;
				case TriggerTyp.CurrentItemChanged:
					 newActualDetailPage = GetDetailPageName(DetailNavigator);
					 break;
				case TriggerTyp.ActualDetailPage:
					 break;
			}

			if (DetailPages.ContainsKey(newActualDetailPage))
			{
				// Here is the first time were we need the Master's Active Grid
				OKGrid dGV = GetActualDataGridView();

				// For an unknown page this is -1, the same value DetermineAttachInformations
				// returns when no master row is current.
				Int32 lastID = GetLastParentKeyID(newActualDetailPage);
				DataRowView drv;
				Int32 ID;
				String parentKey = GetParentKey(newActualDetailPage);

				// A detail page without a parent key is never reloaded by this handler.
				if (parentKey.Length > 0)
				{
					DetermineAttachInformations(dGV, parentKey, out drv, out ID);

					if ((lastID != ID) || (refreshData == RefreshData.Always))
					{
						// The new ID is stored before the reload starts.
						SetLastParentKeyID(newActualDetailPage, parentKey, ID);
						RefreshOnDemandDetailData(newActualDetailPage, drv, ID, refreshData);
					}
				}
			}
		}

		protected void UpdateOnDemandDetailDataHandler(Object sender, EventArgs e)
		{
			// Has an event handler signature so it can be attached to events; the empty page name
			// is replaced by the navigator's page because of the CurrentItemChanged trigger.
			UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.IfNeeded, String.Empty);
		}

		/// <summary>
		/// Empty hook that Initialize calls before the other setup steps; an override can pass its
		/// pages to the three-argument overload here.
		/// </summary>
		protected virtual void InitOnDemandDetailDataHandler()
		{
		}

		protected void InitOnDemandDetailDataHandler(Dictionary<String, OKGrid> masterPages, Dictionary<String, DetailPage> detailPages, OKNavigator detailNavigator)
		{
			MasterPages = masterPages;
			DetailPages = detailPages;
			DetailNavigator = detailNavigator;
		}

		/// <summary>
		/// Empty hook called with the master row view and ID once a detail page needs new data;
		/// subclasses do the actual loading.
		/// </summary>
		protected virtual void RefreshOnDemandDetailData(String detailPageName, DataRowView dataRowView, Int32 masterID,
		                                                 RefreshData refreshData)
		{
		}

		/// <summary>
		/// Results start at null and -1. The ID is read from the parentKey column of the current
		/// row only when the list has rows and a valid position, and any failure there is rethrown
		/// with a fixed message. The row view is returned only for an ID above zero: a current row
		/// with key 42 gives 42 and its row view, an empty list gives -1 and null, and a row with
		/// key 0 gives 0 and null.
		/// </summary>
		protected void DetermineAttachInformations(OKGrid dGV, String parentKey, out DataRowView drv, out Int32 ID)
		{
			drv = null;
			ID = -1;

			if (dGV.DataSource != null)
			{
				if ((dGV.DataSource.Count > 0) && (dGV.DataSource.Position >= 0))
				{
					try
					{
						ID = (Int32) ((DataRowView) dGV.DataSource.Current).Row[parentKey];
					}
					catch (Exception)
					{
						//Throw suppresst Debug Einstieg
						throw new Exception("CurrentRow Index der BindingSource außerhalb der möglichen DataGridView Rows.");
					}
				}

				if (ID > 0) drv = (DataRowView) dGV.DataSource.Current;
			}
		}

		private OKGrid GetActualDataGridView()
		{
			OKGrid dGV = null;
			// Null when MainPageName is not registered as a master page.
			if (MasterPages.ContainsKey(MainPageName)) dGV = MasterPages[MainPageName];
			return dGV;
		}

		private String GetParentKey(String detailPageName)
		{
			try
			{
				// Empty string when the page is unknown, and an empty key stops any reload in
				// UpdateOnDemandDetailDataHandler.
				if (DetailPages.ContainsKey(detailPageName)) return DetailPages[detailPageName].ParentKey;
				return String.Empty;
			}
			catch (KeyNotFoundException)
			{
				return String.Empty;
			}
		}

		protected void ForceNextDetailPageRefresh(String detailPageName)
		{
			DetailPage detailPage;
			// -2 can never match an ID read from a row (those are -1 or above), so the next update
			// reloads this page even if the master row has not changed.
			// DetailPage is a struct: the changed copy goes back into the dictionary.
			if (DetailPages.TryGetValue(detailPageName, out detailPage))
			{
				detailPage.LastParentKeyID = -2;
				DetailPages[detailPageName] = detailPage;
			}
		}

		private void SetLastParentKeyID(String detailPageName, String parentKey, Int32 parentKeyID)
		{
			try
			{
				if (DetailPages.ContainsKey(detailPageName))
				{
					// The whole entry is replaced with a new DetailPage built from key and ID;
					// pages that were never registered are not added.
					DetailPage dp = new DetailPage(parentKey, parentKeyID);
					DetailPages[detailPageName] = dp;
				}
			}
			catch (KeyNotFoundException)
			{
			}
		}

		private Int32 GetLastParentKeyID(String detailPageName)
		{
			try
			{
				if (DetailPages.ContainsKey(detailPageName)) return DetailPages[detailPageName].LastParentKeyID;
				return -1;
			}
			catch (KeyNotFoundException)
			{
				return -1;
			}
		}

		private String GetDetailPageName(OKNavigator nav)
		{
			// Empty string when there is no navigator or no page selected.
			if (nav == null) return String.Empty;
			if (nav.SelectedPage == null) return String.Empty;
			return nav.SelectedPage.Name;
		}

		public String MainPageName
		{
			get { return mainPageName; }
			set { mainPageName = value; }
		}

		public String LastDetailPageName
		{
			get { return lastDetailPageName; }
			set { lastDetailPageName = value; }
		}

		protected Boolean UpdateDataSet(String DataSetKey)
		{
			// Uses the refresh type kept in ActualRefreshType.
			return UpdateDataSet(DataSetKey, ActualRefreshType);
		}

		protected virtual Boolean UpdateDataSet(String DataSetKey, RefreshType RefreshType)
		{
			// The data set comes from GetDataSet and goes with the key to UpdateDataSetWithLoader,
			// whose result is returned unchanged.
			FastSerializableDataSet dataSet = GetDataSet(DataSetKey);
			return UpdateDataSetWithLoader(DataSetKey, dataSet, RefreshType);
		}

		protected Boolean IsInsideDbUpdate(String DataSetKey)
		{
			// True only while InsideDbUpdate holds exactly this key; for the null key it is also
			// true when no update is marked.
			return InsideDbUpdate == DataSetKey;
		}

		protected BindingSourceToDataGridMapping Add_DataSetBinding(String DataSetKey, String Name, DataGridView DataGrid)
		{
			return Add_DataSetBinding(DataSetKey, Name, null, DataGrid);
		}

#pragma warning disable 1572

		/// <param name="RelationParent">RelationParent Binding muss für das gleiche DataSetKey erfolgen!</param>
		/// <exception cref="ArgumentException">Wenn das RelationParent Binding auf einem anderen DataSet als das DataSet für das gebunden werden soll erstellt wird.</exception>
		protected BindingSourceToDataGridMapping Add_DataSetBinding(String DataSetKey, String Name, BindingSourceToDataGridMapping RelationParent, DataGridView DataGrid)
#pragma warning restore 1572
		{
			// A relation parent must belong to the same data set key, otherwise ArgumentException.
			if (RelationParent != null)
			{
				if( (DataSetKey != RelationParent.DataSetKey))
				{
					throw new ArgumentException("Der DataSetKey des RelationParent muss mit dem gegebenen DataSetKey übereinstimmen!");
				}
			}
				
			Dictionary<string, BindingSourceToDataGridMapping> dict;
			BindingSourceToDataGridMapping mapping;
			// The first binding for a key also creates that key's inner dictionary; every new
			// mapping gets its own new OKBindingSource.
			if(!DataSetKey2BindingSourceToDataGridMappings.TryGetValue(DataSetKey, out dict))
			{
				dict = new Dictionary<string, BindingSourceToDataGridMapping>();
				DataSetKey2BindingSourceToDataGridMappings.Add(DataSetKey, dict);

				mapping = new BindingSourceToDataGridMapping(DataSetKey, DataGrid, new OKBindingSource(), Name, RelationParent);

				dict[Name] = mapping;
				// returning here blocks SonarQube avoid throw problem
				return mapping;
			}
			else
			{
				 if( ! dict.TryGetValue(Name, out mapping))
				{
					mapping = new BindingSourceToDataGridMapping(DataSetKey, DataGrid, new OKBindingSource(), Name, RelationParent);

					dict[Name] = mapping;
					// returning here blocks SonarQube avoid throw problem
					return mapping;
				}
				else
				{
					// The same name under the same key is rejected; the same name under a
					// different key is allowed.
					throw new InvalidOperationException(
						string.Format("Ein DataSetBinding für {1}.{2} existiert bereits!", Environment.NewLine, DataSetKey, Name));
				}
			}
		}

		protected void SelectCurrentRow(OKGrid dGV, Object primaryKey, String primaryKeyColumnName)
		{
			// Row selection by key is left to CurrentRowSelector for this grid and key column.
			new IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools.CurrentRowSelector(dGV, primaryKeyColumnName)
				.SelectCurrentRowByKey(primaryKey);
		}

		protected Boolean CallWithoutConcurrentCalls(Action call)
		{
			// Guard against nested calls: if a call is running, the new one is skipped and false
			// returned; the flag is a plain field with no lock and is cleared in finally even when
			// the call throws. Example: an action that calls back into this method gets false for
			// the inner call.
			if (_callInProgress) return false;
			_callInProgress = true;
			try {
				call();
				return true;
			} finally {
				_callInProgress = false;
			}
		}

		private Boolean _callInProgress;

		protected void NewEdit<TableType>(OKGrid DGV, String primaryKeyColumnName, String creationId, Wo5MainWindow.CallMode mode, Boolean IsMainGrid = true, Dictionary<String, String> Presets = null, Action<int, CurrentRowSelector, KitDialogResult> extraAction = null) where TableType: AnyTable, new()
		{
			// Forwards to the NewEdit overload that takes one more argument, passing null for it.
			this.NewEdit<TableType>(DGV, primaryKeyColumnName, creationId, mode, null, IsMainGrid, Presets, extraAction);
		}

		protected bool Delete(string DataSetKey, OKGrid DGV, string SelectedDetailPage, AnyTable.DeleteHandler DeleteHandler, Action<Dictionary<string, List<DataRow>>> SuccessAction = null, Func<Wo5MainWindow.RowArrayBox, bool> Filter = null, Action FinallyAction = null)
		{
			// Forwards with an empty extra question text.
			return Delete(DataSetKey, DGV, SelectedDetailPage, String.Empty, DeleteHandler, SuccessAction, Filter, FinallyAction);
		}

		protected Boolean Delete(String DataSetKey, OKGrid DGV, String SelectedDetailPage, String AdditionalAskDeletionText, AnyTable.DeleteHandler DeleteHandler, Action<Dictionary<String, List<DataRow>>> SuccessAction = null, Func<Wo5MainWindow.RowArrayBox, Boolean> Filter = null, Action FinallyAction = null)
		{
			// Without its own FinallyAction, a delete ends with an IfNeeded update of the selected
			// detail page.
			if (FinallyAction == null) FinallyAction = () => UpdateOnDemandDetailDataHandler(TriggerTyp.ActualDetailPage, RefreshData.IfNeeded, SelectedDetailPage);

			// The loader helper registered for the key is cast with as, so a helper of another
			// type gives a null manager.
			IDataBaseManager userManager = DataSetKeyToLoaderHelper[DataSetKey] as IDataBaseManager;

			// The lock object and the two callbacks that set and clear InsideDbUpdate go to
			// Verwaltung_Delete, which decides when they run.
			return Verwaltung_Delete(userManager, DGV, InsideDbUpdateLock, AdditionalAskDeletionText, DeleteHandler,
			                         () => InsideDbUpdate = DataSetKey, () => InsideDbUpdate = null,
			                         FinallyAction, SuccessAction, Filter);
		}

		[Browsable(false)]
		protected bool InitFinished
		{
			get { return _InitFinished; }
			private set
			{
				// Only a real change of the value runs this block, in either direction; a pending
				// memento is then applied once and dropped.
				if (InitFinished != value)
				{
					_InitFinished = value;
					if (PendingPluginMemento != null)
					{
						SetState(PendingPluginMemento);
						PendingPluginMemento = null;
					}
				}
			}
		}
		private Boolean _InitFinished;
		/// <summary>
		/// Memento held back until InitFinished changes, then applied through SetState and cleared.
		/// </summary>
		private MasterDetailMemento PendingPluginMemento;
	}
}
