using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Personen
{
	/// <summary>
	/// Kunden (PersonDiskret, Kunde): ein neuer Kunde mit Anschrift und Kommunikationsdaten. Der neue Mandant hat noch keinen
	/// Nummernkreis (ihn legen erst die eigenen Daten an): die Fehlermeldung des Nummernkreises, auf „Ignorieren“ (die
	/// Vorgabe der Meldung) wird der Kunde ohne Kundennummer gespeichert.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class KundenTests : PersonenMasken
	{
		public KundenTests(Erststart erst) : base(erst) { }

		private static void Setze(object ziel, string eigenschaft, object wert) => ziel.GetType().GetProperty(eigenschaft).SetValue(ziel, wert);

		[Fact]
		public void Neuer_Kunde_wird_ohne_Nummernkreis_nach_Meldung_gespeichert()
		{
			List<string> meldungen = Bedienen("PersonDiskret", "NeuVonTemplate+Kunde", new object[0], maske => new Action[]
			{
				() =>
				{
					Control stammdaten = Feld<Control>(maske, "Stammdaten");
					Setze(stammdaten, "Firma", "Müller GmbH");
					Setze(stammdaten, "Ort", "Berlin");
					Feld<Control>(maske, "Telefon1").Text = "030 123";
				},
			});
			Assert.StartsWith("Nummernkreis: Kein passender Nummernkreis gefunden!", Assert.Single(meldungen));
			DataTable kunde = Db.Tabelle(erst.MandantDb, "SELECT p.[Ort],p.[PersonTyp_FixedChoiceID],k.[Telefon1] FROM [TPerson] p JOIN [TPersonKommunikationsDaten] k ON k.[PersonID]=p.[PersonID] WHERE p.[Firma]='Müller GmbH'");
			Assert.Equal("Berlin", Assert.Single(kunde.Rows.Cast<DataRow>())["Ort"]);
			Assert.Equal(1L, Convert.ToInt64(kunde.Rows[0]["PersonTyp_FixedChoiceID"]));
			Assert.Equal("030 123", kunde.Rows[0]["Telefon1"]);
		}
	}
}
