using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;

using System.Security;
using evrilix.ListLabel12;
using static IxvoTia.OfficeKit.Printing.StaticHelper;


namespace IxvoTia.evrilix.ListLabel12
{
    // contains an underlying datasource
    internal sealed class LlDataSource : IEnumerable
    {
        /// <summary>
        /// Set only for IDataReader sources; the enumerator then reads rows with Read() and copies
        /// them into a cached DataRow instead of using an IEnumerator.
        /// </summary>
        internal bool _IsDataReader;
        /// <summary>
        /// Set for DataSet, DataTable, DataView and DataViewManager sources; in every such case
        /// _Source ends up as a DataView, so the enumerator can cast it directly.
        /// </summary>
        internal bool _IsDataView;

        /// <summary>
        /// True for every source except a data reader; the enumerator then casts _Source to
        /// IEnumerable, so Init must only set this when _Source really is enumerable.
        /// </summary>
        internal bool _IsEnumerable;
        
        /// <summary>
        /// The normalized source: a DataView, an IDataReader, an IList or another IEnumerable. It
        /// is never the DataSet, DataTable or DataViewManager that was passed in.
        /// </summary>
        internal object _Source;

        /// <summary>
        /// Without a member name, DataSet and DataViewManager sources fall back to their first
        /// table.
        /// </summary>
        public LlDataSource(object source)
        {
            Init(source, null);
        }

        /// <summary>
        /// The member selects a table by name in a DataSet or DataViewManager; other source types
        /// ignore it.
        /// </summary>
        public LlDataSource(object source, string member)
        {
            Init(source, member);
        }

        //---------------------------------------------------------------------
        // implementation IEnumerable
        //

        // returns an enumerator for the underlying datasource
        public IEnumerator GetEnumerator()
        {
            return new LlDataSourceEnumerator(this);
        }

        //---------------------------------------------------------------------
        // private functions
        //

        // tries to determine the type of the datasource; allowed types are
        // DataTable, DataView, DataReader or an enumarable object
        public void Init(object source, string member)
        {
            //
            // the following datasources are not used directly,
            // but are created from other sources
            //
            // System.Data.DataSet
            // System.Data.DataTable (table from set)
            // System.Data.DataView (table from view manager)
            // property enumeration (object from collection)
        
            // datasource is DataSet
            if(source is DataSet)
            {
                _IsDataView = true;
                _IsEnumerable = true;

                DataSet ds = (DataSet)source;
                // An unknown or null member falls back to Tables[0], so a DataSet without tables
                // throws here instead of producing an empty source.
                if(member != null && ds.Tables[member] != null)
                {
                    // create table dataview
                    _Source = ds.Tables[member].DefaultView;
                }
                else
                {
                    // else take first table
                    _Source = ds.Tables[0].DefaultView;
                }
            }
                // datasource is DataTable
            else if(source is DataTable)
            {
                _IsDataView = true;
                _IsEnumerable = true;

                // DefaultView is shared with the table, so any sort or filter already set on it
                // also shapes the rows that are printed.
                _Source = ((DataTable)source).DefaultView;
            }
                // datasource is DataView
            else if(source is DataView)
            {
                _IsDataView = true;
                _IsEnumerable = true;

                _Source = source;
            }
                // datasource is DataViewManager
            else if(source is DataViewManager)
            {
                _IsDataView = true;
                _IsEnumerable = true;

                DataViewManager manager = (DataViewManager)source;
                // Uses the same fallback as the DataSet branch: a missing member selects
                // Tables[0], and a DataSet with no tables throws.
                if(member != null && manager.DataSet.Tables[member] != null)
                {
                    // CreateDataView applies the manager's DataViewSettings for that table, unlike
                    // DefaultView.
                    _Source = manager.CreateDataView(manager.DataSet.Tables[member]);
                }
                else
                {
                    _Source = manager.CreateDataView(manager.DataSet.Tables[0]);
                }
            }
                // datasource is DataReader
            else if(source is IDataReader)
            {
                // _IsEnumerable stays false, so a reader is read forward only through Read() and
                // never through an IEnumerator.
                _IsDataReader = true;

                _Source = source;
            }
                // datasource is different ListSource
            else if(source is IListSource)
            {
                // GetList returns the bound list, for example a DataTable's view, and that list is
                // enumerated as is.
                _IsEnumerable = true;

                _Source = ((IListSource)source).GetList();
                    
            }
            else if(source is IList)
            {
                // datasource is some IList
                _IsEnumerable = true;
                // IList is checked before the plain IEnumerable case, but both branches store the
                // source unchanged.
                _Source = source;
            }
                // datasource is another enumerable object
            else if(source is IEnumerable)
            {
                // Strings are IEnumerable, so a string source is enumerated character by character
                // and does not reach the exception.
                _IsEnumerable = true;

                _Source = source;
            }
            else
                throw new ArgumentException("No valid DataSource; object must be enumerabable");
        }
    }

