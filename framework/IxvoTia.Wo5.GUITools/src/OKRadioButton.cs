using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// Krypton-RadioButton der Programmoberflächen.
    /// </summary>
    public class OKRadioButton : KryptonRadioButton
    {
        public OKRadioButton()
        {
        }
    }
}
