/*
 * A base class for management pages that show text. It places a read-only text box and a refresh
 * button in the frame of ManagementPageBase. On load and on every refresh, it fills the box from
 * BuildInfoText, which each subclass supplies.
 */
using System;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.ManagementPages
{
    /// <summary>
    /// Verwaltungsseite, die einen Informationstext zeigt und auf Knopfdruck neu aufbaut; die
    /// Ableitungen liefern den Text (<see cref="BuildInfoText"/>).
    /// </summary>
    internal abstract class InfoTextPageBase : ManagementPageBase
    {
        protected readonly TextBox textBox1;
        protected readonly Button btnRefresh;

        /// <summary>
        /// Title becomes both the frame caption and PageName.
        /// </summary>
        protected InfoTextPageBase(string Title)
        {
            this.textBox1 = new TextBox();
            this.btnRefresh = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Multiline = true;
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Both;
            // With wrapping off and both scroll bars on, long lines stay on one line and can be
            // scrolled.
            this.textBox1.WordWrap = false;
            this.textBox1.Name = "textBox1";

            this.btnRefresh.Dock = DockStyle.Top;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Text = "Informationen aktualisieren";
            this.btnRefresh.Click += (sender, e) => InitPage();

            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.btnRefresh);
            this.groupBox1.Text = Title;
            this.PageName = Title;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The text is built when the page loads, not in the constructor, so a subclass's own
        /// fields are set before BuildInfoText runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitPage();
        }

        /// <summary>
        /// Subclasses also call this after their own actions to rebuild the text.
        /// </summary>
        protected void InitPage()
        {
            try
            {
                this.textBox1.Text = BuildInfoText();
            }
            catch (Exception ex)
            {
                // An exception from BuildInfoText becomes the page text, so it never reaches the
                // load or click handler.
                this.textBox1.Text = "Informationen nicht verfügbar: " + ex.Message;
            }
        }

        protected abstract string BuildInfoText();
    }
}
