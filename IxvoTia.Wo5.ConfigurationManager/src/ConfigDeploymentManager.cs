/*
 * Runs the default-configuration check as a service plugin and reports its progress. InvokeService
 * accepts either a callback-message sink or an operation-feedback object as its first argument,
 * wraps the feedback object so both reach one shared routine, and maps the boolean result of
 * RefreshDefaultConfig to Succeeded or Failed. Initialize records a configuration id and an object
 * bag, and remote listeners subscribe to the state event through helpers that take the event name
 * as a string.
 */
using System;
using System.Diagnostics;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Helpers;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;

namespace IxvoTia.Wo5.ConfigurationManager {
  /// <summary>
  ///   Zuständig für die Konfigurationsverwaltung und deren Bereitstellung für den Client.
  /// </summary>
  [ServicePlugin ("KIT", "ConfigDeployment", "Default")]
  [KitSingletonService]
  public sealed class ConfigDeploymentManager : ConfigurationDeploymentManagerBase
  {
    /// <summary>
    ///   Die aktuell verwendete eindeutige Konfigurations-Id.
    /// </summary>
    string ConfigId;

    /// <summary>
    /// Assigned only while still null, so a later Initialize call cannot replace it.
    /// </summary>
    FrameworksGlobalObjects ObjectBag;

    /// <summary>
    ///   Konstruktor des <see cref="ConfigDeploymentManager" />-Plugins.
    /// </summary>
    public ConfigDeploymentManager () : base ()
    {
    }

    public override Type PluginType
    {
      get
      {
        return typeof (IDisposableModalServicePlugin);
      }
    }

    /// <summary>
    /// The first call fixes the id, and a later call with a different id returns before touching
    /// the bag. For example, Initialize("A", b1) followed by Initialize("B", b2) keeps "A" and b1.
    /// </summary>
    public void Initialize(string ConfigId, FrameworksGlobalObjects ObjectBag) {
      if (this.ConfigId == null)
        this.ConfigId = ConfigId;
      else if (this.ConfigId != ConfigId)
        return;

      if (this.ObjectBag != null)
        return;
      
      this.ObjectBag = ObjectBag;
    }

    void OnPluginStateChanged( State oldState, State newState)
    {
      if (PluginStateChanged != null)
        PluginStateChanged (this, new PluginStateChangedEventArgs (oldState, newState));
    }


    public override RemoteEventHandler AddStateChangedEventHandler()
    {
      // Both helpers receive the event name as a string, so it must match the PluginStateChanged
      // declaration below.
      return RemoteEventHandler.AddHandler(this, "PluginStateChanged");
    }

    public override bool RemoveStateChangedEventHandler (RemoteEventHandler Handler)
    {
      return RemoteEventHandler.RemoveHandler(this, "PluginStateChanged", Handler);
    }

    public override void Initialize (PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
    {
    }

    public override KitServiceResult InvokeService (params object[] Params)
    {
      // Only the first argument is inspected, so an empty array or any other type falls through to
      // Failed.
      if (Params.Length > 0 && Params[0] is ICallbackMessages)
        return InvokeServiceImpl ((ICallbackMessages)Params[0]);
      if (Params.Length > 0 && Params[0] is IOperationFeedback) {
        IOperationFeedback Feedback = (IOperationFeedback)Params[0];
        // Formatting with an empty string removes the "{0}" prefix that each message carries, so
        // the feedback shows plain text. The wrapper is disposed once the check returns.
        using(CallbackMessages Messages=new CallbackMessages(this,(sender, Message) => { Feedback.SendMessage(string.Format(Message, string.Empty), KitMessageType.General); }))
          return InvokeServiceImpl (Messages);
      }
      return KitServiceResult.Failed;
    }

    private KitServiceResult InvokeServiceImpl(ICallbackMessages Messages)
    {
      // Trace output is written only when info tracing is enabled, while the messages are always
      // sent.
      Messages.SendMessage("{0}Default Konfiguration prüfen...");
      if (Loader.PublicTrace.TraceInfo)
        Trace.WriteLine("Default Konfiguration prüfen...", "ConfigManager");
      // Only a true result counts as success. False leads to the "ungeprüft" message and Failed.
      if (RefreshDefaultConfig(Messages)) {
        Messages.SendMessage("{0}Default Konfiguration aktuell.");
        if (Loader.PublicTrace.TraceInfo)
          Trace.WriteLine("Default Konfiguration aktuell.", "ConfigManager");
        return KitServiceResult.Succeeded;
      }
      Messages.SendMessage("{0}Default Konfiguration ungeprüft.");
      if (Loader.PublicTrace.TraceInfo)
        Trace.WriteLine("Default Konfiguration ungeprüft.", "ConfigManager");

      return KitServiceResult.Failed;
    }

    /// <summary>
    /// Wird immer dann ausgelöst sobald sich der Pluginstatus geändert hat
    /// </summary>
    public override event PluginStateChangedHandler PluginStateChanged;
  }
}
