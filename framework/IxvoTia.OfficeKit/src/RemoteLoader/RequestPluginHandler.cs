/*
 * Handler that builds a plugin from a creation id and constructor parameters and returns its
 * remoting ObjRef.
 */
using System.Runtime.Remoting;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	public delegate ObjRef RequestPluginHandler(string PluginCreationId, ParamContainer CtorParams);
}
