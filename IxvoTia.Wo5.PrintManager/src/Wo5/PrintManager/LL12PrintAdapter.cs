/*
 * Wraps a List & Label 12 engine to print or set up print jobs for the print manager. It keeps a
 * PrintSetup in _Setup, loaded from an owner-specific memento file, a default memento file or a
 * new instance. Callers can overwrite parts of that setup through serialized byte arrays, and
 * those parts are re-applied whenever the setup is reloaded. Assigning PrintJobInfos clears the
 * cached data and flags an owner change, which makes the dialog methods reload the settings first.
 * EnsurePrintData builds the data once through GetPrintData, which configures and binds the lazily
 * created LL engine.
 */
using evrilix.ListLabel12;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.Helpers;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.Wo5.Constants;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Attachment = System.Net.Mail.Attachment;

namespace IxvoTia.Wo5.PrintManager
{
  internal sealed partial class LL12PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter, IKitServiceService, IPrintServiceInfos, IPlugin, IPluginEqualityHandling, IKitLifetimeHandling, IWin32Window, ILlPrintAdapter<LlPrintMode, LlProject>, IDisposable
  {
    /// <summary>
    /// Created on the first read of LL for the debug log file; the dialog methods reset its needed
    /// rights in their finally blocks.
    /// </summary>
    private FileAccessRightsSession<AccessInfo<LoggingRights>> EnsureLogFileRights;
    private IxvoTia.OfficeKit.Plugin.PrintManager Owner;
    /// <summary>
    /// Flags of the setup parts set from outside; GetDefaultSettings takes them from the old setup
    /// and applies them to the reloaded one.
    /// </summary>
    private PrintSetupParts GotExternalSettings;
    /// <summary>
    /// Set by an owner change or after saving defaults, and cleared by GetDefaultSettings; while
    /// true, the dialog methods reload settings before showing.
    /// </summary>
    private bool PrintJobOwnerChanged;
    private PrintSetup _Setup;
    /// <summary>
    /// Cached dataset for the current job; set to null whenever PrintJobInfos changes, so
    /// EnsurePrintData rebuilds it.
    /// </summary>
    private FastSerializableDataSet PrintData;
    private PrintJob _PrintJobInfos;
    /// <summary>
    /// Stays null until the engine reports the first expression error.
    /// </summary>
    private List<string> ExpressionErrors;
    private OKListLabel _LL;
    private MailMessage MMessage;
    private LabelOffsetHelper OffsetHelper;
    private const string ActualEigenDatenCreationID = "KIT.PersonEigen.Bearbeiten+AktuelleEigeneDaten_EMail";

    /// <summary>
    /// Unicode entry point that writes the project parameter into the caller-supplied char buffer
    /// of nBufSize characters and returns flags through pnFlags.
    /// </summary>
    [DllImport("cull12.dll", EntryPoint = "LlPrintGetProjectParameterW", CharSet = CharSet.Unicode)]
    [SuppressUnmanagedCodeSecurity]
    private static extern int _LlPrintGetProjectParameter(
      int hLlJob,
      string sParameter,
      int bEvaluated,
      [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I2)] [Out] char[] pszBuffer,
      int nBufSize,
      ref uint pnFlags);

