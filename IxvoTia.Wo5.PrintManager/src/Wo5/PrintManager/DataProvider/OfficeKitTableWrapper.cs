/*
 * Exposes one data table to the reporting engine through a DataView. Filters and sorts set the
 * view's RowFilter and Sort, and rows come from the shared OfficeKitTableWrapperCommon for this
 * view. TranslateFilterSyntax turns each report expression part into RowFilter syntax.
 * ApplyAdvancedFilter takes a filter string, rewrites bracketed column names to the table's actual
 * names and combines the result with the filter stored for the table in its DataViewManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using evrilix.Reporting;
using evrilix.Reporting.DataProviders;
using System.Text.RegularExpressions;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    /// <summary>
    /// Pairs the shared common table wrapper with a DataView that is obtained once, in the
    /// constructor.
    /// </summary>
    internal class OfficeKitTableWrapper : ITable, IAdvancedFiltering
    {
        private DataView _DataView;
        private OfficeKitTableWrapperCommon _DataTable;
        internal OfficeKitDataProvider owner
        {
            get { return this._DataTable.owner; }
        }

        List<string> _sortOrders;

        public OfficeKitTableWrapper(OfficeKitTableWrapperCommon table)
        {
            _DataTable = table;
            _DataView = table.CreateDataView();
        }

        /// <summary>
        /// Replaces any earlier filter, including one set by ApplyAdvancedFilter. The string must
        /// be valid DataView RowFilter syntax, or DataView throws.
        /// </summary>
        public void ApplyFilter(string filter)
        {
            this._DataView.RowFilter = filter;
        }

        /// <summary>
        /// Takes a sort string in DataView form, such as "Nr DESC"; SortDescriptions lists the
        /// single-column choices.
        /// </summary>
        public void ApplySort(string sortDescription)
        {
            this._DataView.Sort = sortDescription;
        }

        public int Count
        {
            get { return this._DataView.Count; }
        }

        public IEnumerable<ITableRow> Rows
        {
            get { return this._DataTable.GetRowsForView(_DataView); }
        }

        public ITableRow SchemaRow
        {
            get { return _DataTable.SchemaRow; }
        }

        /// <summary>
        /// Built on first read, with two entries per column of the view's table, "Col ASC" and "Col
        /// DESC", in column order; columns Nr and Name give four entries. Columns added later are
        /// not listed, and the result is null only when there is no view.
        /// </summary>
        public ReadOnlyCollection<string> SortDescriptions
        {
            get
            {
                if (this._sortOrders == null && this._DataView != null)
                {
                    this._sortOrders = new List<string>();
                    foreach (DataColumn dataColumn in this._DataView.Table.Columns)
                    {
                        this._sortOrders.Add(dataColumn.ColumnName + " ASC");
                        this._sortOrders.Add(dataColumn.ColumnName + " DESC");
                    }
                }
                if (_sortOrders != null)
                    return _sortOrders.AsReadOnly();

                return null;
            }
        }

        public bool SupportsAdvancedSorting
        {
            get { return true; }
        }

        public bool SupportsCount
        {
            get { return true; }
        }

        public bool SupportsFiltering
        {
            get { return true; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        public string TableName
        {
            get { return _DataTable.TableName; }
        }

        /// <summary>
        /// Delegates to the common wrapper, which turns a DataRow into its row wrapper;
        /// OfficeKitTableRowWrapper.GetParentRow uses this.
        /// </summary>
        internal ITableRow GetDataRow(DataRow dataRow)
        {
            return _DataTable.GetDataRow(dataRow);
        }

        #region IAdvancedFiltering Members

        /// <summary>
        /// The base filter comes from the DataViewManager settings and not from the view's current
        /// RowFilter. So each call replaces the previous advanced filter instead of stacking onto
        /// it.
        /// </summary>
        public void ApplyAdvancedFilter(string filter, object[] parameters)
        {
            // A view not created through a DataViewManager has no stored settings, and then the
            // filter is used alone.
            var dvSettings = _DataView.DataViewManager == null ? null : _DataView.DataViewManager.DataViewSettings[_DataView.Table.TableName];
            string origFilter = dvSettings == null ? null : dvSettings.RowFilter;

            // Each "[name]" token that contains no '[', ']' or '^' is resolved with
            // DataColumnParser.FindColumn against the view's table and replaced by "[ActualName]".
            // Tokens that do not resolve stay as written.
            filter = Regex.Replace(filter, @"\[(?<column>[^\[^\]]*)\]", delegate(Match m)
            {
                Group columnGroup = m.Groups["column"];

                if (columnGroup != null && columnGroup.Success)
                {
                    DataColumn column = DataColumnParser.FindColumn(columnGroup.Value, _DataView.Table);
                    if (column != null)
                    {
                        return "[" + column.ColumnName + "]";
                    }
                }
                // Return unchanged value by default
                return m.Value;
            });

            var newFilter = filter;

            // Example: stored filter "Aktiv = true" and filter "[Nr] > 5" give "(Aktiv = true) AND
            // ([Nr] > 5)". A null or empty stored filter leaves the filter as it is.
            if (!string.IsNullOrEmpty(origFilter))
            {
                newFilter = string.Format("({0}) AND ({1})", origFilter, filter);
            }

            _DataView.RowFilter = (newFilter);
        }

        /// <summary>
        /// Turns one expression part into DataView RowFilter text; the arguments are inserted as
        /// they are into the operator and function patterns. A null result means no translation,
        /// and it is returned for Unknown, unknown functions, unsupported MID$ forms and fields of
        /// other tables.
        /// </summary>
        public object TranslateFilterSyntax(LlExpressionPart part, ref object name, int argumentCount, object[] arguments)
        {
            switch (part)
            {
                case LlExpressionPart.Unknown:
                    return null;
                case LlExpressionPart.Boolean:
                    if (arguments[0] != null)
                        return ((bool)arguments[0]) ? "true" : "false";
                    return "null";
                // Strings become quoted literals with doubled inner quotes, so O'Neil becomes
                // 'O''Neil'. A null value becomes the keyword null.
                case LlExpressionPart.String:
                    if (arguments[0] != null)
                        return string.Format("'{0}'", arguments[0].ToString().Replace("'", "''"));
                    return "null";
                // Invariant culture keeps the decimal point, so 1.5 is written as "1.5" whatever
                // the current culture; dates likewise use the invariant format inside #...#.
                case LlExpressionPart.Number:
                    if (arguments[0] != null)
                        return Convert.ToString(arguments[0], System.Globalization.CultureInfo.InvariantCulture);
                    return "null";
                case LlExpressionPart.Date:
                    if (arguments[0] != null)
                        return "#" + ((DateTime)arguments[0]).ToString(System.Globalization.CultureInfo.InvariantCulture) + "#";
                    return "null";
                case LlExpressionPart.UnaryOperatorSign:
                    return string.Format("(-({0}))", arguments[0]);
                case LlExpressionPart.UnaryOperatorNegation:
                    return string.Format("(NOT ({0}))", arguments[0]);
                case LlExpressionPart.BinaryOperatorAdd:
                    return string.Format("({0}+{1})", arguments[0], arguments[1]);
                case LlExpressionPart.BinaryOperatorSubtract:
                    return string.Format("({0}-{1})", arguments[0], arguments[1]);
                case LlExpressionPart.BinaryOperatorMultiply:
                    return string.Format("({0}*{1})", arguments[0], arguments[1]);
                case LlExpressionPart.BinaryOperatorDivide:
                    return string.Format("({0}/{1})", arguments[0], arguments[1]);
                case LlExpressionPart.BinaryOperatorModulo:
                    return string.Format("({0}%{1})", arguments[0], arguments[1]);
                // RowFilter has no XOR, so a XOR b is expanded to (a AND NOT b) OR (NOT a AND b).
                case LlExpressionPart.LogicalOperatorXor:
                    return string.Format("(({0} AND NOT {1}) OR (NOT {0} AND {1}))", arguments[0], arguments[1]);
                case LlExpressionPart.LogicalOperatorOr:
                    return string.Format("({0} OR {1})", arguments[0], arguments[1]);
                case LlExpressionPart.LogicalOperatorAnd:
                    return string.Format("({0} AND {1})", arguments[0], arguments[1]);
                // When name is "@ARG:MULTIVALUE", the second argument is inserted as a list and
                // equality becomes an IN test, for example (Nr IN (1,2,3)).
                case LlExpressionPart.RelationEqual:
                    if (name.ToString().Equals("@ARG:MULTIVALUE", StringComparison.InvariantCultureIgnoreCase))
                        return string.Format("({0} IN ({1}))", arguments[0], arguments[1]);
                    else
                        return string.Format("({0} = {1})", arguments[0], arguments[1]);
                case LlExpressionPart.RelationNotEqual:
                    if (name.ToString().Equals("@ARG:MULTIVALUE", StringComparison.InvariantCultureIgnoreCase))
                        return string.Format("(NOT {0} IN ({1}))", arguments[0], arguments[1]);
                    else
                        return string.Format("({0} <> {1})", arguments[0], arguments[1]);
                case LlExpressionPart.RelationGreaterThan:
                    return string.Format("({0} > {1})", arguments[0], arguments[1]);
                case LlExpressionPart.RelationGreaterThanOrEqual:
                    return string.Format("({0} >= {1})", arguments[0], arguments[1]);
                case LlExpressionPart.RelationLessThan:
                    return string.Format("({0} < {1})", arguments[0], arguments[1]);
                case LlExpressionPart.RelationLessThanOrEqual:
                    return string.Format("({0} <= {1})", arguments[0], arguments[1]);
                case LlExpressionPart.Function:
                    // Function names are compared in upper case, so Left$ and LEFT$ match the same
                    // case. An empty name stands for a parenthesized group.
                    switch (name.ToString().ToUpper())
                    {
                        case "":
                            return string.Format("({0})", arguments[0]);
                        case "ISNULL":
                            return string.Format("(ISNULL({0}))", arguments[0]);
                        case "STARTSWITH":
                            return string.Format("({0} LIKE '{1}%')", arguments[0], EscapeArgumentForRowFilter(arguments[1].ToString()));
                        case "ENDSWITH":
                            return string.Format("({0} LIKE '%{1}')", arguments[0], EscapeArgumentForRowFilter(arguments[1].ToString()));
                        case "CONTAINS":
                            // The value is wrapped in wildcards, so the pattern matches text that
                            // contains the argument anywhere.
                            return string.Format("({0} LIKE '%{1}%')", arguments[0], EscapeArgumentForRowFilter(arguments[1].ToString()));
                        // The offset is shifted by one for SUBSTRING, which counts from 1, so
                        // MID$(x,2,3) becomes SUBSTRING(x,3,3). A negative offset or the
                        // two-argument form has no translation.
                        case "MID$":
                            {
                                long off = Convert.ToInt64(arguments[1]);
                                if (off < 0)
                                    return null;

                                if (argumentCount == 3)
                                    return string.Format("(SUBSTRING({0},{1},{2}))", arguments[0], off + 1, arguments[2]);

                                return null;
                            }
                        // LEFT$(x,n) becomes SUBSTRING starting at the first character, n
                        // characters long.
                        case "LEFT$":
                            return string.Format("(SUBSTRING({0},1,{1}))", arguments[0], arguments[1]);
                        case "LEN":
                            return string.Format("(LEN({0}))", arguments[0]);
                        case "EMPTY":
                            // With one argument only an empty string counts; with more, the second
                            // argument decides whether text of only blanks also counts as empty.
                            if (argumentCount == 1)
                                return string.Format("(LEN({0})=0)", arguments[0]);
                            else
                                return string.Format("(IIF({1},LEN(TRIM({0}))=0,LEN({0})=0))", arguments[0], arguments[1]);
                        case "ATRIM$":
                            return string.Format("(TRIM({0}))", arguments[0]);
                        case "COND":
                            return string.Format("(IIF({0},{1},{2}))", arguments[0], arguments[1], arguments[2]);
                        // Both range tests include both ends: DATEINRANGE(d,a,b) becomes ((d >= a)
                        // AND (d <= b)).
                        case "DATEINRANGE":
                            return string.Format("(({0} >= {1}) AND ({0} <= {2}))", arguments[0], arguments[1], arguments[2]);
                        case "NUMINRANGE":
                            return string.Format("(({0} >= {1}) AND ({0} <= {2}))", arguments[0], arguments[1], arguments[2]);
                        default:
                            return null;
                    }
                // Only fields of this table are translated: with TableName TVorgang, "TVorgang.Nr"
                // becomes "[Nr]". "TVorgangDetail.Nr" is not matched, because the prefix requires
                // the dot right after the table name.
                case LlExpressionPart.Field:
                    if ((arguments[0] != null) && (arguments[0].ToString().StartsWith(this.TableName + ".")))
                        return string.Format("[{0}]", arguments[0].ToString().Substring(this.TableName.Length + 1));
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Used by STARTSWITH, ENDSWITH and CONTAINS; its result is placed as it is between the
        /// quote marks and % wildcards of the LIKE pattern.
        /// </summary>
        private string EscapeArgumentForRowFilter(string p)
        {
            return p;
        }

        #endregion
    }
}
