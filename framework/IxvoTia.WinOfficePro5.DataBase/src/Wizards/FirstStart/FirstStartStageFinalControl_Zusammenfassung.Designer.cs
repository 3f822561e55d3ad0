namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    using Wo5.GUIBase.Helpers;
    using Wo5.GUITools;

    partial class FirstStartStageFinalControl_Zusammenfassung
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
            this.components = new System.ComponentModel.Container();
            this.okRichTextBox1 = new OKRichTextBox();
            this.customGUIScaling1 = new CustomGUIScaling(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // okRichTextBox1
            // 
            this.okRichTextBox1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.ForeColor = System.Drawing.Color.Black;
            this.okRichTextBox1.Location = new System.Drawing.Point(20, 20);
            this.okRichTextBox1.Name = "okRichTextBox1";
            this.okRichTextBox1.ReadOnly = true;
            this.okRichTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.okRichTextBox1.Size = new System.Drawing.Size(576, 298);
            this.okRichTextBox1.StateCommon.Back.Color1 = System.Drawing.Color.WhiteSmoke;
            this.okRichTextBox1.StateCommon.Content.Color1 = System.Drawing.Color.Black;
            this.okRichTextBox1.StateCommon.Content.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.okRichTextBox1.TabIndex = 0;
            this.okRichTextBox1.TabStop = false;
            this.okRichTextBox1.Text = "";
            // 
            // customGUIScaling1
            // 
            this.customGUIScaling1.CustomDpiX = 96F;
            this.customGUIScaling1.CustomDpiY = 96F;
            this.customGUIScaling1.Owner = this;
            // 
            // FirstStartStageFinalControl_Zusammenfassung
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.okRichTextBox1);
            this.Name = "FirstStartStageFinalControl_Zusammenfassung";
            ((System.ComponentModel.ISupportInitialize)(this.customGUIScaling1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private OKRichTextBox okRichTextBox1;
        private CustomGUIScaling customGUIScaling1;
    }
}
