/*
 * Computes prices, MWSt amounts and sums for priced positions held in DataTable rows. Row
 * calculators write netto, brutto, quantity-change or Gewicht results into each row. A
 * CalculationGroup is a filtered DataView on a table; when its rows are dirty it reruns its
 * calculator over every row, then sums one column, optionally through value translations and
 * per-row conditions read by the column enumerators at the end. GroupResults subclasses run
 * several such sums inside one BeginRefresh/EndRefresh bracket and report whether any rounded sum
 * changed. ListChanged events mark rows dirty, and a static list of tables under refresh
 * suppresses Reset notifications while a recalculation runs. Rates and reduction percentages are
 * fractions, so 0.19 stands for 19 percent.
 */
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTia.OfficeKit.Shared
{
    /// <summary>
    /// Each numeric helper has a double and a decimal overload with the same formula; the nested
    /// types further down are built on these helpers.
    /// </summary>
    public static class Calculations
    {
        #region Basic Calculations
        /// <summary>
        /// Rounds half away from zero. The magnitude is scaled, shifted by 0.5 and truncated by the
        /// long cast, and then the sign is restored. Example: Round(1.25, 1) scales to 12.5, adds
        /// 0.5 and truncates to 13, giving 1.3; Round(-1.25, 1) gives -1.3. A value of 0 has sign 0
        /// and returns 0.
        /// </summary>
        public static double Round(double value, int NumOfDecimals)
        {
            // Working on the magnitude lets the +0.5 and the truncating cast treat negative values
            // exactly like positive ones.
            double sign = Math.Sign(value);
            double factor = Math.Pow(10d, NumOfDecimals);
            // The cast to long truncates toward zero, which together with the added 0.5 completes
            // the rounding.
            long scaled = (long)(sign * value * factor + 0.5);
            return sign * (scaled / factor);
        }

        /// <summary>
        /// Same algorithm in decimal. Example: Round(2.345m, 2) gives 234.5 + 0.5 = 235 and returns
        /// 2.35. A negative NumOfDecimals rounds to tens, hundreds and so on: Round(1234m, -2)
        /// scales by 0.01 to 12.34, adds 0.5, truncates to 12 and returns 1200.
        /// </summary>
        public static decimal Round(decimal value, int NumOfDecimals)
        {
            decimal sign = Math.Sign(value);
            decimal factor = (decimal)Math.Pow(10d, NumOfDecimals);
            // Converting a decimal to long throws OverflowException when the scaled magnitude lies
            // outside the long range, so very large values combined with many decimals fail here.
            long scaled = (long)(sign * value * factor + 0.5m);
            return sign * (scaled / factor);
        }

        /// <summary>
        /// Adds the MWSt amount to the netto value: NettoToBrutto(100, 0.19) = 100 + 19 = 119.
        /// </summary>
        public static double NettoToBrutto(double Netto, double MWSt)
        {
            return Netto + ResultingMWSt(Netto, MWSt);
        }

        public static decimal NettoToBrutto(decimal Netto, decimal MWSt)
        {
            return Netto + ResultingMWSt(Netto, MWSt);
        }

        /// <summary>
        /// Inverse of NettoToBrutto, dividing by one plus the rate: BruttoToNetto(119, 0.19) = 100.
        /// A rate of -1 makes the divisor zero.
        /// </summary>
        public static double BruttoToNetto(double Brutto, double MWSt)
        {
            return Brutto / (1d + MWSt);
        }

        /// <summary>
        /// In decimal, a rate of -1 throws DivideByZeroException.
        /// </summary>
        public static decimal BruttoToNetto(decimal Brutto, decimal MWSt)
        {
            return Brutto / (decimal.One + MWSt);
        }

        /// <summary>
        /// The contained amount is brutto minus its netto: ContainedMWSt(119, 0.19) = 119 - 100 =
        /// 19.
        /// </summary>
        public static double ContainedMWSt(double Brutto, double MWSt)
        {
            return Brutto - BruttoToNetto(Brutto, MWSt);
        }

        public static decimal ContainedMWSt(decimal Brutto, decimal MWSt)
        {
            return Brutto - BruttoToNetto(Brutto, MWSt);
        }

        /// <summary>
        /// The MWSt amount that a netto value produces: ResultingMWSt(100, 0.19) = 19.
        /// </summary>
        public static double ResultingMWSt(double Netto, double MWSt)
        {
            return Netto * MWSt;
        }

        public static decimal ResultingMWSt(decimal Netto, decimal MWSt)
        {
            return Netto * MWSt;
        }

        /// <summary>
        /// Rebuilds brutto from a contained MWSt amount and the rate: 19 at 0.19 gives netto 100
        /// and brutto 119.
        /// </summary>
        public static decimal ContMWStToBrutto(decimal EnthalteneMWSt, decimal MWStProzent)
        {
            return ContMWStToNetto(EnthalteneMWSt, MWStProzent) + EnthalteneMWSt;
        }

        /// <summary>
        /// Netto is the contained amount divided by the rate: ContMWStToNetto(19, 0.19) = 100. A
        /// rate of zero throws DivideByZeroException.
        /// </summary>
        public static decimal ContMWStToNetto(decimal EnthalteneMWSt, decimal MWStProzent2)
        {
            return EnthalteneMWSt / MWStProzent2;
        }

        /// <summary>
        /// The reduction is a fraction of the value: ReduceByPercentage(200, 0.1) = 180. A
        /// percentage of 1 gives 0 and a negative one raises the value.
        /// </summary>
        public static double ReduceByPercentage(double value, double ReducingPercentage)
        {
            return value * (1d - ReducingPercentage);
        }

        public static decimal ReduceByPercentage(decimal value, decimal ReducingPercentage)
        {
            return value * (decimal.One - ReducingPercentage);
        }

        /// <summary>
        /// Amount times unit price, without any reduction or rounding.
        /// </summary>
        public static double CalculatePositionsPrice(double Amount, double PriceForOne)
        {
            return Amount * PriceForOne;
        }

        public static decimal CalculatePositionsPrice(decimal Amount, decimal PriceForOne)
        {
            return Amount * PriceForOne;
        }

        /// <summary>
        /// Applies the reduction to the full position price: (3, 10, 0.1) gives 30 and then 27.
        /// </summary>
        public static double CalculatePositionsPrice(double Amount, double PriceForOne, double ReducindPercentage)
        {
            return ReduceByPercentage(CalculatePositionsPrice(Amount, PriceForOne), ReducindPercentage);
        }

        public static decimal CalculatePositionsPrice(decimal Amount, decimal PriceForOne, decimal ReducindPercentage)
        {
            return ReduceByPercentage(CalculatePositionsPrice(Amount, PriceForOne), ReducindPercentage);
        }

        /// <summary>
        /// Returns only the reduction part: (3, 10, 0.1) gives 3, so this result plus the reduced
        /// price from CalculatePositionsPrice equals the unreduced 30.
        /// </summary>
        public static double CalculatePositionsReduction(double Amount, double PriceForOne, double ReducingPercentage)
        {
            return CalculatePositionsPrice(Amount, PriceForOne) * ReducingPercentage;
        }

        public static decimal CalculatePositionsReduction(decimal Amount, decimal PriceForOne, decimal ReducingPercentage)
        {
            return CalculatePositionsPrice(Amount, PriceForOne) * ReducingPercentage;
        }
        #endregion

        #region Summing
        /// <summary>
        /// Sums from wherever the enumerator currently stands, with no Reset, until MoveNext
        /// returns false. An empty sequence returns offset unchanged; offset 10 with values 1, 2, 3
        /// returns 16.
        /// </summary>
        public static double AddPositions(double offset, IEnumerator<double> ValueEnumerator)
        {
            while (ValueEnumerator.MoveNext())
                offset += ValueEnumerator.Current;
            return offset;
        }

        public static decimal AddPositions(decimal offset, IEnumerator<decimal> ValueEnumerator)
        {
            while (ValueEnumerator.MoveNext())
                offset += ValueEnumerator.Current;
            return offset;
        }

        /// <summary>
        /// Writes each running total into the result enumerator: offset 0 with values 5, 7, 3
        /// stores 5, 12, 15 and returns 15. The loop ends as soon as either enumerator ends. Since
        /// the value enumerator's MoveNext is evaluated first, a shorter result sequence leaves the
        /// value enumerator one element past the last value added.
        /// </summary>
        public static double AddPositionsStoringIntermediateValues(double offset, IEnumerator<double> ValueEnumerator, IReadWriteEnumerator<double> ResultEnumerator)
        {
            while (ValueEnumerator.MoveNext() && ResultEnumerator.MoveNext())
            {
                offset += ValueEnumerator.Current;
                ResultEnumerator.Current = offset;
            }
            return offset;
        }

        public static decimal AddPositionsStoringIntermediateValues(decimal offset, IEnumerator<decimal> ValueEnumerator, IReadWriteEnumerator<decimal> ResultEnumerator)
        {
            while (ValueEnumerator.MoveNext() && ResultEnumerator.MoveNext())
            {
                offset += ValueEnumerator.Current;
                ResultEnumerator.Current = offset;
            }
            return offset;
        }

        /// <summary>
        /// All three enumerators advance together. A row whose condition is false adds nothing and
        /// leaves its result slot as it was: values 5, 7, 3 with conditions true, false, true store
        /// 5, leave the second slot alone, store 8 and return 8.
        /// </summary>
        public static double AddPositionsStoringIntermediateValues(double offset, IEnumerator<double> ValueEnumerator, IReadWriteEnumerator<double> ResultEnumerator, IEnumerator<bool> ConditionEnumerator)
        {
            while (ValueEnumerator.MoveNext() && ResultEnumerator.MoveNext() && ConditionEnumerator.MoveNext())
            {
                if (ConditionEnumerator.Current)
                {
                    offset += ValueEnumerator.Current;
                    ResultEnumerator.Current = offset;
                }
            }
            return offset;
        }

        public static decimal AddPositionsStoringIntermediateValues(decimal offset, IEnumerator<decimal> ValueEnumerator, IReadWriteEnumerator<decimal> ResultEnumerator, IEnumerator<bool> ConditionEnumerator)
        {
            while (ValueEnumerator.MoveNext() && ResultEnumerator.MoveNext() && ConditionEnumerator.MoveNext())
            {
                if (ConditionEnumerator.Current)
                {
                    offset += ValueEnumerator.Current;
                    ResultEnumerator.Current = offset;
                }
            }
            return offset;
        }

        /// <summary>
        /// Values and conditions advance in lockstep and the shorter sequence ends the sum. Values
        /// 5, 7, 3 with conditions true, false, true and offset 0 return 8.
        /// </summary>
        public static double AddPositions(double offset, IEnumerator<double> ValueEnumerator, IEnumerator<bool> ConditionEnumerator)
        {
            while (ValueEnumerator.MoveNext() && ConditionEnumerator.MoveNext())
            {
                if (ConditionEnumerator.Current)
                    offset += ValueEnumerator.Current;
            }
            return offset;
        }

        public static decimal AddPositions(decimal offset, IEnumerator<decimal> ValueEnumerator, IEnumerator<bool> ConditionEnumerator)
        {
            while (ValueEnumerator.MoveNext() && ConditionEnumerator.MoveNext())
            {
                if (ConditionEnumerator.Current)
                    offset += ValueEnumerator.Current;
            }
            return offset;
        }

        /// <summary>
        /// The flag chooses between the lockstep sum and the variant that never advances the
        /// condition enumerator; the group result methods pass false.
        /// </summary>
        public static double AddPositions(double offset, IEnumerator<double> ValueEnumerator, IEnumerator<bool> ConditionEnumerator, bool AutoAdvancingCondition)
        {
            if (AutoAdvancingCondition)
                return AddPositions_AutoAdvancingCondition(offset, ValueEnumerator, ConditionEnumerator);
            return AddPositions(offset, ValueEnumerator, ConditionEnumerator);
        }

        public static decimal AddPositions(decimal offset, IEnumerator<decimal> ValueEnumerator, IEnumerator<bool> ConditionEnumerator, bool AutoAdvancingCondition)
        {
            if (AutoAdvancingCondition)
                return AddPositions_AutoAdvancingCondition(offset, ValueEnumerator, ConditionEnumerator);
            return AddPositions(offset, ValueEnumerator, ConditionEnumerator);
        }

        /// <summary>
        /// Only reads ConditionEnumerator.Current and never calls its MoveNext, so whatever
        /// supplies the condition must keep that Current meaningful for each value; a constant
        /// condition is the plain case.
        /// </summary>
        public static double AddPositions_AutoAdvancingCondition(double offset, IEnumerator<double> ValueEnumerator, IEnumerator<bool> ConditionEnumerator)
        {
            while (ValueEnumerator.MoveNext())
            {
                if (ConditionEnumerator.Current)
                    offset += ValueEnumerator.Current;
            }
            return offset;
        }

        public static decimal AddPositions_AutoAdvancingCondition(decimal offset, IEnumerator<decimal> ValueEnumerator, IEnumerator<bool> ConditionEnumerator)
        {
            while (ValueEnumerator.MoveNext())
            {
                if (ConditionEnumerator.Current)
                    offset += ValueEnumerator.Current;
            }
            return offset;
        }

        /// <summary>
        /// Wraps the rows in a column enumerator with the identity translation. Its constructor
        /// throws ArgumentException when the column's DataType cannot be assigned to double, and a
        /// DBNull cell reads as 0 and gets an error reported on that cell.
        /// </summary>
        public static double AddPositions(double offset, DataColumn SourceColumn, DataRow[] Rows)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, null);
            return AddPositions(offset, Values);
        }

        public static decimal AddPositions(decimal offset, DataColumn SourceColumn, DataRow[] Rows)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, null);
            return AddPositions(offset, Values);
        }

        /// <summary>
        /// Both enumerators walk the same Rows array, so each row's value and condition stay
        /// paired; the condition column must be typed bool.
        /// </summary>
        public static double AddPositions(double offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, null);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, null);
            return AddPositions(offset, Values, Conditions);
        }

        /// <summary>
        /// The translator runs on each condition after it has been read as bool, for example a
        /// NotCondition's Translator to sum only the rows whose flag is false.
        /// </summary>
        public static double AddPositions(double offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<bool> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, null);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        /// <summary>
        /// The condition column is read as ConditionSourceType and the translator maps each value
        /// to bool, so a string column can drive the filter through a sort-string condition's
        /// Translator method.
        /// </summary>
        public static double AddPositions<ConditionSourceType>(double offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<bool, ConditionSourceType> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, null);
            var Conditions = new DataColumnValuesEnumerator<bool, ConditionSourceType>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        public static decimal AddPositions(decimal offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, null);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, null);
            return AddPositions(offset, Values, Conditions);
        }

        public static decimal AddPositions(decimal offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<bool> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, null);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        public static decimal AddPositions<ConditionSourceType>(decimal offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<bool, ConditionSourceType> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, null);
            var Conditions = new DataColumnValuesEnumerator<bool, ConditionSourceType>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        /// <summary>
        /// The translator changes each value before it is added, not the total.
        /// </summary>
        public static double AddPositions(double offset, DataColumn SourceColumn, DataRow[] Rows, ValueTranslate<double> Translator)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, Translator);
            return AddPositions(offset, Values);
        }

        /// <summary>
        /// Translating each value differs from translating the sum: rounding 0.005 and 0.005 to two
        /// places one by one gives 0.01 + 0.01 = 0.02, while rounding their sum 0.01 leaves 0.01.
        /// </summary>
        public static decimal AddPositions(decimal offset, DataColumn SourceColumn, DataRow[] Rows, ValueTranslate<decimal> Translator)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, Translator);
            return AddPositions(offset, Values);
        }

        /// <summary>
        /// Values pass through ValueTranslator while conditions are read from a bool column without
        /// translation.
        /// </summary>
        public static double AddPositions(double offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<double> ValueTranslator)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, ValueTranslator);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, null);
            return AddPositions(offset, Values, Conditions);
        }

        public static double AddPositions(double offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<double> ValueTranslator, ValueTranslate<bool> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, ValueTranslator);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        public static double AddPositions<ConditionSourceType>(double offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<double> ValueTranslator, ValueTranslate<bool, ConditionSourceType> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<double>(SourceColumn, Rows, ValueTranslator);
            var Conditions = new DataColumnValuesEnumerator<bool, ConditionSourceType>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        public static decimal AddPositions(decimal offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<decimal> ValueTranslator)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, ValueTranslator);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, null);
            return AddPositions(offset, Values, Conditions);
        }

        public static decimal AddPositions(decimal offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<decimal> ValueTranslator, ValueTranslate<bool> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, ValueTranslator);
            var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }

        public static decimal AddPositions<ConditionSourceType>(decimal offset, DataColumn SourceColumn, DataColumn ConditionColumn, DataRow[] Rows, ValueTranslate<decimal> ValueTranslator, ValueTranslate<bool, ConditionSourceType> ConditionTranslator)
        {
            var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Rows, ValueTranslator);
            var Conditions = new DataColumnValuesEnumerator<bool, ConditionSourceType>(ConditionColumn, Rows, ConditionTranslator);
            return AddPositions(offset, Values, Conditions);
        }
        #endregion

        /// <summary>
        /// Base for groups that own a filtered view on a table; subclasses get their view only from
        /// CreateDataGroup.
        /// </summary>
        public class DataGroup
        {
            /// <summary>
            /// The group's own view, separate from the parent view it was derived from; CleanUp
            /// sets it to null.
            /// </summary>
            protected DataView Data;

            /// <summary>
            /// Builds a new view on the parent view's table whose filter is the parent's RowFilter
            /// combined with the given one, and whose row-state filter is the one passed in.
            /// </summary>
            protected static DataGroupType CreateDataGroup<DataGroupType>(DataView Data, string RowFilter, DataViewRowState RowStateFilter)
                where DataGroupType : DataGroup, new()
            {
                var dvm = Data.DataViewManager;
                var tbl = Data.Table;
                var sort = Data.Sort;
                // EnsurePrimaryKey runs under a lock on the table, and the row calculators later
                // index Row.Table.PrimaryKey[0] to report row-level errors.
                lock (tbl)
                {
                    DbManager.EnsurePrimaryKey(tbl, false);
                }
                // Filter template: an empty parent filter uses only the new filter; parent "A = 1"
                // with new filter "B > 0" gives "(A = 1) AND (B > 0)".
                string strFilter = string.IsNullOrEmpty(Data.RowFilter) ? @"{1}" : @"({0}) AND ({1})";
                DataGroupType dgrp = new DataGroupType();
                // When the parent view belongs to a DataViewManager, the new view is created
                // through that same manager, and its filter and row-state filter are set
                // afterwards.
                if (dvm != null)
                {
                    DataView dvGrp = dvm.CreateDataView(tbl);
                    dgrp.Data = dvGrp;
                    dvGrp.RowFilter = string.Format(strFilter, Data.RowFilter, RowFilter);
                    dvGrp.RowStateFilter = RowStateFilter;
                }
                else
                {
                    string strRowFilter = string.Format(strFilter, Data.RowFilter, RowFilter);
                    // Without a manager, the view is built directly from the combined filter with
                    // a null sort and the requested row-state filter.
                    dgrp.Data = new DataView(tbl, strRowFilter, null, RowStateFilter);
                }
                return dgrp;
            }

            /// <summary>
            /// Drops the view reference; HasData is false from then on.
            /// </summary>
            public virtual void CleanUp()
            {
                Data = null;
            }

            /// <summary>
            /// False both after CleanUp and when the filter matches no rows, so event handling and
            /// sums can stop early.
            /// </summary>
            public bool HasData
            {
                get
                {
                    return Data != null && Data.Count > 0;
                }
            }
        }

        /// <summary>
        /// Row changes in the view set a dirty flag; RefreshGroup recalculates every row while the
        /// flag is set and clears it only when all rows succeed, and each CalculateGroupResult
        /// overload refreshes first, then sums a decimal column over the view. GroupChanged informs
        /// listeners; it stays quiet during the group's own recalculation and while re-entered.
        /// </summary>
        public sealed class CalculationGroup : DataGroup
        {
            #region Properties

            /// <summary>
            /// Handed to the calculator's UseSettings at the start of every recalculation when not
            /// null.
            /// </summary>
            private SettingsManager.SettingsDictionaryContainer _Settings;
            public SettingsManager.SettingsDictionaryContainer Settings
            {
                get { return _Settings; }
                set { _Settings = value; }
            }
            private string _Name;

            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }
            /// <summary>
            /// Set to true when rows turn dirty and when rows are deleted or moved; within this
            /// class it is only ever set to true, and callers reset it through the public setter.
            /// </summary>
            private bool _NeedsNewSumCalculations;

            public bool NeedsNewSumCalculations
            {
                get { return _NeedsNewSumCalculations; }
                set { _NeedsNewSumCalculations = value; }
            }
            private object _Tag;

            public object Tag
            {
                get { return _Tag; }
                set { _Tag = value; }
            }
            #endregion

            public CalculationGroup()
            { }

            /// <summary>
            /// The group keeps the parent view's RowStateFilter. Init then attaches the calculator
            /// and the ListChanged handler; a group created with the bare constructor has no view
            /// and no calculator.
            /// </summary>
            public static CalculationGroup CreateCalculationGroup(DataView Data, string RowFilter, RowCalculatorBase Calculator)
            {
                var RowStateFilter = Data.RowStateFilter;
                var retVal = CreateDataGroup<CalculationGroup>(Data, RowFilter, RowStateFilter);
                retVal.Init(Calculator);
                return retVal;
            }

            /// <summary>
            /// Re-entry guard for GroupChanged, so a handler that changes rows cannot raise the
            /// event again from inside itself.
            /// </summary>
            bool InChangedEvent;
            protected RowCalculatorBase Calculator;

            /// <summary>
            /// Subscribes to the group's own view, not the parent view; CleanUp removes this
            /// subscription again.
            /// </summary>
            private void Init(RowCalculatorBase Calculator)
            {
                this.Calculator = Calculator;
                Data.ListChanged += Data_ListChanged;
            }

            /// <summary>
            /// Maps each list change to either row recalculation (HasDirtyRows) or only new sums
            /// (NeedsNewSumCalculations), then raises GroupChanged unless the case returned early.
            /// </summary>
            private void Data_ListChanged(object sender, ListChangedEventArgs e)
            {
                // An empty or cleaned-up group sets no flags and raises no event.
                if (!HasData)
                    return;
                // Between BeginInit and EndInit the table reports IsInitialized false, so changes
                // made by the group's own recalculation inside BeginRefresh are dropped here
                // instead of marking the rows dirty again.
                if (Data.Table != null)
                    if (!Data.Table.IsInitialized)
                        return;  // could not return after BeginInit()

                switch (e.ListChangedType)
                {
                    // Deleting or moving a row changes which values are summed but no row's
                    // inputs, so only the sums are flagged.
                    case ListChangedType.ItemDeleted:
                    case ListChangedType.ItemMoved:
                        NeedsNewSumCalculations = true;
                        break;
                    // A Reset arriving while any group has this table in the shared refresh list
                    // returns without a flag or event; any other Reset marks all rows dirty.
                    case ListChangedType.Reset:
                        if (MyTableInRefresh)
                            return;
                        goto default;   // dirty hack to increase performance while manipulating Datatable directly
                    // While a row view is in edit mode each cell change raises ItemChanged;
                    // returning here leaves the recalculation to the notification after EndEdit.
                    case ListChangedType.ItemChanged:
                        if (Data[e.NewIndex].IsEdit)
                            return;  // still editing one Cell. Wait till '.EndEdit()'
                        goto default;
                    // Schema changes set neither flag but still reach OnGroupChanged below.
                    case ListChangedType.PropertyDescriptorAdded:
                    case ListChangedType.PropertyDescriptorDeleted:
                        break;
                    // Covers ItemAdded, PropertyDescriptorChanged and the Reset and ItemChanged
                    // cases that jump here.
                    default:
                        HasDirtyRows = true;
                        break;

                }
                OnGroupChanged(e);
            }

            /// <summary>
            /// Raises GroupChanged unless it is already running or the group is inside
            /// RefreshGroup; the finally resets the guard even when a handler throws, so later
            /// events are not blocked.
            /// </summary>
            protected void OnGroupChanged(EventArgs e)
            {
                if (InChangedEvent || IsInRefresh)
                    return;
                InChangedEvent = true;
                try
                {
                    if (GroupChanged != null)
                        GroupChanged(this, e);
                }
                finally
                {
                    InChangedEvent = false;
                }
            }

            public event EventHandler GroupChanged;

            /// <summary>
            /// Starts dirty, so the first RefreshGroup or CalculateGroupResult calculates all rows.
            /// </summary>
            private bool dirty = true;
            public bool HasDirtyRows
            {
                get
                {
                    return dirty;
                }
                // Private: only the change handler, SetRowsToDirty and RefreshGroup change it.
                // Setting true also sets NeedsNewSumCalculations; setting false leaves that flag
                // untouched.
                private set
                {
                    dirty = value;
                    if (value)
                        NeedsNewSumCalculations = true;
                }
            }

            /// <summary>
            /// Lets callers force the next non-forced RefreshGroup to recalculate every row.
            /// </summary>
            public void SetRowsToDirty()
            {
                HasDirtyRows = true;
            }

            /// <summary>
            /// Nesting depth of BeginRefresh calls; only the outermost BeginRefresh and EndRefresh
            /// touch the table.
            /// </summary>
            int InRefreshCount = 0;
            /// <summary>
            /// True only while RefreshGroup runs its row loop; it turns re-entrant refreshes into a
            /// false result and suppresses GroupChanged.
            /// </summary>
            protected bool IsInRefresh = false;
            /// <summary>
            /// The table this group put into the shared list, kept so EndRefresh removes exactly
            /// the entry it added.
            /// </summary>
            DataTable TableInGroupRefresh;

            /// <summary>
            /// Calls must be paired with EndRefresh. The outermost call registers the table in the
            /// shared list, then calls BeginLoadData and BeginInit, which makes Data_ListChanged
            /// ignore changes. Example: GroupResults.Calculate raises the count to 1, and each
            /// RefreshGroup inside it goes to 2 and back to 1, so the table leaves load mode only
            /// at the outer EndRefresh.
            /// </summary>
            public void BeginRefresh()
            {
                if (InRefreshCount == 0)
                {
                    lock (TableInGroupRefreshList)
                    {
                        TableInGroupRefresh = Data.Table;
                        TableInGroupRefreshList.Add(TableInGroupRefresh);
                    }
                    Data.Table.BeginLoadData();
                    Data.Table.BeginInit();
                }
                InRefreshCount++;
            }
            /// <summary>
            /// Reverses BeginRefresh when the count reaches zero. The table leaves the shared list
            /// only after EndInit and EndLoadData, so a Reset raised while leaving those modes
            /// still finds it registered and is ignored.
            /// </summary>
            public void EndRefresh()
            {
                InRefreshCount--;
                if (InRefreshCount == 0)
                {
                    Data.Table.EndInit();
                    Data.Table.EndLoadData();
                    lock (TableInGroupRefreshList)
                    {
                        if (TableInGroupRefresh != null)
                        {
                            // List.Remove takes out one occurrence, so when two groups on the same
                            // table refresh together the table stays registered until both have
                            // finished.
                            TableInGroupRefreshList.Remove(TableInGroupRefresh);
                            TableInGroupRefresh = null;
                        }
                    }
                }
            }
            /// <summary>
            /// Row count saved by SetLastRowCount after GroupResults.Calculate; 0 until the first
            /// calculation.
            /// </summary>
            int RowCountAtLastCalculation = 0;


            /// <summary>
            /// Static list shared by all groups, so a Reset on a table is suppressed while any
            /// group is refreshing it. The list is locked while adding, removing and reading it in
            /// MyTableInRefresh.
            /// </summary>
            static List<DataTable> TableInGroupRefreshList = new List<DataTable>();

