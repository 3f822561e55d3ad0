/*
 * Server object access that also returns the remote loader behind it.
 */
namespace IxvoTia.OfficeKit.RemoteLoader
{
	public interface IServerPluginAccess: IServerObjectAccess
	{ IRemoteLoader GetRemoteLoader(); 	 }
}
