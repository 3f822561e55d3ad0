/*
 * Defines precompiled .NET regular expressions. Each public Regex subclass presets its pattern,
 * options, timeout, capture tables and a factory, and that factory creates the runner whose
 * FindFirstChar, Go and InitTrackCount the base Regex machinery calls. FindFirstChar moves
 * runtextpos to a place where a match can begin, or reports that none is left, and Go then tries
 * one match from there. Go keeps a backtrack track and a capture-start stack, both filled downward
 * by decrementing their indexes; every forward step pushes a code that tells the backtrack switch
 * how to undo it or which alternative to try next.
 */
#pragma warning disable 1591

namespace IxvoTia.RegularExpression
{
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;
	using System.Text.RegularExpressions;
	using System.Globalization;
	   
	
	//------------------------------------------------------------------------------
	//  Pattern:  ".(mem|grid|bo|bl|names)"
	//      roptions:  IgnoreCase
	//------------------------------------------------------------------------------

	internal class MementoFileExtensionParserRunner53 : RegexRunner
	{
		/// <summary>
		/// Step labels for Go's dispatch loop. StepGrid through StepNames are reached only from the
		/// backtrack switch, which tries each alternative of the group after the one before it has
		/// failed.
		/// </summary>
		private const int StepStart = 0;
		private const int StepGrid = 1;
		private const int StepBo = 2;
		private const int StepBl = 3;
		private const int StepNames = 4;
		private const int StepCapture = 5;
		private const int StepBacktrack = 6;

