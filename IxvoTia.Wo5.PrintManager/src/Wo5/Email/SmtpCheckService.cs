/*
 * Runs a modal service that checks SMTP settings or sends a test email, choosing the operation
 * from the number and runtime types of the arguments. Three arguments run a settings test. Six
 * arguments send one message, trying the MailKit path first and, if it returns false or throws,
 * the .NET path with the same message. Errors reach the host through the string callback, and
 * progress text goes through the KitMessage callback. Outcomes map to KitServiceResult, and state
 * and equality requests are passed to the shared plugin helpers.
 */
using System;
using System.Net.Mail;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.Communication;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;

namespace IxvoTia.Wo5.Email
{
    [KitSingletonService]
    internal class SmtpCheckService : KITMarshalByRefObject, IModalServicePlugin, IPluginStateHandling, IPluginEqualityHandling
    {
        /// <summary>
        /// Both constructor arguments are ignored, and the instance holds no fields of its own.
        /// </summary>
        public SmtpCheckService(string creator, string ownNameAtCreator)
        {
        }

        /// <summary>
        /// Does nothing, because InvokeService takes everything it needs from its own arguments on
        /// each call.
        /// </summary>
        public void Initialize(PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag)
        {
        }

        /// <summary>
        /// Shapes are matched in order by count and by is-checks, so a null argument fails its
        /// check. For example, (settings, hostCallback, progress) runs the test, (settings,
        /// hostCallback, "a@x", "Hi", "Body", progress) sends mail, and anything else returns
        /// SchnittstellenError.
        /// </summary>
        public KitServiceResult InvokeService(params object[] Params)
        {
            // Smtp-Testemail versenden.
            if (Params.Length == 3
                && Params[0] is SmtpSettings
                && Params[1] is ICallbackMessages<string>
                && Params[2] is ICallbackMessages<KitMessage>
            )
            {
                // These as-casts cannot yield null because the is-checks above already passed.
                SmtpSettings settings = Params[0] as SmtpSettings;
                ICallbackMessages<string> modalHostCallback = Params[1] as ICallbackMessages<string>;
                ICallbackMessages<KitMessage> progress = Params[2] as ICallbackMessages<KitMessage>;

                try
                {
                    // errorString is read only when the test returns false.
                    bool result = EmailFacade.TestSmtpWithMailKit(settings, progress, out string errorString);
                    if (result == false)
                    {
                        modalHostCallback.SendMessage("Smtp Daten ungültig: " + Environment.NewLine + errorString);
                    }

                    return result ? KitServiceResult.Success : KitServiceResult.ActionError;
                }
                catch (Exception ex)
                {
                    // An exception is reported to the host and ends as ActionError rather than
                    // leaving this method.
                    string text = ex.Message;
                    modalHostCallback.SendMessage(text);
                }

                
                return KitServiceResult.ActionError;
            }

            // Test-Email versenden.
            if (Params.Length == 6 
                && Params[0] is SmtpSettings 
                && Params[1] is ICallbackMessages<string>
                && Params[2] is string 
                && Params[3] is string 
                && Params[4] is string 
                && Params[5] is ICallbackMessages<KitMessage>
                ) {
                SmtpSettings settings = Params[0] as SmtpSettings;
                ICallbackMessages<string> modalHostCallback = Params[1] as ICallbackMessages<string>;
                string adr = Params[2] as string;
                string subj = Params[3] as string;
                string text = Params[4] as string;
                ICallbackMessages<KitMessage> progress = Params[5] as ICallbackMessages<KitMessage>;
                
                // The address is used as both sender and recipient, and the same message object is
                // reused by the fallback below.
                MailMessage mail = new MailMessage(adr, adr, subj, text);

                try
                {
                    // Blocks until the asynchronous send finishes. A false result skips the return
                    // and goes on to the fallback, as an exception does.
                    var result = EmailFacade.SendEmailWithMailKit(settings, progress, mail).ConfigureAwait(false).GetAwaiter().GetResult();
                    
                    if (result)
                    {
                        return result ? KitServiceResult.Success : KitServiceResult.ActionError;
                    }
                }
                catch (Exception ex)
                {
                    // Reporting the exception does not end the call, so the fallback still runs
                    // afterwards.
                    modalHostCallback.SendMessage(ex.Message);
                }

                // fehlgeschlagen, probier es mal mit der alten Versandmethode.
                progress.Doing("Email: Fallback - senden mit alter Versandmethode");

                try
                {
                    // Second attempt with the same settings and message. Its result alone decides
                    // the returned status.
                    bool result = EmailFacade.SendEmailWithDotNet(settings, mail);
                    if (result)
                    {
                        progress.Doing("Email: senden erfolgreich (alte Methode)");
                    }
                    else
                    {
                        progress.Doing("Email: senden fehlgeschlagen.");
                    }

                    return result ? KitServiceResult.Success : KitServiceResult.ActionError;
                }
                catch (Exception ex)
                {
                    // An exception here is reported, and the method then falls through to
                    // ActionError.
                    modalHostCallback.SendMessage(ex.Message);
                }
                
                return KitServiceResult.ActionError;
            }

            // parameter falsch...
            return KitServiceResult.SchnittstellenError;
        }
        
        /// <summary>
        /// Tells the host which plugin interface this service exposes.
        /// </summary>
        public Type PluginType { get { return typeof(IModalServicePlugin); } }
        
        #region IPluginStateHandling
        public State PluginState { get; set; }
        public event PluginStateChangedHandler PluginStateChanged;

        public RemoteEventHandler AddStateChangedEventHandler()
        {
            // Subscription handling is passed to PluginStateHandling, which receives this
            // instance.
            return PluginStateHandling.AddStateChangedEventHandler(this);
        }

        public bool RemoveStateChangedEventHandler(RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(this, Handler);
        }
        #endregion

        #region IPluginEqualityHandling
        public bool IsEqual(IPluginEqualityHandling Testee)
        {
            // The three equality checks all pass this instance and the testee to
            // PluginEqualityHandling.
            return PluginEqualityHandling.IsEqual(this, Testee);
        }

        public bool IsEqualInstance(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualInstance(this, Testee);
        }

        public bool IsEqualType(IPluginEqualityHandling Testee)
        {
            return PluginEqualityHandling.IsEqualType(this, Testee);
        }
        #endregion
    }
}
