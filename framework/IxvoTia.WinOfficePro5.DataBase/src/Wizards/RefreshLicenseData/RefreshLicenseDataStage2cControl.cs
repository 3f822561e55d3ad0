/*
 * Runs one wizard stage that collects first name, last name, company, e-mail and password plus
 * consent to the privacy policy and terms, checks each input as it changes, and requests a trial
 * account. Each check writes one bit into Validations through Validated, which enables the
 * register button only once every required bit is set. The button click packs the inputs into
 * RegisterForTrialEventArgs for OnCommandCalled, then reads the session licence and the
 * account-creation stage to advance the wizard, show an error, or retry. Initialize can refill the
 * form from an unfinished account creation and resume registration, and WorkCallback supplies the
 * e-mail opt-in dialog behaviour.
 */
#region using

using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#endregion using

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    public partial class RefreshLicenseDataStage2cControl : RefreshLicenseDataStageControlBase
    {
        /// <summary>
        /// Thresholds for the password checks: each NumOf constant is the minimum count of that
        /// character kind for one strength point, MinNumOfChars is the hard minimum length, and
        /// XtraSaveNumOfChars is the length that earns an extra point.
        /// </summary>
        private const int NumOfUpperCase = 3;
        private const int NumOfExtraChars = 3;
        private const int NumOfLowerCase = 3;
        private const int NumOfNumbers = 3;
        private const int MinNumOfChars = 8;
        private const int XtraSaveNumOfChars = 12;

        /// <summary>
        /// Escaped special-character set that ExtraChars places inside a character class.
        /// </summary>
        private static string testedExtraChars = Regex.Escape("§%&@$€()[]{}=+-*#,;:.!?_|<>\"/\\");

        /// <summary>
        /// Each repetition of the lookahead group needs another A-Z somewhere in the text, so e.g.
        /// "ABcDe" matches (three capitals) and "ABcd" does not.
        /// </summary>
        private static Regex UpperCase = new Regex("^(?=(.*[A-Z]){" + NumOfUpperCase.ToString() + "}).*$");

        /// <summary>
        /// Built the same way as UpperCase, with the special-character set in place of A-Z.
        /// </summary>
        private static Regex ExtraChars = new Regex("^(?=(.*[" + testedExtraChars + "]){" + NumOfExtraChars.ToString() + "}).*$");

        private static Regex LowerCase = new Regex("^(?=(.*[a-z]){" + NumOfLowerCase.ToString() + "}).*$");

        /// <summary>
        /// In .NET, \d also matches non-ASCII Unicode digits.
        /// </summary>
        private static Regex NumberChars = new Regex("^(?=(.*\\d){" + NumOfNumbers.ToString() + "}).*$");

        /// <summary>
        /// The hard requirement that gates PasswordSecurity: at least one capital, one lower-case
        /// letter, one digit, and at least 8 characters overall; "Abcdefg1" passes, "abcdefg1"
        /// fails.
        /// </summary>
        private static Regex MinRequired = new Regex("^(?=(.*[A-Z]){1})(?=(.*[a-z]){1})(?=(.*\\d){1}).{" + MinNumOfChars.ToString() + ",}$");

        /// <summary>
        /// The tripled braces in the interpolated string yield the literal pattern ^.{12,}$.
        /// </summary>
        private static Regex XtraSaveLength = new Regex($"^.{{{XtraSaveNumOfChars.ToString()},}}$");

        /// <summary>
        /// The five optional conditions whose matches are counted to fill the strength bar;
        /// MinRequired is not among them.
        /// </summary>
        private static Regex[] MeassureSafetyConditions =
        {
            UpperCase,
            ExtraChars,
            LowerCase,
            NumberChars,
            XtraSaveLength
        };

        /// <summary>
        /// Values are single bits because BitVector32's int indexer takes a bit mask, so each
        /// member reads and writes its own flag.
        /// </summary>
        private enum ValidationType
        {
            FirstName = 1,
            Name = 2,
            Company = 4,
            EmailCorrect = 8,
            PasswordSecurity = 16,
            PasswordRepeated = 32,
            DatenschutzClicked = 64,
            DatenschutzAccepted = 128,
            AGBsClicked = 256,
            AGBsAccepted = 512
        }

        /// <summary>
        /// Starts with every bit false, so the register button stays disabled until each required
        /// check has reported true at least once.
        /// </summary>
        private System.Collections.Specialized.BitVector32 Validations = new System.Collections.Specialized.BitVector32();

        /// <summary>
        /// Indexed by the TabIndex of the focused control: the designer gives the text boxes 2 to
        /// 7, the policy link and checkbox 8 and 9, the terms link and checkbox 10 and 11, and the
        /// button 12. Changing a TabIndex in the designer therefore changes which hint appears.
        /// Index 1 is not reached by any of those tab indices.
        /// </summary>
        private static string[] Messages =
        {
            "Hier erhalten Sie Hinweise zum Eingabefeld, in dem Sie sich gerade befinden.",
            "Bitte geben Sie einen Namen an, mit dem Sie sich anmelden wollen, um ihre Lizenzen abzuholen und zu verwalten." +
            "\r\n\r\nDie Anmeldung gilt auch für unseren Lizenz-Shop: " + Wo5Consts.Web_Shop +
            "\r\n\r\nDer Name muss mindestens 5 Zeichen lang sein und mit einem Buchstaben beginnen. Er darf aus Buchstaben und Zahlen bestehen.",
            "Bitte geben Sie hier ihren Vornamen ein, " +
            "\r\noder den Vornamen der Person, die für die Software zuständig ist. " +
            "\r\n\r\nAlternativ können Sie unten auch nur ihre Firma angeben.",
            "Bitte geben Sie hier ihren Nachnamen ein, " +
            "\r\noder den Nachnamen der Person, die für die Software zuständig ist. " +
            "\r\n\r\nAlternativ können Sie unten auch nur ihre Firma angeben.",
            "Hier können Sie ihre Firma eingeben. " +
            "\r\n\r\nSollten Sie oben keine Namen angegeben haben, so ist dies ein Pflichtfeld.",
            "Bitte geben Sie hier ihre E-Mail-Adresse ein. " +
            "\r\n\r\nAn diese werden die Test-Lizenz und ggf. gekaufte Lizenzen gesendet. Sie wird auch für wichtige Hinweise zu neuen Versionen und Updates gesendet. " +
            "\r\n\r\nDiese E-Mail-Adresse kann im Nachhinein nicht ohne einen Mitarbeiter von uns geändert werden!",
            "Bitte geben Sie ihr Anmeldepasswort ein.\r\nEs muss mindestens " +
            MinNumOfChars.ToString() +
            " Zeichen lang sein. Es muss aus Groß- und Kleinbuchstaben und Ziffern bestehen." +
            "\r\n\r\nZusätzliche Sicherheit erreichen Sie durch Verwendung von Sonderzeichen und Vermeidung von unveränderten existierenden Wörtern.",
            "Bitte wiederholen Sie hier ihr Anmeldepasswort.",
            "Hier finden Sie unsere Datenschutzrichtlinien: " + Wo5Consts.Web_Datenschutz,
            "Bestätigen Sie bitte, dass Sie unsere Datenschutzrichtlinen akzeptieren." +
            "\r\n\r\nSie finden diese hier: " + Wo5Consts.Web_Datenschutz,
            "Hier finden Sie unsere allgemeinen Geschäftsbedingungen (AGBs): " + Wo5Consts.Web_AGB,
            "Bestätigen Sie Bitte, dass Sie unsere AGBs akzeptieren." +
            "\r\n\r\nSie finden diese hier: " + Wo5Consts.Web_AGB,
            "Jetzt kann es los gehen: " +
            "\r\nPer Klick werden Sie registriert und Sie erhalten eine E-Mail mit einem Bestätigungscode. " +
            "\r\n\r\nGeben Sie diesen Code ein, um ihren Account freizuschalten und ihre Test-Lizenz zu erhalten."
        };

        #region Constructor

        public RefreshLicenseDataStage2cControl()
        {
            InitializeComponent();

            // Link clicks in the hint box are handled by okInfo_LinkClicked, which also records
            // the policy and terms clicks.
            okInfo.AutoOpenClickedLinks = false;

            // Every listed control shows its hint on Enter; the Leave handler does nothing.
            ConnectActivateHandlers(tbVorname, tbNachname, tbFirma,
                                    tbEmail,
                                    tbPassword, tbPasswordWdh,
                                    okLinkLabel1, cbxDatenschutz,
                                    okLinkLabel2, cbxAGBs,
                                    btRegisterAndTest);

            // A null sender selects Messages[0], so the general hint is visible before any control
            // gets focus.
            InputControl_Enter(null, null);
        }
        #endregion Constructor

        protected override void CustomSettings()
        {
            base.CustomSettings();

            tbEmail.ActiveStyle(PCS);
            tbFirma.ActiveStyle(PCS);
            tbNachname.ActiveStyle(PCS);
            tbPassword.ActiveStyle(PCS);
            tbPasswordWdh.ActiveStyle(PCS);
            tbVorname.ActiveStyle(PCS);

            okRichTextBox1.WizardInfoTextStyle(PCS, false);
            okInfo.WizardInfoTextStyle(PCS, true);

            btRegisterAndTest.WizardButtonStyle(PCS);
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);

            // Unless a licence was obtained in this session and both licence object and blob are
            // present, the stage blocks progress and tries to restore an earlier, unfinished
            // account creation.
            if (!Session.LicenseChanged
                || Session.License == null
                || string.IsNullOrEmpty(Session.LicenseBlob))
            {
                Owner.SetValidationError("Bitte vollständig ausfüllen und Test-Lizenz abholen.");

                // Returns the stage reached so far together with the values entered then.
                var stageWas = OnlineLicenseTools.HasIncompleteAccountCreation(
                    out string FirstName, out string Lastname, out string Company, out string Email,
                    out string Password,
                    out bool DatenschutzAccepted, out DateTime LastTriggered);

                if (stageWas != OnlineLicenseTools.AccountCreationStage.None)
                {
                    // Each Text or Checked assignment fires the matching change handler, so the
                    // restored form also sets the validation bits and border colours.
                    tbEmail.Text = Email;
                    tbVorname.Text = FirstName;
                    tbNachname.Text = Lastname;
                    tbFirma.Text = Company;
                    tbPassword.Text = tbPasswordWdh.Text = Password;
                    cbxAGBs.Checked = true;
                    cbxDatenschutz.Checked = true;

                    // Any stage beyond Register resumes the click automatically. BeginInvoke needs
                    // a window handle, hence CreateHandle, and posts the click to run after
                    // Initialize has returned.
                    if (stageWas != OnlineLicenseTools.AccountCreationStage.Register)
                    {
                        if (IsDisposed || Disposing)
                        {
                            return;
                        }
                        if (!IsHandleCreated)
                        {
                            CreateHandle();
                        }
                        BeginInvoke(new EventHandler(btRegisterAndTest_Click), btRegisterAndTest, null);
                    }
                }
            }
            else if (Session.License != null && !string.IsNullOrEmpty(Session.LicenseBlob))
            {
                Owner.SetValidationError(null);

                // Also replaces the hint with the existing-licence text.
                GUILock(true);
            }
        }

        /// <summary>
        /// The flag is copied straight into Enabled of every input and the button, so true leaves
        /// them enabled; true also puts the existing-licence text into the hint box.
        /// </summary>
        private void GUILock(bool sperren)
        {
            var ValueBefore = tbEmail.Enabled;
            tbEmail.Enabled = tbFirma.Enabled = tbNachname.Enabled = tbVorname.Enabled =
                tbPassword.Enabled = tbPasswordWdh.Enabled = cbxAGBs.Enabled = cbxDatenschutz.Enabled = btRegisterAndTest.Enabled = sperren;

            if (sperren)
            {
                okInfo.Text = "Es liegt bereits eine Lizenz vor." + Environment.NewLine + "Gehen Sie einfach weiter zur nächsten Seite.";
            }

            // Focus moves back to the first control only when the enabled state really changed;
            // WFOwner is checked because it may still be null.
            if (ValueBefore != sperren && WFOwner != null)
            {
                WFOwner.SelectFirstChildControlInTabOrder();
            }
        }

        private void ConnectActivateHandlers(params Control[] Controls)
        {
            foreach (Control item in Controls)
            {
                item.Enter += new EventHandler(InputControl_Enter);
                item.Leave += new EventHandler(InputControl_Leave);
            }
        }

        private void InputControl_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Example: entering tbEmail (TabIndex 5) shows Messages[5], the e-mail hint. A null
        /// sender, a control with TabStop false, or an index outside the array falls back to
        /// Messages[0].
        /// </summary>
        private void InputControl_Enter(object sender, EventArgs e)
        {
            var control = sender as Control;
            int TabIndex = 0;

            if (control != null && control.TabStop)
            {
                TabIndex = control.TabIndex;
            }
            if (TabIndex < 0 || TabIndex >= Messages.Length)
            {
                TabIndex = 0;
            }

            okInfo.Text = Messages[TabIndex];
        }

        /// <summary>
        /// Green border for valid, pink for invalid, then the result is recorded.
        /// </summary>
        private void SetValidationAndColor(OKTextboxLight control, ValidationType type, bool valid)
        {
            control.StateCommon.Border.Color1 = valid ? Color.LightGreen : Color.Pink;

            Validated(type, valid);
        }

        /// <summary>
        /// A false result for any required type disables the button at once; the two link-clicked
        /// types never disable it. A true result enables the button only when every type except
        /// DatenschutzClicked and AGBsClicked is set, so opening the documents is not required.
        /// Example: all fields valid but cbxAGBs unchecked leaves AGBsAccepted false, so the button
        /// stays disabled.
        /// </summary>
        private void Validated(ValidationType type, bool valid)
        {
            Validations[(int)type] = valid;

            if (!valid)
            {
                switch (type)
                {
                    case ValidationType.DatenschutzClicked:
                    case ValidationType.AGBsClicked:
                        break;

                    default:
                        btRegisterAndTest.Enabled = false;
                        break;
                }
            }
            else if ((from ValidationType vt in Enum.GetValues(typeof(ValidationType))
                      where vt != ValidationType.DatenschutzClicked
                            && vt != ValidationType.AGBsClicked
                      select vt).All(vt => Validations[(int)vt]))
            {
                btRegisterAndTest.Enabled = true;
            }
        }

        private void Datenschutz_LinkClicked(object sender, EventArgs e)
        {
            Process.Start("https://" + Wo5Consts.Web_Datenschutz);

            Validated(ValidationType.DatenschutzClicked, true);
        }

        private void AGB_LinkClicked(object sender, EventArgs e)
        {
            Process.Start("https://" + Wo5Consts.Web_AGB);

            Validated(ValidationType.AGBsClicked, true);
        }

        private void password_TextChanged(object sender, EventArgs e)
        {
            string Password = tbPassword.Text;

            // Example "Abcdefg1": MinRequired matches; of the five conditions only LowerCase holds
            // (six lower-case letters), so n = 1 and the bar gets 100 * 2 / 6 = 33 with integer
            // division. Colour is then red 255 * 67 / 100 = 170 and green 84. All five conditions
            // give 100; failing MinRequired gives 0 and pure red.
            var minRequired = MinRequired.IsMatch(Password);
            var numMatches = MeassureSafetyConditions.Select(rgx => rgx.IsMatch(Password)).Where(b => b).Count();
            numMatches = minRequired ? (100 * (1 + numMatches)) / (MeassureSafetyConditions.Length + 1) : 0;//0..100
            verticalProgressBar1.Value = numMatches;
            verticalProgressBar1.ForeColor = Color.FromArgb(255 * (100 - numMatches) / 100, 255 * (numMatches) / 100, 0);

            SetValidationAndColor(tbPassword, ValidationType.PasswordSecurity, minRequired);
            // Whether the repeat field matches depends on both boxes, so it is rechecked whenever
            // the first one changes.
            passwordWdh_TextChanged(null, null);
        }

        private void passwordWdh_TextChanged(object sender, EventArgs e)
        {
            // Prüfen, ob übereinstimmt
            var Valid = tbPasswordWdh.Text.Equals(tbPassword.Text);
            SetValidationAndColor(tbPasswordWdh, ValidationType.PasswordRepeated, Valid);
        }

        private void tbEmail_TextChanged(object sender, EventArgs e)
        {
            var Valid = IxvoTia.Wo5.GUITools.GUIHelpers.IsEmailValid(tbEmail.Text);
            SetValidationAndColor(tbEmail, ValidationType.EmailCorrect, Valid);
        }

        private void okInfo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (e.LinkText.Equals(Wo5Consts.Web_AGB))
            {
                AGB_LinkClicked(null, null);
            }
            else if (e.LinkText.Equals(Wo5Consts.Web_Datenschutz))
            {
                Datenschutz_LinkClicked(null, null);
            }
            else
            {
                Process.Start(e.LinkText);
            }
        }

        /// <summary>
        /// The name rule: a name field counts as filled if it has text or the company field does. A
        /// user edit (non-null sender) rechecks its partner with a null sender, which stops the
        /// calls from cascading back. Example: typing into Firma makes empty Vorname and Nachname
        /// valid as well.
        /// </summary>
        private void tbNachname_TextChanged(object sender, EventArgs e)
        {
            bool Valid = (tbNachname.Text.Length > 0 || tbFirma.Text.Length > 0);
            if (sender != null)
            {
                tbFirma_TextChanged(null, null);
            }
            SetValidationAndColor(tbNachname, ValidationType.Name, Valid);
        }

        /// <summary>
        /// The only handler that rechecks both name fields, since its text decides both.
        /// </summary>
        private void tbFirma_TextChanged(object sender, EventArgs e)
        {
            bool Valid = (tbNachname.Text.Length > 0 || tbFirma.Text.Length > 0);
            if (sender != null)
            {
                tbNachname_TextChanged(null, null);
                tbVorname_TextChanged(null, null);
            }

            SetValidationAndColor(tbFirma, ValidationType.Company, Valid);
        }

        private void tbVorname_TextChanged(object sender, EventArgs e)
	    {
            bool Valid = (tbVorname.Text.Length > 0 || tbFirma.Text.Length > 0);
            if (sender != null)
            {
                tbFirma_TextChanged(null, null);
            }
            SetValidationAndColor(tbVorname, ValidationType.FirstName, Valid);
	    }

        private void cbxDatenschutz_CheckedChanged(object sender, EventArgs e)
        {
            Validated(ValidationType.DatenschutzAccepted, cbxDatenschutz.Checked);
        }

        private void cbxAGBs_CheckedChanged(object sender, EventArgs e)
        {
            Validated(ValidationType.AGBsAccepted, cbxAGBs.Checked);
        }

        /// <summary>
        /// Also reached by BeginInvoke from Initialize or from the Register case below, possibly
        /// after the control was disposed, hence the guard.
        /// </summary>
        private void btRegisterAndTest_Click(object sender, EventArgs e)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }
            GUILock(true);
            okInfo.Text = "Ihre Anfrage wird bearbeitet.";

            this.Cursor = Cursors.WaitCursor;

            try
            {
                // tbEmail.Text fills both the first and the last argument.
                RegisterForTrialEventArgs Args = new RegisterForTrialEventArgs(tbEmail.Text,
                                                                               tbPassword.Text,
                                                                               tbVorname.Text,
                                                                               tbNachname.Text,
                                                                               tbFirma.Text,
                                                                               tbEmail.Text);

                OnCommandCalled(sender, Args);
            }
            finally
            {
                this.Cursor = Cursors.Default;

                // Success is judged from the session licence, not from whether OnCommandCalled
                // threw; an exception still propagates after this block runs.
                var LicenseComplete = (Session.License != null && !string.IsNullOrEmpty(Session.LicenseBlob));
                // if error occured with Account Creation, keep entered values. else: clear
                GUILock(LicenseComplete);

                if (LicenseComplete)
                {
                    WFOwner.SetValidationError(null);

                    WFOwner.RequestNextStep(false);
                }
                else
                {
                    // With no licence, the parameterless overload reports how far account creation
                    // got, and each stage gets its own reaction.
                    switch (OnlineLicenseTools.HasIncompleteAccountCreation())
                    {
                        case OnlineLicenseTools.AccountCreationStage.Complete:
                            break;

                        case OnlineLicenseTools.AccountCreationStage.None:
                            break;

                        case OnlineLicenseTools.AccountCreationStage.AccountExists:
                            {
                                // Clearing the fields fires their change handlers, which mark
                                // PasswordSecurity invalid and so disable the button until a new
                                // password is entered.
                                tbPasswordWdh.Text = null;
                                tbPassword.Text = null;

                                tbPassword.Enabled = true;
                                tbPasswordWdh.Enabled = true;

                                tbPassword.Focus();
                                // Selecting all text and assigning SelectedText replaces the whole
                                // hint with the red message.
                                okInfo.SelectAll();
                                okInfo.SelectionColor = Color.Red;
                                okInfo.SelectedText =
                                    "Ein Account für " +
                                    tbEmail.Text +
                                    " existiert bereits. " +
                                    "\r\nBitte geben Sie das korrekte Passwort ein." +
                                    "\r\n\r\nAlternativ wählen Sie das nächste Mal aus, die Lizenz Online abzuholen.";
                            }
                            break;

                        case OnlineLicenseTools.AccountCreationStage.AccountCreated:
                            okInfo.SelectAll();
                            okInfo.SelectionColor = Color.Red;
                            okInfo.SelectedText =
                                "Ihr Account wurde mit den angegebenen Daten erstellt und aktiviert." +
                                "\r\n\r\nBeim extrahieren der Lizenz ist jedoch ein Fehler aufgetreten!" +
                                "\r\n\r\nBitte kontaktieren Sie den Support. Wir helfen gerne. " +
                                "\r\nmailto:hilfe@support.example";
                            break;

                        case OnlineLicenseTools.AccountCreationStage.FreischaltcodeNoticed:
                            // The button is re-enabled so a second click can submit the code.
                            btRegisterAndTest.Enabled = true;
                            btRegisterAndTest.Focus();

                            okInfo.SelectAll();
                            okInfo.SelectionColor = Color.Red;
                            okInfo.SelectedText =
                                "Ihr Account wurde mit den angegebenen Daten erstellt. " +
                                "\r\nEr muss jedoch noch mit einem Code aktiviert werden. Dieser wird Ihnen per E-Mail zugestellt." +
                                "\r\n\r\nKlicken Sie hierfür erneut auf registrieren, oder brechen sie ab und starten Sie office freund erneut, wenn Sie den Code erhalten haben.";

                            break;

                        case OnlineLicenseTools.AccountCreationStage.Register:
                            if (!IsDisposed && !Disposing)
                            {
                                // Posted rather than called directly, so the retry runs from the
                                // message queue instead of nesting inside this call.
                                BeginInvoke(new EventHandler(btRegisterAndTest_Click), btRegisterAndTest, null);
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// For "EmailOptIn", returns a FreischaltCodeValidation built from four delegates: show the
        /// opt-in dialog modally, read its code, pass the validation result to the form, and wait
        /// for the user. The form is registered with the validation object only while the dialog is
        /// open and unregistered in finally. OK maps to Continue and anything else to None; other
        /// commands go to the base class.
        /// </summary>
        public override object WorkCallback(string Command, params object[] Params)
        {
            if (Command == @"EmailOptIn")
            {
                var EmailOptInBehaviour = new FreischaltCodeValidation<EmailOptInForm>(
                    me =>
                    {
                        using (var f = new EmailOptInForm(tbEmail.Text, PCS))
                        {
                            ((FreischaltCodeValidation<EmailOptInForm>)me).RegisterOwner(f);
                            try
                            {
                                switch (f.ShowDialog())
                                {
                                    case DialogResult.OK:
                                        return KitDialogResult.Continue;   // OK

                                    case DialogResult.Abort:
                                    default:
                                        return KitDialogResult.None;
                                }
                            }
                            finally
                            {
                                ((FreischaltCodeValidation<EmailOptInForm>)me).Unregister();
                            }
                        }
                    },
                    eoif => eoif.OptinCode,
                    (eoif, success, message) => eoif.NotifyValidation(success, message),
                    eoif => eoif.WaitForUserAction()
                );

                return EmailOptInBehaviour;
            }

            return base.WorkCallback(Command, Params);
        }
    }
}
