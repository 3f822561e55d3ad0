/*
 * Keeps the column mapping of an import as two linked DataTables in one FastSerializableDataSet.
 * One table lists the available target columns, each with an id packing its target-table index and
 * column ordinal as index * 256 + ordinal. The other has one row per import column pointing at a
 * target id, or at -1 for unmapped. The constructor builds the empty schema, FillMappingTargets
 * fills the targets first, and FillMappingSources or FillMappingTable then add the import rows. A
 * text definition is parsed by MappingInfo.LoadImportMapping, and ExportCurrentMappingDefs writes
 * it back in the same format. GetMappingInfo decodes the packed ids into ImportWorker mapping
 * items, and FindAllExisting builds a joined SQL lookup for sync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Logic;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Plugin;

namespace IxvoTia.OfficeKit.ImportFramework
{
    public class ImportMapping
    {
        #region MappingInfo
        /// <summary>
        /// One parsed line of a mapping definition: the import column it names, located by ordinal
        /// in the import table, plus an optional target display name, detail number, regex text and
        /// sync flag.
        /// </summary>
        private struct MappingInfo
        {
            public string SourceName;
            public int SourceIndex;

            public string TargetName;
            public int? DetailKenn;

            /// <summary>
            /// Pattern text only; it goes into the mapping table unchanged and is compiled later in
            /// GetMappingInfo.
            /// </summary>
            public string RegEx;

            /// <summary>
            /// Set when the line began with '*'; it becomes the mapping table's sync cell and later
            /// decides which target columns land in Columns4Sync.
            /// </summary>
            public bool Use4Sync;
            public static MappingInfo[] LoadImportMapping(string[] Lines, DataTable ImportTable, string FILEHEADER, Predicate<string> IgnoreErrorsHandler)
            {
                // Fewer than three lines means there is no complete header block, so the format is
                // rejected before any mapping line is read.
                if (Lines == null || Lines.Length < 3)
                {
                    throw new FormatException("Falsches Format beim laden der Zuordung: Keine oder zu wenig Zeilen!");
                }

                string FILE_TEST;
                for (int line = 0; line != 3; line++)
                {
                    switch (line)
                    {
                        case 1:
                            break;
                        case 2:
                            // skip
                            break;
                        case 0:
                            FILE_TEST = Lines[line];
                            if (!string.Equals(FILE_TEST.Trim().ToUpper(), FILEHEADER.ToUpper()))
                            {
                                throw new FormatException("Falsches Format: Kennung nicht gefunden!");
                            }
                            break;
                    }
                }

                List<ImportMapping.MappingInfo> Mappings = new List<MappingInfo>();
                StringBuilder sbErrors = new StringBuilder();
                // Starting at 3 means the header block written by ExportCurrentMappingDefs
                // (header, generated line, empty line) is never read as a mapping.
                for (int line = 3; line != Lines.Length; line++)
                {
                    string LineString = Lines[line];
                    if (LineString.Length == 0 || LineString[0] == '#')
                    {
                        continue;
                    }
                    // The '*' is stripped before tokenizing, so it never becomes part of the
                    // source name.
                    bool Use4Sync = LineString[0] == '*';
                    if (Use4Sync)
                    {
                        LineString = LineString.Substring(1);
                    }
                    List<Match> ls = new List<Match>();
                    // Each search after the first starts two characters past the end of the last
                    // token, skipping its closing quote and the character after it, so the text
                    // between two quoted tokens is not taken as a token. For "A" -> "B", token A
                    // is at index 1, the search resumes at 4 where no quote precedes, and the next
                    // token is B.
                    Match m = Params.Match(LineString);
                    while (m.Success)
                    {
                        ls.Add(m);
                        // Stops once the next start would reach the end of the line, which also
                        // keeps the start index passed to Match within the string.
                        if (m.Index + m.Length + 2 >= LineString.Length)
                        {
                            break;
                        }
                        m = Params.Match(LineString, m.Index + m.Length + 2);
                    }
                    try
                    {
                        // The token count picks the kind: 1 means source only (kept but unmapped),
                        // 2 adds a target, 3 adds a detail number, and 4 or more add a regex as
                        // the fourth token, with further tokens ignored. A third token that is not
                        // an integer, such as the "-" written by the export, drops only the detail
                        // number.
                        switch (ls.Count)
                        {
                            case 0:
                                //keine Angaben in Zeile -> Kommentar
                                break;
                            case 1:
                                //SourceName
                                Mappings.Add(ImportMapping.MappingInfo.IgnoredSourceInfo(ls[0].Value, ImportTable, Use4Sync));
                                break;
                            case 2:
                                //SourceName -> TargetName
                                Mappings.Add(ImportMapping.MappingInfo.MappedSourceInfo(ls[0].Value, ImportTable, ls[1].Value, Use4Sync));
                                break;
                            case 3:
                                //SourceName -> TargetName:DetailKenn
                                int tmpInt;
                                if (int.TryParse(ls[2].Value, out tmpInt))
                                    Mappings.Add(ImportMapping.MappingInfo.MappedSourceDetails(ls[0].Value, ImportTable, ls[1].Value, tmpInt, Use4Sync));
                                else
                                    Mappings.Add(ImportMapping.MappingInfo.MappedSourceInfo(ls[0].Value, ImportTable, ls[1].Value, Use4Sync));
                                break;
                            default:
                                //SourceName -> TargetName:DetailKenn mit RegEx
                                if (int.TryParse(ls[2].Value, out tmpInt))
                                    Mappings.Add(ImportMapping.MappingInfo.MappedSourceDetailsWithRegExInfo(ls[0].Value, ImportTable, ls[1].Value, tmpInt, ls[3].Value, Use4Sync));
                                else
                                    Mappings.Add(ImportMapping.MappingInfo.MappedSourceWithRegExInfo(ls[0].Value, ImportTable, ls[1].Value, ls[3].Value, Use4Sync));
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing line, for example one whose source name is not a column of
                        // ImportTable, is left out and reported with its zero-based array index
                        // and first token. Lines[5] with source Nr gives Zeile 05-"Nr": followed
                        // by the message. ls[0] exists here because an empty token list never
                        // throws.
                        sbErrors.AppendFormat("Zeile {1:00}-\"{3}\": \t{2}", Environment.NewLine, line, e.Message, ls[0].Value).AppendLine();
                    }
                }

                if (sbErrors.Length > 0)
                {
                    // With no handler, or a handler that refuses, any line error discards the
                    // whole load and the collected errors are thrown as a FormatException.
                    if (IgnoreErrorsHandler == null || !IgnoreErrorsHandler(sbErrors.ToString()))
                    {
                        throw new FormatException(sbErrors.ToString());
                    }
                }

                // Only lines that parsed are returned, in file order; FillMappingTable relies on
                // that order when a source column appears more than once.
                return Mappings.ToArray();
            }
            #region Hilfsfunktionen für IgnoredSourceInfo, MappedSourceInfo, MappedSourceWithRegExInfo, MappedSourceDetails, MappedSourceDetails_WithRegExInfo
            private static ImportMapping.MappingInfo IgnoredSourceInfo(string SourceName, int SourceIndex)
            {
                ImportMapping.MappingInfo ImI = new MappingInfo();
                ImI.SourceName = SourceName;
                ImI.SourceIndex = SourceIndex;
                ImI.DetailKenn = null;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceInfo(string SourceName, int SourceIndex, string TargetName)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.IgnoredSourceInfo(SourceName, SourceIndex);
                ImI.TargetName = TargetName;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceWithRegExInfo(string SourceName, int SourceIndex, string TargetName, string Regex)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.MappedSourceInfo(SourceName, SourceIndex, TargetName);
                ImI.RegEx = Regex;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceDetails(string SourceName, int SourceIndex, string TargetName, int DetailKenn)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.MappedSourceInfo(SourceName, SourceIndex, TargetName);
                ImI.DetailKenn = DetailKenn;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceDetailsWithRegExInfo(string SourceName, int SourceIndex, string TargetName, int DetailKenn, string Regex)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.MappedSourceWithRegExInfo(SourceName, SourceIndex, TargetName, Regex);
                ImI.DetailKenn = DetailKenn;

                return ImI;
            }

            /// <summary>
            /// Finds the column through DataColumnParser.FindColumn and stores its ordinal. A
            /// missing column throws, which LoadImportMapping turns into a line error.
            /// </summary>
            private static ImportMapping.MappingInfo IgnoredSourceInfo(string SourceName, DataTable SourceTable, bool Use4Sync)
            {
                DataColumn Col = DataColumnParser.FindColumn(SourceName, SourceTable);
                if (Col == null)
                {
                    throw new ArgumentException("SourceName nicht in SourceTable");
                }

                return new ImportMapping.MappingInfo() { SourceName = SourceName, SourceIndex = Col.Ordinal, Use4Sync = Use4Sync };
            }

            /// <summary>
            /// Each richer overload starts from the simpler one and sets one more field, so the
            /// source lookup and its exception happen for every kind of line.
            /// </summary>
            private static ImportMapping.MappingInfo MappedSourceInfo(string SourceName, DataTable SourceTable, string TargetName, bool Use4Sync)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.IgnoredSourceInfo(SourceName, SourceTable, Use4Sync);
                ImI.TargetName = TargetName;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceWithRegExInfo(string SourceName, DataTable SourceTable, string TargetName, string Regex, bool Use4Sync)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.MappedSourceInfo(SourceName, SourceTable, TargetName, Use4Sync);
                ImI.RegEx = Regex;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceDetails(string SourceName, DataTable SourceTable, string TargetName, int DetailKenn, bool Use4Sync)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.MappedSourceInfo(SourceName, SourceTable, TargetName, Use4Sync);
                ImI.DetailKenn = DetailKenn;

                return ImI;
            }

            private static ImportMapping.MappingInfo MappedSourceDetailsWithRegExInfo(string SourceName, DataTable SourceTable, string TargetName, int DetailKenn, string Regex, bool Use4Sync)
            {
                ImportMapping.MappingInfo ImI = ImportMapping.MappingInfo.MappedSourceWithRegExInfo(SourceName, SourceTable, TargetName, Regex, Use4Sync);
                ImI.DetailKenn = DetailKenn;

                return ImI;
            }

            /// <summary>
            /// Takes one or more non-quote characters with a quote right before and right after,
            /// leaving the quotes out of the value; an empty pair "" yields no token.
            /// </summary>
            private static Regex Params = new Regex(@"(?<=\"")[^\""]+(?=\"")");
            #endregion
        }
        #endregion

        #region TableSchema
        public const string TableName_Mapping = "TMapping";
        public const string ColumnName_SourceID = "MappingID";
        public const string ColumnName_SourceName = "ImportFeld";
        /// <summary>
        /// Holds a packed target id from the targets table, or -1 for not mapped.
        /// </summary>
        public const string ColumnName_TargetID = "_vw_ZielFeld_FixedChoiceID";
        public const string ColumnName_RegEx = "_iw_RegEx";
        public const string ColumnName_HasRegEx = "_v_Spezial";
        public const string ColumnName_Use4Sync = "_vw_(*)";

        public const string TableName_MappingTargets = "TZielFeld_FixedChoice";
        public const string ColumnName_TargetsID = "ZielFeld_FixedChoiceID";
        public const string ColumnName_TargetsName = "_BEZ";
        /// <summary>
        /// Set by FillMappingTable to the mapping-table key that last chose this target.
        /// </summary>
        public const string ColumnName_UsedAtID = "ImportFeldIndex";

        public const string ColumnName_TableName = "TableName";
        public const string ColumnName_DetailIdentity = "DetailKenn";
        /// <summary>
        /// The filter in FillMappingTable spells this name out as the literal [Bezeichnung], so
        /// renaming the constant needs that filter changed too.
        /// </summary>
        public const string ColumnName_Disp = "Bezeichnung";

        public const string RelationName_Mapping2Targets = "TMapping_TZielFeld_FixedChoice";
        #endregion

        #region Properties

        /// <summary>
        /// Gets both tables and their relation in CreateMappingInfrastructure;
        /// ExportCurrentMappingDefs checks for two tables before reading.
        /// </summary>
        public SimmoTech.Utils.Data.FastSerializableDataSet MappingSet { get; protected set; }

        /// <summary>
        /// Holds all availible mapping targets. Is the parent table of MappingTable - RelationName: RelationName_Mapping2Targets
        /// </summary>
        public DataTable MappingTargets { get; protected set; }

        /// <summary>
        /// Holds all Import columns and the name of the to mapped target column.
        /// </summary>
        public DataTable MappingTable { get; protected set; }



        #region MappingTable Columns

        /// <summary>
        /// Holds the import column ordinal, plus 256 for each earlier mapping of the same column in
        /// a loaded definition.
        /// </summary>
        public DataColumn MappingSourceIDCol { get; protected set; }
        public DataColumn MappingSourceNameCol { get; protected set; }
        public DataColumn MappingTargetIDCol { get; protected set; }
        public DataColumn MappingRegEx { get; protected set; }
        public DataColumn MappingHasRegEx { get; protected set; }
        public DataColumn MappingUse4Sync { get; protected set; }
        #endregion

        #region MappingTargets Columns

        /// <summary>
        /// Holds the packed id table index * 256 + column ordinal, or -1 for the not-mapped row.
        /// </summary>
        public DataColumn MappingTargetsIDCol { get; protected set; }
        public DataColumn MappingTargetsNameCol { get; protected set; }
        public DataColumn BenutztBeiIDCol { get; protected set; }
        public DataColumn MappingTargetTableName { get; protected set; }
        public DataColumn MappingTargetDetailKennung { get; protected set; }
        public DataColumn MappingTargetDisp { get; protected set; }
        #endregion

        #endregion

        /// <summary>
        /// FILEHEADER is set before the schema is built but Owner only after it, so an override of
        /// CreateMappingInfrastructure still sees Owner as null.
        /// </summary>
        public ImportMapping(ImportSession Owner, string FILEHEADER)
        {
            this.FILEHEADER = FILEHEADER;
            this.CreateMappingInfrastructure();
            this.Owner = Owner;
        }

        public ImportSession Owner { get; private set; }

        /// <summary>
        /// The relation is added with its foreign-key constraint, so every target id written into
        /// MappingTable must exist in MappingTargets. The -1 default therefore needs the -1 row
        /// that FillMappingTargets adds first.
        /// </summary>
        protected virtual void CreateMappingInfrastructure()
        {
            this.MappingSet = new FastSerializableDataSet();

            this.MappingTable = new DataTable(TableName_Mapping);
            this.MappingSourceIDCol = this.MappingTable.Columns.Add(ColumnName_SourceID, typeof(int));
            this.MappingSourceNameCol = this.MappingTable.Columns.Add(ColumnName_SourceName, typeof(string));
            // Rows.Add with null in this position takes the default, which is how an unresolved or
            // absent target becomes -1.
            this.MappingTargetIDCol = new DataColumn(ColumnName_TargetID, typeof(int));
            this.MappingTargetIDCol.DefaultValue = -1;
            this.MappingTable.Columns.Add(MappingTargetIDCol);
            this.MappingRegEx = this.MappingTable.Columns.Add(ColumnName_RegEx, typeof(string));
            // Computed column: 'X' when the row has a regex, an empty string otherwise.
            this.MappingHasRegEx = this.MappingTable.Columns.Add(ColumnName_HasRegEx, typeof(string), "IIF(NOT([_iw_RegEx] IS NULL),'X','')");
            // Non-nullable with default false, so rows added with null or with fewer values are
            // not marked for sync.
            this.MappingUse4Sync = this.MappingTable.Columns.Add(ColumnName_Use4Sync, typeof(bool));
            this.MappingUse4Sync.DefaultValue = false;
            this.MappingUse4Sync.AllowDBNull = false;
            this.MappingSet.Tables.Add(MappingTable);

            this.MappingTargets = new DataTable(TableName_MappingTargets);
            this.MappingTargetsIDCol = this.MappingTargets.Columns.Add(ColumnName_TargetsID, typeof(int));
            this.MappingTargetsNameCol = this.MappingTargets.Columns.Add(ColumnName_TargetsName, typeof(string));
            this.BenutztBeiIDCol = this.MappingTargets.Columns.Add(ColumnName_UsedAtID, typeof(int));
            this.MappingTargetTableName = this.MappingTargets.Columns.Add(ColumnName_TableName, typeof(string));
            this.MappingTargetDetailKennung = this.MappingTargets.Columns.Add(ColumnName_DetailIdentity, typeof(int));
            this.MappingTargetDisp = this.MappingTargets.Columns.Add(ColumnName_Disp, typeof(string));
            this.MappingSet.Tables.Add(MappingTargets);

            DbManager.EnsurePrimaryKey(MappingTable, false);
            // The parent side is the first key column that EnsurePrimaryKey reports for
            // MappingTargets.
            this.MappingTable.ParentRelations.Add(RelationName_Mapping2Targets, DbManager.EnsurePrimaryKey(MappingTargets, false)[0], this.MappingTargetIDCol);
        }

        /// <summary>
        /// Rebuilds MappingTable from a text definition against the first table of ImportSource:
        /// parsed lines first, then one row for each remaining import column that
        /// UseImportColumn4Mapping accepts. MappingTargets must already be filled, since targets
        /// are resolved by display name and the relation requires existing ids.
        /// </summary>
        protected internal void FillMappingTable(string[] MappingDefs, FastSerializableDataSet ImportSource, Predicate<DataColumn> UseImportColumn4Mapping)
        {
            DataTable  SourceTable = ImportSource.Tables[0];

            #region Vorhandene MappingDefs Laden...

            // When loading is refused, the loader throws a FormatException with the collected
            // errors.
            ImportMapping.MappingInfo[] MIs = ImportMapping.MappingInfo.LoadImportMapping(MappingDefs, SourceTable, FILEHEADER, OnLoadImportMappingError);

            #endregion


            #region 2. Tabellenzeile überschreiben mit Zielfeldern...

            // Runs only after a successful load, so a rejected definition leaves MappingTable as
            // it was.
            MappingsAddedDictionary AlreadyAdded = FillMappingTable(MIs);
            #endregion

            #region 3. Tabellenzeilen für alle Felder der Importtabelle, die noch nicht bereits gemappt wurden

            // Skips any column whose ordinal is already a key, which means the file named it, so
            // an import column gets a plain row only when the definition did not mention it.
            FillMappingSources(ImportSource, delegate(DataColumn a)
            {
                return UseImportColumn4Mapping(a) && !AlreadyAdded.ContainsKey(a.Ordinal);
            });
            #endregion

        }
        
        /// <summary>
        /// Raises ExceptionsOccurred_LoadImportMapping with Cancel preset to true. With no
        /// subscriber, or one that leaves Cancel set, it returns false and the load throws; a
        /// subscriber sets Cancel to false to keep the lines that parsed.
        /// </summary>
        private bool OnLoadImportMappingError(string Errors)
        {
            ImportMapping.LoadImportMappingExceptionsEventArgs e = new LoadImportMappingExceptionsEventArgs(Errors);
            if (this.ExceptionsOccurred_LoadImportMapping != null)
            {
                this.ExceptionsOccurred_LoadImportMapping(this, e);
            }
            return !e.Cancel;
        }

        /// <summary>
        /// Clears MappingTable and adds one row per MappingInfo in order, resolving each target by
        /// its display name. Returns the added rows keyed by their mapping-table key.
        /// </summary>
        private MappingsAddedDictionary FillMappingTable(ImportMapping.MappingInfo[] MIs)
        {
            MappingsAddedDictionary AlreadyAdded = new MappingsAddedDictionary();

            this.MappingTable.Clear();
            DataColumn c_TargetsID = this.MappingTargets.Columns[ColumnName_TargetsID];
            foreach (ImportMapping.MappingInfo mi in MIs)
            {
                // Compares with the display column, which holds prefix + name + postfix, and
                // doubles single quotes to keep the name inside the filter literal. A source with
                // no target searches for an empty name.
                DataRow[] Targetrow = MappingTargets.Select("[Bezeichnung]='" + (mi.TargetName ?? string.Empty).Replace("'", "''") + "'");

                // A missing target or a non-int id gives null, which Rows.Add turns into the
                // column default -1.
                int? TargetID = (Targetrow.Length > 0 && Targetrow[0][c_TargetsID] is int) ? (int?)Targetrow[0][c_TargetsID] : null;
                
                //kein doppelter Update wenn bereits gemapptes zuvor kam...
                int Key = mi.SourceIndex;
                // The same source column may appear several times, and each repeat moves the key
                // up by 256 so the low eight bits still give the ordinal. Column 3 mapped three
                // times gets keys 3, 259 and 515, which GetMappingInfo all decodes back to 3.
                for (; AlreadyAdded.ContainsKey(Key); Key += 256) ;

                // null is passed for the computed HasRegEx column; any null value here takes the
                // column's default.
                AlreadyAdded[Key] = MappingTable.Rows.Add(Key, mi.SourceName, TargetID, mi.RegEx, null, mi.Use4Sync);

                if (Targetrow.Length > 0)
                {
                    // Records which mapping row uses the target; when two lines share a target,
                    // the later key wins.
                    Targetrow[0][ColumnName_UsedAtID] = Key;
                }
            }

            return AlreadyAdded;
        }

        /// <summary>
        /// Writes the header, a generated line and an empty line, then '#' help lines and one line
        /// per mapped row. Rows whose target is -1 are left out, so unmapped sources are not
        /// written; on reload they come back as plain rows through FillMappingSources.
        /// </summary>
        internal string[] ExportCurrentMappingDefs()
        {
            List<string> MappingDefs = new List<string>();
            MappingDefs.Add(this.FILEHEADER);
            // Row 0 of MappingTargets is the not-mapped row with no table name, so row 1, the
            // first real target, supplies the table name. The targets must hold at least one real
            // row at this point.
            MappingDefs.Add(string.Format(" -- Erzeugt {0} -- Mapping zu Haupttabelle [{1}] --", DateTime.Now, MappingTargets.Rows[1][MappingTargetTableName]));
            MappingDefs.Add(string.Empty);
            MappingDefs.Add("# Mögliche Grammatik: Quellnamen entstammen der Import-Datei, Zielnamen sind von office freund vorgegeben, DetailNum kann leer sein");
            MappingDefs.Add("# \"<Quelle>\"");
            MappingDefs.Add("# \"<Quelle>\" -> \"<Ziel>\":\"<DetailNum>\"");
            MappingDefs.Add("# \"<Quelle>\" -> \"<Ziel>\":\"<DetailNum>\" mit Regex \"<http://msdn.microsoft.com/de-de/library/hs600312(VS.80).aspx>\"");
            MappingDefs.Add("# Lines beginning with '*' are used for Synchronization");
            MappingDefs.Add(string.Empty);

            if (this.MappingSet != null && this.MappingSet.Tables.Count == 2)
            {
                foreach (DataRow localRow in MappingTable.Select())
                {
                    String SourceName = localRow[MappingSourceNameCol].ToString();
                    DataRow parentRow = localRow.GetParentRow(RelationName_Mapping2Targets);
                    // The parent is found through the relation; its id -1 marks the not-mapped
                    // row.
                    if (!parentRow[MappingTargetsIDCol].Equals(-1))
                    {
                        String TargetName = parentRow[MappingTargetDisp].ToString();
                        String RegEx = localRow[MappingRegEx].ToString();
                        // The detail number is read from the target row rather than stored per
                        // mapping. GetMappingInfo reads it the same way through the relation, so
                        // it is written only inside the regex form.
                        String Detail = parentRow[MappingTargetDetailKennung].ToString();
                        String S = localRow[MappingUse4Sync].Equals(true) ? "*" : string.Empty;
                        // A set RegEx is written in the quoted ":" form that the loader reads back,
                        // with the DetailKenn value, or a non-numeric placeholder, before it.
                        String Extra = RegEx.Length == 0 ? string.Empty : string.Format(":\"{0}\" mit Regex \"{1}\"", Detail.Length == 0 ? "-" : Detail, RegEx);
                        // A sync row from Nr to Kunde without regex gives
                        // *"Nr"<tab>-><tab>"Kunde", which parses back to two tokens with Use4Sync
                        // set.
                        string Def = string.Format("{3}\"{0}\"\t->\t\"{1}\"{2}", SourceName, TargetName, Extra, S);
                        MappingDefs.Add(Def);
                    }
                }

            }

            return MappingDefs.ToArray();
        }

        /// <summary>
        /// Targets are filled before sources so the -1 parent row exists when source rows take the
        /// -1 default.
        /// </summary>
        internal void FillMappingInfrastructure(FastSerializableDataSet FillDataSet, FastSerializableDataSet ImportDataSet, Predicate<System.Data.DataColumn> UseImportColumn4Mapping)
        {
            FillMappingTargets(FillDataSet);
            FillMappingSources(ImportDataSet, UseImportColumn4Mapping);
        }


        #region Zielfelder...

        /// <summary>
        /// Adds the -1 not-mapped row, then one row per mappable column of each target table. Only
        /// grid-visible columns that are not the primary key and have flag_Allowed4Mapping set are
        /// offered.
        /// </summary>
        protected virtual void FillMappingTargets(FastSerializableDataSet FillDataSet)
        {
            this.MappingTargets.Rows.Add(-1, " nicht zugeordnet", null, null, null, " nicht zugeordnet");

            TargetTableInfo[] TableSchemaInfos = GetMappingTargetTableInfos(FillDataSet);
            for (int ti = 0; ti < TableSchemaInfos.Length; ti++)
            {
                // Table ti gets ids ti * 256 + ordinal, so column 5 of table 1 becomes 261.
                // Decoding masks with 255, so the packing holds only for ordinals below 256.
                int OffSet = ti << 8;
                TargetTableInfo TableSchemaInfo = TableSchemaInfos[ti];
                DataTable DT = TableSchemaInfo.TargetTable;
                DataColumn Primary = DbManager.EnsurePrimaryKey(DT, false)[0];

                foreach (DataColumn DC in DT.Columns)
                {
                    DataColumnParser.DataColumnParseResult DCParser = new DataColumnParser.DataColumnParseResult(DC.ColumnName);
                    if (DCParser.IsGridVisible && !(Primary == DC))
                    {
                        if ((TableSchemaInfo.ColumnProperties[DC.Ordinal] & MappingColumnProps.flag_Allowed4Mapping) == MappingColumnProps.flag_Allowed4Mapping)
                        {
                            // Definition files name targets by this display text, built from
                            // MappingPrefix, the column name and MappingPostfix. The table's
                            // ExtraIDValue becomes the detail number of every target from that
                            // table.
                            MappingTargets.Rows.Add(OffSet + DC.Ordinal, DCParser.ExtDataColumnName, null, DC.Table.TableName, TableSchemaInfo.ExtraIDValue, TableSchemaInfo.MappingPrefix + DCParser.ExtDataColumnName + TableSchemaInfo.MappingPostfix);
                        }
                    }
                }
            }
        }
        #endregion

        #region Importfelder...

        /// <summary>
        /// Adds one row per accepted column of the first import table, keyed by its ordinal; the
        /// values left null take their defaults, target -1 and sync false.
        /// </summary>
        protected virtual void FillMappingSources(FastSerializableDataSet ImportDataSet, System.Predicate<System.Data.DataColumn> UseImportColumn4Mapping)
        {
            foreach (DataColumn DC in ImportDataSet.Tables[0].Columns)
            {
                if (UseImportColumn4Mapping(DC))
                {
                    MappingTable.Rows.Add(DC.Ordinal, DC.ColumnName, null, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// Filled on the first call and returned unchanged by every later call.
        /// </summary>
        private DataTable[] _TargetTables;
        /// <summary>
        /// Accepts only the owner session's own FillDataSet object. The result is an empty array
        /// when GetMappingTargetTableInfos returns null.
        /// </summary>
        public DataTable[] GetMappingTargetTables(FastSerializableDataSet FillDataSet)
        {
            if (this.Owner.FillDataSet != FillDataSet)
            {
                throw new ArgumentException("FillDataSet must be the same object as the FillDataSet in the current ImportSession!");
            }

            if (this._TargetTables == null)
            {
                List<DataTable> TT = new List<DataTable>();
                TargetTableInfo[] TableSchemaInfos = GetMappingTargetTableInfos(FillDataSet);
                if (TableSchemaInfos != null)
                {
                    foreach (TargetTableInfo TableSchemaInfo in TableSchemaInfos)
                    {
                        TT.Add(TableSchemaInfo.TargetTable);
                    }
                }

                this._TargetTables = TT.ToArray();
            }

            return this._TargetTables;
        }

        /// <summary>
        /// Returns null here. FillMappingTargets, GetSyncInfos, TargetRow_GetRelatedRows and
        /// FindAllExisting index its result directly, so they depend on an override. Its order must
        /// stay the same between calls because target ids encode the array index.
        /// </summary>
        protected virtual TargetTableInfo[] GetMappingTargetTableInfos(FastSerializableDataSet FillDataSet)
        {
            return null;
        }

        /// <summary>
        /// Uses the table's DataAccess to fetch the rows belonging to TargetRow when one is set.
        /// Otherwise it returns TargetRow alone if it belongs to RelatedTable, and null if not.
        /// </summary>
        public virtual DataRow[] TargetRow_GetRelatedRows(FastSerializableDataSet FillDataSet, DataRow TargetRow, DataTable RelatedTable, int TargetTableIndex)
        {
            TargetTableInfo TableSchemaInfo = this.GetMappingTargetTableInfos(FillDataSet)[TargetTableIndex];
            if (TableSchemaInfo.DataAccess != null)
            {
                return TableSchemaInfo.DataAccess.GetRows4MainRow(TargetRow);
            }

            if (TargetRow.Table == RelatedTable)
            {
                return new DataRow[] { TargetRow };
            }

            return null;
        }
        /// <summary>
        /// Turns each current mapping row with a target other than -1 into a MappingListItem.
        /// Returns false with null outputs when nothing is mapped, and false after the exception
        /// handler when a row fails. Otherwise it returns true only if every item and the whole
        /// collection pass Validater.
        /// </summary>
        internal bool GetMappingInfo(System.Data.DataTable SourceTable, System.Data.DataTable[] TargetTables, ImportWorker.CollectionValidTest<ImportWorker.MappingListItem> Validater, out ImportWorker.MappingList Mapping, out List<DataColumn>[] Columns4Sync)
        {
            Mapping = new ImportWorker.MappingList();


            DataRow[] MappingRows = this.MappingTable.Select(ColumnName_TargetID + "<>(-1)", null, DataViewRowState.CurrentRows);
            if (MappingRows.Length == 0)
            {
                Columns4Sync = null;
                Mapping = null;
                return false;
            }

            DataColumn c_Source = MappingSourceIDCol;
            DataColumn c_Target = MappingTargetIDCol;
            DataColumn c_Detail = MappingTargetDetailKennung;
            DataColumn c_Use4Sync = this.MappingUse4Sync;

            bool Valid = true;

            // One list per target table, indexed like TargetTables, collecting the target columns
            // of sync-marked rows.
            Columns4Sync = new List<DataColumn>[TargetTables.Length];
            for (int i = 0; i < Columns4Sync.Length; i++)
            {
                Columns4Sync[i] = new List<DataColumn>();
            }

            foreach (DataRow r in MappingRows)
            {
                try
                {
                    int TargetTableIndex;
                    if ((TargetTableIndex = (int)r[c_Target]) < 0)
                    {
                        continue;
                    }

                    // Key 259 gives source column 259 & 255 = 3; target id 261 gives column 261 &
                    // 255 = 5 of table 261 >> 8 = 1.
                    int SourceColIndex = (int)r[c_Source] & 255;
                    int TargetColIndex = TargetTableIndex & 255;
                    TargetTableIndex = (TargetTableIndex >> 8);


                    DataColumn SourceColumn = SourceTable.Columns[SourceColIndex];

                    DataTable TargetTable = TargetTables[TargetTableIndex];

                    DataRow parentRow = r.GetParentRow(RelationName_Mapping2Targets);
                    // The detail number comes from the target row's DetailKenn cell and stays null
                    // unless that cell holds an int.
                    Object O = parentRow == null ? null : parentRow[c_Detail];
                    int? DetailKennung = (O is int) ? (int?)O : null;

                    bool Use4Sync = (bool)r[c_Use4Sync];

                    DataColumn TargetColumn = TargetTable.Columns[TargetColIndex];
                    if (Use4Sync)
                    {
                        Columns4Sync[TargetTableIndex].Add(TargetColumn);
                    }

                    // An invalid regex pattern throws while the item is built, which ends the loop
                    // through the catch.
                    ImportWorker.MappingListItem li = new ImportWorker.MappingListItem(
                        SourceColumn,
                        TargetColumn,
                        new ImportWorker.ExtraMappingInfo(
                            TargetTableIndex,
                            DetailKennung,
                            (r[ColumnName_RegEx] as string) == null ? null : new Regex(r[ColumnName_RegEx] as string)
                            )
                        );

                    Mapping.Add(li);
                    // &= does not short-circuit, so IsItemValid runs for every item even after one
                    // has failed.
                    Valid &= Validater.IsItemValid(li);

                }
                catch (Exception e)
                {
                    // Mapping and Columns4Sync keep the items added before the failing row.
                    HandleGetMappingInfoException(r, e);
                    return false;
                }
            }


            // & again evaluates IsCollectionValid even when an item was invalid.
            return Valid & Validater.IsCollectionValid;
        }

        /// <summary>
        /// Raises ExceptionOccurred_GetMappingInfo with the failing row when there is a subscriber;
        /// GetMappingInfo returns false either way.
        /// </summary>
        protected virtual void HandleGetMappingInfoException(DataRow MappingRow, Exception ex)
        {
            if (this.ExceptionOccurred_GetMappingInfo != null)
            {
                this.ExceptionOccurred_GetMappingInfo(this, new GetMappingInfoExceptionEventArgs(MappingRow, ex));
            }
        }

        #region Events...

        public class GetMappingInfoExceptionEventArgs : EventArgs
        {
            public GetMappingInfoExceptionEventArgs(DataRow MappingRow, Exception ex)
            {
                this.MappingRow = MappingRow;
                this.Exception = ex;
            }

            public DataRow MappingRow { get; private set; }
            public Exception Exception { get; private set; }
        }
        public delegate void GetMappingInfoExceptionHandler(object sender, GetMappingInfoExceptionEventArgs e);
        public event GetMappingInfoExceptionHandler ExceptionOccurred_GetMappingInfo;

        public class LoadImportMappingExceptionsEventArgs : CancelEventArgs
        {
            public LoadImportMappingExceptionsEventArgs(string Message)
                : base(true)
            {
                this.Message = Message;
            }

            public string Message { get; private set; }
        }
        public delegate void LoadImportMappingExceptionsHandler(object sender, LoadImportMappingExceptionsEventArgs e);
        public event LoadImportMappingExceptionsHandler ExceptionsOccurred_LoadImportMapping; 
        #endregion

        private readonly string FILEHEADER;
        /// <summary>
        /// Maps mapping-table keys to the rows FillMappingTable added.
        /// </summary>
        private sealed class MappingsAddedDictionary : Dictionary<int, DataRow>
        {
        }

        /// <summary>
        /// Splits a target row's packed id into table and column index and returns that column's
        /// properties. The -1 row decodes to table index -1 because &gt;&gt; keeps the sign, so
        /// only rows built from target tables give valid indexes.
        /// </summary>
        public MappingColumnProps GetSyncInfos(DataRow MappingTargetRow)
        {
            int MappingTargetRowID = (int)MappingTargetRow[this.MappingTargetsIDCol];
            int TableIndex = MappingTargetRowID >> 8;
            int ColIndex = MappingTargetRowID & 255;
            return this.GetMappingTargetTableInfos(this.Owner.FillDataSet)[TableIndex].ColumnProperties[ColIndex];
        }

        /// <summary>
        /// Selects the main table's primary key, joined to the other used target tables and
        /// restricted by equality or IS NULL conditions, and returns the first column of each
        /// result row. UsedDbFields[i] and UsedVals[i] belong to Used2TargetTable[i]. A null
        /// UsedVals[i] turns every field of that table into an IS NULL test.
        /// </summary>
        public virtual object[] FindAllExisting(IDbAccessHelpers Db, int[] Used2TargetTable, DataTable[] UsedSyncTables, string[][] UsedDbFields, object[][] UsedVals)
        {
            if (UsedSyncTables == null || UsedSyncTables.Length==0)
            {
                return null;
            }

            // Target infos come from the DataSet of the first sync table, and the queried table is
            // built from the namespace of target table 0.
            TargetTableInfo[] TargetTableInfos = GetMappingTargetTableInfos((FastSerializableDataSet)UsedSyncTables[0].DataSet);
            AnyTable t = (AnyTable)Activator.CreateInstance(AnyTable.CreateTypedTable(TargetTableInfos[0].TargetTable.Namespace));

            DataBaseTypes DbType = Db.GetDbType();

            StringBuilder SqlCommand = new StringBuilder();
            SqlCommand.Append("SELECT ").Append(t.FullyQualifiedPrimaryKey).Append(" FROM ");

            List<TargetTableInfo> TargetTableInfos4Fill = new List<TargetTableInfo>();
            int nDuplicate = 0;
            // Each non-main table adds an opening parenthesis before the main table name, and its
            // join later closes one, giving nested joins. Index 0, the main table, is only
            // counted. For {2, 3} this gives FROM ((Main join2) join3).
            foreach (int TableIndex in Used2TargetTable)
            {
                if (TableIndex != 0)
                {
                    TargetTableInfos4Fill.Add(TargetTableInfos[TableIndex]);
                    SqlCommand.Append('(');
                }
                else
                {
                    ++nDuplicate;
                }
            }

            SqlCommand.Append(t.Name);

            List<SqlConditionObject<bool>> WhereRestriktions = new List<SqlConditionObject<bool>>();
            // When the main table is not among the used tables, its extra conditions are added
            // here, since the loop below adds them only per used table.
            if (nDuplicate == 0)
            {
                this.SpecialWhereForSync(TargetTableInfos[0], WhereRestriktions);
            }

            for (int i = 0; i < Used2TargetTable.Length; i++)
            {
                // Join i uses TargetTableInfos4Fill[i - nDuplicate], which lines up only when
                // index 0 appears at most once and first. For {0, 2}, no join is added at i = 0
                // and table 2 is joined at i = 1.
                if (i > 0 || nDuplicate == 0) //? außer Haupttabelle
                {
                    TargetTableInfos4Fill[i - nDuplicate].DataAccess.GetSQLJOIN2MainRow(DbType, SqlCommand).Append(')');
                }

                String[] CurrentDbFields = UsedDbFields[i];
                Object[] CurrentVals = UsedVals[i];
                for (int FieldIdx = 0; FieldIdx < CurrentDbFields.Length; FieldIdx++)
                {
                    String FIELD = CurrentDbFields[FieldIdx];
                    Object VAL = CurrentVals == null ? null : CurrentVals[FieldIdx];

                    SqlConditionObject<bool> Where;
                    // null becomes IS NULL, ints are written as literals, and strings and any
                    // other values become parameters.
                    if (VAL == null)
                    {
                        Where = new ISNULL<object>(new FULLYQUALIFIEDFIELD<object>(FIELD));
                    }
                    else if (VAL is string)
                    {
                        Where = new EQUAL<string>(new FULLYQUALIFIEDFIELD<string>(FIELD), new PARAMETER<string>((string)VAL));
                    }
                    else if (VAL is int)
                    {
                        Where = new EQUAL<int>(new FULLYQUALIFIEDFIELD<int>(FIELD), new LITERAL<int>((int)VAL));
                    }
                    else
                    {
                        Where = new EQUAL<object>(new FULLYQUALIFIEDFIELD<object>(FIELD), new PARAMETER<object>(VAL));
                    }

                    WhereRestriktions.Add(Where);
                }

                this.SpecialWhereForSync(TargetTableInfos[Used2TargetTable[i]], WhereRestriktions);
            }
            List<object> Params = new List<object>();
            // Params receives the parameter values of the rendered condition and goes to FillTable
            // together with the command text.
            DbAccessHelpers.RenderSqlCondition(DbType, SqlCommand.Append(" WHERE "),
                new ALL(new SqlConditionObjectArray<bool>(WhereRestriktions.ToArray())), Params);
            
            DataTable QueryTable = new DataTable();

            Db.FillTable(QueryTable, SqlCommand.ToString(), MissingSchemaAction.AddWithKey, Params.ToArray());

            // The key values are copied out before CleanDT runs on the query table.
            DataRow[] tmp = QueryTable.Select();
            object[] H = new object[tmp.Length];
            for (int j = 0; j < tmp.Length; j++)
            {
                H[j] = tmp[j][0];
            }

            DataSetHelpers.CleanDT(QueryTable);

            return H;
        }

        /// <summary>
        /// Adds extra conditions for one used target table; it adds nothing here and is called once
        /// per used table, plus once for the main table when it is not among them.
        /// </summary>
        protected virtual void SpecialWhereForSync(TargetTableInfo targetTableInfo, List<SqlConditionObject<bool>> WhereConditions)
        {
        }
    }
}
