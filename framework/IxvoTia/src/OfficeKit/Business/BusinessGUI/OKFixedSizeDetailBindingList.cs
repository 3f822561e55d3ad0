using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Business.BusinessGUI
{
    /// <summary>
    /// Eine Detailliste fester Länge: je Zeilenfilter (RowFilters) ein Detaildatensatz der Liste DataSource (z.B. die
    /// Preise der Preisgruppen 1 bis 5, die Zeilen 1 bis 6 eines Schecks). Jede Zeile bindet ein
    /// OKDetailBusinessObjectToControlBinder; DirectBindingInfo bindet Spalten einzelner Zeilen an Steuerelemente, sobald die
    /// Liste ihre DataSource hat (mehrere Listen einer Maske können dieselben Steuerelemente nennen: es gilt die zuletzt
    /// gebundene), die Zeile entsteht beim ersten eingegebenen Wert. Mit DeleteIfEmpty wird eine Zeile gelöscht, deren gebundene Werte
    /// alle leer sind.
    /// </summary>
    [ToolboxItem(true)]
    public sealed class OKFixedSizeDetailBindingList : Component, ISupportInitialize
    {
        private readonly List<DirectBinding> _DirectBindingInfo = new List<DirectBinding>();
        private readonly List<OKDetailBusinessObjectToControlBinder> Rows = new List<OKDetailBusinessObjectToControlBinder>();
        private readonly Dictionary<int, bool> DeleteIfEmptyOfRow = new Dictionary<int, bool>();
        private readonly List<Binding> ControlBindings = new List<Binding>();
        private readonly List<Control> BindingTargets = new List<Control>();
        private object _DataSource;
        private string[] _RowFilters = new string[0];
        private bool Initializing;

        public OKFixedSizeDetailBindingList()
        {
        }

        public OKFixedSizeDetailBindingList(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        /// <summary>Die Detailliste (BindingSource, DataView, DataTable ...).</summary>
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                foreach (OKDetailBusinessObjectToControlBinder Row in Rows)
                    Row.DataSource = value;
                BindControls();
            }
        }

        /// <summary>Die Zeilen der festen Liste in der Reihenfolge der Zeilenfilter: ihr Datensatz, oder null, solange er fehlt.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object ListSource
        {
            get { return Rows.ConvertAll(Row => Row.CurrentItem); }
            set { }
        }

        /// <summary>Je Zeile der festen Liste die Bedingung (Syntax von DataView.RowFilter), die ihren Datensatz auswählt.</summary>
        public string[] RowFilters
        {
            get { return _RowFilters; }
            set
            {
                _RowFilters = value ?? new string[0];
                if (!Initializing)
                    BuildRows();
            }
        }

        /// <summary>Spalten einzelner Zeilen der Liste, unmittelbar an Steuerelemente gebunden.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<DirectBinding> DirectBindingInfo
        {
            get { return _DirectBindingInfo; }
        }

        /// <summary>Zeilen, deren gebundene Werte alle leer sind, werden gelöscht (je Zeile mit SetDeleteIfEmpty änderbar).</summary>
        [DefaultValue(false)]
        public bool DeleteIfEmpty { get; set; }

        /// <summary>Schaltet das Löschen leerer Datensätze für die Zeile ListIndex ein oder aus.</summary>
        public void SetDeleteIfEmpty(int ListIndex, bool DeleteIfEmpty)
        {
            DeleteIfEmptyOfRow[ListIndex] = DeleteIfEmpty;
        }

        /// <summary>Fragt je Spaltenbindung, ob sie bei der Prüfung auf eine leere Zeile zählt (vorgegeben: ja).</summary>
        public event EventHandler<UseDeleteCheckEventArgs> UseDetailBindingForDeleteCheck;

        public void BeginInit()
        {
            Initializing = true;
        }

        public void EndInit()
        {
            Initializing = false;
            BuildRows();
        }

        /// <summary>Legt je Zeilenfilter einen Binder an und bereitet die Bindungen der Steuerelemente von DirectBindingInfo an seine Spalten vor.</summary>
        private void BuildRows()
        {
            foreach (OKDetailBusinessObjectToControlBinder Old in Rows)
                Old.Dispose();
            Rows.Clear();
            UnbindControls();
            ControlBindings.Clear();
            BindingTargets.Clear();
            for (int i = 0; i < _RowFilters.Length; i++)
            {
                var Row = new OKDetailBusinessObjectToControlBinder { Filter = _RowFilters[i], DataSource = _DataSource };
                int Index = i;
                foreach (DirectBinding Direct in _DirectBindingInfo)
                {
                    if (Direct.ListIndex != i || Direct.EditControl == null || string.IsNullOrEmpty(Direct.BindingMember))
                        continue;
                    var Detail = new OKDetailBusinessObjectToControlBinder.DetailBinding { Owner = Row, ColumnName = Direct.BindingMember };
                    Row.ExposedBindingDetails.Add(Detail);
                    ControlBindings.Add(new Binding("Text", Detail, "ValueObject", true, DataSourceUpdateMode.OnValidation, string.Empty));
                    Detail.ValueObjectChanged += (s, e) => DeleteRowIfEmpty(Index);
                    BindingTargets.Add(Direct.EditControl);
                }
                Rows.Add(Row);
            }
            BindControls();
        }

        /// <summary>Mit DataSource: die Steuerelemente zeigen die Spalten ihrer Zeile (eine andere Bindung ihres Textes weicht).</summary>
        private void BindControls()
        {
            UnbindControls();
            if (_DataSource == null)
                return;
            for (int i = 0; i < ControlBindings.Count; i++)
            {
                Binding Old = BindingTargets[i].DataBindings["Text"];
                if (Old != null)
                    BindingTargets[i].DataBindings.Remove(Old);
                BindingTargets[i].DataBindings.Add(ControlBindings[i]);
            }
        }

        private void UnbindControls()
        {
            foreach (Binding Bound in ControlBindings)
                Bound.Control?.DataBindings.Remove(Bound);
        }

        /// <summary>Löscht den Datensatz der Zeile Index, wenn alle für die Prüfung zählenden Werte leer sind.</summary>
        private void DeleteRowIfEmpty(int Index)
        {
            bool Delete;
            if (!DeleteIfEmptyOfRow.TryGetValue(Index, out Delete))
                Delete = DeleteIfEmpty;
            OKDetailBusinessObjectToControlBinder Row = Rows[Index];
            var Item = Row.CurrentItem as System.Data.DataRowView;
            if (!Delete || Item == null)
                return;
            foreach (OKDetailBusinessObjectToControlBinder.DetailBinding Detail in Row.ExposedBindingDetails)
            {
                var Args = new UseDeleteCheckEventArgs(Detail);
                UseDetailBindingForDeleteCheck?.Invoke(this, Args);
                if (!Args.UseDetailBinding)
                    continue;
                object Value = Item[Detail.ColumnName];
                if (Value != null && Value != DBNull.Value && Value.ToString().Length > 0 && !Equals(Value, 0) && !Equals(Value, 0m) && !Equals(Value, 0.0))
                    return;
            }
            Item.Row.Delete();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (OKDetailBusinessObjectToControlBinder Row in Rows)
                    Row.Dispose();
                Rows.Clear();
            }
            base.Dispose(disposing);
        }

        public sealed class UseDeleteCheckEventArgs : EventArgs
        {
            public UseDeleteCheckEventArgs(OKDetailBusinessObjectToControlBinder.DetailBinding DetailBinding)
            {
                this.DetailBinding = DetailBinding;
                UseDetailBinding = true;
            }

            public OKDetailBusinessObjectToControlBinder.DetailBinding DetailBinding { get; private set; }

            public bool UseDetailBinding { get; set; }
        }

        /// <summary>Bindet die Spalte BindingMember des Datensatzes der Zeile ListIndex an das Steuerelement EditControl.</summary>
        public sealed class DirectBinding
        {
            public string BindingMember { get; set; }

            public Control EditControl { get; set; }

            public int ListIndex { get; set; }
        }
    }
}
