/*
 * Six Regex subclasses follow, each paired with a factory and a runner that matches one fixed
 * pattern through explicit backtracking. Each public class's constructor stores the pattern text,
 * ExplicitCapture, an infinite timeout, the group count and a factory, and the Regex base asks
 * that factory for a runner when it needs one. The base runner calls FindFirstChar to move to a
 * candidate start and then Go to try a match there; Go reports success by calling Capture for
 * group 0 and otherwise returns without one. Inside Go the track array grows downward and holds
 * backtrack records, each a code on top of its saved data, while the stack array holds group
 * starts and saved lookbehind state. The Backtrack branch pops a code and resumes at the step that
 * code names.
 */
#pragma warning disable 162, 219, 414

namespace IxvoTia.RegularExpression {
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

/// <summary>
/// Custom Regex
/// </summary>
    internal class MatchLastDecimalPointRunner64: System.Text.RegularExpressions.RegexRunner {
        /// <summary>
        /// Tries a match at a '.' that has no backslash directly before it, then extends the match
        /// lazily until the end test passes. The lookbehind body runs first, leftward from pos. If
        /// the body matches, this start fails. If the body runs out of options, code 3 resumes at
        /// AfterLookbehind, which takes the dot and the lazy tail.
        /// </summary>
        protected override void Go() {
        // Each constant names a resume point of the switch below; the Backtrack branch picks the
        // next one from the code it pops.
        const int Start = 0;
        const int RepeatEscapePair = 1;
        const int CheckRepeat = 2;
        const int LookbehindMatched = 3;
        const int AfterLookbehind = 4;
        const int CheckEnd = 5;
        const int Finish = 6;
        const int Backtrack = 7;

        // Locals shadow the base runner's fields. The positions are written back before
        // EnsureStorage and all four are reloaded after it, because that call may replace both
        // arrays.
        string text = runtext;
        int textBeg = runtextbeg;
        int textEnd = runtextend;
        int pos = runtextpos;
        int[] track = runtrack;
        int trackPos = runtrackpos;
        int[] stack = runstack;
        int stackPos = runstackpos;
        int state = Start;

        while (true) {
            switch (state) {
                case Start:
                    CheckTimeout();
                    // Bottom record: the start position with code 0. Popping it (the default case)
                    // restores pos and ends Go with no capture, which means no match at this
                    // start.
                    track[--trackPos] = pos;
                    track[--trackPos] = 0;
                    CheckTimeout();
                    // Saves the start of group 0; code 1 discards it again on backtrack.
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // Saves the track depth, measured from the array's end because records fill
                    // the array from the end, and the capture count. Either outcome of the
                    // lookbehind uses them to drop everything the body pushed.
                    stack[--stackPos] = runtrack.Length - trackPos;
                    stack[--stackPos] = Crawlpos();
                    track[--trackPos] = 2;
                    CheckTimeout();
                    // Code 3 with pos is the body's last way out. When every way of matching the
                    // body fails, popping it restores pos to the dot and goes to AfterLookbehind,
                    // which is how the negative lookbehind succeeds.
                    track[--trackPos] = pos;
                    track[--trackPos] = 3;
                    CheckTimeout();
                    // The body reads right to left, so it looks at the character before pos, and
                    // no backslash there fails the body at once. Any backslash here ends in
                    // LookbehindMatched: the body is satisfied by that one backslash with zero
                    // pairs, and the pair loop only moves pos further left before that happens.
                    if (pos <= textBeg || text[--pos] != '\\') {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // -1 seeds the loop mark, so the first CheckRepeat cannot see an empty
                    // iteration.
                    stack[--stackPos] = -1;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    state = CheckRepeat;
                    break;
                case RepeatEscapePair:
                    CheckTimeout();
                    // The length test guards both reads. Example: with pos 1 above textBeg only
                    // one character is left, so the pair fails and Backtrack pops code 4.
                    if (2 > (pos - textBeg) || text[pos - 1] != '\\' || text[pos - 2] != '\\') {
                        state = Backtrack;
                        break;
                    }
                    pos -= 2;
                    state = CheckRepeat;
                    break;
                case CheckRepeat: {
                    CheckTimeout();
                    // mark is the pos where the previous iteration began. If it equals pos, the
                    // iteration consumed nothing and looping stops; otherwise the new pos becomes
                    // the next mark and code 4 records how to leave the loop at this point.
                    int mark = stack[stackPos++];
                    track[--trackPos] = mark;
                    if (mark != pos) {
                        track[--trackPos] = pos;
                        stack[--stackPos] = pos;
                        track[--trackPos] = 4;
                        // When trackPos and stackPos are above these bounds, another pair is tried
                        // directly. Otherwise code 5 is recorded and control passes through
                        // Backtrack, whose EnsureStorage call can grow the arrays before code 5
                        // resumes RepeatEscapePair.
                        if (trackPos > 40 && stackPos > 30) {
                            state = RepeatEscapePair;
                            break;
                        }
                        track[--trackPos] = 5;
                        state = Backtrack;
                        break;
                    }
                    // Code 6 sits over the mark just saved, so undoing this step puts the mark
                    // back on the stack.
                    track[--trackPos] = 6;
                    state = LookbehindMatched;
                    break;
                }
                case LookbehindMatched: {
                    CheckTimeout();
                    // The body matched, so the negative lookbehind fails. trackPos and the capture
                    // count come back from the two saved stack entries, dropping every record the
                    // body pushed, and Backtrack then pops code 1 and the bottom record, ending
                    // with no match.
                    int crawl = stack[stackPos++];
                    trackPos = runtrack.Length - stack[stackPos++];
                    while (crawl != Crawlpos())
                        Uncapture();
                    state = Backtrack;
                    break;
                }
                case AfterLookbehind: {
                    CheckTimeout();
                    // Reached through code 3 once the body has no options left. The same two stack
                    // entries are popped and trackPos is reset, which discards the body's records
                    // and the code 2 entry.
                    int crawl = stack[stackPos++];
                    trackPos = runtrack.Length - stack[stackPos++];
                    // Code 7 with the capture count lets later failure undo any captures made
                    // after this point.
                    track[--trackPos] = crawl;
                    track[--trackPos] = 7;
                    CheckTimeout();
                    if (pos >= textEnd || text[pos++] != '.') {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Lazy tail: nothing is consumed at first. If characters remain, code 8 saves
                    // the count left and pos, so each later backtrack consumes one more character.
                    int remaining = textEnd - pos;
                    if (remaining > 0) {
                        track[--trackPos] = remaining - 1;
                        track[--trackPos] = pos;
                        track[--trackPos] = 8;
                    }
                    state = CheckEnd;
                    break;
                }
                case CheckEnd: {
                    CheckTimeout();
                    // End test: it passes only at textEnd, or one before it when that last
                    // character is '\n'. Example: text "x.5\n" with the dot at 1 fails at pos 2,
                    // code 8 takes '5', and at pos 3 the test passes, giving ".5".
                    if (pos < textEnd - 1 || (pos < textEnd && text[pos] != '\n')) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Pops the start saved at Start and records group 0 from it to pos; code 9
                    // keeps the start so backtracking can push it back and undo the capture.
                    int start = stack[stackPos++];
                    Capture(0, start, pos);
                    track[--trackPos] = start;
                    track[--trackPos] = 9;
                    state = Finish;
                    break;
                }
                case Finish:
                    CheckTimeout();
                    runtextpos = pos;
                    return;
                case Backtrack:
                    // Every failure comes here. The positions are written back, EnsureStorage may
                    // grow the arrays, and all locals are reloaded before the popped code selects
                    // the undo step.
                    runtrackpos = trackPos;
                    runstackpos = stackPos;
                    EnsureStorage();
                    trackPos = runtrackpos;
                    stackPos = runstackpos;
                    track = runtrack;
                    stack = runstack;
                    switch (track[trackPos++]) {
                        // Drops the match start pushed at Start.
                        case 1:
                            CheckTimeout();
                            stackPos++;
                            break;
                        // Drops the saved track depth and capture count of the lookbehind.
                        case 2:
                            CheckTimeout();
                            stackPos += 2;
                            break;
                        // The body has no options left, so the negative lookbehind succeeds and
                        // pos returns to the dot.
                        case 3:
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = AfterLookbehind;
                            break;
                        // Leaves the pair loop at the last saved pos. The pushed mark is dropped,
                        // code 6 goes over the mark CheckRepeat saved, and the body counts as
                        // matched.
                        case 4:
                            CheckTimeout();
                            pos = track[trackPos++];
                            stackPos++;
                            track[--trackPos] = 6;
                            state = LookbehindMatched;
                            break;
                        // Resumes the pair loop after the pass through EnsureStorage.
                        case 5:
                            state = RepeatEscapePair;
                            break;
                        // Puts the loop mark back on the stack, undoing CheckRepeat's pop.
                        case 6:
                            CheckTimeout();
                            stack[--stackPos] = track[trackPos++];
                            break;
                        case 7: {
                            CheckTimeout();
                            // Undoes the captures made after the lookbehind, then backtracking
                            // continues.
                            int crawl = track[trackPos++];
                            while (crawl != Crawlpos())
                                Uncapture();
                            break;
                        }
                        // One more lazy step. '.' cannot consume '\n', so at a newline this option
                        // dies and backtracking goes on. Otherwise one character is taken and
                        // CheckEnd runs again, with a new record while characters remain.
                        case 8: {
                            CheckTimeout();
                            pos = track[trackPos++];
                            int left = track[trackPos++];
                            if (text[pos++] == '\n')
                                break;
                            if (left > 0) {
                                track[--trackPos] = left - 1;
                                track[--trackPos] = pos;
                                track[--trackPos] = 8;
                            }
                            state = CheckEnd;
                            break;
                        }
                        case 9:
                            // Restores the group 0 start and undoes that capture.
                            CheckTimeout();
                            stack[--stackPos] = track[trackPos++];
                            Uncapture();
                            break;
                        default:
                            // Bottom record: restores the start position and ends Go without a
                            // capture.
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = Finish;
                            break;
                    }
                    break;
            }
        }
        }

        /// <summary>
        /// Every match begins with '.', so this moves runtextpos to the next '.' at or after it.
        /// With none, runtextpos is set to runtextend and false stops further attempts.
        /// </summary>
        protected override bool FindFirstChar() {

        {
        int pos = runtextpos;
        string text = this.runtext;
        int textEnd = this.runtextend;
        while (pos < textEnd) {
            if (text[pos] == '.') {
                this.runtextpos = pos;
                return true;
            }

            ++pos;
        }

        this.runtextpos = this.runtextend;
        return false;
        }
        }

        /// <summary>
        /// Sets runtrackcount, which the base runner uses when sizing the track and stack arrays
        /// before Go runs.
        /// </summary>
        protected override void InitTrackCount() {

        {
        runtrackcount = 10;
        }
        }

        public MatchLastDecimalPointRunner64() {
        }
    }
    /// <summary>
    /// The Regex base calls CreateInstance when it needs a runner; each runner keeps its match
    /// state in its own fields, so a new one is returned each time.
    /// </summary>
    internal class MatchLastDecimalPointFactory64: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {

        {
        return new MatchLastDecimalPointRunner64();
        }
        }

        public MatchLastDecimalPointFactory64() {
        }
    }
    /// <summary>
    /// The pattern field is the text this Regex reports; the matching itself goes through the
    /// factory's runner.
    /// </summary>
    public class MatchLastDecimalPoint : System.Text.RegularExpressions.Regex {
        public MatchLastDecimalPoint ()
        {
        {
        this.pattern = @"(?<!(\\\\)*\\)\..*?$";
        // ExplicitCapture makes the unnamed group non-capturing, so capsize is 1 and only group 0
        // exists.
        this.roptions = RegexOptions.ExplicitCapture;
        // -10000 ticks is -1 millisecond, the value Regex uses for no timeout.
        this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        this.factory = new MatchLastDecimalPointFactory64();
        capsize = 1;
        InitializeReferences();
        }
        }

