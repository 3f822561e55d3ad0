/*
 * Read-only lookup of MenuAccess entries by position or by menu name, with their count.
 */
namespace IxvoTia.Wo5.GUITools
{
	public interface IMenuAccesses
	{
		KitContextMenuProviderBase.MenuAccess this[int MenuIndex]
		{
			get;
		}
		KitContextMenuProviderBase.MenuAccess this[string MenuName]
		{
			get;
		}
		int Count
		{
			get;
		}
	}
}
