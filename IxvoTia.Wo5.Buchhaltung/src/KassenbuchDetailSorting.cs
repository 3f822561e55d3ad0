/*
 * Orders cash-book detail rows column by column. String columns compare as running numbers split
 * into prefix, integer and suffix, so the numeric part is compared as a number rather than as
 * text. Other columns use the invariant comparer, with nulls first. When all columns tie, the base
 * class decides. Unlike the inventory sorting, no direction factor is applied here.
 */
using IxvoTia.RegularExpression;
using IxvoTia.Wo5.GUITools.Helpers;
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Buchhaltung
{
    internal class KassenbuchDetailSorting : TableSortingWithHelperTable
    {
        protected override int SortMethod(DataRow left, DataRow right)
        {
            if (left == right)
                return 0;
            foreach (DataColumn col in SortColumns)
            {
                int res = 0;
                if (col.DataType == typeof(string))
                {
                    string s1 = left[col].ToString();
                    string s2 = right[col].ToString();

                    res = CompareLfdNummer(s1, s2);
                }
                else
                {
                    object r1 = left[col];
                    object r2 = right[col];
                    // If both values are null, the next column decides. A single null sorts before
                    // the non-null value.
                    if (r1 == null || r1 is DBNull)
                    {
                        if (r2 == null || r2 is DBNull)
                            continue;
                        return -1;
                    }
                    if (r2 == null || r2 is DBNull)
                        return 1;
                    res = Comparer.DefaultInvariant.Compare(r1, r2);
                    if (res != 0)
                        return res;
                }
                if (res != 0)
                    return res;
            }
            // Reached only when every sort column compared equal.
            return base.SortMethod(left, right);
        }

        /// <summary>
        /// The named groups pre, INT and post are read from each match.
        /// </summary>
        private static Regex PreINTPost_Split = new PreINTPost_Split();

        /// <summary>
        /// Public and static, so it can also be used outside this sorter to compare two running
        /// numbers.
        /// </summary>
        public static int CompareLfdNummer(string left, string right)
        {
            int res;
            string s1 = left;
            string s2 = right;

            Match m1 = PreINTPost_Split.Match(s1);
            Match m2 = PreINTPost_Split.Match(s2);

            if (m1.Success)
            {
                if (m2.Success)
                {
                    string strr1, strr2;
                    strr1 = m1.Groups["pre"].Value;
                    strr2 = m2.Groups["pre"].Value;
                    // Prefixes compare culture-sensitively and case-sensitively. The integer part
                    // is only looked at when the prefixes are equal.
                    res = strr1.CompareTo(strr2);
                    if (res != 0)
                        return res;
                    int int1;
                    // A failed parse leaves 0. Example: equal prefixes with INT values 2 and 10
                    // give -8, so the first value sorts earlier.
                    int.TryParse(m1.Groups["INT"].Value, out int1);
                    int int2;
                    int.TryParse(m2.Groups["INT"].Value, out int2);
                    res = int1 - int2;
                    if (res != 0)
                        return res;
                    strr1 = m1.Groups["post"].Value;
                    strr2 = m2.Groups["post"].Value;
                    res = strr1.CompareTo(strr2);
                }
                else // !m2.Success
                {
                    string strr1;
                    strr1 = m1.Groups["pre"].Value;
                    // Only the left value splits. Its prefix is compared with the first prefix
                    // length plus one characters of the right value. If that is equal, the left
                    // value sorts after the right.
                    res = strr1.CompareTo(right.Substring(0, Math.Min(strr1.Length + 1, right.Length)));
                    if (res != 0)
                        return res;
                    return 1;
                }
            }
            else // !m1.Success
            {
                if (m2.Success)
                {
                    string strr2;
                    strr2 = m2.Groups["pre"].Value;
                    // The mirror case: only the right value splits, and when the compared parts
                    // are equal, the left value sorts first.
                    res = left.Substring(0, Math.Min(strr2.Length + 1, left.Length)).CompareTo(strr2);
                    if (res != 0)
                        return res;
                    return -1;
                }
                else // !m2.Success
                {
                    // Neither value splits, so the whole strings compare culture-sensitively.
                    res = left.CompareTo(right);
                }
            }
            return res;
        }



    }
}
