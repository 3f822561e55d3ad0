using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Helpers;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using OF.Zugferd;
using System;
using System.ComponentModel;

namespace IxvoTia.ZUGFeRD.V2p0
{
	/// <summary>
	/// Verschiedene Erweiterungsmethoden zur Umwandlung von .NET Datentypen zu zugferd datentypen
	/// </summary>
	internal static class ConverterExtensions
	{
		/// <summary>
		/// Matches phone or fax style numbers: an optional leading plus, then digit groups that may
		/// be separated by spaces, slashes or hyphens, with surrounding whitespace allowed. Letters
		/// or an at sign make it fail, so such values are treated as URIs below.
		/// </summary>
		private static Regex IsComNumber = new Regex(@"^\s*\+?(?>(\s|\/|\-)*[1234567890]+)+\s*$", RegexOptions.Compiled);
		/// <summary>
		/// Konvertiert das Datum ins ZUGFeRD-Datumsformat
		/// </summary>
		/// <param name="Date">Datum</param>
		/// <returns>ZUGFERD Version</returns>
		public static DateTimeType ToZUGFeRD(this DateTime? Date)
		{
			if (!Date.HasValue)
				return null;
			return ToZUGFeRD(Date.Value);
		}
		/// <summary>
		/// Konvertiert das Datum ins ZUGFeRD-Datumsformat
		/// </summary>
		/// <param name="Date">Datum</param>
		/// <returns>ZUGFERD Version</returns>
		public static DateTimeType ToZUGFeRD(this DateTime Date)
		{
			return new DateTimeType()
			{
				Item = new DateTimeTypeDateTimeString()
				{
					format = "102",
					Value = Date.ToString("yyyyMMdd")
				}
			};
		}
		/// <summary>
		/// Konvertiert ein ZUGFeRD Datum nach .NET
		/// ACHTUNG: Aktuell wird nur der Datumstyp 102 unterstützt !
		/// </summary>
		public static DateTime? ToDotNet(this DateTimeType Date)
		{
			if (Date == null || Date.Item == null || Date.Item.Value == null)
				return null;
			// Only format 102 (yyyyMMdd) is read; any other format code throws, while a missing
			// element or missing value gives null.
			if (Date.Item.format != "102")
				throw new NotSupportedException("Derzeit wird nur ZUGFeRD Datumstyp 102 unterstützt!");
			return ToDateTime(Date.Item.Value);
		}
		/// <summary>
		/// Konvertiert das Datum ins ZUGFeRD-Datumsformat
		/// </summary>
		/// <param name="Date">Datum</param>
		/// <returns>ZUGFERD Version</returns>
		public static FormattedDateTimeType ToZUGFeRD_Formatted(this DateTime? Date)
		{
			if (!Date.HasValue)
				return null;
			return ToZUGFeRD_Formatted(Date.Value);
		}
		/// <summary>
		/// Konvertiert das Datum ins ZUGFeRD-Datumsformat
		/// </summary>
		/// <param name="Date">Datum</param>
		/// <returns>ZUGFERD Version</returns>
		public static FormattedDateTimeType ToZUGFeRD_Formatted(this DateTime Date)
		{
			return new FormattedDateTimeType()
			{
				DateTimeString = new FormattedDateTimeTypeDateTimeString()
				{
					format = "102",
					Value = Date.ToString("yyyyMMdd")
				}
			};
		}
		/// <summary>
		/// Konvertiert ein ZUGFeRD Datum nach .NET
		/// ACHTUNG: Aktuell wird nur der Datumstyp 102 unterstützt !
		/// </summary>
		public static DateTime? ToDotNet(this FormattedDateTimeType Date)
		{
			if (Date == null || Date.DateTimeString == null || Date.DateTimeString.Value == null)
				return null;
			// Same rule as for DateTimeType: only format 102 is parsed.
			if (Date.DateTimeString.format != "102")
				throw new NotSupportedException("Derzeit wird nur ZUGFeRD Datumstyp 102 unterstützt!");
			return ToDateTime(Date.DateTimeString.Value);
		}
		private static DateTime? ToDateTime(this string Value)
		{
			// Surrounding whitespace is removed first, so the length check counts only the eight
			// digits yyyyMMdd, for example "20240131".
			var V2 = Value.Trim();
			if (V2.Length != 8)
				throw new FormatException(string.Format("<{0}> ist kein gültiges Datum nach Fromat-Vorgabe yyyymmdd.", V2));
			var strYear = V2.Substring(0, 4);
			var strMonth = V2.Substring(4, 2);
			var strDay = V2.Substring(6, 2);
			int year, month, day;
			// These checks cover only the ranges of each part. A day that does not exist in its
			// month, such as "20230230", passes here and then fails in the DateTime constructor
			// with an ArgumentOutOfRangeException instead of a FormatException. Year 0 behaves the
			// same way.
			if (!int.TryParse(strYear, out year) || year < 0 || year > 9999 ||
				!int.TryParse(strMonth, out month) || month < 1 || month > 12 ||
				!int.TryParse(strDay, out day) || day < 1 || day > 31)
				throw new FormatException(string.Format("<{0}> ist kein gültiges Datum nach Fromat-Vorgabe yyyymmdd.", V2));
			var t = new DateTime(year, month, day);
			return t;
		}
		/// <summary>
		/// Konvertiert das ZUGFeRD-Lieferdatum nach .NET
		/// </summary>
		/// <param name="Lieferdatum">Lieferdatum</param>
		/// <returns>Datum</returns>
		public static DateTime? ToDotNet(this SupplyChainEventType Lieferdatum)
		{
			if (Lieferdatum == null)
				return null;
			return Lieferdatum.OccurrenceDateTime.ToDotNet();
		}
		/// <summary>
		/// Konvertiert das Lieferdatum ins ZUGFeRD-Datumsformat
		/// </summary>
		/// <param name="Lieferdatum">Datum</param>
		/// <returns>ZUGFERD Version</returns>
		public static SupplyChainEventType ToZUGFeRD_LieferDatum(this DateTime? Lieferdatum)
		{
			if (!Lieferdatum.HasValue)
				return null;
			return new SupplyChainEventType()
			{
				OccurrenceDateTime = Lieferdatum.ToZUGFeRD()
			};
		}
		/// <summary>
		/// Konvertiert die TaxID ins ZuGFeRD-Schema
		/// </summary>
		/// <param name="TaxID">ID</param>
		/// <returns>ZUGFERD Version</returns>
		public static TaxRegistrationType ToZUGFeRD_TaxRegistration(this string TaxID)
		{
			if (string.IsNullOrWhiteSpace(TaxID))
				return null;
			var t = TaxID.Trim();
			// The first three characters, upper-cased, decide whether an explicit scheme prefix
			// was given; inputs shorter than three characters fall through to the default branch.
			var schemaID = t.Length >= 3 ? t.Substring(0, 3).ToUpper() : "";
			switch (schemaID)
			{
				case "VA ":
				case "VA_":
					schemaID = "VA";
					// Cuts from the trimmed input; with "VA_DE123" the result is "DE123" with
					// scheme "VA".
					t = t.Substring(schemaID.Length + 1);
					break;
				case "FC ":
				case "FC_":
					schemaID = "FC";
					t = t.Substring(schemaID.Length + 1);
					break;
				default:
					// Without a prefix the scheme is guessed: two leading word characters select
					// VA, anything else selects FC, and the whole trimmed ID is kept as the value.
					schemaID = Regex.IsMatch(TaxID.Trim(), @"^\w\w") ? "VA" : "FC";
					break;
			}
			return new TaxRegistrationType()
			{
				ID = t.ToZUGFeRD_ID(schemaID)
			};
		}
		/// <summary>
		/// Konvertiert ins Dot.Net Schema
		/// </summary>
		/// <param name="TaxID">Value</param>
		/// <returns></returns>
		public static string ToDotNet(this TaxRegistrationType TaxID)
		{
			if (TaxID == null || TaxID.ID == null)
				return null;
			string strSchema;
			var t = TaxID.ID.ToDotNet(out strSchema);
			// Returns null only when both value and scheme are empty; a value without a scheme
			// still gives "_value".
			if(string.IsNullOrEmpty(t) && string.IsNullOrEmpty(strSchema))
				return null;
			// Writes the scheme and value joined by an underscore, the same shape that
			// ToZUGFeRD_TaxRegistration recognises as a prefix, so the result can be read back in;
			// for example scheme VA with "DE123" gives "VA_DE123".
			return string.Format("{0}_{1}",strSchema,t);
		}


