using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.RemoteLoader;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Artikel
{
	/// <summary>
	/// Die Masken des Artikel-Plug-ins (027) auf dem Mandanten des Erststarts, hinter der Lizenz wie die Tests der freien
	/// Berechnungsliste (Testlizenz des Programms): geöffnet, wie das Programm ein Plug-in für eine Plugin-Id anlegt
	/// (PluginInitInfo, DataBaseManager des Mandanten), bedient, mit OK geschlossen; gezeigte Meldungen werden gesammelt.
	/// </summary>
	public abstract class ArtikelMasken : IClassFixture<Erststart>, IDisposable
	{
		protected const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
		protected readonly Erststart erst;

		protected ArtikelMasken(Erststart erst)
		{
			this.erst = erst;
			var lizenz = MainLicense.CreateTestLicense("OF");
			// Der Administrator aus dem Erststart mit seinen Rechten, wie UserManagement.SetPrincipal ihn baut.
			var identitaet = new PrincipalAccess.OfficeKitIdentity("Administrator", "KIT", new byte[0], 1, "Klaus", "Mustermann", "Abteilung Muster", "", "", "KM", 1, erst.FirmenSchluessel);
			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
				Thread.CurrentPrincipal = (IxvoTia.OfficeKit.OfficeKitPrincipal)typeof(IxvoTia.OfficeKit.OfficeKitPrincipal).GetConstructors(Intern).Single().Invoke(new object[]
					{ identitaet, IxvoTia.OfficeKit.UserAccessRights.FillRightsDictionary(db, 1, 1, 1), false, "OF_Muster", "Muster", lizenz.Clients_Unfiltered[0].ClientUID, erst.MandantDb,
						DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, lizenz, null });
			typeof(SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", Intern).SetValue(SettingsManager.GetSettings(), new Dictionary<SettingsManager.GlobalSetting, object>());
			// Den Datenbank-Manager der gespeicherten Einstellungen legt beim Start des Programms sein Loader an (KIT.DataBaseManager.Default).
			KonfigurationsZugriff(new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb));
			// Plug-ins, die das Framework über seinen Loader anlegt (KIT.DataBaseManager.Default), legt sonst der ComponentManager des Programms an.
			mandant = erst.MandantDb;
			object lokal = typeof(IxvoTia.OfficeKit.RemoteLoader.Loader).GetMethod("GetLocalLoaderObject", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			EventInfo anfrage = lokal.GetType().GetEvent("PluginCreationRequested", Intern);
			anfrage.GetRemoveMethod(true).Invoke(lokal, new object[] { Anlegen });
			anfrage.GetAddMethod(true).Invoke(lokal, new object[] { Anlegen });
		}

		private static string mandant;
		private static readonly RequestPluginHandler Anlegen = (id, parameter) =>
			id == "KIT.DataBaseManager.Default" ? System.Runtime.Remoting.RemotingServices.Marshal(new DataBaseManager(DataBaseTypes.SqlServer, mandant)) : null;

		/// <summary>Setzt den Datenbank-Manager der gespeicherten Einstellungen (ConfigAccess) und leert ihre Sitzungen.</summary>
		internal static void KonfigurationsZugriff(DataBaseManager manager)
		{
			foreach (FieldInfo feld in typeof(IxvoTia.OfficeKit.Memento.ConfigAccess).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				if (feld.Name == "dataBaseManager")
					feld.SetValue(null, manager);
				else if (feld.Name == "_Db" || feld.FieldType.Name.EndsWith("Session"))
					feld.SetValue(null, null);
		}

		public void Dispose() => KonfigurationsZugriff(null);

		/// <summary>Der Typ eines Plug-ins (Plugin-Id, Groß-/Kleinschreibung wie im Menü) aus dem Plugin-Ordner des Programms.</summary>
		protected static Type Typ(string name) => Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Artikel", "IxvoTia.Wo5.Artikel.dll"))
			.GetType("IxvoTia.Wo5.Artikel." + name, true, true);

		/// <summary>Der Typ der Maske, die Bedienen öffnet (je Plug-in-Ordner der Tests).</summary>
		protected virtual Type MaskenTyp(string name) => Typ(name);

		internal static T Feld<T>(object ziel, string name)
		{
			for (Type typ = ziel.GetType(); typ != null; typ = typ.BaseType)
			{
				FieldInfo feld = typ.GetField(name, Intern | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (feld != null)
					return (T)feld.GetValue(ziel);
			}
			throw new MissingFieldException(ziel.GetType().Name, name);
		}

		/// <summary>Von einem Schritt geworfen, wenn die Maske noch nicht so weit ist (etwa noch im Hintergrund lädt).</summary>
		protected sealed class NochNicht : Exception { }

		/// <summary>Öffnet die Verwaltung mit der Seite des Menüeintrags und liest die Spalte der Hauptliste, sobald sie geladen ist.</summary>
		protected List<string> Liste(string seite, string raster, string spalte, out List<string> meldungen)
		{
			var gelesen = new List<string>();
			Action lesen = null;
			meldungen = Bedienen("ArtikelVerwaltung", "Allgemein+" + seite, new object[0], maske => Enumerable.Repeat<Action>(() => { }, 10).Concat(new Action[]
			{
				() =>
				{
					var grid = Feld<DataGridView>(maske, raster);
					gelesen.AddRange(grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(((DataRowView)r.DataBoundItem)[spalte])));
				},
			}).ToArray());
			return gelesen;
		}

		/// <summary>
		/// Öffnet die Maske (Plugin-Id KIT.&lt;plugin&gt;.&lt;konfiguration&gt;, Konstruktor mit argumente), führt die Schritte
		/// nacheinander aus und schließt sie mit OK (DialogResult, wie der Schalter OK); gibt die gezeigten Meldungen zurück (jeweils bestätigt,
		/// Fragen mit antwort); ein anderer Dialog, den sie öffnet, wird einmal mit dialog bedient.
		/// </summary>
		protected List<string> Bedienen(string plugin, string konfiguration, object[] argumente, Func<Form, Action[]> bedienung, Action<Form> dialog = null,
			DialogResult antwort = DialogResult.Yes)
		{
			var meldungen = new List<string>();
			Exception fehler = null;
			System.Security.Principal.IPrincipal angemeldet = Thread.CurrentPrincipal;
			var faden = new Thread(() =>
			{
				try
				{
					Thread.CurrentPrincipal = angemeldet;
					using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb))
					using (var maske = (Form)Activator.CreateInstance(MaskenTyp(plugin), argumente))
					{
						var init = (PluginHostInfo.PluginInitInfo)typeof(PluginHostInfo.PluginInitInfo).GetConstructors(Intern).Single(c => c.GetParameters().Length == 4)
							.Invoke(new object[] { "KIT", plugin, konfiguration, null });
						((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)maske).Initialize(init, new FrameworksGlobalObjects { DataBaseManager = manager });
						var schritte = new Queue<Action>(bedienung(maske));
						schritte.Enqueue(() => maske.DialogResult = DialogResult.OK);
						var uhr = new System.Windows.Forms.Timer { Interval = 200 };
						// Ein Schritt erst, wenn der vorige zurück ist: das Programm bedient in langen Abläufen selbst Nachrichten
						// (OKFeedbackControlBase.DoEvents beim Speichern), der nächste Schritt liefe sonst mitten darin.
						bool laeuft = false;
						uhr.Tick += (s, e) =>
						{
							var meldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
							var anderer = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != maske && f != meldung && f.Visible && f.Modal);
							if (anderer != null && meldung == null && dialog != null)
							{
								dialog(anderer);
								dialog = null;
							}
							else if (meldung != null)
							{
								meldungen.Add((string)meldung.GetType().GetField("msgbox_text", Intern).GetValue(meldung));
								// Bestätigt (Ja bei Fragen, sonst die verlangte Antwort).
								meldung.DialogResult = antwort;
							}
							else if (schritte.Count > 0 && maske.Visible && !laeuft)
							{
								// Ein Schritt, der NochNicht wirft, kommt beim nächsten Takt noch einmal dran.
								Action schritt = schritte.Peek();
								laeuft = true;
								maske.BeginInvoke((Action)(() =>
								{
									try { schritt(); schritte.Dequeue(); }
									catch (NochNicht) { }
									catch (Exception e2) { fehler = fehler ?? e2; schritte.Dequeue(); }
									finally { laeuft = false; }
								}));
							}
							else if (schritte.Count == 0 && !laeuft)
								uhr.Stop();
						};
						uhr.Start();
						maske.ShowDialog();
						uhr.Dispose();
					}
				}
				catch (Exception e) { fehler = e; }
			});
			faden.SetApartmentState(ApartmentState.STA);
			faden.Start();
			Assert.True(faden.Join(TimeSpan.FromMinutes(2)), plugin + " hängt");
			if (fehler != null)
				throw new InvalidOperationException(plugin, fehler);
			return meldungen;
		}
	}
}
