using System;

namespace AdvancedInstallerAutoUpdate
{
    /// <summary>
    /// Values above int.MaxValue are the updater's exit codes read as unsigned, so casting a
    /// negative int exit code lands on these members.
    /// </summary>
    public enum ResultCode : uint
    {
        /// <summary>
        /// Es ist eine neuere Programmversion verfügbar.
        /// </summary>
        [UpdaterMessage("Es ist eine aktuellere Programmversion verfügbar.")]
        UpdateAvailable = 0,

        /// <summary>
        /// Die Programmversion ist aktuell.
        /// </summary>
        [UpdaterMessage("Ihre Programmversion ist aktuell.")]
        NoUpdatesAvailable = 3758096401,

        /// <summary>
        /// Der Updater ist deaktiviert.
        /// </summary>
        [UpdaterMessage("Updater ist deaktiviert.")]
        SilentCall_UpdateDisabled = 3758096409,

        /// <summary>
        /// Die nächste Updateprüfung steht noch nicht an.
        /// </summary>
        [UpdaterMessage("Nächste Updateprüfung steht noch nicht an.")]
        SilentCall_CheckIntervalNotElapsed = 3758096410,

        /// <summary>
        /// Es gibt eine neuere Programmversion, die Lizenz erlaubt sie aber nicht.
        /// </summary>
        [UpdaterMessage("Es gibt eine aktuellere Programmversion. Ihre Lizenz erlaubt die Nutzung dieser Version jedoch aktuell nicht.")]
        JustCheck_FoundButOutsideLicense = 3758096424,

        /// <summary>
        /// Der Pfad konnte nicht erweitert werden.	
        /// </summary>
        [ErrorMessage("Der Dateipfad konnte nicht erweitert werden.")]
        PATH_EXPAND_ERROR = 3758096385,

        /// <summary>
        /// Die Konfigurationsdatei konnte nicht gefunden werden.	
        /// </summary>
        [ErrorMessage("Die Konfigurationsdatei konnte nicht gefunden werden.")]
        CONFIG_FILE_NOT_FOUND = 3758096386,

        /// <summary>
        /// Die Konfigurationsdatei hat ein ungültiges Format.	
        /// </summary>
        [ErrorMessage("Die Konfigurationsdatei hat ein ungültiges Format.")]
        UNDEFINED_CONFIG_FILE_FORMAT = 3758096387,

        /// <summary>
        /// Die Konfigurationsdatei hat eine ungültige Version.	
        /// </summary>
        [ErrorMessage("Die Konfigurationsdatei hat eine ungültige Version.")]
        UNDEFINED_FILE_VERSION = 3758096388,

        /// <summary>
        /// Die Datei konnte nicht gespeichert werden.	
        /// </summary>
        [ErrorMessage("Datei konnte nicht gespeichert werden.")]
        UNABLE_TO_SAVE_FILE = 3758096389,

        /// <summary>
        /// Die Kommandozeile ist ungültig.	
        /// </summary>
        [ErrorMessage("Die Kommandozeile ist ungültig.")]
        INVALID_COMMAND_LINE = 3758096390,

        /// <summary>
        /// Die Client-Konfiguration ist ungültig.	
        /// </summary>
        [ErrorMessage("Die Client-Konfiguration ist ungültig.")]
        INVALID_CLIENT_CONFIG = 3758096391,

        /// <summary>
        /// Die Server-Konfiguration ist ungültig.
        /// </summary>
        [ErrorMessage("Die Server-Konfiguration ist ungültig.")]
        INVALID_SERVER_CONFIG = 3758096398,

        /// <summary>
        /// Ungültiger Update-Eintrag.	
        /// </summary>
        [ErrorMessage("Ungültiger Update-Eintrag.")]
        ERROR_INVALID_UPDATE_ENTRY = 3758096404,

        /// <summary>
        /// URL konnte nicht gefunden werden.	
        /// </summary>
        [ErrorMessage("URL konnte nicht gefunden werden.")]
        ERROR_URL_NOT_FOUND = 3758096408,

        /// <summary>
        /// Update bereits aktiv.
        /// </summary>
        [ErrorMessage("Update bereits aktiv.")]
        ERROR_ALREADY_RUNNING = 3758096423, 

        /// <summary>
        /// Die Lizenzüberprüfung erlaubt keine Update-Installation.	
        /// </summary>
        [ErrorMessage("Die Lizenzüberprüfung erlaubt keine Update-Installation.")]
        ERROR_LICENSE_CHECK_INSTALL_DENY = 3758096425,
    
        /// <summary>
        /// Unbekanntes Problem.	
        /// </summary>
        [ErrorMessage("Ein unbekanntes Problem ist aufgetreten.")]
        ERROR_UNKNOWN = 3758096639
    }
}
