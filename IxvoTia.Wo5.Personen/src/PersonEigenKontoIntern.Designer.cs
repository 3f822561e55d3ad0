using IxvoTia.Wo5.GUITools;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using IxvoTia.Wo5.Constants;
using IxvoTia.OfficeKit.GUIBase.BaseForms;

namespace IxvoTia.Wo5.Personen
{
    public sealed class PersonEigenKontoIntern : Wo5BasisWindow
    {
        private IContainer components = null;
        private OKButton okButton;
        private OKButton cancelButton;
        public GroupBox GrpKonto;
        private OKMaskSearch Konto;
        public GroupBox GrpKontoZusatzdaten;
        private Label LblScheckeinreicherTxtSchluessel;
        private OKTextboxLight ScheckeinreicherTxtSchluessel;
        private Label LblVScheckNr;
        private OKTextboxLight VScheckNr;

        public PersonEigenKontoIntern()
        {
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            LblVScheckNr.ForeColor = Wo5Colors.DescriptionLableForeColor;
            LblScheckeinreicherTxtSchluessel.ForeColor = Wo5Colors.DescriptionLableForeColor;

            Konto._MandatsrefNr.Visible = false;
            Konto.MandatsrefNrLbl.Visible = false;

            Konto._BIC.NextTabControl = GUIHelpers.TabControlTranslator(VScheckNr);
            VScheckNr.MaxLength = 15;
            ScheckeinreicherTxtSchluessel.MaxLength = 5;
        }

        protected override void OnShown(EventArgs e)
        {
            if (Konto.CanFocus)
            {
                Konto.Focus();
            }

            Konto._Beschreibung.TextChanged += new EventHandler(this.SetIsDirty);
            Konto._Inhaber.TextChanged += new EventHandler(this.SetIsDirty);
            Konto._Bank.TextChanged += new EventHandler(this.SetIsDirty);
            Konto._Kontonummer.TextChanged += new EventHandler(this.SetIsDirty);
            Konto._BLZ.TextChanged += new EventHandler(this.SetIsDirty);
            Konto._IBAN.TextChanged += new EventHandler(this.SetIsDirty);
            Konto._BIC.TextChanged += new EventHandler(this.SetIsDirty);
            VScheckNr.TextChanged += new EventHandler(this.SetIsDirty);
            ScheckeinreicherTxtSchluessel.TextChanged += new EventHandler(this.SetIsDirty);
            base.OnShown(e);
        }

        public string Beschreibung
        {
            get { return this.Konto.Beschreibung; }
            set { this.Konto.Beschreibung = value; }
        }

        public string Inhaber
        {
            get { return this.Konto.Inhaber; }
            set { this.Konto.Inhaber = value; }
        }
        public string BLZ
        {
            get { return this.Konto.BLZ; }
            set { this.Konto.BLZ = value; }
        }
        public string Kontonummer
        {
            get { return this.Konto.Kontonummer; }
            set { this.Konto.Kontonummer = value; }
        }
        public string Bank
        {
            get { return this.Konto.Bank; }
            set { this.Konto.Bank = value; }
        }
        public string IBAN
        {
            get { return this.Konto.IBAN; }
            set { this.Konto.IBAN = value; }
        }
        public string BIC
        {
            get { return this.Konto.BIC; }
            set { this.Konto.BIC = value; }
        }

        public string VSchecknummer
        {
            get { return this.VScheckNr.Text; }
            set { this.VScheckNr.Text = value; }
        }

