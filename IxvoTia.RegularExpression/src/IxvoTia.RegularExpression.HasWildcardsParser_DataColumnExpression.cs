/*
 * Runner for HasWildcardsParser_DataColumnExpression. It matches one character from its class
 * string unless the character just before it is '['. FindFirstChar finds candidates by the class
 * alone. Go handles the negative lookbehind by testing the preceding character inside a saved
 * frame, and treats failure of that test as leave to continue. The frame on runstack holds the
 * track depth and Crawlpos, so either outcome can drop the lookbehind's track entries and
 * captures.
 */
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression;

internal class HasWildcardsParser_DataColumnExpressionRunner41 : System.Text.RegularExpressions.RegexRunner
{
    protected override void Go()
    {
      string text = this.runtext;
      int textBeg = this.runtextbeg;
      int textEnd = this.runtextend;
      int pos = this.runtextpos;
      int[] runtrack = this.runtrack;
      int trackPos = this.runtrackpos;
      int[] runstack = this.runstack;
      int stackPos = this.runstackpos;
      int mark;
      this.CheckTimeout();
      runtrack[--trackPos] = pos;
      runtrack[--trackPos] = 0;
      this.CheckTimeout();
      runstack[--stackPos] = pos;
      runtrack[--trackPos] = 1;
      this.CheckTimeout();
      // Saves the track depth measured from the array end, restored as runtrack.Length minus this
      // value, together with the capture count, before code 2 is pushed.
      runstack[--stackPos] = this.runtrack.Length - trackPos;
      runstack[--stackPos] = this.Crawlpos();
      runtrack[--trackPos] = 2;
      this.CheckTimeout();
      // Code 3 with pos is the retry point taken when the '[' test fails.
      runtrack[--trackPos] = pos;
      runtrack[--trackPos] = 3;
      this.CheckTimeout();
      // A '[' just before pos means the lookbehind's inner test matched, so the negative
      // lookbehind fails. The frame is popped, trackPos is cut back past codes 2 and 3, and newer
      // captures are undone; the loop below then unwinds codes 1 and 0 into a failed attempt.
      if (pos > textBeg && text[--pos] == '[')
      {
        this.CheckTimeout();
        mark = runstack[stackPos++];
        trackPos = this.runtrack.Length - runstack[stackPos++];
        while (mark != this.Crawlpos())
          this.Uncapture();
      }
      while (true)
      {
        this.runtrackpos = trackPos;
        this.runstackpos = stackPos;
        this.EnsureStorage();
        trackPos = this.runtrackpos;
        stackPos = this.runstackpos;
        runtrack = this.runtrack;
        runstack = this.runstack;
        switch (runtrack[trackPos++])
        {
          case 1:
            this.CheckTimeout();
            stackPos++;
            break;
          case 2:
            this.CheckTimeout();
            stackPos += 2;
            break;
          // Reached when the '[' test failed, meaning the lookbehind passed. pos is restored, the
          // frame is popped, and its track entries are dropped. Code 4 with the capture count is
          // pushed so that later backtracking can undo captures.
          case 3:
            this.CheckTimeout();
            pos = runtrack[trackPos++];
            this.CheckTimeout();
            mark = runstack[stackPos++];
            trackPos = this.runtrack.Length - runstack[stackPos++];
            runtrack[--trackPos] = mark;
            runtrack[--trackPos] = 4;
            this.CheckTimeout();
            // Only after the lookbehind passes is the character at pos tested; on success it
            // becomes group 0, with code 5 to undo it.
            if (pos < textEnd && RegexRunner.CharInClass(text[pos++], "\0\u000C\0\"$%&'(*+?@_`"))
            {
              this.CheckTimeout();
              mark = runstack[stackPos++];
              this.Capture(0, mark, pos);
              runtrack[--trackPos] = mark;
              runtrack[--trackPos] = 5;
              this.CheckTimeout();
              this.runtextpos = pos;
              return;
            }
            // A failed character test keeps backtracking through codes 4, 1 and 0.
            break;
          case 4:
            this.CheckTimeout();
            mark = runtrack[trackPos++];
            while (mark != this.Crawlpos())
              this.Uncapture();
            break;
          case 5:
            this.CheckTimeout();
            runstack[--stackPos] = runtrack[trackPos++];
            this.Uncapture();
            break;
          // Code 0 resets runtextpos to the start and returns without a capture.
          default:
            this.CheckTimeout();
            pos = runtrack[trackPos++];
            this.CheckTimeout();
            this.runtextpos = pos;
            return;
        }
      }
    }

    /// <summary>
    /// Returns true at the first class character from runtextpos onward. The '[' check is left to
    /// Go, which rejects a candidate preceded by '['.
    /// </summary>
    protected override bool FindFirstChar()
    {
      int pos = this.runtextpos;
      string text = this.runtext;
      int num = this.runtextend - pos;
      if (num <= 0)
        return false;
      while (true)
      {
        num--;
        if (RegexRunner.CharInClass(text[pos++], "\0\u000C\0\"$%&'(*+?@_`"))
        {
          this.runtextpos = pos - 1;
          return true;
        }
        if (num <= 0)
        {
          this.runtextpos = pos;
          return false;
        }
      }
    }

    protected override void InitTrackCount()
    {
      this.runtrackcount = 7;
    }
  }
