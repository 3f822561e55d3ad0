/*
 * Builds in memory the data that the print passes to the "PrevalidateData" service of the ZUGFeRD
 * plug-in. It checks the messages the service returns about the buyer's country and about the tax
 * category of 0 % positions. Rechnung supplies the invoice data set and EigeneDaten the own
 * company. Dienst fetches a service from ZUGFeRDServices as a proxy, and Pruefe joins these and
 * records the result and the message. EinlesenTests reuses Dienst for Import.
 */
using System.Data;
using IxvoTia.OfficeKit.Plugin.Communication;
using System.Runtime.Remoting;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using OF.Zugferd;
using SimmoTech.Utils.Data;
using Xunit;

namespace IxvoTia.Tests.ZUGFeRD
{
	/// <summary>
	/// Die Vorprüfung vor der E-Rechnung, wie der Druck sie über den Dienst "PrevalidateData" des ZUGFeRD-Plug-ins
	/// aufruft: Rechnung (TVorgang, TVorgangDetail), eigene Daten und Kundendaten.
	/// </summary>
	public class VorpruefungTests
	{
		/// <summary>
		/// The parameter goes into TVorgang.Land, the buyer's country that the checks read.
		/// Rows.Add fills columns by position, so the values follow the order in which the columns
		/// were added. The data holds two category S positions at 19 % with nets of 160 and 60, one
		/// payment term, and a delivery address table with no rows.
		/// </summary>
		internal static FastSerializableDataSet Rechnung(string kundenLand)
		{
			var ds = new FastSerializableDataSet();
			var v = ds.Tables.Add("TVorgang");
			foreach (var c in new[] { "NachName", "Firma", "Land", "Strasse", "PLZ", "Ort", "BestellNummer" })
				v.Columns.Add(c, typeof(string));
			v.Columns.Add("VorgangTyp", typeof(int));
			v.Columns.Add("Datum", typeof(System.DateTime));
			v.Rows.Add("Muster", "Muster GmbH", kundenLand, "Hauptstr. 1", "10115", "Berlin", "B-7", 2, new System.DateTime(2026, 12, 1));
			var d = ds.Tables.Add("TVorgangDetail");
			foreach (var c in new[] { "Position", "Bezeichnung", "ZF_Einheit", "ZF_Steuerkategorie" })
				d.Columns.Add(c, typeof(string));
			d.Columns.Add("Typ", typeof(int));
			d.Columns.Add("Preis", typeof(decimal));
			d.Columns.Add("Netto", typeof(decimal));
			d.Columns.Add("MWSt", typeof(double));
			d.Rows.Add("1", "Beratung", "HUR", "S", 1, 80m, 160m, 0.19);
			d.Rows.Add("2", "Material", "C62", "S", 1, 20m, 60m, 0.19);
			var z = ds.Tables.Add("TVorgangZahlungsZiel");
			z.Columns.Add("Beschreibung", typeof(string));
			z.Columns.Add("Datum", typeof(System.DateTime));
			z.Columns.Add("Frist", typeof(int));
			z.Rows.Add("Zahlbar innerhalb von 14 Tagen", new System.DateTime(2026, 12, 15), 14);
			ds.Tables.Add("TVorgangLieferAdresse").Columns.Add("Land", typeof(string));
			return ds;
		}

		/// <summary>
		/// One row for the own company, with its values matching the twelve columns in order.
		/// </summary>
		internal static DataTable EigeneDaten()
		{
			var t = new DataTable("TPersonEigen");
			foreach (var c in new[] { "Nachname", "Firma", "Strasse", "PLZ", "Ort", "Land", "USTIdNr", "Email", "Telefon1", "IBAN", "BIC", "Inhaber" })
				t.Columns.Add(c, typeof(string));
			t.Rows.Add("Eigen", "Eigen AG", "Werkstr. 5", "80331", "München", "DE", "DE123456789", "info@eigen.example", "089 123456", "DE02120300000000202051", "BYLADEM1001", "Eigen AG");
			return t;
		}

