using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Helpers;
using OF.Zugferd;
namespace IxvoTia.ZUGFeRD.V2p3p0
{
	internal static class ConverterExtensions
	{
        /// <summary>
        /// Accepts an optional leading plus, then one or more digit runs, each preceded by any
        /// number of spaces, slashes or hyphens, with whitespace allowed around the whole; "+1
        /// 2/34-5" matches, while any letter or "@" fails. The atomic group stops the engine from
        /// backtracking into a digit run that has already matched.
        /// </summary>
        private static readonly Regex IsComNumber = new Regex(@"^\s*\+?(?>(\s|\/|\-)*[1234567890]+)+\s*$", RegexOptions.Compiled);

        #region Converters
        public static DateTimeType ToZUGFeRD(this DateTime? Date)
		{
			if (Date.HasValue == false)
				return null;
			return Date.Value.ToZUGFeRD();
		}
		public static DateTimeType ToZUGFeRD(this DateTime Date)
		{
			return new DateTimeType() { Item = new DateTimeTypeDateTimeString() { format="102", Value = Date.ToString("yyyyMMdd") } };
		}
		/// <summary>
		/// Yields null rather than throwing when the wrapper, item or text is missing or the format
		/// code is anything but "102"; malformed text under "102" still throws from ToDateTime.
		/// </summary>
		public static DateTime? ToDotNet(this DateTimeType Date)
		{
			if (Date == null || Date.Item == null || string.IsNullOrEmpty(Date.Item.Value))
				return null;
			if ("102".Equals(Date.Item.format) == false)
				return null;
			return Date.Item.Value.ToDateTime();
		}

        public static FormattedDateTimeType ToZUGFeRD_Formatted(this DateTime? Date)
        {
            if (Date.HasValue == false)
                return null;
            return Date.Value.ToZUGFeRD_Formatted();
        }
        public static FormattedDateTimeType ToZUGFeRD_Formatted(this DateTime Date)
        {
            return new FormattedDateTimeType() { DateTimeString = new FormattedDateTimeTypeDateTimeString() { format = "102", Value = Date.ToString("yyyyMMdd") } };
        }
        /// <summary>
        /// Unlike the DateTimeType overload, an unknown format throws NotSupportedException, and
        /// empty but non-null text reaches ToDateTime and fails its length check with a
        /// FormatException.
        /// </summary>
        public static DateTime? ToDotNet(this FormattedDateTimeType Date)
        {
            if (Date == null || Date.DateTimeString == null || Date.DateTimeString.Value == null)
                return null;
            if (Date.DateTimeString.format != "102")
                throw new NotSupportedException("Derzeit wird nur ZUGFeRD Datumstyp 102 unterstützt!");
            return Date.DateTimeString.Value.ToDateTime();
        }

        /// <summary>
        /// Trims the text, requires exactly eight characters and splits them 4/2/2 into year, month
        /// and day, checking each part's range on its own. Whether that day exists in that month is
        /// left to the DateTime constructor, which then throws ArgumentOutOfRangeException rather
        /// than FormatException. Callers screen out null text before calling.
        /// </summary>
        private static DateTime? ToDateTime(this string Value)
		{
			var str = Value.Trim();
			if (str.Length != 8)
				throw new FormatException(string.Format("<{0}> ist kein gültiges Datum nach Fromat-Vorgabe yyyymmdd.", str));

			var strY = str.Substring(0, 4);
			var strM = str.Substring(4, 2);
			var strD = str.Substring(6, 2);
			int y, m, d;
			if (int.TryParse(strY, out y) == false || y < 0 || y > 9999 ||
				int.TryParse(strM, out m) == false || m < 1 || m > 12 ||
				int.TryParse(strD, out d) == false || d < 1 || d > 31)
				throw new FormatException(string.Format("<{0}> ist kein gültiges Datum nach Fromat-Vorgabe yyyymmdd.", str));
			return new DateTime(y, m, d);

		}

