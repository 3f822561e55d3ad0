using System;
using System.Drawing;
using System.Windows.Forms;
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
		/// Hauptfenster anmelden und zwei Plug-in-Fenster übereinander öffnen, wie KitMainWindow es über den Dienst
		/// KIT.WindowingServices.Default tut. Jedes neue Fenster übernimmt Lage und Größe des Fensters darunter; beim
		/// Erscheinen gibt die Verwaltung die Maus frei (User32 ReleaseCapture, unter Mono nicht vorhanden) und verbirgt das
		/// Fenster darunter. Wird das obere geschlossen, erscheint das untere wieder, mit der Lage des oberen; zuletzt ist
		/// das Hauptfenster wieder sichtbar, und der Fensterstapel bleibt heil.
		/// </summary>
		[Fact]
		public void Zwei_Plugin_Fenster_öffnen_wechseln_und_wieder_schließen()
		{
			var dienste = new WindowingServices();
			var start = KitService.GetService<IMainWindowHandlingInit>(dienste);
			var verwaltung = KitService.GetService<IMainWindowHandling>(dienste);
			var neueLage = new Rectangle(60, 50, 640, 480);

			using (var haupt = new Fenster("Hauptfenster") { Bounds = new Rectangle(40, 30, 700, 500) })
			using (var kunden = new Fenster("Kunden"))
			using (var artikel = new Fenster("Artikel"))
			using (var notbremse = new Timer { Interval = 30000 })
			{
				haupt.Show();
				start.Init(new MainWindowParameters(haupt));

				Rectangle hauptLage = Rectangle.Empty, kundenLage = Rectangle.Empty, artikelLage = Rectangle.Empty, kundenDanach = Rectangle.Empty;
				bool hauptVerborgen = false, kundenVerborgen = false, kundenWieder = false;
				artikel.Shown += (s, e) => artikel.BeginInvoke(new Action(() =>
				{
					artikelLage = artikel.Bounds;
					kundenVerborgen = !kunden.Visible;
					artikel.Bounds = neueLage;
					artikel.Close();
					// Beim Schließen gibt die Verwaltung Lage und Größe an das Fenster darunter zurück (gleich gelesen:
					// unter Xvfb ohne Fenstermanager meldet X die Lage eines wieder gezeigten Fensters später neu).
					kundenDanach = kunden.Bounds;
				}));
				kunden.Shown += (s, e) => kunden.BeginInvoke(new Action(() =>
				{
					kundenLage = kunden.Bounds;
					hauptLage = haupt.Bounds;
					hauptVerborgen = !haupt.Visible;
					verwaltung.OpenModal(new MainWindowParameters(artikel));
					kundenWieder = kunden.Visible;
					kunden.Close();
				}));
				// Schließt ein Fenster nicht, endet der Test nach 30 s, statt zu hängen.
				notbremse.Tick += (s, e) => { notbremse.Stop(); artikel.Close(); kunden.Close(); };
				notbremse.Start();
				verwaltung.OpenModal(new MainWindowParameters(kunden));

				Assert.Equal(hauptLage, kundenLage);
				Assert.Equal(kundenLage, artikelLage);
				Assert.True(hauptVerborgen);
				Assert.True(kundenVerborgen);
				Assert.True(kundenWieder);
				Assert.Equal(neueLage, kundenDanach);
				Assert.True(haupt.Visible);
				// Nur noch das Hauptfenster liegt auf dem Stapel: Exit gibt es zurück.
				start.Exit().Dispose();
				Assert.Throws<Exception>(() => start.Exit());
			}
		}
	}
}
