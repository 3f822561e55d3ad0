namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace IxvoTia.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using System.Windows.Forms;

	internal static class Testlauf
	{
		/// <summary>
		/// BuildVersion liest seine Angaben einmal über Lazy ohne Thread-Sicherheit, wie der Start des Programms sie liest;
		/// die parallel laufenden Testklassen lesen sie danach nur noch.
		/// </summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Start() => GC.KeepAlive(IxvoTia.OfficeKit.Build.BuildVersion.VersionsText_Programm);

		/// <summary>
		/// Startet den Dialogwächter einmal je Domäne (aus dem statischen Konstruktor von Erststart). Monos Dateidialog fällt
		/// auf den Desktop zurück, wenn sein zuletzt gewählter Ordner (ein Testordner) nicht mehr steht, und meldet modal,
		/// wenn es ihn nicht gibt (frische Maschine): unter Windows steht er immer, hier wird er angelegt.
		/// </summary>
		internal static void DialogwaechterStarten()
		{
			System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
			new Thread(Dialogwaechter) { Name = "Dialogwächter", IsBackground = true }.Start();
		}

		/// <summary>
		/// Ein modales Fenster, das kein Test behandelt (etwa die Fehlermeldung, die KitPluginForms Fehlerbehandlung zu einer
		/// Ausnahme in einem Ereignis der Oberfläche zeigt), hielte seinen Test bis zum Abbruch des Laufs an: nach 150 s
		/// schreibt der Wächter seinen Text in die Ausgabe und bricht es ab, der Test läuft weiter und scheitert an seiner Prüfung.
		/// </summary>
		private static void Dialogwaechter()
		{
			var offenSeit = new Dictionary<Form, DateTime>();
			while (true)
			{
				Thread.Sleep(5000);
				Form[] modal;
				// Die Liste ändert sich nebenher; eine Ausnahme hier beendete den ganzen Testprozess.
				try { modal = Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray(); }
				catch (Exception) { continue; }
				foreach (var f in offenSeit.Keys.ToArray())
					if (Array.IndexOf(modal, f) < 0)
						offenSeit.Remove(f);
				foreach (var f in modal)
				{
					if (!offenSeit.ContainsKey(f))
						offenSeit[f] = DateTime.Now;
					else if (DateTime.Now - offenSeit[f] > TimeSpan.FromSeconds(150))
					{
						offenSeit[f] = DateTime.MaxValue.AddDays(-1);
						try
						{
							string text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string;
							Console.WriteLine("Dialogwächter: nach 150 s abgebrochen: " + f.GetType().Name + " „" + f.Text + "“ " + text);
							f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Cancel));
						}
						catch (Exception) { }
					}
				}
			}
		}
	}
}
