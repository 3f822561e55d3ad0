/*
 * Lets an editing control be told to detach through a single call.
 */
namespace IxvoTia.Wo5.GUITools
{
	public interface IEditingControlDetaching
	{
		void Detach();
	}
}
