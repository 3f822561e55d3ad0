/*
 * Explains the state of the main license before a client is created and lets the user start
 * fetching current licenses. BindFromSession picks one of four texts from the OnlyTestLicenses and
 * IsValid flags of Session.MainLicense and records in forceLicense whether only an expired test
 * license exists. Initialize reads that flag and, if it is set, reports a validation error and
 * clicks the fetch button itself. The button appends a note and raises the base command, and later
 * messages aimed at the button are appended to the same text box by SetNotifyMessageFor.
 */
using System;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Framework.Shared.GUIBase;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
    public partial class MandantNeuStageWantRefreshLicense : MandantNeuStageControlBase
    {
        /// <summary>
        /// Set only for an expired test-only license and reset to false at the start of every
        /// BindFromSession, so an earlier result does not carry over.
        /// </summary>
        private bool forceLicense;

        public MandantNeuStageWantRefreshLicense()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.WizardInfoTextStyle(this.okRichTextBox1, PCS, false);
            StyleHelper.WizardButtonStyle(this.btLizenzHolen, PCS);
        }

        private void btLizenzHolen_Click(object sender, EventArgs e)
        {
            // Appended rather than assigned, so the license explanation set in BindFromSession
            // stays visible above the note.
            this.okRichTextBox1.AppendTextAsRtf(Environment.NewLine + "Lizenz-Wizard gestartet." + Environment.NewLine);
            // Hands the click on through the base class's command mechanism with the original
            // sender and event arguments.
            OnCommandCalled(sender, e);
        }

        public override void BindFromSession(MandantNeuWizardSession Session)
        {
            base.BindFromSession(Session);

            this.forceLicense = false;

            // This stage needs a license to describe; without one, binding stops with an exception
            // instead of showing any text.
            if (Session.MainLicense == null)
                throw new InvalidProgramException("Es muss mindestens eine ungültige Testlizenz vorliegen, sonst wird der Wizard am falschen Ort verwendet!");


            string s;

            // Four cases. Test-only and invalid gives the expired-test text and a forced fetch.
            // Test-only and valid gives the test text. Full and valid gives the update hint. Full
            // and invalid gives the expired-full text. Only the first case sets forceLicense.
            if (Session.MainLicense.OnlyTestLicenses)
            {
                if (!Session.MainLicense.IsValid)
                {
                    s = $"In dieser Einrichtung des Programms liegt nur eine abgelaufene Testlizenz vor." +
                            $"{Environment.NewLine}" +
                            $"{Environment.NewLine}" +
                            $"Falls Sie noch keine Volllizenz in unserem Shop erworben haben," +
                            $"{Environment.NewLine}" +
                            $"tun Sie dies bitte jetzt auf unserer Shopseite:" +
                            $"{Environment.NewLine}" +
                            $"{Wo5Consts.Web_Shop}" +
                            $"{Environment.NewLine}" +
                            $"{Environment.NewLine}" +
                            $"Anschließen klicken Sie bitte auf die Schaltfläche unten," +
                            $"{Environment.NewLine}" +
                            $"um die Lizenz ins Programm zu übertragen.";
                    this.forceLicense = true;
                }
                    
                else
                {
                    s = $"In dieser Einrichtung des Programms liegt aktuell nur eine Testlizenz vor." +
                        $"{Environment.NewLine}" +
                        $"Falls Sie noch keine Volllizenz in unserem Shop erworben haben," +
                        $"{Environment.NewLine}" +
                        $"können Sie dies jetzt auf dieser Webseite tun:" +
                        $"{Environment.NewLine}" +
                        $"{Wo5Consts.Web_Shop}" +
                        $"{Environment.NewLine}" +
                        $"{Environment.NewLine}" +
                        $"Um die Volllizenz ins Programm zu übertragen " +
                        $"{Environment.NewLine}" +
                        $"klicken Sie bitte nach abgeschlossenem Kauf auf folgende Schaltfläche:";
                }
            }
            else if (Session.MainLicense.IsValid)
            {
                s = $"In dieser Einrichtung des Programms liegt eine Volllizenz vor," +
                    $"{Environment.NewLine}" +
                    $"die unter Umständen jedoch nicht aktuell ist." +
                    $"{Environment.NewLine}" +
                    $"Bitte aktualisieren Sie die Lizenz, indem Sie" +
                    $"{Environment.NewLine}" +
                    $"auf folgende Schaltfläche klicken:";
            }
            else
            {
                s = $"In dieser Einrichtung des Programms liegt eine abgelaufene Volllizenz vor." +
                    $"{Environment.NewLine}" +
                    $"Wir empfehlen Ihnen, ihre Volllizenz zu verlängern, um in den Genuss " +
                    $"{Environment.NewLine}" +
                    $"unserer Serviceleistungen zu kommen." +
                    $"{Environment.NewLine}" +
                    $"Verlängern können Sie jetzt auf unserer Webseite:" +
                    $"{Environment.NewLine}" +
                    $"{Wo5Consts.Web_Shop}" +
                    $"{Environment.NewLine}" +
                    $"{Environment.NewLine}" +
                    $"Um die verlängerte Lizenz ins Programm zu übertragen " +
                    $"{Environment.NewLine}" +
                    $"klicken Sie bitte nach abgeschlossenem Kauf auf folgende Schaltfläche:";
            }


            // Assigning Text replaces any lines appended by earlier clicks or notifications.
            this.okRichTextBox1.Text = s;

        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);
            if (this.forceLicense)
            {
                Owner.SetValidationError("Ein Mandant kann nur mit gültiger Lizenz erzeugt werden.");
                // PerformClick runs btLizenzHolen_Click, so the fetch starts without user action;
                // the validation error is set before it.
                this.btLizenzHolen.PerformClick();
            }
                
        }

        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            // Messages for the button are shown inline as appended lines and reported as handled
            // by returning true; all other controls fall through to the base handling.
            if (control == btLizenzHolen)
            {
                this.okRichTextBox1.AppendTextAsRtf(Environment.NewLine + MessageShort + Environment.NewLine);
                return true;
            }
            return base.SetNotifyMessageFor(control, MessageShort,MessageDetailed);
        }

    }
}
