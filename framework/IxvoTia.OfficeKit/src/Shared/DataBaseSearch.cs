using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

using System.Globalization;

using System.ComponentModel;
using System.Diagnostics;

using System.Windows.Forms;
using System.Threading;

using System.Drawing;
using System.Data;

using SimmoTech.Utils.Serialization;
using SimmoTech.Utils.Data;

using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.LifetimeServices;

using IxvoTia.OfficeKit.Memento;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using HandlingInterfaces = IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

using static IxvoTia.OfficeKit.Plugin.DbManager;

using IxvoTia.OfficeKit.Remoting.Data;

using DbConditions = IxvoTia.OfficeKit.Data.Conditions;
using Objects = IxvoTia.OfficeKit.Data.Conditions.Objects;
using Logic = IxvoTia.OfficeKit.Data.Conditions.Logic;
using Compare = IxvoTia.OfficeKit.Data.Conditions.Compare;
using Convert = IxvoTia.OfficeKit.Data.Conditions.Convert;
using Mathematics = IxvoTia.OfficeKit.Data.Conditions.Math;

using RemoteLoader = IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.Shared {
    /// <summary>
    /// Kapselt die Suchfunktion des OfficeKit-SearchWindows
    /// </summary>
    public class DataBaseSearch {
        #region Private MemberVars
        /// <summary>
        /// Table of the first search, set by every Initialize overload. DoSearch(null) and
        /// SetInitTableAsSearchResultDisplay fall back to its data set, and DoSearch never frees
        /// that data set. Cleanup frees it unless it is the one cached for the session.
        /// </summary>
        private DataTable InitTable;
        /// <summary>
        /// Source of every data set this instance loads, and the key of this instance's entry in
        /// the static InitCache.
        /// </summary>
        private ISession SearchSession;
        /// <summary>
        /// Current result; it may be the same object as InitTable's data set or the cached one,
        /// which is why DoSearch and Cleanup compare references before freeing anything.
        /// </summary>
        private FastSerializableDataSet SearchResult;

        /// <summary>
        /// Lazily built description of the filterable columns. It is created from the first
        /// non-null SearchResult and then kept, even when later searches replace the result.
        /// </summary>
        private DataTable _SearchColumnDescription;

        /// <summary>
        /// Delegate from the constructor, where non-null is enforced. It builds the column
        /// description and reports the three column names through its out parameters.
        /// </summary>
        private GetColumnDescriptionDelegate GetColumnDescription;
        #endregion

        /// <summary>
        /// Name der Sortierspalte, die in minimierten Datensätzen die Reihenfolge der Auswahl hält
        /// </summary>
        public const string SearchSortColumnName = "__SearchSort";

        #region Constructors/Initializers
        /// <summary>
        /// Erzeugt eine neuen DatenSuche-Instanz
        /// </summary>
        /// <param name="SearchSession">Serversession zum Datenzugriff</param>
        /// <param name="GetColumnDescriptionHandler">Zurufmethode zur Ermittlung der erlaubten Filterspalten</param>
        public DataBaseSearch(ISession SearchSession, GetColumnDescriptionDelegate GetColumnDescriptionHandler) {
            // Only the delegate is checked; SearchSession is stored as given, although searches
            // and the cache lookup use it later.
            if(GetColumnDescriptionHandler == null) throw new ArgumentNullException("GetColumnDescriptionHandler", "Ein Delegate zur Ermittlung der FilterColumns muss angegeben werden!");
            this.SearchSession = SearchSession;
            GetColumnDescription = GetColumnDescriptionHandler;
        }

        /// <summary>
        /// Führt die (einmalige) Initialisierung der Datenbasis ohne Vorselektion aus. Es werden alle Zeilen mit ausgegeben.
        /// </summary>
        public void InitializeGetAll() {
            // A constant-true condition matches every row, so the first result holds the whole
            // table. Unlike the parameterless Initialize, this neither reads nor fills InitCache.
            DoSearch(Objects.CONST_LITERAL.TRUE_BOOL);
            InitTable = SearchResultDisplay;
        }

        /// <summary>
        /// Führt die (einmalige) Initialisierung der Datenbasis ohne Vorselektion aus.
        /// </summary>
        public void Initialize() {
            // A session that was initialized before reuses its cached data set, so no search runs
            // at all.
            if(InitFromCache()) return;

            // With a constant-false condition no row can match. The data set obtained this way
            // becomes InitTable and is stored under the session for later instances.
            DoSearch(Objects.CONST_LITERAL.FALSE_BOOL);
            InitTable = SearchResultDisplay;
            // The cache is a static dictionary shared by all instances, so access is locked.
            // Initializing the same session again replaces the entry.
            lock(InitCache) {
                InitCache[SearchSession] = (FastSerializableDataSet)InitTable.DataSet;
            }
        }

        /// <summary>
        /// Returns true after adopting the session's cached data set as both SearchResult and
        /// InitTable, building the column description if it is missing, and raising
        /// RefreshSearchResultBinding, all while the cache lock is held. Returns false when the
        /// session has no entry.
        /// </summary>
        private bool InitFromCache() {
            lock(InitCache) {
                if(InitCache.TryGetValue(SearchSession, out FastSerializableDataSet CachedDataSet)) {
                    SearchResult = CachedDataSet;
                    InitTable = SearchResultDisplay;

                    // The description is built from the cached structure too, so a cache hit needs
                    // no server call.
                    if(_SearchColumnDescription == null)
                        TryCreateSearchColumnDescription();


                    OnRefreshSearchResultBinding(EventArgs.Empty);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Führt die (einmalige) Initialisierung der Datenbasis abhängig einer Vorselektion aus.
        /// </summary>
        /// <param name="Preselect">Die Vorselektion, die auch an die Suchdialoge weitergegeben werden soll.</param>
        /// <remarks>Wird die Vorselektion per NULL referenz übergeben, entspricht in das einem einfachen einbinden (ohne Datensatzauszug)</remarks>
        public void Initialize(DbConditions.SqlConditionObject<bool> Preselect) {
            // Passes the preselection straight to DoSearch, so a null preselection takes
            // DoSearch's fallback to InitTable's data set.
            DoSearch(Preselect);
            InitTable = SearchResultDisplay;
        }

        /// <summary>
        /// Führt die (einmalige) Initialisierung der Datenbasis für den gegeben Datensatz aus
        /// </summary>
        /// <param name="PrimaryKeyField">Das zu filternde Primärschlüsselfeld</param>
        /// <param name="PrimaryKey">Der Primärschlüssel des Datensatzes</param>
        /// <param name="Preselect">Die Vorselektion, die auch an die Suchdialoge weitergegeben werden soll.</param>
        /// <remarks>
        /// Wird die Vorselektion per NULL referenz übergeben, wird nur die notwendige Datenzeile eingebunden
        /// </remarks>
        public void Initialize(DbConditions.Objects.FULLYQUALIFIEDFIELD<int> PrimaryKeyField, int PrimaryKey, DbConditions.SqlConditionObject<bool> Preselect) {
            // A null or constant-true preselection adds nothing, so only the key test is sent;
            // otherwise the two are combined with AND. Example: PrimaryKey 42 on field Id with
            // preselection P gives AND(EQUAL(Id, 42), P).
            if(DbConditions.SqlConditionObject<bool>.IsNullOrTRUE(Preselect))
                DoSearch(new DbConditions.Compare.EQUAL<int>(PrimaryKeyField, new DbConditions.Objects.LITERAL<int>(PrimaryKey)));
            else
                DoSearch(new DbConditions.Logic.AND(new DbConditions.Compare.EQUAL<int>(PrimaryKeyField, new DbConditions.Objects.LITERAL<int>(PrimaryKey)), Preselect));
            // The one-row (or preselected) result becomes the base that DoSearch(null) returns to.
            InitTable = SearchResultDisplay;
        }

        /// <summary>
        /// Führt eine (Neu)-Suche in den Datenbankfeldern aus.
        /// </summary>
        /// <param name="SearchCondition">Die Suchbedingung für jene Daten die danach zur Anzeige gestellt werden sollen</param>
        public void DoSearch(DbConditions.SqlConditionObject<bool> SearchCondition) {
            // The previous result is remembered so it can be released once the new one is bound.
            FastSerializableDataSet oldSR = SearchResult;
            // A null condition reverts to InitTable's data set without a server call; this
            // dereferences InitTable, so an Initialize overload must have run first.
            if(SearchCondition != null)
                SearchResult = SearchSession.GetDataSet(SearchCondition, null);
            else
                SearchResult = (FastSerializableDataSet)InitTable.DataSet;

            // The description is built only once, from whichever result exists first.
            if(_SearchColumnDescription == null)
                TryCreateSearchColumnDescription();

            // The event fires before the old data set is cleaned, so handlers rebind while it
            // still holds its rows.
            OnRefreshSearchResultBinding(EventArgs.Empty);

            //Temporäre Suchergebnisse aus Memory entfernen
            if(oldSR != null && SearchResult != oldSR && InitTable.DataSet != oldSR)
                CleanDS(oldSR);
        }
        #endregion

        #region Events
        /// <summary>
        /// Ereignis des Refreshs der Suchergebnisanzeige
        /// </summary>
        public event EventHandler RefreshSearchResultBinding;
        /// <summary>
        /// Ruft den Event auf und informiert alle eingetragenen Empfänger
        /// </summary>
        /// <param name="e">Ereignisargumente</param>
        protected virtual void OnRefreshSearchResultBinding(EventArgs e) {
            // Nothing happens when no handler is attached.
            if(RefreshSearchResultBinding != null)
                RefreshSearchResultBinding(this, e);
        }
        #endregion

        #region properties
        /// <summary>
        /// Das Suchergebnis
        /// </summary>
        public DataTable SearchResultDisplay {
            get {
                // Null until the first search or cache hit; afterwards it is the first table of
                // the current data set, which every other member treats as the search result.
                if(SearchResult == null) return null;
                return SearchResult.Tables[0];
            }
        }
        /// <summary>
        /// Verwendet das erste Suchergebnis als Aktuelles Suchergebnis
        /// </summary>
        /// <returns>true, wenn eine Suche durchgeführt wurde, false sonst!</returns>
        public bool SetInitTableAsSearchResultDisplay() {
            // Switches back to the first result without a server call. No
            // RefreshSearchResultBinding is raised here, so the caller has to rebind if needed;
            // returns false while no Initialize has run.
            if(InitTable == null) return false;
            SearchResult = (FastSerializableDataSet)InitTable.DataSet;
            return true;
        }

        /// <summary>
        /// Der Suchspaltenbeschreibungsdatastruktur
        /// </summary>
        public DataTable SearchColumnDescription {
            get {
                // Built on first access once a result exists; stays null while SearchResult is
                // null.
                if(_SearchColumnDescription == null)
                    TryCreateSearchColumnDescription();
                return _SearchColumnDescription;
            }
        }
        /// <summary>
        /// Names of the description table's display, name and type columns. They are static, so
        /// each description build overwrites them for every instance, and the static Parse and
        /// CreateFilter read whichever names were set last.
        /// </summary>
        private static string _ColumnDisplay="Disp";
        private static string _ColumnName="Nam";
        private static string _ColumnType="Tp";

        /// <summary>
        /// Does nothing before a result exists. Otherwise it calls the delegate, stores the
        /// description, updates the static column names and raises
        /// RefreshSearchColumnDescriptionBinding.
        /// </summary>
        private void TryCreateSearchColumnDescription() {
            if(SearchResult == null) return;
            _SearchColumnDescription = GetColumnDescription(SearchResult, out _ColumnDisplay, out _ColumnName, out _ColumnType);
            if(RefreshSearchColumnDescriptionBinding != null)
                RefreshSearchColumnDescriptionBinding(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised each time TryCreateSearchColumnDescription builds the description, including the
        /// build done on a cache hit.
        /// </summary>
        public event EventHandler RefreshSearchColumnDescriptionBinding;

        #endregion

        #region public Methods
        /// <summary>
        /// Maps the display table's column aliases to database fields through DbManager; the result
        /// has the type CreateFilter takes as AliasToField.
        /// </summary>
        public Dictionary<string, string> GetAliasResolve() {
            return DbManager.GetAliasToDbFieldDictionary(SearchSession, SearchResultDisplay);
        }

        /// <summary>
        /// Erzeugt eine Suchbedingung anhand der gegebenen Filterkriterien
        /// </summary>
        /// <param name="EqualityList">Liste der Spalten mit dem Filterkriterium</param>
        /// <param name="MatchAll">Filter mit logischem UND verknüpft(true) oder mit logischem ODER verknüpft (false)</param>
        /// <param name="Mode">Modus des Vergleichs</param>
        /// <param name="useParameters">Vergleichswerte werden als Parameter angefügt, oder fest verdrahtet</param>
        /// <param name="AliasToField">Erlaubt die Abbildung eines Spaltenalias aus der SearchColumnDescription auf eine DatenbankSpalte (AS ConditionAlias)</param>
        /// <returns>Die erzeugte SQl-Bedingung</returns>
        /// <remarks>Das Konzept basiert auf "eine Spalte - ein Kriterium" - DataRow nicht "DataColumn"</remarks>
        public static SqlConditionObject<bool> CreateFilter(KeyValuePair<DataRow, object>[] EqualityList, bool MatchAll, FilterFilters Mode, bool useParameters, Dictionary<string, string> AliasToField) {
            // Open generic types that are closed per column below: a qualified field for
            // "table.column" names, a plain field otherwise, and a parameter or literal for the
            // compared value depending on useParameters.
            Type FieldT= typeof(Objects.FULLYQUALIFIEDFIELD<>);
            Type DbFieldT = typeof(Objects.DBFIELD<>);
            Type ConstT = useParameters ? typeof(Objects.PARAMETER<>) : typeof(Objects.LITERAL<>);

            Type CompareT;
            // StringOnly compares the same way as LIKE; EQUAL, NoString and any other value fall
            // through to the generic EQUAL.
            switch(Mode) {
                case FilterFilters.LIKE:
                case FilterFilters.StringOnly:
                    CompareT = typeof(Compare.LIKE);
                    break;
                case FilterFilters.NOT_LIKE:
                    CompareT = typeof(Compare.NOTLIKE);
                    break;
                case FilterFilters.EQUAL:
                default:
                    CompareT = typeof(Compare.EQUAL<>);
                    break;
            }

            // One filter per row at most; rows whose value is null are skipped and add nothing.
            List<SqlConditionObject<bool>> filters = new List<SqlConditionObject<bool>>(EqualityList.Length);
            foreach(KeyValuePair<DataRow, object> eq in EqualityList) {
                if(eq.Value == null) continue;
                // A nested array becomes a sub-filter with the opposite combination. With MatchAll
                // true, the top level is ALL, each nested group is ANY, and the next level down is
                // ALL again.
                if(eq.Value is KeyValuePair<DataRow, object>[]) {
                    filters.Add(CreateFilter((KeyValuePair<DataRow, object>[])eq.Value, !MatchAll, Mode, useParameters, AliasToField));
                    continue;
                }

                // The description row's type cell decides how the value is compared; the cell is
                // found through the static column name the delegate set.
                Type FilterType = (Type)eq.Key[_ColumnType];
                // StringOnly takes only the text columns, NoString only the others.
                if((Mode == FilterFilters.StringOnly && FilterType != typeof(string)) || (Mode == FilterFilters.NoString && FilterType == typeof(string)))
                    continue;
                // Only a value of exactly the column's type builds a direct comparison. Any other
                // value type goes to the parser branch below, so for example an int value on a
                // long column is not compared here.
                if(FilterType == eq.Value.GetType()) {
                    Type ConstantTypedType = ConstT.MakeGenericType(FilterType);
                    // LIKE and NOTLIKE are not generic and are used as they are; EQUAL<> is closed
                    // over the column type.
                    Type FilterTypedType = CompareT.IsGenericTypeDefinition ? CompareT.MakeGenericType(FilterType) : CompareT;

                    string ColumnAlias = (string)eq.Key[_ColumnName];
                    string ColumnName;
                    // Without a mapping the alias is wrapped in brackets and used as a single
                    // field; for example, alias Name becomes "[Name]".
                    if(AliasToField == null || !AliasToField.TryGetValue(ColumnAlias, out ColumnName))
                        ColumnName = string.Format("[{0}]", ColumnAlias);

                    // A mapped name such as "t.Col" splits into table t and column Col for the
                    // qualified field; when there are more dots, only the first two parts are
                    // used.
                    string[] Column = ColumnName.Split(new char[]{ '.'});
                    SqlConditionObject DbObj;
                    if(Column.Length > 1)
                        DbObj = (SqlConditionObject)Activator.CreateInstance(FieldT.MakeGenericType(new Type[] { FilterType }), Column[0], Column[1]);
                    else
                        DbObj = (SqlConditionObject) Activator.CreateInstance(DbFieldT.MakeGenericType(new Type[]{FilterType}), ColumnName);
                    // The value becomes a parameter or literal of the column type. Example: value
                    // "Abc" on a text column in LIKE mode without parameters gives
                    // LIKE(DBFIELD<string>("[Name]"), LITERAL<string>("Abc")).
                    SqlConditionObject Constant = (SqlConditionObject)Activator.CreateInstance(ConstantTypedType, eq.Value);
                    SqlConditionObject<bool> compObj = (SqlConditionObject<bool>)Activator.CreateInstance(FilterTypedType, DbObj, Constant);
                    if(eq.Value is String) {
                        // A lone wildcard, "*" or "%" after trimming, is widened: LIKE and
                        // StringOnly OR the comparison with an ISNULL test on the same field, and
                        // NOT_LIKE ANDs it with NOTNULL. EQUAL and NoString keep the plain
                        // comparison.
                        if(((string)eq.Value).Trim().Equals("*") || ((string)eq.Value).Trim().Equals("%")) {
                            Type NonBasicOperator=null;
                            Type NonBasicOperand=null;
                            switch(Mode) {
                                case FilterFilters.LIKE:
                                case FilterFilters.StringOnly:
                                    NonBasicOperator = typeof(Logic.OR);
                                    NonBasicOperand = typeof(Compare.ISNULL<>).MakeGenericType(FilterType);
                                    break;
                                case FilterFilters.NOT_LIKE:
                                    NonBasicOperator = typeof(Logic.AND);
                                    NonBasicOperand = typeof(Compare.NOTNULL<>).MakeGenericType(FilterType);
                                    break;
                                case FilterFilters.EQUAL:
                                    // no additionl filter needed
                                    break;
                            }
                            // The wrapper receives the comparison and a null test built on the
                            // same field object DbObj.
                            if(NonBasicOperand != null) 
                                compObj = (SqlConditionObject<bool>)Activator.CreateInstance(NonBasicOperator, compObj, Activator.CreateInstance(NonBasicOperand, DbObj));
                        }
                    }
                    filters.Add(compObj);
                } else {
                    // The value's type differs from the column's, so the column name is parsed to
                    // learn its grid column type. Only percent columns build a filter here; every
                    // other type is skipped.
                    DataColumnParser.DataColumnParseResult DCP = new DataColumnParser.DataColumnParseResult((string)eq.Key[_ColumnName]);

                    Type ConstantTypedTypeF; Type FilterTypedTypeF;
                    switch(DCP.GridColumnType) {
                        case DataColumnParser.ColumnTypes.Standard:
                        case DataColumnParser.ColumnTypes.Date:
                        case DataColumnParser.ColumnTypes.Rtf:
                        case DataColumnParser.ColumnTypes.Integer:
                        case DataColumnParser.ColumnTypes.Float:
                        case DataColumnParser.ColumnTypes.Currency: continue;
                        case DataColumnParser.ColumnTypes.Percent:
                            // Percent text is matched against the field times 100 converted to
                            // text. "[%]" is removed, a trailing '*' and then a leading '*' are
                            // noted and stripped, and the rest is parsed as a double. Example:
                            // "*12*" sets ContainsIn and ContainsStart with val 12.
                            double val = 0.0;
                            // Only string input yields a percent filter; any other value leaves
                            // this case without adding one.
                            if(eq.Value is string) {
                                string ValueClean = ((string)eq.Value).Replace("[%]", String.Empty).Trim();
                                bool ContainsIn = ValueClean.Length > 0 ? ValueClean[ValueClean.Length - 1].Equals('*') : false;
                                if(ContainsIn)
                                    ValueClean = ValueClean.Substring(0, ValueClean.Length - 1);

                                bool ContainsStart = ValueClean.Length > 0 ? ValueClean[0].Equals('*') : false;
                                if(ContainsStart)
                                    ValueClean = ValueClean.Substring(1);

                                // The success flag is ignored: text that does not parse leaves val
                                // at 0.0, and the filter compares against 0.
                                Double.TryParse(ValueClean, out val);

                                ConstantTypedTypeF = ConstT.MakeGenericType(typeof(double));
                                // Closed over string because both sides are text once they are
                                // converted.
                                FilterTypedTypeF = CompareT.IsGenericTypeDefinition ? CompareT.MakeGenericType(typeof(string)) : CompareT;

                                string ColumnAlias = (string)eq.Key[_ColumnName];
                                string ColumnName;
                                if(AliasToField == null || !AliasToField.TryGetValue(ColumnAlias, out ColumnName))
                                    ColumnName = string.Format("[{0}]", ColumnAlias);

                                string[] Column = ColumnName.Split(new char[] { '.' });
                                SqlConditionObject<double> DbObj;
                                if(Column.Length > 1)
                                    DbObj = (SqlConditionObject<double>)Activator.CreateInstance(FieldT.MakeGenericType(new Type[] { FilterType }), Column[0], Column[1]);
                                else
                                    DbObj = (SqlConditionObject<double>)Activator.CreateInstance(DbFieldT.MakeGenericType(new Type[] { FilterType }), ColumnName);

                                // The field is multiplied by 100 before it is converted to text,
                                // so the comparison runs on the scaled value.
                                SqlConditionObject<double> Hundered = (SqlConditionObject<double>)Activator.CreateInstance(ConstantTypedTypeF, 100);
                                SqlConditionObject<string> DbObjAsText = new Convert.TOSTRING<double>(new Mathematics.MUL<double>(DbObj, Hundered));

                                SqlConditionObject<double> Constant = (SqlConditionObject<double>)Activator.CreateInstance(ConstantTypedTypeF, val);

                                SqlConditionObject<string> ValueObj;

                                // Wildcards are put back around the converted number where the
                                // input had them. Example: "*12*" compares TOSTRING(field*100)
                                // with "*" + TOSTRING(12) + "*"; input with no stars compares the
                                // bare number text.
                                if(ContainsStart) {
                                    var Star = new Objects.LITERAL<string>("*");
                                    if(ContainsIn)
                                        ValueObj = new Mathematics.ADD<string>(Star, new Mathematics.ADD<string>(new Convert.TOSTRING<double>(Constant), Star));
                                    else
                                        ValueObj = new Mathematics.ADD<string>(Star, new Convert.TOSTRING<double>(Constant));
                                } else if(ContainsIn)
                                    ValueObj = new Mathematics.ADD<string>(new Convert.TOSTRING<double>(Constant), new Objects.LITERAL<string>("*"));
                                else
                                    ValueObj = new Convert.TOSTRING<double>(Constant);

                                SqlConditionObject<bool> compObj = (SqlConditionObject<bool>)Activator.CreateInstance(FilterTypedTypeF, DbObjAsText, ValueObj);
                                filters.Add(compObj);
                            }
                            break;
                        case DataColumnParser.ColumnTypes.Combination:
                        case DataColumnParser.ColumnTypes.Image:
                        default: continue;
                    }
                }
            }

            // Filters are combined with ALL when MatchAll is set and with ANY otherwise. Input
            // that produced no filter still returns an ALL or ANY over an empty array.
            SqlConditionObjectArray<bool> filterarray = new SqlConditionObjectArray<bool>(filters.ToArray());
            if(MatchAll)
                return new DbConditions.Logic.ALL(filterarray);
            else
                return new DbConditions.Logic.ANY(filterarray);
        }

        /// <summary>
        /// Modes for CreateFilter and Parse. Parse tests Mode &gt; 0 to require text columns, so
        /// EQUAL has to stay the first value (0).
        /// </summary>
        public enum FilterFilters {
            EQUAL,
            LIKE,
            NOT_LIKE,
            /// <summary>
            /// Nur Textspalten vergleichen (LIKE)
            /// </summary>
            StringOnly,
            /// <summary>
            /// Nur Spalten, die keine Texte sind (Gleichheit)
            /// </summary>
            NoString
        }

        /// <summary>
        /// Parst die sepzifizierten Filterbedingungen
        /// </summary>
        /// <param name="Columns">Die anzuwendenden Filter</param>
        /// <param name="SearchInput">Die Vergleichsweerte getrennt durch die Trennzeichen in 'Seperators'</param>
        /// <param name="Seperators">Trennzeichen für Spaltenwechsel</param>
        /// <param name="Mode">Modus des Vergleichs</param>
        /// <returns>Eine Liste von Datenzeile (Filterung) und dem (parsien) Vergleichswert</returns>
        /// <remarks>
        /// Der SearchInput wird anhand der Trennzeichen 'Seperators' mit den angegebenen Spalten 'Columns' abgeglichen. 
        /// Wird ein Literal gefunden, dass nicht als datentyp der aktuellen Spalte aufgelöst werden kann, wird die folgende Spalte als Filter versucht.
        /// </remarks>
        public static KeyValuePair<DataRow, object>[] Parse(DataRow[] Columns, string SearchInput, string[] Seperators, FilterFilters Mode) {
            // Walks the input segments with i and the column cursor j. Each non-empty segment is
            // converted to the first column, from j on, whose type accepts it, and j moves past
            // that column. Example: columns [Zip:int, Name:string] with input "Xy": the int
            // conversion fails, so the pair becomes (Name, "Xy").
            List<KeyValuePair<DataRow, object>> parsed = new List<KeyValuePair<DataRow,object>>();
            // StringSplitOptions.None keeps empty segments, which the loop uses to skip a column.
            string[] input = SearchInput.Split(Seperators, StringSplitOptions.None);
            for(int i = 0, j = 0; i<input.Length && j<Columns.Length;i++) {
                // An empty segment, such as the middle of "a,,b", advances j by one column without
                // producing a pair.
                if(input[i] == string.Empty) j++;
                else {
                    for(int k = j;k<Columns.Length;k++) {
                        // Reads the type through the static column-type name, so the rows in
                        // Columns must come from a description built by the delegate.
                        Type ColumnType = (Type)Columns[k][_ColumnType];
                        // StringOnly passes over columns that hold no text.
                        if(Mode == FilterFilters.StringOnly && ColumnType != typeof(string))
                            continue;
                        // Every mode after EQUAL throws InvalidCastException when it reaches a
                        // non-text column; StringOnly never gets here for such columns because the
                        // check above skips them.
                        if(Mode > 0 && ColumnType !=typeof(string))
                            throw new InvalidCastException("Mustersuchen (LIKE) funktionieren nur mit Text Datentypen!");

                        try {
                            // Convert.ChangeType uses the current culture for numbers and dates.
                            // Example: with columns [Zip:int, Name:string], input "12,Xy" gives
                            // (Zip, 12) and then (Name, "Xy").
                            object val = System.Convert.ChangeType(input[i], ColumnType);
                            parsed.Add(new KeyValuePair<DataRow, object>(Columns[k], val));
                            j = k + 1;
                        } catch { continue; }
                        break;
                    }
                }
            }
            // Segments beyond the last column, or ones that no remaining column accepts, produce
            // no pair.
            return parsed.ToArray();
        }
        #endregion


        #region Cache
        /// <summary>
        /// Holds each session's first-search data set, shared by all instances. The shown code
        /// never removes entries, and Cleanup skips the cached set, so it stays in memory.
        /// </summary>
        private static Dictionary<ISession, FastSerializableDataSet> InitCache = new Dictionary<ISession, FastSerializableDataSet>();
        #endregion

        #region Shared Methods
        /// <summary>
        /// Ermittelt anhand der gegebenen Datenzeile mindestens die Spalten und Zeilen des Haupt-Tables
        /// </summary>
        /// <param name="SelectedSearchResult">Die Spalte (Row) um anhand welcher die Spalten und Zeilen ermittelt werden</param>
        /// <returns>Ein DataSet mit mindestens der ausgewählten Zeile und allen Spalten der übergeordneten Tabelle</returns>
        /// <remarks>es werden bei den übergeordneten Tabellen die Zeilen des vorhandenen Schlüsselfeld aus DataRowCells zurückgegeben.</remarks>
        public FastSerializableDataSet GetMinimizedDataSetForRow(DataRow SelectedSearchResult) {
            // Accepts only rows of the current display table; the data set passed on is the
            // current SearchResult.
            if(SelectedSearchResult.Table != SearchResultDisplay)
                throw new ArgumentException("Die übergebene DatenZeile muss aus den Suchergebnissen stammen!");
            else
                return GetMinimizedDataSetForRow(SelectedSearchResult, SearchResult);
        }


        /// <summary>
        /// Ermittelt anhand der gegebenen Datenzeile mindestens die Spalten und Zeilen des Haupt-Tables
        /// </summary>
        /// <param name="SelectedSearchResults">Die Spalten (Rows) um anhand welcher die Spalten und Zeilen ermittelt werden</param>
        /// <returns>Ein DataSet mit mindestens der ausgewählten Zeile und allen Spalten der übergeordneten Tabelle</returns>
        /// <remarks>es werden bei den übergeordneten Tabellen die Zeilen des vorhandenen Schlüsselfeld aus DataRowCells zurückgegeben.</remarks>
        public FastSerializableDataSet GetMinimizedDataSetForRow(DataRow[] SelectedSearchResults) {
            // The array must hold at least one row, because only element 0 is checked here; the
            // static overload then checks that every row belongs to the data set.
            if(SelectedSearchResults[0].Table != SearchResultDisplay)
                throw new ArgumentException("Die übergebene DatenZeile muss aus den Suchergebnissen stammen!");
            else
                return GetMinimizedDataSetForRows(SelectedSearchResults, SearchResult, true);
        }


        /// <summary>
        /// Ermittelt anhand der gegebenen Datenzeile mindestens die Spalten und Zeilen des Haupt-Tables
        /// </summary>
        /// <param name="SelectedSearchResult">Die Spalte (Row) um anhand welcher die Spalten und Zeilen ermittelt werden</param>
        /// <param name="SearchResultSet">Die Tabelle in welchem die Zeile enthalten ist</param>
        /// <returns>Ein DataSet mit mindestens der ausgewählten Zeile und allen Spalten der übergeordneten Tabelle</returns>
        /// <remarks>es werden bei den übergeordneten Tabellen die 
        /// Zeilen des vorhandenen Schlüsselfeld aus DataRowCells zurückgegeben.
        /// Die übergebene Tabelle wird als readonly behandelt!</remarks>
        public static FastSerializableDataSet GetMinimizedDataSetForRow(DataRow SelectedSearchResult, FastSerializableDataSet SearchResultSet) {
            // Wraps the single row in an array and always includes detail rows.
            return GetMinimizedDataSetForRows(new DataRow[] { SelectedSearchResult }, SearchResultSet, true);
        }

        /// <summary>
        /// Builds a clone of SourceDataSet's structure that holds only the selected rows, every
        /// parent row they reference (transitively) and, with IncludeDetails, the detail rows of
        /// selected and parent rows. Rows are gathered per table in RequiredRows and imported at
        /// the end.
        /// </summary>
        public static FastSerializableDataSet GetMinimizedDataSetForRows(DataRow[] SelectedRows, FastSerializableDataSet SourceDataSet, bool IncludeDetails) {
            // Every row must belong to SourceDataSet, otherwise ArgumentException is thrown.
            foreach(DataRow SelectedRow in SelectedRows)
                if(SelectedRow.Table.DataSet != SourceDataSet)
                    throw new ArgumentException("Die übergebenen DatenZeilen müssen aus dem Suchergebnis-DataSet stammen!");

            // The clone provides the tables into which the collected rows are imported at the end.
            FastSerializableDataSet Minimized = SourceDataSet.Clone();
            // RequiredRows is the final set of rows per table; JustAddedRows holds the rows found
            // in the current round whose relations still have to be followed.
            RequiredRowCollection RequiredRows = new RequiredRowCollection();
            RequiredRowCollection JustAddedRows = new RequiredRowCollection();

            DataTable SelectedSearchResultTable = null;


            // With no selected rows nothing is collected, the loop never runs and the clone keeps
            // no rows.
            if(SelectedRows.Length > 0) {
                // The selected rows are the first work item. With IncludeDetails, their detail
                // rows go straight into JustAddedRows as well, because that collection is passed
                // as the RequiredRows argument.
                RequiredRowCollection.RowsForTable SelectedRowsToInclude = new RequiredRowCollection.RowsForTable();
                foreach(DataRow SelectedRow in SelectedRows)
                    SelectedRowsToInclude.Add(SelectedRow, SelectedRow);

                // The first row's table stands for the whole selection; it later decides where
                // sort values are written.
                SelectedSearchResultTable = SelectedRows[0].Table;
                JustAddedRows.Add(SelectedSearchResultTable, SelectedRowsToInclude);
                
                if(IncludeDetails)
                    GetWantedDetailRowsForSelected(SelectedRows, SelectedSearchResultTable, JustAddedRows);
            }

            // The loop repeats while a round finds new detail rows; without IncludeDetails it runs
            // at most once.
            bool newlyAdded = JustAddedRows.Count > 0;

            while(newlyAdded) {
                List<DataRow> ToAdd = new List<DataRow>();
                // For each table with pending work, rows not yet in RequiredRows are added there,
                // and the parent rows each of them references are collected and recorded by
                // GetNeededRowsForSelected.
                foreach(KeyValuePair<DataTable, RequiredRowCollection.RowsForTable> jrs in JustAddedRows) {
                    RequiredRowCollection.RowsForTable rs;
                    if(!RequiredRows.TryGetValue(jrs.Key, out rs)) {
                        rs = new RequiredRowCollection.RowsForTable();
                        RequiredRows.Add(jrs.Key, rs);
                    }

                    // AddRange returns only the rows that were new; its result is copied into a
                    // list before it is iterated.
                    foreach(DataRow ToInclude in new List<DataRow>(rs.AddRange(jrs.Value.Keys))) {
                        ToAdd.AddRange(GetNeededRowsForSelected(ToInclude, RequiredRows));
                    }
                    // Empties this table's pending rows while the dictionary is being enumerated;
                    // only the value changes, not the dictionary itself.
                    JustAddedRows[jrs.Key].Clear();
                }

                // Only detail rows found below for this round's new parents can start another
                // round.
                newlyAdded = false;

                if(IncludeDetails) {
                    // Parent rows found this round are grouped by table, so each table's detail
                    // lookup runs once with a single IN list.
                    Dictionary<DataTable, List<DataRow>> ContainingTables = new Dictionary<DataTable, List<DataRow>>();
                    foreach(DataRow detail in ToAdd) {
                        List<DataRow> tblRows;
                        if(!ContainingTables.TryGetValue(detail.Table, out tblRows)) {
                            tblRows = new List<DataRow>();
                            ContainingTables.Add(detail.Table, tblRows);
                        }
                        tblRows.Add(detail);
                    }
                    
                    
                    foreach(KeyValuePair<DataTable,List<DataRow>> tblDetails in ContainingTables) {
                        // Detail rows that were not yet required are returned per table and queued
                        // as the next round's work.
                        foreach(KeyValuePair<DataTable, DataRow[]> TablesToTest in GetWantedDetailRowsForSelected(tblDetails.Value.ToArray(), tblDetails.Key, RequiredRows)) {
                            RequiredRowCollection.RowsForTable jr;
                            if(!JustAddedRows.TryGetValue(TablesToTest.Key, out jr)) {
                                jr = new RequiredRowCollection.RowsForTable();
                                JustAddedRows.Add(TablesToTest.Key, jr);
                            }
                            jr.AddRange(TablesToTest.Value);
                            // Any table that returned at least one new row keeps the loop going.
                            newlyAdded |= TablesToTest.Value.Length > 0;
                        }
                    }
                }
            }

            // Constraints stay off while tables are imported one by one, because a child row may
            // arrive before its parent and a DataSet with constraints on rejects that; the
            // source's setting is restored before returning.
            Minimized.EnforceConstraints = false;
            foreach(KeyValuePair<DataTable, RequiredRowCollection.RowsForTable> tablerows in RequiredRows) {

                // Tables are matched by name and namespace, because the clone holds different
                // DataTable objects from the source.
                DataTable add = Minimized.Tables[tablerows.Key.TableName, tablerows.Key.Namespace];
                // Each imported table gets an int column "__SearchSort" unless it already has one.
                DataColumn sortCol = add.Columns[SearchSortColumnName];

                if(sortCol == null)
                    sortCol = add.Columns.Add(SearchSortColumnName, typeof(int));
                add.BeginLoadData();
                // Sort order is written only when the selected table holds exactly the selected
                // rows. When detail rows of the same table were pulled in too, the counts differ
                // and all rows are imported without order.
                if(tablerows.Key == SelectedSearchResultTable && SelectedRows.Length == tablerows.Value.Count) {
                    // Rows.Find below needs a primary key on the clone's table.
                    DbManager.EnsurePrimaryKey(add, false);
                    for(int i = 0; i < SelectedRows.Length; i++) {
                        var selected = SelectedRows[i];
                        add.ImportRow(selected);
                        DataColumn[] pks = DbManager.EnsurePrimaryKey(selected.Table, false);
                        if(pks != null && pks.Length == 1) {
                            // Each imported row is looked up again by its single-column key and
                            // gets its position in the selection; for example, the third selected
                            // row gets __SearchSort 2. Composite or missing keys are only traced.
                            object pkv = selected[pks[0]];
                            DataRow imported = add.Rows.Find(pkv);
                            if(imported != null) {
                                imported[sortCol] = i;
                            } else {
                                System.Diagnostics.Trace.TraceError("##ERROR##: GetMinimizedData(): Imported Row not found: " + add.TableName);
                            }
                        } else {
                            System.Diagnostics.Trace.TraceError("##ERROR##: GetMinimizedData(): Table without PrimaryKey Definition: " + add.TableName);
                        }
                    }
                } else {
                    // Other tables are imported in the dictionary's order, without sort values.
                    foreach(DataRow r in tablerows.Value.Keys)
                        add.ImportRow(r);
                }
                add.EndLoadData();
            }

            // Without details, empty child tables are dropped unless one of their child relations
            // leads back to the main table, which is the first table of the clone.
            if(!IncludeDetails) {
                DataTable MainTable = Minimized.Tables[0];

                Stack<DataTable> ToDelete = new Stack<DataTable>();
                for(int i = 0;i<Minimized.Tables.Count;i++) {
                    DataTable t = Minimized.Tables[i];
                    // Candidates are tables other than the main one that have a parent relation
                    // and received no rows.
                    if(MainTable != t && t.ParentRelations.Count > 0 && t.Rows.Count == 0) {
                        if(t.ChildRelations.Count == 0 || !ChildrenContainTable(t.ChildRelations, MainTable))
                            ToDelete.Push(t);
                    }
                }

                // Relations are copied onto a stack before removal, because changing a collection
                // while enumerating it throws; a table can only be removed once no relation refers
                // to it.
                while(ToDelete.Count > 0) {
                    DataTable d = ToDelete.Pop();
                    Stack<DataRelation> DTL = new Stack<DataRelation>();
                    foreach(DataRelation r in d.ParentRelations) {
                        DTL.Push(r);
                    }
                    while(DTL.Count > 0) {
                        Minimized.Relations.Remove(DTL.Pop());
                    }

                    foreach(DataRelation r in d.ChildRelations)
                        DTL.Push(r);
                    while(DTL.Count > 0) {
                        Minimized.Relations.Remove(DTL.Pop());
                    }

                    Minimized.Tables.Remove(d);
                }
            }
            // Setting the flag back to true makes the DataSet check the imported rows; a violation
            // then raises ConstraintException.
            Minimized.EnforceConstraints = SourceDataSet.EnforceConstraints;
            return Minimized;
        }

        /// <summary>
        /// True when the main table can be reached through child relations. Visited relations are
        /// tracked so that a cycle stops the walk.
        /// </summary>
        private static bool ChildrenContainTable(DataRelationCollection ChildRelations, DataTable MainTable) {
            return ChildrenContainTable(ChildRelations, MainTable, new List<DataRelation>());
        }

        private static bool ChildrenContainTable(DataRelationCollection ChildRelations, DataTable MainTable, List<DataRelation> AlreadyChecked) {
            foreach(DataRelation r in ChildRelations) {
                // Meeting a relation that was already checked ends the scan of this level with
                // false, instead of walking the cycle again.
                if(AlreadyChecked.Contains(r)) return false;
                if(r.ChildTable == MainTable) return true;
                AlreadyChecked.Add(r);
                if(ChildrenContainTable(r.ChildTable.ChildRelations, MainTable, AlreadyChecked))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each child relation named "&lt;Master&gt;_…", selects the child rows whose first
        /// child column holds one of the selected rows' first parent-column values, records the new
        /// ones in RequiredRows, and recurses into those rows' own children. Returns only the newly
        /// added rows, per table.
        /// </summary>
        private static Dictionary<DataTable, DataRow[]> GetWantedDetailRowsForSelected(DataRow[] SelectedRows, DataTable ContainingTable, RequiredRowCollection RequiredRows) {
            StringBuilder CondBuilder = new StringBuilder();
            Dictionary<DataTable, DataRow[]> NewDetails = new Dictionary<DataTable, DataRow[]>();
            List<DataTable> JustSelectedMain = new List<DataTable>();
            DataTable Master = ContainingTable;
            foreach(DataRelation sChild in Master.ChildRelations) {
                DataTable ChildTable = sChild.ChildTable;
                // Only relations whose name starts with the master table's name followed by "_"
                // count here; other child relations are not followed.
                if(sChild.RelationName.StartsWith(Master.TableName + "_")) {
                    RequiredRowCollection.RowsForTable rs;
                    if(!RequiredRows.TryGetValue(ChildTable, out rs)) {
                        rs = new RequiredRowCollection.RowsForTable();
                        RequiredRows.Add(ChildTable, rs);
                    }

                    DataColumn PK = sChild.ParentColumns[0];
                    string FieldName = sChild.ChildColumns[0].ColumnName;
                    CondBuilder.Length = 0;
                    // Builds a DataTable.Select expression, appending each value in its ToString
                    // form. Example: key values 3, DBNull and 7 give "([OrderId] IN(3, 7))", with
                    // the DBNull skipped.
                    CondBuilder.AppendFormat("([{0}] IN(", FieldName);
                    int validids = 0;
                    for(int r = 0; r < SelectedRows.Length; r++) {
                        object val = SelectedRows[r][PK];
                        if(val != null && !(val is System.DBNull)) {
                            if(validids > 0) CondBuilder.Append(", ");
                            CondBuilder.Append(val);
                            validids++;
                        }
                    }
                    CondBuilder.Append("))");

                    // When no key value is usable, no Select runs and the table gets an empty
                    // entry.
                    DataRow[] Possible = validids > 0 ? ChildTable.Select(CondBuilder.ToString()) : new DataRow[0];

                    // Only rows not yet required are returned and recursed into, so each row is
                    // walked at most once and cyclic relations end.
                    NewDetails.Add(ChildTable, rs.AddRange(Possible).ToArray());
                }
            }
            // Rows found deeper are merged into the result only for tables that are also direct
            // children here. Rows of other tables stay recorded in RequiredRows by the recursive
            // call but are not returned.
            Dictionary<DataTable, List<DataRow[]>> ChildDetails = new Dictionary<DataTable, List<DataRow[]>>();
            foreach(KeyValuePair<DataTable, DataRow[]> add in NewDetails) {
                if(add.Value.Length == 0) continue;
                foreach(KeyValuePair<DataTable, DataRow[]> ChildAdds in GetWantedDetailRowsForSelected(add.Value, add.Key, RequiredRows)) {
                    List<DataRow[]> ccat;
                    if(!ChildDetails.TryGetValue(ChildAdds.Key, out ccat)) {
                        ccat = new List<DataRow[]>();
                        ChildDetails.Add(ChildAdds.Key, ccat);
                    }
                    ccat.Add(ChildAdds.Value);
                }
            }
            foreach(KeyValuePair < DataTable, List<DataRow[]>> ccat in ChildDetails) {
                DataRow[] cAll;
                if(NewDetails.TryGetValue(ccat.Key, out cAll)) {
                    List<DataRow> JustRows = new List<DataRow>(cAll);
                    foreach(DataRow[] AddList in ccat.Value)
                        JustRows.AddRange(AddList);
                    NewDetails[ccat.Key]=JustRows.ToArray();
                }

            }
            return NewDetails;
        }

        /// <summary>
        /// Follows each parent relation whose first parent column is the parent table's first key
        /// column, selects the referenced parent rows, records the new ones, and recurses so that
        /// grandparents are collected too. Returns every row newly added along the way.
        /// </summary>
        private static List<DataRow> GetNeededRowsForSelected(DataRow SelectedSearchResult, RequiredRowCollection RequiredRows) {
            StringBuilder CondBuilder = new StringBuilder();
            List<DataRow> New = new List<DataRow>();
            List<DataTable> JustSelected = new List<DataTable>();

            foreach(DataRelation LookForSuperior in SelectedSearchResult.Table.ParentRelations) {
                // The first column returned by DbManager.EnsurePrimaryKey for the parent table is
                // compared with the relation's first parent column; relations that point at
                // non-key columns are ignored.
                if(LookForSuperior.ParentColumns[0] == DbManager.EnsurePrimaryKey(LookForSuperior.ParentTable, false)[0]) {
                    DataTable ParentTable = LookForSuperior.ParentTable;
                    RequiredRowCollection.RowsForTable rs;
                    if(!RequiredRows.TryGetValue(ParentTable, out rs)) {
                        rs = new RequiredRowCollection.RowsForTable();
                        RequiredRows.Add(ParentTable, rs);
                    }

                    CondBuilder.Length = 0;
                    object v = SelectedSearchResult[LookForSuperior.ChildColumns[0]];
                    // Only int references are followed; a DBNull or a value of any other type
                    // skips this relation.
                    if(v.GetType() != typeof(int)) continue;
                    // Example: child column CustomerId holding 5 with parent column Id gives
                    // "([Id]=5)"; each further column pair appends " AND ([Col]=value)".
                    CondBuilder.AppendFormat("([{0}]={1})", LookForSuperior.ParentColumns[0].ColumnName, v);
                    for(int i = 1; i < LookForSuperior.ChildColumns.Length; i++) {
                        v = SelectedSearchResult[LookForSuperior.ChildColumns[i]];
                        CondBuilder.AppendFormat(" AND ([{0}]={1})", LookForSuperior.ParentColumns[i].ColumnName, v);
                    }
                    DataRow[] Needed = ParentTable.Select(CondBuilder.ToString());
                    New.AddRange(rs.AddRange(Needed));
                }
            }
            // Parents of the new rows are gathered after the loop and appended, so the list holds
            // the direct parents first and the higher levels after them.
            List<DataRow> NewN = new List<DataRow>();
            foreach(DataRow n in New) {
                NewN.AddRange(GetNeededRowsForSelected(n, RequiredRows));
            }
            New.AddRange(NewN);
            return New;
        }


        /// <summary>
        /// Rows per table; RowsForTable is a set of DataRows, stored as keys that map to
        /// themselves.
        /// </summary>
        private sealed class RequiredRowCollection : Dictionary<DataTable, RequiredRowCollection.RowsForTable> {
            public sealed class RowsForTable : Dictionary<DataRow, DataRow> {
                /// <summary>
                /// Adds the rows not present yet, skipping nulls and duplicates (also within the
                /// input), and returns just the added ones in input order.
                /// </summary>
                public Queue<DataRow> AddRange(IEnumerable<DataRow> Rows) {
                    Queue<DataRow> fresh = new Queue<DataRow>();
                    foreach(DataRow r in Rows) {
                        if(r == null) continue;
                        if(Contains(r)) continue;
                        Add(r, r);
                        fresh.Enqueue(r);
                    }
                    return fresh;
                }
                public bool Contains(DataRow Row) { return ContainsKey(Row); }
            }
        }
        #endregion

        #region Closing
        /// <summary>
        /// Gibt Speicherintensiven Ressourcen frei
        /// </summary>
        /// <remarks>Dte Initialisierungssuche bleibt als cache im memory</remarks>
        public void Cleanup() {
            // The cached data set is looked up under the lock; freeing skips it so that later
            // instances for the same session can reuse it.
            FastSerializableDataSet cache = null;
            lock(InitCache) {
                InitCache.TryGetValue(SearchSession, out cache);
            }
            // The current result is freed unless it is the cached data set.
            if(SearchResult != null && SearchResult != cache) {
                CleanDS(SearchResult);
                SearchResult = null;
            }

            // InitTable's data set follows the same rule, so the cached set survives in InitCache
            // for the next Initialize of that session.
            if(InitTable != null && InitTable.DataSet != cache) {
                CleanDS(InitTable.DataSet);
                InitTable = null;
            }
        }

        /// <summary>
        /// Gibt Speicherintensive Ressourcen eines DataSets frei
        /// </summary>
        public static void CleanDS(DataSet ds) {
            // Null is ignored; the actual release is done by DataSetHelpers.CleanDS.
            if(ds==null)
                return;

            DataSetHelpers.CleanDS(ds);
        }
        #endregion 

        #region Search


        /// <summary>
        /// Aktiviert das globale Such-Fenster und führt die aktuell gültige Suchanfrage durch
        /// </summary>
        /// <param name="SearchSession">Session für die Suchanfrage</param>
        /// <returns>Das Suchergebnis. Falls der Modus nicht das Anfordern von aktuellen Suchergebnissen enthält, beinhaltet das Suchergebnis nur die Remote-Steuerung</returns>
        /// <remarks>Immer den Rückgabewert überprüfen um den Return zu erkennen</remarks>
        public static SearchResultInfos Search(ISession SearchSession) {
            // Starts the modal search window plugin with only the session as argument.
            IModalUIPlugin sWindow = RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("KIT.SearchWindow.Modal", new object[] { SearchSession }) as IModalUIPlugin;
            // This overload opens no callback channel, so Result keeps its default values, with
            // Action None.
            SearchResultInfos Result = new SearchResultInfos();
            // The container is disposed once OpenModal returns.
            using(PluginContainer<IModalUIPlugin> pcInfo = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)sWindow)) {
                pcInfo.Plugin.OpenModal();
            }
            return Result;
        }
        /// <summary>
        /// Aktiviert das globale Such-Fenster und führt die aktuell gültige Suchanfrage durch
        /// </summary>
        /// <param name="SearchOwner">Kontrolle an der das Ereignis der Beendigung Rückgemeldet werden sollte</param>
        /// <param name="Settings">Die Einstellungen für die Suche</param>
        /// <param name="UseAutoOK">1. Modus: Keine Ergebnisse suchen: Gibt die Steuerung nach dem Aufruf an den Calling-Plugin zurück.
        /// Wird UseAutoOK auf true gesetzt, werden bereits gefundene Suchergebnisse als Rückgabewert verwendet.
        /// 2. Modus: Ergbenisse suchen. Wird UseAutoOk auf true gesetzt, so werden bereits gefundene Suchergebnisse verwendet.
        /// Bei false, wird eine neue Suche vorgenommen</param>
        /// <returns>Das Suchergebnis. Falls der Modus nicht das Anfordern von aktuellen Suchergebnissen enthält, beinhaltet das Suchergebnis nur die Remote-Steuerung</returns>
        /// <remarks>Immer den Rückgabewert überprüfen um den Return zu erkennen</remarks>
        public static SearchResultInfos Search(Form SearchOwner, SearchSettings Settings, bool UseAutoOK) {
            byte[] Res;
            // The settings travel as bytes in the format UnpackSettings reads.
            Res = PackSettings(Settings);

            SearchResultInfos Result = new SearchResultInfos();
            bool ResultReceived = false;
            // The callback is bound to SearchOwner and fills Result from each packed reply;
            // ResultReceived is read right after the plugin is created, so a reply delivered
            // during creation is seen there.
            using(CallbackMessages<byte[]> ResultNotify = new CallbackMessages<byte[]>(SearchOwner, delegate(CallbackMessages<byte[]> sender, byte[] Message) {
                Result = UnpackResult(Message);
                ResultReceived = true;
            })) {
                IModalUIPlugin sWindow = RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("KIT.SearchWindow.Modal", new object[] { Res, ResultNotify }) as IModalUIPlugin;


                // The window opens unless a reply has already arrived and UseAutoOK allows taking
                // it; with UseAutoOK false it always opens.
                if(!ResultReceived || !UseAutoOK) {
                    using(PluginContainer<IModalUIPlugin> pcInfo = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)sWindow)) {
                        // The default cursor shows while the modal window runs, and the wait
                        // cursor is restored afterwards, also when an exception occurs.
                        Cursor.Current = Cursors.Default;
                        try {
                            // Über IModalUIPlugin, als das das Fenster aus seiner Domäne kommt (Monos Proxy lässt sich
                            // nur in dessen Schnittstellen wandeln, nicht in IModalDialogUIHandling).
                            pcInfo.Plugin.OpenModal();
                        }
                        finally {
                            Cursor.Current = Cursors.WaitCursor;
                        }
                    }
                } else if(Result.Action == RequestedAction.None) {
                    // Das schon gefundene Ergebnis gilt wie in der modeless Sitzung als OK.
                    Result.Action = RequestedAction.Ok;
                }
            }
            // Holds the callback's last reply, or, when no reply arrived, the default value with
            // Action None.
            return Result;
        }

        /// <summary>
        /// Aktiviert das globale Such-Fenster und führt eine modelless Suche am gewünschen Steuerelement durch
        /// </summary>
        /// <param name="SearchOwner">Formular, an dem die Suche angezeigt wird</param>
        /// <param name="SearchTextBox">Eingabefeld, das die Suche steuert</param>
        /// <param name="Settings">Die Einstellungen für die Suche</param>
        /// <param name="UseAutoOK">Bereits gefundene Suchergebnisse automatisch übernehmen</param>
        /// <param name="CancelRequestReceiver">Erhält den Abbruch-Handler während der Suche und danach null</param>
        public static SearchResultInfos SearchModeless(Form SearchOwner, TextBoxBase SearchTextBox, SearchSettings Settings, bool UseAutoOK, PublishedHandler CancelRequestReceiver) {
            // Traces only when the loader's public trace switch is set to verbose.
            if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine("SearchModeless -> called", "DataBaseSearch");

            // The session's constructor creates the modeless plugin and hands out the cancel
            // handler through its out parameter.
            using(ModelessSearchSession Core = new ModelessSearchSession(SearchOwner, SearchTextBox, Settings, UseAutoOK, out EventHandler CancelRequest)) {
                // The receiver gets a handler that cancels the running search from outside, and
                // null in the finally block once the search is over.
                if(CancelRequestReceiver != null) CancelRequestReceiver(CancelRequest);
                Cursor.Current = Cursors.Default;
                try {
                    if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine("SearchModeless: -> ShowDialog", "DataBaseSearch");

                    // Blocks in ShowDialog's polling loop until the plugin stops running; the
                    // using block then disposes the session.
                    return Core.ShowDialog();
                } finally {
                    if(CancelRequestReceiver != null) CancelRequestReceiver(null);
                    Cursor.Current = Cursors.WaitCursor;

                    if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine("SearchModeless -> finished", "DataBaseSearch");
                }
            }
        }
        #endregion

        #region Remote Control Communication
        /// <summary>
        /// Commands for the search window's grid. CancelOnInactive is 10 and
        /// MoveInsideSelectionOnly is 16, a bit that is OR-ed onto the selection moves; for
        /// example, GridSelection_Top (5) | 16 gives 21.
        /// </summary>
        public enum GUIRemoting {
            None,
            GridSelection_Up,
            GridSelection_Down,
            GridSelection_Left,
            GridSelection_Right,
            GridSelection_Top,
            GridSelection_Bottom,
            GridSelection_None,
            FullSearchDialog,
            DropDownSearchDialog,
            CancelOnInactive = 10,
            MoveInsideSelectionOnly = 16
        }

        /// <summary>
        /// Aktion, die in der Suche ausgelöst wurde
        /// </summary>
        public enum RequestedAction {
            /// <summary>
            /// The aliases at the end share values with the members above: OK, Default, Lookup and
            /// VIEW equal Ok, and NONE equals None.
            /// </summary>
            None,
            New,
            Edit,
            Delete,
            Ok,
            Cancel,
            /// <summary>
            /// Suche beendet, ohne etwas zu finden
            /// </summary>
            NotFound,
            /// <summary>
            /// Keine Suche: nur den Wert des Auslösers formatieren
            /// </summary>
            FormatOnly,
            Search,
            Refresh,
            Close,
            /// <summary>
            /// Andere Schreibweisen von Ok (Ergebnis übernommen)
            /// </summary>
            OK = Ok,
            NONE = None,
            Default = Ok,
            Lookup = Ok,
            VIEW = Ok
        }

        /// <summary>
        /// Builds the column description from the result structure and names its display, name and
        /// type columns through the out parameters, which DataBaseSearch keeps in static fields.
        /// </summary>
        public delegate DataTable GetColumnDescriptionDelegate(FastSerializableDataSet ResultDataSetStructure, out string ColumnName_DisplayName, out string ColumnName_Name, out string ColumnName_Type);

        /// <summary>
        /// Receives the cancel handler of a modeless search while it runs, and null when it ends.
        /// </summary>
        public delegate void PublishedHandler(EventHandler Handler);

        /// <summary>
        /// Key combinations matched in TextBoxPreviewKeyDownHandler; each is compared with the
        /// whole KeyData value, modifiers included.
        /// </summary>
        public const Keys Keys_GridLeft = Keys.Space | Keys.Control | Keys.LButton | Keys.MButton;
        public const Keys Keys_GridRight = Keys.Space | Keys.Control | Keys.LButton | Keys.MButton | Keys.RButton;
        public const Keys Keys_GridUp = Keys.Up;
        public const Keys Keys_GridDown = Keys.Down;
        public const Keys Keys_GridTop = (Keys.PageUp);
        public const Keys Keys_GridBottom = (Keys.PageDown);

        public const Keys Keys_GridUpSelected = Keys.Shift | Keys.Space | Keys.MButton | Keys.RButton;
        public const Keys Keys_GridDownSelected = Keys.Shift | Keys.Space | Keys.Back;
        public const Keys Keys_GridTopSelected = Keys.Shift | Keys.Space | Keys.LButton;
        public const Keys Keys_GridBottomSelected = Keys.Shift | Keys.Space | Keys.RButton;

        public const Keys Keys_CmdNew = Keys.Control | Keys.N;

        public const Keys Keys_AllShift = Keys.Shift | Keys.ShiftKey | Keys.F17 | Keys.LButton | Keys.MButton | Keys.Space;
        public const Keys Keys_AllCntrl = Keys.Control | Keys.ShiftKey | Keys.F17 | Keys.LButton | Keys.RButton | Keys.Space;
        public const Keys Keys_AllAlt = Keys.Alt | Keys.ShiftKey | Keys.F17 | Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space;
        public const Keys Keys_AllModifiers = Keys.Modifiers | Keys.LaunchApplication2;

        /// <summary>
        /// One message to the search window; members left unset (None, null, 0) are dropped from
        /// the packed form by PackRemoter.
        /// </summary>
        public struct SearchRemoting {
            public RequestedAction Action;
            public int ActionSubType;
            public GUIRemoting GUIRemote;
            public string SearchText;
            public string SearchColumn;
            public string HighlightColumn;
        }

        /// <summary>
        /// Drives the modeless search window from a text box on the owner form. The window reports
        /// results, its control channel, focus keys and its window handle through four callback
        /// channels, and the session sends text and key commands back over the control channel
        /// while ShowDialog polls.
        /// </summary>
        public sealed class ModelessSearchSession : IDisposable, IWin32Window {
            private Form ownerform;
            /// <summary>
            /// Casts the owner form on every access, so the owner form must implement IPlugin;
            /// otherwise the check in ShowDialog throws InvalidCastException.
            /// </summary>
            private IPlugin SearchOwner { get { return (IPlugin)ownerform; } }
            private SearchSettings Settings;


            /// <summary>
            /// The modeless plugin created in the constructor; Handle reports zero once Dispose has
            /// cleared it.
            /// </summary>
            private PluginContainer<IModelessUIPlugin> PC;
            private CallbackMessages<byte[]> ResultNotify;
            private CallbackMessages<ICallbackMessages<byte[]>> RequestRemoteControl;

            private CallbackMessages<Keys> GetFocusWithKey;

            private bool UseAutoOK;
            private TextBoxBase SearchTextBox;
            /// <summary>
            /// Set in PreviewKeyDown and cleared in KeyDown, so KeyDown can tell whether the
            /// preview has already handled the key.
            /// </summary>
            private bool PreviewKeyDownRaised;
            /// <summary>
            /// Caret position and selection length last reported to the window. GetFocusHandlerImp
            /// restores them before applying a key, and the selection handler skips values that
            /// have not changed.
            /// </summary>
            private int SelectionStart;
            private int SelectionLength;

            /// <summary>
            /// Last accepted reply; it is replaced by a new default when a reply without an action
            /// is discarded.
            /// </summary>
            private SearchResultInfos Result = new SearchResultInfos();
            private bool ResultReceived = false;

            /// <summary>
            /// Handle of the search window, sent by the plugin and returned through the
            /// IWin32Window Handle.
            /// </summary>
            private IntPtr SearchHWnd;
            private CallbackMessages<IntPtr> GetHWnd;

            /// <summary>
            /// Channel to the search window, received through RequestRemoteControl. Every send
            /// below needs it, and ShowDialog runs its loop only once it is set.
            /// </summary>
            private ICallbackMessages<byte[]> RemoteControl;

            public ModelessSearchSession(Form SearchOwner, TextBoxBase SearchTextBox, SearchSettings Settings, bool UseAutoOK, out EventHandler CancelRequest) {
                this.ownerform = SearchOwner;
                this.SearchTextBox = SearchTextBox;
                this.Settings = Settings;
                this.UseAutoOK = UseAutoOK;
                // All four channels are bound to the owner form, and each one calls its handler in
                // this class.
                ResultNotify = new CallbackMessages<byte[]>(SearchOwner, ResultMessageHandler);
                RequestRemoteControl = new CallbackMessages<ICallbackMessages<byte[]>>(SearchOwner, ReceiveRemoteControlHandler);
                GetFocusWithKey = new CallbackMessages<Keys>(SearchOwner, GetFocusHandler);
                GetHWnd = new CallbackMessages<IntPtr>(SearchOwner, GetHWndHandler);
                // The plugin receives the packed settings and the four channels in this order;
                // ShowDialog expects RemoteControl to have arrived by the time the constructor
                // returns.
                PC = new PluginContainer<IModelessUIPlugin>((MarshalByRefObject)(RemoteLoader.Loader.GetLocalLoader().CreatePluginInstance("KIT.SearchWindow.Modeless", new object[] { PackSettings(Settings), ResultNotify, RequestRemoteControl, GetFocusWithKey, GetHWnd }) as IModelessUIPlugin));
                // Invoking the handed-out handler with a null sender sends Cancel to the window.
                CancelRequest = CancelReasonHandler;
            }

            /// <summary>
            /// Runs the search until the plugin leaves the Running state, then returns the accepted
            /// reply. With no control channel, or when a reply was already accepted under
            /// UseAutoOK, it returns without running the loop.
            /// </summary>
            public SearchResultInfos ShowDialog() {
                // Owners that implement ISuppressUnFocusRendering stop rendering their unfocused
                // state while the search runs; the outer finally resumes it.
                if(SearchOwner is ISuppressUnFocusRendering)
                    ((ISuppressUnFocusRendering)SearchOwner).SuspendUnfocusRendering(this);
                try {
                    // The loop needs the control channel; a reply already in hand is discarded
                    // first unless UseAutoOK takes it.
                    if((!ResultReceived || !UseAutoOK) && RemoteControl != null) {
                        if(ResultReceived) {
                            ResultReceived = false;
                            Result = new SearchResultInfos();
                        }
                        // Each handler is removed before it is added, so a repeated ShowDialog
                        // does not attach it twice.
                        SearchTextBox.TextChanged -= TextBoxTextChangedHandler;
                        SearchTextBox.KeyDown -= TextBoxKeyDownHandler;
                        SearchTextBox.PreviewKeyDown -= TextBoxPreviewKeyDownHandler;
                        SearchTextBox.KeyUp -= TextBoxSelectionStartChangedHandler;
                        SearchTextBox.Click -= TextBoxSelectionStartChangedHandler;
                        SearchTextBox.TextChanged += TextBoxTextChangedHandler;
                        SearchTextBox.KeyDown += TextBoxKeyDownHandler;
                        SearchTextBox.PreviewKeyDown += TextBoxPreviewKeyDownHandler;
                        SearchTextBox.KeyUp += TextBoxSelectionStartChangedHandler;
                        SearchTextBox.Click += TextBoxSelectionStartChangedHandler;

                        //Asociate events with cancel
                        SearchTextBox.VisibleChanged += CancelReasonHandler;
                        // Hiding, disabling or re-parenting the text box, and closing, moving or
                        // resizing the owner form, all cancel the search.
                        SearchTextBox.EnabledChanged += CancelReasonHandler;
                        SearchTextBox.ParentChanged += CancelReasonHandler;

                        ownerform.FormClosed += CancelReasonHandler;
                        ownerform.LocationChanged += CancelReasonHandler;
                        ownerform.SizeChanged += CancelReasonHandler;

                        // The form and every visible control in it cancel the search on a click;
                        // clicks on the search text itself are exempted inside
                        // CancelReasonHandler.
                        Control[] Panels = AddClickPanel(ownerform);
                        try {
                            // The text box gets focus first, so typing goes to it while the window
                            // is open.
                            if(!SearchTextBox.Focused) {
                                if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine(string.Format("ShowDialog(): Before SearchTextBox Focus: {0}", DateTime.Now.Millisecond), "DataBaseSearch.ModelessSearchSession");
                                SearchTextBox.Focus();
                                if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine(string.Format("ShowDialog(): After SearchTextBox Focus-Focused={1}: {0}", DateTime.Now.Millisecond, SearchTextBox.Focused), "DataBaseSearch.ModelessSearchSession");
                            }

                            // Starts the window; its state is then polled below.
                            PC.Plugin.Start();
                            // Sends the initial highlight column. SelectionStart and
                            // SelectionLength start at 0, so a caret still at 0 with no selection
                            // is skipped as unchanged.
                            TextBoxSelectionStartChangedHandler(null, EventArgs.Empty);
                            while(PC.Plugin.PluginState == IxvoTia.OfficeKit.Plugin.HandlingInterfaces.State.Running) {
                                // Keeps the owner form responsive while this method blocks,
                                // checking the plugin's state every 100 ms.
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(100);
                                // With UseAutoOK, Ok is sent on each poll while the stored reply
                                // still has Action None; ResultMessageHandler keeps replacing that
                                // reply until one arrives that carries an action.
                                if(ResultReceived && Result.Action == RequestedAction.None && UseAutoOK) {
                                    SearchRemoting m = new SearchRemoting();
                                    m.Action = RequestedAction.Ok;
                                    RemoteControl.SendMessage(PackRemoter(m));
                                } else if(ResultReceived && Result.Action == RequestedAction.None) {
                                    ResultReceived = false;
                                    Result = new SearchResultInfos();
                                }
                            }
                        } finally {
                            // Detaches every handler the session may have attached, including
                            // Leave from GetFocusHandlerImp; removing a handler that is not
                            // attached does nothing.
                            SearchTextBox.TextChanged -= TextBoxTextChangedHandler;
                            SearchTextBox.Leave -= CancelReasonHandler;
                            SearchTextBox.KeyDown -= TextBoxKeyDownHandler;
                            SearchTextBox.PreviewKeyDown -= TextBoxPreviewKeyDownHandler;
                            SearchTextBox.KeyUp -= TextBoxSelectionStartChangedHandler;
                            SearchTextBox.Click -= TextBoxSelectionStartChangedHandler;


                            SearchTextBox.VisibleChanged -= CancelReasonHandler;
                            SearchTextBox.EnabledChanged -= CancelReasonHandler;
                            SearchTextBox.ParentChanged -= CancelReasonHandler;

                            ownerform.FormClosed -= CancelReasonHandler;
                            ownerform.LocationChanged -= CancelReasonHandler;
                            ownerform.SizeChanged -= CancelReasonHandler;
                            ownerform.VisibleChanged -= CancelReasonHandler;
                            ownerform.Click -= CancelReasonHandler;
                            // Removes the click handlers from exactly the controls collected at
                            // the start, even if the form's controls have changed since.
                            RemoveClickPanel(ownerform, Panels);
                        }
                    } else if(ResultReceived && UseAutoOK && Result.Action == RequestedAction.None) {
                        // Das schon gefundene Ergebnis (ein Treffer) gilt wie in der Schleife als OK.
                        Result.Action = RequestedAction.Ok;
                    }
                    // Returns the accepted reply, or a default one with Action None when nothing
                    // usable arrived.
                    return Result;
                } finally {
                    if(SearchOwner is ISuppressUnFocusRendering)
                        ((ISuppressUnFocusRendering)SearchOwner).ResumeUnfocusRendering();
                }
            }

            private void RemoveClickPanel(Form ownerform, Control[] Panels) {
                foreach(Control Panel in Panels) {
                    Panel.Click -= CancelReasonHandler;
                }
            }

            /// <summary>
            /// Collects the form and all its visible descendants, attaches the cancel handler to
            /// each, and returns the list for RemoveClickPanel.
            /// </summary>
            private Control[] AddClickPanel(Form ownerform) {
                List<Control> Panels = new List<Control>();
                Panels.Add(ownerform);
                GetPanels(ownerform, Panels);

                foreach(Control Panel in Panels) {
                    Panel.Click += CancelReasonHandler;
                }
                return Panels.ToArray();
            }

            private void GetPanels(Control owner, List<Control> Panels) {
                foreach(Control cc in owner.Controls) {
                    // An invisible control is skipped together with its whole subtree.
                    if(!cc.Visible) continue;
                    Panels.Add(cc);
                    GetPanels(cc, Panels);
                }
            }

            private void ResultMessageHandler(CallbackMessages<byte[]> sender, byte[] Message) {
                // The first reply that carries an action is kept; later replies replace the stored
                // one only while its Action is None.
                if(!ResultReceived || Result.Action == RequestedAction.None) {
                    Result = UnpackResult(Message);
                    if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine(string.Format("ResultMessageHandler: -> ResultMessageReceived: {0}", Result.Action), "DataBaseSearch.ModelessSearchSession");
                    // Auch ein Ergebnis ohne Aktion ist angekommen (ShowDialog und die Schleife übernehmen es mit UseAutoOK als OK).
                    ResultReceived = true;
                }
            }

            private void GetHWndHandler(CallbackMessages<IntPtr> sender, IntPtr HWnd) {
                if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine(string.Format("GetHWndHandler: -> SearchWindow Handle received: {0}", (int)HWnd), "DataBaseSearch.ModelessSearchSession");
                // Stored for Handle, so the search window can serve as an IWin32Window.
                SearchHWnd = HWnd;
            }

            private void ReceiveRemoteControlHandler(CallbackMessages<ICallbackMessages<byte[]>> sender, ICallbackMessages<byte[]> Remote) {
                if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine("ReceiveRemoteControlHandler: -> RemoteControl received", "DataBaseSearch.ModelessSearchSession");
                // Set once the plugin sends its channel; until then ShowDialog does not run its
                // loop.
                RemoteControl = Remote;
            }
            private void GetFocusHandler(CallbackMessages<Keys> sender, Keys Key) {
                if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine(string.Format("GetFocusHandler: -> invoke Focus-Owner with Keys {0}", Key), "DataBaseSearch.ModelessSearchSession");
                // The work is queued onto the owner form's UI thread with BeginInvoke, and this
                // call returns without waiting.
                ownerform.BeginInvoke(new CallbackMessageHandler<Keys>(GetFocusHandlerImp), new object[] { sender, Key });
            }


            /// <summary>
            /// With a key, the owner form is activated, the key is applied to the text box at the
            /// saved caret, and later deactivation or loss of focus sends CancelOnInactive. With
            /// Keys.None this is a focus check: if the form is active and the text box focused,
            /// only the handlers are renewed; otherwise the search is cancelled.
            /// </summary>
            private void GetFocusHandlerImp(CallbackMessages<Keys> sender, Keys Key) {
                if(Key != Keys.None) {
                    if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine(string.Format("GetFocusHandlerImp: -> key [{0}] causes reactivate/focus search-text", Key), "DataBaseSearch.ModelessSearchSession");
                    if(Form.ActiveForm != ownerform) {
                        ownerform.Activate();
                    }
                    // Removing before adding keeps each handler attached only once across repeated
                    // calls.
                    ownerform.Deactivate -= OwnerFormDeactivateHander;
                    ownerform.Deactivate += OwnerFormDeactivateHander;
                    ownerform.LostFocus -= OwnerFormDeactivateHander;
                    ownerform.LostFocus += OwnerFormDeactivateHander;
                    // KeysConverter yields the key's name; single-character names are typed as
                    // text, and longer names are handled as editing keys below.
                    string key = kc.ConvertToString(Key);
                    // Monos KeysConverter nennt die Ziffern D0 … D9.
                    if(Key >= Keys.D0 && Key <= Keys.D9) key = ((char)Key).ToString();

                    // Restores the caret and selection last reported, so the key lands where the
                    // caret was left.
                    SearchTextBox.Select(SelectionStart, SelectionLength);
                    if(key.Length == 1) {
                        // Letters are lowercased unless the Shift flag is set; for example, Keys.A
                        // gives "a".
                        SearchTextBox.SelectedText = ((Key & Keys.Shift) == Keys.Shift) ? key : key.ToLower();
                    } else if(Key == Keys.Left) {
                        // Left moves the caret back by one and collapses the selection, stopping
                        // at 0.
                        SearchTextBox.Select(Math.Max(0, SearchTextBox.SelectionStart - 1), 0);
                    } else if(Key == Keys.Right) {
                        // Right moves to the selection's end or one step on, whichever is larger,
                        // capped at the text length. Example: text "abc" with start 1 and length 1
                        // gives max(2, 2) = 2; start 3 with length 0 gives min(3, 4) = 3.
                        SearchTextBox.Select(Math.Min(SearchTextBox.Text.Length, Math.Max(SearchTextBox.SelectionStart + SearchTextBox.SelectionLength, SearchTextBox.SelectionStart + 1)), 0);
                    } else if(Key == Keys.Delete) {
                        // Delete without a selection removes the character after the caret, if
                        // there is one; with a selection it removes the selection.
                        if(SearchTextBox.SelectionLength == 0) {
                            if(SearchTextBox.SelectionStart < SearchTextBox.Text.Length) {
                                SearchTextBox.SelectionLength = 1;
                                SearchTextBox.SelectedText = string.Empty;
                            }
                        } else {
                            SearchTextBox.SelectedText = string.Empty;
                        }
                    } else if(Key == Keys.Back) {
                        // Backspace without a selection selects and removes the character before
                        // the caret, if there is one; with a selection it removes the selection.
                        if(SearchTextBox.SelectionLength == 0) {
                            if(SearchTextBox.SelectionStart > 0) {
                                SearchTextBox.Select(SearchTextBox.SelectionStart - 1, 1);
                                SearchTextBox.SelectedText = string.Empty;
                            }
                        } else {
                            SearchTextBox.SelectedText = string.Empty;
                        }
                    } else if(Key == Keys.Space) {
                        SearchTextBox.SelectedText = " ";
                    }
                    // Typed characters change the text and reach the selection handler through
                    // TextChanged; caret moves do not, so the handler is called here for them.
                    if(key.Length != 1)
                        TextBoxSelectionStartChangedHandler(SearchTextBox, EventArgs.Empty);
                    // From now on, leaving the text box cancels the search.
                    SearchTextBox.Leave -= CancelReasonHandler;
                    SearchTextBox.Leave += CancelReasonHandler;
                    return;
                }
                // The search text already has the focus, so only the handlers are renewed; the
                // Leave handler then cancels when the user leaves the box.
                if(Form.ActiveForm == ownerform && SearchTextBox.Focused) {
                    if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine("GetFocusHandlerImp: -> focus search-text", "DataBaseSearch.ModelessSearchSession");
                    ownerform.Deactivate -= OwnerFormDeactivateHander;
                    ownerform.Deactivate += OwnerFormDeactivateHander;
                    SearchTextBox.Leave -= CancelReasonHandler;
                    SearchTextBox.Leave += CancelReasonHandler;
                    return;
                }
                if(RemoteLoader.Loader.PublicTrace.TraceVerbose) Trace.WriteLine("GetFocusHandlerImp: -> cancel search: focus lost!", "DataBaseSearch.ModelessSearchSession");
                // In every other case, Cancel is sent through the same path as the other cancel
                // triggers.
                CancelReasonHandler(null, EventArgs.Empty);
            }


            /// <summary>
            /// Reports the caret first, then sends the full text as the new search text.
            /// </summary>
            private void TextBoxTextChangedHandler(object sender, EventArgs e) {
                TextBoxSelectionStartChangedHandler(null, EventArgs.Empty);
                SearchRemoting m = new SearchRemoting();
                m.SearchText = SearchTextBox.Text;
                // This runs only after ShowDialog has attached the handler, which it does only
                // once RemoteControl is set.
                RemoteControl.SendMessage(PackRemoter(m));
            }

            private void TextBoxPreviewKeyDownHandler(object sender, PreviewKeyDownEventArgs e) {
                // Tells TextBoxKeyDownHandler that this key has already been handled here.
                PreviewKeyDownRaised = true;
                GUIRemoting GuiAction = GUIRemoting.None;
                // Grid navigation keys become GUIRemoting commands, and the Selected variants OR
                // in MoveInsideSelectionOnly; for example, GridSelection_Up (1) | 16 gives 17. Tab
                // and Enter send Ok, Escape sends Cancel and Keys_CmdNew sends New, each returning
                // at once.
                switch(e.KeyData) {
                    case Keys.Up: GuiAction = GUIRemoting.GridSelection_Up; break;
                    case Keys.Down: GuiAction = GUIRemoting.GridSelection_Down; break;


                    case Keys_GridLeft: GuiAction = GUIRemoting.GridSelection_Left;
                        break;
                    case Keys_GridRight: GuiAction = GUIRemoting.GridSelection_Right;
                        break;
                    case Keys_GridTop: GuiAction = GUIRemoting.GridSelection_Top;
                        break;
                    case Keys_GridBottom: GuiAction = GUIRemoting.GridSelection_Bottom;
                        break;

                    case Keys_GridUpSelected:
                        GuiAction = GUIRemoting.GridSelection_Up | GUIRemoting.MoveInsideSelectionOnly;
                        break;
                    case Keys_GridDownSelected:
                        GuiAction = GUIRemoting.GridSelection_Down | GUIRemoting.MoveInsideSelectionOnly;
                        break;
                    case Keys_GridTopSelected:
                        GuiAction = GUIRemoting.GridSelection_Top | GUIRemoting.MoveInsideSelectionOnly;
                        break;
                    case Keys_GridBottomSelected:
                        GuiAction = GUIRemoting.GridSelection_Bottom | GUIRemoting.MoveInsideSelectionOnly;
                        break;

                    // This combination sends GridSelection_None on its own.
                    case Keys.Space | Keys.Control | Keys.RButton | Keys.MButton | Keys.Back:
                        GuiAction = GUIRemoting.GridSelection_None;
                        break;

                    // These two combinations send GridSelection_None together with Ok in a single
                    // message.
                    case Keys.Control | Keys.LButton | Keys.Back:
                    case Keys.Control | Keys.LButton | Keys.MButton | Keys.Back:
                        SearchRemoting RemCon = new SearchRemoting();
                        RemCon.GUIRemote = GUIRemoting.GridSelection_None;
                        RemCon.Action = RequestedAction.Ok;
                        RemoteControl.SendMessage(PackRemoter(RemCon));
                        return;
                    case Keys.Tab:
                    case Keys.Enter:
                        SearchRemoting RemoteOk = new SearchRemoting();
                        RemoteOk.Action = RequestedAction.Ok;
                        RemoteControl.SendMessage(PackRemoter(RemoteOk));
                        return;
                    case Keys.Escape:
                        SearchRemoting RemCancel = new SearchRemoting();
                        RemCancel.Action = RequestedAction.Cancel;
                        RemoteControl.SendMessage(PackRemoter(RemCancel));
                        return;
                    case Keys_CmdNew: {
                            SearchRemoting remNew = new SearchRemoting();
                            remNew.Action = RequestedAction.New;
                            RemoteControl.SendMessage(PackRemoter(remNew));
                        }
                        return;
                }
                // Keys without a mapping send nothing.
                if(GuiAction != GUIRemoting.None) {
                    SearchRemoting m = new SearchRemoting();
                    m.GUIRemote = GuiAction;
                    RemoteControl.SendMessage(PackRemoter(m));
                }
            }

            private void TextBoxKeyDownHandler(object sender, KeyEventArgs e) {
                // Monos Application.DoEvents (die Schleife der Suche) ruft kein PreProcessMessage, PreviewKeyDown bleibt aus:
                // Escape, Enter und die Pfeile gehen dann von hier an das Suchfenster.
                if(!PreviewKeyDownRaised) TextBoxPreviewKeyDownHandler(sender, new PreviewKeyDownEventArgs(e.KeyData));
                // Cleared so the next key is checked afresh.
                PreviewKeyDownRaised = false;
                // Navigation and command keys are swallowed, so the text box does not also move
                // its caret or insert characters. Other keys reach the text box, and the selection
                // handler is queued with BeginInvoke so it reads the caret after the key has been
                // applied.
                switch(e.KeyData) {
                    case Keys.Enter:
                    case Keys.Escape:
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.Up:
                    case Keys.Down:

                    case Keys.Space | Keys.Shift | Keys.LButton:
                    case Keys.Space | Keys.Shift | Keys.RButton:
                    case Keys.Space | Keys.Shift | Keys.RButton | Keys.MButton:
                    case Keys.Space | Keys.Shift | Keys.Back:

                    case Keys.Control | Keys.LButton | Keys.MButton | Keys.Back:
                    case Keys.Space | Keys.Control | Keys.LButton | Keys.MButton:
                    case Keys.Space | Keys.Control | Keys.LButton | Keys.MButton | Keys.RButton:
                    case Keys.Space | Keys.Control | Keys.MButton | Keys.RButton | Keys.Back:
                    case Keys_CmdNew:
                        e.SuppressKeyPress = true;
                        e.Handled = true;
                        break;
                    default:
                        SearchTextBox.BeginInvoke(new KeyEventHandler(TextBoxSelectionStartChangedHandler), new object[] { sender, e });
                        break;
                }
            }


            /// <summary>
            /// Sends the column at the caret position of the search text as highlight column to the search window
            /// </summary>
            /// <param name="sender">sender of the event</param>
            /// <param name="e">eventArgs</param>
            private void TextBoxSelectionStartChangedHandler(object sender, EventArgs e) {
                // Does nothing when the caret and selection length are unchanged since the last
                // report.
                if(SelectionStart == SearchTextBox.SelectionStart && SelectionLength == SearchTextBox.SelectionLength) return;
                SelectionStart = SearchTextBox.SelectionStart;
                SelectionLength = SearchTextBox.SelectionLength;

                // The highlight column is chosen by counting the commas in the text before the
                // caret, against the comma-separated SelectedColumn list, which must not be null.
                // Example: SelectedColumn "Name, City, Zip", text "Ab,Cd" and caret 4 give "
                // City", trimmed to "City"; with the caret at 1 the result is "Name".
                string[] cols = Settings.SelectedColumn.Split(new char[] { ',' });
                string col = cols.Length > 0 ? cols[0] : String.Empty;
                int i = 0;
                int j = SearchTextBox.Text.IndexOf(',');
                // The loop stops at the last listed column, so extra commas in the text keep the
                // last column highlighted.
                while(j == -1 && i < cols.Length || j < SelectionStart && i < cols.Length - 1) {
                    if(j == -1) {
                        col = cols[i++];
                        break;
                    } else {
                        col = cols[++i];
                    }
                    j = SearchTextBox.Text.IndexOf(',', j + 1);
                }
                
                SearchRemoting m = new SearchRemoting();
                m.HighlightColumn = col.Trim();
                // In ComboBox mode the text is sent along with every caret change.
                if(Settings.SearchBehavior == IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.ComboBox) {
                    m.SearchText = SearchTextBox.Text;
                }

                RemoteControl.SendMessage(PackRemoter(m));
            }

            /// <summary>
            /// In ComboBox mode a click on the search text resends the current text as the search
            /// text.
            /// </summary>
            private void HandleSearchTextBoxClick() {
                if(Settings.SearchType == IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.Behavior.ComboBox) {
                    TextBoxTextChangedHandler(null, null);
                }
            }

            /// <summary>
            /// Clicks on the search text, whether on the text box directly or on the grid cell that
            /// hosts it as its editing control, do not cancel. Every other trigger sends Cancel and
            /// detaches the Leave and Deactivate handlers.
            /// </summary>
            private void CancelReasonHandler(object sender, EventArgs e) {
                if(sender is DataGridView && e is MouseEventArgs) {
                    DataGridView DGV = (DataGridView)sender;
                    if(DGV.EditingControl == SearchTextBox) {
                        MouseEventArgs ma = (MouseEventArgs)e;
                        DataGridView.HitTestInfo hti = DGV.HitTest(ma.X, ma.Y);

                        // The click must hit the current cell's column and row.
                        if(hti.ColumnIndex == DGV.CurrentCellAddress.X)
                            if(hti.RowIndex == DGV.CurrentCellAddress.Y) {
                                HandleSearchTextBoxClick();
                                return;
                            }
                    }
                } else if(sender == SearchTextBox) {
                    HandleSearchTextBoxClick();
                    return;
                }

                ownerform.Deactivate -= CancelReasonHandler;
                SearchTextBox.Leave -= CancelReasonHandler;
                SearchRemoting rs = new SearchRemoting();
                rs.Action = RequestedAction.Cancel;
                RemoteControl.SendMessage(PackRemoter(rs));
            }


            /// <summary>
            /// Losing activation sends the GUI command CancelOnInactive (10) instead of an Action,
            /// so the reaction is left to the search window.
            /// </summary>
            private void OwnerFormDeactivateHander(object sender, EventArgs e) {
                SearchRemoting rs = new SearchRemoting();
                rs.GUIRemote = GUIRemoting.CancelOnInactive;
                RemoteControl.SendMessage(PackRemoter(rs));
            }

            /// <summary>
            /// Dispose pattern: the explicit path releases the channels and the plugin, while the
            /// finalizer only detaches handlers.
            /// </summary>
            public void Dispose() {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            private bool Disposed = false;
            private void Dispose(bool disposing) {
                // Repeated calls do nothing.
                if(Disposed) return;
                Disposed = true;
                if(disposing) {
                    #region Dispose-Objects
                    // Disposes the four channels and the plugin container, then detaches the
                    // handlers and drops the references.
                    GetFocusWithKey.Dispose();
                    GetFocusWithKey = null;
                    RequestRemoteControl.Dispose();
                    RequestRemoteControl = null;
                    ResultNotify.Dispose();
                    ResultNotify = null;
                    GetHWnd.Dispose();
                    GetHWnd = null;
                    PC.Dispose();
                    PC = null;
                    #endregion

                    #region remove Components
                    SearchTextBox.KeyDown -= TextBoxKeyDownHandler;
                    SearchTextBox.PreviewKeyDown -= TextBoxPreviewKeyDownHandler;
                    SearchTextBox.TextChanged -= TextBoxTextChangedHandler;
                    SearchTextBox.Leave -= CancelReasonHandler;
                    SearchTextBox = null;

                    ownerform.Deactivate -= OwnerFormDeactivateHander;
                    ownerform.LostFocus -= OwnerFormDeactivateHander;
                    ownerform = null;
                    #endregion

                    kc = null;
                    RemoteControl = null;
                    Settings = null;
                } else {
                    #region Remove Components
                    // On the finalizer path each detach is wrapped separately, because the
                    // referenced objects may already be finalized; failures are ignored.
                    try { SearchTextBox.PreviewKeyDown -= TextBoxPreviewKeyDownHandler; } catch { }
                    try { SearchTextBox.KeyDown -= TextBoxKeyDownHandler; } catch { }
                    try { SearchTextBox.TextChanged -= TextBoxTextChangedHandler; } catch { }
                    try { SearchTextBox.Leave -= CancelReasonHandler; } catch { }
                    try { ownerform.Deactivate -= CancelReasonHandler; } catch { }
                    try { ownerform.LostFocus -= OwnerFormDeactivateHander; } catch { }
                    #endregion
                }
            }
            ~ModelessSearchSession() {
                Dispose(false);
            }

            /// <summary>
            /// Turns key codes into names in GetFocusHandlerImp.
            /// </summary>
            private KeysConverter kc = new KeysConverter();

            #region IWin32Window Members
            /// <summary>
            /// Zero while no plugin is held; otherwise the handle the window reported, which stays
            /// zero until GetHWndHandler has run.
            /// </summary>
            public IntPtr Handle {
                get {
                    if(PC == null || PC.Plugin == null)
                        return IntPtr.Zero;
                    return SearchHWnd;
                }
            }
            #endregion
        }


        /// <summary>
        /// Ruft die erweiterten Informationen ab, die von der Suche gesetzt/ermittelt werden können
        /// </summary>
        public interface IResultProvider {
            /// <summary>
            /// Returns the extra control's result, in the type that UnpackResult rebuilds.
            /// </summary>
            ExtraControlResult GetResult();
        }

        /// <summary>
        /// Remotable object that runs searches with the row limit of the session it was created
        /// from.
        /// </summary>
        public sealed class RemoteSearchSessionCall : KITDisposableMarshalByRefObject {
            private int MaxCount;
            public RemoteSearchSessionCall(ISession Session) {
                // Captures the row limit at creation.
                MaxCount = Session.MaxRowCount;
            }

            public FastSerializableDataSet GetDataSet(ISession Session, DbConditions.SqlConditionObject<bool> Condition) {
                // A null session yields null.
                if(Session == null) return null;
                // Applies the captured limit to the session passed in, which may differ from the
                // one this object was created from.
                Session.MaxRowCount = MaxCount;
                // Runs the query through a DbManager search-session injection with the label
                // "RmtSrchSssCl.gDs" and a five-second TimeSpan; the wrapper is disposed after the
                // call returns.
                using(DbManager.InjectDbAccessHelpersSession<ISession> iSrchSess = DbManager.CreateSearchSessionMainDbInjection<ISession>("RmtSrchSssCl.gDs", Session, TimeSpan.FromSeconds(5))) {
                    return iSrchSess.Session.GetDataSet(Condition, null, false);
                }
            }
        }

        /// <summary>
        /// The search window's reply, carried by PackResult and UnpackResult; a default instance
        /// has Action None.
        /// </summary>
        public struct SearchResultInfos {
            public FastSerializableDataSet ResultSet;
            public RequestedAction Action;
            public int ActionSubType;

            /// <summary>
            /// UnpackResult always reads this back as ExtraControlResult, so any writer has to use
            /// that layout.
            /// </summary>
            public IOwnedDataSerializable ExtraControlResult;

            /// <summary>
            /// Sent as a remoting reference together with ResultSet; without a ResultSet it is not
            /// packed.
            /// </summary>
            public RemoteSearchSessionCall RemoteCall;

            public byte[] SearchDialogMemento;
            public byte[] ExtraViewMemento;
            public string SearchText;
            public string SearchColumn;
            /// <summary>
            /// Packed as a flag bit, so it survives even when no other field is present.
            /// </summary>
            public bool InitWithFullSet;
            public string SortString;


        }

        [TypeConverter(typeof(SearchSettingsTypeConverter))]
        public sealed class SearchSettings {
            /// <summary>
            /// The aliases share values: Full is Search, and Lookup and DropDownList are ComboBox.
            /// </summary>
            public enum Behavior {
                Search,
                ComboBox,
                AutoComplete,
                MultiSelectSearch,
                /// <summary>
                /// Andere Schreibweisen: volle Suche und Nachschlagen in einer festen Liste
                /// </summary>
                Full = Search,
                Lookup = ComboBox,
                DropDownList = ComboBox
            }
            public enum ExtraSelection {
                None,
                ButtonSelector,
                Radio_Selection = ButtonSelector
            }
            public enum ExtraView {
                None,
                Text,
                RTF,
                Grid,
                /// <summary>
                /// Feste Ansicht der Einkaufs- und Verkaufspreise eines Artikels
                /// </summary>
                EK_VK_Fixed
            }

            /// <summary>
            /// -1 means no primary key: PackSettings then omits it and UnpackSettings restores -1.
            /// A new instance starts at 0, which is packed.
            /// </summary>
            public int PrimaryKey;
            /// <summary>
            /// Must be null or a SqlConditionObject&lt;bool&gt;, because packing casts to that
            /// type; a constant TRUE is not packed and comes back as null.
            /// </summary>
            public SqlConditionObject Preselect;

            /// <summary>
            /// Without a session, packing keeps only the three boolean flags, and every other field
            /// comes back with its default.
            /// </summary>
            public ISession SearchSession;

            /// <summary>
            /// Backing field of HeaderText; packed only when it is not null or empty.
            /// </summary>
            public string _HeaderText;

            [NotifyParentProperty(true)]
            [DefaultValue(null)]
            [Category("KIT.Common")]
            public string HeaderText { get { return _HeaderText; } set { _HeaderText = value; } }

            public string _Description;
            [NotifyParentProperty(true)]
            [DefaultValue(null)]
            [Category("KIT.FullSearch")]
            public string Description { get { return _Description; } set { _Description = value; } }
            [NotifyParentProperty(true)]
            [DefaultValue(null)]
            [Category("KIT.Extras")]
            public string[] CombiSearchColumns { get { return CombiColumns; } set { CombiColumns = value; } }
            [NotifyParentProperty(true)]
            [DefaultValue(null)]
            [Category("KIT.Extras")]
            public string[] NewButtonSplitEntries { get { return NewButtonSubTypes; } set { NewButtonSubTypes = value; } }


            public string[] CombiColumns;
            /// <summary>
            /// Comma-separated column names; the modeless session maps the caret's comma position
            /// to one of them. Packed only when non-empty, and InitialSearchtext travels only
            /// together with it.
            /// </summary>
            public string SelectedColumn;
            public string InitialSearchtext;

            /// <summary>
            /// These two and UseEditButton default to true and are packed as flag bits, even
            /// without a session.
            /// </summary>
            public bool InitWithFullSet = true;
            public bool InitWithFullSetVisible = true;

            [NotifyParentProperty(true)]
            [DefaultValue(ExtraSelection.None)]
            [Category("KIT.Extras")]
            public ExtraSelection ExtraSelectionControlType { get { return ExtraSelectionControl; } set { ExtraSelectionControl = value; } }
            [NotifyParentProperty(true)]
            [Category("KIT.Extras")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ExtraControlSettings ExtraSelectionSettings { get { return ExtraControlInitSettings; } }

            [NotifyParentProperty(true)]
            [DefaultValue(ExtraView.None)]
            [Category("KIT.Extras")]
            public ExtraView ExtraViewControlType { get { return ExtraDetailView; } set { ExtraDetailView = value; } }
            [NotifyParentProperty(true)]
            [Category("KIT.Extras")]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ExtraViewSettings ExtraViewSettings { get { return ExtraDetailInitSettings; } }

            public bool UseEditButton = true;

            [NotifyParentProperty(true)]
            [Category("KIT.DropDownSearch")]
            public Size DropDown_MaxSize { get { return MaxSize_DropDownMode; } set { MaxSize_DropDownMode = value; } }
            /// <summary>
            /// By the designer's ShouldSerialize convention, DropDown_MaxSize is written only when
            /// it differs from Size.Empty.
            /// </summary>
            private bool ShouldSerializeDropDown_MaxSize() { return MaxSize_DropDownMode != Size.Empty; }

            [NotifyParentProperty(true)]
            [DefaultValue(null)]
            [Category("KIT.DropDownSearch")]
            public string DropDown_Description { get { return Description_DropDownMode; } set { Description_DropDownMode = value; } }
            [NotifyParentProperty(true)]
            [DefaultValue(null)]
            [Category("KIT.DropDownSearch")]
            public string DropDown_NewButtonText { get { return NewButtonText_DropDownMode; } set { NewButtonText_DropDownMode = value; } }
            [NotifyParentProperty(true)]
            [DefaultValue(Behavior.Search)]
            [Category("KIT.DropDownSearch")]
            public Behavior SearchType { get { return SearchBehavior; } set { SearchBehavior = value; } }

            /// <summary>
            /// Packed only when it differs from Search, so Search is the implicit value on
            /// unpacking.
            /// </summary>
            public Behavior SearchBehavior;

            /// <summary>
            /// When packing, Rectangle.Empty bounds also drop the maximum size, the description and
            /// the new-button text of the drop-down mode.
            /// </summary>
            public Rectangle Bounds_DropDownMode;
            public Size MaxSize_DropDownMode;

            public string Description_DropDownMode;
            public string NewButtonText_DropDownMode;

            public byte[] SearchDialogMemento;

            public ExtraSelection ExtraSelectionControl;

            public ExtraView ExtraDetailView;

            public string[] NewButtonSubTypes;

            /// <summary>
            /// Compared with Empty when packing; equal settings are left out, and a new empty
            /// instance is restored in their place.
            /// </summary>
            public ExtraControlSettings ExtraControlInitSettings = new ExtraControlSettings();
            public ExtraViewSettings ExtraDetailInitSettings = new ExtraViewSettings();

            /// <summary>
            /// Packed as its ARGB value; stays null when not set.
            /// </summary>
            public Nullable<Color> CallingPluginColor;

            /// <summary>
            /// Deep copy through the pack format, so it keeps only what PackSettings writes.
            /// Example: a copy of settings with no SearchSession loses HeaderText, and a
            /// constant-TRUE Preselect comes back null.
            /// </summary>
            public SearchSettings Copy() {
                return UnpackSettings(PackSettings(this));
            }
        }

        public delegate bool EqualTest<TestedType>(TestedType val1, TestedType val2);
        /// <summary>
        /// Element comparison used by ArrayEquals; it calls val1.Equals, so val1 must not be null.
        /// </summary>
        public static bool Equals<TestedType>(TestedType val1, TestedType val2) {
            return val1.Equals(val2);
        }
        public static bool ArrayEquals<TestedType>(TestedType[] val1, TestedType[] val2) {
            return ArrayEquals<TestedType>(val1, val2, new EqualTest<TestedType>(Equals<TestedType>));
        }
        /// <summary>
        /// True for the same array or when both are null; false when only one is null or the
        /// lengths differ; otherwise compared element by element with EqualTest.
        /// </summary>
        public static bool ArrayEquals<ArrayType>(ArrayType[] val1, ArrayType[] val2, EqualTest<ArrayType> EqualTest) {
            if(Object.ReferenceEquals(val1, val2)) return true;
            if(val1 == null || val2 == null) return false;
            if(val1.Length != val2.Length) return false;
            for(int i = 0; i < val1.Length; i++)
                if(!EqualTest(val1[i], val2[i]))
                    return false;
            return true;
        }

        /// <summary>
        /// Reflection handle, so ArrayHash can call itself for element arrays whose type is known
        /// only at run time.
        /// </summary>
        static MethodInfo ArrayHashMI = typeof(DataBaseSearch).GetMethod("ArrayHash", BindingFlags.Static | BindingFlags.Public) ;
        /// <summary>
        /// The hash is the length's hash XOR each element's hash, with nested arrays hashed
        /// recursively. Example: int[] {1, 2} gives 2 ^ 1 ^ 2 = 1. XOR ignores order and cancels
        /// pairs, so {5, 5} hashes to 2, the length alone.
        /// </summary>
        public static int ArrayHash<TestedType>(TestedType[] vals) {
            int Hashed;
            Hashed = vals.Length.GetHashCode();
            if(typeof(TestedType).IsArray) {
                Type ElementType = typeof(TestedType).GetElementType();
                MethodInfo eq = ArrayHashMI.MakeGenericMethod(ElementType);
                foreach(TestedType val in vals)
                    Hashed ^= (int)eq.Invoke(null, new object[] { val });
            } else {
                foreach(TestedType val in vals)
                    Hashed ^= val.GetHashCode();
            }
            return Hashed;
        }

        [TypeConverter(typeof(SearchSettingsTypeConverter))]
        public sealed class ExtraViewSettings : IOwnedDataSerializable, ISerializationDataNesting {
            /// <summary>
            /// A new instance on each call, so changing one never affects later Empty values;
            /// packing compares against it with Equals.
            /// </summary>
            public static ExtraViewSettings Empty {
                get {
                    return new ExtraViewSettings();
                }
            }

            [Description("Title of the Extra View")]
            [DefaultValue(null)]
            public string Title { get { return HeaderText; } set { HeaderText = value; } }

            public string HeaderText;

            [Description("Description for the Extra View")]
            [DefaultValue(null)]
            public string DescriptionText { get { return Description; } set { Description = value; } }

            public string Description;

            [Description("MainColumn to which the view is related")]
            [DefaultValue(null)]
            public string ColumnName { get { return ViewColumnName; } set { ViewColumnName = value; } }

            public string ViewColumnName;

            public byte[] ExtraViewMemento;

            /// <summary>
            /// Flag bits of the packed form; the writes in SerializeOwnedData and the reads in
            /// DeserializeOwnedData must follow the same order.
            /// </summary>
            private const int HasHeader = 1;
            private const int HasDescription = 2;
            private const int HasViewColumnName = 4;
            private const int HasViewControlMemento = 8;

            BitVector32 GetSerializationContext() {
                BitVector32 c = new BitVector32();
                // Header, description and memento are recorded only when a view column name is
                // set; without one, the object packs to the flag word alone.
                if(c[HasViewColumnName] = !String.IsNullOrEmpty(this.ViewColumnName)) {
                    c[HasHeader] = !String.IsNullOrEmpty(this.HeaderText);
                    c[HasDescription] = !String.IsNullOrEmpty(this.Description);
                    c[HasViewControlMemento] = this.ExtraViewMemento != null && this.ExtraViewMemento.Length > 0;
                }
                return c;
            }
            void IOwnedDataSerializable.SerializeOwnedData(SerializationWriter writer, object context) {
                BitVector32 c = GetSerializationContext();

                writer.WriteOptimized(c);
                if(c[HasViewColumnName]) {
                    writer.WriteOptimized(this.ViewColumnName);
                    if(c[HasHeader])
                        writer.WriteOptimized(this.HeaderText);
                    if(c[HasDescription])
                        writer.WriteOptimized(this.Description);
                    if(c[HasViewControlMemento]) {
                        // The memento is written with its length first; DeserializeOwnedData reads
                        // that length and then exactly that many bytes.
                        writer.WriteOptimized(ExtraViewMemento.Length);
                        writer.WriteBytesDirect(ExtraViewMemento);
                    }
                }
            }

            void IOwnedDataSerializable.DeserializeOwnedData(SerializationReader reader, object context) {
                BitVector32 c = reader.ReadOptimizedBitVector32();

                if(c[HasViewColumnName]) {
                    this.ViewColumnName = reader.ReadOptimizedString();
                    if(c[HasHeader])
                        this.HeaderText = reader.ReadOptimizedString();
                    if(c[HasDescription])
                        this.Description = reader.ReadOptimizedString();
                    if(c[HasViewControlMemento]) {
                        this.ExtraViewMemento = reader.ReadBytesDirect(reader.ReadOptimizedInt32());
                    }
                }
            }

            /// <summary>
            /// Compares all four fields, the memento element by element.
            /// </summary>
            public override bool Equals(object obj) {
                if(!(obj is ExtraViewSettings)) return false;
                ExtraViewSettings Settings = (ExtraViewSettings)obj;

                return Object.Equals(this.HeaderText, Settings.HeaderText) &&
                    Object.Equals(this.Description, Settings.Description) &&
                    Object.Equals(this.ViewColumnName, Settings.ViewColumnName) &&
                    DataBaseSearch.ArrayEquals(this.ExtraViewMemento, Settings.ExtraViewMemento);
            }

            /// <summary>
            /// Leaves out the memento; objects that are equal under Equals still hash equal.
            /// </summary>
            public override int GetHashCode() {
                return (HeaderText == null ? 0 : HeaderText.GetHashCode()) ^
                    (Description == null ? 0 : Description.GetHashCode()) ^
                    (ViewColumnName == null ? 0 : ViewColumnName.GetHashCode());
            }

            /// <summary>
            /// Exposes the memento through a getter and setter pair when one is present, and yields
            /// nothing otherwise.
            /// </summary>
            public IEnumerable<Memento.Memento.Accessor> GetInternalData() {
                if(this.ExtraViewMemento != null)
                    yield return new Memento.Memento.Accessor(
                        () => {
                            return this.ExtraViewMemento;
                        },
                        (byte[] data) => {
                            this.ExtraViewMemento = data;
                        });
            }

            public IEnumerable<NestedDataGetter> GetNestedData() {
                yield break;
            }
        }

        [TypeConverter(typeof(SearchSettingsTypeConverter))]
        public sealed class ExtraControlSettings : IOwnedDataSerializable, ISerializationDataNesting {
            public static ExtraControlSettings Empty {
                get {
                    return new ExtraControlSettings();
                }
            }

            [DefaultValue(null)]
            public string Title { get { return HeaderText; } set { HeaderText = value; } }
            [DefaultValue(null)]
            public string DescriptionText { get { return Description; } set { Description = value; } }
            [DefaultValue(null)]
            public string[] Selections { get { return SelectionDisplayText; } set { SelectionDisplayText = value; } }

            public string HeaderText;
            public string Description;
            public string[] SelectionDisplayText;
            public string[][] SelectionExtraText;
            public int[][] SelectionExtraValues;

            private const int HasHeader = 1;
            private const int HasDescription = 2;
            private const int HasSelectionDisplayText = 4;
            private const int HasSelectionExtraText = 8;
            private const int HasSelectionExtraValues = 16;

            /// <summary>
            /// One flag per field; empty strings and empty arrays count as absent.
            /// </summary>
            BitVector32 GetSerializationContext() {
                return new BitVector32 {
                    [HasHeader] = !String.IsNullOrEmpty(this.HeaderText),
                    [HasDescription] = !String.IsNullOrEmpty(this.Description),
                    [HasSelectionDisplayText] = this.SelectionDisplayText != null && this.SelectionDisplayText.Length > 0,
                    [HasSelectionExtraText] = this.SelectionExtraText != null && this.SelectionExtraText.Length > 0,
                    [HasSelectionExtraValues] = this.SelectionExtraValues != null && this.SelectionExtraValues.Length > 0
                };
            }
            void IOwnedDataSerializable.SerializeOwnedData(SerializationWriter writer, object context) {
                BitVector32 c = GetSerializationContext();

                writer.WriteOptimized(c);
                if(c[HasHeader]) {
                    writer.WriteOptimized(this.HeaderText);
                }

                if(c[HasDescription]) {
                    writer.WriteOptimized(this.Description);
                }
                if(c[HasSelectionDisplayText]) {
                    // Arrays are written with WriteTypedArray and read back with ReadTypedArray,
                    // then cast to the same array type.
                    writer.WriteTypedArray(this.SelectionDisplayText);
                }
                if(c[HasSelectionExtraText]) {
                    writer.WriteTypedArray(this.SelectionExtraText);
                }
                if(c[HasSelectionExtraValues]) {
                    writer.WriteTypedArray(this.SelectionExtraValues);
                }
            }

            void IOwnedDataSerializable.DeserializeOwnedData(SerializationReader reader, object context) {
                BitVector32 c = reader.ReadOptimizedBitVector32();
                if(c[HasHeader])
                    this.HeaderText = reader.ReadOptimizedString();
                if(c[HasDescription])
                    this.Description = reader.ReadOptimizedString();
                if(c[HasSelectionDisplayText])
                    this.SelectionDisplayText = (string[])reader.ReadTypedArray();
                if(c[HasSelectionExtraText])
                    this.SelectionExtraText = (string[][])reader.ReadTypedArray();
                if(c[HasSelectionExtraValues])
                    this.SelectionExtraValues = (int[][])reader.ReadTypedArray();
            }

            /// <summary>
            /// Nested arrays are compared row by row, with ArrayEquals applied to each row.
            /// </summary>
            public override bool Equals(object obj) {
                if(!(obj is ExtraControlSettings)) return false;
                ExtraControlSettings Settings = (ExtraControlSettings)obj;

                return String.Equals(this.HeaderText, Settings.HeaderText) &&
                    String.Equals(this.Description, Settings.Description) &&
                    DataBaseSearch.ArrayEquals<string>(this.SelectionDisplayText, Settings.SelectionDisplayText) &&
                    DataBaseSearch.ArrayEquals<string[]>(this.SelectionExtraText, Settings.SelectionExtraText, DataBaseSearch.ArrayEquals<string>) &&
                    DataBaseSearch.ArrayEquals<int[]>(this.SelectionExtraValues, Settings.SelectionExtraValues, DataBaseSearch.ArrayEquals<int>);
            }

            /// <summary>
            /// XOR of the fields' hashes; absent fields contribute nothing.
            /// </summary>
            public override int GetHashCode() {
                int hash = 0;
                if(this.HeaderText != null) hash ^= this.HeaderText.GetHashCode();
                if(this.Description != null) hash ^= this.Description.GetHashCode();
                if(this.SelectionDisplayText != null) hash ^= DataBaseSearch.ArrayHash(this.SelectionDisplayText);
                if(this.SelectionExtraText != null) hash ^= DataBaseSearch.ArrayHash(this.SelectionExtraText);
                if(this.SelectionExtraValues != null) hash ^= DataBaseSearch.ArrayHash(this.SelectionExtraValues);

                return hash;
            }

            public IEnumerable<Memento.Memento.Accessor> GetInternalData() {
                yield break;
            }

            public IEnumerable<NestedDataGetter> GetNestedData() {
                yield break;
            }
        }

        public sealed class ExtraControlResult : IOwnedDataSerializable, ISerializationDataNesting {
            public string[][] TextResults;
            public int[][] IntResults;

            private const int HasTextResults = 1;
            private const int HasIntResults = 2;


            BitVector32 GetSerializationContext() {
                return new BitVector32 {
                    [HasIntResults] = this.IntResults != null && this.IntResults.Length > 0,
                    [HasTextResults] = this.TextResults != null && this.TextResults.Length > 0
                };
            }
            /// <summary>
            /// Text results are written before int results, and DeserializeOwnedData reads them in
            /// the same order.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context) {
                BitVector32 c = GetSerializationContext();

                writer.WriteOptimized(c);
                if(c[HasTextResults])
                    writer.WriteTypedArray(this.TextResults);
                if(c[HasIntResults])
                    writer.WriteTypedArray(this.IntResults);
            }

            public void DeserializeOwnedData(SerializationReader reader, object context) {
                BitVector32 c = reader.ReadOptimizedBitVector32();
                if(c[HasTextResults])
                    this.TextResults = (string[][])reader.ReadTypedArray();
                if(c[HasIntResults])
                    this.IntResults = (int[][])reader.ReadTypedArray();
            }

            public IEnumerable<Memento.Memento.Accessor> GetInternalData() {
                yield break;
            }

            public IEnumerable<NestedDataGetter> GetNestedData() {
                yield break;
            }
        }

        public sealed class SearchSettingsTypeConverter : System.ComponentModel.ExpandableObjectConverter {
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {

                if(context != null) {
                    // context.Instance is dereferenced, so a context without an instance throws.
                    // Otherwise conversion is offered for the three settings types, whatever
                    // destinationType is.
                    Type t = context.Instance.GetType();
                    if(t == typeof(SearchSettings) || t == typeof(ExtraControlSettings) || t == typeof(ExtraViewSettings)) return true;
                }

                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converting to string gives "Search: ", "View: " or "Control: " followed by the
            /// title, for example "Search: Customers"; all other cases go to the base converter.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
                if(destinationType == typeof(string)) {
                    if(value is SearchSettings) {
                        SearchSettings Ss = (SearchSettings)value;
                        return "Search: " + Ss.HeaderText;
                    }
                    if(value is ExtraViewSettings) {
                        ExtraViewSettings Vs = (ExtraViewSettings)value;
                        return "View: " + Vs.Title;
                    }
                    if(value is ExtraControlSettings) {
                        ExtraControlSettings Cs = (ExtraControlSettings)value;
                        return "Control: " + Cs.Title;
                    }
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// Flag bits of the packed SearchSettings, one bit each.
        /// </summary>
        private const int SS_HasSearchSession = 0x000001;
        private const int SS_HasHeaderText = 0x000002;
        private const int SS_HasDescription = 0x000004;
        private const int SS_HasCombiColumns = 0x000008;
        private const int SS_HasSelectedColumn = 0x000010;
        private const int SS_HasInitialSearchtext = 0x000020;
        private const int SS_HasDropDownBounds = 0x000040;
        private const int SS_HasDropDownMaxSize = 0x000080;
        private const int SS_HasDropDownDescription = 0x000100;
        private const int SS_HasDropDownNewButtonText = 0x000200;
        private const int SS_HasSearchDialogMemento = 0x000400;
        private const int SS_HasExtraSelectionControl = 0x000800;
        private const int SS_HasExtraControlSettings = 0x001000;
        private const int SS_HasExtraDetailView = 0x002000;
        private const int SS_HasExtraDetailViewSettings = 0x004000;
        private const int SS_HasNewButtonSubTypes = 0x008000;

        private const int SS_HasPrimaryKey = 0x010000;
        private const int SS_HasBehavior = 0x020000;
        private const int SS_HasPreselect = 0x040000;

        /// <summary>
        /// These Is… bits carry the boolean values themselves rather than presence.
        /// </summary>
        private const int SS_IsEditButtonEnabled = 0x080000;
        private const int SS_IsInitWithFullSet = 0x100000;
        private const int SS_IsInitWithFullSetVisible = 0x200000;
        private const int SS_HasPluginColor = 0x400000;

        /// <summary>
        /// Most bits are set only when a session exists, and dependent bits only under their parent
        /// bit; UnpackSettings follows the same nesting.
        /// </summary>
        private static BitVector32 GetSettingPackingState(SearchSettings Settings) {
            BitVector32 c = new BitVector32();
            if(c[SS_HasSearchSession] = Settings.SearchSession != null) {
                // A PrimaryKey of -1 marks that there is no key.
                c[SS_HasPrimaryKey] = Settings.PrimaryKey != -1;
                c[SS_HasHeaderText] = !String.IsNullOrEmpty(Settings.HeaderText);
                c[SS_HasDescription] = !String.IsNullOrEmpty(Settings.Description);
                c[SS_HasCombiColumns] = Settings.CombiColumns != null && Settings.CombiColumns.Length > 0;
                if(c[SS_HasSelectedColumn] = !String.IsNullOrEmpty(Settings.SelectedColumn)) {
                    c[SS_HasInitialSearchtext] = !String.IsNullOrEmpty(Settings.InitialSearchtext);
                }
                if(c[SS_HasDropDownBounds] = Settings.Bounds_DropDownMode != Rectangle.Empty) {
                    c[SS_HasDropDownMaxSize] = Settings.MaxSize_DropDownMode != Size.Empty;
                    c[SS_HasDropDownDescription] = !String.IsNullOrEmpty(Settings.Description_DropDownMode);
                    c[SS_HasDropDownNewButtonText] = !String.IsNullOrEmpty(Settings.NewButtonText_DropDownMode);
                }
                c[SS_HasSearchDialogMemento] = Settings.SearchDialogMemento != null && Settings.SearchDialogMemento.Length > 0;
                if(c[SS_HasExtraSelectionControl] = Settings.ExtraSelectionControl != SearchSettings.ExtraSelection.None) {
                    c[SS_HasExtraControlSettings] = !Settings.ExtraControlInitSettings.Equals(ExtraControlSettings.Empty);
                }
                if(c[SS_HasExtraDetailView] = Settings.ExtraDetailView != SearchSettings.ExtraView.None) {
                    c[SS_HasExtraDetailViewSettings] = !Settings.ExtraDetailInitSettings.Equals(ExtraViewSettings.Empty);
                }
                c[SS_HasNewButtonSubTypes] = Settings.NewButtonSubTypes != null && Settings.NewButtonSubTypes.Length > 0;
                c[SS_HasBehavior] = Settings.SearchBehavior != SearchSettings.Behavior.Search;
                // Preselect is cast to SqlConditionObject<bool>; null or a constant TRUE is not
                // packed.
                c[SS_HasPreselect] = !DbConditions.SqlConditionObject<bool>.IsNullOrTRUE((DbConditions.SqlConditionObject<bool>)Settings.Preselect);
                c[SS_IsEditButtonEnabled] = Settings.UseEditButton;
                c[SS_IsInitWithFullSet] = Settings.InitWithFullSet;
                c[SS_IsInitWithFullSetVisible] = Settings.InitWithFullSetVisible;
                c[SS_HasPluginColor] = Settings.CallingPluginColor.HasValue;
            }
            return c;
        }


        /// <summary>
        /// Writes the flag word, then the fields in a fixed order under their bits; UnpackSettings
        /// must read in that same order.
        /// </summary>
        private static byte[] PackSettings(SearchSettings Settings) {

            using(SerializationWriter Packer = new SerializationWriter()) {
                BitVector32 c = GetSettingPackingState(Settings);
                Packer.WriteOptimized(c);
                if(c[SS_HasSearchSession]) {
                    // The session object itself is written with WriteObject.
                    Packer.WriteObject(Settings.SearchSession);
                    if(c[SS_HasPrimaryKey])
                        Packer.WriteOptimized(Settings.PrimaryKey);

                    if(c[SS_HasHeaderText])
                        Packer.WriteOptimized(Settings.HeaderText);
                    if(c[SS_HasDescription])
                        Packer.WriteOptimized(Settings.Description);
                    if(c[SS_HasCombiColumns])
                        Packer.WriteTypedArray(Settings.CombiColumns);
                    if(c[SS_HasSelectedColumn]) {
                        Packer.WriteOptimized(Settings.SelectedColumn);
                        if(c[SS_HasInitialSearchtext])
                            Packer.WriteOptimized(Settings.InitialSearchtext);
                    }
                    if(c[SS_HasDropDownBounds]) {
                        // X and Y use the fixed-width Write, while width and height use the
                        // optimized form; the reader matches this with ReadInt32 and
                        // ReadOptimizedInt32.
                        Packer.Write(Settings.Bounds_DropDownMode.X);
                        Packer.Write(Settings.Bounds_DropDownMode.Y);
                        Packer.WriteOptimized(Settings.Bounds_DropDownMode.Width);
                        Packer.WriteOptimized(Settings.Bounds_DropDownMode.Height);
                        if(c[SS_HasDropDownMaxSize]) {
                            Packer.WriteOptimized(Settings.MaxSize_DropDownMode.Width);
                            Packer.WriteOptimized(Settings.MaxSize_DropDownMode.Height);
                        }
                        if(c[SS_HasDropDownDescription])
                            Packer.WriteOptimized(Settings.Description_DropDownMode);
                        if(c[SS_HasDropDownNewButtonText])
                            Packer.WriteOptimized(Settings.NewButtonText_DropDownMode);
                    }
                    if(c[SS_HasSearchDialogMemento]) {
                        Packer.WriteOptimized(Settings.SearchDialogMemento.Length);
                        Packer.WriteBytesDirect(Settings.SearchDialogMemento);
                    }
                    if(c[SS_HasExtraSelectionControl]) {
                        // Enum values are written as their int values.
                        Packer.WriteOptimized((int)Settings.ExtraSelectionControl);
                        if(c[SS_HasExtraControlSettings])
                            ((IOwnedDataSerializable)Settings.ExtraControlInitSettings).SerializeOwnedData(Packer, null);
                    }
                    if(c[SS_HasExtraDetailView]) {
                        Packer.WriteOptimized((int)Settings.ExtraDetailView);
                        if(c[SS_HasExtraDetailViewSettings])
                            ((IOwnedDataSerializable)Settings.ExtraDetailInitSettings).SerializeOwnedData(Packer, null);
                    }
                    if(c[SS_HasNewButtonSubTypes])
                        Packer.WriteTypedArray(Settings.NewButtonSubTypes);
                    if(c[SS_HasBehavior])
                        Packer.WriteOptimized((int)Settings.SearchBehavior);
                    if(c[SS_HasPreselect])
                        Packer.WriteObject(Settings.Preselect);
                    if(c[SS_HasPluginColor])
                        Packer.Write(Settings.CallingPluginColor.Value.ToArgb());
                }

                return Packer.ToArray();
            }
        }

        public static SearchSettings UnpackSettings(byte[] PackedSettings) {
            using(SerializationReader Unpack = new SerializationReader(PackedSettings)) {
                ISession tmp_SearchSession = null;
                // Assigned only in the session branch, which is the only place it is used.
                int tmp_PrimaryKey;
                string tmp_HeaderText = null;
                string tmp_Description = null;
                string[] tmp_CombiColumns = null;
                string tmp_SelectedColumn = null;
                string tmp_InitialSearchtext = null;
                Rectangle tmp_Bounds_DropDownMode = Rectangle.Empty;
                Size tmp_MaxSize_DropDownMode = Size.Empty;
                string tmp_Description_DropDownMode = null;
                string tmp_NewButtonText_DropDownMode = null;
                byte[] tmp_SearchDialogMemento = null;
                SearchSettings.ExtraSelection tmp_ExtraSelectionControl = SearchSettings.ExtraSelection.None;
                ExtraControlSettings tmp_ExtraControlInitSettings = new ExtraControlSettings();
                SearchSettings.ExtraView tmp_ExtraDetailView = SearchSettings.ExtraView.None;
                ExtraViewSettings tmp_ExtraDetailInitSettings = new ExtraViewSettings();
                string[] tmp_NewButtonSubTypes = null;
                SearchSettings.Behavior tmp_SearchBehavior = SearchSettings.Behavior.Search;


                BitVector32 c = Unpack.ReadOptimizedBitVector32();
                // The boolean bits are read before the session check, so they survive even when no
                // session was packed.
                bool tmp_InitWithFullSetVisible = c[SS_IsInitWithFullSetVisible];
                bool tmp_InitWithFullSet = c[SS_IsInitWithFullSet];
                bool tmp_UseEditButton = c[SS_IsEditButtonEnabled];
                if(c[SS_HasSearchSession]) {
                    tmp_SearchSession = (ISession)Unpack.ReadObject();
                    if(c[SS_HasPrimaryKey])
                        tmp_PrimaryKey = Unpack.ReadOptimizedInt32();
                    else
                        tmp_PrimaryKey = -1;


                    if(c[SS_HasHeaderText])
                        tmp_HeaderText = Unpack.ReadOptimizedString();
                    if(c[SS_HasDescription])
                        tmp_Description = Unpack.ReadOptimizedString();
                    if(c[SS_HasCombiColumns])
                        tmp_CombiColumns = (string[])Unpack.ReadTypedArray();
                    if(c[SS_HasSelectedColumn]) {
                        tmp_SelectedColumn = Unpack.ReadOptimizedString();
                        if(c[SS_HasInitialSearchtext])
                            tmp_InitialSearchtext = Unpack.ReadOptimizedString();
                    }
                    if(c[SS_HasDropDownBounds]) {
                        // C# evaluates arguments left to right, which matches the write order X,
                        // Y, width, height.
                        tmp_Bounds_DropDownMode = new Rectangle(Unpack.ReadInt32(), Unpack.ReadInt32(), Unpack.ReadOptimizedInt32(), Unpack.ReadOptimizedInt32());
                        if(c[SS_HasDropDownMaxSize])
                            tmp_MaxSize_DropDownMode = new Size(Unpack.ReadOptimizedInt32(), Unpack.ReadOptimizedInt32());
                        if(c[SS_HasDropDownDescription])
                            tmp_Description_DropDownMode = Unpack.ReadOptimizedString();
                        if(c[SS_HasDropDownNewButtonText])
                            tmp_NewButtonText_DropDownMode = Unpack.ReadOptimizedString();
                    }
                    if(c[SS_HasSearchDialogMemento])
                        tmp_SearchDialogMemento = Unpack.ReadBytesDirect(Unpack.ReadOptimizedInt32());
                    if(c[SS_HasExtraSelectionControl]) {
                        tmp_ExtraSelectionControl = (SearchSettings.ExtraSelection)Unpack.ReadOptimizedInt32();
                        if(c[SS_HasExtraControlSettings]) {
                            IOwnedDataSerializable ExtraControlInitSettings_Temp = new ExtraControlSettings();
                            ExtraControlInitSettings_Temp.DeserializeOwnedData(Unpack, null);
                            tmp_ExtraControlInitSettings = (ExtraControlSettings)ExtraControlInitSettings_Temp;
                        }
                    }
                    if(c[SS_HasExtraDetailView]) {
                        tmp_ExtraDetailView = (SearchSettings.ExtraView)Unpack.ReadOptimizedInt32();
                        if(c[SS_HasExtraDetailViewSettings]) {
                            IOwnedDataSerializable ExtraDetailInitSettings_Temp = new ExtraViewSettings();
                            ExtraDetailInitSettings_Temp.DeserializeOwnedData(Unpack, null);
                            tmp_ExtraDetailInitSettings = (ExtraViewSettings)ExtraDetailInitSettings_Temp;
                        }
                    }
                    if(c[SS_HasNewButtonSubTypes])
                        tmp_NewButtonSubTypes = (string[])Unpack.ReadTypedArray();
                    if(c[SS_HasBehavior])
                        tmp_SearchBehavior = (SearchSettings.Behavior)Unpack.ReadOptimizedInt32();

                    SqlConditionObject tmp_Preselect = null;
                    // Preselect is read back as a SqlConditionObject<bool>.
                    if(c[SS_HasPreselect])
                        tmp_Preselect = (SqlConditionObject<bool>)Unpack.ReadObject();
                    Nullable<Color> tmp_CallingPluginColor;
                    if(c[SS_HasPluginColor])
                        tmp_CallingPluginColor = Color.FromArgb(Unpack.ReadInt32());
                    else
                        tmp_CallingPluginColor = null;


                    return new SearchSettings {
                        InitWithFullSetVisible = tmp_InitWithFullSetVisible,
                        InitWithFullSet = tmp_InitWithFullSet,
                        UseEditButton = tmp_UseEditButton,

                        SearchSession = tmp_SearchSession,
                        PrimaryKey = tmp_PrimaryKey,
                        HeaderText = tmp_HeaderText,
                        Description = tmp_Description,
                        CombiColumns = tmp_CombiColumns,
                        SelectedColumn = tmp_SelectedColumn,
                        InitialSearchtext = tmp_InitialSearchtext,
                        Bounds_DropDownMode = tmp_Bounds_DropDownMode,
                        MaxSize_DropDownMode = tmp_MaxSize_DropDownMode,
                        Description_DropDownMode = tmp_Description_DropDownMode,
                        NewButtonText_DropDownMode = tmp_NewButtonText_DropDownMode,
                        SearchDialogMemento = tmp_SearchDialogMemento,
                        ExtraSelectionControl = tmp_ExtraSelectionControl,
                        ExtraControlInitSettings = tmp_ExtraControlInitSettings,
                        ExtraDetailView = tmp_ExtraDetailView,
                        ExtraDetailInitSettings = tmp_ExtraDetailInitSettings,
                        NewButtonSubTypes = tmp_NewButtonSubTypes,
                        SearchBehavior = tmp_SearchBehavior,
                        Preselect = tmp_Preselect,
                        CallingPluginColor = tmp_CallingPluginColor
                    };
                } else {
                    // Without a session only the three flags are set, and PrimaryKey stays at 0
                    // here, not -1.
                    return new SearchSettings {
                        InitWithFullSetVisible = tmp_InitWithFullSetVisible,
                        InitWithFullSet = tmp_InitWithFullSet,
                        UseEditButton = tmp_UseEditButton
                    };
                }
            }
        }

        private const int SRm_HasGUIRemote = 0x000001;
        private const int SRm_HasAction = 0x000002;
        private const int SRm_HasActionSubType = 0x000004;
        private const int SRm_HasSearchText = 0x000008;
        private const int SRm_HasSearchColumn = 0x000010;
        private const int SRm_HasHighlightColumn = 0x000020;

        /// <summary>
        /// SearchText and HighlightColumn are packed when not null, so an empty string is kept;
        /// SearchColumn is packed only when non-empty, and ActionSubType only when above 0.
        /// </summary>
        private static BitVector32 GetRemoterPackingState(SearchRemoting Remoter) {
            return new BitVector32 {
                [SRm_HasGUIRemote] = Remoter.GUIRemote != GUIRemoting.None,
                [SRm_HasAction] = Remoter.Action != RequestedAction.None,
                [SRm_HasActionSubType] = Remoter.ActionSubType > 0,
                [SRm_HasSearchText] = Remoter.SearchText != null,
                [SRm_HasSearchColumn] = !String.IsNullOrEmpty(Remoter.SearchColumn),
                [SRm_HasHighlightColumn] = Remoter.HighlightColumn != null,
            };
        }
        public static byte[] PackRemoter(SearchRemoting Remoter) {

            using(SerializationWriter Packer = new SerializationWriter()) {
                BitVector32 c = GetRemoterPackingState(Remoter);
                // The flag word comes first, and the fields follow in the order UnpackRemoter
                // reads them.
                Packer.WriteOptimized(c);
                if(c[SRm_HasGUIRemote])
                    Packer.WriteOptimized((int)Remoter.GUIRemote);
                if(c[SRm_HasAction])
                    Packer.WriteOptimized((int)Remoter.Action);
                if(c[SRm_HasActionSubType])
                    Packer.WriteOptimized(Remoter.ActionSubType);
                if(c[SRm_HasSearchText])
                    Packer.WriteOptimized(Remoter.SearchText);
                if(c[SRm_HasSearchColumn])
                    Packer.WriteOptimized(Remoter.SearchColumn);
                if(c[SRm_HasHighlightColumn])
                    Packer.WriteOptimized(Remoter.HighlightColumn);
                return Packer.ToArray();
            }
        }
        public static SearchRemoting UnpackRemoter(byte[] PackedResult) {
            // GUI remote and action fields that were not packed are set to None; strings that were
            // not packed stay null.
            SearchRemoting Remoter = new SearchRemoting();
            using(SerializationReader Unpack = new SerializationReader(PackedResult)) {

                BitVector32 c = Unpack.ReadOptimizedBitVector32();
                if(c[SRm_HasGUIRemote])
                    Remoter.GUIRemote = (GUIRemoting)Unpack.ReadOptimizedInt32();
                else
                    Remoter.GUIRemote = GUIRemoting.None;
                if(c[SRm_HasAction])
                    Remoter.Action = (RequestedAction)Unpack.ReadOptimizedInt32();
                else
                    Remoter.Action = RequestedAction.None;
                if(c[SRm_HasActionSubType])
                    Remoter.ActionSubType = Unpack.ReadOptimizedInt32();
                if(c[SRm_HasSearchText])
                    Remoter.SearchText = Unpack.ReadOptimizedString();
                if(c[SRm_HasSearchColumn])
                    Remoter.SearchColumn = Unpack.ReadOptimizedString();
                if(c[SRm_HasHighlightColumn])
                    Remoter.HighlightColumn = Unpack.ReadOptimizedString();
                return Remoter;
            }
        }

        #endregion

        #region Remote Search Call Result

        private const int SR_HasResultSet = 0x00001;
        private const int SR_HasAction = 0x00002;
        private const int SR_HasActionSubType = 0x00004;
        private const int SR_HasExtraControlResult = 0x00008;
        private const int SR_HasSearchDialogMemento = 0x00010;
        private const int SR_HasExtraViewMemento = 0x00020;
        private const int SR_HasSearchText = 0x00040;
        private const int SR_HasSearchColumn = 0x00080;
        private const int SR_IsInitWithFullSet = 0x00100;
        private const int SR_HasSortString = 0x00200;

        /// <summary>
        /// Action is packed only when it is not Cancel, so Cancel is the implicit value; a default
        /// reply with Action None is therefore packed explicitly.
        /// </summary>
        private static BitVector32 GetResultPackingState(SearchResultInfos Result) {
            return new BitVector32 {
                [SR_HasResultSet] = Result.ResultSet != null,
                [SR_HasAction] = Result.Action != RequestedAction.Cancel,
                [SR_HasActionSubType] = Result.ActionSubType > 0,
                [SR_HasExtraControlResult] = Result.ExtraControlResult != null,
                [SR_HasSearchDialogMemento] = Result.SearchDialogMemento != null && Result.SearchDialogMemento.Length > 0,
                [SR_HasExtraViewMemento] = Result.ExtraViewMemento != null && Result.ExtraViewMemento.Length > 0,
                [SR_HasSearchText] = !String.IsNullOrEmpty(Result.SearchText),
                [SR_HasSearchColumn] = !String.IsNullOrEmpty(Result.SearchColumn),
                [SR_IsInitWithFullSet] = Result.InitWithFullSet,
                [SR_HasSortString] = !string.IsNullOrEmpty(Result.SortString)
            };
        }

        public static byte[] PackResult(SearchResultInfos Result) {

            using(SerializationWriter Packer = new SerializationWriter()) {
                BitVector32 c = GetResultPackingState(Result);
                Packer.WriteOptimized(c);
                if(c[SR_HasResultSet]) {
                    Packer.WriteObject(Result.ResultSet);
                    // The remote call is registered with .NET Remoting, and its ObjRef is written
                    // right after the data set.
                    ObjRef remoteCall = RemotingServices.Marshal(Result.RemoteCall, null, typeof(RemoteSearchSessionCall));
                    Packer.WriteObject(remoteCall);
                }
                if(c[SR_HasAction])
                    Packer.WriteOptimized((int)Result.Action);
                if(c[SR_HasActionSubType])
                    Packer.WriteOptimized(Result.ActionSubType);
                // Written through the interface; UnpackResult reads it back as ExtraControlResult.
                if(c[SR_HasExtraControlResult])
                    Result.ExtraControlResult.SerializeOwnedData(Packer, null);
                if(c[SR_HasSearchDialogMemento]) {
                    Packer.WriteOptimized(Result.SearchDialogMemento.Length);
                    Packer.WriteBytesDirect(Result.SearchDialogMemento);
                }
                if(c[SR_HasExtraViewMemento]) {
                    Packer.WriteOptimized(Result.ExtraViewMemento.Length);
                    Packer.WriteBytesDirect(Result.ExtraViewMemento);
                }
                if(c[SR_HasSearchText])
                    Packer.WriteOptimized(Result.SearchText);
                if(c[SR_HasSearchColumn])
                    Packer.WriteOptimized(Result.SearchColumn);
                if(c[SR_HasSortString])
                    Packer.WriteOptimized(Result.SortString);
                return Packer.ToArray();
            }
        }
        public static SearchResultInfos UnpackResult(byte[] PackedResult) {
            SearchResultInfos Result = new SearchResultInfos();
            using(SerializationReader Unpack = new SerializationReader(PackedResult)) {

                BitVector32 c = Unpack.ReadOptimizedBitVector32();
                // Read first because it is a flag bit, not a field.
                Result.InitWithFullSet = c[SR_IsInitWithFullSet];
                if(c[SR_HasResultSet]) {
                    Result.ResultSet = (FastSerializableDataSet)Unpack.ReadObject();
                    Result.RemoteCall = (RemoteSearchSessionCall)Unpack.ReadObject();
                }
                // Without the action bit, the reply is a Cancel.
                if(c[SR_HasAction])
                    Result.Action = (RequestedAction)Unpack.ReadOptimizedInt32();
                else
                    Result.Action = RequestedAction.Cancel;
                if(c[SR_HasActionSubType])
                    Result.ActionSubType = Unpack.ReadOptimizedInt32();
                if(c[SR_HasExtraControlResult]) {
                    Result.ExtraControlResult = new ExtraControlResult();
                    Result.ExtraControlResult.DeserializeOwnedData(Unpack, null);
                }
                if(c[SR_HasSearchDialogMemento])
                    Result.SearchDialogMemento = Unpack.ReadBytesDirect(Unpack.ReadOptimizedInt32());
                if(c[SR_HasExtraViewMemento])
                    Result.ExtraViewMemento = Unpack.ReadBytesDirect(Unpack.ReadOptimizedInt32());
                if(c[SR_HasSearchText])
                    Result.SearchText = Unpack.ReadOptimizedString();
                if(c[SR_HasSearchColumn])
                    Result.SearchColumn = Unpack.ReadOptimizedString();
                if(c[SR_HasSortString])
                    Result.SortString = Unpack.ReadOptimizedString();

                return Result;
            }
        }
        #endregion
    }
}
