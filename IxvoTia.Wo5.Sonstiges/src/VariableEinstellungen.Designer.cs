namespace IxvoTia.Wo5.Sonstiges
{
    public sealed class VariableEinstellungen : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
            if (disposing)
            {
                PCS = null;
            }
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.GrpUeberschriften = new System.Windows.Forms.GroupBox();
            this.lblGesamtsumme = new System.Windows.Forms.Label();
            this.lblBerechnungswert = new System.Windows.Forms.Label();
            this.lblEinzelpreis = new System.Windows.Forms.Label();
            this.lblAnzahl = new System.Windows.Forms.Label();
            this.lblBeschreibungstext = new System.Windows.Forms.Label();
            this.lblDatumseingaben = new System.Windows.Forms.Label();
            this.lblSpalte6 = new System.Windows.Forms.Label();
            this.lblSpalte5 = new System.Windows.Forms.Label();
            this.lblSpalte4 = new System.Windows.Forms.Label();
            this.lblSpalte3 = new System.Windows.Forms.Label();
            this.Gesamtsumme = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.Berechnungswert = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.Einzelpreis = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.Anzahl = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.Beschreibungstext = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.lblSpalte2 = new System.Windows.Forms.Label();
            this.lblSpalte1 = new System.Windows.Forms.Label();
            this.Datumseingaben = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.GrpOperatoren = new System.Windows.Forms.GroupBox();
            this.Formel = new IxvoTia.Wo5.GUITools.OKLabel();
            this.lblRechenoperator2 = new System.Windows.Forms.Label();
            this.Rechenoperator2 = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.Rechenoperator1 = new IxvoTia.Wo5.GUITools.OKCombobox();
            this.lblRechenoperator1 = new System.Windows.Forms.Label();
            this.BtnCancel = new IxvoTia.Wo5.GUITools.OKButton();
            this.BtnOk = new IxvoTia.Wo5.GUITools.OKButton();
            this.GrpUeberschriften.SuspendLayout();
            this.GrpOperatoren.SuspendLayout();
            this.SuspendLayout();
            // 
            // GrpUeberschriften
            // 
            this.GrpUeberschriften.Controls.Add(this.lblGesamtsumme);
            this.GrpUeberschriften.Controls.Add(this.lblBerechnungswert);
            this.GrpUeberschriften.Controls.Add(this.lblEinzelpreis);
            this.GrpUeberschriften.Controls.Add(this.lblAnzahl);
            this.GrpUeberschriften.Controls.Add(this.lblBeschreibungstext);
            this.GrpUeberschriften.Controls.Add(this.lblDatumseingaben);
            this.GrpUeberschriften.Controls.Add(this.lblSpalte6);
            this.GrpUeberschriften.Controls.Add(this.lblSpalte5);
            this.GrpUeberschriften.Controls.Add(this.lblSpalte4);
            this.GrpUeberschriften.Controls.Add(this.lblSpalte3);
            this.GrpUeberschriften.Controls.Add(this.Gesamtsumme);
            this.GrpUeberschriften.Controls.Add(this.Berechnungswert);
            this.GrpUeberschriften.Controls.Add(this.Einzelpreis);
            this.GrpUeberschriften.Controls.Add(this.Anzahl);
            this.GrpUeberschriften.Controls.Add(this.Beschreibungstext);
            this.GrpUeberschriften.Controls.Add(this.lblSpalte2);
            this.GrpUeberschriften.Controls.Add(this.lblSpalte1);
            this.GrpUeberschriften.Controls.Add(this.Datumseingaben);
            this.GrpUeberschriften.Location = new System.Drawing.Point(14, 156);
            this.GrpUeberschriften.Name = "GrpUeberschriften";
            this.GrpUeberschriften.Size = new System.Drawing.Size(452, 190);
            this.GrpUeberschriften.TabIndex = 1;
            this.GrpUeberschriften.TabStop = false;
            this.GrpUeberschriften.Text = "Spalten-Überschriften";
            // 
            // lblGesamtsumme
            // 
            this.lblGesamtsumme.Location = new System.Drawing.Point(315, 155);
            this.lblGesamtsumme.Name = "lblGesamtsumme";
            this.lblGesamtsumme.Size = new System.Drawing.Size(131, 20);
            this.lblGesamtsumme.TabIndex = 19;
            this.lblGesamtsumme.Text = "Gesamtsumme";
            this.lblGesamtsumme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBerechnungswert
            // 
            this.lblBerechnungswert.Location = new System.Drawing.Point(315, 129);
            this.lblBerechnungswert.Name = "lblBerechnungswert";
            this.lblBerechnungswert.Size = new System.Drawing.Size(131, 20);
            this.lblBerechnungswert.TabIndex = 18;
            this.lblBerechnungswert.Text = "Berechnungswert";
            this.lblBerechnungswert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEinzelpreis
            // 
            this.lblEinzelpreis.Location = new System.Drawing.Point(315, 103);
            this.lblEinzelpreis.Name = "lblEinzelpreis";
            this.lblEinzelpreis.Size = new System.Drawing.Size(131, 20);
            this.lblEinzelpreis.TabIndex = 17;
            this.lblEinzelpreis.Text = "Einzelpreis";
            this.lblEinzelpreis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAnzahl
            // 
            this.lblAnzahl.Location = new System.Drawing.Point(315, 77);
            this.lblAnzahl.Name = "lblAnzahl";
            this.lblAnzahl.Size = new System.Drawing.Size(131, 20);
            this.lblAnzahl.TabIndex = 16;
            this.lblAnzahl.Text = "Anzahl";
            this.lblAnzahl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBeschreibungstext
            // 
            this.lblBeschreibungstext.Location = new System.Drawing.Point(315, 51);
            this.lblBeschreibungstext.Name = "lblBeschreibungstext";
            this.lblBeschreibungstext.Size = new System.Drawing.Size(131, 20);
            this.lblBeschreibungstext.TabIndex = 15;
            this.lblBeschreibungstext.Text = "Beschreibungstext";
            this.lblBeschreibungstext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDatumseingaben
            // 
            this.lblDatumseingaben.Location = new System.Drawing.Point(315, 25);
            this.lblDatumseingaben.Name = "lblDatumseingaben";
            this.lblDatumseingaben.Size = new System.Drawing.Size(131, 20);
            this.lblDatumseingaben.TabIndex = 14;
            this.lblDatumseingaben.Text = "Datumseingaben";
            this.lblDatumseingaben.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSpalte6
            // 
            this.lblSpalte6.Location = new System.Drawing.Point(7, 155);
            this.lblSpalte6.Name = "lblSpalte6";
            this.lblSpalte6.Size = new System.Drawing.Size(66, 20);
            this.lblSpalte6.TabIndex = 13;
            this.lblSpalte6.Text = "Spalte6:";
            this.lblSpalte6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSpalte5
            // 
            this.lblSpalte5.Location = new System.Drawing.Point(7, 129);
            this.lblSpalte5.Name = "lblSpalte5";
            this.lblSpalte5.Size = new System.Drawing.Size(66, 20);
            this.lblSpalte5.TabIndex = 12;
            this.lblSpalte5.Text = "Spalte5:";
            this.lblSpalte5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSpalte4
            // 
            this.lblSpalte4.Location = new System.Drawing.Point(7, 103);
            this.lblSpalte4.Name = "lblSpalte4";
            this.lblSpalte4.Size = new System.Drawing.Size(66, 20);
            this.lblSpalte4.TabIndex = 11;
            this.lblSpalte4.Text = "Spalte4:";
            this.lblSpalte4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSpalte3
            // 
            this.lblSpalte3.Location = new System.Drawing.Point(7, 77);
            this.lblSpalte3.Name = "lblSpalte3";
            this.lblSpalte3.Size = new System.Drawing.Size(66, 20);
            this.lblSpalte3.TabIndex = 10;
            this.lblSpalte3.Text = "Spalte3:";
            this.lblSpalte3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Gesamtsumme
            // 
            this.Gesamtsumme.Chars_Allowed = "";
            this.Gesamtsumme.Location = new System.Drawing.Point(79, 155);
            this.Gesamtsumme.MarkTextOnEnter = true;
            this.Gesamtsumme.Name = "Gesamtsumme";
            this.Gesamtsumme.PCS = null;
            this.Gesamtsumme.ProvidedInfo = "";
            this.Gesamtsumme.Size = new System.Drawing.Size(230, 20);
            this.Gesamtsumme.TabIndex = 5;
            this.Gesamtsumme.TabOnEnterKey = true;
            // 
            // Berechnungswert
            // 
            this.Berechnungswert.Chars_Allowed = "";
            this.Berechnungswert.Location = new System.Drawing.Point(79, 129);
            this.Berechnungswert.MarkTextOnEnter = true;
            this.Berechnungswert.Name = "Berechnungswert";
            this.Berechnungswert.PCS = null;
            this.Berechnungswert.ProvidedInfo = "";
            this.Berechnungswert.Size = new System.Drawing.Size(230, 20);
            this.Berechnungswert.TabIndex = 4;
            this.Berechnungswert.TabOnEnterKey = true;
            // 
            // Einzelpreis
            // 
            this.Einzelpreis.Chars_Allowed = "";
            this.Einzelpreis.Location = new System.Drawing.Point(79, 103);
            this.Einzelpreis.MarkTextOnEnter = true;
            this.Einzelpreis.Name = "Einzelpreis";
            this.Einzelpreis.PCS = null;
            this.Einzelpreis.ProvidedInfo = "";
            this.Einzelpreis.Size = new System.Drawing.Size(230, 20);
            this.Einzelpreis.TabIndex = 3;
            this.Einzelpreis.TabOnEnterKey = true;
            // 
            // Anzahl
            // 
            this.Anzahl.Chars_Allowed = "";
            this.Anzahl.Location = new System.Drawing.Point(79, 77);
            this.Anzahl.MarkTextOnEnter = true;
            this.Anzahl.Name = "Anzahl";
            this.Anzahl.PCS = null;
            this.Anzahl.ProvidedInfo = "";
            this.Anzahl.Size = new System.Drawing.Size(230, 20);
            this.Anzahl.TabIndex = 2;
            this.Anzahl.TabOnEnterKey = true;
            // 
            // Beschreibungstext
            // 
            this.Beschreibungstext.Chars_Allowed = "";
            this.Beschreibungstext.Location = new System.Drawing.Point(79, 51);
            this.Beschreibungstext.MarkTextOnEnter = true;
            this.Beschreibungstext.Name = "Beschreibungstext";
            this.Beschreibungstext.PCS = null;
            this.Beschreibungstext.ProvidedInfo = "";
            this.Beschreibungstext.Size = new System.Drawing.Size(230, 20);
            this.Beschreibungstext.TabIndex = 1;
            this.Beschreibungstext.TabOnEnterKey = true;
            // 
            // lblSpalte2
            // 
            this.lblSpalte2.Location = new System.Drawing.Point(7, 51);
            this.lblSpalte2.Name = "lblSpalte2";
            this.lblSpalte2.Size = new System.Drawing.Size(66, 20);
            this.lblSpalte2.TabIndex = 4;
            this.lblSpalte2.Text = "Spalte2:";
            this.lblSpalte2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSpalte1
            // 
            this.lblSpalte1.Location = new System.Drawing.Point(7, 25);
            this.lblSpalte1.Name = "lblSpalte1";
            this.lblSpalte1.Size = new System.Drawing.Size(66, 20);
            this.lblSpalte1.TabIndex = 3;
            this.lblSpalte1.Text = "Spalte1:";
            this.lblSpalte1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Datumseingaben
            // 
            this.Datumseingaben.Chars_Allowed = "";
            this.Datumseingaben.Location = new System.Drawing.Point(79, 25);
            this.Datumseingaben.MarkTextOnEnter = true;
            this.Datumseingaben.Name = "Datumseingaben";
            this.Datumseingaben.PCS = null;
            this.Datumseingaben.ProvidedInfo = "";
            this.Datumseingaben.Size = new System.Drawing.Size(230, 20);
            this.Datumseingaben.TabIndex = 0;
            this.Datumseingaben.TabOnEnterKey = true;
            // 
            // GrpOperatoren
            // 
            this.GrpOperatoren.Controls.Add(this.Formel);
            this.GrpOperatoren.Controls.Add(this.lblRechenoperator2);
            this.GrpOperatoren.Controls.Add(this.Rechenoperator2);
            this.GrpOperatoren.Controls.Add(this.Rechenoperator1);
            this.GrpOperatoren.Controls.Add(this.lblRechenoperator1);
            this.GrpOperatoren.Location = new System.Drawing.Point(12, 12);
            this.GrpOperatoren.Name = "GrpOperatoren";
            this.GrpOperatoren.Size = new System.Drawing.Size(452, 125);
            this.GrpOperatoren.TabIndex = 0;
            this.GrpOperatoren.TabStop = false;
            this.GrpOperatoren.Text = "Rechenoperatoren";
            // 
            // Formel
            // 
            this.Formel.AutoSize = false;
            this.Formel.Location = new System.Drawing.Point(6, 19);
            this.Formel.Name = "Formel";
            this.Formel.Size = new System.Drawing.Size(440, 25);
            this.Formel.StateCommon.ShortText.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.Formel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Formel.TabIndex = 3;
            this.Formel.TabStop = false;
            this.Formel.Values.Text = "[Spalte3] Rechenoperator1 ([Spalte4) Rechenoperator2 [Spalte5]) = [Spalte6]";
            // 
            // lblRechenoperator2
            // 
            this.lblRechenoperator2.Location = new System.Drawing.Point(61, 88);
            this.lblRechenoperator2.Name = "lblRechenoperator2";
            this.lblRechenoperator2.Size = new System.Drawing.Size(123, 20);
            this.lblRechenoperator2.TabIndex = 2;
            this.lblRechenoperator2.Text = "Rechenoperator2:";
            this.lblRechenoperator2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Rechenoperator2
            // 
            this.Rechenoperator2.AlwaysActive = false;
            this.Rechenoperator2.DropDownWidth = 120;
            this.Rechenoperator2.FormattingEnabled = false;
            this.Rechenoperator2.Location = new System.Drawing.Point(190, 88);
            this.Rechenoperator2.MarkTextOnEnter = true;
            this.Rechenoperator2.Name = "Rechenoperator2";
            this.Rechenoperator2.PCS = null;
            this.Rechenoperator2.ProvidedInfo = "";
            this.Rechenoperator2.ShowEditButton = false;
            this.Rechenoperator2.Size = new System.Drawing.Size(121, 21);
            this.Rechenoperator2.TabIndex = 1;
            this.Rechenoperator2.TabOnEnterKey = true;
            // 
            // Rechenoperator1
            // 
            this.Rechenoperator1.AlwaysActive = false;
            this.Rechenoperator1.DropDownWidth = 120;
            this.Rechenoperator1.FormattingEnabled = false;
            this.Rechenoperator1.Location = new System.Drawing.Point(190, 62);
            this.Rechenoperator1.MarkTextOnEnter = true;
            this.Rechenoperator1.Name = "Rechenoperator1";
            this.Rechenoperator1.PCS = null;
            this.Rechenoperator1.ProvidedInfo = "";
            this.Rechenoperator1.ShowEditButton = false;
            this.Rechenoperator1.Size = new System.Drawing.Size(121, 21);
            this.Rechenoperator1.TabIndex = 0;
            this.Rechenoperator1.TabOnEnterKey = true;
            // 
            // lblRechenoperator1
            // 
            this.lblRechenoperator1.Location = new System.Drawing.Point(61, 62);
            this.lblRechenoperator1.Name = "lblRechenoperator1";
            this.lblRechenoperator1.Size = new System.Drawing.Size(123, 20);
            this.lblRechenoperator1.TabIndex = 0;
            this.lblRechenoperator1.Text = "Rechenoperator1:";
            this.lblRechenoperator1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnCancel
            // 
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(376, 357);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(90, 28);
            this.BtnCancel.TabIndex = 3;
            this.BtnCancel.Values.Text = "Abbrechen";
            // 
            // BtnOk
            // 
            this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnOk.Location = new System.Drawing.Point(280, 357);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(90, 28);
            this.BtnOk.TabIndex = 2;
            this.BtnOk.Values.Text = "OK";
            // 
            // VariableEinstellungen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(476, 395);
            this.Controls.Add(this.GrpUeberschriften);
            this.Controls.Add(this.GrpOperatoren);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VariableEinstellungen";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Variable Einstellungen";
            this.GrpUeberschriften.ResumeLayout(false);
            this.GrpUeberschriften.PerformLayout();
            this.GrpOperatoren.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        public IxvoTia.Wo5.GUITools.OKTextbox Gesamtsumme;
        public IxvoTia.Wo5.GUITools.OKTextbox Berechnungswert;
        public IxvoTia.Wo5.GUITools.OKTextbox Einzelpreis;
        public IxvoTia.Wo5.GUITools.OKTextbox Anzahl;
        public IxvoTia.Wo5.GUITools.OKTextbox Beschreibungstext;
        public IxvoTia.Wo5.GUITools.OKTextbox Datumseingaben;
        private System.Windows.Forms.GroupBox GrpUeberschriften;
        private System.Windows.Forms.GroupBox GrpOperatoren;
        private IxvoTia.Wo5.GUITools.OKButton BtnCancel;
        private IxvoTia.Wo5.GUITools.OKButton BtnOk;
        private IxvoTia.Wo5.GUITools.OKLabel Formel;
        private System.Windows.Forms.Label lblRechenoperator2;
        public IxvoTia.Wo5.GUITools.OKCombobox Rechenoperator2;
        public IxvoTia.Wo5.GUITools.OKCombobox Rechenoperator1;
        private System.Windows.Forms.Label lblRechenoperator1;
        private System.Windows.Forms.Label lblSpalte1;
        private System.Windows.Forms.Label lblSpalte2;
        private System.Windows.Forms.Label lblSpalte6;
        private System.Windows.Forms.Label lblSpalte5;
        private System.Windows.Forms.Label lblSpalte4;
        private System.Windows.Forms.Label lblSpalte3;
        private System.Windows.Forms.Label lblDatumseingaben;
        private System.Windows.Forms.Label lblGesamtsumme;
        private System.Windows.Forms.Label lblBerechnungswert;
        private System.Windows.Forms.Label lblEinzelpreis;
        private System.Windows.Forms.Label lblAnzahl;
        private System.Windows.Forms.Label lblBeschreibungstext;
    

        #endregion

        private System.Data.DataTable dtOperator1;
        private System.Data.DataTable dtOperator2;

        private const string sqlSelect =
           "SELECT TFreieBerechnungsListeOperator_FixedChoice.FreieBerechnungsListeOperator_FixedChoiceID, TFreieBerechnungsListeOperator_FixedChoice.Bezeichnung" +
           " FROM TFreieBerechnungsListeOperator_FixedChoice" +
           " WHERE (((TFreieBerechnungsListeOperator_FixedChoice.Geloescht)=False))" +
           " ORDER BY TFreieBerechnungsListeOperator_FixedChoice.Bezeichnung;";

        public IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS { get; private set; }

        public VariableEinstellungen()
        {
            this.SuspendLayout();
            this.InitializeComponent();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ResumeLayout(false);

            lblSpalte1.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
            lblSpalte2.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;

            Datumseingaben.MaxLength = 30;
            Beschreibungstext.MaxLength = 30;
            Anzahl.MaxLength = 30;
            Einzelpreis.MaxLength = 30;
            Berechnungswert.MaxLength = 30;
            Gesamtsumme.MaxLength = 30;
        }

        public VariableEinstellungen(IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle PCS) : this()
        {
            this.PCS = PCS;
            CustomSettings();
        }

        private void CustomSettings()
        {
            GrpOperatoren.BackColor = this.PCS.Hell;
            GrpUeberschriften.BackColor = this.PCS.Hell;
            this.BackColor = this.PCS.Hell;
            this.StateCommon.Back.Color1 = this.PCS.Hell;

            GUITools.StyleHelper.ActiveStyle(Rechenoperator1, PCS);
            GUITools.StyleHelper.ActiveStyle(Rechenoperator2, PCS);
            GUITools.StyleHelper.ActiveStyle(Datumseingaben, PCS);
            GUITools.StyleHelper.ActiveStyle(Beschreibungstext, PCS);
            GUITools.StyleHelper.ActiveStyle(Anzahl, PCS);
            GUITools.StyleHelper.ActiveStyle(Einzelpreis, PCS);
            GUITools.StyleHelper.ActiveStyle(Berechnungswert, PCS);
            GUITools.StyleHelper.ActiveStyle(Gesamtsumme, PCS);

            lblDatumseingaben.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
            lblBeschreibungstext.ForeColor = Constants.Wo5Colors.DescriptionLableForeColor;
        }

        public void FillRechenoperatorenBoxen()
        {
            dtOperator1 = new System.Data.DataTable("Operator1");
            dtOperator2 = new System.Data.DataTable("Operator2");

            using (OfficeKit.Data.IDbAccessHelpers db = OfficeKit.Plugin.DbManager.CreateMainDbAccess("BL_VrblEinst"))
            {
                db.FillTable(dtOperator1, sqlSelect);
                dtOperator2 = dtOperator1.Copy();
            }

            if (dtOperator1 != null
                && dtOperator1.Rows.Count > 0)
            {
                Rechenoperator1.DataSource = dtOperator1;
                Rechenoperator1.DisplayMember = "Bezeichnung";
                Rechenoperator1.ValueMember = "FreieBerechnungsListeOperator_FixedChoiceID";

                Rechenoperator2.DataSource = dtOperator2;
                Rechenoperator2.DisplayMember = "Bezeichnung";
                Rechenoperator2.ValueMember = "FreieBerechnungsListeOperator_FixedChoiceID";
            }
            else
            {
                throw new System.Exception("Es konnte keine Rechenoperatoren-Information gefunden werden!");
            }
        }
    }
}
