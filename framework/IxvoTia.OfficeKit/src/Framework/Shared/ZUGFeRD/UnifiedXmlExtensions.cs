/*
 * Reads typed values from XML by element local name, using the first matching descendant in
 * document order. A missing element or text that does not parse yields null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD
{
    public static partial class UnifiedXmlExtensions
    {
        public static DateTime? TryGetDateTime(this XContainer e, string ID)
        {
            // The date and int parsers use the current culture, while the decimal parser below
            // uses the invariant culture.
            if (DateTime.TryParse(e.GetValuesWithID(ID).FirstOrDefault(), out DateTime result))
                return result;
            return null;
        }
        public static int? TryGetInt32(this XContainer e, string ID)
        {
            if (int.TryParse(e.GetValuesWithID(ID).FirstOrDefault(), out int result))
                return result;
            return null;
        }
        public static decimal? TryGetDecimal(this XContainer e, string ID)
        {
            // NumberStyles.Currency allows a sign, thousands separators, a decimal point and a
            // currency symbol, so "1,234.50" parses as 1234.50.
            if (decimal.TryParse(e.GetValuesWithID(ID).FirstOrDefault(), NumberStyles.Currency, CultureInfo.InvariantCulture.NumberFormat, out decimal result))
                return result;
            return null;
        }
        /// <summary>
        /// Returns the first match's text, which includes the text of its nested elements, or null
        /// when nothing matches.
        /// </summary>
        public static string GetString(this XContainer e, string ID)
        {
            return e.GetValuesWithID(ID).FirstOrDefault();
        }

        /// <summary>
        /// Thin wrappers, so reassigning the delegates in the other part of this class changes what
        /// these methods do.
        /// </summary>
        public static bool MatchesID(this XElement e, string ID) => _MatchesID(e, ID);
        public static IEnumerable<XElement> GetChildrenWithID(this XContainer parent, string ID) => _GetChildrenWithID(parent, ID);
        public static IEnumerable<string> GetValuesWithID(this XContainer parent, string ID) => _GetValuesWithID(parent, ID);
    }
}
