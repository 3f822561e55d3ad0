using System;
using System.Data;
using IxvoTia.OfficeKit.Data;

namespace IxvoTia.OfficeKit.Shared
{
    /// <summary>
    /// Provides functionality that operates on <see cref="DataTable"/> instances
    /// </summary>
    public static class CommonTasks_DataTable
    {
        # region RemoteWrapper-Methoden
        /// <summary>
        /// Setzt das Änderungsdatum auf den aktuellen Zeitpunkt (<see cref="DbAccessHelpers.Db_NOW"/>)
        /// </summary>
        /// <param name="TouchDateColumnName">Spaltenname, in der sich der Zeitpunkt entnehmen lässt</param>
        /// <param name="MainTable">Tabelle, die an der gewünschten Spalte das Datum einfügt (wird in Place geändert)</param>
        /// <param name="RowIndex">Index der Zeile, die geändert werden soll</param>
        /// <returns>Zeitstempel, der in die Spalte und die Zeile eingefügt wird</returns>
        public static DateTime ApplyTouchDate(string TouchDateColumnName, DataTable MainTable, int RowIndex = 0)
        {
            // Any failure while locating the row or column is swallowed and reported as
            // DateTime.MinValue instead of an exception.
            try
            {
                // A negative or out-of-range index writes nothing and falls through to
                // DateTime.MinValue.
                if (RowIndex >= 0 && MainTable.Rows.Count > RowIndex)
                {
                    // Only the one addressed row is stamped, using Db_NOW as the shared timestamp.
                    return ApplyTouchDate(TouchDateColumnName, DbAccessHelpers.Db_NOW, new DataRow[] { MainTable.Rows[RowIndex] });
                }
            }
            catch { }
            return DateTime.MinValue;
        }
        #endregion
        /// <summary>
        /// Setzt das Änderungsdatum auf einen bestimmten Zeitpunkt
        /// </summary>
        /// <param name="TouchDateColumnName">Spaltenname, in der sich der Zeitpunkt entnehmen lässt</param>
        /// <param name="TouchDate">Zeitstempel, der in die Spalte und die Zeilen eingefügt wird</param>
        /// <param name="Rows">Array der Zeilen, die geändert werden sollen</param>
        /// <returns>Zeitstempel, der in die Spalte und die Zeilen eingefügt wird (bei fehlender Spalte oder Fehler <see cref="DateTime.MinValue"/>)</returns>
        public static DateTime ApplyTouchDate(string TouchDateColumnName, DateTime TouchDate, DataRow[] Rows)
        {
            // An empty row array counts as success: the given timestamp is returned although
            // nothing was written.
            if (Rows.Length == 0)
            {
                return TouchDate;
            }

            try
            {
                // The column is looked up on the first row's table, so every row passed in is
                // assumed to belong to that same table.
                DataColumn col = DataColumnParser.FindColumn(TouchDateColumnName, Rows[0].Table);
                if (col != null)
                {
                    foreach (DataRow row in Rows)
                    {
                        // If a later row fails, the rows before it keep the new value while the
                        // method still returns DateTime.MinValue.
                        row[col] = TouchDate;
                    }
                    return TouchDate;
                }
            }
            catch { }
            // Reached when the column is missing or the lookup or assignment threw.
            return DateTime.MinValue;
        }
    }
}
