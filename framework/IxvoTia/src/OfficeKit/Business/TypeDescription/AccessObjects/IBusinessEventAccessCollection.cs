/*
 * Hands out copies of the stored event access prototypes by index or key, never the stored
 * instances themselves.
 */
namespace IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects
{
    public sealed class IBusinessEventAccessCollection : IEventAccessCollection
    {
        public IBusinessEventAccess getFromProtoType(int index)
        {
            return ((IBusinessEventAccess)this[index]).CreateCopy ();
        }

        public IBusinessEventAccess getFromProtoType(string key)
        {
            return ((IBusinessEventAccess)this[key]).CreateCopy ();
        }
    }
}
