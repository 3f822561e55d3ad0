// Stand-in für List & Label 12 (evrilix.ListLabel12): die Aufzählungen, die 008 nutzt. Die Werte
// sind eigene; wo der Code rechnet (Projektart & 15, Vorschau-Steuerelement 513), passen sie dazu.
using System;

namespace evrilix.ListLabel12
{
	/// <summary>
	/// Declares plain int-backed enumerations, in which many members share one value under two
	/// spellings. For example, LIST and List are both 2, so turning such a value back into a name
	/// can give either spelling. In LlProject, the flags DATACHANGE (0x100) and
	/// AUTODETECT_DIRECTORY (0x200) lie above the low four bits. So LIST combined with DATACHANGE
	/// gives 0x102, and masking that with 15 returns 2, which is LIST.
	/// </summary>
	public enum LlProject { LABEL = 1, Label = 1, LIST = 2, List = 2, CARD = 3, Card = 3, DATACHANGE = 0x100, AUTODETECT_DIRECTORY = 0x200 }

	public enum LlPrintMode { Normal = 0, Print = 2, PREVIEW = 1, Preview = 1, Export = 2, DESTINATION_EXPORT = 2, PrintToFax = 3, ArchivePrintToPrinter = 4, Designer = 5, WYSIWYG = 6, PrintToPrinter = 7, PreviewControl = 513 }

	public enum LlBoxType { None = 0, NOBOX = 0, NormalWait = 1, BOX_WITH_CANCEL = 2, SIZE_MARQUEE = 3 }

	public enum LlAutoMasterMode { AsFields = 0, AsVariables = 1, MASTER_ONLY = 2, DETAIL_RANGE = 3, PROJECT_NODATA = 4 }

	public enum LlDebug { None = 0, OFF = 0, Enabled = 1, ON = 1, LogToFile = 2, LOG_TO_FILE = 2 }

	public enum LlDeclareChartRow { LL_DECLARECHARTROW_FOR_OBJECTS = 1, LL_TABLE_ROW_CONTINUE = 2 }

	public enum LlDialog3DText { OFF = 0, ON = 1 }

	public enum LlDialogBitmapButton { OFF = 0, ON = 1 }

	public enum LlDialogFrame { PLAIN = 0, RAISED = 1 }

	public enum LlDialogMode { LL_DLGMODE_31 = 0, LL_DLGMODE_95_UP = 1 }

	public enum LlExtensionType { EXPORT = 1, Export = 1 }

	public enum LlFieldType { Text = 1, LL_FIELDTYPE_TEXT = 1, Numeric = 2, Numeric_Integer = 3, Date = 4, Boolean = 5, RTF = 6, Text_DenyWordWrap = 7, Drawing = 8, LL_FIELDTYPE_USEROBJ = 9, LL_FIELDTYPE_USEROBJ_NODIALOG = 10 }

	public enum LlLanguage { DEFAULT = -1 }

	public enum LlNewExpressions { NEW_EXPR_OFF = 0, NEW_EXPR_ON = 1 }

	public enum LlOption
	{
		ADDVARSTOFIELDS, AUTOMULTIPAGE, CODE_EXPRSEP, CODE_LOCKNEXT, CODE_PHSPACE, CODE_TAB, CODE_TEXTQUOTE, COMPRESSSTORAGE, CONVERTCRLF,
		CREATEINFO, DELAYCELLPRINT, EMFRESOLUTION, FORCEBARCODESIZES, FREE_CHART_FIELDS, HEIGHTALLCHARS, HELPAVAILABLE, HOSTPRINT,
		INTERCHARJUSTIFY, LLXBASEPOINTER, MEASURE, MULTIPLETABLELINES, NEWEXPRESSIONS, NOPRINTJOBTRACKING, OFNDIALOGSTYLEEXPLORER,
		PRW_VORZOOM, RECTVORCX, RECTVORCY, RECTVORLX, RECTVORLY, RTF_VERSION, SMARTSPACEMODE, SORTVARFIELD, SUPPORTEDITFILEPART,
		SUPPRESSNOTABLECHECK, SUPPRESSPARAMETERCHECK, TABLECOLORING, TABSTOP, UNIT, USE_NEWSTORAGE, VARSCASESENSITIVE,
		WINDOWSXP_DIALOG_MODE, XLATVARNAMES
	}

	public enum LlOptionString { DEBUGLOGFILENAME, LICENSINGINFO, PROJECTPASSWORD, ExportsAvailable }

	public enum LlParamType { String = 0, Bool = 1 }

	public enum LlPrintOption { OPTION_COPIES, OPTION_COLLATE, OPTION_TOCOPIES, OPTION_CURRENTPAGE, OPTION_SHOWSTANDARDPRINTOPTIONS, DLGPRINT_PREVIEW_CHECK, Offset }

	public enum LlPrintOptionString { PRINTTARGET = 0, Export = 0 }

	public enum LlPrinterIndex { Default = 0, Preview = 1, DefaultOff = 2 }

	public enum LlProjectParameterFlag { LlTypeChar = 0, LlTypeEval = 1 }

	public enum LlStorageSystem { OLD_STORAGE = 0, NEW_STORAGE = 1 }

	public enum LlTabStop { DELETE = 0, EXPAND = 1 }

	public enum LlTableColoring { COLORING_NONE = 0, COLORING_DESIGNER = 1 }

	public enum LlUnits { U100 = 0, U1000 = 1 }

	public enum LlHelpType { HELP_CONTEXT = 1, HELP_INDEX = 3 }
}
