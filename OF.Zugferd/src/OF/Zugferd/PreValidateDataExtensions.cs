using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Shared;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace OF.Zugferd
{
    internal static class PreValidateDataExtensions
    {
        /// <summary>  A valid value detail row types. </summary>
        private static TVorgangDetailTyp_FixedChoice.ID[] ValidValueDetailRowTypes = new TVorgangDetailTyp_FixedChoice.ID[] { TVorgangDetailTyp_FixedChoice.ID.Artikel, TVorgangDetailTyp_FixedChoice.ID.Verbesserung, TVorgangDetailTyp_FixedChoice.ID.Überlieferung, TVorgangDetailTyp_FixedChoice.ID.Text };
        /// <summary>  An in valid value detail row types. </summary>
        private static TVorgangDetailTyp_FixedChoice.ID[] InValidValueDetailRowTypes = new TVorgangDetailTyp_FixedChoice.ID[] { TVorgangDetailTyp_FixedChoice.ID.DefaultValue, TVorgangDetailTyp_FixedChoice.ID.InvalidValue, TVorgangDetailTyp_FixedChoice.ID.DefaultItem, TVorgangDetailTyp_FixedChoice.ID.invalidItem };
        private static TVorgangDetailTyp_FixedChoice.ID[] ArtikelGridDetailRowTypes = new TVorgangDetailTyp_FixedChoice.ID[] { TVorgangDetailTyp_FixedChoice.ID.Artikel, TVorgangDetailTyp_FixedChoice.ID.Überlieferung };

        /// <summary>  Query if 'Row' row within the Artikelgrid. </summary>
        /// <param name="row"> The row. </param>
        /// <returns>  True if artikel grid row, false if not. </returns>
        public static bool IsArtikelGridDetailRow(this System.Data.DataRow row)
        {
            // A row with a null or missing Typ never matches, because the lifted comparison of a
            // null int? is false.
            return ArtikelGridDetailRowTypes.Any(typ => (int)typ == row.GetNullable<int>("Typ"));
        }
        /// <summary>  Selects the positionen described by t. </summary>
        /// <param name="t"> The DataTable to load the positionen data. </param>
        /// <returns>
        /// The positionen from this System.Data.DataTable which can be iterated over to get all datarows.
        /// </returns>
        public static IEnumerable<System.Data.DataRow> SelectPositionen(this System.Data.DataTable t)
        {
            // Rows without a current version, such as deleted rows, are skipped because reading
            // their fields would throw. ToArray takes a snapshot so later table changes do not
            // alter the result.
            return t.Rows.Cast<DataRow>().Where(r => r.HasVersion(DataRowVersion.Current) && ValidValueDetailRowTypes.Any(typ => (int)typ == r.GetNullable<int>("Typ"))).ToArray();
        }
        /// <summary>  Selects the invalid positionen describe by t. </summary>
        /// <param name="t"> The DataTable to load the positionen data. </param>
        /// <returns>
        /// Invalid Positionen from this System.Data.DataTable which can be iterated over to get all datarows.
        /// </returns>
        public static IEnumerable<System.Data.DataRow> SelectInvalidPositionen(this System.Data.DataTable t)
        {
            return t.Rows.Cast<DataRow>().Where(r => r.HasVersion(DataRowVersion.Current) && InValidValueDetailRowTypes.Any(typ => (int)typ == r.GetNullable<int>("Typ"))).ToArray();
        }
        /// <summary>  Selects the artikelgrid positionen described by t. </summary>
        /// <param name="t"> The DataTable to load the positionen data.. </param>
        /// <returns>
        /// Artikelgridrow Positionen from this System.Data.DataTable which can be iterated over to get all datarows.
        /// </returns>
        public static IEnumerable<System.Data.DataRow> SelectArtikelgrid(this System.Data.DataTable t)
        {
            return t.Rows.Cast<DataRow>().Where(r => r.HasVersion(DataRowVersion.Current) && r.IsArtikelGridDetailRow()).ToArray();
        }
        /// <summary>  Gets the 'Value' from 'Row' with 'Name'. </summary>
        /// <typeparam name="type"> Generic type parameter. </typeparam>
        /// <param name="r">       The r to act on. </param>
        /// <param name="Name">    name of the Value. </param>
        /// <param name="value">   The value. </param>
        /// <returns>  True if the field was found and its value could be converted, false if not. </returns>
        public static bool Get<type>(this System.Data.DataRow r, string Name, out type value)
        {
            value = default(type);
            // Without the column the value stays default and false is returned, keeping missing
            // fields separate from conversion.
            DataColumn col = DataColumnParser.FindColumn(Name, r.Table);
            if (col == null) return false;
            return _Convert(r[col], out value);
        }
        internal static bool _Convert<type>(this object val, out type value)
        {
            value = default(type);
            // An exact type match is taken without conversion, so boxed values of the requested
            // type never reach Convert.ChangeType.
            if (val is type) value = (type)val;
            else if (val is DBNull || val == null)
            {
                if (typeof(type).IsValueType)
                {
                    if (typeof(type).IsGenericType && typeof(type).GetGenericTypeDefinition() == typeof(Nullable<>)) return true;
                    return false;
                }
            }
            else if (typeof(type).IsGenericType && typeof(type).GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // For Nullable targets the conversion goes to the underlying type, e.g. a decimal
                // column read as int? converts the decimal to int and wraps it.
                var nullableType = typeof(type).GetGenericArguments()[0];
                if (nullableType.IsAssignableFrom(val.GetType())) value = (type)Convert.ChangeType(val, nullableType);
                else
                {
                    try
                    {
                        // Convert.ChangeType throws for values that are not IConvertible or not
                        // convertible; the catch turns that into false with the default value.
                        value = (type)Convert.ChangeType(val, nullableType);
                    }
                    catch
                    {
                        value = default(type);
                        return false;
                    }
                }
            }
            else if (typeof(type).IsAssignableFrom(val.GetType())) value = (type)Convert.ChangeType(val, typeof(type));
            else
            {
                try
                {
                    value = (type)Convert.ChangeType(val, typeof(type));
                }
                catch
                {
                    value = default(type);
                    return false;
                }
            }
            return true;
        }
        /// <summary>  Gets the 'Value' from 'Row' with 'Name'. </summary>
        /// <typeparam name="type"> Generic type parameter. </typeparam>
        /// <param name="r">       The r to act on. </param>
        /// <param name="Name">    name of the Value. </param>
        /// <returns> The Value of the field if found else null. </returns>
        public static type Get<type>(this System.Data.DataRow r, string Name, bool throwOnError = true) where type : class
        {
            // The null check only applies when throwOnError is false; otherwise a null row fails
            // when its Table is read.
            if (r == null && !throwOnError) return null;
            DataColumn col = DataColumnParser.FindColumn(Name, r.Table);
            // An unknown column returns null, the same as a DBNull value, so callers cannot tell
            // the two apart.
            if (col == null) return null;
            object val = r[col];
            if (val is type) return (type)val;
            if (val is DBNull) return null;
            if (typeof(type).IsAssignableFrom(val.GetType())) return (type)Convert.ChangeType(val, typeof(type));
            try
            {
                return (type)Convert.ChangeType(val, typeof(type));
            }
            catch
            {
                // Failed conversions yield null instead of throwing.
                return default(type);
            }
        }
        /// <summary>  Gets a nullable. </summary>
        /// <typeparam name="type"> Generic type parameter. </typeparam>
        /// <param name="r">    The r to act on. </param>
        /// <param name="Name"> name of the Value. </param>
        /// <returns> The nullable. </returns>
        public static type? GetNullable<type>(this System.Data.DataRow r, string Name) where type : struct
        {
            DataColumn col = DataColumnParser.FindColumn(Name, r.Table);
            // An unknown column and a DBNull value both give null.
            if (col == null) return null;
            object val = r[col];
            if (val is type) return (type)val;
            if (val is DBNull) return null;
            if (typeof(type).IsAssignableFrom(val.GetType())) return (type)Convert.ChangeType(val, typeof(type));
            try
            {
                return (type)Convert.ChangeType(val, typeof(type));
            }
            catch
            {
                // Conversion failures return null, so a wrong-typed value looks like a missing
                // one.
                return null;
            }
        }
        /// <summary>  Query if 't' is vorgang zusatz. </summary>
        /// <param name="t">    The Tables to load data from. </param>
        /// <param name="type"> The type. </param>
        /// <returns> True if vorgang zusatz, false if not. </returns>
        public static bool IsVorgangZusatz(this Tables t, TVorgangZusaetzeTyp_FixedChoice.ID type)
        {
            // A missing extras table or one without rows means no extra of any type is present.
            if (t.VorgangZusaetze == null) return false;
            DataRow[] rs = t.VorgangZusaetze.Select();
            if (rs.Length == 0) return false;
            // Rows whose type field is null or unreadable are ignored.
            return rs.Select(r => r.GetNullable<int>("VorgangZusaetzeTyp")).Any(typ => (typ.HasValue && typ == (int)type));
        }
        /// <summary>  system.object extension method for 'Used by debugging purposes'. </summary>
        ///
        /// <param name="value"> The value. </param>
        ///
        /// <returns> A system.Object. </returns>
        internal static TypeArg DebugTest<TypeArg>(this TypeArg value)
        {
            return value;
        }
        public static System.Tuple<bool, string> Test<type>(this type testee, Func<type, bool> predicate, string message, params Func<type, System.Tuple<bool, string>>[] validations)
        {
            // When the predicate fails, the given message is returned and the validations are
            // never run.
            if (!predicate(testee)) return new System.Tuple<bool, string>(false, message);
            string Context = null, Info = null;
            if (!Tables.Validate(testee, validations, out Context, out Info)) return new Tuple<bool, string>(false, Context);
            return new Tuple<bool, string>(true, Info);
        }
        public static bool Test<type>(this type testee, Func<type, bool> predicate, params Func<type, bool>[] validatons)
        {
            if (!predicate(testee)) return false;
            // A null or empty rule list means the predicate alone decides.
            if (validatons == null || validatons.Length == 0) return true;
            return validatons.All(v => v(testee));
        }
        public static System.Tuple<bool, string> SwitchTest<type, switchtype>(this type testee, Func<type, switchtype> getSwitch, Func<type, switchtype, System.Tuple<bool, string>> callSwitchTest)
        {
            var switchvalue = getSwitch(testee);
            return callSwitchTest(testee, switchvalue);
        }
        public static System.Tuple<bool, string> CheckNeedsHint<type>(this type testee, Func<type, bool> predicate, string hint, params Func<type, System.Tuple<bool, string>>[] validations)
        {
            // Unlike Test, a failing predicate here is not an error: the result is success
            // carrying the hint, and the validations only run when the predicate holds.
            if (!predicate(testee)) return new System.Tuple<bool, string>(true, hint);
            string Context = null, Info = null;
            if (!Tables.Validate(testee, validations, out Context, out Info)) return new Tuple<bool, string>(false, Context);
            return new Tuple<bool, string>(true, Info);
        }

        public static System.Tuple<bool, string> All<type>(this type testee, params Func<type, System.Tuple<bool, string>>[] validations)
        {
            string Context = null, Info = null;
            if (!Tables.Validate(testee, validations, out Context, out Info)) return new Tuple<bool, string>(false, Context);
            return new Tuple<bool, string>(true, Info);
        }
        public static System.Tuple<bool, string> Any<type>(this type testee, params Func<type, System.Tuple<bool, string>>[] validations)
        {
            // Each rule is wrapped in Lazy so Any stops at the first passing rule and later rules
            // are not run; on failure every rule has been evaluated once and the cached results
            // are reused for the message.
            var Tests = validations.Select(v => new Lazy<Tuple<bool, string>>(() => v(testee))).ToArray();
            // A passing alternative yields true with no hint, so hints from rules that were
            // evaluated are dropped.
            if (Tests.Any(r => r.Value.Item1)) return new System.Tuple<bool, string>(true, (string)null);
            // The hints of all failed alternatives are joined with an "oder" line between them, so
            // the reader sees every way to satisfy the check.
            var info = string.Join(System.Environment.NewLine + " - oder -" + System.Environment.NewLine, Tests.Select(r => r.Value.Item2));
            return new Tuple<bool, string>(false, info);
        }
        public static System.Tuple<bool, string> IsEmpty(this System.Data.DataRow testee, string message, string warning = null)
        {
            // A missing row is treated as empty, with no text.
            if (testee == null) return new Tuple<bool, string>(true, null);
            DataTable t = testee.Table;
            // A row counts as empty when every nullable non-key column reads as null, DBNull or an
            // empty string, since DBNull.ToString gives an empty string. Columns that disallow
            // null and primary key columns are ignored.
            var isempty = t.Columns.Cast<DataColumn>().Where(c => c.AllowDBNull && !t.PrimaryKey.Contains(c)).All(c => string.IsNullOrEmpty(testee[c].ToString()));
            // The message is returned when the row is not empty and the warning when it is, so the
            // same call serves as a "must be empty" test.
            return new Tuple<bool, string>(isempty, isempty ? warning : message);
        }
        public static System.Tuple<bool, string> IfThenElseTest<type>(this type testee, Func<type, bool> predicate, Func<type, System.Tuple<bool, string>> trueTest, Func<type, System.Tuple<bool, string>> falseTest)
        {
            if (predicate(testee)) return trueTest(testee);
            else return falseTest(testee);
        }


        public static bool AllEqual<type>(this IEnumerable<type> enumerable) where type : class
        {
            var first = enumerable.FirstOrDefault();
            // Equality follows the first element's Equals; with no first element or a null first
            // element the sequence only passes when every item is null, so an empty sequence is
            // true.
            if (first != null) return enumerable.All(item => first.Equals(item));
            else return enumerable.All(item => item == null);
        }

        public static bool Has(this System.Data.DataTable t, string Field)
        {
            if (t == null) return false;
            DataColumn fieldcol = DataColumnParser.FindColumn(Field, t);
            // An unknown field name is a programming error and throws, while a null table or a
            // table without rows only returns false.
            if (fieldcol == null) throw new InvalidProgramException(Field + " ist kein Teil von " + t.TableName);
            if (t.Rows.Count == 0) return false;
            // Only the first row is inspected, so this suits tables holding a single record.
            return t.Rows[0][fieldcol] != System.DBNull.Value;
        }

        public static System.Data.DataRow GetLookup(this DataRow row, string dataRelationName)
        {
            if (row == null) throw new InvalidProgramException("DataRow fehlt für Test!");
            return row.GetParentRow(dataRelationName);
        }

    }
}
