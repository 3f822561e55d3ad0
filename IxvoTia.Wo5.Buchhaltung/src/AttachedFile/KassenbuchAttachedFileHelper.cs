/*
 * Builds relative folder paths for cash-book attachments. The nullable overload turns date and key
 * into text, using bracketed placeholders for a missing date, and hands them to the string
 * overload.
 */
using System;

namespace IxvoTia.Wo5.Buchhaltung.AttachedFile {
	static class KassenbuchAttachedFileHelper {
		public static string GetFolderPath(this DateTime? date, int? PK, string typ) {
			string yearStr = date.HasValue ? date.Value.Year.ToString() : "[Jahr fehlt]";
			string monthStr = date.HasValue ? date.Value.Month.ToString().PadLeft(2, '0') : "[Monat fehlt]";
			string dayStr = date.HasValue ? date.Value.Day.ToString().PadLeft(2, '0') : "[Tag fehlt]";
			// PK 7 gives Main(0007). Without a PK a new Guid gives Temp(...), so repeated calls
			// yield different folders.
			string key = PK.HasValue ? string.Format("Main({0})", PK.ToString().PadLeft(4, '0')) : string.Format("Temp({0})", Guid.NewGuid().ToString());
			return GetFolderPath(yearStr, monthStr, dayStr, typ, key);
		}

		public static string GetFolderPath(string year, string month, string day, string typ, string key) {
			return string.Format("Kassenbuch-{0}/{1}/{2}.{3}-{4}", typ, year, month, day, key);
		}
	}
}
