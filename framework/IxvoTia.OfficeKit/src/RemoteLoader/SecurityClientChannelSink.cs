/*
 * Sits in the client remoting chain in front of one fixed next sink and forwards each call to it,
 * acting as a message sink or a channel sink. Each of the four request paths first passes the
 * message through AttachPrincipal, so the user travels with the call whichever path it takes.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Gegenstück zu SecurityServerChannelSink: gibt jedem Aufruf an den Server den angemeldeten
    /// Benutzer (OfficeKitPrincipal) im LogicalCallContext mit; der Server setzt ihn für die Dauer
    /// des Aufrufs als Thread.CurrentPrincipal. Vor dem Formatter arbeitet die Senke auf der
    /// Nachricht (IMessageSink), dahinter reicht sie die schon geschriebene Nachricht weiter.
    /// </summary>
    public class SecurityClientChannelSink : OfficeKitBaseChannelObject, IClientChannelSink, IMessageSink
    {
        /// <summary>
        /// Holds the following sink as object because it may implement IMessageSink,
        /// IClientChannelSink or both; the two Next properties cast it with "as" and are null for
        /// the interface it lacks.
        /// </summary>
        private readonly object _next;

        public SecurityClientChannelSink(object next)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
        }

        private static IMessage AttachPrincipal(IMessage msg)
        {
            // Only method calls get the principal, and only when the current principal is an
            // OfficeKitPrincipal; any other message or principal passes through unchanged.
            if (msg is IMethodMessage methodMessage && Thread.CurrentPrincipal is OfficeKitPrincipal principal)
                methodMessage.LogicalCallContext.SetData(PrincipalKey, new PrincTransport { princ = principal });
            return msg;
        }

        #region IMessageSink

        public IMessageSink NextSink => _next as IMessageSink;

        public IMessage SyncProcessMessage(IMessage msg)
        {
            return NextSink.SyncProcessMessage(AttachPrincipal(msg));
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            return NextSink.AsyncProcessMessage(AttachPrincipal(msg), replySink);
        }

        #endregion

        #region IClientChannelSink

        public IClientChannelSink NextChannelSink => _next as IClientChannelSink;

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            NextChannelSink.ProcessMessage(AttachPrincipal(msg), requestHeaders, requestStream, out responseHeaders, out responseStream);
        }

        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            // Pushing this sink with null state puts it on the response path, so
            // AsyncProcessResponse is called for the reply.
            sinkStack.Push(this, null);
            NextChannelSink.AsyncProcessRequest(sinkStack, AttachPrincipal(msg), headers, stream);
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
        {
            // Nothing is done to the reply; it is handed on to the next sink up the stack.
            sinkStack.AsyncProcessResponse(headers, stream);
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            return NextChannelSink?.GetRequestStream(msg, headers);
        }

        #endregion
    }
}
