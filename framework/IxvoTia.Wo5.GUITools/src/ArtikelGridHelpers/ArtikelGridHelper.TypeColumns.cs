/*
 * Decides, for each line type of an article grid row, which columns are locked, which are listed
 * for cleaning or defaults, and whether a column offers drop-down search. A cell-cancel handler
 * calls DGVArtikel_SetColumnReadOnlyForRow, which reads the row's Typ value, compares it with the
 * cached LastCurrentRowType and only reconfigures the columns when the type has changed. New rows
 * get defaults through the BindingSource AddingNew handler. Search-trigger handlers map the
 * selected article type to plugin creation IDs. The search configuration is kept as a memento that
 * can be split into static search definitions and user state, and merged back.
 */
using static IxvoTia.Wo5.GUITools.OKDataBaseSearch;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.DataBase;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
	public partial class ArtikelGridHelper : Component, ISupportInitialize, IxvoTia.OfficeKit.Memento.IMementoOwner, INeedOwnedSearchDefinitionExtender
	{
		#region artikel search trigger
		/// <summary>
		/// Copies the editing control's text into Bezeichnung; the null check skips the copy when
		/// no editing control is set.
		/// </summary>
		private void BezeichnungEditingControl_TextChanged(object sender, EventArgs e)
		{
			if (BezeichnungEditingControl != null)
			{
				Bezeichnung.Text = BezeichnungEditingControl.Text;
			}
		}
		/// <summary>
		/// Sort comparison on the sorting column's values as strings, ordinal, so "A10" sorts
		/// before "A2" because '1' is below '2'; the column is looked up in the left row's table,
		/// so both rows need that column at the same place.
		/// </summary>
		int DGVArtikelSortGroupChildren(DataRow LS, DataRow RS)
		{
			DataColumn LineTypeColumn = LS.Table.Columns[RowSortingHelper.SortingColumnName];
			return string.CompareOrdinal(LS[LineTypeColumn].ToString(), RS[LineTypeColumn].ToString());
		}
		/// <summary>
		/// Returns false only when both types are among Material, Dienstleistung and Freitext; for
		/// example Material to Freitext stays in context, while Material to Text or Text to
		/// Material returns true.
		/// </summary>
		bool DGVArtikel_TypeChangeCausesContextChange(TVorgangDetailTyp_FixedChoice.ID oldType, TVorgangDetailTyp_FixedChoice.ID newType)
		{
			try
			{
				switch (oldType)
				{
					case TVorgangDetailTyp_FixedChoice.ID.Material:
					case TVorgangDetailTyp_FixedChoice.ID.Dienstleistung:
					case TVorgangDetailTyp_FixedChoice.ID.Freitext:
						switch (newType)
						{
							case TVorgangDetailTyp_FixedChoice.ID.Material:
							case TVorgangDetailTyp_FixedChoice.ID.Freitext:
							case TVorgangDetailTyp_FixedChoice.ID.Dienstleistung:
								return false;
							default:
								return true;
						}
					default:
						return true;
				}
			}
			finally
			{

			}

		}
		/// <summary>
		/// Gives the columns to lock for a line type on top of those whose parsed name is already
		/// read-only; names are matched case-sensitively against the parsed column name, and Brutto
		/// and Netto are in every list, including the default.
		/// </summary>
		string[] DGVArtikel_GetExtraReadOnlyColumns(TVorgangDetailTyp_FixedChoice.ID Typ)
		{
			try
			{
				switch (Typ)
				{
					// A subtotal locks all quantity, price, tax and unit fields; of the named
					// columns only Artikel, Position, Bezeichnung and Artikel Nr stay out of the
					// list.
					case TVorgangDetailTyp_FixedChoice.ID.Zwischensumme:
						return new string[] {
							"Anzahl",
							"Preis",
							"Preis Netto",
							"Preis Brutto",
							"MWSt",
							ZUGFeRD_MWStCategory,
							"Abzug",
							"Einheit",
							ZUGFeRD_Einheit,
							EANCode,
							"Gruppe",
							"Berechnungsvorschrift",
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.GesamtRabatt:
						return new string[] {
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation:
					case TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar:
						return new string[] {
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Geparkt:
					case TVorgangDetailTyp_FixedChoice.ID.Alternativ:
						// Parked and alternative lines also lock Artikel, unlike Material and
						// Dienstleistung.
						return new string[] {
							"Artikel",
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Material:
						return new string[] {
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Dienstleistung:
						return new string[] {
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Freitext:
						return new string[] {
							"Artikel",
							"Brutto",
							"Netto"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Text:
						return new string[] {
							"Anzahl",
							"Preis",
							"Preis Netto",
							"Preis Brutto",
							"MWSt",
							ZUGFeRD_MWStCategory,
							"Abzug",
							"Einheit",
							ZUGFeRD_Einheit,
							EANCode,
							"Gruppe",
							"Berechnungsvorschrift",
							"Brutto",
							"Netto"
						};
					// Headings and additional text also lock Artikel and Artikel Nr, leaving
					// Position and Bezeichnung out of the list.
					case TVorgangDetailTyp_FixedChoice.ID.Überschrift:
					case TVorgangDetailTyp_FixedChoice.ID.Zusatztext:
						return new string[] {
							"Artikel",
							"Anzahl",
							"Preis",
							"Preis Netto",
							"Preis Brutto",
							"MWSt",
							ZUGFeRD_MWStCategory,
							"Abzug",
							"Einheit",
							ZUGFeRD_Einheit,
							EANCode,
							"Artikel Nr",
							"Gruppe",
							"Berechnungsvorschrift",
							"Brutto",
							"Netto"
						};
					// Blank lines lock Position and Bezeichnung as well.
					case TVorgangDetailTyp_FixedChoice.ID.Leerzeile:
						return new string[] {
							"Artikel",
							"Anzahl",
							"Preis",
							"Preis Netto",
							"Preis Brutto",
							"MWSt",
							ZUGFeRD_MWStCategory,
							"Abzug",
							"Einheit",
							ZUGFeRD_Einheit,
							EANCode,
							"Position",
							"Bezeichnung",
							"Artikel Nr",
							"Gruppe",
							"Berechnungsvorschrift",
							"Brutto",
							"Netto"
						};
					// Unknown types lock only the totals, the same as Material.
					default:
						return new string[] {
							"Brutto",
							"Netto"
						};
				}
			}
			finally
			{

			}

		}
		/// <summary>
		/// Lists the column names for cleaning per line type: Freitext, parked, alternative,
		/// heading, additional text, blank line and unknown types list none, all others list
		/// Artikel and Artikel Nr.
		/// </summary>
		string[] DGVArtikel_GetColumnsToClean(TVorgangDetailTyp_FixedChoice.ID Typ)
		{
			try
			{
				switch (Typ)
				{
					case TVorgangDetailTyp_FixedChoice.ID.Zwischensumme:
						return new string[] {
							"Artikel",
							"Artikel Nr"
						};
					case TVorgangDetailTyp_FixedChoice.ID.GesamtRabatt:
						return new string[] {
							"Artikel",
							"Artikel Nr"
						};
					case TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation:
					case TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar:
						return new string[] {
							"Artikel",
							"Artikel Nr"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Geparkt:
					case TVorgangDetailTyp_FixedChoice.ID.Alternativ:
						return new string[0];
					case TVorgangDetailTyp_FixedChoice.ID.Material:
						return new string[] {
							"Artikel",
							"Artikel Nr"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Dienstleistung:
						return new string[] {
							"Artikel",
							"Artikel Nr"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Freitext:
						return new string[0];
					case TVorgangDetailTyp_FixedChoice.ID.Text:
						return new string[] {
							"Artikel",
							"Artikel Nr"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Überschrift:
					case TVorgangDetailTyp_FixedChoice.ID.Zusatztext:
						return new string[0];
					case TVorgangDetailTyp_FixedChoice.ID.Leerzeile:
						return new string[0];
					default:
						return new string[0];
				}
			}
			finally
			{

			}

		}
		/// <summary>
		/// Lists the column names needing defaults; Bezeichnung appears only for GesamtRabatt,
		/// Geparkt, Alternativ and Freitext, and Zwischensumme, Text and unknown types return an
		/// empty array.
		/// </summary>
		string[] DGVArtikel_GetColumnsNeedingDefaults(TVorgangDetailTyp_FixedChoice.ID Typ)
		{
			try
			{
				switch (Typ)
				{
					case TVorgangDetailTyp_FixedChoice.ID.GesamtRabatt:
						return new string[] {
							"Einheit",
							"Anzahl",
							"MWSt",
							"Abzug",
							"Position",
							"Gruppe",
							"Berechnungsvorschrift",
							"Bezeichnung"
						};
					case TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation:
					case TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar:
						return new string[] {
							"Einheit",
							"Anzahl",
							"MWSt",
							"Abzug",
							"Position",
							"Gruppe",
							"Berechnungsvorschrift"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Geparkt:
					case TVorgangDetailTyp_FixedChoice.ID.Alternativ:
						return new string[] {
							"Einheit",
							"Anzahl",
							"MWSt",
							"Abzug",
							"Position",
							"Gruppe",
							"Berechnungsvorschrift",
							"Bezeichnung"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Material:
					case TVorgangDetailTyp_FixedChoice.ID.Dienstleistung:
						return new string[] {
							"Einheit",
							"Anzahl",
							"MWSt",
							"Abzug",
							"Position",
							"Gruppe",
							"Berechnungsvorschrift"
						};
					case TVorgangDetailTyp_FixedChoice.ID.Freitext:
						return new string[] {
							"Einheit",
							"Anzahl",
							"MWSt",
							"Abzug",
							"Position",
							"Gruppe",
							"Berechnungsvorschrift",
							"Bezeichnung"
						};
					default:
						return new string[] { };
				}
			}
			finally
			{

			}

		}
		/// <summary>
		/// Returns false when the grid is read-only, has no data source, or the index lies outside
		/// the rows and is not the new row. Otherwise it returns true, either at once when the row
		/// type equals the cached one or after updating every column's read-only state and
		/// drop-down search.
		/// </summary>
		bool DGVArtikel_SetColumnReadOnlyForRow(int index)
		{
			try
			{
				if (this.DGVArtikel.ReadOnly)
				{
					// Clearing the cache makes the next call after the grid turns editable run the
					// full update instead of matching the old type.
					LastCurrentRowType = null;
					return false;
				}
				BindingSource BSMain = this.DGVArtikel.DataSource;
				if (BSMain == null)
				{
					return false;
				}
				// The bound uses > rather than >=, so an index equal to Count passes and is
				// handled as the new-row position below.
				if (index < 0 || index > BSMain.Count)
				{
					return false;

				}
				// The standard type is used whenever no Int32 type is found, for example DBNull or
				// no default rows.
				TVorgangDetailTyp_FixedChoice.ID ContextType = this.StandardVorgangDetailTyp;
				string[] ExtraReadOnlyColumn;
				if (index == BSMain.Count)
				{
					if (this.DGVArtikel.NewRowIndex != index)
					{
						return false;
					}
					// The new row has no data yet, so its type comes from the first default row;
					// without default rows the cache is left as is and the standard type applies.
					if(DGVArtikel_DefaultRows != null && DGVArtikel_DefaultRows.Length > 0)
					{
						DataColumn Col = DataColumnParser.FindColumn("Typ", DGVArtikel_DefaultRows[0].Table);
						object NewRowType = DGVArtikel_DefaultRows[0][Col.Ordinal];
						//objects werden hier intern als referenz verglichen, bei Int wird geprüft ob der
						//value gleich ist (value_types werden als cpopy übergeben, also ist das a==a)
						if(Object.Equals(NewRowType,LastCurrentRowType))
						{
							return true;
						}
                        else
                        {
							LastCurrentRowType = NewRowType;
						}
						// Only an Int32 is cast; a DBNull type is still cached but keeps the
						// standard context type.
						if(NewRowType is Int32)
						{
							ContextType = (TVorgangDetailTyp_FixedChoice.ID)NewRowType;
						}
					}
				}
				else
				{
					// An existing row's type is read from its DataRowView by the name of the Typ
					// column.
					DataRowView DRV = BSMain[index] as DataRowView;
					DataColumn Col = DataColumnParser.FindColumn("Typ", DRV.Row.Table);
					object RowType = DRV[Col.ColumnName];
					if(Object.Equals(RowType,LastCurrentRowType))
					{
						return true;
					}
					else
					{
						LastCurrentRowType = RowType;
					}
					if(LastCurrentRowType is Int32)
					{
						ContextType = (TVorgangDetailTyp_FixedChoice.ID)RowType;
					}
				}
				ExtraReadOnlyColumn = DGVArtikel_GetExtraReadOnlyColumns(ContextType);
				foreach (DataGridViewColumn Col in this.DGVArtikel.Columns)
				{
					DataColumnParser.DataColumnParseResult Result=new DataColumnParser.DataColumnParseResult(Col.DataPropertyName);
					// A column is locked when its parsed name marks it read-only or its column
					// name is in the type's extra list.
					bool ColShouldBeReadOnly = (Result.IsReadOnly||Array.Exists(ExtraReadOnlyColumn, (string Testee) => { return string.Equals(Result.DataColumnName, Testee); }));
					// Columns are only touched when their state differs, so the special cell style
					// is reapplied only on a change.
					if (Col.ReadOnly!= ColShouldBeReadOnly)
					{
						// The Tag keeps the parsed name, computed on the first change of each
						// column.
						if(Col.Tag == null)
                        {
							Col.Tag = DataColumnParser.GetParsedName(Col.DataPropertyName);
						}
						// When this branch runs for the ZUGFeRD tax category or unit column, it is
						// forced to read-only, and that forced value also turns off its drop-down
						// search below.
						if(Object.Equals(Col.Tag,ZUGFeRD_MWStCategory)||Object.Equals(Col.Tag,ZUGFeRD_Einheit))
                        {
							ColShouldBeReadOnly = true;
						}
						Col.ReadOnly = ColShouldBeReadOnly;
						DGVArtikel.ApplySpecialColumnCellStyle(Col);
					}

					// Drop-down search is set for every column with this interface on each full
					// update, even if its read-only state did not change; a locked column never
					// offers search.
					if (Col is IColumnSearchDropDownHandling)
					{
						IColumnSearchDropDownHandling CSDDH = (IColumnSearchDropDownHandling)Col;
						if (ColShouldBeReadOnly)
						{
							CSDDH.IsDropDownSearch = false;
						}
						else
						{
							if (this.searchTrigger_ArtikelBezeichnung.TriggerColumnName == Result.DataColumnName)
							{
								// Name and number search is offered for Material, Dienstleistung,
								// FixeKalkulation, NichtLieferbar and Text lines.
								CSDDH.IsDropDownSearch = (ContextType == TVorgangDetailTyp_FixedChoice.ID.Material)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Dienstleistung)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Text);
							}
							else if (this.searchTrigger_ArtikelNummer.TriggerColumnName == Result.DataColumnName)
							{
								CSDDH.IsDropDownSearch = (ContextType == TVorgangDetailTyp_FixedChoice.ID.Material)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Dienstleistung)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Text);
							}
							else if (this.searchTrigger_ArtikelPreis.TriggerColumnName == Result.DataColumnName)
							{

								// The conditional operator binds looser than ||, so the whole OR
								// chain is its else branch: in a Bestellung context price search
								// is off for every type, elsewhere it follows the type list
								// without Text.
								CSDDH.IsDropDownSearch = IsBestellung() ? false : (ContextType == TVorgangDetailTyp_FixedChoice.ID.Material)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Dienstleistung)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar);
							}
							else if (this.searchTrigger_ArtikelPreisBrutto.TriggerColumnName == Result.DataColumnName)
							{
								CSDDH.IsDropDownSearch = (ContextType == TVorgangDetailTyp_FixedChoice.ID.Material)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Dienstleistung)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar);
							}
							else if (this.searchTrigger_ArtikelPreisNetto.TriggerColumnName == Result.DataColumnName)
							{
								CSDDH.IsDropDownSearch = (ContextType == TVorgangDetailTyp_FixedChoice.ID.Material)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.FixeKalkulation)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.Dienstleistung)
									|| (ContextType == TVorgangDetailTyp_FixedChoice.ID.NichtLieferbar);
							}
							else if (this.searchTrigger_EinheitLookup.TriggerColumnName == Result.DataColumnName)
							{
								//allow always
								CSDDH.IsDropDownSearch = true;
							}
							else if (this.searchTrigger_MWStLookup.TriggerColumnName == Result.DataColumnName)
							{
								//allow always
								CSDDH.IsDropDownSearch = true;
							}
							else
							{
								// Columns with no matching trigger get no drop-down search.
								CSDDH.IsDropDownSearch = false;
							}
						}
					}//end is dropdownsearch
				}
				// True lets the row be entered with the columns set up for its type.
				return true;
			}
			finally
			{

			}

		}

		/// <summary>
		/// True only when the owner implements IPluginHelperHandling and its config ID contains
		/// "Bestellung", compared case-sensitively.
		/// </summary>
		bool IsBestellung()
		{
			return ((Owner is IPluginHelperHandling) && ((IPluginHelperHandling)Owner).GetPluginInfo().ConfigId.Contains("Bestellung"));
		}

		private void DGVArtikel_CalculateNavigationWrapsRow(object sender, DataGridViewCellCancelEventArgs e)
		{
			// The event is cancelled exactly when the read-only setup refuses the row.
			e.Cancel = !DGVArtikel_SetColumnReadOnlyForRow(e.RowIndex);
		}


		public void ApplySortStringsToRowArray(DataRow[] RowsToSort)
		{
			// Hands the rows to the grid row sorting component, which gives them sort values.
			this.okGridRowSortingArtikel.ApplySorting(RowsToSort);
		}
		#endregion artikel search trigger
		#region umgang mit neuem artikel
		/// <summary>
		/// A row supplied by the grid gets the defaults copied in. When no object is supplied, the
		/// attached DataView creates the row and it is filled with the defaults as it is created,
		/// so every new row starts with defaults.
		/// </summary>
		private void BS_AddingNew(object sender, AddingNewEventArgs e)
		{
			if (e.NewObject is DataRowView GridExoticType)
			{
				// A row handed in by the grid gets the defaults at once.
				this.DGVArtikel_CopyDefaults(GridExoticType.Row);
			}
			else if (e.NewObject == null)
			{
				// Mono: BindingSource.AddNew fügt ein hier geliefertes Objekt noch einmal in die Liste ein („Cannot add external
				// objects to this list“); ohne Objekt legt die Liste (DataView.AddNew) die Zeile selbst an, die Vorgaben beim Anlegen.
				// Ohne Sortierwert (den etwa der Vorgang neuen Zeilen selbst gibt) kommt sie wie die der Suche ans Ende.
				DataTable Tabelle = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)sender);
				// The handler is declared as null first so the lambda can refer to itself and
				// unsubscribe; it detaches on its first call, so only the next row the table
				// creates gets defaults.
				DataTableNewRowEventHandler Vorgaben = null;
				Vorgaben = (s, a) => { Tabelle.TableNewRow -= Vorgaben; this.DGVArtikel_CopyDefaults(a.Row);
					// A row that already has a sort value keeps it; one with DBNull is inserted at
					// position Rows.Count, the end.
					if (a.Row[okGridRowSortingArtikel.SortingColumnName] is DBNull) okGridRowSortingArtikel.InsertAt(Tabelle.Rows.Count, new DataRow[] { a.Row }, false, true); };
				Tabelle.TableNewRow += Vorgaben;
			}
		}
		/// <summary>
		/// Drop search watching is turned off during initialization, but only when a grid is set.
		/// </summary>
		public void BeginInit()
		{
			if (this.DGVArtikel != null)
			{
				DGVArtikel_DeactivateDropSearchWatching();
			}
		}
		/// <summary>
		/// After initialization the extra setup runs before watching is turned on again.
		/// </summary>
		public void EndInit()
		{
			ExtraInit();
			DGVArtikel_ActivateDropSearchWatching();
		}
		#endregion umgang mit neuem artikel
		#region desinger user events
		/// <summary>
		/// Raised with the article ID and type when an existing article is to be edited.
		/// </summary>
		public event ArtikelEditRequestNotification NotifyArtikelEditRequest;
		/// <summary>
		/// Uses only the first row of the first result table; text blocks and unknown types get a
		/// null creation ID and no notification. The (int) unboxing needs the primary key value to
		/// be an Int32.
		/// </summary>
		private void RequestEditPluginID_Artikel(object sender,SearchTrigger.RequestPluginCreationIDEventArgs e)
		{
			if (e.HasResultSet)
			{
				DataTable Table = e.ResultSet.Tables[0];
				DataColumn TypeCol = DataColumnParser.FindColumn("ArtikelTyp", Table);
				TArtikelTyp_FixedChoice.ID ArtikelTypID= (TArtikelTyp_FixedChoice.ID)Table.Rows[0][TypeCol];
				switch (ArtikelTypID)
				{
					case TArtikelTyp_FixedChoice.ID.Einzelstück:
						e.CreationID = "KIT.ArtikelDiskret.Bearbeiten+Einzelartikel";
						break;
					case TArtikelTyp_FixedChoice.ID.Textbaustein:
						e.CreationID = null;
						break;
					case TArtikelTyp_FixedChoice.ID.Kombistück:
						e.CreationID = "KIT.ArtikelKombinationDiskret.Bearbeiten+Artikelkombination";
						break;
					case TArtikelTyp_FixedChoice.ID.Freitext:
						e.CreationID = "KIT.ArtikelDiskret.Bearbeiten+Freitext";
						break;
					default:
						e.CreationID = null;
						break;
				}
				if (e.CreationID != null && NotifyArtikelEditRequest != null)
				{
					int ArtikelID=(int)Table.Rows[0][DbManager.EnsurePrimaryKey(Table, false)[0]];
					NotifyArtikelEditRequest(ArtikelID,ArtikelTypID);
				}
			}
		}
		/// <summary>
		/// Picks the creation ID for a new article: the sender fixes a subtype, a valid SubAction
		/// can replace it from the owner search's settings, and the selected article's type chooses
		/// between copy and template. For example, the combination trigger with a selected
		/// Kombistück gives NeuAlsKopie+Artikelkombination, and with an Einzelstück gives
		/// NeuVonTemplate+Artikelkombination.
		/// </summary>
		private void RequestNewPluginID_Artikel(object sender,SearchTrigger.RequestPluginCreationIDEventArgs e)
		{
			string SubType="Einzelartikel";
			OKDataBaseSearch OwnerSearch=null;
			// Starts as -1 and keeps it when there is no result set.
			TArtikelTyp_FixedChoice.ID ArtikelTypID = (TArtikelTyp_FixedChoice.ID)(-1);
			if (e.HasResultSet)
			{
				DataTable Table=e.ResultSet.Tables[0];
				DataColumn TypeCol=DataColumnParser.FindColumn("ArtikelTyp",Table);
				ArtikelTypID=(TArtikelTyp_FixedChoice.ID)Table.Rows[0][TypeCol];
			}
			if(sender==this.searchTrigger_ArtikelFull)
			{
				OwnerSearch = this.searchTrigger_ArtikelFull.Owner;
			}
			else if(sender == this.searchTrigger_ArtikelFull_Single)
			{
				OwnerSearch = this.searchTrigger_ArtikelFull_Single.Owner;
			}
			else if (sender == this.searchTrigger_ArtikelFull_Combi)
			{
				SubType = "Artikelkombination";
				OwnerSearch = this.searchTrigger_ArtikelFull_Combi.Owner;
			}
			else if (sender == this.searchTrigger_ArtikelNummer || sender == searchTrigger_ArtikelBezeichnung)
			{
				// Number and name triggers take the subtype from the drop-down button text and
				// leave OwnerSearch null, so SubAction is not used for them.
				string ButtonText = ((SearchTrigger)sender).Owner.Settings.NewButtonText_DropDownMode;
				if (ButtonText != null)
				{
					if (ButtonText.Contains("Freitext"))
					{
						SubType = "Freitext";
					}
					else
					{
						SubType = "Einzelartikel";
					}
				}
				else
				{
					// Returning here leaves CreationID as it was.
					return;
				}
			}
			if (OwnerSearch != null)
			{
				// SubAction must index into NewButtonSubTypes; an empty entry keeps the subtype
				// set so far.
				if (e.SubAction >= 0 && e.SubAction < OwnerSearch.Settings.NewButtonSubTypes.Length)
				{
					string NewArtikelType = OwnerSearch.Settings.NewButtonSubTypes[e.SubAction];
					if (!string.IsNullOrEmpty(NewArtikelType))
					{
						SubType = NewArtikelType;
					}
				}
			}
			switch (SubType)
			{
				case "Einzelartikel":
					e.CreationID = (ArtikelTypID == TArtikelTyp_FixedChoice.ID.Einzelstück) ? "KIT.ArtikelDiskret.NeuAlsKopie+Einzelartikel" : "KIT.ArtikelDiskret.NeuVonTemplate+Einzelartikel";
					break;
				case "Freitext":
					e.CreationID = (ArtikelTypID == TArtikelTyp_FixedChoice.ID.Freitext) ? "KIT.ArtikelDiskret.NeuAlsKopie+Freitext" : "KIT.ArtikelDiskret.NeuVonTemplate+Freitext";
					break;
				case "Artikelkombination":
					e.CreationID = (ArtikelTypID == TArtikelTyp_FixedChoice.ID.Kombistück) ? "KIT.ArtikelKombinationDiskret.NeuAlsKopie+Artikelkombination" : "KIT.ArtikelKombinationDiskret.NeuVonTemplate+Artikelkombination";
					break;
				// Any other subtype from the settings is handled like Einzelartikel.
				default:
					e.CreationID = (ArtikelTypID == TArtikelTyp_FixedChoice.ID.Einzelstück) ? "KIT.ArtikelDiskret.NeuAlsKopie+Einzelartikel" : "KIT.ArtikelDiskret.NeuVonTemplate+Einzelartikel";
					break;
			}
		}
		#endregion designer user events
		#region Models
		/// <summary>
		/// Returns true when the row belongs to the grid's table and, for some default row, no
		/// primary key mismatch is found; only the primary key column is compared. For example, key
		/// 5 against a default row with key 5 gives true, while key 7 against key 5 moves on to the
		/// next default row. Indexes follow the default row's item count, so both tables need the
		/// same column layout.
		/// </summary>
		public bool DGVArtikel_IsDefaultRow(DataRow dataRow)
		{
			if(this.DGVArtikel_DefaultRows==null)
			{
				return false;
			}
			if(dataRow.Table==DataTableInBindingSourceTools.GetAttachedDataTable(this.DGVArtikel.DataSource))
			{
				foreach(DataRow DR in this.DGVArtikel_DefaultRows)
				{
					bool ItemsAreEqual=false;
					for(int i=0;i<DR.ItemArray.Length;i++)
					{
						if ((object.ReferenceEquals(dataRow.Table.Columns[i], DbManager.EnsurePrimaryKey(dataRow.Table, false)[0]))&&
								(!object.Equals(dataRow.ItemArray[i], DR.ItemArray[i])))
						{
							ItemsAreEqual=true;
							break;
						}
					}
					if(!ItemsAreEqual)
					{
						return true;
					}
				}
				return false;
			}
			return false;
		}
		#endregion intern_helper


		/// <summary>
		/// Returns the Config object itself, not a copy.
		/// </summary>
		public IxvoTia.OfficeKit.Memento.IMemento GetState()
		{
			return this.Config;
		}
		/// <summary>
		/// Only a SearchGridConfigs is taken over, anything else is ignored; the result is false in
		/// every case.
		/// </summary>
		public bool SetState(IxvoTia.OfficeKit.Memento.IMemento State)
		{
			if (State is SearchGridConfigs)
			{
				this.Config = ((SearchGridConfigs)State);
			}
			return false;
		}
		public void SerializeState(string Path)
		{
			this.GetState().SerializeToDisk(Path);
		}
		public bool DeserializeState(string Path)
		{
			// Passes on SetState's result, so it is always false.
			return this.SetState(IxvoTia.OfficeKit.Memento.Memento.Deserializer.FromDisk(Path, false));
		}

		/// <summary>
		/// Moves the five search definitions out of the given state into a new object and sets them
		/// to null in the input, so the input is changed. Returns null when the input is not a
		/// SearchGridConfigs or none of the five was set, leaving the input as it was.
		/// </summary>
		public static IxvoTia.OfficeKit.Memento.Memento SeperateStaticFromUserState(IxvoTia.OfficeKit.Memento.Memento FullState)
		{
			SearchGridConfigs Full = FullState as SearchGridConfigs;
			if (Full == null)
			{
				return null;
			}
			SearchGridConfigs Static = new SearchGridConfigs();
			bool HadStaticSeperation = false;
			if (Full.EinheitSearch != null)
			{
				Static.EinheitSearch = Full.EinheitSearch;
				HadStaticSeperation = true;
				Full.EinheitSearch = null;
			}
			if (Full.MWStSearch != null)
			{
				Static.MWStSearch = Full.MWStSearch;
				HadStaticSeperation = true;
				Full.MWStSearch = null;
			}
			if (Full.PreisSearch != null)
			{
				Static.PreisSearch = Full.PreisSearch;
				HadStaticSeperation = true;
				Full.PreisSearch = null;
			}
			if (Full.FreitextDropDownSearch != null)
			{
				Static.FreitextDropDownSearch = Full.FreitextDropDownSearch;
				HadStaticSeperation = true;
				Full.FreitextDropDownSearch = null;
			}
			if (Full.ArtikelDropDownSearch != null)
			{
				Static.ArtikelDropDownSearch = Full.ArtikelDropDownSearch;
				HadStaticSeperation = true;
				Full.ArtikelDropDownSearch = null;
			}
			if (HadStaticSeperation==false)
			{
				return null;
			}
			return Static;
		}
		/// <summary>
		/// Fills each of the five search definitions the user state lacks from the static state,
		/// changing and returning the user object. A user state that is not a SearchGridConfigs
		/// gives the static state back, and a static state that is not one gives the user state
		/// back, even null. After a split, a merge restores the five fields.
		/// </summary>
		public static IxvoTia.OfficeKit.Memento.Memento MergeStaticWithUserState(IxvoTia.OfficeKit.Memento.Memento Static, IxvoTia.OfficeKit.Memento.Memento User)
		{
			if (Static is SearchGridConfigs)
			{
				if (User is SearchGridConfigs)
				{
					SearchGridConfigs UserFull = (SearchGridConfigs)User;
					SearchGridConfigs StaticFull=(SearchGridConfigs)Static;
					if(UserFull.PreisSearch == null)
                    {
						UserFull.PreisSearch = StaticFull.PreisSearch;
					}
					if (UserFull.MWStSearch == null)
					{
						UserFull.MWStSearch = StaticFull.MWStSearch;
					}
					if (UserFull.EinheitSearch == null)
					{
						UserFull.EinheitSearch = StaticFull.EinheitSearch;
					}
					if (UserFull.ArtikelDropDownSearch == null)
					{
						UserFull.ArtikelDropDownSearch = StaticFull.ArtikelDropDownSearch;
					}
					if (UserFull.FreitextDropDownSearch == null)
					{
						UserFull.FreitextDropDownSearch = StaticFull.FreitextDropDownSearch;
					}
					return User;
				}
				else
				{
					return Static;
				}
			}
			else
			{
				return User;
			}
		}
	}
}
