/*
 * Holds the decimal amounts of an invoice, from line total through payable total and discount
 * totals. The values can be set only inside this assembly.
 */
namespace OF.Zugferd
{
	class Totals
	{
		public decimal LineTotal { get; internal set; }
		public decimal AllowanceTotal { get; internal set; }
		public decimal ChargeTotal { get; internal set; }
		public decimal GrandTotal { get; internal set; }
		public decimal PrepaidTotal { get; internal set; }
		public decimal PayableTotal { get; internal set; }
		public decimal SkontoTotalNetto { get; internal set; }
		public decimal SkontoTotalBrutto { get; internal set; }
		public decimal SchlussrechnungAbschlag { get; internal set; }
	}
}
