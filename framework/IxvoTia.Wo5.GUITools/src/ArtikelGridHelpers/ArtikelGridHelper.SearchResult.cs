/*
 * Handles what article searches return for the article grid: found article rows become grid rows
 * through DGVArtikel_CopySimpleArtikel or DGVArtikel_CreateDetailGroup. Those rows get their
 * display position from okGridRowSortingArtikel.InsertAt and are then added to the DataTable
 * behind the grid. One handler serves the description search trigger and one serves drop-down
 * searches in a grid column; the latter also reports the finishing action and cell navigation back
 * through the event args. The article type decides whether one row is filled, a head row comes
 * with its set children, or a group expands into its children. A delivered data set ends with
 * SetDirty.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
	/// <summary>
	/// Artikel-Datenfelder mit Suchfunktion
	/// </summary>
	public partial class ArtikelGridHelper
		: Component, ISupportInitialize, IMementoOwner, INeedOwnedSearchDefinitionExtender
	{
		/// <summary>
		/// Suchabschlussmethode mit Ersetzung
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SearchResultDataAvailable_Artikel(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
		{
			// Becomes true only once a full data set has arrived, so Cancel, NotFound and a null
			// data set never mark the component dirty.
			bool isDirt = false;
			// A sender that is not a SearchTrigger is ignored completely; in that case the grid
			// does not even get focus back.
			OKDataBaseSearch.SearchTrigger Trigger = sender as OKDataBaseSearch.SearchTrigger;
			if (Trigger == null) return;

			switch (e.Action)
			{
				case OfficeKit.Shared.DataBaseSearch.RequestedAction.Default:
					// The price group comes from the search dialog's extra control if it returned
					// a result (first value of the first list), otherwise from the component's own
					// Preisgruppe.
					int Preisgruppe
						= e.ExtraControlResult != null
						? e.ExtraControlResult.IntResults[0][0]
						: this.Preisgruppe
						;

					// A break inside this block leaves the outer switch, disposes the data set and
					// still reaches Focus and SetDirty below.
					using ( var FDS = e.GetFullDataSet() )
					{
						if (FDS == null) break;
						isDirt = true;

						// Exactly one result row is handled by its article type; any other count
						// goes through the sorted multi-row branch, where zero rows yield an empty
						// insert.
						if (FDS.Tables[0].Rows.Count == 1)
						{
							DataRow Row = FDS.Tables[0].Rows[0];

							// Article types not listed in this switch insert nothing, although
							// isDirt is already set.
							switch ((TArtikelTyp_FixedChoice.ID)Row["ArtikelTyp_FixedChoiceID"])
							{
								case TArtikelTyp_FixedChoice.ID.Regie_Normstunden:
								case TArtikelTyp_FixedChoice.ID.Regie_Stunden:
								case TArtikelTyp_FixedChoice.ID.Regie_KM:
								case TArtikelTyp_FixedChoice.ID.Material:
									{
										// Commits a pending cell edit first, so the typed value is
										// written before the current cell address is read and a
										// target row is fetched.
										if (DGVArtikel.IsCurrentCellInEditMode) DGVArtikel.EndEdit();

										// X- und Index-Koordinate des insertierten Datensatzes
										int CurrCol = DGVArtikel.CurrentCellAddress.X;
										int InsertIndex = DGVArtikel.CurrentCellAddress.Y;
										// Wenn der Datensatz an der Stelle der aktuellen Zeichenposition eingefügt wird
										// (nicht am Ende) muss InsertIndex geändert werden
										if (searchTrigger_ArtikelBezeichnung.DGV_LeavingCellInNewRow || InsertIndex == DGVArtikel.NewRowIndex) InsertIndex = -1;

										// Minus one means append: with five rows in the binding
										// source the new row goes to index 5.
										if (InsertIndex < 0) InsertIndex = DGVArtikel.DataSource.Count;

										// Mono: kommt die Zeile als erste in die leere Liste, meldet Monos CurrencyManager den Positionswechsel
										// vor der Zeile; ohne Neuzeile betritt das Raster dabei keine (sonst nähme es sie als vom Benutzer angelegt, AddNew).
										bool Neuzeile = DGVArtikel.AllowUserToAddRows;
										if (DGVArtikel.DataSource.Count == 0) DGVArtikel.AllowUserToAddRows = false;
										// neue Zeile für Artikel einfügen
										DataRow TargetRow = GetArtikelTargetRow(Trigger);

										// Fills the target row from the found article with the
										// chosen price group; the two counts of
										// surcharge/deduction and final-invoice rows feed the
										// warning below.
										DGVArtikel_CopySimpleArtikel(
											TargetRow, Row, Preisgruppe,
											out int errZA, out int errSR, false
										);
										// Restores the add-row setting that may have been switched
										// off for an empty list, before the cursor logic below
										// reads it.
										DGVArtikel.AllowUserToAddRows = Neuzeile;
										NotifyInsertErrors(errZA, errSR);

										// Example: inserting at index 2 with NewRowIndex 5 moves
										// the cursor to row 3 in the same column; inserting at 4
										// gives 5 >= 5, so the current cell is cleared.
										if (DGVArtikel.AllowUserToAddRows)
										{
											if (CurrCol == -1) CurrCol = DGVArtikel.Columns.GetFirstColumn(DataGridViewElementStates.Displayed)?.Index ?? 0;
											// Moves the cursor to the row after the inserted one.
											// If there is no current column, the first displayed
											// column is used.
											// Mono: das Betreten der Neuzeile legt über AddNew leere Zeilen an (doppelt); dort bleibt
											// keine aktuelle Zelle, und der nächste Artikel wird angehängt.
											if (InsertIndex + 1 >= DGVArtikel.NewRowIndex) DGVArtikel.CurrentCell = null;
											else DGVArtikel.CurrentCell = DGVArtikel[CurrCol, InsertIndex + 1];
										}
									}
									break;

								// Info and text articles bring their set-detail children along;
								// head row and children are inserted as one contiguous block.
								case TArtikelTyp_FixedChoice.ID.Info:
								case TArtikelTyp_FixedChoice.ID.Text:
									{
										// Unlike the simple-article case, only
										// DGV_LeavingCellInNewRow turns this into an append; the
										// new-row index itself is not checked.
										int InsertIndex = DGVArtikel.CurrentCellAddress.Y;
										// Wenn der Datensatz an der Stelle der aktuellen Zeichenposition eingefügt wird
										// (nicht am Ende) muss InsertIndex geändert werden
										if (searchTrigger_ArtikelBezeichnung.DGV_LeavingCellInNewRow) InsertIndex = -1;

										bool Append = (InsertIndex < 0);
										if (Append) InsertIndex = DGVArtikel.DataSource.Count;

										// Rows are first created detached, then given their sort
										// position by InsertAt, and only then added to this table.
										DataTable t = DGVArtikel.DataSource.GetAttachedDataTable();

										if (Append)
										{
											List<DataRow> Zeilen = new List<DataRow>();
											// The head row is created detached; it enters the
											// table only in the loop after InsertAt.
											DataRow TargetRow = DGVArtikel.DataSource.CreateNewShownDataRow();
											DGVArtikel_CopySimpleArtikel(TargetRow, Row, Preisgruppe, out int errZA, out int errSR, false);
											Zeilen.Add(TargetRow);

											int errZA3, errSR3;

											// Children come through the relation
											// "TArtikel_TArtikelSetDetail" and are ordered with
											// DGVArtikelSortGroupChildren so they keep their set
											// order.
											DataRow[] Group = Row.GetChildRows("TArtikel_TArtikelSetDetail");
											Array.Sort(Group, DGVArtikelSortGroupChildren);

											DataRow[] Rows = DGVArtikel_CreateDetailGroup(
												Group, Preisgruppe, IsNetto, out errZA3, out errSR3, false
											);

											Zeilen.AddRange(Rows);

											// Head row first, then children, so the whole block
											// receives consecutive positions starting at
											// InsertIndex.
											okGridRowSortingArtikel.InsertAt(InsertIndex, Zeilen.ToArray(), true, true);

											foreach (DataRow Zeile in Zeilen) t.Rows.Add(Zeile);

											// Head and child counts are summed so one set of
											// warnings covers the whole block.
											errZA += errZA3;
											errSR += errSR3;
											NotifyInsertErrors(errZA, errSR);
										}
										else
										{
											List<DataRow> Zeilen = new List<DataRow>();

											// Replace path: the row at the cursor hands all
											// writable values to a fresh row and is deleted, so
											// the new head row takes its place before the article
											// data overwrites it.
											DataRow OldRow = DataTableInBindingSourceTools.GetDataRow(DGVArtikel.DataSource, InsertIndex);
											DataRow TargetRow = DGVArtikel.DataSource.CreateNewShownDataRow();

											// Alle Spalten außer "ReadOnly" kopieren
											foreach (DataColumn Col in t.Columns)
											{
												if (!Col.ReadOnly) TargetRow[Col] = OldRow[Col];
											}

											// alten Datensatz löschen
											OldRow.Delete();

											// Sortierspalte auf NULL setzen
											TargetRow[okGridRowSortingArtikel.SortingColumnName] = null;

											DGVArtikel_CopySimpleArtikel(TargetRow, Row, Preisgruppe, out int errZA, out int errSR, false);
											Zeilen.Add(TargetRow);

											int errZA2, errSR2;

											var Group = Row.GetChildRows("TArtikel_TArtikelSetDetail");
											Array.Sort(Group, DGVArtikelSortGroupChildren);

											DataRow[] Rows = DGVArtikel_CreateDetailGroup(
												Group, Preisgruppe, IsNetto, out errZA2, out errSR2, false
											);

											Zeilen.AddRange(Rows);

											okGridRowSortingArtikel.InsertAt(InsertIndex, Zeilen.ToArray(), true, true);

											foreach (DataRow Zeile in Zeilen) t.Rows.Add(Zeile);

											errZA += errZA2;
											errSR += errSR2;
											NotifyInsertErrors(errZA, errSR);
										}
									}
									break;




								// A group row itself is never inserted; only its sorted children
								// are, replacing the row at the cursor unless appending.
								case TArtikelTyp_FixedChoice.ID.Gruppe_geschlossen:
								case TArtikelTyp_FixedChoice.ID.Gruppe_geöffnet:
									{
										// X- und Index-Koordinate des insertierten Datensatzes
										int CurrCol = DGVArtikel.CurrentCellAddress.X;
										int InsertIndex = DGVArtikel.CurrentCellAddress.Y;

										// Wenn der Datensatz an der Stelle der aktuellen Zeichenposition eingefügt wird
										// (nicht am Ende) muss InsertIndex geändert werden
										if (searchTrigger_ArtikelBezeichnung.DGV_LeavingCellInNewRow) InsertIndex = -1;
										bool Append = (InsertIndex < 0);
										if (Append) InsertIndex = DGVArtikel.DataSource.Count;

										var t = DGVArtikel.DataSource.GetAttachedDataTable();
										DataRow[] Group = Row.GetChildRows("TArtikel_TArtikelSetDetail");
										Array.Sort(Group, DGVArtikelSortGroupChildren);

										InsertMultipleRows(t, Group, InsertIndex, CurrCol, Append, Preisgruppe, out int errZA, out int errSR);
										NotifyInsertErrors(errZA, errSR);
									}
									break;
							}


						}
						// mehr als eine Zeile kommt -> Reihenfolge beachten 
						else
						{
							// Several results are positioned the same way as a group: append when
							// leaving the new row, otherwise replace the row at the cursor.
							int CurrCol = DGVArtikel.CurrentCellAddress.X;
							int InsertIndex = DGVArtikel.CurrentCellAddress.Y;

							// Wenn der Datensatz an der Stelle der aktuellen Zeichenposition eingefügt wird
							// (nicht am Ende) muss InsertIndex geändert werden
							if (searchTrigger_ArtikelBezeichnung.DGV_LeavingCellInNewRow) InsertIndex = -1;

							bool Append = (InsertIndex < 0);
							if (Append) InsertIndex = DGVArtikel.DataSource.Count;


							DataTable t = DGVArtikel.DataSource.GetAttachedDataTable();


							List<DataRow> Group = new List<DataRow>();
							DataTable WithSort = FDS.Tables[0];
							// The search column serves only as fallback sort key; if it is missing
							// from the result table the first column is used.
							DataColumn Col = e.SearchColumn.FindColumn(WithSort);

							DataColumn SortCol = e.FirstSortColumn.FindColumn(WithSort);
							string Sort;
							// Example: no first sort column and search column Bezeichnung gives
							// "[Bezeichnung] DESC"; with a sort column Nummer and ascending
							// direction it gives "[Nummer] ASC".
							if (SortCol == null) Sort = $"[{(Col == null ? WithSort.Columns[0].ColumnName : Col.ColumnName)}] DESC";
							else Sort = $"[{SortCol.ColumnName}] {(e.SortDirection == SortOrder.Descending ? "DESC" : "ASC")}";

							// Select with a null filter returns every result row in that order;
							// simple articles are taken as they are, groups are replaced by their
							// sorted children, and info, text and other types are left out.
							foreach (DataRow Row in FDS.Tables[0].Select(null, Sort))
							{
								switch ((TArtikelTyp_FixedChoice.ID)Row["ArtikelTyp_FixedChoiceID"])
								{
									case TArtikelTyp_FixedChoice.ID.Regie_Normstunden:
									case TArtikelTyp_FixedChoice.ID.Regie_Stunden:
									case TArtikelTyp_FixedChoice.ID.Regie_KM:
									case TArtikelTyp_FixedChoice.ID.Material:
										Group.Add(Row);
										break;


									case TArtikelTyp_FixedChoice.ID.Gruppe_geschlossen:
									case TArtikelTyp_FixedChoice.ID.Gruppe_geöffnet:
										DataRow[] D = Row.GetChildRows("TArtikel_TArtikelSetDetail");
										Array.Sort(D, DGVArtikelSortGroupChildren);

										Group.AddRange(D);
										break;
								}
							}

							// The collected list is inserted as one block, so result order is
							// preserved in the grid.
							InsertMultipleRows(t, Group.ToArray(), InsertIndex, CurrCol, Append, Preisgruppe, out int errZA, out int errSR);

							NotifyInsertErrors(errZA, errSR);
						}
					}
					break;

				// Nothing is inserted; the grid still gets focus back below.
				case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
				case OfficeKit.Shared.DataBaseSearch.RequestedAction.NotFound:
					break;
			}


			// Runs for every action, including the null data set case.
			DGVArtikel.Focus();


			if (isDirt) SetDirty();
		}


		/// <summary>
		/// Shows up to two warning boxes, one for surcharge/deduction rows and one for
		/// final-invoice rows; a count of one uses the singular text, higher counts show the
		/// number, zero or less shows nothing. Example: (3, 0) shows a single box naming 3
		/// surcharges or deductions.
		/// </summary>
		public void NotifyInsertErrors(int errZA, int errSR)
		{
			if (errZA > 1) MessageBox.Show(
					"Achtung: " + errZA + " Zuschläge oder Abzüge wurden eingefügt.",
					"Kontextfremde Daten eingefügt",
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
			else if (errZA > 0) MessageBox.Show(
					"Achtung: Ein Zuschlag oder Abzug wurde eingefügt.",
					"Kontextfremde Daten eingefügt",
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);

			if (errSR > 1) MessageBox.Show(
					"Achtung: " + errSR + " Schlussrechnungsdatensätze wurden eingefügt.",
					"Kontextfremde Daten eingefügt",
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
			else if (errSR > 0) MessageBox.Show(
					"Achtung: Ein Schlussrechnungsdatensatz wurde eingefügt.",
					"Kontextfremde Daten eingefügt",
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
		}

		/// <summary>
		/// Builds grid rows from the given article rows, re-sorts them if needed, deletes the row
		/// at InsertIndex unless appending, inserts the block at InsertIndex, adds it to t and
		/// moves the cursor; its error counts come only from DGVArtikel_CreateDetailGroup.
		/// </summary>
		private void InsertMultipleRows(DataTable t, DataRow[] Group, int InsertIndex, int CurrCol, bool Append, int Preisgruppe, out int errZA, out int errSR)
		{
			errZA = errSR = 0;
			DataRow[] Rows = DGVArtikel_CreateDetailGroup(Group, Preisgruppe, IsNetto, out errZA, out errSR, false);

			bool Changed, LvChanged;
			// ApplySorting runs only when CheckSorting reports a change through Changed.
			RowSortingHelper.CheckSorting(Rows, out Changed, out LvChanged);
			if (Changed) RowSortingHelper.ApplySorting(Rows);
			if (!Append)
			{
				var OldRow = DataTableInBindingSourceTools.GetDataRow(DGVArtikel.DataSource, InsertIndex);
				// When no data row exists at InsertIndex, nothing is deleted and the block is
				// inserted in front of that position.
				if (OldRow != null) OldRow.Delete();
			}

			// Here both InsertAt flags are false, unlike the head-plus-children inserts, which
			// pass true.
			okGridRowSortingArtikel.InsertAt(InsertIndex, Rows, false, false);
			foreach (DataRow Zeile in Rows) t.Rows.Add(Zeile);

			if (DGVArtikel.AllowUserToAddRows)
			{
				if (CurrCol == -1) CurrCol = DGVArtikel.Columns.GetFirstColumn(DataGridViewElementStates.Displayed)?.Index ?? 0;
				// Cursor target is InsertIndex plus the block length minus errZA; example: index
				// 2, four rows and one surcharge row give row 5.
				DGVArtikel.CurrentCell = DGVArtikel[CurrCol, InsertIndex + Rows.Length - errZA];
			}
		}

		/// <summary>
		/// Suchabschlussmethode mit Ersetzung
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SearchResultDataAvailable_ArtikelDropDown(object sender, OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventArgs e)
		{
			bool isDirt = false;
			OKDataBaseSearch.SearchTrigger_DGVColumn Trigger = sender as OKDataBaseSearch.SearchTrigger_DGVColumn;
			if (Trigger == null) return;

			// A search-only column trigger without a result set finishes as NotFound and returns
			// before anything changes.
			if (Trigger is OKDataBaseSearch.SearchTrigger_DGVColumnSearchOnly
				&& e.Action == OfficeKit.Shared.DataBaseSearch.RequestedAction.Default && !e.HasResultSet)
			{
				e.TriggerFinishing = OfficeKit.Shared.DataBaseSearch.RequestedAction.NotFound;
				return;
			}

			switch (e.Action)
			{
				case OfficeKit.Shared.DataBaseSearch.RequestedAction.Default:
					int InsertIndex, Preisgruppe;
					DataTable t;

					// Same price group rule as in the description handler: dialog extra control
					// first, else the component's Preisgruppe.
					Preisgruppe
						= e.ExtraControlResult != null
						? e.ExtraControlResult.IntResults[0][0]
						: this.Preisgruppe
						;

					using (FastSerializableDataSet FDS = e.GetFullDataSet())
					{
						// A null data set only passes the requested action back to the trigger;
						// nothing is inserted and isDirt stays false.
						if (FDS == null)
						{
							if (e is OKDataBaseSearch.SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
								((OKDataBaseSearch.SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
							break;
						}
						isDirt = true;

						// Only a single result row is inserted here; other counts insert nothing
						// and report no navigation.
						if (FDS.Tables[0].Rows.Count == 1)
						{
							DataRow Row = FDS.Tables[0].Rows[0];

							// Stays None unless a case sets it, and is handed back to the trigger
							// after the refresh.
							OKGridBase.CellNav_StandardAction NavAction = OKGridBase.CellNav_StandardAction.None;

							switch ((TArtikelTyp_FixedChoice.ID)Row["ArtikelTyp_FixedChoiceID"])
							{
								case TArtikelTyp_FixedChoice.ID.Regie_Normstunden:
								case TArtikelTyp_FixedChoice.ID.Regie_Stunden:
								case TArtikelTyp_FixedChoice.ID.Regie_KM:
								case TArtikelTyp_FixedChoice.ID.Material:
									{
										// GetInsertParams supplies InsertIndex and the target
										// table; a false return is kept as noNewRow and decides
										// which branch creates a missing row.
										bool noNewRow = !Trigger.GetInsertParams(true, false, out InsertIndex, out t);
										DataRowView DestDRV = DataTableInBindingSourceTools.GetDataRowView(DGVArtikel.DataSource, InsertIndex);
										DataRow TargetRow = DestDRV == null ? null : DestDRV.Row;
										// Creates a fresh shown row at InsertIndex and assigns it
										// to the captured TargetRow; it throws unless InsertIndex
										// equals the grid's new-row index.
										var NewRowFunc = new System.Action(() => {
											if (DGVArtikel.NewRowIndex != InsertIndex) throw new Exception(
												$"Zeile {InsertIndex} kann nicht gefunden werden (NeuIndex = {DGVArtikel.NewRowIndex}, AnfügeFlag)"
											);

											TargetRow = DGVArtikel.DataSource.CreateNewShownDataRow();
											okGridRowSortingArtikel.InsertAt(InsertIndex, new DataRow[] { TargetRow }, true, true);
											t.Rows.Add(TargetRow);
										});

										// Without a data row at InsertIndex a row is created
										// there; both branches require the new-row index and
										// differ only in their exception text.
										if (TargetRow == null)
										{
											if (noNewRow) NewRowFunc();
											else
											{
												if (DGVArtikel.NewRowIndex != InsertIndex) throw new Exception(
													$"Zeile {InsertIndex} kann nicht gefunden werden (NeuIndex = {DGVArtikel.NewRowIndex}, kein AnfügeFlag)"
												);

												TargetRow = DGVArtikel.DataSource.CreateNewShownDataRow();
												okGridRowSortingArtikel.InsertAt(InsertIndex, new DataRow[] { TargetRow }, true, true);
												t.Rows.Add(TargetRow);
											}
										}
										else if (!IsZuschlagAbzugGrid && InsertIndex == 0 && DGVArtikel.Rows.GetRowCount(DataGridViewElementStates.Visible) == 2 && DGVArtikel.NewRowIndex == 1)
										{
											DataColumn col = DataColumnParser.FindColumn("VorgangDetailTyp", Row.Table);
											if (col != null)
											{
												object Value = Row[col];
												if (Value is int)
												{
													TVorgangDetailTyp_FixedChoice.ID iVal2 = (TVorgangDetailTyp_FixedChoice.ID)(int)Value;

													if (iVal2 == TVorgangDetailTyp_FixedChoice.ID.Zuschlag || iVal2 == TVorgangDetailTyp_FixedChoice.ID.Zuschlag_ausklappbar
														|| iVal2 == TVorgangDetailTyp_FixedChoice.ID.Abzug || iVal2 == TVorgangDetailTyp_FixedChoice.ID.Abzug_ausklappbar)
													{
														// The existing row is kept; its writable values
														// except the sort column are copied into a new row
														// at the new-row index, and that copy becomes the
														// target for the article.
														DataRow SourceRow = TargetRow;
														InsertIndex = DGVArtikel.NewRowIndex;
														NewRowFunc();
														foreach (DataColumn Spalte in SourceRow.Table.Columns)
														{
															if (!Spalte.ReadOnly && Spalte.ColumnName != okGridRowSortingArtikel.SortingColumnName)
																TargetRow[Spalte] = SourceRow[Spalte];
														}
														DataColumn TriggerDataColumn = Trigger.TriggerColumnName.FindColumn(SourceRow.Table);
														// Writes the trigger column's Current-version value
														// back into the original row.
														SourceRow[TriggerDataColumn] = SourceRow[TriggerDataColumn, DataRowVersion.Current];
													}
												}
											}
										}


										DGVArtikel_CopySimpleArtikel(
											TargetRow, Row, Preisgruppe,
											out int errZA, out int errSR, false
										);
										NotifyInsertErrors(errZA, errSR);
										// Tells the trigger to apply its standard drop-down
										// navigation after the insert.
										NavAction = OKGridBase.CellNav_StandardAction.DropDownSearchResult;
									}
									break;

								case TArtikelTyp_FixedChoice.ID.Info:
								case TArtikelTyp_FixedChoice.ID.Text:
									{
										// GetInsertParams is called with the second flag true
										// here; a false return appends head and children, true
										// replaces the row at InsertIndex. Children are not sorted
										// in this handler.
										if (!Trigger.GetInsertParams(true, true, out InsertIndex, out t))
										{
											List<DataRow> Zeilen = new List<DataRow>();
											DataRow TargetRow = DGVArtikel.DataSource.CreateNewShownDataRow();
											DGVArtikel_CopySimpleArtikel(TargetRow, Row, Preisgruppe, out int errZA, out int errSR, false);
											Zeilen.Add(TargetRow);

											DataRow[] Rows = DGVArtikel_CreateDetailGroup(
												Row.GetChildRows("TArtikel_TArtikelSetDetail"), Preisgruppe, IsNetto,
												out int errZA2, out int errSR2, false
											);

											Zeilen.AddRange(Rows);

											okGridRowSortingArtikel.InsertAt(InsertIndex, Zeilen.ToArray(), true, true);

											foreach (DataRow Zeile in Zeilen) t.Rows.Add(Zeile);

											errZA += errZA2;
											errSR += errSR2;
											NotifyInsertErrors(errZA, errSR);
										}
										else
										{
											List<DataRow> Zeilen = new List<DataRow>();

											DataRow OldRow = DataTableInBindingSourceTools.GetDataRow(DGVArtikel.DataSource, InsertIndex);
											DataRow TargetRow = DGVArtikel.DataSource.CreateNewShownDataRow();

											// Alle Spalten außer "ReadOnly" kopieren
											foreach (DataColumn Col in t.Columns)
											{
												if (!Col.ReadOnly) TargetRow[Col] = OldRow[Col];
											}

											// alten Datensatz löschen
											OldRow.Delete();

											// Sortierspalte auf NULL setzen
											TargetRow[okGridRowSortingArtikel.SortingColumnName] = null;

											DGVArtikel_CopySimpleArtikel(TargetRow, Row, Preisgruppe, out int errZA, out int errSR, false);
											Zeilen.Add(TargetRow);

											DataRow[] Rows = DGVArtikel_CreateDetailGroup(
												Row.GetChildRows("TArtikel_TArtikelSetDetail"), Preisgruppe, IsNetto,
												out int errZA2, out int errSR2, false
											);

											Zeilen.AddRange(Rows);

											okGridRowSortingArtikel.InsertAt(InsertIndex, Zeilen.ToArray(), true, true);

											foreach (DataRow Zeile in Zeilen) t.Rows.Add(Zeile);

											errZA += errZA2;
											errSR += errSR2;
											NotifyInsertErrors(errZA, errSR);
										}

										NavAction = OKGridBase.CellNav_StandardAction.DropDownSearchResult;
									}
									break;





								case TArtikelTyp_FixedChoice.ID.Gruppe_geschlossen:
								case TArtikelTyp_FixedChoice.ID.Gruppe_geöffnet:
									{
										// The result of GetInsertParams decides whether the row at
										// InsertIndex is consumed as quantity source and replaced.
										bool insertParamsResult = Trigger.GetInsertParams(true, false, out InsertIndex, out t);
										DataRow Getippt = null;

										var Group = Row.GetChildRows("TArtikel_TArtikelSetDetail");

										DataRow[] Rows = DGVArtikel_CreateDetailGroup(
											Group, Preisgruppe, IsNetto,
											out int errZA, out int errSR, false
										);

										// Every child Anzahl is multiplied by the Anzahl of the
										// replaced row. Example: replaced row 3, child 2 gives 6;
										// DBNull or 0 keeps the factor 1.
										decimal quotient = Decimal.One;
										DataColumn anzCol = DataColumnParser.FindColumn("Anzahl", t);
										if (!insertParamsResult)
										{
											DataRow selectedRow = DataTableInBindingSourceTools.GetDataRow(DGVArtikel.DataSource, InsertIndex);
											if (selectedRow != null)
											{
												if (selectedRow.Table != null)
												{
													object v = selectedRow[anzCol];
													if (v != DBNull.Value)
													{
														quotient = Convert.ToDecimal(v);
														if (quotient == decimal.Zero) quotient = decimal.One;
													}
												}

												// NewRow behandlung: die getippte Zeile am Ende nimmt wie beim einzelnen Artikel den letzten Teil auf
												// (gelöscht schrieb Monos Raster das Getippte danach in die gelöschte Zeile)
												if (selectedRow.RowState == DataRowState.Detached) Getippt = selectedRow;
												else selectedRow.Delete();
											}
										}

										// Flags false and true here, so this insert differs from
										// both the single-row and multi-row variants.
										okGridRowSortingArtikel.InsertAt(InsertIndex, Rows, false, true);
										NotifyInsertErrors(errZA, errSR);
										// Adds each row to t, except that when a typed detached
										// row exists the last group row's writable values go into
										// that row instead of adding a new one.
										Action<DataRow> Hinzufuegen = Zeile => {
											if (Getippt == null || Zeile != Rows[Rows.Length - 1]) t.Rows.Add(Zeile);
											else foreach (DataColumn Col in t.Columns) if (!Col.ReadOnly) Getippt[Col] = Zeile[Col];
										};

										if (quotient != Decimal.One)
										{
											foreach (DataRow Zeile in Rows)
											{
												object v = Zeile[anzCol];
												// DBNull quantities stay unchanged; only set values
												// are scaled.
												if (v != DBNull.Value) Zeile[anzCol] = Convert.ToDecimal(v) * quotient;
												Hinzufuegen(Zeile);
											}
										}
										else foreach (DataRow Zeile in Rows) Hinzufuegen(Zeile);

										// Set the Navigation
										if (Rows.Length <= 1) NavAction = OKGridBase.CellNav_StandardAction.DropDownSearchResult;
										else
										{
											// The cursor lands after the block, clamped to the
											// last visible row. Example: index 2 with three rows
											// gives 5; with only four visible rows it gives 3.
											int r = Math.Min(DGVArtikel.Rows.GetRowCount(DataGridViewElementStates.Visible) - 1, InsertIndex + Rows.Length);
											DGVArtikel.CurrentCell = DGVArtikel[DGVArtikel.CurrentCellAddress.X, r];
										}
									}
									break;
							}

							// Refreshes the grid before the navigation is handed back to the
							// trigger.
							DGVArtikel.Refresh();

							// Navigation is reported only when the args are the grid-column
							// variant; other args receive nothing.
							if (e is OKDataBaseSearch.SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
								((OKDataBaseSearch.SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishingNavigation = NavAction;
						}
					}
					break;

				case OfficeKit.Shared.DataBaseSearch.RequestedAction.Cancel:
				case OfficeKit.Shared.DataBaseSearch.RequestedAction.NotFound:
				// Every other action simply finishes the trigger with the requested action,
				// without touching the data.
				default:
					if (e is OKDataBaseSearch.SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)
						((OKDataBaseSearch.SearchTrigger_DGVColumn.DGVSearchResultDataAvailableEventArgs)e).TriggerFinishing = e.Action;
					break;
			}

			if (isDirt) SetDirty();
		}



		/// <summary>
		/// Before each unit search the dialog gets the stored Config.EinheitSearch memento and the
		/// plugin color, and the drop-down width is set to 200.
		/// </summary>
		private void searchTrigger_EinheitLookup_BeforeSearchCall(object sender, CancelEventArgs e)
		{
			OKDataBaseSearch.SearchTrigger_DGVColumn Trigger = (OKDataBaseSearch.SearchTrigger_DGVColumn)sender;

			Trigger.Owner.Settings.SearchDialogMemento = Config.EinheitSearch;
			Trigger.Owner.Settings.CallingPluginColor = PCS.refColor;

			DBSHelpers.SetOptimalDropDownWidth(sender, 200);

			// Save back the search config which the user possibly has changed
			EventHandler AfterSearchCall_Once = null;
			// Declared as null first so the lambda can name itself; it runs once after the search,
			// unsubscribes itself and stores the possibly changed memento back into
			// Config.EinheitSearch.
			AfterSearchCall_Once =
				(Sender, Args) =>
				{
					Trigger.AfterSearchCall -= AfterSearchCall_Once;
					Config.EinheitSearch = Trigger.Owner.Settings.SearchDialogMemento;
				};
			Trigger.AfterSearchCall += AfterSearchCall_Once;
		}
	}

}
