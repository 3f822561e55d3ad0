using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Serialization;

namespace IxvoTia.OfficeKit.Remoting.Data
{
    /// <summary>
    /// Unterschiede zwischen zwei Ständen eines DataSets: je geänderter Zeile die Tabelle, der
    /// Schlüssel, die Art der Änderung und die Spalten mit altem und neuem Wert. Wird (als XML,
    /// gezippt) in den Änderungstabellen abgelegt.
    /// </summary>
    [XmlType("Vergleich")]
    public class DataSetCompareInfo
    {
        public enum RowChange
        {
            Modified,
            Added,
            Deleted
        }

        /// <summary>
        /// Vergleichsobjekt für eine Zeile
        /// </summary>
        [XmlType("Zeile")]
        public sealed class RowCompareInfo
        {
            [XmlAttribute("Tabelle")]
            public string TableName { get; set; }

            [XmlAttribute("Schluessel")]
            public string Key { get; set; }

            [XmlAttribute("Art")]
            public RowChange Change { get; set; }

            [XmlElement("Spalte")]
            public ColumnCompareInfo[] Columns { get; set; }

            internal bool IsSameRow(RowCompareInfo other)
            {
                return string.Equals(TableName, other.TableName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(Key, other.Key);
            }

            /// <summary>
            /// Faßt die ältere Änderung derselben Zeile mit dieser zusammen: je Spalte bleibt der
            /// älteste alte Wert und der neueste neue; eine zuvor neu angelegte Zeile bleibt neu.
            /// </summary>
            internal void IncludeDiffToPrevVersion(RowCompareInfo LastEntry)
            {
                if (LastEntry.Change == RowChange.Added && Change != RowChange.Deleted)
                    Change = RowChange.Added;

                List<ColumnCompareInfo> cols = new List<ColumnCompareInfo>(Columns ?? new ColumnCompareInfo[0]);
                foreach (ColumnCompareInfo prev in LastEntry.Columns ?? new ColumnCompareInfo[0])
                {
                    ColumnCompareInfo cur = cols.FirstOrDefault(c => c.ColumnName == prev.ColumnName);
                    if (cur != null)
                        cur.IncludeDiffToPrevVersion(prev);
                    else
                        cols.Add(prev);
                }
                Columns = cols.ToArray();
            }
        }

        public DataSetCompareInfo()
        {
        }

        [XmlArray("Unterschiede"), XmlArrayItem("Zeile")]
        public RowCompareInfo[] Differences { get; set; }

        /// <summary>
        /// Nimmt die Änderungen eines früheren Vergleichs auf, so daß dieser Vergleich vom
        /// frühesten bis zum jetzigen Stand reicht.
        /// </summary>
        public void IncludeDiffToPrevVersion(DataSetCompareInfo Previous)
        {
            if (Previous == null || Previous.Differences == null)
                return;

            List<RowCompareInfo> rows = new List<RowCompareInfo>(Differences ?? new RowCompareInfo[0]);
            List<RowCompareInfo> result = new List<RowCompareInfo>();
            foreach (RowCompareInfo prev in Previous.Differences)
            {
                RowCompareInfo cur = rows.FirstOrDefault(r => r.IsSameRow(prev));
                if (cur == null)
                {
                    result.Add(prev);
                    continue;
                }
                rows.Remove(cur);
                // Im Zeitraum angelegt und wieder gelöscht: keine Änderung.
                if (prev.Change == RowChange.Added && cur.Change == RowChange.Deleted)
                    continue;
                cur.IncludeDiffToPrevVersion(prev);
                result.Add(cur);
            }
            result.AddRange(rows);
            Differences = result.ToArray();
        }

        /// <summary>
        /// Entfernt Spalten ohne Unterschied und geänderte Zeilen, die danach keine Spalte mehr
        /// haben.
        /// </summary>
        public void MinimizeData()
        {
            if (Differences == null)
                return;

            foreach (RowCompareInfo row in Differences)
            {
                if (row.Columns != null)
                    row.Columns = row.Columns.Where(c => !c.HasEqualValues).ToArray();
            }
            Differences = Differences
                .Where(r => r.Change != RowChange.Modified || (r.Columns != null && r.Columns.Length > 0))
                .ToArray();
        }

        static XmlSerializer _serializer;
        private static XmlSerializer serializer
        {
            get
            {
                if (_serializer == null)
                    _serializer = new XmlSerializer(typeof(DataSetCompareInfo), new Type[] { typeof(DBNull) });
                return _serializer;
            }
        }

        /// <summary>
        /// Der Vergleich als XML, mit GZip gepackt.
        /// </summary>
        public byte[] CompressedXMLSerialization()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
                    serializer.Serialize(zip, this);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Der Vergleich als XML-Text (ungepackt).
        /// </summary>
        public string XMLSerialize()
        {
            using (StringWriter sw = new StringWriter())
            {
                serializer.Serialize(sw, this);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Liest einen mit <see cref="CompressedXMLSerialization"/> abgelegten Vergleich; ohne
        /// Daten null.
        /// </summary>
        public static DataSetCompareInfo DecompressXMLSerialization(byte[] Data)
        {
            if (Data == null || Data.Length == 0)
                return null;

            using (MemoryStream ms = new MemoryStream(Data))
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                return (DataSetCompareInfo)serializer.Deserialize(zip);
        }
    }
}
