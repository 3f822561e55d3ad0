using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Security.Principal;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    /// <summary>
    /// Server-side provider that builds the rest of the sink chain first and then wraps it in a
    /// SecurityServerChannelSink. It also gives that sink the receiving channel, which the sink
    /// uses to rewrite returned object references.
    /// </summary>
    public class SecurityServerChannelSinkProvider : IServerChannelSinkProvider
    {
        public SecurityServerChannelSinkProvider()
        {
        }

        public SecurityServerChannelSinkProvider(IDictionary properties, ICollection providerData)
        {
        }

        #region IServerChannelSinkProvider Members

        /// <summary>
        /// Adds nothing to the channel's advertised data.
        /// </summary>
        public void GetChannelData(IChannelDataStore channelData)
        {

        }

        private IServerChannelSinkProvider _next;
        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            IServerChannelSink ret = null;
            if (_next != null)
            {
                ret = _next.CreateSink(channel);
            }

            // The sink is created even when no next provider exists, in which case its next sink
            // is null.
            var scs = new SecurityServerChannelSink(channel, ret);
            
            return scs;
        }

        public IServerChannelSinkProvider Next
        {
            get
            {
                return _next;
            }
            set
            {
                _next = value;
            }
        }

        #endregion
    }
}
