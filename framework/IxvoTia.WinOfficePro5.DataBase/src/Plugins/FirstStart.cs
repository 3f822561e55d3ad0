/*
 * Wraps the first-start setup as a modal plugin. The constructor keeps the caller's callback
 * channels and an optional license, and OpenModal runs FirstStartFacade.FirstStart with them and a
 * colour style, turning true into OK and false into Cancel. FirstStartInfo puts four caller
 * callbacks behind write-only properties, so setting a property sends the value to the caller. A
 * failed send is traced, tagged with the setter's name in Data["Context"] and rethrown. The
 * license-details channel runs the other way: the plugin sends the caller its own callback, whose
 * messages land in LicenseDetails.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using System;

namespace IxvoTia.WinOfficePro5.DataBase.Plugins
{
    [ServicePlugin("KIT", "DbAdminTools", "FirstStart")]
    public class FirstStartPlugin : KITDisposableMarshalByRefObject, IModalUIPlugin
    {
        public FirstStartPlugin(ICallbackMessages<string> ConnectionString, ICallbackMessages<OfficeKit.Data.DataBaseTypes> DbType, ICallbackMessages<byte[]> CompanyKey, ICallbackMessages<byte[]> LicenseKey, ICallbackMessages<ICallbackMessages<int>> LicDetails, MainLicense License = null)
        {
            // License is null by default and is handed unchanged to FirstStartFacade.FirstStart in
            // OpenModal.
            InitLicense = License;

            FirstStartCallbacks = new FirstStartInfo(ConnectionString, DbType, CompanyKey, LicenseKey);

            // The handler ignores its first argument and stores the second in LicenseDetails, so
            // each message overwrites the previous value.
            LicDetailsCallback = new CallbackMessages<int>(this, (a, b) => LicenseDetails = b);
            // Gives the caller this plugin's own callback, the reverse direction of the four
            // channels kept in FirstStartCallbacks.
            LicDetails.SendMessage(LicDetailsCallback);
        }

        internal FirstStartInfo FirstStartCallbacks { get; set; }

        public CallbackMessages<int> LicDetailsCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Stays 0 until a message arrives on LicDetailsCallback.
        /// </summary>
        public int LicenseDetails { get; set; }

        public MainLicense InitLicense
        {
            get;
            set;
        }

        #region IPlugin Members

        public Type PluginType
        {
            get { throw new NotImplementedException(); }
        }

        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {

        }
        #endregion

        #region IPluginEqualityHandling Members

        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            throw new NotImplementedException();
        }

        #endregion

        public PluginColorStyle PCS
        {
            get;
            private set;
        }

        #region IModalUIPlugin Members

        public KitDialogResult OpenModal()
        {
            // The colour style is disposed when FirstStart returns or throws.
            using (var PCS = new PluginColorStyle(System.Drawing.ColorTranslator.FromHtml("#270EE2")))
            {
                if (FirstStartFacade.FirstStart(FirstStartCallbacks, PCS, InitLicense))
                    return KitDialogResult.OK;
                else
                    return KitDialogResult.Cancel;
            }
        }
        #endregion
    }

    /// <summary>
    /// Dialog-Callbacks zu übergebender Informationen.
    /// </summary>
    internal class FirstStartInfo
    {
        /// <summary>
        /// Each field is written only in the constructor and read only by its matching setter. A
        /// null callback makes that setter fail with a NullReferenceException, which is traced and
        /// rethrown like any other send failure.
        /// </summary>
        ICallbackMessages<string> _ConnectionString;
        ICallbackMessages<OfficeKit.Data.DataBaseTypes> _DbType;
        ICallbackMessages<byte[]> _CompanyKey;
        ICallbackMessages<byte[]> _LicenseKey;

        public FirstStartInfo(ICallbackMessages<string> ConnectionString, ICallbackMessages<OfficeKit.Data.DataBaseTypes> DbType, ICallbackMessages<byte[]> CompanyKey, ICallbackMessages<byte[]> LicenseKey)
        {
            _ConnectionString = ConnectionString;
            _CompanyKey = CompanyKey;
            _DbType = DbType;
            _LicenseKey = LicenseKey;
        }

        /// <summary>
        /// Write-only: a value can be sent to the caller but not read back here.
        /// </summary>
        public string ConnectionString
        {
            set
            {
                try
                {
                    _ConnectionString.SendMessage(value);
                }
                catch (Exception E)
                {
                    // Written only when Loader.PublicTrace.TraceError is true.
                    System.Diagnostics.Trace.WriteLineIf(Loader.PublicTrace.TraceError, ErrorHandler.GetErrorDescription(E), "FirstStartInfo");
                    // Inside a setter, GetCurrentMethod names the accessor, so Context becomes
                    // set_ConnectionString.
                    E.Data["Context"] = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
        }

        public OfficeKit.Data.DataBaseTypes DbType
        {
            set
            {
                try
                {
                    _DbType.SendMessage(value);
                }
                catch (Exception E)
                {
                    System.Diagnostics.Trace.WriteLineIf(Loader.PublicTrace.TraceError, ErrorHandler.GetErrorDescription(E), "FirstStartInfo");
                    E.Data["Context"] = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    throw;
                }
            }
        }

        public byte[] CompanyKey
        {
            set
            {
                try
                {
                    _CompanyKey.SendMessage(value);
                }
                catch (Exception E)
                {
                    System.Diagnostics.Trace.WriteLineIf(Loader.PublicTrace.TraceError, ErrorHandler.GetErrorDescription(E), "FirstStartInfo");
                    E.Data["Context"] = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    throw;
                }
            }
        }

        public byte[] LicenseBytes
        {
            set
            {
                try
                {
                    _LicenseKey.SendMessage(value);
                }
                catch (Exception E)
                {
                    System.Diagnostics.Trace.WriteLineIf(Loader.PublicTrace.TraceError, ErrorHandler.GetErrorDescription(E), "FirstStartInfo");
                    // Context here is set_LicenseBytes, the property name, not the name of the
                    // field _LicenseKey.
                    E.Data["Context"] = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    throw;
                }
            }
        }
    }
}
