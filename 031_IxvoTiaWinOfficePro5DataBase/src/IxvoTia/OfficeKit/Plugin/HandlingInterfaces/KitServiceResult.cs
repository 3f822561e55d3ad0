namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Ergebnis eines Service-Aufrufs (InvokeService). Gleichbedeutende Namen, die die Aufrufer
    /// verwenden, haben denselben Wert.
    /// </summary>
    public enum KitServiceResult
    {
        UnknownResult = 0,
        /// <summary>Der Dienst kennt die Anfrage nicht.</summary>
        ISUnknown = UnknownResult,

        Success = 1,
        Successful = Success,
        Succeeded = Success,
        Succeed = Success,
        OK = Success,
        /// <summary>Die Anfrage ist erledigt.</summary>
        ISOKAndFinished = Success,

        /// <summary>Erfolgreich, unterwegs sind aber Fehler aufgetreten.</summary>
        SucceededErrorsEncountered = 2,

        /// <summary>Die Arbeit kann weitergehen (z.B. Routineprüfung der Datenbank ohne Befund).</summary>
        Continue = 3,
        /// <summary>Der Dienst hat den Fall selbst erledigt (z.B. Benutzer hat abgebrochen).</summary>
        Handled = 4,

        Aborted = 5,
        Interrupted = Aborted,

        Error = 6,
        Failed = Error,

        /// <summary>Strukturprüfung: nur die Sicherung wurde angelegt, eine Wiederherstellung war nicht nötig.</summary>
        BackupRestoreSucceeded_BackupOnly = 7,

        /// <summary>Der Dienst oder das Ziel wurde nicht gefunden.</summary>
        NotFound = 8,
    }
}
