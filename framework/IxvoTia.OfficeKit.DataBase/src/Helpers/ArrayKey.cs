/*
 * Wraps a value array as a composite key: equal when lengths match and each element matches by
 * Object.Equals, with an order-dependent hash to fit dictionary keys.
 */
using System;
using System.Linq;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Ein Schlüssel aus mehreren Werten (z.B. für Dictionaries): zwei Schlüssel sind gleich,
    /// wenn sie gleich viele Werte haben und diese paarweise gleich sind (Object.Equals).
    /// </summary>
    [Serializable]
    public class ArrayKey
    {
        /// <summary>
        /// Null only via the protected constructor; then Equals fails except on the same reference,
        /// and GetHashCode returns 0.
        /// </summary>
        protected object[] Keys;

        protected ArrayKey()
        {
        }

        public ArrayKey(params object[] Keys)
        {
            // A null array becomes empty, so it equals any zero-length key.
            this.Keys = Keys ?? new object[0];
        }

        public object this[int Index] => Keys[Index];

        public int Length => Keys.Length;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            if (!(obj is ArrayKey other) || Keys == null || other.Keys == null || Keys.Length != other.Keys.Length)
                return false;
            for (int i = 0; i < Keys.Length; i++)
                if (!Equals(Keys[i], other.Keys[i]))
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            if (Keys == null)
                return 0;
            int hash = 17;
            // Example: (1, 2) hashes to (17*31+1)*31+2 = 16370, while (2, 1) gives 16400.
            foreach (var key in Keys)
                hash = unchecked(hash * 31 + (key == null ? 0 : key.GetHashCode()));
            return hash;
        }

        public override string ToString() => "ArrayKey([" + string.Join("], [", from a in Keys ?? new object[0] select a == null ? "<NULL>" : a.ToString()) + "])";
    }
}
