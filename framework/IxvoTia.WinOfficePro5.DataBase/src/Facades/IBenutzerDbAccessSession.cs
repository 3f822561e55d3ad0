using System;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Zugriff auf die Mandanten-Registrierungen einer Benutzerdatenbank. Die Aufträge werden beim
	/// Schließen der letzten Sitzung ausgeführt.
	/// </summary>
	public interface IBenutzerDbAccessSession : IDisposable
	{
		bool RegisterMandant(IMandantDbInfo mandant, bool IsOffline, UndoActions UndoActions);
		bool DeregisterMandant(IMandantIdentity mandant, UndoActions UndoActions);
		bool ChangeMandantRegistration(IMandantDbInfo mandant, IMandantIdentity registrationMatch, bool ChangedIsOffline, UndoActions UndoActions);
		bool FixConnectionStrings(UndoActions undoActions);
	}
}
