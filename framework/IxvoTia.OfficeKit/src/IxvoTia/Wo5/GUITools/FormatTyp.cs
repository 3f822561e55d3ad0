/*
 * Enumerates value display formats, from plain text through percent, currency and weight to whole
 * numbers.
 */
namespace IxvoTia.Wo5.GUITools
{
    public enum FormatTyp
    {
        Text = 0,
        Percent = 1,
        Currency = 2,
        Float = 3,
        Weight_Kg = 4,
        StripToFloat = 5,
        /// <summary>
        /// Ganze Zahlen
        /// </summary>
        Naturalnumber = 6,
    }
}
