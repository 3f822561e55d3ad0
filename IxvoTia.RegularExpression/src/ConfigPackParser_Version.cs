/*
 * Matches text of the form digit run, underscore, digit run, underscore, digit run, then
 * ".ConfigPack", and captures the three runs as major, minor and revision. The public Regex
 * subclass sets the pattern, group names and factory. The engine uses the factory to create the
 * runner, calls FindFirstChar to reach a candidate start, and then calls Go there. Go records
 * captures and advances runtextpos only on success.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace IxvoTia.RegularExpression
{
#pragma warning disable 1591

	internal class ConfigPackParser_VersionRunner37 : RegexRunner
	{
		private const string DigitClass = "\0\u0002\00:";

		private const string ConfigPackSuffix = ".ConfigPack";

		/// <summary>
		/// Each digit run is taken greedily with no backtracking. For "1_22_3.ConfigPack", major
		/// spans "1", minor spans "22", revision spans "3", and the match ends after the suffix. An
		/// empty run or a missing underscore returns with no capture.
		/// </summary>
		protected override void Go()
		{
			string runtext_local = base.runtext;
			int stringend = runtextend;
			int matchStart = runtextpos;
			CheckTimeout();

			int majorStart = matchStart;
			int majorEnd = MatchDigits(runtext_local, majorStart, stringend);
			CheckTimeout();
			if (majorEnd == majorStart || majorEnd >= stringend || runtext_local[majorEnd] != '_')
			{
				return;
			}

			int minorStart = majorEnd + 1;
			int minorEnd = MatchDigits(runtext_local, minorStart, stringend);
			CheckTimeout();
			if (minorEnd == minorStart || minorEnd >= stringend || runtext_local[minorEnd] != '_')
			{
				return;
			}

			int revisionStart = minorEnd + 1;
			int revisionEnd = MatchDigits(runtext_local, revisionStart, stringend);
			CheckTimeout();
			if (revisionEnd == revisionStart)
			{
				return;
			}

			// The remaining length is checked first so that CompareOrdinal never reads past
			// runtextend. For example, "7.Config" at the end of the text fails here.
			if (ConfigPackSuffix.Length > stringend - revisionEnd
				|| string.CompareOrdinal(runtext_local, revisionEnd, ConfigPackSuffix, 0, ConfigPackSuffix.Length) != 0)
			{
				return;
			}
			int matchEnd = revisionEnd + ConfigPackSuffix.Length;

			Capture(1, majorStart, majorEnd);
			Capture(2, minorStart, minorEnd);
			Capture(3, revisionStart, revisionEnd);
			Capture(0, matchStart, matchEnd);
			CheckTimeout();
			base.runtextpos = matchEnd;
		}

		/// <summary>
		/// Returns the first index at or after pos whose character is outside the class, or end.
		/// The result equals pos when no character matched.
		/// </summary>
		private static int MatchDigits(string text, int pos, int end)
		{
			while (pos < end && RegexRunner.CharInClass(text[pos], DigitClass))
			{
				pos++;
			}
			return pos;
		}

		/// <summary>
		/// The post-increment leaves the index one past the first class character found, so the
		/// decrement restores it before it is stored as the start.
		/// </summary>
		protected override bool FindFirstChar()
		{
			int textstart_local = runtextpos;
			string runtext_local = base.runtext;
			int pos_local;
			if ((pos_local = runtextend - textstart_local) > 0)
			{
				while (!RegexRunner.CharInClass(runtext_local[textstart_local++], "\0\u0002\00:"))
				{
					if (--pos_local <= 0)
					{
						base.runtextpos = textstart_local;
						return false;
					}
				}
				textstart_local--;
				base.runtextpos = textstart_local;
				return true;
			}
			return false;
		}

		protected override void InitTrackCount()
		{
			base.runtrackcount = 12;
		}
	}

	internal class ConfigPackParser_VersionFactory37 : RegexRunnerFactory
	{
		protected override RegexRunner CreateInstance()
		{
			return new ConfigPackParser_VersionRunner37();
		}
	}

#pragma warning restore 1591

	/// <summary>
	/// Extracts Versions from ConfigPack filenames.
	/// </summary>
	public class ConfigPackParser_Version : Regex
	{
		/// <summary>
		/// Extracts Versions from ConfigPack filenames.
		/// </summary>
		public ConfigPackParser_Version()
		{
			pattern = "(?<major>[0-9]+)_(?<minor>[0-9]+)_(?<revision>[0-9]+)\\.ConfigPack";
			roptions = RegexOptions.ExplicitCapture;
			internalMatchTimeout = TimeSpan.FromTicks(-10000L);
			factory = new ConfigPackParser_VersionFactory37();
			Hashtable hashtable = (capnames = new Hashtable());
			// These group numbers must agree with the Capture indices used in Go.
			hashtable.Add("major", 1);
			hashtable.Add("revision", 3);
			hashtable.Add("0", 0);
			hashtable.Add("minor", 2);
			capslist = new string[4] { "0", "major", "minor", "revision" };
			capsize = 4;
			InitializeReferences();
		}

		/// <summary>
		/// Extracts Versions from ConfigPack filenames.
		/// </summary>
		public ConfigPackParser_Version(TimeSpan matchTimeout)
			: this()
		{
			// The timeout is validated before it replaces the one set by this().
			ValidateMatchTimeout(matchTimeout);
			internalMatchTimeout = matchTimeout;
		}
	}
}