		/// <summary>
		/// Tries one character that is not a newline, then the words mem, grid, bo, bl and names in
		/// that order, compared after lowercasing. Trace for "a.Grid": the attempt at 0 fails on
		/// every word, the scan moves on to 1, the word grid matches at 2, group 1 spans 2 to 6 and
		/// group 0 spans 1 to 6.
		/// </summary>
		protected override void Go() 
		{
			string runtext0 = runtext;
			int End0 = runtextend;
			int Pos0 = runtextpos;
			int[] Track0 = runtrack;
			int TrackPos0 = runtrackpos;
			int[] Stack0 = runstack;
			int StackPos0 = runstackpos;
			int Capstart;
			int step = StepStart;

			while (true)
			{
				// Checked on every pass of the loop, so a long backtracking search still honours
				// the match timeout.
				CheckTimeout();
				switch (step)
				{
					case StepStart:
						// The bottom entry holds the start position with code 0, so unwinding
						// everything ends in the default branch, which restores runtextpos and
						// returns without a capture. The stack push is group 0's start, and code 1
						// drops it on backtrack.
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 0;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						// The character is lowercased before the newline test. End of text or a
						// newline fails straight into backtracking.
						if (Pos0 >= End0 || char.ToLower(runtext0[Pos0++], CultureInfo.CurrentCulture) == '\n')
						{
							step = StepBacktrack;
							break;
						}
						// Group 1 starts after the single character. The position saved with code
						// 2 lets backtracking retry grid from this same place when mem fails.
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 2;
						step = MatchWord(runtext0, ref Pos0, End0, "mem") ? StepCapture : StepBacktrack;
						break;

					// Each alternative saves Pos0 with the next alternative's code before it tries
					// its own word, so failures chain from one alternative to the next.
					case StepGrid:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 3;
						step = MatchWord(runtext0, ref Pos0, End0, "grid") ? StepCapture : StepBacktrack;
						break;

					case StepBo:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 4;
						step = MatchWord(runtext0, ref Pos0, End0, "bo") ? StepCapture : StepBacktrack;
						break;

					case StepBl:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 5;
						step = MatchWord(runtext0, ref Pos0, End0, "bl") ? StepCapture : StepBacktrack;
						break;

					// As the last alternative, it saves nothing. If it fails, backtracking unwinds
					// into the entries pushed at the start and the attempt fails.
					case StepNames:
						step = MatchWord(runtext0, ref Pos0, End0, "names") ? StepCapture : StepBacktrack;
						break;

					case StepCapture:
						// Group 1's start sits on top of group 0's, so the starts are popped in
						// that order. Each capture pushes its start with code 6 so that
						// backtracking can undo it with Uncapture.
						Capstart = Stack0[StackPos0++];
						Capture(1, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 6;
						Capstart = Stack0[StackPos0++];
						Capture(0, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 6;
						runtextpos = Pos0;
						return;

					// The locals are written back before EnsureStorage because it can grow and
					// replace runtrack and runstack. They are then reloaded, and the popped code
					// selects the undo action.
					default:
						runtrackpos = TrackPos0;
						runstackpos = StackPos0;

						EnsureStorage();

						TrackPos0 = runtrackpos;
						StackPos0 = runstackpos;
						Track0 = runtrack;
						Stack0 = runstack;
						switch (Track0[TrackPos0++])
						{
							// Code 1 discards one capture start from the stack.
							case 1:
								StackPos0++;
								break;

							case 2:
								Pos0 = Track0[TrackPos0++];
								step = StepGrid;
								break;

							case 3:
								Pos0 = Track0[TrackPos0++];
								step = StepBo;
								break;

							case 4:
								Pos0 = Track0[TrackPos0++];
								step = StepBl;
								break;

							case 5:
								Pos0 = Track0[TrackPos0++];
								step = StepNames;
								break;

							case 6:
								Stack0[--StackPos0] = Track0[TrackPos0++];
								Uncapture();
								break;

							// Code 0, the bottom entry: restore the starting position and return
							// with no match.
							default:
								runtextpos = Track0[TrackPos0++];
								return;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Compares word with the text at pos after lowering each text character with the current
		/// culture, so word must already be lowercase. pos moves past the word only when every
		/// character agrees. A word longer than the remaining span fails without reading the text:
		/// for grid at pos 3 of a 6-character text, end - pos is 3, so it returns false.
		/// </summary>
		private static bool MatchWord(string text, ref int pos, int end, string word)
		{
			if (word.Length > end - pos)
				return false;
			for (int i = 0; i < word.Length; i++)
			{
				if (char.ToLower(text[pos + i], CultureInfo.CurrentCulture) != word[i])
					return false;
			}
			pos += word.Length;
			return true;
		}

		/// <summary>
		/// Scans forward from runtextpos for the first character whose lowercase form CharInClass
		/// accepts for the given set. On a hit it leaves runtextpos on that character and returns
		/// true; otherwise it sets runtextpos to runtextend and returns false. End0 counts the
		/// characters that remain rather than holding an end index.
		/// </summary>
		protected override bool FindFirstChar() 
		{
			int    Pos0;
			int    End0;
			string runtext0;

			Pos0 = runtextpos;
			runtext0 = runtext;
			End0 = runtextend - Pos0;

			if (End0 > 0) 
			{
				do 
				{
					End0--;
					if (!CharInClass(char.ToLower(runtext0[Pos0++], CultureInfo.CurrentCulture), "\0\u0003\0\0\n\u000B")) 
					{
						if (End0 <= 0)
						{
							runtextpos = Pos0;
							return false;
						}
						continue;
					}
					break;
				} while (true);

				// Pos0 was post-incremented past the hit, so it steps back onto that character for
				// Go.
				Pos0--;
				runtextpos = Pos0;

				return true;
			}
			else 
			{
				runtextpos = Pos0;
				return false;
			}
		}

		/// <summary>
		/// Sets the initial size the base runner uses for its backtracking storage. EnsureStorage
		/// grows that storage when Go needs more.
		/// </summary>
		protected override void InitTrackCount()
		{
			runtrackcount = 13;
		}

		public MementoFileExtensionParserRunner53() { 
        } 
	}

/// <summary>
/// Lets the Regex base create a fresh runner for each match operation that needs one.
/// </summary>
internal class MementoFileExtensionParserFactory53 : RegexRunnerFactory
{
	protected override RegexRunner CreateInstance()   { return new MementoFileExtensionParserRunner53(); }
}

/// <summary>
/// capsize 2 covers group 0 and the unnamed alternation group that Go captures as group 1.
/// </summary>
public class MementoFileExtensionParser : Regex 
{
    public MementoFileExtensionParser() 
    {
        pattern         = ".(mem|grid|bo|bl|names)";
        roptions        = RegexOptions.IgnoreCase;
        // -10000 ticks is -1 millisecond, the value Regex uses as InfiniteMatchTimeout, so the
        // parameterless constructor sets no time limit.
        internalMatchTimeout = TimeSpan.FromTicks(-10000);
        factory         = new MementoFileExtensionParserFactory53();
        capsize         = 2;
        
        InitializeReferences();
    }
    /// <summary>
    /// Runs the parameterless setup first. ValidateMatchTimeout then throws for an out-of-range t
    /// before t replaces the infinite default.
    /// </summary>
    public MementoFileExtensionParser(TimeSpan t) : this()
    {
        ValidateMatchTimeout(t);
        internalMatchTimeout = t;
    }
}
        
	//------------------------------------------------------------------------------
	//  Pattern:  "[^A-Za-z0-9+/=]"
	//      roptions:  ExplicitCapture
	//------------------------------------------------------------------------------

	internal class InvalidLicenseBlobCharsRunner54 : RegexRunner
	{
		/// <summary>
		/// Matches exactly one character. The set test is the same one FindFirstChar applies, so
		/// from a position that FindFirstChar returned, the match succeeds at once and group 0 is
		/// one character long.
		/// </summary>
		protected override void Go() 
		{
			string runtext0 = runtext;
			int End0 = runtextend;
			int Pos0 = runtextpos;
			int[] Track0 = runtrack;
			int TrackPos0 = runtrackpos;
			int[] Stack0 = runstack;
			int StackPos0 = runstackpos;
			int Capstart;

			CheckTimeout();
			Track0[--TrackPos0] = Pos0;
			Track0[--TrackPos0] = 0;
			Stack0[--StackPos0] = Pos0;
			Track0[--TrackPos0] = 1;
			if (Pos0 < End0 && CharInClass(runtext0[Pos0++], "\u0001\n\0+,/:=>A[a{"))
			{
				Capstart = Stack0[StackPos0++];
				Capture(0, Capstart, Pos0);
				Track0[--TrackPos0] = Capstart;
				Track0[--TrackPos0] = 2;
				runtextpos = Pos0;
				return;
			}

			// Reached only when the character test fails. There is no step to resume, so each pass
			// pops one code until the bottom entry restores runtextpos and returns.
			while (true)
			{
				runtrackpos = TrackPos0;
				runstackpos = StackPos0;

				EnsureStorage();

				TrackPos0 = runtrackpos;
				StackPos0 = runstackpos;
				Track0 = runtrack;
				Stack0 = runstack;
				CheckTimeout();
				switch (Track0[TrackPos0++])
				{
					case 1:
						StackPos0++;
						break;

					case 2:
						Stack0[--StackPos0] = Track0[TrackPos0++];
						Uncapture();
						break;

					default:
						runtextpos = Track0[TrackPos0++];
						return;
				}
			}
		}

		/// <summary>
		/// Uses the same forward scan as the first runner, but without lowercasing: it stops on the
		/// first character CharInClass accepts.
		/// </summary>
		protected override bool FindFirstChar() 
		{
			int    Pos0;
			int    End0;
			string runtext0;

			Pos0 = runtextpos;
			runtext0 = runtext;
			End0 = runtextend - Pos0;

			if (End0 > 0) 
			{
				do 
				{
					End0--;
					if (!CharInClass(runtext0[Pos0++], "\u0001\n\0+,/:=>A[a{")) 
					{
						if (End0 <= 0)
						{
							runtextpos = Pos0;
							return false;
						}
						continue;
					}
					break;
				} while (true);

				Pos0--;
				runtextpos = Pos0;

				return true;
			}
			else 
			{
				runtextpos = Pos0;
				return false;
			}
		}

		protected override void InitTrackCount()
		{
			runtrackcount = 3;
		}

		public InvalidLicenseBlobCharsRunner54() { 
        } 
	}

internal class InvalidLicenseBlobCharsFactory54 : RegexRunnerFactory
{
	protected override RegexRunner CreateInstance()   { return new InvalidLicenseBlobCharsRunner54(); }
}

/// <summary>
/// capsize 1: with ExplicitCapture, group 0 is the only group.
/// </summary>
public class InvalidLicenseBlobChars : Regex 
{
    public InvalidLicenseBlobChars() 
    {
        pattern         = "[^A-Za-z0-9+/=]";
        roptions        = RegexOptions.ExplicitCapture;
        internalMatchTimeout = TimeSpan.FromTicks(-10000);
        factory         = new InvalidLicenseBlobCharsFactory54();
        capsize         = 1;
        
        InitializeReferences();
    }
    public InvalidLicenseBlobChars(TimeSpan t) : this()
    {
        ValidateMatchTimeout(t);
        internalMatchTimeout = t;
    }
}
        
	//------------------------------------------------------------------------------
	//  Pattern:  "^(?:[A-Za-z0-9+/]{4})*(?:[A-Za-z0-9+/]{2}==|[A-Za-z0-9+/]{3}=" +
	//      "|[A-Za-z0-9+/]{4})$"
	//      roptions:  ExplicitCapture
	//------------------------------------------------------------------------------

	internal class ValidateBase64Runner55 : RegexRunner
	{
		/// <summary>
		/// Set string that AllInClass uses for every run of two, three or four characters.
		/// </summary>
		private const string Base64Class = "\0\u0008\0+,/:A[a{";

		private const int StepStart = 0;
		private const int StepLoopBody = 1;
		private const int StepLoopCheck = 2;
		private const int StepTwoChars = 3;
		private const int StepThreeChars = 4;
		private const int StepFourChars = 5;
		private const int StepEnd = 6;
		private const int StepBacktrack = 7;

		/// <summary>
		/// A greedy loop over four-character blocks is followed by one of three tails, tried in
		/// order: two characters and '==', three characters and '=', or four characters. Each tail
		/// must end at the end of the text or just before a final newline.
		/// </summary>
		protected override void Go() 
		{
			string runtext0 = runtext;
			int Start0 = runtextbeg;
			int End0 = runtextend;
			int Pos0 = runtextpos;
			int[] Track0 = runtrack;
			int TrackPos0 = runtrackpos;
			int[] Stack0 = runstack;
			int StackPos0 = runstackpos;
			int Capstart;
			int LoopStart;
			int step = StepStart;

			while (true)
			{
				CheckTimeout();
				switch (step)
				{
					case StepStart:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 0;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						// Anchored at runtextbeg: any later start fails at once. FindFirstChar
						// already refuses such starts.
						if (Pos0 > Start0)
						{
							step = StepBacktrack;
							break;
						}
						// -1 can never equal a text position, so the first loop check always
						// enters the loop body.
						Stack0[--StackPos0] = -1;
						Track0[--TrackPos0] = 1;
						step = StepLoopCheck;
						break;

					case StepLoopBody:
						// The length is checked before advancing. AllInClass then tests the four
						// characters just passed.
						if (4 > End0 - Pos0)
						{
							step = StepBacktrack;
							break;
						}
						Pos0 += 4;
						step = AllInClass(runtext0, Pos0, 4) ? StepLoopCheck : StepBacktrack;
						break;

					case StepLoopCheck:
						// Pops where the previous iteration began. The value is also saved on the
						// track so that code 4 can put it back.
						LoopStart = Stack0[StackPos0++];
						Track0[--TrackPos0] = LoopStart;
						// An iteration that consumed text may repeat. An empty one ends the loop
						// and moves on to the tails.
						if (LoopStart != Pos0)
						{
							Track0[--TrackPos0] = Pos0;
							Stack0[--StackPos0] = Pos0;
							Track0[--TrackPos0] = 2;
							// The body needs headroom in both arrays. When either index is low,
							// code 3 is pushed and control goes through the backtrack branch,
							// whose EnsureStorage grows the arrays before code 3 resumes the body.
							if (TrackPos0 > 36 && StackPos0 > 27)
							{
								step = StepLoopBody;
								break;
							}
							Track0[--TrackPos0] = 3;
							step = StepBacktrack;
							break;
						}
						// Code 4 lets later backtracking restore the loop start popped above.
						Track0[--TrackPos0] = 4;
						step = StepTwoChars;
						break;

					case StepTwoChars:
						// Saving Pos0 with code 5 means a failure of this tail retries the
						// three-character tail at the same position.
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 5;
						if (2 > End0 - Pos0)
						{
							step = StepBacktrack;
							break;
						}
						Pos0 += 2;
						// AllInClass looks behind the advanced Pos0, and then both padding
						// characters must be '='.
						if (!AllInClass(runtext0, Pos0, 2)
						    || 2 > End0 - Pos0
						    || runtext0[Pos0] != '='
						    || runtext0[Pos0 + 1] != '=')
						{
							step = StepBacktrack;
							break;
						}
						Pos0 += 2;
						step = StepEnd;
						break;

					case StepThreeChars:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 6;
						if (3 > End0 - Pos0)
						{
							step = StepBacktrack;
							break;
						}
						Pos0 += 3;
						// Three class characters, then exactly one '=', consumed by the
						// post-increment.
						if (!AllInClass(runtext0, Pos0, 3) || Pos0 >= End0 || runtext0[Pos0++] != '=')
						{
							step = StepBacktrack;
							break;
						}
						step = StepEnd;
						break;

					// As the last alternative, it saves nothing, so a failure unwinds into the
					// loop's code 2 entry.
					case StepFourChars:
						if (4 > End0 - Pos0)
						{
							step = StepBacktrack;
							break;
						}
						Pos0 += 4;
						step = AllInClass(runtext0, Pos0, 4) ? StepEnd : StepBacktrack;
						break;

					case StepEnd:
						// End anchor, as '$' behaves without Multiline: it accepts at runtextend,
						// or one before it when that character is '\n'. For a 9-character text
						// ending in '\n', Pos0 8 passes and Pos0 7 fails.
						if (Pos0 < End0 - 1 || (Pos0 < End0 && runtext0[Pos0] != '\n'))
						{
							step = StepBacktrack;
							break;
						}
						Capstart = Stack0[StackPos0++];
						Capture(0, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 7;
						runtextpos = Pos0;
						return;

					default:
						runtrackpos = TrackPos0;
						runstackpos = StackPos0;

						EnsureStorage();

						TrackPos0 = runtrackpos;
						StackPos0 = runstackpos;
						Track0 = runtrack;
						Stack0 = runstack;
						switch (Track0[TrackPos0++])
						{
							case 1:
								StackPos0++;
								break;

							// Code 2 gives back the last loop iteration. Pos0 returns to where
							// that iteration began, its start is dropped from the stack, and the
							// tails are tried there. For an 8-character text whose second block
							// fails, Pos0 goes back to 4 and the tails start at 4.
							case 2:
								Pos0 = Track0[TrackPos0++];
								StackPos0++;
								Track0[--TrackPos0] = 4;
								step = StepTwoChars;
								break;

							// Code 3 comes from the headroom check. Storage has just been grown,
							// so the loop body runs now.
							case 3:
								step = StepLoopBody;
								break;

							case 4:
								Stack0[--StackPos0] = Track0[TrackPos0++];
								break;

							case 5:
								Pos0 = Track0[TrackPos0++];
								step = StepThreeChars;
								break;

							case 6:
								Pos0 = Track0[TrackPos0++];
								step = StepFourChars;
								break;

							case 7:
								Stack0[--StackPos0] = Track0[TrackPos0++];
								Uncapture();
								break;

							default:
								runtextpos = Track0[TrackPos0++];
								return;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Tests the count characters that end just before pos, since callers advance Pos0 first.
		/// For pos 8 and count 4 it checks indexes 4 to 7. Callers have already checked the length,
		/// so no bounds test is made here.
		/// </summary>
		private static bool AllInClass(string text, int pos, int count)
		{
			for (int i = count; i > 0; i--)
			{
				if (!CharInClass(text[pos - i], Base64Class))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Only runtextbeg can start a match of this anchored pattern. Any later position moves
		/// runtextpos to the end, so scanning stops.
		/// </summary>
		protected override bool FindFirstChar() 
		{

			if (runtextpos > runtextbeg)
			{
				runtextpos = runtextend;
				return false;
			}
			return true;
		}

		protected override void InitTrackCount()
		{
			runtrackcount = 9;
		}

		public ValidateBase64Runner55() { 
        } 
	}

internal class ValidateBase64Factory55 : RegexRunnerFactory
{
	protected override RegexRunner CreateInstance()   { return new ValidateBase64Runner55(); }
}

public class ValidateBase64 : Regex 
{
    public ValidateBase64() 
    {
        pattern         = "^(?:[A-Za-z0-9+/]{4})*(?:[A-Za-z0-9+/]{2}==|[A-Za-z0-9+/]{3}=" +
                          "|[A-Za-z0-9+/]{4})$";
        roptions        = RegexOptions.ExplicitCapture;
        internalMatchTimeout = TimeSpan.FromTicks(-10000);
        factory         = new ValidateBase64Factory55();
        capsize         = 1;
        
        InitializeReferences();
    }
    public ValidateBase64(TimeSpan t) : this()
    {
        ValidateMatchTimeout(t);
        internalMatchTimeout = t;
    }
}
        
	//------------------------------------------------------------------------------
	//  Pattern:  "^(?<pre>\\D*)(?<INT>\\d*)(?<post>\\D*)$"
	//      roptions:  ExplicitCapture
	//                 Singleline
	//------------------------------------------------------------------------------

	internal class PreINTPost_SplitRunner56 : RegexRunner
	{
		/// <summary>
		/// Set strings passed to ScanClass: the first for the pre and post runs, the second for the
		/// INT run.
		/// </summary>
		private const string NotDigitClass = "\0\0\u0001\uFFF7";
		private const string DigitClass = "\0\0\u0001\t";

		private const int StepStart = 0;
		private const int StepPre = 1;
		private const int StepInt = 2;
		private const int StepPost = 3;
		private const int StepBacktrack = 4;

		/// <summary>
		/// Three greedy scans capture groups 1, 2 and 3 in turn, and then the end anchor is tested.
		/// On failure, backtracking gives back one character from the most recent run that still
		/// has characters to return, then resumes after that run.
		/// </summary>
		protected override void Go() 
		{
			string runtext0 = runtext;
			int Start0 = runtextbeg;
			int End0 = runtextend;
			int Pos0 = runtextpos;
			int[] Track0 = runtrack;
			int TrackPos0 = runtrackpos;
			int[] Stack0 = runstack;
			int StackPos0 = runstackpos;
			int Capstart;
			int Scanned;
			int Count;
			int step = StepStart;

			while (true)
			{
				CheckTimeout();
				switch (step)
				{
					case StepStart:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 0;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						if (Pos0 > Start0)
						{
							step = StepBacktrack;
							break;
						}
						// The stack now holds group 1's start above group 0's.
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						Scanned = ScanClass(runtext0, Pos0, End0, NotDigitClass);
						if (Scanned > Pos0)
						{
							// A track entry for a greedy run holds the characters left to give
							// back after the next one, the position with one character given back,
							// and the code naming the run. For a run from 0 to 3 this pushes 2 and
							// 2.
							Track0[--TrackPos0] = Scanned - Pos0 - 1;
							Track0[--TrackPos0] = Scanned - 1;
							Track0[--TrackPos0] = 2;
						}
						Pos0 = Scanned;
						step = StepPre;
						break;

					case StepPre:
						Capstart = Stack0[StackPos0++];
						Capture(1, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 3;
						// Each capture pushes its start with code 3 so that Uncapture can undo it,
						// and then the next group's start is pushed.
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						Scanned = ScanClass(runtext0, Pos0, End0, DigitClass);
						if (Scanned > Pos0)
						{
							Track0[--TrackPos0] = Scanned - Pos0 - 1;
							Track0[--TrackPos0] = Scanned - 1;
							Track0[--TrackPos0] = 4;
						}
						Pos0 = Scanned;
						step = StepInt;
						break;

					case StepInt:
						Capstart = Stack0[StackPos0++];
						Capture(2, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 3;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						Scanned = ScanClass(runtext0, Pos0, End0, NotDigitClass);
						if (Scanned > Pos0)
						{
							Track0[--TrackPos0] = Scanned - Pos0 - 1;
							Track0[--TrackPos0] = Scanned - 1;
							Track0[--TrackPos0] = 5;
						}
						Pos0 = Scanned;
						step = StepPost;
						break;

					case StepPost:
						Capstart = Stack0[StackPos0++];
						Capture(3, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 3;
						// The same end anchor as '$': end of text, or just before a final '\n'.
						if (Pos0 < End0 - 1 || (Pos0 < End0 && runtext0[Pos0] != '\n'))
						{
							step = StepBacktrack;
							break;
						}
						Capstart = Stack0[StackPos0++];
						Capture(0, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 3;
						runtextpos = Pos0;
						return;

					default:
						runtrackpos = TrackPos0;
						runstackpos = StackPos0;

						EnsureStorage();

						TrackPos0 = runtrackpos;
						StackPos0 = runstackpos;
						Track0 = runtrack;
						Stack0 = runstack;
						switch (Track0[TrackPos0++])
						{
							case 1:
								StackPos0++;
								break;

							// Code 2 shortens the pre run by one character and re-enters at the
							// pre capture. With the entry from a 0-to-3 run, successive passes try
							// positions 2, 1 and 0, and then stop re-pushing.
							case 2:
								Pos0 = Track0[TrackPos0++];
								Count = Track0[TrackPos0++];
								if (Count > 0)
								{
									Track0[--TrackPos0] = Count - 1;
									Track0[--TrackPos0] = Pos0 - 1;
									Track0[--TrackPos0] = 2;
								}
								step = StepPre;
								break;

							case 3:
								Stack0[--StackPos0] = Track0[TrackPos0++];
								Uncapture();
								break;

							case 4:
								Pos0 = Track0[TrackPos0++];
								Count = Track0[TrackPos0++];
								if (Count > 0)
								{
									Track0[--TrackPos0] = Count - 1;
									Track0[--TrackPos0] = Pos0 - 1;
									Track0[--TrackPos0] = 4;
								}
								step = StepInt;
								break;

							case 5:
								Pos0 = Track0[TrackPos0++];
								Count = Track0[TrackPos0++];
								if (Count > 0)
								{
									Track0[--TrackPos0] = Count - 1;
									Track0[--TrackPos0] = Pos0 - 1;
									Track0[--TrackPos0] = 5;
								}
								step = StepPost;
								break;

							default:
								runtextpos = Track0[TrackPos0++];
								return;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Returns the first index at or after pos, capped at end, whose character is not in set.
		/// When the character at pos is already outside the set, it returns pos unchanged.
		/// </summary>
		private static int ScanClass(string text, int pos, int end, string set)
		{
			while (pos < end && CharInClass(text[pos], set))
				pos++;
			return pos;
		}

		/// <summary>
		/// The pattern is anchored, so any start after runtextbeg jumps to the end and reports no
		/// match.
		/// </summary>
		protected override bool FindFirstChar() 
		{

			if (runtextpos > runtextbeg)
			{
				runtextpos = runtextend;
				return false;
			}
			return true;
		}

		protected override void InitTrackCount()
		{
			runtrackcount = 12;
		}

		public PreINTPost_SplitRunner56() { 
        } 
	}

internal class PreINTPost_SplitFactory56 : RegexRunnerFactory
{
	protected override RegexRunner CreateInstance()   { return new PreINTPost_SplitRunner56(); }
}

/// <summary>
/// capnames maps each group name to its number, and capslist lists the names by number, so pre is
/// 1, INT is 2 and post is 3, the numbers Go captures them under.
/// </summary>
public class PreINTPost_Split : Regex 
{
    public PreINTPost_Split() 
    {
        pattern         = "^(?<pre>\\D*)(?<INT>\\d*)(?<post>\\D*)$";
        roptions        = RegexOptions.ExplicitCapture | RegexOptions.Singleline;
        internalMatchTimeout = TimeSpan.FromTicks(-10000);
        factory         = new PreINTPost_SplitFactory56();
        capnames        = new Hashtable();
        capnames.Add("0", 0);
        capnames.Add("INT", 2);
        capnames.Add("pre", 1);
        capnames.Add("post", 3);
        capslist        = new string[4] { "0", "pre", "INT", "post" };
        capsize         = 4;
        
        InitializeReferences();
    }
    public PreINTPost_Split(TimeSpan t) : this()
    {
        ValidateMatchTimeout(t);
        internalMatchTimeout = t;
    }
}
        
	//------------------------------------------------------------------------------
	//  Pattern:  "^\\d+"
	//      roptions:  ExplicitCapture
	//------------------------------------------------------------------------------

	internal class StartingNumberRunner57 : RegexRunner
	{
		private const string DigitClass = "\0\0\u0001\t";

		private const int StepStart = 0;
		private const int StepCapture = 1;
		private const int StepBacktrack = 2;

		/// <summary>
		/// Anchored at runtextbeg: one required digit followed by a greedy run of digits, with
		/// group 0 spanning both. For the text "42a", the run ends at 2 and group 0 spans 0 to 2.
		/// </summary>
		protected override void Go() 
		{
			string runtext0 = runtext;
			int Start0 = runtextbeg;
			int End0 = runtextend;
			int Pos0 = runtextpos;
			int[] Track0 = runtrack;
			int TrackPos0 = runtrackpos;
			int[] Stack0 = runstack;
			int StackPos0 = runstackpos;
			int Capstart;
			int Scanned;
			int Count;
			int step = StepStart;

			while (true)
			{
				CheckTimeout();
				switch (step)
				{
					case StepStart:
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 0;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						// Fails at a non-zero offset, or when no text remains, before reading any
						// character.
						if (Pos0 > Start0 || 1 > End0 - Pos0)
						{
							step = StepBacktrack;
							break;
						}
						Pos0++;
						if (!CharInClass(runtext0[Pos0 - 1], DigitClass))
						{
							step = StepBacktrack;
							break;
						}
						Scanned = ScanClass(runtext0, Pos0, End0, DigitClass);
						if (Scanned > Pos0)
						{
							Track0[--TrackPos0] = Scanned - Pos0 - 1;
							Track0[--TrackPos0] = Scanned - 1;
							Track0[--TrackPos0] = 2;
						}
						Pos0 = Scanned;
						step = StepCapture;
						break;

					case StepCapture:
						Capstart = Stack0[StackPos0++];
						Capture(0, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 3;
						runtextpos = Pos0;
						return;

					default:
						runtrackpos = TrackPos0;
						runstackpos = StackPos0;

						EnsureStorage();

						TrackPos0 = runtrackpos;
						StackPos0 = runstackpos;
						Track0 = runtrack;
						Stack0 = runstack;
						switch (Track0[TrackPos0++])
						{
							case 1:
								StackPos0++;
								break;

							// Code 2 gives back one digit at a time but never the required first
							// one, because the count was taken after it.
							case 2:
								Pos0 = Track0[TrackPos0++];
								Count = Track0[TrackPos0++];
								if (Count > 0)
								{
									Track0[--TrackPos0] = Count - 1;
									Track0[--TrackPos0] = Pos0 - 1;
									Track0[--TrackPos0] = 2;
								}
								step = StepCapture;
								break;

							case 3:
								Stack0[--StackPos0] = Track0[TrackPos0++];
								Uncapture();
								break;

							default:
								runtextpos = Track0[TrackPos0++];
								return;
						}
						break;
				}
			}
		}

		private static int ScanClass(string text, int pos, int end, string set)
		{
			while (pos < end && CharInClass(text[pos], set))
				pos++;
			return pos;
		}

		protected override bool FindFirstChar() 
		{

			if (runtextpos > runtextbeg)
			{
				runtextpos = runtextend;
				return false;
			}
			return true;
		}

		protected override void InitTrackCount()
		{
			runtrackcount = 4;
		}

		public StartingNumberRunner57() { 
        } 
	}

internal class StartingNumberFactory57 : RegexRunnerFactory
{
	protected override RegexRunner CreateInstance()   { return new StartingNumberRunner57(); }
}

public class StartingNumber : Regex 
{
    public StartingNumber() 
    {
        pattern         = "^\\d+";
        roptions        = RegexOptions.ExplicitCapture;
        internalMatchTimeout = TimeSpan.FromTicks(-10000);
        factory         = new StartingNumberFactory57();
        capsize         = 1;
        
        InitializeReferences();
    }
    public StartingNumber(TimeSpan t) : this()
    {
        ValidateMatchTimeout(t);
        internalMatchTimeout = t;
    }
}

	/// <summary>
	/// Go matches one of two forms. The first is '{', a run of set characters and '}', captured as
	/// group 1. The second is '{ALL', any characters up to '}' and then '}', captured as group 2,
	/// with the inner text as group 3. Group 0 covers whichever form matched.
	/// </summary>
	internal class CombiningReplacerRunner58 : RegexRunner
	{
		private const int StepStart = 0;
		private const int StepClose = 1;
		private const int StepAll = 2;
		private const int StepAllValues = 3;
		private const int StepWhole = 4;
		private const int StepBacktrack = 5;

		protected override void Go() 
		{
			string runtext0 = runtext;
			int End0 = runtextend;
			int Pos0 = runtextpos;
			int[] Track0 = runtrack;
			int TrackPos0 = runtrackpos;
			int[] Stack0 = runstack;
			int StackPos0 = runstackpos;
			int Capstart;
			int Scanned;
			int Count;
			int step = StepStart;

			while (true)
			{
				CheckTimeout();
				switch (step)
				{
					case StepStart:
						// Besides the bottom entry, this saves Pos0 with code 2, so that if the
						// first form fails the '{ALL' form is tried at the same position. The two
						// stack pushes are the starts of group 0 and group 1.
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 0;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						Track0[--TrackPos0] = Pos0;
						Track0[--TrackPos0] = 2;
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						if (Pos0 >= End0 || runtext0[Pos0++] != '{')
						{
							step = StepBacktrack;
							break;
						}
						// Greedy run over the set string. Its track entry uses code 3, so
						// characters can be given back one at a time before the '}' test.
						Scanned = ScanClass(runtext0, Pos0, End0, "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0");
						if (Scanned > Pos0)
						{
							Track0[--TrackPos0] = Scanned - Pos0 - 1;
							Track0[--TrackPos0] = Scanned - 1;
							Track0[--TrackPos0] = 3;
						}
						Pos0 = Scanned;
						step = StepClose;
						break;

					// The closing brace is part of group 1, so for "{ab}" at 0, group 1 spans 0 to
					// 4.
					case StepClose:
						if (Pos0 >= End0 || runtext0[Pos0++] != '}')
						{
							step = StepBacktrack;
							break;
						}
						Capstart = Stack0[StackPos0++];
						Capture(1, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 4;
						step = StepWhole;
						break;

					case StepAll:
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						// '{ALL' is compared case-sensitively, and the length is checked first so
						// that no read goes past runtextend.
						if (4 > End0 - Pos0
						    || runtext0[Pos0] != '{'
						    || runtext0[Pos0 + 1] != 'A'
						    || runtext0[Pos0 + 2] != 'L'
						    || runtext0[Pos0 + 3] != 'L')
						{
							step = StepBacktrack;
							break;
						}
						Pos0 += 4;
						// Group 3 starts after '{ALL'. The scan stops at the first '}' or at the
						// end of the text.
						Stack0[--StackPos0] = Pos0;
						Track0[--TrackPos0] = 1;
						Scanned = Pos0;
						while (Scanned < End0 && runtext0[Scanned] != '}')
							Scanned++;
						if (Scanned > Pos0)
						{
							Track0[--TrackPos0] = Scanned - Pos0 - 1;
							Track0[--TrackPos0] = Scanned - 1;
							Track0[--TrackPos0] = 5;
						}
						Pos0 = Scanned;
						step = StepAllValues;
						break;

					// Group 3 is captured before the brace test, so the brace belongs only to
					// group 2. For "{ALL a}" at 0, group 3 spans 4 to 6, and groups 2 and 0 span 0
					// to 7.
					case StepAllValues:
						Capstart = Stack0[StackPos0++];
						Capture(3, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 4;
						if (Pos0 >= End0 || runtext0[Pos0++] != '}')
						{
							step = StepBacktrack;
							break;
						}
						Capstart = Stack0[StackPos0++];
						Capture(2, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 4;
						step = StepWhole;
						break;

					case StepWhole:
						Capstart = Stack0[StackPos0++];
						Capture(0, Capstart, Pos0);
						Track0[--TrackPos0] = Capstart;
						Track0[--TrackPos0] = 4;
						runtextpos = Pos0;
						return;

					default:
						runtrackpos = TrackPos0;
						runstackpos = StackPos0;

						EnsureStorage();

						TrackPos0 = runtrackpos;
						StackPos0 = runstackpos;
						Track0 = runtrack;
						Stack0 = runstack;
						switch (Track0[TrackPos0++])
						{
							case 1:
								StackPos0++;
								break;

							// Code 2 means the first form has failed: restart at the saved
							// position with the '{ALL' form.
							case 2:
								Pos0 = Track0[TrackPos0++];
								step = StepAll;
								break;

							case 3:
								Pos0 = Track0[TrackPos0++];
								Count = Track0[TrackPos0++];
								if (Count > 0)
								{
									Track0[--TrackPos0] = Count - 1;
									Track0[--TrackPos0] = Pos0 - 1;
									Track0[--TrackPos0] = 3;
								}
								step = StepClose;
								break;

							case 4:
								Stack0[--StackPos0] = Track0[TrackPos0++];
								Uncapture();
								break;

							case 5:
								Pos0 = Track0[TrackPos0++];
								Count = Track0[TrackPos0++];
								if (Count > 0)
								{
									Track0[--TrackPos0] = Count - 1;
									Track0[--TrackPos0] = Pos0 - 1;
									Track0[--TrackPos0] = 5;
								}
								step = StepAllValues;
								break;

							default:
								runtextpos = Track0[TrackPos0++];
								return;
						}
						break;
				}
			}
		}

		private static int ScanClass(string text, int pos, int end, string set)
		{
			while (pos < end && CharInClass(text[pos], set))
				pos++;
			return pos;
		}

		/// <summary>
		/// Both forms begin with '{', so the scan stops on the first '{' from runtextpos. If none
		/// is left, it sets runtextpos to runtextend and returns false.
		/// </summary>
		protected override bool FindFirstChar() 
		{
			int    Pos0;
			int    End0;
			string runtext0;

			Pos0 = runtextpos;
			runtext0 = runtext;
			End0 = runtextend - Pos0;

			if (End0 > 0) 
			{
				do 
				{
					End0--;
					if (runtext0[Pos0++] != '{') 
					{
						if (End0 <= 0)
						{
							runtextpos = Pos0;
							return false;
						}
						continue;
					}
					break;
				} while (true);

				Pos0--;
				runtextpos = Pos0;

				return true;
			}
			else 
			{
				runtextpos = Pos0;
				return false;
			}
		}

		protected override void InitTrackCount()
		{
			runtrackcount = 13;
		}

		public CombiningReplacerRunner58() { 
        } 
	}

/// <summary>
/// Creates runners of the two-form brace matcher for a Regex that uses this factory.
/// </summary>
internal class CombiningReplacerFactory58 : RegexRunnerFactory
{
	protected override RegexRunner CreateInstance()   { return new CombiningReplacerRunner58(); }
}
}