		/// <summary>Ein Dienst des Plug-ins, wie der Druck ihn holt (ZUGFeRDServices.GetService).</summary>
		internal static IModalServicePlugin Dienst(string name)
		{
			// Unmarshal turns the remoting reference from GetService into a proxy, which is then
			// cast to IModalServicePlugin.
			var plugin = new ZUGFeRDServices();
			return (IModalServicePlugin)RemotingServices.Unmarshal(plugin.GetService(name, new object[0]));
		}

		private static (KitServiceResult, string) Pruefe(string kundenLand) => Pruefe(Rechnung(kundenLand));

		private static (KitServiceResult, string) Pruefe(FastSerializableDataSet rechnung)
		{
			string meldung = null;
			var dienst = Dienst("PrevalidateData");
			// The callback overwrites meldung, so only the last message is kept, and it stays null
			// if none arrived. The customer data is an empty table with no columns.
			using (var rueckruf = new CallbackMessages<string>(null, (s, m) => meldung = m))
				return (dienst.InvokeService(rechnung, EigeneDaten(), new DataTable("TPersonFremd"), rueckruf.Marshalled), meldung);
		}

		[Fact]
		public void Fehlendes_Land_des_Kaeufers_gibt_die_Meldung_der_Vorpruefung()
		{
			// With an empty country, the service asks for user interaction and reports that the
			// country is missing.
			var (ergebnis, meldung) = Pruefe("");
			Assert.Equal(KitServiceResult.ModalUINeeded, ergebnis);
			Assert.Contains("Das Land der Käuferadresse muss gesetzt sein!", meldung);

			(ergebnis, meldung) = Pruefe("Deutschland");
			Assert.Contains("Das Land in der Käuferadresse muss als Ländercode mit zwei Großbuchstaben angegeben sein.", meldung);

			(_, meldung) = Pruefe("DE");
			// Two uppercase letters pass. Because meldung can be null, it falls back to an empty
			// string.
			Assert.DoesNotContain("Käuferadresse", meldung ?? "");
		}

		/// <summary>
		/// Eine Rechnung mit 19 % und zwei Positionen zu 0 %: verschiedene ZUGFeRD-Kategorien für 0 % (Z und E) meldet die Vorprüfung
		/// (vorher ging nur die Kategorie S in den Vergleich und die Rechnung kam durch), die gleiche Kategorie nicht.
		/// </summary>
		[Fact]
		public void Verschiedene_Steuerkategorien_fuer_null_Prozent_meldet_die_Vorpruefung()
		{
			// Adds to the 19 % invoice one Z position at 0 % and a second 0 % position with the
			// given category.
			FastSerializableDataSet Mit(string kategorie)
			{
				var rechnung = Rechnung("DE");
				rechnung.Tables["TVorgangDetail"].Rows.Add("3", "Buch", "C62", "Z", 1, 10m, 10m, 0.0);
				rechnung.Tables["TVorgangDetail"].Rows.Add("4", "Versand", "C62", kategorie, 1, 5m, 5m, 0.0);
				return rechnung;
			}
			// Mixing Z and E for 0 % must be reported.
			var (ergebnis, meldung) = Pruefe(Mit("E"));
			Assert.Equal(KitServiceResult.ModalUINeeded, ergebnis);
			Assert.Contains("Die ZF_Steuerkategorie für 0% muss in allen Positionen identisch sein.", meldung);

			(_, meldung) = Pruefe(Mit("Z"));
			Assert.DoesNotContain("identisch", meldung ?? "");

			// Kategorie E zuerst, ohne hinterlegte Begründung: die Vorprüfung meldet die fehlende Begründung.
			var nurE = Rechnung("DE");
			nurE.Tables["TVorgangDetail"].Rows.Add("3", "Buch", "C62", "E", 1, 10m, 10m, 0.0);
			(ergebnis, meldung) = Pruefe(nurE);
			Assert.Equal(KitServiceResult.ModalUINeeded, ergebnis);
			Assert.Contains("Begründungen für die benutzen 0% MWSt Kategorien", meldung);
		}
	}
}
