using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using evrilix.ListLabel12;

namespace IxvoTia.evrilix.ListLabel12 {
	/// <summary>
	/// List &amp; Label wrapper class.
	/// </summary>
	[CLSCompliant(true)]
	[DefaultBindingProperty("")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[DefaultEvent("DefineFields")]
	[DefaultProperty("DataSource")]
	[DesignTimeVisible(true), ToolboxItem(true)]
	public partial class ListLabel : Component, IDesignerFunctionEnumeration, IDesignerObjectEnumeration {

		protected class LlCategoryAttribute : CategoryAttribute {
			public LlCategoryAttribute(String category)
				: base(category) {

			}
			protected override string GetLocalizedString(string value) {
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName == "DEU")
				{
					switch (value) {
						case CategoryPrintDesign:
							return "Print & Design Methoden";
						case CategoryDesigner:
							return "Designer";
						case CategoryPreview:
							return "Vorschau";
						case CategoryPrint:
							return "Druck";
						case CategoryRepres:
							return "Ersetzungscodes";
						case CategoryConfigurations:
							return "Konfigurationen";
						case CategoryData:
							return "Daten";
					}
				}
				return null;
			}
		}


		#region Delegates
		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "This event will be called when a field is declared to List & Label the databound mode. The parameters are supplied By Reference so that they could be modified.")]
		public event AutoDefineElementHandler AutoDefineField;

		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "Will be called when a new table line is about to begin in the databound mode. Useful to define additional fields that could even be virtual (not from the database).")]
		public event AutoDefineNewLineHandler AutoDefineNewLine;

		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "Will be called when a new page is about to begin in the databound mode. Useful to define additional variables that could even be virtual (not from the database).")]
		public event AutoDefineNewPageHandler AutoDefineNewPage;

		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "Will be called when a sort order is declared in the databound mode. Useful to suppress the table or give it an alternative name.")]
		public event AutoDefineDataItemHandler AutoDefineTable;

		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "Will be called when a data relation is declared in the databound mode. Useful to suppress the relation or give it an alternative name.")]
		public event AutoDefineDataItemHandler AutoDefineTableRelation;

		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "Will be called when a sort order is declared in the databound mode. Useful to suppress the sort order or give it an alternative name.")]
		public event AutoDefineDataItemHandler AutoDefineTableSortOrder;

		[LlCategoryAttribute(CategoryData)]
		[Description(
			 "This event will be called when a variable is declared to List & Label the databound mode. The parameters are supplied By Reference so that they could be modified.")]
		public event AutoDefineElementHandler AutoDefineVariable;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event allows the host application to modify the printer DC.")]
		public event ChangeDCPropertiesCreateHandler ChangeDCPropertiesCreate;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event allows the host application to modify the printer DC.")]
		public event ChangeDCPropertiesDocHandler ChangeDCPropertiesDoc;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event allows the host application to modify the printer DC.")]
		public event ChangeDCPropertiesPageHandler ChangeDCPropertiesPage;

		[LlCategoryAttribute(CategoryPrintDesign)]
		[Description(
			 "This event is called by the methods Print or Design for list typed projects. All fields should be defined here.")]
		public event DefineFieldsHandler DefineFields;

		[LlCategoryAttribute(CategoryPrintDesign)]
		[Description(
			 "This event is called by the methods Print or Design for allowing any Options to be set after LlPrint[WithBox]Start.")]
		public event DefinePrintOptionsHandler DefinePrintOptions;

		[LlCategoryAttribute(CategoryPrintDesign)]
		[Description(
			 "This event is called by the methods Print or Design. All variables should be defined here.")]
		public event DefineVariablesHandler DefineVariables;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event can be used by the application to influence the output of a certain object. The application itself can draw into the object rectangle or hide the object. Important: No List & Label method resulting in output (e.g. LlPrint) may be called within the event. ")]
		public event DrawObjectHandler DrawObject;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event can be used by the application to provide additional drawings on a page.")]
		public event DrawPageHandler DrawPage;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event can be used by the application to provide additional drawings on label- or card-projects. Important: No List & Label method resulting in output (e.g. LlPrint) may be called within the event.")]
		public event DrawProjectHandler DrawProject;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event can be used to modify the colouring of table fields. It is triggered if TableColoring is set to COLORING_PROGRAM or COLORING_DONTCARE.")]
		public event DrawTableFieldHandler DrawTableField;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event can be used to modify the colouring of table lines, e.g. colour every second line. It is triggered if the property TableColoring is set to COLORING_PROGRAM or COLORING_DONTCARE.")]
		public event DrawTableLineHandler DrawTableLine;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event is called to provide drawing routines for an user object. Important: No List & Label method resulting in output (e.g. LlPrint) may be called within the event.")]
		public event DrawUserObjectHandler DrawUserObject;

		[Category(CategoryDesigner)]
		[Description(
			 "This event asks the program to provide an object specific dialog for an user object. This dialog should provide settings for the object parameters. It is only called for variables/fields declared as LL_DRAWING_USEROBJ_DLG. Important: No List & Label method resulting in output (e.g. LlPrint) may be called within the event.")]
		public event EditUserObjectHandler EditUserObject;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "This event can be used by the application to control which menu items and buttons are available in the designer. The event is called when List & Label changes a menu, i.e. more often than CmndModifyMenu.")]
		public event EnableMenuHandler EnableMenu;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "Asks the application for the interpretation of the contents of the function External$ in an expression.")]
		public event EvaluateHandler Evaluate;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event is called if an expression error was detected within a project.")]
		public event ExpressionErrorHandler ExpressionError;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event is called if the last record passed to List & Label was not printed because it did not match the filter condition.")]
		public event FailsFilterHandler FailsFilter;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event allows the application to provide one or two device contexts to use with the designer and for printing.")]
		public event HostPrinterHandler HostPrinter;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "A message from List & Label that a possibly time consuming operation with the objects will be performed.")]
		public event InfoMeterHandler InfoMeter;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "This event can be used by the application to disable menu items and toolbar buttons. It is called whenever List & Label creates a menu.")]
		public event ModifyMenuHandler ModifyMenu;

		[LlCategoryAttribute(CategoryPrint)]
		[Description(
			 "This event informs the application about the progress of the print job. For status codes, see JOB_STATUS_XXX constants in the Windows API documentation.")]
		public event PrintJobInfoHandler PrintJobInfo;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "This event is called by List & Label if a projetfile were stored in the designer.")]
		public event SaveFilenameHandler SaveFilename;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "This event is triggered, if a menu item or toolbar button was clicked in the designer.")]
		public event SelectMenuHandler SelectMenu;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "This event can be used to provide an external help system.")]
		public event ShowHelpHandler ShowHelp;

		[LlCategoryAttribute(CategoryDesigner)]
		[Description(
			 "This event can be used by the application to provide description texts for a variable or field.")]
		public event VariableHelpTextHandler VariableHelpText;
		[LlCategoryAttribute(CategoryPreview)]
		[Description(
			 "This event is called by List & Label if a button was clicked in the real-data-preview.")]
		public event ViewerButtonClickedHandler ViewerButtonClicked;

		[LlCategoryAttribute(CategoryPreview)]
		[Description(
			 "This event is used to query the status of the toolbar buttons in the real data preview.")]
		public event ViewerButtonStateHandler ViewerButtonState;
		#endregion

		[DllImport("user32", EntryPoint = "GetActiveWindow", ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity()]
		private static extern int GetActiveWindowUser32();

		/// <summary>Das aktive Fenster; unter Mono gibt es User32 nicht (EntryPointNotFoundException): dort keins.</summary>
		private static int GetActiveWindow() {
			try { return GetActiveWindowUser32(); } catch (EntryPointNotFoundException) { return 0; }
		}

		#region Constants

		private const string CategoryConfigurations = "Configurations";
		private const string CategoryData = "Data";
		private const string CategoryDesigner = "Designer";
		private const string CategoryPreview = "Preview";
		private const string CategoryPrint = "Print";
		private const string CategoryPrintDesign = "Print & Design methods";
		private const string CategoryRepres = "Representation Codes";

		// print mode value used for printing into a preview control
		private const int PreviewControlPrintMode = 513;
		// destination value of the print dialog that stands for the preview
		private const int PrintDialogDestinationPreview = 2;

		private const int WarningPageFull = -998;
		private const int WarningRepeatData = -996;
		private const int ErrorUnknownTable = -55;

		// notification codes passed to the callback
		private const short NFY_DRAWUSEROBJECT = 0;
		private const short NFY_USEROBJECT_DLG = 1;
		private const short NFY_DRAWTABLELINE = 10;
		private const short NFY_DRAWTABLEFIELD = 11;
		private const short NFY_EVALUATE = 12;
		private const short NFY_DRAWOBJECT = 20;
		private const short NFY_DRAWPAGE = 21;
		private const short NFY_DRAWPROJECT = 22;
		private const short NFY_SHOWHELP = 30;
		private const short NFY_ENABLEMENU = 31;
		private const short NFY_MODIFYMENU = 32;
		private const short NFY_SELECTMENU = 33;
		private const short NFY_VIEWERBUTTONSTATE = 34;
		private const short NFY_VARIABLEHELPTEXT = 35;
		private const short NFY_INFO_METER = 37;
		private const short NFY_VIEWERBUTTONCLICKED = 38;
		private const short NFY_HOSTPRINT = 40;
		private const short NFY_EXPRERROR = 51;
		private const short NFY_CREATEDCPROPERTIES = 52;
		private const short NFY_STARTDOCPROPERTIES = 53;
		private const short NFY_NEWPAGEPROPERTIES = 54;
		private const short NFY_PRINTJOBINFO = 58;
		private const short NFY_SAVEFILENAME = 61;
		private const short NFY_FAILSFILTER = 1000;

		#endregion Constants

		#region Variables

		protected const int OBJ_BITMAP = 7;
		protected const int OBJ_ENHMETAFILE = 13;

		[Browsable(false)]
		[LlCategoryAttribute(CategoryData)]
		[Description("Allows localization of database elements in the Designer.")]
		public ListLabelDictionary Dictionary;

		internal System.Collections.Hashtable UserObjects;
		internal System.Collections.Hashtable UserObjectsDialogs;

		private bool IsAutoDefineMode;

		private LlBoxType m_AutoBoxType;
		private string m_AutoDesignerFile;
		private LlPrintMode m_AutoDestination;
		private string m_AutoDialogTitle;
		private bool m_AutoFileAlsoNew;
		private LlAutoMasterMode m_AutoMasterMode;
		private LlProject m_AutoProjectType;
		private bool m_AutoShowPrintOptions;
		private bool m_AutoShowSelectFile;
		private bool m_bAdvancedDataBinding;
		protected LlCallbackHandler m_cb;
		private ChartFieldCollection m_ChartFields;
		protected LlCore m_Core;
		private string m_DataMember;
		private object m_DataSource;
		private LlDebug m_Debug;
		private DesignerFunctionCollection.DesignerFunctionEnumerator m_DesignerFunctionEnumerator;
		private DesignerFunctionCollection m_DesignerFunctions;
		private DesignerObjectCollection.DesignerObjectEnumerator m_DesignerObjectEnumerator;
		private DesignerObjectCollection m_DesignerObjects;

		private LlDialog3DText m_Dialog3DText;
		private LlDialogBitmapButton m_DialogButtons;
		private LlDialogFrame m_DialogFrame;
		private LlDialogMode m_DialogMode;
		private bool m_EnableCallbacks;
		private System.Collections.Hashtable m_ExportOptions;

		private FieldCollection m_Fields;
		private LlLanguage m_Language;
		private int m_CultureLCID;

		/// <summary>
		/// Static, so the one-job-at-a-time rule spans every ListLabel instance in the process, not
		/// just this one.
		/// </summary>
		private static object JobSync = new object();
		// The thread whose instances hold the job lock and their number; kept under JobSync and
		// not in the monitor itself, so Dispose on another thread or the finalizer can release it.
		private static Thread jobThread;
		private static int jobCount;

		private LlDataSource m_MasterSource;
		private LlDataSourceEnumerator m_MasterSourceEnumerator;
		private int m_MaxRTFVersion;
		private DataSet m_oDataSet;
		private System.Data.DataViewManager m_oDataViewManager;
		private object m_PreviewControl;
		private string m_sLicensingInfo;
		private string m_sProjectPassword;
		private VariableCollection m_Variables;
		private System.Collections.Specialized.StringCollection m_VisitedRelations;
		private volatile bool holdsLock = false;
		private volatile bool disposed;
		#endregion Variables

		#region Constructors/Destructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public ListLabel()
			: this(LlLanguage.DEFAULT, null, true, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="language">Language for LL methods dialogs, e.g. LL_Preview()</param>
		public ListLabel(LlLanguage language)
			: this(language, null, true, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="culture">Locale to use for LL methods dialogs, e.g. LL_Preview()</param>
		public ListLabel(System.Globalization.CultureInfo culture)
			: this(LlLanguage.DEFAULT, culture, true, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="language">Language for LL methods dialogs, e.g. LL_Preview()</param>
		/// <param name="enableCallbacks">Enable LL-callbacks or not.</param>
		public ListLabel(LlLanguage language, bool enableCallbacks)
			: this(language, null, enableCallbacks, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="culture">Locale to use for LL methods dialogs, e.g. LL_Preview()</param>
		/// <param name="enableCallbacks">Enable LL-callbacks or not.</param>
		public ListLabel(System.Globalization.CultureInfo culture, bool enableCallbacks)
			: this(LlLanguage.DEFAULT, culture, enableCallbacks, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="language">Language for LL methods dialogs, e.g. LL_Preview()</param>
		/// <param name="enableCallbacks">Enable LL-callbacks or not.</param>
		/// <param name="debugLogFilePath">If flag LlDebug.LogToFile is set debug output is appended to this file.</param>
		public ListLabel(LlLanguage language, bool enableCallbacks, string debugLogFilePath)
			: this(language, null, enableCallbacks, debugLogFilePath) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="culture">Locale to use for LL methods dialogs, e.g. LL_Preview()</param>
		/// <param name="enableCallbacks">Enable LL-callbacks or not.</param>
		/// <param name="debugLogFilePath">If flag LlDebug.LogToFile is set debug output is appended to this file.</param>
		public ListLabel(System.Globalization.CultureInfo culture, bool enableCallbacks, string debugLogFilePath)
			: this(LlLanguage.DEFAULT, culture, enableCallbacks, debugLogFilePath) {
		}

		private ListLabel(LlLanguage language, System.Globalization.CultureInfo culture, bool enableCallbacks, string debugLogFilePath) {
			// The lock is taken before the engine job is opened, so each instance holds the job
			// lock from construction until Dispose releases it.
			GetLock();
			UserObjects = new System.Collections.Hashtable();
			UserObjectsDialogs = new System.Collections.Hashtable();
			m_sLicensingInfo = string.Empty;
			m_sProjectPassword = string.Empty;
			m_Language = LlLanguage.DEFAULT;
			m_MaxRTFVersion = 768;
			m_bAdvancedDataBinding = true;
			m_DialogButtons = LlDialogBitmapButton.OFF;
			m_DialogMode = LlDialogMode.LL_DLGMODE_95_UP;
			m_ExportOptions = new System.Collections.Hashtable();
			m_VisitedRelations = new System.Collections.Specialized.StringCollection();
			m_DataMember = string.Empty;
			m_AutoDesignerFile = string.Empty;
			m_AutoDestination = LlPrintMode.PREVIEW;
			m_AutoDialogTitle = string.Empty;
			m_AutoBoxType = LlBoxType.SIZE_MARQUEE;
			m_AutoMasterMode = LlAutoMasterMode.DETAIL_RANGE;
			m_AutoProjectType = LlProject.LIST;
			m_AutoFileAlsoNew = true;
			m_AutoShowPrintOptions = true;
			m_AutoShowSelectFile = true;
			Init(language, culture, enableCallbacks, debugLogFilePath);
		}

		private bool GetLock() {
			// The lock is re-entrant per instance: once this instance holds it, further calls
			// return at once without counting again.
			if (holdsLock) {
				return true;
			}
			// Waits at most two minutes for the process-wide job lock; a second instance on
			// another thread gets a TimeoutException instead of blocking forever while a print job
			// runs. Instances on the thread that holds it share it.
			lock (JobSync) {
				DateTime until = DateTime.UtcNow.AddMinutes(2);
				while ((jobCount > 0) && (jobThread != Thread.CurrentThread)) {
					if (!Monitor.Wait(JobSync, Math.Max(0, (int)(until - DateTime.UtcNow).TotalMilliseconds))) {
						throw new TimeoutException("PrintJob konnte nicht geöffnet werden, da ein anderer Thread noch druckt!");
					}
				}
				jobThread = Thread.CurrentThread;
				jobCount++;
				holdsLock = true;
				return true;
			}
		}

		/// <summary>
		/// Works on any thread, also on the finalizer thread: the instance is counted off and a
		/// thread waiting in GetLock is woken.
		/// </summary>
		private void ReleaseLock() {
			if (JobSync != null) {
				lock (JobSync) {
					jobCount--;
					Monitor.Pulse(JobSync);
				}
				// Cleared after the release so a later GetLock on this instance takes the lock
				// again rather than assuming it still holds it.
				holdsLock = false;
			}
		}

		#endregion Constructors/Destructors

		#region Properties

		/// <summary>
		///   This option can be used to add "personal" fields to the selection list. If set to TRUE variables are displayed as well.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(false)]
		[Description("If true, variables are also displayed in field select dialogs.")]
		public bool AddVarsToFields {
			get { return Core.LlGetOption(LlOption.ADDVARSTOFIELDS) == 1; }
			set { Core.LlSetOption(LlOption.ADDVARSTOFIELDS, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// Can be used to enable the legacy databinding mode. Compatibility option only.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(true)]
		[Description("Can be used to enable the legacy databinding mode. Compatibility option only.")]
		[Browsable(false)]
		public bool AdvancedDataBinding {
			get {
				return m_bAdvancedDataBinding;
			}
			set {
				m_bAdvancedDataBinding = value;
			}
		}

		/// <summary>
		/// Sets the progress box type for the databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(LlBoxType.SIZE_MARQUEE)]
		[Description("Sets the progress box type for the databound mode.")]
		public LlBoxType AutoBoxType {
			get {
				return m_AutoBoxType;
			}
			set {
				m_AutoBoxType = value;
			}
		}

		/// <summary>
		/// Filename of the List &amp; Label project file.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[Description("Filename of the List & Label project file.")]
		public string AutoDesignerFile {
			get {
				return m_AutoDesignerFile;
			}
			set {
				m_AutoDesignerFile = value;
			}
		}

		/// <summary>
		/// Sets the print destination for the databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(LlPrintMode.PREVIEW)]
		[Description("Sets the print destination for the databound mode.")]
		public LlPrintMode AutoDestination {
			get {
				return m_AutoDestination;
			}
			set {
				m_AutoDestination = value;
			}
		}

		/// <summary>
		/// Sets the title for the printoptions dialog in databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue("")]
		[Description("Sets the title for the printoptions dialog in databound mode.")]
		public string AutoDialogTitle {
			get {
				return m_AutoDialogTitle;
			}
			set {
				m_AutoDialogTitle = value;
			}
		}

		/// <summary>
		/// Determines if it is allowed to create a new project file in databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(true)]
		[Description("Determines if it is allowed to create a new project file in databound mode.")]
		public bool AutoFileAlsoNew {
			get {
				return m_AutoFileAlsoNew;
			}
			set {
				m_AutoFileAlsoNew = value;
			}
		}

		/// <summary>
		/// Sets the "mode" for the Master/Detail - print.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(LlAutoMasterMode.DETAIL_RANGE)]
		[Description("Sets the \"mode\" for the Master/Detail - print.")]
		public LlAutoMasterMode AutoMasterMode {
			get {
				return m_AutoMasterMode;
			}
			set {
				m_AutoMasterMode = value;
			}
		}

		/// <summary>
		/// Page breaks are handled automatically by List &amp; Label. The user is still informed about page breaks.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(true)]
		[Description("Page breaks are handled automatically by List & Label. The user is still informed about page breaks.")]
		public bool AutoMultipage {
			get { return Core.LlGetOption(LlOption.AUTOMULTIPAGE) == 1; }
			set { Core.LlSetOption(LlOption.AUTOMULTIPAGE, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// List &amp; Label project type, for the databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(LlProject.LIST)]
		[Description("List & Label project type, for the databound mode.")]
		public LlProject AutoProjectType {
			get {
				return m_AutoProjectType;
			}
			set {
				m_AutoProjectType = value;
				// Any type carrying the directory-autodetect flag also turns on AutoFileAlsoNew.
				if (((uint)m_AutoProjectType & (uint)LlProject.AUTODETECT_DIRECTORY) == (uint)LlProject.AUTODETECT_DIRECTORY) {
					AutoFileAlsoNew = true;
				}
				// The low four bits hold the base project type; for example LIST combined with
				// AUTODETECT_DIRECTORY is stored as plain LIST, so the flag does not persist here.
				if (((uint)m_AutoProjectType & 15) == (uint)LlProject.LABEL) {
					m_AutoProjectType = LlProject.LABEL;
				} else if (((uint)m_AutoProjectType & 15) == (uint)LlProject.CARD) {
					m_AutoProjectType = LlProject.CARD;
				} else if (((uint)m_AutoProjectType & 15) == (uint)LlProject.LIST) {
					m_AutoProjectType = LlProject.LIST;
				}
			}
		}

		/// <summary>
		/// Determines if the the print-options dialog should be displayed in databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(true)]
		[Description("Determines if the the print-options dialog should be displayed in databound mode.")]
		public bool AutoShowPrintOptions {
			get {
				return m_AutoShowPrintOptions;
			}
			set {
				m_AutoShowPrintOptions = value;
			}
		}

		/// <summary>
		/// Determines if a file selection dialog should be displayed in databound mode.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(true)]
		[Description("Determines if a file selection dialog should be displayed in databound mode.")]
		public bool AutoShowSelectFile {
			get {
				return m_AutoShowSelectFile;
			}
			set {
				m_AutoShowSelectFile = value;
			}
		}

		/// <summary>
		/// Access and add chart fields
		/// </summary>
		[Browsable(false)]
		[Description("Access and add chart fields")]
		public ChartFieldCollection ChartFields {
			get { return m_ChartFields; }
		}

		/// <summary>
		///   This option determines if preview files are to be stored as compressed files.
		/// </summary>
		[LlCategoryAttribute(CategoryPreview)]
		[DefaultValue(true)]
		[Description("The preview files are stored in a compressed format.")]
		public bool CompressStorage {
			get { return Core.LlGetOption(LlOption.COMPRESSSTORAGE) == 1; }
			set { Core.LlSetOption(LlOption.COMPRESSSTORAGE, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   This option forces List &amp; Label to convert all CR-LF character combinations to LF characters
		///   when passing field and variable contents. This prevents double line feeds if the application
		///   uses CR-LF schemes.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("CR-LF combinations in field and variable contents are changed to LF. This setting prevents doubled line feeds.")]
		public bool ConvertCRLF {
			get { return Core.LlGetOption(LlOption.CONVERTCRLF) == 1; }
			set { Core.LlSetOption(LlOption.CONVERTCRLF, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// Access to the internal List &amp; Label core methods.
		/// </summary>
		[Browsable(false)]
		[Description("Access to the internal List & Label core methods.")]
		public LlCore Core {
			get {
				return m_Core;
			}
		}

		/// <summary>
		///   If this option is set to TRUE, List &amp; Label writes additional information to the project files.
		///   This information is displayed in a file info dialog in the designer. The option is turned on by
		///   default.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("If this property is set to TRUE, informations about the creation are being added to the project file. This information contains e.g. the date and List & Label DLL version info.")]
		public bool CreateInfo {
			get { return Core.LlGetOption(LlOption.CREATEINFO) == 1; }
			set { Core.LlSetOption(LlOption.CREATEINFO, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// The DataMember (TableName) used for DataBinding.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue("")]
		[Description("The DataMember (TableName) used for DataBinding.")]
		public string DataMember {
			get {
				return m_DataMember;
			}
			set {
				m_DataMember = value;
			}
		}

		/// <summary>
		/// The DataSet used for DataBinding.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[DefaultValue(null)]
		[AttributeProvider(typeof(IListSource))]
		[Description("The DataSet used for DataBinding.")]
		public object DataSource {
			get {
				return m_DataSource;
			}
			set {
				m_DataSource = value;
			}
		}

		/// <summary>
		/// Sets the debug mode. You may link multiple options like "LlDebug.Enabled | LlDebug.LogToFile".
		/// </summary>
		[LlCategoryAttribute(CategoryConfigurations)]
		[DefaultValue(LlDebug.OFF)]
		[Description("Sets the debug mode. You may link multiple options like \"LlDebug.Enabled | LlDebug.LogToFile\".")]
		public LlDebug Debug {
			get { return m_Debug; }
			set {
				Core.LlSetDebug(value);
				m_Debug = value;
			}
		}

		/// <summary>
		/// Sets the log file's path if log to file is enabled (Debug = LlDebug.Enabled | LlDebug.LogToFile.
		/// </summary>
		[LlCategoryAttribute(CategoryConfigurations)]
		[Browsable(false)]
		[Description("Sets the log file's path if log to file is enabled (Debug = LlDebug.Enabled | LlDebug.LogToFile.")]
		public string DebugLogFilePath {
			get {
				try {
					return Core.LlGetOptionString(LlOptionString.DEBUGLOGFILENAME);
				} catch {
					return null;
				}
			}
			set {
				string path = value != null ? value : "";
				Core.LlSetOptionString(LlOptionString.DEBUGLOGFILENAME, path);
			}
		}

		/// <summary>
		/// If this property is set to TRUE the header of a table will only be printed if data for the table is supplied.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("If this property is set to TRUE the header of a table will only be printed if data for the table is supplied.")]
		public bool DelayTableHeader {
			get { return Core.LlGetOption(LlOption.DELAYCELLPRINT) == 1; }
			set { Core.LlSetOption(LlOption.DELAYCELLPRINT, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// Allows to add custom designer funtions.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[Description("Allows to add custom designer funtions.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DesignerFunctionCollection DesignerFunctions {
			get { return m_DesignerFunctions; }
		}

		/// <summary>
		/// Allows to add custom designer objects.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[Description("Allows to add custom designer objects.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DesignerObjectCollection DesignerObjects {
			get { return m_DesignerObjects; }
		}

		/// <summary>
		/// Determines whether button texts are displayed in 3D-style or not.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlDialog3DText.OFF)]
		[Description("Determines whether button texts are displayed in 3D-style or not.")]
		public LlDialog3DText Dialog3DText {
			get {
				return m_Dialog3DText;
			}
			set {
				m_Dialog3DText = value;
				UpdateDlgboxMode();
			}
		}

		/// <summary>
		/// Determines whether button are displayed with bitmaps or not.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlDialogBitmapButton.OFF)]
		[Description("Determines whether button are displayed with bitmaps or not.")]
		public LlDialogBitmapButton DialogButtons {
			get {
				return m_DialogButtons;
			}
			set {
				m_DialogButtons = value;
				UpdateDlgboxMode();
			}
		}

		/// <summary>
		/// Sets different frame styles for List &amp; Label dialogs.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlDialogFrame.PLAIN)]
		[Description("Sets different frame styles for List & Label dialogs.")]
		public LlDialogFrame DialogFrame {
			get {
				return m_DialogFrame;
			}
			set {
				m_DialogFrame = value;
				UpdateDlgboxMode();
			}
		}

		/// <summary>
		/// Sets the dialog box style for List &amp; Label.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlDialogMode.LL_DLGMODE_95_UP)]
		[Description(" Sets the dialog box style for List & Label.")]
		public LlDialogMode DialogMode {
			get { return m_DialogMode; }
			set {
				m_DialogMode = value;
				UpdateDlgboxMode();
			}
		}

		/// <summary>
		///   This option sets the resolution for the temporary metafile, which is created during print to preview,
		///   printer or file, to 1/n mm.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(0)]
		[Description("Sets the resolution for the temporary metafile, which is created during print to preview, printer or file, to 1/n mm.")]
		public int EMFResolution {
			get { return Core.LlGetOption(LlOption.EMFRESOLUTION); }
			set { Core.LlSetOption(LlOption.EMFRESOLUTION, value); }
		}

		/// <summary>
		/// Allows to disable the List &amp; Label callbacks/ events for performance purposes.
		/// </summary>
		[LlCategoryAttribute(CategoryConfigurations)]
		[DefaultValue(true)]
		[Description("Allows to disable the List & Label callbacks/ events for performance purposes.")]
		public bool EnableCallbacks {
			get { return m_EnableCallbacks; }
			set {
				m_EnableCallbacks = value;
			}
		}

		/// <summary>
		/// Export options hashtable.
		/// </summary>
		[LlCategoryAttribute(CategoryData)]
		[Description("Export options hashtable.")]
		[Browsable(false)]
		public System.Collections.Hashtable ExportOptions {
			get { return m_ExportOptions; }
		}

		/// <summary>
		///   This option sets the character code of the separator to be inserted wherever the user inserts a
		///   line break within an expression in the formula editor or elsewhere. You should not have to adapt
		///   this property for use in normal countries. However, with foreign character sets (e.g. Arabic) or
		///   special foreign language versions of Windows (e.g. Japanese) it might make sense to take
		///   control of code and behaviours.
		/// </summary>
		[LlCategoryAttribute(CategoryRepres)]
		[DefaultValue(164)]
		[Description("Sets the code of the character that is used to divide an expression in multiple lines in the expression wizard. This value might have to be set when using List & Label in foreign languages or character sets.")]
		public int ExpressionSeparator {
			get { return Core.LlGetOption(LlOption.CODE_EXPRSEP); }
			set { Core.LlSetOption(LlOption.CODE_EXPRSEP, value); }
		}

		/// <summary>
		/// Access and add fields
		/// </summary>
		[Browsable(false)]
		[Description("Access and add fields")]
		public FieldCollection Fields {
			get { return m_Fields; }
		}

		/// <summary>
		/// Determines whether to show help buttons or not.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("Determines whether to show help buttons or not.")]
		public bool HelpAvailable {
			get { return Core.LlGetOption(LlOption.HELPAVAILABLE) == 1; }
			set { Core.LlSetOption(LlOption.HELPAVAILABLE, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   Sometimes it is necessary to include the real descent of a font in calculation by List &amp; Label
		///   for the real line height.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("When using fonts with extreme descent the descent is added to the line height.")]
		public bool IncludeFontDescent {
			get { return Core.LlGetOption(LlOption.HEIGHTALLCHARS) == 1; }
			set { Core.LlSetOption(LlOption.HEIGHTALLCHARS, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   This option activates a justification scheme where the spacing between the single characters may
		///   be enlarged, e.g. in order to achieve even line breaks within a text.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("When using justified text the spacing between the individual characters can be varied. This yields a more harmonic justification.")]
		public bool InterCharSpacing {
			get { return Core.LlGetOption(LlOption.INTERCHARJUSTIFY) == 1; }
			set { Core.LlSetOption(LlOption.INTERCHARJUSTIFY, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// Sets the language for the configuration dialogs.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlLanguage.DEFAULT)]
		[Description("Sets the language for the configuration dialogs.")]
		[Localizable(true)]
		public LlLanguage Language {
			get { return m_Language; }
			// Changing the language means closing and reopening the engine job, which drops every
			// engine-side option, so the current values are read first and written back
			// afterwards.
			set {
				if (value != m_Language) {
					m_CultureLCID = 0;
				}
				m_Language = value;

				// The snapshot and restore happen only when a job was open; during construction
				// the values are still unset and Init assigns them itself.
				bool open = (Core.Handle != -1);

				string tmpLicensingInfo = LicensingInfo;
				string tmpProjectPassword = ProjectPassword;
				bool tmpHelpAvailable = HelpAvailable;
				bool tmpAutoMultipage = AutoMultipage;
				bool tmpSpaceOptimization = SpaceOptimization;
				bool tmpVarsCaseSensitive = VarsCaseSensitive;
				bool tmpXlatVarNames = XlatVarNames;
				bool tmpNoPrintJobSupervision = NoPrintJobSupervision;
				bool tmpCreateInfo = CreateInfo;
				bool tmpAddVarsToFields = AddVarsToFields;
				bool tmpConvertCRLF = ConvertCRLF;
				bool tmpDelayTableHeader = DelayTableHeader;
				int tmpEMFResolution = EMFResolution;
				bool tmpMultipleTableLines = MultipleTableLines;
				LlNewExpressions tmpNewExpressions = NewExpressions;
				bool tmpNoNoTableCheck = NoNoTableCheck;
				bool tmpNoParameterCheck = NoParameterCheck;
				bool tmpOfnDialogExplorer = OfnDialogExplorer;
				bool tmpSortVariables = SortVariables;
				LlStorageSystem tmpStorageSystem = StorageSystem;
				bool tmpSupportPageBreak = SupportPageBreak;
				LlTableColoring tmpTableColoring = TableColoring;
				bool tmpUseBarcodeSizes = UseBarcodeSizes;
				bool tmpUseHostprinter = UseHostprinter;
				bool tmpInterCharSpacing = InterCharSpacing;
				bool tmpIncludeFontDescent = IncludeFontDescent;
				bool tmpUseChartFields = UseChartFields;
				bool tmpEnableCallbacks = EnableCallbacks;
				LlDialog3DText tmpDialog3DText = Dialog3DText;
				bool tmpCompressStorage = CompressStorage;
				int tmpPreviewZoom = PreviewZoom;
				LlTabStop tmpTabStops = TabStops;
				LlDialogBitmapButton tmpDialogButtons = DialogButtons;
				LlDialogFrame tmpDialogFrame = DialogFrame;
				LlDialogMode tmpDialogMode = DialogMode;

				if (open) {
					if (m_EnableCallbacks) {
						// The callback is detached before the job closes and attached again below,
						// once the new job exists.
						Core.LlSetNotificationCallback(null);
					}
					Core.LlJobClose();
				}

				// The RTF version option is set before LlJobOpen; MaxRTFVersion changes reach the
				// engine only through this reopen.
				Core.LlSetOption(LlOption.RTF_VERSION, m_MaxRTFVersion);
				if (m_CultureLCID != 0) {
					Core.LlJobOpenLCID(m_CultureLCID);
				} else {
					Core.LlJobOpen((int)Language);
				}

				if (open) {
					LicensingInfo = tmpLicensingInfo;
					ProjectPassword = tmpProjectPassword;
					HelpAvailable = tmpHelpAvailable;
					AutoMultipage = tmpAutoMultipage;
					SpaceOptimization = tmpSpaceOptimization;
					VarsCaseSensitive = tmpVarsCaseSensitive;
					XlatVarNames = tmpXlatVarNames;
					CreateInfo = tmpCreateInfo;
					AddVarsToFields = tmpAddVarsToFields;
					ConvertCRLF = tmpConvertCRLF;
					DelayTableHeader = tmpDelayTableHeader;
					EMFResolution = tmpEMFResolution;
					MultipleTableLines = tmpMultipleTableLines;
					NewExpressions = tmpNewExpressions;
					NoNoTableCheck = tmpNoNoTableCheck;
					NoParameterCheck = tmpNoParameterCheck;
					OfnDialogExplorer = tmpOfnDialogExplorer;
					SortVariables = tmpSortVariables;
					StorageSystem = tmpStorageSystem;
					SupportPageBreak = tmpSupportPageBreak;
					TableColoring = tmpTableColoring;
					UseBarcodeSizes = tmpUseBarcodeSizes;
					UseHostprinter = tmpUseHostprinter;
					InterCharSpacing = tmpInterCharSpacing;
					IncludeFontDescent = tmpIncludeFontDescent;
					UseChartFields = tmpUseChartFields;
					EnableCallbacks = tmpEnableCallbacks;
					Dialog3DText = tmpDialog3DText;
					CompressStorage = tmpCompressStorage;
					PreviewZoom = tmpPreviewZoom;
					TabStops = tmpTabStops;
					DialogButtons = tmpDialogButtons;
					DialogFrame = tmpDialogFrame;
					DialogMode = tmpDialogMode;
					NoPrintJobSupervision = tmpNoPrintJobSupervision;
				}
				UpdateDlgboxMode();
				Core.LlSetDebug(m_Debug);
				if (m_EnableCallbacks) {
					// A fresh delegate is kept in m_cb so it stays reachable while native code
					// holds it; a delegate held only by native code could be collected.
					m_cb = new LlCallbackHandler(GeneralLlCallback);
					Core.LlSetNotificationCallback(m_cb);
					// Activate fastest, i.e. endless measuring interval
					Core.LlSetOption(LlOption.MEASURE, int.MaxValue);
				}
			}
		}

		[Browsable(false)]
		public string LastDesignerFile {
			get {
				string subKeyName = string.Format("{0}{1}",
				 @"Software\evrilix\CMBTLL\"
				 , Process.GetCurrentProcess().ProcessName);
				// Returns null when the key or its LastFile value is missing.
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyName);
				if (key == null) {
					return null;
				}
				object lastFile = key.GetValue("LastFile");
				return lastFile == null ? null : lastFile.ToString();
			}
		}

		/// <summary>
		/// Sets your personal license information. Important: Has to be set before redistribution.
		/// </summary>
		[LlCategoryAttribute(CategoryConfigurations)]
		[Browsable(true)]
		[DefaultValue("")]
		[Description("Sets your personal license information. Important: Has to be set before redistribution.")]
		public string LicensingInfo {
			get {
				return m_sLicensingInfo;
			}
			set {
				Core.LlSetOptionString(LlOptionString.LICENSINGINFO, value);
				m_sLicensingInfo = value;
			}
		}

		/// <summary>
		///   This option sets the character code to represent 'line break locks' within text resources or
		///   text printed during printing or design.
		/// </summary>
		[LlCategoryAttribute(CategoryRepres)]
		[DefaultValue(3)]
		[Description("Character code of the character that represents a 'line break lock' in the designer. This value might have to be set when using List & Label in foreign languages or character sets.")]
		public int LockNextChar {
			get { return Core.LlGetOption(LlOption.CODE_LOCKNEXT); }
			set { Core.LlSetOption(LlOption.CODE_LOCKNEXT, value); }
		}

		/// <summary>
		///   List &amp; Label uses the Windows control RTF.DLL for formatting. Actually a lot of different
		/// versions of that control exist. You may force List &amp; Label to use only a given version maximum of
		/// that control by setting this option. If you set it to 1.0 (0x0100) version 1.0 of RTF.DLL will
		/// be used even for more recent versions installed on the system.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(0x0300)]
		[Description("List & Label uses the Windows RTF control. As there are different versions of this control, List & Label has to know which version to use. With this property you provide the maximum version number for List & Label to use.\nHEX0100: Version 1.0\nHEX0200: Version 2.0\n")]
		public int MaxRTFVersion {
			get {
				return m_MaxRTFVersion;
			}
			set {
				m_MaxRTFVersion = value;
				// Assigning Language to itself forces the job to reopen so the new maximum RTF
				// version takes effect.
				Language = Language;
			}
		}

		/// <summary>
		///   This option is used to determine whether multiple line definitions within tables are allowed or not.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("Determines whether tables can contain multiple line definitions or not.")]
		public bool MultipleTableLines {
			get { return Core.LlGetOption(LlOption.MULTIPLETABLELINES) == 1; }
			set { Core.LlSetOption(LlOption.MULTIPLETABLELINES, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// Determines what expression mode is used.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlNewExpressions.NEW_EXPR_ON)]
		[Description("Determines what expression mode is used.")]
		public LlNewExpressions NewExpressions {
			get { return (LlNewExpressions)Core.LlGetOption(LlOption.NEWEXPRESSIONS); }
			set { Core.LlSetOption(LlOption.NEWEXPRESSIONS, (int)value); }
		}

		/// <summary>
		///   If a LL_PROJECT_TABLE typed project is loaded, List &amp; Label usually checks for a table and returns
		///   an error if there is none. If this option is set to TRUE, the check is ommited.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("If a LL_PROJECT_TABLE typed project is loaded, List & Label usually checks for a table and returns an error if there is none. If this option is set to TRUE, the check is ommited.")]
		public bool NoNoTableCheck {
			get { return Core.LlGetOption(LlOption.SUPPRESSNOTABLECHECK) == 1; }
			set { Core.LlSetOption(LlOption.SUPPRESSNOTABLECHECK, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   List &amp; Label usually checks all function parameters for validity. You may switch off this check by
		///   setting this property to TRUE. This can  provide a higher printing speed.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("List & Label usually checks all function parameters for validity. You may switch off this check by setting this property to TRUE. This can  provide a higher printing speed.")]
		public bool NoParameterCheck {
			get { return Core.LlGetOption(LlOption.SUPPRESSPARAMETERCHECK) == 1; }
			set { Core.LlSetOption(LlOption.SUPPRESSPARAMETERCHECK, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   If this option set to TRUE, spooler supervision is suppressed. Particularly Terminal
		///   Server connection resources are not required to remain allocated until the spooler is closed.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("Suppress spooler supervision for print out.")]
		public bool NoPrintJobSupervision {
			get { return Core.LlGetOption(LlOption.NOPRINTJOBTRACKING) == 1; }
			set { Core.LlSetOption(LlOption.NOPRINTJOBTRACKING, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   If this option is set to TRUE, the new Windows 95 file dialogs are used allowing free re-sizing.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("Windows 95 file dialogs (explorer style) are used.")]
		public bool OfnDialogExplorer {
			get { return Core.LlGetOption(LlOption.OFNDIALOGSTYLEEXPLORER) == 1; }
			set { Core.LlSetOption(LlOption.OFNDIALOGSTYLEEXPLORER, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   This option sets the representation character to mark the position where a 'hard line break'
		///   may occur whithin a longer word.
		/// </summary>
		[LlCategoryAttribute(CategoryRepres)]
		[DefaultValue(2)]
		[Description("This option is used to select the representation character for the 'phantom space'. A 'phantom space' is used to mark the position in a word where a line break may occur. This value might have to be set when using List & Label in foreign languages or character sets.")]
		public int PhantomSpace {
			get { return Core.LlGetOption(LlOption.CODE_PHSPACE); }
			set { Core.LlSetOption(LlOption.CODE_PHSPACE, value); }
		}

		/// <summary>
		/// Set the ListLabelDocument control.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[Description("Set the ListLabelDocument control.")]
		public object PreviewControl {
			get {
				return m_PreviewControl;
			}
			set {
				m_PreviewControl = value;
			}
		}

		/// <summary>
		///   This option controls the dimension and position of the window as it was on the last call of the
		///   preview.
		/// </summary>
		[LlCategoryAttribute(CategoryPreview)]
		[DefaultValue(typeof(Rectangle), "-1,-1,1,1")]
		[Description("The dimension and position of the window at the last call of the preview.")]
		public Rectangle PreviewRectangle {
			get {
				int left = Core.LlGetOption(LlOption.RECTVORLX);
				int top = Core.LlGetOption(LlOption.RECTVORLY);
				int width = Core.LlGetOption(LlOption.RECTVORCX);
				int height = Core.LlGetOption(LlOption.RECTVORCY);

				return new Rectangle(left, top, width, height);
			}
			set {
				Core.LlSetOption(LlOption.RECTVORLX, value.Left);
				Core.LlSetOption(LlOption.RECTVORLY, value.Top);
				Core.LlSetOption(LlOption.RECTVORCX, value.Width);
				Core.LlSetOption(LlOption.RECTVORCY, value.Height);
			}
		}

		/// <summary>
		///   Initial real data preview zoom factor in percent.
		/// </summary>
		[LlCategoryAttribute(CategoryPreview)]
		[DefaultValue(100)]
		[Description("Initial real data preview zoom factor in percents.")]
		public int PreviewZoom {
			get {
				return Core.LlGetOption(LlOption.PRW_VORZOOM);
			}
			set {
				Core.LlSetOption(LlOption.PRW_VORZOOM, value);
			}
		}

		/// <summary>
		/// Used to set password for project files
		/// </summary>
		[LlCategoryAttribute(CategoryConfigurations)]
		[DefaultValue("")]
		[Description("Sets a password for encryption of the project files")]
		[Browsable(true)]
		public string ProjectPassword {
			get {
				return m_sProjectPassword;
			}
			set {
				Core.LlSetOptionString(LlOptionString.PROJECTPASSWORD, value);
				m_sProjectPassword = value;
			}
		}

		/// <summary>
		/// Fields and variables in the selection dialogs are sorted alphabetically.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("Fields and variables are ordered alphabetically in the selection dialogs.")]
		public bool SortVariables {
			get { return Core.LlGetOption(LlOption.SORTVARFIELD) == 1; }
			set { Core.LlSetOption(LlOption.SORTVARFIELD, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   If this option is set to TRUE, List &amp; Label optimizes multiple blanks within texts.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("If set to TRUE, multiple blanks in text are optimized. The property affects only texts created afterwards.")]
		public bool SpaceOptimization {
			get { return Core.LlGetOption(LlOption.SMARTSPACEMODE) == 1; }
			set { Core.LlSetOption(LlOption.SMARTSPACEMODE, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   This option controls which method is used to store preview data, the old or new one.
		///   The new method is much faster and allows multi-threading.
		/// </summary>
		[LlCategoryAttribute(CategoryPreview)]
		[DefaultValue(LlStorageSystem.NEW_STORAGE)]
		[Description("Determines whether the uses the old (multiple files) or new (single file) method to store data for preview.")]
		public LlStorageSystem StorageSystem {
			get { return (LlStorageSystem)Core.LlGetOption(LlOption.USE_NEWSTORAGE); }
			set { Core.LlSetOption(LlOption.USE_NEWSTORAGE, (int)value); }
		}

		/// <summary>
		///   If this option is set to TRUE, a 'page break' check box to mark a text as 'page break' is shown.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("Determines whether the 'page break' check box is shown and can be checked by the user.")]
		public bool SupportPageBreak {
			get { return Core.LlGetOption(LlOption.SUPPORTEDITFILEPART) == 1; }
			set { Core.LlSetOption(LlOption.SUPPORTEDITFILEPART, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// This property sets the tabulator character used in texts.
		/// </summary>
		[LlCategoryAttribute(CategoryRepres)]
		[DefaultValue(247)]
		[Description("This property sets the char representing the tab.")]
		public int Tab {
			get { return Core.LlGetOption(LlOption.CODE_TAB); }
			set { Core.LlSetOption(LlOption.CODE_TAB, value); }
		}

		/// <summary>
		/// Sets different styles for table coloring.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(LlTableColoring.COLORING_NONE)]
		[Description("This property sets the table coloring mode.")]
		public LlTableColoring TableColoring {
			get { return (LlTableColoring)Core.LlGetOption(LlOption.TABLECOLORING); }
			set { Core.LlSetOption(LlOption.TABLECOLORING, (int)value); }
		}

		/// <summary>
		/// Determines what to do with tabulators.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(LlTabStop.DELETE)]
		[Description("Determines what to do with tabulators.")]
		public LlTabStop TabStops {
			get { return (LlTabStop)Core.LlGetOption(LlOption.TABSTOP); }
			set { Core.LlSetOption(LlOption.TABSTOP, (int)value); }
		}

		/// <summary>
		/// This property sets the character code of the character that is used to embrace text saved in the project file.
		/// </summary>
		[LlCategoryAttribute(CategoryRepres)]
		[Description("Sets the code of the character that is used to embrace text saved in the project file. Thus this character may not occur in the normal text.This value might have to be set when using List & Label in foreign languages or character sets.")]
		[DefaultValue(1)]
		public int TextQuote {
			get {
				return Core.LlGetOption(LlOption.CODE_TEXTQUOTE);
			}
			set {
				Core.LlSetOption(LlOption.CODE_TEXTQUOTE, value);
			}
		}

		/// <summary>
		/// Sets different units for List &amp; Label.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(LlUnits.U100)]
		[Description("Sets the smallest length unit used by List & Label.")]
		public LlUnits Unit {
			get { return (LlUnits)Core.LlGetOption(LlOption.UNIT); }
			set { Core.LlSetOption(LlOption.UNIT, (int)value); }
		}

		/// <summary>
		///   If this option is set to TRUE, barcodes are printed in proportions that an electronic reader can decode.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(false)]
		[Description("If this Proberty is set to TRUE, the sizes of the barcode bars are printed according to the respective standard.")]
		public bool UseBarcodeSizes {
			get { return Core.LlGetOption(LlOption.FORCEBARCODESIZES) == 1; }
			set { Core.LlSetOption(LlOption.FORCEBARCODESIZES, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// If this Property is set to TRUE, the data is supplied to charting objects via the Chart-API. If set to NO, chart objects and table objects are sharing the same data.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(false)]
		[Description("If this Property is set to TRUE, the data is supplied to charting objects via the Chart-API. If set to NO, chart objects and table objects are sharing the same data.")]
		public bool UseChartFields {
			get { return Core.LlGetOption(LlOption.FREE_CHART_FIELDS) == 1; }
			set { Core.LlSetOption(LlOption.FREE_CHART_FIELDS, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   This option allows your application to propose its own printer device contexts to List &amp; Label. In
		///   this case you receive a NM_HOSTPRINT notification message after each PrintWithBoxStart function
		///   where you have to propose that printer DC.
		/// </summary>
		[LlCategoryAttribute(CategoryPrint)]
		[DefaultValue(false)]
		[Description("Enables the host application to offer its own printer DC and override the List & Label printing managment in this way. If this option is set to TRUE, the Hostprinter event is triggered.")]
		public bool UseHostprinter {
			get { return Core.LlGetOption(LlOption.HOSTPRINT) == 1; }
			set { Core.LlSetOption(LlOption.HOSTPRINT, Convert.ToInt32(value)); }
		}

		/// <summary>
		/// Access and add variables
		/// </summary>
		[Browsable(false)]
		[Description("Access and add variables")]
		public VariableCollection Variables {
			get { return m_Variables; }
		}

		/// <summary>
		///   If this option is set to TRUE, string comparison within list &amp; Label operations is case sensitive.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(false)]
		[Description("If set to TRUE, variable and field names are treated case sensitive.")]
		public bool VarsCaseSensitive {
			get { return Core.LlGetOption(LlOption.VARSCASESENSITIVE) == 1; }
			set { Core.LlSetOption(LlOption.VARSCASESENSITIVE, Convert.ToInt32(value)); }
		}

		/// <summary>
		///   If set to TRUE, List &amp; Label transforms an illegal character e.g. space into an _.
		/// </summary>
		[LlCategoryAttribute(CategoryDesigner)]
		[DefaultValue(true)]
		[Description("Symbol-characters in variable- and fieldnames are transformed automatically to underscores \"_\".")]
		public bool XlatVarNames {
			get { return Core.LlGetOption(LlOption.XLATVARNAMES) == 1; }
			set { Core.LlSetOption(LlOption.XLATVARNAMES, Convert.ToInt32(value)); }
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Executes a call to the List &amp; Label designer showing automatically created fields from a dataset and all define variables.
		/// </summary>
		protected virtual void AdvancedAutoDesign(string designerTitle, LlProject projectType, string projectFile, bool showFileSelect) {
			if (IsRunningInWebApp()) {
				throw new LL_NoWebDesigner_Exception("The Designer is not available in web applications. Make sure to deploy predefined projects or a Winforms application for design.");
			}

			PassDataStructure();
			string designerFilename = projectFile;
			if (showFileSelect) {
				Core.LlSelectFileDlgTitleEx((IntPtr)GetActiveWindow(), designerTitle, projectType, ref designerFilename);
			}
			OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(true));
			OnAutoDefineNewLine(new AutoDefineNewLineEventArgs(true));
			Core.LlDefineLayout((IntPtr)GetActiveWindow(), designerTitle, LlProject.LIST, designerFilename);
		}

		/// <summary>
		/// Executes a call to the List &amp; Label PrintWithBoxStart-Function with the data supplied from a dataset and offers an option to add variables dynamically.
		/// </summary>
		protected virtual void AdvancedAutoPrint(string projectFile, bool showFileSelect, LlPrintMode printMode, LlBoxType boxType, IntPtr windowHandle, string dialogTitle, bool showPrintOptions, string tempPath) {
			string printBoxInfo;

			int eRetConst, currentTableNo = 0;

			bool previewMode = (printMode == LlPrintMode.PREVIEW);
			int TableRows = 0;

			if (tempPath != null) {
				Core.LlPreviewSetTempPath(tempPath);
			}

			if (DataSource is DataViewManager) {
				DataViewManager dvm = DataSource as DataViewManager;
				m_oDataSet = dvm.DataSet;
				m_oDataViewManager = dvm;
			} else if (DataSource is DataSet) {
				m_oDataSet = DataSource as DataSet;
				m_oDataViewManager = null;
			}

			// For preview-control mode the old document or file name is dropped first so the
			// control does not show the previous result.
			if ((int)printMode == PreviewControlPrintMode) {
				if (PreviewControl != null) {
					PrintPreviewControl previewControl = PreviewControl as PrintPreviewControl;
					if (previewControl != null) {
						if (previewControl.Document != null) {
							previewControl.Document.Dispose();
						}
					} else {
						ListLabelPreviewControl previewControl2 = PreviewControl as ListLabelPreviewControl;
						if (previewControl2 != null) {
							previewControl2.FileName = string.Empty;
						}
					}
				}
			}


			string fileName = projectFile;
			bool multipleLines = (AutoMasterMode == LlAutoMasterMode.MASTER_ONLY);
			int CurrentRecordNo = 0;
			DataTable dt = null;
			DataRowView row = null;
			IEnumerator enumerator = null;

			// Without a DataMember there is no master enumerator; MASTER_ONLY mode then throws
			// below.
			if ((DataMember != null) && (DataMember.Length != 0)) {
				dt = m_oDataSet.Tables[DataMember];
				if (m_oDataViewManager == null) {
					enumerator = dt.DefaultView.GetEnumerator();
					TableRows = dt.Rows.Count;
				} else {
					System.Data.DataView dv = m_oDataViewManager.CreateDataView(dt);
					enumerator = dv.GetEnumerator();
					TableRows = dv.Count;
				}
			}

			if (showFileSelect && !IsRunningInWebApp()) {
				Core.LlSelectFileDlgTitleEx((IntPtr)GetActiveWindow(), dialogTitle, LlProject.LIST, ref fileName);
			}

			Core.FileNamePendingPrint = fileName;

			PassDataStructure();
			OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(true));
			OnAutoDefineNewLine(new AutoDefineNewLineEventArgs(true));

			if (IsRunningInWebApp() && projectFile == string.Empty) {
				throw new LL_CfgNotFound_Exception("Make sure to set the AutoDesignerFile property to the project of your choice!");
			}
			LlBoxType boxTypeToUse = boxType;
			if (IsRunningInWebApp()) {
				boxTypeToUse = LlBoxType.NOBOX;
			}

			// The project type is always LIST here; the advanced path is entered only for list
			// projects.
			Core.LlPrintWithBoxStart(LlProject.LIST, fileName, printMode, boxTypeToUse, (IntPtr)GetActiveWindow(), dialogTitle);

			if (IsRunningInWebApp() && ExportOptions.Count == 0 && DefinePrintOptions == null) {
				throw new LL_NoDestination_Exception("No destination error - make sure to add \"Export.File\", \"Export.Target\" and \"Export.Path\" to the ExportOptions enumeration!");
			}

			if (printMode == LlPrintMode.DESTINATION_EXPORT) {
				SetExportOptions();
			}

			OnDefinePrintOptions(EventArgs.Empty);
			if (showPrintOptions && !IsRunningInWebApp()) {
				Core.LlPrintSetOption(LlPrintOption.OPTION_SHOWSTANDARDPRINTOPTIONS, 1);
				Core.LlPrintOptionsDialog((IntPtr)GetActiveWindow(), dialogTitle);
				Core.LlPrintSetOption(LlPrintOption.OPTION_COLLATE, 1);

				// When the dialog was shown, the user's choice of destination can turn a printer
				// job into a preview.
				if (printMode != LlPrintMode.PREVIEW) {
					previewMode = Core.LlPrintGetOption(LlPrintOption.DLGPRINT_PREVIEW_CHECK) == PrintDialogDestinationPreview;
				}
			}

			string printerName = string.Empty, portName = string.Empty;
			Core.LlPrintGetPrinterInfo(ref printerName, ref portName);
			if (dialogTitle == null || dialogTitle.Length == 0) {
				printBoxInfo = printerName;
			} else {
				printBoxInfo = dialogTitle;
			}


			if (previewMode || (int)printMode == PreviewControlPrintMode) {
				Core.LlPreviewSetTempPath(tempPath);
			}

			if (multipleLines && enumerator == null) {
				throw new LL_NoData_Exception("Please choose a data member when setting AutoMasterMode to AsVariables.");
			}
			// In MASTER_ONLY mode the first master row becomes variables before the first page,
			// and an empty table is an error.
			if (multipleLines) {
				enumerator.Reset();
				if (!enumerator.MoveNext()) {
					throw new LL_NoData_Exception("Database contains no data or is not accessible.");
				}
				row = (DataRowView)enumerator.Current;
				DefineData(row.Row, 0);
			}


			// Level passed to PrintDataView: 1 when master rows are variables so root tables print
			// as detail, 0 otherwise so they drive the progress bar.
			eRetConst = (multipleLines) ? 1 : 0;
			OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(false));
			try {
				// LlPrint returns false when a page ends; the new-page event runs again before
				// each retry so per-page variables are current.
				while (!Core.LlPrint()) {
					OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(false));
				}
			} catch (LL_CannotCreateTempFile_Exception) {
				throw new LL_CannotCreateTempFile_Exception("No sufficient rights to create a file. When printing to export, make sure you have assigned sufficient rights to Export.Path and Export.File");
			}

			// Repeats once per copy when collating, and once per master record in MASTER_ONLY
			// mode; other modes break after one pass.
			while (Core.LlPrintGetOption(LlPrintOption.OPTION_COLLATE) <= Core.LlPrintGetOption(LlPrintOption.OPTION_TOCOPIES)) {
				currentTableNo = 0;
				if (Core.LlPrintDbGetRootTableCount() != 0) {
					DataView dv;
					do {
						// The engine names the root table to print next; the loop repeats while
						// PrintDataView returns the repeat-data warning.
						DataTable currentTable = m_oDataSet.Tables[Core.LlPrintDbGetCurrentTable()];

						if (currentTable == null) {
							LLException.CheckReturn(ErrorUnknownTable);
						}

						// A related root table in MASTER_ONLY mode is filled from the current
						// master row's children, filtered by the view manager's row filter if one
						// is set.
						if ((multipleLines) && (Core.LlPrintDbGetCurrentTableRelation() != string.Empty)) {
							dv = row.CreateChildView(m_oDataSet.Relations[Core.LlPrintDbGetCurrentTableRelation()]);
							if (dv == null) {
								LLException.CheckReturn(ErrorUnknownTable);
							}
							if (m_oDataViewManager != null) {
								dv.RowFilter = m_oDataViewManager.DataViewSettings[dv.Table.TableName].RowFilter;
							}
						} else {
							if (m_oDataViewManager == null) {
								dv = currentTable.DefaultView;
							} else {
								dv = m_oDataViewManager.CreateDataView(currentTable);
							}
						}

						string newSortOrder = Core.LlPrintDbGetCurrentTableSortOrder();
						if ((newSortOrder != null) && (newSortOrder != string.Empty)) {
							dv.Sort = newSortOrder;
						}

						currentTableNo++;
					} while (PrintDataView(dv, eRetConst, currentTableNo, printBoxInfo) == WarningRepeatData);
				}

				if (!multipleLines) {
					break;
				}

				CurrentRecordNo++;
				// The row-count check bounds the loop even if the enumerator gives more rows than
				// were counted at the start.
				if (!enumerator.MoveNext() || CurrentRecordNo > TableRows) {

					break;
				}
				row = (DataRowView)enumerator.Current;

				// Example: record 3 of 12 reports 25 percent.
				int percentToReport = System.Convert.ToInt32(((double)CurrentRecordNo / (double)TableRows) * 100.0);
				Core.LlPrintSetBoxText(printBoxInfo, percentToReport);

				// Each master record starts a fresh project state, so its tables begin on new
				// pages with freshly defined variables.
				Core.LlPrintResetProjectState();
				DefineData(row.Row, 0);
				OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(false));
				for (;;) {
					if (Core.LlPrint())
						break;
					OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(false));
				}
			}
			Core.LlPrintEnd(0);

			if (previewMode) {
				Core.LlPreviewDisplay(fileName, tempPath, (IntPtr)GetActiveWindow());
				Core.LlPreviewDeleteFiles(fileName, tempPath);
			}

			if ((int)printMode == PreviewControlPrintMode) {
				// The preview file takes the project name with a .ll extension, placed in tempPath
				// when one is given.
				string filepath = Path.ChangeExtension(fileName, ".ll");
				if (!string.IsNullOrEmpty(tempPath)) {
					string projectFileName = Path.GetFileName(filepath);
					filepath = Path.Combine(tempPath, projectFileName);
				}
				if (PreviewControl != null) {
					PrintPreviewControl previewControl = PreviewControl as PrintPreviewControl;
					if (previewControl != null) {
						previewControl.Document = new ListLabelDocument(new PreviewFile(filepath, true));
					}
					PrintPreviewDialog previewDialogControal = PreviewControl as PrintPreviewDialog;
					if (previewDialogControal != null) {
						previewDialogControal.Document = new ListLabelDocument(new PreviewFile(filepath, true));
					}
					ListLabelDocument listlabelDocument = PreviewControl as ListLabelDocument;
					if (listlabelDocument != null) {
						listlabelDocument.PreviewFile = new PreviewFile(filepath, true);
					}
					ListLabelPreviewControl listlabelPreviewControl = PreviewControl as ListLabelPreviewControl;
					if (listlabelPreviewControl != null) {
						listlabelPreviewControl.FileName = filepath;
					}
				}
			}
		}

		/// <summary>
		/// Executes a call to the List &amp; Label designer after defining the variables and fields from the sample values of the members of the dataset element
		/// that is assigned to the controls DataSource property.
		/// </summary>
		protected virtual void AutoDesign(string designerTitle, LlProject projectType, string projectFile, bool showFileSelect) {

			Fields.Clear();
			Variables.Clear();

			object bindingSource = null;
			string bindingMember = null;

			try {
				// A BindingSource is unwrapped to its inner source and member for this call;
				// finally restores the wrapper and member.
				if (this.DataSource.GetType().Equals(typeof(BindingSource))) {
					bindingSource = this.DataSource;
					bindingMember = this.DataMember;
					this.DataMember = (this.DataSource as BindingSource).DataMember;
					this.DataSource = (this.DataSource as BindingSource).DataSource;
				}

				// Only list projects go through the relation-aware path; labels and cards and
				// PROJECT_NODATA fall through to simple binding.
				if (AdvancedDataBinding && (DataSource is DataSet || DataSource is System.Data.DataViewManager)) {
					if (VerifyProjectType(projectType, LlProject.LIST) && AutoMasterMode != LlAutoMasterMode.PROJECT_NODATA) {
						AdvancedAutoDesign(designerTitle, projectType, projectFile, showFileSelect);
						// A null table name passed to LlDbAddTable resets the declared table list
						// after the designer or print returns.
						Core.LlDbAddTable(null);
						return;
					}
				}

				// A generic List<T> is turned into a DataSet for the advanced path, then the
				// original object is put back so the caller's DataSource is unchanged.
				if (AdvancedDataBinding && DataSource.GetType().IsGenericType && DataSource.GetType().GetGenericTypeDefinition().Equals(typeof(System.Collections.Generic.List<>))) {
					GenericListHelper listHelper = new GenericListHelper();
					object orignalData = DataSource;
					DataSet newData = listHelper.ReturnDatasetFromEnumInterface(DataSource as System.Collections.IEnumerable, DataSource.GetType().GetGenericArguments()[0], DataMember);
					DataSource = newData;

					AdvancedAutoDesign(designerTitle, projectType, projectFile, showFileSelect);
					Core.LlDbAddTable(null);
					DataSource = orignalData;
					return;
				}

				// Makes SimpleDesign raise the auto-define events from the bound data instead of
				// the user's DefineVariables and DefineFields events; finally resets it.
				IsAutoDefineMode = true;
				InitDataBinding(true);
				SimpleDesign(null, (IntPtr)GetActiveWindow(), designerTitle, projectType, projectFile, showFileSelect);
			}
			finally {
				// The wrapper is restored whenever it was captured, together with the caller's
				// member, even when that member is null.
				if (bindingSource != null) {
					this.DataSource = bindingSource;
					this.DataMember = bindingMember;
				}
				IsAutoDefineMode = false;
			}
		}

		/// <summary>
		///   Prints using the data assigned to the DataSource property.
		/// </summary>
		protected virtual void AutoPrint(LlProject projectType, string projectFile, bool showFileSelect, LlPrintMode printMode, LlBoxType boxType, IntPtr windowHandle, string dialogTitle, bool showPrintOptions, string tempPath) {
			object bindingSource = null;
			string bindingMember = null;
			try {
				IsAutoDefineMode = true;
				LlProject projectTypeToUse = projectType;

				if (this.DataSource.GetType().Equals(typeof(BindingSource))) {
					bindingSource = this.DataSource;
					bindingMember = this.DataMember;
					this.DataMember = (this.DataSource as BindingSource).DataMember;
					this.DataSource = (this.DataSource as BindingSource).DataSource;
				}


				if (AdvancedDataBinding && (DataSource is DataSet || DataSource is System.Data.DataViewManager)) {
					if (VerifyProjectType(projectType, LlProject.LIST) && AutoMasterMode != LlAutoMasterMode.PROJECT_NODATA) {
						AdvancedAutoPrint(projectFile, showFileSelect, printMode, boxType, windowHandle, dialogTitle, showPrintOptions, tempPath);
						Core.LlDbAddTable(null);
						return;
					}
				}
				if (AdvancedDataBinding && DataSource.GetType().IsGenericType && DataSource.GetType().GetGenericTypeDefinition().Equals(typeof(System.Collections.Generic.List<>))) {
					GenericListHelper listHelper = new GenericListHelper();
					object orignalData = DataSource;
					DataSet newData = listHelper.ReturnDatasetFromEnumInterface(DataSource as System.Collections.IEnumerable, DataSource.GetType().GetGenericArguments()[0], DataMember);
					DataSource = newData;
					AdvancedAutoPrint(projectFile, showFileSelect, printMode, boxType, windowHandle, dialogTitle, showPrintOptions, tempPath);
					Core.LlDbAddTable(null);
					DataSource = orignalData;
					return;
				}
				#region Simple databinding

				InitDataBinding(false);

				SimplePrint(null, projectTypeToUse, projectFile, showFileSelect, printMode, boxType, windowHandle, null, showPrintOptions, tempPath);
				#endregion
			}
			finally {
				if (bindingSource != null) {
					this.DataSource = bindingSource;
					this.DataMember = bindingMember;
				}
				IsAutoDefineMode = false;
			}
		}

		void IDesignerFunctionEnumeration.Next(int size, out object functions, out int count) {
			if (m_DesignerFunctionEnumerator == null) {
				m_DesignerFunctionEnumerator = this.DesignerFunctions.GetEnumerator();
			}
			if (m_DesignerFunctionEnumerator.MoveNext()) {
				functions = m_DesignerFunctionEnumerator.Current;
				count = 1;
			} else {
				functions = null;
				count = 0;
				m_DesignerFunctionEnumerator = null;
			}
		}

		void IDesignerObjectEnumeration.Next(int size, out object functions, out int count) {
			if (m_DesignerObjectEnumerator == null) {
				m_DesignerObjectEnumerator = this.DesignerObjects.GetEnumerator();
			}
			if (m_DesignerObjectEnumerator.MoveNext()) {
				functions = m_DesignerObjectEnumerator.Current;
				count = 1;
			} else {
				functions = null;
				count = 0;
				m_DesignerObjectEnumerator = null;
			}
		}

		/// <summary>
		/// Translates a .NET date into an OLE automation date value.
		/// </summary>
		/// <returns>days since 1899-12-30 including the time as fraction</returns>
		protected double DateToJulian(System.DateTime myDate) {
			System.DateTime start = new System.DateTime(1899, 12, 30, 0, 0, 0);
			System.DateTime datePart = new System.DateTime(myDate.Year, myDate.Month, myDate.Day, 0, 0, 0);

			TimeSpan daysSinceStart = datePart - start;
			TimeSpan timeSinceStart = (myDate - datePart);

			// Days plus day fraction since the OLE epoch; for example 31 Dec 1899 at 12:00 gives
			// 1.5.
			return daysSinceStart.TotalDays + (timeSinceStart.TotalSeconds / 86400.0);
		}

		/// <summary>
		///   Declares and supplies the data binding fields and variables in the selected controls DataSource.
		/// </summary>
		protected virtual void DefineBoundData() {
			if (!DesignMode) {
				if ((m_DataMember != null) && (m_DataMember.Length != 0)) {
					if (m_DataSource != null) {
						int nProgressPercent = 0;
						int nRealReturnValue = 0;
						bool bIsLastRecord = false;

						InitDataBinding(DesignMode);
						ChartFields.Clear();
						Variables.Clear();
						DefineElementsEventArgs ee = new DefineElementsEventArgs(nRealReturnValue, true, nProgressPercent, bIsLastRecord, false);
						OnAutoDefineVariables(ee);
						Fields.Clear();
						ee = new DefineElementsEventArgs(nRealReturnValue, true, nProgressPercent, bIsLastRecord, false);
						OnAutoDefineFields(ee);
					}
				}
			}
		}

		/// <summary>
		///   Recursively declares all child tables and establishes the corresponding table relationships and sort orders.
		/// </summary>
		protected virtual void DefineChildTables(DataTable dt, System.Collections.ArrayList list) {
			foreach (DataRelation drLoop in dt.ChildRelations) {
				// Relations whose names begin with "_r_" are skipped here and in DefineData.
				if (!drLoop.RelationName.StartsWith("_r_")) {
					// The visited list stops a table reached by two relations, or a cycle, from
					// being declared twice or recursing forever.
					if (!list.Contains(drLoop.ChildTable.TableName)) {
						list.Add(drLoop.ChildTable.TableName);
						AutoDefineDataItemEventArgs adte = new AutoDefineDataItemEventArgs(drLoop.ChildTable.TableName, drLoop.ChildTable.TableName);
						OnAutoDefineTable(adte);
						if (!adte.Suppress) {
							Core.LlDbAddTable(drLoop.ChildTable.TableName);
							if (m_oDataViewManager == null) {
								if (drLoop.ChildTable.DefaultView.Count > 0) {
									DefineData(drLoop.ChildTable.DefaultView[0].Row, 1);
								} else {
									DefineData(GetSchemaRow(drLoop.ChildTable), 1);
								}
							} else {
								DataTable table = drLoop.ChildTable;
								DataView view = m_oDataViewManager.CreateDataView(table);

								if (view.Count > 0) {
									DefineData(view[0].Row, 1);
								} else {
									DefineData(GetSchemaRow(view.Table), 1);
								}
							}
							foreach (DataColumn dc in drLoop.ChildTable.Columns) {
								AutoDefineDataItemEventArgs adtsoe = new AutoDefineDataItemEventArgs(drLoop.ChildTable.TableName, dc.ColumnName + " ASC");
								OnAutoDefineTableSortOrder(adtsoe);
								if (!adtsoe.Suppress) {
									Core.LlDbAddTableSortOrder(drLoop.ChildTable.TableName, adtsoe.Name, Dictionary.Fields.GetItemDisplayName(dc.ColumnName, true) + " [+]");
								}
								adtsoe = new AutoDefineDataItemEventArgs(drLoop.ChildTable.TableName, dc.ColumnName + " DESC");
								OnAutoDefineTableSortOrder(adtsoe);
								if (!adtsoe.Suppress) {
									Core.LlDbAddTableSortOrder(drLoop.ChildTable.TableName, adtsoe.Name, Dictionary.Fields.GetItemDisplayName(dc.ColumnName, true) + " [-]");
								}
							}
							AutoDefineDataItemEventArgs adtre = new AutoDefineDataItemEventArgs(string.Empty, drLoop.RelationName);
							OnAutoDefineTableRelation(adtre);
							if (!adtre.Suppress) {
								Core.LlDbAddTableRelation(drLoop.ChildTable.TableName, drLoop.ParentTable.TableName, drLoop.RelationName);
							}
							DefineChildTables(m_oDataSet.Tables[drLoop.ChildTable.TableName], list);
						}
					}
				}
			}
		}

		private void DefineData(DataRow Row, int Level) {
			DefineData(Row, string.Empty, Level, 0);
		}

		private void DefineData(DataRow Row, string Prefix, int Level, int RecursionLevel) {
			// The visited-relation list is reset only at the outer call; nested calls share it so
			// a relation chain cannot loop.
			if (RecursionLevel == 0) {
				m_VisitedRelations.Clear();
			}
			// A table's data is passed only when the project uses a field or variable under that
			// table's prefix, or when this is a nested call for a parent table.
			if ((Prefix != null && Prefix.Length != 0) || Core.LlPrintIsFieldUsed(Row.Table.TableName + "*") || Core.LlPrintIsVariableUsed(Row.Table.TableName + "*")) {
				// Level 0 rows become variables only in MASTER_ONLY mode; all other rows become
				// fields.
				if (Level != 0 || (Level == 0 && AutoMasterMode != LlAutoMasterMode.MASTER_ONLY)) {
					if (null == Prefix || 0 == Prefix.Length) {
						Fields.AddFromDataRow(Row, AutoDefineField);
					} else {
						Fields.AddFromDataRow(Row, Prefix, AutoDefineField);
					}
				} else if (Level == 0 && AutoMasterMode == LlAutoMasterMode.MASTER_ONLY) {
					if (null == Prefix || 0 == Prefix.Length) {
						Variables.AddFromDataRow(Row, AutoDefineVariable);
					} else {
						Variables.AddFromDataRow(Row, Prefix, AutoDefineVariable);
					}
				}

				foreach (DataRelation rel_loop in m_oDataSet.Relations) {
					if (!rel_loop.RelationName.StartsWith("_r_")) {
						if ((Row.Table) == (rel_loop.ChildTable)) {
							string aCode = rel_loop.ChildTable.TableName + "." + rel_loop.ChildColumns[0].ColumnName + "@" + rel_loop.ParentTable.TableName + "." + rel_loop.ParentColumns[0].ColumnName;
							if (!m_VisitedRelations.Contains(aCode)) {
								m_VisitedRelations.Add(aCode);
								string newPrefix;
								if (null == Prefix || 0 == Prefix.Length) {
									// A new prefix ends in ":" and nested prefixes append the next
									// hop, so parent fields are named along the chain of relations
									// that reaches them.
									newPrefix = aCode + ":";
								} else if (!Prefix.EndsWith(":")) {
									newPrefix = Prefix + "." + rel_loop.ChildColumns[0].ColumnName + "@" + rel_loop.ParentTable.TableName + "." + rel_loop.ParentColumns[0].ColumnName + ":";
								} else {
									newPrefix = Prefix + rel_loop.ChildTable.TableName + "." + rel_loop.ChildColumns[0].ColumnName + "@" + rel_loop.ParentTable.TableName + "." + rel_loop.ParentColumns[0].ColumnName + ":";
								}
								if (Core.LlPrintIsFieldUsed(newPrefix + "*") || Core.LlPrintIsVariableUsed(newPrefix + "*")) {
									DataRow ParentDataRow = null;
									// A missing or failing parent lookup falls back to a blank
									// schema row so the fields are still declared.
									try {
										ParentDataRow = Row.GetParentRow(rel_loop);
									} catch {
									}
									if (ParentDataRow == null) {
										ParentDataRow = GetSchemaRow(rel_loop.ParentTable);
									}
									DefineData(ParentDataRow, newPrefix, Level, RecursionLevel + 1);
								}
							}
						}
					}
				}
			}
		}

		private void DefineDetailRows(bool isDesignMode, bool asFields, ref int progressPercent) {
			LlDataSource detailDataSource = ((LlDataRecord)m_MasterSourceEnumerator.Current).GetChildRows();
			RecursivelyDefineDetailRows(isDesignMode, asFields, ref progressPercent, detailDataSource);
		}

		private void DefineMasterRow(bool isDesignMode, bool asFields, ref int progressPercent) {
			DataRow row = AdvancedDataBinding ? m_MasterSourceEnumerator.GetCurrentRow(isDesignMode) : null;
			if (row != null) {
				if (asFields && AutoProjectType == LlProject.LIST) {
					Fields.AddFromDataRow(row, row.Table.TableName, AutoDefineField, ref progressPercent);
				} else {
					Variables.AddFromDataRow(row, row.Table.TableName, AutoDefineVariable, ref progressPercent);
				}
			} else {
				LlDataRecord record = (LlDataRecord)m_MasterSourceEnumerator.Current;
				DefineRecord(isDesignMode, asFields, record, ref progressPercent);

				LlDataSource parentDataSource = record.GetParentRows();
				if (parentDataSource != null) {
					foreach (LlDataRecord parentRow in parentDataSource) {
						DefineRecord(isDesignMode, asFields, parentRow, ref progressPercent);
					}
				}
			}
		}

		private void DefineRecord(bool isDesignMode, bool asFields, LlDataRecord record, ref int progressPercent) {
			foreach (LlDataItem item in record) {
				if (asFields) {
					if (AutoDefineField != null) {
						AutoDefineElementEventArgs autoDefineEventArgs = new AutoDefineElementEventArgs(isDesignMode, item.Name, item.Value, progressPercent);
						OnAutoDefineField(autoDefineEventArgs);
						if (!autoDefineEventArgs.Suppress) {
							Fields.Add(record.Prefix + autoDefineEventArgs.Name, autoDefineEventArgs.Value);
							progressPercent = autoDefineEventArgs.ProgressPercent;
						}
					} else {
						Fields.Add(record.Prefix + item.Name, item.Value);
					}

					// LL.TableName is the record prefix with its dots removed.
					string tableName = record.Prefix.Replace(".", string.Empty);
					Fields.Add("LL.TableName", tableName);

				} else {
					if (AutoDefineVariable != null) {
						AutoDefineElementEventArgs autoDefineEventArgs = new AutoDefineElementEventArgs(isDesignMode, item.Name, item.Value, progressPercent);
						OnAutoDefineVariable(autoDefineEventArgs);

						if (!autoDefineEventArgs.Suppress) {
							Variables.Add(record.Prefix + autoDefineEventArgs.Name, autoDefineEventArgs.Value);
							progressPercent = autoDefineEventArgs.ProgressPercent;
						}
					} else {
						Variables.Add(record.Prefix + item.Name, item.Value);
					}
				}
			}
		}

		/// <summary>
		/// Defines a column for data binding based on the specified name and data type.
		/// </summary>
		/// <param name="name">The name of the column.</param>
		/// <param name="dataType">The type of the column's values. Supported types are DateTime, short, int, long, float, double, decimal, bool and string.</param>
		/// <param name="asFields">True if the column is to be defined as a field; false if it is to be defined as a variable. Variables keep the same value for all records.</param>
		public void DefineSchemaElement(string name, Type dataType, bool asFields) {
			object sampleValue;

			if (dataType == typeof(DateTime)) {
				sampleValue = DateTime.Now;
			} else if (dataType == typeof(bool)) {
				sampleValue = false;
			} else if (dataType == typeof(short) || dataType == typeof(int) || dataType == typeof(long) || dataType == typeof(float) || dataType == typeof(double) || dataType == typeof(decimal)) {
				sampleValue = 0;
			} else { // should be string
				sampleValue = string.Empty;
			}

			if (asFields) {
				Fields.Add(name, sampleValue);
			} else {
				Variables.Add(name, sampleValue);
			}
		}

		/// <summary>
		/// Opens the List &amp; Label designer.
		/// </summary>
		/// <remarks>Allows creation and editing of List &amp; Label projects and sub-projects</remarks>
		public void Design() {
			if (m_DataSource != null) {
				// Adds the directory-autodetect flag when new files are allowed; the
				// AutoProjectType setter removes it again when the value is stored.
				Design((AutoFileAlsoNew) ? AutoProjectType | LlProject.AUTODETECT_DIRECTORY : AutoProjectType);
			} else {
				Design(LlProject.LIST | LlProject.AUTODETECT_DIRECTORY);
			}
		}

		/// <summary>
		/// Opens the List &amp; Label designer.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project that the designer will create or edit</param>
		public void Design(LlProject projectType) {
			if (m_DataSource != null) {
				Design(AutoDialogTitle, projectType, AutoDesignerFile, AutoShowSelectFile);
			} else {
				Design(null, projectType, string.Empty, true);
			}
		}

		/// <summary>
		/// Opens the List &amp; Label designer.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project that the designer will create or edit</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		public void Design(LlProject projectType, string projectFile) {
			if (m_DataSource != null) {
				Design(AutoDialogTitle, projectType, projectFile, AutoShowSelectFile);
			} else {
				Design(null, projectType, projectFile, false);
			}
		}

		/// <summary>
		/// Opens the List &amp; Label designer.
		/// </summary>
		/// <param name="designerTitle">designer caption</param>
		/// <param name="projectType">Type of List &amp; Label project that the designer will create or edit.</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		/// <param name="showFileSelect">Indicates whether to display file selection dialog or not.</param>
		public void Design(string designerTitle, LlProject projectType, string projectFile, bool showFileSelect) {
			Design(null, (IntPtr)GetActiveWindow(), designerTitle, projectType, projectFile, showFileSelect);
		}

		public void Design(object userData, IntPtr windowHandle, string designerTitle, LlProject projectType, string projectFile, bool showFileSelect) {
			// The caller's type replaces AutoProjectType only for this call and is restored in
			// finally, even when the designer throws.
			LlProject projectTypeToRestore = AutoProjectType;
			AutoProjectType = projectType;
			try {
				#region Advanced Data Binding

				if (m_DataSource != null) {
					AutoDesign(designerTitle, projectType, projectFile, showFileSelect);
				} else {
					#endregion

					#region Simple data binding

					SimpleDesign(userData, windowHandle, designerTitle, projectType, projectFile, showFileSelect);
				}
			}
			finally {
				AutoProjectType = projectTypeToRestore;
				#endregion
			}
		}

		public void Design(object userData, IWin32Window owner, string designerTitle, LlProject projectType, string projectFile, bool showFileSelect) {
			{ Design(userData, owner.Handle, designerTitle, projectType, projectFile, showFileSelect); }
		}

		protected override void Dispose(bool disposing) {
			if (!disposed) {
				try {
					Exception moreImportantE = null;
					// Set first so that a re-entrant or repeated Dispose skips straight to the
					// base call.
					disposed = true;
					if (m_Fields != null) {
						try {
							m_Fields.Dispose();
						} catch (Exception e) {
							moreImportantE = e;
						}
					}
					if (m_Variables != null) {
						try {
							m_Variables.Dispose();
						} catch (Exception e) {
							moreImportantE = e;
						}
					}
					if (m_ChartFields != null) {
						try {
							m_ChartFields.Dispose();
						} catch (Exception e) {
							moreImportantE = e;
						}
					}
					// A handle of -1 marks a job that is not open; the callback is detached before
					// the core is disposed so the engine cannot call into a released delegate.
					if ((m_Core != null) && (m_Core.Handle != -1)) {
						try {
							if (m_EnableCallbacks) {
								m_Core.LlSetNotificationCallback(null);
							}
						} finally {
							m_Core.Dispose();
						}
					}
					// Only the last exception caught above is rethrown; earlier ones are lost, but
					// every resource still gets its Dispose call.
					if (moreImportantE != null) throw moreImportantE;
				} finally {
					// Released in finally so the job lock is given up even when disposing a
					// collection or the core throws.
					if (holdsLock) {
						ReleaseLock();
					}
				}
			}

			base.Dispose(disposing);
			// Suppresses finalization after an explicit Dispose so the same cleanup does not run
			// twice.
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// This function allows to test an expression for syntactical correctness.
		/// </summary>
		/// <param name="expression">expression to test</param>
		/// <param name="includeFields">this parameter allows to select if the expression should be checked against available fields.</param>
		/// <returns>
		///   expression-value if expression and value are valid. (WARNING: When using an expression of the new style (date.[day] instead of day(date)),
		///             EvalExpression() may return incorrect results if the expression contains - i.e. may start with - a variable or field and the
		///             following operator is a '.'.
		///             Example (field): "Rechnung.Datum+5" -> evaluation error!
		///             Example (varia): "Today()+5" -> 5 (should evaluate to today's date)
		///  Note: If there is an expression error, a corresponding exception is thrown.
		/// </returns>
		public object EvaluateExpression(string expression, bool includeFields) {
			// A handle of 0 means the expression did not parse; the handle is freed after
			// evaluation, even if the evaluation throws.
			int hExpression = Core.LlExprParse(expression, includeFields);
			if (hExpression == 0) {
				throw new LL_Expression_Exception(string.Format("Expression invalid: \"{0}\"", Core.LlExprError()));
			}
			object eval_value;
			try {
				eval_value = Core.LlExprEvaluateVar(hExpression);
			} finally {
				Core.LlExprFree(hExpression);
			}

			return eval_value;
		}

		/// <summary>
		/// The finalizer runs Dispose(false) on the finalizer thread; there ReleaseLock gives the
		/// job lock back as well.
		/// </summary>
		~ListLabel() {
			Dispose(false);
		}

		/// <summary>
		/// Every case returns 0 unless a handler is attached and the notification needs a result;
		/// structures are copied back to lParam so the engine sees changes made in the handler.
		/// </summary>
		private int GeneralLlCallback(short nMsg, System.IntPtr lParam, int lUserParam) {
			switch (nMsg) {
				case NFY_DRAWUSEROBJECT: {
					if ((DrawUserObject != null) || (UserObjects.Count > 0)) {
						DrawUserObjectEventArgs due = new DrawUserObjectEventArgs((LlDrawUserObj)Marshal.PtrToStructure(lParam, typeof(LlDrawUserObj)));
						// User objects registered by lower-case name go to their own handler
						// instead of the DrawUserObject event.
						if (!UserObjects.Contains(due.Name.ToLower())) {
							OnDrawUserObject(due);
						} else {
							((DrawUserObjectHandler)UserObjects[due.Name.ToLower()])(this, due);
						}
						due.Graphics.Flush();
						Marshal.StructureToPtr(due.CallbackData, lParam, true);
						due.Dispose();
					}
				}
				break;
				case NFY_USEROBJECT_DLG: {
					if ((EditUserObject != null) || (UserObjectsDialogs.Count > 0)) {
						EditUserObjectEventArgs ueo = new EditUserObjectEventArgs((LlEditUserObj)Marshal.PtrToStructure(lParam, typeof(LlEditUserObj)));
						if (!UserObjectsDialogs.Contains(ueo.Name.ToLower())) {
							OnEditUserObject(ueo);
						} else {
							((EditUserObjectHandler)UserObjectsDialogs[ueo.Name.ToLower()])(this, ueo);
						}
						Marshal.StructureToPtr(ueo.CallbackData, lParam, true);
					}
				}
				break; // Message
				case NFY_DRAWTABLELINE: {
					if (DrawTableLine != null) {
						DrawTableLineEventArgs dtle = new DrawTableLineEventArgs((LlTableLine)Marshal.PtrToStructure(lParam, typeof(LlTableLine)));
						OnDrawTableLine(dtle);
						dtle.Dispose();
					}
				}
				break; // Message
				case NFY_DRAWTABLEFIELD: {
					if (DrawTableField != null) {
						DrawTableFieldEventArgs dtfe = new DrawTableFieldEventArgs((LlTableField)Marshal.PtrToStructure(lParam, typeof(LlTableField)));
						OnDrawTableField(dtfe);
						dtfe.Dispose();
					}
				}
				break; // Message
				case NFY_EVALUATE: {
					if (Evaluate != null) {
						EvaluateEventArgs ee = new EvaluateEventArgs((LlExtFct)Marshal.PtrToStructure(lParam, typeof(LlExtFct)));
						OnEvaluate(ee);
						Marshal.StructureToPtr(ee.CallbackData, lParam, true);
					}
				}
				break; // Message
				case NFY_DRAWOBJECT: {
					if (DrawObject != null) {
						DrawObjectEventArgs doe = new DrawObjectEventArgs((LlObject)Marshal.PtrToStructure(lParam, typeof(LlObject)));
						OnDrawObject(doe);
						// Returning 1 tells the engine to hide the object.
						Int32 Result = (doe.HideObject == true) ? 1 : 0;
						Marshal.StructureToPtr(doe.CallbackData, lParam, true);
						doe.Dispose();
						return Result;
					}
				}
				break; // Message
				case NFY_DRAWPAGE: {
					if (DrawPage != null) {
						DrawPageEventArgs dpe = new DrawPageEventArgs((LlPage)Marshal.PtrToStructure(lParam, typeof(LlPage)));
						OnDrawPage(dpe);
						dpe.Dispose();
					}
				}
				break; // Notification
				case NFY_DRAWPROJECT: {
					if (DrawProject != null) {
						DrawProjectEventArgs dpje = new DrawProjectEventArgs((LlProjectStruct)Marshal.PtrToStructure(lParam, typeof(LlProjectStruct)));
						OnDrawProject(dpje);
						dpje.Dispose();
					}
				}
				break; // Notification
				case NFY_SHOWHELP: {
					if (ShowHelp != null) {
						ShowHelpEventArgs she = new ShowHelpEventArgs((LlHelpType)GetHIWORD((int)lParam), GetLOWORD((int)lParam), new DesignerWindow());
						OnShowHelp(she);
						return (she.IsProcessed) ? 1 : 0;
					}
				}
				break; // Message
				case NFY_ENABLEMENU: {
					if (EnableMenu != null) {
						OnEnableMenu(new EnableMenuEventArgs(lParam, new DesignerWindow()));
					}
				}
				break; // Message
				case NFY_MODIFYMENU: {
					if (ModifyMenu != null) {
						OnModifyMenu(new ModifyMenuEventArgs(lParam, new DesignerWindow()));
					}
				}
				break; // Message
				case NFY_SELECTMENU: {
					if (SelectMenu != null) {
						SelectMenuEventArgs sme = new SelectMenuEventArgs((int)lParam, new DesignerWindow());
						OnSelectMenu(sme);
						return (sme.IsProcessed) ? 1 : 0;
					}
				}
				break; // Message
				case NFY_VIEWERBUTTONSTATE: {
					if (ViewerButtonState != null) {
						ViewerButtonStateEventArgs vbse = new ViewerButtonStateEventArgs(GetHIWORD((int)lParam), (LlViewerButtonState)GetLOWORD((int)lParam), new ViewerWindow());
						OnViewerButtonState(vbse);
						return (int)vbse.State;
					}
				}
				break; // Message
				case NFY_VARIABLEHELPTEXT: {
					if (VariableHelpText != null) {
						VariableHelpTextEventArgs avhte = new VariableHelpTextEventArgs(Marshal.PtrToStringUni(lParam));
						OnVariableHelpText(avhte);
						// The help text is passed back as a task-memory Unicode string pointer
						// truncated to int, which fits only in a 32-bit process.
						return (int)System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(avhte.HelpText);
					}
				}
				break; // Message
				case NFY_INFO_METER: {
					if (InfoMeter != null) {
						InfoMeterEventArgs ime = new InfoMeterEventArgs((LlMeterInfo)Marshal.PtrToStructure(lParam, typeof(LlMeterInfo)));
						OnInfoMeter(ime);
					}
				}
				break; // Message
				case NFY_VIEWERBUTTONCLICKED: {
					if (ViewerButtonClicked != null) {
						ViewerButtonClickedEventArgs vbce = new ViewerButtonClickedEventArgs((int)lParam, new ViewerWindow());
						OnViewerButtonClicked(vbce);
						return (vbce.IsProcessed) ? 1 : 0;
					}
				}
				break; // Message
				case NFY_HOSTPRINT: {
					if (HostPrinter != null) {
						HostPrinterEventArgs hpe = new HostPrinterEventArgs((LlPrinter)Marshal.PtrToStructure(lParam, typeof(LlPrinter)));
						OnHostPrinter(hpe);
						Marshal.StructureToPtr(hpe.CallbackData, lParam, true);
						return hpe.ResultValue;
					}
				}
				break; // Message
				case NFY_EXPRERROR: {
					if (ExpressionError != null) {
						OnExpressionError(new ExpressionErrorEventArgs(Marshal.PtrToStringUni(lParam)));
					}
				}
				break; // Notification
				case NFY_CREATEDCPROPERTIES: {
					if (ChangeDCPropertiesCreate != null) {
						ChangeDCPropertiesCreateEventArgs ccpe = new ChangeDCPropertiesCreateEventArgs((LlPrinter)Marshal.PtrToStructure(lParam, typeof(LlPrinter)));
						OnChangeDCPropertiesCreate(ccpe);
						Marshal.StructureToPtr(ccpe.CallbackData, lParam, true);
					}
				}
				break; // Message
				case NFY_STARTDOCPROPERTIES: {
					if (ChangeDCPropertiesDoc != null) {
						ChangeDCPropertiesDocEventArgs cdpe = new ChangeDCPropertiesDocEventArgs((LlPrinter)Marshal.PtrToStructure(lParam, typeof(LlPrinter)));
						OnChangeDCPropertiesDoc(cdpe);
						Marshal.StructureToPtr(cdpe.CallbackData, lParam, true);
					}
				}
				break; // Message
				case NFY_NEWPAGEPROPERTIES: {
					if (ChangeDCPropertiesPage != null) {
						ChangeDCPropertiesPageEventArgs ccpe = new ChangeDCPropertiesPageEventArgs((LlPrinter)Marshal.PtrToStructure(lParam, typeof(LlPrinter)));
						OnChangeDCPropertiesPage(ccpe);
						Marshal.StructureToPtr(ccpe.CallbackData, lParam, true);
					}
				}
				break; // Message
				case NFY_PRINTJOBINFO: {
					if (PrintJobInfo != null) {
						PrintJobInfoEventArgs pje = new PrintJobInfoEventArgs((LlPrintJobInfo)Marshal.PtrToStructure(lParam, typeof(LlPrintJobInfo)));
						OnPrintJobInfo(pje);
					}
				}
				break;
				case NFY_SAVEFILENAME: {
					if (SaveFilename != null) {
						OnSaveFilename(new SaveFilenameEventArgs(Marshal.PtrToStringUni(lParam)));
					}
				}
				break; // Notification
				case NFY_FAILSFILTER: {
					if (FailsFilter != null) {
						OnFailsFilter(new System.EventArgs());
					}
				}
				break;
			}
			return 0;
		}

		/// <summary>
		/// Splits the 32-bit lParam: for example 0x00030005 gives high word 3 and low word 5.
		/// </summary>
		private int GetHIWORD(int Value) {
			return ((Value >> 16) & 65535);
		}

		private int GetLOWORD(int Value) {
			return (Value & 65535);
		}

		/// <summary>
		///   Creates an empty row with the schema of the given table.
		/// </summary>
		protected System.Data.DataRow GetSchemaRow(System.Data.DataTable dt) {
			return dt.NewRow();
		}

		protected void Init(LlLanguage language, System.Globalization.CultureInfo culture, bool enableCallbacks, string debugLogFilePath) {
			if (m_Core == null) m_Core = new LlCore(this);

			this.Dictionary = new ListLabelDictionary(this);

			this.Debug = LlDebug.OFF;

			if (debugLogFilePath != null) {
				Core.LlSetOptionString(LlOptionString.DEBUGLOGFILENAME, debugLogFilePath);
				this.Debug = LlDebug.ON | LlDebug.LOG_TO_FILE;
			}

			if (culture != null) {
				m_CultureLCID = culture.LCID;
				Core.LlJobOpenLCID(culture.LCID);
			} else {
				m_Language = language;
				Core.LlJobOpen((int)language);
			}

			this.UpdateDlgboxMode();
			m_EnableCallbacks = enableCallbacks;
			if (m_EnableCallbacks) {
				// The delegate is stored in a field so the garbage collector cannot reclaim it
				// while the engine still calls it.
				m_cb = new LlCallbackHandler(GeneralLlCallback);
				Core.LlSetNotificationCallback(m_cb);
				// Activate fastest, i.e. endless measuring interval
				Core.LlSetOption(LlOption.MEASURE, int.MaxValue);
			}


			m_Fields = new FieldCollection(this);
			m_Variables = new VariableCollection(this);
			m_ChartFields = new ChartFieldCollection(this);

			m_DesignerFunctions = new DesignerFunctionCollection();
			m_DesignerObjects = new DesignerObjectCollection();

			this.LicensingInfo = string.Empty;
			this.ProjectPassword = string.Empty;

			#region Init Properties

			HelpAvailable = true;
			AutoMultipage = true;
			SpaceOptimization = true;
			VarsCaseSensitive = false;
			// Writing MaxRTFVersion reopens the job through the Language setter, so every option
			// set before this line is reapplied by that setter and the ones after it go to the
			// reopened job.
			MaxRTFVersion = 768;
			XlatVarNames = true;
			CreateInfo = true;
			AddVarsToFields = false;
			ConvertCRLF = false;
			DelayTableHeader = true;
			EMFResolution = 0;
			MultipleTableLines = true;
			NewExpressions = LlNewExpressions.NEW_EXPR_ON;
			NoNoTableCheck = false;
			NoParameterCheck = false;
			OfnDialogExplorer = true;
			SortVariables = true;
			StorageSystem = LlStorageSystem.NEW_STORAGE;
			SupportPageBreak = true;
			TableColoring = LlTableColoring.COLORING_NONE;
			UseBarcodeSizes = false;
			UseHostprinter = false;
			InterCharSpacing = false;
			IncludeFontDescent = false;
			UseChartFields = false;

			// This assigns only the managed flag; whether the callback is attached was settled
			// above by the enableCallbacks argument.
			EnableCallbacks = true;

			Dialog3DText = LlDialog3DText.OFF;
			CompressStorage = true;
			PreviewZoom = 100;

			TabStops = LlTabStop.DELETE;
			DialogButtons = LlDialogBitmapButton.OFF;
			DialogFrame = LlDialogFrame.PLAIN;
			DialogMode = LlDialogMode.LL_DLGMODE_95_UP;

			NoPrintJobSupervision = false;
			#endregion Init Properties
		}

		private void InitDataBinding(bool isDesignMode) {
			m_MasterSource = new LlDataSource(DataSource, DataMember);
			m_MasterSourceEnumerator = (LlDataSourceEnumerator)m_MasterSource.GetEnumerator();

			// In print mode an empty source is an error; the designer works with schema rows and
			// allows no data.
			if (!m_MasterSourceEnumerator.MoveNext() && !isDesignMode) {
				throw new LL_NoData_Exception("Database contains no data or is not accessible.");
			}
		}

		/// <summary>
		/// Determines if the program runs in a webenvironment or windows environment.
		/// </summary>
		/// <returns>true when a webenvironment is used, false otherwise</returns>
		protected bool IsRunningInWebApp() {
			return false;
		}

		/// <summary>
		/// Translates a date number in ddMMyyyy format into a .NET date.
		/// </summary>
		/// <param name="myDate">date number in ddMMyyyy format.</param>
		protected DateTime JulianToDate(double myDate) {
			// Reads the number as ddMMyyyy padded to eight digits; for example 7032024 becomes
			// "07032024", which is 7 March 2024. Fractional parts are rounded by the format.
			string canditate = myDate.ToString("00000000");
			return new DateTime(int.Parse(canditate.Substring(4, 4)), int.Parse(canditate.Substring(2, 2)), int.Parse(canditate.Substring(0, 2)));
		}

		/// <summary>
		/// Raises the AutoDefineField event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineField(AutoDefineElementEventArgs e) {
			if (AutoDefineField != null) {
				AutoDefineField(this, e);
			}
		}

		private void OnAutoDefineFields(DefineElementsEventArgs e) {
			OnAutoDefineNewLine(new AutoDefineNewLineEventArgs(e.IsDesignMode));

			if (DataSource is System.Data.DataSet) {
				switch (AutoMasterMode) {
					case LlAutoMasterMode.PROJECT_NODATA:
						DefineMasterRow(e.IsDesignMode, true, ref e._ProgressPercent);
						break;
					case LlAutoMasterMode.MASTER_ONLY:
						DefineDetailRows(e.IsDesignMode, true, ref e._ProgressPercent);
						if (e.IsDesignMode) break;
						// MASTER_ONLY printing recurses once per master record, ending each
						// record's table and resetting project state before the next; deep data
						// gives deep recursion.
						bool bIsLastRecord = (!m_MasterSourceEnumerator.MoveNext());
						if (bIsLastRecord) {
							e.IsLastRecord = bIsLastRecord;
						} else {
							while (Core.LlPrintFields() == WarningPageFull) {
								OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(e.IsDesignMode));
								Core.LlPrint();
							}

							while (Core.LlPrintFieldsEnd() == WarningPageFull) {
								OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(e.IsDesignMode));
							}
							Core.LlPrintResetProjectState();
							OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(e.IsDesignMode));
							OnAutoDefineVariables(new DefineElementsEventArgs(e.UserData, e.IsDesignMode, e.ProgressPercent, e.IsDesignMode, false));
							while (!Core.LlPrint()) {
								OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(e.IsDesignMode));
							}

							DefineElementsEventArgs ee = new DefineElementsEventArgs(e.UserData, e.IsDesignMode, e.ProgressPercent, e.IsDesignMode, false);
							OnAutoDefineFields(ee);
							e.IsLastRecord = ee.IsLastRecord;
						}
						break;
					case LlAutoMasterMode.DETAIL_RANGE:
						DefineMasterRow(e.IsDesignMode, true, ref e._ProgressPercent);
						DefineDetailRows(e.IsDesignMode, true, ref e._ProgressPercent);
						break;
				}
			} else {
				DefineMasterRow(e.IsDesignMode, true, ref e._ProgressPercent);
			}

			if (!e.IsDesignMode) {
				if (AutoMasterMode == LlAutoMasterMode.DETAIL_RANGE || AutoMasterMode == LlAutoMasterMode.PROJECT_NODATA) {
					// Moving the enumerator here is what tells the print loop that the last record
					// has been passed.
					e.IsLastRecord = (!m_MasterSourceEnumerator.MoveNext());
				}
			}
		}

		/// <summary>
		/// Raises the AutoDefineNewLine event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineNewLine(AutoDefineNewLineEventArgs e) {
			if (AutoDefineNewLine != null) {
				AutoDefineNewLine(this, e);
			}
		}

		/// <summary>
		/// Raises the AutoDefineNewPage event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineNewPage(AutoDefineNewPageEventArgs e) {
			if (AutoDefineNewPage != null) {
				AutoDefineNewPage(this, e);
			}
		}

		/// <summary>
		/// Raises the AutoDefineTable event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineTable(AutoDefineDataItemEventArgs e) {
			if (AutoDefineTable != null) {
				AutoDefineTable(this, e);
			}
		}

		/// <summary>
		/// Raises the AutoDefineTableRelation event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineTableRelation(AutoDefineDataItemEventArgs e) {
			if (AutoDefineTableRelation != null) {
				AutoDefineTableRelation(this, e);
			}
		}

		/// <summary>
		/// Raises the AutoDefineTableSortOrder event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineTableSortOrder(AutoDefineDataItemEventArgs e) {
			if (AutoDefineTableSortOrder != null) {
				AutoDefineTableSortOrder(this, e);
			}
		}

		/// <summary>
		/// Raises the AutoDefineVariable event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnAutoDefineVariable(AutoDefineElementEventArgs e) {
			if (AutoDefineVariable != null) {
				AutoDefineVariable(this, e);
			}
		}

		private void OnAutoDefineVariables(DefineElementsEventArgs e) {
			OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(e.IsDesignMode));

			// Labels and cards consume one master record for each set of variables; list projects
			// use master variables only in MASTER_ONLY mode.
			if ((AutoProjectType == LlProject.LABEL) || (AutoProjectType == LlProject.CARD)) {
				DefineMasterRow(e.IsDesignMode, false, ref e._ProgressPercent);
				if (!e.IsDesignMode) {
					e.IsLastRecord = (!m_MasterSourceEnumerator.MoveNext());
				}
			} else if (AutoMasterMode == LlAutoMasterMode.MASTER_ONLY) {
				DefineMasterRow(e.IsDesignMode, false, ref e._ProgressPercent);
			}
		}

		/// <summary>
		/// Raises the ChangeDCPropertiesCreate event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnChangeDCPropertiesCreate(ChangeDCPropertiesCreateEventArgs e) {
			if (ChangeDCPropertiesCreate != null) {
				ChangeDCPropertiesCreate(this, e);
			}
		}

		/// <summary>
		/// Raises the ChangeDCPropertiesDoc event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnChangeDCPropertiesDoc(ChangeDCPropertiesDocEventArgs e) {
			if (ChangeDCPropertiesDoc != null) {
				ChangeDCPropertiesDoc(this, e);
			}
		}

		/// <summary>
		/// Raises the ChangeDCPropertiesPage event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnChangeDCPropertiesPage(ChangeDCPropertiesPageEventArgs e) {
			if (ChangeDCPropertiesPage != null) {
				ChangeDCPropertiesPage(this, e);
			}
		}

		/// <summary>
		/// Raises the DefineFields event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDefineFields(DefineElementsEventArgs e) {
			if (DefineFields != null) {
				DefineFields(this, e);
			}
		}

		/// <summary>
		/// Raises the DefinePrintOptions event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDefinePrintOptions(EventArgs e) {
			if (DefinePrintOptions != null) {
				DefinePrintOptions(this, e);
			}
		}

		/// <summary>
		/// Raises the DefineVariables event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDefineVariables(DefineElementsEventArgs e) {
			if (DefineVariables != null) {
				DefineVariables(this, e);
			}
		}

		/// <summary>
		/// Raises the DrawObject event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDrawObject(DrawObjectEventArgs e) {
			if (DrawObject != null) {
				DrawObject(this, e);
			}
		}

		/// <summary>
		/// Raises the DrawPage event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDrawPage(DrawPageEventArgs e) {
			if (DrawPage != null) {
				DrawPage(this, e);
			}
		}

		/// <summary>
		/// Raises the DrawProject event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDrawProject(DrawProjectEventArgs e) {
			if (DrawProject != null) {
				DrawProject(this, e);
			}
		}

		/// <summary>
		/// Raises the DrawTableField event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDrawTableField(DrawTableFieldEventArgs e) {
			if (DrawTableField != null) {
				DrawTableField(this, e);
			}
		}

		/// <summary>
		/// Raises the DrawTableLine event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDrawTableLine(DrawTableLineEventArgs e) {
			if (DrawTableLine != null) {
				DrawTableLine(this, e);
			}
		}

		/// <summary>
		/// Raises the DrawUserObject event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnDrawUserObject(DrawUserObjectEventArgs e) {
			if (DrawUserObject != null) {
				DrawUserObject(this, e);
			}
		}

		/// <summary>
		/// Raises the EditUserObject event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnEditUserObject(EditUserObjectEventArgs e) {
			if (EditUserObject != null) {
				EditUserObject(this, e);
			}
		}

		/// <summary>
		/// Raises the EnableMenu event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnEnableMenu(EnableMenuEventArgs e) {
			if (EnableMenu != null) {
				EnableMenu(this, e);
			}
		}

		/// <summary>
		/// Raises the Evaluate event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnEvaluate(EvaluateEventArgs e) {
			if (Evaluate != null) {
				Evaluate(this, e);
			}
		}

		/// <summary>
		/// Raises the ExpressionError event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnExpressionError(ExpressionErrorEventArgs e) {
			if (ExpressionError != null) {
				ExpressionError(this, e);
			}
		}

		/// <summary>
		/// Raises the FailsFilter event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnFailsFilter(EventArgs e) {
			if (FailsFilter != null) {
				FailsFilter(this, e);
			}
		}

		/// <summary>
		/// Raises the HostPrinter event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnHostPrinter(HostPrinterEventArgs e) {
			if (HostPrinter != null) {
				HostPrinter(this, e);
			}
		}

		/// <summary>
		/// Raises the InfoMeter event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnInfoMeter(InfoMeterEventArgs e) {
			if (InfoMeter != null) {
				InfoMeter(this, e);
			}
		}

		/// <summary>
		/// Raises the ModifyMenu event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnModifyMenu(ModifyMenuEventArgs e) {
			if (ModifyMenu != null) {
				ModifyMenu(this, e);
			}
		}

		/// <summary>
		/// Raises the PrintJobInfo event.
		/// </summary>
		/// <param name="e">en argument containing the print job parameters.</param>
		protected virtual void OnPrintJobInfo(PrintJobInfoEventArgs e) {
			if (PrintJobInfo != null) {
				PrintJobInfo(this, e);
			}
		}

		/// <summary>
		/// Raises the SaveFilename event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnSaveFilename(SaveFilenameEventArgs e) {
			if (SaveFilename != null) {
				SaveFilename(this, e);
			}
		}

		/// <summary>
		/// Raises the SelectMenu event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnSelectMenu(SelectMenuEventArgs e) {
			if (SelectMenu != null) {
				SelectMenu(this, e);
			}
		}

		/// <summary>
		/// Raises the ShowHelp event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnShowHelp(ShowHelpEventArgs e) {
			if (ShowHelp != null) {
				ShowHelp(this, e);
			}
		}

		/// <summary>
		/// Raises the VariableHelpText event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnVariableHelpText(VariableHelpTextEventArgs e) {
			if (VariableHelpText != null) {
				VariableHelpText(this, e);
			}
		}

		/// <summary>
		/// Raises the ViewerButtonClicked event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnViewerButtonClicked(ViewerButtonClickedEventArgs e) {
			if (ViewerButtonClicked != null) {
				ViewerButtonClicked(this, e);
			}
		}

		/// <summary>
		/// Raises the ViewerButtonState event.
		/// </summary>
		/// <param name="e">en argument containing the define parameters.</param>
		protected virtual void OnViewerButtonState(ViewerButtonStateEventArgs e) {
			if (ViewerButtonState != null) {
				ViewerButtonState(this, e);
			}
		}

		/// <summary>
		///   Declares all variables and fields necessary to print a new page.
		/// </summary>
		protected virtual void PassDataStructure() {
			// The table declarations are reset first so tables from an earlier call do not carry
			// over.
			Core.LlDbAddTable(null);

			if (DataSource is DataViewManager) {
				DataViewManager dvm = DataSource as DataViewManager;
				m_oDataSet = dvm.DataSet;
				m_oDataViewManager = dvm;
			} else if (DataSource is DataSet) {
				m_oDataSet = DataSource as DataSet;
				m_oDataViewManager = null;
			}

			// With no DataMember every table and relation is declared; with one, only that table
			// and the tables reachable through its child relations.
			if ((DataMember == null) || (DataMember.Length == 0)) {
				//declare all tables and relations
				foreach (DataTable table in m_oDataSet.Tables) {
					AutoDefineDataItemEventArgs adi_table = new AutoDefineDataItemEventArgs(table.TableName, table.TableName);
					OnAutoDefineTable(adi_table);
					if (!adi_table.Suppress) {
						Core.LlDbAddTable(table.TableName);
						if (m_oDataViewManager == null) {
							if (table.Rows.Count > 0) {
								DefineData(table.DefaultView[0].Row, 1);
							} else {
								DefineData(GetSchemaRow(table), 1);
							}
						} else {
							DataView view = m_oDataViewManager.CreateDataView(table);
							if (view.Count > 0) {
								DefineData(view[0].Row, 1);
							} else {
								DefineData(GetSchemaRow(view.Table), 1);
							}
						}
						foreach (DataColumn dc in table.Columns) {
							AutoDefineDataItemEventArgs adi_sortorder_asc = new AutoDefineDataItemEventArgs(table.TableName, dc.ColumnName + " ASC");
							OnAutoDefineTableSortOrder(adi_sortorder_asc);
							if (!adi_sortorder_asc.Suppress) {
								Core.LlDbAddTableSortOrder(table.TableName, adi_sortorder_asc.Name, Dictionary.Fields.GetItemDisplayName(dc.ColumnName, true) + " [+]");
							}

							AutoDefineDataItemEventArgs adi_sortorder_desc = new AutoDefineDataItemEventArgs(table.TableName, dc.ColumnName + " DESC");
							OnAutoDefineTableSortOrder(adi_sortorder_desc);
							if (!adi_sortorder_desc.Suppress) {
								Core.LlDbAddTableSortOrder(table.TableName, adi_sortorder_desc.Name, Dictionary.Fields.GetItemDisplayName(dc.ColumnName, true) + " [-]");
							}
						}
					}
				}

				foreach (DataRelation drLoop in m_oDataSet.Relations) {
					AutoDefineDataItemEventArgs adi_relation = new AutoDefineDataItemEventArgs(string.Empty, drLoop.RelationName);
					OnAutoDefineTableRelation(adi_relation);
					if (!adi_relation.Suppress) {
						Core.LlDbAddTableRelation(drLoop.ChildTable.TableName, drLoop.ParentTable.TableName, drLoop.RelationName);
					}
				}
			} else {
				//declare current table and related tables
				if (m_oDataSet.Tables[DataMember] == null) {
					LLException.CheckReturn(ErrorUnknownTable);
				}
				AutoDefineDataItemEventArgs ade = new AutoDefineDataItemEventArgs(DataMember, DataMember);
				OnAutoDefineTable(ade);
				if (!ade.Suppress) {
					Core.LlDbAddTable(DataMember);
					// In MASTER_ONLY mode the member table is the master, and its columns are
					// declared as variables by DefineData at level 0.
					if (AutoMasterMode == LlAutoMasterMode.MASTER_ONLY) {
						Core.LlDbSetMasterTable(DataMember);
					}
					DataTable dtTable = m_oDataSet.Tables[DataMember];
					if (m_oDataViewManager == null) {
						// A sample row defines the field names and types; an empty table falls
						// back to a blank schema row so the designer still sees its columns.
						if (dtTable.DefaultView.Count > 0) {
							DefineData(dtTable.DefaultView[0].Row, 0);
						} else {
							DefineData(GetSchemaRow(dtTable), 0);
						}
					} else {
						DataView view = m_oDataViewManager.CreateDataView(dtTable);
						if (view.Count > 0) {
							DefineData(view[0].Row, 0);
						} else {
							DefineData(GetSchemaRow(view.Table), 0);
						}
					}
					foreach (DataColumn dc in dtTable.Columns) {
						AutoDefineDataItemEventArgs adi_sortorder_asc = new AutoDefineDataItemEventArgs(dtTable.TableName, dc.ColumnName + " ASC");
						OnAutoDefineTableSortOrder(adi_sortorder_asc);
						if (!adi_sortorder_asc.Suppress) {
							Core.LlDbAddTableSortOrder(dtTable.TableName, adi_sortorder_asc.Name, Dictionary.Fields.GetItemDisplayName(dc.ColumnName, true) + " [+]");
						}
						AutoDefineDataItemEventArgs adi_sortorder_desc = new AutoDefineDataItemEventArgs(dtTable.TableName, dc.ColumnName + " DESC");
						OnAutoDefineTableSortOrder(adi_sortorder_desc);
						if (!adi_sortorder_desc.Suppress) {
							Core.LlDbAddTableSortOrder(dtTable.TableName, adi_sortorder_desc.Name, Dictionary.Fields.GetItemDisplayName(dc.ColumnName, true) + " [-]");
						}
					}
				}
				DefineChildTables(m_oDataSet.Tables[DataMember], new System.Collections.ArrayList());
			}
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		public void Print() {
			if (m_DataSource != null) {
				Print(AutoProjectType);
			} else {
				Print(LlProject.LIST);
			}
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project to use for printing</param>
		public void Print(LlProject projectType) {
			if (m_DataSource != null) {
				Print(projectType, AutoDesignerFile, AutoShowSelectFile);
			} else {
				Print(projectType, string.Empty, true);
			}
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project to use for printing</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		public void Print(LlProject projectType, string projectFile) {
			if (m_DataSource != null) {
				Print(projectType, projectFile, AutoShowSelectFile);
			} else {
				Print(projectType, projectFile, false);
			}
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project to use for printing</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		/// <param name="showFileSelect">Indicates whether to display file selection dialog or not.</param>
		public void Print(LlProject projectType, string projectFile, bool showFileSelect) {
			if (m_DataSource != null) {
				Print(projectType, projectFile, showFileSelect, AutoDestination);
			} else {
				Print(projectType, projectFile, showFileSelect, LlPrintMode.DESTINATION_EXPORT);
			}
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project to use for printing</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		/// <param name="showFileSelect">Indicates whether to display file selection dialog or not.</param>
		/// <param name="printMode">Destination for the print (Printer, Preview or Export).</param>
		public void Print(LlProject projectType, string projectFile, bool showFileSelect, LlPrintMode printMode) {
			if (m_DataSource != null) {
				Print(null, projectType, projectFile, showFileSelect, printMode, AutoBoxType, (IntPtr)GetActiveWindow(), AutoDialogTitle, AutoShowPrintOptions, Core.TempPath);
			} else {
				Print(null, projectType, projectFile, showFileSelect, printMode, LlBoxType.BOX_WITH_CANCEL, (IntPtr)GetActiveWindow(), string.Empty, true, Core.TempPath);
			}
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		/// <param name="projectType">Type of List &amp; Label project to use for printing</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		/// <param name="showFileSelect">Indicates whether to display file selection dialog or not.</param>
		/// <param name="printMode">Destination for the print (Printer, Preview or Export).</param>
		/// <param name="boxType">The type of processing box to display while printing.</param>
		/// <param name="dialogTitle">The title of the print options dialog box</param>
		/// <param name="showPrintOptions">Indicates whether to display the print options dialog box or not.</param>
		/// <param name="tempPath">For print destination to print job print preview, the optional path of the temporary preview files.</param>
		public void Print(LlProject projectType, string projectFile, bool showFileSelect, LlPrintMode printMode, LlBoxType boxType, string dialogTitle, bool showPrintOptions, string tempPath) {
			Print(null, projectType, projectFile, showFileSelect, printMode, boxType, (IntPtr)GetActiveWindow(), dialogTitle, showPrintOptions, tempPath);
		}

		/// <summary>
		/// Gives a listography-/ label- or cardrepport.
		/// </summary>
		/// <param name="userData">user supplied data, accessible by event cb notification to identify parameters in event handlers</param>
		/// <param name="projectType">Type of List &amp; Label project to use for printing</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		/// <param name="showFileSelect">Indicates whether to display file selection dialog or not.</param>
		/// <param name="printMode">Destination for the print (Printer, Preview or Export).</param>
		/// <param name="boxType">The type of processing box to display while printing.</param>
		/// <param name="windowHandle">a handle to a window which is the parent for the print preview (only applies to IntPtr versions)</param>
		/// <param name="dialogTitle">The title of the print options dialog box</param>
		/// <param name="showPrintOptions">Indicates whether to display the print options dialog box or not.</param>
		/// <param name="tempPath">For print destination to print job print preview, the optional path of the temporary preview files.</param>
		public void Print(object userData, LlProject projectType, string projectFile, bool showFileSelect, LlPrintMode printMode, LlBoxType boxType, IntPtr windowHandle, string dialogTitle, bool showPrintOptions, string tempPath) {
			// Same temporary override as Design: bound-mode helpers read AutoProjectType, so it
			// has to match this call until finally restores it.
			LlProject projectTypeToRestore = AutoProjectType;
			AutoProjectType = projectType;
			try {
				#region Advanced databinding

				if (m_DataSource != null) {
					AutoPrint(projectType, projectFile, showFileSelect, printMode, boxType, windowHandle, dialogTitle, showPrintOptions, tempPath);
				}

				#endregion
				else {
					#region Simple databinding

					SimplePrint(userData, projectType, projectFile, showFileSelect, printMode, boxType, windowHandle, dialogTitle, showPrintOptions, tempPath);

					#endregion
				}
			} catch (System.Exception ex) {

				throw;
			}
			finally {
				AutoProjectType = projectTypeToRestore;
			}
		}

		public void Print(object userData, LlProject projectType, string projectFile, bool showFileSelect, LlPrintMode printMode, LlBoxType boxType, IWin32Window owner, string dialogTitle, bool showPrintOptions, string tempPath) {
			{ Print(userData, projectType, projectFile, showFileSelect, printMode, boxType, owner.Handle, dialogTitle, showPrintOptions, tempPath); }
		}

		private int PrintDataView(DataView view, int Level, int CurrentTableNo, string sPrintBoxInfo) {
			int eRetConst = 0;

			if (view.Count > 0) {
				// Each root table gets an equal share of the progress bar; with 3 tables that is
				// 33, and the second table at half its rows reports 33 + 17 = 50. Integer division
				// means the total can stay below 100.
				int nProgressTablePart = System.Convert.ToInt32(100 / Core.LlPrintDbGetRootTableCount()); //shows progress of table
				int recordCount = view.Count;
				IEnumerator en = view.GetEnumerator();
				en.Reset();
				int CurrentRecordNo = 0;
				while (en.MoveNext()) {
					DataRowView record = (DataRowView)en.Current;
					DefineData(record.Row, Level);
					if (Level == 0) {
						int percentToReport = nProgressTablePart * (CurrentTableNo - 1) + System.Convert.ToInt32(((double)CurrentRecordNo / (double)recordCount) * nProgressTablePart);
						Core.LlPrintSetBoxText(sPrintBoxInfo, percentToReport);
					}
					OnAutoDefineNewLine(new AutoDefineNewLineEventArgs(false));
					// A full page is answered by starting a new page and offering the same row
					// again, until the engine accepts it.
					eRetConst = Core.LlPrintFields();
					while (eRetConst == WarningPageFull) {
						OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(false));

						Core.LlPrint();
						OnAutoDefineNewLine(new AutoDefineNewLineEventArgs(false));
						eRetConst = Core.LlPrintFields();
					}

					// Stops early once the copy counter passes the number of copies.
					if (Core.LlPrintGetOption(LlPrintOption.OPTION_COLLATE) > Core.LlPrintGetOption(LlPrintOption.OPTION_TOCOPIES)) {
						break;
					}

					// The repeat-data warning asks for the current row's child rows; the child
					// table prints one level deeper and can return the warning again.
					while (eRetConst == WarningRepeatData) {
						DataView childView = record.CreateChildView(m_oDataSet.Relations[Core.LlPrintDbGetCurrentTableRelation()]);
						if (childView == null) {
							LLException.CheckReturn(ErrorUnknownTable);
						}
						if (m_oDataViewManager != null) {
							childView.RowFilter = m_oDataViewManager.DataViewSettings[childView.Table.TableName].RowFilter;
						}
						string newSortOrder = Core.LlPrintDbGetCurrentTableSortOrder();
						if ((newSortOrder != null) && (newSortOrder != string.Empty)) {
							childView.Sort = newSortOrder;
						}
						eRetConst = PrintDataView(childView, Level + 1, 0, sPrintBoxInfo);
					}
					CurrentRecordNo++;
					// Guards against an enumerator that returns more rows than counted when the
					// loop began.
					if (CurrentRecordNo > recordCount) {
						break;
					}
				}
			}

			// Closes the table; a full page at the footer takes new pages until the end fits. The
			// final code tells the caller whether to repeat.
			eRetConst = Core.LlPrintFieldsEnd();
			while (eRetConst == WarningPageFull) {
				OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(false));
				eRetConst = Core.LlPrintFieldsEnd();
			}

			return eRetConst;
		}

		private void RecursivelyDefineDetailRows(bool isDesignMode, bool asFields, ref int progressPercent, LlDataSource DetailSource) {
			bool isFirstRow = true;
			if (DetailSource != null) {
				for (LlDataSourceEnumerator enumerator = (LlDataSourceEnumerator)DetailSource.GetEnumerator(); enumerator.MoveNext(); ) {
					LlDataRecord record = (LlDataRecord)enumerator.Current;
					// A DataView record stands for a child table: an empty one is skipped when
					// printing but replaced by a blank row in design mode; a filled one is walked
					// row by row.
					if (record._Record is DataView) {
						if (((DataView)record._Record).Count == 0) {
							if (isDesignMode) {
								record = new LlDataRecord(((DataView)record._Record).Table.NewRow());
							} else {
								continue;
							}
						} else {
							RecursivelyDefineDetailRows(isDesignMode, asFields, ref progressPercent, new LlDataSource(record._Record));
							continue;
						}
					}

					// Fields are always declared here; asFields is not passed on.
					DefineRecord(isDesignMode, true, record, ref progressPercent);
					// some things are done only once
					if (isFirstRow) {
						LlDataSource childDataSource = record.GetChildRows();
						if (childDataSource != null && childDataSource.GetEnumerator().MoveNext()) {
							isFirstRow = false;
						}
					}
				}

				LlDataSourceEnumerator detailEnumerator = (LlDataSourceEnumerator)DetailSource.GetEnumerator();
				bool hasRecord = detailEnumerator.MoveNext();
				while (hasRecord) {
					LlDataRecord record = (LlDataRecord)detailEnumerator.Current;
					if (record._Record is DataView && ((DataView)record._Record).Count == 0) {
						record = new LlDataRecord(((DataView)record._Record).Table.NewRow());
					}

					LlDataSource childDataSource = record.GetChildRows();
					if (childDataSource != null) {
						RecursivelyDefineDetailRows(isDesignMode, asFields, ref progressPercent, childDataSource);
					}
					this.DefineRecord(isDesignMode, true, record, ref progressPercent);
					hasRecord = detailEnumerator.MoveNext();
					// In print mode a row is sent to the table before the next one is defined, but
					// only while the first row has not yet shown child rows.
					if ((!isDesignMode) && hasRecord && isFirstRow) {
						while (Core.LlPrintFields() == WarningPageFull) {
							OnAutoDefineNewPage(new AutoDefineNewPageEventArgs(isDesignMode));

							Core.LlPrint();
						}
					}
				}
			}
		}

		/// <summary>
		///   Resets the LLXBase pointer.
		/// </summary>
		protected internal void RemoveLLXBase() {
			Core.LlSetOption(LlOption.LLXBASEPOINTER, 0);
		}

		/// <summary>
		/// Sets the data source and the data member used for data binding.
		/// </summary>
		/// <param name="dataSource">A System.Data.DataSet that respresents the DataSource that will originate the list data.</param>
		/// <param name="dataMember">A String that represents the List &amp; Label project's main table.</param>
		public virtual void SetDataBinding(object dataSource, string dataMember) {
			DataSource = dataSource;
			DataMember = dataMember;
		}

		protected void SetExportOptions() {
			// for web to work the output is bound to export.target, export.path and export.filename.
			// exportoptions hashtable may contain additional parameters.
			string printTarget = string.Empty;
			if (ExportOptions.Contains("Export.Target")) {
				// The target is applied before the other keys so that each parameter below is set
				// for that target.
				printTarget = ExportOptions["Export.Target"].ToString();
				Core.LlPrintSetOptionString(LlPrintOptionString.PRINTTARGET, printTarget);
			}
			foreach (string key in ExportOptions.Keys) {
				string exportOptionValue = ExportOptions[key] as string;
				if (exportOptionValue != null) {
					if (key != null && key.Length > 0 && key != "Export.Target") {
						Core.LlXSetParameter(LlExtensionType.EXPORT, printTarget, key, exportOptionValue);
					}
				}
			}
			bool isRunningAsWebApp = IsRunningInWebApp();
			// make sure that export runs silently
			if (isRunningAsWebApp && printTarget != "PRV") {
				Core.LlXSetParameter(LlExtensionType.EXPORT, printTarget, "Export.Quiet", "1");
			}

			// results of web applications are not signed
			if (isRunningAsWebApp && printTarget != "PRV") {
				Core.LlXSetParameter(LlExtensionType.EXPORT, printTarget, "Export.SignResult", "0");
			}
		}

		/// <summary>
		/// Executes a call to the List &amp; Label designer.
		/// </summary>
		/// <param name="designerTitle">designer caption</param>
		/// <param name="projectType">Type of List &amp; Label project that the designer will create or edit.</param>
		/// <param name="projectFile">List &amp; Label project file</param>
		/// <param name="showFileSelect">Indicates whether to display file selection dialog or not.</param>
		protected virtual void SimpleDesign(object userData, IntPtr windowHandle, string designerTitle, LlProject projectType, string projectFile, bool showFileSelect) {
			if (IsRunningInWebApp()) {
				throw new LL_NoWebDesigner_Exception("The Designer is not available in web applications. Make sure to deploy predefined projects or a Winforms application for design.");
			}
			LlProject actualProjectType = projectType;
			int nProgressPercent = 0;
			bool bIsLastRecord = false;
			if (designerTitle == null) {
				designerTitle = CategoryDesigner;
			}
			if (showFileSelect) {
				Core.LlSelectFileDlgTitleEx(windowHandle, designerTitle, projectType, ref projectFile);
			}
			if (((uint)projectType & 15) == (uint)LlProject.LABEL) {
				projectType = LlProject.LABEL;
			} else if (((uint)projectType & 15) == (uint)LlProject.CARD) {
				projectType = LlProject.CARD;
			} else if (((uint)projectType & 15) == (uint)LlProject.LIST) {
				projectType = LlProject.LIST;
			}

			if (((uint)actualProjectType & (uint)LlProject.DATACHANGE) == (uint)LlProject.DATACHANGE) {
				projectType |= LlProject.DATACHANGE;
			}

			ChartFields.Clear();
			Variables.Clear();

			DefineElementsEventArgs ee = new DefineElementsEventArgs(userData, true, nProgressPercent, bIsLastRecord, false);
			if (IsAutoDefineMode) {
				OnAutoDefineVariables(ee);
			} else {
				OnDefineVariables(ee);
			}
			nProgressPercent = ee._ProgressPercent;
			bIsLastRecord = ee.IsLastRecord;

			Fields.Clear();

			ee = new DefineElementsEventArgs(userData, true, nProgressPercent, bIsLastRecord, false);
			if (IsAutoDefineMode) {
				OnAutoDefineFields(ee);
			} else {
				OnDefineFields(ee);
			}
			nProgressPercent = ee._ProgressPercent;
			bIsLastRecord = ee.IsLastRecord;

			Core.LlDefineLayout(windowHandle, designerTitle, projectType, projectFile);
		}

		/// <summary>
		/// Executes a call to the List &amp; Label PrintWithBoxStart-Function.
		/// </summary>
		protected virtual void SimplePrint(object userData, LlProject projectType, string projectFile, bool showFileSelect, LlPrintMode printMode, LlBoxType boxType, IntPtr windowHandle, string dialogTitle, bool showPrintOptions, string tempPath) {
			bool bRepeatData = false;
			bool bIsLastRecord = false;
			int nProgressPercent = -1;
			bool bResetProjectState = false;
			bool previewMode = (printMode == LlPrintMode.PREVIEW);
			string fileName = string.Empty;
			// AUTOMULTIPAGE and DELAYCELLPRINT are forced on for list printing and restored after
			// LlPrintEnd; an exception between the two leaves them forced on.
			bool autoMultipageBackup = Core.LlGetOption(LlOption.AUTOMULTIPAGE) == 1;
			bool delayTableHeaderBackup = Core.LlGetOption(LlOption.DELAYCELLPRINT) == 1;
			int currentRecordNo = 0;
			int tableRows = 0;
			if (IsAutoDefineMode && AdvancedDataBinding) {
				if (DataSource is DataTable) {
					tableRows = (DataSource as DataTable).Rows.Count;
				} else if (DataSource is DataView) {
					tableRows = (DataSource as DataView).Count;
				}
			}

			#region Handle Print-Destination
			if ((int)printMode == PreviewControlPrintMode) {
				if (PreviewControl != null) {
					PrintPreviewControl previewControl = PreviewControl as PrintPreviewControl;
					if (previewControl != null) {
						if (previewControl.Document != null) {
							previewControl.Document.Dispose();
						}
					} else {
						ListLabelPreviewControl previewControl2 = PreviewControl as ListLabelPreviewControl;
						if (previewControl2 != null) {
							previewControl2.FileName = string.Empty;
						}
					}
				}
			}
			#endregion

			if (showFileSelect && !IsRunningInWebApp()) {
				Core.LlSelectFileDlgTitleEx(windowHandle, dialogTitle, projectType, ref projectFile);
			}

			if (((uint)projectType & 15) == (uint)LlProject.LABEL) {
				projectType = LlProject.LABEL;
			} else if (((uint)projectType & 15) == (uint)LlProject.CARD) {
				projectType = LlProject.CARD;
			} else if (((uint)projectType & 15) == (uint)LlProject.LIST) {
				projectType = LlProject.LIST;
			}

			Core.FileNamePendingPrint = projectFile;

			// Despite its name, this flag is true for labels and cards, which print only variables
			// and skip field definition.
			bool checkListOrTable = ((projectType == LlProject.LABEL) || (projectType == LlProject.CARD));

			ChartFields.Clear();
			Variables.Clear();

			DefineElementsEventArgs ee = new DefineElementsEventArgs(userData, true, nProgressPercent, bIsLastRecord, bResetProjectState);
			if (IsAutoDefineMode) {
				OnAutoDefineVariables(ee);
			} else {
				OnDefineVariables(ee);
			}
			nProgressPercent = ee._ProgressPercent;

			if (!checkListOrTable) {
				Fields.Clear();
				ee = new DefineElementsEventArgs(userData, true, nProgressPercent, bIsLastRecord, bRepeatData);
				if (IsAutoDefineMode) {
					OnAutoDefineFields(ee);
				} else {
					OnDefineFields(ee);
				}
				nProgressPercent = ee._ProgressPercent;
			}
			if (IsRunningInWebApp() && projectFile == string.Empty) {
				throw new LL_CfgNotFound_Exception("Make sure to set the AutoDesignerFile property to the project of your choice!");
			}
			LlBoxType boxTypeToUse = boxType;
			if (IsRunningInWebApp()) {
				boxTypeToUse = LlBoxType.NOBOX;
			}
			Core.LlPrintWithBoxStart(projectType, projectFile, printMode, boxTypeToUse, windowHandle, dialogTitle);

			int i = 1;
			if (IsRunningInWebApp() && ExportOptions.Count == 0 && DefinePrintOptions == null) {
				throw new LL_NoDestination_Exception("No destination error - make sure to add \"Export.File\", \"Export.Target\" and \"Export.Path\" to the ExportOptions enumeration!");
			}

			if (printMode == LlPrintMode.DESTINATION_EXPORT) {
				SetExportOptions();
			}

			OnDefinePrintOptions(EventArgs.Empty);
			if (showPrintOptions && !IsRunningInWebApp()) {
				if (checkListOrTable) {
					// For labels and cards the copies chosen in the dialog are read back, and the
					// engine is set to 1 so the loop below repeats each record that many times.
					Core.LlPrintSetOption(LlPrintOption.OPTION_COPIES, i);
				} else {
					Core.LlPrintSetOption(LlPrintOption.OPTION_SHOWSTANDARDPRINTOPTIONS, 1);
				}
				Core.LlPrintOptionsDialog(windowHandle, dialogTitle);
				Core.LlPrintSetOption(LlPrintOption.OPTION_COLLATE, 1);
				if (printMode != LlPrintMode.PREVIEW) {
					previewMode = Core.LlPrintGetOption(LlPrintOption.DLGPRINT_PREVIEW_CHECK) == PrintDialogDestinationPreview;
				}
				if (checkListOrTable) {
					i = Core.LlPrintGetOption(LlPrintOption.OPTION_COPIES);
					Core.LlPrintSetOption(LlPrintOption.OPTION_COPIES, 1);
				} else if (Core.LlPrintGetOption(LlPrintOption.OPTION_CURRENTPAGE) == 0) {
					Core.LlPrintSetOption(LlPrintOption.OPTION_COPIES, 1);
				}
			}

			string printBoxInfo = null;

			if (previewMode || (int)printMode == PreviewControlPrintMode) {
				fileName = projectFile;
				Core.LlPreviewSetTempPath(tempPath);
			}

			if (checkListOrTable) {
				while (!bIsLastRecord) {
					#region Define variables again
					ee = new DefineElementsEventArgs(userData, false, nProgressPercent, bIsLastRecord, false);
					if (IsAutoDefineMode) {
						OnAutoDefineVariables(ee);
					} else {
						OnDefineVariables(ee);
					}
					#endregion

					#region Define Progress for Box
					if (IsAutoDefineMode && AdvancedDataBinding && tableRows > 0) {
						nProgressPercent = System.Convert.ToInt32(((double)++currentRecordNo / (double)tableRows) * 100.0);
					} else {
						nProgressPercent = ee._ProgressPercent;
					}
					bIsLastRecord = ee.IsLastRecord;
					// Progress is clamped to -1 to 100; a negative value is not shown in the box.
					if (nProgressPercent < 0) {
						nProgressPercent = -1;
					} else if (nProgressPercent > 100) {
						nProgressPercent = 100;
						Core.LlPrintSetBoxText(printBoxInfo, nProgressPercent);
					} else {
						Core.LlPrintSetBoxText(printBoxInfo, nProgressPercent);
					}
					#endregion

					//call of printfunction
					int i2 = i;
					while ((i2--) > 0) {
						while (!Core.LlPrint())
							;
					}

				}
			} else {
				bool blnPrintFieldsEnd = false;

				Core.LlSetOption(LlOption.AUTOMULTIPAGE, 1);
				Core.LlSetOption(LlOption.DELAYCELLPRINT, 1);

				// Keeps running while records remain, or for one more pass when the final record
				// is waiting to be repeated after a page break.
				while ((bRepeatData && bIsLastRecord && !blnPrintFieldsEnd) || (!bIsLastRecord && !blnPrintFieldsEnd)) {
					if (!bRepeatData) {
						ee = new DefineElementsEventArgs(userData, false, nProgressPercent, bIsLastRecord, false);
						if (IsAutoDefineMode) {
							OnAutoDefineVariables(ee);
						} else {
							OnDefineVariables(ee);
						}
						nProgressPercent = ee._ProgressPercent;
						bIsLastRecord = ee.IsLastRecord;
					}
					blnPrintFieldsEnd = false;

					try {
						while (!Core.LlPrint())
							;
					} catch (LL_CannotCreateTempFile_Exception) {
						throw new LL_CannotCreateTempFile_Exception("No sufficient rights to create a file. When printing to export, make sure you have assigned sufficient rights to Export.Path and Export.File");
					}

					while ((bRepeatData && bIsLastRecord && !blnPrintFieldsEnd) || (!bIsLastRecord && !blnPrintFieldsEnd)) {
						if (!bRepeatData) {
							ee = new DefineElementsEventArgs(userData, false, nProgressPercent, bIsLastRecord, bResetProjectState);
							if (IsAutoDefineMode) {
								OnAutoDefineFields(ee);
							} else {
								OnDefineFields(ee);
							}
							if (IsAutoDefineMode && AdvancedDataBinding && tableRows > 0) {
								nProgressPercent = System.Convert.ToInt32(((double)++currentRecordNo / (double)tableRows) * 100.0);
							} else {
								nProgressPercent = ee._ProgressPercent;
							}
							bIsLastRecord = ee.IsLastRecord;
							bResetProjectState = ee.ResetProjectState;
						}
						if (nProgressPercent < 0) {
							nProgressPercent = -1;
						} else if (nProgressPercent > 100) {
							nProgressPercent = 100;
							Core.LlPrintSetBoxText(printBoxInfo, nProgressPercent);
						} else {
							Core.LlPrintSetBoxText(printBoxInfo, nProgressPercent);
						}

						// A full page sets bRepeatData, which breaks to the outer loop to start a
						// new page and then offers the same row again without new define events.
						blnPrintFieldsEnd = (Core.LlPrintFields() == WarningPageFull);
						if (!bRepeatData) {
							try {
								if (this.UseChartFields) {
									Core.LlPrintDeclareChartRow(LlDeclareChartRow.LL_TABLE_ROW_CONTINUE);
								}
							} catch {
							}
						}

						if (blnPrintFieldsEnd) {
							bRepeatData = true;
							blnPrintFieldsEnd = false;
							break;
						} else {
							bRepeatData = false;
						}

						// A handler can ask for a reset between records; the table is finished and
						// the project state reset, then variables are defined for the next page.
						if ((bResetProjectState) && (!bIsLastRecord)) {
							while ((Core.LlPrintFieldsEnd() == WarningPageFull))
								;
							Core.LlPrintResetProjectState();
							ee = new DefineElementsEventArgs(userData, false, nProgressPercent, bIsLastRecord, false);
							if (IsAutoDefineMode) {
								OnAutoDefineVariables(ee);
							} else {
								OnDefineVariables(ee);
							}

							while (!Core.LlPrint())
								;

							bResetProjectState = false;
						}
					}
				}

				#region new code
				// Keeps closing the table while the footer overflows onto new pages.
				while (Core.LlPrintFieldsEnd() == WarningPageFull)
					;
				#endregion
			}


			Core.LlPrintEnd();

			Core.LlSetOption(LlOption.AUTOMULTIPAGE, autoMultipageBackup ? 1 : 0);
			Core.LlSetOption(LlOption.DELAYCELLPRINT, delayTableHeaderBackup ? 1 : 0);

			if (previewMode) {
				Core.LlPreviewDisplay(fileName, tempPath, windowHandle);
				Core.LlPreviewDeleteFiles(fileName, tempPath);
			}

			if ((int)printMode == PreviewControlPrintMode) {
				string filepath = Path.ChangeExtension(projectFile, ".ll");
				if (!string.IsNullOrEmpty(tempPath)) {
					string projectFileName = Path.GetFileName(filepath);
					filepath = Path.Combine(tempPath, projectFileName);
				}
				if (PreviewControl != null) {
					PrintPreviewControl previewControl = PreviewControl as PrintPreviewControl;
					if (previewControl != null) {
						previewControl.Document = new ListLabelDocument(new PreviewFile(filepath, true));
					}
					PrintPreviewDialog previewDialogControal = PreviewControl as PrintPreviewDialog;
					if (previewDialogControal != null) {
						previewDialogControal.Document = new ListLabelDocument(new PreviewFile(filepath, true));
					}
					ListLabelDocument listlabelDocument = PreviewControl as ListLabelDocument;
					if (listlabelDocument != null) {
						listlabelDocument.PreviewFile = new PreviewFile(filepath, true);
					}
					ListLabelPreviewControl listlabelPreviewControl = PreviewControl as ListLabelPreviewControl;
					if (listlabelPreviewControl != null) {
						listlabelPreviewControl.FileName = filepath;
					}
				}
			}
		}

		/// <summary>
		/// Updates configuration dialog mode.
		/// </summary>
		protected void UpdateDlgboxMode() {
			int aMode;
			// The known dialog modes start from a base of 10; any other mode value is used
			// directly as the base. Frame, 3D-text and button flags are ORed in after that.
			int b = 10;
			switch (m_DialogMode) {
				case LlDialogMode.LL_DLGMODE_31:
					aMode = 1;
					break;
				case LlDialogMode.LL_DLGMODE_95_UP:
					aMode = 2;
					break;
				default:
					aMode = 0;
					b = (int)m_DialogMode;
					break;
			}
			// combine frame mode, 3d text mode and button mode
			b |= (int)m_DialogFrame | (int)m_Dialog3DText | (int)m_DialogButtons;
			Core.LlSetDlgboxMode(b);
			Core.LlSetOption(LlOption.WINDOWSXP_DIALOG_MODE, aMode);
		}

		/// <summary>
		/// Registers the component's IUnknown pointer with List &amp; Label if designer functions or objects are defined.
		/// </summary>
		protected internal void UpdateLLXBase() {
			// reset LLXBase pointer
			Core.LlSetOption(LlOption.LLXBASEPOINTER, 0);

			if ((m_DesignerFunctions.Count > 0) || (m_DesignerObjects.Count > 0)) {
				// The IUnknown pointer is released right after it is stored; the stored value is
				// truncated to int, which holds it only in a 32-bit process.
				IntPtr unknownPtr = Marshal.GetIUnknownForObject(this);
				Core.LlSetOption(LlOption.LLXBASEPOINTER, unknownPtr.ToInt32());
				Marshal.Release(unknownPtr);
			}
		}

		/// <summary>
		/// Compares only the low four bits, so a type with extra flags still matches its base type.
		/// </summary>
		private bool VerifyProjectType(LlProject projectFlag, LlProject projectFlagToCheck) {
			return (((uint)projectFlag & 15) == (uint)projectFlagToCheck);
		}
		#endregion

	}
}
