using System;

namespace IxvoTia.OfficeKit.Printing
{
	/// <summary>
	/// A structure describing current infos for a printing backend.
	/// </summary>
	[Serializable]
	public struct KitPrintServiceInfos
	{
		public string FriendlyName;
		public string CreationID;
		public string PluginLocation;
		public string Description;
		public override string ToString()
		{
			// Argument {0} is the line break, so the name comes first and each field gets its own
			// line: "Name:", then "CID: ...".
			return String.Format("{1}:{0}CID: {2}{0}Loc: {3}{0}Descr: {4}", Environment.NewLine,
				FriendlyName, CreationID, PluginLocation, Description);
		}
	}
}
