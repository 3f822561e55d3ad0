/*
 * Defines a fixed expression that matches one or more Parent@Child: relation segments followed by
 * a final Field, as in Sales.Orders(Id)@Sales.Lines:Amount. Each name is words joined by spaces
 * and may end in a parenthesized record.
 */
namespace IxvoTia.RegularExpression
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;
	using System.Resources;

    /// <summary>
    /// Regular expression parser for relation/field expressions of the following type:
    /// 
    /// Schema.Table(Record)@Schema.Table(Record):Field
    /// </summary>
	public class LL12_RelationFieldParser : System.Text.RegularExpressions.Regex
	{
		
		public LL12_RelationFieldParser()
		{
			pattern   = "^(?<Relation>(?<Parent>(((\\w+)( +\\w+)*)\\.)+((\\w+)( +\\w+)*(\\((\\w+)( +\\w+)*\\))?))@(?<Child>(((\\w+)( +\\w+)*)\\.)+((\\w+)( +\\w+)*(\\((\\w+)( +\\w+)*\\))?))\\:)+(?<Field>((\\w+)( +\\w+)*(\\((\\w+)( +\\w+)*\\))?))$";
			// ExplicitCapture stops unnamed parentheses from capturing, so only group 0 and the
			// four named groups exist, matching capsize 5.
			roptions  = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
			internalMatchTimeout = System.TimeSpan.FromTicks(-10000L);
			factory   = new LL12_RelationFieldParserFactory44();
			capnames  = new System.Collections.Hashtable();
			// Each number here must equal that name's index in capslist.
			capnames.Add("Relation", 1);
			capnames.Add("0", 0);
			capnames.Add("Field", 4);
			capnames.Add("Child", 3);
			capnames.Add("Parent", 2);
			capslist  = new string[]{
				"0",
				"Relation",
				"Parent",
				"Child",
				"Field"};
			capsize = 5;
			InitializeReferences();
		}
		
		public LL12_RelationFieldParser(TimeSpan matchTimeout)
		: this()
		{
			// An out-of-range timeout throws here, before it replaces the default that this() set.
			System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
			internalMatchTimeout = matchTimeout;
		}
	}
}
