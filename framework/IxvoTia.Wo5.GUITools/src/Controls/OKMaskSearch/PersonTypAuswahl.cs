/*
 * Modal dialog that asks which kind of record a new person should become: Kunde, Vertreter or
 * Lieferant. The caller shows it, reads the DialogResult set by the OK or Abbrechen button, and
 * then inspects the internal radio buttons to see which one is checked.
 */
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools.Controls.OKMaskSearch
{
    internal class PersonTypAuswahl : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Returns DialogResult.OK and is the form's AcceptButton, so pressing Enter also confirms
        /// the checked type.
        /// </summary>
        private OKButton OkButton;
        private GroupBox groupBox1;
        /// <summary>
        /// Internal so the caller can read which person type was checked once the dialog closes;
        /// Kunde is checked by default.
        /// </summary>
        internal OKRadioButton Lieferant;
        internal OKRadioButton Vertreter;
        internal OKRadioButton Kunde;
        /// <summary>
        /// Returns DialogResult.Cancel; since the form has no control box, this button is the
        /// visible way to leave without choosing.
        /// </summary>
        private OKButton cancelButton;

        public PersonTypAuswahl()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            this.SuspendLayout();
            this.InitializeComponent();
            // Set after InitializeComponent, so DPI scaling at 96 replaces the Inherit mode chosen
            // by the designer.
            this.AutoScaleDimensions = new SizeF( 96F, 96 );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            // Ends the suspension begun before InitializeComponent without forcing an immediate
            // layout pass.
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung - 
        /// der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
			this.OkButton = new IxvoTia.Wo5.GUITools.OKButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Lieferant = new IxvoTia.Wo5.GUITools.OKRadioButton();
			this.Vertreter = new IxvoTia.Wo5.GUITools.OKRadioButton();
			this.Kunde = new IxvoTia.Wo5.GUITools.OKRadioButton();
			this.cancelButton = new IxvoTia.Wo5.GUITools.OKButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new System.Drawing.Point(42, 138);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(90, 28);
			this.OkButton.TabIndex = 1;
			this.OkButton.Values.Text = "OK";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Lieferant);
			this.groupBox1.Controls.Add(this.Vertreter);
			this.groupBox1.Controls.Add(this.Kunde);
			this.groupBox1.Location = new System.Drawing.Point(14, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(214, 115);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Was soll die neue Person sein?";
			// 
			// Lieferant
			// 
			this.Lieferant.Location = new System.Drawing.Point(59, 78);
			this.Lieferant.Name = "Lieferant";
			this.Lieferant.Size = new System.Drawing.Size(66, 16);
			this.Lieferant.TabIndex = 2;
			this.Lieferant.Values.Text = "Lieferant";
			// 
			// Vertreter
			// 
			this.Vertreter.Location = new System.Drawing.Point(59, 53);
			this.Vertreter.Name = "Vertreter";
			this.Vertreter.Size = new System.Drawing.Size(66, 16);
			this.Vertreter.TabIndex = 1;
			this.Vertreter.Values.Text = "Vertreter";
			// 
			// Kunde
			// 
			this.Kunde.Checked = true;
			this.Kunde.Location = new System.Drawing.Point(59, 28);
			this.Kunde.Name = "Kunde";
			this.Kunde.Size = new System.Drawing.Size(55, 16);
			this.Kunde.TabIndex = 0;
			this.Kunde.Values.Text = "Kunde";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(138, 138);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(90, 28);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Values.Text = "Abbrechen";
			// 
			// PersonTypAuswahl
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(241, 177);
			this.ControlBox = false;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.OkButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PersonTypAuswahl";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Als neue Person anlegen";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

        }
        #endregion
    }
}
