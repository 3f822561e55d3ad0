/*
 * Recomputes the two footer totals of the open-items grid whenever its bound list changes, and
 * releases the form's resources when it closes or is disposed. The totals are invoice rows minus
 * correction-invoice rows. The filter conditions that pick out these rows are built once from the
 * transaction-type column and then reused on every later recalculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class OffenePostenVerwaltung : Wo5MasterDetailFiltered, IBankauszugGridAccess
    {
        private void CalculateAllRowsSum(object sender, ListChangedEventArgs e)
        {
            //Ganz wichtig sonst kommt es zum Absturz in den Event-Handler.
            if (IsDisposing || IsDisposed)
                return;

            // The sums are taken over the DataTable behind the grid's BindingSource, so the grid
            // must be bound through a BindingSource at this point.
            DataTable _calcDataTable = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVMainOffenePosten.DataSource);

            // The first total uses the configurable source column and the second uses
            // Gesamtbetrag, while both use the same pair of row filters.
            DataColumn ColToCalc = DataColumnParser.FindColumn(CalcSourceColumnName, _calcDataTable);
            DataColumn ColToCalc2 = DataColumnParser.FindColumn(@"Gesamtbetrag", _calcDataTable);
            decimal sumRechnung, sumGutschrift;
            // Both condition strings are assigned together, so checking only the invoice one is
            // enough to tell whether they still need to be built.
            if (String.IsNullOrEmpty(sRechnungCondition))
            {
                var dbField = new DBFIELD<int>(DataColumnParser.FindColumn("Vorgangstyp", _calcDataTable).ColumnName);
                // Invoices of every kind count positively.
                var inCondition = new IN<int>(dbField, new SqlConditionObjectArray<int>(new SqlConditionObject<int>[] { new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Rechnung_netto), new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto), new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO), new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO), new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto), new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto) }));
                // Correction invoices are the amounts subtracted from the totals.
                var inCondition2 = new IN<int>(dbField, new SqlConditionObjectArray<int>(new SqlConditionObject<int>[] { new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto), new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_brutto) }));

                // No parameter list is passed, so the conditions are rendered with their literal
                // type IDs written into the expression text.
                List<object> Values = null;
                StringBuilder ExpressionBuilder = inCondition.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), Values, null);
                sRechnungCondition = ExpressionBuilder.ToString();
                ExpressionBuilder = inCondition2.Render<EXPRESSION_RenderingAttribute>(new StringBuilder(), Values, null);
                sGutschriftCondition = ExpressionBuilder.ToString();
            }

            // Example: invoice rows summing to 1000 and correction rows summing to 150 show 850.
            sumRechnung = GUIHelpers.CalculateColumnSum<decimal>(DGVMainOffenePosten, ColToCalc, sRechnungCondition, true);
            sumGutschrift = GUIHelpers.CalculateColumnSum<decimal>(DGVMainOffenePosten, ColToCalc, sGutschriftCondition, true);
            // The result is formatted with the global short currency format setting.
            SumZahlungsbetraege.Text = (sumRechnung - sumGutschrift).ToString((string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));

            sumRechnung = GUIHelpers.CalculateColumnSum<decimal>(DGVMainOffenePosten, ColToCalc2, sRechnungCondition, true);
            sumGutschrift = GUIHelpers.CalculateColumnSum<decimal>(DGVMainOffenePosten, ColToCalc2, sGutschriftCondition, true);
            SumGesamtbetraege.Text = (sumRechnung - sumGutschrift).ToString((string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The session object is disposed only after base handling has run, and only if its
            // backing field was ever set.
            if (_SessionMahnung != null)
                SessionMahnung.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set before any teardown, before the event handler's early-return check
            // can be reached during disposal.
            isDisposing = true;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (PCS != null)
                {
                    PCS.Dispose();
                    // Clearing the reference makes a second Dispose call skip this object.
                    PCS = null;
                }
            }
            // The base class is disposed last, after this form's own resources.
            base.Dispose(disposing);
        }
    }
}
