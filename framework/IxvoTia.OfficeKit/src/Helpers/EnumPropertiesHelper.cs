/*
 * Reads reflection metadata of enum members (DescriptionAttribute, EnumDisplayTextAttribute,
 * DefaultValueAttribute or any other attribute type) and converts integers, default values or
 * texts back to enum members. EnumProperties wraps one enum value and caches its texts on first
 * access, while its static methods repeat the reflection on every call. GetAll and GetDictionary
 * return the shared instances held by EnumPropertiesCache, and ConvertToEnum searches those
 * instances, so repeated conversions reuse cached texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;


namespace IxvoTia.OfficeKit.Helpers
{
    public abstract class EnumPropertiesBase
    {
        public abstract string EnumText { get; }
        public abstract string Display { get; }
        public abstract string Description { get; }
        public abstract int Integer { get; }
        public abstract object DefaultValue { get; }
    }
    public class EnumProperties<EnumType> : EnumPropertiesBase
        where EnumType : IComparable, IConvertible, IFormattable
    {
        #region statics
        #region GetDescription
        #region overloads
        public static string GetDescription(EnumType value)
        {
            // The field is found by the member name that ToString yields. An undefined value or a
            // flag combination formats as a number or as "A, B", finds no field and falls back to
            // that text: (E)5 gives "5".
            var fi = typeof(EnumType).GetField(value.ToString());
            if (fi == null) return value.ToString();
            var attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(DescriptionAttribute), false);
            if (attributes.Length == 0) return value.ToString();
            return attributes[0].Description;
        }
        #endregion

        #endregion

        #region GetDisplay
        #region overloads
        public static string GetDisplay(EnumType value)
        {
            var fi = typeof(EnumType).GetField(value.ToString());
            if (fi == null) return value.ToString();
            var attributes =
                (EnumDisplayTextAttribute[])fi.GetCustomAttributes(
                typeof(EnumDisplayTextAttribute), false);
            if (attributes.Length == 0) return value.ToString();
            return attributes[0].DisplayText;
        }
        #endregion

        #endregion

        #region GetDefaultValue
        #region overloads
        public static object GetDefaultValue(EnumType value)
        {
            var fi = typeof(EnumType).GetField(value.ToString());
            // A boxed default decimal? is plain null, so both an unmatched field and a member
            // without DefaultValueAttribute give null.
            if (fi == null) return default(decimal?);
            var attributes =
                (DefaultValueAttribute[])fi.GetCustomAttributes(
                typeof(DefaultValueAttribute), false);
            if (attributes.Length == 0) return default(decimal?);
            return attributes[0].Value;
        }
        #endregion

        #endregion

        #region GetAll
        public static EnumProperties<EnumType>[] GetAll()
        {
            return EnumPropertiesCache<EnumType>.Value.Values.ToArray();
        }
        public static IReadOnlyDictionary<EnumType,EnumProperties<EnumType>> GetDictionary()
        {
            return EnumPropertiesCache<EnumType>.Value;
        }
        #endregion

        #region Get
        public static EnumProperties<EnumType> Get(EnumType value)
        {
            // Performs the same type check as the cache; unlike GetAll, it creates a new instance
            // that is not stored in the cache.
            if (typeof(EnumType).BaseType != typeof(System.Enum))
            {
                throw new ArgumentException($"{typeof(EnumType).FullName} muss von System.Enum abgeleitet sein.");
            }
            return new EnumProperties<EnumType>(value);
        }
        #endregion
        #endregion
        #region ctors
        internal protected EnumProperties(EnumType value)
        {
            this._Enum = value;
        }
        #endregion
        #region props
        #region Description
        /// <summary>
        /// The lookup runs on the first read, and its result is kept if it is not null.
        /// </summary>
        public override string Description
        {
            get
            {
                if (_Description == null) _Description = GetDescription(this.Enum);
                return this._Description;
            }
        }
        private string _Description;
        #endregion

        #region Display
        public override string Display
        {
            get
            {
                if (_Display == null) _Display = GetDisplay(this.Enum);
                return this._Display;
            }
        }
        private string _Display;
        #endregion

        #region Integer
        /// <summary>
        /// Convert.ToInt32 throws OverflowException for a value of a long-based or uint-based enum
        /// that lies outside the int range.
        /// </summary>
        public override int Integer
        {
            get
            {
                // Gebe den Integer-Wert zurück

                return Convert.ToInt32(_Enum, CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region DefaultValue
        public override object DefaultValue
        {
            get
            {
                // A member without DefaultValueAttribute yields null, which is not kept, so the
                // reflection lookup repeats on every read.
                if (_DefaultValue == null) _DefaultValue = GetDefaultValue(this.Enum);
                return this._DefaultValue;
            }
        }
        private object _DefaultValue;
        #endregion

        #region Enum
        public EnumType Enum
        {
            get
            {
                return this._Enum;
            }
            protected set { _Enum = value; }
        }
        private EnumType _Enum;
        #endregion

        #region EnumText
        public override string EnumText
        {
            get { return this.Enum.ToString(); }
        }
        #endregion
        #endregion

        #region attribute accessor
        public AttributeType GetAttribute<AttributeType>() where AttributeType : Attribute
        {
            return GetAttribute<AttributeType>(this.Enum);
        }
        public AttributeType[] GetAttributes<AttributeType>() where AttributeType : Attribute
        {
            return GetAttributes<AttributeType>(this.Enum);
        }

        public static AttributeType GetAttribute<AttributeType>(EnumType value) where AttributeType : Attribute
        {
            var atts = GetAttributes<AttributeType>(value);
            if (atts.Length == 0) return null;
            return atts[0];
        }
        /// <summary>
        /// Returns every attribute of the requested type on the member's field, ignoring inherited
        /// ones, or an empty array when there are none.
        /// </summary>
        public static AttributeType[] GetAttributes<AttributeType>(EnumType value) where AttributeType : Attribute
        {
            return (AttributeType[])typeof(EnumType).GetField(value.ToString()).
                GetCustomAttributes(typeof(AttributeType), false);
        }
        #endregion

        #region ConvertToEnum
        /// <summary>
        /// The bits choose which lookups ConvertToEnum tries for input that is not an int; Standard
        /// sets no bit, which leaves only the member-name match for strings.
        /// </summary>
        [Flags]
        public enum ConvertFlags
        {
            Standard = 0,
            Display = 1,
            DefaultValue = 2,
            Description = 4
        }
        /// <summary>
        /// An int goes straight through Enum.ToObject, even when no member has that value, and null
        /// gives default. Next comes a DefaultValue match through object.Equals, which also
        /// compares types, so a boxed 5L does not match a default of 5. Strings are then compared,
        /// case-sensitively and ordinally, with the member name, the display text and the
        /// description. A string "2" is matched as text, not parsed as a number. Anything unmatched
        /// yields default(EnumType).
        /// </summary>
        public static EnumType ConvertToEnum(object input, ConvertFlags convertBy = ConvertFlags.Display | ConvertFlags.DefaultValue)
        {
            // Wurde der Integer erkannt? Wenn ja, mache eine Konvertierung
            if (input is int)
            {
                return (EnumType)System.Enum.ToObject(typeof(EnumType), input);
            }

            if (input == null) return default(EnumType);

            // Starts as a wrapper of the default member; each search below reassigns it, and when
            // no search runs, the final check still returns the default member.
            EnumProperties<EnumType> result = new EnumProperties<EnumType>(default(EnumType));
            var enumProperties = EnumProperties<EnumType>.GetAll();
            // DefaultValue suchen
            if (convertBy.HasFlag(ConvertFlags.DefaultValue))
            {
                result = enumProperties.Where(a => object.Equals(a.DefaultValue, input)).FirstOrDefault();
                if (result != null) return result.Enum;
            }
            if (input is string)
            {
                // Textliche Werte suchen
                result = enumProperties.Where(a => a.EnumText.Equals(input))
                    .FirstOrDefault();
                if (result != null) return result.Enum;
                if (convertBy.HasFlag(ConvertFlags.Display))
                {
                    // Display Text suchen
                    result = enumProperties.Where(a => a.Display.Equals(input))
                        .FirstOrDefault();
                    if (result != null) return result.Enum;
                }

                if (convertBy.HasFlag(ConvertFlags.Description))
                {
                    // Beschreibungstext suchen
                    result = enumProperties.Where(a => a.Description.Equals(input))
                        .FirstOrDefault();
                    if (result != null) return result.Enum;
                }
            }

            // Wenn alles erfolglos war, default-Wert
            if (result != null) return result.Enum;

            return default(EnumType);
        }


        #endregion
    }

    #region Atts
    /// <summary>
    /// Display text for one enum member, read by GetDisplay; only one may be placed on each member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class EnumDisplayTextAttribute : Attribute
    {
        private string displayText { get; set; }

        public EnumDisplayTextAttribute(string DisplayText)
        {
            this.displayText = DisplayText;
        }

        public string DisplayText
        {
            get { return this.displayText; }
        }
    }
    #endregion
}
