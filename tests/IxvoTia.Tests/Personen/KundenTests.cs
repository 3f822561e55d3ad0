using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Personen
{
	/// <summary>
	/// Kunden (PersonDiskret, Kunde): ein neuer Kunde mit Anschrift und Kommunikationsdaten. Der neue Mandant hat noch keinen
	/// Nummernkreis (ihn legen erst die eigenen Daten an): die Fehlermeldung des Nummernkreises, auf „Ignorieren“ (die
	/// Vorgabe der Meldung) wird der Kunde ohne Kundennummer gespeichert. Die eigene Firma (PersonEigen) legt die Nummernkreise an;
	/// danach bekommt der nächste die erste Nummer. Die Verwaltung (suchen, bearbeiten, löschen, Seite der Lieferanten) bedient
	/// PersonenMenueTests aus dem Hauptmenü.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class KundenTests : PersonenMasken
	{
		public KundenTests(Erststart erst) : base(erst) { }

		private static void Setze(object ziel, string eigenschaft, object wert) => ziel.GetType().GetProperty(eigenschaft).SetValue(ziel, wert);

		[Fact]
		public void Neuer_Kunde_ohne_Nummernkreis_nach_Meldung_eigene_Firma_gespeichert_dann_mit_Kundennummer()
		{
			string fremd = null;
			List<string> meldungen = Bedienen("PersonDiskret", "NeuVonTemplate+Kunde", new object[0], maske =>
			{
				// Die Meldung sperrt die Maske nur aus deren Thread (aus dem Hintergrund der Nummernvergabe gezeigt, sperrte Mono sie von
				// dort, und selten folgte „Index was out of range“).
				int eigener = Thread.CurrentThread.ManagedThreadId;
				maske.EnabledChanged += (s, e) => fremd = fremd ?? (Thread.CurrentThread.ManagedThreadId != eigener ? Environment.StackTrace : null);
				return new Action[]
				{
					() =>
					{
						Control stammdaten = Feld<Control>(maske, "Stammdaten");
						Setze(stammdaten, "Firma", "Müller GmbH");
						Setze(stammdaten, "Ort", "Berlin");
						Setze(stammdaten, "UStId", "DE123456789");
						Feld<Control>(maske, "Telefon1").Text = "030 123";
					},
				};
			});
			Assert.StartsWith("Nummernkreis: Kein passender Nummernkreis gefunden!", Assert.Single(meldungen));
			Assert.True(fremd == null, "Maske aus fremdem Thread gesperrt: " + fremd);
			DataTable kunde = Db.Tabelle(erst.MandantDb, "SELECT p.[Ort],p.[PersonTyp_FixedChoiceID],k.[Telefon1],p.[USTIdNr] FROM [TPerson] p JOIN [TPersonKommunikationsDaten] k ON k.[PersonID]=p.[PersonID] WHERE p.[Firma]='Müller GmbH'");
			Assert.Equal("Berlin", Assert.Single(kunde.Rows.Cast<DataRow>())["Ort"]);
			Assert.Equal(1L, Convert.ToInt64(kunde.Rows[0]["PersonTyp_FixedChoiceID"]));
			Assert.Equal("030 123", kunde.Rows[0]["Telefon1"]);
			Assert.Equal("DE123456789", kunde.Rows[0]["USTIdNr"]);

			// Die eigene Firma eingegeben und gespeichert (PersonEigen, neu): wieder geöffnet zeigt die Maske ihre Anschrift; beim
			// Anlegen schreibt sie die Nummernkreise. Der nächste Kunde zeigt die erste Nummer des Kundenkreises und wird mit ihr
			// gespeichert (der Zähler vergeben).
			Assert.Empty(Bedienen("PersonEigen", "NeuVonTemplate+EigeneDaten", new object[0], maske => Enumerable.Repeat<Action>(() => { }, 5).Concat(new Action[]
			{
				() => { Setze(Feld<Control>(maske, "Stammdaten"), "Firma", "Eigenfirma GmbH"); Setze(Feld<Control>(maske, "Stammdaten"), "Ort", "Hamburg"); },
			}).ToArray()));
			int eigene = Convert.ToInt32(Db.Tabelle(erst.MandantDb, "SELECT [PersonID] FROM [TPerson] WHERE [Firma]='Eigenfirma GmbH'").Rows[0][0]);
			string ort = null;
			Assert.Empty(Bedienen("PersonEigen", "Bearbeiten+EigeneDaten", new object[] { new TypedTableTypedKey<TPerson, int>(eigene) }, maske => new Action[]
			{
				() => ort = (string)Feld<Control>(maske, "Stammdaten").GetType().GetProperty("Ort").GetValue(Feld<Control>(maske, "Stammdaten")),
			}));
			Assert.Equal("Hamburg", ort);
			string gezeigt = null;
			// Die Maske holt die vorläufige Nummer nach dem Öffnen im Hintergrund (TempKdNrInitHandling): erst danach gespeichert.
			Assert.Empty(Bedienen("PersonDiskret", "NeuVonTemplate+Kunde", new object[0], maske => Enumerable.Repeat<Action>(() => { }, 10).Concat(new Action[]
			{
				() =>
				{
					Setze(Feld<Control>(maske, "Stammdaten"), "Firma", "Nummernkunde AG");
					gezeigt = (string)Feld<Control>(maske, "Stammdaten").GetType().GetProperty("Kundennummer").GetValue(Feld<Control>(maske, "Stammdaten"));
				},
			}).ToArray()));
			Assert.Equal("K_0001", gezeigt);
			Assert.Equal("K_0001", Db.Tabelle(erst.MandantDb, "SELECT z.[Nummer] FROM [TPerson] p JOIN [TPersonFremdZusaetze] z ON z.[PersonID]=p.[PersonID] WHERE p.[Firma]='Nummernkunde AG'").Rows[0][0]);
			Assert.Equal(1, Convert.ToInt32(Db.Tabelle(erst.MandantDb, "SELECT [Aktuell] FROM [TPersonNummer] WHERE [PersonTyp_FixedChoiceID]=1").Rows[0][0]));

			// Verfälschte Daten des Kundenkreises: der Zähler am Maximum ohne Start (die Wiederholungsfrage „Nummer erzeugen (1/3)“ …,
			// je mit „Nein“ nochmal probiert), dann ein Zähler, der keine Zahl ist (der Fehler „Kundennummer erzeugen“). Beide zeigt die
			// vorläufige Nummer der Maske im Thread der Maske (aus ihrem Hintergrund gezeigt, sperrte Monos modale Schleife die Maske von
			// dort; die Einstellungen, mit „Ja“ geöffnet, hingen ungezeichnet über ihr).
			foreach ((string verfaelscht, string meldung, int anzahl) in new[] { ("[Start]=NULL,[Aktuell]=[Maximum]", " Die Daten des verwendeten Nummernkreis (Kunde) enthalten Fehler!", 3),
				("[Aktuell]='x'", "Nummernkreis: Konkurrenz Schreibzugriff", 1) })
			{
				using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", erst.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
					db.ExecuteQueryExt("UPDATE [TPersonNummer] SET " + verfaelscht + " WHERE [PersonTyp_FixedChoiceID]=1");
				fremd = null;
				List<string> fragen = Bedienen("PersonDiskret", "NeuVonTemplate+Kunde", new object[0], maske =>
				{
					int eigener = Thread.CurrentThread.ManagedThreadId;
					maske.EnabledChanged += (s, e) => fremd = fremd ?? (Thread.CurrentThread.ManagedThreadId != eigener ? Environment.StackTrace : null);
					return new Action[]
					{
						() => { if (!((dynamic)Feld<object>(maske, "CmdOk")).Enabled) throw new NochNicht(); },
						() => Setze(Feld<Control>(maske, "Stammdaten"), "Firma", "Kreisfehler " + verfaelscht.Length),
					};
				}, antwort: DialogResult.No);
				Assert.True(fremd == null, "Maske aus fremdem Thread gesperrt: " + fremd);
				Assert.Equal(anzahl, fragen.Count);
				Assert.All(fragen, f => Assert.StartsWith(meldung, f));
			}
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", erst.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
				db.ExecuteQueryExt("UPDATE [TPersonNummer] SET [Start]=0,[Aktuell]=1 WHERE [PersonTyp_FixedChoiceID]=1");
		}
	}
}
