/*
 * Stores an error text for each component through an indexer and reports whether any errors exist.
 */
using System.ComponentModel;

namespace IxvoTia.OfficeKit.Remoting.ErrorHandler
{
	public interface IObjectErrorHandling
	{
		string this[IComponent ErrorOwner] { get; set; }
		bool HasErrors { get; }
	}
}
