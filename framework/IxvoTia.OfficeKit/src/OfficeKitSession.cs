using System;
using System.Diagnostics;
using System.Threading;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Die Arbeitssitzung nach der Anmeldung: läuft als Hauptaufgabe im Framework-Thread, meldet
    /// dem Splash, daß alles bereit ist, startet das Hauptmenü und wartet, bis es geschlossen
    /// wird. Danach schließt sie die Framework-Verwaltung (OfficeKitManagement), die dann die
    /// Komponenten herunterfährt.
    /// </summary>
    internal sealed class OfficeKitSession
    {
        /// <summary>
        /// Der Splash wurde abgebrochen (Anmeldung oder Start fehlgeschlagen): der Framework-Thread
        /// beendet sich, sobald der Splash geschlossen ist.
        /// </summary>
        internal static volatile bool AbortSplash;

        readonly ExecutionContext Context;
        readonly OfficeKitManagement Owner;
        readonly Thread FrameworkThread;

        internal OfficeKitSession(ExecutionContext Context, OfficeKitManagement Owner, Thread FrameworkThread)
        {
            this.Context = Context;
            this.Owner = Owner;
            this.FrameworkThread = FrameworkThread;
        }

        /// <summary>
        /// Hauptaufgabe des Framework-Threads (ParameterizedThreadStart), mit der Sitzung als
        /// Argument. Kehrt erst zurück, wenn das Hauptmenü beendet ist.
        /// </summary>
        internal static void OfficeKitRun(object SessionObject)
        {
            OfficeKitSession session = (OfficeKitSession)SessionObject;
            if (session.Context != null)
                ExecutionContext.Run(session.Context.CreateCopy(), state => session.Run(), null);
            else
                session.Run();
        }

        private void Run()
        {
            Debug.Assert(Thread.CurrentThread == FrameworkThread, "OfficeKitSession läuft nicht im Framework-Thread");
            IMainMenu menu = Managers.RequiredComponents?.MainMenu;
            if (menu == null)
            {
                Exception ex = new ErrorHandler.ForceShutDownException("Das Hauptmenü konnte nicht erstellt werden!", true);
                SignalSplash(ex);
                throw ex;
            }

            // Der gewählte Menüeintrag kommt aus der Domäne des Menüs zurück; das Framework öffnet sein Plug-in.
            menu.MenuPluginClick += new MenuClick().Menu_PluginClick;
            PluginGarbageCollection.Start();
            // Der Splash schließt sich, das Hauptmenü übernimmt.
            SignalSplash(null);
            Trace.TraceInformation("OfficeKitSession: Hauptmenü starten");
            menu.Start();
            Trace.TraceInformation("OfficeKitSession: Hauptmenü beendet");
        }

        /// <summary>
        /// Öffnet das Plug-in des gewählten Menüeintrags (sein Index in den Menüeinträgen des Komponenten-Managers)
        /// modal; über die Grenze der Domäne des Menüs gerufen.
        /// </summary>
        private sealed class MenuClick : MarshalByRefObject
        {
            public override object InitializeLifetimeService() => null;

            public void Menu_PluginClick(object sender, PluginIdEventArgs e)
            {
                string id = Managers.Components.GetPluginInfoFromMenuIndex(e.PluginId).InitInfo.PluginCreationId;
                Trace.TraceInformation("Hauptmenü: öffne " + id);
                // Einträge der Framework-Befehle ("#Internal...") gehen den Weg der Befehle (PluginFactory).
                if (id.StartsWith("#"))
                {
                    ComponentManager.GetInstance().PluginCreationRequested(id, new RemoteLoader.ParamContainer());
                    return;
                }
                using (var plugin = new PluginContainer<IModalUIPlugin>((MarshalByRefObject)ComponentManager.GetInstance().CreatePlugin<IModalUIPlugin>(id)))
                    plugin.Plugin?.OpenModal();
            }
        }

        private void SignalSplash(object Result)
        {
            try
            {
                Owner.SplashCallback?.Invoke(Result);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ErrorHandler.GetDebugInfo(ex));
            }
        }

        /// <summary>
        /// Wird vom Framework-Thread nach der Hauptaufgabe gerufen (mit der Sitzung oder der
        /// Ausnahme, an der sie scheiterte): gibt die Aufräumarbeit frei und schließt die
        /// Framework-Verwaltung.
        /// </summary>
        internal void Finished(object Result)
        {
            if (Result is Exception ex)
                Trace.TraceError("OfficeKitSession beendet mit Fehler: " + ex.Message);

            PluginGarbageCollection.Stop();
            Owner.FrameworkDisposing = true;
            OfficeKitManagement.SessionCleanupDone?.Set();
            Owner.ShutDown();
        }
    }
}