        /// <summary>
        /// Only OccurrenceDateTime is read, so the DateTimeType rules apply: null for missing parts
        /// or a non-102 format.
        /// </summary>
        public static DateTime? ToDotNet(this SupplyChainEventType Lieferdatum)
        {
            if (Lieferdatum == null)
                return null;
            return Lieferdatum.OccurrenceDateTime.ToDotNet();
        }
        public static SupplyChainEventType ToZUGFeRD_LieferDatum(this DateTime? Lieferdatum)
        {
            if (Lieferdatum.HasValue == false)
                return null;
            return new SupplyChainEventType() { OccurrenceDateTime = Lieferdatum.ToZUGFeRD() };
        }

        /// <summary>
        /// Strips an optional prefix of two letters plus a space or underscore, in any letter case,
        /// and stores the rest under that scheme; "fc_12/345" becomes scheme FC with value
        /// "12/345".
        /// </summary>
        public static TaxRegistrationType ToZUGFeRD_TaxRegistration(this string TaxID)
		{
			if (string.IsNullOrWhiteSpace(TaxID))
				return null;
			var value = TaxID.Trim();
			var schemaID = value.Length < 3 ? "" : value.Substring(0, 3).ToUpper();
			switch (schemaID)
			{
				case "VA ":
				case "VA_":
					{
						schemaID = "VA";
						// Cuts from the trimmed value. For
						// "VA_DE123" the two-letter scheme plus separator drops 3 characters,
						// leaving "DE123".
						value = value.Substring(schemaID.Length + 1); break;
					}
				case "FC ":
				case "FC_":
					{
						schemaID = "FC";
						value = value.Substring(schemaID.Length + 1); break;
					}
				default:
					{
						// With no recognised prefix, the whole trimmed value is kept and the
						// scheme is inferred. \w also matches digits and underscore, so "DE123"
						// and "12345" both get VA. FC is chosen only when one of the first two
						// characters is not a word character, as in "1/234", or when the value has
						// a single character.
						schemaID = Regex.IsMatch(TaxID.Trim(), @"^\w\w") ? "VA" : "FC"; break;
					}
			}
			return new TaxRegistrationType() { ID = value.ToZUGFeRD_ID(schemaID) };
		}
		/// <summary>
		/// Joins the parts as "scheme_value", the form the parser above splits again. A missing
		/// scheme yields a leading underscore, such as "_123". Null comes back only when both parts
		/// are empty.
		/// </summary>
		public static string ToDotNet(this TaxRegistrationType TaxID)
		{
			if (TaxID == null || TaxID.ID == null)
				return null;
			var TaxID_Value = TaxID.ID.ToDotNet(out var schamID);
			if (string.IsNullOrEmpty(TaxID_Value) && string.IsNullOrEmpty(schamID))
				return null;
			return string.Format("{0}_{1}", schamID, TaxID_Value);
		}

		public static IndicatorType ToZUGFeRD(this bool? Indicator)
		{
			if (Indicator.HasValue == false)
				return null;
			return new IndicatorType() { Item = Indicator.Value };
		}
		public static IndicatorType ToZUGFeRD(this bool Indicator)
		{
			return new IndicatorType() { Item = Indicator };
		}
		public static bool? ToDotNet(this IndicatorType Indicator)
		{
			if (Indicator == null)
				return null;
			return Indicator.Item;
		}

		/// <summary>
		/// Empty text gives null, whereas ToZUGFeRD_Code and the other code wrappers below always
		/// create an object, even for a null string.
		/// </summary>
		public static TextType ToZUGFeRD(this string Text)
		{
			if (string.IsNullOrEmpty(Text))
				return null;
			return new TextType() { Value = Text };
		}
		public static string ToDotNet(this TextType Text)
		{
			if (Text == null)
				return null;
			return Text.Value;
		}

