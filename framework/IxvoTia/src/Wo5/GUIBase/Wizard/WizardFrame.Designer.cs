namespace IxvoTia.Wo5.GUIBase.Wizard
{
    partial class WizardFrame
    {
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlHead = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlBtErrorInfo = new System.Windows.Forms.Panel();
            this.pnlBtBack = new System.Windows.Forms.Panel();
            this.pnlBtOK = new System.Windows.Forms.Panel();
            this.pnlBtNext = new System.Windows.Forms.Panel();
            this.pnlBtAbort = new System.Windows.Forms.Panel();
            this.btnErrorInfo = new IxvoTia.Wo5.GUITools.OKButton();
            this.btnBack = new IxvoTia.Wo5.GUITools.OKButton();
            this.btnOK = new IxvoTia.Wo5.GUITools.OKButton();
            this.btnNext = new IxvoTia.Wo5.GUITools.OKButton();
            this.btnAbort = new IxvoTia.Wo5.GUITools.OKButton();
            this.pnlWizardControl = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButtons.SuspendLayout();
            this.pnlBtErrorInfo.SuspendLayout();
            this.pnlBtBack.SuspendLayout();
            this.pnlBtOK.SuspendLayout();
            this.pnlBtNext.SuspendLayout();
            this.pnlBtAbort.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHead
            // 
            this.pnlHead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHead.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlHead.Location = new System.Drawing.Point(0, 0);
            this.pnlHead.Margin = new System.Windows.Forms.Padding(6);
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new System.Drawing.Size(616, 53);
            this.pnlHead.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlButtons.Controls.Add(this.pnlBtErrorInfo);
            this.pnlButtons.Controls.Add(this.pnlBtBack);
            this.pnlButtons.Controls.Add(this.pnlBtOK);
            this.pnlButtons.Controls.Add(this.pnlBtNext);
            this.pnlButtons.Controls.Add(this.pnlBtAbort);
            this.pnlButtons.Location = new System.Drawing.Point(0, 400);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(6);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new System.Windows.Forms.Padding(6);
            this.pnlButtons.Size = new System.Drawing.Size(616, 42);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnErrorInfo
            // 
            this.btnErrorInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnErrorInfo.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnErrorInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnErrorInfo.Location = new System.Drawing.Point(250, 6);
            this.btnErrorInfo.Margin = new System.Windows.Forms.Padding(6);
            this.btnErrorInfo.Name = "btnErrorInfo";
            this.btnErrorInfo.Size = new System.Drawing.Size(32, 30);
            this.btnErrorInfo.StateCommon.Content.Image.ImageH = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.btnErrorInfo.StateCommon.Content.Image.ImageV = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRelativeAlign.Center;
            this.btnErrorInfo.StateCommon.Content.LongText.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.InfoVista_16;
            this.btnErrorInfo.StateCommon.Content.LongText.ImageAlign = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRectangleAlign.Control;
            this.btnErrorInfo.StateCommon.Content.LongText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.TopMiddle;
            this.btnErrorInfo.StateCommon.Content.ShortText.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.InfoVista_16;
            this.btnErrorInfo.StateCommon.Content.ShortText.ImageAlign = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteRectangleAlign.Control;
            this.btnErrorInfo.StateCommon.Content.ShortText.ImageStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteImageStyle.TopMiddle;
            this.btnErrorInfo.TabIndex = 1;
            this.btnErrorInfo.Values.Image = global::IxvoTia.Wo5.GUIBase.Properties.Resources.InfoVista_16;
            this.btnErrorInfo.Values.Text = "";
            this.btnErrorInfo.Visible = true;
            this.btnErrorInfo.Click += new System.EventHandler(this.btnErrorInfo_Click);
            // 
            // pnlBtErrorInfo
            // 
            this.pnlBtErrorInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBtErrorInfo.Controls.Add(this.btnErrorInfo);
            this.pnlBtErrorInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBtErrorInfo.Location = new System.Drawing.Point(250, 6);
            this.pnlBtErrorInfo.Margin = new System.Windows.Forms.Padding(6);
            this.pnlBtErrorInfo.Name = "pnlBt1";
            this.pnlBtErrorInfo.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pnlBtErrorInfo.Size = new System.Drawing.Size(44, 30);
            this.pnlBtErrorInfo.TabIndex = 1;
            this.pnlBtErrorInfo.Visible = false;
            // 
            // btnBack
            // 
            this.btnBack.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnBack.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBack.Location = new System.Drawing.Point(282, 6);
            this.btnBack.Margin = new System.Windows.Forms.Padding(6);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(82, 30);
            this.btnBack.TabIndex = 0;
            this.btnBack.Values.Text = "< Zurück";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // pnlBtBack
            // 
            this.pnlBtBack.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBtBack.Controls.Add(this.btnBack);
            this.pnlBtBack.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBtBack.Location = new System.Drawing.Point(282, 6);
            this.pnlBtBack.Margin = new System.Windows.Forms.Padding(6);
            this.pnlBtBack.Name = "pnlBt2";
            this.pnlBtBack.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pnlBtBack.Size = new System.Drawing.Size(94, 30);
            this.pnlBtBack.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOK.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOK.Location = new System.Drawing.Point(364, 6);
            this.btnOK.Margin = new System.Windows.Forms.Padding(6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(82, 30);
            this.btnOK.TabIndex = 0;
            this.btnOK.Values.Text = "OK";
            this.btnOK.EnabledChanged += new System.EventHandler(this.btnNextOK_StateChanged);
            this.btnOK.VisibleChanged += new System.EventHandler(this.btnNextOK_StateChanged);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlBtOK
            // 
            this.pnlBtOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBtOK.Controls.Add(this.btnOK);
            this.pnlBtOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBtOK.Location = new System.Drawing.Point(364, 6);
            this.pnlBtOK.Margin = new System.Windows.Forms.Padding(6);
            this.pnlBtOK.Name = "pnlBt3";
            this.pnlBtOK.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pnlBtOK.Size = new System.Drawing.Size(94, 30);
            this.pnlBtOK.TabIndex = 1;
            // 
            // btnNext
            // 
            this.btnNext.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnNext.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNext.Location = new System.Drawing.Point(446, 6);
            this.btnNext.Margin = new System.Windows.Forms.Padding(6);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(82, 30);
            this.btnNext.TabIndex = 0;
            this.btnNext.Values.Text = "Weiter >";
            this.btnNext.EnabledChanged += new System.EventHandler(this.btnNextOK_StateChanged);
            this.btnNext.VisibleChanged += new System.EventHandler(this.btnNextOK_StateChanged);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlBtNext
            // 
            this.pnlBtNext.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBtNext.Controls.Add(this.btnNext);
            this.pnlBtNext.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBtNext.Location = new System.Drawing.Point(446, 6);
            this.pnlBtNext.Margin = new System.Windows.Forms.Padding(6);
            this.pnlBtNext.Name = "pnlBt4";
            this.pnlBtNext.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pnlBtNext.Size = new System.Drawing.Size(94, 30);
            this.pnlBtNext.TabIndex = 1;
            // 
            // btnAbort
            // 
            this.btnAbort.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnAbort.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.Form;
            this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btnAbort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAbort.Location = new System.Drawing.Point(528, 6);
            this.btnAbort.Margin = new System.Windows.Forms.Padding(6);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(82, 30);
            this.btnAbort.TabIndex = 0;
            this.btnAbort.Values.Text = "Abbrechen";
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // pnlBtAbort
            // 
            this.pnlBtAbort.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBtAbort.Controls.Add(this.btnAbort);
            this.pnlBtAbort.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlBtAbort.Location = new System.Drawing.Point(528, 6);
            this.pnlBtAbort.Margin = new System.Windows.Forms.Padding(6);
            this.pnlBtAbort.Name = "pnlBt4";
            this.pnlBtAbort.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.pnlBtAbort.Size = new System.Drawing.Size(94, 30);
            this.pnlBtAbort.TabIndex = 1;
            // 
            // pnlWizardControl
            // 
            this.pnlWizardControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlWizardControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlWizardControl.Location = new System.Drawing.Point(0, 58);
            this.pnlWizardControl.Margin = new System.Windows.Forms.Padding(6);
            this.pnlWizardControl.Name = "pnlWizardControl";
            this.pnlWizardControl.Size = new System.Drawing.Size(616, 338);
            this.pnlWizardControl.TabIndex = 2;
            // 
            // WizardFrame
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(616, 444);
            this.Controls.Add(this.pnlWizardControl);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlHead);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "WizardFrame";
            this.Text = "WizardFrame";
            this.pnlBtAbort.ResumeLayout(false);
            this.pnlBtNext.ResumeLayout(false);
            this.pnlBtOK.ResumeLayout(false);
            this.pnlBtBack.ResumeLayout(false);
            this.pnlBtErrorInfo.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlButtons;
        private IxvoTia.Wo5.GUITools.OKButton btnBack;
        private IxvoTia.Wo5.GUITools.OKButton btnNext;
        private IxvoTia.Wo5.GUITools.OKButton btnAbort;
        private System.Windows.Forms.Panel pnlWizardControl;
        private IxvoTia.Wo5.GUITools.OKButton btnOK;
        protected System.Windows.Forms.Panel pnlHead;
        private System.Windows.Forms.ToolTip toolTip;
        private IxvoTia.Wo5.GUITools.OKButton btnErrorInfo;
        private System.Windows.Forms.Panel pnlBtErrorInfo;
        private System.Windows.Forms.Panel pnlBtBack;
        private System.Windows.Forms.Panel pnlBtOK;
        private System.Windows.Forms.Panel pnlBtNext;
        private System.Windows.Forms.Panel pnlBtAbort;
    }
}
