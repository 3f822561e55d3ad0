using System;
using System.Linq;
using System.Text;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.RegularExpression;
using System.Globalization;
using System.Text.RegularExpressions;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Helpers;
namespace IxvoTia.OfficeKit.Shared
{
    /// <summary>
    /// Temporary wrapper for migration of exciting functionality to a more centralized API
    /// </summary>
    public static class FloatFormatHelpers
    {
        /// <summary>
        /// helpers class with information about formatting patterns/strings used for currency number formatting
        /// </summary>
        public class FormatStringEditor
        {
            #region WeboLib control methods
            /// <summary>
            /// escape string to be used as literal text in format string
            /// </summary>
            /// <param name="Text"></param>
            /// <returns></returns>
            internal virtual string EscapeForFormat(string Text)
            {
                return Text;
            }

            internal virtual string UnescapeFormat(string Format)
            {
                return Format;
            }

            internal virtual int LastIndexOfText(string NumberFormat, string Text, out string EscapedText)
            {
                return NumberFormat.LastIndexOf(EscapedText = EscapeForFormat(Text));
            }

            internal virtual int LastIndexOfDecimal(string NumberFormat)
            {
                return NumberFormat.LastIndexOf('.');
            }

            static Regex GetDecimals = new GetDecimalsFromFormatPattern();
            internal virtual int GetDecimalsFromFormat(string Format, int DecimalPlace)
            {
                Match m = GetDecimals.Match(Format.Substring(DecimalPlace));
                if (!m.Success)
                {
                    return 0;
                }
                // The match is taken to include the separator, so its length minus one is the
                // digit count.
                return m.Value.Length - 1;
            }

            internal virtual StringBuilder AdjustFloatFormat(StringBuilder sb, string Format, ref int decimals, out int DecimalPlace)
            {
                DecimalPlace = LastIndexOfDecimal(Format);
                if (DecimalPlace == -1)
                {
                    // Without a separator, DecimalPlace points at the last character, so the whole
                    // format is kept and digits get appended directly after it.
                    DecimalPlace = Format.Length - 1;
                }
                if (decimals > 0)
                {
                    // With a requested count, everything up to and including the separator is kept
                    // and exactly that many zeros follow, e.g. "#,##0.00" with 3 gives
                    // "#,##0.000".
                    sb.Append(Format, 0, DecimalPlace + 1).Append('0', decimals).ToString();
                }
                else
                {
                    // Non-positive requests take their count from the format itself and write it
                    // back through the ref parameter, e.g. "0.00 €" gives 2.
                    decimals = GetDecimalsFromFormat(Format, DecimalPlace);
                    sb.Append(Format, 0, DecimalPlace + decimals + 1);
                }
                return sb;
            }
            #endregion
        }

        /// <summary>
        /// .NET implementation of <see cref="FormatStringEditor"/>
        /// </summary>
        public sealed class DotNetFormatStringEditor : FormatStringEditor
        {
            private static Regex FindNumberFormatControlChars = new FindNumberFormatControlChars();
            internal override string EscapeForFormat(string Text)
            {
                // Control characters in literal text are backslash-escaped so that a symbol such
                // as a percent sign is printed instead of acting as a placeholder.
                return FindNumberFormatControlChars.Replace(Text, EscapeForFormatEval);
            }
            private static string EscapeForFormatEval(Match m)
            {
                return "\\" + m.Value;
            }

            private static Regex FindNumberFormatEscapedChars = new FindNumberFormatEscapedChars();
            internal override string UnescapeFormat(string Format)
            {
                return FindNumberFormatEscapedChars.Replace(Format, UnescapeForTextEval);
            }
            private static string UnescapeForTextEval(Match m)
            {
                // Drops the leading backslash of each escaped character.
                return m.Value.Substring(1);
            }

            private static Regex MatchLastDecimalPoint = new MatchLastDecimalPoint();
            internal override int LastIndexOfDecimal(string NumberFormat)
            {
                Match m = MatchLastDecimalPoint.Match(NumberFormat);
                if (!m.Success)
                {
                    return - 1;
                }
                return m.Index;
            }
        }

