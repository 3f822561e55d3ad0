namespace IxvoTia.RegularExpression {
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents the Regex object
    /// </summary>
    public class URLParser_DataSetDefinition : Regex {
        /// <summary>
        /// Instantiate <see cref="URLParser_DataSetDefinition" /> with the default options
        /// </summary>
        public URLParser_DataSetDefinition()
            : base("^(?'Target'grid|bo|view)://localhost/(?'Path'(\\w:/)?((\\w|\\s)(\\.?(\\w|\\s))*/)+)(?'ID'(\\w+)\\.(\\w+)\\.(\\w+))(\\?(?'Query'.*))?$",
                   System.Text.RegularExpressions.RegexOptions.ExplicitCapture,
                   Regex.InfiniteMatchTimeout) {
        }
        /// <summary>
        /// Instantiate <see cref="URLParser_DataSetDefinition" /> with the given match timeout
        /// </summary>
        public URLParser_DataSetDefinition(TimeSpan spanMatchTimeout) : this() {
            ValidateMatchTimeout(spanMatchTimeout);
            internalMatchTimeout = spanMatchTimeout;
        }
    }
}
