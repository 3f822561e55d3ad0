#region Using directives

using System.Collections;

using evrilix.ListLabel12;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
    #region Class ListLabelLocalizationHelper

    /// <summary>
    /// ListLabelLocalizationHelper is a base class for helper classes which hold a dictionary of localization items.
    /// </summary>
    public abstract class ListLabelLocalizationHelper
    {
        #region Abstract methods

        /// <summary>
        /// Adds a dictionary entry.
        /// </summary>
        /// <param name="itemName">Item name</param>
        /// <param name="itemDisplayName">Item display name</param>
        public abstract void Add( string itemName, string itemDisplayName );

        /// <summary>
        /// Removes all localization.
        /// </summary>
        public abstract void Clear();

        #endregion

        #region Fields

        /// <summary>
        /// One display name per item name. Keys use the default comparer and are therefore
        /// case-sensitive.
        /// </summary>
        protected Hashtable localizedIdentifiers = new Hashtable();
        protected ListLabel parent;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ListLabelLocalizationHelper class.
        /// </summary>
        /// <param name="myParent">ListLabel instance.</param>
        public ListLabelLocalizationHelper(ListLabel myParent)
        {
            parent = myParent;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a bool value indicating whether
        /// a localization group contains a specific itemname.
        /// </summary>
        /// <param name="itemName">Item name.</param>
        /// <returns></returns>
        public bool Contains( string itemName )
        {
            // A null item name throws an ArgumentNullException from the Hashtable.
            return localizedIdentifiers.ContainsKey( itemName );
        }

        /// <summary>
        /// Removes specified localization item.
        /// </summary>
        /// <param name="itemName">Item name.</param>
        public void Delete( string itemName )
        {
            if ( Contains( itemName ) )
                localizedIdentifiers.Remove( itemName );
        }

        /// <summary>
        /// Indicates whether the data dictionary is empty.
        /// </summary>
        /// <returns>A bool value indicating whether the estorage group data dictionary is empty.</returns>
        public bool Empty()
        {
            return localizedIdentifiers.Count == 0;
        }

        /// <summary>
        /// Gets the localized display name for a topic.
        /// </summary>
        /// <param name="itemName">Name of the item which shall be resolved to a localized display name.</param>
        /// <returns>Localized display name for itemName</returns>
        public string GetItemDisplayName( string itemName )
        {
            // Unknown names give an empty string here, not the name itself.
            return GetItemDisplayName( itemName, false );
        }

        /// <summary>
        /// Gets the localized display name for a topic.
        /// </summary>
        /// <param name="itemName">Name of the item which shall be resolved to a localized display name.</param>
        /// <param name="returnItemIfNotFound">Return item name if localized display name was nor found.</param>
        /// <returns>Localized display name for itemName</returns>
        public string GetItemDisplayName( string itemName, bool returnItemIfNotFound )
        {
            // Example: for an unmapped "Orders", passing true returns "Orders" and passing false
            // returns "".
            if ( !Empty() && localizedIdentifiers.ContainsKey( itemName ) )
                return localizedIdentifiers[ itemName ].ToString();
            else if ( returnItemIfNotFound )
                return itemName;
            else return string.Empty;
        }

        #endregion
    }

    #endregion
}
