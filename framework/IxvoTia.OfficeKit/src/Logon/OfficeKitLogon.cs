using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace IxvoTia.OfficeKit.Logon
{
    /// <summary>
    /// Die Anmeldung am Framework (Startup: SplashScreenBase.Logon): Benutzer wählen, Kennwort
    /// prüfen, Computerprofil und Mandant wählen und den Principal setzen. Die Auswahl und die
    /// Kennworteingabe zeigt der Splash in seinen Feldern (NameAndIdDialog, PasswordDialog).
    /// </summary>
    internal static class OfficeKitLogon
    {
        static UserManagement CurrentUserManagement;

        /// <summary>
        /// Meldet einen Benutzer an. Läuft auf dem Oberflächen-Thread des Splash. Liefert false,
        /// wenn die Anmeldung abgebrochen wurde oder fehlschlug; dann ist kein Principal gesetzt.
        /// </summary>
        internal static bool Authenticate(SplashScreenBase Owner)
        {
            UserManagement um = new UserManagement();
            CurrentUserManagement = um;
            try
            {
                return um.Logon(Users => DoLogon(Owner, um, Users));
            }
            catch (LogonAbortException)
            {
                Trace.TraceInformation("Anmeldung abgebrochen.");
                return false;
            }
            catch (UserManagement.LogonFailedException)
            {
                Trace.TraceWarning("Anmeldung fehlgeschlagen.");
                return false;
            }
        }

        private static bool DoLogon(SplashScreenBase Owner, UserManagement um, List<UserManagement.NickName> Users)
        {
            if (Users == null || Users.Count == 0)
                return false;

            ISelectNameAndIDControl select = Owner.NameAndIdDialog;

            // Benutzer: der zuletzt angemeldete ist vorgewählt; Abbruch beendet die Anmeldung.
            select.SetSelectionString(Properties.Settings.Default.LastLoginNickName);
            UserManagement.NickName user = Users[select.ShowSelectIndexDialog("Benutzer", Users, false)];
            select.ClearSelectionString();

            // Kennwort: höchstens so oft, wie die Benutzerverwaltung es zuläßt.
            int tries = 0;
            do
            {
                tries++;
                string password = Owner.PasswordDialog.ShowDialog(user.Name, tries);
                if (um.ValidateUser(user.ID, password))
                    break;
            } while (um.PasswordTryAllowed());

            // Computerprofil (bei nur einem ohne Rückfrage).
            select.SetSelectionString(Properties.Settings.Default.LastLoginComputerProfile);
            UserManagement.ComputerProfile profile = null;
            bool profileSelected = um.SelectComputerProfile(Profiles =>
                profile = select.ShowSelectObjectDialog("Computerprofil", Profiles));
            select.ClearSelectionString();
            if (!profileSelected)
                return false;

            // Mandant (Datenbank).
            bool? dbSelected = um.SelectDb((DataBases, NoLicenseCount, DisabledCount, LastDisabledDate) =>
                select.ShowSelectObjectDialog("Mandant", DataBases));
            if (dbSelected != true)
                return false;

            if (!um.SetPrincipal())
                return false;

            Properties.Settings.Default.LastLoginNickName = user.Name;
            if (profile != null)
                Properties.Settings.Default.LastLoginComputerProfile = profile.Name;
            Properties.Settings.Default.Save();
            return true;
        }

        /// <summary>
        /// Meldet ab: die Benutzerverwaltung gibt ihre Sitzung frei.
        /// </summary>
        internal static void Logout()
        {
            UserManagement um = CurrentUserManagement;
            CurrentUserManagement = null;
            if (um != null)
                um.Logout();
        }
    }
}
