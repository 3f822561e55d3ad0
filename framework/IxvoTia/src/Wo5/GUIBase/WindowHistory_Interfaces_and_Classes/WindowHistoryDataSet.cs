using System;
using System.Data;
using System.Runtime.Serialization;

namespace IxvoTia.Wo5.GUIBase.WindowHistory_Interfaces_and_Classes
{
    /// <summary>
    /// Der Verlauf der geöffneten Fenster: je Eintrag, wie das Fenster wieder geöffnet wird
    /// (ReopenID), seine Beschreibung und wann es geöffnet wurde.
    /// </summary>
    [Serializable]
    public class WindowHistoryDataSet : DataSet
    {
        public const string HistoryTableName = "WindowHistory";

        public WindowHistoryDataSet()
        {
            DataSetName = nameof(WindowHistoryDataSet);
            DataTable History = Tables.Add(HistoryTableName);
            History.Columns.Add("ReopenID", typeof(string));
            History.Columns.Add("Description", typeof(string));
            History.Columns.Add("Opened", typeof(DateTime));
        }

        protected WindowHistoryDataSet(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
