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
            // Set after InitializeComponent so DPI scaling at a 96 DPI base replaces the
            // designer's font scaling.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);
            // Mono sizes a fixed-border window without ControlBox as if it had no caption until its handle exists; shown,
            // the client area lost the caption height and OK/Abbrechen were cut off at the bottom. Set again once loaded.
            System.Drawing.Size clientSize = ClientSize;
            Load += (s, e) => ClientSize = clientSize;
        }

        #endregion Constructors
    }
}
