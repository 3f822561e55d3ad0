/*
 * Declares the shared base class for this wizard's stage controls, bound to
 * MandantNeuWizardSession. It also declares two EventArgs types that carry the current text or the
 * current takeover type.
 */
using System;
using System.Windows.Forms;

using IxvoTia.Wo5.GUIBase.Wizard;
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.OfficeKit.Krypton.Toolkit;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantNeu
{
	public class MandantNeuStageControlBase : WizardControl<MandantNeuWizardSession>
	{
		public MandantNeuStageControlBase()
		{
		}
	}

	public class TextChangedEventArgs : EventArgs
	{
		/// <summary>
		/// This is set only in the constructor, so receivers can read it but not change it.
		/// </summary>
		public String CurrentText { get; private set; }

		public TextChangedEventArgs(String Text)
		{
			this.CurrentText = Text;
		}
	}
	public class UebernameTypChangedEventArgs : EventArgs
	{
		public UebernameTyp CurrentUebernameTyp { get; private set; }

		public UebernameTypChangedEventArgs(UebernameTyp UebernameTyp)
		{
			this.CurrentUebernameTyp = UebernameTyp;
		}
	}
}
