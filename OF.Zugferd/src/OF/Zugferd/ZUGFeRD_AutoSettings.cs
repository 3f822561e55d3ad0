/*
 * Modal service plugin that runs the automatic ZUGFeRD settings. Initialize must be called before
 * InvokeService, because InvokeService reads the configuration manager from the stored object bag.
 * InvokeService requires exactly one string callback. It runs DoAutoSettings on the current
 * settings, records Versioning.AutoSettings as the auto-settings version, and logs the outcome. On
 * failure it also sends the message through the callback. State and equality members delegate to
 * the framework helpers.
 */
using System;
using System.Diagnostics;

using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.Communication;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Helpers;

using OF.Zugferd.Settings;

namespace OF.Zugferd
{
	[KitSingletonService]
	public class ZUGFeRD_AutoSettings : KITMarshalByRefObject, IModalServicePlugin, IPluginStateHandling, IPluginEqualityHandling
	{
		public ZUGFeRD_AutoSettings(string services, string autosettingsData)
		{
		}

		private FrameworksGlobalObjects ObjectBag;
		public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
		{
			this.ObjectBag = ObjectBag;
		}

		public KitServiceResult InvokeService(params object[] Params)
		{
			if (Params.Length == 1
				&& Params[0] is ICallbackMessages<string>)
			{
				Trace.TraceInformation("IN ZUGFeRD AutoSettings Service");
				var cb = Params[0] as ICallbackMessages<string>;
				string outmsg;
				// outmsg carries the failure text; it is logged and sent only when r is false.
				var r = ZUGFeRDSettingsFacade.DoAutoSettings(ObjectBag.ConfiguratonManager, SettingsManager.GetSettings(false), out outmsg, false);
				try
				{
					// The version is written whether or not the settings succeeded. Errors from
					// writing it are swallowed so they cannot change the service result.
					if (ObjectBag != null && ObjectBag.ConfiguratonManager != null)
						ObjectBag.ConfiguratonManager.SetSetting(SettingsManager.GlobalSetting.ZUGFeRD_AutoSettingsVersion, Versioning.AutoSettings);
				}
				catch { }
				Trace.TraceInformation("OUT ZUGFeRD AutoSettings Service: {0}", r == false ? outmsg : "success");
				if (r == false)
				{
					cb.SendMessage(outmsg);
					return KitServiceResult.ServiceCallFailed;
				}
				else if (r == true)
					return KitServiceResult.ServiceCallSucceeded;
			}
			else
			{
				// Any other argument count or type is treated as a programming error.
				throw new InvalidProgramException("Service benötigt genau ein CallbackMessage object als Aufrufparameter.");
			}
			// Reached only when the result is neither false nor true.
			return KitServiceResult.ServiceNotHandled;
		}

		public Type PluginType
		{
			// Identifies this plugin as a modal service to the host.
			get { return typeof(IModalServicePlugin); }
		}

		#region StateHandler

		public IxvoTia.OfficeKit.Plugin.HandlingInterfaces.State PluginState { get; set; }


		public event IxvoTia.OfficeKit.Plugin.HandlingInterfaces.PluginStateChangedHandler PluginStateChanged;

		public IxvoTia.OfficeKit.RemoteLoader.RemoteEventHandler AddStateChangedEventHandler()
		{
			// Event registration is delegated to PluginStateHandling, passing this as the plugin.
			return PluginStateHandling.AddStateChangedEventHandler(this);
		}

		public bool RemoveStateChangedEventHandler(IxvoTia.OfficeKit.RemoteLoader.RemoteEventHandler Handler)
		{
			return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
		}

		#endregion

		#region IEquatable
		public bool IsEqual(IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
		{
			// Equality checks are delegated to PluginEqualityHandling with this as the first
			// operand.
			return PluginEqualityHandling.IsEqual(this, Testee);
		}

		public bool IsEqualInstance(IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
		{
			return PluginEqualityHandling.IsEqualInstance(this, Testee);
		}

		public bool IsEqualType(IxvoTia.OfficeKit.Plugin.HandlingInterfaces.IPluginEqualityHandling Testee)
		{
			return PluginEqualityHandling.IsEqualType(this, Testee);
		}

		#endregion


	}

}
