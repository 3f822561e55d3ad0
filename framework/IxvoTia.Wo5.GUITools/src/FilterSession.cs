/*
 * Translates between a tree of boolean SQL condition objects and a flat list of FilterPart rows
 * that a grid editor can show, and connects that grid's combo cells to the table of filterable
 * columns. SetFilter and GetFilterParts walk the tree recursively and return the combination mode.
 * They accept only one level of AND or OR, optionally negated as a whole, over simple
 * field-versus-literal comparisons or null checks. GetFilter later joins the edited parts back
 * together with that mode. The three grid handlers share _FilterFields: a combo bound to it is
 * filtered while editing, unfiltered afterwards, and checked against the row's part once
 * validated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Business;

using SIO = System.Collections.Generic;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class FilterSession
    {
		private DataTable _FilterFields;
		public DataTable FilterFields
		{
			get { return this._FilterFields; }
		}

		/// <summary>
		/// Optional and may be null. It is keyed by the raw field name found in a condition, and
		/// its value is matched against the Disp column when no Conf match exists.
		/// </summary>
		private Dictionary<String, String> NameMapping;

		public DataTable TypeOperations
		{
			get { return FilterPart.TypeOperations; }
		}

		public DataTable DtlTypes
		{
			get { return FilterPart.DtlTypes; }
		}

		public BindingList<FilterPart> FilterParts;

		/// <summary>
		/// Table name of the first column passed to the constructor, left empty when there were no
		/// columns; handed to every part when GetFilter rebuilds conditions.
		/// </summary>
		internal String SessionOwnerTable = String.Empty;

		public FilterSession( DataColumnCollection Columns )
			: this( Columns, null )
		{
		}

		/// <summary>
		/// Row filter put on a combo's BindingSource during editing. With these arguments it reads
		/// (([ID]&lt;&gt;1) OR ([ID] IS NULL)) AND ([V]=True), so only rows whose V column is true
		/// and whose ID is not 1 are offered.
		/// </summary>
		public String Filter = String.Format("(([{0}]<>{1}) OR ([{0}] IS NULL)) AND ([{2}]={3})",
			"ID", 1, "V", Boolean.TrueString);

		public FilterSession( DataColumnCollection Columns, Dictionary<String, String> NameMapping )
		{
			// The resulting table is what FindDbField and CellValidated search through its Conf,
			// Disp, CRN, DBF, Cld and CR columns.
			_FilterFields = FilterableColumnsSource.CreateSource( Columns, true, true, FilterableColumnsSource.VisibilityType.Filter, NameMapping );
			if( Columns.Count > 0 ) SessionOwnerTable = Columns[ 0 ].Table.TableName;
			this.NameMapping = NameMapping;
		}

		/// <summary>
		/// Removes the edit-time row filter once editing ends, so the full field list is back in
		/// the source; cells bound to any other source are left alone.
		/// </summary>
		public void FilterEditorDataGridView_CellEndEdit( Object sender, DataGridViewCellEventArgs e )
		{
			DataGridViewComboBoxCell cell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
			if (cell == null) return;

			BindingSource BS = cell.DataSource as BindingSource;
			if( BS == null) return;

			if( BS.DataSource.Equals( _FilterFields ) )
			{
				BS.RemoveFilter();
			}
		}

		/// <summary>
		/// Narrows the field list only for the duration of an edit on a combo bound to
		/// _FilterFields. The sender must be a DataGridView, or the cast throws.
		/// </summary>
		public void FilterEditorDataGridView_CellBeginEdit( Object sender, DataGridViewCellCancelEventArgs e )
		{
			DataGridViewComboBoxCell cell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
			if( cell != null )
			{
				BindingSource BS = cell.DataSource as BindingSource;
				if( BS == null) return;

				if( BS.DataSource.Equals( _FilterFields ) )
					BS.Filter = Filter;
			}
		}

		public void FilterEditorDataGridView_CellValidated( Object sender, DataGridViewCellEventArgs e )
		{
			DataGridViewComboBoxCell cell = ((DataGridView)sender)[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
			if (cell == null) return;

			BindingSource BS = cell.DataSource as BindingSource;
			if( BS == null) return;

			if( BS.DataSource.Equals( _FilterFields ) )
			{
				// Assumes the grid is bound to a BindingList<FilterPart> whose index matches the
				// grid row; any other data source makes this cast throw.
				FilterPart part = ((BindingList<FilterPart>)((DataGridView)sender).DataSource)[e.RowIndex];

				// Has the filtered field any references?
				DataRowView Selection = BS.Current as DataRowView;
				// BS.Current need not be the row for this part's field, so that row is looked up
				// by its DBF value; if none is found there is no row to inspect and the part is
				// validated as a plain field.
				if( Selection["DBF"] != part.FilterField )
				{
					Int32 idx = BS.Find( "DBF", part.FilterField);
					if (idx > -1)
						Selection = BS[idx] as DataRowView;
					else
						Selection = null;
				}

				if (Selection != null)
				{
					Object objIsChild = Selection["Cld"];
					// Only a true boolean in Cld passes the relation from CR on; a missing or
					// non-boolean Cld counts as false.
					if (objIsChild is Boolean && (Boolean)objIsChild)
					{
						part.ValidateForField(true, Selection["CR"] as DataRelation);
					}
					else
					{
						part.ValidateForField(false, null);
					}
				}
				else
					part.ValidateForField(false, null);

				((DataGridView)sender).Refresh();
			}
		}

		/// <summary>
		/// Replaces the session's own part list with the parts of the given tree and returns the
		/// mode that joins them. If the tree is rejected the exception propagates, and parts added
		/// before the failure stay in the list.
		/// </summary>
		public ConditionObjects SetFilter(SqlConditionObject<Boolean> Filter)
		{
			if (this.FilterParts == null)
				this.FilterParts = new BindingList<FilterPart>();
			else
				this.FilterParts.Clear();

			return SetFilterImp( Filter, this.FilterParts );
		}

		/// <summary>
		/// Marke für eine einzelne Filterzeile (weder AND noch OR); liegt außerhalb der
		/// ConditionObjects-Werte und bleibt, anders als None, unter NOT negierbar.
		/// </summary>
		private const ConditionObjects END = (ConditionObjects)1000;

		/// <summary>
		/// Adds one part per leaf condition, depth first and left before right. It returns how the
		/// parts of this subtree are joined: AND, OR, END for a lone leaf, or any of these negated
		/// as a negative number. Example: NOT(ALL[a, b]) adds two parts and returns -(Int32)AND,
		/// which GetFilter turns back into a NOT.
		/// </summary>
		private ConditionObjects SetFilterImp(SqlConditionObject<Boolean> Filter, IList<FilterPart> FilterParts )
		{
			ConditionObjects ConditionObject = Filter.GetCorrespondingEnum();
			switch (ConditionObject)
			{
				case ConditionObjects.NOT:
					// Negation is carried as the negative enum value, so NOT of NOT cancels out.
					// Only the outermost level may stay negative, since every nested call goes
					// through SetFilterSubImp.
					return (ConditionObjects)(-(Int32)SetFilterImp( (SqlConditionObject<Boolean>) Filter.GetObjectTreeLeftSide(), FilterParts ));

				case ConditionObjects.AND:
					// Each side may be a leaf or another AND, which flattens into the same list;
					// an OR on either side cannot be expressed with one mode and is rejected. When
					// the left side returns OR, the right side is not visited before the throw.
					if (SetFilterSubImp((SqlConditionObject<Boolean>)Filter.GetObjectTreeLeftSide(), FilterParts) != ConditionObjects.OR &&
						SetFilterSubImp((SqlConditionObject<Boolean>)Filter.GetObjectTreeRightSide(), FilterParts) != ConditionObjects.OR)
						return ConditionObjects.AND;
					else
						throw this.FilterToComplexForEditor();

				case ConditionObjects.ALL:
					SqlConditionObjectArray<Boolean> ALL_Array = Filter.GetObjectTreeLeftSide() as SqlConditionObjectArray<Boolean>;
					if (ALL_Array == null) throw new ArgumentException("Filter Struktur ist fehlerhaft!");
					// Null entries are skipped; any child that is an OR group rejects the whole
					// filter.
					foreach (SqlConditionObject<Boolean> cond in ALL_Array)
					{
						if (cond == null) continue;
						if (SetFilterSubImp(cond, FilterParts) == ConditionObjects.OR) throw this.FilterToComplexForEditor();
					}
					return ConditionObjects.AND;
				case ConditionObjects.OR:
					// Mirror of the AND case: nested ORs flatten, and an AND on either side is
					// rejected.
					if (SetFilterSubImp((SqlConditionObject<Boolean>)Filter.GetObjectTreeLeftSide(), FilterParts) != ConditionObjects.AND &&
						SetFilterSubImp((SqlConditionObject<Boolean>)Filter.GetObjectTreeRightSide(), FilterParts) != ConditionObjects.AND)
						return ConditionObjects.OR;
					else
						throw this.FilterToComplexForEditor();

				case ConditionObjects.ANY:
					SqlConditionObjectArray<Boolean> ANY_Array = Filter.GetObjectTreeLeftSide() as SqlConditionObjectArray<Boolean>;
					if (ANY_Array == null) throw new ArgumentException("Filter Struktur ist fehlerhaft!");
					foreach (SqlConditionObject<Boolean> cond in ANY_Array)
					{
						if (cond == null) continue;
						if (SetFilterSubImp(cond, FilterParts) == ConditionObjects.AND) throw this.FilterToComplexForEditor();
					}
					return ConditionObjects.OR;
				default:
					// Anything else must be a single supported comparison; END is returned so that
					// an enclosing AND or OR accepts it.
					if (!this.SetFilterRow(Filter, FilterParts))
						throw this.FilterTypeNotSupportedByEditor();
					return END;
			}
		}

		private ConditionObjects SetFilterSubImp(SqlConditionObject<Boolean> Filter, IList<FilterPart> FilterParts)
		{
			ConditionObjects Result = SetFilterImp(Filter, FilterParts);
			// A negative result means a NOT below the top level, which a flat part list cannot
			// represent.
			if ((Int32)Result < 0) throw this.FilterToComplexForEditor();
			return Result;
		}

		private Exception FilterToComplexForEditor()
		{
			return new Exception("Dieser Filter kann nicht bearbeitet werden! Er ist zu komplex für den Editor!");
		}

		private Exception FilterTypeNotSupportedByEditor()
		{
			return new Exception("Dieser FilterTyp wird nicht unterstützt.");
		}

		/// <summary>
		/// Returns whether the condition kind can be shown as one row. IsDualCondition tells
		/// whether it compares a field with a value (true) or only tests for null (false), and
		/// detail wrappers are judged by their inner condition.
		/// </summary>
		private Boolean TestFilterType(SqlConditionObject<Boolean> Filter, out Boolean IsDualCondition)
		{
			IsDualCondition = false;

			switch (Filter.GetCorrespondingEnum())
			{
				case ConditionObjects.EQUAL:
				case ConditionObjects.MOREOREQUAL:
				case ConditionObjects.MORE:
				case ConditionObjects.LIKE:
				case ConditionObjects.LESSOREQUAL:
				case ConditionObjects.LESS:
				case ConditionObjects.NOTEQUAL:
				case ConditionObjects.NOTLIKE:
					IsDualCondition = true;
					return true;

				case ConditionObjects.NOTNULL:
				case ConditionObjects.ISNULL:
					return true;

				case ConditionObjects.DtlCONTAINS:
				case ConditionObjects.DtlALL:
					return this.TestFilterType(((IDtlSqlCondition)Filter).SubCondtion, out IsDualCondition);

				default:
					break;
			}
			return false;
		}

		/// <summary>
		/// Accepts only a field on the left and, for comparisons, a string literal on the right;
		/// anything else returns false so that SetFilterImp reports an unsupported type. A detail
		/// wrapper is unwrapped but kept as the part's context.
		/// </summary>
		private Boolean SetFilterRow(SqlConditionObject<Boolean> Filter, IList<FilterPart> FilterParts)
		{
			Boolean IsDualCondition;
			if (!this.TestFilterType(Filter, out IsDualCondition))
				return false;

			IDtlSqlCondition DtlSqlContext = Filter as IDtlSqlCondition;
			if( DtlSqlContext != null )
				Filter = DtlSqlContext.SubCondtion;

			SqlConditionObject LS = Filter.GetObjectTreeLeftSide();
			if (LS.GetCorrespondingEnum() != ConditionObjects.DBFIELD) return false;
			Object RS_Value = null;
			if (IsDualCondition)
			{
				SqlConditionObject RS = Filter.GetObjectTreeRightSide();
				if (RS.GetCorrespondingEnum() != ConditionObjects.LITERAL || !(RS.GetValueObject() is string)) return false;
				RS_Value = RS.GetValueObject();
			}
			SqlConditionObject dbField = this.FindDbField(LS, DtlSqlContext);
			// A generic condition class is stored as its open generic definition, so the part
			// keeps the kind of comparison without its type argument.
			Type FilterType = ((Object)Filter).GetType();
			FilterParts.Add(new FilterPart(dbField,
				FilterType.IsGenericType ? FilterType.GetGenericTypeDefinition() : FilterType,
				RS_Value, DtlSqlContext));
			return true;
		}

		/// <summary>
		/// Resolves a field reference from a condition to the DBF object held in _FilterFields. The
		/// name is stripped of its flags and matched on Conf; failing that, the unstripped name is
		/// looked up in NameMapping and matched on Disp. Within a detail context it is also matched
		/// on CRN against the detail relation name. The first match wins, and no match throws.
		/// </summary>
		private SqlConditionObject FindDbField( SqlConditionObject LS, IDtlSqlCondition DtlSql )
		{
			String RS_Name = (String)LS.GetValueObject();
			String RS_RealName, RS_Flag;
			DataColumnParser.GetDataColumnFlags(RS_Name, out RS_RealName, out RS_Flag);

			DataRow[] found = FilterFields.Select(String.Format("{0} = '{1}'", "Conf", RS_RealName));
			String MappedName = null;
			if (found.Length == 0 && this.NameMapping != null && this.NameMapping.TryGetValue(RS_Name, out MappedName))
			{
				// Source table is part of detail, refere to name and its role
				String FilterExprsn = DtlSql == null ?
					String.Format("{0}='{1}'", "Disp", MappedName) :
					String.Format("{0}='{1}' AND {2}='{3}'", "Disp", MappedName,
						"CRN", DtlSql.DetailRelationName);
				found = FilterFields.Select( FilterExprsn );
			}
			if( found.Length == 0 )
				throw new ArgumentException(String.Format("Das Filter DbField {1} ist im augenblicklichen Kontext nicht verfügbar!", Environment.NewLine, MappedName ?? RS_RealName));
			return (SqlConditionObject)found[ 0 ][ "DBF" ];
		}

		#region Part Operations
		/// <summary>
		/// Breaks up the passed filter yielding a list of filter parts.
		/// </summary>
		/// <param name="Filter">The filter to break up.</param>
		/// <param name="FilterParts">Receives the filter parts.</param>
		/// <returns>The logical operation connecting the filter parts.</returns>
		public ConditionObjects GetFilterParts( SqlConditionObject<Boolean> Filter, IList<FilterPart> FilterParts )
		{
			return this.SetFilterImp( Filter, FilterParts );
		}
		#endregion

		#region Task Operations
		/// <summary>
		/// Combines the filter parts to create a filter according to the passed logical combination mode.
		/// </summary>
		/// <param name="CombinationMode">The logical operation connecting the filter parts.</param>
		/// <returns>The combined filter parts.</returns>
		public SqlConditionObject<Boolean> GetFilter(ConditionObjects CombinationMode)
		{
			// FilterParts is null until SetFilter has run or the field is assigned, and
			// enumerating null throws.
			return GetFilter(CombinationMode, this.FilterParts);
		}

		/// <summary>
		/// Combines the filter parts to create a filter according to the passed logical combination mode.
		/// </summary>
		/// <param name="CombinationMode">The logical operation connecting the filter parts.</param>
		/// <param name="FilterParts">The filter parts.</param>
		/// <returns>The combined filter parts.</returns>
		public SqlConditionObject<Boolean> GetFilter(ConditionObjects CombinationMode, IEnumerable<FilterPart> FilterParts)
		{
			// A negative mode, as SetFilterImp returns for a negated group, rebuilds the positive
			// combination and wraps it in NOT. END and -END reach the default case and throw, so a
			// mode from a single-leaf filter must be changed to AND or OR first.
			if ((Int32)CombinationMode < 0)
				return new NOT(this.GetFilter((ConditionObjects)(-(Int32)CombinationMode), FilterParts));

			List<SqlConditionObject<Boolean>> Filter = new List<SqlConditionObject<Boolean>>();

			Int32 PartCount = 0;
			foreach (FilterPart part in FilterParts)
			{
				try {
					// PartCount is passed by reference, so each part continues the count left by
					// the previous one.
					SqlConditionObject<Boolean> FilterPart = part.GetOperation(this.SessionOwnerTable, ref PartCount);
					// Parts that yield the constant TRUE add nothing and are left out. A part
					// whose GetOperation throws is skipped silently, so the result can hold fewer
					// conditions than there are parts.
					if (FilterPart != CONST_LITERAL.TRUE_BOOL)
						Filter.Add(FilterPart);
					}
				catch (Exception) {}
			}

			switch (CombinationMode)
			{
				case ConditionObjects.AND: return new ALL(new SqlConditionObjectArray<Boolean>(Filter.ToArray()));
				case ConditionObjects.OR: return new ANY(new SqlConditionObjectArray<Boolean>(Filter.ToArray()));
				default: throw new ArgumentException("Unbekannter Modus zur Filterkombination!");
			}
		}
		#endregion
    }
}