        /// <summary>
        /// Report (Visual Basic .NET, German environment) single character replacement of decimal separator and group separator
        /// </summary>
        public sealed class ReportFormatStringEditor : FormatStringEditor
        {
            private static Regex EscapeMatch = new EscapeMatch();
            internal override string EscapeForFormat(string Text)
            {
                // The same swap is used for escaping and unescaping because exchanging "." and ","
                // twice restores the original.
                return EscapeMatch.Replace(Text, Exchange);
            }
            internal override string UnescapeFormat(string Format)
            {
                return EscapeMatch.Replace(Format, Exchange);
            }
            private static string Exchange(Match m)
            {
                switch (m.Value)
                {
                    case ".":
                        return ",";
                    case ",":
                        return ".";
                    default:
                        return m.Value;
                }
            }
        }

        /// <summary>
        /// Optional "#" digits are padded up to this total, e.g. 2 fixed decimals get four "#"
        /// appended.
        /// </summary>
        private const int MAXDECIMALS = 6;

        /// <summary>
        /// Passt das Zahlenformat anhand eines FormatStrings an die angegebene Anzahl <paramref name="decimals"/> an.
        /// Hierbei wird in das Muster '.0' eingegriffen (Erstes/Einziges Auftreten des '.' wird als Dezimaltrennzeichen angesehen)
        /// Wird kein '.' gefunden, so wird dieses hinter der letzten Stelle angefügt.
        /// <paramref name="decimals"/> muss hierbei > 0 sein - andernfalls wird eine Ausnahme geworfen
        /// <br/>Wird <paramref name="decimals"/> < 0 übergeben, werden nur einmalig die Nachkommastellen gefunden und diese als Vorgabe zurückgegeben.
        /// </summary>
        /// <param name="Format">Format, das bereits eine Währungsformatierung enthält</param>
        /// <param name="decimals">Anzahl der Nachkommastellen - muss größer als 0 sein - gibt bei Rückgabewert < 0 die Nachkommastellen im ursprünglichen Wert wieder</param>
        /// <returns></returns>
        public static string AdjustPercentFormat<EditorType>(string Format, int decimals, bool AddOptionalDecimals)
            where EditorType : FloatFormatHelpers.FormatStringEditor, new()
        {
            FormatStringEditor Edit = new EditorType();
            int DecimalPlace;
            // Must be computed before AdjustFloatFormat, which overwrites decimals when it is
            // non-positive.
            bool ForceDecimals = (decimals <= 0);
            StringBuilder sb = Edit.AdjustFloatFormat(new StringBuilder(), Format, ref decimals, out DecimalPlace);

            //Insert a suffix of mark as optional digits (0# instead of 0.00 should not be used. Reasoning: Format can be used for column with: 100%, 70.3%, 53.47% --- should not be 100.00%, 70.30%, 53.47%)
            if (AddOptionalDecimals)
            {
                sb.Append('#', Math.Max(0, MAXDECIMALS - decimals));
            }

            // When a count was forced, the original digit count is looked up again so that the
            // suffix is cut after the original digits, not after the new ones.
            if (!ForceDecimals)
            {
                // OUTPUT decimals be AS-IS, if <= 0, an empty format placeholder has been sent
                decimals = Edit.GetDecimalsFromFormat(Format, DecimalPlace);
            }

            // Capped at the end of the format so Append never reads past the end.
            int index = Math.Min(DecimalPlace + decimals + 1, Format.Length);
            sb.Append(Format, index, Format.Length - index); // Output suffix wihtout changes, may contain a escape char (\%)
            return sb.ToString();
        }

        /// <summary>
        /// Passt das Zahlenformat anhand eines FormatStrings an die angegebene Anzahl <paramref name="decimals"/> an.
        /// Hierbei wird in das Muster '.0' eingegriffen (Erstes/Einziges Auftreten des '.' wird als Dezimaltrennzeichen angesehen)
        /// Wird kein '.' gefunden, so wird dieses hinter der letzten Stelle angefügt.
        /// <paramref name="decimals"/> muss hierbei > 0 sein - andernfalls wird eine Ausnahme geworfen
        /// <br/>Wird <paramref name="decimals"/> < 0 übergeben, werden nur einmalig die Nachkommastellen gefunden und diese als Vorgabe zurückgegeben.
        /// </summary>
        /// <param name="FormatSetting"></param>
        /// <param name="decimals"></param>
        /// <param name="Symbol"></param>
        /// <returns></returns>
        public static string AdjustCurrencyFormat(GlobalSetting FormatSetting, SettingsDictionaryContainer Settings, int decimals, string Symbol)
        {
            return AdjustCurrencyFormat(FormatSetting, Settings, decimals, Symbol, false);
        }

