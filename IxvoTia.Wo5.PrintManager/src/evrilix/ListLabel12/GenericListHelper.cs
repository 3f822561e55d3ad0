using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Data;
using System.Linq;

namespace IxvoTia.evrilix.ListLabel12
{
     /// <summary>
     /// Turns an object graph into a DataSet with one table per member path and relations over the
     /// generated ID columns.
     /// </summary>
     internal sealed class GenericListHelper
    {
        /// <summary>
        /// Shared across calls, so calling ReturnDatasetFromEnumInterface again on the same
        /// instance adds to the existing tables.
        /// </summary>
        DataSet resultSet = new DataSet();
        /// <summary>
/// Someone want to create a datatable from a generic List<T> of any object, or have some
/// kind of object with internal reference to a List<T>. Furthermore any indirect generic List<T>
/// contained within the object tree will also get its own DataTable.
/// Result will be a DataSet with the main table containing the object and any related list items in
/// a sub-table.
/// This will work with List<MyClass1> as well as MyClass2.myContentList (List<MyObject1>).
/// Any lazy-loaded properties may be resolved, but are not guaranteed to.
/// Mapping the tables correctly together is done via a "__LL__ID" and "__LL__LinkID" column.
/// </summary>
/// <param name="dataSet">DataSet reference for collecting</param>
/// <param name="passedObj">Any class that may or may not contain a instance of List<T></param>
/// <param name="targetType">Type of the object passed in via passedObj</param>
/// <param name="tableName">Table name of the table storing the object</param>
/// <param name="foreignKeyID">ID in case of class tree for later mapping tables together with the needed ParentID.
///     Starting with "1". A ParentID of 0 will suppress adding a relation between tables. </param>
/// <param name="visitedTypeStack">Avoid Stack Overflow. Stores Types that needs to skip deepclone.**/
/// This catch switch works for ignoring the clone of the public member of the type itsself.</param>
        public void AddDataTableFromObject( DataSet dataSet, object passedObj, Type targetType, string tableName, int foreignKeyID, List<Type> visitedTypeStack )
        {
            // Filled only when this call creates the table; otherwise they are taken from the
            // first item.
            PropertyInfo[]  _infoProp   = null;
            FieldInfo[]     _infoField  = null;
            // Strings, numbers and dates as list elements (List<string>, List<int>) are stored
            // themselves in one column "Value"; their own members (Length, MaxValue) are not read,
            // so both member lists stay empty.
            bool _isValue = Type.GetTypeCode(targetType) != TypeCode.Object;
            /// Avoid Stack Overflow. Stores Types that needs to skip deepclone.**/
            /// This catch switch works for ignoring the clone of the public member of the type itsself.
            /// Example:
            /// MainClassList with Member ChildClassList.
            /// ChildClassList contains Member ParentClassList (points to calling instance of MainClassList).
            /// 
            /// MainClassList ignores by default that we enter the ChildClassList.
            /// But ChildClassList ignores by default that we enter the ParentClassList (and goes into recursion)
            /// if we dont mark that we once entered the type ParentClassList (MainClassList).


            if (visitedTypeStack == null) { visitedTypeStack = new List<Type>(); } // avoid null being initialize




            // IDs are 1-based and are only unique within one table.
            int _rowID    = 1;
            if (tableName.Length == 0) { tableName = targetType.Name; } /// If no inherited object exists, then the table name is needed to be set.
            // The same table name can be reached again from another parent row; rows are then
            // appended to that table.
            DataTable _dataTable = dataSet.Tables[tableName];

            if (_dataTable != null)
            {
                #region EXISTING DATATABLE
                // Continues numbering after the existing rows. Example: with 3 rows present, the
                // next row gets ID 4.
                _rowID = _dataTable.Rows.Count + 1; // get current count of rows if table is existing
                /// if not, create a new one representing that object and link
                /// to the value of foreignKeyID if foreignKeyID != 0
                /// 00001 t MyClass1
                /// 00001.1 t MyClass2.ContentList
                /// 00002 t MyClass1
                /// 00002.1 t MyClass2.ContentList
                /// 0002.1.1 t MyCLass2.ContentList.SubContentList
                #endregion
            }
            else
            {
                #region CREATING DATATABLE
                // No table for this exists yet, so it has to be created first
                // Only value types and strings become columns. Other classes and List<T> members
                // are followed as child tables instead.
                _dataTable = new DataTable(tableName);
                _dataTable.BeginLoadData(); try
                {
                    // Added to the set first, so a recursive call with the same name finds and
                    // reuses it.
                    dataSet.Tables.Add(_dataTable);
                    /// Generate own IDs for each copied row to create the parent/child mapping between tables later.
                    /// "_rowID" has started already with 1.
                    _dataTable.Columns.Add("__LL__ID", typeof(int)); // Column for tagging as primary key member
                    // Holds the parent's __LL__ID; 0 marks root rows, which have no parent.
                    _dataTable.Columns.Add("__LL__LinkID", typeof(int)); // Column for mapping table together
                    if (_isValue) { _dataTable.Columns.Add("Value", targetType); }

                    _infoProp = _isValue ? new PropertyInfo[0] : targetType.GetProperties(); // Create all collumns for primitives (includes Strings)
                    foreach (PropertyInfo prop in _infoProp)
                    {
                        // Indexers are skipped because they need arguments.
                        if (prop.CanRead && (prop.GetIndexParameters().Length == 0)) // avoid value reading nullreferences
                        {
                            Type _propType = prop.PropertyType;
                            ///IF abort condition
                            if (_propType.IsGenericType && _propType.GetGenericTypeDefinition().Equals(typeof(List<>))) { continue; }
                            ///IF abort condition
                            if (_propType.IsClass && _propType != typeof(string)) { continue; }

                            // Nullable<T> is unwrapped because DataColumn does not accept Nullable
                            // types. Example: int? becomes an int column that allows DBNull.
                            if (_propType.IsGenericType && _propType.GetGenericTypeDefinition().Equals(typeof(Nullable<>))) { _propType = _propType.GetGenericArguments()[0]; }
                            _dataTable.Columns.Add(prop.Name, _propType);
                        }
                    }

                    // Fields follow the same rules as properties; a field and a property with the
                    // same name make Columns.Add throw.
                    _infoField = _isValue ? new FieldInfo[0] : targetType.GetFields(); // Create all collumns for primitives (includes Strings)
                    foreach (FieldInfo field in _infoField)
                    {
                        Type _propType = field.FieldType;
                        ///IF abort condition
                        if (_propType.IsGenericType && _propType.GetGenericTypeDefinition().Equals(typeof(List<>))) { continue; }
                        ///IF abort condition
                        if (_propType.IsClass && _propType != typeof(string)) { continue; }

                        // Unwrapped for the same reason as the property columns.
                        if (_propType.IsGenericType && _propType.GetGenericTypeDefinition().Equals(typeof(Nullable<>))) { _propType = _propType.GetGenericArguments()[0]; }
                        // Only public instance fields become columns.
                        _dataTable.Columns.Add(field.Name, _propType);
                    }
                }
                finally { _dataTable.EndLoadData(); }
                #endregion
            }




            // Suspends notifications, index maintenance and constraints while the rows are added.
            _dataTable.BeginLoadData(); try // lockvalues to optimize performance of big datatables
            {
                #region COPY VALUES TO DATATABLE
                /// Lopping through the classes content
                /// if it has any of the used streamables (right now its List<> and class type)
                /// Mapping the IDs of sof far created rows to the datatable via the "foreignKeyID"
                /// In case of recursion List<MyClass1> is holding List<MyClass2> via list
                /// all the class values are stored with an fresh generated ID (that was increased by one)
                /// and the "foreignKeyID" is set to the rowID of it

                /// Example in table view
                /// No.     MyClass1    MyClass2.lstClass2  MyClass2.lstClass2.lstClass2
                /// 1 t     1           --                  --
                /// 2 t     2           --                  --
                /// 3 t                 2.1 p:2 t           --
                /// 4 t                 3.1 p:2 t           --
                /// 5 t                 4.1 p:2 t           --
                /// 6 t                 4.2 p:2 t           --
                /// 7 t                 5.1 p:2 t           --
                /// 8 t                 --                          8.1
                /// 9 t                 --                          9.1


                /// Is passed objekt a class derived from enumarable virtual functions?
                object _item = null; 
                // A null object adds no rows, but the table and its columns still exist.
                if (passedObj != null)
                {
                    // Only generic types are enumerated. A non-generic collection is stored as one
                    // row of its own public members.
                    IEnumerable _enumBase = null; // get enum interface. If not enumerable, then always run once
                    if (passedObj.GetType().IsGenericType) _enumBase = passedObj as IEnumerable;
                    // A generic non-enumerable object leaves the enumerator null, so it is added
                    // once.
                    IEnumerator _enumItem = (_enumBase != null) ? _enumBase.GetEnumerator() : null;
                    // Iterators (LINQ, yield) throw NotSupportedException on Reset; a fresh
                    // enumerator already stands before the first element.
                    if (_enumItem != null) try { _enumItem.Reset(); } catch (NotSupportedException) { }
                    // A null enumerator runs the loop body exactly once, and the break at the end
                    // stops it.
                    while ((_enumItem == null) || _enumItem.MoveNext())
                    {
                        /// Passed value for another recursion check
                        bool _hasSubList    = false;

                        List<PropertyInfo> _infoPropLists = new List<PropertyInfo>();
                        List<FieldInfo> _infoFieldLists = new List<FieldInfo>();
                        // Every item gets a new ID, and its LinkID points to the parent row in the
                        // calling table.
                        DataRow _dataRow = _dataTable.NewRow();
                        _dataRow["__LL__ID"]       = _rowID;
                        _dataRow["__LL__LinkID"]   = foreignKeyID;

                        if (_enumItem != null) { _item = _enumItem.Current; }
                        else { _item = passedObj; } // if not enumerable then insert only one object
                        if (_isValue) { _dataRow["Value"] = _item ?? DBNull.Value; _infoProp = new PropertyInfo[0]; _infoField = new FieldInfo[0]; }

                        /// If infopropiertes and infofields not set before, the information
                        /// is acquired only for the first object. All following ones will have sam class type
                        if (_infoProp == null) _infoProp = _item.GetType().GetProperties();
                        foreach (PropertyInfo prop in _infoProp)
                        {
                            if (prop.CanRead && prop.GetIndexParameters().Length == 0)
                            {
                                // Any class other than string is collected for recursion and never
                                // written to the row, so the same members are excluded here as
                                // when the columns were built.
                                if ((prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition().Equals(typeof(List<>))) || (prop.PropertyType.IsClass && prop.PropertyType != typeof(string)))
                                {
                                    _infoPropLists.Add(prop); _hasSubList = true; continue;
                                }
                                // Every property name must match a column. A member that exists
                                // only on a subtype makes the indexer throw.
                                _dataRow[prop.Name] = prop.GetValue(_item, null) ?? DBNull.Value; // if theres no value, then insert null
                            }
                        }

                        if (_infoField == null) _infoField = _item.GetType().GetFields();
                        foreach (FieldInfo field in _infoField)
                        {
                            // Applies the same split between value members and child members as
                            // for properties.
                            if ((field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition().Equals(typeof(List<>))) || (field.FieldType.IsClass && field.FieldType != typeof(string)))
                            {
                                _infoFieldLists.Add(field); _hasSubList = true; continue;
                            }
                            // Null becomes DBNull so the column can store it.
                            _dataRow[field.Name] = field.GetValue(_item) ?? DBNull.Value; // if theres no value, then insert null
                        }
                        // The row is added before the recursion, so the child rows can refer to
                        // its ID.
                        _dataTable.Rows.Add(_dataRow);

                        #region CHILD TABLE
                        ///In case that any content within the own class without Base interface was added again to its own datatable.
                        /// and at least one Property or Field with a Base interface was found, it has to be checked if this type (class)
                        /// was just added. If yes,no further proceeding can be tolerated or its leading into an endless recursion.
                        if (_hasSubList == true)
                        {
                            /// Add childs to data table.
                            /// Using subclasses in "passedObj" that have Base interfaces like List<> or other classes.
                            /// Refactoring variable for smarter reading of code.
                            Type _classTypeChild = null;
                                /// Recursion for all lists / enumeratables / object types that are referenced from this class
                                /// using "rowID" as the new "foreignKeyID" to establish the data connection to the previous table
                                foreach (PropertyInfo prop in _infoPropLists)
                                {
                                    // For a generic enumerable the element type T of its IEnumerable<T>
                                    // becomes the child table's type (List<T>: T, Dictionary<K,V>:
                                    // KeyValuePair<K,V>); other classes are used as they are.
                                    _classTypeChild = prop.PropertyType;
                                    Type _viewedType = _classTypeChild.IsGenericType ? (_classTypeChild.GetInterface("IEnumerable`1")?.GetGenericArguments()[0] ?? _classTypeChild) : _classTypeChild;
                                    // A type already on the current path is skipped, which stops
                                    // cycles such as a child pointing back to its parent. Siblings
                                    // of the same type are still processed because of the Remove
                                    // after the call.
                                    if (visitedTypeStack.Contains(_viewedType) == false) // Searching for "own" class that is recursevely added to its own data table. Cutting endless recursion
                                    {
                                        visitedTypeStack.Add(_viewedType);

                                        // The child table is named parentTable_Member. Example:
                                        // Orders with member Lines gives Orders_Lines, linked
                                        // through this row's ID.
                                        AddDataTableFromObject(dataSet, prop.GetValue(_item, null), _viewedType, tableName + "_" + prop.Name, _rowID, visitedTypeStack); ; // Recursive call of this function with the collected value of the property
                                        // Removed again after the call, so the stack only holds
                                        // the types on the current path.
                                        visitedTypeStack.Remove(_viewedType);
                                        /// for multipla tables with hierarchy use a relation, otherwise no point of reference.
                                        /// only the root objects needs to be queried against the database, further objects can be retrieved indirectly in code.
                                        /// unlimited columns being added with a relation between tables or object types. reference points are named allways after each instance loop.
                                        if (_rowID == 1) { dataSet.Relations.Add(new DataRelation(tableName + "2" + prop.Name, dataSet.Tables[tableName].Columns["__LL__ID"], dataSet.Tables[tableName + "_" + prop.Name].Columns["__LL__LinkID"])); }
                                    }
                                }

                                foreach (FieldInfo field in _infoFieldLists)
                                {
                                    _classTypeChild = field.FieldType;
                                    Type _viewedType = _classTypeChild.IsGenericType ? (_classTypeChild.GetInterface("IEnumerable`1")?.GetGenericArguments()[0] ?? _classTypeChild) : _classTypeChild;
                                    if (visitedTypeStack.Contains(_viewedType) == false)
                                    {
                                        visitedTypeStack.Add(_viewedType);
                                        // Field members recurse in the same way as properties,
                                        // with the same naming and cycle check.
                                        AddDataTableFromObject(dataSet, field.GetValue(_item), _viewedType, tableName + "_" + field.Name, _rowID, visitedTypeStack);
                                        visitedTypeStack.Remove(_viewedType);
                                        // Relation names have the form table2member. Example:
                                        // Orders2Lines.
                                        if (_rowID == 1) { dataSet.Relations.Add(new DataRelation(tableName + "2" + field.Name, dataSet.Tables[tableName].Columns["__LL__ID"], dataSet.Tables[tableName + "_" + field.Name].Columns["__LL__LinkID"])); }
                                    }
                                }
                        }
                        #endregion
                        //--------------
                        _rowID++;
                        //--------------
                        if (_enumItem == null) break;
                    }
                }
                #endregion
            }
            finally { _dataTable.EndLoadData(); }
        }

        /// <summary>
        /// Someone want to create a datatable from a generic List<T> of any object, or have some
        /// kind of object with internal reference to a List<T>. Furthermore any indirect generic List<T>
        /// contained within the object tree will also get its own DataTable.
        /// Result will be a DataSet with the main table containing the object and any related list items in
        /// a sub-table.
        /// This will work with List<MyClass1> as well as MyClass2.myContentList (List<MyObject1>).
        /// Any lazy-loaded properties may be resolved, but are not guaranteed to.
        /// Mapping the tables correctly together is done via a "__LL__ID" and "__LL__LinkID" column.
        /// </summary>
        /// <param name="baseInterface"></param>
        /// <param name="targetType"></param>
        /// <param name="baseTableName"></param>
        public DataSet ReturnDatasetFromEnumInterface( IEnumerable baseInterface, Type targetType, string baseTableName )
        {
            // Root rows get LinkID 0. A null table name would throw on Length, so callers pass ""
            // to use the type name.
            AddDataTableFromObject(resultSet, baseInterface, targetType, baseTableName, 0, null);
            // Returns the shared set, which also contains tables from earlier calls.
            return resultSet;
        }
    }
}
