// Beispiel eines Aufrufers der Bibliothek: verbindet sich mit dem laufenden cRM-Programm, legt in
// einer Ansicht des geladenen Projekts einen Datensatz an und liest ihn zurück.
// Aufruf: evrilix.cRM.COM.Beispiel.exe [Ansicht] [Feld] [Inhalt]
using System;
using evrilix.cRM.COM;

static class Beispiel
{
	static int Main(string[] args)
	{
		string ansicht = args.Length > 0 ? args[0] : "Adressen";
		string feld = args.Length > 1 ? args[1] : "Firma";
		string inhalt = args.Length > 2 ? args[2] : "Muster GmbH";
		try
		{
			using (cRMApplication anwendung = new cRMApplication(EApplicationStartType.GetActiveInstance))
			{
				Project projekt = anwendung.CurrentProject;
				if (projekt == null)
				{
					Console.WriteLine("Im cRM-Programm ist kein Projekt geladen.");
					return 1;
				}
				RecordSet datensaetze = projekt.Views.ItemByName(ansicht).CurrentRecordSet;
				Record neu = datensaetze.NewRecord();
				neu.SetContentsByName(feld, inhalt);
				neu.Save();
				Console.WriteLine("Angelegt und gelesen: {0} = {1}", feld, datensaetze.CurrentRecord.GetContentsByName(feld));
				return 0;
			}
		}
		catch (ArgumentNullException e)
		{
			// Die Meldung der Bibliothek, wenn sie das cRM-Programm nicht erreicht.
			Console.WriteLine(e.Message);
			return 2;
		}
	}
}
