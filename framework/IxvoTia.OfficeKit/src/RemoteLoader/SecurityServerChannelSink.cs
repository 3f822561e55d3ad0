/*
 * Server channel sink that runs each incoming call under the principal the caller sent, then
 * restores the thread's previous principal. It finds that principal as a PrincTransport in the
 * call's logical call context under PrincipalKey and passes the message synchronously to the next
 * sink. When the call returns an object reference, it rewrites that reference's channel data to
 * this receiving channel's data.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Threading;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    public class SecurityServerChannelSink : OfficeKitBaseChannelObject, IServerChannelSink
    {
        public SecurityServerChannelSink(IServerChannelSink nextSink)
        {
            this._nextSink = nextSink;
        }
        /// <summary>
        /// Only this constructor sets _channel, which ProcessMessage later reads when a call
        /// returns an ObjRef.
        /// </summary>
        public SecurityServerChannelSink(IChannelReceiver channel, IServerChannelSink nextSink)
        {
            _nextSink = nextSink;
            _channel = channel;
        }

        private IServerChannelSink _nextSink;

        private IChannelReceiver _channel;

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            IMethodMessage methodMessage = requestMsg as IMethodMessage;
            IPrincipal originalPrincipal = null;
            if (methodMessage != null)
            {
                // A missing entry, an entry of another type, or a transport with no principal
                // leaves Thread.CurrentPrincipal unchanged.
                PrincTransport receivedPrincipal = methodMessage.LogicalCallContext.GetData(PrincipalKey) as PrincTransport;
                IPrincipal princ = receivedPrincipal?.princ;
                if (princ != null)
                {
                    originalPrincipal = Thread.CurrentPrincipal;
                    Thread.CurrentPrincipal = princ;
                }
            }



            sinkStack.Push(this, null);
            var res = _nextSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);

            // "__Return" holds the method's return value. Only an ObjRef is touched, and all of
            // its channel data is replaced by a single entry for this channel.
            ObjRef originalResult = responseMsg.Properties["__Return"] as ObjRef;
            if (originalResult != null)
            {
                originalResult.ChannelInfo.ChannelData = new object[] { _channel.ChannelData };
            }

            sinkStack.Pop(this);

            // originalPrincipal is set only when a principal was swapped in above, so only those
            // calls restore it.
            if (originalPrincipal != null)
            {
                Thread.CurrentPrincipal = originalPrincipal;
            }


            return res;
        }


        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            throw new NotImplementedException();
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
        {
            return null;
        }


        public IServerChannelSink NextChannelSink
        {
            get { return _nextSink; }
        }
    }
}
