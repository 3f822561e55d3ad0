namespace IxvoTia.OfficeKit.Printing
{
	public enum KitPrintJobResult
	{
		/// <summary>
		/// None is zero, so an unset result reports no outcome rather than Success.
		/// </summary>
		None = 0,
		Success = 1,
		RequestRetryIncludingUserInteraction = 2,
		RequestRetryWithoutUserInteraction = 3,
		DataMismatchError = 4,
		PrintingError = 5,
		UserAborted = 6,
		ServiceNotAvailable = 7,
		FinishedSuccessfully = Success,
		/// <summary>Der Druckdienst erzeugt keine Ausgabedaten.</summary>
		VirtualPrintJobNotSupported = 8,
		// Namen, unter denen der Druck-Manager (008) die Ergebnisse nutzt; CANCELED kommt dazu, DONTCOPY
		// (Ausgabe an Drucker oder Export erledigt, nichts zurückzugeben) ist ein Erfolg wie OK.
		OK = Success,
		Ok = Success,
		ERROR = PrintingError,
		UserAbort = UserAborted,
		CANCELED = 9,
		DONTCOPY = Success,
		Skipped = 10,
		PrintAbortedWithError = PrintingError,
		PrintSuccessFullDone = Success,
	}
}
