using System;
using System.Data;

namespace IxvoTia.OfficeKit.Remoting.Data
{
    /// <summary>
    /// Vergleichsobjekt für Spalteninformationen
    /// </summary>
    [System.Xml.Serialization.XmlType("Spalte")]
    public sealed class ColumnCompareInfo
    {
        #region Constructor
        /// <summary>
        /// Erzeugt ein neues Objekt
        /// </summary>
        public ColumnCompareInfo()
        {
        }

        /// <summary>
        /// Erzeugt ein neues Objekt
        /// </summary>
        /// <param name="col">Zu repräsentierende Spalte</param>
        /// <param name="Row1Wert">Zu vergleichender Wert aus der ersten Zeile</param>
        /// <param name="Row2Wert">Zu vergleichender Wert aus der zweiten Zeile</param>
        public ColumnCompareInfo(DataColumn col, object Row1Wert, object Row2Wert) : this(col.ColumnName,Row1Wert,Row2Wert)
        {
            // The chained constructor reads col.ColumnName first, so a null col throws before this
            // line.
            Column = col;
        }

        /// <summary>
        /// Erzeugt ein neues Objekt
        /// </summary>
        /// <param name="ColumnName">Name der zu repräsentierenden Spalte</param>
        /// <param name="Row1Wert">Zu vergleichender Wert aus der ersten Zeile</param>
        /// <param name="Row2Wert">Zu vergleichender Wert aus der zweiten Zeile</param>
        public ColumnCompareInfo(string ColumnName, object Row1Wert, object Row2Wert)
        {
            this.ColumnName = ColumnName;
            this.Row1Wert = Row1Wert;
            this.Row2Wert = Row2Wert;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name der zu vergleichenden Spalte
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public String ColumnName { get; set; }


        /// <summary>
        /// Wert der Spalte in der ersten zu untersuchenden Zeile
        /// </summary>
        [System.Xml.Serialization.XmlElement("Alt")]
        public object Row1Wert { get; set; }


        /// <summary>
        /// Wert der Spalte in der zweiten zu untersuchenden Zeile
        /// </summary>
        [System.Xml.Serialization.XmlElement("Neu")]
        public object Row2Wert { get; set; }


        private System.WeakReference wref = null;


        /// <summary>
        /// Gibt zurück ob, die beiden Werte gleich sind
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasEqualValues { get { return object.Equals(Row1Wert, Row2Wert); } }


        /// <summary>
        /// Gibt den Informationstext zu diesem Objekt zurück
        /// </summary>
        public override string ToString()
        {
            // Index 3 puts the operator between the values, e.g. "Preis: (10 != 12)".
            return string.Format("{0}: ({1} {3} {2})", ColumnName, Row1Wert, Row2Wert, HasEqualValues ? "==" : "!=");
        }

        /// <summary>
        /// Bekommt oder setzt die repräsentierte Spalte (kann ggf. null sein)
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DataColumn Column
        {
            get
            {
                // Target can still turn null after the IsAlive check; the as-cast then returns
                // null rather than failing.
                if (wref == null || !wref.IsAlive) return null;
                return wref.Target as DataColumn;
            }
            set
            {
                // A weak reference lets the column be collected while this object lives. It is not
                // serialized, so after XML loading Column is null and only ColumnName remains.
                wref = value == null ? null : new System.WeakReference(value);
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Merging keeps the older entry's old value and this entry's new value, so the result
        /// spans from the earliest to the latest state. LastEntry must not be null.
        /// </summary>
        internal void IncludeDiffToPrevVersion(ColumnCompareInfo LastEntry)
        {
            Row1Wert = LastEntry.Row1Wert;
        }
        #endregion
    }
}
