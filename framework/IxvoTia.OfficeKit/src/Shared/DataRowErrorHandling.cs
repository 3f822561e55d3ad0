/*
 * Stores typed, per-column error messages for DataRow objects as an XML fragment in
 * DataRow.RowError and reads them back as nested dictionaries. The fragment holds one element per
 * error type, each with one child element per column whose attributes carry the message.
 * SetTypedError reads the fragment with GetTypedErrors, edits that type-to-column map and writes
 * it back through SetErrorText. GetColumnErrors reads the same text keyed by column first;
 * DataRowErrorInfo caches that view to answer IDataErrorInfo queries and build short listings.
 * GetDataSetErrors and GetDataTableErrors collect one wrapper per row with errors, which
 * RenderDataTableErrorShortInfos writes under a table heading.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Xml;

namespace IxvoTia.OfficeKit.Shared
{
    public static class DataRowErrorHandling
    {
        /// <summary>
        /// Keyed by error type, then by column name; the same shape as the RowError fragment, so
        /// SetErrorText can write it back element by element.
        /// </summary>
        public sealed class TypeColumnErrorDictionary : Dictionary<string, ColumnErrorDictionary>
        {
        }

        /// <summary>
        /// Keyed by column name, then by error type: the inverse of TypeColumnErrorDictionary,
        /// built from the same RowError text.
        /// </summary>
        public sealed class ColumnTypeErrorDictionary : Dictionary<string, TypeErrorDictionary>
        {
            /// <summary>
            /// Empties each inner dictionary before the outer one, so callers still holding an
            /// inner dictionary also see it emptied.
            /// </summary>
            internal void Destroy()
            {
                foreach (var item in this)
                {
                    if (item.Value != null)
                    {
                        item.Value.Clear();
                    }
                }
                this.Clear();
            }
        }
        public sealed class TypeErrorDictionary : Dictionary<string, XmlNode>
        {
        }
        public sealed class ColumnErrorDictionary : Dictionary<string, XmlNode>
        {
        }
        public const string CalculationError = "BerechnungsFehler";
        public const string ConcurrencyError = "Konkurenzzugriff";

        /// <summary>
        /// Attribute on a column element that holds the message written by SetTypedError.
        /// </summary>
        private const string CalcErrorMsgAtt = "Fehler";

        /// <summary>
        /// Returns null for a null row or one without errors. Otherwise it wraps RowError in a root
        /// element so the stored fragment parses as one document; a RowError that is not
        /// well-formed XML makes LoadXml throw XmlException.
        /// </summary>
        public static ColumnTypeErrorDictionary GetColumnErrors(DataRow Row)
        {
            if (Row == null)
            {
                return null;
            }
            var Table = Row.Table;

            if (!Row.HasErrors)
            {
                return null;
            }
            ColumnTypeErrorDictionary Ret = new ColumnTypeErrorDictionary();

            // Plain text without markup still parses, as a single text node with no children, so
            // it yields an empty dictionary rather than null.
            string x = Row.RowError;
            XmlDocument xd = new XmlDocument();
            xd.LoadXml("<Errors>" + x + "</Errors>");
            var n = xd.FirstChild;

            for (int i = 0; i < n.ChildNodes.Count; i++)
            {
                var nx = n.ChildNodes[i];
                for (int ii = 0; ii < nx.ChildNodes.Count; ii++)
                {
                    var nxx = nx.ChildNodes[ii];
                    TypeErrorDictionary ff;
                    if (!Ret.TryGetValue(nxx.Name, out ff))
                    {
                        ff = new TypeErrorDictionary();
                        Ret.Add(nxx.Name, ff);
                    }
                    // Indexer assignment, not Add: if the same type and column appear twice, the
                    // later node wins instead of throwing.
                    ff[nx.Name] = nxx;
                }
            }
            return Ret;
        }

        /// <summary>
        /// Same parsing and null rules as GetColumnErrors, but keyed by type first. A type element
        /// with no column children still gets an empty entry.
        /// </summary>
        public static TypeColumnErrorDictionary GetTypedErrors(DataRow Row)
        {
            if (Row == null)
            {
                return null;
            }
            var Table = Row.Table;

            if (!Row.HasErrors)
            {
                return null;
            }
            TypeColumnErrorDictionary Ret = new TypeColumnErrorDictionary();

            string x = Row.RowError;
            XmlDocument xd = new XmlDocument();
            xd.LoadXml("<Errors>" + x + "</Errors>");
            var n = xd.FirstChild;

            for (int i = 0; i < n.ChildNodes.Count; i++)
            {
                var nx = n.ChildNodes[i];
                ColumnErrorDictionary ff;
                if (!Ret.TryGetValue(nx.Name, out ff))
                {
                    ff = new ColumnErrorDictionary();
                    Ret.Add(nx.Name, ff);
                }
                for (int ii = 0; ii < nx.ChildNodes.Count; ii++)
                {
                    var nxx = nx.ChildNodes[ii];
                    ff[nxx.Name] = nxx;
                }
            }

            return Ret;
        }

        /// <summary>
        /// Builds the fragment back from the dictionary: copies only the attributes of each column
        /// node, not child nodes or text. Returns the root's inner XML, without the root element,
        /// so GetTypedErrors can wrap it again. An empty dictionary gives an empty string, which
        /// clears the row's error text.
        /// </summary>
        public static string SetErrorText(TypeColumnErrorDictionary Errors)
        {
            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml("<Errors></Errors>");
            var Root = Doc.FirstChild;

            foreach (KeyValuePair<string, ColumnErrorDictionary> TypedColError in Errors)
            {
                var TypedErrorNode = Root.AppendChild(Doc.CreateElement(TypedColError.Key));

                foreach (KeyValuePair<string, XmlNode> V in TypedColError.Value)
                {
                    // Keys become element names, so a column or type name that is not a valid XML
                    // name makes CreateElement throw.
                    var Col = Doc.CreateElement(V.Key);
                    foreach (XmlAttribute at in V.Value.Attributes)
                    {
                        Col.SetAttribute(at.Name, at.Value);
                    }
                    TypedErrorNode.AppendChild(Col);
                }

            }
            return Root.InnerXml;
        }

        public static void SetCalculationError(DataRow Row, DataColumn Column, string Message)
        {
            SetTypedError(CalculationError, Row, Column, Message);
        }
        /// <summary>
        /// Adds or replaces the message of one type for one column; a null or empty Message removes
        /// that entry instead. Any exception, including a non-XML RowError or a column name that is
        /// not a valid XML name, is caught, and RowError keeps its old text.
        /// </summary>
        public static void SetTypedError(string ErrorType, DataRow Row, DataColumn Column, string Message)
        {
            try
            {
                TypeColumnErrorDictionary ers = GetTypedErrors(Row);
                // Nothing stored yet and nothing to store: returns without touching RowError.
                if (ers == null)
                {
                    if (string.IsNullOrEmpty(Message))
                    {
                        return;
                    }
                    ers = new TypeColumnErrorDictionary();
                }
                ColumnErrorDictionary e;
                if (!ers.TryGetValue(ErrorType, out e))
                {
                    if (string.IsNullOrEmpty(Message))
                    {
                        return;
                    }
                    e = new ColumnErrorDictionary();
                    ers.Add(ErrorType, e);
                }
                else if (string.IsNullOrEmpty(Message))
                {
                    // Removing the last column of a type also drops the type element, so no empty
                    // type element is written back.
                    if (e.ContainsKey(Column.ColumnName))
                    {
                        e.Remove(Column.ColumnName);
                        if (e.Count == 0)
                        {
                            ers.Remove(ErrorType);
                        }
                        Row.RowError = SetErrorText(ers);
                    }
                    return;
                }
                XmlNode CalcErrorNode;
                XmlElement ThisColError;
                // The parsed node is changed in place; SetErrorText copies its attributes later,
                // so the document it belongs to does not matter.
                if (e.TryGetValue(Column.ColumnName, out CalcErrorNode) && CalcErrorNode is XmlElement)
                {
                    ThisColError = (XmlElement)(CalcErrorNode);
                    ThisColError.SetAttribute(CalcErrorMsgAtt, Message);
                }
                else
                {
                    // A throwaway document is enough to create the element, because SetErrorText
                    // only reads its name and attributes. Its Name equals the column name, so the
                    // key matches later lookups.
                    ThisColError = new XmlDocument().CreateElement(Column.ColumnName);
                    ThisColError.SetAttribute(CalcErrorMsgAtt, Message);
                    e.Add(ThisColError.Name, ThisColError);
                }
                Row.RowError = SetErrorText(ers);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null when the set has no errors; otherwise it maps only the tables that have at
        /// least one row with errors.
        /// </summary>
        public static Dictionary<DataTable, DataRowErrorInfo[]> GetDataSetErrors(SimmoTech.Utils.Data.FastSerializableDataSet Set)
        {
            if (!Set.HasErrors)
            {
                return null;
            }
            Dictionary<DataTable, DataRowErrorInfo[]> Ret = new Dictionary<DataTable, DataRowErrorInfo[]>();

            foreach (DataTable t in Set.Tables)
            {
                var x = GetDataTableErrors(t);
                if (x != null && x.Length > 0)
                {
                    Ret.Add(t, x);
                }
            }
            return Ret;
        }

        /// <summary>
        /// Returns null, not an empty array, when the table reports no errors.
        /// </summary>
        public static DataRowErrorInfo[] GetDataTableErrors(DataTable Table)
        {
            if (Table.HasErrors)
            {
                List<DataRowErrorInfo> ret = new List<DataRowErrorInfo>();
                foreach (DataRow item in Table.Rows)
                {
                    if (item.HasErrors)
                    {
                        ret.Add(new DataRowErrorInfo(item));
                    }
                }
                return ret.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Appends the display name and a colon on one line, then one "type(column)" line per error
        /// from each row. Returns the same builder so calls can be chained.
        /// </summary>
        public static StringBuilder RenderDataTableErrorShortInfos(StringBuilder sb, string TableDisplayName, DataRowErrorInfo[] ErrorInfo)
        {
            sb.Append(TableDisplayName).AppendLine(":");
            foreach (var item in ErrorInfo)
            {
                item.GetShortErrorInfos(sb);
            }
            return sb;
        }

        /// <summary>
        /// Lazily parses and caches a row's errors keyed by column and re-parses only when RowError
        /// text changes. Equality and hash code follow the wrapped row.
        /// </summary>
        public class DataRowErrorInfo : IDataErrorInfo
        {
            /// <summary>
            /// Reuses the cached wrapper when it belongs to the same row. Otherwise the old one is
            /// destroyed on a thread-pool task and a new wrapper is returned. Dictionaries obtained
            /// from the old wrapper are emptied by that Destroy.
            /// </summary>
            public static DataRowErrorInfo GetActualDataErrorInfo(DataRowErrorInfo CachedInfo, DataRow Row)
            {
                if (CachedInfo != null && CachedInfo.Row.Equals(Row))
                {
                    return CachedInfo;
                }
                else if (CachedInfo != null)
                {
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        CachedInfo.Destroy();
                    });
                }
                return new DataRowErrorInfo(Row);
            }

            private DataRow Row;
            private string LastError;
            private ColumnTypeErrorDictionary ColumnErrors;
            public DataRowErrorInfo(DataRow Row)
            {
                this.Row = Row;
            }

            #region IDataErrorInfo Members
            /// <summary>
            /// Row-level text for IDataErrorInfo: the short listing, one "type(column)" line per
            /// error.
            /// </summary>
            public string Error
            {
                get
                {
                    StringBuilder sb = new StringBuilder();
                    return this.GetShortErrorInfos(sb).ToString();
                }
            }

            /// <summary>
            /// When parsing failed, LastError is set and ColumnErrors is null, so the raw RowError
            /// is appended as one line. When the row has no errors at all, the builder comes back
            /// unchanged.
            /// </summary>
            public StringBuilder GetShortErrorInfos(StringBuilder RowError)
            {
                EnsureValidErrorData();
                if (this.ColumnErrors == null)
                {
                    if (this.LastError != null)
                    {
                        return RowError.AppendLine(Row.RowError);
                    }
                    return RowError;
                }
                foreach (KeyValuePair<string, TypeErrorDictionary> colItm in this.ColumnErrors)
                {
                    foreach (KeyValuePair<string, XmlNode> typErrItem in colItm.Value)
                    {
                        GetErrorShortInfo(RowError, colItm.Key, typErrItem);
                    }
                }
                return RowError;
            }
            /// <summary>
            /// Per-column detail for IDataErrorInfo. Returns null when no errors are parsed, and an
            /// empty string when other columns have errors but this one does not.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    EnsureValidErrorData();
                    if (this.ColumnErrors == null)
                    {
                        return null;
                    }
                    var strB = new StringBuilder();
                    TypeErrorDictionary erd;
                    if (this.ColumnErrors.TryGetValue(columnName, out erd))
                    {
                        foreach (KeyValuePair<string, XmlNode> typErrItem in erd)
                        {
                            GetErrorDetailInfo(strB, typErrItem);
                        }
                    }
                    return strB.ToString();
                }
            }

            /// <summary>
            /// Returns the cached inner dictionary itself, or null when there are no parsed errors
            /// or none for this column.
            /// </summary>
            public TypeErrorDictionary GetTypedErrorInfos(string columnName)
            {
                EnsureValidErrorData();
                if (this.ColumnErrors == null)
                {
                    return null;
                }

                var strB = new StringBuilder();
                TypeErrorDictionary erd = null;
                this.ColumnErrors.TryGetValue(columnName, out erd);
                return erd;
            }


            /// <summary>
            /// Returns the cached dictionary, not a copy; a later re-parse or Destroy replaces it
            /// or empties it.
            /// </summary>
            public ColumnTypeErrorDictionary GetColumnTypedErrorInfos()
            {
                EnsureValidErrorData();
                return this.ColumnErrors;
            }



            #endregion

            private static StringBuilder GetErrorDetailInfo(StringBuilder sb, KeyValuePair<string, XmlNode> KV2)
            {
                return GetErrorDetailInfo(sb, KV2.Key, KV2.Value);
            }

            /// <summary>
            /// For each type: the type name, a colon and a newline, then "name(value) " for every
            /// attribute. A CalculationError with message m gives the constant's text, ":", a
            /// newline, then the CalcErrorMsgAtt name followed by "(m) ".
            /// </summary>
            public static StringBuilder GetErrorDetailInfo(StringBuilder sb, string ErrorTyp, XmlNode ErrorData)
            {
                switch (ErrorTyp)
                {
                    case CalculationError:
                        sb.AppendFormat("{1}:{0}", System.Environment.NewLine, ErrorTyp);
                        foreach (XmlAttribute item in ErrorData.Attributes)
                        {
                            sb.Append(item.Name).Append("(").Append(item.Value).Append(") ");
                        }
                        break;
                    case ConcurrencyError:
                        sb.AppendFormat("{1}:{0}", System.Environment.NewLine, ErrorTyp);
                        foreach (XmlAttribute item in ErrorData.Attributes)
                        {
                            sb.Append(item.Name).Append("(").Append(item.Value).Append(") ");
                        }
                        break;

                    default:
                        sb.AppendFormat("{1}:{0}", System.Environment.NewLine, ErrorTyp);
                        foreach (XmlAttribute item in ErrorData.Attributes)
                        {
                            sb.Append(item.Name).Append("(").Append(item.Value).Append(") ");
                        }
                        break;
                }

                return sb;
            }

            /// <summary>
            /// Writes "type(column)" followed by a newline; only names are written, no messages.
            /// </summary>
            private static StringBuilder GetErrorShortInfo(StringBuilder sb, string Column, KeyValuePair<string, XmlNode> KV2)
            {
                sb.AppendFormat("{1}({2}){0}", System.Environment.NewLine, KV2.Key, Column);
                return sb;
            }

            /// <summary>
            /// Re-parses when the RowError text differs from the last parsed text or the cache is
            /// empty. A row without errors clears both fields.
            /// </summary>
            private void EnsureValidErrorData()
            {
                if (this.Row.HasErrors)
                {
                    // After a parse failure ColumnErrors stays null, so this condition makes each
                    // later call try the parse again.
                    if (!string.Equals(this.LastError, this.Row.RowError) || this.ColumnErrors == null)
                    {
                        this.LastError = this.Row.RowError;
                        try
                        {
                            this.ColumnErrors = DataRowErrorHandling.GetColumnErrors(this.Row);
                        }
                        catch (XmlException)
                        {
                            this.ColumnErrors = null;
                        }
                    }
                }
                else
                {
                    this.LastError = null;
                    this.ColumnErrors = null;
                }
            }

            public override bool Equals(object obj)
            {
                if (!(obj is DataRowErrorInfo))
                {
                    return false;
                }
                return Row.Equals(((DataRowErrorInfo)obj).Row);
            }

            public override int GetHashCode()
            {
                return Row.GetHashCode();
            }

            /// <summary>
            /// Releases the row and empties the cached dictionaries. Methods that read Row cannot
            /// be used on this instance afterwards.
            /// </summary>
            public void Destroy()
            {
                this.Row = null;
                this.LastError = null;
                this.ColumnErrors?.Destroy();
            }
        }
    }
}
