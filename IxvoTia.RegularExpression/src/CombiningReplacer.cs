/*
 * Defines several Regex subclasses that fill the base class's protected fields with a fixed
 * pattern, options, capture tables and a runner factory, so that matching is done by a RegexRunner
 * subclass written out as code rather than by a parsed pattern. For each shown runner, the base
 * Regex gets an instance from the factory's CreateInstance. It calls FindFirstChar to jump to a
 * position where a match can begin, then Go, a state machine that walks the text, records groups
 * with Capture and reverses them with Uncapture. Go keeps two integer stacks that grow downward.
 * runtrack holds undo data topped by a numeric code that the Backtrack state dispatches on.
 * runstack holds group starts, loop counters and lookaround bookkeeping. Every constructor assigns
 * its fields before calling InitializeReferences, and each timeout overload replaces the infinite
 * default only after validating the value.
 */
namespace IxvoTia.RegularExpression
{
    /// <summary>
    /// Class to find Combining Expressions like {ALL[,\s]} or {N0_DECIMALS}
    /// </summary>
    public class CombiningReplacer
        : System.Text.RegularExpressions.Regex
    {
        /// <summary>
        /// Assigns the base Regex's protected fields directly instead of passing the pattern to a
        /// base constructor. The numbers in capnames must agree with the positions in capslist (Col
        /// 1, All 2, Delimiter 3), and capsize counts all four groups, including group 0.
        /// </summary>
        public CombiningReplacer()
        {
            // Col is tried first. "{N0_DECIMALS}" and even "{ALL}" therefore match as Col, because
            // \w* covers ALL right up to the closing brace. All is reached only when something
            // other than word characters follows ALL: for "{ALL[,\s]}", Col fails at '[', and All
            // matches with Delimiter "[,\s]", which is every character up to the first '}'.
            this.pattern = "(?<Col>{\\w*})|(?<All>{ALL(?<Delimiter>[^}]*)})";
            // ExplicitCapture stops unnamed groups from capturing, so only the named groups, plus
            // group 0, get numbers.
            this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
            // -10000 ticks is -1 millisecond, which is the value of Regex.InfiniteMatchTimeout.
            // Matching has no time limit unless the overload below replaces this value.
            this.internalMatchTimeout = new System.TimeSpan(-10000);
            this.factory = new CombiningReplacerFactory58();
            // Maps each group name to its number; the name "0" stands for the whole match.
            this.capnames = new System.Collections.Hashtable();
            this.capnames.Add("0", 0);
            this.capnames.Add("All", 2);
            this.capnames.Add("Col", 1);
            this.capnames.Add("Delimiter", 3);

            // Index i of this array names group i, which is the reverse of capnames.
            this.capslist = new string[] { "0", "Col", "All", "Delimiter" };
            this.capsize = 4;
            // Runs after every field above has its value, completing the base Regex setup.
            InitializeReferences();
        }

        public CombiningReplacer(System.TimeSpan matchTimeout) : this()
        {
            // ValidateMatchTimeout throws ArgumentOutOfRangeException unless the value is positive
            // and within the allowed range, or is the infinite value. An invalid timeout therefore
            // never replaces the default set by the chained constructor.
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            this.internalMatchTimeout = matchTimeout;
        }

    }

    /// <summary>
    /// Matches the FindReplaceSelectEntries pattern: a bracketed name, one separator character and
    /// a bracketed field, then an optional " AS " alias, followed by a lookahead for optional
    /// whitespace and FROM, or for a comma.
    /// </summary>
    internal class FindReplaceSelectEntriesRunner59 : System.Text.RegularExpressions.RegexRunner
    {
        /// <summary>
        /// Each named state is a point where matching resumes. A failing step sets state to
        /// Backtrack, which pops the newest code from runtrack. That code either undoes one step
        /// and keeps popping, or resumes a state with one character fewer given to a loop. Reaching
        /// Done after Capture(0, ...) reports a match at this position. Running back to the code 0
        /// pushed first leads to Done without group 0, which ends the attempt with no match.
        /// </summary>
        protected override void Go()
        {
            const int Start = 0;
            const int DbBracketClose = 1;
            const int FieldBracketClose = 2;
            const int AliasStart = 3;
            const int AliasBracketClose = 4;
            const int AliasLoop = 5;
            const int ItemEnd = 6;
            const int FromCheck = 7;
            const int CommaCheck = 8;
            const int LookaheadEnd = 9;
            const int Done = 10;
            const int Backtrack = 11;

            // Fields are copied into locals for speed. Backtrack writes the two positions back
            // before EnsureStorage and reloads all four afterwards, because EnsureStorage may
            // replace the arrays.
            string runtext = this.runtext;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            int[] runtrack = this.runtrack;
            int runtrackpos = this.runtrackpos;
            int[] runstack = this.runstack;
            int runstackpos = this.runstackpos;
            int i, j;
            int state = Start;

            while (true)
            {
                switch (state)
                {
                    case Start:
                        // CheckTimeout throws RegexMatchTimeoutException once the configured
                        // timeout has passed; with the infinite default it never throws.
                        this.CheckTimeout();
                        // The bottom record is the start position under code 0. When every later
                        // choice is used up, Backtrack reaches it, restores the position and goes
                        // to Done without capturing group 0.
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 0;
                        this.CheckTimeout();
                        // Three starts are pushed, for group 0, Item and Db in that order, each
                        // with code 1 so that backtracking pops it again. Db's start ends up on
                        // top, then Item's, then group 0's.
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // This '[' opens the first bracketed name. FindFirstChar only hands over
                        // positions holding '[', so this test fails only at the end of the text.
                        if (runtextpos >= runtextend || runtext[runtextpos++] != '[')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // The first character of [^\]]+ is tested apart from the loop, so "[]"
                        // fails here.
                        if (runtextpos >= runtextend || runtext[runtextpos++] == ']')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Greedy loop that takes characters until a ']' and steps back onto it.
                        // For "[abc]" with the position on 'b' and 18 characters left: j is 18,
                        // and the loop takes 'b' and 'c', so i ends at 16. It then records that 1
                        // more character can be given back, with the retry position 3.
                        i = (j = runtextend - runtextpos) + 1;
                        while (--i > 0)
                        {
                            if (runtext[runtextpos++] == ']')
                            {
                                runtextpos--;
                                break;
                            }
                        }
                        // A giveback record with code 2 is pushed only if the loop took at least
                        // one character. Backtracking then resumes DbBracketClose one character
                        // shorter each time.
                        if (j > i)
                        {
                            runtrack[--runtrackpos] = j - i - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = 2;
                        }
                        state = DbBracketClose;
                        break;

                    case DbBracketClose:
                        this.CheckTimeout();
                        // The ']' that closes the first name must come next. When code 2 shortens
                        // the loop, the character under the position is not ']', so the retry
                        // fails and backtracking continues.
                        if (runtextpos >= runtextend || runtext[runtextpos++] != ']')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // The pattern's unescaped '.' accepts any character except '\n'. "[a]x[b]"
                        // passes as well as "[a].[b]".
                        if (runtextpos >= runtextend || runtext[runtextpos++] == '\n')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Field's start is pushed after the separator. Field covers only the
                        // second bracket pair, while Db, whose start was pushed in Start, spans
                        // both pairs.
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] != '[')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] == ']')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Same greedy loop as above for the field name. Its giveback records use
                        // code 3 and resume FieldBracketClose.
                        i = (j = runtextend - runtextpos) + 1;
                        while (--i > 0)
                        {
                            if (runtext[runtextpos++] == ']')
                            {
                                runtextpos--;
                                break;
                            }
                        }
                        if (j > i)
                        {
                            runtrack[--runtrackpos] = j - i - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = 3;
                        }
                        state = FieldBracketClose;
                        break;

