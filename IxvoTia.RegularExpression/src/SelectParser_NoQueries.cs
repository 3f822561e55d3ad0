namespace IxvoTia.RegularExpression
{
    using System.Collections;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Custom Regex derived class to match<br />
    /// SELECT [tablename].[fieldname] (AS [fieldalias])?(,[tablename].[fieldname] (AS [fieldalias])?)* FROM [table] (AS [tablealias])?<br />
    /// (<br />
    ///     \(* <br />
    ///     (LEFT|INNER|RIGHT) JOIN [jointable] (AS [jointablealias])? ON <br />
    ///     [tablename].[fieldname] = [tablename].[fieldname](\))?<br />
    /// )*
    /// </summary>
    internal class SelectParser_NoQueriesFactory45 : RegexRunnerFactory
    {
        /// <summary>
        /// Creates an instance of a SelectParser_NoQueriesRunner45 object
        /// </summary>
        /// <returns>A reference to a new Regex Runner object</returns>
        protected override RegexRunner CreateInstance() { return new SelectParser_NoQueriesRunner45(); }
    }

    /// <summary>
    /// Custom Regex derived class to match<br />
    /// SELECT [tablename].[fieldname] (AS [fieldalias])?(,[tablename].[fieldname] (AS [fieldalias])?)* FROM [table] (AS [tablealias])?<br />
    /// (<br />
    ///     \(* <br />
    ///     (LEFT|INNER|RIGHT) JOIN [jointable] (AS [jointablealias])? ON <br />
    ///     [tablename].[fieldname] = [tablename].[fieldname](\))?<br />
    /// )*
    /// </summary>
    public class SelectParser_NoQueries : Regex
    {
        /// <summary>
        /// Creates and initializes an instance of the SelectParser_NoQueries class.
        /// </summary>
        public SelectParser_NoQueries()
        {
            // FieldAlias, JoinTableAlias and the two JoinSubSelectCondition groups sometimes match
            // an empty alternative. That keeps every field and join contributing exactly one
            // capture, so the Nth capture of one group lines up with the Nth capture of another,
            // and an unaliased or unfiltered entry shows up as an empty string.
            this.pattern = "^(?>SELECT\\s(?>((?>(?<Field>(?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\]))(\\sAS\\s(?>\\[(?<FieldAlias>(?>\\w(" +
                    "\\s?\\w)*))\\]|(?<FieldAlias>(?>\\w+)))|(?<FieldAlias>))),)*)(?>(?<Field>(?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s" +
                    "?\\w)*)\\]))(\\sAS\\s(?>\\[(?<FieldAlias>(?>\\w(\\s?\\w)*))\\]|(?<FieldAlias>(?>\\w+)))|(?<FieldAlias>)))\\sFROM\\s)" +
                    "\\(*(?<Tables>((?>\\[(?<MainTable>(?>\\w(\\s?\\w)*))\\])(\\sAS\\s(?>\\[(?<MainTableAlias>(?>\\w(\\s?\\w)*))\\]))?)(\\s" +
                    "(?>(?<JoinType>LEFT|INNER|RIGHT))\\sJOIN\\s((?>(?>((?>\\[(?<JoinTable>(?>\\w(\\s?\\w)*))(?<JoinSubSelectConditionFi" +
                    "eld>)(?<JoinSubSelectConditionValue>)\\])|(?>\\(SELECT\\s\\*\\sFROM\\s\\[(?<JoinTable>(?>\\w(\\s?\\w)*))\\]\\sWHER" +
                    "E\\s(?<JoinSubSelectConditionField>(\\[(?>\\w(\\s?\\w)*)\\])|((?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\])" +
                    "))=(?<JoinSubSelectConditionValue>(?>\\d+))\\))))((?>\\sAS\\s(?>\\[(?<JoinTableAlias>(?>\\w(\\s?\\w)*))\\]))|(?<Jo" +
                    "inTableAlias>)))\\sON\\s(?<ParentKey>(?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\]))\\s=\\s(?<ChildKey>(?>" +
                    "\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\])))\\)?)*)$";
            // ExplicitCapture keeps the many plain parentheses in the pattern from becoming
            // numbered groups. That is why capsize stays at 13, with only the named groups plus
            // group 0.
            this.roptions = RegexOptions.ExplicitCapture;
            // Minus 10000 ticks equals Regex.InfiniteMatchTimeout, so the parameterless instance
            // never times out. Use the TimeSpan constructor to bound matching.
            this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
            this.factory = new SelectParser_NoQueriesFactory45();
            this.capnames = new Hashtable();
            // Each capnames entry must carry the same number as that name's slot in capslist,
            // because Groups["FieldAlias"] resolves through this table to the index stored in each
            // Match.
            this.capnames.Add("JoinSubSelectConditionField", 8);
            this.capnames.Add("JoinType", 6);
            this.capnames.Add("ParentKey", 11);
            this.capnames.Add("FieldAlias", 2);
            this.capnames.Add("JoinTableAlias", 10);
            this.capnames.Add("0", 0);
            this.capnames.Add("JoinSubSelectConditionValue", 9);
            this.capnames.Add("Field", 1);
            this.capnames.Add("MainTable", 4);
            this.capnames.Add("JoinTable", 7);
            this.capnames.Add("ChildKey", 12);
            this.capnames.Add("Tables", 3);
            this.capnames.Add("MainTableAlias", 5);
            this.capslist = new string[13];
            this.capslist[0] = "0";
            this.capslist[1] = "Field";
            this.capslist[2] = "FieldAlias";
            this.capslist[3] = "Tables";
            this.capslist[4] = "MainTable";
            this.capslist[5] = "MainTableAlias";
            this.capslist[6] = "JoinType";
            this.capslist[7] = "JoinTable";
            this.capslist[8] = "JoinSubSelectConditionField";
            this.capslist[9] = "JoinSubSelectConditionValue";
            this.capslist[10] = "JoinTableAlias";
            this.capslist[11] = "ParentKey";
            this.capslist[12] = "ChildKey";
            // This must equal the length of capslist and exceed the highest group number.
            this.capsize = 13;
            // Call this last, after every capture field is assigned.
            InitializeReferences();
        }

        /// <summary>
        /// Creates and initializes an instance of the SelectParser_NoQueries class.
        /// </summary>
        /// <param name="matchTimeout">The maximum time a single match may take.</param>
        public SelectParser_NoQueries(System.TimeSpan matchTimeout)
            : this()
        {
            // Validate the timeout
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            // ValidateMatchTimeout throws ArgumentOutOfRangeException for a zero, negative or too
            // large value unless it is InfiniteMatchTimeout, so this line is reached only with an
            // accepted timeout.
            this.internalMatchTimeout = matchTimeout;
        }
    }
}
