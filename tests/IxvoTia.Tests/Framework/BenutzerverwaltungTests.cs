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

			FastSerializableDataSet daten = manager.GetDataSet(Adresse("Authentifizierung"), CONST_LITERAL.TRUE_BOOL, SORT.Empty, null);
			Assert.Equal("Der verwendete Anmeldenamen ist nicht ausreichend." + Environment.NewLine + "Bitte verwenden Sie einen Anmeldenamen mit mindestens einem Zeichen (kein Leerzeichen).",
				Erfassen(daten, "  ", "Geheim12", 0).Single());
			Assert.Empty(Erfassen(daten, "Petra", "Geheim12", 5));
			Assert.True(manager.UpdateDataSet(daten, null));

			object sitzung = DatenbankTests.Anmeldesitzung(erst.BenutzerDb, erst.FirmenSchluessel);
			Assert.Equal(-1, DatenbankTests.Anmelden(sitzung, "Petra", "falsch"));
			int petra = DatenbankTests.Anmelden(sitzung, "Petra", "Geheim12");
			Assert.True(petra > 1);

			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
			{
				var rechte = UserAccessRights.FillRightsDictionary(db, petra, 1, 1);
				Assert.True(UserAccessRights.HasUserRight(rechte, UserAccessRights.StandardScopes.Buerosoftware, UserAccessRights.Right.Read));
				Assert.False(UserAccessRights.HasUserRight(rechte, UserAccessRights.StandardScopes.UserManagement, UserAccessRights.Right.Execute));
				Assert.True(UserAccessRights.HasUserRight(UserAccessRights.FillRightsDictionary(db, 1, 1, 1), UserAccessRights.StandardScopes.UserManagement, UserAccessRights.Right.Execute));
			}
			mandanten = manager.GetDataSet(Adresse("Mandanten"), CONST_LITERAL.TRUE_BOOL, SORT.Empty, null);
			Assert.Equal("OF_Muster", BenutzerDbFacade.GetInfoFor(mandanten.Tables["TDataBase"].Rows.Cast<DataRow>().Single(), petra, erst.FirmenSchluessel).DbName);
		}

		/// <summary>Der angemeldete Administrator, wie UserManagement.SetPrincipal ihn baut: mit seinen Rechten aus der Benutzerdatenbank.</summary>
		private System.Security.Principal.IPrincipal Administrator()
		{
			var identitaet = new IxvoTia.OfficeKit.Logon.PrincipalAccess.OfficeKitIdentity("Administrator", "KIT", new byte[0], 1, "Klaus", "Mustermann",
				"Abteilung Muster", "", "", "KM", 1, erst.FirmenSchluessel);
			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
				return (System.Security.Principal.IPrincipal)Activator.CreateInstance(typeof(IxvoTia.OfficeKit.OfficeKitPrincipal), BindingFlags.Instance | BindingFlags.NonPublic, null,
					new object[] { identitaet, UserAccessRights.FillRightsDictionary(db, 1, 1, 1), false, "OF_Muster", "Muster GmbH", Guid.Empty, erst.MandantDb,
						DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, null, null }, null);
		}

		/// <summary>
		/// Neuer Benutzer im Fenster BenutzerDiskret (wie BenutzerVerwaltung es öffnet): Anmeldename, Kennwort, der erste
		/// Mandant; die programmweiten Rechte bleiben leer, im Anwendungsbereich mit dem Index bereich gilt "Ansehen" und
		/// alles danach. OK; die Meldungen des Fensters werden geschlossen und zurückgegeben.
		/// </summary>
		private List<string> Erfassen(FastSerializableDataSet daten, string name, string kennwort, int bereich)
		{
			var meldungen = new List<string>();
			Exception fehler = null;
			var faden = new Thread(() =>
			{
				try
				{
					Thread.CurrentPrincipal = Administrator();
					Type typ = Db.Typ("IxvoTia.WinOfficePro5.DataBase.BenutzerDiskret");
					var besitzer = new IxvoTia.WinOfficePro5.DataBase.BenutzerVerwaltung();
					var fenster = (Form)Activator.CreateInstance(typ, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
						new object[] { besitzer, true, "|Administrator|", new IxvoTia.OfficeKit.Krypton.Toolkit.PluginColorStyle("#270EE2") }, null);
					typ.GetProperty("DataSource", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(fenster, new IxvoTia.Wo5.GUITools.OKBindingSource(daten, "TAuthentifizierung"));
					typ.GetProperty("CompanyKey").SetValue(fenster, erst.FirmenSchluessel);
					T Feld<T>(string feld) => (T)typ.GetField(feld, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fenster);

					var schritte = new Queue<Action>(new Action[]
					{
						() =>
						{
							Feld<Control>("Anmeldenamen").Text = name;
							Feld<Control>("Kennwort").Text = kennwort;
							Feld<Control>("Kennwort2").Text = kennwort;
							Feld<Control>("Vorname").Text = "Petra";
							Feld<Control>("Nachname").Text = "Muster";
							Feld<CheckedListBox>("CheckListMandanten").SetItemChecked(0, true);
							var rechte = Feld<CheckedListBox>("CheckListRechte");
							rechte.SetItemChecked(rechte.Items.Count - 1, false);
							var bereiche = Feld<CheckedListBox>("CheckListScope");
							bereiche.SelectedIndex = bereich;
							bereiche.SetItemChecked(bereich, true);
						},
						() => Feld<CheckedListBox>("CheckListRechte").SetItemChecked(1, true),
						() => Feld<Button>("BtnOk").PerformClick(),
						() => Feld<Button>("BtnCancel").PerformClick(),
					});
					var uhr = new System.Windows.Forms.Timer { Interval = 200 };
					uhr.Tick += (s, e) =>
					{
						var meldung = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
						if (meldung != null)
						{
							meldungen.Add((string)meldung.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meldung));
							meldung.DialogResult = DialogResult.OK;
						}
						else if (schritte.Count > 0 && fenster.Visible)
							fenster.BeginInvoke(schritte.Dequeue()); // außerhalb des Takts: eine Meldung darin hielte die Uhr an
					};
					uhr.Start();
					fenster.ShowDialog();
					uhr.Dispose();
				}
				catch (Exception e) { fehler = e; }
			});
			faden.SetApartmentState(ApartmentState.STA);
			faden.Start();
			Assert.True(faden.Join(TimeSpan.FromMinutes(2)), "BenutzerDiskret hängt");
			if (fehler != null)
				throw new InvalidOperationException("BenutzerDiskret", fehler);
			return meldungen;
		}
	}
}