                    case FieldBracketClose:
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] != ']')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Pops Field's start, then Db's, and captures both up to the same end
                        // position. Each start goes to runtrack under code 4, so backtracking can
                        // push it back onto runstack and call Uncapture.
                        i = runstack[runstackpos++];
                        this.Capture(3, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 4;
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        this.Capture(2, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 4;
                        this.CheckTimeout();
                        // Seeds the loop for the optional alias group: count 0 on top and -1 below
                        // it, standing for the previous iteration's start. -1 never equals a text
                        // position, so AliasLoop always tries one alias first.
                        runstack[--runstackpos] = -1;
                        runstack[--runstackpos] = 0;
                        runtrack[--runtrackpos] = 5;
                        this.CheckTimeout();
                        state = AliasLoop;
                        break;

                    case AliasStart:
                        this.CheckTimeout();
                        // Compares " AS " character by character after making sure four characters
                        // remain. The test is case-sensitive, so " as " fails and falls back to
                        // the item without an alias.
                        if (4 > runtextend - runtextpos || runtext[runtextpos] != ' ' || runtext[runtextpos + 1] != 'A' || runtext[runtextpos + 2] != 'S' || runtext[runtextpos + 3] != ' ')
                        {
                            state = Backtrack;
                            break;
                        }
                        runtextpos += 4;
                        this.CheckTimeout();
                        // Start of the Alias group, which covers only the bracketed alias and not
                        // the " AS " before it.
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] != '[')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] == ']')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Greedy loop over the alias name, with giveback records under code 6 that
                        // resume AliasBracketClose.
                        i = (j = runtextend - runtextpos) + 1;
                        while (--i > 0)
                        {
                            if (runtext[runtextpos++] == ']')
                            {
                                runtextpos--;
                                break;
                            }
                        }
                        if (j > i)
                        {
                            runtrack[--runtrackpos] = j - i - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = 6;
                        }
                        state = AliasBracketClose;
                        break;

                    case AliasBracketClose:
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] != ']')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        // Group 4 is Alias. Its start is kept under code 4 so that a later failure
                        // can undo the capture.
                        this.Capture(4, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 4;
                        // Returns to AliasLoop. It now pops count 1 and moves on to ItemEnd
                        // without trying a second alias.
                        state = AliasLoop;
                        break;

                    case AliasLoop:
                        this.CheckTimeout();
                        // Pops the iteration count and the previous iteration's start. The start
                        // is saved on runtrack so that code 7 can put it back.
                        i = runstack[runstackpos++];
                        j = runstack[runstackpos++];
                        runtrack[--runtrackpos] = j;
                        // A new iteration is tried only while the count is below 1, which is what
                        // makes the group optional. The position test can never stop the first
                        // try, because the seeded start is -1.
                        if (j != runtextpos || i < 0)
                        {
                            if (i < 1)
                            {
                                runstack[--runstackpos] = runtextpos;
                                runstack[--runstackpos] = i + 1;
                                runtrack[--runtrackpos] = 7;
                                // With enough room left on both stacks, it goes straight to
                                // AliasStart. Otherwise it pushes code 8 and detours through
                                // Backtrack, whose EnsureStorage call grows the arrays before code
                                // 8 resumes AliasStart.
                                if (runtrackpos > 96 && runstackpos > 72)
                                {
                                    state = AliasStart;
                                    break;
                                }
                                runtrack[--runtrackpos] = 8;
                                state = Backtrack;
                                break;
                            }
                        }
                        // The count and code 9 are recorded before ItemEnd, so backtracking into
                        // the loop restores both runstack entries it popped.
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 9;
                        state = ItemEnd;
                        break;

                    case ItemEnd:
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        // Captures Item from the start pushed second in Start. It includes the
                        // alias whenever one was matched.
                        this.Capture(1, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 4;
                        this.CheckTimeout();
                        // Saves the track depth, measured from the array end so that it survives
                        // reallocation, and the capture count. LookaheadEnd needs both to discard
                        // everything the lookahead leaves behind.
                        runstack[--runstackpos] = this.runtrack.Length - runtrackpos;
                        runstack[--runstackpos] = this.Crawlpos();
                        runtrack[--runtrackpos] = 5;
                        this.CheckTimeout();
                        // Start of the lookahead. LookaheadEnd pops it so that the match ends
                        // before the whitespace, FROM or comma.
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // Code 10 holds the second alternative. If no amount of whitespace
                        // followed by FROM fits, the position is restored and a comma is tried
                        // instead.
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 10;
                        this.CheckTimeout();
                        i = (j = runtextend - runtextpos) + 1;
                        while (--i > 0)
                        {
                            // Greedy loop at the place where the pattern has \s*. Its giveback
                            // records under code 11 retry FromCheck one character earlier each
                            // time.
                            if (!System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\0\u0001d"))
                            {
                                runtextpos--;
                                break;
                            }
                        }
                        if (j > i)
                        {
                            runtrack[--runtrackpos] = j - i - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = 11;
                        }
                        state = FromCheck;
                        break;

                    case FromCheck:
                        this.CheckTimeout();
                        // FROM must follow in uppercase. Nothing after it is tested, so any text
                        // beginning with FROM passes.
                        if (4 > runtextend - runtextpos || runtext[runtextpos] != 'F' || runtext[runtextpos + 1] != 'R' || runtext[runtextpos + 2] != 'O' || runtext[runtextpos + 3] != 'M')
                        {
                            state = Backtrack;
                            break;
                        }
                        runtextpos += 4;
                        this.CheckTimeout();
                        state = LookaheadEnd;
                        break;

                    case CommaCheck:
                        this.CheckTimeout();
                        // Second alternative of the lookahead: a comma right after the item, with
                        // no whitespace allowed before it.
                        if (runtextpos >= runtextend || runtext[runtextpos++] != ',')
                        {
                            state = Backtrack;
                            break;
                        }
                        state = LookaheadEnd;
                        break;

                    case LookaheadEnd:
                        this.CheckTimeout();
                        // The position returns to where the lookahead began, so FROM or the comma
                        // is not part of the match. Code 12 pushes that start back if this step is
                        // undone.
                        runtrack[--runtrackpos] = runtextpos = runstack[runstackpos++];
                        runtrack[--runtrackpos] = 12;
                        this.CheckTimeout();
                        // Resets runtrackpos to the saved depth, dropping every record made inside
                        // the lookahead, so its alternatives are never retried after it succeeds.
                        // Code 13 instead removes captures made after the saved capture count.
                        i = runstack[runstackpos++];
                        runtrackpos = this.runtrack.Length - runstack[runstackpos++];
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 13;
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        // Group 0 runs from the first start pushed in Start to the end of the
                        // item. In "SELECT [t].[a] AS [x], [t].[b] FROM [t]" the matches are
                        // "[t].[a] AS [x]" and "[t].[b]".
                        this.Capture(0, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 4;
                        state = Done;
                        break;

                    case Done:
                        this.CheckTimeout();
                        this.runtextpos = runtextpos;
                        return;

                    case Backtrack:
                        // Writes the positions back so that EnsureStorage sees the current depths,
                        // then reloads the locals and arrays in case they grew.
                        this.runtrackpos = runtrackpos;
                        this.runstackpos = runstackpos;
                        this.EnsureStorage();
                        runtrackpos = this.runtrackpos;
                        runstackpos = this.runstackpos;
                        runtrack = this.runtrack;
                        runstack = this.runstack;
                        switch (runtrack[runtrackpos++])
                        {
                            // Code 1: drops one runstack entry that was pushed as a group or
                            // lookahead start.
                            case 1:
                                this.CheckTimeout();
                                ++runstackpos;
                                break;
                            // Code 2: moves back to the saved position and, while more characters
                            // remain, records the next shorter retry before resuming
                            // DbBracketClose.
                            case 2:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                i = runtrack[runtrackpos++];
                                if (i > 0)
                                {
                                    runtrack[--runtrackpos] = i - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = 2;
                                }
                                state = DbBracketClose;
                                break;
                            case 3:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                i = runtrack[runtrackpos++];
                                if (i > 0)
                                {
                                    runtrack[--runtrackpos] = i - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = 3;
                                }
                                state = FieldBracketClose;
                                break;
                            // Code 4: puts the saved group start back on runstack and removes the
                            // newest capture.
                            case 4:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;
                            // Code 5: drops the track depth and capture count saved when the
                            // lookahead began.
                            case 5:
                                this.CheckTimeout();
                                runstackpos += 2;
                                break;
                            case 6:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                i = runtrack[runtrackpos++];
                                if (i > 0)
                                {
                                    runtrack[--runtrackpos] = i - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = 6;
                                }
                                state = AliasBracketClose;
                                break;
                            // Code 7 undoes an alias attempt by taking one from the count. If the
                            // result is still 0 or more, the position saved with it is restored
                            // and ItemEnd runs without the alias, so the alias is tried first and
                            // then dropped.
                            case 7:
                                this.CheckTimeout();
                                if ((i = runstack[runstackpos++] - 1) >= 0)
                                {
                                    runtextpos = runstack[runstackpos++];
                                    runtrack[--runtrackpos] = i;
                                    runtrack[--runtrackpos] = 9;
                                    state = ItemEnd;
                                    break;
                                }
                                // Count below zero: the previous iteration's start comes back from
                                // runtrack into the slot just under the count. The runstack then
                                // looks as it did before AliasLoop ran.
                                runstack[runstackpos] = runtrack[runtrackpos++];
                                runstack[--runstackpos] = i;
                                break;
                            // Code 8: reached only by the detour for storage. EnsureStorage has
                            // run at the top of Backtrack, so the alias attempt resumes.
                            case 8:
                                state = AliasStart;
                                break;
                            // Code 9: pushes back the previous start and the count that AliasLoop
                            // popped, so code 7 below them finds them in place.
                            case 9:
                                this.CheckTimeout();
                                i = runtrack[runtrackpos++];
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                runstack[--runstackpos] = i;
                                break;
                            // Code 10: retries the lookahead from its start with the comma
                            // alternative.
                            case 10:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = CommaCheck;
                                break;
                            // Code 11: gives back one whitespace character and retries FromCheck,
                            // recording a further retry while characters remain.
                            case 11:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                i = runtrack[runtrackpos++];
                                if (i > 0)
                                {
                                    runtrack[--runtrackpos] = i - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = 11;
                                }
                                state = FromCheck;
                                break;
                            // Code 12: puts the lookahead start back on runstack.
                            case 12:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                break;
                            // Code 13: undoes the captures made since the lookahead began, until
                            // the capture count equals the saved value.
                            case 13:
                                this.CheckTimeout();
                                j = runtrack[runtrackpos++];
                                while (j != this.Crawlpos())
                                {
                                    this.Uncapture();
                                }
                                break;
                            // Code 0: the bottom record. It restores the start position and ends
                            // the attempt without group 0.
                            default:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = Done;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Scans forward to the next '['. When none remains, it moves runtextpos to runtextend and
        /// returns false, so no further attempt is made.
        /// </summary>
        protected override bool FindFirstChar()
        {
            string runtext = this.runtext;
            int runtextend = this.runtextend;
            for (int runtextpos = this.runtextpos; runtextpos < runtextend; runtextpos++)
            {
                if (runtext[runtextpos] == '[')
                {
                    this.runtextpos = runtextpos;
                    return true;
                }
            }
            this.runtextpos = runtextend;
            return false;
        }

        /// <summary>
        /// Supplies runtrackcount, which the base runner reads when it sizes runtrack and runstack
        /// for a match.
        /// </summary>
        protected override void InitTrackCount()
        {
            this.runtrackcount = 24;
        }
    }

    internal class FindReplaceSelectEntriesFactory59 : System.Text.RegularExpressions.RegexRunnerFactory
    {
        /// <summary>
        /// Each call builds a new runner, because a runner keeps the text, positions and stacks of
        /// the match in progress in its fields.
        /// </summary>
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
        {
            return new FindReplaceSelectEntriesRunner59();
        }
    }

    /// <summary>
    /// Find all tablefields from a select statement
    /// </summary>
    public class FindReplaceSelectEntries
        : System.Text.RegularExpressions.Regex
    {
        /// <summary>
        /// Group numbers in capnames must agree with the Capture calls in the runner: Item 1, Db 2,
        /// Field 3 and Alias 4. They must also agree with the order of capslist.
        /// </summary>
        public FindReplaceSelectEntries()
        {
            // Db spans "[table].[field]" and Field only the second pair. An Alias exists only
            // after " AS ". The trailing lookahead requires optional whitespace and FROM, or a
            // comma, which is why the last name after FROM, or one followed by WHERE, does not
            // match.
            this.pattern = "(?<Item>(?<Db>\\[[^\\]]+\\].(?<Field>\\[[^\\]]+\\]))( AS (?<Alias>\\[[^\\]]+\\]))?)(?=\\s*FROM|,)";
            this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
            this.internalMatchTimeout = new System.TimeSpan(-10000);
            this.factory = new FindReplaceSelectEntriesFactory59();
            this.capnames = new System.Collections.Hashtable();
            this.capnames.Add("Alias", 4);
            this.capnames.Add("Db", 2);
            this.capnames.Add("Item", 1);
            this.capnames.Add("Field", 3);
            this.capnames.Add("0", 0);
            this.capslist = new string[] { "0", "Item", "Db", "Field", "Alias" };
            this.capsize = 5;
            InitializeReferences();
        }

        /// <summary>
        /// Same validation as the CombiningReplacer overload; an invalid value throws before the
        /// default is replaced.
        /// </summary>
        public FindReplaceSelectEntries(System.TimeSpan matchTimeout) : this()
        {
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            this.internalMatchTimeout = matchTimeout;
        }

    }

    /// <summary>
    /// Matches the WordSearch pattern: a greedy run from one character class, accepted only when
    /// the next character is in a second class or the position is at the end of the text,
    /// optionally before a final '\n'.
    /// </summary>
    internal class WordSearchRunner60 : System.Text.RegularExpressions.RegexRunner
    {
        /// <summary>
        /// Same state machine and runtrack code scheme as the runner above. It has fewer states:
        /// the letter run, a lookahead with two alternatives, and the capture of group 0.
        /// </summary>
        protected override void Go()
        {
            const int Start = 0;
            const int LetterLoopEnd = 1;
            const int EndCheck = 2;
            const int LookaheadEnd = 3;
            const int Done = 4;
            const int Backtrack = 5;

            string runtext = this.runtext;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            int[] runtrack = this.runtrack;
            int runtrackpos = this.runtrackpos;
            int[] runstack = this.runstack;
            int runstackpos = this.runstackpos;
            int i, j;
            int state = Start;

            while (true)
            {
                switch (state)
                {
                    case Start:
                        this.CheckTimeout();
                        // Code 0 with the start position is the bottom record. Popping it ends the
                        // attempt at this position without a match.
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 0;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // The first character of the + loop is tested on its own, so an attempt
                        // fails if the first character is outside the class.
                        if (runtextpos >= runtextend || !System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\0\a\0\u0002\u0004\u0005\u0003\u0001\0"))
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Greedy loop over the same class. If it took at least one character, the
                        // code 2 record lets backtracking give them back one at a time and retry
                        // LetterLoopEnd.
                        i = (j = runtextend - runtextpos) + 1;
                        while (--i > 0)
                        {
                            if (!System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\0\a\0\u0002\u0004\u0005\u0003\u0001\0"))
                            {
                                runtextpos--;
                                break;
                            }
                        }
                        if (j > i)
                        {
                            runtrack[--runtrackpos] = j - i - 1;
                            runtrack[--runtrackpos] = runtextpos - 1;
                            runtrack[--runtrackpos] = 2;
                        }
                        state = LetterLoopEnd;
                        break;

                    case LetterLoopEnd:
                        this.CheckTimeout();
                        // Starts the lookahead. It saves the track depth from the array end and
                        // the capture count, which LookaheadEnd uses to discard the lookahead's
                        // records.
                        runstack[--runstackpos] = this.runtrack.Length - runtrackpos;
                        runstack[--runstackpos] = this.Crawlpos();
                        runtrack[--runtrackpos] = 3;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // Code 4 holds the second alternative. If the next character is not in the
                        // second class, the position is restored and EndCheck tests for end of
                        // text.
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 4;
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || !System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\0\a\0\uFFFE\uFFFC\uFFFB\uFFFD\uFFFF\0"))
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        state = LookaheadEnd;
                        break;

                    case EndCheck:
                        this.CheckTimeout();
                        // Accepts the end of the text, or the position just before a final '\n',
                        // as $ does without Multiline. For "ab\n" with the position at 2 and the
                        // end at 3, neither test fails, so it passes.
                        if (runtextpos < runtextend - 1 || runtextpos < runtextend && runtext[runtextpos] != '\n')
                        {
                            state = Backtrack;
                            break;
                        }
                        state = LookaheadEnd;
                        break;

                    case LookaheadEnd:
                        this.CheckTimeout();
                        // Restores the position to the lookahead start, so the following character
                        // is never part of the word. Code 5 pushes that start back when undone.
                        runtrack[--runtrackpos] = runtextpos = runstack[runstackpos++];
                        runtrack[--runtrackpos] = 5;
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        // Dropping the lookahead's records means a succeeding lookahead is never
                        // retried. Code 6 removes captures made after the saved count.
                        runtrackpos = this.runtrack.Length - runstack[runstackpos++];
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 6;
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        // Group 0 runs from the start pushed in Start to the end of the letter
                        // run.
                        this.Capture(0, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 7;
                        state = Done;
                        break;

                    case Done:
                        this.CheckTimeout();
                        this.runtextpos = runtextpos;
                        return;

                    case Backtrack:
                        this.runtrackpos = runtrackpos;
                        this.runstackpos = runstackpos;
                        this.EnsureStorage();
                        runtrackpos = this.runtrackpos;
                        runstackpos = this.runstackpos;
                        runtrack = this.runtrack;
                        runstack = this.runstack;
                        switch (runtrack[runtrackpos++])
                        {
                            // Code 1: drops a start position from runstack.
                            case 1:
                                this.CheckTimeout();
                                ++runstackpos;
                                break;
                            // Code 2: gives back one character of the run, records the next
                            // giveback while more remain, and retries the lookahead.
                            case 2:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                i = runtrack[runtrackpos++];
                                if (i > 0)
                                {
                                    runtrack[--runtrackpos] = i - 1;
                                    runtrack[--runtrackpos] = runtextpos - 1;
                                    runtrack[--runtrackpos] = 2;
                                }
                                state = LetterLoopEnd;
                                break;
                            // Code 3: drops the depth and capture count saved at the lookahead
                            // start.
                            case 3:
                                this.CheckTimeout();
                                runstackpos += 2;
                                break;
                            // Code 4: returns to the lookahead start to try the end-of-text
                            // alternative.
                            case 4:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = EndCheck;
                                break;
                            // Code 5: puts the lookahead start back on runstack.
                            case 5:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                break;
                            // Code 6: removes captures down to the count saved for the lookahead.
                            case 6:
                                this.CheckTimeout();
                                j = runtrack[runtrackpos++];
                                while (j != this.Crawlpos())
                                {
                                    this.Uncapture();
                                }
                                break;
                            // Code 7: restores group 0's start and removes that capture.
                            case 7:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;
                            // Code 0: restores the start position and ends the attempt without a
                            // match.
                            default:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = Done;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Attempts begin only at a character accepted by the class that Start tests first. Other
        /// positions are skipped without running Go, and runtextpos ends at runtextend when no such
        /// character remains.
        /// </summary>
        protected override bool FindFirstChar()
        {
            string runtext = this.runtext;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            for (; runtextpos < runtextend; runtextpos++)
            {
                if (System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos], "\0\0\a\0\u0002\u0004\u0005\u0003\u0001\0"))
                {
                    this.runtextpos = runtextpos;
                    return true;
                }
            }
            this.runtextpos = runtextpos;
            return false;
        }

        protected override void InitTrackCount()
        {
            // Track count the base runner reads when it sizes the stacks.
            this.runtrackcount = 10;
        }
    }

    internal class WordSearchFactory60 : System.Text.RegularExpressions.RegexRunnerFactory
    {
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
        {
            return new WordSearchRunner60();
        }
    }

    /// <summary>
    /// Tool to search words (letter) in rich text
    /// </summary>
    public class WordSearch
        : System.Text.RegularExpressions.Regex
    {
        /// <summary>
        /// Only group 0 exists: ExplicitCapture makes the unnamed (\P{L}|$) group non-capturing, so
        /// no name tables are set.
        /// </summary>
        public WordSearch()
        {
            // Matches each maximal run of letters. "don't stop" yields "don", "t" and "stop",
            // because the apostrophe is not a letter and ends the first run.
            this.pattern = "\\p{L}+(?=(\\P{L}|$))";
            this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
            this.internalMatchTimeout = new System.TimeSpan(-10000);
            this.factory = new WordSearchFactory60();
            this.capsize = 1;
            InitializeReferences();
        }

        /// <summary>
        /// Validates the timeout before replacing the infinite default.
        /// </summary>
        public WordSearch(System.TimeSpan matchTimeout) : this()
        {
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            this.internalMatchTimeout = matchTimeout;
        }

    }

    /// <summary>
    /// Matches GetDecimalsFromFormatPattern's "^\.(#|0)+": only at the start of the searched range,
    /// a '.' followed by one or more characters from the loop's class, greedily.
    /// </summary>
    internal class GetDecimalsFromFormatPatternRunner61 : System.Text.RegularExpressions.RegexRunner
    {
        protected override void Go()
        {
            // Same scheme as the runners above: the DigitLoop state runs one iteration of the +
            // group at a time, and the loop's state is kept on runstack.
            const int Start = 0;
            const int DigitLoop = 1;
            const int MatchEnd = 2;
            const int Done = 3;
            const int Backtrack = 4;

            string runtext = this.runtext;
            int runtextbeg = this.runtextbeg;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            int[] runtrack = this.runtrack;
            int runtrackpos = this.runtrackpos;
            int[] runstack = this.runstack;
            int runstackpos = this.runstackpos;
            int i;
            int state = Start;

            while (true)
            {
                switch (state)
                {
                    case Start:
                        this.CheckTimeout();
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 0;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // ^ is checked by position: any start after runtextbeg fails at once.
                        if (runtextpos > runtextbeg)
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        if (runtextpos >= runtextend || runtext[runtextpos++] != '.')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Start position of the first loop iteration, which DigitLoop compares
                        // against to detect progress.
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        state = DigitLoop;
                        break;

                    case DigitLoop:
                        this.CheckTimeout();
                        // Each iteration must take exactly one character accepted by the loop's
                        // class. The first failure sends control to Backtrack, which stops the
                        // loop at the last good iteration.
                        if (runtextpos >= runtextend || !System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\u0004\0#$01"))
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Pops the previous iteration's start and keeps it on runtrack, so that
                        // code 4 can restore it.
                        i = runstack[runstackpos++];
                        runtrack[--runtrackpos] = i;
                        if (i != runtextpos)
                        {
                            // Records the end of this iteration both ways. Code 2 on runtrack lets
                            // backtracking end the loop here, and the runstack entry is the start
                            // for the next iteration.
                            runtrack[--runtrackpos] = runtextpos;
                            runstack[--runstackpos] = runtextpos;
                            runtrack[--runtrackpos] = 2;
                            // Continues straight into another iteration while both stacks have
                            // room. Otherwise code 3 detours through Backtrack, whose
                            // EnsureStorage call grows them before DigitLoop resumes.
                            if (runtrackpos > 20 && runstackpos > 15)
                            {
                                state = DigitLoop;
                                break;
                            }
                            runtrack[--runtrackpos] = 3;
                            state = Backtrack;
                            break;
                        }
                        runtrack[--runtrackpos] = 4;
                        state = MatchEnd;
                        break;

                    case MatchEnd:
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        // For ".00#x" the loop takes '0', '0' and '#', fails on 'x', and code 2
                        // returns to position 4. Group 0 is ".00#", and its length minus one
                        // counts the characters after the point.
                        this.Capture(0, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 5;
                        state = Done;
                        break;

                    case Done:
                        this.CheckTimeout();
                        this.runtextpos = runtextpos;
                        return;

                    case Backtrack:
                        this.runtrackpos = runtrackpos;
                        this.runstackpos = runstackpos;
                        this.EnsureStorage();
                        runtrackpos = this.runtrackpos;
                        runstackpos = this.runstackpos;
                        runtrack = this.runtrack;
                        runstack = this.runstack;
                        switch (runtrack[runtrackpos++])
                        {
                            // Code 1: drops a saved start from runstack.
                            case 1:
                                this.CheckTimeout();
                                ++runstackpos;
                                break;
                            // Code 2: stops the loop after the last full iteration. It restores
                            // that iteration's end, drops its runstack entry and goes to MatchEnd,
                            // with code 4 to restore the entry if the match is undone later.
                            case 2:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                ++runstackpos;
                                runtrack[--runtrackpos] = 4;
                                state = MatchEnd;
                                break;
                            // Code 3: resumes the loop after EnsureStorage has grown the stacks.
                            case 3:
                                state = DigitLoop;
                                break;
                            // Code 4: pushes back the iteration start saved in DigitLoop.
                            case 4:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                break;
                            // Code 5: restores group 0's start and removes that capture.
                            case 5:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;
                            // Code 0: restores the start position and ends the attempt without a
                            // match. ".x", for example, ends here because no iteration succeeds.
                            default:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = Done;
                                break;
                        }
                        break;
                }
            }
        }

        protected override bool FindFirstChar()
        {
            // Because the pattern is anchored with ^, only runtextbeg can start a match. A later
            // position gives up at once by moving to the end and returning false.
            if (this.runtextpos > this.runtextbeg)
            {
                this.runtextpos = this.runtextend;
                return false;
            }
            else
                return true;
        }

        protected override void InitTrackCount()
        {
            // Track count the base runner reads when it sizes the stacks.
            this.runtrackcount = 5;
        }
    }

    internal class GetDecimalsFromFormatPatternFactory61 : System.Text.RegularExpressions.RegexRunnerFactory
    {
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
        {
            return new GetDecimalsFromFormatPatternRunner61();
        }
    }

    /// <summary>
    /// Find decimals from a number format pattern
    /// </summary>
    public class GetDecimalsFromFormatPattern
        : System.Text.RegularExpressions.Regex
    {
        public GetDecimalsFromFormatPattern()
        {
            // ".00" and ".##0" match in full. "0.00" does not match, because the point must be the
            // first character. "." alone needs at least one '#' or '0' after it.
            this.pattern = "^\\.(#|0)+";
            this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
            this.internalMatchTimeout = new System.TimeSpan(-10000);
            this.factory = new GetDecimalsFromFormatPatternFactory61();
            this.capsize = 1;
            InitializeReferences();
        }

        public GetDecimalsFromFormatPattern(System.TimeSpan matchTimeout) : this()
        {
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            this.internalMatchTimeout = matchTimeout;
        }

    }

    /// <summary>
    /// Matches FindNumberFormatControlChars: one character from its class that is not preceded by a
    /// backslash. The lookbehind is tested first, by stepping back one character.
    /// </summary>
    internal class FindNumberFormatControlCharsRunner62 : System.Text.RegularExpressions.RegexRunner
    {
        protected override void Go()
        {
            // LookbehindFailed is reached when the backslash test fails. That is the case where
            // the negative lookbehind holds and matching goes on.
            const int Start = 0;
            const int LookbehindFailed = 1;
            const int Done = 2;
            const int Backtrack = 3;

            string runtext = this.runtext;
            int runtextbeg = this.runtextbeg;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            int[] runtrack = this.runtrack;
            int runtrackpos = this.runtrackpos;
            int[] runstack = this.runstack;
            int runstackpos = this.runstackpos;
            int i;
            int state = Start;

            while (true)
            {
                switch (state)
                {
                    case Start:
                        this.CheckTimeout();
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 0;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // Saves the track depth and capture count, so that a backslash found
                        // before the position can discard the lookbehind's records.
                        runstack[--runstackpos] = this.runtrack.Length - runtrackpos;
                        runstack[--runstackpos] = this.Crawlpos();
                        runtrack[--runtrackpos] = 2;
                        this.CheckTimeout();
                        // Code 3 holds the lookbehind's outcome when no backslash precedes.
                        // Backtracking to it restores the position and goes on to
                        // LookbehindFailed.
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 3;
                        this.CheckTimeout();
                        // Steps back one character. At runtextbeg, or when the previous character
                        // is not '\', this test fails, so code 3 runs and the match may continue.
                        if (runtextpos <= runtextbeg || runtext[--runtextpos] != '\\')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // A backslash precedes the position. Resetting runtrackpos removes codes 2
                        // and 3, so Backtrack falls to codes 1 and 0 and the attempt fails. In
                        // "\#", index 1 is rejected this way.
                        i = runstack[runstackpos++];
                        runtrackpos = this.runtrack.Length - runstack[runstackpos++];
                        while (i != this.Crawlpos())
                        {
                            this.Uncapture();
                        }
                        state = Backtrack;
                        break;

                    case LookbehindFailed:
                        this.CheckTimeout();
                        // Pops the saved capture count and track depth and drops the lookbehind's
                        // records. Code 4 keeps the count so that captures can be undone.
                        i = runstack[runstackpos++];
                        runtrackpos = this.runtrack.Length - runstack[runstackpos++];
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 4;
                        this.CheckTimeout();
                        // The character must be in the same class string that FindFirstChar scans
                        // for. Group 0 then covers just that one character.
                        if (runtextpos >= runtextend || !System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\f\0#$%&+/01\\]‰‱"))
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        i = runstack[runstackpos++];
                        this.Capture(0, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 5;
                        state = Done;
                        break;

                    case Done:
                        this.CheckTimeout();
                        this.runtextpos = runtextpos;
                        return;

                    case Backtrack:
                        this.runtrackpos = runtrackpos;
                        this.runstackpos = runstackpos;
                        this.EnsureStorage();
                        runtrackpos = this.runtrackpos;
                        runstackpos = this.runstackpos;
                        runtrack = this.runtrack;
                        runstack = this.runstack;
                        switch (runtrack[runtrackpos++])
                        {
                            // Code 1: drops the start position.
                            case 1:
                                this.CheckTimeout();
                                ++runstackpos;
                                break;
                            // Code 2: drops the saved depth and capture count.
                            case 2:
                                this.CheckTimeout();
                                runstackpos += 2;
                                break;
                            // Code 3: no backslash precedes the position, so the position is
                            // restored and matching goes on with the character test.
                            case 3:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = LookbehindFailed;
                                break;
                            // Code 4: removes captures down to the saved count.
                            case 4:
                                this.CheckTimeout();
                                i = runtrack[runtrackpos++];
                                while (i != this.Crawlpos())
                                {
                                    this.Uncapture();
                                }
                                break;
                            // Code 5: restores group 0's start and removes that capture.
                            case 5:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;
                            // Code 0: restores the start position and ends the attempt without a
                            // match.
                            default:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = Done;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Skips to the next character in the class, so the lookbehind is checked only where a
        /// match is possible. runtextpos ends at runtextend when none is left.
        /// </summary>
        protected override bool FindFirstChar()
        {
            string runtext = this.runtext;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            for (; runtextpos < runtextend; runtextpos++)
            {
                if (System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos], "\0\f\0#$%&+/01\\]‰‱"))
                {
                    this.runtextpos = runtextpos;
                    return true;
                }
            }
            this.runtextpos = runtextpos;
            return false;
        }

        protected override void InitTrackCount()
        {
            // Track count the base runner reads when it sizes the stacks.
            this.runtrackcount = 7;
        }
    }

    internal class FindNumberFormatControlCharsFactory62 : System.Text.RegularExpressions.RegexRunnerFactory
    {
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
        {
            return new FindNumberFormatControlCharsRunner62();
        }
    }

    /// <summary>
    /// Find unescaped control characters from a number format pattern
    /// </summary>
    public class FindNumberFormatControlChars
        : System.Text.RegularExpressions.Regex
    {
        public FindNumberFormatControlChars()
        {
            // By the pattern, in "\#0" the backslash at index 0 matches because nothing precedes
            // it, '#' is skipped because a backslash precedes it, and '0' matches.
            this.pattern = "(?<!\\\\)(\\#|0|\\.|\\,|\\%|\\‰|\\+|\\-|\\\\)";
            this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
            this.internalMatchTimeout = new System.TimeSpan(-10000);
            this.factory = new FindNumberFormatControlCharsFactory62();
            this.capsize = 1;
            InitializeReferences();
        }

        public FindNumberFormatControlChars(System.TimeSpan matchTimeout) : this()
        {
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            this.internalMatchTimeout = matchTimeout;
        }

    }

    /// <summary>
    /// Matches FindNumberFormatEscapedChars: a backslash followed by one character from the same
    /// class string that the control-character runner uses, with both characters in group 0.
    /// </summary>
    internal class FindNumberFormatEscapedCharsRunner63 : System.Text.RegularExpressions.RegexRunner
    {
        protected override void Go()
        {
            const int Start = 0;
            const int Done = 1;
            const int Backtrack = 2;

            string runtext = this.runtext;
            int runtextend = this.runtextend;
            int runtextpos = this.runtextpos;
            int[] runtrack = this.runtrack;
            int runtrackpos = this.runtrackpos;
            int[] runstack = this.runstack;
            int runstackpos = this.runstackpos;
            int i;
            int state = Start;

            while (true)
            {
                switch (state)
                {
                    case Start:
                        this.CheckTimeout();
                        runtrack[--runtrackpos] = runtextpos;
                        runtrack[--runtrackpos] = 0;
                        this.CheckTimeout();
                        runstack[--runstackpos] = runtextpos;
                        runtrack[--runtrackpos] = 1;
                        this.CheckTimeout();
                        // The backslash that FindFirstChar found must be at the position. Any
                        // other character fails the attempt.
                        if (runtextpos >= runtextend || runtext[runtextpos++] != '\\')
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // The character after the backslash must be in the class, so a trailing
                        // backslash, or one before a character outside the class, fails here.
                        if (runtextpos >= runtextend || !System.Text.RegularExpressions.RegexRunner.CharInClass(runtext[runtextpos++], "\0\f\0#$%&+/01\\]‰‱"))
                        {
                            state = Backtrack;
                            break;
                        }
                        this.CheckTimeout();
                        // Group 0 spans both characters. For "0\%" the match is "\%", starting at
                        // index 1.
                        i = runstack[runstackpos++];
                        this.Capture(0, i, runtextpos);
                        runtrack[--runtrackpos] = i;
                        runtrack[--runtrackpos] = 2;
                        state = Done;
                        break;

                    case Done:
                        this.CheckTimeout();
                        this.runtextpos = runtextpos;
                        return;

                    case Backtrack:
                        this.runtrackpos = runtrackpos;
                        this.runstackpos = runstackpos;
                        this.EnsureStorage();
                        runtrackpos = this.runtrackpos;
                        runstackpos = this.runstackpos;
                        runtrack = this.runtrack;
                        runstack = this.runstack;
                        switch (runtrack[runtrackpos++])
                        {
                            // Code 1: drops the start position.
                            case 1:
                                this.CheckTimeout();
                                ++runstackpos;
                                break;
                            // Code 2: restores group 0's start and removes that capture.
                            case 2:
                                this.CheckTimeout();
                                runstack[--runstackpos] = runtrack[runtrackpos++];
                                this.Uncapture();
                                break;
                            // Code 0: restores the start position and ends the attempt without a
                            // match.
                            default:
                                this.CheckTimeout();
                                runtextpos = runtrack[runtrackpos++];
                                state = Done;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Attempts begin only at a backslash. When none remains, runtextpos moves to runtextend
        /// and the method returns false.
        /// </summary>
        protected override bool FindFirstChar()
        {
            string runtext = this.runtext;
            int runtextend = this.runtextend;
            for (int runtextpos = this.runtextpos; runtextpos < runtextend; runtextpos++)
            {
                if (runtext[runtextpos] == '\\')
                {
                    this.runtextpos = runtextpos;
                    return true;
                }
            }
            this.runtextpos = runtextend;
            return false;
        }

        protected override void InitTrackCount()
        {
            // Track count the base runner reads when it sizes the stacks.
            this.runtrackcount = 3;
        }
    }

    internal class FindNumberFormatEscapedCharsFactory63 : System.Text.RegularExpressions.RegexRunnerFactory
    {
        protected override System.Text.RegularExpressions.RegexRunner CreateInstance()
        {
            return new FindNumberFormatEscapedCharsRunner63();
        }
    }

    /// <summary>
    /// Find escaped control characters from a number format pattern
    /// </summary>
    public class FindNumberFormatEscapedChars
        : System.Text.RegularExpressions.Regex
    {
        public FindNumberFormatEscapedChars()
        {
            // The pattern is the control-character alternation with a literal backslash in front.
            // Each match is the escape sequence itself, such as "\#" or "\\".
            this.pattern = "\\\\(\\#|0|\\.|\\,|\\%|\\‰|\\+|\\-|\\\\)";
            this.roptions = System.Text.RegularExpressions.RegexOptions.ExplicitCapture;
            this.internalMatchTimeout = new System.TimeSpan(-10000);
            this.factory = new FindNumberFormatEscapedCharsFactory63();
            this.capsize = 1;
            InitializeReferences();
        }

        public FindNumberFormatEscapedChars(System.TimeSpan matchTimeout) : this()
        {
            // Validates the timeout before replacing the infinite default.
            System.Text.RegularExpressions.Regex.ValidateMatchTimeout(matchTimeout);
            this.internalMatchTimeout = matchTimeout;
        }

    }

}
