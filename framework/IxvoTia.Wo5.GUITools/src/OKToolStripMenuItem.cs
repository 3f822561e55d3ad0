/*
 * A menu item that can mirror an OKCommand. Assigning OKCommand copies the command's state into
 * the item through Bind and subscribes to the command's PropertyChanged, so later changes to
 * enabled state, text, image, checked state, visibility and shortcut settings follow. Clicking
 * runs the command, and checking the item writes the checked state back to it. CategoryId and
 * ShortcutKeysStorage are plain values kept for callers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;



namespace IxvoTia.Wo5.GUITools
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.All)]
    public sealed class OKToolStripMenuItem : ToolStripMenuItem
    {
        [System.ComponentModel.Category("KIT")]
        [System.ComponentModel.Description("could be used to store additional Information to a MenuItem")]
        public int CategoryId
        {
            get
            {
                return _CatergoryId;
            }
            set
            {
                _CatergoryId = value;
            }
        }
        private int _CatergoryId;

        [System.ComponentModel.Category("KIT")]
        [System.ComponentModel.Description("could be used to store ShortcuKey temporarly")]
        public Keys ShortcutKeysStorage
        {
            get
            {
                return _ShortcutKeysStorage;
            }
            set
            {
                _ShortcutKeysStorage = value;
            }
        }
        private Keys _ShortcutKeysStorage;

        private OKCommand command;
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.DefaultValue(null)]
        public OKCommand OKCommand
        {
            get
            {
                return command;
            }
            set
            {
                // Only a different command rewires anything: the old command's handler is removed
                // first, so a replaced command no longer updates this item. Setting null unhooks
                // the command but leaves the copied state on the item.
                if (command != value)
                {
                    if (command != null)
                        command.PropertyChanged -= command_PropertyChanged;
                    command = value;

                    if (command != null)
                    {
                        command.PropertyChanged += command_PropertyChanged;
                        Bind();

                    }

                }

            }
        }

        /// <summary>
        /// Each property name maps to one item property, and other names are ignored; the command's
        /// ImageSmall is shown as the item's Image.
        /// </summary>
        void command_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName == "Enabled")
                this.Enabled = command.Enabled;

            if (e.PropertyName == "Text")
                this.Text = command.Text;

            if (e.PropertyName == "ImageSmall")
                this.Image = command.ImageSmall;

            // Setting Checked here raises OnCheckedChanged, which finds item and command equal and
            // writes nothing back, so no loop arises.
            if (e.PropertyName == "Checked")
                this.Checked = command.Checked;

            if (e.PropertyName == "Visible")
                this.Visible = command.Visible;

            if (e.PropertyName == "ShowShortcutKeys")
                this.ShowShortcutKeys = command.ShowShortcutKeys;

            if (e.PropertyName == "ShortcutKeyDisplayString")
                this.ShortcutKeyDisplayString = command.ShortcutKeyDisplayString;

            if (e.PropertyName == "ShortcutKeys")
                this.ShortcutKeys = command.ShortcutKeys;
        }

        private void Bind()
        {

            this.Enabled = command.Enabled;
            this.Text = command.Text;
            this.Image = command.ImageSmall;
            this.Checked = command.Checked;
            this.Visible = command.Visible;

            this.ShowShortcutKeys = command.ShowShortcutKeys;
            this.ShortcutKeyDisplayString = command.ShortcutKeyDisplayString;
            this.ShortcutKeys = command.ShortcutKeys;

        }

        /// <summary>
        /// With a command, base.OnClick is skipped, so Click handlers on the item do not run.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {

            if (command != null)
                command.PerformExecute();
            else
                base.OnClick(e);

        }

        protected override void OnCheckedChanged(System.EventArgs e)
        {
            base.OnCheckedChanged(e);

            // The equality check keeps a change that came from the command from being written back
            // to it.
            if ((command != null) && this.Checked != command.Checked)
                command.Checked = this.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing keeps the command from holding on to and updating a disposed item.
            if (disposing && command != null)
            {
                command.PropertyChanged -= command_PropertyChanged;
                command = null;
            }

            base.Dispose(disposing);
        }

    }
}
