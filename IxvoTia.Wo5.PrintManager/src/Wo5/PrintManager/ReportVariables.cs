/*
 * Loads one report template from its bytes and decodes it, using an optional configured input
 * encoding or else byte order mark detection. It splits off the first run of User variable lines
 * into a DataTable and binds that table to three grids, each filtered by display type. The
 * constructor starts the encoding lookup, builds the controls and then calls ParseReport; OnLoad
 * binds the grids afterwards. On OK, the default-font handlers first rewrite the header text.
 * RenderVariables then writes the header unchanged, regenerates the variable block from the table
 * and writes the tail unchanged, and the result becomes the report's new bytes. UnchangedStart,
 * UnchangedEnd, VarTable and the font rows are the state that these steps share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Threading.Tasks;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
namespace IxvoTia.Wo5.PrintManager
{
    /// <summary>
    /// Editor for the user variables of one report template. The template text is split into three
    /// parts: the text before the first run of consecutive " User&lt;n&gt;=@..." lines, that run
    /// itself, and everything after it. Only the run is turned into editable rows. The other two
    /// parts are written back as read, apart from default-font edits to the first part.
    /// </summary>
    public class ReportVariables : Wo5BasisWindow
    {
        /// <summary>
        /// Set once by the constructor and cleared after its result is first read. The task
        /// instance also serves as the lock object in EnsureEncodingOverrideValues.
        /// </summary>
        private Task<(Encoding input, Encoding output)>? EncodingOverrideTask;
        /// <summary>
        /// Cached results of the task. Null means no override is configured, or the configured name
        /// could not be resolved.
        /// </summary>
        private Encoding? _OverrideInputEncoding;
        private Encoding? _OverrideOutputEncoding;
        /// <summary>
        /// Reads the optional encin/encout encoding names from the [printmanager] section on a
        /// worker thread. An empty or unknown name yields null, and reading then falls back to BOM
        /// detection.
        /// </summary>
        private void SetEncodingOverride()
        {
            EncodingOverrideTask = Task.Run(() =>
            {
                // If this call throws, the exception is stored in the task and resurfaces wrapped
                // in an AggregateException when Result is read.
                IniFile_InMemory installationIni = OfficeKitHelpers.GetInstallationIni();
                Encoding? input = null, output = null;
                try
                {
                    // Each key has its own try block, so a missing or unknown encin name does not
                    // discard a valid encout name.
                    var encString = installationIni["printmanager"]["encin"];
                    if (!string.IsNullOrWhiteSpace(encString)) input = Encoding.GetEncoding(encString.Trim());
                }
                catch { }
                try
                {
                    var encString = installationIni["printmanager"]["encout"];
                    if (!string.IsNullOrWhiteSpace(encString)) output = Encoding.GetEncoding(encString.Trim());
                }
                catch { }
                // Both entries may be null independently of each other.
                return (input, output);
            });
        }

        /// <summary>
        /// Blocks on the task at the first access only. The task is then cleared, so later calls
        /// return the cached values directly.
        /// </summary>
        private void EnsureEncodingOverrideValues()
        {
            // The outer check lets later calls skip the lock. The inner check covers a second
            // caller that waited on the lock while the first one consumed the task.
            if (EncodingOverrideTask != null)
            {
                lock (EncodingOverrideTask)
                {
                    if (EncodingOverrideTask != null)
                    {
                        // Result blocks the calling thread, usually the UI thread during
                        // ParseReport, until the ini read has finished.
                        var result = EncodingOverrideTask.Result;
                        _OverrideInputEncoding = result.input;
                        _OverrideOutputEncoding = result.output;
                        // Once this is null, both properties return the cached fields without
                        // waiting.
                        EncodingOverrideTask = null;
                    }
                }
            }
        }

        /// <summary>
        /// First read in ParseReport. Null there selects BOM-based decoding.
        /// </summary>
        internal Encoding? OverrideInputEncoding
        {
            get
            {
                EnsureEncodingOverrideValues();
                return _OverrideInputEncoding;
            }
        }

        /// <summary>
        /// Read in RenderVariables. Null there lets the writer choose between the detected encoding
        /// and UTF-16.
        /// </summary>
        internal Encoding? OverrideOutputEncoding
        {
            get
            {
                EnsureEncodingOverrideValues();
                return _OverrideOutputEncoding;
            }
        }
        #region Fields in the parse area

        /// <summary>
        /// Maps the key group + 1000 * type to that group's header row, so EnsureSortGroup adds
        /// each header only once.
        /// </summary>
        Dictionary<int, DataRow> SortGroups = new Dictionary<int, DataRow>();
        /// <summary>
        /// Supplies the bytes that are parsed and receives the rewritten bytes in BtnOK_Click.
        /// </summary>
        private LLReportContainerBase Report;
        /// <summary>
        /// Header text before the variable run, with every line ending in Environment.NewLine.
        /// HandleDefaultFont and HandleDefaultFontSize may rewrite it before it is saved.
        /// </summary>
        private string UnchangedStart = string.Empty;
        /// <summary>
        /// Tail text from the first non-variable line after the run to the end of the file. It is
        /// written back exactly as it was read.
        /// </summary>
        private string UnchangedEnd = string.Empty;

        /// <summary>
        /// Group names of ParseLine. Name, Value and Num are also used as VarTable column names
        /// through the Var* constants further down.
        /// </summary>
        const string RE_DispName = "DispName";
        const string RE_Name = "Name";
        const string RE_Group = "Group";
        const string RE_Type = "Type";
        const string RE_Value = "Value";
        const string RE_Num = "Num";
        const string RE_Prefix = "Prefix";
        /// <summary>
        /// Set by ParseReport when any decoded line contained U+FFFD. RenderVariables reads it to
        /// block saving and to choose the output encoding.
        /// </summary>
        private bool DecodingHasErrors;
        static readonly Regex ParseLine = new Regex(@"^\sUser(?<Num>\d+)=@(?<Name>(?<Prefix>X_|_)?(G(?<Group>[0-9][0-9])_)?((?<Type>(SÜ|SpaltenÜberschrift|SB|SpaltenBreite|FB|FeldBreite|FT|FeldBezeichnung|Bool|Boolwert))_)?(?<DispName>\w+));(?<Value>.*)",
                                                    RegexOptions.ExplicitCapture);
        //Gruppe G10 für Vorgang (oberer Bereich)
        //Gruppe G20 für Vorgang (Artikelbereich)
        //Gruppe G30 für Vorgang (Zahlungsart, Zahlungsziel, Summen)
        //Gruppe G40 für Vorgang (MWSt, Skonto, unterer Block)
        //Gruppe G50 für Vorgang (Footer)
        //Gruppe G60 für Allgemein (mitlaufender Kopf)
        //Gruppe G65 für Allgemein (mitlaufender Tabellenkopf)
        //Gruppe G66 für Allgemein (mitlaufender Block im Report)
        //Gruppe G70 für Allgemein (mitlaufender Footer)
        //Gruppe G75 für ZA_BelegOben
        //Gruppe G76 für ZA_Hinweis
        //Gruppe G77 für ZA_BelegRechts
        //Gruppe G79 für ZA_BelegUnten
        //Gruppe G82 für ZA_GruppenFuß
        //Gruppe G85 für Kassenbuch
        //Gruppe G86 für Kurzbrief (Ankreuzkasetchen)
        #endregion

        #region Special Fields
        const string VarName_DefaultFont = "DefaultFont";
        /// <summary>
        /// Variable names that ParseReport looks up, and that the font handlers create when they
        /// are missing.
        /// </summary>
        const string VarName_DefaultFontSize = "DefaultFontSize";

        /// <summary>
        /// Example: "DefFont={(0,0,0),9.5,-1,0,Arial Narrow}" gives Size "9.5" and Font "Arial
        /// Narrow". Only the first match in the header text is used.
        /// </summary>
        static readonly Regex DefFontParser = new Regex(@"DefFont=\{\([^\)]*\),(?<Size>\d+(\.\d+)?),[0123456789\-,]*,(?<Font>\w+(\s+\w+)*)\}",
                                                    RegexOptions.ExplicitCapture);
        /// <summary>
        /// Matches a "[Font]" key followed by a {...} block that contains "Size=". It is only used
        /// when a DefaultFontSize variable is first introduced, so that matching sizes can be
        /// pointed at that variable.
        /// </summary>
        static readonly Regex FontSizeParser = new Regex(@"\[Font\]\s*\{[^\}]+Size=(?<Size>\S+)+[^\}]+\}",
                                                    RegexOptions.ExplicitCapture);
        static readonly Regex FontParser = new Regex(@"\[Font\]\s*\{[^\}]+FaceName=(?<Font>\S+)+[^\}]+\}",
                                                    RegexOptions.ExplicitCapture);
        /// <summary>
        /// Carries the initial size and its replacement text into a MatchEvaluator. Regex.Replace
        /// calls ME once for each [Font] block it finds.
        /// </summary>
        class FontSizeReplacer
        {
            decimal FontSizeToReplace;
            string SizeString;
            public FontSizeReplacer(decimal FontSizeToReplace, string SizeString)
            {
                this.FontSizeToReplace = FontSizeToReplace;
                this.SizeString = SizeString;
            }
            /// <summary>
            /// Replaces only the Size group and keeps the rest of the block. Sizes are compared as
            /// decimals, so "10.0" matches 10. Negative or signed values do not parse and stay as
            /// they are.
            /// </summary>
            public string ME(Match m)
            {
                var size = m.Groups["Size"];
                if (decimal.TryParse(size.Value, NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out decimal decVal) && decimal.Equals(this.FontSizeToReplace, decVal))
                {

                    // Group indexes count from the start of the whole input, so subtracting
                    // m.Index gives the offset inside m.Value. Example: a match at index 100 with
                    // Size at index 130 gives start 30.
                    var start = size.Index - m.Index;
                    return new StringBuilder().Append(m.Value, 0, start)
                                              .Append(this.SizeString)
                                              .Append(m.Value, start + size.Length, m.Length - (start + size.Length))
                                              .ToString();
                }
                else
                {
                    // A non-matching block is returned unchanged, so Replace leaves it as it was.
                    return m.Value;
                }
            }
        }
        /// <summary>
        /// The FaceName counterpart of FontSizeReplacer, also used as a MatchEvaluator.
        /// </summary>
        class FontReplacer
        {
            string FontToReplace;
            string FontString;
            public FontReplacer(string FontToReplace, string FontString)
            {
                // A null initial font is treated as an empty string for the comparison.
                this.FontToReplace = (FontToReplace ?? string.Empty).Trim();
                this.FontString = FontString;
            }
            /// <summary>
            /// Names starting with "@" already reference a variable and are left alone. Quotes are
            /// removed only for the comparison, which is ordinal and case-sensitive.
            /// </summary>
            public string ME(Match m)
            {
                var font = m.Groups["Font"];
                // Trims the value and strips its quotes, so a face written as "Arial" compares
                // equal to Arial.
                var fontVal = font.Value.Trim().Replace("\"", string.Empty);
                if (fontVal.StartsWith("@")) return m.Value;
                if (string.Equals(FontToReplace, fontVal))
                {
                    // Same offset arithmetic as in FontSizeReplacer, applied to the Font group.
                    var start = font.Index - m.Index;
                    return new StringBuilder().Append(m.Value, 0, start)
                                              .Append(this.FontString)
                                              .Append(m.Value, start + font.Length, m.Length - (start + font.Length))
                                              .ToString();
                }
                else
                {
                    return m.Value;
                }
            }
        }


        /// <summary>
        /// The DefaultFontSize row in VarTable. Null until ParseReport finds it or
        /// HandleDefaultFontSize creates it.
        /// </summary>
        DataRow? FontSizeRow;
        /// <summary>
        /// The size shown when the form opened. HandleDefaultFontSize compares the edited value
        /// with it, and FontSizeReplacer searches for it.
        /// </summary>
        decimal InitFontSize;
        /// <summary>
        /// The DefaultFont row. It follows the same lifecycle as FontSizeRow.
        /// </summary>
        DataRow? FontRow;
        /// <summary>
        /// The face shown at load. It stays null when neither a variable nor a DefFont entry
        /// provides one.
        /// </summary>
        string? InitFont;
        /// <summary>
        /// These numbers are stored in the DispType column and used in the DataView filters, so
        /// changing them changes which grid a row appears in.
        /// </summary>
        private enum VariableDisplayType
        {
            /// <summary>
            /// Invisible rows appear in no grid. RenderVariableBlock still writes their raw Value.
            /// </summary>
            Invisible = 0,
            ColumnName = 1,
            ColumnWidth = 2,
            /// <summary>
            /// X_ widths appear in the width grid as read-only rows. Their text value is written
            /// back unchanged.
            /// </summary>
            X_ColumnWidth = 3,
            PraefixedBool = 4,
            /// <summary>
            /// No grid filter in OnLoad selects ExtrasBool, ExtrasInt or ExtrasString, so these
            /// rows are only written back.
            /// </summary>
            ExtrasBool = 5,
            ExtrasInt = 6,
            ExtrasString = 7,
        }

        #endregion
        /// <summary>
        /// DefaultValue gives the two-digit sort prefix. None maps to 99, and those header rows are
        /// collapsed in DGV_RowPrePaint.
        /// </summary>
        private enum VariableGroups : byte {

            /// <summary>
            /// Used for variables without a G prefix, because AddVariable then passes group 0.
            /// </summary>
            [Description("Sonstiges")]
            [DefaultValue(99)]
            None = 0,

            [Description("Allgemein")]
            [DefaultValue(5)]
            Allgemein = 5,

            /// <summary>
            /// Each member's numeric value equals the two digits after G, so the parsed group
            /// number casts directly to this enum.
            /// </summary>
            [Description("Kopf-Bereich")]
            [DefaultValue(10)]
            Vorgang_Head = 10,
            [Description("Haupt-Bereich (Artikel)")]
            [DefaultValue(20)]
            Vorgang_Body_Artikel = 20,
            [Description("Haupt-Bereich (Zahlungsart, Zahlungsziel, Summen...)")]
            [DefaultValue(30)]
            Vorgang_Body_Sum = 30,
            [Description("Fuß-Bereich (MWSt-, Skontodetails)")]
            [DefaultValue(40)]
            Vorgang_Foot_MWStSkonto = 40,

            [Description("Fuß-Bereich (Sonstiges)")]
            [DefaultValue(50)]
            Vorgang_Foot = 50,

            [Description("Kopf-Bereich")]
            [DefaultValue(60)]
            Allgemein_Head = 60,
            [Description("Tabellen-Bereich")]
            [DefaultValue(65)]
            Allgemein_Body0 = 65,
            [Description("Mittlerer-Bereich")]
            [DefaultValue(66)]
            Allgemein_Body1 = 66,
            [Description("Fuß-Bereich")]
            [DefaultValue(70)]
            Allgemein_Foot = 70,
            [Description("Beleg-Oben")]
            [DefaultValue(75)]
            ZA_BelegOben = 75,
            [Description("Zahlungshinweis")]
            [DefaultValue(76)]
            ZA_Hinweis = 76,
            [Description("Beleg-Rechts")]
            [DefaultValue(77)]
            ZA_BelegRechts = 77,
            [Description("Beleg-Unten")]
            [DefaultValue(79)]
            ZA_BelegUnten = 79,
            [Description("Gruppen-Fuß")]
            [DefaultValue(82)]
            ZA_GruppenFuß = 82,
            [Description("Summen-Bereich (Einnahmen und Ausgaben)")]
            [DefaultValue(85)]
            Kassenbuch_Summen = 85,

            [Description("Ankreuzkästchen")]
            [DefaultValue(86)]
            Kurzbrief_Ankreuzkasetchen= 86,
        }
        #region Variable Names
        /// <summary>
        /// The leading space is required so that written lines match ParseLine's ^\s on the next
        /// load.
        /// </summary>
        const string UserVarFormat = " User{0}=@{1};{2}";
        
        
        #endregion
        /// <summary>
        /// The encoding task starts before InitializeComponent so the ini read overlaps form
        /// construction. ParseReport must run after InitializeComponent because it fills the font
        /// controls.
        /// </summary>
        internal ReportVariables(LLReportContainerBase Report)
        {
            _ = OfficeKitHelpers.GetInstallationIni();
            SetEncodingOverride();
            InitializeComponent();
            // PCS must exist before CustomSettings, which styles the buttons and panels with it.
            this.PCS = new PluginColorStyle("#270EE2");
            CustomSettings();
            // Report must be set before the title reads DisplayName and before ParseReport reads
            // ReportFile.
            this.Report = Report;

            Text = "Einstellungen für den Druckbericht: " + this.Report.DisplayName;
            using System.Drawing.Text.InstalledFontCollection InstalledFontsRetriver = new System.Drawing.Text.InstalledFontCollection();

            // The combo lists the installed font families by name. ParseReport later selects the
            // initial face by assigning Text.
            DefaultFont.DataSource = InstalledFontsRetriver.Families;
            DefaultFont.DisplayMember = "Name";
            DefaultFont.DropDownWidth = DefaultFont.Width;


            Cursor.Current = Cursors.WaitCursor;
            // Parsing fills VarTable, which OnLoad binds to the grids after this.
            ParseReport();
            Cursor.Current = Cursors.Default;
            LblInfo.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblDefaultFont.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblDefaultFontSize.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblKeineEinstellungen.ForeColor = Wo5Colors.DescriptionLableForeColor;
            // The DataError and CellValidating handlers are attached to the text and width grids
            // only, not to the options grid.
            DGVBreiten.DataError += new DataGridViewDataErrorEventHandler(this.okGrid2_DataError);
            DGVBreiten.CellValidating += new DataGridViewCellValidatingEventHandler(this.okGrid2_CellValidating);
            DGVTexte.DataError += new DataGridViewDataErrorEventHandler(this.okGrid2_DataError);
            DGVTexte.CellValidating += new DataGridViewCellValidatingEventHandler(this.okGrid2_CellValidating);
            GroupBorderStyle = PaletteBorderStyle.HeaderSecondary;
        }

        private void CustomSettings()
        {
            StyleHelper.WizardMainButtonStyle(BtnCancel, PCS);
            StyleHelper.WizardMainButtonStyle(BtnOK, PCS);
            BackColor = PCS.Heller;

            StyleHelper.ActiveStyle(HGrpBreiten, PCS);
            StyleHelper.ActiveStyle(HGrpDefaultFont, PCS);
            StyleHelper.ActiveStyle(HGrpOptionen, PCS);
            StyleHelper.ActiveStyle(HGrpBezeichnungen, PCS);
            StyleHelper.ActiveStyle(okPanel1, PCS);
            StyleHelper.ActiveStyle(okPanel2, PCS);
            StyleHelper.ActiveStyle(okPanel3, PCS);
            StyleHelper.ActiveStyle(okPanel4, PCS);
            StyleHelper.ActiveStyle(DefaultFont, PCS);
            StyleHelper.ActiveStyle(DefaultFontSize, PCS);
        }

        /// <summary>
        /// Null is treated as empty. U+FFFD is the replacement character that decoders emit for
        /// byte sequences they cannot decode.
        /// </summary>
        public static bool HasEncodingErrors(string decodedText) => (decodedText ?? "").Contains("\uFFFD");

        /// <summary>
        /// Reads the template in three phases. Phase one reads up to the first variable line, phase
        /// two reads the consecutive variable lines, and phase three reads the rest. A later
        /// variable line that is separated from the run by any other line is not edited; it ends up
        /// in UnchangedEnd verbatim. If the file has no variable line at all, the whole text lands
        /// in UnchangedStart and UnchangedEnd stays empty. ReadLine drops line endings and
        /// AppendLine adds Environment.NewLine, so saved files always use CRLF line breaks.
        /// </summary>
        private void ParseReport()
        {
            using (MemoryStream ms = new MemoryStream(Report.ReportFile))
            {
                // The override constructor still detects a byte order mark by default, so a BOM
                // wins over encin. Without an override and without a BOM, StreamReader decodes as
                // UTF-8.
                using (StreamReader sr = OverrideInputEncoding == null ? new StreamReader(ms, true) : new StreamReader(ms, OverrideInputEncoding))
                {
                    bool containsErrors = false;
                    StringBuilder sb = new StringBuilder();
                    // Declared outside the loop, so the first matching line is still available
                    // after the break.
                    Match? m = null;
                    while (!sr.EndOfStream)
                    {
                        var line = sr.ReadLine();
                        containsErrors |= HasEncodingErrors(line);
                        m = ParseLine.Match(line);
                        if (m.Success) break;
                        sb.AppendLine(line);
                    }
                    UnchangedStart = sb.ToString();
                    // CurrentEncoding is read only after the first ReadLine, because BOM detection
                    // has happened by then. RenderVariables reuses this encoding when decoding
                    // produced replacement characters.
                    Encoding = sr.CurrentEncoding;
                    // Clears the builder so that it can collect the tail.
                    sb.Length = 0;
                    // m is null for an empty stream, and unsuccessful when no line matched. In
                    // both cases no variables are added.
                    if (m != null && m.Success)
                    {
                        // The line that ended phase one is the first variable. It has already been
                        // read, so it is added here before the loop continues.
                        AddVariable(m);
                        while (!sr.EndOfStream)
                        {
                            var line = sr.ReadLine();
                            containsErrors |= HasEncodingErrors(line);
                            m = ParseLine.Match(line);
                            if (m.Success)
                            {
                                AddVariable(m);
                            }
                            else
                            {
                                // The line that ended the variable run did not match, so it
                                // becomes the first line of the unchanged tail.
                                sb.AppendLine(line);
                                break;
                            }
                        }
                    }
                    // Collects the remaining lines of the tail. When no variable line was found,
                    // the first loop has already reached the end and this loop adds nothing.
                    while (!sr.EndOfStream)
                    {
                        var end = sr.ReadLine();
                        containsErrors |= HasEncodingErrors(end);
                        sb.AppendLine(end);
                    }
                    UnchangedEnd = sb.ToString();
                    // U+FFFD means a byte sequence could not be decoded with the chosen encoding.
                    // The raw bytes are logged, and saving is blocked later if such a character
                    // sits in text that would be written back verbatim.
                    if (containsErrors)
                    {
                        ErrorHandler.WriteMessageFileToLog("ReportVariables.Encoding.err", $"Erkanntes Encoding {Encoding} liest nicht alle Zeichen korrekt aus. {Environment.NewLine} Siehe 'ReportVariables.Encoding.txt'");
                        ErrorHandler.WriteBytesFileToLog("ReportVariables.Encoding.txt", Report.ReportFile, 3);
                    }
                    // Saved for RenderVariables, which checks it before writing.
                    this.DecodingHasErrors = containsErrors;
                }
            }
            //DefaultFont
            {
                // A DefaultFontSize variable takes precedence over the DefFont entry in the header
                // text. If neither exists, InitFontSize stays 0.
                var FontSizes = VarTable.Select($"[{RE_Name}]='{VarName_DefaultFontSize}'");
                if (FontSizes.Length != 0)
                {
                    // If several rows share this name, only the first one is edited. The others
                    // are written back unchanged.
                    this.FontSizeRow = FontSizes[0];
                    // The value is parsed with the invariant culture, so "9.5" is nine and a half
                    // on every system locale. A non-numeric value throws here.
                    this.InitFontSize = (decimal)Convert.ChangeType(this.FontSizeRow[RE_Value], typeof(decimal), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    var m = DefFontParser.Match(UnchangedStart);
                    if (m.Success)
                    {
                        // The Size group allows only digits with an optional fraction, so this
                        // parse succeeds for any match.
                        this.InitFontSize = decimal.Parse(m.Groups["Size"].Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }
                }
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
                // The designer sets the range to 0..25.
                DefaultFontSize.Value = this.InitFontSize;

                var Fonts = VarTable.Select($"[{RE_Name}]='{VarName_DefaultFont}'");
                if (Fonts.Length != 0)
                {
                    this.FontRow = Fonts[0];
                    // Value holds the face name without quotes, because an ExtrasString row was
                    // unquoted in AddVariable.
                    this.InitFont = this.FontRow[RE_Value].ToString();
                }
                else
                {
                    // Falls back to the face name in the first DefFont entry of the header.
                    var m = DefFontParser.Match(UnchangedStart);
                    if (m.Success)
                    {
                        this.InitFont = m.Groups["Font"].Value;
                    }
                }
                // On a DropDownList combo, setting Text selects the matching family if there is
                // one. Otherwise the selection does not change to that name.
                DefaultFont.Text = this.InitFont;
                // A face that is not installed leaves the combo unselected. HandleDefaultFont then
                // keeps InitFont instead of the text shown.
                if (this.InitFont != null && DefaultFont.Text != this.InitFont) DefaultFont.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Turns one ParseLine match into a VarTable row. It works out the label, the display type
        /// that decides the grid, a typed copy of the value and the sort key.
        /// </summary>
        private void AddVariable(Match m)
        {
            string displayName = m.Groups[RE_DispName].Value;
            // Decodes names that cannot hold punctuation, applied in this order. Example:
            // "Preis_ILnettoJI" becomes "Preis (netto)".
            displayName = displayName.Replace("_", " ")
                                     .Replace("IL", "(")
                                     .Replace("JI", ")")
                                     .Replace("II", ",")
                                     .Replace("zB", "zB.")
                                     .Replace("bzw", "bzw.")
                                     .Replace("etc", "etc.");
            // The full Name, including prefix, group and type, is stored so that writing the row
            // back reproduces the same variable name.
            string VarName = m.Groups["Name"].Value;

            // If no case below recognises the value, the row stays Invisible and its raw Value is
            // written back unchanged.
            VariableDisplayType displayType = VariableDisplayType.Invisible;
            string displayvalue = m.Groups[RE_Value].Value;
            bool displayValueBool = false;
            int? intVal = null;
            // Short and long type tokens, such as SB and SpaltenBreite, are handled alike.
            switch (m.Groups[RE_Type].Value)
            {
                case "SpaltenBreite":
                case "SB":
                    // X_ widths skip the integer parse. They are shown read-only, and their text
                    // is kept as it was.
                    if (m.Groups[RE_Prefix].Value == "X_")
                    {
                        displayName = "Spalte: " + displayName;
                        displayType = VariableDisplayType.X_ColumnWidth;
                    }
                    else
                    {
                        displayName = "Spalte: " + displayName;
                        // A non-numeric width still gets the "Spalte: " label but stays Invisible,
                        // so it is not shown in any grid.
                        if (int.TryParse(displayvalue, out int spaltenbreite))
                        {
                            intVal = spaltenbreite;
                            displayType = VariableDisplayType.ColumnWidth;
                        }
                    }
                    break;
                case "FB":
                case "FeldBreite":
                    displayName = "Feld: " + displayName;
                    if (int.TryParse(displayvalue, out int breite))
                    {
                        intVal = breite;
                        displayType = VariableDisplayType.ColumnWidth;
                    }
                    break;
                case "SÜ":
                case "SpaltenÜberschrift":
                    displayName = "Spalte: " + displayName;
                    // A label without a leading quote stays Invisible and is written back raw.
                    if (displayvalue.StartsWith("\""))
                    {
                        displayType = VariableDisplayType.ColumnName;
                        // Keeps the text between the first character and the last quote. For
                        // example, "\"Menge\"" becomes Menge.
                        displayvalue = displayvalue.Substring(0, displayvalue.LastIndexOf('"')).Substring(1);
                    }
                    break;
                case "FT":
                case "FeldBezeichnung":
                    displayName = "Feld: " + displayName;
                    if (displayvalue.StartsWith("\""))
                    {
                        displayType = VariableDisplayType.ColumnName;
                        displayvalue = displayvalue.Substring(0, displayvalue.LastIndexOf('"')).Substring(1);
                    }
                    break;
                case "Boolwert":
                case "Bool":
                    // If parsing fails, displayValueBool stays false, but the row stays Invisible,
                    // so its raw text is what gets written.
                    if (bool.TryParse(displayvalue, out displayValueBool))
                    {
                        displayType = VariableDisplayType.PraefixedBool;
                    }
                    break;
                // For untyped names the value is tried as bool first, then as int, then as a
                // quoted string. Examples: "true" gives ExtrasBool, "12" gives ExtrasInt and
                // "\"abc\"" gives ExtrasString.
                default:
                    if (bool.TryParse(displayvalue, out var result))
                    {
                        displayValueBool = result;
                        displayType = VariableDisplayType.ExtrasBool;
                    }
                    else if (int.TryParse(displayvalue, out var intResult))
                    {
                        intVal = intResult;
                        displayType = VariableDisplayType.ExtrasInt;
                    }
                    else if (displayvalue.StartsWith("\""))
                    {
                        displayType = VariableDisplayType.ExtrasString;
                        displayvalue = displayvalue.Substring(0, displayvalue.LastIndexOf('"')).Substring(1);
                    }
                    break;
            }
            // The sort key is the two-digit group prefix plus a space (editable) or underscore (X_
            // width), then the display name. Example: "20 Spalte: Menge". The header row's key is
            // the bare prefix, so it sorts before its members.
            string sortKey = m.Groups[RE_Group].Success ? EnsureSortGroup(int.Parse(m.Groups[RE_Group].Value), (int)displayType) : EnsureSortGroup(0, (int)displayType);
            sortKey += displayName;
            // Num is digits only. A number beyond the int range makes int.Parse throw
            // OverflowException.
            var Num = int.Parse(m.Groups[RE_Num].Value);
            // The argument order follows the VarTable columns: number, display, name, value, int,
            // bool, type and sorting.
            VarTable.Rows.Add(Num, displayName, VarName, displayvalue, intVal, displayValueBool, (int)displayType, sortKey);
        }

        /// <summary>
        /// Creates one header row per group and display type, with number -1. X_ColumnWidth shares
        /// the ColumnWidth header. The key is group + 1000 * type, e.g. group 20, width 2 gives
        /// 2020.
        /// </summary>
        private string EnsureSortGroup(int Group, int Type)
        {
            // X_ widths are filed under the ColumnWidth header, so both kinds share one header row
            // in the width grid.
            int checckType = Type == (int)VariableDisplayType.X_ColumnWidth ? (int)VariableDisplayType.ColumnWidth : Type;
            int groupKey = Group + 1000 * checckType;
            // The enum's DefaultValue gives the sort prefix. Group 0 (None) maps to 99.
            var defaultValue = (int)EnumProperties<VariableGroups>.GetDefaultValue(((VariableGroups)((byte)Group)));
            // Two digits keep the string sort numeric. For example, 5 becomes "05" and sorts
            // before "10".
            var GroupString = defaultValue.ToString("00");
            if (!SortGroups.TryGetValue(groupKey, out var g))
            {
                // A header row has number -1, the group description as its Display text, no name
                // or value, its members' type and the bare prefix as its sort key.
                g = VarTable.Rows.Add(-1, EnumProperties<VariableGroups>.GetDescription(((VariableGroups)((byte)Group))), null, null, null, null, checckType, GroupString);
                SortGroups[groupKey] = g;
            }
            // Editable rows get a space after the prefix and X_ rows an underscore, so the two
            // kinds get distinct sort keys inside one group.
            return GroupString + (checckType == Type ? " " : "_");
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Each grid shows one type filter. Header rows carry the same type as their members,
            // so they land in the same grid.
            var BTNColumn1 = new OKBindingSource(new DataView(VarTable, $"[{VarDisplayType}]={(int)VariableDisplayType.ColumnName}", null, DataViewRowState.CurrentRows));
            // The DataView filter decides which table rows this grid shows. The sort key puts the
            // group headers before their members.
            BTNColumn1.Sort = $"[{VarSorting}] ASC";

            var BTNColumn2 = new OKBindingSource(new DataView(VarTable, $"[{VarDisplayType}] IN({(int)VariableDisplayType.ColumnWidth},{(int)VariableDisplayType.X_ColumnWidth})", null, DataViewRowState.CurrentRows));
            // Editable and X_ widths share this grid. The second sort key orders rows whose
            // sorting strings are equal.
            BTNColumn2.Sort = $"[{VarSorting}] ASC, [{VarDisplayType}] ASC";
            var BTN2 = new OKBindingSource(new DataView(VarTable, $"[{VarDisplayType}]={(int)VariableDisplayType.PraefixedBool}", null, DataViewRowState.CurrentRows));
            BTN2.Sort = $"[{VarSorting}] ASC";
            DGVTexte.AutoGenerateColumns = false;
            DGVBreiten.AutoGenerateColumns = false;
            DGVOptionen.AutoGenerateColumns = false;
            DGVTexte.DataSource = BTNColumn1;
            DGVBreiten.DataSource = BTNColumn2;
            DGVOptionen.DataSource = BTN2;
        }

        /// <summary>
        /// A section is hidden when its grid has no rows at all. Header rows count too, so a
        /// section with only a header stays visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // Each flag becomes false when its grid has no rows, and that hides the matching
            // group.
            bool beschriftungenSichtbar = true, breitenSichbar = true, sonstigeSichtbar = true;
            Color borderColor = OKColorConverter.ModifyLuminance(PluginColor, 4);
            if (DGVTexte.Rows.Count < 1)
            {
                beschriftungenSichtbar = false;
            }
            if (DGVBreiten.Rows.Count < 1)
            {
                breitenSichbar = false;
            }
            if (DGVOptionen.Rows.Count < 1)
            {
                sonstigeSichtbar = false;
            }
            BEBreiteBottom.Visible = false;
            HGrpBezeichnungen.Visible = beschriftungenSichtbar;
            HGrpBreiten.Visible = breitenSichbar;
            HGrpOptionen.Visible = sonstigeSichtbar;

            HGrpBezeichnungen.StateNormal.Border.Color1 = borderColor;
            HGrpBreiten.StateNormal.Border.Color1 = borderColor;
            HGrpOptionen.StateNormal.Border.Color1 = borderColor;
            // The "no settings" label is hidden in every case and sent behind the other controls.
            LblKeineEinstellungen.Visible = false;
            LblKeineEinstellungen.SendToBack();
            base.OnShown(e);
        }

        private void okGrid2_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }
        /// <summary>
        /// The case label is the OR of three flags, so the message appears only for exactly that
        /// combination. Cancel is always set, which keeps the invalid edit in the cell instead of
        /// throwing.
        /// </summary>
        private void okGrid2_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // e.Context is a flags value, so this case matches only when exactly these three flags
            // are set together.
            switch (e.Context)
            {
                case DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit | DataGridViewDataErrorContexts.CurrentCellChange:
                    MessageBox.Show("Bitte geben Sie einen korrekten Wert für die Breite ein!", "office freund", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            e.Cancel = true;
        }

        /// <summary>
        /// RenderVariables throws DataException when the template must not be saved, and the report
        /// bytes are then left unchanged.
        /// </summary>
        private void BtnOK_Click(object sender, System.EventArgs e)
        {
            // If RenderVariables throws, the exception leaves this handler before the assignment,
            // so ReportFile keeps its old bytes.
            this.Report.ReportFile = RenderVariables();
        }

        /// <summary>
        /// Set from StreamReader.CurrentEncoding in ParseReport. It is written out only when
        /// decoding showed errors and no encout override is set.
        /// </summary>
        public Encoding Encoding { get; private set; }

        /// <summary>
        /// Builds the new template bytes. Saving is refused only when a replacement character is in
        /// UnchangedStart or UnchangedEnd, since those are copied unchanged. Edited variable values
        /// are rewritten from the table.
        /// </summary>
        byte[] RenderVariables()
        {
            // Errors that occur only inside variable lines do not block saving, because those
            // lines are regenerated from the table.
            if (this.DecodingHasErrors)
            {
                if (HasEncodingErrors(UnchangedStart) || HasEncodingErrors(UnchangedEnd))
                {
                    throw new DataException("Bericht konnte nicht mit korrektem Encoding eingelesen werden. Einige Zeichen wurden ersetzt. Daher darf der Bericht nicht gespeichert werden. Nähere Informationen finden Sie im LogBuch.");
                }
            }
            // Both handlers rewrite UnchangedStart, so they must run before it is written below.
            HandleDefaultFont();
            HandleDefaultFontSize();
            using (MemoryStream ms = new MemoryStream())
            {
                // Output uses the configured encout encoding if set, otherwise UTF-16 LE with BOM
                // (Encoding.Unicode). The detected encoding is kept
                // only when decoding showed errors, because in that case the replacement
                // characters were confined to variable lines.
                using (StreamWriter sw = OverrideOutputEncoding != null ? new StreamWriter(ms, OverrideOutputEncoding) : this.DecodingHasErrors ? new StreamWriter(ms, this.Encoding) : new StreamWriter(ms, Encoding.Unicode))
                {
                    // The header, the block and the tail are written in file order, which restores
                    // the layout that ParseReport split apart.
                    sw.Write(UnchangedStart);
                    RenderVariableBlock(sw);
                    sw.Write(UnchangedEnd);
                }
                // Disposing the writer flushes it and closes ms. MemoryStream.ToArray still works
                // on a closed stream. With Encoding.Unicode the writer puts the UTF-16 BOM first.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// If no DefaultFontSize variable exists and the size is unchanged, nothing happens.
        /// Otherwise the method creates the variable, points the matching [Font] sizes at it,
        /// stores the new value and patches the DefFont size in the header.
        /// </summary>
        private void HandleDefaultFontSize()
        {
            decimal newVal = DefaultFontSize.Value;
            if (FontSizeRow == null)
            {
                // Decimal equality ignores trailing zeros, so 9.5 and 9.50 count as unchanged.
                if (newVal.Equals(this.InitFontSize)) return;

                // Counts the non-header rows and numbers the new variable one higher. Example:
                // variables 1 to 12 give 13.
                var vars = VarTable.Select($"[{RE_Num}]>-1");
                // Invisible rows are rendered with their raw Value, so the size is written without
                // quotes.
                FontSizeRow = VarTable.Rows.Add((vars.Length + 1), null, VarName_DefaultFontSize, null, null, null, (int)VariableDisplayType.Invisible, null);
                // Only [Font] blocks whose Size equals InitFontSize are changed to the variable
                // reference. Other sizes stay literal.
                UnchangedStart = FontSizeParser.Replace(UnchangedStart, new FontSizeReplacer(InitFontSize, "@DefaultFontSize").ME);
            }
            // The invariant culture keeps the decimal point, e.g. 9.5 becomes "9.5", which matches
            // how the size is parsed on load.
            var newVals = newVal.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            FontSizeRow[RE_Value] = newVals;
            // The DefFont entry gets the literal new size, not a variable reference. For example,
            // "DefFont={(0,0,0),9.5,...}" becomes "...,11,..." when 11 is chosen.
            var m = DefFontParser.Match(UnchangedStart);
            if (m.Success)
            {
                var sGroup = m.Groups["Size"];
                // Splices the new text into the place of the Size group, leaving the rest of the
                // header untouched.
                UnchangedStart = new StringBuilder().Append(UnchangedStart, 0, sGroup.Index)
                                                    .Append(newVals)
                                                    .Append(UnchangedStart, sGroup.Index + sGroup.Length, UnchangedStart.Length - (sGroup.Index + sGroup.Length))
                                                    .ToString();
            }
        }

        /// <summary>
        /// Follows the same steps as HandleDefaultFontSize, but with the face name and FontParser.
        /// </summary>
        private void HandleDefaultFont()
        {
            // With no item selected, the initial face is kept, or an empty string if none was
            // found.
            string newVal = DefaultFont.SelectedIndex < 0 ? (this.InitFont ?? string.Empty) : DefaultFont.Text;
            if (FontRow == null)
            {
                if (newVal.Equals(this.InitFont)) return;

                var vars = VarTable.Select($"[{RE_Num}]>-1");
                // The row is typed ExtrasString, so it is written back with quotes, unlike the
                // size row.
                FontRow = VarTable.Rows.Add((vars.Length + 1), null, VarName_DefaultFont, null, null, null, (int)VariableDisplayType.ExtrasString, null);
                // Only [Font] faces that equal InitFont are pointed at @DefaultFont. Faces that
                // already start with "@" are left alone.
                UnchangedStart = FontParser.Replace(UnchangedStart, new FontReplacer(InitFont, "@DefaultFont").ME);
            }
            FontRow[RE_Value] = newVal;
            // The DefFont entry receives the face name itself, so the header still names a
            // concrete font.
            var m = DefFontParser.Match(UnchangedStart);
            if (m.Success)
            {
                var sGroup = m.Groups["Font"];
                UnchangedStart = new StringBuilder().Append(UnchangedStart, 0, sGroup.Index)
                                                    .Append(newVal)
                                                    .Append(UnchangedStart, sGroup.Index + sGroup.Length, UnchangedStart.Length - (sGroup.Index + sGroup.Length))
                                                    .ToString();
            }
        }
        #region Variablentabelle
        /// <summary>
        /// Backing field, created by the VarTable getter on first access.
        /// </summary>
        DataTable? _VarTable;
        /// <summary>
        /// Column names. Num, Name and Value reuse the RE_ constants, so the Select filters written
        /// with RE_ names address these columns.
        /// </summary>
        const string VarDisplayType = "DispType";
        const string VarNumber = RE_Num;
        const string VarName = RE_Name;
        const string VarDisplay = "Display";
        const string VarValue = RE_Value;
        const string VarValueBool = "Bool";
        const string VarValueInt = "INT";
        const string VarSorting = "Sorting";
        /// <summary>
        /// Created on first use. Column order must match the argument order of every Rows.Add call:
        /// number, display, name, value, int, bool, type, sorting.
        /// </summary>
        DataTable VarTable
        {
            get
            {
                if (this._VarTable == null)
                {
                    this._VarTable = new DataTable();
                    this._VarTable.Columns.AddRange(new[]{
                        new DataColumn(VarNumber,typeof(int)),
                        new DataColumn(VarDisplay,typeof(string)),
                        new DataColumn(VarName,typeof(string)),
                        new DataColumn(VarValue,typeof(string)),
                        new DataColumn(VarValueInt,typeof(int)),
                        new DataColumn(VarValueBool,typeof(bool)),
                        new DataColumn(VarDisplayType,typeof(int)),
                        new DataColumn(VarSorting,typeof(string))
                    });
                }
                return this._VarTable;
            }
        }
        #endregion 
        /// <summary>
        /// Created in the constructor and disposed in Dispose.
        /// </summary>
        public PluginColorStyle PCS { get; private set; }
        /// <summary>
        /// Rows are written in table insertion order, not grid order, so the original User numbers
        /// and order are kept. Group header rows carry number -1 and are never written.
        /// </summary>
        void RenderVariableBlock(StreamWriter SW)
        {
            // Table rows include the group headers, which are skipped below by their -1 number.
            foreach (DataRow r in VarTable.Rows)
            {
                // Every Rows.Add call supplies a number, so this cast does not meet DBNull.
                var N = (int)r[VarNumber];
                if (N == -1) continue;
                var s = (VariableDisplayType)((int)r[VarDisplayType]);
                string VarLine;
                switch (s)
                {
                    // The text read at load is written back exactly as it was.
                    case VariableDisplayType.X_ColumnWidth:
                        VarLine = string.Format(UserVarFormat, N, r[VarName], r[VarValue].ToString());
                        break;
                    case VariableDisplayType.ColumnName:
                    case VariableDisplayType.ExtrasString:
                        // Quotes are added again around the edited text. A quote inside the text
                        // is written as it is.
                        VarLine = string.Format(UserVarFormat, N, r[VarName], "\"" + r[VarValue].ToString() + "\"");
                        break;
                    case VariableDisplayType.PraefixedBool:
                    case VariableDisplayType.ExtrasBool:
                        // bool.ToString gives "True" or "False". bool.TryParse on load accepts
                        // either case.
                        VarLine = string.Format(UserVarFormat, N, r[VarName], r[VarValueBool].ToString());
                        break;
                    case VariableDisplayType.ColumnWidth:
                    case VariableDisplayType.ExtrasInt:
                        // Width and integer rows are written from the INT column, not from Value,
                        // because the grid edits INT.
                        int val = 0;
                        // An emptied width cell holds DBNull and is written as 0.
                        if (r[VarValueInt] is int j) val = j;
                        VarLine = string.Format(UserVarFormat, N, r[VarName], val);
                        break;
                    case VariableDisplayType.Invisible:
                        // Raw Value, without quotes. This covers unrecognised lines and the
                        // DefaultFontSize row.
                        VarLine = string.Format(UserVarFormat, N, r[VarName], r[VarValue]);
                        break;
                    // Any other type number produces no output line.
                    default:
                        continue;
                }
                SW.WriteLine(VarLine);
            }
        }
        /// <summary>
        /// Read-only width cells (X_ widths) show "automatisch berechnet" instead of a number.
        /// Header rows are painted RoyalBlue and get no text.
        /// </summary>
        private void DGV_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Column index -1 is the row header cell, which gets default painting.
            if (e.ColumnIndex == -1) return;
            // Only read-only cells in the width column get custom painting. After RowPrePaint
            // those are X_ rows and header rows.
            if ((e.State & DataGridViewElementStates.ReadOnly) == DataGridViewElementStates.ReadOnly && ((DataGridView)sender).Columns[e.ColumnIndex] == ColBreite)
            {
                if ((e.PaintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    // The background is painted with the selection state, so the highlight stays
                    // visible.
                    e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected);
                }
                Rectangle newBound = new Rectangle(e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height);
                newBound.Offset(10, 3);
                // Header rows are RoyalBlue, set in DGV_RowPrePaint, and get a plain background
                // with no text.
                if (((DataGridView)sender).Rows[e.RowIndex].DefaultCellStyle.BackColor != System.Drawing.Color.RoyalBlue)
                {
                    using (var b = new SolidBrush(Color.Black))
                    {
                        e.Graphics.DrawString("automatisch berechnet", e.CellStyle.Font, b, newBound);
                    }
                }
                // Marking the event handled stops the grid from drawing the stored value over this
                // text.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Styling is applied only while the row is still editable, so each row is restyled just
        /// once. Header rows with sorting "99" belong to the None group and are shrunk to a thin
        /// line.
        /// </summary>
        private void DGV_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (e.RowIndex == -1) return;
            // Maps the grid index through the sorted binding source to the DataRow, because grid
            // order differs from table order.
            DataRow r = DataTableInBindingSourceTools.GetDataRow((BindingSource)((DataGridView)sender).DataSource, e.RowIndex);
            // object.Equals compares the boxed int, so only header rows with number -1 take this
            // branch.
            if (object.Equals(r[VarNumber], -1))
            {
                // ReadOnly is set at the end of styling, so a read-only row has already been
                // styled and is skipped.
                if ((e.State & DataGridViewElementStates.ReadOnly) == 0)
                {
                    var currentRow = ((DataGridView)sender).Rows[e.RowIndex];
                    // "99" is the sort key of the None group header, whose rows carry no G prefix.
                    if (r[VarSorting].ToString() == "99")
                    {
                        currentRow.MinimumHeight = 2;
                        currentRow.Height = 0;
                        currentRow.DefaultCellStyle.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
                        currentRow.ReadOnly = true;
                        return;
                    }
                    else
                    {
                        currentRow.ReadOnly = true;
                        // Copies the inherited style, so the colour changes apply only to this
                        // row.
                        currentRow.DefaultCellStyle = new DataGridViewCellStyle(currentRow.InheritedStyle);
                        currentRow.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
                        currentRow.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
                        currentRow.DefaultCellStyle.BackColor = System.Drawing.Color.RoyalBlue;
                        currentRow.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.RoyalBlue;
                    }
                }
            }
            else if (object.Equals(r[VarDisplayType], (int)VariableDisplayType.X_ColumnWidth))
            {
                if ((e.State & DataGridViewElementStates.ReadOnly) == 0)
                {
                    var currentRow = ((DataGridView)sender).Rows[e.RowIndex];
                    //grey out calculated widths, as they cannot be assigned.
                    currentRow.ReadOnly = true;
                    currentRow.DefaultCellStyle = new DataGridViewCellStyle(currentRow.InheritedStyle);
                    currentRow.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
                    currentRow.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
                    currentRow.DefaultCellStyle.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
                    currentRow.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
                }
            }
        }

        /// <summary>
        /// PCS is owned by this form and disposed with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (this.PCS != null)
                {
                    this.PCS.Dispose();
                    // Cleared after disposal, so a second Dispose call skips it.
                    this.PCS = null!;
                }
            }
            base.Dispose(disposing);
        }

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private OKButton BtnOK;
        private OKButton BtnCancel;
        private OKPanel PanelButtons;
        private OKBorderEdge BEBottom;
        private OKHeaderGroupForMask HGrpBezeichnungen;
        private OKHeaderGroupForMask HGrpBreiten;
        private System.Windows.Forms.Label LblInfo;
        private System.Windows.Forms.Label LblKeineEinstellungen;
        private OKPanel okPanel1;
        private DataGridView DGVTexte;
        private OKPanel okPanel2;
        private DataGridView DGVBreiten;
        private OKHeaderGroupForMask HGrpOptionen;
        private OKPanel okPanel3;
        private DataGridView DGVOptionen;
        private OKBorderEdge BEBreiteBottom;
        private KryptonDataGridViewTextBoxColumn ColName2;
        private KryptonDataGridViewTextBoxColumn ColBreite;
        private KryptonDataGridViewTextBoxColumn kryptonDataGridViewTextBoxColumn1;
        private DataGridViewCheckBoxColumn kryptonDataGridViewTextBoxColumn2;
        private KryptonDataGridViewTextBoxColumn ColName1;
        private KryptonDataGridViewTextBoxColumn ColNameInReport;
        private OKHeaderGroupForMask HGrpDefaultFont;
        private OKPanel okPanel4;
        private System.Windows.Forms.Label LblDefaultFontSize;
        /// <summary>
        /// The designer limits the value to 0 to 25 in steps of 0.5 with one decimal place, and
        /// starts at 7.
        /// </summary>
        private OKNumericUpDown DefaultFontSize;
        private DataGridView dataGridView1;
        private KryptonDataGridViewTextBoxColumn kryptonDataGridViewTextBoxColumn3;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.Label LblDefaultFont;
        private OKCombobox DefaultFont;

        /// <summary>
        /// Designer layout. Besides the layout it wires BtnOK_Click and attaches the paint handlers
        /// to the text, width and options grids.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            this.BtnOK = new OKButton();
            this.BtnCancel = new OKButton();
            this.PanelButtons = new OKPanel();
            this.LblInfo = new System.Windows.Forms.Label();
            this.BEBottom = new OKBorderEdge();
            this.HGrpBezeichnungen = new OKHeaderGroupForMask();
            this.okPanel1 = new OKPanel();
            this.DGVTexte = new DataGridView();
            this.ColName1 = new KryptonDataGridViewTextBoxColumn();
            this.ColNameInReport = new KryptonDataGridViewTextBoxColumn();
            this.HGrpBreiten = new OKHeaderGroupForMask();
            this.okPanel2 = new OKPanel();
            this.BEBreiteBottom = new OKBorderEdge();
            this.DGVBreiten = new DataGridView();
            this.ColName2 = new KryptonDataGridViewTextBoxColumn();
            this.ColBreite = new KryptonDataGridViewTextBoxColumn();
            this.LblKeineEinstellungen = new System.Windows.Forms.Label();
            this.HGrpOptionen = new OKHeaderGroupForMask();
            this.okPanel3 = new OKPanel();
            this.DGVOptionen = new DataGridView();
            this.kryptonDataGridViewTextBoxColumn1 = new KryptonDataGridViewTextBoxColumn();
            this.kryptonDataGridViewTextBoxColumn2 = new DataGridViewCheckBoxColumn();
            this.HGrpDefaultFont = new OKHeaderGroupForMask();
            this.okPanel4 = new OKPanel();
            this.DefaultFont = new OKCombobox();
            this.LblDefaultFont = new System.Windows.Forms.Label();
            this.LblDefaultFontSize = new System.Windows.Forms.Label();
            this.DefaultFontSize = new OKNumericUpDown();
            this.dataGridView1 = new DataGridView();
            this.kryptonDataGridViewTextBoxColumn3 = new KryptonDataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            ((ISupportInitialize)this.PanelButtons).BeginInit();
            this.PanelButtons.SuspendLayout();
            ((ISupportInitialize)this.HGrpBezeichnungen).BeginInit();
            ((ISupportInitialize)this.HGrpBezeichnungen.Panel).BeginInit();
            this.HGrpBezeichnungen.Panel.SuspendLayout();
            this.HGrpBezeichnungen.SuspendLayout();
            ((ISupportInitialize)this.okPanel1).BeginInit();
            this.okPanel1.SuspendLayout();
            ((ISupportInitialize)this.DGVTexte).BeginInit();
            ((ISupportInitialize)this.HGrpBreiten).BeginInit();
            ((ISupportInitialize)this.HGrpBreiten.Panel).BeginInit();
            this.HGrpBreiten.Panel.SuspendLayout();
            this.HGrpBreiten.SuspendLayout();
            ((ISupportInitialize)this.okPanel2).BeginInit();
            this.okPanel2.SuspendLayout();
            ((ISupportInitialize)this.DGVBreiten).BeginInit();
            ((ISupportInitialize)this.HGrpOptionen).BeginInit();
            ((ISupportInitialize)this.HGrpOptionen.Panel).BeginInit();
            this.HGrpOptionen.Panel.SuspendLayout();
            this.HGrpOptionen.SuspendLayout();
            ((ISupportInitialize)this.okPanel3).BeginInit();
            this.okPanel3.SuspendLayout();
            ((ISupportInitialize)this.DGVOptionen).BeginInit();
            ((ISupportInitialize)this.HGrpDefaultFont).BeginInit();
            ((ISupportInitialize)this.HGrpDefaultFont.Panel).BeginInit();
            this.HGrpDefaultFont.Panel.SuspendLayout();
            this.HGrpDefaultFont.SuspendLayout();
            ((ISupportInitialize)this.okPanel4).BeginInit();
            this.okPanel4.SuspendLayout();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            this.SuspendLayout();
            // 
            // BtnOK
            // 
            this.BtnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnOK.ButtonStyle = ButtonStyle.Form;
            this.BtnOK.DialogResult = DialogResult.OK;
            this.BtnOK.Location = new Point(820, 13);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new Size(90, 28);
            this.BtnOK.TabIndex = 0;
            this.BtnOK.Values.Image = Properties.Resources.Check_16;
            this.BtnOK.Values.Text = "OK";
            this.BtnOK.Click += new EventHandler(this.BtnOK_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnCancel.ButtonStyle = ButtonStyle.Form;
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Location = new Point(916, 13);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new Size(90, 28);
            this.BtnCancel.TabIndex = 1;
            this.BtnCancel.Values.Text = "Abbruch";
            // 
            // PanelButtons
            // 
            this.PanelButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.PanelButtons.Controls.Add(this.LblInfo);
            this.PanelButtons.Controls.Add(this.BEBottom);
            this.PanelButtons.Controls.Add(this.BtnCancel);
            this.PanelButtons.Controls.Add(this.BtnOK);
            this.PanelButtons.Location = new Point(0, 686);
            this.PanelButtons.Name = "PanelButtons";
            this.PanelButtons.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.PanelButtons.Size = new Size(1018, 50);
            this.PanelButtons.StateCommon.Color1 = SystemColors.Control;
            this.PanelButtons.TabIndex = 4;
            // 
            // LblInfo
            // 
            this.LblInfo.BackColor = Color.Transparent;
            this.LblInfo.Location = new Point(9, 9);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new Size(744, 34);
            this.LblInfo.TabIndex = 7;
            this.LblInfo.Text = "Die hier vorgenommenen Änderungen funktionieren nur solange, Sie in dem zugrundeliegenden Bericht die entsprechenden Variablen und Berechnungen nicht verändern.";
            // 
            // BEBottom
            // 
            this.BEBottom.Dock = DockStyle.Top;
            this.BEBottom.Location = new Point(0, 0);
            this.BEBottom.Name = "BEBottom";
            this.BEBottom.Size = new Size(1018, 1);
            this.BEBottom.StateCommon.Color1 = Color.DarkGray;
            this.BEBottom.TabIndex = 4;
            this.BEBottom.TabStop = false;
            this.BEBottom.Text = "okBorderEdge1";
            // 
            // HGrpBezeichnungen
            // 
            this.HGrpBezeichnungen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.HGrpBezeichnungen.HeaderVisibleSecondary = false;
            this.HGrpBezeichnungen.Location = new Point(8, 12);
            this.HGrpBezeichnungen.Name = "HGrpBezeichnungen";
            this.HGrpBezeichnungen.Panel.Controls.Add(this.okPanel1);
            this.HGrpBezeichnungen.Size = new Size(495, 662);
            this.HGrpBezeichnungen.TabIndex = 0;
            this.HGrpBezeichnungen.ValuesPrimary.Heading = "Beschriftung von Feldern bzw. Spalten";
            this.HGrpBezeichnungen.ValuesPrimary.Image = null;
            // 
            // okPanel1
            // 
            this.okPanel1.Controls.Add(this.DGVTexte);
            this.okPanel1.Dock = DockStyle.Fill;
            this.okPanel1.Location = new Point(0, 0);
            this.okPanel1.Margin = new Padding(0);
            this.okPanel1.Name = "okPanel1";
            this.okPanel1.Size = new Size(493, 636);
            this.okPanel1.StateCommon.Color1 = Color.WhiteSmoke;
            this.okPanel1.TabIndex = 0;
            // 
            // DGVTexte
            // 
            this.DGVTexte.AllowUserToAddRows = false;
            this.DGVTexte.AllowUserToDeleteRows = false;
            this.DGVTexte.AllowUserToResizeColumns = false;
            this.DGVTexte.AllowUserToResizeRows = false;
            this.DGVTexte.BackgroundColor = SystemColors.Control;
            this.DGVTexte.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGVTexte.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.DGVTexte.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DGVTexte.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVTexte.ColumnHeadersVisible = false;
            this.DGVTexte.Columns.AddRange(new DataGridViewColumn[] {
            this.ColName1,
            this.ColNameInReport});
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.DGVTexte.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGVTexte.Dock = DockStyle.Fill;
            this.DGVTexte.EditMode = DataGridViewEditMode.EditOnEnter;
            this.DGVTexte.Location = new Point(0, 0);
            this.DGVTexte.Margin = new Padding(0);
            this.DGVTexte.MultiSelect = false;
            this.DGVTexte.Name = "DGVTexte";
            this.DGVTexte.RowHeadersVisible = false;
            this.DGVTexte.RowHeadersWidth = 20;
            this.DGVTexte.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVTexte.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVTexte.Size = new Size(493, 636);
            this.DGVTexte.TabIndex = 1;
            this.DGVTexte.CellPainting += new DataGridViewCellPaintingEventHandler(this.DGV_CellPainting);
            this.DGVTexte.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.DGV_RowPrePaint);
            // 
            // ColName1
            // 
            this.ColName1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColName1.DataPropertyName = "Display";
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = Color.FromArgb(64, 64, 64);
            this.ColName1.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColName1.HeaderText = "Feld bzw. Spalte";
            this.ColName1.IsDropDownSearch = false;
            this.ColName1.Name = "ColName1";
            this.ColName1.ReadOnly = true;
            this.ColName1.SearchTrigger = null;
            this.ColName1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColNameInReport
            // 
            this.ColNameInReport.DataPropertyName = "Value";
            dataGridViewCellStyle4.BackColor = Color.White;
            dataGridViewCellStyle4.ForeColor = Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = Color.White;
            dataGridViewCellStyle4.SelectionForeColor = Color.Black;
            this.ColNameInReport.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColNameInReport.HeaderText = "Name bei Druck";
            this.ColNameInReport.IsDropDownSearch = false;
            this.ColNameInReport.Name = "ColNameInReport";
            this.ColNameInReport.Resizable = DataGridViewTriState.False;
            this.ColNameInReport.SearchTrigger = null;
            this.ColNameInReport.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.ColNameInReport.Width = 150;
            // 
            // HGrpBreiten
            // 
            this.HGrpBreiten.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.HGrpBreiten.HeaderVisibleSecondary = false;
            this.HGrpBreiten.Location = new Point(514, 12);
            this.HGrpBreiten.Name = "HGrpBreiten";
            this.HGrpBreiten.Panel.Controls.Add(this.okPanel2);
            this.HGrpBreiten.Size = new Size(495, 409);
            this.HGrpBreiten.TabIndex = 1;
            this.HGrpBreiten.ValuesPrimary.Heading = "Breite von Feldern bzw. Spalten (in mm)";
            this.HGrpBreiten.ValuesPrimary.Image = null;
            // 
            // okPanel2
            // 
            this.okPanel2.Controls.Add(this.BEBreiteBottom);
            this.okPanel2.Controls.Add(this.DGVBreiten);
            this.okPanel2.Dock = DockStyle.Fill;
            this.okPanel2.Location = new Point(0, 0);
            this.okPanel2.Margin = new Padding(0);
            this.okPanel2.Name = "okPanel2";
            this.okPanel2.Size = new Size(493, 383);
            this.okPanel2.StateCommon.Color1 = Color.WhiteSmoke;
            this.okPanel2.TabIndex = 0;
            // 
            // BEBreiteBottom
            // 
            this.BEBreiteBottom.Dock = DockStyle.Top;
            this.BEBreiteBottom.Location = new Point(0, 0);
            this.BEBreiteBottom.Name = "BEBreiteBottom";
            this.BEBreiteBottom.Size = new Size(493, 1);
            this.BEBreiteBottom.StateCommon.Color1 = Color.Silver;
            this.BEBreiteBottom.TabIndex = 2;
            this.BEBreiteBottom.TabStop = false;
            this.BEBreiteBottom.Text = "okBorderEdge1";
            // 
            // DGVBreiten
            // 
            this.DGVBreiten.AllowUserToAddRows = false;
            this.DGVBreiten.AllowUserToDeleteRows = false;
            this.DGVBreiten.AllowUserToResizeColumns = false;
            this.DGVBreiten.AllowUserToResizeRows = false;
            this.DGVBreiten.BackgroundColor = SystemColors.Control;
            this.DGVBreiten.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGVBreiten.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = SystemColors.Control;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            this.DGVBreiten.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.DGVBreiten.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVBreiten.ColumnHeadersVisible = false;
            this.DGVBreiten.Columns.AddRange(new DataGridViewColumn[] {
            this.ColName2,
            this.ColBreite});
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            this.DGVBreiten.DefaultCellStyle = dataGridViewCellStyle6;
            this.DGVBreiten.Dock = DockStyle.Fill;
            this.DGVBreiten.EditMode = DataGridViewEditMode.EditOnEnter;
            this.DGVBreiten.Location = new Point(0, 0);
            this.DGVBreiten.Margin = new Padding(0);
            this.DGVBreiten.MultiSelect = false;
            this.DGVBreiten.Name = "DGVBreiten";
            this.DGVBreiten.RowHeadersVisible = false;
            this.DGVBreiten.RowHeadersWidth = 20;
            this.DGVBreiten.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVBreiten.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVBreiten.Size = new Size(493, 383);
            this.DGVBreiten.TabIndex = 1;
            this.DGVBreiten.CellPainting += new DataGridViewCellPaintingEventHandler(this.DGV_CellPainting);
            this.DGVBreiten.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.DGV_RowPrePaint);
            // 
            // ColName2
            // 
            this.ColName2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColName2.DataPropertyName = "Display";
            dataGridViewCellStyle7.BackColor = SystemColors.Control;
            dataGridViewCellStyle7.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle7.SelectionForeColor = Color.FromArgb(64, 64, 64);
            this.ColName2.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColName2.HeaderText = "Feld bzw. Spalte";
            this.ColName2.IsDropDownSearch = false;
            this.ColName2.Name = "ColName2";
            this.ColName2.ReadOnly = true;
            this.ColName2.Resizable = DataGridViewTriState.True;
            this.ColName2.SearchTrigger = null;
            this.ColName2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColBreite
            // 
            this.ColBreite.DataPropertyName = "INT";
            dataGridViewCellStyle8.BackColor = Color.White;
            dataGridViewCellStyle8.ForeColor = Color.Black;
            dataGridViewCellStyle8.SelectionBackColor = Color.White;
            dataGridViewCellStyle8.SelectionForeColor = Color.Black;
            this.ColBreite.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColBreite.HeaderText = "Breite bei Druck (mm)";
            this.ColBreite.IsDropDownSearch = false;
            this.ColBreite.Name = "ColBreite";
            this.ColBreite.Resizable = DataGridViewTriState.False;
            this.ColBreite.SearchTrigger = null;
            this.ColBreite.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.ColBreite.Width = 130;
            // 
            // LblKeineEinstellungen
            // 
            this.LblKeineEinstellungen.BackColor = Color.Transparent;
            this.LblKeineEinstellungen.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.LblKeineEinstellungen.Location = new Point(77, 152);
            this.LblKeineEinstellungen.Name = "LblKeineEinstellungen";
            this.LblKeineEinstellungen.Size = new Size(878, 246);
            this.LblKeineEinstellungen.TabIndex = 8;
            this.LblKeineEinstellungen.Text = "Der von Ihnen ausgewählte Druckbericht kann nur über \r\n\"Erweiterte Einstellungen...\" (im Druckdialog) verändert werden.";
            this.LblKeineEinstellungen.TextAlign = ContentAlignment.MiddleCenter;
            this.LblKeineEinstellungen.Visible = false;
            // 
            // HGrpOptionen
            // 
            this.HGrpOptionen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.HGrpOptionen.HeaderVisibleSecondary = false;
            this.HGrpOptionen.Location = new Point(514, 518);
            this.HGrpOptionen.Name = "HGrpOptionen";
            this.HGrpOptionen.Panel.Controls.Add(this.okPanel3);
            this.HGrpOptionen.Size = new Size(495, 158);
            this.HGrpOptionen.TabIndex = 3;
            this.HGrpOptionen.ValuesPrimary.Heading = "Sonstige Einstellungen";
            this.HGrpOptionen.ValuesPrimary.Image = null;
            // 
            // okPanel3
            // 
            this.okPanel3.Controls.Add(this.DGVOptionen);
            this.okPanel3.Dock = DockStyle.Fill;
            this.okPanel3.Location = new Point(0, 0);
            this.okPanel3.Margin = new Padding(0);
            this.okPanel3.Name = "okPanel3";
            this.okPanel3.Size = new Size(493, 132);
            this.okPanel3.StateCommon.Color1 = Color.WhiteSmoke;
            this.okPanel3.TabIndex = 0;
            // 
            // DGVOptionen
            // 
            this.DGVOptionen.AllowUserToAddRows = false;
            this.DGVOptionen.AllowUserToDeleteRows = false;
            this.DGVOptionen.AllowUserToResizeColumns = false;
            this.DGVOptionen.AllowUserToResizeRows = false;
            this.DGVOptionen.BackgroundColor = SystemColors.Control;
            this.DGVOptionen.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DGVOptionen.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = SystemColors.Control;
            dataGridViewCellStyle9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            this.DGVOptionen.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.DGVOptionen.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVOptionen.ColumnHeadersVisible = false;
            this.DGVOptionen.Columns.AddRange(new DataGridViewColumn[] {
            this.kryptonDataGridViewTextBoxColumn1,
            this.kryptonDataGridViewTextBoxColumn2});
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = SystemColors.Window;
            dataGridViewCellStyle10.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = DataGridViewTriState.False;
            this.DGVOptionen.DefaultCellStyle = dataGridViewCellStyle10;
            this.DGVOptionen.Dock = DockStyle.Fill;
            this.DGVOptionen.EditMode = DataGridViewEditMode.EditOnEnter;
            this.DGVOptionen.Location = new Point(0, 0);
            this.DGVOptionen.Margin = new Padding(0);
            this.DGVOptionen.MultiSelect = false;
            this.DGVOptionen.Name = "DGVOptionen";
            this.DGVOptionen.RowHeadersVisible = false;
            this.DGVOptionen.RowHeadersWidth = 20;
            this.DGVOptionen.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVOptionen.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGVOptionen.Size = new Size(493, 132);
            this.DGVOptionen.TabIndex = 1;
            this.DGVOptionen.CellPainting += new DataGridViewCellPaintingEventHandler(this.DGV_CellPainting);
            this.DGVOptionen.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.DGV_RowPrePaint);
            // 
            // kryptonDataGridViewTextBoxColumn1
            // 
            this.kryptonDataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.kryptonDataGridViewTextBoxColumn1.DataPropertyName = "Display";
            dataGridViewCellStyle11.BackColor = SystemColors.Control;
            dataGridViewCellStyle11.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle11.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle11.SelectionForeColor = Color.FromArgb(64, 64, 64);
            this.kryptonDataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle11;
            this.kryptonDataGridViewTextBoxColumn1.HeaderText = "Option";
            this.kryptonDataGridViewTextBoxColumn1.IsDropDownSearch = false;
            this.kryptonDataGridViewTextBoxColumn1.Name = "kryptonDataGridViewTextBoxColumn1";
            this.kryptonDataGridViewTextBoxColumn1.ReadOnly = true;
            this.kryptonDataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.True;
            this.kryptonDataGridViewTextBoxColumn1.SearchTrigger = null;
            this.kryptonDataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // kryptonDataGridViewTextBoxColumn2
            // 
            this.kryptonDataGridViewTextBoxColumn2.DataPropertyName = "Bool";
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = Color.White;
            dataGridViewCellStyle12.ForeColor = Color.Black;
            dataGridViewCellStyle12.NullValue = false;
            dataGridViewCellStyle12.SelectionBackColor = Color.White;
            dataGridViewCellStyle12.SelectionForeColor = Color.Black;
            this.kryptonDataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle12;
            this.kryptonDataGridViewTextBoxColumn2.HeaderText = "";
            this.kryptonDataGridViewTextBoxColumn2.Name = "kryptonDataGridViewTextBoxColumn2";
            this.kryptonDataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.True;
            this.kryptonDataGridViewTextBoxColumn2.Width = 30;
            // 
            // HGrpDefaultFont
            // 
            this.HGrpDefaultFont.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.HGrpDefaultFont.HeaderVisibleSecondary = false;
            this.HGrpDefaultFont.Location = new Point(514, 435);
            this.HGrpDefaultFont.Name = "HGrpDefaultFont";
            this.HGrpDefaultFont.Panel.Controls.Add(this.okPanel4);
            this.HGrpDefaultFont.Size = new Size(495, 70);
            this.HGrpDefaultFont.TabIndex = 2;
            this.HGrpDefaultFont.ValuesPrimary.Heading = "Standardschrift";
            this.HGrpDefaultFont.ValuesPrimary.Image = null;
            // 
            // okPanel4
            // 
            this.okPanel4.Controls.Add(this.DefaultFont);
            this.okPanel4.Controls.Add(this.LblDefaultFont);
            this.okPanel4.Controls.Add(this.LblDefaultFontSize);
            this.okPanel4.Controls.Add(this.DefaultFontSize);
            this.okPanel4.Controls.Add(this.dataGridView1);
            this.okPanel4.Dock = DockStyle.Fill;
            this.okPanel4.Location = new Point(0, 0);
            this.okPanel4.Margin = new Padding(0);
            this.okPanel4.Name = "okPanel4";
            this.okPanel4.Size = new Size(493, 44);
            this.okPanel4.StateCommon.Color1 = Color.WhiteSmoke;
            this.okPanel4.TabIndex = 0;
            // 
            // DefaultFont
            // 
            this.DefaultFont.AlwaysActive = false;
            this.DefaultFont.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DefaultFont.DropDownWidth = 239;
            this.DefaultFont.FormattingEnabled = false;
            this.DefaultFont.Location = new Point(100, 12);
            this.DefaultFont.MarkTextOnEnter = true;
            this.DefaultFont.Name = "DefaultFont";
            this.DefaultFont.PCS = null;
            this.DefaultFont.ProvidedInfo = "";
            this.DefaultFont.ShowEditButton = false;
            this.DefaultFont.Size = new Size(191, 21);
            this.DefaultFont.TabIndex = 0;
            this.DefaultFont.TabOnEnterKey = true;
            // 
            // LblDefaultFont
            // 
            this.LblDefaultFont.Location = new Point(3, 13);
            this.LblDefaultFont.Name = "LblDefaultFont";
            this.LblDefaultFont.Size = new Size(91, 19);
            this.LblDefaultFont.TabIndex = 5;
            this.LblDefaultFont.Text = "Schriftart:";
            this.LblDefaultFont.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LblDefaultFontSize
            // 
            this.LblDefaultFontSize.Location = new Point(304, 12);
            this.LblDefaultFontSize.Name = "LblDefaultFontSize";
            this.LblDefaultFontSize.Size = new Size(106, 19);
            this.LblDefaultFontSize.TabIndex = 3;
            this.LblDefaultFontSize.Text = "Schriftgröße:";
            this.LblDefaultFontSize.TextAlign = ContentAlignment.MiddleRight;
            // 
            // DefaultFontSize
            // 
            this.DefaultFontSize.AlwaysActive = false;
            this.DefaultFontSize.DecimalPlaces = 1;
            this.DefaultFontSize.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.DefaultFontSize.Location = new Point(416, 12);
            this.DefaultFontSize.MarkTextOnEnter = true;
            this.DefaultFontSize.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.DefaultFontSize.Name = "DefaultFontSize";
            this.DefaultFontSize.PCS = null;
            this.DefaultFontSize.ProvidedInfo = "";
            this.DefaultFontSize.Size = new Size(60, 22);
            this.DefaultFontSize.TabIndex = 1;
            this.DefaultFontSize.TabOnEnterKey = true;
            this.DefaultFontSize.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = SystemColors.Control;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = SystemColors.Control;
            dataGridViewCellStyle13.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle13.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ColumnHeadersVisible = false;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.kryptonDataGridViewTextBoxColumn3,
            this.dataGridViewCheckBoxColumn1});
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = SystemColors.Window;
            dataGridViewCellStyle14.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle14.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle14.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle14;
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new Point(0, 0);
            this.dataGridView1.Margin = new Padding(0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 20;
            this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(493, 44);
            this.dataGridView1.TabIndex = 1;
            // 
            // kryptonDataGridViewTextBoxColumn3
            // 
            this.kryptonDataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.kryptonDataGridViewTextBoxColumn3.DataPropertyName = "Display";
            dataGridViewCellStyle15.BackColor = SystemColors.Control;
            dataGridViewCellStyle15.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle15.SelectionBackColor = SystemColors.Control;
            dataGridViewCellStyle15.SelectionForeColor = Color.FromArgb(64, 64, 64);
            this.kryptonDataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle15;
            this.kryptonDataGridViewTextBoxColumn3.HeaderText = "Option";
            this.kryptonDataGridViewTextBoxColumn3.IsDropDownSearch = false;
            this.kryptonDataGridViewTextBoxColumn3.Name = "kryptonDataGridViewTextBoxColumn3";
            this.kryptonDataGridViewTextBoxColumn3.ReadOnly = true;
            this.kryptonDataGridViewTextBoxColumn3.Resizable = DataGridViewTriState.True;
            this.kryptonDataGridViewTextBoxColumn3.SearchTrigger = null;
            this.kryptonDataGridViewTextBoxColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "Bool";
            dataGridViewCellStyle16.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle16.BackColor = Color.White;
            dataGridViewCellStyle16.ForeColor = Color.Black;
            dataGridViewCellStyle16.NullValue = false;
            dataGridViewCellStyle16.SelectionBackColor = Color.White;
            dataGridViewCellStyle16.SelectionForeColor = Color.Black;
            this.dataGridViewCheckBoxColumn1.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataGridViewCheckBoxColumn1.HeaderText = "";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Resizable = DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn1.Width = 30;
            // 
            // ReportVariables
            // 
            this.AcceptButton = this.BtnOK;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(1018, 736);
            this.Controls.Add(this.HGrpDefaultFont);
            this.Controls.Add(this.HGrpOptionen);
            this.Controls.Add(this.HGrpBreiten);
            this.Controls.Add(this.HGrpBezeichnungen);
            this.Controls.Add(this.PanelButtons);
            this.Controls.Add(this.LblKeineEinstellungen);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "ReportVariables";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Einstellungen zum Druckbericht";
            ((ISupportInitialize)this.PanelButtons).EndInit();
            this.PanelButtons.ResumeLayout(false);
            this.PanelButtons.PerformLayout();
            ((ISupportInitialize)this.HGrpBezeichnungen.Panel).EndInit();
            this.HGrpBezeichnungen.Panel.ResumeLayout(false);
            ((ISupportInitialize)this.HGrpBezeichnungen).EndInit();
            this.HGrpBezeichnungen.ResumeLayout(false);
            ((ISupportInitialize)this.okPanel1).EndInit();
            this.okPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.DGVTexte).EndInit();
            ((ISupportInitialize)this.HGrpBreiten.Panel).EndInit();
            this.HGrpBreiten.Panel.ResumeLayout(false);
            ((ISupportInitialize)this.HGrpBreiten).EndInit();
            this.HGrpBreiten.ResumeLayout(false);
            ((ISupportInitialize)this.okPanel2).EndInit();
            this.okPanel2.ResumeLayout(false);
            this.okPanel2.PerformLayout();
            ((ISupportInitialize)this.DGVBreiten).EndInit();
            ((ISupportInitialize)this.HGrpOptionen.Panel).EndInit();
            this.HGrpOptionen.Panel.ResumeLayout(false);
            ((ISupportInitialize)this.HGrpOptionen).EndInit();
            this.HGrpOptionen.ResumeLayout(false);
            ((ISupportInitialize)this.okPanel3).EndInit();
            this.okPanel3.ResumeLayout(false);
            ((ISupportInitialize)this.DGVOptionen).EndInit();
            ((ISupportInitialize)this.HGrpDefaultFont.Panel).EndInit();
            this.HGrpDefaultFont.Panel.ResumeLayout(false);
            ((ISupportInitialize)this.HGrpDefaultFont).EndInit();
            this.HGrpDefaultFont.ResumeLayout(false);
            ((ISupportInitialize)this.okPanel4).EndInit();
            this.okPanel4.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
