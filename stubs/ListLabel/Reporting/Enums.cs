// Stand-in für List & Label ab Version 20 (evrilix.Reporting): die Aufzählungen, die 008 nutzt.
// Die Werte sind eigene; Projektarten zählen wie in evrilix.ListLabel12, weil 008 sie über Zahlen
// zwischen den Generationen umwandelt.
using System;

namespace evrilix.Reporting
{
	public enum LlProject { Label = 1, List = 2, Card = 3 }

	public enum LlPrintMode { Print = 0, Preview = 1, Export = 2, ExportCustom = 2, Pdf = 7, Design = 5, PrintDialog = 8 }

	public enum LlBoxType { None = 0, NormalWait = 1 }

	public enum LlAutoMasterMode { AsFields = 0, AsVariables = 1 }

	[Flags]
	public enum LlDebug { None = 0, Enabled = 1, LogToFile = 2 }

	public enum LlExtensionType { Export = 1 }

	public enum LlFieldType { Text = 1, Numeric = 2, Numeric_Integer = 3, Date = 4, Boolean = 5, RTF = 6, Text_DenyWordWrap = 7, Drawing = 8 }

	public enum LlOptionString { ExportsAvailable }

	public enum LlParamType { String = 0, Bool = 1 }

	public enum LlPrintOptionString { Export = 0 }

	public enum LlPrinterIndex { Default = 0, Preview = 1, DefaultOff = 2 }

	public enum LlProjectParameter { }

	public enum LlProjectParameterType { Value = 0, FromApiParameter = 1 }

	public enum LlProjectParameterVisibility { Visible = 0, None = 1 }

	public enum LlViewerAction { Copy, Edit, OpenInNewWindow, Print, Refresh }

	public enum LlExpressionPart
	{
		Unknown, Boolean, String, Number, Date, Field, Function, UnaryOperatorSign, UnaryOperatorNegation,
		BinaryOperatorAdd, BinaryOperatorSubtract, BinaryOperatorMultiply, BinaryOperatorDivide, BinaryOperatorModulo,
		LogicalOperatorXor, LogicalOperatorOr, LogicalOperatorAnd,
		RelationEqual, RelationNotEqual, RelationGreaterThan, RelationGreaterThanOrEqual, RelationLessThan, RelationLessThanOrEqual
	}
}
