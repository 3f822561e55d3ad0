/*
 * Tests round trips of saved state through the Memento serializer, and how ConfigAccess behaves in
 * sessions and on writes. One layout helper builds a two-column grid configuration that most tests
 * serialize, compress or store. The database tests swap private static fields of ConfigAccess and
 * PrincipalAccess through reflection and restore them in finally blocks. The last test uses a
 * small nested BusinessLogic subclass to check that a logic with no task lists keeps its variables
 * after a save and load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business.Logic;
using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.DataBase;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.Wo5.GUITools;
using Xunit;

namespace IxvoTia.Tests.Framework
{
	/// <summary>
	/// xUnit does not run tests in the same collection in parallel, so these tests can change
	/// static configuration state without racing other database tests.
	/// </summary>
	[Collection(DatenbankTests.Sammlung)]
	public class MementoTests : IClassFixture<Erststart>
	{
		/// <summary>
		/// The shared fixture supplies the client database, the user database and the company key
		/// used below.
		/// </summary>
		private readonly Erststart erst;
		public MementoTests(Erststart erst) { this.erst = erst; }

		private static OKGridConfiguration Layout(Font schrift)
		{
			var layout = new OKGridConfiguration { DefaultRowHeight = OKGrid.RowHeightEnum.Double };
			// The first column sets nearly every property, including font, colour and sort order,
			// so a round trip has many values to lose; its DisplayIndex of 1 puts it after the ID
			// column.
			layout.ColumnConfList.Add(new OKGridColumnConfiguration { Name = "Kunde_Name", DataPropertyName = "Kunde_Name", HeaderText = "Kunde", DisplayIndex = 1, Width = 120, FillWeight = 50f, Visible = true, Font = schrift, BackColor = Color.Yellow, SortOrder = SortOrder.Descending });
			layout.ColumnConfList.Add(new OKGridColumnConfiguration { Name = "ID", DataPropertyName = "Nr", HeaderText = "ID", DisplayIndex = 0, ReadOnly = true });
			return layout;
		}

		[Fact]
		public void Rasterlayout_übersteht_Speichern_und_Laden_als_Memento()
		{
			var schrift = new Font(SystemFonts.DefaultFont.FontFamily, 9.5f, FontStyle.Bold);
			OKGridConfiguration layout = Layout(schrift);

			// Full round trip: SerializeToBuffer produces the buffer and FromBuffer rebuilds the
			// object from it.
			var geladen = (OKGridConfiguration)Memento.Deserializer.FromBuffer(layout.SerializeToBuffer());

			Assert.Equal(layout.ToString(), geladen.ToString());
			OKGridColumnConfiguration spalte = geladen.ColumnConfList[0];
			// Colours are compared with ToArgb because Color equality also compares the name, and
			// a known colour may not come back as one.
			Assert.Equal(new object[] { 50f, true, schrift.Name, 9.5f, FontStyle.Bold, Color.Yellow.ToArgb() },
				new object[] { spalte.FillWeight, spalte.Visible, spalte.Font.Name, spalte.Font.Size, spalte.Font.Style, spalte.BackColor.ToArgb() });
		}

		[Fact]
		public void Memento_einer_älteren_Version_wird_zum_Neuschreiben_gemeldet()
		{
			byte[] roh;
			using (var entpackt = new MemoryStream())
			{
				// The serialized buffer is GZip-compressed, so it is unpacked before its bytes are
				// edited.
				using (var gepackt = new GZipStream(new MemoryStream(Layout(SystemFonts.DefaultFont).SerializeToBuffer()), CompressionMode.Decompress))
					gepackt.CopyTo(entpackt);
				roh = entpackt.ToArray();
			}
			// Nur der erste Eintrag (die Assembly von WrappedMemento) bekommt eine andere Version, der innere Puffer nicht.
			string name = typeof(Memento).Assembly.GetName().Name + ", Version=" + typeof(Memento).Assembly.GetName().Version;
			// Code page 28591 maps each byte to exactly one character, so the string index of the
			// match is also its byte offset; ende points at the last digit of the version.
			int ende = Encoding.GetEncoding(28591).GetString(roh).IndexOf(name, StringComparison.Ordinal) + name.Length - 1;
			// Fails if the name is not found, since IndexOf's -1 would give name.Length - 2.
			Assert.True(ende > name.Length);
			// Changing that digit between '1' and '2' makes the version differ from the running
			// assembly without changing the buffer's length.
			roh[ende] = (byte)(roh[ende] == '1' ? '2' : '1');
			var alt = new MemoryStream();
			// The GZipStream must be disposed before alt.ToArray, because the compressed data is
			// only complete after it is flushed.
			using (var packer = new GZipStream(alt, CompressionMode.Compress))
				packer.Write(roh, 0, roh.Length);

			// The test expects true for the altered buffer, and both columns must still load.
			Assert.True(Memento.Deserializer.FromBuffer(alt.ToArray(), out IMemento geladen));
			Assert.Equal(2, ((OKGridConfiguration)geladen).ColumnConfList.Count);
		}

		/// <summary>
		/// Jeder Zugriff auf die gespeicherten Konfigurationen läuft in einer ConfigAccessSession: die erste öffnet die Verbindung des
		/// Konfigurationszugangs, mit dem Ende der letzten ist sie wieder geschlossen (der nächste Open öffnet sie also selbst).
		/// </summary>
		[Fact]
		public void Konfigurationszugang_schließt_seine_Verbindung_am_Ende_der_Sitzung()
		{
			FieldInfo zugang = typeof(ConfigAccess).GetField("_Db", BindingFlags.NonPublic | BindingFlags.Static);
			object vorher = zugang.GetValue(null);
			using (var db = IxvoTia.OfficeKit.Data.DbAccessHelpers.New("Test", erst.MandantDb, IxvoTia.OfficeKit.Data.DataBaseTypes.SqlServer))
			try
			{
				// The test's own connection replaces the static one; the finally block puts the
				// previous value back.
				zugang.SetValue(null, db);
				using (new ConfigAccess.ConfigAccessSession())
					Assert.False(db.Open());
				// After the session, the connection is closed again, so this Open opens it itself
				// and returns true.
				Assert.True(db.Open());
				db.Close(true);
			}
			finally { zugang.SetValue(null, vorher); }
		}

		/// <summary>
		/// Zwei Arbeitsplätze: der eine hat ein Rasterlayout der Firmenebene gelesen (um es neu zu schreiben), der andere setzt es
		/// inzwischen zurück. Das Schreiben der gelesenen Zeile trifft keine Zeile mehr; ConfigAccess meldet es als Fehler, statt
		/// zurückzukehren, als wäre gespeichert.
		/// </summary>
		[Fact]
		public void Schreiben_einer_inzwischen_zurückgesetzten_Konfiguration_meldet_den_Fehler()
		{
			const BindingFlags Intern = BindingFlags.NonPublic | BindingFlags.Instance;
			const BindingFlags Statisch = BindingFlags.NonPublic | BindingFlags.Static;
			var identitaet = new IxvoTia.OfficeKit.Logon.PrincipalAccess.OfficeKitIdentity("Admin", "KIT", new byte[0], 1, "Admin", "Muster", "", "", "", "", 1, erst.FirmenSchluessel);
			var benutzer = (System.Security.Principal.IPrincipal)Activator.CreateInstance(typeof(IxvoTia.OfficeKit.OfficeKitPrincipal), Intern, null,
				new object[] { identitaet, null, false, "OF_Muster", "Muster GmbH", Guid.Empty, erst.MandantDb, DataBaseTypes.SqlServer, erst.BenutzerDb, DataBaseTypes.SqlServer, null, null }, null);
			// Every static field of both classes that is neither readonly nor const is saved here
			// and restored at the end, because the thread below changes them.
			var zugang = new[] { typeof(IxvoTia.OfficeKit.Logon.PrincipalAccess), typeof(ConfigAccess) }
				.SelectMany(t => t.GetFields(Statisch)).Where(f => !f.IsInitOnly && !f.IsLiteral).ToArray();
			object[] vorher = zugang.Select(f => f.GetValue(null)).ToArray();
			typeof(ConfigAccess).GetField("dataBaseManager", Statisch).SetValue(null, new DataBaseManager(DataBaseTypes.SqlServer, erst.MandantDb));
			Version version = typeof(MementoTests).Assembly.GetName().Version;
			Exception fehler = null;
			bool zurückgesetzt = false;
			// A separate thread lets Thread.CurrentPrincipal be set to the test user without
			// changing it on the test runner's thread.
			var arbeitsplatz = new Thread(() =>
			{
				Thread.CurrentPrincipal = benutzer;
				try
				{
					Layout(SystemFonts.DefaultFont).SerializeToDbConfig("Test.Raster", DbConfigLevel.Management, typeof(MementoTests).Assembly.GetName());
					// The row is read as a writer would read it, before the reset removes it.
					var gelesen = (SimmoTech.Utils.Data.FastSerializableDataSet)Db.Ruf(typeof(ConfigAccess), null, "GetWriteConfigDataSet", "Test.Raster", DbConfigLevel.Management, version);
					ConfigAccess.ResetConfig(null, "Test.Raster", DbConfigLevel.Management, typeof(MementoTests).Assembly.GetName());
					zurückgesetzt = true;
					gelesen.Tables[0].Rows[0]["Data"] = Layout(SystemFonts.DefaultFont).SerializeToBuffer();
					// Writing the changed data back now matches no row.
					Db.Ruf(typeof(ConfigAccess), null, "SetConfigDataSet", gelesen);
				}
				catch (Exception e) { fehler = e; }
			});
			try
			{
				arbeitsplatz.Start();
				arbeitsplatz.Join();
				Assert.True(zurückgesetzt);
				// The write must fail with a DataException rather than return as if it had saved.
				Assert.IsType<System.Data.DataException>(fehler);
			}
			finally
			{
				for (int i = 0; i < zugang.Length; i++) zugang[i].SetValue(null, vorher[i]);
			}
		}

		/// <summary>Eine Geschäftslogik mit einer eigenen Variablen und (noch) ohne Aufgabenlisten.</summary>
		private sealed class Logik : BusinessLogic
		{
			public Logik() : base(new List<IEventAccessCollection>(), new List<IPropertyAccessCollection>(), new ReaderWriterLock()) { }

			private sealed class Variable : BusinessLogicVariable
			{
				public Variable(string name) { Name = name; PropertyType = typeof(string); }
			}

			public void NeueVariable(string name)
			{
				// SetState runs with an empty task list array, so the logic has no task lists; the
				// variable then goes into the first property source, which Variablen counts.
				SetState(new BusinessLogicInfo(new TaskList[0]));
				PropertySources[0].Add(new Variable(name));
			}

			public int Variablen => PropertySources[0].Count;
		}

		[Fact]
		public void Geschäftslogik_ohne_Aufgabenlisten_behält_ihre_Variablen_über_Speichern_und_Laden()
		{
			var logik = new Logik();
			logik.NeueVariable("Rabatt");

			var geladen = new Logik();
			// State goes through GetState, serialization and deserialization into a fresh
			// instance; SetState must accept it.
			Assert.True(geladen.SetState(Memento.Deserializer.FromBuffer(logik.GetState().SerializeToBuffer())));

			Assert.Equal(1, geladen.Variablen);
		}
	}
}
