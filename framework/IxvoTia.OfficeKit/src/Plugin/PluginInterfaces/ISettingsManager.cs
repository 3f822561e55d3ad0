/*
 * Declares what a settings-manager plug-in offers: global settings read as a container and written
 * singly or in batches, the shared GUI setup held as bytes with a change callback and skin reset,
 * and a generic service call.
 */
using System.Collections.Generic;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using GlobalSetting = IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting;
using SettingsDictionaryContainer = IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer;

namespace IxvoTia.OfficeKit.Plugin.PluginInterfaces
{
    /// <summary>
    /// Der Einstellungs-Manager (Plug-in "KIT.SettingsManager.Default"): hält die globalen
    /// Einstellungen des Mandanten und das gemeinsame Aussehen (GUI-Setup) und meldet Änderungen.
    /// </summary>
    public interface ISettingsManager : IPlugin, IPluginEqualityHandling
    {
        SettingsDictionaryContainer Settings { get; }
        uint SettingsGeneration { get; }
        bool SetSetting(GlobalSetting Setting, object value);
        bool SetSettings(KeyValuePair<GlobalSetting, object>[] values);

        byte[] GlobalGUISetup { get; set; }
        /// <summary>
        /// The callback carries byte arrays, the same form as GlobalGUISetup.
        /// </summary>
        void AttachGUISetupChangedCallback(ICallbackMessages<byte[]> GUISetupChangedCallback);
        void ForceSkinReset();

        /// <summary>
        /// Arguments are taken as params, so callers may list them directly or pass an array.
        /// </summary>
        KitServiceResult InvokeService(params object[] Params);
    }
}
