/*
 * Marks types that carry a settable callback returning PluginInitInfo.
 */
namespace IxvoTia.Wo5.GUITools
{
	public interface INeedOwnedSearchDefinitionExtender
	{
		GetInitInfoDelegate GetInitInfo { get; set; }
	}
}
