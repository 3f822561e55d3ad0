/*
 * Lets a print service report its provider information as KitPrintServiceInfos.
 */
namespace IxvoTia.OfficeKit.Printing
{
	public interface IPrintServiceInfos
	{
		KitPrintServiceInfos PrintServiceProvider { get; }
	}
}
