using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Eine Beziehung zwischen zwei Tabellen eines DataSets ließ sich nicht anlegen, weil Zeilen
    /// der Kind-Tabelle auf fehlende Eltern-Zeilen verweisen. Die fehlenden Eltern-Zeilen lassen
    /// sich erzeugen (<see cref="CreateNeededParentRows"/>) und die Beziehung danach erneut anlegen.
    /// </summary>
    [Serializable]
    public class OKConstraintException : InvalidConstraintException
    {
        public OKConstraintException(string RelationName, DataColumn ParentColumn, DataColumn ChildColumn, Exception Inner)
            : base(string.Format("Beziehung {0} ({1}.{2} -> {3}.{4}) kann nicht angelegt werden: {5}",
                RelationName, ParentColumn.Table.TableName, ParentColumn.ColumnName, ChildColumn.Table.TableName, ChildColumn.ColumnName,
                Inner == null ? string.Empty : Inner.Message), Inner)
        {
            this.RelationName = RelationName;
            this.ParentColumn = ParentColumn;
            this.ChildColumn = ChildColumn;
        }

        protected OKConstraintException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public string RelationName { get; private set; }
        [field: NonSerialized] public DataColumn ParentColumn { get; private set; }
        [field: NonSerialized] public DataColumn ChildColumn { get; private set; }

        /// <summary>
        /// Neue (noch nicht hinzugefügte) Eltern-Zeilen für alle Schlüssel der Kind-Tabelle, die
        /// in der Eltern-Tabelle fehlen. Spalten ohne NULL und ohne Vorgabe erhalten den
        /// Standardwert ihres Typs.
        /// </summary>
        public List<DataRow> CreateNeededParentRows()
        {
            DataTable parent = ParentColumn.Table;
            var present = new HashSet<object>();
            foreach (DataRow row in parent.Rows)
                if (row.RowState != DataRowState.Deleted)
                    present.Add(row[ParentColumn]);
            var result = new List<DataRow>();
            foreach (DataRow child in ChildColumn.Table.Rows)
            {
                if (child.RowState == DataRowState.Deleted)
                    continue;
                object key = child[ChildColumn];
                if (key is DBNull || !present.Add(key))
                    continue;
                DataRow row = parent.NewRow();
                foreach (DataColumn column in parent.Columns)
                    if (!column.AllowDBNull && column.DefaultValue is DBNull && !column.AutoIncrement && column != ParentColumn)
                        row[column] = column.DataType == typeof(string) ? string.Empty
                            : column.DataType.IsValueType ? Activator.CreateInstance(column.DataType) : (object)DBNull.Value;
                row[ParentColumn] = key;
                result.Add(row);
            }
            return result;
        }

        /// <summary>Legt die Beziehung (mit Fremdschlüssel-Einschränkung) an; false, wenn es wieder scheitert.</summary>
        public bool TryCreateConstraint()
        {
            DataSet dataSet = ParentColumn.Table.DataSet;
            try
            {
                if (dataSet != null)
                {
                    if (!dataSet.Relations.Contains(RelationName))
                        dataSet.Relations.Add(new DataRelation(RelationName, ParentColumn, ChildColumn, true));
                }
                else
                    ChildColumn.Table.Constraints.Add(new ForeignKeyConstraint(RelationName, ParentColumn, ChildColumn));
                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is DataException)
            {
                return false;
            }
        }
    }
}
