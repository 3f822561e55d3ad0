// Stand-in für List & Label ab Version 20 (evrilix.Reporting.DataProviders): die Schnittstellen
// der relationalen Datenquelle, die 008 (OfficeKitDataProvider) umsetzt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace evrilix.Reporting.DataProviders
{
	public interface IDataProvider
	{
		ITable GetTable(string tableName);
		ITableRelation GetRelation(string relationName);
		ReadOnlyCollection<ITable> Tables { get; }
		ReadOnlyCollection<ITableRelation> Relations { get; }
		bool SupportsAnyBaseTable { get; }
	}

	public interface ITable
	{
		string TableName { get; }
		int Count { get; }
		IEnumerable<ITableRow> Rows { get; }
		ITableRow SchemaRow { get; }
		ReadOnlyCollection<string> SortDescriptions { get; }
		bool SupportsAdvancedSorting { get; }
		bool SupportsCount { get; }
		bool SupportsFiltering { get; }
		bool SupportsSorting { get; }
		void ApplyFilter(string filter);
		void ApplySort(string sortDescription);
	}

	public interface ITableRow
	{
		string TableName { get; }
		ReadOnlyCollection<ITableColumn> Columns { get; }
		bool SupportsGetParentRow { get; }
		ITable GetChildTable(ITableRelation relation);
		ITableRow GetParentRow(ITableRelation relation);
	}

	public interface ITableColumn
	{
		string ColumnName { get; }
		object Content { get; }
		Type DataType { get; }
		LlFieldType FieldType { get; }
	}

	public interface ITableRelation
	{
		string RelationName { get; }
		string ParentTableName { get; }
		string ChildTableName { get; }
		string ParentColumnName { get; }
		string ChildColumnName { get; }
	}

	public interface IAdvancedFiltering
	{
		void ApplyAdvancedFilter(string filter, object[] parameters);
		object TranslateFilterSyntax(LlExpressionPart part, ref object name, int argumentCount, object[] arguments);
	}
}