        /// <summary>
        /// Runs the parameterless constructor first, then replaces its infinite timeout with the
        /// given one; ValidateMatchTimeout throws for values out of range.
        /// </summary>
        public MatchLastDecimalPoint(System.TimeSpan time) : this(){
        {
        System.Text.RegularExpressions.Regex.ValidateMatchTimeout(time);
        internalMatchTimeout = time;
        }
        }
    }
}
#pragma warning disable 162, 219, 414

namespace IxvoTia.RegularExpression {
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

/// <summary>
/// Custom Regex
/// </summary>
    internal class EscapeMatchRunner65: System.Text.RegularExpressions.RegexRunner {
        /// <summary>
        /// Tries one character at pos with no state machine. If it is in the class, group 0 covers
        /// that single character and Go returns. Otherwise the loop pops records until the bottom
        /// one restores pos, and Go returns with no capture.
        /// </summary>
        protected override void Go() {
        string text = runtext;
        int textEnd = runtextend;
        int pos = runtextpos;
        int[] track = runtrack;
        int trackPos = runtrackpos;
        int[] stack = runstack;
        int stackPos = runstackpos;
            CheckTimeout();
            track[--trackPos] = pos;
            track[--trackPos] = 0;
            CheckTimeout();
            stack[--stackPos] = pos;
            track[--trackPos] = 1;
            CheckTimeout();
            // pos < textEnd guards the read. pos moves past the character whether or not it
            // passes, and on failure the bottom record puts it back.
            if (pos < textEnd && RegexRunner.CharInClass(text[pos++], "\0\u0004\0,-./")) {
                CheckTimeout();
                int start = stack[stackPos++];
                Capture(0, start, pos);
                track[--trackPos] = start;
                track[--trackPos] = 2;
            } else {
                // Backtrack loop with the same reload around EnsureStorage; only the bottom
                // record, in the default case, ends it.
                bool backtracking = true;
                while (backtracking) {
                    runtrackpos = trackPos;
                    runstackpos = stackPos;
                    EnsureStorage();
                    trackPos = runtrackpos;
                    stackPos = runstackpos;
                    track = runtrack;
                    stack = runstack;
                    switch (track[trackPos++]) {
                        case 1:
                            CheckTimeout();
                            stackPos++;
                            break;
                        case 2:
                            CheckTimeout();
                            stack[--stackPos] = track[trackPos++];
                            Uncapture();
                            break;
                        default:
                            CheckTimeout();
                            pos = track[trackPos++];
                            backtracking = false;
                            break;
                    }
                }
            }
            CheckTimeout();
            runtextpos = pos;
        }

