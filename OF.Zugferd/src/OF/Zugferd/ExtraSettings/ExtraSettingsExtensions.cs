/*
 * Parses "#key: value" marker lines from an invoice's preface text into typed ZUGFeRD values and
 * applies them to the invoice being built, and also describes the available marker keys as a
 * DataSet. ParseTextForVariables does the parsing: it keeps lines starting with '#', resolves each
 * key through the ExtraSettings display names to a canonical code (BG-14, BT-73, BT-74, BT-46,
 * BT-71, BT-34 or BT-49) and converts the value. ZF_VorTextParser writes that dictionary onto the
 * session's invoice, ExtractTextForVariables flattens it to string dictionaries for chosen codes,
 * and RemoveWeidezaun strips the '#' from recognized lines. GetExtraSettingsDataSet caches, per
 * scope, the header, option and syntax tables that CreateExtraSettingsDataSet builds from enum
 * attributes. The regexes and month-name arrays are static and built once, with month names taken
 * from the culture that is current at that moment.
 */
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Remoting.Caching;
using IxvoTia.ZUGFeRD.V2p3p0;
using OF.Zugferd.Settings;
using OF.Zugferd;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SimmoTech.Utils.Data;
using IDType = IxvoTia.ZUGFeRD.V2p3p0.IDType;
using static OF.Zugferd.ZUGFeRD_PrintAdapter;

namespace OF.Zugferd.ExtraSettings
{
    internal static class ExtraSettingsExtensions
    {
        /// <summary>
        /// Strips the leading '#' only from marker lines whose key is a known ExtraSettings display
        /// name. Other '#' lines are returned unchanged. For example, "#BT-73: 01.02.2024" becomes
        /// "BT-73: 01.02.2024".
        /// </summary>
        /// <summary>
        /// Die Zeilen eines Textes (CR, LF oder CRLF als Zeilenende); null gibt keine Zeile.
        /// </summary>
        internal static IEnumerable<string> ReadLines(this string text)
        {
            // Because this is an iterator, nothing runs, not even this null check, until the
            // caller starts enumerating.
            if (text == null) yield break;
            using (var reader = new System.IO.StringReader(text))
                for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    yield return line;
        }

        /// <summary>
        /// Replaces all marker lines of the whole text in one pass, because the multiline regex
        /// anchors ^ and $ to each line. Substring(1) drops only the '#', so any whitespace after
        /// it stays. Lines with unknown keys, or without the "key: value" shape, are left as they
        /// are. The key test is the same case-insensitive display-name comparison that
        /// ParseTextForVariables uses.
        /// </summary>
        public static string RemoveWeidezaun(this string input)
        {
            return multiLineVorTextParser.Replace(input, m =>
            {
                var key = m.Groups["key"].Value;
                if (EnumProperties<ExtraSettings>.GetAll().Any(pe => string.Equals(pe.Display, key, StringComparison.OrdinalIgnoreCase)))
                {
                    return m.Value.Substring(1);
                }
                else return m.Value;
            });
        }

        /// <summary>
        /// The key is everything between the '#' (plus spaces after it) and the first colon, so
        /// spaces before the colon stay in the key and the display-name comparison sees them. The
        /// greedy value group runs to the line end and leaves nothing for the final \s*, so the
        /// value keeps trailing spaces; this is why the date cases trim it.
        /// </summary>
        static Regex vorTextParser = new Regex(@"^#\s*(?<key>[^:\r\n]+):\s*(?<value>[^\r\n]+)\s*$");

