/*
 * Abstract base for the kit's remoting channel sinks that need channel properties. It defines the
 * call-context key for a caller's principal and a serializable holder that lets a principal travel
 * with the logical call context.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;

namespace IxvoTia.OfficeKit.RemoteLoader
{
    public abstract class OfficeKitBaseChannelObject : System.Runtime.Remoting.Channels.BaseChannelObjectWithProperties
    {

        /// <summary>
        /// Name of the logical call context slot that SecurityServerChannelSink reads the caller's
        /// principal from.
        /// </summary>
        protected const string PrincipalKey = "OfficeKitPrincipal";

        protected OfficeKitBaseChannelObject():base()
        {
        }

        [Serializable]
        protected class LogicalCallContextData : ILogicalThreadAffinative
        {


            private IPrincipal _principal;

            public IPrincipal Principal
            {
                get { return this._principal; }
            }

            public LogicalCallContextData(IPrincipal p)
            {
                this._principal = p;
            }
        }

    }
}
