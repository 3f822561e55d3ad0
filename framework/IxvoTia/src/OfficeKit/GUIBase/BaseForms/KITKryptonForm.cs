using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.OfficeKit.GUIBase.BaseForms
{
    /// <summary>
    /// Das Krypton-Fenster des Frameworks, Basis aller Plugin-Fenster: es kann sein Zeichnen
    /// zeitweise aussetzen und kennt die Breite seiner Fensterränder.
    /// </summary>
    public class KITKryptonForm : KryptonForm
    {
        private int PaintSuspendCount;

        /// <summary>
        /// Setzt das Zeichnen des Fensters aus; jeder Aufruf braucht ein ResumePaint.
        /// </summary>
        protected void SuspendPaint()
        {
            PaintSuspendCount++;
        }

        /// <summary>
        /// Hebt ein SuspendPaint auf; nach dem letzten wird das Fenster neu gezeichnet.
        /// </summary>
        protected void ResumePaint()
        {
            if (PaintSuspendCount > 0 && --PaintSuspendCount == 0 && IsHandleCreated)
                Invalidate(true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (PaintSuspendCount == 0)
                base.OnPaintBackground(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (PaintSuspendCount == 0)
                base.OnPaint(e);
        }

        /// <summary>
        /// Die Breite der Fensterränder (Rahmen und Titelleiste): der Abstand zwischen den äußeren
        /// Grenzen des Fensters und seinem Client-Bereich.
        /// </summary>
        public Padding RealWindowBorders
        {
            get
            {
                if (!IsHandleCreated)
                {
                    Size Border = SystemInformation.FrameBorderSize;
                    return FormBorderStyle == FormBorderStyle.None
                        ? Padding.Empty
                        : new Padding(Border.Width, Border.Height + SystemInformation.CaptionHeight, Border.Width, Border.Height);
                }
                Rectangle Client = RectangleToScreen(ClientRectangle);
                Rectangle Outer = Bounds;
                if (Parent != null)
                    Outer = Parent.RectangleToScreen(Outer);
                return new Padding(Client.Left - Outer.Left, Client.Top - Outer.Top, Outer.Right - Client.Right, Outer.Bottom - Client.Bottom);
            }
        }
    }
}
