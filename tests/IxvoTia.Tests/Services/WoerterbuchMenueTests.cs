using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.Tests.Framework;
using static IxvoTia.Tests.Framework.ImPlugin;
using Xunit;

namespace IxvoTia.Tests.Services
{
	/// <summary>Die Wörterbuchpflege aus dem Hauptmenü (Grundeinstellungen), im laufenden Programm hinter der Lizenz.</summary>
	[Collection("Programm")]
	public class WoerterbuchMenueTests : IDisposable
	{
		private readonly HinterDerLizenz programm;
		public WoerterbuchMenueTests(HinterDerLizenz programm) { this.programm = programm; }

		/// <summary>Bleibt die Pflege offen, wird sie geschlossen (sonst bliebe das Hauptmenü für die folgenden Tests blockiert).</summary>
		public void Dispose()
		{
			try { programm.Lauf.ImFenster("SpellDicMaintenance", Schliessen, TimeSpan.Zero, nurAnstossen: true); }
			catch (TimeoutException) { }
		}

		/// <summary>Die Wörter im Raster der Pflege (okGrid1), wie es sie aus dem Wörterbuch liest.</summary>
		private static string Woerter(Form pflege)
		{
			var raster = (DataGridView)pflege.GetType().GetField("okGrid1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pflege);
			return "|" + string.Join("|", raster.Rows.Cast<DataGridViewRow>().Select(r => (r.DataBoundItem as DataRowView)?[0])) + "|";
		}

		/// <summary>
		/// Der Eintrag „Wörterbuch (Rechtschreibung)“ öffnet die Pflege; ihr Raster zeigt die Wörter des mitgelieferten
		/// Wörterbuchs. Geschlossen, ist das Hauptmenü wieder frei.
		/// </summary>
		[Fact]
		public void Wörterbuchpflege_öffnet_aus_dem_Hauptmenü_mit_den_Wörtern_des_Wörterbuchs()
		{
			programm.Lauf.MenueeintragOeffnen("Wörterbuch (Rechtschreibung)");
			string woerter = programm.Lauf.ImFenster("SpellDicMaintenance", Woerter);
			for (DateTime bis = DateTime.Now.AddSeconds(30); !woerter.Contains("|Rechnung|") && DateTime.Now < bis; Thread.Sleep(300))
				woerter = programm.Lauf.ImFenster("SpellDicMaintenance", Woerter);
			programm.Lauf.ImFenster("SpellDicMaintenance", Schliessen, nurAnstossen: true);

			Assert.Contains("|Rechnung|", woerter);
			Assert.Equal("Hauptmenü", programm.Lauf.ImFenster(Programmlauf.Hauptmenue, f => f.Text));
		}
	}
}
