/*
 * Asks which label on the sheet prints first; callers read LabelOffset, whose value starts at 1,
 * its minimum.
 */
using System.Windows.Forms;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.PrintManager
{
    internal partial class LabelOffsetDialog : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonForm
    {
        #region Constructors

        public LabelOffsetDialog()
        {
            SuspendLayout();
            InitializeComponent();
            // Replaces the designer's font scaling with DPI scaling from a 96 DPI base.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);
        }

        #endregion Constructors
    }
}
