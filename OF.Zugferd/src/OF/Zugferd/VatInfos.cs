/*
 * Immutable holder of the zero-VAT settings: a flag, a category and an exemption code, all set
 * once in the constructor.
 */
namespace OF.Zugferd
{
	class VatInfos
	{
		public VatInfos(bool hasNullMWSt, string nullMWStCategory, string vatEx_Code)
		{
			HasNullMWSt = hasNullMWSt;
			NullMWStCategory = nullMWStCategory;
			VatEx_Code = vatEx_Code;
		}
		public bool HasNullMWSt { get; private set; }
		public string NullMWStCategory { get; private set; }
		public string VatEx_Code { get; private set; }
	}
}
