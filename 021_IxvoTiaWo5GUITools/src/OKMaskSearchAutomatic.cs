using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Constants;
using IxvoTia.OfficeKit.Exceptions.SubTypes;
using IxvoTia.OfficeKit.GUI;
using IxvoTia.OfficeKit.GUI.Indexe;
using IxvoTia.OfficeKit.GUI.Inputs;
using IxvoTia.OfficeKit.GUI.Inputs.Numeral;
using IxvoTia.OfficeKit.GUI.Inputs.Regex;
using IxvoTia.OfficeKit.GUI.Inputs.Timerange;
using IxvoTia.OfficeKit.GUI.Lookups;
using IxvoTia.OfficeKit.GUI.Security;
using IxvoTia.OfficeKit.GUI.Tables.Settings.Fields;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.ToolkitExtensions;
using Krypton.Toolkit;
using IxvoTia.Wo5.DBTyping;
using IxvoTia.Wo5.GUITools.Properties;
using IxvoTia.Wo5.GUITools.Utils;
using static IxvoTia.Wo5.DBTyping.Mitarbeiter;

namespace IxvoTia.Wo5.GUITools
{
	public partial class OKMaskSearch
	{
	}
}
