/*
 * Tests a managed wrapper that runs C# scripts and calls back into native code through function
 * pointers stored in a native structure. NeueHuelle builds each wrapper and fills that structure
 * with pointers to four delegates. Script properties are read and written through the `werte`
 * dictionary. Script function calls come back as formatted text, and compile errors reported
 * through the callback go into `fehler`.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using evrilix.CSharpScript.Engine;
using evrilix.CSharpScript.Utilities;
using Xunit;
using zaltaRix;

namespace IxvoTia.Tests.SkriptHuelle
{
	/// <summary>Die Tests tun den Teil des nativen Programms: Rückrufe in die native Seite der Hülle eintragen.</summary>
	public unsafe class SkriptHuelleTests
	{
		private readonly Dictionary<string, object> werte = new Dictionary<string, object>();
		private readonly List<string> fehler = new List<string>();
		/// <summary>
		/// The delegates are kept in fields so they stay reachable while their function pointers
		/// sit in the native structure; a collected delegate would leave a dangling pointer.
		/// </summary>
		private readonly NativeGetter getter;
		private readonly NativeSetter setter;
		private readonly NativeFunction funktion;
		private readonly NativeErrorCallback fehlerRueckruf;

		public SkriptHuelleTests()
		{
			// The getter writes the value stored under the full name, such as "Artikel.Preis",
			// into the native VARIANT; an unknown name throws KeyNotFoundException.
			getter = (name, wert) => Marshal.GetNativeVariantForObject(werte[name], (IntPtr)wert);
			setter = (name, wert) => werte[name] = Marshal.GetObjectForNativeVariant((IntPtr)wert);
			// Builds a text from the name and the arguments in the VARIANT array, e.g.
			// "Dialog.Frage" with "Weiter?" and 2 gives "Dialog.Frage(Weiter?,2)", and returns it
			// as the result.
			funktion = (name, argumente, anzahl, ergebnis) =>
			{
				string text = name + "(";
				for (int i = 0; i < anzahl; i++)
					text += (i > 0 ? "," : "") + Marshal.GetObjectForNativeVariant((IntPtr)(argumente + i));
				Marshal.GetNativeVariantForObject(text + ")", (IntPtr)ergebnis);
			};
			fehlerRueckruf = meldung => fehler.Add(meldung);
		}

		private CSharpScriptManagedWrapper NeueHuelle()
		{
			CSharpScriptManagedWrapper huelle = new CSharpScriptManagedWrapper();
			CSharpScriptUnmanagedWrapper* nativ = huelle.GetCSharpScriptUnmanagedWrapper();
			nativ->getter = Marshal.GetFunctionPointerForDelegate(getter);
			nativ->setter = Marshal.GetFunctionPointerForDelegate(setter);
			nativ->function = Marshal.GetFunctionPointerForDelegate(funktion);
			nativ->errorCallback = Marshal.GetFunctionPointerForDelegate(fehlerRueckruf);
			nativ->numberOfGetters = 1;
			nativ->numberOfSetters = 1;
			nativ->numberOfFunctions = 1;
			return huelle;
		}

		[Fact]
		public void Skript_liest_ueber_den_Getter_und_schreibt_ueber_den_Setter()
		{
			// 12.5 times 4 in the script gives 50.0, which the setter stores under "Ergebnis".
			werte["Artikel.Preis"] = 12.5;
			using (CSharpScriptManagedWrapper huelle = NeueHuelle())
			{
				huelle.AddProperty("Artikel", "Preis", false);
				huelle.AddProperty(null, "Ergebnis", true);
				huelle.LoadScript("Ergebnis = Artikel.Preis * 4;");
			}
			Assert.Equal(50.0, werte["Ergebnis"]);
		}

		[Fact]
		public void Skript_ruft_eine_Funktion_des_Programms_mit_Argumenten()
		{
			using (CSharpScriptManagedWrapper huelle = NeueHuelle())
			{
				huelle.AddMethod("Dialog", "Frage");
				huelle.AddProperty(null, "Antwort", true);
				huelle.LoadScript("Antwort = Dialog.Frage(\"Weiter?\", 2);");
			}
			Assert.Equal("Dialog.Frage(Weiter?,2)", werte["Antwort"]);
		}

		[Fact]
		public void Uebersetzungsfehler_gehen_an_den_Fehlerrueckruf_oder_als_Ausnahme_an_den_Aufrufer()
		{
			using (CSharpScriptManagedWrapper huelle = NeueHuelle())
			{
				huelle.AddErrorCallback();
				// The option value is accepted in any letter case ("TRUE", "True", "false").
				huelle.SetOption("evrilixCSharpScriptUseErrorCallback", "TRUE");
				huelle.LoadScript("int x = ;");
				Assert.Single(fehler);
				Assert.StartsWith("Script line 1: CS", fehler[0]);

				// Ohne die Option wirft LoadScript; die nur für einen Lauf gesetzte Protokollierung bleibt dann stehen.
				huelle.SetOption("evrilixCSharpScriptUseErrorCallback", "false");
				huelle.EnableLogging(true);
				Assert.Throws<InvalidOperationException>(() => huelle.LoadScript("int x = ;"));
				Assert.True(Logger.ForceLogging);
				huelle.LoadScript("int x = 1;");
				Assert.False(Logger.ForceLogging);
				// With the option off, the failing run throws instead of calling the callback, so
				// `fehler` still holds one entry.
				Assert.Single(fehler);
			}
		}

		[Fact]
		public void Zweites_Dispose_gibt_die_native_Seite_nicht_noch_einmal_frei()
		{
			CSharpScriptManagedWrapper huelle = NeueHuelle();
			huelle.Dispose();
			// Dispose clears the native pointer, so the second call finds null and frees nothing.
			Assert.True(huelle.GetCSharpScriptUnmanagedWrapper() == null);
			huelle.Dispose();
		}

		[Fact]
		public void Optionen_aendern_nur_bei_gueltigem_Wert()
		{
			using (CSharpScriptManagedWrapper huelle = NeueHuelle())
			{
				huelle.SetOption("evrilixCSharpScriptCacheSize", "7");
				// A non-numeric value is ignored, leaving the cache size at 7.
				huelle.SetOption("evrilixCSharpScriptCacheSize", "viele");
				Assert.Equal(7, Cache.CacheSize);
				huelle.SetOption("evrilixCSharpScriptUseErrorCallback", "True");
				huelle.SetOption("evrilixCSharpScriptUseErrorCallback", "vielleicht");
				Assert.True(CSharpScriptEngine.UseErrorCallback);
				huelle.SetOption("evrilixCSharpScriptUseErrorCallback", "false");
				Assert.False(CSharpScriptEngine.UseErrorCallback);
				// Cache.CacheSize is static, so it is reset to 0 here.
				huelle.SetOption("evrilixCSharpScriptCacheSize", "0");
			}
		}
	}
}
