namespace IxvoTia.RegularExpression;

internal class HasBracketsParserFactory40 : System.Text.RegularExpressions.RegexRunnerFactory
{
    protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
    {
      return new HasBracketsParserRunner40();
    }
}

  /// <summary>
  /// Custom regex for IxvoTia.RegularExpression.HasBracketsParser
  /// </summary>
  public class HasBracketsParser : System.Text.RegularExpressions.Regex
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.HasBracketsParser" /> class.
    /// </summary>
    public HasBracketsParser()
    {
      this.pattern = "\\[|\\]";
      this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
      this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000L);
      this.factory = new HasBracketsParserFactory40();
      this.capsize = 1;
      this.InitializeReferences();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.HasBracketsParser" /> class.
    /// </summary>
    /// <param name="matchTimeout">A time-out interval, or <see cref="F:System.Text.RegularExpressions.Regex.InfiniteMatchTimeout" /> to indicate that the method should not time out.</param>
    public HasBracketsParser(System.TimeSpan matchTimeout)
      : this()
    {
      System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
      this.internalMatchTimeout = matchTimeout;
    }
  }
