/*
 * Keeps named filter conditions for one DataTable and applies them through a boolean column of
 * that table. Each named condition tree is rendered to a DataColumn expression and written into
 * the column's Expression, so the column reads true for rows that pass. ApplyFilter renders a
 * filter by name, updates helper columns in detail tables for sub-selects, and then either
 * replaces the expression or joins it to the previous one by OR, AND or exclusive or; when there
 * is no expression to join, the combined flags are written row by row instead. Init must bind the
 * table and column once before any filter is applied. An editor plugin is built on demand from a
 * schema copy of the DataSet plus related rows and calls back into ApplyFilter, while memento
 * classes save and restore the named trees to disk or to database configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Framework.Shared;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
#pragma warning disable 1591		// wegen fehlender XML-Dokumentation

namespace IxvoTia.OfficeKit.Data
{
	/// <summary>
	/// Ermöglicht das definieren und Filtern von Daten für DataTables.
	/// </summary>
	public sealed class FilterService_DataTable : KITDisposableMarshalByRefObject, IFilterService_DataTable, IPluginStateHandling, IMementoOwner
	{
		#region Special Filters

		/// <summary>
		/// GetDisplayName turns this name into an empty string and IsCustomFilter reports false for
		/// it; if no tree is stored under it, rendering falls back to CONST_LITERAL.TRUE_BOOL like
		/// any unknown name.
		/// </summary>
		public const string	ShowAll		= "_ShowAll_";

		#endregion

		#region Internals

		/// <summary>
		/// Runs once before the type is first used, so the registration happens before any instance
		/// or static member of this class is touched.
		/// </summary>
		static FilterService_DataTable()
		{
			RegisterWithAssemblyInfo.Register();
		}

		/// <summary>
		/// Set at the end of either Init overload; a second Init call throws, so table and column
		/// are bound only once.
		/// </summary>
		private bool							InitDone				= false;
		private DataTable						_TableToFilter			= null;
		private DataColumn						_FilterColumn			= null;
		/// <summary>
		/// Name last applied as a single filter, with a leading ! when inverted; empty after a
		/// row-by-row combination.
		/// </summary>
		private string							_SelectedFilter			= null;
		/// <summary>
		/// The render result whose helper columns currently exist; HandleHelperColumns compares the
		/// next result against it, so it may only be replaced after that call, as ApplyFilter does.
		/// </summary>
		private RenderResult					_lastFilterRenderResult = default(RenderResult);
		/// <summary>
		/// Mode used by ApplyFilter(string); its bits may invert the filter or join it to the
		/// previous one.
		/// </summary>
		private DataTableFilterMode				_StandardFilterMode		= DataTableFilterMode.UseNormal;
		/// <summary>
		/// Editor plugin, null until the first Start and again after End; built by
		/// CreateFilterEditorGUI.
		/// </summary>
		private PluginContainer<IModelessUIPlugin>
												FilterEditorGUI			= null;
		/// <summary>
		/// Handed to the editor as a constructor argument so it can apply a filter by name; it
		/// calls ApplyFilter(string), which uses StandardFilterMode.
		/// </summary>
		private	readonly ICallbackMessages		ApplyFilterCallback		= null;

		/// <summary>
		/// The TRUE condition is never kept here: the Objects setter removes the name instead, and
		/// the getter answers missing names with CONST_LITERAL.TRUE_BOOL.
		/// </summary>
		private	Dictionary<string, SqlConditionObject>	Filters = new Dictionary<string, SqlConditionObject>();

		/// <summary>
		/// Plugin ID and extra arguments for the editor; SetFilterEditorGUI replaces them and they
		/// are read only when the editor is created.
		/// </summary>
		private	string							FilterEditorGUI_CreationID	 = @"KIT.Filterfenster.DataTable";
		private	object[]						FilterEditorGUI_ExtraCtorParams = new object[0];

		public
		FilterService_DataTable()
		{
			this.ApplyFilterCallback	= new CallbackMessages(this, (sender, FilterName) => ApplyFilter(FilterName));
		}

			public
			FilterService_DataTable(DataColumn FilterColumn)
			: this()
			{
				Init(FilterColumn);
			}

			public
			FilterService_DataTable(DataTable TableToFilter, string FilterColumnName)
			: this()
			{
				Init(TableToFilter, FilterColumnName);
			}

		/// <summary>
		/// Checks run in order: repeated Init, non-boolean column, then a column without a table.
		/// The literal condition TRUE goes straight to the private ApplyFilter, bypassing renderer
		/// and helper columns. InitDone is set last, so an exception before it leaves Init callable
		/// again.
		/// </summary>
		public void
		Init(DataColumn FilterColumn)
		{
			if (InitDone == true)
			{
				throw InitAllowedOnlyOnce();
			}

			if (FilterColumn.DataType != typeof(bool))
			{
				throw NoBoolColumn(FilterColumn);
			}

			if (FilterColumn.Table == null)
			{
				throw NoTableAvailable();
			}

			_TableToFilter  = FilterColumn.Table;
			_FilterColumn   = FilterColumn;

			ApplyFilter("TRUE", false, false, default(DataTableFilterMode));

			InitDone = true;
		}

		public void
		Init(DataTable TableToFilter, string FilterColumnName)
		{
			if (InitDone == true)
			{
				throw InitAllowedOnlyOnce();
			}

			if (TableToFilter == null)
			{
				throw NoTableAvailable();
			}

			_TableToFilter = TableToFilter;

			// The string indexer returns null for a missing name, which selects the branch that
			// adds a new bool column; an existing column goes to the type check, where
			// FilterColumn already reads the field just assigned.
			if ((_FilterColumn = TableToFilter.Columns[FilterColumnName]) == null)
			{
				_FilterColumn = TableToFilter.Columns.Add(FilterColumnName, typeof(bool));
			}
			else if (FilterColumn.DataType != typeof(bool))
			{
				throw NoBoolColumn(FilterColumn);
			}

			ApplyFilter("TRUE", false, false, default(DataTableFilterMode));

			InitDone = true;
		}

		private Exception
		NoBoolColumn(DataColumn Column)
		{
			return new ArgumentException(string.Format("Die Spalte '{1}' ist kein Wahrheitswert. Eine Nutzung als Filterspalte ist daher nicht möglich.",
													   Environment.NewLine, Column.ColumnName));
		}

		private Exception
		NoTableAvailable()
		{
			return new ArgumentException("Es wurde keine Information über den zu filternden Table übergeben!");
		}

		private Exception
		InitAllowedOnlyOnce()
		{
			return new InvalidOperationException("Filter können nur einmalig initialisiert werden!");
		}

		public DataTable
		TableToFilter
		{
			get { return _TableToFilter; }
		}

		public DataColumn
		FilterColumn
		{
			get { return _FilterColumn; }
		}

		public string
		SelectedFilter
		{
			get { return _SelectedFilter; }
		}

			/// <summary>
			/// Each leading ! flips the inversion: with the InvertFilter bit set, !A applies A
			/// uninverted and !!A applies NOT(A). Failures inside the rendering and applying steps
			/// are traced, not thrown, after expression, helper columns and SelectedFilter are put
			/// back.
			/// </summary>
			public void
			ApplyFilter(string FilterName, DataTableFilterMode Mode)
			{
				bool InvertFilter			= (Mode & DataTableFilterMode.InvertFilter) == DataTableFilterMode.InvertFilter;

				while (FilterName.StartsWith("!"))
				{
					FilterName      = FilterName.Substring(1);
					InvertFilter    = !InvertFilter;
				}

				bool InvertOld              = (Mode & DataTableFilterMode.InvertOld) == DataTableFilterMode.InvertOld;
				// Masks the mode down to its logic part, which decides between replacing the
				// filter and joining it to the previous one.
				DataTableFilterMode LogicMode               = Mode & DataTableFilterMode.LogicMode;

				// Snapshot for the catch block: expression, the render result whose helper columns
				// exist, and the selected name.
				String oldExpression        = _FilterColumn.Expression;
				RenderResult oldRenderResult= _lastFilterRenderResult;
				string oldSelectedFilter    = _SelectedFilter;
				try
				{
					// An unknown name renders CONST_LITERAL.TRUE_BOOL, since the Objects getter
					// falls back to it.
					RenderResult rendered   = Renderer[FilterName];
					string filterCondition  = rendered.RenderedString;

					// HandleHelperColumns drops the previous filter's unmatched helper columns,
					// which a joined expression could still need, so sub-selects are accepted only
					// in UseNormal; the exception ends in the rollback below.
					if (rendered.SubSelectInfos.Length > 0)
					{
						if (LogicMode != DataTableFilterMode.UseNormal)
						{
							throw new Exception("SubSelect not supported in LogicModes other than LogicMode.Actual");
						}
					}

					// Clears the expression first, so it no longer refers to helper columns that
					// HandleHelperColumns may remove; DataColumnCollection refuses to remove a
					// column an expression depends on.
					_FilterColumn.Expression= "FALSE";
					HandleHelperColumns(rendered);	// dont change order of calls (needs _lastFilterRenderResult to be the old one)
					_lastFilterRenderResult = rendered;
					// Der Name gilt schon, wenn ApplyFilterExpression GUIRefreshNeeded meldet: unter Mono wendet das Filterfenster aus
					// seinem eigenen Thread an, die Statuszeile der Liste las ihn sonst manchmal, bevor er hier gesetzt war (den vorigen).
					if (LogicMode == DataTableFilterMode.UseNormal) // KEINE gemischten Filter in selDataSetType ablegen!
					{
						// Example: name A with inversion on gives !A, a form this method accepts
						// again.
						_SelectedFilter = (InvertFilter == true ? "!" : String.Empty) + FilterName;
					}
					else // Eine Verknüpfung (oder/und/Vergleich) verknüpft mit dem vorigen Filter, nicht mit dem "FALSE" von oben.
					{
						_FilterColumn.Expression = oldExpression;
					}
					ApplyFilter(filterCondition, InvertFilter, InvertOld, LogicMode);
				}
				catch (Exception ex)
				{
					// SelectedFilter was already set before applying, so it is restored first.
					_SelectedFilter = oldSelectedFilter;
					try
					{
						// This rolls back by comparing the old result against whatever
						// _lastFilterRenderResult holds now. If the failure came after it was set,
						// the helper columns of the new filter are removed and the old ones are
						// rebuilt. If it came earlier, both results are the same filter and its
						// columns are only re-prepared. Afterwards the old result is the last one
						// again, so the next filter compares against the columns that exist.
						HandleHelperColumns(oldRenderResult);	// dont change order of calls (needs rendered to be initialized and lastFilterRenderResult to be the new one.
						_lastFilterRenderResult = oldRenderResult;
						_FilterColumn.Expression= oldExpression;
					}
					catch {}

					// The method returns normally after tracing; errors during the rollback itself
					// are ignored.
					Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
					return;
				}
			}

			/// <summary>
			/// Entries match when detail table, column name and column type are all equal. Example:
			/// old {A, B}, new {B, C}: A is removed, C is created, B is prepared again. Removal
			/// runs before creation, so a helper with the same name but a new type is removed and
			/// then created anew. Entries that are not SubSelectInfo are skipped.
			/// </summary>
			private void
			HandleHelperColumns(RenderResult result)
			{
				bool hadSub = _lastFilterRenderResult.SubSelectInfos != null && _lastFilterRenderResult.SubSelectInfos.Length > 0;
				// Set up the List that contains the SubSelect filters we still need.
				List<object> LeftToDo = new List<object>(result.SubSelectInfos != null
														 && result.SubSelectInfos.Length > 0 ? (object[])result.SubSelectInfos : new object[0]);
				// The List that contains the SubSelect filters that we moved over from the last filter.
				List<object> ReusedHelperColumns = new List<object>();

				// Test for old helper columns that are no longer needed and remove them, while
				// at the same time moving the definitions for the reusable ones to the leftTodo
				// List.
				if (hadSub)
				{
					foreach (var o in _lastFilterRenderResult.SubSelectInfos)
					{
						SubSelectInfo subSelInf = o as SubSelectInfo;
						if (subSelInf != null)
						{
							int i = LeftToDo.FindIndex(Testee => Testee is SubSelectInfo
																 && ((SubSelectInfo)Testee).DetailTableName   == subSelInf.DetailTableName
																 && ((SubSelectInfo)Testee).HelperColumnName  == subSelInf.HelperColumnName
																 && ((SubSelectInfo)Testee).HelperColumnType  == subSelInf.HelperColumnType);
							if (i >= 0)
							{
								// The new definition, not the old one, is kept, so the preparation
								// below works with the new settings.
								ReusedHelperColumns.Add(LeftToDo[i]);
								LeftToDo.RemoveAt(i);
							}
							else
							{
								RemoveHelperColumn(subSelInf);
							}
						}
					}
				}

				// Create all helper columns that are not reused. (Thats the left over from the
				// old filters, we did not remove.
				foreach (var o in LeftToDo)
				{
					SubSelectInfo subSelInf = o as SubSelectInfo;
					if (subSelInf != null)
					{
						CreateHelperColumn(subSelInf);
					}
				}

				// Finally, update all anything that needs to be updated.
				foreach (var o in ReusedHelperColumns)
				{
					SubSelectInfo subSelInf = o as SubSelectInfo;
					if (subSelInf != null)
					{
						ModifyHelperColumn(subSelInf);
					}
				}

			}

				/// <summary>
				/// Reuse and creation both call PrepareForSubSelects on the filtered table and
				/// differ only in the error text; a false result becomes an exception that
				/// ApplyFilter rolls back.
				/// </summary>
				private void
				ModifyHelperColumn(SubSelectInfo subSelInf)
				{
					if (!subSelInf.PrepareForSubSelects(_TableToFilter))
					{
						throw new Exception("Reuse of HelperColumn " + subSelInf.HelperColumn + " for Filter failed!");
					}
				}

				private void
				CreateHelperColumn(SubSelectInfo subSelInf)
				{
					if (!subSelInf.PrepareForSubSelects(_TableToFilter))
					{
						throw new Exception("Creating of HelperColumn " + subSelInf.HelperColumn + " for Filter failed!");
					}
				}

				private void
				RemoveHelperColumn(SubSelectInfo subSelInf)
				{
					// Removes from the detail table found by name in the filtered table's DataSet,
					// not from the filtered table; Columns.Remove throws if the column is absent
					// there.
					GetSubSelTable(subSelInf).Columns.Remove(subSelInf.HelperColumnName);
				}

				private DataTable
				GetSubSelTable(SubSelectInfo subSelInf)
				{
					return _TableToFilter.DataSet.Tables[subSelInf.DetailTableName];
				}

			/// <summary>
			/// With UseNormal, or when the column already holds an expression, the result is one
			/// expression, replaced or joined to the old one. Otherwise the combined flags are
			/// computed row by row and stored as plain column values.
			/// </summary>
			private void
			ApplyFilter(string Condition, bool InvertFilter, bool InvertOld, DataTableFilterMode LogicMode)
			{
				// Fastmode, soweit möglich
				if ((LogicMode == DataTableFilterMode.UseNormal)
				||  (!String.IsNullOrEmpty(_FilterColumn.Expression)))
				{
					switch (LogicMode)
					{
						case DataTableFilterMode.UseNormal:
							this.ApplyFilterExpression(Condition, InvertFilter);
							break;
						case DataTableFilterMode.UnionOld:
							// An old expression of TRUE counts as none, so the new condition
							// replaces it instead of being joined.
							if (!String.IsNullOrEmpty(_FilterColumn.Expression) && _FilterColumn.Expression != "TRUE")
							{
								// Example: old X, condition Y, InvertOld off, InvertFilter on
								// gives (X) OR NOT(Y); the inversion is already in the text, so
								// false is passed on.
								Condition = String.Format("{0} OR {1}", String.Format(InvertOld ? "NOT({0})" : "({0})", _FilterColumn.Expression),
																		String.Format(InvertFilter ? "NOT({0})" : "({0})", Condition));
								this.ApplyFilterExpression(Condition, false);
							}
							else
							{
								// Wenn keine Expression gesetzt ist: Auf normale Verarbeitung zurückdelegieren!
								// (Z.B. "Basis-Filter": FilterColumn wird gelegentlich zurückgesetzt!)
								goto case DataTableFilterMode.UseNormal;
							}
							break;
						case DataTableFilterMode.JunctionOld:
							if (!String.IsNullOrEmpty(_FilterColumn.Expression) && _FilterColumn.Expression != "TRUE")
							{
								Condition = String.Format("{0} AND {1}", String.Format(InvertOld ? "NOT({0})" : "({0})", _FilterColumn.Expression),
								                                         String.Format(InvertFilter ? "NOT({0})" : "({0})", Condition));
								this.ApplyFilterExpression(Condition, false);
							}
							else
							{
								// Wenn keine Expression gesetzt ist: Auf normale Verarbeitung zurückdelegieren!
								// (Z.B. "Basis-Filter": FilterColumn wird gelegentlich zurückgesetzt!)
								goto case DataTableFilterMode.UseNormal;
							}
							break;
						case DataTableFilterMode.Comparison:
							if (!String.IsNullOrEmpty(_FilterColumn.Expression) && _FilterColumn.Expression != "TRUE")
							{
								// Vergleich:   (A OR B) AND NOT(A AND B)
								Condition = String.Format("({0} OR {1}) AND (NOT({0}) OR NOT({1}))", String.Format(InvertOld ? "NOT({0})" : "({0})", _FilterColumn.Expression),
								                                                                      String.Format(InvertFilter ? "NOT({0})" : "({0})", Condition));
								this.ApplyFilterExpression(Condition, false);
							}
							else
							{
								// Wenn keine Expression gesetzt ist: Auf normale Verarbeitung zurückdelegieren!
								// (Z.B. "Basis-Filter": FilterColumn wird gelegentlich zurückgesetzt!)
								goto case DataTableFilterMode.UseNormal;
							}
							break;
					}
					// A logic mode outside the four cases leaves the column unchanged.
					return;
				}

				// Aktuellen Filter aufheben
				if (String.IsNullOrEmpty(_FilterColumn.Expression) == false)
				{
					_FilterColumn.Expression = null;
				}


				// Spalte
				DataColumn	selectFlagColumn	= this.FilterColumn;


				// Relevante Datensätze bestimmen
				DataRow[] allDataRows       = this.TableToFilter.Select();

				bool[] OldFilterSettings    = null;
				DataRowState[] rowStates    = new DataRowState[allDataRows.Length];

				if (LogicMode == DataTableFilterMode.UseNormal)
				{
					for (int i = 0; i < allDataRows.Length; ++i)
					{
						DataRow row = allDataRows[i];
						rowStates[i]    = row.RowState;
						row[selectFlagColumn]   = InvertFilter;
					}
				}
				else
				{
					OldFilterSettings   = new bool[allDataRows.Length];
					for (int i = 0; i < allDataRows.Length; ++i)
					{
						DataRow row = allDataRows[i];
						rowStates[i]        = row.RowState;
						// The stored flag, inverted when InvertOld is set, is the old side of the
						// combination.
						OldFilterSettings[i]= (bool)row[selectFlagColumn] ^ InvertOld;
						// Every row starts at InvertFilter and matching rows get its opposite, so
						// the flag equals match XOR InvertFilter; with InvertFilter on, a matching
						// row ends false.
						row[selectFlagColumn]   = InvertFilter;
					}
				}

				foreach (DataRow row in this.TableToFilter.Select(Condition))
				{
					row[selectFlagColumn]   = !InvertFilter;
				}

				// Zuordnung
				switch (LogicMode)
				{
					// Example for a row with old side true and new side false: UnionOld gives
					// true, JunctionOld false, Comparison true.
					case DataTableFilterMode.UnionOld:
						for (int i = 0; i < allDataRows.Length; ++i)
						{
							allDataRows[i][selectFlagColumn] = OldFilterSettings[i] || (bool)allDataRows[i][selectFlagColumn];
						}
						break;
					case DataTableFilterMode.JunctionOld:
						for (int i = 0; i < allDataRows.Length; ++i)
						{
							allDataRows[i][selectFlagColumn] = OldFilterSettings[i] && (bool)allDataRows[i][selectFlagColumn];
						}
						break;
					case DataTableFilterMode.Comparison:
						for (int i = 0; i < allDataRows.Length; ++i)
						{
							allDataRows[i][selectFlagColumn] = OldFilterSettings[i] ^ (bool)allDataRows[i][selectFlagColumn];
						}
						break;
				}

				for (int i = 0; i < allDataRows.Length; ++i)
				{
					OfficeKitHelpers.EnsureRowState(allDataRows[i], rowStates[i]);
				}

				// The result mixes filters and is no single named filter, so the name is cleared;
				// this path raises no GUIRefreshNeeded.
				_SelectedFilter = String.Empty;
			}

				/// <summary>
				/// Writing the expression makes ADO.NET recompute the column for every row.
				/// Example: A &gt; 1 with inversion becomes NOT(A &gt; 1).
				/// </summary>
				private void
				ApplyFilterExpression(string Condition, bool InvertFilter)
				{
					_FilterColumn.Expression = ((InvertFilter == true)
											   ? String.Format("NOT({0})", Condition)
											   :  Condition);

					OnGUIRefreshNeeded();
				}

				/// <summary>
				/// Handlers run synchronously on whatever thread applied the filter.
				/// </summary>
				private void
				OnGUIRefreshNeeded()
				{
					if (GUIRefreshNeeded != null)
					{
						GUIRefreshNeeded(this, EventArgs.Empty);
					}
				}

			public event EventHandler	GUIRefreshNeeded = null;

		/// <summary>
		/// A null name is ignored; otherwise StandardFilterMode decides inversion and joining.
		/// </summary>
		public void
		ApplyFilter(string FilterName)
		{
			if (FilterName == null)
			{
				return;
			}

			this.ApplyFilter(FilterName, this.StandardFilterMode);
		}

			public DataTableFilterMode
			StandardFilterMode
			{
				get { return _StandardFilterMode; }
				set { _StandardFilterMode = value; }
			}

		/// <summary>
		/// FilterEditor, Objects and Renderer all return this instance, exposing its explicit
		/// interface implementations.
		/// </summary>
		public IModelessDialogUIHandling
		FilterEditor
		{
			get { return this; }
		}

		/// <summary>
		/// Returns a copy of the stored names; names set to TRUE are absent.
		/// </summary>
		public string[]
		GetAvailableFilterNames()
		{
			string[] names = new string[Filters.Count];

			Filters.Keys.CopyTo(names, 0);

			return names;
		}

		public 
		IFilterObjectTreeAccess
		Objects
		{
			get { return this; }
		}

		public
		IFilterRenderer<EXPRESSION_RenderingAttribute>
		Renderer
		{
			get { return this; }
		}

		/// <summary>
		/// Removes all named trees; used when a memento is restored with ClearFirst.
		/// </summary>
		internal void
		Clear()
		{
			Filters.Clear();
		}


		#endregion

		#region Renderer

			#region IFilterObjectTreeAccess
	
			/// <summary>
			/// Assigning null or TRUE_BOOL deletes the name, so reading it back gives TRUE_BOOL
			/// either way and it disappears from name lists and mementos.
			/// </summary>
			SqlConditionObject IFilterObjectTreeAccess.this[string FilterName]
			{
				get
				{
					SqlConditionObject sco;

					if (Filters.TryGetValue(FilterName, out sco))	return sco;

					return CONST_LITERAL.TRUE_BOOL;
				}
				set
				{
					if ((value != null) && (value != CONST_LITERAL.TRUE_BOOL))
					{
						Filters[FilterName] = value;
					}
					else
					{
						Filters.Remove(FilterName);
					}
				}
			}

			/// <summary>
			/// Copies the pairs into a new array, so later changes to Filters do not affect the
			/// result.
			/// </summary>
			KeyValuePair<string, SqlConditionObject>[]
			IFilterObjectTreeAccess.GetAvailableFilters()
			{
				KeyValuePair<string, SqlConditionObject>[] filters = new KeyValuePair<string, SqlConditionObject>[Filters.Count];

				int i = 0;
				foreach (var kvp in Filters)
				{
					filters[i++] = kvp;
				}

				return filters;
			}

			#endregion IFilterObjectTreeAccess

			#region IFilterRenderer<EXPRESSION_RenderingAttribute>

			/// <summary>
			/// Renders afresh on each read: expression text, parameters, and sub-select
			/// descriptions that ApplyFilter turns into helper columns.
			/// </summary>
			RenderResult IFilterRenderer<EXPRESSION_RenderingAttribute>.this[string FilterName]
			{
				get
				{
					System.Collections.Generic.List<object> Parameters  = new System.Collections.Generic.List<object>();
					System.Collections.Generic.List<object> SubSelects  = new System.Collections.Generic.List<object>();
					StringBuilder  RenderedExpression			        = new StringBuilder();
	
					Objects[FilterName].Render<EXPRESSION_RenderingAttribute>(RenderedExpression, Parameters, SubSelects);
	
					RenderResult oResult = new RenderResult();
								 oResult.RenderedString = RenderedExpression.ToString();
								 oResult.Parameters     = Parameters.ToArray();
								 oResult.SubSelectInfos = SubSelects.ToArray();
	
					return oResult;
				}
			}
	
			/// <summary>
			/// Renders every stored filter once, in the order GetAvailableFilterNames returns.
			/// </summary>
			KeyValuePair<string, RenderResult>[]
			IFilterRenderer<EXPRESSION_RenderingAttribute>.GetAvailableFilters()
			{
				string[]						names	= this.GetAvailableFilterNames();
				KeyValuePair<string, RenderResult>[] results	= new KeyValuePair<string, RenderResult>[names.Length];
	
				for (int i = 0; i < names.Length; ++i)
				{
					results[i] = new KeyValuePair<string, RenderResult>(names[i], Renderer[names[i]]);
				}
	
				return results;
			}

			#endregion IFilterRenderer<EXPRESSION_RenderingAttribute>

		#endregion

		#region Plugin Editor

			/// <summary>
			/// Handlers of NameMappingNeeded fill NameMapping; with no handler it stays null. It
			/// reaches the editor as its fourth constructor argument.
			/// </summary>
			public sealed class NameMappingNeededEventArgs : EventArgs
			{
				private Dictionary<string, string>	_NameMapping	= null;

				public
				NameMappingNeededEventArgs()
				: base()
				{}

				public Dictionary<string, string>
				NameMapping
				{
					get { return _NameMapping; }
					set { _NameMapping = value; }
				}
			}

			public delegate void
			NameMappingNeededEventHandler(object sender, NameMappingNeededEventArgs e);
			public event NameMappingNeededEventHandler
			NameMappingNeeded = null;

		/// <summary>
		/// Only stores the settings; an existing editor keeps the old ones until End or a failed
		/// Start rebuilds it.
		/// </summary>
		public void
		SetFilterEditorGUI(string CreationID, System.Drawing.Color PluginColor, params object[] ExtraParameter)
		{
			this.FilterEditorGUI_CreationID		= CreationID;
			this.PluginColor					= PluginColor;
			this.FilterEditorGUI_ExtraCtorParams= ExtraParameter;
		}

			public System.Drawing.Color
			PluginColor
			{
				get; set;
			}

			/// <summary>
			/// Editor arguments are, in order: filter trees, DataSet copy, table name, name
			/// mapping, apply callback, color, then the extra arguments. The copy gets rows for
			/// direct parent tables and for other parents of direct children, but not the filtered
			/// table's own rows.
			/// </summary>
			private void
			CreateFilterEditorGUI()
			{
				NameMappingNeededEventArgs ScriptPropertyMapping = new NameMappingNeededEventArgs();

				if (NameMappingNeeded != null)
				{
					NameMappingNeeded(this, ScriptPropertyMapping);
				}

				// DataSet.Clone copies structure without rows; the cast requires the clone to be a
				// FastSerializableDataSet. The array above holds this same object, so rows
				// imported afterwards still reach the editor.
				FastSerializableDataSet SerializableDataSet = (FastSerializableDataSet)this.TableToFilter.DataSet.Clone();
			
				object[] CurrentBaseFilterSetting  = new object[]
													 {
														 // Parameter der Grundfilter
														 this.Objects
														,SerializableDataSet
														,this.TableToFilter.TableName
														,ScriptPropertyMapping.NameMapping
														,this.ApplyFilterCallback
														,this.PluginColor
													 };
	
				// Abhängigkeiten feststellen und in SerializableDataSet importieren
				#region Parents ein Level nach oben

					foreach (DataRelation ParentRelation in this.TableToFilter.ParentRelations)
					{
						if (this.TableToFilter != ParentRelation.ParentTable)	// Unseren Table nicht doppelt kopieren!
						{
							// Where's the Table?
							DataTable ParentTable = SerializableDataSet.Tables[ParentRelation.ParentTable.TableName];
				
							// Copy all Rows (deep)!
							foreach (DataRow ParentRow in ParentRelation.ParentTable.Rows)
							{
								ParentTable.ImportRow(ParentRow);
							}
						}
					}
				
				#endregion Parents ein Level nach oben

				#region Childs ein Level nach unten
				
					foreach (DataRelation ChildRelation in this.TableToFilter.ChildRelations)
					{
						if (this.TableToFilter != ChildRelation.ChildTable)		// Unseren Table nicht doppelt kopieren!
						{
							// A parent table that already has rows, from the parent pass or an
							// earlier relation, is not filled again, so rows are not imported
							// twice.
							foreach (DataRelation ChildParentRelation in ChildRelation.ChildTable.ParentRelations)
							{
								if (this.TableToFilter != ChildParentRelation.ParentTable
								&&  ChildParentRelation.ChildTable != ChildParentRelation.ParentTable) // Self-Relation! (behandeln wir nicht ...)
								{
									// Where's the Table?
									DataTable ParentTable	= SerializableDataSet.Tables[ChildParentRelation.ParentTable.TableName];
				
									// If not empty, we do NOT NEED TO FILL IT! (WE JUST NEED IT FOR ITS COLUMN TYPES)
									if (ParentTable.Rows.Count <= 0)
									{
										// Copy all Rows (deep)!
										foreach (DataRow ParentRow in ChildParentRelation.ParentTable.Rows)
										{
											ParentTable.ImportRow(ParentRow);
										}
									}
								}
							}
						}
					}
				
				#endregion Childs ein Level nach unten

				// Konstruktor-Argumentliste vorbereiten

				List<object> ctorParams = new List<object>(CurrentBaseFilterSetting);
							 ctorParams.AddRange(this.FilterEditorGUI_ExtraCtorParams);

				// The plugin ID picks the editor class; the arguments are the base list followed
				// by the extra ones.
				MarshalByRefObject GUI_FilterEditor = Loader.GetLocalLoader().CreatePluginInstance(this.FilterEditorGUI_CreationID, ctorParams.ToArray()) as MarshalByRefObject;
				this.FilterEditorGUI = new PluginContainer<IModelessUIPlugin>(GUI_FilterEditor);
			}


			#region IModelessDialogUIHandling

			/// <summary>
			/// Tries at most three starts; after each failure the editor is built anew, the third
			/// included, and the last exception is thrown. An exception from CreateFilterEditorGUI
			/// itself leaves the loop at once.
			/// </summary>
			void IModelessDialogUIHandling.Start()
			{
				if (this.FilterEditorGUI == null) this.CreateFilterEditorGUI();

				Exception LastEx = null;

				for (int i = 3; --i >= 0; /* Nothing */)
				{
					try
					{
						this.FilterEditorGUI.Plugin.Start();
						return;
					}
					catch (Exception ex)
					{
						LastEx = ex;
						this.FilterEditorGUI = null; this.CreateFilterEditorGUI();	// recreate GUI
					}
				}

				throw LastEx;
			}

			void IModelessDialogUIHandling.Pause()
			{
				if (this.FilterEditorGUI != null) this.FilterEditorGUI.Plugin.Pause();
			}

			void IModelessDialogUIHandling.End()
			{
				// Forgetting the editor makes the next Start build a fresh one with the current
				// SetFilterEditorGUI settings.
				if (this.FilterEditorGUI == null) return;

				this.FilterEditorGUI.Plugin.End();
				this.FilterEditorGUI.Dispose();
				this.FilterEditorGUI = null;
			}

			#endregion IModelessDialogUIHandling

			#region IPluginStateHandling

			State IPluginStateHandling.PluginState
			{
				get
				{
					// Without an editor the state reads Closed.
					if (this.FilterEditorGUI == null) return State.Closed;
					else                              return this.FilterEditorGUI.Plugin.PluginState;
				}
			}

			RemoteEventHandler IPluginStateHandling.AddStateChangedEventHandler()
			{
				if (this.FilterEditorGUI == null) return null;

				return this.FilterEditorGUI.Plugin.AddStateChangedEventHandler();
			}

			bool IPluginStateHandling.RemoveStateChangedEventHandler(RemoteEventHandler Handler)
			{
				if (this.FilterEditorGUI == null) return true;	// ??? kein Grund zur Beanstandung (Werde also ein "true" liefern) ...

				return this.FilterEditorGUI.Plugin.RemoveStateChangedEventHandler(Handler);
			}

			/// <summary>
			/// Handlers attach only to the editor existing at that moment; with none they are
			/// dropped, and an editor built later by Start does not get them.
			/// </summary>
			event PluginStateChangedHandler IPluginStateHandling.PluginStateChanged
			{
				add
				{
					if (this.FilterEditorGUI != null) this.FilterEditorGUI.Plugin.PluginStateChanged += value;
				}
				remove
				{
					if (this.FilterEditorGUI != null) this.FilterEditorGUI.Plugin.PluginStateChanged -= value;
				}
			}

			#endregion IPluginStateHandling

		#endregion Plugin Editor

		#region IDisposable Overrides

			/// <summary>
			/// On explicit disposal the editor is ended through FilterEditor; End does nothing when
			/// no editor exists.
			/// </summary>
			protected override void
			Dispose(bool disposing)
			{
				if (disposing == true)
				{
					this.FilterEditor.End();
				}

				base.Dispose(disposing);
			}

		#endregion IDisposable Overrides

		#region Filter S/L

			/// <summary>
			/// Uses level Plugin_HKCU and naming format {0}.{2}.
			/// </summary>
			public static FilterService_DataTable[]
			LoadFilters(IPluginHelperHandling PluginInfo, string ConfigName)
			{
				return LoadFilters(PluginInfo, ConfigName, DbConfigLevel.Plugin_HKCU);
			}

			public static FilterService_DataTable[]
			LoadFilters(IPluginHelperHandling PluginInfo, string ConfigName, DbConfigLevel ConfigAccessLevel)
			{
				return LoadFilters(PluginInfo, ConfigName, ConfigAccessLevel, "{0}.{2}");
			}

			/// <summary>
			/// The format gets the config name, the plugin's ConfigId and FL; Orders with {0}.{2}
			/// reads Orders.FL. An inactive database or a stored object that is not a
			/// FilterListMemento gives an empty array. The returned services hold trees only and
			/// need Init before ApplyFilter.
			/// </summary>
			public static FilterService_DataTable[]
			LoadFilters(IPluginHelperHandling PluginInfo, string ConfigName, DbConfigLevel ConfigAccessLevel, string ConfigFormatString)
			{
				if (PrincipalAccess.DbInactive == false)
				{
					IxvoTia.OfficeKit.Plugin.HandlingInterfaces.PluginInfo Info = PluginInfo.GetPluginInfo();

					ConfigName = string.Format(ConfigFormatString, ConfigName, Info.ConfigId, "FL");

					FilterListMemento ListMemento = Memento.Memento.Deserializer.FromDbConfigs(Info.PluginPath,
																								ConfigName,
																								ConfigAccessLevel,
																								Info.AssemblyName) as FilterListMemento;

					if (ListMemento != null)
					{
						return ListMemento.GetFilterList();
					}
				}

				return new FilterService_DataTable[0];
			}

			/// <summary>
			/// Writes nothing when there is no current identity.
			/// </summary>
			public static void
			SaveFilters(IPluginHelperHandling PluginInfo, string ConfigName, FilterService_DataTable[] Filters)
			{
				if (PrincipalAccess.CurrentIdentity != null)
				{
					SaveFilters(PluginInfo, ConfigName, Filters, "{0}.{2}");
				}
			}

			/// <summary>
			/// Names the entry as LoadFilters does but always writes at Plugin_HKCU, whatever level
			/// a later LoadFilters reads from.
			/// </summary>
			public static void
			SaveFilters(IPluginHelperHandling PluginInfo, string ConfigName, FilterService_DataTable[] Filters, string NamingFormat)
			{
				IxvoTia.OfficeKit.Plugin.HandlingInterfaces.PluginInfo Info = PluginInfo.GetPluginInfo();

				ConfigName = string.Format(NamingFormat, ConfigName, Info.ConfigId, "FL");

				FilterListMemento  ListMemento = new FilterListMemento(Filters);
				ListMemento.SerializeToDbConfig(ConfigName, DbConfigLevel.Plugin_HKCU, Info.AssemblyName, false, true);
			}

		#endregion Filter S/L

		#region IMementoOwner Staff (for Class Usage)

			/// <summary>
			/// The memento holds the named trees only, not table, column, selected filter, mode or
			/// editor settings.
			/// </summary>
			public static IMemento
			GetState(FilterService_DataTable Filter)
			{
				return new FilterMemento(Filter);
			}

			/// <summary>
			/// Returns a new service without table or column, or null if the state is not a
			/// FilterMemento.
			/// </summary>
			public static FilterService_DataTable
			GetFilterService(IMemento State)
			{
				FilterMemento oMemento = State as FilterMemento;
				if (oMemento == null)
				{
					return null;
				}

				return oMemento.GetFilter();
			}

			public static bool
			SetState(FilterService_DataTable Filter, IMemento State)
			{
				return SetState(Filter, State, true);
			}

			/// <summary>
			/// Returns false for another memento type or any exception. All trees are rebuilt
			/// before Clear, so a failed rebuild leaves the current filters untouched. The column
			/// is not refiltered; a following ApplyFilter uses the restored trees.
			/// </summary>
			public static bool
			SetState(FilterService_DataTable Filter, IMemento State, bool ClearFirst)
			{
				FilterMemento oMemento = State as FilterMemento;
				if (oMemento == null)
				{
					return false;
				}

				try
				{
					oMemento.GetFilter(Filter, ClearFirst);
					return true;
				}
				catch
				{
					return false;
				}
			}

		#endregion IMementoOwner Staff (for Class Usage)

		#region IMementoOwner Implementation

			IMemento
			IMementoOwner.GetState()
			{
				return GetState(this);
			}

			bool
			IMementoOwner.SetState(IMemento State)
			{
				return SetState(this, State, true);
			}

			void
			IMementoOwner.SerializeState(string Path)
			{
				((IMementoOwner)this).GetState().SerializeToDisk(Path);
			}

			bool
			IMementoOwner.DeserializeState(string Path)
			{
				// Restores with ClearFirst, so names missing from the file are removed.
				return ((IMementoOwner)this).SetState(Memento.Memento.Deserializer.FromDisk(Path, false));
			}

		#endregion IMementoOwner Implementation

		#region Memento Klasse FilterMemento

			/// <summary>
			/// Keeps one FilterMemento per service, in the given order; loading returns services in
			/// that order.
			/// </summary>
			[Serializable]
			sealed class
			FilterListMemento
			: NoInternalDataMemento, ISerializationDataNesting, IOwnedDataSerializableAndRecreatable
			{
				FilterMemento[]	Filters;

				public
				FilterListMemento()
				{}

				public
				FilterListMemento(FilterService_DataTable[] Filters)
				: this()
				{
					this.Filters = new FilterMemento[Filters.Length];

					for (int i = 0; i < Filters.Length; ++i)
					{
						FilterService_DataTable FilterService = Filters[i];

						this.Filters[i] = new FilterMemento(FilterService);
					}
				}

				public override Type MementoOwnerType { get { return typeof(FilterService_DataTable[]); } }

				#region Wrapper for Serialized Data

					/// <summary>
					/// Each entry becomes a new service without table, built by
					/// FilterMemento.GetFilter().
					/// </summary>
					internal FilterService_DataTable[]
					GetFilterList()
					{
						FilterService_DataTable[] ReturnList = new FilterService_DataTable[this.Filters.Length];

						for (int i = 0; i < this.Filters.Length; ++i)
						{
							ReturnList[i] = this.Filters[i].GetFilter();
						}

						return ReturnList;
					}

				#endregion Wrapper for Serialized Data


				#region IOwnedDataSerializationHandling ... QUACK!

					/// <summary>
					/// Written as one typed array and read back the same way by
					/// DeserializeOwnedData.
					/// </summary>
					public void
					SerializeOwnedData(SerializationWriter writer, object context)
					{
						writer.WriteTypedArray(this.Filters);
					}

					public void
					DeserializeOwnedData(SerializationReader reader, object context)
					{
						Filters = (FilterMemento[])reader.ReadTypedArray();
					}

				#endregion IOwnedDataSerializationHandling ... QUACK!

				/// <summary>
				/// Yields one getter per stored FilterMemento so the serializer reaches the nested
				/// mementos; nothing when Filters is null.
				/// </summary>
				public override IEnumerable<NestedDataGetter> GetNestedData()
				{
					if (this.Filters != null)
					{
						foreach (FilterMemento FilterStateMemento in this.Filters)
						{
							// Muss wohl sein, aber eigentlich nicht ...
							FilterMemento capturedState = FilterStateMemento; 
							yield return new NestedDataGetter(() => capturedState);
						}
					}
				}
			}

			/// <summary>
			/// Holds parallel arrays: each filter name and, at the same index, the serialized parts
			/// of its tree. The constructor and DeserializeOwnedData both give them the same
			/// length.
			/// </summary>
			[Serializable]
			sealed class
			FilterMemento
			// Interfaces
			: NoInternalDataMemento, ISerializationDataNesting, IOwnedDataSerializableAndRecreatable
			{
				// Eigentliche Daten der Klasse
				string[]						FilterNames;
				IOwnedDataSerializable[][]	FilterInfos;


				#region Constructors

					// serialized dummy ctor.
					private
					FilterMemento()
					{}

					/// <summary>
					/// Reads each stored tree through Objects; TRUE filters are never stored, so
					/// they are absent here too.
					/// </summary>
					public
					FilterMemento(FilterService_DataTable Filter)
					: this()
					{
						this.FilterNames= Filter.GetAvailableFilterNames();
						this.FilterInfos= new IOwnedDataSerializable[FilterNames.Length][];

						for (int i = 0; i < FilterNames.Length; ++i)
						{
							SqlConditionObject tmpSCO = Filter.Objects[FilterNames[i]];

							FilterInfos[i] = tmpSCO.GetSqlConditionSerialization();
						}
					}

				#endregion Constructors


				public override Type MementoOwnerType { get { return typeof(FilterService_DataTable); } }

				#region Wrapper for Serialized Data

					internal FilterService_DataTable
					GetFilter()
					{
						FilterService_DataTable List = new FilterService_DataTable();
						GetFilter(List, false);
						return List;
					}

					/// <summary>
					/// Without ClearFirst, names not in the memento survive and equal names are
					/// overwritten.
					/// </summary>
					internal void
					GetFilter(FilterService_DataTable Filter, bool ClearFirst)
					{
						SqlConditionObject[] NewTrees = new SqlConditionObject[this.FilterNames.Length];
						for (int i = 0; i < this.FilterNames.Length; ++i)
						{
							NewTrees[i] = SqlConditionObject.BuildObjectTree(this.FilterInfos[i]);
						}

						if (ClearFirst)
						{
							Filter.Clear();
						}

						for (int i = 0; i < FilterNames.Length; ++i)
						{
							Filter.Objects[this.FilterNames[i]] = NewTrees[i];
						}
					}

				#endregion Wrapper for Serialized Data


				#region IOwnedDataSerializationHandling ... QUACK!

					/// <summary>
					/// Names come first, then one typed array per name in the same order; the
					/// reader takes the count from the names.
					/// </summary>
					public void
					SerializeOwnedData(SerializationWriter writer, object context)
					{
						writer.WriteOptimized(this.FilterNames);

						for (int i = 0; i < this.FilterNames.Length; ++i)
						{
							writer.WriteTypedArray(this.FilterInfos[i]);
						}
					}

					public void
					DeserializeOwnedData(SerializationReader reader, object context)
					{
						this.FilterNames= reader.ReadOptimizedStringArray();
						this.FilterInfos= new IOwnedDataSerializable[FilterNames.Length][];

						for (int i = 0; i < FilterNames.Length; ++i)
						{
							this.FilterInfos[i] = (IOwnedDataSerializable[])reader.ReadTypedArray();
						}
					}

				#endregion IOwnedDataSerializationHandling ... QUACK!


				/// <summary>
				/// Yields one getter per serialized tree part across all filters, skipping null
				/// entries.
				/// </summary>
				public override IEnumerable<NestedDataGetter> GetNestedData()
				{
					if (this.FilterInfos != null)
					{
						foreach (IOwnedDataSerializable[] FilterInfo in this.FilterInfos)
						{
							if (FilterInfo != null)
							{
								foreach (IOwnedDataSerializable FilterInfoDetail in FilterInfo)
								{
									// Muss wohl sein, aber eigentlich nicht ...
									IOwnedDataSerializable capturedState = FilterInfoDetail; 
									yield return new NestedDataGetter(() => capturedState);
								}
							}
						}
					}
				}
			}

		#endregion Memento Klasse FilterMemento

		#region Constants

			public const string	Prefix_Template	= "Template_";
			public const string	Prefix_Preset	= "Preset_";

			/// <summary>
			/// Template_ is checked before Preset_. Example: Preset_Open becomes Open; names
			/// without prefix are returned unchanged.
			/// </summary>
			public static string
			GetDisplayName(string FilterName)
			{
				if (FilterName.StartsWith(Prefix_Template) == true)
				{
					return FilterName.Substring(Prefix_Template.Length);
				}
				else if (FilterName.StartsWith(Prefix_Preset) == true)
				{
					return FilterName.Substring(Prefix_Preset.Length);
				}
				else if (FilterName == ShowAll)
				{
					return string.Empty;
				}

				return FilterName;
			}

			/// <summary>
			/// Template_ names and ShowAll count as built in; every other name, Preset_ names
			/// included, is custom. Example: Preset_Open gives true, Template_Open false.
			/// </summary>
			public static bool
			IsCustomFilter(string FilterName)
			{
				if (FilterName == ShowAll)
				{
					return false;
				}

				if (FilterName.StartsWith(Prefix_Template) == true)
				{
					return false;
				}

				return true;
			}

		#endregion Constants
	}
}
#pragma warning restore 1591		// wegen fehlender XML-Dokumentation
