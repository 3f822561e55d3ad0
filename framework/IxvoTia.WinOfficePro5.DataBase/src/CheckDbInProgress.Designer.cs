namespace IxvoTia.WinOfficePro5.DataBase
{
    partial class CheckDbInProgress
    {
        private System.ComponentModel.IContainer components;
        private IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
        private IxvoTia.Wo5.GUITools.OKLabel okLabel1;
        private IxvoTia.Wo5.GUITools.OKTextbox tbDbName;
        private System.Windows.Forms.ProgressBar progressBar1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.customGUIScaling1 = new IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.tbDbName = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.okLabel1 = new IxvoTia.Wo5.GUITools.OKLabel();
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            this.SuspendLayout();
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = new System.Nullable<float>(96F);
            this.customGUIScaling1.CustomDpiY = new System.Nullable<float>(96F);
            this.customGUIScaling1.Owner = this;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 64);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(403, 12);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 0;
            // 
            // tbDbName
            // 
            this.tbDbName.Chars_Allowed = "";
            this.tbDbName.Enabled = false;
            this.tbDbName.InputControlStyle = IxvoTia.OfficeKit.Krypton.Toolkit.InputControlStyle.Standalone;
            this.tbDbName.Location = new System.Drawing.Point(12, 35);
            this.tbDbName.MarkTextOnEnter = false;
            this.tbDbName.Name = "tbDbName";
            this.tbDbName.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.tbDbName.PCS = null;
            this.tbDbName.ProvidedInfo = "";
            this.tbDbName.ReadOnly = true;
            this.tbDbName.Size = new System.Drawing.Size(403, 23);
            this.tbDbName.StateCommon.Border.Draw = IxvoTia.OfficeKit.Krypton.Toolkit.InheritBool.False;
            this.tbDbName.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.All;
            this.tbDbName.StateCommon.Border.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.Inherit;
            this.tbDbName.TabIndex = 1;
            this.tbDbName.TabOnEnterKey = false;
            this.tbDbName.Text = "Anmelde-Datenbank";
            this.tbDbName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // okLabel1
            // 
            this.okLabel1.AutoSize = false;
            this.okLabel1.LabelStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.NormalControl;
            this.okLabel1.Location = new System.Drawing.Point(12, 12);
            this.okLabel1.Name = "okLabel1";
            this.okLabel1.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.Global;
            this.okLabel1.Size = new System.Drawing.Size(201, 23);
            this.okLabel1.TabIndex = 2;
            this.okLabel1.TabStop = false;
            this.okLabel1.Values.Text = "Überprüfung wird ausgeführt für";
            // 
            // CheckDbInProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 85);
            this.ControlBox = false;
            this.Controls.Add(this.okLabel1);
            this.Controls.Add(this.tbDbName);
            this.Controls.Add(this.progressBar1);
            this.Name = "CheckDbInProgress";
            this.Text = "Datenbank Integrität überprüfen";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
