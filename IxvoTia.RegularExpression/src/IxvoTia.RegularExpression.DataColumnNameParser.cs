/*
 * Sets up a Regex subclass whose pattern finds one of two decorations on a column name. The first
 * is a Prefix that must start the name with an underscore, followed by optional grid, column-type
 * and filter codes. The second is a Postfix such as _ChoiceID, or ID with an optional extra word,
 * that must end the name. The constructor fills the base class's pattern, option, timeout and
 * group tables, and matching is delegated to the runner that DataColumnNameParserFactory38
 * creates.
 */
namespace IxvoTia.RegularExpression;

/// <summary>
/// Regex asks this factory for a runner whenever it needs one to execute a match.
/// </summary>
internal class DataColumnNameParserFactory38 : System.Text.RegularExpressions.RegexRunnerFactory
{
    protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
    {
      return new DataColumnNameParserRunner38();
    }
  }

  /// <summary>
  /// Custom regex for IxvoTia.RegularExpression.DataColumnNameParser
  /// </summary>
  public class DataColumnNameParser : System.Text.RegularExpressions.Regex
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.DataColumnNameParser" /> class.
    /// </summary>
    public DataColumnNameParser()
    {
      // Example: in "_vewcy2_fs_Price" the Prefix is "_vewcy2_fs_", with Visible v, UserEdit e,
      // Writable w, ColumnType cy2, Decimals 2 and Filter fs. In "OrderID_Main" the Postfix is
      // "ID_Main", with IDExtra Main.
      this.pattern = "(?<Prefix>^_(?<Grid>((?<Visible>v)|i)(?<UserEdit>e)?(?<Writable>w)?(?<ColumnType>dt|((cy|prc|flt|combi|kg)(?<Decimals>S?\\d)?)|rtf|int|img)?_)?((?<Filter>fs?)_)?)|(?<Postfix>(_FixedChoiceID|_ChoiceID|(ID(_(?<IDExtra>\\w+))?))$)";
      // ExplicitCapture stops the unnamed groups from capturing, which is why only the named
      // groups and group 0 appear in the tables below.
      this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
      // Minus 10000 ticks is minus one millisecond, the value of Regex.InfiniteMatchTimeout, so
      // this constructor sets no timeout.
      this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000L);
      this.factory = new DataColumnNameParserFactory38();
      // capnames maps each group name to its number and capslist maps the numbers back; the two
      // must agree, and capsize must equal the number of groups.
      this.capnames = new System.Collections.Hashtable();
      this.capnames.Add("UserEdit", 4);
      this.capnames.Add("ColumnType", 6);
      this.capnames.Add("IDExtra", 10);
      this.capnames.Add("Grid", 2);
      this.capnames.Add("Writable", 5);
      this.capnames.Add("0", 0);
      this.capnames.Add("Prefix", 1);
      this.capnames.Add("Visible", 3);
      this.capnames.Add("Postfix", 9);
      this.capnames.Add("Filter", 8);
      this.capnames.Add("Decimals", 7);
      this.capslist = new string[11];
      this.capslist[0] = "0";
      this.capslist[1] = "Prefix";
      this.capslist[2] = "Grid";
      this.capslist[3] = "Visible";
      this.capslist[4] = "UserEdit";
      this.capslist[5] = "Writable";
      this.capslist[6] = "ColumnType";
      this.capslist[7] = "Decimals";
      this.capslist[8] = "Filter";
      this.capslist[9] = "Postfix";
      this.capslist[10] = "IDExtra";
      this.capsize = 11;
      this.InitializeReferences();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:IxvoTia.RegularExpression.DataColumnNameParser" /> class.
    /// </summary>
    /// <param name="matchTimeout">A time-out interval, or <see cref="F:System.Text.RegularExpressions.Regex.InfiniteMatchTimeout" /> to indicate that the method should not time out.</param>
    public DataColumnNameParser(System.TimeSpan matchTimeout)
      : this()
    {
      // Throws ArgumentOutOfRangeException for a timeout that is out of range and not
      // InfiniteMatchTimeout, before it replaces the infinite default set by this().
      System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
      this.internalMatchTimeout = matchTimeout;
    }
  }
