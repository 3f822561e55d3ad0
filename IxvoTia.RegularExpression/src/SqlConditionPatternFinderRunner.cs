/*
 * Finds tokens of the form {LETTERS} anywhere in the text: an opening brace, one or more
 * characters from the pattern's [A-Z] class and a closing brace. SqlConditionPatternFinder sets
 * the Regex fields and the factory. The factory's runner moves ahead to the next '{' in
 * FindFirstChar. Go then checks the letters and the closing brace, giving letters back one at a
 * time if '}' does not follow. Only group 0 exists, because ExplicitCapture keeps the unnamed
 * group from capturing.
 */
using System;
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression
{
/// <summary>
/// Go uses these runtrack codes: 0 ends the attempt, 1 drops the group 0 start, 2 gives back one
/// letter and 3 undoes the group 0 capture.
/// </summary>
internal class SqlConditionPatternFinderRunner48 : System.Text.RegularExpressions.RegexRunner {
    protected override void Go() {
        SqlConditionPatternFinderRunner48 instance = this; // original runner instance accessing protected methods

        int tempint;
        int tempconcatenate;
        int pos = runtextpos;
        string runtext = instance.runtext; // perf: faster access to these inherited protected fields
        int runtextend = instance.runtextend; // perf: faster access to these inherited protected fields
        int[] runtrack = instance.runtrack; // perf: faster access to these inherited protected fields
        int runtrackpos = instance.runtrackpos; // perf: faster access to these inherited protected fields
        int[] runstack = instance.runstack; // perf: faster access to these inherited protected fields
        int runstackpos = instance.runstackpos; // perf: faster access to these inherited protected fields

        CheckTimeout();
        // Bottom entry: code 0 with the starting position.
        runtrack[--runtrackpos] = pos;
        runtrack[--runtrackpos] = 0;
        CheckTimeout();
        runstack[--runstackpos] = pos;
        runtrack[--runtrackpos] = 1;
        CheckTimeout();
        // Opening brace, with a bounds check before the read.
        if (pos >= runtextend || runtext[pos++] != '{') goto L3;
        CheckTimeout();
        // The + needs at least one character: after the bounds check, pos moves past it and the
        // loop tests it at pos - 1.
        if (1 > runtextend - pos) goto L3;
        pos += 1;
        tempconcatenate = 1;
UNCONDITIONAL_LOOP:
        if (!CharInClass(runtext[pos - tempconcatenate], "\0\u0002\0A[")) goto L3;
        if (--tempconcatenate > 0) goto UNCONDITIONAL_LOOP;
        CheckTimeout();
        // Greedy run of further letters: tempint is the number of characters left, and the loop
        // stops at the first character that fails the class test, leaving pos on it.
        tempconcatenate = (tempint = runtextend - pos) + 1;
        while (--tempconcatenate > 0) {
            if (!CharInClass(runtext[pos++], "\0\u0002\0A[")) {
                pos--;
                break;
            }
        }
        // If the loop consumed k characters, it pushes k - 1 and the position one back, so each
        // backtrack gives back one letter. Example: for {ABC, it consumes B and C and pushes 1 and
        // 3; the failing '}' test is retried at 3, then at 2, before the attempt gives up.
        if (tempint > tempconcatenate) {
            runtrack[--runtrackpos] = tempint - tempconcatenate - 1;
            runtrack[--runtrackpos] = pos - 1;
            runtrack[--runtrackpos] = 2;
        }
        
L1:
        CheckTimeout();
        // Closing brace.
        if (pos >= runtextend || runtext[pos++] != '}') goto L3;
        CheckTimeout();
        // Records group 0 from the start pushed at entry.
        tempint = runstack[runstackpos++];
        Capture(0, tempint, pos);
        runtrack[--runtrackpos] = tempint;
        runtrack[--runtrackpos] = 3;
        
L2:
        CheckTimeout();
        runtextpos = pos;
        return;

        // Backtracking section
        L3:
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
                case 1: goto L4;
                case 2: goto L5;
                case 3: goto L6;
            }
            CheckTimeout();
            // Code 0: pos goes back to the start and Go returns with no group 0 capture.
            pos = runtrack[runtrackpos++];
            goto L2;

            L4:
            CheckTimeout();
            runstackpos++;
            continue;

            L5:
            CheckTimeout();
            // Code 2: moves pos back one letter and retries the brace at L1, queuing another code
            // 2 while the count stays positive.
            pos = runtrack[runtrackpos++];
            tempconcatenate = runtrack[runtrackpos++];
            if (tempconcatenate <= 0) goto L1;
            runtrack[--runtrackpos] = tempconcatenate - 1;
            runtrack[--runtrackpos] = pos - 1;
            runtrack[--runtrackpos] = 2;
            goto L1;

            L6:
            CheckTimeout();
            // Code 3: restores the group 0 start and removes the capture.
            runstack[--runstackpos] = runtrack[runtrackpos++];
            Uncapture();
        }
    }

    /// <summary>
    /// Moves runtextpos to the next '{' and returns true. If none remains, it sets runtextpos to
    /// runtextend and returns false.
    /// </summary>
    protected override bool FindFirstChar() {
        string runtext = this.runtext; // perf: faster access to inherited protected field
        int pos = runtextpos;
        while (pos < runtextend) {
            if (runtext[pos] == '{') {
                runtextpos = pos;
                return true;
            }
            pos += 1;
        }
        runtextpos = runtextend;
        return false;
    }
    protected override void InitTrackCount() {
        runtrackcount = 4;
    }
}

internal class SqlConditionPatternFinderFactory48 : RegexRunnerFactory {
    protected override RegexRunner CreateInstance() {
        return new SqlConditionPatternFinderRunner48();
    }
}
public class SqlConditionPatternFinder : System.Text.RegularExpressions.Regex {
    public SqlConditionPatternFinder() {
        // Go never reads this string, so it must be kept in step with Go. Under ExplicitCapture,
        // these parentheses create no group.
        pattern = "(\\{[A-Z]+\\})";
        roptions = RegexOptions.ExplicitCapture;
        internalMatchTimeout = System.TimeSpan.FromTicks(-10000);
        factory = new SqlConditionPatternFinderFactory48();
        // There is one group, the whole match; no capnames table is set because no group is named.
        capsize = 1;
        InitializeReferences();
    }
    /// <summary>
    /// Runs the default setup, then validates the given timeout and stores it in place of the
    /// preset one.
    /// </summary>
    public SqlConditionPatternFinder(System.TimeSpan matchTimeout) : this() {
            ValidateMatchTimeout(matchTimeout);
            internalMatchTimeout = matchTimeout;
        }
}
}
