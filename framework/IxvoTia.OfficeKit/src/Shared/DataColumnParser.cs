/*
 * Converts between decorated data column names and a packed set of column display flags, and finds
 * table columns by their clean names. GetDataColumnFlags runs a regular expression over a
 * decorated name, sets BitVector32 sections from the prefix and postfix groups and cuts out the
 * clean name. CreateDataColumn goes the other way and builds the decorated string from a
 * DataColumnParseResult. DataColumnParseResult exposes the flags as properties whose setters keep
 * dependent bits consistent and raise change notifications, and its DataColumn property joins the
 * two conversions. For lookups, each DataTable caches a dictionary from clean names to columns in
 * its ExtendedProperties, which FindColumn rebuilds when a name is missing.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.OfficeKit.Shared
{
    /// <summary>
    /// Static helpers plus nested types; all shared state is the static regex and the section
    /// layout below.
    /// </summary>
    public static class DataColumnParser
    {
        #region general members

        /// <summary>
        /// Names of the regex groups read in GetDataColumnFlags. A name the regex does not define
        /// yields an unsuccessful group, so that part of the name would simply never be recognised.
        /// </summary>
        private const string GN_Prefix = "Prefix";
        private const string GN_Postfix = "Postfix";
        private const string GN_Grid = "Grid";
        private const string GN_Filter = "Filter";
        private const string GN_Visible = "Visible";
        private const string GN_UserEdit = "UserEdit";
        private const string GN_Writable = "Writable";
        private const string GN_ColumnType = "ColumnType";
        private const string GN_Decimals = "Decimals";
        private const string GN_IDExtra = "IDExtra";

        /// <summary>
        /// One shared regex instance. GetDataColumnFlags handles each of its matches as either a
        /// prefix or a postfix.
        /// </summary>
        private static Regex PrePostFixParser = new IxvoTia.RegularExpression.DataColumnNameParser();

        /// <summary>
        /// Each section is chained after the previous one, giving these bit offsets: PreFix 0,
        /// GridColumn 1, GridVisibleDefault 2, GridVisibleStateEditable 3, GridWritable 4,
        /// GridColumnType 5–8, GridColumnTypeNumParam 9–12, FilterDesignerVisible 13,
        /// SearchBarVisible 14, IDType 15–18 and GridColumnTypeNumParamSign 19. Four-bit sections
        /// hold 0–15, which covers every ColumnTypes and IDTypes value.
        /// </summary>
        private static BitVector32.Section PreFix = BitVector32.CreateSection(1);
        private static BitVector32.Section GridColumn = BitVector32.CreateSection(1, PreFix);
        private static BitVector32.Section GridVisibleDefault = BitVector32.CreateSection(1, GridColumn);
        private static BitVector32.Section GridVisibleStateEditable = BitVector32.CreateSection(1, GridVisibleDefault);
        private static BitVector32.Section GridWritable = BitVector32.CreateSection(1, GridVisibleStateEditable);
        private static BitVector32.Section GridColumnType = BitVector32.CreateSection(0xF, GridWritable);
        private static BitVector32.Section GridColumnTypeNumParam = BitVector32.CreateSection(0xF, GridColumnType);
        private static BitVector32.Section FilterDesignerVisible = BitVector32.CreateSection(1, GridColumnTypeNumParam);
        private static BitVector32.Section SearchBarVisible = BitVector32.CreateSection(1, FilterDesignerVisible);
        private static BitVector32.Section IDType = BitVector32.CreateSection(0xF, SearchBarVisible);
        /// <summary>
        /// The sign of the number parameter sits after IDType, apart from its magnitude section;
        /// TypeNumParameter joins the two.
        /// </summary>
        private static BitVector32.Section GridColumnTypeNumParamSign = BitVector32.CreateSection(1, IDType);

        /// <summary>
        /// First power of two above every flag bit. The last section starts at offset 19, so this
        /// is 1 &lt;&lt; 20 = 1048576, and any Flags.Data built from these sections is below it.
        /// </summary>
        public static int DataColumnFlagsMaxBit = 1 << (GridColumnTypeNumParamSign.Offset + 1);

        #endregion general members

        #region public DataColumnParseResult

        /// <summary>
        /// Editable view of one decorated column name: the clean name, an optional ID extension and
        /// the packed Flags. The setters below switch on dependent bits, such as the prefix, that
        /// the getters require.
        /// </summary>
        public sealed class DataColumnParseResult : INotifyPropertyChanged
        {
            #region ctor

            /// <summary>
            /// Parses through the DataColumn setter, which writes the fields directly, so no
            /// PropertyChanged is raised during construction.
            /// </summary>
            public DataColumnParseResult(string DataColumn)
            {
                this.DataColumn = DataColumn;
            }

            public DataColumnParseResult (string DataColumnName, BitVector32 Flags)
            {
                this._DataColumnName = DataColumnName;
                // Flags is still all zero at this point, so the OR leaves exactly the caller's
                // bits. BitVector32 is a value type, so nothing is shared with the caller.
                this.Flags = new BitVector32 (this.Flags.Data | Flags.Data);
            }

            public DataColumnParseResult (string DataColumnName, BitVector32 Flags, string IDExtension) : this(DataColumnName, Flags)
            {
                this._IDExtension = IDExtension;
            }

            #endregion ctor

            #region private members

            private BitVector32 Flags;
            private string _DataColumnName, _IDExtension;
            /// <summary>
            /// Decimal count applied whenever GridColumnType is switched to Currency.
            /// </summary>
            private const int CurrencyStandardParam = 2;

            /// <summary>
            /// Each change also reports DataColumn, because that composed name is rebuilt from all
            /// other properties on every read. Nothing is raised while there are no subscribers.
            /// </summary>
            private void OnPropertyChanged (string PropertyName)
            {
                if ( PropertyChanged != null )
                {
                    PropertyChanged (this, new PropertyChangedEventArgs (PropertyName));
                    PropertyChanged (this, new PropertyChangedEventArgs (nameof(DataColumn)));
                }
            }

            #endregion private members

            #region public

            public string DataColumnName
            {
                get
                {
                    return _DataColumnName;
                }
                set
                {
                    // Compares against the current getter value, so assigning an equal name raises
                    // no event.
                    if ( DataColumnName != value )
                    {
                        _DataColumnName = value;
                        OnPropertyChanged(nameof(DataColumnName));
                    }
                }
            }

            public string ExtDataColumnName
            {
                get
                {
                    // Key form used by the table mapping dictionary. For name "Price" with
                    // extension "2" it gives "Price(2)"; without an extension it is just the name.
                    return _IDExtension == null ? _DataColumnName : string.Format("{0}({1})", _DataColumnName, _IDExtension);
                }
            }

            public string IDExtension
            {
                get
                {
                    return _IDExtension;
                }
            }

            public string TableName
            {
                get
                {
                    // Derives a table name from the ID kind. For DataColumnName "Customer",
                    // Standard gives "TCustomer" and Choice gives "TCustomer_Choice". None and
                    // every other kind, such as the foreign-key kinds and String, give null.
                    switch ( IDType )
                    {
                        case IDTypes.None:
                            return null;

                        case IDTypes.Standard:
                            return string.Format("T{0}", DataColumnName);

                        case IDTypes.Choice:
                            return string.Format("T{0}_Choice", DataColumnName);

                        case IDTypes.FixedChoice:
                            return string.Format("T{0}_FixedChoice", DataColumnName);

                        default:
                            return null;
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's prefix sign is present in the given column name. This does not necessarily involve a valid prefix.
            /// </summary>
            public bool HasPrefix
            {
                get
                {
                    return Flags[PreFix] == 1;
                }
                set
                {
                    if ( HasPrefix != value )
                    {
                        Flags[PreFix] = (value ? 1 : 0);
                        OnPropertyChanged(nameof(HasPrefix));
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's grid sign is present in the given column name or the column has no prefix, which results in a grid columns by default.
            /// </summary>
            public bool IsGridColumn
            {
                get
                {
                    // A column without a prefix counts as a grid column whatever the bit holds.
                    return Flags[GridColumn] == 1 || !HasPrefix;
                }
                set
                {
                    // OldValue is read before the prefix may change, so the event check compares
                    // against what callers saw.
                    bool OldValue = IsGridColumn;
                    // Clearing the flag on an unprefixed column first turns the prefix on, because
                    // otherwise the getter would keep returning true.
                    if ( !value )
                    {
                        HasPrefix = true;
                    }
                    if ( OldValue != value )
                    {
                        Flags[GridColumn] = (value ? 1 : 0);
                        OnPropertyChanged(nameof(IsGridColumn));
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's grid-visible sign is present in the given column name or the column has no prefix, which results in a grid columns, visible by default.
            /// </summary>
            public bool IsGridVisible
            {
                get
                {
                    return Flags[GridVisibleDefault] == 1 || !HasPrefix;
                }
                set
                {
                    bool OldValue = IsGridVisible;
                    // A prefixed column is marked as a grid column, since visibility is written
                    // only inside the grid part of the name. An unprefixed column is already
                    // visible by default, so only hiding it has to switch on both the prefix and
                    // the grid bit.
                    if ( HasPrefix )
                    {
                        IsGridColumn = true;
                    }
                    else
                    {
                        if ( !value )
                        {
                            HasPrefix = true;
                            IsGridColumn = true;
                        }
                    }

                    // The bit is written even when nothing changed. It is also written while the
                    // column stays unprefixed, where the getter ignores it.
                    Flags[GridVisibleDefault] = (value ? 1 : 0);
                    if ( OldValue != value )
                    {
                        OnPropertyChanged(nameof(IsGridVisible));
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's user editable sign is present in the givean column name for a grid column. Returns false otherwise, especially for columns with no prefix.
            /// </summary>
            public bool IsGridEditable
            {
                get
                {
                    // Unlike visibility, an unprefixed column counts as not editable.
                    return Flags[GridVisibleStateEditable] == 1 && HasPrefix;
                }
                set
                {
                    bool OldValue = IsGridEditable;
                    IsGridColumn = true;
                    // The getter requires the prefix, so setting true also turns it on.
                    if ( value )
                    {
                        HasPrefix = true;
                    }
                    Flags[GridVisibleStateEditable] = (value ? 1 : 0);
                    if ( OldValue != value )
                    {
                        OnPropertyChanged(nameof(IsGridEditable));
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's writable sign is not present in the Column either because the column name has no prefix, or because the column is not a grid column.
            /// </summary>
            public bool IsReadOnly
            {
                get
                {
                    // All three must hold for a writable column: the bit, the prefix and grid
                    // membership. An unprefixed column therefore always reads as read-only.
                    return Flags[GridWritable] == 0 || !HasPrefix || !IsGridColumn;
                }
                set
                {
                    bool OldValue = IsReadOnly;
                    IsGridColumn = true;
                    if ( !value )
                    {
                        HasPrefix = true;
                    }
                    // The stored bit is the inverse of the property: IsReadOnly = false stores 1
                    // in GridWritable, which is written out as 'w'.
                    Flags[GridWritable] = (!value ? 1 : 0);
                    if ( OldValue != value )
                    {
                        OnPropertyChanged(nameof(IsReadOnly));
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's filter-designer visible sign is present in the given column name for a column with a prefix.
            /// </summary>
            public bool IsFilterVisible
            {
                get
                {
                    // Filter visibility counts only for prefixed columns.
                    return Flags[FilterDesignerVisible] == 1 && HasPrefix;
                }
                set
                {
                    bool OldValue = IsFilterVisible;
                    if ( value )
                    {
                        HasPrefix = true;
                    }
                    Flags[FilterDesignerVisible] = (value ? 1 : 0);
                    if ( OldValue != value )
                    {
                        OnPropertyChanged(nameof(IsFilterVisible));
                    }
                }
            }

            /// <summary>
            /// Returns true, if the column's search bar visible sign is present in the given column name for a column with a prefix.
            /// </summary>
            public bool IsSearchBarVisible
            {
                get
                {
                    return Flags[SearchBarVisible] == 1 && HasPrefix;
                }
                set
                {
                    bool OldValue = IsSearchBarVisible;
                    if ( value )
                    {
                        // Turning the search bar on also turns the filter on, which in turn sets
                        // the prefix; CreateDataColumn writes 's' only inside the filter part.
                        // Turning the search bar off leaves the filter as it is.
                        IsFilterVisible = true;
                    }
                    Flags[SearchBarVisible] = value ? 1 : 0;
                    if ( OldValue != value )
                    {
                        OnPropertyChanged(nameof(IsSearchBarVisible));
                    }
                }
            }

            public ColumnTypes GridColumnType
            {
                get
                {
                    // Without a prefix the type bits are ignored and the column is Standard.
                    if ( !HasPrefix )
                    {
                        return ColumnTypes.Standard;
                    }
                    else
                    {
                        return (ColumnTypes) Flags[DataColumnParser.GridColumnType];
                    }
                }
                set
                {
                    if ( GridColumnType != value )
                    {
                        Flags[DataColumnParser.GridColumnType] = (int)value;
                        // Switching to Currency overwrites any earlier TypeNumParameter with
                        // CurrencyStandardParam (2).
                        if ( value == ColumnTypes.Currency )
                        {
                            TypeNumParameter = CurrencyStandardParam;
                        }
                        // Any type other than Standard is written only in the prefix, so the
                        // prefix is turned on.
                        if ( value != ColumnTypes.Standard )
                        {
                            HasPrefix = true;
                        }
                        OnPropertyChanged(nameof(GridColumnType));
                    }
                }
            }

            public int TypeNumParameter
            {
                get
                {
                    // Magnitude and sign are kept in separate sections. A magnitude of 3 reads as
                    // −3 when the sign bit is set and as 3 when it is clear.
                    return (Flags[GridColumnTypeNumParamSign] == 1 ? -1 : 1) * Flags[GridColumnTypeNumParam];
                }
                set
                {
                    if ( TypeNumParameter != value )
                    {
                        // Stores the absolute value and the sign separately, so −2 becomes
                        // magnitude 2 plus sign bit 1, and 0 clears the sign. Only magnitudes 0–15
                        // fit in the section.
                        Flags[GridColumnTypeNumParam] = (ushort)System.Math.Abs(value);
                        Flags[GridColumnTypeNumParamSign] = (value < 0 ? 1 : 0); // ReSharper disable once AssignmentInConditionalExpression : Better readable
                        OnPropertyChanged(nameof(TypeNumParameter));
                    }
                }
            }

            public IDTypes IDType
            {
                get
                {
                    // Read-only here; it changes only through construction or the DataColumn
                    // setter.
                    return (IDTypes)Flags[DataColumnParser.IDType];
                }
            }

            /// <summary>
            /// Returns the complete original data column name (including prefixes, suffixes, etc.)
            /// </summary>
            public string DataColumn
            {
                get
                {
                    // Rebuilt on every read from the current name, flags and extension through a
                    // temporary DataColumnParseResult.
                    return CreateDataColumn(DataColumnName, Flags, IDExtension);
                }
                set
                {
                    // Replaces the flags, clean name and ID extension with a fresh parse. The
                    // fields are written directly, so no PropertyChanged is raised.
                    Flags = GetDataColumnFlags(value, out _DataColumnName, out _IDExtension);
                }
            }

            #endregion public

            public event PropertyChangedEventHandler PropertyChanged;
        }

        // Serializable class for client to server serialization, see SimmoTech.Utils.Serialization, would result in a huge JSON!
        public sealed class ColumnMappingDictionary : Dictionary<string, DataColumn>, IFastSerializeAsNull
        {
            public ColumnMappingDictionary () { }
        }

        #endregion public DataColumnParseResult

        #region enums

        /// <summary>
        /// Grid column kinds stored in the four-bit GridColumnType section. Several aliases share a
        /// value; for example, DateTime and UTCString both equal Date (1).
        /// </summary>
        public enum ColumnTypes
        {
            Standard,
            Date,
            Rtf,
            Integer,
            Float,
            Currency,
            Percent,
            Combination,
            Image,
            Weight_Kg,
            /// <summary>
            /// Textfeld, dessen Zahlenwert verschlüsselt (blind) angezeigt wird
            /// </summary>
            TextBoxBlind,
            /// <summary>
            /// Schreibgeschütztes Textfeld
            /// </summary>
            TextBoxReadOnly,
            /// <summary>
            /// Andere Schreibweisen
            /// </summary>
            TextBox = Standard,
            DateTime = Date,
            RichText = Rtf,
            Weight_kg = Weight_Kg,
            Decimal = Float,
            UTCString = Date
        }

        /// <summary>
        /// ID kinds stored in the four-bit IDType section. Only None, Standard, Choice and
        /// FixedChoice are set by GetDataColumnFlags and written back by CreateDataColumn. String
        /// is fixed at 7.
        /// </summary>
        public enum IDTypes
        {
            None,
            NoID = None,
            Standard,
            Choice,
            FixedChoice,
            /// <summary>
            /// Fremdschlüssel, im Grid als Auswahlliste
            /// </summary>
            IDForeignKeyComboBox,
            /// <summary>
            /// Fremdschlüssel, im Grid als Anzeige des verknüpften Textes
            /// </summary>
            IDForeignKeyTextBox,
            /// <summary>
            /// Fremdschlüssel, im Grid verdeckt angezeigt
            /// </summary>
            IDForeignKeyTextBoxBlind,
            /// <summary>
            /// Namen des IDEA-Exports: Verweis auf einen übergeordneten Datensatz (ID), Typisierung
            /// durch eine Auswahl (_Choice) oder eine feste Auswahl (_FixedChoice).
            /// </summary>
            StaticVariant = Standard,
            DynamicVariant = Choice,
            DynamicVariantNamed = FixedChoice,
            /// <summary>
            /// ID als Text
            /// </summary>
            String = 7
        }

        #endregion enums

        #region mapping

        public static DataColumn DoMapping(string ClearName, ColumnMappingDictionary Mapping)
        {
            // A missing key returns null instead of throwing. A null ClearName still throws
            // ArgumentNullException from the dictionary, and that exception is not caught here.
            try
            {
                return Mapping[ClearName];
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        #endregion mapping

        #region BitVector32-enumeration and conversion

        // interpretation of value of BitVector32: 
        // left-hand -----> right-hand: bit(1-[n])
        // flags: PreFix.GridColumn.GridVisibleDefault.GridVisibleStateEditable.GridWritable.GridColumnType(4).GridColumnTypeNumParam(4).FilterDesignerVisible.SearchBarVisible.IDType(4)

        public static BitVector32 GetDataColumnFlags(string DataColumn, out string DataColumnName, out string IDExtension)
        {
            // Parses a decorated name into flags, the clean name and an optional ID extension.
            // With no regex match, the name comes back unchanged and all flags are zero. A null
            // DataColumn makes Regex.Matches throw ArgumentNullException.
            BitVector32 descriptor = new BitVector32();

            MatchCollection prepostmatches = PrePostFixParser.Matches(DataColumn);
            DataColumnName = DataColumn;
            // The clean name is the text between the prefix length and the postfix start; by
            // default these span the whole string.
            int prefixlength = 0;
            int postfixremovelength = DataColumn.Length;

            IDExtension = null;

            foreach ( Match match in prepostmatches )
            {
                Group prefixgroup = match.Groups[GN_Prefix];
                Group postfixgroup = match.Groups[GN_Postfix];
                // In each match a prefix group takes precedence; only a match without one is read
                // as a postfix.
                if ( prefixgroup.Success )
                {
                    descriptor[PreFix] = 1;
                    if ( match.Groups[GN_Grid].Success )
                    {
                        descriptor[GridColumn] = 1;
                        if ( match.Groups[GN_Visible].Success )
                        {
                            descriptor[GridVisibleDefault] = 1;
                        }

                        if ( match.Groups[GN_UserEdit].Success )
                        {
                            descriptor[GridVisibleStateEditable] = 1;
                        }

                        if ( match.Groups[GN_Writable].Success )
                        {
                            descriptor[GridWritable] = 1;
                        }

                        Group group = match.Groups[GN_ColumnType];
                        if ( group.Success )
                        {
                            ColumnTypes ColType = ColumnTypes.Standard;
                            ushort ParamNum = 0;
                            // Date, Rtf, Integer and Image set this to false, so they ignore any
                            // decimals group and keep a number parameter of 0.
                            bool ParseDecimals = true;

                            // The first character of the type token selects the kind, matching the
                            // tokens CreateDataColumn writes ("dt", "rtf", "int", "img", "cy",
                            // "combi", "prc", "flt", "kg"). For 'i' and 'c' the second character
                            // decides between the two kinds. '#' keeps Standard, and any other
                            // first character throws FormatException.
                            switch ( group.Value[0] )
                            {
                                case 'd':
                                    ColType = ColumnTypes.Date;
                                    ParseDecimals = false;
                                    break;
                                case 'r':
                                    ColType = ColumnTypes.Rtf;
                                    ParseDecimals = false;
                                    break;
                                case 'i':
                                    if ( group.Value[1] == 'n' )
                                    {
                                        ColType = ColumnTypes.Integer;
                                    }
                                    else
                                    {
                                        ColType = ColumnTypes.Image;
                                    }
                                    ParseDecimals = false;

                                    break;
                                case 'c':
                                    if ( group.Value[1] == 'y' )
                                    {
                                        ColType = ColumnTypes.Currency;
                                    }
                                    else
                                    {
                                        ColType = ColumnTypes.Combination;
                                    }

                                    break;
                                case 'p':
                                    ColType = ColumnTypes.Percent;
                                    break;
                                case 'f':
                                    ColType = ColumnTypes.Float;
                                    break;
                                case 'k':
                                    ColType = ColumnTypes.Weight_Kg;
                                    break;
                                case '#':
                                    break;

                                default:
                                    throw new System.FormatException("Invalid Column-Prefix Format!");
                            }
                            Group DecimalsGroup = match.Groups[GN_Decimals];
                            if ( ParseDecimals && DecimalsGroup.Success )
                            {
                                string strValue = DecimalsGroup.Value;
                                // A leading "S" marks a negative parameter: "S2" stores magnitude
                                // 2 with the sign bit set, which TypeNumParameter reads back as
                                // −2. ushort.Parse throws on non-numeric text or on values above
                                // 65535.
                                if ( strValue.StartsWith("S") )
                                {
                                    ParamNum = ushort.Parse(strValue.Substring(1));
                                    descriptor[GridColumnTypeNumParamSign] = 1;
                                }
                                else
                                {
                                    ParamNum = ushort.Parse(strValue);
                                    descriptor[GridColumnTypeNumParamSign] = 0;
                                }
                            }
                            descriptor[GridColumnType] = (int)ColType;
                            // Only values 0–15 fit in this four-bit section.
                            descriptor[GridColumnTypeNumParam] = ParamNum;
                        }
                    }
                    Group filtergroup = match.Groups[GN_Filter];
                    if ( filtergroup.Success )
                    {
                        // "fs" sets the search bar and then jumps to the "f" case to set the
                        // filter as well. Any other value sets nothing.
                        switch ( filtergroup.Value )
                        {
                            case "fs":
						        descriptor[SearchBarVisible] = 1;
                                goto case "f";

                            case "f":
                                descriptor[FilterDesignerVisible] = 1;
                                break;
                        }
                    }
                    // The prefix length later serves as the start offset of the clean name, so the
                    // prefix is taken to be leading text.
                    prefixlength = prefixgroup.Length;
                }
                else if ( postfixgroup.Success )
                {
                    string postfix = postfixgroup.Value;
                    // A postfix starting with '_' is a choice: FixedChoice when the next character
                    // is 'F', Choice otherwise. Any other postfix counts as a plain ID, which may
                    // carry an extra extension group.
                    if ( postfix[0] == '_' )
                    {
                        if ( postfix[1] == 'F' )
                        {
                            descriptor[IDType] = (int)IDTypes.FixedChoice;
                        }
                        else // assume 'Choice'
                        {
                            descriptor[IDType] = (int)IDTypes.Choice;
                        }
                    }
                    else // assume 'ID'
                    {
                        descriptor[IDType] = (int)IDTypes.Standard;
                        Group ex = match.Groups[GN_IDExtra];
                        if ( ex.Success )
                        {
                            IDExtension = ex.Value;
                        }
                    }
                    // Cuts the name at the postfix start, and keeps that index for the final
                    // substring below.
                    DataColumnName = DataColumnName.Substring(0, postfixgroup.Index);
                    postfixremovelength = postfixgroup.Index;
                }
            }
            if ( prepostmatches.Count > 0 )
            {
                // For example, if the regex reports a six-character prefix in "_vw_f_PriceID" and
                // a postfix at index 11, the name becomes Substring(6, 11 − 6) = "Price".
                DataColumnName = DataColumnName.Substring(prefixlength, postfixremovelength - prefixlength);
            }
            return descriptor;
        }

        /// <summary>
        /// Deletes any pre- & postfix from a column string and returns the clean name
        /// </summary>
        /// <param name="DataColumn"></param>
        /// <returns></returns>
        public static string GetParsedName(string DataColumn)
        {
            string DataColumnName, IDExtension;
            // Only the clean name is kept; the flags and the extension are discarded. Parse errors
            // still throw.
            GetDataColumnFlags(DataColumn, out DataColumnName, out IDExtension);
            return DataColumnName;
        }

        public static string CreateDataColumn (string DataColumnName, BitVector32 Flags)
        {
            // Both overloads wrap the values in a temporary DataColumnParseResult so the builder
            // can use its derived properties, such as the unprefixed defaults.
            return CreateDataColumn(new DataColumnParseResult(DataColumnName, Flags));
        }

        public static string CreateDataColumn (string DataColumnName, BitVector32 Flags, string IDExtension)
        {
            return CreateDataColumn(new DataColumnParseResult(DataColumnName, Flags, IDExtension));
        }

        /// <summary>
        /// Writes the parts in this order: prefix marker, grid part, filter part, clean name, ID
        /// postfix. A prefixed, visible, writable Currency column with parameter 2, filter and
        /// search bar on, named "Price" and without an ID, gives "_vwcy2_fs_Price".
        /// </summary>
        private static string CreateDataColumn (DataColumnParseResult ParseResult)
        {
            #region column name building

            StringBuilder sbReturn = new StringBuilder();

            if (ParseResult.HasPrefix)
            {
                sbReturn.Append('_');

                // Grid part: 'v' for visible or 'i' for hidden, then optional 'e' and 'w', then a
                // type token, closed by '_'.
                if (ParseResult.IsGridColumn)
                {
                    if (ParseResult.IsGridVisible)
                    {
                        sbReturn.Append('v');
                    }
                    else
                    {
                        sbReturn.Append('i');
                    }
                    if (ParseResult.IsGridEditable)
                    {
                        sbReturn.Append('e');
                    }
                    if (!ParseResult.IsReadOnly)
                    {
                        sbReturn.Append('w');
                    }
                    // Types without a case here, such as TextBoxBlind, add no token. Date, Rtf,
                    // Integer and Image write no number parameter.
                    switch (ParseResult.GridColumnType)
                    {
                        case ColumnTypes.Date:
                            sbReturn.Append("dt");
                            break;
                        case ColumnTypes.Rtf:
                            sbReturn.Append("rtf");
                            break;
                        case ColumnTypes.Integer:
                            sbReturn.Append("int");
                            break;
                        case ColumnTypes.Image:
                            sbReturn.Append("img");
                            break;
                        case ColumnTypes.Currency:
                            sbReturn.Append("cy");
                            // A positive parameter is written as digits and a negative one as 'S'
                            // plus its magnitude; zero writes nothing. For example, −3 gives
                            // "cyS3", which the parser reads back as −3.
                            if (ParseResult.TypeNumParameter > 0)
                            {
                                sbReturn.Append(ParseResult.TypeNumParameter);
                            }
                            else if (ParseResult.TypeNumParameter < 0)
                            {
                                sbReturn.Append('S').Append(-ParseResult.TypeNumParameter);
                            }
                            break;
                        case ColumnTypes.Percent:
                            sbReturn.Append("prc");
                            if (ParseResult.TypeNumParameter > 0)
                            {
                                sbReturn.Append(ParseResult.TypeNumParameter);
                            }
                            else if (ParseResult.TypeNumParameter < 0)
                            {
                                sbReturn.Append('S').Append(-ParseResult.TypeNumParameter);
                            }
                            break;
                        case ColumnTypes.Float:
                            sbReturn.Append("flt");
                            if (ParseResult.TypeNumParameter > 0)
                            {
                                sbReturn.Append(ParseResult.TypeNumParameter);
                            }
                            else if (ParseResult.TypeNumParameter < 0)
                            {
                                sbReturn.Append('S').Append(-ParseResult.TypeNumParameter);
                            }
                            break;
                        case ColumnTypes.Weight_Kg:
                            sbReturn.Append("kg");
                            if (ParseResult.TypeNumParameter > 0)
                            {
                                sbReturn.Append(ParseResult.TypeNumParameter);
                            }
                            else if (ParseResult.TypeNumParameter < 0)
                            {
                                sbReturn.Append('S').Append(-ParseResult.TypeNumParameter);
                            }
                            break;
                        case ColumnTypes.Combination:
                            sbReturn.Append("combi");
                            if (ParseResult.TypeNumParameter > 0)
                            {
                                sbReturn.Append(ParseResult.TypeNumParameter);
                            }
                            else if (ParseResult.TypeNumParameter < 0)
                            {
                                sbReturn.Append('S').Append(-ParseResult.TypeNumParameter);
                            }
                            break;
                        case ColumnTypes.Standard:
                            break;
                    }
                    sbReturn.Append('_');
                }

                // Filter part: 'f', optional 's' for the search bar, closed by '_'.
                if (ParseResult.IsFilterVisible)
                {
                    sbReturn.Append('f');
                    if (ParseResult.IsSearchBarVisible)
                    {
                        sbReturn.Append('s');
                    }
                    sbReturn.Append('_');
                }
            }

            sbReturn.Append(ParseResult.DataColumnName);

            // Standard writes "ID", followed by '_' and the extension when one is set; "Price"
            // with extension "2" gives "PriceID_2". ID kinds without a case write nothing.
            switch (ParseResult.IDType)
            {
                case IDTypes.Standard:
                    sbReturn.Append("ID");
                    if (!string.IsNullOrEmpty(ParseResult.IDExtension))
                    {
                        sbReturn.Append('_').Append(ParseResult.IDExtension);
                    }
                    break;

                case IDTypes.Choice:
                    sbReturn.Append("_ChoiceID");
                    break;

                case IDTypes.FixedChoice:
                    sbReturn.Append("_FixedChoiceID");
                    break;

                case IDTypes.None:
                    break;
            }

            #endregion column name building

            return sbReturn.ToString();
        }

        #endregion BitVector32-enumeration and conversion

        #region Column Parse Methods

        public static DataColumn FindColumn(string Name, DataTable Table)
        {
            // Reads the cached dictionary without creating one; if none is cached, it is built and
            // stored before the lookup.
            var mapping = GetMappingDictionary(Table, false);
            bool isNull = mapping == null;
            if (isNull)
            {
                mapping = GetMappingDictionary(Table, true); // Recreation, may be probably broken
            }
            DataColumn returnValue = null;
            if (mapping.TryGetValue(Name, out returnValue))
            {
                return returnValue;
            }
            // A miss on a cached dictionary may mean columns changed after it was built, so it is
            // rebuilt once and the lookup is retried. A dictionary built just above is not rebuilt
            // again.
            if (!isNull) // update mapping table if some unknown column appears
            {
                mapping = GetMappingDictionary(Table, true);
            }
            if (mapping.TryGetValue(Name, out returnValue))
            {
                return returnValue;
            }
            return null;
        }

        public static bool TryFindColumn(string name, DataTable t, out DataColumn c)
        {
            // Same lookup as FindColumn; returns true when a column was found.
            c = FindColumn(name, t);
            return c != null;
        }

        /// <summary>
        /// Extension-method form with the table first; behaves the same as the overload above.
        /// </summary>
        public static bool TryFindColumn(this DataTable t, string name, out DataColumn c)
        {
            c = FindColumn(name, t);
            return c != null;
        }

        #endregion Column Parse Methods

        #region Column Table Mapping

        /// <summary>
        /// Key under which the mapping dictionary is cached in the table's ExtendedProperties.
        /// </summary>
        private const string MappingTableID = "DataColumnParser_MappingTable";

        /// <summary>
        /// Returns the cached dictionary, or builds and stores one on first use. Unlike FindColumn,
        /// it never rebuilds an existing cache.
        /// </summary>
        public static ColumnMappingDictionary GetMappingDictionary(this DataTable Table)
        {
            var dict = GetMappingDictionary(Table, false);
            if (dict == null)
            {
                Table.ExtendedProperties[MappingTableID] = dict = CreateMappingDictionary(Table);
            }
            return dict;
        }

        public static ColumnMappingDictionary GetMappingDictionary(DataTable Table, bool create)
        {
            // With create set, the dictionary is always rebuilt and replaces the cached one.
            // Otherwise the cached one is returned, or null if none is stored or the stored object
            // has another type.
            if (create)
            {
                return (Table.ExtendedProperties[MappingTableID] = CreateMappingDictionary(Table)) as ColumnMappingDictionary;
            }
            return Table.ExtendedProperties[MappingTableID] as ColumnMappingDictionary;
        }
        
        /// <summary>
        /// Keys are the ExtDataColumnName of each parsed column name. Columns with the same key
        /// overwrite each other, so the later one in Table.Columns wins. A column name the parser
        /// rejects throws FormatException here.
        /// </summary>
        private static ColumnMappingDictionary CreateMappingDictionary(DataTable Table)
        {
            var dict = new ColumnMappingDictionary();
            foreach (DataColumn c in Table.Columns)
            {
                DataColumnParseResult parse = new DataColumnParseResult(c.ColumnName);
                dict[parse.ExtDataColumnName] = c;
            }
            return dict;
        }

        #endregion Column Table Mapping
    }
}
