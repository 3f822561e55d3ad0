/*
 * Shows one column of the shared source's current row as plain text in a read-only multiline box
 * and refreshes whenever the current item changes. Unlike RTFView, it has no connected state and
 * uses the settings' column name exactly as given.
 */
using System;
using System.Windows.Forms;
using System.Data;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using IxvoTia.OfficeKit.Krypton.Toolkit;


namespace IxvoTia.Wo5.Tools
{
    public partial class TextView : ExtraControlBase
    {

        #region Declarations
        private OKBindingSource Source;
        private string DataMember;
        #endregion

        #region Constructor, Destructor
        private TextView()
            : base()
        {
            InitializeComponent();
        }
        public TextView(OKBindingSource TextSource, ExtraViewSettings Settings, PluginColorStyle PCS)
            : this()
        {
            this.DrawBorder = false;
            this.HeaderText = Settings.HeaderText;
            this.Description = Settings.Description;
            this.DataMember = Settings.ViewColumnName;
            this.Source = TextSource;
            
            RefreshText();

            this.Source.CurrentChanged += new EventHandler(Source_CurrentChanged);
            // Removes the handler on dispose; a new delegate for the same method and target
            // matches the one added.
            this.Disposed += delegate { this.Source.CurrentChanged -= new EventHandler(Source_CurrentChanged); };

            StyleHelper.ActiveStyle(this.okPnlExtra, PCS);
        }

        private void RefreshText()
        {
            this.OKTextboxLight1.SuspendLayout();
            try
            {
                // Clears first so that a row without a usable value does not keep showing the
                // previous row's text.
                this.OKTextboxLight1.Clear();

                DataRowView D = this.Source.Current as DataRowView;
                if (D != null)
                {
                    string Input;
                    try
                    {
                        // A missing column ends the refresh with the box cleared; null, DBNull and
                        // non-string values also leave it empty.
                        Input = D.Row[DataMember] as string;

                    }
                    catch
                    {
                        return;
                    }

                    if (Input != null)
                    {
                        this.OKTextboxLight1.Text = Input;
                    }

                }
            }
            finally
            {
                this.OKTextboxLight1.ResumeLayout();
            }
        }

        #endregion

        #region Methods

        void Source_CurrentChanged(object sender, EventArgs e)
        {
            this.RefreshText(); 
        }
        #endregion


    }

}
