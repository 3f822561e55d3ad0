using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Krypton-Panel der Programmoberflächen; Farben kommen über StyleHelper.ActiveStyle.
    /// </summary>
    public class OKPanel : KryptonPanel
    {
        public OKPanel()
        {
        }
    }
}
