using System;
using System.Collections.Generic;
using System.Security.Principal;
using IxvoTia.OfficeKit.Security;

namespace IxvoTia.OfficeKit.Logon
{
    // Teil von PrincipalAccess (010): der angemeldete Benutzer und seine Sitzung.
    partial class PrincipalAccess
    {
        /// <summary>
        /// Der in der Benutzerdatenbank angemeldete Benutzer. Der Firmenschlüssel wird nur als
        /// SHA-Hash gehalten, denn die Identität reist mit dem Principal in alle AppDomains.
        /// </summary>
        [Serializable]
        public sealed class OfficeKitIdentity : GenericIdentity
        {
            public OfficeKitIdentity(string NickName, string AuthenticationType, byte[] ComputerUID, int BenutzerID,
                string Vorname, string Nachname, string Abteilung, string Email, string Telefon, string Signatur,
                int ComputerProfileID, byte[] CompanyKey)
                : base(NickName ?? string.Empty, AuthenticationType)
            {
                this.ComputerUID = ComputerUID;
                this.BenutzerID = BenutzerID;
                this.Vorname = Vorname;
                this.Nachname = Nachname;
                this.Abteilung = Abteilung;
                this.Email = Email;
                this.Telefon = Telefon;
                this.Signatur = Signatur;
                this.ComputerProfileID = ComputerProfileID;
                this.CompanyKey = CryptingHelpers.CreateSHAHash(CompanyKey ?? new byte[0]);
            }

            public int BenutzerID { get; }
            public byte[] ComputerUID { get; }
            public int ComputerProfileID { get; }
            /// <summary>SHA-Hash des Firmenschlüssels.</summary>
            public byte[] CompanyKey { get; }
            public string Vorname { get; }
            public string Nachname { get; }
            public string Abteilung { get; }
            public string Email { get; }
            public string Telefon { get; }
            public string Signatur { get; }
        }
    }
}

namespace IxvoTia.OfficeKit
{
    using IxvoTia.OfficeKit.Logon;

    /// <summary>
    /// Der Principal einer Anmeldung: Benutzer, Rechte, gewählte Datenbank (Mandant), Verbindungen
    /// und Lizenz. Er wird beim Anmelden einmal gebaut (PrincipalAccess._CreatePrincipal) und über
    /// Thread.CurrentPrincipal bzw. PrincTransport an alle Threads und AppDomains gereicht.
    /// </summary>
    [Serializable]
    public sealed class OfficeKitPrincipal : IPrincipal
    {
        internal OfficeKitPrincipal(PrincipalAccess.OfficeKitIdentity Identity, RightFlagDictionary Rights, bool isReadOnly,
            string DBName, string DBName_Display, Guid DBGUID, string Connection, Data.DataBaseTypes DBType,
            string UserConnection, Data.DataBaseTypes UserDBType, MainLicense MainLicense, List<KeyValuePair<string, object>> Infos)
        {
            this.Identity = Identity;
            this.Rights = Rights ?? new RightFlagDictionary();
            this.isReadOnly = isReadOnly;
            this.DBName = DBName;
            this.DBName_Display = DBName_Display;
            this.DBGUID = DBGUID;
            this.Connection = Connection;
            this.DBType = DBType;
            this.UserConnection = UserConnection;
            this.UserDBType = UserDBType;
            this.MainLicense = MainLicense;
            this.Infos = Infos ?? new List<KeyValuePair<string, object>>();
        }

        public PrincipalAccess.OfficeKitIdentity Identity { get; }
        IIdentity IPrincipal.Identity => Identity;

        internal RightFlagDictionary Rights { get; }
        /// <summary>Test- oder Nichtlizenz: die Datenbank ist nur lesbar.</summary>
        internal bool isReadOnly { get; }
        internal string DBName { get; }
        internal string DBName_Display { get; }
        internal Guid DBGUID { get; }
        internal string Connection { get; }
        internal Data.DataBaseTypes DBType { get; }
        internal string UserConnection { get; }
        internal Data.DataBaseTypes UserDBType { get; }
        internal MainLicense MainLicense { get; }
        internal List<KeyValuePair<string, object>> Infos { get; }

        /// <summary>
        /// Eine Rolle ist ein Rechtebereich (Scope) der Rechtetabelle; der Benutzer hat sie, wenn
        /// für den Bereich irgendein Recht eingetragen ist.
        /// </summary>
        public bool IsInRole(string role)
        {
            return role != null && Rights.TryGetValue(role, out UserAccessRights.Right right) && right != 0;
        }
    }
}
