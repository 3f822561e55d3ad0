using System;
using System.Drawing;
using IxvoTia.OfficeKit.GUIBase;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.GUIBase.RemotingWrappers;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugins.Services;
using Xunit;

namespace IxvoTia.Tests.Services
{
	[Collection(IxvoTia.Tests.Framework.DatenbankTests.Sammlung)]
	public class FensterverwaltungTests
	{
		private sealed class Fenster : KitMainWindow
		{
			public Fenster(string titel) { Text = titel; }
		}

		/// <summary>
		/// Hauptfenster anmelden und ein Plug-in-Fenster darüber öffnen, wie KitMainWindow es über den Dienst
		/// KIT.WindowingServices.Default tut. Das neue Fenster übernimmt Lage und Größe des Hauptfensters; beim
		/// Erscheinen gibt die Verwaltung die Maus frei (User32 ReleaseCapture, unter Mono nicht vorhanden) und verbirgt das
		/// Hauptfenster; geschlossen, ist das Hauptfenster wieder sichtbar, und der Fensterstapel bleibt heil.
		/// </summary>
		[Fact]
		public void Plugin_Fenster_über_dem_Hauptfenster_öffnen_und_wieder_schließen()
		{
			var dienste = new WindowingServices();
			var start = KitService.GetService<IMainWindowHandlingInit>(dienste);
			var verwaltung = KitService.GetService<IMainWindowHandling>(dienste);

			using (var haupt = new Fenster("Hauptfenster") { Bounds = new Rectangle(40, 30, 700, 500) })
			using (var kunden = new Fenster("Kunden"))
			{
				haupt.Show();
				start.Init(new MainWindowParameters(haupt));

				bool verborgen = false;
				kunden.Shown += (s, e) => kunden.BeginInvoke(new Action(() => { verborgen = !haupt.Visible; kunden.Close(); }));
				verwaltung.OpenModal(new MainWindowParameters(kunden));

				Assert.Equal(haupt.Bounds, kunden.Bounds);
				Assert.True(verborgen);
				Assert.True(haupt.Visible);
				// Nur noch das Hauptfenster liegt auf dem Stapel: Exit gibt es zurück.
				start.Exit().Dispose();
				Assert.Throws<Exception>(() => start.Exit());
			}
		}
	}
}
