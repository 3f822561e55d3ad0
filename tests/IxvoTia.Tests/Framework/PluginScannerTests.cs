using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Plugin.PluginInterfaces;
using IxvoTia.OfficeKit.RemoteLoader;
using Xunit;

[assembly: KitPluginAssembly]

namespace IxvoTia.Tests.Framework
{
	/// <summary>Das Plugin, das der Scanner in der kopierten Test-Assembly finden soll.</summary>
	[ServicePlugin("Test", "Echo", "Standard")]
	public sealed class EchoPlugin : IPlugin
	{
		public Type PluginType => typeof(IPlugin);
		public void Initialize(PluginHostInfo.PluginInitInfo PluginInit, FrameworksGlobalObjects ObjectBag) { }
	}

	[Collection(DatenbankTests.Sammlung)]
	public class PluginScannerTests
	{
		/// <summary>Wie der Start (Logon.PluginScanner) über den ComponentManager einen Ordner durchsucht.</summary>
		private static List<AssemblyInfo> OrdnerDurchsuchen(string ordner)
		{
			Type manager = typeof(AssemblyInfo).Assembly.GetType("IxvoTia.OfficeKit.ComponentManager", true);
			object cm = manager.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			MethodInfo suche = manager.GetMethod("CheckFolderForPlugins", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
			// Ein Ladefehler öffnet einen Dialog: die Suche läuft daher mit Zeitgrenze nebenher.
			Task<List<AssemblyInfo>> task = Task.Run(() => (List<AssemblyInfo>)suche.Invoke(cm, new object[] { ordner }));
			Assert.True(task.Wait(TimeSpan.FromSeconds(30)), "Plugin-Suche hängt (Fehlerdialog?)");
			return task.Result;
		}

		[Fact]
		public void Pluginordner_liefert_Plugins_und_übergeht_ignorierte_Dateien()
		{
			string ordner = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName(), "KIT_Test");
			Directory.CreateDirectory(ordner);
			try
			{
				Assembly test = typeof(PluginScannerTests).Assembly;
				File.Copy(test.Location, Path.Combine(ordner, Path.GetFileName(test.Location)));
				File.WriteAllBytes(Path.Combine(ordner, "Kaputt.dll"), new byte[] { 1, 2, 3 });
				File.WriteAllLines(Path.Combine(ordner, "PluginScan.ignore"), new[] { "# nicht laden:", "kaputt.dll" });

				AssemblyInfo gefunden = Assert.Single(OrdnerDurchsuchen(ordner));

				Assert.Equal(test.FullName, gefunden.AssemblyName);
				Assert.Equal("Test.Echo.Standard", Assert.Single(gefunden.PluginInfo).InitInfo.PluginCreationId);
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(ordner), true);
			}
		}

		/// <summary>
		/// Eine Plugin-Assembly, deren Typen sich nicht laden lassen (die Basisklasse liegt in einer Assembly, die fehlt): die Suche
		/// meldet sie wie jede andere nicht ladbare Datei im Fehlerdialog (hier „Ignorieren“) und liefert sie nicht, statt sie ohne
		/// Plugins und ohne Meldung zu übergehen.
		/// </summary>
		[Fact]
		public void Pluginordner_meldet_eine_Assembly_mit_nicht_ladbaren_Typen()
		{
			string basis = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName()), ordner = Path.Combine(basis, "KIT_Test");
			Directory.CreateDirectory(ordner);
			try
			{
				using (var compiler = new Microsoft.CSharp.CSharpCodeProvider())
				{
					Assert.Empty(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new string[0], Path.Combine(basis, "Fehlt.dll")),
						"public class Grundlage { }").Errors);
					Assert.Empty(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { Path.Combine(basis, "Fehlt.dll"),
						typeof(KitPluginAssemblyAttribute).Assembly.Location }, Path.Combine(ordner, "Defekt.dll")),
						"[assembly: " + typeof(KitPluginAssemblyAttribute).FullName + "] public class Teil : Grundlage { }").Errors);
				}
				File.Delete(Path.Combine(basis, "Fehlt.dll"));

				var meldungen = new List<string>();
				Task<List<AssemblyInfo>> suche = Task.Run(() => OrdnerDurchsuchen(ordner));
				for (var ende = DateTime.Now.AddSeconds(30); !suche.IsCompleted && DateTime.Now < ende; System.Threading.Thread.Sleep(200))
					foreach (var meldung in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
						if (meldung.DialogResult == System.Windows.Forms.DialogResult.None)
						{
							meldungen.Add((string)meldung.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(meldung));
							meldung.BeginInvoke((Action)(() => meldung.DialogResult = System.Windows.Forms.DialogResult.Ignore));
						}
				Assert.Empty(suche.Result);
				Assert.Contains(Path.Combine(ordner, "Defekt.dll"), Assert.Single(meldungen));
			}
			finally
			{
				Directory.Delete(basis, true);
			}
		}

		/// <summary>
		/// Ein unbehandelter Fehler beendet den Prozess gleich nach dem Ereignis UnhandledException: der Wächter der Ladevorgänge
		/// (AssemblyLoadResolveWatcher, wie beim Lesen der Plugin-Typen) schreibt sein Protokoll daher schon dort, nicht erst im
		/// Dispose, das nicht mehr läuft. Ein eigener Prozess (mono) mit Wächter wirft auf einem Faden; Protokolle im Temp-Ordner.
		/// </summary>
		[Fact]
		public void Ladewächter_schreibt_sein_Protokoll_beim_unbehandelten_Fehler()
		{
			string ordner = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName());
			Directory.CreateDirectory(ordner);
			try
			{
				string programm = Path.Combine(ordner, "Absturz.exe");
				using (var compiler = new Microsoft.CSharp.CSharpCodeProvider())
					Assert.Empty(compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", typeof(AssemblyInfo).Assembly.Location }, programm)
						{ GenerateExecutable = true },
						"class Absturz { static void Main() { new IxvoTia.OfficeKit.Remoting.Helpers.AssemblyLoadResolveWatcher(\"Absturz.info\");"
						+ " var faden = new System.Threading.Thread(() => { throw new System.InvalidOperationException(\"Absturz im Faden\"); });"
						+ " faden.Start(); faden.Join(); System.Threading.Thread.Sleep(5000); } }").Errors);
				var start = new System.Diagnostics.ProcessStartInfo("mono", programm) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
				start.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(typeof(AssemblyInfo).Assembly.Location);
				start.EnvironmentVariables["TMPDIR"] = ordner;
				using (var prozess = System.Diagnostics.Process.Start(start))
				{
					Task<string> fehler = prozess.StandardError.ReadToEndAsync();
					prozess.StandardOutput.ReadToEnd();
					Assert.True(prozess.WaitForExit(60000), "Absturz.exe endet nicht");
					Assert.Contains("Absturz im Faden", fehler.Result);
				}
				Assert.Contains("Absturz im Faden", File.ReadAllText(Assert.Single(Directory.GetFiles(ordner, "Absturz_*.info"))));
			}
			finally
			{
				Directory.Delete(ordner, true);
			}
		}
	}
}
