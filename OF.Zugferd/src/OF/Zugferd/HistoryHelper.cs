/*
 * Finds the single history id that a Vorgang row has through its child relation. It then queries
 * the database for the other Vorgang rows sharing that history, filters them by AccessType and
 * maps each one through the accessor. The result is null when there is no history or the query
 * returns no rows. Otherwise it is an object[], which may be empty after filtering.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;

namespace OF.Zugferd
{
	internal static class HistoryHelper
	{
		internal enum AccessType
		{
			all,
			invoice2Correct,
			invoiceParts
		}

		internal static object GetHistoryDetail(this DataRow row, Func<DataRow, object> accessor, AccessType accessType)
		{
			int idMainRow;
			// The Vorgang id both filters the child rows and excludes this row from the query.
			if (!row.Get("Vorgang", out idMainRow))
				throw new InvalidProgramException("Nur gültige Vorgangszeilen sind erlaubt und werden erwartet.");

			const string historyRelation = "TVorgang_TVorgangHistorieDetail";
			if (!row.Table.DataSet.Relations.Contains(historyRelation))
				throw new FormatException(@"data.history - Definition fehlerhaft: Relation existiert nicht: " + historyRelation);

			// Only child rows of this Vorgang with a non-null history id count, and Distinct
			// collapses repeated ids.
			var histories =
				row
					.GetChildRows(historyRelation)
					.Where(r =>
					{
						int vorgang;
						return r.Get("Vorgang", out vorgang) && vorgang == idMainRow;
					})
					.Select(r => r.GetNullable<int>("VorgangHistorie"))
					.Where(id => id.HasValue)
					.Distinct()
					.ToArray();
			if (histories.Length > 1)
				throw new InvalidProgramException("Jede Rechnung sollte nur eine Historie besitzen");
			if (histories.Length == 0)
				return null;

			using (IDbAccessHelpers access = DbManager.CreateMainDbAccess("HistoryLookup"))
			{
				DbParameter param = access.CreateParameter(histories[0].Value, "HistorieID");
				DbParameter param2 = access.CreateParameter(idMainRow, "VorgangID");
				// The query returns the other transactions that share the history, leaving out the
				// current one.
				const string query = "SELECT b.*\r\n  FROM [of].[TVorgangHistorieDetail] a\r\n  INNER JOIN [of].TVorgang b ON a.VorgangID = b.VorgangID\r\n  WHERE a.VorgangHistorieID = @HistorieID AND a.VorgangID <> @VorgangID";
				var tables = access.DbQueryTable(query, new[] { param, param2 });
				if (tables.Rows.Count == 0)
					return null;

				return tables.Rows.Cast<DataRow>()
					.Where(
						hrow =>
						{
							// A null VorgangTyp fails both typed filters. Only the "all" access
							// type keeps such rows.
							switch (accessType)
							{
								case AccessType.invoice2Correct:
									var vt = hrow.GetNullable<int>("VorgangTyp");
									return vt == 11 || vt == 27;
								case AccessType.invoiceParts:
									return hrow.GetNullable<int>("VorgangTyp") == 11;
								default:
									return true;
							}
						}
					)
					.Select(hrow => accessor(hrow))
					.ToArray();
			}
		}
	}
}
