using System;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;

namespace IxvoTia.OfficeKit.Logon
{
	public abstract class FreischaltCodeValidation
	{
		public abstract string Code { get; }

		protected Func<FreischaltCodeValidation, KitDialogResult> start;

		/// <summary>
		/// Startet den Validierungsprozess
		/// </summary>
		/// <param name="loop">Ein Delegate das immer aufgerufen werden soll wenn der Nutzer sich nichts an seinem Code geändert hat.<br /> Ruft er diese Methode auf anstatt Validate abzurufen wird seine Eingabe nichs prüfen lassen sondern diese Methode erneut ausführen.</param>
		public abstract KitDialogResult Start(Action loop);

		/// <summary>
		/// Notifikationsdelegat
		/// </summary>
		public Action<bool?, string> NotifyValidationResult
		{
			get;
			protected set;
		}

		public Func<bool> WaitForUserAction
		{
			get;
			protected set;
		}
	}
}
