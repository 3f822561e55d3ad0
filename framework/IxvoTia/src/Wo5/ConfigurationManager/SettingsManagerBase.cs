/*
 * Declares an abstract SettingsManager subtype that adds no members of its own.
 */
using IxvoTia.OfficeKit.Plugin;
using System.Configuration;

namespace IxvoTia.Wo5.ConfigurationManager
{
	public abstract class SettingsManagerBase : SettingsManager
	{
		
	}
}
