/*
 * Escapes text for DataColumn expression string literals. Each regex match goes to an evaluator
 * that brackets LIKE wildcard characters and doubles single quotes.
 */
using IxvoTia.RegularExpression;
using System.Text.RegularExpressions;

namespace IxvoTia.OfficeKit.Framework.Shared.Helpers
{
  public static class DataTableExpressionHelpers
  {
    private static Regex FilterEscapes = new HasWildcardsParser_DataColumnExpression();
    public static string ExpressionEscapingMatchEvaluatorWithWildcards(Match m)
    {
      return ExpressionEscapingMatchEvaluator(m, true);
    }
    public static string ExpressionEscapingMatchEvaluator(Match m)
    {
      return ExpressionEscapingMatchEvaluator(m, false);
    }
    /// <summary>
    /// * and ? stay wildcards when allowed or when the match sits at index 0 of the input;
    /// elsewhere they are bracketed. Example without wildcards: "*a*b" becomes "*a[*]b", and "it's"
    /// becomes "it''s".
    /// </summary>
    private static string ExpressionEscapingMatchEvaluator(Match m, bool AcceptWildcards)
    {
      switch (m.Value)
      {
        case "*":
          if (AcceptWildcards || m.Index == 0)
            return m.Value;
          else
            return "[*]";
        case "?":
          if (AcceptWildcards || m.Index == 0)
            return m.Value;
          else
            return "[?]";
        case "_":
          return "[_]";
        case "%":
          return "[%]";
        case "\"":
          return "[\"]";
        case "'":
          return "''";
        default:
          return m.Value;
      }
    }

    public static string ExpressionStringLiteralEscaping(string Value)
    {
      return FilterEscapes.Replace(Value, ExpressionEscapingMatchEvaluator);
    }

    public static string ExpressionStringLiteralEscapingWithWildcards(string Value)
    {
      return FilterEscapes.Replace(Value, ExpressionEscapingMatchEvaluatorWithWildcards);
    }
  }
}
