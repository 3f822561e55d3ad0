/*
 * Turns the columns of a DataRow into named print variables stored in a PrintJob's ExtraSettings.
 * AddOwnerVars copies every column of the row, under names prefixed with a key, into one shared
 * special-data dictionary. AddSystemVars builds a fresh dictionary for a recognised key from fixed
 * field lists. For each field, AddItems finds the column through the table's mapping, runs the
 * cell through ObjectConverter and stores a converted value of the field's declared type, or else
 * the field's default. ObjectConverter expands one cell into parallel suffix and value arrays,
 * such as a formatted currency string or an image with its width and height.
 */
using System;
using System.Collections.Generic;
using System.Data;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.Printing.StaticHelper;
using static IxvoTia.OfficeKit.Shared.DataColumnParser;

namespace IxvoTia.OfficeKit.Shared
{
    public static class PrintJobHelpers
    {
        /// <summary>
        /// Merges all columns of dataRow into the dictionary kept under "Dokument.Spezialdaten",
        /// prefixing each name with Key, so rows added under different keys can share that
        /// dictionary.
        /// </summary>
        public static void AddOwnerVars(PrintJob PJ, string Key, DataRow dataRow)
        {
            {
                object x;
                Dictionary<string, object> dic;
                // If the slot holds something other than a Dictionary<string, object>, a new
                // dictionary replaces it and the old value is kept under "Unknown" rather than
                // dropped.
                if (!PJ.ExtraSettings.TryGetValue("Dokument.Spezialdaten", out x))
                {
                    dic = new Dictionary<string, object>();
                    PJ.ExtraSettings["Dokument.Spezialdaten"] = dic;
                }
                else if (!(x is Dictionary<string, object>))
                {
                    dic = new Dictionary<string, object>();
                    PJ.ExtraSettings["Dokument.Spezialdaten"] = dic;
                    dic.Add("Unknown", x);
                }
                else
                    dic = (Dictionary<string, object>)x;

                System.Text.StringBuilder keysb = new System.Text.StringBuilder();
                foreach (DataColumn C in dataRow.Table.Columns)
                {
                    // The builder is reused across columns, and clearing it stops one composed key
                    // from running into the next.
                    keysb.Length = 0;
                    DataColumnParseResult result = new DataColumnParseResult(C.ColumnName);
                    object obj = dataRow[C];
                    switch (result.GridColumnType)
                    {
                        // Image cells arrive as raw bytes and are decoded here; there is no catch,
                        // so bytes that Image.FromStream cannot read make it throw to the caller.
                        case ColumnTypes.Image:
                            if (obj is byte[])
                                obj = System.Drawing.Image.FromStream(new System.IO.MemoryStream((byte[])obj));
                            break;
                        case ColumnTypes.Standard:
                        case ColumnTypes.Date:
                        case ColumnTypes.Rtf:
                        case ColumnTypes.Integer:
                        case ColumnTypes.Float:
                        case ColumnTypes.Currency:
                        case ColumnTypes.Percent:
                        case ColumnTypes.Combination:
                        default:
                            break;
                    }
                    // A Key of "Kunde" and an ExtDataColumnName of "Name" give "Kunde.Name".
                    // Dictionary.Add throws when that composed key already exists, so a second
                    // call with the same Key on one job fails at its first column.
                    dic.Add(keysb.Append(Key).Append('.').Append(result.ExtDataColumnName).ToString(), obj);
                }
            }
        }
        /// <summary>
        /// Expands one cell into parallel arrays: Names holds suffixes to append to the returned
        /// base name, and Values holds the matching values, with the empty suffix marking the plain
        /// value. For columns without an ID type whose name starts with an underscore it returns
        /// null and leaves both arrays null.
        /// </summary>
        public static string ObjectConverter(DataColumnParseResult Result, object Input, SettingsManager.SettingsDictionaryContainer Settings, out string[] Names, out object[] Values)
        {
            Values = null;
            Names = null;
            var ret = new List<string>();
            var ret2 = new List<object>();
            switch (Result.IDType)
            {
                case DataColumnParser.IDTypes.None:
                    if (Result.DataColumnName.StartsWith("_") == false)
                    {
                        string format;
                        switch (Result.GridColumnType)
                        {
                            case ColumnTypes.Standard:
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                break;
                            case ColumnTypes.Date:
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                break;
                            // Rtf cells add no entries, so the base name comes back with two empty
                            // arrays and AddItems keeps only the field default.
                            case ColumnTypes.Rtf:
                                break;
                            case ColumnTypes.Integer:
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                break;
                            case ColumnTypes.Float:
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                break;
                            case ColumnTypes.Currency:
                                format = FloatFormatHelpers.GetCurrencyFormat(Result.TypeNumParameter, Settings);
                                // The raw value is recorded before NullCreator is unwrapped, so
                                // this first entry can still be the wrapper.
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                string myString2 = String.Empty;
                                if (Input is NullCreator)
                                    Input = ((NullCreator)Input).GetValue();
                                if (Input != null && Input != DBNull.Value)
                                    myString2 = ((decimal)((Input is double) ? (decimal)(double)Input : Input)).ToString(format);
                                ret.Add("_Currency");
                                ret2.Add(myString2);
                                break;
                            case ColumnTypes.Percent:
                                format = FloatFormatHelpers.GetPercentFormat(Result.TypeNumParameter, Settings);
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                string myString1 = String.Empty;
                                if (Input is NullCreator)
                                    Input = ((NullCreator)Input).GetValue();
                                if (Input != null && Input != DBNull.Value)
                                    myString1 = ((double)((Input is decimal) ? (double)(decimal)Input : Input)).ToString(format);
                                ret.Add("_Percent");
                                ret2.Add(myString1);
                                break;
                            case ColumnTypes.Image:
                                ret.Add(String.Empty);
                                System.Drawing.Bitmap bmp = null;
                                if (Input is byte[])
                                {
                                    try
                                    {
                                        bmp = new System.Drawing.Bitmap(new System.IO.MemoryStream((byte[])Input));
                                    }
                                    catch { /*vll kein Bild in DB */ }
                                }
                                // A cell that is not a byte array, or bytes that are not an image,
                                // fall back to a 1x1 bitmap, so "_W" and "_H" are always present,
                                // here both 1.
                                if (bmp == null)
                                    bmp = new System.Drawing.Bitmap(1, 1);
                                ret2.Add(bmp);
                                ret.Add("_W");
                                ret2.Add(bmp.Width);
                                ret.Add("_H");
                                ret2.Add(bmp.Height);
                                break;
                            case ColumnTypes.Combination:
                            default:
                                ret.Add(String.Empty);
                                ret2.Add(Input);
                                break;
                        }
                    }
                    else
                        return null;
                    break;
                // Any ID type other than None skips the per-type handling: the input passes
                // through unchanged and the result's HasPrefix flag is cleared.
                default:
                    Result.HasPrefix = false;
                    ret.Add(string.Empty);
                    ret2.Add(Input);
                    break;
            }
            Values = ret2.ToArray();
            Names = ret.ToArray();
            return Result.ExtDataColumnName;
        }
        /// <summary>
        /// Replaces whatever ExtraSettings held under Key with a newly filled dictionary. The
        /// dictionary is stored even for an unrecognised key, where it stays empty, and the return
        /// value tells whether the key was recognised.
        /// </summary>
        public static bool AddSystemVars(PrintJob PJ, string Key, DataRow dataRow, SettingsManager.SettingsDictionaryContainer GlobalSettings)
        {
            var dic = new Dictionary<string, object>();
            bool inRet = AddSystemVarsImpl(dic, Key, dataRow, GlobalSettings);
            PJ.ExtraSettings[Key] = dic;
            return inRet;
        }
        public static bool AddSystemVarsImpl(Dictionary<string, object> VarDic, string Key, DataRow dataRow, SettingsManager.SettingsDictionaryContainer GlobalSettings)
        {
            var Columns = dataRow.Table.Columns;
            // AddItems uses this mapping to find a column by field name, and fields absent from it
            // get their default value.
            var Mapping = DataColumnParser.GetMappingDictionary(dataRow.Table);
            switch (Key)
            {
                case "Dokument.Eigendaten":
                    // Common address fields go in first, then the key-specific list; the lists
                    // share no names, so no field is written twice.
                    AddItems(COMMON_Fields, dataRow, VarDic, Mapping, GlobalSettings);
                    AddItems(EIGENDATEN_Fields, dataRow, VarDic, Mapping, GlobalSettings);
                    break;
                case "Dokument.Fremddaten":
                    AddItems(COMMON_Fields, dataRow, VarDic, Mapping, GlobalSettings);
                    AddItems(FREMDDATEN_Fields, dataRow, VarDic, Mapping, GlobalSettings);
                    break;
                // "Global.Benutzer" falls through to default and, like any other key, adds nothing
                // and returns false.
                case "Global.Benutzer":
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Gives Target one entry per field: a converted value whose runtime type fits the field's
        /// type, or the field's default when none fits or the column is missing.
        /// </summary>
        private static void AddItems(TypedName[] Items, DataRow Source, Dictionary<string, object> Target, Dictionary<string, DataColumn> Mapping, SettingsManager.SettingsDictionaryContainer GlobalSettings)
        {
            var Columns = Source.Table;
            foreach (var item in Items)
            {
                if (Mapping.TryGetValue(item.Name, out DataColumn myColumn))
                {
                    var R = new DataColumnParseResult(myColumn.ColumnName);
                    // The default is written first, so a mapped column whose value fits nothing,
                    // such as DBNull for a string field, still leaves a defined entry.
                    Target[item.Name] = item.Empty;
                    object[] objs;
                    if (ObjectConverter(R, Source[myColumn], GlobalSettings, out string[] names, out objs) != null)
                    {
                        for (int i = 0; i < objs.Length; ++i)
                        {
                            var obj = objs[i];
                            // Bitmap fields take every converted value under the field name plus
                            // its suffix, so "Logo" yields "Logo", "Logo_W" and "Logo_H".
                            if (typeof(System.Drawing.Bitmap).IsAssignableFrom(item.Type))
                                Target[item.Name + names[i]] = obj;
                            else if (item.Type.IsAssignableFrom(obj.GetType()))
                            {
                                Target[item.Name] = obj;
                                break;
                            }
                        }
                    }
                }
                else if (!Target.ContainsKey(item.Name))
                    Target[item.Name] = item.Empty;
            }
        }

        /// <summary>
        /// Address and bank fields filled for both own and foreign data, each defaulting to an
        /// empty string.
        /// </summary>
        private static TypedName[] COMMON_Fields = new TypedName[]
        {
            new StringName("Anrede in Korrespondenz"),
                    new StringName("Anrede"),
                    new StringName("Titel"),
                    new StringName("Vorname"),
                    new StringName("Nachname"),
                    new StringName("Firma"),
                    new StringName("Zusatz1"),
                    new StringName("Zusatz2"),
                    new StringName("Strasse"),
                    new StringName("PLZ"),
                    new StringName("Ort"),
                    new StringName("Ortsteil"),
                    new StringName("Land"),
                    new StringName("LandLang"),
                    new StringName("Telefon1"),
                    new StringName("Telefon2"),
                    new StringName("Fax"),
                    new StringName("Email"),
                    new StringName("Mobil"),
                    new StringName("WWW"),
                    new StringName("USTIdNr"),
                    new StringName("Inhaber"),
                    new StringName("IBAN"),
                    new StringName("BIC"),
                    new StringName("Bank"),
        };
        /// <summary>
        /// Extra fields for own data. Texts default to empty and LogoDPI to 300, and the print
        /// flags default to true. The logo defaults to one shared 1x1 bitmap instance, used by
        /// every dictionary that falls back to it.
        /// </summary>
        private static TypedName[] EIGENDATEN_Fields = new TypedName[]
        {
            new StringName("Fusszeilentext1"),
                new StringName("Fusszeilentext2"),
                new StringName("Fusszeilentext3"),
                new StringName("Fusszeilentext4"),
                new StringName("Signatur"),
                new StringName("Anschrift Absender kurz"),
                new TypedName<System.Drawing.Bitmap>("Logo", new System.Drawing.Bitmap(1,1)),
                new TypedName<int>("LogoDPI", 300),
                new BoolName("Print_AbsenderHeaderLogo", true),
                new BoolName("Print_AbsenderHeaderData", true),
                new BoolName("Print_AdresseNachDIN", true),
                new BoolName("Print_Fusszeilen", true),
                new BoolName("Print_AbsenderFaxData", true),
        };
        /// <summary>
        /// Extra fields for foreign data; Preisgruppe defaults to 0 and the rest to empty strings.
        /// </summary>
        private static TypedName[] FREMDDATEN_Fields = new TypedName[]
        {
                new StringName("Kundennummer"),
                new TypedName<int>("Preisgruppe", 0),
                new StringName("Unsere Nummer dort"),
                new StringName("Bemerkung"),
                new StringName("Suchnotiz"),
                new StringName("MandatsrefNr")
        };

        /// <summary>
        /// Describes one expected field: its name, the type a value must have to be stored, and the
        /// default used when no fitting value exists.
        /// </summary>
        private class TypedName
        {
            private Type type;
            private string name;
            public TypedName(Type type, string name)
            {
                this.type = type;
                this.name = name;
            }
            public Type Type { get { return type; } }
            public string Name { get { return name; } }
            protected object _empty;
            public object Empty { get { return _empty; } }

        }
        /// <summary>
        /// The type parameter named Type hides System.Type inside this class, which is why the
        /// static initialiser spells out System.Type.EmptyTypes.
        /// </summary>
        private class TypedName<Type> : TypedName
        {
            public TypedName(string name) : base(typeof(Type), name)
            {
                // For a type with a public parameterless constructor, a new instance becomes the
                // default. If creating one throws, the static flag is cleared so later fields of
                // that type skip the attempt. Otherwise Empty stays null unless a subclass or the
                // second constructor sets it.
                try
                {
                    if (TypeHasEmptyCtor)
                        _empty = Activator.CreateInstance<Type>();
                }
                catch
                {
                    TypeHasEmptyCtor = false;
                }
            }
            /// <summary>
            /// Chains to the one-argument constructor, which may first create an instance, then
            /// overwrites that default with EmptyVal.
            /// </summary>
            public TypedName(string name, Type EmptyVal) : this(name)
            {
                _empty = EmptyVal;
            }
            /// <summary>
            /// Being static, this flag exists once per closed generic type and is shared by all
            /// fields of that type.
            /// </summary>
            static bool TypeHasEmptyCtor = typeof(Type).GetConstructor(System.Type.EmptyTypes) != null;
        }

        /// <summary>
        /// Sets the default to an empty string or to EmptyVal, since string has no parameterless
        /// constructor to supply one.
        /// </summary>
        private sealed class StringName : TypedName<String>
        {
            public StringName(string name) : base(name) { _empty = String.Empty; }
            public StringName(string name, string EmptyVal) : base(name) { _empty = EmptyVal; }
        }
        /// <summary>
        /// Sets the default to false unless EmptyVal is given.
        /// </summary>
        private sealed class BoolName : TypedName<bool>
        {
            public BoolName(string name) : base(name) { _empty = false; }
            public BoolName(string name, bool EmptyVal) : base(name) { _empty = EmptyVal; }
        }


    }
}
