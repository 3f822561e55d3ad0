// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): die Aufzählungen, die die
// Teile für Stil, Palette und Lage setzen. Nur die Werte, die die Teile nennen.
using System;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Woher ein Steuerelement seine Palette nimmt.</summary>
	public enum PaletteMode
	{
		/// <summary>
		/// These enums hold fewer members than Krypton's own: Krypton has further members, such as
		/// its other Office palette modes, and code that uses any of them does not compile against
		/// this stub.
		/// </summary>
		Inherit, Global, ProfessionalSystem, ProfessionalMicrosoft365Blue, Custom
	}

	/// <summary>Welche Seiten eines Rahmens gezeichnet werden.</summary>
	[Flags]
	public enum PaletteDrawBorders
	{
		None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, TopLeftRight = Top | Left | Right, BottomLeftRight = Bottom | Left | Right, TopBottomLeft = Top | Bottom | Left, All = Top | Bottom | Left | Right, Inherit = 16
	}

	public enum PaletteColorStyle
	{
		Inherit, Solid, Switch90, Linear, Rounded, Rounding4, SolidRange, SolidTopToBottom, SolidRightDiagonalMiddle, RadialDiagonal, ButtonListItem, OneNote
	}

	public enum PaletteBackStyle
	{
		ButtonStandalone, ButtonListItem, ButtonNavigatorStack, ButtonCustom1, ButtonCustom2, ButtonCustom2CheckedButton, ContainerCustom1, ControlClient, ControlClientLast, ControlGroupBox, ControlLowProfile, ControlRibbon, ControlStandaloneButtonGroupInactive, DockingTab, FormMainClient, FormMainLight, FormClientAlternate, FormCustom1, GridBackgroundList, GridBackgroundCustom3, GroupToolbarStandalone, HeaderPrimary, HeaderForm, HeaderCustom1, InputControlStandalone, InputControlRibbon, InputControlSand, PanelClient, PanelAlternate, PanelCustom1, PanelCustom3, PanelHeader, PanelStandalone, PanelStandardForm, PanelStandardListArea, PanelStandardTable, PanelWeb, SeparatorLowProfile, TabHighProfile, TabNavigatorPage, TabNavigatorStack
	}

	public enum PaletteBorderStyle
	{
		ButtonCustom2, ButtonListItem, ButtonListItemPressedTracking, ButtonLowProfile, ButtonNavigatorMini, ContainerCustom1, ControlClient, ControlClientLast, ControlAlternate, ControlCustom1, ControlGroupBox, ControlLowProfile, ControlToolTip, FormMainClient, FormClientArea, FormClientAlternate, FormCustom1, FormCustom2, FormDocked, FormStrong, GridDataCellSheet, GroupClient, GroupCustom3, GroupPanel, GroupToolbarStandalone, GroupWholeRoundNoHeaderProfessional, HeaderPrimary, HeaderSecondary, HeaderAlternate, HeaderForm, HeaderGroup, HeaderCustom1, InputControlStandalone, ListItem, ListTripleCustom1, SeparatorLowProfile, TabHighProfile, TabNavigatorStack, click_form_fill
	}

	public enum PaletteContentStyle
	{
		ButtonGroupLabel, HeaderForm, InputControlStandalone, InputControlSand, LabelNormalPanel, LabelStandalone
	}

	public enum PaletteButtonStyle
	{
		Inherit, Standalone, Alternate2, LowProfile, ButtonStandalone, ButtonCommandClusterStandalone, ButtonContextMenuItem, ControlBorderAlternate, Form, Gallery, InputControl, NavigatorOverflow, NavigatorStack, OfficeQAT
	}

	public enum PaletteButtonSpecStyle
	{
		Generic, DropDown, FormCheckForErrors
	}

	public enum PaletteButtonOrientation { Inherit }

	public enum PaletteRelativeAlign { Inherit, Near, Center, Far }

	public enum PaletteRectangleAlign { Inherit, Control }

	public enum PaletteImageStyle
	{
		Inherit, TopMiddle, FlowLeftTop, Normal
	}

	public enum PaletteImageEffect { Inherit }

	public enum PaletteTextTrim { Inherit, Default, EllipsisCharacter, EllipsisWord }

	public enum PaletteGraphicsHint { Inherit, AntiAlias }

	public enum PaletteState
	{
		Normal, Disabled, Tracking, Pressed, CheckedNormal
	}

	public enum InheritBool { Inherit, True, False }

	public enum InputControlStyle { Standalone, Ribbon, StandardClient, Custom1 }

	public enum TabBorderStyle
	{
		None, SquareEqualSmall, RoundedEqual, RoundedEqualMedium, RoundedOutsizeMenuLookAndFeel, FourSidesSquare, OneNote
	}

	public enum TabStyle
	{
		StandardProfile, LowProfile, OneNote, Dock, DockActive, DockAutoHidden, DockEnabled, FormTabMenus, VisualStudio
	}

	public enum GridStyle { List, Lowprofile, Custom1 }

	public enum DataGridViewStyle { List, Custom, Custom1 }

	public enum ButtonStyle
	{
		Standalone, Alternate, LowProfile, BreadCrumb, ButtonForm, ButtonSpec, CheckButtonRadioList, ComboBox, Custom1, Custom3,
		Default, Form, InputControl, ListHeader, ListItem, Mini, NavigatorMini, NavigatorOverflow, StackCalendar, StandaloneForm,
		Workspace
	}

	public enum HeaderStyle { Primary, Secondary, DockActive, DockInactive, Form }

	public enum LabelStyle { NormalControl, BoldPanel, ToolTip, SuperTip, RibbonGalleryItem }

	public enum ButtonEnabled { Container, True, False }

	public enum SeparatorStyle { LowProfile, HighProfile }

	public enum ButtonOrientation { Auto, FixedTop }

	public enum VisualOrientation { Top, Bottom, Left, Right }

	public enum KryptonLinkBehavior { AlwaysUnderline }

	public enum KryptonContextMenuPositionH { Left, Right }

	public enum KryptonContextMenuPositionV { Bottom, Below }
}
