/*
 * Runner for HasBracketsParser that matches a single character from the class string shared by Go
 * and FindFirstChar. FindFirstChar places runtextpos on the first such character, so Go only
 * re-tests it, captures it as group 0 and returns. If the test fails, Go unwinds its own track
 * entries and returns without a capture.
 */
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression;

internal class HasBracketsParserRunner40 : System.Text.RegularExpressions.RegexRunner
{
    protected override void Go()
    {
      string text = this.runtext;
      int textEnd = this.runtextend;
      int pos = this.runtextpos;
      int[] runtrack = this.runtrack;
      int trackPos = this.runtrackpos;
      int[] runstack = this.runstack;
      int stackPos = this.runstackpos;
      this.CheckTimeout();
      // Code 0 and the start position end a failed attempt; code 1 discards the group-0 start from
      // runstack.
      runtrack[--trackPos] = pos;
      runtrack[--trackPos] = 0;
      this.CheckTimeout();
      runstack[--stackPos] = pos;
      runtrack[--trackPos] = 1;
      this.CheckTimeout();
      // pos is advanced even when the test fails; the default case restores it from runtrack.
      if (pos < textEnd && RegexRunner.CharInClass(text[pos++], "\0\u0004\0[\\]^"))
      {
        this.CheckTimeout();
        int start = runstack[stackPos++];
        this.Capture(0, start, pos);
        runtrack[--trackPos] = start;
        // Code 2 restores the start and undoes the capture if this match is backtracked.
        runtrack[--trackPos] = 2;
        this.CheckTimeout();
        this.runtextpos = pos;
        return;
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
        // Case 1 pops the start and case 2 undoes a capture; code 0 falls to the default case,
        // which resets runtextpos to the start and returns with no match.
        switch (runtrack[trackPos++])
        {
          case 1:
            this.CheckTimeout();
            stackPos++;
            break;
          case 2:
            this.CheckTimeout();
            runstack[--stackPos] = runtrack[trackPos++];
            this.Uncapture();
            break;
          default:
            this.CheckTimeout();
            pos = runtrack[trackPos++];
            this.CheckTimeout();
            this.runtextpos = pos;
            return;
        }
      }
    }

    protected override bool FindFirstChar()
    {
      int pos = this.runtextpos;
      string text = this.runtext;
      // num counts the unread characters. When none is in the class, runtextpos ends at runtextend
      // and the method returns false, as it does for an empty range.
      int num = this.runtextend - pos;
      if (num <= 0)
        return false;
      while (true)
      {
        num--;
        if (RegexRunner.CharInClass(text[pos++], "\0\u0004\0[\\]^"))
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
      this.runtrackcount = 3;
    }
  }
