/*
 * Declares the SelectParser_Queries regex, which accepts a whole SELECT statement. The statement
 * has bracketed [Table].[Field] columns with optional AS aliases and a FROM clause naming a
 * bracketed main table. Any number of LEFT, INNER or RIGHT JOIN clauses may follow; their table
 * can be a bracketed name or a (SELECT * FROM ... WHERE ...) subselect, and their ON condition may
 * carry one extra AND comparison. The constructor sets the pattern, explicit-capture mode, the
 * group tables and the factory. The factory creates SelectParser_QueriesRunner46, whose
 * FindFirstChar permits an attempt only at the start of the text.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression
{
internal partial class SelectParser_QueriesRunner46 : InterpretedRegexRunner {
    /// <summary>
    /// The pattern begins with ^, so once runtextpos is past runtextbeg no match is possible. In
    /// that case it jumps to runtextend and returns false; otherwise it lets the attempt run at the
    /// current position.
    /// </summary>
    protected override bool FindFirstChar() {
        if (runtextpos > runtextbeg) {
            runtextpos = runtextend;
            return false;
        }
        
        return true;
    }
    protected override void InitTrackCount() {
        runtrackcount = 307;
    }
}

internal class SelectParser_QueriesFactory46 : RegexRunnerFactory {
    /// <summary>
    /// Returns a new runner on every call.
    /// </summary>
    protected override RegexRunner CreateInstance() {
        return new SelectParser_QueriesRunner46();
    }
}
public class SelectParser_Queries : System.Text.RegularExpressions.Regex {
    public SelectParser_Queries() {
        // Several group names occur in more than one alternative. Empty groups such as
        // (?<FieldAlias>) and (?<JoinTableAlias>) match nothing, so the group still records a
        // capture when the optional part is absent. With ExplicitCapture, only the named groups
        // capture.
        pattern = "^(?>SELECT\\s(?>((?>(?<Field>(?>\\[(?<FieldTable>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<FieldName>(?>\\w(\\s?\\w)*))\\]))(\\sAS\\s(?>\\[(?<FieldAlias>(?>\\w(\\s?\\w)*))\\]|(?<FieldAlias>(?>\\w+)))|(?<FieldAlias>))),)*)(?>(?<Field>(?>\\[(?<FieldTable>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<FieldName>(?>\\w(\\s?\\w)*))\\]))(\\sAS\\s(?>\\[(?<FieldAlias>(?>\\w(\\s?\\w)*))\\]|(?<FieldAlias>(?>\\w+)))|(?<FieldAlias>)))\\sFROM\\s)\\(*(?<Tables>((?>\\[(?<MainTable>(?>\\w(\\s?\\w)*))\\])(\\sAS\\s(?>\\[(?<MainTableAlias>(?>\\w(\\s?\\w)*))\\]))?)(\\s(?>(?<JoinType>LEFT|INNER|RIGHT))\\sJOIN\\s(?>(?>(?>((?>\\[(?<JoinTable>(?>\\w(\\s?\\w)*))(?<JoinSubSelectConditionField>)(?<JoinSubSelectConditionValue>)\\])|(?>\\(SELECT\\s\\*\\sFROM\\s\\[(?<JoinTable>(?>\\w(\\s?\\w)*))\\]\\sWHERE\\s(?<JoinSubSelectConditionField>(\\[(?>\\w(\\s?\\w)*)\\])|((?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\])))=(?<JoinSubSelectConditionValue>(?>\\d+))\\))))((?>\\sAS\\s(?>\\[(?<JoinTableAlias>(?>\\w(\\s?\\w)*))\\]))|(?<JoinTableAlias>)))\\sON\\s((?>(?<ParentKey>(?>\\[(?<ParentKeyTable>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<ParentKeyName>(?>\\w(\\s?\\w)*))\\]))\\s=\\s(?<ChildKey>(?>\\[(?<ChildKeyTable>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<ChildKeyName>(?>\\w(\\s?\\w)*))\\]))(?<JoinExtraConditionField1>)(?<JoinExtraConditionField2>))|(?>\\((?<ParentKey>(?>\\[(?<ParentKeyTable>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<ParentKeyName>(?>\\w(\\s?\\w)*))\\]))\\s=\\s(?<ChildKey>(?>\\[(?<ChildKeyTable>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<ChildKeyName>(?>\\w(\\s?\\w)*))\\]))\\sAND\\s(?>(?<JoinExtraConditionField1>(?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\]))=(?<JoinExtraConditionField2>(?>\\[(?>\\w(\\s?\\w)*)\\]\\.\\[(?>\\w(\\s?\\w)*)\\])))\\))))\\)?)*)$";
        roptions = RegexOptions.ExplicitCapture;
        internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        factory = new SelectParser_QueriesFactory46();
        // Each name maps to one number even where the pattern repeats it, so repeated occurrences
        // feed the same group. The numbers match positions in capslist.
        capnames = new Hashtable();
        capnames.Add("JoinSubSelectConditionField", 10);
        capnames.Add("JoinType", 8);
        capnames.Add("ParentKey", 13);
        capnames.Add("FieldAlias", 4);
        capnames.Add("JoinTableAlias", 12);
        capnames.Add("JoinExtraConditionField1", 19);
        capnames.Add("0", 0);
        capnames.Add("FieldName", 3);
        capnames.Add("JoinSubSelectConditionValue", 11);
        capnames.Add("ParentKeyName", 15);
        capnames.Add("Field", 1);
        capnames.Add("ChildKeyTable", 17);
        capnames.Add("MainTable", 6);
        capnames.Add("JoinTable", 9);
        capnames.Add("ChildKey", 16);
        capnames.Add("Tables", 5);
        capnames.Add("FieldTable", 2);
        capnames.Add("JoinExtraConditionField2", 20);
        capnames.Add("ChildKeyName", 18);
        capnames.Add("MainTableAlias", 7);
        capnames.Add("ParentKeyTable", 14);
        capslist = new System.String[] {
"0",
"Field",
"FieldTable",
"FieldName",
"FieldAlias",
"Tables",
"MainTable",
"MainTableAlias",
"JoinType",
"JoinTable",
"JoinSubSelectConditionField",
"JoinSubSelectConditionValue",
"JoinTableAlias",
"ParentKey",
"ParentKeyTable",
"ParentKeyName",
"ChildKey",
"ChildKeyTable",
"ChildKeyName",
"JoinExtraConditionField1",
"JoinExtraConditionField2"};
        // Twenty-one groups: group 0 plus the twenty named ones.
        capsize = 21;
        InitializeReferences();
    }
    /// <summary>
    /// Runs the default setup, then validates the given timeout and stores it in place of the
    /// preset one.
    /// </summary>
    public SelectParser_Queries(System.TimeSpan matchTimeout) : this() {
            ValidateMatchTimeout(matchTimeout);
            internalMatchTimeout = matchTimeout;
        }
}
}