        /// <summary>
        /// Walks forward to the first character in the class. On a hit runtextpos is set one back,
        /// because pos was already incremented: a hit at index 2 leaves pos 3 and runtextpos 2.
        /// </summary>
        protected override bool FindFirstChar() {

        {
        int pos = runtextpos;
        string text = this.runtext;
        int remaining = this.runtextend - pos;
        if (remaining > 0) {
            do {
                remaining--;
                if (RegexRunner.CharInClass(text[pos++], "\0\u0004\0,-./")) {
                    this.runtextpos = pos - 1;
                    return true;
                }
            } while (remaining > 0);

            // No hit: runtextpos ends at runtextend.
            this.runtextpos = pos;
            return false;
        }

        // Nothing is left to scan, and runtextpos stays where it was.
        return false;
        }
        }

        protected override void InitTrackCount() {

        {
        runtrackcount = 3;
        }
        }

        public EscapeMatchRunner65() {
        }
    }
    internal class EscapeMatchFactory65: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {

        {
        return new EscapeMatchRunner65();
        }
        }

        public EscapeMatchFactory65() {
        }
    }
    public class EscapeMatch : System.Text.RegularExpressions.Regex {
        public EscapeMatch ()
        {
        {
        // Each match here is one character long, so group 0 is its only group.
        this.pattern = @"\.|\,";
        this.roptions = RegexOptions.ExplicitCapture;
        this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        this.factory = new EscapeMatchFactory65();
        capsize = 1;
        InitializeReferences();
        }
        }

