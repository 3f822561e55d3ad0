namespace IxvoTia.RegularExpression {
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents the Regex object
    /// </summary>
    public class FindLineBreakesParser : Regex {
        /// <summary>
        /// Instantiate <see cref="FindLineBreakesParser" /> with the default options
        /// </summary>
        public FindLineBreakesParser()
            : base("\\r\\n",
                   System.Text.RegularExpressions.RegexOptions.ExplicitCapture,
                   Regex.InfiniteMatchTimeout) {
        }
        /// <summary>
        /// Instantiate <see cref="FindLineBreakesParser" /> with the given match timeout
        /// </summary>
        public FindLineBreakesParser(TimeSpan spanMatchTimeout) : this() {
            ValidateMatchTimeout(spanMatchTimeout);
            internalMatchTimeout = spanMatchTimeout;
        }
    }
}
