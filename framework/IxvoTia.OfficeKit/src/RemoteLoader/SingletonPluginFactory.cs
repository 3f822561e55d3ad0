/*
 * Caches one MarshalByRefObject per plugin type and constructor argument set. GetInstance creates
 * and stores an instance on first request. Later requests pass through ensureAlive, which drops an
 * expired or disposed instance and builds a new one. RemoveReferencesTo evicts a plugin from the
 * cache.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Lifetime;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	internal sealed class SingletonPluginFactory
	{
		private SingletonPluginFactory() { }
		/// <summary>
		/// Keyed by type plus constructor arguments, so the same type with different arguments gets
		/// separate instances.
		/// </summary>
		static Dictionary<SingletonKey, MarshalByRefObject> Instances = new Dictionary<SingletonKey, MarshalByRefObject>();

		internal static SingletonType GetInstance<SingletonType>(Type PluginType, object[] CtorParams) where SingletonType : class
		{
			return GetInstance(PluginType, CtorParams) as SingletonType;
		}
		internal static MarshalByRefObject GetInstance(Type PluginType, object[] CtorParams)
		{
			if (Instances == null)
				Instances = new Dictionary<SingletonKey, MarshalByRefObject>();
			MarshalByRefObject instance;

			var key = new SingletonKey(PluginType, CtorParams);
			lock (Instances)
			{
				if (!Instances.ContainsKey(key))
				{
					// A created object that is not a MarshalByRefObject yields null and is not
					// cached.
					instance = Activator.CreateInstance(PluginType, CtorParams) as MarshalByRefObject;
					if (instance == null)
						return null;
					Instances.Add(key, instance);
					return instance;
				}
				instance = ensureAlive(key);
			}
			return instance;
		}

		/// <summary>
		/// Keeps an entry with no lease or an unexpired lease, unless it reports IsDisposed;
		/// otherwise, or on any exception, the entry is removed and GetInstance recreates it.
		/// Monitor locks are reentrant, so the nested locks do not deadlock.
		/// </summary>
		private static MarshalByRefObject ensureAlive(SingletonKey Key)
		{
			lock (Instances)
			{
				var instance = Instances[Key];
				try
				{
					ILease lease = ((ILease)instance.GetLifetimeService());
					bool valid = false;
					if (lease == null)
						valid = true;
					else if (lease.CurrentState != LeaseState.Expired)
						valid = true;
					if (valid)
					{
						if (instance is IDisposedState)
						{
							if (!((IDisposedState)instance).IsDisposed)
								return instance;
						}
						else
							return instance;
					}
				}
				catch (Exception) { }
				Instances.Remove(Key);
			}
			return GetInstance(Key.SingletonType, Key.CreationParameters);
		}

		private sealed class SingletonKey : ArrayKey
		{

			/// <summary>
			/// For (P, [a, b]) Keys becomes [P, a, b]; CreationParameters returns a fresh [a, b].
			/// CreationParameters must not be null.
			/// </summary>
			public SingletonKey(Type SingletonType, object[] CreationParameters)
			{
				Keys = new object[CreationParameters.Length + 1];
				Keys[0] = SingletonType;
				CreationParameters.CopyTo(Keys, 1);
			}

			public Type SingletonType
			{
				get
				{ return (Type)this.Keys[0]; }
			}
			public object[] CreationParameters
			{
				get
				{
					int l = this.Keys.Length - 1;
					var o = new object[l];
					Array.Copy(Keys, 1, o, 0, l);
					return o;
				}
			}
		}

		internal static void RemoveReferencesTo(IPlugin item)
		{
			if (Instances == null)
				return;
			// Compares by reference and removes every key mapping to item.
			lock (Instances)
				foreach (var i in Instances.Where(i => i.Value == item).Select(i => i.Key).ToArray())
					Instances.Remove(i);
		}
	}
}
