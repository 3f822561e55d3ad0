using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools.Properties;

namespace IxvoTia.Wo5.GUITools
{
	public partial class OKMaskSearch
	{
	}
}
