/*
 * Orders data rows column by column, with a natural ordering for text that splits each value into
 * a prefix, a digit run and a suffix. SortMethod walks SortColumns in turn and returns at the
 * first column that differs. Text columns typed as UTC strings are parsed to DateTime first and
 * compared as values, with empty entries treated as missing. Rows equal on every column fall back
 * to the base class ordering.
 */
using System;
using System.Collections;
using System.Data;
using IxvoTia.RegularExpression;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools.Helpers;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;
using System.Text.RegularExpressions;
namespace IxvoTia.Wo5.Sonstiges
{
    class FreieBerechnungsListeDetailSorting : TableSortingWithHelperTable
    {
        /// <summary>
        /// Shared regex whose matches expose groups named pre, INT and post; text that does not
        /// match is compared as a whole string.
        /// </summary>
        private static Regex PreINTPost_Split = new IxvoTia.RegularExpression.PreINTPost_Split();

        protected override int SortMethod(DataRow left, DataRow right)
        {
            // The same row instance is equal to itself without any column being read.
            if (left == right) return 0;
            foreach (DataColumn column in SortColumns)
            {
                int compareResult;
                object value1 = left[column];
                object value2 = right[column];

                // The column name is parsed to learn its grid column type, which steers UTC text
                // away from the natural text path below.
                DataColumnParseResult columnParseResult = new DataColumnParseResult(column.ColumnName);
                if (columnParseResult.GridColumnType == ColumnTypes.UTCString && column.DataType == typeof(string))
                {
                    value1 = string.IsNullOrEmpty(value1 as string) ? (object)DBNull.Value : DateTime.Parse((string)value1);
                    value2 = string.IsNullOrEmpty(value2 as string) ? (object)DBNull.Value : DateTime.Parse((string)value2);
                }

                if (column.DataType == typeof(string) && columnParseResult.GridColumnType != ColumnTypes.UTCString)
                {
                    string str1 = value1.ToString();
                    string str2 = value2.ToString();
                    Match match1 = PreINTPost_Split.Match(str1);
                    Match match2 = PreINTPost_Split.Match(str2);
                    if (match1.Success)
                    {
                        if (match2.Success)
                        {
                            string prefix1 = match1.Groups["pre"].Value;
                            string prefix2 = match2.Groups["pre"].Value;
                            // Prefixes decide first, so "A10" sorts before "B2" whatever the
                            // numbers are.
                            compareResult = string.Compare(prefix1, prefix2);
                            if (compareResult != 0) return compareResult;

                            // Trimming leading zeros makes "007" and "7" equal here, which leaves
                            // the suffix to decide; "10" against "9" gives lengths 2 and 1, so 10
                            // is larger.
                            string int1 = match1.Groups["INT"].Value.TrimStart('0');
                            string int2 = match2.Groups["INT"].Value.TrimStart('0');
                            // Numbers compare by value of any length: without leading zeros the
                            // longer digit run is larger, equal lengths compare digit by digit.
                            compareResult = int1.Length != int2.Length ? int1.Length - int2.Length : string.CompareOrdinal(int1, int2);
                            if (compareResult != 0) return compareResult;

                            string suffix1 = match1.Groups["post"].Value;
                            string suffix2 = match2.Groups["post"].Value;
                            compareResult = string.Compare(suffix1, suffix2);
                        }
                        else
                        {
                            string prefix = match1.Groups["pre"].Value;
                            // Only the left value splits: its prefix is compared with the right
                            // value's first prefix.Length+1 characters, and on a tie the split
                            // value sorts after the unsplit one.
                            compareResult = string.Compare(prefix, str2.Substring(0, Math.Min(prefix.Length + 1, str2.Length)));
                            if (compareResult != 0) return compareResult;
                            return 1;
                        }
                    }
                    else
                    {
                        if (match2.Success)
                        {
                            string prefix = match2.Groups["pre"].Value;
                            // Mirror of the case above, so that swapping the two rows gives the
                            // opposite result.
                            compareResult = string.Compare(str1.Substring(0, Math.Min(prefix.Length + 1, str1.Length)), prefix);
                            if (compareResult != 0) return compareResult;
                            return -1;
                        }
                        else compareResult = string.Compare(str1, str2);
                    }
                }
                else
                {
                    // Missing values, null or DBNull, sort before present ones; two missing values
                    // leave this column undecided and move on to the next.
                    if (value1 == null || value1 is DBNull)
                    {
                        if (value2 == null || value2 is DBNull)
                        {
                            continue;
                        }
                        return -1;
                    }
                    if (value2 == null || value2 is DBNull)
                    {
                        return 1;
                    }
                    // Present values are compared with invariant culture, which includes DateTimes
                    // parsed from UTC text.
                    compareResult = Comparer.DefaultInvariant.Compare(value1, value2);

                    if (compareResult != 0)
                    {
                        return compareResult;
                    }
                }

                // Catches results from the text path; a zero moves on to the next sort column.
                if (compareResult != 0)
                {
                    return compareResult;
                }
            }

            return base.SortMethod(left, right);
        }
    }
}