        public EscapeMatch(System.TimeSpan time) : this(){
        {
        System.Text.RegularExpressions.Regex.ValidateMatchTimeout(time);
        internalMatchTimeout = time;
        }
        }
    }
}
#pragma warning disable 162, 219, 414

namespace IxvoTia.RegularExpression {
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

/// <summary>
/// Custom Regex
/// </summary>
    internal class DefaultConstraintNameMatcherRunner66: System.Text.RegularExpressions.RegexRunner {
        /// <summary>
        /// Matches only from the start of the text: the literal word, then one or more class
        /// characters as group 1, then the end test. Group 1 is captured before the end test, so a
        /// failed test undoes that capture and gives back one class character at a time until the
        /// group would be empty, then ends with no match.
        /// </summary>
        protected override void Go() {
        const int Start = 0;
        const int CaptureIndex = 1;
        const int Finish = 2;
        const int Backtrack = 3;

        string text = runtext;
        int textBeg = runtextbeg;
        int textEnd = runtextend;
        int pos = runtextpos;
        int[] track = runtrack;
        int trackPos = runtrackpos;
        int[] stack = runstack;
        int stackPos = runstackpos;
        int state = Start;

        while (true) {
            switch (state) {
                case Start: {
                    CheckTimeout();
                    track[--trackPos] = pos;
                    track[--trackPos] = 0;
                    CheckTimeout();
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // Anchor check: any pos after textBeg fails at once, and FindFirstChar already
                    // prevents such attempts.
                    if (pos > textBeg) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // The length test comes first, so the ten indexed reads stay inside the text.
                    if (10 > (textEnd - pos) || text[pos] != 'C' || text[pos + 1] != 'o' || text[pos + 2] != 'n' || text[pos + 3] != 's' || text[pos + 4] != 't' || text[pos + 5] != 'r' || text[pos + 6] != 'a' || text[pos + 7] != 'i' || text[pos + 8] != 'n' || text[pos + 9] != 't') {
                        state = Backtrack;
                        break;
                    }
                    pos = pos + 10;
                    CheckTimeout();
                    // Saves the start of group 1, just past the literal.
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // One required class character, the minimum of the repetition; the greedy loop
                    // below takes the rest.
                    if (1 > (textEnd - pos) || !RegexRunner.CharInClass(text[pos++], "\0\0\u0001\t")) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // left counts down from count, so count - left is how many the loop took.
                    // Example: with 3 characters available, all in the class, left ends at 0 and 3
                    // were taken; if the first fails, left stays 3 and none were taken.
                    int count = textEnd - pos;
                    int left = count + 1;
                    while (--left > 0) {
                        if (!RegexRunner.CharInClass(text[pos++], "\0\0\u0001\t")) {
                            pos--;
                            break;
                        }
                    }
                    // If any were taken, code 2 records how many more can be given back after this
                    // one and the position one character back.
                    if (count > left) {
                        track[--trackPos] = count - left - 1;
                        track[--trackPos] = pos - 1;
                        track[--trackPos] = 2;
                    }
                    state = CaptureIndex;
                    break;
                }
                case CaptureIndex: {
                    CheckTimeout();
                    // Group 1 spans from its saved start to pos; code 3 lets backtracking restore
                    // that start and undo the capture.
                    int indexStart = stack[stackPos++];
                    Capture(1, indexStart, pos);
                    track[--trackPos] = indexStart;
                    track[--trackPos] = 3;
                    CheckTimeout();
                    // With two class characters and then one more character, the test fails, code
                    // 2 shortens the group to one character, the test fails again, and the
                    // remaining records end with no match.
                    if (pos < textEnd - 1 || (pos < textEnd && text[pos] != '\n')) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Pops the start saved at Start and records group 0.
                    int start = stack[stackPos++];
                    Capture(0, start, pos);
                    track[--trackPos] = start;
                    track[--trackPos] = 3;
                    state = Finish;
                    break;
                }
                case Finish:
                    CheckTimeout();
                    runtextpos = pos;
                    return;
                case Backtrack:
                    runtrackpos = trackPos;
                    runstackpos = stackPos;
                    EnsureStorage();
                    trackPos = runtrackpos;
                    stackPos = runstackpos;
                    track = runtrack;
                    stack = runstack;
                    switch (track[trackPos++]) {
                        case 1:
                            CheckTimeout();
                            stackPos++;
                            break;
                        // Gives back one class character: pos moves to the saved spot, a new
                        // record is pushed while more can be given back, and CaptureIndex runs
                        // again with the shorter group.
                        case 2: {
                            CheckTimeout();
                            pos = track[trackPos++];
                            int left = track[trackPos++];
                            if (left > 0) {
                                track[--trackPos] = left - 1;
                                track[--trackPos] = pos - 1;
                                track[--trackPos] = 2;
                            }
                            state = CaptureIndex;
                            break;
                        }
                        case 3:
                            CheckTimeout();
                            // Shared undo for both captures, since each pushed its start under
                            // code 3.
                            stack[--stackPos] = track[trackPos++];
                            Uncapture();
                            break;
                        default:
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = Finish;
                            break;
                    }
                    break;
            }
        }
        }

