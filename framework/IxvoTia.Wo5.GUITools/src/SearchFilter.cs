/*
 * A search filter and its owner work together through these two interfaces. The filter is set up
 * with a search bar mode, a table and a search column, holds the search text, and turns it into a
 * positive and a negated SQL condition object using an alias map. The owner tracks the active
 * filter, supplies combination column names as arrays of arrays, and is told when a filter begins
 * and ends refreshing its column source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.Wo5.GUITools
{
	public interface ISearchFilter
	{
		string Context { get; }
		DataColumn FilterColumn { get; }
		event EventHandler GUIRefreshNeeded;
		void Init(OKSearchBar.Mode Mode, DataTable Table, string SearchColumnName);
		string ComboboxSearchColumn { get; set; }
		string SearchText { get; set; }
		DataTable SearchableColumnSource { get; }
		void GetSearchCondition(Dictionary<string, string> AliasResolve, out SqlConditionObject<bool> Expression, out SqlConditionObject<bool> NotExpression);
		void SuspendValueChanges();
		void ResumeValueChanges();
		bool ShowSearchFilter();
		ISearchFilterOwner Owner { get; }
		void SetActualDisplayNames(DataGridViewColumnCollection DGVColumns_NameSource);
	}

	public interface ISearchFilterOwner
	{
		ISearchFilter ActualSearchFilter { get; set; }
		string[][] GetCombinationColumnNames();
		void BeginRefreshingColumnSource(ISearchFilter Caller);
		void EndRefreshingColumnSource(ISearchFilter Caller);
	}
}
