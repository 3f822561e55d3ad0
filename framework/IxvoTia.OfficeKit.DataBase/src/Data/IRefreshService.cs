using System;
using IxvoTia.OfficeKit.Data.Conditions;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using SimmoTech.Utils.Data;
using DbCallbackMessage = IxvoTia.OfficeKit.Plugin.DbManager.DbCallbackMessage;

namespace IxvoTia.OfficeKit.Data
{
    /// <summary>
    /// Ein DataSet, das der Datenbank-Manager aktuell hält: Änderungen anderer (auch aus anderen
    /// Fenstern) kommen als Refresh-DataSet über den Rückmeldekanal des Dienstes.
    /// </summary>
    public interface IRefreshService : IDataBaseManager, IKitServiceService, IDisposable
    {
        bool UpdateDataSet(FastSerializableDataSet theDataSet, DbCallbackMessage[] CallbackHandler, RefreshType Type);

        /// <summary>Zusätzliche Bedingung, die nachgeladene Zeilen der Haupttabelle erfüllen müssen.</summary>
        SqlConditionObject ExtraRefreshCondition { get; set; }

        /// <summary>Auch Refresh-DataSets ohne Änderung senden.</summary>
        bool AllowEmptyRefreshSets { get; set; }

        /// <summary>false: der Dienst nimmt keine Refreshs mehr an.</summary>
        bool RefreshReceiverEnabled { get; set; }
    }
}
