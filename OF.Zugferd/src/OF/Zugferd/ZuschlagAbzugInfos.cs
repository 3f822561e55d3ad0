/*
 * Immutable holder of three decimal amounts for charges and allowances, set once in the
 * constructor and exposed through get-only properties.
 */
namespace OF.Zugferd
{
	class ZuschlagAbzugInfos
	{
		public ZuschlagAbzugInfos(decimal sum_za_n_RB, decimal procCharges, decimal procAllowances)
		{
			this.Sum_za_n_RB = sum_za_n_RB;
			this.ProcCharges = procCharges;
			this.ProcAllowances = procAllowances;
		}
		public decimal Sum_za_n_RB { get; }
		public decimal ProcCharges { get; }
		public decimal ProcAllowances { get; }
	}
}
