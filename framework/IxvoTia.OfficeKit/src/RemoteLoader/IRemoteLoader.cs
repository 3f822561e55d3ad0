/*
 * Declares the remote side of plugin loading. It loads assemblies and reports their infos, and
 * returns plugins as remoting ObjRefs, either from creation parameters or through the
 * PluginCreationRequested event. It also counts and unloads remoted plugins, tracks when its
 * domain went unused, can block new connections and runs cross-domain callbacks.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Contexts;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	public interface IRemoteLoader
	{
		AssemblyInfo Load(string AssemblyPath);
		ObjRef GetPlugin(CreationParams CreationInfo);
		event RequestPluginHandler PluginCreationRequested;
		AssemblyInfo[] GetAssemblyInfos();
		int GetNumOfRemotedPlugins();
		bool TryUnloadRemotedPlugins();
		bool DomainUnusedSince(DateTime TimeStamp);
		DateTime GetLastTimeUnusedTime();
		FrameworksGlobalObjects ObjectBag { get; set; }
		void BlockAllNewConnections(bool block);
		void CallExecute(CrossAppDomainDelegate Callback);
		IServerPluginAccess ServerPluginAccess { get; }
	}
}
