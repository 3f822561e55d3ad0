/*
 * Returns a server object by invoking a factory method with packed call arguments; the requested
 * type must be both marshal-by-reference and an IServerObject.
 */
using System.Reflection;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	public interface IServerObjectAccess

	{
		ServerObjectType GetServerObject < ServerObjectType > (MethodInfo FactoryMethod, ParamContainer CallArgs)
			where ServerObjectType : System.MarshalByRefObject, IServerObject;
	}
}
