using System;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Der gewählte Mandant hat keine Lizenz: die Anmeldung wird verlassen, damit die
    /// Mandantenverwaltung geöffnet werden kann.
    /// </summary>
    internal sealed class NeedMandantLicenseAbort : Exception
    {
        public NeedMandantLicenseAbort()
            : base("Dem Mandanten ist keine Lizenz zugeordnet.")
        {
        }
    }
}