		public static CodeType ToZUGFeRD_Code(this string Text)
		{
			return new CodeType() { Value = Text };
		}
		public static string ToDotNet(this CodeType Text)
		{
			if (Text == null)
				return null;
			return Text.Value;
		}

		/// <summary>
		/// Returns null only when the ID is blank and no scheme is given; a scheme with a blank ID
		/// still yields an IDType carrying that blank value.
		/// </summary>
		public static IDType ToZUGFeRD_ID(this string ID, string schemeID = null)
		{
			if (string.IsNullOrWhiteSpace(ID) && string.IsNullOrEmpty(schemeID))
				return null;
			return new IDType() { Value = ID, schemeID = schemeID };
		}
		public static string ToDotNet(this IDType ID)
		{
			if (ID == null)
				return null;
			return ID.Value;
		}
		public static string ToDotNet(this IDType ID, out string schemeID)
		{
			schemeID = (ID == null) ? null : ID.schemeID;
			if (ID == null)
				return null;
			return ID.Value;
		}

		private enum schemaIds_UnivComm { [DefaultValue("EM")] email, [DefaultValue("AU")] ftp }
		/// <summary>
		/// Text that fits IsComNumber becomes a CompleteNumber, and anything else becomes a URIID.
		/// The test runs on the untrimmed Text, which is also stored unchanged.
		/// </summary>
		public static UniversalCommunicationType ToZUGFeRD_UniversalCommunication(this string Text, bool requiresScheme = false)
		{
			if (string.IsNullOrWhiteSpace(Text))
				return null;
			if (IsComNumber.IsMatch(Text))
				return new UniversalCommunicationType() { CompleteNumber = Text.ToZUGFeRD() };
			var retVal = new UniversalCommunicationType() { URIID = Text.ToZUGFeRD_ID() };
			// An address that passes IsEmailValid gets the email scheme only when requiresScheme
			// is set. Text starting with "ftp:" in any letter case always gets the ftp scheme, and
			// other URIs get none. The scheme strings are what EnumProperties returns for each
			// enum member, whose DefaultValue attributes carry "EM" and "AU".
			if (Text.IsEmailValid())
			{
				if (requiresScheme)
					retVal.URIID.schemeID = (string)EnumProperties<schemaIds_UnivComm>.GetDefaultValue(schemaIds_UnivComm.email);
			}
			else if (Text.StartsWith("ftp:", StringComparison.InvariantCultureIgnoreCase))
				retVal.URIID.schemeID = (string)EnumProperties<schemaIds_UnivComm>.GetDefaultValue(schemaIds_UnivComm.ftp);
			return retVal;
		}
		/// <summary>
		/// A CompleteNumber wins over a URIID when both are set. The URI scheme is not returned, so
		/// reading back loses whether the entry was email or ftp.
		/// </summary>
		public static string ToDotNet(this UniversalCommunicationType Text)
		{
			if (Text == null || Text.CompleteNumber == null)
			{
				if (Text == null || Text.URIID == null)
					return null;
				return Text.URIID.ToDotNet();
			}
			return Text.CompleteNumber.ToDotNet();
		}

		#region Währung
		public static decimal? ToDotNet(this AmountType Amount)
		{
			if (Amount == null)
				return null;
			return Amount.Value;
		}
		public static AmountType ToZUGFeRD(this decimal Amount, string CurrencyID = null)
		{
			return new AmountType() { Value = Amount, currencyID = CurrencyID };
		}
		/// <summary>
		/// A null currency object leaves currencyID null, the same result as calling the string
		/// overload without a currency.
		/// </summary>
		public static AmountType ToZUGFeRD(this decimal Amount, CurrencyCodeType Currency)
		{
			return new AmountType() { Value = Amount, currencyID = Currency == null ? null : Currency.Value };
		}
		#endregion

