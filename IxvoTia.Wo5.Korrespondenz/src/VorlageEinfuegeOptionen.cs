/*
 * Builds the insert-options dialog from its designer layout, then switches it to DPI-based scaling
 * measured against a 96 DPI baseline.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Korrespondenz
{
    public sealed partial class VorlageEinfuegeOptionen : KryptonForm
    {
        public VorlageEinfuegeOptionen()
        {
            SuspendLayout();

            InitializeComponent();
            // These values are set after InitializeComponent so that they replace the Inherit
            // scaling mode the designer assigns.
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            ResumeLayout(false);
        }
    }
}
