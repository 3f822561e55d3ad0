/*
 * Prepares the grid's article search triggers just before their search dialog or drop-down opens.
 * BeforeSearchCall_Artikel reads the article key of the current grid row and picks a search type
 * from the trigger that fired; for drop-downs it uses the row's Typ column instead. It then fills
 * the trigger's Owner.Settings from Config and from user rights, combines ArtikelPreFilter into
 * the preselect condition, and registers a one-shot AfterSearchCall handler that writes the
 * dialog's final settings back into Config. The two lazily built static conditions are shared by
 * every instance, and SetIfNotDbNull is a standalone row-copy helper.
 */
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using DatVis = IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice.ID;
using GUI = IxvoTia.OfficeKit.Shared.DataBaseSearch;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
	public partial class ArtikelGridHelper
		: System.ComponentModel.Component,
		  System.ComponentModel.ISupportInitialize
		, IxvoTia.OfficeKit.Memento.IMementoOwner, INeedOwnedSearchDefinitionExtender
	{
		/// <summary>
		/// Copies sourceRow[sColumn] into targetRow[tColumn] unless the source is DBNull, so an
		/// existing target value survives a null source. Only if setIfNull is given and the target
		/// is still DBNull or null is the fallback written. Example: with setIfNull = 0 and both
		/// cells DBNull, the target becomes 0.
		/// </summary>
		private static void SetIfNotDbNull<ValueType>(
			  System.Data.DataRow targetRow, System.Data.DataColumn tColumn
			, System.Data.DataRow sourceRow, System.Data.DataColumn sColumn
			, System.Nullable<ValueType> setIfNull = null)
			where ValueType : struct
		{
			object o = sourceRow[sColumn];
			if (!o.Equals(System.DBNull.Value))
			{
				targetRow[tColumn] = o;
			}
			if (setIfNull != null)
			{
				// DBNull.Value is a singleton, so the reference comparison detects it.
				if (
					targetRow[tColumn] == System.DBNull.Value
					||
					targetRow[tColumn] == null
					)
				{
					// The fallback is written only if the column type accepts ValueType: an Int64
					// column with ValueType int fails IsAssignableFrom and stays DBNull.
					if (tColumn.DataType.IsAssignableFrom(typeof(ValueType)))
					{
						targetRow[tColumn] = setIfNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Wichtig: Ist eine ENTKOPPELTE Bedingung! Die Objekte sind "frei stehend"
		/// und benötigen damit einen extra Owner (z.B. FROM). Wird deshalb aber auch
		/// systematisch so gerendert!
		/// </summary>
		private static IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<bool> sqlArtikelCombi
		{
			get
			{
				// Built on first access and then reused by every instance; the condition matches
				// article type KombinationArtikel or Leistung.
				if (_sqlArtikelCombi == null)
				{
					var tArt = new TArtikel();
					var tArtTyp = new TArtikelTyp_FixedChoice();
					_sqlArtikelCombi =
						new IxvoTia.OfficeKit.Data.Conditions.Logic.OR(
							//Kombiprodukt -> immer OK
							new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int>(
									new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey),
									new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.KombinationArtikel)
								),
							new IxvoTia.OfficeKit.Data.Conditions.Compare.EQUAL<int>(
									new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey),
									new IxvoTia.OfficeKit.Data.Conditions.Objects.LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Leistung)
								)
							);
				}
				return _sqlArtikelCombi;
			}
		}
		/// <summary>
		/// Wichtig: Ist eine ENTKOPPELTE Bedingung! Die Objekte sind "frei stehend"
		/// und benötigen damit einen extra Owner (z.B. FROM). Wird deshalb aber auch
		/// systematisch so gerendert!
		/// </summary>
		private static IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<bool> sqlArtikelDrop
		{
			get
			{
				// Built once on first access; matches Einzelartikel, KombinationArtikel or
				// Leistung through a single IN list.
				if (_sqlArtikelDrop == null)
				{
					var tArt = new TArtikel();
					var tArtTyp = new TArtikelTyp_FixedChoice();
					_sqlArtikelDrop =
						new IxvoTia.OfficeKit.Data.Conditions.Compare.IN<int>(
							new IxvoTia.OfficeKit.Data.Conditions.Objects.FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey),
							new SqlConditionObjectArray<int>(
									new SqlConditionObject<int>[] {
										//Einzelartikel immer akzeptiert
										new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Einzelartikel),
										//Kombiprodukt immer akzeptiert
										new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.KombinationArtikel),
										//Leistung immer akzeptiert
										new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Leistung)
									}
								)
							);
				}
				return _sqlArtikelDrop;
			}
		}
		/// <summary>
		/// Handler for the search triggers' before-search event. Setting e.Cancel stops the search,
		/// and returning early skips both the prefilter and the after-search write-back.
		/// </summary>
		private void BeforeSearchCall_Artikel(
			  object sender
			, CancelEventArgs e
			)
		{
			// A sender that is not a SearchTrigger is ignored without cancelling.
			OKDataBaseSearch.SearchTrigger ST = sender as OKDataBaseSearch.SearchTrigger;
			if (ST == null)
			{
				return;
			}
			ST.Owner.Settings.CallingPluginColor = this.PCS.refColor;
			// The new-row flag always comes from the ArtikelBezeichnung trigger, whichever trigger
			// fired; on a new row no old value is read.
			bool isNew = this.searchTrigger_ArtikelBezeichnung.DGV_LeavingCellInNewRow;
			object oldValue = null;
			if (!isNew)
			{
				// CurrentCellAddress.Y is -1 when there is no current cell, which leaves oldValue
				// null.
				int rowIndex = this.DGVArtikel.CurrentCellAddress.Y;
				if (rowIndex > -1)
				{
					System.Data.DataRow dr = (this.DGVArtikel.DataSource as BindingSource).GetDataRow(rowIndex);
					if (dr != null)
					{
						oldValue = dr[DataColumnParser.FindColumn("Artikel", dr.Table)];
					}
				}
			}
			// The dialog starts on the row's current article key; DBNull, a non-int value, a new
			// row or no current cell all give -1.
			ST.InitialPrimaryKey = (oldValue is int) ? (int)oldValue : -1;
			// The original column list is kept because the branches below may overwrite
			// SearchColumn; drop-down searches shorten it from this value and restore it after the
			// search.
			var lastSearchColumns = ST.SearchColumn;
			ArtikelSearchType searchTypeEnum = ArtikelSearchType.Unknown;
			if (ST == searchTrigger_ArtikelFull_Single)
			{

				// Without the edit right the edit button is hidden, and without the create right
				// the new-button split entries are cleared.
				if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Dokument, UserAccessRights.Right.Bearbeiten))
				{
					ST.Owner.Settings.UseEditButton = false;
				}
				if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Dokument, UserAccessRights.Right.Erstellen))
				{
					ST.Owner.Settings.NewButtonSplitEntries = null;
				}
				//Preselect: Einzelartikel, Freitext
				TArtikel tArt = new TArtikel();
				TArtikelTyp_FixedChoice tArtTyp = new TArtikelTyp_FixedChoice();
				ST.Owner.Settings.Preselect =
					new OR(
						new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey), new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Einzelartikel))
						, new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey), new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Freitext))
						)
					;
				ST.Owner.Settings.ExtraDetailView = SearchSettings.ExtraView.EK_VK_Fixed;
				// Assigned before the following lines, which write ExtraViewMemento and ColumnName
				// through this object.
				ST.Owner.Settings.ExtraDetailInitSettings = this.ArtikelPreisViewSettings;
				// A configured column overrides the trigger's column only when non-empty;
				// otherwise the current SearchColumn stays.
				if( !String.IsNullOrEmpty(this.Config.EinzelArtikelSearch_SearchColumn) )
				{
					ST.SearchColumn = this.Config.EinzelArtikelSearch_SearchColumn;
				}
				ST.Owner.Settings.ExtraDetailInitSettings.ExtraViewMemento = this.Config.EinzelArtikelSearch_ExtraView;
				ST.Owner.Settings.SearchDialogMemento = this.Config.EinzelArtikelSearch;
				// The detail column name is the article table name, an underscore and the VK price
				// table name.
				ST.Owner.Settings.ExtraDetailInitSettings.ColumnName = tArt.Name + "_" + new TArtikelPreisVK().Name;
				ST._InitialSearchText = null;
				ST.Owner.Settings.NewButtonSubTypes = new string[] { "Einzelartikel", "Freitext" };
				ST.Owner.Settings.InitWithFullSet = this.Config.EinzelArtikelSearch_InitWithFullSet;

				searchTypeEnum = ArtikelSearchType.FullSearch_Single;
			}
			else if (ST == searchTrigger_ArtikelFull_Combi)
			{
				if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Dokument, UserAccessRights.Right.Bearbeiten))
				{
					ST.Owner.Settings.UseEditButton = false;
				}
				if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Dokument, UserAccessRights.Right.Erstellen))
				{
					ST.Owner.Settings.NewButtonSplitEntries = null;
				}
				// Preselect: Artikelkombination -> ALT: 'KombiProdukt'
				TArtikel tArt = new TArtikel();
				// Uses the shared static condition: combination articles or Leistung.
				ST.Owner.Settings.Preselect = sqlArtikelCombi;
				ST.Owner.Settings.ExtraDetailView = SearchSettings.ExtraView.EK_VK_Fixed;
				ST.Owner.Settings.ExtraDetailInitSettings = this.ArtikelGroupDetailViewSettings;
				if( !String.IsNullOrEmpty(this.Config.KombiArtikelSearch_SearchColumn) )
				{
					ST.SearchColumn = this.Config.KombiArtikelSearch_SearchColumn;
				}
				ST.Owner.Settings.ExtraDetailInitSettings.ExtraViewMemento = this.Config.KombiArtikelSearch_ExtraView;
				ST.Owner.Settings.SearchDialogMemento = this.Config.KombiArtikelSearch;
				ST.Owner.Settings.ExtraDetailInitSettings.ColumnName = tArt.Name + "_" + new TArtikelSetDetail().Name;
				ST._InitialSearchText = null;
				ST.Owner.Settings.NewButtonSubTypes = new string[] { String.Empty };
				ST.Owner.Settings.InitWithFullSet = this.Config.KombiArtikelSearch_InitWithFullSet;

				searchTypeEnum = ArtikelSearchType.FullSearch_Combi;
				// Overrides the key set above, so the combination search never opens on the row's
				// current article.
				ST.InitialPrimaryKey = -1;
			}
			else
			{
				//Preselect keine Vorgabe nach Vorgabe!
				ST.Owner.Settings.Preselect = null;
				// Full dialog without a type filter; Preselect was cleared just above.
				if (!ST.IsDropDown)
				{
					if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Dokument, UserAccessRights.Right.Bearbeiten))
					{
						ST.Owner.Settings.UseEditButton = false;
					}
					if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Dokument, UserAccessRights.Right.Erstellen))
					{
						ST.Owner.Settings.NewButtonSplitEntries = null;
					}
					ST.Owner.Settings.ExtraDetailView = SearchSettings.ExtraView.EK_VK_Fixed;
					ST.Owner.Settings.SearchDialogMemento = this.Config.EinzelArtikelSearch;
					if( !String.IsNullOrEmpty(this.Config.ArtikelSearch_SearchColumn) )
					{
						ST.SearchColumn = this.Config.ArtikelSearch_SearchColumn;
					}

					// No ExtraDetailInitSettings is assigned in this branch, so the object already
					// on the owner must exist here.
					ST.Owner.Settings.ExtraDetailInitSettings.ExtraViewMemento = this.Config.ArtikelSearch_ExtraView;
					ST.Owner.Settings.SearchDialogMemento = this.Config.ArtikelSearch;
					ST.Owner.Settings.ExtraDetailInitSettings.ColumnName =
						  (new TArtikel()).Name + "_"
						+ (new TArtikelPreisVK()).Name;
					ST._InitialSearchText = null;
					ST.Owner.Settings.NewButtonSubTypes = new string[] { "Einzelartikel", "Freitext", "Artikelkombination" };
					ST.Owner.Settings.InitWithFullSet = this.Config.ArtikelSearch_InitWithFullSet;
					searchTypeEnum = ArtikelSearchType.FullSearch_Unfiltered;
				}
				else
				{
					// Drop-Down-Version -> SearchColumn/Preselect benötigt!
					DataRowView drv = (this.DGVArtikel.DataSource.Current as DataRowView);
					// The row's Typ value selects which article types the drop-down offers.
					DataColumn dcTyp = DataColumnParser.FindColumn("Typ", drv.Row.Table);
					object o = drv[dcTyp.ColumnName];
					// A non-int Typ such as DBNull becomes -1, which reaches the default case and
					// cancels.
					DatVis vis = (o is int) ? (DatVis)o : (DatVis)(-1);
					switch (vis)
					{
					case DatVis.Artikel:
					case DatVis.Menge_Artikel:
					case DatVis.Menge_Artikel_EKfix:
					case DatVis.Universalpreis:
					case DatVis.fixierter_Positionseinzelpreis:
						{
							//Artikel, Artikelkombination, Leistung
							TArtikel tArt = new TArtikel();
							TArtikelTyp_FixedChoice tArtTyp = new TArtikelTyp_FixedChoice();

							// In Grundeinstellung mode only Einzelartikel is offered; otherwise
							// the three types in sqlArtikelDrop are.
							if (this.CallMode == CallModes.Grundeinstellung)
							{
								//nur Einzelartikel
								ST.Owner.Settings.Preselect =
									new IN<int>(
															new FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey)
														, new IxvoTia.OfficeKit.Data.Conditions.SqlConditionObjectArray<int>(
																new IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<int>[] {
																	new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Einzelartikel)
																}
															)
													)
												;
							}
							else
							{
								ST.Owner.Settings.Preselect = sqlArtikelDrop;
							}

							ST.Owner.Settings.SearchDialogMemento = this.Config.ArtikelDropDownSearch;
							ST.Owner.Settings.DropDown_NewButtonText = "Neuer Artikel";
							searchTypeEnum = ArtikelSearchType.DropDown_Artikel;
						}; break;
					case DatVis.Positionstemplate:
						{
							//Freitext
							TArtikel tArt = new TArtikel();
							TArtikelTyp_FixedChoice tArtTyp = new TArtikelTyp_FixedChoice();
							// Positionstemplate rows only offer Freitext articles.
							ST.Owner.Settings.Preselect =
								new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(tArt.Name, tArtTyp.PrimaryKey), new LITERAL<int>((int)TArtikelTyp_FixedChoice.ID.Freitext))
								;
							ST.Owner.Settings.SearchDialogMemento = this.Config.FreitextDropDownSearch;
							ST.Owner.Settings.DropDown_NewButtonText = "Neuer Freitext";
							searchTypeEnum = ArtikelSearchType.DropDown_Freitext;
						}; break;
					case DatVis.Seitentemplate:
					case DatVis.Aktenstempel:
					case DatVis.Umschlag:
					case DatVis.Wasserzeichen:
					case DatVis.Dokument_Spalte2:
					case DatVis.Dokument_Spalte3:
					case DatVis.Dokument_Haupttext:
					// Every other row type, and any unknown value, cancels the search.
					default:
						{
							e.Cancel = true;
						}; return;
					}
					// When the cell is unedited, the column list holds several names and the cell
					// text itself contains a comma, the search is narrowed to the first listed
					// column: "Nummer,Bezeichnung" becomes "Nummer". The AfterSearchCall handler
					// restores the full list.
					if (   (!this.DGVArtikel.IsCurrentCellDirty)
						&& ST.SearchColumn.Contains(",")
						&& this.DGVArtikel.CurrentCell.Value.ToString().Contains(",")
						)
					{
						ST.SearchColumn =
							lastSearchColumns.Substring(
								0
								, lastSearchColumns.IndexOf(','));
					}
					// Drop-downs show no extra detail view, so the settings object is cleared as
					// well.
					ST.Owner.Settings.ExtraDetailView = SearchSettings.ExtraView.None;
					ST.Owner.Settings.ExtraDetailInitSettings = null;
				}
			}
			// Vorfilter für Dialog-EKs-Anzeige
			Int32[][] prefEks = new int[ST.Owner.Settings.ExtraControlInitSettings.SelectionDisplayText.Length][];
			// The array is attached before it is filled; the settings hold the same array
			// reference, so the filled entries are visible there.
			ST.Owner.Settings.ExtraControlInitSettings.SelectionExtraValues = prefEks;
			for (int i = 0; i < prefEks.Length; i++)
			{
				prefEks[i] = new int[] { i, (i == this.Preisgruppe) ? 1 : 0 };
			}
			// The prefilter is combined with the preselect by search type; combination full
			// searches and unknown types get no prefilter.
			if (this.ArtikelPreFilter != null)
			{
				switch (searchTypeEnum)
				{
				case ArtikelSearchType.FullSearch_Single:
				case ArtikelSearchType.DropDown_Freitext:
					{
						// With no preselect the prefilter is used alone; otherwise both must match
						// (AND). The cast assumes Preselect holds a boolean condition.
						if (ST.Owner.Settings.Preselect == null)
						{
							ST.Owner.Settings.Preselect = this.ArtikelPreFilter;
						}
						else
						{
							ST.Owner.Settings.Preselect =
								new IxvoTia.OfficeKit.Data.Conditions.Logic.AND(this.ArtikelPreFilter, (SqlConditionObject<bool>)ST.Owner.Settings.Preselect);
						}
					}; break;
				case ArtikelSearchType.FullSearch_Unfiltered:
				case ArtikelSearchType.DropDown_Artikel:
					{
						// Here the prefilter is widened with the combination/Leistung condition,
						// so those articles pass it even when the prefilter rejects them.
						OR freitextFilter =
							new OR(
								this.ArtikelPreFilter,
								ArtikelGridHelper.sqlArtikelCombi
							);
						if (ST.Owner.Settings.Preselect == null)
						{
							ST.Owner.Settings.Preselect = freitextFilter;
						}
						else
						{
							ST.Owner.Settings.Preselect =
								new AND(freitextFilter, (SqlConditionObject<bool>)ST.Owner.Settings.Preselect);
						}
					}; break;
					case ArtikelSearchType.Unknown:
					default:
					{
					}; break;
				}
			}
			// Declared as null first so the lambda can refer to itself when unsubscribing.
			EventHandler AfterSearchCall_Once = null;
			AfterSearchCall_Once = (Object Sender, System.EventArgs Args) =>
				{
					// Unsubscribes first, so each before-search call adds exactly one handler and
					// it runs for only one search.
					ST.AfterSearchCall -= AfterSearchCall_Once;
					// Saves what the user changed in the dialog back into Config and the view
					// settings, keyed by the search type captured above; drop-downs save only
					// their memento.
					switch (searchTypeEnum)
					{
					case ArtikelSearchType.FullSearch_Combi:
						{
							this.ArtikelGroupDetailViewSettings = ST.Owner.Settings.ExtraDetailInitSettings;
							this.Config.KombiArtikelSearch_SearchColumn = ST.SearchColumn;
							this.Config.KombiArtikelSearch_ExtraView = ST.Owner.Settings.ExtraDetailInitSettings.ExtraViewMemento;
							this.Config.KombiArtikelSearch = ST.Owner.Settings.SearchDialogMemento;
							this.Config.KombiArtikelSearch_InitWithFullSet = ST.Owner.Settings.InitWithFullSet;
						}; break;
					case ArtikelSearchType.FullSearch_Single:
						{
							this.ArtikelPreisViewSettings = ST.Owner.Settings.ExtraDetailInitSettings;
							this.Config.EinzelArtikelSearch_SearchColumn = ST.SearchColumn;
							this.Config.EinzelArtikelSearch_ExtraView = ST.Owner.Settings.ExtraDetailInitSettings.ExtraViewMemento;
							this.Config.EinzelArtikelSearch = ST.Owner.Settings.SearchDialogMemento;
							this.Config.EinzelArtikelSearch_InitWithFullSet = ST.Owner.Settings.InitWithFullSet;
						}; break;
					case ArtikelSearchType.FullSearch_Unfiltered:
						{
							this.ArtikelPreisViewSettings = ST.Owner.Settings.ExtraDetailInitSettings;
							this.Config.ArtikelSearch_SearchColumn = ST.SearchColumn;
							this.Config.ArtikelSearch_ExtraView = ST.Owner.Settings.ExtraDetailInitSettings.ExtraViewMemento;
							this.Config.ArtikelSearch = ST.Owner.Settings.SearchDialogMemento;
							this.Config.ArtikelSearch_InitWithFullSet = ST.Owner.Settings.InitWithFullSet;
						}; break;
					case ArtikelSearchType.DropDown_Artikel:
						{
							// Restores the column list that may have been shortened to its first
							// column before the search.
							ST.SearchColumn = lastSearchColumns;
							this.Config.ArtikelDropDownSearch = ST.Owner.Settings.SearchDialogMemento;
						}; break;
					case ArtikelSearchType.DropDown_Freitext:
						{
							ST.SearchColumn = lastSearchColumns;
							this.Config.FreitextDropDownSearch = ST.Owner.Settings.SearchDialogMemento;
						}; break;
					default:
						{
						}; break;
					}
				};
			ST.AfterSearchCall += AfterSearchCall_Once;
			// The drop-down width limit is set on every call, including full-dialog searches.
			ST.DropDown_MaxWidth = 1024;
		}
	}
}
