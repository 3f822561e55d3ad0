using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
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

		/// <summary>
		/// Läuft die Lease der Fensterverwaltung ab (nach fünf Minuten, Aufrufe verlängern sie nicht), solange ihr Hauptfenster
		/// angemeldet ist, verlängert sie sich: der Dienst bleibt derselbe, mit seinem Stapel. Lief sie ab, entstand er neu, und jedes
		/// weitere Plug-in-Fenster öffnete als erstes, versetzt neben dem Hauptmenü statt darüber.
		/// </summary>
		[Fact]
		public void Fensterverwaltung_lebt_mit_ihrem_Hauptfenster_über_die_Lease_hinaus()
		{
			var dienste = new WindowingServices();
			var start = KitService.GetService<IMainWindowHandlingInit>(dienste);
			var verwaltung = KitService.GetService<IMainWindowHandling>(dienste);

			using (var haupt = new Fenster("Hauptfenster") { Bounds = new Rectangle(40, 30, 700, 500) })
			{
				haupt.Show();
				start.Init(new MainWindowParameters(haupt));
				try
				{
					// Die Zeit der Lease ist um (Monos Lease: Ablaufzeit jetzt); wie ihr Verwalter fragt sie die Sponsoren.
					var lease = (ILease)RemotingServices.GetLifetimeService((MarshalByRefObject)verwaltung);
					lease.GetType().GetField("_leaseExpireTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lease, DateTime.Now.AddSeconds(-1));
					lease.GetType().GetMethod("UpdateState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lease, null);
					for (int i = 0; i < 150 && lease.CurrentState == LeaseState.Renewing; i++)
						System.Threading.Thread.Sleep(100);

					Assert.Equal(LeaseState.Active, lease.CurrentState);
					Assert.Same(verwaltung, KitService.GetService<IMainWindowHandling>(dienste));
				}
				finally { start.Exit().Dispose(); }
			}
		}
	}
}
