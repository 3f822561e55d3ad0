/*
 * Draws a standard ProgressBar vertically by adding the vertical style bit to the window creation
 * parameters used when the native handle is created.
 */
using System.Windows.Forms;

namespace IxvoTia.Wo5.GUITools.Controls
{
    public class VerticalProgressBar : ProgressBar
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                p.Style |= 0x04; // PBS_VERTICAL
                return p;
            }
        }
    }
}
