/*
 * Sealed subclass of the Krypton check box that adds no behaviour of its own.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKCheckBox : KryptonCheckBox
    {
        public OKCheckBox()
        {
        }
    }
}
