using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.OfficeKit.Business
{
    /// <summary>
    /// Bindet die Spalten eines einzelnen Detaildatensatzes an Steuerelemente. Der Datensatz ist der
    /// erste Eintrag von FilteredSource: der Detailliste (DataSource), eingeschränkt durch den Filter
    /// (z.B. "[PreisGruppe] = 1"). Jede DetailBinding in ExposedBindingDetails stellt eine Spalte als
    /// ValueObject bereit. Wird ein Wert gesetzt, solange kein passender Datensatz besteht, legt der
    /// Binder einen neuen an (mit den Werten aus den Filtern) und meldet ihn über NewRowCreated.
    /// </summary>
    [ToolboxItem(true)]
    public sealed class OKDetailBusinessObjectToControlBinder : Component
    {
        private object _DataSource;
        private string _Filter;
        private readonly BindingSource _FilteredSource;
        private IBindingList ObservedList;
        private BindingSource ObservedParent;
        private readonly List<DetailBinding> _ExposedBindingDetails = new List<DetailBinding>();

        public OKDetailBusinessObjectToControlBinder()
        {
            _FilteredSource = new BindingSource();
        }

        public OKDetailBusinessObjectToControlBinder(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        #region Eigenschaften

        /// <summary>
        /// Die Detailliste (BindingSource, DataView, DataTable ...).
        /// </summary>
        [DefaultValue(null)]
        [Category("KIT.Data")]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                if (object.ReferenceEquals(_DataSource, value))
                    return;
                _DataSource = value;
                ObserveSource();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
                RebuildFilteredSource();
            }
        }

        /// <summary>
        /// Bedingung in der Syntax von DataView.RowFilter, die den gebundenen Datensatz auswählt.
        /// Leer: der erste Datensatz der Liste.
        /// </summary>
        [DefaultValue(null)]
        [Category("KIT.Data")]
        public string Filter
        {
            get { return _Filter; }
            set
            {
                if (_Filter == value)
                    return;
                _Filter = value;
                FilterChanged?.Invoke(this, EventArgs.Empty);
                RebuildFilteredSource();
            }
        }

        /// <summary>
        /// Die Detailliste, eingeschränkt durch Filter. Ihr erster Eintrag ist der gebundene Datensatz.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingSource FilteredSource
        {
            get { return _FilteredSource; }
        }

        /// <summary>
        /// Die nach außen gegebenen Spaltenbindungen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("KIT.Data")]
        public List<DetailBinding> ExposedBindingDetails
        {
            get { return _ExposedBindingDetails; }
        }

        /// <summary>
        /// Der zurzeit gebundene Datensatz, null wenn keiner auf den Filter passt.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object CurrentItem
        {
            get { return _FilteredSource.Count > 0 ? _FilteredSource[0] : null; }
        }

        #endregion

        #region Ereignisse

        public event EventHandler DataSourceChanged;
        public event EventHandler FilterChanged;

        /// <summary>
        /// FilteredSource wurde neu aufgebaut (andere Quelle, anderer Filter oder anderer Mutterdatensatz).
        /// </summary>
        public event EventHandler FilteredSourceChanged;

        /// <summary>
        /// Ein neuer Detaildatensatz wurde angelegt, bevor der erste Wert hineingeschrieben wird.
        /// </summary>
        public event NewRowCreatedEventHandler NewRowCreated;

        public delegate void NewRowCreatedEventHandler(object sender, NewRowCreatedEventArgs e);

        public sealed class NewRowCreatedEventArgs : EventArgs
        {
            public NewRowCreatedEventArgs(object NewRow)
            {
                this.NewRow = NewRow;
            }

            /// <summary>
            /// Der neue Listeneintrag (in der Regel ein DataRowView).
            /// </summary>
            public object NewRow { get; private set; }
        }

        #endregion

        #region Aufbau von FilteredSource

        /// <summary>
        /// Beobachtet die Quelle (und bei einer Relations-BindingSource deren Mutter), damit
        /// FilteredSource bei einem Wechsel neu aufgebaut wird.
        /// </summary>
        private void ObserveSource()
        {
            if (ObservedList != null)
                ObservedList.ListChanged -= Source_ListChanged;
            if (ObservedParent != null)
                ObservedParent.CurrentChanged -= Parent_CurrentChanged;
            ObservedList = _DataSource as IBindingList;
            BindingSource BS = _DataSource as BindingSource;
            ObservedParent = BS != null ? BS.DataSource as BindingSource : null;
            if (ObservedList != null)
                ObservedList.ListChanged += Source_ListChanged;
            if (ObservedParent != null)
                ObservedParent.CurrentChanged += Parent_CurrentChanged;
        }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Ein Reset kann einen anderen Mutterdatensatz bedeuten; sonst genügt die Meldung der Werte.
            if (e.ListChangedType == ListChangedType.Reset)
                RebuildFilteredSource();
            else
            {
                // Mitten in der Meldung schreibt keine Bindung zurück: ein Feld, das den Wert gerundet zeigt (Brutto 4,0125 als 4,01), schrieb
                // ihn sonst in die Zeile, bevor die übrigen Indizes der Tabelle die Änderung kannten („DataTable internal index is corrupted“).
                ReportingListChange = true;
                try
                {
                    OnValuesChanged();
                }
                finally
                {
                    ReportingListChange = false;
                }
            }
        }

        private bool ReportingListChange;

        private void Parent_CurrentChanged(object sender, EventArgs e)
        {
            RebuildFilteredSource();
        }

        /// <summary>
        /// Stellt FilteredSource auf eine eigene DataView der Detailtabelle, deren RowFilter die Filter
        /// der Quelle, die Schlüssel des Mutterdatensatzes (bei einer Relation) und Filter verbindet.
        /// Quellen ohne DataView werden unverändert durchgereicht.
        /// </summary>
        private void RebuildFilteredSource()
        {
            DataView SourceView = null;
            List<string> Filters = new List<string>();
            if (_DataSource is BindingSource)
            {
                string[] SourceFilters;
                SourceView = DataTableInBindingSourceTools.GetAttachedDataView((BindingSource)_DataSource, out SourceFilters);
                if (SourceFilters != null)
                    Filters.AddRange(SourceFilters);
                string RelationFilter = GetRelationFilter((BindingSource)_DataSource);
                if (RelationFilter != null)
                    Filters.Add(RelationFilter);
            }
            else if (_DataSource is DataView)
            {
                SourceView = (DataView)_DataSource;
                Filters.Add(SourceView.RowFilter);
            }
            else if (_DataSource is DataTable)
            {
                SourceView = ((DataTable)_DataSource).DefaultView;
                Filters.Add(SourceView.RowFilter);
            }

            _FilteredSource.RaiseListChangedEvents = false;
            try
            {
                // Der Filter steht an der BindingSource (sie gibt ihn an ihre DataView weiter); er wird
                // geleert, solange noch die eigene DataView darunter liegt, damit er nie eine fremde
                // Liste erreicht.
                if (_FilteredSource.Filter != null)
                    _FilteredSource.Filter = null;
                if (SourceView != null && SourceView.Table != null)
                {
                    Filters.Add(_Filter);
                    _FilteredSource.DataSource = new DataView(SourceView.Table, null, SourceView.Sort, SourceView.RowStateFilter);
                    _FilteredSource.Filter = CombineFilters(Filters);
                }
                else
                {
                    _FilteredSource.DataSource = _DataSource;
                }
            }
            finally
            {
                _FilteredSource.RaiseListChangedEvents = true;
            }
            _FilteredSource.ResetBindings(true);
            FilteredSourceChanged?.Invoke(this, EventArgs.Empty);
            OnValuesChanged();
        }

        /// <summary>
        /// Bei einer BindingSource, deren DataMember eine Relation ihrer Mutter-BindingSource ist:
        /// die Bedingung "[Kindspalte] = Wert" für die Schlüssel des aktuellen Mutterdatensatzes.
        /// Ohne aktuellen Mutterdatensatz eine Bedingung, die keine Zeile erfüllt.
        /// </summary>
        private static string GetRelationFilter(BindingSource BS)
        {
            BindingSource Parent = BS.DataSource as BindingSource;
            if (Parent == null || string.IsNullOrEmpty(BS.DataMember))
                return null;
            DataTable ParentTable = Parent.List is DataView ? ((DataView)Parent.List).Table : null;
            if (ParentTable == null || ParentTable.DataSet == null || !ParentTable.DataSet.Relations.Contains(BS.DataMember))
                return null;
            DataRelation Relation = ParentTable.DataSet.Relations[BS.DataMember];
            DataRowView ParentRow = Parent.Current as DataRowView;
            if (ParentRow == null)
                return "1 = 0";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Relation.ChildColumns.Length; i++)
            {
                if (sb.Length > 0)
                    sb.Append(" AND ");
                object Value = ParentRow.Row[Relation.ParentColumns[i]];
                sb.Append('[').Append(Relation.ChildColumns[i].ColumnName).Append(']');
                if (Value == null || Value == DBNull.Value)
                    sb.Append(" IS NULL");
                else
                    sb.Append(" = ").Append(FormatFilterValue(Value));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ein Wert in der Schreibweise von DataView.RowFilter.
        /// </summary>
        internal static string FormatFilterValue(object Value)
        {
            if (Value is string || Value is Guid || Value is char)
                return "'" + Value.ToString().Replace("'", "''") + "'";
            if (Value is DateTime)
                return "#" + ((DateTime)Value).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            if (Value is bool)
                return ((bool)Value) ? "True" : "False";
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        private static string CombineFilters(List<string> Filters)
        {
            List<string> Parts = Filters.FindAll(f => !string.IsNullOrEmpty(f));
            if (Parts.Count == 1)
                return Parts[0];
            return string.Join(" AND ", Parts.ConvertAll(f => "(" + f + ")").ToArray());
        }

        /// <summary>
        /// Alle Bindungen melden ihren (möglicherweise neuen) Wert.
        /// </summary>
        private void OnValuesChanged()
        {
            foreach (DetailBinding Binding in _ExposedBindingDetails.ToArray())
                Binding.RaiseValueObjectChanged();
        }

        /// <summary>
        /// Legt den Detaildatensatz an. In einer DataView erhält die neue Zeile die Werte, die die
        /// Filter vorgeben ("[Spalte] = Zahl" bzw. "= True/False"), damit sie nach dem Schreiben
        /// sichtbar bleibt. Null, wenn die Liste keine neuen Einträge erlaubt.
        /// </summary>
        private object CreateNewItem()
        {
            object Item;
            DataView View = _FilteredSource.List as DataView;
            if (View != null)
            {
                if (!View.AllowNew)
                    return null;
                DataRowView NewRow = View.AddNew();
                DataTableInBindingSourceTools.ApplyFiltersToRow(NewRow.Row, new string[] { View.RowFilter });
                Item = NewRow;
            }
            else
            {
                if (_FilteredSource.DataSource == null || !_FilteredSource.AllowNew)
                    return null;
                Item = _FilteredSource.AddNew();
            }
            if (Item == null)
                return null;
            NewRowCreated?.Invoke(this, new NewRowCreatedEventArgs(Item));
            return Item;
        }

        private PropertyDescriptor GetItemProperty(string ColumnName)
        {
            if (_FilteredSource.DataSource == null || string.IsNullOrEmpty(ColumnName))
                return null;
            return _FilteredSource.GetItemProperties(null).Find(ColumnName, true);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _DataSource = null;
                ObserveSource();
                _FilteredSource.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Eine Spalte des gebundenen Detaildatensatzes als einzelne, bindbare Eigenschaft.
        /// </summary>
        [ToolboxItem(false)]
        [DesignTimeVisible(false)]
        public sealed class DetailBinding : Component
        {
            private bool InsideSet;

            public DetailBinding()
            { }

            /// <summary>
            /// Der Binder, zu dessen Datensatz diese Bindung gehört.
            /// </summary>
            [DefaultValue(null)]
            [Category("KIT.Data")]
            public OKDetailBusinessObjectToControlBinder Owner { get; set; }

            /// <summary>
            /// Der Name der Spalte bzw. Eigenschaft des Detaildatensatzes.
            /// </summary>
            [DefaultValue(null)]
            [Category("KIT.Data")]
            public string ColumnName { get; set; }

            /// <summary>
            /// Wert, den ValueObject liefert, solange kein Datensatz oder kein Wert (DBNull) besteht.
            /// </summary>
            [DefaultValue(null)]
            [Category("KIT.Data")]
            [TypeConverter(typeof(StringConverter))]
            public object NullValue { get; set; }

            /// <summary>
            /// Der Spaltenwert des gebundenen Datensatzes. Setzen schreibt in den Datensatz und legt
            /// ihn bei Bedarf an; ohne Liste oder wenn sie keine neuen Einträge erlaubt, bleibt es folgenlos.
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public object ValueObject
            {
                get
                {
                    object Item = Owner != null ? Owner.CurrentItem : null;
                    if (Item == null || string.IsNullOrEmpty(ColumnName))
                        return NullValue;
                    PropertyDescriptor PD = TypeDescriptor.GetProperties(Item).Find(ColumnName, true);
                    if (PD == null)
                        return NullValue;
                    object Value = PD.GetValue(Item);
                    return (Value == null || Value == DBNull.Value) ? NullValue : Value;
                }
                set
                {
                    if (Owner == null || string.IsNullOrEmpty(ColumnName) || Owner.ReportingListChange)
                        return;
                    if (object.Equals(value, ValueObject))
                        return;
                    InsideSet = true;
                    try
                    {
                        // Kein Wert legt keinen Datensatz an (z.B. ein leeres Feld, das seine Bindung beim Verlassen schreibt).
                        object Item = Owner.CurrentItem;
                        if (Item == null && (value == null || value == DBNull.Value || object.Equals(value, NullValue) || (value is string && ((string)value).Length == 0)))
                            return;
                        Item = Item ?? Owner.CreateNewItem();
                        if (Item == null)
                            return;
                        PropertyDescriptor PD = TypeDescriptor.GetProperties(Item).Find(ColumnName, true);
                        if (PD == null || PD.IsReadOnly)
                            return;
                        PD.SetValue(Item, ConvertForColumn(value, PD.PropertyType, Item is DataRowView));
                        if (Item is IEditableObject)
                            ((IEditableObject)Item).EndEdit();
                    }
                    finally
                    {
                        InsideSet = false;
                    }
                    RaiseValueObjectChanged();
                }
            }

            /// <summary>
            /// Gemeldet, wenn sich der Wert ändert (auch mit dem gebundenen Datensatz).
            /// </summary>
            public event EventHandler ValueObjectChanged;

            internal void RaiseValueObjectChanged()
            {
                if (InsideSet)
                    return;
                // Die Zeile meldet jede Änderung an alle ihre Bindungen; gemeldet wird nur ein geänderter eigener Wert.
                object Value = ValueObject;
                if (object.Equals(Value, LastValue))
                    return;
                LastValue = Value;
                ValueObjectChanged?.Invoke(this, EventArgs.Empty);
            }

            private object LastValue;

            /// <summary>
            /// Null, der NullValue und ein leerer Text (außer bei Textspalten) werden zu "kein Wert":
            /// DBNull in Datenzeilen, sonst null.
            /// </summary>
            private object ConvertForColumn(object Value, Type ColumnType, bool IsDataRow)
            {
                Type Target = Nullable.GetUnderlyingType(ColumnType) ?? ColumnType;
                if (Value == null || Value == DBNull.Value || object.Equals(Value, NullValue) || (Value is string && ((string)Value).Length == 0 && Target != typeof(string)))
                    return IsDataRow ? (object)DBNull.Value : null;
                if (Target == typeof(object) || Target.IsInstanceOfType(Value))
                    return Value;
                return Convert.ChangeType(Value, Target, CultureInfo.CurrentCulture);
            }

            /// <summary>
            /// Der Typ der Spalte in der Detailliste, typeof(object) solange er nicht bekannt ist.
            /// </summary>
            public Type GetValueType()
            {
                PropertyDescriptor PD = Owner != null ? Owner.GetItemProperty(ColumnName) : null;
                return PD != null ? PD.PropertyType : typeof(object);
            }

            /// <summary>
            /// Die zulässige Länge der Spalte (DataColumn.MaxLength), -1 wenn unbegrenzt oder unbekannt.
            /// </summary>
            public int GetMaxLength()
            {
                if (Owner == null || string.IsNullOrEmpty(ColumnName))
                    return -1;
                DataView View = Owner.FilteredSource.List as DataView;
                if (View == null || View.Table == null || !View.Table.Columns.Contains(ColumnName))
                    return -1;
                return View.Table.Columns[ColumnName].MaxLength;
            }
        }
    }
}
