/*
 * Declares string constants, each equal to its own name, and three delegate types. One returns
 * bool, one returns an array of DataRow, and one takes a DateTime and returns bool with a
 * TagesabschlussData out parameter.
 */
using IxvoTia.OfficeKit.Data;
using System;
using System.Data;

namespace IxvoTia.Wo5.Buchhaltung {
	public static class ConfigIdFragment {
		public const string Normal = "Normal";
		public const string Zusatz = "Zusatz";

		public const string Aktuell = "Aktuell";
		public const string Erinnerung = "Erinnerung";
		public const string MahnungErste = "MahnungErste";
		public const string MahnungZweite = "MahnungZweite";
		public const string MahnungDritte = "MahnungDritte";
		public const string Gefiltert = "Gefiltert";
	}

	public delegate bool SaveWorkingDataSet4KassenberichtSperrungHandler();
	public delegate DataRow[] GetKassenBuchDetailRowsHandler();
	public delegate bool GetTagesabschlussDataHandler(DateTime Datum, out TagesabschlussData Data);
}
