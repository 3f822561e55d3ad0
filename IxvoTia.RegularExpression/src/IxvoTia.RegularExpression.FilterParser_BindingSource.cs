/*
 * Backtracking matcher for FilterParser_BindingSource. It reads a '[', a Field made of WordClass
 * runs separated by SpaceClass runs, and a ']'. Then comes '=' with optional SpaceClass runs on
 * either side, and finally either a DigitClass run captured as Index or the literal True or False
 * captured as Bool. Go is a state machine over the State constants; each forward step that may
 * need undoing pushes data and then a numeric code onto runtrack, and StateBacktrack pops the code
 * and runs the undo step it names. runstack holds capture starts and the loop mark, and ScanGreedy
 * and GiveBack handle the greedy runs.
 */
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression;

internal class FilterParser_BindingSourceRunner39 : System.Text.RegularExpressions.RegexRunner
{
    /// <summary>
    /// CharInClass encodings of the three character sets tested by Go and ScanGreedy.
    /// </summary>
    private const string WordClass = "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0";
    private const string SpaceClass = "\0\0\u0001d";
    private const string DigitClass = "\0\0\u0001\t";

    /// <summary>
    /// These numbers only select the next step inside Go; the backtrack codes 0 to 13 kept on
    /// runtrack are a separate numbering.
    /// </summary>
    private const int StateStart = 0;
    private const int StateFieldTail = 1;
    private const int StateLoopBody = 2;
    private const int StateLoopWord = 3;
    private const int StateLoopCheck = 4;
    private const int StateFieldCapture = 5;
    private const int StateEquals = 6;
    private const int StateValue = 7;
    private const int StateIndexCapture = 8;
    private const int StateTrue = 9;
    private const int StateFalse = 10;
    private const int StateBoolCapture = 11;
    private const int StateMatchCapture = 12;
    private const int StateFinish = 13;
    private const int StateBacktrack = 14;

