/*
 * Lets the user give SQL Server access data either as four separate fields or as one connection
 * string, and keeps the two forms in step. The fields are loaded from and written back to the
 * wizard session. Two text-change handlers rebuild one form from the other and share the
 * insideChanged flag so they do not trigger each other endlessly. The test button opens a database
 * helper with the connection-string text and reports the result in the feedback box.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUIBase.Helpers;
using IxvoTia.Wo5.GUITools;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Remoting;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public partial class FirstStartStage4bControl_ConnectionString : FirstStartStageControlBase
    {
        #region Constructors
        public FirstStartStage4bControl_ConnectionString()
        {
            InitializeComponent();
        }
        protected override void CustomSettings()
        {
            base.CustomSettings();
            StyleHelper.ActiveStyle(this.tbConnectionString, this.PCS);
            StyleHelper.ActiveStyle(this.tbDbName, this.PCS);
            StyleHelper.ActiveStyle(this.tbPasswort, this.PCS);
            StyleHelper.ActiveStyle(this.tbServer, this.PCS);
            StyleHelper.ActiveStyle(this.tbUser, this.PCS);
            StyleHelper.ActiveStyle(this.tbxFeedback, this.PCS);
            StyleHelper.WizardInfoTextStyle(this.okRichTextBox1, this.PCS, false);
        }
        public override void BindFromSession(FirstStartWizardSession session)
        {
            base.BindFromSession(session);
            // A non-blank stored connection string takes priority, and the change handler then
            // fills the four fields from it when the text differs; otherwise each field set here
            // rebuilds the connection string through tb_TextChanged.
            if (!string.IsNullOrWhiteSpace(session.ConnectionString))
            {
                this.tbConnectionString.Text = session.ConnectionString;
            }
            else
            {
                this.tbServer.Text = session.Server2Use;
                this.tbDbName.Text = session.DataBaseName;
                this.tbUser.Text = session.UserID;
                this.tbPasswort.Text = session.Password;
            }

        }
        public override void BindToSession(FirstStartWizardSession session)
        {
            base.BindToSession(session);
            session.Server2Use = this.tbServer.Text;
            session.DataBaseName = this.tbDbName.Text;
            session.UserID = this.tbUser.Text;
            session.Password = this.tbPasswort.Text;
            // Both forms are stored, and they normally agree because the handlers keep them in
            // sync.
            session.ConnectionString = this.tbConnectionString.Text;
        }
        #endregion Constructors
        #region Methods

        /// <summary>
        /// Each handler writes into the other handler's text boxes; without this flag those writes
        /// would fire the other handler and the two would keep calling each other.
        /// </summary>
        private bool insideChanged;
        private void tb_TextChanged(object sender, EventArgs e)
        {
            if (this.insideChanged == true) return;
            this.insideChanged = true;
            try
            {
                // The string is built only from the four fields, so any other keywords typed into
                // the connection-string box are dropped, e.g. user "u" and server "srv" give a
                // string containing User ID=u and Data Source=srv.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.UserID = this.tbUser.Text;
                builder.Password = this.tbPasswort.Text;
                builder.InitialCatalog = this.tbDbName.Text;
                builder.DataSource = this.tbServer.Text;
                this.tbConnectionString.Text = builder.ConnectionString;
            }
            finally
            {
                // The flag is cleared in finally so that one throwing update does not stop all
                // later syncing.
                this.insideChanged = false;
            }
        }

        private void tbConnectionString_TextChanged(object sender, EventArgs e)
        {
            if(this.insideChanged == true) return;
            this.insideChanged = true;
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                // Malformed text, such as a keyword without "=" typed halfway, throws
                // ArgumentException and leaves the fields as they were; keys absent from valid
                // text read back as empty and clear their fields.
                builder.ConnectionString = this.tbConnectionString.Text;
                this.tbServer.Text = builder.DataSource;
                this.tbDbName.Text = builder.InitialCatalog;
                this.tbUser.Text = builder.UserID;
                this.tbPasswort.Text = builder.Password;
            }
            catch (ArgumentException)
            {
                // incomplete connection string while typing
            }
            finally
            {
                this.insideChanged=false;
            }
        }

        private void okButton1_Click(object sender, EventArgs e)
        {
            try
            {
                // The test uses the connection-string box, not the four fields; success means
                // GetTables returned without throwing.
                using (var formed = DbAccessHelpers.New("TEST", tbConnectionString.Text, DataBaseTypes.Unknown))
                {
                    formed.GetTables();
                }
                this.tbxFeedback.Text = "Datenbank-Zugriffstest erfolgreich.";
            }
            catch (DbAccessHelpers.DbAccessHelperException hex)
            {
                this.tbxFeedback.Text = "Datenbank-Zugriffstest fehlgeschlagen: " + hex.Message;
            }
            catch (Exception ex)
            {
                this.tbxFeedback.Text = "Datenbank-Zugriffstest fehlgeschlagen: " + ex.Message;
            }
        }

        #endregion
    }
}