        /// <summary>
        /// The pattern is anchored at the start, so only an attempt at runtextbeg is allowed; any
        /// later position ends the scan by moving runtextpos to runtextend.
        /// </summary>
        protected override bool FindFirstChar() {

        {
        if (runtextpos > runtextbeg) {
            this.runtextpos = this.runtextend;
            return false;
        }
        return true;
        }
        }

        protected override void InitTrackCount() {

        {
        runtrackcount = 6;
        }
        }

        public DefaultConstraintNameMatcherRunner66() {
        }
    }
    internal class DefaultConstraintNameMatcherFactory66: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {

        {
        return new DefaultConstraintNameMatcherRunner66();
        }
        }

        public DefaultConstraintNameMatcherFactory66() {
        }
    }
    public class DefaultConstraintNameMatcher : System.Text.RegularExpressions.Regex {
        public DefaultConstraintNameMatcher ()
        {
        {
        this.pattern = @"^Constraint(?<idx>\d+)$";
        this.roptions = RegexOptions.ExplicitCapture;
        this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        this.factory = new DefaultConstraintNameMatcherFactory66();
        // capnames and capslist map the name idx to group 1, so Groups["idx"] reads what Go
        // captures into slot 1; capsize 2 covers groups 0 and 1.
        this.capnames = new Hashtable();
        this.capnames.Add("0", 0);
        this.capnames.Add("idx", 1);
        this.capslist = new string[] {
            "0",
            "idx"};
        capsize = 2;
        InitializeReferences();
        }
        }

        public DefaultConstraintNameMatcher(System.TimeSpan time) : this(){
        {
        System.Text.RegularExpressions.Regex.ValidateMatchTimeout(time);
        internalMatchTimeout = time;
        }
        }
    }
}
#pragma warning disable 162, 219, 414

namespace IxvoTia.RegularExpression {
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

/// <summary>
/// Custom Regex
/// </summary>
    internal class ExpressionColumn_RelationExpressionRunner67: System.Text.RegularExpressions.RegexRunner {
        /// <summary>
        /// Tries the first word and, through code 2, the second word. Then it skips optional class
        /// characters and needs one class character as the delimiter. Only group 0 is captured,
        /// because the groups are unnamed under ExplicitCapture.
        /// </summary>
        protected override void Go() {
        const int Start = 0;
        const int MatchChild = 1;
        const int SkipSpace = 2;
        const int MatchDelimiter = 3;
        const int Finish = 4;
        const int Backtrack = 5;

        string text = runtext;
        int textEnd = runtextend;
        int pos = runtextpos;
        int[] track = runtrack;
        int trackPos = runtrackpos;
        int[] stack = runstack;
        int stackPos = runstackpos;
        int state = Start;

        while (true) {
            switch (state) {
                case Start:
                    CheckTimeout();
                    track[--trackPos] = pos;
                    track[--trackPos] = 0;
                    CheckTimeout();
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // Code 2 with pos is the alternation record: if the first word or anything
                    // after it fails, backtracking restores pos and tries MatchChild.
                    track[--trackPos] = pos;
                    track[--trackPos] = 2;
                    CheckTimeout();
                    if (6 > (textEnd - pos) || text[pos] != 'p' || text[pos + 1] != 'a' || text[pos + 2] != 'r' || text[pos + 3] != 'e' || text[pos + 4] != 'n' || text[pos + 5] != 't') {
                        state = Backtrack;
                        break;
                    }
                    pos = pos + 6;
                    CheckTimeout();
                    state = SkipSpace;
                    break;
                // Second alternative. Its failure leaves only codes 1 and 0, so the attempt ends
                // with no match.
                case MatchChild:
                    CheckTimeout();
                    if (5 > (textEnd - pos) || text[pos] != 'c' || text[pos + 1] != 'h' || text[pos + 2] != 'i' || text[pos + 3] != 'l' || text[pos + 4] != 'd') {
                        state = Backtrack;
                        break;
                    }
                    pos = pos + 5;
                    state = SkipSpace;
                    break;
                case SkipSpace: {
                    CheckTimeout();
                    // Zero or more: nothing is required first, and a record is pushed only when at
                    // least one character was taken.
                    int count = textEnd - pos;
                    int left = count + 1;
                    while (--left > 0) {
                        if (!RegexRunner.CharInClass(text[pos++], "\0\0\u0001d")) {
                            pos--;
                            break;
                        }
                    }
                    if (count > left) {
                        track[--trackPos] = count - left - 1;
                        track[--trackPos] = pos - 1;
                        track[--trackPos] = 3;
                    }
                    state = MatchDelimiter;
                    break;
                }
                case MatchDelimiter: {
                    CheckTimeout();
                    // One class character ends the match. Failure backtracks into the skip loop
                    // one character at a time and then into the alternation.
                    if (pos >= textEnd || !RegexRunner.CharInClass(text[pos++], "\0\u0004\0()./")) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    int start = stack[stackPos++];
                    Capture(0, start, pos);
                    track[--trackPos] = start;
                    track[--trackPos] = 4;
                    state = Finish;
                    break;
                }
                case Finish:
                    CheckTimeout();
                    runtextpos = pos;
                    return;
                case Backtrack:
                    runtrackpos = trackPos;
                    runstackpos = stackPos;
                    EnsureStorage();
                    trackPos = runtrackpos;
                    stackPos = runstackpos;
                    track = runtrack;
                    stack = runstack;
                    switch (track[trackPos++]) {
                        case 1:
                            CheckTimeout();
                            stackPos++;
                            break;
                        case 2:
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = MatchChild;
                            break;
                        // Gives back one skipped character and retries the delimiter at that spot.
                        case 3: {
                            CheckTimeout();
                            pos = track[trackPos++];
                            int left = track[trackPos++];
                            if (left > 0) {
                                track[--trackPos] = left - 1;
                                track[--trackPos] = pos - 1;
                                track[--trackPos] = 3;
                            }
                            state = MatchDelimiter;
                            break;
                        }
                        case 4:
                            CheckTimeout();
                            stack[--stackPos] = track[trackPos++];
                            Uncapture();
                            break;
                        default:
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = Finish;
                            break;
                    }
                    break;
            }
        }
        }

