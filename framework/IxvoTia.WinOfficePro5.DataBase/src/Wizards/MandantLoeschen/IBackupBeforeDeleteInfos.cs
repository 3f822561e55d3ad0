/*
 * Exposes two read-only values: a string-and-integer pair about the executing user and the full
 * sequence of OFDataBaseInfo entries.
 */
using System;
using System.Collections.Generic;

using IxvoTia.WinOfficePro5.DataBase.Facades;


namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    public interface IBackupBeforeDeleteInfos
    {
        Tuple<String, int> InfoOfExecutingUser { get; }
        IEnumerable<OFDataBaseInfo> FullSetOfDBInfo { get; }

    }
}
