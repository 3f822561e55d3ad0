using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.GUI;
using IxvoTia.OfficeKit.GUI.Indexe;
using IxvoTia.OfficeKit.GUI.Inputs;
using IxvoTia.OfficeKit.GUI.Inputs.Numeral;
using IxvoTia.OfficeKit.GUI.Inputs.Timerange;
using IxvoTia.OfficeKit.GUI.Lookups;
using IxvoTia.OfficeKit.GUI.Security;
using IxvoTia.Wo5.GUITools.Properties;
using IxvoTia.Wo5.GUITools.Utils;
using OF.GUI.Login;

namespace IxvoTia.Wo5.GUITools
{
	public partial class OKMaskSearch
	{
	}
}
