/*
 * Shows a modal dialog in which the user edits the initial-state properties of a task object in a
 * property grid. EditTaskInitState builds the form through the private constructor, shows it and
 * disposes it. The grid writes edits straight into the passed object, so Cancel changes only the
 * returned result, not the object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTia.OfficeKit.Business.Logic;

namespace IxvoTia.OfficeKit.GUITools
{
    /// <summary>
    /// Dialog zum Bearbeiten des Anfangszustands einer Task: zeigt nur die mit
    /// [IsTaskInitState] markierten Eigenschaften der Task in einem PropertyGrid.
    /// </summary>
    public sealed class TaskInitStateEditorForm : Form
    {
        private PropertyGrid Grid;
        private Button OkButton;
        private Button CancelButton_;

        private TaskInitStateEditorForm(object Task)
        {
            Grid = new PropertyGrid();
            OkButton = new Button();
            CancelButton_ = new Button();
            SuspendLayout();

            Grid.Location = new Point(8, 8);
            Grid.Size = new Size(376, 300);
            Grid.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
            Grid.ToolbarVisible = false;
            // The grid lists only properties whose attributes match IsTaskInitStateAttribute.Yes;
            // all other properties of the task stay hidden.
            Grid.BrowsableAttributes = new AttributeCollection(IsTaskInitStateAttribute.Yes);
            Grid.SelectedObject = Task;

            OkButton.Text = "OK";
            OkButton.DialogResult = DialogResult.OK;
            // Both buttons end 8 pixels from the right edge: Cancel spans 309 to 384 and OK spans
            // 228 to 303 (a 6 pixel gap), in a client width of 392.
            OkButton.Location = new Point(228, 316);
            OkButton.Size = new Size(75, 23);
            OkButton.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

            CancelButton_.Text = "Abbrechen";
            CancelButton_.DialogResult = DialogResult.Cancel;
            CancelButton_.Location = new Point(309, 316);
            CancelButton_.Size = new Size(75, 23);
            CancelButton_.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;

            // The title uses TaskName when the object implements ITaskInfo, and otherwise its
            // Convert.ToString text.
            Text = "Anfangszustand: " + ((Task is ITaskInfo) ? ((ITaskInfo)Task).TaskName : Convert.ToString(Task));
            ClientSize = new Size(392, 347);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // Enter presses OK and Escape presses Cancel; each button's DialogResult closes the
            // dialog with that result.
            AcceptButton = OkButton;
            CancelButton = CancelButton_;
            Controls.Add(Grid);
            Controls.Add(OkButton);
            Controls.Add(CancelButton_);
            ResumeLayout(false);
        }

        /// <summary>
        /// Zeigt den Dialog für die Task. Die Änderungen gehen sofort in die Task; true, wenn der
        /// Benutzer mit OK bestätigt hat.
        /// </summary>
        public static bool EditTaskInitState(object Task)
        {
            if (Task == null)
                throw new ArgumentNullException("Task");
            using (TaskInitStateEditorForm Form = new TaskInitStateEditorForm(Task))
            {
                // Closing the window with the title-bar button gives Cancel, so this returns
                // false.
                return Form.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
