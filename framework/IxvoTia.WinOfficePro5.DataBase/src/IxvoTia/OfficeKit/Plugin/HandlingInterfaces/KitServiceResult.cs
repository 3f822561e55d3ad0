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
        /// <summary>Ein Fehler, den der Dienst selbst behandelt (gemeldet) hat.</summary>
        HandledError = Handled,

        Aborted = 5,
        Interrupted = Aborted,

        Error = 6,
        Failed = Error,
        /// <summary>Ein Fehler, den der Dienst nicht behandelt hat.</summary>
        NotHandledError = Error,
        /// <summary>Die angeforderte Aktion ist fehlgeschlagen (z.B. SMTP-Prüfung).</summary>
        ActionError = Error,

        /// <summary>Strukturprüfung: nur die Sicherung wurde angelegt, eine Wiederherstellung war nicht nötig.</summary>
        BackupRestoreSucceeded_BackupOnly = 7,

        /// <summary>Namen der Dienst-Plug-ins (ZUGFeRD).</summary>
        ServiceCallSucceeded = Success,
        ServiceCallFailed = Error,
        ServiceNotHandled = UnknownResult,
        /// <summary>Der Dienst braucht den Benutzer (z.B. Fehler der Vorprüfung, als Meldung zurückgegeben).</summary>
        ModalUINeeded = 8,
        /// <summary>Der Dienst wurde mit Parametern aufgerufen, die seine Schnittstelle nicht kennt.</summary>
        SchnittstellenError = 9,
        /// <summary>Der Dienst oder das Ziel wurde nicht gefunden.</summary>
        NotFound = 10,
    }
}
