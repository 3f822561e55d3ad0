/*
 * Presents a FastSerializableDataSet to the reporting engine as tables, relations, rows and
 * columns. OfficeKitDataProvider is the entry point. It wraps tables and relations on request
 * through EfficiencyCache instances keyed by name. It also translates each DataColumn into one or
 * more report-side column descriptors through LL20Helpers.ColumnConverter. The descriptors supply
 * the name, types and getter that OfficeKitDataColumnWrapper uses to turn a row's raw value into
 * content, or, in designer calls, into a sample schema value. Disposing the provider releases all
 * caches, and it releases the data set only when that was allowed at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using evrilix.Reporting.DataProviders;
using System.Collections;
using evrilix.Reporting;
using IxvoTia.OfficeKit.Shared;
using SimmoTech.Utils.Data;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    /// <summary>
    /// Describes one report-side column backed by a DataColumn. Because the getter converts the raw
    /// cell value, the column's DataType is given separately and can differ from the DataColumn's
    /// own type.
    /// </summary>
    internal class OfficeKitDataColumnWrapper : ITableColumn
    {
        /// <summary>
        /// The owning table is read through WeakRef's TypedTarget on each access, and
        /// GetSchemaValue goes through it to the provider to read IsDesignerCall.
        /// </summary>
        private WeakRef<OfficeKitTableWrapperCommon> ownerRef;
        internal OfficeKitTableWrapperCommon owner { get { return ownerRef.TypedTarget; } }

        private DataColumn dataColumn;
        string _columnName;
        Type type;
        LlFieldType fieldtype;
        /// <summary>
        /// Conversion applied by GetRowContent to each value exactly as read from the DataRow, so
        /// it also receives DBNull.Value for empty cells.
        /// </summary>
        GetContentDelegate getContent;

        public OfficeKitDataColumnWrapper(OfficeKitTableWrapperCommon owner, DataColumn dataColumn, string columnName, Type type, LlFieldType fieldType, GetContentDelegate getContent)
        {
            this.ownerRef = new WeakRef<OfficeKitTableWrapperCommon>(owner);
            this.dataColumn = dataColumn;
            this._columnName = columnName;
            this.type = type;
            this.fieldtype = fieldType;
            this.getContent = getContent;
        }

        #region ITableColumn Members

        public string ColumnName { get { return _columnName; } }

        public object Content
        {
            get { throw new NotImplementedException(); }
        }

        public Type DataType { get { return type; } }

        public LlFieldType FieldType { get { return fieldtype; } }

        #endregion

        internal delegate object GetContentDelegate(object value);

        /// <summary>
        /// Reads this column's raw value from the row's DataRow and passes it through the getter,
        /// so every row's content goes through the same conversion.
        /// </summary>
        internal object GetRowContent(OfficeKitTableRowWrapper Row)
        {
            return getContent(Row.RawValue(dataColumn));
        }

        /// <summary>
        /// Produces a sample value for the designer and returns DBNull outside designer calls.
        /// Nullable types are unwrapped first, so an int? column yields 1 as an int and a double?
        /// column yields 12.3456789.
        /// </summary>
        internal object GetSchemaValue()
        {
            if (!owner.owner.IsDesignerCall) return DBNull.Value;
            Type type = DataType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                type = type.GetGenericArguments()[0];

            if (type == typeof(string))
            {
                return ColumnName;
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Now;
            }
            // The same double constant is converted to the column type: a float column gets it
            // rounded to single precision, and a decimal column gets 12.3456789m.
            if ((type == typeof(float)) || (type == typeof(double)) || (type == typeof(decimal)))
            {
                return Convert.ChangeType(12.3456789, type);
            }
            if ((type == typeof(int)) || (type == typeof(long)) || (type == typeof(byte)))
            {
                return Convert.ChangeType(1, type);
            }
            // This field-type check has to stay before the general byte[] case below. Otherwise
            // such columns would get the ASCII bytes of their column name instead of the saved
            // icon bytes.
            if ((type == typeof(byte[])) && (FieldType == (LlFieldType)536870912))
            {
                using (var mstr = new System.IO.MemoryStream())
                {
                    System.Drawing.SystemIcons.WinLogo.Save(mstr);
                    return mstr.ToArray();
                }
            }
            if (type == typeof(bool))
            {
                return true;
            }
            if (type == typeof(byte[]))
            {
                {
                    return Encoding.ASCII.GetBytes(ColumnName);
                }
            }
            // Any other type, such as Guid, TimeSpan or char, has no sample and yields DBNull.
            return DBNull.Value;
        }

        /// <summary>
        /// Binds one column wrapper to one row. Content asks the column to convert this row's raw
        /// value through GetRowContent, while the name and types come from the column itself.
        /// </summary>
        internal sealed class RowDataWrapper : ITableColumn
        {
            WeakRef<OfficeKitDataColumnWrapper> ColumnRef;
            WeakRef<OfficeKitTableRowWrapper> RowRef;

            OfficeKitDataColumnWrapper Column { get { return ColumnRef.TypedTarget; } }
            OfficeKitTableRowWrapper Row { get { return RowRef.TypedTarget; } }

            public RowDataWrapper(OfficeKitDataColumnWrapper Column, OfficeKitTableRowWrapper Row)
            {
                this.ColumnRef = new WeakRef<OfficeKitDataColumnWrapper>(Column);
                this.RowRef = new WeakRef<OfficeKitTableRowWrapper>(Row);
            }

            public string ColumnName
            {
                get { return Column.ColumnName; }
            }
            bool contentSet = false;
            object _content = null;
            public object Content
            {
                get
                {
                    if (!contentSet)
                    {
                        _content = Column.GetRowContent(Row);
                    }
                    return _content;
                }
            }
            public Type DataType
            {
                get { return Column.DataType; }
            }
            public LlFieldType FieldType
            {
                get { return Column.FieldType; }
            }
        }
    }

    /// <summary>
    /// Implements the data provider over a FastSerializableDataSet. Tables and relations are built
    /// on first request through caches with factory methods, and column translations go through
    /// caches keyed by TranslateRequest.
    /// </summary>
    internal class OfficeKitDataProvider : IDataProvider, IDisposable
    {
        #region helper Classes
        /// <summary>
        /// Cache key for the translation maps: a qualified name plus the side it comes from.
        /// Equality and hash use only name and source, so a KIT request built from a DataColumn
        /// equals one built from the same "[Table].[Column]" string, and dataColumn takes no part.
        /// </summary>
        private class TranslateRequest
        {
            public string name { get; private set; }
            public Source source { get; private set; }
            public DataColumn dataColumn { get; private set; }

            public enum Source
            {
                KIT,
                LL
            }

            /// <summary>
            /// Builds a KIT-side key named "[Table].[Column]", for example "[TVorgang].[Nr]" for
            /// column Nr of table TVorgang, and keeps the column for GetColumnMappingImp.
            /// </summary>
            public TranslateRequest(DataColumn DataColumn)
            {
                this.name = string.Format("[{0}].[{1}]", DataColumn.Table.TableName, DataColumn.ColumnName);
                this.source = Source.KIT;
                this.dataColumn = DataColumn;
            }

            /// <summary>
            /// Name-only key, used for table and relation names and for LL-side column lookups.
            /// Since dataColumn stays null, such a request cannot be computed as a KIT column.
            /// </summary>
            public TranslateRequest(string name, Source source)
            {
                this.name = name;
                this.source = source;
                this.dataColumn = null;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is TranslateRequest)) return false;
                var other = obj as TranslateRequest;
                return (other.source == this.source) && (other.name == this.name);
            }

            public override int GetHashCode()
            {
                // XOR of the name and source hashes; name must not be null, or hashing throws
                // NullReferenceException.
                return this.name.GetHashCode() ^ this.source.GetHashCode();
            }

            public override string ToString()
            {
                return string.Format("[{0}] {1}", this.source, this.name);
            }
        }
        #endregion

        /// <summary>
        /// The caches are created with their factory methods before anything else. The column map
        /// also receives GetColumnMappingCacheItems, which lists the extra keys for a computed
        /// entry.
        /// </summary>
        public OfficeKitDataProvider(FastSerializableDataSet dataSet, bool allowDisposeDataSet, IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer Settings, bool IsDesignerCall = false)
        {
            this.IsDesignerCall = IsDesignerCall;
            _RelationsDic = new EfficiencyCache<string, OfficeKitTableRelationWrapper>(GetRelationImp);
            _TablesDic = new EfficiencyCache<string, OfficeKitTableWrapperCommon>(GetTableImp);
            _TableMap = new EfficiencyCache<TranslateRequest, string>(GetTableMappingImp);
            _RelationMap = new EfficiencyCache<TranslateRequest, string>(GetRelationMappingImp);
            _ColumnMap = new EfficiencyCache<TranslateRequest, LLColumnInfo>(GetColumnMappingImp, GetColumnMappingCacheItems);
            this.Settings = Settings;
            // One image cache is handed to ColumnConverter for every column and is disposed
            // together with the provider.
            ImageCache = LL20Helpers.CreateByteArray2BitmapCache();
            _DataSet = dataSet;
            _allowDisposeDataSet = allowDisposeDataSet;
        }

        public bool IsDesignerCall { get; set; }

        #region caching

        private EfficiencyCache<string, OfficeKitTableRelationWrapper> _RelationsDic;
        /// <summary>
        /// Factory for _RelationsDic: wraps the data set relation of that name.
        /// </summary>
        private OfficeKitTableRelationWrapper GetRelationImp(string relationName)
        {
            DataRelation r = this._DataSet.Relations[relationName];
            return new OfficeKitTableRelationWrapper(this, r);
        }
        public ITableRelation GetRelation(string relationName)
        {
            return _RelationsDic.Get(relationName);
        }


        private EfficiencyCache<string, OfficeKitTableWrapperCommon> _TablesDic;
        /// <summary>
        /// Factory for _TablesDic; an unknown table name yields null instead of a wrapper.
        /// </summary>
        private OfficeKitTableWrapperCommon GetTableImp(string tableName)
        {
            var table = this._DataSet.Tables[tableName];
            if (table == null)
                return null;
            return new OfficeKitTableWrapperCommon(this, table);
        }
        /// <summary>
        /// Each call returns a new OfficeKitTableWrapper around the shared common wrapper. The new
        /// wrapper obtains its own DataView in its constructor, so filters and sorts are applied to
        /// that wrapper's view.
        /// </summary>
        public ITable GetTable(string tableName)
        {
            var t = GetTableCommon(tableName);
            if (t != null)
                return new OfficeKitTableWrapper(t);
            return null;
        }
        internal OfficeKitTableWrapperCommon GetTableCommon(string tableName)
        {
            return _TablesDic.Get(tableName);
        }

        #endregion

        ReadOnlyCollection<ITableRelation> _Relations;
        public ReadOnlyCollection<ITableRelation> Relations
        {
            get
            {
                // Built on first access from every relation of the data set, in collection order,
                // and then kept; relations added to the data set later do not appear.
                if (_Relations == null)
                {
                    List<ITableRelation> relationWrappedList = new List<ITableRelation>();
                    foreach (DataRelation r in this._DataSet.Relations)
                    {
                        relationWrappedList.Add(GetRelation(r.RelationName));
                    }

                    _Relations = new ReadOnlyCollection<ITableRelation>(relationWrappedList);
                }

                return _Relations;
            }
        }

        public bool SupportsAnyBaseTable
        {
            get { return true; }
        }

        ReadOnlyCollection<ITable> _Tables;
        public ReadOnlyCollection<ITable> Tables
        {
            get
            {
                // Built once, like Relations. Each entry is a separate OfficeKitTableWrapper from
                // GetTable, so the listed tables keep their views across calls to Tables.
                if (_Tables == null)
                {
                    List<ITable> tablesWrappedList = new List<ITable>();
                    foreach (DataTable t in this._DataSet.Tables)
                    {
                        tablesWrappedList.Add(GetTable(t.TableName));
                    }
                    _Tables = new ReadOnlyCollection<ITable>(tablesWrappedList);
                }
                return _Tables;
            }
        }

        #region Mapping zwischen OfficeKit Datenstrukturen und Listlabel Datenstrukturen

        EfficiencyCache<TranslateRequest, string> _RelationMap;
        EfficiencyCache<TranslateRequest, string> _TableMap;
        EfficiencyCache<TranslateRequest, LLColumnInfo> _ColumnMap;

        /// <summary>
        /// Table and relation names map to themselves in both directions, as GetTableMappingImp and
        /// GetRelationMappingImp return the name unchanged; only columns have a real translation.
        /// </summary>
        internal string TranslateRelation2LL(string name)
        {
            return _RelationMap.Get(new TranslateRequest(name, TranslateRequest.Source.KIT));
        }

        internal string TranslateTable2LL(string name)
        {
            return _TableMap.Get(new TranslateRequest(name, TranslateRequest.Source.KIT));
        }

        /// <summary>
        /// KIT to LL: the key is built from the DataColumn, so a first lookup runs
        /// CreateColumnInfoForKIT for that column.
        /// </summary>
        internal LLColumnInfo TranslateColumn2LL(DataColumn DataColumn)
        {
            return _ColumnMap.Get(new TranslateRequest(DataColumn));
        }

        internal string TranslateRelation2KIT(string name)
        {
            return _RelationMap.Get(new TranslateRequest(name, TranslateRequest.Source.LL));
        }

        internal string TranslateTable2KIT(string name)
        {
            return _TableMap.Get(new TranslateRequest(name, TranslateRequest.Source.LL));
        }

        /// <summary>
        /// LL to KIT: the key "[table].[name]" has the same form as LLColumnDescriptor.MappingKey.
        /// GetColumnMappingImp throws for LL requests, so this resolves only names listed by
        /// GetColumnMappingCacheItems for a column already translated from the KIT side.
        /// </summary>
        internal LLColumnInfo TranslateColumn2KIT(string tableName, string name)
        {
            return _ColumnMap.Get(new TranslateRequest(string.Format("[{0}].[{1}]", tableName, name), TranslateRequest.Source.LL));
        }

        private string GetTableMappingImp(TranslateRequest request)
        {
            switch (request.source)
            {
                case TranslateRequest.Source.KIT:
                    return request.name;
                case TranslateRequest.Source.LL:
                default:
                    return request.name;
            }
        }

        private string GetRelationMappingImp(TranslateRequest request)
        {
            switch (request.source)
            {
                case TranslateRequest.Source.KIT:
                    return request.name;
                case TranslateRequest.Source.LL:
                default:
                    return request.name;
            }
        }

        /// <summary>
        /// Cache factory for column lookups. Only KIT requests that carry a DataColumn can be
        /// computed; every LL request, and a KIT request built from a plain name, ends in
        /// InvalidProgramException.
        /// </summary>
        private LLColumnInfo GetColumnMappingImp(TranslateRequest request)
        {
            switch (request.source)
            {
                case TranslateRequest.Source.KIT:
                    {
                        var dataColumn = request.dataColumn;
                        if (dataColumn == null)
                            throw new InvalidProgramException("KitColumn TranslateRequest not valid!");
                        return CreateColumnInfoForKIT(dataColumn);
                    }
                case TranslateRequest.Source.LL:
                default:
                    throw new InvalidProgramException("LLColumn TranslateRequest not valid!");
            }
        }

        /// <summary>
        /// Lists the keys under which one computed LLColumnInfo is filed: first the request,
        /// rebuilt without its DataColumn (equality ignores that field), then one LL key for each
        /// descriptor whose name differs from the KIT column name. Example: KIT column Preis of
        /// table T with descriptors Preis and PreisText yields KIT "[T].[Preis]" and LL
        /// "[T].[PreisText]".
        /// </summary>
        private IEnumerable<KeyValuePair<TranslateRequest, LLColumnInfo>> GetColumnMappingCacheItems(TranslateRequest request, LLColumnInfo ColumnInfo)
        {
            yield return new KeyValuePair<TranslateRequest, LLColumnInfo>(new TranslateRequest(request.name, request.source), ColumnInfo);
            if (ColumnInfo.LLColumns != null)
                foreach (var llColumn in ColumnInfo.LLColumns)
                    if (llColumn.ColumnName != ColumnInfo.KITColumnName)
                        yield return new KeyValuePair<TranslateRequest, LLColumnInfo>(new TranslateRequest(llColumn.MappingKey, TranslateRequest.Source.LL), ColumnInfo);
        }

        /// <summary>
        /// Asks ColumnConverter for a base name and for parallel arrays of suffixes, getters, field
        /// types and data types, with one entry per report-side column. A null base name yields an
        /// LLColumnInfo without descriptors.
        /// </summary>
        private LLColumnInfo CreateColumnInfoForKIT(DataColumn Column)
        {
            string[] nameSuffix; 
            OfficeKitDataColumnWrapper.GetContentDelegate[] getterList;
            LlFieldType[] fieldTypes;
            Type[] dataTypes;

            var baseName = LL20Helpers.ColumnConverter(new DataColumnParser.DataColumnParseResult(Column.ColumnName), Column.DataType, Column.AllowDBNull, this.Settings, ImageCache, out nameSuffix,
                out getterList, out fieldTypes, out dataTypes);
            if (baseName == null)
            {
                return new LLColumnInfo(Column.ColumnName, Column.DataType, null);
            }
            else
            {
                // In table TVorgang the KopfText column, and in table TVorgangDetail the
                // Bezeichnung column, have their string-typed outputs read through
                // LL20Helpers.CleanWeidezaunGetter instead of the converter's getter. Every other
                // descriptor keeps its getter.
                bool checkMakeInvalidStrings = false;
                switch (baseName)
                {
                    case "KopfText":
                        checkMakeInvalidStrings = Column.Table.TableName.Equals("TVorgang");
                        break;
                    case "Bezeichnung":
                        checkMakeInvalidStrings = Column.Table.TableName.Equals("TVorgangDetail");
                        break;
                    default:
                        break;
                }

                LLColumnDescriptor[] llColumnDescriptor = new LLColumnDescriptor[nameSuffix.Length];
                // All arrays are read with the same index, so ColumnConverter must return them
                // with equal lengths, and nameSuffix decides the count. For example, base "Preis"
                // with suffix "" gives the column "Preis".
                for (int i = 0; i < nameSuffix.Length; i++)
                {
                    var columnName = baseName + nameSuffix[i];
                    var fieldType = fieldTypes[i];
                    var dataType = dataTypes[i];
                    var getterOfCol = checkMakeInvalidStrings && dataType == typeof(string) ? new OfficeKitDataColumnWrapper.GetContentDelegate(LL20Helpers.CleanWeidezaunGetter) : getterList[i];
                    llColumnDescriptor[i] = new LLColumnDescriptor(columnName, dataType, fieldType, getterOfCol, Column.Table.TableName);
                }
                return new LLColumnInfo(Column.ColumnName, Column.DataType, llColumnDescriptor);
            }
        }

        #endregion Mapping zwischen OfficeKit Datenstrukturen und Listlabel Datenstrukturen

        #region Settings

        public IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer Settings { get; private set; }

        public EfficiencyCache<byte[], System.Drawing.Bitmap> ImageCache { get; private set; }

        #endregion Settings

        #region IDisposable

        private FastSerializableDataSet _DataSet;
        private bool _allowDisposeDataSet;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool _disposing = false;
        bool _disposed = false;
        /// <summary>
        /// True only while Dispose runs, because _disposing is set at its start and _disposed at
        /// its end.
        /// </summary>
        public bool Disposing { get { return (_disposing && !_disposed); } }
        public bool Disposed { get { return _disposed; } }

        /// <param name="disposing">Disposiert er die manageten Ressourcen?</param>
        protected void Dispose(bool disposing)
        {
            // Called with true from Dispose and with false from the finalizer. Only the true path
            // disposes the caches and the data set, while both paths drop all references, so later
            // use of the provider meets null fields.
            _disposing = true;
            if (disposing)
            {
                if (ImageCache != null) ImageCache.Dispose();
                if (_ColumnMap != null) _ColumnMap.Dispose();
                if (_TableMap != null) _TableMap.Dispose();
                if (_RelationMap != null) _RelationMap.Dispose();
                if (_TablesDic != null) _TablesDic.Dispose();
                if (_RelationsDic != null) _RelationsDic.Dispose();

                // The data set is disposed only when allowDisposeDataSet was true at construction;
                // otherwise it stays with the caller and is only released below.
                if (_DataSet != null && _allowDisposeDataSet)
                {
                    _DataSet.Dispose();
                    _DataSet = null;
                }
            }
            this.Settings = null;
            ImageCache = null;
            _ColumnMap = null;
            _TableMap = null;
            _RelationMap = null;
            _TablesDic = null;
            _RelationsDic = null;
            _Tables = null;
            _Relations = null;
            _DataSet = null;
            _disposed = true;
        }

        /// <summary>
        /// Finalizer path: skips the managed cleanup and only clears fields. Dispose suppresses it,
        /// so it does not run after an explicit Dispose.
        /// </summary>
        ~OfficeKitDataProvider()
        {
            Dispose(false);
        }

        #endregion IDisposable
    }

    #region Mapping zwischen OfficeKit Datenstrukturen und Listlabel Datenstrukturen

    /// <summary>
    /// Result of translating one DataColumn: its name and type plus the report-side descriptors, or
    /// null descriptors when ColumnConverter returned no base name.
    /// </summary>
    internal sealed class LLColumnInfo
    {
        public LLColumnInfo(string KITColumnName, Type KITColumnType, LLColumnDescriptor[] LLColumns)
        {
            this.KITColumnName = KITColumnName;
            this.KITColumnType = KITColumnType;
            this.LLColumns = LLColumns;
        }

        internal string KITColumnName { get; private set; }
        internal System.Type KITColumnType { get; private set; }
        internal LLColumnDescriptor[] LLColumns { get; private set; }
    }

    /// <summary>
    /// One report-side column: its name, types and getter, plus the owning table, whose name forms
    /// MappingKey "[table].[column]" for LL-side lookups.
    /// </summary>
    internal sealed class LLColumnDescriptor
    {
        private string tableName;

        public LLColumnDescriptor(string ColumnName, Type FieldDataType, LlFieldType FieldType, OfficeKitDataColumnWrapper.GetContentDelegate Getter, string TableName)
        {
            this.ColumnName = ColumnName;
            this.FieldDataType = FieldDataType;
            this.FieldType = FieldType;
            this.Getter = Getter;
            this.tableName = TableName;
        }

        internal string MappingKey { get { return string.Format("[{0}].[{1}]", tableName, ColumnName); } }

        internal string ColumnName { get; private set; }
        internal Type FieldDataType { get; private set; }
        internal LlFieldType FieldType { get; private set; }
        internal OfficeKitDataColumnWrapper.GetContentDelegate Getter { get; private set; }
    }

    #endregion Mapping zwischen OfficeKit Datenstrukturen und Listlabel Datenstrukturen
}
