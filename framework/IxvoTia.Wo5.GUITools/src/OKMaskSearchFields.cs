using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools.Properties;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.GUITools
{
	public sealed partial class OKMaskSearch
	{
	}
}
