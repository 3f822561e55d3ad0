/*
 * Collects operation feedback as timestamped text lines instead of showing it, and returns them
 * later as one log. The SendMessage overloads all funnel into the three-argument form, which
 * formats and appends one line. GetMessageLog joins the lines. Progress values and the feature
 * flags are only stored. Its lifetime-guard methods do nothing, so an ObjectContainer holding it
 * has no effect on its lease.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Eine Rückmeldung (IOperationFeedback) ohne Anzeige: sie sammelt alle Meldungen mit Zeit,
    /// Art und Kontext, damit sie danach als Protokoll (<see cref="GetMessageLog"/>) in eine
    /// Logdatei oder eine Meldung gehen. Der Fortschritt wird nur gemerkt.
    /// </summary>
    public class LogFeedbackCollector : MarshalByRefObject, OperationThread.IOperationFeedback, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling
    {
        /// <summary>
        /// Locked in both SendMessage and GetMessageLog so concurrent callers do not corrupt the
        /// list.
        /// </summary>
        private readonly List<string> Lines = new List<string>();

        public event OperationThread.AbortRequestHandler AbortRequest;

        public bool IsAbortable { get; set; }

        public bool UseMainProcesseFeedback { get; set; } = true;
        public bool UseSubProcesseFeedback { get; set; } = true;
        public bool UseDoingMessageFeedback { get; set; } = true;
        public bool UseDoneMessageFeedback { get; set; } = true;
        public bool UseUserMessageFeedback { get; set; } = true;
        public bool UseErrorMessageFeedback { get; set; } = true;
        public bool UseMessageFeedback { get; set; } = true;

        /// <summary>
        /// Stored as given; nothing here reads them.
        /// </summary>
        public int PromilleMainProcess { get; set; }
        public int PromilleSubProcess { get; set; }

        public void Trigger()
        {
        }

        public void SendMessage(string Message, string Context, KitMessageType MessageType)
        {
            StringBuilder line = new StringBuilder();
            // For example, an Error in context Import reads "14:03:07 Error: [Import] File
            // missing". The type is written by its enum name.
            line.Append(DateTime.Now.ToString("HH:mm:ss")).Append(' ').Append(MessageType).Append(": ");
            // A null or empty context leaves out the brackets entirely.
            if (!string.IsNullOrEmpty(Context))
                line.Append('[').Append(Context).Append("] ");
            line.Append(Message);
            lock (Lines)
                Lines.Add(line.ToString());
        }

        public void SendMessage(KitMessage Message)
        {
            // A null message adds no line.
            if (Message == null)
                return;
            SendMessage(Message.Message, Message.Context, Message.Type);
            // Debug info becomes a second line of type Debug with the same context.
            if (!string.IsNullOrEmpty(Message.DebugInfo))
                SendMessage(Message.DebugInfo, Message.Context, KitMessageType.Debug);
        }

        public void SendMessage(string Message, KitMessageType MessageType)
        {
            SendMessage(Message, null, MessageType);
        }

        /// <summary>
        /// The ID is not recorded.
        /// </summary>
        public void SendMessageHandler(int ID, KitMessage Message)
        {
            SendMessage(Message);
        }

        public void Finished()
        {
        }

        public void Idle()
        {
        }

        /// <summary>Alle bisher gesammelten Meldungen, eine je Zeile.</summary>
        public string GetMessageLog()
        {
            // Joined under the lock, so the log is a consistent snapshot, with no trailing
            // newline.
            lock (Lines)
                return string.Join(Environment.NewLine, Lines);
        }

        #region IPlugin

        public Type PluginType
        {
            get { return typeof(OperationThread.IOperationFeedback); }
        }

        public void Initialize(PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
        }

        #endregion

        #region IPluginEqualityHandling

        /// <summary>
        /// Only the same instance counts as equal.
        /// </summary>
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            return ReferenceEquals(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return ReferenceEquals(this, Testee);
        }

        /// <summary>
        /// Any LogFeedbackCollector, including a subclass, counts as the same type.
        /// </summary>
        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return Testee is LogFeedbackCollector;
        }

        #endregion

        #region IKitLifetimeHandling

        public void LiveWith(object LifetimeGuard)
        {
        }

        public void LiveWithout(object LifetimeGuard)
        {
        }

        #endregion
    }
}
