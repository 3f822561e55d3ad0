/*
 * Wraps the Krypton check button so code can handle it through IOKButtonCommon, exposing its
 * existing palette state and override properties via explicit interface members and adding nothing
 * else.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKCheckButton : KryptonCheckButton, IOKButtonCommon
    {
        public OKCheckButton()
        {
        }

        /// <summary>
        /// Each interface member forwards to the inherited property of the same name, so interface
        /// callers and direct callers read through the same getter, while the explicit form keeps
        /// these duplicates off the class's public surface.
        /// </summary>
        PaletteTripleRedirect IOKButtonCommon.OverrideDefault
        {
            get
            {
                return this.OverrideDefault;
            }
        }
        PaletteTripleRedirect IOKButtonCommon.StateCommon
        {
            get
            {
                return this.StateCommon;
            }
        }
        /// <summary>
        /// Tracking, disabled and pressed are typed PaletteTriple, unlike the PaletteTripleRedirect
        /// default, common and focus members.
        /// </summary>
        PaletteTriple IOKButtonCommon.StateTracking
        {
            get
            {
                return this.StateTracking;
            }
        }
        PaletteTriple IOKButtonCommon.StateDisabled
        {
            get
            {
                return this.StateDisabled;
            }
        }
        PaletteTriple IOKButtonCommon.StatePressed
        {
            get
            {
                return this.StatePressed;
            }
        }
        PaletteTripleRedirect IOKButtonCommon.OverrideFocus
        {
            get
            {
                return this.OverrideFocus;
            }
        }
    }
}
