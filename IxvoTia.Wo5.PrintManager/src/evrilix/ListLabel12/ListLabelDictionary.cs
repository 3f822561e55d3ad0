#region Using directives


using evrilix.ListLabel12;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
    #region Class ListLabelDictionary

    /// <summary>
    /// ListLabelDictionary holds a collection of each localization.
    /// </summary>
    public sealed class ListLabelDictionary
    {
        #region Fields

        private ListLabelFieldLocalizationHelper fields;
        private ListLabelTableLocalizationHelper relations;
        private ListLabelTableLocalizationHelper sortOrders;
        private ListLabelTableLocalizationHelper tables;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ListLabelDictionary class.
        /// </summary>
        /// <param name="parent">ListLabel instance.</param>
        public ListLabelDictionary(ListLabel parent)
        {
            // Tables must be created first, because the field helper resolves the table part of
            // qualified names through this instance. Reordering would hand it null.
            tables = new ListLabelTableLocalizationHelper(parent);
            fields = new ListLabelFieldLocalizationHelper(parent, tables);
            // Relations and sort orders get their own instances, so their entries never mix with
            // table names.
            relations = new ListLabelTableLocalizationHelper(parent);
            sortOrders = new ListLabelTableLocalizationHelper(parent);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes all localization.
        /// </summary>
        public void Clear()
        {
            // Besides its local entries, the field helper also sends its localization option to
            // the core again.
            Fields.Clear();
            Tables.Clear();
            Relations.Clear();
            SortOrders.Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the dictionary of the field localizations.
        /// </summary>
        public ListLabelFieldLocalizationHelper Fields
        {
            get
            {
                return fields;
            }
        }

        /// <summary>
        /// Gets the dictionary of the relation localizations.
        /// </summary>
        public ListLabelTableLocalizationHelper Relations
        {
            get
            {
                return relations;
            }
        }

        /// <summary>
        /// Gets the dictionary of the sort order localizations.
        /// </summary>
        public ListLabelTableLocalizationHelper SortOrders
        {
            get
            {
                return sortOrders;
            }
        }

        /// <summary>
        /// Gets the dictionary of the table localizations.
        /// </summary>
        public ListLabelTableLocalizationHelper Tables
        {
            get
            {
                return tables;
            }
        }

        #endregion
    }

    #endregion
}
