/*
 * Drives the article import row by row. For each row copy job, ArtikelRowImportValid turns mapped
 * VAT and unit text into choice-table IDs; SetValidateStandardValues then fills defaults, adds the
 * new rows to TArtikel and its detail tables, and links the details to the article row. The row
 * copy job caches target columns looked up by name in the first target table. The validator's
 * MWStChecked and EinheitChecked flags tell the standard-value step whether session defaults are
 * still needed. Group assignment uses article group tables, and the sync overrides defer to the
 * base class.
 */
using IxvoTia.GUITools.ImportFramework;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace IxvoTia.Wo5.Datenpflege.ArtikelImport;

internal sealed class ArtikelImportWorker : ImportWorkerForms
{
	public sealed class ArtikelRowCopyJob : RowCopyJob
	{
		private DataColumn _TouchDateColumn;

		private DataColumn _ArtikelTypColumn;

		private DataColumn _NachkommaStellenColumn;

		private DataColumn _MWStColumn;

		private DataColumn _EinheitColumn;

		/// <summary>
		/// Each column is looked up in the first target table on first access and cached for later
		/// accesses.
		/// </summary>
		public DataColumn TouchDateColumn => _TouchDateColumn ?? (_TouchDateColumn = DataColumnParser.FindColumn("TouchDate", base.TargetTables[0]));

		public DataColumn ArtikelTypColumn => _ArtikelTypColumn ?? (_ArtikelTypColumn = DataColumnParser.FindColumn("ArtikelTyp", base.TargetTables[0]));

		public DataColumn NachkommaStellenColumn => _NachkommaStellenColumn ?? (_NachkommaStellenColumn = DataColumnParser.FindColumn("Nachkommastellen", base.TargetTables[0]));

		public DataColumn MWStColumn => _MWStColumn ?? (_MWStColumn = DataColumnParser.FindColumn("MWSt", base.TargetTables[0]));

		public DataColumn EinheitColumn => _EinheitColumn ?? (_EinheitColumn = DataColumnParser.FindColumn("Einheit", base.TargetTables[0]));

		/// <summary>
		/// When set, an empty but non-null VAT or unit value resolves to the choice row with ID 1
		/// if that row exists.
		/// </summary>
		public bool UseEmptyEinheit { get; set; }

		public bool UseEmptyMWSt { get; set; }
	}

	private sealed class ArtikelGroupHandler : StdALLEGroupHandler
	{
		/// <summary>
		/// Supplies the article-specific table and column names to the standard group handler.
		/// </summary>
		public ArtikelGroupHandler(FastSerializableDataSet FillDataSet, int[] SelectedGroupIDs)
			: base(FillDataSet, SelectedGroupIDs, "TArtikelGruppenZuordnung", "ArtikelID", "ArtikelGruppe_FixedChoiceID", "TArtikelGruppe_FixedChoice", "Bezeichnung")
		{
		}
	}

	private sealed class ArtikelMappingInfosValid : MappingInfosValid
	{
		public static ArtikelMappingInfosValid Create(ArtikelImportWorker Owner)
		{
			Owner.Session.Mapping.GetMappingTargetTables(Owner.Session.FillDataSet);
			DataColumn[] Target = new DataColumn[] {  };
			DataColumn[] Source = new DataColumn[0];
			return new ArtikelMappingInfosValid(Target, Source);
		}

		private ArtikelMappingInfosValid(DataColumn[] Target, DataColumn[] Source)
			: base(Target, Source)
		{
		}

		public override bool IsCollectionValid
		{
			get
			{
				return base.IsCollectionValid;
			}
		}

		public override bool IsItemValid(MappingListItem Item)
		{
			return base.IsItemValid(Item);
		}
	}

	private sealed class ArtikelRowImportValid : RowImportValid
	{
		private ArtikelRowCopyJob RowCopyJob;

		private DataColumn DC_MWStBezeichnung;

		private DataColumn DC_MWStWert;

