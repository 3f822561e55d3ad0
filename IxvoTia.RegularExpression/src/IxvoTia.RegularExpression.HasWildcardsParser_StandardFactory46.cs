namespace IxvoTia.RegularExpression;

internal class HasWildcardsParser_StandardFactory42 : System.Text.RegularExpressions.RegexRunnerFactory
{
    protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
    {
      return new HasWildcardsParser_StandardRunner42();
    }
}

  /// <summary>
  /// Custom regex for IxvoTia.RegularExpression.HasWildcardsParser_Standard
  /// </summary>
  public class HasWildcardsParser_Standard : System.Text.RegularExpressions.Regex
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.HasWildcardsParser_Standard" /> class.
    /// </summary>
    public HasWildcardsParser_Standard()
    {
      this.pattern = "\\*|\\?";
      this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
      this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000L);
      this.factory = new HasWildcardsParser_StandardFactory42();
      this.capsize = 1;
      this.InitializeReferences();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.HasWildcardsParser_Standard" /> class.
    /// </summary>
    /// <param name="matchTimeout">A time-out interval, or <see cref="F:System.Text.RegularExpressions.Regex.InfiniteMatchTimeout" /> to indicate that the method should not time out.</param>
    public HasWildcardsParser_Standard(System.TimeSpan matchTimeout)
      : this()
    {
      System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
      this.internalMatchTimeout = matchTimeout;
    }
  }
