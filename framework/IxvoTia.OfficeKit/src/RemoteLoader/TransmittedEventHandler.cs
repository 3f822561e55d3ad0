/*
 * Event handler signature for marshal-by-reference senders whose arguments are wrapped and can be
 * addressed by name or index.
 */
using System;
using System.Xml.Serialization;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	public delegate void TransmittedEventHandler(MarshalByRefObject sender, IEventArgsWrapped e);
}
