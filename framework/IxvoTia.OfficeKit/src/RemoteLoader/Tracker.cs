/*
 * Remoting tracking handler that gets registered once through EnsureRegistration. All of its
 * notification methods are empty.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;
using System.Security.Principal;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;


namespace IxvoTia.OfficeKit.RemoteLoader {
	internal class Tracker : ITrackingHandler
	{
		/// <summary>
		/// Static flag, so a second call to EnsureRegistration does not add another handler.
		/// </summary>
		private static bool registered = false;

		internal static void EnsureRegistration(){
			if(!registered){
				TrackingServices.RegisterTrackingHandler(new Tracker());
				registered = true;
			}
		}


		/// <summary>
		/// Private constructor, so instances come only from EnsureRegistration.
		/// </summary>
		Tracker()
		{
			
		}


        public void DisconnectedObject(object obj)
        {
            // Nothing to do
        }

        public void MarshaledObject(object obj, ObjRef or){
		}

        public void UnmarshaledObject(object obj, ObjRef or){
		}

	}
}
