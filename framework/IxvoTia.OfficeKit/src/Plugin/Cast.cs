/*
 * Converts between IDbAccessHelpers and DbManager.DbAccessContainer in both directions, with null
 * in either direction giving null.
 */
using static IxvoTia.OfficeKit.Plugin.DbManager;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.LifetimeServices;

namespace IxvoTia.OfficeKit.Plugin {
    /// <summary>
    /// Box, Unbox allows interoperation between IDbAccessHelpers and DbAccessContainer  
    /// </summary>
    public static class Cast
    {
        public static IDbAccessHelpers Unbox(DbManager.DbAccessContainer Container)
        {
            if (Container != null)
                return Container.Db;
            else
                return null;
        }

        public static DbAccessContainer Box(IDbAccessHelpers Db)
        {
            // Each call wraps the helper in a new container, so boxing the same helper twice
            // yields two distinct containers.
            if (Db != null)
                return new DbAccessContainer(Db);
            else
                return null;
        }
    }
}
