/*
 * Supplies the runner that does the matching for LL12_RelationFieldParser, created whenever
 * CreateInstance is called.
 */
namespace IxvoTia.RegularExpression
{
    using System.Text.RegularExpressions;

    internal class LL12_RelationFieldParserFactory44 : RegexRunnerFactory
    {
        protected override RegexRunner CreateInstance()
        {
            return new LL12_RelationFieldParserRunner44();
        }
    }
}
