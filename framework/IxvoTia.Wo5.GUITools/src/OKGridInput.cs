using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;



namespace IxvoTia.Wo5.GUITools
{
    /// <summary>
    /// OKGridBase variant whose only addition is the designer container. OKDateCell subscribes to
    /// CellPreValidating on grids of this base type.
    /// </summary>
    public sealed class OKGridInput : OKGridBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructor/Destructor
        public OKGridInput() : base()
        {
            InitializeComponent();         
        }
        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, never from the finalizer
            // path, before the base releases the grid.
            if (disposing && (components != null))
            {
                components.Dispose();
            };
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
  #endregion 
        }
}