    // an enumerator for all datasource types
    internal sealed class LlDataSourceEnumerator : IEnumerator
    {
        /// <summary>
        /// Set only for reader sources. MoveNext calls Read() on it when no enumerator exists.
        /// </summary>
        private IDataReader _DataReader;

        /// <summary>
        /// A single reusable row shaped like the reader's schema. It is refilled for every record,
        /// so callers must not keep it across MoveNext.
        /// </summary>
        private DataRow _dr;

        /// <summary>
        /// Set only for DataView sources; design mode uses it to hand out an empty row when the
        /// view has no rows.
        /// </summary>
        private DataView _dv;

        private IEnumerator _Enumerator; // contains the enumeratorfor the enumerable sources

        private object _Source;

        // constructor
        public LlDataSourceEnumerator(LlDataSource parent)
        {
            // The parent's flags decide which member is set. Each source is either enumerable or a
            // reader, never both.
            _Source = parent._Source;

            // initialize the enumeration interface for enumerable objects
            if(parent._IsEnumerable)
                _Enumerator = ((IEnumerable)_Source).GetEnumerator();

            // initialize the datareader and cache the first row
            if(parent._IsDataReader)
            {
                _DataReader = _Source as IDataReader;

                // The schema table has one row per result column. Its ColumnName and DataType
                // values become the columns of the cache row, in the same order as the reader's
                // ordinals.
                DataTable schemaTable = _DataReader.GetSchemaTable();
                DataTable dt = new DataTable();

                if (schemaTable != null)
                {
                    foreach (DataRow row in schemaTable.Rows)
                    {
                        // A repeated column name gets a generated default name, since the cache
                        // row is filled by ordinal.
                        string columnName = (string)row["ColumnName"];
                        DataColumn column = new DataColumn(dt.Columns.Contains(columnName) ? null : columnName, (Type)row["DataType"]);
                        dt.Columns.Add(column);
                    }
                     
                    // No schema means _dr stays null, and GetCurrentRow then returns null for
                    // reader sources.
                    _dr = dt.NewRow();
                }


        
               
            }
            // initialize the dataview
            else if(parent._IsDataView)
                _dv = _Source as DataView;
        }
        //---------------------------------------------------------------------
        // specific functions
        //

        public DataRow GetCurrentRow(bool isDesignMode)
        {
            // Stays null for enumerable sources that are not views, for example object lists;
            // callers get no DataRow for those.
            DataRow toReturn = null;
            // create a datarecord for the current datarow for a datareader/enumerable datasource
            // create a datarecord for the current datarow for a dataview datasource

            if(_DataReader != null && _dr != null)
            {
                toReturn = _dr;

                // True only in design mode when an OleDb or SqlClient reader has no rows, so no
                // values can be read.
                bool isSchemaEmpty = false;

                // OleDb DataReader will contain no rows if in designMode
                if (isDesignMode)
                {
                    // if Reader has no rows, match getValue catching to just return an empty row of the datatable
                    if (_Source is OleDbDataReader oleDataReader && !oleDataReader.HasRows)
                    {
                        // HasRows is available only on concrete reader types, so other providers
                        // never take this empty-row path.
                        isSchemaEmpty = true;
                    }
                    if (_Source is System.Data.SqlClient.SqlDataReader sqlDataReader && !sqlDataReader.HasRows)
                    {
                        isSchemaEmpty = true;
                    }
                }


                // Outside design mode the current record is always copied. It relies on MoveNext
                // having returned true, or GetValue throws.
                if (!isSchemaEmpty || !isDesignMode)
                {
                    // read the next row, get the values and add them to the row
                    for (int i = 0; i < _DataReader.FieldCount; i++)
                    {
                        // Writes by ordinal, which relies on the cache columns matching the
                        // reader's column order built in the constructor.
                        toReturn[i] = _DataReader.GetValue(i);
                    }
                }
              
                // return the row
                return toReturn;
            }

            // get the current datarecord of the enumerable a datasource
            else if (_dv != null)
            {

                // In design mode an empty view yields a new detached row so the designer still
                // sees every column. Otherwise Current must be a DataRowView.
                if (_dv.Count != 0 || !isDesignMode)
                {
                    // get the current datarow of the dataview
                    return (_Enumerator.Current as DataRowView).Row;

                }

                // NewRow does not add the row to the table, so designing never changes the data.
                var c = _dv.Table.NewRow();

                return c;


            }

            // Reached for non-view enumerables, or for a reader whose schema was null.
            return toReturn;
        }

