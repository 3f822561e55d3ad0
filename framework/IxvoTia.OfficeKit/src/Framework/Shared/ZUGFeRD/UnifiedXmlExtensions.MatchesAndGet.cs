/*
 * Compares strings loosely and reads dictionary entries as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD
{
    public static partial class UnifiedXmlExtensions
    {
        /// <summary>
        /// True when any testee matches; an empty list gives false.
        /// </summary>
        public static bool MatchesAny(this string value, params string[] testees)
        {
            return testees.Any(t => value.Matches(t));
        }
        /// <summary>
        /// Null matches only null; otherwise both sides are trimmed and compared ignoring case
        /// under the current culture, so " Abc" matches "abc ".
        /// </summary>
        public static bool Matches(this string value, string testee)
        {
            if (value == null)
                return testee == null;

            if (testee == null)
                return false;

            return value.Trim().Equals(testee.Trim(),StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Returns null for a null dictionary, a missing key or a null value, and otherwise the
        /// value's ToString result.
        /// </summary>
        public static string Get(this Dictionary<string, object> d, string key)
        {
            if (d == null || !d.TryGetValue(key, out object o) || o == null)
                return null;
            return o.ToString();
        }
    }
}