        public string ScheckeinreicherTextSchluessel
        {
            get { return this.ScheckeinreicherTxtSchluessel.Text; }
            set { this.ScheckeinreicherTxtSchluessel.Text = value; }
        }

        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            if (e.Cancel == false)
            {
                System.Text.StringBuilder dieTxtMeldung = new System.Text.StringBuilder();

                if (this.DialogResult == DialogResult.OK)
                {
                    if (this.ConfigIdP != "Grundeinstellung")
                    {

                        if (String.IsNullOrEmpty(this.Konto.Beschreibung))
                        {
                            dieTxtMeldung.Append("Damit ein Konto gespeichert werden kann muß mindestens die Beschreibung eingegeben werden");

                            MessageBox.Show(dieTxtMeldung.ToString(), 
                                            "Hinweis", 
                                            MessageBoxButtons.OK, 
                                            MessageBoxIcon.Information);
                            Control dieFocusControl = null;
                            dieFocusControl = GUIHelpers.TabControlTranslator(Konto._Beschreibung);
                            if (dieFocusControl != null)
                            {
                                dieFocusControl.Focus();
                            }

                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else 
                { 
                    if (this.IsDirty)
                    {
                        dieTxtMeldung.Append("Es sind Änderungen in dem Kontodatensatz gemacht worden, die noch nicht gespeichert wurden.");
                        dieTxtMeldung.Append(Environment.NewLine);
                        dieTxtMeldung.Append(Environment.NewLine);
                        dieTxtMeldung.Append("Wollen Sie wirklich abbrechen?");

                        if (MessageBox.Show(dieTxtMeldung.ToString(),
                                            "Bestätigung",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question, 
                                            MessageBoxDefaultButton.Button2) == DialogResult.No) e.Cancel = true;
                    }
                }
            }
        }

        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new IxvoTia.Wo5.GUITools.OKButton();
            this.cancelButton = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpKonto = new System.Windows.Forms.GroupBox();
            this.Konto = new IxvoTia.Wo5.GUITools.OKMaskSearch();
            this.GrpKontoZusatzdaten = new System.Windows.Forms.GroupBox();
            this.LblScheckeinreicherTxtSchluessel = new System.Windows.Forms.Label();
            this.ScheckeinreicherTxtSchluessel = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.LblVScheckNr = new System.Windows.Forms.Label();
            this.VScheckNr = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.GrpKonto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Konto)).BeginInit();
            this.GrpKontoZusatzdaten.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(482, 18);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 28);
            this.okButton.TabIndex = 2;
            this.okButton.Values.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(482, 52);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 28);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Values.Text = "Abbrechen";
            // 
            // GrpKonto
            // 
            this.GrpKonto.BackColor = System.Drawing.Color.Gainsboro;
            this.GrpKonto.Controls.Add(this.Konto);
            this.GrpKonto.Location = new System.Drawing.Point(12, 12);
            this.GrpKonto.Name = "GrpKonto";
            this.GrpKonto.Padding = new System.Windows.Forms.Padding(15, 15, 10, 15);
            this.GrpKonto.Size = new System.Drawing.Size(458, 242);
            this.GrpKonto.TabIndex = 0;
            this.GrpKonto.TabStop = false;
            this.GrpKonto.Text = "Bankverbindung";
            // 
            // Konto
            // 
            this.Konto.AnredeInKorrespondenz = null;
            this.Konto.Bemerkung = null;
            this.Konto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Konto.Location = new System.Drawing.Point(15, 28);
            this.Konto.ManualInput = false;
            this.Konto.Name = "Konto";
            this.Konto.OrientationMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Orientation.vertical;
            this.Konto.PersonBewertung_FixedChoiceID = 0;
            this.Konto.PersonID = 0;
            this.Konto.PersonPreisGruppe_FixedChoiceID = 0;
            this.Konto.SearchMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Search.All;
            this.Konto.ShowMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Mode.input;
            this.Konto.Size = new System.Drawing.Size(433, 202);
            this.Konto.SuchNotiz = null;
            this.Konto.TabIndex = 0;
            this.Konto.UnsereNummerdort = null;
            this.Konto.ViewMode = IxvoTia.Wo5.GUITools.OKMaskSearch.View.Konto;
            this.Konto.ZahlungsverkehrKontoID = 0;
            // 
            // GrpKontoZusatzdaten
            // 
            this.GrpKontoZusatzdaten.Controls.Add(this.LblScheckeinreicherTxtSchluessel);
            this.GrpKontoZusatzdaten.Controls.Add(this.ScheckeinreicherTxtSchluessel);
            this.GrpKontoZusatzdaten.Controls.Add(this.LblVScheckNr);
            this.GrpKontoZusatzdaten.Controls.Add(this.VScheckNr);
            this.GrpKontoZusatzdaten.Location = new System.Drawing.Point(12, 260);
            this.GrpKontoZusatzdaten.Name = "GrpKontoZusatzdaten";
            this.GrpKontoZusatzdaten.Size = new System.Drawing.Size(458, 92);
            this.GrpKontoZusatzdaten.TabIndex = 1;
            this.GrpKontoZusatzdaten.TabStop = false;
            this.GrpKontoZusatzdaten.Text = "Zusatzdaten";
            // 
            // LblScheckeinreicherTxtSchluessel
            // 
            this.LblScheckeinreicherTxtSchluessel.BackColor = System.Drawing.Color.Transparent;
            this.LblScheckeinreicherTxtSchluessel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblScheckeinreicherTxtSchluessel.Location = new System.Drawing.Point(88, 53);
            this.LblScheckeinreicherTxtSchluessel.Name = "LblScheckeinreicherTxtSchluessel";
            this.LblScheckeinreicherTxtSchluessel.Size = new System.Drawing.Size(203, 19);
            this.LblScheckeinreicherTxtSchluessel.TabIndex = 118;
            this.LblScheckeinreicherTxtSchluessel.Text = "Textschlüssel für Scheckeinreicher:";
            this.LblScheckeinreicherTxtSchluessel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ScheckeinreicherTxtSchluessel
            // 
            this.ScheckeinreicherTxtSchluessel.Chars_Allowed = "";
            this.ScheckeinreicherTxtSchluessel.Location = new System.Drawing.Point(297, 53);
            this.ScheckeinreicherTxtSchluessel.MarkTextOnEnter = true;
            this.ScheckeinreicherTxtSchluessel.Name = "ScheckeinreicherTxtSchluessel";
            this.ScheckeinreicherTxtSchluessel.ProvidedInfo = "";
            this.ScheckeinreicherTxtSchluessel.Size = new System.Drawing.Size(146, 20);
            this.ScheckeinreicherTxtSchluessel.TabIndex = 1;
            this.ScheckeinreicherTxtSchluessel.TabOnEnterKey = true;
            // 
            // LblVScheckNr
            // 
            this.LblVScheckNr.BackColor = System.Drawing.Color.Transparent;
            this.LblVScheckNr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblVScheckNr.Location = new System.Drawing.Point(53, 27);
            this.LblVScheckNr.Name = "LblVScheckNr";
            this.LblVScheckNr.Size = new System.Drawing.Size(238, 19);
            this.LblVScheckNr.TabIndex = 116;
            this.LblVScheckNr.Text = "aktuelle VScheckNr.:";
            this.LblVScheckNr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // VScheckNr
            // 
            this.VScheckNr.Chars_Allowed = "";
            this.VScheckNr.Location = new System.Drawing.Point(297, 27);
            this.VScheckNr.MarkTextOnEnter = true;
            this.VScheckNr.Name = "VScheckNr";
            this.VScheckNr.ProvidedInfo = "";
            this.VScheckNr.Size = new System.Drawing.Size(146, 20);
            this.VScheckNr.TabIndex = 0;
            this.VScheckNr.TabOnEnterKey = true;
            // 
            // PersonEigenKontoIntern
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(584, 369);
            this.Controls.Add(this.GrpKontoZusatzdaten);
            this.Controls.Add(this.GrpKonto);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PersonEigenKontoIntern";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Eigenes Konto";
            this.GrpKonto.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Konto)).EndInit();
            this.GrpKontoZusatzdaten.ResumeLayout(false);
            this.GrpKontoZusatzdaten.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
