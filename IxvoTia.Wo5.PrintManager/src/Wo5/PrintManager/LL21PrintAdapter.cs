/*
 * Connects the print-manager plugin to a report engine by holding the current print setup, the
 * print job with its data set, and one lazily built engine instance. The constructor registers the
 * adapter in CurrentlyActiveAdapters and loads the setup. GetDefaultSettings takes the setup from
 * an owner-specific memento, then a default memento, else a new PrintSetup, and then reapplies any
 * setup parts that were set from outside. Assigning a different job drops the cached data, and an
 * owner change makes the dialog entry points reload the setup before they show. The LL property
 * builds the engine once with custom designer functions and a debug log, and GetPrintData attaches
 * a data provider to it.
 */
using evrilix.Reporting;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.PrintManager.DataProvider;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace IxvoTia.Wo5.PrintManager
{
	internal sealed partial class LL21PrintAdapter : IDisposable, IPrintAdapter, IKitServiceService, IPrintServiceInfos, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling, IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>
	{
		/// <summary>
		/// Rights session for the engine's debug log file. It is created when the engine is built,
		/// and the dialog methods reapply its rights in their finally blocks.
		/// </summary>
		private FileAccessRightsSession<LoggingAccessInfo> EnsureLogFileRights;

		private IxvoTia.OfficeKit.Plugin.PrintManager Owner;

		/// <summary>
		/// Bit set of the setup parts supplied through SetProviderSpecificPrintSetupParts.
		/// GetDefaultSettings reapplies these parts after replacing _Setup, so the outside values
		/// survive a reload.
		/// </summary>
		private PrintSetupParts GotExternalSettings;

		/// <summary>
		/// Set when a job with a different owner is assigned (or either side is null) and after
		/// SaveSettingsAsDefault. The dialog methods reload the defaults while it is true, and
		/// GetDefaultSettings clears it.
		/// </summary>
		private bool PrintJobOwnerChanged;

		private PrintSetup _Setup;

		/// <summary>
		/// Data set of the current job. It is disposed and cleared whenever PrintJobInfos changes
		/// and is filled again by EnsurePrintData.
		/// </summary>
		private FastSerializableDataSet PrintData;

		private PrintJob _PrintJobInfos;

		/// <summary>
		/// Error texts collected by LL_ExpressionError. The list is created only when the first
		/// error arrives, so it stays null if no expression fails.
		/// </summary>
		private List<string> ExpressionErrors;

		private const string UsesNewDataBindingMode = "UsesNewDataBindingMode";

		/// <summary>
		/// Backing field for LL. It stays null until first access and is not created while
		/// disposing or after disposal.
		/// </summary>
		private OKListLabel21 _LL;

		private MailMessage MMessage;

		private LabelOffsetHelper OffsetHelper;

		private const string ActualEigenDatenCreationID = "KIT.PersonEigen.Bearbeiten+AktuelleEigeneDaten_EMail";

		private byte[] Output;

		private ReportContainer Page;

		/// <summary>
		/// Matches "LastPage()" with an optional space before the parentheses, but only when no
		/// word character precedes it, so a longer name ending in LastPage is not matched.
		/// </summary>
		private const string _lastPage = "(?<!\\w)LastPage\\s?\\(\\)";

		private const string _allButLastPage = "\\(\\s*LastPage\\s?\\(\\)\\s*\\=\\s*False\\s*\\)";

		/// <summary>
		/// Matches "Page()==1" with optional spaces. The trailing lookahead rejects a following
		/// digit, so "Page()==10" is not matched.
		/// </summary>
		private const string _firstPage = "(?<!\\w)Page\\s?\\(\\)\\s?==\\s?1(?!\\d)";

		/// <summary>
		/// The optional "&lt;" lets this match both "Page() &lt;&gt; 1" and "Page() &gt; 1". As
		/// above, "&gt; 12" is excluded.
		/// </summary>
		private const string _followingPage = "(?<!\\w)Page\\s?\\(\\)\\s?\\<?\\>\\s?1(?!\\d)";

		/// <summary>
		/// Matches the parenthesised comparison "(LL.CountData &gt; LL.CountPrintedData)", with any
		/// whitespace inside it.
		/// </summary>
		private const string _stillPrintData = "\\(\\s*LL\\.CountData\\s*\\>\\s*LL\\.CountPrintedData\\s*\\)";

		/// <summary>
		/// Captures everything after "CreatedByApp=" up to the line break in the group Creator. The
		/// ^ and $ anchors act per line only if the caller uses multiline options.
		/// </summary>
		private const string _versionCheck = "(?<=^\\s*)CreatedByApp\\=(?<Creator>[^\\r\\n]*)(?=\\s*$)";

		/// <summary>
		/// Captures the non-whitespace value after "RootTable=" in the group RootTable.
		/// </summary>
		private const string _rootCheck = "(?<=^\\s*)RootTable\\=(?<RootTable>\\S*)(?=\\s*$)";

		private const string ProjectVersion = "OFFICEFREUND [1.3.0.3]";

		private bool HACK_PreOpen_Done;

		internal const string LASTPRINTER = "§LAST§";

		internal const string DEFAULTPRINTER = "§DEFAULT§";

		internal const string PageBorderDic = "PageBorderDic";

		internal const string PageLineDic = "PageLineDic";

		internal const string PageVarDic = "PageVarDic";

		internal const string VarName_BorderTop = "Document_Padding_Top_Min";

		internal const string VarName_BorderBottom = "Document_Padding_Bottom_Min";

		internal const string VarName_BorderLeft = "Document_Padding_Left_Min";

		internal const string VarName_BorderRight = "Document_Padding_Right_Min";

		internal const string VarName_EmpOben = "Document_Emp_Oben";

		internal const string VarName_EmpLinks = "Document_Emp_Links";

		internal const string VarName_EmpBreite = "Document_Emp_Breite";

		internal const string VarName_EmpHoehe = "Document_Emp_Hoehe";

		internal const string VarName_AbsOben = "Document_Abs_Oben";

		internal const string VarName_AbsRechts = "Document_Abs_Rechts";

		internal const string VarName_AbsBreite = "Document_Abs_Breite";

		internal const string VarName_AbsHoehe = "Document_Abs_Hoehe";

		internal const string VarName_LogoOben = "Document_Logo_Oben";

		internal const string VarName_LogoRechts = "Document_Logo_Rechts";

		internal const string VarName_LogoBreite = "Document_Logo_Breite";

		internal const string VarName_LogoHoehe = "Document_Logo_Hoehe";

		internal const string VarName_LogoAutomaticSize = "Document_Logo_Automatic_Size";

		internal const string VarName_ObererRandAbSeite2 = "Document_ObererRandAbSeite2";

		internal const string VarName_LinieStaerkeDuenn = "Document_LinieStärke_Duenn";

		internal const string VarName_LinieStaerkeDick = "Document_LinieStärke_Dick";

		internal const string VarName_FaltUndLochermarkierungen = "Document_FaltUndLochermarkierungen";

		private bool Done_LL_DefineVariables;

		private int NumberOfActualCopy;

		private string ActualTable;

		private readonly Dictionary<string, string[]> FieldTestCache = new Dictionary<string, string[]>();

		private const string ObjName_Watermark = "OF_Watermark";

		private SettingsDictionaryContainer _GlobalSettings;

		private readonly Dictionary<string, DataColumnParser.DataColumnParseResult> ParserCache = new Dictionary<string, DataColumnParser.DataColumnParseResult>();

		private Guid TempPathGuid = Guid.NewGuid();

		private object DisposeSync = new object();

		private IntPtr Handle = IntPtr.Zero;

		private int TableIndex;

		private int TableCount;

		private int RowIndex;

		private int RowCount;

		private float Percent;

		private bool Disposed;

		private bool Disposing;

		/// <summary>
		/// Set to true by GetPrintData each time it configures the engine.
		/// </summary>
		private bool LL_AdvancedDataBinding;

		public LL21PrintAdapter(IxvoTia.OfficeKit.Plugin.PrintManager Owner, IntPtr Handle)
		{
			// At this point _PrintJobInfos is still null and GotExternalSettings is empty. The
			// GetDefaultSettings call below therefore skips the owner memento and has no outside
			// parts to reapply.
			this.Owner = Owner;
			this.Handle = Handle;
			// The list is locked because adapters may be created concurrently.
			lock (CurrentlyActiveAdapters)
			{
				CurrentlyActiveAdapters.Add(this);
			}
			GetDefaultSettings();
		}

		public byte[] ProviderSpecificPrintSetup
		{
			get
			{
				// Limits the exchanged data to the engine setup and the e-mail message. The setter
				// also marks these two parts as set from outside.
				return GetProviderSpecificPrintSetupParts(PrintSetupParts.LLPrintSetup | PrintSetupParts.EMailMessage);
			}
			set
			{
				SetProviderSpecificPrintSetupParts(PrintSetupParts.LLPrintSetup | PrintSetupParts.EMailMessage, value);
			}
		}

		public byte[] GetProviderSpecificPrintSetupParts(PrintSetupParts PartsToGet)
		{
			// The writer is disposed even on the early null return, because the return happens
			// inside the using block.
			using (SerializationWriter serializationWriter = new SerializationWriter())
			{
				if (_Setup == null)
				{
					return null;
				}
				_Setup.SerializeOwnedData(serializationWriter, PartsToGet);
				return serializationWriter.ToArray();
			}
		}

		public void SetProviderSpecificPrintSetupParts(PrintSetupParts PartsToSet, byte[] SetupData)
		{
			// Null data is ignored. _Setup must already exist, which the constructor guarantees by
			// calling GetDefaultSettings.
			if (SetupData != null)
			{
				using (SerializationReader serializationReader = new SerializationReader(SetupData))
				{
					_Setup.DeserializeOwnedData(serializationReader, PartsToSet);
					// The bits accumulate, so GetDefaultSettings can later reapply every part that
					// was ever set this way.
					GotExternalSettings |= PartsToSet;
				}
			}
		}

		internal void CleanOldTempPaths()
		{
			StringBuilder stringBuilder = new StringBuilder();
			try
			{
				// The current temp folder comes from the base temp file name. Its parent folder is
				// searched for sibling folders whose names match the "Temp(*)" wildcard, and the
				// current folder itself is excluded by name.
				string directoryName = Path.GetDirectoryName(GetBaseTempFileName());
				string tempFolderName = Path.GetFileName(directoryName);
				foreach (string item in from a in Directory.GetDirectories(Path.GetDirectoryName(directoryName), "Temp(*)")
										where !Path.GetFileName(a).Equals(tempFolderName)
										select a)
				{
					DateTime creationTime = Directory.GetCreationTime(item);
					// Only folders created more than one day ago are removed. For example, a
					// folder 30 hours old is deleted, while one 20 hours old is kept.
					if (DateTime.Now.Subtract(creationTime) > TimeSpan.FromDays(1.0))
					{
						try
						{
							Directory.Delete(item, recursive: true);
						}
						catch (Exception ex)
						{
							// A failed deletion is recorded and the loop continues with the next
							// folder.
							stringBuilder.AppendLine("Fehler beim Löschen von: " + item).AppendLine().AppendLine(ErrorHandler.GetDebugInfo(ex))
								.AppendLine("    ==============");
						}
					}
				}
			}
			catch (Exception ex2)
			{
				stringBuilder.AppendLine("Fehler beim Löschen von alten Temp-Ordnern").AppendLine().AppendLine(ErrorHandler.GetDebugInfo(ex2))
					.AppendLine("    ==============");
			}
			// All failures are written to the log in one message, and only if at least one
			// occurred.
			if (stringBuilder.Length > 0)
			{
				ErrorHandler.WriteMessageFileToLog("PrintManager_TempFolder.err", stringBuilder.ToString());
			}
		}

		public LlPrintSetupBase<LlPrintMode, LlProject> Setup
		{
			get
			{
				return _Setup;
			}
			set
			{
				// The "as" cast means that assigning a setup of a different type leaves _Setup as
				// null.
				_Setup = (value as PrintSetup);
			}
		}

		private void GetDefaultSettings()
		{
			PrintJobOwnerChanged = false;
			// The outside parts are serialized before _Setup is replaced, so they can be laid over
			// the freshly loaded setup at the end.
			byte[] providerSpecificPrintSetupParts = GetProviderSpecificPrintSetupParts(GotExternalSettings);
			if (PrintJobInfos != null && !string.IsNullOrEmpty(PrintJobInfos.PrintJobOwner))
			{
				// The owner memento is used only when a job with a non-empty owner is set.
				string ownerSetupMementoPath = GetOwnerSetupMementoPath();
				if (File.Exists(ownerSetupMementoPath))
				{
					_Setup = (Memento.Deserializer.FromDisk(ownerSetupMementoPath) as PrintSetup);
				}
			}
			if (_Setup == null)
			{
				string path = Path.Combine(OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly), "LL20Print.PrintSetup.Default.mem");
				string text = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), path);
				// The per-user application-data copy of the default memento takes precedence over
				// the copy in the installation folder.
				if (File.Exists(text))
				{
					_Setup = (Memento.Deserializer.FromDisk(text) as PrintSetup);
				}
				else
				{
					text = Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), path);
					if (File.Exists(text))
					{
						_Setup = (Memento.Deserializer.FromDisk(text) as PrintSetup);
					}
				}
				// A deserialized object that is not a PrintSetup also ends up here and is replaced
				// by a new setup.
				if (_Setup == null)
				{
					_Setup = new PrintSetup();
				}
			}
			if (GotExternalSettings != 0 && providerSpecificPrintSetupParts != null)
			{
				SetProviderSpecificPrintSetupParts(GotExternalSettings, providerSpecificPrintSetupParts);
			}
		}

		private string GetOwnerSetupMementoPath()
		{
			// The path combines the owner and the output target. For example, owner "A" with
			// target T gives "<app data>/<storage folder>/A/LL20Print.PrintSetup.T.mem", so each
			// owner and target pair keeps its own default.
			return Path.Combine(Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), OfficeKitHelpers.GetAssemblyStorageFolder(GetType().Assembly)), string.Format("{0}/LL20Print.PrintSetup.{1}.mem", PrintJobInfos.PrintJobOwner, PrintJobInfos.OutputTarget));
		}

		public void SaveSettingsAsDefault()
		{
			if (PrintJobInfos != null && !string.IsNullOrEmpty(PrintJobInfos.PrintJobOwner))
			{
				try
				{
					string ownerSetupMementoPath = GetOwnerSetupMementoPath();
					// The file access rights are prepared for the owner memento path, and the
					// write then runs impersonated as OFAdmin.
					using (FileAccessRightsSession<AccessInfo<PrintManagerRights>>.New<OFAdmin>(ownerSetupMementoPath, true, doOwnerSid: false))
					{
						ImpersonatedIOExtensions.InvokeAs<OFAdmin>((Action)delegate
						{
							((Memento)Setup).SerializeToDisk(ownerSetupMementoPath);
						});
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, $"Speichern der Druckeinstellungen als Standard ist fehlgeschlagen:{Environment.NewLine}{ex.Message}", "Standard Druckeinstellungen speichern");
				}
				// The flag is set even when saving failed, so the next dialog reloads the setup
				// from disk.
				PrintJobOwnerChanged = true;
			}
			else
			{
				MessageBox.Show(this, "Speichern der Druckeinstellungen als Standard ist nicht möglich. Es fehlen Informationen.", "Standard Druckeinstellungen speichern");
			}
		}

		public PrintJob PrintJobInfos
		{
			get
			{
				return _PrintJobInfos;
			}
			set
			{
				// Reassigning an equal job does nothing, so the cached data and the setup stay as
				// they are.
				if (!object.Equals(value, _PrintJobInfos))
				{
					PrintJob printJobInfos = _PrintJobInfos;
					// Null on either side counts as an owner change. For example, replacing a job
					// owned by "A" with one owned by "B" sets the flag, while two different jobs
					// with the same owner do not.
					PrintJobOwnerChanged |= _PrintJobInfos == null || value == null || !string.Equals(_PrintJobInfos.PrintJobOwner, value.PrintJobOwner);
					_PrintJobInfos = value;
					if (PrintData != null)
					{
						PrintData.Dispose();
					}
					PrintData = null;
					// The previous job is cleaned up only after the new job and the cleared data
					// are in place.
					if (printJobInfos != null)
					{
						printJobInfos.CleanUp();
					}
					// The project type follows the new job. A null job is passed to GetProjectType
					// as it is.
					_Setup.ProjectType = GetProjectType(_PrintJobInfos);
				}
			}
		}

		public KitPrintJobResult PerformPrintWithSetupDialog(ICallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>> Message)
		{
			try
			{
				// The defaults are reloaded first, so a new owner's saved setup is shown in the
				// dialog.
				if (PrintJobOwnerChanged)
				{
					GetDefaultSettings();
				}
				using (PrintSetupLogic printSetupLogic = new PrintSetupLogic(this))
				{
					using (PrintSetupDialog printSetupDialog = new PrintSetupDialog(printSetupLogic, Message))
					{
						return printSetupDialog.ShowDialogWithCallbackPrint(this);
					}
				}
			}
			finally
			{
				// The log file rights are reapplied whether the dialog printed, was cancelled or
				// threw an exception.
				if (EnsureLogFileRights != null)
				{
					EnsureLogFileRights.SetNeededRights();
				}
			}
		}

		public KitDialogResult ShowSetupDialog()
		{
			try
			{
				if (PrintJobOwnerChanged)
				{
					GetDefaultSettings();
				}
				using (PrintSetupLogic printSetupLogic = new PrintSetupLogic(this))
				using (PrintSetupDialog printSetupDialog = new PrintSetupDialog(printSetupLogic, null))
				{
					// Each DialogResult is mapped to the KitDialogResult of the same name, and any
					// other value becomes Cancel.
					switch (printSetupDialog.ShowDialogWithShortCut(this))
					{
					case DialogResult.Abort:
						return KitDialogResult.Abort;
					case DialogResult.Cancel:
						return KitDialogResult.Cancel;
					case DialogResult.Ignore:
						return KitDialogResult.Ignore;
					case DialogResult.No:
						return KitDialogResult.No;
					case DialogResult.None:
						return KitDialogResult.None;
					case DialogResult.OK:
						return KitDialogResult.OK;
					case DialogResult.Retry:
						return KitDialogResult.Retry;
					case DialogResult.Yes:
						return KitDialogResult.Yes;
					default:
						return KitDialogResult.Cancel;
					}
				}
			}
			finally
			{
				if (EnsureLogFileRights != null)
				{
					EnsureLogFileRights.SetNeededRights();
				}
			}
		}

		private KitPrintJobResult EnsurePrintData()
		{
			// A missing engine also forces a rebuild, because GetPrintData configures the engine
			// as well as loading the data.
			if (PrintData == null || _LL == null)
			{
				PrintData = GetPrintData(_PrintJobInfos);
				if (PrintData == null)
				{
					// Canceled is returned when no data set was obtained, and PrintData then stays
					// null.
					return KitPrintJobResult.Canceled;
				}
			}
			return KitPrintJobResult.Success;
		}

		private FastSerializableDataSet GetPrintData(PrintJob printJob)
		{
			FastSerializableDataSet data = printJob.Data;
			// The last argument is true only when the setup's print mode has the value -1.
			OfficeKitDataProvider officeKitDataProvider = new OfficeKitDataProvider(printJob.Data, allowCreationOfParentRows: true, GlobalSettings, (int)Setup.PrintMode == -1);
			// The events are detached while the automatic options below are set and attached again
			// afterwards.
			UnregisterEvents();
			// A list print exposes the master data as variables, while other prints expose it as
			// fields.
			LL.AutoMasterMode = (printJob.PrintAsList ? LlAutoMasterMode.AsVariables : LlAutoMasterMode.AsFields);
			LL.AutoProjectType = GetProjectType(printJob);
			LL.AutoShowPrintOptions = false;
			LL.AutoShowSelectFile = false;
			LL.AutoMultipage = true;
			LL.AutoDialogTitle = GetDialogTitle(printJob);
			LL.AutoDestination = GetDestination(printJob);
			LL.AutoBoxType = LlBoxType.NormalWait;
			PrintJobInfos.ExtraSettings.ContainsKey(PrintJob.XtraS_PrintControl.MultiTables);
			LL_AdvancedDataBinding = true;
			RegisterEvents();
			LL.AddVarsToFields = true;
			// The first table of the data set becomes the engine's data member.
			LL.DataMember = data.Tables[0].TableName;
			// A previous provider of this type is disposed before it is replaced, unless it is the
			// same instance.
			if (LL.DataSource is OfficeKitDataProvider && LL.DataSource != officeKitDataProvider)
			{
				((OfficeKitDataProvider)LL.DataSource).Dispose();
			}
			LL.DataSource = officeKitDataProvider;
			return data;
		}

		private void LL_ExpressionError(object sender, ExpressionErrorEventArgs e)
		{
			if (ExpressionErrors == null)
			{
				ExpressionErrors = new List<string>();
			}
			ExpressionErrors.Add(e.ErrorText);
		}

		public OKListLabel21 LL
		{
			get
			{
				// Double-checked creation under a lock on the adapter. After Dispose has started,
				// this returns the current field, which may be null.
				if (_LL == null && !Disposing && !Disposed)
				{
					lock (this)
					{
						if (_LL == null)
						{
							_LL = new OKListLabel21();
							_LL.LicensingInfo = "YOUR_LICENSING_INFO";
							_LL.ConvertCRLF = true;
							_LL.IncludeFontDescent = true;
							DesignerFunction designerFunction = new DesignerFunction();
							designerFunction.FunctionName = "IsNullOrEmpty_DUS";
							designerFunction.EvaluateFunction += new EvaluateFunctionHandler(ISNULLOREMPTY_EvaluateFunction);
							designerFunction.Description = "Testen ob null oder leer";
							designerFunction.GroupName = "String";
							designerFunction.MaximumParameters = 1;
							designerFunction.MinimalParameters = 1;
							designerFunction.ResultType = LlParamType.Bool;
							designerFunction.Parameter1 = new DesignerFunctionParameter("Expression to be evaluated");
							designerFunction.Parameter1.Type = LlParamType.String;
							designerFunction.IsConstantForConstantData = true;
							LL.DesignerFunctions.Add(designerFunction);
							DesignerFunction designerFunction2 = new DesignerFunction();
							designerFunction2.FunctionName = "HasLicense";
							designerFunction2.EvaluateFunction += new EvaluateFunctionHandler(HASLICENSE_EvaluateFunction);
							designerFunction2.Description = "Testen ob PrintManager-AddOnLizenz vorhanden";
							designerFunction2.GroupName = "String";
							designerFunction2.MaximumParameters = 1;
							designerFunction2.MinimalParameters = 1;
							designerFunction2.ResultType = LlParamType.Bool;
							designerFunction2.Parameter1 = new DesignerFunctionParameter("Name der PrintManager-AddOnLizenz");
							designerFunction2.Parameter1.Type = LlParamType.String;
							designerFunction2.IsConstantForConstantData = true;
							LL.DesignerFunctions.Add(designerFunction2);
							DesignerFunction designerFunction3 = new DesignerFunction();
							designerFunction3.FunctionName = "ErsetzeBriefpapierVariablen";
							designerFunction3.EvaluateFunction += new EvaluateFunctionHandler(ErsetzeBriefpapierVariablen_EvaluateFunction);
							designerFunction3.Description = "Ersetzt Variablen durch Werte aus Briefpapier-Datenkontext";
							designerFunction3.GroupName = "String";
							designerFunction3.MaximumParameters = 1;
							designerFunction3.MinimalParameters = 1;
							designerFunction3.ResultType = LlParamType.String;
							designerFunction3.Parameter1 = new DesignerFunctionParameter("Text mit enthaltenen Variablen");
							designerFunction3.Parameter1.Type = LlParamType.String;
							designerFunction3.IsConstantForConstantData = true;
							LL.DesignerFunctions.Add(designerFunction3);
							// Hidden API parameter with the default "0" that is not saved into the
							// project.
							ProjectParameter projectParameter = _LL.ProjectParameters.NewParameter("UsesNewDataBindingMode");
							projectParameter.ParameterType = LlProjectParameterType.FromApiParameter;
							projectParameter.Visibility = LlProjectParameterVisibility.None;
							projectParameter.SaveDefaultValue = false;
							projectParameter.Value = "0";
							_LL.ProjectParameters.Add(projectParameter);
							EnsureLogFileRights = FileAccessRightsSession<LoggingAccessInfo>.New<NoImpersonation>(Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionLogging), "LL_Debug.log"), createItem: true, doOwnerSid: false);
							// The old debug log is deleted each time an engine is built, and a
							// failed deletion is ignored.
							if (File<NoImpersonation>.Exists(EnsureLogFileRights.File))
							{
								try
								{
									File<NoImpersonation>.Delete(EnsureLogFileRights.File);
								}
								catch
								{
								}
							}
							_LL.DebugLogFilePath = EnsureLogFileRights.File;
							// Debug logging to the file is enabled only when the owner requests
							// debug printing.
							_LL.Debug = ((Owner != null && Owner.DebugPrinting) ? (LlDebug.Enabled | LlDebug.LogToFile) : LlDebug.None);
							EnsureLogFileRights.SetNeededRights();
							SetGeneralOptions(_LL);
						}
					}
				}
				return _LL;
			}
		}

		private void HASLICENSE_EvaluateFunction(object sender, EvaluateFunctionEventArgs e)
		{
			// Without an argument, the result comes from the IsPremiumLicense variable and is true
			// only if that variable holds the boolean true.
			if (e.Parameters == 0 || e.Parameter1 == null)
			{
				object obj = LL.Variables["IsPremiumLicense"];
				e.ResultValue = (obj is bool && (bool)obj);
			}
			else if (e.Parameter1 != null)
			{
				// The name is prefixed before the lookup. For example, "Foo" checks the add-on
				// license "PrintManager.Foo".
				e.ResultValue = (PrincipalAccess.GetValidAddonLicense("PrintManager." + e.Parameter1.ToString()) != null);
			}
		}

		private void ISNULLOREMPTY_EvaluateFunction(object sender, EvaluateFunctionEventArgs e)
		{
			// A call without an argument counts as empty.
			if (e.Parameters == 0)
			{
				e.ResultValue = true;
				return;
			}
			object obj = null;
			try
			{
				// The argument text is evaluated as an expression. A failed evaluation leaves obj
				// null, so the function then reports true.
				obj = LL.EvaluateExpression(e.Parameter1.ToString(), bSynchronously: true);
			}
			catch
			{
			}
			e.ResultValue = (obj == null || string.IsNullOrEmpty(obj.ToString()));
		}

		private void ErsetzeBriefpapierVariablen_EvaluateFunction(object sender, EvaluateFunctionEventArgs e)
		{
			if (e.Parameters == 0)
			{
				e.ResultValue = "";
			}
			else
			{
				object resultValue = null;
				try
				{
					// Each match is resolved by its text after the first character, compared in
					// upper case. For example, text "iban" becomes the Dokument.Eigendaten.IBAN
					// value, and unknown names are left unchanged.
					resultValue = BriefpapierVariablenErsetzer.Replace(e.Parameter1.ToString(), delegate(Match m)
					{
						string text = "";
						object obj2;
						switch (m.Value.Substring(1).ToUpper())
						{
						case "IBAN":
							text = "Dokument.Eigendaten.IBAN";
							break;
						case "BIC":
							text = "Dokument.Eigendaten.BIC";
							break;
						case "BANK":
							text = "Dokument.Eigendaten.Bank";
							break;
						case "INHABER":
						{
							text = "Dokument.Eigendaten.Inhaber";
							// The owner name falls back to the last name when it evaluates to null
							// or empty.
							object obj = LL.EvaluateExpression(text, bSynchronously: true);
							if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
							{
								return obj.ToString();
							}
							text = "Dokument.Eigendaten.Nachname";
							break;
						}
						case "EMAIL":
							text = "Dokument.Eigendaten.Email";
							break;
						case "WWW":
							text = "Dokument.Eigendaten.WWW";
							break;
						case "VORNAME":
							text = "Dokument.Eigendaten.Vorname";
							break;
						case "NACHNAME":
							text = "Dokument.Eigendaten.Nachname";
							break;
						case "FIRMA":
							text = "Dokument.Eigendaten.Firma";
							break;
						case "USTIDNR":
							text = "Dokument.Eigendaten.USTIdNr";
							break;
						default:
							return m.Value;
						}
						obj2 = LL.EvaluateExpression(text, bSynchronously: true);
						// A variable that evaluates to null is replaced by an empty string.
						if (obj2 == null)
						{
							return "";
						}
						return obj2.ToString();
					});
				}
				catch
				{
				}
				// If replacing throws an exception, the result is null instead of the original
				// text.
				e.ResultValue = resultValue;
			}
		}

		private void SetGeneralOptions(OKListLabel21 listLabel)
		{
			// Applied to each new engine instance from the LL getter.
			listLabel.NoNoTableCheck = true;
			listLabel.SortVariables = false;
			listLabel.Core.LlSetOption(118, 0);
			listLabel.Core.LlSetOption(117, 0);
		}

		public KitPrintJobResult PerformPrintJob()
		{
			return PerformPrintJobImp(null);
		}

		private KitPrintJobResult PerformPrintJobImp(IOperationFeedback Feedback)
		{
			// A normal print keeps the label master and does not limit itself to saving the
			// output.
			return PerformPrintJobImp(Feedback, saveOutputOnly: false, noLabelMaster: false);
		}
	}
}
