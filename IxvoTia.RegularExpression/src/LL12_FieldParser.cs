/*
 * Regex subclass matching a whole dotted name: Path captures the leading dot-terminated segments,
 * and Field captures the last segment with an optional parenthesized suffix.
 */
using System;
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression
{
    public class LL12_FieldParser : Regex
    {
        /// <summary>
        /// Words in a segment may be separated by spaces, so "Order Items.Unit Price(USD)" gives
        /// Path "Order Items." and Field "Unit Price(USD)"; ExplicitCapture keeps only the named
        /// groups.
        /// </summary>
        private const string FieldPattern = "^(?<Path>(((\\w+)( +\\w+)*)\\.)*)(?<Field>((\\w+)( +\\w+)*)(\\((\\w+)( +\\w+)*\\))?)$";

        public LL12_FieldParser()
            : base(FieldPattern, RegexOptions.ExplicitCapture, InfiniteMatchTimeout)
        {
        }

        public LL12_FieldParser(TimeSpan matchTimeout)
            : base(FieldPattern, RegexOptions.ExplicitCapture, matchTimeout)
        {
        }
    }
}
