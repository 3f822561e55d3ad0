using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Business;
using IxvoTia.Wo5.GUITools.Properties;

namespace IxvoTia.Wo5.GUITools
{
	public partial class OKMaskSearch
	{
	}
}
