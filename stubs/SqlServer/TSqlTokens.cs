// Stand-in für Microsoft SQL Server / MS Access (stubs/SqlServer): zerlegt T-SQL-Text in Wörter,
// Namen, Zeichenketten, Parameter und Zeichen, damit der Provider einzelne Formen umschreiben kann,
// ohne Zeichenketten oder [Namen] zu berühren. N'..' wird dabei zu '..' (SQLite kennt kein N), ein
// Access-Datum #MM/dd/yyyy HH:mm:ss# zu 'yyyy-MM-dd HH:mm:ss'.
using System;
using System.Collections.Generic;
using System.Text;

namespace IxvoTia.Stubs.SqlServer
{
    internal enum TokKind { Space, Word, Ident, Str, Num, Param, Op }

    internal sealed class Tok
    {
        public TokKind Kind;
        public string Text;
        public Tok(TokKind Kind, string Text) { this.Kind = Kind; this.Text = Text; }
        public bool Is(string Word) => (Kind == TokKind.Word || Kind == TokKind.Param) && string.Equals(Text, Word, StringComparison.OrdinalIgnoreCase);
        public bool IsOp(string Op) => Kind == TokKind.Op && Text == Op;
        /// <summary>Der Name ohne Klammern bzw. Anführungszeichen.</summary>
        public string Name
        {
            get
            {
                if (Kind == TokKind.Ident && Text.Length >= 2)
                    return Text[0] == '[' ? Text.Substring(1, Text.Length - 2).Replace("]]", "]") : Text.Substring(1, Text.Length - 2).Replace("\"\"", "\"");
                return Text;
            }
        }
        /// <summary>Der Wert einer Zeichenkette.</summary>
        public string StrValue => Text.Substring(1, Text.Length - 2).Replace("''", "'");
        public override string ToString() => Text;
    }

    internal static class TSqlTokens
    {
        private static readonly System.Text.RegularExpressions.Regex AccessDate = new System.Text.RegularExpressions.Regex(@"\G#(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{2})(?::(\d{2}))?)?#");

