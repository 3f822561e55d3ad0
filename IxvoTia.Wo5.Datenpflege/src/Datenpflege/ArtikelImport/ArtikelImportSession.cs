/*
 * Configures the article import session. It adds an integer type column to the import table,
 * publishes a filtered copy of the article type choices linked to that column, and exposes VAT and
 * unit views sorted by name, with binding member names for selection lists. The mapping it creates
 * is the ArtikelImportMapping returned by the Mapping property. The Nachkommastellen, MWSt and
 * Einheit values it holds are the defaults the import worker writes into rows that do not supply
 * them.
 */
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using SimmoTech.Utils.Data;
using System.Data;

namespace IxvoTia.Wo5.Datenpflege.ArtikelImport;

public sealed class ArtikelImportSession : ImportSession_GroupSupport
{
	protected const string ColumnName_TypeColumn = "_vw_Artikeltyp_FixedChoiceID";

	public ArtikelImportSession(TargetAccess TargetAccess, SettingsManager.SettingsDictionaryContainer PersistedGlobalSettings)
		: base(TargetAccess)
	{
		GlobalSettings = PersistedGlobalSettings;
		TableName_GroupFixedChoice = "TArtikelGruppe_FixedChoice";
		ColumnName_GroupPrimaryKey = "ArtikelGruppe_FixedChoiceID";
	}

	public DataColumn TypeColumn { get; set; }

	protected override bool UseImportDataSetColumn4Mapping(DataColumn Column)
	{
		// The type column is filled by the session, not by user mapping, so it is kept out of the
		// mappable columns.
		return base.UseImportDataSetColumn4Mapping(Column) && !TypeColumn.Equals(Column);
	}

	protected override ImportMapping CreateMappingInfrastructure()
	{
		return new ArtikelImportMapping(this, "OfficeFreund - IMPORTMAPPING ARTIKEL");
	}

	protected override void CreateExtraImportColumns()
	{
		base.CreateExtraImportColumns();
		DataTable dataTable = base.ImportDataSet.Tables[0];
		TypeColumn = new DataColumn(ColumnName_TypeColumn, typeof(int));
		// Import rows that set no type get 1.
		TypeColumn.DefaultValue = 1;
		dataTable.Columns.Add(TypeColumn);
	}

	protected override void PublishTablesAndFields(bool IsRefresh)
	{
		if (!IsRefresh)
		{
			// The choice table is copied so that removing rows leaves FillDataSet untouched. The
			// copy and the relation are made only on the first publish, because a DataSet refuses
			// a second table of the same name.
			DataTable dataTable = base.FillDataSet.Tables["TArtikelTyp_FixedChoice"].Copy();
			DataRow[] array = dataTable.Select("[ArtikelTyp_FixedChoiceID] IN(2,3,4,5,6,8)");
			foreach (DataRow row in array)
			{
				dataTable.Rows.Remove(row);
			}
			base.ImportDataSet.Tables.Add(dataTable);
			// Relates the copy's primary key column to TypeColumn, so TypeColumn must already
			// exist from CreateExtraImportColumns.
			base.ImportDataSet.Tables[0].ParentRelations.Add(DbManager.EnsurePrimaryKey(dataTable, false)[0], TypeColumn);
		}
		DataTable table = base.FillDataSet.Tables["TArtikelMWSt_FixedChoice"];
		string sortExpression = "[Bezeichnung]";
		// The VAT and unit views show current rows sorted by Bezeichnung, and the member names
		// tell a bound list to show Bezeichnung and use the choice ID as value.
		MWStView = new DataView(table, null, sortExpression, DataViewRowState.CurrentRows);
		MWStBS_DisplayMember = "Bezeichnung";
		MWStBS_ValueMember = "ArtikelMWSt_FixedChoiceID";
		DataTable table2 = base.FillDataSet.Tables["TArtikelEinheit_FixedChoice"];
		EinheitView = new DataView(table2, null, sortExpression, DataViewRowState.CurrentRows);
		EinheitBS_DisplayMember = "Bezeichnung";
		EinheitBS_ValueMember = "ArtikelEinheit_FixedChoiceID";
		if (!IsRefresh)
		{
			// Read only on the first publish, so a refresh keeps any value changed since. The
			// setting must be stored as a boxed int for this cast to succeed.
			Nachkommastellen = (int)GlobalSettings[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem];
		}
		base.PublishTablesAndFields(IsRefresh);
	}

	public DataView MWStView { get; private set; }

	public string MWStBS_ValueMember { get; private set; }

	public string MWStBS_DisplayMember { get; private set; }

	public DataView EinheitView { get; private set; }

	public string EinheitBS_DisplayMember { get; private set; }

	public string EinheitBS_ValueMember { get; private set; }

	public decimal Nachkommastellen { get; set; }

	public int MWSt { get; set; }

	public int Einheit { get; set; }

	public SettingsManager.SettingsDictionaryContainer GlobalSettings { get; private set; }

	public new ArtikelImportMapping Mapping
	{
		get
		{
			return (ArtikelImportMapping)base.Mapping;
		}
	}
}
