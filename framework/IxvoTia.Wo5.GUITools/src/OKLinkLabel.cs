/*
 * Gives KryptonLinkLabel its own toolkit type without adding behavior.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
	public sealed class OKLinkLabel : KryptonLinkLabel
	{
		public OKLinkLabel()
        {
        }
	}
}
