using System;
using IxvoTia.OfficeKit.Helpers;

namespace IxvoTia.Wo5.GUITools
{
	public enum EmptyRendering
	{
		Yes,
		No,
		/// <summary>Absatz wie er ist.</summary>
		Normal,
		/// <summary>Ohne Text entsteht kein Absatz.</summary>
		Zero,
		/// <summary>Der Absatz entsteht auch ohne Text.</summary>
		CREATE,
		/// <summary>Nach dem Absatz folgt eine Leerzeile.</summary>
		INCLUDE_ADDEMPTYLINE
	}
	#region public enum RtfColor
	/// <summary>
	/// public enum RtfColor
	/// </summary>
	public enum RtfColor
	{
		Black,
		Maroon,
		Green,
		Olive,
		Navy,
		Purple,
		Teal,
		Gray,
		Silver,
		Red,
		Lime,
		Yellow,
		Blue,
		Fuchsia,
		Aqua,
		White,
		DarkRed
	}
	#endregion
	#region public enum UnderlineColor
	/// <summary>
	/// public enum UnderlineColor
	/// </summary>
	public enum UnderlineColor
	{
		/// <summary>
		/// Colors sit in the high nibble, shifted left by 4, so a color can be OR-ed with an
		/// UnderlineStyle value in the low nibble. Example: Red (0x50) | Dotted (0x04) = 0x54.
		/// </summary>
		Black = 0x00<<4,
		/// <summary>
		/// None is the same value as Black, 0, so the two cannot be told apart.
		/// </summary>
		None = Black,
		Blue = 0x01<<4,
		Cyan = 0x02<<4,
		LimeGreen = 0x03<<4,
		Magenta = 0x04<<4,
		Red = 0x05<<4,
		Yellow = 0x06<<4,
		White = 0x07<<4,
		DarkBlue = 0x08<<4,
		DarkCyan = 0x09<<4,
		Green = 0x0A<<4,
		DarkMagenta = 0x0B<<4,
		Brown = 0x0C<<4,
		OliveGreen = 0x0D<<4,
		DarkGray = 0x0E<<4,
		Gray = 0x0F<<4
	}
	#endregion
	#region public enum UnderlineStyle
	/// <summary>
	/// public enum UnderlineStyle
	/// </summary>
	public enum UnderlineStyle
	{
		/// <summary>
		/// Styles use only the low nibble, 0x00 to 0x0D, leaving room for an UnderlineColor in the
		/// high nibble.
		/// </summary>
		None = 0x00,
		Normal = 0x01,
		Word = 0x02,
		Double = 0x03,
		Dotted = 0x04,
		Dash = 0x05,
		DashDot = 0x06,
		DashDotDot = 0x07,
		Wave = 0x08,
		Thick = 0x09,
		HairLine = 0x0A,
		DoubleWave = 0x0b,
		HeavyWave = 0x0C,
		LongDash = 0x0D
	}
	#endregion
	#region public enum _Color
	/// <summary>
	/// public enum _Color
	/// </summary>
	public enum _Color
	{
		/// <summary>
		/// Default is 0 and the named colors start at 1.
		/// </summary>
		Red = 1,
		Green,
		Blue,
		Gray,
		Black,
		/// <summary>Keine eigene Farbe: die Standardfarbe des Textes.</summary>
		Transparent,
		Default = 0
	}
	#endregion
	#region public enum _Indent
	/// <summary>
	/// public enum _Indent
	/// </summary>
	public enum _Indent
	{
		/// <summary>
		/// The members count up in 5-point steps from 0, so the index times 5 plus 5 gives the
		/// points, e.g. pts20 = 3. Default comes after pts100.
		/// </summary>
		pts5,
		pts10,
		pts15,
		pts20,
		pts25,
		pts30,
		pts35,
		pts40,
		pts45,
		pts50,
		pts55,
		pts60,
		pts65,
		pts70,
		pts75,
		pts80,
		pts85,
		pts90,
		pts95,
		pts100,
		Default,
		_20mm,
		_2cm = _20mm
	}
	#endregion
	#region public enum _Size
	/// <summary>
	/// public enum _Size
	/// </summary>
	public enum _Size
	{
		/// <summary>
		/// Sizes 8 to 12 points take values 0 to 4, so the point size is the value plus 8. Default
		/// is 5.
		/// </summary>
		pt8,
		pt9,
		pt10,
		pt11,
		pt12,
		Default,
		SIZE14,
		Normal = Default
	}
	#endregion
}
