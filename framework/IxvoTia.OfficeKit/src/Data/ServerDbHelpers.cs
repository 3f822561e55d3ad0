/*
 * Keeps one server object access in a static property and hands the same instance to
 * NumberGroupBase.Redirector whenever it is set.
 */
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Wo5.Tools;

namespace IxvoTia.OfficeKit.Data
{
	public static class ServerDbHelpers{
        public static IServerObjectAccess Access { get; private set; }
		public static void SetDbServerAccess(IServerObjectAccess Access){
            ServerDbHelpers.Access = Access;
			NumberGroupBase.Redirector = Access;
		}
	}
}
