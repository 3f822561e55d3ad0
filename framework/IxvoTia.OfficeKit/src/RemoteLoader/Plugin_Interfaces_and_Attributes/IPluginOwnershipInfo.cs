/*
 * Describes a plugin's chain of owners. It compares two chains for shared owners and distance, and
 * returns a new info with one more owner appended.
 */
namespace IxvoTia.OfficeKit.RemoteLoader.Plugin_Interfaces_and_Attributes
{
	public interface IPluginOwnershipInfo
	{
		IPluginOwner[] OwnerChain { get; }

		IPluginOwner[] CommonOwners(IPluginOwnershipInfo OwnershipInfo);
		int OwnershipDistance(IPluginOwnershipInfo OwnershipInfo);

		IPluginOwnershipInfo CreateWithAppendedOwner(IPluginOwner Owner);
	}
}
