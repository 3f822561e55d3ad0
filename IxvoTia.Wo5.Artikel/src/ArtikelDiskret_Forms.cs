/*
 * Computes the sales prices of an article's price groups, which are stored as rows in a VK
 * DataTable with article, price group, factor, net and gross columns. GetPreisGruppeRow finds or
 * creates the row for one article and group and sets its factor according to GetPreisGruppeOptions
 * flags, while GetPreisGruppenInfos loads group default rows either from a local table or by a
 * database query. CalculatePreisGruppen first derives a base net and gross price, either from the
 * purchase row (EK plus Marge) or back from an existing VK row divided by its factor. It then
 * writes base times factor into each group row, with optional step rounding. When a VK row holds
 * both prices, a ValidationCallback such as UseNettoToBruttoCallbackHandler.Callback decides which
 * side becomes the base.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.GUITools;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.DataBase;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using IxvoTia.OfficeKit.Business.BusinessObjects;


namespace IxvoTia.Wo5.Artikel
{
    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {
#region Enums - Nicht öffentlich - Angegeben als Integer
        /// <summary>
        /// The values are fixed explicitly at 0 and 1, so their integer form stays stable even if
        /// the members are reordered.
        /// </summary>
        private enum Local_PreiseBerechnenContextMenuIdentifiers
        {
            Alle=0,
            Berechnete=1
        }
#endregion

#region Inner Classes
        /// <summary>
        /// Adds nothing to BusinessClassBase; its constructor only calls the base constructor.
        /// </summary>
        public class ArtikelBusinessClass : BusinessClassBase
        {
            #region Tabellen Verknüpfung

            public ArtikelBusinessClass() : base()
            {

            }
            #endregion
        }

        /// <summary>
        /// Like ArtikelBusinessClass, an empty subclass whose constructor only calls the base
        /// constructor.
        /// </summary>
        public class FreitextBusinessClass : BusinessClassBase
        {
            #region Tabellen Verknüpfung

            public FreitextBusinessClass() : base()
            {

            }
            #endregion
        }
#endregion
    }

    internal static class ArtikelDiskretCalculator
    {
        #region Zuordung der Spalten
        /// <summary>
        /// Column names are resolved through DataColumnParser.FindColumn rather than used directly.
        /// EK and VK net share the name Netto because EK is read from the purchase row and VK net
        /// from the VK table.
        /// </summary>
        const string ColMap_EK = "Netto";
        const string ColMap_Marge = "Marge";
        const string ColMap_VKNetto = "Netto";
        const string ColMap_VKBrutto = "Brutto";
        /// <summary>
        /// Prozent holds a multiplier applied to the base price, not a value divided by 100: a
        /// factor of 1.25 turns a base net of 10 into 12.5.
        /// </summary>
        const string ColMap_VKProcOfEK = "Prozent";
        #endregion
        #region Funktionen
        /// <summary>
        /// Looks up the column by its mapped name in the row's own table and delegates; a null row
        /// returns false and leaves Value unchanged.
        /// </summary>
        internal static bool GetValueFromRow<ValType>(DataRow row, string MappedName, ref ValType Value)
        {
            if (row == null) return false;
            return GetValueFromRow<ValType>(row, DataColumnParser.FindColumn(MappedName, row.Table), ref Value);
        }

        /// <summary>
        /// Returns true only when the cell held a ValType or could be converted to one with
        /// Convert.ChangeType. On DBNull, a failed conversion or a null row it returns false, and
        /// Value keeps whatever the caller put in, which callers use as the default (for example a
        /// factor of 1).
        /// </summary>
        internal static bool GetValueFromRow<ValType>(DataRow row, DataColumn Column, ref ValType Value)
        {
            if (row == null) return false;
            var obj = row[Column];
            if (obj is ValType)
            {
                Value = (ValType)obj; return true;
            }
            else if (obj != null)
            {
                if (typeof(ValType).IsAssignableFrom(obj.GetType()))
                {
                    Value = (ValType)obj;
                }
                else if (obj is IConvertible)
                    if (!Convert.IsDBNull(obj))
                        try { Value = (ValType)Convert.ChangeType(obj, typeof(ValType)); return true; }
                        catch { }
            }
            return false;
        }

        /// <summary>
        /// Finds the VK row for one article and price group, or creates it when CreateNewIfMissing
        /// is set, then writes DefaultPercentage into the Prozent column as the flags in Options
        /// demand. Returns null when any of the three columns cannot be found, or when no row
        /// exists and creation is not requested.
        /// </summary>
        internal static DataRow GetPreisGruppeRow(TypedTableTypedKey<TArtikel, int> ArtikelID, DataTable tableVKs, TArtikelPreisGruppe_FixedChoice.ID Preisgruppe, double DefaultPercentage, GetPreisGruppeOptions Options)
        {
            if (tableVKs == null) throw new ArgumentNullException("VKTable ist null!");
            if (ArtikelID == null) throw new ArgumentNullException("ArtikelID ist null!");
            var colArt = DataColumnParser.FindColumn("Artikel", tableVKs);
            if (colArt == null) return null;
            var colArtPrGr = DataColumnParser.FindColumn("ArtikelPreisGruppe", tableVKs);
            if (colArtPrGr == null) return null;
            var colProc = DataColumnParser.FindColumn(ColMap_VKProcOfEK, tableVKs);
            if (colProc == null) return null;
            // Only current rows are searched, so deleted rows do not count; if several rows match,
            // only the first is used.
            var rows = tableVKs.Select($"[{colArt.ColumnName}]={ArtikelID.TypedKey} AND [{colArtPrGr.ColumnName}]={(int)Preisgruppe}", null, DataViewRowState.CurrentRows);
            DataRow returnRow = null;
            // Without CreateNewIfMissing an absent row ends here with null. The new row is
            // attached to the table only when AddNewRowsToTable is also set; otherwise the caller
            // receives a detached row and must add it.
            if (rows.Length == 0)
                if ((Options & GetPreisGruppeOptions.CreateNewIfMissing) == GetPreisGruppeOptions.CreateNewIfMissing)
                {
                    returnRow = tableVKs.NewRow();
                    returnRow[colArt] = ArtikelID.TypedKey;
                    returnRow[colArtPrGr] = (int)Preisgruppe;
                    if ((Options & GetPreisGruppeOptions.AddNewRowsToTable) == GetPreisGruppeOptions.AddNewRowsToTable)
                    {
                        tableVKs.Rows.Add(returnRow);
                    }
                }
                else return null;
            else returnRow = rows[0];
            double OldPercent = DefaultPercentage;
            // SetPercentage is the union of bits 1 and 2, so masking leaves 0, 1, 2 or 3: 3 always
            // overwrites, 0 only fills an empty cell, 1 raises the factor to DefaultPercentage and
            // 2 lowers it. Example: Options 5 (create plus if-less) with an old factor of 1.2 and
            // a default of 1.5 yields 1.5.
            GetPreisGruppeOptions SetPerc = Options & GetPreisGruppeOptions.SetPercentage;
            if (SetPerc == GetPreisGruppeOptions.SetPercentage)
            {
                returnRow[colProc] = DefaultPercentage;
            }
            else if (!GetValueFromRow(returnRow, colProc, ref OldPercent))
            {
                returnRow[colProc] = DefaultPercentage;
            }
            else
            {
                if (SetPerc == GetPreisGruppeOptions.SetPercentageIfOldIsLess)
                {
                    if (OldPercent < DefaultPercentage) returnRow[colProc] = DefaultPercentage;
                }
                else if (SetPerc == GetPreisGruppeOptions.SetPercentageIfOldIsMore)
                {
                    if (OldPercent > DefaultPercentage) returnRow[colProc] = DefaultPercentage;
                }
            }
            return returnRow;
        }

        /// <summary>
        /// Calls GetPreisGruppeRow once per pair with the same Options and skips null results, so
        /// the array can be shorter than PreisgruppenInfos; its order follows the input, and a
        /// group listed twice yields the same row twice.
        /// </summary>
        internal static DataRow[] GetPreisGruppenRows(TypedTableTypedKey<TArtikel, int> ArtikelID, DataTable tableVKs, KeyValuePair<TArtikelPreisGruppe_FixedChoice.ID, double>[] PreisgruppenInfos, GetPreisGruppeOptions Options)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (var preisinfo in PreisgruppenInfos)
            {
                var row = GetPreisGruppeRow(ArtikelID, tableVKs, preisinfo.Key, preisinfo.Value, Options);
                if (row != null) rows.Add(row);
            }
            return rows.ToArray();
        }
        /// <summary>
        /// Returns the default rows for the requested group ids sorted by id, or null when Gruppen
        /// is null or empty. The local branch is taken when the table's Namespace equals the full
        /// name of TArtikelPreisGruppe_FixedChoice; otherwise the rows come from a database query
        /// and PreisgruppenDefaults is not read.
        /// </summary>
        internal static DataRow[] GetPreisGruppenInfos(TArtikelPreisGruppe_FixedChoice.ID[] Gruppen, DataTable PreisgruppenDefaults)
        {
            if (PreisgruppenDefaults != null &&
                String.Equals(PreisgruppenDefaults.Namespace, typeof(TArtikelPreisGruppe_FixedChoice).FullName))
            {
                //local mode
                if (Gruppen != null
                    && Gruppen.Length >= 1)
                {
                    // Builds an IN list from the ids, e.g. {2, 5} gives
                    // [ArtikelPreisGruppe_FixedChoiceID] IN (2,5); the first id is appended before
                    // the loop so no leading comma appears.
                    var strB = (new StringBuilder())
                        .Append("[ArtikelPreisGruppe_FixedChoiceID] IN (")
                        .Append((int)Gruppen[0]);

                    for (int i = 1; i < Gruppen.Length; i++)
                        strB
                            .Append(',')
                            .Append((int)Gruppen[i]);
                    strB.Append(')');

                    return PreisgruppenDefaults.Select(strB.ToString(), "[ArtikelPreisGruppe_FixedChoiceID]");
                }
            }
            else
            {
                //Remote
                if (Gruppen != null
                    && Gruppen.Length >= 1)
                {
                    // The same IN list, as a full SQL statement against the table named after
                    // TArtikelPreisGruppe_FixedChoice.
                    var strB = (new StringBuilder())
                        .Append("SELECT * FROM ")
                        .Append(nameof(TArtikelPreisGruppe_FixedChoice))
                        .Append(" WHERE [ArtikelPreisGruppe_FixedChoiceID] IN (")
                        .Append((int)Gruppen[0]);

                    for (int i = 1; i < Gruppen.Length; i++)
                        strB
                            .Append(',')
                            .Append((int)Gruppen[i]);
                    strB.Append(')');
                    DataTable table;
                    // The database access object is disposed right after the query; sorting then
                    // happens on the returned in-memory table.
                    using (var dbrd = DbManager.CreateMainDbAccess("ArtDClc_GPGrInf"))
                        table = dbrd.DbQueryTable(strB.ToString());
                    return table.Select(null, "[ArtikelPreisGruppe_FixedChoiceID]");
                }
            }
            return null;
        }

        internal static decimal PreisGruppeNettoToBrutto(decimal Netto, decimal MWSt)
        {
            return Calculations.NettoToBrutto(Netto, MWSt);
        }

        internal static decimal PreisGruppeBruttoToNetto(decimal Brutto, decimal MWSt)
        {
            return Calculations.BruttoToNetto(Brutto, MWSt);
        }

        internal delegate ValType PreisGruppeCalculator<ValType>(ValType Source, ValType MWSt);
        /// <summary>
        /// Receives the net and gross of a VK row; returning true makes GetBaseVKsFromVKs derive
        /// the base from the net value.
        /// </summary>
        internal delegate bool ValidationCallback<ValType>(ValType Value1, ValType Value2);

        /// <summary>
        /// Decides the calculation direction for GetBaseVKsFromVKs; its Callback method matches
        /// ValidationCallback&lt;decimal&gt; and is passed as that delegate.
        /// </summary>
        internal sealed class UseNettoToBruttoCallbackHandler
        {
            internal bool UseMessageBox;
            internal bool DefaultWhenNoMessageBox;
            internal decimal MWSt;
            internal int DecimalPlaces;
            /// <summary>
            /// Holds the user's last Yes/No answer and stays null until a dialog has been shown;
            /// Callback writes it but does not read it, so each call with mismatching prices shows
            /// the dialog again.
            /// </summary>
            internal bool? LastMessageBoxDescision;
            public UseNettoToBruttoCallbackHandler(decimal MWSt, int DecimalPlaces, bool UseMessageBox, bool DefaultWhenNoMessageBox)
            {
                this.MWSt = MWSt;
                this.UseMessageBox = UseMessageBox;
                this.DefaultWhenNoMessageBox = DefaultWhenNoMessageBox;
                this.LastMessageBoxDescision = null;
                this.DecimalPlaces = DecimalPlaces;
            }
            /// <summary>
            /// Without dialogs it returns DefaultWhenNoMessageBox. It also returns that silently
            /// when net converted with MWSt differs from the stored gross by less than one unit of
            /// the last decimal place, e.g. below 0.01 for DecimalPlaces 2. Only inconsistent
            /// prices ask the user, and Yes means compute from net.
            /// </summary>
            public bool Callback(decimal Netto, decimal Brutto)
            {
                if (!UseMessageBox) return DefaultWhenNoMessageBox;
                if (Math.Abs(Calculations.NettoToBrutto(Netto, MWSt) - Brutto) < (decimal)Math.Pow(10, -DecimalPlaces))
                    return DefaultWhenNoMessageBox;
                var ret = (this.LastMessageBoxDescision = (System.Windows.Forms.MessageBox.Show(
                    "Berechnung von Netto nach Brutto durchführen?",
                    "Preisberechnung - Richtung",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)).Value;
                return ret;
            }
        }

        /// <summary>
        /// Derives the article's base prices and applies them to the given group rows. MWSt is only
        /// used for the base, because the three-argument overload applies no rounding and so never
        /// converts between net and gross.
        /// </summary>
        internal static void CalculatePreisGruppen(TypedTableTypedKey<TArtikel,int> ArtikelID, DataRow rowEK, DataTable tableVKs, decimal MWSt, ValidationCallback<decimal> UseNettoToBruttoForGettingVKBase, DataRow[] rowsPreisgruppen)
        {
            decimal PriceNetto;
            decimal PriceBrutto;
            GetBaseVKs(ArtikelID,rowEK, tableVKs, MWSt, UseNettoToBruttoForGettingVKBase, out PriceNetto, out PriceBrutto);
            CalculatePreisGruppen(PriceNetto, PriceBrutto, rowsPreisgruppen);
        }
        /// <summary>
        /// The DefaultValue of each member is the reciprocal of its rounding step: prices are
        /// multiplied by it, rounded to whole numbers and divided again. FünfzigCent has 2, so
        /// 12.34 becomes 24.68, rounds to 25 and returns 12.5; FünfundzwanzigCent uses 4 for
        /// quarter steps.
        /// </summary>
        public enum RoundingShifts
        {
            /// <summary>
            /// KeineRundung carries 0, which the rounding code never divides by because the
            /// DoRouding check excludes it.
            /// </summary>
            [DefaultValue(0d)]
            [Description("Standard")]
            KeineRundung,
            [DefaultValue(1d)]
            [Description("Ganzzahlig 1er Schritte")]
            VolleEuro,
            [DefaultValue(10d)]
            [Description("Erste Nachkommastelle 0,1er Schritte")]
            ZehnCent,
            [DefaultValue(2d)]
            [Description("Erste Nachkommastelle 0,5er Schritte")]
            FünfzigCent,
            [DefaultValue(5d)]
            [Description("Erste Nachkommastelle 0,2er Schritte")]
            ZwanzigCent,
            [DefaultValue(100d)]
            [Description("Zweite Nachkommastelle 0,01er Schritte")]
            EinCent,
            [DefaultValue(20d)]
            [Description("Zweite Nachkommastelle 0,05er Schritte")]
            FünfCent,
            [DefaultValue(50d)]
            [Description("Zweite Nachkommastelle 0,02er Schritte")]
            ZweiCent,
            [DefaultValue(4d)]
            [Description("Zweite Nachkommastelle 0,25er Schritte")]
            FünfundzwanzigCent,
        }

        /// <summary>
        /// Overload with no rounding; MWSt 0 has no effect here because the tax is only applied
        /// after rounding.
        /// </summary>
        internal static void CalculatePreisGruppen(decimal BaseNetto, decimal BaseBrutto, DataRow[] rowsPreisgruppen)
        {
            CalculatePreisGruppen(BaseNetto, BaseBrutto, rowsPreisgruppen, 0, RoundingShifts.KeineRundung, true);
        }

        /// <summary>
        /// For each non-null row with a readable Prozent factor, multiplies both base prices by it
        /// and writes Netto and Brutto; rows without a factor are left untouched. Without rounding,
        /// net and gross are scaled independently, so their ratio follows the base prices.
        /// </summary>
        internal static void CalculatePreisGruppen(decimal BaseNetto, decimal BaseBrutto, DataRow[] rowsPreisgruppen, decimal MWSt, RoundingShifts RoundingType, bool ApplyRoundingToNetto)
        {
            bool DoRouding = RoundingType != RoundingShifts.KeineRundung;
            // The enum's DefaultValue is stored as a double, hence the cast to double before the
            // conversion to decimal.
            decimal valRound = (decimal)(double)EnumProperties<RoundingShifts>.GetDefaultValue(RoundingType);
            foreach (var row in rowsPreisgruppen)
            {
                if (row != null)
                {
                    decimal Prozent = 1;
                    if (GetValueFromRow(row, ColMap_VKProcOfEK, ref Prozent))
                    {
                        decimal calcNetto;
                        decimal calcBrutto;
                        CalculatePreisGruppe(BaseNetto, BaseBrutto, Prozent, out calcNetto, out calcBrutto);
                        if (DoRouding)
                        {
                            //Rundung notwendig
                            if (ApplyRoundingToNetto)
                            {
                                // Only the chosen side is rounded; the other side is recomputed
                                // from it with MWSt, so after rounding the pair stays consistent
                                // with the tax rate.
                                calcNetto = Calculations.Round(calcNetto * valRound, 0) / valRound;
                                calcBrutto = Calculations.NettoToBrutto(calcNetto, MWSt);
                            }
                            else
                            {
                                calcBrutto = Calculations.Round(calcBrutto * valRound, 0) / valRound;
                                calcNetto = Calculations.BruttoToNetto(calcBrutto, MWSt);
                            }
                        }
                        // Target columns are looked up through each row's own table, so the rows
                        // may come from any table that has Netto and Brutto columns.
                        row[DataColumnParser.FindColumn(ColMap_VKNetto, row.Table)] =
                            calcNetto;
                        row[DataColumnParser.FindColumn(ColMap_VKBrutto, row.Table)] =
                            calcBrutto;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the factor to both prices, e.g. a base of 10 / 11.9 with factor 1.5 gives 15 /
        /// 17.85.
        /// </summary>
        internal static void CalculatePreisGruppe(decimal BaseNetto, decimal BaseBrutto, decimal PercentPreisgruppe, out decimal Netto, out decimal Brutto)
        {
            Netto = BaseNetto * PercentPreisgruppe;
            Brutto = BaseBrutto * PercentPreisgruppe;
        }

        /// <summary>
        /// The base net is purchase net plus Marge when the EK row has a readable net and at least
        /// one of the two values is non-zero. The margin is added as an amount, e.g. EK 8 and Marge
        /// 2 give a base net of 10, and gross follows from MWSt. Otherwise, or with no EK row, the
        /// base is recovered from the article's VK rows.
        /// </summary>
        internal static void GetBaseVKs(TypedTableTypedKey<TArtikel, int> ArtikelID, DataRow rowEK, DataTable tableVKs, decimal MWSt, ValidationCallback<decimal> UseNettoToBruttoForGettingVKBase, out decimal BaseNetto, out decimal BaseBrutto)
        {
            if (rowEK == null)
            {
                GetBaseVKsFromVKs(ArtikelID, tableVKs, MWSt, UseNettoToBruttoForGettingVKBase, out BaseNetto, out BaseBrutto);
            }
            else
            {
                decimal EK = default(decimal);
                bool EKNotNull = GetValueFromRow<decimal>(rowEK, ColMap_EK, ref EK);
                decimal Zuschlag = default(decimal);
                // An unreadable Marge stays 0, so the base is then the purchase price alone.
                GetValueFromRow<decimal>(rowEK, ColMap_Marge, ref Zuschlag);
                if ((EK == decimal.Zero && Zuschlag == decimal.Zero) || !EKNotNull)
                {
                    GetBaseVKsFromVKs(ArtikelID, tableVKs, MWSt, UseNettoToBruttoForGettingVKBase, out BaseNetto, out BaseBrutto);
                }
                else
                {
                    BaseNetto = EK + Zuschlag;
                    BaseBrutto = Calculations.NettoToBrutto(
                        BaseNetto, MWSt);
                }
            }
        }

        /// <summary>
        /// Both outputs stay 0 when the article has no VK row, or when no row has a net or gross
        /// value. Rows are visited in price group order, and the first row with a net or gross
        /// value decides the base by dividing that price by the row's factor.
        /// </summary>
        static void GetBaseVKsFromVKs(TypedTableTypedKey<TArtikel, int> ArtikelID, DataTable tableVKs, decimal MWSt, ValidationCallback<decimal> UseNettoToBruttoForGettingVKBase, out decimal BaseNetto, out decimal BaseBrutto)
        {
            BaseNetto = default(decimal);
            BaseBrutto = default(decimal);
            var colVKNetto = DataColumnParser.FindColumn(ColMap_VKNetto, tableVKs);
            var colVKBrutto = DataColumnParser.FindColumn(ColMap_VKBrutto, tableVKs);
            var colVKProc = DataColumnParser.FindColumn(ColMap_VKProcOfEK, tableVKs);
            var colArtIds = DataColumnParser.FindColumn("Artikel", tableVKs);
            var colArtPreisGruppe=DataColumnParser.FindColumn("ArtikelPreisGruppe",tableVKs);
            var vks = tableVKs.Select($"[{colArtIds.ColumnName}]={ArtikelID.TypedKey}",colArtPreisGruppe.ColumnName,DataViewRowState.CurrentRows);
            foreach (var vk in vks)
            {
                decimal vkNetto = default(decimal);
                bool vkNettoNotNull = GetValueFromRow(vk, colVKNetto, ref vkNetto);
                decimal vkBrutto = default(decimal);
                bool vkBruttoNotNull = GetValueFromRow(vk, colVKBrutto, ref vkBrutto);
                decimal vkProc = 1;
                // A row without a readable factor stops the whole calculation with
                // InvalidDataException, even if a later row would do; this check runs before the
                // prices are examined.
                if (!GetValueFromRow(vk, colVKProc, ref vkProc))
                    throw new System.IO.InvalidDataException("Prozent von Einkauf+Zuschlag wurde nicht gesetzt oder versehentlich gelöscht! In diesem Context liegen nicht genügend information vor um die Daten wieder herzustellen!");
                if (vkNettoNotNull)
                {
                    if (vkBruttoNotNull)
                    {
                        //vknetto !null && vkbrutto != null
                        if (vkBrutto == decimal.Zero || (vkNetto != decimal.Zero && (UseNettoToBruttoForGettingVKBase == null || UseNettoToBruttoForGettingVKBase(vkNetto, vkBrutto))))
                        {
                            // A factor of 0 makes these decimal divisions throw
                            // DivideByZeroException.
                            BaseNetto = vkNetto / vkProc;
                            BaseBrutto = Calculations.NettoToBrutto(BaseNetto, MWSt);
                            return;
                        }
                        else
                        {
                            BaseBrutto = vkBrutto / vkProc;
                            BaseNetto = Calculations.BruttoToNetto(BaseBrutto, MWSt);
                            return;
                        }
                    }
                    else
                    {
                        //vknetto != null && vkbrutto == null
                        BaseNetto = vkNetto / vkProc;
                        BaseBrutto = Calculations.NettoToBrutto(BaseNetto, MWSt);
                        return;
                    }
                }
                else
                {
                    // A row with neither price is skipped and the next group row is tried.
                    if (vkBruttoNotNull)
                    {
                        //vknetto == null && vkbrutto != null
                        BaseBrutto = vkBrutto / vkProc;
                        BaseNetto = Calculations.BruttoToNetto(BaseBrutto, MWSt);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Bits 0 and 1 choose how the percentage is written, and bits 2 and 3 control row
        /// creation. SetPercentageIfEmpty is the value 0, so it applies whenever neither low bit is
        /// set and cannot be tested with a mask.
        /// </summary>
        internal enum GetPreisGruppeOptions
        {
            SetPercentageIfEmpty = 0,
            /// <summary>
            /// Refers to members declared below it, which C# resolves, giving the value 3.
            /// </summary>
            SetPercentage = SetPercentageIfEmpty | SetPercentageIfOldIsMore | SetPercentageIfOldIsLess,
            SetPercentageIfOldIsLess = 1,
            SetPercentageIfOldIsMore = 2,
            CreateNewIfMissing = 4,
            AddNewRowsToTable = 8,
        }
        #endregion
    }
}
