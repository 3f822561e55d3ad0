using System;
using System.Linq;
using KI = IxvoTia.ZUGFeRD.V2p3p0;
using static IxvoTia.ZUGFeRD.V2p3p0.ConverterExtensions;
using System.Collections.Generic;
using System.Reflection;

namespace OF.Zugferd
{
    internal static class Helper
    {
        /// <summary>
        /// Conversion table shared by every method here; in the code shown, entries are added only
        /// by the static constructor below.
        /// </summary>
        static Translator Translations = new Translator();
        static Helper()
        {
            // Each structural type gets two entries: ToDictionary for the outbound direction, and
            // SetFromDictionary starting from default(T) for the inbound one. The leaf entries
            // that follow differ in null handling: the bool and DateTime variants call .Value and
            // throw InvalidOperationException when the extension yields null, while the bool? and
            // DateTime? variants pass null through. A null SupplyChainEventType gives a null
            // DateTime?, a DateTime? without value gives no event, and a blank or whitespace IBAN
            // or BIC string gives no account or institution object.
            Translations
                .Add<KI.CrossIndustryInvoiceType, Dictionary<string, object>>(a => ObjectHelper<KI.CrossIndustryInvoiceType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.CrossIndustryInvoiceType>(a => ObjectHelper<KI.CrossIndustryInvoiceType>.SetFromDictionary(default(KI.CrossIndustryInvoiceType), a))

                .Add<KI.ExchangedDocumentContextType, Dictionary<string, object>>(a => ObjectHelper<KI.ExchangedDocumentContextType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.ExchangedDocumentContextType>(a => ObjectHelper<KI.ExchangedDocumentContextType>.SetFromDictionary(default(KI.ExchangedDocumentContextType), a))

                .Add<KI.DocumentContextParameterType, Dictionary<string, object>>(a => ObjectHelper<KI.DocumentContextParameterType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.DocumentContextParameterType>(a => ObjectHelper<KI.DocumentContextParameterType>.SetFromDictionary(default(KI.DocumentContextParameterType), a))

                .Add<KI.ExchangedDocumentType, Dictionary<string, object>>(a => ObjectHelper<KI.ExchangedDocumentType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.ExchangedDocumentType>(a => ObjectHelper<KI.ExchangedDocumentType>.SetFromDictionary(default(KI.ExchangedDocumentType), a))

                .Add<KI.NoteType, Dictionary<string, object>>(a => ObjectHelper<KI.NoteType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.NoteType>(a => ObjectHelper<KI.NoteType>.SetFromDictionary(default(KI.NoteType), a))

                .Add<KI.CodeType, Dictionary<string, object>>(a => ObjectHelper<KI.CodeType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.CodeType>(a => ObjectHelper<KI.CodeType>.SetFromDictionary(default(KI.CodeType), a))

                .Add<KI.SupplyChainTradeTransactionType, Dictionary<string, object>>(a => ObjectHelper<KI.SupplyChainTradeTransactionType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.SupplyChainTradeTransactionType>(a => ObjectHelper<KI.SupplyChainTradeTransactionType>.SetFromDictionary(default(KI.SupplyChainTradeTransactionType), a))

                .Add<KI.SupplyChainTradeLineItemType, Dictionary<string, object>>(a => ObjectHelper<KI.SupplyChainTradeLineItemType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.SupplyChainTradeLineItemType>(a => ObjectHelper<KI.SupplyChainTradeLineItemType>.SetFromDictionary(default(KI.SupplyChainTradeLineItemType), a))

                .Add<KI.HeaderTradeAgreementType, Dictionary<string, object>>(a => ObjectHelper<KI.HeaderTradeAgreementType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.HeaderTradeAgreementType>(a => ObjectHelper<KI.HeaderTradeAgreementType>.SetFromDictionary(default(KI.HeaderTradeAgreementType), a))

                .Add<KI.ProcuringProjectType, Dictionary<string, object>>(a => ObjectHelper<KI.ProcuringProjectType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.ProcuringProjectType>(a => ObjectHelper<KI.ProcuringProjectType>.SetFromDictionary(default(KI.ProcuringProjectType), a))

                .Add<KI.HeaderTradeDeliveryType, Dictionary<string, object>>(a => ObjectHelper<KI.HeaderTradeDeliveryType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.HeaderTradeDeliveryType>(a => ObjectHelper<KI.HeaderTradeDeliveryType>.SetFromDictionary(default(KI.HeaderTradeDeliveryType), a))

                .Add<KI.HeaderTradeSettlementType, Dictionary<string, object>>(a => ObjectHelper<KI.HeaderTradeSettlementType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.HeaderTradeSettlementType>(a => ObjectHelper<KI.HeaderTradeSettlementType>.SetFromDictionary(default(KI.HeaderTradeSettlementType), a))

                .Add<KI.TradeSettlementPaymentMeansType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeSettlementPaymentMeansType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeSettlementPaymentMeansType>(a => ObjectHelper<KI.TradeSettlementPaymentMeansType>.SetFromDictionary(default(KI.TradeSettlementPaymentMeansType), a))

                .Add<KI.TradeSettlementFinancialCardType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeSettlementFinancialCardType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeSettlementFinancialCardType>(a => ObjectHelper<KI.TradeSettlementFinancialCardType>.SetFromDictionary(default(KI.TradeSettlementFinancialCardType), a))

                .Add<KI.CreditorFinancialAccountType, Dictionary<string, object>>(a => ObjectHelper<KI.CreditorFinancialAccountType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.CreditorFinancialAccountType>(a => ObjectHelper<KI.CreditorFinancialAccountType>.SetFromDictionary(default(KI.CreditorFinancialAccountType), a))

                .Add<KI.TradeTaxType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeTaxType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeTaxType>(a => ObjectHelper<KI.TradeTaxType>.SetFromDictionary(default(KI.TradeTaxType), a))

                .Add<KI.SpecifiedPeriodType, Dictionary<string, object>>(a => ObjectHelper<KI.SpecifiedPeriodType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.SpecifiedPeriodType>(a => ObjectHelper<KI.SpecifiedPeriodType>.SetFromDictionary(default(KI.SpecifiedPeriodType), a))

                .Add<KI.TradeAllowanceChargeType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeAllowanceChargeType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeAllowanceChargeType>(a => ObjectHelper<KI.TradeAllowanceChargeType>.SetFromDictionary(default(KI.TradeAllowanceChargeType), a))

                .Add<KI.TradePaymentTermsType, Dictionary<string, object>>(a => ObjectHelper<KI.TradePaymentTermsType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradePaymentTermsType>(a => ObjectHelper<KI.TradePaymentTermsType>.SetFromDictionary(default(KI.TradePaymentTermsType), a))

                .Add<KI.TradeSettlementHeaderMonetarySummationType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeSettlementHeaderMonetarySummationType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeSettlementHeaderMonetarySummationType>(a => ObjectHelper<KI.TradeSettlementHeaderMonetarySummationType>.SetFromDictionary(default(KI.TradeSettlementHeaderMonetarySummationType), a))

                .Add<KI.TradeAccountingAccountType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeAccountingAccountType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeAccountingAccountType>(a => ObjectHelper<KI.TradeAccountingAccountType>.SetFromDictionary(default(KI.TradeAccountingAccountType), a))

                .Add<KI.TradePartyType, Dictionary<string, object>>(a => ObjectHelper<KI.TradePartyType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradePartyType>(a => ObjectHelper<KI.TradePartyType>.SetFromDictionary(default(KI.TradePartyType), a))

                .Add<KI.TradeAddressType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeAddressType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeAddressType>(a => ObjectHelper<KI.TradeAddressType>.SetFromDictionary(default(KI.TradeAddressType), a))

                .Add<KI.TradeContactType, Dictionary<string, object>>(a => ObjectHelper<KI.TradeContactType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.TradeContactType>(a => ObjectHelper<KI.TradeContactType>.SetFromDictionary(default(KI.TradeContactType), a))

                .Add<KI.LegalOrganizationType, Dictionary<string, object>>(a => ObjectHelper<KI.LegalOrganizationType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.LegalOrganizationType>(a => ObjectHelper<KI.LegalOrganizationType>.SetFromDictionary(default(KI.LegalOrganizationType), a))

                .Add<KI.ReferencedDocumentType, Dictionary<string, object>>(a => ObjectHelper<KI.ReferencedDocumentType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.ReferencedDocumentType>(a => ObjectHelper<KI.ReferencedDocumentType>.SetFromDictionary(default(KI.ReferencedDocumentType), a))

                .Add<KI.BinaryObjectType, Dictionary<string, object>>(a => ObjectHelper<KI.BinaryObjectType>.ToDictionary(a))
                .Add<Dictionary<string, object>, KI.BinaryObjectType>(a => ObjectHelper<KI.BinaryObjectType>.SetFromDictionary(default(KI.BinaryObjectType), a))

                .Add<KI.TextType, string>(a => a.ToDotNet())
                .Add<string, KI.TextType>(a => a.ToZUGFeRD())

                .Add<KI.CodeType, string>(a => a.ToDotNet())
                .Add<string, KI.CodeType>(a => a.ToZUGFeRD_Code())

                .Add<KI.UniversalCommunicationType, string>(a => a.ToDotNet())
                .Add<string, KI.UniversalCommunicationType>(a => a.ToZUGFeRD_UniversalCommunication())

                .Add<KI.IndicatorType, bool>(a => a.ToDotNet().Value)
                .Add<bool, KI.IndicatorType>(a => a.ToZUGFeRD())

                .Add<KI.IndicatorType, bool?>(a => a.ToDotNet())
                .Add<bool?, KI.IndicatorType>(a => a.ToZUGFeRD())

                .Add<KI.DateTimeType, DateTime>(a => a.ToDotNet().Value)
                .Add<DateTime, KI.DateTimeType>(a => a.ToZUGFeRD())

                .Add<KI.DateTimeType, DateTime?>(a => a.ToDotNet())
                .Add<DateTime?, KI.DateTimeType>(a => a.ToZUGFeRD())

                .Add<KI.FormattedDateTimeType, DateTime>(a => a.ToDotNet().Value)
                .Add<DateTime, KI.FormattedDateTimeType>(a => a.ToZUGFeRD_Formatted())

                .Add<KI.FormattedDateTimeType, DateTime?>(a => a.ToDotNet())
                .Add<DateTime?, KI.FormattedDateTimeType>(a => a.ToZUGFeRD_Formatted())

                .Add<KI.SupplyChainEventType, DateTime>
                (a => a.OccurrenceDateTime.ToDotNet().Value)

                .Add<DateTime, KI.SupplyChainEventType>
                (a => new KI.SupplyChainEventType { OccurrenceDateTime = a.ToZUGFeRD() })

                .Add<KI.SupplyChainEventType, DateTime?>
                (a => a?.OccurrenceDateTime.ToDotNet())

                .Add<DateTime?, KI.SupplyChainEventType>
                (a => !a.HasValue ? null : new KI.SupplyChainEventType { OccurrenceDateTime = a.ToZUGFeRD() })

                .Add<KI.TaxRegistrationType, string>(a => a.ToDotNet())
                .Add<string, KI.TaxRegistrationType>(a => a.ToZUGFeRD_TaxRegistration())

                .Add<Dictionary<string, object>, KI.TaxRegistrationType[]>
                (a =>
                {
                    // Starts as null and is filled only through the setter handed to the wrapper;
                    // if SetDirectFrom never calls it, the translation returns null.
                    KI.TaxRegistrationType[] result = null;
                    // The getter and setter close over the local result, so the array the wrapper
                    // builds from the dictionary ends up in result.
                    new ArrayTypeWrapper<KI.TaxRegistrationType>
                    (
                        () => result,
                        b => result = b
                    ).SetDirectFrom
                    (
                        a,
                        b => b != null
                    );
                    // Hands back whatever the wrapper stored, possibly null.
                    return result;
                })

                .Add<KI.IDType, string>(a => a.ToDotNet())
                .Add<string, KI.IDType>(a => a.ToZUGFeRD_ID())

                .Add<KI.IDType, Tuple<string, string>>
                (a =>
                {
                    var schemeID = default(string);
                    // Item1 is the ID text and Item2 its scheme; the reverse entry reads them in
                    // the same order, so an IDType with text "X1" and scheme "S1" round-trips
                    // through Tuple("X1", "S1").
                    return new Tuple<string, string>(a.ToDotNet(out schemeID), schemeID);
                })

                .Add<Tuple<string, string>, KI.IDType>
                (a => a.Item1.ToZUGFeRD_ID(a.Item2))

                .Add<Dictionary<string, object>, KI.IDType[]>
                (a =>
                {
                    // Same pattern as the TaxRegistrationType array above: the wrapper writes the
                    // built array back through the closure, and the result stays null otherwise.
                    KI.IDType[] result = null;
                    new ArrayTypeWrapper<KI.IDType>
                    (
                        () => result,
                        b => result = b
                    ).SetDirectFrom
                    (
                        a,
                        b => b != null
                    );
                    // May be null when nothing was set.
                    return result;
                })

                .Add<KI.DebtorFinancialAccountType, string>(a => a?.IBANID.ToDotNet())
                .Add<string, KI.DebtorFinancialAccountType>(a => !string.IsNullOrWhiteSpace(a) ? new KI.DebtorFinancialAccountType { IBANID = a.ToZUGFeRD_ID() } : null)

                .Add<KI.CreditorFinancialInstitutionType, string>(a => a?.BICID.ToDotNet())
                .Add<string, KI.CreditorFinancialInstitutionType>(a => !string.IsNullOrWhiteSpace(a) ? new KI.CreditorFinancialInstitutionType { BICID = a.ToZUGFeRD_ID() } : null)

                .Add<KI.TradeCountryType, string>(a => a.ToDotNet())
                .Add<string, KI.TradeCountryType>(a => a.ToZUGFeRD_TradeCountry())


                .Add<KI.CountryIDType, string>(a => a.ToDotNet())
                .Add<string, KI.CountryIDType>(a => a.ToZUGFeRD_Country())

                .Add<KI.DocumentCodeType, string>(a => a.ToDotNet())
                .Add<string, KI.DocumentCodeType>(a => a.ToZUGFeRD_DocumentCode())

                .Add<KI.CurrencyCodeType, string>(a => a.ToDotNet())
                .Add<string, KI.CurrencyCodeType>(a => a.ToZUGFeRD_CC())

                .Add<KI.ReferenceCodeType, string>(a => a.ToDotNet())
                .Add<string, KI.ReferenceCodeType>(a => a.ToZUGFeRD_ReferenceCode())

                .Add<KI.PaymentMeansCodeType, string>(a => a.ToDotNet())
                .Add<string, KI.PaymentMeansCodeType>(a => a.ToZUGFeRD_PaymentMeansCode())
                ;
        }

        /// <summary>
        /// Returns null both when no member matches and when the match is not of EnumType, so
        /// callers cannot tell those cases apart.
        /// </summary>
        public static EnumType? GetValueFrom<EnumType>(string v)
            where EnumType : struct, IConvertible, IComparable, IFormattable
        {
            // The non-generic lookup returns a boxed member or null; the type test below turns
            // null into a null result.
            var value = GetValueFrom(typeof(EnumType), v);
            if (value is EnumType)
                return (EnumType)value;
            return null;
        }

        /// <summary>
        /// Scans the public fields of the type and returns the first constant whose name, or whose
        /// XmlEnum name, equals the trimmed text, ignoring case. For a member Net declared with
        /// [XmlEnum("n-v")], both " net " and "N-V" yield Net. A failed match returns null.
        /// </summary>
        public static object GetValueFrom(Type EnumType, string v)
        {
            // Surrounding whitespace is dropped before any comparison; null stays null.
            if (v != null)
                v = v.Trim();

            // Field order decides which member wins when several match.
            return EnumType.GetFields().ToArray()
                .Where(fd =>
                {
                    // Enum members are literal static fields, while the instance field that holds
                    // an enum's value is not, so this keeps only the members.
                    if (!fd.IsLiteral)
                        return false;

                    // With a null v this comparison is false.
                    if (fd.Name.Equals(v, StringComparison.OrdinalIgnoreCase))
                        return true;

                    // Lets the serialized XML spelling match as well as the member name.
                    var xmlEnum = fd.GetCustomAttribute<System.Xml.Serialization.XmlEnumAttribute>();
                    if (xmlEnum != null)
                        if (string.Equals(xmlEnum.Name, v, StringComparison.OrdinalIgnoreCase))
                            return true;

                    // Neither the name nor the XmlEnum name matched.
                    return false;
                })
                .Select(fd => fd.GetValue(null))
                .FirstOrDefault();
        }
        /// <summary>
        /// Turns a KI object into a dictionary through the table; values of any other type come
        /// back unchanged. When t is null, the runtime type of value picks the translation.
        /// </summary>
        internal static object ToDotNet(object value, Type t)
        {
            // A null value short-circuits only when no type is given; with a type it still reaches
            // the lookup.
            if (value == null)
                if (t == null)
                    return null;

            if (t == null)
                t = value.GetType();

            // Only types in the same namespace as CrossIndustryInvoiceType are translated, and
            // only toward Dictionary<string, object>.
            if (t.Namespace == typeof(KI.CrossIndustryInvoiceType).Namespace)
            {
                // The indexer returns null for an unregistered pair, and calling DynamicInvoke on
                // it would throw.
                return Translations[t, typeof(Dictionary<string, object>)].DynamicInvoke(value);
            }
            // Non-KI values, such as strings or numbers, are returned as they are.
            return value;
        }
        /// <summary>
        /// Tries conversions in a fixed order: a direct table entry, then a table entry for the
        /// element type wrapped in a one-element array, then plain assignment, then
        /// Convert.ChangeType. A null value or a null target type yields null.
        /// </summary>
        internal static object ToZUGFeRD(object value, Type t)
        {
            if (value == null)
                return null;
            if (t == null)
                return null;

            // The lookup uses the runtime type. A boxed bool? or DateTime? has the runtime type of
            // its underlying struct, so the bool and DateTime entries are the ones found here.
            Type tFrom = value.GetType();

            // Covers exact pairs, including Dictionary to TaxRegistrationType[] or IDType[],
            // before the array step.
            var translation = Translations[tFrom, t];
            if (translation != null)
                return translation.DynamicInvoke(value);

            // For example, a string with target TradeCountryType[] finds no direct entry but finds
            // string to TradeCountryType, giving an array holding that single element.
            if (t.IsArray)
            {
                Type s = t.GetElementType();
                translation = Translations[tFrom, s];
                if (translation != null)
                {
                    // Created with the element type, so the array has the exact type the caller
                    // asked for.
                    var result = Array.CreateInstance(s, 1);
                    result.SetValue(translation.DynamicInvoke(value), 0);
                    return result;
                }
            }

            // No translation exists, but the value already fits the target, for example a string
            // when string is requested.
            if (t.IsAssignableFrom(tFrom))
                return value;

            // Last resort for IConvertible values such as int to decimal; values that cannot be
            // converted make it throw.
            return Convert.ChangeType(value, t);
        }

        /// <summary>
        /// Rounds to max places with Math.Round's default to-even midpoint rule, then adds a zero
        /// carrying max decimals. Decimal addition keeps the larger scale, so the result always
        /// shows at least max places: 1.5M with max 2 gives 1.50, and 2.345M gives 2.34.
        /// </summary>
        internal static decimal SetDecimals(this decimal d, int max = 2)
        {
            // Math.Round accepts only 0 to 28 places and throws ArgumentOutOfRangeException for
            // anything else.
            var result = Math.Round(d, max);
            switch (max)
            {
                // Cases 0 to 4 use literal zeros whose scale equals the case.
                case 0:
                    return result + 0M;
                case 1:
                    return result + 0.0M;
                case 2:
                    return result + 0.00M;
                case 3:
                    return result + 0.000M;
                case 4:
                    return result + 0.0000M;
                default:
                    if (max < 0)
                        throw new ArgumentOutOfRangeException(nameof(max));
                    // Builds the zero for larger counts, e.g. max 6 gives "0.000000" parsed with
                    // the invariant culture, so a comma decimal separator in the current culture
                    // cannot break the parse.
                    var _max = decimal.Parse("0." + new string('0', max), System.Globalization.CultureInfo.InvariantCulture);
                    return result + _max;
            }
        }

        /// <summary>
        /// Typed access to a table entry; Do reads the table on every access and is null when the
        /// pair was never registered.
        /// </summary>
        private static class translate<from, to>
        {
            public static Func<from, to> Do => Translations.Get<from, to>();
        }
        /// <summary>
        /// Keys are Tuple&lt;Type, Type&gt;, whose equality compares both items, so a freshly built
        /// tuple finds an existing entry.
        /// </summary>
        private class Translator : Dictionary<Tuple<Type, Type>, Delegate>
        {
            /// <summary>
            /// Returns the same instance so registrations can be chained; any exception, such as a
            /// duplicate key, is swallowed and leaves the existing entry in place.
            /// </summary>
            public Translator Add<from, to>(Func<from, to> translate)
            {
                try
                {
                    Add(new Tuple<Type, Type>(typeof(from), typeof(to)), translate);
                }
                catch (Exception)
                {
                }
                return this;
            }
            /// <summary>
            /// Keeps the two-argument form out of the public surface of Translator and forwards it
            /// to the dictionary.
            /// </summary>
            private new void Add(Tuple<Type, Type> key, Delegate value)
            {
                base.Add(key, value);
            }
            /// <summary>
            /// Returns null instead of throwing when the pair is missing, which lets ToZUGFeRD try
            /// its fallbacks.
            /// </summary>
            public Delegate this[Type from, Type to]
            {
                get
                {
                    return TryGetValue(new Tuple<Type, Type>(from, to), out Delegate result) ? result : null;
                }
            }
            /// <summary>
            /// Casting a missing (null) entry gives null; a stored entry was added as Func&lt;from,
            /// to&gt; under these same types, so the cast matches.
            /// </summary>
            public Func<from, to> Get<from, to>()
            {
                return (Func<from, to>)this[typeof(from), typeof(to)];
            }
        }
    }
}
