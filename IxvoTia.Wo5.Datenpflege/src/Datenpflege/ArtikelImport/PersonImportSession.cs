/*
 * Configures the person import session the same way as the article one. It adds an integer address
 * type column that defaults to 1 and excludes it from mapping. On the first publish it adds a copy
 * of the person type choices, without the listed IDs, related to that column. It creates a
 * PersonImportMapping, which the Mapping property returns.
 */
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using SimmoTech.Utils.Data;
using System.Data;

namespace IxvoTia.Wo5.Datenpflege.ArtikelImport;

public sealed class PersonImportSession : ImportSession_GroupSupport
{
	protected const string ColumnName_TypeColumn = "_vw_Adresstyp_FixedChoiceID";

	public PersonImportSession(TargetAccess TargetAccess)
		: base(TargetAccess)
	{
		TableName_GroupFixedChoice = "TPersonGruppe_FixedChoice";
		ColumnName_GroupPrimaryKey = "PersonGruppe_FixedChoiceID";
	}

	public DataColumn TypeColumn { get; set; }

	protected override bool UseImportDataSetColumn4Mapping(DataColumn Column)
	{
		return base.UseImportDataSetColumn4Mapping(Column) && !TypeColumn.Equals(Column);
	}

	protected override ImportMapping CreateMappingInfrastructure()
	{
		return new PersonImportMapping(this, "OfficeFreund - IMPORTMAPPING PERSON");
	}

	protected override void CreateExtraImportColumns()
	{
		base.CreateExtraImportColumns();
		DataTable dataTable = base.ImportDataSet.Tables[0];
		TypeColumn = new DataColumn(ColumnName_TypeColumn, typeof(int));
		TypeColumn.DefaultValue = 1;
		dataTable.Columns.Add(TypeColumn);
	}

	protected override void PublishTablesAndFields(bool IsRefresh)
	{
		if (!IsRefresh)
		{
			// The copy leaves FillDataSet unchanged. It is added only on the first publish because
			// the import data set cannot hold a second table of that name.
			DataTable dataTable = base.FillDataSet.Tables["TPersonTyp_FixedChoice"].Copy();
			DataRow[] array = dataTable.Select("[PersonTyp_FixedChoiceID] IN(2,4,6, 7, 8)");
			foreach (DataRow row in array)
			{
				dataTable.Rows.Remove(row);
			}
			base.ImportDataSet.Tables.Add(dataTable);
			// Relies on TypeColumn having been created by CreateExtraImportColumns.
			base.ImportDataSet.Tables[0].ParentRelations.Add(DbManager.EnsurePrimaryKey(dataTable, false)[0], TypeColumn);
		}
		base.PublishTablesAndFields(IsRefresh);
	}

	public int Preisgruppe { get; set; }

	public new PersonImportMapping Mapping
	{
		get
		{
			return (PersonImportMapping)base.Mapping;
		}
	}
}
