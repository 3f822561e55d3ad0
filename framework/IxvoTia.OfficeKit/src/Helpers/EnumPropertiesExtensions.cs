/*
 * Lets any enum value read its cached properties as extension methods: each one looks the value up
 * in EnumPropertiesCache and forwards to the EnumProperties found there.
 */
using System;

namespace IxvoTia.OfficeKit.Helpers
{
    public static class EnumPropertiesExtensions
    {
        public static string GetDescription<EnumType>(this EnumType value)
            where EnumType : IComparable, IConvertible, IFormattable
        {
            // A value that is not a key of the cache, such as (E)99 for an undefined number or a
            // combination of flag members, gives null here rather than the fallback text that
            // EnumProperties.GetDescription would return.
            if (!EnumPropertiesCache<EnumType>.Value.TryGetValue(value, out var enumProperty)) return null;
            return enumProperty.Description;
        }

        public static string GetDisplay<EnumType>(this EnumType value)
            where EnumType : IComparable, IConvertible, IFormattable
        {
            if (!EnumPropertiesCache<EnumType>.Value.TryGetValue(value, out var enumProperty)) return null;
            return enumProperty.Display;
        }

        public static object GetDefaultValue<EnumType>(this EnumType value)
            where EnumType : IComparable, IConvertible, IFormattable
        {
            // A missing key and a member without DefaultValueAttribute both give null.
            if (!EnumPropertiesCache<EnumType>.Value.TryGetValue(value, out var enumProperty)) return null;
            return enumProperty.DefaultValue;
        }

        public static AttributeType GetAttribute<EnumType, AttributeType>(this EnumType value)
            where EnumType : IComparable, IConvertible, IFormattable
            where AttributeType : Attribute
        {
            if (!EnumPropertiesCache<EnumType>.Value.TryGetValue(value, out var enumProperty)) return null;

            return enumProperty.GetAttribute<AttributeType>();
        }

        public static AttributeType[] GetAttributes<EnumType, AttributeType>(this EnumType value)
            where EnumType : IComparable, IConvertible, IFormattable
            where AttributeType : Attribute
        {
            if (!EnumPropertiesCache<EnumType>.Value.TryGetValue(value, out var enumProperty)) return null;
            return enumProperty.GetAttributes<AttributeType>();
        }
    }
}
