/*
 * Orderable key over IComparable parts, compared part by part in order, with ToString listing each
 * part in brackets.
 */
using System;
using System.Linq;

namespace IxvoTia.OfficeKit.Helpers
{

    public class SortableArrayKey : ArrayKey, IComparable
    {
        /// <summary>
        /// Lets derived keys fill Keys themselves.
        /// </summary>
        protected SortableArrayKey() { }

        /// <summary>
        /// Schlüssel aus den gegebenen, paarweise vergleichbaren Teilen.
        /// </summary>
        public SortableArrayKey(IComparable[] Keys) { this.Keys = Keys.Cast<object>().ToArray(); }

        /// <summary>
        /// Lexicographic: the first unequal part decides, and if one key is a prefix of the other,
        /// the shorter sorts first. For example, [1,2] against [1,2,0] gives -1. Anything that is
        /// not a SortableArrayKey, including null, throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is SortableArrayKey me))
                throw new ArgumentException("SortableArrayKey can only be compared with other SortableArrayKeys");

            for (int i = Math.Min(this.Keys.Length, me.Keys.Length), j = 0; j < i; j++)
            {
                IComparable Key_i = (IComparable)this.Keys[j];
                IComparable Key_j = (IComparable)me.Keys[j];
                int Compare;

                Compare = Key_i.CompareTo(Key_j);
                if (Compare != 0)
                    return Compare;
            }
            return this.Keys.Length.CompareTo(me.Keys.Length);
        }
        /// <summary>
        /// Null parts print as &lt;NULL&gt;.
        /// </summary>
        public override string ToString() => "SortableArrayKey([" + string.Join("], [", from a in this.Keys select a == null ? "<NULL>" : a.ToString()) + "])";
    }

    public sealed class SortableArrayKey<Type> : SortableArrayKey where Type : IComparable
    {
        public SortableArrayKey(Type[] Keys) { this.Keys = Keys.Cast<IComparable>().ToArray(); }
    }
}
