using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.Data.Conditions.Objects;
using IxvoTia.OfficeKit.Data.Conditions.Sorting;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using SimmoTech.Utils.Data;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// Benutzerverwaltung (031) auf ihren DataSet-Beschreibungen: der Mandant wird eingetragen wie BenutzerDbInfoHandling es
	/// tut, der neue Benutzer im Fenster BenutzerDiskret erfasst und über den DataBaseManager gespeichert, wie
	/// BenutzerVerwaltung.CmdNewEditRemote_FromGrid es tut; danach meldet er sich über UserManagement an.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class BenutzerverwaltungTests : IClassFixture<Erststart>
	{
		private readonly Erststart erst;
		public BenutzerverwaltungTests(Erststart erst) { this.erst = erst; }

		private static string Adresse(string schluessel) => $"grid://localhost/Tools/KIT_DbAdminTools/KIT.BenutzerVerwaltung_{schluessel}.Allgemein";

		[Fact]
		public void Zweiter_Benutzer_mit_Kennwort_und_Rechten_auf_dem_ersten_Mandanten()
		{
			var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.BenutzerDb);
			FastSerializableDataSet mandanten = manager.GetDataSet(Adresse("Mandanten"), CONST_LITERAL.TRUE_BOOL, SORT.Empty, null);
			Assert.True(BenutzerDbFacade.RegisterMandant(mandanten, DataBaseTypes.SqlServer, "Muster", "Muster GmbH", null, erst.MandantId, erst.MandantDb,
				erst.FirmenSchluessel, 1, false, null));
			Assert.True(manager.UpdateDataSet(mandanten, null));

			// Die Benutzerverwaltung, wie FirstStartTools.CallAnyPlugin sie öffnet: "Neu", ein leerer Anmeldename ergibt die Meldung
			// des Fensters BenutzerDiskret, berichtigt speichert OK den Benutzer; danach meldet er sich an (falsches Kennwort abgewiesen).
			int petra = 0;
			RightFlagDictionary rechte = null;
			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
				Assert.Equal(new[]
				{
					"Der verwendete Anmeldenamen ist nicht ausreichend." + Environment.NewLine + "Bitte verwenden Sie einen Anmeldenamen mit mindestens einem Zeichen (kein Leerzeichen).",
					"Benutzer Daten erfolgreich gespeichert!",
				}, Verwaltung(Angemeldet("Administrator", UserAccessRights.FillRightsDictionary(db, 1, 1, 1)), "  ", "Geheim12", 5, () =>
				{
					object sitzung = DatenbankTests.Anmeldesitzung(erst.BenutzerDb, erst.FirmenSchluessel);
					Assert.Equal(-1, DatenbankTests.Anmelden(sitzung, "Petra", "falsch"));
					petra = DatenbankTests.Anmelden(sitzung, "Petra", "Geheim12");
					rechte = UserAccessRights.FillRightsDictionary(db, petra, 1, 1);
				}));
			Assert.True(petra > 1);
			// Das Schließen der Verwaltung speichert den Benutzer nicht noch einmal.
			Assert.Single(manager.GetDataSet(Adresse("Authentifizierung"), CONST_LITERAL.TRUE_BOOL, SORT.Empty, null).Tables["TBenutzer"].Select("VorName = 'Petra'"));
			Assert.True(UserAccessRights.HasUserRight(rechte, UserAccessRights.StandardScopes.Buerosoftware, UserAccessRights.Right.Read));
			// Ohne das Recht der Benutzerverwaltung bekommt Petra sie nicht: der Befehl des Menüeintrags weist ab, statt nach dem Neustart zu fragen.
			Assert.Equal(new[] { "Diese Funktion kann mit dem aktuell angemeldeten Benutzer nicht ausgeführt werden!" },
				Oberflaeche(Angemeldet("Petra", rechte), () => Db.Ruf(Db.Typ("IxvoTia.OfficeKit.ComponentManager"), Db.Ruf("IxvoTia.OfficeKit.ComponentManager", "GetInstance"),
					"PluginCreationRequested", "#Internal.UserManagement.Allgemein+Benutzer", new IxvoTia.OfficeKit.RemoteLoader.ParamContainer()), null));
			mandanten = manager.GetDataSet(Adresse("Mandanten"), CONST_LITERAL.TRUE_BOOL, SORT.Empty, null);
			Assert.Equal("OF_Muster", BenutzerDbFacade.GetInfoFor(mandanten.Tables["TDataBase"].Rows.Cast<DataRow>().Single(), petra, erst.FirmenSchluessel).DbName);
		}

		[Fact]
		public void Administrator_unter_mehreren_markierten_Benutzern_wird_nicht_geloescht()
		{
			RightFlagDictionary rechte;
			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
			{
				int hans = db.InsertData("TBenutzer", new[] { "VorName", "NachName", "Geloescht" }, new object[] { "Hans", "Muster", false }, true, false);
				db.InsertData("TAuthentifizierung", new[] { "NickName", "BenutzerID", "Visible" }, new object[] { "Hans", hans, -1 });
				rechte = UserAccessRights.FillRightsDictionary(db, 1, 1, 1);
			}
			// Alle Benutzer markiert, aktuelle Zeile ist Hans: „Löschen“ weist ab, statt nach dem Löschen (auch des Administrators) zu fragen.
			Form verwaltung = null;
			var meldungen = new List<string>();
			DataGridView Liste() => (DataGridView)ImPlugin.Feld(verwaltung, "DGVBenutzer");
			Oeffnen(Angemeldet("Administrator", rechte), f => verwaltung = f, new Queue<KeyValuePair<Func<bool>, Action>>(new[]
			{
				new KeyValuePair<Func<bool>, Action>(() => verwaltung != null && verwaltung.Visible && (bool)verwaltung.GetType().GetProperty("InitFinished", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(verwaltung)
					&& Liste().RowCount > 1, () =>
				{
					var hans = Liste().Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(((DataRowView)r.DataBoundItem).Row["BenutzerID"]) != 1);
					Liste().CurrentCell = hans.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
					Liste().SelectAll();
					((IxvoTia.OfficeKit.Krypton.Toolkit.KryptonCommand)ImPlugin.Feld(verwaltung, "CmdDelete")).PerformExecute();
				}),
				new KeyValuePair<Func<bool>, Action>(() => meldungen.Count == 1, () => verwaltung.Close()),
			}), meldungen);
			Assert.Equal(new[] { "Der Administrator kann nicht gelöscht werden!" }, meldungen);
			Assert.Single(Db.Tabelle(erst.BenutzerDb, "SELECT AuthentifizierungID FROM TAuthentifizierung WHERE BenutzerID = 1").Rows);
		}

		/// <summary>Der angemeldete Benutzer, wie UserManagement.SetPrincipal ihn baut: mit seinen Rechten aus der Benutzerdatenbank.</summary>
		private System.Security.Principal.IPrincipal Angemeldet(string name, RightFlagDictionary rechte)
		{
			var identitaet = new IxvoTia.OfficeKit.Logon.PrincipalAccess.OfficeKitIdentity(name, "KIT", new byte[0], 1, name, "Muster",
				"Abteilung Muster", "", "", "KM", 1, erst.FirmenSchluessel);
			return (System.Security.Principal.IPrincipal)Activator.CreateInstance(typeof(IxvoTia.OfficeKit.OfficeKitPrincipal), BindingFlags.Instance | BindingFlags.NonPublic, null,
				new object[] { identitaet, rechte, false, "OF_Muster", "Muster GmbH", Guid.Empty, erst.MandantDb,
					DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, null, null }, null);
		}

		/// <summary>
		/// Öffnet BenutzerVerwaltung wie FirstStartTools.CallAnyPlugin (Benutzerdatenbank, Mandant, Benutzer, Rechner, Firma, Lizenz;
		/// DataBaseManager der Benutzerdatenbank), legt mit "Neu" im Fenster BenutzerDiskret einen Benutzer an (Anmeldename, Kennwort,
		/// der erste Mandant; im Anwendungsbereich mit dem Index bereich gilt "Ansehen" und alles danach), nach der Meldung zum
		/// Anmeldenamen "Petra"; gibt die Meldungen zurück.
		/// </summary>
		private List<string> Verwaltung(System.Security.Principal.IPrincipal benutzer, string name, string kennwort, int bereich, Action gespeichert)
		{
			Form verwaltung = null, diskret = null;
			T Feld<T>(Form fenster, string feld)
			{
				for (Type typ = fenster.GetType(); ; typ = typ.BaseType)
					if (typ.GetField(feld, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) is FieldInfo f)
						return (T)f.GetValue(fenster);
			}
			bool Offen() => (diskret = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "BenutzerDiskret" && f.Visible)) != null;
			var meldungen = new List<string>();
			var schritte = new Queue<KeyValuePair<Func<bool>, Action>>(new[]
			{
				new KeyValuePair<Func<bool>, Action>(() => verwaltung != null && verwaltung.Visible && (bool)verwaltung.GetType().GetProperty("InitFinished", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(verwaltung)
					&& Feld<DataGridView>(verwaltung, "DGVBenutzer").RowCount > 0,
					() => Feld<IxvoTia.OfficeKit.Krypton.Toolkit.KryptonCommand>(verwaltung, "CmdNew").PerformExecute()),
				new KeyValuePair<Func<bool>, Action>(Offen, () =>
				{
					Feld<Control>(diskret, "Anmeldenamen").Text = name;
					Feld<Control>(diskret, "Kennwort").Text = kennwort;
					Feld<Control>(diskret, "Kennwort2").Text = kennwort;
					Feld<Control>(diskret, "Vorname").Text = "Petra";
					Feld<Control>(diskret, "Nachname").Text = "Muster";
					Feld<CheckedListBox>(diskret, "CheckListMandanten").SetItemChecked(0, true);
					var rechte = Feld<CheckedListBox>(diskret, "CheckListRechte");
					rechte.SetItemChecked(rechte.Items.Count - 1, false);
					var bereiche = Feld<CheckedListBox>(diskret, "CheckListScope");
					bereiche.SelectedIndex = bereich;
					bereiche.SetItemChecked(bereich, true);
				}),
				new KeyValuePair<Func<bool>, Action>(Offen, () => Feld<CheckedListBox>(diskret, "CheckListRechte").SetItemChecked(1, true)),
				new KeyValuePair<Func<bool>, Action>(Offen, () => Feld<Button>(diskret, "BtnOk").PerformClick()),
				new KeyValuePair<Func<bool>, Action>(() => Offen() && meldungen.Count == 1, () => Feld<Control>(diskret, "Anmeldenamen").Text = "Petra"),
				new KeyValuePair<Func<bool>, Action>(Offen, () => Feld<Button>(diskret, "BtnOk").PerformClick()),
				new KeyValuePair<Func<bool>, Action>(() => meldungen.Count == 2, gespeichert),
				// Beim Schließen speichert sie, was ihre Liste noch als geändert hält (nach dem Refresh des Speicherns nichts).
				new KeyValuePair<Func<bool>, Action>(() => true, () => verwaltung.Close()),
			});
			Oeffnen(benutzer, f => verwaltung = f, schritte, meldungen);
			return meldungen;
		}

		/// <summary>Öffnet BenutzerVerwaltung wie FirstStartTools.CallAnyPlugin und führt dabei die Schritte aus (Meldungen in meldungen).</summary>
		private void Oeffnen(System.Security.Principal.IPrincipal benutzer, Action<Form> geoeffnet, Queue<KeyValuePair<Func<bool>, Action>> schritte, List<string> meldungen)
		{
			Oberflaeche(benutzer, () =>
			{
				var verwaltung = (Form)Activator.CreateInstance(typeof(IxvoTia.WinOfficePro5.DataBase.BenutzerVerwaltung), DataBaseTypes.SqlServer, erst.BenutzerDb, "Muster GmbH", 1,
					new byte[0], erst.FirmenSchluessel, IxvoTia.OfficeKit.Logon.MainLicense.CreateTestLicense("OF"));
				geoeffnet(verwaltung);
				var init = (IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo)typeof(IxvoTia.OfficeKit.RemoteLoader.PluginHostInfo.PluginInitInfo)
					.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Single(c => c.GetParameters().Length == 4)
					.Invoke(new object[] { "KIT", "BenutzerVerwaltung", "Allgemein+Benutzer", null });
				using (var manager = new DataBaseManager(DataBaseTypes.SqlServer, erst.BenutzerDb))
				using (verwaltung)
				try
				{
					// Die gespeicherten Einstellungen (Seiten, Filter) liest sie aus dem Mandanten des Programms.
					IxvoTia.Tests.Artikel.ArtikelMasken.KonfigurationsZugriff(new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb));
					typeof(IxvoTia.OfficeKit.Plugin.SettingsManager.SettingsDictionaryContainer).GetField("Dictionary", BindingFlags.Instance | BindingFlags.NonPublic)
						.SetValue(IxvoTia.OfficeKit.Plugin.SettingsManager.GetSettings(), new Dictionary<IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting, object>());
					((IxvoTia.OfficeKit.GUIBase.BaseForms.KitPluginForm)verwaltung).Initialize(init, new IxvoTia.OfficeKit.Plugin.FrameworksGlobalObjects { DataBaseManager = manager });
					// OpenModal ginge über die Fensterdienste des Programms (KIT.WindowingServices), die hier fehlen.
					verwaltung.ShowDialog();
				}
				finally { IxvoTia.Tests.Artikel.ArtikelMasken.KonfigurationsZugriff(null); }
			}, schritte, meldungen);
		}

		/// <summary>
		/// Führt aktion als der Benutzer auf einem eigenen Oberflächen-Thread aus; ein Zeitgeber schließt die Meldungen (zurückgegeben)
		/// und führt je Takt den nächsten Schritt aus, sobald er bereit ist (außerhalb des Takts: eine Meldung darin hielte die Uhr an).
		/// </summary>
		private static List<string> Oberflaeche(System.Security.Principal.IPrincipal benutzer, Action aktion, Queue<KeyValuePair<Func<bool>, Action>> schritte,
			List<string> meldungen = null)
		{
			meldungen = meldungen ?? new List<string>();
			Exception fehler = null;
			string zustand = null;
			var faden = new Thread(() =>
			{
				try
				{
					Thread.CurrentPrincipal = benutzer;
					var ziel = new Control();
					ziel.CreateControl();
					var uhr = new System.Windows.Forms.Timer { Interval = 200 };
					uhr.Tick += (s, e) =>
					{
						zustand = (schritte?.Count ?? 0) + " Schritte offen, Meldungen: " + string.Join(" | ", meldungen);
						var meldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
						if (meldung != null)
						{
							meldungen.Add((string)meldung.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meldung));
							meldung.DialogResult = DialogResult.No;
						}
						else if (schritte != null && schritte.Count > 0 && schritte.Peek().Key())
						{
							Action schritt = schritte.Dequeue().Value;
							ziel.BeginInvoke((Action)(() =>
							{
								try { schritt(); }
								catch (Exception e2) { fehler = fehler ?? e2; }
							}));
						}
					};
					uhr.Start();
					aktion();
					uhr.Dispose();
					ziel.Dispose();
				}
				catch (Exception e) { fehler = e; }
			});
			faden.SetApartmentState(ApartmentState.STA);
			faden.Start();
			Assert.True(faden.Join(TimeSpan.FromMinutes(2)), "Benutzerverwaltung hängt " + zustand);
			if (fehler != null)
				throw new InvalidOperationException("Benutzerverwaltung", fehler);
			return meldungen;
		}
	}
}
