/*
 * Lets the runner classes at the end match with an ordinary interpreted Regex that has the same
 * pattern and options. FindFirstChar searches from the current position and keeps that match. Go
 * copies its captures into the runner and moves the position past it.
 */
namespace IxvoTia.RegularExpression
{
	using System.Collections.Concurrent;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Runner für die vorkompilierten Regex-Klassen, deren generierter Matcher fehlt:
	/// das Muster der Regex wird interpretiert ausgewertet und seine Captures werden übernommen.
	/// </summary>
	internal abstract class InterpretedRegexRunner : RegexRunner
	{
		private static readonly ConcurrentDictionary<string, Regex> Interpretiert = new ConcurrentDictionary<string, Regex>();

		private Match _match;

		private Match MatchAb(int position)
		{
			// The key joins the numeric options and the pattern, so the same pattern with other
			// options gets its own cached Regex: options 1 and pattern a+ give the key 1:a+.
			Regex regex = Interpretiert.GetOrAdd((int)runregex.Options + ":" + runregex, key => new Regex(runregex.ToString(), runregex.Options));
			return regex.Match(runtext, position);
		}

		protected override bool FindFirstChar()
		{
			_match = MatchAb(runtextpos);
			if (!_match.Success)
			{
				runtextpos = runtextend;
				return false;
			}

			runtextpos = _match.Index;
			return true;
		}

		protected override void InitTrackCount()
		{
			runtrackcount = 1;
		}

		protected override void Go()
		{
			Match m = _match != null && _match.Index == runtextpos ? _match : MatchAb(runtextpos);
			_match = null;
			if (!m.Success || m.Index != runtextpos)
			{
				return;
			}

			foreach (Group gruppe in m.Groups)
			{
				// Numbers come from the original regex by group name, including the numeric names
				// of unnamed groups. Group 0 is skipped here and captured once below.
				int nummer = runregex.GroupNumberFromName(gruppe.Name);
				if (nummer > 0)
				{
					foreach (System.Text.RegularExpressions.Capture c in gruppe.Captures)
					{
						Capture(nummer, c.Index, c.Index + c.Length);
					}
				}
			}

			runtextpos = m.Index + m.Length;
			Capture(0, m.Index, runtextpos);
		}
	}

	internal class DataColumnNameParserRunner38 : InterpretedRegexRunner { }

	internal class LL12_RelationFieldParserRunner44 : InterpretedRegexRunner { }

	internal class SelectParser_NoQueriesRunner45 : InterpretedRegexRunner { }
}
