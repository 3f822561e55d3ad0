/*
 * Hosts one wizard page at a time inside a modal form, turns the Back, Next, OK and Abort buttons
 * into named commands raised through CommandCalled, and mirrors the attached session's stage
 * position in which buttons are shown. Validation errors disable Next and OK and show an info
 * button whose tooltip carries the text and whose background flashes red when the text changes.
 * WOwner must be set, through ShowWizard or Initialize, before AttachSession, and a session must
 * be attached before RequestNextStep or RequestPreviousStep, because both read it without a null
 * check. Notify messages queued in between are delivered on the next page change.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.GUIBase.Wizard
{
    public partial class WizardFrame : KitModalWindow, IWizardFrame, IWizardSessionOwned, IWizardPluginColorStyle
    {
        protected SizeF Scale = new SizeF(1f, 1f);

        public WizardFrame()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PCS may be null, in which case CustomSettings leaves the designer colours and button
        /// styles untouched.
        /// </summary>
        public WizardFrame(PluginColorStyle PCS) : this()
        {
            this.PCS = PCS;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Styling runs before base.OnLoad, so handlers of the Load event already see the
            // themed panels and buttons.
            CustomSettings();
            base.OnLoad(e);
        }

        protected virtual void CustomSettings()
        {
            if (PCS != null)
            {
                pnlButtons.BackColor = PCS.Hell;
                pnlHead.BackColor = PCS.Mittel;
                pnlWizardControl.BackColor = PCS.Heller;

                StyleHelper.WizardMainButtonStyle(btnAbort, PCS);
                StyleHelper.WizardMainButtonStyle(btnBack, PCS);
                StyleHelper.WizardMainButtonStyle(btnNext, PCS);
                StyleHelper.WizardMainButtonStyle(btnOK, PCS);

                StyleHelper.WizardMainButtonStyle(btnErrorInfo, PCS);
                // Assigned after the style helper so that this background is the one kept, and the
                // one FlashBackGround later captures and restores.
                btnErrorInfo.StateCommon.Back.Color1 = PCS.Heller;
            }
        }

        /// <summary>
        /// Holds pages whose ChangeGUIToWizardControl call is still running, so
        /// GetPendingOrCurrentWizardControl can return a page during its own Initialize while
        /// CurrentWizardControl is still null; the queue below buffers (short, long, context)
        /// messages from AppendPendingNotifyControl.
        /// </summary>
        Stack<IWizardControl> PendingWizardControls = new Stack<IWizardControl>();
        Queue<Tuple<string, string, string>> PendingNotifyMessages = new Queue<Tuple<string, string, string>>();

        public bool ChangeGUIToWizardControl(IWizardControl GUIControl)
        {
            var oldControl = CurrentWizardControl;
            // Null and any object that is not a WinForms Control are rejected with an
            // ArgumentException; only null is traced first.
            if (!(GUIControl is Control))
            {
                var msgPrefix = string.Format("{0}.CurrentControl({1}):", WOwner?.GetType().Name ?? "UnknownWizard", oldControl?.GetType().Name ?? "UnknownCurrentControl");
                if (GUIControl == null)
                    Trace.WriteLine($"ERROR: ChangeGUIToWizardControl(NULL)! - {msgPrefix}");
                throw new ArgumentException($"{msgPrefix} - GUIControl must be set to valid Control!");
            }
            PendingWizardControls.Push(GUIControl);
            try
            {
                Control newControl = (Control)GUIControl;
                {
                    if (pnlWizardControl.HasChildren)
                    {
                        pnlWizardControl.Controls.Clear();
                        CurrentWizardControl = null;
                    }

                    pnlWizardControl.Controls.Add(newControl);
                    newControl.Parent = pnlWizardControl;
                    newControl.Dock = DockStyle.Fill;

                    GUIControl.Initialize(this);
                    // If Initialize itself switched to another page, CurrentWizardControl then
                    // neither equals the old page nor is null, so the nested page stays current
                    // and this one is not selected.
                    if (oldControl == CurrentWizardControl || CurrentWizardControl == null)
                    {
                        CurrentWizardControl = GUIControl;
                        // BeginInvoke needs a window handle, and deferring the focus call lets it
                        // run after the new page has been docked and laid out.
                        if (!IsHandleCreated)
                            CreateHandle();
                        BeginInvoke(new Action<Control>(SelectFirstChildControlInTabOrder), newControl);
                    }
                }

                // Every queued message except the last is shown as a message box (long text as
                // body, short text as caption); the last goes to the new page. With three queued,
                // two boxes appear and the third reaches NotifyMessage, leaving the queue empty.
                while (PendingNotifyMessages.Count > 0)
                {
                    var msg = PendingNotifyMessages.Dequeue();
                    if (0 == PendingNotifyMessages.Count)
                        GUIControl.NotifyMessage(msg.Item1, msg.Item2, msg.Item3);
                    else
                        MessageBox.Show(msg.Item2, msg.Item1);
                }
                return true;
            }
            finally
            {
                // Popped in finally so an exception from Initialize or NotifyMessage does not
                // leave a stale pending page behind.
                PendingWizardControls.Pop();
            }
        }

        public void SelectFirstChildControlInTabOrder()
        {
            if (CurrentWizardControl is Control currentWizardControl)
            {
                SelectFirstChildControlInTabOrder(currentWizardControl);
                return;
            }
        }
        /// <summary>
        /// Only ChangeGUIToWizardControl assigns this, and it is cleared to null whenever the
        /// panel's old page is removed.
        /// </summary>
        public IWizardControl CurrentWizardControl { get; private set; }
        public IWizardControl GetPendingOrCurrentWizardControl()
        {
            // Prefers the current page, then the most recently pushed page still being
            // initialized, else null.
            return CurrentWizardControl ?? (PendingWizardControls.Count > 0 ? PendingWizardControls.Peek() : null);
        }
        void SelectFirstChildControlInTabOrder(Control c)
        {
            // Only direct children of the page are considered, each mapped through
            // TabControlTranslator; the enabled, selectable tab stop with the lowest TabIndex
            // wins. Without one, focus falls back to OK, then Next, and finally Abort, which is
            // selected regardless of its state.
            var ctrl = c.Controls.OfType<Control>().Select(a => a.TabControlTranslator()).Where(a => a.TabStop && a.Enabled && a.CanSelect).OrderBy(a => a.TabIndex).FirstOrDefault();
            if (ctrl != null)
            {
                ctrl.Select();
                return;
            }

            if (Visible && btnOK.Visible && btnOK.Enabled)
            {
                btnOK.TabControlTranslator().Select();
                return;
            }

            if (Visible && btnNext.Visible && btnNext.Enabled)
            {
                btnNext.TabControlTranslator().Select();
                return;
            }

            btnAbort.TabControlTranslator().Select();
        }
        public IxvoTia.OfficeKit.Plugin.HandlingInterfaces.KitDialogResult ShowWizard(IxvoTia.OfficeKit.Framework.Shared.Wizard.Wizard Owner)
        {
            // The owner is stored before the modal loop starts so AttachSession and error messages
            // can use its name.
            WOwner = Owner;
            return IxvoTia.OfficeKit.WinForms.ModalDialogUIHandling.OpenModal(this);
        }

        public event FrameCommandsHandler CommandCalled;

        public bool DetachSession(WizardSessionData Session)
        {
            // Only the session that is currently attached can be detached; clearing the validation
            // error re-enables Next and OK and hides the info button.
            if (Session == this.Session)
            {
                this.Session = null;
                SetValidationError(null);
                return true;
            }
            return false;
        }

        public bool AttachSession(WizardSessionData Session)
        {
            this.Session = Session;
            var stageName = Session.StageName(Session.CurrentStageIndex);
            // One-based progress fraction: with stage index 2 of 5 stages, p = (2 + 1) / 5 = 0.6.
            // The 1.0 makes this a double division.
            var p = (Session.CurrentStageIndex + 1.0) / Session.StagesCount;
            var stages = new string[Session.StagesCount];
            for (int i = 0; i < Session.StagesCount; i++)
                stages[i] = Session.StageName(i);
            ShowInformation(WOwner.Name, stageName, stages, Session.CurrentStageIndex, p);

            pnlBtBack.Visible = Session.HasPrevious;
            pnlBtNext.Visible = Session.HasNext;
            // OK replaces Next exactly on the stage that has no successor.
            pnlBtOK.Visible = !Session.HasNext;

            return true;
        }

        /// <summary>
        /// The default only traces; the progress value is not used here and is meant for overriding
        /// classes.
        /// </summary>
        protected virtual void ShowInformation(string WizardName, string StageName, string[] StageNames, int CurrentStageIndex, double progress)
        {
            Trace.TraceInformation($"WizardName: {WizardName}, StageName: {StageName}, Stages: <'{string.Join("', '", StageNames)}'>");
        }

        /// <summary>
        /// Without subscribers nothing happens. Otherwise the button panel is disabled and the wait
        /// cursor shown for the duration of the synchronous handler, and both are restored in
        /// finally even if the handler throws.
        /// </summary>
        private void CallCommand(string CmdName, EventArgs e)
        {
            if (CommandCalled != null)
            {
                this.Cursor = Cursors.WaitCursor;
                pnlButtons.Enabled = false;
                SupressClicks();
                try
                {
                    CommandCalled(this, CmdName, e);
                }
                finally
                {
                    AllowClicks();
                    pnlButtons.Enabled = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }
        private void btnBack_Click(object sender, EventArgs e)
        {
            CallCommand("WBack", e);
        }
        private void btnNext_Click(object sender, EventArgs e)
        {
            LockButtons(() =>
            CallCommand("WNext", e)
            );
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            LockButtons(() =>
            CallCommand("WOK", e)
            );
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            LockButtons(() =>
            CallCommand("WAbort", e)
            );
        }

        /// <summary>
        /// Saves the panel's Enabled state and restores that saved value afterwards, so the
        /// unconditional re-enable in CallCommand is undone if the panel was disabled before the
        /// click.
        /// </summary>
        private void LockButtons(Action whileDoing)
        {
            var p = pnlButtons;
            var o = p.Enabled;
            p.Enabled = false;

            p.Cursor = Cursors.WaitCursor;
            try
            {
                whileDoing();
            }
            finally
            {
                p.Cursor = Cursors.Default;
                p.Enabled = o;
            }
        }

        public IxvoTia.OfficeKit.Framework.Shared.Wizard.Wizard WOwner
        {
            get;
            private set;
        }

        public WizardSessionData Session
        {
            get;
            private set;
        }

        public void Initialize(IxvoTia.OfficeKit.Framework.Shared.Wizard.Wizard Owner)
        {
            WOwner = Owner;
        }

        /// <summary>
        /// Null clears the error; an empty or whitespace text still counts as an error and gets the
        /// default German message. The Enabled changes fire btnNextOK_StateChanged, which only acts
        /// while a message is shown, so the info button visibility is recalculated when buttons are
        /// re-enabled.
        /// </summary>
        public void SetValidationError(string ErrorDescription)
        {
            Trace.TraceInformation("WizardFrame.SetValidationError: {0}", ErrorDescription);
            if (ErrorDescription == null)
            {
                btnNext.Enabled = true;
                btnOK.Enabled = true;

                HideValidationMessage();
            }
            else
            {
                btnNext.Enabled = false;
                btnOK.Enabled = false;
                if (string.IsNullOrWhiteSpace(ErrorDescription))
                    ErrorDescription = @"Bitte aktuelle Seite erst korrekt und vollständig bearbeiten.";
                ShowValidationMessage(ErrorDescription);
            }
        }

        protected Size SizeWithoutValidationMessage { get; private set; }
        public bool ValidationMessageIsShown
        {
            get;
            private set;
        }

        public string ValidationText
        {
            get;
            private set;
        }
        public PluginColorStyle PCS { get; protected set; }

        /// <summary>
        /// The first call shows the info control; later calls with different text flash it instead,
        /// and identical text only refreshes the tooltip.
        /// </summary>
        protected virtual void ShowValidationMessage(string message)
        {
            if (!ValidationMessageIsShown)
            {
                ShowValidationMessageControl();
                ValidationMessageIsShown = true;
            }
            else if (!string.Equals(ValidationText, message))
            {
                FlashBackGround(btnErrorInfo);
            }

            ValidationText = message;
            toolTip.SetToolTip(btnErrorInfo, message);
        }
        private int flashCount;
        private Color flashOriginalColor;
        private void FlashBackGround(OKButton btnErrorInfo)
        {
            Action<Color> SetColor = col => btnErrorInfo.BeginInvoke(new Action(() => { btnErrorInfo.StateCommon.Back.Color1 = col; }));

            // The original colour is captured before the first of any overlapping flashes so it
            // can be restored one second after the last one.
            if (flashCount++ == 0)
                flashOriginalColor = btnErrorInfo.StateCommon.Back.Color1;
            SetColor(Color.Red);
            // The continuation runs on a pool thread, so the decrement is marshalled to the UI
            // thread. With two flashes half a second apart the count goes 1, 2, back to 1 with the
            // button still red, and only at 0 is the captured colour restored.
            Task.Delay(1000).ContinueWith(t => btnErrorInfo.BeginInvoke(new Action(() => { if (--flashCount == 0) btnErrorInfo.StateCommon.Back.Color1 = flashOriginalColor; })));
        }
        /// <summary>
        /// The info button shows only while a visible Next or OK is disabled; on the last stage
        /// Next is hidden, so a disabled OK shows it.
        /// </summary>
        protected virtual void ShowValidationMessageControl()
        {
            if (btnNext.Visible && !btnNext.Enabled)
            {
                pnlBtErrorInfo.Visible = true;
            }
            else if (btnOK.Visible && !btnOK.Enabled)
            {
                pnlBtErrorInfo.Visible = true;
            }
            else
            {
                pnlBtErrorInfo.Visible = false;
            }
        }

        protected virtual void HideValidationMessageControl()
        {
            pnlBtErrorInfo.Visible = false;
        }
        /// <summary>
        /// Text and tooltip are reset even when no message was shown.
        /// </summary>
        protected virtual void HideValidationMessage()
        {
            if (ValidationMessageIsShown)
            {
                HideValidationMessageControl();
                ValidationMessageIsShown = false;
            }

            ValidationText = string.Empty;
            toolTip.SetToolTip(btnErrorInfo, null);
        }

        private void btnErrorInfo_Click(object sender, EventArgs e)
        {
            MessageBox.Show(ValidationText, "Wizard-Fehler", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Hooked to Enabled and Visible changes of Next and OK so the info button follows which of
        /// them is currently blocking.
        /// </summary>
        private void btnNextOK_StateChanged(object sender, EventArgs e)
        {
            if (ValidationMessageIsShown)
            {
                ShowValidationMessageControl();
            }
        }

        public bool RequestNextStep(bool force = false)
        {
            var beforeIndex = Session.CurrentStageIndex;
            // Reads as force || ((Next enabled || panel locked) && Next visible); a button inside
            // a disabled panel reports Enabled false, so the panel check lets a request through
            // while a command is running. The result is true only if the stage index actually
            // increased.
            if (force || (btnNext.Enabled || (!pnlButtons.Enabled)) && btnNext.Visible)
            {
                btnNext_Click(btnNext, EventArgs.Empty);
                return Session.CurrentStageIndex > beforeIndex;
            }
            return false;
        }

        public bool RequestPreviousStep(bool force = false)
        {
            var beforeIndex = Session.CurrentStageIndex;
            // Same rule as RequestNextStep for the Back button; true only if the stage index
            // decreased.
            if (force || (btnBack.Enabled || (!pnlButtons.Enabled)) && btnBack.Visible)
            {
                btnBack_Click(btnBack, EventArgs.Empty);
                return Session.CurrentStageIndex < beforeIndex;
            }
            return false;
        }

        /// <summary>
        /// Bricht den Assistenten ab, als wäre Abbrechen geklickt worden.
        /// </summary>
        public void RequestAbort()
        {
            btnAbort_Click(btnAbort, EventArgs.Empty);
        }

        /// <summary>
        /// Always returns true; the message waits in the queue until the next
        /// ChangeGUIToWizardControl delivers it.
        /// </summary>
        public bool AppendPendingNotifyControl(string messageShort, string messageLong, string messageContext)
        {
            PendingNotifyMessages.Enqueue(new Tuple<string, string, string>(messageShort, messageLong, messageContext));
            return true;
        }
    }
}
