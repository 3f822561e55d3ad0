/*
 * Answers a setup dialog callback can give: none, abort, print or preview.
 */
namespace IxvoTia.OfficeKit.Printing
{
	public enum PrintSetupCallbackRequest
	{
		None = 0,
		Abort = 1,
		Print = 2,
		Preview = 3,
	}
}
