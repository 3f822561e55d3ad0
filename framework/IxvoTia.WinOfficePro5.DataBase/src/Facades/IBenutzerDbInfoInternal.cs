using System;
using System.Collections.Concurrent;

namespace IxvoTia.WinOfficePro5.DataBase.Facades
{
	/// <summary>
	/// Verwaltungsdaten einer Benutzerdatenbank für BenutzerDbInfoHandling: die offenen
	/// Zugriffssitzungen und die Engine, die ihre Aufträge sammelt.
	/// </summary>
	internal interface IBenutzerDbInfoInternal : IBenutzerDbInfo
	{
		ConcurrentDictionary<object, object> SessionTable { get; }
		IBenutzerDbAccessSessionEngine Engine { get; set; }
		Func<IBenutzerDbInfo, IBenutzerDbAccessSessionEngine> EngineFactory { get; set; }
		void RegisterSession(IBenutzerDbAccessSession Session);
		void RemoveSession(IBenutzerDbAccessSession Session);
	}
}
