/*
 * Totals a document's detail rows. Items, surcharges, advance payments and subtotal rows fall into
 * calculation groups keyed by group choice, VAT rate and calculation type, and each group sums its
 * rows into named results such as ARTIKELTOTAL or SUBTOTAL. Table events mark the manager dirty
 * and queue work on the owner form, where tickets let only the newest request run. CalculateResult
 * refreshes the groups, totals each name per VAT rate with a cent-wise MWSt correction, writes
 * subtotal rows back, builds a print dictionary and raises ResultsAvailable. Init must come first.
 * Nested classes interpret results and fill a summary table, and static methods recalculate stored
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Globalization;
using System.Collections.ObjectModel;

using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit.Shared;
using static IxvoTia.OfficeKit.Shared.Calculations;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.Remoting.Helpers;
using System.ComponentModel;
using IxvoTia.OfficeKit.Remoting.Data;

using Settings = IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer;
using Grp = IxvoTia.OfficeKit.DataBase.DataTableTyping.TBerechnungsGruppe_FixedChoice.ID;
using MSGS = IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting;
using CST = IxvoTia.OfficeKit.DataBase.DataTableTyping.TVorgangDetailTyp_FixedChoice;
using System.Diagnostics;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.ErrorHandling;

using System.Threading.Tasks;

using System.Threading;


namespace IxvoTia.Wo5.GUITools.ArtikelGridHelpers
{
  /// <summary>
  /// All state for one detail table lives here: the groups in CalcGroups, the cached subtotal list,
  /// the dirty flag and the pending tickets. Queued work is sent to the owner form with
  /// BeginInvoke, so event-driven refreshes end up on that form's thread. The static methods
  /// instead create a short-lived manager per document and run it synchronously.
  /// </summary>
  public class ArtikelCalculationManager : Component
  {
    #region Enums
    /// <summary>
    /// The lower two bits hold a type: 1, 2, or 3 (3 doubles as the mask OnlyTypes). The flags 4, 8
    /// and 16 sit above them. Masking with ZuschlagAbzugVorRB (3) pulls out the type, and OnlyFlags
    /// pulls out the flags.
    /// </summary>
    [Flags]
    public enum CalculationType
    {
      AktuellerPosten = 1,
      ReferenzAufAbschlagszahlung = 2,
      ZuschlagAbzugVorRB = 3,
      KeinProzAbzug = 4,
      KeinSkonto = 8,
      DurchlaufenderPosten = 16,

      OnlyTypes = 3,
      OnlyFlags = 4 + 8 + 16,

      /// <summary>
      /// None serves two purposes. It is the CalcType of the per-rate total keys built in
      /// CalculateResult, and it is the start value that GetGroups ORs the flags into.
      /// </summary>
      None = 0
    }

    #endregion Enums

    #region Classes

    /// <summary>
    /// Marks the three properties that CalculateResult sums onto its totals: BruttoSum, NettoSum
    /// and MWStSum. TypeDescriptor.GetProperties receives the single Instance as its filter and
    /// returns only properties that carry this attribute.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    private sealed class SummingAttribute : Attribute
    {
      static SummingAttribute _Instance;
      /// <summary>
      /// Built on first access and then reused. The instance carries no data and only serves as the
      /// filter argument for TypeDescriptor.
      /// </summary>
      public static SummingAttribute Instance
      {
        get
        {
          if (_Instance == null)
            _Instance = new SummingAttribute();
          return _Instance;
        }
      }

      internal SummingAttribute()
      {
      }
    }

    /// <summary>
    /// Marks the source properties used on netto invoices: NettoSum, MWStFromNetto and
    /// BruttoFromNetto. CalculateResult pairs each of them with a summing target by the first
    /// letter of its name (N, M, B).
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    private sealed class NettoSummingAttribute : Attribute
    {
      static NettoSummingAttribute _Instance;
      public static NettoSummingAttribute Instance
      {
        get
        {
          if (_Instance == null)
            _Instance = new NettoSummingAttribute();
          return _Instance;
        }
      }

      internal NettoSummingAttribute()
      {
      }
    }

    /// <summary>
    /// Marks the source properties used on brutto invoices: BruttoSum, MWStInBrutto and
    /// NettoFromBrutto. They are paired with the summing targets by first letter, in the same way
    /// as the netto set.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    private sealed class BruttoSummingAttribute : Attribute
    {
      static BruttoSummingAttribute _Instance;
      public static BruttoSummingAttribute Instance
      {
        get
        {
          if (_Instance == null)
            _Instance = new BruttoSummingAttribute();
          return _Instance;
        }
      }

      internal BruttoSummingAttribute()
      {
      }
    }

    #region MyRegion

    /// <summary>
    /// Maps each key to itself, so TryGetValue can return the stored instance. GetGroups uses it as
    /// a set of the group keys that the current rows need.
    /// </summary>
    private class CalcGroupPropDic : Dictionary<CalcGroupProperties, CalcGroupProperties> { }

    /// <summary>
    /// Live calculation groups by key, as kept in CalcGroups. RefreshCalculationGroupList adds
    /// entries to it and removes them.
    /// </summary>
    internal sealed class CalcGroupDictionary : Dictionary<CalcGroupProperties, CalculationGroup> { }
    /// <summary>
    /// The results one CalculationGroup produces, keyed by result name such as ARTIKELTOTAL,
    /// ARTIKELPROZ or SUBTOTAL(pos). The dictionary is stored in the group's Tag.
    /// </summary>
    internal sealed class GroupResultsDictionary : Dictionary<string, VorgangGroupResults> { }
    /// <summary>
    /// One summed total per result name. It is filled in CalculateResult and handed to the event
    /// args and the print dictionary.
    /// </summary>
    internal sealed class TotalSumsDictionary : Dictionary<string, VorgangGroupResults> { }
    /// <summary>
    /// For each result name, the group results that were summed into its total. Their order matches
    /// the key list in TotalSumsPropsOfSourceDictionary index by index.
    /// </summary>
    internal sealed class TotalSumsSourceDictionary : Dictionary<string, List<VorgangGroupResults>> { }
    /// <summary>
    /// For each result name, the key of each source, kept at the same index as the source in the
    /// source list. The extra totals and the print slots depend on that pairing.
    /// </summary>
    internal sealed class TotalSumsPropsOfSourceDictionary : Dictionary<string, List<CalcGroupProperties>> { }
    #endregion

    /// <summary>
    /// Immutable group key made of the group choice, the VAT rate as a fraction (0.19 is used as
    /// 1.19 for Brutto) and CalcType with its type bits and flags. The same three values always
    /// describe the same group.
    /// </summary>
    public sealed class CalcGroupProperties
    {
      public CalcGroupProperties(Grp Gruppe, decimal MWSt, CalculationType CalcType)
      {
        this.Gruppe = Gruppe;
        this.MWSt = MWSt;
        this.CalcType = CalcType;
      }
      public Grp Gruppe { get; private set; }
      /// <summary>
      /// Display text of the group. It is written into the print slots and used as the group key of
      /// the Kassenbuch sums.
      /// </summary>
      public string GruppeDisplay { get { return EnumProperties<Grp>.GetDisplay(Gruppe); } }
      public decimal MWSt { get; private set; }
      public CalculationType CalcType { get; private set; }

      /// <summary>
      /// Equality and hash cover all three fields. These objects serve as dictionary keys for
      /// calculation groups, and two keys with the same group, rate and type must be the same
      /// group.
      /// </summary>
      public override bool Equals(object obj)
      {
        var o = obj as CalcGroupProperties;
        if (o == null)
          return false;

        if (Gruppe.Equals(o.Gruppe) &&
            MWSt.Equals(o.MWSt) &&
            CalcType.Equals(o.CalcType))
          return true;

        return false;
      }
      /// <summary>
      /// The shift by 8 moves CalcType's small values away from the lowest bits before they are
      /// XORed with the other two hash codes.
      /// </summary>
      public override int GetHashCode()
      {
        return
          Gruppe.GetHashCode() ^
          MWSt.GetHashCode() ^
          ((int)CalcType << 8).GetHashCode();
      }

      /// <summary>
      /// Example: rate 0.19 in MitMWSt gives "0.19". Rate 0 in OhneMWSt as a reference group gives
      /// "SD 0OhneMWSt". The prefix is added only when CalcType equals ReferenzAufAbschlagszahlung
      /// with no flags set.
      /// </summary>
      internal string CreateName()
      {
        // MitMWSt groups are named by rate alone. Other groups append the group, and
        // advance-payment references get the "SD " prefix, so names stay apart between groups.
        return string.Format(Gruppe == Grp.MitMWSt ? "{2}{0}" : "{2}{0}{1}", MWSt, Gruppe, CalcType == CalculationType.ReferenzAufAbschlagszahlung ? GroupNamePrefix_Abschlag : string.Empty);
      }
      public override string ToString()
      {
        return string.Format("CalcGroupProperties({0}, {1}, {2})", Gruppe, MWSt, CalcType);
      }
    }
    /// <summary>
    /// One named result of one calculation group. The base class sums rows into Values (rounded)
    /// and ValuesRaw (unrounded), and the difference between them is exposed as the rounding
    /// amounts. A reduction translation or a sort-string condition, if given, shapes which rows
    /// count and how much.
    /// </summary>
    public sealed class VorgangGroupResults : StringFilteredGroupResults
    {
      #region Classes

      /// <summary>
      /// Indices into Values, ValuesRaw and ValueSourceColumns. They are also the bit positions
      /// that UseRoundingFlags uses for each value.
      /// </summary>
      private enum ValueAccess
      {
        BruttoSum = 0,
        NettoSum = 1,
        MWStSum = 2
      }
      #endregion
      #region Properties

      public CalcGroupProperties Properties { get; private set; }
      #endregion Properties

      #region Fields

      /// <summary>
      /// Set only by the constructor that takes a reduction percentage and null in all other cases.
      /// GetValueTranslation returns it for every index.
      /// </summary>
      private TranslationBase<decimal> ValueTranslation;
      /// <summary>
      /// Column and condition are set only by the two sort-position constructors. Together they
      /// restrict the sums to rows whose sort string meets the condition, which is how subtotals
      /// get their range.
      /// </summary>
      private DataColumn ConditionColumn;
      private TranslationBase<string, bool> ConditionTranslation;
      #endregion Fields

      #region Constructors

      /// <summary>
      /// Creates an empty holder with no source columns. CalculateResult uses it for per-rate
      /// targets, final totals and rounding gaps. UseRoundingFlags stays zero here, so only calls
      /// with index -1 round.
      /// </summary>
      internal VorgangGroupResults(CalcGroupProperties properties)
      {
        Values = new decimal[3];
        ValuesRaw = new decimal[3];
        ValueSourceColumns = new DataColumn[3];
        Properties = properties;
        RoundCorrectionApplied = false;
      }

      /// <summary>
      /// Every call in this class passes null as the MWSt source, so MWStSum is derived from Brutto
      /// and Netto rather than summed from a column.
      /// </summary>
      public VorgangGroupResults(DataColumn BruttoSumSource, DataColumn NettoSumSource, DataColumn MWStSumSource, CalcGroupProperties properties)
        : this(properties)
      {
        ValueSourceColumns[0] = BruttoSumSource;
        ValueSourceColumns[1] = NettoSumSource;
        ValueSourceColumns[2] = MWStSumSource;
        UseRoundingFlags = new BitVector32(3);
      }
      /// <summary>
      /// The percentage goes into a ReducedByPercentageTranslation, which the base applies to every
      /// value index through GetValueTranslation. ARTIKELPROZ and the skonto totals are built this
      /// way.
      /// </summary>
      public VorgangGroupResults(DataColumn BruttoSumSource, DataColumn NettoSumSource, DataColumn MWStSumSource, decimal ReducingPercentage, CalcGroupProperties properties)
        : this(BruttoSumSource, NettoSumSource, MWStSumSource, properties)
      {
        ValueTranslation = new ReducedByPercentageTranslation(ReducingPercentage);
      }
      /// <summary>
      /// A single position, used for a plain subtotal or for a group sum that has no earlier group
      /// sum. The condition object is built from SortPosition and applied to SortColumn.
      /// </summary>
      public VorgangGroupResults(DataColumn BruttoSumSource, DataColumn NettoSumSource, DataColumn MWStSumSource, DataColumn SortColumn, string SortPosition, CalcGroupProperties properties)
        : this(BruttoSumSource, NettoSumSource, MWStSumSource, properties)
      {
        ConditionColumn = SortColumn;
        ConditionTranslation = new SortedBeforeSortStringCondition(SortPosition);
      }
      /// <summary>
      /// Two positions, the previous group sum and this one, so a group sum covers only the rows
      /// between them instead of everything before it.
      /// </summary>
      public VorgangGroupResults(DataColumn BruttoSumSource, DataColumn NettoSumSource, DataColumn MWStSumSource, DataColumn SortColumn, string SortFirstPos, string SortLastPos, CalcGroupProperties properties)
        : this(BruttoSumSource, NettoSumSource, MWStSumSource, properties)
      {
        ConditionColumn = SortColumn;
        ConditionTranslation = new SortedBetweenSortStringConditions(SortFirstPos, SortLastPos);
      }
      #endregion

      #region Settings

      /// <summary>
      /// CalcGroupRefreshImpl assigns the manager's settings before each Calculate. The rounding
      /// digits therefore always come from the current settings.
      /// </summary>
      private Settings _Settings = null;
      public Settings Settings { get { return _Settings; } set { _Settings = value; } }

      #endregion Settings

      #region RoundingHelpers

      BitVector32 UseRoundingFlags;
      /// <summary>
      /// 1 &lt;&lt; ValueIndex turns the indices 0, 1 and 2 into the masks 1, 2 and 4 that
      /// BitVector32 expects.
      /// </summary>
      bool UseRounding(int ValueIndex)
      {
        return UseRoundingFlags[1 << ValueIndex];
      }
      internal void UseRounding(int ValueIndex, bool value)
      {
        UseRoundingFlags[1 << ValueIndex] = value;
      }

      /// <summary>
      /// Index -1 always rounds when settings are present. Other indices round only if their bit in
      /// UseRoundingFlags is set. The constructor with source columns sets the value 3, which is
      /// bits 0 and 1, so Brutto and Netto are rounded and the derived MWSt (index 2) is not.
      /// </summary>
      protected override decimal ApplySumRounding(decimal Input, int ValueIndex = -1)
      {
        if (UseRounding(ValueIndex) || ValueIndex == -1)
          if (_Settings != null)
          {
            // The digits are read from the settings on every call, so a per-document override
            // placed in Settings takes effect at the next sum.
            int RoundingDigits = (int)_Settings[MSGS.Calculation_RoundingDecimalPlaceSum];
            if (RoundingDigits > -1)
              return Round(Input, RoundingDigits);
          }
        return base.ApplySumRounding(Input, ValueIndex);
      }

      #endregion RoundingHelpers

      #region Translations

      /// <summary>
      /// Becomes true once MWStSum has been assigned, for example by a rounding correction.
      /// Calculate clears it.
      /// </summary>
      bool IsSetMWStSum;

      #region Bruttos
      [Summing]
      [BruttoSumming]
      public decimal BruttoSum
      {
        // Values holds the rounded figure. The unrounded one is available as BruttoSumRaw.
        get { return Values[(int)ValueAccess.BruttoSum]; }
        // Written by CalculateResult through TypeDescriptor on targets and by
        // RoundingCorrectionJob on sources after a correction.
        set { Values[(int)ValueAccess.BruttoSum] = value; }
      }
      #endregion Bruttos

      #region Nettos
      [Summing]
      [NettoSumming]
      public decimal NettoSum
      {
        get { return Values[(int)ValueAccess.NettoSum]; }
        set { Values[(int)ValueAccess.NettoSum] = value; }
      }
      #endregion Nettos

      #region MWStBetrag
      [Summing]
      public decimal MWStSum
      {
        get
        {
          // Once MWStSum has been assigned, for example by a rounding correction, the stored value
          // wins. Otherwise it is derived from the rounded Brutto and Netto, so it matches their
          // difference.
          if (IsSetMWStSum)
            return Values[(int)ValueAccess.MWStSum];
          else
            return ApplySumRounding(BruttoSum - NettoSum, (int)ValueAccess.MWStSum);
        }
        set
        {
          Values[(int)ValueAccess.MWStSum] = value;
          IsSetMWStSum = true;
        }
      }
      #endregion MWStBetrag

      #region Factors
      /// <summary>
      /// With properties the factor comes from the rate: MWSt 0.19 gives 1.19. Without properties
      /// (old-style totals) it is derived from the raw sums and throws when the raw Netto is zero.
      /// </summary>
      private decimal FactorNettoToBrutto
      {
        get
        {
          if (Properties != null)
            return Properties.MWSt + decimal.One;
          else
            if (NettoSumRaw != decimal.Zero)
              return BruttoSumRaw / NettoSumRaw;
            else
              throw new Exception("NettoSumme darf nicht null ergeben!");
        }
      }
      /// <summary>
      /// 0.19 for a 19 % rate. Without properties it is the ratio of raw MWSt to raw Netto, for
      /// example 19 / 100 = 0.19.
      /// </summary>
      private decimal FactorNettoToMWSt
      {
        get
        {
          if (Properties != null)
            return Properties.MWSt;
          else
            if (NettoSumRaw != decimal.Zero)
              return (BruttoSumRaw - NettoSumRaw) / NettoSumRaw;
            else
              throw new Exception("NettoSumme darf nicht null ergeben!");
        }
      }
      /// <summary>
      /// Share of MWSt in a gross amount: for 0.19 this is 1 - 1/1.19, about 0.1597. A rate of -1
      /// would make the divisor zero, so the code falls back to the raw sums.
      /// </summary>
      private decimal FactorBruttoToMWSt
      {
        get
        {
          if (Properties != null && Properties.MWSt != decimal.MinusOne)
            return decimal.One - (decimal.One / (Properties.MWSt + decimal.One));
          else
            if (BruttoSumRaw != decimal.Zero)
              return (BruttoSumRaw - NettoSumRaw) / BruttoSumRaw;
            else
              throw new Exception("BruttoSumme darf nicht null ergeben!");
        }
      }
      #endregion Factors

      /// <summary>
      /// Source value on netto invoices. The MWSt comes from the rounded Netto, for example 10.00 *
      /// 0.19 = 1.90, and is not rounded here.
      /// </summary>
      [NettoSumming]
      public decimal MWStFromNetto { get { return NettoSum * FactorNettoToMWSt; } }
      /// <summary>
      /// Source value on brutto invoices. The MWSt is taken out of the rounded Brutto: 11.90 * (1 -
      /// 1/1.19) = 1.90.
      /// </summary>
      [BruttoSumming]
      public decimal MWStInBrutto { get { return BruttoSum * FactorBruttoToMWSt; } }

      /// <summary>
      /// Brutto rebuilt from the rounded Netto: 10.00 * 1.19 = 11.90.
      /// </summary>
      [NettoSumming]
      public decimal BruttoFromNetto { get { return NettoSum * FactorNettoToBrutto; } }
      /// <summary>
      /// Netto taken out of the rounded Brutto: 11.90 / 1.19 = 10.00.
      /// </summary>
      [BruttoSumming]
      public decimal NettoFromBrutto { get { return BruttoSum / FactorNettoToBrutto; } }

      #endregion

      #region Raw-Values

      /// <summary>
      /// Unrounded sums as the base accumulated them. MWStSumRaw is always derived from them and
      /// never stored.
      /// </summary>
      public decimal BruttoSumRaw { get { return ValuesRaw[(int)ValueAccess.BruttoSum]; } }
      public decimal NettoSumRaw { get { return ValuesRaw[(int)ValueAccess.NettoSum]; } }
      public decimal MWStSumRaw { get { return BruttoSumRaw - NettoSumRaw; } }

      /// <summary>
      /// The rounding amount is rounded minus raw. Raw Netto 10.004 rounded to 10.00 gives -0.004,
      /// so a negative value means rounding went down. CalculateResult picks correction targets by
      /// the sign of MWStRoundingAmount.
      /// </summary>
      public decimal NettoRoundingAmount { get { return NettoSum - NettoSumRaw; } }
      public decimal BruttoRoundingAmount { get { return BruttoSum - BruttoSumRaw; } }
      public decimal MWStRoundingAmount { get { return MWStSum - MWStSumRaw; } }

      /// <summary>
      /// Set by RoundingCorrectionJob, cleared by Calculate, and checked in CalculateResult before
      /// a rate is corrected.
      /// </summary>
      public bool RoundCorrectionApplied { get; internal set; }

      #endregion Raw-Values

      #region Helpers

      /// <summary>
      /// The same object is returned for every index, so one translation and one condition apply to
      /// Brutto, Netto and MWSt alike.
      /// </summary>
      protected override TranslationBase<decimal> GetValueTranslation(int index) { return ValueTranslation; }
      protected override DataColumn GetConditionSourceColumn(int index) { return ConditionColumn; }
      protected override TranslationBase<string, bool> GetConditionTranslations(int index) { return ConditionTranslation; }

      internal void Test()
      {

      }
      #endregion Helpers

      public override string ToString()
      {
        return string.Format("VorgangGroupResults({0}, {1}, {2}, {3})", BruttoSum, NettoSum, MWStSum, Properties);
      }

      /// <summary>
      /// Clearing both flags makes MWStSum derived from BruttoSum - NettoSum again. A correction
      /// from the previous run would otherwise stay in place.
      /// </summary>
      public override bool Calculate(CalculationGroup Group)
      {
        RoundCorrectionApplied = false;
        IsSetMWStSum = false;
        return base.Calculate(Group);
      }
    }

    /// <summary>
    /// Pairs a filter over group keys with the suffix of the extra total it yields. For example,
    /// keinProz with ".NichtRabattierbar" produces ARTIKELTOTAL.NichtRabattierbar from the
    /// ARTIKELTOTAL sources of groups flagged KeinProzAbzug.
    /// </summary>
    private struct ExtraCalcInfo
    {
      private Func<CalcGroupProperties, bool> _filter;
      private string _postFix;

      public ExtraCalcInfo(Func<CalcGroupProperties, bool> filter, string postFix)
      {
        _filter = filter;
        _postFix = postFix;
      }

      public Func<CalcGroupProperties, bool> Filter { get { return _filter; } }
      public string PostFix { get { return _postFix; } }
    }

    /// <summary>
    /// Carries the three dictionaries of one CalculateResult run by reference. The indexers and Get
    /// methods return null or 0 for unknown keys instead of throwing.
    /// </summary>
    public sealed class CalculationResultsAvailableEventArgs : EventArgs
    {
      #region Constructor
      internal CalculationResultsAvailableEventArgs(
        TotalSumsDictionary TotalSums,
        TotalSumsSourceDictionary TotalSumsSources,
        TotalSumsPropsOfSourceDictionary TotalSumsProps,
        string Error,
        bool DirectCall,
        InvokeTicket ticket)
      {
        this.TotalSums = TotalSums;
        this.TotalSumsSources = TotalSumsSources;
        this.TotalSumsProps = TotalSumsProps;
        this._Error = Error;
        this.DirectCall = DirectCall;
        this.Ticket = ticket;
      }
      #endregion Constructor

      #region Fields

      TotalSumsDictionary TotalSums;
      TotalSumsSourceDictionary TotalSumsSources;
      TotalSumsPropsOfSourceDictionary TotalSumsProps;
      #endregion Fields

      /// <summary>
      /// Gibt an ob das Ereigniss infolge eines direkten Aufrufs von CalculateResult() ausgelöst wurde (direct=true) oder ob diese Ereigniss infolge einer zuvor angestossenen Berechnung im Hintergrund ausgelöst wurde.
      /// </summary>
      public bool DirectCall { get; private set; }

      /// <summary>
      /// The ticket of the background request that led to this run. It is null for direct calls.
      /// </summary>
      public InvokeTicket Ticket { get; private set; }

      #region Source Access
      public VorgangGroupResults this[string Key]
      {
        get
        {
          VorgangGroupResults r;
          if (!TotalSums.TryGetValue(Key, out r))
            return null;

          return r;
        }
      }
      /// <summary>
      /// Returns null only when the key is unknown. An index outside the source list throws from
      /// the list itself.
      /// </summary>
      public VorgangGroupResults this[string Key, int Index]
      {
        get
        {
          List<VorgangGroupResults> r;
          if (!TotalSumsSources.TryGetValue(Key, out r))
            return null;

          return r[Index];
        }
      }

      public int GetSourceCount(string Key)
      {
        List<VorgangGroupResults> r;
        if (!TotalSumsSources.TryGetValue(Key, out r))
          return 0;

        return r.Count;
      }
      public ReadOnlyCollection<VorgangGroupResults> GetSource(string Key)
      {
        List<VorgangGroupResults> r;
        if (!TotalSumsSources.TryGetValue(Key, out r))
          return null;

        return new ReadOnlyCollection<VorgangGroupResults>(r);
      }

      public ReadOnlyCollection<CalcGroupProperties> GetSourceProps(string Key)
      {
        List<CalcGroupProperties> r;
        if (!TotalSumsProps.TryGetValue(Key, out r))
          return null;

        return new ReadOnlyCollection<CalcGroupProperties>(r);
      }
      /// <summary>
      /// One source of a total, together with its key and that total. The percent properties divide
      /// by the total and throw DivideByZeroException when it is zero, which is why Refresh tests
      /// the total Brutto first.
      /// </summary>
      public sealed class PropsTotalSource
      {
        public PropsTotalSource(VorgangGroupResults Total, CalcGroupProperties Properties, VorgangGroupResults ResultSource)
        {
          this.Properties = Properties;
          this.Total = Total;
          this.ResultSource = ResultSource;
        }

        public CalcGroupProperties Properties { get; private set; }
        public VorgangGroupResults Total { get; private set; }
        public VorgangGroupResults ResultSource { get; private set; }

        /// <summary>
        /// Share of this source in the total. Netto 50 of a total Netto 200 gives 0.25.
        /// </summary>
        public decimal PercentOfNetto { get { return ResultSource.NettoSum / Total.NettoSum; } }
        public decimal PercentOfBrutto { get { return ResultSource.BruttoSum / Total.BruttoSum; } }
        public decimal PercentOfMWSt { get { return ResultSource.MWStSum / Total.MWStSum; } }
      }

      /// <summary>
      /// Walks the parallel lists by index. Both lists are filled together in CalculateResult, so
      /// their counts match and properties[i] belongs to results[i].
      /// </summary>
      public IEnumerable<PropsTotalSource> EnumerateSourceAndProps(string Key)
      {
        int Count = GetSourceCount(Key);
        if (Count > 0)
        {
          var results = GetSource(Key);
          var properties = GetSourceProps(Key);
          var total = this[Key];

          for (int i = 0; i < Count; i++)
            yield return new PropsTotalSource(total, properties[i], results[i]);
        }
      }

      public IEnumerable<string> EnumerateKeys()
      {
        foreach (var key in TotalSums.Keys)
          yield return key;
      }
      #endregion

      string _Error;

      public string Error { get { return _Error; } }

      public bool IsEmpty
      {
        get { return TotalSums == null || TotalSums.Count == 0; }
      }
    }

    /// <summary>
    /// Mirrors the result groups of one document into the summary table. Each group, rate and type
    /// gets one row under the document's key. The constructor snapshots the rows that exist,
    /// HandleVorgangSummenEntry writes and marks the rows it keeps, and the subclasses' Refresh
    /// decides which totals are written.
    /// </summary>
    public abstract class VorgangSummenSession
    {
      private string ParentSelect;
      private String Format;
      private DataTable tVorgangSummen;
      private DataColumn colRelKey;
      private DataColumn colMWSt;
      private DataColumn colBerGrp;
      private DataColumn colCalcType;
      private DataColumn colNettoSum;
      private DataColumn colBruttoSum;
      private DataColumn colPercentOfTotal;
      private DataColumn colPercentOfTotalCalculated;
      /// <summary>
      /// Key of the document whose rows this session owns. Every filter the session builds starts
      /// with it.
      /// </summary>
      private TypedTableTypedKey<TVorgang, int> PK_Vorgang;
      /// <summary>
      /// Rows written in this session, used as a set whose values are all null.
      /// </summary>
      private Dictionary<DataRow, object> NichtLoeschen;

      /// <summary>
      /// Used by the Paragraph 13b session to collect the sources that merge into one rate-0 entry,
      /// together with the total they share.
      /// </summary>
      protected sealed class GroupedResultSource
      {
        public GroupedResultSource(VorgangGroupResults Total, List<VorgangGroupResults> Results)
        {
          this.Total = Total;
          this.Results = Results;
        }
        public List<VorgangGroupResults> Results { get; private set; }
        public VorgangGroupResults Total { get; private set; }
      }

      /// <summary>
      /// Only these two result keys are mirrored into the summary table. Other totals are not
      /// stored per group.
      /// </summary>
      public readonly string[] ResultGroupsToHandle = { ArtikelRedProz, AbschlagTotal };

      public VorgangSummenSession(TypedTableTypedKey<TVorgang, int> PK_Vorgang, DataTable tVorgangSummen)
      {
        this.tVorgangSummen = tVorgangSummen;
        this.PK_Vorgang = PK_Vorgang;
        this.colRelKey = DataColumnParser.FindColumn("Vorgang", tVorgangSummen);
        this.ParentSelect = "[" + colRelKey.ColumnName + "]=" + PK_Vorgang.TypedKey.ToString();
        this.colMWSt = DataColumnParser.FindColumn("MWSt", tVorgangSummen);
        this.colBerGrp = DataColumnParser.FindColumn("BerechnungsGruppe", tVorgangSummen);
        this.colCalcType = DataColumnParser.FindColumn("CalculationType", tVorgangSummen);
        this.colNettoSum = DataColumnParser.FindColumn("Netto", tVorgangSummen);
        this.colBruttoSum = DataColumnParser.FindColumn("Brutto", tVorgangSummen);
        this.colPercentOfTotal = DataColumnParser.FindColumn("PercentOfTotal", tVorgangSummen);
        this.colPercentOfTotalCalculated = DataColumnParser.FindColumn("PercentOfTotalCalculated", tVorgangSummen);
        // The {0}..{2} slots are filled with MWSt in invariant culture and the int values of group
        // and type. A comma decimal separator would break the DataTable filter expression.
        this.Format = ParentSelect
                    + " AND [" + colMWSt.ColumnName + "]={0}"
                    + " AND [" + colBerGrp.ColumnName + "]={1}"
                    + " AND [" + colCalcType.ColumnName + "]={2}";

        // Taken before any row is added or revived, so only rows that existed when the session
        // started can be deleted at the end.
        allOldSumRows = tVorgangSummen.Select(ParentSelect);
        NichtLoeschen = new Dictionary<DataRow, object>();
      }

      public abstract void Refresh(CalculationResultsAvailableEventArgs e);

      /// <summary>
      /// Updates or creates the summary row for one group/rate/type. Duplicates are removed, newly
      /// added copies first. A deleted row is revived before a new one is added, so the row count
      /// stays stable and the data adapter sees an update rather than delete plus insert. Values
      /// are written only when they differ, so unchanged rows keep their row state.
      /// </summary>
      protected void HandleVorgangSummenEntry(Grp Gruppe, CalculationType CalcType, decimal MWSt, decimal Netto, decimal Brutto, decimal? PercentOfTotal)
      {
        DataRow row = null;

        // The rate is written in invariant culture, so 0.19 becomes the clause [MWSt]=0.19 in any
        // locale. Group and type are written as their int values.
        var Filter = string.Format(Format,
              MWSt.ToString(CultureInfo.InvariantCulture.NumberFormat),
              (int)Gruppe,
              (int)CalcType);

        // Select without a row-state argument returns current rows only. Deleted rows are
        // therefore looked up separately below.
        var results = tVorgangSummen.Select(Filter);
        if (results != null && results.Length > 0)
        {
          #region Vorhandene Endung!
          if (results.Length > 1)
          #region rauswerfen der doppelten
          {
            // Rows added since the last AcceptChanges. Example: three matches of which two are
            // added leaves only the unchanged row. Two matches that are both added keep the first
            // of them.
            var duplicates = tVorgangSummen.Select(Filter, null, DataViewRowState.Added);
            if (duplicates != null && duplicates.Length > 0)
            {
              // When only added rows match, the first one of them is kept. Otherwise all added
              // copies go and an older row survives.
              for (int i = (results.Length > duplicates.Length ? 0 : 1); i < duplicates.Length; i++)
                duplicates[i].Delete();

              results = tVorgangSummen.Select(Filter);
            }

            // Any surplus left after that, unchanged duplicates included, is marked deleted. Only
            // results[0] remains.
            if (results.Length > 1)
            {
              for (int i = 1; i < results.Length; i++)
                results[i].Delete();
            }
          }
          #endregion rauswerfen der doppelten

          row = results[0];
          #endregion Vorhandene Endung!
        }
        else
        {
          // Calling RejectChanges on a deleted row restores its original values and its Unchanged
          // state. A row with the exact key is revived first, before any deleted row of the
          // document.
          var delRows = tVorgangSummen.Select(Filter, null, DataViewRowState.Deleted);
          if (delRows != null && delRows.Length > 0)
          {
            #region Erneuerung einer zufällig gelöschten Endung nach speziellem Filter
            row = delRows[0];
            row.RejectChanges();
            #endregion Erneuerung einer zufällig gelöschten Endung nach speziellem Filter
          }
          else
          {
            // With no exact match, any deleted row of the same document is reused and gets
            // rewritten with the new key values below.
            delRows = tVorgangSummen.Select(ParentSelect, null, DataViewRowState.Deleted);
            if (delRows != null && delRows.Length > 0)
            {
              #region Erneuerung einer zufällig gelöschten Endung nach Parentfilter
              row = delRows[0];
              row.RejectChanges();
              #endregion Erneuerung einer zufällig gelöschten Endung nach Parentfilter
            }
            else
            {
              #region neue Endung!
              row = tVorgangSummen.NewRow();
              row[colRelKey] = PK_Vorgang.TypedKey;
              tVorgangSummen.Rows.Add(row);
              #endregion neue Endung!
            }

            // The key columns are written only for reused or new rows. An exact match or a row
            // revived by the exact filter already has these values.
            row[colMWSt] = MWSt;
            row[colBerGrp] = (int)Gruppe;
            row[colCalcType] = (int)CalcType;
          }
        }

        // The stored value is boxed and compared with a boxed decimal. DBNull or a column of
        // another type never equals it, so such a value is always rewritten.
        var cNetto = row[colNettoSum];
        if (!cNetto.Equals(Netto))
          row[colNettoSum] = Netto;

        var cBrutto = row[colBruttoSum];
        if (!cBrutto.Equals(Brutto))
          row[colBruttoSum] = Brutto;

        if (PercentOfTotal != null)
        {
          // The share is stored as double and compared as double. A column of another type is
          // therefore rewritten each time.
          if (!row[colPercentOfTotal].Equals((double)PercentOfTotal.Value))
            row[colPercentOfTotal] = (double)PercentOfTotal.Value;

        }
        else if (!(row[colPercentOfTotal] is DBNull))
          row[colPercentOfTotal] = DBNull.Value;

        // Marks the share as computed. The value is written only when it is not already true, so
        // unchanged rows keep their state.
        if (!row[colPercentOfTotalCalculated].Equals(true))
          row[colPercentOfTotalCalculated] = true;

        // Add throws if the same row is handled twice in one session. Each group key must
        // therefore reach this method only once.
        NichtLoeschen.Add(row, null);
      }

      /// <summary>
      /// Elemente der Quelle für den Vergleich vor der Verarbeitung
      /// </summary>
      DataRow[] allOldSumRows;

      /// <summary>
      /// Removes rows that existed when the session started but were not touched in this refresh. A
      /// session is meant for one Refresh only, because allOldSumRows is captured in the
      /// constructor.
      /// </summary>
      protected void DeleteUnhandledEntries()
      {
        // Rows added or revived in this session are not part of the snapshot, so this loop never
        // deletes them.
        foreach (DataRow row in allOldSumRows)
        {
          if (!NichtLoeschen.TryGetValue(row, out _))
            row.Delete();
        }
        // Hierbei wird kein Datensatz gestört, da nur der eigene Foreign-Wert für Filter zu Verwendung kommt!
        // Da nicht in Quelle und Ziel geändert wird ist das bisherige Verfahren OK.
      }
      /// <summary>
      /// Deletes every current row of this document, including rows the session has not touched.
      /// </summary>
      protected void DeleteAllEntries()
      {
        foreach (var row in tVorgangSummen.Select(ParentSelect))
          row.Delete();
        // Hierbei wird kein Datensatz gestört, da nur der eigene Foreign-Wert für Filter zu Verwendung kommt!
        // Da nicht in Quelle und Ziel geändert wird ist das bisherige Verfahren OK.
      }
    }
    /// <summary>
    /// Writes one summary row per source of ARTIKELPROZ and ABSCHLAG, each under its own group,
    /// rate and type.
    /// </summary>
    public sealed class RefreshVorgangSummenSession : VorgangSummenSession
    {
      public RefreshVorgangSummenSession(TypedTableTypedKey<TVorgang, int> PK_Vorgang, DataTable tVorgangSummen)
        : base(PK_Vorgang, tVorgangSummen)
      {
      }

      public override void Refresh(CalculationResultsAvailableEventArgs e)
      {
        #region Zu vewaltene Summengruppen: ARTIKELPROZ, ABSCHLAG

        // Sources of ARTIKELPROZ decide whether anything is written. ABSCHLAG rows are written
        // only together with them.
        if (e.GetSourceCount(ArtikelRedProz) > 0)
        {
          // ARTIKELPROZ sources come from current-item and surcharge groups, and ABSCHLAG sources
          // from reference groups. Their keys therefore differ in type, and
          // HandleVorgangSummenEntry does not see the same row twice.
          foreach (var Key in ResultGroupsToHandle)
          {
            foreach (var props_total_src in e.EnumerateSourceAndProps(Key))
            {
              var key = props_total_src.Properties;
              var src = props_total_src.ResultSource;

              // The share is left null when the total gross is zero, to avoid dividing by zero.
              var PercentOfTotal = props_total_src.Total.BruttoSum == decimal.Zero ?
                null : (decimal?)props_total_src.PercentOfBrutto;

              // Netto and Brutto are the group's own rounded sums. The share is its Brutto over
              // the total Brutto, so 119 of 238 gives 0.5.
              HandleVorgangSummenEntry(key.Gruppe, key.CalcType, key.MWSt, src.NettoSum, src.BruttoSum,
                PercentOfTotal);
            }
          }

          DeleteUnhandledEntries();
        }
        else
        {
          // Without ARTIKELPROZ sources the stored rows are only cleared when there is no such
          // total or its netto is zero. Otherwise they stay as they are.
          if (e[ArtikelRedProz] == null || e[ArtikelRedProz].NettoSum == decimal.Zero)
            DeleteAllEntries();
        }
        #endregion Zu vewaltene Summengruppen: ARTIKELPROZ, ABSCHLAG
      }
    }
    /// <summary>
    /// Variant for documents marked Paragraph 13b. Rates collapse to 0, and Brutto equals Netto in
    /// the stored rows.
    /// </summary>
    public sealed class RefreshVorgangSummenParagraph13bSession : VorgangSummenSession
    {
      public RefreshVorgangSummenParagraph13bSession(TypedTableTypedKey<TVorgang, int> PK_Vorgang, DataTable tVorgangSummen)
        : base(PK_Vorgang, tVorgangSummen)
      {
      }

      public override void Refresh(CalculationResultsAvailableEventArgs e)
      {
        #region Zu vewaltene Summengruppen: ARTIKELPROZ, ABSCHLAG

        if (e.GetSourceCount(ArtikelRedProz) > 0)
        {
          foreach (var Key in ResultGroupsToHandle)
          {
            // Built anew for each key, so ARTIKELPROZ and ABSCHLAG sources are merged separately.
            Dictionary<CalcGroupProperties, GroupedResultSource> src_Groups = new Dictionary<CalcGroupProperties, GroupedResultSource>();

            #region Gruppen Ziel: Summe:(Total.Netto), MWSt:(0), Gruppe:(Keine/MitMWSt), CalcType:(ZuschlagAbzugVorRB)
            // Paragraph 13b: all rates of one group and type merge into a single entry with MWSt
            // 0. Netto is also written as Brutto.
            foreach (var props_total_src in e.EnumerateSourceAndProps(Key))
            {
              var p = props_total_src.Properties;
              var TargetMWSt = decimal.Zero;
              var TargetProps = new CalcGroupProperties(p.Gruppe, TargetMWSt, p.CalcType);

              GroupedResultSource GroupSrc;
              if (!src_Groups.TryGetValue(TargetProps, out GroupSrc))
              {
                // The total is taken from the first source of the merged key. Every source of one
                // key carries the same total object, so any of them would do.
                GroupSrc = new GroupedResultSource(props_total_src.Total, new List<VorgangGroupResults>());
                src_Groups.Add(TargetProps, GroupSrc);
              }

              GroupSrc.Results.Add(props_total_src.ResultSource);
            }
            #endregion Gruppen Ziel: Summe:(Total.Netto), MWSt:(0), Gruppe:(Keine/MitMWSt), CalcType:(ZuschlagAbzugVorRB)

            foreach (var pair in src_Groups)
            {
              var key = pair.Key;
              var res_src = pair.Value.Results;

              decimal NettoSum = decimal.Zero;

              // Only Netto is added up. The sources' MWSt plays no part in the stored row.
              foreach (var src in res_src)
                NettoSum += src.NettoSum;

              // The share is based on the netto of the total here, not the brutto as in the normal
              // session.
              var PercentOfTotal = pair.Value.Total.NettoSum == decimal.Zero ?
                null : (decimal?)(NettoSum / pair.Value.Total.NettoSum);

              // key.MWSt is 0 here. Example: Netto 100 at 0.19 and 50 at 0.07, both in MitMWSt
              // with the same type, give one row with Netto and Brutto 150.
              HandleVorgangSummenEntry(key.Gruppe, key.CalcType, key.MWSt, NettoSum, NettoSum, PercentOfTotal);
            }

          }

          DeleteUnhandledEntries();
        }
        else
        {
          if (e[ArtikelRedProz] == null || e[ArtikelRedProz].NettoSum == decimal.Zero)
            DeleteAllEntries();
        }

        #endregion Zu vewaltene Summengruppen: ARTIKELPROZ, ABSCHLAG
      }
    }
    /// <summary>
    /// Reads invoice figures from one ResultsAvailable event by result name. Each value is computed
    /// on first access and cached in a nullable field. IsBrutto decides whether the Brutto or the
    /// Netto sums lead. A missing group gives zero or null, depending on the property.
    /// </summary>
    public sealed class CalculationResultInterpretation
    {
      private readonly CalculationResultsAvailableEventArgs e;

      private readonly VorgangGroupResults VGR_ArtikelTotal;
      private VorgangGroupResults VGR_DArtikelTotal;
      private readonly VorgangGroupResults VGR_ArtikelTotalNichtRabattierbar;
      private readonly VorgangGroupResults VGR_ArtikelTotalDurchlaufNichtRabattierbar;
      private readonly VorgangGroupResults VGR_ZuAbAbsolut;
      private readonly VorgangGroupResults VGR_ArtikelTotalRedPerc;
      // für Durchlaufende brauchen wir nicht noch eine extra SummenGruppe!
      private VorgangGroupResults VGR_DArtikelTotalRedPerc;
      private readonly VorgangGroupResults VGR_ArtikelTotalRedPercNichtSkontierbar;
      private VorgangGroupResults VGR_ArtikelTotalRedPercDurchlaufNichtSkontierbar;
      private readonly VorgangGroupResults VGR_AbschlagTotal;

      private readonly VorgangGroupResults VGR_ArtikelTotalSkonto;
      private readonly VorgangGroupResults VGR_DArtikelTotalSkonto;

      public bool IsBrutto { get; private set; }
      public bool IsNetto { get { return !IsBrutto; } }

      #region Artikel

      /// <summary>
      /// A DARTIKELTOTAL total exists whenever any calculation group carries the
      /// DurchlaufenderPosten flag, even if its sums are zero.
      /// </summary>
      public bool HasDurchlaufArtikel { get { return VGR_DArtikelTotal != null; } }

      #region GesamtArtikelpreis

      private decimal? _GesamtArtikelpreis = null;

      public decimal GesamtArtikelpreis
      {
        get
        {
          // CalcArtikel sets this field in both of its branches, so .Value is filled after the
          // call.
          if (_GesamtArtikelpreis == null)
            CalcArtikel();
          return _GesamtArtikelpreis.Value;
        }
      }
      #endregion GesamtArtikelpreis

      #region GesamtArtikelpreis_Durchlaufend

      private decimal? _GesamtArtikelpreis_Durchlaufend = null;

      public decimal GesamtArtikelpreis_Durchlaufend
      {
        get
        {
          if (_GesamtArtikelpreis_Durchlaufend == null)
            CalcArtikel();

          // The field stays null when there are no pass-through groups, so HasDurchlaufArtikel is
          // tested before .Value is read.
          if (HasDurchlaufArtikel)
            return _GesamtArtikelpreis_Durchlaufend.Value;
          else
            return decimal.Zero;
        }
      }
      #endregion GesamtArtikelpreis_Durchlaufend

      #region GesamtArtikelpreis_NichtRabattierbar

      private decimal? _GesamtArtikelpreis_NichtRabattierbar = null;

      public decimal GesamtArtikelpreis_NichtRabattierbar
      {
        get
        {
          if (_GesamtArtikelpreis_NichtRabattierbar == null)
            CalcArtikel();
          return _GesamtArtikelpreis_NichtRabattierbar.Value;
        }
      }
      #endregion GesamtArtikelpreis_NichtRabattierbar

      #region GesamtArtikelpreis_Rabattierbar

      public decimal GesamtArtikelpreis_Rabattierbar
      {
        get
        {
          // Example: articles 100 with 30 of them not discountable give 70.
          return GesamtArtikelpreis - GesamtArtikelpreis_NichtRabattierbar;
        }
      }
      #endregion GesamtArtikelpreis_Rabattierbar

      #region GesamtArtikelpreis_DurchlaufendNichtRabattierbar

      private decimal? _GesamtArtikelpreis_DurchlaufendNichtRabattierbar = null;

      public decimal GesamtArtikelpreis_DurchlaufendNichtRabattierbar
      {
        get
        {
          if (_GesamtArtikelpreis_DurchlaufendNichtRabattierbar == null)
            CalcArtikel();

          if (HasDurchlaufArtikel)
            return _GesamtArtikelpreis_DurchlaufendNichtRabattierbar.Value;
          else
            return decimal.Zero;

        }
      }
      #endregion GesamtArtikelpreis_DurchlaufendNichtRabattierbar

      #region GesamtArtikelpreis_DurchlaufendRabattierbar

      public decimal GesamtArtikelpreis_DurchlaufendRabattierbar
      {
        get
        {
          return GesamtArtikelpreis_Durchlaufend - GesamtArtikelpreis_DurchlaufendNichtRabattierbar;
        }
      }
      #endregion GesamtArtikelpreis_DurchlaufendRabattierbar

      /// <summary>
      /// Fills the article caches from Brutto or Netto by invoice mode. Without an ARTIKELTOTAL
      /// everything is zero. The invoice amounts are zeroed as well when surcharges or reduced
      /// totals are missing, so their getters do not recalculate from null groups.
      /// </summary>
      void CalcArtikel()
      {
        // lock(this) lets only one fill run at a time for this instance. The same thread can
        // re-enter it from nested getters.
        lock (this)
        {
          if (VGR_ArtikelTotal != null)
          {
            if (IsBrutto)
            {
              _GesamtArtikelpreis = VGR_ArtikelTotal.BruttoSum;
              // ARTIKELTOTAL.NichtRabattierbar is produced in the same run whenever ARTIKELTOTAL
              // is, even with no matching sources, so this group is present here.
              _GesamtArtikelpreis_NichtRabattierbar = VGR_ArtikelTotalNichtRabattierbar.BruttoSum;

              if (HasDurchlaufArtikel)
              {
                _GesamtArtikelpreis_Durchlaufend = VGR_DArtikelTotal.BruttoSum;
                // ARTIKELTOTAL.DurchlaufNichtRabattierbar likewise always accompanies
                // ARTIKELTOTAL. Only the DARTIKELTOTAL part needs the check above.
                _GesamtArtikelpreis_DurchlaufendNichtRabattierbar = VGR_ArtikelTotalDurchlaufNichtRabattierbar.BruttoSum;
              }

            }
            else
            {
              // Netto invoices take the Netto sums of the same groups. The Brutto branch above
              // uses the Brutto sums.
              _GesamtArtikelpreis = VGR_ArtikelTotal.NettoSum;
              _GesamtArtikelpreis_NichtRabattierbar = VGR_ArtikelTotalNichtRabattierbar.NettoSum;

              if (HasDurchlaufArtikel)
              {
                _GesamtArtikelpreis_Durchlaufend = VGR_DArtikelTotal.NettoSum;
                _GesamtArtikelpreis_DurchlaufendNichtRabattierbar = VGR_ArtikelTotalDurchlaufNichtRabattierbar.NettoSum;
              }
            }
          }
          else
          {
            _GesamtArtikelpreis =
            _GesamtArtikelpreis_Durchlaufend =
            _GesamtArtikelpreis_NichtRabattierbar =
            _GesamtArtikelpreis_DurchlaufendNichtRabattierbar =
            _SummeAbzugZuschlagProzent = 0;

            if (VGR_ZuAbAbsolut == null || VGR_ArtikelTotalRedPerc == null)
            {
              _SummeAbzugZuschlagBetrag =
              _RechnungsbetragNetto =
              _RechnungsbetragBrutto =
              _RechnungsbetragNetto_Durchlaufend =
              _RechnungsbetragBrutto_Durchlaufend =
              _RechnungsbetragNetto_DurchlaufendNichtSkontierbar =
              _RechnungsbetragBrutto_DurchlaufendNichtSkontierbar =
              _RechnungsbetragNetto_NichtSkontierbar =
              _RechnungsbetragBrutto_NichtSkontierbar =
              _GesamtMWSt =
              _GesamtMWSt_Durchlaufend =
              _GesamtMWSt_DurchlaufendNichtSkontierbar = 0;
            }
          }
        }
      }

      #endregion Artikel

      #region Abzug/Zuschlag

      private decimal? _SummeAbzugZuschlagProzent = null;

      public decimal SummeAbzugZuschlagProzent
      {
        get
        {
          if (_SummeAbzugZuschlagProzent == null)
            CalcSummeAbzugZuschlag();
          return _SummeAbzugZuschlagProzent.Value;
        }
      }

      private decimal? _SummeAbzugZuschlagBetrag = null;

      public decimal SummeAbzugZuschlagBetrag
      {
        get
        {
          if (_SummeAbzugZuschlagBetrag == null)
            CalcSummeAbzugZuschlag();
          return _SummeAbzugZuschlagBetrag.Value;
        }
      }

      void CalcSummeAbzugZuschlag()
      {
        // GesamtArtikelpreis and SummeAbzugZuschlagBetrag may run other fills inside this lock.
        // Monitor is re-entrant for the same thread, so this does not block.
        lock (this)
        {
          // Without surcharge groups the absolute part is 0. The percentage part below then holds
          // everything between the article total and the reduced total.
          if (VGR_ZuAbAbsolut == null)
          {
            _SummeAbzugZuschlagBetrag = 0;
          }
          else
          {
            _SummeAbzugZuschlagBetrag = IsBrutto ?
              VGR_ZuAbAbsolut.BruttoSum :
              VGR_ZuAbAbsolut.NettoSum;
          }

          // The percentage part is whatever is left after the article total and the absolute
          // surcharges are taken from the reduced total. Example: reduced 90, articles 100,
          // absolute -5 gives -5.
          if (IsNetto)
            _SummeAbzugZuschlagProzent = VGR_ArtikelTotalRedPerc.NettoSum - (GesamtArtikelpreis + SummeAbzugZuschlagBetrag);
          else
            _SummeAbzugZuschlagProzent = VGR_ArtikelTotalRedPerc.BruttoSum - (GesamtArtikelpreis + SummeAbzugZuschlagBetrag);


        }
      }
      #endregion Abzug/Zuschlag

      #region Rechnungsbetrag

      #region Ganzer Vorgang
      private decimal? _RechnungsbetragNetto = null;

      public decimal RechnungsbetragNetto
      {
        get
        {
          if (_RechnungsbetragNetto == null)
            CalcRechnungsbetrag();
          // ?? covers a missing ARTIKELPROZ group, for which GetNettoBruttoMWSt leaves the field
          // null.
          return _RechnungsbetragNetto ?? decimal.Zero;
        }
      }

      private decimal? _RechnungsbetragBrutto = null;

      public decimal RechnungsbetragBrutto
      {
        get
        {
          if (_RechnungsbetragBrutto == null)
            CalcRechnungsbetrag();
          return _RechnungsbetragBrutto ?? decimal.Zero;
        }
      }

      private decimal? _GesamtMWSt = null;

      public decimal GesamtMWSt
      {
        get
        {
          if (_GesamtMWSt == null)
            CalcRechnungsbetrag();
          return _GesamtMWSt ?? decimal.Zero;
        }
      }
      #endregion

      #region Durchlaufend

      private decimal? _RechnungsbetragNetto_Durchlaufend = null;

      public decimal RechnungsbetragNetto_Durchlaufend
      {
        get
        {
          if (_RechnungsbetragNetto_Durchlaufend == null)
            CalcRechnungsbetrag();

          if (HasDurchlaufArtikel)
            return _RechnungsbetragNetto_Durchlaufend.Value;
          else
            return decimal.Zero;
        }
      }

      private decimal? _RechnungsbetragBrutto_Durchlaufend = null;

      public decimal RechnungsbetragBrutto_Durchlaufend
      {
        get
        {
          if (_RechnungsbetragBrutto_Durchlaufend == null)
            CalcRechnungsbetrag();
          if (HasDurchlaufArtikel)
            return _RechnungsbetragBrutto_Durchlaufend.Value;
          else
            return decimal.Zero;
        }
      }

      private decimal? _GesamtMWSt_Durchlaufend = null;

      public decimal GesamtMWSt_Durchlaufend
      {
        get
        {
          if (_GesamtMWSt_Durchlaufend == null)
            CalcRechnungsbetrag();

          if (HasDurchlaufArtikel)
            return _GesamtMWSt_Durchlaufend.Value;
          else
            return decimal.Zero;
        }
      }

      #endregion Durchlaufend

      #region Nicht Skontierbar

      private decimal? _RechnungsbetragNetto_NichtSkontierbar = null;

      public decimal RechnungsbetragNetto_NichtSkontierbar
      {
        get
        {
          if (_RechnungsbetragNetto_NichtSkontierbar == null)
            CalcRechnungsbetrag();
          return _RechnungsbetragNetto_NichtSkontierbar.Value;
        }
      }
      #endregion Nicht Skontierbar

      #region Skontierbar
      public decimal RechnungsbetragNetto_Skontierbar
      {
        get
        {
          // Example: invoice Netto 200 with 50 not subject to discount gives 150.
          return RechnungsbetragNetto - RechnungsbetragNetto_NichtSkontierbar;
        }
      }
      #endregion Skontierbar

      #region Nicht Skontierbar

      private decimal? _RechnungsbetragBrutto_NichtSkontierbar = null;

      public decimal RechnungsbetragBrutto_NichtSkontierbar
      {
        get
        {
          if (_RechnungsbetragBrutto_NichtSkontierbar == null)
            CalcRechnungsbetrag();
          return _RechnungsbetragBrutto_NichtSkontierbar.Value;
        }
      }
      #endregion Nicht Skontierbar

      #region Skontierbar

      public decimal RechnungsbetragBrutto_Skontierbar
      {
        get
        {
          return RechnungsbetragBrutto - RechnungsbetragBrutto_NichtSkontierbar;
        }
      }
      #endregion Skontierbar

      #region Nicht Skontierbar

      private decimal? _GesamtMWSt_NichtSkontierbar = null;

      public decimal GesamtMWSt_NichtSkontierbar
      {
        get
        {
          if (_GesamtMWSt_NichtSkontierbar == null)
            CalcRechnungsbetrag();
          return _GesamtMWSt_NichtSkontierbar.Value;
        }
      }
      #endregion Nicht Skontierbar

      #region Skontierbar

      public decimal GesamtMWSt_Skontierbar
      {
        get
        {
          return GesamtMWSt - GesamtMWSt_NichtSkontierbar;
        }
      }
      #endregion Skontierbar

      #region Durchlaufend Nicht Skontierbar

      private decimal? _RechnungsbetragNetto_DurchlaufendNichtSkontierbar = null;

      public decimal RechnungsbetragNetto_DurchlaufendNichtSkontierbar
      {
        get
        {
          if (_RechnungsbetragNetto_DurchlaufendNichtSkontierbar == null)
            CalcRechnungsbetrag();

          if (HasDurchlaufArtikel)
            return _RechnungsbetragNetto_DurchlaufendNichtSkontierbar.Value;
          else
            return decimal.Zero;
        }
      }
      #endregion Durchlaufend Nicht Skontierbar

      #region Durchlaufend Skontierbar
      public decimal RechnungsbetragNetto_DurchlaufendSkontierbar
      {
        get
        {
          return RechnungsbetragNetto_Durchlaufend - RechnungsbetragNetto_DurchlaufendNichtSkontierbar;
        }
      }
      #endregion Durchlaufend Skontierbar

      #region Durchlaufend Nicht Skontierbar

      private decimal? _RechnungsbetragBrutto_DurchlaufendNichtSkontierbar = null;

      public decimal RechnungsbetragBrutto_DurchlaufendNichtSkontierbar
      {
        get
        {
          if (_RechnungsbetragBrutto_DurchlaufendNichtSkontierbar == null)
            CalcRechnungsbetrag();

          if (HasDurchlaufArtikel)
            return _RechnungsbetragBrutto_DurchlaufendNichtSkontierbar.Value;
          else
            return decimal.Zero;
        }
      }
      #endregion Durchlaufend Nicht Skontierbar

      #region Durchlaufend Skontierbar

      public decimal RechnungsbetragBrutto_DurchlaufendSkontierbar
      {
        get
        {
          return RechnungsbetragBrutto_Durchlaufend - RechnungsbetragBrutto_DurchlaufendNichtSkontierbar;
        }
      }
      #endregion Durchlaufend Skontierbar

      #region Durchlaufend Nicht Skontierbar

      private decimal? _GesamtMWSt_DurchlaufendNichtSkontierbar = null;

      public decimal GesamtMWSt_DurchlaufendNichtSkontierbar
      {
        get
        {
          if (_GesamtMWSt_DurchlaufendNichtSkontierbar == null)
            CalcRechnungsbetrag();

          if (HasDurchlaufArtikel)
            return _GesamtMWSt_DurchlaufendNichtSkontierbar.Value;
          else
            return decimal.Zero;
        }
      }
      #endregion Durchlaufend Nicht Skontierbar

      #region Durchlaufend Skontierbar
      public decimal GesamtMWSt_DurchlaufendSkontierbar
      {
        get
        {
          return GesamtMWSt_Durchlaufend - GesamtMWSt_DurchlaufendNichtSkontierbar;
        }
      }
      #endregion Durchlaufend Skontierbar

      /// <summary>
      /// Fills all invoice caches in one pass. A getter whose group exists therefore triggers at
      /// most one pass. The pass-through fields are filled only when DARTIKELTOTAL exists.
      /// </summary>
      void CalcRechnungsbetrag()
      {
        lock (this)
        {
          // ARTIKELPROZ, or ARTIKELTOTAL when there is no reduction, gives the whole invoice. The
          // NichtSkontierbar variant gives the part excluded from discount.
          GetNettoBruttoMWSt(VGR_ArtikelTotalRedPerc, out _RechnungsbetragNetto, out _RechnungsbetragBrutto, out _GesamtMWSt);
          GetNettoBruttoMWSt(VGR_ArtikelTotalRedPercNichtSkontierbar, out _RechnungsbetragNetto_NichtSkontierbar, out _RechnungsbetragBrutto_NichtSkontierbar, out _GesamtMWSt_NichtSkontierbar);

          if (HasDurchlaufArtikel)
          {
            GetNettoBruttoMWSt(VGR_DArtikelTotalRedPerc, out _RechnungsbetragNetto_Durchlaufend, out _RechnungsbetragBrutto_Durchlaufend, out _GesamtMWSt_Durchlaufend);
            GetNettoBruttoMWSt(VGR_ArtikelTotalRedPercDurchlaufNichtSkontierbar, out _RechnungsbetragNetto_DurchlaufendNichtSkontierbar, out _RechnungsbetragBrutto_DurchlaufendNichtSkontierbar, out _GesamtMWSt_DurchlaufendNichtSkontierbar);
          }
        }
      }
      #endregion Rechnungsbetrag

      #region Skonto

      /// <summary>
      /// ARTIKELSKONTO exists only when the manager had a nonzero Skonto, because the groups add
      /// that key only then.
      /// </summary>
      public bool HasSkonto { get { return VGR_ArtikelTotalSkonto != null; } }

      private decimal? _RechnungsbetragSkontoNetto = null;

      public decimal? RechnungsbetragSkontoNetto
      {
        get
        {
          if (HasSkonto && _RechnungsbetragSkontoNetto == null)
            CalcSkonto();
          // Stays null when there is no discount, so callers must handle null.
          return _RechnungsbetragSkontoNetto;
        }
      }

      private decimal? _RechnungsbetragSkontoBrutto = null;

      public decimal? RechnungsbetragSkontoBrutto
      {
        get
        {
          if (HasSkonto && _RechnungsbetragSkontoBrutto == null)
            CalcSkonto();
          return _RechnungsbetragSkontoBrutto;
        }
      }

      private decimal? _GesamtMWStSkonto = null;

      public decimal? GesamtMWStSkonto
      {
        get
        {
          if (HasSkonto && _GesamtMWStSkonto == null)
            CalcSkonto();
          return _GesamtMWStSkonto;
        }
      }

      private void CalcSkonto()
      {
        if (HasSkonto)
        {
          lock (this)
          {
            GetNettoBruttoMWSt(VGR_ArtikelTotalSkonto, out _RechnungsbetragSkontoNetto, out _RechnungsbetragSkontoBrutto, out _GesamtMWStSkonto);
          }
        }
      }
      #endregion Skonto

      #region Abschlag

      public bool HasAbschlag { get { return VGR_AbschlagTotal != null; } }

      /// <summary>
      /// Brutto of the ABSCHLAG total, that is the summed advance-payment reference rows, or null
      /// when there are none.
      /// </summary>
      public decimal? AbschlagBezahltBrutto { get { return !HasAbschlag ? null : (decimal?)VGR_AbschlagTotal.BruttoSum; } }

      #endregion Abschlag

      /// <summary>
      /// A null message becomes an empty string only when ARTIKELTOTAL is missing. Otherwise
      /// e.Error is returned as it is, null included. InterpreteResult treats both null and empty
      /// as success.
      /// </summary>
      public string Error
      {
        get
        {
          if (VGR_ArtikelTotal == null)
          {
            if (!string.IsNullOrEmpty(e.Error))
              return e.Error;
            else
              return "";
          }
          else
            return e.Error;
        }
      }

      /// <summary>
      /// The leading amount comes from the group, and the other one is rebuilt with the group's
      /// MWSt, so Netto + MWSt = Brutto always holds here. A missing group gives null for all
      /// three.
      /// </summary>
      void GetNettoBruttoMWSt(VorgangGroupResults VGR, out decimal? Netto, out decimal? Brutto, out decimal? MWSt)
      {
        if (VGR == null)
        {
          Netto = Brutto = MWSt = null;
          return;
        }

        MWSt = VGR.MWStSum;

        // Netto invoice example: Netto 100.00 and MWSt 19.00 give Brutto 119.00, whatever the
        // group's own Brutto is.
        if (IsNetto)
        {
          Netto = VGR.NettoSum;
          Brutto = Netto + MWSt;
        }
        else
        {
          Brutto = VGR.BruttoSum;
          Netto = Brutto - MWSt;
        }
      }

      /// <summary>
      /// All lookups use the event's indexer, which returns null for a missing key, so an absent
      /// total just leaves its field null.
      /// </summary>
      public CalculationResultInterpretation(bool IsBrutto, CalculationResultsAvailableEventArgs e)
      {
        this.IsBrutto = IsBrutto;
        this.e = e;

        this.VGR_ArtikelTotal = e[ArtikelTotal];
        this.VGR_DArtikelTotal = e["DARTIKELTOTAL"];
        this.VGR_ArtikelTotalNichtRabattierbar = e["ARTIKELTOTAL.NichtRabattierbar"];
        this.VGR_ArtikelTotalDurchlaufNichtRabattierbar = e["ARTIKELTOTAL.DurchlaufNichtRabattierbar"];

        this.VGR_ZuAbAbsolut = e[ZuAbTotal];

        this.VGR_ArtikelTotalRedPerc = e[ArtikelRedProz];
        this.VGR_DArtikelTotalRedPerc = e["DARTIKELPROZ"];
        this.VGR_ArtikelTotalRedPercNichtSkontierbar = e["ARTIKELPROZ.NichtSkontierbar"];
        this.VGR_ArtikelTotalRedPercDurchlaufNichtSkontierbar = e["ARTIKELPROZ.DurchlaufNichtSkontierbar"];

        this.VGR_AbschlagTotal = e[AbschlagTotal];

        this.VGR_ArtikelTotalSkonto = e[ArtikelSkonto];
        this.VGR_DArtikelTotalSkonto = e["DARTIKELSKONTO"];

        // Without percentage reduction there is no ARTIKELPROZ group. The plain article totals
        // then stand in for the invoice amounts.
        if (VGR_ArtikelTotalRedPerc == null)
        {
          VGR_ArtikelTotalRedPerc = VGR_ArtikelTotal;
          VGR_DArtikelTotalRedPerc = VGR_DArtikelTotal;
        }
      }
    }

    /// <summary>
    /// One summing step: the sources, the target that receives their sum, and a holder for the gap
    /// between the raw and the rounded sums.
    /// </summary>
    private class TargetAndSource
    {
      public TargetAndSource(VorgangGroupResults target, IEnumerable<VorgangGroupResults> source)
      {
        Target = target;
        Source = source;
        // The correction holder takes the target's key, so it belongs to the same rate.
        RequiredRoundingCorrection = new VorgangGroupResults(target.Properties);
      }
      public VorgangGroupResults Target { get; private set; }
      public IEnumerable<VorgangGroupResults> Source { get; private set; }
      public VorgangGroupResults RequiredRoundingCorrection { get; private set; }
    }

    /// <summary>
    /// A one-cent MWSt shift on a single source. It is prepared during summing and applied once all
    /// properties of its rate have been summed.
    /// </summary>
    private class RoundingCorrectionJob
    {
      public RoundingCorrectionJob(bool isNetto, VorgangGroupResults target, decimal correction)
      {
        this.isNetto = isNetto;
        this.target = target;
        this.correction = correction;
      }

      private readonly bool isNetto;
      private readonly VorgangGroupResults target;
      private readonly decimal correction;

      /// <summary>
      /// Moves the MWSt by the correction and keeps the invoice's leading amount fixed. Netto
      /// invoices rebuild Brutto, and brutto invoices rebuild Netto. Example on a netto invoice:
      /// Netto 10.00, MWSt 1.90, correction -0.01 gives MWSt 1.91 and Brutto 11.91.
      /// </summary>
      public void ApplyCorrection()
      {
        // The MWStSum read here is either derived or assigned by an earlier job. Assigning it
        // fixes the new value for later reads until Calculate runs again.
        var mwstSum = target.MWStSum - correction;
        target.MWStSum = mwstSum;
        if (isNetto)
          target.BruttoSum = target.NettoSum + mwstSum;
        else
          target.NettoSum = target.BruttoSum - mwstSum;

        // The flag stops a second correction of this result until its next Calculate resets it.
        target.RoundCorrectionApplied = true;
      }
    }

    /// <summary>
    /// Captures the last ResultsAvailable args of a manager while the object lives. Dispose
    /// unsubscribes. The static Calculate relies on the event firing synchronously inside
    /// CalculateResult.
    /// </summary>
    private sealed class GetCalcResults : IDisposable
    {
      public GetCalcResults(ArtikelCalculationManager ACM)
      {
        this.ACM = ACM;
        ACM.ResultsAvailable += ACM_ResultsAvailable;
      }

      void ACM_ResultsAvailable(object sender, CalculationResultsAvailableEventArgs e)
      {
        this.e = e;
      }

      ArtikelCalculationManager ACM;
      public CalculationResultsAvailableEventArgs e;

      public void Dispose()
      {
        ACM.ResultsAvailable -= ACM_ResultsAvailable;
        ACM = null;
      }
    }

    #endregion Classes

    #region Delegates

    /// <summary>
    /// Signature used to queue CalcGroup_PerformRefresh through BeginInvoke with the group and its
    /// ticket.
    /// </summary>
    private delegate void CalcGroup_PerformRefreshInvoker(object sender, object context);
    public delegate void CalculationResultsAvailableHandler(object sender, CalculationResultsAvailableEventArgs e);
    /// <summary>
    /// Extra per-document work in CalculatePage. It returns true when it changed the row, so the
    /// row gets a touch date.
    /// </summary>
    private delegate bool DoExtraWorkHandler(DataRow Row, bool IsBrutto, CalculationResultInterpretation r);
    private delegate void Invoker();

    #endregion Delegates

    #region Fields

    /// <summary>
    /// Set only by the static Calculate. It forces synchronous refreshes even when a live owner
    /// exists.
    /// </summary>
    private bool _invokeNotAllowed = false;
    public bool InvokeNotAllowed
    {
      // Without a form that has a window handle, results cannot be marshalled back, so callers
      // must run synchronously.
      get { return Owner == null || !Owner.IsHandleCreated || _invokeNotAllowed; }
      private set { _invokeNotAllowed = value; }
    }

    /// <summary>
    /// Raised at the end of each full CalculateResult on the thread that ran it.
    /// </summary>
    internal event CalculationResultsAvailableHandler ResultsAvailable;

    /// <summary>
    /// Passed to every VorgangGroupResults through CalcGroupRefreshImpl. CalculateResult also reads
    /// the sum rounding digits from it.
    /// </summary>
    private Settings Settings;
    private bool Disposing;
    private bool IsDisposed;
    private IContainer components = null;
    #endregion Fields

    #region public keys
    /// <summary>
    /// Public result names with which callers look up totals in the event args.
    /// </summary>
    public const string ArtikelTotal = "ARTIKELTOTAL";
    public const string ArtikelRedProz = "ARTIKELPROZ";
    public const string ArtikelSkonto = "ARTIKELSKONTO";
    public const string ZuAbTotal = "ZUSCHLABABSOLUT";
    #endregion public keys

    #region Result Keys
    const string GroupNamePrefix_Abschlag = "SD ";

    /// <summary>
    /// Each of these keys gets a complete block of entries in the print dictionary, whether a total
    /// exists or not, so consumers can rely on the keys.
    /// </summary>
    static string[] TotalsForPrint = new string[]
            {
                ArtikelTotal,
                ArtikelRedProz,
                ArtikelSkonto,
                ZuAbTotal,
                AbschlagTotal,

                "DARTIKELTOTAL",
                "DARTIKELPROZ",
                "DARTIKELSKONTO",

                "ARTIKELTOTAL.NichtRabattierbar",
                "ARTIKELTOTAL.DurchlaufNichtRabattierbar",

                "ARTIKELPROZ.NichtSkontierbar",
                "ARTIKELPROZ.DurchlaufNichtSkontierbar"
            };

    /// <summary>
    /// Calculator versions below this value use the old single-target summing in CalculateResult.
    /// </summary>
    public static int LatestVersion = 1;

    /// <summary>
    /// The flag checks mask out the type bits first, because type 3 would otherwise look like flag
    /// 1 + 2.
    /// </summary>
    static Func<CalcGroupProperties, bool> keinProz = a => (a.CalcType & CalculationType.OnlyFlags).HasFlag(CalculationType.KeinProzAbzug);
    static Func<CalcGroupProperties, bool> keinSkonto = a => (a.CalcType & CalculationType.OnlyFlags).HasFlag(CalculationType.KeinSkonto);
    /// <summary>
    /// Tests the group choice instead of the flag. GetGroups sets the flag from the same column
    /// value, so the two agree.
    /// </summary>
    static Func<CalcGroupProperties, bool> durchlauf = a => a.Gruppe == Grp.DurchlaufenderPosten;
    #endregion Result Keys

    #region Hilfsbibliotheken

    /// <summary>
    /// Also used by the summary sessions through ResultGroupsToHandle.
    /// </summary>
    const string AbschlagTotal = "ABSCHLAG";
    const string AbschlagRedProz = "ABSCHLAGPROZ";
    const string AbschlagSkonto = "ABSCHLAGSKONTO";

    private DataTable DetailTable;
    /// <summary>
    /// View whose RowFilter narrows every subtotal and group select. The static Calculate sets it
    /// to one document's rows.
    /// </summary>
    private System.Data.DataView Data;
    /// <summary>
    /// Row calculator created by type in Init. Its class decides netto or brutto mode for
    /// CalculateResult.
    /// </summary>
    private RowCalculatorBase Calculator;
    /// <summary>
    /// Form used for BeginInvoke. InvokeNotAllowed and IsInInvalidState both depend on it.
    /// </summary>
    private Form Owner;
    private bool ColumnsInitialized = false;
    private bool isInitialized = false;

    /// <summary>
    /// Set by table events, setting changes and group rebuilds, and cleared only after a full
    /// calculation. volatile makes a write from one thread visible to reads on another.
    /// </summary>
    volatile bool IsDirty = true;

    CalcGroupDictionary CalcGroups = new CalcGroupDictionary();
    /// <summary>
    /// For each calculation group, the ticket of its latest queued refresh. Older invokes compare
    /// against it and stop.
    /// </summary>
    Dictionary<object, object> PendingCalcgroupRefreshes = new Dictionary<object, object>();

    /// <summary>
    /// Both values are fractions, so 0.1 means 10 %.
    /// </summary>
    decimal _TotalReducingPercentage = decimal.Zero;
    decimal _Skonto = decimal.Zero;

    /// <summary>
    /// Sorting column. Its string values name subtotal rows and bound their ranges.
    /// </summary>
    DataColumn SortColumn = null;
    /// <summary>
    /// Cached subtotal list, null when stale. SubtotalNames rebuilds it and rewires every group's
    /// results.
    /// </summary>
    SubTotalInfo[] _SubtotalNames;

    /// <summary>
    /// Blocks ColumnChanged and GroupChanged handling while subtotal amounts are written into grid
    /// rows.
    /// </summary>
    bool IsInsidePublishSubTotals = false;

    /// <summary>
    /// One subtotal row, identified by its sort position. IsGrouped marks a group sum, and Previous
    /// points to the preceding group sum so that its range can start there.
    /// </summary>
    private sealed class SubTotalInfo : IComparable<SubTotalInfo>
    {
      public SubTotalInfo(string SortPosition)
      {
        this.SortPosition = SortPosition;
      }

      public bool IsGrouped { get; set; }
      public string SortPosition { get; private set; }
      public SubTotalInfo Previous { get; set; }

      public override bool Equals(object obj)
      {
        return obj is SubTotalInfo && string.Equals(SortPosition, ((SubTotalInfo)obj).SortPosition);
      }
      public override int GetHashCode()
      {
        return SortPosition.GetHashCode();
      }
      /// <summary>
      /// Ordinal comparison, matching the order Array.BinarySearch expects in
      /// DetailTable_ColumnChanged.
      /// </summary>
      public int CompareTo(SubTotalInfo other)
      {
        if (other == null)
          return 1;
        else
          return string.CompareOrdinal(SortPosition, other.SortPosition);
      }
    }

    #region CalculationString
    string _ConstantRowFilter = null;
    string _ZuAbRowFilter = null;
    string _RefRowFilter = null;

    /// <summary>
    /// Cached after the first read. It uses column names resolved by ColumnInit, so it is read only
    /// after ColumnInit has run.
    /// </summary>
    public string ConstantRowFilter
    {
      get
      {
        if (_ConstantRowFilter == null)
          _ConstantRowFilter = new StringBuilder()
                                .Append("[")
                                .Append(Visible.ColumnName)
                                .Append("] AND [")
                                .Append(DetailTyp.ColumnName)
                                .AppendFormat("] IN({0},{1},{2})", (int)CST.ID.BArtikel,
                                                                   (int)CST.ID.BVorgabe,
                                                                   (int)CST.ID.BAbschlagszahlung).ToString();

        return _ConstantRowFilter;
      }
    }
    /// <summary>
    /// Absolute and percentage surcharges and discounts all fall under this filter.
    /// </summary>
    public string ZuAbRowFilter
    {
      get
      {
        if (_ZuAbRowFilter == null)
          _ZuAbRowFilter = new StringBuilder()
                            .Append("[")
                            .Append(Visible.ColumnName)
                            .Append("] AND [")
                            .Append(DetailTyp.ColumnName)
                            .AppendFormat("] IN({0},{1},{2},{3})", (int)CST.ID.BAbsoluterRabatt,
                                                                   (int)CST.ID.BAbsoluterZuschlag,
                                                                   (int)CST.ID.BProzentualerRabatt,
                                                                   (int)CST.ID.BProzentualerZuschlag).ToString();

        return _ZuAbRowFilter;
      }
    }
    /// <summary>
    /// Only advance-payment rows. Reference groups sum them.
    /// </summary>
    public string RefRowFilter
    {
      get
      {
        if (_RefRowFilter == null)
          _RefRowFilter = new StringBuilder()
                                .Append("[")
                                .Append(Visible.ColumnName)
                                .Append("] AND [")
                                .Append(DetailTyp.ColumnName)
                                .AppendFormat("]={0}", (int)CST.ID.BAbschlagszahlung).ToString();

        return _RefRowFilter;
      }
    }

    const string cNoResultsMessage = "";

    /// <summary>
    /// Filter fragments built in ColumnInit and combined by GetGroupFilter for each group key.
    /// </summary>
    string GFilter_CGroup;
    string GFilter_MWSt;
    string GFilter_Constant;
    string GFilter_AllowProzAndSkonto;
    string GFilter_NoProz;
    string GFilter_NoSkonto;
    string GFilter_Durchlaufend;

    /// <summary>
    /// Builds the row filter for one calculation group: three inclusion or exclusion clauses for
    /// the rule and pass-through flags, then the row types that fit the calculation type, then
    /// group and rate. Each row therefore falls into exactly one flag combination.
    /// </summary>
    string GetGroupFilter(CalcGroupProperties GroupProperty)
    {
      CalcGroupProperties P = GroupProperty;

      StringBuilder sb = new StringBuilder();

      // Only the flag bits steer the three clauses. The type bits are handled by the switch below.
      var calct = P.CalcType & CalculationType.OnlyFlags;

      bool IsSomethingBefore = false;
      if (calct.HasFlag(CalculationType.KeinProzAbzug))
      {
        sb.Append(GFilter_NoProz);
        IsSomethingBefore = true;
      }
      else
      {
        sb.Append("NOT (" + GFilter_NoProz + ")");
        IsSomethingBefore = true;
      }
      if (calct.HasFlag(CalculationType.KeinSkonto))
      {
        if (IsSomethingBefore)
          sb.Append(" AND ");
        sb.Append(GFilter_NoSkonto);
        IsSomethingBefore = true;
      }
      else
      {
        if (IsSomethingBefore)
          sb.Append(" AND ");
        sb.Append("NOT (" + GFilter_NoSkonto + ")");
        IsSomethingBefore = true;
      }
      if (calct.HasFlag(CalculationType.DurchlaufenderPosten))
      {
        if (IsSomethingBefore)
          sb.Append(" AND ");
        sb.Append(GFilter_Durchlaufend);
        IsSomethingBefore = true;
      }
      else
      {
        if (IsSomethingBefore)
          sb.Append(" AND ");
        sb.Append("NOT (" + GFilter_Durchlaufend + ")");
        IsSomethingBefore = true;
      }
      // The flag clauses are always written because each has an else branch, so this wrapper is
      // always applied.
      if (IsSomethingBefore)
      {
        sb.Insert(0, "(");
        sb.Append(") AND ");
      }

      // The type bits select the row types: reference groups take advance-payment rows only,
      // surcharge groups surcharge rows only, and all other groups the constant item rows.
      switch (P.CalcType & CalculationType.ZuschlagAbzugVorRB)
      {
        case CalculationType.ReferenzAufAbschlagszahlung:
          return sb.Append(RefRowFilter)
                    .Append(" AND ")
                    .Append(GFilter_CGroup)
                    .Append((int)P.Gruppe)
                    .Append(GFilter_MWSt)
                    .Append(P.MWSt.ToString(CultureInfo.InvariantCulture))
                    .ToString();
        case CalculationType.ZuschlagAbzugVorRB:
          return sb.Append(ZuAbRowFilter)
                    .Append(" AND ")
                    .Append(GFilter_CGroup)
                    .Append((int)P.Gruppe)
                    .Append(GFilter_MWSt)
                    .Append(P.MWSt.ToString(CultureInfo.InvariantCulture))
                    .ToString();
        // GFilter_Constant already ends in " AND ", so no separator is appended here, unlike the
        // two cases above.
        default:
          return sb.Append(GFilter_Constant)
                    .Append(GFilter_CGroup)
                    .Append((int)P.Gruppe)
                    .Append(GFilter_MWSt)
                    .Append(P.MWSt.ToString(CultureInfo.InvariantCulture))
                    .ToString();
      }
    }
    /// <summary>
    /// Builds one distinct filter per group value and rate found among the constant rows. Its local
    /// GFilter_ variables shadow the fields of the same names.
    /// </summary>
    List<string> GetGroupFilters()
    {
      StringBuilder sb = new StringBuilder();

      string constantRowFilter = ConstantRowFilter;
      var constantSource = DetailTable.Select(constantRowFilter);

      sb.Length = 0;
      string GFilter_CGroup = sb.Append('[')
                                .Append(CalculationGroup.ColumnName)
                                .Append("]=")

                                .ToString();
      sb.Length = 0;
      string GFilter_MWSt = sb.Append(" AND [")
                                .Append(MWSt.ColumnName)
                                .Append("]=")
                                .ToString();

      List<string> result = new List<string>();

      foreach (DataRow row in constantSource)
      {
        var val_MWSt = row[MWSt];

        if (val_MWSt != null && !(val_MWSt is DBNull))
        {
          // The rate column may hold decimal or double, and a double is converted to decimal.
          decimal CurrentMWSt = val_MWSt is decimal ?
            (decimal)val_MWSt :
            (decimal)((double)val_MWSt);

          sb.Length = 0;
          var dataGroupFilter = sb.Append(GFilter_CGroup)
                                    .Append(row[CalculationGroup])
                                    .Append(GFilter_MWSt)
                                    .Append(CurrentMWSt.ToString(CultureInfo.InvariantCulture))
                                    .Append(" AND ")
                                    .Append(constantRowFilter)
                                    .ToString();

          // Contains keeps each filter once. The order follows the first row that produced it.
          if (!result.Contains(dataGroupFilter))
            result.Add(dataGroupFilter);
        }
      }

      return result;
    }
    #endregion CalculationString

    #region ColumnameFindings
    private DataColumn DetailTyp;
    private DataColumn CalculationGroup;
    private DataColumn CalculationRule;
    private DataColumn Visible;

    public DataColumn BruttoResult;
    public DataColumn NettoResult;
    public DataColumn PriceForOne;
    public DataColumn PriceForOneNetto;
    public DataColumn PriceForOneBrutto;
    public DataColumn Amount;
    public DataColumn MWSt;
    public DataColumn ReducingPercentage;

    /// <summary>
    /// Resolves the detail columns by caption through the mapping dictionary. Price columns are
    /// optional. The Brutto and Netto result columns are added when missing, and the filter
    /// fragments are built last because they need the resolved names.
    /// </summary>
    private void ColumnInit()
    {
      var Columns = IxvoTia.OfficeKit.Shared.DataColumnParser.GetMappingDictionary(DetailTable, true);

      this.Amount = Columns["Anzahl"];
      // Init passes Preis, or Netto Preis when Preis is absent, to the calculator.
      Columns.TryGetValue("Preis", out this.PriceForOne);
      Columns.TryGetValue("Netto Preis", out this.PriceForOneNetto);
      Columns.TryGetValue("Brutto Preis", out this.PriceForOneBrutto);
      this.MWSt = Columns["MWSt"];
      this.ReducingPercentage = Columns["Abzug"];
      this.DetailTyp = Columns["Typ"];
      this.CalculationGroup = Columns["Gruppe"];
      this.CalculationRule = Columns["Berechnungsvorschrift"];
      this.Visible = Columns["Sichtbar"];
      this.SortColumn = Columns["Sorting"];

      bool ColumnsChanged = false;

      const string NettoCaption = "Netto";
      const string BruttoCaption = "Brutto";

      // A missing result column is created as a decimal column with the grid flags set on the
      // parse result.
      if (!Columns.TryGetValue(BruttoCaption, out this.BruttoResult))
      {
        DataColumnParser.DataColumnParseResult parse_result = new DataColumnParser.DataColumnParseResult("Brutto");
        parse_result.HasPrefix = true;
        parse_result.IsGridVisible = true;
        parse_result.IsGridEditable = true;
        parse_result.IsReadOnly = true;
        parse_result.GridColumnType = DataColumnParser.ColumnTypes.Decimal;
        this.BruttoResult = DetailTable.Columns.Add(parse_result.DataColumn, typeof(decimal));
        ColumnsChanged = true;
      }
      if (!Columns.TryGetValue(NettoCaption, out this.NettoResult))
      {
        DataColumnParser.DataColumnParseResult parse_result = new DataColumnParser.DataColumnParseResult("Netto");
        parse_result.HasPrefix = true;
        parse_result.IsGridVisible = true;
        parse_result.IsGridEditable = true;
        parse_result.IsReadOnly = true;
        parse_result.GridColumnType = DataColumnParser.ColumnTypes.Decimal;
        this.NettoResult = DetailTable.Columns.Add(parse_result.DataColumn, typeof(decimal));
        ColumnsChanged = true;
      }

      // Listeners learn of added columns before the mapping is read again.
      if (ColumnsChanged)
      {
        if (ColumnsAddedNotify != null)
        {
          ColumnsAddedNotify(this, EventArgs.Empty);
        }
        Columns = DataColumnParser.GetMappingDictionary(DetailTable, true);
      }

      var Help = new StringBuilder();

      GFilter_CGroup = Help.Append('[')
                                        .Append(CalculationGroup.ColumnName)
                                        .Append("]=")

                                        .ToString();
      Help.Length = 0;
      GFilter_MWSt = Help.Append(" AND [")
                         .Append(MWSt.ColumnName)
                         .Append("]=")
                         .ToString();
      Help.Length = 0;
      GFilter_Constant = Help.Append(ConstantRowFilter)
                             .Append(" AND ")
                             .ToString();

      Help.Length = 0;
      // The rules KeinMWStAbzug and KeinMWSt mark rows excluded from the percentage reduction.
      // KeinSkonto and KeinMWSt below mark rows without discount. This matches the flags set in
      // GetCalculationFlags.
      GFilter_NoProz = Help.Append('[')
                             .Append(CalculationRule.ColumnName)
                             .Append("] IN(")
                             .Append((int)TBerechnungsVorschrift_FixedChoice.ID.KeinMWStAbzug)
                             .Append(",")
                             .Append((int)TBerechnungsVorschrift_FixedChoice.ID.KeinMWSt)
                             .Append(")")
                             .ToString();
      Help.Length = 0;
      GFilter_NoSkonto = Help.Append('[')
                             .Append(CalculationRule.ColumnName)
                             .Append("] IN(")
                             .Append((int)TBerechnungsVorschrift_FixedChoice.ID.KeinSkonto)
                             .Append(",")
                             .Append((int)TBerechnungsVorschrift_FixedChoice.ID.KeinMWSt)
                             .Append(")")
                             .ToString();
      Help.Length = 0;
      // Pass-through rows are identified by the group column, the same test the durchlauf filter
      // applies.
      GFilter_Durchlaufend = Help.Append('[')
                             .Append(CalculationGroup.ColumnName)
                             .Append("]=")
                             .Append((int)TBerechnungsGruppe_FixedChoice.ID.DurchlaufenderPosten)
                             .ToString();

      // CalculateResult does nothing until this is true.
      ColumnsInitialized = true;
    }
    #endregion ColumnameFindings

    #region Events
    public event EventHandler ColumnsAddedNotify;
    void DetailTable_RowChanging(object sender, DataRowChangeEventArgs e)
    {
      if (e.Action == DataRowAction.Commit)
        Debugger.Break();
    }
    /// <summary>
    /// Only additions are handled. Edits to existing rows arrive through ColumnChanged.
    /// </summary>
    void DetailTable_RowChanged(object sender, DataRowChangeEventArgs e)
    {
      switch (e.Action)
      {
        case DataRowAction.Add:
          {
            // A new subtotal or group-sum row changes the subtotal list, so the cache is dropped
            // and a calculation queued before the groups are checked.
            var o = e.Row[DetailTyp];
            if (o is int)
            {
              switch ((CST.ID)(int)o)
              {
                case CST.ID.BZwischensumme:
                case CST.ID.BGruppensumme:
                  _SubtotalNames = null;
                  InvokeCalculateResult(Owner);
                  break;
              }
            }
            RefreshGroupsMakesWithDirtyCheck();
            break;
          }
      }
    }

    /// <summary>
    /// Runs while the row's values can still be read. Deleting a subtotal-type row drops the cache,
    /// and so does deleting a row placed at or before any cached subtotal position, compared
    /// case-insensitively.
    /// </summary>
    void DetailTable_RowDeleting(object sender, DataRowChangeEventArgs e)
    {
      if (e == null || e.Row == null || e.Row.Table == null ||
          (e.Row.Table.DataSet is FastSerializableDataSet &&
            ((FastSerializableDataSet)e.Row.Table.DataSet).IsDisposed))
        return;

      var objDT = e.Row[DetailTyp];
      // The group list is rebuilt after the deletion, in DetailTable_RowDeleted, not here.
      if (objDT is int && CST.ResultsInCalculation.Any(t => (int)objDT == (int)t))
      {
        _SubtotalNames = null;
        return;
      }

      if (_SubtotalNames != null &&
          _SubtotalNames.Any(st => string.Compare(st.SortPosition, e.Row.GetValue<string>(SortColumn), true) >= 0))
      {
        _SubtotalNames = null;
      }
    }
    /// <summary>
    /// By now the row is gone, so GetGroups no longer sees it and obsolete groups can be dropped.
    /// </summary>
    void DetailTable_RowDeleted(object sender, DataRowChangeEventArgs e)
    {
      if (!IsDisposed && !Disposing)
      {
        IsDirty |= RefreshCalculationGroupList();
        InvokeCalculateResult(Owner);
      }
    }
    /// <summary>
    /// Decides per changed column whether the subtotal cache, the group list or both are stale.
    /// </summary>
    void DetailTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
    {
      if (IsInsidePublishSubTotals)
        return;

      var rowState = e.Row.RowState;
      if (rowState == DataRowState.Detached
          || rowState == DataRowState.Deleted)
        return;


      // Changes that arrive during table initialization are handled after Initialized fires. The
      // handler detaches itself and reattaches once the table is ready.
      if (!e.Row.Table.IsInitialized)
      {
        EventHandler Reregister = null;
        // The lambda removes itself through the variable, which is why the variable is declared as
        // null first.
        Reregister = (s, args) =>
        {
          e.Row.Table.Initialized -= Reregister;
          e.Row.Table.ColumnChanged += DetailTable_ColumnChanged;
        };
        e.Row.Table.ColumnChanged -= DetailTable_ColumnChanged;
        e.Row.Table.Initialized += Reregister;

        return;
      }

      // A type change can turn a row into a subtotal, or into a calculation source, or out of
      // either, so both caches are checked.
      if (e.Column.Equals(DetailTyp))
      {
        // The row edit is ended first, so the new type is read as the current value.
        if (e.Row.HasVersion(DataRowVersion.Proposed))
          e.Row.EndEdit();

        var objType = e.Row[DetailTyp];
        if (objType is int && CST.ResultsInCalculation.Any(t => (int)objType == (int)t))
        {
          _SubtotalNames = null;
        }
        else
        {
          #region Subtotal-Namen ermitteln
          if (_SubtotalNames != null)
          {
            var objSort = e.Row[SortColumn];
            // BinarySearch relies on the array being sorted. GetSubtotals sorts by SortColumn, and
            // SubTotalInfo compares ordinally.
            if (objSort is string && Array.BinarySearch(_SubtotalNames, new SubTotalInfo((string)objSort)) > -1)
              _SubtotalNames = null;
          }
          #endregion Subtotal-Namen ermitteln

          if (objType is int)
          {
            int T = (int)objType;
            // Only types listed in CST.SourcesForCalculation can change which groups exist.
            if (CST.SourcesForCalculation.Any(t => T == (int)t))
              RefreshGroupsMakesWithDirtyCheck();
          }
        }
      }
      else if (e.Column.Equals(SortColumn))
      {
        // A moved subtotal row changes the ranges of the cached list. Moving an ordinary row
        // leaves the list as it is.
        if (_SubtotalNames != null)
        {
          var objType = e.Row[DetailTyp];
          if (objType is int && CST.ResultsInCalculation.Any(t => (int)objType == (int)t))
          {
            _SubtotalNames = null;
          }
        }
      }
      else if (e.Column.Equals(MWSt) ||
        e.Column.Equals(CalculationGroup) ||
        e.Column.Equals(CalculationRule))
      {
        // Rate, group and rule make up the group key, so a change may need a new group or leave
        // one empty.
        RefreshGroupsMakesWithDirtyCheck();
      }
      else if (CalcGroups == null || CalcGroups.Count == 0)
      {
        // With no groups yet, any edit may be the one that makes the first group.
        RefreshGroupsMakesWithDirtyCheck();
      }

      // Any path that dropped the subtotal cache rebuilds the groups and queues a new calculation.
      if (_SubtotalNames == null)
      {
        RefreshGroupsMakesWithDirtyCheck();
        InvokeCalculateResult(Owner);
      }
    }
    /// <summary>
    /// |= keeps an earlier dirty state, so a rebuild without changes does not clear it.
    /// </summary>
    private void RefreshGroupsMakesWithDirtyCheck()
    {
      IsDirty |= RefreshCalculationGroupList();
    }
    #endregion Events

    #region Interfaces
    /// <summary>
    /// True from Init until a full calculation has finished.
    /// </summary>
    public bool NeedsCalculation { get { return IsDirty; } }

    internal bool IsReducedByPercent { get { return TotalReducingPercentage != decimal.Zero; } }

    public decimal TotalReducingPercentage
    {
      get { return _TotalReducingPercentage; }
      // Rebuilds every group's result set with the new factor. Reading SubtotalNames may rebuild
      // the subtotal list first.
      set
      {
        if (_TotalReducingPercentage != value)
        {
          _TotalReducingPercentage = value;
          SetGroupResultDictionaryOnGroups(SubtotalNames);
        }
      }
    }
    /// <summary>
    /// Any nonzero discount adds the skonto results to the groups.
    /// </summary>
    public bool HasSkonto { get { return Skonto != decimal.Zero; } }
    public decimal Skonto
    {
      get { return _Skonto; }
      set
      {
        if (_Skonto != value)
        {
          _Skonto = value;
          SetGroupResultDictionaryOnGroups(SubtotalNames);
        }
      }
    }
    #endregion Interfaces

    #region Helpers
    SubTotalInfo[] GetSubtotals()
    {
      var sb = new StringBuilder();
      var subselect = sb.Append("[")
        .Append(Visible.ColumnName)
        .Append("] AND [")
        .Append(DetailTyp.ColumnName)
        .Append("] IN(")
        .Append(string.Join(",", CST.ResultsInCalculation.Select(t => (int)t)))
        .Append(")").ToString();
      // The view's row filter is applied too, so only rows visible in the view count as subtotals.
      if (!string.IsNullOrEmpty(Data.RowFilter))
        subselect = string.Format("({0}) AND ({1})", Data.RowFilter, subselect);

      // Rows sorted by position let each group sum take the previous group sum as the start of its
      // range. Equal neighbouring positions are added only once.
      var rows = DetailTable.Select(subselect, SortColumn.ColumnName);
      var result = new List<SubTotalInfo>(rows.Length);

      SubTotalInfo last_st_written = null;

      foreach (var row in rows)
      {
        var CS = row[SortColumn] as string;
        // The select above guarantees that DetailTyp holds one of the ResultsInCalculation types.
        var bool_isGrouped = (CST.ID)row[DetailTyp] == CST.ID.BGruppensumme;

        // Example: position 010 is a subtotal, and 020 and 030 are group sums. This gives Previous
        // null, null and 020, so 020 sums like a plain subtotal and 030 covers the range from 020
        // to 030.
        var next_st = new SubTotalInfo(CS) { IsGrouped = bool_isGrouped, Previous = bool_isGrouped ? last_st_written : null };

        if (bool_isGrouped)
          last_st_written = next_st;

        if (!string.IsNullOrEmpty(CS))
          if (result.Count == 0 || !result[result.Count - 1].Equals(next_st))
            result.Add(next_st);
      }

      return result.ToArray();
    }

    /// <summary>
    /// A rebuild rewires every group at once and marks the manager dirty, so any read can trigger
    /// one.
    /// </summary>
    SubTotalInfo[] SubtotalNames
    {
      get
      {
        if (_SubtotalNames == null)
        {
          _SubtotalNames = GetSubtotals();
          SetGroupResultDictionaryOnGroups(_SubtotalNames);
        }

        return _SubtotalNames;
      }
    }

    void SetGroupResultDictionaryOnGroups(SubTotalInfo[] Subtotals)
    {
      // Each group gets fresh result objects, and IsDirty is set afterwards.
      foreach (var pair in CalcGroups)
        SetGroupResultDictionaryOnGroups(pair.Value, Subtotals, pair.Key);

      IsDirty = true;
    }
    void SetGroupResultDictionaryOnGroups(CalculationGroup Group, SubTotalInfo[] Subtotals, CalcGroupProperties Props)
    {
      // HookUpCalcGroup sets the Tag, so the cast holds for every group in CalcGroups. Clear drops
      // the old result objects, and the new ones start at zero.
      var GroupResults = (GroupResultsDictionary)Group.Tag;
      GroupResults.Clear();

      var flag = Props.CalcType & CalculationType.OnlyFlags;

      // Combined factor: a 10 % reduction and 2 % discount give 1 - 0.9 * 0.98 = 0.118. Flags
      // KeinProzAbzug or KeinSkonto drop their part.
      var calcTotalReducingPercentage = flag.HasFlag(CalculationType.KeinProzAbzug) ? decimal.Zero : TotalReducingPercentage;
      var calcSkonto = decimal.One - ((decimal.One - calcTotalReducingPercentage)
        * (decimal.One - (flag.HasFlag(CalculationType.KeinSkonto) ?
        decimal.Zero : Skonto)));

      switch (Props.CalcType & CalculationType.ZuschlagAbzugVorRB)
      {
        #region Allgemeine Zuordnung
        // Current items feed the plain total, the reduced total, the discount total when there is
        // one, and one result per subtotal position.
        case CalculationType.AktuellerPosten:
          {
            GroupResults.Add(ArtikelTotal,
                  new VorgangGroupResults(BruttoResult, NettoResult, null, Props));

            // calcTotalReducingPercentage is 0 for KeinProzAbzug groups, so those rows enter
            // ARTIKELPROZ unreduced.
            GroupResults.Add(ArtikelRedProz,
                  new VorgangGroupResults(BruttoResult, NettoResult, null, calcTotalReducingPercentage, Props));

            // ARTIKELSKONTO uses the combined factor, so with 10 % and 2 % a row loses 11.8 %.
            if (HasSkonto)
              GroupResults.Add(ArtikelSkonto,
                    new VorgangGroupResults(BruttoResult, NettoResult, null, calcSkonto, Props));

            foreach (var st in Subtotals)
              GroupResults.Add(
                GetSubtotalKey(st.SortPosition),
                (st.IsGrouped && st.Previous != null) ?
                  new VorgangGroupResults(BruttoResult, NettoResult, null, SortColumn, st.Previous.SortPosition, st.SortPosition, Props) :
                  new VorgangGroupResults(BruttoResult, NettoResult, null, SortColumn, st.SortPosition, Props)
                );

            break;
          }
        #endregion Allgemeine Zuordnung

        #region Zu/Abschlag für VA
        case CalculationType.ZuschlagAbzugVorRB:
          {
            // Surcharge groups feed ZUSCHLABABSOLUT and ARTIKELPROZ. They have no subtotal
            // results.
            GroupResults.Add(ZuAbTotal,
                  new VorgangGroupResults(BruttoResult, NettoResult, null, Props));

            // The surcharge rows are added unreduced into ARTIKELPROZ, because the reduction is
            // already included in them.
            GroupResults.Add(ArtikelRedProz,
                  new VorgangGroupResults(BruttoResult, NettoResult, null, Props));

            if (HasSkonto)
              GroupResults.Add(ArtikelSkonto,
                    new VorgangGroupResults(BruttoResult, NettoResult, null, (flag.HasFlag(CalculationType.KeinSkonto)) ? decimal.Zero : Skonto, Props));

            break;
          }
        #endregion Zu/Abschlag für VA

        #region Abschlag-Summe
        case CalculationType.ReferenzAufAbschlagszahlung:
          {
            // AbschlagRedProz and AbschlagSkonto are not in TotalsForPrint, so they reach only the
            // event's dictionaries.
            GroupResults.Add(AbschlagTotal,
                  new VorgangGroupResults(BruttoResult, NettoResult, null, Props));

            // The percentage variant exists only when a reduction is set.
            if (IsReducedByPercent)
              GroupResults.Add(AbschlagRedProz,
                    new VorgangGroupResults(BruttoResult, NettoResult, null, calcTotalReducingPercentage, Props));

            if (HasSkonto)
              GroupResults.Add(AbschlagSkonto,
                    new VorgangGroupResults(BruttoResult, NettoResult, null, calcSkonto, Props));

            // These keys carry the "SD " prefix inside the parentheses, so they never match the
            // SUBTOTAL(pos) keys that PublishSubTotals looks up. The grid's subtotal rows
            // therefore show current items only.
            foreach (var st in Subtotals)
              GroupResults.Add(
                GetSubtotalKey(GroupNamePrefix_Abschlag + st.SortPosition),
                (st.IsGrouped && st.Previous != null) ?
                  new VorgangGroupResults(BruttoResult, NettoResult, null, SortColumn, st.Previous.SortPosition, st.SortPosition, Props) :
                  new VorgangGroupResults(BruttoResult, NettoResult, null, SortColumn, st.SortPosition, Props)
                );

            break;
          }
          #endregion Abschlag-Summe
      }

      // Pass-through groups add D-prefixed totals on top of their type's keys, whatever that type
      // is.
      if (flag.HasFlag(CalculationType.DurchlaufenderPosten))
      {
        GroupResults.Add("DARTIKELTOTAL",
              new VorgangGroupResults(BruttoResult, NettoResult, null, Props));

        GroupResults.Add("DARTIKELPROZ",
              new VorgangGroupResults(BruttoResult, NettoResult, null, calcTotalReducingPercentage, Props));

        if (HasSkonto)
          GroupResults.Add("DARTIKELSKONTO",
                new VorgangGroupResults(BruttoResult, NettoResult, null, calcSkonto, Props));
      }

      // Tells CalculateResult to refresh this group before its results are read.
      Group.NeedsNewSumCalculations = true;
    }

    /// <summary>
    /// Writes each subtotal row's Brutto and Netto from the matching SUBTOTAL(pos) total, or DBNull
    /// when there is none. IsInsidePublishSubTotals stops the edits from starting new calculations.
    /// </summary>
    void PublishSubTotals(TotalSumsDictionary TotalSums)
    {
      IsInsidePublishSubTotals = true;
      try
      {
        // BeginLoadData suspends notifications, index upkeep and constraint checks until
        // EndLoadData.
        DetailTable.BeginLoadData();
        try
        {
          var SubtotalSelect = GetSubtotalQuery();
          // With no subtotals there is nothing to write. The finally blocks still end load mode
          // and clear the flag.
          if (SubtotalSelect == null || SubtotalNames == null || SubtotalNames.Length == 0)
            return;

          var subtotal_rows = DetailTable.Select(SubtotalSelect);

          foreach (var row in subtotal_rows)
          {
            var og_state = row.RowState;
            try
            {
              // The query selects only rows whose position is in the list, so the cast reads a
              // non-null string.
              string SortPosition = (string)row[SortColumn];

              VorgangGroupResults results;
              // A total for a position exists only when some group carries that subtotal key.
              if (TotalSums.TryGetValue(GetSubtotalKey(SortPosition), out results))
              {
                row[BruttoResult] = results.BruttoSum;
                row[NettoResult] = results.NettoSum;
              }
              else
              {
                row[BruttoResult] = DBNull.Value;
                row[NettoResult] = DBNull.Value;
              }
            }
            finally
            {
              // Rows that were unchanged before get their changes accepted, so the computed
              // subtotal values are not saved as edits.
              if (og_state != row.RowState && og_state == DataRowState.Unchanged)
                row.AcceptChanges();
            }
          }
        }
        finally
        {
          DetailTable.EndLoadData();
        }
      }
      finally
      {
        IsInsidePublishSubTotals = false;
      }
    }

    /// <summary>
    /// Example: position 0100 gives SUBTOTAL(0100).
    /// </summary>
    string GetSubtotalKey(string Sort)
    {
      return string.Format("SUBTOTAL({0})", Sort);
    }

    /// <summary>
    /// Returns null when there are no subtotals. PublishSubTotals checks for that.
    /// </summary>
    string GetSubtotalQuery()
    {
      var sb = string.IsNullOrEmpty(Data.RowFilter) ?
        new StringBuilder() :
        new StringBuilder("(" + Data.RowFilter + ")");

      var subtotaltexts = SubtotalNames;
      if (subtotaltexts.Length == 0)
        return null;

      if (sb.Length > 0)
        sb.Append(" AND ");

      // Sort positions go into the filter unescaped. A quote inside a position would break the
      // expression.
      sb.Append("([").Append(SortColumn.ColumnName).Append("] IN('").Append(subtotaltexts[0].SortPosition).Append('\'');

      for (int i = 1; i < subtotaltexts.Length; i++)
        sb.Append(",'").Append(subtotaltexts[i].SortPosition).Append('\'');

      return sb.Append("))").ToString();
    }

    /// <summary>
    /// Scans the visible rows once and derives the set of group keys the data needs. The three
    /// filters share one prefix, and the StringBuilder is trimmed back to reuse it.
    /// </summary>
    CalcGroupPropDic GetGroups()
    {
      StringBuilder sb = string.IsNullOrEmpty(Data.RowFilter) ?
                                new StringBuilder() :
                                new StringBuilder(Data.RowFilter).Append(" AND ");
      sb.Append("[")
        .Append(Visible.ColumnName)
        .Append("] AND [")
        .Append(DetailTyp.ColumnName)
        .Append("] IN(");
      int startIndex = sb.Length;
      sb.Append((int)CST.ID.BArtikel).Append(',')
        .Append((int)CST.ID.BVorgabe).Append(',')
        .Append((int)CST.ID.BAbsoluterRabatt).Append(',')
        .Append((int)CST.ID.BAbsoluterZuschlag).Append(',')
        .Append((int)CST.ID.BProzentualerRabatt).Append(',')
        .Append((int)CST.ID.BProzentualerZuschlag);
      // constantRowFilter here covers items and surcharges. The builder is cut back to constEnd to
      // append the payment type for the second filter, and back to startIndex to build the
      // payment-only filter.
      int constEnd = sb.Length;
      var constantRowFilter = sb.Append(')').ToString();

      sb.Length = constEnd;
      var abzugAbschlagFilter = sb.Append(',').Append((int)CST.ID.BAbschlagszahlung).Append(')').ToString();

      sb.Length = startIndex;
      var refRowFilter = sb.Append((int)CST.ID.BAbschlagszahlung).Append(')').ToString();

      // Payment rows alone decide hasAbschlagAbzug. The loop below walks items, surcharges and
      // payments alike.
      DataRow[] rows_abzug = DetailTable.Select(refRowFilter);
      DataRow[] rows = DetailTable.Select(abzugAbschlagFilter);

      bool hasAbschlagAbzug = rows_abzug.Length > 0;
      // True when any item or surcharge row exists. Payment rows alone do not count.
      bool hasCurValue = DetailTable.Select(constantRowFilter).Length > 0;

      CalcGroupPropDic res_dic = new CalcGroupPropDic();
      foreach (var row in rows)
      {
        var val_MWSt = row[MWSt];

        if (val_MWSt != null && !(val_MWSt is DBNull))
        {
          decimal CurrentMWSt = val_MWSt is decimal ?
            (decimal)val_MWSt :
            (decimal)((double)val_MWSt);

          var val_curgrp = row[CalculationGroup];
          // A row without a group value counts as MitMWSt.
          var CurrentGroup = val_curgrp is int ? (Grp)val_curgrp : Grp.MitMWSt;

          bool isNoSkonto;
          bool isNoProz;
          bool isDurchlaufend;
          // A rule or group value outside the handled ones throws, which aborts the whole rebuild.
          GetCalculationFlags(row,
                                out isNoSkonto, out isNoProz, out isDurchlaufend);

          CalculationType ct_flags = CalculationType.None;

          if (isNoSkonto) ct_flags |= CalculationType.KeinSkonto;

          if (isNoProz) ct_flags |= CalculationType.KeinProzAbzug;

          if (isDurchlaufend) ct_flags |= CalculationType.DurchlaufenderPosten;

          // When any advance payment row exists, each rate also gets a reference group. Current
          // and surcharge groups are created together, so each rate has both.
          if (hasAbschlagAbzug)
          {
            // A reference group is keyed per rate and flags, and it is created even for rates of
            // item rows.
            CalcGroupProperties cg_key = new CalcGroupProperties(CurrentGroup, CurrentMWSt, CalculationType.ReferenzAufAbschlagszahlung | ct_flags);

            if (!res_dic.ContainsKey(cg_key))
              res_dic.Add(cg_key, cg_key);
          }

          if (hasCurValue || hasAbschlagAbzug)
          {
            CalcGroupProperties cg_key1 = new CalcGroupProperties(CurrentGroup, CurrentMWSt, CalculationType.AktuellerPosten | ct_flags);
            CalcGroupProperties cg_key2 = new CalcGroupProperties(CurrentGroup, CurrentMWSt, CalculationType.ZuschlagAbzugVorRB | ct_flags);

            CalcGroupProperties cg_key3;

            // Only the presence test matters. cg_key3 is not read.
            if (!res_dic.TryGetValue(cg_key1, out cg_key3))
            {
              res_dic.Add(cg_key1, cg_key1);
              res_dic.Add(cg_key2, cg_key2);
            }
          }
        }
      }

      return res_dic;
    }

    private void GetCalculationFlags(DataRow row, out bool isNoSkonto, out bool isNoProz, out bool isDurchlaufend)
    {
      isNoProz = isNoSkonto = isDurchlaufend = false;

      var CurrentRulebase = row[CalculationRule];
      if (CurrentRulebase is int)
        switch ((TBerechnungsVorschrift_FixedChoice.ID)(int)CurrentRulebase)
        {
          case TBerechnungsVorschrift_FixedChoice.ID.MitMWStAbzug:
            break;
          case TBerechnungsVorschrift_FixedChoice.ID.KeinSkonto:
            isNoSkonto = true;
            break;
          case TBerechnungsVorschrift_FixedChoice.ID.KeinMWStAbzug:
            isNoProz = true;
            break;
          case TBerechnungsVorschrift_FixedChoice.ID.KeinMWSt:
            isNoSkonto = isNoProz = true;
            break;
          default:
            // Only the four listed rules are accepted. Any other value throws
            // NotImplementedException.
            throw new NotImplementedException("Berechnungsvorschrift nicht implementiert: " + ((TBerechnungsVorschrift_FixedChoice.ID)(int)CurrentRulebase).ToString());
        }

      var CurrentGroupBase = row[CalculationGroup];
      if (CurrentGroupBase is int)

        switch ((TBerechnungsGruppe_FixedChoice.ID)(int)CurrentGroupBase)
        {
          case TBerechnungsGruppe_FixedChoice.ID.MitMWSt:
          case TBerechnungsGruppe_FixedChoice.ID.OhneMWSt:
          case TBerechnungsGruppe_FixedChoice.ID.Normal:
            break;
          case TBerechnungsGruppe_FixedChoice.ID.DurchlaufenderPosten:
            isDurchlaufend = true;
            break;
          default:
            throw new NotImplementedException("Berechnungsvorschrift nicht implementiert: " + ((TBerechnungsGruppe_FixedChoice.ID)(int)CurrentGroupBase).ToString());
        }
    }

    /// <summary>
    /// Returns true when any group was added or removed. Callers OR the result into IsDirty.
    /// </summary>
    bool RefreshCalculationGroupList()
    {
      var GroupFilterDict_new = GetGroups();
      bool HasChanges = false;
      Stack<KeyValuePair<CalcGroupProperties, CalculationGroup>> RemovePairs =
        new Stack<KeyValuePair<CalcGroupProperties, CalculationGroup>>();

      // Groups that still exist are removed from the new set. What remains afterwards is only the
      // groups that have to be created.
      foreach (var calcGrouppair in CalcGroups)
      {
        if (GroupFilterDict_new.ContainsKey(calcGrouppair.Key))
        {
          GroupFilterDict_new.Remove(calcGrouppair.Key);
        }
        else
        {
          RemovePairs.Push(calcGrouppair);
        }
      }
      // A changed group set counts as a change even when the sums would come out equal.
      HasChanges |= RemovePairs.Count > 0 || GroupFilterDict_new.Count > 0;

      // Removal waits until after the loop, because CalcGroups cannot change while it is
      // enumerated.
      while (RemovePairs.Count > 0)
      {
        var Pair = RemovePairs.Pop();
        // The handler is detached before CleanUp, so a group being removed cannot queue a refresh.
        Pair.Value.GroupChanged -= CalcGroup_GroupChanged;

        CalcGroups.Remove(Pair.Key);
        Pair.Value.CleanUp();
      }

      // Read before the new groups exist. A rebuild here rewires only the existing groups, and the
      // new ones get the fresh list in HookUpCalcGroup.
      SubTotalInfo[] Subtotals = SubtotalNames;
      foreach (var pair in
        from p in GroupFilterDict_new.Keys
        select HookUpCalcGroup(
          IxvoTia.OfficeKit.Shared.Calculations.CalculationGroup.CreateCalculationGroup(Data, GetGroupFilter(p), Calculator),
          p,
          Subtotals))
      {
        CalcGroups.Add(pair.Item1, pair.Item2);
      }

      return HasChanges;
    }

    /// <summary>
    /// Subscribes first, then names the group and puts an empty results dictionary into Tag, which
    /// SetGroupResultDictionaryOnGroups fills.
    /// </summary>
    Tuple<CalcGroupProperties, CalculationGroup> HookUpCalcGroup(CalculationGroup cg, CalcGroupProperties p, SubTotalInfo[] Subtotals)
    {
      cg.GroupChanged += CalcGroup_GroupChanged;
      cg.Name = p.CreateName();

      var GroupResults = new GroupResultsDictionary();
      cg.Tag = GroupResults;

      SetGroupResultDictionaryOnGroups(cg, Subtotals, p);

      return new Tuple<CalcGroupProperties, CalculationGroup>(p, cg);
    }

    /// <summary>
    /// Raised by a calculation group when its rows change. Each raise creates a new ticket and
    /// cancels the one that was pending.
    /// </summary>
    void CalcGroup_GroupChanged(object sender, EventArgs e)
    {
      if (IsInInvalidState)
        return;

      if (IsInsidePublishSubTotals)
        return;

      // A fresh ticket per raise. Tickets are compared by reference only.
      InvokeTicket ticket = new InvokeTicket();

      // Only the newest ticket per group counts. Older queued refreshes find a different ticket
      // and return.
      if (!PendingCalcgroupRefreshes.ContainsKey(sender))
        PendingCalcgroupRefreshes.Add(sender, ticket);
      else
      {
        if (PendingCalcgroupRefreshes[sender] is InvokeTicket)
          ((InvokeTicket)PendingCalcgroupRefreshes[sender]).CleanUp();

        PendingCalcgroupRefreshes[sender] = ticket;
      }

      // With a window handle the refresh runs later on the owner's thread. Otherwise it runs at
      // once.
      if (!InvokeNotAllowed)
        Owner.BeginInvoke(new CalcGroup_PerformRefreshInvoker(CalcGroup_PerformRefresh), sender, ticket);
      else
        CalcGroup_PerformRefresh(sender, ticket);
    }
    /// <summary>
    /// Called from BeginInvoke with a ticket, or from CalculateResult with null. A null ticket
    /// proceeds only when nothing is queued for the group.
    /// </summary>
    void CalcGroup_PerformRefresh(object sender, object e)
    {
      if (IsInInvalidState)
        return;

      object current;
      if (PendingCalcgroupRefreshes.TryGetValue(sender, out current))
      {
        // On a matching ticket the entry is removed, so a later call with a null ticket is not
        // blocked.
        if (current != e)
          return;
        else
          PendingCalcgroupRefreshes.Remove(sender);
      }

      CalculationGroup cg = sender as CalculationGroup;
      if (cg == null || !(cg.Tag is GroupResultsDictionary))
        return;

      var Subtotals = SubtotalNames;
      // The handler is detached while the group's own results are computed, so recomputation does
      // not trigger itself.
      cg.GroupChanged -= CalcGroup_GroupChanged;

      try
      {
        bool RefreshNeeded = false;

        // Every named result of the group is recalculated from the group's rows.
        foreach (var grp in ((GroupResultsDictionary)cg.Tag).Values)
        {
          RefreshNeeded |= CalcGroupRefreshImpl(cg, grp);

          grp.Test();
        }

        // Cleared after the loop, so CalculateResult does not refresh the group a second time.
        cg.NeedsNewSumCalculations = false;

        IsDirty |= RefreshNeeded;
        // Inside CalculateResult nothing new is queued, because the running calculation reads
        // these results next.
        if (!IsInsideCalculateResult && IsDirty)
          InvokeCalculateResult(Owner);
      }
      finally
      {
        cg.GroupChanged += CalcGroup_GroupChanged;
      }
    }
    /// <summary>
    /// Returns true when the sums changed or the group lost rows.
    /// </summary>
    bool CalcGroupRefreshImpl(CalculationGroup Group, VorgangGroupResults Results)
    {
      // The settings are pushed onto the result every time, so rounding follows the manager's
      // current settings.
      Results.Settings = Settings;

      int LastRowCount = Group.GetLastRowCount();
      bool change1 = Results.Calculate(Group);
      // A drop in row count is also a change, even when the sums stay the same.
      bool change2 = Group.GetLastRowCount() < LastRowCount;

      return change1 | change2;
    }

    #region Invoke-Steuerung auf die ausssenliegende Calculate-Methode
    /// <summary>
    /// Target of the BeginInvoke in InvokeCalculateResult.
    /// </summary>
    void InvokedCalculateResult(object Ticket)
    {
      if (IsInInvalidState)
        return;

      // Reference comparison: a newer request replaces LastTicket, so older queued calls find
      // another object and do nothing.
      if (LastTicket == Ticket)
        CalculateResult(false);
    }
    #endregion Invoke-Steuerung auf die ausssenliegende Calculate-Methode

    #region CalculateResult_Actuall
    private object LastTicket = null;
    /// <summary>
    /// Once set, background requests are ignored and only direct calls calculate. Nothing resets
    /// it.
    /// </summary>
    bool OnlyPerformDirectCalculation = false;

    public void SetPerformOnlyDirectCalculationsMode()
    {
      OnlyPerformDirectCalculation = true;
    }

    bool IsInsideCalculateResult = false;

    /// <summary>
    /// Number of source slots per total in the print dictionary.
    /// </summary>
    const int MAXSOURCES = 9;

    /// <summary>
    /// Entry point for the full total calculation. Re-entry while a calculation is running returns
    /// at once, and so do background (non-direct) calls once SetPerformOnlyDirectCalculationsMode
    /// has been used. The ticket is taken and cleared under the lock, so a background request
    /// queued after this point gets a new ticket and is not dropped.
    /// </summary>
    public void CalculateResult(bool directCall = true)
    {
      if (IsInsideCalculateResult || (OnlyPerformDirectCalculation && (!directCall)))
      {
        return;
      }

      // Set before the lock and cleared in finally, so a ResultsAvailable handler that calls
      // CalculateResult again returns at once.
      IsInsideCalculateResult = true;
      InvokeTicket lastTicket = null;
      lock (this)
      {
        lastTicket = directCall ? null : LastTicket as InvokeTicket;
        LastTicket = null;
      }

      try
      {
        // Nothing can be summed before ColumnInit has run. The finally block still resets
        // IsInsideCalculateResult.
        if (!ColumnsInitialized)
          return;

        TotalSumsDictionary TotalSums = new TotalSumsDictionary();
        TotalSumsSourceDictionary TotalSumsSources = new TotalSumsSourceDictionary();
        TotalSumsPropsOfSourceDictionary TotalSumsProps = new TotalSumsPropsOfSourceDictionary();

        // Reading SubtotalNames first rebuilds stale subtotal results before the groups are
        // refreshed.
        var subtotalNames = SubtotalNames;

        foreach (var calcGrouppair in CalcGroups)
        {
          var grpProp = calcGrouppair.Key;
          var calcGroup = calcGrouppair.Value;

          // A group whose settings object differs from the manager's may have rows computed under
          // other rounding rules, so all of its rows are marked dirty before it is summed again.
          if (!ReferenceEquals(calcGroup.Settings, Settings))
            calcGroup.SetRowsToDirty();

          // A group whose result set was rebuilt has empty results until it is refreshed here.
          if (calcGroup.NeedsNewSumCalculations)
          {
            calcGroup.Settings = Settings;
            CalcGroup_PerformRefresh(calcGroup, null);
          }
          // Every result name of every group gets an entry, so a total exists for it even when no
          // source is kept.
          foreach (var res_grp in (GroupResultsDictionary)calcGroup.Tag)
          {
            List<VorgangGroupResults> results_src_list;
            List<CalcGroupProperties> results_src_list_props;
            if (!TotalSumsSources.TryGetValue(res_grp.Key, out results_src_list))
            {
              results_src_list = new List<VorgangGroupResults>();
              TotalSumsSources.Add(res_grp.Key, results_src_list);
              results_src_list_props = new List<CalcGroupProperties>();
              TotalSumsProps.Add(res_grp.Key, results_src_list_props);
            }
            else
              results_src_list_props = TotalSumsProps[res_grp.Key];

            // Empty result groups are left out of the source lists unless the calculation group
            // still has data. This keeps the per-source print slots (at most MAXSOURCES) for
            // groups that contribute something.
            if (res_grp.Value.NettoSum != decimal.Zero ||
                res_grp.Value.BruttoSum != decimal.Zero ||
                calcGroup.HasData)
            {
              // grpProp is the key of this calculation group. The extra totals rely on this
              // pairing by position.
              results_src_list.Add(res_grp.Value);
              results_src_list_props.Add(grpProp);
            }
          }
        }

        #region einfache Rechenprozesse
        // ToArray takes a snapshot because the loop body adds ".NichtRabattierbar"-style keys to
        // TotalSumsSources. Enumerating the live dictionary while it is modified would throw.
        foreach (var pair in TotalSumsSources.ToArray())
        {
          // Main totals use the rounding correction. The filtered extra totals below pass false,
          // so the MWSt of shared source results is not corrected a second time.
          TotalSums[pair.Key] = CalculateResult(pair.Value, true);

          // Only ARTIKELTOTAL and ARTIKELPROZ get extra totals. The filtered keys are not in the
          // snapshot, so they get none of their own.
          List<ExtraCalcInfo> ExtraResults = new List<ExtraCalcInfo>();

          switch (pair.Key)
          {
            case ArtikelTotal:
              {
                ExtraResults.AddRange(new ExtraCalcInfo[]
                        {
                            #region NichtRabattierbar
                            new ExtraCalcInfo(keinProz, ".NichtRabattierbar"),
                            new ExtraCalcInfo(a => keinProz(a) & durchlauf(a), ".DurchlaufNichtRabattierbar")
                            #endregion NichtRabattierbar                            
                        });
                break;
              }
            case ArtikelRedProz:
              {
                ExtraResults.AddRange(new ExtraCalcInfo[]
                        {
                            #region NichtSkontierbar
                            new ExtraCalcInfo(keinSkonto, ".NichtSkontierbar"),
                            new ExtraCalcInfo(a => keinSkonto(a) & durchlauf(a), ".DurchlaufNichtSkontierbar")
                            #endregion NichtSkontierbar
                        });
                break;
              }
          }

          if (ExtraResults.Count > 0)
          {
            // Keys of the main total's sources, in the same order as pair.Value.
            var item_props = TotalSumsProps[pair.Key];
            foreach (var extra in ExtraResults)
            {
              // Sources and their properties are parallel lists that share the same index. The
              // join by position pairs each result with its CalcGroupProperties, so the filter can
              // pick out, for example, only KeinProzAbzug groups.
              var set_m_props = pair.Value.Select((item, id) => new { item, id }).Join(item_props.Select((props, id) => new { props, id }), m => m.id, p => p.id, (m, p) => new { item = m.item, props = p.props }).Where(j => extra.Filter(j.props)).ToArray();

              // A filter that matches nothing yields an empty list, and its total is then zero.
              var result_set = set_m_props.Select(j => j.item).ToList();

              TotalSums[pair.Key + extra.PostFix] = CalculateResult(result_set, false);
              // Sources and keys of the extra total are stored too, so EnumerateSourceAndProps
              // works for it as for a main total.
              TotalSumsSources[pair.Key + extra.PostFix] = set_m_props.Select(a => a.item).ToList();
              TotalSumsProps[pair.Key + extra.PostFix] = set_m_props.Select(a => a.props).ToList();
            }
          }
        }
        #endregion einfache Rechenprozesse

        // Subtotal rows are written back before the result dictionary is built. PublishSubTotals
        // blocks ColumnChanged handling while it writes, so this step does not start another
        // calculation.
        PublishSubTotals(TotalSums);

        // Holds the too-many-sources message, or null.
        Error = CreateResultDictionary(TotalSums, TotalSumsSources, TotalSumsProps);
        // IsDirty is cleared only after the dictionary has been rebuilt. ResultDictionary and
        // KassenbuchResultSources recalculate whenever it is still set.
        IsDirty = false;

        OnResultsAvailable(TotalSums, TotalSumsSources, TotalSumsProps, Error, directCall, lastTicket);
      }
      finally
      {
        IsInsideCalculateResult = false;
      }
    }

    /// <summary>
    /// Handlers run synchronously before CalculateResult returns.
    /// </summary>
    private void OnResultsAvailable(TotalSumsDictionary TotalSums, TotalSumsSourceDictionary TotalSumsSources, TotalSumsPropsOfSourceDictionary TotalSumsProps, string Error, bool direktCall, InvokeTicket ticket)
    {
      if (ResultsAvailable != null)
      {
        ResultsAvailable(this, new CalculationResultsAvailableEventArgs(TotalSums, TotalSumsSources, TotalSumsProps, Error, direktCall, ticket));
      }
    }

    /// <summary>
    /// Message of the last calculation. It is null when all sources fitted their slots.
    /// </summary>
    internal string Error;

    private Dictionary<string, object> _ResultDictionary;
    private Dictionary<decimal, Dictionary<string, decimal>> _KassenbuchResultSources;

    /// <summary>
    /// Null until a calculation has completed.
    /// </summary>
    public Dictionary<string, object> ResultDictionary
    {
      get
      {
        if (IsDirty)
          CalculateResult(true);
        return _ResultDictionary;
      }
    }

    /// <summary>
    /// Brutto of the main total's sources, first by VAT rate and then by group display text.
    /// </summary>
    public Dictionary<decimal, Dictionary<string, decimal>> KassenbuchResultSources
    {
      get
      {
        if (IsDirty)
          CalculateResult(true);
        return _KassenbuchResultSources;
      }
    }

    string CreateResultDictionary(TotalSumsDictionary TotalSums, TotalSumsSourceDictionary TotalSumsSources, TotalSumsPropsOfSourceDictionary TotalSumsProps)
    {
      // Builds the flat print dictionary. Every key in TotalsForPrint gets Summe and MAXSOURCES
      // source slots, even when it is empty. The returned message is non-null only when a total
      // has more sources than fit.
      string TooManySourcesMsg = null;
      // Keys look like ARTIKELTOTAL.Summe.Brutto or ARTIKELTOTAL.Quellen.0.Netto.
      Dictionary<string, object> dict = new Dictionary<string, object>();
      var sb = new StringBuilder();

      // True when any surcharge group gave a source to ZUSCHLABABSOLUT.
      var hasZADiv = TotalSumsSources.ContainsKey(ZuAbTotal) && TotalSumsSources[ZuAbTotal].Count > 0;
      var noRabatt = TotalReducingPercentage == decimal.Zero;

      var noZAProz =
        !hasZADiv & noRabatt;

      // The reduced total when present, otherwise the plain article total. Only its sources feed
      // the Kassenbuch sums.
      var mainResult = TotalSums.ContainsKey(ArtikelRedProz) ? ArtikelRedProz : ArtikelTotal;

      var durchlaufenderArtikelShow = new Dictionary<decimal, Dictionary<string, decimal>>();

      // Flags that tell whether percentage or absolute adjustments took part.
      dict.Add("ARTIKELPROZ.MitAbZuProzent", !noRabatt);
      dict.Add("ARTIKELPROZ.MitAbZuAbsolut", hasZADiv);

      foreach (var key in TotalsForPrint)
      {
        sb.Length = 0;
        sb.Append(key).Append('.');

        int constantPartLength = sb.Length;

        // Only the main total's loop below fills the Kassenbuch sums.
        bool isMainResult = key == mainResult;

        if (TotalSums.ContainsKey(key))
        {
          var src = TotalSums[key];

          dict.Add(sb.Append("Summe.Brutto").ToString(), src.BruttoSum);
          sb.Length = constantPartLength; dict.Add(sb.Append("Summe.Netto").ToString(), src.NettoSum);
          sb.Length = constantPartLength; dict.Add(sb.Append("Summe.MWSt").ToString(), src.MWStSum);
          sb.Length = constantPartLength; sb.Append("Quellen.");
          constantPartLength = sb.Length;

          var Sources = TotalSumsSources[key];
          var PropsOfSources = TotalSumsProps[key];

          const int Max_Sources = MAXSOURCES;

          // The key ends in Quellen.Anzahl and is written once the slot count is known.
          string sum_index = sb.Append("Anzahl").ToString();
          int maxCount = GetMaxSourcesCount(PropsOfSources, key);
          // Sources beyond maxCount are left out of the slots.
          int Count = Math.Min(Sources.Count, maxCount);

          if (Sources.Count > maxCount)
            TooManySourcesMsg = string.Format("Die Anzahl der benötigten Berechnungs-Aufschlüsselungen ist zu groß!{0}Reduzieren Sie die Anzahl, indem Sie{0}- weniger weniger verschiedene Berechnungsgruppen nutzen{0}- weniger verschiedene MWSt-Werte nutzen", Environment.NewLine);

          int index = 0;

          // One entry per slot key of type, rate and group, holding the source indexes merged into
          // that slot.
          var GroupedSources = new SortedList<SortableArrayKey, IEnumerable<int>>(Sources.Count);
          for (int i = 0; i < Count; i++)
          {
            var calcgrp_props = PropsOfSources[i];
            var prefix = calcgrp_props.CalcType & CalculationType.ZuschlagAbzugVorRB;

            var key_type_group = prefix;
            // By default the slot is keyed by the source's own type and holds its index.
            var index_adj = i;

            // Surcharge sources outside ZUSCHLABABSOLUT are added into the slot of the
            // current-item group with the same rate and group. A negative placeholder index
            // reserves that slot in order without counting as a source.
            if (prefix == CalculationType.ZuschlagAbzugVorRB && !string.Equals(key, ZuAbTotal))
            {
              var key_mwst_grp = new SortableArrayKey(new IComparable[]{
                                                        (int)prefix ,
                                                        calcgrp_props.MWSt,
                                                        (int)calcgrp_props.Gruppe});

              IEnumerable<int> resortedIndexes;
              if (!GroupedSources.TryGetValue(key_mwst_grp, out resortedIndexes))
                GroupedSources.Add(key_mwst_grp, new int[] { i });
              else if (!resortedIndexes.Any(idx => idx == i))
                GroupedSources[key_mwst_grp] = resortedIndexes.Concat(new int[] { i });

              #region Oh man... Änderung istt nötig!
              // Aktueller Posten
              key_type_group = CalculationType.AktuellerPosten;
              index_adj = -(i + 1);
              #endregion Oh man... Änderung istt nötig!
            }

            var key_mwst_grp_curr = new SortableArrayKey(new IComparable[]{
                                                      (int)key_type_group ,
                                                      calcgrp_props.MWSt,
                                                      (int)calcgrp_props.Gruppe});

            // A new slot counts toward Anzahl. A surcharge placeholder counts too, since it
            // reserves a current-item slot.
            if (!GroupedSources.ContainsKey(key_mwst_grp_curr))
            {
              GroupedSources.Add(key_mwst_grp_curr, new int[] { index_adj });
              index++;
            }
            else
              if (index_adj >= 0)
            {
              var newIndexSource =
                GroupedSources.Values[
                  GroupedSources.IndexOfKey(key_mwst_grp_curr)
                ].Concat(
                  new int[] { index_adj }
                );

              GroupedSources[key_mwst_grp_curr] = newIndexSource;
            }
          }

          // Without surcharges or reduction, ARTIKELPROZ equals the article total, so its source
          // count is set to 0 for printing.
          if (noZAProz &&
              key == ArtikelRedProz)
            dict.Add(sum_index, 0);
          else
            dict.Add(sum_index, index);

          // Example: source 0 is a current item at 0.19 and source 1 a surcharge at 0.19. The
          // slots are (1,0.19)=[0] and (3,0.19)=[1], and Anzahl is 1. Slot 0 gets source 0, and
          // source 1's amounts are added to it.
          for (int g = 0; g < GroupedSources.Count; g++)
          {
            // Placeholders are dropped, so a slot holding only a placeholder writes nothing.
            var indexes = GroupedSources.Values[g].Where(a => a >= 0).ToArray();

            if (indexes.Length == 0)
              continue;

            CalcGroupProperties firstprops = null;
            // firstprops ends as the key of the last index. The indexes of one slot share type,
            // rate and group, so any one of them serves.
            var grouped_sum_props = CreateGroupedSums(indexes, PropsOfSources, Sources, out firstprops);

            if ((firstprops.CalcType & CalculationType.ZuschlagAbzugVorRB) == CalculationType.ZuschlagAbzugVorRB && !string.Equals(key, ZuAbTotal))
            {
              // Key 1 is AktuellerPosten. The surcharge amounts join the slot of the matching
              // current-item rate.
              var newpos = GroupedSources.IndexOfKey(new SortableArrayKey(new IComparable[]{ 
                                                                                            1,
                                                                                            firstprops.MWSt,
                                                                                            (int)firstprops.Gruppe}));
              sb.Length = constantPartLength; var samemwstkey = sb.Append(newpos).Append(".Brutto").ToString();
              // A current-item slot holding only a placeholder was skipped above, so its entry is
              // created here with its labels.
              if (dict.ContainsKey(samemwstkey))
              {
                dict[samemwstkey] = (decimal)dict[samemwstkey] + grouped_sum_props[0];
                sb.Length = constantPartLength; samemwstkey = sb.Append(newpos).Append(".Netto").ToString();
                dict[samemwstkey] = (decimal)dict[samemwstkey] + grouped_sum_props[1];
                sb.Length = constantPartLength; samemwstkey = sb.Append(newpos).Append(".MWSt").ToString();
                dict[samemwstkey] = (decimal)dict[samemwstkey] + grouped_sum_props[2];
              }
              else
              {
                dict[samemwstkey] = grouped_sum_props[0];
                sb.Length = constantPartLength; samemwstkey = sb.Append(newpos).Append(".Netto").ToString();
                dict[samemwstkey] = grouped_sum_props[1];
                sb.Length = constantPartLength; samemwstkey = sb.Append(newpos).Append(".MWSt").ToString();
                dict[samemwstkey] = grouped_sum_props[2];
                sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".Gruppe").ToString(), firstprops.GruppeDisplay);
                sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".MWStTyp").ToString(), firstprops.MWSt);
              }
            }
            else
            {
              // newpos is the slot's place in sort order, so printed positions follow the sorted
              // keys.
              var newpos = g;
              sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".Gruppe").ToString(), firstprops.GruppeDisplay);
              sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".MWStTyp").ToString(), firstprops.MWSt);
              sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".Brutto").ToString(), grouped_sum_props[0]);
              sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".Netto").ToString(), grouped_sum_props[1]);
              sb.Length = constantPartLength; dict.Add(sb.Append(newpos).Append(".MWSt").ToString(), grouped_sum_props[2]);
            }
          }

          // Only the main total feeds the Kassenbuch sums.
          if (isMainResult)
          {
            for (int g = 0; g < GroupedSources.Count; g++)
            {
              var idxs_props = GroupedSources.Values[g];
              // Placeholders and sources of reference groups are left out.
              var indexes = idxs_props.Where(idx => idx >= 0 &&
                                                    PropsOfSources[idx].CalcType != CalculationType.ReferenzAufAbschlagszahlung).ToArray();


              CalcGroupProperties firstprops = null;
              foreach (var idx in indexes)
              {
                var src_item = Sources[idx];

                firstprops = PropsOfSources[idx];
                Dictionary<string, decimal> grpdict;
                // One inner dictionary per rate, created when first needed.
                if (!durchlaufenderArtikelShow.TryGetValue(firstprops.MWSt, out grpdict))
                {
                  grpdict = new Dictionary<string, decimal>();
                  durchlaufenderArtikelShow.Add(firstprops.MWSt, grpdict);
                }

                decimal latestBrutto;
                // Kassenbuch sums are grouped by rate and then by group display. MitMWSt uses an
                // empty key.
                var grp_group_key = firstprops.Gruppe == Grp.MitMWSt ? string.Empty : firstprops.GruppeDisplay;

                grpdict.TryGetValue(grp_group_key, out latestBrutto);
                grpdict[grp_group_key] = latestBrutto + src_item.BruttoSum;
              }
            }
          }

          // The remaining slots up to MAXSOURCES are filled with empty values. The catch skips
          // slots already written by the surcharge merge.
          for (int i = index; i < Max_Sources; i++)
          {
            try
            {
              sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".Gruppe").ToString(), string.Empty);
              sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".MWStTyp").ToString(), -1);
              sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".Brutto").ToString(), 0);
              sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".Netto").ToString(), 0);
              sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".MWSt").ToString(), 0);
            }
            catch { }
          }
        }
        else
        {
          // A missing total still gets all keys, with 0 as amounts, -1 as rate and 0 as count.
          sb.Length = constantPartLength; dict.Add(sb.Append("Summe.Brutto").ToString(), 0);
          sb.Length = constantPartLength; dict.Add(sb.Append("Summe.Netto").ToString(), 0);
          sb.Length = constantPartLength; dict.Add(sb.Append("Summe.MWSt").ToString(), 0);
          sb.Length = constantPartLength; sb.Append("Quellen.");
          constantPartLength = sb.Length;

          dict.Add(sb.Append("Anzahl").ToString(), 0);
          for (int i = 0; i < MAXSOURCES; i++)
          {
            sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".Gruppe").ToString(), string.Empty);
            sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".MWStTyp").ToString(), -1);
            sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".Brutto").ToString(), 0);
            sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".Netto").ToString(), 0);
            sb.Length = constantPartLength; dict.Add(sb.Append(i).Append(".MWSt").ToString(), 0);
          }
        }
      }

      // Both dictionaries are replaced as a whole, so readers keep the instances they already
      // hold.
      _ResultDictionary = dict;
      _KassenbuchResultSources = durchlaufenderArtikelShow;

      return TooManySourcesMsg;
    }

    /// <summary>
    /// Adds Brutto, Netto and MWSt of the given indexes. Prop ends as the key of the last index
    /// visited, whether the filter accepted it or not.
    /// </summary>
    private static decimal[] CreateGroupedSums(IEnumerable<int> i_sorted, List<CalcGroupProperties> Props, List<VorgangGroupResults> Sources, out CalcGroupProperties Prop, Func<CalcGroupProperties, bool> Filter = null)
    {
      Prop = null;

      var result = new decimal[3];
      if (Filter == null) Filter = p => true;

      foreach (var i in i_sorted)
      {
        var src = Sources[i];
        Prop = Props[i];

        if (Filter(Prop))
        {
          result[0] += src.BruttoSum;
          result[1] += src.NettoSum;
          result[2] += src.MWStSum;
        }
      }

      return result;
    }

    /// <summary>
    /// Example: 13 sources, the first 3 current items and the other 10 not. Counting stops at i =
    /// 12 after nine other entries, so 12 are printed and the message is set.
    /// </summary>
    private static int GetMaxSourcesCount(List<CalcGroupProperties> PropsOfSources, string Key)
    {

      // ARTIKELTOTAL and short lists always get MAXSOURCES. Otherwise the limit counts only the
      // non-current-item entries up to MAXSOURCES and returns the list position reached.
      if (PropsOfSources.Count < MAXSOURCES || string.Equals(ArtikelTotal, Key))
        return MAXSOURCES;
      else
      {
        int i = 0;
        // i advances past current items without counting them.
        for (int cnt = 0; cnt < MAXSOURCES && i < PropsOfSources.Count; i++)
        {
          if (PropsOfSources[i].CalcType != CalculationType.AktuellerPosten)
            cnt++;
        }
        return i;
      }
    }

    #endregion CalculateResult_Actuall

    #region Ergebnis

    /// <summary>
    /// Sums the group results into one total. Version 1 and later first totals per VAT rate, rounds
    /// each rate, and nudges the MWSt of single sources by 0.01 until rounded and raw sums agree.
    /// The old style sums all sources into one target with no per-rate step.
    /// </summary>
    internal VorgangGroupResults CalculateResult(IEnumerable<VorgangGroupResults> Groups, bool useRoundingCorrection = true)
    {
      TargetAndSource[] InitialResults;

      if (IsOldStyleCalculation)
      {
        InitialResults = new TargetAndSource[] { new TargetAndSource(new VorgangGroupResults(null), Groups) };
      }
      else
      {
        // Grouping uses only the MWSt value. Results with the same rate but a different
        // calculation group or calculation type fall into the same per-rate bucket.
        var byVat = Groups.GroupBy(a => a.Properties.MWSt);

        // Each rate gets its own target keyed by MitMWSt, the rate and None.
        InitialResults = byVat.Select(ga => new TargetAndSource(new VorgangGroupResults(new CalcGroupProperties(Grp.MitMWSt, ga.Key, CalculationType.None)), ga.ToArray())).ToArray();
      }

      // The second stage sums the per-rate targets into the final total.
      var StockSource = new TargetAndSource(new VorgangGroupResults(null), InitialResults.Select(a => a.Target));
      // TempSource collects the per-rate gaps alongside the targets.
      var TempSource = new TargetAndSource(new VorgangGroupResults(null), InitialResults.Select(a => a.RequiredRoundingCorrection));

      // Dest: Target, Source: MWSt / Netto / Brutto
      var TProps = TypeDescriptor.GetProperties(typeof(VorgangGroupResults), new Attribute[] { SummingAttribute.Instance });

      PropertyDescriptorCollection SourceProperties;
      // For netto or brutto invoices the raw source values come from the properties marked
      // NettoSumming or BruttoSumming, such as BruttoFromNetto. Each target property is then
      // filled from the source property whose name starts with the same letter (B, N, M).
      if (IsNettoInvoiceCalculation.HasValue && !IsOldStyleCalculation)
      {
        if (IsNettoInvoiceCalculation.Value)
          SourceProperties = TypeDescriptor.GetProperties(typeof(VorgangGroupResults), new Attribute[] { NettoSummingAttribute.Instance });
        else
          SourceProperties = TypeDescriptor.GetProperties(typeof(VorgangGroupResults), new Attribute[] { BruttoSummingAttribute.Instance });
      }
      else
        SourceProperties = TProps;

      // The sort puts the property starting with 'M' first, then 'N', then 'B' (distance from
      // 'M'). The MWSt correction jobs are therefore collected in the first pass of each rate.
      // They are applied only after all three properties of that rate have been set.
      var PropertyMapping = TProps.Cast<PropertyDescriptor>()
        .Select(tpd => new
        {
          target = tpd,
          source = SourceProperties.Cast<PropertyDescriptor>().FirstOrDefault(spd => spd.Name[0] == tpd.Name[0])
        })
        .OrderBy(a => Math.Abs(a.target.Name[0] - 'M'))
        .ToArray();

      foreach (var targsource in InitialResults)
      {
        var RGCJobList = new List<RoundingCorrectionJob>();
        foreach (var pair in PropertyMapping)
        {
          var targetProp = pair.target;
          var srcProp = pair.source;

          // enumRaw reads the mapped source property, for example BruttoFromNetto, and enumRaund
          // the target property itself, for example BruttoSum, over all sources of this rate.
          var enumRaw = new PDEnumerator<VorgangGroupResults, decimal>(srcProp, targsource.Source.GetEnumerator());
          var enumRaund = new PDEnumerator<VorgangGroupResults, decimal>(targetProp, targsource.Source.GetEnumerator());

          // A rounding setting of -1 or lower means no rounding. Raw and rounded sums are then
          // compared as they are.
          int RoundPlaces = (int)Settings[MSGS.Calculation_RoundingDecimalPlaceSum];

          var resultRaw = AddPositions(0, enumRaw);
          var resultRound = AddPositions(0, enumRaund);

          if (RoundPlaces > -1)
          {
            resultRaw = Round(resultRaw, RoundPlaces);
            resultRound = Round(resultRound, RoundPlaces);
          }

          // RefValue is the rounding gap. Example: three sources with MWSt 0.333 each give a raw
          // sum of 0.999, rounded to 1.00. The individually rounded values give 0.33 + 0.33 + 0.33
          // = 0.99. The gap is 0.01.
          var RefValue = resultRaw - resultRound;
          // The gap goes into the correction holder. The final stage sums these holders through
          // TempSource.
          targetProp.SetValue(targsource.RequiredRoundingCorrection, RefValue);

          if (RefValue != decimal.Zero && useRoundingCorrection && targetProp.Name[0] == 'M') // what a mess, but MWST needs extravalue handling
          {
            // A rate whose sources already carry an applied correction is skipped, so one
            // Calculate run never shifts the same results twice.
            if (!targsource.Source.Any(a => a.RoundCorrectionApplied))
            {
              // One cent per job: a gap of 0.03 gives 3 jobs. Each goes to a source whose own
              // rounding amount has the opposite sign, largest first. If fewer such sources exist,
              // the gap is only partly closed.
              int LoopChecks = (int)Math.Abs(RefValue * 100);

              // RefValue 0.02 gives sign -1 and correction -0.01. Up to two sources whose MWSt was
              // rounded down each get 0.01 more, because ApplyCorrection subtracts the correction.
              int sign = -Math.Sign(RefValue);
              decimal correctionValue = sign * 0.01m;
              // IsNettoInvoiceCalculation.Value throws when the calculator is neither netto nor
              // brutto. Correction is only reached with a netto or brutto calculator in use.
              var header_first = targsource.Source.Where(a => Math.Sign(a.MWStRoundingAmount) == sign)
                                    .OrderByDescending(a => Math.Abs(a.MWStRoundingAmount))
                                    .Take(LoopChecks)
                                    .Select(a => new RoundingCorrectionJob(IsNettoInvoiceCalculation.Value, a, correctionValue))
                                    .ToArray();
              RGCJobList.AddRange(header_first);
            }
          }
          // resultRaw was rounded above when rounding is on, so the target gets the rounded sum of
          // the mapped source.
          targetProp.SetValue(targsource.Target, resultRaw);
        }
        RGCJobList.ForEach(a => a.ApplyCorrection());
      }

      // gleicher Ablauf wie vorher mit StockSource
      foreach (var pair in PropertyMapping)
      {
        // Same pass over the per-rate targets, without correction.
        var targetProp = pair.target;

        var enumRaw = new PDEnumerator<VorgangGroupResults, decimal>(targetProp, StockSource.Source.GetEnumerator());
        var enumRaund = new PDEnumerator<VorgangGroupResults, decimal>(targetProp, TempSource.Source.GetEnumerator());

        int RoundPlaces = (int)Settings[MSGS.Calculation_RoundingDecimalPlaceSum];

        var resultRaw = AddPositions(0, enumRaw);
        var resultRound = AddPositions(0, enumRaund);

        // Only the final sum is rounded. The sum of the gaps is kept as it is.
        if (RoundPlaces > -1)
          resultRaw = Round(resultRaw, RoundPlaces);

        // The holder receives the summed gaps of all rates.
        targetProp.SetValue(StockSource.RequiredRoundingCorrection, resultRound);
        targetProp.SetValue(StockSource.Target, resultRaw);
      }

      // Only the final total is returned. The per-rate targets are not kept.
      return StockSource.Target;
    }

    int _calculatorVersion = LatestVersion;
    /// <summary>
    /// Marks the manager dirty, so the next read recalculates with the new mode.
    /// </summary>
    public void SetCalculatorVersion(int calculatorVersion = 1)
    {
      _calculatorVersion = calculatorVersion;
      IsDirty = true;
    }
    /// <summary>
    /// null for calculators that are neither netto nor brutto. Summing then uses the Summing
    /// properties as sources.
    /// </summary>
    public bool? IsNettoInvoiceCalculation
    {
      get
      {
        if (Calculator is RowCalculatorNetto)
          return true;
        else if (Calculator is RowCalculatorBrutto)
          return false;
        else
          return null;
      }
    }
    /// <summary>
    /// With LatestVersion 1, only version 0 counts as old style.
    /// </summary>
    public bool IsOldStyleCalculation
    {
      get { return _calculatorVersion < LatestVersion; }
    }

    #endregion Ergebnis


    public void InvokeCalculateResult(Control control)
    {
      // Background calls without a window handle cannot get results back, so they throw. The
      // exception is when Owner is null, which returns quietly.
      if (control == null || (InvokeNotAllowed && !control.IsDisposed && !control.Disposing))
      {
        if (Owner == null)
        {
          // kein StackOverFlow nur noch kein Steuerelement vorhanden
          // k.a. wie es zur inkonsistenz kommt, aber die kann auf alle fälle nicht nachträglich hergeleitet werden
          return;
        }
        throw new InvalidOperationException(string.Format("Die Kalkulation der Artikel-Preise arbeitet unzuverlässig.{0}Es wurde eine Hintergrund-Neukalkulation in einem Kontext angefordert,{0}in dem keine Ergebnisse aus Hintergrundoperationen empfangen werden können!",
          Environment.NewLine));
      }

      // A control being disposed gets no request.
      if (control.IsDisposed || control.Disposing)
        return;
      lock (this)
      {
        // A new request cancels the previous ticket. InvokedCalculateResult then runs only for the
        // most recent one.
        if (LastTicket is InvokeTicket)
          ((InvokeTicket)LastTicket).CleanUp();

        LastTicket = new InvokeTicket();

        // ParameterizedThreadStart serves only as a one-argument delegate type. BeginInvoke runs
        // it on the control's thread.
        control.BeginInvoke(new ParameterizedThreadStart(InvokedCalculateResult), LastTicket);
      }
    }
    public static decimal GetReducingPercentage(DataRow MainRow, DataRelation ZuschlagAbzugRelation)
    {
      // Only rows of this document whose time column equals 1 take part.
      var ColProzent = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Prozent", ZuschlagAbzugRelation.ChildTable);
      if (ColProzent == null) throw new DataException("Prozent-Spalte konnte nicht gefunden werden.");

      // gemeinsamer filter
      string masterFilter = string.Format("[{0}]={1} AND [{2}]=1",
               ZuschlagAbzugRelation.ChildColumns[0].ColumnName,
               MainRow[ZuschlagAbzugRelation.ParentColumns[0]],
               IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("VorgangZuschlagAbzugZeitpunkt", ZuschlagAbzugRelation.ChildTable).ColumnName);

      // Abzugsfilter
      var ZAR = ZuschlagAbzugRelation.ChildTable.Select(masterFilter);

      // Percentages multiply: -10 % and -5 % give 0.9 * 0.95 = 0.855, and the result is 1 - 0.855
      // = 0.145. Unreadable values count as 0 %.
      decimal ReducingPercentage = decimal.One;
      foreach (DataRow row in ZAR)
      {
        var o = row[ColProzent];
        decimal ValueReducingPercentage;
        ValueReducingPercentage = default(decimal);

        // Values may arrive as decimal, double or text. Text is parsed with the current culture.
        if (o is decimal)
          ValueReducingPercentage = (decimal)o;
        else if (o is double)
          ValueReducingPercentage = (decimal)((double)o);
        else if (o is string)
          decimal.TryParse((string)o, out ValueReducingPercentage);

        ReducingPercentage *= (ValueReducingPercentage + decimal.One);
      }

      // With no rows the product stays 1 and the result is 0.
      return decimal.One - ReducingPercentage;
    }
    /// <summary>
    /// CalculatePage passes a per-document copy with ChangeRow false, so the row itself is not
    /// written.
    /// </summary>
    public static void InitRoundingSettings(Settings Settings, DataRow MainRow, bool ChangeRow)
    {
      var summenColumn = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Rounding_Summen_DecimalPlace", MainRow.Table);
      var positionColumn = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn("Rounding_Position_DecimalPlace", MainRow.Table);

      if (summenColumn != null)
      {
        var CustomizedValue = MainRow[summenColumn];
        // A value stored on the document overrides the global rounding setting. Otherwise the
        // document takes over the global one, but only when ChangeRow is set.
        if (CustomizedValue is int || CustomizedValue is byte)
        {
          Settings.Customize(MSGS.Calculation_RoundingDecimalPlaceSum, CustomizedValue);
        }
        else
          if (ChangeRow)
          MainRow[summenColumn] = Settings[MSGS.Calculation_RoundingDecimalPlaceSum];
      }
      if (positionColumn != null)
      {
        var CustomizedValue = MainRow[positionColumn];
        if (CustomizedValue is int || CustomizedValue is byte)
        {
          Settings.Customize(MSGS.Calculation_RoundingDecimalPlacePartsOfSum, CustomizedValue);
        }
        else
          if (ChangeRow)
          MainRow[positionColumn] = Settings[MSGS.Calculation_RoundingDecimalPlacePartsOfSum];
      }
    }

    /// <summary>
    /// True while dirty and either a background request is queued or a calculation is running.
    /// </summary>
    public bool CalculationPending { get { return NeedsCalculation && (LastTicket != null || IsInsideCalculateResult); } }
    /// <summary>
    /// Before Init, during or after disposal, or without a live owner, refreshes driven by events
    /// do nothing.
    /// </summary>
    public bool IsInInvalidState { get { return !isInitialized || Disposing || IsDisposed || Owner == null || Owner.IsDisposed || Owner.Disposing; } }

    #endregion Helpers

    #endregion Hilfsbibliotheken

    /// <summary>
    /// Constructor for use without a designer container.
    /// </summary>
    public ArtikelCalculationManager()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Adds itself to the container, so the container disposes it.
    /// </summary>
    public ArtikelCalculationManager(IContainer container)
    {
      container.Add(this);

      InitializeComponent();
    }

    /// <summary>
    /// Initialisiert die Tabellen und DataViews der ArtikelCalculation
    /// </summary>
    /// <typeparam name="CalculatorType">Typ der RowCalculation</typeparam>
    /// <param name="Owner">Kontext-Control für Invokes (Control hier Owner(ActiveForm) ist älter!)</param>
    /// <param name="calculationVersion">gibt die Kalkulationsvariante an (0 = alt; ab 1 = wie spezifiziert)</param>
    public void Init<CalculatorType>(Form Owner, SimmoTech.Utils.Data.FastSerializableDataSet WorkingDataSet, string TableName, Settings Settings, int calculationVersion = 1)
      where CalculatorType : RowCalculatorBase
    {
      Init<CalculatorType>(Owner, WorkingDataSet.Tables[TableName].DefaultView, Settings, calculationVersion);
    }
    /// <summary>
    /// Initialisiert die Tabellen und DataViews der ArtikelCalculation
    /// </summary>
    /// <typeparam name="CalculatorType">Typ der RowCalculation</typeparam>
    /// <param name="Owner">Kontext-Control für Invokes (Control hier Owner(ActiveForm) ist älter!)</param>
    /// <param name="DetailData">DataView interner Parameter</param>
    /// <param name="calculationVersion">gibt die Kalkulationsvariante an (0 = alt; ab 1 = wie spezifiziert)</param>
    public void Init<CalculatorType>(Form Owner, DataView DetailData, Settings Settings, int calculationVersion = 1)
      where CalculatorType : RowCalculatorBase
    {
      // A repeated Init with the same owner and table does nothing, so the calculator and columns
      // stay as they are.
      if (ColumnsInitialized && this.Owner == Owner && this.DetailTable == DetailData.Table)
        return;

      // All four fields are replaced before ColumnInit reads DetailTable.
      this.Owner = Owner;
      this.DetailTable = DetailData.Table;
      this.Data = DetailData;
      this.Settings = Settings;

      ColumnInit();

      // The six columns are passed by position, so the calculator type needs a matching
      // constructor, or CreateInstance throws.
      Calculator = (RowCalculatorBase)Activator.CreateInstance(
                                      typeof(CalculatorType),
                                      Amount,
                                      PriceForOne == null ? PriceForOneNetto : PriceForOne,
                                      MWSt,
                                      ReducingPercentage,
                                      BruttoResult,
                                      NettoResult);

      isInitialized = true;

      // Also sets IsDirty, so the first read of ResultDictionary calculates.
      SetCalculatorVersion(calculationVersion);
    }
    public bool IsInitiallized { get { return isInitialized; } }

    /// <summary>
    /// Follows Init, which sets DetailTable. Each call subscribes the handlers once more.
    /// </summary>
    internal void ConnectTriggerEvents()
    {
      ConnectTriggerEvents(false);
    }
    /// <summary>
    /// Builds the group list right after subscribing, so later edits find groups to refresh.
    /// </summary>
    internal void ConnectTriggerEvents(bool SetDirty)
    {
      if (DetailTable == null)
        return;

      DetailTable.ColumnChanged += DetailTable_ColumnChanged;
      DetailTable.RowDeleted += DetailTable_RowDeleted;
      DetailTable.RowDeleting += DetailTable_RowDeleting;
      DetailTable.RowChanged += DetailTable_RowChanged;

      // | rather than ||, so the group list is rebuilt even when SetDirty is true.
      IsDirty |= RefreshCalculationGroupList() | SetDirty;
    }
    /// <summary>
    /// Removes one subscription of each handler per call.
    /// </summary>
    internal void DisconnectTriggerEvents()
    {
      if (DetailTable == null)
        return;

      DetailTable.ColumnChanged -= DetailTable_ColumnChanged;
      DetailTable.RowDeleted -= DetailTable_RowDeleted;
      DetailTable.RowDeleting -= DetailTable_RowDeleting;
      DetailTable.RowChanged -= DetailTable_RowChanged;
    }

    /// <summary>
    /// Disposing is true only while the base dispose runs, and IsDisposed stays true afterwards.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      Disposing = true;
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
      IsDisposed = true;
      Disposing = false;
    }

    private void InitializeComponent()
    {
    }

    /// <summary>
    /// Runs one calculation synchronously for a single document with a temporary manager. The
    /// result arrives through the ResultsAvailable handler during CalculateResult.
    /// </summary>
    public static bool Calculate(Form Owner, DataRow MainRow, DataRelation DetailRelation, Settings Settings, bool IsBrutto, decimal TotalReducingPercentage, decimal Skonto, out CalculationResultsAvailableEventArgs e)
    {
      Dictionary<string, object> ResultDictionary;

      return Calculate(Owner, MainRow, DetailRelation, Settings, IsBrutto, TotalReducingPercentage, Skonto, out e, out ResultDictionary);
    }
    public static bool Calculate(Form Owner, DataRow MainRow, DataRelation DetailRelation,
                                 Settings Settings,
                                 bool IsBrutto, decimal TotalReducingPercentage, decimal Skonto,
                                 out CalculationResultsAvailableEventArgs e, out Dictionary<string, object> ResultDictionary)
    {
      // The lock on the data set keeps parallel calculations from filtering the same tables at the
      // same time.
      lock (MainRow.Table.DataSet)
      {
        // A private view over the detail table, so its filter leaves views the UI uses alone.
        var view_details = new DataView(DetailRelation.ChildTable);

        try
        {
          // Example: parent key 42 gives the filter [col]=42 with the relation's child column.
          view_details.RowFilter = string.Format
            ("[{0}]={1}",
            DetailRelation.ChildColumns[0].ColumnName,
            MainRow[DetailRelation.ParentColumns[0]]);

          // This temporary manager is never connected to table events. Its groups are built
          // explicitly below.
          using (ArtikelCalculationManager ACM = new ArtikelCalculationManager())
          {
            // Subscribed before Init, so no ResultsAvailable raised during setup is missed.
            using (GetCalcResults GetResult = new GetCalcResults(ACM))
            {
              // This has to be set before Init, so that all refreshes triggered during setup run
              // directly and not through BeginInvoke.
              ACM.InvokeNotAllowed = true;

              // IsBrutto picks the brutto or netto calculator, and version 1 is always used.
              if (IsBrutto)
                ACM.Init<RowCalculatorBrutto>(Owner, view_details, Settings, 1);
              else
                ACM.Init<RowCalculatorNetto>(Owner, view_details, Settings, 1);

              // The setters rebuild existing groups' result sets, and CalcGroups is still empty
              // here.
              ACM.TotalReducingPercentage = TotalReducingPercentage;
              ACM.Skonto = Skonto;

              // Groups are built now, after the percentage and discount are known, so each group
              // gets the right results at once.
              ACM.IsDirty |= ACM.RefreshCalculationGroupList();

              ACM.CalculateResult();

              // IsDirty is false after a completed run, so this returns the dictionary just built.
              ResultDictionary = ACM.ResultDictionary;
              e = GetResult.e;

              return true;
            }
          }
        }
        finally
        {
          DataSetHelpers.CleanDV(view_details);
        }
      }
    }

    /// <summary>
    /// True when the results came without an error message.
    /// </summary>
    public static bool InterpreteResult(bool IsBrutto, CalculationResultsAvailableEventArgs e, out CalculationResultInterpretation Result)
    {
      Result = new CalculationResultInterpretation(IsBrutto, e);

      return string.IsNullOrEmpty(Result.Error);
    }

    /// <summary>
    /// Builds one calculation group over a document's article rows with the weight calculator. The
    /// caller owns both.
    /// </summary>
    public static CalculationGroup GetCalculationGroupVorgangLiefergewicht(Form Owner, DataRow MainRow, DataRelation DetailRelation, DataColumn ArtikelIDColumn, DataColumn DetailTypColumn,
                                                                          DataColumn AmountColumn, DataColumn GewichtEinzelnColumn, DataColumn GewichtGesamtColumn,
                                                                          out RowCalculatorLiefergewicht Calculator)
    {
      var MainIdent = MainRow[DbManager.EnsurePrimaryKey(MainRow.Table, false)[0]];

      var MainView = MainRow.Table.DefaultView;
      // The row's index in Rows is used as its position in the table's DefaultView.
      int index = MainRow.Table.Rows.IndexOf(MainRow);
      var CurrentRow = MainView[index];
      var RowView = CurrentRow.CreateChildView(DetailRelation);

      var DetailTable = ArtikelIDColumn.Table;

      // The calculator is handed out, so the caller can read its weight columns.
      Calculator = new RowCalculatorLiefergewicht(ArtikelIDColumn, AmountColumn, GewichtEinzelnColumn, GewichtGesamtColumn);

      string FilterThisIsArtikel = string.Format
        ("[{0}]={1}",
        DetailTypColumn.ColumnName,
        (int)CST.ID.BArtikel);

      return IxvoTia.OfficeKit.Shared.Calculations.CalculationGroup.CreateCalculationGroup(
        RowView,
        FilterThisIsArtikel,
        Calculator);
    }

    /// <summary>
    /// A new session per call, each with its own snapshot of the table.
    /// </summary>
    public static void RefreshVorgangSummen(
      TypedTableTypedKey<TVorgang, int> PK_Vorgang,
      DataTable tVorgangSummen,
      CalculationResultsAvailableEventArgs e, bool IsPragraph13b)
    {
      if (!IsPragraph13b)
        new RefreshVorgangSummenSession(PK_Vorgang, tVorgangSummen)
          .Refresh(e);
      else
        new RefreshVorgangSummenParagraph13bSession(PK_Vorgang, tVorgangSummen)
          .Refresh(e);
    }

    private const string DataSetUriNettoErloesUndVorgangSummenNeuBerechnen = "grid://localhost/Plugins/KIT_Buchhaltung/KIT.Umsatzlisten.Recalculate";

    /// <summary>
    /// Recalculates net revenue and summary rows for invoices and reminders in the date range that
    /// are not closed. A static flag blocks parallel runs. Loading the next page overlaps with
    /// calculating the current one, and each stage waits for its predecessor before starting again.
    /// </summary>
    public static bool NettoErloesUndVorgangSummenNeuBerechnen(Form Owner, DateTime Von, DateTime Bis, Action<bool> GUI_Lock, DbManager DataBaseManager, IOperationFeedback Feedback, Settings GlobalSettings, bool ShowMessages = true)
    {
      if (IsRecalculatingNettoErloesUndVorgangSummenNeuBerechnen)
      {
        if (ShowMessages) MessageBox.Show("Die Berechnung kann derzeit nicht durchgeführt werden. Bitte versuchen Sie es später erneut.", "Neu berechnen");
        return false;
      }

      IsRecalculatingNettoErloesUndVorgangSummenNeuBerechnen = true;
      bool aborted = false;
      try
      {
        // A missing feedback is replaced by an instance from the plugin loader.
        if (Feedback == null)
          Feedback = (IOperationFeedback)IxvoTia.OfficeKit.RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance(
            "#Internal.OperationFeedback",
            "Vorgangsummen auffrischen", "Vorgangsummen auffrischen", TimeSpan.FromSeconds(10));

        if (GUI_Lock != null)
          GUI_Lock(true);
        // The wait cursor and GUI lock are undone in finally.
        Cursor.Current = Cursors.WaitCursor;

        string VorgangTableName = new TVorgang().Name;
        string PK_Vorgang = new TVorgangTyp_FixedChoice().PrimaryKey;
        string PK_TVorgangStatus = new TVorgangStatus_FixedChoice().PrimaryKey;

        // Selects documents dated from Von to Bis inclusive, of the listed invoice and reminder
        // types, whose status is not Abgeschlossen.
        SqlConditionObject<bool> vorgang_condition =
          new ALL(new SqlConditionObjectArray<bool>(new SqlConditionObject<bool>[]
          {
            new LESSOREQUAL<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>(VorgangTableName, "Datum"), new LITERAL<DateTime>(Bis)),
            new MOREOREQUAL<DateTime>(new FULLYQUALIFIEDFIELD<DateTime>(VorgangTableName, "Datum"), new LITERAL<DateTime>(Von)),
            new IN<int>(new FULLYQUALIFIEDFIELD<int>(VorgangTableName, PK_Vorgang),
              new SqlConditionObjectArray<int>(new SqlConditionObject<int>[]
              {
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Rechnung),
                // Rechnung und RechnungKorrektur nennen die Bruttoform; die Nettoformen (z.B. „Rechnung (neu)“) ebenso.
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Rechnung_netto),
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Mahnung),
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.RechnungKorrektur),
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto),
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.MahnungKorrektur),
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.RechnungKorrekturKV),
                new LITERAL<int>((int)TVorgangTyp_FixedChoice.ID.MahnungKorrekturKV)
              })),
            new NOTEQUAL<int>(new FULLYQUALIFIEDFIELD<int>(VorgangTableName, PK_TVorgangStatus), new LITERAL<int>((int)TVorgangStatus_FixedChoice.ID.Abgeschlossen))
          }));

        using (DbManager.RefreshServiceSession RSS =
          new DbManager.RefreshServiceSession(DataSetUriNettoErloesUndVorgangSummenNeuBerechnen, vorgang_condition, null, DataBaseManager))
        {
          // Without a refresh service nothing is calculated and true is returned.
          if (RSS != null && RSS.RefreshService != null)
          {
            #region Datensetsichern
            // CalculatePage merges RSS.ReceivedRefreshSets when a write fails.
            RSS.DoRefresh += RSS.RememberDataSetCallback;
            #endregion Datensetsichern

            using (var PSession = DbManager.CreatePagedSession(DataBaseManager, DataSetUriNettoErloesUndVorgangSummenNeuBerechnen, SORT.Empty))
            {
              int pageCounter = 0;
              // 128 documents per page.
              const int rowPerPage = 128;

              // The total count drives the progress percentage in CalculatePage.
              var Count = PSession.GetMainTableCount(vorgang_condition);
              // The finally still runs and shows its completion message when ShowMessages is set.
              if (Count == 0)
              {
                if (ShowMessages) MessageBox.Show("Es wurden keine unbearbeiteten Daten gefunden", "Neu berechnen");

                return true;
              }

              if (Feedback != null)
                Feedback.UseMainProcesseFeedback = true;

              List<Exception> Exceptions = new List<Exception>();

              var EstimationStart = DateTime.Now;
              long count = 0;
              Task<Tuple<bool?, long, bool>> calcTask = null;
              Task DataRefreshTask = null;

              // pageCounter++ in both places: the first page is 0, and after loading the counter
              // already holds the next page number, so messages count from 1.
              for (FastSerializableDataSet PagedSet = PSession.GetDataSet(vorgang_condition, rowPerPage, pageCounter++);
                PagedSet != null; PagedSet = PSession.GetDataSet(vorgang_condition, rowPerPage, pageCounter++))
              {
                if (Feedback != null)
                  Feedback.SendMessage(string.Format("Neu berechnen: Daten holen... Seite {0}", pageCounter),
                                        KitMessageType.Information);

                // Only one refresh task runs at a time, because the session and the data sets are
                // locked per task.
                if (DataRefreshTask != null)
                  DataRefreshTask.Wait();

                // The refresh of this page runs while the previous page is still being calculated.
                DataRefreshTask = CreateRefreshTask(RSS, PagedSet, PSession, DataBaseManager);
                DataRefreshTask.Start();

                if (calcTask != null)
                {
                  // The previous page's calculation ends before the next starts, so count and
                  // aborted carry forward in order.
                  calcTask.Wait();
                  var t_res = calcTask.Result;
                  var result_of_calc = t_res.Item1;
                  aborted = t_res.Item3;
                  count = t_res.Item2;

                  // A non-null result from a page means stop, with that value as the outcome. Null
                  // means go on.
                  if (result_of_calc.HasValue)
                    return result_of_calc.Value;
                }

                // The page is calculated only once its refresh task has handed it to the refresh service: that
                // task reads the page's DataSet, which the calculation writes, and a DataSet is not safe for both at once.
                DataRefreshTask.Wait();
                // count and aborted are passed by value, and the task returns their new values.
                calcTask = CreateCalcTask(Feedback, PagedSet, pageCounter, rowPerPage, Count, count, EstimationStart, Exceptions, aborted,
                                          Owner, RSS, GlobalSettings,
                                          ShowMessages);
                calcTask.Start();
              }

              // The last page's calculation is awaited after the loop.
              if (calcTask != null)
              {
                calcTask.Wait();
                var t_res = calcTask.Result;
                var result_of_calc = t_res.Item1;
                aborted = t_res.Item3;
                count = t_res.Item2;

                if (result_of_calc.HasValue)
                  return result_of_calc.Value;
              }
            }

            // Reached only when every page returned null.
            if (Feedback != null)
            {
              Feedback.UseDoingMessageFeedback = false;
              Feedback.UseMainProcesseFeedback = false;
              Feedback.Finished();
            }
          }
        }
        return true;
      }
      finally
      {
        IsRecalculatingNettoErloesUndVorgangSummenNeuBerechnen = false;

        Cursor.Current = Cursors.Default;
        if (GUI_Lock != null)
          GUI_Lock(false);

        // The completion message shows unless a page set aborted.
        if (!aborted & ShowMessages)
        {
          MessageBox.Show("Die Nettoerlöse und Vorgangssummen wurden neu berechnet. Sie können jetzt Ihre Umsätze bestimmen.",
                        "office freund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }


    /// <summary>
    /// Shared by all callers in the process.
    /// </summary>
    static volatile bool IsRecalculatingNettoErloesUndVorgangSummenNeuBerechnen = false;

    private static Task CreateRefreshTask(DbManager.RefreshServiceSession RSS, FastSerializableDataSet PagedSet,
      DbManager.IPagedSession PSession,
      DbManager DataBaseManager)
    {
      // The tasks run on pool threads, which can still carry the principal of earlier work (under Mono also from another
      // AppDomain of the process) and with it another database: they take the caller's, as the splash thread does.
      var Principal = Thread.CurrentPrincipal;
      // The task is created unstarted. The caller starts it after waiting for the previous one.
      return new Task(() =>
      {
        Thread.CurrentPrincipal = Principal;
        // Outer lock on RSS, inner on PagedSet. Elsewhere each of these locks is taken alone.
        lock (RSS)
          lock (PagedSet)
            PSession.ProvideDataSetForRefresh(PagedSet, DataBaseManager, RSS.RefreshService);
      });
    }

    private static Task<Tuple<bool?, long, bool>> CreateCalcTask(IOperationFeedback Feedback,
                                                                 FastSerializableDataSet PagedSet, int pageCounter, int rowPerPage, double Count,
                                                                 long count, DateTime EstimationStart, List<Exception> Exceptions, bool aborted,
                                                                 Form Owner,
                                                                 DbManager.RefreshServiceSession RSS,
                                                                 Settings GlobalSettings,
                                                                 bool ShowMessages)
    {
      var Principal = Thread.CurrentPrincipal;
      // Runs CalculatePage for one page on a pool thread, then cleans the page's data set.
      return new Task<Tuple<bool?, long, bool>>(() =>
      {
        Thread.CurrentPrincipal = Principal;
        if (Feedback != null)
          Feedback.SendMessage(string.Format("Neu berechnen: Daten berechnen... Seite {0}", pageCounter),
                                KitMessageType.Information);

        bool? res = CalculatePage(PagedSet, pageCounter, rowPerPage, Count, ref count, EstimationStart, Exceptions, ref aborted,
                                  Owner, RSS, Feedback, GlobalSettings, ShowMessages);

        // CleanDS runs under the same lock the refresh task holds.
        lock (PagedSet)
          DataSetHelpers.CleanDS(PagedSet);

        return new Tuple<bool?, long, bool>(res, count, aborted);
      });
    }

    /// <summary>
    /// Recalculates one loaded document and writes BetragGesamt, BetragZahlung and NettoErloes
    /// through the extra-work callback.
    /// </summary>
    public static bool CalculateSingleItem(FastSerializableDataSet ds,
      DbManager.RefreshServiceSession RSS,
      Settings GlobalSettings,
      decimal Zuschlag,
      bool ShowMessages = false)
    {
      bool aborted = false;
      long count = 0;
      var Exceptions = new List<Exception>();

      var result = CalculatePage(ds, 0, 1, 1, ref count, DateTime.Now, Exceptions, ref aborted,
                                (Form)null, RSS, (IOperationFeedback)null, GlobalSettings, ShowMessages,
                                (row, isBrutto, r) =>
                                {
                                  // Example: Brutto 119.00, Zuschlag 5.00 and 50.00 paid in
                                  // advance leave 74.00 to pay.
                                  decimal TotalZahlung = r.RechnungsbetragBrutto + Zuschlag - (r.AbschlagBezahltBrutto ?? decimal.Zero);

                                  var cols = DataColumnParser.GetMappingDictionary(row.Table);

                                  const string BetragGesamtColName = "BetragGesamt";
                                  // Values are written only when they differ, so unchanged rows
                                  // keep their state.
                                  if (!row[cols[BetragGesamtColName]].Equals(r.RechnungsbetragBrutto))
                                  {
                                    row[cols[BetragGesamtColName]] = r.RechnungsbetragBrutto;
                                  }

                                  const string BetragZahlungColName = "BetragZahlung";
                                  if (!row[cols[BetragZahlungColName]].Equals(TotalZahlung))
                                  {
                                    row[cols[BetragZahlungColName]] = TotalZahlung;
                                  }

                                  const string NettoErloesColName = "NettoErloes";
                                  if (!row[cols[NettoErloesColName]].Equals(r.RechnungsbetragNetto))
                                  {
                                    row[cols[NettoErloesColName]] = r.RechnungsbetragNetto;
                                  }
                                  return true;
                                });

      DataSetHelpers.CleanDS(ds);

      // null means the write succeeded, and that is reported as true.
      return result ?? true;
    }

    /// <summary>
    /// Recalculates each document of a page, updates NettoErloes and the summary rows, stamps the
    /// changed rows and writes the set back. Returns null to go on, or true or false to stop the
    /// run.
    /// </summary>
    private static bool? CalculatePage(
      FastSerializableDataSet ds,
      int page, int RowsPerPage, double RowCount,
      ref long count,
      DateTime EstimationStart,
      List<Exception> Exceptions,
      ref bool aborted,
      Form Owner, DbManager.RefreshServiceSession RSS,
      IOperationFeedback Feedback,
      Settings GlobalSettings,
      bool ShowMessages = true,
      DoExtraWorkHandler DoExtraWork = null)
    {
      // The first table is taken as the document table, and the relations are found by name.
      DataTable AktTable = ds.Tables[0];
      DataRelation RelationDetail = ds.Relations["TVorgang_TVorgangDetail"];
      DataRelation RelationZuschlagAbzug = ds.Relations["TVorgang_TVorgangZuschlagAbzug"];

      DataColumn cTyp = DataColumnParser.FindColumn("VorgangTyp", AktTable);
      DataColumn cErloes = DataColumnParser.FindColumn("NettoErloes", AktTable);
      DataColumn cParagraph13b = DataColumnParser.FindColumn("Paragraph13b", AktTable);

      var LatestRowsUpdated = new List<DataRow>();
      // The page's first row number, used for progress.
      int rownum = page * RowsPerPage;
      int Every_n_loop = 8;

      foreach (DataRow row in AktTable.Select())
      {
        count++;
        try
        {
          var Brutto = TVorgangTyp_FixedChoice.IsBrutto((int)row[cTyp]);

          // Progress is reported every 8th document. 256 of 1024 gives 25 %.
          if ((rownum++) % Every_n_loop == 0)
          {
            double percent = ((double)rownum) / RowCount;
            var expected_duration = DateTime.Now.Subtract(EstimationStart);
            // Remaining time grows from the time used so far. Example: 25 % done after 2 minutes
            // gives 2 / 0.25 * 0.75 = 6 minutes left.
            TimeSpan timetillFinish = TimeSpan.FromMinutes((expected_duration.TotalMinutes / percent) * (1 - percent));

            if (Feedback != null)
              Feedback.SendMessage(
                  string.Format
                  ("berechnen: {0:0.0%} ({1}/{2}) noch ca. {3:0}m {4:00}s",
                  percent, rownum, RowCount,
                  Math.Floor(timetillFinish.TotalMinutes), timetillFinish.Seconds), KitMessageType.Information);
          }

          // A separate copy per document, so its rounding overrides change neither the caller's
          // settings nor the next document's.
          Settings GlobalSettingsCopy = GlobalSettings.GetIndependenCopy();
          InitRoundingSettings(GlobalSettingsCopy, row, false);

          // Skonto stays 0, so discounts play no part in these figures.
          var red_percent = GetReducingPercentage(row, RelationZuschlagAbzug);
          decimal skonto = decimal.Zero;
          CalculationResultsAvailableEventArgs e;
          // Calculate returns true or throws, so this branch always runs.
          if (Calculate(Owner, row, RelationDetail, GlobalSettingsCopy, Brutto, red_percent, skonto, out e))
          {
            CalculationResultInterpretation r;

            // A failed interpretation leaves NettoErloes as it is.
            if (!InterpreteResult(Brutto, e, out r))
            {
              MessageBox.Show(r.Error, "Fehler bei Neuberechnung!");
            }
            else
            {
              bool isRowUpdated = false;

              #region Erloes
              var objOldErloes = row[cErloes];
              var objNewErloes = r.RechnungsbetragNetto;
              // The new value is a boxed decimal, so a stored double or DBNull is always
              // rewritten.
              if (!objNewErloes.Equals(objOldErloes))
              {
                row[cErloes] = r.RechnungsbetragNetto;
                isRowUpdated = true;
              }
              #endregion

              #region ZahlungsVariablen
              // CalculateSingleItem's callback writes its payment columns here.
              if (DoExtraWork != null)
                isRowUpdated |= DoExtraWork(row, Brutto, r);
              #endregion ZahlungsVariablen

              if (isRowUpdated)
              {
                LatestRowsUpdated.Add(row);
              }
            }

            #region VorgangsteilSummenBerechnung
            // The primary key is read as int.
            var PK_Vorgang = new TypedTableTypedKey<TVorgang, int>((int)row[DbManager.EnsurePrimaryKey(row.Table, false)[0]]);
            var tVorgangSummen = ds.Tables["TVorgangSummen"];

            // Any int value in the Paragraph13b column selects the 13b summary, whatever the
            // number is.
            bool IsPragraph13b = cParagraph13b != null && row[cParagraph13b] is int;

            // Runs for every calculated document, including ones whose interpretation reported an
            // error.
            RefreshVorgangSummen(PK_Vorgang, tVorgangSummen, e, IsPragraph13b);

            #endregion VorgangsteilSummenBerechnung
          }
        }
        catch (Exception exc)
        {
          // One failing document does not stop the page. Its exception is kept with its key.
          Exceptions.Add(exc);

          var PKValue = row[DbManager.EnsurePrimaryKey(row.Table, false)[0]];

          exc.Data.Add("PrimaryKey", PKValue);
          if (Feedback != null)
            Feedback.SendMessage(string.Format
                          ("{1}-Row mit PK {2}:{0}{3}", Environment.NewLine, row.Table.TableName, PKValue,
                            ErrorHandler.GetDebugInfo(exc)), KitMessageType.Error);
        }
      }

      // All collected errors go into one log file with their debug info.
      if (Exceptions.Count > 0)
      {
        var cat = new StringBuilder();
        for (int i = 0; i < Exceptions.Count; i++)
        {
          var exception = Exceptions[i];
          cat.Append(i).AppendLine(":").Append(ErrorHandler.GetDebugInfo(exception)).AppendLine();
        }

        ErrorHandler.WriteMessageFileToLog("RefreshVorgangSummen-Fehler.log", cat.ToString(), 3);

        if (DialogResult.Yes !=
          MessageBox.Show(string.Format("Bei der Berechnung von Vorgangsteilsummen sind Fehler aufgetreten. Die Berechnung wurde nicht abgeschlossen. Bitte wenden Sie sich an den Support.", count, Exceptions.Count),
                        "office freund", MessageBoxButtons.OK, MessageBoxIcon.Asterisk))
        {
          aborted = true;
          if ((bool)GlobalSettings[MSGS.General_Saubere_Exception_Behandlung] &&
              !ShowMessages &&
              DialogResult.Yes != MessageBox.Show("Soll die Berechnung beim nächsten Programmstart erneut versucht werden?",
                            "office freund", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
            return true;

          return false;
        }
      }

      if (Feedback != null)
        Feedback.SendMessage("Neu berechnen: Zeitstempel für Änderungen", KitMessageType.Information);

      // One timestamp for all rows changed on this page.
      var UpdateTime = DbAccessHelpers.Db_NOW;

      // Only rows whose figures changed get the new TouchDate.
      CommonTasks_DataTable.ApplyTouchDate("TouchDate", UpdateTime, LatestRowsUpdated.ToArray());

      if (Feedback != null)
        Feedback.SendMessage("Neu berechnen: Daten schreiben...", KitMessageType.Information);


      // Writing is retried after merging concurrent changes as long as the user agrees. Declining
      // aborts the page with false.
      lock (RSS)
        while (!RSS.RefreshService.UpdateDataSet(ds, null, RefreshType.Auto))
        {
          if (ShowMessages &&
                DialogResult.Yes == MessageBox.Show("Schreiben der neu berechneten Daten ist fehlgeschlagen." + Environment.NewLine
                    + "Daten wurden zwischenzeitlich geändert." + Environment.NewLine
                      + "Trotzdem schreiben? (Zwischenzeitliche Änderungen gehen dabei evtl. verloren!)",
                      "Konkurrenz Zugriff", MessageBoxButtons.YesNo, MessageBoxIcon.Error))
          {
            foreach (var set in RSS.ReceivedRefreshSets)
              DbManager.RefreshDataSet(ds, set, true);
          }
          else
          {
            aborted = true;
            return false;
          }
        }
      // null tells the caller to go on with the next page.
      return null;
    }

    /// <summary>
    /// Runs over all dates with the active form as owner and without messages.
    /// </summary>
    public static bool NettoErloesUndVorgangSummenNeuBerechnen(DbManager DataBaseManager, IOperationFeedback Feedback, Settings GlobalSettings)
    {
      return NettoErloesUndVorgangSummenNeuBerechnen(
        Form.ActiveForm,
        DateTime.MinValue,
        DateTime.MaxValue,
        null,
        DataBaseManager,
        Feedback,
        GlobalSettings, false);
    }
  }
}
