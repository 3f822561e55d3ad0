using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Datenpflege
{
	/// <summary>
	/// Datenpflege (009) „Doppelte Kunden-Datensätze zusammenführen“: die Liste findet Kunden mit gleicher PLZ und gleichem
	/// Anfang und Ende der Straße; zwei davon gewählt, führt der Dialog sie zusammen. Hinter der Lizenz wie die Tests der
	/// freien Berechnungsliste (DatenpflegeTests).
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class DoppelteDatensaetzeTests : DatenpflegeTests, IClassFixture<Erststart>
	{
		public DoppelteDatensaetzeTests(Erststart erst) : base(erst) { }

		private static int Kunde(IDbAccessHelpers db, string nachname, string strasse, string plz) => db.InsertData("TPerson",
			new[] { "PersonTyp_FixedChoiceID", "Firma", "VorName", "NachName", "Strasse", "PLZ", "Ort", "Geloescht" },
			new object[] { 1, "", "Erika", nachname, strasse, plz, "Musterstadt", false }, true, false);

		[Fact]
		public void Doppelte_Kunden_finden_und_zusammenfuehren()
		{
			int a, b, c, oben;
			using (IDbAccessHelpers db = DbManager.CreateMainDbAccess("Test"))
			{
				a = Kunde(db, "Muster", "Hauptstraße 12", "12345");
				b = Kunde(db, "Mustermann", "Hauptstr. 12", "12345");
				c = Kunde(db, "Muster", "Hauptstraße 12", "54321");
				db.InsertData("TVorgangHistorie", new[] { "PersonID" }, new object[] { b }, true, false);
			}

			using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
			using (var maske = Oeffnen("DoppelteDSBereinigen", manager))
			{
				// Gefunden: die beiden Kunden mit PLZ 12345 und „Haup…12“, nicht der mit anderer PLZ.
				var liste = Feld<DataGridView>(maske, "DGVMain");
				int[] gefunden = liste.Rows.Cast<DataGridViewRow>().Select(r => (int)((DataRowView)r.DataBoundItem)["PersonID"]).OrderBy(i => i).ToArray();
				Assert.Equal(new[] { a, b }, gefunden);

				// Einer gewählt: die Meldung der Maske, kein Dialog.
				string meldung = null;
				liste.ClearSelection();
				liste.Rows[0].Selected = true;
				using (Dialoge(f => { meldung = f.Text; f.Close(); }))
					Feld<IButtonControl>(maske, "Bereinigen").PerformClick();
				Assert.Equal("Doppelte Kunden-Datensätze zusammenführen", meldung);

				// Beide gewählt: der Dialog führt mit OK in den oberen zusammen (Vorgabe „Adresse 1“).
				oben = gefunden.Single(i => i == (int)((DataRowView)liste.Rows[0].DataBoundItem)["PersonID"]);
				liste.Rows[1].Selected = true;
				using (Dialoge(f => f.AcceptButton.PerformClick()))
					Feld<IButtonControl>(maske, "Bereinigen").PerformClick();
				maske.Close();
			}

			DataTable personen = Db.Tabelle(erst.MandantDb, $"SELECT [PersonID],[Geloescht] FROM [TPerson] WHERE [PersonID] IN ({a},{b},{c}) ORDER BY [PersonID]");
			Assert.Equal(new[] { a != oben, b != oben, false }, personen.Rows.Cast<DataRow>().Select(r => Convert.ToBoolean(r["Geloescht"])).ToArray());
			Assert.Equal(oben, Convert.ToInt32(Db.Tabelle(erst.MandantDb, $"SELECT [PersonID] FROM [TVorgangHistorie] WHERE [PersonID] IN ({a},{b})").Rows[0][0]));
		}
	}
}
