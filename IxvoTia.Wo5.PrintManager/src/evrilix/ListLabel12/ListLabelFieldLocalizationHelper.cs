#region Using directives

using System;

using evrilix.ListLabel12;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
    #region Class ListLabelFieldLocalizationHelper

    /// <summary>
    /// ListLabelFieldLocalizationHelper helper class holds a dictionary of field localization items.
    /// </summary>
    public sealed class ListLabelFieldLocalizationHelper : ListLabelLocalizationHelper
    {
        #region Fields

        /// <summary>
        /// Every field mapping is sent to the core under this one option id, in the form
        /// "display=name".
        /// </summary>
        private const int FieldLocalizationOption = 21;

        protected ListLabelTableLocalizationHelper tableLocalizationHelper;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a field localization helper instance.
        /// </summary>
        /// <param name="myParent">ListLabel instance.</param>
        /// <param name="myTableLocalizationHelper">Instance of a table localization helper class.</param>
        public ListLabelFieldLocalizationHelper( ListLabel myParent, ListLabelTableLocalizationHelper myTableLocalizationHelper )
            : base( myParent )
        {
            tableLocalizationHelper = myTableLocalizationHelper;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a field to the localization dictionary.
        /// </summary>
        /// <param name="itemName">Item name.</param>
        /// <param name="itemDisplayName">Display name of the inem</param>
        public override void Add( string itemName, string itemDisplayName )
        {
            // A duplicate item name throws before the core is called, so the core never gets a
            // second mapping for it.
            localizedIdentifiers.Add( itemName, itemDisplayName );

            // Example: display "Kunde" for item "Customer" is sent as "Kunde=Customer".
            parent.Core.LlSetOptionString( FieldLocalizationOption, itemDisplayName + "=" + itemName );
        }

        /// <summary>
        /// Adds a complex object to the localization dictionary.
        /// </summary>
        /// <param name="itemName">Item name</param>
        internal void AddComplex( string itemName )
        {
            // Nothing happens while both dictionaries are empty or while printing runs.
            if ( !Empty() || !tableLocalizationHelper.Empty() )
                if ( !parent.Core.IsPrinting )
                {
                    // Errors while building the display string are swallowed, so a name that does
                    // not parse never stops a variable or chart field from being defined.
                    try
                    {
                        string complexDisplayName = GetComplexItemDisplayString( itemName );

                        // A mapping is sent only when localization actually changes the name.
                        if ( itemName != complexDisplayName )
                            parent.Core.LlSetOptionString( FieldLocalizationOption, complexDisplayName + "=" + itemName );
                    }
                    catch
                    {
                    }
                }
        }

        /// <summary>
        /// Removes all localization.
        /// </summary>
        public override void Clear()
        {
            localizedIdentifiers.Clear();

            // The option is sent once more with null after the local entries are dropped.
            this.parent.Core.LlSetOptionString( FieldLocalizationOption, null );
        }

        /// <summary>
        /// Returns the localized display name for complex object.
        /// </summary>
        /// <param name="complexItem">Complex item.</param>
        /// <returns>Localized display value for complex object.</returns>
        internal string GetComplexItemDisplayString( string complexItem )
        {
            string result = "";
            string[] fieldPaths = complexItem.Split('.');
            // The upper bound equals the number of dots: "Orders" gives 0 and "Orders.Id" gives 1.
            int fieldPathLevels = fieldPaths.GetUpperBound(0);

            // A name without any dot is looked up whole, even if it contains '@' or ':', and it
            // falls back to itself.
            if ( fieldPathLevels == 0 )
                return GetItemDisplayName( complexItem, true );

            int atSign = complexItem.IndexOf( "@" );
            int colonIdx = complexItem.IndexOf( ":" );

            if ( atSign != -1 || colonIdx != -1 )
            {
                if ( atSign != -1 )
                {
                    // The split happens only at the first '@'. The left part must be a
                    // "Table.Field" pair, or the pair lookup throws.
                    string[] splittedField = complexItem.Split( new char[] { '@' }, 2 );

                    result += GetPairedItemDisplayString( splittedField[ 0 ] ) + "@";

                    string[] splitField = splittedField[ 1 ].Split( new char[] { ':' }, 2 );

                    return result + GetPairedItemDisplayString( splitField[ 0 ] ) + ":" + GetComplexItemDisplayString( splitField[ 1 ] );
                }
                else if ( colonIdx != -1 )
                {
                    string[] splittedField = complexItem.Split( new char[] { ':' }, 2 );

                    // Example: "Orders:Customers.Name" becomes the table display of "Orders" + ":"
                    // + the recursive result for "Customers.Name".
                    result += tableLocalizationHelper.GetItemDisplayName( splittedField[ 0 ], true ) + ":" + GetComplexItemDisplayString( splittedField[ 1 ] );
                }

                return result;
            }

            // Exactly one dot maps both parts: "Customers.Name" becomes the table display name +
            // "." + the field display name.
            if ( fieldPathLevels == 1 )
                result = tableLocalizationHelper.GetItemDisplayName( fieldPaths[ 0 ], true ) + '.' +
                    GetItemDisplayName( fieldPaths[ 1 ], true );
            else
                // Two or more dots without '@' or ':' keep the name itself, so no mapping is sent.
                result = complexItem;

            return result;
        }

        /// <summary>
        /// Returns the localized display name for a paired object.
        /// </summary>
        /// <param name="pairedItem">Paired item.</param>
        /// <returns>Localized display value for paired object.</returns>
        internal string GetPairedItemDisplayString( string pairedItem )
        {
            // Only the first two segments are used. A pair without a dot throws an
            // IndexOutOfRangeException.
            string[] splittedPair = pairedItem.Split( new char[] { '.' } );

            return tableLocalizationHelper.GetItemDisplayName( splittedPair[ 0 ], true ) + '.' +
                GetItemDisplayName( splittedPair[ 1 ], true );
        }

        #endregion
    }

    #endregion
}
