// Stand-in für evrilix.CSharpScript (nicht über eine Paketquelle erhältlich): der Übersetzungs-Cache und die
// Protokollierung der Skript-Engine, nur was 002 aufruft.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace evrilix.CSharpScript.Utilities
{
	/// <summary>Where compiled scripts are kept: one assembly per script text in <see cref="CacheFileLocation"/>,
	/// at most <see cref="CacheSize"/> of them. Without a location scripts are compiled in memory each time.</summary>
	public static class Cache
	{
		public static string CacheFileLocation { get; set; }
		public static int CacheSize { get; set; }

		/// <summary>Drops the oldest cached assemblies beyond <see cref="CacheSize"/> (0: no limit).</summary>
		internal static void Trim()
		{
			if (String.IsNullOrEmpty(CacheFileLocation) || CacheSize <= 0 || !Directory.Exists(CacheFileLocation))
				return;
			foreach (FileInfo alt in new DirectoryInfo(CacheFileLocation).GetFiles("*.dll").OrderByDescending(f => f.LastWriteTimeUtc).Skip(CacheSize))
			{
				try { alt.Delete(); }
				catch (IOException) { }
				catch (UnauthorizedAccessException) { }
			}
		}
	}

	/// <summary>The engine's log; it writes to the trace listeners while <see cref="ForceLogging"/> is set.</summary>
	public static class Logger
	{
		public static bool ForceLogging { get; set; }

		internal static void Log(string text)
		{
			if (ForceLogging)
				Trace.WriteLine("CSharpScript: " + text);
		}
	}
}
