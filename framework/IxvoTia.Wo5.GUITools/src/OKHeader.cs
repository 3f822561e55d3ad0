/*
 * Wraps KryptonHeader as a sealed toolkit control that adds only a designer component container,
 * created in the constructor and disposed when the control is disposed with disposing set.
 */
using System.Windows.Forms;
using SimmoTech.Utils.Serialization;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKHeader : KryptonHeader
    {
        private System.ComponentModel.IContainer components;

        public OKHeader()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }

}
