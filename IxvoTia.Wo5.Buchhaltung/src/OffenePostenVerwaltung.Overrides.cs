/*
 * Sets up the open-items master/detail window: it styles the controls, builds the preselection
 * list and the data-set bindings, and adds computed reminder-level, due-date and remaining-amount
 * columns to the loaded data. The base class calls these overrides in turn. Initialize registers
 * the bindings and pages, and GetDataSetLoaderInfos and GetDataSetAccessStrings describe how to
 * load the open-items data set. FinishInitDefault_PreBinding adds the expression columns before
 * the base binds, DataSet_AttachServices hooks each loaded table to its grid and to search and
 * filter, and FinishInitDefault_PostBinding sets the focus. The IBankauszugGridAccess members let
 * a bank-statement import swap the rows shown in the automatic-booking grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.Wo5.Constants;
using static IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager;
using IxvoTia.Wo5.GUITools;
using SimmoTech.Utils.Data;
using FilterDisplayMode = IxvoTia.Wo5.GUIBase.Helpers.FilteredDataSetManager.FilterDisplayMode;

namespace IxvoTia.Wo5.Buchhaltung
{
	public sealed partial class OffenePostenVerwaltung : Wo5MasterDetailFiltered, IBankauszugGridAccess
	{

		#region construction/desctruction

		#endregion

		#region overrides
		/// <summary>
		/// Applies the plugin colour style to the navigator, splitter, grids, text and layout
		/// panels; PCS must be built from PluginColor before any ActiveStyle call uses it.
		/// </summary>
		protected override void CustomSettings()
		{
			base.CustomSettings();
			PCS = new PluginColorStyle(PluginColor);

			//das Plugin-Fenster Erscheinungsbild anpassen
			StyleHelper.ActiveStyle(OkNavigatorDetail, PCS);
			StyleHelper.ActiveStyle(OkSplitContainerMasterDetail, PCS);
			StyleHelper.ActiveStyle(DGVMainOffenePosten, PCS);
			StyleHelper.ActiveStyle(DGVDetailMahnungsverlauf, PCS);
			StyleHelper.ActiveStyle(DGVDetailAutomatischBuchen, PCS);
			StyleHelper.ActiveStyle(RtfDetailKorrespondenz, PCS);
			StyleHelper.ActiveStyle(LPDetailDetailinformationen, PCS);
			StyleHelper.ActiveStyle(LPDetailAutomatischBuchen, PCS);

			StyleHelper.ActiveStyle(GPDetailMahnungsverlauf, PCS);

			// The footer panel takes the shared detail-form background colour rather than the
			// plugin style.
			PanelFuss.StateNormal.Color1 = Wo5Colors.DetailFormBackColor;
			StyleHelper.ActiveStyle(TxtDetailDetailBemAuftrag, PCS);
			StyleHelper.ActiveStyle(TxtDetailDetailBemKunde, PCS);
			StyleHelper.ActiveStyle(Bewertung, PCS);
			StyleHelper.ActiveStyle(DatumBuchung, PCS);
			StyleHelper.ActiveStyleContent(OkNavigatorContent, PCS);
		}
		
		protected override void Initialize()
		{
			// The first button spec of the preselect combo box is hidden in every configuration.
			OkPreselectBarMaster.OkComboBoxPreselect.ButtonSpecs[0].Visible = false;
			// In the "Gefiltert" configuration the window shows neither the preselect bar nor the
			// search bar, and the sum labels get shorter captions.
			if(ConfigIdF=="Gefiltert")
			{
				ShowOkPreselectBarMaster=false;
				ShowOkSearchBarMaster=false;
				LblSumZahlungsbetraege.Text = "Zahlungsbetrag:";
				LblSumGesamtbetraege.Text = "Gesamtbetrag:";
			}
			// The cast to object compares the reference with null directly, so any overloaded ==
			// on the condition type is bypassed. Without an outside filter, each preselection ANDs
			// CondOffenerPosten with its own date range.
			if((object)FilterCondition == null)
			{
				OKPreselectBar.Preselection pAlle = new OKPreselectBar.Preselection("Alle offenen Posten");
				pAlle.WhereConditions.Add(DataSetKey_OffenePosten, CondOffenerPosten);
				OKPreselectBar.Preselection pLetzte7Tage = new OKPreselectBar.Preselection("Offene Posten der letzten 7 Tage");
				
				pLetzte7Tage.WhereConditions.Add(DataSetKey_OffenePosten, new AND(CondOffenerPosten, LastSevenDaysOffenePosten));
				
				OKPreselectBar.Preselection pQuartal = new OKPreselectBar.Preselection("Offene Posten aus diesem Quartal");
				pQuartal.WhereConditions.Add(DataSetKey_OffenePosten, new AND(CondOffenerPosten, ThisQuarterYearOffenePosten));
			
				OKPreselectBar.Preselection pHalbjahr = new OKPreselectBar.Preselection("Offene Posten aus diesem Halbjahr");
				pHalbjahr.WhereConditions.Add(DataSetKey_OffenePosten, new AND(CondOffenerPosten, ThisHalfYearOffenePosten));
			
				OKPreselectBar.Preselection pJahr= new OKPreselectBar.Preselection("Offene Posten aus diesem Jahr");
				pJahr.WhereConditions.Add(DataSetKey_OffenePosten, new AND(CondOffenerPosten, ThisYearOffenePosten));
				
				OKPreselectBar.Preselection pLetztes = new OKPreselectBar.Preselection("Offene Posten aus dem letzten Jahr");
				pLetztes.WhereConditions.Add(DataSetKey_OffenePosten, new AND(CondOffenerPosten, LastYearOffenePosten));
				
				OKPreselectBar.Preselection pVorletztes = new OKPreselectBar.Preselection("Offene Posten vor dem letzten Jahr");
				pVorletztes.WhereConditions.Add(DataSetKey_OffenePosten, new AND(CondOffenerPosten, BeforeLastYearOffenePosten));
				
				// The session is given 0 and the array whose first entry is pAlle, so the entries
				// appear in the order listed here.
				OKPreselectBar.SessionInfo s = new OKPreselectBar.SessionInfo(0, new OKPreselectBar.Preselection[] { pAlle, pLetzte7Tage, pQuartal, pHalbjahr, pJahr, pLetztes, pVorletztes });
				OkPreselectBarMaster.SessionState = s;
				
			}
			else
			{
				
				// With an outside filter, every preselection combines that filter with an equality
				// test of the TVorgang status key against 4, so all seven entries carry the same
				// condition and differ only in their captions.
				EQUAL<int> eqStatusOffenerPosten = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(new TVorgang().Name, new TVorgangStatus_FixedChoice().PrimaryKey),
				                                                  new LITERAL<int>(4));
				
				OKPreselectBar.Preselection pAlle = new OKPreselectBar.Preselection("Alle offenen Posten");
				pAlle.WhereConditions.Add(DataSetKey_OffenePosten, new AND(FilterCondition, eqStatusOffenerPosten));
				OKPreselectBar.Preselection pLetzte7Tage = new OKPreselectBar.Preselection("Offene Posten der letzten 7 Tage");
				pLetzte7Tage.WhereConditions.Add(DataSetKey_OffenePosten, new AND(eqStatusOffenerPosten, FilterCondition));
				
				OKPreselectBar.Preselection pQuartal = new OKPreselectBar.Preselection("Offene Posten aus diesem Quartal");
				pQuartal.WhereConditions.Add(DataSetKey_OffenePosten, new AND(eqStatusOffenerPosten, FilterCondition));
			
				OKPreselectBar.Preselection pHalbjahr = new OKPreselectBar.Preselection("Offene Posten aus diesem Halbjahr");
				pHalbjahr.WhereConditions.Add(DataSetKey_OffenePosten, new AND(eqStatusOffenerPosten, FilterCondition));
			
				OKPreselectBar.Preselection pJahr= new OKPreselectBar.Preselection("Offene Posten aus diesem Jahr");
				pJahr.WhereConditions.Add(DataSetKey_OffenePosten, new AND(eqStatusOffenerPosten, FilterCondition));
				
				OKPreselectBar.Preselection pLetztes = new OKPreselectBar.Preselection("Offene Posten aus dem letzten Jahr");
				pLetztes.WhereConditions.Add(DataSetKey_OffenePosten, new AND(eqStatusOffenerPosten, FilterCondition));
				
				OKPreselectBar.Preselection pVorletztes = new OKPreselectBar.Preselection("Offene Posten vor dem letzten Jahr");
				pVorletztes.WhereConditions.Add(DataSetKey_OffenePosten, new AND(eqStatusOffenerPosten, FilterCondition));
				
				OKPreselectBar.SessionInfo s = new OKPreselectBar.SessionInfo(0, new OKPreselectBar.Preselection[] { pAlle, pLetzte7Tage, pQuartal, pHalbjahr, pJahr, pLetztes, pVorletztes });
				OkPreselectBarMaster.SessionState = s;
			}
			
			// The master grid binds to table TVorgang, and the reminder-history grid binds as a
			// detail of that master binding through DataSet_Mahnungsverlauf.
			BindingSourceToDataGridMapping b = Add_DataSetBinding(DataSetKey_OffenePosten, "TVorgang", DGVMainOffenePosten);
			Add_DataSetBinding(DataSetKey_OffenePosten, DataSet_Mahnungsverlauf, b, DGVDetailMahnungsverlauf);
			IComponent[] aComp = new IComponent[] { DGVMainOffenePosten, DGVDetailMahnungsverlauf, DGVDetailAutomatischBuchen, PageDetailOffenePosten, PageDetailAutomatischBuchen };
			// The page ties the open-items data set to its grids and detail pages.
			Add_PageDefinition(Page_OffenePosten, new[] { new PageSource(DataSetKey_OffenePosten) }, aComp);
			
			// Only users with the administrator right in the Administration scope can edit the
			// GebuchtColumn cell; everyone else gets it read-only.
			if(UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Administration, UserAccessRights.Right.Administrator, false))
			{
				DGVMainOffenePosten.Columns["GebuchtColumn"].ReadOnly = false;
			}
			else
			{
				DGVMainOffenePosten.Columns["GebuchtColumn"].ReadOnly = true;
			}
			// base.Initialize runs last, after the preselections, bindings and page definition are
			// registered.
			base.Initialize();
		}

		/// <summary>
		/// After binding, the focus goes to the grid in the filtered configuration and to the
		/// search box otherwise. If the grid has no data, it goes to the cancel button. The
		/// CanFocus checks keep Focus from being called on controls that cannot take it.
		/// </summary>
		protected override void FinishInitDefault_PostBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
		{
			base.FinishInitDefault_PostBinding(DataSetKey, Mappings);
			if(DataTableInBindingSourceTools.DataAvailable(DGVMainOffenePosten.DataSource))
			{
				if(ConfigIdF=="Gefiltert")
				{
					if(DGVMainOffenePosten.CanFocus)
					{
						DGVMainOffenePosten.Focus();
					}
				}
				else
				{
					if(OkSearchBarMaster.TextBoxSearch.CanFocus)
					{
						OkSearchBarMaster.TextBoxSearch.Focus();
					}
				}
			}
			else
			{
				if(OkButtonCancel.CanFocus)
				{
					OkButtonCancel.Focus();
				}
			}
		}
		protected override FilterDisplayMode GetPageDisplayMode(string PageKey)
		{
			// Suchleiste und Filterfenster (die Quelle nennt hier den Modus "Flow"); geänderte Zeilen hält die Liste nicht eigens sichtbar.
			return FilterDisplayMode.SearchBar | FilterDisplayMode.FilterService;
		}

		/// <summary>
		/// Only DataSetKey_OffenePosten is supported; any other key throws. On refresh,
		/// CondOffenerPosten is passed as an extra where condition, and the main where condition is
		/// read from the preselect bar for this key.
		/// </summary>
		protected override DataSetLoaderInfos GetDataSetLoaderInfos(string DataSetKey)
		{
			DataSetLoaderInfos nRightChain = base.GetDataSetLoaderInfos(DataSetKey);
			if(DataSetKey == DataSetKey_OffenePosten)
			{
				nRightChain.AttachServices = DataSet_AttachServices;
				nRightChain.Mode = DataSetLoaderMode.RefreshService;
				nRightChain.ExtraRefreshWhereCondition = CondOffenerPosten;
			}
			else
			{
				throw new Exception(string.Format("Keine Definitionen für DataSetKey: {1}", Environment.NewLine, DataSetKey));
			}

			nRightChain.WhereCondition = OkPreselectBarMaster[DataSetKey];
			return nRightChain;
		}

		protected override void GetDataSetAccessStrings(string DataSetKey, out string DataSetURL, out string FilterConfigName)
		{
			// Example: company "A", plugin "B" and key "K" give the filter configuration name
			// "A.B_K", which also goes into the grid data-set URI with "Allgemein".
			FilterConfigName = string.Format("{0}.{1}_{2}", PluginInit.CompanyId, PluginInit.PluginId, DataSetKey);
			DataSetURL = OfficeKitHelpers.GetDataSetURI(OfficeKitHelpers.DataSetTarget.grid, ((IPluginHelperHandling)this).GetPluginInfo(), FilterConfigName, "Allgemein");
		}

		/// <summary>
		/// Called for each load of the data set. A table counts as bound if a binding exists under
		/// its table name or, failing that, under the name of one of its parent relations, and the
		/// loop stops at the first match. Only bound tables go to the change service. Sources and
		/// Searches are indexed by table position, so they must hold at least Data.Tables.Count
		/// entries.
		/// </summary>
		void DataSet_AttachServices(string DataSetKey, FastSerializableDataSet Data, OKBindingSource[] Sources, ISearchFilter[] Searches, out DataTable[] TablesForChangeService, out FilterableObjectInfo[] ObjectsWithFilterDropDown)
		{
			List<DataTable> aTablesToSend = new List<DataTable>();
			List<FilterableObjectInfo> aFilterObjects = new List<FilterableObjectInfo>();
			for(int i = 0; i < Data.Tables.Count; i++)
			{
				DataTable t = Data.Tables[i];
				BindingSourceToDataGridMapping bm = GetBinding(DataSetKey, t.TableName);
				for(int j = 0; j < t.ParentRelations.Count && bm == null; j++)
				{
					bm = GetBinding(DataSetKey, t.ParentRelations[j].RelationName);
				}
				if(bm != null)
				{
					// Schlüssel, Art, Status, Personen und Löschvermerk der Rechnung, Schlüssel, Rechnung, Mahntext und Absender ihrer Mahnungen
					// liest der Code mit ihrem Namen aus der Zeile (Auswahl, Mahnung, Abgleich); die Raster zeigen sie nicht. Die Mahnstufe
					// bleibt eine Spalte (die Menüs lesen ihre Zelle).
					foreach(string Innen in new[] { "VorgangID", "Vorgangstyp_FixedChoiceID", "VorgangStatus_FixedChoiceID", "PersonID_Eigen", "PersonID_Fremd", "Geloescht",
						"VorgangMahnungID", "VorgangMahnungDetail_FixedChoiceID", "PersonEigenHistorieID" })
						if(t.Columns.Contains(Innen))
							t.Columns[Innen].ColumnMapping = MappingType.Hidden;
					// Binding happens after the columns are hidden, so the grid is built without
					// them.
					Sources[i] = bm.BindToData(Data);
					// Only the first table gets a search session and a filter drop-down. Its menu
					// accesses are the first entries of the grid's context menu and of the filter
					// split button's menu.
					if(i == 0)
					{
						Searches[i] = OkSearchBarMaster.CreateSession(null);
						KitContextMenuProviderBase.MenuAccess[] mas = new KitContextMenuProviderBase.MenuAccess[] {
							((IKitContextMenuProvider)bm.Grid).KitContextMenu.AvailableMenuAccesses[0],
							((IKitContextMenuProvider)OkButtonFilterSplit).KitContextMenu.AvailableMenuAccesses[0] };
						string s = null;
						if(DataSetKey == DataSetKey_OffenePosten)
						{
							s = "{0} filtern";
						}
						aFilterObjects.Add(new FilterableObjectInfo(DataSetKey, s, mas, t));
					}
					aTablesToSend.Add(t);
				}
			}
			TablesForChangeService = aTablesToSend.ToArray();
			ObjectsWithFilterDropDown = aFilterObjects.ToArray();
		}

		/// <summary>
		/// Adds the computed columns and the relation once. The column check stops a second call
		/// from re-adding them, but if the column already exists while the fields are still null,
		/// nothing is created and the fields stay null.
		/// </summary>
		void Create_Mahnstufe_Col_And_Relation()
		{
			if(Relation_Mahnstufe == null || Col_Mahnstufe == null)
			{
				FastSerializableDataSet fsds = GetDataSet(DataSetKey_OffenePosten);
				DataTable t_Vorgang = fsds.Tables[0];
				if(!t_Vorgang.Columns.Contains(FieldName_Mahnstufe_FixedChoiceID))
				{
					// The reminder level is the highest child Mahnstufe_FixedChoiceID over
					// TVorgang_TVorgangMahnung, or 1 when the row has no reminders. Example:
					// children at levels 2 and 3 give 3; no children give 1.
					Col_Mahnstufe = t_Vorgang.Columns.Add(FieldName_Mahnstufe_FixedChoiceID, typeof(int), @"ISNULL(MAX(child(TVorgang_TVorgangMahnung).Mahnstufe_FixedChoiceID), 1)");
					// The effective due date is the latest due date among the reminders, falling
					// back to the row's own due date when there are none.
					Col_LastDueDate = t_Vorgang.Columns.Add(FieldName_ActualDueDate, typeof(DateTime), @"ISNULL(MAX(child(TVorgang_TVorgangMahnung)._vdt_Fällig), [_vedt_f_Fälligkeit])");
					var t_VorgangMahnungStufe = new TVorgangMahnungStufe_FixedChoice();
					DataTable t = fsds.Tables[t_VorgangMahnungStufe.Name];
					// The relation links the reminder-level table's first primary-key column, as
					// returned by EnsurePrimaryKey, to the computed level column. The last
					// argument false creates it without constraints.
					Relation_Mahnstufe = new DataRelation("TVorgang_TVorgangMahnstufe_FixedChoice", 
					                                      DbManager.EnsurePrimaryKey(t, false)[0], 
					                                      Col_Mahnstufe, 
					                                      false);
					t_Vorgang.ParentRelations.Add(Relation_Mahnstufe);
					// Remaining amount is payment amount minus amount paid, with null paid
					// counting as 0. Example: 100 and null give 100.
					t_Vorgang.Columns.Add("_vcy_Restbetrag", typeof(decimal), @"[_vecy_f_Zahlungsbetrag] - ISNULL([_vewcy_f_Betrag gezahlt],0)");
					// With a discount rate the remainder is payment times (1 − rate) minus amount
					// paid, and with no rate it is null. Example: 100, 0.02 and 30 paid give 98 −
					// 30 = 68.
					t_Vorgang.Columns.Add("_vcy_Restbetrag(Skonto)", typeof(decimal), @"IIF([_iprc_Wert] IS NULL, NULL, ([_vecy_f_Zahlungsbetrag]*(1-[_iprc_Wert])) - ISNULL([_vewcy_f_Betrag gezahlt],0))");
				}
			}
		}


		/// <summary>
		/// The expression columns are added before the base binding runs, so they already exist
		/// when the grids are bound.
		/// </summary>
		protected override void FinishInitDefault_PreBinding(string DataSetKey, Dictionary<string, BindingSourceToDataGridMapping> Mappings)
		{
			ApplyExpressionColumns(DataSetKey);
			base.FinishInitDefault_PreBinding(DataSetKey, Mappings);
		}
		
		void ApplyExpressionColumns(string DataSetKey)
		{
			if(DataSetKey == DataSetKey_OffenePosten)
			{
				Create_Mahnstufe_Col_And_Relation();
			}
		}

		#endregion

		#region interfaces

		/// <summary>
		/// Exposes the automatic-booking detail grid to the bank-statement import.
		/// </summary>
		OKGrid IBankauszugGridAccess.BankauszugGrid
		{
			get { return DGVDetailAutomatischBuchen; }
		}

		/// <summary>
		/// Both error counts are always 0 here. Null or empty input clears the current binding
		/// source if one exists. Otherwise the grid shows the table of the first imported row, so
		/// all rows are assumed to belong to that one table.
		/// </summary>
		void IBankauszugGridAccess.PasteCopiedRows(DataRow[] importRows, out int errZA, out int errSR, bool v)
		{
			errZA = 0;
			errSR = 0;
			OKBindingSource b = DGVDetailAutomatischBuchen.DataSource;
			if(importRows == null || importRows.Length == 0)
			{
				if(b != null)
				{
					b.Clear();
				}
			}
			else
			{
				if(b == null)
				{
					b = new OKBindingSource();
					b.DataSource = importRows[0].Table;
					DGVDetailAutomatischBuchen.DataSource = b;
				}
				else
				{
					// The table shown before, and the data set it belongs to, are disposed before
					// the new table is attached. The grid's data source is set to null first and
					// then reassigned, so the grid rebinds to the new table.
					DataTable t = DataTableInBindingSourceTools.GetAttachedDataTable(b);
					if(t != null)
					{
						if(t.DataSet != null)
						{
							t.DataSet.Dispose();
						}
						t.Dispose();
					}
					DGVDetailAutomatischBuchen.DataSource = null;
					b.DataSource = importRows[0].Table;
					DGVDetailAutomatischBuchen.DataSource = b;
				}
			}
		}

		void IBankauszugGridAccess.NotifyInsertErrors(int errZA, int errSR)
		{ }
		#endregion

		#region designerEvents

		#region buttons

		/// <summary>
		/// Opens the import dialog modally and disposes it afterwards. Only the Start result keeps
		/// the dialog's import helper for the next import and then runs the assignment handler
		/// directly with a null sender.
		/// </summary>
		void BtnBankauszugEinlesen_Click(object sender, EventArgs e)
		{
			using(ImportBankauszug form = new ImportBankauszug(this, BankauszugImportHelper))
			{
				((IPlugin)form).Initialize(PluginInit, ObjectBag);
				KitDialogResult result = ((IModalDialogUIHandling)form).OpenModal();
				if(result == KitDialogResult.Start)
				{
					BankauszugImportHelper = form.ImportHelper4Reuse;
					BtnBankauszugZuordnen_Click(null, EventArgs.Empty);
				}
			}
		}
		

		#endregion

		#endregion

	}
}
