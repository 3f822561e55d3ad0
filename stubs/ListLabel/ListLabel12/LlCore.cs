// Stand-in für List & Label 12 (evrilix.ListLabel12.LlCore): die Aufrufe der Engine, die die
// Komponente und der Druckadapter von 008 machen. Kein Layout und kein Designer: Optionen und
// Parameter werden gehalten; ein Druckauftrag sammelt Variablen (je Seite) und Felder (je
// Tabellenzeile) und schreibt sie beim Ende in die Ausgabedatei (siehe ReportOutput):
// Export nach Export.Path/Export.File des Ziels, Vorschau in den Vorschau-Ordner, Drucker in den
// Ordner TempPath. Jedes Feld und jede Variable gilt als im Bericht benutzt.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace evrilix.ListLabel12
{
	public class LlCore : IDisposable
	{
		const int WarningPageFull = -998;
		const int WarningRepeatData = -996;
		const short NfyDrawObject = 20;

		readonly Dictionary<LlOption, int> Options = new Dictionary<LlOption, int>();
		readonly Dictionary<LlOptionString, string> OptionStrings = new Dictionary<LlOptionString, string>();
		readonly Dictionary<int, string> NumberedOptionStrings = new Dictionary<int, string>();
		readonly Dictionary<LlPrintOption, int> PrintOptions = new Dictionary<LlPrintOption, int>();
		readonly Dictionary<string, string> XParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, string> ProjectParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, string> PrinterFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly List<KeyValuePair<string, string>> Variables = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, string>> ChartFields = new List<KeyValuePair<string, string>>();
		readonly List<string> Tables = new List<string>();
		readonly List<string> ChildTables = new List<string>();
		// Je Tabelle ihre Untertabellen mit der Relation (Untertabelle, Relation).
		readonly Dictionary<string, List<KeyValuePair<string, string>>> Relations = new Dictionary<string, List<KeyValuePair<string, string>>>();
		// Die Untertabellen der gerade gedruckten Zeile einer Wurzeltabelle, die noch folgen (die erste wird gedruckt).
		readonly Queue<KeyValuePair<string, string>> PendingChildTables = new Queue<KeyValuePair<string, string>>();
		readonly Dictionary<int, string> Expressions = new Dictionary<int, string>();
		readonly object Owner;

		LlCallbackHandler Callback;
		ReportOutput Output;
		LlPrintMode Mode;
		string PrintTarget = string.Empty;
		string PreviewPath;
		string MasterTable;
		int CurrentRootTable;
		string LastExpressionError = string.Empty;
		int NextExpression = 1;

		public LlCore(object owner)
		{
			Owner = owner;
			Handle = -1;
			TempPath = Path.GetTempPath();
			PrintOptions[LlPrintOption.OPTION_COPIES] = 1;
			PrintOptions[LlPrintOption.OPTION_COLLATE] = 1;
			PrintOptions[LlPrintOption.OPTION_TOCOPIES] = 1;
		}

		/// <summary>Job-Handle; -1, solange kein Job offen ist.</summary>
		public int Handle { get; private set; }
		public bool IsPrinting { get; private set; }
		public string FileNamePendingPrint { get; set; }
		public string TempPath { get; set; }

		/// <summary>Die zuletzt geschriebene Ausgabedatei (leer, solange keine geschrieben wurde).</summary>
		public string LastOutputFile { get; private set; }

		#region Job und Optionen
		public void LlJobOpen(int language) { Handle = 1; }
		public void LlJobOpenLCID(int lcid) { Handle = 1; }
		public void LlJobClose() { Handle = -1; }
		public void Dispose() { LlJobClose(); }
		public void LlSetDebug(LlDebug debug) { Debug = debug; }
		public LlDebug Debug { get; private set; }
		public void LlSetNotificationCallback(LlCallbackHandler callback) { Callback = callback; }
		public void LlSetDlgboxMode(int mode) { Options[LlOption.WINDOWSXP_DIALOG_MODE] = mode; }

		public int LlGetOption(LlOption option) { return Options.TryGetValue(option, out int v) ? v : 0; }
		public void LlSetOption(LlOption option, int value) { Options[option] = value; }
		public void LlSetOption(int option, int value) { Options[(LlOption)option] = value; }
		public string LlGetOptionString(LlOptionString option)
		{
			if (option == LlOptionString.ExportsAvailable)
				return "PDF;XLS;HTML;TXT;MSFAX";
			return OptionStrings.TryGetValue(option, out string v) ? v : string.Empty;
		}
		public void LlSetOptionString(LlOptionString option, string value) { OptionStrings[option] = value; }
		/// <summary>Option mit Nummer (z.B. Feld-Übersetzungen "Anzeige=Name"); gehalten, ohne Wirkung auf die Ausgabe.</summary>
		public void LlSetOptionString(int option, string value) { NumberedOptionStrings[option] = value; }

		public int LlPrintGetOption(LlPrintOption option) { return PrintOptions.TryGetValue(option, out int v) ? v : 0; }
		public void LlPrintSetOption(LlPrintOption option, int value) { PrintOptions[option] = value; }
		public void LlPrintSetOptionString(LlPrintOptionString option, string value) { PrintTarget = value ?? string.Empty; }

		public void LlXSetParameter(LlExtensionType type, string target, string key, string value) { XParameters[target + "|" + key] = value; }
		public string LlXGetParameter(LlExtensionType type, string target, string key)
		{
			return XParameters.TryGetValue(target + "|" + key, out string v) ? v : string.Empty;
		}

		public void LlSetDefaultProjectParameter(string name, string value, LlProjectParameterFlag flags) { ProjectParameters[name] = value; }
		/// <summary>Ein Projektparameter (z.B. LL.MAIL.To), ausgewertet wie ein Ausdruck (LlExprEvaluateVar); null, wenn er fehlt.</summary>
		public string LlPrintGetProjectParameter(string name, bool evaluated)
		{
			if (!ProjectParameters.TryGetValue(name, out string value) || !evaluated)
				return value;
			int h = LlExprParse(value, true);
			try { return Convert.ToString(LlExprEvaluateVar(h), System.Globalization.CultureInfo.InvariantCulture); }
			finally { LlExprFree(h); }
		}
		#endregion

		#region Designer, Vorschau, Drucker: ohne Oberfläche
		/// <summary>Der Designer ist nicht nachgebildet: der Bericht bleibt, wie er ist.</summary>
		public void LlDefineLayout(IntPtr window, string title, LlProject projectType, string projectFile) { FileNamePendingPrint = projectFile; }
		public void LlDesignerProhibitAction(int menuId) { }
		public void LlDesignerProhibitEditingObject(string objectName) { }
		public void LlViewerProhibitAction(int menuId) { }
		/// <summary>Keine Dateiauswahl: der übergebene Bericht gilt.</summary>
		public void LlSelectFileDlgTitleEx(IntPtr window, string title, LlProject projectType, ref string projectFile) { }
		/// <summary>Kein Druckoptionen-Dialog: die gesetzten Optionen gelten.</summary>
		public void LlPrintOptionsDialog(IntPtr window, string title) { }
		public void LlCreateSketch(LlProject projectType, string projectFile) { }
		public void LlPreviewSetTempPath(string path) { PreviewPath = path; }
		/// <summary>Die Vorschau ist die geschriebene Datei; es gibt kein Vorschaufenster.</summary>
		public void LlPreviewDisplay(string projectFile, string tempPath, IntPtr window) { }
		/// <summary>Die Vorschaudatei bleibt liegen, damit man sie lesen kann.</summary>
		public void LlPreviewDeleteFiles(string projectFile, string tempPath) { }

		/// <summary>Merkt sich den Drucker je Bericht und Index (statt einer Druckerdatei).</summary>
		public void LlSetPrinterInPrinterFile(LlProject projectType, string projectFile, LlPrinterIndex index, PrinterSettings settings)
		{
			PrinterFiles[projectFile + "|" + index] = settings == null ? null : settings.PrinterName;
		}

		public void LlPrintGetPrinterInfo(ref string printerName, ref string portName)
		{
			printerName = PrintTarget;
			portName = Output == null ? string.Empty : OutputFileName();
		}
		#endregion

		#region Datenbindung
		public void LlDbAddTable(string table)
		{
			if (table == null) { Tables.Clear(); ChildTables.Clear(); Relations.Clear(); return; }
			if (!Tables.Contains(table)) Tables.Add(table);
		}
		public void LlDbAddTableRelation(string childTable, string parentTable, string relation)
		{
			if (!ChildTables.Contains(childTable)) ChildTables.Add(childTable);
			if (!Relations.ContainsKey(parentTable)) Relations[parentTable] = new List<KeyValuePair<string, string>>();
			Relations[parentTable].Add(new KeyValuePair<string, string>(childTable, relation));
		}
		public void LlDbAddTableSortOrder(string table, string sortOrder, string displayName) { }
		public void LlDbSetMasterTable(string table) { MasterTable = table; }

		/// <summary>Ohne Layout druckt der Stand-in jede Tabelle, die keine Untertabelle ist (außer der Master-Tabelle).</summary>
		List<string> RootTables
		{
			get { return Tables.Where(t => !ChildTables.Contains(t) && t != MasterTable).ToList(); }
		}
		public int LlPrintDbGetRootTableCount() { return RootTables.Count; }
		public string LlPrintDbGetCurrentTable() { return LlPrintDbGetCurrentTable(false); }
		public string LlPrintDbGetCurrentTable(bool completeName)
		{
			if (PendingChildTables.Count > 0)
				return PendingChildTables.Peek().Key;
			var roots = RootTables;
			return CurrentRootTable < roots.Count ? roots[CurrentRootTable] : string.Empty;
		}
		/// <summary>Die Relation der Untertabelle, die gerade zu einer Zeile gedruckt wird (sonst leer).</summary>
		public string LlPrintDbGetCurrentTableRelation() { return PendingChildTables.Count > 0 ? PendingChildTables.Peek().Value : string.Empty; }
		public string LlPrintDbGetCurrentTableSortOrder() { return string.Empty; }
		#endregion

		#region Variablen und Felder
		public void LlDefineVariableStart() { Variables.Clear(); }
		public void LlDefineVariableExt(string name, string value, LlFieldType fieldType) { Set(Variables, name, value); }
		public void LlDefineVariableExtHandle(string name, IntPtr value, LlFieldType fieldType) { Set(Variables, name, value.ToString()); }
		public void LlDefineFieldStart() { Fields.Clear(); }
		public void LlDefineFieldExt(string name, string value, LlFieldType fieldType) { Set(Fields, name, value); }
		public void LlDefineFieldExtHandle(string name, IntPtr value, LlFieldType fieldType) { Set(Fields, name, value.ToString()); }
		public void LlDefineChartFieldStart() { ChartFields.Clear(); }
		public void LlDefineChartFieldExt(string name, string value, LlFieldType fieldType) { Set(ChartFields, name, value); }
		public bool LlPrintIsVariableUsed(string name) { return true; }
		public bool LlPrintIsFieldUsed(string name) { return true; }
		public bool LlPrintIsChartFieldUsed(string name) { return true; }
		public void LlPrintDeclareChartRow(LlDeclareChartRow mode) { }

		static void Set(List<KeyValuePair<string, string>> list, string name, string value)
		{
			int i = list.FindIndex(p => p.Key == name);
			if (i >= 0) list[i] = new KeyValuePair<string, string>(name, value);
			else list.Add(new KeyValuePair<string, string>(name, value));
		}
		#endregion

		#region Ausdrücke
		/// <summary>Ein Ausdruck ist hier ein Variablen- oder Feldname oder ein Literal in Anführungszeichen.</summary>
		public int LlExprParse(string expression, bool includeFields)
		{
			LastExpressionError = string.Empty;
			int h = NextExpression++;
			Expressions[h] = expression ?? string.Empty;
			return h;
		}
		public object LlExprEvaluateVar(int expression)
		{
			string e = Expressions.TryGetValue(expression, out string s) ? s.Trim() : string.Empty;
			if (e.Length >= 2 && (e[0] == '"' || e[0] == '\'') && e[e.Length - 1] == e[0])
				return e.Substring(1, e.Length - 2);
			foreach (var list in new[] { Fields, Variables })
			{
				int i = list.FindIndex(p => p.Key == e);
				if (i >= 0) return list[i].Value;
			}
			if (double.TryParse(e, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d))
				return d;
			LastExpressionError = "Unbekannter Ausdruck: " + e;
			return string.Empty;
		}
		public void LlExprFree(int expression) { Expressions.Remove(expression); }
		public string LlExprError() { return LastExpressionError; }
		#endregion

		#region Drucken
		public void LlPrintWithBoxStart(LlProject projectType, string projectFile, LlPrintMode printMode, LlBoxType boxType, IntPtr window, string title)
		{
			if (IsPrinting)
				throw new InvalidOperationException("Es läuft schon ein Druckauftrag.");
			Mode = printMode;
			CurrentRootTable = 0;
			PendingChildTables.Clear();
			FileNamePendingPrint = projectFile;
			IsPrinting = true;
			Output = new ReportOutput(projectFile);
		}

		public void LlPrintSetBoxText(string text, int percent) { }

		/// <summary>
		/// Beginnt eine Seite mit den aktuellen Variablen; es gibt keinen Seitenüberlauf. Die Seite „zeichnet“ ein Objekt: der
		/// Rückruf NFY_DRAWOBJECT, in dem der Aufrufer z.B. die Projektparameter der E-Mail liest.
		/// </summary>
		public bool LlPrint()
		{
			if (Output != null)
			{
				Output.Page(Variables);
				DrawObject();
			}
			return true;
		}

		void DrawObject()
		{
			if (Callback == null)
				return;
			// Ohne Namen: die Komponente schreibt die Struktur zurück und gibt dabei die alte Zeichenkette frei (mit einem
			// Namen brach der Prozess unter Mono mit „free(): invalid pointer“ ab).
			var obj = new LlObject { lStructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(LlObject)) };
			IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(obj.lStructSize);
			try
			{
				System.Runtime.InteropServices.Marshal.StructureToPtr(obj, p, false);
				Callback(NfyDrawObject, p, 0);
				System.Runtime.InteropServices.Marshal.DestroyStructure(p, typeof(LlObject));
			}
			finally { System.Runtime.InteropServices.Marshal.FreeHGlobal(p); }
		}

		/// <summary>
		/// Schreibt eine Zeile mit den aktuellen Feldern. Hat die Wurzeltabelle Untertabellen (z.B. die Positionen eines Belegs),
		/// fordert sie danach deren Zeilen an, eine Untertabelle nach der anderen.
		/// </summary>
		public int LlPrintFields()
		{
			if (Output != null)
				Output.Row(LlPrintDbGetCurrentTable(), Fields);
			if (PendingChildTables.Count == 0 && Relations.TryGetValue(LlPrintDbGetCurrentTable(), out var children))
			{
				foreach (var child in children)
					PendingChildTables.Enqueue(child);
				return WarningRepeatData;
			}
			return 0;
		}

		/// <summary>Schließt die aktuelle Tabelle; folgt eine weitere Wurzeltabelle, wird sie angefordert.</summary>
		public int LlPrintFieldsEnd()
		{
			if (PendingChildTables.Count > 0)
			{
				PendingChildTables.Dequeue();
				return PendingChildTables.Count > 0 ? WarningRepeatData : 0;
			}
			if (CurrentRootTable + 1 < RootTables.Count)
			{
				CurrentRootTable++;
				return WarningRepeatData;
			}
			return 0;
		}

		public void LlPrintResetProjectState() { CurrentRootTable = 0; PendingChildTables.Clear(); }

		public void LlPrintEnd() { LlPrintEnd(0); }

		public void LlPrintEnd(int pages)
		{
			if (!IsPrinting)
				return;
			IsPrinting = false;
			var output = Output;
			Output = null;
			output.Target = IsExport ? PrintTarget : Mode.ToString();
			string file = OutputFileName(output);
			output.WriteTo(file);
			LastOutputFile = file;
		}

		string OutputFileName() { return OutputFileName(Output); }

		/// <summary>Ein Export: als Export gedruckt, oder normal gedruckt mit einem Exportziel (PDF, XLS ...).</summary>
		bool IsExport
		{
			get { return Mode == LlPrintMode.Export || (Mode == LlPrintMode.Normal && !string.IsNullOrEmpty(PrintTarget)); }
		}

		/// <summary>Die Datei, die der Aufrufer für das Ziel genannt hat.</summary>
		string OutputFileName(ReportOutput output)
		{
			string name = Path.GetFileNameWithoutExtension(output.ProjectFile);
			if (string.IsNullOrEmpty(name)) name = "Bericht";
			if (IsExport)
			{
				string path = LlXGetParameter(LlExtensionType.Export, PrintTarget, "Export.Path");
				string file = LlXGetParameter(LlExtensionType.Export, PrintTarget, "Export.File");
				if (string.IsNullOrEmpty(file)) file = name + "." + (output.AsCsv ? "csv" : "txt");
				return Path.Combine(string.IsNullOrEmpty(path) ? TempPath : path, file);
			}
			if (Mode == LlPrintMode.Preview || Mode == LlPrintMode.PreviewControl || Mode == LlPrintMode.WYSIWYG)
				return Path.Combine(string.IsNullOrEmpty(PreviewPath) ? TempPath : PreviewPath, name + ".ll.txt");
			return Path.Combine(TempPath, name + ".druck.txt");
		}
		#endregion
	}
}
