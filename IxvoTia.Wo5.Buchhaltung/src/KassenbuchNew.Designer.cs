using static IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo;
using IxvoTia.OfficeKit.Plugin;


namespace IxvoTia.Wo5.Buchhaltung
{
    sealed partial class KassenbuchNew
    {
        #region Windows Form Designer generated code
        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LblInfo = new System.Windows.Forms.Label();
            this.GrpAnfangsdatum = new System.Windows.Forms.GroupBox();
            this.ChLastYear = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.CmbMonat = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.OpAndererMonat = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.OpAktuellerMonat = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.OpLetzterMonat = new IxvoTia.Wo5.GUITools.OKRadioButton();
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnOk = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpAnfangsdatum.SuspendLayout();
            this.SuspendLayout();
            // 
            // LblInfo
            // 
            this.LblInfo.AutoSize = true;
            this.LblInfo.Location = new System.Drawing.Point(13, 13);
            this.LblInfo.Name = "LblInfo";
            this.LblInfo.Size = new System.Drawing.Size(236, 13);
            this.LblInfo.TabIndex = 9;
            this.LblInfo.Text = "Anfangsdatum für das neue offene Laden-Kassenbuch wählen";
            // 
            // GrpAnfangsdatum
            // 
            this.GrpAnfangsdatum.Controls.Add(this.ChLastYear);
            this.GrpAnfangsdatum.Controls.Add(this.CmbMonat);
            this.GrpAnfangsdatum.Controls.Add(this.OpAndererMonat);
            this.GrpAnfangsdatum.Controls.Add(this.OpAktuellerMonat);
            this.GrpAnfangsdatum.Controls.Add(this.OpLetzterMonat);
            this.GrpAnfangsdatum.Location = new System.Drawing.Point(12, 45);
            this.GrpAnfangsdatum.Name = "GrpAnfangsdatum";
            this.GrpAnfangsdatum.Size = new System.Drawing.Size(350, 168);
            this.GrpAnfangsdatum.TabIndex = 0;
            this.GrpAnfangsdatum.TabStop = false;
            this.GrpAnfangsdatum.Text = "Anfangsdatum";
            // 
            // ChLastYear
            // 
            this.ChLastYear.Location = new System.Drawing.Point(241, 132);
            this.ChLastYear.Name = "ChLastYear";
            this.ChLastYear.Size = new System.Drawing.Size(81, 16);
            this.ChLastYear.TabIndex = 4;
            this.ChLastYear.Values.Text = "letztes Jahr";
            this.ChLastYear.Visible = false;
            // 
            // CmbMonat
            // 
            this.CmbMonat.AlwaysActive = false;
            this.CmbMonat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbMonat.DropDownWidth = 132;
            this.CmbMonat.FormattingEnabled = false;
            this.CmbMonat.Items.AddRange(new object[] {
            "Januar",
            "Februar",
            "März",
            "April",
            "Mai",
            "Juni",
            "Juli",
            "August",
            "September",
            "Oktober",
            "November",
            "Dezember"});
            this.CmbMonat.Location = new System.Drawing.Point(102, 128);
            this.CmbMonat.MarkTextOnEnter = true;
            this.CmbMonat.Name = "CmbMonat";
            this.CmbMonat.ProvidedInfo = "";
            this.CmbMonat.ShowEditButton = false;
            this.CmbMonat.Size = new System.Drawing.Size(133, 20);
            this.CmbMonat.TabIndex = 3;
            this.CmbMonat.TabOnEnterKey = true;
            this.CmbMonat.Visible = false;
            // 
            // OpAndererMonat
            // 
            this.OpAndererMonat.Location = new System.Drawing.Point(85, 106);
            this.OpAndererMonat.Name = "OpAndererMonat";
            this.OpAndererMonat.Size = new System.Drawing.Size(96, 16);
            this.OpAndererMonat.TabIndex = 2;
            this.OpAndererMonat.Values.Text = "anderer Monat";
            // 
            // OpAktuellerMonat
            // 
            this.OpAktuellerMonat.Location = new System.Drawing.Point(85, 37);
            this.OpAktuellerMonat.Name = "OpAktuellerMonat";
            this.OpAktuellerMonat.Size = new System.Drawing.Size(100, 16);
            this.OpAktuellerMonat.TabIndex = 0;
            this.OpAktuellerMonat.Values.Text = "aktueller Monat";
            // 
            // OpLetzterMonat
            // 
            this.OpLetzterMonat.Location = new System.Drawing.Point(85, 59);
            this.OpLetzterMonat.Name = "OpLetzterMonat";
            this.OpLetzterMonat.Size = new System.Drawing.Size(88, 16);
            this.OpLetzterMonat.TabIndex = 1;
            this.OpLetzterMonat.Values.Text = "letzter Monat";
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(272, 225);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // BtnOk
            // 
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(176, 225);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(90, 28);
            this.BtnOk.TabIndex = 1;
            this.BtnOk.Values.Text = "OK";
            // 
            // KassenbuchNew
            // 
            this.AcceptButton = this.BtnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(374, 263);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.LblInfo);
            this.Controls.Add(this.GrpAnfangsdatum);
            this.Controls.Add(this.BtnCancel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KassenbuchNew";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Neues Kassenbuch";
            this.GrpAnfangsdatum.ResumeLayout(false);
            this.GrpAnfangsdatum.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label LblInfo;
        private System.Windows.Forms.GroupBox GrpAnfangsdatum;
        private GUITools.OKButton BtnCancel;
        private GUITools.OKButton BtnOk;
        public GUITools.OKRadioButton OpAktuellerMonat;
        public GUITools.OKRadioButton OpAndererMonat;
        public GUITools.OKRadioButton OpLetzterMonat;
        public GUITools.OKCombobox CmbMonat;
        public GUITools.OKCheckBox ChLastYear;
    }
}
