#region Using directives

using System;
using System.Collections.Generic;
using evrilix.ListLabel12;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
	/// <summary>
	/// VariableCollection holds a collection of variables for the report designer. 
	/// </summary>
    public sealed class VariableCollection : ElementBaseCollection
    {
        #region Constructor

        /// <summary>
        /// Initializes a new variable collection for a ListLabel object.
        /// </summary>
        /// <param name="ll">ListLabel object to which the variables are assigned to.</param>
        public VariableCollection( ListLabel ll ) : base( ll )
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a user defined variable along with a user draw handler to the ListLabel object.
        /// </summary>
        /// <param name="name">Name of the user defined variable without any leading or trailing character.</param>
        /// <param name="value">Variable will be drawn with this string if the user draw handler does not define an alternative.</param>
        /// <param name="drawHandler">User defined draw handler</param>
        /// <param name="dialogHandler">User defined draw dialog</param>
        public void AddUserObject( string name, string value, DrawUserObjectHandler drawHandler, EditUserObjectHandler dialogHandler )
        {
            // Handler keys are lowercased, so names that differ only in case share one draw
            // handler entry. A null name throws here.
            if ( drawHandler != null )
                m_LL.UserObjects[ name.ToLower() ] = drawHandler;

            // The field type depends only on the dialog handler: a draw handler alone still gives
            // the NODIALOG type.
            if ( dialogHandler != null )
            {
                m_LL.UserObjectsDialogs[ name.ToLower() ] = dialogHandler;

                AddElement( name, value, LlFieldType.LL_FIELDTYPE_USEROBJ );
            }
            else
                AddElement( name, value, LlFieldType.LL_FIELDTYPE_USEROBJ_NODIALOG );
        }

        /// <summary>
        /// Adds a user defined variable drawn by a user draw handler, without edit dialog.
        /// </summary>
        public void AddUserObject( string name, string value, DrawUserObjectHandler drawHandler )
        {
            AddUserObject( name, value, drawHandler, null );
        }

        /// <summary>
        /// Adds a user defined variable to the ListLabel object.
        /// </summary>
        /// <param name="name">Name of the user defined variable without any leading or trailing character.</param>
        /// <param name="value">Variable will be drawn with this string.</param>
        /// <param name="withDialog">Indicates if variable will have edit-on-click support.</param>
        public void AddUserObject( string name, string value, bool withDialog )
        {
            // This overload registers no handlers. Only the field type follows withDialog.
            if ( withDialog )
                AddElement( name, value, LlFieldType.LL_FIELDTYPE_USEROBJ );
            else
                AddElement( name, value, LlFieldType.LL_FIELDTYPE_USEROBJ_NODIALOG );
        }

        /// <summary>
        /// Invalidates all variables defined at the ListLabel object and clears the collection.
        /// </summary>
        public override void Clear()
        {
            // The core's variable definitions are restarted before the local values are dropped,
            // so both sides are emptied together.
            m_LL.Core.LlDefineVariableStart();

            base.Clear();
        }

        /// <summary>
        /// Defined the collection elements with native values using the ListLabel.
        /// </summary>
        /// <param name="name">Name of the expression.</param>
        /// <param name="value">Element expression to be sent to the ListLabel object.</param>
        protected override void DefineElement( string name, string value )
        {
            // Plain string values are always defined as text fields.
            DefineElement( name, value, LlFieldType.LL_FIELDTYPE_TEXT );
        }

        /// <summary>
        /// Defined the collection elements with user defined values using the ListLabel.
        /// </summary>
        /// <param name="name">Name of the user obj variable.</param>
        /// <param name="value">Unmanaged memory address to be sent to the ListLabel object.</param>
        /// <param name="fieldType">Type of the field of the user defined value.</param>
        protected override void DefineElement( string name, IntPtr value, LlFieldType fieldType )
        {
            // Variables the loaded report does not use are skipped entirely: they are neither
            // localized nor sent to the core.
            if ( m_LL.Core.LlPrintIsVariableUsed( name ) )
            {
                // The localized display name is registered before the value is defined.
                m_LL.Dictionary.Fields.AddComplex( name );

                m_LL.Core.LlDefineVariableExtHandle( name, value, fieldType );
            }
        }

        /// <summary>
        /// Defined the collection elements with custom values using the ListLabel.
        /// </summary>
        /// <param name="name">Name of the expression.</param>
        /// <param name="value">Element expression to be sent to the ListLabel object.</param>
        /// <param name="fieldType">Type of the field of the defined expression.</param>
        protected override void DefineElement( string name, string value, LlFieldType fieldType )
        {
            // Same rule as the handle overload: unused variables are neither localized nor
            // defined.
            if ( m_LL.Core.LlPrintIsVariableUsed( name ) )
            {
                m_LL.Dictionary.Fields.AddComplex( name );

                m_LL.Core.LlDefineVariableExt( name, value, fieldType );
            }
        }

        /// <summary>
        /// Gets the enumerase to iterate thru the collection.
        /// </summary>
        /// <returns>An instance of an enumerator interface to iterate thru the collection.</returns>
        public override ElementBaseEnumerator GetEnumerator()
        {
            return new VariableEnumerator( m_LL, m_Values );
        }

        #endregion
    }
}
