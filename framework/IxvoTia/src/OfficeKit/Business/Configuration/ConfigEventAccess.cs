/*
 * Holds a serializable description of an event: the event-args type and sender are kept as
 * strings, together with a category, a name and a parent property. The live IEventAccess members
 * EventArgs, EventArgsType and sender return null, and Trigger accepts subscribers but ignores
 * them.
 */
using System;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Configuration
{
	[Serializable]
	public sealed class ConfigEventAccess : IConfigEventAccess
	{
		#region IEventAccess Member

		EventArgs IEventAccess.EventArgs
		{
			// The live value is always null; the string EventArgsType below holds the type name
			// instead.
			get { return null; }
		}

		Type IEventAccess.EventArgsType
		{
			get { return null; }
		}

		private string _EventArgsType;
		public string EventArgsType
		{
			get
			{
				return _EventArgsType;
			}
			set
			{
				_EventArgsType = value;
			}
		}

		private EventAccessCategory _EventCategory;
		public EventAccessCategory EventCategory
		{
			get
			{
				return _EventCategory;
			}
			set
			{
				_EventCategory = value;
			}
		}

		object IEventAccess.sender
		{
			get { return null; }
		}

		private string _sender;
		public string sender
		{
			get
			{
				return _sender;
			}
			set
			{
				_sender = value;
			}
		}

		#endregion

		#region IAccess Member

		private IPropertyAccess _ParentPropertyAccess;
		public IPropertyAccess ParentPropertyAccess
		{
			get
			{
				return _ParentPropertyAccess;
			}
			set
			{
				_ParentPropertyAccess = value;
			}
		}

		/// <summary>
		/// Returns an empty string when no parent property is set, so callers never receive null
		/// here.
		/// </summary>
		public string ParentPropertyAccessName
		{
			get 
			{
				if (ParentPropertyAccess != null)
				{
					return ParentPropertyAccess.Name; ;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		private string _Name;
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

		#endregion


		~ConfigEventAccess()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the disposing path does any work, and the finalizer path does nothing. The parent
		/// property access is disposed along with this object.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ParentPropertyAccess != null)
				{
					_ParentPropertyAccess.Dispose();
					_ParentPropertyAccess = null;
				}
				_Name = null;
				_sender = null;
			}
		}

		/// <summary>
		/// Handlers are accepted and discarded, so this object never raises Trigger.
		/// </summary>
		event TaskTriggeringEventHandler IEventAccess.Trigger
		{
			add { }
			remove { }
		}
	}
}
