using System;

namespace IxvoTia.OfficeKit.Config
{
	/// <summary>
	/// This is helper code that is meant for internal use only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly,AllowMultiple=true)]
	public class UsedConfigAttribute : Attribute
	{
		/// <summary>
		/// Assembly-level and multi-use, so one attribute is applied per configuration entry.
		/// </summary>
		public UsedConfigAttribute(string ConfigurationAccessString)
		{
			_AccessString = ConfigurationAccessString;
		}
		private string _AccessString;

		public string AccessString
		{
			get { return _AccessString; }
		}
	}

	/// <summary>
	/// This is helper code that is meant for internal use only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class OptionalConfigAttribute : UsedConfigAttribute
	{
		/// <summary>
		/// Being a subclass, lookups by UsedConfigAttribute also return optional entries.
		/// </summary>
		public OptionalConfigAttribute(string ConfigAccessString)
			: base(ConfigAccessString)
		{

		}
	}
}