        //---------------------------------------------------------------------
        // implementation of IEnumerator
        //

        #region IEnumerator Members

        // moves to the next datarecord for an enumerable object or to the next datarow for a datatable/dataview datasource
        public bool MoveNext()
        {
            // move enumerator
            if(_Enumerator != null)
                return _Enumerator.MoveNext();

            // read next row from datareader
            return _DataReader == null ? false : _DataReader.Read();
        }

        // not allowed for this implementation, always throws an exception
        public void Reset()
        {
            // IEnumerator
            throw new NotSupportedException("Reset ist not supported...");
        }

        // returns a datarecord for a enumerable object and a datarow for a datasource (cached)
        public object Current
        {
            // Each call creates a new LlDataRecord, so its cached prefix and fields are not shared
            // between calls.
            get
            {
                // For views this wraps a DataRowView; for object lists it wraps the item itself,
                // whose public members become fields.
                if(_Enumerator != null)
                    return new LlDataRecord(_Enumerator.Current);

                // Wraps the live reader, so the fields belong to the row at the time the record is
                // enumerated, not the row that was current when Current was read.
                if (_DataReader != null)
                    return new LlDataRecord(_DataReader);

                return null;
            }
        }

        #endregion
    }

    // this class is an abstraction for different datasources datarecord/datarow and datacolumn/datafield
    internal sealed class LlDataRecord : IEnumerable
    {
        /// <summary>
        /// Null means the prefix has not been computed yet; string.Empty means the record has no
        /// table.
        /// </summary>
        internal string _Prefix;
        internal object _Record;

        // constructor
        public LlDataRecord(object record)
        {
            // Any object is accepted; the DataRow, DataRowView, IDataReader and reflection cases
            // are chosen only when it is enumerated.
            _Record = record;
        }

