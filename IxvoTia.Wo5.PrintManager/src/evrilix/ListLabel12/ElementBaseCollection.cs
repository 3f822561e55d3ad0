/*
 * Collects named report elements and passes each one to the ListLabel engine through
 * DefineElement, which the subclasses implement. Typed values go through ToText, which yields
 * their text and a field type. The string overloads pass text through as text or with a given
 * type. Names and stored values are also kept in a Hashtable that backs the indexer, Count,
 * Contains, the IDictionary view and the enumerators. FieldCollection defines only fields the
 * loaded report uses, and it resets the engine's field definitions on Clear.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using global::evrilix.ListLabel12;

#endregion

namespace IxvoTia.evrilix.ListLabel12
{
	/// <summary>
	/// Base of the variable, field and chart field collections: keeps the defined elements by name
	/// and hands each one to the engine through DefineElement with a field type that fits its value.
	/// </summary>
	public abstract class ElementBaseCollection : IDictionary, IDisposable
	{
		/// <summary>
		/// The engine the subclasses define elements at. The base class only hands it to the
		/// enumerators.
		/// </summary>
		protected ListLabel m_LL;
		/// <summary>
		/// Maps each name to its stored value. For typed adds this is the text from ToText, not the
		/// original object, and adding an existing name replaces its entry.
		/// </summary>
		protected Hashtable m_Values = new Hashtable();

		protected ElementBaseCollection( ListLabel ll )
		{
			m_LL = ll;
		}

		#region Define
		protected abstract void DefineElement( string name, string value );
		protected abstract void DefineElement( string name, IntPtr value, LlFieldType fieldType );
		protected abstract void DefineElement( string name, string value, LlFieldType fieldType );

		/// <summary>
		/// The value is recorded even if DefineElement then decides not to pass it to the engine.
		/// </summary>
		protected void AddElement( string name, string value, LlFieldType fieldType )
		{
			m_Values[ name ] = value;
			DefineElement( name, value, fieldType );
		}
		#endregion

		#region Add
		/// <summary>
		/// Adds an element; the field type follows the value: numbers, dates, booleans and pictures
		/// keep their kind, everything else is text.
		/// </summary>
		public void Add( string name, object value )
		{
			// Werte aus Spalten mit Werttyp kommen als NullCreator (Nullable mit Typ).
			if ( value is IxvoTia.OfficeKit.Printing.StaticHelper.NullCreator )
				value = ( (IxvoTia.OfficeKit.Printing.StaticHelper.NullCreator)value ).GetValue();
			// Enums become their Int32 value, so they are defined as integers. An enum value
			// outside the Int32 range makes Convert.ToInt32 throw OverflowException.
			if ( value is Enum )
				value = Convert.ToInt32( value, CultureInfo.InvariantCulture );
			LlFieldType type;
			AddElement( name, ToText( value, out type ), type );
		}

		/// <summary>
		/// Stores the string as given, null included, but defines an empty string in its place.
		/// </summary>
		public void Add( string name, string value )
		{
			m_Values[ name ] = value;
			DefineElement( name, value ?? string.Empty );
		}

		public void Add( string name, string value, LlFieldType fieldType )
		{
			AddElement( name, value ?? string.Empty, fieldType );
		}

		internal static string ToText( object value, out LlFieldType type )
		{
			type = LlFieldType.Text;
			// Null and DBNull give empty text of type Text.
			if ( value == null || value == DBNull.Value )
				return string.Empty;
			switch ( Type.GetTypeCode( value.GetType() ) )
			{
				case TypeCode.Boolean:
					type = LlFieldType.Boolean;
					// Example: true gives TRUE with type Boolean.
					return ( (bool)value ) ? "TRUE" : "FALSE";
				case TypeCode.DateTime:
					type = LlFieldType.Date;
					// Uses the invariant culture and a fixed day.month.year pattern with 24-hour
					// time, so the text does not depend on the user's locale.
					return ( (DateTime)value ).ToString( "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture );
				case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
					type = LlFieldType.Numeric_Integer;
					// Example: 42 gives 42 with type Numeric_Integer.
					return Convert.ToString( value, CultureInfo.InvariantCulture );
				case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
					type = LlFieldType.Numeric;
					// The invariant culture keeps a period as the decimal separator: 1.5m gives
					// 1.5 with type Numeric.
					return Convert.ToString( value, CultureInfo.InvariantCulture );
			}
			// Byte arrays reach this check because their type code is Object. They are sent as
			// Base64 with type Drawing.
			if ( value is byte[] )
			{
				type = LlFieldType.Drawing;
				return Convert.ToBase64String( (byte[])value );
			}
			// Strings, chars, Guids and all other types fall back to ToString with type Text.
			return value.ToString();
		}

		public void AddFromDataRow( DataRow row ) { AddFromDataRow( row, (string)null ); }
		/// <summary>
		/// With a handler, the table name becomes the prefix: table Kunde gives names like
		/// Kunde.Name.
		/// </summary>
		public void AddFromDataRow( DataRow row, AutoDefineElementHandler handler ) { AddFromDataRow( row, row.Table.TableName, handler ); }
		public void AddFromDataRow( DataRow row, string namePrefix ) { AddFromDataRow( row, namePrefix, null ); }
		public void AddFromDataRow( DataRow row, string namePrefix, AutoDefineElementHandler handler )
		{
			int progress = 0;
			AddFromDataRow( row, namePrefix, handler, ref progress );
		}

		/// <summary>
		/// Adds each column of the row as "prefix.column"; a handler may rename or suppress an
		/// element and report the progress.
		/// </summary>
		public void AddFromDataRow( DataRow row, string namePrefix, AutoDefineElementHandler handler, ref int progressPercent )
		{
			string prefix = Prefix( namePrefix );
			foreach ( DataColumn column in row.Table.Columns )
			{
				// A deleted row's current values cannot be read, so every column is defined as
				// empty instead.
				object value = row.RowState == DataRowState.Deleted ? null : row[ column ];
				if ( handler != null )
				{
					var e = new AutoDefineElementEventArgs( false, column.ColumnName, value, progressPercent );
					// The handler may change the name, the value and the progress, or set
					// Suppress.
					handler( m_LL, e );
					// A suppressed column keeps the previous progress. Otherwise e.Name replaces
					// the column name after the prefix.
					if ( e.Suppress )
						continue;
					// Progress carries on to the next column and back to the caller through the
					// ref parameter.
					progressPercent = e.ProgressPercent;
					Add( prefix + e.Name, e.Value );
				}
				else
					Add( prefix + column.ColumnName, value );
			}
		}

		/// <summary>
		/// Same as AddFromDataRow(row, namePrefix), with the arguments in the other order.
		/// </summary>
		public void AddFromDataRecord( string namePrefix, DataRow row )
		{
			AddFromDataRow( row, namePrefix );
		}

		public void AddFromDictionary( IDictionary values )
		{
			AddFromDictionary( null, values );
		}

		public void AddFromDictionary( string namePrefix, IDictionary values )
		{
			string prefix = Prefix( namePrefix );
			foreach ( DictionaryEntry entry in values )
				Add( prefix + entry.Key, entry.Value );
		}

		/// <summary>
		/// Adds the public properties of an object as "prefix.property"; properties that are objects
		/// themselves are added one level deeper.
		/// </summary>
		public void AddFromObject( string namePrefix, object value )
		{
			AddFromObject( Prefix( namePrefix ), value, 0 );
		}

		public void AddFromObject( object value )
		{
			AddFromObject( string.Empty, value, 0 );
		}

		/// <summary>
		/// depth 0 is the object itself and 1 a property object, so only one nested level is added.
		/// Kunde.Adresse.Ort is added, but properties of objects below Adresse are not.
		/// </summary>
		void AddFromObject( string prefix, object value, int depth )
		{
			if ( value == null )
				return;
			foreach ( PropertyInfo property in value.GetType().GetProperties( BindingFlags.Public | BindingFlags.Instance ) )
			{
				// Skips indexers and write-only properties.
				if ( property.GetIndexParameters().Length > 0 || !property.CanRead )
					continue;
				object propertyValue;
				try
				{
					propertyValue = property.GetValue( value, null );
				}
				catch ( TargetInvocationException )
				{
					// A getter that throws skips only that property.
					continue;
				}
				// Null and scalar values, including enums and byte arrays, are added, and null
				// becomes empty text. Collections are skipped, as are objects below the first
				// nested level.
				if ( propertyValue == null || propertyValue is string || propertyValue is byte[] || propertyValue.GetType().IsPrimitive
					|| propertyValue is decimal || propertyValue is DateTime || propertyValue is Enum )
					Add( prefix + property.Name, propertyValue );
				else if ( depth < 1 && !( propertyValue is IEnumerable ) )
					AddFromObject( prefix + property.Name + ".", propertyValue, depth + 1 );
			}
		}

		/// <summary>
		/// Example: Kunde gives Kunde., Kunde. stays as it is, and null or empty gives no prefix.
		/// </summary>
		static string Prefix( string namePrefix )
		{
			if ( string.IsNullOrEmpty( namePrefix ) )
				return string.Empty;
			return namePrefix.EndsWith( "." ) ? namePrefix : namePrefix + ".";
		}
		#endregion

		/// <summary>
		/// Clears only the local table. FieldCollection overrides it to reset the engine as well.
		/// </summary>
		public virtual void Clear()
		{
			m_Values.Clear();
		}

		public abstract ElementBaseEnumerator GetEnumerator();

		/// <summary>
		/// Reads return the stored text, not the original object. Writes go through Add(string,
		/// object) and so through ToText.
		/// </summary>
		public object this[ string name ]
		{
			get { return m_Values[ name ]; }
			set { Add( name, value ); }
		}

		public int Count { get { return m_Values.Count; } }

		public bool Contains( string name ) { return m_Values.ContainsKey( name ); }

		/// <summary>
		/// Clears only the values. The engine reference stays.
		/// </summary>
		public void Dispose()
		{
			m_Values.Clear();
		}

		#region IDictionary
		/// <summary>
		/// Keys are cast to string, so a non-string key throws InvalidCastException.
		/// </summary>
		object IDictionary.this[ object key ] { get { return m_Values[ key ]; } set { Add( (string)key, value ); } }
		ICollection IDictionary.Keys { get { return m_Values.Keys; } }
		ICollection IDictionary.Values { get { return m_Values.Values; } }
		bool IDictionary.IsReadOnly { get { return false; } }
		bool IDictionary.IsFixedSize { get { return false; } }
		void IDictionary.Add( object key, object value ) { Add( (string)key, value ); }
		bool IDictionary.Contains( object key ) { return m_Values.ContainsKey( key ); }
		IDictionaryEnumerator IDictionary.GetEnumerator() { return m_Values.GetEnumerator(); }
		/// <summary>
		/// Removes the entry only locally. Nothing is sent to the engine.
		/// </summary>
		void IDictionary.Remove( object key ) { m_Values.Remove( key ); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		void ICollection.CopyTo( Array array, int index ) { m_Values.CopyTo( array, index ); }
		object ICollection.SyncRoot { get { return m_Values.SyncRoot; } }
		bool ICollection.IsSynchronized { get { return false; } }
		#endregion
	}

	/// <summary>
	/// Walks the elements of a collection as name/value pairs.
	/// </summary>
	public abstract class ElementBaseEnumerator : IEnumerator
	{
		protected ListLabel m_LL;
		readonly IDictionaryEnumerator m_Enumerator;

		protected ElementBaseEnumerator( ListLabel ll, Hashtable values )
		{
			m_LL = ll;
			// Walks the live table in Hashtable order, not insertion order. Adding elements during
			// a walk makes MoveNext throw InvalidOperationException.
			m_Enumerator = values.GetEnumerator();
		}

		/// <summary>
		/// Returns the current entry as a boxed DictionaryEntry.
		/// </summary>
		public object Current { get { return m_Enumerator.Entry; } }
		public string Name { get { return (string)m_Enumerator.Key; } }
		public object Value { get { return m_Enumerator.Value; } }
		public bool MoveNext() { return m_Enumerator.MoveNext(); }
		public void Reset() { m_Enumerator.Reset(); }
	}

	public sealed class VariableEnumerator : ElementBaseEnumerator
	{
		public VariableEnumerator( ListLabel ll, Hashtable values ) : base( ll, values ) { }
	}

	public sealed class FieldEnumerator : ElementBaseEnumerator
	{
		public FieldEnumerator( ListLabel ll, Hashtable values ) : base( ll, values ) { }
	}

	public sealed class ChartFieldEnumerator : ElementBaseEnumerator
	{
		public ChartFieldEnumerator( ListLabel ll, Hashtable values ) : base( ll, values ) { }
	}

	/// <summary>
	/// FieldCollection holds the fields of the current table line (list projects).
	/// </summary>
	public sealed class FieldCollection : ElementBaseCollection
	{
		public FieldCollection( ListLabel ll ) : base( ll )
		{
		}

		/// <summary>
		/// Invalidates all fields defined at the ListLabel object and clears the collection.
		/// </summary>
		public override void Clear()
		{
			// Resets the engine's field definitions before the local values are cleared.
			m_LL.Core.LlDefineFieldStart();
			base.Clear();
		}

		protected override void DefineElement( string name, string value )
		{
			DefineElement( name, value, LlFieldType.LL_FIELDTYPE_TEXT );
		}

		protected override void DefineElement( string name, IntPtr value, LlFieldType fieldType )
		{
			// Fields the loaded report does not use are skipped, like variables.
			if ( m_LL.Core.LlPrintIsFieldUsed( name ) )
			{
				m_LL.Dictionary.Fields.AddComplex( name );
				m_LL.Core.LlDefineFieldExtHandle( name, value, fieldType );
			}
		}

		protected override void DefineElement( string name, string value, LlFieldType fieldType )
		{
			// Fields the report does not use stay in m_Values but reach neither
			// Dictionary.Fields.AddComplex nor LlDefineFieldExt.
			if ( m_LL.Core.LlPrintIsFieldUsed( name ) )
			{
				m_LL.Dictionary.Fields.AddComplex( name );
				m_LL.Core.LlDefineFieldExt( name, value, fieldType );
			}
		}

		public override ElementBaseEnumerator GetEnumerator()
		{
			// Each call starts a new enumerator over the current table.
			return new FieldEnumerator( m_LL, m_Values );
		}
	}
}