		#region Prozentsätze
		public static decimal? ToDotNet(this PercentType Percent)
		{
			if (Percent == null)
				return null;
			return Percent.Value;
		}
		public static PercentType ToZUGFeRD_Percent(this decimal Percent)
		{
			return new PercentType() { Value = Percent };
		}
		#endregion

		#region Währungscodes
		public static CurrencyCodeType ToZUGFeRD_CC(this string CurrencyCode)
		{
			return new CurrencyCodeType() { Value = CurrencyCode };
		}
		public static string ToDotNet(this CurrencyCodeType CountryID)
		{
			if (CountryID == null)
				return null;
			// Returns null when the wrapper exists but its Value is null.
			return CountryID.Value?.ToString();
		}
		#endregion

		#region Ländercodes
		public static TradeCountryType ToZUGFeRD_TradeCountry(this string CountryID)
		{
			return new TradeCountryType() { ID = CountryID.ToZUGFeRD_Country() };
		}
		public static string ToDotNet(this TradeCountryType CountryID)
		{
			if (CountryID == null || CountryID.ID == null)
				return null;
			return CountryID.ID.ToDotNet();
		}


		public static CountryIDType ToZUGFeRD_Country(this string CountryID)
		{
			return new CountryIDType() { Value = CountryID };
		}
		public static string ToDotNet(this CountryIDType CountryID)
		{
			if (CountryID == null)
				return null;
			return CountryID.Value;
		}
		#endregion

		#region Spezialcodes (z.B. in Kontextparametern)
		public static DocumentCodeType ToZUGFeRD_DocumentCode(this string DocumentCode)
		{ return new DocumentCodeType() { Value = DocumentCode }; }

		public static DocumentContextParameterType ToZUGFeRD_DocumentContextParameter(this string DocumentContextParameter)
		{
			if (string.IsNullOrWhiteSpace(DocumentContextParameter))
				return null;
			return new DocumentContextParameterType() { ID = new IDType() { Value = DocumentContextParameter } };
		}
		#endregion
		public static string ToDotNet(this DocumentCodeType DocumentCode)
		{
			if (DocumentCode == null)
				return null;
			return DocumentCode.Value;
		}
		public static ReferenceCodeType ToZUGFeRD_ReferenceCode(this string ReferenceCode)
		{ return new ReferenceCodeType() { Value = ReferenceCode }; }
		public static string ToDotNet(this ReferenceCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		public static PaymentMeansCodeType ToZUGFeRD_PaymentMeansCode(this string ReferenceCode)
		{
			return new PaymentMeansCodeType() { Value = ReferenceCode };
		}
		public static string ToDotNet(this PaymentMeansCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		public static TaxTypeCodeType ToZUGFeRD_TaxTypeCode(this string ReferenceCode)
		{
			return new TaxTypeCodeType() { Value = ReferenceCode };
		}
		public static string ToDotNet(this TaxTypeCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		public static TaxCategoryCodeType ToZUGFeRD_TaxCategoryCode(this string ReferenceCode)
		{
			return new TaxCategoryCodeType() { Value = ReferenceCode };
		}
		public static string ToDotNet(this TaxCategoryCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}

		#endregion
		/// <summary>
		/// Delegates to Convert.ToDecimal: a null reference gives 0, strings are parsed with the
		/// current culture, and values that cannot convert throw.
		/// </summary>
		public static decimal ToDecimal(this object value)
		{ return Convert.ToDecimal(value); }

		/// <summary>
		/// Konvertiert eine Dictionary in eine Objektinstanz. Dabei werden die Objekteigenschaften mit den Dictionary-Schlüssel abgeglichen.
		/// </summary>
		/// <typeparam name="TObject">Typ des zu erstellenden Objektes.</typeparam>
		/// <param name="value">Zu konvertierendes Objekt.</param>
		/// <returns></returns>
		public static TObject ToObject<TObject>(this Dictionary<string, object> value)
			where TObject : class, new()
		{ return ObjectHelper<TObject>.CreateFromDictionary(value); }
	}
}
