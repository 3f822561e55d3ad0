/*
 * Callback signature that hands over a changed database server object access.
 */
namespace IxvoTia.OfficeKit.RemoteLoader
{
	public delegate void DbServerAccessChangeNotify(IServerObjectAccess DbServerAccess);
}
