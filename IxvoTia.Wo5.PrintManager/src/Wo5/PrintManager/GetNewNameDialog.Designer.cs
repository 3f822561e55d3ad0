using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.PrintManager
{
    partial class GetNewNameDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private OKButton okButton;
        private OKTextboxLight OKTextboxLight1;
        private OKButton okBtCancel;
        private Label label1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            okButton = new OKButton();
            OKTextboxLight1 = new OKTextboxLight();
            okBtCancel = new OKButton();
            label1 = new Label();
            SuspendLayout();
            // 
            // okButton
            // 
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(112, 85);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(93, 28);
            okButton.TabIndex = 1;
            okButton.Values.Text = "OK";
            // 
            // OKTextboxLight1
            // 
            OKTextboxLight1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            OKTextboxLight1.Chars_Allowed = "";
            OKTextboxLight1.Location = new System.Drawing.Point(12, 12);
            OKTextboxLight1.MarkTextOnEnter = true;
            OKTextboxLight1.Name = "OKTextboxLight1";
            OKTextboxLight1.ProvidedInfo = "";
            OKTextboxLight1.Size = new System.Drawing.Size(292, 20);
            OKTextboxLight1.TabIndex = 0;
            OKTextboxLight1.TabOnEnterKey = true;
            OKTextboxLight1.Validating += OKTextboxLight1_Validating;
            OKTextboxLight1.TextChanged += OKTextboxLight1_TextChanged;
            // 
            // okBtCancel
            // 
            okBtCancel.DialogResult = DialogResult.Cancel;
            okBtCancel.Location = new System.Drawing.Point(211, 85);
            okBtCancel.Name = "okBtCancel";
            okBtCancel.Size = new System.Drawing.Size(93, 28);
            okBtCancel.TabIndex = 2;
            okBtCancel.Values.Text = "Abbrechen";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(12, 35);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(292, 47);
            label1.TabIndex = 3;
            label1.Text = "Ein Druckbericht mit diesem Namen existiert bereits!";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // GetNewNameDialog
            // 
            AcceptButton = okButton;
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = okBtCancel;
            ClientSize = new System.Drawing.Size(316, 126);
            ControlBox = false;
            Controls.Add(label1);
            Controls.Add(OKTextboxLight1);
            Controls.Add(okBtCancel);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "GetNewNameDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Neuer Druckbericht Name";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
