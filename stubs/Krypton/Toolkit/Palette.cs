// Stand-in für das Krypton-Toolkit (IxvoTia.OfficeKit.Krypton.Toolkit): die Paletten-Objekte
// (StateCommon, StateNormal, Override... mit Back, Border, Content), an denen die Masken Farben,
// Schriften und Rahmen setzen. Ersetzt die gezeichneten Krypton-Paletten: hier halten die Objekte
// die Werte und melden jede Änderung, das Steuerelement übernimmt sie in seine Windows-Forms-Farben.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTia.OfficeKit.Krypton.Toolkit
{
	/// <summary>Grundlage aller Paletten-Teile: meldet Änderungen an den Besitzer weiter.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class PaletteElement
	{
		/// <summary>Wird bei jeder Wertänderung dieses Teils oder eines Unterteils ausgelöst.</summary>
		public event EventHandler Changed;

		protected void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		protected T Sub<T>(T child) where T : PaletteElement
		{
			child.Changed += (s, e) => OnChanged();
			return child;
		}

		protected void Set<T>(ref T field, T value)
		{
			if (Equals(field, value)) return;
			field = value;
			OnChanged();
		}
	}

	/// <summary>Hintergrund: Farben, Verlauf, Bild.</summary>
	public class PaletteBack : PaletteElement
	{
		private Color _Color1 = Color.Empty, _Color2 = Color.Empty;
		private PaletteColorStyle _ColorStyle = PaletteColorStyle.Inherit;
		private float _ColorAngle = -1f;
		private Image _Image;
		private PaletteImageStyle _ImageStyle = PaletteImageStyle.Inherit;
		private InheritBool _Draw = InheritBool.Inherit;

		public Color Color1 { get => _Color1; set => Set(ref _Color1, value); }
		public Color Color2 { get => _Color2; set => Set(ref _Color2, value); }
		public PaletteColorStyle ColorStyle { get => _ColorStyle; set => Set(ref _ColorStyle, value); }
		public float ColorAngle { get => _ColorAngle; set => Set(ref _ColorAngle, value); }
		public Image Image { get => _Image; set => Set(ref _Image, value); }
		public PaletteImageStyle ImageStyle { get => _ImageStyle; set => Set(ref _ImageStyle, value); }
		public InheritBool Draw { get => _Draw; set => Set(ref _Draw, value); }
	}

	/// <summary>Hintergrund einer Trennkante (KryptonBorderEdge).</summary>
	public class PaletteBorderEdge : PaletteBack
	{
		private int _Width = -1;
		public int Width { get => _Width; set => Set(ref _Width, value); }

		/// <summary>Der Hintergrund der Kante: die Kante selbst.</summary>
		public PaletteBack Back => this;
	}

	/// <summary>Rahmen: Farben, Seiten, Breite, Rundung.</summary>
	public class PaletteBorder : PaletteBack
	{
		private PaletteDrawBorders _DrawBorders = PaletteDrawBorders.Inherit;
		private int _Width = -1;
		private float _Rounding = -1f;
		private PaletteGraphicsHint _GraphicsHint = PaletteGraphicsHint.Inherit;

		public PaletteDrawBorders DrawBorders { get => _DrawBorders; set => Set(ref _DrawBorders, value); }
		public int Width { get => _Width; set => Set(ref _Width, value); }
		public float Rounding { get => _Rounding; set => Set(ref _Rounding, value); }
		public PaletteGraphicsHint GraphicsHint { get => _GraphicsHint; set => Set(ref _GraphicsHint, value); }
	}

	/// <summary>Text-Teil eines Inhalts (ShortText oder LongText).</summary>
	public class PaletteContentText : PaletteBack
	{
		private Font _Font;
		private PaletteRelativeAlign _TextH = PaletteRelativeAlign.Inherit, _TextV = PaletteRelativeAlign.Inherit;
		private PaletteRelativeAlign _MultiLineH = PaletteRelativeAlign.Inherit;
		private InheritBool _MultiLine = InheritBool.Inherit;
		private PaletteTextTrim _Trim = PaletteTextTrim.Inherit;
		private PaletteRectangleAlign _ImageAlign = PaletteRectangleAlign.Inherit;

		public Font Font { get => _Font; set => Set(ref _Font, value); }
		public PaletteRelativeAlign TextH { get => _TextH; set => Set(ref _TextH, value); }
		public PaletteRelativeAlign TextV { get => _TextV; set => Set(ref _TextV, value); }
		public PaletteRelativeAlign MultiLineH { get => _MultiLineH; set => Set(ref _MultiLineH, value); }
		public InheritBool MultiLine { get => _MultiLine; set => Set(ref _MultiLine, value); }
		public PaletteTextTrim Trim { get => _Trim; set => Set(ref _Trim, value); }
		public PaletteRectangleAlign ImageAlign { get => _ImageAlign; set => Set(ref _ImageAlign, value); }
	}

	/// <summary>Bild-Teil eines Inhalts.</summary>
	public class PaletteContentImage : PaletteElement
	{
		private PaletteRelativeAlign _ImageH = PaletteRelativeAlign.Inherit, _ImageV = PaletteRelativeAlign.Inherit;
		private PaletteImageEffect _Effect = PaletteImageEffect.Inherit;

		public PaletteRelativeAlign ImageH { get => _ImageH; set => Set(ref _ImageH, value); }
		public PaletteRelativeAlign ImageV { get => _ImageV; set => Set(ref _ImageV, value); }
		public PaletteImageEffect Effect { get => _Effect; set => Set(ref _Effect, value); }
	}

	/// <summary>Inhalt: kurzer und langer Text, Bild, Innenabstand; bei Eingabefeldern auch Farbe und Schrift.</summary>
	public class PaletteContent : PaletteElement
	{
		private Padding _Padding = new Padding(-1);
		private InheritBool _DrawFocus = InheritBool.Inherit;
		private Color _Color1 = Color.Empty;
		private Font _Font;

		public PaletteContent()
		{
			ShortText = Sub(new PaletteContentText());
			LongText = Sub(new PaletteContentText());
			Image = Sub(new PaletteContentImage());
		}

		public PaletteContentText ShortText { get; }
		public PaletteContentText LongText { get; }
		public PaletteContentImage Image { get; }
		public Padding Padding { get => _Padding; set => Set(ref _Padding, value); }
		public InheritBool DrawFocus { get => _DrawFocus; set => Set(ref _DrawFocus, value); }
		/// <summary>Textfarbe eines Eingabefeldes.</summary>
		public Color Color1 { get => _Color1; set => Set(ref _Color1, value); }
		/// <summary>Schrift eines Eingabefeldes.</summary>
		public Font Font { get => _Font; set => Set(ref _Font, value); }

		/// <summary>Die wirksame Textfarbe: die eigene, sonst die des kurzen Textes.</summary>
		internal Color EffectiveColor => !_Color1.IsEmpty ? _Color1 : ShortText.Color1;
		/// <summary>Die wirksame Schrift: die eigene, sonst die des kurzen Textes.</summary>
		internal Font EffectiveFont => _Font ?? ShortText.Font;
	}

	/// <summary>Hintergrund und Rahmen.</summary>
	public class PaletteDouble : PaletteElement
	{
		public PaletteDouble()
		{
			Back = Sub(new PaletteBack());
			Border = Sub(new PaletteBorder());
		}
		public PaletteBack Back { get; }
		public PaletteBorder Border { get; }
	}

	public class PaletteDoubleRedirect : PaletteDouble { }

	/// <summary>Hintergrund, Rahmen und Inhalt (Schaltflächen, Eingabefelder, Einträge).</summary>
	public class PaletteTriple : PaletteDouble
	{
		public PaletteTriple()
		{
			Content = Sub(new PaletteContent());
		}
		public PaletteContent Content { get; }
	}

	public class PaletteTripleRedirect : PaletteTriple { }

	/// <summary>Zustand einer Kopfgruppe: Rahmen und Hintergrund, dazu erster und zweiter Kopf. Wie im Toolkit eine
	/// Umleitung von Hintergrund und Rahmen (der Designer spricht sie als PaletteDoubleRedirect an).</summary>
	public class PaletteHeaderGroup : PaletteDoubleRedirect
	{
		public PaletteHeaderGroup()
		{
			// Wie im Toolkit Umleitungen: der Designer spricht die Köpfe als PaletteTripleRedirect an.
			HeaderPrimary = Sub(new PaletteTripleRedirect());
			HeaderSecondary = Sub(new PaletteTripleRedirect());
		}
		public PaletteTriple HeaderPrimary { get; }
		public PaletteTriple HeaderSecondary { get; }
	}

	public class PaletteHeaderGroupRedirect : PaletteHeaderGroup { }

	/// <summary>Zustand einer Liste (ListBox, CheckedListBox, ComboBox): Hintergrund, Rahmen und Einträge.</summary>
	public class PaletteListState : PaletteDouble
	{
		public PaletteListState()
		{
			Item = Sub(new PaletteTriple());
			ComboBox = Sub(new PaletteTriple());
		}
		public PaletteTriple Item { get; }
		/// <summary>Das Eingabefeld einer ComboBox.</summary>
		public PaletteTriple ComboBox { get; }
	}

	/// <summary>Zustand eines geteilten Containers: Hintergrund, Rahmen und Trennbalken.</summary>
	public class PaletteSplitContainer : PaletteDouble
	{
		public PaletteSplitContainer()
		{
			Separator = Sub(new PaletteDouble());
		}
		public PaletteDouble Separator { get; }
	}

	/// <summary>Zustand einer Tabelle: Hintergrund, Kopfzellen und Datenzellen.</summary>
	public class PaletteDataGridViewAll : PaletteElement
	{
		private PaletteBackStyle _BackStyle = PaletteBackStyle.GridBackgroundList;

		public PaletteDataGridViewAll()
		{
			Background = Sub(new PaletteBack());
			HeaderColumn = Sub(new PaletteTriple());
			HeaderRow = Sub(new PaletteTriple());
			DataCell = Sub(new PaletteTriple());
		}
		public PaletteBackStyle BackStyle { get => _BackStyle; set => Set(ref _BackStyle, value); }
		public PaletteBack Background { get; }
		public PaletteTriple HeaderColumn { get; }
		public PaletteTriple HeaderRow { get; }
		public PaletteTriple DataCell { get; }
	}

	/// <summary>Abstände der Reiterleiste eines Navigators.</summary>
	public class PaletteNavigatorBar : PaletteElement
	{
		private Padding _BarPaddingTabs = new Padding(-1), _BarPaddingInside = new Padding(-1);
		public Padding BarPaddingTabs { get => _BarPaddingTabs; set => Set(ref _BarPaddingTabs, value); }
		public Padding BarPaddingInside { get => _BarPaddingInside; set => Set(ref _BarPaddingInside, value); }
	}

	/// <summary>Zustand eines Navigators oder einer Seite: Leiste, Kopfgruppe, Seite, Fläche und Reiter.</summary>
	public class PaletteNavigator : PaletteDouble
	{
		public PaletteNavigator()
		{
			Bar = Sub(new PaletteNavigatorBar());
			HeaderGroup = Sub(new PaletteHeaderGroup());
			Page = Sub(new PaletteBack());
			Panel = Sub(new PaletteBack());
			Tab = Sub(new PaletteTriple());
		}
		public PaletteNavigatorBar Bar { get; }
		public PaletteHeaderGroup HeaderGroup { get; }
		public PaletteBack Page { get; }
		public PaletteBack Panel { get; }
		public PaletteTriple Tab { get; }
	}

	/// <summary>Helfer, mit dem ein Steuerelement Palettenwerte in seine Windows-Forms-Farben übernimmt.</summary>
	internal static class PaletteApply
	{
		/// <summary>Übernimmt die erste gesetzte Hintergrundfarbe der Zustände (vorne hat Vorrang).</summary>
		public static void Back(Control c, params PaletteBack[] states)
		{
			foreach (var s in states)
			{
				if (s != null && !s.Color1.IsEmpty)
				{
					// Nicht jedes Steuerelement nimmt eine durchscheinende Farbe an: dann deckend.
					try { c.BackColor = s.Color1; }
					catch (ArgumentException) { c.BackColor = Color.FromArgb(255, s.Color1); }
					return;
				}
			}
		}

		/// <summary>Übernimmt die erste gesetzte Textfarbe und Schrift der Inhalte.</summary>
		public static void Content(Control c, params PaletteContent[] states)
		{
			foreach (var s in states)
			{
				if (s != null && !s.EffectiveColor.IsEmpty) { c.ForeColor = s.EffectiveColor; break; }
			}
			foreach (var s in states)
			{
				if (s != null && s.EffectiveFont != null) { c.Font = s.EffectiveFont; break; }
			}
		}
	}
}
