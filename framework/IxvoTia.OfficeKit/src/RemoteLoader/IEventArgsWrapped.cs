/*
 * Exposes event arguments by name or by index for reading and writing, together with their names,
 * their types and the type of the wrapped EventArgs.
 */
using System;
using System.Xml.Serialization;

namespace IxvoTia.OfficeKit.RemoteLoader
{
	public interface IEventArgsWrapped
	{
		EventArgs GetEventArgs();
		object GetEventArg(string ArgName);
		object GetEventArg(int ArgIndex);
		void SetEventArg(string ArgName, object value);
		void SetEventArg(int ArgIndex, object value);
		string[] GetEventArgNames();
		Type[] GetEventArgTypes();
		Type GetEventArgsType();
	}
}
