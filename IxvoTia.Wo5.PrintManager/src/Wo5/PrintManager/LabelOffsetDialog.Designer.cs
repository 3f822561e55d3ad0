using System.ComponentModel;
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.PrintManager
{
    partial class LabelOffsetDialog
    {
        #region Fields

        private IContainer components;
        private OKButton BtnOk;
        private OKButton BtnCancel;
        private OKLabel LbLStartNumber;
        internal OKNumericUpDown LabelOffset;

        #endregion Fields

        #region Methods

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

        private void InitializeComponent()
        {
            BtnOk = new OKButton();
            BtnCancel = new OKButton();
            LbLStartNumber = new OKLabel();
            LabelOffset = new OKNumericUpDown();
            SuspendLayout();
            // 
            // BtnOk
            // 
            BtnOk.DialogResult = DialogResult.OK;
            BtnOk.Location = new System.Drawing.Point(140, 186);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new System.Drawing.Size(90, 28);
            BtnOk.TabIndex = 0;
            BtnOk.Values.Text = "OK";

            // 
            // BtnCancel

            // 
            BtnCancel.DialogResult = DialogResult.Cancel;
            BtnCancel.Location = new System.Drawing.Point(236, 186);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new System.Drawing.Size(90, 28);
            BtnCancel.TabIndex = 3;
            BtnCancel.Values.Text = "Abbrechen";

            // 
            // LbLStartNumber
            // 
            LbLStartNumber.AutoSize = false;
            LbLStartNumber.Location = new System.Drawing.Point(30, 27);
            LbLStartNumber.Name = "LbLStartNumber";
            LbLStartNumber.Size = new System.Drawing.Size(218, 57);
            LbLStartNumber.TabIndex = 2;
            LbLStartNumber.TabStop = false;
            LbLStartNumber.Values.Text = "Wählen Sie das erste zu druckende \r\nEtikett auf dem Bogen aus:";

            // 
            // LabelOffset
            // 
            LabelOffset.AlwaysActive = false;
            LabelOffset.Location = new System.Drawing.Point(140, 106);
            LabelOffset.MarkTextOnEnter = true;
            LabelOffset.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            LabelOffset.Name = "LabelOffset";
            LabelOffset.ProvidedInfo = "";
            LabelOffset.Size = new System.Drawing.Size(90, 22);
            LabelOffset.TabIndex = 1;
            LabelOffset.TabOnEnterKey = true;
            LabelOffset.Value = new decimal(new int[] { 1, 0, 0, 0 });

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(338, 226);
            ControlBox = false;
            Controls.Add(LabelOffset);
            Controls.Add(LbLStartNumber);
            Controls.Add(BtnOk);
            Controls.Add(BtnCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "LabelOffsetDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Erstes Etikett auswählen";
            ResumeLayout(false);
        }

        #endregion Methods
    }
}