        // formats a key value as a culture-independent filter expression literal
        private static string FormatFilterValue(object value)
        {
            if (value is String)
                return "'" + ((String)value).Replace("'", "''") + "'";
            if (value is Guid)
                return "Convert('" + ((Guid)value).ToString() + "', 'System.Guid')";
            if (value is DateTime)
                return "#" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "#";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        //---------------------------------------------------------------------
        // implementation IEnumerable
        //

        // returns an enumerator for the underlying datasource
        public IEnumerator GetEnumerator()
        {
            return new LlDataRecordEnumerator(this);
        }

        //---------------------------------------------------------------------
        // specific functions
        //

        // returns the childrows of the current row
        public LlDataSource GetChildRows()
        {
            // Builds a list of child DataRows and DataViews from all child relations, wrapped as a
            // new enumerable source.
            DataRow row = null;
            ArrayList array;

            // not the right data source
            if(!(_Record is DataRowView) && !(_Record is DataRow))
                return null;

            // cast the datarow to datarowview if necessary
            array = new ArrayList();
            // Normalizes the DataRowView to its underlying DataRow so that relations can be
            // followed.
            if(_Record is DataRowView)
                row = ((DataRowView)_Record).Row;
            else
                row = (DataRow)_Record;

            // returns a child datasource / childdatarows for all relations of the current datarow
            if(row.Table.ChildRelations.Count > 0)
            {
                foreach(DataRelation relation in row.Table.ChildRelations)
                {
                    // Rows from every child relation go into one flat list, so children of
                    // different tables are mixed in a single source.
                    DataRow[] childRows = row.GetChildRows(relation);
                    if (childRows.Length == 0)
                    {
                        // Uses only the first parent and child column, so relations on composite
                        // keys are filtered by their first key column alone.
                        object value = row[relation.ParentColumns[0]];
                        // Strings are quoted with doubled single quotes; other values are
                        // formatted independently of the culture. Example: O'Neil becomes
                        // [Name]='O''Neil'.
                        DataView tempView = new DataView(relation.ChildTable,
                          String.Format("[{0}]={1}", relation.ChildColumns[0].ColumnName, FormatFilterValue(value))
                          , null, DataViewRowState.CurrentRows);
                        // The empty filtered view is added as a single element of the list, next
                        // to any DataRows from other relations.
                        array.Add(tempView);
                    }

                    else
                        array.AddRange(childRows);
                }

                // The ArrayList goes through the IList branch of Init, so the child source is
                // enumerable.
                return new LlDataSource(array);
            }

            // else return null (no child datasource)
            else
                return null;
        }

        // DESIGN TIME: return a dummy childview to make relations work for EMPTY parent tables
        public LlDataSource GetChildRows(bool IsDesignMode)
        {
            // The same as GetChildRows(), but the empty placeholder view is created only in design
            // mode. At run time a relation with no children adds nothing.
            DataRow row = null;
            ArrayList array;

            // not the right data source
            if (!(_Record is DataRowView) && !(_Record is DataRow))
                return null;

            // cast the datarow to datarowview if necessary
            array = new ArrayList();
            if (_Record is DataRowView)
                row = ((DataRowView)_Record).Row;
            else
                row = (DataRow)_Record;

            // returns a child datasource / childdatarows for all relations of the current datarow
            if (row.Table.ChildRelations.Count > 0)
            {
                foreach (DataRelation relation in row.Table.ChildRelations)
                {
                    DataRow[] childRows = row.GetChildRows(relation);
                    // The placeholder view lets the designer see the child table's columns even
                    // when the parent row has no children.
                    if (IsDesignMode && childRows.Length == 0)
                    {
                        object value = row[relation.ParentColumns[0]];
                        DataView tempView = new DataView(relation.ChildTable,
                          String.Format("[{0}]={1}", relation.ChildColumns[0].ColumnName, FormatFilterValue(value))
                          , null, DataViewRowState.CurrentRows);
                        array.Add(tempView);
                    }

                    // Appending an empty array is a no-op, so there is no else branch here.
                    array.AddRange(childRows);
                }

                return new LlDataSource(array);
            }

            // else return null (no child datasource)
            else
                return null;
        }

        // returns the childrows of the current row
        public LlDataSource GetParentRows()
        {
            // not the right data source
            if (!(_Record is DataRowView) && !(_Record is DataRow))
                return null;


            // Collects the parent rows of all parent relations into one flat enumerable source.
            DataRow row = null;
            ArrayList array = new ArrayList();

            // cast the datarow to datarowview if necessary
            if (_Record is DataRowView)
                row = ((DataRowView)_Record).Row;
            else
                row = (DataRow)_Record;

            // returns a child datasource / childdatarows for all relations of the current datarow
            if(row.Table.ParentRelations.Count > 0)
            {
                // A row without a parent for a relation adds nothing, so the result can be an
                // empty source instead of null.
                foreach(DataRelation relation in row.Table.ParentRelations)
                    array.AddRange(row.GetParentRows(relation));

                return new LlDataSource(array);
            }

            // else return null (no child datasource)
            else
                return null;
        }

        // determine the prefix all fields within the datarow have in LL
        public string Prefix
        {
            // Rows from one table share a prefix, so the first result is cached for the lifetime
            // of this record.
            get
            {
                // determine the prefix only once, all fields within the datarow have same prefix
                if (_Prefix == null)
                {
                    // get datarow
                    DataRow row = _Record as DataRow;
                    // DataRowView is not a DataRow, so the as cast yields null and the underlying
                    // row is looked up separately.
                    if (row == null && _Record is DataRowView)
                        row = (_Record as DataRowView).Row;

                    // return name prefix for datarow fields
                    if (row != null)
                        _Prefix = row.Table.TableName + ".";
                    else
                        _Prefix = string.Empty;
                }

                // Example: a row of table Orders gives "Orders."; reader records and plain objects
                // give an empty prefix.
                return _Prefix;
            }
        }
    }