		/// <summary>
		/// Konvertiert einen Boolean-Wert ins ZuGFeRD-Schema
		/// </summary>
		/// <param name="Indicator">ID</param>
		/// <returns>ZUGFERD Version</returns>
		public static IndicatorType ToZUGFeRD(this bool? Indicator)
		{
			if (!Indicator.HasValue)
				return null;
			return new IndicatorType()
			{
				Item = Indicator.Value
			};
		}
		/// <summary>
		/// Konvertiert einen Boolean-Wert ins ZuGFeRD-Schema
		/// </summary>
		/// <param name="Indicator">ID</param>
		/// <returns>ZUGFERD Version</returns>
		public static IndicatorType ToZUGFeRD(this bool Indicator)
		{
			return new IndicatorType()
			{
				Item = Indicator
			};
		}
		/// <summary>
		/// Konvertiert ins Dot.Net Schema
		/// </summary>
		/// <param name="Indicator"></param>
		/// <returns></returns>
		public static bool? ToDotNet(this IndicatorType Indicator)
		{
			if (Indicator == null)
				return null;
			return Indicator.Item;
		}
		/// <summary>
		/// Konvertiert einen Text ins ZuGFeRD-Schema
		/// </summary>
		/// <param name="Text">Text</param>
		/// <returns>ZUGFERD Version</returns>
		public static TextType ToZUGFeRD(this string Text)
		{
			return new TextType() { Value = Text };
		}