#line hidden // allow break exception
            /// <summary>
            /// Compares table references, so it is true when any group, not only this one, is
            /// refreshing the same table.
            /// </summary>
            private bool MyTableInRefresh
            {
                get
                {
                    lock (TableInGroupRefreshList)
                    {
                        return TableInGroupRefreshList.Exists(
                            testee => this.Data.Table == testee);
                    }
                }
            }
#line default // allow break exception
            /// <summary>
            /// Non-forced refresh: returns true at once when no rows are dirty.
            /// </summary>
            public bool RefreshGroup()
            {
                return RefreshGroup(false);
            }
            /// <summary>
            /// Returns false when any row calculation failed or when called again while this group
            /// is already refreshing.
            /// </summary>
            public bool RefreshGroup(bool force)
            {
                bool Valid = true;
                // With clean rows and no force nothing is recalculated and Valid stays true.
                if (dirty | force)
                {
                    // The lock serializes refreshes of all groups over one table across threads.
                    // Monitor locks are re-entrant, so a call back into this method on the same
                    // thread gets past the lock and is stopped by the IsInRefresh test instead.
                    lock (Data.Table)
                    {
                        if (IsInRefresh)
                            return false;
                        IsInRefresh = true;
                        BeginRefresh();
                        try
                        {
                            // Settings are applied before the loop so every row in this pass uses
                            // the same rounding place.
                            if (Settings != null)
                                Calculator.UseSettings(Settings);
                            // The compound &= always evaluates CalculateRow, so every row is
                            // calculated even after an earlier one failed.
                            foreach (DataRowView drv in Data)
                            {
                                Valid &= Calculator.CalculateRow(drv.Row);
                            }
                            // After a failed row, HasDirtyRows stays true, so the next non-forced
                            // refresh recalculates the rows. Setting it to true also flags new
                            // sums.
                            HasDirtyRows = !Valid;
                        }
                        finally
                        {
                            // EndRefresh runs before IsInRefresh is cleared, so notifications
                            // raised while the table leaves init and load mode do not raise
                            // GroupChanged.
                            EndRefresh();
                            IsInRefresh = false;
                        }
                    }
                }
                return Valid;
            }

            /// <summary>
            /// Refreshes and then sums the column over the view's rows. A failed refresh throws a
            /// plain Exception, so as long as any row of the group reports an error, every result
            /// call on the group throws.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn)
            {
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                // Identity translation; the source column must be typed decimal or the enumerator
                // constructor throws ArgumentException.
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                return Calculations.AddPositions(decimal.Zero, Values);
            }

            /// <summary>
            /// A null translator falls back to the plain sum; otherwise the translator's Translator
            /// method is applied to each row's value before adding.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, TranslationBase<decimal> Translator)
            {
                if (Translator == null)
                    return CalculateGroupResult(SourceColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values);
            }

            /// <summary>
            /// Values and conditions enumerate the same view, in lockstep because false is passed;
            /// rows whose bool condition is false are left out. The condition column must be typed
            /// bool.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, DataColumn ConditionColumn)
            {
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, x => x);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// A null value translator falls back to the conditioned sum without translation.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, TranslationBase<decimal> Translator , DataColumn ConditionColumn)
            {
                if (Translator == null)
                    return CalculateGroupResult(SourceColumn, ConditionColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, x => x);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// A null condition translator falls back to reading the bool column directly.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, DataColumn ConditionColumn, TranslationBase<bool> ConditionTranslator)
            {
                if (ConditionTranslator == null)
                    return CalculateGroupResult(SourceColumn, ConditionColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// Null translators fall back step by step: without a value translator the
            /// condition-translator overload runs, which itself falls back when that is null too.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, TranslationBase<decimal> Translator, DataColumn ConditionColumn, TranslationBase<bool> ConditionTranslator)
            {
                if (Translator == null)
                    return CalculateGroupResult(SourceColumn, ConditionColumn, ConditionTranslator);
                if (ConditionTranslator == null)
                    return CalculateGroupResult(SourceColumn, Translator, ConditionColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// Condition cells are read as ConditionInputType and mapped to bool. Without a
            /// translator only a bool column can fall back to the plain conditioned sum; any other
            /// column type throws ArgumentNullException, since nothing can turn its values into
            /// bool.
            /// </summary>
            public decimal CalculateGroupResult<ConditionInputType>(DataColumn SourceColumn, DataColumn ConditionColumn, TranslationBase<ConditionInputType, bool> ConditionTranslator)
            {
                if (ConditionTranslator == null)
                {
                    if (typeof(bool).IsAssignableFrom(ConditionColumn.DataType))
                        return CalculateGroupResult(SourceColumn, ConditionColumn);
                    else
                        throw new ArgumentNullException("ConditionTranslator<,bool> darf nicht null sein!");
                }
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                var Conditions = new DataColumnValuesEnumerator<bool, ConditionInputType>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// Same fallback rules as the overload above, plus a value translator that a null value
            /// falls back from.
            /// </summary>
            public decimal CalculateGroupResult<ConditionInputType>(DataColumn SourceColumn, TranslationBase<decimal> Translator, DataColumn ConditionColumn, TranslationBase<ConditionInputType, bool> ConditionTranslator)
            {
                if (Translator == null)
                    return CalculateGroupResult<ConditionInputType>(SourceColumn, ConditionColumn, ConditionTranslator);
                if (ConditionTranslator == null)
                {
                    if (typeof(bool).IsAssignableFrom(ConditionColumn.DataType))
                        return CalculateGroupResult(SourceColumn, Translator, ConditionColumn);
                    throw new ArgumentNullException("ConditionTranslator<,bool> darf nicht null sein!");
                }

                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                var Conditions = new DataColumnValuesEnumerator<bool, ConditionInputType>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// Row count recorded at the end of the last successful GroupResults.Calculate for this
            /// group.
            /// </summary>
            public int GetLastRowCount()
            {
                return RowCountAtLastCalculation;
            }

            /// <summary>
            /// Called by GroupResults.Calculate once all sums are done.
            /// </summary>
            internal void SetLastRowCount()
            {
                RowCountAtLastCalculation = Data.Count;
            }

            /// <summary>
            /// The handler is detached while Data is still set; base.CleanUp nulls Data afterwards,
            /// and in the reverse order the handler could no longer be removed from the view.
            /// </summary>
            public override void CleanUp()
            {
                Tag = null;
                Settings = null;
                Calculator = null;
                if (this.Data != null)
                    this.Data.ListChanged -= Data_ListChanged;
                base.CleanUp();
            }
        }

        /// <summary>
        /// Same flags, events and result overloads as CalculationGroup, with a simpler refresh: no
        /// nesting counter, no lock on the table and no shared refresh list, and the change handler
        /// does not test HasData.
        /// </summary>
        public sealed class ChangeManagementGroup : DataGroup
        {
            #region Properties

            private SettingsManager.SettingsDictionaryContainer _Settings;
            public SettingsManager.SettingsDictionaryContainer Settings
            {
                get { return _Settings; }
                set { _Settings = value; }
            }
            private string _Name;

            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }
            /// <summary>
            /// Set to true when rows turn dirty or are deleted; within this class it is only set to
            /// true.
            /// </summary>
            private bool _NeedsNewSumCalculations;

            public bool NeedsNewSumCalculations
            {
                get { return _NeedsNewSumCalculations; }
                set { _NeedsNewSumCalculations = value; }
            }
            private object _Tag;

            public object Tag
            {
                get { return _Tag; }
                set { _Tag = value; }
            }
            #endregion


            public ChangeManagementGroup()
            { }

            /// <summary>
            /// Re-entry guard for GroupChanged, as in CalculationGroup.
            /// </summary>
            bool InChangedEvent;
            protected RowCalculatorBase Calculator;

            /// <summary>
            /// Stores the calculator and subscribes to the group's view.
            /// </summary>
            private void Init(RowCalculatorBase Calculator)
            {
                this.Calculator = Calculator;
                Data.ListChanged += Data_ListChanged;
            }

            /// <summary>
            /// Only deletions limit themselves to flagging the sums; every other change, including
            /// Reset, schema changes and ItemChanged during an edit, marks all rows dirty.
            /// </summary>
            private void Data_ListChanged(object sender, ListChangedEventArgs e)
            {
                // Changes while the table is between BeginInit and EndInit, as during
                // RefreshGroup, are ignored.
                if (!Data.Table.IsInitialized)
                    return;  // could not return after BeginInit()

                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemDeleted:
                        NeedsNewSumCalculations = true;
                        break;
                    default:
                        HasDirtyRows = true;
                        break;

                }
                OnGroupChanged(e);
            }

            /// <summary>
            /// Suppressed while re-entered or during this group's RefreshGroup; the guard is reset
            /// in finally.
            /// </summary>
            protected void OnGroupChanged(EventArgs e)
            {
                if (InChangedEvent || IsInRefresh)
                    return;
                InChangedEvent = true;
                try
                {
                    if (GroupChanged != null)
                        GroupChanged(this, e);
                }
                finally
                {
                    InChangedEvent = false;
                }
            }

            public event EventHandler GroupChanged;

            /// <summary>
            /// Starts dirty, so the first refresh calculates every row.
            /// </summary>
            private bool dirty = true;
            public bool HasDirtyRows
            {
                get
                {
                    return dirty;
                }
                // Setting true also flags new sums; false leaves NeedsNewSumCalculations as it is.
                private set
                {
                    dirty = value;
                    if (value)
                        NeedsNewSumCalculations = true;
                }
            }

            public void SetRowsToDirty()
            {
                HasDirtyRows = true;
            }

            /// <summary>
            /// Blocks re-entrant refreshes and GroupChanged during the row loop.
            /// </summary>
            bool IsInRefresh = false;

            public bool RefreshGroup()
            {
                return RefreshGroup(false);
            }
            /// <summary>
            /// Each dirty or forced call puts the table into load and init mode itself, so list
            /// changes caused by the row calculations are ignored by the handler. Returns false on
            /// a failed row or a re-entrant call.
            /// </summary>
            public bool RefreshGroup(bool force)
            {
                bool Valid = true;
                if (dirty | force)
                {
                    if (IsInRefresh)
                        return false;
                    IsInRefresh = true;
                    Data.Table.BeginLoadData();
                    Data.Table.BeginInit();
                    try
                    {
                        if (Settings != null)
                            Calculator.UseSettings(Settings);
                        foreach (DataRowView drv in Data)
                        {
                            // Compound &= keeps calculating the remaining rows after a failure.
                            Valid &= Calculator.CalculateRow(drv.Row);
                        }
                        // A failed row keeps the group dirty, so the next non-forced refresh runs
                        // again.
                        HasDirtyRows = !Valid;
                    }
                    finally
                    {
                        // EndInit and EndLoadData run before IsInRefresh is cleared, so
                        // notifications raised while leaving these modes do not raise
                        // GroupChanged.
                        Data.Table.EndInit();
                        Data.Table.EndLoadData();
                        IsInRefresh = false;
                    }
                }
                return Valid;
            }

            /// <summary>
            /// Refresh first; a failed refresh throws, otherwise the decimal column is summed over
            /// the view.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn)
            {
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                return Calculations.AddPositions(decimal.Zero, Values);
            }

            /// <summary>
            /// A null translator falls back to the untranslated sum.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, TranslationBase<decimal> Translator)
            {
                if (Translator == null)
                    return CalculateGroupResult(SourceColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values);
            }

            /// <summary>
            /// The condition column must be typed bool; both enumerators walk the view in lockstep.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, DataColumn ConditionColumn)
            {
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, x => x);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            public decimal CalculateGroupResult(DataColumn SourceColumn, TranslationBase<decimal> Translator, DataColumn ConditionColumn)
            {
                if (Translator == null)
                    return CalculateGroupResult(SourceColumn, ConditionColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, x => x);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            public decimal CalculateGroupResult(DataColumn SourceColumn, DataColumn ConditionColumn, TranslationBase<bool> ConditionTranslator)
            {
                if (ConditionTranslator == null)
                    return CalculateGroupResult(SourceColumn, ConditionColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// Fallback order matches CalculationGroup: value translator first, then condition
            /// translator.
            /// </summary>
            public decimal CalculateGroupResult(DataColumn SourceColumn, TranslationBase<decimal> Translator, DataColumn ConditionColumn, TranslationBase<bool> ConditionTranslator)
            {
                if (Translator == null)
                    return CalculateGroupResult(SourceColumn, ConditionColumn, ConditionTranslator);
                if (ConditionTranslator == null)
                    return CalculateGroupResult(SourceColumn, Translator, ConditionColumn);
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                var Conditions = new DataColumnValuesEnumerator<bool>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            /// <summary>
            /// A null translator is accepted only for a bool condition column; other types throw
            /// ArgumentNullException.
            /// </summary>
            public decimal CalculateGroupResult<ConditionInputType>(DataColumn SourceColumn, DataColumn ConditionColumn, TranslationBase<ConditionInputType, bool> ConditionTranslator)
            {
                if (ConditionTranslator == null)
                {
                    if (typeof(bool).IsAssignableFrom(ConditionColumn.DataType))
                        return CalculateGroupResult(SourceColumn, ConditionColumn);
                    else
                        throw new ArgumentNullException("ConditionTranslator<,bool> darf nicht null sein!");
                }
                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, x => x);
                var Conditions = new DataColumnValuesEnumerator<bool, ConditionInputType>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

            public decimal CalculateGroupResult<ConditionInputType>(DataColumn SourceColumn, TranslationBase<decimal> Translator, DataColumn ConditionColumn, TranslationBase<ConditionInputType, bool> ConditionTranslator)
            {
                if (Translator == null)
                    return CalculateGroupResult<ConditionInputType>(SourceColumn, ConditionColumn, ConditionTranslator);
                if (ConditionTranslator == null)
                {
                    if (typeof(bool).IsAssignableFrom(ConditionColumn.DataType))
                        return CalculateGroupResult(SourceColumn, Translator, ConditionColumn);
                    throw new ArgumentNullException("ConditionTranslator<,bool> darf nicht null sein!");
                }

                if (RefreshGroup(false) == false)
                    throw new Exception("Fehler in den Daten oder fehlerhafte Rekursion!");
                var Values = new DataColumnValuesEnumerator<decimal>(SourceColumn, Data, Translator.Translator);
                var Conditions = new DataColumnValuesEnumerator<bool, ConditionInputType>(ConditionColumn, Data, ConditionTranslator.Translator);
                return Calculations.AddPositions(decimal.Zero, Values, Conditions, false);
            }

        }

        #region GroupResultsChaching
        /// <summary>
        /// Non-generic base so result sets with different condition types can be handled alike;
        /// Calculate returns true when any stored sum changed.
        /// </summary>
        public abstract class GroupResults
        {
            public abstract bool Calculate(CalculationGroup Group);
        }

        /// <summary>
        /// Keeps one sum per index; subclasses supply per index the value translation, the
        /// condition column and the condition translation.
        /// </summary>
        public abstract class GroupResults<ConditionInputType> : GroupResults
        {
            /// <summary>
            /// Ergebnisse dieser Gruppe
            /// </summary>
            protected decimal[] Values;
            /// <summary>
            /// Unrounded sums, written only when ConditionInputType is not bool.
            /// </summary>
            protected decimal[] ValuesRaw;
            /// <summary>
            /// Source column per index; a null entry marks a slot that is skipped and keeps its old
            /// value.
            /// </summary>
            protected DataColumn[] ValueSourceColumns;

            /// <summary>
            /// Per-index hooks; a null condition column gives an unconditional sum, and null
            /// translations use the group's fallback overloads.
            /// </summary>
            protected abstract TranslationBase<decimal> GetValueTranslation(int index);
            protected abstract DataColumn GetConditionSourceColumn(int index);
            protected abstract TranslationBase<ConditionInputType, bool> GetConditionTranslations(int index);

            /// <summary>
            /// Everything runs inside one BeginRefresh/EndRefresh bracket. The table stays in load
            /// and init mode across all sums, the RefreshGroup call inside each
            /// CalculateGroupResult only nests the counter, and rows are recalculated at most once
            /// per Calculate. An exception from a sum propagates after EndRefresh, leaving earlier
            /// indexes updated and the row count unchanged.
            /// </summary>
            public override bool Calculate(CalculationGroup Group)
            {
                // True once any rounded sum differs from the value stored for its index.
                bool different = false;
                Group.BeginRefresh();
                try
                {
                    // Runtime type test; this branch leaves ValuesRaw untouched.
                    if (typeof(ConditionInputType) == typeof(bool))
                    {   // keine Konvertierung erforderlich
                        for (int index = 0; index < Values.Length; index++)
                        {
                            // Welche Column
                            DataColumn ValueSourceCol = ValueSourceColumns[index];
                            // Ignore unused Columns
                            if (ValueSourceCol != null)
                            {
                                DataColumn ConditionSourceCol = GetConditionSourceColumn(index);
                                decimal value;
                                if (ConditionSourceCol != null)
                                {
                                    // The condition translation is typed by ConditionInputType, so
                                    // type inference binds this call to the generic group overload
                                    // as well.
                                    value = Group.CalculateGroupResult(ValueSourceCol, GetValueTranslation(index), ConditionSourceCol, GetConditionTranslations(index));
                                }
                                else
                                {
                                    value = Group.CalculateGroupResult(ValueSourceCol, GetValueTranslation(index));
                                }
                                // Rounding happens before the comparison, so a change smaller than
                                // the rounding step does not count: stored 10.00 and a new sum
                                // 10.004 rounded to two places compare equal.
                                value = ApplySumRounding(value, index);
                                different |= Values[index] != value;
                                Values[index] = value;
                            }
                        }
                    }
                    else
                    {
                        for (int index = 0; index < Values.Length; index++)
                        {
                            // Welche Column
                            DataColumn ValueSourceCol = ValueSourceColumns[index];
                            // Ignore unused Columns
                            if (ValueSourceCol != null)
                            {
                                DataColumn ConditionSourceCol = GetConditionSourceColumn(index);
                                decimal valueRaw;
                                if (ConditionSourceCol != null)
                                {
                                    // Condition cells are read as ConditionInputType and mapped to
                                    // bool by the subclass's translation.
                                    valueRaw = Group.CalculateGroupResult<ConditionInputType>(ValueSourceCol, GetValueTranslation(index), ConditionSourceCol, GetConditionTranslations(index));
                                }
                                else
                                {
                                    valueRaw = Group.CalculateGroupResult(ValueSourceCol, GetValueTranslation(index));
                                }
                                // Values keeps the rounded sum and ValuesRaw the unrounded one for
                                // the same index.
                                var value = ApplySumRounding(valueRaw, index);
                                different |= Values[index] != value;
                                Values[index] = value;
                                ValuesRaw[index] = valueRaw;
                            }
                        }
                    }
                }
                finally
                {
                    Group.EndRefresh();
                }
                // Reached only when every sum succeeded.
                Group.SetLastRowCount();
                return different;
            }
            /// <summary>
            /// Identity by default; subclasses can round each index differently.
            /// </summary>
            protected virtual decimal ApplySumRounding(decimal Input, int ValueIndex)
            {
                return Input;
            }
        }

        /// <summary>
        /// String conditions always take the non-bool branch, so both Values and ValuesRaw are
        /// updated; the sort-string conditions below fit this input type.
        /// </summary>
        public abstract class StringFilteredGroupResults : GroupResults<string>
        { }
        #endregion

        /// <summary>
        /// Contract used by the group refresh: CalculateRow returns false for a failed row, which
        /// keeps the group dirty, and UseSettings is called before each pass when the group has
        /// settings.
        /// </summary>
        public abstract class RowCalculatorBase
        {
            public abstract bool CalculateRow(DataRow Row);
            public abstract void UseSettings(SettingsManager.SettingsDictionaryContainer Settings);
        }

        #region Row Calculators

        /// <summary>
        /// Reads amount, unit price, MWSt and reduction from a row, runs the result calculations
        /// one by one and reports errors per result column and on the first primary-key column.
        /// </summary>
        public abstract class RowCalculatorVorgangDetailBase : RowCalculatorBase
        {
            protected DataColumn AmountColumn;
            protected DataColumn PriceForOneColumn;
            protected DataColumn MWStColumn;
            protected DataColumn ReducingPercentageColumn;
            protected DataColumn BruttoResultColumn;
            protected DataColumn NettoResultColumn;

            /// <summary>
            /// Cache for CalculationsToPerform, filled on first use.
            /// </summary>
            protected CallSaveResultCalculation[] _CalculationsToPerform;

            /// <summary>
            /// Decimal places for the row results; UseSettings replaces it, and negative values
            /// fall back to 6.
            /// </summary>
            protected int RoundingDecimalPlace = 6;

            public RowCalculatorVorgangDetailBase(DataColumn AmountColumn, DataColumn PriceForOneColumn, DataColumn MWStColumn, DataColumn ReducingPercentageColumn, DataColumn BruttoResultColumn, DataColumn NettoResultColumn)
            {
                this.AmountColumn = AmountColumn;
                this.PriceForOneColumn = PriceForOneColumn;
                this.MWStColumn = MWStColumn;
                this.ReducingPercentageColumn = ReducingPercentageColumn;
                this.BruttoResultColumn = BruttoResultColumn;
                this.NettoResultColumn = NettoResultColumn;
            }

            /// <summary>
            /// Null settings keep the current value. The stored setting is unboxed with an int
            /// cast, which throws InvalidCastException for any other boxed type, and this happens
            /// outside any per-row catch.
            /// </summary>
            public override void UseSettings(SettingsManager.SettingsDictionaryContainer Settings)
            {
                if (Settings != null)
                    RoundingDecimalPlace = (int)Settings[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem];
                if (RoundingDecimalPlace < 0)
                    RoundingDecimalPlace = 6;
            }

            /// <summary>
            /// Subclass formulas. The MWSt cell is passed as a raw object so each subclass decides
            /// what a missing or non-numeric rate means.
            /// </summary>
            protected abstract decimal CalculateBruttoResult(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage);
            protected abstract decimal CalculateNettoResult(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage);

            /// <summary>
            /// One result step: computes and writes one column, returning whether it succeeded.
            /// </summary>
            protected delegate bool CallSaveResultCalculation(DataRow Row, decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage);

            /// <summary>
            /// Built on first access and cached: brutto first, then netto, and both run on every
            /// row. Each lambda calls DoCalculation on this instance with its result column.
            /// </summary>
            protected virtual CallSaveResultCalculation[] CalculationsToPerform
            {
                get
                {
                    if (_CalculationsToPerform == null)
                    {
                        _CalculationsToPerform = new CallSaveResultCalculation[]
                        {
                            (Row, Amount, PriceForOne, objMWSt, ReducingPercentage) => DoCalculation(this.CalculateBruttoResult, BruttoResultColumn, Row, Amount, PriceForOne, objMWSt, ReducingPercentage),
                            (Row, Amount, PriceForOne, objMWSt, ReducingPercentage) => DoCalculation(this.CalculateNettoResult, NettoResultColumn, Row, Amount, PriceForOne, objMWSt, ReducingPercentage),
                        };
                    }
                    return _CalculationsToPerform;
                }
            }

            protected delegate decimal ResultCalculator(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage);
            /// <summary>
            /// Isolates one result column: an exception stops only this column, with its message
            /// passed to SetCalculationError for that column, while success passes null.
            /// OutOfMemoryException is rethrown.
            /// </summary>
            protected bool DoCalculation(ResultCalculator Calculator, DataColumn ResultColumn, DataRow Row, decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage)
            {
                try
                {
                    Row[ResultColumn] = Calculator(Amount, PriceForOne, objMWSt, ReducingPercentage);
                    DataRowErrorHandling.SetCalculationError(Row, ResultColumn, null);
                    return true;
                }
                catch (Exception ex)
                {
                    if (ex is OutOfMemoryException)
                        throw;
                    DataRowErrorHandling.SetCalculationError(Row, ResultColumn, ex.Message);
                    return false;
                }
            }

            /// <summary>
            /// Per-row driver; returns false when any result step or reading the inputs failed.
            /// </summary>
            public override bool CalculateRow(DataRow Row)
            {
                bool Valid = true;
                // The row state before any result is written, used by the finally block.
                DataRowState NewState = Row.RowState;
                try
                {
                    // During an edit the row carries a Proposed version, so the values being
                    // edited are used instead of the committed ones.
                    bool HasProposed = Row.HasVersion(DataRowVersion.Proposed);
                    var objAmount = HasProposed ? Row[AmountColumn, DataRowVersion.Proposed] : Row[AmountColumn];
                    // Only decimal and double cells count; DBNull or any other type gives 0, so a
                    // missing amount produces a zero result instead of an error.
                    decimal Amount = objAmount is decimal ? (decimal)objAmount
                        : objAmount is double ? (decimal)(double)objAmount
                        : 0;
                    var objPriceForOne = HasProposed ? Row[PriceForOneColumn, DataRowVersion.Proposed] : Row[PriceForOneColumn];
                    decimal PriceForOne = objPriceForOne is decimal ? (decimal)objPriceForOne
                        : objPriceForOne is double ? (decimal)(double)objPriceForOne
                        : 0;
                    // Passed on unconverted for the subclass to interpret.
                    object objMWSt = HasProposed ? Row[MWStColumn, DataRowVersion.Proposed] : Row[MWStColumn];
                    var objReducingPercentage = HasProposed ? Row[ReducingPercentageColumn, DataRowVersion.Proposed] : Row[ReducingPercentageColumn];
                    decimal ReducingPercentage = objReducingPercentage is decimal ? (decimal)objReducingPercentage
                        : objReducingPercentage is double ? (decimal)(double)objReducingPercentage
                        : 0;
                    // Compound &= runs every step even after one has failed.
                    foreach (CallSaveResultCalculation calc in CalculationsToPerform)
                    {
                        Valid &= calc(Row, Amount, PriceForOne, objMWSt, ReducingPercentage);
                    }

                    // Row-level errors go to the first primary-key column; the row's table must
                    // have a primary key or indexing it throws.
                    DataRowErrorHandling.SetCalculationError(Row, Row.Table.PrimaryKey[0], null);
                }
                catch (Exception ex)
                {
                    if (ex is OutOfMemoryException)
                        throw;
                    Valid = false;
                    DataRowErrorHandling.SetCalculationError(Row, Row.Table.PrimaryKey[0], ex.Message);
                }
                finally
                {
                    // If the row was Unchanged and writing results made it Modified, AcceptChanges
                    // restores Unchanged so a recalculation alone does not leave pending changes;
                    // rows that were Added or Modified keep their state.
                    if (NewState != Row.RowState && NewState == DataRowState.Unchanged)
                        Row.AcceptChanges();
                }
                return Valid;
            }
        }

        /// <summary>
        /// Treats the unit price as netto: netto is rounded from the inputs and brutto is derived
        /// from the rounded netto.
        /// </summary>
        public sealed class RowCalculatorNetto : RowCalculatorVorgangDetailBase
        {
            public RowCalculatorNetto(DataColumn AmountColumn, DataColumn PriceForOneColumn, DataColumn MWStColumn, DataColumn ReducingPercentageColumn, DataColumn BruttoResultColumn, DataColumn NettoResultColumn)
                :base(AmountColumn, PriceForOneColumn, MWStColumn, ReducingPercentageColumn, BruttoResultColumn, NettoResultColumn)
            {
            }

            /// <summary>
            /// Amount 3, price 10, reduction 0.1 and rate 0.19 give netto 27 and brutto 27 + 5.13 =
            /// 32.13, which is not rounded again. A rate cell that is neither double nor decimal
            /// throws, which DoCalculation records on the brutto column while netto is still
            /// written.
            /// </summary>
            protected override decimal CalculateBruttoResult(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage)
            {
                if (objMWSt is double)
                    return Calculations.NettoToBrutto(CalculateNettoResult(Amount, PriceForOne, objMWSt, ReducingPercentage), (decimal)(double)objMWSt);
                else if (objMWSt is decimal)
                    return Calculations.NettoToBrutto(CalculateNettoResult(Amount, PriceForOne, objMWSt, ReducingPercentage), (decimal)objMWSt);
                else
                    throw new InvalidOperationException("Kann nicht ohne MWSt berechnet werden!");
            }

            /// <summary>
            /// Ignores the MWSt cell and rounds to RoundingDecimalPlace.
            /// </summary>
            protected override decimal CalculateNettoResult(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage)
            {
                return Calculations.Round(Calculations.CalculatePositionsPrice(Amount, PriceForOne, ReducingPercentage), RoundingDecimalPlace);
            }
        }

        /// <summary>
        /// Treats the unit price as brutto: brutto is rounded from the inputs and netto is derived
        /// by dividing by one plus the rate.
        /// </summary>
        public sealed class RowCalculatorBrutto : RowCalculatorVorgangDetailBase
        {
            public RowCalculatorBrutto(DataColumn AmountColumn, DataColumn PriceForOneColumn, DataColumn MWStColumn, DataColumn ReducingPercentageColumn, DataColumn BruttoResultColumn, DataColumn NettoResultColumn)
                : base(AmountColumn, PriceForOneColumn, MWStColumn, ReducingPercentageColumn, BruttoResultColumn, NettoResultColumn)
            {
            }

            /// <summary>
            /// Amount 3, price 10 and reduction 0.1 give a brutto of 27, rounded to
            /// RoundingDecimalPlace.
            /// </summary>
            protected override decimal CalculateBruttoResult(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage)
            {
                return Calculations.Round(Calculations.CalculatePositionsPrice(Amount, PriceForOne, ReducingPercentage), RoundingDecimalPlace);
            }

            /// <summary>
            /// With rate 0.19 the brutto 27 gives netto 27 / 1.19 = 22.689..., which is not
            /// rounded. A missing or non-numeric rate throws, which DoCalculation records on the
            /// netto column.
            /// </summary>
            protected override decimal CalculateNettoResult(decimal Amount, decimal PriceForOne, object objMWSt, decimal ReducingPercentage)
            {
                if (objMWSt is double)
                    return Calculations.BruttoToNetto(CalculateBruttoResult(Amount, PriceForOne, objMWSt, ReducingPercentage), (decimal)(double)objMWSt);
                else if (objMWSt is decimal)
                    return Calculations.BruttoToNetto(CalculateBruttoResult(Amount, PriceForOne, objMWSt, ReducingPercentage), (decimal)objMWSt);
                else
                    throw new InvalidOperationException("Kann nicht ohne MWSt berechnet werden!");
            }
        }

        /// <summary>
        /// Writes the original amount minus the current amount into the result column according to
        /// the row state.
        /// </summary>
        public sealed class RowCalculatorChangeManagementVorgangDetailBase : RowCalculatorBase
        {
            protected DataColumn AmountColumn;
            protected DataColumn ResultAmountChangeColumn;

            protected int RoundingDecimalPlace = 6;

            public RowCalculatorChangeManagementVorgangDetailBase(DataColumn AmountColumn, DataColumn ResultAmountChangeColumn)
            {
                this.AmountColumn = AmountColumn;
                this.ResultAmountChangeColumn = ResultAmountChangeColumn;
            }

            /// <summary>
            /// Same settings rule as the position calculators: null settings keep the value, and a
            /// negative one becomes 6.
            /// </summary>
            public override void UseSettings(SettingsManager.SettingsDictionaryContainer Settings)
            {
                if (Settings != null)
                    RoundingDecimalPlace = (int)Settings[SettingsManager.GlobalSetting.Calculation_RoundingDecimalPlaceBasicItem];
                if (RoundingDecimalPlace < 0)
                    RoundingDecimalPlace = 6;
            }

            /// <summary>
            /// Examples: an Added row with amount 5 gives -5, a Modified row going from 8 to 5
            /// gives 3, and a Deleted row whose original amount was 8 gives 8.
            /// </summary>
            public override bool CalculateRow(DataRow Row)
            {
                bool Valid = true;
                DataRowState NewState = Row.RowState;
                try
                {
                    decimal OldValue = decimal.Zero, NewValue = decimal.Zero;
                    // Unchanged and Detached rows match no case, so both values stay 0 and the
                    // result is 0.
                    switch (NewState)
                    {
                        // An Added row has no Original version, so the old value is taken as 0.
                        case DataRowState.Added:
                            OldValue = 0;
                            object objNewValue = Row[AmountColumn, DataRowVersion.Current];
                            NewValue = objNewValue is decimal ? (decimal)objNewValue
                                : objNewValue is double ? (decimal)(double)objNewValue
                                : 0;
                            break;
                        // A Deleted row cannot be written to, so RejectChanges restores it first;
                        // the Original amount is then read as the old value and the new value is
                        // 0.
                        case DataRowState.Deleted:
                            NewValue = 0;
                            Row.RejectChanges();
                            object objOldValue = Row[AmountColumn, DataRowVersion.Original];
                            OldValue = objOldValue is decimal ? (decimal)objOldValue
                                : objOldValue is double ? (decimal)(double)objOldValue
                                : 0;
                            break;
                        // An increase gives a negative change: 5 going to 8 gives -3.
                        case DataRowState.Modified:
                            object objOldValue2 = Row[AmountColumn, DataRowVersion.Original];
                            OldValue = objOldValue2 is decimal ? (decimal)objOldValue2
                                : objOldValue2 is double ? (decimal)(double)objOldValue2
                                : 0;
                            object objNewValue2 = Row[AmountColumn, DataRowVersion.Current];
                            NewValue = objNewValue2 is decimal ? (decimal)objNewValue2
                                : objNewValue2 is double ? (decimal)(double)objNewValue2
                                : 0;
                            break;
                    }
                    // Only the write is guarded here; an exception while reading the amounts
                    // leaves this method after the finally has run.
                    try
                    {
                        Row[ResultAmountChangeColumn] = OldValue - NewValue;
                        DataRowErrorHandling.SetCalculationError(Row, ResultAmountChangeColumn, null);
                    }
                    catch (Exception ex)
                    {
                        Valid = false;
                        DataRowErrorHandling.SetCalculationError(Row, ResultAmountChangeColumn, ex.Message);
                    }
                    return Valid;
                }
                finally
                {
                    // A row that came in Deleted was restored by RejectChanges to read its
                    // Original amount; the computed change is accepted into the Original version
                    // and deleting it again here puts it back into the Deleted state whether the
                    // calculation succeeded or threw.
                    if (NewState != Row.RowState && NewState == DataRowState.Deleted)
                    {
                        Row.AcceptChanges();
                        Row.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a single Gewicht per ArtikelID from the database, caches it, and writes the
        /// single value and amount times single value into two columns.
        /// </summary>
        public sealed class RowCalculatorLiefergewicht : RowCalculatorBase
        {


            /// <summary>
            /// Per-instance cache keyed by ArtikelID; a null entry marks an article without a
            /// numeric Gewicht, so that article is not queried again either.
            /// </summary>
            protected Dictionary<int, decimal?> GewichtsLookup = new Dictionary<int, decimal?>();

            public RowCalculatorLiefergewicht(DataColumn ArtikelIDColumn, DataColumn AmountColumn, DataColumn GewichtsColumn, DataColumn GewichtsSummeColumn)
            {
                this.ArtikelIDColumn = ArtikelIDColumn;
                this.AmountColumn = AmountColumn;
                this.GewichtsColumn = GewichtsColumn;
                this.GewichtsSummeColumn = GewichtsSummeColumn;
            }

            protected DataColumn ArtikelIDColumn { get; private set; }

            protected DataColumn AmountColumn { get; private set; }

            protected DataColumn GewichtsColumn { get; private set; }

            protected DataColumn GewichtsSummeColumn { get; private set; }
            /// <summary>
            /// Any exception returns false without reporting an error on the row.
            /// </summary>
            public override bool CalculateRow(DataRow Row)
            {
                try
                {
                    // Get Artikel
                    object ArtikelID = Row[ArtikelIDColumn];
                    // wenn ein Artikel
                    if (ArtikelID is int)
                    {
                        // Example: single Gewicht 2.5 and amount 4 write 2.5 and 10; without a
                        // usable amount only 2.5 is written and the sum becomes DBNull.
                        decimal? einzelGewicht = GetEinzelGewicht((int)ArtikelID);
                        if (einzelGewicht.HasValue)  // Get Gewicht
                        {
                            decimal? amount = GetAmount(Row);
                            if (amount.HasValue)
                                SetGewichtsData(Row, einzelGewicht.Value
                                    , amount.Value * einzelGewicht.Value);
                            else
                                SetGewichtsData(Row, einzelGewicht.Value, null);
                        }
                        else
                        {
                            ClearGewichtsData(Row);
                        }
                    }
                    else
                    {
                        // An ArtikelID cell that is not a boxed int, such as DBNull or a long,
                        // clears both columns.
                        ClearGewichtsData(Row);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Accepts decimal, double and float cells; any other type, including integer types and
            /// DBNull, gives null.
            /// </summary>
            private decimal? GetAmount(DataRow Row)
            {
                var amount = Row[AmountColumn];
                if (amount is decimal)
                    return (decimal)amount;
                if (amount is double)
                    return (decimal)(double)amount;
                if (amount is float)
                    return (decimal)(float)amount;
                return null;
            }


            /// <summary>
            /// On a cache miss, one query runs per distinct ArtikelID for the life of this
            /// calculator; a decimal or double result is stored, anything else is stored as null.
            /// </summary>
            private decimal? GetEinzelGewicht(int ArtikelID)
            {
                decimal? einzelGewicht;
                if (!GewichtsLookup.TryGetValue(ArtikelID, out einzelGewicht))
                {
                    // The access object is disposed when the lookup finishes.
                    using (var dbAcc = DbManager.CreateMainDbAccess("LieferGewicht"))
                    {
                        object o = dbAcc.ExecuteScalarExt("SELECT [Gewicht] FROM [TArtikelZusaetze] WHERE [ArtikelID]=" + ArtikelID);
                        if (o is decimal)
                            einzelGewicht = (decimal)o;
                        else if (o is double)
                            einzelGewicht = (decimal)(double)o;
                        else
                            einzelGewicht = null;
                        GewichtsLookup[ArtikelID] = einzelGewicht;
                    }
                }
                return einzelGewicht;
            }

            /// <summary>
            /// Lets later rows query the database again, for example after article data has
            /// changed.
            /// </summary>
            public void ClearGewichtsCache()
            {
                GewichtsLookup.Clear();
            }

            /// <summary>
            /// Writes DBNull into both columns.
            /// </summary>
            public void ClearGewichtsData(DataRow Row)
            {
                SetGewichtsData(Row, null, null);
            }

            /// <summary>
            /// Both assignments run inside one KeepRowState scope, disposed after the second write.
            /// </summary>
            private void SetGewichtsData(DataRow Row, decimal? einzel, decimal? gesamt)
            {
                using (new DataSetHelpers.KeepRowState(Row))
                {
                    Row[GewichtsColumn] = einzel.HasValue ? (object)einzel.Value : DBNull.Value;
                    Row[GewichtsSummeColumn] = gesamt.HasValue ? (object)gesamt.Value : DBNull.Value;
                }
            }

            /// <summary>
            /// No settings are read, so a group's settings do not affect this calculator.
            /// </summary>
            public override void UseSettings(SettingsManager.SettingsDictionaryContainer Settings)
            {
            }
        }
        #endregion
        #region Translations
        /// <summary>
        /// A mapping object whose Translator method is passed as a method group wherever the
        /// enumerators expect a ValueTranslate delegate.
        /// </summary>
        public abstract class TranslationBase<InputType, OutputType>
        {
            public abstract OutputType Translator(InputType value);
        }

        /// <summary>
        /// Shorthand for translations whose input and output types are the same.
        /// </summary>
        public abstract class TranslationBase<Type> : TranslationBase<Type, Type>
        {}

        /// <summary>
        /// Same-type mapping, used for value translations and bool conditions.
        /// </summary>
        public delegate Type ValueTranslate<Type>(Type value);


        /// <summary>
        /// The output type comes first here, while TranslationBase lists the input type first.
        /// </summary>
        public delegate OutputType ValueTranslate<OutputType, InputType>(InputType value);


        /// <summary>
        /// Applies Inner first, then Outer. With Outer rounding to two places and Inner reducing by
        /// 0.1, the value 10.555 becomes 9.4995 and then 9.50.
        /// </summary>
        public sealed class NestedTranslation<floatpoint> : TranslationBase<floatpoint>
        {
            TranslationBase<floatpoint> Outer;
            TranslationBase<floatpoint> Inner;
            public NestedTranslation(TranslationBase<floatpoint> Outer, TranslationBase<floatpoint> Inner)
            {
                this.Outer = Outer;
                this.Inner = Inner;
            }

            public override floatpoint Translator(floatpoint value)
            {
                return Outer.Translator(Inner.Translator(value));
            }
        }

        /// <summary>
        /// Applies a fixed reduction to each value: 0.1 turns 200 into 180.
        /// </summary>
        public sealed class ReducedByPercentageTranslation : TranslationBase<decimal>
        {
            decimal ReducingPercentage;
            public ReducedByPercentageTranslation(decimal ReducingPercentage)
            {
                this.ReducingPercentage = ReducingPercentage;
            }

            public override decimal Translator(decimal value)
            {
                return Calculations.ReduceByPercentage(value, ReducingPercentage);
            }
        }

        /// <summary>
        /// Rounds each value half away from zero through Calculations.Round; subclasses add a
        /// conversion before or after this rounding.
        /// </summary>
        public class RoundingTranslation : TranslationBase<decimal>
        {
            int NumOfDecimals;
            public RoundingTranslation(int NumOfDecimals)
            {
                this.NumOfDecimals = NumOfDecimals;
            }

            public override decimal Translator(decimal value)
            {
                return Calculations.Round(value, NumOfDecimals);
            }
        }


        /// <summary>
        /// Converts first, then rounds: netto 10.004 at 0.19 becomes 11.90476 and then 11.90.
        /// </summary>
        public sealed class RoundedToBruttoTranslation : RoundingTranslation
        {
            decimal MWSt;
            public RoundedToBruttoTranslation(decimal MWSt, int NumOfDecimals)
                : base(NumOfDecimals)
            { this.MWSt = MWSt; }

            public override decimal Translator(decimal value)
            {
                return base.Translator(Calculations.NettoToBrutto(value, MWSt));
            }
        }

        /// <summary>
        /// Converts first, then rounds: brutto 11.90 at 0.19 becomes netto 10.00.
        /// </summary>
        public sealed class RoundedToNettoTranslation : RoundingTranslation
        {
            decimal MWSt;
            public RoundedToNettoTranslation(decimal MWSt, int NumOfDecimals)
                : base(NumOfDecimals)
            { this.MWSt = MWSt; }

            public override decimal Translator(decimal value)
            {
                return base.Translator(Calculations.BruttoToNetto(value, MWSt));
            }
        }

        /// <summary>
        /// Rounds the brutto first and leaves the contained amount unrounded: 119.004 rounds to
        /// 119.00, which contains 19.00 at 0.19.
        /// </summary>
        public sealed class RoundedContainedMWStTranslation : RoundingTranslation
        {
            decimal MWSt;
            public RoundedContainedMWStTranslation(decimal MWSt, int NumOfDecimals)
                : base(NumOfDecimals)
            { this.MWSt = MWSt; }

            public override decimal Translator(decimal value)
            {
                return Calculations.ContainedMWSt(base.Translator(value), MWSt);
            }
        }

        /// <summary>
        /// Rounds the netto first and leaves the resulting amount unrounded: 100.004 rounds to
        /// 100.00, which gives 19.00 at 0.19.
        /// </summary>
        public sealed class RoundedResultingMWStTranslation : RoundingTranslation
        {
            decimal MWSt;
            public RoundedResultingMWStTranslation(decimal MWSt, int NumOfDecimals)
                : base(NumOfDecimals)
            { this.MWSt = MWSt; }

            public override decimal Translator(decimal value)
            {
                return Calculations.ResultingMWSt(base.Translator(value), MWSt);
            }
        }

        /// <summary>
        /// Rounds first and reduces afterwards, unrounded: 200.004 at two places becomes 200.00 and
        /// then 180.00 with 0.1.
        /// </summary>
        public sealed class RoundedReducedByPercentTranslation : RoundingTranslation
        {
            decimal ReducingPercentage;
            public RoundedReducedByPercentTranslation(decimal ReducingPercentage, int NumOfDecimals)
                : base(NumOfDecimals)
            { this.ReducingPercentage = ReducingPercentage; }

            public override decimal Translator(decimal value)
            {
                return Calculations.ReduceByPercentage(base.Translator(value), ReducingPercentage);
            }
        }

        /// <summary>
        /// Applies the list in order, each step taking the previous result; an empty list returns
        /// the value unchanged. Callers fill the list through the property.
        /// </summary>
        public sealed class ChainedTranslation : TranslationBase<decimal>
        {
            public List<TranslationBase<decimal>> Translations { get { return _Translations; } }
            private List<TranslationBase<decimal>> _Translations = new List<TranslationBase<decimal>>();

            public override decimal Translator(decimal value)
            {
                for (int I = 0; I < Translations.Count; I++)
                {
                    value = Translations[I].Translator(value);
                }
                return value;
            }
        }

        /// <summary>
        /// Strict ordinal comparison, so a value equal to SortString is false. CompareOrdinal
        /// orders null before any non-null string, so a null value counts as before.
        /// </summary>
        public class SortedBeforeSortStringCondition : TranslationBase<string, bool>
        {
            private string SortString;

            public SortedBeforeSortStringCondition(string SortString)
            {
                this.SortString = SortString;
            }

            public override bool Translator(string value)
            {
                return string.CompareOrdinal(value, this.SortString) < 0;
            }
        }

        /// <summary>
        /// Strict ordinal comparison: a value equal to SortString is false.
        /// </summary>
        public sealed class SortedAfterSortStringCondition : TranslationBase<string, bool>
        {
            string SortString;

            public SortedAfterSortStringCondition(string SortString)
            {
                this.SortString = SortString;
            }

            public override bool Translator(string value)
            {
                return string.CompareOrdinal(value, this.SortString) > 0;
            }
        }

        /// <summary>
        /// Both bounds are exclusive: with bounds "A" and "C", "B" is true while "A" and "C" are
        /// false.
        /// </summary>
        public sealed class SortedBetweenSortStringConditions : TranslationBase<string, bool>
        {
            string SortFirst;
            string SortLast;

            public SortedBetweenSortStringConditions(string SortFirst, string SortLast)
            {
                this.SortFirst = SortFirst;
                this.SortLast = SortLast;
            }

            public override bool Translator(string value)
            {
                return string.CompareOrdinal(value, this.SortFirst) > 0 && string.CompareOrdinal(value, this.SortLast) < 0;
            }
        }

        /// <summary>
        /// A null value is false, since the is test fails on null.
        /// </summary>
        public sealed class IsOfTypeCondition<Type> : TranslationBase<object, bool>
        {
            public override bool Translator(object value)
            {
                return value is Type;
            }
        }

        /// <summary>
        /// Inverts a bool condition, for example to sum the rows whose flag is false.
        /// </summary>
        public sealed class NotCondition : TranslationBase<bool, bool>
        {
            public override bool Translator(bool value)
            {
                return !value;
            }
        }

        /// <summary>
        /// Uses object.Equals, so two nulls match and boxed value types compare by value.
        /// </summary>
        public sealed class EqualsCondition<Type> : TranslationBase<Type, bool>
        {
            Type CompareValue;
            public EqualsCondition(Type CompareValue)
            {
                this.CompareValue = CompareValue;
            }

            public override bool Translator(Type value)
            {
                return object.Equals(value, CompareValue);
            }
        }
        #endregion
        #region Enumerators
        /// <summary>
        /// Adds a setter to Current so summing code can write running totals back into the source.
        /// </summary>
        public interface IReadWriteEnumerator<EnumType>
            : IEnumerator<EnumType>
        {
            new EnumType Current { get; set; }
        }

        /// <summary>
        /// Turns a sequence of rows or row views into typed values of one column, with per-cell
        /// error reporting and an optional translation applied on every read.
        /// </summary>
        public sealed class DataColumnValuesEnumerator<Type>
            : IReadWriteEnumerator<Type>
        {
            DataColumn Column;
            IEnumerator Enumerator;
            /// <summary>
            /// Identity unless a translator is given.
            /// </summary>
            ValueTranslate<Type> Translator = NullTranslation;

            /// <summary>
            /// False by default: each read reports a per-cell result through SetCalculationError.
            /// When true, failures give the default value without reporting anything.
            /// </summary>
            public bool IgnoreErrors { get; set; }

            /// <summary>
            /// Each public constructor only chooses the source; the wrapped enumerator starts
            /// before the first item, so MoveNext must be called before Current.
            /// </summary>
            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataRow[] Rows, ValueTranslate<Type> Translator)
                : this(SourceColumn, Translator)
            {
                Enumerator = Rows.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataTable Table, ValueTranslate<Type> Translator)
                : this(SourceColumn, Translator)
            {
                Enumerator = Table.Rows.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataView View, ValueTranslate<Type> Translator)
                : this(SourceColumn, Translator)
            {
                Enumerator = View.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataRowView[] Views, ValueTranslate<Type> Translator)
                : this(SourceColumn, Translator)
            {
                Enumerator = Views.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, IEnumerator<DataRow> Enumerator, ValueTranslate<Type> Translator)
                : this(SourceColumn, Translator)
            {
                this.Enumerator = Enumerator;
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, IEnumerator<DataRowView> Enumerator, ValueTranslate<Type> Translator)
                : this(SourceColumn, Translator)
            {
                this.Enumerator = Enumerator;
            }

            /// <summary>
            /// Shared validation: a decimal column read as decimal passes, while an int column read
            /// as decimal throws ArgumentException naming the table, the column and both types.
            /// </summary>
            private DataColumnValuesEnumerator(DataColumn SourceColumn, ValueTranslate<Type> Translator)
            {
                if (!typeof(Type).IsAssignableFrom(SourceColumn.DataType))
                    throw new ArgumentException(string.Format("DatenTypen stimmen nicht überein:{0}[{1}].[{2}]-Typ = {3}{0}erwartet wurde {4}", Environment.NewLine, SourceColumn.Table.TableName, SourceColumn.ColumnName, SourceColumn.DataType.Name, typeof(Type).Name));
                this.Column = SourceColumn;
                if (Translator != null)
                    this.Translator = Translator;
                IgnoreErrors = false;
            }



            private static Type NullTranslation(Type value)
            {
                return value;
            }

            /// <summary>
            /// Static fields are separate per closed generic type, so the decimal and bool variants
            /// each cache their own default of 0 and false.
            /// </summary>
            private static object _Default;
            private static Type Default
            {
                get
                {
                    if (!(_Default is Type))
                        _Default = Activator.CreateInstance(typeof(Type));

                    return (Type)_Default;
                }
            }

            /// <summary>
            /// Resolves the row from a DataRow or DataRowView, reads and casts the cell, and
            /// applies the translator to the result. A DBNull cell in a decimal column fails the
            /// cast, so its error message is reported for the cell and 0 is passed to the
            /// translator. A successful read passes null to SetCalculationError for that cell.
            /// </summary>
            public Type Current
            {
                get
                {
                    object current = Enumerator.Current;
                    DataRow Row;
                    if (current is DataRowView)
                        Row = ((DataRowView)current).Row;
                    else
                        Row = current as DataRow;
                    if (Row == null)
                        throw new NullReferenceException("Enumerator could not access Object! Source Object is null!");
                    Type Value;
                    try
                    {
                        // The cast still runs inside the try, so a failing cell ends in the catch,
                        // which skips error reporting and uses the default.
                        if (IgnoreErrors)
                        {
                            object temp = (Type)Row[Column];
                            if (temp is Type)
                                Value = (Type)temp;
                            else
                                Value = Default;
                        }
                        else
                        {
                            Value = (Type)Row[Column];
                            DataRowErrorHandling.SetCalculationError(Row, Column, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!IgnoreErrors)
                            DataRowErrorHandling.SetCalculationError(Row, Column, ex.Message);
                        Value = Default;
                    }
                    return Translator(Value);
                }
                // Writes directly when the column type accepts Type, otherwise through
                // Convert.ChangeType, for example a decimal running total stored in a double
                // column.
                set
                {
                    object current = Enumerator.Current;
                    DataRow Row;
                    if (current is DataRowView)
                        Row = ((DataRowView)current).Row;
                    else
                        Row = current as DataRow;
                    if (Row == null)
                        throw new NullReferenceException("Enumerator could not access Object! Source Object is null!");
                    if (Column.DataType.IsAssignableFrom(typeof(Type)))
                        Row[Column] = value;
                    else
                        Row[Column] = Convert.ChangeType(value, Column.DataType);
                }
            }

            /// <summary>
            /// Does not dispose the wrapped enumerator.
            /// </summary>
            public void Dispose()
            { }

            /// <summary>
            /// The non-generic Current goes through the same reading, error reporting and
            /// translation.
            /// </summary>
            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                return Enumerator.MoveNext();
            }

            public void Reset()
            {
                Enumerator.Reset();
            }
        }

        /// <summary>
        /// Reads a property of each enumerated object through a PropertyDescriptor; the property
        /// type must equal Type exactly.
        /// </summary>
        public sealed class PDEnumerator<OwnerType, Type>
             : IEnumerator<Type>
        {
            IEnumerator<OwnerType> Enumerator;
            PropertyDescriptor PD;
            ValueTranslate<Type> Translator = NullTranslation;
            public PDEnumerator(PropertyDescriptor PD, IEnumerator<OwnerType> Enumerator, ValueTranslate<Type> Translator = null)
            {
                if (!typeof(OwnerType).IsAssignableFrom(PD.ComponentType))
                    throw new ArgumentException("PropertyDescriptor passt nicht zum Enumerierten Objekt!");
                if (PD.PropertyType != typeof(Type))
                    throw new ArgumentException("PropertyDescriptor muss vom Typ " + typeof(Type).Name + " sein!");
                this.PD = PD;
                this.Enumerator = Enumerator;
                if (Translator != null)
                    this.Translator = Translator;
            }

            private static Type NullTranslation(Type value)
            {
                return value;
            }

            /// <summary>
            /// No error handling: a null value for a value-type property throws
            /// NullReferenceException on unboxing.
            /// </summary>
            public Type Current
            {
                get
                {
                    object OwnerObject = Enumerator.Current;
                    Type Value = (Type)PD.GetValue(OwnerObject);
                    return Translator(Value);
                }
            }

            public void Dispose()
            { }

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                return Enumerator.MoveNext();
            }

            public void Reset()
            {
                Enumerator.Reset();
            }
        }

        /// <summary>
        /// Reads cells as InputType and translates them to Type, so a column of another type can
        /// yield, for example, bool conditions.
        /// </summary>
        public sealed class DataColumnValuesEnumerator<Type, InputType>
            : IReadWriteEnumerator<Type>
        {
            DataColumn Column;
            IEnumerator Enumerator;
            /// <summary>
            /// Without a translator, values go through Convert.ChangeType: an int cell of 5 becomes
            /// decimal 5.
            /// </summary>
            ValueTranslate<Type, InputType> Translator = NullTranslation;

            public bool IgnoreErrors { get; set; }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataRow[] Rows, ValueTranslate<Type, InputType> Translator)
                : this(SourceColumn, Translator)
            {
                Enumerator = Rows.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataTable Table, ValueTranslate<Type, InputType> Translator)
                : this(SourceColumn, Translator)
            {
                Enumerator = Table.Rows.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataView View, ValueTranslate<Type, InputType> Translator = null)
                : this(SourceColumn, Translator)
            {
                Enumerator = View.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, DataRowView[] Views, ValueTranslate<Type, InputType> Translator = null)
                : this(SourceColumn, Translator)
            {
                Enumerator = Views.GetEnumerator();
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, IEnumerator<DataRow> Enumerator, ValueTranslate<Type, InputType> Translator)
                : this(SourceColumn, Translator)
            {
                this.Enumerator = Enumerator;
            }

            public DataColumnValuesEnumerator(DataColumn SourceColumn, IEnumerator<DataRowView> Enumerator, ValueTranslate<Type, InputType> Translator)
                : this(SourceColumn, Translator)
            {
                this.Enumerator = Enumerator;
            }

            private DataColumnValuesEnumerator(DataColumn SourceColumn, ValueTranslate<Type, InputType> Translator)
            {
                // The check applies to InputType, the column's type, not to the output type.
                if (!typeof(InputType).IsAssignableFrom(SourceColumn.DataType))
                    throw new ArgumentException(string.Format("DatenTypen stimmen nicht überein:{0}[{1}].[{2}]-Typ = {3}{0}erwartet wurde {4}", Environment.NewLine, SourceColumn.Table.TableName, SourceColumn.ColumnName, SourceColumn.DataType.Name, typeof(InputType).Name));
                this.Column = SourceColumn;
                if (Translator != null)
                    this.Translator = Translator;
                IgnoreErrors = false;
            }

            private static Type NullTranslation(InputType value)
            {
                return (Type)Convert.ChangeType(value, typeof(Type));
            }

            private static object _Default;
            /// <summary>
            /// Value types get their zero value; for reference types _Default stays null, so a
            /// string column yields null.
            /// </summary>
            private static InputType Default
            {
                get
                {
                    if(!(_Default is InputType) && typeof(InputType).IsValueType)
                        _Default = Activator.CreateInstance(typeof(InputType));

                    return (InputType)_Default;
                }
            }

            public Type Current
            {
                get
                {
                    object current = Enumerator.Current;
                    DataRow Row;
                    if (current is DataRowView)
                        Row = ((DataRowView)current).Row;
                    else
                        Row = current as DataRow;
                    if (Row == null)
                        throw new NullReferenceException("Enumerator could not access Object! Source Object is null!");
                    InputType Value;
                    try
                    {
                        // The cell is type-tested before any cast, so no exception is needed here.
                        // A DBNull in a string column yields null with a conversion message
                        // reported for the cell, and a SortedBeforeSortStringCondition then
                        // receives null, which counts as before any non-null SortString.
                        var temp = Row[Column];
                        if (temp is InputType)
                        {
                            Value = (InputType)temp;
                            if (!IgnoreErrors)
                                DataRowErrorHandling.SetCalculationError(Row, Column, null);
                        }
                        else
                        {
                            Value = Default;
                            if (!IgnoreErrors)
                                DataRowErrorHandling.SetCalculationError(Row, Column, "Der aktuelle Wert kann nicht in " + typeof(InputType).Name + " umgewandelt werden.");
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!IgnoreErrors)
                            DataRowErrorHandling.SetCalculationError(Row, Column, ex.Message);
                        Value = Default;
                    }
                    return Translator(Value);
                }
                set
                {
                    object current = Enumerator.Current;
                    DataRow Row;
                    if (current is DataRowView)
                        Row = ((DataRowView)current).Row;
                    else
                        Row = current as DataRow;
                    if (Row == null)
                        throw new NullReferenceException("Enumerator could not access Object! Source Object is null!");
                    // Always converts to the column's DataType, whatever type is written.
                    Row[Column] = Convert.ChangeType(value, Column.DataType);
                }
            }

            public void Dispose()
            { }

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                return Enumerator.MoveNext();
            }

            public void Reset()
            {
                Enumerator.Reset();
            }
        }

        /// <summary>
        /// Property-based variant: reads InputType values and translates them to Type, with
        /// Convert.ChangeType as the default.
        /// </summary>
        public sealed class PDEnumerator<OwnerType, InputType, Type>
             : IEnumerator<Type>
        {
            IEnumerator<OwnerType> Enumerator;
            PropertyDescriptor PD;
            ValueTranslate<Type, InputType> Translator = NullTranslation;
            public PDEnumerator(PropertyDescriptor PD, IEnumerator<OwnerType> Enumerator, ValueTranslate<Type, InputType> Translator)
            {
                if (!typeof(OwnerType).IsAssignableFrom(PD.ComponentType))
                    throw new ArgumentException("PropertyDescriptor passt nicht zum Enumerierten Objekt!");
                // The property type must equal InputType exactly.
                if (PD.PropertyType != typeof(InputType))
                    throw new ArgumentException("PropertyDescriptor muss vom richtigen Typ sein!");
                this.PD = PD;
                this.Enumerator = Enumerator;
                if (Translator != null)
                    this.Translator = Translator;
            }

            private static Type NullTranslation(InputType value)
            {
                return (Type)Convert.ChangeType(value, typeof(Type));
            }

            public Type Current
            {
                get
                {
                    object OwnerObject = Enumerator.Current;
                    // No error handling; cast and translation exceptions propagate to the caller.
                    InputType Value = (InputType)PD.GetValue(OwnerObject);
                    return Translator(Value);
                }
            }

            public void Dispose()
            { }

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                return Enumerator.MoveNext();
            }

            public void Reset()
            {
                Enumerator.Reset();
            }
        }
        #endregion
    }
}
