/*
 * Sealed INTHardDelNoRelTT subclass TVorgangEingangDetail that adds only a parameterless
 * constructor.
 */
namespace IxvoTia.OfficeKit.DataBase.DataTableTyping
{
    public sealed class TVorgangEingangDetail : INTHardDelNoRelTT
    {
		public TVorgangEingangDetail() { }
    }
}
