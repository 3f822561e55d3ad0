using System;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;
using System.Security.Principal;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	/// <summary>
	/// Serializable carrier for the caller's principal. As an ILogicalThreadAffinative it travels
	/// with the logical call context across remoting calls, where SecurityServerChannelSink reads
	/// it.
	/// </summary>
	[Serializable]
	public class PrincTransport: ILogicalThreadAffinative
	{
        public PrincTransport() { }
		public OfficeKitPrincipal princ {get; internal set; }
	}
}