        public static string AdjustCurrencyFormat(GlobalSetting FormatSetting, SettingsDictionaryContainer Settings, int decimals, string Symbol, bool AddOptionalDecimals)
        {
            FormatStringEditor Edit;
            switch (FormatSetting)
            {
                case GlobalSetting.Format_CurrencyShort:
                case GlobalSetting.Format_CurrencyLong:
                    Edit = new DotNetFormatStringEditor();
                    break;

                case GlobalSetting.FormatReport_CurrencyShort:
                case GlobalSetting.FormatReport_CurrencyLong:
                    Edit = new ReportFormatStringEditor();
                    break;

                default:
                    Edit = new FormatStringEditor();
                    break;
            }
            try
            {
                // The stored format setting is tried first; the fallback below only runs when no
                // known symbol is found or the symbol stands before the decimal point.
                return FloatFormatHelpers.AdjustCurrencyFormat(Edit, (string)Settings[FormatSetting], decimals, Symbol, AddOptionalDecimals, Settings);
            }
            catch (NotImplementedException)
            {
                switch (FormatSetting)
                {
                    case GlobalSetting.Format_CurrencyShort:
                    case GlobalSetting.FormatReport_CurrencyShort:
                        {
                            string CultureCurrencySymbol = (string)SettingsManager.GetSetting(GlobalSetting.Format_WaehrungSymbol);
                            // Fallback rebuilds the format from the setting's display template
                            // with the escaped culture symbol inserted, and passes null settings
                            // so the symbol is then looked up from the global settings.
                            return FloatFormatHelpers.AdjustCurrencyFormat(Edit, string.Format(EnumProperties<GlobalSetting>.GetDisplay(FormatSetting), Edit.EscapeForFormat(CultureCurrencySymbol)), decimals, Symbol, AddOptionalDecimals, null);
                        }
                    case GlobalSetting.Format_CurrencyLong:
                    case GlobalSetting.FormatReport_CurrencyLong:
                        {
                            string CultureCurrencySymbol = (string)SettingsManager.GetSetting(GlobalSetting.Format_WaehrungKuerzel);
                            return FloatFormatHelpers.AdjustCurrencyFormat(Edit, string.Format(EnumProperties<GlobalSetting>.GetDisplay(FormatSetting), Edit.EscapeForFormat(CultureCurrencySymbol)), decimals, Symbol, AddOptionalDecimals, null);
                        }
                    default:
                        // Other settings have no template fallback, so the original exception
                        // propagates.
                        throw;
                }
            }
        }

        /// <summary>
        /// Passt das Zahlenformat anhand eines FormatStrings an die angegebene Anzahl <paramref name="decimals"/> an.
        /// Hierbei wird in das Muster '.0' eingegriffen (Erstes/Einziges Auftreten des '.' wird als Dezimaltrennzeichen angesehen)
        /// Wird kein '.' gefunden, so wird dieses hinter der letzten Stelle angefügt.
        /// <paramref name="decimals"/> muss hierbei > 0 sein - andernfalls wird eine Ausnahme geworfen
        /// <br/>Wird <paramref name="decimals"/> < 0 übergeben, werden nur einmalig die Nachkommastellen gefunden und diese als Vorgabe zurückgegeben.
        /// </summary>
        /// <param name="Format">Format, das bereits eine Währungsformatierung enthält</param>
        /// <param name="decimals">Anzahl der Nachkommastellen - muss größer als 0 sein - gibt bei Rückgabewert < 0 die Nachkommastellen im ursprünglichen Wert wieder</param>
        /// <returns>Formatierungsstring mit der eingestellten Anzahl Nachkommastellen</returns>
        private static string AdjustCurrencyFormat(FormatStringEditor Editor, string Format, int decimals, string Symbol)
        {
            return AdjustCurrencyFormat(Editor, Format, decimals, Symbol, false);
        }

