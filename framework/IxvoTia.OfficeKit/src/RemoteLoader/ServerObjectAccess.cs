/*
 * Forwards server object requests to another IServerObjectAccess, which can be swapped later
 * through SetAccess.
 */
using System;
using System.Runtime.Remoting;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	[Serializable]
	public class ServerObjectAccess : IServerObjectAccess
	{
		internal IServerObjectAccess Access { get; private set;}

		public ServerObjectAccess(IServerObjectAccess Access)
		{
			this.Access = Access;
		}

		/// <summary>
		/// Delegates to the current Access, so SetAccess must have supplied a target, either here
		/// or in the constructor.
		/// </summary>
		public ServerObjectType GetServerObject<ServerObjectType>(System.Reflection.MethodInfo FactoryMethod, ParamContainer CallArgs) where ServerObjectType : System.MarshalByRefObject, IServerObject
		{
			return Access.GetServerObject<ServerObjectType>(FactoryMethod, CallArgs);
		}
		public void SetAccess(IServerObjectAccess iServerPluginAccess)
		{
			Access = iServerPluginAccess;
		}
	}
}
