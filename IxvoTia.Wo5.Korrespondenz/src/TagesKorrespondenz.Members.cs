namespace IxvoTia.Wo5.Korrespondenz
{
	public sealed partial class TagesKorrespondenz
	{
		/// <summary>
		/// Das Menü der Druck-Schaltfläche: Etiketten mit Stammdaten oder mit Lieferdaten (der Tag trägt die Art
		/// für Prepare_PrintJob; das Format wählen die Optionsfelder).
		/// </summary>
		private void CreateCMI_MainPrint()
		{
			var items = OkButtonPrintSplit.KitContextMenuItems.Items;
			items.Clear();
			items.Add(CMCHelper.CreateMenuHeading("Etiketten"));
			items.Add(CMCHelper.CreateItem("mit Stammdaten", Local_CallType_PrintSend.Print_MitStammdaten, CmdPrint_Execute));
			items.Add(CMCHelper.CreateItem("mit Lieferdaten", Local_CallType_PrintSend.Print_MitLieferdaten, CmdPrint_Execute));
		}
	}
}
