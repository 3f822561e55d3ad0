namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Kennzeichnet ein Objekt, das auf dem Server lebt und über eine Fabrikmethode mit
    /// [ServerObjectFactory] erzeugt wird (IServerObjectAccess.GetServerObject).
    /// </summary>
    public interface IServerObject
    {
    }
}
