namespace IxvoTia.WinOfficePro5.DataBase.Wizards.RefreshLicenseData
{
    partial class RefreshLicenseDataStage3Control
    {
        private global::System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(RefreshLicenseDataStage3Control));
            this.webBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.customGUIScaling1 = new global::IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling(this.components);
            ((global::System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.webBrowser)).BeginInit();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowExternalDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(18, 18);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(580, 320);
            this.webBrowser.TabIndex = 0;
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // RefreshLicenseDataStage3Control
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.webBrowser);
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "RefreshLicenseDataStage3Control";
            ((global::System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private Microsoft.Web.WebView2.WinForms.WebView2 webBrowser;
        private global::IxvoTia.Wo5.GUIBase.Helpers.CustomGUIScaling customGUIScaling1;
    }
}
