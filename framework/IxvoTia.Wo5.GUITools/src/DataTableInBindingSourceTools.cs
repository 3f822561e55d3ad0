using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.GUITools
{
	public static class DataTableInBindingSourceTools
	{
		static readonly Regex FilterParser = new IxvoTia.RegularExpression.FilterParser_BindingSource();

		#region FilterableDataBindingListener Methods

		/// <summary>
		/// The DataView is queried before AddNew is called, so a BindingSource without a DataView
		/// behind it keeps the default new object untouched.
		/// </summary>
		public static void AddingNewHandler(object sender, AddingNewEventArgs e)
		{
			var DRV = e.NewObject as DataRowView;
			DataRow NewRow = null;

			BindingSource BS = (BindingSource)sender;
			var xDaTa = GetAttachedDataView(BS);
			if (xDaTa == null)
			{
				// Die Possiblity, dass die BindingSource gar nichts mit Datenanbindung, sondern nur als datengestützter
				// (halber) MemoryCache mit `List<T>ififzierung. Dann ist es aber wihctig zu beachten, dass 
				// es ja keine Relation zwischen Quell und BindingSource gibt, die aber dem Grid mitgeteilt wird, wenn
				// Mutter-Kind Beziehungen darüber definiert werden.
				return;
			}
			// AddNew can return null; in that case a detached row carrying the filter values is
			// built and, if a matching row already exists in the source, that row's view is
			// returned instead.
			e.NewObject = DRV = xDaTa.AddNew();
			if (DRV == null)
			{
				// `e.NewObject = NewRow;` ist "fehlerträchtig"(!!!) deshalb wird nachfolgend anstelle nur des DataRow Objects
				// bereits der Wert, also das `DataRowView`, gesetzt. Damit das DataRow Objekt dennoch "gültig" ist, ist in 
				// `e.NewObject` das Row-Object verpackt, aber natürlich nicht in dem BindingSource bzw. der DataView.
				// Das Löst auch ein wohl anders nicht lösbares Problem: wird ein DRV hinzugefügt, obwohl seine Row gar nicht 
				// in der DataView und man merkt dieses Fehlen nicht, dann entsteht eine `"ObjektDisposed" Exception` im Finally-
				// Block beim Verlassen des Editiervorgangs.
				var newRow = CreateNewShownDataRow(BS);
				int index = GetRowsIndexInBindingSource(BS, newRow);
				// A negative index means no match was found, so the bare DataRow is handed back as
				// the new object.
				if(index < 0)
					e.NewObject = newRow;
				else 
					e.NewObject = BS[index];
				return;
			}

			// Ansosten 
			NewRow = DRV.Row;

			// Filters run only on the normal path; the fallback row already got them in
			// CreateNewShownDataRow.
			ApplyFiltersToRow(NewRow, GetFilters(BS));
		}

		private static string[] GetFilters(BindingSource BS)
		{
			string[] Filters;
			var x = GetAttachedDataTable(BS, out Filters);
			return Filters;
		}

		/// <summary>
		/// Dem DataRow können sich widersprechende Filter als Daten injiziert werden. Einige Filter sind jedoch nicht direkt
		/// valudierbar, deshalb kann diese Methode eine (FilterNicht-) `Exception` werfen.
		/// </summary>
		/// <param name="dataRow"></param>
		/// <param name="Filters"></param>
		public static void ApplyFiltersToRow(this DataRow dataRow, string[] Filters)
		{
			// Remembers the value each column received so that two filters demanding different
			// values for the same column are detected.
			Dictionary<DataColumn, Object> dict2 = new Dictionary<DataColumn, Object>();
			foreach (var filter in Filters)
			{
				if (!string.IsNullOrEmpty(filter))
				{
					Match m = FilterParser.Match(filter);
					while (m.Success)
					{
						// Only int and bool columns get a value; other types leave val null, so
						// they are neither written nor recorded.
						DataColumn dataColumn = dataRow.Table.Columns[m.Groups["Field"].Captures[0].Value];
						object val = null;
						if (dataColumn.DataType== typeof(int))
						    val = int.Parse(m.Groups["Index"].Captures[0].Value);
						else if(dataColumn.DataType == typeof(bool))
							val = bool.Parse(m.Groups["Bool"].Captures[0].Value);

						if (dict2.TryGetValue(dataColumn, out var vali))
						{
							// A column seen before with a different value throws, because no row
							// can satisfy both filters.
							if (!object.Equals(vali, val))
								throw new Exception("DataView und BindingSource verwenden sich widersprechende Filter!");
						}
						else if(val != null)
						{
							dataRow[dataColumn] = val;
							dict2.Add(dataColumn, val);
						}						

						// The search resumes after the current match, so one filter string can set
						// several columns.
						m = FilterParser.Match(filter, m.Index + m.Length);
					}
				}
			}
		}
		#endregion //FilterableDataBindingListener Methods

		/// <summary>
		/// Einige Hilfsmethoden für Code, der es mit DataGrids etc. zu tun hat bzw. die Details der DataBinding klären möchte.
		/// </summary>

		#region Util Methods

		public static bool DataAvailable(this BindingSource bs)
		{
			if (bs == null || bs.Count == 0)
				return false;
			return true;
		}

		public static DataRowView GetDataRowView(this BindingSource bindingSource, int Index)
		{
			if (Index < 0)
				return null;
			if (Index >= bindingSource.Count)
				return null;

			return bindingSource[Index] as DataRowView;
		}

		public static DataRow GetDataRow(this BindingSource bindingSource, int Index)
		{
			if (Index < 0)
				return null;

			if (Index >= bindingSource.Count)
				return null;

			DataRowView drv = bindingSource[Index] as DataRowView;
			if (drv == null)
				return null;

			return drv.Row;
		}
		public static DataRow GetDataRow(this DataGridViewRow dgvr)
		{
			if (dgvr == null)
				return null;

			if (dgvr.DataBoundItem is DataRowView)
				return ((DataRowView)dgvr.DataBoundItem).Row;

			int Index = dgvr.Index;
			BindingSource bindingSource = dgvr.DataGridView.DataSource as BindingSource;
			if (bindingSource != null)
				return GetDataRow(bindingSource, Index);

			return null;
		}

		/// <summary> Gibt den wert des FreignKeys einer Relation des Datatypes zurück (so vorhanden), zurück,
		/// beispielsweise so: GetGenericTyp_FixedChoiceID<Person>(PersonGUI)
		/// </summary>
		/// <typeparam name="TableType"></typeparam>
		/// <param name="DGV"></param>
		/// <returns></returns>
		public static int GetGenericTyp_FixedChoiceID<TableType>(this OKGrid DGV) where TableType : AnyTable, new()
		{
			// -1 stands for "no matching relation or no data"; the cast below throws if Current is
			// not a DataRowView.
			BindingSource bindingSource = DGV.DataSource;
			if (bindingSource == null)
				return -1;
			DataTable dataTable = GetAttachedDataTable(bindingSource);
			if (dataTable == null)
				return -1;
			foreach (DataRelation pRelation in dataTable.ParentRelations)
			{
				// Matching uses the parent table's Namespace against the full type name of
				// TableType, and only the first child column of the relation is read.
				if (pRelation.ParentTable.Namespace == typeof(TableType).FullName)
					return (int)((DataRowView)bindingSource.Current).Row[pRelation.ChildColumns[0]];
			}
			return -1;
		}



		/// <summary>
		/// Diese Methode wird z.B. (und ursprünglich im ContextMenuProvider verwendet, um ein DataRow Obect
		/// an ein bestimmtes Objekt zu binden. Problem ist, dass beim Einfügen das neue DataRowObejct und die 
		/// zugehörige `DataRowView` eigenständig erzeugt wird, und dann – anders als z.B. beim ersten Einfügen aus
		/// dem `OKGrid.RowAddReuqired-Event` - nicht more in die BindingSource eingetragen wird, solange commit
		/// noch nicht durchgeführt wurde. 
		/// Dennoch funktioniert der Zugrif auf das DataRowObjekt – solange nur besehen wird, nicht `SelectData()` etc.
		/// aufrugen werden. Einzige Voraussetzung ist noch, dass `DataColumn`, zumindest der PrimaryKey bzw. ein entsprechender
		/// Unique-Constraint vorhanden ist. Der PrimaryKey ist nachvollziehbarerweise nur unique für Tupel, die beide
		/// gehalten werden oder eben nicht gehalten.
		/// </summary>
		/// <param name="bindingSource"></param>
		/// <param name="dataRow"></param>
		/// <returns></returns>
		public static int GetRowsIndexInBindingSource(this BindingSource bindingSource, DataRow dataRow)
		{
			#region SchlüsselSuche

			// Three strategies are tried in order: the first primary key column, then the DataView
			// sort columns, then a linear reference comparison.
			var EPK = DbManager.EnsurePrimaryKey(dataRow.Table, false);
			if (EPK != null && EPK.Length > 0)
			{
				var x = EPK[0];
				var xo = dataRow[x];
				return bindingSource.Find(x.ColumnName, xo);
			}

			#endregion SchlüsselSuche
			#region SortierungssucheWennKeinSchlüsselVorhanden

			if (bindingSource.List is DataView dataView)
			{
				if (!string.IsNullOrEmpty(dataView.Sort))
				{
					// For a sort of "Name ASC, Id DESC", the column names Name and Id are taken,
					// and their values from the row become the Find keys in the same order.
					var st = dataView.Sort.Split(',');
					Object[] finds = new Object[st.Length];
					for (int i = 0; i < st.Length; ++i)
					{
						var t = st[i].Trim();
						var x = t.StartsWith("[") ? t.Substring(1, t.IndexOf(']') - 1) : t.Split(' ')[0];
						var y = dataRow.Table.Columns[x];
						var oo = dataRow[y];
						finds[i] = oo;
					}
					return dataView.Find(finds);
				}
			}

			#endregion SortierungssucheWennKeinSchlüsselVorhanden
			#region Rohsuche
			// This fallback casts every item to DataRowView and throws on a list of any other item
			// type.
			for (int i = 0; i < bindingSource.Count; ++i)
			{
				if (((DataRowView)bindingSource[i]).Row == dataRow)
					return i;
			}
			#endregion Rohsuche
			return -1;
		}

		public static DataTable GetAttachedDataTable(this BindingSource bindingSource, out string[] Filters)
		{
			var DRV = GetAttachedDataView(bindingSource, out Filters);

			if (DRV != null)
				return DRV.Table;
			return null;
		}

		public static DataTable GetAttachedDataTable(this BindingSource bindingSource)
		{
			string[] Filters;
			var DT = GetAttachedDataTable(bindingSource, out Filters);
			if (DT != null)
				return DT;
			// Only the direct parent BindingSource is examined, because parentBS is cleared after
			// one pass; DataMember must then name a relation in the parent's DataSet.
			BindingSource parentBS = bindingSource.DataSource as BindingSource;
			while (parentBS != null)
			{
				DT = GetAttachedDataTable(parentBS);
				if (DT != null)
				{
					if (DT.DataSet.Relations.Contains(bindingSource.DataMember))
					{
						DataRelation dataRelation = DT.DataSet.Relations[bindingSource.DataMember];
						// The table on the other side of the relation from the one found is
						// returned.
						return dataRelation.ChildTable == DT ? dataRelation.ParentTable : dataRelation.ChildTable;
					}
				}
				parentBS = null;
			}
			return null;
		}

		public static DataView GetAttachedDataView(this BindingSource bindingSource)
		{
			string[] Filters;
			return GetAttachedDataView(bindingSource, out Filters);
		}

		public static DataView GetAttachedDataView(this BindingSource bindingSource, out string[] Filters)
		{
			DataView DRV;

			// Filters are collected from the outermost BindingSource inwards and end with the
			// RowFilter of the DataView; an empty filter is skipped.
			List<string> filterList = new List<string>();

			if (!string.IsNullOrEmpty(bindingSource.Filter))
				filterList.Add(bindingSource.Filter);

			object oList = bindingSource.List;
			DRV = oList as DataView;
			bindingSource = oList as BindingSource;
			while (bindingSource != null)
			{
				if (!string.IsNullOrEmpty(bindingSource.Filter))
					filterList.Add(bindingSource.Filter);

				oList = bindingSource.List;
				DRV = oList as DataView;
				bindingSource = oList as BindingSource;
			}

			if (DRV != null)
			{
				if (!string.IsNullOrEmpty(DRV.RowFilter))
					filterList.Add(DRV.RowFilter);

				Filters = filterList.ToArray();
				return DRV;
			}

			// Filters is null, not empty, when no DataView is reached, so callers such as
			// ApplyFiltersToRow must not run in that case.
			Filters = null;
			return null;
		}

		public static DataRow CreateNewShownDataRow(this BindingSource bindingSource)
		{
			if (!(bindingSource.List is DataView))
				return null;

			string[] Filters;
			DataTable DT = GetAttachedDataTable(bindingSource, out Filters);
			if (DT == null)
				return null;

			// The row is created but not added to the table; it stays detached.
			DataRow DR = DT.NewRow();
			ApplyFiltersToRow(DR, Filters);
			// Eine Liste über eine Beziehung (DataMember) zeigt die Zeilen zur aktuellen Zeile ihrer Elternliste: deren Schlüssel.
			if (bindingSource.DataSource is BindingSource Parent && Parent.Current is DataRowView ParentRow && !string.IsNullOrEmpty(bindingSource.DataMember)
				&& DT.DataSet?.Relations[bindingSource.DataMember] is DataRelation Relation && Relation.ChildTable == DT)
				for (int i = 0; i < Relation.ChildColumns.Length; i++)
					DR[Relation.ChildColumns[i]] = ParentRow.Row[Relation.ParentColumns[i]];

			return DR;
		}
		/// <summary>
		/// Die Klasse enthält die Methoden, damit man auf eine Zeile im OKGrid - sollte sie wohl dort sein - 
		/// wechseln kann.
		/// </summary>
		public sealed class CurrentRowSelector
		{
			OKGrid DGV;
			string PrimaryKeyColumnName;

			public CurrentRowSelector(OKGrid DGV, string PrimaryKeyColumnName)
			{
				this.DGV = DGV;
				this.PrimaryKeyColumnName = PrimaryKeyColumnName;
			}

			public bool SelectCurrentRowByKey(Object PrimaryKey)
			{
				int RowIndex;
				return TryGetDGVRowIndexByKey(PrimaryKey, out RowIndex) && SelectCurrentRowByDGVIndex(RowIndex);
			}

			public DataRow GetRowByKey(Object PrimaryKey)
			{
				BindingSource bindingSource = DGV.DataSource;
				if (bindingSource == null || bindingSource.Count == 0)
					return null;

				DataTable DT = GetAttachedDataTable(bindingSource);
				// The key is inserted into the filter text without quoting, which suits numeric
				// keys; anything other than exactly one match yields null.
				DataRow[] DRs = DT.Select(String.Format("[{0}]={1}", DbManager.EnsurePrimaryKey(DT, false)[0].ColumnName, PrimaryKey));
				if (DRs == null || DRs.Length != 1)
					return null;

				return DRs[0];
			}

			public bool TryGetDGVRowIndexByKey(Object PrimaryKey, out int RowIndex)
			{
				RowIndex = -1;

				BindingSource bindingSource = DGV.DataSource;
				if (bindingSource == null || bindingSource.Count == 0)
					return false;

				// Fand man den PDVK über die Eigenschaften im DataSource?
				PropertyDescriptor PDVK = DGV.DataSource.GetItemProperties(null)[PrimaryKeyColumnName];

				// Falls nicht, versuche den PrimaryKey selbst rauszufinden:
				if (PDVK == null)
				{
					DataTable DT = GetAttachedDataTable(bindingSource);
					DataColumn EPK = DataColumnParser.FindColumn(PrimaryKeyColumnName, DT);
					if (EPK == null)
						return false;

					PDVK = DGV.DataSource.GetItemProperties(null)[EPK.ColumnName]; //NOTE `EPK.ColumnName` muss im `DataTable` und im Grid gleich sein!
				}

				// PrimaryKey in DataSource suchen ...
				RowIndex = DGV.DataSource.Find(PDVK, PrimaryKey);
				return RowIndex > -1;
			}

			public bool SelectCurrentRowByDGVIndex(int RowIndex)
			{
				if (RowIndex == -1)
					return false;
				// A row count that differs from the source is resynchronised first, so RowIndex
				// refers to the same rows in both.
				if (DGV.RowCount != DGV.DataSource.Count)
					DGV.DataSource.ResetBindings(false);

				if (RowIndex != DGV.CurrentCellAddress.Y)
				{
					int newCurrentCellAdressX = DGV.CurrentCellAddress.X;
					// With no current cell, X is -1, so the first visible column is used; without
					// one the row cannot be selected.
					if (newCurrentCellAdressX < 0)
					{
						var fcIndex = DGV.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
						if (fcIndex == null)
							return false;
						newCurrentCellAdressX = fcIndex.Index;
					}

					// Falls das Grid leer ist, etc., ist die Row nun inkonsistent
					if (DGV.RowCount > RowIndex && DGV.ColumnCount > newCurrentCellAdressX)
					{
						DGV.CurrentCell = DGV[newCurrentCellAdressX, RowIndex];
						return true;
					}
				}
				else
				{
					// The row is already current, so nothing is changed.
					return true;
				}

				return false;
			}
		}

		#endregion Util Methods
	}
}
