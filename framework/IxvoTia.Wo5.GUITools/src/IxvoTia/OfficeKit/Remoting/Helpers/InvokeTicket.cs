namespace IxvoTia.OfficeKit.Remoting.Helpers
{
    /// <summary>
    /// Marke für einen per BeginInvoke/ThreadPool eingereihten Aufruf. Der Aufrufer merkt sich die
    /// jeweils neueste Marke; ein eingereihter Aufruf läuft nur, wenn seine Marke noch die
    /// gemerkte ist. CleanUp entwertet eine überholte Marke.
    /// </summary>
    public sealed class InvokeTicket
    {
        /// <summary>
        /// False, sobald die Marke durch CleanUp entwertet wurde.
        /// </summary>
        public bool IsValid { get; private set; } = true;

        public void CleanUp()
        {
            IsValid = false;
        }
    }
}
