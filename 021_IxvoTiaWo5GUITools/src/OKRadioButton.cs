using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Krypton-RadioButton der Office-Freund-Oberflächen.
    /// </summary>
    public class OKRadioButton : KryptonRadioButton
    {
        public OKRadioButton()
        {
        }
    }
}
