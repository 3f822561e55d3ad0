namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Ergebnis der Nachfrage, ob die Routineprüfung einer Datenbank nötig ist.
	/// </summary>
	public enum SqlDbCheckState
	{
		/// <summary>Eine Prüfung läuft gerade.</summary>
		IsCurrentlyExecuted,
		/// <summary>Noch nie oder zu lange nicht geprüft: vollständige Prüfung.</summary>
		NeedsCheckingFULL,
		/// <summary>Zuletzt geprüft, aber nicht heute: schnelle Prüfung.</summary>
		NeedsCheckingQUICK,
		CheckedAndOK,
		CheckedAndERROR,
	}
}
