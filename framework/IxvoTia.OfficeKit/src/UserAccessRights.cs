/*
 * Reads a user's rights from the user database into bit flags per scope and checks requested
 * rights against them. FillRightsDictionary takes every (scope ID, right ID) row of one
 * authentication ID. It turns the scope ID into its StandardScopesDb member name and the right ID
 * into flags through ToRight, then ORs all flags of the same scope together. HasUserRight reads
 * the dictionary from the OfficeKitPrincipal on the current thread, refuses writing rights in a
 * read-only database, and combines the requested scope's flags with those of the Vollzugriff
 * scope. Many StandardScopes aliases share one database scope, so lookups always cast to
 * StandardScopesDb and use its name as the key.
 */
using IxvoTia.OfficeKit.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.OfficeKit
{
    /// <summary>
    /// Benutzerrechte. In der Benutzerdatenbank stehen je Benutzer Bereiche (TScope_Choice, Zeilen-ID =
    /// StandardScopesDb) und je Bereich Rechte (TRight_FixedChoice, Zeilen-ID = RightDb). Beim Anmelden
    /// werden sie zu einem RightFlagDictionary (Bereichsname -> Rechte-Flags) zusammengefasst, das
    /// der OfficeKitPrincipal trägt. Bereich 1 mit Recht 1 ist Vollzugriff (Administrator).
    /// </summary>
    public static partial class UserAccessRights
    {
        /// <summary>
        /// Bereiche, wie sie in TScope_Choice stehen; der Wert ist die Zeilen-ID (Reihenfolge beim
        /// Anlegen der Datenbank, nie ändern).
        /// </summary>
        public enum StandardScopesDb
        {
            /// <summary>
            /// Besides being the row ID, each member's name is the dictionary key and the DbName,
            /// so the value and the name of a member both have to stay as they are.
            /// </summary>
            [EnumDisplayText("Vollzugriff")]
            Vollzugriff = 1,
            [EnumDisplayText("Allgemein")]
            Allgemein = 2,
            [EnumDisplayText("Administration")]
            Administration = 3,
            [EnumDisplayText("Datenbankverwaltung")]
            Datenbankverwaltung = 4,
            [EnumDisplayText("Benutzerverwaltung")]
            Benutzerverwaltung = 5,
            [EnumDisplayText("Bürosoftware")]
            Buerosoftware = 6,
            [EnumDisplayText("Adressen und Personen")]
            Adressverwaltung = 7,
            [EnumDisplayText("Dokumente")]
            Dokumente = 8,
            [EnumDisplayText("Aufträge und Vorgänge")]
            Vorgaenge = 9,
            [EnumDisplayText("Entwicklung")]
            Entwicklung = 10,
        }

        /// <summary>
        /// Rechte, wie sie in TRight_FixedChoice stehen; der Wert ist die Zeilen-ID.
        /// </summary>
        public enum RightDb
        {
            /// <summary>
            /// ToRight maps each row ID to flags; Vollzugriff becomes FullAccess, that is all eight
            /// flag bits at once.
            /// </summary>
            [EnumDisplayText("Vollzugriff")]
            [Description("Alle Rechte im Bereich.")]
            Vollzugriff = 1,
            [EnumDisplayText("Ansehen")]
            [Description("Daten im Bereich ansehen.")]
            Ansehen = 2,
            [EnumDisplayText("Erstellen")]
            [Description("Neue Daten im Bereich anlegen.")]
            Erstellen = 3,
            [EnumDisplayText("Bearbeiten")]
            [Description("Vorhandene Daten im Bereich ändern.")]
            Bearbeiten = 4,
            [EnumDisplayText("Löschen")]
            [Description("Daten im Bereich löschen.")]
            Loeschen = 5,
            [EnumDisplayText("Ausführen")]
            [Description("Funktionen des Bereichs ausführen.")]
            Ausfuehren = 6,
            [EnumDisplayText("Administrieren")]
            [Description("Den Bereich verwalten und einrichten.")]
            Administrieren = 7,
            [EnumDisplayText("Aktualisieren und Einrichten")]
            [Description("Aktualisierungen und Lizenzen einspielen.")]
            Aktualisieren = 8,
            [EnumDisplayText("Entwickler")]
            [Description("Entwicklerfunktionen des Bereichs.")]
            Entwickler = 9,
        }

        /// <summary>
        /// Die Bereiche, nach denen das Programm fragt, jeweils auf ihren Bereich der Datenbank
        /// gelegt.
        /// </summary>
        public enum StandardScopes
        {
            /// <summary>
            /// Values, not names, decide the lookup: Admin, System, Verwaltung and Firmenzuordnung
            /// all cast to StandardScopesDb.Administration and therefore check the same dictionary
            /// entry.
            /// </summary>
            Allgemein = StandardScopesDb.Allgemein,
            Administration = StandardScopesDb.Administration,
            AdministratorRights = StandardScopesDb.Administration,
            Verwaltung = StandardScopesDb.Administration,
            Database = StandardScopesDb.Datenbankverwaltung,
            Datenbankverwaltung = StandardScopesDb.Datenbankverwaltung,
            UserManagement = StandardScopesDb.Benutzerverwaltung,
            Buerosoftware = StandardScopesDb.Buerosoftware,
            Software = StandardScopesDb.Buerosoftware,
            Applications = StandardScopesDb.Buerosoftware,
            Person = StandardScopesDb.Adressverwaltung,
            Dokument = StandardScopesDb.Dokumente,
            AuftragBearbeiten = StandardScopesDb.Vorgaenge,
            Development = StandardScopesDb.Entwicklung,
            Mandant = StandardScopesDb.Datenbankverwaltung,
            System = StandardScopesDb.Administration,
            ProgramSystemSettings = StandardScopesDb.Administration,
            Benutzer = StandardScopesDb.Benutzerverwaltung,
            Office = StandardScopesDb.Buerosoftware,
            Admin = StandardScopesDb.Administration,
            /// <summary>Zuordnung der Benutzer zu Firmen (Mandanten): Administration.</summary>
            Firmenzuordnung = StandardScopesDb.Administration,
            /// <summary>Kein Bereich: jeder angemeldete Benutzer.</summary>
            None = 0,
            Adressverwaltung = StandardScopesDb.Adressverwaltung,
            Lieferantenverwaltung = StandardScopesDb.Adressverwaltung,
            Eigene = StandardScopesDb.Adressverwaltung,
            Artikelverwaltung = StandardScopesDb.Buerosoftware,
            Adressen = StandardScopesDb.Adressverwaltung,
            PersonenKunden = StandardScopesDb.Adressverwaltung,
            PersonenLieferanten = StandardScopesDb.Adressverwaltung,
            PersonenEigeneKonten = StandardScopesDb.Adressverwaltung,
            PersonenKorrespondenzIm = StandardScopesDb.Adressverwaltung,
            eigeneKunden = StandardScopesDb.Adressverwaltung,
            eigeneLieferanten = StandardScopesDb.Adressverwaltung,
            OK5AdressDatensatz = StandardScopesDb.Adressverwaltung,
            OtherPersonsWithFinanceAssociation = StandardScopesDb.Adressverwaltung,
            Auftrag = StandardScopesDb.Vorgaenge,
            Vertrieb = StandardScopesDb.Vorgaenge,
            Buchhaltung = StandardScopesDb.Buerosoftware,
            Mahnwesen = StandardScopesDb.Buerosoftware,
            MahnWesen = StandardScopesDb.Buerosoftware,
            Preise = StandardScopesDb.Buerosoftware,
            AlleDateien = StandardScopesDb.Dokumente,
            FreieBerechnungsliste = StandardScopesDb.Allgemein,
        }

        /// <summary>
        /// Rechte als Flags; je RightDb ein Bit. NoRight heißt: kein Recht nötig.
        /// </summary>
        [Flags]
        public enum Right
        {
            /// <summary>
            /// Each distinct right owns one bit from 1 to 128; the other members are aliases or
            /// combinations, and a combination such as AddEdit (Create|Edit = 6) is granted only
            /// when every one of its bits is present.
            /// </summary>
            NoRight = 0,
            NoRights = NoRight,
            Read = 1 << 0,
            ReadAccess = Read,
            Create = 1 << 1,
            Erstellen = Create,
            Edit = 1 << 2,
            Bearbeiten = Edit,
            Delete = 1 << 3,
            Execute = 1 << 4,
            Administrator = 1 << 5,
            Administrate = Administrator,
            Richtig = Administrator,
            UpdateAndSetup = 1 << 6,
            SecurityOfficeFreundXp = UpdateAndSetup,
            Developer = 1 << 7,
            /// <summary>
            /// 1+2+4+8+16+32+64+128 = 255; a scope holding FullAccess satisfies any request,
            /// including combinations.
            /// </summary>
            FullAccess = Read | Create | Edit | Delete | Execute | Administrator | UpdateAndSetup | Developer,
            ReadOnly = Read,
            AddEdit = Create | Edit,
            DeleteRow = Delete,
            AdministrateUsers = Administrator,
            MandantenUndBenutzerVerwalten = Administrator,
            ChangeProfileSettings = Edit,
            LocalAdmin = Administrator,
            RightsAdmin = Administrator,
            _Administrator_ = Administrator,
            Write = Edit,
            Ansehen = Read,
            Teilbereiche = Read,
            CanCreate = Create,
            CanEdit = Edit,
            CanDelete = Delete,
            ChangeDelete = Edit | Delete,
            CreateViewChangeDelete = Create | Read | Edit | Delete,
            Crud = CreateViewChangeDelete,
            Bearbeiten_Extended_4 = Edit,
            MainWindow = Read,
            ViewClicked = Read,
            ProgrammExterneSchnittstelle = Execute,
            Manage = Administrator,
            Configuration = Administrator,
        }

        /// <summary>
        /// Einzelrechte im Bereich Verwaltung, jeweils auf ein Recht gelegt.
        /// </summary>
        public enum Verwaltung
        {
            /// <summary>Einstellungen der Ersteinrichtung und Lizenz ändern.</summary>
            KonfigurationsEinstellungen = Right.UpdateAndSetup,
        }

        /// <summary>
        /// Verwaltung members hold Right values, so the double cast passes them unchanged;
        /// KonfigurationsEinstellungen arrives as UpdateAndSetup (64).
        /// </summary>
        public static bool HasUserRight(StandardScopes Scope, Verwaltung Right, bool IgnoreReadOnly = false)
        {
            return HasUserRight(Scope, (Right)(int)Right, IgnoreReadOnly);
        }

        /// <summary>
        /// Rechte, die Daten ändern; in einer nur lesbaren Datenbank (Test/ohne Lizenz) gibt es sie nicht.
        /// </summary>
        private const Right WritingRights = Right.Create | Right.Edit | Right.Delete;

        /// <summary>
        /// An ID with no case here yields NoRight, so an unknown stored right adds no bits when
        /// FillRightsDictionary ORs it in.
        /// </summary>
        public static Right ToRight(RightDb right)
        {
            switch (right)
            {
                case RightDb.Vollzugriff: return Right.FullAccess;
                case RightDb.Ansehen: return Right.Read;
                case RightDb.Erstellen: return Right.Create;
                case RightDb.Bearbeiten: return Right.Edit;
                case RightDb.Loeschen: return Right.Delete;
                case RightDb.Ausfuehren: return Right.Execute;
                case RightDb.Administrieren: return Right.Administrator;
                case RightDb.Aktualisieren: return Right.UpdateAndSetup;
                case RightDb.Entwickler: return Right.Developer;
                default: return Right.NoRight;
            }
        }

        /// <summary>
        /// Prüft ein Recht des angemeldeten Benutzers. Ohne Anmeldung gibt es kein Recht. In einer nur
        /// lesbaren Datenbank fehlen die ändernden Rechte, außer IgnoreReadOnly ist gesetzt.
        /// </summary>
        public static bool HasUserRight(StandardScopes Scope, Right Right, bool IgnoreReadOnly = false)
        {
            // This check comes before the NoRight shortcut, so without an OfficeKitPrincipal even
            // NoRight is refused.
            if (!(Thread.CurrentPrincipal is OfficeKitPrincipal principal))
                return false;
            // A request is refused if it contains any of Create, Edit or Delete, even mixed with
            // other bits: CreateViewChangeDelete and FullAccess fail, while Read, Execute or
            // Administrator go on to the normal check.
            if (principal.isReadOnly && !IgnoreReadOnly && (Right & WritingRights) != 0)
                return false;
            return HasUserRight(principal.Rights, Scope, Right);
        }

        /// <summary>
        /// Prüft ein Recht in einem Rechteverzeichnis. Vollzugriff (auf den Bereich oder überhaupt)
        /// schließt jedes Recht ein.
        /// </summary>
        public static bool HasUserRight(RightFlagDictionary Rights, StandardScopes Scope, Right Right)
        {
            // NoRight is granted here, before the null check, so it passes even when Rights is
            // null.
            if (Right == Right.NoRight)
                return true;
            if (Rights == null)
                return false;
            // The Vollzugriff scope acts as a global grant: its flags are added to every scope's
            // flags before the comparison.
            Rights.TryGetValue(StandardScopesDb.Vollzugriff.ToString(), out Right all);
            // Example: scope Person casts to Adressverwaltung (7); if that entry holds Read|Create
            // = 3 and Edit (4) is asked, 3 & 4 = 0 ≠ 4, so false. None (0) has no StandardScopesDb
            // member, so its key is "0" and only Vollzugriff flags can grant it.
            Rights.TryGetValue(((StandardScopesDb)Scope).ToString(), out Right granted);
            granted |= all;
            return (granted & Right) == Right;
        }

        /// <summary>
        /// Liest die Rechte eines Benutzers aus der Benutzerdatenbank: je Bereich die Rechte als Flags.
        /// </summary>
        public static RightFlagDictionary FillRightsDictionary(IDbAccessHelpers Db, int AuthenticationId, int ComputerProfileID, int SelectedDataBase)
        {
            // Yields one row per pair of scope entry and right detail for the given authentication
            // ID; column 0 is the scope ID and column 1 the right ID.
            const string Sql = "SELECT TAuthentifizierungRightScope.Scope_ChoiceID, TAuthentifizierungRightScopeDetail.Right_FixedChoiceID"
                + " FROM TAuthentifizierungRightScope INNER JOIN TAuthentifizierungRightScopeDetail"
                + " ON TAuthentifizierungRightScope.AuthentifizierungRightScopeID = TAuthentifizierungRightScopeDetail.AuthentifizierungRightScopeID"
                + " WHERE TAuthentifizierungRightScope.AuthentifizierungID = @ID";

            // An empty result leaves this empty, and then every check other than NoRight fails.
            RightFlagDictionary Rights = new RightFlagDictionary();
            DataTable Table = Db.DbQueryTable(Sql, Db.CreateParameter(AuthenticationId, "ID"));
            // Rows of one scope are merged: (5, 2) and (5, 4) give "Benutzerverwaltung" =
            // Read|Edit = 5.
            foreach (DataRow Row in Table.Rows)
            {
                // A scope ID without a member becomes its number as the key; a NULL column makes
                // Convert.ToInt32 throw, since DBNull cannot be converted.
                string Scope = ((StandardScopesDb)System.Convert.ToInt32(Row[0])).ToString();
                Right Granted = ToRight((RightDb)System.Convert.ToInt32(Row[1]));
                Rights.TryGetValue(Scope, out Right Old);
                Rights[Scope] = Old | Granted;
            }
            return Rights;
        }

        /// <summary>
        /// Eigenschaften eines Bereichs der Datenbank; DbName ist die Bezeichnung in TScope_Choice.
        /// </summary>
        public sealed class DbScopeEnumProp : EnumProperties<StandardScopesDb>
        {
            /// <summary>
            /// Instances are made only by Get and GetAll; each call builds a new object.
            /// </summary>
            private DbScopeEnumProp(StandardScopesDb Value) : base(Value) { }

            /// <summary>
            /// This is the member name, not the display text: Buerosoftware rather than
            /// Bürosoftware.
            /// </summary>
            public string DbName => Enum.ToString();

            /// <summary>
            /// new hides the base Get, so callers of this class receive a DbScopeEnumProp.
            /// </summary>
            public static new DbScopeEnumProp Get(StandardScopesDb Value) => new DbScopeEnumProp(Value);

            /// <summary>
            /// Returned in declaration order, which is also ascending row ID.
            /// </summary>
            public static new DbScopeEnumProp[] GetAll() =>
                ((StandardScopesDb[])System.Enum.GetValues(typeof(StandardScopesDb))).Select(v => new DbScopeEnumProp(v)).ToArray();

            /// <summary>
            /// Lists that show these objects show Display rather than the member name.
            /// </summary>
            public override string ToString() => Display;
        }

        /// <summary>
        /// Eigenschaften eines Rechts der Datenbank; DbName ist die Bezeichnung in TRight_FixedChoice,
        /// der Indexer gibt die Beschreibung des Rechts für einen Bereich.
        /// </summary>
        public sealed class DbRightEnumProp : EnumProperties<RightDb>
        {
            /// <summary>
            /// Same pattern as DbScopeEnumProp: private constructor, a new object per Get.
            /// </summary>
            private DbRightEnumProp(RightDb Value) : base(Value) { }

            /// <summary>
            /// Member name, such as Loeschen rather than Löschen.
            /// </summary>
            public string DbName => Enum.ToString();

            /// <summary>
            /// Joins the scope's Display and this right's Description with a colon and a space, so
            /// one right reads differently in each scope.
            /// </summary>
            public string this[StandardScopesDb Scope] =>
                string.Format("{0}: {1}", DbScopeEnumProp.Get(Scope).Display, Description);

            public static new DbRightEnumProp Get(RightDb Value) => new DbRightEnumProp(Value);

            /// <summary>
            /// Every RightDb member in declaration order, Vollzugriff first.
            /// </summary>
            public static new DbRightEnumProp[] GetAll() =>
                ((RightDb[])System.Enum.GetValues(typeof(RightDb))).Select(v => new DbRightEnumProp(v)).ToArray();

            public override string ToString() => Display;
        }
    }
}
