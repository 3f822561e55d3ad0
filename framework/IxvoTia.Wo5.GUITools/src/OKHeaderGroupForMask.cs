/*
 * Provides a header group for input masks with a fixed Krypton look and a ReadOnly switch for its
 * contents. The constructor sets the palette; EndInit then applies the normal-state colors, pushes
 * the current ReadOnly value to every control already in the Panel and subscribes to
 * Panel.ControlAdded so controls added later receive it too. Setting ReadOnly afterwards updates
 * all direct Panel children at once. StateNormal and StateCommon are hidden from designers and
 * ignore assignments, so the look changes only through their members.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.OfficeKit.Memento;

using SimmoTech.Utils.Serialization;
using IxvoTia.Wo5.Constants;

namespace IxvoTia.Wo5.GUITools
{
    public sealed class OKHeaderGroupForMask : KryptonHeaderGroup
    {
		/// <summary>
		/// Undefined is a value no call passes to SetKryptonSettings; EndInit sets it to force the
		/// next call past the change check.
		/// </summary>
		private enum ControlStates { Undefined=0, Focused, Tracking, Normal };
		private ControlStates AktualState=ControlStates.Normal;

		private Color ColorLight = Color.FromArgb(0xE3, 0xE3, 0xE3);
		private Color ColorNormal = Color.DarkGray;
		private Color ColorHeaderText = Color.Black;

		private Color ColorContainerBackFocused = Wo5Colors.HeaderGroupForMaskColorActive;
		private Color ColorContainerBack = Color.FromArgb(0xED, 0xED, 0xED);

		private IContainer components;

		/// <summary>
		/// Applies to direct children of Panel only; controls nested inside them are not visited.
		/// </summary>
		private bool _ReadOnly;
		[DefaultValue(false)]
		[Description("Set all ChildControls to ReadOnly if available, otherwhise to !Enabled")]
		[Category("KIT.Behavior")]
		public bool ReadOnly
		{
			get { return _ReadOnly; }
			set
			{
				// Children are touched only when the value changes, so the initial false is not
				// applied here; EndInit applies it.
				if (ReadOnly != value)
				{
					_ReadOnly = value;
					SetAllChildrenReadOnly(value);
				}
			}
		}

		private void SetAllChildrenReadOnly(bool value)
		{
			foreach (var CtrlObject in this.Panel.Controls)
				SetReadOnly((Control)CtrlObject, value);
		}
		
		/// <summary>
		/// set with container getFocus, because it CanSelect doesnt work as expected
		/// (you have the possibility to selectFocus without having the right to!)
		/// because all events come after validation we need a new handeler for ControlAdded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Panel_ControlAdded(object sender, ControlEventArgs e)
		{
			SetReadOnly(e.Control, this.ReadOnly);
		}

		/// <summary>
		/// Uses a property named ReadOnly when the control has one, found at runtime through
		/// TypeDescriptor, and otherwise disables the control. Example: value true makes a TextBox
		/// read-only, while a Button, having no such property, gets Enabled = false.
		/// </summary>
		private static void SetReadOnly(Control control, bool value)
		{
		     var child = TypeDescriptor.GetProperties(control)["ReadOnly"];
		     if (child != null)
		          child.SetValue(control, value);
			 else
				 control.Enabled = !value;
		}

		public OKHeaderGroupForMask(): base()
        {
            InitializeComponent();

            #region main settings
			this.CollapseTarget = HeaderGroupCollapsedTarget.CollapsedToPrimary;
            this.GroupBackStyle = PaletteBackStyle.ContainerCustom1;
            this.GroupBorderStyle = PaletteBorderStyle.ContainerCustom1;
            this.HeaderPositionPrimary = VisualOrientation.Top;
            this.HeaderStylePrimary = HeaderStyle.Primary;
            this.HeaderStyleSecondary = HeaderStyle.Secondary;
            this.HeaderVisibleSecondary = false;
            this.PaletteMode = PaletteMode.Global;
            this.StateCommon.Border.ImageStyle = PaletteImageStyle.Inherit;
            this.StateCommon.HeaderPrimary.Back.Draw = InheritBool.False;
            this.StateCommon.HeaderPrimary.Back.ImageStyle = PaletteImageStyle.Inherit;
            this.StateCommon.HeaderPrimary.Border.ImageStyle = PaletteImageStyle.Inherit;
            this.StateCommon.HeaderPrimary.Content.ShortText.ImageStyle = PaletteImageStyle.Inherit;
            this.StateCommon.HeaderPrimary.Content.ShortText.TextH = PaletteRelativeAlign.Near;
            this.StateCommon.HeaderPrimary.Content.ShortText.Trim = PaletteTextTrim.Inherit;
            this.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 5, -1, 3);
            this.ValuesPrimary.Image = null;
			#endregion

			#region NormalState
            StateNormal.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			StateNormal.Border.DrawBorders = PaletteDrawBorders.All;
			StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.Top | PaletteDrawBorders.Left | PaletteDrawBorders.Right;

			// Rounding 3 and the header border edges set here are replaced once EndInit calls
			// SetKryptonSettings.
			StateNormal.Border.Rounding =3;
			StateNormal.Border.GraphicsHint = PaletteGraphicsHint.AntiAlias;
			StateNormal.HeaderPrimary.Border.Draw = InheritBool.True;
			StateNormal.HeaderPrimary.Border.Rounding = 0;
			#endregion
		}

		#region Hidden GrandParent Properties
		/// <summary>
		/// Palette: StateNormal
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public new PaletteHeaderGroup StateNormal
		{
			get { return base.StateNormal; }
			// Assignments are ignored; code reaches the palette through the getter and changes its
			// members.
			set { }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new PaletteHeaderGroupRedirect StateCommon
		{
			get { return base.StateCommon; }
			set { }
		}
		#endregion

		/// <summary>
		/// The colors written do not depend on CS; the parameter only updates AktualState and
		/// decides, through the change check, whether the palette is rewritten and the control and
		/// its children repainted.
		/// </summary>
		private void SetKryptonSettings(ControlStates CS)
		{
			if (CS != AktualState)
			{
				AktualState = CS;
				#region NormalState
				StateNormal.Back.Color1 = ColorContainerBackFocused;
				StateNormal.HeaderPrimary.Back.Color1 = Color.Transparent;

				StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
				StateNormal.HeaderPrimary.Content.ShortText.Color1 = ColorHeaderText;

				StateNormal.Border.ColorStyle = PaletteColorStyle.Solid;
				StateNormal.Border.Color1 = ColorNormal;
				StateNormal.Border.Rounding = 0;
				#endregion
				this.Invalidate(true);
			}
		}


		#region EndInit
		public override void EndInit()
		{
			base.EndInit();
			// AktualState starts as Normal, so without this reset the following call with Normal
			// would be skipped and the palette left as the constructor set it.
			AktualState = ControlStates.Undefined;
			SetKryptonSettings(ControlStates.Normal);

			SetAllChildrenReadOnly(this.ReadOnly);
			// Removing before adding keeps a single subscription even if EndInit runs more than
			// once.
			Panel.ControlAdded -= Panel_ControlAdded;
			Panel.ControlAdded += Panel_ControlAdded;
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
			components = new Container();
		}
		#endregion
   }
}
