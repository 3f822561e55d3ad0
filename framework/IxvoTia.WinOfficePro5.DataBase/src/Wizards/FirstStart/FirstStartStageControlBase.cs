/*
 * Base control for first-start stages that can step on by themselves. When the session's QII is
 * set at initialization, the control queues one more step in the session's last direction. That
 * step happens only if the stage index has not changed in the meantime.
 */
using IxvoTia.OfficeKit.Framework.Shared.Wizard;
using IxvoTia.Wo5.GUIBase.Wizard;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.FirstStart
{
    public class FirstStartStageControlBase : WizardControl<FirstStartWizardSession>
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FirstStartStageControlBase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "FirstStartStageControlBase";
            this.ResumeLayout(false);
        }
        protected override void CustomSettings()
        {
            base.CustomSettings();
        }
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
        }

        /// <summary>
        /// Stage index captured in Initialize; it stays -1 until then.
        /// </summary>
        private int current = -1;
        object InvokeTicket;
        public override void Initialize(IWizardFrame Owner)
        {
            base.Initialize(Owner);
            current = Session.CurrentStageIndex;
            if (Session.QII != null)
            {
                InvokeRequestNextStep();
            }
        }

        protected void InvokeRequestNextStep()
        {
            // Each queued call gets a fresh ticket, so an earlier pending call finds a different
            // ticket and does nothing.
            BeginInvoke(new Action<object>(RequestNextStep), InvokeTicket = new object());
        }
        protected void RequestNextStep(object ticket = null) {
            // Called without a ticket, it acts only when no queued call is pending, since the
            // default null must equal InvokeTicket.
            if (Session != null && ticket == InvokeTicket) {
                try {
					if (Session.LastStepDirection == WizardStepDirection.Forwards) {
						if (Session.HasNext && current == Session.CurrentStageIndex && WFOwner != null) {
							WFOwner.RequestNextStep();
						}
					}
					else if (Session.LastStepDirection == WizardStepDirection.Backwards) {
						if (Session.HasPrevious && current == Session.CurrentStageIndex && WFOwner != null) {
							WFOwner.RequestPreviousStep();
						}
					}
				}
				finally {
                    InvokeTicket = null;
                }
            }
        }
    }
}
