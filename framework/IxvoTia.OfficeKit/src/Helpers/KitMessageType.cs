namespace IxvoTia.OfficeKit.Helpers
{
    using System;

    /// <summary>
    /// Art einer Meldung an den Benutzer oder an das Protokoll (Fortschritt, Ergebnis, Fehler).
    /// Die Arten sind Flags: eine Meldung kann mehrere tragen (Status | Detail), ein Empfänger
    /// wählt die gewünschten als Maske. Mehrere Namen stehen für dieselbe Art, so wie die Aufrufer
    /// sie schreiben.
    /// </summary>
    [Flags]
    public enum KitMessageType
    {
        None = 0,
        Info = 1 << 0,
        INFO = Info,
        Information = Info,
        General = Info,
        Detail = 1 << 1,
        Debug = 1 << 2,
        Culture = 1 << 3,
        Status = 1 << 4,
        Doing = 1 << 5,
        WorkInProgress = Doing,
        Process = Doing,
        Done = 1 << 6,
        Completed = Done,
        Ready = Done,
        Success = 1 << 7,
        ActionSucceeded = Success,
        OK = Success,
        Ok = Success,
        Warning = 1 << 8,
        Error = 1 << 9,
        ERROR = Error,
        eError = Error,
        Notification = 1 << 10,
        Notify = Notification,
        BlendInAutomatic = 1 << 11,
        Decision = 1 << 12,
        User = 1 << 13,
        ReminderDetails = 1 << 14,
        ThreadInformation = 1 << 15,
        ThreadProgressInformation = 1 << 16,
        ThreadFinalMessage = 1 << 17,
    }
}