    protected override void Go()
    {
      // The runner fields are copied into locals; positions are written back before EnsureStorage,
      // and runtextpos at the end.
      string text = this.runtext;
      int textEnd = this.runtextend;
      int pos = this.runtextpos;
      int[] track = this.runtrack;
      int trackPos = this.runtrackpos;
      int[] stack = this.runstack;
      int stackPos = this.runstackpos;
      int mark;
      int state = StateStart;
      while (true)
      {
        switch (state)
        {
          case StateStart:
            this.CheckTimeout();
            // The start position and code 0 sit at the bottom of this attempt's track;
            // backtracking down to them ends Go without a group-0 capture, so the attempt fails.
            track[--trackPos] = pos;
            track[--trackPos] = 0;
            this.CheckTimeout();
            // Start of group 0, popped in StateMatchCapture; code 1 discards it if backtracking
            // passes this point.
            stack[--stackPos] = pos;
            track[--trackPos] = 1;
            this.CheckTimeout();
            if (pos >= textEnd || text[pos++] != '[')
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            // Start of the Field group, popped in StateFieldCapture.
            stack[--stackPos] = pos;
            track[--trackPos] = 1;
            this.CheckTimeout();
            if (textEnd - pos < 1 || !RegexRunner.CharInClass(text[pos++], WordClass))
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            // Code 2 lets backtracking shorten this first WordClass run and retry from
            // StateFieldTail.
            ScanGreedy(text, ref pos, textEnd, WordClass, track, ref trackPos, 2);
            state = StateFieldTail;
            break;
          case StateFieldTail:
            this.CheckTimeout();
            // The initial loop mark is -1, which can never equal a position, so the first
            // StateLoopCheck always tries an iteration.
            stack[--stackPos] = -1;
            track[--trackPos] = 1;
            this.CheckTimeout();
            state = StateLoopCheck;
            break;
          case StateLoopBody:
            this.CheckTimeout();
            // One loop iteration needs at least one SpaceClass character followed by at least one
            // WordClass character.
            if (textEnd - pos < 1 || !RegexRunner.CharInClass(text[pos++], SpaceClass))
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            // Codes 3 and 4 let backtracking shorten the SpaceClass run and then the WordClass run
            // of the current iteration.
            ScanGreedy(text, ref pos, textEnd, SpaceClass, track, ref trackPos, 3);
            state = StateLoopWord;
            break;
          case StateLoopWord:
            this.CheckTimeout();
            if (textEnd - pos < 1 || !RegexRunner.CharInClass(text[pos++], WordClass))
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            ScanGreedy(text, ref pos, textEnd, WordClass, track, ref trackPos, 4);
            state = StateLoopCheck;
            break;
          case StateLoopCheck:
            this.CheckTimeout();
            // The popped mark is where the previous iteration started; it is kept on runtrack so
            // that code 7 can put it back. If it equals pos, the last iteration consumed nothing
            // and the loop stops.
            mark = stack[stackPos++];
            track[--trackPos] = mark;
            if (mark != pos)
            {
              // Another iteration is tried greedily. pos is saved for code 5, which, if the
              // iteration fails, restores pos and ends the loop after the iterations already
              // matched.
              track[--trackPos] = pos;
              stack[--stackPos] = pos;
              track[--trackPos] = 5;
              // With enough room left in both arrays the body runs directly. Otherwise code 6
              // routes through StateBacktrack so that EnsureStorage runs first, and code 6 then
              // resumes StateLoopBody.
              if (trackPos > 84 && stackPos > 63)
              {
                state = StateLoopBody;
                break;
              }
              track[--trackPos] = 6;
              state = StateBacktrack;
              break;
            }
            // Code 7 puts the popped mark back on runstack when backtracking passes this point.
            track[--trackPos] = 7;
            state = StateFieldCapture;
            break;
          case StateFieldCapture:
            this.CheckTimeout();
            mark = stack[stackPos++];
            // Field is captured from just after '[' up to the current position, which must be the
            // ']'.
            this.Capture(1, mark, pos);
            // Code 8 restores the start on runstack and undoes the capture when backtracking
            // passes this point; every capture below uses the same pairing.
            track[--trackPos] = mark;
            track[--trackPos] = 8;
            this.CheckTimeout();
            if (pos >= textEnd || text[pos++] != ']')
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            // Optional SpaceClass run before '='; code 9 gives it back one character at a time and
            // retries StateEquals.
            ScanGreedy(text, ref pos, textEnd, SpaceClass, track, ref trackPos, 9);
            state = StateEquals;
            break;
          case StateEquals:
            this.CheckTimeout();
            if (pos >= textEnd || text[pos++] != '=')
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            // Optional run after '='; code 10 retries StateValue with the run shortened.
            ScanGreedy(text, ref pos, textEnd, SpaceClass, track, ref trackPos, 10);
            state = StateValue;
            break;
          case StateValue:
            this.CheckTimeout();
            // Saving pos with code 11 makes Index the first alternative; if it fails, backtracking
            // tries StateTrue from this same position.
            track[--trackPos] = pos;
            track[--trackPos] = 11;
            this.CheckTimeout();
            stack[--stackPos] = pos;
            track[--trackPos] = 1;
            this.CheckTimeout();
            // Index needs at least one DigitClass character; code 12 shortens the run and
            // re-enters StateIndexCapture.
            if (textEnd - pos < 1 || !RegexRunner.CharInClass(text[pos++], DigitClass))
            {
              state = StateBacktrack;
              break;
            }
            this.CheckTimeout();
            ScanGreedy(text, ref pos, textEnd, DigitClass, track, ref trackPos, 12);
            state = StateIndexCapture;
            break;
          case StateIndexCapture:
            this.CheckTimeout();
            mark = stack[stackPos++];
            // Index is group 2; control then skips the Bool states and goes straight to the
            // group-0 capture.
            this.Capture(2, mark, pos);
            track[--trackPos] = mark;
            track[--trackPos] = 8;
            this.CheckTimeout();
            state = StateMatchCapture;
            break;
          case StateTrue:
            this.CheckTimeout();
            // Reached only through code 11; it pushes the Bool start, which StateFalse reuses
            // without pushing again.
            stack[--stackPos] = pos;
            track[--trackPos] = 1;
            this.CheckTimeout();
            // Code 13 makes True and False alternatives: a failed True test comes back here with
            // pos restored and tries StateFalse.
            track[--trackPos] = pos;
            track[--trackPos] = 13;
            this.CheckTimeout();
            // The length test runs first so the indexed reads stay inside the text; StateFalse
            // does the same.
            if (4 > textEnd - pos || text[pos] != 'T' || text[pos + 1] != 'r' || text[pos + 2] != 'u' || text[pos + 3] != 'e')
            {
              state = StateBacktrack;
              break;
            }
            pos += 4;
            this.CheckTimeout();
            state = StateBoolCapture;
            break;
          case StateFalse:
            this.CheckTimeout();
            if (5 > textEnd - pos || text[pos] != 'F' || text[pos + 1] != 'a' || text[pos + 2] != 'l' || text[pos + 3] != 's' || text[pos + 4] != 'e')
            {
              state = StateBacktrack;
              break;
            }
            pos += 5;
            state = StateBoolCapture;
            break;
          case StateBoolCapture:
            this.CheckTimeout();
            mark = stack[stackPos++];
            // Bool is group 3 and covers exactly the four or five literal characters.
            this.Capture(3, mark, pos);
            track[--trackPos] = mark;
            track[--trackPos] = 8;
            state = StateMatchCapture;
            break;
          case StateMatchCapture:
            this.CheckTimeout();
            mark = stack[stackPos++];
            // Group 0 runs from the position pushed in StateStart to the end of the value;
            // recording it is what makes the attempt a match.
            this.Capture(0, mark, pos);
            track[--trackPos] = mark;
            track[--trackPos] = 8;
            state = StateFinish;
            break;
          case StateFinish:
            this.CheckTimeout();
            this.runtextpos = pos;
            return;
          case StateBacktrack:
            // Locals are written back before EnsureStorage because it may replace runtrack and
            // runstack, and they are reloaded afterwards.
            this.runtrackpos = trackPos;
            this.runstackpos = stackPos;
            this.EnsureStorage();
            trackPos = this.runtrackpos;
            stackPos = this.runstackpos;
            track = this.runtrack;
            stack = this.runstack;
            // The code on top of runtrack names the undo step. Cases that only restore data leave
            // state at StateBacktrack, so popping continues until a case sets a forward state.
            switch (track[trackPos++])
            {
              case 1:
                this.CheckTimeout();
                stackPos++;
                break;
              case 2:
                this.CheckTimeout();
                pos = GiveBack(track, ref trackPos, 2);
                state = StateFieldTail;
                break;
              case 3:
                this.CheckTimeout();
                pos = GiveBack(track, ref trackPos, 3);
                state = StateLoopWord;
                break;
              case 4:
                this.CheckTimeout();
                pos = GiveBack(track, ref trackPos, 4);
                state = StateLoopCheck;
                break;
              case 5:
                this.CheckTimeout();
                // Ends the loop after the matched iterations: pos goes back to where the failed
                // iteration began, its mark is dropped, and code 7 is pushed over the older mark
                // saved beneath it.
                pos = track[trackPos++];
                stackPos++;
                track[--trackPos] = 7;
                state = StateFieldCapture;
                break;
              case 6:
                state = StateLoopBody;
                break;
              case 7:
                this.CheckTimeout();
                stack[--stackPos] = track[trackPos++];
                break;
              case 8:
                this.CheckTimeout();
                stack[--stackPos] = track[trackPos++];
                this.Uncapture();
                break;
              case 9:
                this.CheckTimeout();
                pos = GiveBack(track, ref trackPos, 9);
                state = StateEquals;
                break;
              case 10:
                this.CheckTimeout();
                pos = GiveBack(track, ref trackPos, 10);
                state = StateValue;
                break;
              case 11:
                this.CheckTimeout();
                pos = track[trackPos++];
                state = StateTrue;
                break;
              case 12:
                this.CheckTimeout();
                pos = GiveBack(track, ref trackPos, 12);
                state = StateIndexCapture;
                break;
              case 13:
                this.CheckTimeout();
                pos = track[trackPos++];
                state = StateFalse;
                break;
              // Code 0 ends the attempt: pos returns to the start and StateFinish exits without a
              // group-0 capture.
              default:
                this.CheckTimeout();
                pos = track[trackPos++];
                state = StateFinish;
                break;
            }
            break;
        }
      }
    }

