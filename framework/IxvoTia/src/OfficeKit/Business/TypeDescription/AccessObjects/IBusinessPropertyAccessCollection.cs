/*
 * Returns fresh copies of the stored property access prototypes by index or key; items must be
 * IBusinessPropertyAccess, or the cast throws.
 */
namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    public sealed class IBusinessPropertyAccessCollection : IPropertyAccessCollection
    {
        public IBusinessPropertyAccess getFromProtoType(int index)
        {
            return ((IBusinessPropertyAccess)this[index]).CreateCopy ();
        }

        public IBusinessPropertyAccess getFromProtoType(string key)
        {
            return ((IBusinessPropertyAccess)this[key]).CreateCopy();
        }
    }
}
