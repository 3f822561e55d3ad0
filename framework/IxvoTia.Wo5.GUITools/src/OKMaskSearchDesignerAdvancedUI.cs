using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTia.OfficeKit.Business;
using IxvoTia.Wo5.GUITools.Properties;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.Linq.Expressions;
using ExpressionE = System.Linq.Expressions.Expression;

namespace IxvoTia.Wo5.GUITools
{
	public partial class OKMaskSearch
	{
	}
}