        /// <summary>
        /// Passt das Zahlenformat anhand eines FormatStrings an die angegebene Anzahl <paramref name="decimals"/> an.
        /// Hierbei wird in das Muster '.0' eingegriffen (Erstes/Einziges Auftreten des '.' wird als Dezimaltrennzeichen angesehen)
        /// Wird kein '.' gefunden, so wird dieses hinter der letzten Stelle angefügt.
        /// <paramref name="decimals"/> muss hierbei > 0 sein - andernfalls wird eine Ausnahme geworfen
        /// <br/>Wird <paramref name="decimals"/> < 0 übergeben, werden nur einmalig die Nachkommastellen gefunden und diese als Vorgabe zurückgegeben.
        /// </summary>
        /// <param name="Format">Format, das bereits eine Währungsformatierung enthält</param>
        /// <param name="decimals">Anzahl der Nachkommastellen - muss größer als 0 sein - gibt bei Rückgabewert < 0 die Nachkommastellen im ursprünglichen Wert wieder</param>
        /// <returns></returns>
        private static string AdjustCurrencyFormat(FormatStringEditor Editor, string Format, int decimals, string Symbol, bool AddOptionalDecimals, SettingsDictionaryContainer Settings = null)
        {
            int DecimalPlace;

            // Must be captured before the editor call, which replaces a non-positive decimals
            // value.
            bool ForceDecimals = (decimals <= 0);

            StringBuilder sb = Editor.AdjustFloatFormat(new StringBuilder(), Format, ref decimals, out DecimalPlace);

            //Insert a suffix of mark as optional digits (0# instead of 0.00 should not be used. Reasoning: Format can be used for column with: 100%, 70.3%, 53.47% --- should not be 100.00%, 70.30%, 53.47%)
            if (AddOptionalDecimals)
            {
                sb.Append('#', Math.Max(0, MAXDECIMALS - decimals));
            }

            // A null Symbol means no symbol replacement, only the decimal adjustment.
            if (Symbol != null)
            {
                int SymbolIndex;
                string CultureCurrencySymbol = Settings == null ? FindCurrencySymbol(Editor, Format, out SymbolIndex) : FindCurrencySymbol(Settings, Editor, Format, out SymbolIndex);

                // Replacement only works when the symbol stands after the decimal part; everything
                // between the digits and the symbol is copied unchanged.
                if (SymbolIndex > DecimalPlace)
                {
                    if (!ForceDecimals)
                    {
                        // OUTPUT decimals be AS-IS, if <= 0, an empty format placeholder has been sent
                        decimals = Editor.GetDecimalsFromFormat(Format, DecimalPlace);
                    }

                    int index = Math.Min(DecimalPlace + decimals + 1, Format.Length - 1);
                    sb.Append(Format.Substring(index, Math.Max(0, SymbolIndex - index))).Append(Editor.EscapeForFormat(Symbol));

                    // CultureCurrencySymbol holds the escaped form here, so its length skips the
                    // symbol exactly as it appears in the format.
                    index = SymbolIndex + CultureCurrencySymbol.Length;
                    sb.Append(Format, index, Format.Length - index); // Output suffix (\ct, % etc.)
                }
                else if (SymbolIndex > -1)
                {
                    // A symbol before the decimal point aborts, which makes the public overload
                    // fall back to the template.
                    throw new NotImplementedException("TODO: WährungsSymbol mitten im String - vor DezimalPunkt!");
                }
            }
            else
            {
                if (!ForceDecimals)
                {
                    // OUTPUT decimals be AS-IS, if <= 0, an empty format placeholder has been sent
                    decimals = Editor.GetDecimalsFromFormat(Format, DecimalPlace);
                }
                
                int index = Math.Min(DecimalPlace + decimals + 1, Format.Length);
                sb.Append(Format, index, Format.Length - index); // Output suffix (\ct, % etc.)
            }
            return sb.ToString();
        }

        private static string FindCurrencySymbol(FormatStringEditor Editor, string Format, out int SymbolIndex)
        {
            return FindCurrencySymbol(SettingsManager.GetSettings(false), Editor, Format, out SymbolIndex);
        }

