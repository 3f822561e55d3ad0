/*
 * A Krypton button that exposes its inherited palette objects through IOKButtonCommon, so other
 * code can style buttons through that interface whatever their concrete type.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKButton : KryptonButton, IOKButtonCommon
    {
        public OKButton()
        {
        }

        /// <summary>
        /// Explicit interface members return the base button's own palette instances, so changes
        /// made through the interface change this button's appearance.
        /// </summary>
        PaletteTripleRedirect IOKButtonCommon.OverrideDefault
        {
            get { return base.OverrideDefault; }
        }
        PaletteTripleRedirect IOKButtonCommon.StateCommon
        {
            get { return base.StateCommon; }
        }
        PaletteTriple IOKButtonCommon.StateTracking
        {
            get { return base.StateTracking; }
        }
        PaletteTriple IOKButtonCommon.StateDisabled
        {
            get { return base.StateDisabled; }
        }
        PaletteTriple IOKButtonCommon.StatePressed
        {
            get { return base.StatePressed; }
        }
        PaletteTripleRedirect IOKButtonCommon.OverrideFocus
        {
            get { return base.OverrideFocus; }
        }
    }
}
