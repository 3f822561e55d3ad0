/*
 * Supplies the rating and standard-record icons for two virtual grids, marks the selected own-data
 * row as the standard record, totals the revenue grid's amount columns into labels, and releases
 * resources when the form closes. The standard-record command writes the current row's primary key
 * to the Reference_EigeneDaten global setting and then refreshes the grid. That refresh makes the
 * IsStandard cell handler run again, and it compares each row's primary key with that setting to
 * choose its icon.
 */
using System;
using System.Data;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using static IxvoTia.OfficeKit.UserAccessRights;

namespace IxvoTia.Wo5.Personen
{
    /// <summary>
    /// Plugin to administrate 'Personen'
    /// </summary>
    public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
    {
        #region Kunde, Lieferant und Vertreter

        private void DGVMainPersonenFremd_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Ignore header cells
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;

            // Only the rating column is filled here, and other columns keep whatever value the
            // grid gives them.
            if (DGVMainPersonenFremd.Columns[e.ColumnIndex] == BewertungPic)
            {

                DataRow dr = DGVMainPersonenFremd.DataSource.GetDataRow(e.RowIndex);
                if (dr == null)
                    return;

                DataTable dt = dr.Table;

                //FixedChoice_Id 1 = gold
                //FixedChoice_Id 2 = silber
                //FixedChoice_Id 3 = bronze

                int FixedChoiceId = -1;
                try
                {
                    // If the column holds DBNull or a non-int value, the unboxing cast throws and
                    // the empty catch leaves the cell with no icon. An id outside 1 to 3 likewise
                    // sets no value.
                    FixedChoiceId = (int)dr[Col_PersonBewertung_FixedChoiceID];
                    switch (FixedChoiceId)
                    {
                        case 1:
                            e.Value = global::IxvoTia.Wo5.Personen.Properties.Resources.Good_16;
                            break;
                        case 2:
                            e.Value = global::IxvoTia.Wo5.Personen.Properties.Resources.Warning_16;
                            break;
                        case 3:
                            e.Value = global::IxvoTia.Wo5.Personen.Properties.Resources.Stop_16;
                            break;

                    }
                }
                catch (Exception)
                {

                }
            }
        }

        private void CmdSetEigenAsStandard_Execute(object sender, EventArgs e)
        {
            
            // The Y coordinate is -1 when the grid has no current cell, so nothing can be marked.
            int Y = DGVMainPersonenEigen.CurrentCellAddress.Y;
            if (Y == -1)
            {
                return;
            }

            OKBindingSource ossDetail = DGVMainPersonenEigen.DataSource;
            DataTable dt = ossDetail.GetAttachedDataTable();

            //Current row contains the datarow which should be named as standard
            DataRow CurrentRow = DGVMainPersonenEigen.DataSource.GetDataRow(Y);
            
            //ID des Datensatzes ist der Primärschlüssel dieser Tabelle (1.)
            Object o = CurrentRow[DbManager.EnsurePrimaryKey(dt)[0]];

            // The setting is written only when the key is an int, and any other key type leaves
            // the current standard unchanged.
            if (o is int)
            {
                ObjectBag.ConfiguratonManager.SetSetting(GlobalSetting.Reference_EigeneDaten, o);
            }

            // Repainting makes DGVMainPersonenEigen_CellValueNeeded run again, so the check icon
            // moves to the new standard row.
            this.DGVMainPersonenEigen.Refresh();
            this.Text = this.MainTitle;
        }

        private void DGVMainPersonenEigen_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {

            // Ignore header cells
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;

            if (DGVMainPersonenEigen.Columns[e.ColumnIndex] == IsStandard)
            {
                // Like the rating handler, rows with no data row behind them get no icon.
                DataRow dr = DGVMainPersonenEigen.DataSource.GetDataRow(e.RowIndex);
                if (dr == null)
                    return;
                DataTable dt = dr.Table;

                // The comparison uses object.Equals on boxed values, so it matches only when both
                // values have the same type and value. For example, int 5 matches int 5 but not
                // long 5.
                if (object.Equals(dr[DbManager.EnsurePrimaryKey(dt)[0]], SettingsManager.GetSetting(GlobalSetting.Reference_EigeneDaten)))
                {
                    e.Value = global::IxvoTia.Wo5.Personen.Properties.Resources.User_Check_16;
                }
                else
                {
                    // Clearing the value explicitly keeps a row from showing a stale check icon
                    // after the standard has moved elsewhere.
                    e.Value = null;
                }

            }

        }

        private void DGVMainPersonenEigen_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        /// <summary>
        /// The net figure is the positive column sum minus the negative column sum. For example,
        /// 500 positive and 120 negative display as 380, formatted with the long currency format
        /// from settings.
        /// </summary>
        private void CalculateNettoerloese()
        {
            DataTable dt = DGVDetailUmsaetze.DataSource.GetAttachedDataTable();
            DataColumn DataColumn = DataColumnParser.FindColumn("ExprNettoerlösPositiv", dt);
            decimal nettoerloesPos = DGVDetailUmsaetze.CalculateColumnSum<decimal>(DataColumn, true);

            DataColumn = DataColumnParser.FindColumn("ExprNettoerlösNegativ", dt);
            decimal nettoerloesNeg = DGVDetailUmsaetze.CalculateColumnSum<decimal>(DataColumn, true);
            decimal nettoerloes = nettoerloesPos - nettoerloesNeg;

            this.SumNettoerloese.Text = nettoerloes.ToString((string)SettingsManager.GetSetting(GlobalSetting.Format_CurrencyLong));
        }

        /// <summary>
        /// Sums the payment-amount column of the revenue grid into its label, using the same long
        /// currency format as the net revenue total.
        /// </summary>
        private void CalculateZahlungsbetraege()
        {
            DataTable dt = DGVDetailUmsaetze.DataSource.GetAttachedDataTable();
            DataColumn DataColumn = DataColumnParser.FindColumn("ExprZahlungsbetrag", dt);
            decimal zahlungsbetrag = DGVDetailUmsaetze.CalculateColumnSum<decimal>(DataColumn, true);

            this.SumZahlungsbetraege.Text = zahlungsbetrag.ToString((string)SettingsManager.GetSetting(GlobalSetting.Format_CurrencyLong));
        }
        #endregion 

        /// <summary>
        /// The base handler runs first, and then the database helper and each per-customer session
        /// are disposed only if their backing field was set.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            if (dbAH != null)
            {
                dbAH.Dispose();
            }
            if( _SessionVorgaengeEinesKunden != null)
            {
                SessionVorgaengeEinesKunden.Dispose();
            }
            if (_SessionKorrespondenzEinesKunden != null)
            {
                SessionKorrespondenzEinesKunden.Dispose();
            }
            if (_SessionUmsaetzeEinesKunden != null)
            {
                SessionUmsaetzeEinesKunden.Dispose();
            }
            if (_SessionOffenePostenEinesKunden != null)
            {
                SessionOffenePostenEinesKunden.Dispose(); 
            }
            if (_SessionKundenEinesVertreters != null)
            {
                SessionKundenEinesVertreters.Dispose();
            }
            if (_SessionAutosEinesKunden != null)
            {
                SessionAutosEinesKunden.Dispose();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed members are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (PCS != null)
                {
                    PCS.Dispose();
                    // Clearing the reference keeps a repeated Dispose call from disposing PCS a
                    // second time.
                    PCS = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