    /// <summary>
    /// Unicode entry point that fills pszPrinter and the DevMode buffer; both sizes are passed by
    /// reference and can be updated by the call.
    /// </summary>
    [DllImport("cull12.dll", EntryPoint = "LlGetPrinterFromPrinterFileW", CharSet = CharSet.Unicode)]
    [SuppressUnmanagedCodeSecurity]
    private static extern int _LlGetPrinterFromPrinterFile(
      int hLlJob,
      int nObjType,
      string pszObjName,
      int nPrinter,
      [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I2)] [In] [Out] char[] pszPrinter,
      ref uint pnSizePrn,
      IntPtr DevMode,
      ref uint pnSizeDm);

    private Dictionary<string, string[]> FieldTestCache = new Dictionary<string, string[]>();
    private Dictionary<string, DataColumnParser.DataColumnParseResult> ParserCache = new Dictionary<string, DataColumnParser.DataColumnParseResult>();
    private byte[] Output;
    private LL12PrintAdapter.ReportContainer Page;

    internal const string LASTPRINTER = "§LAST§";
    internal const string DEFAULTPRINTER = "§DEFAULT§";

    internal const string PageBorderDic = "PageBorderDic";
    internal const string PageLineDic = "PageLineDic";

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

    private SettingsDictionaryContainer _GlobalSettings;

    private string ActualTable;
    private int TableIndex;
    private int TableCount;
    private int RowIndex;
    private int RowCount;
    private float Percent;
    private object DisposeSync = new object();

    private bool Disposed;

    private bool Disposing;

    private IntPtr Handle = IntPtr.Zero;

    /// <summary>
    /// Registers the instance in the shared CurrentlyActiveAdapters list under its lock, then loads
    /// settings. PrintJobInfos is still null here, so only the default memento files or a new
    /// PrintSetup can be used, and no external parts are re-applied.
    /// </summary>
    public LL12PrintAdapter(IxvoTia.OfficeKit.Plugin.PrintManager Owner, IntPtr Handle)
    {
      this.Owner = Owner;
      this.Handle = Handle;
      lock (LL12PrintAdapter.CurrentlyActiveAdapters) { LL12PrintAdapter.CurrentlyActiveAdapters.Add(this); }
      GetDefaultSettings();
    }

    /// <summary>
    /// Reads and writes only the ProviderSpecific part of the setup.
    /// </summary>
    public byte[] ProviderSpecificPrintSetup
    {
      get
      {
        return GetProviderSpecificPrintSetupParts(PrintSetupParts.ProviderSpecific);
      }
      set
      {
        SetProviderSpecificPrintSetupParts(PrintSetupParts.ProviderSpecific, value);
      }
    }

    /// <summary>
    /// The PartsToGet flags select what is serialized; returns null while no setup exists.
    /// </summary>
    public byte[] GetProviderSpecificPrintSetupParts(PrintSetupParts PartsToGet)
    {
      using (SerializationWriter Result = new SerializationWriter())
      {
        if (_Setup == null) return null;
        _Setup.SerializeOwnedData(Result, PartsToGet);
        return Result.ToArray();
      }
    }
    /// <summary>
    /// Null data is ignored. The parts are ORed into GotExternalSettings, so flags from several
    /// calls add up and are all re-applied on the next reload.
    /// </summary>
    public void SetProviderSpecificPrintSetupParts(PrintSetupParts PartsToSet, byte[] SetupData)
    {
      if (SetupData == null) return;
      using (SerializationReader Data = new SerializationReader(SetupData))
      {
        _Setup.DeserializeOwnedData(Data, PartsToSet);
        GotExternalSettings |= PartsToSet;
      }
    }

    public LlPrintSetupBase<LlPrintMode, LlProject> Setup
    {
      get { return _Setup; }
      // The as-cast leaves _Setup null if the value is not a PrintSetup.
      set { _Setup = value as PrintSetup; }
    }

    /// <summary>
    /// Resets the owner-change flag, then loads the setup in this order: owner file, default file
    /// under application data, default file under the installation path, new PrintSetup.
    /// </summary>
    private void GetDefaultSettings()
    {
      PrintJobOwnerChanged = false;
      // Taken before _Setup can be replaced, so that externally set parts can be copied onto the
      // reloaded setup.
      byte[] ExternalSettings = GetProviderSpecificPrintSetupParts(GotExternalSettings);
      // When no owner file exists, an existing _Setup is kept as it is; the default files are read
      // only while _Setup is null.
      if (PrintJobInfos != null && !string.IsNullOrEmpty(PrintJobInfos.PrintJobOwner))
      {
        string OwnerSetupMementoPath = GetOwnerSetupMementoPath();
        if (File.Exists(OwnerSetupMementoPath))
        {
          // A file that does not deserialize to a PrintSetup leaves _Setup null, and loading falls
          // through to the default files.
          _Setup = LL12PrintAdapter.PrintSetup.Deserializer.FromDisk(OwnerSetupMementoPath) as PrintSetup;
        }
      }
      if (_Setup == null)
      {
        string RelativePath = Path.Combine(OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly), "LL12Print.PrintSetup.Default.mem");
        string SetupPath = Path.Combine(OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase), RelativePath);
        if (File.Exists(SetupPath))
          _Setup = LL12PrintAdapter.PrintSetup.Deserializer.FromDisk(SetupPath) as PrintSetup;
        else
        {
          SetupPath = Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), RelativePath);
          if (File.Exists(SetupPath)) _Setup = LL12PrintAdapter.PrintSetup.Deserializer.FromDisk(SetupPath) as PrintSetup;
        }
        if (_Setup == null)
          _Setup = new PrintSetup();
      }
      // Skipped when nothing was set from outside or when no setup existed to take the parts from.
      if (GotExternalSettings != PrintSetupParts.None && ExternalSettings != null)
        SetProviderSpecificPrintSetupParts(GotExternalSettings, ExternalSettings);
    }

    /// <summary>
    /// Needs a non-null PrintJobInfos. For owner "Sales" and target Printer the last part is
    /// "Sales/LL12Print.PrintSetup.Printer.mem", under the assembly's storage folder in application
    /// data.
    /// </summary>
    private string GetOwnerSetupMementoPath()
    {
      return Path.Combine(
          Path.Combine(
              OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionBase),
              OfficeKitHelpers.GetAssemblyStorageFolder(this.GetType().Assembly)),
          string.Format("{0}/LL12Print.PrintSetup.{1}.mem", PrintJobInfos.PrintJobOwner, PrintJobInfos.OutputTarget));
    }

    /// <summary>
    /// Writes the current setup to the owner file inside a rights session that is disposed after
    /// the write. Failures are shown in a message box rather than thrown.
    /// </summary>
    public void SaveSettingsAsDefault()
    {
      if (PrintJobInfos != null && !string.IsNullOrEmpty(PrintJobInfos.PrintJobOwner))
      {
        try
        {
          var OwnerSetupMementoPath = GetOwnerSetupMementoPath();
          using (var WriteRights = FileAccessRightsSession<AccessInfo<PrintManagerRights>>.New<ImpersonatedIO.OFAdmin>(OwnerSetupMementoPath, true, false))
          {
            Setup.SerializeToDisk(OwnerSetupMementoPath);
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, string.Format("Speichern der Druckeinstellungen als Standard ist fehlgeschlagen:{0}{1}", Environment.NewLine, ex.Message), "Standard Druckeinstellungen speichern");
        }
        // Set even when the save failed, so the next dialog reloads from disk.
        PrintJobOwnerChanged = true;
      }
      else
      {
        MessageBox.Show(this, "Speichern der Druckeinstellungen als Standard ist nicht möglich. Es fehlen Informationen.", "Standard Druckeinstellungen speichern");
      }
    }

    /// <summary>
    /// Equal values are ignored. A change from or to null counts as an owner change, and the flag
    /// stays set until GetDefaultSettings runs.
    /// </summary>
    public PrintJob PrintJobInfos
    {
      get { return _PrintJobInfos; }
      set
      {
        if (!object.Equals(value, _PrintJobInfos))
        {
          this.PrintJobOwnerChanged |= _PrintJobInfos == null || value == null || !string.Equals(_PrintJobInfos.PrintJobOwner, value.PrintJobOwner);
          _PrintJobInfos = value;
          this.PrintData = null;
          // Needs a non-null Setup; GetProjectType receives the new value, which can be null.
          Setup.ProjectType = GetProjectType(this._PrintJobInfos);
        }
      }
    }

    /// <summary>
    /// Maps each WinForms DialogResult to the KitDialogResult of the same name; any other value
    /// yields Cancel.
    /// </summary>
    public KitDialogResult ShowSetupDialog()
    {
      try
      {
        if (PrintJobOwnerChanged)
          GetDefaultSettings();

        using (PrintSetupDialog.SetupDialogLogic<LlPrintMode, LlProject> PrintLogic = new PrintSetupDialog.SetupDialogLogic<LlPrintMode, LlProject>(this))
        {
          using (PrintSetupDialog Dlg = new PrintSetupDialog(PrintLogic))
          {
            switch (Dlg.ShowDialogWithShortCut(this))
            {
              case DialogResult.Abort: return KitDialogResult.Abort;
              case DialogResult.Cancel: return KitDialogResult.Cancel;
              case DialogResult.Ignore: return KitDialogResult.Ignore;
              case DialogResult.No: return KitDialogResult.No;
              case DialogResult.None: return KitDialogResult.None;
              case DialogResult.OK: return KitDialogResult.OK;
              case DialogResult.Retry: return KitDialogResult.Retry;
              case DialogResult.Yes: return KitDialogResult.Yes;
            }
          }
        }
        return KitDialogResult.Cancel;
      }
      finally
      {
        // EnsureLogFileRights exists only after LL has been read, so it can still be null here.
        if (EnsureLogFileRights != null)
          EnsureLogFileRights.SetNeededRights(null);
      }
    }

    /// <summary>
    /// Works like ShowSetupDialog, but the dialog prints through the callback Message and its print
    /// result is returned.
    /// </summary>
    public KitPrintJobResult PerformPrintWithSetupDialog(ICallbackMessages<Tuple<PrintSetupCallbackRequest, ICallbackMessages<KitPrintJobResult>>> Message)
    {
      try
      {
        if (PrintJobOwnerChanged)
          GetDefaultSettings();
        using (PrintSetupDialog.SetupDialogLogic<LlPrintMode, LlProject> PrintLogic = new PrintSetupDialog.SetupDialogLogic<LlPrintMode, LlProject>(this))
        {
          using (PrintSetupDialog Dlg = new PrintSetupDialog(PrintLogic, Message))
          {
            return Dlg.ShowDialogWithCallbackPrint(this);
          }
        }
      }
      finally
      {
        if (EnsureLogFileRights != null)
          EnsureLogFileRights.SetNeededRights(null);
      }
    }

    /// <summary>
    /// Builds the data only while no cached data exists; a null result from GetPrintData becomes
    /// PrintAbortedWithError.
    /// </summary>
    private KitPrintJobResult EnsurePrintData()
    {
      if (PrintData == null)
      {
        PrintData = GetPrintData(_PrintJobInfos);
        if (PrintData == null)
        {
          return KitPrintJobResult.PrintAbortedWithError;
        }
      }
      return KitPrintJobResult.PrintSuccessFullDone;
    }

    /// <summary>
    /// Uses the job's own dataset, clears relations, reconfigures the engine and binds the first
    /// table. Throws when the dataset has no tables.
    /// </summary>
    FastSerializableDataSet GetPrintData(PrintJob printJob)
    {
      FastSerializableDataSet Result = printJob.Data;
      DataSetPrePostFixCleaner.CleanRelations(Result);

      // Event handlers are detached while the engine options change and attached again before the
      // data source is bound.
      UnregisterEvents();
      // List printing passes master data as variables, otherwise as fields.
      this.LL.AutoMasterMode = printJob.PrintAsList ? LlAutoMasterMode.AsVariables : LlAutoMasterMode.AsFields;
      this.LL.AutoProjectType = GetProjectType(printJob);
      this.LL.AutoShowPrintOptions = false;
      this.LL.AutoShowSelectFile = false;
      this.LL.AutoMultipage = true;
      this.LL.AutoDialogTitle = GetDialogTitle(printJob);
      this.LL.AutoDestination = GetDestination(printJob);
      this.LL.AutoBoxType = LlBoxType.NormalWait;

      // The multi-table flag is read from PrintJobInfos, not from the printJob argument; when
      // present it turns off AdvancedDataBinding.
      bool ParseForMultiTable = PrintJobInfos.ExtraSettings.ContainsKey(PrintJob.XtraS_PrintControl.MultiTables);
      this.LL.AdvancedDataBinding = true;
      if (ParseForMultiTable)
      {
        this.LL.AdvancedDataBinding = false;
      }
      RegisterEvents();

      this.LL.AddVarsToFields = true;
      this.LL.DataMember = Result.Tables[0].TableName;
      // A different dataset bound earlier is disposed before it is replaced; the same instance is
      // kept.
      if (LL.DataSource is FastSerializableDataSet && LL.DataSource != Result)
        ((FastSerializableDataSet)LL.DataSource).Dispose();
      LL.DataSource = Result;
      return Result;
    }
    private void LL_ExpressionError(object sender, ExpressionErrorEventArgs e)
    {
      if(ExpressionErrors == null)
      {
        ExpressionErrors = new List<string>();
      }
      ExpressionErrors.Add(e.ErrorText);
    }


    /// <summary>
    /// Creates and configures the engine on first access. It registers the IsNullOrEmpty designer
    /// function, deletes any old debug log, sets the debug mode and applies general options, in
    /// that order.
    /// </summary>
    public OKListLabel LL
    {
      get
      {
        if (_LL == null)
        {
          _LL = new OKListLabel();
          _LL.LicensingInfo = "<LISTLABEL_LICENSING_INFO>";
          _LL.ConvertCRLF = true;
          _LL.IncludeFontDescent = true;

          // Takes exactly one string parameter and returns a bool; its handler does the
          // evaluation.
          var ISNULLOREMPTY = new global::evrilix.ListLabel12.DesignerFunction()
          {
            FunctionName = "IsNullOrEmpty",
            Description = "Testen ob null oder leer",
            GroupName = "String",
            MaximumParameters = 1,
            MinimalParameters = 1,
            ResultType = LlParamType.Bool,
            Parameter1 = new global::evrilix.ListLabel12.DesignerFunctionParameter("Expression to be evaluated") { Type = LlParamType.String }
            
          };
          ISNULLOREMPTY.EvaluateFunction += new EvaluateFunctionHandler(ISNULLOREMPTY_EvaluateFunction);
          _LL.DesignerFunctions.Add(ISNULLOREMPTY);

          // The log path lies in the logging application data folder. An existing log is deleted,
          // so each new engine instance starts with an empty log.
          EnsureLogFileRights = FileAccessRightsSession<AccessInfo<LoggingRights>>.New<ImpersonatedIO.OFAdmin>(Path.Combine(
            OfficeKitHelpers.GetApplicationDataPath(Wo5Consts.PrgSectionLogging), "LL_Debug.log"), true);
          if (IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.File<ImpersonatedIO.NoImpersonation>.Exists(EnsureLogFileRights.File))
            IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO.File<ImpersonatedIO.NoImpersonation>.Delete(EnsureLogFileRights.File);
          _LL.DebugLogFilePath = EnsureLogFileRights.File;
          // Debug logging is on only when an Owner exists and has DebugPrinting set.
          _LL.Debug = (Owner != null) && Owner.DebugPrinting ? LlDebug.Enabled | LlDebug.LogToFile : LlDebug.None;
          EnsureLogFileRights.SetNeededRights(null);

          SetGeneralOptions(_LL);
        }

        return _LL;
      }
    }
    /// <summary>
    /// With no parameters the result is true. Otherwise the parameter text is evaluated as an
    /// expression: a result of "" or null gives true, and "abc" gives false.
    /// </summary>
    private void ISNULLOREMPTY_EvaluateFunction(object sender, EvaluateFunctionEventArgs e)
    {
      if (e.Parameters == 0)
      {
        e.ResultValue = true;
        return;
      }
      object Parameter = LL.EvaluateExpression(e.Parameter1.ToString(), true);
      e.ResultValue = (Parameter == null || string.IsNullOrEmpty(Parameter.ToString()));
    }

    /// <summary>
    /// Called once for each newly created engine, from the LL getter.
    /// </summary>
    private void SetGeneralOptions(OKListLabel listLabel)
    {
      listLabel.NoNoTableCheck = true;
      listLabel.SortVariables = false;
      listLabel.Core.LlSetOption(118,0);
      listLabel.Core.LlSetOption(117,0);
    }
    /// <summary>
    /// Blocks the four file-menu actions (New, Open, Save As, recent-files list) and protects the
    /// named objects from editing.
    /// </summary>
    private void DesignerProhibits()
    {
      foreach (var Item in new Ll12DesignerMenuIDs[] { Ll12DesignerMenuIDs.File_New, Ll12DesignerMenuIDs.File_Open, Ll12DesignerMenuIDs.File_SaveAs, Ll12DesignerMenuIDs.File_LRUList })
      {
        LL.Core.LlDesignerProhibitAction((int)Item);
      }

      {
        List<string> ViewFieldNames = new List<string> { "__OfficeKit_Copyright__", "__OfficeKit_Locked__" };
        // The administrator-locked object is protected only for users without the administrator
        // right in the Firmenzuordnung scope.
        if (!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Firmenzuordnung, UserAccessRights.Right._Administrator_, false))
          ViewFieldNames.Add("__Administrator_Locked__");
        foreach (var Item in ViewFieldNames)
        {
          LL.Core.LlDesignerProhibitEditingObject(Item);
        }
      }
    }

    /// <summary>
    /// Prints without progress feedback.
    /// </summary>
    public KitPrintJobResult PerformPrintJob()
    {
      return PerformPrintJobImp(null);
    }

    /// <summary>
    /// Delegates with both flags false; their meaning is defined by the three-argument overload.
    /// </summary>
    private KitPrintJobResult PerformPrintJobImp(OperationThread.IOperationFeedback Feedback)
    {
      return PerformPrintJobImp(Feedback, false, false);
    }
  }
}
