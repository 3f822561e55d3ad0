using System;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Feste Angaben des Frameworks: die Adressen der Online-Dienste (Lizenz-API, Web, Shop,
    /// Warte-Seite, Validierung, Wiederherstellung), eigene Pfade für Updater und Updates und die
    /// Funktionen, die diese Programmversion unterstützt. Die Adressen lassen sich in der
    /// Konfiguration der Anwendung (appSettings, Schlüssel "OfficeKit.&lt;Name&gt;") setzen; ohne Eintrag zeigen sie auf diesen Rechner.
    /// </summary>
    public static class OfficeKitConsts
    {
        /// <summary>Funktionen, die sich je Programmversion unterscheiden.</summary>
        [Flags]
        public enum SoftwareVersionSwitches
        {
            /// <summary>Lizenzen werden online verwaltet.</summary>
            LicenseManagement = 1,
            /// <summary>Eine Lizenz-Auffrischung darf ohne Lizenz enden.</summary>
            License_RefreshCouldDeliverNull = 2,
            /// <summary>Portable Lizenzen mit sortierbaren Erweiterungsdaten.</summary>
            PortableLicense_DynamicExtensionData_DynExtData_SortSupport = 4,
        }

        /// <summary>Was diese Version kann.</summary>
        private const SoftwareVersionSwitches Supported =
            SoftwareVersionSwitches.LicenseManagement
            | SoftwareVersionSwitches.License_RefreshCouldDeliverNull
            | SoftwareVersionSwitches.PortableLicense_DynamicExtensionData_DynExtData_SortSupport;

        public static bool Supports(SoftwareVersionSwitches Switch)
        {
            return (Supported & Switch) == Switch;
        }

        /// <summary>Die Seite „Neuigkeiten“ im Hauptmenü (Nachrichten des Herstellers, online): in dieser Version nicht.</summary>
        public const bool INFO_Visible = false;

        /// <summary>Das Derivat dieses Programms (für Lizenzen und Datenbanken).</summary>
        public static string CurrentDerivat => Wo5Consts.PrgDerivat;

        public static string API_Location => Setting(nameof(API_Location), "http://localhost/api");
        public static string WWW_Location => Setting(nameof(WWW_Location), "http://localhost");
        public static string SHOP_Location => Setting(nameof(SHOP_Location), "http://localhost/shop");
        public static string WAITDIALOG_Location => Setting(nameof(WAITDIALOG_Location), "http://localhost/bitte-warten");
        public static string VALIDATOR_Location => Setting(nameof(VALIDATOR_Location), "http://localhost/validator");
        public static string VALIDATOR_auth => Setting(nameof(VALIDATOR_auth), "auth");
        public static string VALIDATOR_xml => Setting(nameof(VALIDATOR_xml), "xml");
        public static string VALIDATOR_pdf => Setting(nameof(VALIDATOR_pdf), "pdf");
        public static string VALIDATOR_embedValidate => Setting(nameof(VALIDATOR_embedValidate), "embed/validate");
        public static string VALIDATOR_embedFinalize => Setting(nameof(VALIDATOR_embedFinalize), "embed/finalize");

        /// <summary>
        /// Der E-Rechnungsdienst (Prüfung, Vorschau, Einbetten; MUSTANG) und die Umwandlung in das einheitliche XML
        /// (Eigor): Pfade mit Port hinter MUSTANG_base; ohne MUSTANG_auth keine Anmeldung.
        /// </summary>
        public static string MUSTANG_base => Setting(nameof(MUSTANG_base), "http://localhost/");
        public static string MUSTANG_api => Setting(nameof(MUSTANG_api), ":8080/mustang");
        public static string Eigor_api => Setting(nameof(Eigor_api), ":8080/eigor");
        public static string MUSTANG_auth => Setting(nameof(MUSTANG_auth), null);
        public static string MUSTANG_user => Setting(nameof(MUSTANG_user), string.Empty);
        public static string MUSTANG_pwd => Setting(nameof(MUSTANG_pwd), string.Empty);
        public static string RECOVERY_Location => Setting(nameof(RECOVERY_Location), "http://localhost/lizenz-wiederherstellen");

        /// <summary>Eigener Pfad des Updaters; leer: der Updater im Programmordner.</summary>
        public static string UPDATER_CustomPath => Setting(nameof(UPDATER_CustomPath), string.Empty);
        /// <summary>Eigener Ablageort der Updates; leer: der Update-Ordner im Datenverzeichnis.</summary>
        public static string UPDATES_CustomPath => Setting(nameof(UPDATES_CustomPath), string.Empty);

        /// <summary>
        /// Die Rechner, die der Lizenz-Assistent ansteuern darf: die der Online-Dienste und ihre
        /// Unteradressen.
        /// </summary>
        public static Regex LicenseWizardDomainFilter
        {
            get
            {
                var hosts = new[] { API_Location, WWW_Location, SHOP_Location }
                    .Select(u => Uri.TryCreate(u, UriKind.Absolute, out Uri uri) ? uri.Host.ToLower() : null)
                    .Where(h => !string.IsNullOrEmpty(h))
                    .Distinct()
                    .Select(Regex.Escape);
                return new Regex("(^|\\.)(" + string.Join("|", hosts) + ")$", RegexOptions.IgnoreCase);
            }
        }

        private static string Setting(string Name, string Default)
        {
            string value = null;
            try
            {
                value = ConfigurationManager.AppSettings["OfficeKit." + Name];
            }
            catch (ConfigurationErrorsException)
            {
            }
            return string.IsNullOrEmpty(value) ? Default : value;
        }
    }
}
