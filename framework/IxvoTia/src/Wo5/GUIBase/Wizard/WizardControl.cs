/*
 * Base user control for wizard pages, typed to one session class. Initialize receives the owning
 * IWizardFrame and its colour style. AttachSession connects session data that the control reads
 * through BindFromSession, and DetachSession writes it back through BindToSession before dropping
 * it. Subclasses fill the Bind, OnAttached/OnDetached and CustomSettings hooks. Commands and
 * validation requests go out through events, tagged with the sender control's name. NotifyMessage
 * routes text to a named child control or to a message box.
 */
using IxvoTia.OfficeKit.Framework.Shared;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUIBase.Wizard
{
    public class WizardControl<SessionType> : UserControl, IWizardControl, IWizardSessionOwned, ISupportInitialize, IWizardPluginColorStyle where SessionType : WizardSessionData
    {
        public WizardControl()
        {
            InitializeComponent();
        }

        #region Session- und DB-Verwaltung
        #region Sitzungsmanagement (DB)
        public bool AttachSession(WizardSessionData Session)
        {
            // Sessions of another type are rejected without touching the current Session, so a
            // later call with the right type can still attach.
            if (Session is SessionType typedSession)
            {
                // Session is assigned before BindFromSession and OnAttached run, so both, and any
                // code they call, already see it.
                this.Session = typedSession;
                BindFromSession(this.Session);
                OnAttached();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wird aufgerufen, nachdem die Sitzung verbunden wurde.
        /// Im ersten Aufruf auf eine ungültigen Session (von einem anderen Typ)
        /// kann somit auf eine spätere Verbindung gewartet werden.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        public virtual void BindFromSession(SessionType sessionType)
        {
        }

        /// <summary>
        /// Bindet eine Attached Session an das User Control.
        /// 
        /// Zur Vereinfachung, wenn keine weiteren Parameter verwendet werden.
        /// </summary>
        public void BindFromAttachedSession()
        {
            BindFromSession(Session);
        }
        #endregion

        #region Sitzungsmanagement (DB, Typisiert)

        public bool DetachSession(WizardSessionData Session)
        {
            // Only the currently attached session detaches. When nothing is attached, passing null
            // also matches, and BindToSession then receives null.
            if (Session == this.Session)
            {
                // Values are written back before Session is cleared, while the hook can still
                // reach the session.
                BindToSession(this.Session);
                this.Session = null;
                OnDetached();
                return true;
            }
            return false;
        }

        protected virtual void OnDetached()
        {
        }

        public virtual void BindToSession(SessionType sessionType)
        {
        }
        WizardSessionData IWizardControl.BindToAttachedSession()
        {
            return BindToAtachedSession();
        }

        /// <summary>
        /// Bindet eine Attached Session von dem User Control wieder
        /// die jeweilige Szenario-Session.
        /// 
        /// Zur Vereinfachung, wenn keine weiteren Parameter verwendet werden.
        /// </summary>
        public SessionType BindToAtachedSession()
        {
            // Writes the control's values into the attached session and returns that same
            // instance, or null if none is attached.
            BindToSession(Session);
            return Session;
        }
        #endregion

        #region Sitzungsmanagement (SCS)
        WizardSessionData IWizardSessionOwned.Session
        {
            get
            {
                return Session;
            }
        }
        #endregion

        #region Sitzungsmanagement (DB)
        public SessionType Session { get; private set; }
        #endregion
        #endregion

        #region Meldungssystem
        public bool NotifyMessage(string MessageShort, string MessageDetailed, string DisplayContext)
        {
            // Find searches all nested children by name. The message goes to a child only when
            // exactly one control matches and the subclass hook accepts it. Otherwise both texts
            // must be non-blank for a message box to appear. Example: a name that matches no
            // control, with short "Hint" and detailed "", returns false.
            Control[] found = Controls.Find(DisplayContext, true);
            if (found != null && found.Length == 1 && SetNotifyMessageFor(found[0], MessageShort, MessageDetailed))
                return true;
            else if (!string.IsNullOrWhiteSpace(MessageShort) && !string.IsNullOrWhiteSpace(MessageDetailed))
            {
                MessageBox.Show(MessageDetailed, MessageShort, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            return false;
        }

        protected virtual bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            return false;
        }
        #endregion

        #region Eventsystem
        public event ControlCommandsHandler CommandCalled;
        protected void OnCommandCalled(object sender, EventArgs args)
        {
            // The event's sender is this control; the originating control is passed only as its
            // context string.
            var cmd = GetContextForCommandSender(sender);
            if (CommandCalled != null)
            {
                CommandCalled(this, cmd, args);
            }
        }

        public event ValidationRequestHandler RequestValidation;
        /// <summary>
        /// With subscribers, returns their verdict from IsValid. Without subscribers, an already
        /// validated call is valid exactly when ErrorMessage is blank, so "" gives true. Any other
        /// call returns null, meaning nobody decided.
        /// </summary>
        protected bool? OnValidationRequest(object sender, string ErrorMessage, bool alreadyValidated = false, Action<ValidationEventArgs> AsyncCallback = null)
        {
            if (RequestValidation != null)
            {
                var cmd = GetContextForCommandSender(sender);
                var ret = new ValidationEventArgs(ErrorMessage, alreadyValidated, AsyncCallback);
                RequestValidation(this, cmd, ret);
                return ret.IsValid;
            }
            else
                if (alreadyValidated)
                return string.IsNullOrWhiteSpace(ErrorMessage);
            return null;
        }

        protected virtual string GetContextForCommandSender(object sender)
        {
            // Controls yield their Name and anything else its ToString(), so sender must not be
            // null.
            return (sender is Control control) ? control.Name : sender.ToString();
        }
        protected virtual TextBoxBase GetDisplayControlForMessageContext(string Context)
        {
            // Looks for children named Context plus "MSG", so "Street" becomes "StreetMSG".
            // Returns the first text box among them, or null.
            return Controls.Find(Context + "MSG", true).FirstOrDefault(control => control is TextBoxBase) as TextBoxBase;
        }
        #endregion

        #region Initialisierung

        public virtual void Initialize(IWizardFrame Owner)
        {
            WFOwner = Owner;
            // An owner that does not implement IWizardPluginColorStyle leaves PCS null, and
            // CustomSettings then keeps the default background.
            PCS = (Owner as IWizardPluginColorStyle)?.PCS;

            // Runs last so that overrides see WFOwner and PCS already set.
            CustomSettings();
        }
        public IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS { get; protected set; }

        protected virtual void CustomSettings()
        {
            if (PCS != null)
            {
                BackColor = PCS.Heller;
            }
        }

        public virtual object WorkCallback(string Command, params object[] Params)
        {
            // The base handles no command; subclasses override this to answer the commands they
            // support.
            throw new NotImplementedException($"WorkCallback {Command} is not available.");
        }

        /// <summary>
        /// Nur empfohlen für Visual Studio Designer
        /// </summary>
        public void BeginInit()
        {
        }
        /// <summary>
        /// Nur empfohlen für Visual Studio Designer
        /// </summary>
        public void EndInit()
        {
        }
        #endregion

        #region Hilfsfunktionen
        public IWizardFrame WFOwner { get; private set; }
        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Releases the colour style reference together with the designer components.
                PCS = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // WizardControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoScroll = true;
            Margin = new System.Windows.Forms.Padding(6);
            Name = "WizardControl";
            Size = new System.Drawing.Size(616, 338);
            ResumeLayout(false);
        }
        #endregion
    }
}
