/*
 * Lets the user choose the SQL Server instance for setup on a wizard page. BindFromSession starts
 * loading the server list through MSSqlServerSelectControl, passing callbacks for start,
 * completion and failure. On completion, SelectionSourceAvailable preselects the session's server
 * and SetErrorStates reports the outcome through SetValidationError. BindToSession writes the
 * selection back to the session. Errors raised before the wizard frame is attached are held in
 * PendingValidationError and replayed by Initialize. The wait cursor doubles as the marker that a
 * search is still running.
 */
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.Wo5.GUIBase;
using System;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public partial class FirstStartStage4aControl_Server : FirstStartStageControlBase
    {
        /// <summary>
        /// Holds a validation error raised while WFOwner was still null, so Initialize can pass it
        /// to the frame once the page is attached.
        /// </summary>
        private string PendingValidationError;

        /// <summary>
        /// The session's own server, saved while it is replaced by the QII server, and restored
        /// once QII is cleared again.
        /// </summary>
        private string oldServer;

        public FirstStartStage4aControl_Server()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
            IxvoTia.Wo5.GUITools.StyleHelper.ActiveStyle(cbxServerSelect, base.PCS);
            IxvoTia.Wo5.GUITools.StyleHelper.WizardInfoTextStyle(okRichTextBox1, base.PCS, false);
            IxvoTia.Wo5.GUITools.StyleHelper.WizardInfoTextStyle(tbxFeedback, base.PCS);
        }

        public override void BindToSession(FirstStartWizardSession Session)
        {
            if (Session.QII == null)
            {
                // The selection is copied only when QII is null; otherwise the session keeps the
                // server adopted from QII in BindFromSession.
                string server2Use = cbxServerSelect.SelectedValue as string;
                Session.Server2Use = server2Use;
            }
        }

        private void SelectionSourceAvailable(FirstStartWizardSession Session)
        {
            if (Session.Server2Use != null)
            {
                // Picks the entry whose value ends with the session server and puts entries
                // starting with this machine's name first by giving them an empty sort key. For
                // example, with Server2Use "SQLEXPRESS" on machine PC1, "PC1\SQLEXPRESS" sorts
                // ahead of "OTHER\SQLEXPRESS"; any remaining matches sort by value.
                MSSqlServerSelectControl.ServerInfo serverInfo = ((System.Collections.Generic.IEnumerable<MSSqlServerSelectControl.ServerInfo>)cbxServerSelect.DataSource).Where((MSSqlServerSelectControl.ServerInfo info) => info.Value.EndsWith(Session.Server2Use, StringComparison.OrdinalIgnoreCase)).OrderBy((MSSqlServerSelectControl.ServerInfo info) => (!info.Value.StartsWith(Environment.MachineName, StringComparison.OrdinalIgnoreCase)) ? info.Value : "").FirstOrDefault();
                // Assigns only on a real change, so no selection change is raised when the right
                // entry is already selected.
                if (!object.Equals(cbxServerSelect.SelectedValue, serverInfo.Value))
                {
                    cbxServerSelect.SelectedValue = serverInfo.Value;
                }
            }
            SetErrorStates();
            // Dropping the wait cursor also tells Initialize that the search has finished.
            Cursor = Cursors.Default;
        }

        private void InitializeServerSearch()
        {
            SetValidationError("... bitte warten. Verfügbare Server werden ermittelt ...", "Bitte auf Serverermittlung warten.");
            // Initialize reads this wait cursor to tell that the search is still running.
            Cursor = Cursors.WaitCursor;
        }

        private void ServerSearchFailCallback()
        {
            SetValidationError("Das Ermitteln der Server ist fehlgeschlagen. Keine Server gefunden!", "Es wurden keine Datenbank-Server gefunden.");
            Cursor = Cursors.Default;
        }

        private void SetValidationError(string Message, string Error)
        {
            tbxFeedback.Text = Message;
            // Before Initialize has run there is no frame, so the error is kept for later; only
            // the feedback text is shown at once.
            if (base.WFOwner != null)
            {
                base.WFOwner.SetValidationError(Error);
                base.WFOwner.SelectFirstChildControlInTabOrder();
            }
            else
            {
                PendingValidationError = Error;
            }
        }

        public override void BindFromSession(FirstStartWizardSession Session)
        {
            bool server2UseIsInvalid = false;
            if (Session.QII != null)
            {
                // When the QII server passes IsServerValid, it replaces the session server and the
                // server list is not loaded.
                if (MSSqlServer.IsServerValid(base.Session.QII.Server2Use, out var _))
                {
                    server2UseIsInvalid = true;
                    if (oldServer == null)
                    {
                        oldServer = Session.Server2Use;
                    }
                    Session.Server2Use = base.Session.QII.Server2Use;
                }
            }
            else if (oldServer != null)
            {
                base.Session.Server2Use = oldServer;
                oldServer = null;
            }
            if (!server2UseIsInvalid)
            {
                Action SelectionCallback = new Action(delegate
                {
                    SelectionSourceAvailable(Session);
                });
                // The cast through Enum lets HasFlag be used. A multi-user table install, or
                // attaching an existing database, needs a server that already holds the user
                // database.
                bool targetDatabaseMustExist = ((InstallType)((Enum)Session.InstallType)).HasFlag(InstallType.MultiUserTable);
                if (targetDatabaseMustExist || Session.FirstStartTyp == FirstStartType.DbAnbinden)
                {
                    // A true result is handled here by calling the callback directly; otherwise
                    // the passed callbacks report the result once the search ends.
                    if (MSSqlServerSelectControl.EnsureExistingBenutzerDbServerSelectionSource(cbxServerSelect, InitializeServerSearch, SelectionCallback, ServerSearchFailCallback, !targetDatabaseMustExist, null))
                    {
                        SelectionCallback();
                    }
                }
                else if (MSSqlServerSelectControl.EnsureServerSelectionSource(cbxServerSelect, InitializeServerSearch, SelectionCallback, ServerSearchFailCallback, MSSqlServerSelectControl.SourceCreationState.Server, (Func<System.Data.DataRow, bool>)null))
                {
                    SelectionCallback();
                }
            }
        }

        private void SetErrorStates()
        {
            // Counts as success when no server is expected, or when the server set at the start
            // matches the selection by its instance suffix.
            if (base.Session.Server2Use == null || (base.Session.ServerInitiallySet && (cbxServerSelect.SelectedValue as string)?.EndsWith(base.Session.Server2Use, StringComparison.OrdinalIgnoreCase) == true))
            {
                SetValidationError("Verfügbare Server wurden ermittelt.", null);
                base.WFOwner?.SelectFirstChildControlInTabOrder();
            }
            else
            {
                // A server fixed at the start is reported as required, while one chosen earlier in
                // the wizard is reported as no longer found.
                if (base.Session.ServerInitiallySet)
                {
                    SetValidationError("Verfügbare Server wurden ermittelt, jedoch ist der erforderliche Server " + base.Session.Server2Use + " nicht verfügbar!", "Der erforderliche Server " + base.Session.Server2Use + " kann nicht gefunden werden!");
                }
                else if ((cbxServerSelect.SelectedValue as string)?.EndsWith(base.Session.Server2Use, StringComparison.OrdinalIgnoreCase) != true)
                {
                    SetValidationError("Zuvor ausgewählter Server " + base.Session.Server2Use + " kann nicht mehr gefunden werden!", "Verfügbare Server wurden ermittelt, jedoch ist der zuvor gewählte Server " + base.Session.Server2Use + " nicht mehr verfügbar!");
                }
                else
                {
                    SetValidationError("Verfügbare Server wurden ermittelt.", null);
                }
            }
            // Runs last, so it overrides the messages above when neither the session nor the
            // combobox names a server. It asks for a selection, or with QII reports the published
            // server as unreachable.
            if (base.Session.Server2Use == null && string.IsNullOrEmpty(cbxServerSelect.SelectedValue as string))
            {
                if (base.Session.QII == null)
                {
                    SetValidationError("Bitte erst Datenbank-Server für die Einrichtung auswählen!", null);
                }
                else
                {
                    SetValidationError("Auf den im Netzwerk publizierten office freund Datenbankserver" + Environment.NewLine + base.Session.QII.Server2Use + Environment.NewLine + "kann nicht zugegriffen werden. Evtl. muss eine Firewall angepasst werden.", null);
                }
            }
        }

        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);
            // Nothing needs checking when QII already supplies the server.
            if (!(base.Session.QII != null && base.Session.Server2Use != null))
            {
                if (!string.IsNullOrEmpty(PendingValidationError))
                {
                    base.WFOwner.SetValidationError(PendingValidationError);
                    PendingValidationError = null;
                }
                // A zero source state skips these checks. Otherwise the page either asks the user
                // to wait for the running search or reports the finished result again.
                if (MSSqlServerSelectControl.GetSourceState(cbxServerSelect) != 0)
                {
                    if (Cursor == Cursors.WaitCursor)
                    {
                        base.WFOwner.SetValidationError("Bitte auf Serverermittlung warten.");
                    }
                    else
                    {
                        SetErrorStates();
                    }
                }
            }
        }

        protected override bool SetNotifyMessageFor(Control control, string MessageShort, string MessageDetailed)
        {
            return base.SetNotifyMessageFor(control, MessageShort, MessageDetailed);
        }
    }
}
