// Stand-in für List & Label 12 (evrilix.ListLabel12): Ereignisdaten und Delegaten der
// Komponente. Die Rückruf-Ereignisse (Zeichnen, Menüs, Vorschau ...) löst der Stand-in nicht aus:
// er hat keine Oberfläche und kein Layout; sie halten nur die Daten, mit denen die Komponente sie baut.
// Ausnahme: je Seite ein DrawObject (LlCore.LlPrint), in dem der Druckadapter die Empfänger der E-Mail liest.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace evrilix.ListLabel12
{
	/// <summary>
	/// Declares one handler delegate per event and the data each event carries. Most callback data
	/// derives from CallbackEventArgs&lt;T&gt;, which keeps the engine structure in the public
	/// field CallbackData. Because T is a struct held in a field, setters such as
	/// EditUserObjectEventArgs.Parameters change only the copy inside that object. A caller must
	/// therefore read CallbackData back from the same object afterwards. DrawUserObjectEventArgs
	/// creates its Graphics from hPaintDC on first access and releases it in Dispose, so it should
	/// be disposed after drawing. The base Dispose does nothing. Menu, help and viewer data derive
	/// from WindowEventArgs, where a handler sets IsProcessed. AutoDefineDataItemEventArgs starts
	/// with DisplayName equal to Name. VariableHelpTextEventArgs starts with an empty HelpText.
	/// </summary>
	public delegate int LlCallbackHandler(short nMsg, IntPtr lParam, int lUserParam);

	public delegate void AutoDefineElementHandler(object sender, AutoDefineElementEventArgs e);
	public delegate void AutoDefineDataItemHandler(object sender, AutoDefineDataItemEventArgs e);
	public delegate void AutoDefineNewLineHandler(object sender, AutoDefineNewLineEventArgs e);
	public delegate void AutoDefineNewPageHandler(object sender, AutoDefineNewPageEventArgs e);
	public delegate void DefineFieldsHandler(object sender, DefineElementsEventArgs e);
	public delegate void DefineVariablesHandler(object sender, DefineElementsEventArgs e);
	public delegate void DefinePrintOptionsHandler(object sender, EventArgs e);
	public delegate void DrawUserObjectHandler(object sender, DrawUserObjectEventArgs e);
	public delegate void EditUserObjectHandler(object sender, EditUserObjectEventArgs e);
	public delegate void DrawTableLineHandler(object sender, DrawTableLineEventArgs e);
	public delegate void DrawTableFieldHandler(object sender, DrawTableFieldEventArgs e);
	public delegate void EvaluateHandler(object sender, EvaluateEventArgs e);
	public delegate void DrawObjectHandler(object sender, DrawObjectEventArgs e);
	public delegate void DrawPageHandler(object sender, DrawPageEventArgs e);
	public delegate void DrawProjectHandler(object sender, DrawProjectEventArgs e);
	public delegate void ShowHelpHandler(object sender, ShowHelpEventArgs e);
	public delegate void EnableMenuHandler(object sender, EnableMenuEventArgs e);
	public delegate void ModifyMenuHandler(object sender, ModifyMenuEventArgs e);
	public delegate void SelectMenuHandler(object sender, SelectMenuEventArgs e);
	public delegate void ViewerButtonStateHandler(object sender, ViewerButtonStateEventArgs e);
	public delegate void ViewerButtonClickedHandler(object sender, ViewerButtonClickedEventArgs e);
	public delegate void VariableHelpTextHandler(object sender, VariableHelpTextEventArgs e);
	public delegate void InfoMeterHandler(object sender, InfoMeterEventArgs e);
	public delegate void HostPrinterHandler(object sender, HostPrinterEventArgs e);
	public delegate void ExpressionErrorHandler(object sender, ExpressionErrorEventArgs e);
	public delegate void ChangeDCPropertiesCreateHandler(object sender, ChangeDCPropertiesCreateEventArgs e);
	public delegate void ChangeDCPropertiesDocHandler(object sender, ChangeDCPropertiesDocEventArgs e);
	public delegate void ChangeDCPropertiesPageHandler(object sender, ChangeDCPropertiesPageEventArgs e);
	public delegate void PrintJobInfoHandler(object sender, PrintJobInfoEventArgs e);
	public delegate void SaveFilenameHandler(object sender, SaveFilenameEventArgs e);
	public delegate void FailsFilterHandler(object sender, EventArgs e);

	/// <summary>Ein Feld oder eine Variable im gebundenen Modus: Name und Wert lassen sich ändern oder unterdrücken.</summary>
	public class AutoDefineElementEventArgs : EventArgs
	{
		public AutoDefineElementEventArgs(bool isDesignMode, string name, object value, int progressPercent)
		{
			IsDesignMode = isDesignMode;
			Name = name;
			Value = value;
			ProgressPercent = progressPercent;
		}

		public bool IsDesignMode { get; private set; }
		public string Name { get; set; }
		public object Value { get; set; }
		public int ProgressPercent { get; set; }
		public bool Suppress { get; set; }
	}

	/// <summary>Eine Tabelle, Relation oder Sortierung im gebundenen Modus.</summary>
	public class AutoDefineDataItemEventArgs : EventArgs
	{
		public AutoDefineDataItemEventArgs(string parentName, string name)
		{
			ParentName = parentName;
			Name = name;
			DisplayName = name;
		}

		public string ParentName { get; private set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public bool Suppress { get; set; }
	}

	public class AutoDefineNewLineEventArgs : EventArgs
	{
		public AutoDefineNewLineEventArgs(bool isDesignMode) { IsDesignMode = isDesignMode; }
		public bool IsDesignMode { get; private set; }
	}

	public class AutoDefineNewPageEventArgs : EventArgs
	{
		public AutoDefineNewPageEventArgs(bool isDesignMode) { IsDesignMode = isDesignMode; }
		public bool IsDesignMode { get; private set; }
	}

	/// <summary>Variablen oder Felder des nächsten Datensatzes definieren (ungebundener Modus).</summary>
	public class DefineElementsEventArgs : EventArgs
	{
		/// <summary>Fortschritt in Prozent; als Feld, weil die Komponente ihn per ref weiterreicht.</summary>
		public int _ProgressPercent;

		public DefineElementsEventArgs(object userData, bool isDesignMode, int progressPercent, bool isLastRecord, bool resetProjectState)
		{
			UserData = userData;
			IsDesignMode = isDesignMode;
			_ProgressPercent = progressPercent;
			IsLastRecord = isLastRecord;
			ResetProjectState = resetProjectState;
		}

		public object UserData { get; private set; }
		public bool IsDesignMode { get; private set; }
		public int ProgressPercent { get { return _ProgressPercent; } set { _ProgressPercent = value; } }
		public bool IsLastRecord { get; set; }
		public bool ResetProjectState { get; set; }
	}

	public class ExpressionErrorEventArgs : EventArgs
	{
		public ExpressionErrorEventArgs(string errorText) { ErrorText = errorText; }
		public string ErrorText { get; private set; }
	}

	public class SaveFilenameEventArgs : EventArgs
	{
		public SaveFilenameEventArgs(string fileName) { FileName = fileName; }
		public string FileName { get; private set; }
	}

	public class VariableHelpTextEventArgs : EventArgs
	{
		public VariableHelpTextEventArgs(string variable) { Variable = variable; HelpText = string.Empty; }
		public string Variable { get; private set; }
		public string HelpText { get; set; }
	}

	/// <summary>Gemeinsame Basis der Rückruf-Ereignisse, die eine Struktur der Engine tragen.</summary>
	public abstract class CallbackEventArgs<T> : EventArgs, IDisposable where T : struct
	{
		protected CallbackEventArgs(T data) { CallbackData = data; }
		public T CallbackData;
		public virtual void Dispose() { }
	}

	public class DrawUserObjectEventArgs : CallbackEventArgs<LlDrawUserObj>
	{
		Graphics m_Graphics;
		public DrawUserObjectEventArgs(LlDrawUserObj data) : base(data) { }
		public string Name { get { return CallbackData.pszName; } }
		public string Contents { get { return CallbackData.pszContents; } }
		public string Parameters { get { return CallbackData.pszParameters; } }
		public Rectangle ClipRectangle { get { return CallbackData.rcPaint; } }
		public Graphics Graphics { get { return m_Graphics ?? (m_Graphics = Graphics.FromHdc(CallbackData.hPaintDC)); } }
		public override void Dispose() { if (m_Graphics != null) m_Graphics.Dispose(); }
	}

	public class EditUserObjectEventArgs : CallbackEventArgs<LlEditUserObj>
	{
		public EditUserObjectEventArgs(LlEditUserObj data) : base(data) { }
		public string Name { get { return CallbackData.pszName; } }
		public string Parameters { get { return CallbackData.pszParameters; } set { CallbackData.pszParameters = value; } }
	}

	public class DrawTableLineEventArgs : CallbackEventArgs<LlTableLine> { public DrawTableLineEventArgs(LlTableLine data) : base(data) { } }
	public class DrawTableFieldEventArgs : CallbackEventArgs<LlTableField> { public DrawTableFieldEventArgs(LlTableField data) : base(data) { } }
	public class EvaluateEventArgs : CallbackEventArgs<LlExtFct> { public EvaluateEventArgs(LlExtFct data) : base(data) { } }
	public class DrawPageEventArgs : CallbackEventArgs<LlPage> { public DrawPageEventArgs(LlPage data) : base(data) { } }
	public class DrawProjectEventArgs : CallbackEventArgs<LlProjectStruct> { public DrawProjectEventArgs(LlProjectStruct data) : base(data) { } }
	public class InfoMeterEventArgs : CallbackEventArgs<LlMeterInfo> { public InfoMeterEventArgs(LlMeterInfo data) : base(data) { } }
	public class PrintJobInfoEventArgs : CallbackEventArgs<LlPrintJobInfo> { public PrintJobInfoEventArgs(LlPrintJobInfo data) : base(data) { } }
	public class ChangeDCPropertiesCreateEventArgs : CallbackEventArgs<LlPrinter> { public ChangeDCPropertiesCreateEventArgs(LlPrinter data) : base(data) { } }
	public class ChangeDCPropertiesDocEventArgs : CallbackEventArgs<LlPrinter> { public ChangeDCPropertiesDocEventArgs(LlPrinter data) : base(data) { } }
	public class ChangeDCPropertiesPageEventArgs : CallbackEventArgs<LlPrinter> { public ChangeDCPropertiesPageEventArgs(LlPrinter data) : base(data) { } }

	public class DrawObjectEventArgs : CallbackEventArgs<LlObject>
	{
		public DrawObjectEventArgs(LlObject data) : base(data) { }
		public bool HideObject { get; set; }
	}

	public class HostPrinterEventArgs : CallbackEventArgs<LlPrinter>
	{
		public HostPrinterEventArgs(LlPrinter data) : base(data) { }
		public int ResultValue { get; set; }
	}

	/// <summary>Basis der Designer- und Vorschau-Meldungen mit Fenster.</summary>
	public abstract class WindowEventArgs : EventArgs
	{
		protected WindowEventArgs(IWin32Window window) { Window = window; }
		public IWin32Window Window { get; private set; }
		public bool IsProcessed { get; set; }
	}

	public class ShowHelpEventArgs : WindowEventArgs
	{
		public ShowHelpEventArgs(LlHelpType type, int context, IWin32Window window) : base(window) { Type = type; Context = context; }
		public LlHelpType Type { get; private set; }
		public int Context { get; private set; }
	}

	public class EnableMenuEventArgs : WindowEventArgs
	{
		public EnableMenuEventArgs(IntPtr menu, IWin32Window window) : base(window) { Menu = menu; }
		public IntPtr Menu { get; private set; }
	}

	public class ModifyMenuEventArgs : WindowEventArgs
	{
		public ModifyMenuEventArgs(IntPtr menu, IWin32Window window) : base(window) { Menu = menu; }
		public IntPtr Menu { get; private set; }
	}

	public class SelectMenuEventArgs : WindowEventArgs
	{
		public SelectMenuEventArgs(int menuId, IWin32Window window) : base(window) { MenuId = menuId; }
		public int MenuId { get; private set; }
	}

	public class ViewerButtonClickedEventArgs : WindowEventArgs
	{
		public ViewerButtonClickedEventArgs(int buttonId, IWin32Window window) : base(window) { ButtonId = buttonId; }
		public int ButtonId { get; private set; }
	}

	public class ViewerButtonStateEventArgs : WindowEventArgs
	{
		public ViewerButtonStateEventArgs(int buttonId, LlViewerButtonState state, IWin32Window window) : base(window) { ButtonId = buttonId; State = state; }
		public int ButtonId { get; private set; }
		public LlViewerButtonState State { get; set; }
	}

	public enum LlViewerButtonState { Default = 0, Enabled = 1, Disabled = 2, Hidden = -1 }

	// Strukturen, die die Engine bei Rückrufen übergibt.
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlDrawUserObj { public int lStructSize; public string pszName; public string pszContents; public string pszParameters; public IntPtr hPaintDC; public Rectangle rcPaint; }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlEditUserObj { public int lStructSize; public string pszName; public string pszParameters; public IntPtr hWnd; }
	[StructLayout(LayoutKind.Sequential)]
	public struct LlTableLine { public int lStructSize; public IntPtr hRefDC; public Rectangle rcPaint; public int nLineNumber; }
	[StructLayout(LayoutKind.Sequential)]
	public struct LlTableField { public int lStructSize; public IntPtr hRefDC; public Rectangle rcPaint; public int nLineNumber; public int nFieldNumber; }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlExtFct { public int lStructSize; public string pszName; public int nArgs; }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlObject { public int lStructSize; public string pszName; public IntPtr hRefDC; public Rectangle rcPaint; }
	[StructLayout(LayoutKind.Sequential)]
	public struct LlPage { public int lStructSize; public IntPtr hRefDC; public Rectangle rcPaint; }
	[StructLayout(LayoutKind.Sequential)]
	public struct LlProjectStruct { public int lStructSize; public IntPtr hRefDC; public Rectangle rcPaint; }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlMeterInfo { public int lStructSize; public int nTotal; public int nCurrent; }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlPrintJobInfo { public int lStructSize; public int nJobID; public string pszDevice; public int dwStatus; }
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LlPrinter { public int lStructSize; public IntPtr hDC; public string pszDevice; }
}
