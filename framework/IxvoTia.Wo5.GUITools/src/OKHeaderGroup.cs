/*
 * Wraps KryptonHeaderGroup as a sealed toolkit control with a designer component container,
 * released in Dispose; ScaleControl is overridden but forwards the factor and bounds unchanged, so
 * scaling behaves as in KryptonHeaderGroup.
 */
using System.Windows.Forms;
using System.Drawing;

using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Memento;

using SimmoTech.Utils.Serialization;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKHeaderGroup : KryptonHeaderGroup
    {
		private System.ComponentModel.IContainer components;

		public OKHeaderGroup()
        {
            InitializeComponent();
        }
		#region ScaleControl
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
		}
		#endregion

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
