/*
 * Builds an OfficeKitPrincipal by first collecting key/value infos from the main license and
 * database details through LogonFacade, then passing those infos with all other arguments to the
 * inherited PrincipalAccess creation method.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using IxvoTia.OfficeKit.Remoting.Logon;

namespace IxvoTia.OfficeKit.Logon {

    internal sealed class PrincipalFactory : PrincipalAccess {
        internal PrincipalFactory() : base() {
        }

        internal OfficeKitPrincipal CreatePrincipal(OfficeKitIdentity Identity, RightFlagDictionary Rights, bool isReadOnly, string DBName, string DBName_Display, string MandantName, Guid DBGUID, string Connection, Data.DataBaseTypes DBType, string UserConnection, Data.DataBaseTypes UserDBType, MainLicense MainLicense) {
            // MandantName reaches the principal only through these infos, because the base call
            // below takes no separate mandant argument.
            List<KeyValuePair<string, object>> Infos = LogonFacade.GetInfosKV(MainLicense, DBName, MandantName, DBGUID);
            return base._CreatePrincipal(Identity, Rights, isReadOnly, DBName, DBName_Display, DBGUID, Connection, DBType, UserConnection, UserDBType, MainLicense, Infos);
        }
    }
}
