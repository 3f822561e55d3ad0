using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Helpers;
using IxvoTia.OfficeKit.Security;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Threading.Tasks;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	[Serializable]
    public sealed partial class AssemblyInfo : ISerializable, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
		internal static Dictionary<string, CreationInfo> CreationInfoByPluginCreationId = new Dictionary<string, CreationInfo>();
		internal static AssemblyCacheDictionary LoadedAssemblies = new AssemblyCacheDictionary();
		internal static AssemblyCacheDictionary AssemblyShortName = new AssemblyCacheDictionary();
		private string _AssemblyName;
		private List<PluginHostInfo> _PluginInfo;
		private const int HasAssemblyName = 1;
		private const int HasPluginInfo = 2;

		[IxvoTia.OfficeKit.Security.FrameworkSecurityHelper.KnownStrongNamePermission(SecurityAction.LinkDemand)]
		public static Assembly LoadAssembly(string Path)
		{
			return CacheAssembly(Assembly.LoadFrom(Path));
		}



		internal static void InfosOnDemand(Assembly Assembly)
		{
			CacheAssembly(Assembly);
			if (CreationInfoByPluginCreationId == null)
				CreationInfoByPluginCreationId = new Dictionary<string, CreationInfo>();
			foreach (var t in Assembly.GetExportedTypes().AsParallel().Select(t => new { t, infos = Attribute.GetCustomAttributes(t, typeof(PluginAttribute)).Select(att => new { cid = ((PluginAttribute)att).GetCreationId(), ci = new CreationInfo(t, Attribute.IsDefined(t, typeof(KitSingletonServiceAttribute))) }).ToArray() }))
				foreach (var i in t.infos)
					CreationInfoByPluginCreationId.Add(i.cid, i.ci);
		}

		static AssemblyInfo()
		{
			CacheAssembly(typeof(AssemblyInfo).Assembly);
		}

		internal static Assembly LoadUsingCache(AssemblyName AssName, Func<Assembly> LoadAssembly)
		{
			Assembly Assembly;
			CachedAssemblyStorage CAS = null;
			lock (AssemblyShortName)
			{
				if (!AssemblyShortName.TryGetAssembyWithCheck(AssName.Name, out Assembly))
				{
					CAS = new CachedAssemblyStorage(AssName, LoadAssembly);
					AssemblyShortName[AssName.Name] = CAS;
					LoadedAssemblies[AssName.FullName] = CAS;
				}
			}
			if (CAS != null)
				return CAS.Assembly;
			return Assembly;
		}

		internal static Assembly CacheAssembly(Assembly a)
		{
			AssemblyName an = a.GetName();
			CachedAssemblyStorage casTmp;
			lock (AssemblyShortName)
			{
				if (!AssemblyShortName.TryGetValue(an.Name, out casTmp))
				{
					var refAssemblies = a.GetReferencedAssemblies();
					//prüfe auf unzulässige Versionen
					foreach (AssemblyName refan in refAssemblies)
					{
						Assembly aLoaded;
						CachedAssemblyStorage casRef;
						if (AssemblyShortName.TryGetAssembyWithCheck(refan.Name, out aLoaded, out casRef) && !string.Equals(aLoaded.FullName, refan.FullName) && !refan.FullName.Equals(casRef.Name.FullName))//ungleich der geladenen?
						{
							
							AssemblyName anLoaded = aLoaded.GetName();
							if (!(anLoaded.Version > refan.Version) || !(anLoaded.Name == refan.Name) || !CryptingHelpers.ByteArraysEqual(anLoaded.GetPublicKeyToken(), refan.GetPublicKeyToken()))//die geladene ist keine höhere Version derselben Assembly mit gleichem PublicKeyToken
							{
								//Fehlermeldung, dass eine unzulässige Version referenziert wird.
								throw new InvalidProgramException(an.FullName + " soll dem Programm hinzugefügt werden. Diese Assembly referenziert jedoch die Assembly " + refan.FullName + " statt der zulässigen Assembly " + aLoaded.FullName + ". Vermutlich befindet sich die unzulässige Assembly Version im Assembly Cache ihres Rechners.");
							}
						}
					}
					//Versuche, die referenzierten Assemblies zu laden.
					foreach (AssemblyName refan in refAssemblies)
					{
						
						CachedAssemblyStorage casRef;
						if (!AssemblyShortName.TryGetValue(refan.Name, out casRef))
						{
							try
							{
								casRef = new CachedAssemblyStorage(refan, () => { try { return Assembly.Load(refan); } catch (Exception ex) { ex.Data["ReferencedFrom"] = an.FullName; ex.Data["Location"] = a.Location; throw; } });
								AssemblyShortName[refan.Name] = casRef;
								LoadedAssemblies[refan.FullName] = casRef;
							}
							catch (Exception)
							{ continue; }
						}
					}
					var cas = new CachedAssemblyStorage(a);
					AssemblyShortName[an.Name] = cas;
					LoadedAssemblies[an.FullName] = cas;
					return a;
				}
			}
			return casTmp.Assembly;
		}

		internal static Assembly CachedAssembly(string AssemblyName)
		{
			CachedAssemblyStorage cas;
			Assembly Assembly;
			lock (AssemblyShortName)
			if (!LoadedAssemblies.TryGetAssembyWithCheck(AssemblyName, out Assembly, out cas))
			{
				string mainPart = AssemblyName.Split(',')[0];
				if (mainPart.StartsWith("OfficeKit."))
				{
					mainPart = "OF" + mainPart.Substring("OfficeKit".Length);
				}
				else if (mainPart.StartsWith("Wo5."))
				{
					mainPart = "OF" + mainPart.Substring("Wo5".Length);
				}
				if (!AssemblyShortName.TryGetAssembyWithCheck(mainPart, out Assembly, out cas))
					return null;
				LoadedAssemblies[AssemblyName] = cas;
			}
			return Assembly;
		}

		public static Assembly CacheCallingAssembly()
		{
			var calling = Assembly.GetCallingAssembly();
			AssemblyName an;
			if (FrameworkSecurityHelper.IsSaveAssembly(calling, out an))
				return CacheAssembly(calling);
            else
                return CachedAssembly(calling.FullName);
		}


		public AssemblyInfo() { }
		internal AssemblyInfo(Assembly Assembly, bool onlyInfo)
		{
			bool scan = !onlyInfo;
			if (!onlyInfo && CachedAssembly(Assembly.FullName) != null)
				onlyInfo = true;
			_AssemblyName = Assembly.FullName;
			if (Assembly.GetCustomAttributes<KitPluginAssemblyAttribute>().FirstOrDefault() != null)
			{
				try
				{
					Type[] types;
					using(new AssemblyLoadResolveWatcher("WatchAssemblyInfo.info"))
					if (AssemblyLoadResolveWatcher.NeedsResolver)
					{
						using (new ResolveAllAssemblies(AppDomain.CurrentDomain.BaseDirectory))
						{
							types = Assembly.GetExportedTypes();
						}
					}
					else
						types = Assembly.GetExportedTypes();
					_PluginInfo = new List<PluginHostInfo>();
					var allowsRemoteServer = Attribute.IsDefined(Assembly, typeof(RemoteServerOptionalAttribute));
					foreach (var extra in types.Select((t, i) => new { t, i }).Where(ti => Attribute.IsDefined(ti.t, typeof(PluginAttribute))).AsParallel().Select(ti =>
						{
							var temp = PluginHostInfo.CreatePluginShortInfos(ti.t, Assembly, ti.i, allowsRemoteServer);
							return new { ti, temp, extras = onlyInfo ? null : temp.Select(PHI => new { cid = PHI.InitInfo.PluginCreationId, ci = new CreationInfo(ti.t, Attribute.IsDefined(ti.t, typeof(KitSingletonServiceAttribute))) }) };
						}).ToArray())
					{
						if (extra.extras != null)
							foreach (var i in extra.extras)
								CreationInfoByPluginCreationId.Add(i.cid, i.ci);
						_PluginInfo.AddRange(extra.temp);
					}
				}
				catch (Exception)
				{
					// Only the scan of a plugin file (Load) passes the error on, so the file is reported as not
					// available; the listing of the loaded assemblies (onlyInfo) keeps it without plugins.
					if (scan) throw;
				}
			}
			if (!onlyInfo && PluginInfo != null && PluginInfo.Count > 0)
				CacheAssembly(Assembly);
		}
		internal AssemblyInfo(Assembly Assembly) : this(Assembly, false) { }

		public string AssemblyName { get { return _AssemblyName; } }
		public List<PluginHostInfo> PluginInfo { get { return _PluginInfo; } }

		internal class AssemblyCacheDictionary : Dictionary<string, CachedAssemblyStorage>
		{
			public bool TryGetAssembyWithCheck(string key, out Assembly a, out CachedAssemblyStorage storage)
			{
				if (this.TryGetValue(key, out storage))
				{
					a = storage.Assembly;
					if (a == null)
						return false;
					return true;
				}
				a = null;
				return false;
			}

			public bool TryGetAssembyWithCheck(string key, out Assembly a)
			{
				CachedAssemblyStorage s;
				return TryGetAssembyWithCheck(key, out a, out s);
			}
		}


		private AssemblyInfo(SerializationInfo info, StreamingContext context)
		{
			using (var reader = new SerializationReader((byte[])info.GetValue("_", typeof(byte[]))))
				DeserializeOwnedData(reader, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			using(var writer=new SerializationWriter())
			{
				SerializeOwnedData(writer, context);
				info.AddValue("_", writer.ToArray());
			}
		}

		internal class CachedAssemblyStorage
		{
			volatile Assembly _assembly;
			volatile Task<Assembly> t;
			public AssemblyName Name { get; private set; }

			public CachedAssemblyStorage(AssemblyName name, Func<Assembly> GetAssemblyTask)
			{
				Name = name;
				t = Task.Run(GetAssemblyTask);
			}

			public CachedAssemblyStorage(Assembly a)
			{
				_assembly = a;
				t = null;
				Name = a.GetName();
			}

			public Assembly Assembly
			{
				get
				{
					Assembly a = _assembly;
					Task<Assembly> ta = t;
					if (a == null && ta != null)
					{
						lock (this)
						{
							if (_assembly == null && t != null)
							{
								try
								{
									ta.Wait();
									_assembly = ta.Result;
								}
								catch { _assembly = null; }
								t = null;
							}
						}
					}
					return _assembly;
				}
			}
		}

        private BitVector32 GetSerializationContext()
        {
            BitVector32 sc = new BitVector32();
            sc[HasAssemblyName] = !string.IsNullOrEmpty(_AssemblyName);
            sc[HasPluginInfo] = _PluginInfo!=null && _PluginInfo.Count > 0;
            return sc;
        }

        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            var sc = GetSerializationContext();
            writer.WriteOptimized(sc);
            if(sc[HasAssemblyName])
                writer.WriteOptimized(_AssemblyName);
            if(sc[HasPluginInfo])
                writer.Write(_PluginInfo);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            var sc = reader.ReadOptimizedBitVector32();
            if (sc[HasAssemblyName])
                _AssemblyName = reader.ReadOptimizedString();
            if (sc[HasPluginInfo])
                _PluginInfo = reader.ReadList<PluginHostInfo>();
        }

        #region ISerializationDataNesting Members
        // Alle Daten gehen über SerializeOwnedData; es gibt keine internen oder geschachtelten Datensätze.
        public IEnumerable<Memento.Memento.Accessor> GetInternalData()
        {
            yield break;
        }
        public IEnumerable<NestedDataGetter> GetNestedData()
        {
            yield break;
        }
        #endregion
    }
}
