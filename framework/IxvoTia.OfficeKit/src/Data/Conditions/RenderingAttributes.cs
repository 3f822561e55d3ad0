/*
 * Attaches SQL format patterns to the ConditionObjects enum members and reads them back. The
 * attribute classes form a chain: ACCESS derives from WHERE, WHERE from ParameterAsObject, and
 * ParameterAsObject from COMMON, while EXPRESSION derives directly from COMMON. A lookup for one
 * attribute class falls back along that chain. ConditionObjectProperties wraps one enum value and
 * resolves its pattern by reflection on the enum field.
 */
namespace IxvoTia.OfficeKit.Data.Conditions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using Newtonsoft.Json;
    using IxvoTia.OfficeKit.Helpers;
    using IxvoTia.OfficeKit.Data.Conditions.Objects;


    /// <summary>
    /// Abstract root that holds the pattern string. It also marks where the fallback walk in
    /// GetRenderingPattern stops.
    /// </summary>
    public abstract class StringRenderingAttribute
    : Attribute
    {
        private string _FormatPattern;
        public StringRenderingAttribute(string FormatPattern)
        {
            _FormatPattern = FormatPattern;
        }
        public string FormatPattern
        {
            get
            {
                return _FormatPattern;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class COMMON_RenderingAttribute
        : StringRenderingAttribute
    {
        public COMMON_RenderingAttribute(string FormatPattern) : base(FormatPattern) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ParameterAsObject_RenderingAttribute
        : COMMON_RenderingAttribute
    {
        public ParameterAsObject_RenderingAttribute(string FormatPattern) : base(FormatPattern) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class WHERE_RenderingAttribute
        : ParameterAsObject_RenderingAttribute
    {
        public WHERE_RenderingAttribute(string FormatPattern) : base(FormatPattern) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ACCESS_RenderingAttribute
        : WHERE_RenderingAttribute
    {
        public ACCESS_RenderingAttribute(string FormatPattern) : base(FormatPattern) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EXPRESSION_RenderingAttribute
        : COMMON_RenderingAttribute
    {
        public EXPRESSION_RenderingAttribute(string FormatPattern) : base(FormatPattern) { }
    }

    public sealed class ConditionObjectProperties
        : EnumProperties<ConditionObjects>
    {
        /// <summary>
        /// Gibt die Attribute aller ConditionObjects Elemente als Array zurück
        /// </summary>
        /// <returns>Array der Attribute</returns>
        public static ConditionObjectProperties[] GetAll()
        {
            // Creates one properties object per enum value, in the order that Enum.GetValues
            // returns the values.
            ConditionObjects[] vals = (ConditionObjects[])System.Enum.GetValues(typeof(ConditionObjects));
            ConditionObjectProperties[] ret = new ConditionObjectProperties[vals.Length];
            for (int cnt = 0; cnt < vals.Length; cnt++)
            {
                ret[cnt] = new ConditionObjectProperties(vals[cnt]);
            }
            return ret;

        }
        /// <summary>
        /// Erzeugt ein Objekt mit den Attributen des übergebenen ConditionObjects Element
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ConditionObjectProperties Get(ConditionObjects value)
        {
            return new ConditionObjectProperties(value);
        }

        protected ConditionObjectProperties(ConditionObjects value) : base(value) { }

        public static string GetRenderingPattern<PatternSourceType>(ConditionObjects value)
            where PatternSourceType : StringRenderingAttribute
        {
            // The enum value's name selects its field, and the field's attributes carry the
            // patterns.
            FieldInfo Enum = typeof(ConditionObjects).GetField(value.ToString());
            Type SourceType = typeof(PatternSourceType);
            StringRenderingAttribute[] pa
                = (StringRenderingAttribute[])Enum.GetCustomAttributes(SourceType, false);

            // Moves to the attribute's base class until an attribute is found on the field. The
            // walk stops once the current class derives directly from StringRenderingAttribute.
            // For example, asking for ACCESS_RenderingAttribute tries ACCESS, then WHERE, then
            // ParameterAsObject, and finally COMMON.
            while (pa.Length == 0 && SourceType.BaseType != typeof(StringRenderingAttribute))
            {
                SourceType = SourceType.BaseType;
                pa = (StringRenderingAttribute[])Enum.GetCustomAttributes(SourceType, false);
            }

            // When no attribute exists anywhere on the chain, the result is null rather than an
            // exception, so callers must handle a missing pattern.
            if (pa.Length == 0)
                return null;

            return pa[0].FormatPattern;
        }

        /// <summary>
        /// Applies the static lookup to the enum value that this object wraps.
        /// </summary>
        public string  GetRenderingPattern<PatternSourceType>()
            where PatternSourceType : StringRenderingAttribute
        {
            return GetRenderingPattern<PatternSourceType>(this.Enum);
        }
    }
}
