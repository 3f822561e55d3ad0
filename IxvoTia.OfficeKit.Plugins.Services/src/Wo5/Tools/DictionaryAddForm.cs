/*
 * Dialog that asks for one word: Enter or the add button sets the form's result to OK, and Escape
 * or the abort button sets it to Cancel.
 */
using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Tools
{
    public class DictionaryAddForm : Form
    {
        private IContainer components;
        private OKButton AbortButton;
        private OKButton AddButton;
        /// <summary>
        /// Internal, so code in the same assembly can read the entered word after the dialog
        /// closes.
        /// </summary>
        internal OKTextbox Wort;

        public DictionaryAddForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.AbortButton = new OKButton();
            this.AddButton = new OKButton();
            this.Wort = new OKTextbox();
            this.SuspendLayout();
            // 
            // AbortButton
            // 
            this.AbortButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.AbortButton.DialogResult = DialogResult.Cancel;
            this.AbortButton.Location = new System.Drawing.Point(117, 68);
            this.AbortButton.Name = "AbortButton";
            this.AbortButton.Size = new System.Drawing.Size(90, 28);
            this.AbortButton.TabIndex = 0;
            this.AbortButton.Values.Text = "Abbrechen";
            // 
            // AddButton
            // 
            this.AddButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.AddButton.DialogResult = DialogResult.OK;
            this.AddButton.Location = new System.Drawing.Point(10, 68);
            this.AddButton.Name = "AddButton";
            this.AddButton.Size = new System.Drawing.Size(90, 28);
            this.AddButton.TabIndex = 0;
            this.AddButton.Values.Text = "Hinzufügen";
            // 
            // Wort
            // 
            this.Wort.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Wort.Chars_Allowed = "";
            this.Wort.Location = new System.Drawing.Point(12, 30);
            this.Wort.MarkTextOnEnter = true;
            this.Wort.Name = "Wort";
            this.Wort.ProvidedInfo = "";
            this.Wort.Size = new System.Drawing.Size(195, 20);
            this.Wort.TabIndex = 1;
            this.Wort.TabOnEnterKey = true;
            this.Wort.Text = "Wort";
            // 
            // DictionaryAddForm
            // 
            this.AcceptButton = this.AddButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.AbortButton;
            this.ClientSize = new System.Drawing.Size(219, 105);
            this.ControlBox = false;
            this.Controls.Add(this.Wort);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.AbortButton);
            this.Name = "DictionaryAddForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Wort hinzufügen";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
