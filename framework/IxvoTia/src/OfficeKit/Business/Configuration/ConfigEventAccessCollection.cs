/*
 * Builds a serializable ConfigEventAccess copy of each event in a source collection. A live
 * event's parent property is not copied directly: it is recorded in NeedResolvingList, keyed by
 * the live property access. ConfigPropertyAccessCollection later translates each property and
 * calls TryResolveParentPropertyAccess to patch the copies, then ends with a (null, null) call
 * that throws if any entry is still unresolved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Configuration
{
	[Serializable]
	public sealed class ConfigEventAccessCollection : IEventAccessCollection
	{
		/// <summary>
		/// Null whenever nothing awaits resolution; it is created on demand and reset to null once
		/// emptied.
		/// </summary>
		private Dictionary<IPropertyAccess, List<ConfigEventAccess>> NeedResolvingList;

		public ConfigEventAccessCollection(IEventAccessCollection Source)
		{
			foreach (IEventAccess tempAccess in Source)
			{
				ConfigEventAccess newAccess = new ConfigEventAccess();
				newAccess.EventCategory = tempAccess.EventCategory;
				newAccess.Name = tempAccess.Name;
				// Config entries already hold strings and a config parent, so their values are
				// copied as they are.
				if (tempAccess is IConfigEventAccess)
				{
					IConfigEventAccess CEA = (IConfigEventAccess)tempAccess;
					newAccess.EventArgsType = CEA.EventArgsType;
					newAccess.ParentPropertyAccess = CEA.ParentPropertyAccess;
					newAccess.sender = CEA.sender;
				}
				else
				{
					// For a live event, type names become assembly-qualified strings and the
					// parent is left unset until it is resolved.
					newAccess.EventArgsType = tempAccess.EventArgsType.AssemblyQualifiedName;
					if (tempAccess.ParentPropertyAccess != null)
					{
						NeedResolving(tempAccess.ParentPropertyAccess, newAccess);
					}
					// A null sender becomes an empty string; otherwise only the sender's runtime
					// type name is kept.
					newAccess.sender = (tempAccess.sender == null) ? string.Empty : tempAccess.sender.GetType().AssemblyQualifiedName;
				}
				this.Add(newAccess);
			}
		}

		/// <summary>
		/// Events are grouped by parent property, so one translated property updates all the events
		/// that refer to it.
		/// </summary>
		private void NeedResolving(IPropertyAccess ParentProperty, ConfigEventAccess ConfigEvent)
		{
			if (NeedResolvingList == null)
			{
				NeedResolvingList = new Dictionary<IPropertyAccess, List<ConfigEventAccess>>();
			}
			List<ConfigEventAccess> ResolveEvents;
			if (!NeedResolvingList.TryGetValue(ParentProperty, out ResolveEvents))
			{
				ResolveEvents = new List<ConfigEventAccess>();
				NeedResolvingList.Add(ParentProperty, ResolveEvents);
			}
			ResolveEvents.Add(ConfigEvent);
		}

		public void TryResolveParentPropertyAccess(IPropertyAccess PA, IConfigPropertyAccess Translated_PA)
		{
			if (NeedResolvingList == null)
			{
				return;
			}
			List<ConfigEventAccess> ResolveEvents;
			// Passing both values as null is the final check. Any remaining entry means an event's
			// parent property had no translated counterpart, and the message lists each such
			// property with its events. When nothing is pending, the method has already returned
			// above.
			if (PA == null && Translated_PA == null)
			{
				System.Text.StringBuilder oops = new StringBuilder("LateBinder defined unmatching Properties and Events:" + Environment.NewLine);
				foreach (KeyValuePair<IPropertyAccess, List<ConfigEventAccess>> Property in NeedResolvingList)
				{
					oops.Append("Property: ").Append(Property.Key.Name).Append(Environment.NewLine);
					foreach (ConfigEventAccess Event in Property.Value)
					{
						oops.Append("\tEvent: ").Append(Event.Name).Append(Environment.NewLine);
					}
				}
				throw new InvalidOperationException(oops.ToString());
			}
			// The entry is removed after patching, so a second call with the same property does
			// nothing.
			if (NeedResolvingList.TryGetValue(PA, out ResolveEvents))
			{
				foreach (ConfigEventAccess ToBeResolved in ResolveEvents)
				{
					ToBeResolved.ParentPropertyAccess = Translated_PA;
				}
				NeedResolvingList.Remove(PA);
				if (NeedResolvingList.Count == 0)
				{
					NeedResolvingList = null;
				}
			}
		}
	}
}
