/*
 * Checks that the whole text is a sort string: a four-character Main block followed by any number
 * of separator-plus-four-character Sub blocks, such as 0001.0002:0003 under the pattern's \d and
 * '.' or ':' alternatives. SortStringParser sets the Regex fields and factory. Its runner tries a
 * match only at the start of the text. In Go, it records Main and then each Seperator and Sub as
 * it goes, undoing them through codes on runtrack when a later step fails. Seperator and Sub sit
 * inside the repeated group, so each repetition adds another capture to both.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression
{
/// <summary>
/// In Go, codes 1 and 2 undo stack pushes and captures, and codes 3, 4 and 5 belong to the repeated
/// group.
/// </summary>
internal class SortStringParserRunner47 : System.Text.RegularExpressions.RegexRunner {
    protected override void Go() {
        SortStringParserRunner47 instance = this; // original runner instance accessing protected methods

        int tempint;
        int temp;
        int pos = runtextpos;
        string runtext = instance.runtext; // perf: faster access to these inherited protected fields
        int runtextbeg = instance.runtextbeg; // perf: faster access to these inherited protected fields
        int runtextend = instance.runtextend; // perf: faster access to these inherited protected fields
        int[] runtrack = instance.runtrack; // perf: faster access to these inherited protected fields
        int runtrackpos = instance.runtrackpos; // perf: faster access to these inherited protected fields
        int[] runstack = instance.runstack; // perf: faster access to these inherited protected fields
        int runstackpos = instance.runstackpos; // perf: faster access to these inherited protected fields

        CheckTimeout();
        // Code 0 and the starting position stay at the bottom of runtrack, so a total failure
        // restores pos.
        runtrack[--runtrackpos] = pos;
        runtrack[--runtrackpos] = 0;
        CheckTimeout();
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        // The ^ anchor: any position after runtextbeg fails.
        if (pos > runtextbeg) goto L4;
        CheckTimeout();
        // Start of Main, then four characters that must each pass the class test.
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        // Records Main (group 1); code 2 lets backtracking restore its start and remove the
        // capture.
        tempint = runstack[runstackpos++];
        Capture(1, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 2;
        CheckTimeout();
        // A -1 marker lets L1 start the first repetition.
        runstack[--runstackpos] = -1;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        goto L1;
        
L0:
        CheckTimeout();
        // One repetition: a one-character Seperator (group 2), then a four-character Sub (group
        // 3), each captured with its own undo entry.
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\u0004\0./:;")) goto L4;
        CheckTimeout();
        tempint = runstack[runstackpos++];
        Capture(2, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 2;
        CheckTimeout();
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        if (pos >= runtextend || !CharInClass(runtext[pos++], "\0\0\u0001\t")) goto L4;
        CheckTimeout();
        tempint = runstack[runstackpos++];
        Capture(3, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 2;
        
L1:
        CheckTimeout();
        // Compares the marker with pos. After progress, it saves pos, pushes code 3 and tries
        // another repetition; with no progress, it leaves the loop with code 5.
        temp = runstack[runstackpos++];
        runtrack[--runtrackpos] = temp;
        if (temp != pos) {
            runtrack[--runtrackpos] = pos;
            runstack[--runstackpos] = pos;
            runtrack[--runtrackpos] = 3;
            // When runtrackpos or runstackpos reaches the listed bound, code 4 routes through
            // EnsureStorage and then back to L0.
            if (runtrackpos > 44 && runstackpos > 33) goto L0;
            runtrack[--runtrackpos] = 4;
            goto L4;
        }
        runtrack[--runtrackpos] = 5;
        
L2:
        CheckTimeout();
        // The $ test passes at runtextend, or at the last character when that character is a
        // newline. Example: for 1234:0001 followed by a newline, the loop stops at 9 with only the
        // newline left, so the match ends at 9 without it.
        if (pos < runtextend - 1 || (pos < runtextend && runtext[pos] != '\n')) goto L4;
        CheckTimeout();
        // Records group 0 from the start pushed at entry.
        tempint = runstack[runstackpos++];
        Capture(0, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 2;
        
L3:
        CheckTimeout();
        runtextpos = pos;
        return;

        // Backtracking section
        L4:
        while (true) {
            // Syncs the positions to the instance before EnsureStorage may enlarge the arrays,
            // then reloads the positions and both arrays.
            instance.runtrackpos = runtrackpos;
            instance.runstackpos = runstackpos;
            EnsureStorage();
            runtrackpos = instance.runtrackpos;
            runstackpos = instance.runstackpos;

            runtrack = instance.runtrack;
            runstack = instance.runstack;
            switch (runtrack[runtrackpos++]) {
                case 0: break;
                case 1: goto L5;
                case 2: goto L6;
                case 3: goto L7;
                case 4: goto L0;
                case 5: goto L8;
            }
            CheckTimeout();
            // Code 0: restores the starting position and returns with no group 0 capture.
            pos = runtrack[runtrackpos++];
            goto L3;

            L5:
            CheckTimeout();
            // Code 1: drops one saved start.
            runstackpos++;
            continue;

            L6:
            CheckTimeout();
            // Code 2: pushes a group start back and removes the latest capture.
            runstack[--runstackpos] = runtrack[runtrackpos++];
            Uncapture();
            continue;

            L7:
            CheckTimeout();
            // Code 3: a repetition failed, so pos returns to its start and the end test runs from
            // there. Example: for 1234.5678.9, the second repetition fails and L2 runs at 9 with
            // two characters left, which fails. Unwinding then retries L2 at 4, fails again and
            // reaches code 0, so there is no match.
            pos = runtrack[runtrackpos++];
            ++runstackpos;
            runtrack[--runtrackpos] = 5;
            goto L2;

            L8:
            CheckTimeout();
            // Code 5: restores the loop marker; the while loop then pops the next code.
            runstack[--runstackpos] = runtrack[runtrackpos++];
        }
    }

    /// <summary>
    /// Because of ^, only the start of the text can match; later positions send runtextpos to
    /// runtextend and return false.
    /// </summary>
    protected override bool FindFirstChar() {
        if (runtextpos > runtextbeg) {
            runtextpos = runtextend;
            return false;
        }
        
        return true;
    }
    protected override void InitTrackCount() {
        runtrackcount = 11;
    }
}

internal class SortStringParserFactory47 : RegexRunnerFactory {
    protected override RegexRunner CreateInstance() {
        return new SortStringParserRunner47();
    }
}
public class SortStringParser : System.Text.RegularExpressions.Regex {
    public SortStringParser() {
        // Go never reads this string, so it and Go must change together. The group name is spelled
        // Seperator here, in capnames and in capslist alike.
        pattern = "^(?<Main>\\d\\d\\d\\d)((?<Seperator>(\\.|\\:))(?<Sub>\\d\\d\\d\\d))*$";
        roptions = RegexOptions.ExplicitCapture;
        internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        factory = new SortStringParserFactory47();
        // These are the group numbers Go passes to Capture: Main 1, Seperator 2, Sub 3.
        capnames = new Hashtable();
        capnames.Add("Sub", 3);
        capnames.Add("0", 0);
        capnames.Add("Main", 1);
        capnames.Add("Seperator", 2);
        capslist = new System.String[] {
"0",
"Main",
"Seperator",
"Sub"};
        capsize = 4;
        InitializeReferences();
    }
    /// <summary>
    /// Runs the default setup, then validates the given timeout and stores it in place of the
    /// preset one.
    /// </summary>
    public SortStringParser(System.TimeSpan matchTimeout) : this() {
            ValidateMatchTimeout(matchTimeout);
            internalMatchTimeout = matchTimeout;
        }
}
}
