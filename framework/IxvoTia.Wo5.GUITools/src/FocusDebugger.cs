using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace IxvoTia.Wo5.GUITools
{
	public static class FocusDebugger
	{
		/// <summary>
		/// Holds each control's color from before its last focus. Entries are removed when the
		/// color is restored, so the controls are not kept referenced.
		/// </summary>
		static Dictionary<Control, Color> ColorDic = new Dictionary<Control, Color>();

		public static void AttachFocusWatcher(Control ParentControl)
		{
			foreach (Control ctrl in ParentControl.Controls)
			{
				// Unsubscribing first keeps repeated attach calls from adding the handlers twice.
				ctrl.Enter -= Ctrl_Enter;
				ctrl.Leave -= Ctrl_Leave;
				ctrl.Enter += Ctrl_Enter;
				ctrl.Leave += Ctrl_Leave;
				// The call is recursive, so nested controls are covered. The parent itself and
				// controls added later are not.
				AttachFocusWatcher(ctrl);
			}
		}

		public static void RemoveFocusWatcher(Control ParentControl)
		{
			foreach (Control ctrl in ParentControl.Controls)
			{
				ctrl.Enter -= Ctrl_Enter;
				ctrl.Leave -= Ctrl_Leave;
				if (ColorDic.ContainsKey(ctrl))
				{
					ctrl.BackColor = ColorDic[ctrl];
					ColorDic.Remove(ctrl);
				}
				RemoveFocusWatcher(ctrl);
			}
		}

		private static void Ctrl_Leave(object sender, EventArgs e)
		{
			Control Ctrl = sender as Control;
			// The color is restored only if Enter recorded one.
			if (ColorDic.ContainsKey(Ctrl))
			{
				Ctrl.BackColor = ColorDic[Ctrl];
				ColorDic.Remove(Ctrl);
			}
		}

		private static void Ctrl_Enter(object sender, EventArgs e)
		{
			Control Ctrl = sender as Control;
			// A color that matches the parent is treated as inherited; Color.Empty restores inheritance.
			ColorDic[Ctrl] = (Ctrl.Parent != null && Ctrl.BackColor == Ctrl.Parent.BackColor) ? Color.Empty : Ctrl.BackColor;
			Ctrl.BackColor = Color.Red;
		}
		
		/// <summary>
		/// Builds the path from the outermost control down. The null parent at the top gives a
		/// leading dot, for example ".Form1(Form).okButton(Button)".
		/// </summary>
		static string GetInfos(Control Ctrl)
		{
			if (Ctrl == null) { return null; }
			return string.Format("{0}.{1}({2})", GetInfos(Ctrl.Parent), Ctrl.Name, Ctrl.GetType().Name);
		}
	}
}