		private DataTable T_MWStFC;

		private DataColumn DC_EinheitBezeichnung;

		private DataTable T_EinheitFC;

		public bool MWStChecked { get; set; }

		public bool EinheitChecked { get; set; }

		public ArtikelRowImportValid(ArtikelRowCopyJob RCJ)
		{
			RowCopyJob = RCJ;
		}

		public override bool IsCollectionValid
		{
			get
			{
				return base.IsCollectionValid;
			}
		}

		public override bool IsItemValid(MappingJob Item)
		{
			// VAT and unit values are replaced by the resolved choice ID, or null, before base
			// validation. A flag is set only when an int ID came out, so the standard-value step
			// does not overwrite it.
			if (Item.TargetColumn.Equals(RowCopyJob.MWStColumn))
			{
				Item.Value = GetMWSt(Item.ValueString, (FastSerializableDataSet)RowCopyJob.TargetTables[0].DataSet);
				if (Item.Value is int)
				{
					MWStChecked = true;
				}
			}
			else if (Item.TargetColumn.Equals(RowCopyJob.EinheitColumn))
			{
				Item.Value = GetEinheit(Item.ValueString, (FastSerializableDataSet)RowCopyJob.TargetTables[0].DataSet);
				if (Item.Value is int)
				{
					EinheitChecked = true;
				}
			}
			return base.IsItemValid(Item);
		}

