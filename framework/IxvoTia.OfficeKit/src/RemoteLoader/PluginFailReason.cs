/*
 * Lists reasons why a plugin cannot be created. None comes last, so the zero default value is
 * AssemblyMissing.
 */
namespace IxvoTia.OfficeKit.RemoteLoader
{
	public enum PluginFailReason
	{
		AssemblyMissing,
		PluginNotFoundInAssembly,
		RequestedCtorTypeNotFound,
		SingletonCreationError,
		BaseTypeNotRemotable,
		SecurityRestrictsCreation,
		None
	}
}
