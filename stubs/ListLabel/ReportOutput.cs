// Stand-in für List & Label: was ein Druckauftrag der Engine übergibt (Variablen je Seite,
// Felder je Tabellenzeile), schreibt dieser Stand-in als Klartext in die Ausgabedatei; eine
// Tabellen-Ausgabe (Excel-Export) als CSV. Kein Layout, keine Seitenumbrüche, kein Designer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace evrilix
{
	/// <summary>Sammelt die Daten eines Druckauftrags und schreibt sie in eine Datei.</summary>
	internal sealed class ReportOutput
	{
		readonly StringBuilder Text = new StringBuilder();
		readonly List<string> CsvHeader = new List<string>();
		readonly List<string[]> CsvRows = new List<string[]>();

		public ReportOutput(string ProjectFile)
		{
			this.ProjectFile = ProjectFile ?? string.Empty;
			Target = string.Empty;
		}

		public string ProjectFile { get; private set; }
		/// <summary>Das Ziel (PDF, XLS ... oder die Druckart); steht erst beim Schreiben fest.</summary>
		public string Target { get; set; }
		public int Pages { get; private set; }
		public int Rows { get; private set; }

		/// <summary>Eine CSV-Datei statt Klartext (Tabellen-Export).</summary>
		public bool AsCsv
		{
			get { return Target.Equals("XLS", StringComparison.OrdinalIgnoreCase) || Target.Equals("CSV", StringComparison.OrdinalIgnoreCase) || Target.Equals("TXT", StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>Eine neue Seite mit den Variablen, die gerade gelten.</summary>
		public void Page(IEnumerable<KeyValuePair<string, string>> Variables)
		{
			Pages++;
			Text.AppendLine();
			Text.AppendLine("[Seite " + Pages + "]");
			foreach (var v in Variables)
				Text.AppendLine(v.Key + " = " + v.Value);
		}

		/// <summary>Eine Tabellenzeile mit den Feldern, die gerade gelten.</summary>
		public void Row(string Table, IList<KeyValuePair<string, string>> Fields)
		{
			Rows++;
			Text.AppendLine();
			Text.AppendLine("[Zeile " + Rows + (string.IsNullOrEmpty(Table) ? "" : " " + Table) + "]");
			foreach (var f in Fields)
				Text.AppendLine(f.Key + " = " + f.Value);

			foreach (var f in Fields)
				if (!CsvHeader.Contains(f.Key))
					CsvHeader.Add(f.Key);
			var values = new string[CsvHeader.Count];
			foreach (var f in Fields)
				values[CsvHeader.IndexOf(f.Key)] = f.Value;
			CsvRows.Add(values);
		}

		public string Content
		{
			get
			{
				if (!AsCsv)
					return "Bericht: " + Path.GetFileName(ProjectFile) + Environment.NewLine + "Ausgabe: " + Target + Environment.NewLine + Text;
				var csv = new StringBuilder();
				csv.AppendLine(string.Join(";", CsvHeader.Select(Quote)));
				foreach (var r in CsvRows)
					csv.AppendLine(string.Join(";", Enumerable.Range(0, CsvHeader.Count).Select(i => Quote(i < r.Length ? r[i] : null))));
				return csv.ToString();
			}
		}

		static string Quote(string Value)
		{
			Value = Value ?? string.Empty;
			return Value.IndexOfAny(new[] { ';', '"', '\r', '\n' }) >= 0 ? "\"" + Value.Replace("\"", "\"\"") + "\"" : Value;
		}

		public void WriteTo(string FileName)
		{
			string dir = Path.GetDirectoryName(FileName);
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllText(FileName, Content, Encoding.UTF8);
		}
	}
}
