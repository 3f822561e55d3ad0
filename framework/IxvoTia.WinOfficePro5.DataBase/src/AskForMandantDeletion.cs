/*
 * Builds a fixed-size modal dialog that asks how a mandant should be deleted and offers a checkbox
 * for also deleting the related data. OK and Cancel return DialogResult.OK and
 * DialogResult.Cancel, and Enter and Escape trigger the same buttons. The group box and checkbox
 * are public, so the caller can read the checkbox state after the dialog closes.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase
{
    public sealed class AskForMandantDeletion : KryptonForm
    {
        #region  Vom Windows Form-Designer generierter Code
        public AskForMandantDeletion() : base()
        {
            SuspendLayout();
            //Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();
            //Fügen Sie Initialisierungen nach dem InitializeComponent()-Aufruf hinzu
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            // Passing false skips an immediate layout pass, because InitializeComponent already
            // ended with PerformLayout.
            ResumeLayout(false);

        }

        //Das Formular überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose, not from the
            // finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //Für den Windows Form-Designer ist die folgende Prozedur erforderlich
        //Sie kann mit dem Windows Form-Designer modifiziert werden.
        //Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.GroupBox GrpDatenLoeschen;
        /// <summary>
        /// Public so the caller can read whether the related data should also be deleted.
        /// </summary>
        public Wo5.GUITools.OKCheckBox ChDatenLoeschen;
        private System.Windows.Forms.Label LblInfo;
        private Wo5.GUITools.OKButton BtnCancel;
        private Wo5.GUITools.OKButton BtnOk;
        private System.Windows.Forms.Label lbDatenLoeschen;

        //Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich
        //Sie kann mit dem Windows Form-Designer modifiziert werden.
        //Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AskForMandantDeletion));
            this.GrpDatenLoeschen = new System.Windows.Forms.GroupBox();
            this.lbDatenLoeschen = new System.Windows.Forms.Label();
            this.ChDatenLoeschen = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.LblInfo = new System.Windows.Forms.Label();
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnOk = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpDatenLoeschen.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrpDatenLoeschen
            // 
            this.GrpDatenLoeschen.Controls.Add(this.lbDatenLoeschen);
            this.GrpDatenLoeschen.Controls.Add(this.ChDatenLoeschen);
            this.GrpDatenLoeschen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.GrpDatenLoeschen.Location = new System.Drawing.Point(11, 43);
            this.GrpDatenLoeschen.Name = "GrpDatenLoeschen";
            this.GrpDatenLoeschen.Size = new System.Drawing.Size(381, 166);
            this.GrpDatenLoeschen.TabIndex = 10;
            this.GrpDatenLoeschen.TabStop = false;
            this.GrpDatenLoeschen.Text = "Zugehörige Daten löschen";
            // 
            // lbDatenLoeschen
            // 
            this.lbDatenLoeschen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbDatenLoeschen.Location = new System.Drawing.Point(16, 34);
            this.lbDatenLoeschen.Name = "lbDatenLoeschen";
            this.lbDatenLoeschen.Size = new System.Drawing.Size(359, 79);
            this.lbDatenLoeschen.TabIndex = 1;
            this.lbDatenLoeschen.Text = resources.GetString("lbDatenLoeschen.Text");
            // 
            // ChDatenLoeschen
            // 
            this.ChDatenLoeschen.Location = new System.Drawing.Point(19, 129);
            this.ChDatenLoeschen.Name = "ChDatenLoeschen";
            this.ChDatenLoeschen.Size = new System.Drawing.Size(275, 16);
            this.ChDatenLoeschen.TabIndex = 0;
            this.ChDatenLoeschen.Values.Text = "Die zugehörigen Daten sollen mitgelöscht werden.";
            // 
            // LblInfo
            // 
            this.LblInfo.AutoSize = true;
            this.LblInfo.Location = new System.Drawing.Point(12, 12);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new System.Drawing.Size(191, 13);
            this.LblInfo.TabIndex = 14;
            this.LblInfo.Text = "Wie soll der Mandant gelöscht werden:";
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(302, 223);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 13;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // BtnOk
            // 
            this.BtnOk.DialogResult = DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(206, 223);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(90, 28);
            this.BtnOk.TabIndex = 12;
            this.BtnOk.Values.Text = "OK";
            // 
            // AskForMandantDeletion
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(404, 263);
            this.Controls.Add(this.GrpDatenLoeschen);
            this.Controls.Add(this.LblInfo);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AskForMandantDeletion";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mandanten löschen";
            this.GrpDatenLoeschen.ResumeLayout(false);
            this.GrpDatenLoeschen.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
