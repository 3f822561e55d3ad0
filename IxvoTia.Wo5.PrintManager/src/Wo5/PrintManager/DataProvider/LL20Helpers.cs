/*
 * Maps .NET value types and parsed OfficeKit column descriptions to field definitions for the
 * evrilix reporting library. ColumnConverter turns one parse result into parallel arrays of name
 * postfixes, value getters, LlFieldType values and .NET data types, one entry per exposed field,
 * using the type table built in the static constructor. Image columns read their bytes through a
 * bitmap EfficiencyCache from CreateByteArray2BitmapCache, so the image, width and height fields
 * of a row can share one decoded bitmap. EfficiencyCache reads the two caching thresholds declared
 * here on every cached access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;

using evrilix.Reporting;

using OF.Zugferd.ExtraSettings;

namespace IxvoTia.Wo5.PrintManager.DataProvider
{
    //**************************************************************************************************************************************************
    //**************************************************************************************************************************************************
    internal static partial class LL20Helpers
    {
        //**********************************************************************************************************************************************
        //**********************************************************************************************************************************************
        private static Dictionary<Type, LlFieldType> _Types2FieldTypesDictionary = new Dictionary<Type, LlFieldType>();

        /// <summary>
        /// Nullable forms are listed separately because typeof(int?) and typeof(int) are different
        /// dictionary keys. Any type missing here is handled by the fallback in GetFieldTypeFor.
        /// </summary>
        static LL20Helpers()
        {
            _Types2FieldTypesDictionary.Add(typeof(bool), LlFieldType.Boolean);
            _Types2FieldTypesDictionary.Add(typeof(bool?), LlFieldType.Boolean);

            _Types2FieldTypesDictionary.Add(typeof(byte), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(Int16), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(Int32), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(Int64), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(UInt16), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(UInt32), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(UInt64), LlFieldType.Numeric_Integer);

            _Types2FieldTypesDictionary.Add(typeof(byte?), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(Int16?), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(Int32?), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(Int64?), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(UInt16?), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(UInt32?), LlFieldType.Numeric_Integer);
            _Types2FieldTypesDictionary.Add(typeof(UInt64?), LlFieldType.Numeric_Integer);

            _Types2FieldTypesDictionary.Add(typeof(Single), LlFieldType.Numeric);
            _Types2FieldTypesDictionary.Add(typeof(double), LlFieldType.Numeric);
            _Types2FieldTypesDictionary.Add(typeof(decimal), LlFieldType.Numeric);

            _Types2FieldTypesDictionary.Add(typeof(Single?), LlFieldType.Numeric);
            _Types2FieldTypesDictionary.Add(typeof(double?), LlFieldType.Numeric);
            _Types2FieldTypesDictionary.Add(typeof(decimal?), LlFieldType.Numeric);

            _Types2FieldTypesDictionary.Add(typeof(DateTime), LlFieldType.Date);
            _Types2FieldTypesDictionary.Add(typeof(String), LlFieldType.Text);
            _Types2FieldTypesDictionary.Add(typeof(byte[]), LlFieldType.Date);
        }
        //**********************************************************************************************************************************************
        //** liefert das Resultat des Parsers auf OfficeKits Namenszeichenkette und liefert gleichzeitig auch die propertie für
        //** - Anzeigewert/Ausdrucken/Exportieren (für das Display eines "normalen" Property-Wertes  oder
        //** - image-Ausgabe unter LL
        //**********************************************************************************************************************************************
        internal static float MinReaccessFactorCaching = 0.75F;
        /// <summary>
        /// Read together with MinReaccessFactorCaching by EfficiencyCache.GetCachedImpl. Each time
        /// the creation count reaches one below a multiple of this interval, caching is dropped if
        /// re-accesses per creation fall under the factor.
        /// </summary>
        internal static int CheckCacheEfficiencyIntervall = 100;
        /// <summary>
        /// Returns the extended column name and fills the out arrays, whose entries at the same
        /// index together describe one field: postfix, getter, report field type and .NET type. For
        /// field names starting with an underscore, except _sorting in any letter case, it returns
        /// null and leaves all out arrays null.
        /// </summary>
        public static String ColumnConverter(OfficeKit.Shared.DataColumnParser.DataColumnParseResult Result, System.Type ValueType, bool IsNullable, OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer Settings, EfficiencyCache<byte[], Bitmap> ImageCache
                                                , out string[] Name_Postfixes
                                                , out OfficeKitDataColumnWrapper.GetContentDelegate[] Getters
                                                , out LlFieldType[] FieldTypes
                                                , out System.Type[] FieldDataTypes)
        {
            Getters = null;
            Name_Postfixes = null;
            FieldTypes = null;
            FieldDataTypes = null;

            List<String> LL_Name_Postfixes = new List<string>();
            List<OfficeKitDataColumnWrapper.GetContentDelegate> LL_Getters = new List<OfficeKitDataColumnWrapper.GetContentDelegate>();
            List<LlFieldType> LL_DataTypes = new List<LlFieldType>();
            List<Type> LL_FieldDataTypes = new List<Type>();

            if (Result.IDType == OfficeKit.Shared.DataColumnParser.IDTypes.LLFieldName)
            {
                if (Result.DataColumnName.StartsWith("_") && Result.DataColumnName.ToLower() != "_sorting")
                {//** multiple and or calucated values
                    return null;
                }
                else
                {
                    switch (Result.GridColumnType)
                    {
                        // Percent columns expose two fields: the raw value under the plain name
                        // and a _Percent text field. Example: if GetPercentFormat returns 0.00 %,
                        // the getter formats each value with {0:0.00 %}.
                        case OfficeKit.Shared.DataColumnParser.ColumnTypes.Percent:
                            LL_Name_Postfixes.Add("");
                            LL_Getters.Add(UnchangedGetter);
                            LL_DataTypes.Add(GetFieldTypeFor(ValueType));
                            LL_FieldDataTypes.Add(GetFieldDataTypeFor(ValueType, IsNullable));

                            string FormatPercent = OfficeKit.Shared.FloatFormatHelpers.GetPercentFormat(Result.TypeNumParameter, Settings);
                            FormatPercent = "{0:" + FormatPercent + "}";
                            LL_Name_Postfixes.Add("_Percent");
                            // The lambda captures FormatPercent, so the format is built once per
                            // column, not once per row.
                            LL_Getters.Add((input) =>
                            {
                                return FormatStringGetter(input, FormatPercent);
                            });
                            LL_DataTypes.Add(LlFieldType.Text_DenyWordWrap);
                            LL_FieldDataTypes.Add(typeof(string));
                            break;

                        // Same two-field shape as Percent, with a _Currency text field formatted
                        // from the currency format.
                        case OfficeKit.Shared.DataColumnParser.ColumnTypes.Currency:
                            string FormatCurrency = OfficeKit.Shared.FloatFormatHelpers.GetCurrencyFormat(Result.TypeNumParameter, Settings);
                            FormatCurrency = "{0:" + FormatCurrency + "}";
                            LL_Name_Postfixes.Add("");
                            LL_Getters.Add(UnchangedGetter);
                            LL_DataTypes.Add(GetFieldTypeFor(ValueType));
                            LL_FieldDataTypes.Add(GetFieldDataTypeFor(ValueType, IsNullable));

                            LL_Name_Postfixes.Add("_Currency");
                            LL_Getters.Add(((input) =>
                            {
                                return FormatStringGetter(input, FormatCurrency);
                            }));
                            LL_DataTypes.Add(LlFieldType.Text_DenyWordWrap);
                            LL_FieldDataTypes.Add(typeof(string));
                            break;

                        // Text columns are declared as RTF with string data, whatever ValueType
                        // is.
                        case OfficeKit.Shared.DataColumnParser.ColumnTypes.Text:
                            LL_Name_Postfixes.Add("");
                            LL_Getters.Add(UnchangedGetter);
                            LL_DataTypes.Add(LlFieldType.RTF);
                            LL_FieldDataTypes.Add(typeof(string));
                            break;

                        // Bitmap columns expose three fields that share ImageCache: the image, its
                        // width as _W and its height as _H. Width and height are typed int, or
                        // int? when the column is nullable.
                        case OfficeKit.Shared.DataColumnParser.ColumnTypes.Bitmap:
                            LL_Name_Postfixes.Add("");
                            LL_Getters.Add((input) => { return ImageGetter(input, ImageCache); });
                            LL_DataTypes.Add(LlFieldType.Drawing);
                            LL_FieldDataTypes.Add(GetFieldDataTypeFor(ValueType, IsNullable));

                            LL_Name_Postfixes.Add("_W");
                            LL_Getters.Add((input) => { return ImageWidthGetter(input, ImageCache); });
                            LL_DataTypes.Add(LlFieldType.Numeric_Integer);
                            LL_FieldDataTypes.Add(GetFieldDataTypeFor(typeof(int), IsNullable));

                            LL_Name_Postfixes.Add("_H");
                            LL_Getters.Add((input) => { return ImageHeightGetter(input, ImageCache); });
                            LL_DataTypes.Add(LlFieldType.Numeric_Integer);
                            LL_FieldDataTypes.Add(GetFieldDataTypeFor(typeof(int), IsNullable));
                            break;

                        default:
                            LL_Name_Postfixes.Add("");
                            LL_Getters.Add(UnchangedGetter);
                            LL_DataTypes.Add(GetFieldTypeFor(ValueType));
                            LL_FieldDataTypes.Add(GetFieldDataTypeFor(ValueType, IsNullable));
                            break;
                    }
                }
            }
            else
            {
                // Any other ID type yields a single unchanged field, and HasPrefix is cleared on
                // the caller's parse result.
                Result.HasPrefix = false;
                LL_Name_Postfixes.Add("");
                LL_Getters.Add(UnchangedGetter);
                LL_DataTypes.Add(GetFieldTypeFor(ValueType));
                LL_FieldDataTypes.Add(GetFieldDataTypeFor(ValueType, IsNullable));
            }
            Getters = LL_Getters.ToArray();
            Name_Postfixes = LL_Name_Postfixes.ToArray();
            FieldTypes = LL_DataTypes.ToArray();
            FieldDataTypes = LL_FieldDataTypes.ToArray();
            return Result.ExtDataColumnName;
        }
        /// <summary>
        /// Wraps value types in Nullable&lt;&gt; when the column is nullable. Example: (int, true)
        /// gives int?, (int, false) gives int, and (string, true) stays string because string is a
        /// reference type.
        /// </summary>
        private static Type GetFieldDataTypeFor(Type ValueType, bool IsNullable)
        {
            if (ValueType.IsValueType && IsNullable)
            {
                return typeof(Nullable<>).MakeGenericType(ValueType);

            }
            else
            {
                return ValueType;
            }
        }
        /// <summary>
        /// An unlisted type gets a trace warning and a fallback field type instead of an exception.
        /// </summary>
        internal static LlFieldType GetFieldTypeFor(Type ValueType)
        {
            LlFieldType FieldType;
            if (!_Types2FieldTypesDictionary.TryGetValue(ValueType, out FieldType))
            {
                System.Diagnostics.Trace.TraceWarning("LL20 FieldType unbekannt für .NET Type " + ValueType.FullName);
                FieldType = LlFieldType.Date;
            }
            return FieldType;
        }
        private static object UnchangedGetter(object input)
        {
            return input;
        }
        /// <summary>
        /// Non-string input becomes null through the as cast. Null and empty strings are returned
        /// as they are, and only other text goes through RemoveWeidezaun.
        /// </summary>
        internal static String CleanWeidezaunGetter(object input)
        {
            string s = input as string;
            if (String.IsNullOrEmpty(s))
            {
                return s;
            }
            return s.RemoveWeidezaun();
        }
        /// <summary>
        /// The format string is the {0:...} pattern built in ColumnConverter, applied to the single
        /// input value.
        /// </summary>
        private static String FormatStringGetter(object input, String FormatString)
        {
            return String.Format(FormatString, input);
        }
        private static byte[] arrayEmpty = new byte[0];
        private static Bitmap ImageGetter(object input, EfficiencyCache<byte[], Bitmap> ImageCache)
        {
            var b = input is byte[] ? (byte[])input : arrayEmpty;
            return ImageCache.Get(b);
        }
        /// <summary>
        /// Asks the cache again instead of reusing ImageGetter's result. While caching is active,
        /// the same array instance returns the same bitmap.
        /// </summary>
        private static int ImageWidthGetter(object input, EfficiencyCache<byte[], Bitmap> ImageCache)
        {
            var b = input is byte[] ? (byte[])input : arrayEmpty;
            var img = ImageCache.Get(b);
            return img.Width;
        }
        private static int ImageHeightGetter(object input, EfficiencyCache<byte[], Bitmap> ImageCache)
        {
            var b = input is byte[] ? (byte[])input : arrayEmpty;
            var img = ImageCache.Get(b);
            return img.Height;
        }
        /// <summary>
        /// disposeItems is true, so the bitmaps the cache holds are disposed when the cache is
        /// disposed.
        /// </summary>
        internal static EfficiencyCache<byte[], Bitmap> CreateByteArray2BitmapCache()
        {
            return new EfficiencyCache<byte[], Bitmap>(CreateImageFromBytes, disposeItems: true);
        }
        /// <summary>
        /// A shared 1x1 bitmap, copied for each use, stands in for empty or undecodable image data.
        /// </summary>
        private static Bitmap EmptyBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Returns a decoded bitmap, or a fresh 1x1 clone for null, empty or undecodable bytes, so
        /// callers always get a non-null Bitmap whose Width and Height they can read. The empty
        /// catch swallows decoding errors.
        /// </summary>
        private static Bitmap CreateImageFromBytes(byte[] input)
        {
            Bitmap result = null;

            if (input is byte[] && ((byte[])input).Length > 0)
            {
                try
                {
                    // The MemoryStream is left open because a GDI+ Bitmap may read from its source
                    // stream after construction.
                    result = new Bitmap(new MemoryStream((byte[])input));
                }
                catch
                {
                }
            }
            if (result == null)
            {
                result = (Bitmap)EmptyBitmap.Clone();
            }
            return result;
        }
    }
}
