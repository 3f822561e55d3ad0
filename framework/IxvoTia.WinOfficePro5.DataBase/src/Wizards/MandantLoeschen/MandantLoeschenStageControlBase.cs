/*
 * Common WinForms base for the delete wizard's stage controls, typed to
 * MandantLoeschenWizardSession. The constructor creates a component container and sets font-based
 * auto-scaling. Dispose releases that container only on explicit disposal and then hands on to the
 * base class.
 */
#region Using Directives

using IxvoTia.OfficeKit.Helpers;
using IxvoTia.WinOfficePro5.DataBase.Facades;
using IxvoTia.Wo5.GUIBase.Wizard;

#endregion

namespace IxvoTia.WinOfficePro5.DataBase.Wizards.MandantLoeschen
{
    public class MandantLoeschenStageControlBase
        : WizardControl<MandantLoeschenWizardSession>
    {
        public MandantLoeschenStageControlBase()
        {
            InitializeComponent();
        }

        protected override void CustomSettings()
        {
            base.CustomSettings();
        }

        #region dispose & components
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true; a finalizer-driven call
            // skips them and goes straight to the base.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
           
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #region Properties
        #endregion
    }
}