        /// <summary>
        /// Skips to the first character in the class as a candidate start; Go still checks the
        /// whole word there.
        /// </summary>
        protected override bool FindFirstChar() {

        {
        int pos = runtextpos;
        string text = this.runtext;
        int remaining = this.runtextend - pos;
        if (remaining > 0) {
            do {
                remaining--;
                if (RegexRunner.CharInClass(text[pos++], "\0\u0004\0cdpq")) {
                    this.runtextpos = pos - 1;
                    return true;
                }
            } while (remaining > 0);

            this.runtextpos = pos;
            return false;
        }

        return false;
        }
        }

        protected override void InitTrackCount() {

        {
        runtrackcount = 6;
        }
        }

        public ExpressionColumn_RelationExpressionRunner67() {
        }
    }
    internal class ExpressionColumn_RelationExpressionFactory67: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {

        {
        return new ExpressionColumn_RelationExpressionRunner67();
        }
        }

        public ExpressionColumn_RelationExpressionFactory67() {
        }
    }
    public class ExpressionColumn_RelationExpression : System.Text.RegularExpressions.Regex {
        public ExpressionColumn_RelationExpression ()
        {
        {
        this.pattern = @"(parent|child)\s*(\(|\.)";
        this.roptions = RegexOptions.ExplicitCapture;
        this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        this.factory = new ExpressionColumn_RelationExpressionFactory67();
        capsize = 1;
        InitializeReferences();
        }
        }

        public ExpressionColumn_RelationExpression(System.TimeSpan time) : this(){
        {
        System.Text.RegularExpressions.Regex.ValidateMatchTimeout(time);
        internalMatchTimeout = time;
        }
        }
    }
}
#pragma warning disable 162, 219, 414

