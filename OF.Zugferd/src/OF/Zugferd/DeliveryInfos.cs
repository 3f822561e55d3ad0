/*
 * Holds delivery data: an optional date, a kind, and delivery and buyer addresses as key/value
 * dictionaries.
 */
using System;
using System.Collections.Generic;

namespace OF.Zugferd
{
	/// <summary>
	/// Setters are internal, so only code in this assembly fills these values.
	/// </summary>
	class DeliveryInfos
	{
		public DateTime? Lieferdatum { get; internal set; }
		public string LieferArt { get; internal set; }
		public Dictionary<string, object> LieferAddress { get; internal set; }
		public Dictionary<string, object> BuyerAddress { get; internal set; }
	}
}
