/*
 * Runs the automatic ZUGFeRD unit mapping on a one-row unit table and checks the code it writes. A
 * known name gets its code, an unknown name gets C62, a valid code stays, and an invalid code is
 * replaced as if it were empty.
 */
using System;
using System.Data;
using OF.Zugferd;
using Xunit;

namespace IxvoTia.Tests.ZUGFeRD
{
	/// <summary>
	/// Die automatische Zuordnung der ZUGFeRD-Einstellungen (Schaltfläche "ZUGFeRD Zuordnungen automatisch setzen"):
	/// Einheiten nach ihrer Bezeichnung, sonst der Ersatzcode; ein gültiger Code bleibt.
	/// </summary>
	public class ZuordnungTests
	{
		[Theory]
		[InlineData("Std", "", "HUR")]
		[InlineData("Fass", "", "C62")]
		[InlineData("Std", "DAY", "DAY")]
		[InlineData("Std", "XYZ", "HUR")]
		public void Einheit_wird_nach_Bezeichnung_zugeordnet_sonst_Ersatzcode_gueltiger_Code_bleibt(string bezeichnung, string code, string erwartet)
		{
			var t = new DataTable("TArtikelEinheit_FixedChoice");
			t.Columns.Add("ArtikelEinheit_FixedChoiceID", typeof(int));
			t.Columns.Add("Bezeichnung", typeof(string));
			t.Columns.Add("_Geloescht", typeof(bool));
			t.Columns.Add("ZUGFeRD", typeof(string));
			DataRow zeile = t.Rows.Add(1, bezeichnung, false, code);
			// The item type is loaded by name from the plug-in assembly, and true lets Activator
			// use a non-public constructor. Its AutoSet delegate must return true and write the
			// ZUGFeRD column.
			var zuordnung = Activator.CreateInstance(typeof(ZUGFeRDServices).Assembly.GetType("OF.Zugferd.Settings.EinheitSettingsContextItem"), true);
			Assert.True(((Func<DataRow, bool>)zuordnung.GetType().GetProperty("AutoSet").GetValue(zuordnung))(zeile));
			Assert.Equal(erwartet, zeile["ZUGFeRD"]);
		}
	}
}
