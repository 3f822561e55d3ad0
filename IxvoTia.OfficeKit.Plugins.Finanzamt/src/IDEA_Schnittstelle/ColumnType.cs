using System.Xml.Serialization;
using OF.Finanzamt.v20020801;

namespace IxvoTia.Wo5.Finanzamt.IDEA_Schnittstelle
{
    /// <summary>
    /// Gemeinsame Grundlage der Spaltenbeschreibungen einer Tabelle in index.xml
    /// (VariablePrimaryKey, VariableColumn): Name, Beschreibung, dann der Datentyp
    /// (AlphaNumeric, Date oder Numeric) und bei Text die MaxLength.
    /// </summary>
    public abstract class ColumnType
    {
        public string Name { get; set; }

        public string Description { get; set; }

        [XmlElement("AlphaNumeric", typeof(AlphaNumeric))]
        [XmlElement("Date", typeof(Date))]
        [XmlElement("Numeric", typeof(Numeric))]
        [XmlElement("MaxLength", typeof(string))]
        public object[] Items { get; set; }
    }
}
