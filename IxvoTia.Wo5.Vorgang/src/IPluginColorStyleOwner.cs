using System.Windows.Forms;

namespace IxvoTia.Wo5.Vorgang
{
    /// <summary>
    /// Ein Fenster mit Plug-in-Farbstil (PluginColorStyle), das Dialogen der Vorgänge (HtmlPreview,
    /// GridWindow) als Besitzer dient.
    /// </summary>
    public interface IPluginColorStyleOwner : IWin32Window
    {
    }
}
