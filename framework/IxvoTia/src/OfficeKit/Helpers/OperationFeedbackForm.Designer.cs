namespace IxvoTia.OfficeKit.Helpers
{
    partial class OperationFeedbackForm
    {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (PCS != null) PCS.Dispose();
                PCS = null;
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SubProgressBar = new System.Windows.Forms.ProgressBar();
            this.MainprogressBar = new System.Windows.Forms.ProgressBar();
            this.DoingPanel = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel();
            this.AkutellAusgefuertLbl = new System.Windows.Forms.Label();
            this.DoingTextBox = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox();
            this.LogingPanel = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel();
            this.BereitsAusgefuertLbl = new System.Windows.Forms.Label();
            this.LogingTextBox = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox();
            this.ProgressPanel = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel();
            this.FortschrittLbl = new System.Windows.Forms.Label();
            this.SubProgressPanel = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel();
            this.TeilaufgabeLbl = new System.Windows.Forms.Label();
            this.AbortPanel = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel();
            this.AbortOperationButton = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton();
            this.DelayShowTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.DoingPanel)).BeginInit();
            this.DoingPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogingPanel)).BeginInit();
            this.LogingPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanel)).BeginInit();
            this.ProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubProgressPanel)).BeginInit();
            this.SubProgressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AbortPanel)).BeginInit();
            this.AbortPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SubProgressBar
            // 
            this.SubProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SubProgressBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SubProgressBar.Location = new System.Drawing.Point(77, 25);
            this.SubProgressBar.Maximum = 1000;
            this.SubProgressBar.Name = "SubProgressBar";
            this.SubProgressBar.Size = new System.Drawing.Size(323, 23);
            this.SubProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.SubProgressBar.TabIndex = 0;
            this.SubProgressBar.UseWaitCursor = true;
            // 
            // MainprogressBar
            // 
            this.MainprogressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainprogressBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.MainprogressBar.Location = new System.Drawing.Point(77, 28);
            this.MainprogressBar.Maximum = 1000;
            this.MainprogressBar.Name = "MainprogressBar";
            this.MainprogressBar.Size = new System.Drawing.Size(323, 23);
            this.MainprogressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.MainprogressBar.TabIndex = 0;
            this.MainprogressBar.UseWaitCursor = true;
            // 
            // DoingPanel
            // 
            this.DoingPanel.Controls.Add(this.AkutellAusgefuertLbl);
            this.DoingPanel.Controls.Add(this.DoingTextBox);
            this.DoingPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.DoingPanel.Location = new System.Drawing.Point(0, 0);
            this.DoingPanel.Name = "DoingPanel";
            this.DoingPanel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalMicrosoft365Blue;
            this.DoingPanel.Size = new System.Drawing.Size(431, 180);
            this.DoingPanel.TabIndex = 2;
            this.DoingPanel.UseWaitCursor = true;
            // 
            // AkutellAusgefuertLbl
            // 
            this.AkutellAusgefuertLbl.AutoSize = true;
            this.AkutellAusgefuertLbl.BackColor = System.Drawing.Color.Transparent;
            this.AkutellAusgefuertLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AkutellAusgefuertLbl.ForeColor = System.Drawing.Color.Black;
            this.AkutellAusgefuertLbl.Location = new System.Drawing.Point(9, 9);
            this.AkutellAusgefuertLbl.Name = "AkutellAusgefuertLbl";
            this.AkutellAusgefuertLbl.Size = new System.Drawing.Size(254, 13);
            this.AkutellAusgefuertLbl.TabIndex = 3;
            this.AkutellAusgefuertLbl.Text = "aktuell wird die folgende Aktion ausgeführt:";
            this.AkutellAusgefuertLbl.UseWaitCursor = true;
            // 
            // DoingTextBox
            // 
            this.DoingTextBox.AcceptsReturn = true;
            this.DoingTextBox.AcceptsTab = true;
            this.DoingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DoingTextBox.Location = new System.Drawing.Point(12, 27);
            this.DoingTextBox.Multiline = true;
            this.DoingTextBox.Name = "DoingTextBox";
            this.DoingTextBox.ReadOnly = true;
            this.DoingTextBox.Size = new System.Drawing.Size(407, 141);
            this.DoingTextBox.StateCommon.Content.Color1 = System.Drawing.Color.MediumBlue;
            this.DoingTextBox.StateCommon.Content.Padding = new System.Windows.Forms.Padding(10, 5, 5, 5);
            this.DoingTextBox.TabIndex = 1;
            this.DoingTextBox.UseWaitCursor = true;
            // 
            // LogingPanel
            // 
            this.LogingPanel.Controls.Add(this.BereitsAusgefuertLbl);
            this.LogingPanel.Controls.Add(this.LogingTextBox);
            this.LogingPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LogingPanel.Location = new System.Drawing.Point(0, 180);
            this.LogingPanel.Name = "LogingPanel";
            this.LogingPanel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalMicrosoft365Blue;
            this.LogingPanel.Size = new System.Drawing.Size(431, 213);
            this.LogingPanel.TabIndex = 3;
            this.LogingPanel.UseWaitCursor = true;
            // 
            // BereitsAusgefuertLbl
            // 
            this.BereitsAusgefuertLbl.AutoSize = true;
            this.BereitsAusgefuertLbl.BackColor = System.Drawing.Color.Transparent;
            this.BereitsAusgefuertLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BereitsAusgefuertLbl.ForeColor = System.Drawing.Color.Black;
            this.BereitsAusgefuertLbl.Location = new System.Drawing.Point(9, 6);
            this.BereitsAusgefuertLbl.Name = "BereitsAusgefuertLbl";
            this.BereitsAusgefuertLbl.Size = new System.Drawing.Size(174, 13);
            this.BereitsAusgefuertLbl.TabIndex = 2;
            this.BereitsAusgefuertLbl.Text = "bereits ausgeführte Aktionen:";
            this.BereitsAusgefuertLbl.UseWaitCursor = true;
            // 
            // LogingTextBox
            // 
            this.LogingTextBox.AcceptsReturn = true;
            this.LogingTextBox.AcceptsTab = true;
            this.LogingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LogingTextBox.Location = new System.Drawing.Point(12, 24);
            this.LogingTextBox.Multiline = true;
            this.LogingTextBox.Name = "LogingTextBox";
            this.LogingTextBox.ReadOnly = true;
            this.LogingTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LogingTextBox.Size = new System.Drawing.Size(407, 174);
            this.LogingTextBox.StateCommon.Content.Padding = new System.Windows.Forms.Padding(10, 5, 5, 5);
            this.LogingTextBox.TabIndex = 1;
            this.LogingTextBox.UseWaitCursor = true;
            // 
            // ProgressPanel
            // 
            this.ProgressPanel.Controls.Add(this.FortschrittLbl);
            this.ProgressPanel.Controls.Add(this.SubProgressPanel);
            this.ProgressPanel.Controls.Add(this.MainprogressBar);
            this.ProgressPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProgressPanel.Location = new System.Drawing.Point(0, 393);
            this.ProgressPanel.MaximumSize = new System.Drawing.Size(439, 121);
            this.ProgressPanel.Name = "ProgressPanel";
            this.ProgressPanel.Size = new System.Drawing.Size(431, 121);
            this.ProgressPanel.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ProgressPanel.TabIndex = 4;
            this.ProgressPanel.UseWaitCursor = true;
            // 
            // FortschrittLbl
            // 
            this.FortschrittLbl.AutoSize = true;
            this.FortschrittLbl.BackColor = System.Drawing.Color.Transparent;
            this.FortschrittLbl.ForeColor = System.Drawing.Color.Black;
            this.FortschrittLbl.Location = new System.Drawing.Point(9, 12);
            this.FortschrittLbl.Name = "FortschrittLbl";
            this.FortschrittLbl.Size = new System.Drawing.Size(56, 13);
            this.FortschrittLbl.TabIndex = 3;
            this.FortschrittLbl.Text = "Fortschritt:";
            this.FortschrittLbl.UseWaitCursor = true;
            // 
            // SubProgressPanel
            // 
            this.SubProgressPanel.Controls.Add(this.TeilaufgabeLbl);
            this.SubProgressPanel.Controls.Add(this.SubProgressBar);
            this.SubProgressPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SubProgressPanel.Location = new System.Drawing.Point(0, 62);
            this.SubProgressPanel.Name = "SubProgressPanel";
            this.SubProgressPanel.Size = new System.Drawing.Size(431, 59);
            this.SubProgressPanel.StateCommon.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SubProgressPanel.TabIndex = 1;
            this.SubProgressPanel.UseWaitCursor = true;
            // 
            // TeilaufgabeLbl
            // 
            this.TeilaufgabeLbl.AutoSize = true;
            this.TeilaufgabeLbl.BackColor = System.Drawing.Color.Transparent;
            this.TeilaufgabeLbl.ForeColor = System.Drawing.Color.Black;
            this.TeilaufgabeLbl.Location = new System.Drawing.Point(9, 9);
            this.TeilaufgabeLbl.Name = "TeilaufgabeLbl";
            this.TeilaufgabeLbl.Size = new System.Drawing.Size(66, 13);
            this.TeilaufgabeLbl.TabIndex = 4;
            this.TeilaufgabeLbl.Text = "Teilaufgabe:";
            this.TeilaufgabeLbl.UseWaitCursor = true;
            // 
            // AbortPanel
            // 
            this.AbortPanel.Controls.Add(this.AbortOperationButton);
            this.AbortPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AbortPanel.Location = new System.Drawing.Point(0, 514);
            this.AbortPanel.Name = "AbortPanel";
            this.AbortPanel.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalMicrosoft365Blue;
            this.AbortPanel.Size = new System.Drawing.Size(431, 50);
            this.AbortPanel.TabIndex = 5;
            this.AbortPanel.UseWaitCursor = true;
            // 
            // AbortOperationButton
            // 
            this.AbortOperationButton.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Workspace;
            this.AbortOperationButton.Location = new System.Drawing.Point(170, 12);
            this.AbortOperationButton.Name = "AbortOperationButton";
            this.AbortOperationButton.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalMicrosoft365Blue;
            this.AbortOperationButton.Size = new System.Drawing.Size(106, 28);
            this.AbortOperationButton.TabIndex = 0;
            this.AbortOperationButton.UseWaitCursor = true;
            this.AbortOperationButton.Values.Text = "Abbrechen";
            this.AbortOperationButton.Click += new System.EventHandler(this.AbortOperationButton_Click);
            // 
            // DelayShowTimer
            // 
            this.DelayShowTimer.Interval = 500;
            this.DelayShowTimer.Tick += new System.EventHandler(this.DelayShowTimer_Tick);
            // 
            // OperationFeedbackForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(431, 561);
            this.ControlBox = false;
            this.Controls.Add(this.AbortPanel);
            this.Controls.Add(this.ProgressPanel);
            this.Controls.Add(this.LogingPanel);
            this.Controls.Add(this.DoingPanel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(447, 600);
            this.Name = "OperationFeedbackForm";
            this.PaletteMode = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteMode.ProfessionalMicrosoft365Blue;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hintergrund Operation";
            this.UseWaitCursor = true;
            ((System.ComponentModel.ISupportInitialize)(this.DoingPanel)).EndInit();
            this.DoingPanel.ResumeLayout(false);
            this.DoingPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogingPanel)).EndInit();
            this.LogingPanel.ResumeLayout(false);
            this.LogingPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressPanel)).EndInit();
            this.ProgressPanel.ResumeLayout(false);
            this.ProgressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubProgressPanel)).EndInit();
            this.SubProgressPanel.ResumeLayout(false);
            this.SubProgressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AbortPanel)).EndInit();
            this.AbortPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar SubProgressBar;
        private System.Windows.Forms.ProgressBar MainprogressBar;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel DoingPanel;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel LogingPanel;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel ProgressPanel;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox DoingTextBox;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonTextBox LogingTextBox;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel SubProgressPanel;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonPanel AbortPanel;
        private IxvoTia.OfficeKit.Krypton.Toolkit.KryptonButton AbortOperationButton;
        private System.Windows.Forms.Timer DelayShowTimer;
        private System.Windows.Forms.Label BereitsAusgefuertLbl;
        private System.Windows.Forms.Label FortschrittLbl;
        private System.Windows.Forms.Label TeilaufgabeLbl;
        private System.Windows.Forms.Label AkutellAusgefuertLbl;
    }
}
