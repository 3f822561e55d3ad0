/*
 * Defines the person import's target tables and sync filter. The targets are the main person table
 * plus two detail tables reached by LEFT JOIN on PersonID, built once and cached. During sync
 * matching, a condition keeps rows whose deleted flag is set out of the main table's candidates.
 */
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.ImportFramework;
using IxvoTia.OfficeKit.Plugin;
using SimmoTech.Utils.Data;
using System.Collections.Generic;

namespace IxvoTia.Wo5.Datenpflege.ArtikelImport;

public sealed class PersonImportMapping : ImportMapping
{
	private static string Geloescht = "[TPerson].[Geloescht]";

	private TargetTableInfo[] TTInfo;

	public PersonImportMapping(PersonImportSession Owner, string Header)
		: base(Owner, Header)
	{
	}

	protected override TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet)
	{
		base.GetMappingTargetTableInfos(FillDataSet);
		// The person key is the left side of both join conditions.
		FULLYQUALIFIEDFIELD<int> primaryKeyCondition = new FULLYQUALIFIEDFIELD<int>("TPerson.PersonID");
		// The infos are built once and reused, while the base method is still called on every
		// request.
		if (TTInfo == null)
		{
			TTInfo = new TargetTableInfo[3]
			{
				new TargetTableInfo(FillDataSet.Tables[0]),
				new TargetTableInfo(FillDataSet.Tables["TPersonFremdZusaetze"], string.Empty, new TargetTableInfo.DirectDetailsAccess(FillDataSet.Relations["TPerson_TPersonFremdZusaetze"], "LEFT JOIN", new DBTABLE("TPersonFremdZusaetze"), primaryKeyCondition, new FULLYQUALIFIEDFIELD<int>("TPersonFremdZusaetze.PersonID"))),
				new TargetTableInfo(FillDataSet.Tables["TPersonKommunikationsDaten"], string.Empty, new TargetTableInfo.DirectDetailsAccess(FillDataSet.Relations["TPerson_TPersonKommunikationsDaten"], "LEFT JOIN", new DBTABLE("TPersonKommunikationsDaten"), primaryKeyCondition, new FULLYQUALIFIEDFIELD<int>("TPersonKommunikationsDaten.PersonID")))
			};
		}
		return TTInfo;
	}

	protected override void SpecialWhereForSync(TargetTableInfo targetTableInfo, List<IxvoTia.OfficeKit.Data.Conditions.SqlConditionObject<bool>> WhereConditions)
	{
		// When the cache is still empty, it is built first and the filter is added; otherwise only
		// the first target table gets the filter.
		if ((TTInfo == null && GetMappingTargetTableInfos(base.Owner.FillDataSet) != null) || targetTableInfo == TTInfo[0])
		{
			WhereConditions.Add(new IxvoTia.OfficeKit.Data.Conditions.Compare.NOTEQUAL<eBit>(new FULLYQUALIFIEDFIELD<eBit>(Geloescht), CONST_LITERAL.TRUE_BIT));
		}
		base.SpecialWhereForSync(targetTableInfo, WhereConditions);
	}
}