        /// <summary>
        /// Index 0 to 11 holds January to December, formatted with the current culture at class
        /// initialization; zeitraumParser embeds these names, and the period case maps a matched
        /// name back to its month through its index.
        /// </summary>
        static string[] monthNamesShort = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }
            .Select(m => new DateTime(2000, m, 1).ToString("MMM")).ToArray();
        static string[] monthNamesLong = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }
            .Select(m => new DateTime(2000, m, 1).ToString("MMMM")).ToArray();

        /// <summary>
        /// Accepts either an explicit range, made of a date "d.m.yyyy", then "-", "bis", "to" or
        /// "until", then a second date, or a period. A period is a bare four-digit year, or a month
        /// name optionally followed by one whitespace character and a year. Surrounding whitespace
        /// is allowed, and anything else fails the match. Without RegexOptions.IgnoreCase, the
        /// month name must be spelled with the casing the culture uses.
        /// </summary>
        static Regex zeitraumParser = new Regex(
            @"^\s*(((?<von>\d{1,2}.\d{1,2}.\d{4})(\s*(-|bis|to|until)\s*)(?<bis>\d{1,2}.\d{1,2}.\d{4}))|(?<period>(?<year>\d{4})|(?<named>((?<months>"
                + String.Join("|", monthNamesShort) + "|" + String.Join("|", monthNamesLong) + @"))(?<yearNamed>\s\d{4})?)))\s*$")
            ;
        /// <summary>
        /// Same pattern, but with RegexOptions.Multiline so that RemoveWeidezaun can anchor it to
        /// each line of a multi-line text rather than to the whole string.
        /// </summary>
        static Regex multiLineVorTextParser = new Regex(vorTextParser.ToString(), RegexOptions.Multiline);
        /// <summary>
        /// Parses the preface text from the session mapping, using the invoice date's year as the
        /// default for month names written without a year. A null result (empty text) changes
        /// nothing. Dates are first collected into a fresh period, and that period is merged with
        /// any existing billing period only after all entries are processed.
        /// </summary>
        internal static void ZF_VorTextParser(this ValueProviderSession session)
        {
            var mapping = session.mapping;
            var rechnung = session.Rechnung;
            var zfVorTexte = mapping["extrasettings"]["vortext"].GetValue();
            var results = ParseTextForVariables(zfVorTexte, session.RechnungsDatum.Year);
            if (results != null)
            {
                // The results hold one entry per code, so the duplicate checks below fire only
                // when BG-14 meets BT-73 or BT-74. A range therefore cannot be combined with a
                // separate start or end date, whichever order the entries come in.
                var period = new SpecifiedPeriodType();
                foreach (var (key, resultValue) in results.Select(kvp => (kvp.Value.resultKey, kvp.Value.resultValue)))
                {
                    // The casts rely on ParseTextForVariables having set resultValue's type to
                    // match resultKey: DateTime for BT-73/BT-74, Tuple for BG-14, IDType for
                    // BT-46/BT-71, and UniversalCommunicationType for BT-34/BT-49. Codes without a
                    // case here are ignored.
                    switch (key)
                    {
                        case "BT-73":
                            if (period.StartDateTime != null)
                            {
                                throw new FormatException("BT-73 (Rechnungszeitraum Start) wird mehrfach gesetzt.");
                            }
                            period.StartDateTime = ((DateTime)resultValue).ToZUGFeRD();
                            break;

                        case "BT-74":
                            if (period.EndDateTime != null)
                            {
                                throw new FormatException("BT-74 (Rechnungszeitraum Ende) wird mehrfach gesetzt.");
                            }
                            period.EndDateTime = ((DateTime)resultValue).ToZUGFeRD();
                            break;

                        case "BG-14":
                            if (period.StartDateTime != null)
                            {
                                throw new FormatException("BT-73 (Rechnungszeitraum Start) wird mehrfach gesetzt.");
                            }
                            period.StartDateTime = ((Tuple<DateTime, DateTime>)resultValue).Item1.ToZUGFeRD();

                            if (period.EndDateTime != null)
                            {
                                throw new FormatException("BT-74 (Rechnungszeitraum Ende) wird mehrfach gesetzt.");
                            }
                            period.EndDateTime = ((Tuple<DateTime, DateTime>)resultValue).Item2.ToZUGFeRD();
                            break;

                        // Electronic addresses overwrite any value already on the seller or buyer
                        // without a check, unlike the global IDs below.
                        case "BT-34":
                            rechnung.Seller.URIUniversalCommunication = ((UniversalCommunicationType)resultValue);
                            break;

                        case "BT-46":
                            // The ID is added only while the buyer has no global ID at all; an
                            // existing one makes this throw instead of merging or replacing.
                            if (rechnung.Buyer.GlobalID == null || rechnung.Buyer.GlobalID.Length == 0)
                            {
                                rechnung.Buyer.GlobalID = new[] { ((IDType)resultValue) };
                            }
                            else throw new System.IO.InvalidDataException("BT-46 (GobaleID des Käufers) wird von mehreren Stellen der Rechnung unterschiedlich gesetzt.");
                            break;

                        case "BT-49":
                            rechnung.Buyer.URIUniversalCommunication = ((UniversalCommunicationType)resultValue);
                            break;

                        // BT-71 needs a delivery party that already exists; the marker text cannot
                        // create one.
                        case "BT-71":
                            if (rechnung.Liefer == null)
                            {
                                throw new System.IO.InvalidDataException("BT-71 (GobaleID der Lieferadresse) soll gesetzt werden, es gibt jedoch keine Lieferadresse.");
                            }
                            if (rechnung.Liefer.GlobalID == null || rechnung.Liefer.GlobalID.Length == 0)
                            {
                                rechnung.Liefer.GlobalID = new[] { ((IDType)resultValue) };
                            }
                            else throw new System.IO.InvalidDataException("BT-71 (GobaleID der Lieferadresse) wird von mehreren Stellen der Rechnung unterschiedlich gesetzt.");
                            break;
                    }
                }

                // Example: an existing period has start 01.01.2024 and no end, and the text gives
                // BG-14 01.01.2024 - 31.01.2024. The start is equal and the end is missing, so the
                // whole period object is replaced. An existing start of 02.01.2024 would throw
                // instead.
                if (period.StartDateTime != null || period.EndDateTime != null)
                {
                    var sett = rechnung.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement;
                    if (sett.BillingSpecifiedPeriod == null || // no BG-14 yet
                        ((sett.BillingSpecifiedPeriod.StartDateTime == null || // there is a BG but no BT-73
                            sett.BillingSpecifiedPeriod.StartDateTime.ToDotNet() == period.StartDateTime.ToDotNet()) && // or same (extracted so valid)
                        (sett.BillingSpecifiedPeriod.EndDateTime == null || sett.BillingSpecifiedPeriod.EndDateTime.ToDotNet() == period.EndDateTime.ToDotNet()))) // same here
                    {
                        sett.BillingSpecifiedPeriod = period;
                    }
                    else throw new System.IO.InvalidDataException("BG-14 (Rechnungszeitraum) wird von mehreren Stellen der Rechnung unterschiedlich gesetzt.");
                }
            }
        }

        /// <summary>
        /// One evaluated marker line. Line is the raw text, and key and value are the groups as
        /// written. InnerMatch is set only for range keys. resultKey is the canonical code, and
        /// resultValue the converted value, whose type depends on resultKey.
        /// </summary>
        internal class parserResult
        {
            public object resultValue;
            public Match InnerMatch;
            public Match OuterMatch;
            public string resultKey;
            public string key;
            public string value;
            public string Line;
        }

        /// <summary>
        /// Returns null for null or empty text, otherwise a dictionary keyed by canonical code.
        /// Lines not starting with '#', lines without the key/value shape and lines with no known
        /// display name are skipped silently. A recognized key with a bad value throws
        /// FormatException or DataException. Several lines that map to the same code overwrite each
        /// other, so the last one wins.
        /// </summary>
        internal static Dictionary<string, parserResult> ParseTextForVariables(this string text, int? defaultYear = null)
        {
            if (string.IsNullOrEmpty(text)) return null;
            // Used only for month names written without a year.
            defaultYear = defaultYear ?? DateTime.Now.Year;

            // This pipeline is lazy: lines are read and matched only as the foreach below consumes
            // them, so an exception on one line stops evaluation of all later lines.
            var kv = text.ReadLines().Where(line => line.Length > 0 && line[0] == '#').Select(line => new parserResult
            {
                Line = line,
                OuterMatch = vorTextParser.Match(line)
            })
                .Where(r => r.OuterMatch.Success && r.OuterMatch.Groups["key"].Success && r.OuterMatch.Groups["value"].Success)
                .Select(r =>
                {
                    r.key = r.OuterMatch.Groups["key"].Value;
                    r.value = r.OuterMatch.Groups["value"].Value;
                    return r;
                });

            var result = new Dictionary<string, parserResult>();
            // German culture parses day first, so "01.02.2024" is 1 February 2024.
            var ci = CultureInfo.GetCultureInfo("DE");
            foreach (var pResult in kv)
            {
                // A key that matches no display name falls to None, which no case handles, so its
                // line yields no result.
                var lr = EnumProperties<ExtraSettings>.GetAll().Where(pe => string.Equals(pe.Display, pResult.key, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                switch (lr?.Enum ?? ExtraSettings.None)
                {
                    case ExtraSettings.Leistungszeitraum:
                    case ExtraSettings.Leistungsperiode:
                    case ExtraSettings.Abrechnungszeitraum:
                    case ExtraSettings.BG_14:
                        // All range aliases end up under BG-14 as a Tuple of first and last day,
                        // both inclusive.
                        var m = pResult.InnerMatch = zeitraumParser.Match(pResult.value);
                        var period = m.Groups["period"];
                        if (!m.Success)
                        {
                            throw new FormatException($"#{pResult.key} muss ein gültiges Format besitzen.");
                        }
                        // Example: "01.02.2024 bis 29.02.2024" gives (1 Feb 2024, 29 Feb 2024).
                        // Equal dates are allowed; only an end before the start throws.
                        if (m.Groups["von"].Success && m.Groups["bis"].Success)
                        {
                            var von = DateTime.Parse(m.Groups["von"].Value, ci);
                            var bis = DateTime.Parse(m.Groups["bis"].Value, ci);
                            if (bis < von) throw new DataException($"#{pResult.key} Datumswerte in falscher Reihenfolge?");
                            pResult.resultValue = new Tuple<DateTime, DateTime>(von, bis);
                        }
                        else if (period.Success)
                        {
                            if (m.Groups["year"].Success)
                            {
                                var year = int.Parse(m.Groups["year"].Value);
                                // Example: "2023" gives 1 Jan 2023 to 31 Dec 2023.
                                pResult.resultValue = new Tuple<DateTime, DateTime>(new DateTime(year, 1, 1), new DateTime(year, 1, 1).AddYears(1).AddDays(-1));
                            }
                            else if (m.Groups["named"].Success)
                            {
                                // The yearNamed group includes its leading whitespace; int.Parse
                                // accepts leading white space by default, so " 2024" parses as
                                // 2024.
                                var year = m.Groups["yearNamed"].Success ? int.Parse(m.Groups["yearNamed"].Value) : defaultYear.Value;
                                if (m.Groups["months"].Success)
                                {
                                    // Short names are checked first, then long ones, both
                                    // case-insensitively; the index is zero-based, hence the +1
                                    // below.
                                    var monthIndex = Array.FindIndex(monthNamesShort, mon => string.Equals(m.Groups["months"].Value, mon, StringComparison.OrdinalIgnoreCase));
                                    if (monthIndex == -1)
                                        monthIndex = Array.FindIndex(monthNamesLong, mon => string.Equals(m.Groups["months"].Value, mon, StringComparison.OrdinalIgnoreCase));
                                    // The last day is the first of the next month minus one day.
                                    // February 2024 gives 1 Feb to 29 Feb; December rolls into
                                    // January of the next year and back to 31 Dec.
                                    pResult.resultValue = new Tuple<DateTime, DateTime>(new DateTime(year, monthIndex+1, 1), new DateTime(year, monthIndex+1, 1).AddMonths(1).AddDays(-1));
                                }
                                else throw new FormatException($"#{pResult.key}: ungültiges Format.");
                            }
                        }
                        pResult.resultKey = "BG-14";
                        result[pResult.resultKey] = pResult;
                        break;

                    case ExtraSettings.Leistungsbeginn:
                    case ExtraSettings.Leistungsstart:
                    case ExtraSettings.Projektstart:
                    case ExtraSettings.Leistungsdatum:
                    case ExtraSettings.BT_73:
                        // Single start-date aliases are parsed from the trimmed value with German
                        // culture and all map to BT-73; an unparsable value throws instead of
                        // skipping the line.
                        if (!DateTime.TryParse(pResult.value.Trim(), ci, DateTimeStyles.None, out var rs))
                        {
                            throw new FormatException($"#{pResult.key}: ungültiges Datums-Format.");
                        }
                        else
                        {
                            pResult.resultValue = rs;
                            pResult.resultKey = "BT-73";
                            result[pResult.resultKey] = pResult;
                        }
                        break;

                    case ExtraSettings.Leistungsende:
                    case ExtraSettings.Leistungsabschluss:
                    case ExtraSettings.Projektende:
                    case ExtraSettings.BT_74:
                        // End-date aliases follow the same parsing rule and map to BT-74.
                        if (!DateTime.TryParse(pResult.value.Trim(), ci, DateTimeStyles.None, out var re))
                        {
                            throw new FormatException($"#{pResult.key}: ungültiges Datums-Format.");
                        }
                        else
                        {
                            pResult.resultValue = re;
                            pResult.resultKey = "BT-74";
                            result[pResult.resultKey] = pResult;
                        }
                        break;

                    case ExtraSettings.Käufernummer:
                    case ExtraSettings.Käuferfiliale:
                    case ExtraSettings.Filialnummer:
                    case ExtraSettings.BT_46:
                    case ExtraSettings.Lieferfiliale:
                    case ExtraSettings.Empfängerfiliale:
                    case ExtraSettings.BT_71:
                        // Value syntax is "number", "number|schema" or, for named keys,
                        // "number|schema|BT-nnn". Example: "4711|S|BT-71", with S listed in
                        // Codes.allGlobalIDSchema, gives IDType{schemeID="S", Value="4711"} stored
                        // under BT-71.
                        var parts = pResult.value.Split( '|' );

                        // Named keys without a BT-nnn third part land on BT-46, and this includes
                        // the delivery aliases Lieferfiliale and Empfängerfiliale.
                        string rKey = "BT-46", schema = "";
						// Keys written as a code, such as "bt-71", take their target from the key
						// itself (upper-cased) and must not also carry a third part.
						if( pResult.key.StartsWith( "bt-", StringComparison.OrdinalIgnoreCase ) )
						{
							if( parts.Length == 3 )
							{
								throw new FormatException( $"#{pResult.key}: ungültiges Nummernformat." );

							}
							else rKey = pResult.key.ToUpper();
                        }
                        else if( parts.Length == 3 && Regex.IsMatch( parts[ 2 ].Trim(), @"^BT-\d{1,3}$", RegexOptions.IgnoreCase ) )
                        {
                            // For named keys, a third part that is not "BT-" plus one to three
                            // digits is ignored, and the default BT-46 stays.
                            rKey = parts[ 2 ].Trim().ToUpper();
                        }

                        if( parts.Length > 1 )
                        {
                            schema = parts[ 1 ].Trim();
                            // The schema must appear in the known list (case-insensitive) but is
                            // stored as written, not in the list's spelling. With a single part,
                            // schemeID stays an empty string.
                            if( !Codes.allGlobalIDSchema.Value.Any( s => string.Equals( s, schema, StringComparison.OrdinalIgnoreCase ) ) )
                            {
                                throw new FormatException( $"#{pResult.key}: ungültiges Nummernformat: keine gültige Schema Kennung: {schema}" );
                            }
                        }

						if( parts.Length != 0 )
						{           
							pResult.resultValue = new IDType { schemeID = schema, Value = parts[ 0 ].Trim() };
							pResult.resultKey = rKey;
							result[ pResult.resultKey ] = pResult;
						}
						else
						{
							throw new FormatException( $"#{pResult.key}: ungültiges Nummernformat." );
						}
                        break;

                    case ExtraSettings.KäuferEAdresse:
                    case ExtraSettings.ElektronischeAdresse_Käufer_:
                    case ExtraSettings.EAdresse_Käufer_:
                    case ExtraSettings.BT_49:
                        // Syntax is "address" or "address|scheme", with each part trimmed; an
                        // empty first part skips the line silently, without a result.
                        var values = pResult.value.Split('|').Select(part => part.Trim()).ToArray();
                        if (values.Length != 0 && !string.IsNullOrEmpty(values[0]))
                        {
                            // The conversion may already set a scheme for the address; a
                            // recognized second part replaces it with the list's spelling.
                            var _uc = values[0].ToZUGFeRD_UniversalCommunication(true);
                            string schem;
                            // A second part that is empty or unknown, or any part beyond the
                            // second, throws.
                            if (values.Length == 2 && !string.IsNullOrEmpty(values[1]) && (schem = Codes.allUninversalCommunicationSchema.Value.FirstOrDefault(s => string.Equals(s, values[1], StringComparison.OrdinalIgnoreCase))) != null)
                            {
                                _uc.URIID.schemeID = schem;
                            }
                            else if (values.Length > 1) throw new FormatException($"#{pResult.key}: ungültige Schema-Angabe für elektronische Adresse.");
                            // After both steps a scheme must exist, taken either from the
                            // conversion or from the second part.
                            if (string.IsNullOrWhiteSpace(_uc.URIID.schemeID))
                            {
                                throw new FormatException($"#{pResult.key}: fehlende Schema-Angabe für elektronische Adresse oder Schema nicht erkannt.");
                            }

                            pResult.resultValue = _uc;
                            pResult.resultKey = "BT-49";
                            result[pResult.resultKey] = pResult;
                        }
                        break;

                    case ExtraSettings.VerkäuferEAdresse:
                    case ExtraSettings.ElektronischeAdresse_Verkäufer_:
                    case ExtraSettings.EAdresse_Verkäufer_:
                    case ExtraSettings.BT_34:
                        // Same rules as the buyer address above, but stored under BT-34 for the
                        // seller.
                        var values2 = pResult.value.Split('|').Select(part => part.Trim()).ToArray();
                        if (values2.Length != 0 && !string.IsNullOrEmpty(values2[0]))
                        {
                            var _uc2 = values2[0].ToZUGFeRD_UniversalCommunication(true);
                            string schem;
                            if (values2.Length == 2 && !string.IsNullOrEmpty(values2[1]) && (schem = Codes.allUninversalCommunicationSchema.Value.FirstOrDefault(s => string.Equals(s, values2[1], StringComparison.OrdinalIgnoreCase))) != null)
                            {
                                _uc2.URIID.schemeID = schem;
                            }
                            else if (values2.Length > 1) throw new FormatException($"#{pResult.key}: ungültige Schema-Angabe für elektronische Adresse.");
                            if (string.IsNullOrWhiteSpace(_uc2.URIID.schemeID))
                            {
                                throw new FormatException($"#{pResult.key}: fehlende Schema-Angabe für elektronische Adresse oder Schema nicht erkannt.");
                            }

                            pResult.resultValue = _uc2;
                            pResult.resultKey = "BT-34";
                            result[pResult.resultKey] = pResult;
                        }
                        break;
                }
            }
            return result;
        }
        /// <summary>
        /// Filter parts are separated by ';', '|', space or comma and compared case-insensitively
        /// with the canonical codes (such as "BG-14"), not with the key as written. The method
        /// returns one dictionary per matching code, holding the code, the raw line, the written
        /// key and the untrimmed value. Parsing uses the current year as default and throws on bad
        /// values, as ParseTextForVariables does.
        /// </summary>
        internal static Dictionary<string, string>[] ExtractTextForVariables(this string text, string filter)
        {
            if (string.IsNullOrWhiteSpace(text)) return Array.Empty<Dictionary<string, string>>();
            var filterParts = filter.Split(';', '|', ' ', ',').Where(p => !string.IsNullOrWhiteSpace(p)).ToArray();
            var results = text.ParseTextForVariables();
            return results?.Where(kvp => filterParts.Any(p => string.Equals(p, kvp.Key, StringComparison.InvariantCultureIgnoreCase))).Select(kvp => new Dictionary<string, string>() {
                { "BKey", kvp.Key},
                { "Line", kvp.Value.Line},
                { "Name", kvp.Value.key},
                { "Value", kvp.Value.value},
            }).ToArray() ?? Array.Empty<Dictionary<string, string>>();
        }

        /// <summary>
        /// The result is cached per scope string and initialized on first use with
        /// CreateExtraSettingsDataSet. The cache key is the scope as passed, so " Foo" and "foo"
        /// are cached separately, although Create normalizes both to the same data.
        /// </summary>
        internal static FastSerializableDataSet GetExtraSettingsDataSet(this string scope)
        {
            if (!CachedMethodResults<ExtraSettingsService, string, FastSerializableDataSet>.IsInitialized)
            {
                CachedMethodResults<ExtraSettingsService, string, FastSerializableDataSet>.Initialize(s => CreateExtraSettingsDataSet(s));
            }
            return CachedMethodResults<ExtraSettingsService, string, FastSerializableDataSet>.GetValue(scope);
        }
        /// <summary>
        /// THeaders gets one row per target in scope, TOptions one row per option allowed on that
        /// target, and TSynthaxes the formatted syntax lines of each option. The relations link
        /// each child row through its parent's auto-increment ID.
        /// </summary>
        internal static FastSerializableDataSet CreateExtraSettingsDataSet(this string scope)
        {
            // A blank scope means all targets; otherwise the scope is compared trimmed and
            // case-insensitively.
            scope = string.IsNullOrWhiteSpace(scope) ? null : scope.Trim().ToLower();
            var setds = new FastSerializableDataSet();

            var headerTable = setds.Tables.Add("THeaders");
            var headerIDColumn = headerTable.Columns.Add("HeaderID", typeof(int));
            headerIDColumn.AutoIncrement = true;
            headerTable.PrimaryKey = new[] { headerIDColumn };
            headerTable.Columns.Add("Target", typeof(string));
            headerTable.Columns.Add("Display", typeof(string));
            headerTable.Columns.Add("Scope", typeof(string));

            var optionTable = setds.Tables.Add("TOptions");
            var optionIDColumn = optionTable.Columns.Add("OptionsID", typeof(int));
            optionIDColumn.AutoIncrement = true;
            optionTable.PrimaryKey = new[] { optionIDColumn };
            var optionsHeaderIDColumn = optionTable.Columns.Add("HeaderID", typeof(int));
            optionTable.Columns.Add("KeyWord", typeof(string));

            setds.Relations.Add("THeaders_TOptions", headerIDColumn, optionsHeaderIDColumn);

            var synthaxTable = setds.Tables.Add("TSynthaxes");
            var synthaxIDColumn = synthaxTable.Columns.Add("SynthaxesID", typeof(int));
            synthaxIDColumn.AutoIncrement = true;
            synthaxTable.PrimaryKey = new[] { synthaxIDColumn };
            var synthaxOptionIDColumn = synthaxTable.Columns.Add("OptionsID", typeof(int));
            synthaxTable.Columns.Add("Synthax", typeof(string));
            synthaxTable.Columns.Add("Display", typeof(string));
            synthaxTable.Columns.Add("Description", typeof(string));

            setds.Relations.Add("TOptions_TSynthaxes", optionIDColumn, synthaxOptionIDColumn);

            var targets = EnumProperties<ExtraSettingsTargets>.GetAll();
            var options = EnumProperties<ExtraSettings>.GetAll();
            var synthax = EnumProperties<ExtraSettingsSynthax>.GetAll();
            foreach (var target in targets)
            {
                var scopeA = target.GetAttribute<ScopeAttribute>();
                var scopeE = scopeA?.scope;
                // With a scope, a target needs a ScopeAttribute whose display name equals the
                // scope, so targets without the attribute are left out.
                if (scope != null && !(scopeE.HasValue && String.Equals(scope, scopeE.Value.GetDisplay(), StringComparison.OrdinalIgnoreCase))) continue;

                // Passing null lets the auto-increment column assign HeaderID, which is read back
                // below for the option rows. The Scope column gets an empty string when the target
                // has no scope attribute.
                var headerRow = headerTable.Rows.Add(null, (string)target.DefaultValue, target.Display, scopeE.ToString());
                foreach (var option in options.Where(s =>
                {
                    var allowedTargetsAttribute = s.GetAttribute<AllowedTargetsAttribute>();
                    var attr = allowedTargetsAttribute?.target;
                    // An option without AllowedTargetsAttribute gets flag value zero and matches
                    // no target whose own value is non-zero; HasFlag with a zero-valued target
                    // would be true for every option.
                    return attr.GetValueOrDefault().HasFlag(target.Enum);
                }).ToArray())
                {
                    var optionRow = optionTable.Rows.Add(null, headerRow[headerIDColumn], option.Display);
                    var defaultTargetAttribute = option.GetAttribute<DefaultTargetAttribute>();
                    // Whether this target is among the option's default targets decides which
                    // syntax variant is kept below.
                    var isDefaultTarget = defaultTargetAttribute != null && defaultTargetAttribute.target.HasFlag(target.Enum);

                    // Gathers the SynthaxAttributes of the ExtraSettingsSynthax value named by the
                    // option's SynthaxTypeAttribute. Aggregate without a seed throws on an empty
                    // sequence, so every option reached here needs such an attribute pointing at
                    // an existing ExtraSettingsSynthax value. Only syntaxes with a text whose
                    // isDefaultTargetSynthax equals isDefaultTarget are kept.
                    var synthaxElementAttributes = synthax.Where(s => s.Enum == option.GetAttribute<SynthaxTypeAttribute>()?.synthax).Select(s => (IEnumerable<SynthaxAttribute>)s.GetAttributes<SynthaxAttribute>())
                        .Where(s => s != null).Aggregate((a, b) => a.Concat(b)).Where(s => !string.IsNullOrEmpty(s.synthax) && s.isDefaultTargetSynthax == isDefaultTarget).ToArray();

                    foreach (var sea in synthaxElementAttributes)
                    {
                        // In each format string, {0} is the option's display name and {1} the
                        // target's default value; a missing display or description becomes an
                        // empty string.
                        synthaxTable.Rows.Add(null, optionRow[optionIDColumn], string.Format(sea.synthax, option.Display, target.DefaultValue),
                                                                               string.Format(sea.display ?? "", option.Display, target.DefaultValue),
                                                                               string.Format(sea.description ?? "", option.Display, target.DefaultValue));
                    }
                }
            }

            return setds;
        }
    }
}
