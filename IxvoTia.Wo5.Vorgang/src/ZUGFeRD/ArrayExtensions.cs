/*
 * Lookup helpers that report failure as a false return with a default out value instead of
 * throwing: indexed access on arrays and sequences, a guarded call to a getter delegate, and a
 * typed read from a DataRow. Both sequence overloads copy into an array and hand off to the array
 * overload, which does the only bounds check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTia.Wo5.Vorgang.ZUGFeRD
{
    internal static class ArrayExtensions
    {
        public static bool TryGetAt<TBaseType>(
                                this TBaseType[] array,
                                int index,
                                out TBaseType value)
        {
            value = default(TBaseType);
            // Index must lie in 0..Length-1; for a three-element array, index 3 or -1 gives false.
            if (array == null || array.Length <= index || index < 0) return false;
            value = array[index];
            return true;
        }

        public static bool TryGetAt<TBaseType>(
                                          this IEnumerable<TBaseType> enumerable,
                                          int index,
                                          out TBaseType value)
        {
            value = default(TBaseType);
            // A null sequence gives a null array, which the array overload reports as false.
            TBaseType[] array = enumerable?.ToArray();
            return array.TryGetAt(index, out value);
        }

        public static bool TryGetAt<T>(
                                          this System.Collections.IEnumerable enumerable,
                                          int index,
                                          out T value)
        {
            value = default(T);
            // An element that is not a T makes ToArray throw instead of returning false.
            var narray = enumerable.Cast<T>();

            T[] array = narray.ToArray();
            return array.TryGetAt(index, out value);
        }

        public static bool TryGet<T>(this Func<T> getter, out T value) where T : class
        {
            value = null;
            try
            {
                value = getter();
                // A null result counts as failure just like an exception from the getter.
                return value != null;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Returns false for a missing row or column, DBNull, or a value that is not a T; value is
        /// then default.
        /// </summary>
        public static bool TryGetValue<T>(this System.Data.DataRow row, System.Data.DataColumn column, out T value)
        {
            value = default(T);
            if (row == null || column == null || !(row[column] is T found)) return false;
            value = found;
            return true;
        }
    }
}
