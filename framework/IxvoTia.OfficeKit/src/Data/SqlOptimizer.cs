/*
 * Rewrites SQL text for a target database with one regular expression whose named groups mark
 * fragments to swap, such as CURRENT_TIMESTAMP, nvarchar(MAX) and @name parameters for MS Access
 * and true/false literals for SQL Server. GetOptimizer hands out one instance per database type.
 * Its constructor sets up the expression and a table mapping group numbers to replacement text.
 * Optimize runs Replace with SqlOptimize as the evaluator and caches each result per database type
 * and statement in a static dictionary. The instance registry and the cache are both guarded by
 * the single static SyncLock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.OleDb;

namespace IxvoTia.OfficeKit.Data
{
    public sealed class SqlOptimizer
    {
        private static Dictionary<DataBaseTypes, SqlOptimizer> Singletons = new Dictionary<DataBaseTypes, SqlOptimizer>();
        
        /// <summary>
        /// Lookup and creation happen under one lock, so concurrent callers asking for the same
        /// database type receive the same instance.
        /// </summary>
        public static SqlOptimizer GetOptimizer(DataBaseTypes DbType)
        {
            SqlOptimizer Optimizer;

            lock (SyncLock)
            {
                if (!Singletons.TryGetValue(DbType, out Optimizer))
                {
                    Optimizer = new SqlOptimizer(DbType);
                    Singletons[DbType] = Optimizer;
                }
            }

            return Optimizer;                
        }

        public DataBaseTypes Type { get; private set; }



        #region Replacements

        #region MS-Access
        private const string cTime = "time";
        private const string cParam = "param";
        private const string cMemo = "memo";

        private const string rTime = "(?<time>CURRENT_TIMESTAMP)";
        private const string rParam = "(?<param>@\\w+)";
        private const string rMemo = "(?<memo>(nvarchar\\(MAX\\))|(nvarchar\\(max\\)))";

        /// <summary>
        /// Each row holds a group name, the pattern defining that group and its replacement text.
        /// The name must equal the group name inside the pattern, because the constructor pairs
        /// rows with regex groups by name.
        /// </summary>
        string[][] MSAccessReplacments = new string[][] 
        { 
            new string[] { cTime, rTime, "Date() & \" \" & Time()"}, 
            new string[] { cMemo, rMemo, "Memo" } 
        };
        #endregion

        #region OleDb
        string[][] OleDbReplacements = new string[][]
        { 
            new string[] { cParam, rParam, "?"} 
        };
        #endregion

        #region SQL-Server
        private const string cBit_true = "bitTrue";
        private const string cBit_false = "bitFalse";
        private const string cBool = "bool";

        /// <summary>
        /// Matches true or false in any of three casings only when preceded by whitespace, =, &gt;
        /// or ( and followed by whitespace, =, &lt;, ) or the end of the text. So "WHERE
        /// Active=true" becomes "WHERE Active=1", while the True inside an identifier like IsTrue
        /// is left alone.
        /// </summary>
        private const string rBit_true = "(?<=\\s|[\\=\\>\\(])((?<bitTrue>(True|true|TRUE))|(?<bitFalse>(False|false|FALSE)))(?=\\s|[\\=\\<\\)]|$)";

        string[][] SqlServerReplacements = new string[][]
        {
            new string[] { cBit_true,   rBit_true,  "1"},
            new string[] { cBit_false,  null,       "0"},
        };
        #endregion

        #endregion

        private Regex Replacer;
        private string[] Replacements; 

        private SqlOptimizer(DataBaseTypes Type)
        {
            this.Type = Type;
            switch (Type)
            {

                case DataBaseTypes.MSAccess:
                    // MS Access uses its own rows plus the OleDb row, which turns @name parameters
                    // into positional ? markers.
                    List<string[]> Replacements = new List<string[]>(MSAccessReplacments);
                    Replacements.AddRange(OleDbReplacements);
                    this.Replacer = new IxvoTia.RegularExpression.SqlOptimizer_MSAccess();

                    if ((this.Replacer == null) && (Replacements != null))
                    {
                        StringBuilder Exp = new StringBuilder();
                        Exp.Append(Replacements[0][1]);
                        
                        for (int i = 1; i < Replacements.Count; i++)
                        {
                            string newExp = Replacements[i][1];
                            if (!string.IsNullOrEmpty(newExp))
                            {
                                Exp.Append("|");
                                Exp.Append(newExp);
                            }
                        }

                        this.Replacer = new Regex(Exp.ToString(), RegexOptions.ExplicitCapture);
                    }




                    // GetGroupNumbers also yields group 0, whose name "0" matches no row and is
                    // skipped. For each named group the list is padded with empty strings up to
                    // the group's number, so SqlOptimize can index Replacements directly by group
                    // number.
                    int[] GroupIds = this.Replacer.GetGroupNumbers();
                    List<string> opReplacements = new List<string>();

                    foreach (int id in GroupIds)
                    {
                        int idx = Replacements.FindIndex(
                            delegate(string[] Testee)
                            {
                                return (Testee[0] == this.Replacer.GroupNameFromNumber(id));
                            }
                        );

                        if (idx >= 0)
                        {
                            while (id >= opReplacements.Count)
                                opReplacements.Add(string.Empty);

                            opReplacements[id] = Replacements[idx][2];
                        }
                    }

                    this.Replacements = opReplacements.ToArray();

                    break;

                case DataBaseTypes.SqlServer:

                    // Replacer is still null at this point, so the SQL Server expression is always
                    // built from the rows, joined with | in row order.
                    List<string[]> sqlServerReplacements = new List<string[]>(SqlServerReplacements);
                    
                    if ((this.Replacer == null) && (sqlServerReplacements != null))
                    {
                        StringBuilder Exp = new StringBuilder();
                        Exp.Append(sqlServerReplacements[0][1]);

                        for (int i = 1; i < sqlServerReplacements.Count; i++)
                        {
                            string newExp = sqlServerReplacements[i][1];
                            if (!string.IsNullOrEmpty(newExp))
                            {
                                Exp.Append("|");
                                Exp.Append(newExp);
                            }
                        }

                        this.Replacer = new Regex(Exp.ToString(), RegexOptions.ExplicitCapture);
                    }




                    int[] sqlGroupIds = this.Replacer.GetGroupNumbers();
                    List<string> sqlReplacements = new List<string>();

                    foreach (int id in sqlGroupIds)
                    {
                        int idx = sqlServerReplacements.FindIndex(
                            delegate(string[] Testee)
                            {
                                return (Testee[0] == this.Replacer.GroupNameFromNumber(id));
                            }
                        );

                        if (idx >= 0)
                        {
                            while (id >= sqlReplacements.Count)
                                sqlReplacements.Add(string.Empty);

                            sqlReplacements[id] = sqlServerReplacements[idx][2];
                        }
                    }

                    this.Replacements = sqlReplacements.ToArray();

                    break;

                // Oracle leaves Replacer null, so Optimize returns its statements unchanged.
                case DataBaseTypes.Oracle:
                    break;
            }
        }

        private static object SyncLock = new object();
        private static Dictionary<Tuple<DataBaseTypes, string>, optimizedInfo> analyseCache = new Dictionary<Tuple<DataBaseTypes, string>, optimizedInfo>();


        private class optimizedInfo
        {
            public optimizedInfo(string optimizedSql)
            {
                this.optimizedSql = optimizedSql;
            }

            public string optimizedSql { get; private set; } 

            public int cnt = 0; //debug info for statistics
        }


        /// <summary>
        /// Lookup and insert happen under one lock, so a statement is rewritten at most once per
        /// database type, and later calls just return the cached text and raise cnt.
        /// </summary>
        public string Optimize(string SqlStatement)
        {
            if (this.Replacer == null)
                return SqlStatement;

            lock (SyncLock)
            {
                optimizedInfo cachedValue; 
                if (analyseCache.TryGetValue(new Tuple<DataBaseTypes, string>(Type, SqlStatement), out cachedValue))
                {
                    cachedValue.cnt++;
                    return cachedValue.optimizedSql;
                }

                string sqlOptimized = Replacer.Replace(SqlStatement, new MatchEvaluator(SqlOptimize));

                analyseCache.Add(new Tuple<DataBaseTypes, string>(Type, SqlStatement), new optimizedInfo(sqlOptimized));
                return sqlOptimized;
            }
        }

        /// <summary>
        /// Returns the replacement for the first successful group numbered above 0; if none
        /// succeeded, the matched text is kept as it is.
        /// </summary>
        private string SqlOptimize(Match m)
        {
            for (int i = 1; i < m.Groups.Count; i++)
            {
                if (m.Groups[i].Success)
                    return this.Replacements[i];
            }
            return m.Value;
        }
    }
}
