
/*
 * Callbacks through which a consumer hears about cell updates, item adds and deletes, current-row
 * moves, resets and bind completion; SetData hands it the chart and connection objects.
 */
namespace IxvoTia.Wo5.GUITools
{
	internal interface IDataConnectionEvents
	{
		void DataSource_ItemUpdated(int nRowIndex, int nColIndex);
		void DataSource_ItemDeleted(int nItemIndex);
		void DataSource_ItemAdded(int nItemIndex);
		void DataSource_SelectedRowChanged(int nPosition);
		void DataSource_ResetItems();
		void DataSource_DataBoundCompleted();
		void SetData(object chart, object dataConnection);
	}
}
