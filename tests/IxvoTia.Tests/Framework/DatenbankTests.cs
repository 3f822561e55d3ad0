using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase.Maintenance;
using IxvoTia.OfficeKit.Helpers;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// Erster Start wie der Assistent ihn unter der Oberfläche ausführt (031 FirstStartFacade.CreateBenutzerDb,
	/// DbNeuFacade.CreateDatenDb): Anmelde- und Mandanten-Datenbank auf dem SQLite-Stand-in in einem frischen Ordner.
	/// </summary>
	[Serializable] // eine neue Anmeldung (HinterDerLizenz.NeuAnmelden) bekommt ihn in ihre Domäne
	public sealed class Erststart : IDisposable
	{
		public readonly string Ordner = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName());
		public readonly byte[] FirmenSchluessel = { 7, 1, 4, 2, 9, 5, 3, 8 };
		public readonly string BenutzerDb, MandantDb, Freigabe, MandantFreigabe;
		public readonly byte[] MandantId;

		static Erststart() => Testlauf.DialogwaechterStarten();

		public Erststart()
		{
			Environment.SetEnvironmentVariable("IXVOTIA_SQLITE_DIR", Path.Combine(Ordner, "sqlite"));
			Freigabe = Path.Combine(Ordner, "OF_GlobalShare");
			MandantFreigabe = Path.Combine(Ordner, "Muster_Share");
			Directory.CreateDirectory(Freigabe);
			Directory.CreateDirectory(MandantFreigabe);
			var rueckmeldung = new LogFeedbackCollector();
			BenutzerDb = (string)Db.Ruf("IxvoTia.WinOfficePro5.DataBase.UserRequestHandlers", "CreateNewUserDB",
				rueckmeldung, Ordner, MSSqlServer.GetUserDbName(""), DataBaseTypes.SqlServer, "", Freigabe, FirmenSchluessel, null);

			string name = MSSqlServer.CreateNewFullDbName("Muster");
			string[] dateien = { MSSqlServer.CreateFullUserDbFileName(Ordner, name), MSSqlServer.CreateFullUserDbLogFileName(Ordner, name) };
			if (vorlage == null)
			{
				object sitzung = Activator.CreateInstance(Db.Typ("IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu.DbNeuFacade+Session"));
				Assert.True((bool)Db.Ruf("IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu.DbNeuFacade", "CreateDatenDb", sitzung, rueckmeldung,
					new List<KeyValuePair<IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting, object>>(), "Muster", Ordner, MandantFreigabe,
					"OF", MSSqlServer.ServerType.SqlServerExpressLocalDb, null, null));
				MandantDb = (string)sitzung.GetType().GetProperty("DatenDbConString").GetValue(sitzung);
				MandantId = (byte[])sitzung.GetType().GetProperty("DatenDbUniqueID").GetValue(sitzung);
				string ablage = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", "Vorlage-" + Path.GetRandomFileName());
				Directory.CreateDirectory(ablage);
				foreach (string datei in dateien)
					File.Copy(datei, Path.Combine(ablage, Path.GetFileName(datei)));
				EventHandler loeschen = (s, e) => { try { Directory.Delete(ablage, true); } catch (IOException) { } };
				AppDomain.CurrentDomain.DomainUnload += loeschen;
				AppDomain.CurrentDomain.ProcessExit += loeschen;
				vorlage = Tuple.Create(ablage, MandantDb);
			}
			else
			{
				// Die Kopie hängt der Server an, wie das Programm vorhandene Dateien anhängt; Freigabe und Kennung wie CreateDatenDb sie setzt.
				foreach (string datei in dateien)
					File.Copy(Path.Combine(vorlage.Item1, Path.GetFileName(datei)), datei);
				MSSqlServer.EnsureDataBase(null, Ordner, name, null, MSSqlServer.ServerType.SqlServerExpressLocalDb, "OF", null, true, true);
				MandantDb = vorlage.Item2;
				MandantId = IxvoTia.OfficeKit.Security.CryptingHelpers.CreateRandomArray(20);
				using (var db = DbAccessHelpers.New("Test", MandantDb, DataBaseTypes.SqlServer))
				{
					Db.Ruf("IxvoTia.OfficeKit.DataBase.Maintenance.DataBaseWinOffice5", "SetSharedFolder", db, null, MandantFreigabe);
					db.UpdateData("TUniqueDbId", null, new[] { "UniqueDbId" }, new object[] { MandantId });
					db.UpdateData("TMandantInfo", null, new[] { "UniqueDbId" }, new object[] { MandantId });
				}
			}
		}

		/// <summary>
		/// Die Dateien der ersten Mandantendatenbank dieser Domäne, wie CreateDatenDb sie anlegte (Ablageordner), und ihre Verbindung: jeder
		/// weitere Erststart nimmt eine Kopie davon, statt die Datenbank neu anzulegen (rund 12 s je Erststart, im ganzen Lauf fast 20-mal).
		/// </summary>
		private static Tuple<string, string> vorlage;

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("IXVOTIA_SQLITE_DIR", null);
			try { Directory.Delete(Ordner, true); } catch (IOException) { }
		}
	}

	/// <summary>Aufrufe in die internen Fassaden des Rahmenwerks.</summary>
	internal static class Db
	{
		public static Type Typ(string name) => typeof(DbAccessHelpers).Assembly.GetType(name, true);

		public static object Ruf(string typ, string methode, params object[] argumente) => Ruf(Typ(typ), null, methode, argumente);

		public static object Ruf(Type typ, object ziel, string methode, params object[] argumente)
		{
			var flags = BindingFlags.Public | BindingFlags.NonPublic | (ziel == null ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo m = typ.GetMethods(flags).Single(x => x.Name == methode && x.GetParameters().Length == argumente.Length);
			try { return m.Invoke(ziel, argumente); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		public static DataTable Tabelle(string verbindung, string sql)
		{
			using (var db = DbAccessHelpers.New("Test", verbindung, DataBaseTypes.SqlServer))
				return db.DbQueryTable(sql);
		}
	}

	[Collection(Sammlung)]
	public class DatenbankTests : IClassFixture<Erststart>
	{
		/// <summary>
		/// Klassen mit eigenem Erststart laufen nacheinander (IXVOTIA_SQLITE_DIR gilt für den ganzen Prozess), ebenso die, die im
		/// Testprozess Plug-in-Ordner durchsuchen (ComponentManager.GetInstance und die Lader-Tabelle sind nicht threadsicher).
		/// </summary>
		public const string Sammlung = "Datenbank";
		private readonly Erststart erst;
		public DatenbankTests(Erststart erst) { this.erst = erst; }

		[Fact]
		public void Erststart_legt_Anmelde_und_Mandantendatenbank_mit_Tabellen_an()
		{
			DataTable anmeldung = Db.Tabelle(erst.BenutzerDb, "SELECT AuthentifizierungID, NickName FROM TAuthentifizierung");
			Assert.Equal("Administrator", (string)anmeldung.Rows.Cast<DataRow>().Single()["NickName"]);
			Assert.Equal(erst.Freigabe, DbAccessHelpers.GetDbSharedFolder(DataBaseTypes.SqlServer, erst.BenutzerDb));

			using (var mandant = DbAccessHelpers.New("Test", erst.MandantDb, DataBaseTypes.SqlServer))
			{
				Assert.True(mandant.GetTables().Rows.Count > 100);
				Assert.Equal(erst.MandantFreigabe, mandant.GetDbSharedFolder());
			}
			DataRow info = Db.Tabelle(erst.MandantDb, "SELECT MandantName, UniqueDbId FROM TMandantInfo").Rows.Cast<DataRow>().Single();
			Assert.Equal("Muster", info["MandantName"]);
			Assert.Equal(erst.MandantId, (byte[])info["UniqueDbId"]);
		}

		/// <summary>
		/// Die Kennwortprüfung der Anmeldung (024 UserManagement.ValidateUser) auf der Anmeldedatenbank. Logon() selbst
		/// verlangt vorher eine gültige Lizenz (Users.info), die es hier nicht gibt; die Sitzung wird daher so gebaut,
		/// wie Logon() sie nach der Lizenzprüfung baut.
		/// </summary>
		internal static object Anmeldesitzung(string benutzerDb, byte[] firmenSchluessel)
		{
			Type um = Db.Typ("IxvoTia.OfficeKit.Logon.UserManagement");
			object verwaltung = Activator.CreateInstance(um, true);
			object info = Activator.CreateInstance(um.GetNestedType("Info", BindingFlags.NonPublic), BindingFlags.NonPublic | BindingFlags.Instance, null,
				new object[] { benutzerDb, null, DataBaseTypes.SqlServer, "Testrechner", new byte[0], firmenSchluessel, null, false, false }, null);
			um.GetField("Session", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(verwaltung, Activator.CreateInstance(um.GetNestedType("LogonSession", BindingFlags.NonPublic), info, null));
			return verwaltung;
		}

		internal static int Anmelden(object verwaltung, string name, string kennwort)
		{
			var benutzer = ((System.Collections.IEnumerable)Db.Ruf(verwaltung.GetType(), verwaltung, "GetUsers")).Cast<IxvoTia.OfficeKit.Logon.IdAndName>();
			int id = benutzer.Single(b => b.Name == name).ID;
			return (bool)Db.Ruf(verwaltung.GetType(), verwaltung, "ValidateUser", id, kennwort) ? id : -1;
		}

		[Fact]
		public void Anmeldung_als_Administrator_gelingt_falsches_Kennwort_wird_abgewiesen()
		{
			object verwaltung = Anmeldesitzung(erst.BenutzerDb, erst.FirmenSchluessel);
			Assert.Equal(-1, Anmelden(verwaltung, "Administrator", "falsch"));
			Assert.Equal(1, Anmelden(verwaltung, "Administrator", ""));
		}

		/// <summary>
		/// Neuer Mandant: MandantFacade trägt ihn nach DbNeuFacade.CreateDatenDb über BenutzerDbFacade.RegisterMandant in die
		/// Mandanten-Tabellen der Benutzerdatenbank ein (Verbindung mit dem Firmenschlüssel verschlüsselt); GetInfoFor findet
		/// daraus Datenbank, Dateien und Freigabe wieder. Die Tabellen kommen mit ihrem Schema aus der Benutzerdatenbank.
		/// </summary>
		[Fact]
		public void Neuer_Mandant_wird_eingetragen_und_über_seine_verschlüsselte_Verbindung_wiedergefunden()
		{
			var daten = new SimmoTech.Utils.Data.FastSerializableDataSet();
			using (var db = DbAccessHelpers.New("Test", erst.BenutzerDb, DataBaseTypes.SqlServer))
				foreach (string name in new[] { "TDataBase", "TConnection", "TDataBasesForAuthentifizierung" })
					db.FillTable(daten.Tables.Add(name), "SELECT * FROM " + name, MissingSchemaAction.AddWithKey);
			DataColumn id = daten.Tables["TDataBase"].Columns["DataBaseID"];
			daten.Relations.Add("TDataBase_TConnection", id, daten.Tables["TConnection"].Columns["DataBaseID"]);
			daten.Relations.Add("TDataBase_TDataBasesForAuthentifizierung", id, daten.Tables["TDataBasesForAuthentifizierung"].Columns["DataBaseID"]);

			Assert.True(IxvoTia.WinOfficePro5.DataBase.Facades.BenutzerDbFacade.RegisterMandant(daten, DataBaseTypes.SqlServer, "Muster", "Muster GmbH",
				null, erst.MandantId, erst.MandantDb, erst.FirmenSchluessel, 1, false, null));
			DataRow verbindung = daten.Tables["TConnection"].Rows.Cast<DataRow>().Single();
			Assert.True((bool)verbindung["ConStrEncrypted"]);
			Assert.DoesNotContain("OF_Muster", verbindung["ConnectionString"].ToString());

			var info = IxvoTia.WinOfficePro5.DataBase.Facades.BenutzerDbFacade.GetInfoFor(daten.Tables["TDataBase"].Rows[0], 1, erst.FirmenSchluessel);
			Assert.Equal(("Muster GmbH", "OF_Muster", erst.MandantFreigabe, Path.GetFullPath(erst.Ordner)), (info.AnzeigeName, info.DbName, info.SharedFolder, info.DatenDirectory));
			Assert.Equal(erst.MandantId, info.DataBaseID);
		}

		/// <summary>
		/// Die Zusammenfassung am Ende des Assistenten nennt als Datenverzeichnis das auf der Seite davor gewählte (MandantVerzeichnis),
		/// in dem FirstStartFacade die Datenbank anlegt, nicht den Anwendungsdatenpfad.
		/// </summary>
		[Fact]
		public void Zusammenfassung_des_Erststarts_zeigt_das_gewählte_Datenverzeichnis()
		{
			var sitzung = new IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart.FirstStartWizardSession { MandantVerzeichnis = Path.Combine(erst.Ordner, "Eigene Daten") };
			using (var seite = new IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart.FirstStartStageFinalControl_Zusammenfassung())
			{
				seite.BindFromSession(sitzung);
				Assert.Contains(sitzung.MandantVerzeichnis, ((System.Windows.Forms.Control)seite.Controls.Find("okRichTextBox1", true).Single()).Text);
			}
		}

		/// <summary>
		/// Die Serverauswahl einer Liste (MSSqlServerSelectControl): nach den LocalDB-Instanzen ermittelt eine Anfrage nach den Servern
		/// im Netz sie neu (Rückgabe false), statt die LocalDB-Liste als schon gefüllt stehen zu lassen.
		/// </summary>
		[Fact]
		public void Serverauswahl_ermittelt_nach_den_LocalDB_Instanzen_die_Server_im_Netz()
		{
			using (var liste = new IxvoTia.Wo5.GUITools.OKCombobox())
			{
				int fertig = 0;
				void Warten(int anzahl)
				{
					for (var ende = DateTime.Now.AddSeconds(60); fertig < anzahl && DateTime.Now < ende; System.Threading.Thread.Sleep(20))
						System.Windows.Forms.Application.DoEvents();
					Assert.Equal(anzahl, fertig);
				}
				Assert.False(liste.EnsureServerSelectionSource(() => { }, () => fertig++, () => fertig += 100, MSSqlServerSelectControl.SourceCreationState.LocalDb));
				Warten(1);
				Assert.NotEmpty((System.Collections.IEnumerable)liste.DataSource);

				Assert.False(liste.EnsureServerSelectionSource(() => { }, () => fertig++, () => fertig++, true));
				Warten(2);
			}
		}

		/// <summary>
		/// Die Anschrift einer Person geht in den Vorgang: eine zehnstellige PLZ (TPerson nvarchar(10)) paßt in die Zeile von
		/// TVorgang, wie die Masken sie laden (mit Schema); vorher hielt TVorgang nur 8 Zeichen.
		/// </summary>
		[Fact]
		public void Vorgang_nimmt_die_zehnstellige_PLZ_einer_Person_auf()
		{
			DataTable person = new DataTable("TPerson"), vorgang = new DataTable("TVorgang");
			using (var db = DbAccessHelpers.New("Test", erst.MandantDb, DataBaseTypes.SqlServer))
			{
				db.FillTable(person, "SELECT [PLZ] FROM [TPerson] WHERE 1=0", MissingSchemaAction.AddWithKey);
				db.FillTable(vorgang, "SELECT [PLZ] FROM [TVorgang] WHERE 1=0", MissingSchemaAction.AddWithKey);
			}
			DataRow anschrift = person.Rows.Add("12345-6789");
			Assert.Equal("12345-6789", vorgang.Rows.Add(anschrift["PLZ"])["PLZ"]);
		}
	}
}
