/*
 * Fills one target grid row from a source row that may be an article, an article-set detail or a
 * process detail, matching columns by their parsed extended names. For non-article sources the
 * linked article row is found through parent relations, and unit, tax, purchase or sales prices
 * and stock are read from that row's related tables. Columns are handled in the source table's
 * order, so a later column can overwrite or block an earlier one; the shared PriceAssigned flag is
 * one example. After the loop, Typ and Gruppe get defaults and the row is adjusted by its final
 * type. Two helpers map the source's process-detail type and article type onto the target's Typ
 * and count the types the current grid does not allow.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using Compare = IxvoTia.OfficeKit.Data.Conditions.Compare;
using Objects = IxvoTia.OfficeKit.Data.Conditions.Objects;

namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
	public partial class ArtikelGridHelper : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize, IMementoOwner, INeedOwnedSearchDefinitionExtender
	{
		#region DGVArtikels
		/// <summary>
		/// One Direction Copy operation intended for autofilling new or empty rows
		/// </summary>
		/// <remarks>Think of copying this rows like copying a value specific arbitrary width xml node for that matter
		/// into another document always blank of this structure kind.
		/// At best its intended as a one time dataflow.
		/// No change processing, inplace modifying is happening after translation.
		/// </remarks>
		private void DGVArtikel_CopySimpleArtikel(DataRow TargetRow, DataRow SourceRow, int Preisgruppe, out int UnallowedZuschlagAbzugTypes, out int UnallowedSchlussrechnungTypes, bool SourceIsImportFramework = false)
		{
			// The counters are reset here, so they count only this row; inside the loop they are
			// passed by ref and add up over every type column the source has.
			UnallowedZuschlagAbzugTypes = 0;
			UnallowedSchlussrechnungTypes = 0;

			// The map is keyed by extended column name. The code uses TryGetValue where a target
			// column is optional and the indexer where the column is expected to exist.
			DataColumnParser.ColumnMappingDictionary TargetColMaps = DataColumnParser.GetMappingDictionary(TargetRow.Table);

			// Set by the Brutto, Netto and Preis cases. If one of them comes before the Artikel
			// column, the sales price lookup there is skipped.
			bool PriceAssigned = false;
			// Filled only in the order case, from the purchase price row's Nummer. At the end it
			// is put in front of the Bezeichnung.
			string _OwnNumber = null;

			//pick the specific child
			DataRow FindChild = SourceRow;
			// Article sources are recognised by the table's Namespace matching the TArtikel type
			// name.
			bool _SourceIsArtikel = SourceRow.Table.Namespace.Equals(typeof(TArtikel).FullName);
			if (!_SourceIsArtikel)
			{
				// For set details or process details, the article row is the parent over the named
				// relation. If neither relation exists, FindChild stays null and later cases fall
				// back to the source's own column values.
				if (SourceRow.Table.ParentRelations.Contains("TArtikelSetDetail_TArtikelOfDetail"))
				{
					FindChild = SourceRow.GetParentRow("TArtikelSetDetail_TArtikelOfDetail");
				}
				else if (SourceRow.Table.ParentRelations.Contains("TVorgangDetail_TArtikel"))
				{
					FindChild = SourceRow.GetParentRow("TVorgangDetail_TArtikel");
				}
				else
				{ FindChild = null; }
			}

			// When the target is a set detail, Brutto and Netto go into separate "Brutto Preis"
			// and "Netto Preis" columns instead of the single "Preis".
			bool _TargetIsSetDetail = TargetRow.Table.Namespace.Equals(typeof(TArtikelSetDetail).FullName);

			// Later cases can overwrite earlier writes. For example, the Einheit case also writes
			// the ZUGFeRD unit, and a later ZUGFeRD_Einheit column writes it again.
			foreach (DataColumn SourceData in SourceRow.Table.Columns)
			{
				DataColumnParser.DataColumnParseResult SourceDataParsed = new DataColumnParser.DataColumnParseResult(SourceData.ColumnName);
				switch (SourceDataParsed.ExtDataColumnName)
				{
					#region Artikel Nr, Nummer, Bezeichnung
					// Both spellings land in the target's "Artikel Nr" column. The "as string"
					// cast turns non-string values such as DBNull into null.
					case "Artikel Nr":
					case "Nummer":
						if (TargetColMaps.TryGetValue("Artikel Nr", out DataColumn TargetDataArtNr))
						{ TargetRow[TargetDataArtNr] = (SourceRow[SourceData] as string); }
						break;
					case "Bezeichnung":
						if (TargetColMaps.TryGetValue("Bezeichnung", out DataColumn TargetDataBez))
						{ TargetRow[TargetDataBez] = (SourceRow[SourceData] as string); }
						break;
					#endregion
					#region Typ
					// A VorgangDetailTyp column is used only when it is int typed, while
					// _handle_VorgangDetailTyp is passed through as is. The helper still ignores
					// any value that is not an int.
					case "VorgangDetailTyp":
						if (object.Equals(SourceData.DataType, typeof(int)))
						{
							DGVArtikel_CopyVorgangDetailTyp(TargetRow, TargetColMaps, SourceRow[SourceData], ref UnallowedZuschlagAbzugTypes, ref UnallowedSchlussrechnungTypes);
						}
						break;
					case "_handle_VorgangDetailTyp":
						DGVArtikel_CopyVorgangDetailTyp(TargetRow, TargetColMaps, SourceRow[SourceData], ref UnallowedZuschlagAbzugTypes, ref UnallowedSchlussrechnungTypes);
						break;
					// For article sources the value is an article type and goes through the
					// article-type mapping. For other sources, "Typ" is always treated as a
					// process-detail type, and "ArtikelTyp" only when it is int typed.
					case "Typ":
					case "ArtikelTyp":
						if (_SourceIsArtikel)
						{
							if (object.Equals(SourceData.DataType, typeof(int)))
							{
								DGVArtikel_CopyArtikelTyp(TargetRow, TargetColMaps, SourceRow, SourceRow[SourceData]);
							}
						}
						else if (SourceDataParsed.ExtDataColumnName == "Typ" || object.Equals(SourceData.DataType, typeof(int)))
						{
							DGVArtikel_CopyVorgangDetailTyp(TargetRow, TargetColMaps, SourceRow[SourceData], ref UnallowedZuschlagAbzugTypes, ref UnallowedSchlussrechnungTypes);
						}
						break;
					#endregion
					#region Einheit
					case "Einheit":
					case "ArtikelEinheit":
						// In an order grid, the unit lookup is used only when the source is itself
						// the article row. Otherwise the plain source text is copied.
						if (FindChild != null && (!IsBestellung() || FindChild == SourceRow))
						{
							// The relation name is built from the article table, for example
							// "TArtikel_TArtikelEinheit_FixedChoice". The parent row supplies both
							// the display name and the ZUGFeRD unit code.
							DataRow _ChildEinheit = FindChild.GetParentRow(string.Format("{0}_TArtikelEinheit_FixedChoice", FindChild.Table.TableName));
							if (_ChildEinheit != null)
							{
								TargetRow[TargetColMaps["Einheit"]] = _ChildEinheit["Bezeichnung"] as string;
								TargetRow[TargetColMaps[ZUGFeRD_Einheit]] = _ChildEinheit[ZUGFeRD_LU] as string;
							}
							else
							{
								TargetRow[TargetColMaps["Einheit"]] = (SourceRow[SourceData] as string);
							}
						}
						else
						{
							TargetRow[TargetColMaps["Einheit"]] = (SourceRow[SourceData] as string);
						}
						break;
					case ZUGFeRD_Einheit:
						if (FindChild != null && (!IsBestellung() || FindChild == SourceRow))
						{
							DataRow _ChildEinheit = FindChild.GetParentRow(string.Format("{0}_TArtikelEinheit_FixedChoice", FindChild.Table.TableName));
							if (_ChildEinheit != null)
							{
								TargetRow[TargetColMaps[ZUGFeRD_Einheit]] = _ChildEinheit[ZUGFeRD_LU] as string;
							}
							else
							{
								TargetRow[TargetColMaps[ZUGFeRD_Einheit]] = (SourceRow[SourceData] as string);
							}
						}
						else
						{
							TargetRow[TargetColMaps[ZUGFeRD_Einheit]] = (SourceRow[SourceData] as string);
						}
						break;

					#endregion
					#region MWSt


					case "ArtikelMWSt":
					case "MWSt":

						// Without an article row, the source's raw tax value is copied and the
						// ZUGFeRD category column is left alone.
						if (FindChild != null)
						{
							DataRow _ChildMWSt = SourceRow.GetParentRow(string.Format("{0}_TArtikelMWSt_FixedChoice", FindChild.Table.TableName));
							if (_ChildMWSt != null)
							{
								object _Wert = _ChildMWSt["Wert"];
								// A missing rate in the tax row is written as DBNull, and the
								// ZUGFeRD category from the same row is copied alongside.
								TargetRow[TargetColMaps["MWSt"]] = _Wert == null || _Wert is DBNull ? DBNull.Value : _Wert;
								TargetRow[TargetColMaps[ZUGFeRD_MWStCategory]] = _ChildMWSt[ZUGFeRD_LU_MWStCategory];
							}
							else
							{
								TargetRow[TargetColMaps["MWSt"]] = SourceRow[SourceData];
							}
						}
						else
						{
							TargetRow[TargetColMaps["MWSt"]] = SourceRow[SourceData];
						}
						break;
					case ZUGFeRD_MWStCategory:
						if (FindChild != null)
						{
							DataRow _ChildMWSt = SourceRow.GetParentRow(string.Format("{0}_TArtikelMWSt_FixedChoice", FindChild.Table.TableName));
							if (_ChildMWSt != null)
							{
								TargetRow[TargetColMaps[ZUGFeRD_MWStCategory]] = _ChildMWSt[ZUGFeRD_LU_MWStCategory];
							}
							else
							{
								TargetRow[TargetColMaps[ZUGFeRD_MWStCategory]] = SourceRow[SourceData];
							}
						}
						else
						{
							TargetRow[TargetColMaps[ZUGFeRD_MWStCategory]] = SourceRow[SourceData];
						}
						break;

					#endregion
					#region Artikel, Preis, Bestand

					// The article id is copied only when it is an int; a DBNull id leaves the
					// target column unchanged.
					case "Artikel":

						object Artikel = SourceRow[SourceData];
						if (Artikel is int)
						{
							TargetRow[TargetColMaps["Artikel"]] = (int)Artikel;
						}

						// Order grids take purchase prices. All other grids take sales prices for
						// the given price group, and only if no price column has been written yet.
						if (IsBestellung())
						{
							#region BestellPreis (nur falls es ein native Art ist)
							if (FindChild != null)
							{
								// Set details whose article table name contains "OfDetail" read
								// the matching "TArtikelEinkaufOfDetail" table; all other rows
								// read "TArtikelEinkauf".
								DataTable SourceBestellPreise = FindChild.Table.TableName.Contains("OfDetail") ? SourceRow.Table.DataSet.Tables["TArtikelEinkaufOfDetail"] : SourceRow.Table.DataSet.Tables["TArtikelEinkauf"];

								DataColumnParser.ColumnMappingDictionary SourceColMaps = DataColumnParser.GetMappingDictionary(SourceBestellPreise);
								// The filter matches on the article id, for example
								// "[Artikel]=42". Only the first matching row is used.
								string Filter = string.Format("[{0}]={1}", SourceColMaps["Artikel"].ColumnName, FindChild[SourceData.ColumnName]);
								DataRow[] SourceFoundPreisRows = SourceBestellPreise.Select(Filter);
								if (SourceFoundPreisRows.Length > 0)
								{
									object objDec = (FindChild["_DecimalPlace"]);
									if (objDec is DBNull)
									{ objDec = 2; }
									// The decimal places come from the article row, fall back to 2
									// when DBNull, and are never below 2. For example, 0 gives 2
									// and 4 gives 4.
									int DecPlaces = Math.Max(2, Convert.ToInt32(objDec as IConvertible));
									if (TargetColMaps.TryGetValue("Preis", out DataColumn TargetDataPrice))
									{
										// MWSt Rate is supplied relative to parent
										decimal MWStRate = 0;
										DataRow MWStRow = FindChild.GetParentRow(string.Format("{0}_TArtikelMWSt_FixedChoice", FindChild.Table.TableName));
										if (MWStRow != null)
										{
											DataColumn MWStRateColumn = DataColumnParser.FindColumn("Wert", MWStRow.Table);
											if (MWStRateColumn != null)
											{
												object ObjMWSt = MWStRow[MWStRateColumn];
												if (ObjMWSt is IConvertible && !Convert.IsDBNull(ObjMWSt))
												{ MWStRate = Convert.ToDecimal(ObjMWSt); }
											}
										}

										// Purchase prices are stored net. In a gross grid, the net
										// price is converted with the article's tax rate, which is
										// 0 when the article has no tax row or value.
										object ObjNetPreis = SourceFoundPreisRows[0][SourceColMaps["Netto"]];
										if (!(ObjNetPreis is IConvertible) || Convert.IsDBNull(ObjNetPreis))
										{
											ObjNetPreis = 0.0;
										}

										decimal NetPreis = Convert.ToDecimal(ObjNetPreis as IConvertible);
										TargetRow[TargetDataPrice] = IsNetto ? Calculations.Round(NetPreis, DecPlaces) : Calculations.Round(Calculations.NettoToBrutto(NetPreis, MWStRate), DecPlaces);
										// A DBNull Nummer gives an empty string here. The final
										// step treats that as "no prefix".
										_OwnNumber = SourceFoundPreisRows[0][SourceColMaps["Nummer"]].ToString();
									}
								}
							}
							else
							{
								// Without an article row there is nothing to look up, so every
								// price column the target has is cleared.
								if (TargetColMaps.TryGetValue("Preis", out DataColumn TargetDataPrice))
								{ TargetRow[TargetDataPrice] = DBNull.Value; }
								if (TargetColMaps.TryGetValue("Netto Preis", out TargetDataPrice))
								{ TargetRow[TargetDataPrice] = DBNull.Value; }
								if (TargetColMaps.TryGetValue("Brutto Preis", out TargetDataPrice))
								{ TargetRow[TargetDataPrice] = DBNull.Value; }
							}
							#endregion
						}
						else if (!PriceAssigned)
						{
							#region PreisVK/EK (wenn noch nicht dazugeschrieben)
							// Without an article row, the else branch clears the prices, just as
							// in the order case.
							if (FindChild != null)
							{
								// The sales price table is named after the article table plus
								// "PreisVK". The filter also matches the price group, for example
								// "[Artikel]=42 AND [ArtikelPreisGruppe]=1".
								DataTable SourceVerkaufPreise = SourceRow.Table.DataSet.Tables[string.Format("{0}PreisVK", FindChild.Table.TableName)];
								DataColumnParser.ColumnMappingDictionary SourceColMaps = DataColumnParser.GetMappingDictionary(SourceVerkaufPreise);
								string Filter = string.Format("[{0}]={1} AND [{2}]={3}", SourceColMaps["Artikel"].ColumnName, FindChild[SourceData.ColumnName], SourceColMaps["ArtikelPreisGruppe"].ColumnName, Preisgruppe);
								DataRow[] SourceFoundPreisRows = SourceVerkaufPreise.Select(Filter);
								if (SourceFoundPreisRows.Length > 0)
								{
									object objDec = (FindChild["_DecimalPlace"]);
									if (objDec is DBNull)
									{ objDec = 2; }
									int DecPlaces = Math.Max(2, Convert.ToInt32(objDec as IConvertible));
									if (TargetColMaps.TryGetValue("Preis", out DataColumn TargetDataPrice))
									{
										// "Preis" takes the net or gross value to match the grid's
										// mode, and DBNull becomes 0. The separate net and gross
										// columns are filled below when the target has them.
										object Obj = IsNetto ? SourceFoundPreisRows[0][SourceColMaps["Netto"]] : SourceFoundPreisRows[0][SourceColMaps["Brutto"]];
										if (!(Obj is IConvertible) || Convert.IsDBNull(Obj))
										{
											Obj = 0.0;
										}
										decimal PriceDef = Convert.ToDecimal(Obj as IConvertible);
										TargetRow[TargetDataPrice] = Calculations.Round(PriceDef, DecPlaces);
									}

									if (TargetColMaps.TryGetValue("Netto Preis", out TargetDataPrice))
									{
										// Like the "Preis" branch above, DBNull becomes 0.
										object ObjNetto = SourceFoundPreisRows[0][SourceColMaps["Netto"]];
										decimal PriceDef = Convert.IsDBNull(ObjNetto) ? 0m : Convert.ToDecimal(ObjNetto as IConvertible);
										TargetRow[TargetDataPrice] = Calculations.Round(PriceDef, DecPlaces);
									}
									if (TargetColMaps.TryGetValue("Brutto Preis", out TargetDataPrice))
									{
										object ObjBrutto = SourceFoundPreisRows[0][SourceColMaps["Brutto"]];
										decimal PriceDef = Convert.IsDBNull(ObjBrutto) ? 0m : Convert.ToDecimal(ObjBrutto as IConvertible);
										TargetRow[TargetDataPrice] = Calculations.Round(PriceDef, DecPlaces);
									}
								}
							}
							else
							{
								if (TargetColMaps.TryGetValue("Preis", out DataColumn TargetDataPrice))
								{ TargetRow[TargetDataPrice] = DBNull.Value; }
								if (TargetColMaps.TryGetValue("Netto Preis", out TargetDataPrice))
								{ TargetRow[TargetDataPrice] = DBNull.Value; }
								if (TargetColMaps.TryGetValue("Brutto Preis", out TargetDataPrice))
								{ TargetRow[TargetDataPrice] = DBNull.Value; }
							}
							#endregion
						}
						#region Bestand

						// Stock rows belong to the article row when there is one. Otherwise they
						// are looked up in "TArtikelBestand" by the source's own Artikel value.
						DataTable SourceBestandTable = null;
						object SourceBestandId = null;

						if (FindChild != null)
						{
							//Bestand
							SourceBestandTable = SourceRow.Table.DataSet.Tables[string.Format("{0}Bestand", FindChild.Table.TableName)];
							SourceBestandId = FindChild[SourceData.ColumnName];
						}
						else
						{
							SourceBestandTable = SourceRow.Table.DataSet.Tables["TArtikelBestand"];
							SourceBestandId = SourceRow[SourceData];
						}

						// Both breaks below leave the whole Artikel case, which is harmless
						// because stock copying is its last step.
						if (SourceBestandTable != null && SourceBestandId is int)
						{
							DataColumnParser.ColumnMappingDictionary SourceColMaps = DataColumnParser.GetMappingDictionary(SourceBestandTable);
							string Filter = string.Format("[{0}]={1}", SourceColMaps["Artikel"].ColumnName, SourceBestandId);
							DataRow[] SourceFoundPreisRows = SourceBestandTable.Select(Filter);
							if (SourceFoundPreisRows.Length == 0)
							{
								break;
							}

							DataTable WorkingTable = WorkingDataSet.Tables["TArtikelBestand"];
							if (WorkingTable == null)
							{
								break;
							}
							// BeginLoadData suspends notifications and constraint checks during
							// the bulk load. EndLoadData sits in finally so the table is restored
							// even if a load fails.
							WorkingTable.BeginLoadData();
							try
							{
								foreach (DataRow SrcBestandRow in SourceFoundPreisRows)
								{
									// LoadDataRow updates a row with the same primary key or adds
									// a new one. AcceptChanges leaves the loaded stock as
									// unchanged rows rather than pending edits.
									WorkingTable.LoadDataRow(SrcBestandRow.ItemArray, LoadOption.OverwriteChanges).AcceptChanges();
								}
							}
							finally
							{
								WorkingTable.EndLoadData();
							}
						}
						#endregion
						break;
					#endregion
					#region Preis, Anzahl

					// Gross values are skipped in order grids and in net grids, except for
					// set-detail targets. Null and DBNull values are skipped as well, and then
					// PriceAssigned stays false.
					case "Brutto":
						if (IsNetto && !_TargetIsSetDetail || IsBestellung())
						{ break; }

						{
							object Obj = SourceRow[SourceData];
							if (Obj == null || Obj is DBNull)
							{ break; }
						}

						if (_TargetIsSetDetail)
						{
							// The question is asked at most once while the flag is set; the stored
							// answer is reused for every later price column and row. Any answer
							// other than No counts as yes.
							if (NeedsUserAnswerInsertSetPrices)
							{
								InsertArtikelSetPrices = DialogResult.No != MessageBox.Show((IWin32Window)_OwnerPlugin, string.Format("In den einzufügenden Artikeln der ausgewählten Artikelkombination sind schon Preisinformationen enthalten.{0}{0}Sollen diese Preise übernommen werden?", Environment.NewLine), "Artikel Einfügen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								NeedsUserAnswerInsertSetPrices = false;
							}
							if (InsertArtikelSetPrices)
							{
								TargetRow[TargetColMaps["Brutto Preis"]] = SourceRow[SourceData];
							}
						}
						else
						{
							TargetRow[TargetColMaps["Preis"]] = SourceRow[SourceData];
						}
						// This is set even when the user declined. A following Artikel column then
						// does not look up sales prices either.
						PriceAssigned = true;
						break;

					// This mirrors the Brutto case. Net values are skipped in order grids and in
					// gross grids, unless the target is a set detail.
					case "Netto":
						if (!(IsNetto | _TargetIsSetDetail) || IsBestellung())
						{ break; }

						{
							object Obj = SourceRow[SourceData];
							if (Obj == null || Obj is DBNull)
							{ break; }
						}
						// The same shared question and answer as in the Brutto case decide whether
						// set-detail targets take the net price.
						if (_TargetIsSetDetail)
						{
							if (NeedsUserAnswerInsertSetPrices)
							{
								InsertArtikelSetPrices = DialogResult.No != MessageBox.Show((IWin32Window)_OwnerPlugin, string.Format("In den einzufügenden Artikeln der ausgewählten Artikelkombination sind schon Preisinformationen enthalten.{0}{0}Sollen diese Preise übernommen werden?", Environment.NewLine), "Artikel Einfügen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								NeedsUserAnswerInsertSetPrices = false;
							}
							if (InsertArtikelSetPrices)
							{
								TargetRow[TargetColMaps["Netto Preis"]] = SourceRow[SourceData];
							}
						}
						else
						{
							TargetRow[TargetColMaps["Preis"]] = SourceRow[SourceData];
						}
						PriceAssigned = true;
						break;
					#endregion

					#region Abzug, Anzahl
					case "Abzug":
						TargetRow[TargetColMaps["Abzug"]] = SourceRow[SourceData];
						break;
					case "Anzahl":
						TargetRow[TargetColMaps["Anzahl"]] = SourceRow[SourceData];
						break;
					case "Sorting":
						// Sorting is copied only into a row not yet added to a table, so rows
						// already in the grid keep their order.
						if (TargetRow.RowState == DataRowState.Detached)
						{
							TargetRow[TargetColMaps["Sorting"]] = SourceRow[SourceData];
						}
						break;

					#endregion
					#region Preis, Brutto, Netto
					// Only sources without an article row use their own Preis column;
					// article-backed rows get prices from the price tables instead.
					case "Preis":
						if (FindChild != null)
						{ break; }

						{
							object Obj = SourceRow[SourceData];
							if (Obj == null || Obj is DBNull)
							{ break; }
						}

						// The source's tax column is found under "MWSt" or "ArtikelMWSt". Without
						// either, nothing is written, yet PriceAssigned is still set below.
						if (NettoBruttoTranslateNeeded)
						{
							DataColumn SourceArtikelMWStColumn = DataColumnParser.FindColumn("MWSt", SourceRow.Table);
							if (SourceArtikelMWStColumn == null)
							{
								SourceArtikelMWStColumn = DataColumnParser.FindColumn("ArtikelMWSt", SourceRow.Table);
							}
							if (SourceArtikelMWStColumn != null)
							{
								decimal Preis = 0;
								object Obj = SourceRow[SourceData];
								if (Obj is IConvertible && !Convert.IsDBNull(Obj))
								{ Preis = Convert.ToDecimal(Obj); }
								Obj = SourceRow[SourceArtikelMWStColumn];
								decimal MWStWert = 0;
								if (Obj is IConvertible && !Convert.IsDBNull(Obj))
								{ MWStWert = Convert.ToDecimal(Obj); }
								// Conversion between net and gross is rounded to the global
								// decimal places setting for basic items, not to the article's own
								// places.
								int DecPlaces = (int)PersistedGlobalSettings.Settings[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem];
								TargetRow[TargetColMaps["Preis"]] = IsNetto ? Calculations.Round(Calculations.BruttoToNetto(Preis, MWStWert), DecPlaces) : Calculations.Round(Calculations.NettoToBrutto(Preis, MWStWert), DecPlaces);
							}
						}
						else
						{
							TargetRow[TargetColMaps["Preis"]] = SourceRow[SourceData];
						}
						PriceAssigned = true;
						break;
					#endregion
					#region Gruppe
					case "Gruppe":
					case "BerechnungsGruppe":
						SetIfNotDbNull<int>(TargetRow, TargetColMaps["Gruppe"], SourceRow, SourceData, 1);
						break;
					#endregion
					#region Position
					case "Position":
						TargetRow[TargetColMaps["Position"]] = SourceRow[SourceData];
						break;
					#endregion
					#region Berechnungsvorschrift
					case "BerechnungsVorschrift":
					case "Berechnungsvorschrift":
						SetIfNotDbNull<int>(TargetRow, TargetColMaps["Berechnungsvorschrift"], SourceRow, SourceData, 1);
						break;
					#endregion
					#region EAN
					case EAN_Artikel:
					case EANCode:
						if (TargetColMaps.TryGetValue(EANCode, out DataColumn TargetDataEANCode))
						{ TargetRow[TargetDataEANCode] = SourceRow[SourceData] as string; }
						break;
					#endregion
				}
			}

			// Rows whose source had no usable type get the standard detail type. The cast to an
			// enum below relies on Typ holding an int.
			object Obj2 = TargetRow[TargetColMaps["Typ"]];
			if ((Obj2 == null) || (Obj2 is DBNull))
			{
				TargetRow[TargetColMaps["Typ"]] = (int)StandardVorgangDetailTyp;
			}

			// Groups are numbered from 1 here; an unset group becomes 1.
			Obj2 = TargetRow[TargetColMaps["Gruppe"]];
			if ((Obj2 == null) || (Obj2 is DBNull))
			{
				TargetRow[TargetColMaps["Gruppe"]] = 1;
			}

			// Final adjustments depend on the type that is now in the row.
			TVorgangDetailTyp_FixedChoice.ID ThisType = (TVorgangDetailTyp_FixedChoice.ID)(int)TargetRow[TargetColMaps["Typ"]];
			switch (ThisType)
			{
				case TVorgangDetailTyp_FixedChoice.ID.im_Labor:
				case TVorgangDetailTyp_FixedChoice.ID.Nachlass_bzw_Preisnachlass:
				case TVorgangDetailTyp_FixedChoice.ID.Leistung_pauschal_bzw_pauschale_Kostenstelle:
					{
						// An empty article reference is resolved through the article number when
						// possible.
						if (!(TargetRow[TargetColMaps["Artikel"]] is int))
						{
							string ArtikelNummer = TargetRow[TargetColMaps["Artikel Nr"]].ToString();
							if (!String.IsNullOrEmpty(ArtikelNummer))
							{
								// The fast article search is run with an equality condition on
								// TArtikel.Nummer.
								DataRow[] SearchRows = ((DataSet)SearchDataSetDefinition_ArtikelFast.SearchSession.GetDataSet(new Compare.EQUAL<string>(new Objects.FULLYQUALIFIEDFIELD<string>("TArtikel", "Nummer"), new Objects.PARAMETER<string>(ArtikelNummer)), null)).Tables[0].Select();
								// Exactly one match links the row to that article through the
								// first primary key column. Zero or several matches turn the row
								// into external work (Externer_Aufwand).
								if (SearchRows.Length == 1)
								{
									TargetRow[TargetColMaps["Artikel"]] = SearchRows[0][DbManager.EnsurePrimaryKey(SearchRows[0].Table, false)[0]];
								}
								else
								{
									TargetRow[TargetColMaps["Typ"]] = (int)TVorgangDetailTyp_FixedChoice.ID.Externer_Aufwand;
								}
							}
							else if (SourceIsImportFramework)
							{
								// An empty article number changes the type only for rows coming
								// from the import framework; other sources keep their type.
								TargetRow[TargetColMaps["Typ"]] = (int)TVorgangDetailTyp_FixedChoice.ID.Externer_Aufwand;
							}
						}
						break;
					}
				case TVorgangDetailTyp_FixedChoice.ID.Externe_Waren:
				case TVorgangDetailTyp_FixedChoice.ID.Interner_Wareneinsatz:
				case TVorgangDetailTyp_FixedChoice.ID.direkte_Waren:
				case TVorgangDetailTyp_FixedChoice.ID.Emballage:
					// Goods types clear every target column that
					// DGVArtikel_GetExtraReadOnlyColumns lists for them.
					foreach (string ZeroOutSpecialPrices in DGVArtikel_GetExtraReadOnlyColumns(ThisType))
					{
						if (TargetColMaps.TryGetValue(ZeroOutSpecialPrices, out DataColumn UnsetColumn))
						{
							TargetRow[UnsetColumn] = DBNull.Value;
						}
					}
					break;
			}

			// Für ZUGFeRD mit Namen zu Nummer bzw. Kartei-Namen unkenntlich machen
			if (_OwnNumber != null && ((ThisType == TVorgangDetailTyp_FixedChoice.ID.im_Labor) || (ThisType == TVorgangDetailTyp_FixedChoice.ID.Interner_Aufwand)))
			{
				// An empty own number leaves the text as is, only written back as a string, so
				// DBNull becomes "".
				if (_OwnNumber.Length == 0)
				{
					TargetRow[TargetColMaps["Bezeichnung"]] = TargetRow[TargetColMaps["Bezeichnung"]].ToString();
				}
				else
				{
					// For example, own number "A-17" and Bezeichnung "Schraube" give "A-17:
					// Schraube".
					TargetRow[TargetColMaps["Bezeichnung"]] = _OwnNumber + ": " + TargetRow[TargetColMaps["Bezeichnung"]].ToString();
				}
			}
		}

		/// <summary>
		/// This maps a process-detail type onto the target's Typ column. Types the current grid
		/// does not allow are counted through the ref counters, and some are replaced.
		/// </summary>
		private void DGVArtikel_CopyVorgangDetailTyp(DataRow TargetRow, DataColumnParser.ColumnMappingDictionary TargetColMaps, object _Source, ref int UnallowedZuschlagAbzugTypes, ref int UnallowedSchlussrechnungTypes)
		{
			// Non-int values and targets without a "Typ" column are ignored, so the target's type
			// stays as it was.
			if (!(_Source is int) || !TargetColMaps.TryGetValue("Typ", out DataColumn Data))
			{
				return;
			}

			TVorgangDetailTyp_FixedChoice.ID ArtTyp = (TVorgangDetailTyp_FixedChoice.ID)((int)_Source);
			switch (ArtTyp)
			{
				case TVorgangDetailTyp_FixedChoice.ID.im_Labor:
				case TVorgangDetailTyp_FixedChoice.ID.Interner_Aufwand:
				case TVorgangDetailTyp_FixedChoice.ID.Externer_Aufwand:
				case TVorgangDetailTyp_FixedChoice.ID.Externe_Waren:
				case TVorgangDetailTyp_FixedChoice.ID.Interner_Wareneinsatz:
				case TVorgangDetailTyp_FixedChoice.ID.direkte_Waren:
					TargetRow[Data] = (int)ArtTyp;
					break;

				// Material surcharges and deductions are kept only in a final invoice
				// (Schlussrechnung) grid. Elsewhere they are counted, and a deduction becomes
				// Externer_Aufwand while a surcharge becomes Externe_Waren.
				case TVorgangDetailTyp_FixedChoice.ID.materialbezogener_Zuschlag:
				case TVorgangDetailTyp_FixedChoice.ID.materialbezogener_Abzug:

					TargetRow[Data] = (int)ArtTyp;

					if (!IsSchlussrechnungGrid)
					{
						// darf ein Schlussrechungs-VorgangDetailTyp sein
						UnallowedSchlussrechnungTypes++;
						// den Typ auf was erlaubtes und sinnvolles ummappen.
						if ((int)_Source == (int)TVorgangDetailTyp_FixedChoice.ID.materialbezogener_Abzug)
						{
							TargetRow[Data] = (int)TVorgangDetailTyp_FixedChoice.ID.Externer_Aufwand;
						}
						else
						{
							TargetRow[Data] = (int)TVorgangDetailTyp_FixedChoice.ID.Externe_Waren;
						}
					}
					break;

				// Discount types are always kept. They are counted as not allowed when the grid is
				// not a surcharge or deduction (Zuschlag/Abzug) grid.
				case TVorgangDetailTyp_FixedChoice.ID.Nachlass_bzw_Preisnachlass:
				case TVorgangDetailTyp_FixedChoice.ID.wertm_Nachlass:
					TargetRow[Data] = (int)ArtTyp;
					if (!IsZuschlagAbzugGrid)
					{
						// ist kein Zuschlags-VorgangDetailTyp
						UnallowedZuschlagAbzugTypes++;
					}
					break;

				case TVorgangDetailTyp_FixedChoice.ID.Emballage:
					TargetRow[Data] = (int)ArtTyp;
					break;

				// Flat services and value surcharges follow the same rule: kept, but counted
				// outside surcharge or deduction grids.
				case TVorgangDetailTyp_FixedChoice.ID.Leistung_pauschal_bzw_pauschale_Kostenstelle:
				case TVorgangDetailTyp_FixedChoice.ID.wertm_Zuschlag:
					TargetRow[Data] = (int)ArtTyp;
					if (!IsZuschlagAbzugGrid)
					{
						// ist kein Zuschlags-VorgangDetailTyp
						UnallowedZuschlagAbzugTypes++;
					}
					break;

				// Unlisted types leave Typ unchanged and are not counted.
				default:
					break;
			}
		}

		/// <summary>
		/// This maps an article type onto the target's Typ. Values 1 to 6 become im_Labor and 7 or
		/// 8 become Externe_Waren; anything else leaves Typ unchanged.
		/// </summary>
		private void DGVArtikel_CopyArtikelTyp(DataRow TargetRow, DataColumnParser.ColumnMappingDictionary TargetColMaps, DataRow SourceRow, object _Source)
		{
			// In surcharge or deduction grids, an int VorgangDetailTyp on the source wins, so the
			// article type is ignored.
			if (IsZuschlagAbzugGrid)
			{
				// the detail type of the source takes precedence
				DataColumn SourceVorgangDetailTypColumn = DataColumnParser.FindColumn("VorgangDetailTyp", SourceRow.Table);
				if (SourceVorgangDetailTypColumn != null && SourceRow[SourceVorgangDetailTypColumn] is int)
				{
					return;
				}
			}

			if (!(_Source is int) || !TargetColMaps.TryGetValue("Typ", out DataColumn Data))
			{
				return;
			}

			// The current value depends on column order: a type column handled earlier in the copy
			// loop may already have set it.
			object CurrentTyp = TargetRow[Data];
			int ArtikelTyp = (int)_Source;
			TVorgangDetailTyp_FixedChoice.ID? NewTyp = null;
			// Types 1 to 6 do not override a Typ that is already Interner_Aufwand, a discount or a
			// flat service. For example, type 3 over a DBNull Typ gives im_Labor.
			if (ArtikelTyp >= 1 && ArtikelTyp <= 6)
			{
				if (!(object.Equals(CurrentTyp, (int)TVorgangDetailTyp_FixedChoice.ID.Interner_Aufwand)
					|| object.Equals(CurrentTyp, (int)TVorgangDetailTyp_FixedChoice.ID.Nachlass_bzw_Preisnachlass)
					|| object.Equals(CurrentTyp, (int)TVorgangDetailTyp_FixedChoice.ID.Leistung_pauschal_bzw_pauschale_Kostenstelle)))
				{
					NewTyp = TVorgangDetailTyp_FixedChoice.ID.im_Labor;
				}
			}
			else if (ArtikelTyp == 7 || ArtikelTyp == 8)
			{
				// Types 7 and 8 always override the current Typ.
				NewTyp = TVorgangDetailTyp_FixedChoice.ID.Externe_Waren;
			}

			if (NewTyp.HasValue)
			{
				TargetRow[Data] = (int)NewTyp.Value;
			}
		}
		#endregion
	}
}
