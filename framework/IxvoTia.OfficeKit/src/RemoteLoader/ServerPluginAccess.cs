/*
 * Hosts and reaches plugin loaders over .NET Remoting TCP channels. TryCreateServer runs
 * CreateServer inside a target AppDomain. There it stores that domain's loader, opens a TCP
 * channel on the configured port and publishes ServerPluginAccess as a singleton well-known
 * service named by the host key. Clients call GetRemoteLoader(Name, Uri), which registers one
 * client channel per AppDomain and asks that remote singleton for its stored loader.
 * ReadClientServerConfiguration loads client URLs and server access entries once from a
 * server.info file.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	[KitSingletonService]
	public class ServerPluginAccess : KITMarshalByRefObject, IServerPluginAccess
	{
		internal const string TransportHeader = "OfficeKit";

		/// <summary>
		/// Section name used to locate the application data folder holding server.info; set it
		/// before ReadClientServerConfiguration runs.
		/// </summary>
		public static string PrgSectionBase { get; set; }

		public static IRemoteLoader GetRemoteLoader(string Name, string Uri)
		{
			EnsureChannel();
			Uri = Uri + Name;
			return ((IServerPluginAccess)Activator.GetObject(typeof(IServerPluginAccess), Uri)).GetRemoteLoader();
		}

		internal static bool IsRegisteredClient { get; private set; }
		/// <summary>
		/// Stays null until ReadClientServerConfiguration first runs, and that null check makes the
		/// file read happen only once.
		/// </summary>
		internal static Dictionary<string, string> ConfiguredRemoteUrls;
		internal static Dictionary<string, string> AllowedAccess = new Dictionary<string, string>();
		internal static void EnsureChannel()
		{
			if (!IsRegisteredClient)
			{
				Tracker.EnsureRegistration();
				RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
				// Port 0 lets the system pick a free local port, since this channel only makes
				// outgoing calls; the static flag keeps a second registration from failing on the
				// same channel name.
				ChannelServices.RegisterChannel(GetChannel("tcp", 0), true);
				IsRegisteredClient = true;
			}
		}

		public IRemoteLoader GetRemoteLoader()
		{
			// Only set in an AppDomain where CreateServer ran; the back-reference is filled in
			// only for the concrete RemoteLoader type.
			IRemoteLoader rm = AppDomainRemoteLoader;
			if (rm.ServerPluginAccess == null)
			{
				if(rm is RemoteLoader)
					((RemoteLoader)rm).ServerPluginAccess = this;
			}
			return rm;
		}

		public ServerObjectType GetServerObject<ServerObjectType>(MethodInfo FactoryMethod, ParamContainer CallArgs)
			where ServerObjectType : MarshalByRefObject, IServerObject
		{
			// Only static methods marked ServerObjectFactory whose return type is exactly
			// ServerObjectType may be invoked; anything else throws ArgumentException.
			if (FactoryMethod.ReturnParameter != null
			&& FactoryMethod.IsStatic
			&& FactoryMethod.ReturnParameter.ParameterType == typeof(ServerObjectType)
			&& Attribute.IsDefined(FactoryMethod, typeof(Plugin.ServerObjectFactoryAttribute)))
				return (ServerObjectType)FactoryMethod.Invoke(null, (object[])CallArgs);
			else
				throw new ArgumentException("Not a valid ServerObject FactoryMethod");
		}

		public static void SetDbServerAccess(ServerObjectAccess Access)
		{
		}

		private static IRemoteLoader AppDomainRemoteLoader;

		private static void CreateServer(string Name, string UriInfo, IRemoteLoader RemoteLoader)
		{
			AppDomainRemoteLoader = RemoteLoader;

			// UriInfo has the form "tcp:9000": part 0 picks the channel type and part 1 the port.
			var tmp = UriInfo.Split(':');
			int port = int.Parse(tmp[1].Trim());
			ChannelServices.RegisterChannel(GetChannel(tmp[0], port), true);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServerPluginAccess), Name, WellKnownObjectMode.Singleton);
			RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
		}

		/// <summary>
		/// Serializable so DoCallBack can carry this object into the target AppDomain, where Create
		/// then sets that domain's statics.
		/// </summary>
		[Serializable]
		public sealed class ServerCreator
		{
			PluginHostInfo PHI;
			IRemoteLoader RemoteLoader;
			public ServerCreator(PluginHostInfo PHI, IRemoteLoader RemoteLoader)
			{
				this.PHI = PHI;
				this.RemoteLoader = RemoteLoader;
			}
			public void Create()
			{
				ServerPluginAccess.CreateServer(PHI.key, PHI.ServerUriInfo, RemoteLoader);
			}
		}

		public static void TryCreateServer(PluginHostInfo PHI, AppDomain ApplicationDomain, IRemoteLoader RemoteLoader)
		{
			ServerCreator created = new ServerCreator(PHI, RemoteLoader);
			ApplicationDomain.DoCallBack(created.Create);
		}

		private static IChannel GetChannel(string type, int port)
		{
			if (type.Trim().ToLower() == "tcp")
			{
				// Outgoing messages pass the security sink and then the binary formatter; incoming
				// ones pass the binary formatter and then the security sink.
				IClientChannelSinkProvider chc = new SecurityClientChannelSinkProvider();
				IServerChannelSinkProvider chs = new BinaryServerFormatterSinkProvider() { TypeFilterLevel = TypeFilterLevel.Full };
				chc.Next = new BinaryClientFormatterSinkProvider();
			    chs.Next = new SecurityServerChannelSinkProvider();

				IDictionary cnl = new Hashtable
				{
					{ "port", port },
					{ "name", "tcp" + AppDomain.CurrentDomain.Id.ToString() },
					{ "secure", false }
				};
				return new TcpChannel((IDictionary)cnl, chc, chs);
			}
			else
				throw new NotImplementedException("bisher nur ServerChannel Tcp implementiert!");
		}

		internal static object SyncRoot = new object();
		/// <summary>
		/// Entries are "kind;key;value". "client" lines use Add, so a repeated key throws, while
		/// "server" lines overwrite. A line with fewer than three fields throws, and
		/// ConfiguredRemoteUrls is already non-null by then, so later calls return early.
		/// </summary>
		internal static void ReadClientServerConfiguration()
		{
			lock (SyncRoot)
			{
				if (ConfiguredRemoteUrls != null)
					return;
				ConfiguredRemoteUrls = new Dictionary<string, string>();
				var fn = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(PrgSectionBase), "server.info");
				if (!File.Exists(fn))
					return;
				foreach (string l in File.ReadAllLines(fn))
				{
					if (!string.IsNullOrEmpty(l))
					{
						// Lines starting with '#' are comments.
						if (l[0] != '#')
						{
							var spl = l.Split(';');
							switch (spl[0].Trim().ToLower())
							{
								case "client":
									ConfiguredRemoteUrls.Add(spl[1].Trim(), spl[2].Trim());
									break;

								case "server":
									AllowedAccess[spl[1].Trim()] = spl[2].Trim();
									break;
							}
						}
					}
				}
			}
		}
	}
}
