using System;

namespace IxvoTia.OfficeKit.Memento
{
	/// <summary>
	/// Basisklasse für alle Mementos, die für die Erzeugung von neuen <see cref="global::IxvoTia.OfficeKit.Memento.IMementoOwner"/>-instanzen<br/>
	/// verwendet werden.
	/// </summary>
	[Serializable]
	public abstract class MementoInstanceFactory : Memento, IMementoInstanceFactory
	{
		public object CreateInstance()
		{
			try
			{
				IMementoOwner inst = (IMementoOwner)Activator.CreateInstance(MementoOwnerType);
				inst.SetState(this);
				return inst;
			}
			catch (Exception) { return null; }
		}

	}
}
