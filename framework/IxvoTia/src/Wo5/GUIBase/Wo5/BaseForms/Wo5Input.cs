/*
 * Fixed-size input dialog with an info label and a multiline text box. After designer setup it
 * re-applies 96-DPI auto-scaling inside a suspended layout.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUIBase.Wo5.BaseForms
{
    public sealed partial class Wo5Input : KryptonForm
    {
        public Wo5Input()
        {
            SuspendLayout();
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ResumeLayout(false);
        }
    }
}