		private object GetMWSt(string valString, FastSerializableDataSet Set)
		{
			// num records whether the raw value was non-empty before trimming. A whitespace-only
			// value is empty after the trim but still non-zero here, which selects the ID 1
			// fallback further down.
			int num = string.IsNullOrEmpty(valString) ? 0 : 1;
			valString = valString.Trim();
			double? num2 = null;
			// A percent value is divided by 100, so "19 %" parses as 19 and gives 0.19. Without a
			// percent sign, parsing tries the current culture and then the invariant one, so under
			// a German culture both "0,19" and "0.19" yield 0.19.
			if (valString.Contains("%"))
			{
				double result;
				if (double.TryParse(valString.Replace("%", "").Trim(), out result))
				{
					num2 = result / 100.0;
				}
			}
			else
			{
				double result2;
				if (double.TryParse(valString.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out result2)
					|| double.TryParse(valString.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result2))
				{
					num2 = result2;
				}
			}
			// The choice table and its columns are cached and reloaded only when a different data
			// set is passed.
			if (T_MWStFC == null || !T_MWStFC.DataSet.Equals(Set))
			{
				T_MWStFC = Set.Tables["TArtikelMWSt_FixedChoice"];
				DC_MWStBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_MWStFC);
				DC_MWStWert = DataColumnParser.FindColumn("Wert", T_MWStFC);
			}
			if (num2.HasValue)
			{
				// The number is formatted invariantly, so the filter reads, for example,
				// [Wert]=0.19 whatever the current culture.
				string filterExpression = string.Format("[{0}]={1}", DC_MWStWert.ColumnName, num2.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));
				DataRow[] array = T_MWStFC.Select(filterExpression);
				if (array.Length != 0)
				{
					return (int)array[0][DbManager.EnsurePrimaryKey(T_MWStFC, false)[0]];
				}
				// When no row has that rate, a new row is added with a label from "0.##%" (0.19
				// becomes "19%"), and its key is read from the row once it has been added.
				DataRow dataRow = T_MWStFC.NewRow();
				T_MWStFC.Rows.Add(dataRow);
				dataRow[DC_MWStWert.ColumnName] = num2.Value;
				dataRow["Geloescht"] = false;
				dataRow[DC_MWStBezeichnung.ColumnName] = num2.Value.ToString("0.##%");
				return (int)dataRow[DbManager.EnsurePrimaryKey(T_MWStFC, false)[0]];
			}
			if (!string.IsNullOrEmpty(valString))
			{
				// Non-numeric text is cut to the label column's maximum length and matched against
				// labels, with quotes doubled for the filter. Unlike units, an unknown VAT label
				// is not added and gives null.
				string val = (valString.Length > DC_MWStBezeichnung.MaxLength) ? valString.Substring(0, DC_MWStBezeichnung.MaxLength).TrimEnd() : valString;
				DataRow[] array2 = T_MWStFC.Select($"[{DC_MWStBezeichnung.ColumnName}]='{val.Replace("'", "''")}'");
				if (array2.Length != 0)
				{
					return (int)array2[0][DbManager.EnsurePrimaryKey(T_MWStFC, false)[0]];
				}
				return null;
			}
			// Reached only for empty text. A whitespace-only value, or an empty one when
			// UseEmptyMWSt is set, falls back to ID 1 if the table has such a row; otherwise the
			// result is null.
			if (num != 0 || (valString != null && RowCopyJob.UseEmptyMWSt))
			{
				DbManager.EnsurePrimaryKey(T_MWStFC, false);
				if (T_MWStFC.Rows.Find(1) != null)
				{
					return 1;
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// Resolves a unit name to its choice ID and adds a new unit row for an unknown name.
		/// Truncation and the ID 1 fallback for empty input work as in GetMWSt.
		/// </summary>
		private object GetEinheit(string valString, FastSerializableDataSet Set)
		{
			int num = string.IsNullOrEmpty(valString) ? 0 : 1;
			if (T_EinheitFC == null || !T_EinheitFC.DataSet.Equals(Set))
			{
				T_EinheitFC = Set.Tables["TArtikelEinheit_FixedChoice"];
				DC_EinheitBezeichnung = DataColumnParser.FindColumn("Bezeichnung", T_EinheitFC);
			}
			valString = valString.Trim();
			if (!string.IsNullOrEmpty(valString))
			{
				string val = (valString.Length > DC_EinheitBezeichnung.MaxLength) ? valString.Substring(0, DC_EinheitBezeichnung.MaxLength).TrimEnd() : valString;
				DataRow[] array = T_EinheitFC.Select($"[{DC_EinheitBezeichnung}]='{val.Replace("'", "''")}'");
				if (array.Length != 0)
				{
					return (int)array[0][DbManager.EnsurePrimaryKey(T_EinheitFC, false)[0]];
				}
				DataRow dataRow = T_EinheitFC.NewRow();
				T_EinheitFC.Rows.Add(dataRow);
				dataRow[DC_EinheitBezeichnung] = val;
				dataRow["Geloescht"] = false;
				return (int)dataRow[DbManager.EnsurePrimaryKey(T_EinheitFC, false)[0]];
			}
			if (num != 0 || (valString != null && RowCopyJob.UseEmptyEinheit))
			{
				DbManager.EnsurePrimaryKey(T_EinheitFC, false);
				if (T_EinheitFC.Rows.Find(1) != null)
				{
					return 1;
				}
				return null;
			}
			return null;
		}
	}

	public ArtikelImportWorker(ArtikelImportSession Session)
		: base(Session)
	{
	}

	internal new ArtikelImportSession Session => (ArtikelImportSession)base.Session;

	protected override ImportWorker.GroupHandler GetGroupHandler()
	{
		return new ArtikelGroupHandler(base.Session.FillDataSet, Session.SelectedGroupIDs);
	}

	protected override ImportWorker.MappingInfosValid GetMappingListValidator()
	{
		return ArtikelMappingInfosValid.Create(this);
	}

	protected override bool SetValidateStandardValues(ImportWorker.RowCopyJob RCJ)
	{
		// NewTargetRows[0] is the article row that every detail row gets as parent. The index i
		// pairs each target table with its new row, which may be null for a detail table with no
		// data.
		ArtikelRowCopyJob artikelRowCopyJob = (ArtikelRowCopyJob)RCJ;
		DataRow dataRow = artikelRowCopyJob.NewTargetRows[0];
		for (int i = 0; i < RCJ.TargetTables.Length; i++)
		{
			DataTable dataTable = artikelRowCopyJob.TargetTables[i];
			DataRow dataRow2 = artikelRowCopyJob.NewTargetRows[i];
			switch (dataTable.TableName)
			{
			case "TArtikel":
				// The article type is always set to 1, replacing any mapped value, and decimal
				// places fall back to the session setting.
				dataRow2[artikelRowCopyJob.TouchDateColumn] = artikelRowCopyJob.TouchDate;
				dataRow2[artikelRowCopyJob.ArtikelTypColumn] = 1;
				if (dataRow2[artikelRowCopyJob.NachkommaStellenColumn] == null || dataRow2[artikelRowCopyJob.NachkommaStellenColumn] is DBNull)
				{
					dataRow2[artikelRowCopyJob.NachkommaStellenColumn] = Session.Nachkommastellen;
				}
				// Session defaults apply only when the validator did not resolve an ID from the
				// row's own data.
				if (!((ArtikelRowImportValid)artikelRowCopyJob.ImportValidator).MWStChecked)
				{
					dataRow2["MWSt_FixedChoiceID"] = Session.MWSt;
				}
				if (!((ArtikelRowImportValid)artikelRowCopyJob.ImportValidator).EinheitChecked)
				{
					dataRow2["Einheit_FixedChoiceID"] = Session.Einheit;
				}
				dataTable.Rows.Add(dataRow2);
				break;
			case "TArtikelZusaetze":
				if (dataRow2 != null)
				{
					dataTable.Rows.Add(dataRow2);
					dataRow2.SetParentRow(dataRow);
					if (dataRow2["Gewicht"] == null || dataRow2["Gewicht"] is DBNull)
					{
						dataRow2["Gewicht"] = 0;
					}
				}
				break;
			case "TArtikelEinkauf":
				if (dataRow2 != null)
				{
					dataTable.Rows.Add(dataRow2);
					dataRow2.SetParentRow(dataRow);
				}
				break;
			case "TArtikelPreisVK":
				if (dataRow2 != null)
				{
					// The price group ID is the target table index minus two, so index 3 gives
					// group 1 and index 4 gives group 2.
					int num = i - 2;
					dataTable.Rows.Add(dataRow2);
					dataRow2["_ArtikelPreisgruppe_FixedChoiceID"] = num;
					dataRow2.SetParentRow(dataRow);
					// The group ID is set before this read so that the relation to the price group
					// choice row can resolve. An empty markup takes that group's Prozent value.
					if (dataRow2["_vprc_Prozentualer Aufschlag"] == null || dataRow2["_vprc_Prozentualer Aufschlag"] is DBNull)
					{
						dataRow2["_vprc_Prozentualer Aufschlag"] = dataRow2.GetParentRow("TArtikelPreisVK_" + "TArtikelPreisgruppe_FixedChoice")["Prozent"];
					}
				}
				break;
			}
		}
		return base.SetValidateStandardValues(RCJ);
	}

	protected override ImportWorker.RowImportValid GetRowImportValidator(ImportWorker.RowCopyJob RCJ)
	{
		return new ArtikelRowImportValid((ArtikelRowCopyJob)RCJ);
	}

	protected override ImportWorker.RowCopyJob CreateRowCopyJob()
	{
		return new ArtikelRowCopyJob();
	}

	/// <summary>
	/// Both sync overrides pass their arguments unchanged to the base class.
	/// </summary>
	protected override bool HandleSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, object> ListForSimpleSync)
	{
		return base.HandleSync(Db, RCJ, ListForSimpleSync);
	}

	protected override bool HandleAmbigousSync(IDbAccessHelpers Db, ImportWorker.RowCopyJob RCJ, Dictionary<DataRow, object[]> ListForMultiSync)
	{
		return base.HandleAmbigousSync(Db, RCJ, ListForMultiSync);
	}
}
