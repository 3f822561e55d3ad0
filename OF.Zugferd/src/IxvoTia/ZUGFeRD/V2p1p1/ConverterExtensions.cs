using System;
using System.Text.RegularExpressions;
using IxvoTia.OfficeKit.Helpers;
using System.ComponentModel;
using IxvoTia.Wo5.GUITools;
using OF.Zugferd;

namespace IxvoTia.ZUGFeRD.V2p1p1 {
    internal static class ConverterExtensions {        

        /// <summary>
        /// A missing date yields no element at all, instead of an empty DateTimeType.
        /// </summary>
        public static DateTimeType ToZUGFeRD(this System.Nullable<System.DateTime> Date) {
            if (!Date.HasValue)
                return null;
            return ToZUGFeRD(Date.Value);
        }
        /// <summary>
        /// Format code 102 is paired with the pattern yyyyMMdd, so 31 January 2024 becomes
        /// "20240131".
        /// </summary>
        public static DateTimeType ToZUGFeRD(this System.DateTime Date) {
            return new DateTimeType() { Item = new DateTimeTypeDateTimeString() { format = "102", Value = Date.ToString("yyyyMMdd") } };
        }
        /// <summary>
        /// Item may hold a DateTime or a string. Any other type, or an empty string, gives null.
        /// Unlike the FormattedDateTimeType overload, the format attribute is not checked here.
        /// </summary>
        public static System.Nullable<System.DateTime> ToDotNet(this DateTimeType Date) {
            if (Date == null || Date.Item == null || (!(Date.Item is System.DateTime) && (!(Date.Item is string) || string.IsNullOrEmpty((string)Date.Item))))
                return null;

            // String items are parsed as yyyyMMdd through ToDateTime, which throws FormatException
            // on bad input.
            if (Date.Item is string)
                return ToDateTime((string)Date.Item);
            return (System.DateTime)Date.Item;
        }
        public static FormattedDateTimeType ToZUGFeRD_Formatted(this System.Nullable<System.DateTime> Date) {
            if (!Date.HasValue)
                return null;
            return ToZUGFeRD_Formatted(Date.Value);
        }
        public static FormattedDateTimeType ToZUGFeRD_Formatted(this System.DateTime Date) {
            return new FormattedDateTimeType() { DateTimeString = new FormattedDateTimeTypeDateTimeString() { format = "102", Value = Date.ToString("yyyyMMdd") } };
        }
        public static System.Nullable<System.DateTime> ToDotNet(this FormattedDateTimeType Date) {
            if (Date == null || Date.DateTimeString == null || Date.DateTimeString.Value == null)
                return null;
            // Reading rejects any format code other than 102 with NotSupportedException, while
            // writing only ever produces 102. Files from other sources that use other codes
            // therefore fail here.
            if (Date.DateTimeString.format != "102")
                throw new NotSupportedException("Derzeit wird nur ZUGFeRD Datumstyp 102 unterstützt!");
            return ToDateTime(Date.DateTimeString.Value);
        }
        /// <summary>
        /// Callers must pass a non-null string, because Trim is called without a check. The value
        /// is split by position after trimming: "20240131" gives yyyy "2024", mm "01" and dd "31".
        /// </summary>
        static System.Nullable<System.DateTime> ToDateTime(this string Value) {
            // https://de.wikipedia.org/wiki/ZUGFeRD
            // udn.206: Dokumentdatum: Format 102: Jahr/Monat/Tag (numerisch, 8-stellig)

            string str = Value.Trim();
            // Any length other than 8, such as "2024131" or "2024-01-31", is rejected before
            // parsing.
            if (str.Length != 8)
                throw new FormatException(string.Format("<{0}> ist kein gültiges Datum nach Fromat-Vorgabe yyyymmdd.", str));

            string yyyy = str.Substring(0, 4), mm = str.Substring(4, 2), dd = str.Substring(6, 2);
            int year, day, month;
            // The checks cover each part on its own: year 0–9999, month 1–12 and day 1–31. A
            // combination such as "20230230" passes them.
            if (!int.TryParse(yyyy, out year) || year < 0 || year > 9999 || !int.TryParse(mm, out month) || month < 1 || month > 12 || !int.TryParse(dd, out day) || day < 1 || day > 31)
                throw new FormatException(string.Format("<{0}> ist kein gültiges Datum nach Fromat-Vorgabe yyyymmdd.", str));

            // Dates that passed the range checks but do not exist, such as February 30 or year 0,
            // make this constructor throw ArgumentOutOfRangeException instead of FormatException.
            return new System.DateTime(year, month, day);   
        }
        /// <summary>
        /// Reads the delivery date from OccurrenceDateTime, so the DateTimeType rules above apply.
        /// </summary>
        public static System.Nullable<System.DateTime> ToDotNet(this SupplyChainEventType Lieferdatum) {
            if (Lieferdatum != null)
                return ToDotNet(Lieferdatum.OccurrenceDateTime);
            return null;
        }
        /// <summary>
        /// Wraps the date in a supply chain event. No date yields no event.
        /// </summary>
        public static SupplyChainEventType ToZUGFeRD_LieferDatum(this System.Nullable<System.DateTime> Lieferdatum) {
            if (!Lieferdatum.HasValue)
                return null;
            return new SupplyChainEventType() { OccurrenceDateTime = ToZUGFeRD(Lieferdatum) };
        }
        /// <summary>
        /// Converts a tax ID string into a registration whose ID carries a scheme. Blank input
        /// yields null. For "VA_DE123", the prefix "VA_" is removed, giving scheme VA and value
        /// "DE123". Without a recognised prefix, the whole trimmed string is kept and the scheme is
        /// guessed.
        /// </summary>
        public static TaxRegistrationType ToZUGFeRD_TaxRegistration(this string TaxID) {
            // https://www.unece.org/cefact/codelistvs/cl/UNTDID-1153.html
            // https://wiki.windev.com/UN_List_of_Identifier_Schemes

            if (string.IsNullOrWhiteSpace(TaxID))
                return null;

            // The prefix check uses the first three characters in upper case, so "va_" also
            // matches. Strings shorter than three characters get "" and take the default branch.
            string TaxIDString = TaxID.Trim(), sId = TaxIDString.Length >= 3 ? TaxIDString.Substring(0, 3).ToUpper() : "";
            switch (sId) {
                case "VA ":
                case "VA_":
                    sId = "VA";
                    // The value is cut from the trimmed string, so surrounding whitespace is not
                    // kept in the value.
                    TaxIDString = TaxIDString.Substring(sId.Length + 1);
                    break;
                case "FC ":
                case "FC_":
                    sId = "FC";
                    // Cuts the prefix plus its separator, which is three characters.
                    TaxIDString = TaxIDString.Substring(sId.Length + 1);
                    break;
                default:
                    // \w matches letters, digits and underscore. So both "DE123" and "12345" get
                    // scheme VA, and only input such as "1/234", whose first two characters are
                    // not both word characters, gets FC.
                    sId = Regex.IsMatch(TaxID.Trim(), "^\\w\\w") ? "VA" : "FC";
                    break;
            }

            return new TaxRegistrationType() { ID = ToZUGFeRD_ID(TaxIDString, sId) };
        }
        /// <summary>
        /// Rebuilds the prefixed form that ToZUGFeRD_TaxRegistration accepts, so scheme VA and
        /// value "DE123" give "VA_DE123". A missing scheme gives a leading "_".
        /// </summary>
        public static string ToDotNet(this TaxRegistrationType TaxID) {
            if (TaxID == null || TaxID.ID == null)
                return null;
            string schemeID;
            string Value = ToDotNet(TaxID.ID, out schemeID);
            if(string.IsNullOrEmpty(Value) && string.IsNullOrEmpty(schemeID))
                return null;
            return $"{schemeID}_{Value}";
        }
        /// <summary>
        /// An absent bool yields no IndicatorType.
        /// </summary>
        public static IndicatorType ToZUGFeRD(this System.Nullable<bool> Indicator) {
            if (!Indicator.HasValue)
                return null;
            return new IndicatorType() { Item = Indicator.Value };
        }

