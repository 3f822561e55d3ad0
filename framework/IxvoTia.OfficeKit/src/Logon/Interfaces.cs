/*
 * The connection, licence and key data that logon initialisation provides, and the possible
 * outcomes of looking up stored info: found, with or without refresh, unsafe to refresh, missing,
 * or ambiguous.
 */
using IxvoTia.OfficeKit.Data;
using System;
using System.Net;

namespace IxvoTia.OfficeKit.Logon
{
    internal interface IInitInfo
    {
        String Con { get; }

        MainLicense MainLicense { get; }

        IPAddress[] ServerIPs { get; }

        DataBaseTypes DbType { get; }

        Byte[] ComputerIdentity { get; }

        Byte[] CompanyKey { get; }
    }

    internal enum FindInfoResult
    {
        Found_NoRefreshNeeded,
        Found_RefreshNeeded,
        Found_UnsecureForRefresh,
        NotFound,
        Ambiguous
    }
}