    // an enumerator for a datarow
    internal sealed class LlDataRecordEnumerator : IEnumerator
    {
        /// <summary>
        /// The Hashtable's enumeration order is not the column order, so fields may reach the
        /// engine in any order.
        /// </summary>
        private IEnumerator _Enumerator;                                // contains the enumerator for the hashtable
        /// <summary>
        /// Keyed by field name; a second field with the same key makes Add throw.
        /// </summary>
        private Hashtable _Items = new Hashtable();                     // contains all fields of the datarow within debugging information

        // constructor
        public LlDataRecordEnumerator(LlDataRecord parent)
        {
            // Every field is read eagerly here. A reader must therefore be positioned on a row
            // before the record is enumerated.
            object record = parent._Record;

            // fill the hashtable for a datarow
            if (record is DataRow)
            {
                DataRow row = (DataRow)record;
                foreach (DataColumn column in row.Table.Columns)
                {
                    object value;
                    if (column.AllowDBNull == true)
                    {
                        // Only columns that allow DBNull go through GetNullable; other columns
                        // pass their raw value.
                        value = GetNullable(column.DataType, row[column]);
                    }
                    else
                    {
                        value = row[column];
                    }

                    // DataColumn names are unique within a table, so this Add cannot collide.
                    _Items.Add(column.ColumnName, value);
                }
            }

            // fill the hashtable for a dataviewrow
            else if (record is DataRowView)
            {
                // Handled the same way as a DataRow, by using the underlying row.
                DataRow row = ((DataRowView)record).Row;
                foreach (DataColumn column in row.Table.Columns)
                {
                    object value;
                    if (column.AllowDBNull == true)
                    {
                        value = GetNullable(column.DataType, row[column]);
                    }
                    else
                    {
                        value = row[column];
                    }

                    _Items.Add(column.ColumnName, value);
                }
            }

            // fill the hashtable for a datareader
            else if (record is IDataReader)
            {
                IDataReader reader = (IDataReader)record;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // For readers GetNullable gets the provider's type name, not a Type as in the
                    // other branches.
                    _Items.Add(reader.GetName(i), GetNullable(reader.GetDataTypeName(i), reader.GetValue(i))); ;
                }
            }

            // else for enumerable objects use reflection
            else
            {
                // A field and a property with the same name, or a hidden member with a repeated
                // name, make the Hashtable Add throw.
                Type t = record.GetType();

                // fill the hashtable for the properties of the enumerable object
                foreach (PropertyInfo info in t.GetProperties())
                {
                    // only parameterless properties are inspected
                    if (info.CanRead && info.GetIndexParameters().Length == 0)
                    {
                        // Getters run here, so a property that throws fails the whole record.
                        _Items.Add(info.Name, GetNullable(info.PropertyType, info.GetValue(record, null)));
                    }
                }

                // fill the hashtable for the fields of the enumerable object
                foreach (FieldInfo info in t.GetFields())
                {
                    // Only public instance fields are included, just like properties.
                    _Items.Add(info.Name, GetNullable(info.FieldType, info.GetValue(record)));
                }
            }

            // init the enumerator for the hashtable
            _Enumerator = _Items.GetEnumerator();
        }
        //---------------------------------------------------------------------
        // implementation IEnumerator
        //

        #region IEnumerator Members

        // move to the next item/field of the row
        public bool MoveNext()
        {
            // move enumerator
            return _Enumerator.MoveNext();
        }

        // reset state of the enumerator
        public void Reset()
        {
            // Restarts the Hashtable enumeration over the same cached values; nothing is read from
            // the source again.
            _Enumerator.Reset();
        }

        // return the current item/field of the row
        public object Current
        {
            get
            {
                // Each field is passed on as its name and value pair.
                return new LlDataItem((DictionaryEntry)_Enumerator.Current);
            }
        }

        #endregion
    }
}
