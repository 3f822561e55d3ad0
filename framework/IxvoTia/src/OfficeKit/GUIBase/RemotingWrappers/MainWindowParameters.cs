using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Plugin.HandlingInterfaces;
using IxvoTia.OfficeKit.WinForms;

namespace IxvoTia.OfficeKit.GUIBase.RemotingWrappers
{
	/// <summary>
	/// Die Parameter eines Hauptfensters, wie sie der Fensterdienst erhält: Lage und Größe wie
	/// WindowParameters, dazu das vorige Fenster und das modale Öffnen des Fensters selbst.
	/// </summary>
	[KitDisposableService]
	public sealed class MainWindowParameters : WindowParameters, IMainWindowParameters
	{
		private readonly IMainWindowParameters MainWindow;

		public MainWindowParameters(IMainWindowParameters Owner) : base(Owner)
		{
			MainWindow = Owner;
		}

		public IWindowParameters PreviousWindow
		{
			get { return MainWindow.PreviousWindow; }
			set { MainWindow.PreviousWindow = value; }
		}

		/// <summary>
		/// Zeigt das Fenster modal über die eigene Nachrichtenschleife (nicht über den
		/// Fensterdienst, der diese Methode aufruft).
		/// </summary>
		public KitDialogResult OpenModal()
		{
			return ModalDialogUIHandling.OpenModal(MainWindow, true);
		}
	}
}
