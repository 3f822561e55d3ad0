/*
 * Builds article lists for the detail grids of the person form, one list per grid. Each Refresh
 * method turns the grid's selected filter and the person's ID into one condition, then passes it
 * to a DirectQuery method. The DirectQuery method renders that condition into a SQL string, fills
 * one DataTable through the shared dbAH connection and returns it in a new data set, which is then
 * attached to a grid under a data set key. dbAH is created the first time it is needed, and the
 * sqlSelect field holds the last SQL text that was run.
 */
using SimmoTech.Utils.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;

using System.Data.OleDb;

using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;										 
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Compare;								
using static IxvoTia.OfficeKit.Data.Conditions.Compare.LIKE;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.GUIBase.BaseForms;									 
using static IxvoTia.OfficeKit.UserAccessRights;
									 
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Printing;


namespace IxvoTia.Wo5.Personen
{
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region PageArtikelVonKunde

        /// <summary>
        /// Groups TVorgangDetail rows per Nummer, Bezeichnung, Preis and Netto/Brutto label. Each
        /// group gets the quantity total and the earliest and latest TVorgang.Datum. Only positive
        /// quantities, Vorgang types 3 or 5, detail types below 3 and rows not marked Geloescht are
        /// counted. The Sorting argument plays no part, since ORDER BY is fixed to Nummer.
        /// </summary>
        private FastSerializableDataSet DirectQueryArtikel0(SqlConditionObject<bool> Where, SORT Sorting)
        {
            var dataSet = new FastSerializableDataSet();
            var table = new DataTable("Artikel");

            // Whichever query method runs first creates the shared access object, and all later
            // queries reuse it.
            if (dbAH == null)
            {
                dbAH = DbManager.CreateMainDbAccess("PV_shared(RfrDtArt0)");
            }

            List<object> parameters = new List<object>();
            StringBuilder sb = new StringBuilder();

          sb.Append("SELECT Sum(TVorgangDetail.Anzahl) AS Gesamtanzahl, TVorgangDetail.Nummer AS _ve_f_Nummer, TVorgangDetail.Bezeichnung AS _ve_f_Bezeichnung, TVorgangDetail.Preis AS _vecy_f_Preis, IIf([VorgangTyp_FixedChoiceID]=3,'Netto','Brutto') AS Art, Min(TVorgang.Datum) AS Von, Max(TVorgang.Datum) AS Bis ");
            sb.Append("FROM TVorgang INNER JOIN TVorgangDetail ON TVorgang.VorgangID = TVorgangDetail.VorgangID ");
            // The WHERE text leaves its outer parenthesis open, so the rendered caller condition
            // sits inside it and is joined to the fixed filters by the trailing AND.
            sb.Append("WHERE ((Not (TVorgangDetail.Anzahl) Is Null And (TVorgangDetail.Anzahl)>0) AND ((TVorgang.VorgangTyp_FixedChoiceID)=3 Or (TVorgang.VorgangTyp_FixedChoiceID)=5) AND ((TVorgangDetail.VorgangDetailTyp_FixedChoiceID)<3) AND ((TVorgang.Geloescht)=False) AND ");
            DbAccessHelpers.RenderSqlCondition(dbAH.GetDbType(), sb, Where, parameters);
            // Closes the parenthesis opened after WHERE, so the caller condition cannot leak past
            // the fixed filters.
            sb.Append(") ");
            sb.Append("GROUP BY TVorgangDetail.Nummer, TVorgangDetail.Bezeichnung, TVorgangDetail.Preis, IIf([VorgangTyp_FixedChoiceID]=3,'Netto','Brutto') ORDER BY TVorgangDetail.Nummer;");

            // Rewrites the text after rendering: the date filter placeholder becomes the real
            // Datum column, and the prefix is stripped from bracketed names only. For example,
            // [_ve_f_Nummer] becomes [Nummer], while the unbracketed SELECT alias _ve_f_Nummer
            // stays as it is.
            sqlSelect = sb.Replace(ColumnName_ArtikelDatumsFilter, "Datum")
                          .Replace("[_vecy_f_", "[")
                          .Replace("[_ve_f_", "[").ToString();

            dbAH.FillTable(table, sqlSelect);
            dataSet.Tables.Add(table);

            return dataSet;
        }

