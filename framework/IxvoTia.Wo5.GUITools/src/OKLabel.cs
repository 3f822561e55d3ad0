/*
 * Wraps KryptonLabel with auto-sizing kept off and a TabStop flag of its own.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System.ComponentModel;

namespace IxvoTia.Wo5.GUITools
{
	public sealed class OKLabel : KryptonLabel
	{
		private bool _AutoSize;
		private bool _TabStop;
		private IContainer components;

		public OKLabel()
        {
			InitializeComponent();
			AutoSize = false;
        }

		#region Properties
		/// <summary>
		/// Reading switches the base label's auto-size off if it is on, sets its horizontal text
		/// alignment to Far and returns the base value; otherwise it returns the stored flag.
		/// Writing only stores the flag and never reaches the base.
		/// </summary>
		public override bool AutoSize
		{
			get
			{
				if (base.AutoSize == true)
				{
					base.AutoSize =false ;
					base.StateCommon.ShortText.TextH = PaletteRelativeAlign.Far;
					return base.AutoSize;
				}
				else
					return _AutoSize;
			}
			set
			{
				_AutoSize = value;
			}
		}
		#endregion
		#region TabStop -  New Property
		/// <summary>
		/// New property : default FALSE
		/// New implementation of TabStop with preset to false.
		/// </summary>
		[Description("New implementation of TabStop with preset to false.")]
		public bool TabStop
		{
			// Kept in a private field only; the value is never passed to the base control.
			get { return _TabStop; }
			set { _TabStop = value; }
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new Container();
		}
		#endregion
    }

}
