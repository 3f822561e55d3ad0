#if DEBUG && !Compiled
#define TRACE
#endif

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.ErrorHandling;
using static IxvoTia.OfficeKit.Logon.PrincipalAccess;
using IxvoTia.OfficeKit.RemoteLoader;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.wuapi;
using System.Threading.Tasks;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.Logon;

namespace IxvoTia.OfficeKit
{public partial class SplashScreenBase:Form{
#region " fields, ctor and property Current"
private bool _OfficeKitInfoShows;bool CloseWithInfoWindow;bool closing;
bool MainMenuShown;
ManualResetEvent ExternalPluginsReady=new ManualResetEvent(false);
ManualResetEvent RequiredComponentsLoaded=new ManualResetEvent(false);
DateTime LastMessageTimeStamp=DateTime.MinValue;
internal Startup.FrameworkThread FrameworkThread;
internal LogonCallback Logon;
private OfficeKitPrincipal principal;
internal bool UsePluginSelector;
private SelectNameAndIDControl NameAndIDControl;
private System.Threading.CancellationTokenSource cts;

public SplashScreenBase()
{InitializeComponent();
  IxvoTia.OfficeKit.RemoteLoader.ServerPluginAccess.PrgSectionBase = Wo5Consts.PrgSectionBase;
Current=this;
}
bool OfficeKitInfoShows {
get {return _OfficeKitInfoShows;}
set 
{
if(CloseWithInfoWindow && !value && _OfficeKitInfoShows) 
{ // OfficeKitInfo was closed while in background initialization was finished
 _OfficeKitInfoShows=value;FrameworkInitDone();
 }
else _OfficeKitInfoShows=value;
}
}
private void MadeWithOfficeKitLabel_Click(object sender,EventArgs e)
{if(closing) return;
using(var info=new OfficeKitInfo()) 
 try { OfficeKitInfoShows=true;
  info.ShowDialog(this);
}
finally { OfficeKitInfoShows=false;}}
#endregion
private void FrameworkInitDone()
{
if(this.InvokeRequired) 
 { 
while(!ExternalPluginsReady.WaitOne(25)) Application.DoEvents();
 this.BeginInvoke(new Invoker(FrameworkInitDone));return;
 }
if(this.IsDisposed || this.Disposing || this.FrameworkThread == null)
 { SignalClose(new ErrorHandler.ForceShutDownException("Splash is Disposed",false));
   return;
 }
// start Task: while the Main-Menu is already loading -> ReqManager is filled
this.FrameworkThread.AddTask(GetRequiredComponents,SignalClose,null);
if(!OfficeKitInfoShows)
{var MaxDelay=3200;// total Max initialization Time 80 Seconds
while(!IsDisposed && !Disposing && RequiredComponentsLoaded!=null && !RequiredComponentsLoaded.WaitOne(25)) 
 { if(IsDisposed || Disposing) break;
  Application.DoEvents();
  if(IsDisposed || Disposing) break;
  if(DateTime.Now.Subtract(LastMessageTimeStamp) < TimeSpan.FromSeconds(10)) // only if initialization is running
    MaxDelay=Math.Min(1200,MaxDelay)+MaxDelay%40;
  if(MaxDelay<0)throw new ErrorHandler.FatalPluginErrorException(new Exception("Unübliche Verzögerung beim Start! Bitte erneut versuchen! Netzwerk prüfen! Installation prüfen!"));
  if(MaxDelay%40==0 && MaxDelay<1200) 
    if(MaxDelay<400) InitializingLabel.Text=string.Format("Unübliche Verzögerung! Abbruch in {0} Sekunden.",MaxDelay/40);
    else InitializingLabel.Text=string.Format("Zusätzliche Initialisierungen! {0} Sekunden.",MaxDelay/40);
  MaxDelay--;
  }
if(!Disposing && !IsDisposed)
 { closing=true;
 FadeOut();
  Close();
}}else CloseWithInfoWindow=true;}

#region " auch hier einfache Methoden "
private void FadeOut()
{
 if(IsDisposed || Disposing) return;
for(var counter=0;counter<100;counter++)
{  var OpacityPercent=Math.Pow(((double)counter/100),5);
  this.Opacity=1-OpacityPercent;
  Application.DoEvents();
  System.Threading.Thread.Sleep(10);
  if(IsDisposed || Disposing) break;
 }}//FadeOut

private void SignalClose(object dummy)
{
Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose, dummy==null?"<null>":dummy.ToString(),"SplashScreen-Signal");
if(this.InvokeRequired) 
 { this.BeginInvoke(new System.Threading.ParameterizedThreadStart(SignalClose),new object[] { dummy });
  return;
 }
var ThrownException=dummy as Exception;
if(ThrownException!=null)// Fehler aus Task ist aufgetreten -> kompletter Abbruch
 { 
  DialogResult=DialogResult.Abort;
  if(!(dummy is ErrorHandler.ForceShutDownException) ||
     ((ErrorHandler.ForceShutDownException)dummy).ShowMessage) 
  if(!(dummy is IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.FatalPluginErrorException
      || dummy is IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.FatalAppDomainErrorException
      || dummy is IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.AbortException
      || dummy is IxvoTia.OfficeKit.ErrorHandling.ErrorHandler.TryToHandleException)) 
    ErrorHandler.ShowError(ThrownException,"Initfehler");
 }
else if(FrameworkPreparationsDone==null)// irgendein (normaler) Fehler aus anderer Task( oft: Refresh von DBUserProfile)
 { DialogResult=DialogResult.Abort;
  MessageBox.Show("Startroutine der Schaltzentrale fehlt!","Initialisierungs-Fehler",MessageBoxButtons.OK,MessageBoxIcon.Warning);
 }
else 
 { if(!MainMenuShown) 
    { // the Main-Menu is ready
    FrameworkPreparationsDone(this,new ParameterizedThreadStart(SignalClose));
    MainMenuShown=true;
    return;
    }
   if(dummy is string) // Mitteilungsstring im Parameter übergeben
    { Managers_InitializationMessage(null,new InitializationMessageEventArgs((string)dummy));
      return;
    }
 }
if(RequiredComponentsLoaded!=null && !IsDisposed) RequiredComponentsLoaded.Set();
}
#endregion
#region "protected and private Propertys"

[Category("KIT.Design")]
[Description("Image for SplashScreen")]
public Image SplashImage {
 set {panel1.BackgroundImage=value;
      SplashPicBox.BackgroundImageLayout=panel1.BackgroundImageLayout=ImageLayout.Stretch;
      SplashPicBox.BackgroundImage=value;
 }
 get {return SplashPicBox.BackgroundImage;}
}

[Category("KIT.Design")]
[Description("BackgroundColor of inner region of SplashScreen")]
public Color SplashBackgroundColor {
 set {SplashPicBox.BackColor=value;}
 get {return SplashPicBox.BackColor;}
}

[Category("KIT.Design")]
[Description("TextColor of inner region of Made with OfficeKit")]
public Color MadeWithOfficeKitColor {
 set {MadeWithOfficeKitLabel.ForeColor=value;}
 get {return MadeWithOfficeKitLabel.ForeColor;}
}

[Category("KIT.Design")]
[Description("TextColor of inner region of Info Texts")]
public Color InfoTextColor {
 set {InitializingLabel.ForeColor=value;}
 get {return InitializingLabel.ForeColor;}
}

[Category("KIT.Design")]
[Description("Border around inner region of Splashscreen")]
public Padding InnerRegionMargin {
 set {this.Padding=value;}
 get {return this.Padding;}
}
#endregion

#region " load Events und Anmelde-Dialog-Vorbereitung"
protected override void OnShown(EventArgs e)
{
Trace.TraceInformation("-> Splash.OnShown");
this.Refresh();

Framework_Initialize(e);

base.OnShown(e);
 RequiredComponentsManager.GetInstance().Splash=this;//hier damit trotz AsynchLoaden zum Anmelden schon vorhanden
Trace.TraceInformation("<- Splash.OnShown");
 }

void DoClose()
{ if(DialogResult!=DialogResult.OK) 
if(DialogResult==DialogResult.Abort)
{Trace.TraceInformation("SplashScreen.Abort: Start Task after Logout");
 var TaskCount=0;
 bool NoTask=true;
foreach (var procDel in Managers.TasksAfterLogout)
 try {
  NoTask=false;
  TaskCount++;
  Trace.TraceInformation("Start Task "+TaskCount);
      procDel.Key(procDel.Value);
    }catch(Exception exc) 
      {Trace.TraceError(ErrorHandler.GetDebugInfo(exc));
       NoTask=true;
}
 OfficeKitSession.AbortSplash=true;
if(NoTask) Thread.Sleep(5000);

// Application Exit -----------------------------------
 Close();
}// Abort
}

internal OfficeKitPrincipal Principal {
     get{ return principal;}
     private set{principal=value;}
}
/// <summary>
/// Do the whole prepare Work whitch is necessary before Logon is possible
/// </summary>

void Framework_Initialize(EventArgs e)
{ 
Trace.TraceInformation("-> Framework_Initialize");
Trace.TraceInformation("-> Prepare");
try{
    if(Site != null && Site.DesignMode) return;
    }catch{}

MadeWithOfficeKitLabel.BringToFront();
Trace.TraceInformation("<- Prepare");
DialogResult=DialogResult.OK;
cts=new System.Threading.CancellationTokenSource();
var ct=cts.Token;
var cnt=TaskContinuationOptions.None;
#region " in parallem Thread"
 Task.Run(()=> DoPreLogonInitialization(ct),ct
#region " Test Pre Logon"

).ContinueWith(t=>TestPrevious(t) && TestSuccess(), ct,cnt, TaskScheduler.FromCurrentSynchronizationContext())
#endregion
#region " Anmeldung WindowsOders FormModal"
.ContinueWith(t=>TestPrevious(t) && DoModalLogon(ct), ct,cnt, TaskScheduler.FromCurrentSynchronizationContext())
#endregion
#region " Test Anmeldung erfolgreich "
.ContinueWith(t=>TestPrevious(t) && TestSuccess(), ct ,cnt, TaskScheduler.FromCurrentSynchronizationContext())
#endregion
#region " Post Logon Vorbereitungen"
 .ContinueWith(t=>TestPrevious(t) && DoPostLogonInitialization(ct), ct,cnt, TaskScheduler.FromCurrentSynchronizationContext())
#endregion
#region " Test DB Vorbereitung"
 .ContinueWith(t=>TestPrevious(t) && TestSuccess(), ct ,cnt, TaskScheduler.FromCurrentSynchronizationContext())
#endregion
;

#endregion
}
bool TestPrevious(Task<bool> t)
{switch(t.Status)
 { case TaskStatus.Canceled:
  DialogResult=DialogResult.Abort;
  DoClose();
  return false;
 case TaskStatus.Faulted:
      DialogResult=DialogResult.Abort;
      HandleException(t.Exception);
      DoClose();
      return false;
 default:
      if(Thread.CurrentPrincipal != Principal
         && Principal !=null) 
          Thread.CurrentPrincipal=Principal;
      return true;
 }
}
void HandleException(Exception exception)
{
 if(this.InvokeRequired) { this.BeginInvoke(new Action<Exception>(HandleException), new object[]{exception}); return;}
 ErrorHandler.WriteMessageFileToLog(@"StartFehler.err",ErrorHandler.GetDebugInfo(exception),ErrorHandler.LogLevel.Error);
 try {
 if(!(exception is ErrorHandler.ForceShutDownException) || ((ErrorHandler.ForceShutDownException)exception).ShowMessage) 
  { string WindowsUpdateInfo=IxvoTia.wuapi.WindowsUpdateCheck.GetInfo();
   if(!string.IsNullOrEmpty(WindowsUpdateInfo)) WindowsUpdateInfo=Environment.NewLine+Environment.NewLine +"Mögliche Ursache:"+Environment.NewLine + Environment.NewLine + WindowsUpdateInfo;
   ErrorHandler.ShowError(exception,"Abbruch - Fehler beim Start");
   ErrorHandler.WriteMessageFileToLog(@"StartFehler-WinUpdate.err",WindowsUpdateInfo,ErrorHandler.LogLevel.Error);}
  }catch{} // maybe Logging.Managers not fully completed
}
bool TestSuccess()
{if(DialogResult==DialogResult.Abort)
  {DoClose();
  return false;
  } 
return true;
}
bool DoPreLogonInitialization(CancellationToken ct)
{
Trace.TraceInformation("-> Pre Logon Components/Plugins");
Task.Run<string[]>(()=>WindowsUpdateCheck.Search(true));

DoPreLogonInitJob();

RequiredComponentsManager.GetInstance().InitializationMessage+=Managers_InitializationMessage;
try {
// check standard Managers
if(!RequiredComponentsManager.GetInstance().isComplete(false))
   throw new ErrorHandler.ForceShutDownException("Componenten, die vor Anmeldung benötigt werden konnten nicht gefunden werden!",true);
} finally{RequiredComponentsManager.GetInstance().InitializationMessage-=Managers_InitializationMessage;}
Trace.TraceInformation("<- Pre Logon Components/Plugins");
return true;
}

bool DoModalLogon(CancellationToken ct)
{
Trace.TraceInformation("-> Modal Logon");
if(Logon!=null) {
 Managers_InitializationMessage(null,new InitializationMessageEventArgs("Anmeldung... "));
 #region "Anmeldeverfahren aufrufen"
 if(!Logon(this))
   {DialogResult=DialogResult.Abort;
   DoClose();
   return false;
 }
 #endregion
UsePluginSelector=((ModifierKeys & Keys.Control)==Keys.Control);
}

Trace.TraceInformation("<- Modal Logon");
#region "Principal an Manager weiterreichen"
Principal=Thread.CurrentPrincipal as OfficeKitPrincipal;
#endregion
return true;
}
bool DoPostLogonInitialization(CancellationToken ct)
{
SetSubVersionInfo();

if(ct.IsCancellationRequested) return false;
#region "Referat Lizenz-Server"
Managers_InitializationMessage(null,new InitializationMessageEventArgs("Datenbank freigeben... "));
if(!LicenseManagement.TestUsersAndComputers())
 throw new ErrorHandler.ForceShutDownException("Keine Datenbank Freigabe!");
#endregion

if(ct.IsCancellationRequested)
 return false;

if(this.Disposing || this.IsDisposed || ExternalPluginsReady==null) return false;
ExternalPluginsReady.Reset();
try
{if(!ThreadPool.QueueUserWorkItem(DoInitJob,this)) {SelectExternalPlugins(UsePluginSelector);DoInitJob(this);}// if queing doesn't work (for Singlecore-Machines)
   else SelectExternalPlugins(UsePluginSelector);
} finally{if(ExternalPluginsReady!=null) ExternalPluginsReady.Set();}

if(this.IsDisposed || this.Disposing) return false;
return true;
}

void DoPreLogonInitJob()
{// benötigte Komponenten (Einstellungs-Manager, Datenbank-Manager) schon vor der Anmeldung
 IxvoTia.OfficeKit.Logon.PluginScanner.ScanAndAddFolderPlugins(Managers_InitializationMessage,Path.Combine(OfficeKitHelpers.GetInstallationBasePath(),"Plugins/KIT_Required"),false);
 var PreInitSearchIn=Path.Combine(OfficeKitHelpers.GetInstallationBasePath(),"Tools");
 if(!System.IO.Directory.Exists(PreInitSearchIn)) return;
 var DirsWithFlag=
  from dir in System.IO.Directory.GetDirectories(PreInitSearchIn)
  select new Tuple<string,bool>(dir,Path.GetFileName(dir).ToLower().Contains("preinitrequired"));
 IxvoTia.OfficeKit.Logon.PluginScanner.ScanAndAddFolderPlugins(Managers_InitializationMessage,DirsWithFlag);
 }

void DoInitJob(object me_Object)
{ IxvoTia.OfficeKit.ErrorHandling.ApplicationErrorHandling.AddThreadErrorHandler();
  var me=(SplashScreenBase) me_Object;
 IxvoTia.OfficeKit.Logon.PluginScanner.ScanAndAddStandardPlugins(
                me.Managers_InitializationMessage);
 FrameworkInitDone();
}

void GetRequiredComponents(object dummy)
{ while(ExternalPluginsReady!=null && !ExternalPluginsReady.WaitOne(25)) Application.DoEvents();// paralell; nicht MainThread EinzelThread
 if(IsDisposed || Disposing) { SignalClose(new ErrorHandler.ForceShutDownException("Splash is Disposed",false)); return;}
RequiredComponentsManager ReqManager=RequiredComponentsManager.GetInstance();
ReqManager.InitializationMessage+=Managers_InitializationMessage;
 try {
 Thread.CurrentPrincipal=Principal;
 if(ReqManager.isComplete())
  {DialogResult=DialogResult.OK;
   return;
  }
 Managers_InitializationMessage(null,new InitializationMessageEventArgs("Initialisierung... fehlgeschlagen!"));
 Thread.Sleep(1000);
 DialogResult=DialogResult.Abort;
 return;
} finally{ReqManager.InitializationMessage-=Managers_InitializationMessage;}
 }

/// <summary>
/// for multiple inheritance if AT do sth different than SatzungsManager (e.g. lohnsteuer)
/// </summary>
protected virtual string SetSubVersionInfo()
{
 if(this.InvokeRequired) 
   { BeginInvoke(new SetSubVersionInfoInvoker(SetSubVersionInfo)); return "unbekannt";}
 SubVersionInfo.Text=LicenseStateText;
 return  LicenseStateText;
}

/// <summary>
/// Text for the licence state below the version: marks a test licence, nothing for a full one.
/// </summary>
string LicenseStateText
{get{return PrincipalAccess.IsTestLicense ? Wo5Consts.PrgSubVersion_Test : string.Empty;}}

#region " Plugins during start "
void SelectExternalPlugins(bool LoadExternals)
{try {
 if(!UserAccessRights.HasUserRight(UserAccessRights.StandardScopes.Administration,UserAccessRights.Right.Execute,false)) 
  return;
 if(LoadExternals)
 {Refresh();
  try {
  using(var FBDialog=new FolderBrowserDialog())
   {
   FBDialog.Description="1.Externe-Plugins-Ordner wählen...";
   var Index=1;
   if(!string.IsNullOrEmpty(Properties.Settings.Default.ExternalPluginPath)) FBDialog.SelectedPath=Properties.Settings.Default.ExternalPluginPath;
   while(UsePluginSelector) 
    if(FBDialog.ShowDialog()==DialogResult.OK)
    {Refresh();
     UsePluginSelector=((ModifierKeys & Keys.Control)!=0);
     Managers_InitializationMessage(null,new InitializationMessageEventArgs("Externer-Plugin-Ordner: "+FBDialog.SelectedPath));
     IxvoTia.OfficeKit.Logon.PluginScanner.ScanAndAddFolderPlugins(Managers_InitializationMessage,FBDialog.SelectedPath,false);
     Managers_InitializationMessage(null,new InitializationMessageEventArgs("Externer-Plugin-Ordner fertig!"));
     Index++;FBDialog.Description=Index.ToString()+".Externe-Plugins-Ordner wählen...";
    }
      else { UsePluginSelector=false;Refresh();}
   if(FBDialog.SelectedPath!=Properties.Settings.Default.ExternalPluginPath)
     {Properties.Settings.Default.ExternalPluginPath=FBDialog.SelectedPath;
      Properties.Settings.Default.Save();
      }
  }}finally{Refresh();}}
}finally{ExternalPluginsReady.Set();}}
#endregion


internal sealed class InitializationMessageEventArgs:EventArgs
{ string _Message;
  public InitializationMessageEventArgs(string Message) { _Message=Message;} 
  public string Message {get{return _Message;}}
}

internal delegate void InitializationMessageHandler(Manager sender,InitializationMessageEventArgs e);
internal delegate bool LogonCallback(SplashScreenBase Owner);
internal delegate void FrameworkPreparationsDoneHandler(object sender,ParameterizedThreadStart Callback);
/// <summary>
/// Only to make method invokable
/// </summary>
private delegate void Invoker();
protected delegate string SetSubVersionInfoInvoker();
internal void Managers_InitializationMessage(Manager sender,InitializationMessageEventArgs e)
{
System.Diagnostics.Trace.WriteLineIf(Loader.PublicTrace.TraceVerbose,e.Message,"SplashScreen-Feedback");
if(this.InvokeRequired) 
 { this.BeginInvoke(new InitializationMessageHandler(this.Managers_InitializationMessage),new object[]{sender,e});
if((Control.ModifierKeys & Keys.Shift) != 0){Thread.Sleep(1000);}
 return;
}
this.InitializingLabel.Text=e.Message;
if(DateTime.Now.Subtract(LastMessageTimeStamp) > TimeSpan.FromSeconds(1) 
    || (Control.ModifierKeys & Keys.Shift) != 0) Refresh();//(damit nicht immer so flackert)
LastMessageTimeStamp=DateTime.Now;
}

internal event FrameworkPreparationsDoneHandler FrameworkPreparationsDone;
public static SplashScreenBase Current{ get; private set;}

#region " Anmeldung"
internal Panel PasswordDialogPanel{get{return enterPasswordControlPanel;}}

/// <summary>if necessary -> creates dialog</summary>
internal IEnterPasswordControl PasswordDialog
{get{if(enterPasswordControl==null) 
      {enterPasswordControl=new EnterPasswordControl();PasswordDialogPanel.Controls.Add(enterPasswordControl);enterPasswordControl.Parent=PasswordDialogPanel;enterPasswordControl.Dock=DockStyle.Fill;}
    return enterPasswordControl;}
}
internal Panel NameAndIdDialogPanel{get{return NameAndIDControlPanel;}}

/// <summary>if necessary -> creates dialog</summary>
internal ISelectNameAndIDControl NameAndIdDialog
{get{if(NameAndIDControl==null) 
      {NameAndIDControl=new SelectNameAndIDControl();NameAndIDControlPanel.Controls.Add(NameAndIDControl);NameAndIDControl.Parent=NameAndIDControlPanel;NameAndIDControl.Dock=DockStyle.Fill;}
    return NameAndIDControl;}
}

#endregion
#endregion
#region "  Errors for Devs"
protected override void Dispose(bool disposing)
{if (disposing)
 {if(ExternalPluginsReady!=null) {ExternalPluginsReady.Set();ExternalPluginsReady.Close();ExternalPluginsReady=null;}
  if(RequiredComponentsLoaded!=null) { RequiredComponentsLoaded.Set();RequiredComponentsLoaded.Close();RequiredComponentsLoaded=null;}
  if(cts!=null)
 { var dummy=cts;cts=null;
   dummy.Cancel();dummy.Dispose();}
 }
if (disposing && (components != null))
  components.Dispose();
base.Dispose(disposing);}
#endregion

}}
