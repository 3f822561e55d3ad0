using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.GUI.Indexe;
using IxvoTia.OfficeKit.GUI.Inputs;
using IxvoTia.OfficeKit.GUI.Lookups;
using IxvoTia.OfficeKit.GUI.Security;
using IxvoTia.OfficeKit.IO;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.DBTyping;
using IxvoTia.Wo5.GUITools.Properties;
using IxvoTia.Wo5.GUITools.Utils;
using Krypton.Navigator;
using Krypton.Toolkit;
using SimmoTech.Utils.Serialization;
using static OFC.GUI.HtmlInputField;

namespace IxvoTia.Wo5.GUITools
{
	public sealed partial class OKMaskSearch
	{
	}
}