		/// <summary>
		/// Konvertiert ins Dot.Net Schema
		/// </summary>
		/// <param name="Text"></param>
		/// <returns></returns>
		public static string ToDotNet(this TextType Text)
		{
			if (Text == null)
				return null;
			return Text.Value;
		}
		/// <summary>
		/// Konvertiert die Transportart ins ZuGFeRD-Schema
		/// </summary>
		/// <param name="LogisticsTransportMovement">Transportart</param>
		/// <returns>ZUGFERD Version</returns>
		public static LogisticsTransportMovementType ToZUGFeRD_LogisticsTransport(this string LogisticsTransportMovement)
		{
			return new LogisticsTransportMovementType()
			{
				ModeCode = new TransportModeCodeType() { Value = LogisticsTransportMovement }
			};
		}
		/// <summary>
		/// ToDotNet
		/// </summary>
		/// <param name="LogisticsTransportMovement"></param>
		/// <returns></returns>
		public static string ToDotNet(this LogisticsTransportMovementType LogisticsTransportMovement)
		{
			if (LogisticsTransportMovement == null || LogisticsTransportMovement.ModeCode == null)
				return null;
			return LogisticsTransportMovement.ModeCode.Value;
		}
		/// <summary>
		/// Konvertiert einen code nach zugferd
		/// </summary>
		/// <param name="Text">ID</param>
		/// <returns>ZUGFERD Version</returns>
		public static CodeType ToZUGFeRD_Code(this string Text)
		{
			return new CodeType() { Value = Text };
		}
		/// <summary>
		/// Konvertiert ins Dot.Net Schema
		/// </summary>
		/// <param name="Text"></param>
		/// <returns></returns>
		public static string ToDotNet(this CodeType Text)
		{
			if (Text == null)
				return null;
			return Text.Value;
		}
		/// <summary>
		/// Konvertiert einen String ins ZUGFeRD-Schema
		/// </summary>
		/// <param name="ID">ID</param>
		/// <returns>ZUGFERD Version</returns>
		public static IDType ToZUGFeRD_ID(this string ID, string schemeID = null)
		{
			// Returns null only when both the value and the scheme are empty, so an ID that
			// carries a scheme alone is still created.
			if (string.IsNullOrEmpty(ID) && string.IsNullOrEmpty(schemeID))
				return null;
			return new IDType() { Value = ID, schemeID = schemeID };
		}
		/// <summary>
		/// Konvertiert ins Dot.Net Schema
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static string ToDotNet(this IDType ID)
		{
			if (ID == null)
				return null;
			return ID.Value;
		}
		/// <summary>
		/// Konvertiert ins Dot.Net Schema
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public static string ToDotNet(this IDType ID,out string schemeID)
		{
			// The scheme is assigned before the null check, because an out parameter must be set
			// on every path.
			schemeID = ID == null ? null : ID.schemeID;
			if (ID == null)
				return null;
			return ID.Value;
		}
		/// <summary>
		/// Schemas
		/// </summary>
		private enum schemaIds_UnivComm
		{
			[DefaultValue("EM")]
			email,
			[DefaultValue("AU")]
			ftp
		}
		/// <summary>
		/// Konvertiert einen Wert ins ZuGFeRD-Schema
		/// </summary>
		/// <param name="Text">ID</param>
		/// <returns>ZUGFERD Version</returns>
		public static UniversalCommunicationType ToZUGFeRD_UniversalCommunication(this string Text)
		{
			if (string.IsNullOrWhiteSpace(Text))
				return null;
			// Numbers are tested first, so a value that matches the number pattern always becomes
			// CompleteNumber and never a URIID.
			if (IsComNumber.IsMatch(Text))
				return new UniversalCommunicationType()
				{
					CompleteNumber = Text.ToZUGFeRD()
				};
			var retVal = new UniversalCommunicationType()
			{
				URIID = Text.ToZUGFeRD_ID()
			};
			// E-mail addresses get scheme EM and ftp: values get AU, both read from the enum's
			// DefaultValue attributes; any other text is kept as a URIID without a scheme.
			if (GUIHelpers.IsEmailValid(Text))
				retVal.URIID.schemeID = (string)EnumProperties<schemaIds_UnivComm>.GetDefaultValue(schemaIds_UnivComm.email);
			else if (Text.StartsWith("ftp:", StringComparison.InvariantCultureIgnoreCase))
			{
				retVal.URIID.schemeID = (string)EnumProperties<schemaIds_UnivComm>.GetDefaultValue(schemaIds_UnivComm.ftp);
			}
			return retVal;
		}
		/// <summary>
		/// Stringwert
		/// </summary>
		/// <param name="Text"></param>
		/// <returns></returns>
		public static string ToDotNet(this UniversalCommunicationType Text)
		{
			// CompleteNumber takes precedence; URIID is read only when no number is present, and
			// null comes back when neither is set.
			if (Text == null || Text.CompleteNumber == null)
				return Text == null || Text.URIID == null ? null : Text.URIID.ToDotNet();
			return Text.CompleteNumber.ToDotNet();
		}
		/// <summary>
		/// Konvertiert das Amount
		/// </summary>
		public static decimal? ToDotNet(this AmountType Amount)
		{
			if (Amount == null)
				return null;
			return Amount.Value;
		}
		/// <summary>
		/// Konvertiert das Amount
		/// </summary>
		public static AmountType ToZUGFeRD(this decimal Amount, string CurrencyID = null)
		{
			return new AmountType()
			{
				Value = Amount,
				currencyID = CurrencyID
			};
		}
		/// <summary>
		/// Konvertiert das Numeric
		/// </summary>
		public static decimal? ToDotNet(this NumericType Amount)
		{
			if (Amount == null)
				return null;
			return Amount.Value;
		}
		/// <summary>
		/// Konvertiert das Numeric
		/// </summary>
		public static NumericType ToZUGFeRD_Numeric(this decimal Amount)
		{
			return new NumericType()
			{
				Value = Amount
			};
		}
		/// <summary>
		/// Konvertiert das Percent
		/// </summary>
		public static decimal? ToDotNet(this PercentType Percent)
		{
			if (Percent == null)
				return null;
			return Percent.Value;
		}
		/// <summary>
		/// Konvertiert das Percent
		/// </summary>
		public static PercentType ToZUGFeRD_Percent(this decimal Percent)
		{
			return new PercentType()
			{
				Value = Percent
			};
		}
		/// <summary>
		/// Konvertiert die Currencycode
		/// </summary>
		public static CurrencyCodeType ToZUGFeRD(this CurrencyCodeContentType? CurrencyCode)
		{
			if (!CurrencyCode.HasValue)
				return null;
			return new CurrencyCodeType()
			{
				Value = CurrencyCode.Value
			};
		}
		/// <summary>
		/// Konvertiert die Currencycode
		/// </summary>
		public static CurrencyCodeContentType? ToEnum(this CurrencyCodeType CurrencyCode)
		{
			if (CurrencyCode == null)
				return null;
			return CurrencyCode.Value;
		}
		/// <summary>
		/// Konvertiert die Currencycode
		/// </summary>
		public static CurrencyCodeType ToZUGFeRD_CC(this String CurrencyCode)
		{
			// The text is turned into the enum by Helper.GetValueFrom, and the nullable overload
			// then gives null when no enum value comes back.
			return Helper.GetValueFrom<CurrencyCodeContentType>(CurrencyCode).ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert die Currencycode
		/// </summary>
		public static string ToDotNet(this CurrencyCodeType CountryID)
		{
			if (CountryID == null)
				return null;
			// Returns the enum member name, not a display text.
			return CountryID.Value.ToString();
		}
		/// <summary>
		/// Konvertiert die Lieferbedingung nach ZuGFeRD
		/// </summary>
		public static TradeDeliveryTermsType ToZUGFeRD(this DeliveryTermsCodeContentType? DeliveryTerms)
		{
			if (!DeliveryTerms.HasValue)
				return null;
			var a= new TradeDeliveryTermsType()
			{
				DeliveryTypeCode = new DeliveryTermsCodeType()
				{
					Value = DeliveryTerms.Value
				}
			};
			return a;
		}
		/// <summary>
		/// Konvertiert die Lieferbedingung in den Enum-Wert
		/// </summary>
		public static DeliveryTermsCodeContentType? ToEnum(this TradeDeliveryTermsType DeliveryTerms)
		{
			if (DeliveryTerms == null || DeliveryTerms.DeliveryTypeCode == null)
				return null;
			var t= DeliveryTerms.DeliveryTypeCode.Value;
			return t;
		}
		/// <summary>
		/// Konvertiert die Lieferbedingung nach ZuGFeRD
		/// </summary>
		public static TradeDeliveryTermsType ToZUGFeRD_DeliveryTerms(this String DeliveryTerms)
		{
			var t = Helper.GetValueFrom<DeliveryTermsCodeContentType>(DeliveryTerms);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this TradeDeliveryTermsType DeliveryTerms)
		{
			if (DeliveryTerms == null || DeliveryTerms.DeliveryTypeCode == null)
				return null;
			return DeliveryTerms.DeliveryTypeCode.Value.ToString();
		}

		/// <summary>
		/// Konvertiert ein Land nach ZuGFeRD
		/// </summary>
		public static TradeCountryType ToZUGFeRD_TradeCountry(this CountryIDContentType? CountryID)
		{
			if (!CountryID.HasValue)
				return null;
			var a= new TradeCountryType()
			{
				ID = new CountryIDType()
				{
					Value = CountryID.Value
				}
			};
			return a;
		}
		/// <summary>
		/// Konvertiert ein Land in den Enum-Wert
		/// </summary>
		public static CountryIDContentType? ToEnum(this TradeCountryType CountryID)
		{
			if (CountryID == null || CountryID.ID == null)
				return null;
			var t= CountryID.ID.Value;
			return t;
		}
		/// <summary>
		/// Konvertiert ein Land nach ZuGFeRD
		/// </summary>
		public static TradeCountryType ToZUGFeRD_TradeCountry(this String CountryID)
		{
			var t = Helper.GetValueFrom<CountryIDContentType>(CountryID);
			return t.ToZUGFeRD_TradeCountry();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this TradeCountryType CountryID)
		{
			if (CountryID == null || CountryID.ID == null)
				return null;
			return CountryID.ID.Value.ToString();
		}
		/// <summary>
		/// Konvertiert ein Land nach ZuGFeRD
		/// </summary>
		public static CountryIDType ToZUGFeRD(this CountryIDContentType? CountryID)
		{
			if (!CountryID.HasValue)
				return null;
			var a= new CountryIDType()
			{
				Value = CountryID.Value
			}; return a;
		}
		/// <summary>
		/// Konvertiert ein Land in den Enum-Wert
		/// </summary>
		public static CountryIDContentType? ToEnum(this CountryIDType CountryID)
		{
			if (CountryID == null)
				return null;
			var t= CountryID.Value;
			return t;
		}
		/// <summary>
		/// Konvertiert ein Land nach ZuGFeRD
		/// </summary>
		public static CountryIDType ToZUGFeRD_Country(this String CountryID)
		{
			var t = Helper.GetValueFrom<CountryIDContentType>(CountryID);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this CountryIDType CountryID)
		{
			if (CountryID == null)
				return null;
			return CountryID.Value.ToString();
		}
		/// <summary>
		/// Konvertiert den Dokumentcode
		/// </summary>
		public static DocumentCodeType ToZUGFeRD(this DocumentCodeContentType? DocumentCode)
		{
			if (!DocumentCode.HasValue)
				return null;
			return new DocumentCodeType()
			{
				Value = DocumentCode.Value
			};
		}
		/// <summary>
		/// Konvertiert den Dokumentcode
		/// </summary>
		public static DocumentCodeContentType? ToEnum(this DocumentCodeType DocumentCode)
		{
			if (DocumentCode == null)
				return null;
			return DocumentCode.Value;
		}
		/// <summary>
		/// Konvertiert den Dokumentcode
		/// </summary>
		public static DocumentCodeType ToZUGFeRD_DocumentCode(this String DocumentCode)
		{
			var t = Helper.GetValueFrom<DocumentCodeContentType>(DocumentCode);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this DocumentCodeType DocumentCode)
		{
			if (DocumentCode == null)
				return null;
			return DocumentCode.Value.ToString();
		}
		/// <summary>
		/// Konvertiert den Referenzcode
		/// </summary>
		public static ReferenceCodeType ToZUGFeRD(this ReferenceCodeContentType? ReferenceCode)
		{
			if (!ReferenceCode.HasValue)
				return null;
			return new ReferenceCodeType()
			{
				Value = ReferenceCode.Value
			};
		}
		/// <summary>
		/// Konvertiert den Referenzcode
		/// </summary>
		public static ReferenceCodeContentType? ToEnum(this ReferenceCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		/// <summary>
		/// Konvertiert den Referenzcode
		/// </summary>
		public static ReferenceCodeType ToZUGFeRD_ReferenceCode(this String ReferenceCode)
		{
			var t = Helper.GetValueFrom<ReferenceCodeContentType>(ReferenceCode);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this ReferenceCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value.ToString();
		}
		/// <summary>
		/// Konvertiert den Zahlungsartcode
		/// </summary>
		public static PaymentMeansCodeType ToZUGFeRD(this PaymentMeansCodeContentType? ReferenceCode)
		{
			if (!ReferenceCode.HasValue)
				return null;
			return new PaymentMeansCodeType()
			{
				Value = ReferenceCode.Value
			};
		}
		/// <summary>
		/// Konvertiert den Zahlungsartcode
		/// </summary>
		public static PaymentMeansCodeContentType? ToEnum(this PaymentMeansCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		/// <summary>
		/// Konvertiert den Zahlungsartcode
		/// </summary>
		public static PaymentMeansCodeType ToZUGFeRD_PaymentMeansCode(this String ReferenceCode)
		{
			var t = Helper.GetValueFrom<PaymentMeansCodeContentType>(ReferenceCode);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this PaymentMeansCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value.ToString();
		}

		/// <summary>
		/// Konvertiert den Steuertypcode
		/// </summary>
		public static TaxTypeCodeType ToZUGFeRD(this TaxTypeCodeContentType? ReferenceCode)
		{
			if (!ReferenceCode.HasValue)
				return null;
			return new TaxTypeCodeType()
			{
				Value = ReferenceCode.Value
			};
		}
		/// <summary>
		/// Konvertiert den Steuertypcode
		/// </summary>
		public static TaxTypeCodeContentType? ToEnum(this TaxTypeCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		/// <summary>
		/// Konvertiert den Steuertypcode
		/// </summary>
		public static TaxTypeCodeType ToZUGFeRD_TaxTypeCode(this String ReferenceCode)
		{
			var t = Helper.GetValueFrom<TaxTypeCodeContentType>(ReferenceCode);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this TaxTypeCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value.ToString();
		}

		/// <summary>
		/// Konvertiert den Steuerkategoriecode
		/// </summary>
		public static TaxCategoryCodeType ToZUGFeRD(this TaxCategoryCodeContentType? ReferenceCode)
		{
			if (!ReferenceCode.HasValue)
				return null;
			return new TaxCategoryCodeType()
			{
				Value = ReferenceCode.Value
			};
		}
		/// <summary>
		/// Konvertiert den Steuerkategoriecode
		/// </summary>
		public static TaxCategoryCodeContentType? ToEnum(this TaxCategoryCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value;
		}
		/// <summary>
		/// Konvertiert den Steuerkategoriecode
		/// </summary>
		public static TaxCategoryCodeType ToZUGFeRD_TaxCategoryCode(this String ReferenceCode)
		{
			var t = Helper.GetValueFrom<TaxCategoryCodeContentType>(ReferenceCode);
			return t.ToZUGFeRD();
		}
		/// <summary>
		/// Konvertiert ins .Net Format
		/// </summary>
		public static string ToDotNet(this TaxCategoryCodeType ReferenceCode)
		{
			if (ReferenceCode == null)
				return null;
			return ReferenceCode.Value.ToString();
		}

		/// <summary>
		/// Konvertiert ein object in einen Decimal-Type
		/// </summary>
		/// <param name="value">Eine Übersetzung wird nur durchgeführt, wenn der übergebenen Parameter IConvertible implementiert wird.</param>
		/// <returns>Das konvertierte Ergebnis</returns>
		public static decimal ToDecimal(this object value)
		{
			// Goes through Convert.ToDecimal, so null gives 0, and a value that is neither
			// IConvertible nor null throws InvalidCastException.
			return System.Convert.ToDecimal(value);
		}
	}
}
