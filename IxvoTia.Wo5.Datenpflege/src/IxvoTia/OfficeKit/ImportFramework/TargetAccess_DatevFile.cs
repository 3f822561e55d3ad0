/*
 * Declares an import target whose database session and database manager are exposed as properties
 * with private setters; its parameterless constructor does nothing.
 */
using SimmoTech.Utils.Data;
using IxvoTia.OfficeKit.Data.Conditions.Compare;
using IxvoTia.OfficeKit.Data.Conditions.Other;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.Plugin;
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.Wo5.Helpers;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.OfficeKit.ImportFramework
{
  public sealed class TargetAccess_DatevFile : TargetAccess
  {
    public TargetAccess_DatevFile()
    {
      
    }

    /// <summary>
    /// Both properties start as null and only this class can assign them.
    /// </summary>
    public ISession TargetDataSetSession { get; private set; } = null;
    public IDataBaseManager DbManager { get; private set; } = null;
  }
}
