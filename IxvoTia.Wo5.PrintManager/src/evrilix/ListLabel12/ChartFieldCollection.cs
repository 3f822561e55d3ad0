#region Using directives

using System;
using System.Data;
using System.Collections.Generic;

using evrilix.ListLabel12;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
	/// <summary>
	/// ChartFieldCollection holds a collection of ChartFields for the report designer. 
	/// </summary>
	public sealed class ChartFieldCollection : ElementBaseCollection
    {
        #region Constructor

        /// <summary>
        /// Initializes a new chartfield collection for a ListLabel object.
        /// </summary>
        /// <param name="ll">ListLabel object to which the chartfield are assigned to.</param>
        public ChartFieldCollection( ListLabel ll ) : base( ll )
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Defines the elements of a data table as chart fields for statistical analysis and creates
        /// chart rows.
        /// </summary>
        /// <param name="value">DataTable whose field and values are to be added to the collection.</param>
        public void AddFromDataTable( DataTable value )
        {
            // Same as the prefixed overload with a null prefix, outside design mode.
            AddFromDataTable( null, value );
        }

        /// <summary>
        /// Defines the elements of a data table as chart fields for statistical analysis and creates
        /// chart rows.
        /// </summary>
        /// <param name="value">DataTable whose field and values are to be added to the collection</param>
        /// <param name="designMode">true when called from design mode.</param>
        public void AddFromDataTable( DataTable value, bool designMode )
        {
            AddFromDataTable( null, value, designMode );
        }

        /// <summary>
        /// Defines the elements of a data table as chart fields for statistical analysis and creates
        /// chart rows.
        /// Use the namePrefix to add table qualifiers to the field names to not have
        /// field name conflicts.
        /// </summary>
        /// <param name="namePrefix">Prefix to be used for the fields definition.</param>
        /// <param name="value">DataTable whose field and values are to be added to the collection.</param>
        public void AddFromDataTable( string namePrefix, DataTable value )
        {
            // Defaults to runtime mode, which declares every row.
            AddFromDataTable( namePrefix, value, false );
        }

        /// <summary>
        /// Defines the elements of a data table as chart fields for statistical analysis and creates
        /// chart rows.
        /// Use the namePrefix to add table qualifiers to the field names to not have
        /// field name conflicts.
        /// </summary>
        /// <param name="namePrefix">Prefix to be used for the fields definition.</param>
        /// <param name="value">DataTable whose field and values are to be added to the collection.</param>
        /// <param name="designMode">true when called from design mode.</param>
        public void AddFromDataTable( string namePrefix, DataTable value, bool designMode )
        {
            // Defaults to declaring chart rows for objects.
            AddFromDataTable( namePrefix, value, designMode, LlDeclareChartRow.LL_DECLARECHARTROW_FOR_OBJECTS );
        }
        /// <summary>
        /// Defines the elements of a data table as chart fields for statistical analysis and creates
        /// chart rows.
        /// Use the namePrefix to add table qualifiers to the field names to not have
        /// field name conflicts.
        /// </summary>
        /// <param name="namePrefix">Prefix to be used for the fields definition.</param>
        /// <param name="value">DataTable whose field and values are to be added to the collection.</param>
        /// <param name="designMode">true when called from design mode.</param>
        /// <param name="chartType">Type of dataset to declare to ListLabel</param>
        public void AddFromDataTable( string namePrefix, DataTable value, bool designMode, LlDeclareChartRow chartType )
        {
            // A null table throws here. An empty table declares no rows at all.
            foreach ( DataRow row in value.Rows )
            {
                // The prefix is passed on as given. Unlike AddFromEnumerable, no trailing dot is
                // appended here.
                AddFromDataRecord( namePrefix, row );
                // The fields are defined before the row is declared, so each declaration follows
                // that row's values.
                m_LL.Core.LlPrintDeclareChartRow( chartType );
                // In design mode one row is enough to expose the field names, so the loop stops
                // after the first row.
                if ( designMode )
                    break;
            }
        }

        /// <summary>
        /// Defines the elements of a data source as chart fields for statistical analysis
        /// and creates chart rows.
        /// Any data source that contains of object that implement the IEnumerable interface
        /// can be used with this function, e.g. ArrayList, Hashtable, custom collections...
        /// </summary>
        /// <param name="value">DataSource whose field and values are to be added to the collection.</param>
        public void AddFromEnumerable( System.Collections.IEnumerable value )
        {
            // Same as the prefixed overload with no prefix, outside design mode.
            AddFromEnumerable( null, value );
        }

        /// <summary>
        /// Defines the elements of a data source as chart fields for statistical analysis
        /// and creates chart rows.
        /// Any data source that contains of object that implement the IEnumerable interface
        /// can be used with this function, e.g. ArrayList, Hashtable, custom collections...
        /// </summary>
        /// <param name="value">DataSource whose field and values are to be added to the collection.</param>
        /// <param name="designMode">true when called from design mode.</param>
        public void AddFromEnumerable( System.Collections.IEnumerable value, bool designMode )
        {
            AddFromEnumerable( null, value, designMode );
        }

        /// <summary>
        /// Defines the elements of a data source as chart fields for statistical analysis
        /// and creates chart rows.
        /// Any data source that contains of object that implement the IEnumerable interface
        /// can be used with this function, e.g. ArrayList, Hashtable, custom collections...
        /// Use the namePrefix to add table qualifiers to the field names to not have
        /// field name conflicts.
        /// </summary>
        /// <param name="namePrefix">DataSource name prefix.</param>
        /// <param name="value">DataSource whose field and values are to be added to the collection.</param>
        public void AddFromEnumerable( string namePrefix, System.Collections.IEnumerable value )
        {
            AddFromEnumerable( namePrefix, value, false );
        }

        /// <summary>
        /// Defines the elements of a data source as chart fields for statistical analysis
        /// and creates chart rows.
        /// Any data source that contains of object that implement the IEnumerable interface
        /// can be used with this function, e.g. ArrayList, Hashtable, custom collections...
        /// Use the namePrefix to add table qualifiers to the field names to not have
        /// field name conflicts.
        /// </summary>
        /// <param name="namePrefix">DataSource name prefix.</param>
        /// <param name="value">DataSource whose field and values are to be added to the collection.</param>
        /// <param name="designMode">true when called from design mode.</param>
        public void AddFromEnumerable( string namePrefix, System.Collections.IEnumerable value, bool designMode )
        {
            // Defaults to declaring chart rows for objects.
            AddFromEnumerable( namePrefix, value, designMode, LlDeclareChartRow.LL_DECLARECHARTROW_FOR_OBJECTS );
        }

        /// <summary>
        /// Defines the elements of a data source as chart fields for statistical analysis
        /// and creates chart rows.
        /// Any data source that contains of object that implement the IEnumerable interface
        /// can be used with this function, e.g. ArrayList, Hashtable, custom collections...
        /// Use the namePrefix to add table qualifiers to the field names to not have
        /// field name conflicts.
        /// </summary>
        /// <param name="namePrefix">DataSource name prefix.</param>
        /// <param name="value">DataSource whose field and values are to be added to the collection.</param>
        /// <param name="designMode">true when called from design mode.</param>
        /// <param name="chartType">Type of dataset to declare to ListLabel</param>
        public void AddFromEnumerable( string namePrefix, System.Collections.IEnumerable value, bool designMode, LlDeclareChartRow chartType )
        {
            // A null prefix is treated as empty, so the length check below cannot throw.
            if ( namePrefix == null )
                namePrefix = "";

            // A non-empty prefix always ends in exactly one added dot: "Orders" becomes "Orders.",
            // and "Orders." stays as it is. An empty prefix stays empty, so names get no leading
            // dot.
            if ( namePrefix.Length > 0 )
                if ( !namePrefix.EndsWith( "." ) )
                    namePrefix = namePrefix + ".";

            // A null source throws here. An empty source declares no rows.
            System.Collections.IEnumerator en = value.GetEnumerator();

            while ( en.MoveNext() )
            {
                // Fields for the current item are defined before its row is declared.
                AddFromObject( namePrefix, en.Current );
                m_LL.Core.LlPrintDeclareChartRow( chartType );

                // In design mode only the first item is declared.
                if ( designMode )
                    break;
            }
        }

        /// <summary>
        /// Invalidates all chart fields defined at the ListLabel object and clears the collection.
        /// </summary>
        public override void Clear()
        {
            // The core's chart field definitions are restarted before the local values are
            // dropped.
            m_LL.Core.LlDefineChartFieldStart();

            base.Clear();
        }

        /// <summary>
        /// Defined the collection elements with native values using the ListLabel.
        /// </summary>
        /// <param name="name">Name of the expression.</param>
        /// <param name="value">Element expression to be sent to the ListLabel object.</param>
        protected override void DefineElement( string name, string value )
        {
            // Plain string values are defined as text fields.
            DefineElement( name, value, LlFieldType.LL_FIELDTYPE_TEXT );
        }

        /// <summary>
        /// Defined the collection elements with default values using the ListLabel.
        /// This method should throw an exception for this particular collection since
        /// these variables only accept native string data types.
        /// </summary>
        /// <param name="name">Name of the user obj variable.</param>
        /// <param name="value">Unmanaged memory address to be sent to the ListLabel object.</param>
        /// <param name="fieldType">Type of the field of the user defined value.</param>
        protected override void DefineElement( string name, IntPtr value, LlFieldType fieldType )
        {
            // Chart fields take only string values, so any handle-based definition is rejected.
            throw new NotSupportedException( "This data type is not supported for chartfields" );
        }

        /// <summary>
        /// Defined the collection elements with custom values using the ListLabel.
        /// </summary>
        /// <param name="name">Name of the expression.</param>
        /// <param name="value">Element expression to be sent to the ListLabel object.</param>
        /// <param name="fieldType">Type of the field of the defined expression.</param>
        protected override void DefineElement( string name, string value, LlFieldType fieldType )
        {
            // Chart fields the report does not use are neither localized nor sent to the core.
            if ( m_LL.Core.LlPrintIsChartFieldUsed( name ) )
            {
                m_LL.Dictionary.Fields.AddComplex( name );

                m_LL.Core.LlDefineChartFieldExt( name, value, fieldType );
            }
        }

        /// <summary>
        /// Gets the enumerase to iterate thru the collection.
        /// </summary>
        /// <returns>An instance of an enumerator interface to iterate thru the collection.</returns>
        public override ElementBaseEnumerator GetEnumerator()
        {
            return new ChartFieldEnumerator( m_LL, m_Values );
        }

        #endregion
    }
}
