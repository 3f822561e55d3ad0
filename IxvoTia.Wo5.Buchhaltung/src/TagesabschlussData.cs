
/*
 * Holds one Tagesabschluss: in and out amounts for BAR, BANK, PRIVAT and MANUELL, the opening and
 * closing balance and a gesperrt flag, plus two derived totals. Equality compares every stored
 * field, while the delegate property is left out of both equality and hashing.
 */
namespace IxvoTia.Wo5.Buchhaltung
{
	public struct TagesabschlussData
	{
		public decimal UmsatzBerechnet
		{
			get
			{
				// For example, Anfangsstand 100 and Endstand 350 give 250.
				return Endstand - Anfangsstand;
			}
		}

		public decimal KassenEinlagen
		{
			get
			{
				// For example, BAR_Aus 50 and BAR_Ein 20 with all other fields 0 give -(30), which
				// is -30.
				return -((BAR_Aus - BAR_Ein) + (BANK_Aus - BANK_Ein) + (PRIVAT_Aus - PRIVAT_Ein) + (MANUELL_Aus));
			}
		}

		public decimal BAR_Ein;

		public decimal BAR_Aus;

		public decimal BANK_Ein;

		public decimal BANK_Aus;

		public decimal PRIVAT_Ein;

		public decimal PRIVAT_Aus;

		public decimal MANUELL_Ein;

		public decimal MANUELL_Aus;		

		public decimal Anfangsstand;
		
		public decimal Endstand;

		public bool gesperrt;

		public override bool Equals(object obj)
		{
			if (!(obj is TagesabschlussData))
				return false;
			else
			{
				TagesabschlussData TaSa = (TagesabschlussData)obj;
				
				return	this.BAR_Ein			== TaSa.BAR_Ein &&
						this.BAR_Aus			== TaSa.BAR_Aus &&
						this.BANK_Ein			== TaSa.BANK_Ein &&
						this.BANK_Aus			== TaSa.BANK_Aus &&
						this.PRIVAT_Ein			== TaSa.PRIVAT_Ein &&
						this.PRIVAT_Aus			== TaSa.PRIVAT_Aus &&
						this.MANUELL_Ein		== TaSa.MANUELL_Ein &&
						this.MANUELL_Aus		== TaSa.MANUELL_Aus &&
						this.Anfangsstand		== TaSa.Anfangsstand &&
						this.Endstand			== TaSa.Endstand &&
						this.gesperrt			== TaSa.gesperrt;
			}
		}

		public override int GetHashCode()
		{
			// Hashes only the two derived values, which depend only on fields that Equals
			// compares, so equal records always get equal hashes.
			return UmsatzBerechnet.GetHashCode() ^ KassenEinlagen.GetHashCode();
		}
	
		/// <summary>
		/// Get all kassenbuch accounting records for this date
		/// </summary>
		public GetKassenBuchDetailRowsHandler GetKassenbuchPositionen
		{ get; set; }
	}
}
