/*
 * Gives GUI access parameters by event name and by property name through two separate indexer
 * providers.
 */
namespace IxvoTia.OfficeKit.Business
{
	public interface IGUIAccessorProvider
	{
		IGUIEventAccessProvider Events { get; }
		IGUIPropertyAccessProvider Properties { get; }
	}
	public interface IGUIEventAccessProvider
	{
		GUIAccessParams this[string EventName] { get; }
	}
	public interface IGUIPropertyAccessProvider
	{
		GUIAccessParams this[string PropertyName] { get; }
	}
}
