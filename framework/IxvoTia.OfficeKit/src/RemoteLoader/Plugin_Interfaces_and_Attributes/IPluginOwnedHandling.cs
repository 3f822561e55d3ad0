/*
 * Lets a plugin receive its owner's state changes as a sender and wrapped event arguments.
 */
using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.RemoteLoader.Plugin_Interfaces_and_Attributes
{
	public interface IPluginOwnedHandling
	{
		void OwnerStateChanged(KITMarshalByRefObject sender, IEventArgsWrapped e);
	}
}
