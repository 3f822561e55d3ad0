using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.WinOfficePro5.DataBase;
using static IxvoTia.OfficeKit.Helpers.OperationThread;
using static IxvoTia.OfficeKit.Plugin.SettingsManager;

namespace IxvoTia.OfficeKit.DataBase.Maintenance
{
    /// <summary>
    /// Anlegen einer Mandantendatenbank, ihre Freigabe, die Netzwerk-Aktualisierung über die
    /// Spalte TouchDate und der Ablauf Reparieren/Prüfen/Einfügen.
    /// </summary>
    public partial class DataBaseWinOffice5
    {
        /// <summary>
        /// Spalte, die jede Änderung einer Zeile mit der Serverzeit stempelt; die
        /// Netzwerk-Aktualisierung lädt nur Zeilen nach, deren Stempel jünger ist als der letzte
        /// Abgleich.
        /// </summary>
        internal const string cTouchDate = "TouchDate";

        /// <summary>
        /// Wann Inserts läuft: vor dem Befüllen (Pre) oder danach, mit oder ohne übernommene Daten.
        /// </summary>
        internal enum Insertpoint
        {
            Pre,
            Post_WithMigration,
            Post_WithoutMigration,
        }

        /// <summary>
        /// Legt die Datenbank des Mandanten an und liefert ihre Verbindungszeichenfolge (bei Access
        /// den Dateipfad): Access als Datei OF_&lt;Mandant&gt;Data.ofdb im Verzeichnis, SQL Server
        /// als Datenbank OF_&lt;Mandant&gt; auf dem Server des Programms, mit den Dateien im
        /// Verzeichnis. Null, wenn es sie schon gibt oder das Anlegen scheitert.
        /// </summary>
        internal static string CreateDB(IOperationFeedback Feedback, string DatenDirectory, string MandantName, DataBaseTypes DataBaseType, string Password, UndoActions UndoActions)
        {
            switch (DataBaseType)
            {
                case DataBaseTypes.MSAccess:
                    {
                        var path = MSAccess.CreateFullFileName(DatenDirectory, MandantName);
                        if (File.Exists(path))
                        {
                            Feedback?.SendMessage("Access-Datenbank existiert bereits: " + path, KitMessageType.Error);
                            return null;
                        }
                        MSAccess.CreateEmptyDatabase(path, Password ?? string.Empty, MSAccess.DbVersions.Access2000, UndoActions);
                        Feedback?.SendMessage("Access-Datenbank erzeugt.", KitMessageType.Done);
                        return path;
                    }
                case DataBaseTypes.SqlServer:
                    {
                        var file = MSSqlServer.CreateFullDatenDbFileName(DatenDirectory, MandantName);
                        if (File.Exists(file))
                        {
                            Feedback?.SendMessage("SqlServer-Datenbankdatei existiert bereits: " + file, KitMessageType.Error);
                            return null;
                        }
                        return MSSqlServer.EnsureDataBase(Feedback, DatenDirectory, MSSqlServer.CreateNewFullDbName(MandantName), DbServerSelectionInfo.SqlCredential,
                            DbServerSelectionInfo.SqlServerType, DbServerSelectionInfo.SqlServerName, UndoActions, false, false);
                    }
                default:
                    throw new NotSupportedException(DataBaseType.ToString());
            }
        }

        /// <summary>
        /// Es gibt genau eine Freigabe-Zeile mit der ID 1; sie wird beim ersten Mal mit festem
        /// Schlüssel eingefügt und danach geändert.
        /// </summary>
        internal static void SetSharedFolder(IDbAccessHelpers Db, IDataBaseUtil DbUpdateUtil, string MandantShare)
        {
            if (!Db.TestExistance("TSharedFolder", new[] { "SharedFolderID" }, new object[] { 1 }))
                Db.InsertData("TSharedFolder", new[] { "SharedFolderID", "SharedFolderUNC" }, new object[] { 1, MandantShare }, false, true);
            else
                Db.UpdateData("TSharedFolder", "WHERE SharedFolderID=1", new[] { "SharedFolderUNC" }, new object[] { MandantShare });
        }

        /// <summary>
        /// Stand der Struktur, den CheckStructure in TVersion (CompanyId "KIT") einträgt.
        /// </summary>
        private const double cStructureVersion = 2.6;

