/*
 * Finds src="..." attributes, capturing the non-empty text between the quotes as the named group
 * Path (index 1) and the whole match as group 0. The public constructor supplies the pattern, the
 * group names and a factory. The Regex base uses FindFirstChar to jump to a candidate start and Go
 * to confirm it. Go walks MatchPath, CapturePath and Done, pushing undo codes on the tracker.
 * Backtrack pops those codes to give back characters from the greedy Path run or to undo captures,
 * until the bottom frame sends control to Done without a match.
 */
#pragma warning disable 1591

namespace IxvoTia.RegularExpression {
	using System;
	using System.Text.RegularExpressions;
	using System.Collections;

	internal class ResourcesFinderRunner72 : RegexRunner {
		protected override void Go() {
			const int MatchPath = 0;
			const int CapturePath = 1;
			const int Done = 2;
			const int Backtrack = 3;

			int Testpos, Tempcap, Length, Remaining;
			string Runtext;
			int[] Tracker;
			int Trackerpos;
			int[] Stack;
			int StackPos72;
			int Runtextend;

			Runtext = runtext;
			Runtextend = runtextend;
			Testpos = runtextpos;
			Tracker = runtrack;
			Trackerpos = runtrackpos;
			Stack = runstack;
			StackPos72 = runstackpos;

			CheckTimeout();
			// trackframe
			Tracker[--Trackerpos] = Testpos;
			Tracker[--Trackerpos] = 0;

			// "src=\"(?<Path>[^\"]+)\""
			CheckTimeout();
			Stack[--StackPos72] = Testpos;
			Tracker[--Trackerpos] = 1;

			int step = MatchPath;
			while (true) {
				switch (step) {
					case MatchPath:
						step = Backtrack;
						CheckTimeout();
						// Checks that at least five characters remain, then compares the literal
						// src=" character by character.
						if (5 > Runtextend - Testpos || Runtext[Testpos] != 's' || Runtext[Testpos + 1] != 'r' || Runtext[Testpos + 2] != 'c' || Runtext[Testpos + 3] != '=' || Runtext[Testpos + 4] != '"') break;
						Testpos += 5;
						CheckTimeout();
						// Start of Path; code 1 discards it on backtrack.
						Stack[--StackPos72] = Testpos;
						Tracker[--Trackerpos] = 1;
						CheckTimeout();
						// The first Path character is required and must not be a quote, which
						// keeps Path non-empty.
						if (1 > Runtextend - Testpos || Runtext[Testpos++] == '"') break;
						CheckTimeout();
						Length = Runtextend - Testpos;
						Remaining = Length + 1;
						// Greedy run over the rest: Remaining counts down from Length, and on a
						// quote Testpos steps back so it rests on that quote. For example, with
						// ab" left, Length is 3, the loop stops on the quote with Remaining 1, and
						// two characters were taken.
						while (--Remaining > 0) {
							if (Runtext[Testpos++] == '"') {
								Testpos--;
								break;
							}
						}
						// A give-back entry is pushed only if the run took characters. It holds
						// the position one character shorter and how many more can still be given
						// back: 3-1-1 = 1 in that example.
						if (Length > Remaining) {
							Tracker[--Trackerpos] = Length - Remaining - 1;
							Tracker[--Trackerpos] = Testpos - 1;
							Tracker[--Trackerpos] = 2;
						}
						step = CapturePath;
						break;

					case CapturePath:
						step = Backtrack;
						CheckTimeout();
						// capture
						Tempcap = Stack[StackPos72++];
						// Path ends where the run stopped, and the closing quote is required next;
						// code 3 undoes either capture.
						Capture(1, Tempcap, Testpos);
						Tracker[--Trackerpos] = Tempcap;
						Tracker[--Trackerpos] = 3;
						CheckTimeout();
						if (Testpos >= Runtextend || Runtext[Testpos++] != '"') break;
						CheckTimeout();
						// capture
						Tempcap = Stack[StackPos72++];
						Capture(0, Tempcap, Testpos);
						Tracker[--Trackerpos] = Tempcap;
						Tracker[--Trackerpos] = 3;
						step = Done;
						break;

					case Done:
						// "Done"
						CheckTimeout();
						runtextpos = Testpos;
						return;

					default:
						runtrackpos = Trackerpos;
						runstackpos = StackPos72;
						EnsureStorage();
						Trackerpos = runtrackpos;
						StackPos72 = runstackpos;
						Tracker = runtrack;
						Stack = runstack;
						switch (Tracker[Trackerpos++]) {
							case 1:
								CheckTimeout();
								StackPos72++;
								break;
							case 2:
								CheckTimeout();
								// Retries CapturePath one character shorter, queuing the next
								// give-back while any remain.
								Testpos = Tracker[Trackerpos++];
								Remaining = Tracker[Trackerpos++];
								if (Remaining > 0) {
									Tracker[--Trackerpos] = Remaining - 1;
									Tracker[--Trackerpos] = Testpos - 1;
									Tracker[--Trackerpos] = 2;
								}
								step = CapturePath;
								break;
							case 3:
								CheckTimeout();
								Stack[--StackPos72] = Tracker[Trackerpos++];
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
			char Testc;
			int Runtextend;

			Runtext = runtext;
			Runtextend = runtextend;
			// Looks at the fifth character of each window first, since the quote ending src="
			// appears nowhere else in the literal.
			Testpos = runtextpos + 4;

			while (Testpos < Runtextend) {
				Testc = Runtext[Testpos];
				if (Testc == '"') {
					// A quote can only be the last character, so the four before it must spell
					// src=.
					if (Runtext[Testpos - 1] == '=' && Runtext[Testpos - 2] == 'c' && Runtext[Testpos - 3] == 'r' && Runtext[Testpos - 4] == 's') {
						runtextpos = Testpos - 4;
						return true;
					}
					Testpos += 1;
					continue;
				}
				// Any other character shifts the window until its last place in the literal lines
				// up, or by the full five when it is absent. For example, in xsrc=" scanned from
				// 0, position 4 holds '=' and shifts by 1; position 5 holds the quote, so the
				// match starts at 1.
				switch (Testc) {
					case '=': Testpos += 1; break;
					case 'c': Testpos += 2; break;
					case 'r': Testpos += 3; break;
					case 's': Testpos += 4; break;
					default: Testpos += 5; break;
				}
			}
			runtextpos = Runtextend;
			return false;
		}
		protected override void InitTrackCount() {
			runtrackcount = 6;
		}
	}

	internal class ResourcesFinderFactory72 : RegexRunnerFactory {
		protected override RegexRunner CreateInstance() { return new ResourcesFinderRunner72(); }
	}

	/// <summary>
	/// Custom Regex derived type for pattern <c>src=\"(?&lt;Path&gt;[^\"]+)\"</c>.
	/// </summary>
	public class ResourcesFinder : Regex {
		/// <summary>
		/// Regex constructor with internal matchtimeout.
		/// </summary>
		public ResourcesFinder() {
			pattern = "src=\"(?<Path>[^\"]+)\"";
			roptions = RegexOptions.ExplicitCapture;
			internalMatchTimeout = TimeSpan.FromTicks(-10000L);
			factory = new ResourcesFinderFactory72();
			// Maps group names to numbers so the name Path resolves to group 1; capslist gives
			// names by number.
			capnames = new System.Collections.Hashtable();
			capnames.Add("0", 0);
			capnames.Add("Path", 1);
			capslist = new string[] {
			"0",
			"Path"
			};
			capsize = 2;
			InitializeReferences();
		}

		/// <summary>
		/// Regex constructor with user-defined matchtimeout.
		/// </summary>
		public ResourcesFinder(TimeSpan matchTimeout) : this() {
			// Validation runs before the value replaces the infinite default set by the chained
			// constructor.
			ValidateMatchTimeout(matchTimeout);
			internalMatchTimeout = matchTimeout;
		}
	}
}
#pragma warning restore 1591
