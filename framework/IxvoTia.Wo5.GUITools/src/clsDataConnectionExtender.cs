using System.Drawing.Design;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.RemoteLoader;


namespace IxvoTia.Wo5.GUITools
{
	#region delegate void CellEditingButtonClickEventHandler(object sender, CellEditingButtonClickEventArgs e);
	/// <summary>
	/// delegate void CellEditingButtonClickEventHandler(object sender, CellEditingButtonClickEventArgs e);
	/// </summary>
	public delegate void CellEditingButtonClickEventHandler(object sender, CellEditingButtonClickEventArgs e);
	#endregion
}
