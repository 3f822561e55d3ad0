/*
 * Parses a single key=value line. The key is a run of one character class at the very start of the
 * input, and the value is whatever follows the '=' up to a newline. The input must end there or
 * with one trailing newline. The key and value are captured as named groups 1 and 2, and the whole
 * line as group 0. Go steps through MatchKey, CaptureKey, CaptureValue and Done, and its backtrack
 * branch shortens the greedy value run under code 4 and the key run under code 2. Because of the
 * anchor, FindFirstChar allows an attempt only at the input start.
 */
#pragma warning disable 1591

namespace IxvoTia.RegularExpression {
	using System;
	using System.Text.RegularExpressions;
	using System.Collections;

	internal class getIniValueRunner70 : RegexRunner {
		protected override void Go() {
			const int MatchKey = 0;
			const int CaptureKey = 1;
			const int CaptureValue = 2;
			const int Done = 3;
			const int Backtrack = 4;

			int Testpos, Tempcap, Length, Remaining;
			string Runtext;
			int[] Tracker;
			int Trackerpos;
			int[] Stack;
			int StackPos70;
			int Runtextbeg;
			int Runtextend;

			Runtext = runtext;
			Runtextbeg = runtextbeg;
			Runtextend = runtextend;
			Testpos = runtextpos;
			Tracker = runtrack;
			Trackerpos = runtrackpos;
			Stack = runstack;
			StackPos70 = runstackpos;

			CheckTimeout();
			// trackframe
			Tracker[--Trackerpos] = Testpos;
			Tracker[--Trackerpos] = 0;

			// "^(?<key>\w+)=(?<value>.*)$"
			CheckTimeout();
			Stack[--StackPos70] = Testpos;
			Tracker[--Trackerpos] = 1;

			int step = MatchKey;
			while (true) {
				switch (step) {
					case MatchKey:
						step = Backtrack;
						CheckTimeout();
						// ^ without Multiline: a start past the beginning of the input can never
						// match.
						if (Testpos > Runtextbeg) break;
						CheckTimeout();
						Stack[--StackPos70] = Testpos;
						Tracker[--Trackerpos] = 1;
						CheckTimeout();
						// At least one key character is required before the greedy run.
						if (1 > Runtextend - Testpos || !RegexRunner.CharInClass(Runtext[Testpos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) break;
						CheckTimeout();
						Length = Runtextend - Testpos;
						Remaining = Length + 1;
						while (--Remaining > 0) {
							if (!RegexRunner.CharInClass(Runtext[Testpos++], "\0\0\n\0\u0002\u0004\u0005\u0003\u0001\u0006\t\u0013\0")) {
								Testpos--;
								break;
							}
						}
						// Give-back entry under code 2, in the same layout the value uses under
						// code 4: the position one shorter and the count still available.
						if (Length > Remaining) {
							Tracker[--Trackerpos] = Length - Remaining - 1;
							Tracker[--Trackerpos] = Testpos - 1;
							Tracker[--Trackerpos] = 2;
						}
						step = CaptureKey;
						break;

					case CaptureKey:
						step = Backtrack;
						CheckTimeout();
						// capture
						Tempcap = Stack[StackPos70++];
						Capture(1, Tempcap, Testpos);
						Tracker[--Trackerpos] = Tempcap;
						Tracker[--Trackerpos] = 3;
						CheckTimeout();
						// The character right after the key must be '='; a key shortened by code 2
						// is checked here again.
						if (Testpos >= Runtextend || Runtext[Testpos++] != '=') break;
						CheckTimeout();
						Stack[--StackPos70] = Testpos;
						Tracker[--Trackerpos] = 1;
						CheckTimeout();
						Length = Runtextend - Testpos;
						Remaining = Length + 1;
						// The value run stops only at '\n', so a '\r' before it stays in the
						// value. An empty value is allowed.
						while (--Remaining > 0) {
							if (Runtext[Testpos++] == '\n') {
								Testpos--;
								break;
							}
						}
						if (Length > Remaining) {
							Tracker[--Trackerpos] = Length - Remaining - 1;
							Tracker[--Trackerpos] = Testpos - 1;
							Tracker[--Trackerpos] = 4;
						}
						step = CaptureValue;
						break;

					case CaptureValue:
						step = Backtrack;
						CheckTimeout();
						// capture
						Tempcap = Stack[StackPos70++];
						Capture(2, Tempcap, Testpos);
						Tracker[--Trackerpos] = Tempcap;
						Tracker[--Trackerpos] = 3;
						CheckTimeout();
						// $ holds at the end of input or on a final '\n' just before it. For
						// name=val\n the value stops at 8 with end 9, so it passes and group 0
						// leaves out the newline. For a=b\nc=d it stops at 3 with end 7 and fails,
						// and every shorter value fails as well.
						if (Testpos < Runtextend - 1 || Testpos < Runtextend && Runtext[Testpos] != '\n') break;
						CheckTimeout();
						// capture
						Tempcap = Stack[StackPos70++];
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
						runstackpos = StackPos70;
						EnsureStorage();
						Trackerpos = runtrackpos;
						StackPos70 = runstackpos;
						Tracker = runtrack;
						Stack = runstack;
						switch (Tracker[Trackerpos++]) {
							case 1:
								CheckTimeout();
								StackPos70++;
								break;
							case 2:
								CheckTimeout();
								Testpos = Tracker[Trackerpos++];
								Remaining = Tracker[Trackerpos++];
								if (Remaining > 0) {
									Tracker[--Trackerpos] = Remaining - 1;
									Tracker[--Trackerpos] = Testpos - 1;
									Tracker[--Trackerpos] = 2;
								}
								step = CaptureKey;
								break;
							case 3:
								CheckTimeout();
								Stack[--StackPos70] = Tracker[Trackerpos++];
								Uncapture();
								break;
							case 4:
								CheckTimeout();
								// Gives back one value character and rechecks $ at the shorter
								// end.
								Testpos = Tracker[Trackerpos++];
								Remaining = Tracker[Trackerpos++];
								if (Remaining > 0) {
									Tracker[--Trackerpos] = Remaining - 1;
									Tracker[--Trackerpos] = Testpos - 1;
									Tracker[--Trackerpos] = 4;
								}
								step = CaptureValue;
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
	// With ^ anchored to the input start, only an attempt at runtextbeg can succeed; any later
	// start ends the scan by moving runtextpos to the end.
	if (runtextpos > runtextbeg)
	{
		runtextpos = runtextend;
		return false;
	}
	else
	  return true;
		}
		protected override void InitTrackCount() {
// Tells the base class how large to make the backtracking arrays for this runner.
runtrackcount = 9;
		}
	}

	internal class getIniValueFactory70 : RegexRunnerFactory {
		protected override RegexRunner CreateInstance() { return new getIniValueRunner70(); }
	}

	/// <summary>
	/// Custom Regex derived type for pattern <c>^(?&lt;key&gt;\w+)=(?&lt;value&gt;.*)$</c>.
	/// </summary>
	public class getIniValue : Regex {
		/// <summary>
		/// Regex constructor with internal matchtimeout.
		/// </summary>
		public getIniValue() {
			pattern = "^(?<key>\\w+)=(?<value>.*)$";
			roptions = RegexOptions.ExplicitCapture;
			internalMatchTimeout = TimeSpan.FromTicks(-10000L);
			factory = new getIniValueFactory70();
			// Maps the group names to numbers 1 and 2 so callers can read key and value by name;
			// capslist gives names by number.
			capnames = new System.Collections.Hashtable();
			capnames.Add("0", 0);
			capnames.Add("key", 1);
			capnames.Add("value", 2);
			capslist = new string[] {
			"0",
			"key",
			"value"
			};
			// Three capture slots: group 0, key and value.
			capsize = 3;
			InitializeReferences();
		}

		/// <summary>
		/// Regex constructor with user-defined matchtimeout.
		/// </summary>
		public getIniValue(TimeSpan matchTimeout) : this() {
			// Validation runs before the value replaces the infinite default set by the chained
			// constructor.
			ValidateMatchTimeout(matchTimeout);
			internalMatchTimeout = matchTimeout;
		}
	}
}
#pragma warning restore 1591
