namespace IxvoTia.RegularExpression;

internal class FilterParser_BindingSourceFactory39 : System.Text.RegularExpressions.RegexRunnerFactory
{
    protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
    {
      return new FilterParser_BindingSourceRunner39();
    }
}

  /// <summary>
  /// Custom regex for IxvoTia.RegularExpression.FilterParser_BindingSource
  /// </summary>
  public class FilterParser_BindingSource : System.Text.RegularExpressions.Regex
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.FilterParser_BindingSource" /> class.
    /// </summary>
    public FilterParser_BindingSource()
    {
      this.pattern = "\\[(?<Field>\\w+(\\s+\\w+)*)\\]\\s*=\\s*((?<Index>\\d+)|(?<Bool>True|False))";
      this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
      this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000L);
      this.factory = new FilterParser_BindingSourceFactory39();
      this.capnames = new System.Collections.Hashtable();
      this.capnames.Add("Bool", 3);
      this.capnames.Add("0", 0);
      this.capnames.Add("Index", 2);
      this.capnames.Add("Field", 1);
      this.capslist = new string[4];
      this.capslist[0] = "0";
      this.capslist[1] = "Field";
      this.capslist[2] = "Index";
      this.capslist[3] = "Bool";
      this.capsize = 4;
      this.InitializeReferences();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.FilterParser_BindingSource" /> class.
    /// </summary>
    /// <param name="matchTimeout">A time-out interval, or <see cref="F:System.Text.RegularExpressions.Regex.InfiniteMatchTimeout" /> to indicate that the method should not time out.</param>
    public FilterParser_BindingSource(System.TimeSpan matchTimeout)
      : this()
    {
      System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
      this.internalMatchTimeout = matchTimeout;
    }
  }
