/*
 * Shows the database manager's management info as one line per entry. If no database manager is
 * loaded, the page shows a fixed message instead.
 */
using System;
using System.Data;
using System.Text;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;

namespace IxvoTia.OfficeKit.ManagementPages
{
    /// <summary>
    /// Zeigt die Verwaltungsinformationen des Datenbank-Managers.
    /// </summary>
    internal sealed class DataBaseManagerInfoPage : InfoTextPageBase
    {
        public DataBaseManagerInfoPage()
            : base("DataBaseManager Info")
        {
        }

        protected override string BuildInfoText()
        {
            var sb = new StringBuilder();
            // The result is null when there are no required components, or when the manager is not
            // a KitService. Either case gives the fixed message.
            KitService manager = Managers.RequiredComponents?.DataBaseManager as KitService;
            if (manager == null)
                return "Kein Datenbank-Manager geladen.";

            // With a null result the page stays empty. Each other entry is added as its ToString
            // text.
            ParamContainer result = KitService.GetManagementInfo(manager);
            if (result != null)
                foreach (object o in (object[])result)
                {
                    // DataSets are not shown in the text view, like on the other pages.
                    if (o is DataSet)
                        continue;
                    sb.Append(o).Append(Environment.NewLine);
                }
            return sb.ToString();
        }
    }
}
