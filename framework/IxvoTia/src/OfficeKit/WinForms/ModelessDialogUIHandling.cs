using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.HandlingImplementations;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.WinForms
{
    /// <summary>
    /// The private constructor means no instance is ever created, so only the static members are
    /// used.
    /// </summary>
    public abstract class ModelessDialogUIHandling
    {
        private ModelessDialogUIHandling() { }

        /// <summary>
        /// Returns Unknown when the client is not a Windows Forms Form, without touching it.
        /// </summary>
        public static State Start(IModelessDialogUIHandling Client)
        {
            System.Windows.Forms.Form F = Client as System.Windows.Forms.Form;

            if (F == null)
            {
                return State.Unknown;
            }

            if (F.InvokeRequired)
            {
                // The queued call re-enters this method on the UI thread, where InvokeRequired is
                // false, so Show runs there; BeginInvoke does not wait, so Loaded is reported
                // before the form is shown.
                F.BeginInvoke(new Invoker(Start), Client);

                return State.Loaded;
            }

            // Unter Mono hat jede Domäne ihre eigene Windows-Forms-Schleife: ein Fenster aus einer anderen Domäne als der
            // seines Aufrufers (etwa aus Plugins/KIT_Required) bekäme ohne eine in seiner keine Nachricht. Sie werden in einem
            // eigenen Thread dieser Domäne bedient, bis es geschlossen ist (ein späteres Start nach Pause kommt über
            // BeginInvoke dorthin); der Aufrufer bedient derweil seine Fenster weiter (etwa das Feld, an dem die Suche hängt).
            // Ein Fenster, dessen Besitzer in diesem Thread läuft (das Zählprotokoll des Kassenbuchs), bedient dessen Schleife.
            if (System.Type.GetType("Mono.Runtime") != null && !System.Windows.Forms.Application.MessageLoop && !F.IsHandleCreated
                && (F.Owner == null || F.Owner.InvokeRequired))
            {
                System.Threading.Thread T = new System.Threading.Thread(() =>
                {
                    F.Show();
                    while (!F.IsDisposed)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    System.Windows.Forms.Application.DoEvents();   // schickt das Schließen noch an den X-Server
                });
                T.SetApartmentState(System.Threading.ApartmentState.STA);
                T.IsBackground = true;
                T.Start();
                while (!F.IsHandleCreated && T.IsAlive)
                    System.Threading.Thread.Sleep(10);
                return State.Loaded;
            }

            F.Show();

            return State.Loaded;
        }

        public static State Pause(IModelessDialogUIHandling Client)
        {
            System.Windows.Forms.Form F = Client as System.Windows.Forms.Form;

            if (F == null)
            {
                return State.Unknown;
            }

            if (F.InvokeRequired)
            {
                F.BeginInvoke(new Invoker(Pause), Client);

                return State.Paused;
            }

            F.Hide();

            return State.Paused;
        }

        public static State End(IModelessDialogUIHandling Client)
        {
            System.Windows.Forms.Form F = Client as System.Windows.Forms.Form;

            if (F == null)
            {
                return State.Unknown;
            }

            if (F.InvokeRequired)
            {
                F.BeginInvoke(new Invoker(End), Client);

                return State.Closed;
            }

            // Close may also dispose the form, so a later Start on the same client may fail.
            F.Close();

            return State.Closed;
        }

        public static RemoteEventHandler AddStateChangedEventHandler(IModelessDialogUIHandling Client)
        {
            return PluginStateHandling.AddStateChangedEventHandler(Client);
        }

        public static bool RemoveStateChangedEventHandler(IModelessDialogUIHandling Client, RemoteEventHandler Handler)
        {
            return PluginStateHandling.RemoveStateChangedEventHandler(Client, Handler);
        }

        /// <summary>
        /// Matches Start, Pause and End so each can marshal itself onto the form's thread.
        /// </summary>
        private delegate State Invoker(IModelessDialogUIHandling Client);
    }
}