        public static List<Tok> Tokenize(string Sql)
        {
            var list = new List<Tok>();
            int i = 0, n = Sql.Length;
            while (i < n)
            {
                char c = Sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(Sql[i])) i++;
                    list.Add(new Tok(TokKind.Space, Sql.Substring(start, i - start)));
                }
                else if (c == '-' && i + 1 < n && Sql[i + 1] == '-')
                {
                    while (i < n && Sql[i] != '\n') i++;
                    list.Add(new Tok(TokKind.Space, " "));
                }
                else if (c == '/' && i + 1 < n && Sql[i + 1] == '*')
                {
                    int end = Sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? n : end + 2;
                    list.Add(new Tok(TokKind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && Sql[i + 1] == '\'' && (i == 0 || !IsWordChar(Sql[i - 1]))))
                {
                    if (c != '\'') { i++; start = i; }
                    i++;
                    // A quote that never closes makes the string token run to the end of the text.
                    // SQL Server rejects such a batch for an unclosed quotation mark.
                    while (i < n)
                    {
                        if (Sql[i] == '\'')
                        {
                            if (i + 1 < n && Sql[i + 1] == '\'') { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    list.Add(new Tok(TokKind.Str, Sql.Substring(start, i - start)));
                }
                else if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    i++;
                    while (i < n)
                    {
                        if (Sql[i] == close)
                        {
                            if (i + 1 < n && Sql[i + 1] == close) { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    list.Add(new Tok(TokKind.Ident, Sql.Substring(start, i - start)));
                }
                else if (c == '@')
                {
                    i++;
                    if (i < n && Sql[i] == '@') i++;
                    while (i < n && IsWordChar(Sql[i])) i++;
                    list.Add(new Tok(TokKind.Param, Sql.Substring(start, i - start)));
                }
                else if (c == '#' && AccessDate.Match(Sql, i) is var date && date.Success && date.Index == i)
                {
                    // Access-Datum #MM/dd/yyyy [HH:mm[:ss]]# -> '2020-05-06 07:08:09' (die Form der gespeicherten Daten)
                    i += date.Length;
                    string value = date.Groups[3].Value + "-" + date.Groups[1].Value.PadLeft(2, '0') + "-" + date.Groups[2].Value.PadLeft(2, '0');
                    if (date.Groups[4].Success)
                        value += " " + date.Groups[4].Value.PadLeft(2, '0') + ":" + date.Groups[5].Value + ":" + (date.Groups[6].Success ? date.Groups[6].Value : "00");
                    list.Add(new Tok(TokKind.Str, "'" + value + "'"));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && IsWordChar(Sql[i])) i++;
                    list.Add(new Tok(TokKind.Word, Sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(Sql[i + 1])))
                {
                    while (i < n && (char.IsDigit(Sql[i]) || Sql[i] == '.')) i++;
                    if (i < n && (Sql[i] == 'e' || Sql[i] == 'E') && i + 1 < n && (char.IsDigit(Sql[i + 1]) || Sql[i + 1] == '-' || Sql[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(Sql[i])) i++;
                    }
                    list.Add(new Tok(TokKind.Num, Sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < n ? Sql.Substring(i, 2) : null;
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "==")
                        i += 2;
                    else
                        i++;
                    list.Add(new Tok(TokKind.Op, Sql.Substring(start, i - start)));
                }
            }
            return list;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';

        public static string Render(IEnumerable<Tok> Tokens)
        {
            var sb = new StringBuilder();
            foreach (var t in Tokens) sb.Append(t.Text);
            return sb.ToString();
        }

        /// <summary>Die Tokens ohne Leerraum.</summary>
        public static List<Tok> Solid(IEnumerable<Tok> Tokens)
        {
            var list = new List<Tok>();
            foreach (var t in Tokens) if (t.Kind != TokKind.Space) list.Add(t);
            return list;
        }

        /// <summary>Index der schließenden Klammer zur öffnenden bei Open, oder -1.</summary>
        public static int Matching(List<Tok> Tokens, int Open)
        {
            int depth = 0;
            for (int i = Open; i < Tokens.Count; i++)
            {
                if (Tokens[i].IsOp("(")) depth++;
                else if (Tokens[i].IsOp(")")) { depth--; if (depth == 0) return i; }
            }
            return -1;
        }

        /// <summary>Teilt an Kommas der obersten Ebene.</summary>
        public static List<List<Tok>> SplitTopLevel(List<Tok> Tokens, string Separator = ",")
        {
            var parts = new List<List<Tok>>();
            var current = new List<Tok>();
            int depth = 0;
            foreach (var t in Tokens)
            {
                if (t.IsOp("(")) depth++;
                else if (t.IsOp(")")) depth--;
                if (depth == 0 && t.IsOp(Separator))
                {
                    parts.Add(current);
                    current = new List<Tok>();
                    continue;
                }
                current.Add(t);
            }
            parts.Add(current);
            return parts;
        }

        /// <summary>
        /// Teilt einen Stapel in Anweisungen: an ';' der obersten Ebene; CREATE TRIGGER reicht bis
        /// zum END, das sein BEGIN schließt.
        /// </summary>
        public static List<List<Tok>> SplitStatements(List<Tok> Tokens)
        {
            var result = new List<List<Tok>>();
            var current = new List<Tok>();
            int depth = 0, blocks = 0;
            bool trigger = false, sawBegin = false;
            for (int i = 0; i < Tokens.Count; i++)
            {
                var t = Tokens[i];
                if (current.Count == 0 && t.Kind == TokKind.Space)
                    continue;
                if (t.IsOp(";") && depth == 0 && (!trigger || (sawBegin && blocks == 0)))
                {
                    if (Solid(current).Count > 0) result.Add(current);
                    current = new List<Tok>();
                    trigger = sawBegin = false;
                    continue;
                }
                current.Add(t);
                var solid = Solid(current);
                if (solid.Count == 2 && solid[0].Is("CREATE") && solid[1].Is("TRIGGER"))
                    trigger = true;
                if (t.IsOp("(")) depth++;
                else if (t.IsOp(")")) depth--;
                else if (trigger && (t.Is("BEGIN") || t.Is("CASE"))) { blocks++; sawBegin = true; }
                else if (trigger && t.Is("END"))
                {
                    blocks--;
                    if (blocks == 0 && sawBegin)
                    {
                        result.Add(current);
                        current = new List<Tok>();
                        trigger = sawBegin = false;
                    }
                }
            }
            if (Solid(current).Count > 0) result.Add(current);
            return result;
        }

        public static string Quote(string Name) => "[" + Name.Replace("]", "]]") + "]";
        public static string Literal(string Value) => Value == null ? "NULL" : "'" + Value.Replace("'", "''") + "'";
    }
}
