#region Using directives

using System;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
	/// <summary>
	/// ListLabelTableLocalizationHelper holds the display names of tables, relations and sort orders
	/// for the databound mode (ListLabelDictionary).
	/// </summary>
	public sealed class ListLabelTableLocalizationHelper : ListLabelLocalizationHelper
	{
		public ListLabelTableLocalizationHelper( ListLabel myParent )
			: base( myParent )
		{
		}

		public override void Add( string itemName, string itemDisplayName )
		{
			// A later name for the same item replaces the earlier one.
			localizedIdentifiers[ itemName ] = itemDisplayName;
		}

		public override void Clear()
		{
			localizedIdentifiers.Clear();
		}
	}
}
