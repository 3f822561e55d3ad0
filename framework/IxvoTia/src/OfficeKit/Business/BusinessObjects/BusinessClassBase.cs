/*
 * Wraps one DataRow in a business object whose typed properties are emitted at run time: the
 * static factories find or build, in one dynamic module, a subclass per table shape and base type,
 * and its constructor binds the table and a row index. Generated column accessors call GetProperty
 * and SetProperty by column ordinal; these raise per-column events from EventArrays, hold writes
 * in EditTable while IEditableObject editing is on, commit through init/exit and raise
 * PropertyChanged. Child relations become filtered detail lists from GetDetails, and parent
 * relations become ChoiceBusinessObject instances from GetChoice that track the foreign key
 * column. Validation events feed IDataErrorInfo, and Dispose releases lists, choices, handlers and
 * table subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Reflection.Emit;
using System.Security;
using System.Security.Permissions;
using IxvoTia.OfficeKit.Business.Validation;
using IxvoTia.OfficeKit.Business.TypeDescription;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using SimmoTech.Utils.Data;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.Shared.DataRowErrorHandling;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
    /// <summary>
    /// Klasse um Wrap-Klassen für einen DataRow zu erstellen!<br/>
    /// Um via IEditableObject die Daten in den DataRow schreiben zu können, müssen diese Parameter als<br/>
    /// read/write Properties ausgeführt sein, die die von der DataRow geerbten SetProperty und GetProperty Methoden nutzen!.
    /// </summary>
    public class BusinessClassBase : INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IValidationManager, IBusinessTypeDescriptor, IBusinessTypeDescriptorSources, IBusinessEventArrays, SimmoTech.Utils.Serialization.IFastSerializeAsNull, IDisposable
    {
        #region Dispose & Finalize

        public const string ROWSBO = "__RowsBusinessObject";

        /// <summary>
        /// Filled by GetPropertyName on first use. Slot i holds the name of the property whose
        /// BusinessPropertySortingIndexAttribute position is i, and positions no property claims
        /// hold null.
        /// </summary>
        private List<string> PropertyNames;

        /// <summary>
        /// Allocates one slot per event type, seven in all (NumOfArrayEventTypes).
        /// EnsureEntryExists creates each slot's handler list on first use. The generated subclass
        /// constructors call this parameterless constructor before they bind the table and the row.
        /// </summary>
        public BusinessClassBase()
        {
            EventArrays = new List<EventHandler<EventArgs>>[NumOfArrayEventTypes];
        }

        /// <summary>
        /// Runs only when Dispose() was not called. With disposing false, the protected Dispose
        /// releases nothing, because the managed members it would touch may already be finalized.
        /// </summary>
        ~BusinessClassBase()
        {
            Dispose(false); // It is better to set explicit disposal behaviour 'disposing' for non-managed object like handles.
        }

        /// <summary>
        /// Choice objects disposed below dispose their owner again, and the Disposing flag makes
        /// that nested call return at once. IsDisposed is set only after the protected Dispose has
        /// finished, so any later call is a no-op.
        /// </summary>
        public void Dispose()
        {
            if (Disposing || IsDisposed) return;

            Disposing = true;
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
            Disposing = false;
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        public bool Disposing
        {
            get;
            private set;
        }

        /// <summary>
        /// Each member is first read into a local and its field nulled, and only then disposed or
        /// cleared. A re-entrant call therefore finds nothing left to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                BusinessTypeDescriptor.BusinessAccessSources S = Sources;
                if (S != null)
                {
                    Sources = null;
                    S.Dispose();
                }
                // Clearing each per-column list drops the references this object holds to
                // subscribers of its property events.
                List<EventHandler<EventArgs>>[] Events = EventArrays;
                if (Events != null)
                {
                    EventArrays = null;
                    for (int i = 0; i < Events.Length; i++)
                    {
                        List<EventHandler<EventArgs>> CurrEventList = Events[i];
                        if (CurrEventList != null)
                        {
                            CurrEventList.Clear();
                        }
                        Events[i] = null;
                    }
                }
                // Disposing each choice object calls back into this object's Dispose. That call
                // returns immediately because Disposing is still set.
                Dictionary<int, ChoiceBusinessObject> CBO = Choices;
                if (CBO != null)
                {
                    Choices = null;
                    foreach (ChoiceBusinessObject CurrCBO in CBO.Values)
                    {
                        if (CurrCBO != null) CurrCBO.Dispose();
                    }
                }
                Dictionary<int, BusinessClassCollection> Dets = Details;
                if (Dets != null)
                {
                    Details = null;
                    foreach (KeyValuePair<int, BusinessClassCollection> CurrCol in Dets)
                    {
                        if (CurrCol.Value != null) CurrCol.Value.Dispose();
                    }
                    Dets.Clear();
                }
                // SetDataTable(null) unhooks RowChanged and ColumnChanged, so the table no longer
                // reaches this object through those handlers.
                _DataRow = null;
                SetDataTable(null);
                PropertyChanged = null;
                RelationDataRequest = null;
                Validated = null;
                Validating = null;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// GetProperty passes the column ordinal as EventIndex, so the handlers registered for that
        /// column in the beforeGet slot run before the value is read.
        /// </summary>
        protected void OnBeforePropertyGet(int EventIndex)
        {
            ((IBusinessEventArrays)this).RaiseEvent(beforeGet, EventIndex, EventArgs.Empty);
        }

        protected void OnBeforePropertySet(int EventIndex, BeforePropertySetExtraArg XArg)
        {
            ((IBusinessEventArrays)this).RaiseEvent(beforeChange, EventIndex, XArg);
        }

        protected void OnAfterPropertyGet(int EventIndex)
        {
            ((IBusinessEventArrays)this).RaiseEvent(afterGet, EventIndex, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the afterChange handlers of the column. These can include RefreshDetailsTrigger,
        /// which FillDetailList adds on parent key columns, and RefIdChangedInSource, which a
        /// ChoiceBusinessObject adds on its foreign key column. It then raises PropertyChanged with
        /// the name mapped from the index.
        /// </summary>
        protected void OnAfterPropertySet(int EventIndex)
        {
            ((IBusinessEventArrays)this).RaiseEvent(afterChange, EventIndex, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(GetPropertyName(EventIndex)));
        }

        /// <summary>
        /// Builds the index-to-name list once per instance from each public property's sorting
        /// index, which the generated properties set to a column ordinal. The list is padded with
        /// nulls, so positions 0 and 3 give [A, null, null, B]. A property met later in
        /// GetProperties order replaces an earlier one at the same position. An index past the
        /// highest position throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetPropertyName(int Index)
        {
            if (PropertyNames == null)
            {
                PropertyInfo[] PIs = this.GetType().GetProperties();
                PropertyNames = new List<string>(PIs.Length);
                foreach (PropertyInfo CurrPI in PIs)
                {
                    int Pos = -1;
                    BusinessPropertySortingIndexAttribute CurrAtt = Attribute.GetCustomAttribute(CurrPI, typeof(BusinessPropertySortingIndexAttribute), true) as BusinessPropertySortingIndexAttribute;
                    if (CurrAtt != null)
                    {
                        Pos = CurrAtt.Position;
                    }
                    if (Pos > -1)
                    {
                        while (PropertyNames.Count <= Pos)
                        {
                            PropertyNames.Add(null);
                        }
                        PropertyNames[Pos] = CurrPI.Name;
                    }
                }
            }
            return PropertyNames[Index];
        }
        #endregion //Events

        #region Row und Table-Verwaltung

        /// <summary>Adapter DataSource fuer diese Instanz in Bezug auf den DataTable auf den der die DataRow(s) aus Sicht dieser Instanz referenziert/bezieht.<br/></summary>
        private DataTable _DataTable = null;
        /// <summary>DataRow-Instanz mit den genutzten Daten in Bezug auf den DataTable auf den die Property Datarow refrenziert.<br/></summary>
        private DataRow _DataRow = null;
        /// <summary>InitialIndex der nach möglichem Auflösen von _DataRow weiterbesteht</summary>
        private int _RowIndex;

        /// <summary>Cache for decoupled acces on DataRowErrorInfo</summary>
        private DataRowErrorInfo RowErrorInfoCache;

        /// <summary>
        /// Set while _SetProperty writes to the row, so the table's ColumnChanged and RowChanged
        /// handlers ignore this object's own writes. SetProperty raises afterChange itself; without
        /// the flag, each change would be reported twice.
        /// </summary>
        private bool IsInsideSet;

        /// <summary>Solange eine neue Zeile ihre Vorgaben bekommt, hängt exit() sie noch nicht an die Tabelle.</summary>
        private bool IsCreatingRow;

        /// <summary>
        /// Detail lists made by GetDetails, keyed by relation index in _DataTable.ChildRelations.
        /// RefreshDetails moves an entry whose relation no longer matches to a new index or to a
        /// negative key.
        /// </summary>
        private Dictionary<int, BusinessClassCollection> Details;

        /// <summary>
        /// Choice objects made by GetChoice, keyed by relation index in _DataTable.ParentRelations.
        /// </summary>
        private Dictionary<int, ChoiceBusinessObject> Choices;

        /// <summary>
        /// Moves the RowChanged and ColumnChanged subscriptions from the previous table to the new
        /// one. Assigning the same table twice still leaves a single subscription. The generated
        /// constructors pass the table named by DataMember, and Dispose passes null.
        /// </summary>
        protected void SetDataTable(DataTable DataTable)
        {
            if (_DataTable != null)
            {
                _DataTable.RowChanged -= _DataTable_RowChanged;
                _DataTable.ColumnChanged -= _DataTable_ColumnChanged;
            }
            _DataTable = DataTable;
            if (_DataTable != null)
            {
                _DataTable.RowChanged += _DataTable_RowChanged;
                _DataTable.ColumnChanged += _DataTable_ColumnChanged;
            }
        }

        /// <summary>
        /// Request Delegate for late binding of detail list via external GetRows(relation) logic. 
        /// </summary>
        public delegate void RelationDataRequestHandler(object sender, RelationDataRequestEventArgs e);

        /// <summary>
        /// Hands the parent's key values, in parent column order, and the relation to
        /// RelationDataRequest subscribers before FillDetailList binds the list.
        /// </summary>
        public sealed class RelationDataRequestEventArgs : EventArgs
        {
            #region Construct / Destruct
            public RelationDataRequestEventArgs(List<object> ParentKeyObjectValues, DataRelation Relation)
            {
                _ParentKeyObjectValues = ParentKeyObjectValues;
                _Relation = Relation;
            }
            #endregion

            #region Properties
            private List<object> _ParentKeyObjectValues;
            public List<object> ParentKeyObjectValues { get { return _ParentKeyObjectValues; } }

            private DataRelation _Relation;
            public DataRelation Relation { get { return _Relation; } }

            /// <summary>
            /// When RelationDataRequest has subscribers, FillDetailList binds the detail list only
            /// if this flag is true once the event returns.
            /// </summary>
            public bool Handled;
            #endregion
        }

        /// <summary>
        /// With no subscriber, FillDetailList binds the list straight away. With subscribers, it
        /// binds only when Handled was set during the call.
        /// </summary>
        public event RelationDataRequestHandler RelationDataRequest;

        /// <summary>
        /// Reflection handle to a non-public DataTable field. The lookup runs on the first call and
        /// is repeated on each call for as long as it keeps returning null.
        /// </summary>
        private static FieldInfo inDataLoad = null;
        /// <summary>
        /// Reads the table's non-public load flag through reflection, asserting unrestricted
        /// ReflectionPermission for the read. Returns false when the field cannot be found.
        /// </summary>
        private static bool IsInDataLoad(DataTable t)
        {
            if (inDataLoad == null)
            {
                inDataLoad = typeof(DataTable).GetField("inDataLoad", BindingFlags.Instance | BindingFlags.NonPublic);
            }
            if (inDataLoad != null)
            {
                ReflectionPermission RP = new ReflectionPermission(PermissionState.Unrestricted);
                RP.Assert();
                return (bool)inDataLoad.GetValue(t);
            }
            return false;
        }
        #region Edit/Set distraction
        /// <summary>
        /// Turns a change to a column of the bound row, made anywhere outside _SetProperty, into
        /// the afterChange handlers and PropertyChanged for that column's ordinal. Changes to other
        /// rows fail the reference check and are ignored.
        /// </summary>
        private void _DataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (!IsInsideSet && object.ReferenceEquals(e.Row, _DataRow))
            {
                OnAfterPropertySet(e.Column.Ordinal);
            }
        }

        /// <summary>
        /// Only a Change action on the bound row that left errors is handled. All other actions and
        /// rows are ignored.
        /// </summary>
        private void _DataTable_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (!IsInsideSet && object.ReferenceEquals(e.Row, _DataRow))
            {
                switch (e.Action)
                {
                    case DataRowAction.Change:
                        if (e.Row.HasErrors)
                        {

                            RowErrorInfoCache = DataRowErrorInfo.GetActualDataErrorInfo(RowErrorInfoCache, e.Row);

                            // The outer key is used as a column name in the table. Each inner
                            // entry pairs a description with an XML node, and each pair becomes
                            // one failed ValidationResult carrying the node's XML as its message.
                            foreach (KeyValuePair<string, TypeErrorDictionary> CurrColEntry in RowErrorInfoCache.GetColumnTypedErrorInfos())
                            {
                                DataColumn C = e.Row.Table.Columns[CurrColEntry.Key];
                                // One result collection per column. A column with no entries
                                // raises nothing, and one with entries raises the validated slot
                                // at that column's ordinal.
                                ValidationResultCollection VRC = new ValidationResultCollection();
                                foreach (KeyValuePair<string, System.Xml.XmlNode> CurrEntry in CurrColEntry.Value)
                                {
                                    ValidationResult VR = new ValidationResult();
                                    VRC.Add(VR);
                                    VR.TypeOfValidation = ValidationResult.ValidationType.DataRowErrorXML;
                                    VR.Message = CurrEntry.Value.OuterXml;
                                    VR.ValidationDescription = CurrEntry.Key;
                                    VR.Result = false;
                                }
                                if (VRC.Count > 0)
                                {
                                    ((IBusinessEventArrays)this).RaiseEvent(validated, C.Ordinal, new ValidationEventArgs(null, VRC));
                                }

                            }
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Setzt den Index einer DataRow in der, DataTable-Instanz _DataTable, auf die die DataRow-Instanz _DataRow referenziert um! DataRow kann dann auch null sein!
        /// Außerdem wird das BO auf den neuen DataRow neu gebunden.
        /// </summary>
        /// <param name="RowIndex"></param>
        protected bool SetRowIndex(int RowIndex)
        {
            // An index at or past the row count is refused and the binding stays unchanged; the
            // generated constructor then throws. Negative indexes pass, so -1 is accepted, and the
            // DataRow getter later turns it into a new row. _DataTable must already be set, which
            // the constructor does first.
            if (RowIndex >= _DataTable.Rows.Count) return false;
            _RowIndex = RowIndex;
            // Dropping the cached row makes the next DataRow access resolve the row at the new
            // index, or create one.
            _DataRow = null;
            return true;
        }

        /// <summary>
        /// Before a row is resolved, this returns the stored index as given, which may be -1. After
        /// that, it returns the row's current position, which follows inserts and deletes ahead of
        /// it, or -1 once the row is no longer in the table.
        /// </summary>
        protected int GetRowIndex()
        {
            if (_DataRow == null)
            {
                return _RowIndex;
            }
            if (_DataTable != null)
            {
                return _DataTable.Rows.IndexOf(_DataRow);
            }
            return -1;
        }

        #endregion

        #region Property-Zugriff
        /// <summary>
        /// Resolves the row on first access. An index inside the table binds that existing row; any
        /// other index creates one, as described below.
        /// </summary>
        private DataRow DataRow
        {
            get
            {
                if (_DataRow == null && _DataTable != null)
                {
                    if (_RowIndex >= 0 && _RowIndex < _DataTable.Rows.Count)
                    {
                        _DataRow = _DataTable.Rows[_RowIndex];
                    }
                    else
                    {
                        // An index outside the table, such as -1 from BusinessClassFactoryNew,
                        // yields a fresh row. _DataRow is assigned before the loop because each
                        // _SetProperty below re-enters this getter through init() and exit().
                        // Those calls leave the detached row out of the table (IsCreatingRow);
                        // the exit() after the loop adds it once every column has its value.
                        _DataRow = _DataTable.NewRow();
                        IsCreatingRow = true;
                        foreach (DataColumn CurrDC in _DataTable.Columns)
                        {
                            // Nullable columns start as DBNull, which also replaces any
                            // DefaultValue NewRow put in. Non-nullable, non-unique columns get
                            // getDefault's value, for example -1 for Int32. Unique,
                            // non-autoincrement columns get getUnique's next value. Unique
                            // autoincrement columns keep the value NewRow assigned.
                            if (CurrDC.AllowDBNull)
                            {
                                _SetProperty(CurrDC.Ordinal, DBNull.Value);
                            }
                            else if (!CurrDC.Unique)
                            {
                                _SetProperty(CurrDC.Ordinal, getDefault(CurrDC.DataType, CurrDC.DefaultValue));
                            }
                            else if (!CurrDC.AutoIncrement)
                            {
                                _SetProperty(CurrDC.Ordinal, getUnique(CurrDC));
                            }
                        }
                        IsCreatingRow = false;
                        exit();
                    }
                }
                return _DataRow;
            }
        }

        private object getUnique(DataColumn Col)
        {
            if (Col.DataType == typeof(int))
            {
                // The next value is the last row's value plus one: 41 in the last row gives 42.
                // This follows row order, not the column maximum. An empty table starts at 1.
                return _DataTable.Rows.Count == 0 ? 1 : (int)_DataTable.Rows[_DataTable.Rows.Count - 1][Col] + 1;
            }
            // Same as for int. The sum is an int, so a last value of 7 yields 8 boxed as int, and
            // the byte column converts it when it is assigned.
            if (Col.DataType == typeof(byte))
            {
                return _DataTable.Rows.Count == 0 ? 1 : (byte)_DataTable.Rows[_DataTable.Rows.Count - 1][Col] + 1;
            }
            // Other types fall back to the column or type default, so a unique string column with
            // no DefaultValue gets string.Empty.
            return getDefault(Col.DataType, Col.DefaultValue);
        }

        /// <summary>
        /// Read path of each generated column getter: beforeGet handlers, then the value from
        /// _GetProperty (a pending edit value, the row value or a default), then afterGet handlers.
        /// The attributes assert full trust for the call under code access security.
        /// </summary>
        [SecurityCritical]
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        protected object GetProperty(int PropertyIndex)
        {
            OnBeforePropertyGet(PropertyIndex);
            object Value = _GetProperty(PropertyIndex);
            OnAfterPropertyGet(PropertyIndex);
            return Value;
        }

        /// <summary>
        /// Write path of each generated setter. Nothing is written or raised when the new value
        /// equals the current one. beforeChange handlers receive the BeforePropertySetExtraArg, and
        /// the comparison is repeated afterwards, so the write happens only if actualValue and
        /// newValue still differ.
        /// </summary>
        [SecurityCritical]
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        protected void SetProperty(int PropertyIndex, object value)
        {
            // The current value comes through _GetProperty, so a DBNull cell is compared as its
            // default. Writing -1 to a null Int32 column counts as no change and is skipped.
            BeforePropertySetExtraArg XArg = new BeforePropertySetExtraArg(_GetProperty(PropertyIndex), value);
            if (!XArg.actualValue.Equals(XArg.newValue))
            {
                OnBeforePropertySet(PropertyIndex, XArg);
                if (!XArg.actualValue.Equals(XArg.newValue))
                {
                    // Between BeginEdit and EndEdit the value waits in EditTable; EndEdit writes
                    // it to the row, CancelEdit drops it.
                    if (editing)
                    {
                        EditTable[PropertyIndex] = XArg.newValue;
                    }
                    else
                    {
                        _SetProperty(PropertyIndex, XArg.newValue);
                    }
                    OnAfterPropertySet(PropertyIndex);
                }
            }
        }

        /// <summary>
        /// Writes straight to the row without property events. init() opens a row edit, and the
        /// write runs with IsInsideSet set so the table handlers stay silent. exit() in finally
        /// adds a detached row to the table and ends the edit, even when the assignment throws.
        /// </summary>
        protected void _SetProperty(int PropertyIndex, object value)
        {
            init();
            IsInsideSet = true;
            try
            {
                // DateTime.MinValue is the default getDefault hands out for DateTime, so writing
                // it back stores DBNull. A date read from a null cell and written again stays
                // null.
                if (value is DateTime && (DateTime)value == DateTime.MinValue)
                {
                    DataRow[PropertyIndex] = DBNull.Value;
                    return;
                }
                DataRow[PropertyIndex] = value;
            }
            finally
            {
                IsInsideSet = false;
                exit();
            }
        }

        protected object _GetProperty(int PropertyIndex)
        {
            // A value set since BeginEdit is read from EditTable until EndEdit or CancelEdit; a
            // pending null reads like the DBNull the row would hold for it.
            object Value = editing && EditTable.ContainsKey(PropertyIndex) ? EditTable[PropertyIndex] : DataRow[PropertyIndex];
            // Null and DBNull are replaced by the column's DefaultValue, or without one by
            // getDefault's type default. A null Int32 cell therefore reads as -1 and a null string
            // as string.Empty, and callers cannot tell a stored default from a null.
            if (Value == DBNull.Value || Value == null)
            {
                Value = getDefault(_DataTable.Columns[PropertyIndex].DataType, _DataTable.Columns[PropertyIndex].DefaultValue);
            }
            return Value;
        }

        /// <summary>
        /// The column's own DefaultValue wins when set. Otherwise the switch is on the CLR type
        /// name: Int16, Int32 and Int64 give -1, Byte 0, Decimal, Single and Double 0, Boolean
        /// false, String empty, Byte[] an empty array, DateTime MinValue, and other types null.
        /// Each value is boxed as that exact type, because the generated getters unbox to the
        /// column type; an Int64 default boxed as int would not unbox.
        /// </summary>
        private object getDefault(Type DataType, object DataDefault)
        {
            if (DataDefault != null && DataDefault != DBNull.Value)
            {
                return DataDefault;
            }
            switch (DataType.Name)
            {
                case "String":
                    return string.Empty;
                case "Decimal":
                    return decimal.Zero;
                case "Integer":
                    return -1;
                case "Int32":
                    return -1;
                case "Int64":
                    return -1L;
                case "Int16":
                    return (short)-1;
                case "Single":
                    return 0f;
                case "Double":
                    return 0d;
                case "Boolean":
                    return false;
                case "Byte[]":
                    return new byte[0];
                case "Byte":
                    return (byte)0;
                case "DateTime":
                    return DateTime.MinValue;
                default:
                    return null;
            }
        }
        #endregion //Property-Zugriff

        #region Details & Choices
        /// <summary>
        /// Re-keys and refills the cached detail lists; RefreshDetailsTrigger calls it when a
        /// parent key column changes. An entry whose DataMember differs from the child table of the
        /// relation at its key is looked up by child table name. It moves to that relation's index
        /// if one is found, otherwise to a negative key. Changes are collected first and applied
        /// after the loop, because the dictionary cannot change while it is enumerated.
        /// </summary>
        protected void RefreshDetails()
        {
            Stack<KeyValuePair<int, BusinessClassCollection>> OutdatedEntries = new Stack<KeyValuePair<int, BusinessClassCollection>>();
            Stack<KeyValuePair<int, BusinessClassCollection>> ReindexedEntries = new Stack<KeyValuePair<int, BusinessClassCollection>>();
            Dictionary<string, DataRelation> RelationsByChildTable = null;
            foreach (KeyValuePair<int, BusinessClassCollection> CurrEntry in Details)
            {
                if (!string.IsNullOrEmpty(CurrEntry.Value.DataMember))
                {
                    DataRelation CurrDR = null;
                    try
                    {
                        // A key no longer inside ChildRelations throws. The empty catch leaves
                        // CurrDR null, so the entry is treated as mismatched.
                        CurrDR = _DataTable.ChildRelations[CurrEntry.Key];
                    }
                    catch
                    {
                    }
                    string ChildTableName = CurrDR != null ? CurrDR.ChildTable.TableName : null;
                    if (!string.Equals(CurrEntry.Value.DataMember, ChildTableName))
                    {
                        // Built at most once per call, and only when a mismatch occurs. Add throws
                        // ArgumentException if two child relations lead to the same table name.
                        if (RelationsByChildTable == null)
                        {
                            RelationsByChildTable = new Dictionary<string, DataRelation>();
                            foreach (DataRelation ChildDR in _DataTable.ChildRelations)
                            {
                                RelationsByChildTable.Add(ChildDR.ChildTable.TableName, ChildDR);
                            }
                        }
                        if (!RelationsByChildTable.TryGetValue(CurrEntry.Value.DataMember, out CurrDR))
                        {
                            CurrDR = null;
                        }
                        OutdatedEntries.Push(CurrEntry);
                        int NewKey;
                        if (CurrDR != null)
                        {
                            NewKey = _DataTable.ChildRelations.IndexOf(CurrDR);
                        }
                        else if (CurrEntry.Key != 0)
                        {
                            // With no relation found, the entry is given a negative key, which
                            // FillDetailList skips: key 3 becomes -3.
                            NewKey = -Math.Abs(CurrEntry.Key);
                        }
                        else
                        {
                            // Key 0 has no negative form, so this fixed negative key is used for
                            // it instead.
                            NewKey = -2147483646;
                        }
                        ReindexedEntries.Push(new KeyValuePair<int, BusinessClassCollection>(NewKey, CurrEntry.Value));
                    }
                }
            }
            // All removals run before any addition, so an entry can move onto a key that another
            // entry is leaving. If a key is still held by an entry that did not move, Add throws.
            while (OutdatedEntries.Count > 0)
            {
                Details.Remove(OutdatedEntries.Pop().Key);
            }
            while (ReindexedEntries.Count > 0)
            {
                KeyValuePair<int, BusinessClassCollection> Entry = ReindexedEntries.Pop();
                Details.Add(Entry.Key, Entry.Value);
            }
            foreach (KeyValuePair<int, BusinessClassCollection> CurrEntry in Details)
            {
                FillDetailList(CurrEntry.Key, CurrEntry.Value);
            }
        }

        /// <summary>
        /// Points a detail list at the child table and filters it to rows whose child key columns
        /// equal this row's parent key values. A negative index returns false and leaves the list
        /// untouched. ListChanged is suspended while rebinding and resumed in finally, then
        /// ResetBindings(false) notifies bound controls once.
        /// </summary>
        private bool FillDetailList(int RelationIndex, BusinessClassCollection BCC)
        {
            if (RelationIndex < 0) return false;

            BCC.SuspendListChangedEvents();
            try
            {
                DataRelation Relation = _DataTable.ChildRelations[RelationIndex];
                DataTable ChildTable = Relation.ChildTable;
                DataColumn[] ChildColumns = Relation.ChildColumns;
                DataColumn[] ParentColumns = Relation.ParentColumns;
                StringBuilder FilterBuilder = new StringBuilder();
                List<object> KeyValues = new List<object>();

                // Key values are read through GetProperty, so beforeGet and afterGet handlers run.
                // A null key reads as its default: an Int32 key yields the filter
                // "[OrderId]='-1'".
                object KeyValue = GetProperty(ParentColumns[0].Ordinal);
                KeyValues.Add(KeyValue);
                // Each child column is paired with the current parent value, quoted and written in
                // the child table's culture, in which the filter reads it back. Child columns
                // OrderId and Line with values 17 and 2 give "[OrderId]='17' AND [Line]='2'".
                FilterBuilder.Append('[').Append(ChildColumns[0].ColumnName).Append("]='").Append(Convert.ToString(KeyValue, ChildTable.Locale).Replace("'", "''")).Append('\'');
                for (int i = 1; i < ChildColumns.Length; i++)
                {
                    KeyValue = GetProperty(ParentColumns[i].Ordinal);
                    KeyValues.Add(KeyValue);
                    FilterBuilder.Append(" AND [").Append(ChildColumns[i].ColumnName).Append("]='").Append(Convert.ToString(KeyValue, ChildTable.Locale).Replace("'", "''")).Append('\'');
                }

                RelationDataRequestEventArgs RequestArgs = new RelationDataRequestEventArgs(KeyValues, Relation);
                if (RelationDataRequest != null)
                {
                    RelationDataRequest(this, RequestArgs);
                    // Returning here still resumes ListChanged in finally, but skips ResetBindings
                    // and leaves the list bound as before.
                    if (!RequestArgs.Handled)
                    {
                        return false;
                    }
                }

                // The active sort is removed before the rebinding and set again after the new
                // filter, so it survives the change of DataMember and DataSource.
                string Sort = BCC.Sort;
                if (Sort != null)
                {
                    BCC.RemoveSort();
                }
                BCC.RemoveFilter();
                // The child table's DataSet must be a FastSerializableDataSet; any other type
                // throws InvalidCastException.
                FastSerializableDataSet DataSource = (FastSerializableDataSet)ChildTable.DataSet;
                BCC.DataMember = ChildTable.TableName;
                BCC.DataSource = DataSource;
                BCC.Filter = FilterBuilder.ToString();
                // Only the first child column and the first key value are recorded here, even for
                // compound keys.
                BCC.DetailRelation = new KeyValuePair<string, object>(Relation.ChildColumns[0].ColumnName, KeyValues[0]);
                if (Sort != null)
                {
                    BCC.Sort = Sort;
                }

                // Removing before adding leaves exactly one RefreshDetailsTrigger per parent
                // column across repeated fills, since Delegate.Remove matches a new delegate with
                // the same method and target. A later change to any parent key column then
                // refreshes every detail list.
                foreach (DataColumn CurrDC in ParentColumns)
                {
                    ((IBusinessEventArrays)this).RemoveHandler(BusinessEventArrays.EventTypes.afterChange, CurrDC.Ordinal, new EventHandler<EventArgs>(RefreshDetailsTrigger));
                    ((IBusinessEventArrays)this).AddHandler(BusinessEventArrays.EventTypes.afterChange, CurrDC.Ordinal, new EventHandler<EventArgs>(RefreshDetailsTrigger));
                }
            }
            finally
            {
                BCC.ResumeListChangedEvents();
            }
            // Reached only when the list was rebound, so bound controls see the new filter through
            // one reset.
            BCC.ResetBindings(false);
            return true;
        }

        private void RefreshDetailsTrigger(object sender, EventArgs e)
        {
            RefreshDetails();
        }

        /// <summary>
        /// Called by the generated detail-list getters with the relation's index in ChildRelations.
        /// Each list is created once and cached, so later reads return the same instance.
        /// </summary>
        protected BusinessClassCollection GetDetails(int RelationIndex)
        {
            if (Details == null)
            {
                Details = new Dictionary<int, BusinessClassCollection>();
            }
            if (Details.ContainsKey(RelationIndex))
            {
                return Details[RelationIndex];
            }
            DataRelation Relation = _DataTable.ChildRelations[RelationIndex];
            // The item type comes from the relation-based factory for the child table: a sealed
            // subclass of BusinessClassBase.
            BusinessClassCollection DetailList = new BusinessClassCollection(BusinessClassTypeFactory(Relation, Relation.ChildTable.TableName, typeof(BusinessClassBase)), (FastSerializableDataSet)Relation.DataSet);
            FillDetailList(RelationIndex, DetailList);
            Details.Add(RelationIndex, DetailList);
            return DetailList;
        }

        /// <summary>
        /// Called by the generated choice getters with the relation's index in this table's
        /// ParentRelations. The object is made on the first read and cached by index, so the
        /// PropertyName passed in later calls is not used.
        /// </summary>
        protected ChoiceBusinessObject GetChoice(string PropertyName, int RelationIndex)
        {
            if (Choices == null)
            {
                Choices = new Dictionary<int, ChoiceBusinessObject>();
            }
            if (Choices.ContainsKey(RelationIndex))
            {
                return Choices[RelationIndex];
            }
            DataRelation Relation = _DataTable.ParentRelations[RelationIndex];
            ChoiceBusinessObject Choice = new ChoiceBusinessObject(PropertyName, this, Relation);
            Choices.Add(RelationIndex, Choice);
            return Choice;
        }
        #endregion //Details & Choices
        #endregion //Row und Table-Verwaltung

        #region IEditableObject Members
        /// <summary>
        /// Reachable only through the explicit INotifyPropertyChanged implementation below.
        /// OnAfterPropertySet raises it, and Dispose clears its subscribers.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
            }
            remove
            {
                PropertyChanged -= value;
            }
        }

        /// <summary>
        /// True from IEditableObject.BeginEdit until EndEdit or CancelEdit. While it is set,
        /// SetProperty stores into EditTable and _GetProperty reads from EditTable first.
        /// </summary>
        private bool editing = false;

        /// <summary>
        /// Erlaubt abfragen des Status des EditableObjecs auf .BeginEdit() ... 
        /// </summary>
        protected bool Editing
        {
            get { return editing; }
        }

        /// <summary>
        /// Pending values by column index. BeginEdit creates it, EndEdit empties it and CancelEdit
        /// drops it. A second write to the same column overwrites the first.
        /// </summary>
        private Dictionary<int, object> EditTable = null;

        /// <summary>
        /// A repeated BeginEdit keeps the pending values already collected instead of starting
        /// over.
        /// </summary>
        void IEditableObject.BeginEdit()
        {
            // Start edit transaction
            if (EditTable == null)
            {
                EditTable = new Dictionary<int, object>();
            }
            editing = true;
        }

        /// <summary>
        /// Discards pending values without touching the row. The afterChange handlers and
        /// PropertyChanged already raised for those values are not undone.
        /// </summary>
        void IEditableObject.CancelEdit()
        {
            editing = false;
            EditTable?.Clear();
            EditTable = null;
        }

        void IEditableObject.EndEdit()
        {
            // Finish edit transaction - called by DataGridView Update commit!!!
            editing = false;
            // Without BeginEdit since the object was made or since CancelEdit, nothing is pending.
            if (EditTable == null)
            {
                return;
            }
            // Each pending value goes through _SetProperty. That skips the equality check and the
            // events, which ran when the value was set, and commits each write as its own row
            // edit.
            foreach (KeyValuePair<int, object> CurrEntry in EditTable)
            {
                _SetProperty(CurrEntry.Key, CurrEntry.Value);
            }
            EditTable.Clear();
        }
        #endregion

        #region Save, Close & Cancel Methoden

        /// <summary>
        /// Opens a row edit. Reading DataRow here can first create and add a new row when the index
        /// lies outside the table.
        /// </summary>
        private void init()
        {
            DataRow.BeginEdit();
        }

        private void exit()
        {
            // A new row is added to the table before its edit is ended, a row still getting its
            // defaults only after all of them.
            DataRow DR = this.DataRow;
            if (DR.RowState == DataRowState.Detached && !IsCreatingRow)
            {
                _DataTable.Rows.Add(DR);
            }
            DataRow.EndEdit();
        }

        /// <summary>
        /// Rolls back values proposed on the row since its last BeginEdit. Writes already committed
        /// by exit() stay.
        /// </summary>
        private void discard()
        {
            DataRow.CancelEdit();
        }

        /// <summary>
        /// Commits the row, adding it to the table if it is detached, and opens a new row edit at
        /// once, so the row stays in edit after saving.
        /// </summary>
        public void Save()
        {
            exit();
            init();
        }

        /// <summary>
        /// Commits the row and adds a detached row without opening a new edit.
        /// </summary>
        public void Close()
        {
            exit();
        }

        public void Cancel()
        {
            discard();
        }

        /// <summary>
        /// Attaches a detached row; a row already in the table is left alone. Delete on a newly
        /// added row removes it, leaving it detached, and Add puts the same row back.
        /// </summary>
        public void Add()
        {
            DataRow DR = this.DataRow;
            if (DR.RowState == DataRowState.Detached)
            {
                _DataTable.Rows.Add(DR);
            }
        }

        /// <summary>
        /// A row added since the last AcceptChanges is removed outright. An unchanged or modified
        /// row is marked Deleted and stays in the table until AcceptChanges. Rows in any other
        /// state are left as they are.
        /// </summary>
        public void Delete()
        {
            DataRow DR = this.DataRow;
            switch (DR.RowState)
            {
                case DataRowState.Added:
                    _DataTable.Rows.Remove(DR);
                    break;
                case DataRowState.Unchanged:
                    DR.Delete();
                    break;
                case DataRowState.Modified:
                    DR.Delete();
                    break;
            }
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Validates each property in the plain, choice and detail collections and joins the failed
        /// messages. An empty string means every validation handler passed. Each read runs all
        /// handlers again.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                ValidationResultCollection Results = new ValidationResultCollection();
                CallValidatorsOf(((IBusinessTypeDescriptor)this).GetProperties(), Results);
                CallValidatorsOf(((IBusinessTypeDescriptor)this).GetChoiceProperties(), Results);
                CallValidatorsOf(((IBusinessTypeDescriptor)this).GetDetailProperties(), Results);
                return Results.MessagesToString();
            }
        }

        /// <summary>
        /// Results is shared across calls, so messages accumulate across the three property groups.
        /// </summary>
        private void CallValidatorsOf(IBusinessPropertyAccessCollection PAC, ValidationResultCollection Results)
        {
            foreach (IBusinessPropertyAccess CurrPA in PAC)
            {
                ((IValidationManager)this).isValid(CurrPA, Results);
            }
        }

        /// <summary>
        /// Validates only the named property with a fresh collection. A name that is not among the
        /// described properties, or any lookup error caught by FindPropertyByName, gives
        /// string.Empty, as does a passing property.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                ValidationResultCollection Results = new ValidationResultCollection();
                IBusinessPropertyAccess PA = FindPropertyByName(columnName);
                if (PA == null)
                {
                    return string.Empty;
                }
                if (((IValidationManager)this).isValid(PA, Results))
                {
                    return string.Empty;
                }
                return Results.MessagesToString();
            }
        }

        private IBusinessPropertyAccess FindPropertyByName(string columnName)
        {
            IBusinessPropertyAccessCollection pc = ((IBusinessTypeDescriptor)this).GetProperties();
            try
            {
                return (IBusinessPropertyAccess)pc[columnName];
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region IValidationManager Members
        private event ValidatingEventHandler Validating;
        private event ValidatedEventHandler Validated;

        event ValidatingEventHandler IValidationManager.Validating
        {
            add
            {
                Validating += value;
            }
            remove
            {
                Validating -= value;
            }
        }
        event ValidatedEventHandler IValidationManager.Validated
        {
            add
            {
                Validated += value;
            }
            remove
            {
                Validated -= value;
            }
        }

        /// <summary>
        /// Adds nothing to Results itself; the handlers do. It runs object-level Validating, then
        /// the property's validating and validated slots when it has an event-array index, then
        /// object-level Validated.
        /// </summary>
        bool IValidationManager.isValid(IPropertyAccess PA, ValidationResultCollection Results)
        {
            ValidationEventArgs VEA = new ValidationEventArgs(PA, Results);
            Validating?.Invoke(this, VEA);
            if (((IPropertyAccessEventArraySupport)PA).EventArrayIndex >= 0)
            {
                ((IBusinessEventArrays)this).RaiseEvent(validating, ((IPropertyAccessEventArraySupport)PA).EventArrayIndex, VEA);
                ((IBusinessEventArrays)this).RaiseEvent(validated, ((IPropertyAccessEventArraySupport)PA).EventArrayIndex, VEA);
            }
            Validated?.Invoke(this, VEA);
            // Validity means Results is empty at the end, not that this property passed. A
            // collection that already holds messages makes the call return false.
            return Results.Count == 0;
        }
        #endregion //IValidationManager Members

        #region IBusinessTypeDescriptor Members

        /// <summary>
        /// Created by the first descriptor call and shared by all four descriptor methods; Dispose
        /// disposes it.
        /// </summary>
        private BusinessTypeDescriptor.BusinessAccessSources Sources;

        /// <summary>
        /// Each descriptor method creates Sources from this object on first use and passes it to
        /// BusinessTypeDescriptor.
        /// </summary>
        IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetProperties()
        {
            if (Sources == null)
            {
                Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateSources(this);
            }
            return BusinessTypeDescriptor.GetProperties(Sources);
        }

        IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetDetailProperties()
        {
            if (Sources == null)
            {
                Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateSources(this);
            }
            return BusinessTypeDescriptor.GetDetailProperties(Sources);
        }

        IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetChoiceProperties()
        {
            if (Sources == null)
            {
                Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateSources(this);
            }
            return BusinessTypeDescriptor.GetChoiceProperties(Sources);
        }

        IBusinessEventAccessCollection IBusinessTypeDescriptor.GetEvents()
        {
            if (Sources == null)
            {
                Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateSources(this);
            }
            return BusinessTypeDescriptor.GetEvents(Sources);
        }

        #region IBusinessTypeDescriptorSources Members
        /// <summary>
        /// Reflection on the runtime type returns the emitted column, choice and detail properties
        /// together with the base class's public properties.
        /// </summary>
        PropertyInfo[] IBusinessTypeDescriptorSources.GetProperties()
        {
            return this.GetType().GetProperties();
        }

        EventInfo[] IBusinessTypeDescriptorSources.GetObjectEvents()
        {
            return this.GetType().GetEvents();
        }

        EventInfo[] IBusinessTypeDescriptorSources.GetPropertyEvents(IBusinessPropertyAccessCollection Properties)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #endregion //IBusinessTypeDescriptor

        #region EventArrayRoutines

        /// <summary>
        /// Slot numbers in EventArrays. EventArrayTypeMap, EventArgTypesMap and
        /// EventInfoCreationHelper are indexed by the same numbers, so all three must keep this
        /// order.
        /// </summary>
        private const int beforeGet = 0;
        private const int afterGet = 1;
        private const int beforeChange = 2;
        private const int afterChange = 3;
        private const int contentChanged = 4;
        private const int validated = 5;
        private const int validating = 6;
        /// <summary>
        /// Length of EventArrays; it equals the number of slots above.
        /// </summary>
        private const int NumOfArrayEventTypes = 7;

        /*Nutzung über den BusinessObject vorhandenen ANameIndexCollections*/
        private List<EventHandler<EventArgs>>[] EventArrays;

        /// <summary>
        /// Each slot holds a list indexed by EventIndex, usually a column ordinal, with one
        /// multicast delegate per entry, and adding combines into it. The result is cast to
        /// EventHandler&lt;EventArgs&gt;, so handlers of other delegate types are not accepted.
        /// </summary>
        void IBusinessEventArrays.AddHandler(int EventTypeIndex, int EventIndex, Delegate Handler)
        {
            EnsureEntryExists(EventTypeIndex, EventIndex);
            EventArrays[EventTypeIndex][EventIndex] = (EventHandler<EventArgs>)Delegate.Combine(EventArrays[EventTypeIndex][EventIndex], Handler);
        }

        void IBusinessEventArrays.AddHandler(BusinessEventArrays.EventTypes EventType, int EventIndex, Delegate Handler)
        {
            ((IBusinessEventArrays)this).AddHandler(((IBusinessEventArrays)this).MapToEventTypeIndex(EventType), EventIndex, Handler);
        }

        void IBusinessEventArrays.RemoveHandler(BusinessEventArrays.EventTypes EventType, int EventIndex, Delegate Handler)
        {
            ((IBusinessEventArrays)this).RemoveHandler(((IBusinessEventArrays)this).MapToEventTypeIndex(EventType), EventIndex, Handler);
        }

        /// <summary>
        /// The entry is ensured before removing, so removing from an unused index only pads the
        /// list with nulls.
        /// </summary>
        void IBusinessEventArrays.RemoveHandler(int EventTypeIndex, int EventIndex, Delegate Handler)
        {
            EnsureEntryExists(EventTypeIndex, EventIndex);
            EventArrays[EventTypeIndex][EventIndex] = (EventHandler<EventArgs>)Delegate.Remove(EventArrays[EventTypeIndex][EventIndex], Handler);
        }

        /// <summary>
        /// Lists grow on demand: raising index 5 in an empty slot creates the list, pads indexes 0
        /// to 5 with null and then finds no handler.
        /// </summary>
        void IBusinessEventArrays.RaiseEvent(int EventTypeIndex, int EventIndex, EventArgs Args)
        {
            EnsureEntryExists(EventTypeIndex, EventIndex);
            EventHandler<EventArgs> EventHandlerInstance = EventArrays[EventTypeIndex][EventIndex];
            if (EventHandlerInstance != null)
            {
                EventHandlerInstance(this, Args);
            }
        }

        /// <summary>
        /// MapToEventTypeIndex reads this table at (int)EventType. As listed, entry i maps to slot
        /// i.
        /// </summary>
        private static int[] EventArrayTypeMap = new int[]{
            beforeGet,
            afterGet,
            beforeChange,
            afterChange,
            contentChanged,
            validated,
            validating
        };

        /// <summary>
        /// Argument type per slot, returned by GetEventArgsType.
        /// </summary>
        private static Type[] EventArgTypesMap = new Type[]{
            typeof(EventArgs), //beforeGet
            typeof(EventArgs), //afterGet
            typeof(BeforePropertySetExtraArg), //beforeChange
            typeof(EventArgs), //afterChange
            typeof(EventArgs), //contentChanged
            typeof(ValidationEventArgs), //validated
            typeof(ValidationEventArgs) //validating
        };

        /// <summary>
        /// Per slot, the helper that builds an EventInfo with that slot's argument type for
        /// GetEventInfo.
        /// </summary>
        private static BusinessEventArrays.GetEventInfoDelegate<EventArgs>[] EventInfoCreationHelper = new BusinessEventArrays.GetEventInfoDelegate<EventArgs>[]{
            BusinessEventArrays.GetEventInfo<EventArgs>,
            BusinessEventArrays.GetEventInfo<EventArgs>,
            BusinessEventArrays.GetEventInfo<BeforePropertySetExtraArg>,
            BusinessEventArrays.GetEventInfo<EventArgs>,
            BusinessEventArrays.GetEventInfo<EventArgs>,
            BusinessEventArrays.GetEventInfo<ValidationEventArgs>,
            BusinessEventArrays.GetEventInfo<ValidationEventArgs>
        };

        Type IBusinessEventArrays.GetEventArgsType(int EventTypeIndex)
        {
            return EventArgTypesMap[EventTypeIndex];
        }


        /*Nutzung über System.Reflection*/
        EventInfo IBusinessEventArrays.GetEventInfo(string Name, BusinessEventArrays.EventTypes ArrayEventType, int EventIndex)
        {
            return ((IBusinessEventArrays)this).GetEventInfo(Name, ((IBusinessEventArrays)this).MapToEventTypeIndex(ArrayEventType), EventIndex);
        }

        EventInfo IBusinessEventArrays.GetEventInfo(string Name, int EventTypeIndex, int EventIndex)
        {
            return EventInfoCreationHelper[EventTypeIndex](Name, EventTypeIndex, EventIndex);
        }

        int IBusinessEventArrays.MapToEventTypeIndex(BusinessEventArrays.EventTypes ArrayEventType)
        {
            return EventArrayTypeMap[(int)ArrayEventType];
        }



        /// <summary>
        /// Creates the slot's list on first use and pads it with nulls up to EventIndex. A negative
        /// EventIndex adds nothing, and the caller's indexer then throws
        /// ArgumentOutOfRangeException. An EventTypeIndex outside 0 to 6 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void EnsureEntryExists(int EventTypeIndex, int EventIndex)
        {
            if (EventArrays[EventTypeIndex] == null)
            {
                EventArrays[EventTypeIndex] = new List<EventHandler<EventArgs>>();
            }
            while (EventArrays[EventTypeIndex].Count <= EventIndex)
            {
                EventArrays[EventTypeIndex].Add(null);
            }
        }

        #endregion
        #region ChoiceBusinessObject

        /// <summary>
        /// Presents a foreign key column of the owning business object as a choice among the rows
        /// of the referenced table. Choices is a collection over that table, Selected is the
        /// business object of the matching row, and ReferenceId is the key stored in the owner's
        /// row. Setting ChoiceIndex writes the chosen row's key into the owner, while changes to
        /// the owner's key column or to the list re-select the matching row.
        /// </summary>
        public sealed class ChoiceBusinessObject : IBusinessTypeDescriptor, IBusinessTypeDescriptorSources, IBusinessTypeDescriptorForward, IDisposable
        {
            public ChoiceBusinessObject(string PropertyName, BusinessClassBase Parent, DataRelation DR)
            {
                // Collections are kept in the DataSet's ExtendedProperties under ChoiceHash, keyed
                // by referenced table name. Every choice object over the same table in that
                // DataSet shares one collection and its Position.
                this._Choices = DR.DataSet.ExtendedProperties[ChoiceHash] as Dictionary<string, BusinessClassCollection>;
                if (_Choices == null)
                {
                    this._Choices = new Dictionary<string, BusinessClassCollection>();
                    DR.DataSet.ExtendedProperties[ChoiceHash] = _Choices;
                }

                Key = DR.ParentTable.TableName;

                // Only the first column of the relation is used on each side: the key column in
                // the referenced table and the foreign key column in the owner's table.
                UniqueId_ChildColumnIndex = DR.ParentColumns[0].Ordinal;
                ReferenceId_ParentColumnIndex = DR.ChildColumns[0].Ordinal;
                Name = PropertyName;
                this.Parent = Parent;

                // The owner's current key is read once and used for the initial selection in
                // either branch below.
                object RefId = ReferenceId;

                Type t = BusinessClassBase.BusinessClassTypeFactory(DR, DR.ParentTable.TableName, typeof(BO_Choices));

                // The first choice object over a table creates and binds the shared collection
                // with ListChanged suspended, then resets its bindings once. Later choice objects
                // only attach their handler.
                if (Choices == null)
                {
                    this.Choices = new BusinessClassCollection(t, (FastSerializableDataSet)DR.DataSet);
                    this.Choices.SuspendListChangedEvents();
                    try
                    {
                        this.Choices.DataMember = DR.ParentTable.TableName;
                        this.Choices.DataSource = DR.DataSet;
                        this.Choices.ListChanged += new ListChangedEventHandler(Choices_ListChanged);
                    }
                    finally
                    {
                        this.Choices.ResumeListChangedEvents();
                    }

                    this.Choices.ResetBindings(true);
                    this.SetSelectedFromRefKey(RefId);
                }
                else
                {
                    this.Choices.ListChanged += new ListChangedEventHandler(Choices_ListChanged);
                    this.SetSelectedFromRefKey(RefId);
                }
                // With no matching row, the first choice is selected. That writes the first row's
                // key into the owner's foreign key column through ReferenceId.
                if (this.Selected == null && this.Choices.Count > 0)
                {
                    this.ChoiceIndex = 0;
                }
                ((IBusinessEventArrays)Parent).AddHandler(BusinessEventArrays.EventTypes.afterChange, ReferenceId_ParentColumnIndex, new EventHandler<EventArgs>(RefIdChangedInSource));
            }

            ~ChoiceBusinessObject()
            {
                Dispose(false); // It is better to set explicit disposal behaviour 'disposing' for non-managed object like handles.
            }

            /// <summary>
            /// There is no re-entry guard here. Disposing the owner disposes this object, this
            /// object disposes the owner, and the owner's Disposing flag ends the cycle. A repeated
            /// pass finds Sources and Parent already null.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected void Dispose(bool disposing)
            {
                if (disposing)
                {
                    BusinessTypeDescriptor.BusinessAccessSources S = Sources;
                    if (S != null)
                    {
                        Sources = null;
                        S.Dispose();
                    }
                    // The collection is shared by all choice objects on the same parent table (see
                    // the constructor) and stays with the DataSet; only this object's handler is
                    // removed from it.
                    BusinessClassCollection SC = Choices;
                    if (SC != null)
                    {
                        SC.ListChanged -= new ListChangedEventHandler(Choices_ListChanged);
                    }
                    // Disposing a choice object also disposes its owner.
                    BusinessClassBase P = Parent;
                    if (P != null)
                    {
                        Parent = null;
                        P.Dispose();
                    }
                    _Selected = null;
                }
            }

            private int _ChoiceIndex = -1;
            private int UniqueId_ChildColumnIndex;
            private int ReferenceId_ParentColumnIndex;
            private string Name;
            private BusinessClassBase Parent;
            private string Key;

            private const string ChoiceHash = "ChoiceHash";



            /// <summary>
            /// Both handlers re-select from the owner's current key: this one after the owner's
            /// foreign key column changes, the other after the shared list changes.
            /// </summary>
            private void RefIdChangedInSource(object sender, EventArgs e)
            {
                SetSelectedFromRefKey(ReferenceId);
            }

            private void Choices_ListChanged(object sender, ListChangedEventArgs e)
            {
                SetSelectedFromRefKey(ReferenceId);
            }

            /// <summary>
            /// Requires the referenced table to have a primary key, because DT.PrimaryKey[0] is
            /// read. The found row's position in the collection becomes ChoiceIndex, or -1 when no
            /// row has that key.
            /// </summary>
            private void SetSelectedFromRefKey(object RefId)
            {
                // ReferenceId reads through GetProperty, so a null key arrives as its default (-1
                // for Int32) and is looked up like any key. DBNull comes only from ReferenceId's
                // catch.
                if (RefId == DBNull.Value)
                {
                    ChoiceIndex = -1;
                }
                else
                {
                    DataTable DT = DataTableInBindingSourceTools.GetAttachedDataTable(Choices);
                    DataRow DR;
                    // Rows.Find searches only the primary key. Any other key column is searched
                    // with a filter such as "[Code]='DE'", the value quoted in the table's culture,
                    // and the first hit is taken.
                    if (this.UniqueId_ChildColumnIndex != DT.PrimaryKey[0].Ordinal)
                    {
                        string Filter = string.Format("[{0}]='{1}'", DT.Columns[this.UniqueId_ChildColumnIndex].ColumnName, Convert.ToString(RefId, DT.Locale).Replace("'", "''"));
                        DataRow[] Rows = DT.Select(Filter);
                        DR = Rows.Length > 0 ? Rows[0] : null;
                    }
                    else
                    {
                        DR = DT.Rows.Find(RefId);
                    }
                    if (DR != null)
                    {
                        // If the index changes, ChoiceIndex writes the found row's key back
                        // through ReferenceId. SetProperty then sees an equal value and raises
                        // nothing, so RefIdChangedInSource does not run again.
                        ChoiceIndex = DataTableInBindingSourceTools.GetRowsIndexInBindingSource(Choices, DR);
                    }
                    else
                    {
                        ChoiceIndex = -1;
                    }
                }
            }

            private BusinessClassBase _Selected;


            public BusinessClassBase Selected
            {
                get { return _Selected; }
                internal set { _Selected = value; }
            }

            /// <summary>
            /// Reads the owner's foreign key column through GetProperty, so a null reads as its
            /// default. If the read throws, for instance after disposal has nulled Parent, the
            /// result is DBNull. The setter goes through SetProperty, so owner events and the edit
            /// buffer apply.
            /// </summary>
            [BusinessLogicPropertyAttribute()]
            public object ReferenceId
            {
                get { try { return Parent.GetProperty(ReferenceId_ParentColumnIndex); } catch { return DBNull.Value; } }
                private set { Parent.SetProperty(ReferenceId_ParentColumnIndex, value); }
            }
            /// <summary>
            /// Subscribers are stored in the owner's afterChange slot for the foreign key column,
            /// so they fire on each change of that column, made through this object or directly on
            /// the owner.
            /// </summary>
            public event EventHandler<EventArgs> ReferenceIdChanged
            {
                add { ((IBusinessEventArrays)this.Parent).AddHandler(BusinessEventArrays.EventTypes.afterChange, ReferenceId_ParentColumnIndex, value); }
                remove { ((IBusinessEventArrays)this.Parent).RemoveHandler(BusinessEventArrays.EventTypes.afterChange, ReferenceId_ParentColumnIndex, value); }
            }

            /// <summary>
            /// A negative value clears the selection without touching the owner's key. Values from
            /// 0 to Count-1 select that business object, move Position and write its key into the
            /// owner. Count or more throws. Setting the current index again does nothing.
            /// </summary>
            public int ChoiceIndex
            {
                get { return _ChoiceIndex; }
                set
                {
                    if (value >= Choices.Count)
                        throw new ArgumentOutOfRangeException(string.Format("ChoiceBusinessOject.ChoiceIndex value ({0}) is out of Range [0; {1}]!", value.ToString(), Choices.Count));
                    // Any negative value is stored as -1.
                    if (value < 0)
                    {
                        _ChoiceIndex = -1;
                        this.Selected = null;
                    }
                    else if (value != _ChoiceIndex)
                    {
                        this.Selected = Choices.BOs[value];
                        // Position belongs to the shared collection, so every choice object over
                        // the same table sees this move.
                        Choices.Position = this._ChoiceIndex = value;
                        this.ReferenceId = this.Selected.GetProperty(UniqueId_ChildColumnIndex);
                    }

                }
            }

            /// <summary>
            /// Reads and writes the shared dictionary entry for Key. It is null until the first
            /// choice object over that table has created the collection.
            /// </summary>
            [ListContentTypeAttribute("BindingSource")]
            public BusinessClassCollection Choices
            {
                get
                {
                    if (_Choices.ContainsKey(Key))
                    {
                        return _Choices[Key];
                    }
                    return null;
                }
                private set
                {
                    if (_Choices.ContainsKey(Key))
                    {
                        _Choices[Key] = value;
                    }
                    else
                    {
                        _Choices.Add(Key, value);
                    }
                }
            }


            /// <summary>
            /// Shows the selected business object's text, or an empty string when nothing is
            /// selected.
            /// </summary>
            public override string ToString()
            {
                if (this.Selected != null)
                {
                    return this.Selected.ToString();
                }
                return string.Empty;
            }

            /// <summary>
            /// Forwarding indexes passed to ForwardingPropertyInfo and ForwardingEventInfo and
            /// resolved by GetForwardObject: Selected is 0, Choices is 1.
            /// </summary>
            private enum ForwardedTypes { Selected, Choices }

            private Dictionary<string, BusinessClassCollection> _Choices = null;

            #region IBusinessTypeDescriptor Members
            private void EnsureSources()
            {
                if (Sources == null)
                {
                    Sources = BusinessTypeDescriptor.BusinessAccessSources.CreateSources(this);
                }
            }

            IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetProperties()
            {
                EnsureSources();
                return BusinessTypeDescriptor.GetProperties(Sources);
            }

            IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetDetailProperties()
            {
                EnsureSources();
                return BusinessTypeDescriptor.GetDetailProperties(Sources);
            }

            IBusinessPropertyAccessCollection IBusinessTypeDescriptor.GetChoiceProperties()
            {
                EnsureSources();
                return BusinessTypeDescriptor.GetChoiceProperties(Sources);
            }

            IBusinessEventAccessCollection IBusinessTypeDescriptor.GetEvents()
            {
                EnsureSources();
                return BusinessTypeDescriptor.GetEvents(Sources);
            }
            #endregion

            #region IBusinessTypeDescriptorSources Members
            private BusinessTypeDescriptor.BusinessAccessSources Sources = null;

            /// <summary>
            /// Describes Choices and ReferenceId directly, and each property of the selected
            /// business object as forwarded to Selected.
            /// </summary>
            PropertyInfo[] IBusinessTypeDescriptorSources.GetProperties()
            {
                List<PropertyInfo> ProperyCollection = new List<PropertyInfo>();
                Type OwnType = this.GetType();
                ProperyCollection.Add(OwnType.GetProperty("Choices"));
                ProperyCollection.Add(OwnType.GetProperty("ReferenceId"));

                if (this.Selected != null)
                {
                    GetPropertiesImp(((IBusinessTypeDescriptorSources)this.Selected).GetProperties(), ProperyCollection);
                }
                else
                {
                    // With nothing selected, a temporary row is added so the first business object
                    // in Choices exists to be described. Deleting that added row removes it again,
                    // and the selection is cleared afterwards.
                    DataRow Row = DataTableInBindingSourceTools.CreateNewShownDataRow(this.Choices);
                    Row.Table.Rows.Add(Row);
                    BusinessClassBase CO = this.Choices.BOs[0];
                    GetPropertiesImp(((IBusinessTypeDescriptorSources)CO).GetProperties(), ProperyCollection);
                    Row.Delete();
                    this.Selected = null;
                }


                return ProperyCollection.ToArray();
            }

            private static void GetPropertiesImp(PropertyInfo[] Sources, List<PropertyInfo> Properties)
            {
                foreach (PropertyInfo S in Sources)
                {
                    Properties.Add(new ForwardingPropertyInfo(S, (int)ForwardedTypes.Selected));
                }
            }

            EventInfo[] IBusinessTypeDescriptorSources.GetPropertyEvents(IBusinessPropertyAccessCollection Properties)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Same approach as GetProperties: this type's own events, plus the selected object's
            /// events forwarded to Selected, with a temporary row when nothing is selected.
            /// </summary>
            EventInfo[] IBusinessTypeDescriptorSources.GetObjectEvents()
            {
                List<EventInfo> EventCollection = new List<EventInfo>();
                EventCollection.AddRange(GetType().GetEvents());
                if (this.Selected != null)
                {
                    GetEventsImp(((IBusinessTypeDescriptorSources)this.Selected).GetObjectEvents(), EventCollection);
                }
                else
                {
                    DataRow Row = DataTableInBindingSourceTools.CreateNewShownDataRow(this.Choices);
                    Row.Table.Rows.Add(Row);
                    BusinessClassBase CO = this.Choices.BOs[0];
                    GetEventsImp(((IBusinessTypeDescriptorSources)CO).GetObjectEvents(), EventCollection);
                    Row.Delete();
                    this.Selected = null;
                }
                return EventCollection.ToArray();
            }

            private void GetEventsImp(EventInfo[] Sources, List<EventInfo> Events)
            {
                foreach (EventInfo E in Sources)
                {
                    Events.Add(new ForwardingEventInfo(E, (int)ForwardedTypes.Selected));
                }
            }
            #endregion

            #region IBusinessTypeDescriptorForward Members

            /// <summary>
            /// Unknown indexes give null.
            /// </summary>
            object IBusinessTypeDescriptorForward.GetForwardObject(int index)
            {
                switch ((ForwardedTypes)index)
                {
                    case ForwardedTypes.Selected:
                        return this.Selected;
                    case ForwardedTypes.Choices:
                        return this.Choices;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// With nothing selected, a new item is added and _Selected is set directly, not
            /// through ChoiceIndex, so the owner's key is not written. The recursive call takes the
            /// other branch. In finally, the selection is cleared and the item removed again.
            /// </summary>
            List<IT> IBusinessTypeDescriptorForward.TestForInterface<IT>()
            {
                if (this._Selected == null)
                {
                    object o = this.Choices.AddNew();
                    this._Selected = this.Choices.BOs[0];
                    try
                    {
                        return ((IBusinessTypeDescriptorForward)this).TestForInterface<IT>();
                    }
                    finally
                    {
                        this._Selected = null;
                        this.Choices.Remove(o);
                    }
                }
                else
                {
                    List<IT> Result = new List<IT>();
                    foreach (ForwardedTypes ft in Enum.GetValues(typeof(ForwardedTypes)))
                    {
                        object o = ((IBusinessTypeDescriptorForward)this).GetForwardObject((int)ft);
                        if (o is IT)
                        {
                            Result.Add((IT)o);
                        }
                    }
                    return Result;
                }
            }
            #endregion
        }
        #endregion

        #region Nested Helpers
        /// <summary>
        /// Position of a generated property: the ordinal of the column it wraps, or for a detail
        /// list the parent key column's ordinal. GetPropertyName maps event indexes back to names
        /// through it.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        public sealed class BusinessPropertySortingIndexAttribute : BusinessAttribute
        {
            public BusinessPropertySortingIndexAttribute(int Position)
            {
                this._Position = Position;
            }

            private int _Position;
            public int Position { get { return _Position; } }
        }

        /// <summary>
        /// Provides mthods and Member for IL code generation along the naming policies
        /// attributes and roles in the BO-Wrapper classes..
        /// </summary>
        private sealed class ILHelper
        {
            /// <summary>
            /// Maps primitive value types to the ldind opcode that loads them from the address
            /// unbox leaves in the generated getters. Types not listed, such as decimal and
            /// DateTime, are loaded with ldobj.
            /// </summary>
            internal System.Collections.Hashtable mTypeHash;
            internal System.Collections.Hashtable mShortIntHash;

            internal ILHelper()
            {
                this.mTypeHash = new System.Collections.Hashtable();
                this.mTypeHash[typeof(sbyte)] = OpCodes.Ldind_I1;
                this.mTypeHash[typeof(byte)] = OpCodes.Ldind_U1;
                this.mTypeHash[typeof(char)] = OpCodes.Ldind_U2;
                this.mTypeHash[typeof(short)] = OpCodes.Ldind_I2;
                this.mTypeHash[typeof(ushort)] = OpCodes.Ldind_U2;
                this.mTypeHash[typeof(int)] = OpCodes.Ldind_I4;
                this.mTypeHash[typeof(uint)] = OpCodes.Ldind_U4;
                this.mTypeHash[typeof(long)] = OpCodes.Ldind_I8;
                this.mTypeHash[typeof(ulong)] = OpCodes.Ldind_I8;
                this.mTypeHash[typeof(bool)] = OpCodes.Ldind_I1;
                this.mTypeHash[typeof(double)] = OpCodes.Ldind_R8;
                this.mTypeHash[typeof(float)] = OpCodes.Ldind_R4;
                this.mShortIntHash = new System.Collections.Hashtable();
                this.mShortIntHash[(int)-1] = OpCodes.Ldc_I4_M1;
                this.mShortIntHash[(int)0] = OpCodes.Ldc_I4_0;
                this.mShortIntHash[(int)1] = OpCodes.Ldc_I4_1;
                this.mShortIntHash[(int)2] = OpCodes.Ldc_I4_2;
                this.mShortIntHash[(int)3] = OpCodes.Ldc_I4_3;
                this.mShortIntHash[(int)4] = OpCodes.Ldc_I4_4;
                this.mShortIntHash[(int)5] = OpCodes.Ldc_I4_5;
                this.mShortIntHash[(int)6] = OpCodes.Ldc_I4_6;
                this.mShortIntHash[(int)7] = OpCodes.Ldc_I4_7;
                this.mShortIntHash[(int)8] = OpCodes.Ldc_I4_8;
            }
        }
        #endregion

        #region Reflection.Emit WrapperClass Creation
        #region Neue Assembly und Modul für die Dynamic Type Creation
        private const string NamespaceRoot = ".BusinessClasses.";
        private const string AssemblyName = "BusinessClasses";
        private const string ModuleName = "BusinessClassModule";
        /// <summary>
        /// Static, so one dynamic assembly and one module per AppDomain hold every generated type;
        /// FindBusinessClassType searches that module.
        /// </summary>
        private static AssemblyBuilder newBusinessAssembly = null;
        private static ModuleBuilder newBusinessModule = null;
        private static bool isInitialized = false;
        #endregion

        #region FactoryMethods
        /// <summary>
        /// Generated code calls non-public BusinessClassBase members, so the base must be this
        /// class or derive from it. Anything else throws ArgumentException before any type is
        /// defined.
        /// </summary>
        private static void CheckBaseType(Type BaseType)
        {
            Type BC = typeof(BusinessClassBase);
            if (BaseType != BC && !BaseType.IsSubclassOf(BC))
            {
                throw new ArgumentException("Only Types derived from BusinessClaseBase are allowed!");
            }
        }

        /// <summary>
        /// Creates the run-only dynamic assembly and its module on first use; later calls find both
        /// set and create nothing. With AssemblyBuilderAccess.Run, the types exist in memory only.
        /// </summary>
        [PermissionSet(SecurityAction.Assert, Name = "FullTrust")]
        private static void InitFactories()
        {
            if (isInitialized) return;
            if (newBusinessAssembly == null)
            {
                AppDomain Domain = System.Threading.Thread.GetDomain();
                System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName(AssemblyName);
                newBusinessAssembly = Domain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            }
            if (newBusinessModule == null)
            {
                newBusinessModule = newBusinessAssembly.DefineDynamicModule(ModuleName);
            }
        }

        /// <summary>
        /// Binds row 0. Each overload that takes a DataTable casts its DataSet to
        /// FastSerializableDataSet.
        /// </summary>
        public static BusinessClassBase BusinessClassFactoryFirst(DataTable table, Type BaseType)
        {
            return BusinessClassFactoryFirst((FastSerializableDataSet)table.DataSet, table.TableName, BaseType);
        }

        public static BusinessClassBase BusinessClassFactoryFirst(FastSerializableDataSet DataSource, string DataMember, Type BaseType)
        {
            return BusinessClassFactory(DataSource, DataMember, BaseType, 0);
        }

        /// <summary>
        /// Index -1 makes the first property access create a row and add it to the table; until
        /// then the table is unchanged.
        /// </summary>
        public static BusinessClassBase BusinessClassFactoryNew(DataTable table, Type BaseType)
        {
            return BusinessClassFactoryNew((FastSerializableDataSet)table.DataSet, table.TableName, BaseType);
        }

        public static BusinessClassBase BusinessClassFactoryNew(FastSerializableDataSet DataSource, string DataMember, Type BaseType)
        {
            return BusinessClassFactory(DataSource, DataMember, BaseType, -1);
        }

        public static BusinessClassBase BusinessClassFactory(DataTable table, Type BaseType, int RowIndex)
        {
            return BusinessClassFactory((FastSerializableDataSet)table.DataSet, table.TableName, BaseType, RowIndex);
        }

        /// <summary>
        /// Finds or builds the wrapper type, then runs its generated (DataSet, int) constructor,
        /// which binds the table and row.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static BusinessClassBase BusinessClassFactory(FastSerializableDataSet DataSource, string DataMember, Type BaseType, int RowIndex)
        {
            return CreateInstance(BusinessClassTypeFactory(DataSource, DataMember, BaseType), DataSource, RowIndex);
        }

        public static Type BusinessClassTypeFactory(FastSerializableDataSet DataSource, string DataMember, Type BaseType)
        {
            CheckBaseType(BaseType);
            InitFactories();
            // Types are cached by name only, built from namespace, DataSet name, table, the table's
            // shape and base type. Namespace N, DataSet Sales, table Item and base BusinessClassBase
            // give "N.BusinessClasses.Sales.Item.Main.S<shape>.BusinessClassBase". Two DataSets with
            // the same name share a type only while the table has the same shape.
            string TypeName = GetTypeName(DataSource, DataMember, BaseType);
            Type newBO = FindBusinessClassType(TypeName);
            if (newBO != null)
            {
                return newBO;
            }
            else
            {
                // Table-level types are public and not sealed, so they can be used as base types;
                // relation types below are sealed.
                TypeAttributes attributes = (System.Reflection.TypeAttributes.Public | System.Reflection.TypeAttributes.AutoClass);
                return CreateType(newBusinessModule.DefineType(TypeName, attributes, BaseType), DataSource, DataMember, null);
            }
        }


        /// <summary>
        /// Relation types are named after the relation and a Child or Parent role instead of Main.
        /// CreateType leaves that relation itself out of the generated properties.
        /// </summary>
        public static Type BusinessClassTypeFactory(DataRelation Relation, string DataMember, Type BaseType)
        {
            CheckBaseType(BaseType);
            InitFactories();
            FastSerializableDataSet DataSource = (FastSerializableDataSet)Relation.DataSet;
            string TypeName = GetTypeName(Relation, DataSource, DataMember, BaseType);
            Type newBO = FindBusinessClassType(TypeName);
            if (newBO != null)
            {
                return newBO;
            }
            else
            {
                TypeAttributes attributes = (System.Reflection.TypeAttributes.Public | System.Reflection.TypeAttributes.Sealed | System.Reflection.TypeAttributes.AutoClass);
                return CreateType(newBusinessModule.DefineType(TypeName, attributes, BaseType), DataSource, DataMember, Relation);
            }
        }

        /// <summary>
        /// The generated constructor's first parameter is the concrete DataSet type the type was
        /// built with, so the DataSource passed here must be assignable to it. Exceptions the
        /// constructor throws, such as the row-index ArgumentOutOfRangeException, arrive wrapped in
        /// a TargetInvocationException.
        /// </summary>
        public static BusinessClassBase CreateInstance(Type BO_Type, FastSerializableDataSet DataSource, int RowIndex)
        {
            return (BusinessClassBase)Activator.CreateInstance(BO_Type, new object[] { DataSource, RowIndex });
        }

        /// <summary>
        /// The lookup ignores case, so names that differ only in case share one type.
        /// </summary>
        public static Type FindBusinessClassType(string FullName)
        {
            return newBusinessModule.GetType(FullName, false, true);
        }

        /// <summary>
        /// GetShape makes the name depend on the table's columns and relations. A table missing
        /// from the DataSet gives an empty shape, and CreateType rejects it later.
        /// </summary>
        public static string GetTypeName(FastSerializableDataSet DataSource, string DataMember, Type BaseClass)
        {
            StringBuilder TypeNameBuilder = new StringBuilder(BaseClass.Namespace);
            TypeNameBuilder.Append(NamespaceRoot);
            TypeNameBuilder.Append(DataSource.DataSetName);
            TypeNameBuilder.Append('.');
            TypeNameBuilder.Append(DataMember);
            TypeNameBuilder.Append('.');
            TypeNameBuilder.Append("Main");
            TypeNameBuilder.Append('.');
            TypeNameBuilder.Append(GetShape(DataSource.Tables[DataMember]));
            TypeNameBuilder.Append('.');
            TypeNameBuilder.Append(BaseClass.Name);
            return TypeNameBuilder.ToString();
        }

        /// <summary>
        /// The role is Child when DataMember is the relation's child table, otherwise Parent.
        /// Relation OrderLines with child table Line gives
        /// "...Sales.OrderLines.Child.S&lt;shape&gt;.BusinessClassBase".
        /// </summary>
        public static string GetTypeName(DataRelation Relation, FastSerializableDataSet DataSource, string DataMember, Type BaseClass)
        {
            StringBuilder TypeNameBuilder = new StringBuilder(BaseClass.Namespace);
            TypeNameBuilder.Append(NamespaceRoot).Append(DataSource.DataSetName).Append('.').Append(Relation.RelationName).Append('.').Append(DataMember == Relation.ChildTable.TableName ? "Child" : "Parent").Append('.').Append(GetShape(DataSource.Tables[DataMember])).Append('.').Append(BaseClass.Name);
            return TypeNameBuilder.ToString();
        }

        private static string GetShape(DataTable Table)
        {
            // The columns with their types and the relations, from which CreateWrappingProperties
            // builds the properties, so differently shaped tables of the same name get their own
            // types. A missing table is left to CreateType's ArgumentException.
            StringBuilder Shape = new StringBuilder();
            if (Table != null)
            {
                foreach (DataColumn CurrDC in Table.Columns) Shape.Append(CurrDC.ColumnName).Append(':').Append(CurrDC.DataType.FullName).Append(';');
                foreach (DataRelation CurrDR in Table.ParentRelations) Shape.Append('<').Append(CurrDR.RelationName);
                foreach (DataRelation CurrDR in Table.ChildRelations) Shape.Append('>').Append(CurrDR.RelationName);
            }
            // Formats the shape string's hash as eight hex digits after "S", so equal shapes give
            // equal names within one process.
            return "S" + Shape.ToString().GetHashCode().ToString("X8");
        }
        #endregion

        #region CreateType Methods
        /// <summary>
        /// A DataMember not in the DataSet throws before any member is emitted. CreateType must
        /// come last, because the builder accepts no members after it.
        /// </summary>
        private static Type CreateType(TypeBuilder BOBuilder, FastSerializableDataSet DataSource, string DataMember, DataRelation Relation)
        {
            DataTable dataTable = DataSource.Tables[DataMember];
            if (dataTable == null)
            {
                throw new ArgumentException("DataMember is not a valid Table in DataSet");
            }

            CreateCtors(BOBuilder, DataSource.GetType(), DataMember);
            CreateWrappingProperties(BOBuilder, DataSource, dataTable, Relation);
            return BOBuilder.CreateType();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="BOBuilder"></param>
        /// <param name="DataSource"></param>
        /// <param name="dataTable"></param>
        /// <param name="Relation">
        /// Wenn NULL wird von einem DataTable bezug ausgegangen.
        /// Wenn ausgefüllt, dann erzeugt der BusinessClasses-Builder nur DetailRelations-Properties für die anderen ChildRelations, und verlinkung zu den ParentRelations of Parent Rows die von den Foreign-Key-Spalten der ChildTable referenziert werden. 
        /// </param>
        private static void CreateWrappingProperties(TypeBuilder BOBuilder, FastSerializableDataSet DataSource, DataTable dataTable, DataRelation Relation)
        {
            ILHelper ILH = new ILHelper();


            // Child relations are grouped by the key column of this table they start from. With a
            // Relation given, that relation and any other relation between the same two tables, in
            // either direction, are left out.
            DataRelationCollection ChildRelations = dataTable.ChildRelations;
            Dictionary<DataColumn, List<DataRelation>> DummyHandler = new Dictionary<DataColumn, List<DataRelation>>();
            Dictionary<DataColumn, List<DataRelation>> EmittedHandler;
            foreach (DataRelation CurrDR in ChildRelations)
            {
                if (!object.ReferenceEquals(CurrDR, Relation))
                {
                    if (Relation == null
                        || ((CurrDR.ChildTable != Relation.ChildTable || CurrDR.ParentTable != Relation.ParentTable)
                            && (CurrDR.ChildTable != Relation.ParentTable || CurrDR.ParentTable != Relation.ChildTable)))
                    {
                        // Zunächst nur die einen derartigen Baum erzeugen der klar aufgelöst werden kann!
                        foreach (DataColumn CurrColumnID in new List<DataColumn>(CurrDR.ParentColumns))
                        {
                            if (DummyHandler.ContainsKey(CurrColumnID))
                            {
                                DummyHandler[CurrColumnID].Add(CurrDR);
                            }
                            else
                            {
                                DummyHandler.Add(CurrColumnID, new List<DataRelation>(new DataRelation[] { CurrDR }));
                            }
                        }
                    }
                }
            }
            // Parent relations are grouped by this table's foreign key columns. Only the given
            // Relation itself is left out.
            DataRelationCollection ParentRelations = dataTable.ParentRelations;
            EmittedHandler = new Dictionary<DataColumn, List<DataRelation>>();
            foreach (DataRelation CurrDR in ParentRelations)
            {
                if (!object.ReferenceEquals(CurrDR, Relation))
                {
                    foreach (DataColumn CurrColumnID in new List<DataColumn>(CurrDR.ChildColumns))
                    {
                        if (EmittedHandler.ContainsKey(CurrColumnID))
                        {
                            EmittedHandler[CurrColumnID].Add(CurrDR);
                        }
                        else
                        {
                            EmittedHandler.Add(CurrColumnID, new List<DataRelation>(new DataRelation[] { CurrDR }));
                        }
                    }
                }
            }

            bool PrimaryId = false;

            // A column that starts a child relation is handled only as a key column, even if it
            // also has parent relations. The remaining columns get choice or filter properties
            // when they are foreign keys, and plain column properties otherwise.
            foreach (DataColumn CurrDC in dataTable.Columns)
            {
                PropertyBuilder PB = null;
                if (DummyHandler.ContainsKey(CurrDC))
                {
                    PB = HandleTablesChildRelations(BOBuilder, CurrDC, DummyHandler[CurrDC], ILH);
                }
                else if (EmittedHandler.ContainsKey(CurrDC))
                {
                    PB = HandleTablesParentRelations(BOBuilder, CurrDC, EmittedHandler[CurrDC], ILH);
                }
                else
                {
                    PB = CreateColumnWrapperProperty(BOBuilder, CurrDC, ILH);
                }
                // EnsurePrimaryKey is consulted for each column until the first primary key column
                // is found, and that column's property gets BusinessPrimaryKeyPropertyAttribute.
                if (!PrimaryId && DbManager.EnsurePrimaryKey(dataTable, false)[0].Equals(CurrDC))
                {
                    PB.SetCustomAttribute(new CustomAttributeBuilder(typeof(BusinessPrimaryKeyPropertyAttribute).GetConstructor(Type.EmptyTypes), new object[0]));
                    PrimaryId = true;
                }
            }
        }

        private static PropertyBuilder HandleTablesParentRelations(TypeBuilder BOBuilder, DataColumn ChildKeyColumn, List<DataRelation> DRs, ILHelper ILH)
        {
            // The property returned for the column is the last relation's choice property (1:1)
            // or plain column property (1:n).
            PropertyBuilder ColumnPB = null;
            foreach (DataRelation CurrDR in DRs)
            {
                List<DataColumn> ChildIDs = new List<DataColumn>(CurrDR.ChildColumns);
                DataColumn ParentKeyColumn = CurrDR.ParentColumns[ChildIDs.IndexOf(ChildKeyColumn)];
                // In the 1:1 case the column gets only a choice property under its own name, with
                // no plain value property; its value is reached through the choice's ReferenceId.
                if (ParentKeyColumn.Unique)// 1:1 Relation
                {
                    PropertyBuilder PB = CreateChoiceWrapperProperty(BOBuilder, CurrDR, ChildKeyColumn, ILH, false);
                    ColumnPB = PB;

                    Type[] types = new Type[] { typeof(string) };
                    object[] values = new object[] { CurrDR.RelationName };

                    PB.SetCustomAttribute(
                    new CustomAttributeBuilder(typeof(BusinessChoicePropertyAttribute).GetConstructor(types),
                        values));
                }
                else // 1:n
                {
                    PropertyBuilder PB = CreateColumnWrapperProperty(BOBuilder, ChildKeyColumn, ILH);
                    ColumnPB = PB;

                    Type[] types = new Type[] { typeof(string) };
                    object[] values = new object[] { CurrDR.RelationName };

                    PB.SetCustomAttribute(
                    new CustomAttributeBuilder(typeof(BusinessFilterPropertyAttribute).GetConstructor(types),
                        values));
                    // When the relation's first child column is named PersonID_Fremd or
                    // PersonID_Eigen, a choice property is added as well, named with an "Obj"
                    // suffix so it does not clash with the column property.
                    string CliericalType = CurrDR.ChildColumns[0].ColumnName;
                    if (CliericalType == "PersonID_Fremd" || CliericalType == "PersonID_Eigen")
                    {
                        PB = CreateChoiceWrapperProperty(BOBuilder, CurrDR, ChildKeyColumn, ILH, true);
                        types = new Type[] { typeof(string) };
                        values = new object[] { CurrDR.RelationName };
                        PB.SetCustomAttribute(
                        new CustomAttributeBuilder(typeof(BusinessChoicePropertyAttribute).GetConstructor(types),
                            values));
                    }
                }
            }
            return ColumnPB;
        }
        /// <summary>
        /// The key column gets a plain property here. Each child relation adds an attribute to it,
        /// and a 1:n relation also adds a detail list property named after the relation.
        /// </summary>
        private static PropertyBuilder HandleTablesChildRelations(TypeBuilder BOBuilder, DataColumn ParentKeyColumn, List<DataRelation> DRs, ILHelper ILH)
        {
            PropertyBuilder PB = CreateColumnWrapperProperty(BOBuilder, ParentKeyColumn, ILH);
            foreach (DataRelation CurrDR in DRs)
            {
                List<DataColumn> ParentIDs = new List<DataColumn>(CurrDR.ParentColumns);
                DataColumn ChildKeyColumn = CurrDR.ChildColumns[ParentIDs.IndexOf(ParentKeyColumn)];
                // A unique child key only tags the key property with
                // BusinessPrivateObjectPropertyAttribute; no list is generated for it.
                if (ChildKeyColumn.Unique) // 1:1 Relation
                {
                    Type[] types = new Type[] { typeof(string) };
                    object[] values = new object[] { CurrDR.RelationName };

                    PB.SetCustomAttribute(
                        new CustomAttributeBuilder(typeof(BusinessPrivateObjectPropertyAttribute).GetConstructor(types),
                            values));
                }
                else // 1:n
                {
                    PropertyBuilder DetailsPB = CreateDetailListProperty(BOBuilder, CurrDR, ParentKeyColumn.Ordinal, ILH);

                    Type[] types = new Type[] { typeof(string) };
                    object[] values = new object[] { CurrDR.RelationName };

                    PB.SetCustomAttribute(
                        new CustomAttributeBuilder(typeof(BusinessDetailsPropertyAttribute).GetConstructor(types),
                            values));


                    // The attribute carries the table-level name GetTypeName gives the child table
                    // with base BusinessClassBase; that type is not built here.
                    string TypeName = GetTypeName((FastSerializableDataSet)CurrDR.DataSet, CurrDR.ChildTable.TableName, typeof(BusinessClassBase));
                    values = new object[] { TypeName };
                    DetailsPB.SetCustomAttribute(new CustomAttributeBuilder(typeof(ListContentTypeAttribute).GetConstructor(types), values));
                }
            }
            return PB;
        }

        /// <summary>
        /// Read-only property of type ChoiceBusinessObject. Its getter passes the property name and
        /// the relation's index in the child table's ParentRelations to GetChoice, which looks the
        /// index up in _DataTable.ParentRelations.
        /// </summary>
        private static PropertyBuilder CreateChoiceWrapperProperty(TypeBuilder BOBuilder, DataRelation DR, DataColumn Column, ILHelper ILH, bool ExtraNaming)
        {
            // Define the "get" and "set" accessor methods.
            MethodAttributes getSetAttr = System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.SpecialName;

            // If you do not want to have a default value for this 
            // property, add the following code: prop.SetConstant(null);
            System.Reflection.PropertyAttributes propAttr = System.Reflection.PropertyAttributes.HasDefault;

            Type propType = typeof(ChoiceBusinessObject);

            string PropertyName = ExtraNaming ? Column.ColumnName + "Obj" : Column.ColumnName;
            int RelationIndex = DR.ChildTable.ParentRelations.IndexOf(DR);

            PropertyBuilder pb = BOBuilder.DefineProperty(PropertyName, propAttr, propType, Type.EmptyTypes);

            MethodBuilder DynGetChoice = BOBuilder.DefineMethod("get_" + PropertyName, getSetAttr, propType, Type.EmptyTypes);
            CreateChoicePropertyGet(DynGetChoice, ILH, PropertyName, RelationIndex, propType);
            pb.SetGetMethod(DynGetChoice);
            // assoziiere GET und SET-Funktionalität mit der Property
            object[] values = { };

            pb.SetCustomAttribute(new CustomAttributeBuilder(typeof(BusinessDataPropertyAttribute).GetConstructor(Type.EmptyTypes), values));

            pb.SetCustomAttribute(
                new CustomAttributeBuilder(typeof(BusinessPropertySortingIndexAttribute).GetConstructor(new Type[] { typeof(int) }),
                    new object[] { Column.Ordinal }));
            return pb;
        }

        /// <summary>
        /// Emits: load this, the name and the relation index; call the non-public GetChoice(string,
        /// int); cast the result to ChoiceBusinessObject; return.
        /// </summary>
        private static void CreateChoicePropertyGet(MethodBuilder Method, ILHelper ILH, string PropertyName, int RelationIndex, Type PropertyType)
        {
            ILGenerator getter = Method.GetILGenerator();

            getter.Emit(OpCodes.Ldarg_0);
            getter.Emit(OpCodes.Ldstr, PropertyName);
            getter.Emit(OpCodes.Ldc_I4, RelationIndex);
            BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic;
            Type[] ptypes2 = new Type[] { typeof(string), typeof(int) };
            MethodInfo ofb2 = typeof(BusinessClassBase).GetMethod("GetChoice", BF, null, ptypes2, null);

            getter.EmitCall(OpCodes.Callvirt, ofb2, ptypes2);

            getter.Emit(OpCodes.Castclass, PropertyType);
            getter.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// The accessor flags Public, FamANDAssem and Family combine to the Public access value, so
        /// the accessors are public. The property type is the column's DataType, and read-only
        /// columns get no setter. A non-nullable column adds NotNullNotEmptyValidation, and a
        /// MaxLength of 0 or more adds MaxLengthValidation with that length (DataColumn uses -1 for
        /// no limit).
        /// </summary>
        private static PropertyBuilder CreateColumnWrapperProperty(TypeBuilder BOBuilder, DataColumn DC, ILHelper ILH)
        {
            // Define the "get" and "set" accessor methods.
            MethodAttributes getSetAttr = System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.SpecialName;

            // If you do not want to have a default value for this 
            // property, add the following code: prop.SetConstant(null);
            System.Reflection.PropertyAttributes propAttr = System.Reflection.PropertyAttributes.HasDefault;

            string PropertyName = DC.ColumnName;
            Type propType = DC.DataType;
            int ColumnIndex = DC.Ordinal;

            PropertyBuilder pb = BOBuilder.DefineProperty(PropertyName, propAttr, propType, Type.EmptyTypes);

            MethodBuilder DynGet = BOBuilder.DefineMethod("get_" + PropertyName, getSetAttr, propType, Type.EmptyTypes);
            CreateWrapperPropertyGet(DynGet, ILH, PropertyName, ColumnIndex, propType);
            pb.SetGetMethod(DynGet);

            if (!DC.ReadOnly)
            {
                MethodBuilder DynSet = BOBuilder.DefineMethod("set_" + PropertyName, getSetAttr, null, new Type[] { propType });
                CreateWrapperPropertySet(DynSet, ILH, PropertyName, ColumnIndex, propType);
                pb.SetSetMethod(DynSet);
            }

            // assoziiere GET und SET-Funktionalität mit der Property
            object[] values = { };

            pb.SetCustomAttribute(new CustomAttributeBuilder(typeof(BusinessDataPropertyAttribute).GetConstructor(Type.EmptyTypes), values));
            if (!DC.AllowDBNull)
            {
                pb.SetCustomAttribute(new CustomAttributeBuilder(typeof(NotNullNotEmptyValidationAttribute).GetConstructor(Type.EmptyTypes), values));
            }
            if (DC.MaxLength >= 0)
            {
                pb.SetCustomAttribute(new CustomAttributeBuilder(typeof(MaxLengthValidationAttribute).GetConstructor(new Type[] { typeof(int) }), new object[] { DC.MaxLength }));
            }
            pb.SetCustomAttribute(
                new CustomAttributeBuilder(typeof(BusinessPropertySortingIndexAttribute).GetConstructor(new Type[] { typeof(int) }),
                    new object[] { ColumnIndex }));
            return pb;
        }

        /// <summary>
        /// Emits a call to GetProperty(index), then converts the result. Value types are unboxed
        /// and loaded with the ILHelper opcode or ldobj; reference types use castclass. Unbox
        /// requires the boxed type to match the property type exactly, which is why getDefault
        /// boxes each default as the column's own type.
        /// </summary>
        private static void CreateWrapperPropertyGet(MethodBuilder Method, ILHelper ILH, string PropertyName, int PropertyIndex, Type PropertyType)
        {
            ILGenerator getter = Method.GetILGenerator();

            getter.Emit(OpCodes.Ldarg_0);
            getter.Emit(OpCodes.Ldc_I4, PropertyIndex);
            BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic;
            Type[] ptypes = new Type[] { typeof(int) };
            MethodInfo ofb = typeof(BusinessClassBase).GetMethod("GetProperty", BF, null, ptypes, null);

            getter.EmitCall(OpCodes.Callvirt, ofb, ptypes);

            if (PropertyType.IsValueType)
            {
                getter.Emit(OpCodes.Unbox, PropertyType);
                if (ILH.mTypeHash[PropertyType] != null)
                {
                    getter.Emit((OpCode)ILH.mTypeHash[PropertyType]);
                }
                else
                {
                    getter.Emit(OpCodes.Ldobj, PropertyType);
                }
            }
            else
            {
                getter.Emit(OpCodes.Castclass, PropertyType);
            }
            getter.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Emits a call to SetProperty(index, value), boxing value types first because SetProperty
        /// takes object.
        /// </summary>
        private static void CreateWrapperPropertySet(MethodBuilder Method, ILHelper ILH, string PropertyName, int PropertyIndex, Type PropertyType)
        {
            ILGenerator setter = Method.GetILGenerator();

            setter.Emit(OpCodes.Ldarg_0);
            setter.Emit(OpCodes.Ldc_I4, PropertyIndex);
            setter.Emit(OpCodes.Ldarg_1);
            if (PropertyType.IsValueType)
            {
                setter.Emit(OpCodes.Box, PropertyType);
            }
            BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic;
            Type[] ptypes = new Type[] { typeof(int), typeof(object) };
            MethodInfo ofb = typeof(BusinessClassBase).GetMethod("SetProperty", BF, null, ptypes, null);

            setter.EmitCall(OpCodes.Callvirt, ofb, ptypes);

            setter.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Read-only BusinessClassCollection property named after the relation. Its getter passes
        /// the relation's index in the parent table's ChildRelations to GetDetails. Its sorting
        /// index is the parent key column's ordinal, the same position as that column's property.
        /// </summary>
        private static PropertyBuilder CreateDetailListProperty(TypeBuilder BOBuilder, DataRelation DR, int ColIndex, ILHelper ILH)
        {
            // Define the "get" accessor method.
            MethodAttributes getAttr = System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.SpecialName;

            // If you do not want to have a default value for this 
            // property, add the following code: prop.SetConstant(null);
            System.Reflection.PropertyAttributes propAttr = System.Reflection.PropertyAttributes.HasDefault;

            Type propType = typeof(BusinessClassCollection);
            string PropertyName = DR.RelationName;
            int RelationIndex = DR.ParentTable.ChildRelations.IndexOf(DR);

            PropertyBuilder pb = BOBuilder.DefineProperty(PropertyName, propAttr,
                            propType, Type.EmptyTypes);

            MethodBuilder DynGetDetails = BOBuilder.DefineMethod("get_" + PropertyName, getAttr,
                propType, Type.EmptyTypes);
            CreateDetailListPropertyGet(DynGetDetails, ILH, RelationIndex, propType);
            pb.SetGetMethod(DynGetDetails);

            // assoziiere GET-Funktionalität mit der Property
            object[] values = { };
            pb.SetCustomAttribute(new CustomAttributeBuilder(typeof(BusinessDataPropertyAttribute).GetConstructor(Type.EmptyTypes), values));

            pb.SetCustomAttribute(
                new CustomAttributeBuilder(typeof(BusinessPropertySortingIndexAttribute).GetConstructor(new Type[] { typeof(int) }),
                    new object[] { ColIndex }));

            return pb;
        }

        private static void CreateDetailListPropertyGet(MethodBuilder Method, ILHelper ILH, int RelationIndex, Type PropertyType)
        {
            ILGenerator getter = Method.GetILGenerator();


            getter.Emit(OpCodes.Ldarg_0);
            getter.Emit(OpCodes.Ldc_I4, RelationIndex);

            BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic;
            Type[] ptypes = new Type[] { typeof(int) };
            MethodInfo ofb = typeof(BusinessClassBase).GetMethod("GetDetails", BF, null, ptypes, null);

            getter.EmitCall(OpCodes.Callvirt, ofb, ptypes);

            getter.Emit(OpCodes.Castclass, PropertyType);
            getter.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Emits a (DataSet, int) constructor that calls the base parameterless constructor, then
        /// SetDataTable(arg1.Tables[DataMember]), then SetRowIndex(arg2). The table is looked up by
        /// name at construction time, so the instance binds to the table of that name in whichever
        /// DataSet it receives.
        /// </summary>
        private static void CreateCtors(TypeBuilder BOBuilder, Type DataSourceType, string DataMember)
        {
            MethodAttributes Cod1 = System.Reflection.MethodAttributes.Public | System.Reflection.MethodAttributes.SpecialName | System.Reflection.MethodAttributes.RTSpecialName;
            CallingConventions Cod2 = System.Reflection.CallingConventions.ExplicitThis | System.Reflection.CallingConventions.HasThis;
            Type[] Cod3 = new Type[] { DataSourceType, typeof(int) };
            ILGenerator ctor1IL = BOBuilder.DefineConstructor(Cod1, Cod2, Cod3).GetILGenerator();
            // For a constructor, argument zero is a reference to the new
            // instance. Push it on the stack before calling the parameterless
            // constructor of the base type.
            ctor1IL.Emit(OpCodes.Ldarg_0);
            // The base type needs a parameterless constructor; BusinessClassBase and the generated
            // base types are built with one.
            ctor1IL.Emit(OpCodes.Call, BOBuilder.BaseType.GetConstructor(Type.EmptyTypes));
            ctor1IL.Emit(OpCodes.Ldarg_0);
            ctor1IL.Emit(OpCodes.Ldarg_1);

            MethodInfo OwnerProperty;
            // get_Tables is looked up on the concrete DataSet type and called on the first
            // constructor argument.
            OwnerProperty = DataSourceType.GetMethod("get_Tables", Type.EmptyTypes);
            ctor1IL.EmitCall(OpCodes.Callvirt, OwnerProperty, Type.EmptyTypes);
            Type[] types = new Type[] { typeof(string) };
            OwnerProperty = typeof(DataTableCollection).GetMethod("get_Item", types);
            ctor1IL.Emit(OpCodes.Ldstr, DataMember);
            ctor1IL.EmitCall(OpCodes.Callvirt, OwnerProperty, types);
            Type BaseType = typeof(BusinessClassBase);
            BindingFlags BindFlags = BindingFlags.NonPublic | BindingFlags.Instance;
            MethodInfo SetDataTable = BaseType.GetMethod("SetDataTable", BindFlags, null, new Type[] { typeof(DataTable) }, null);
            ctor1IL.EmitCall(OpCodes.Callvirt, SetDataTable, new Type[] { typeof(DataTable) });
            ctor1IL.Emit(OpCodes.Ldarg_0);
            ctor1IL.Emit(OpCodes.Ldarg_2);
            MethodInfo SetRowIndex = BaseType.GetMethod("SetRowIndex", BindFlags, null, new Type[] { typeof(int) }, null);
            ctor1IL.EmitCall(OpCodes.Callvirt, SetRowIndex, new Type[] { typeof(int) });


            // A rejected index (past the end of the table) throws ArgumentOutOfRangeException
            // instead of leaving the instance on the first row.
            Label Bound = ctor1IL.DefineLabel();
            // SetRowIndex's bool result is still on the stack. brtrue jumps past the throw when
            // the index was accepted.
            ctor1IL.Emit(OpCodes.Brtrue_S, Bound);
            ctor1IL.Emit(OpCodes.Ldstr, "RowIndex");
            ctor1IL.Emit(OpCodes.Newobj, typeof(ArgumentOutOfRangeException).GetConstructor(new Type[] { typeof(string) }));
            ctor1IL.Emit(OpCodes.Throw);
            ctor1IL.MarkLabel(Bound);
            ctor1IL.Emit(OpCodes.Ret);
        }
        #endregion //CreateType Methods
        #endregion Reflection.Emit WrapperClass Creation
    }
}
