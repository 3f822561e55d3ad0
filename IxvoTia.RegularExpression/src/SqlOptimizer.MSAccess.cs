namespace IxvoTia.RegularExpression {
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents the Regex object
    /// </summary>
    public class SqlOptimizer_MSAccess : Regex {
        /// <summary>
        /// Instantiate <see cref="SqlOptimizer_MSAccess" /> with the default options
        /// </summary>
        public SqlOptimizer_MSAccess()
            : base("(?<time>CURRENT_TIMESTAMP)|(?<memo>(nvarchar\\(MAX\\))|(nvarchar\\(max\\)))|(?<param>@\\w+)",
                   System.Text.RegularExpressions.RegexOptions.ExplicitCapture,
                   Regex.InfiniteMatchTimeout) {
        }
        /// <summary>
        /// Instantiate <see cref="SqlOptimizer_MSAccess" /> with the given match timeout
        /// </summary>
        public SqlOptimizer_MSAccess(TimeSpan spanMatchTimeout) : this() {
            ValidateMatchTimeout(spanMatchTimeout);
            internalMatchTimeout = spanMatchTimeout;
        }
    }
}
