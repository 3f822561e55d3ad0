namespace IxvoTia.OfficeKit
{
partial class SplashScreenBase
{
private System.ComponentModel.IContainer components;
private System.Windows.Forms.PictureBox SplashPicBox;
private System.Windows.Forms.Label InitializingLabel;
private System.Windows.Forms.Label MadeWithOfficeKitLabel;
private System.Windows.Forms.Panel panel1;
private IxvoTia.OfficeKit.Logon.EnterPasswordControl enterPasswordControl;
private System.Windows.Forms.Panel enterPasswordControlPanel;
private System.Windows.Forms.Panel NameAndIDControlPanel;
protected System.Windows.Forms.Label SubVersionInfo;

private void InitializeComponent()
{
this.InitializingLabel = new System.Windows.Forms.Label();
this.MadeWithOfficeKitLabel = new System.Windows.Forms.Label();
this.panel1 = new System.Windows.Forms.Panel();
this.NameAndIDControlPanel = new System.Windows.Forms.Panel();
this.enterPasswordControlPanel = new System.Windows.Forms.Panel();
this.SplashPicBox = new System.Windows.Forms.PictureBox();
this.SubVersionInfo = new System.Windows.Forms.Label();
this.panel1.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this.SplashPicBox)).BeginInit();
this.SuspendLayout();
// 
// InitializingLabel
// 
this.InitializingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
this.InitializingLabel.BackColor = System.Drawing.Color.Transparent;
this.InitializingLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.InitializingLabel.ForeColor = System.Drawing.Color.Silver;
this.InitializingLabel.Location = new System.Drawing.Point(7, 317);
this.InitializingLabel.Name = "InitializingLabel";
this.InitializingLabel.Size = new System.Drawing.Size(319, 13);
this.InitializingLabel.TabIndex = 8;
this.InitializingLabel.Text = "Initialisierung...";
this.InitializingLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
this.InitializingLabel.UseWaitCursor = true;
// 
// MadeWithOfficeKitLabel
// 
this.MadeWithOfficeKitLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
this.MadeWithOfficeKitLabel.BackColor = System.Drawing.Color.Transparent;
this.MadeWithOfficeKitLabel.Cursor = System.Windows.Forms.Cursors.WaitCursor;
this.MadeWithOfficeKitLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.MadeWithOfficeKitLabel.ForeColor = System.Drawing.Color.SteelBlue;
this.MadeWithOfficeKitLabel.Location = new System.Drawing.Point(329, 317);
this.MadeWithOfficeKitLabel.Name = "MadeWithOfficeKitLabel";
this.MadeWithOfficeKitLabel.Size = new System.Drawing.Size(150, 13);
this.MadeWithOfficeKitLabel.TabIndex = 7;
this.MadeWithOfficeKitLabel.Text = "";
this.MadeWithOfficeKitLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
this.MadeWithOfficeKitLabel.UseWaitCursor = true;
this.MadeWithOfficeKitLabel.Click += new System.EventHandler(this.MadeWithOfficeKitLabel_Click);
// 
// panel1
// 
this.panel1.Controls.Add(this.NameAndIDControlPanel);
this.panel1.Controls.Add(this.enterPasswordControlPanel);
this.panel1.Controls.Add(this.InitializingLabel);
this.panel1.Controls.Add(this.MadeWithOfficeKitLabel);
this.panel1.Controls.Add(this.SubVersionInfo);
this.panel1.Controls.Add(this.SplashPicBox);
this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
this.panel1.Location = new System.Drawing.Point(7, 7);
this.panel1.Name = "panel1";
this.panel1.Size = new System.Drawing.Size(486, 336);
this.panel1.TabIndex = 9;
this.panel1.UseWaitCursor = true;
// 
// NameAndIDControlPanel
// 
this.NameAndIDControlPanel.BackColor = System.Drawing.SystemColors.Control;
this.NameAndIDControlPanel.Cursor = System.Windows.Forms.Cursors.WaitCursor;
this.NameAndIDControlPanel.Location = new System.Drawing.Point(50, 72);
this.NameAndIDControlPanel.MaximumSize = new System.Drawing.Size(486, 310);
this.NameAndIDControlPanel.MinimumSize = new System.Drawing.Size(292, 100);
this.NameAndIDControlPanel.Name = "NameAndIDControlPanel";
this.NameAndIDControlPanel.Size = new System.Drawing.Size(400, 200);
this.NameAndIDControlPanel.TabIndex = 12;
this.NameAndIDControlPanel.UseWaitCursor = true;
this.NameAndIDControlPanel.Visible = false;
// 
// enterPasswordControlPanel
// 
this.enterPasswordControlPanel.BackColor = System.Drawing.Color.DarkRed;
this.enterPasswordControlPanel.Cursor = System.Windows.Forms.Cursors.WaitCursor;
this.enterPasswordControlPanel.Location = new System.Drawing.Point(50, 72);
this.enterPasswordControlPanel.MaximumSize = new System.Drawing.Size(486, 310);
this.enterPasswordControlPanel.MinimumSize = new System.Drawing.Size(292, 100);
this.enterPasswordControlPanel.Name = "enterPasswordControl";
this.enterPasswordControlPanel.Size = new System.Drawing.Size(400, 200);
this.enterPasswordControlPanel.TabIndex = 10;
this.enterPasswordControlPanel.UseWaitCursor = true;
this.enterPasswordControlPanel.Visible = false;
// 
// SplashPicBox
// 
this.SplashPicBox.BackColor = System.Drawing.Color.LightGray;
this.SplashPicBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
this.SplashPicBox.Dock = System.Windows.Forms.DockStyle.Fill;
this.SplashPicBox.Location = new System.Drawing.Point(0, 0);
this.SplashPicBox.Name = "SplashPicBox";
this.SplashPicBox.Size = new System.Drawing.Size(486, 336);
this.SplashPicBox.TabIndex = 4;
this.SplashPicBox.TabStop = false;
this.SplashPicBox.UseWaitCursor = true;
// 
// SubVersionInfo
// 
this.SubVersionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
this.SubVersionInfo.BackColor = System.Drawing.Color.Transparent;
this.SubVersionInfo.Cursor = System.Windows.Forms.Cursors.WaitCursor;
this.SubVersionInfo.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
this.SubVersionInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(46)))), ((int)(((byte)(65)))), ((int)(((byte)(111)))));
this.SubVersionInfo.Location = new System.Drawing.Point(6, 240);
this.SubVersionInfo.Name = "SubVersionInfo";
this.SubVersionInfo.Size = new System.Drawing.Size(400, 30);
this.SubVersionInfo.TabIndex = 13;
this.SubVersionInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
this.SubVersionInfo.UseWaitCursor = true;
// 
// SplashScreenBase
// 
this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
this.BackColor = System.Drawing.Color.AntiqueWhite;
this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
this.ClientSize = new System.Drawing.Size(500, 350);
this.Controls.Add(this.panel1);
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
this.Name = "SplashScreenBase";
this.Padding = new System.Windows.Forms.Padding(7);
this.ShowIcon = false;
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "SplashScreenBase";
this.UseWaitCursor = true;
this.panel1.ResumeLayout(false);
((System.ComponentModel.ISupportInitialize)(this.SplashPicBox)).EndInit();
this.ResumeLayout(false);
}
}
}
