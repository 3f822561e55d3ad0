/*
 * A Krypton border edge with a TabStop property of its own whose value starts as false; it only
 * stores the flag.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKBorderEdge : IxvoTia.OfficeKit.Krypton.Toolkit.KryptonBorderEdge
    {

        #region Implementing an new TabStop

        /// <summary>
        /// Declared without override, so it hides any inherited TabStop; code using a base-type
        /// reference reaches the inherited member instead.
        /// </summary>
        [Description("New implementation of TabStop with preset to false.")]
        public bool TabStop
        {
            get {return _TabStop;}
            set { _TabStop = value; }
        }

        private bool _TabStop = false;

        #endregion
        private System.ComponentModel.IContainer components;

        public OKBorderEdge() {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
