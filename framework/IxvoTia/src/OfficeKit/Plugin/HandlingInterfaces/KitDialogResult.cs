namespace IxvoTia.OfficeKit.Plugin.HandlingInterfaces
{
    /// <summary>
    /// Ergebnis eines modal geöffneten Plugins oder Dialogs. Die ersten Werte entsprechen denen von
    /// System.Windows.Forms.DialogResult (siehe ModalDialogUIHandling.ConvertDialogResult), die
    /// übrigen melden, was ein Plugin getan hat. Die Zahlenwerte von None bis No gleichen denen
    /// von DialogResult.
    /// </summary>
    public enum KitDialogResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        Close,
        Continue,
        Finish,
        Successful,
        Canceled,
        Save,
        OK_Clicked,
        Save_Clicked,
        DidSomething,
        NoRecache,
        DoNotTouch,
        ERROR,
        /// <summary>Andere Schreibweise von OK.</summary>
        Ok = OK,
        /// <summary>
        /// Ein Import-Dialog, der mit OK schloss, hat seinen Import ausgeführt (022 ImportBankauszug: OK nach dem Import; die
        /// offenen Posten ordnen den Auszug danach zu). Ein Dialog liefert nur die Werte von DialogResult (ConvertDialogResult).
        /// </summary>
        Start = OK,
    }
}
