/*
 * A sealed Krypton colour button that adds no behaviour of its own.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKColorButton : KryptonColorButton
    {
        public OKColorButton()
            : base()
        {
        }
    }
}
