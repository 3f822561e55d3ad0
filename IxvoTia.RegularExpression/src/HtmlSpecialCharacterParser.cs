/*
 * Matches an ampersand, then a run of characters from one class, then a semicolon. Because of
 * ExplicitCapture, only group 0 is recorded. The public constructor ties the pattern and options
 * to a factory that creates the runner. The Regex base then calls FindFirstChar to reach a
 * candidate '&' and Go to run the match there. Go is a step machine: forward steps push undo codes
 * onto the tracker, and the Backtrack step pops them to unwind until a step can resume or the
 * bottom frame is reached.
 */
#pragma warning disable 1591

namespace IxvoTia.RegularExpression {
	using System;
	using System.Text.RegularExpressions;
	using System.Collections;

	internal class HtmlSpecialCharacterParserRunner71 : RegexRunner {
		protected override void Go() {
			const int MatchStart = 0;
			const int MatchChar = 1;
			const int MatchEnd = 2;
			const int Done = 3;
			const int Backtrack = 4;

			int Testpos, Tempcap, Count, Mark;
			string Runtext;
			int[] Tracker;
			int Trackerpos;
			int[] Stack;
			int StackPos71;
			int Runtextend;

			Runtext = runtext;
			Runtextend = runtextend;
			Testpos = runtextpos;
			Tracker = runtrack;
			Trackerpos = runtrackpos;
			Stack = runstack;
			StackPos71 = runstackpos;

			CheckTimeout();
			// trackframe
			Tracker[--Trackerpos] = Testpos;
			// The bottom frame saves the start position under code 0. If backtracking pops it,
			// control goes to Done with no group 0 capture, so this attempt reports no match.
			Tracker[--Trackerpos] = 0;

			// "&((#|\w|\d){2,6});"
			CheckTimeout();
			// Start of group 0, read back when ';' is matched; code 1 drops it again on backtrack.
			Stack[--StackPos71] = Testpos;
			Tracker[--Trackerpos] = 1;

			int step = MatchStart;
			while (true) {
				switch (step) {
					case MatchStart:
						step = Backtrack;
						CheckTimeout();
						if (Testpos >= Runtextend || Runtext[Testpos++] != '&') break;
						CheckTimeout();
						Stack[--StackPos71] = Testpos;
						// Mark and a counter of -1 for the repeated class; the counter rises by
						// one per matched character.
						Stack[--StackPos71] = -1;
						Tracker[--Trackerpos] = 2;
						step = MatchChar;
						break;

					case MatchChar:
						step = Backtrack;
						CheckTimeout();
						if (Testpos >= Runtextend || !RegexRunner.CharInClass(Runtext[Testpos++], "\0\u0002\v#$\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0\t")) break;
						CheckTimeout();
						Count = Stack[StackPos71++];
						Mark = Stack[StackPos71++];
						Tracker[--Trackerpos] = Mark;
						// Count goes -1, 0, 1, 2, 3 over characters one to five, pushing 0 to 4,
						// so the sixth character pops 4 and the loop stops at six. Mark != Testpos
						// also refuses a repeat that consumed nothing.
						if ((Mark != Testpos || Count < 0) && Count < 4) {
							Stack[--StackPos71] = Testpos;
							Stack[--StackPos71] = Count + 1;
							Tracker[--Trackerpos] = 3;
							// Loop straight back only while both arrays have room; otherwise code
							// 4 routes through the backtrack branch, whose EnsureStorage grows
							// them before MatchChar resumes.
							if (Trackerpos > 20 && StackPos71 > 15) {
								step = MatchChar;
								break;
							}
							Tracker[--Trackerpos] = 4;
							break;
						}
						// The Count, and the Mark pushed above, stay on the tracker so code 5 can
						// put them back on the stack if ';' later fails.
						Tracker[--Trackerpos] = Count;
						Tracker[--Trackerpos] = 5;
						step = MatchEnd;
						break;

					case MatchEnd:
						step = Backtrack;
						CheckTimeout();
						if (Testpos >= Runtextend || Runtext[Testpos++] != ';') break;
						CheckTimeout();
						// capture
						Tempcap = Stack[StackPos71++];
						Capture(0, Tempcap, Testpos);
						Tracker[--Trackerpos] = Tempcap;
						Tracker[--Trackerpos] = 6;
						step = Done;
						break;

					case Done:
						// "Done"
						CheckTimeout();
						runtextpos = Testpos;
						return;

					default:
						runtrackpos = Trackerpos;
						runstackpos = StackPos71;
						// EnsureStorage may replace runtrack and runstack, so positions are
						// written back before it and all locals reloaded after.
						EnsureStorage();
						Trackerpos = runtrackpos;
						StackPos71 = runstackpos;
						Tracker = runtrack;
						Stack = runstack;
						switch (Tracker[Trackerpos++]) {
							case 1:
								CheckTimeout();
								StackPos71++;
								break;
							case 2:
								CheckTimeout();
								StackPos71 += 2;
								break;
							case 3:
								CheckTimeout();
								// When a further character fails, the pair on top holds the
								// position after the characters already taken. After three, Count
								// 2 gives 1, which is at least 0, so MatchEnd is tried there.
								// After only one, Count becomes -1, the pair is restored and
								// backtracking continues, which keeps the minimum at two.
								Count = Stack[StackPos71++] - 1;
								if (Count >= 0) {
									Testpos = Stack[StackPos71++];
									Tracker[--Trackerpos] = Count;
									Tracker[--Trackerpos] = 5;
									step = MatchEnd;
								} else {
									Stack[StackPos71] = Tracker[Trackerpos++];
									Stack[--StackPos71] = Count;
								}
								break;
							case 4:
								step = MatchChar;
								break;
							case 5:
								CheckTimeout();
								Count = Tracker[Trackerpos++];
								Stack[--StackPos71] = Tracker[Trackerpos++];
								Stack[--StackPos71] = Count;
								break;
							case 6:
								CheckTimeout();
								// Puts the group 0 start back on the stack and undoes the capture
								// so an earlier choice can capture again.
								Stack[--StackPos71] = Tracker[Trackerpos++];
								Uncapture();
								break;
							default:
								CheckTimeout();
								Testpos = Tracker[Trackerpos++];
								step = Done;
								break;
						}
						break;
				}
			}
		}
		protected override bool FindFirstChar() {
			int Testpos;
			string Runtext;
			int Runtextend;

			Runtext = runtext;
			Runtextend = runtextend;
			Testpos = runtextpos;

			// Linear scan for '&', the only character a match can start with. If none is found,
			// runtextpos moves to the end and false tells the caller no match remains.
			while (Testpos < Runtextend) {
				if (Runtext[Testpos] == '&') {
					runtextpos = Testpos;
					return true;
				}
				Testpos += 1;
			}
			runtextpos = Runtextend;
			return false;
		}
		protected override void InitTrackCount() {
			// Tells the base class how large to make the backtracking arrays for this runner.
			runtrackcount = 5;
		}
	}

