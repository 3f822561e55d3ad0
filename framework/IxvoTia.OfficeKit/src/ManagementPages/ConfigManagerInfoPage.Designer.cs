namespace IxvoTia.OfficeKit.ManagementPages
{
    partial class ConfigManagerInfoPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadGlobalPaletteButton = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.LoadGlobalPaletteButton);
            this.groupBox1.Size = new System.Drawing.Size(1168, 582);
            this.groupBox1.Text = "ConfigManager Info";
            // 
            // LoadGlobalPaletteButton
            // 
            this.LoadGlobalPaletteButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.LoadGlobalPaletteButton.Location = new System.Drawing.Point(3, 16);
            this.LoadGlobalPaletteButton.Name = "LoadGlobalPaletteButton";
            this.LoadGlobalPaletteButton.Size = new System.Drawing.Size(1162, 23);
            this.LoadGlobalPaletteButton.TabIndex = 0;
            this.LoadGlobalPaletteButton.Text = "Load global Palette";
            this.LoadGlobalPaletteButton.UseVisualStyleBackColor = true;
            this.LoadGlobalPaletteButton.Click += new System.EventHandler(this.LoadGlobalPaletteButton_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(3, 68);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(1162, 563);
            this.textBox1.TabIndex = 1;
            this.textBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.textBox1_MouseDoubleClick);
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Top;
            this.button1.Location = new System.Drawing.Point(3, 39);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(1162, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Skin auffrischen";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.ReloadSkinButton_Click);
            // 
            // ConfigManagerInfoPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Name = "ConfigManagerInfoPage";
            this.PageName = "ConfigManager Info";
            this.Size = new System.Drawing.Size(1168, 582);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button LoadGlobalPaletteButton;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
    }
}