        private static string FindCurrencySymbol(SettingsDictionaryContainer Settings, FormatStringEditor Editor, string Format, out int SymbolIndex)
        {
            //Remark: CurrencySymbol has no influence on the Reporting...Currencyformats, therefore it is only needed to process Currency-Formats
            string CultureCurrencySymbol = (string)Settings[GlobalSetting.Format_WaehrungSymbol];
            // The out parameter replaces the plain symbol with its escaped form; the symbol is
            // searched first, then the abbreviation.
            SymbolIndex = Editor.LastIndexOfText(Format, CultureCurrencySymbol, out CultureCurrencySymbol);
            if (SymbolIndex != -1)
            {
                return CultureCurrencySymbol;
            }
            CultureCurrencySymbol = (string)Settings[GlobalSetting.Format_WaehrungKuerzel];
            SymbolIndex = Editor.LastIndexOfText(Format, CultureCurrencySymbol, out CultureCurrencySymbol);
            if (SymbolIndex != -1)
            {
                return CultureCurrencySymbol;
            }
            // Thrown when neither symbol nor abbreviation occurs; callers rely on
            // NotImplementedException to use the fallback format.
            throw new NotImplementedException("Spezialersetzung von CurrencySymbolen unbekannter Art wird noch nicht unterstützt!");
        }

        internal static string AdjustFloatFormat(FormatStringEditor Edit, string Format, int decimals)
        {
            int DecimalPlace;
            return Edit.AdjustFloatFormat(new StringBuilder(), Format, ref decimals, out DecimalPlace).ToString();
        }

        /// <summary>
        /// Adjusts the number of decimals of a float format using the given editor type
        /// </summary>
        /// <param name="Format"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static string AdjustFloatFormat<EditorType>(string Format, int decimals)
            where EditorType : FloatFormatHelpers.FormatStringEditor, new()
        {
            return AdjustFloatFormat(new EditorType(), Format, decimals);
        }

        /// <summary>
        /// Adjust amount of decimal digits for a value according to an already parsed (e.g. from GUITools, ClientRecordLogic)
        /// </summary>
        /// <param name="Result"></param>
        /// <returns></returns>
        public static string GetFormat(DataColumnParser.DataColumnParseResult Result, SettingsDictionaryContainer Settings)
        {
            switch (Result.GridColumnType)
            {
                case DataColumnParser.ColumnTypes.Float:
                    return GetFloatFormat(Result.TypeNumParameter, Settings);

                case DataColumnParser.ColumnTypes.Currency:
                    return GetCurrencyFormat(Result.TypeNumParameter, Settings);
                    
                case DataColumnParser.ColumnTypes.Percent:
                    return GetPercentFormat(Result.TypeNumParameter, Settings);

                default:
                    return null;
            }
        }

        public static string GetFloatFormat(int TypeNumParam, SettingsDictionaryContainer Settings)
        {
            switch (TypeNumParam)
            {
                // -1 means no format; 0 takes the stored setting unchanged; any other value is a
                // fixed decimal count.
                case -1:
                    return null;
                case 0:
                    return Settings[GlobalSetting.Format_Float] as string;
                default:
                    return AdjustFloatFormat<DotNetFormatStringEditor>(Settings[GlobalSetting.Format_Float] as string, TypeNumParam);
            }
        }

        public static string GetPercentFormat(int TypeNumParam, SettingsDictionaryContainer Settings)
        {
            switch (TypeNumParam)
            {
                case -1:
                    return null;
                case 0:
                    return Settings[GlobalSetting.Format_Percent] as string;
                default:
                    return AdjustPercentFormat<DotNetFormatStringEditor>(Settings[GlobalSetting.Format_Percent] as string, TypeNumParam, false);
            }
        }

        public static string GetCurrencyFormat(int TypeNumParam, SettingsDictionaryContainer Settings)
        {
            switch (TypeNumParam)
            {
                // -2 keeps the stored decimals and adds optional "#" digits up to six places.
                case -2:
                    return AdjustCurrencyFormat(GlobalSetting.Format_CurrencyShort, Settings, -1, null, true);
                case -1:
                    return null;
                case 0:
                    return Settings[GlobalSetting.Format_CurrencyShort] as string;
                default:
                    return AdjustCurrencyFormat(GlobalSetting.Format_CurrencyShort, Settings, TypeNumParam, null);
            }
        }

