/*
 * Renames data set columns by parsing each name into a DataColumnParseResult and assigning its
 * ExtDataColumnName. CleanRelations renames only the first key column on both sides of each
 * relation. CleanDataSet renames every column and then tries to drop those whose new name starts
 * with an underscore. Both share RenameColumn, which keeps one parse result per distinct name and
 * remembers each renamed column, so no column is parsed twice in one call.
 */
using System.Data;
using System.Collections.Generic;
using System.Linq;
using SimmoTech.Utils.Data;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;

namespace IxvoTia.Wo5.PrintManager
{
    internal static class DataSetPrePostFixCleaner
    {
        public static void CleanRelations(FastSerializableDataSet Set)
        {
            if (Set == null)
                return;

            Set.EnforceConstraints = false;

            var Cache = new Dictionary<string, DataColumnParseResult>();
            // Holds the columns already renamed in this call. Without it, a column shared by
            // several relations would have its new name parsed and renamed again.
            var DoneCache = new Dictionary<DataColumn, object>();

            foreach (DataRelation r in Set.Relations)
            {
                r.ChildTable.BeginLoadData();
                r.ParentTable.BeginLoadData();

                RenameColumn(r.ChildColumns[0], Cache, DoneCache);
                RenameColumn(r.ParentColumns[0], Cache, DoneCache);

                r.ChildTable.EndLoadData();
                r.ParentTable.EndLoadData();
            }
        }

        public static void CleanDataSet(FastSerializableDataSet Set)
        {
            var Cache = new Dictionary<string, DataColumnParseResult>();
            var DoneCache = new Dictionary<DataColumn, object>();

            foreach (DataTable t in Set.Tables)
            {
                // The column list is copied first because Remove changes the collection, and
                // removing from a collection while enumerating it throws.
                foreach (DataColumn c in t.Columns.Cast<DataColumn>().ToList())
                {
                    RenameColumn(c, Cache, DoneCache);

                    if (c.ColumnName[0] == '_')
                    {
                        try
                        {
                            t.Columns.Remove(c);
                        }
                        catch
                        {
                            // evt. Primaerschluessel oder andere Constraint, das laesst DataColumn.Remove nicht zu!
                        }
                    }
                }
            }
        }

        private static void RenameColumn(DataColumn Column, Dictionary<string, DataColumnParseResult> Cache, Dictionary<DataColumn, object> DoneCache)
        {
            if (!DoneCache.ContainsKey(Column))
            {
                DataColumnParseResult pr;
                if (!Cache.TryGetValue(Column.ColumnName, out pr))
                {
                    pr = new DataColumnParseResult(Column.ColumnName);
                    Cache.Add(Column.ColumnName, pr);
                }

                // HasPrefix is cleared on the cached result before the name is read. Every later
                // column with the same original name reuses this changed result.
                if (pr.IDType != IDTypes.String)
                {
                    pr.HasPrefix = false;
                    Column.ColumnName = pr.ExtDataColumnName;
                }
                else
                {
                    Column.ColumnName = pr.ExtDataColumnName;
                }

                DoneCache.Add(Column, null);
            }
        }
    }
}