namespace IxvoTia.RegularExpression {
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

/// <summary>
/// Custom Regex
/// </summary>
    internal class EnumNameParserRunner68: System.Text.RegularExpressions.RegexRunner {
        /// <summary>
        /// One required class character, then a greedy run of more. The capture follows at once
        /// with nothing left to fail, so a match always takes the whole run and the code 2 record
        /// is never needed to finish it.
        /// </summary>
        protected override void Go() {
        const int Start = 0;
        const int CaptureWord = 1;
        const int Finish = 2;
        const int Backtrack = 3;

        string text = runtext;
        int textEnd = runtextend;
        int pos = runtextpos;
        int[] track = runtrack;
        int trackPos = runtrackpos;
        int[] stack = runstack;
        int stackPos = runstackpos;
        int state = Start;

        while (true) {
            switch (state) {
                case Start: {
                    CheckTimeout();
                    track[--trackPos] = pos;
                    track[--trackPos] = 0;
                    CheckTimeout();
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // If the first character fails, Backtrack pops codes 1 and 0 and Go ends with
                    // no match.
                    if (1 > (textEnd - pos) || !RegexRunner.CharInClass(text[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Greedy run: count - left characters are taken, and a give-back record is
                    // pushed only if that is more than zero.
                    int count = textEnd - pos;
                    int left = count + 1;
                    while (--left > 0) {
                        if (!RegexRunner.CharInClass(text[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) {
                            pos--;
                            break;
                        }
                    }
                    if (count > left) {
                        track[--trackPos] = count - left - 1;
                        track[--trackPos] = pos - 1;
                        track[--trackPos] = 2;
                    }
                    state = CaptureWord;
                    break;
                }
                case CaptureWord: {
                    CheckTimeout();
                    // Group 0 spans from the start saved at Start to the end of the run.
                    int start = stack[stackPos++];
                    Capture(0, start, pos);
                    track[--trackPos] = start;
                    track[--trackPos] = 3;
                    state = Finish;
                    break;
                }
                case Finish:
                    CheckTimeout();
                    runtextpos = pos;
                    return;
                case Backtrack:
                    runtrackpos = trackPos;
                    runstackpos = stackPos;
                    EnsureStorage();
                    trackPos = runtrackpos;
                    stackPos = runstackpos;
                    track = runtrack;
                    stack = runstack;
                    switch (track[trackPos++]) {
                        case 1:
                            CheckTimeout();
                            stackPos++;
                            break;
                        case 2: {
                            CheckTimeout();
                            pos = track[trackPos++];
                            int left = track[trackPos++];
                            if (left > 0) {
                                track[--trackPos] = left - 1;
                                track[--trackPos] = pos - 1;
                                track[--trackPos] = 2;
                            }
                            state = CaptureWord;
                            break;
                        }
                        case 3:
                            CheckTimeout();
                            stack[--stackPos] = track[trackPos++];
                            Uncapture();
                            break;
                        default:
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = Finish;
                            break;
                    }
                    break;
            }
        }
        }

        /// <summary>
        /// Jumps to the first class character, so after a true return Go's required first character
        /// succeeds at runtextpos.
        /// </summary>
        protected override bool FindFirstChar() {

        {
        int pos = runtextpos;
        string text = this.runtext;
        int remaining = this.runtextend - pos;
        if (remaining > 0) {
            do {
                remaining--;
                if (RegexRunner.CharInClass(text[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) {
                    this.runtextpos = pos - 1;
                    return true;
                }
            } while (remaining > 0);

            this.runtextpos = pos;
            return false;
        }

        return false;
        }
        }

        protected override void InitTrackCount() {

        {
        runtrackcount = 4;
        }
        }

        public EnumNameParserRunner68() {
        }
    }
    internal class EnumNameParserFactory68: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {

        {
        return new EnumNameParserRunner68();
        }
        }

        public EnumNameParserFactory68() {
        }
    }
    public class EnumNameParser : System.Text.RegularExpressions.Regex {
        public EnumNameParser ()
        {
        {
        this.pattern = @"\w+";
        this.roptions = RegexOptions.ExplicitCapture;
        this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        this.factory = new EnumNameParserFactory68();
        capsize = 1;
        InitializeReferences();
        }
        }

        public EnumNameParser(System.TimeSpan time) : this(){
        {
        System.Text.RegularExpressions.Regex.ValidateMatchTimeout(time);
        internalMatchTimeout = time;
        }
        }
    }
}
#pragma warning disable 162, 219, 414

namespace IxvoTia.RegularExpression {
    using System;
    using System.Collections;
    using System.Text.RegularExpressions;

/// <summary>
/// Custom Regex
/// </summary>
    internal class getIniSectionRunner69: System.Text.RegularExpressions.RegexRunner {
        /// <summary>
        /// Anchored at the text start: '[', a run of class characters captured as group 1, ']',
        /// optional trailing class characters, then the end test. Failure at any step backtracks
        /// through the loop records, giving characters back one at a time, before the bottom record
        /// ends with no match.
        /// </summary>
        protected override void Go() {
        const int Start = 0;
        const int CaptureSection = 1;
        const int CheckEnd = 2;
        const int Finish = 3;
        const int Backtrack = 4;

        string text = runtext;
        int textBeg = runtextbeg;
        int textEnd = runtextend;
        int pos = runtextpos;
        int[] track = runtrack;
        int trackPos = runtrackpos;
        int[] stack = runstack;
        int stackPos = runstackpos;
        int state = Start;

        while (true) {
            switch (state) {
                case Start: {
                    CheckTimeout();
                    track[--trackPos] = pos;
                    track[--trackPos] = 0;
                    CheckTimeout();
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // Anchor check, as in FindFirstChar: only an attempt at textBeg can match.
                    if (pos > textBeg) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    if (pos >= textEnd || text[pos++] != '[') {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Saves group 1's start, one past the '['.
                    stack[--stackPos] = pos;
                    track[--trackPos] = 1;
                    CheckTimeout();
                    // The first run character is required; the greedy loop below takes the rest.
                    if (1 > (textEnd - pos) || !RegexRunner.CharInClass(text[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    int count = textEnd - pos;
                    int left = count + 1;
                    while (--left > 0) {
                        if (!RegexRunner.CharInClass(text[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) {
                            pos--;
                            break;
                        }
                    }
                    if (count > left) {
                        track[--trackPos] = count - left - 1;
                        track[--trackPos] = pos - 1;
                        track[--trackPos] = 2;
                    }
                    state = CaptureSection;
                    break;
                }
                case CaptureSection: {
                    CheckTimeout();
                    int sectionStart = stack[stackPos++];
                    // Group 1 is recorded before ']' is tested, and code 3 undoes it if that test
                    // or a later step fails.
                    Capture(1, sectionStart, pos);
                    track[--trackPos] = sectionStart;
                    track[--trackPos] = 3;
                    CheckTimeout();
                    // ']' must follow the run directly. After code 2 gives back a run character,
                    // this test reads the character given back.
                    if (pos >= textEnd || text[pos++] != ']') {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Trailing zero-or-more loop; code 4 records give-backs for it.
                    int count = textEnd - pos;
                    int left = count + 1;
                    while (--left > 0) {
                        if (!RegexRunner.CharInClass(text[pos++], "\0\0\u0001d")) {
                            pos--;
                            break;
                        }
                    }
                    if (count > left) {
                        track[--trackPos] = count - left - 1;
                        track[--trackPos] = pos - 1;
                        track[--trackPos] = 4;
                    }
                    state = CheckEnd;
                    break;
                }
                case CheckEnd: {
                    CheckTimeout();
                    // End test: pos must be at textEnd, or at the last character when that
                    // character is '\n'.
                    if (pos < textEnd - 1 || (pos < textEnd && text[pos] != '\n')) {
                        state = Backtrack;
                        break;
                    }
                    CheckTimeout();
                    // Pops the start saved at Start and records group 0 from it to pos.
                    int start = stack[stackPos++];
                    Capture(0, start, pos);
                    track[--trackPos] = start;
                    track[--trackPos] = 3;
                    state = Finish;
                    break;
                }
                case Finish:
                    CheckTimeout();
                    runtextpos = pos;
                    return;
                case Backtrack:
                    runtrackpos = trackPos;
                    runstackpos = stackPos;
                    EnsureStorage();
                    trackPos = runtrackpos;
                    stackPos = runstackpos;
                    track = runtrack;
                    stack = runstack;
                    switch (track[trackPos++]) {
                        case 1:
                            CheckTimeout();
                            stackPos++;
                            break;
                        // Gives back one run character and retries CaptureSection with the shorter
                        // group.
                        case 2: {
                            CheckTimeout();
                            pos = track[trackPos++];
                            int left = track[trackPos++];
                            if (left > 0) {
                                track[--trackPos] = left - 1;
                                track[--trackPos] = pos - 1;
                                track[--trackPos] = 2;
                            }
                            state = CaptureSection;
                            break;
                        }
                        case 3:
                            CheckTimeout();
                            stack[--stackPos] = track[trackPos++];
                            Uncapture();
                            break;
                        // Gives back one trailing character and retries the end test.
                        case 4: {
                            CheckTimeout();
                            pos = track[trackPos++];
                            int left = track[trackPos++];
                            if (left > 0) {
                                track[--trackPos] = left - 1;
                                track[--trackPos] = pos - 1;
                                track[--trackPos] = 4;
                            }
                            state = CheckEnd;
                            break;
                        }
                        default:
                            CheckTimeout();
                            pos = track[trackPos++];
                            state = Finish;
                            break;
                    }
                    break;
            }
        }
        }

        /// <summary>
        /// Only an attempt at runtextbeg is allowed; any later position moves runtextpos to
        /// runtextend and stops the scan.
        /// </summary>
        protected override bool FindFirstChar() {

        {
        if (runtextpos > runtextbeg) {
            this.runtextpos = this.runtextend;
            return false;
        }
        return true;
        }
        }

        protected override void InitTrackCount() {

        {
        runtrackcount = 7;
        }
        }

        public getIniSectionRunner69() {
        }
    }
    internal class getIniSectionFactory69: RegexRunnerFactory {
        protected override RegexRunner CreateInstance() {

        {
        return new getIniSectionRunner69();
        }
        }

        public getIniSectionFactory69() {
        }
    }
    public class getIniSection : System.Text.RegularExpressions.Regex {
        public getIniSection ()
        {
        {
        this.pattern = @"^\[(?<section>\w+)\]\s*$";
        this.roptions = RegexOptions.ExplicitCapture;
        this.internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        this.factory = new getIniSectionFactory69();
        // Maps the name section to group 1, which CaptureSection fills; capsize 2 covers groups 0
        // and 1.
        this.capnames = new Hashtable();
        this.capnames.Add("0", 0);
        this.capnames.Add("section", 1);
        this.capslist = new string[] {
            "0",
            "section"};
        capsize = 2;
        InitializeReferences();
        }
        }

        /// <summary>
        /// Validates the given timeout and replaces the infinite one set by the parameterless
        /// constructor.
        /// </summary>
        public getIniSection(System.TimeSpan time) : this(){
        {
        System.Text.RegularExpressions.Regex.ValidateMatchTimeout(time);
        internalMatchTimeout = time;
        }
        }
    }
}
