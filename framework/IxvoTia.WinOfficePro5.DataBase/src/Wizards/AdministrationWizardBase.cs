/*
 * Fills the header of administration wizards: the caption shows the wizard name, the labels show
 * the stage name and a page counter, and a thin bar shows progress. The labels turn white when a
 * colour style is set.
 */
using IxvoTia.OfficeKit.Krypton.Toolkit;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards
{
	public partial class AdministrationWizardBase : Wo5.GUIBase.Wizard.WizardFrame
	{
		public AdministrationWizardBase()
		{
			InitializeComponent();
		}

		public AdministrationWizardBase(PluginColorStyle PCS)
			: base(PCS)
		{
			InitializeComponent();
		}

		protected override void CustomSettings()
		{
			base.CustomSettings();

			if (PCS != null)
			{
				lblCurrentStage.ForeColor = Color.White;
				lblWizardName.ForeColor = Color.White;
			}
		}

		protected override void ShowInformation(string WizardName, string StageName, string[] StageNames, int CurrentStageIndex, double progress)
		{
			this.Text = WizardName;
			lblWizardName.Text = StageName;
			// CurrentStageIndex is zero-based, so index 0 of 3 stages reads Seite 1 von 3.
			lblCurrentStage.Text = string.Format("Seite {0} von {1}", CurrentStageIndex + 1, StageNames.Length);
			// progress is a fraction: 0.456 shows 45, and 1.2 is capped at 100.
			this.progress.Value = (int)Math.Floor(Math.Min(progress * 100, 100));
			base.ShowInformation(WizardName, StageName, StageNames, CurrentStageIndex, progress);
		}

		#region CustomGUIScaling

		protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// Scale is multiplied by each factor, so starting from 1, two scalings by 1.5 leave
			// 2.25.
			Scale = new System.Drawing.SizeF(Scale.Width * factor.Width, Scale.Height * factor.Height);
		}

		protected override void ScaleCore(float x, float y)
		{
			base.ScaleCore(x, y);
		}
		#endregion

	}

}
