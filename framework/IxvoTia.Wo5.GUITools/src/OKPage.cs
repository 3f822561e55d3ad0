using IxvoTia.OfficeKit.Krypton.Navigator;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Seite eines OKNavigator.
    /// </summary>
    public class OKPage : KryptonPage
    {
        public OKPage()
        {
        }
    }
}
