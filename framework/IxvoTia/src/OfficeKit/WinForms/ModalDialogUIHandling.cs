/*
 * Shows a client modally when it is a Windows Forms form, then converts the WinForms DialogResult
 * into a KitDialogResult. A KitMainWindow client is shown modeless, and the call blocks in a
 * polling loop that pumps messages until FormClosed fires. Other forms go through ShowDialog. Both
 * paths dispose the form afterwards, deferring the disposal through BeginInvoke when a window
 * handle exists. A client that is not a Form is never shown, and the result is None.
 */
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using System.Threading;
using System.Windows.Forms;

using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.OfficeKit.WinForms
{
    public abstract class ModalDialogUIHandling
    {
        /// <summary>
        /// With a private constructor, the class cannot be instantiated or subclassed elsewhere;
        /// only its static members are usable.
        /// </summary>
        private ModalDialogUIHandling()
        {
        }

        public static KitDialogResult OpenModal(IModalDialogUIHandling Client)
        {
            // The main-window path is chosen only when the client actually is a KitMainWindow.
            return OpenModal(Client, Client is KitMainWindow);
        }

        public static KitDialogResult OpenModal(IModalDialogUIHandling Client, bool OpenAsKitMainWindow)
        {

            // The flag and the type must both match. If the flag is true but the client is another
            // Form, it falls through to ShowDialog.
            if (OpenAsKitMainWindow && Client is KitMainWindow)
            {
                bool Closed;
                System.Windows.Forms.DialogResult Result = DialogResult.None;
                System.Windows.Forms.Form ModalForm = (System.Windows.Forms.Form)Client;

                try
                {
                    Closed = false;
                    // The handler writes the captured locals. This sets the flag that ends the
                    // loop and records the form's DialogResult.
                    ModalForm.FormClosed += delegate (object sender, FormClosedEventArgs args)
                    {
                        Closed = true;
                        Result = ((System.Windows.Forms.Form)sender).DialogResult;
                    };

                    ModalForm.Show();
                    // DoEvents keeps the form's messages flowing, and the 25 ms sleep limits busy
                    // waiting. If the form never closes, this call never returns.
                    while (!Closed)
                    {
                        Application.DoEvents();
                        Thread.Sleep(25);
                    }
                }
                finally
                {
                    if (!ModalForm.IsDisposed)
                    {
                        if (ModalForm.IsHandleCreated)
                        {
                            // Disposal is queued on the form's own message loop, so it runs after
                            // the close handling currently in progress.
                            ModalForm.BeginInvoke(new ThreadStart(ModalForm.Dispose));
                        }
                        else
                        {
                            ModalForm.Dispose();
                        }
                    }
                }

                return ConvertDialogResult(Result);
            }
            else if (Client is Form)
            {
                KitDialogResult Result;

                try
                {
                    // ShowDialog blocks until the form closes and returns its DialogResult.
                    Result = ConvertDialogResult(((System.Windows.Forms.Form)Client).ShowDialog());
                }
                finally
                {
                    if (!((System.Windows.Forms.Form)Client).IsDisposed)
                    {
                        if (((System.Windows.Forms.Form)Client).IsHandleCreated)
                        {
                            ((System.Windows.Forms.Form)Client).BeginInvoke(new ThreadStart(((System.Windows.Forms.Form)Client).Dispose));
                        }
                        else
                        {
                            ((System.Windows.Forms.Form)Client).Dispose();
                        }
                    }
                    // Unter Mono hat jede Domäne ihre eigene Nachrichtenschlange: die des Plug-ins läuft nach dem Dialog nicht
                    // mehr, das Schließen und Freigeben bliebe liegen und das geschlossene Fenster auf dem Bildschirm stehen.
                    Application.DoEvents();
                }

                return Result;
            }
            else
            {
                // A non-Form client is never shown, and the result is None.
                return KitDialogResult.None;
            }
        }



        /// <summary>
        /// Every named DialogResult maps to the KitDialogResult of the same name, and any other
        /// value becomes None.
        /// </summary>
        public static KitDialogResult ConvertDialogResult(DialogResult Result)
        {
            switch (Result)
            {
                case DialogResult.OK: return KitDialogResult.OK;
                case DialogResult.Cancel: return KitDialogResult.Cancel;
                case DialogResult.Abort: return KitDialogResult.Abort;
                case DialogResult.Yes: return KitDialogResult.Yes;
                case DialogResult.Retry: return KitDialogResult.Retry;
                case DialogResult.Ignore: return KitDialogResult.Ignore;
                case DialogResult.No: return KitDialogResult.No;
                case DialogResult.None: return KitDialogResult.None;
                default: return KitDialogResult.None;
            }

        }


    }

}
