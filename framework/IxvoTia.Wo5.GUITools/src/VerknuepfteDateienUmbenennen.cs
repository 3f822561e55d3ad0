/*
 * Modal rename dialog: the caller fills the public lblAlterNameInfo and NeuerName before
 * ShowDialog and reads NeuerName.Text back when the result is OK. The OK and Cancel buttons set
 * that result and are bound to Enter and Escape through AcceptButton and CancelButton.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Class to show a dialog where you can enter a new filename.
    /// </summary>
    public sealed class VerknuepfteDateienUmbenennen : KryptonForm
    {
        #region Fields

        private IContainer components = null;

        private OKButton BtnOk;

        private OKButton BtnCancel;

        private OKLabel lblNeuerName;

        public OKLabel lblAlterNameInfo;

        public OKTextbox NeuerName;

        private OKLabel lblAlterName;

        #endregion Fields

        #region Constructors

        /// <summary>Constructor.</summary>
        public VerknuepfteDateienUmbenennen()
            : base()
        {
            SuspendLayout();

            InitializeComponent();

            // Need to scale the control for the initial running display
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            // Set after InitializeComponent, so it overrides the Inherit mode assigned there;
            // layout stays suspended around both steps.
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            ResumeLayout(false);
        }

        #endregion Constructors

        #region Protected

        /// <summary>
        /// Releases the unmanaged resources used by the
        /// <see cref="T:System.ComponentModel.Component"/> and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only
        ///   unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected

        #region Private

        /// <summary>
        /// Positions and sizes are fixed pixel values at 96 DPI; NeuerName has TabIndex 0, so it
        /// receives focus first, and the old-name label trims long names with an ellipsis.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnOk = new OKButton();
            this.BtnCancel = new OKButton();
            this.lblAlterName = new OKLabel();
            this.lblAlterNameInfo = new OKLabel();
            this.lblNeuerName = new OKLabel();
            this.NeuerName = new OKTextbox();
            this.SuspendLayout();
            // 
            // BtnOk
            // 
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(343, 128);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(90, 28);
            this.BtnOk.TabIndex = 1;
            this.BtnOk.Values.Text = "OK";
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(439, 128);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // lblAlterName
            // 
            this.lblAlterName.AutoSize = false;
            this.lblAlterName.Location = new System.Drawing.Point(12, 43);
            this.lblAlterName.Name = "lblAlterName";
            this.lblAlterName.Size = new System.Drawing.Size(114, 25);
            this.lblAlterName.TabIndex = 5;
            this.lblAlterName.TabStop = false;
            this.lblAlterName.Values.Text = "Alter Dateiname:";
            // 
            // lblAlterNameInfo
            // 
            this.lblAlterNameInfo.AutoSize = false;
            this.lblAlterNameInfo.Location = new System.Drawing.Point(123, 43);
            this.lblAlterNameInfo.Name = "lblAlterNameInfo";
            this.lblAlterNameInfo.Size = new System.Drawing.Size(406, 25);
            this.lblAlterNameInfo.StateCommon.ShortText.Trim = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteTextTrim.EllipsisCharacter;
            this.lblAlterNameInfo.TabIndex = 4;
            this.lblAlterNameInfo.TabStop = false;
            this.lblAlterNameInfo.Values.Text = "alter Dateiname...";
            // 
            // lblNeuerName
            // 
            this.lblNeuerName.AutoSize = false;
            this.lblNeuerName.Location = new System.Drawing.Point(12, 74);
            this.lblNeuerName.Name = "lblNeuerName";
            this.lblNeuerName.Size = new System.Drawing.Size(114, 25);
            this.lblNeuerName.TabIndex = 3;
            this.lblNeuerName.TabStop = false;
            this.lblNeuerName.Values.Text = "Neuer Dateiname:";
            // 
            // NeuerName
            // 
            this.NeuerName.Chars_Allowed = "";
            this.NeuerName.Location = new System.Drawing.Point(123, 79);
            this.NeuerName.MarkTextOnEnter = true;
            this.NeuerName.Name = "NeuerName";
            this.NeuerName.ProvidedInfo = "";
            this.NeuerName.Size = new System.Drawing.Size(406, 20);
            this.NeuerName.TabIndex = 0;
            this.NeuerName.TabOnEnterKey = true;
            // 
            // VerknuepfteDateienUmbenennen
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(541, 168);
            this.Controls.Add(this.lblAlterName);
            this.Controls.Add(this.NeuerName);
            this.Controls.Add(this.lblNeuerName);
            this.Controls.Add(this.lblAlterNameInfo);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.BtnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VerknuepfteDateienUmbenennen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dateinamen umbenennen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Private
    }
}
