/*
 * Dialog for picking the start month of a new cash book: the current month is preselected, and
 * choosing another month reveals the month list and last-year box, whose public fields the caller
 * reads after the dialog closes.
 */
using System;

using System.Windows.Forms;

using IxvoTia.OfficeKit.Helpers;


namespace IxvoTia.Wo5.Buchhaltung
{
    public sealed partial class KassenbuchNew : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        #region Öffentliche Methoden
        #region Konstruktoren / Destruktor
        /// <summary>
        /// Initialize the object
        /// </summary>
        public KassenbuchNew()
        {
            this.SuspendLayout();
            this.InitializeComponent();
            // Switches scaling from the designer's Inherit to DPI against a 96 dpi base, inside
            // the suspended layout.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            this.OpAktuellerMonat.Checked = true;
            this.OpAndererMonat.CheckedChanged += new System.EventHandler(this.OpAndererMonat_CheckedChanged);
            // January is preselected, so the list holds a value once it becomes visible.
            this.CmbMonat.SelectedIndex = 0;
        }
        #endregion
        #endregion

        #region Eventhandling
        /// <summary>
        /// Keeps the month list and last-year box visible only while "other month" is checked.
        /// </summary>
        private void OpAndererMonat_CheckedChanged(object sender, EventArgs e)
        {
            this.CmbMonat.Visible = this.OpAndererMonat.Checked;
            this.ChLastYear.Visible = this.OpAndererMonat.Checked;
        }
        #endregion

        #region Destruktor
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
    }
}
