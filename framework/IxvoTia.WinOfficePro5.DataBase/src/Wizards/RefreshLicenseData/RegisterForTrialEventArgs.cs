/*
 * Event data for trial registration that adds Vorname, Nachname, Firma and Email to the Name and
 * Passwort handed to CredentialsEventArgs. Each value is set once in the constructor and has a
 * private setter.
 */
namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData {
    class RegisterForTrialEventArgs : CredentialsEventArgs {
        public RegisterForTrialEventArgs(string Name, string Passwort,
            string Vorname, string Nachname, string Firma, string Email)
            : base(Name, Passwort) {
            this.Vorname = Vorname;
            this.Nachname = Nachname;
            this.Firma = Firma;
            this.Email = Email;
        }
        public string Vorname { get; private set; }
        public string Nachname { get; private set; }
        public string Firma { get; private set; }
        public string Email { get; private set; }
    }
}
