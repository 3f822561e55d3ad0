/*
 * Collects first name, last name, company, e-mail, password and two consents on a wizard page,
 * checks each input as it changes, and registers an account and trial licence through the wizard's
 * command channel. Each TextChanged or CheckedChanged handler records a pass or fail bit in
 * Validations through Validated, which enables the register button once every required bit is set.
 * Entering a control shows the hint from Messages whose index equals that control's TabIndex.
 * Initialize either restores an unfinished registration and may post a click, or locks the inputs
 * when the session already holds a licence. btRegisterAndTest_Click raises the command, then reads
 * the session and the saved account stage to advance or to explain why no licence arrived, and
 * WorkCallback supplies the e-mail code dialog when asked for "EmailOptIn".
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.Controls;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public class RefreshLicenseDataStage2dControl : RefreshLicenseDataStageControlBase
    {
        /// <summary>
        /// Each member is a distinct power of two, so its value serves directly as a BitVector32
        /// mask in Validations; the two *Clicked members are recorded, but Validated leaves them
        /// out of the check that enables the register button.
        /// </summary>
        enum ValidationType { FirstName = 1, Name = 2, Company = 4, EmailCorrect = 8, PasswordSecurity = 16, PasswordRepeated = 32, DatenschutzClicked = 64, DatenschutzAccepted = 128, AGBsClicked = 256, AGBsAccepted = 512 };

        // Indizes der Elemente im Messages-Array sind eng an die Reihenfolge der Controls gekoppelt. History:
        //  8.0.0.2, 27.6.24:	Vorname,  Nachname,  Firma,	Email,	PW, PW_W,  Datenschutz, DatenschutzL, AGB, AGBL, Anmelden
        static private String[] Messages = new String[] { "Hier erhalten Sie Hinweise zum Eingabefeld, in dem Sie sich gerade befinden.",
                                                          "Bitte geben Sie einen Namen an, mit dem Sie sich anmelden wollen, um ihre Lizenzen abzuholen und zu verwalten.\r\n\r\n" +
                                                          "Die Anmeldung gilt auch für unseren Lizenz-Shop: " + Wo5Consts.Web_Shop + "\r\n\r\n" +
                                                          "Der Name muss mindestens 5 Zeichen lang sein und mit einem Buchstaben beginnen. Er darf aus Buchstaben und Zahlen bestehen.",
                                                          "Bitte geben Sie hier ihren Vornamen ein, \r\n" +
                                                          "oder den Vornamen der Person, die für die Software zuständig ist. \r\n\r\n" +
                                                          "Alternativ können Sie unten auch nur ihre Firma angeben.",
                                                          "Bitte geben Sie hier ihren Nachnamen ein, \r\n" +
                                                          "oder den Nachnamen der Person, die für die Software zuständig ist. \r\n\r\n" +
                                                          "Alternativ können Sie unten auch nur ihre Firma angeben.",
                                                          "Hier können Sie ihre Firma eingeben. \r\n\r\n" +
                                                          "Für Gründer ist dies ein Pflichtfeld.",
                                                          "Bitte geben Sie hier ihre E-Mail-Adresse ein. \r\n\r\n" +
                                                          "An diese werden die Test-Lizenz und ggf. gekaufte Lizenzen gesendet. Sie wird auch für wichtige Hinweise zu neuen Versionen und Updates gesendet. \r\n\r\n" +
                                                          "Diese E-Mail-Adresse kann im Nachhinein nicht ohne einen Mitarbeiter von uns geändert werden!",
                                                          "Bitte geben Sie ihr Anmeldepasswort ein.\r\n" +
                                                          "Es muss mindestens " + MinNumOfChars.ToString() + " Zeichen lang sein. Es muss aus Groß- und Kleinbuchstaben und Ziffern bestehen.\r\n\r\n" +
                                                          "Zusätzliche Sicherheit erreichen Sie durch Verwendung von Sonderzeichen und Vermeidung von unveränderten existierenden Wörtern.",
                                                          "Bitte wiederholen Sie hier ihr Anmeldepasswort.",
                                                          "Hier finden Sie unsere Datenschutzrichtlinien: " + Wo5Consts.Web_Datenschutz,
                                                          "Bestätigen Sie bitte, dass Sie unsere Datenschutzrichtlinen akzeptieren.\r\n\r\n" +
                                                          "Sie finden diese hier: " + Wo5Consts.Web_Datenschutz,
                                                          "Hier finden Sie unsere allgemeinen Geschäftsbedingungen (AGBs): " + Wo5Consts.Web_AGB,
                                                          "Bestätigen Sie Bitte, dass Sie unsere AGBs akzeptieren.\r\n\r\n" +
                                                          "Sie finden diese hier: " + Wo5Consts.Web_AGB,
                                                          "Jetzt kann es los gehen: \r\n" +
                                                          "Per Klick werden Sie registriert und Sie erhalten eine E-Mail mit einem Bestätigungscode. \r\n\r\n" +
                                                          "Geben Sie diesen Code ein, um ihren Account freizuschalten und ihre Test-Lizenz zu erhalten." };

        /// <summary>
        /// Special characters counted by ExtraChars. Regex.Escape leaves ']' and '-' as they are,
        /// so the two Replace calls escape them; this keeps the list inside a [...] character class
        /// without closing it early or forming a range.
        /// </summary>
        static private String testedExtraChars = Regex.Escape("§%&@$€()[]{}=+-*#,;:.!?_|<>\"/\\").Replace("]", "\\]").Replace("-", "\\-");
        /// <summary>
        /// Each of these lookahead patterns matches a whole string that holds at least the given
        /// count of one character kind anywhere. For example, UpperCase with 3 matches "aXbYcZ" but
        /// not "XYabc".
        /// </summary>
        static private Regex UpperCase = new Regex("^(?=(.*[A-Z]){" + NumOfUpperCase.ToString() + "}).*$");
        static private Regex ExtraChars = new Regex("^(?=(.*[" + testedExtraChars + "]){" + NumOfExtraChars.ToString() + "}).*$");
        static private Regex LowerCase = new Regex("^(?=(.*[a-z]){" + NumOfLowerCase.ToString() + "}).*$");
        static private Regex NumberChars = new Regex("^(?=(.*\\d){" + NumOfNumbers.ToString() + "}).*$");
        /// <summary>
        /// Gate for PasswordSecurity: at least one upper-case letter, one lower-case letter, one
        /// digit and MinNumOfChars characters in total. "Abcdefg1" passes, while "abcdefg1" fails.
        /// </summary>
        static private Regex MinRequired = new Regex("^(?=(.*[A-Z]){1})(?=(.*[a-z]){1})(?=(.*\\d){1}).{" + MinNumOfChars.ToString() + ",}$");
        /// <summary>
        /// Matches any string of XtraSaveNumOfChars or more characters; it is used only as one of
        /// the strength bonuses.
        /// </summary>
        static private Regex XtraSaveLength = new Regex("^.{" + XtraSaveNumOfChars.ToString() + ",}$");
        /// <summary>
        /// password_TextChanged counts how many of these bonus patterns match to size the strength
        /// bar; MinRequired is not in this list.
        /// </summary>
        static private Regex[] MeassureSafetyConditions = new Regex[] { UpperCase, ExtraChars, LowerCase, NumberChars, XtraSaveLength };
        /// <summary>
        /// Holds one bit per ValidationType and starts all false, so the register button stays
        /// disabled until each required input has reported valid at least once.
        /// </summary>
        private BitVector32 Validations;
        /// <summary>
        /// Set when btRegisterAndTest_Click posts an automatic retry after an AccountCompleted
        /// result, and cleared when that stage comes back again, so a retry's own result does not
        /// post yet another one.
        /// </summary>
        private bool accountCompletedRetryPosted;
        /// <summary>
        /// Counts each bonus pattern requires for its character kind. The static regexes can use
        /// these while they are built because const values are fixed at compile time.
        /// </summary>
        private const int NumOfUpperCase = 3;
        private const int NumOfExtraChars = 3;
        private const int NumOfLowerCase = 3;
        private const int NumOfNumbers = 3;
        /// <summary>
        /// Also quoted in the password hint in Messages.
        /// </summary>
        private const int MinNumOfChars = 8;
        private const int XtraSaveNumOfChars = 12;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okRichTextBox1;
        private IContainer components;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbVorname;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel2;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbNachname;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel3;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbPassword;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel4;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbPasswordWdh;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel5;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbFirma;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel6;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbEmail;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel7;
        private IxvoTia.Wo5.GUITools.OKRichTextBox okInfo;
        private OKCheckBox cbxDatenschutz;
        private OKCheckBox cbxAGBs;
        private OKLinkLabel okLinkLabel1;
        private OKLinkLabel okLinkLabel2;
        private OKButton btRegisterAndTest;
        private VerticalProgressBar verticalProgressBar1;
        private ToolTip toolTip1;
        private CustomGUIScaling customGUIScaling1;

        public RefreshLicenseDataStage2dControl() : base()
        {
            InitializeComponent();
            // With automatic opening off, okInfo_LinkClicked decides what each link in the hint
            // box does.
            okInfo.AutoOpenClickedLinks = false;

            // The link labels and the button are hooked too, so focusing them also changes the
            // hint. Each control's TabIndex must stay equal to the index of its hint in Messages.
            ConnectActivateHandlers(new Control[] { tbVorname, tbNachname, tbFirma, tbEmail, tbPassword, tbPasswordWdh, okLinkLabel1, cbxDatenschutz, okLinkLabel2, cbxAGBs, btRegisterAndTest });
            // A null sender falls back to index 0, the general hint.
            InputControl_Enter(null, null);     // damit der erste Hinweis schon im InfoFeld gezeigt wird.
        }

        /// <summary>
        /// After the base styling, this applies the palette in PCS to the six input boxes, the two
        /// info boxes and the register button.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.ActiveStyle(tbEmail, PCS);
            StyleHelper.ActiveStyle(tbFirma, PCS);
            StyleHelper.ActiveStyle(tbNachname, PCS);
            StyleHelper.ActiveStyle(tbPassword, PCS);
            StyleHelper.ActiveStyle(tbPasswordWdh, PCS);
            StyleHelper.ActiveStyle(tbVorname, PCS);
            StyleHelper.WizardInfoTextStyle(okRichTextBox1, PCS, false);
            StyleHelper.WizardInfoTextStyle(okInfo, PCS, true);
            StyleHelper.WizardButtonStyle(btRegisterAndTest, PCS);
        }

        /// <summary>
        /// Without a freshly changed licence that has a blob, the page asks for input and refills
        /// any registration saved earlier, ticking both consents. With a licence present, it clears
        /// the error and locks the inputs.
        /// </summary>
        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);

            if (!Session.LicenseChanged || Session.License == null || string.IsNullOrEmpty(Session.LicenseBlob))
            {
                Owner.SetValidationError("Bitte vollständig ausfüllen und Test-Lizenz abholen.");
                String Vorname, Nachname, Firma, Email, Password;
                bool AGBsChecked;
                DateTime LastAttempt;
                // The out values hold the saved registration fields; only the returned stage
                // decides whether they are used.
                OnlineLicenseTools.AccountCreationStage hicStage = OnlineLicenseTools.HasIncompleteAccountCreation(out Vorname, out Nachname, out Firma, out Email, out Password, out AGBsChecked, out LastAttempt);
                if (hicStage != OnlineLicenseTools.AccountCreationStage.NoOrCompleted)   // If account creation has not yet succeeded. Maybe because of canceling wizard in between.
                {
                    tbEmail.Text = Email;
                    tbVorname.Text = Vorname;
                    tbNachname.Text = Nachname;
                    tbFirma.Text = Firma;
                    tbPassword.Text = tbPasswordWdh.Text = Password;
                    cbxAGBs.Checked = cbxDatenschutz.Checked = true;
                    // registrieren und Testen
                    if (hicStage != OnlineLicenseTools.AccountCreationStage.AccountCompleted)
                    {
                        // Stops here when the control is being torn down, because a disposed
                        // control can neither create a handle nor be posted to.
                        if (IsDisposed || Disposing)
                            return;
                        if (!IsHandleCreated)
                            CreateHandle();
                        // The click is posted rather than called, so it runs after Initialize
                        // returns. BeginInvoke needs a window handle, which is why one is created
                        // first when it is missing.
                        BeginInvoke(new EventHandler(btRegisterAndTest_Click), btRegisterAndTest, null);
                    }
                }
            }
            else
                if (Session.License != null && !string.IsNullOrEmpty(Session.LicenseBlob))
            {
                // A licence is already in the session, so nothing blocks moving on, and the inputs
                // are locked along with the matching message.
                Owner.SetValidationError(null);
                GUILock(true);
            }
        }

        /// <summary>
        /// Enables or disables the input boxes, both checkboxes and the register button together;
        /// the two link labels stay usable. Example: with the fields enabled, GUILock(true) finds
        /// Enabled == sperren and asks the owner to focus the first tab stop, while a second
        /// GUILock(true) leaves focus alone.
        /// </summary>
        private void GUILock(bool sperren)
        {
            // Read before the assignment, so it tells whether this call actually changes the lock.
            bool Enabled = tbEmail.Enabled;
            btRegisterAndTest.Enabled = cbxDatenschutz.Enabled = tbEmail.Enabled = tbFirma.Enabled = tbNachname.Enabled
                = tbVorname.Enabled = tbPassword.Enabled = tbPasswordWdh.Enabled = cbxAGBs.Enabled = !sperren;
            // Locking replaces the hint, while unlocking leaves okInfo as it was.
            if (sperren)
                this.okInfo.Text = "Es liegt bereits eine Lizenz vor." + Environment.NewLine + "Gehen Sie einfach weiter zur nächsten Seite.";
            if (Enabled == sperren)
                WFOwner?.SelectFirstChildControlInTabOrder();
        }

        /// <summary>
        /// Hooks Enter and Leave on each given control so that focus changes update the hint box;
        /// the Leave handler does nothing.
        /// </summary>
        private void ConnectActivateHandlers(params Control[] Controls)
        {
            foreach (var item in Controls)
            {
                item.Enter += InputControl_Enter;
                item.Leave += InputControl_Leave;
            }
        }

        private void InputControl_Leave(object sender, EventArgs e)
        { }

        /// <summary>
        /// Shows the hint whose Messages index equals the focused control's TabIndex.
        /// </summary>
        private void InputControl_Enter(object sender, EventArgs e)
        {
            Control control = sender as Control;
            int index = 0;
            if (control != null && control.TabStop == true)     // this is done to include fake tabstop controls into this structure (link labels)
                index = control.TabIndex;

            // to fix possible index overflows
            if (index < 0 || index >= Messages.Length)
                index = 0;

            okInfo.Text = Messages[index];
        }

        /// <summary>
        /// Sets the border colour and the Validations bit from the same flag, so the visual state
        /// and the button logic change together.
        /// </summary>
        private void SetValidationAndColor(OKTextboxLight control, ValidationType type, bool valid)
        {
            control.StateCommon.Border.Color1 = valid ? Color.LightGreen : Color.Pink;
            Validated(type, valid);
        }

        /// <summary>
        /// Setting a bit to false disables the register button at once, except for the two link
        /// bits. Setting a bit to true enables the button only when every other required bit is set
        /// as well. Example: all fields are valid and DatenschutzAccepted just became true, but
        /// AGBsAccepted is still false, so the button stays disabled.
        /// </summary>
        private void Validated(ValidationType type, bool valid)
        {
            Validations[(int)type] = valid;
            if (!valid)
            {
                if (type != ValidationType.DatenschutzClicked && type != ValidationType.AGBsClicked)    // If user clicked on the still orange labels, don't disable btReady
                    btRegisterAndTest.Enabled = false;
                return;
            }

            // Enum.GetValues yields all ten members; dropping the two link flags leaves eight, and
            // all of them must be set. This branch only ever enables the button.
            if (Enum.GetValues(typeof(ValidationType)).Cast<ValidationType>().Where(vt => vt != ValidationType.DatenschutzClicked && vt != ValidationType.AGBsClicked).All(vt => Validations[(int)vt]))
                btRegisterAndTest.Enabled = true;
        }

        private void Datenschutz_LinkClicked(object sender, EventArgs e)
        {
            var proc = Process.Start("https://" + Wo5Consts.Web_Datenschutz);       // "Milde Variante" mit "https://" im Text
            Validated(ValidationType.DatenschutzClicked, true);
        }

        /// <summary>
        /// Works like Datenschutz_LinkClicked, but for the terms page and its bit.
        /// </summary>
        private void AGB_LinkClicked(object sender, EventArgs e)
        {
            Process.Start("https://" + Wo5Consts.Web_AGB);                          // "Milde Variante" mit "https://" im Text
            Validated(ValidationType.AGBsClicked, true);
        }

        /// <summary>
        /// Scores the password for the bar and validates it. Example: "Abcdefg1" passes MinRequired
        /// but matches only LowerCase among the bonus patterns, so count 1 becomes 100*(1+1)/6 = 33
        /// and the bar is drawn as RGB (170, 84, 0). All five bonuses give 100, which is pure
        /// green, and failing MinRequired gives 0, which is pure red.
        /// </summary>
        private void password_TextChanged(object sender, EventArgs e)
        {
            var currText = tbPassword.Text;

            // Find out if minimum required conditions are met
            bool minOk = MinRequired.IsMatch(currText);

            // Get the number of times the regular expressions will validate.
            int count = MeassureSafetyConditions.Select((rgx) => rgx.IsMatch(currText)).Where(b => b).Count();

            // Don't show any bar as long as minumum required conditions are not met
            if (minOk)
                count = 100 * (1 + count) / (MeassureSafetyConditions.Length + 1);   // Add 1 as "will be" ok automatically
            else
                count = 0;      // avoid misleading with count>0 but minOk = false      

            // count lies between 0 and 100 here: 0 when minOk is false, otherwise at least 100*1/6
            // = 16.
            verticalProgressBar1.Value = count;

            // set the Colors of the bar now
            verticalProgressBar1.ForeColor = Color.FromArgb(255 * (100 - count) / 100, 255 * count / 100, 0);

            //Determine if password is oky
            SetValidationAndColor(tbPassword, ValidationType.PasswordSecurity, minOk);

            // May be the Wdhpw is still in non-okay state
            passwordWdh_TextChanged(null, null);
        }

        /// <summary>
        /// An exact, case-sensitive comparison with tbPassword, so two empty boxes count as a
        /// match; the password's own bit still fails then.
        /// </summary>
        private void passwordWdh_TextChanged(object sender, EventArgs e)
        {
            bool ok = tbPasswordWdh.Text.Equals(tbPassword.Text);

            SetValidationAndColor(tbPasswordWdh, ValidationType.PasswordRepeated, ok);
        }

        /// <summary>
        /// GUIHelpers.IsEmailValid decides the rule; this handler only maps its result to a colour
        /// and a bit.
        /// </summary>
        private void tbEmail_TextChanged(object sender, EventArgs e)
        {
            bool ok = GUIHelpers.IsEmailValid(tbEmail.Text);

            SetValidationAndColor(tbEmail, ValidationType.EmailCorrect, ok);
        }

        /// <summary>
        /// Because automatic opening is off, the two policy addresses quoted in the hints go to
        /// their handlers so that they also set the *Clicked bits. Any other link text is passed to
        /// Process.Start unchanged.
        /// </summary>
        private void okInfo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (e.LinkText.Equals(Wo5Consts.Web_AGB))
                AGB_LinkClicked(null, null);
            else
                if (e.LinkText.Equals(Wo5Consts.Web_Datenschutz))
                Datenschutz_LinkClicked(null, null);
            else
                Process.Start(e.LinkText);
        }

        /// <summary>
        /// A surname or a company is enough. A non-null sender means a real text change, which also
        /// rechecks the company box. Calls made with null skip this cascade, so the three name
        /// handlers cannot call each other endlessly.
        /// </summary>
        private void tbNachname_TextChanged(object sender, EventArgs e)
        {
            bool ok = tbNachname.Text.Length > 0 || tbFirma.Text.Length > 0;

            if (sender != null)
                tbFirma_TextChanged(null, null);

            SetValidationAndColor(tbNachname, ValidationType.Name, ok);
        }

        /// <summary>
        /// The company box is valid when either the surname or the company is filled. A real change
        /// here rechecks both name boxes, since a company alone satisfies each of them. Example:
        /// typing a company while both names are empty turns all three borders green.
        /// </summary>
        private void tbFirma_TextChanged(object sender, EventArgs e)
        {
            bool ok = tbNachname.Text.Length > 0 || tbFirma.Text.Length > 0;

            if (sender != null)
            {
                tbNachname_TextChanged(null, null);
                tbVorname_TextChanged(null, null);
            }

            SetValidationAndColor(tbFirma, ValidationType.Company, ok);
        }

        /// <summary>
        /// A first name or a company is enough. A real change rechecks the company box, whose own
        /// rule ignores the first name.
        /// </summary>
        private void tbVorname_TextChanged(object sender, EventArgs e)
        {
            bool ok = tbVorname.Text.Length > 0 || tbFirma.Text.Length > 0;

            if (sender != null)
                tbFirma_TextChanged(null, null);

            SetValidationAndColor(tbVorname, ValidationType.FirstName, ok);
        }

        /// <summary>
        /// The tick state feeds the required DatenschutzAccepted bit directly;
        /// cbxAGBs_CheckedChanged does the same for AGBsAccepted.
        /// </summary>
        private void cbxDatenschutz_CheckedChanged(object sender, EventArgs e)
        {
            Validated(ValidationType.DatenschutzAccepted, cbxDatenschutz.Checked);
        }

        private void cbxAGBs_CheckedChanged(object sender, EventArgs e)
        {
            Validated(ValidationType.AGBsAccepted, cbxAGBs.Checked);
        }

        /// <summary>
        /// Event-Handler für den Vollständigen Testbutton. Aktualisiert okInfo je nach Erfolg oder Misserfolg über Online-Aktivierung von Test-Lizenz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btRegisterAndTest_Click(object sender, EventArgs e)
        {
            // Also reached through BeginInvoke from Initialize and from the AccountCompleted
            // retry, with the button as sender. The disposal check covers posts that arrive after
            // the page is gone.
            if (IsDisposed || Disposing)
                return;
            // The inputs stay locked while the command runs, so the data being sent cannot change.
            GUILock(true);
            this.okInfo.Text = "Ihre Anfrage wird bearbeitet.";
            // show hourglass while processing
            this.Cursor = Cursors.WaitCursor;
            try
            {
                RegisterForTrialEventArgs e1 = new RegisterForTrialEventArgs(tbEmail.Text, tbPassword.Text, tbVorname.Text, tbNachname.Text, tbFirma.Text, tbEmail.Text);
                OnCommandCalled(sender, e1);        // Dieser Aufruf erzeugt Account, Lizenz in der OLD, setzt LicenseChanged = true, setzt Session.AccountCreationStage
            }
            finally
            {
                // set back to default and enable-disable controls again
                this.Cursor = Cursors.Default;
                // Afterwards the lock follows the session: locked if a licence arrived, otherwise
                // unlocked so the user can correct the data.
                bool licenseAvailable = Session.License != null && !string.IsNullOrEmpty(Session.LicenseBlob);     // Lizenz wurde Online erfolgreich aktiviert und liegt vor
                GUILock(licenseAvailable);
                if (licenseAvailable)
                {
                    WFOwner.SetValidationError(null);
                    WFOwner.RequestNextStep(false);             // braucht man unten nicht aufrufen
                }
                else
                {
                    // Without a licence, the saved account stage tells why. Most cases replace the
                    // whole hint with a red message by selecting all the text and overwriting the
                    // selection.
                    switch (OnlineLicenseTools.HasIncompleteAccountCreation())
                    {
                        case OnlineLicenseTools.AccountCreationStage.AllCompleted:     // Cleanly created an account, after User clicked "Registieren und Testen" btn, but License could not be retrived
                            // The account already exists, so only the password is asked for again.
                            // Clearing both boxes runs their TextChanged handlers, which set the
                            // password bits to false and disable the button until a valid,
                            // matching password is typed.
                            tbPasswordWdh.Text = null;
                            tbPassword.Text = null;
                            tbPassword.Enabled = true;
                            tbPasswordWdh.Enabled = true;
                            tbPassword.Focus();
                            okInfo.SelectAll();
                            okInfo.SelectionColor = Color.Red;
                            okInfo.SelectedText = "Ein Account für " + tbEmail.Text + " existiert bereits. \r\nBitte geben Sie das korrekte Passwort ein.\r\n\r\nAlternativ wählen Sie das nächste Mal aus, die Lizenz Online abzuholen.";
                            break;
                        case OnlineLicenseTools.AccountCreationStage.AccountCompleted:     // Cleanly created a Account -> complete license order, activation with OLD and Retriving of license blob
                            // The account is done but the licence is not, so the click is posted
                            // again to continue the order. It is posted once; if this stage comes
                            // back again, the user can click once more.
                            if (!accountCompletedRetryPosted && !IsDisposed && !Disposing)
                            {
                                // Because the flag alternates, at most one automatic retry follows
                                // each manual click that ends in this stage.
                                accountCompletedRetryPosted = true;
                                BeginInvoke(new EventHandler(btRegisterAndTest_Click), btRegisterAndTest, null);
                            }
                            else
                                accountCompletedRetryPosted = false;
                            break;
                        case OnlineLicenseTools.AccountCreationStage.AccountCreated:       // Cleanly created account, but email not yet activated
                            btRegisterAndTest.Enabled = true;
                            btRegisterAndTest.Focus();          // shows the 6 Digit Dialog
                            okInfo.SelectAll();
                            okInfo.SelectionColor = Color.Red;
                            okInfo.SelectedText = "Ihr Account wurde mit den angegebenen Daten erstellt. \r\n" +
                                                  "Er muss jedoch noch mit einem Code aktiviert werden. Dieser wird Ihnen per E-Mail zugestellt.\r\n\r\n" +
                                                  "Klicken Sie hierfür erneut auf registrieren, oder brechen sie ab und starten Sie office freund erneut, wenn Sie den Code erhalten haben.";
                            break;
                        // This case only explains the failure and leaves the inputs unlocked.
                        case OnlineLicenseTools.AccountCreationStage.AccountAndLicenseCompleted:     // Account completed, Licence completed of ordering, but extracting License form savedProperties has failed
                            okInfo.SelectAll();
                            okInfo.SelectionColor = Color.Red;
                            okInfo.SelectedText = "Ihr Account wurde mit den angegebenen Daten erstellt und aktiviert.\r\n\r\nBeim extrahieren der Lizenz ist jedoch ein Fehler aufgetreten!\r\n\r\n" +
                                "Bitte kontaktieren Sie den Support. Wir helfen gerne. \r\nmailto:hilfe@helpdesk.example";
                            break;

                        // No message is written for other stages.
                        default:
                            break;
                    } // check why no license was received...
                } // license != null
            }
        }

        /// <summary>
        /// Answers work requests from the wizard. "EmailOptIn" returns a FreischaltCodeValidation
        /// bound to an EmailOptInForm, and any other command goes to the base class.
        /// </summary>
        public override object WorkCallback(string Command, params object[] Params)
        {
            switch (Command)
            {
                case "EmailOptIn":
                    // The first delegate shows the code dialog for the entered address. The
                    // validation is registered with the form before ShowDialog and unregistered in
                    // finally, even if the dialog throws; OK maps to DidSomething and any other
                    // result to NoRecache. The other three delegates call the form's OptinCode,
                    // NotifyValidation and WaitForUserAction.
                    FreischaltCodeValidation<EmailOptInForm> onlineActivation = new FreischaltCodeValidation<EmailOptInForm>((me) =>
                    {
                        using (EmailOptInForm eoif = new EmailOptInForm(tbEmail.Text, PCS))
                        {
                            var validation = (FreischaltCodeValidation<EmailOptInForm>)me;
                            validation.RegisterOwner(eoif);
                            try
                            {
                                switch (eoif.ShowDialog())
                                {
                                    case DialogResult.OK:
                                        return KitDialogResult.DidSomething;
                                    default:
                                        return KitDialogResult.NoRecache;
                                }
                            }
                            finally
                            {
                                validation.Unregister();
                            }
                        }
                    },
                    (eoif) => eoif.OptinCode,
                    (eoif, success, message) => eoif.NotifyValidation(success, message),
                    (eoif) => eoif.WaitForUserAction());
                    return onlineActivation;

                default:
                    return base.WorkCallback(Command, Params);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the ToolTip created with it in InitializeComponent, so disposing
            // the container releases it together with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RefreshLicenseDataStage2dControl));
            btRegisterAndTest = new OKButton();
            okLinkLabel2 = new OKLinkLabel();
            okLinkLabel1 = new OKLinkLabel();
            cbxAGBs = new OKCheckBox();
            cbxDatenschutz = new OKCheckBox();
            okInfo = new OKRichTextBox();
            okLabel5 = new OKLabel();
            okLabel4 = new OKLabel();
            okLabel7 = new OKLabel();
            okLabel6 = new OKLabel();
            okLabel3 = new OKLabel();
            okLabel2 = new OKLabel();
            tbPasswordWdh = new OKTextboxLight();
            tbEmail = new OKTextboxLight();
            tbPassword = new OKTextboxLight();
            tbFirma = new OKTextboxLight();
            tbNachname = new OKTextboxLight();
            tbVorname = new OKTextboxLight();
            okRichTextBox1 = new OKRichTextBox();
            verticalProgressBar1 = new VerticalProgressBar();
            toolTip1 = new ToolTip(components);
            customGUIScaling1 = new CustomGUIScaling(components);
            ((System.ComponentModel.ISupportInitialize)customGUIScaling1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // btRegisterAndTest
            // 
            btRegisterAndTest.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            btRegisterAndTest.Enabled = false;
            btRegisterAndTest.Location = new Point(415, 283);
            btRegisterAndTest.Name = "btRegisterAndTest";
            btRegisterAndTest.Size = new Size(183, 46);
            btRegisterAndTest.TabIndex = 12;
            btRegisterAndTest.Values.Text = "Registrieren und Testen";
            btRegisterAndTest.Click += btRegisterAndTest_Click;
            // 
            // okLinkLabel2
            // 
            okLinkLabel2.Location = new Point(140, 309);
            okLinkLabel2.Name = "okLinkLabel2";
            okLinkLabel2.Size = new Size(39, 20);
            okLinkLabel2.TabIndex = 10;
            okLinkLabel2.Values.Text = "AGBs";
            okLinkLabel2.LinkClicked += AGB_LinkClicked;
            // 
            // okLinkLabel1
            // 
            okLinkLabel1.Location = new Point(48, 283);
            okLinkLabel1.Name = "okLinkLabel1";
            okLinkLabel1.Size = new Size(131, 20);
            okLinkLabel1.TabIndex = 8;
            okLinkLabel1.Values.Text = "Datenschutzrichtlinien";
            okLinkLabel1.LinkClicked += Datenschutz_LinkClicked;
            // 
            // cbxAGBs
            // 
            cbxAGBs.Location = new Point(185, 309);
            cbxAGBs.Name = "cbxAGBs";
            cbxAGBs.Size = new Size(202, 20);
            cbxAGBs.TabIndex = 11;
            cbxAGBs.Values.Text = "habe ich gelesen und stimme zu.";
            cbxAGBs.CheckedChanged += cbxAGBs_CheckedChanged;
            // 
            // cbxDatenschutz
            // 
            cbxDatenschutz.Location = new Point(185, 283);
            cbxDatenschutz.Name = "cbxDatenschutz";
            cbxDatenschutz.Size = new Size(202, 20);
            cbxDatenschutz.TabIndex = 9;
            cbxDatenschutz.Values.Text = "habe ich gelesen und stimme zu.";
            cbxDatenschutz.CheckedChanged += cbxDatenschutz_CheckedChanged;
            // 
            // okInfo
            // 
            okInfo.Font = new Font("Segoe UI", 9F);
            okInfo.ForeColor = Color.Black;
            okInfo.Location = new Point(415, 84);
            okInfo.Name = "okInfo";
            okInfo.ReadOnly = true;
            okInfo.ScrollBars = RichTextBoxScrollBars.Both;
            okInfo.Size = new Size(183, 183);
            okInfo.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            okInfo.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.True;
            okInfo.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)));
            okInfo.StateCommon.Content.Color1 = Color.Black;
            okInfo.StateCommon.Content.Font = new Font("Segoe UI", 9F);
            okInfo.TabIndex = 100;
            okInfo.TabStop = false;
            okInfo.Text = "";
            okInfo.LinkClicked += okInfo_LinkClicked;
            // 
            // okLabel5
            // 
            okLabel5.AutoSize = false;
            okLabel5.Location = new Point(18, 244);
            okLabel5.Name = "okLabel5";
            okLabel5.Size = new Size(161, 23);
            okLabel5.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            okLabel5.TabIndex = 2;
            okLabel5.TabStop = false;
            okLabel5.Values.Text = "Passwort Wiederholung";
            // 
            // okLabel4
            // 
            okLabel4.AutoSize = false;
            okLabel4.Location = new Point(18, 214);
            okLabel4.Name = "okLabel4";
            okLabel4.Size = new Size(161, 23);
            okLabel4.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            okLabel4.TabIndex = 2;
            okLabel4.TabStop = false;
            okLabel4.Values.Text = "Passwort";
            // 
            // okLabel7
            // 
            okLabel7.AutoSize = false;
            okLabel7.Location = new Point(18, 184);
            okLabel7.Name = "okLabel7";
            okLabel7.Size = new Size(161, 23);
            okLabel7.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            okLabel7.TabIndex = 2;
            okLabel7.TabStop = false;
            okLabel7.Values.Text = "E-Mail";
            // 
            // okLabel6
            // 
            okLabel6.AutoSize = false;
            okLabel6.Location = new Point(18, 144);
            okLabel6.Name = "okLabel6";
            okLabel6.Size = new Size(161, 23);
            okLabel6.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            okLabel6.TabIndex = 2;
            okLabel6.TabStop = false;
            okLabel6.Values.Text = "Firma";
            // 
            // okLabel3
            // 
            okLabel3.AutoSize = false;
            okLabel3.Location = new Point(18, 114);
            okLabel3.Name = "okLabel3";
            okLabel3.Size = new Size(161, 23);
            okLabel3.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            okLabel3.TabIndex = 2;
            okLabel3.TabStop = false;
            okLabel3.Values.Text = "Nachname";
            // 
            // okLabel2
            // 
            okLabel2.AutoSize = false;
            okLabel2.Location = new Point(18, 84);
            okLabel2.Name = "okLabel2";
            okLabel2.Size = new Size(161, 23);
            okLabel2.StateCommon.ShortText.TextH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Far;
            okLabel2.TabIndex = 2;
            okLabel2.TabStop = false;
            okLabel2.Values.Text = "Vorname";
            // 
            // tbPasswordWdh
            // 
            tbPasswordWdh.Chars_Allowed = "";
            tbPasswordWdh.Location = new Point(185, 243);
            tbPasswordWdh.MarkTextOnEnter = true;
            tbPasswordWdh.Name = "tbPasswordWdh";
            tbPasswordWdh.PasswordChar = '●';
            tbPasswordWdh.PCS = null;
            tbPasswordWdh.ProvidedInfo = "";
            tbPasswordWdh.Size = new Size(208, 23);
            tbPasswordWdh.TabIndex = 7;
            tbPasswordWdh.TabOnEnterKey = true;
            tbPasswordWdh.UseSystemPasswordChar = true;
            tbPasswordWdh.TextChanged += passwordWdh_TextChanged;
            // 
            // tbEmail
            // 
            tbEmail.Chars_Allowed = "";
            tbEmail.Location = new Point(185, 184);
            tbEmail.MarkTextOnEnter = true;
            tbEmail.Name = "tbEmail";
            tbEmail.PCS = null;
            tbEmail.ProvidedInfo = "";
            tbEmail.Size = new Size(224, 23);
            tbEmail.TabIndex = 5;
            tbEmail.TabOnEnterKey = true;
            tbEmail.TextChanged += tbEmail_TextChanged;
            // 
            // tbPassword
            // 
            tbPassword.Chars_Allowed = "";
            tbPassword.Location = new Point(185, 214);
            tbPassword.MarkTextOnEnter = true;
            tbPassword.Name = "tbPassword";
            tbPassword.PasswordChar = '●';
            tbPassword.PCS = null;
            tbPassword.ProvidedInfo = "";
            tbPassword.Size = new Size(208, 23);
            tbPassword.TabIndex = 6;
            tbPassword.TabOnEnterKey = true;
            tbPassword.UseSystemPasswordChar = true;
            tbPassword.TextChanged += password_TextChanged;
            // 
            // tbFirma
            // 
            tbFirma.Chars_Allowed = "";
            tbFirma.Location = new Point(185, 144);
            tbFirma.MarkTextOnEnter = true;
            tbFirma.Name = "tbFirma";
            tbFirma.PCS = null;
            tbFirma.ProvidedInfo = "";
            tbFirma.Size = new Size(224, 23);
            tbFirma.TabIndex = 4;
            tbFirma.TabOnEnterKey = true;
            tbFirma.TextChanged += tbFirma_TextChanged;
            // 
            // tbNachname
            // 
            tbNachname.Chars_Allowed = "";
            tbNachname.Location = new Point(185, 114);
            tbNachname.MarkTextOnEnter = true;
            tbNachname.Name = "tbNachname";
            tbNachname.PCS = null;
            tbNachname.ProvidedInfo = "";
            tbNachname.Size = new Size(224, 23);
            tbNachname.TabIndex = 3;
            tbNachname.TabOnEnterKey = true;
            tbNachname.TextChanged += tbNachname_TextChanged;
            // 
            // tbVorname
            // 
            tbVorname.Chars_Allowed = "";
            tbVorname.Location = new Point(185, 84);
            tbVorname.MarkTextOnEnter = true;
            tbVorname.Name = "tbVorname";
            tbVorname.PCS = null;
            tbVorname.ProvidedInfo = "";
            tbVorname.Size = new Size(224, 23);
            tbVorname.TabIndex = 2;
            tbVorname.TabOnEnterKey = true;
            tbVorname.TextChanged += tbVorname_TextChanged;
            // 
            // okRichTextBox1
            // 
            okRichTextBox1.Font = new Font("Segoe UI", 9F);
            okRichTextBox1.ForeColor = Color.Black;
            okRichTextBox1.Location = new Point(18, 18);
            okRichTextBox1.Name = "okRichTextBox1";
            okRichTextBox1.ReadOnly = true;
            okRichTextBox1.ScrollBars = RichTextBoxScrollBars.Both;
            okRichTextBox1.Size = new Size(580, 60);
            okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.SystemColors.Control;
            okRichTextBox1.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            okRichTextBox1.StateCommon.Border.DrawBorders = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders)((((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Bottom)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Right)
            | IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Left)));
            okRichTextBox1.StateCommon.Content.Color1 = Color.Black;
            okRichTextBox1.StateCommon.Content.Font = new Font("Segoe UI", 9F);
            okRichTextBox1.TabIndex = 0;
            okRichTextBox1.TabStop = false;
            okRichTextBox1.Text = resources.GetString("okRichTextBox1.Text");
            // 
            // verticalProgressBar1
            // 
            verticalProgressBar1.Location = new Point(399, 214);
            verticalProgressBar1.MarqueeAnimationSpeed = 0;
            verticalProgressBar1.Name = "verticalProgressBar1";
            verticalProgressBar1.Size = new Size(10, 53);
            verticalProgressBar1.Style = ProgressBarStyle.Continuous;
            verticalProgressBar1.TabIndex = 101;
            toolTip1.SetToolTip(verticalProgressBar1, "extra Passwort-Sicherheit");
            // 
            // customGUIScaling1
            // 
            customGUIScaling1.CustomDpiX = 96F;
            customGUIScaling1.CustomDpiY = 96F;
            customGUIScaling1.Owner = this;
            // 
            // RefreshLicenseDataStage2dControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(verticalProgressBar1);
            Controls.Add(btRegisterAndTest);
            Controls.Add(cbxAGBs);
            Controls.Add(cbxDatenschutz);
            Controls.Add(okInfo);
            Controls.Add(okLabel5);
            Controls.Add(okLabel4);
            Controls.Add(okLabel7);
            Controls.Add(okLabel6);
            Controls.Add(okLabel3);
            Controls.Add(okLabel2);
            Controls.Add(tbPasswordWdh);
            Controls.Add(tbEmail);
            Controls.Add(tbPassword);
            Controls.Add(tbFirma);
            Controls.Add(tbNachname);
            Controls.Add(tbVorname);
            Controls.Add(okRichTextBox1);
            Controls.Add(okLinkLabel1);
            Controls.Add(okLinkLabel2);
            Name = "RefreshLicenseDataStage2dControl";
            ((System.ComponentModel.ISupportInitialize)customGUIScaling1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
