/*
 * Exposes LocalDB maintenance as a modal service plugin driven by string commands. InvokeService
 * reads the command from Params[0] and picks the first entry of MSSqlLocalDb.InstancesWithTool,
 * which prefers major version 12. It then runs the matching LocalDbTool call against the instance
 * named "OF". Each call re-enumerates the instances, creating new MSSqlLocalDb objects and
 * therefore a new LocalDbTool. As a result, LastCommandType and LastMessages in the error traces
 * always describe the command just run. Plugin state changes are published through
 * PluginStateChanged, which remote clients can subscribe to by name.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Plugin.Communication;


namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    [ServicePlugin("KIT", "LocalDbAdministrationService", "Default", typeof(IModalServicePlugin))]
    [LifetimeServices.KitSingletonService]
    public class LocalDbAdministrationService : KitService, IModalServicePlugin
    {
        FrameworksGlobalObjects ObjectBag;
        public override System.Runtime.Remoting.ObjRef GetService(string ServiceTypeFullName, object[] Parameters)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public Type PluginType
        {
            get
            {
                return typeof(IModalServicePlugin);
            }
        }

        /// <summary>
        /// With no ConfigId, this runs the base initialization with a null object bag. With a
        /// ConfigId that differs from PluginInit.ConfigurationId, it returns without storing
        /// anything. A bag already stored that has a DataBaseManager is kept, and later bags are
        /// ignored.
        /// </summary>
        public override void Initialize(PluginInitInfo PlugInit, FrameworksGlobalObjects ObjectBag)
        {
            if (ConfigId == null)
                base.Initialize(PlugInit, null);//Default Initialisierung
            else if (ConfigId != PluginInit.ConfigurationId)
                return;//Konfiguration nicht für Plugin geladen
            if (this.ObjectBag != null && this.ObjectBag.DataBaseManager != null)
                return;

            this.ObjectBag = ObjectBag;
        }


        State _PluginState = State.NotInitialized;
        /// <summary>
        /// The setter raises PluginStateChanged only when the value actually changes, passing both
        /// the old and the new state.
        /// </summary>
        public State PluginState
        {
            get { return _PluginState; }
            protected set
            {
                if (value != _PluginState)
                {
                    State oldState = _PluginState;
                    _PluginState = value;
                    this.OnPluginStateChanged(oldState, value);
                }
            }
        }
        private void OnPluginStateChanged(State oldState, State newState)
        {
            if (PluginStateChanged != null)
                PluginStateChanged(this, new PluginStateChangedEventArgs(oldState, newState));
        }

        /// <summary>
        /// The string "PluginStateChanged" must match the event's name below, because the remote
        /// handler attaches by name.
        /// </summary>
        public RemoteLoader.RemoteEventHandler AddStateChangedEventHandler()
        {
            return RemoteLoader.RemoteEventHandler.AddHandler(this, "PluginStateChanged");
        }

        public bool RemoveStateChangedEventHandler(RemoteLoader.RemoteEventHandler Handler)
        {
            return RemoteLoader.RemoteEventHandler.RemoveHandler(this, "PluginStateChanged", Handler);
        }

        public event PluginStateChangedHandler PluginStateChanged;

        /// <summary>
        /// Params[0] must be a string command, matched case-insensitively. Params[1] is optional
        /// and its meaning depends on the command. A missing or non-string command throws
        /// InvalidOperationException. No usable LocalDB instance throws InvalidProgramException. An
        /// unsupported command is detected only after an instance is found.
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            //Params[0] : command
            if (Params.Length > 0 && Params[0] is string command)
            {
                // InstancesWithTool lists only instances whose SqlLocalDB.exe exists, ordered with
                // version 12 first and then by descending version.
                var LocalDB = MSSqlLocalDb.InstancesWithTool.FirstOrDefault();
                if (LocalDB != null)
                {
                    switch (command.ToLower())
                    {
                        case "ensurelocaldbstarted":
                            // EnsureLocalDbServer tries Start first, and falls back to Create and
                            // then Start when that fails.
                            if (LocalDB.Tool.EnsureLocalDbServer("OF", LocalDB.Version))
                                return KitServiceResult.OK;
                            else
                            {
                                Trace.TraceError("LocalDbTool.EnsureLocalDbStarted failed:" + LocalDB.Tool.LastCommandType.ToString() + Environment.NewLine + LocalDB.Tool.LastMessages);
                                return KitServiceResult.Error;
                            }
                        case "stoplocaldb":
                            Func<string, bool> StopCaller;
                            // The stop mode comes from Params[1]. If it is missing, not an int, or
                            // 0 or less, the call waits. A value of 1 stops without waiting, and 2
                            // or more kills the instance. Example: ("stoplocaldb", 5) calls
                            // StopKill.
                            if (Params.Length == 1 || Params[1] is not int StopType)
                                StopCaller = name => LocalDB.Tool.StopWait(name);
                            else if (StopType <= 0)
                                StopCaller = name => LocalDB.Tool.StopWait(name);
                            else if (StopType == 1)
                                StopCaller = name => LocalDB.Tool.StopNoWait(name);
                            else //StopType >= 2
                                StopCaller = name => LocalDB.Tool.StopKill(name);

                            if (StopCaller("OF"))
                                return KitServiceResult.OK;
                            else
                            {
                                Trace.TraceError("LocalDbTool." + LocalDB.Tool.LastCommandType.ToString() + " failed:" + LocalDB.Tool.LastCommandType.ToString() + Environment.NewLine + LocalDB.Tool.LastMessages);
                                return KitServiceResult.Error;
                            }
                        case "getinfo":
                            if (!LocalDB.Tool.GetInfo("OF"))
                            {
                                Trace.TraceError("LocalDbTool.GetInfo failed:" + LocalDB.Tool.LastCommandType.ToString() + Environment.NewLine + LocalDB.Tool.LastMessages);
                                return KitServiceResult.Error;
                            }
                            // For a successful GetInfo, Params[1] selects the output. A callback
                            // receives the messages. A true bool shows them in a message box. A
                            // Regex returns OK if it matches the messages and Error otherwise. The
                            // first two cases, and any other value, end with UnknownResult.
                            if (Params.Length > 1)
                            {
                                if (Params[1] is ICallbackMessages<string> CallMe)
                                    CallMe.SendMessage(LocalDB.Tool.LastMessages);
                                else if (Params[1] is bool && (bool)Params[1])
                                    MessageBox.Show(LocalDB.Tool.LastMessages, "LocalDb.GetInfo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                else if (Params[1] is Regex pattern)
                                {
                                    // The messages being matched start with the success header
                                    // line from LocalDbTool.CreateInfo, followed by the tool's
                                    // output lines.
                                    if (pattern.IsMatch(LocalDB.Tool.LastMessages))
                                        return KitServiceResult.OK;
                                    else
                                        return KitServiceResult.Error;
                                }
                            }
                            return KitServiceResult.UnknownResult;
                        default:
                            // Thrown only after a LocalDB instance with a tool was found, so an
                            // unknown command on a machine without LocalDB reports the missing
                            // tool instead.
                            throw new InvalidOperationException($"Der Befehl '{command.ToLower()}' wird vom LocalDbAdministrationService nicht unterstützt!");
                    }
                }
                else
                    throw new InvalidProgramException("Das LocalDb Tool konnte auf Ihrem Computer nicht gefunden werden!");
            }
            else
                throw new InvalidOperationException("Command cannot be interpreted by LocalDbAdministrationService");
        }
    }
}
