namespace IxvoTia.GUITools.ImportFramework
{
    /// <summary>
    /// Gemeinsamer Typ aller ImportHelper&lt;,,&gt;, über den ein fertig eingerichteter Helper an
    /// einen neuen Importdialog weitergereicht wird.
    /// </summary>
    public interface IImportHelper
    {
    }
}
