using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTia.OfficeKit.Helpers
{
    /// <summary>
    /// Builds, on first access of Value and once per enum type, a dictionary from each member to
    /// its EnumProperties. Non-enum types throw ArgumentException at that point.
    /// </summary>
    public static class EnumPropertiesCache<EnumType>
    where EnumType : IComparable, IConvertible, IFormattable
    {
        public static IReadOnlyDictionary<EnumType, EnumProperties<EnumType>> Value { get { if (_value == null) _value = _GetDictionary(); return _value; } }
        private static Dictionary<EnumType, EnumProperties<EnumType>> _value;

        private static Dictionary<EnumType, EnumProperties<EnumType>> _GetDictionary()
        {
            var myType = typeof(EnumType);
            if (myType.BaseType != typeof(Enum))
            {

                throw new ArgumentException($"{myType.FullName} muss von System.Enum abgeleitet sein.");

            }
            // Two member names sharing one numeric value yield the same value twice; only the first
            // is kept so each key occurs once.
            return ((EnumType[])Enum.GetValues(myType)).Distinct().Select(e => new EnumProperties<EnumType>(e)).ToDictionary(ep => ep.Enum);
        }
    }
}
