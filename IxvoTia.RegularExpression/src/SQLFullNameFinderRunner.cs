/*
 * Finds bracketed two-part names such as [Qualifier].[Name] in text and captures both parts. The
 * SQLFullNameFinder constructor sets the pattern, the group names and numbers, and a factory. The
 * factory creates SQLFullNameFinderRunner49, whose FindFirstChar jumps to the next '[' and whose
 * Go then tries one match from there. While moving forward, Go pushes undo codes onto runtrack and
 * saved positions onto runstack. When a step fails, its backtracking loop pops those codes to
 * restore state and resume at an earlier label.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression
{
/// <summary>
/// Go matches at one starting position. On runtrack, each undo code sits above the data its handler
/// needs. Runstack holds group start positions, loop markers and atomic-group bookmarks.
/// </summary>
internal class SQLFullNameFinderRunner49 : System.Text.RegularExpressions.RegexRunner {
    protected override void Go() {
        SQLFullNameFinderRunner49 instance = this; // original runner instance accessing protected methods

        int tempint;
        int temp;
        int tempprimecaret;
        int tempconcatenate;
        int pos = runtextpos;
        string runtext = instance.runtext; // perf: faster access to these inherited protected fields
        int runtextend = instance.runtextend; // perf: faster access to these inherited protected fields
        int[] runtrack = instance.runtrack; // perf: faster access to these inherited protected fields
        int runtrackpos = instance.runtrackpos; // perf: faster access to these inherited protected fields
        int[] runstack = instance.runstack; // perf: faster access to these inherited protected fields
        int runstackpos = instance.runstackpos; // perf: faster access to these inherited protected fields

        CheckTimeout();
        // Code 0 and the starting position sit at the bottom of runtrack, so when every
        // alternative fails the attempt ends with pos restored.
        runtrack[--runtrackpos] = pos;
        runtrack[--runtrackpos] = 0;
        CheckTimeout();
        // Start of group 0; code 1 tells backtracking to drop this stack entry.
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        // Literal '['; reaching runtextend counts as a mismatch, so the read never goes past the
        // text.
        if (pos >= runtextend || runtext[pos++] != '[') goto L11;
        CheckTimeout();
        // Start position of the Qualifier group (1), popped later by Capture.
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        // Atomic group entry: saves the track depth, measured from the end of runtrack, and the
        // capture count, so the exit at L4 can discard everything pushed inside. Code 2 pops both
        // bookmarks on backtrack.
        runstack[--runstackpos] = runtrack.Length - runtrackpos;
        runstack[--runstackpos] = base.Crawlpos();
        runtrack[--runtrackpos] = 2;
        CheckTimeout();
        // The first character of Qualifier must pass the class test before the repeated (\s?\w)*
        // part.
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) goto L11;
        CheckTimeout();
        // A marker of -1 can never equal pos, so L3 lets the first loop iteration run.
        runstack[--runstackpos] = -1;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        goto L3;
        
L0:
        CheckTimeout();
        // Optional single whitespace: tempint becomes 1 if any text remains, else 0, so at most
        // one character is tried. Example: after 'a' in 'a b', the space matches, leaving tempint
        // 1 and tempconcatenate 0.
        tempconcatenate = runtextend - pos;
        if (runtextend - pos >= 1) {
            tempconcatenate = 1;
        }
        tempint = tempconcatenate;
        tempconcatenate = tempint + 1;
        while (--tempconcatenate > 0) {
            if (!CharInClass(runtext[pos++], "\0\0\u0001d")) {
                pos--;
                break;
            }
        }
        // When the whitespace was taken, it pushes code 3 with count 0 and the position before the
        // whitespace, so backtracking can retry the next step without it.
        if (tempint > tempconcatenate) {
            runtrack[--runtrackpos] = tempint - tempconcatenate - 1;
            runtrack[--runtrackpos] = pos - 1;
            runtrack[--runtrackpos] = 3;
        }
        
L2:
        CheckTimeout();
        // The word character that ends one loop iteration.
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) goto L11;

L3:
        CheckTimeout();
        // The popped marker is where the previous iteration started. If pos has moved, it saves
        // pos and tries another iteration; otherwise it leaves the loop, so an empty iteration
        // cannot repeat.
        temp = runstack[runstackpos++];
        runtrack[--runtrackpos] = temp;
        if (temp != pos) {
            runtrack[--runtrackpos] = pos;
            runstack[--runstackpos] = pos;
            runtrack[--runtrackpos] = 4;
            // When runtrackpos or runstackpos reaches the listed bound, code 5 sends control
            // through EnsureStorage in the backtracking loop and then back to L0.
            if (runtrackpos > 68 && runstackpos > 51) goto L0;
            runtrack[--runtrackpos] = 5;
            goto L11;
        }
        // Code 6 puts the popped marker back on runstack if backtracking crosses this loop exit.
        runtrack[--runtrackpos] = 6;
        
L4:
        CheckTimeout();
        // Atomic group exit: pops the capture count, then resets runtrackpos to the saved depth,
        // which discards the loop's backtrack entries. Code 7 lets a later failure undo captures
        // made inside the group.
        tempint = runstack[runstackpos++];
        runtrackpos = runtrack.Length - runstack[runstackpos++];
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 7;
        CheckTimeout();
        // Pops Qualifier's start and captures from there to pos; code 8 lets backtracking push the
        // start back and call Uncapture.
        tempint = runstack[runstackpos++];
        Capture(1, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 8;
        CheckTimeout();
        // Checks the three literals ']', '.' and '[' with one bounds test, reading through
        // tempprimecaret before moving pos past them.
        if (3 > runtextend - pos) goto L11;
        tempprimecaret = pos + 0;
        if (runtext[tempprimecaret++] != ']') goto L11;
        if (runtext[tempprimecaret++] != '.') goto L11;
        if (runtext[tempprimecaret++] != '[') goto L11;
        pos = 0 + tempprimecaret;
        CheckTimeout();
        // From here to L9, the Name group (2) repeats the Qualifier steps, using codes 9, 10 and
        // 11 in place of 3, 4 and 5.
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        runstack[--runstackpos] = runtrack.Length - runtrackpos;
        runstack[--runstackpos] = base.Crawlpos();
        runtrack[--runtrackpos] = 2;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) goto L11;
        CheckTimeout();
        runstack[--runstackpos] = -1;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        goto L8;
        
L5:
        CheckTimeout();
        tempconcatenate = runtextend - pos;
        if (runtextend - pos >= 1) {
            tempconcatenate = 1;
        }
        tempint = tempconcatenate;
        tempconcatenate = tempint + 1;
        while (--tempconcatenate > 0) {
            if (!CharInClass(runtext[pos++], "\0\0\u0001d")) {
                pos--;
                break;
            }
        }
        if (tempint > tempconcatenate) {
            runtrack[--runtrackpos] = tempint - tempconcatenate - 1;
            runtrack[--runtrackpos] = pos - 1;
            runtrack[--runtrackpos] = 9;
        }
        
L7:
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) goto L11;

L8:
        CheckTimeout();
        temp = runstack[runstackpos++];
        runtrack[--runtrackpos] = temp;
        if (temp != pos) {
            runtrack[--runtrackpos] = pos;
            runstack[--runstackpos] = pos;
            runtrack[--runtrackpos] = 10;
            if (runtrackpos > 68 && runstackpos > 51) goto L5;
            runtrack[--runtrackpos] = 11;
            goto L11;
        }
        runtrack[--runtrackpos] = 6;
        
L9:
        CheckTimeout();
        tempint = runstack[runstackpos++];
        runtrackpos = runtrack.Length - runstack[runstackpos++];
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 7;
        CheckTimeout();
        tempint = runstack[runstackpos++];
        Capture(2, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 8;
        CheckTimeout();
        if (pos >= runtextend || runtext[pos++] != ']') goto L11;
        CheckTimeout();
        // Pops the group 0 start pushed at entry and records the whole match.
        tempint = runstack[runstackpos++];
        Capture(0, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 8;
        
L10:
        CheckTimeout();
        runtextpos = pos;
        return;

        // Backtracking section
        L11:
        while (true) {
            // Writes the local positions back before EnsureStorage, which can enlarge runtrack and
            // runstack. It then reloads the positions and both array references.
            instance.runtrackpos = runtrackpos;
            instance.runstackpos = runstackpos;
            EnsureStorage();
            runtrackpos = instance.runtrackpos;
            runstackpos = instance.runstackpos;

            runtrack = instance.runtrack;
            runstack = instance.runstack;
            // Pops the latest undo code and jumps to its handler. Handlers that only drop state
            // use continue to pop the next code.
            switch (runtrack[runtrackpos++]) {
                case 0: break;
                case 1: goto L12;
                case 2: goto L13;
                case 3: goto L14;
                case 4: goto L15;
                case 5: goto L0;
                case 6: goto L16;
                case 7: goto L17;
                case 8: goto L18;
                case 9: goto L19;
                case 10: goto L20;
                case 11: goto L5;
            }
            CheckTimeout();
            // Code 0: pos returns to the starting position and Go exits with no group 0 capture.
            pos = runtrack[runtrackpos++];
            goto L10;

            L12:
            CheckTimeout();
            // Code 1: drops one saved position from runstack.
            runstackpos++;
            continue;

            L13:
            CheckTimeout();
            // Code 2: drops the two atomic-group bookmarks.
            runstackpos += 2;
            continue;

            L14:
            CheckTimeout();
            // Code 3: moves pos back before the optional whitespace and resumes at L2. The count
            // pushed with this code is 0, so no further retry is queued.
            pos = runtrack[runtrackpos++];
            tempconcatenate = runtrack[runtrackpos++];
            if (tempconcatenate <= 0) goto L2;
            runtrack[--runtrackpos] = tempconcatenate - 1;
            runtrack[--runtrackpos] = pos - 1;
            runtrack[--runtrackpos] = 3;
            goto L2;

            L15:
            CheckTimeout();
            // Code 4: an iteration failed, so pos returns to where it started, its stack entry is
            // dropped and matching continues past the loop at L4.
            pos = runtrack[runtrackpos++];
            ++runstackpos;
            runtrack[--runtrackpos] = 6;
            goto L4;

            L16:
            CheckTimeout();
            // Code 6: restores the loop marker on runstack.
            runstack[--runstackpos] = runtrack[runtrackpos++];
            continue;

            L17:
            CheckTimeout();
            // Code 7: calls Uncapture until Crawlpos is back to the count saved at the atomic
            // group's entry.
            temp = runtrack[runtrackpos++];
            if (temp != base.Crawlpos()) {
                do {
                    base.Uncapture();
                } while (temp != base.Crawlpos());
            }
            continue;

            L18:
            CheckTimeout();
            // Code 8: pushes the group start back onto runstack and removes the capture made from
            // it.
            runstack[--runstackpos] = runtrack[runtrackpos++];
            Uncapture();
            continue;

            L19:
            CheckTimeout();
            // Code 9: the Name counterpart of code 3, resuming at L7.
            pos = runtrack[runtrackpos++];
            tempconcatenate = runtrack[runtrackpos++];
            if (tempconcatenate <= 0) goto L7;
            runtrack[--runtrackpos] = tempconcatenate - 1;
            runtrack[--runtrackpos] = pos - 1;
            runtrack[--runtrackpos] = 9;
            goto L7;

            L20:
            CheckTimeout();
            // Code 10: the Name counterpart of code 4, continuing at L9.
            pos = runtrack[runtrackpos++];
            ++runstackpos;
            runtrack[--runtrackpos] = 6;
            goto L9;
        }
    }

    /// <summary>
    /// Every match begins with '[', so this moves runtextpos to the next one at or after it. If
    /// none remains, it sets runtextpos to runtextend and returns false.
    /// </summary>
    protected override bool FindFirstChar() {
        string runtext = this.runtext; // perf: faster access to inherited protected field
        int pos = runtextpos;
        while (pos < runtextend) {
            if (runtext[pos] == '[') {
                runtextpos = pos;
                return true;
            }
            pos += 1;
        }
        runtextpos = runtextend;
        return false;
    }
    protected override void InitTrackCount() {
        runtrackcount = 17;
    }
}

/// <summary>
/// Returns a new SQLFullNameFinderRunner49 on each CreateInstance call.
/// </summary>
internal class SQLFullNameFinderFactory49 : RegexRunnerFactory {
    protected override RegexRunner CreateInstance() {
        return new SQLFullNameFinderRunner49();
    }
}
public class SQLFullNameFinder : System.Text.RegularExpressions.Regex {
    public SQLFullNameFinder() {
        // Go never reads this string, so any change here must be matched in Go. Under
        // ExplicitCapture, the unnamed groups do not capture.
        pattern = "\\[(?<Qualifier>(?>\\w(\\s?\\w)*))\\]\\.\\[(?<Name>(?>\\w(\\s?\\w)*))\\]";
        roptions = RegexOptions.ExplicitCapture;
        internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        factory = new SQLFullNameFinderFactory49();
        // These are the numbers Go passes to Capture: 1 for Qualifier and 2 for Name.
        capnames = new Hashtable();
        capnames.Add("Qualifier", 1);
        capnames.Add("0", 0);
        capnames.Add("Name", 2);
        // Names indexed by group number; the order must agree with capnames.
        capslist = new System.String[] {
"0",
"Qualifier",
"Name"};
        capsize = 3;
        InitializeReferences();
    }
    /// <summary>
    /// Runs the default setup, then ValidateMatchTimeout rejects an out-of-range value before it
    /// replaces the preset timeout.
    /// </summary>
    public SQLFullNameFinder(System.TimeSpan matchTimeout) : this() {
            ValidateMatchTimeout(matchTimeout);
            internalMatchTimeout = matchTimeout;
        }
}
}
