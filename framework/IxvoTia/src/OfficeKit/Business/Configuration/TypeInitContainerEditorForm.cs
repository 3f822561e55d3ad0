/*
 * Shows any object in a property grid that fills the whole window, so the object's public
 * properties can be viewed and edited.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Business.Configuration
{
    public class TypeInitContainerEditorForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PropertyGrid propertyGrid;

        public TypeInitContainerEditorForm(object Container)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            // Must follow InitializeComponent, because propertyGrid stays null until that method
            // creates it.
            propertyGrid.SelectedObject = Container;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit Dispose, not from the
            // finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(640, 441);
            this.propertyGrid.TabIndex = 0;
            // 
            // TypeInitContainerEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 441);
            this.Controls.Add(this.propertyGrid);
            this.Name = "TypeInitContainerEditorForm";
            this.Text = "TypeInitContainerEditorForm";
            this.ResumeLayout(false);
        }
        #endregion

    }

}