        public static IndicatorType ToZUGFeRD(this bool Indicator) {
            return new IndicatorType() { Item = Indicator };
        }
        public static System.Nullable<bool> ToDotNet(this IndicatorType Indicator) {
            if (Indicator == null)
                return null;
            return Indicator.Item;
        }
        /// <summary>
        /// Always creates a TextType, even for a null string. Callers must skip empty values
        /// themselves.
        /// </summary>
        public static TextType ToZUGFeRD(this string Text) {
            return new TextType() { Value = Text };
        }
        public static string ToDotNet(this TextType Text) {
            if (Text == null)
                return null;
            return Text.Value;
        }
        /// <summary>
        /// The string becomes the mode code unchanged. A null string still creates the movement
        /// element.
        /// </summary>
        public static LogisticsTransportMovementType ToZUGFeRD_LogisticsTransport(this string LogisticsTransportMovement) {
            return new LogisticsTransportMovementType() { ModeCode = new TransportModeCodeType() { Value = LogisticsTransportMovement } };
        }
        public static string ToDotNet(this LogisticsTransportMovementType LogisticsTransportMovement) {
            if (LogisticsTransportMovement == null|| LogisticsTransportMovement.ModeCode == null)
                return null;
            return LogisticsTransportMovement.ModeCode.Value;
        }
        /// <summary>
        /// Like the text wrapper, this always creates a CodeType, even for null input.
        /// </summary>
        public static CodeType ToZUGFeRD_Code(this string Text) {
            return new CodeType() { Value = Text };
        }
        public static string ToDotNet(this CodeType Text) {
            if (Text == null)
                return null;
            return Text.Value;
        }
        /// <summary>
        /// Null is returned only when both the value and the scheme are empty, so a scheme with an
        /// empty value still creates an ID.
        /// </summary>
        public static IDType ToZUGFeRD_ID(this string ID, string schemeID = null) {
            if (string.IsNullOrEmpty(ID) && string.IsNullOrEmpty(schemeID))
                return null;
            return new IDType() { Value = ID, schemeID = schemeID};
        }
        /// <summary>
        /// The scheme is dropped. Use the out overload when it is needed.
        /// </summary>
        public static string ToDotNet(this IDType ID) {
            if (ID == null)
                return null;
            return ID.Value;
        }
        /// <summary>
        /// The scheme is set before the null check, so callers always get a defined out value.
        /// </summary>
        public static string ToDotNet(this IDType ID, out string schemeID) {
            schemeID = ID == null ? null : ID.schemeID;
            if (ID == null)
                return null;
            return ID.Value;
        }
        static Regex IsComNumber = new Regex(@"^\s*\+?(\s|\/|\-)*[1234567890]+((\s|\/|\-)+[1234567890]+)*\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Enum members carry scheme codes in DefaultValue attributes, which are read through
        /// EnumProperties.
        /// </summary>
        enum schemaIds_UnivComm {
            [DefaultValue("EM")]
            email
            ,
            [DefaultValue("AU")]
            ftp
        }
        /// <summary>
        /// Phone-like text becomes CompleteNumber. Everything else becomes a URIID without a
        /// scheme, except text that starts with "ftp:" and is not a valid e-mail, which gets the
        /// scheme tied to the ftp member.
        /// </summary>
        public static UniversalCommunicationType ToZUGFeRD_UniversalCommunication(this string Text) {
            if (string.IsNullOrWhiteSpace(Text))
                return null;

            if(IsComNumber.IsMatch(Text)) 
                return new UniversalCommunicationType() { CompleteNumber = ToZUGFeRD(Text) };

            var result = new UniversalCommunicationType() { URIID = ToZUGFeRD_ID(Text) };
            if (!GUIHelpers.IsEmailValid(Text) && Text.StartsWith("ftp:", StringComparison.InvariantCultureIgnoreCase))
                result.URIID.schemeID = (string)EnumProperties<schemaIds_UnivComm>.GetDefaultValue(schemaIds_UnivComm.ftp);

            return result;
        }
        /// <summary>
        /// CompleteNumber wins when both parts are set. Otherwise the URIID value is returned, and
        /// its scheme is lost.
        /// </summary>
        public static string ToDotNet(this UniversalCommunicationType Text) {
            if (Text == null || Text.CompleteNumber == null) {
                if (Text == null || Text.URIID == null)
                    return null;
                else
                    return Text.URIID.ToDotNet();
            }
            return Text.CompleteNumber.ToDotNet();
        }
        public static decimal? ToDotNet(this AmountType Amount) {
            if (Amount == null)
                return null;
            return Amount.Value;
        }
        /// <summary>
        /// currencyID stays null when no currency is given.
        /// </summary>
        public static AmountType ToZUGFeRD(this decimal  Amount, string CurrencyID = null) {
            return new AmountType() { Value = Amount, currencyID = CurrencyID };
        }
        public static decimal? ToDotNet(this NumericType Amount) { 
            if (Amount == null)
                return null;
            return Amount.Value;
        }
        public static NumericType ToZUGFeRD_Numeric(this decimal Amount) {
            return new NumericType() { Value = Amount };
        }
        public static decimal? ToDotNet(this PercentType Percent) {
            if (Percent == null)
                return null;
            return Percent.Value;
        }
        public static PercentType ToZUGFeRD_Percent(this decimal Percent) {
            return new PercentType() { Value = Percent };
        }
        public static CurrencyCodeType ToZUGFeRD(this CurrencyCodeContentType? CurrencyCode) {
            if (!CurrencyCode.HasValue)
                return null;
            return new CurrencyCodeType() { Value = CurrencyCode.Value };
        }
        public static CurrencyCodeContentType? ToEnum(this CurrencyCodeType CurrencyCode) {
            if (CurrencyCode == null)
                return null;
            return CurrencyCode.Value;
        }
        /// <summary>
        /// The parsed value goes through the nullable overload, so a null result from GetValueFrom
        /// yields null instead of an element.
        /// </summary>
        public static CurrencyCodeType ToZUGFeRD_CC(this string CurrencyCode) {
            return ToZUGFeRD(Helper.GetValueFrom<CurrencyCodeContentType>(CurrencyCode));
        }
        /// <summary>
        /// Despite the parameter name, this reads a currency code. The result is the enum member
        /// name.
        /// </summary>
        public static string ToDotNet(this CurrencyCodeType CountryID) {
            if (CountryID == null)
                return null;
            return CountryID.Value.ToString();
        }
        public static TradeDeliveryTermsType ToZUGFeRD(this DeliveryTermsCodeContentType? DeliveryTerms) {
            if (!DeliveryTerms.HasValue)
                return null;
            return new TradeDeliveryTermsType() { DeliveryTypeCode = new DeliveryTermsCodeType() { Value = DeliveryTerms.Value } };
        }
        public static DeliveryTermsCodeContentType? ToEnum(this TradeDeliveryTermsType DeliveryTerms) {
            if (DeliveryTerms == null || DeliveryTerms.DeliveryTypeCode == null)
                return null;
            return DeliveryTerms.DeliveryTypeCode.Value;
        }
        public static TradeDeliveryTermsType ToZUGFeRD_DeliveryTerms(this string DeliveryTerms) {
            return ToZUGFeRD(Helper.GetValueFrom<DeliveryTermsCodeContentType>(DeliveryTerms));
        }
        public static string ToDotNet(this TradeDeliveryTermsType DeliveryTerms) {
            if (DeliveryTerms == null || DeliveryTerms.DeliveryTypeCode == null)
                return null;
            return DeliveryTerms.DeliveryTypeCode.Value.ToString();
        }
        /// <summary>
        /// Wraps the country code one level deeper than ToZUGFeRD_Country, inside
        /// TradeCountryType.ID.
        /// </summary>
        public static TradeCountryType ToZUGFeRD_TradeCountry(this CountryIDContentType? CountryID) {
            if (!CountryID.HasValue)
                return null;
            return new TradeCountryType() { ID = new CountryIDType() { Value = CountryID.Value } };
        }
        public static CountryIDContentType? ToEnum(this TradeCountryType CountryID) {
            if (CountryID == null || CountryID.ID == null)
                return null;
            return CountryID.ID.Value;
        }
        public static TradeCountryType ToZUGFeRD_TradeCountry(this string CountryID) {
            return ToZUGFeRD_TradeCountry(Helper.GetValueFrom<CountryIDContentType>(CountryID));
        }
        public static string ToDotNet(this TradeCountryType CountryID) {
            if (CountryID == null || CountryID.ID == null)
                return null;
            return CountryID.ID.Value.ToString();
        }
        public static CountryIDType ToZUGFeRD(this CountryIDContentType? CountryID) {
            if (!CountryID.HasValue)
                return null;
            return new CountryIDType() { Value = CountryID.Value };
        }
        public static CountryIDContentType? ToEnum(this CountryIDType CountryID) {
            if (CountryID == null)
                return null;
            return CountryID.Value;
        }
        public static CountryIDType ToZUGFeRD_Country(this string CountryID) {
            return ToZUGFeRD(Helper.GetValueFrom<CountryIDContentType>(CountryID));
        }
        public static string ToDotNet(this CountryIDType CountryID) {
            if (CountryID == null)
                return null;
            return CountryID.Value.ToString();
        }
        public static DocumentCodeType ToZUGFeRD(this DocumentCodeContentType?  DocumentCode) {
            if (!DocumentCode.HasValue)
                return null;
            return new DocumentCodeType() { Value = DocumentCode.Value};
        }
        public static DocumentCodeContentType? ToEnum(this DocumentCodeType DocumentCode) {
            if (DocumentCode == null)
                return null;
            return DocumentCode.Value;
        }
        public static DocumentCodeType ToZUGFeRD_DocumentCode(this string DocumentCode) {
            return ToZUGFeRD(Helper.GetValueFrom<DocumentCodeContentType>(DocumentCode));
        }
        public static string ToDotNet(this DocumentCodeType DocumentCode) {
            if (DocumentCode == null)
                return null;
            return DocumentCode.Value.ToString();
        }
        public static ReferenceCodeType ToZUGFeRD(this ReferenceCodeContentType? ReferenceCode) {
            if (!ReferenceCode.HasValue)
                return null;
            return new ReferenceCodeType() { Value = ReferenceCode.Value };
        }
        public static ReferenceCodeContentType? ToEnum(this ReferenceCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value;
        }
        public static ReferenceCodeType ToZUGFeRD_ReferenceCode(this string ReferenceCode) {
            return ToZUGFeRD(Helper.GetValueFrom<ReferenceCodeContentType>(ReferenceCode));
        }
        public static string ToDotNet(this ReferenceCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value.ToString();
        }
        public static PaymentMeansCodeType ToZUGFeRD(this PaymentMeansCodeContentType? ReferenceCode) {
            if (!ReferenceCode.HasValue)
                return null;
            return new PaymentMeansCodeType() { Value = ReferenceCode.Value };
        }
        public static PaymentMeansCodeContentType? ToEnum(this PaymentMeansCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value;
        }
        public static PaymentMeansCodeType ToZUGFeRD_PaymentMeansCode(this string ReferenceCode) {
            return ToZUGFeRD(Helper.GetValueFrom<PaymentMeansCodeContentType>(ReferenceCode));
        }
        public static string ToDotNet(this PaymentMeansCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value.ToString();
        }
        public static TaxTypeCodeType ToZUGFeRD(this TaxTypeCodeContentType? ReferenceCode) {
            if (!ReferenceCode.HasValue)
                return null;
            return new TaxTypeCodeType() { Value = ReferenceCode.Value };
        }
        public static TaxTypeCodeContentType? ToEnum(this TaxTypeCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value;
        }
        public static TaxTypeCodeType ToZUGFeRD_TaxTypeCode(this string ReferenceCode) {
            return ToZUGFeRD(Helper.GetValueFrom<TaxTypeCodeContentType>(ReferenceCode));
        }
        public static string ToDotNet(this TaxTypeCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value.ToString();
        }
        public static TaxCategoryCodeType ToZUGFeRD(this TaxCategoryCodeContentType? ReferenceCode) {
            if (!ReferenceCode.HasValue)
                return null;
            return new TaxCategoryCodeType() { Value = ReferenceCode.Value };
        }
        public static TaxCategoryCodeContentType? ToEnum(this TaxCategoryCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value;
        }
        public static TaxCategoryCodeType ToZUGFeRD_TaxCategoryCode(this string ReferenceCode) {
            return ToZUGFeRD(Helper.GetValueFrom<TaxCategoryCodeContentType>(ReferenceCode));
        }
        public static string ToDotNet(this TaxCategoryCodeType ReferenceCode) {
            if (ReferenceCode == null)
                return null;
            return ReferenceCode.Value.ToString();
        }
        /// <summary>
        /// Convert.ToDecimal returns 0 for null and parses strings with the current culture's
        /// number format.
        /// </summary>
        public static decimal ToDecimal(this object value) {
            return Convert.ToDecimal(value);
        }
    }
}
