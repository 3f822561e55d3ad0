/*
 * Client-side provider that puts a SecurityClientChannelSink in front of whatever sink the next
 * provider in the chain builds.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Security.Principal;

namespace IxvoTia.OfficeKit.RemoteLoader{
	public class SecurityClientChannelSinkProvider : IClientChannelSinkProvider{
		public SecurityClientChannelSinkProvider(){
		}

        public SecurityClientChannelSinkProvider(IDictionary properties, ICollection providerData)
        {
		}

		#region IClientChannelSinkProvider Members
		private IClientChannelSinkProvider _next;
		public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData){
			IClientChannelSink ret = null; 
			// When there is no next provider, the new sink is created with a null next sink.
			if(_next != null){
				ret = _next.CreateSink(channel, url, remoteChannelData);
				// If the next provider declines to create a sink, this provider declines too,
				// instead of wrapping a missing sink.
				if(ret == null){
					return null;
				}
			}
            return new SecurityClientChannelSink(ret);
		}

		/// <summary>
		/// The remoting configuration sets this to chain providers. CreateSink reads it each time
		/// it is called.
		/// </summary>
		public IClientChannelSinkProvider Next{
			get { 
				return _next;
			}
			set {
				_next = value;
			}
		}
		#endregion
	}
}
