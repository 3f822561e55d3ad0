/*
 * Holds order data: an optional date, a number and a kind.
 */
using System;

namespace OF.Zugferd
{
	class OrderInfos
	{
		public DateTime? Bestelldatum { get; internal set; }
		public string BestellNr { get; internal set; }
		public string BestellArt { get; internal set; }
	}
}
