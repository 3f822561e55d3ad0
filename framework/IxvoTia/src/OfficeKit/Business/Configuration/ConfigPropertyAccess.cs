/*
 * Holds a serializable description of a property: its name, read and write flags, and its type as
 * an assembly-qualified name string. The typed IPropertyAccess.PropertyType always returns null,
 * and SetBusinessLogicSync ignores the lock it is given.
 */
using System;
using System.Threading;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

namespace IxvoTia.OfficeKit.Business.Configuration
{
	[Serializable]
	public sealed class ConfigPropertyAccess : IConfigPropertyAccess
	{
		#region IPropertyAccess Member

		/// <summary>
		/// Always null; consumers read the string PropertyType, which TranslateToConfigObjects
		/// fills.
		/// </summary>
		Type IPropertyAccess.PropertyType
		{
			get { return null; }
		}

		private string _PropertyType;
		public string PropertyType
		{
			get
			{
				return _PropertyType;
			}
			set
			{
				_PropertyType = value;
			}
		}

		private bool _hasReadAccess;
		public bool hasReadAccess
		{
			get
			{
				return _hasReadAccess;
			}
			set
			{
				_hasReadAccess = value;
			}
		}

		private bool _hasWriteAccess;
		public bool hasWriteAccess
		{
			get
			{
				return _hasWriteAccess;
			}
			set
			{
				_hasWriteAccess = value;
			}
		}

		#endregion

		#region IAccess Member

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

		void IPropertyAccess.SetBusinessLogicSync(ReaderWriterLock readerWriterLock)
		{
			//do nothing here
		}

		~ConfigPropertyAccess()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clears the strings only on the disposing path; the finalizer path does nothing.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (disposing)
			{
				_Name = null;
				_PropertyType = null;
			}
		}
	}
}
