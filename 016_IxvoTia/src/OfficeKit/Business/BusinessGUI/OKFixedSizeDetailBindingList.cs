using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Business.BusinessGUI
{
    /// <summary>
    /// Eine Detailliste fester Länge: je Zeilenfilter (RowFilters) ein Detaildatensatz, an Steuerelemente gebunden.
    /// </summary>
    [ToolboxItem(true)]
    public sealed class OKFixedSizeDetailBindingList : Component, ISupportInitialize
    {
        private readonly List<DirectBinding> _DirectBindingInfo = new List<DirectBinding>();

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
        public object DataSource { get; set; }

        /// <summary>Die Zeilen der festen Liste, je Zeilenfilter eine.</summary>
        [DefaultValue(null)]
        public object ListSource { get; set; }

        /// <summary>Je Zeile der festen Liste die Bedingung (Syntax von DataView.RowFilter), die ihren Datensatz auswählt.</summary>
        public string[] RowFilters { get; set; } = new string[0];

        /// <summary>Eine Spalte eines Datensatzes der Liste, unmittelbar an ein Steuerelement gebunden.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<DirectBinding> DirectBindingInfo
        {
            get { return _DirectBindingInfo; }
        }

        /// <summary>Datensätze, deren gebundene Werte alle leer sind, werden gelöscht.</summary>
        [DefaultValue(false)]
        public bool DeleteIfEmpty { get; set; }

        /// <summary>Schaltet das Löschen leerer Datensätze für die Zeile ListIndex ein oder aus.</summary>
        public void SetDeleteIfEmpty(int ListIndex, bool DeleteIfEmpty)
        {
        }

        /// <summary>Fragt je Spaltenbindung, ob sie bei der Prüfung auf einen leeren Datensatz zählt.</summary>
        public event EventHandler<UseDeleteCheckEventArgs> UseDetailBindingForDeleteCheck;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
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

        /// <summary>Bindet die Spalte BindingMember des Datensatzes Nummer ListIndex an das Steuerelement EditControl.</summary>
        public sealed class DirectBinding
        {
            public string BindingMember { get; set; }

            public Control EditControl { get; set; }

            public int ListIndex { get; set; }
        }
    }
}
