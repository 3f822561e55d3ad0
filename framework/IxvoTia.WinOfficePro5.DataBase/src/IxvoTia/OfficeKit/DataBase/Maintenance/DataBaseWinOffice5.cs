/*
 * Clears the Geloescht flag on rows of T{TableName} whose linked T{TableName}Typ_FixedChoice row
 * has IsTemplate set, with one SQL dialect per method.
 */
using IxvoTia.OfficeKit.Data;
using System;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    public partial class DataBaseWinOffice5
    {
        private static void RestoreDeletedTemplatesSqlServer(IDbAccessHelpers db, String TableName)
        {
            // For TableName "X" this updates TX joined to TXTyp_FixedChoice on XTyp_FixedChoiceID,
            // using the SQL Server alias-and-FROM update form.
            db.ExecuteQueryExt(string.Format(
                "UPDATE a SET a.Geloescht = 0 FROM T{0} as a INNER JOIN T{0}Typ_FixedChoice as b ON a.{0}Typ_FixedChoiceID = b.{0}Typ_FixedChoiceID WHERE b.IsTemplate = 1 AND a.Geloescht = 1",
                TableName));
        }

        private static void RestoreDeletedTemplatesAccess(IDbAccessHelpers db, String TableName)
        {
            // The Access form puts the join inside the UPDATE clause and compares with True/False
            // literals.
            db.ExecuteQueryExt(string.Format("UPDATE T{0} INNER JOIN T{0}Typ_FixedChoice ON T{0}.{0}Typ_FixedChoiceID = T{0}Typ_FixedChoice.{0}Typ_FixedChoiceID SET T{0}.Geloescht = False WHERE (((T{0}Typ_FixedChoice.IsTemplate)=True) AND ((T{0}.Geloescht)=True));", TableName));
        }
    }
}