    /// <summary>
    /// Advances pos over the longest run of charClass characters before textEnd. If at least one
    /// was taken, it records under the code how many can be given back and from where. Example:
    /// from pos 10 with three matching characters it ends at 13 and pushes 2, 12 and the code.
    /// Nothing is pushed when no character matched.
    /// </summary>
    private static void ScanGreedy(string text, ref int pos, int textEnd, string charClass, int[] track, ref int trackPos, int code)
    {
      int limit = textEnd - pos;
      int count = limit + 1;
      // count runs down from limit; after the loop, limit minus count is the number of characters
      // consumed, and the failing character has been stepped back over.
      while (--count > 0)
      {
        if (!RegexRunner.CharInClass(text[pos++], charClass))
        {
          --pos;
          break;
        }
      }
      if (limit > count)
      {
        track[--trackPos] = limit - count - 1;
        track[--trackPos] = pos - 1;
        track[--trackPos] = code;
      }
    }

    /// <summary>
    /// Gives back one character of a ScanGreedy run: it returns the recorded position and, while
    /// characters remain, re-pushes the next smaller position and count under the same code.
    /// Continuing the example, successive calls return 12, 11 and 10, and the third pushes nothing,
    /// so backtracking moves past the run.
    /// </summary>
    private static int GiveBack(int[] track, ref int trackPos, int code)
    {
      int pos = track[trackPos++];
      int count = track[trackPos++];
      if (count > 0)
      {
        track[--trackPos] = count - 1;
        track[--trackPos] = pos - 1;
        track[--trackPos] = code;
      }
      return pos;
    }

    /// <summary>
    /// Every match begins with '[', so this jumps to the next '[' at or after runtextpos. If there
    /// is none, it sets runtextpos to the end and returns false.
    /// </summary>
    protected override bool FindFirstChar()
    {
      int index = this.runtextpos;
      string text = this.runtext;
      int end = this.runtextend;
      while (index < end)
      {
        if (text[index] == '[')
        {
          this.runtextpos = index;
          return true;
        }
        index++;
      }
      this.runtextpos = this.runtextend;
      return false;
    }

    /// <summary>
    /// RegexRunner uses runtrackcount when sizing the backtracking arrays for this pattern.
    /// </summary>
    protected override void InitTrackCount()
    {
      this.runtrackcount = 21;
    }
  }
