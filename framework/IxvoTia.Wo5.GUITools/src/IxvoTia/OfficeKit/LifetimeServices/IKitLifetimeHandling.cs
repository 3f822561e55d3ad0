namespace IxvoTia.OfficeKit.LifetimeServices
{
    /// <summary>
    /// Ein Objekt, dessen Lebensdauer an andere Objekte (Lifetime-Guards) gebunden werden kann.
    /// </summary>
    public interface IKitLifetimeHandling
    {
        /// <summary>
        /// Hält das Objekt am Leben, solange LifetimeGuard lebt.
        /// </summary>
        void LiveWith(object LifetimeGuard);

        /// <summary>
        /// Löst die Bindung an LifetimeGuard wieder.
        /// </summary>
        void LiveWithout(object LifetimeGuard);
    }
}
