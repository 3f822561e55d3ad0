// Beispiel des nativen Aufrufers von 002: er legt die Hülle an, trägt seinen Getter und Setter in ihre native
// Seite ein, meldet die Host-Variablen an und lädt ein Skript, das Preis und Menge über den Getter liest, damit
// rechnet und das Ergebnis über den Setter schreibt; dann gibt er das Ergebnis aus.
using System;
using System.Runtime.InteropServices;
using zaltaRix;

static unsafe class Beispiel
{
	static object ergebnis;

	static void Getter(string name, tagVARIANT* wert)
	{
		object inhalt = name == "Artikel.Preis" ? 12.5 : name == "Artikel.Menge" ? (object)4 : null;
		Marshal.GetNativeVariantForObject(inhalt, (IntPtr)wert);
	}

	static void Setter(string name, tagVARIANT* wert)
	{
		if (name == "Ergebnis")
			ergebnis = Marshal.GetObjectForNativeVariant((IntPtr)wert);
	}

	static void Main(string[] args)
	{
		string skript = args.Length > 0 ? args[0] : "Ergebnis = Artikel.Preis * Artikel.Menge;";
		// Die Delegaten bleiben bis zum Ende erreichbar, solange die native Seite ihre Zeiger hält.
		NativeGetter getter = Getter;
		NativeSetter setter = Setter;
		using (CSharpScriptManagedWrapper huelle = new CSharpScriptManagedWrapper())
		{
			CSharpScriptUnmanagedWrapper* nativ = huelle.GetCSharpScriptUnmanagedWrapper();
			nativ->getter = Marshal.GetFunctionPointerForDelegate(getter);
			nativ->setter = Marshal.GetFunctionPointerForDelegate(setter);
			huelle.AddProperty("Artikel", "Preis", false);
			huelle.AddProperty("Artikel", "Menge", false);
			huelle.AddProperty(null, "Ergebnis", true);
			nativ->numberOfGetters = 3;
			nativ->numberOfSetters = 1;

			huelle.LoadScript(skript);
			Console.WriteLine("Ergebnis des Skripts: {0}", ergebnis);
		}
		GC.KeepAlive(getter);
		GC.KeepAlive(setter);
	}
}
