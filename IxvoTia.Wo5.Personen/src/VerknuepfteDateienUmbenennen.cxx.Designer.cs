using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Personen
{
    partial class VerknuepfteDateienUmbenennen
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnOk = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.lblAlterNameInfo = new IxvoTia.Wo5.GUITools.OKLabel();
            this.lblNeuerName = new IxvoTia.Wo5.GUITools.OKLabel();
            this.NeuerName = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.lblAlterName = new IxvoTia.Wo5.GUITools.OKLabel();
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

        #endregion

        private OKButton BtnOk;
        private OKButton BtnCancel;
        private OKLabel lblNeuerName;
        public OKLabel lblAlterNameInfo;
        public OKTextbox NeuerName;
        private OKLabel lblAlterName;
    }
}
