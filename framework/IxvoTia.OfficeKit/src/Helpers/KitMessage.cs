/*
 * Holds one message (text, context, optional debug text and flag set) that is fixed at
 * construction. The Is* properties each test a single bit, so a message flagged Doing | Status
 * answers true to IsDoingMessage.
 */
using System;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Eine Meldung an eine Fortschrittsanzeige (IOperationFeedback) oder einen Meldungs-Callback:
    /// Text, Kontext, optional Debug-Informationen und die Art der Meldung. Wird über
    /// Remoting-Grenzen hinweg übergeben.
    /// </summary>
    [Serializable]
    public class KitMessage
    {
        /// <summary>
        /// Leaves DebugInfo null.
        /// </summary>
        public KitMessage(string Message, string Context, KitMessageType Type)
            : this(Message, Context, null, Type)
        {
        }

        public KitMessage(string Message, string Context, string DebugInfo, KitMessageType Type)
        {
            this.Message = Message;
            this.Context = Context;
            this.DebugInfo = DebugInfo;
            this.Type = Type;
        }

        public string Message { get; private set; }
        public string Context { get; private set; }
        public string DebugInfo { get; private set; }
        public KitMessageType Type { get; private set; }

        /// <summary>
        /// HasFlag checks one bit, so the alias names WorkInProgress and Process also make this
        /// true.
        /// </summary>
        public bool IsDoingMessage => Type.HasFlag(KitMessageType.Doing);
        public bool IsDoneMessage => Type.HasFlag(KitMessageType.Done);
        public bool IsErrorMessage => Type.HasFlag(KitMessageType.Error);
        public bool IsUserMessage => Type.HasFlag(KitMessageType.User);

        public override string ToString()
        {
            // Example: Context "Import" and Message "3 rows" give "Import: 3 rows"; a null or
            // empty context gives the message alone.
            return string.IsNullOrEmpty(Context) ? Message : $"{Context}: {Message}";
        }
    }
}