        public static string GetWeight_KgFormat(int TypeNumParam, SettingsDictionaryContainer Settings)
        {
            switch (TypeNumParam)
            {
                case -1:
                    return null;
                case 0:
                    return Settings[GlobalSetting.Format_Weight_Kg] as string;
                default:
                    // A decimal count is ignored for weights; the stored format is always
                    // returned.
                    return Settings[GlobalSetting.Format_Weight_Kg] as string;
            }
        }

        /// <summary>
        /// Parses a formatted string to its value
        /// </summary>
        /// <param name="s"></param>
        /// <param name="Format"></param>
        /// <param name="Settings"></param>
        /// <returns></returns>
        public static string Parse(string s, FormatTyp Format, SettingsDictionaryContainer Settings)
        {
            switch (Format)
            {
                case FormatTyp.Text:
                case FormatTyp.Float:
                case FormatTyp.Naturalnumber:
                    return s;

                case FormatTyp.Percent:
                    return s.Replace("%", "").Trim();

                case FormatTyp.Weight_Kg:
                    return s.Replace("kg", "").Trim();

                case FormatTyp.Currency:
                    string csym = (string)Settings[GlobalSetting.Format_WaehrungSymbol];
                    // An empty symbol is replaced by a space so Replace gets a non-empty search
                    // string; this strips inner spaces too.
                    if (String.IsNullOrEmpty(csym)) csym = " ";
                    return s.Replace(csym, "").Trim();

                case FormatTyp.StripToFloat:
                    // Extracts the first number matching the current culture's sign, group and
                    // decimal separators; no match gives an empty string, which TryParse rejects.
                    return StripToFloatParser.Match(s).Value;

                default:
                    throw new Exception(String.Format("Der FormatTyp {0} wird nicht unterstützt.", Format.ToString()));
            }
        }

        /// <summary>
        /// Built once from the culture active when the class is first used; later culture changes
        /// are not picked up.
        /// </summary>
        private static Regex StripToFloatParser = new Regex(@"((" + Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.PositiveSign) + @")|(" + Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NegativeSign) + @"))?([0-9]+(" + Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator) + @")?)*[0-9]+(" + Regex.Escape(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) + @"[0-9]+)?");

        /// <summary>
        /// Try to parse a string into a value with the supplied format
        /// </summary>
        /// <typeparam name="FloatType"></typeparam>
        /// <param name="FormattedValue"></param>
        /// <param name="Format"></param>
        /// <param name="Settings"></param>
        /// <param name="ParsedValue"></param>
        /// <returns></returns>
        public static bool TryParse<FloatType>(string FormattedValue, FormatTyp Format, SettingsDictionaryContainer Settings, out FloatType ParsedValue)
        {
            ParsedValue = default(FloatType);
            if (FormattedValue == null) return false;
            try
            {
                string StrippedValue = Parse(FormattedValue, Format, Settings);

                switch (Format)
                {
                    case FormatTyp.Text:
                        // Text values are converted directly, so failure depends on
                        // Convert.ChangeType and is caught below.
                        ParsedValue = (FloatType)Convert.ChangeType(StrippedValue, typeof(FloatType));
                        return true;

                    case FormatTyp.Percent:
                        if (String.IsNullOrEmpty(StrippedValue)) return false;
                        decimal newValue;
                        if (Decimal.TryParse(StrippedValue, out newValue))
                        {
                            // yeah, prozente müssen durch 100 geteilt werden
                            ParsedValue = (FloatType)Convert.ChangeType(newValue / 100, typeof(FloatType));
                            return true;
                        }
                        return false;

                    case FormatTyp.Currency:
                    case FormatTyp.Float:
                    case FormatTyp.Naturalnumber:
                    case FormatTyp.Weight_Kg:
                    case FormatTyp.StripToFloat:
                        if (String.IsNullOrEmpty(StrippedValue)) return false;

                        decimal cVal;
                        if (Decimal.TryParse(StrippedValue, out cVal))
                        {
                            ParsedValue = (FloatType)Convert.ChangeType(cVal, typeof(FloatType));
                            return true;
                        }
                        return false;

                    default:
                        return false;
                }
            }
            catch (Exception)
            {
                // Any exception, including unsupported format types from Parse, results in false
                // with ParsedValue left at its default.
                return false;
            }
        }

    }
}
