using System.Data;

namespace IxvoTia.OfficeKit.Data
{
    public static class DataRowStateExtensions
    {
        /// <summary>
        /// Der Wert der Spalte, auch bei gelöschten Zeilen: dann der ursprüngliche, sonst der aktuelle.
        /// </summary>
        public static object GetValueRegardlessRowState(this DataRow Row, string ColumnName)
        {
            if (Row.RowState == DataRowState.Deleted)
                return Row[ColumnName, DataRowVersion.Original];
            if (Row.RowState == DataRowState.Detached && !Row.HasVersion(DataRowVersion.Current))
                return Row[ColumnName, DataRowVersion.Proposed];
            return Row[ColumnName];
        }
    }
}
