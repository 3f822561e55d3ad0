using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools.Properties;
using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.GUITools
{
	public sealed partial class OKMaskSearch
	{
	}
}