        /// <summary>
        /// Die Struktur muss geprüft werden, wenn TVersion fehlt, keinen Eintrag für "KIT" hat oder
        /// dieser einen anderen Stand nennt.
        /// </summary>
        internal static bool MustCheckStructure(IDbAccessHelpers Db)
        {
            try
            {
                var version = Db.ExecuteScalarExt("SELECT Version FROM TVersion WHERE CompanyId = @_CompanyId", Db.CreateParameter("KIT", "_CompanyId"));
                return version == null || version == DBNull.Value || Math.Abs(Convert.ToDouble(version) - cStructureVersion) > 0.0001;
            }
            catch (System.Data.Common.DbException)
            {
                return true;
            }
        }

        /// <summary>
        /// Der Reparaturlauf: bringt die Struktur auf den erwarteten Stand und räumt dabei verwaiste
        /// Detaildaten auf (CheckStructure); die Meldungen des Laufs landen, wenn gewünscht, in
        /// sErrors.
        /// </summary>
        internal static void ReorganizeCheckRepairInsert(IDbAccessHelpers Db, IDataBaseUtil DbUtil, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, System.Text.StringBuilder sErrors = null)
        {
            Trace.TraceInformation("IN: ReorganizeCheckRepairInsert({0}, {1})", Db.GetDbType(), DbUtil.GetType().Name);
            EventHandler<DbChangeExecutedEventArgs> collect = (s, e) => sErrors?.AppendLine($"{e.ChangeType} {e.TableName} {e.Details}".TrimEnd());
            DbUtil.DbChangeExecuted += collect;
            try
            {
                CheckStructure(Db, DbUtil, GlobalSettingsCollection);
            }
            finally
            {
                DbUtil.DbChangeExecuted -= collect;
            }
            Trace.TraceInformation("OUT: ReorganizeCheckRepairInsert({0}, {1})", Db.GetDbType(), DbUtil.GetType().Name);
        }

        /// <summary>
        /// Verhindert, dass die Stempel-Trigger sich über ihr eigenes UPDATE erneut auslösen.
        /// </summary>
        private static void EnsureNetworkRefreshProcedures(IDataBaseUtil DbUtil, IDbAccessHelpers Db)
        {
            if (DbUtil is DbVerifyUtil || Db.GetDbType() != DataBaseTypes.SqlServer)
                return;
            Db.ExecuteQueryExt("DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(DB_NAME()) + N' SET RECURSIVE_TRIGGERS OFF'; EXEC (@sql);");
        }

