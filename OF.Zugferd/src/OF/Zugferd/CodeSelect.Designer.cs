namespace OF.Zugferd
{
    partial class CodeSelect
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
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.okGridLight = new IxvoTia.Wo5.GUITools.OKGridLight();
            this.okButton1 = new IxvoTia.Wo5.GUITools.OKButton();
            this.btOK = new IxvoTia.Wo5.GUITools.OKButton();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.tbInfo = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.lbsTitel = new IxvoTia.Wo5.GUITools.OKLabel();
            this.BE_Right_VR = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BE_Left_VR = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BE_Bottom_VR = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BE_Top_VR = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            ((System.ComponentModel.ISupportInitialize)(this.okGridLight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.SuspendLayout();
            // 
            // okGridLight
            // 
            this.okGridLight.AllowUserToAddRows = false;
            this.okGridLight.AllowUserToDeleteRows = false;
            this.okGridLight.AllowUserToResizeRows = false;
            this.okGridLight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.okGridLight.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.okGridLight.DrawInfoNoData = false;
            this.okGridLight.Location = new System.Drawing.Point(12, 57);
            this.okGridLight.MultiSelect = false;
            this.okGridLight.Name = "okGridLight";
            this.okGridLight.PluginStyle = null;
            this.okGridLight.ReadOnly = true;
            this.okGridLight.RowHeadersWidth = 20;
            this.okGridLight.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.okGridLight.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.okGridLight.Size = new System.Drawing.Size(858, 328);
            this.okGridLight.TabIndex = 0;
            this.okGridLight.CurrentCellChanged += new System.EventHandler(this.okGridLight_CurrentCellChanged);
            // 
            // okButton1
            // 
            this.okButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton1.Location = new System.Drawing.Point(778, 400);
            this.okButton1.Name = "okButton1";
            this.okButton1.Size = new System.Drawing.Size(94, 27);
            this.okButton1.TabIndex = 1;
            this.okButton1.Values.Text = "Abbrechen";
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(676, 400);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(94, 27);
            this.btOK.TabIndex = 1;
            this.btOK.Values.Text = "Übernehmen";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new float?(96F);
            this.customGUIScaling1.CustomDpiY = new float?(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // tbInfo
            // 
            this.tbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbInfo.Chars_Allowed = "";
            this.tbInfo.Location = new System.Drawing.Point(12, 400);
            this.tbInfo.MarkTextOnEnter = true;
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.PCS = null;
            this.tbInfo.ProvidedInfo = "";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.Size = new System.Drawing.Size(398, 20);
            this.tbInfo.TabIndex = 2;
            this.tbInfo.TabOnEnterKey = true;
            this.tbInfo.Text = "Info";
            this.tbInfo.Visible = false;
            // 
            // lbsTitel
            // 
            this.lbsTitel.AutoSize = false;
            this.lbsTitel.Location = new System.Drawing.Point(12, 17);
            this.lbsTitel.Name = "lbsTitel";
            this.lbsTitel.Size = new System.Drawing.Size(776, 25);
            this.lbsTitel.TabIndex = 3;
            this.lbsTitel.TabStop = false;
            this.lbsTitel.Values.Text = "okLabel1";
            // 
            // BE_Right_VR
            // 
            this.BE_Right_VR.AutoSize = false;
            this.BE_Right_VR.BorderStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle)(IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.click_form_fill));
            this.BE_Right_VR.Location = new System.Drawing.Point(869, 57);
            this.BE_Right_VR.Name = "BE_Right_VR";
            this.BE_Right_VR.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BE_Right_VR.Size = new System.Drawing.Size(1, 328);
            this.BE_Right_VR.TabIndex = 4;
            this.BE_Right_VR.TabStop = false;
            this.BE_Right_VR.Text = "okBorderEdge4";
            // 
            // BE_Left_VR
            // 
            this.BE_Left_VR.AutoSize = false;
            this.BE_Left_VR.BorderStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle)(IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.click_form_fill));
            this.BE_Left_VR.Location = new System.Drawing.Point(12, 57);
            this.BE_Left_VR.Name = "BE_Left_VR";
            this.BE_Left_VR.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.BE_Left_VR.Size = new System.Drawing.Size(1, 328);
            this.BE_Left_VR.TabIndex = 5;
            this.BE_Left_VR.TabStop = false;
            this.BE_Left_VR.Text = "okBorderEdge4";
            // 
            // BE_Bottom_VR
            // 
            this.BE_Bottom_VR.AutoSize = false;
            this.BE_Bottom_VR.BorderStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle)(IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.click_form_fill));
            this.BE_Bottom_VR.Location = new System.Drawing.Point(12, 384);
            this.BE_Bottom_VR.Name = "BE_Bottom_VR";
            this.BE_Bottom_VR.Size = new System.Drawing.Size(858, 1);
            this.BE_Bottom_VR.TabIndex = 6;
            this.BE_Bottom_VR.TabStop = false;
            this.BE_Bottom_VR.Text = "okBorderEdge2";
            // 
            // BE_Top_VR
            // 
            this.BE_Top_VR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BE_Top_VR.BorderStyle = ((IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle)(IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.click_form_fill));
            this.BE_Top_VR.Location = new System.Drawing.Point(12, 57);
            this.BE_Top_VR.Name = "BE_Top_VR";
            this.BE_Top_VR.Size = new System.Drawing.Size(858, 1);
            this.BE_Top_VR.TabIndex = 7;
            this.BE_Top_VR.TabStop = false;
            this.BE_Top_VR.Text = "okBorderEdge1";
            // 
            // CodeSelect
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.okButton1;
            this.ClientSize = new System.Drawing.Size(884, 443);
            this.ControlBox = false;
            this.Controls.Add(this.BE_Right_VR);
            this.Controls.Add(this.BE_Left_VR);
            this.Controls.Add(this.BE_Bottom_VR);
            this.Controls.Add(this.BE_Top_VR);
            this.Controls.Add(this.lbsTitel);
            this.Controls.Add(this.tbInfo);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.okButton1);
            this.Controls.Add(this.okGridLight);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "CodeSelect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Code Auswahl";
            ((System.ComponentModel.ISupportInitialize)(this.okGridLight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IxvoTia.Wo5.GUITools.OKGridLight okGridLight;
        private IxvoTia.Wo5.GUITools.OKButton okButton1;
        private IxvoTia.Wo5.GUITools.OKButton btOK;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private IxvoTia.Wo5.GUITools.OKLabel lbsTitel;
        private IxvoTia.Wo5.GUITools.OKTextboxLight tbInfo;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BE_Right_VR;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BE_Left_VR;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BE_Bottom_VR;
        private IxvoTia.Wo5.GUITools.OKBorderEdge BE_Top_VR;
    }
}
