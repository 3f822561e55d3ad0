namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Kurzformen für Meldungen an eine Fortschrittsanzeige: ohne Art ist eine Meldung ein
    /// Arbeitsschritt (KitMessageType.Doing), der die Statuszeile ersetzt.
    /// </summary>
    public static class OperationFeedbackExtensions
    {
        public static void SendMessage(this OperationThread.IOperationFeedback Feedback, string Message)
        {
            Feedback.SendMessage(Message, KitMessageType.Doing);
        }

        public static void SendMessage(this OperationThread.IOperationFeedback Feedback, string Message, string Context)
        {
            Feedback.SendMessage(Message, Context, KitMessageType.Doing);
        }
    }
}
