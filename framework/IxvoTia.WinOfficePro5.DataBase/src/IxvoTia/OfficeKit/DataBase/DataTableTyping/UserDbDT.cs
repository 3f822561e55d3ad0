/*
 * Base type for typed tables kept in the logon database, with sealed, serializable subclasses
 * below that add no members. Database access comes from the shared static Db if it is set, and
 * otherwise from a new logon access. Sessions are built with the static DataBaseManager.
 */
using System;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;

namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    public abstract class UserDbINTConfDelTT : INTConfDelTT
    {
        /// <summary>
        /// Shared by all subclasses. When it is set, CreateDbAccess returns this one instance for
        /// any name instead of creating a logon access.
        /// </summary>
        public static IDbAccessHelpers Db;

        private static IDataBaseManager _DbManager;


        public static IDataBaseManager DataBaseManager
        {
            get { return UserDbINTConfDelTT._DbManager; }
            set { UserDbINTConfDelTT._DbManager = value; }
        }


        protected override IDbAccessHelpers CreateDbAccess(string Name)
        {
            if (Db == null)
            {
                return DbManager.CreateLogonDbAccess(Name);
            }
            else
            {
                return Db;
            }
        }

        /// <summary>
        /// The session is built by the base class, but with the static DataBaseManager cast to
        /// DbManager instead of the DbManager argument. That property must therefore hold a
        /// DbManager before a session is created.
        /// </summary>
        protected override DbManager.ISession CreateSession(IDbAccessHelpers Db, DbManager DbManager, string URI, IxvoTia.OfficeKit.Data.Conditions.Sorting.SORT Sort)
        {
            DbManager.ISession session = base.CreateSession(Db, (DbManager)UserDbINTConfDelTT.DataBaseManager, URI, Sort);

            session.MaxRowCount = int.MinValue;

            return session;
        }
    }


    [Serializable()]
    public sealed class TBenutzer : UserDbINTConfDelTT
    {
    }


    [Serializable()]
    public sealed class TAuthentifizierung : UserDbINTConfDelTT
    {
    }


    [Serializable()]
    public sealed class TDataBase : UserDbINTConfDelTT
    {
    }


    [Serializable()]
    public sealed class TConnection : UserDbINTConfDelTT
    {
    }


    [Serializable()]
    public sealed class TComputer : UserDbINTConfDelTT
    {
    }


    [Serializable()]
    public sealed class TComputerProfil : UserDbINTConfDelTT
    {
    }


    [Serializable()]
    public sealed class TRestriction : UserDbINTConfDelTT
    {
    }
}
