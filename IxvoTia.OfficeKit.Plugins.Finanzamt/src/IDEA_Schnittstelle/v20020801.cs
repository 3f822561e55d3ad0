using System.Xml.Serialization;
using IxvoTia.Wo5.Finanzamt.IDEA_Schnittstelle;

// Die Beschreibung eines Datenexports nach GDPdU (Beschreibungsstandard vom 01.08.2002) als Klassen
// für den XmlSerializer: index.xml, gültig gegen gdpdu-01-08-2002.dtd. Die Reihenfolge der
// Eigenschaften ist die Reihenfolge der Elemente in der DTD.
namespace OF.Finanzamt.v20020801
{
    [XmlRoot("DataSet", Namespace = "")]
    public class DataSet
    {
        public string Version { get; set; }

        public DataSupplier DataSupplier { get; set; }

        [XmlElement("Command")]
        public string[] Command { get; set; }

        [XmlElement("Media")]
        public Media[] Media { get; set; }

        /// <summary>
        /// Die Befehle nach den Medien. Der XmlSerializer erlaubt je Elementname nur eine
        /// Eigenschaft; diese wird daher nicht geschrieben.
        /// </summary>
        [XmlIgnore]
        public string[] Command1 { get; set; }
    }

    public class DataSupplier
    {
        public string Name { get; set; }

        public string Location { get; set; }

        public string Comment { get; set; }
    }

    public class Media
    {
        public string Name { get; set; }

        [XmlElement("Command")]
        public string[] Command { get; set; }

        [XmlElement("Table")]
        public Table[] Table { get; set; }

        /// <summary>Wie DataSet.Command1: wird nicht geschrieben.</summary>
        [XmlIgnore]
        public string[] Command1 { get; set; }
    }

    public class Table
    {
        public string URL { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>Die Zeichenkodierung der Datendatei.</summary>
        [XmlElement("UTF8", typeof(UTF8))]
        public object Item { get; set; }

        public string DecimalSymbol { get; set; }

        public string DigitGroupingSymbol { get; set; }

        public Range Range { get; set; }

        public string Epoch { get; set; }

        /// <summary>Der Aufbau der Datendatei.</summary>
        [XmlElement("VariableLength", typeof(VariableLength))]
        public object Item1 { get; set; }
    }

    public class UTF8
    {
    }

    public class Range
    {
        public string From { get; set; }
    }

    public class VariableLength
    {
        public string ColumnDelimiter { get; set; }

        public string RecordDelimiter { get; set; }

        public string TextEncapsulator { get; set; }

        [XmlElement("VariablePrimaryKey", typeof(VariablePrimaryKey))]
        [XmlElement("VariableColumn", typeof(VariableColumn))]
        public ColumnType[] Items { get; set; }

        [XmlElement("ForeignKey")]
        public ForeignKey[] ForeignKey { get; set; }
    }

    public class VariablePrimaryKey : ColumnType
    {
    }

    public class VariableColumn : ColumnType
    {
    }

    public class AlphaNumeric
    {
    }

    public class Numeric
    {
    }

    public class Date
    {
        public string Format { get; set; }
    }

    public class ForeignKey
    {
        [XmlElement("Name")]
        public string[] Name { get; set; }

        public string References { get; set; }
    }
}