        private void RefreshDetailArtikel0AndAttach(DataRowView drv, int ID)
        {
            // Falls back to the person match alone when the grid has no filter entry, no filter is
            // selected, or the selected object is not a boolean SQL condition.
            var filterInfo = filteredDataSetManager[DGVDetailArtikel0];
            SqlConditionObject<bool> condition = null;

            if (filterInfo != null && !String.IsNullOrEmpty(filterInfo.FilterService.SelectedFilter))
            {
                condition = filterInfo.FilterService.Objects[filterInfo.FilterService.SelectedFilter] as SqlConditionObject<bool>;
            }
            // A selected filter equal to the TRUE_BOOL constant adds nothing, so it is dropped.
            // For ID 42 with filter F, the result is AND(PersonID_Fremd = 42, F); without a filter
            // it is just PersonID_Fremd = 42.
            if (condition != null && condition != CONST_LITERAL.TRUE_BOOL)
            {
                condition = new AND(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.PersonID_Fremd"),
                            new LITERAL<int>(ID)),
                            condition);
            }
            else
            {
                condition = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>("TVorgang.PersonID_Fremd"),
                            new LITERAL<int>(ID));
            }

            FastSerializableDataSet result = DirectQueryArtikel0(condition, SORT.Empty);
            // The table name passed here is "Artikel", the name given to the table in
            // DirectQueryArtikel0.
            AttachDataToDetailGrid(result, result.Tables[0].TableName, DGVDetailArtikel0, DataSetKey_ArtikelMitAllenPreisen0);
        }

        #endregion

        #region PageArtikelVonKunde

        /// <summary>
        /// Runs the shared query with isKunde false, which takes the TArtikel join branch.
        /// </summary>
        private FastSerializableDataSet DirectQueryArtikel1(SqlConditionObject<bool> Where, SORT Sorting)
        {
            return DirectQueryArtikel(Where, Sorting, false);
        }


        /// <summary>
        /// Runs the shared query with isKunde true, which takes the aggregated TVorgang branch.
        /// </summary>
        private FastSerializableDataSet DirectQueryArtikel(SqlConditionObject<bool> Where, SORT Sorting)
        {
            return DirectQueryArtikel(Where, Sorting, true);
        }

        private FastSerializableDataSet DirectQueryArtikel(SqlConditionObject<bool> Where, SORT Sorting, bool isKunde)
        {
            var dataSet = new FastSerializableDataSet();
            // The table is named TArtikel and takes the full type name of TArtikel as its
            // namespace.
            DataTable table = new DataTable("TArtikel", typeof(TArtikel).FullName);
            StringBuilder sb = new StringBuilder();
            List<object> parameters = new List<object>();

            if (dbAH == null)
            {
                dbAH = DbManager.CreateMainDbAccess("PV_shared(RfrDtArt)");
            }

            if (isKunde)
            {
               // Same grouping scheme as DirectQueryArtikel0, but counts Vorgang types 11, 13, 27
               // and 29 and detail types 1 or 3. Rows of type 11 are labelled Netto and all others
               // Brutto.
               sb.Append("SELECT Sum(TVorgangDetail.Anzahl) AS Gesamtanzahl, TVorgangDetail.Nummer AS _v_f_Nummer, TVorgangDetail.Bezeichnung AS _v_f_Bezeichnung, TVorgangDetail.Preis AS _vecy_f_Preis, IIf([VorgangTyp_FixedChoiceID]=11,'Netto','Brutto') AS Art, Min(TVorgang.Datum) AS Von, Max(TVorgang.Datum) AS Bis ");
               sb.Append("FROM TVorgang INNER JOIN TVorgangDetail ON TVorgang.VorgangID = TVorgangDetail.VorgangID ");
               sb.Append("WHERE ((Not (TVorgangDetail.Anzahl) Is Null And (TVorgangDetail.Anzahl)>0) AND ((TVorgang.VorgangTyp_FixedChoiceID)=11 Or (TVorgang.VorgangTyp_FixedChoiceID)=13 Or (TVorgang.VorgangTyp_FixedChoiceID)=27 Or (TVorgang.VorgangTyp_FixedChoiceID)=29) AND ((TVorgangDetail.VorgangDetailTyp_FixedChoiceID)=1 Or (TVorgangDetail.VorgangDetailTyp_FixedChoiceID)=3) AND ((TVorgang.Geloescht)=False) AND ");
               // RenderSqlCondition returns the builder, so the closing parenthesis and GROUP BY
               // are chained straight onto the rendered condition.
               DbAccessHelpers.RenderSqlCondition(dbAH.GetDbType(), sb, Where, parameters).Append(") ")
               .Append("GROUP BY TVorgangDetail.Nummer, TVorgangDetail.Bezeichnung, TVorgangDetail.Preis, IIf([VorgangTyp_FixedChoiceID]=11,'Netto','Brutto') ORDER BY TVorgangDetail.Nummer;");

                sqlSelect = sb.Replace(ColumnName_ArtikelDatumsFilter, "Datum")
                              .Replace("[_v_f_", "[")
                              .Replace("[_vecy_f_", "[").ToString();
            }
            else
            {
                // The LEFT JOINs keep articles that have no Bestand or Einkauf row, and those
                // columns come back null. The alias containing a space must stay bracketed, and
                // this branch does no prefix replacement.
                sb.Append("SELECT TArtikel.ArtikelID, TArtikel.Nummer AS _v_f_Nummer, TArtikelEinkauf.Nummer AS [_v_f_Nummer bei Lieferant], TArtikel.Bezeichnung AS _v_f_Bezeichnung, TArtikelEinkauf.Netto AS _vecy_f_EK, TArtikelBestand.BestandFrei AS _v_f_Bestand ");
                sb.Append("FROM (TArtikel LEFT JOIN TArtikelBestand ON TArtikel.ArtikelID = TArtikelBestand.ArtikelID) LEFT JOIN TArtikelEinkauf ON TArtikel.ArtikelID = TArtikelEinkauf.ArtikelID ");
                sb.Append("WHERE ");
                DbAccessHelpers.RenderSqlCondition(dbAH.GetDbType(), sb, Where, parameters)
                .Append(" ORDER BY TArtikel.Nummer;");

                sqlSelect = sb.ToString(); 
            }
            dbAH.FillTable(table, sqlSelect);
            dataSet.Tables.Add(table);

            return dataSet;
        }

        private void RefreshDetailArtikelAndAttach(DataRowView drv, int ID)
        {
            // The customer branch is chosen only when the navigator's current page is the Kunden
            // page. Every other page uses the TArtikelEinkauf.PersonID match.
            bool isKunde = OkNavigatorContent.SelectedPage.Name == PageName_Kunden;
            SqlConditionObject<bool> condition = null;
            string fieldName;

            // Only the customer grid's selected filter is read. In the other branch the condition
            // stays null, so the query matches on the person ID alone.
            if (isKunde)
            {
                var filterInfo = filteredDataSetManager[DGVDetailArtikel];
                if (filterInfo != null && !String.IsNullOrEmpty(filterInfo.FilterService.SelectedFilter))
                {
                    condition = filterInfo.FilterService.Objects[filterInfo.FilterService.SelectedFilter] as SqlConditionObject<bool>;
                }
                fieldName = "TVorgang.PersonID_Fremd";
            }
            else
            {
                fieldName = "TArtikelEinkauf.PersonID";
            }

            if (condition != null && condition != CONST_LITERAL.TRUE_BOOL)
            {
                condition = new AND(new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(fieldName),
                    new LITERAL<int>(ID)),
                    condition);
            }
            else
            {
                condition = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(fieldName),
                    new LITERAL<int>(ID));
            }

            // The same isKunde value picks both the SQL shape and the grid below, so the table's
            // columns match the grid that receives them.
            var dataSet = DirectQueryArtikel(condition, SORT.Empty, isKunde);

            if (isKunde)
            {
                AdjustLayout_PageDetailArtikel();
                AttachDataToDetailGrid(dataSet, dataSet.Tables[0].TableName, DGVDetailArtikel, DataSetKey_ArtikelMitAllenPreisen);
            }
            else
            {
                // Both branches adjust the same page layout first. They differ only in the target
                // grid and the data set key.
                AdjustLayout_PageDetailArtikel();
                AttachDataToDetailGrid(dataSet, dataSet.Tables[0].TableName, DGVDetailArtikel1, DataSetKey_ArtikelMitAllenPreisen1);
            }    
        }

        #endregion
    }
}
