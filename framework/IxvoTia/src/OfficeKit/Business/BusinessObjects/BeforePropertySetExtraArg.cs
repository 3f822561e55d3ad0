namespace IxvoTia.OfficeKit.Business.BusinessObjects
{
	/// <summary>
	/// Carries the proposed value read-only and a public newValue field, so handlers can replace
	/// only newValue.
	/// </summary>
	public sealed class BeforePropertySetExtraArg : System.EventArgs
	{
		private readonly object _actualValue;
		/// <summary>Set this to the desired value of the changed Property to prevent the invalid value being set!</summary>
		public object newValue;

		public BeforePropertySetExtraArg(object actualValue, object newValue)
		{
			_actualValue = actualValue;
			this.newValue = newValue;
		}
		/// <summary>The value the Property would be set to.</summary>
		public object actualValue
		{
			get
			{
				return _actualValue;
			}
		}
	}
}
