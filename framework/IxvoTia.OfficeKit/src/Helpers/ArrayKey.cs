/*
 * Typed view over the object array Keys: the constructor copies elements in, and the indexer and
 * ToArray cast them back to Type.
 */
namespace IxvoTia.OfficeKit.Helpers
{
    public sealed class ArrayKey<Type> : ArrayKey
    {
        public ArrayKey(Type[] Array)
        {
            // A null input becomes an empty key rather than a null Keys array.
            if (Array == null)
                Array = new Type[0];

            this.Keys = new object[Array.Length];

            for (int i = 0; i < Array.Length; i++)
                this.Keys[i] = Array[i];
        }

        public Type this[int Index] => (Type)this.Keys[Index];

        public Type[] ToArray()
        {
            if (this.Keys == null)
                return new Type[0];

            Type[] Array = new Type[this.Keys.Length];

            for (int i = 0; i < this.Keys.Length; i++)
                Array[i] = (Type)this.Keys[i];

            return Array;
        }

    }

}
