/*
 * Holds the lookup logic behind the XML extension methods as replaceable delegates. They test an
 * element's name and value, collect every descendant whose local name equals an ID regardless of
 * case and namespace, and map those elements to their text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace IxvoTia.OfficeKit.Framework.Shared.ZUGFeRD
{
    public static partial class UnifiedXmlExtensions
    {
        /// <summary>
        /// Compares the literal local name "id" case-sensitively and the whole text exactly, unlike
        /// the case-insensitive child lookup below.
        /// </summary>
        internal static Func<XElement, string, bool> _MatchesID = (a, ID) => a.Name.LocalName.Equals("id") && a.Value.Equals(ID);
        internal static Func<XContainer, string, IEnumerable<XElement>> _GetChildrenWithID = (parent, ID) => parent.Descendants().Where(e => e.Name.LocalName.Equals(ID, StringComparison.OrdinalIgnoreCase));
        internal static Func<XContainer, string, IEnumerable<string>> _GetValuesWithID = (parent, ID) => parent.GetChildrenWithID(ID).Select(e => e.Value);
    }
}
