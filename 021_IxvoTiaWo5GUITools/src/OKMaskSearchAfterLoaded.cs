using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Business.Exceptions;
using IxvoTia.OfficeKit.Constants;
using IxvoTia.OfficeKit.Exceptions.SubTypes;
using IxvoTia.OfficeKit.GUI;
using IxvoTia.OfficeKit.GUI.Inputs;
using IxvoTia.OfficeKit.GUI.Lookups;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools.Properties;
using IxvoTia.Wo5.GUITools.Utils;

namespace IxvoTia.Wo5.GUITools
{
	public partial class OKMaskSearch
	{
	}
}
