/*
 * Orders inventory-list rows by the configured sort columns, one column at a time, with ascending
 * or descending order chosen before each sort from SortString. String columns compare
 * case-insensitively in the current culture. Other columns use the invariant comparer, and nulls
 * sort first when ascending. When all columns are equal, the base comparison decides.
 */
using IxvoTia.Wo5.GUITools.Helpers;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung
{
    internal class InventurlisteDiskretSorting : TableSortingWithHelperTable
    {
        /// <summary>
        /// Holds +1 or -1 and is multiplied into every non-zero result of SortMethod.
        /// </summary>
        private int ResultMultiply = 1;

        protected override void OnBeforeSort()
        {
            // "DESC" in any letter case gives -1. Anything else, including "ASC", gives 1.
            switch (SortString.ToUpper())
            {
                case "DESC":
                    ResultMultiply = -1;
                    break;
                case "ASC":
                default:
                    ResultMultiply = 1;
                    break;
            }
        }

        /// <summary>
        /// The passed direction is not used. The bracketed result column name is returned, so
        /// descending order comes only from ResultMultiply in SortMethod.
        /// </summary>
        protected override string CreateSortValue4BindingSource(string SortDirection)
        {
            return $"[{_SortResultColumn.ColumnName}]";
        }




        protected override int SortMethod(DataRow left, DataRow right)
        {
            // The same row instance compares equal without checking any column.
            if (left == right)
                return 0;
            foreach (DataColumn col in SortColumns)
            {
                int res = 0;
                if (col.DataType == typeof(string))
                {
                    // A DBNull value turns into an empty string here, so null strings sort
                    // together with empty ones.
                    string s1 = left[col].ToString();
                    string s2 = right[col].ToString();
                    res = string.Compare(s1, s2, true, CultureInfo.CurrentCulture);
                }
                else
                {
                    object r1 = left[col];
                    object r2 = right[col];
                    // If both values are null, the next column decides. If only the left is null,
                    // the result is -ResultMultiply, so nulls come first ascending and last
                    // descending.
                    if (r1 == null || r1 is DBNull)
                    {
                        if (r2 == null || r2 is DBNull)
                            continue;
                        return -ResultMultiply;
                    }
                    if (r2 == null || r2 is DBNull)
                        return ResultMultiply;
                    res = Comparer.DefaultInvariant.Compare(r1, r2);
                    if (res != 0)
                        return ResultMultiply * res;
                }
                if (res != 0)
                    return ResultMultiply * res;
            }
            // The tie-break from the base class is flipped by the direction as well.
            return ResultMultiply * base.SortMethod(left, right);
        }
    }
}