        /// <summary>
        /// Liefert den Schritt, der auf dem SQL Server den Trigger "&lt;Tabelle&gt;_touched"
        /// anlegt: er stempelt eingefügte und geänderte Zeilen in TouchDate mit der Serverzeit,
        /// außer TouchDate wurde ausdrücklich gesetzt. Der Schlüssel ist der Tabellenname ohne das
        /// erste Zeichen plus "ID", z.B. TPerson und PersonID. Eine reine Prüfung ändert nichts.
        /// </summary>
        private static Action CreateNetworkRefreshChangeColumn(IDataBaseUtil DbUtil, IDbAccessHelpers Db, string TableName)
        {
            return () =>
            {
                if (DbUtil is DbVerifyUtil || Db.GetDbType() != DataBaseTypes.SqlServer)
                    return;
                var trigger = TableName + "_touched";
                var exists = Db.ExecuteScalarExt("SELECT name FROM sysobjects WHERE name = @name", Db.CreateParameter(trigger, "name"));
                if (exists is string)
                    return;
                var schema = MSSqlServer.GetSchema();
                var key = TableName.Substring(1) + "ID";
                Db.ExecuteQueryExt(string.Format(@"
                    CREATE TRIGGER [{0}].[{1}]
                    ON [{0}].[{2}] FOR INSERT, UPDATE AS
                    BEGIN
                        IF UPDATE({3})
                            RETURN
                        UPDATE t
                            SET t.{3} = GetDate()
                            FROM [{0}].[{2}] AS t
                            INNER JOIN inserted AS i
                            ON t.{4} = i.{4};
                    END
", schema, trigger, TableName, cTouchDate, key));
            };
        }

        /// <summary>
        /// Standardeinträge einer Mandantendatenbank. Erhalten ist davon nur die Freigabe-Zeile
        /// (ID 1), die vor dem Befüllen angelegt wird, damit SetSharedFolder sie nur noch ändert;
        /// die übrigen Standarddaten dieser Version liegen nicht vor (die Einstellungen des neuen
        /// Mandanten schreibt MandantFacade in DbInit/Settings.init seiner Freigabe).
        /// </summary>
        internal static void Inserts(IDbAccessHelpers Db, IDataBaseUtil DbUtil, Insertpoint Point, string MandantShare, List<KeyValuePair<GlobalSetting, object>> GlobalSettingsCollection, params object[] args)
        {
            if (DbUtil is DbVerifyUtil || Point != Insertpoint.Pre)
                return;
            if (!Db.TestExistance("TSharedFolder", new[] { "SharedFolderID" }, new object[] { 1 }))
                Db.InsertData("TSharedFolder", new[] { "SharedFolderID", "SharedFolderUNC" }, new object[] { 1, (object)MandantShare ?? DBNull.Value }, false, true);
            // Die Artikelgruppe „Alle“ (ID 1 per Definition): ihr teilt der Import (StdALLEGroupHandler) jeden neuen Artikel zu (vor den Seiten
            // der Grundeinstellungen, die für ihre Auswahllisten eine leere Zeile 1 anlegen).
            if (!Db.TestExistance("TArtikelGruppe_FixedChoice", new[] { "ArtikelGruppe_FixedChoiceID" }, new object[] { 1 }))
                Db.InsertData("TArtikelGruppe_FixedChoice", new[] { "ArtikelGruppe_FixedChoiceID", "Bezeichnung", "Visible", "Geloescht" }, new object[] { 1, "Alle", true, false }, false, true);
            // Die Seiten der Grundeinstellungen (030, Settings): Aufruf, Editor (1 Auswahlliste, 2 eigene Seite), DataSet,
            // Name, Tabelle, Sortierfeld, Konfiguration. Die Auswahllisten blenden ihre Zeile mit ID 1 (keine Angabe) aus.
            if (!Db.TestExistance("TSettingsMapping", new string[0], new object[0]))
                foreach (object[] Seite in new[]
                {
                    new object[] { "KIT.Settings.Person_Anrede", 1, "Person_Anrede", "Anrede", "TPersonAnrede_LookUp", "Bezeichnung", "Person_Anrede" },
                    new object[] { "KIT.Settings.Person_Gruppen", 1, "Person_Gruppe", "Kundengruppen", "TPersonGruppe_FixedChoice", "Bezeichnung", "Person_Gruppen" },
                    new object[] { "KIT.Settings.Person_Titel", 1, "Person_Titel", "Titel", "TPersonTitel_LookUp", "Bezeichnung", "Person_Titel" },
                    new object[] { "KIT.Settings.Vorgang_Versandart", 1, "Vorgang_Versandart", "Versandart", "TVorgangVersandArt_FixedChoice", "Bezeichnung", "Vorgang_Versandart" },
                    new object[] { "KIT.Settings.Vorgang_Zahlungsart", 1, "Vorgang_Zahlungsart", "Zahlungsart", "TVorgangZahlungsArt_FixedChoice", "Bezeichnung", "Vorgang_Zahlungsart" },
                    new object[] { "KIT.Settings.Vorgang_Zahlungsziel", 1, "Vorgang_Zahlungsziel", "Zahlungsziel", "TVorgangZahlungsZiel_Choice", "Bezeichnung", "Vorgang_Zahlungsziel" },
                    new object[] { "KIT.Settings.Vorgang_Skonto", 1, "Vorgang_Skonto", "Skonto", "TVorgangSkonto_Choice", "Bezeichnung", "Vorgang_Skonto" },
                    new object[] { "KIT.Settings.Vorgang_ZuschlagAbzugVRB", 1, "Vorgang_ZuschlagAbzugArtVRB", "Abzüge und Zuschläge vor Rechnungsbetrag", "TVorgangZuschlagAbzugArt_LookUp", "Bezeichnung", "Vorgang_ZuschlagAbzugVRB" },
                    new object[] { "KIT.Settings.Vorgang_ZuschlagAbzugNRB", 1, "Vorgang_ZuschlagAbzugArtNRB", "Abzüge und Zuschläge nach Rechnungsbetrag", "TVorgangZuschlagAbzugArt_LookUp", "Bezeichnung", "Vorgang_ZuschlagAbzugNRB" },
                    new object[] { "KIT.Settings.Artikel_Einheit", 1, "Artikel_Einheit", "Einheit", "TArtikelEinheit_FixedChoice", "Bezeichnung", "Artikel_Einheit" },
                    new object[] { "KIT.Settings.Artikel_MWSt", 1, "Artikel_MWSt", "MWSt", "TArtikelMWSt_FixedChoice", "Bezeichnung", "Artikel_MWSt" },
                    new object[] { "KIT.Settings.Artikel_Gruppen", 1, "Artikel_Gruppe", "Artikelgruppen", "TArtikelGruppe_FixedChoice", "Bezeichnung", "Artikel_Gruppen" },
                    new object[] { "KIT.Settings.Artikel_Lagerort", 1, "Artikel_LagerOrt", "Lagerort", "TLagerOrt_FixedChoice", "Bezeichnung", "Artikel_Lagerort" },
                    new object[] { "KIT.Settings.Fahrzeug_Hersteller", 1, "Fahrzeug_Hersteller", "Fahrzeughersteller", "TFahrzeugHersteller_FixedChoice", "Bezeichnung", "Fahrzeug_Hersteller" },
                    new object[] { "KIT.Settings.Fahrzeug_Modellbezeichnung", 1, "Fahrzeug_Modellbezeichnung", "Modellbezeichnung", "TFahrzeugModellbezeichnung_FixedChoice", "Bezeichnung", "Fahrzeug_Modellbezeichnung" },
                    new object[] { "KIT.Settings.Reifen_Hersteller", 1, "Reifen_Hersteller", "Reifenhersteller", "TReifenHersteller_FixedChoice", "Bezeichnung", "Reifen_Hersteller" },
                    new object[] { "KIT.Settings.Reifen_Typ", 1, "Reifen_Typ", "Reifentyp", "TReifenTyp_FixedChoice", "Bezeichnung", "Reifen_Typ" },
                    new object[] { "KIT.Settings.Artikel_Preisgruppen", 2, "Artikel_Preisgruppen", "Preisgruppen", "TArtikelPreisGruppe_FixedChoice", "Bezeichnung", "Artikel_Preisgruppen" },
                    new object[] { "KIT.Settings.Person_Kundennummern", 2, "Person_Kundennummern", "Kundennummern", "TPersonNummer", "PersonNummerID", "Person_Kundennummern" },
                    new object[] { "KIT.Settings.Sucheinstellungen", 2, "", "Sucheinstellungen", "", "", "Sucheinstellungen" },
                    new object[] { "KIT.Settings.Vorgang_Vorgangsnummern", 2, "Vorgang_Vorgangsnummern", "Auftragsnummern", "TVorgangNummer", "VorgangNummerID", "Vorgang_Vorgangsnummern" },
                    new object[] { "KIT.Settings.Vorgang_Typ", 2, "Vorgang_Typ", "Auftragstypen", "TVorgangTyp_FixedChoice", "VorgangTyp_FixedChoiceID", "Vorgang_Typ" },
                    new object[] { "KIT.Settings.Vorgang_Waehrung", 2, "Vorgang_Waehrung", "Währung", "TWaehrung_FixedChoice", "Bezeichnung", "Vorgang_Waehrung" },
                })
                {
                    Db.InsertData("TSettingsMapping", new[] { "CallID", "SettingsEditorTyp_FixedChoiceID", "DataSetKey_Name", "GUI_Name", "Table_Name", "SortField_Name", "Config_Name" }, Seite);
                    string Tabelle = (string)Seite[4];
                    if ((int)Seite[1] == 1 && !Db.TestExistance(Tabelle, new[] { Tabelle.Substring(1) + "ID" }, new object[] { 1 }))
                        Db.InsertData(Tabelle, new[] { Tabelle.Substring(1) + "ID", "Bezeichnung" }, new object[] { 1, "" }, false, true);
                }
            // Die Standardwährung (ID 1, Euro), die der Start setzt, wenn keine gewählt ist (RequiredComponentsManager).
            if (!Db.TestExistance("TWaehrung_FixedChoice", new[] { "Waehrung_FixedChoiceID" }, new object[] { 1 }))
                Db.InsertData("TWaehrung_FixedChoice", new[] { "Waehrung_FixedChoiceID", "Bezeichnung", "Kuerzel", "Symbol", "Basic", "Geloescht" }, new object[] { 1, "Euro", "EUR", "€", true, false }, false, true);
            // Die Zahlungsart „keine Angabe“ (ID 1): auf sie setzt das Löschen einer Zahlungsart (030) deren Vorgänge zurück, die Vorprüfung
            // der E-Rechnung (033) liest sie als fehlende Zahlungsart.
            if (!Db.TestExistance("TVorgangZahlungsArt_FixedChoice", new[] { "VorgangZahlungsArt_FixedChoiceID" }, new object[] { 1 }))
                Db.InsertData("TVorgangZahlungsArt_FixedChoice", new[] { "VorgangZahlungsArt_FixedChoiceID", "Bezeichnung", "Geloescht" }, new object[] { 1, "", false }, false, true);
            // Die Zahlungsart Bar (ID 2, TVorgangZahlungsArt_FixedChoice.ID.Bar): die Auswahlboxinhalte (030) blenden ID 1 und 2 aus,
            // ohne sie bekäme die erste dort angelegte Zahlungsart die ID 2 und stünde nicht in der Liste.
            if (!Db.TestExistance("TVorgangZahlungsArt_FixedChoice", new[] { "VorgangZahlungsArt_FixedChoiceID" }, new object[] { 2 }))
                Db.InsertData("TVorgangZahlungsArt_FixedChoice", new[] { "VorgangZahlungsArt_FixedChoiceID", "Bezeichnung", "Geloescht" }, new object[] { 2, "Bar", false }, false, true);
            // Die Abzüge und Zuschläge (030) blenden wie die Zahlungsarten ID 1 und 2 aus: ohne Zeile 2 bekäme die erste dort angelegte die ID 2.
            if (!Db.TestExistance("TVorgangZuschlagAbzugArt_LookUp", new[] { "VorgangZuschlagAbzugArt_LookUpID" }, new object[] { 2 }))
                Db.InsertData("TVorgangZuschlagAbzugArt_LookUp", new[] { "VorgangZuschlagAbzugArt_LookUpID", "Bezeichnung" }, new object[] { 2, "" }, false, true);
            // Die freien Berechnungslisten (023): Typen (1 Liste, 2 Voreinstellung), Rechenoperatoren (IDs wie in
            // FreieBerechnungslisteDiskret.CalculateRow) und die Voreinstellung, nach der neue Listen angelegt werden.
            if (!Db.TestExistance("TFreieBerechnungsListeTyp_FixedChoice", new string[0], new object[0]))
            {
                Db.InsertData("TFreieBerechnungsListeTyp_FixedChoice", new[] { "FreieBerechnungsListeTyp_FixedChoiceID", "Bezeichnung", "IsTemplate" }, new object[] { 1, "freie Berechnungsliste", false }, false, true);
                Db.InsertData("TFreieBerechnungsListeTyp_FixedChoice", new[] { "FreieBerechnungsListeTyp_FixedChoiceID", "Bezeichnung", "IsTemplate" }, new object[] { 2, "Voreinstellung", true }, false, true);
                foreach (object[] Operator in new[] { new object[] { 1, "Multiplikation", "*" }, new object[] { 2, "Division", "/" }, new object[] { 3, "Subtraktion", "-" }, new object[] { 4, "Addition", "+" } })
                    Db.InsertData("TFreieBerechnungsListeOperator_FixedChoice", new[] { "FreieBerechnungsListeOperator_FixedChoiceID", "Bezeichnung", "Operator" }, Operator, false, true);
                Db.InsertData("TFreieBerechnungsListe", new[] { "FreieBerechnungsListeTyp_FixedChoiceID", "Beschriftung", "Bezeichnung", "HeaderDatum", "HeaderBeschreibung", "HeaderAnzahl",
                    "HeaderEinzelpreis", "HeaderFaktor", "HeaderSumme", "FreieBerechnungsListeOperator_FixedChoiceID_1", "FreieBerechnungsListeOperator_FixedChoiceID_2", "GesamtSumme" },
                    new object[] { 2, "", "", "Datum", "Beschreibung", "Anzahl", "Einzelpreis", "Faktor", "Summe", 1, 1, 0.0 });
            }
            // Die festen Arten der Artikel, Fahrzeuge, Zahlungsvorgänge, Personen, Bewertungen, Eingangsrechnungen und Vorgänge samt deren Status (ihre Aufzählungen; gerade IDs: die Vorlagen) und die fünf
            // Preisgruppen (Faktor 1), auf die die Artikelmasken (027) und der Zahlungsverkehr (011) ihre Datensätze festlegen.
            foreach (Type Art in new[] { typeof(DataTableTyping.TArtikelTyp_FixedChoice.ID), typeof(DataTableTyping.TFahrzeugTyp_FixedChoice.ID),
                typeof(DataTableTyping.TArtikelPreisGruppe_FixedChoice.ID), typeof(DataTableTyping.TZahlungsverkehrVorgangTyp_FixedChoice.ID),
                typeof(DataTableTyping.TPersonTyp_FixedChoice.ID), typeof(DataTableTyping.TVorgangEingangTyp_FixedChoice.ID),
                // die Bewertungen der Kunden (Auswahl der Personenmaske, 026, und der offenen Posten, 022)
                typeof(DataTableTyping.TPersonBewertung_FixedChoice.ID),
                typeof(DataTableTyping.TVorgangTyp_FixedChoice.ID), typeof(DataTableTyping.TVorgangStatus_FixedChoice.ID),
                // die Berechnungsgruppen der Positionen (die Umsatzliste, 022, liest die Vorgangssummen nur mit ihrer Gruppe)
                typeof(DataTableTyping.TBerechnungsGruppe_FixedChoice.ID),
                // Typ und Berechnungsvorschrift der Seite „Einfügeoptionen“ der Artikelmaske (027; ihre Auswahlen boten sonst nur „<nicht überschreiben>“)
                typeof(DataTableTyping.TVorgangDetailTyp_FixedChoice.ID), typeof(DataTableTyping.TBerechnungsVorschrift_FixedChoice.ID),
                typeof(DataTableTyping.TVorgangMahnungStufe_FixedChoice.ID), typeof(DataTableTyping.TVorgangMahnungVorgehen_FixedChoice.ID),
                // die Arten der Kassenbuchzeilen (das Zählprotokoll, 022, druckt jede Zeile mit ihrer Art)
                typeof(DataTableTyping.TKassenBuchDetailTyp_FixedChoice.ID),
                // Position und Einsatzart der Reifen (Auswahlen der Seite „Reifen / Lagerung“ der Fahrzeuge, 027)
                typeof(DataTableTyping.TReifenPosition_FixedChoice.ID), typeof(DataTableTyping.TReifenEinsatzart_FixedChoice.ID) })
            {
                string Tabelle = Art.DeclaringType.Name, Schluessel = Tabelle.Substring(1) + "ID";
                bool Preisgruppe = Art == typeof(DataTableTyping.TArtikelPreisGruppe_FixedChoice.ID);
                // Die Seite Auftragsnummern (030) zeigt die Vorgangsart unter ihrer BezeichnungDefault.
                bool MitDefault = Preisgruppe || Art == typeof(DataTableTyping.TVorgangTyp_FixedChoice.ID);
                foreach (int ID in new HashSet<int>((int[])Enum.GetValues(Art)))
                    if (!Db.TestExistance(Tabelle, new[] { Schluessel }, new object[] { ID }))
                        Db.InsertData(Tabelle, Preisgruppe ? new[] { Schluessel, "Bezeichnung", "BezeichnungDefault", "Prozent" } : MitDefault ? new[] { Schluessel, "Bezeichnung", "BezeichnungDefault" } : new[] { Schluessel, "Bezeichnung" },
                            Preisgruppe ? new object[] { ID, Enum.GetName(Art, ID), Enum.GetName(Art, ID), 1.0 } : MitDefault ? new object[] { ID, Enum.GetName(Art, ID), Enum.GetName(Art, ID) } : new object[] { ID, Enum.GetName(Art, ID) }, false, true);
            }
            // Die Stufe der Vorgangsarten in einer Historie (Angebot/Kostenschätzung 0, Auftragsbestätigung 1, Rechnung/Lieferschein 2,
            // Korrekturrechnung/Bestellung 3), nach der die Seite Historie der Verwaltung („Zu Historie hinzufügen“, 019) die
            // nächsten Arten anbietet; ohne sie brach das Menü ab („Specified cast is not valid“).
            foreach (int[] Stufe in new[] { new[] { 3, 0 }, new[] { 5, 0 }, new[] { 23, 0 }, new[] { 25, 0 }, new[] { 7, 1 }, new[] { 9, 1 }, new[] { 1, 2 }, new[] { 11, 2 },
                new[] { 13, 2 }, new[] { 15, 3 }, new[] { 17, 3 }, new[] { 19, 3 }, new[] { 21, 3 } })
                Db.UpdateData("TVorgangTyp_FixedChoice", "WHERE VorgangTyp_FixedChoiceID=@Art AND Dependency IS NULL", new[] { "Dependency" }, new object[] { Stufe[1] },
                    new[] { Db.CreateParameter(Stufe[0], "Art") });
            // Die Zahlungsmittel des Zählprotokolls (022, „T.-Abschluss“): Euro-Scheine und -Münzen, je eine Zeile zum Zählen.
            if (!Db.TestExistance("TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice", new[] { "Geloescht" }, new object[] { false }))
                foreach (decimal Wert in new[] { 500m, 200m, 100m, 50m, 20m, 10m, 5m, 2m, 1m, 0.5m, 0.2m, 0.1m, 0.05m, 0.02m, 0.01m })
                    Db.InsertData("TKassenBuchZaehlprotokollZahlungsmittel_FixedChoice", new[] { "Bezeichnung", "Wert_EURO", "Geloescht" },
                        new object[] { Wert >= 1m ? Wert.ToString("0") + " Euro" : (Wert * 100m).ToString("0") + " Cent", Wert, false });
            // Die Kunden-Preisgruppen zu den Preisgruppen gleicher ID: die Seite Preisgruppen (030) gleicht ihre Namen über die ID ab,
            // die Preisliste der Artikelverwaltung (027, ArtikelListChoices) bietet sie zur Wahl an.
            Type Preisgruppen = typeof(DataTableTyping.TArtikelPreisGruppe_FixedChoice.ID);
            foreach (int ID in Enum.GetValues(Preisgruppen))
                if (!Db.TestExistance("TPersonPreisGruppe_FixedChoice", new[] { "PersonPreisGruppe_FixedChoiceID" }, new object[] { ID }))
                    Db.InsertData("TPersonPreisGruppe_FixedChoice", new[] { "PersonPreisGruppe_FixedChoiceID", "Bezeichnung", "BezeichnungDefault" },
                        new object[] { ID, Enum.GetName(Preisgruppen, ID), Enum.GetName(Preisgruppen, ID) }, false, true);
            // Die festen Typen der Korrespondenz (006): je Art der Schriftverkehr (ungerade ID) und sein
            // Voreinstellungs-Datensatz (gerade ID, IsTemplate); die Standardbriefe ebenso; die Einträge der Tagesliste.
            foreach (object[] Typ in new[]
            {
                new object[] { "TKorrespondenzTyp_FixedChoice", 1, "Brief", false }, new object[] { "TKorrespondenzTyp_FixedChoice", 2, "Brief (Voreinstellungen)", true },
                new object[] { "TKorrespondenzTyp_FixedChoice", 3, "Fax", false }, new object[] { "TKorrespondenzTyp_FixedChoice", 4, "Fax (Voreinstellungen)", true },
                new object[] { "TKorrespondenzTyp_FixedChoice", 5, "Kurzbrief", false }, new object[] { "TKorrespondenzTyp_FixedChoice", 6, "Kurzbrief (Voreinstellungen)", true },
                new object[] { "TKorrespondenzTyp_FixedChoice", 7, "EMail", false }, new object[] { "TKorrespondenzTyp_FixedChoice", 8, "EMail (Voreinstellungen)", true },
                new object[] { "TKorrespondenzTextVorlagenTyp_FixedChoice", 1, "Standardbrief", false },
                new object[] { "TKorrespondenzTextVorlagenTyp_FixedChoice", 2, "Standardbrief (Voreinstellungen)", true },
                new object[] { "TKassenBuchTyp_FixedChoice", 1, "offenes Laden-Kassenbuch", false }, new object[] { "TKassenBuchTyp_FixedChoice", 2, "offenes Laden-Kassenbuch (Voreinstellungen)", true },
                new object[] { "TKassenBuchTyp_FixedChoice", 3, "offenes Laden-Zusatzkassenbuch", false }, new object[] { "TKassenBuchTyp_FixedChoice", 4, "offenes Laden-Zusatzkassenbuch (Voreinstellungen)", true },
                new object[] { "TInventurTyp_FixedChoice", 1, "Inventurliste", false }, new object[] { "TInventurTyp_FixedChoice", 2, "Inventurliste (Voreinstellungen)", true },
            })
            {
                string Tabelle = (string)Typ[0], Schluessel = Tabelle.Substring(1) + "ID";
                if (!Db.TestExistance(Tabelle, new[] { Schluessel }, new object[] { Typ[1] }))
                    Db.InsertData(Tabelle, new[] { Schluessel, "Bezeichnung", "IsTemplate", "Geloescht" }, new object[] { Typ[1], Typ[2], Typ[3], false }, false, true);
            }
            // Je Art ein Voreinstellungs-Datensatz, aus dem neue Briefe, Faxe, Kurzbriefe, E-Mails, Standardbriefe, Kassenbücher und Inventurlisten entstehen.
            foreach (object[] Vorlage in new[] { new object[] { "TKorrespondenz", 2 }, new object[] { "TKorrespondenz", 4 }, new object[] { "TKorrespondenz", 6 },
                new object[] { "TKorrespondenz", 8 }, new object[] { "TKassenBuch", 2 }, new object[] { "TKassenBuch", 4 }, new object[] { "TInventur", 2 } })
            {
                string Tabelle = (string)Vorlage[0], Typ = Tabelle.Substring(1) + "Typ_FixedChoiceID";
                if (!Db.TestExistance(Tabelle, new[] { Typ }, new object[] { Vorlage[1] }))
                {
                    // Ein Kassenbuch mit Anfangsbestand 0: die Maske rechnet den Bestand der Voreinstellungen beim Laden daraus.
                    int ID = Tabelle == "TKassenBuch"
                        ? Db.InsertData(Tabelle, new[] { Typ, "Geloescht", "BestandAnfang" }, new object[] { Vorlage[1], false, 0m }, true, false)
                        : Db.InsertData(Tabelle, new[] { Typ, "Geloescht" }, new object[] { Vorlage[1], false }, true, false);
                    // Die Vorlagezeile, als deren Kopie jede neue Position eines Kassenbuchs beginnt (KassenbuchDiskret.DefaultRows).
                    if (Tabelle == "TKassenBuch")
                        Db.InsertData("TKassenBuchDetail", new[] { "KassenBuchID", "KassenBuchDetailTyp_FixedChoiceID", "Geloescht" }, new object[] { ID, (int)DataTableTyping.TKassenBuchDetailTyp_FixedChoice.ID.Manuell, false });
                    // Ebenso der leere Eintrag einer Inventurliste (InventurlisteDiskret.DefaultRows; "Artikel einlesen" füllt ihn zuerst).
                    if (Tabelle == "TInventur")
                        Db.InsertData("TInventurDetail", new[] { "InventurID" }, new object[] { ID });
                }
            }
            if (!Db.TestExistance("TKorrespondenzTextVorlagen", new[] { "KorrespondenzTextVorlagenTyp_FixedChoiceID" }, new object[] { 2 }))
                Db.InsertData("TKorrespondenzTextVorlagen", new[] { "KorrespondenzTextVorlagenTyp_FixedChoiceID", "Geloescht" }, new object[] { 2, false });
            foreach (object[] Typ in new[] { new object[] { 1, "Adresse" }, new object[] { 2, "Eigenüberweisung" } })
                if (!Db.TestExistance("TTagesDrucklisteTyp_FixedChoice", new[] { "TagesDrucklisteTyp_FixedChoiceID" }, new object[] { Typ[0] }))
                    Db.InsertData("TTagesDrucklisteTyp_FixedChoice", new[] { "TagesDrucklisteTyp_FixedChoiceID", "Bezeichnung" }, Typ, false, true);
            // Die Mahneinstellungen (022 MahnungEinstellungen, IDs 1–4: Erinnerung, erste bis dritte Mahnung) mit ihrer Stufe; die Frist
            // von 14 Tagen zählt ab dem Tag des Mahnlaufs, ohne Aufschlag, bis der Anwender sie ändert.
            foreach (int ID in Enum.GetValues(typeof(DataTableTyping.TVorgangMahnungDetail_FixedChoice.ID)))
                if (!Db.TestExistance("TVorgangMahnungDetail_FixedChoice", new[] { "VorgangMahnungDetail_FixedChoiceID" }, new object[] { ID }))
                    Db.InsertData("TVorgangMahnungDetail_FixedChoice", new[] { "VorgangMahnungDetail_FixedChoiceID", "VorgangMahnungStufe_FixedChoiceID", "Frist", "Aufschlag",
                        "TextOben", "TextUnten", "VorgangMahnungVorgehen_FixedChoiceID", "Geloescht" },
                        new object[] { ID, ID + 1, 14, 0m, "", "", (int)DataTableTyping.TVorgangMahnungVorgehen_FixedChoice.ID.Frist_AufAktuellesDatum, false }, false, true);
            // Die Zusätze eines Vorgangs (TVorgangZusaetzeTyp_FixedChoice.ID), die die Vorgangsmaske zur Wahl stellt.
            foreach (object[] Typ in new[] { new object[] { 1, "Druck nach §13b UStG" }, new object[] { 2, "In Tagesadressliste" }, new object[] { 3, "In Tageseigenüberweisungsliste" },
                new object[] { 4, "Barrechnung in Kassenbuch" }, new object[] { 5, "Barrechnung automatisch buchen" } })
                if (!Db.TestExistance("TVorgangZusaetzeTyp_FixedChoice", new[] { "VorgangZusaetzeTyp_FixedChoiceID" }, new object[] { Typ[0] }))
                    Db.InsertData("TVorgangZusaetzeTyp_FixedChoice", new[] { "VorgangZusaetzeTyp_FixedChoiceID", "Bezeichnung", "Geloescht" }, new object[] { Typ[0], Typ[1], false }, false, true);
        }
    }
}
