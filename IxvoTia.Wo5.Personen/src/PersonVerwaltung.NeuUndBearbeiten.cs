/*
 * Starts new and edit actions for the person management form, and creates or opens a process
 * record from the selected row of the process detail grid. Context menu items and commands pass
 * the selected navigator page name into a page lookup. That lookup fills the shared fields
 * _configIdFragment, _pluginId, _colID_ColumnName and _dgv, which the menu builders and the
 * command handler then read to build creation IDs for remote plugin calls. After a remote call,
 * the person and process rows are selected again by key and the detail data is refreshed.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using Wo5 = IxvoTia.OfficeKit;
using static IxvoTia.Wo5.GUITools.DataTableInBindingSourceTools;
using static IxvoTia.Wo5.GUITools.GUIHelpers;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;



namespace IxvoTia.Wo5.Personen
{
	public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
	{
		/// <summary>
		/// Does nothing while a modal plugin is open. Any sender other than a
		/// KryptonContextMenuItem falls back to AB_Netto_VonVorgang; a menu item's Tag must hold a
		/// BezugAuf_LCMI value. Example: NeuRechnungBruttoVonAngebot with no existing process gives
		/// "RechnungBrutto", useOriginalvorgangProps true, erstelleDiskret false, action
		/// "NeuVonTemplate" and TemplateNew_NoResult.
		/// </summary>
		private void FromContext(object sender, EventArgs e)
		{
			if (ModalPluginOpened == false)
			{
				GUIHelpers.BezugAuf_LCMI bezugTyp = GUIHelpers.BezugAuf_LCMI.AB_Netto_VonVorgang;
				if (sender is KryptonContextMenuItem)
				{
					bezugTyp = (GUIHelpers.BezugAuf_LCMI)((KryptonContextMenuItem)sender).Tag;
				}
				// Sets the document type used both to look up an existing process and as the last
				// part of the creation ID. Values not listed keep "RechnungNetto".
				string NeuRechnungsTyp = "RechnungNetto";
				switch (bezugTyp)
				{
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonVorgang:
						NeuRechnungsTyp = "RechnungNetto";
						break;
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonVorgang:
						NeuRechnungsTyp = "RechnungBrutto";
						break;
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonVorgang:
						NeuRechnungsTyp = "Lieferschein";
						break;
				}
				// The AB and Lieferschein cases are created with erstelleDiskret true and without
				// the original process's properties. The NeuRechnung cases take the original's
				// properties and are not created that way.
				bool neuerVorgang = true;
				bool useOriginalvorgangProps = false;
				bool erstelleDiskret = false;
				switch (bezugTyp)
				{
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonVorgang:
						neuerVorgang = true;
						useOriginalvorgangProps = false;
						erstelleDiskret = true;
						break;
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonVorgang:
						neuerVorgang = true;
						useOriginalvorgangProps = true;
						erstelleDiskret = false;
						break;
				}

				string tblWithAdvancedInfo = "VorgangHistorie";
				string tblFromDgv = "Vorgang";
				string tblChained = "Person(Fremd)";
				TableKey primKeyTypFromDGV = null;
				TypedTableTypedKey<TVorgang, int>[] foreignKeyRelationFromDGV = null;
				TypedTableTypedKey<TVorgangHistorie, int> foreignKePathFromDGV = null;

				// Fills the key, foreign key relation and foreign key path from the selected row
				// of the process detail grid. The path is then used to look for a process of the
				// chosen type that already exists.
				GUIHelpers.getBezugAufIDs(erstelleDiskret, DGVDetailVorgaenge, tblFromDgv, tblWithAdvancedInfo, tblChained, out primKeyTypFromDGV, out foreignKeyRelationFromDGV, out foreignKePathFromDGV);
				TypedTableTypedKey<TVorgang, int> existingVorgangAsPK = null;
				GUIHelpers.ExistAlreadyVorgang(NeuRechnungsTyp, foreignKePathFromDGV, out existingVorgangAsPK);

				// A key of -1 counts the same as no existing process. Any value not listed in this
				// switch throws, so the earlier switches only ever see the listed values.
				string _ActionNewFromTemplate = "NeuVonTemplate";
				switch (bezugTyp)
				{
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonAngebot:

						if (existingVorgangAsPK != null && (int)existingVorgangAsPK.Key != -1)
						{
							_ActionNewFromTemplate = "Bearbeiten";
						}
						else
						{
							_ActionNewFromTemplate = "NeuVonTemplate";
						}
						break;
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonVorgang:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonVorgang:
						_ActionNewFromTemplate = "Print";
						break;
					default:
						throw new Exception("Diesen Aufruftyp gibt es nicht!");
				}

				// This choice follows the same rule as the action above. An existing process, or
				// any VonVorgang case, is edited; otherwise a new one is created from a template.
				Wo5MainWindow.CallMode callMode = Wo5MainWindow.CallMode.Edit_NoResult;

				switch (bezugTyp)
				{
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonAngebot:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonAngebot:
						if (existingVorgangAsPK != null && (int)existingVorgangAsPK.Key != -1)
						{
							callMode = Wo5MainWindow.CallMode.Edit_NoResult;
						}
						else
						{
							callMode = Wo5MainWindow.CallMode.TemplateNew_NoResult;
						}
						break;
					case GUIHelpers.BezugAuf_LCMI.AB_Netto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungNettoVonVorgang:
					case GUIHelpers.BezugAuf_LCMI.AB_Brutto_VonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuRechnungBruttoVonVorgang:
					case GUIHelpers.BezugAuf_LCMI.NeuLieferscheinVonVorgang:
						callMode = Wo5MainWindow.CallMode.Edit_NoResult;
						break;
				}

				string objectNameCreationID = string.Empty;
				int key = -1;
				objectNameCreationID = string.Format(CreationIdFormat,
							 CompanyID_PluginID_Vorgang,
							 _ActionNewFromTemplate,
							 "+",
							 NeuRechnungsTyp);

				CurrentRowSelector CurrentColIDValGridPerson = null;
				CurrentRowSelector CurrentColIDValGridVorgang = null;
				
					CurrentColIDValGridPerson = new CurrentRowSelector(DGVMainPersonenFremd, Col_ColumnName_PersonID);
					CurrentColIDValGridVorgang = new CurrentRowSelector(DGVDetailVorgaenge, Col_ColumnName_VorgangID);
				

				// The person key and the row selectors are taken before the remote call, so the
				// same rows can be selected again after the grids reload.
				int currPersonID = (int)Wo5MainWindow.GetPrimaryKeyOfCurrentRow<TPerson>(DGVMainPersonenFremd).Key;

				// A VonVorgang case that finds an existing process also goes to
				// EditRemote_FromPKey, with the "Print" action.
				if (existingVorgangAsPK == null || (int)existingVorgangAsPK.Key == -1)
				{
					
						key = this.BezugAufRemote_FromGrid<TVorgang>(DGVDetailVorgaenge, objectNameCreationID, callMode, CurrentColIDValGridVorgang, primKeyTypFromDGV, foreignKeyRelationFromDGV, foreignKePathFromDGV, neuerVorgang, useOriginalvorgangProps);
					
				}
				else
				{
					key = this.EditRemote_FromPKey<TVorgang>(existingVorgangAsPK, objectNameCreationID, callMode);
				}

				// The person row is selected first and the detail data refreshed next, so the
				// process grid holds that person's records before the returned key is selected. A
				// key of 0 or less only restores the person.
				if (key > 0)
				{
					CurrentColIDValGridPerson.SelectCurrentRowByKey(currPersonID);
					this.UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.IfNeeded, string.Empty);
					CurrentColIDValGridVorgang.SelectCurrentRowByKey(key);
				}
				else
				{
					CurrentColIDValGridPerson.SelectCurrentRowByKey(currPersonID);
					this.UpdateOnDemandDetailDataHandler(TriggerTyp.CurrentItemChanged, RefreshData.IfNeeded, string.Empty);
				}
			}
		}

		/// <summary>
		/// Shows only a placeholder heading. The real items are built when the split button drops
		/// down.
		/// </summary>
		private void OkButtonNewSplit_GotFocus(object sender, EventArgs e)
		{
			OkButtonNewSplit.KitContextMenuItems.Items.Clear();

			OkButtonNewSplit.KitContextMenuItems.Items.Add(
				CMCHelper.CreateMenuHeading("creating..."));

		}

		private void OkButtonNewSplit_DropDown(object sender, ContextPositionMenuArgs e)
		{
			this.CreateCMI_MainNew(OkNavigatorContent.SelectedPage.Name);
		}

		/// <summary>
		/// The own-persons page checks the MainWindow right and the other pages check ViewClicked.
		/// A row index of -1 is the header, which is ignored.
		/// </summary>
		private void DGVMainXXX_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			bool hasRight = true;
			if (OkNavigatorContent.SelectedPage.Name == PageName_Eigen)
			{
				hasRight = GUIHelpers.HasUserRight(StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.MainWindow, true, false);
			}
			else
			{
				hasRight = GUIHelpers.HasUserRight(StandardScopes.Allgemein, OfficeKit.UserAccessRights.Right.ViewClicked, true, false);
			}
			if (hasRight && e.RowIndex != -1)
			{
				CmdEdit.PerformExecute();
			}
		}

		

		/// <summary>
		/// Writes the page settings into the shared fields that GetPluginCall and the edit handler
		/// read. "mit Voreinstellungen" is always offered. "als Kopie" is active only when the
		/// grid's data source has data; otherwise a disabled explanatory item is shown.
		/// </summary>
		private void CreateCMI_MainNew( string mainPageName)
		{
			
			OkButtonNewSplit.KitContextMenuItems.Items.Clear();

			OkButtonNewSplit.KitContextMenuItems.Items.Add(
				CMCHelper.CreateMenuHeading(OkNavigatorContent.SelectedPage.Text));

			this.Get_PageSpecific_PluginCall_Settings(mainPageName, ref _configIdFragment, ref _pluginId, ref _colID_ColumnName, ref _dgv);

			OkButtonNewSplit.KitContextMenuItems.Items.Add(
						CMCHelper.CreateItem("mit Voreinstellungen", CmdNewSplit.ShortcutKeyDisplayString,
							GetPluginCall(_pluginId, "NeuVonTemplate", "+",
								_configIdFragment, Wo5MainWindow.CallMode.TemplateNew_NoResult, _dgv, _colID_ColumnName),
							new EventHandler(NewPerson<TPerson>)
							));

			if (DataTableInBindingSourceTools.DataAvailable(_dgv.DataSource))
			{
				OkButtonNewSplit.KitContextMenuItems.Items.Add(
					CMCHelper.CreateItem("als Kopie", CmdNewAsCopy.ShortcutKeyDisplayString,
						Personen.Properties.Resources.Copy_16,
						GetPluginCall(_pluginId, "NeuAlsKopie", "+",
							_configIdFragment, Wo5MainWindow.CallMode.FromExistingNew_NoResult, _dgv, _colID_ColumnName),
						new EventHandler(NewPerson<TPerson>)
						));
			}
			else
			{
				KryptonContextMenuItem cmiNewAsCopy = CMCHelper.CreateItem("als Kopie: (funktioniert nur mit ausgewähltem Datensatz)", null, null);
				cmiNewAsCopy.Enabled = false;
				OkButtonNewSplit.KitContextMenuItems.Items.Add(cmiNewAsCopy);
			}
		}
		/// <summary>
		/// The command's identity picks the action and call mode: CmdNewSplit creates from a
		/// template, CmdNewAsCopy copies, and any other OKCommand edits. SetAdditionalMainButtons
		/// runs even when the sender is not an OKCommand.
		/// </summary>
		protected override void CmdNewEditRemote_FromGrid(object sender, EventArgs e)
		{
			if (sender is OKCommand)
			{
				string objectNameCreationID = string.Empty;

				Get_PageSpecific_PluginCall_Settings(OkNavigatorContent.SelectedPage.Name, ref _configIdFragment, ref _pluginId, ref _colID_ColumnName, ref _dgv);
				if (sender == CmdNewSplit)
				{
					// The creation ID is built from the plugin ID, the action, "+" and the config
					// fragment, which is the page name.
					objectNameCreationID = string.Format(CreationIdFormat,
							 _pluginId,
							 "NeuVonTemplate",
							 "+",
							 _configIdFragment);

					this.NewEdit<TPerson>(_dgv, _colID_ColumnName, objectNameCreationID,

						Wo5MainWindow.CallMode.TemplateNew_NoResult, true);
				}
				else if (sender == CmdNewAsCopy)
				{
					objectNameCreationID = string.Format(CreationIdFormat,
							 _pluginId,
							 "NeuAlsKopie",
							 "+",
							 _configIdFragment);

					this.NewEdit<TPerson>(_dgv, _colID_ColumnName, objectNameCreationID,
						Wo5MainWindow.CallMode.FromExistingNew_NoResult, true);
				}
				else
				{
					objectNameCreationID = string.Format(CreationIdFormat,
							 _pluginId,
							 "Bearbeiten",
							 "+",
							 _configIdFragment);

					this.NewEdit<TPerson>(_dgv, _colID_ColumnName, objectNameCreationID,
									Wo5MainWindow.CallMode.Edit_NoResult, true);
				}
			}
			SetAdditionalMainButtons(OkNavigatorContent.SelectedPage.Name);
		}

		/// <summary>
		/// Customers, suppliers and representatives share the PersonDiskret plugin and the
		/// foreign-persons grid. The own-persons page uses PersonEigen and its own grid. An unknown
		/// page name leaves all ref values as they were, so an earlier page's settings stay in
		/// effect.
		/// </summary>
		private void Get_PageSpecific_PluginCall_Settings(string mainPageName, ref string _configIdFragement, 
			ref string _pluginId,
			ref string _colID_ColumnName, ref OKGrid _dgv)
		{
			if (mainPageName == PageName_Kunden)
			{
				_configIdFragement = PageName_Kunden;
				_pluginId = CompanyID_PluginID_PersonDiskret;
				_dgv = this.DGVMainPersonenFremd;
				_colID_ColumnName = Col_ColumnName_PersonID;

			}
			else if (mainPageName == PageName_Lieferanten)
			{
				_configIdFragement = PageName_Lieferanten;
				_pluginId = CompanyID_PluginID_PersonDiskret;
				_dgv = this.DGVMainPersonenFremd;
				_colID_ColumnName = Col_ColumnName_PersonID;
			}
			else if (mainPageName == PageName_Vertreter)
			{
				_configIdFragement = PageName_Vertreter;
				_pluginId = CompanyID_PluginID_PersonDiskret;
				_dgv = this.DGVMainPersonenFremd;
				_colID_ColumnName = Col_ColumnName_PersonID;
			}
			else if (mainPageName == PageName_Eigen)
			{
				_configIdFragement = PageName_Eigen;
				_pluginId = CompanyID_PluginID_PersonEigen;
				_dgv = this.DGVMainPersonenEigen;
				_colID_ColumnName = Col_ColumnName_PersonID;
			}
		}

		/// <summary>
		/// The linked-files page creates its entry directly. Every other detail page gets a context
		/// menu built for its page name.
		/// </summary>
		private void CmdNewDetail_Execute(object sender, EventArgs e)
		{
			if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailVerknuepfteDateien)
			{
				this.NewVerknuepfteDatei();
			}
			else
			{
				this.CreateCMI_DetailNew(OkNavigatorDetail.SelectedPage.Name);
			}
			
		}

		private void DGVDetailKorrespondenz_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Double clicks on the header row, or while the edit command is disabled, are ignored.
			if (e.RowIndex != -1 && CmdEditDetail.Enabled == true)
			{
				CmdEditDetail.PerformExecute();
			}
		}

		/// <summary>
		/// Dispatches by the selected detail page, and a page not listed does nothing. The
		/// linked-files page builds an edit menu instead of editing directly.
		/// </summary>
		private void CmdEditDetail_Execute(object sender, EventArgs e)
		{
			if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailVorgaenge)
			{
				this.EditVorgang(sender, e);
			}
			else if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailKorrespondenz)
			{
				this.EditKorrespondenz(sender, e);
			}
			else if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailKundenVonV)
			{
				this.EditKunden(sender, e);
			}
			else if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailOffenePosten)
			{
				EditOffenenPosten(sender, e);
			}
			else if (OkNavigatorDetail.SelectedPage.Name == PageName_PageDetailVerknuepfteDateien)
			{
				this.CreateCMI_DetailEdit(OkNavigatorDetail.SelectedPage.Name);
			}
		}
	}
}
