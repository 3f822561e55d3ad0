/*
 * Declares a single FatalErrorDispose call, a disposal entry separate from IDisposable.
 */
namespace IxvoTia.OfficeKit.RemoteLoader
{
	public interface IFatalErrorDispose
	{
		void FatalErrorDispose();
	}
}