	internal class HtmlSpecialCharacterParserFactory71 : RegexRunnerFactory {
		protected override RegexRunner CreateInstance() { return new HtmlSpecialCharacterParserRunner71(); }
	}

	/// <summary>
	/// Custom Regex derived type for pattern <c>&amp;((#|\w|\d){2,6});</c>.
	/// </summary>
	public class HtmlSpecialCharacterParser : Regex {
		/// <summary>
		/// Regex constructor with internal matchtimeout.
		/// </summary>
		public HtmlSpecialCharacterParser() {
			pattern = "&((#|\\w|\\d){2,6});";
			roptions = RegexOptions.ExplicitCapture;
			// -10000 ticks is -1 millisecond, the value Regex uses for an infinite timeout.
			internalMatchTimeout = TimeSpan.FromTicks(-10000L);
			factory = new HtmlSpecialCharacterParserFactory71();
			// Only group 0 exists, since ExplicitCapture leaves the unnamed parentheses
			// uncaptured.
			capsize = 1;
			InitializeReferences();
		}

		/// <summary>
		/// Regex constructor with user-defined matchtimeout.
		/// </summary>
		public HtmlSpecialCharacterParser(TimeSpan matchTimeout) : this() {
			// Validation runs before the value replaces the infinite default set by the chained
			// constructor.
			ValidateMatchTimeout(matchTimeout);
			internalMatchTimeout = matchTimeout;
		}
	}
}
#pragma warning restore 1591
