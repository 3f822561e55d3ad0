/*
 * Modal window that shows update feedback as plain text or RTF and lets the user pick one of
 * several actions. The constructor clones a designer template button once for the default action
 * and once for each extra action, puts spacer panels between them, and then removes the template.
 * Each clone's Tag holds its RequestedAction. Btn_Click copies that Tag and the button's
 * DialogResult to the form and closes it, and ShowDialogAndGetAction returns the stored action.
 */
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.UpdateManagerGUI {
    public partial class UpdaterFeedbackGUI : KitWindow {
        public RequestedAction RequestedAction { get; private set; }


        public UpdaterFeedbackGUI() {
            InitializeComponent();
        }


        internal UpdaterFeedbackGUI(string FormTitle, string Text, bool IsRtf, UpdateAction DefaultButton, params UpdateAction[] Buttons)
            : this() {
            this.Text = FormTitle;
            if (IsRtf) {
                this.RichTextInfo.Rtf = Text;
            } else {
                this.RichTextInfo.Text = Text;
            }
 
            
            KryptonButton btn;
            
            // Cloning needs the template to still be in its panel, because PositionToControl adds
            // each copy to the template's parent; the template is detached only after all copies
            // exist.
            btn = this.CreateFromTemplate(btnTemplate);
            AcceptButton = btn; // Make ENTER-Key (mostly) equal to OK BUTTON
            btn.DialogResult = DialogResult.OK;
            btn.Tag = DefaultButton.Action;
            btn.Text = DefaultButton.ButtonText;
            btn.DialogResult = DialogResult.Ignore;
            
            foreach (UpdateAction a in Buttons) {
                this.CreateSpacer(btnTemplate);
                KryptonButton newBtn = this.CreateFromTemplate(btnTemplate);
                newBtn.Tag = a.Action;
                newBtn.Text = a.ButtonText;
                newBtn.DialogResult = DialogResult.Ignore;
            }
            this.btnTemplate.Parent.Controls.Remove(this.btnTemplate);
            this.btnTemplate.Parent = null;


            // Stays None if the window is closed without clicking an action button.
            this.RequestedAction = RequestedAction.None;
        }



        
        private void Btn_Click(object sender, EventArgs e) {
            Control ctrl = sender as Control;
            // A Tag that is not a RequestedAction maps to None, and a sender that is not a Button
            // gives DialogResult None.
            RequestedAction action = ctrl.Tag is RequestedAction ? (RequestedAction)ctrl.Tag : RequestedAction.None;
            DialogResult result = ctrl is Button ? ((Button)ctrl).DialogResult : DialogResult.None;

            this.DialogResult = result;
            this.RequestedAction = action;

            Close();
        }

        



        private void CreateSpacer(OKButton Template) {
            Panel pnl = new Panel();
            // The spacer height is a third of the template height with integer division, so a
            // 60-pixel template gives a 20-pixel gap.
            pnl.Height = Template.Height / 3;
            pnl.Width = Template.Width;
            this.PositionToControl(pnl, Template);
        }




        private OKButton CreateFromTemplate(OKButton Template) {
            OKButton btn = new OKButton();
            btn.Size = Template.Size;
            btn.Palette = Template.Palette;
            btn.Click += Btn_Click;
            PositionToControl(btn, Template);
            return btn;
        }



        private void PositionToControl(Control ctrl, Control Template) {
            Template.Parent.Controls.Add(ctrl);
            ctrl.Parent = Template.Parent;
            ctrl.Left = Template.Left;
            ctrl.Top = Template.Top;
            ctrl.Margin = Template.Margin;
            ctrl.Dock = Template.Dock;
        }





        internal RequestedAction ShowDialogAndGetAction() {
            this.ShowDialog();
            return this.RequestedAction;
        }
    }
}
